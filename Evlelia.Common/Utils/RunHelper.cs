/*
 * Single-instance start of the tools: RunningInstance finds another running copy of this program
 * (same process name and same executable), HandleRunningInstance brings its window to the front
 * (user32, Windows only; elsewhere it does nothing).
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Evlelia.Common.Utils
{
    public static class RunHelper
    {
        private const int SW_SHOWNORMAL = 1;

        [DllImport("user32.dll")]
        private static extern bool ShowWindowAsync(IntPtr hWnd, int cmdShow);

        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>Another running process of this program, or null.</summary>
        public static Process RunningInstance()
        {
            Process current = Process.GetCurrentProcess();
            string currentFile = FileOf(current);
            foreach (Process process in Process.GetProcessesByName(current.ProcessName))
            {
                if (process.Id == current.Id)
                {
                    continue;
                }
                string file = FileOf(process);
                if (file != null && string.Equals(file, currentFile, StringComparison.OrdinalIgnoreCase))
                {
                    return process;
                }
            }
            return null;
        }

        /// <summary>Restores and activates the main window of the given process.</summary>
        public static void HandleRunningInstance(Process instance)
        {
            if (instance == null || Environment.OSVersion.Platform != PlatformID.Win32NT)
            {
                return;
            }
            IntPtr handle = instance.MainWindowHandle;
            if (handle == IntPtr.Zero)
            {
                return;
            }
            ShowWindowAsync(handle, SW_SHOWNORMAL);
            SetForegroundWindow(handle);
        }

        private static string FileOf(Process process)
        {
            try
            {
                return process.MainModule.FileName;
            }
            catch (Exception)
            {
                // Process exited or is not ours to inspect.
                return null;
            }
        }
    }
}
