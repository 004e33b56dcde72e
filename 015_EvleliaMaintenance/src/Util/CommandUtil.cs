/*
 * Parses command lines from a gather template into CommandItem objects, runs them on a device
 * session, and turns analysis XML into a Word report. parseCommandItem picks the keyword by prefix
 * and uses a regex to read the view, timing numbers and pipe-separated command lists.
 * getEchoByCommand enters the view each item names, runs the item through executeCmdIngoreView,
 * leaves the view, and returns one echo per item in input order. parseAnalysisResult reads a
 * tables XML into TableInfo objects, and exportWords writes them as horizontal or transposed
 * tables after a table of contents. CheckDeviceStatus reruns display version to see whether a
 * device is still reachable and unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Evlelia.Maintenance.Model.GatherCommand;
using System.Text.RegularExpressions;
using Evlelia.DeviceCommuniactionModule;
using System.Xml;
using Evlelia.Maintenance.Model.preContidion;
using Aspose.Words;
using Aspose.Words.Tables;
using Aspose.Words.Drawing;
using Evlelia.Common.Model.CustomException;
using Evlelia.Maintenance.Manager;
using Evlelia.Maintenance.Service.Interface;
using Evlelia.Common.Utils.Communication;
using log4net;
using Evlelia.Maintenance.Service;
using Evlelia.Maintenance.Model;

namespace Evlelia.Maintenance.Util
{
    /// <summary>
    /// Holds no instance fields, only the static logger.
    /// </summary>
    class CommandUtil
    {
        /// <summary>
        /// Log声明
        /// </summary>
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(CommandUtil));

        /// <summary>
        /// Returns null for any line whose keyword prefix is unknown or whose regex fails. Prefixes
        /// are matched case-sensitively, so a lowercase keyword gives null even though the regexes
        /// ignore case. Each branch returns on its own, so the first matching prefix decides.
        /// </summary>
        public CommandItem parseCommandItem(String strLine)
        {
            CommandItem item = new CommandItem();

            /// 解析CONFIG命令
            if (strLine.StartsWith("CONFIG"))
            {
                // For example, "CONFIG -timeout 30" gives op "config" and arg 30. The option name
                // in group 1 is matched but not stored.
                Regex strReg = new Regex(@"^CONFIG\s-(.+?)\s(\d+)", RegexOptions.IgnoreCase);
                Match m = strReg.Match(strLine);
                if (m.Success)
                {
                    GroupCollection g = m.Groups;
                    item.op = "config";
                    // A digit run beyond int range makes int.Parse throw OverflowException instead
                    // of returning null; the same holds for every numeric group below.
                    item.arg = int.Parse(g[2].ToString());
                    item.strLine = strLine;
                    return item;
                }
                return null;
            }

            /// 解析INTERVAL_COMMAND命令
            if (strLine.StartsWith("INTERVAL_COMMAND"))
            {
                // For example, "INTERVAL_COMMAND -view system -interval 5 {a|b} {c}" gives view
                // "system", arg 5, cmd1 [a, b] and cmd2 [c].
                Regex strReg = new Regex(@"^INTERVAL_COMMAND\s-view\s(.+?)\s-interval\s(\d+)\s\{(.+?)\}\s\{(.+?)\}$", RegexOptions.IgnoreCase);
                Match m = strReg.Match(strLine);
                if (m.Success)
                {
                    GroupCollection g = m.Groups;
                    item.op = "interval_command";
                    item.view = g[1].ToString();
                    item.arg = int.Parse(g[2].ToString());
                    item.cmd1 = g[3].ToString().Split(new char[] { '|' });
                    item.cmd2 = g[4].ToString().Split(new char[] { '|' });
                    item.strLine = strLine;
                    return item;
                }
                return null;
            }
            /// 解析PERIODIC_COMMAND命令
            if (strLine.StartsWith("PERIODIC_COMMAND"))
            {
                // Same shape as INTERVAL_COMMAND but with one command list; for example,
                // "-periodic 10 {x}" gives arg 10 and cmd1 [x].
                Regex strReg = new Regex(@"^PERIODIC_COMMAND\s-view\s(.+?)\s-periodic\s(\d+)\s\{(.+?)\}$", RegexOptions.IgnoreCase);
                Match m = strReg.Match(strLine);
                if (m.Success)
                {
                    GroupCollection g = m.Groups;
                    item.op = "periodic_command";
                    item.view = g[1].ToString();
                    item.arg = int.Parse(g[2].ToString());
                    item.cmd1 = g[3].ToString().Split(new char[] { '|' });
                    item.strLine = strLine;
                    return item;
                }
                return null;
            }
            if (strLine.StartsWith("CONTINUOUS_COMMAND"))
            {
                // "-continues 3,10" sets continues_count to 3 and continues_time to 10. The op
                // text stored is "continues_command", which executeCmdIngoreView runs like a plain
                // command.
                Regex strReg = new Regex(@"^CONTINUOUS_COMMAND\s-view\s(.+?)\s-continues\s(\d+),(\d+)\s\{(.+?)\}$", RegexOptions.IgnoreCase);
                Match m = strReg.Match(strLine);
                if (m.Success)
                {
                    GroupCollection g = m.Groups;
                    item.op = "continues_command";
                    item.view = g[1].ToString();
                    item.continues_count = int.Parse(g[2].ToString());
                    item.continues_time = int.Parse(g[3].ToString());
                    item.cmd1 = g[4].ToString().Split(new char[] { '|' });
                    item.strLine = strLine;
                    return item;
                }
                return null;
            }

            /// 解析COMMAND命令
            if (strLine.StartsWith("COMMAND"))
            {
                // Unlike the other forms, this regex accepts an empty view and an empty brace
                // pair; "{}" splits into one empty command.
                Regex strReg = new Regex(@"^COMMAND\s\-view\s(.*?)\s\{(.*?)\}$", RegexOptions.IgnoreCase);
                Match m = strReg.Match(strLine);
                if (m.Success)
                {
                    GroupCollection g = m.Groups;
                    item.op = "command";
                    item.view = g[1].ToString();
                    item.cmd1 = g[2].ToString().Split(new char[] { '|' });
                    item.strLine = strLine;

                    return item;
                }
                return null;
            }

            /// 解析SUBSYS_COMMAND命令
            if (strLine.StartsWith("SUBSYS_COMMAND"))
            {
                // Parsed like COMMAND, but the item is flagged with subSys "yes".
                Regex strReg = new Regex(@"^SUBSYS_COMMAND\s-view\s(.+?)\s\{(.+?)\}$", RegexOptions.IgnoreCase);
                Match m = strReg.Match(strLine);
                if (m.Success)
                {
                    GroupCollection g = m.Groups;
                    item.op = "subsys_command";
                    item.view = g[1].ToString();
                    item.cmd1 = g[2].ToString().Split(new char[] { '|' });
                    item.subSys = "yes";
                    item.strLine = strLine;

                    return item;
                }
                return null;
            }

            /// 解析QUIT_COMMAND和RETURN_COMMAND命令
            if (strLine.StartsWith("QUIT_COMMAND") || strLine.StartsWith("RETURN_COMMAND"))
            {
                // The lazy first group takes the keyword itself, so "QUIT_COMMAND {quit}" gives op
                // "quit_command" and cmd1 [quit]. No view is read for these two forms.
                Regex strReg = new Regex(@"^(.+?)\s\{(.+?)\}$", RegexOptions.IgnoreCase);
                Match m = strReg.Match(strLine);
                if (m.Success)
                {
                    GroupCollection g = m.Groups;
                    item.op = g[1].ToString().ToLower();
                    item.cmd1 = g[2].ToString().Split(new char[] { '|' });
                    item.strLine = strLine;
                    return item;
                }
                return null;
            }
            /// 解析WAIT_COMMAND命令
            if (strLine.StartsWith("WAIT_COMMAND"))
            {
                // Sets waitCmdArg to "yes"; executeCmdIngoreView selects the waiting call by op,
                // not by this flag.
                Regex strReg = new Regex(@"^WAIT_COMMAND\s-view\s(.*?)\s\{(.*?)\}$", RegexOptions.IgnoreCase);
                Match m = strReg.Match(strLine);
                if (m.Success)
                {
                    GroupCollection g = m.Groups;
                    item.op = "wait_command";
                    item.view = g[1].ToString();
                    item.cmd1 = g[2].ToString().Split(new char[] { '|' });
                    item.waitCmdArg = "yes";
                    item.strLine = strLine;

                    return item;
                }
                return null;
            }

            /// 解析START_END_COMMAND命令
            if (strLine.StartsWith("START_END_COMMAND"))
            {
                // Parsed like COMMAND, under op "start_end_command".
                Regex strReg = new Regex(@"^START_END_COMMAND\s-view\s(.*?)\s\{(.*?)\}$", RegexOptions.IgnoreCase);
                Match m = strReg.Match(strLine);
                if (m.Success)
                {
                    GroupCollection g = m.Groups;
                    item.op = "start_end_command";
                    item.view = g[1].ToString();
                    item.cmd1 = g[2].ToString().Split(new char[] { '|' });
                    item.strLine = strLine;

                    return item;
                }
                return null;
            }
            // Lines that start with none of the keywords end here.
            return null;
        }
        /// <summary>
        /// 执行一条命令
        /// </summary>
        /// <param name="item"></param>
        /// <param name="deviceCommuniaction"></param>
        /// <returns></returns>
        public String executeCommand(CommandItem item, DeviceCommuniactionModule.DeviceCommuniaction deviceCommuniaction)
        {
            // Wraps the single item in a list and returns its only echo; the catch blocks only
            // pass exceptions on.
            try
            {
                List<CommandItem> items = new List<CommandItem>();
                items.Add(item);
                List<String> strEchos = getEchoByCommand(items, deviceCommuniaction);
                return strEchos[0];
            }
            catch (EvleliaDeviceConnException ce)
            {
                throw ce;
            }
            catch (EvleliaException he)
            {
                throw he;
            }
        }


        /// <summary>
        /// 根据指令清单，生成回显结果
        /// </summary>
        /// <param name="commandItems"></param>
        /// <param name="deviceCommuniaction"></param>
        /// <returns></returns>
        public List<String> getEchoByCommand(List<CommandItem> commandItems, DeviceCommuniactionModule.DeviceCommuniaction deviceCommuniaction)
        {
            // Echoes are added in the same order as commandItems, one per item.
            List<String> cmdEchos = new List<String>();
            try
            {
                foreach (CommandItem item in commandItems)
                {
                    // View names are compared after ToLower, so "System" and "SYSTEM" both reach
                    // the system branch.
                    if (item.view.ToLower().Equals("user"))
                    {
                        cmdEchos.Add(executeCmdIngoreView(item, deviceCommuniaction));
                    }
                    else if (item.view.ToLower().Equals("system"))
                    {
                        // Each system item enters system-view and leaves with return, so the next
                        // item starts in user view again.
                        deviceCommuniaction.ExecCmd("system-view");
                        cmdEchos.Add(executeCmdIngoreView(item, deviceCommuniaction));
                        deviceCommuniaction.ExecCmd("return");
                    }
                    else if (item.view.ToLower().Equals("hide"))
                    {
                        deviceCommuniaction.ExecCmd("system-view");
                        // The hide view is entered from system-view, and one return leaves both.
                        deviceCommuniaction.ExecCmd("_hide");
                        cmdEchos.Add(executeCmdIngoreView(item, deviceCommuniaction));
                        deviceCommuniaction.ExecCmd("return");
                    }
                    else
                    {
                        // Any other view name is reported through the throw helper as an
                        // unrecognised precondition view.
                        EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.PRECONDITION_VIEW_NOTLEDGE);
                    }
                }
            }
            catch (EvleliaDeviceConnException he)
            {
                // On a connection error, a return is sent before rethrowing, to leave whatever
                // view was entered. If that send throws as well, its exception replaces the
                // original.
                deviceCommuniaction.ExecCmd("return");
                throw he;
            }
            return cmdEchos;
        }

        private String executeCmdIngoreView(CommandItem commandItem, DeviceCommuniactionModule.DeviceCommuniaction deviceCommuniaction)
        {
            StringBuilder strEchos = new StringBuilder();

            try
            {
                // Only interval_command runs every command in both lists. Every other op runs only
                // cmd1[0], so any further pipe-separated commands are not sent.
                if (commandItem.op.Equals("interval_command"))
                {
                    /// 非最后一条命令使用ExecCmd方法立即执行
                    for (int i = 0; i < commandItem.cmd1.Length; i++)
                    {
                        String strEcho = "";
                        if (i == commandItem.cmd1.Length - 1)
                        {
                            // The last cmd1 command goes to ExecCmdOnce with arg times 60 as text;
                            // for example, arg 5 passes "300".
                            strEcho = deviceCommuniaction.ExecCmdOnce(
                                commandItem.cmd1[commandItem.cmd1.Length - 1],
                                (commandItem.arg * 60).ToString());
                        }
                        else
                        {
                            strEcho = deviceCommuniaction.ExecCmd(commandItem.cmd1[i]);
                        }

                        // Echoes are appended with no separator between them.
                        strEchos.Append(strEcho);
                    }

                    /// 剩余的命令也立即执行。主要针对那些交换机厂商为华为和思科但是操作系统版本不是VRP8的情况
                    for (int i = 0; i < commandItem.cmd2.Length; i++)
                    {
                        String strEcho = "";
                        strEcho = deviceCommuniaction.ExecCmd(commandItem.cmd2[i]);
                        strEchos.Append(strEcho);
                    }
                }
                else if (commandItem.op.Equals("wait_command"))
                {
                    // wait_command uses the waiting call, on its first command only.
                    String strEcho = deviceCommuniaction.ExecCmdWaitTimeout(commandItem.cmd1[0]);
                    strEchos.Append(strEcho);
                }
                else
                {
                    // Covers command, periodic, continues, subsys, start_end, quit and return
                    // items, each with its first command only.
                    String strEcho = deviceCommuniaction.ExecCmd(commandItem.cmd1[0]);
                    strEchos.Append(strEcho);
                }
                return strEchos.ToString();
            }
            catch (EvleliaDeviceConnException ce)
            {
                throw ce;
            }
        }

        /// <summary>
        /// 解析分析结果
        /// </summary>
        /// <param name="analysisResultStr">分析结果字符串</param>
        /// <returns>返回结果集的TableInfo列表</returns>
        public List<TableInfo> parseAnalysisResult(string analysisResultStr)
        {
            // Any missing node or attribute ends in an exception, which is logged and reported as
            // a parse error, so no partial list is ever returned.
            try
            {
                List<TableInfo> tableInfoList = new List<TableInfo>();
                XmlDocument xmlDocument = new XmlDocument();
                // Expected shape: a tables root holding table elements with name and type
                // attributes, each with a tableHead of value cells and a tableDate of rows of
                // value cells. For example, one table with head A, B and one row 1, 2 gives
                // tableHead [A, B] and tableData [[1, 2]].
                xmlDocument.LoadXml(analysisResultStr);   //加载xml文件    
                XmlNode root = xmlDocument.SelectSingleNode("tables");   //根节点
                // Every child of the root is treated as a table, whatever its element name.
                foreach (XmlNode tableNode in root.ChildNodes)
                {
                    TableInfo tableInfo = new TableInfo();
                    List<string> tableHead = new List<string>();
                    List<List<string>> tableData = new List<List<string>>();
                    tableInfo.tableName = tableNode.Attributes["name"].Value;    //表名
                    tableInfo.tableType = tableNode.Attributes["type"].Value;    //表类型，"0"代表横向表格，"1"代表纵向表格

                    XmlNode headNode = tableNode.SelectSingleNode("tableHead");
                    foreach (XmlNode headTitle in headNode.ChildNodes)
                    {
                        tableHead.Add(headTitle.Attributes["value"].Value);
                    }
                    tableInfo.tableHead = tableHead;

                    XmlNode dataNode = tableNode.SelectSingleNode("tableDate");
                    foreach (XmlNode rowNode in dataNode.ChildNodes)
                    {
                        List<string> rowData = new List<string>();
                        foreach (XmlNode colNode in rowNode.ChildNodes)
                        {
                            rowData.Add(colNode.Attributes["value"].Value);
                        }

                        // Row lengths are not compared with the head, so rows of any length reach
                        // exportWords.
                        int curNumber = rowData.Count;
                        int conDitionNumber = tableHead.Count;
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
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.PARSE_ANAYLSISRESULT_XML_ERROR);
                return null;
            }
        }

        /// <summary>
        /// Builds the report in memory, saves it as docx to analysisDocPath, and returns true.
        /// EvleliaException instances pass up unchanged; other failures are logged and reported as
        /// export errors.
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
                builder.Font.ClearFormatting();
                // The TOC field covers heading levels 1 to 3 and stays empty until UpdateFields
                // runs before saving. The Heading1 and Heading2 paragraphs below are what fill it.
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
                    // Type "0" writes a header row first, then one Word row per data row, with
                    // cells 60 points wide.
                    if (tableList[i].tableType.Equals("0"))
                    {
                        builder.StartTable();//开始插入表格
                        builder.RowFormat.Height = 20;

                        for (int j = 0; j < tableList[i].tableHead.Count; j++)
                        {
                            string cellHead = tableList[i].tableHead[j];//获取表头内容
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
                        foreach (List<string> readTableList in tableList[i].tableData)
                        {
                            // Each row gets as many cells as its own data has, so a row shorter
                            // than the head produces a shorter Word row.
                            for (int k = 0; k < readTableList.Count; k++)
                            {
                                string cellData = readTableList[k];//获取单元格内容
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
                        // Type "1" is transposed. Each head column becomes one Word row holding
                        // that column's values from the last data row to the first, with the head
                        // text last. For example, head [A, B] and data [[1, 2], [3, 4]] give rows
                        // "3 1 A" and "4 2 B".
                        builder.StartTable();//开始插入表格
                        builder.RowFormat.Height = 60;
                        /// 表格体操作，i代表行数，j代表列数...
                        for (int j = 0; j < tableList[i].tableHead.Count; j++)
                        {
                            /// 这层循环是为了表格体的排列
                            for (int k = tableList[i].tableData.Count - 1; k >= 0; k--)
                            {
                                // Every data row needs at least as many cells as the head; a
                                // shorter row throws here and ends up as an export error.
                                string cellData = tableList[i].tableData[k][j];//获取单元格内容
                                builder.InsertCell();//表格插入单元格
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
                            string cellHead = tableList[i].tableHead[j];//获取表头内容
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
                        EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.ANALYSISRESULT_TABLE_NOTLEDGE);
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

                // Fields, including the table of contents, are updated just before this save, so
                // the saved file already lists the headings.
                doc.Save(analysisDocPath, SaveFormat.Docx); //保存成docx格式文件
                return true;
            }
            catch (EvleliaException he)
            {
                throw he;
            }
            catch (Exception ex)
            {
                // Anything that is not an EvleliaException, Aspose errors included, is logged and
                // mapped to the export error code.
                Lgr.Error(ex.ToString());
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.EXPORT_ANALYSIS_REPORT_ERROR);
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
                // Used for the NewDeviceCommunication session, whose ExecCmd takes a second
                // argument of 20.
                IAnalysisEchoService analysisEchoService = new AnalysisEchoService();

                //显示当前用户模式下的设备版本且不分页显示
                string displayVersion = deviceCommuniaction.ExecCmd("display version", 20);
                // The parser's result is read with element 0 as the version and element 1 as the
                // type.
                string[] deviceInfo = analysisEchoService.GetDeviceTypeAndVersion(displayVersion);

                // If the echo can't be parsed into both values, the result is DEVICE_CHANGE rather
                // than DEVICE_ISDOWN.
                if (deviceInfo[0].Equals("") || deviceInfo[1].Equals(""))
                {
                    return DeviceStatusEnum.DEVICE_CHANGE;
                }

                string currentDeviceVersion = deviceInfo[0];
                string currentDeviceType = deviceInfo[1];

                // String.Equals is ordinal and case-sensitive. Stored type "T1" and version "V1"
                // against parsed ["V1", "T1"] give DEVICE_NORMAL, while a parsed "v1" gives
                // DEVICE_CHANGE.
                if (!deviceVersion.Equals(currentDeviceVersion) || !deviceType.Equals(currentDeviceType))
                {
                    return DeviceStatusEnum.DEVICE_CHANGE;
                }

                return DeviceStatusEnum.DEVICE_NORMAL;
            }
            catch (Exception ex)
            {
                // Any exception becomes DEVICE_ISDOWN, whether it comes from the session, the
                // parser, an array shorter than two, or a null argument.
                return DeviceStatusEnum.DEVICE_ISDOWN;

            }
        }

        /// <summary>
        /// 执行时候重新检验设备
        /// </summary>
        /// <param name="deviceCommuniaction"></param>
        /// <param name="deviceType"></param>
        /// <param name="deviceVersion"></param>
        /// <returns></returns>
        public DeviceStatusEnum CheckDeviceStatus(DeviceCommuniactionModule.DeviceCommuniaction deviceCommuniaction, string deviceType, string deviceVersion)
        {
            try
            {
                // The same checks for a DeviceCommuniaction session, which runs display version
                // through the one-argument ExecCmd.
                IAnalysisEchoService analysisEchoService = new AnalysisEchoService();

                //显示当前用户模式下的设备版本
                string displayVersion = deviceCommuniaction.ExecCmd("display version");
                string[] deviceInfo = analysisEchoService.GetDeviceTypeAndVersion(displayVersion);

                if (deviceInfo[0].Equals("") || deviceInfo[1].Equals(""))
                {
                    return DeviceStatusEnum.DEVICE_CHANGE;
                }

                string currentDeviceVersion = deviceInfo[0];
                string currentDeviceType = deviceInfo[1];

                // Version and type must both match exactly; either difference gives DEVICE_CHANGE.
                if (!deviceVersion.Equals(currentDeviceVersion) || !deviceType.Equals(currentDeviceType))
                {
                    return DeviceStatusEnum.DEVICE_CHANGE;
                }
                return DeviceStatusEnum.DEVICE_NORMAL;
            }
            catch (Exception ex)
            {
                // As in the other overload, every exception maps to DEVICE_ISDOWN.
                return DeviceStatusEnum.DEVICE_ISDOWN;
            }
        }

        /// <summary>
        /// The outcome of both CheckDeviceStatus overloads: down when the check threw, change when
        /// the version or type is missing or differs, normal otherwise.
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
