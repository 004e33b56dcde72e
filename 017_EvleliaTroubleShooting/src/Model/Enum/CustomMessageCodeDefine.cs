/*
 * Message codes of the script-management checks (ScriptManagerService): LogicMessageNNN is the code
 * NNN, whose text the local message table holds (EvleliaTroubleShootingErrorCode names the same codes).
 */
namespace Evlelia.TroubleShooting.Model.Enum
{
    /// <summary>
    /// Each constant's value is the digits in its name, so a code can be found by text search in
    /// the message table. The numbering has gaps, for example 200020003, 200020004 and 200020007
    /// are not defined here.
    /// </summary>
    public static class CustomMessageCodeDefine
    {
        /// <summary>
        /// All codes share the prefix 200020 and are listed in ascending order, which makes a
        /// duplicate or skipped code visible when one is added.
        /// </summary>
        public const int LogicMessage200020001 = 200020001;
        public const int LogicMessage200020002 = 200020002;
        public const int LogicMessage200020005 = 200020005;
        public const int LogicMessage200020006 = 200020006;
        public const int LogicMessage200020008 = 200020008;
        public const int LogicMessage200020009 = 200020009;
        public const int LogicMessage200020010 = 200020010;
        public const int LogicMessage200020011 = 200020011;
        public const int LogicMessage200020012 = 200020012;
        public const int LogicMessage200020013 = 200020013;
        public const int LogicMessage200020014 = 200020014;
        public const int LogicMessage200020015 = 200020015;
        public const int LogicMessage200020016 = 200020016;
        public const int LogicMessage200020017 = 200020017;
        public const int LogicMessage200020018 = 200020018;
        public const int LogicMessage200020027 = 200020027;
        public const int LogicMessage200020029 = 200020029;
        public const int LogicMessage200020030 = 200020030;
        public const int LogicMessage200020035 = 200020035;
        public const int LogicMessage200020036 = 200020036;
    }
}
