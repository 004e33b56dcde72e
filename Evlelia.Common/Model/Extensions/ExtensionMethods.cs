/*
 * Extension methods on BCL types that the parts call with `using Evlelia.Common.Model.Extensions`.
 */
using System;
using System.Text;
using Evlelia.Common.Utils.Secret;

namespace Evlelia.Common.Model.Extensions
{
    public static class ExceptionExtensions
    {
        /// <summary>For the log: type, message and stack trace of the exception and each inner one.</summary>
        public static string Details(this Exception exception)
        {
            StringBuilder sb = new StringBuilder();
            for (Exception e = exception; e != null; e = e.InnerException)
            {
                if (sb.Length > 0)
                {
                    sb.AppendLine("--- inner exception ---");
                }
                sb.AppendLine(e.GetType().FullName + ": " + e.Message);
                sb.AppendLine(e.StackTrace);
            }
            return sb.ToString();
        }

        /// <summary>For the user: the messages of the exception and its inner ones, one a line.</summary>
        public static string Messages(this Exception exception)
        {
            StringBuilder sb = new StringBuilder();
            for (Exception e = exception; e != null; e = e.InnerException)
            {
                if (sb.Length > 0)
                {
                    sb.AppendLine();
                }
                sb.Append(e.Message);
            }
            return sb.ToString();
        }
    }

    public static class StringExtensions
    {
        /// <summary>True when the string ends with tail (e.g. a path ending with "\\").</summary>
        public static bool HasStrAsTailDir(this string str, string tail)
        {
            return str != null && !string.IsNullOrEmpty(tail) && str.EndsWith(tail, StringComparison.Ordinal);
        }

        public static string DecryptPasswordStr(this string str)
        {
            return SecretHelper.DecryptPasswordStr(str);
        }
    }
}
