/*
 * Reads the boot-loader listing of a switch over an open CLI session and turns it into a list of
 * "location#image" strings. The images are either the ones running now or the ones that will start
 * after a switch-over. GetCurrentRunningSoftName sends "display boot-loader" and removes the line
 * breaks from the reply. It then asks GetDeviceType for the stacking layout and IsDeviceV5 for the
 * OS generation, and tries a chain of regular expressions suited to that pair until one yields
 * entries. The location prefix comes either from slot or chassis numbers captured from the listing
 * or from the slot-list helpers of the same partial class. Communication failures and other
 * exceptions are logged and rethrown as coded exceptions, while a listing that matches nothing
 * gives an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Evlelia.PilotDeployment.Service.Interface;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Utils.Communication;
using Evlelia.DeviceCommuniactionModule;
using Evlelia.PilotDeployment.Model.DataGridItemMain;
using System.Text.RegularExpressions;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.Model.CustomException;
namespace Evlelia.PilotDeployment.Service
{
    partial class PilotDeploymentBusinessService : IPilotDeploymentBusinessService
    {
        #region 获取当前运行软件
        /// <summary>
        /// 获取当前运行软件
        /// </summary>
        /// <param name="device"></param>
        /// <param name="mainOrBackup">
        /// 当前主运行软件：“current”，切换后运行软件：“backup”
        /// </param>
        /// <param name="dc">当前通讯</param>
        /// <returns></returns>
        public List<string> GetCurrentRunningSoftName(Device device, string mainOrBackup, NewDeviceCommunication dc)
        {
            // Everything runs inside this try, including the null-session check, so an exception
            // raised there also passes through the catch blocks below and is logged before it
            // leaves the method.
            try
            {
                // A missing session is reported through the helper with a numeric error code
                // before any command is sent to the device.
                if (dc == null)
                {
                    EvleliaExceptionThrowHelper.Throw(220010008);
                }
                // Text the V7 patterns require directly after the system image name. It stays
                // empty for the backup query and becomes "Main" for the current one.
                string mcpuPhrase = "";//双引擎
                //根据设备类型来分类获取正在运行的软件
                if (mainOrBackup == "backup")
                {
                    // The caller's short keyword is turned into the wording the listing uses, so
                    // it can be spliced straight into patterns such as "Backup startup software
                    // images". Every later branch compares against these long forms, not against
                    // "backup" or "current".
                    mainOrBackup = "Backup startup";
                }
                else if (mainOrBackup == "current")
                {
                    mainOrBackup = "Current";
                    // The listing's line breaks are removed further down, so "Main" can only
                    // follow ".bin" directly when it starts the line after the system image. That
                    // ends the current set at such a heading instead of letting the greedy groups
                    // run on into later sections.
                    mcpuPhrase = "Main";
                }
                // Values other than "backup" and "current" pass through unchanged with an empty
                // mcpuPhrase. The V7 patterns then splice them in as given, and where a branch
                // keeps its initial Regex("") that empty pattern matches any text with empty
                // groups.
                string cmdResult = "";

                // The raw reply stays in cmdResult because several fallbacks below split it into
                // lines, while the flattened copy serves the patterns that must span lines.
                cmdResult = dc.ExecCmd("display boot-loader", 20);
                Lgr.Info("display boot-loader回显：" + cmdResult);
                // In .NET a regex '.' does not match '\n' by default, so joining the listing into
                // one line lets a single pattern run from a heading across the image lines that
                // follow it. '\r' is removed as well, so the joined lines touch directly.
                string replaceCmdResult = cmdResult.Replace("\n", "");//去掉换行符号
                replaceCmdResult = replaceCmdResult.Replace("\r", "");//去掉换行符号
                // Working copy that the chunking loops below shorten from the end. It starts empty
                // and is set from a flattened reply before each walk.
                string tempCmdResult = string.Empty;
                // The stacking layout selects one of four branches below. A value matching none of
                // them falls through to the final return with an empty list.
                Model.DataGridItemMain.DeviceStuckType deviceStuckType = GetDeviceType(device, dc);
                // Collects entries of the form "<location>#<image>", such as "Slot1#x.bin".
                // Callers receive it empty, not null, when nothing matched.
                List<string> runningSoftwares = new List<string>();
                // Single-device layout. V7 output is tried with one pattern; V5 output goes
                // through a chain of eight forms, each run only while no entry has been found.
                if (deviceStuckType == Model.DataGridItemMain.DeviceStuckType.unStuck)
                {
                    //非堆叠V7华三的记录在红模型变更里
                    //"This time"
                    //非堆叠V7主链接软件           
                    //"Software images on slot 1:"
                    //"Boot image:      flash:/s5120v7-cmw710-all-lsty2-20191011.bin"
                    //"System image:    flash:/s5120v7-cmw710-system-lsty2-20191011.bin"
                    // 20191204增加v7小版本升级后回显方式不一样处理逻辑
                    if (IsDeviceV5(device, dc) == false)
                    {
                        Lgr.Info("匹配集中非堆叠V7获取运行软件");
                        runningSoftwares = new List<string>();
                        // For flattened text such as "Current software images:  flash:/a-boot.bin
                        // flash:/a-system.binMain ...", the spaces and colon after "images" are
                        // skipped. Group 1 becomes "flash:/a-boot.bin" and group 2
                        // "flash:/a-system.bin", because only that split leaves "bin" directly
                        // before "Main".
                        Regex softRegex = new Regex(mainOrBackup + @" software images\s*:\s*(.*boot.*.bin)\s*(.*system.*.bin)" + mcpuPhrase);
                        // Every entry of this branch takes its location prefix from the slot-list
                        // helper rather than from the listing itself.
                        string strUnStuckDeviceSlotListV7 = GetCentralizedUnStuckDeviceSlotList(device, dc);
                        if (softRegex.IsMatch(replaceCmdResult))
                        {
                            // One match gives two entries sharing the same prefix, boot image
                            // first and system image second. A listing without the pattern leaves
                            // the list empty.
                            runningSoftwares.Add(strUnStuckDeviceSlotListV7 + "#" + softRegex.Match(replaceCmdResult).Groups[1].ToString());
                            runningSoftwares.Add(strUnStuckDeviceSlotListV7 + "#" + softRegex.Match(replaceCmdResult).Groups[2].ToString());
                            Lgr.Info("1当前运行软件为为：" + (strUnStuckDeviceSlotListV7 + "#" + softRegex.Match(replaceCmdResult).Groups[1].ToString()));
                            Lgr.Info("1当前运行软件为为：" + (strUnStuckDeviceSlotListV7 + "#" + softRegex.Match(replaceCmdResult).Groups[2].ToString()));
                        }
                        // V7 single devices return here whether or not anything matched, so none
                        // of the V5 fallbacks below ever run for them.
                        return runningSoftwares;
                    }
                    //非堆叠V5华三的查询结果
                    Lgr.Info("匹配匹配集中非堆叠V5获取运行软件");
                    // Starts as an empty pattern, which matches any text. It is replaced only when
                    // mainOrBackup holds one of the two long forms.
                    Regex regexslot = new Regex("");
                    if (mainOrBackup == "Current")
                    {
                        //"current boot app is : slot1#security-cmw520-r1331-swi.bin The main next time: slot2#security-cmw520-r1334-swi.bin"
                        regexslot = new Regex(@"Slot\s*([0-9]+).*(Current|current) boot app is\s*:\s*(.*.bin)\s*(The|Next) main");
                    }
                    else if (mainOrBackup == "Backup startup")
                    {
                        // The literal "(boot)" forms a capture group of its own, so the image is
                        // again group 3 and the same Add line below serves both the current and
                        // the backup case.
                        regexslot = new Regex(@"Slot\s*([0-9]+).*backup (boot) app is\s*:\s*(.*.bin)");
                    }
                    if (regexslot.IsMatch(replaceCmdResult))
                    {
                        runningSoftwares.Add("Slot" + regexslot.Match(replaceCmdResult).Groups[1].ToString() + "#" + regexslot.Match(replaceCmdResult).Groups[3].ToString());
                        // Both the entry and the log line read the match again from the whole
                        // flattened text, so the same first match is used for each.
                        Lgr.Info("2当前运行软件为：" + ("Slot" + regexslot.Match(replaceCmdResult).Groups[1].ToString() + "#" + regexslot.Match(replaceCmdResult).Groups[3].ToString()));
                    }
                    //如果null则再次匹配下一行软件的尝试  该型号设备量大，除了 这个格式 slot 2 bootrom file:  ..... 这种格式外再次确认下下面的回显
                    //current boot app is： slot 2#security-cmw520-r1334-swi.bin The
                    if (runningSoftwares.Count == 0)
                    {
                        // Second form, with lowercase "slot". For the current image, the image
                        // after "this time" must be followed by "attribute:main" and later by
                        // "next time:". Group 2 holds the image here, not group 3.
                        if (mainOrBackup == "Current")
                        {
                            regexslot = new Regex(@"slot\s*([0-9]+).*this time\s*:\s*(.*.bin)\s*attribute:main.*next time:");
                        }
                        else if (mainOrBackup == "Backup startup")
                        {
                            // The backup variant accepts any "backup ... time" image that is still
                            // marked attribute:main.
                            regexslot = new Regex(@"slot\s*([0-9]+).*backup.*time\s*:\s*(.*.bin)\s*attribute:main");
                        }
                        if (regexslot.IsMatch(replaceCmdResult))
                        {
                            runningSoftwares.Add("Slot" + regexslot.Match(replaceCmdResult).Groups[1].ToString() + "#" + regexslot.Match(replaceCmdResult).Groups[2].ToString());
                            Lgr.Info("3当前运行软件为为：" + ("Slot" + regexslot.Match(replaceCmdResult).Groups[1].ToString() + "#" + regexslot.Match(replaceCmdResult).Groups[2].ToString()));
                        }
                    }
                    // The remaining V5 fallbacks prefix their entries with this helper's slot
                    // text, because those listing forms carry no slot number of their own.
                    string strUnStuckDeviceSlotList = GetCentralizedUnStuckDeviceSlotList(device, dc);
                    //如果还是null则再次匹配下一行软件的尝试
                    if (runningSoftwares.Count == 0)
                    {
                        Lgr.Info("匹配匹配集中非堆叠无线");
                        // Third form. The current app must be followed by a sentence starting "The
                        // app", while the backup app is taken from the "will boot upon reboot"
                        // sentence.
                        if (mainOrBackup == "Current")
                        {
                            regexslot = new Regex(@"The current boot app is\s*:\s+(.*.bin)\s*The app");
                        }
                        else if (mainOrBackup == "Backup startup")
                        {
                            //The app that will boot upon reboot is :security-cmw520-r1331-swi.bin
                            regexslot = new Regex(@"The app that will boot upon reboot is\s*:\s+(.*.bin)");
                        }
                        //获取设备版本号
                        string deviceVersionV7KMD = GetDeviceVersion(device, dc);
                        // When the device version text contains "WA" or "WX", the entry gets the
                        // bare prefix "Slot#", for example "Slot#x.bin". Otherwise it reads "<slot
                        // list>#x.bin".
                        if ((regexslot.IsMatch(replaceCmdResult)) && (deviceVersionV7KMD.Contains("WA") || deviceVersionV7KMD.Contains("WX")))
                        {
                            runningSoftwares.Add("Slot#" + regexslot.Match(replaceCmdResult).Groups[1].ToString());
                            Lgr.Info("4当前运行软件为为：" + ("slot#" + regexslot.Match(replaceCmdResult).Groups[1].ToString()));
                        }
                        else if (regexslot.IsMatch(replaceCmdResult))
                        {
                            runningSoftwares.Add(strUnStuckDeviceSlotList + "#" + regexslot.Match(replaceCmdResult).Groups[1].ToString());
                            Lgr.Info("5当前运行软件为为：" + (strUnStuckDeviceSlotList + "#" + regexslot.Match(replaceCmdResult).Groups[1].ToString()));
                        }
                    }
                    if (runningSoftwares.Count == 0)
                    {
                        Lgr.Info("匹配匹配集中非堆叠交换机");
                        // Fourth form, with the same prefix rule as the previous step. The current
                        // app must be followed by "The main", and the backup app follows "The
                        // backup boot app is".
                        if (mainOrBackup == "Current")
                        {
                            regexslot = new Regex(@"The current boot app is\s*:\s+(.*.bin)\s*The main");
                        }
                        else if (mainOrBackup == "Backup startup")
                        {
                            regexslot = new Regex(@"The backup boot app is\s*:\s+(.*.bin)");
                        }
                        //获取设备版本号
                        string deviceVersionV7KMD = GetDeviceVersion(device, dc);
                        if ((regexslot.IsMatch(replaceCmdResult)) && (deviceVersionV7KMD.Contains("WA") || deviceVersionV7KMD.Contains("WX")))
                        {
                            runningSoftwares.Add("Slot#" + regexslot.Match(replaceCmdResult).Groups[1].ToString());
                            Lgr.Info("4当前运行软件为为：" + ("slot#" + regexslot.Match(replaceCmdResult).Groups[1].ToString()));
                        }
                        else if (regexslot.IsMatch(replaceCmdResult))
                        {
                            runningSoftwares.Add(strUnStuckDeviceSlotList + "#" + regexslot.Match(replaceCmdResult).Groups[1].ToString());
                            Lgr.Info("5当前运行软件为为：" + (strUnStuckDeviceSlotList + "#" + regexslot.Match(replaceCmdResult).Groups[1].ToString()));
                        }
                    }
                    //如果 null则再次匹配的尝试
                    if (runningSoftwares.Count == 0)
                    {
                        Lgr.Info("匹配匹配集中非堆叠无线2");
                        // From here on the raw reply is split on '\n' and each line is tested
                        // alone. A greedy ".*.bin" then stays within one line, and every matching
                        // line adds its own entry.
                        Regex regex = new Regex(@"\n");
                        string[] lines = regex.Split(cmdResult);

                        // Fifth form. "used at this reboot" with attribute main gives the current
                        // image; "used at the next reboot" with attribute backup gives the other
                        // one.
                        if (mainOrBackup == "Current")
                        {
                            //The boot file used at this reboot:security-cmw520-r6335-swi.bin       attribute: main
                            regexslot = new Regex(@"The boot file used at this reboot:(.*.bin)\s*attribute:\s*main");
                        }
                        else if (mainOrBackup == "Backup startup")
                        {
                            //The boot file used at next reboot:security-cmw520-h3c-a9766p57.bin   attribute: backup
                            regexslot = new Regex(@"The boot file used at the next reboot:(.*.bin)\s*attribute:\s*backup");
                        }
                        //获取设备版本号
                        string deviceVersionV7KMD = GetDeviceVersion(device, dc);
                        // Lines are tested in listing order, so the entries keep the order in
                        // which the listing states them.
                        foreach (string line in lines)
                        {
                            string linereplace;
                            linereplace = line.Replace("\r", "");
                            if ((regexslot.IsMatch(linereplace)) && (deviceVersionV7KMD.Contains("WA") || deviceVersionV7KMD.Contains("WX")))
                            {
                                // Prefix rule as before: versions containing "WA" or "WX" get
                                // "Slot#", others get the helper's slot list. A listing with
                                // several matching lines yields several entries.
                                runningSoftwares.Add("Slot" + "#" + regexslot.Match(linereplace).Groups[1].ToString());
                                Lgr.Info("6当前运行软件为为：" + (strUnStuckDeviceSlotList + "#" + regexslot.Match(linereplace).Groups[1].ToString()));
                            }
                            else if (regexslot.IsMatch(linereplace))
                            {
                                runningSoftwares.Add(strUnStuckDeviceSlotList + "#" + regexslot.Match(linereplace).Groups[1].ToString());
                                Lgr.Info("7当前运行软件为为：" + (strUnStuckDeviceSlotList + "#" + regexslot.Match(linereplace).Groups[1].ToString()));
                            }
                        }
                    }
                    //如果 null则再次匹配的尝试 2
                    if (runningSoftwares.Count == 0)
                    {
                        Lgr.Info("匹配匹配集中非堆叠无线3");
                        Regex regex = new Regex(@"\n");
                        string[] lines = regex.Split(cmdResult);

                        // Sixth form. "used this time" takes the current image whatever attribute
                        // follows it, while "used next time" requires attribute backup.
                        if (mainOrBackup == "Current")
                        {
                            //The boot file used this time:security-cmw520-r6335-swi.bin       attribute: main
                            regexslot = new Regex(@"The boot file used this time:(.*.bin)\s*attribute:\s*");
                        }
                        else if (mainOrBackup == "Backup startup")
                        {
                            //The boot file used next time:security-cmw520-h3c-a9766p57.bin   attribute: backup 
                            regexslot = new Regex(@"The boot file used next time:(.*.bin)\s*attribute:\s*backup");
                        }

                        //获取设备版本号
                        string deviceVersionV7KMD = GetDeviceVersion(device, dc);
                        foreach (string line in lines)
                        {
                            string linereplace;
                            linereplace = line.Replace("\r", "");
                            if ((regexslot.IsMatch(linereplace)) && (deviceVersionV7KMD.Contains("WA") || deviceVersionV7KMD.Contains("WX")))
                            {
                                runningSoftwares.Add("Slot" + "#" + regexslot.Match(linereplace).Groups[1].ToString());
                                Lgr.Info("8当前运行软件为为：" + (strUnStuckDeviceSlotList + "#" + regexslot.Match(linereplace).Groups[1].ToString()));
                            }
                            else if (regexslot.IsMatch(linereplace))
                            {
                                runningSoftwares.Add(strUnStuckDeviceSlotList + "#" + regexslot.Match(linereplace).Groups[1].ToString());
                                Lgr.Info("9当前运行软件为为：" + (strUnStuckDeviceSlotList + "#" + regexslot.Match(linereplace).Groups[1].ToString()));
                            }
                        }
                    }
                    // Seventh form, with per-board sentences. The board number is matched but not
                    // captured, so every entry uses the helper's slot list whatever board it
                    // names, and no "WA"/"WX" check applies here.
                    if (runningSoftwares.Count == 0)
                    {
                        Lgr.Info("匹配91");
                        Regex regex = new Regex(@"\n");
                        string[] lines = regex.Split(cmdResult);
                        //The app to boot of board 3 at this time is: security-cmw520-h3c-a9766p57.bin
                        if (mainOrBackup == "Current")
                        {
                            regexslot = new Regex(@"The app to boot of board [0-9]+ at this time is:\s*(.*.bin)");
                        }
                        else if (mainOrBackup == "Backup startup")
                        {
                            regexslot = new Regex(@"The backup app to boot of board [0-9]+ at the next time is:\s*(.*.bin)");
                        }
                        //获取设备版本号
                        string deviceVersionV7KMD = GetDeviceVersion(device, dc);
                        foreach (string line in lines)
                        {
                            string linereplace;
                            linereplace = line.Replace("\r", "");
                            if (regexslot.IsMatch(linereplace))
                            {
                                runningSoftwares.Add(strUnStuckDeviceSlotList + "#" + regexslot.Match(linereplace).Groups[1].ToString());
                                Lgr.Info("9当前运行软件为为：" + (strUnStuckDeviceSlotList + "#" + regexslot.Match(linereplace).Groups[1].ToString()));
                            }
                        }
                    }
                    // Last form: the primary and slave apps per board, whose names end in "app"
                    // rather than "bin". As in the previous step, the board number is not
                    // captured.
                    if (runningSoftwares.Count == 0)
                    {
                        Lgr.Info("匹配112");
                        Regex regex = new Regex(@"\n");
                        string[] lines = regex.Split(cmdResult);
                        //The primary app to boot of board 3 at this time is
                        if (mainOrBackup == "Current")
                        {
                            regexslot = new Regex(@"The primary app to boot of board [0-9]+ at this time is:\s*(.*.app)");
                        }
                        else if (mainOrBackup == "Backup startup")
                        {
                            regexslot = new Regex(@"The slave app to boot of board [0-9]+ at next time is:\s*(.*.app)");
                        }

                        //获取设备版本号
                        string deviceVersionV7KMD = GetDeviceVersion(device, dc);
                        foreach (string line in lines)
                        {
                            string linereplace;
                            linereplace = line.Replace("\r", "");
                            if (regexslot.IsMatch(linereplace))
                            {
                                runningSoftwares.Add(strUnStuckDeviceSlotList + "#" + regexslot.Match(linereplace).Groups[1].ToString());
                                Lgr.Info("9当前运行软件为为：" + (strUnStuckDeviceSlotList + "#" + regexslot.Match(linereplace).Groups[1].ToString()));
                            }

                        }

                    }
                    // Returns what the first successful form produced, or an empty list when all
                    // eight forms failed.
                    return runningSoftwares;
                }
                //集中堆叠
                if (deviceStuckType == Model.DataGridItemMain.DeviceStuckType.CentralizedStuck)
                {
                    //集中堆叠V7华三的记录在红模型变更里
                    //主备此        Current
                    // Software images on slot 1:
                    //  Boot image:      flash:/s5120v7-cmw710-boot-e2102p01h04.bin
                    //  System image:    flash:/s5120v7-cmw710-system-e2102p01c04.bin
                    //Software images on slot 1:
                    //  Boot image:      flash:/s5120v7-cmw710-boot-e2102p01h04.bin
                    //  System image:    flash:/s5120v7-cmw710-system-e2102p01c04.bin
                    // 20191204增加v7小版本升级后回显方式不一样处理逻辑
                    if (IsDeviceV5(device, dc) == false)
                    {
                        //记录华三双引擎相关语句标识
                        //<device>display version
                        //Copyright (c) 2010-2017 New H3C Technologies Co., Ltd. All rights reserved.
                        //Without the owner's prior written consent,
                        //no decompiling or reverse-engineering shall be allowed.

                        //H3C S5120V7-28P-SI
                        //Boot ROM 版本： Version 1.12
                        //System 版本： E2102P01
                        //CPLD 版本： CPLD3.002_CPLD4.000

                        //设备在位情况：	
                        //SlotNo	BoardType	            Brief
                        //1		S5120V7-28P-SI	            POWER, MAIN
                        //2		S5120V7-HI-28P-SI-EC-LY2	SUB
                        //3		S5120V7-28P-HPWR-SI	        NONE, ABSENT
                        //4		NONE	                    NONE, ABSENT

                        Lgr.Info("集中堆叠V7 boot-loader回显：");
                        // A centralized stack lists one block per member, each opening with
                        // "Software images". Cutting the flattened text at these headings keeps
                        // each pattern inside one member's block.
                        tempCmdResult = replaceCmdResult;
                        //如果有多条记录取最后一条
                        List<string> TempList = new List<string>();
                        // Walks backward: each pass takes the text from the last heading to the
                        // end as one chunk and cuts it off. For "xSoftware images on slot 1: A
                        // Software images on slot 2: B" the list becomes the slot 2 chunk, then
                        // the slot 1 chunk, and the leading "x" is dropped.
                        while (true)
                        {
                            //一直到结尾没检索到跳出
                            if (tempCmdResult.LastIndexOf("Software images") == -1)
                            {
                                break;
                            }
                            //直到最后倒数一条记录
                            if (tempCmdResult.LastIndexOf("Software images") == 0)
                            {
                                // Index 0 means nothing precedes the heading, so the whole
                                // remainder is kept as the first block instead of being cut
                                // further.
                                TempList.Add(tempCmdResult);
                                break;
                            }
                            TempList.Add(tempCmdResult.Substring(tempCmdResult.LastIndexOf("Software images")));
                            // Cutting at the found index shrinks the text on each pass, so the
                            // loop ends after at most one pass per heading plus a final one.
                            tempCmdResult = tempCmdResult.Substring(0, tempCmdResult.LastIndexOf("Software images"));
                        }
                        Regex chassisSlotRegex = new Regex("");
                        // The backup pattern ends with the system image. The current pattern also
                        // needs "Main" right after it and a later "Backup startup" in the same
                        // chunk, with the slot taken from "on slot <n>" in the chunk heading.
                        if (mainOrBackup == "Backup startup")
                        {
                            //slot 1 Next main software images :flash:/s5120v7-cmw710-boot-e2102p01h04.bin
                            //s5120v7-cmw710-system-e2102p01c04.bin
                            chassisSlotRegex = new Regex("slot\\s*([0-9]+).*" + mainOrBackup + @" software images\s*:\s*(.*boot.*.bin)\s*(.*system.*.bin)" + mcpuPhrase);
                        }
                        else
                        {
                            //current 主 +备
                            //备
                            //slot 1
                            //Software images on slot 1:
                            //Boot image:      flash:/s5120v7-cmw710-boot-e2102p01h04.bin
                            //System image:    flash:/s5120v7-cmw710-system-e2102p01c04.bin
                            //主
                            //slot 1
                            //Software images on slot 1:
                            //Boot image:      flash:/s5120v7-cmw710-boot-e2102p01h04.bin
                            //System image:    flash:/s5120v7-cmw710-system-e2102p01c04.bin
                            chassisSlotRegex = new Regex("slot\\s*([0-9]+).*" + mainOrBackup + @" software images\s*:\s*(.*boot.*.bin)\s*(.*system.*.bin)" + mcpuPhrase + ".*Backup startup");
                        }
                        // Every matching chunk contributes two entries, "Slot<n>#<boot image>" then
                        // "Slot<n>#<system image>", in the reverse of listing order. A chunk the
                        // pattern does not match adds nothing.
                        foreach (string slotTemp in TempList)
                        {
                            if (!chassisSlotRegex.IsMatch(slotTemp)) continue;
                            runningSoftwares.Add("Slot" + chassisSlotRegex.Match(slotTemp).Groups[1].ToString() + "#" + chassisSlotRegex.Match(slotTemp).Groups[2].ToString());
                            runningSoftwares.Add("Slot" + chassisSlotRegex.Match(slotTemp).Groups[1].ToString() + "#" + chassisSlotRegex.Match(slotTemp).Groups[3].ToString());
                            Lgr.Info("10当前运行软件为为：" + ("Slot" + chassisSlotRegex.Match(slotTemp).Groups[1].ToString() + "#" + chassisSlotRegex.Match(slotTemp).Groups[2].ToString()));
                            Lgr.Info("10当前运行软件为为：" + ("Slot" + chassisSlotRegex.Match(slotTemp).Groups[1].ToString() + "#" + chassisSlotRegex.Match(slotTemp).Groups[3].ToString()));
                        }
                        // Returns here whether or not any chunk existed or matched, so V7 stacks
                        // never reach the V5 handling below.
                        return runningSoftwares;
                    }
                    //集中堆叠V5华三的记录在红模型变更里
                    //slot 1 Current boot app is： slot 1#s5500v5-cmw520-r3313p01.app   主
                    //Slot 5
                    //Main boot app is    : s5500-cmw520-r1130p41(OUX-CN).bin
                    //Bakup boot app is   : s5500-cmw520-r1130p41(OUX-CN).bin
                    //Boot mode is        : Normal
                    Lgr.Info("集中堆叠V5 boot-loader回显：");
                    // V5 stacks: the flattened text is cut at each "Slot" with the same backward
                    // walk, so a pattern that starts at "Slot <n>" only sees text up to the next
                    // slot.
                    Regex regexSlot = new Regex("Slot");
                    List<string> TempListV5 = new List<string>();
                    // The walk starts from the full flattened text and leaves its unconsumed
                    // prefix in tempCmdResult for the lowercase pass further down.
                    tempCmdResult = replaceCmdResult;
                    if (regexSlot.IsMatch(tempCmdResult))
                    {
                        //如果有多条记录取最后一条
                        while (true)
                        {
                            //一直到结尾没检索到跳出
                            if (tempCmdResult.LastIndexOf("Slot") == -1)
                            {
                                break;
                            }
                            //直到最后倒数一条记录
                            if (tempCmdResult.LastIndexOf("Slot") == 0)
                            {
                                TempListV5.Add(tempCmdResult);
                                break;
                            }
                            TempListV5.Add(tempCmdResult.Substring(tempCmdResult.LastIndexOf("Slot")));
                            tempCmdResult = tempCmdResult.Substring(0, tempCmdResult.LastIndexOf("Slot"));
                        }
                        // The current form needs the image followed by "The main"; the backup form
                        // takes the image after "backup boot app is". Both match lowercase
                        // "current" and "backup" only, and group 2 holds the image, as in
                        // "Slot5#x.bin".
                        if (mainOrBackup == "Current")
                        {
                            //slot 1 Current boot app is： slot 1#s5500v5-cmw520-r3313p01.app   主
                            regexSlot = new Regex(@"Slot\s*([0-9]+).*current boot app is\s*:\s*(.*.bin)\s*The main");
                        }
                        else if (mainOrBackup == "Backup startup")
                        {
                            //slot 1 Backup boot app is： slot 1#s5500v5-cmw520-r3313p01.app 备
                            regexSlot = new Regex(@"Slot\s*([0-9]+).*backup boot app is\s*:\s*(.*.bin)");
                        }

                        foreach (string slotTemp in TempListV5)
                        {
                            // Chunks are tested separately, so each chunk adds at most one entry,
                            // last slot first.
                            if (regexSlot.IsMatch(slotTemp))
                            {
                                runningSoftwares.Add("Slot" + regexSlot.Match(slotTemp).Groups[1].ToString() + "#" + regexSlot.Match(slotTemp).Groups[2].ToString());
                                Lgr.Info("11当前运行软件为为：" + ("Slot" + regexSlot.Match(slotTemp).Groups[1].ToString() + "#" + regexSlot.Match(slotTemp).Groups[2].ToString()));
                            }
                        }
                        // Returns as soon as the uppercase pass found something. Otherwise control
                        // moves on to the lowercase "slot" pass.
                        if (runningSoftwares.Count > 0)
                        {
                            return runningSoftwares;
                        }
                    }

                    // The lowercase pass works on what the uppercase walk left in tempCmdResult.
                    // That is the text before the first "Slot", the first chunk when the text
                    // began with "Slot", or the whole text when it had no "Slot". TempListV5 is
                    // not cleared, so the earlier chunks are tested again.
                    regexSlot = new Regex("slot");
                    if (regexSlot.IsMatch(tempCmdResult))
                    {
                        regexSlot = new Regex("slot");
                        if (regexSlot.IsMatch(tempCmdResult))
                        {
                            //如果有多条记录取最后一条
                            while (true)
                            {
                                //一直到结尾没检索到跳出
                                if (tempCmdResult.LastIndexOf("slot") == -1)
                                {
                                    break;
                                }
                                //直到最后倒数一条记录
                                if (tempCmdResult.LastIndexOf("slot") == 0)
                                {
                                    TempListV5.Add(tempCmdResult);
                                    break;
                                }
                                TempListV5.Add(tempCmdResult.Substring(tempCmdResult.LastIndexOf("slot")));
                                tempCmdResult = tempCmdResult.Substring(0, tempCmdResult.LastIndexOf("slot"));
                            }
                        }
                        // slot 2 Next boot software :flash:/s5500v5-cmw520-r3301p01.app
                        //The next backup boot file of slot 2 is :s5500v5-cmw520-r3304p01.bin The current boot file of slot 2 is :s5500v5-cmw520-r3303p01.bin
                        if (mainOrBackup == "Current")
                        {
                            //The current boot file of slot 2 is :test.bin         
                            regexSlot = new Regex(@"slot\s*([0-9]+).*this time\s*:\s*(.*.bin)\s*attribute:main.*next time:");
                        }
                        else if (mainOrBackup == "Backup startup")
                        {
                            regexSlot = new Regex(@"slot\s*([0-9]+).*backup.*time\s*:\s*(.*.bin)\s*attribute:main");
                        }
                        // Same two lowercase forms as the single-device V5 fallback. Group 2 is
                        // the image, and each matching chunk adds "Slot<n>#<image>".
                        foreach (string slotTemp in TempListV5)
                        {
                            if (regexSlot.IsMatch(slotTemp))
                            {
                                runningSoftwares.Add("Slot" + regexSlot.Match(slotTemp).Groups[1].ToString() + "#" + regexSlot.Match(slotTemp).Groups[2].ToString());
                                Lgr.Info("12当前运行软件为为：" + ("Slot" + regexSlot.Match(slotTemp).Groups[1].ToString() + "#" + regexSlot.Match(slotTemp).Groups[2].ToString()));
                            }
                        }
                        if (runningSoftwares.Count > 0)
                        {
                            return runningSoftwares;
                        }
                    }
                    // Reached when neither pass matched. The empty list is returned and the
                    // distributed branches are skipped.
                    return runningSoftwares;
                }
                //分布非堆叠v5华三的记录在红模型变更里
                // Software images on chassis 1 slot 1 : 
                //  Boot image:      flash:/s5120v7-cmw710-boot-e2102p01h04.bin
                //  System image:    flash:/s5120v7-cmw710-system-e2102p01c04.bin
                if (deviceStuckType == Model.DataGridItemMain.DeviceStuckType.DistributedUnstuck)
                {
                    Regex regex = new Regex(@"\n");
                    string[] lines = regex.Split(cmdResult);
                    // A distributed single device may repeat a block starting with "The next
                    // primary"; the backward walk cuts the flattened text at each occurrence.
                    // Without that phrase the chunk list stays empty, and the chunk-based patterns
                    // below find nothing.
                    tempCmdResult = replaceCmdResult;
                    //如果有多条记录取最后一条
                    List<string> TempListV5 = new List<string>();
                    // The guard and the walk use the same case-sensitive literal, so they agree on
                    // whether any chunk exists.
                    regex = new Regex("The next primary");
                    if (regex.IsMatch(tempCmdResult))
                    {
                        while (true)
                        {
                            //一直到结尾没检索到跳出
                            if (tempCmdResult.LastIndexOf("The next primary") == -1)
                            {
                                break;
                            }
                            //直到最后倒数一条记录
                            if (tempCmdResult.LastIndexOf("The next primary") == 0)
                            {
                                TempListV5.Add(tempCmdResult);
                                break;
                            }
                            TempListV5.Add(tempCmdResult.Substring(tempCmdResult.LastIndexOf("The next primary")));
                            tempCmdResult = tempCmdResult.Substring(0, tempCmdResult.LastIndexOf("The next primary"));
                        }
                    }
                    //记录华三双引擎相关语句标识
                    //<device>display version
                    //H3C Comware Software, Version 7.1.055, Release 6304P07
                    //Copyright (c) 2004-2015 New H3C Tech. Co., Ltd. All rights reserved.

                    //H3C S7503E-S uptime is 0 week, 0 day, 0 hour, 10 minutes

                    //Slot 7 CPU 0:
                    //H3C S7500E-SPWRDC with 3 Processors
                    //256M   bytes SDRAM
                    //256M   bytes Nand Flash Memory
                    //15M    bytes CF Card
                    // Pcb      Version: VER.D
                    // Logic    Version: 1.0
                    // Basic    BootRom Version: 1.07
                    // Basic    Software Version: 7.1.055
                    // Basic    System Version:   H3C550
                    // Extended BootRom Version: 1.24
                    // Extended Software Version: 7.1.055P07
                    //         BOARD TYPE:           CCA1
                    //         DramSize:             256M          //背板板子
                    //         BootromName:         1.07
                    //         BootromVersion:      1.24          //背板板子

                    // Slot 8 CPU 0:
                    //  CCA1 Hardware Version is REV.B
                    //  PCB 1 Version is VER.A
                    //  PCB 2 Version is VER.B
                    //  BootROM Version is 1.24
                    //  CPLD 1 Version is 1.0
                    //  CPLD 2 Version is 1.0
                    //256M   bytes SDRAM
                    //256M   bytes Nand Flash Memory
                    //15M    bytes CF Card

                    // Basic    Software Version: 7.1.055
                    // Basic    System Version:   H3C550
                    // Extended Software Version: 7.1.055P07
                    // Module in Service: LPU
                    //         BOARD TYPE:           CCA1
                    //         DramSize:             256M          //引擎板子
                    //         BootromName:         1.07
                    //         BootromVersion:      1.24          //引擎板子
                    // Module in Service: PII

                    // Slot 7:
                    // H3C S7500E-SPWRDC
                    //  40   CSPEX2,ED,const,4GSFP(8E),24GSFP[48]
                    //  41   CSPEX2,ED,const,4GSFP(8E),24GSFP[48]
                    //  20   CDPKB44,2*100GE KR4,CDPKB44,2*100GE KR4
                    // Slot 8:
                    // H3C S7500E-S-SUP
                    // 20   CCA1,CSUPEX1,CDPKB44,2*100GE KR4
                    // 20   CCA1,CSUPEX1,CDPKB44,2*100GE KR4
                    // 20   CCA1,CSUPEX1,CDPKB44,2*100GE KR4
                    // 20   CCA1,CSUPEX1,CDPKB44,2*100GE K

                    // 1. 设备在位情况
                    // 当前设备在位时刻:  2020-01-02 18:11:48 +08:00
                    // 槽位号 类型              CPLD(0/1) Hardware      Status  Role
                    // 1      S7508E-V          1.0       Ver.A         Master  Mixed
                    // 2      S7508E-V          1.0       Ver.B         Master  Mixed
                    // 3      S7500E-S-SUP      1.0       Ver.A         Normal  Standby
                    // 4      S7500E-S-SUP      1.0       Ver.G         Normal  Master

                    // Copyright (c) 2004-2017 New H3C Technologies Co., Ltd. All rights reserved.
                    //  可根据  Slot 3  CPU 0: 分开回显  背板类型：S7508E-V  引擎类型：Slot 3:  S7500E-SPWRDC-S-SUP
                    if (IsDeviceV5(device, dc) == false)
                    {
                        // The current form takes the boot and system images after "The current
                        // boot file of slot <n> is :". The backup form also needs "The current
                        // boot" later in the same chunk, which closes the backup pair.
                        Lgr.Info("分布非堆叠V7");
                        //<device>dis boot-loader
                        
                        //Software images on slot 1, chassis 1 :
                        //Boot image:      flash:/mcu.bin
                        //*Boot image:      flash:/SChannel-boot.img
                        //System image:    flash:/SChannel.img
                        //*Boot image:      flash:/SChannel-boot.img
                        //System image:    flash:/SChannel.img
                        //This time: slot 3 
                        //Primary Software images is :flash:/SChannel.img
                        //Backup Software images is :flash:/SChannel.img
                        //Current Software images is attribute : Main
                        //************************************************

                        //1. 设备在位情况
                        //当前设备在位时刻:  2008-01-24 12:22:25 +08:00
                        //槽位号 类型              CPLD(0/1) Hardware      Status  Role
                        //1      S7508E-V          2.0                     Normal  Standby
                        //2      S7508E-V          2.0                     Normal  Standby
                        //3      ISP-S-SUP         3.0                     Normal  Master
                        //4      S7500E-SPWRDC                             Normal  Standby

                        //分布非堆叠V7
                        // The current boot file of chassis 1 slot 1 is 
                        // :s5130va-cmw520-r3307p05.bin
                        //The next backup boot file of chassis 1 slot 1 is 
                        //:s5130va-cmw520-r3304p01.bin The current boot
                        //file of chassis 1 slot 1 is :s5130va-cmw520-r3307p05.bin
                        if (mainOrBackup == "Current")
                        {
                            regex = new Regex(@"The current boot file of slot\s*([0-9]+) is\s*:\s*(.*boot.*.bin)\s*(.*system.*.bin)");
                        }
                        else
                        {
                            regex = new Regex(@"The next backup boot file of slot\s*([0-9]+) is\s*:\s*(.*boot.*.bin)\s*(.*system.*.bin).*The current boot");
                        }

                        // Each matching chunk adds two entries, boot image first, with the slot
                        // from group 1 and the images from groups 2 and 3.
                        foreach (string line in TempListV5)
                        {
                            var lineReplace = line.Replace("\n", "").Trim();
                            lineReplace = line.Replace("\r", "").Trim();
                            if (regex.IsMatch(lineReplace))
                            {
                                runningSoftwares.Add("Slot" + regex.Match(lineReplace).Groups[1].ToString() + "#" + regex.Match(lineReplace).Groups[2].ToString());
                                runningSoftwares.Add("Slot" + regex.Match(lineReplace).Groups[1].ToString() + "#" + regex.Match(lineReplace).Groups[3].ToString());
                                Lgr.Info("13当前运行软件为为：" + ("Slot" + regex.Match(lineReplace).Groups[1].ToString() + "#" + regex.Match(lineReplace).Groups[2].ToString()));
                                Lgr.Info("13当前运行软件为为：" + ("Slot" + regex.Match(lineReplace).Groups[1].ToString() + "#" + regex.Match(lineReplace).Groups[3].ToString()));

                            }
                        }
                        if (runningSoftwares.Count > 0)
                        {
                            return runningSoftwares;
                        }
                        // Second V7 attempt, reached only when the boot-file wording matched
                        // nothing. It uses the same "Software images" chunking and patterns as
                        // centralized stacks, so each matching chunk again adds two entries.
                        tempCmdResult = replaceCmdResult;
                        TempListV5 = new List<string>();
                        // Same backward walk as in the centralized V7 branch, run once more over
                        // the full flattened text.
                        while (true)
                        {
                            //一直到结尾没检索到跳出
                            if (tempCmdResult.LastIndexOf("Software images") == -1)
                            {
                                break;
                            }
                            //直到最后倒数一条记录
                            if (tempCmdResult.LastIndexOf("Software images") == 0)
                            {
                                TempListV5.Add(tempCmdResult);
                                break;
                            }
                            TempListV5.Add(tempCmdResult.Substring(tempCmdResult.LastIndexOf("Software images")));
                            tempCmdResult = tempCmdResult.Substring(0, tempCmdResult.LastIndexOf("Software images"));
                        }
                        Regex chassisSlotRegex = new Regex("");
                        if (mainOrBackup == "Backup startup")
                        {
                            //slot 1 Next main software images :flash:/s5120v7-cmw710-boot-e2102p01h04.bin
                            //s5120v7-cmw710-system-e2102p01c04.bin
                            //Software images on slot 1, chassis 1 : ....
                            chassisSlotRegex = new Regex("slot\\s*([0-9]+).*" + mainOrBackup + @" software images\s*:\s*(.*boot.*.bin)\s*(.*system.*.bin)" + mcpuPhrase);
                        }
                        else
                        {
                            //当前
                            //Software images on slot 1, chassis 1 :?
                            //备份
                            //slot 1 Next main software images :flash:/s5120v7-cmw710-boot-e2102p01h04.bin
                            //s5120v7-cmw710-system-e2102p01c04.bin
                            chassisSlotRegex = new Regex("slot\\s*([0-9]+).*" + mainOrBackup + @" software images\s*:\s*(.*boot.*.bin)\s*(.*system.*.bin)" + mcpuPhrase + ".*Backup startup");
                        }
                        foreach (string slotTemp in TempListV5)
                        {
                            if (!chassisSlotRegex.IsMatch(slotTemp)) continue;
                            runningSoftwares.Add("Slot" + chassisSlotRegex.Match(slotTemp).Groups[1].ToString() + "#" + chassisSlotRegex.Match(slotTemp).Groups[2].ToString());
                            runningSoftwares.Add("Slot" + chassisSlotRegex.Match(slotTemp).Groups[1].ToString() + "#" + chassisSlotRegex.Match(slotTemp).Groups[3].ToString());
                            Lgr.Info("10当前运行软件为为：" + ("Slot" + chassisSlotRegex.Match(slotTemp).Groups[1].ToString() + "#" + chassisSlotRegex.Match(slotTemp).Groups[2].ToString()));
                            Lgr.Info("10当前运行软件为为：" + ("Slot" + chassisSlotRegex.Match(slotTemp).Groups[1].ToString() + "#" + chassisSlotRegex.Match(slotTemp).Groups[3].ToString()));
                        }
                        // With no "Software images" heading at all the list is still empty, and
                        // control drops to the final return.
                        if (runningSoftwares.Count > 0)
                        {
                            return runningSoftwares;
                        }
                    }
                    //分布非堆叠V5
                    else
                    {
                        Lgr.Info("分布非堆叠V5");
                        // V5 boot-file sentences, tested on the "The next primary" chunks. For
                        // backup, ".bin" must be followed directly by "The current", which happens
                        // in the flattened text when that sentence begins the next line.
                        if (mainOrBackup == "Current")
                        {
                            regex = new Regex(@"The current boot file of slot\s*([0-9]+) is\s*:\s*(.*.bin)");

                        }
                        else
                        {
                            regex = new Regex(@"The next backup boot file of slot\s*([0-9]+) is\s*:\s*(.*.bin)The current");

                        }

                        foreach (string line in TempListV5)
                        {
                            if (regex.IsMatch(line.Trim()))
                            {
                                runningSoftwares.Add("Slot" + regex.Match(line.Trim()).Groups[1].ToString() + "#" + regex.Match(line).Groups[2].ToString());
                                Lgr.Info("14当前运行软件为为：" + ("Slot" + regex.Match(line.Trim()).Groups[1].ToString() + "#" + regex.Match(line).Groups[2].ToString()));

                            }
                        }
                        if (runningSoftwares.Count > 0)
                        {
                            return runningSoftwares;
                        }

                        // Fallback for V5: the raw reply is split into lines and the "used this
                        // time" or "used next time" sentences are matched, one entry per matching
                        // line.
                        regex = new Regex("\\n");
                        lines = regex.Split(cmdResult);
                        // Called with true. Only its first element is used, as the prefix of every
                        // entry. An empty result would make chassisSlotList[0] throw once a line
                        // matches, and the general catch turns that into a coded exception.
                        List<string> chassisSlotList = GetCentralizedStuckDistributedUnstuckDeviceSlotList(device, dc, true);
                        if (mainOrBackup == "Current")
                        {
                            regex = new Regex(@"The boot file used this time:(.*.bin)\s*attribute:\s*");
                        }
                        else if (mainOrBackup == "Backup startup")
                        {
                            regex = new Regex(@"The boot file used next time:(.*.bin)\s*attribute:\s*backup");
                        }
                        foreach (string line in lines)
                        {
                            string linereplace;
                            linereplace = line.Replace("\r", "");
                            if (regex.IsMatch(linereplace))
                            {
                                runningSoftwares.Add(chassisSlotList[0] + "#" + regex.Match(linereplace).Groups[1].ToString());
                                Lgr.Info("7当前运行软件为为：" + (chassisSlotList[0] + "#" + regex.Match(linereplace).Groups[1].ToString()));
                            }
                        }
                        if (runningSoftwares.Count > 0)
                        {
                            return runningSoftwares;
                        }

                    }
                }
                //分布堆叠
                if (deviceStuckType == Model.DataGridItemMain.DeviceStuckType.Distributedstuck)
                {
                    //分布堆叠V5
                    if (IsDeviceV5(device, dc) == true)
                    {
                        //19年12月27日添加设备非堆叠与分布堆叠转换
                        cmdResult = dc.ExecCmd("display boot-loader", 20);
                        // Distributed stacks fetch the listing a second time, and the fresh reply
                        // replaces cmdResult. The flattened copy made at the start is not used in
                        // this branch.
                        Lgr.Info("分布堆叠V5 boot-loader回显：" + cmdResult);

                        #region 分布堆叠V5
                        // Split into lines so that each chassis/slot sentence is matched on its
                        // own line. Unlike the other branches, the location comes from the listing
                        // itself as "Chassis<c>#Slot<s>".
                        Regex regex = new Regex("\\n");
                        string[] lines = regex.Split(cmdResult);

                        if (mainOrBackup == "Current")
                        {
                            // slot 2 Next boot software :flash:/s5500v5-cmw520-r3301p01.app
                            //The next backup boot file of slot 2 is :s5500v5-cmw520-r3304p01.bin The current boot file of slot 2 is :s5500v5-cmw520-r3303p01.bin
                            regex = new Regex(@"The current boot file of chassis ([0-9]+) slot ([0-9]+) is\s*:\s*(.*.bin)");
                        }
                        else
                        {
                            regex = new Regex(@"The next backup boot file of chassis ([0-9]+) slot ([0-9]+) is\s*:\s*(.*.bin)");
                        }
                        foreach (string line in lines)
                        {
                            var linereplace = line.Replace("\r", "");
                            if (regex.IsMatch(linereplace.Trim()))
                            {
                                // For a line "The current boot file of chassis 1 slot 2 is :
                                // x.bin" the entry is "Chassis1#Slot2#x.bin": group 1 is the
                                // chassis, group 2 the slot and group 3 the image.
                                runningSoftwares.Add("Chassis" + regex.Match(linereplace.Trim()).Groups[1].ToString() + "#Slot"
                                    + regex.Match(linereplace.Trim()).Groups[2].ToString() + "#" + regex.Match(linereplace.Trim()).Groups[3].ToString());
                                Lgr.Info("16当前运行软件为为：Chassis" + regex.Match(linereplace.Trim()).Groups[1].ToString() + "#Slot"
                                    + regex.Match(linereplace.Trim()).Groups[2].ToString() + "#" + regex.Match(linereplace.Trim()).Groups[3].ToString());
                            }
                        }
                        // Returns the chassis-qualified entries at once. The board fallback runs
                        // only when none were found.
                        if (runningSoftwares.Count > 0)
                        {
                            return runningSoftwares;
                        }

                        //记录华三双引擎相关语句标识
                        //<device>display version
                        //Copyright (c) 2010-2018 New H3C Technologies Co., Ltd. All rights reserved.
                        //Without the owner's prior written consent,
                        //no decompiling or reverse-engineering shall be allowed.

                        //H3C S5500V5-52C-EI-D Software Revision R3307P01, Release 1111
                        //H3C Comware Software, Version 5.20, Feature 4528
                        //Copyright (c) 2010-2018 New H3C Technologies Co., Ltd. All rights reserved.
                        //Without the owner's prior written consent,
                        //no decompiling or reverse-engineering shall be allowed.
                        //H3C S5500V5-52C-EI-D  uptime is 0 week, 0 day, 2 hours, 3 minutes

                        //Slot 1 CPU 0:
                        //H3C S5500V5-52C-EI-D with 1 Processor
                        //256M   bytes SDRAM
                        //256M   bytes Nand Flash Memory
                        //15M    bytes CF Card

                        //Slot 5 CPU 0:
                        //  H3C S5500V5-SI1 Hardware Version is REV.A
                        //  PCB 1 Version is VER.A 
                        //  BootROM Version is 1.41
                        //  CPLD 1 Version is 1.0
                        //  CPLD 2 Version is 1.0
                        //512M   bytes SDRAM
                        //1024M  bytes Nand Flash Memory
                        //15M    bytes CF Card

                        // Basic    Software Version: 5.20.1
                        // Basic    System Version:   H3C5500V5
                        // Module in Service: SI  //引擎板子
                        //         BOARD TYPE:           SI-1            //引擎板子
                        //         DramSize:             512M            //引擎板子
                        //         BootromName:         1.41            //引擎板子
                        //         BootromVersion:      1.41            //引擎板子

                        regex = new Regex("\\n");
                        lines = regex.Split(cmdResult);
                        // Fallback: primary and slave ".app" images per board. The "chassis <n> "
                        // part is optional and captured only by name, so group 1 is the board
                        // number and group 2 the image.
                        if (mainOrBackup == "Current")
                        {
                            regex = new Regex(@"The primary app to boot of (?:chassis (?<chassis>[0-9]+) )?board ([0-9]+) at this time is:\s*(.*.app)");
                        }
                        else if (mainOrBackup == "Backup startup")
                        {
                            regex = new Regex(@"The slave app to boot of (?:chassis (?<chassis>[0-9]+) )?board ([0-9]+) at next time is:\s*(.*.app)");
                        }
                        // Candidate locations come from the distributed-stack helper, called with
                        // true. An image is attached to every entry whose final number equals
                        // the board number and, when the line names a chassis, whose preceding
                        // number equals that chassis.
                        var TempDeviceChassisSlot = GetDistributedStuckDeviceChassisSlotList(device, dc, true);
                        // Group 1 takes the whole final number of an entry and the named group
                        // the number before it, if any. For "Chassis1#Slot2" group 1 is "2" and
                        // the chassis "1".
                        Regex entryRegex = new Regex(@"(?:(?<chassis>[0-9]+)\D+)?([0-9]+)$");
                        foreach (string line in lines)
                        {
                            var linereplace = line.Replace("\r", "");
                            if (regex.IsMatch(linereplace))
                            {
                                foreach (string slotEntry in TempDeviceChassisSlot)
                                {
                                    Lgr.Info(slotEntry);
                                    if (entryRegex.IsMatch(slotEntry) && regex.Match(linereplace).Groups[1].ToString() == entryRegex.Match(slotEntry).Groups[1].ToString()
                                        && (!regex.Match(linereplace).Groups["chassis"].Success || regex.Match(linereplace).Groups["chassis"].ToString() == entryRegex.Match(slotEntry).Groups["chassis"].ToString()))
                                    {
                                        // The entry is the helper's text plus "#<image>". A helper
                                        // entry "Chassis1#Slot2" and board 2 give
                                        // "Chassis1#Slot2#x.app", and several entries with the
                                        // same final number each receive the image when the
                                        // line names no chassis.
                                        runningSoftwares.Add(slotEntry + "#" + regex.Match(linereplace).Groups[2].ToString());
                                        Lgr.Info("9当前运行软件为为：" + (slotEntry + "#" + regex.Match(linereplace).Groups[2].ToString()));
                                    }
                                }
                            }
                        }
                        // V5 stacks that match neither form fall through to the final return with
                        // an empty list.
                        if (runningSoftwares.Count > 0)
                        {
                            return runningSoftwares;
                        }
                        #endregion
                    }
                    else
                    {
                        //19年12月27日添加设备非堆叠与分布堆叠转换
                        cmdResult = dc.ExecCmd("display boot-loader", 20);
                        // V7 stacks flatten the fresh reply in place, so in this branch cmdResult
                        // no longer holds line breaks.
                        cmdResult = cmdResult.Replace("\n", "");
                        cmdResult = cmdResult.Replace("\r", "");
                        Lgr.Info("分布堆叠V7 boot-loader回显：" + cmdResult);
                        //<device>dis boot-loader

                        //Software images on slot 1, chassis 1 :
                        //Boot image:      flash:/mcu.bin
                        //*Boot image:      flash:/SChannel-boot.img
                        //System image:    flash:/SChannel.img
                        //*Boot image:      flash:/SChannel-boot.img
                        //System image:    flash:/SChannel.img
                        //This time: slot 3 
                        //Primary Software images is :flash:/SChannel.img
                        //Backup Software images is :flash:/SChannel.img
                        //Current Software images is attribute : Main
                        //************************************************

                        //1. 设备在位情况
                        //当前设备在位时刻:  2008-01-24 12:22:25 +08:00
                        //槽位号 类型              CPLD(0/1) Hardware      Status  Role
                        //1      S7508E-V          2.0                     Normal  Standby
                        //2      S7508E-V          2.0                     Normal  Standby
                        //3      ISP-S-SUP         3.0                     Normal  Master
                        //4      S7500E-SPWRDC                             Normal  Standby

                        #region 分布堆叠V7
                        tempCmdResult = cmdResult;
                        //如果有多条记录取最后一条
                        List<string> TempList = new List<string>();
                        // Chunks the text at each "The next primary", walking backward as
                        // elsewhere. Without that phrase the list stays empty and no entry is
                        // produced.
                        Regex regex = new Regex("The next primary");
                        if (regex.IsMatch(tempCmdResult))
                        {
                            while (true)
                            {
                                //一直到结尾没检索到跳出
                                if (tempCmdResult.LastIndexOf("The next primary") == -1)
                                {
                                    break;
                                }
                                //直到最后倒数一条记录
                                if (tempCmdResult.LastIndexOf("The next primary") == 0)
                                {
                                    TempList.Add(tempCmdResult);
                                    break;
                                }
                                TempList.Add(tempCmdResult.Substring(tempCmdResult.LastIndexOf("The next primary")));
                                tempCmdResult = tempCmdResult.Substring(0, tempCmdResult.LastIndexOf("The next primary"));
                            }
                        }
                        //分布堆叠V7
                        // The current boot file of chassis 1 slot 1 is 
                        // :s5130va-cmw520-r3307p05.bin
                        //The next backup boot file of chassis 1 slot 1 is 
                        //:s5130va-cmw520-r3304p01.bin The current boot
                        //file of chassis 1 slot 1 is :s5130va-cmw520-r3307p05.bin
                        if (mainOrBackup == "Current")
                        {
                            // The chassis and slot come from groups 1 and 2, and the boot and
                            // system images from groups 3 and 4. The backup form also needs "The
                            // current boot" after the pair within the same chunk.
                            regex = new Regex(@"The current boot file of chassis ([0-9]+) slot ([0-9]+) is\s*:\s*(.*boot.*.bin)\s*(.*system.*.bin)");
                        }
                        else
                        {
                            regex = new Regex(@"The next backup boot file of chassis ([0-9]+) slot ([0-9]+) is\s*:\s*(.*boot.*.bin)\s*(.*system.*.bin).*The current boot");
                        }

                        // Each chunk runs from one "The next primary" to the next, so the
                        // chassis/slot sentence that matches must lie inside that block.
                        foreach (string line in TempList)
                        {
                            string lineReplace;
                            lineReplace = line.Replace("\n", "").Trim();
                            lineReplace = line.Replace("\r", "").Trim();
                            if (regex.IsMatch(lineReplace))
                            {
                                // Two entries per matching chunk, in the form
                                // "Chassis1#Slot1#<boot image>" followed by
                                // "Chassis1#Slot1#<system image>".
                                runningSoftwares.Add("Chassis" + regex.Match(lineReplace).Groups[1].ToString() + "#Slot" + regex.Match(lineReplace).Groups[2].ToString() + "#" + regex.Match(lineReplace).Groups[3].ToString());
                                runningSoftwares.Add("Chassis" + regex.Match(lineReplace).Groups[1].ToString() + "#Slot" + regex.Match(lineReplace).Groups[2].ToString() + "#" + regex.Match(lineReplace).Groups[4].ToString());
                                Lgr.Info("17当前运行软件为为：Chassis" + regex.Match(lineReplace).Groups[1].ToString() + "#Slot" + regex.Match(lineReplace).Groups[2].ToString() + "#" + regex.Match(lineReplace).Groups[3].ToString());
                                Lgr.Info("17当前运行软件为为：Chassis" + regex.Match(lineReplace).Groups[1].ToString() + "#Slot" + regex.Match(lineReplace).Groups[2].ToString() + "#" + regex.Match(lineReplace).Groups[4].ToString());

                            }
                        }
                        // With no matching chunk, control leaves the branch and reaches the final
                        // return.
                        if (runningSoftwares.Count > 0)
                        {
                            return runningSoftwares;
                        }
                        #endregion
                    }
                }
                // Reached by any branch that found nothing and by stack types outside the four
                // handled ones, and the empty list is returned as is.
                return runningSoftwares;
            }
            catch (EvleliaDeviceConnException ex)//通讯异常
            {
                // Communication failures keep their own error code and reason when rethrown
                // through the helper. The null return is reached only if the helper returns
                // instead of throwing.
                Lgr.Error(ex.ErrorCode);
                EvleliaExceptionThrowHelper.Throw(ex.ErrorCode, ex.Reason);
                return null;
            }
            catch (EvleliaException ex)
            {
                // Coded exceptions raised inside the method are logged with a localized message
                // and passed on to the caller.
                Lgr.Error(LocalMessageManager.Instance.GetMessage("pilotdeploy_common_getcurrunbackupsoftfail"));
                throw ex;
            }
            catch (Exception ex)
            {
                // Anything else, such as an index error from the slot-list lookup, is logged in
                // full and replaced by a coded exception carrying one fixed code.
                Lgr.Error(ex.ToString());
                EvleliaExceptionThrowHelper.Throw(220000006);
                return null;
            }
        }
        #endregion
    }
}
