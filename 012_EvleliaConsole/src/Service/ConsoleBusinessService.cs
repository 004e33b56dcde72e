/*
 * The console's business service. The Check*ParmsValid methods check the connect dialogs' fields
 * and give the reason (a localized message) of the first failing field. CloseCurWindow and
 * MinimizeWindow act on the open window whose DataContext is the given view model. SerializeVt /
 * DeserializeSetting keep the terminal settings in an XML file (consolevt.dat). SaveScript and
 * OpenScript write and read Tcl script files.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows;
using System.Xml.Linq;
using Dart.Emulation;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Console.Model.CustomException;
using Evlelia.Console.Service.Interface;

namespace Evlelia.Console.Service
{
    /// <summary>
    /// Every failure here surfaces as an EvleliaException with a console error code: argument
    /// checks throw their own codes before the try blocks, and anything thrown inside a try is
    /// wrapped with the operation's general code, with the original as the inner exception.
    /// </summary>
    public class ConsoleBusinessService : IConsoleBusinessService
    {
        /// <summary>Longest user name / password the dialogs accept.</summary>
        private const int MaxCredentialLength = 64;

        public bool CheckTelnetParmsValid(string name, string address, string port, string userName, string password, string adminPassword, out string errorMessage)
        {
            // Telnet and SSH share one check and differ only in the message prefix; for example, a
            // bad SSH port looks up console_ssh_port_not_valid.
            return CheckNetworkParms("console_telnet_", name, address, port, userName, password, adminPassword, out errorMessage);
        }

        public bool CheckSSHParmsValid(string name, string address, string port, string userName, string password, string adminPassword, out string errorMessage)
        {
            return CheckNetworkParms("console_ssh_", name, address, port, userName, password, adminPassword, out errorMessage);
        }

        public bool CheckConsoleParmsValid(string name, out string errorMessage)
        {
            errorMessage = string.Empty;
            // The serial dialog only needs a name; a whitespace-only name counts as missing, and
            // the port settings are not checked here.
            if (string.IsNullOrWhiteSpace(name))
            {
                errorMessage = LocalMessageManager.Instance.GetMessage(EvleliaConsoleErrorCode.CONSOLE_COM_NAME_NOT_NULL);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Tests the fields in a fixed order and stops at the first failure, so only one reason is
        /// reported; on success errorMessage is empty rather than null.
        /// </summary>
        private static bool CheckNetworkParms(string prefix, string name, string address, string port, string userName, string password, string adminPassword, out string errorMessage)
        {
            string key = null;
            IPAddress ip;
            int portNumber;
            if (string.IsNullOrWhiteSpace(name))
                key = "name_not_null";
            else if (string.IsNullOrWhiteSpace(address))
                key = "ip_address_not_null";
            else if (!IPAddress.TryParse(address.Trim(), out ip) || address.Trim().Split('.').Length != 4)
                key = "ip_address_not_valid";
            else if (string.IsNullOrWhiteSpace(port))
                key = "port_not_null";
            else if (!int.TryParse(port.Trim(), out portNumber) || portNumber < 1 || portNumber > 65535)
                key = "port_not_valid";
            else if ((userName ?? "").Length > MaxCredentialLength)
                key = "username_too_long";
            else if ((password ?? "").Length > MaxCredentialLength)
                key = "password_too_long";
            else if ((adminPassword ?? "").Length > MaxCredentialLength)
                key = "admin_password_too_long";
            // Only a failure looks up a localized message, keyed by the prefix plus the failing
            // check's key.
            errorMessage = key == null ? string.Empty : LocalMessageManager.Instance.GetMessage(prefix + key);
            return key == null;
        }

        public void CloseCurWindow(object viewModel)
        {
            DialogWindows.Close(viewModel);
        }

        public void MinimizeWindow(object viewModel)
        {
            DialogWindows.Minimize(viewModel);
        }

        public void SerializeVt(Vt vt, string path)
        {
            // The path and vt checks sit outside the try, so they keep their own codes instead of
            // the general serialize code.
            if (string.IsNullOrEmpty(path))
                throw new EvleliaException(EvleliaConsoleErrorCode.ERROR_CODE_SERIALIZE_VT_FILE_PATH_NULL_FAIL, "vt path");
            if (vt == null)
                throw new EvleliaException(EvleliaConsoleErrorCode.ERROR_CODE_SERIALIZE_VT_NULL_FAIL, "vt");
            try
            {
                // Colors are stored as HTML strings (a name such as Black, or #RRGGBB), the font
                // through the invariant converter so it reads back under any culture, enums by
                // name, and the encoding by WebName such as utf-8; DeserializeSetting reads each
                // one back with the matching parser.
                var converter = new FontConverter();
                var doc = new XElement("Vt",
                    new XElement("BackColor", ColorTranslator.ToHtml(vt.BackColor)),
                    new XElement("ForeColor", ColorTranslator.ToHtml(vt.ForeColor)),
                    new XElement("Font", converter.ConvertToInvariantString(vt.Font)),
                    new XElement("Answer", vt.Answer),
                    new XElement("AutoRepeat", vt.AutoRepeat),
                    new XElement("AutoWrap", vt.AutoWrap),
                    new XElement("Bell", vt.Bell),
                    new XElement("BufferRows", vt.BufferRows),
                    new XElement("Columns", vt.Columns),
                    new XElement("Rows", vt.Rows),
                    new XElement("StatusLine", vt.StatusLine),
                    new XElement("CursorKeys", vt.CursorKeys),
                    new XElement("CursorStyle", vt.CursorStyle),
                    new XElement("TerminalType", vt.TerminalType),
                    new XElement("Tabs", vt.Tabs),
                    new XElement("ScrollType", vt.ScrollType),
                    new XElement("KeyPad", vt.KeyPad),
                    new XElement("NationalCharSet", vt.NationalCharSet),
                    new XElement("Encoding", vt.Encoding.WebName));
                // The folder is created first because XElement.Save fails when it is missing; an
                // existing file is overwritten.
                string dir = Path.GetDirectoryName(Path.GetFullPath(path));
                Directory.CreateDirectory(dir);
                doc.Save(path);
            }
            catch (Exception ex)
            {
                throw new EvleliaException(EvleliaConsoleErrorCode.ERROR_CODE_SERIALIZE_VT_FAIL, ex.Message, ex);
            }
        }

        public void DeserializeSetting(Vt vt, string path)
        {
            if (string.IsNullOrEmpty(path))
                throw new EvleliaException(EvleliaConsoleErrorCode.ERROR_CODE_DESERIALIZE_VT_FILE_PATH_NULL_FAIL, "vt path");
            if (vt == null)
                throw new EvleliaException(EvleliaConsoleErrorCode.ERROR_CODE_DESERIALIZE_VT_NULL_FAIL, "vt");
            try
            {
                XElement doc = XElement.Load(path);
                // Elements are found by name, so their order in the file does not matter; a
                // missing element gives null.
                Func<string, string> v = name => (string)doc.Element(name);
                vt.BackColor = ColorTranslator.FromHtml(v("BackColor"));
                vt.ForeColor = ColorTranslator.FromHtml(v("ForeColor"));
                vt.Font = (Font)new FontConverter().ConvertFromInvariantString(v("Font"));
                // Only Answer, StatusLine and Tabs fall back to empty; any other missing or
                // malformed value throws, and because properties are set one after another, those
                // set before the failure keep their new values.
                vt.Answer = v("Answer") ?? string.Empty;
                vt.AutoRepeat = bool.Parse(v("AutoRepeat"));
                vt.AutoWrap = bool.Parse(v("AutoWrap"));
                vt.Bell = bool.Parse(v("Bell"));
                vt.BufferRows = int.Parse(v("BufferRows"));
                vt.Columns = int.Parse(v("Columns"));
                vt.Rows = int.Parse(v("Rows"));
                vt.StatusLine = v("StatusLine") ?? string.Empty;
                vt.CursorKeys = (CursorKeys)Enum.Parse(typeof(CursorKeys), v("CursorKeys"));
                vt.CursorStyle = (CursorStyle)Enum.Parse(typeof(CursorStyle), v("CursorStyle"));
                vt.TerminalType = (TerminalType)Enum.Parse(typeof(TerminalType), v("TerminalType"));
                vt.Tabs = v("Tabs") ?? string.Empty;
                vt.ScrollType = (Scroll)Enum.Parse(typeof(Scroll), v("ScrollType"));
                vt.KeyPad = (KeyPad)Enum.Parse(typeof(KeyPad), v("KeyPad"));
                vt.NationalCharSet = (NationalCharSet)Enum.Parse(typeof(NationalCharSet), v("NationalCharSet"));
                vt.Encoding = Encoding.GetEncoding(v("Encoding"));
            }
            catch (Exception ex)
            {
                throw new EvleliaException(EvleliaConsoleErrorCode.ERROR_CODE_DESERIALIZE_VT_FAIL, ex.Message, ex);
            }
        }

        public bool SaveScript(string content, string path)
        {
            // Returns true on success and throws on any failure, so callers never get false; null
            // content writes an empty file, replacing any existing one.
            if (string.IsNullOrEmpty(path))
                throw new EvleliaException(EvleliaConsoleErrorCode.ERROR_CODE_SAVE_SCRIPT_FILE_PATH_FAIL, "script path");
            try
            {
                string dir = Path.GetDirectoryName(Path.GetFullPath(path));
                Directory.CreateDirectory(dir);
                File.WriteAllText(path, content ?? string.Empty);
                return true;
            }
            catch (Exception ex)
            {
                throw new EvleliaException(EvleliaConsoleErrorCode.ERROR_CODE_SAVE_SCRIPT_FAIL, ex.Message, ex);
            }
        }

        public string OpenScript(string path)
        {
            // A missing file throws the path code rather than the read code, so the two codes tell
            // a bad path from a failed read.
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                throw new EvleliaException(EvleliaConsoleErrorCode.ERROR_CODE_OPEN_SCRIPT_FILE_PATH_FAIL, "script path");
            try
            {
                return File.ReadAllText(path);
            }
            catch (Exception ex)
            {
                throw new EvleliaException(EvleliaConsoleErrorCode.ERROR_CODE_OPEN_SCRIPT_FAIL, ex.Message, ex);
            }
        }
    }

    /// <summary>
    /// The open window whose DataContext is a dialog's view model (kept apart so that the service's
    /// own members name no WPF type).
    /// </summary>
    internal static class DialogWindows
    {
        internal static void Close(object viewModel)
        {
            // Close and Minimize pass different error codes, so the exception shows which action
            // found no window.
            Find(viewModel, EvleliaConsoleErrorCode.ERROR_CODE_CLOSE_CURWINDOW_NULL_FAIL).Close();
        }

        internal static void Minimize(object viewModel)
        {
            Find(viewModel, EvleliaConsoleErrorCode.ERROR_CODE_MINIMIZE_WINDOW_NULL_FAIL).WindowState = WindowState.Minimized;
        }

        private static Window Find(object viewModel, int errorCode)
        {
            Window window = null;
            if (viewModel != null && Application.Current != null)
            {
                // DataContext is compared by reference, since both sides are typed object, and the
                // first match in Application.Current.Windows wins.
                window = Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.DataContext == viewModel);
            }
            if (window == null)
            {
                // A missing application, a null view model or no matching window all raise the
                // given code with its localized message.
                throw new EvleliaException(errorCode, LocalMessageManager.Instance.GetMessage(errorCode));
            }
            return window;
        }
    }
}
