/*
 * Turns script description text and XML annotation strings into display models for the maintenance
 * module. Two readers collect the non-comment lines of a description, one from a file on disk and
 * one through InitScripts, and join the kept lines without separators. GetTechAnnoContent and
 * GetAnalysisContent both pass the XML through RazorXmlString first. They then load it with
 * external resolution disabled and read the value attributes of the root's child elements.
 * GetAnalysisContent also merges loss records from a keyed dictionary into ChipInfo entries. The
 * methods share no state with one another, so they can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Evlelia.Maintenance.Model;
using System.Collections.ObjectModel;
using System.Windows;
using System.Xml;
using log4net;
using IronPython.Runtime.Operations;
using Evlelia.Maintenance.InitPythonRuntime;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Model.LocalResource;

namespace Evlelia.Maintenance.Util
{
    public class OperateScriptHelper
    {
        /// <summary>
        /// log4net logger that GetDescriptContentFromDll uses to record failures.
        /// </summary>
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(OperateScriptHelper));

        /// <summary>
        /// Created once when the class is first used and shared through this public static field.
        /// </summary>
        public static InitRuntime initRuntime = new InitRuntime();

        /// <summary>
        /// Returns an empty string for a blank path or a missing file. Otherwise it reads the file
        /// with the system's default ANSI encoding and drops every line that contains '#' anywhere,
        /// not only at its start. The remaining lines are joined with no separator: lines "a", "x #
        /// y", "b" give "ab".
        /// </summary>
        public static string GetContentFromDescriptText(string fileFullName)
        {
            string contentStr = string.Empty;
            if (string.IsNullOrWhiteSpace(fileFullName))
            {
                return contentStr;
            }
            FileInfo file = new FileInfo(fileFullName);
            if (!file.Exists)
            {
                return contentStr;
            }
            FileStream fileStream = new FileStream(fileFullName, FileMode.Open, FileAccess.Read);
            //根据编码格式把文件流读成字符
            StreamReader sr = new StreamReader(fileStream, Encoding.Default);
            sr.BaseStream.Seek(0, SeekOrigin.Begin);
            string descriptText = sr.ReadLine();
            while (descriptText != null)
            {
                if (!descriptText.Contains("#"))
                {
                    contentStr += descriptText;
                }
                descriptText = sr.ReadLine();
            }
            sr.Close();
            fileStream.Close();
            return contentStr;
        }


        /// <summary>
        /// Builds a ChipAnalysisContent from an annotation XML and a dictionary of
        /// '&amp;&amp;&amp;&amp;'-separated lists keyed by marker strings. Blank XML returns an
        /// empty result with an empty ChipInfos collection, and the dictionary is not read at all
        /// in that case. Malformed XML makes LoadXml throw, and the exception passes through to the
        /// caller unchanged.
        /// </summary>
        public static ChipAnalysisContent GetAnalysisContent(string techAnnoContentXml, Dictionary<string, string> dic)
        {
            try
            {
                List<String> cardInfos = new List<string>();
                List<String> slotInfos = new List<string>();
                List<String> chipInfos = new List<string>();
                ChipAnalysisContent chipAnalysisContent = new ChipAnalysisContent();
                chipAnalysisContent.ChipInfos = new ObservableCollection<ChipInfo>();
                List<String> lossInfo1 = new List<string>();
                String text = string.Empty;

                if (string.IsNullOrWhiteSpace(techAnnoContentXml))
                {
                    return chipAnalysisContent;
                }
                string xmlString = RazorXmlString(techAnnoContentXml);
                XmlDocument xmlDocument = new XmlDocument();
                // With no resolver, loading fetches no external resources such as DTDs or external
                // entities.
                xmlDocument.XmlResolver = null;
                xmlDocument.LoadXml(xmlString);
                XmlElement root = xmlDocument.DocumentElement;
                if (root == null)
                {
                    return null;
                }
                XmlNodeList nodeList = root.ChildNodes;
                // Only direct child elements carrying a value attribute count; text nodes,
                // comments and deeper elements are ignored.
                foreach (var item in nodeList)
                {
                    XmlElement element = item as XmlElement;
                    if (element != null && element.HasAttribute("value"))
                    {
                        text = element.GetAttribute("value");
                        lossInfo1.Add(text);
                    }
                }
                // LossReason is filled only when exactly one such value exists; zero or several
                // values leave it unassigned.
                if (lossInfo1.Count == 1)
                {
                    chipAnalysisContent.LossReason = lossInfo1[0];
                }

                // Keys other than the three markers handled below are ignored.
                foreach (string lossTypeKey in dic.Keys)
                {
                    switch (lossTypeKey)
                    {
                        case "@@SlotChasList@@":
                            string[] lossOnCardStrs = Regex.Split(dic[lossTypeKey], "&&&&");
                            if (lossOnCardStrs[0].Contains("/"))
                            {
                                foreach (string lossOnCardStr in lossOnCardStrs)
                                {
                                    if (string.IsNullOrEmpty(lossOnCardStr))
                                    {
                                        continue;
                                    }
                                    string[] strs = lossOnCardStr.Split('/');
                                    if (!cardInfos.Contains(strs[0]))
                                    {
                                        cardInfos.Add(strs[0]);
                                    }

                                    if (!slotInfos.Contains(strs[1]))
                                    {
                                        slotInfos.Add(strs[1]);
                                    }
                                }
                            }
                            else
                            {
                                foreach (string lossOnCardStr in lossOnCardStrs)
                                {
                                    if (!slotInfos.Contains(lossOnCardStr))
                                    {
                                        slotInfos.Add(lossOnCardStr);
                                    }
                                }
                            }
                            break;
                        case "@@ChipList@@":
                            string[] lossOnChipStrs = Regex.Split(dic[lossTypeKey], "&&&&");
                            foreach (string lossOnChipStr in lossOnChipStrs)
                            {
                                if (!chipInfos.Contains(lossOnChipStr))
                                {
                                    chipInfos.Add(lossOnChipStr);
                                }
                            }
                            break;
                        case "@@LossTypeAndInfName@@":
                            // Regex.Split treats '&&&&' and '%%' literally, since neither contains
                            // regex metacharacters. An empty value, or one that starts with the
                            // separator, makes the first entry empty. The continue then moves on
                            // to the next dictionary key and skips this one entirely.
                            string[] lossInfosStr = Regex.Split(dic[lossTypeKey], "&&&&");
                            if (string.IsNullOrEmpty(lossInfosStr[0]))
                            {
                                continue;
                            }
                            foreach (string lossInfoStr in lossInfosStr)
                            {
                                if (lossInfoStr != "")
                                {
                                    // Each entry must hold at least six '%%'-separated fields, in
                                    // the order loss type, port, interface, slot, chip and echo
                                    // value; fewer fields make the indexing throw. The string is
                                    // split again for each field read.
                                    string slotBoard = Regex.Split(lossInfoStr, "%%")[0];
                                    string portId = Regex.Split(lossInfoStr, "%%")[1];
                                    string interfaceNumber = Regex.Split(lossInfoStr, "%%")[2];
                                    string slotNumber = Regex.Split(lossInfoStr, "%%")[3];

                                    string chipId = Regex.Split(lossInfoStr, "%%")[4];
                                    string echoValue = Regex.Split(lossInfoStr, "%%")[5];
                                    ChipInfo chipMoudle = new ChipInfo();
                                    // A slot field like "2/3" is split Python-style into chassis
                                    // "2" and slot "3". Without a '/', ChassisNumber is not
                                    // assigned and the whole field becomes the slot.
                                    if (slotNumber.Contains("/"))
                                    {
                                        chipMoudle.ChassisNumber = StringOps.split(slotNumber, "/")[0].ToString();
                                        chipMoudle.SlotNumber = StringOps.split(slotNumber, "/")[1].ToString();
                                    }
                                    else
                                    {
                                        chipMoudle.SlotNumber = slotNumber;
                                    }
                                    chipMoudle.LossType = slotBoard;
                                    chipMoudle.PortId = portId;
                                    chipMoudle.InterfaceNumber = interfaceNumber;
                                    chipMoudle.ChipId = chipId;
                                    chipMoudle.EchoValue = echoValue;


                                    // Entries with equal chassis, slot, interface, chip and port
                                    // merge into one ChipInfo. Loss types are joined with a comma
                                    // and echo values with a newline, so loss types "A" then "B"
                                    // on the same chip give "A,B".
                                    if (chipAnalysisContent.ChipInfos.Count == 0)
                                    {
                                        chipAnalysisContent.ChipInfos.Add(chipMoudle);
                                    }
                                    else
                                    {
                                        // The loop runs at least once here because the collection
                                        // is non-empty. flag ends true only when a match breaks
                                        // out, since every non-matching item sets it false, so
                                        // false means no existing entry matched.
                                        bool flag = true;
                                        foreach (var item in chipAnalysisContent.ChipInfos)
                                        {


                                            if (item.ChassisNumber == chipMoudle.ChassisNumber && item.SlotNumber == chipMoudle.SlotNumber && item.InterfaceNumber == chipMoudle.InterfaceNumber && item.ChipId == chipMoudle.ChipId && item.PortId == chipMoudle.PortId)
                                            {

                                                item.LossType = item.LossType + "," + chipMoudle.LossType;
                                                item.EchoValue = item.EchoValue + "\n" + chipMoudle.EchoValue;
                                                flag = true;
                                                break;
                                            }
                                            else
                                            {
                                                flag = false;

                                            }


                                        }

                                        if (!flag)
                                        {
                                            chipAnalysisContent.ChipInfos.Add(chipMoudle);
                                        }
                                    }
                                }
                            }
                            break;
                    }
                }
                return chipAnalysisContent;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 获取描述文件的具体内容
        /// </summary>
        /// <param name="fileFullName"></param>
        /// <returns></returns>
        public static string GetDescriptContentFromDll(string fileFullName)
        {
            string contentStr = string.Empty;
            if (string.IsNullOrWhiteSpace(fileFullName))
            {
                return contentStr;
            }
            try
            {
                // Content comes from InitScripts.instance; this method does no file access itself.
                string result = InitScripts.instance.getFileContent(fileFullName);
                List<string> results = new List<string>();
                // Multi-line content is split on '\n', lines containing '#' are dropped, and the
                // rest are joined after a trailing '\r' is trimmed, so CRLF endings leave no stray
                // characters. Content without any '\n' is only trimmed and is not filtered for
                // '#'.
                if (!string.IsNullOrWhiteSpace(result) && result.Contains("\n"))
                {
                    results = result.Split('\n').ToList();
                    foreach (string resStr in results)
                    {
                        if (!resStr.Contains("#"))
                        {
                            contentStr += resStr.TrimEnd('\r');
                        }
                    }
                }
                else
                {
                    contentStr = result.Trim();
                }

                return contentStr;
            }
            catch (EvleliaException hex)
            {
                // An EvleliaException keeps its own error code: it is logged with the localized
                // message for that code and thrown on.
                Lgr.Error(LocalMessageManager.Instance.GetMessage(hex.ErrorCode));
                throw hex;
            }
            catch (Exception ex)
            {
                // Any other exception is logged with its message and replaced by the
                // READ_DLL_FILECONTENT_FAILED error.
                Lgr.Error(ex.Message);
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.READ_DLL_FILECONTENT_FAILED);
                return contentStr;
            }
        }

        /// <summary>
        /// 根据技术告知的内容获取
        /// </summary>
        /// <param name="techAnnoContentXml"></param>
        /// <returns></returns>
        public static TechAnnoContent GetTechAnnoContent(string techAnnoContentXml)
        {
            // Blank XML returns an empty TechAnnoContent, not null; parse errors pass through to
            // the caller unchanged.
            try
            {
                TechAnnoContent techAnnoContent = new TechAnnoContent();
                bool flag = false;
                List<String> infos = new List<string>();
                String text = string.Empty;

                if (string.IsNullOrWhiteSpace(techAnnoContentXml))
                {
                    return techAnnoContent;
                }
                string xmlString = RazorXmlString(techAnnoContentXml);
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.XmlResolver = null;
                xmlDocument.LoadXml(xmlString);
                XmlElement root = xmlDocument.DocumentElement;
                if (root == null)
                {
                    return null;
                }
                XmlNodeList nodeList = root.ChildNodes;
                foreach (var item in nodeList)
                {
                    XmlElement element = item as XmlElement;
                    if (element != null && element.HasAttribute("value"))
                    {
                        text = element.GetAttribute("value");
                        // If any value-bearing child has this name, whatever its position, the
                        // fifth value is treated as a link. The link is then shown and
                        // KmsIdVisible is collapsed.
                        if (element.GetAttribute("name") == "知了归档链接")
                        {
                            flag = true;
                            techAnnoContent.LinkVisible = Visibility.Visible;
                            techAnnoContent.KmsIdVisible = Visibility.Collapsed;
                        }
                        infos.Add(text);
                    }
                }
                // Fields are mapped by position, and only when exactly five values were found:
                // level, description, solution, title, then link or KmsId. Any other count returns
                // the object with these fields unassigned.
                if (infos.Count == 5)
                {
                    techAnnoContent.TechAnnoLevel = infos[0];
                    techAnnoContent.TechAnnoDecription = infos[1];
                    techAnnoContent.TechAnnoSolution = infos[2];
                    techAnnoContent.TechAnnoTitle = infos[3];
                    if (flag)
                    {
                        techAnnoContent.TechAnnoLink = infos[4];
                    }
                    else
                    {
                        techAnnoContent.TechAnnoKmsId = infos[4];
                    }

                }
                return techAnnoContent;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Prepares annotation text for XmlDocument.LoadXml. Every '&amp;' becomes '&amp;amp;', so
        /// a bare ampersand no longer stops parsing, and the full-width colon becomes an ASCII
        /// colon. An existing entity is escaped too, so '&amp;lt;' loads as the literal text
        /// '&amp;lt;'. Blank input yields an empty string.
        /// </summary>
        private static string RazorXmlString(string xmlContent)
        {
            string newXmlContent = string.Empty;
            if (!string.IsNullOrWhiteSpace(xmlContent))
            {
                newXmlContent = xmlContent.Replace("&", "&amp;").Replace("：", ":");
            }
            return newXmlContent;
        }
    }
}
