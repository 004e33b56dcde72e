/*
 * Builds numeric status codes from three parts with G, plus one string key. Every code is a static
 * field set once, in declaration order, when the class is first used. G packs its parts into
 * separate decimal digit groups, so codes that differ in any part stay distinct as long as each
 * part stays within its range.
 */
namespace Evlelia.CloudChart.Model
{
    public class CloudChartErrorCode
    {
        /// <summary>
        /// G(10, 0, 0) gives 10 * 10000000 = 100000000.
        /// </summary>
        public static int CloudSync = G(10, 00, 0000);

        //MainApp 20 irregular state error codes 
        public static int EVLELIA_SENDEMAIL_FAILED = G(1, 1, 1);
        public static int EVLELIA_SENDEMAIL_ERROR = G(1, 1, 2);
        public static int EVLELIA_SENDEMAIL_SUCCESS = G(1, 1, 3);
        public static int EVLELIA_GETEMAILHOST_FAILED = G(1, 1, 4);
        public static int EVLELIA_NOTFOUNDATTACHMENT_TIP = G(1, 1, 5);
        public static int EVLELIA_OPENATTACHMENT_FAILED = G(1, 1, 6);
        public static int EVLELIA_GETCREDENTIAL_ERROR = G(1, 1, 7);
        public static int EVLELIA_GETUSERSINFO_ERROR = G(1, 1, 8);
        public static int EVLELIA_GETUSERSINFOCONF_ERROR = G(1, 1, 9);
        public static int EVLELIA_READUSERSINFOCONF_ERROR = G(1, 1, 10);
        public static int HAMMMER_LOADSCRIPTSDLL_FAILED = G(1, 1, 11);
        public static int FILE_NOT_EXISTS = G(1, 1, 12);
        public static int READ_DLL_FILECONTENT_FAILED = G(1, 1, 13);
        public static int READ_DLL_FILESTREAM_FAILED = G(1, 1, 14);
        public static int HAMMMER_GETSERVERHOST_FAILED = G(1, 1, 15);
        public static int HAMMMER_UPLOADATTACHMENT_FAILED = G(1, 1, 16);
        public static int HAMMMER_NETBLOCK_TIP = G(1, 1, 17);
        public static int HAMMMER_SELECTATTACHMENT_TIP = G(1, 1, 18);
        public static int HAMMMER_DELETEATTACHMENT_FAILED = G(1, 1, 19);
        public static int HAMMMER_ATACHMENT_NOTEXISTED = G(1, 1, 20);

        /// <summary>
        /// Unlike its neighbours this entry is a string key, not a G code, and being const it is
        /// fixed at compile time.
        /// </summary>
        public const string HAMMMER_EXPORTLOG_SUCESS = "mainapp_export_log_sucess";
        public static int HAMMMER_LOGFILE_NOTEXISTED = G(1, 1, 21);
        public static int HAMMMER_EXPORTLOGUPLOADATTACHMENT_FAILED = G(1, 1, 22);
        public static int HAMMMER_EXPORTLOG_FAILED = G(1, 1, 23);
        public static int HAMMMER_EXPORTLOG_EXTENTNAME_FAILED = G(1, 1, 24);

        /// <summary>
        /// Puts a in the ten-millions and above, b in the thousands and c in the units: G(1, 1, 5)
        /// = 10000000 + 1000 + 5 = 10001005. The parts stay apart only while c is below 1000 and b
        /// is below 10000.
        /// </summary>
        private static int G(int a, int b, int c)
        {
            return a * 10000000 + b * 1000 + c;
        }
    }
}
