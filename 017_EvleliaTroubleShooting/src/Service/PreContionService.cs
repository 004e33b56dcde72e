/*
 * Turns diagnostic script text into device commands, parser calls and user input descriptors.
 * ReadPreCondition and ReadGather split a script into numbered blocks of raw lines. GetCondition
 * then handles one pre line at a time: it replaces ##key## tokens with values gathered so far,
 * runs the line's commands on the device and hands the echoes to a named Python function, whose
 * XML reply becomes a TransferInfo. DoPostCondition applies the same steps to post lines and
 * appends each result to the shared transfer list, so later lines can use earlier keys. ISCPURate
 * and ISMemoryRate run shell commands chosen by Python and let Python decide whether usage is too
 * high. Every failure is logged and reported through EvleliaExceptionThrowHelper with an error
 * code.
 */
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.Utils.Communication;
using Evlelia.DeviceCommuniactionModule;
using Evlelia.TroubleShooting.InitPythonRuntime;
using Evlelia.TroubleShooting.Model;
using Evlelia.TroubleShooting.Model.GatherCommand;
using Evlelia.TroubleShooting.Model.preContidion;
using Evlelia.TroubleShooting.Service.Interface;
using Evlelia.TroubleShooting.Util;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace Evlelia.TroubleShooting.Service
{
    /// <summary>
    /// Holds no per-call state besides the static logger. Each method builds its own regexes and
    /// CommandUtil, and the Python runtime and device connection come in as arguments. Any link
    /// between calls therefore goes only through the transferList that callers pass back in.
    /// </summary>
    public class PreContionService : IPreContionService
    {
        /// <summary>
        /// The logger is named after the interface type rather than this class, so entries appear
        /// under IPreContionService.
        /// </summary>
        private static readonly log4net.ILog Lgr = log4net.LogManager.GetLogger(typeof(IPreContionService));
        /// <summary>
        /// 读取前置条件脚本
        /// </summary>
        /// <param name="preConditonPath"></param>
        /// <returns></returns>
        public object[] ReadPreCondition(string preConditonPath)
        {
            // Slot 0 receives a Dictionary<int, List<string>> of pre blocks keyed 1, 2, 3 in file
            // order. Slot 1 receives one flat List<string> that holds the lines of every post
            // block. Callers must cast each slot back to these types.
            object[] result = new object[2];
            Dictionary<int, List<string>> preCommandDict = new Dictionary<int, List<string>>();
            List<string> postCommandList = new List<string>();
            List<string> itemList = null;
            // Only one of the two opening paths is used per call. The unused stream variables stay
            // null, and the finally block closes whichever ones were opened.
            FileStream fStream = null;
            StreamReader reader = null;
            Stream fileStream = null;
            try
            {
                Boolean isPreItem = false;
                Boolean isPostItme = false;
                int group = 0;
                // A path with a backslash, or an existing file (a Unix path), is treated as a file
                // system path; any other value is taken as a script name and opened through
                // InitScripts.instance.GetFileStream.
                // For example "C:\s\a.txt" is read from disk, while "a.txt" goes to InitScripts.
                if (preConditonPath.Contains("\\") || File.Exists(preConditonPath))
                {
                    fStream = new FileStream(preConditonPath, FileMode.Open, FileAccess.Read);
                    reader = new StreamReader(fStream, Encoding.UTF8);
                }
                else
                {
                    fileStream = InitScripts.instance.GetFileStream(preConditonPath);
                    reader = new StreamReader(fileStream, Encoding.UTF8);
                }
                // Rewinds to the start so reading always begins at the first byte, whatever
                // position the stream was at when it was handed over.
                reader.BaseStream.Seek(0, SeekOrigin.Begin);
                string strLine = "";
                while ((strLine = reader.ReadLine()) != null)
                {
                    // Lines are trimmed before matching, so markers may be indented but must
                    // otherwise be the whole line. Blank lines are skipped everywhere.
                    strLine = strLine.Trim();
                    if (!strLine.Equals(""))
                    {
                        // Starting a pre block allocates a fresh list and increments the group
                        // counter, so the first block gets key 1 and the second key 2. The marker
                        // lines themselves are never stored.
                        if (strLine.Equals("[pre_begin]"))
                        {
                            itemList = new List<string>();
                            isPreItem = true;
                            group++;
                        }
                        else if (strLine.Equals("[pre_end]"))
                        {
                            isPreItem = false;
                            // A block is stored only when its end marker arrives, so a block still
                            // open at end of file is dropped. A second [pre_end] with no new
                            // [pre_begin] adds the same group key again; Add throws, and the
                            // failure is reported as ERROR_CODE_200010016.
                            preCommandDict.Add(group, itemList);
                        }
                        else if (strLine.Equals("[post_begin]"))
                        {
                            itemList = new List<string>();
                            isPostItme = true;
                        }
                        else if (strLine.Equals("[post_end]"))
                        {
                            isPostItme = false;
                        }
                        else if (isPreItem)
                        {
                            itemList.Add(strLine);
                        }
                        else if (isPostItme)
                        {
                            postCommandList.Add(strLine);
                        }
                    }
                }
                result[0] = preCommandDict;
                result[1] = postCommandList;
            }
            catch (EvleliaException e)
            {
                // EvleliaException passes through unchanged. Any other failure, such as a missing
                // file, is logged and mapped to ERROR_CODE_200010016.
                throw e;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw(ErrorCode.ERROR_CODE_200010016);
            }
            finally
            {
                if (fStream != null)
                {
                    fStream.Close();
                }
                if (reader != null)
                {
                    reader.Close();
                }
                if (fileStream != null)
                {
                    fileStream.Close();
                }
            }
            return result;
        }
        /// <summary>
        /// 读取采集脚本
        /// </summary>
        /// <param name="gatherPath"></param>
        /// <returns></returns>
        public Dictionary<int, List<string>> ReadGather(string gatherPath)
        {
            // Uses the same reading and path rules as ReadPreCondition but with one block kind.
            // Each [exec_begin]…[exec_end] block becomes an entry keyed 1, 2, 3 in file order, and
            // lines outside blocks are ignored.
            Dictionary<int, List<string>> result = new Dictionary<int, List<string>>();
            List<string> itemList = null;
            FileStream fStream = null;
            StreamReader reader = null;
            Stream fileStream = null;
            try
            {
                Boolean isStart = false;
                int group = 0;
                if (gatherPath.Contains("\\") || File.Exists(gatherPath))
                {
                    fStream = new FileStream(gatherPath, FileMode.Open, FileAccess.Read);
                    reader = new StreamReader(fStream, Encoding.UTF8);
                }
                else
                {
                    fileStream = InitScripts.instance.GetFileStream(gatherPath);
                    reader = new StreamReader(fileStream, Encoding.UTF8);
                }
                reader.BaseStream.Seek(0, SeekOrigin.Begin);
                string strLine = "";
                while ((strLine = reader.ReadLine()) != null)
                {
                    strLine = strLine.Trim();
                    if (!strLine.Equals(""))
                    {
                        if (strLine.Equals("[exec_begin]"))
                        {
                            isStart = true;
                            itemList = new List<string>();
                            group++;
                        }
                        else if (strLine.Equals("[exec_end]"))
                        {
                            isStart = false;
                            // The block is stored only on its end marker, so an unterminated final
                            // block is discarded.
                            result.Add(group, itemList);
                        }
                        else if (isStart)
                        {
                            itemList.Add(strLine);
                        }
                    }
                } 
            }
            catch (Exception e)
            {
                // Every failure, EvleliaException included, is logged and reported as
                // ERROR_CODE_200010017.
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw(ErrorCode.ERROR_CODE_200010017);
            }
            finally
            {
                if (fStream != null)
                {
                    fStream.Close();
                }
                if (reader != null)
                {
                    reader.Close();
                }
                if (fileStream != null)
                {
                    fileStream.Close();
                }
            }
            return result;
        }
        /// <summary>
        /// CPU利用率高
        /// </summary>
        /// <param name="deviceCommuniaction"></param>
        /// <param name="initRuntime"></param>
        /// <returns></returns>
        public Boolean ISCPURate(NewDeviceCommunication deviceCommuniaction, InitRuntime initRuntime)
        {
            try
            {
                // Gets the IronPython host object. Every Python function below is invoked by name
                // through its callPython, with the host itself as the first argument.
                dynamic ironPython = initRuntime.GetDPython();
                String extendPartCommand = string.Empty;
                try
                {
                    // extendCpuParts is optional. Any failure, including the function not existing
                    // in the loaded script, is swallowed and leaves extendPartCommand empty, so no
                    // extra commands run.
                    dynamic exPart = ironPython.callPython(ironPython, "extendCpuParts", "");
                    extendPartCommand = (string)exPart;
                }
                catch (Exception) { }
                string[] extendCommands = null;
                string[] extendEchos = null;
                if (!extendPartCommand.Equals(""))
                {
                    // Splitting with a char array splits on every '^', and RemoveEmptyEntries
                    // drops the empty piece between a doubled separator, so "c1^^c2" gives ["c1",
                    // "c2"]. Each command's echo is kept at the same index.
                    extendCommands = extendPartCommand.Split("^^".ToArray(), StringSplitOptions.RemoveEmptyEntries);
                    extendEchos = new string[extendCommands.Length];
                    for (int i = 0; i < extendCommands.Length; i++)
                    {
                        extendEchos[i] = deviceCommuniaction.ExecCmd(extendCommands[i], 20);
                    }
                }
                // With no extension commands, Python still receives an array with one null
                // element, so returnCpuRate always gets a single argument.
                if (extendEchos == null)
                {
                    extendEchos = new string[1];
                }
                // returnCpuRate must return one shell command string. That command runs on the
                // device, and its single echo is handed to analysisCpuEcho. A non-string reply
                // fails the cast and ends up as ERROR_CODE_200010010 below.
                dynamic shellcommand = ironPython.callPython(ironPython, "returnCpuRate", extendEchos);
                //执行CPU利用率高shell脚本
                string returnEcho = deviceCommuniaction.ExecCmd((string)shellcommand, 20);
                dynamic isCPuRate = ironPython.callPython(ironPython, "analysisCpuEcho", returnEcho);
                // Only the exact strings "1" (usage too high) and "0" (normal) are accepted.
                // Anything else, such as "1 " or "true", is reported as ERROR_CODE_200010010.
                if (((string)isCPuRate).Equals("1"))
                {
                    return true;
                }
                else if (((string)isCPuRate).Equals("0"))
                {
                    return false;
                }
                else
                {
                    EvleliaExceptionThrowHelper.Throw(ErrorCode.ERROR_CODE_200010010);
                }
                return false;
            }
            catch (EvleliaDeviceConnException e1)
            {
                // Connection failures keep their own type instead of being mapped to a CPU error
                // code.
                throw e1;
            }
            catch (Exception e)
            {
                string errorMessage = e.Message;
                // A Python error whose message starts, after trimming, with "@@checkCpuError:"
                // carries a detail text. The marker is removed, and the rest is logged and passed
                // as the argument of ERROR_CODE_200010069; for example, "@@checkCpuError:no data"
                // yields "no data". Other failures map to ERROR_CODE_200010010 without any detail.
                if (errorMessage.Trim().StartsWith("@@checkCpuError:"))
                {
                    string[] errorArgs ={errorMessage.Replace("@@checkCpuError:","")};
                    Lgr.Error(errorArgs[0].ToString());
                    EvleliaExceptionThrowHelper.Throw(ErrorCode.ERROR_CODE_200010069,errorArgs);
                }
                else
                {
                    EvleliaExceptionThrowHelper.Throw(ErrorCode.ERROR_CODE_200010010);
                }
                return false;
            }
        }

        /// <summary>
        /// 内存不足
        /// </summary>
        /// <param name="deviceCommuniaction"></param>
        /// <param name="initRuntime"></param>
        /// <returns></returns>
        public Boolean ISMemoryRate(NewDeviceCommunication deviceCommuniaction, InitRuntime initRuntime)
        {
            try
            {
                dynamic ironPython = initRuntime.GetDPython();
                String toShellcommand = string.Empty;
                String extendPartCommand = string.Empty;
                try
                {
                    // extendParts is optional, as in ISCPURate, but here its result runs as one
                    // command and is not split. The single echo goes to returnMemoryRate; without
                    // it, returnMemoryRate receives an empty string.
                    dynamic exPart = ironPython.callPython(ironPython, "extendParts", "");
                    extendPartCommand = (string)exPart;
                }
                catch (Exception) { }
                if (!extendPartCommand.Equals(""))
                {
                    toShellcommand = deviceCommuniaction.ExecCmd(extendPartCommand, 20);
                }
                dynamic shellcommand = ironPython.callPython(ironPython, "returnMemoryRate", toShellcommand);
                //执行shell脚本
                string[] commands = ((string)shellcommand).Split("^^".ToArray(), StringSplitOptions.RemoveEmptyEntries);
                string[] returnEcho = new string[commands.Length];
                for (int i = 0; i < commands.Length; i++)
                {
                    returnEcho[i] = deviceCommuniaction.ExecCmd(commands[i], 20);
                }
                dynamic isMemory = ironPython.callPython(ironPython, "analysisMemoryEcho", returnEcho);
                // "1" means memory is short and "0" means it is not. Any other reply is reported
                // as ERROR_CODE_200010011.
                if (((string)isMemory).Equals("1"))
                {
                    return true;
                }
                else if (((string)isMemory).Equals("0"))
                {
                    return false;
                }
                else
                {
                    EvleliaExceptionThrowHelper.Throw(ErrorCode.ERROR_CODE_200010011);
                }
                return false;
            }
            catch (EvleliaDeviceConnException e1)
            {
                throw e1;
            }
            catch (Exception e)
            {
                string errorMessage = e.Message;
                // Messages marked "@@checkMemoryError:" supply a detail for ERROR_CODE_200010068
                // once the marker is stripped. All other failures are logged in full and reported
                // as ERROR_CODE_200010011.
                if (errorMessage.Trim().StartsWith("@@checkMemoryError:"))
                {
                    string[] errorArgs = { errorMessage.Replace("@@checkMemoryError:", "") };
                    Lgr.Error(errorArgs[0].ToString());
                    EvleliaExceptionThrowHelper.Throw(ErrorCode.ERROR_CODE_200010068, errorArgs);
                }
                else
                {
                    Lgr.Error(e.ToString());
                    EvleliaExceptionThrowHelper.Throw(ErrorCode.ERROR_CODE_200010011);
                }
                return false;
            }
        }
        /// <summary>
        /// //处理一行类型的解析
        /// </summary>
        /// <param name="strLine"></param>
        /// <param name="deviceCommuniaction"></param>
        /// <param name="transferList"></param>
        /// <param name="initRuntime"></param>
        /// <returns></returns>
        public TransferInfo GetCondition(string strLine, NewDeviceCommunication deviceCommuniaction, List<TransferInfo> transferList, InitRuntime initRuntime)
        {
            // Declared outside the try so the catch blocks can log whatever device echoes were
            // collected before the failure.
            List<string> echoXmlList = new List<string>();
            try
            {
                // Builds one input descriptor: keyName, type and label come from the line, and
                // valueList holds the choices returned by the parse function.
                TransferInfo preCondition = new TransferInfo();
                CommandUtil commandUtil = new CommandUtil();
                // The first pass replaces every ##name## token with the first value of the
                // transfer entry whose keyName matches, ignoring case. Example: with IF mapped to
                // ["eth0","eth1"], "show ##if##" becomes "show eth0".
                Regex rg = new Regex("##(.*?)##", RegexOptions.IgnoreCase);
                MatchCollection mc = rg.Matches(strLine);
                if (mc.Count > 0)
                {
                    foreach (Match m in mc)
                    {
                        string ms = m.Groups[1].ToString();
                        int i = 0;
                        // The loop leaves i equal to transferList.Count only when no key matched,
                        // and the next check uses that to detect an unknown token. An entry with
                        // an empty valueList makes valueList[0] throw, which surfaces as
                        // ERROR_CODE_200010057.
                        for (; i < transferList.Count; i++)
                        {
                            if (ms.ToUpper().Equals(transferList[i].keyName.ToUpper()))
                            {
                                strLine = replaceFirstKey(strLine, ms, transferList[i].valueList[0]);
                                break;
                            }
                        }
                        if (i >= transferList.Count)
                        {
                            Lgr.Error(String.Format(LocalMessageManager.Instance.GetMessage(ErrorCode.ERROR_CODE_200010018), strLine));
                            EvleliaExceptionThrowHelper.Throw(ErrorCode.ERROR_CODE_200010052);
                        }
                    }
                }
                // This is the command form of a pre line: pre **KEY:k;TYPE:t;LABLE:l;**
                // $$parseMethod:m;param:p;$$ COMMAND… Groups 1 to 6 are the key, type, label,
                // method, literal params and command text; the command text keeps its leading
                // COMMAND word. The literal LABLE must appear as written, and matching ignores
                // case.
                rg = new Regex("^pre\\s+\\*\\*KEY:(.+?);TYPE:(.+?);LABLE:(.*?);\\*\\*\\s+\\$\\$parseMethod:(.+?);param:(.*?);\\$\\$\\s+(COMMAND.+)", RegexOptions.IgnoreCase);
                Match commandMatch = rg.Match(strLine);
                if (commandMatch.Success)
                {
                    //key_name是要从上一个命令获取的值，本命令没有返回值时给它一个默认值
                    GroupCollection commandGroups = commandMatch.Groups;
                    preCondition.keyName = commandGroups[1].ToString().Trim();
                    preCondition.type = commandGroups[2].ToString().Trim();
                    preCondition.label = commandGroups[3].ToString().Trim();
                    preCondition.valueList = new List<string>();
                    string key_parseMethod = commandGroups[4].ToString().Trim();
                    string toCommandParam = commandGroups[5].ToString().Trim();
                    string key_paramValue = commandGroups[6].ToString().Trim();
                    // Each '^'-separated command is parsed into a CommandItem and run on the
                    // device, and the echoes come back in command order.
                    List<CommandItem> command = getCommandItems(key_paramValue);
                    echoXmlList = commandUtil.getEchoByCommand(command, deviceCommuniaction);
                    // Literal params, split on '^', are appended after the echoes, so the Python
                    // function receives echo1..echoN followed by param1..paramM. Example: one
                    // command with param "a^^b" gives three arguments.
                    if (!toCommandParam.Equals(""))
                    {
                        string[] toCommandParams = toCommandParam.Split("^^".ToArray(), StringSplitOptions.RemoveEmptyEntries);
                        foreach (string item in toCommandParams)
                        {
                            echoXmlList.Add(item.Trim());
                        }
                    }
                    string[] param = new string[echoXmlList.Count];
                    for (int i = 0; i < echoXmlList.Count; i++)
                    {
                        param[i] = echoXmlList[i];
                    }
                    dynamic ironPython = initRuntime.GetDPython();
                    // The parse function's reply must be a string, and an empty or null reply is
                    // an error. Three keywords, compared case-insensitively, override the script's
                    // TYPE instead of supplying values.
                    string txt = ironPython.callPython(ironPython, key_parseMethod, param);
                    if (txt == null || txt.Equals(""))
                    {
                        foreach (String s in echoXmlList)
                        {
                            Lgr.Error(s);
                        }
                        Lgr.Error(String.Format(LocalMessageManager.Instance.GetMessage(ErrorCode.ERROR_CODE_200010021), strLine));
                        EvleliaExceptionThrowHelper.Throw(ErrorCode.ERROR_CODE_200010056);
                    }
                    else if (txt.ToLower().Equals("none"))
                    {
                        // "none" turns the item into a free textBox with an empty valueList, so
                        // the user types the value.
                        preCondition.type = "textBox";
                    }
                    else if (txt.ToLower().Equals("hide"))
                    {
                        // "hide" stores the placeholder value "hide", so the item still has a
                        // first value for later ##key## substitution.
                        preCondition.type = "hide";
                        preCondition.valueList.Add("hide");
                    }
                    else if (txt.ToLower().Equals("notify"))
                    {
                        // "notify" replaces the label with a fixed notice text and stores "notify"
                        // as the only value.
                        preCondition.type = "notify";
                        preCondition.label = "当前前置条件为空，请点击【确定】按钮继续。";
                        preCondition.valueList.Add("notify");
                    }
                    else
                    {
                        // Any other reply is treated as XML whose <content> children carry value
                        // attributes. These are appended to valueList in document order.
                        parseTransferXml(preCondition, txt);
                    }
                }
                else
                {
                    // These are the forms without a command. The VALUE form is tested first
                    // because the shorter pattern would also match it, with its lazy label group
                    // stretching over ";VALUE:…". Example: "pre
                    // **KEY:n;TYPE:textBox;LABLE:Name;VALUE:x;**" gives defauleValue x; without
                    // "VALUE:x;" the line matches only the second pattern.
                    Regex valueRegex = new Regex("^pre\\s+\\*\\*KEY:(.+?);TYPE:(.+?);LABLE:(.*?);VALUE:(.*?);\\*\\*$", RegexOptions.IgnoreCase);
                    Match valueMatch = valueRegex.Match(strLine);
                    Regex noValueRegex = new Regex("^pre\\s+\\*\\*KEY:(.+?);TYPE:(.+?);LABLE:(.*?);\\*\\*$", RegexOptions.IgnoreCase);
                    Match noValueMatch = noValueRegex.Match(strLine);
                    if (valueMatch.Success)
                    {
                        GroupCollection valueGroups = valueMatch.Groups;
                        preCondition.keyName = valueGroups[1].ToString().Trim();
                        preCondition.type = valueGroups[2].ToString().Trim();
                        preCondition.label = valueGroups[3].ToString().Trim();
                        preCondition.defauleValue = valueGroups[4].ToString().Trim();
                        preCondition.valueList = new List<string>();
                    }
                    else if (noValueMatch.Success)
                    {
                        GroupCollection noValueGroups = noValueMatch.Groups;
                        preCondition.keyName = noValueGroups[1].ToString().Trim();
                        preCondition.type = noValueGroups[2].ToString().Trim();
                        preCondition.label = noValueGroups[3].ToString().Trim();
                        preCondition.valueList = new List<string>();
                    }
                    else
                    {
                        // A line that matches none of the three forms is logged with the message
                        // for ERROR_CODE_200010022 and reported as ERROR_CODE_200010053.
                        Lgr.Error(String.Format(LocalMessageManager.Instance.GetMessage(ErrorCode.ERROR_CODE_200010022), strLine));
                        EvleliaExceptionThrowHelper.Throw(ErrorCode.ERROR_CODE_200010053);
                    }  
                }

                return preCondition;
            }
            catch (EvleliaException e)
            {
               // EvleliaException and EvleliaDeviceConnException are rethrown unchanged rather than
               // being mapped to ERROR_CODE_200010057.
               throw e;
            }
            catch (EvleliaDeviceConnException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                string errorMessage = e.Message;
                // A Python failure whose message starts with "@@preConditionError:" becomes
                // ERROR_CODE_200010063, with the text after the marker as its argument. There is
                // no trim here, so leading spaces prevent the match. Everything else logs the
                // echoes, the exception and the line, then maps to ERROR_CODE_200010057.
                if (errorMessage.StartsWith("@@preConditionError:"))
                {
                    foreach (string item in echoXmlList)
                    {
                        Lgr.Error(item);
                    }
                    string[] errorArgs = { errorMessage.Replace("@@preConditionError:", "") };
                    EvleliaExceptionThrowHelper.Throw(ErrorCode.ERROR_CODE_200010063, errorArgs);
                }
                else
                {
                    foreach (string item in echoXmlList)
                    {
                        Lgr.Error(item);
                    }
                    Lgr.Error(e.ToString());
                    Lgr.Error(String.Format(LocalMessageManager.Instance.GetMessage(ErrorCode.ERROR_CODE_200010020), strLine));
                    EvleliaExceptionThrowHelper.Throw(ErrorCode.ERROR_CODE_200010057);
                }
                return null;
            }
        }

        /// <summary>
        /// 前置条件解析值转利用xml方式
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public string PreConditionToString(List<TransferInfo> list)
        {
            // Serialises the transfer list as <root><group key='k'><groupItem
            // value='v'></groupItem>…</group>…</root>, one group per entry in list order. Example:
            // A with [1,2] gives <root><group key='A'><groupItem value='1'></groupItem><groupItem
            // value='2'></groupItem></group></root>.
            StringBuilder xml = new StringBuilder();
            xml.Append("<root>");
            foreach (TransferInfo item in list)
            {
                xml.Append("<group key='").Append(System.Security.SecurityElement.Escape(item.keyName)).Append("'>");//传值的key
                foreach (string _value in item.valueList)//传值的值
                {
                    xml.Append("<groupItem value='").Append(System.Security.SecurityElement.Escape(_value)).Append("'>").Append("</groupItem>");
                }
                xml.Append("</group>");
            }
            xml.Append("</root>");
            return xml.ToString();
        }

        /// <summary>
        /// 执行后置条件
        /// </summary>
        /// <param name="postCollectionList"></param>
        /// <param name="transferList"></param>
        /// <param name="deviceCommuniaction"></param>
        public void DoPostCondition(List<string> postCollectionList, List<TransferInfo> transferList, NewDeviceCommunication deviceCommuniaction, InitRuntime initRuntime)
        {
            // echoXmlList and strLine live outside the try so the catch can log the echoes and the
            // line that failed.
            List<string> echoXmlList = new List<string>();
            CommandUtil commandUtil = new CommandUtil();
            string strLine = "";
            try
            {
                // Lines are processed in order, and each result is appended to transferList before
                // the next line. A post line may therefore use ##key## tokens produced by earlier
                // post lines as well as by the pre conditions.
                foreach (string item in postCollectionList)
                {
                    strLine = item;
                    TransferInfo preCondition = new TransferInfo();
                    // Uses the same token substitution as GetCondition: the first value of the
                    // case-insensitive key match, with unknown tokens reported as
                    // ERROR_CODE_200010052.
                    Regex rg = new Regex("##(.*?)##", RegexOptions.IgnoreCase);
                    MatchCollection mc = rg.Matches(strLine);
                    if (mc.Count > 0)
                    {
                        foreach (Match m in mc)
                        {
                            string ms = m.Groups[1].ToString();
                            int i = 0;
                            for (; i < transferList.Count; i++)
                            {
                                if (ms.ToUpper().Equals(transferList[i].keyName.ToUpper()))
                                {
                                    strLine = replaceFirstKey(strLine, ms, transferList[i].valueList[0]);
                                    break;
                                }
                            }
                            if (i >= transferList.Count)
                            {
                                Lgr.Error(String.Format(LocalMessageManager.Instance.GetMessage(ErrorCode.ERROR_CODE_200010018), strLine));
                                EvleliaExceptionThrowHelper.Throw(ErrorCode.ERROR_CODE_200010052);
                            }
                        }
                    }
                    // This is the command form of a post line: post **KEY:k;**
                    // $$parseMethod:m;param:p;$$ COMMAND… The result carries only a key and
                    // values, with no TYPE or LABLE.
                    rg = new Regex("^post\\s+\\*\\*KEY:(.+?);\\*\\*\\s+\\$\\$parseMethod:(.+?);param:(.*?);\\$\\$\\s+(COMMAND.+)", RegexOptions.IgnoreCase);
                    Match commandMatch = rg.Match(strLine);
                    if (commandMatch.Success)
                    {
                        GroupCollection commandGroups = commandMatch.Groups;
                        preCondition.keyName = commandGroups[1].ToString().Trim();
                        preCondition.valueList = new List<string>();
                        string key_parseMethod = commandGroups[2].ToString().Trim();
                        string toCommandParam = commandGroups[3].ToString().Trim();
                        string key_paramValue = commandGroups[4].ToString().Trim();
                        List<CommandItem> command = getCommandItems(key_paramValue);
                        echoXmlList = commandUtil.getEchoByCommand(command, deviceCommuniaction);
                        // As in GetCondition, literal params split on '^' are appended after the
                        // device echoes.
                        if (!toCommandParam.Equals(""))
                        {
                            string[] toCommandParams = toCommandParam.Split("^^".ToArray(), StringSplitOptions.RemoveEmptyEntries);
                            foreach (string commandParam in toCommandParams)
                            {
                                echoXmlList.Add(commandParam.Trim());
                            }
                        }
                        string[] param = new string[echoXmlList.Count];
                        for (int i = 0; i < echoXmlList.Count; i++)
                        {
                            param[i] = echoXmlList[i];
                        }
                        dynamic ironPython = initRuntime.GetDPython();
                        string txt = ironPython.callPython(ironPython, key_parseMethod, param);
                        if (txt == null || txt.Equals(""))
                        {
                            foreach (String s in echoXmlList)
                            {
                                Lgr.Error(s);
                            }
                            Lgr.Error(String.Format(LocalMessageManager.Instance.GetMessage(ErrorCode.ERROR_CODE_200010021), strLine));
                            EvleliaExceptionThrowHelper.Throw(ErrorCode.ERROR_CODE_200010056);
                        }
                        // Post replies are always parsed as XML. The none, hide and notify
                        // keywords of GetCondition are not recognised here, so such a reply fails
                        // parsing with ERROR_CODE_200010023.
                        parseTransferXml(preCondition, txt);
                    }
                    else
                    {
                        // This is the parameter-only form, with no device command. The $$…$$
                        // section must end the line, and param must hold at least one non-blank
                        // value; those values alone become the Python arguments.
                        rg = new Regex("^post\\s+\\*\\*KEY:(.+?);\\*\\*\\s+\\$\\$parseMethod:(.+?);param:(.+?);\\$\\$$", RegexOptions.IgnoreCase);
                        Match noCommandMatch = rg.Match(strLine);
                        if (noCommandMatch.Success)
                        {
                            GroupCollection noCommandGroups = noCommandMatch.Groups;
                            preCondition.keyName = noCommandGroups[1].ToString().Trim();
                            preCondition.valueList = new List<string>();
                            string key_parseMethod = noCommandGroups[2].ToString().Trim();
                            string toCommandParam = noCommandGroups[3].ToString().Trim();
                            List<string> paramList = new List<string>();
                            if (!toCommandParam.Equals(""))
                            {
                                string[] toCommandParams = toCommandParam.Split("^^".ToArray(), StringSplitOptions.RemoveEmptyEntries);
                                foreach (string commandParam in toCommandParams)
                                {
                                    paramList.Add(commandParam.Trim());
                                }
                            }
                            else
                            {
                                // An empty param in this form is logged under ERROR_CODE_200010027
                                // and reported as ERROR_CODE_200010058.
                                Lgr.Error(String.Format(LocalMessageManager.Instance.GetMessage(ErrorCode.ERROR_CODE_200010027), strLine));
                                EvleliaExceptionThrowHelper.Throw(ErrorCode.ERROR_CODE_200010058);
                            }
                            string[] param = new string[paramList.Count];
                            for (int i = 0; i < paramList.Count; i++)
                            {
                                param[i] = paramList[i];
                            }
                            dynamic ironPython = initRuntime.GetDPython();
                            string txt = ironPython.callPython(ironPython, key_parseMethod, param);
                            if (txt == null || txt.Equals(""))
                            {
                                foreach (String s in param)
                                {
                                    Lgr.Error(s);
                                }
                                Lgr.Error(String.Format(LocalMessageManager.Instance.GetMessage(ErrorCode.ERROR_CODE_200010021), strLine));
                                EvleliaExceptionThrowHelper.Throw(ErrorCode.ERROR_CODE_200010056);
                            }
                            parseTransferXml(preCondition, txt);
                        }
                        else
                        {
                            Lgr.Error(String.Format(LocalMessageManager.Instance.GetMessage(ErrorCode.ERROR_CODE_200010022), strLine));
                            EvleliaExceptionThrowHelper.Throw(ErrorCode.ERROR_CODE_200010053);
                        }
                    }
                    // Appending here changes the caller's list, which is how post results reach
                    // later lines and the caller.
                    transferList.Add(preCondition);
                }
            }
            catch (EvleliaException e)
            {
                throw e;
            }
            catch (EvleliaDeviceConnException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                string errorMessage = e.Message;
                // Error handling matches GetCondition, except that generic failures are logged
                // with the message for ERROR_CODE_200010026 before being mapped to
                // ERROR_CODE_200010057.
                if (errorMessage.StartsWith("@@preConditionError:"))
                {
                    foreach (string item in echoXmlList)
                    {
                        Lgr.Error(item);
                    }
                    string[] errorArgs ={errorMessage.Replace("@@preConditionError:","")};
                    EvleliaExceptionThrowHelper.Throw(ErrorCode.ERROR_CODE_200010063, errorArgs);
                }
                else
                {
                    foreach (string item in echoXmlList)
                    {
                        Lgr.Error(item);
                    }
                    Lgr.Error(e.ToString());
                    Lgr.Error(String.Format(LocalMessageManager.Instance.GetMessage(ErrorCode.ERROR_CODE_200010026), strLine));
                    EvleliaExceptionThrowHelper.Throw(ErrorCode.ERROR_CODE_200010057);
                }
            }
        }

        /// <summary>
        /// 前置条件是否合理
        /// </summary>
        /// <param name="preConditionStr"></param>
        /// <param name="initRuntime"></param>
        /// <returns></returns>
        public string[] isLegal(string preConditionStr, InitRuntime initRuntime)
        {
            try
            {
                // Passes the whole pre-condition string to the Python function isLegal and splits
                // its reply on every ':'. Example: "0:bad value" gives ["0", "bad value"], and
                // "a:b:c" gives three parts. The meaning of each part is left to the caller.
                dynamic ironPython = initRuntime.GetDPython();
                string methodName = "isLegal";
                string returnResult = ironPython.callPython(ironPython, methodName, preConditionStr);
                if (returnResult == null || returnResult.Equals(""))
                {
                    // An empty or null reply is turned into an exception so it lands in the catch
                    // and is reported as ERROR_CODE_200010028, like any Python failure.
                    throw new Exception();
                }
                return returnResult.Split(new char[] { ':' });
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw(ErrorCode.ERROR_CODE_200010028);
                return null;
            }
        }

        //将前置条件字符串转换成CommandItem
        private List<CommandItem> getCommandItems(string commandStr)
        {
            CommandUtil cUtil = new CommandUtil();
            // Splits a command section on '^' and parses each trimmed piece with
            // CommandUtil.parseCommandItem, keeping text order. A piece the parser rejects by
            // returning null is logged with its text and reported as ERROR_CODE_200010054.
            string[] cmds = commandStr.Split("^^".ToArray(), StringSplitOptions.RemoveEmptyEntries);
            List<CommandItem> result = new List<CommandItem>();
            foreach (string item in cmds)
            {
                CommandItem cmdItem = cUtil.parseCommandItem(item.Trim());
                if (cmdItem == null)
                { 
                    Lgr.Error(String.Format(LocalMessageManager.Instance.GetMessage(ErrorCode.ERROR_CODE_200010109), item));
                    EvleliaExceptionThrowHelper.Throw(ErrorCode.ERROR_CODE_200010054);                  
                }
                else
                {
                    result.Add(cmdItem);
                }
            }
            return result;
        }
        private void parseTransferXml(TransferInfo preConditionInfo, string echoXml)
        {
            try
            {
                // Expects a document whose root element is <content>; the value attribute of each
                // child is appended to valueList in order. Example: <content><i value='eth0'/><i
                // value='eth1'/></content> adds eth0, then eth1.
                XmlDocument doc = new XmlDocument();
                // With no resolver, LoadXml does not fetch external DTDs or entities that the
                // reply refers to.
                doc.XmlResolver = null;
                doc.LoadXml(echoXml);
                XmlNode root = doc.SelectSingleNode("content");
                // A root not named content leaves root null, and a child node without a value
                // attribute fails on Attributes. Both cases, like malformed XML, are logged with
                // the raw reply and reported as ERROR_CODE_200010023.
                foreach (XmlNode item in root.ChildNodes)
                {
                    preConditionInfo.valueList.Add(item.Attributes["value"].Value);
                }
            }
            catch (Exception e)
            {
                Lgr.Error("解析失败xml：" + echoXml);
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw(ErrorCode.ERROR_CODE_200010023);
            }
        }
        private String replaceFirstKey(String cmdStr, String key, String keyValue)
        {
            // Replaces only the first ##key## occurrence, matched case-sensitively, removing
            // key.Length + 4 characters to cover both pairs of hashes. Example: "show ##IF## all",
            // key IF, value eth0: the index is 5, six characters are removed, and insertion gives
            // "show eth0 all". A token used twice is matched twice by the ## regex, so each call
            // replaces the next remaining copy.
            int keyIndex = cmdStr.IndexOf("##" + key + "##");
            string reString = cmdStr.Remove(keyIndex, key.Length + 4);
            return reString.Insert(keyIndex, keyValue);
        }

        public Boolean isFileExists(String filePath)
        {
            // File.Exists returns false rather than throwing for null, empty, malformed or
            // inaccessible paths, so this method never reports an error.
            if (File.Exists(filePath))
            {
                return true;
            }
            return false;
        }

        public int getGatherStep(List<TransferInfo> list)
        {
            // Defaults to 1 when no entry has the key "^^gatherstep", compared case-insensitively.
            // Otherwise the first value of the first such entry is parsed; for example, values
            // ["3"] give 3. A non-numeric value, an empty valueList or a null keyName is logged
            // and reported as ERROR_CODE_200010114.
            int gatherStep = 1;
            try
            {
                foreach (TransferInfo item in list)
                {
                    if (item.keyName.ToLower().Equals("^^gatherstep"))
                    {
                        gatherStep = int.Parse(item.valueList[0]);
                        return gatherStep;
                    }
                }
                return gatherStep;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw(ErrorCode.ERROR_CODE_200010114);
                return 0;
            }
        }

    }
}
