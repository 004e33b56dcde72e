/*
 * Values of the current user's registry (HKEY_CURRENT_USER), under Constants.RegisterPath.
 */
namespace Evlelia.Common.ServicesExport.Interface
{
    public interface IRegistryService
    {
        /// <summary>Value of key under path (HKCU); null when path or key does not exist.</summary>
        string GetKeyValue(string path, string key);

        /// <summary>Writes key = value under path (HKCU), creating path when needed.</summary>
        void SetKeyValue(string path, string key, string value);

        /// <summary>This machine's code: the same text on every call on one computer.</summary>
        string GetEvleliaRegisterCode();
    }
}
