/*
 * Stand-in for diff.exe (GNU diff for Windows), which the suite shipped beside its tool exes and
 * CompareFileTool starts as "diff.exe -b left right". It runs the system's diff (/usr/bin/diff,
 * or the DIFF_EXE environment variable) with the same arguments, passes its standard output and
 * error through and ends with its exit code (0 same, 1 different, 2 trouble). Backslashes in path
 * arguments are turned into '/' so Windows-style paths reach the Unix diff.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Diff
{
    internal static class DiffProgram
    {
        private static int Main(string[] args)
        {
            string diff = Environment.GetEnvironmentVariable("DIFF_EXE");
            if (string.IsNullOrEmpty(diff))
            {
                diff = "/usr/bin/diff";
            }
            bool unix = Environment.OSVersion.Platform == PlatformID.Unix;
            var psi = new ProcessStartInfo(diff)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                Arguments = string.Join(" ", args.Select(a => Quote(unix && !a.StartsWith("-") ? a.Replace('\\', '/') : a)))
            };
            using (Process p = Process.Start(psi))
            {
                Task err = Task.Run(() => Console.Error.Write(p.StandardError.ReadToEnd()));
                Console.Out.Write(p.StandardOutput.ReadToEnd());
                err.Wait();
                p.WaitForExit();
                Console.Out.Flush();
                return p.ExitCode;
            }
        }

        /// <summary>Quotes one argument so it reaches diff unsplit and unchanged.</summary>
        private static string Quote(string arg)
        {
            var sb = new StringBuilder("\"");
            foreach (char c in arg)
            {
                if (c == '"' || c == '\\')
                {
                    sb.Append('\\');
                }
                sb.Append(c);
            }
            return sb.Append('"').ToString();
        }
    }
}
