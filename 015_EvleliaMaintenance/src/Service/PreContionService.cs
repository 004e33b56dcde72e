/*
 * Runs device pre-condition and health checks by pairing device commands with functions on the
 * object returned by InitRuntime.GetDPython, which are invoked through callPython. The simple
 * checks ask a script function for a command, run it on the connection, and pass the echo to
 * another script function that decides the outcome. The Ext variants read a text file and take the
 * block between [exec_begin] and [exec_end]. Each line of that block may run a command, call a
 * named script function and store named return values that later lines reuse. The ForText methods
 * resolve the same command strings against a caller-supplied command-to-echo dictionary instead of
 * a device.
 */
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Utils.Communication;
using Evlelia.DeviceCommuniactionModule;
using Evlelia.Maintenance.InitPythonRuntime;
using Evlelia.Maintenance.Model;
using Evlelia.Maintenance.Service.Interface;
using log4net;
using Microsoft.Scripting.Hosting;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Evlelia.Maintenance.Service
{
    /// <summary>
    /// The class has no instance fields. Each call fetches the script object anew, and the static
    /// logger is the only shared member, so calls affect one another only through the state of the
    /// device session they act on.
    /// </summary>
    public class PreContionService:IPreContionService
    {
        /// <summary>
        /// These strings are compared by exact equality in the RazorPreCommandStr switch, so a
        /// prefix must use a single space, as in "_view sys". "_view  sys" or any other word falls
        /// to the default branch and runs the command with no view change.
        /// </summary>
        private const string userView = "_view user";
        private const string sysView = "_view sys";
        private const string hideView = "_view hide";
        /// <summary>
        /// The logger is keyed by the interface type, so this class's entries appear under the
        /// IPreContionService logger name.
        /// </summary>
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(IPreContionService));

        /**
         * CPU负载检测
         * @param deviceCommuniaction 设备连接
         * @param initRuntime 脚本运行环境
         */
        public bool ISCPURate(NewDeviceCommunication deviceCommuniaction, InitRuntime initRuntime)
        {
            try
            {
                // callPython results are assigned to string through dynamic binding, so a
                // non-string result fails at runtime with a binder exception. The generic catch
                // below turns that into GET_CPU_RATE_FAILED.
                dynamic d = initRuntime.GetDPython();
                Lgr.Info("开始执行returnCpuRate函数");
                // The device command comes from the script function returnCpuRate, so the command
                // text is defined by the script and not by this method.
                string cmd = d.callPython("returnCpuRate", "");
                string echoInfo = deviceCommuniaction.ExecCmd(cmd,20);
                Lgr.Info(string.Format("returnCpuRate函数回显信息：{0}", echoInfo));

                // The raw device echo, unmodified, is the only input the script function
                // analysisCpuEcho receives.
                string result = d.callPython("analysisCpuEcho", echoInfo);

                // Only the exact string "1" yields true. "0", any other text (including "1 " with
                // a trailing space) and null all lead to false or to the catch below, since Equals
                // on a null result throws NullReferenceException.
                if (result.Equals("1"))
                {
                    return true;
                }
                else if (result.Equals("0"))
                {
                    return false;
                }
                else
                {
                    return false;
                }
            }
            catch(EvleliaDeviceConnException hdc)
            {
                // Connection exceptions are rethrown as they are, so callers see the connection
                // failure instead of the CPU-rate error code used below.
                throw hdc;
            }
            catch (Exception ex)
            {
                String ex_message = ex.Message;
                // The trimmed message is tested for the marker, then the marker is removed from
                // the untrimmed message and the remainder becomes the error-code argument. For
                // example, "@@checkCpuError:cpu busy" gives "cpu busy". Any other exception is
                // logged in full and raised without arguments.
                if (ex_message.Trim().StartsWith("@@checkCpuError:"))
                {
                    object[] arg = { ex_message.Replace("@@checkCpuError:", "") };
                    Lgr.Error(arg[0].ToString());
                    EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.GET_CPU_RATE_FAILED, arg);
                }
                else
                {
                    Lgr.Error(ex.ToString());
                    EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.GET_CPU_RATE_FAILED);
                }
                // This line runs only if the helper call returns instead of throwing; the caller
                // then sees false, as for a failed check.
                return false;
            }
            
        }

        /**
         * 分析前置条件V5设备需要将系统切换到诊断视图，不会退回去
         */
        public List<Object> HandlePreConditionExtForChip(NewDeviceCommunication newDeviceCommunication, InitRuntime initRuntime,string preConditionExtTXTPathPara)
        {
            // Uses the same per-line steps as HandlePreConditionExt, but first switches the device
            // into a view chosen from the file path, and stops early on results starting with
            // "false" or "false1". It returns a two-item list holding the last script result and
            // the dictionary of stored return values, both on an early stop and at the end.
            try
            {
                List<Object> returnReslut = new List<object>();
                //解析runtime环境
                dynamic d = initRuntime.GetDPython();
                //传入的打开的XML文件路径
                String preConditionLocationEXT = String.Empty;
                //解析前置条件的正则表达式
                String regExecString = String.Empty;
                //定义key，value对
                Dictionary<String, String> dic = new Dictionary<string, string>();
                //python交互结果
                String pythonReturnResult = string.Empty;
                Lgr.Info(string.Format("开始分析{0}文件",preConditionExtTXTPathPara));
                // The file text comes from the InitScripts singleton; the path is also used below
                // to choose the device view.
                preConditionLocationEXT = InitScripts.instance.getFileContent(preConditionExtTXTPathPara);
                // The greedy Singleline match spans from the first [exec_begin] to the last
                // [exec_end]. With no such pair, Groups[1].Value is empty, no lines are processed,
                // and the method returns "" with an empty dictionary.
                regExecString = Regex.Match(preConditionLocationEXT, @"\[exec_begin\](.*)\[exec_end\]", RegexOptions.Singleline).Groups[1].Value;
                // ".+" without Singleline stops at "\n", so each file line becomes one Match. A
                // trailing "\r" stays in the match value and is removed by the Trim calls that
                // follow.
                MatchCollection mathes = Regex.Matches(regExecString, ".+");
                //针对V5和V7设备先进入对应调试视图
                if (preConditionExtTXTPathPara.Contains("V5"))
                {
                    newDeviceCommunication.ExecCmd("system-view",20);
                    newDeviceCommunication.ExecCmd("en_diag",20);
                }
                else if (preConditionExtTXTPathPara.Contains("V7"))
                {
                    newDeviceCommunication.ExecCmd("system-view",20);
                    newDeviceCommunication.ExecCmd("probe",20);
                }
                // Each line is one step: an optional Command whose echo becomes the "echo"
                // argument, an optional Method called with named arguments, and an optional
                // ReturnValue list parsed out of the method's result for later lines. A line that
                // names no method sets the result to "".
                foreach (Match m in mathes)
                {
                    if (m.Value.Trim() == "") continue;
                    // The line "(Command display version): echo, Method checkVer(echo),
                    // ReturnValue(ver)" gives cmdStr "display version", methodName "checkVer",
                    // inputParams "echo" and resultParams "ver". cmd is greedy up to the last ")"
                    // that is followed by ": echo". inputParams stops at the first ")" after the
                    // method name. resultParams runs to the last ")" on the line.
                    var cmdStr = Regex.Match(m.Value, @"Command\s+(?<cmd>.*)\)\s*:\s*echo").Groups["cmd"].Value.Trim();
                    var methodName = Regex.Match(m.Value, @"Method\s+(?<methodName>\w+)\s*\(").Groups["methodName"].Value.Trim();
                    var inputParams = Regex.Match(m.Value, @"Method\s+(?<methodName>\w+)\s*\((?<inputParams>.*?)\)").Groups["inputParams"].Value.Trim();
                    var resultParams = Regex.Match(m.Value, @"ReturnValue\s*\((?<returnValueParams>.*)\)").Groups["returnValueParams"].Value.Trim();
                    String preCommandStr = String.Empty;
                    if (cmdStr != "")
                    {
                        //判断cmdStr是否为变量（@@****@@）
                        if (Regex.IsMatch(cmdStr, @"@@.*@@"))
                        {
                            // The greedy "@@.*@@" takes from the first "@@" to the last, and the
                            // match including its markers is the dictionary key. A variable such
                            // as "@@cmds@@" must therefore have been listed with its markers in an
                            // earlier line's ReturnValue.
                            var s = Regex.Match(cmdStr, @"@@.*@@").Value.Trim();
                            if (dic.ContainsKey(s))
                            {
                                //判断是否存在多条命令
                                String[] newPreCommandStr = Regex.Split(dic[s], @"\$\$\$\$");
                                // A stored value may hold several commands separated by "$$$$".
                                // Each non-blank part is run, and its echo stays in the same
                                // position. For example, "a$$$$$$$$b" splits into ["a","","b"] and
                                // yields "echoA$$$$$$$$echoB".
                                for (int i = 0; i < newPreCommandStr.Length; i++)
                                {
                                    if (newPreCommandStr[i].Trim() != "")
                                    {
                                        preCommandStr += RazorPreCommandStr(newDeviceCommunication, newPreCommandStr[i].Trim(), true) + "$$$$";
                                    }
                                    else
                                    {
                                        preCommandStr += "$$$$";
                                    }
                                }
                                //去掉最后的"$$$$"
                                preCommandStr = preCommandStr.Substring(0, preCommandStr.Length - "$$$$".Length);
                            }
                            else
                            {
                                // An unknown variable aborts the whole run; the outer catch logs
                                // only the message and rethrows.
                                throw new Exception("解析preConditionExt.txt文件出错");
                            }
                        }
                        else
                        {
                            // A plain command goes through RazorPreCommandStr in extension mode,
                            // so a "_view <type>" prefix selects the view and an
                            // "@valueScope=[a,b]" prefix expands a numeric range.
                            preCommandStr += RazorPreCommandStr(newDeviceCommunication, cmdStr, true);
                        }
                        
                    }
                    Lgr.Info(String.Format("参数名称{0}****", inputParams));
                    // "".Split(',') returns one empty element, so argsPara always has at least one
                    // slot. With no parameters, that slot is set to "" below, so the script
                    // function still receives a one-element array.
                    String[] arrayParams = inputParams.Split(',');
                    String[] argsPara = new String[arrayParams.Length];
                    if (inputParams != "")
                    {
                        for (int ap = 0; ap < arrayParams.Length; ap++)
                        {
                            // Names resolve in this order: first a stored return value, then the
                            // word "echo" in any case for this line's command output. A
                            // ReturnValue named "echo" therefore shadows the output, and without a
                            // Command "echo" is "". Any other name throws.
                            if (dic.ContainsKey(arrayParams[ap].Trim()))
                            {
                                argsPara[ap] = dic[arrayParams[ap].Trim()];
                            }
                            else if (arrayParams[ap].Trim().Equals("echo", StringComparison.OrdinalIgnoreCase))
                            {
                                argsPara[ap] = preCommandStr;
                            }
                            else
                            {
                                throw new Exception("解析preConditionExt.txt文件出错");
                            }
                        }
                    }
                    else
                    {
                        argsPara[0] = "";
                    }
                    Lgr.Info(String.Format("方法名称{0}****", methodName));
                    //采用传入多个参数方式参数
                    if (methodName != "")
                    {
                        // The method name selects the script function, and argsPara goes to
                        // callPython as a single array argument.
                        pythonReturnResult = d.callPython(methodName, argsPara);
                        Lgr.Info(String.Format("python交互结果{0}**** 调用方法{1} 传入参数{2}", pythonReturnResult, methodName, argsPara));
                    }
                    else
                    {
                        pythonReturnResult = "";
                    }
                    // Only the text before the first colon is compared, case-insensitively, so
                    // "False:cpu high" and "false1" both stop here. The failing result and the
                    // variables gathered so far are returned, and later lines are not run.
                    if ("false".Equals(pythonReturnResult.Split(':')[0], StringComparison.OrdinalIgnoreCase)
                        || "false1".Equals(pythonReturnResult.Split(':')[0], StringComparison.OrdinalIgnoreCase))
                    {
                        Lgr.Info(String.Format("返回结果{0}****", pythonReturnResult));
                        returnReslut.Add(pythonReturnResult);
                        returnReslut.Add(dic);
                        return returnReslut;
                    }
                    else
                    {
                        if (resultParams != "")
                        {
                            var resultParamArr = resultParams.Split(',');
                            for (int rp = 0; rp < resultParamArr.Length; rp++)
                            {
                                // Each listed name must appear in the result as "name =
                                // ****value****". The lazy group stops at the first closing "****"
                                // and drops whitespace before it, so "ver=****V7.1 ****" stores
                                // "V7.1" under "ver". A missing name throws, and Dictionary.Add
                                // throws if an earlier line already stored the same name.
                                if (Regex.IsMatch(pythonReturnResult, resultParamArr[rp].Trim() + @"\s*=\s*\*\*\*\*(?<returnValueParam>.*?)\s*\*\*\*\*", RegexOptions.Singleline))
                                {
                                    dic.Add(resultParamArr[rp].Trim(), Regex.Match(pythonReturnResult, resultParamArr[rp].Trim() + @"\s*=\s*\*\*\*\*(?<returnValueParam>.*?)\s*\*\*\*\*", RegexOptions.Singleline).Groups["returnValueParam"].Value);
                                }
                                else
                                {
                                    throw new Exception("解析preConditionExt.py文件出错");
                                }
                            }

                        }
                    }
                }
                // Reaching this point means no line stopped early. The result is that of the last
                // processed line, or "" if that line named no method.
                Lgr.Info(String.Format("返回结果{0}****", pythonReturnResult));
                returnReslut.Add(pythonReturnResult);
                returnReslut.Add(dic);
                return returnReslut;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
                throw ;
            }
        }
        /// <summary>
        /// Memory counterpart of ISCPURate: returnMemoryRate supplies the command,
        /// analysisMemoryEcho judges the echo, and only the exact string "1" means true.
        /// </summary>
        public bool ISMemoryRate(NewDeviceCommunication deviceCommuniaction, InitRuntime initRuntime)
        {
            try
            {
                //解析runtime环境
                dynamic d = initRuntime.GetDPython();
                Lgr.Info("开始执行returnMemoryRate函数");
                string cmd = d.callPython("returnMemoryRate", "");
                string echoInfo = deviceCommuniaction.ExecCmd(cmd,20);
                Lgr.Info(string.Format("returnMemoryRate的回显信息：{0}", echoInfo));
                string result = d.callPython("analysisMemoryEcho", echoInfo);
                if (result.Equals("1"))
                {
                    return true;
                }
                else if (result.Equals("0"))
                {
                    return false;
                }
                else
                {
                    return false;
                }
            }
            catch (EvleliaDeviceConnException hdc)
            {
                // Connection exceptions pass through unchanged, so they are not converted into
                // GET_MEMORY_RATE_FAILED.
                throw hdc;
            }
            catch(Exception ex)
            {
                String ex_message = ex.Message;
                // For example, "@@checkMemoryError:low free pages" raises GET_MEMORY_RATE_FAILED
                // with the argument "low free pages". Unmarked exceptions are raised with no
                // argument after the full exception is logged.
                if (ex_message.Trim().StartsWith("@@checkMemoryError:"))
                {
                    object[] arg = { ex_message.Replace("@@checkMemoryError:", "") };
                    Lgr.Error(arg[0].ToString());
                    EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.GET_MEMORY_RATE_FAILED, arg);
                }
                else
                {
                    Lgr.Error(ex.ToString());
                    EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.GET_MEMORY_RATE_FAILED);
                }
                return false;
            }
            
        }

        /// <summary>
        /// returnCommandsCount gives N. For index 0 the script functions are returnPreCommand and
        /// analysisPreCommandEcho; for later indexes, index+1 is appended to both names. So N = 3
        /// calls returnPreCommand, returnPreCommand2 and returnPreCommand3. No "1" suffix is ever
        /// used.
        /// </summary>
        public String[] HandlePreCondition(NewDeviceCommunication deviceCommuniaction, InitRuntime initRuntime)
        {
            try
            {
                //解析runtime环境
                dynamic d = initRuntime.GetDPython();
                //前置命令数量
                int commandsCount = d.callPython("returnCommandsCount");
                // A count of 0 gives an empty array and sends no device commands. A negative count
                // makes the array allocation throw OverflowException.
                String[] preconditionResult = new String[commandsCount];
                String pythonParam = string.Empty;
                String analysisParam = string.Empty;
                String preCommandStr = string.Empty;
                String echoInfo = string.Empty;
                for (int i = 0; i < commandsCount; i++)
                {
                    pythonParam = "returnPreCommand";
                    analysisParam = "analysisPreCommandEcho";
                    if (i > 0)
                    {
                        pythonParam += (i + 1).ToString();
                        analysisParam += (i + 1).ToString();
                    }
                    preCommandStr = d.callPython(pythonParam, "");
                    // A blank command is skipped and its slot stays null, so callers must accept
                    // null entries in the returned array.
                    if (!String.IsNullOrWhiteSpace(preCommandStr))
                    {
                        // Uses the plain, non-extension format of RazorPreCommandStr. For example,
                        // "_view sys| {display cpu}" enters the system view, runs "display cpu"
                        // and returns.
                        echoInfo = RazorPreCommandStr(deviceCommuniaction, preCommandStr);
                        preconditionResult[i] = d.callPython(analysisParam, echoInfo);
                        Lgr.Info(string.Format("解析命令{0}的回显信息{1}", preCommandStr, preconditionResult[i]));
                    }
                }
                return preconditionResult;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
                throw ;
            }
        }


        /// <summary>
        /// Cas设备的前置条件处理，前置命令直接在设备上执行
        /// </summary>
        /// <param name="newDeviceCommunication"></param>
        /// <param name="initRuntime"></param>
        /// <returns></returns>
        public string[] HandlePreConditionForCas(NewDeviceCommunication newDeviceCommunication, InitRuntime initRuntime)
        {
            try
            {
                //解析runtime环境
                dynamic d = initRuntime.GetDPython();
                //前置命令数量
                int commandsCount = d.callPython("returnCommandsCount");
                String[] preconditionResult = new String[commandsCount];
                String pythonParam = string.Empty;
                String analysisParam = string.Empty;
                String preCommandStr = string.Empty;
                String echoInfo = string.Empty;
                for (int i = 0; i < commandsCount; i++)
                {
                    pythonParam = "returnPreCommand";
                    analysisParam = "analysisPreCommandEcho";
                    if (i > 0)
                    {
                        pythonParam += (i + 1).ToString();
                        analysisParam += (i + 1).ToString();
                    }
                    preCommandStr = d.callPython(pythonParam, "");
                    if (!String.IsNullOrWhiteSpace(preCommandStr))
                    {
                        // Unlike HandlePreCondition, the command goes to the device exactly as the
                        // script returned it, with no view prefix handling and no @valueScope
                        // expansion. The echo is also logged at debug level before analysis.
                        echoInfo = newDeviceCommunication.ExecCmd(preCommandStr,20);
                        Lgr.DebugFormat("PreCondition.echoInfo:{0}", echoInfo);
                        preconditionResult[i] = d.callPython(analysisParam, echoInfo);
                        Lgr.Info(string.Format("解析命令{0}的回显信息{1}", preCommandStr, preconditionResult[i]));
                    }
                }
                // As in HandlePreCondition, slots for blank commands remain null.
                return preconditionResult;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
                throw;
            }
        }

        /// <summary>
        /// 执行PreConditionExt前置条件编辑器
        /// </summary>
        /// <param name="initRuntime"></param>
        /// <param name="preConditionExtTXTPathPara"></param>
        /// <returns></returns>
        public String HandlePreConditionExt(NewDeviceCommunication newDeviceCommunication, InitRuntime initRuntime,String preConditionExtTXTPathPara)
        {
            // Uses the same per-line steps as HandlePreConditionExtForChip, but with no view
            // switch beforehand. It returns only the final script result string and discards the
            // stored variables. Only a "false" prefix stops the run early, so a "false1" result
            // continues to the next line.
            try
            {
                //解析runtime环境
                dynamic d = initRuntime.GetDPython();
                //传入的打开的XML文件路径
                String preConditionLocationEXT = String.Empty;
                //解析前置条件的正则表达式
                String regExecString = String.Empty;
                //定义key，value对
                Dictionary<String, String> dic = new Dictionary<string, string>();
                //python交互结果
                String pythonReturnResult = string.Empty;
                Lgr.Info(string.Format("开始分析{0}文件", preConditionExtTXTPathPara));
                preConditionLocationEXT = InitScripts.instance.getFileContent(preConditionExtTXTPathPara);
                regExecString = Regex.Match(preConditionLocationEXT, @"\[exec_begin\](.*)\[exec_end\]", RegexOptions.Singleline).Groups[1].Value;
                // A missing exec block leaves no lines to process, and the method returns "".
                MatchCollection mathes = Regex.Matches(regExecString, ".+");
                foreach (Match m in mathes)
                {
                    if (m.Value.Trim() == "") continue;
                    var cmdStr = Regex.Match(m.Value, @"Command\s+(?<cmd>.*)\)\s*:\s*echo").Groups["cmd"].Value.Trim();
                    var methodName = Regex.Match(m.Value, @"Method\s+(?<methodName>\w+)\s*\(").Groups["methodName"].Value.Trim();
                    var inputParams = Regex.Match(m.Value, @"Method\s+(?<methodName>\w+)\s*\((?<inputParams>.*?)\)").Groups["inputParams"].Value.Trim();
                    var resultParams = Regex.Match(m.Value, @"ReturnValue\s*\((?<returnValueParams>.*)\)").Groups["returnValueParams"].Value.Trim();
                    String preCommandStr = String.Empty;
                    if (cmdStr != "")
                    {
                        //判断cmdStr是否为变量（@@****@@）
                        if (Regex.IsMatch(cmdStr, @"@@.*@@"))
                        {
                            var s = Regex.Match(cmdStr, @"@@.*@@").Value.Trim();
                            if (dic.ContainsKey(s))
                            {
                                //判断是否存在多条命令
                                String[] newPreCommandStr = Regex.Split(dic[s], @"\$\$\$\$");
                                for (int i = 0; i < newPreCommandStr.Length; i++)
                                {
                                    if (newPreCommandStr[i].Trim() != "")
                                    {
                                        // The echoes of a multi-command variable are joined with
                                        // "$$$$" in the same order as the stored commands, so the
                                        // script function can split them back by position.
                                        preCommandStr += RazorPreCommandStr(newDeviceCommunication, newPreCommandStr[i].Trim(), true) + "$$$$";
                                    }
                                    else
                                    {
                                        preCommandStr += "$$$$";
                                    }
                                }
                                //去掉最后的"$$$$"
                                preCommandStr = preCommandStr.Substring(0, preCommandStr.Length - "$$$$".Length);
                            }
                            else
                            {
                                throw new Exception("解析preConditionExt.txt文件出错");
                            }
                        }
                        else
                        {
                            preCommandStr += RazorPreCommandStr(newDeviceCommunication, cmdStr, true);
                        }
                    }
                    Lgr.Info(String.Format("参数名称{0}****", inputParams));
                    String[] arrayParams = inputParams.Split(',');
                    String[] argsPara = new String[arrayParams.Length];
                    if (inputParams != "")
                    {
                        for (int ap = 0; ap < arrayParams.Length; ap++)
                        {
                            if (dic.ContainsKey(arrayParams[ap].Trim()))
                            {
                                argsPara[ap] = dic[arrayParams[ap].Trim()];
                            }
                            else if (arrayParams[ap].Trim().Equals("echo", StringComparison.OrdinalIgnoreCase))
                            {
                                // The command output for this line becomes the argument wherever
                                // the parameter list says "echo", and may appear several times in
                                // the array.
                                argsPara[ap] = preCommandStr;
                            }
                            else
                            {
                                throw new Exception("解析preConditionExt.txt文件出错");
                            }
                        }
                    }
                    else
                    {
                        argsPara[0] = "";
                    }
                    Lgr.Info(String.Format("方法名称{0}****", methodName));
                    //采用传入多个参数方式参数
                    if (methodName != "")
                    {
                        pythonReturnResult = d.callPython(methodName, argsPara);
                        Lgr.Info(String.Format("python交互结果{0}****", pythonReturnResult));
                    }
                    else
                    {
                        pythonReturnResult = "";
                    }
                    // The "false" test comes before ReturnValue parsing, so a failing line never
                    // stores its variables.
                    if ("false".Equals(pythonReturnResult.Split(':')[0], StringComparison.OrdinalIgnoreCase))
                    {
                        Lgr.Info(String.Format("返回结果{0}****", pythonReturnResult));
                        return pythonReturnResult;
                    }
                    else
                    {

                        if (resultParams != "")
                        {
                            var resultParamArr = resultParams.Split(',');
                            for (int rp = 0; rp < resultParamArr.Length; rp++)
                            {
                                if (Regex.IsMatch(pythonReturnResult, resultParamArr[rp].Trim() + @"\s*=\s*\*\*\*\*(?<returnValueParam>.*?)\s*\*\*\*\*", RegexOptions.Singleline))
                                {
                                    // Stored variables exist only for this call and are consulted
                                    // by later lines in the same file, both as arguments and as
                                    // "@@...@@" command lists.
                                    dic.Add(resultParamArr[rp].Trim(), Regex.Match(pythonReturnResult, resultParamArr[rp].Trim() + @"\s*=\s*\*\*\*\*(?<returnValueParam>.*?)\s*\*\*\*\*", RegexOptions.Singleline).Groups["returnValueParam"].Value);
                                }
                                else
                                {
                                    throw new Exception("解析preConditionExt.py文件出错");
                                }
                            }

                        }
                    }
                }


                Lgr.Info(String.Format("返回结果{0}****", pythonReturnResult));
                return pythonReturnResult;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
                throw ;
            }
        }

        /// <summary>
        /// Cas ssh的前置条件处理
        /// </summary>
        /// <param name="initRuntime"></param>
        /// <param name="preConditionExtTXTPathPara"></param>
        /// <returns></returns>
        public String HandlePreConditionForCasExt(NewDeviceCommunication newDeviceCommunication, InitRuntime initRuntime, String preConditionExtTXTPathPara)
        {
            // Variant of HandlePreConditionExt in which commands go straight to ExecCmd instead of
            // through RazorPreCommandStr. No view is entered and no @valueScope range is expanded.
            // It returns the final result string and stops early only on a "false" prefix.
            try
            {
                //解析runtime环境
                dynamic d = initRuntime.GetDPython();
                //传入的打开的XML文件路径
                String preConditionLocationEXT = String.Empty;
                //解析前置条件的正则表达式
                String regExecString = String.Empty;
                //定义key，value对
                Dictionary<String, String> dic = new Dictionary<string, string>();
                //python交互结果
                String pythonReturnResult = string.Empty;
                Lgr.Info(string.Format("开始分析{0}文件", preConditionExtTXTPathPara));
                preConditionLocationEXT = InitScripts.instance.getFileContent(preConditionExtTXTPathPara);
                regExecString = Regex.Match(preConditionLocationEXT, @"\[exec_begin\](.*)\[exec_end\]", RegexOptions.Singleline).Groups[1].Value;
                MatchCollection mathes = Regex.Matches(regExecString, ".+");
                Lgr.Info("开始逐行解析命令");
                foreach (Match m in mathes)
                {
                    if (m.Value.Trim() == "") continue;
                    var cmdStr = Regex.Match(m.Value, @"Command\s+(?<cmd>.*)\)\s*:\s*echo").Groups["cmd"].Value.Trim();
                    var methodName = Regex.Match(m.Value, @"Method\s+(?<methodName>\w+)\s*\(").Groups["methodName"].Value.Trim();
                    var inputParams = Regex.Match(m.Value, @"Method\s+(?<methodName>\w+)\s*\((?<inputParams>.*?)\)").Groups["inputParams"].Value.Trim();
                    var resultParams = Regex.Match(m.Value, @"ReturnValue\s*\((?<returnValueParams>.*)\)").Groups["returnValueParams"].Value.Trim();
                    String preCommandStr = String.Empty;
                    if (cmdStr != "")
                    {
                        //判断cmdStr是否为变量（@@****@@）
                        if (Regex.IsMatch(cmdStr, @"@@.*@@"))
                        {
                            var s = Regex.Match(cmdStr, @"@@.*@@").Value.Trim();
                            if (dic.ContainsKey(s))
                            {
                                //判断是否存在多条命令
                                String[] newPreCommandStr = Regex.Split(dic[s], @"\$\$\$\$");
                                for (int i = 0; i < newPreCommandStr.Length; i++)
                                {
                                    if (newPreCommandStr[i].Trim() != "")
                                    {
                                        // Parts of a stored multi-command value are sent as
                                        // stored, without the "_view" stripping that is applied to
                                        // single commands below.
                                        preCommandStr += newDeviceCommunication.ExecCmd(newPreCommandStr[i].Trim(),20) + "$$$$";
                                    }
                                    else
                                    {
                                        preCommandStr += "$$$$";
                                    }
                                }
                                //去掉最后的"$$$$"
                                preCommandStr = preCommandStr.Substring(0, preCommandStr.Length - "$$$$".Length);
                            }
                            else
                            {
                                throw new Exception("解析preConditionExt.txt文件出错");
                            }

                        }
                        else
                        {
                            // A single command with a "_view <word>" prefix keeps only the text
                            // after the word. For example, "_view sys display cpu" runs "display
                            // cpu", and the view itself is not entered.
                            if (Regex.IsMatch(cmdStr, @"_view\s+\w+\s+(?<cmd>.*)"))
                            {
                                cmdStr = Regex.Match(cmdStr, @"_view\s+\w+\s+(?<cmd>.*)").Groups["cmd"].Value;
                            }
                            preCommandStr = newDeviceCommunication.ExecCmd(cmdStr,20);
                        }
                    }

                    Lgr.Info(String.Format("参数名称{0}****", inputParams));
                    String[] arrayParams = inputParams.Split(',');
                    String[] argsPara = new String[arrayParams.Length];
                    if (inputParams != "")
                    {
                        for (int ap = 0; ap < arrayParams.Length; ap++)
                        {
                            if (dic.ContainsKey(arrayParams[ap].Trim()))
                            {
                                argsPara[ap] = dic[arrayParams[ap].Trim()];
                            }
                            else if (arrayParams[ap].Trim().Equals("echo", StringComparison.OrdinalIgnoreCase))
                            {
                                argsPara[ap] = preCommandStr;
                            }
                            else
                            {
                                throw new Exception("解析preConditionExt.txt文件出错");
                            }
                        }
                    }
                    else
                    {
                        // With no parameters, the script function receives a one-element array
                        // holding "".
                        argsPara[0] = "";
                    }
                    Lgr.Info(String.Format("方法名称{0}****", methodName));
                    //采用传入多个参数方式参数
                    if (methodName != "")
                    {
                        pythonReturnResult = d.callPython(methodName, argsPara);
                        Lgr.Info(String.Format("返回结果{0}****", pythonReturnResult));
                    }
                    else
                    {
                        pythonReturnResult = "";
                    }
                    // Only "false" before the first colon stops the loop; other results go on to
                    // ReturnValue parsing.
                    if ("false".Equals(pythonReturnResult.Split(':')[0], StringComparison.OrdinalIgnoreCase))
                    {
                        Lgr.Info(String.Format("返回结果{0}****", pythonReturnResult));
                        return pythonReturnResult;
                    }
                    else
                    {

                        if (resultParams != "")
                        {
                            var resultParamArr = resultParams.Split(',');
                            for (int rp = 0; rp < resultParamArr.Length; rp++)
                            {
                                if (Regex.IsMatch(pythonReturnResult, resultParamArr[rp].Trim() + @"\s*=\s*\*\*\*\*(?<returnValueParam>.*?)\s*\*\*\*\*", RegexOptions.Singleline))
                                {
                                    dic.Add(resultParamArr[rp].Trim(), Regex.Match(pythonReturnResult, resultParamArr[rp].Trim() + @"\s*=\s*\*\*\*\*(?<returnValueParam>.*?)\s*\*\*\*\*", RegexOptions.Singleline).Groups["returnValueParam"].Value);
                                }
                                else
                                {
                                    throw new Exception("解析preConditionExt.py文件出错");
                                }
                            }

                        }
                    }
                }
                // The final result is returned here without the closing log line written by the
                // other Ext variants.
                return pythonReturnResult;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
                throw ;
            }
        }

        /// <summary>
        /// Passes all given strings to the script function getPreConditionResult as one array; with
        /// no arguments the array is empty. Any failure, including a non-string result, is logged
        /// and raised as PRECONDITION_CHECK_LEGAL_ERROR. null is returned only if that helper call
        /// returns.
        /// </summary>
        public string GetPreConditionResult(InitRuntime initRuntime, params string[] preConditionStr)
        {
            try
            {
                //解析runtime环境
                dynamic d = initRuntime.GetDPython();
                Lgr.Info("开始执行函数:getPreConditionResult");
                string result = d.callPython("getPreConditionResult", preConditionStr);
                Lgr.Info(string.Format("函数getPreConditionResult执行完成，结果{0}", result));
                return result;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.ToString());
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.PRECONDITION_CHECK_LEGAL_ERROR);
                return null;
            }
        }

        private string RazorPreCommandStr(NewDeviceCommunication deviceCommuniaction, string preCommandStrPara, bool isExtention = false)
        {
            string finalEchoInfo = string.Empty;
            string viewType = string.Empty;
            string tmpPreCommandStr = string.Empty;
            List<string> valuekvps = new List<string>();
            try
            {
                if (deviceCommuniaction == null)
                {
                    throw new ArgumentNullException();
                }
                //判断commandPara的组成是否是testtype:[xxx]
                if (isExtention)
                {
                    // "_view" is found by Contains anywhere in the text, but the pattern also
                    // needs a word and whitespace after it. If the pattern does not match, both
                    // groups are empty strings. For example, "_view hide display debug" gives
                    // viewType "_view hide" and command "display debug".
                    if (preCommandStrPara.Contains("_view"))
                    {
                        Match m = Regex.Match(preCommandStrPara, @"(?<viewType>_view\s+\w+)\s+(?<cmd>.*)");
                        tmpPreCommandStr = m.Groups["cmd"].Value.Trim();
                        viewType = m.Groups["viewType"].Value.Trim();
                    }
                    else
                    {
                        tmpPreCommandStr = preCommandStrPara;
                    }

                }
                else
                {
                    //判断是否存在| {
                    //为了兼容以前定义的命令格式
                    if (preCommandStrPara.Contains("| {"))
                    {
                        // "| {" is rewritten to ": {" so that a split on ':' separates view from
                        // command. "_view sys| {display cpu}" becomes ["_view sys", " {display
                        // cpu}"], giving the view "_view sys" and the command "display cpu".
                        preCommandStrPara = preCommandStrPara.Replace("| {", ": {");
                        valuekvps = preCommandStrPara.Split(':').ToList();
                        // Only an exact two-part split is used. A command that itself contains ':'
                        // gives more parts, and then the command text stays empty.
                        if (valuekvps.Count == 2)
                        {
                            viewType = valuekvps[0].Trim();
                            tmpPreCommandStr = valuekvps[1].Replace("{", "").Replace("}", "").Trim();

                        }
                    }
                    else
                    {
                        tmpPreCommandStr = preCommandStrPara;
                    }
                }
                // The pattern is case-insensitive and anchored to the whole string. For example,
                // "@valueScope=[1,3]display slot @value" yields minNum 1, maxNum 3 and
                // dynamicCommand "display slot @value". Without a match both bounds stay 0. Digits
                // too large for int make Convert.ToInt32 throw OverflowException.
                Regex regEx = new Regex(@"^@valueScope\s*\=\s*s*\[(\d+),\s*(\d+)\](.+)$", RegexOptions.IgnoreCase);
                Match match = regEx.Match(tmpPreCommandStr);
                int minNum = 0;
                int maxNum = 0;
                string dynamicCommand = String.Empty;
                if (match.Success)
                {
                    GroupCollection groups = match.Groups;
                    minNum = Convert.ToInt32(groups[1].Value.Trim());
                    maxNum = Convert.ToInt32(groups[2].Value.Trim());
                    dynamicCommand = groups[3].Value.Trim();
                }
                else
                {
                    dynamicCommand = tmpPreCommandStr;
                }
                switch (viewType)
                {
                    // "_view user" runs the command with no view change, the same as the default
                    // branch.
                    case userView:
                        finalEchoInfo = GetEchoInfoForCommandStr(deviceCommuniaction, dynamicCommand, minNum, maxNum);
                        break;
                    // The system and hide views are entered before the command and left with
                    // "return" afterwards. The hide view additionally sends "_hidecmd" after
                    // "system-view".
                    case sysView:
                        deviceCommuniaction.ExecCmd("system-view",20);
                        finalEchoInfo = GetEchoInfoForCommandStr(deviceCommuniaction, dynamicCommand, minNum, maxNum);
                        deviceCommuniaction.ExecCmd("return",20);
                        break;
                    case hideView:
                        deviceCommuniaction.ExecCmd("system-view",20);
                        deviceCommuniaction.ExecCmd("_hidecmd",20);
                        finalEchoInfo = GetEchoInfoForCommandStr(deviceCommuniaction, dynamicCommand, minNum, maxNum);
                        deviceCommuniaction.ExecCmd("return",20);
                        break;
                    default:
                        finalEchoInfo = GetEchoInfoForCommandStr(deviceCommuniaction, dynamicCommand, minNum, maxNum);
                        break;

                }
                return finalEchoInfo;

            }
            catch (Exception ex)
            {

                Lgr.Error(ex.ToString());
                throw;
            }
        }

        private string GetEchoInfoForCommandStr(NewDeviceCommunication deviceCommuniaction, string dynamicCommandPara, int minNumPara, int maxNumPara)
        {
            string echoInfo = string.Empty;
            StringBuilder sb = new StringBuilder();
            string tmpEchoInfo = string.Empty;
            string tmpDynamicCmd = string.Empty;
            // This test is case-sensitive, although the @valueScope prefix itself is matched
            // case-insensitively.
            if (!dynamicCommandPara.Contains("@value"))
            {
                Lgr.Info(string.Format("开始执行命令：{0}", dynamicCommandPara));
                echoInfo = deviceCommuniaction.ExecCmd(dynamicCommandPara,20);
                Lgr.Info(String.Format("命令：{0}执行完成，回显信息是：{1}", dynamicCommandPara, echoInfo));
            }
            else
            {
                tmpDynamicCmd = dynamicCommandPara.Replace("@value", "");
                // If min exceeds max, the loop does not run and the result is an empty string.
                // Without @valueScope both bounds are 0, so the command runs once with "0"
                // appended.
                for (int i = minNumPara; i <= maxNumPara; i++)
                {
                    dynamicCommandPara = (tmpDynamicCmd + i.ToString()).Trim();
                    Lgr.Info(string.Format("开始执行命令：{0}", dynamicCommandPara));
                    tmpEchoInfo = deviceCommuniaction.ExecCmd(dynamicCommandPara,20);
                    Lgr.Info(String.Format("命令：{0}执行完成，回显信息是：{1}", dynamicCommandPara, tmpEchoInfo));
                    // Each echo is followed by a line break, so three runs give three echoes, each
                    // ending in a newline.
                    sb.AppendLine(tmpEchoInfo);
                }
                echoInfo = sb.ToString();
                // This log line names only the last expanded command.
                Lgr.Info(String.Format("命令：{0}执行完成，回显信息是：{1}", dynamicCommandPara, echoInfo));

            }
            return echoInfo;
        }


        /**
         * CPU负载检测
         * @param deviceCommuniaction 设备连接
         * @param initRuntime 脚本运行环境
         */
        public bool ISCPURate(DeviceCommuniaction deviceCommuniaction, InitRuntime initRuntime)
        {
            // Overload for DeviceCommuniaction connections, chosen by the argument's static type.
            // It matches the NewDeviceCommunication version except that ExecCmd takes only the
            // command.
            try
            {
                dynamic d = initRuntime.GetDPython(); //解析runtime环境
                Lgr.Info("开始执行returnCpuRate函数");
                string cmd = d.callPython("returnCpuRate", "");
                string echoInfo = deviceCommuniaction.ExecCmd(cmd);
                Lgr.Info(string.Format("returnCpuRate函数回显信息：{0}", echoInfo));

                string result = d.callPython("analysisCpuEcho", echoInfo);

                if (result.Equals("1"))
                {
                    return true;
                }
                else if (result.Equals("0"))
                {
                    return false;
                }
                else
                {
                    return false;
                }
            }
            catch (EvleliaDeviceConnException hdc)
            {
                // As in the other overload, connection exceptions bypass the CPU-rate error code.
                throw hdc;
            }
            catch (Exception ex)
            {
                String ex_message = ex.Message;
                if (ex_message.Trim().StartsWith("@@checkCpuError:"))
                {
                    object[] arg = { ex_message.Replace("@@checkCpuError:", "") };
                    Lgr.Error(arg[0].ToString());
                    EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.GET_CPU_RATE_FAILED, arg);
                }
                else
                {
                    Lgr.Error(ex.ToString());
                    EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.GET_CPU_RATE_FAILED);
                }
                return false;
            }

        }

        /**
        *内存检测器
        */
        public bool ISMemoryRate(DeviceCommuniaction deviceCommuniaction, InitRuntime initRuntime)
        {
            // Matches the NewDeviceCommunication memory check, apart from the one-argument ExecCmd
            // call.
            try
            {
                //解析runtime环境
                dynamic d = initRuntime.GetDPython();
                Lgr.Info("开始执行returnMemoryRate函数");
                string cmd = d.callPython("returnMemoryRate", "");
                string echoInfo = deviceCommuniaction.ExecCmd(cmd);
                Lgr.Info(string.Format("returnMemoryRate的回显信息：{0}", echoInfo));
                string result = d.callPython("analysisMemoryEcho", echoInfo);
                if (result.Equals("1"))
                {
                    return true;
                }
                else if (result.Equals("0"))
                {
                    return false;
                }
                else
                {
                    return false;
                }
            }
            catch (EvleliaDeviceConnException hdc)
            {
                throw hdc;
            }
            catch (Exception ex)
            {
                String ex_message = ex.Message;
                if (ex_message.Trim().StartsWith("@@checkMemoryError:"))
                {
                    object[] arg = { ex_message.Replace("@@checkMemoryError:", "") };
                    Lgr.Error(arg[0].ToString());
                    EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.GET_MEMORY_RATE_FAILED, arg);
                }
                else
                {
                    Lgr.Error(ex.ToString());
                    EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.GET_MEMORY_RATE_FAILED);
                }
                // This line is reached only if the helper call returns; the caller then sees
                // false.
                return false;
            }

        }


        /**
         * 根据已有的命令回显进行前置条件检测
         * @param initRuntime 脚本运行环境
         * @param dic 命令与回显信息的对应关系
         * @return 各前置命令的解析结果
         */
        public String[] HandlePreConditionForText(InitRuntime initRuntime,Dictionary<string,string> dic)
        {
            // Offline form of HandlePreCondition. The same script function names and count drive
            // the loop, but each command's echo is looked up in dic (command text to echo) instead
            // of being run. A command missing from dic gives an empty echo, which is still passed
            // to the analysis function.
            try
            {
                //解析runtime环境
                dynamic d = initRuntime.GetDPython();
                //前置命令数量
                int commandsCount = d.callPython("returnCommandsCount");
                String[] preconditionResult = new String[commandsCount];
                String pythonParam = string.Empty;
                String analysisParam = string.Empty;
                String preCommandStr = string.Empty;
                String echoInfo = string.Empty;
                for (int i = 0; i < commandsCount; i++)
                {
                    pythonParam = "returnPreCommand";
                    analysisParam = "analysisPreCommandEcho";
                    if (i > 0)
                    {
                        pythonParam += (i + 1).ToString();
                        analysisParam += (i + 1).ToString();
                    }
                    preCommandStr = d.callPython(pythonParam, "");
                    if (!String.IsNullOrWhiteSpace(preCommandStr))
                    {
                        // The plain format applies, so "<view>| {<command>}" strings are reduced
                        // to the command before the lookup.
                        echoInfo = RazorPreCommandStrForText(preCommandStr, dic, false);
                        preconditionResult[i] = d.callPython(analysisParam, echoInfo);
                        Lgr.Info(string.Format("解析命令{0}的回显信息{1}", preCommandStr, preconditionResult[i]));
                    }
                }
                return preconditionResult;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
                throw ;
            }
        }

        /// <summary>
        /// Offline form of HandlePreConditionExt: dic maps command text to recorded echoes, and
        /// kvDic holds the ReturnValue variables as in the live version. Any command whose lookup
        /// yields an empty echo stops the run with the string "command error" before its script
        /// function is called.
        /// </summary>
        public string HandlePreConditionExtForText(InitRuntime initRuntime,String preConditionExtTXTPathPara, Dictionary<string, string> dic)
        {
            try
            {
                //解析runtime环境
                dynamic d = initRuntime.GetDPython();
                //传入的打开的XML文件路径
                String preConditionLocationEXT = String.Empty;
                //解析前置条件的正则表达式
                String regExecString = String.Empty;
                //定义key，value对
                Dictionary<String, String> kvDic = new Dictionary<string, string>();
                //python交互结果
                String pythonReturnResult = string.Empty;
                Lgr.Info(string.Format("开始分析{0}文件", preConditionExtTXTPathPara));
                preConditionLocationEXT = InitScripts.instance.getFileContent(preConditionExtTXTPathPara);
                regExecString = Regex.Match(preConditionLocationEXT, @"\[exec_begin\](.*)\[exec_end\]", RegexOptions.Singleline).Groups[1].Value;
                MatchCollection mathes = Regex.Matches(regExecString, ".+");
                foreach (Match m in mathes)
                {
                    if (m.Value.Trim() == "") continue;
                    var cmdStr = Regex.Match(m.Value, @"Command\s+(?<cmd>.*)\)\s*:\s*echo").Groups["cmd"].Value.Trim();
                    var methodName = Regex.Match(m.Value, @"Method\s+(?<methodName>\w+)\s*\(").Groups["methodName"].Value.Trim();
                    var inputParams = Regex.Match(m.Value, @"Method\s+(?<methodName>\w+)\s*\((?<inputParams>.*?)\)").Groups["inputParams"].Value.Trim();
                    var resultParams = Regex.Match(m.Value, @"ReturnValue\s*\((?<returnValueParams>.*)\)").Groups["returnValueParams"].Value.Trim();
                    String preCommandStr = String.Empty;
                    if (cmdStr != "")
                    {
                        //判断cmdStr是否为变量（@@****@@）
                        if (Regex.IsMatch(cmdStr, @"@@.*@@"))
                        {
                            var s = Regex.Match(cmdStr, @"@@.*@@").Value.Trim();
                            if (kvDic.ContainsKey(s))
                            {
                                //判断是否存在多条命令
                                String[] newPreCommandStr = Regex.Split(kvDic[s], @"\$\$\$\$");
                                for (int i = 0; i < newPreCommandStr.Length; i++)
                                {
                                    if (newPreCommandStr[i].Trim() != "")
                                    {
                                        // The lookup is done twice, once to test and once to
                                        // append. Because it only reads dic, both calls give the
                                        // same text. A recorded echo that is itself empty also
                                        // counts as missing.
                                        if (RazorPreCommandStrForText(newPreCommandStr[i].Trim(), dic, true) == "")
                                        {
                                            return "command error";
                                        }
                                        preCommandStr += RazorPreCommandStrForText(newPreCommandStr[i].Trim(), dic, true) + "$$$$";
                                    }
                                    else
                                    {
                                        preCommandStr += "$$$$";
                                    }
                                }
                                //去掉最后的"$$$$"
                                preCommandStr = preCommandStr.Substring(0, preCommandStr.Length - "$$$$".Length);
                            }
                            else
                            {
                                throw new Exception("解析preConditionExt.txt文件出错");
                            }
                        }
                        else
                        {
                            // For a single command, an empty lookup returns "command error"
                            // immediately, and any variables gathered so far are dropped.
                            if (RazorPreCommandStrForText(cmdStr, dic, true) == "")
                            {
                                return "command error";
                            }
                            preCommandStr += RazorPreCommandStrForText(cmdStr, dic, true);
                        }
                    }

                    Lgr.Info(String.Format("参数名称{0}****", inputParams));
                    String[] arrayParams = inputParams.Split(',');
                    String[] argsPara = new String[arrayParams.Length];
                    if (inputParams != "")
                    {
                        for (int ap = 0; ap < arrayParams.Length; ap++)
                        {
                            if (kvDic.ContainsKey(arrayParams[ap].Trim()))
                            {
                                argsPara[ap] = kvDic[arrayParams[ap].Trim()];
                            }
                            else if (arrayParams[ap].Trim().Equals("echo", StringComparison.OrdinalIgnoreCase))
                            {
                                argsPara[ap] = preCommandStr;
                            }
                            else
                            {
                                throw new Exception("解析preConditionExt.txt文件出错");
                            }
                        }
                    }
                    else
                    {
                        argsPara[0] = "";
                    }
                    Lgr.Info(String.Format("方法名称{0}****", methodName));
                    //采用传入多个参数方式参数
                    if (methodName != "")
                    {
                        pythonReturnResult = d.callPython(methodName, argsPara);
                        Lgr.Info(String.Format("python交互结果{0}****", pythonReturnResult));
                    }
                    else
                    {
                        pythonReturnResult = "";
                    }
                    // As in the live Ext variant, only a "false" prefix stops the run.
                    if ("false".Equals(pythonReturnResult.Split(':')[0], StringComparison.OrdinalIgnoreCase))
                    {
                        Lgr.Info(String.Format("返回结果{0}****", pythonReturnResult));
                        return pythonReturnResult;
                    }
                    else
                    {

                        if (resultParams != "")
                        {
                            var resultParamArr = resultParams.Split(',');
                            for (int rp = 0; rp < resultParamArr.Length; rp++)
                            {
                                if (Regex.IsMatch(pythonReturnResult, resultParamArr[rp].Trim() + @"\s*=\s*\*\*\*\*(?<returnValueParam>.*?)\s*\*\*\*\*", RegexOptions.Singleline))
                                {
                                    kvDic.Add(resultParamArr[rp].Trim(), Regex.Match(pythonReturnResult, resultParamArr[rp].Trim() + @"\s*=\s*\*\*\*\*(?<returnValueParam>.*?)\s*\*\*\*\*", RegexOptions.Singleline).Groups["returnValueParam"].Value);
                                }
                                else
                                {
                                    throw new Exception("解析preConditionExt.py文件出错");
                                }
                            }

                        }
                    }
                }
                Lgr.Info(String.Format("返回结果{0}****", pythonReturnResult));
                return pythonReturnResult;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
                throw ;
            }
        }

        private string RazorPreCommandStrForText(string preCommandStrPara, Dictionary<string, string> dic, bool isExtention = false)
        {
            string finalEchoInfo = string.Empty;
            string tmpPreCommandStr = string.Empty;
            List<string> valuekvps = new List<string>();
            try
            {
                //判断commandPara的组成是否是testtype:[xxx]
                if (isExtention)
                {
                    if (preCommandStrPara.Contains("_view"))
                    {
                        Match m = Regex.Match(preCommandStrPara, @"(?<viewType>_view\s+\w+)\s+(?<cmd>.*)");
                        tmpPreCommandStr = m.Groups["cmd"].Value.Trim();
                        string viewType = m.Groups["viewType"].Value.Trim();
                    }
                    else
                    {
                        tmpPreCommandStr = preCommandStrPara;
                    }

                }
                else
                {
                    //判断是否存在| {
                    //为了兼容以前定义的命令格式
                    if (preCommandStrPara.Contains("| {"))
                    {
                        preCommandStrPara = preCommandStrPara.Replace("| {", ": {");
                        valuekvps = preCommandStrPara.Split(':').ToList();
                        if (valuekvps.Count == 2)
                        {
                            string viewType = valuekvps[0].Trim();
                            tmpPreCommandStr = valuekvps[1].Replace("{", "").Replace("}", "").Trim();

                        }
                    }
                    else
                    {
                        tmpPreCommandStr = preCommandStrPara;
                    }
                }
                // This parses ranges the same way as RazorPreCommandStr, so both bounds are 0 when
                // no @valueScope prefix is present.
                Regex regEx = new Regex(@"^@valueScope\s*\=\s*s*\[(\d+),\s*(\d+)\](.+)$", RegexOptions.IgnoreCase);
                Match match = regEx.Match(tmpPreCommandStr);
                int minNum = 0;
                int maxNum = 0;
                string dynamicCommand = String.Empty;
                if (match.Success)
                {
                    GroupCollection groups = match.Groups;
                    minNum = Convert.ToInt32(groups[1].Value.Trim());
                    maxNum = Convert.ToInt32(groups[2].Value.Trim());
                    dynamicCommand = groups[3].Value.Trim();
                }
                else
                {
                    dynamicCommand = tmpPreCommandStr;
                }
                // Keys are trimmed and compared with the exact command text, and the first match
                // wins. For example, the key " display version " matches "display version". No
                // match leaves the result empty.
                foreach (string key in dic.Keys)
                {
                    if (!dynamicCommand.Contains("@value") && key.Trim() == dynamicCommand)
                    {
                        finalEchoInfo = dic[key];
                        break;
                    }
                }
                // In a range, an expanded command with no recorded echo is skipped instead of
                // producing an empty line. So "[1,3]" with only slot 2 recorded returns just that
                // echo plus a line break, and a range with no recorded echoes returns "".
                if (dynamicCommand.Contains("@value"))
                {
                    StringBuilder sb = new StringBuilder();
                    // The number is appended to the end of the text with "@value" removed, as in
                    // GetEchoInfoForCommandStr, so recorded keys must use that same form.
                    string tmpDynamicCmd = dynamicCommand.Replace("@value", "");
                    for (int i = minNum; i <= maxNum; i++)
                    {
                        string rangeCmd = (tmpDynamicCmd + i.ToString()).Trim();
                        foreach (string key in dic.Keys)
                        {
                            if (key.Trim() == rangeCmd)
                            {
                                sb.AppendLine(dic[key]);
                                break;
                            }
                        }
                    }
                    finalEchoInfo = sb.ToString();
                }
                return finalEchoInfo;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.ToString());
                throw ;
            }
        }
    }
}
