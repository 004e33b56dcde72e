/*
 * Gather-command helper of the troubleshooting wizard: parses gather.txt / precondition command lines
 * into CommandItems, runs them on a NewDeviceCommunication session in the view they name, reads a
 * script's gather file for preview, parses the analysis script's result XML into tables and writes
 * them to a Word report, and re-checks the device before a run.
 * Part 015 has a CommandUtil of its own (same line grammar for the commands both parts use); 017
 * cannot reference 015's assembly and its wizard knows more kinds of lines, so it keeps this one.
 * Line grammar (one command per line inside [exec_begin]..[exec_end]; lists are '|'-separated):
 *   CONFIG -total <seconds>                               whole gather time
 *   COMMAND -view <user|system|hide> {cmd}                run once
 *   SUBSYS_COMMAND -view <view> {cmd}                     run once (sub-system command)
 *   WAIT_COMMAND -view <view> {cmd}                       run once, waiting longer for the output
 *   START_END_COMMAND -view <view> {cmd}                  run at the start and again at the end
 *   PERIODIC_COMMAND -view <view> -periodic <seconds> {cmd}
 *   CONTINUOUS_COMMAND -view <view> -continues <count>,<seconds> {cmd}
 *   INTERVAL_COMMAND -view <view> -interval <seconds|-1> {debug on|...} {debug off|...} [{mid cmd|...}] [-tips <text>]
 *   PAUSE_COMMAND -time <seconds|-1> [-tips <text>]       -1: until the user resumes
 *   TIPS_COMMAND {text}
 *   TELNET_COMMAND {ip} {user|password}  /  QUITTELNET_COMMAND  /  QUITSUBSYS_COMMAND
 *   SPECIAL_COMMAND {hex code} {label}                    sends one control character
 *   CHANGE_COMMAND {cmd}                                  a command that may move to another board
 *   QUIT_COMMAND {cmd} / RETURN_COMMAND {cmd}
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using Aspose.Words;
using Aspose.Words.Tables;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Utils.Communication;
using Evlelia.DeviceCommuniactionModule;
using Evlelia.TroubleShooting.Model;
using Evlelia.TroubleShooting.Model.GatherCommand;
using Evlelia.TroubleShooting.Model.preContidion;
using Evlelia.TroubleShooting.Service;
using Evlelia.TroubleShooting.Service.Interface;
using log4net;

namespace Evlelia.TroubleShooting.Util
{
    /// <summary>
    /// Instance methods share no state: the only fields are the static logger and the static
    /// regexes, so one instance can serve any number of parse and run calls.
    /// </summary>
    public class CommandUtil
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(CommandUtil));

        /// <summary>Seconds a WAIT_COMMAND waits for its output.</summary>
        private const int WaitCommandTimeoutSeconds = 300;

        /// <summary>
        /// Only the number after the option is kept. The option name in group 1 is not checked, so
        /// "CONFIG -anything 30" also yields arg 30.
        /// </summary>
        private static readonly Regex ConfigReg = new Regex(@"^CONFIG\s-(.+?)\s(\d+)", RegexOptions.IgnoreCase);
        /// <summary>
        /// Groups: 1 view, 2 seconds (a minus sign is allowed), 3 debug-on list, 4 debug-off list,
        /// 5 optional middle list, 6 optional tips up to the end of the line. Brace contents are
        /// matched lazily, so a '}' inside a command ends its group early.
        /// </summary>
        private static readonly Regex IntervalReg = new Regex(@"^INTERVAL_COMMAND\s-view\s(.+?)\s-interval\s(-?\d+)\s\{(.+?)\}\s\{(.+?)\}(?:\s\{(.+?)\})?(?:\s-tips\s(.*))?$", RegexOptions.IgnoreCase);
        private static readonly Regex PeriodicReg = new Regex(@"^PERIODIC_COMMAND\s-view\s(.+?)\s-periodic\s(\d+)\s\{(.+?)\}$", RegexOptions.IgnoreCase);
        private static readonly Regex ContinuousReg = new Regex(@"^CONTINUOUS_COMMAND\s-view\s(.+?)\s-continues\s(\d+),(\d+)\s\{(.+?)\}$", RegexOptions.IgnoreCase);
        private static readonly Regex PauseReg = new Regex(@"^PAUSE_COMMAND\s-time\s(-?\d+)(?:\s-tips\s(.*))?$", RegexOptions.IgnoreCase);
        private static readonly Regex TipsReg = new Regex(@"^TIPS_COMMAND\s\{(.*)\}$", RegexOptions.IgnoreCase);
        /// <summary>
        /// The second brace is split into user and password at its first '|'. Either part may be
        /// empty.
        /// </summary>
        private static readonly Regex TelnetReg = new Regex(@"^TELNET_COMMAND\s\{(.+?)\}\s\{(.*?)\|(.*?)\}$", RegexOptions.IgnoreCase);
        /// <summary>
        /// The first brace accepts only hexadecimal digits; parsing keeps the text as written and
        /// does not convert it.
        /// </summary>
        private static readonly Regex SpecialReg = new Regex(@"^SPECIAL_COMMAND\s\{([0-9A-Fa-f]+)\}\s\{(.+?)\}$", RegexOptions.IgnoreCase);
        private static readonly Regex ChangeReg = new Regex(@"^CHANGE_COMMAND\s\{(.+?)\}$", RegexOptions.IgnoreCase);
        /// <summary>
        /// Group 1 is the keyword, lowered later to become op. The *? quantifiers also let an empty
        /// view or empty braces match.
        /// </summary>
        private static readonly Regex ViewCmdReg = new Regex(@"^(COMMAND|SUBSYS_COMMAND|WAIT_COMMAND|START_END_COMMAND)\s-view\s(.*?)\s\{(.*?)\}$", RegexOptions.IgnoreCase);
        private static readonly Regex QuitReg = new Regex(@"^(QUIT_COMMAND|RETURN_COMMAND)\s\{(.+?)\}$", RegexOptions.IgnoreCase);

        /// <summary>Parses one command line; null when the line follows no known form.</summary>
        public CommandItem parseCommandItem(String strLine)
        {
            // Every item returned carries the raw line in strLine.
            CommandItem item = new CommandItem { strLine = strLine };
            Match m;
            // IgnoreCase lets the regex accept "config", but StartsWith is case-sensitive. A
            // lower-case config line therefore matches none of the forms and the method returns
            // null.
            if ((m = ConfigReg.Match(strLine)).Success && strLine.StartsWith("CONFIG"))
            {
                item.op = "config";
                item.arg = int.Parse(m.Groups[2].Value);
                return item;
            }
            if ((m = IntervalReg.Match(strLine)).Success)
            {
                item.op = "interval_command";
                item.view = m.Groups[1].Value;
                // int.Parse throws OverflowException for a digit run beyond the Int32 range. This
                // method has no catch, so that exception reaches the caller, as it does at every
                // int.Parse below.
                item.arg = int.Parse(m.Groups[2].Value);
                item.cmd1 = m.Groups[3].Value.Split('|');
                item.cmd2 = m.Groups[4].Value.Split('|');
                // Each middle command becomes a plain run-once item in the interval's view, with
                // its text as both cmd1[0] and strLine. Example: "{disp a|disp b}" yields two
                // items.
                if (m.Groups[5].Success)
                {
                    List<CommandItem> mids = new List<CommandItem>();
                    foreach (string mid in m.Groups[5].Value.Split('|'))
                    {
                        mids.Add(new CommandItem { op = "command", view = item.view, cmd1 = new[] { mid }, strLine = mid });
                    }
                    item.midDebugCmds = mids.ToArray();
                }
                // Absent tips give null, not an empty string.
                item.tips = m.Groups[6].Success ? m.Groups[6].Value : null;
                return item;
            }
            if ((m = PeriodicReg.Match(strLine)).Success)
            {
                item.op = "periodic_command";
                item.view = m.Groups[1].Value;
                item.arg = int.Parse(m.Groups[2].Value);
                item.cmd1 = m.Groups[3].Value.Split('|');
                return item;
            }
            if ((m = ContinuousReg.Match(strLine)).Success)
            {
                item.op = "continues_command";
                item.view = m.Groups[1].Value;
                // Example: "-continues 5,10" gives continues_count 5 and continues_time 10.
                item.continues_count = int.Parse(m.Groups[2].Value);
                item.continues_time = int.Parse(m.Groups[3].Value);
                item.cmd1 = m.Groups[4].Value.Split('|');
                return item;
            }
            if ((m = PauseReg.Match(strLine)).Success)
            {
                item.op = "pause_command";
                item.arg = int.Parse(m.Groups[1].Value);
                item.tips = m.Groups[2].Success ? m.Groups[2].Value : null;
                return item;
            }
            if ((m = TipsReg.Match(strLine)).Success)
            {
                item.op = "tips_command";
                item.tips = m.Groups[1].Value;
                return item;
            }
            if ((m = TelnetReg.Match(strLine)).Success)
            {
                item.op = "telnet_command";
                item.cmd1 = new[] { m.Groups[1].Value };
                // cmd2[0] is the user and cmd2[1] the password.
                item.cmd2 = new[] { m.Groups[2].Value, m.Groups[3].Value };
                return item;
            }
            // Trim makes surrounding whitespace irrelevant for these two keywords. The regex forms
            // are anchored with ^, so a leading space makes them fail.
            if (strLine.Trim().Equals("QUITTELNET_COMMAND", StringComparison.OrdinalIgnoreCase))
            {
                item.op = "quittelnet_command";
                return item;
            }
            if (strLine.Trim().Equals("QUITSUBSYS_COMMAND", StringComparison.OrdinalIgnoreCase))
            {
                item.op = "quitsubsys_command";
                return item;
            }
            if ((m = SpecialReg.Match(strLine)).Success)
            {
                item.op = "special_command";
                item.cmd1 = new[] { m.Groups[1].Value };
                item.cmd2 = new[] { m.Groups[2].Value };
                return item;
            }
            if ((m = ChangeReg.Match(strLine)).Success)
            {
                item.op = "change_command";
                item.cmd1 = new[] { m.Groups[1].Value };
                return item;
            }
            if ((m = ViewCmdReg.Match(strLine)).Success)
            {
                // op becomes command, subsys_command, wait_command or start_end_command; the flags
                // below are the only other difference between them at parse time.
                item.op = m.Groups[1].Value.ToLower();
                item.view = m.Groups[2].Value;
                item.cmd1 = m.Groups[3].Value.Split('|');
                // The flags hold the string "yes"; other ops leave them null.
                if (item.op == "subsys_command") item.subSys = "yes";
                if (item.op == "wait_command") item.waitCmdArg = "yes";
                return item;
            }
            if ((m = QuitReg.Match(strLine)).Success)
            {
                item.op = m.Groups[1].Value.ToLower();
                item.cmd1 = m.Groups[2].Value.Split('|');
                return item;
            }
            // Unknown lines yield null, so a caller has to test the result before using it.
            return null;
        }

        /// <summary>Runs one command item and returns its output.</summary>
        public String executeCommand(CommandItem item, NewDeviceCommunication deviceCommuniaction)
        {
            // [0] is the only echo. Any exception from the view switch or the command propagates
            // unchanged.
            return getEchoByCommand(new List<CommandItem> { item }, deviceCommuniaction)[0];
        }

        /// <summary>Runs the items one by one, each in its view (user, system, hide), and returns their outputs.</summary>
        public List<String> getEchoByCommand(List<CommandItem> commandItems, NewDeviceCommunication deviceCommuniaction)
        {
            List<String> cmdEchos = new List<String>();
            try
            {
                foreach (CommandItem item in commandItems)
                {
                    // Echoes are returned in item order, one per item. Only cmd1[0] of each item
                    // is sent, so further '|' parts of a line are not run here.
                    cmdEchos.Add(ExecuteInView(item.view, () => ExecuteIgnoreView(item, deviceCommuniaction), deviceCommuniaction));
                }
            }
            catch (EvleliaDeviceConnException)
            {
                // On a connection exception "return" is sent before rethrowing, so the session
                // leaves system view. Other exceptions pass through without it, and echoes
                // collected so far are discarded.
                deviceCommuniaction.ExecCmd("return");
                throw;
            }
            return cmdEchos;
        }

        /// <summary>Runs one command of a debug capture (turning debugging on or off) in the given view.</summary>
        public String executeDebugCmd(String cmd, String view, NewDeviceCommunication deviceCommuniaction)
        {
            try
            {
                // The command is trimmed, and op is not looked at, so a debug command always goes
                // through the ExecCmd overload without a timeout argument.
                return ExecuteInView(view, () => deviceCommuniaction.ExecCmd(cmd.Trim()), deviceCommuniaction);
            }
            catch (EvleliaDeviceConnException)
            {
                deviceCommuniaction.ExecCmd("return");
                throw;
            }
        }

        /// <summary>Fails when leaving a telnet hop brought no output back (the session did not return).</summary>
        public void checkQuitTelnet(String quitResult)
        {
            // Null and empty output both count as a failed quit.
            if (string.IsNullOrEmpty(quitResult))
            {
                EvleliaExceptionThrowHelper.Throw(EvleliaTroubleShootingErrorCode.QUIT_TELNET_FAILED);
            }
        }

        private static String ExecuteInView(String view, Func<String> run, NewDeviceCommunication deviceCommuniaction)
        {
            // A null view means user view. Case and surrounding spaces are ignored, so " System "
            // selects system view.
            string v = (view ?? "user").Trim().ToLower();
            if (v.Equals("user"))
            {
                return run();
            }
            if (v.Equals("system") || v.Equals("hide"))
            {
                // Both system and hide enter system-view first, and hide also sends _hide. A
                // single "return" after run leaves either one. If run throws, "return" is not sent
                // here; only the callers' catch of connection exceptions sends it.
                deviceCommuniaction.ExecCmd("system-view");
                if (v.Equals("hide"))
                {
                    deviceCommuniaction.ExecCmd("_hide");
                }
                string echo = run();
                deviceCommuniaction.ExecCmd("return");
                return echo;
            }
            // Any other view text raises PRECONDITION_VIEW_ERROR before anything is sent to the
            // device.
            EvleliaExceptionThrowHelper.Throw(EvleliaTroubleShootingErrorCode.PRECONDITION_VIEW_ERROR);
            return null;
        }

        private static String ExecuteIgnoreView(CommandItem commandItem, NewDeviceCommunication deviceCommuniaction)
        {
            // Only wait_command gets WaitCommandTimeoutSeconds. The ordinal comparison holds for
            // parsed items because parseCommandItem lowers op.
            if (commandItem.op.Equals("wait_command"))
            {
                return deviceCommuniaction.ExecCmd(commandItem.cmd1[0], WaitCommandTimeoutSeconds);
            }
            return deviceCommuniaction.ExecCmd(commandItem.cmd1[0]);
        }

        /// <summary>The text of a script's gather file: a file on disk (custom script) or a built-in script resource.</summary>
        public String readGatherCmd(String path)
        {
            try
            {
                // A path with a backslash, or an existing file, is read from disk as UTF-8.
                // Anything else is taken as a built-in resource name and read through the shared
                // InitScripts instance.
                if (path.Contains("\\") || File.Exists(path))
                {
                    return File.ReadAllText(path, Encoding.UTF8);
                }
                return InitScripts.instance.getFileContent(path);
            }
            catch (EvleliaException)
            {
                // Project exceptions keep their own code; only other failures are logged and
                // turned into VIEW_GATHER_CONTENT_FAILED.
                throw;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.ToString());
                EvleliaExceptionThrowHelper.Throw(EvleliaTroubleShootingErrorCode.VIEW_GATHER_CONTENT_FAILED);
                return null;
            }
        }

        /// <summary>
        /// 解析分析结果
        /// </summary>
        /// <param name="analysisResultStr">分析结果字符串</param>
        /// <returns>返回结果集的TableInfo列表</returns>
        public List<TableInfo> parseAnalysisResult(string analysisResultStr)
        {
            try
            {
                List<TableInfo> tableInfoList = new List<TableInfo>();
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.LoadXml(analysisResultStr);   //加载xml文件    
                // Expected shape: a root "tables" element; each child table has name and type
                // attributes, a tableHead element and a tableDate element whose children are rows
                // of cells. A missing element or attribute ends in a NullReferenceException, which
                // the catch turns into ANALYSIS_GATHERRESULT_ERROR.
                XmlNode root = xmlDocument.SelectSingleNode("tables");   //根节点
                foreach (XmlNode tableNode in root.ChildNodes)
                {
                    TableInfo tableInfo = new TableInfo();
                    List<CellInfo> tableHead = new List<CellInfo>();
                    List<List<CellInfo>> tableData = new List<List<CellInfo>>();
                    tableInfo.tableName = tableNode.Attributes["name"].Value;    //表名
                    tableInfo.tableType = tableNode.Attributes["type"].Value;    //表类型，"0"代表横向表格，"1"代表纵向表格

                    XmlNode headNode = tableNode.SelectSingleNode("tableHead");
                    foreach (XmlNode headTitle in headNode.ChildNodes)
                    {
                        tableHead.Add(ToCellInfo(headTitle));
                    }
                    tableInfo.tableHead = tableHead;

                    XmlNode dataNode = tableNode.SelectSingleNode("tableDate");
                    // isSuccess starts true and is ANDed once per row, so a table with no data
                    // rows counts as successful. Example: a 3-column head with rows of 3 and 2
                    // cells gives false.
                    tableInfo.isSuccess = true;
                    foreach (XmlNode rowNode in dataNode.ChildNodes)
                    {
                        List<CellInfo> rowData = new List<CellInfo>();
                        foreach (XmlNode colNode in rowNode.ChildNodes)
                        {
                            rowData.Add(ToCellInfo(colNode));
                        }

                        int curNumber = rowData.Count;
                        int conDitionNumber = tableHead.Count;
                        // A table is analysed successfully when each of its rows fills the head's columns.
                        tableInfo.isSuccess &= curNumber == conDitionNumber;
                        // Rows are kept whether or not their width matches the head.
                        tableData.Add(rowData);
                    }
                    tableInfo.tableData = tableData;
                    tableInfoList.Add(tableInfo);
                }
                return tableInfoList;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.ToString());
                EvleliaExceptionThrowHelper.Throw(EvleliaTroubleShootingErrorCode.ANALYSIS_GATHERRESULT_ERROR);
                return null;
            }
        }

        /// <summary>A result cell: its text (value) and optional color, format and size attributes.</summary>
        private static CellInfo ToCellInfo(XmlNode node)
        {
            // The value attribute is required: a cell without it throws, and parseAnalysisResult
            // maps that to its error code. The other attributes become null when absent.
            return new CellInfo
            {
                content = node.Attributes["value"].Value,
                color = node.Attributes["color"] == null ? null : node.Attributes["color"].Value,
                format = node.Attributes["format"] == null ? null : node.Attributes["format"].Value,
                size = node.Attributes["size"] == null ? null : node.Attributes["size"].Value
            };
        }

        /// <summary>
        /// Builds the report in one pass: a title and a table-of-contents field, a page break, a
        /// level-1 heading, then for each table a level-2 heading followed by the table. It returns
        /// true once saved, and nothing is saved if a step before Save fails.
        /// </summary>
        public bool exportWords(List<TableInfo> tableList, string analysisDocPath)
        {
            try
            {
                Document doc = new Document();
                DocumentBuilder builder = new DocumentBuilder(doc);

                builder.ParagraphFormat.Alignment = ParagraphAlignment.Center;
                builder.Font.Size = 40;
                builder.Font.Bold = true;
                builder.Writeln("目录");
                builder.ParagraphFormat.Alignment = ParagraphAlignment.Center;
                // ClearFormatting drops the 40-point bold title font, so the contents field uses
                // default font settings.
                builder.Font.ClearFormatting();
                // The field lists heading levels 1 to 3 as links; it stays empty until
                // UpdateFields runs before saving.
                builder.InsertTableOfContents(@"\o ""1-3"" \h \z \u");  //插入目录
                builder.InsertBreak(BreakType.PageBreak);   //换页

                builder.ParagraphFormat.StyleIdentifier = StyleIdentifier.Heading1;
                builder.ParagraphFormat.Alignment = ParagraphAlignment.Left;
                builder.Writeln("分析结果");      //写入分析结果标题
                builder.ParagraphFormat.StyleIdentifier = StyleIdentifier.Normal;
                builder.Writeln("");
                builder.Writeln("");
                for (int i = 0; i < tableList.Count; i++)
                {
                    builder.ParagraphFormat.StyleIdentifier = StyleIdentifier.Heading2;
                    builder.ParagraphFormat.Alignment = ParagraphAlignment.Left;
                    builder.Writeln(tableList[i].tableName);    //写入表名
                    builder.ParagraphFormat.StyleIdentifier = StyleIdentifier.Normal;
                    builder.ParagraphFormat.Alignment = ParagraphAlignment.Center;
                    // tableType is compared as text, so " 0" or any value other than "0" and "1"
                    // goes to the error branch.
                    if (tableList[i].tableType.Equals("0"))
                    {
                        builder.StartTable();//开始插入表格
                        // Horizontal layout: the head is the first row, and each data row follows
                        // with as many cells as it has, so a short row gives a short table row.
                        builder.RowFormat.Height = 20;

                        for (int j = 0; j < tableList[i].tableHead.Count; j++)
                        {
                            string cellHead = tableList[i].tableHead[j].content;//获取表头内容
                            builder.InsertCell();//表格插入单元格
                            builder.CellFormat.Borders.LineStyle = LineStyle.Single;//表格单元格边框样式
                            builder.CellFormat.Width = 60.00;//表格单元格宽度
                            builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;//垂直居中单元格内容
                            builder.CellFormat.VerticalMerge = CellMerge.None;//不合并单元格   
                            builder.CellFormat.HorizontalMerge = CellMerge.None;//不合并单元格
                            builder.Font.Size = 11;
                            builder.Write(cellHead);//写入文本数据
                        }
                        builder.EndRow();//结束添加行

                        /// 表格体操作，i代表行数，j代表列数...
                        foreach (List<CellInfo> readTableList in tableList[i].tableData)
                        {
                            for (int k = 0; k < readTableList.Count; k++)
                            {
                                string cellData = readTableList[k].content;//获取单元格内容
                                builder.InsertCell();//表格插入单元格
                                builder.CellFormat.Borders.LineStyle = LineStyle.Single;//表格单元格边框样式
                                builder.CellFormat.Width = 60.00;//表格单元格宽度
                                builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;//垂直居中单元格内容
                                builder.CellFormat.VerticalMerge = CellMerge.None;//不合并单元格   
                                builder.CellFormat.HorizontalMerge = CellMerge.None;//不合并单元格
                                builder.Font.Size = 11;
                                builder.Write(cellData);//写入文本数据
                            }
                            builder.EndRow();//结束添加行
                        }
                        builder.EndTable();//结束插入表格
                    }
                    else if (tableList[i].tableType.Equals("1"))      /// 纵向表格
                    {
                        // The vertical layout transposes the table: each head column becomes a row
                        // holding the data cells from the last row to the first, then the head
                        // cell. Example: head [A,B] and rows [a0,b0], [a1,b1] give rows [a1,a0,A]
                        // and [b1,b0,B]. A data row with fewer cells than the head throws, and the
                        // catch maps that to EXPORT_ANALYSIS_REPORT_ERROR.
                        builder.StartTable();//开始插入表格
                        builder.RowFormat.Height = 60;
                        /// 表格体操作，i代表行数，j代表列数...
                        for (int j = 0; j < tableList[i].tableHead.Count; j++)
                        {
                            /// 这层循环是为了表格体的排列
                            for (int k = tableList[i].tableData.Count - 1; k >= 0; k--)
                            {
                                string cellData = tableList[i].tableData[k][j].content;//获取单元格内容
                                builder.InsertCell();//表格插入单元格
                                // Text runs downward in 20-point-wide cells, which suits the
                                // 60-point row height set above.
                                builder.CellFormat.Orientation = TextOrientation.Downward;//表格单元格竖向文本
                                builder.CellFormat.Borders.LineStyle = LineStyle.Single;//表格单元格边框样式
                                builder.CellFormat.Width = 20.00;//表格单元格宽度
                                builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;//垂直居中单元格内容
                                builder.CellFormat.VerticalMerge = CellMerge.None;//不合并单元格   
                                builder.CellFormat.HorizontalMerge = CellMerge.None;//不合并单元格 
                                builder.Font.Size = 11;
                                builder.Write(cellData);//写入文本数据
                            }

                            /// 这个是为了补全表头读取的内容
                            string cellHead = tableList[i].tableHead[j].content;//获取表头内容
                            builder.InsertCell();//表格插入单元格
                            builder.CellFormat.Orientation = TextOrientation.Downward;//表格单元格竖向文本
                            builder.CellFormat.Borders.LineStyle = LineStyle.Single;//表格单元格边框样式
                            builder.CellFormat.Width = 20.00;//表格单元格宽度
                            builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;//垂直居中单元格内容
                            builder.CellFormat.VerticalMerge = CellMerge.None;//不合并单元格   
                            builder.CellFormat.HorizontalMerge = CellMerge.None;//不合并单元格 
                            builder.Font.Size = 11;
                            builder.Write(cellHead);

                            builder.EndRow();//结束添加行
                        }

                        builder.EndTable();//结束插入表格
                    }
                    else
                    {
                        /// 如果表格类型无法识别出来，直接抛异常
                        EvleliaExceptionThrowHelper.Throw(EvleliaTroubleShootingErrorCode.ANALYSISRESULT_TABLE_NOTLEDGE);
                    }

                    /// 最后一个表格insertBreak操作插入一个空白页，导致doc出问题
                    /// doc出问题一定得保证表格个数大于1并且插入break的表格不是最后一个表格
                    if (tableList.Count > 1 && i < tableList.Count - 1)
                    {
                        builder.InsertBreak(BreakType.PageBreak);   //换页
                    }
                }
                //保存doc文档
                doc.UpdateFields();

                // UpdateFields just above fills the contents field from the headings written. Save
                // stores the filled version, and Docx is used whatever the path's extension.
                doc.Save(analysisDocPath, SaveFormat.Docx); //保存成docx格式文件
                return true;
            }
            catch (EvleliaException he)
            {
                // Project exceptions, including ANALYSISRESULT_TABLE_NOTLEDGE for an unknown
                // tableType, are rethrown without logging. Every other exception is logged and
                // mapped to EXPORT_ANALYSIS_REPORT_ERROR.
                throw he;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.ToString());
                EvleliaExceptionThrowHelper.Throw(EvleliaTroubleShootingErrorCode.EXPORT_ANALYSIS_REPORT_ERROR);
                return false;
            }
        }

        /// <summary>
        /// 执行时候重新检验设备
        /// </summary>
        /// <param name="deviceCommuniaction"></param>
        /// <param name="deviceType"></param>
        /// <param name="deviceVersion"></param>
        /// <returns></returns>
        public DeviceStatusEnum CheckDeviceStatus(NewDeviceCommunication deviceCommuniaction, string deviceType, string deviceVersion)
        {
            try
            {
                IAnalysisEchoService analysisEchoService = new AnalysisEchoService();

                //显示当前用户模式下的设备版本且不分页显示
                string displayVersion = deviceCommuniaction.ExecCmd("display version", 20);
                // display version is sent with a timeout argument of 20. The returned array is
                // read as [0] version and [1] type, and the checks below use that order. An array
                // shorter than two elements throws and ends as DEVICE_ISDOWN.
                string[] deviceInfo = analysisEchoService.GetDeviceTypeAndVersion(displayVersion);

                // An empty version or type means the output could not be read, and that counts as
                // a changed device rather than a down one.
                if (deviceInfo[0].Equals("") || deviceInfo[1].Equals(""))
                {
                    return DeviceStatusEnum.DEVICE_CHANGE;
                }

                string currentDeviceVersion = deviceInfo[0];
                string currentDeviceType = deviceInfo[1];

                // Both comparisons are exact and case-sensitive, so "V100" against "v100" counts
                // as a change.
                if (!deviceVersion.Equals(currentDeviceVersion) || !deviceType.Equals(currentDeviceType))
                {
                    return DeviceStatusEnum.DEVICE_CHANGE;
                }

                return DeviceStatusEnum.DEVICE_NORMAL;
            }
            catch (Exception ex)
            {
                // Any exception, whether from the session, the parsing or a null parameter, is
                // reported as a down device, and the exception itself is dropped without logging.
                return DeviceStatusEnum.DEVICE_ISDOWN;

            }
        }

        /// <summary>
        /// The enum is nested, so callers write CommandUtil.DeviceStatusEnum. In this class only
        /// CheckDeviceStatus produces its values.
        /// </summary>
        public enum DeviceStatusEnum
        {
            /// <summary>
            /// 设备当机了
            /// </summary>
            DEVICE_ISDOWN,
            /// <summary>
            /// 设备型号已更换
            /// </summary>
            DEVICE_CHANGE,
            /// <summary>
            /// 设备正常
            /// </summary>
            DEVICE_NORMAL
        };
    }
}
