/*
 * Expands command templates into parsed CommandItem lists by replacing each @@key@@ placeholder
 * with every value of the TransferInfo whose keyName matches the key, ignoring case.
 * getGatherCmdList walks the template lines. Lines between a SUB_SYSTEM title and END_SUB_SYSTEM
 * are buffered. The title's keys are crossed into every value combination, and each combination
 * fills the block's first line before the whole block is replayed. Every line, inside a block or
 * not, then goes through extendedOneGatherCmd, which builds the cross product for that line with
 * replaceFirstKey and parses each result through CommandUtil. Exceptions that are not
 * EvleliaException are logged and rethrown as Evlelia error codes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Evlelia.Common.Model.CustomException;
using Evlelia.Maintenance.Model.GatherCommand;
using Evlelia.Maintenance.Model.preContidion;
using Evlelia.Maintenance.Service.Interface;
using Evlelia.Maintenance.Util;
using log4net;
using Evlelia.Maintenance.Model;

namespace Evlelia.Maintenance.Service
{
    /// <summary>
    /// Has no instance fields, only the static logger; all block state lives in locals of
    /// getGatherCmdList.
    /// </summary>
    class CmdExtendService : ICmdExtendService
    {
        /// <summary>
        /// 获取数采所对应的命令列表
        /// </summary>
        /// <param name="preConditionInfolist">数采对应的变量</param>
        /// <param name="preCmdExtendList">数采对应的命令模板</param>
        /// <returns></returns>
        public List<CommandItem> getGatherCmdList(List<TransferInfo> preConditionInfolist, List<string> preCmdExtendList)
        {
            try
            {
                List<CommandItem> gatherCmdList = new List<CommandItem>();
                //子系统模板List
                List<string> subSysTempList = new List<string>();
                //按照量程将数据存储，以一组数据作为被包含的数据
                List<Dictionary<string, string>> variableValues = new List<Dictionary<string, string>>();
                // Scratch list for the next round of combinations; it is filled from
                // variableValues and then swapped back into it for each key.
                List<Dictionary<string, string>> subVariableValues = new List<Dictionary<string, string>>();
                //标识是否为子系统模板内
                bool isContainSub = false;
                // The title line of the open block; it is reset to empty once the block is closed.
                string subSysTitle = "";
                foreach (var str in preCmdExtendList)
                {
                    // END_SUB_SYSTEM does not start with SUB_SYSTEM, so the two markers never
                    // collide. A second SUB_SYSTEM line before the end marker replaces the title
                    // but keeps the lines already buffered.
                    if (str.StartsWith("SUB_SYSTEM"))
                    {
                        isContainSub = true;
                        subSysTitle = str;
                        continue;
                    }
                    if (str.StartsWith("END_SUB_SYSTEM"))
                    {
                        isContainSub = false;
                        // A block is accepted only if it has a title and at least one line, and
                        // its first line starts with SUBSYS_COMMAND (case-insensitive) and
                        // contains a placeholder.
                        if (subSysTitle.Equals("") || subSysTempList.Count == 0 || !subSysTempList[0].Contains("@@")
                            || (!subSysTempList[0].ToUpper().StartsWith("SUBSYS_COMMAND")))
                        {
                            EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.SUBSYSTEM_COMMAND_ERROR);
                            continue;
                        }
                        //截取2个@@之间的关键字
                        Regex regex = new Regex("@@(.*?)@@", RegexOptions.IgnoreCase);
                        // Keys are taken from the title line, not from the block lines, and in the
                        // order they appear there.
                        MatchCollection matches = regex.Matches(subSysTitle);
                        if (matches.Count > 0)
                        {
                            foreach (Match match in matches)
                            {
                                String matchStr = match.Groups[1].ToString();
                                foreach (TransferInfo variable in preConditionInfolist)
                                {
                                    // Keys with no matching TransferInfo are skipped silently. The
                                    // dictionary stores the key as spelled in the title.
                                    if (variable.keyName.ToUpper().Equals(matchStr.ToUpper()))
                                    {
                                        //循环当前所示量程的值
                                        foreach (var preConditionValue in variable.valueList)
                                        {
                                            // Builds the cross product one key at a time. For
                                            // title keys A=[a1,a2] and B=[b1,b2], the first key
                                            // gives [{A:a1},{A:a2}]. The second key then gives
                                            // [{A:a1,B:b1},{A:a2,B:b1},{A:a1,B:b2},{A:a2,B:b2}]. A
                                            // key repeated in the title makes Add throw, which
                                            // ends as EXTEND_GATHERCMD_FAILED.
                                            if (variableValues.Count == 0)
                                            {
                                                Dictionary<string, string> variableValue = new Dictionary<string, string>();
                                                variableValue.Add(matchStr, preConditionValue);
                                                subVariableValues.Add(variableValue);
                                                continue;
                                            }
                                            foreach (var variableValueOld in variableValues)
                                            {
                                                Dictionary<string, string> variableValueNew = new Dictionary<string, string>(variableValueOld);
                                                variableValueNew.Add(matchStr, preConditionValue);
                                                subVariableValues.Add(variableValueNew);
                                            }

                                        }
                                        // Swaps the new combinations in, so the next key
                                        // multiplies against them.
                                        variableValues.RemoveRange(0, variableValues.Count);
                                        foreach (var item in subVariableValues)
                                        {
                                            variableValues.Add(item);
                                        }
                                        subVariableValues.RemoveRange(0, subVariableValues.Count);
                                        // Only the first TransferInfo with a matching name is
                                        // used.
                                        break;
                                    }
                                }
                            }
                            foreach (var variableValue in variableValues)
                            {
                                for (int i = 0; i < subSysTempList.Count; i++)
                                {
                                    // Only the first line of the block is filled from the
                                    // combination. The other lines are passed on unchanged and
                                    // expanded over all values of their own keys.
                                    string cmdStrNew = subSysTempList[i];
                                    //第一条命令为"[]..." 单独处理
                                    if (i == 0)
                                    {
                                        foreach (var item in variableValue)
                                        {
                                            // The first line must contain each matched title key
                                            // as @@key@@ with exactly the title's casing, or
                                            // replaceFirstKey fails and the call ends as
                                            // EXTEND_GATHERCMD_FAILED.
                                            cmdStrNew = replaceFirstKey(cmdStrNew, item.Key, item.Value);
                                        }
                                    }
                                    // Placeholders still left in the line after this substitution
                                    // are expanded here as well.
                                    collectGatherList(gatherCmdList, extendedOneGatherCmd(preConditionInfolist, cmdStrNew));
                                }
                            }
                        }
                        else
                        {
                            //子系统模板命令格式不正确
                            EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.SUB_SYSTEM_STR_MUST_DYNAMICKEY);
                        }
                        // Clears the block state so the next SUB_SYSTEM block starts from an empty
                        // combination set.
                        subSysTempList.Clear();
                        variableValues.Clear();
                        subSysTitle = "";

                        continue;
                    }
                    // Lines inside an open block are held back until END_SUB_SYSTEM.
                    if (isContainSub)
                    {
                        subSysTempList.Add(str);
                        continue;
                    }
                    // Lines outside any block are expanded and appended at once, keeping template
                    // order.
                    collectGatherList(gatherCmdList, extendedOneGatherCmd(preConditionInfolist, str));
                }
                return gatherCmdList;
            }
            catch (EvleliaException)
            {
                // Rethrown as is, so specific error codes from the helpers reach the caller.
                throw;
            }
            catch (Exception e)
            {
                // Any other failure, such as a missing placeholder in replaceFirstKey, is logged
                // in full and reported as the generic expansion error.
                lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.EXTEND_GATHERCMD_FAILED);
                return null;
            }
        }

        /// <summary>
        /// 通过预置条件扩展单条命令为多条命令
        /// </summary>
        /// <param name="preConditionInfolist">预置条件</param>
        /// <param name="cmdStr">命令</param>
        /// <returns></returns>
        private List<CommandItem> extendedOneGatherCmd(List<TransferInfo> preConditionInfolist, string cmdStr)
        {
            try
            {
                List<CommandItem> gatherCmdList = new List<CommandItem>();
                CommandUtil commandUtil = new CommandUtil();
                List<string> gatherCmdStrList = new List<string>();
                gatherCmdStrList.Add(cmdStr);
                List<string> gatherCmdStrListNew = new List<string>();
                //截取2个@@之间的关键字
                Regex regex = new Regex("@@(.*?)@@", RegexOptions.IgnoreCase);
                // Each occurrence of a placeholder is a separate match, so the same key written
                // twice is expanded twice.
                MatchCollection matches = regex.Matches(cmdStr);
                if (matches.Count > 0)
                {
                    foreach (Match match in matches)
                    {
                        String matchStr = match.Groups[1].ToString();
                        foreach (TransferInfo variable in preConditionInfolist)
                        {
                            // An unmatched key leaves its @@key@@ text in the command, which is
                            // then handed to the parser as is.
                            if (variable.keyName.ToUpper().Equals(matchStr.ToUpper()))
                            {
                                //循环之前所有的命令
                                foreach (string gatherCmdStr in gatherCmdStrList)
                                {
                                    //循环当前所示量程的值
                                    foreach (var preConditionValue in variable.valueList)
                                    {
                                        // Replaces only the first remaining occurrence in each
                                        // command. For "read @@A@@ @@B@@" with A=[1,2] and
                                        // B=[x,y], the result is "read 1 x", "read 1 y", "read 2
                                        // x", "read 2 y". For "@@A@@ @@A@@" with A=[1,2], all four
                                        // pairs appear, including the mixed ones.
                                        gatherCmdStrListNew.Add(replaceFirstKey(gatherCmdStr, matchStr, preConditionValue));
                                    }
                                }
                                // Replaces the working set with the expanded commands, so the next
                                // key multiplies against them.
                                gatherCmdStrList.RemoveRange(0, gatherCmdStrList.Count);
                                foreach (var str in gatherCmdStrListNew)
                                {
                                    gatherCmdStrList.Add(str);
                                }
                                gatherCmdStrListNew.RemoveRange(0, gatherCmdStrListNew.Count);
                                break;
                            }
                        }
                    }
                    foreach (string gatherCmdStr in gatherCmdStrList)
                    {
                        // Every expanded string must parse; a null result raises
                        // PARSE_PRECONDITION_COMMAND_FAILED.
                        CommandItem cmdItem = commandUtil.parseCommandItem(gatherCmdStr);
                        if (cmdItem == null)
                        {
                            EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.PARSE_PRECONDITION_COMMAND_FAILED);
                            continue;
                        }
                        gatherCmdList.Add(cmdItem);
                    }
                    return gatherCmdList;
                }
                // With no placeholders, the line is parsed once as a single command.
                CommandItem commandItem = commandUtil.parseCommandItem(cmdStr);
                if (commandItem == null)
                {
                    EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.PARSE_PRECONDITION_COMMAND_FAILED);
                    return gatherCmdList;
                }
                gatherCmdList.Add(commandItem);
                return gatherCmdList;
            }
            catch (EvleliaException)
            {
                throw;
            }
            catch (Exception e)
            {
                lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.EXTEND_GATHERONECMD_FAILED);
                return null;
            }
        }

        /// <summary>
        /// 替换掉第一个预置条件关键字
        /// </summary>
        /// <param name="cmdStr"></param>
        /// <param name="key"></param>
        /// <param name="keyValue"></param>
        /// <returns></returns>
        private string replaceFirstKey(string cmdStr, string key, string keyValue)
        {
            // The search is case-sensitive. If the exact @@key@@ is absent, IndexOf returns -1 and
            // Remove throws ArgumentOutOfRangeException, which the callers convert to their
            // failure codes.
            int strIndex = cmdStr.IndexOf("@@" + key + "@@");
            // Removes the key plus its four delimiter characters. For "get @@ch@@ x" with key "ch"
            // and value "3", index 4 and 6 removed characters give "get  x", and inserting "3" at
            // 4 gives "get 3 x".
            string decommissioning = cmdStr.Remove(strIndex, key.Length + 4);
            return decommissioning.Insert(strIndex, keyValue);
        }

        /// <summary>
        /// 将小命令集合添加到大命令集合
        /// </summary>
        /// <param name="bigList"></param>
        /// <param name="smallList"></param>
        private void collectGatherList(List<CommandItem> bigList, List<CommandItem> smallList)
        {
            // Appends in order, so the output keeps the expansion order.
            foreach (CommandItem cmdItem in smallList)
            {
                bigList.Add(cmdItem);
            }
        }

        /// <summary>
        /// One logger shared by all instances, named after the interface type rather than this
        /// class.
        /// </summary>
        private static readonly ILog lgr = log4net.LogManager.GetLogger(typeof(ICmdExtendService));
    }
}
