/*
 * Expands a list of command-template lines into concrete CommandItem objects by replacing @@key@@
 * placeholders with every value supplied for that key. Plain lines go straight to
 * extendedOneGatherCmd, which forms the cross product of all placeholder values on that line and
 * parses each result. Lines between a SUB_SYSTEM header and an END_SUB_SYSTEM line are buffered,
 * and the header's keys produce a list of value combinations. The whole block is then replayed
 * once per combination, with its first line filled in from that combination. replaceFirstKey does
 * each single substitution and collectGatherList appends results, so output order follows input
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Evlelia.TroubleShooting.Model.GatherCommand;
using Evlelia.TroubleShooting.Service.Interface;
using Evlelia.TroubleShooting.Model.preContidion;
using Evlelia.TroubleShooting.Util;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Model.LocalResource;
using Evlelia.TroubleShooting.Model;

namespace Evlelia.TroubleShooting.Service
{
    public class CmdExtendService : ICmdExtendService
    {

        /// <summary>
        /// The logger is keyed to the interface type, so entries appear under ICmdExtendService.
        /// </summary>
        private static readonly log4net.ILog Lgr = log4net.LogManager.GetLogger(typeof(ICmdExtendService));

        /// <summary>
        /// Walks the template lines once and keeps block state in isSubSys, subMacroKeyTag and
        /// subSysCmd; this state is reset after each END_SUB_SYSTEM so later blocks start clean.
        /// </summary>
        public List<CommandItem> getGatherCmdList(List<TransferInfo> preConditionInfolist, List<string> preCmdExtendList)
        {
            try
            {
                List<CommandItem> tmpGatherList = new List<CommandItem>();            //最后采集脚本命令
                List<string> subSysCmd = new List<string>();          //subSys命令块中的命令

                // tmplist holds the value combinations built so far for the current header, one
                // dictionary per combination; swaplist is scratch space for the next round of the
                // cross product.
                List<Dictionary<string, string>> tmplist = new List<Dictionary<string, string>>();
                List<Dictionary<string, string>> swaplist = new List<Dictionary<string, string>>();
                //子系统 变量 可能有相同的key 所以必须List
                bool isSubSys = false;
                string subMacroKeyTag = "";
                //subSystem 
                Regex reg;
                foreach (string cmdStr in preCmdExtendList)
                {
                    // The header line itself is never emitted as a command; it is kept only as the
                    // source of the block's keys.
                    if (cmdStr.ToUpper().StartsWith("SUB_SYSTEM"))
                    {
                        if (!cmdStr.Contains("@@"))
                        {
                            EvleliaExceptionThrowHelper.Throw(EvleliaTroubleShootingErrorCode.SUBSYSTEM_NO_DYNAMICKEY);
                        }
                        isSubSys = true;
                        subMacroKeyTag = cmdStr;
                        continue;

                    }
                    else if (cmdStr.ToUpper().StartsWith("END_SUB_SYSTEM"))
                    {
                        isSubSys = false;

                        // A block is accepted only if a header was seen, the block has at least
                        // one line, and its first line starts with SUBSYS_COMMAND and carries
                        // placeholders, because only that first line is filled from the header's
                        // combinations.
                        if(subMacroKeyTag.Equals("") || subSysCmd.Count == 0 || !subSysCmd[0].Contains("@@") || !subSysCmd[0].ToUpper().StartsWith("SUBSYS_COMMAND"))
                        {
                            EvleliaExceptionThrowHelper.Throw(EvleliaTroubleShootingErrorCode.SUBSYSTEM_COMMAND_ERROR);
                        }
                        else
                        {
                            // Non-greedy, so '@@a@@ @@b@@' yields the two keys a and b rather than
                            // one key spanning both.
                            reg = new Regex("@@(.*?)@@", RegexOptions.IgnoreCase);

                            MatchCollection mc = reg.Matches(subMacroKeyTag);

                            if (mc.Count > 0)
                            {
                                foreach (Match ma in mc)
                                {
                                    string key = ma.Groups[1].ToString();
                                    int i;
                                    for (i = 0; i < preConditionInfolist.Count; i++)
                                    {
                                        // Keys match keyName case-insensitively, but the later
                                        // substitution looks for the placeholder spelled exactly
                                        // as in the header.
                                        if (preConditionInfolist[i].keyName.ToUpper().Equals(key.ToUpper()))

                                        {

                                            foreach (string value in preConditionInfolist[i].valueList)
                                            {
                                                // Cross product step. For header keys slot with
                                                // values 1,2 and port with values a,b: after slot,
                                                // tmplist is {slot=1},{slot=2}; the port round
                                                // copies each dictionary once per value, giving
                                                // (1,a),(2,a),(1,b),(2,b) in that order.
                                                if (tmplist.Count == 0)
                                                {
                                                    Dictionary<string, string> dic = new Dictionary<string, string>();
                                                    dic.Add(key, value);
                                                    swaplist.Add(dic);
                                                }
                                                else
                                                {
                                                    foreach (Dictionary<string, string> el in tmplist)
                                                    {
                                                        Dictionary<string, string> newDic = new Dictionary<string, string>();
                                                        for (int j = 0; j < el.Count; j++)
                                                        {
                                                            KeyValuePair<string, string> tKv = el.ElementAt(j);
                                                            newDic.Add(tKv.Key, tKv.Value);
                                                        }
                                                        newDic.Add(key, value);
                                                        swaplist.Add(newDic);
                                                    }
                                                }


                                            }

                                            // The new round replaces the old one, and swaplist is
                                            // emptied so the next key starts from empty scratch
                                            // space.
                                            tmplist.RemoveRange(0, tmplist.Count);
                                            foreach (Dictionary<string, string> el in swaplist)
                                            {
                                                tmplist.Add(el);
                                            }
                                            swaplist.RemoveRange(0, swaplist.Count);
                                            break;
                                        }

                                    }
                                    // The loop ran to the end without a break, so no TransferInfo
                                    // has this key.
                                    if (i >= preConditionInfolist.Count)
                                    {
                                        EvleliaExceptionThrowHelper.Throw(EvleliaTroubleShootingErrorCode.SUBSYSTEM_NO_DYNAMICKEYVALUE);
                                    }
                                }

                                //生成所有命令
                                foreach (Dictionary<string, string> el in tmplist)
                                {
                                    for (int i = 0; i < subSysCmd.Count; i++)
                                    {
                                        string tmpSubSysCmd = subSysCmd[i];
                                        if (i == 0)
                                        {
                                            foreach (KeyValuePair<string, string> pair in el)
                                            {
                                                tmpSubSysCmd = replaceFirstKey(tmpSubSysCmd, pair.Key, pair.Value);
                                            }

                                            if (tmpSubSysCmd.Contains("@@"))
                                            {
                                                EvleliaExceptionThrowHelper.Throw(EvleliaTroubleShootingErrorCode.SUBSYSTEM_COMMAND_DYNAMICKEYMORE);
                                            }
                                        }
                                        collectGatherList(tmpGatherList, extendedOneGatherCmd(preConditionInfolist, tmpSubSysCmd));
                                    }
                                }
                            }
                            else
                            {
                                EvleliaExceptionThrowHelper.Throw(EvleliaTroubleShootingErrorCode.SUB_SYSTEM_STR_MUST_DYNAMICKEY);
                            }
                            // Clears the block state so the next SUB_SYSTEM header starts with no
                            // buffered lines or combinations.
                            subSysCmd.Clear();
                            subMacroKeyTag = "";
                            tmplist.Clear();
                        }
                        continue;
                    }
                    else if (isSubSys) //subsystem命令块
                    {
                        subSysCmd.Add(cmdStr);
                        continue;
                    }


                    collectGatherList(tmpGatherList, extendedOneGatherCmd(preConditionInfolist, cmdStr));
                }

                // Lines are still buffered, meaning a block was opened and never closed with
                // END_SUB_SYSTEM.
                if (subSysCmd.Count > 0 )
                {
                    EvleliaExceptionThrowHelper.Throw(EvleliaTroubleShootingErrorCode.SUBSYSCMD_NOT_END_SUB_SYSTEM);
                }


                return tmpGatherList;
            }
            catch (EvleliaException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {


                // Other errors are logged and re-raised as 200010031. One example is the same key
                // appearing twice in a header, which makes Dictionary.Add throw. EvleliaExceptions
                // pass through unchanged.
                Lgr.Error(ex.ToString());
                EvleliaExceptionThrowHelper.Throw(EvleliaTroubleShootingErrorCode.EXTEND_GATHERCMD_FAILED);
                return null;
            }


        }

        /// <summary>
        /// 扩展一条命令
        /// </summary>
        /// <param name="preConditionInfolist"></param>
        /// <param name="cmdStr"></param>
        /// <returns></returns>
        private List<CommandItem> extendedOneGatherCmd(List<TransferInfo> preConditionInfolist, String cmdStr)
        {
            try
            {
                List<CommandItem> tmpList = new List<CommandItem>();
                CommandUtil cmdUtilObj = new CommandUtil();

                // variants starts with the raw line and, after each key, holds every partly filled
                // variant; nextVariants is scratch space for the next round.
                List<string> variants = new List<string>();
                variants.Add(cmdStr);
                List<string> nextVariants = new List<string>();

                Regex reg = new Regex("@@(.*?)@@", RegexOptions.IgnoreCase);

                MatchCollection mc = reg.Matches(cmdStr);
                if (mc.Count > 0)
                {
                    // Matches are taken from the original line in order, and each key fills the
                    // first placeholder still present, so a repeated key fills successive
                    // occurrences. Example: 'display @@if@@ @@vlan@@' with if = g1,g2 and vlan =
                    // 10 gives 'display g1 10' and 'display g2 10'.
                    foreach (Match ma in mc)
                    {
                        string key = ma.Groups[1].ToString();
                        int i;
                        for (i = 0; i < preConditionInfolist.Count; i++)
                        {
                            if (preConditionInfolist[i].keyName.ToUpper().Equals(key.ToUpper()))
                            {
                                //根据条件替换cmd,得到的所有替换后list
                                foreach (string el in variants)
                                {
                                    // An empty value list leaves nextVariants empty, so the line then
                                    // expands to no commands at all.
                                    foreach (string value in preConditionInfolist[i].valueList)
                                    {
                                        nextVariants.Add(replaceFirstKey(el, key, value));
                                    }
                                }


                                variants.RemoveRange(0, variants.Count);
                                foreach (string el in nextVariants)
                                {
                                    variants.Add(el);
                                }
                                nextVariants.RemoveRange(0, nextVariants.Count);
                                break;
                            }

                        }
                        if (i >= preConditionInfolist.Count)
                        {
                            EvleliaExceptionThrowHelper.Throw(EvleliaTroubleShootingErrorCode.GATHER_COMMAND_DYNAMICKEY_NO_VALUE);
                        }

                    }

                    foreach (string cmdElement in variants)
                    {
                        // Each expanded string must parse into a CommandItem; a null result is
                        // logged with the offending text and ends the expansion with 200010060.
                        CommandItem cItem = cmdUtilObj.parseCommandItem(cmdElement);
                        if (cItem == null)
                        {
                            Lgr.Error(string.Format(LocalMessageManager.Instance.GetMessage(EvleliaTroubleShootingErrorCode.PARSE_COMMANDSTR_FAILED), cmdElement));
                            EvleliaExceptionThrowHelper.Throw(EvleliaTroubleShootingErrorCode.PARSE_GATHER_CMD_ERROR);
                        }
                        else
                        {
                            tmpList.Add(cItem);
                        }
                    }
                }
                else
                {
                    // A line without placeholders is parsed as it stands and gives a one-item
                    // list.
                    CommandItem cItem = cmdUtilObj.parseCommandItem(cmdStr);
                    if (cItem == null)
                    {
                        Lgr.Error(string.Format(LocalMessageManager.Instance.GetMessage(EvleliaTroubleShootingErrorCode.PARSE_COMMANDSTR_FAILED), cmdStr));
                        EvleliaExceptionThrowHelper.Throw(EvleliaTroubleShootingErrorCode.PARSE_GATHER_CMD_ERROR);
                    }
                    else
                    {
                        tmpList.Add(cItem);
                    }

                }

                return tmpList;
            }
            catch (EvleliaException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {

                // Unexpected errors are logged together with the source line and re-raised as
                // 200010061.
                Lgr.Error(ex.ToString());
                Lgr.Error(string.Format(LocalMessageManager.Instance.GetMessage(EvleliaTroubleShootingErrorCode.EXTEND_GATHERONECMD_FAILED), cmdStr));
                EvleliaExceptionThrowHelper.Throw(EvleliaTroubleShootingErrorCode.EXTEND_GATHERONECMD_ERROR);
                return null;
            }

        }

        /// <summary>
        /// 替换一个命令当中的第一个符合条件的key
        /// </summary>
        /// <param name="cmdStr"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        private string replaceFirstKey(string cmdStr, string key, string keyValue)
        {
            // The search is case-sensitive and finds the first occurrence. Example: 'ping
            // @@host@@' with key host and value r1 gives index 5; removing 4+4=8 characters and
            // inserting r1 yields 'ping r1'.
            int index = cmdStr.IndexOf("@@" + key + "@@");
            if (index == -1)
            {
                EvleliaExceptionThrowHelper.Throw(EvleliaTroubleShootingErrorCode.SUBSYSTEM_COMMAND_DYNAMICKEYLESS);

            }
            // The 4 extra characters are the two @@ delimiters around the key.
            string newStr = cmdStr.Remove(index, key.Length + 4);

            newStr = newStr.Insert(index, keyValue);

            return newStr;
        }

        private void collectGatherList(List<CommandItem> bigList, List<CommandItem> smallList)
        {
            // Appends in order, so the final list keeps the expansion order.
            foreach (CommandItem el in smallList)
            {
                bigList.Add(el);
            }
        }
    }
}
