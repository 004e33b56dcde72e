/*
 * Wraps a resource whose content is a gather script. Two such resources count as the same only
 * when both contents are GatherScriptBase objects with equal ScriptDir.
 */
using Evlelia.Common.Model.Res;
using Evlelia.TroubleShooting.Model.GatherScript;

namespace Evlelia.TroubleShooting.Model
{
    public class ResScript : ResBase
    {
        public ResScript(object content, object token, ResUsageType usageType, string usageDesc)
            : base(content, token, usageType, usageDesc)
        {
            ResourceType = 2;
        }

        public override bool CompareToSpecialized(ResBase cmpRes)
        {
            // The as casts give null for any other content type, including null content, and that
            // case falls through to false.
            GatherScriptBase gatherScr = ResourceContent as GatherScriptBase;
            GatherScriptBase cmpScr = cmpRes.ResourceContent as GatherScriptBase;
            if (gatherScr != null && cmpScr != null)
            {
                // Ordinal string equality: two null directories compare equal, while paths that
                // differ only in case do not.
                return gatherScr.ScriptDir == cmpScr.ScriptDir;
            }
            return false;
        }
    }
}
