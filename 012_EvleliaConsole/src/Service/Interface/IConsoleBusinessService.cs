/*
 * The console's business service: input checks of the connect dialogs, the dialogs' window
 * handling, the terminal settings file and the script files.
 */
using Dart.Emulation;

namespace Evlelia.Console.Service.Interface
{
    public interface IConsoleBusinessService
    {
        bool CheckTelnetParmsValid(string name, string address, string port, string userName, string password, string adminPassword, out string errorMessage);
        bool CheckSSHParmsValid(string name, string address, string port, string userName, string password, string adminPassword, out string errorMessage);
        bool CheckConsoleParmsValid(string name, out string errorMessage);
        void CloseCurWindow(object viewModel);
        void MinimizeWindow(object viewModel);
        void SerializeVt(Vt vt, string path);
        void DeserializeSetting(Vt vt, string path);
        bool SaveScript(string content, string path);
        string OpenScript(string path);
    }
}
