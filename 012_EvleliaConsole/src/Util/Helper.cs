/*
 * Holds the assembly name, one shared tag object and a validation echo string.
 */
namespace Evlelia.Console.Util
{
    internal class Helper
    {
        public const string AssemblyName = "Evlelia.Console";
        public static readonly object ConsoleIdentifyTag = new object();
        public static readonly string ValidateSuccessEcho = "";

    }
}
