/*
 * Walks the pre-condition lines in order. For each non-blank line it may run a device command,
 * call a Python method with that echo or with earlier results, and store the method's result.
 * preConditionDic is shared with the caller and grows as lines run, so a line can only use names
 * set by lines above it. Returns "quickStop" after flagging cancellation; otherwise it returns the
 * last command-list name any method returned, or an empty string when none did.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using Evlelia.Common.Utils.Communication;
using Evlelia.Maintenance.InitPythonRuntime;
using Evlelia.Maintenance.Model;
using List = IronPython.Runtime.PythonList;

namespace Evlelia.Maintenance.Service
{
    /// <summary>
    /// Quick collection's pre-condition step: runs the [exec_begin]..[exec_end] lines of the
    /// collection's preCondition.txt in the format the bulletin pre-conditions use
    /// (PreContionService.HandlePreConditionExt): "Command (cmd) : echo", "Method name(params)",
    /// "ReturnValue(names)". A method's list result is kept under its return names ("@@x@@"/"##x##",
    /// read by GetCollectionCmdInfo to expand CommandList.txt); a text result naming a command list
    /// ("CmdListN") chooses the section of CommandList.txt that is collected.
    /// </summary>
    public partial class QuickCollectionService
    {
        private string HandlePreConditon(InitRuntime initRuntime, string preConditionTxtPath, NewDeviceCommunication dc,
            Dictionary<string, List> preConditionDic, BackgroundWorker currentWorker, DoWorkEventArgs eventArgs)
        {
            dynamic d = initRuntime.GetDPython();
            string cmdList = string.Empty;
            Lgr.Info(string.Format("开始分析{0}文件", preConditionTxtPath));
            string content = InitScripts.instance.getFileContent(preConditionTxtPath);
            // Singleline lets the group span line breaks, and the greedy group runs from the first
            // [exec_begin] to the last [exec_end]; without both markers the group is empty and
            // nothing runs.
            string exec = Regex.Match(content, @"\[exec_begin\](.*)\[exec_end\]", RegexOptions.Singleline).Groups[1].Value;
            // Dot does not match a newline, so each match is one line, possibly ending in \r;
            // blank lines are skipped before the cancellation check.
            foreach (Match m in Regex.Matches(exec, ".+"))
            {
                if (m.Value.Trim() == "")
                {
                    continue;
                }
                if (currentWorker.CancellationPending)
                {
                    eventArgs.Cancel = true;
                    return "quickStop";
                }
                string cmdStr = Regex.Match(m.Value, @"Command\s+(?<cmd>.*)\)\s*:\s*echo").Groups["cmd"].Value.Trim();
                // Each line may carry any of the four parts, and each is found independently. For
                // example, "Method parse(echo) ReturnValue(@@ports@@)" gives methodName "parse",
                // inputParams "echo" and resultParams "@@ports@@".
                string methodName = Regex.Match(m.Value, @"Method\s+(?<methodName>\w+)\s*\(").Groups["methodName"].Value.Trim();
                string inputParams = Regex.Match(m.Value, @"Method\s+(?<methodName>\w+)\s*\((?<inputParams>.*?)\)").Groups["inputParams"].Value.Trim();
                string resultParams = Regex.Match(m.Value, @"ReturnValue\s*\((?<returnValueParams>.*)\)").Groups["returnValueParams"].Value.Trim();

                string echo = string.Empty;
                if (cmdStr != "")
                {
                    // Only the first @@..@@ or ##..## token in the command is expanded, and it
                    // must have been stored by an earlier line or parsing fails.
                    Match variable = Regex.Match(cmdStr, @"(@@.*@@|##.*##)");
                    if (variable.Success)
                    {
                        if (!preConditionDic.ContainsKey(variable.Value))
                        {
                            throw new Exception("解析preCondition.txt文件出错");
                        }
                        // One command is run per stored value, with the token replaced by that
                        // value, and the echoes are joined with "$$$$"; a two-element list yields
                        // two commands and one joined echo.
                        echo = string.Join("$$$$", preConditionDic[variable.Value].Select(v => RazorPreCommandStr(dc, cmdStr.Replace(variable.Value, v.ToString().Trim()), true)));
                    }
                    else
                    {
                        echo = RazorPreCommandStr(dc, cmdStr, true);
                    }
                }
                // A line without a method only runs its command, and its echo is not kept for
                // later lines.
                if (methodName == "")
                {
                    continue;
                }
                // No parameters still passes one empty string. "echo", in any letter case, passes
                // this line's echo, and any other name must already be in preConditionDic or
                // parsing fails.
                object[] args = inputParams == "" ? new object[] { "" } : inputParams.Split(',').Select(p => p.Trim())
                    .Select(p => p.Equals("echo", StringComparison.OrdinalIgnoreCase) ? echo
                        : preConditionDic.ContainsKey(p) ? (object)preConditionDic[p] : throw new Exception("解析preCondition.txt文件出错")).ToArray();
                object result = d.callPython(methodName, args);
                Lgr.Info(string.Format("python交互结果{0}**** 调用方法{1}", result, methodName));
                List list = result as List;
                if (list != null)
                {
                    string[] names = resultParams.Split(',').Select(p => p.Trim()).Where(p => p != "").ToArray();
                    for (int i = 0; i < names.Length; i++)
                    {
                        // With one return name the whole list is stored under it. With several
                        // names, element i must itself be a list and goes to name i; e.g.
                        // ReturnValue(@@a@@, @@b@@) stores list[0] and list[1].
                        preConditionDic[names[i]] = names.Length == 1 ? list : (List)list[i];
                    }
                }
                else if (result != null && Regex.IsMatch(result.ToString().Trim(), @"^CmdList\d+$"))
                {
                    cmdList = result.ToString().Trim();
                }
            }
            return cmdList;
        }
    }
}
