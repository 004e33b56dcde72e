/*
 * Small shared helpers.
 */
using System;

namespace Evlelia.Common.Utils
{
    public static class Helper
    {
        /// <summary>Folder of the running program: the start folder of the file dialogs.</summary>
        public static string CurDir
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }
    }
}
