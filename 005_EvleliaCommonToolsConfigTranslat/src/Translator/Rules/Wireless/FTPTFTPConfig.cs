/*
 * Holds the FTP and TFTP rules. Both pass the configuration piece, the source pattern and the
 * target template unchanged to replace and return the TranslatorResult it gives back. Neither rule
 * reads capture groups or changes the template itself, so any value carried from the source
 * command into the target must come from the pattern and template handed in. The class keeps no
 * state between calls apart from the static logger.
 */
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Service;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Utils;
namespace Evlelia.CommonTools.ConfigTranslationTool.Translator.Rules.Wireless
{
    public class FTPTFTPConfig:RuleService
    {
        private static readonly log4net.ILog Lgr = log4net.LogManager.GetLogger(typeof(FTPTFTPConfig));
        /*
          FTP SERVER PARTITION
         
        cisco       no ip ftp server
        h3c  
            undo ftp server enable

         */
        /// <summary>
        /// 匹配ftp
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult FTPTFTPConfigRule1(string cmd_Proto, string cisco, string h3c)
        {
            // Passes the arguments straight to replace and returns its result.
            return this.replace(cmd_Proto, cisco, h3c);
        }


        /*
           TFTP PARTITION

    IBN cisco    
                 no tftp-server flash:network-confg
                 no tftp-server flash:c1841-advipservicesk9-mz.124-20.T3 alias c1841-advipservicesk9-mz.124-20.T3
                 no tftp-server flash:c1841-advipservicesk9-mz.124-20.T3
                 no tftp-server flash:c1841-advipservicesk9-mz.124-20.T
                 no tftp-server flash:c1841-advipservicesk9-mz.124-20.T2
                 no tftp-server flash:c1841-advipservicesk9-mz.124-20.T1
                 no tftp-server flash:c1841-advipservicesk9-mz.124-20.T4
                 no tftp-server flash:c1841-advipservicesk9-mz.124-17a
                 no tftp-server flash:c1841-advipservicesk9-mz.124-17a
                 no tftp-server flash:unix-network-confg
                 no tftp-server flash:unix-c1841-advipservicesk9-mz.124-20.T3 alias unix-c1841-advipservicesk9-mz.124-20.T3
                 no tftp-server flash:unix-c1841-advipservicesk9-mz.124-20.T3
                 no tftp-server flash:unix-c1841-advipservicesk9-mz.124-20.T
                 no tftp-server flash:unix-c1841-advipservicesk9-mz.124-20.T2
                 no tftp-server flash:unix-c1841-advipservicesk9-mz.124-20.T1
                 no tftp-server flash:unix-c1841-advipservicesk9-mz.124-20.T4
                 no tftp-server flash:unix-c1841-advipservicesk9-mz.124-17a
                 no tftp-server flash:unix-c1841-advipservicesk9-mz.124-17a


        h3c    
            tftp-server acl 2000

         */
        /// <summary>
        /// 匹配 TFTP
        /// </summary>
        /// <param name="cmd_Proto"></param>
        /// <param name="cisco"></param>
        /// <param name="h3c"></param>
        /// <returns></returns>
        public TranslatorResult FTPTFTPConfigRule2(string cmd_Proto, string cisco, string h3c)
        {
            // Passes the arguments straight to replace. One pattern may have to cover many source
            // lines that differ only in the file name, so any variation must be handled by the
            // regex supplied.
            return this.replace(cmd_Proto, cisco, h3c);
        }
    }
}
