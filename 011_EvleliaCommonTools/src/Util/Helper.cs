/*
 * Shared constants: this assembly's name and an object used as an identity tag.
 */
namespace Evlelia.CommonTools.Util
{
    class Helper
    {
        public const string AssemblyName = "Evlelia.CommonTools";
        public static readonly object CommonToolsIdentifyTag = new object();
    }
}
