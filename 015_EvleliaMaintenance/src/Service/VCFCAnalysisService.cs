/*
 * Talks to a VCFC controller's REST API over HTTPS and turns its diagnostic XML into display data
 * and HTML reports. DiagConnectForVCFC and DiagCollectForVCFC both start by POSTing credentials to
 * the auth endpoint through PostMothed and reading a token from the JSON reply. The connect path
 * then GETs system info and pulls a version string out with a regex. The collect path instead GETs
 * the diagnosis XML and saves it under tempData. DiagAnalysisForOneFile reads a saved file into a
 * three-level tree (device by ip, check item, node) with a severity roll-up and summary per item,
 * and DiagExportForOneFile walks the same XML shape to fill an embedded HTML template; the job
 * methods wrap their main work in try blocks and report failures through JobResult codes.
 */
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Model.Job;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Maintenance.Model;
using log4net;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

using System.Text;
using System.Net;
using System.Xml;
using System.Reflection;
using System.Text.RegularExpressions;
using System.ComponentModel;
using Evlelia.Maintenance.Model.DataGridItem;
using System.Windows;
using Evlelia.Maintenance.Service.Interface;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace Evlelia.Maintenance.Service
{
    public class VCFCAnalysisService : IVCFCAnalysisService
    {
        /// <summary>
        /// Shared logger for the class; every catch block below logs the exception here before
        /// turning it into a JobResult code or rethrowing.
        /// </summary>
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(VCFCAnalysisService));

        private static int StorageConfine = 30720;

        private static int StorageConfinePre = 20;

        private const int ONELINELENGTH = 20;
        private const int ONELINELENGTHTWO = 100;

        /// <summary>
        /// Maps a lowercase result class from the XML (or a lowercased ResultClassEnum name) to the
        /// Chinese label shown to the user. Analysis and export look values up by indexer, so a
        /// class text that is not one of these six keys throws KeyNotFoundException.
        /// </summary>
        private static Dictionary<string, string> resultLevelDic = new Dictionary<string, string>()
        {
            {"pass", "通过"},
            {"fail", "不通过"},
            {"info", "提示"},
            {"warn", "警告"},
            {"error", "错误"},
            {"fatal", "严重错误"},                                    
        };       

        #region VCFC诊断
        /// <summary>
        /// Checks that the device can be reached and logged into, and fills DeviceModel with the
        /// controller version. It runs three steps in order: auth POST, token check, then systems
        /// GET and regex parse. Any step that fails ends in a catch that sets a nonzero ErrorCode
        /// instead of propagating. The worker and eventArgs parameters are not read here.
        /// </summary>
        public JobResult DiagConnectForVCFC(DataGridItemVCFCDiagCollect diagCollectVCFC, BackgroundWorker currentWorker, DoWorkEventArgs eventArgs, VCFCDevice vcfcDev)
        {
            // ErrorCode 0 is the success value; it is only changed in the catch blocks.
            JobResult jobResult = new JobResult();
            jobResult.ErrorCode = 0;

            //创建一个HttpWebRequest对象，指定服务器API地址
            try
            {
                //信任所有证书
                ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(ValidateServerCertificate);

                //1.获取Session,采用post方法
                string authUrl = string.Format(@"https://{0}:{1}/sdn/v2.0/auth", vcfcDev.IpAddress, vcfcDev.HttpPort);
                // Doubled braces escape string.Format, giving a body like
                // {"login":{"user":"u","password":"p","domain":"sdn"}}. The user name and password
                // are inserted as-is with no JSON escaping.
                string authParam = string.Format(@"{{""login"":{{""user"":""{0}"",""password"":""{1}"",""domain"":""sdn""}}}}", vcfcDev.UserName, vcfcDev.Password);
                // PostMothed rethrows on any HTTP failure, which lands in the generic catch and
                // yields DIAGNOSTIC_CONNECT_DEVICE_ERROR.
                string authInfo = PostMothed(authUrl, authParam);

                // The reply is expected to carry the session token at Record.token; it is sent as
                // X-Auth-Token on the next request.
                JsonObject json = JsonConvert.DeserializeObject<JsonObject>(authInfo);

                //2.获取device Version
                string urlVersion = string.Format(@"https://{0}:{1}/sdn/v2.0/systems", vcfcDev.IpAddress, vcfcDev.HttpPort);
                // An empty or blank token is treated as a failed login; the plain Exception is
                // mapped to DIAGNOSTIC_CONNECT_DEVICE_ERROR by the second catch.
                if (String.IsNullOrWhiteSpace(json.Record.token))
                {
                    throw new Exception("连接设备失败！");
                }
                // GetSystemInfo returns an empty string instead of throwing on failure, so a
                // failed request only surfaces when GetVersionInfo finds no match and throws.
                string devVersion = GetSystemInfo(urlVersion, json.Record.token);
                diagCollectVCFC.DeviceModel = GetVersionInfo(devVersion);

                return jobResult;
            }
            catch (EvleliaException ex)
            {
                // Errors that already carry an Evlelia code keep it, and the text is looked up
                // from the localized message table by that code.
                Lgr.Error(ex);

                jobResult.ErrorCode = ex.ErrorCode;
                jobResult.ErrorDesc = LocalMessageManager.Instance.GetMessage(ex.ErrorCode);

                return jobResult;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);

                // Any other failure, including the empty token and missing version cases, is
                // reported with the one generic connect error code.
                jobResult.ErrorCode = EvleliaMaintenanceErrorCode.DIAGNOSTIC_CONNECT_DEVICE_ERROR;
                jobResult.ErrorDesc = LocalMessageManager.Instance.GetMessage(jobResult.ErrorCode);

                return jobResult;
            }
        }

        /// <summary>
        /// POSTs a JSON body to url and returns the whole response text, with each line followed by
        /// "\r\n". For example, a one-line reply {"a":1} comes back as {"a":1}\r\n. Failures are
        /// logged and rethrown unchanged so callers decide the error code.
        /// </summary>
        private string PostMothed(string url, string param)
        {

            try
            {

                //创建一个HttpWebRequest对象 
                HttpWebRequest webRequest = (HttpWebRequest)HttpWebRequest.Create(url);
                webRequest.Method = "POST";//采用post方法
                // Content-Type has to be set before the body is written; the charset tells the
                // server the bytes are UTF-8.
                webRequest.ContentType = "application/json;charset=UTF-8";//设置该属性不能设置contentType  
                byte[] bs = Encoding.UTF8.GetBytes(param);//对发送的数据进行UTF8格式编码处理  
                // ContentLength is the byte count of the UTF-8 encoding, not the string length, so
                // multi-byte characters in the password are counted correctly.
                webRequest.ContentLength = bs.Length;//设置Http请求的Content-Length  

                //发送请求  
                using (Stream reqStream = webRequest.GetRequestStream())
                {
                    reqStream.Write(bs, 0, bs.Length);//将请求数据写入请求流            
                }
                //接收请求响应并进行处理  
                HttpWebResponse webResponse = (HttpWebResponse)webRequest.GetResponse();
                using (Stream respStream = webResponse.GetResponseStream())
                {
                    using (StreamReader streamReader = new StreamReader(respStream, System.Text.Encoding.UTF8))
                    {
                        string str = string.Empty;
                        string reqMessage = string.Empty;
                        // ReadLine drops line endings, so the loop adds "\r\n" back after every
                        // line, including the last one.
                        while ((str = streamReader.ReadLine()) != null)//读取请求响应流ByteStream  
                        {
                            reqMessage += str + "\r\n";
                        }
                        return reqMessage;//返回请求处理字符串
                    }

                }
            }
            catch(Exception ex)
            {
                Lgr.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Downloads the controller's diagnosis XML to a timestamped file and records its path and
        /// collect time on diagCollectDevice. It follows the same auth step as DiagConnectForVCFC.
        /// Unlike that method it does not check the token before using it. On failure it checks
        /// whether the BackgroundWorker was asked to stop, and if so reports the job as cancelled
        /// instead.
        /// </summary>
        public JobResult DiagCollectForVCFC(DataGridItemVCFCDiagCollect diagCollectDevice, BackgroundWorker currentWorker, DoWorkEventArgs eventArgs, VCFCDevice vcfcDev)
        {
            JobResult jobResult = new JobResult();
            jobResult.ErrorCode = 0;

            //创建一个HttpWebRequest对象，指定服务器API地址
            try
            {   //信任所有证书
                // Same process-wide certificate callback assignment as in DiagConnectForVCFC; each
                // entry point sets it itself so the order of calls does not matter.
                ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(ValidateServerCertificate);

                //1.获取Session,采用post方法
                string authUrl = string.Format(@"https://{0}:{1}/sdn/v2.0/auth", vcfcDev.IpAddress, vcfcDev.HttpPort);
                string authParam = string.Format(@"{{""login"":{{""user"":""{0}"",""password"":""{1}"",""domain"":""sdn""}}}}", vcfcDev.UserName, vcfcDev.Password);
                string authInfo = PostMothed(authUrl, authParam);

                JsonObject json = JsonConvert.DeserializeObject<JsonObject>(authInfo);

                //2. 获取诊边信息，并存放文件
                string diagUrl = string.Format(@"https://{0}:{1}/sdn/v2.0/diagnosis/xml", vcfcDev.IpAddress, vcfcDev.HttpPort);
                // Files go to tempData/<DeviceName>/DiagnosticAnalysis under the current working
                // directory, so the location moves if the working directory changes.
                string diagPath = Path.Combine(Environment.CurrentDirectory, "tempData", vcfcDev.DeviceName, "DiagnosticAnalysis");
                // CreateDirectory builds all missing parent folders, so a first run for a new
                // device creates tempData and the device folder too.
                if (!Directory.Exists(diagPath))
                    Directory.CreateDirectory(diagPath);

                DateTime curTime = DateTime.Now;
                string diagName = "VCFC(" + vcfcDev.IpAddress.Trim() + ")" + curTime.ToString("yyyy_MM_dd_HH_mm_ss") + ".xml";
                string diagFile = Path.Combine(diagPath, diagName);
                // The path is stored before the download, so it is set even when GetDiagXml fails
                // and the file never appears.
                diagCollectDevice.DiagFileName = diagFile;

                // GetDiagXml logs its own error and returns false; the Exception thrown here
                // carries the message that ends up in ErrorDesc.
                if (!GetDiagXml(diagUrl, json.Record.token, diagFile))
                {
                    throw new Exception("获取诊断信息失败！");
                }

                // CollectTime is only filled after a successful save, and it uses the same curTime
                // as the file name, so both match.
                diagCollectDevice.CollectTime = curTime.ToString("yyyy/MM/dd HH:mm:ss");

                return jobResult;
            }
            catch (EvleliaException ex)
            {
                Lgr.Error(ex);

                jobResult.ErrorCode = ex.ErrorCode;
                // Unlike DiagConnectForVCFC, ErrorDesc here is the exception message, not a lookup
                // from the localized message table.
                jobResult.ErrorDesc = ex.Message;

                // A cancel request overrides whatever error occurred: the result becomes
                // DIAGNOSTIC_JOB_CANCELED and eventArgs.Cancel tells the BackgroundWorker the run
                // ended by cancellation. Cancellation is only checked after a failure, so a run
                // that succeeds is never reported as cancelled.
                if (currentWorker.CancellationPending)
                {
                    jobResult.ErrorCode = EvleliaMaintenanceErrorCode.DIAGNOSTIC_JOB_CANCELED;
                    jobResult.ErrorDesc = "JobCancelled";
                    eventArgs.Cancel = true;
                }

                return jobResult;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);

                jobResult.ErrorCode = EvleliaMaintenanceErrorCode.COLLECT_DIAGNOSTIC_INFO_ERROR;
                jobResult.ErrorDesc = ex.Message;

                if (currentWorker.CancellationPending)
                {
                    jobResult.ErrorCode = EvleliaMaintenanceErrorCode.DIAGNOSTIC_JOB_CANCELED;
                    jobResult.ErrorDesc = "JobCancelled";
                    eventArgs.Cancel = true;
                }

                return jobResult;
            }
        }

        /// <summary>
        /// Used as the ServicePointManager callback; it returns true for every certificate whatever
        /// sslPolicyErrors contains.
        /// </summary>
        private bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return true;       //总是接受     
        }

        /// <summary>
        /// GETs the diagnosis endpoint with the session token and writes the reply to fileName
        /// after parsing it as XML. Because the body is loaded into an XmlDocument first, a reply
        /// that is not well-formed XML fails here and nothing is written. Returns true on success;
        /// any exception is logged and turned into false.
        /// </summary>
        private bool GetDiagXml(string url, string token, string fileName)
        {
            //创建一个HttpWebRequest对象 
            try
            {
                HttpWebRequest webRequest = (HttpWebRequest)HttpWebRequest.Create(url);
                webRequest.Method = "GET";//采用get方法
                webRequest.ContentType = "application/xml";//设置该属性不能设置contentType  
                webRequest.Headers["X-Auth-Token"] = token;
                
                //接收请求响应并进行处理  
                HttpWebResponse webResponse = (HttpWebResponse)webRequest.GetResponse();
                using (StreamReader streamReader = new StreamReader(webResponse.GetResponseStream(), Encoding.UTF8)) 
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    // With XmlResolver null, external DTDs and entities referenced by the reply
                    // are not fetched while parsing.
                    xmlDoc.XmlResolver = null;
                    xmlDoc.LoadXml(streamReader.ReadToEnd());
                    // Save writes the parsed document, so the file holds the XmlDocument's
                    // serialization, not the exact bytes the server sent.
                    xmlDoc.Save(fileName);

                    return true;
                }

            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// GETs the systems endpoint with the session token and returns the raw reply text, or an
        /// empty string if anything fails. As a side effect it also writes the same text to abc.txt
        /// in the current directory, replacing that file on each call.
        /// </summary>
        private string GetSystemInfo(string url, string token)
        {
            //创建一个HttpWebRequest对象 
            try
            {
                HttpWebRequest webRequest = (HttpWebRequest)HttpWebRequest.Create(url);
                webRequest.Method = "GET";//采用get方法
                webRequest.ContentType = "application/xml";//设置该属性不能设置contentType  
                webRequest.Headers["X-Auth-Token"] = token;

                //接收请求响应并进行处理  
                HttpWebResponse webResponse = (HttpWebResponse)webRequest.GetResponse();
                using (StreamReader streamReader = new StreamReader(webResponse.GetResponseStream(), Encoding.UTF8))
                {
                    // FileMode.Create truncates an existing abc.txt; FileShare.ReadWrite lets
                    // other handles open the file while it is being written.
                    using (FileStream fs = new FileStream("abc.txt", FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite))
                    {
                        using (StreamWriter sw = new StreamWriter(fs, Encoding.UTF8))
                        {
                            string info = streamReader.ReadToEnd();
                            sw.Write(info);

                            // Returning inside the using blocks still disposes the writer, file
                            // and reader in reverse order, so abc.txt is flushed before the caller
                            // gets the text.
                            return info;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                return "";//返回请求处理字符串
            }
        }

        /// <summary>
        /// Extracts the controller version from the systems reply text. The regex needs a
        /// "version":"..." pair followed later on the same line by "role":"leader", and it takes
        /// the first such version. For {"version":"3.1","x":1,"role":"leader","y":2} the group is
        /// 3.1. A reply with no match, including the empty string GetSystemInfo returns on failure,
        /// throws, and the exception is logged and rethrown.
        /// </summary>
        private string GetVersionInfo(string sysInfo)
        {
            try
            {
                // '.' does not match a newline here, so the version and the leader role have to be
                // on the same line of the reply.
                Regex reg = new Regex("version\"\\:\"([^\",]+)\",.*\"role\"\\:\"leader\",.*");

                if (reg.IsMatch(sysInfo))
                {
                    return reg.Match(sysInfo).Groups[1].ToString();
                }
                else
                {
                    throw new Exception("获取设备版本信息失败！");
                }
            }
            catch(Exception ex)
            {
                Lgr.Error(ex);
                throw;
            }
        }


        #endregion

        #region 诊断信息分析
        /// <summary>
        /// Loads the diagnostic XML named in eventArgs.Argument and fills diagAnalysisSession with
        /// a tree of view items. Each parent/root element becomes a device entry keyed by its ip;
        /// each item under it becomes a check item; each detail/node under that becomes a leaf row.
        /// Files that do not end in .xml are skipped, and the session is left untouched with
        /// ErrorCode 0. currentWorker is not used.
        /// </summary>
        public JobResult DiagAnalysisForOneFile(DiagAnalysisSession diagAnalysisSession, BackgroundWorker currentWorker, DoWorkEventArgs eventArgs)
        {
            JobResult jobResult = new JobResult();
            jobResult.ErrorCode = 0;

            try
            {

                // eventArgs.Argument must be a JobBizVCFCAnalysis; any other type makes the cast
                // throw, which the outer generic catch reports as DIAGNOSTIC_ANALYSIS_FAILED.
                JobBizVCFCAnalysis jobBizNewNetAnalysis = (JobBizVCFCAnalysis)eventArgs.Argument;
                if (jobBizNewNetAnalysis.diagFile.ToLower().EndsWith(".xml"))
                {
                    try
                    {
                        XmlDocument xmldoc = new XmlDocument();
                        xmldoc.XmlResolver = null;

                        // XmlResolver is cleared before Load so external entities are not resolved
                        // while reading the file.
                        xmldoc.Load(jobBizNewNetAnalysis.diagFile);

                        // DeviceInformation is fixed to "--" for this file type.
                        diagAnalysisSession.DeviceInformation = "--";
                        diagAnalysisSession.SourceFileName = jobBizNewNetAnalysis.diagFile.Trim();
                        diagAnalysisSession.CollectTime = jobBizNewNetAnalysis.collectTime;

                        // The expected layout is parent/root[ip, item[describ,
                        // detail/node[describ, class, content, solution]]]; only the top level is
                        // checked for presence here.
                        XmlNodeList deviceNodeList = xmldoc.SelectNodes("parent/root");
                        if (deviceNodeList == null || deviceNodeList.Count == 0)
                        {
                            throw new Exception("XML诊断信息文件错误！");
                        }

                        List<DiagAnalysisNewNetListBoxItem> resList = new List<DiagAnalysisNewNetListBoxItem>();
                        foreach (XmlNode devNode in deviceNodeList)
                        {
                            DiagAnalysisNewNetListBoxItem itemDev = new DiagAnalysisNewNetListBoxItem();
                            // SelectSingleNode returns null when the ip element is missing, so
                            // .InnerText throws; the inner catch turns that, like any other parse
                            // problem, into DIAGNOSTIC_NOT_VALID_DIAG_FILE.
                            itemDev.NewNetIP = devNode.SelectSingleNode("ip").InnerText.Trim();

                            //二级列表内容
                            XmlNodeList itemNodeList = devNode.SelectNodes("item");

                            List<DiagAnalysisNewNetItem> lstItem = new List<DiagAnalysisNewNetItem>();
                            // ItemNumber counts from 1 per device, and nodeSum below counts from 1
                            // per item, so numbering restarts at each level.
                            int itemSum = 1;
                            foreach (XmlNode itemNode in itemNodeList)
                            {
                                DiagAnalysisNewNetItem itemL2 = new DiagAnalysisNewNetItem();
                                itemL2.ItemNumber = itemSum;

                                itemL2.CheckItem = itemNode.SelectSingleNode("describ").InnerText.Trim();
                                // Keys are display labels; only the pass, info, warn, error and
                                // fatal labels are ever incremented by the switch below.
                                Dictionary<string, int> classCountLevel2 = new Dictionary<string, int>()
                                {
                                    {"通过",0},
                                    {"失败",0},
                                    {"提示",0},
                                    {"警告",0},
                                    {"错误",0},
                                    {"严重错误",0}       
                                };

                                //三级列表
                                XmlNodeList nodeNodeList = itemNode.SelectNodes("detail/node");
                                List<DiagDescripNewNetNodeItem> itemsL3 = new List<DiagDescripNewNetNodeItem>();
                                int nodeSum = 1;

                                // The item starts at Pass and can only be raised: each case below
                                // changes it only when the node's class compares higher, so the
                                // item ends with the highest class among its nodes.
                                itemL2.ResultClass = ResultClassEnum.Pass;

                                foreach (XmlNode nodeNode in nodeNodeList)
                                {
                                    DiagDescripNewNetNodeItem itemNode3 = new DiagDescripNewNetNodeItem();
                                    itemNode3.ItemNumber = nodeSum;
                                    itemNode3.CheckItem = nodeNode.SelectSingleNode("describ").InnerText.Trim();//检查项
                                    // The class text is lowercased and trimmed before lookup, so
                                    // "WARN " and "warn" both map to the warning label. A value
                                    // not in resultLevelDic throws here, before the switch runs.
                                    itemNode3.CheckResult = resultLevelDic[nodeNode.SelectSingleNode("class").InnerText.ToLower().Trim()];

                                    itemNode3.NewNetDescripContent = nodeNode.SelectSingleNode("content").InnerText.Trim();//独立显示content
                                    itemNode3.NewNetSolutionContent = nodeNode.SelectSingleNode("solution").InnerText.Trim(); //独立显示solution

                                    // Each case sets the node's own class, may raise the item's
                                    // class, and counts one in the matching label bucket.
                                    switch (nodeNode.SelectSingleNode("class").InnerText.ToLower().Trim())
                                    {
                                        case "pass":
                                            itemNode3.ResultClass = ResultClassEnum.Pass;
                                            classCountLevel2["通过"] = classCountLevel2["通过"] + 1;
                                            break;
                                        case "info":
                                            itemNode3.ResultClass = ResultClassEnum.Info;
                                            if (itemL2.ResultClass<ResultClassEnum.Info)
                                            {
                                                itemL2.ResultClass = ResultClassEnum.Info;
                                            }
                                            classCountLevel2["提示"] = classCountLevel2["提示"] + 1;
                                            break;
                                        case "warn":
                                            itemNode3.ResultClass = ResultClassEnum.Warn;
                                            if (itemL2.ResultClass < ResultClassEnum.Warn)
                                            {
                                                itemL2.ResultClass = ResultClassEnum.Warn;
                                            }
                                            classCountLevel2["警告"] = classCountLevel2["警告"] + 1;
                                            break;
                                        case "error":
                                            itemNode3.ResultClass = ResultClassEnum.Error;
                                            if (itemL2.ResultClass < ResultClassEnum.Error)
                                            {
                                                itemL2.ResultClass = ResultClassEnum.Error;
                                            }
                                            classCountLevel2["错误"] = classCountLevel2["错误"] + 1;
                                            break;
                                        case "fatal":
                                            itemNode3.ResultClass = ResultClassEnum.Fatal;
                                            if (itemL2.ResultClass < ResultClassEnum.Fatal)
                                            {
                                                itemL2.ResultClass = ResultClassEnum.Fatal;
                                            }
                                            classCountLevel2["严重错误"] = classCountLevel2["严重错误"] + 1;
                                            break;
                                        default:
                                            itemNode3.ResultClass = ResultClassEnum.Pass;
                                            classCountLevel2["通过"] = classCountLevel2["通过"] + 1;	
                                            break;
                                    }
                                    itemsL3.Add(itemNode3);
                                    nodeSum++;
                                }

                                // Builds e.g. "共检查3项，其中2项通过，1项警告，" for 2 pass and 1 warn nodes.
                                // Zero counts are left out, and every part ends with "，" so the
                                // next step can cut the last character. nodeSum - 1 is the node
                                // count, because nodeSum starts at 1.
                                itemL2.BriefSummary = "共检查" + (nodeSum - 1).ToString() + "项，其中"
                                   + (classCountLevel2["通过"] == 0 ? "" : (classCountLevel2["通过"]).ToString() + "项通过，")
                                + (classCountLevel2["提示"] == 0 ? "" : (classCountLevel2["提示"]).ToString() + "项提示，")
                                + (classCountLevel2["警告"] == 0 ? "" : (classCountLevel2["警告"]).ToString() + "项警告，")
                                + (classCountLevel2["错误"] == 0 ? "" : (classCountLevel2["错误"]).ToString() + "项错误，");

                                // Replaces the final character, normally the trailing "，", with
                                // "。".
                                itemL2.BriefSummary = itemL2.BriefSummary.Substring(0, itemL2.BriefSummary.Length-1) + "。";

                                // Wrapping the list in an ObservableCollection gives the UI a
                                // bindable child list for this item.
                                itemL2.NewNetLevel3List = new ObservableCollection<DiagDescripNewNetNodeItem>(itemsL3);
                                lstItem.Add(itemL2);
                                itemSum++;

                                //转换成中文结果显示
                                itemL2.CheckResult = resultLevelDic[itemL2.ResultClass.ToString().ToLower()];
                            }
                            itemDev.NewNetLevel2List = new ObservableCollection<DiagAnalysisNewNetItem>(lstItem);

                            resList.Add(itemDev);
                        }

                        // The session gets its list only after every device parses, so a parse
                        // error partway leaves NewNetLevel1List as it was.
                        diagAnalysisSession.NewNetLevel1List = new ObservableCollection<DiagAnalysisNewNetListBoxItem>(resList);
                    }
                    catch (Exception ex)
                    {
                        Lgr.Error(ex);
                        // Any parse or lookup failure is logged and replaced by the single
                        // DIAGNOSTIC_NOT_VALID_DIAG_FILE code through the helper.
                        EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.DIAGNOSTIC_NOT_VALID_DIAG_FILE);
                    }
                }

                return jobResult;
            }
            catch (EvleliaException ex)
            {
                Lgr.Error(ex);
                jobResult.ErrorCode = ex.ErrorCode;
                jobResult.ErrorDesc = ex.Message;

                return jobResult;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                jobResult.ErrorCode = EvleliaMaintenanceErrorCode.DIAGNOSTIC_ANALYSIS_FAILED;//诊断信息分析失败！
                jobResult.ErrorDesc = ex.Message;

                return jobResult;
            }
        }
        #endregion

        #region 诊断信息导出
        /// <summary>
        /// Renders a diagnostic XML file into an HTML report saved next to the source file. The
        /// embedded template is filled at two placeholders: the source path and a table per device
        /// whose rows repeat the item roll-up used by DiagAnalysisForOneFile. An existing file
        /// whose name ends in .diag or .txt passes the checks but produces no report, and still
        /// returns ErrorCode 0. A missing file is reported as DIAGNOSTIC_EXPORT_INFOR_FILE_MISSING.
        /// </summary>
        public JobResult DiagExportForOneFile(JobBizVCFCExport jobBizDiagExport)
        {
            JobResult jobResult = new JobResult();
            jobResult.ErrorCode = 0;

            // The folder and file name are split at the last directory separator. This runs before
            // the try block, so exceptions here reach the caller.
            string diagPath = jobBizDiagExport.diagFile.Substring(0, jobBizDiagExport.diagFile.LastIndexOf(Path.DirectorySeparatorChar));
            string diagFileName = jobBizDiagExport.diagFile.Substring(jobBizDiagExport.diagFile.LastIndexOf(Path.DirectorySeparatorChar) + 1);
            // For a file at a drive root such as C:\a.xml the folder comes out as "C:";
            // backslashes are appended so Path.Combine later treats it as the root, not the
            // drive's current directory.
            if (diagPath.EndsWith(":"))
            {
                diagPath = diagPath + @"\\";
            }

            String exportFileName;

            // For known extensions the extension is dropped: dev.xml gives dev_<timestamp><report
            // suffix>. Other names keep their extension before the timestamp. The suffix comes
            // from the localized maintenance_diag_report message.
            if (jobBizDiagExport.diagFile.ToLower().EndsWith(".diag") || jobBizDiagExport.diagFile.ToLower().EndsWith(".txt") || jobBizDiagExport.diagFile.ToLower().EndsWith(".xml"))
            {

                exportFileName = diagFileName.Substring(0, diagFileName.LastIndexOf('.')) + "_" + DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss") + LocalMessageManager.Instance.GetMessage("maintenance_diag_report");
            }
            else
            {

                exportFileName = diagFileName + "_" + DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss") + LocalMessageManager.Instance.GetMessage("maintenance_diag_report");
            }
            Lgr.Debug("Export to: " + exportFileName);

            // The report file is written into the same folder as the source, using this name plus
            // .html.
            string htmlFileName = exportFileName + ".html";


            try
            {
                if (File.Exists(jobBizDiagExport.diagFile))
                {
                    if (jobBizDiagExport.diagFile.ToLower().EndsWith(".xml"))
                    {
                        try
                        {
                            var assm = Assembly.GetExecutingAssembly();
                            StringBuilder sb = new StringBuilder();

                            // The template is an embedded resource read as GB2312. Lines are
                            // appended with no line breaks, so the template must not rely on
                            // newlines inside scripts or pre blocks.
                            using (StreamReader htmlTemplateReader = new StreamReader(assm.GetManifestResourceStream("Evlelia.Maintenance.Resources.Document.template.html"), Encoding.GetEncoding("GB2312")))
                            {
                                string line;
                                while ((line = htmlTemplateReader.ReadLine()) != null)
                                {
                                    sb.Append(line);
                                }
                                htmlTemplateReader.Close();
                            }

                            XmlDocument xmldoc = new XmlDocument();
                            xmldoc.XmlResolver = null;
                            xmldoc.Load(jobBizDiagExport.diagFile);

                            XmlNodeList deviceNodeList = xmldoc.SelectNodes("parent/root");
                            if (deviceNodeList == null || deviceNodeList.Count == 0)
                            {
                                throw new Exception("XML诊断信息文件错误！");
                            }

                            // The whole body is built as one string and dropped into the template
                            // at {%%content%%} after all devices are processed.
                            string htmlStrContent = string.Empty;
                            foreach (XmlNode devNode in deviceNodeList)
                            {
                                htmlStrContent += string.Format("<label class='ipheader'>ip: {0}</label><br/><br/>", devNode.SelectSingleNode("ip").InnerText.Trim());

                                //二级列表内容
                                XmlNodeList itemNodeList = devNode.SelectNodes("item");

                                htmlStrContent += "<table  cellspacing='0' cellpadding='0'><tr class='theader'><td>编号</td><td>检查项</td><td>检查结果</td><td class='infoheader'>说明</td></tr>";
                                int itemSum = 1;
                                foreach (XmlNode itemNode in itemNodeList)
                                {
                                    htmlStrContent += string.Format("<tr><td>{0}</td>", itemSum.ToString());
                                    htmlStrContent += string.Format("<td>{0}</td>", itemNode.SelectSingleNode("describ").InnerText.Trim());

                                    // Same per-item counters and summary rules as
                                    // DiagAnalysisForOneFile, recomputed here because this method
                                    // reads the XML file again instead of using the analysis
                                    // results.
                                    Dictionary<string, int> classCountLevel2 = new Dictionary<string, int>()
                                    {
                                        {"通过",0},
                                        {"失败",0},
                                        {"提示",0},
                                        {"警告",0},
                                        {"错误",0},
                                        {"严重错误",0}       
                                    };

                                    //三级列表
                                    XmlNodeList nodeNodeList = itemNode.SelectNodes("detail/node");

                                    // First pass over the item's nodes only counts classes and
                                    // raises l2Result; the rows are written in a second pass
                                    // below, since the item's result cell comes before its node
                                    // rows.
                                    int nodeSum = 1;
                                    ResultClassEnum l2Result = ResultClassEnum.Pass;
                                    foreach (XmlNode nodeNode in nodeNodeList)
                                    {
                                        switch (nodeNode.SelectSingleNode("class").InnerText.ToLower().Trim())
                                        {
                                            case "pass":
                                                classCountLevel2["通过"] = classCountLevel2["通过"] + 1;
                                                break;
                                            case "info":
                                                if (l2Result < ResultClassEnum.Info)
                                                {
                                                    l2Result = ResultClassEnum.Info;
                                                }
                                                classCountLevel2["提示"] = classCountLevel2["提示"] + 1;
                                                break;
                                            case "warn":
                                                if (l2Result < ResultClassEnum.Warn)
                                                {
                                                    l2Result = ResultClassEnum.Warn;
                                                }
                                                classCountLevel2["警告"] = classCountLevel2["警告"] + 1;
                                                break;
                                            case "error":
                                                if (l2Result < ResultClassEnum.Error)
                                                {
                                                    l2Result = ResultClassEnum.Error;
                                                }
                                                classCountLevel2["错误"] = classCountLevel2["错误"] + 1;
                                                break;
                                            case "fatal":
                                                if (l2Result < ResultClassEnum.Fatal)
                                                {
                                                    l2Result = ResultClassEnum.Fatal;
                                                }
                                                classCountLevel2["严重错误"] = classCountLevel2["严重错误"] + 1;
                                                break;
                                            default:
                                                classCountLevel2["通过"] = classCountLevel2["通过"] + 1;
                                                break;
                                        }
                                        nodeSum++;
                                    }

                                    // Built and trimmed exactly like BriefSummary in the analysis
                                    // path, e.g. 2 pass and 1 warn give "共检查3项，其中2项通过，1项警告。".
                                    string brifSummaryL2 = "共检查" + (nodeSum - 1).ToString() + "项，其中"
                                       + (classCountLevel2["通过"] == 0 ? "" : (classCountLevel2["通过"]).ToString() + "项通过，")
                                    + (classCountLevel2["提示"] == 0 ? "" : (classCountLevel2["提示"]).ToString() + "项提示，")
                                    + (classCountLevel2["警告"] == 0 ? "" : (classCountLevel2["警告"]).ToString() + "项警告，")
                                    + (classCountLevel2["错误"] == 0 ? "" : (classCountLevel2["错误"]).ToString() + "项错误，");

                                    brifSummaryL2 = brifSummaryL2.Substring(0, brifSummaryL2.Length-1) + "。";
                                    htmlStrContent += string.Format("<td>{0}</td>", resultLevelDic[l2Result.ToString().ToLower()]);
                                    // The li gets the item's lowercased class as its CSS class,
                                    // and its onclick calls switch_menu.
                                    htmlStrContent += string.Format("<td class='root'><ul><li class='{0}' onclick='switch_menu(this)'>+ {1}</li>", l2Result.ToString().ToLower(), brifSummaryL2);

                                    htmlStrContent += "<ul><table cellspacing='0' cellpadding='0'><tr class='theader'><td>编号</td><td>检查项</td><td>检查结果</td><td class='infoheader'>说明</td></tr>";
                                    // Selects the same detail/node list again to write one row per
                                    // node, numbered from 1.
                                    XmlNodeList nodeList3 = itemNode.SelectNodes("detail/node");
                                    int nodeSum3 = 1;
                                    foreach (XmlNode nodeNode3 in nodeList3)
                                    {
                                        htmlStrContent += string.Format("<tr><td>{0}</td>", nodeSum3.ToString());
                                        htmlStrContent += string.Format("<td>{0}</td>", nodeNode3.SelectSingleNode("describ").InnerText.Trim());
                                        // Unknown class text throws at this lookup, which the
                                        // inner catch reports as DIAGNOSTIC_NOT_VALID_DIAG_FILE.
                                        htmlStrContent += string.Format("<td>{0}</td>", resultLevelDic[nodeNode3.SelectSingleNode("class").InnerText.ToLower().Trim()]);

                                        // Node content goes through FormatTableContent so long
                                        // lines are split into 100-character pieces inside the pre
                                        // block; the node's class is also used as the cell's CSS
                                        // class.
                                        htmlStrContent += string.Format("<td class='{0}'><div><pre>{1}<pre/></div></td></tr>", nodeNode3.SelectSingleNode("class").InnerText.ToLower().Trim(), FormatTableContent(nodeNode3.SelectSingleNode("content").InnerText.Trim()));

                                        nodeSum3++;
                                    }
                                    htmlStrContent += "</table></ul>";

                                    itemSum++;

                                    htmlStrContent += "</ul></td></tr>";
                                }
                                htmlStrContent += "</table><br/><br/>";
                            }

                            // Both placeholders are replaced in the StringBuilder; if the template
                            // lacks one, that Replace does nothing.
                            sb.Replace("{%%diag_path%%}", jobBizDiagExport.diagFile);
                            sb.Replace("{%%content%%}", htmlStrContent);

                            // The report is written in GB2312 to match the template's reading
                            // encoding; append is false, so an existing report with the same name
                            // is overwritten.
                            using (StreamWriter htmlWriter = new StreamWriter(
                                Path.Combine(diagPath, htmlFileName),
                                false,
                                Encoding.GetEncoding("GB2312")))
                            {
                                htmlWriter.WriteLine(sb);
                                htmlWriter.Flush();
                                htmlWriter.Close();
                            }
                        }
                        catch (Exception ex)
                        {
                            Lgr.Error(ex);
                            EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.DIAGNOSTIC_NOT_VALID_DIAG_FILE);
                        }
                    }
                    return jobResult;
                }
                else
                {
                    // The localized message is a format string whose {0} is filled with the
                    // missing file's name, both for the log and for the raised error.
                    Lgr.Error(String.Format(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.DIAGNOSTIC_EXPORT_INFOR_FILE_MISSING), diagFileName));
                    EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.DIAGNOSTIC_EXPORT_INFOR_FILE_MISSING, diagFileName);
                    return jobResult;
                }
            }
            catch (EvleliaException hex)
            {
                Lgr.Error(hex);
                jobResult.ErrorCode = hex.ErrorCode;
                jobResult.ErrorDesc = hex.Message;

                return jobResult;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                jobResult.ErrorCode = EvleliaMaintenanceErrorCode.DIAGNOSTIC_EXPORT_FAILED;//诊断信息导出失败！
                jobResult.ErrorDesc = ex.Message;

                return jobResult;
            }
        }

        /// <summary>
        /// Splits text on "\n" and cuts any line longer than ONELINELENGTHTWO (100) into
        /// 100-character pieces, ending every output line with "\n". A 250-character line gives
        /// lines = 2 and remain = 50, so it becomes pieces at 0–99, 100–199 and 200–249. A line of
        /// exactly 100 characters is not longer than the limit and stays whole. Empty input returns
        /// "\n". A "\r" before each "\n" stays at the end of its line.
        /// </summary>
        public String FormatTableContent(String fullContent)
        {
            String[] fullLines = fullContent.Split(new string[] { "\n" }, StringSplitOptions.None);
            String formatContent = string.Empty;
            foreach (var line in fullLines)
            {
                if (line.Length > ONELINELENGTHTWO)
                {
                    int lines = line.Length / ONELINELENGTHTWO;
                    int remain = line.Length % ONELINELENGTHTWO;
                    int i;
                    for (i = 0; i < lines; i++)
                    {
                        // After the loop, i equals lines, so the remainder below starts at
                        // ONELINELENGTHTWO * lines, right after the last full piece.
                        formatContent += line.Substring(ONELINELENGTHTWO * i, ONELINELENGTHTWO) + "\n";
                    }
                    if (remain > 0)
                    {
                        formatContent += line.Substring(ONELINELENGTHTWO * i, remain) + "\n";
                    }
                }
                else
                {
                    formatContent += line + "\n";
                }
            }
            return formatContent;
        }
        #endregion
    }
}
