/*
 * Builds Word reports with the Aspose.Words DocumentBuilder, and deletes working directories. Each
 * public report method writes a centered title and a few left-aligned heading lines. It then
 * streams table rows cell by cell, appends an export-time footer and saves the document as Docx.
 * Every cell sets its border, shading, width and merge again, because the builder carries cell
 * formatting forward from one inserted cell to the next. The three static colors are shared by
 * every table. The policy-merge report hands its sub-sections to private helpers: some add rows to
 * the table the caller has open, and others start a table of their own.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Aspose.Words;
using Aspose.Words.Drawing;
using Aspose.Words.Tables;
using aw = Aspose.Words;

using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Maintenance.Model;
using Evlelia.Maintenance.Model.DomainPolicy;
using log4net;

namespace Evlelia.Maintenance.Util
{
    /// <summary>
    /// All members are static. The only shared state is the logger and three color fields, and the
    /// color fields are not readonly. An assignment to one of them in any method restyles every
    /// report built after it in the process.
    /// </summary>
    public class WordHelper
    {
        /// <summary>
        /// One logger serves every method here. The online, chip, offline and inspection reports
        /// log a localized message or the exception text before signalling failure. The
        /// policy-merge report logs the full exception and returns false instead.
        /// </summary>
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(WordHelper));

        /// <summary>
        /// Border color for every cell of every table this class builds. Changing it restyles all
        /// report kinds at once.
        /// </summary>
        static Color borderColor = Color.FromArgb(120, 192, 212);
        /// <summary>
        /// Shading for header rows and most label rows. It also covers every cell written by the
        /// policy-merge helpers, and the data rows with an even index in the inspection tables.
        /// </summary>
        static Color evenRowColor = Color.FromArgb(210, 234, 241);
        /// <summary>
        /// Second shading color. The inspection tables alternate it with evenRowColor by row index.
        /// The notice and chip tables use it for fixed label rows, and the inspection heading rows
        /// use it too.
        /// </summary>
        static Color oddRowColor = Color.FromArgb(165, 213, 226);

        /// <summary>
        /// 生成转化报告(芯片树设备)
        /// </summary>
        /// <param name="techAnnounce">上下文环境</param>
        /// <param name="fileExportPathPara">导出路径</param>
        /// <returns>导出结果</returns>
        public static bool CreateWordReportWithSyncForChip(TechAnnounce techAnnounce, string fileExportPathPara)
        {
            // flag stays false on every path that stops before the save. A caller that receives a
            // value gets true only after the document has been written.
            bool flag = false;
            try
            {
                // A null, empty or whitespace-only export directory ends the method with false
                // before any document is built or file created. No exception is raised for this
                // case.
                if (string.IsNullOrWhiteSpace(fileExportPathPara))
                {
                    return flag;
                }

                object missing = System.Reflection.Missing.Value;
                // The name is the target device's name, a space, and the local time to the second
                // with Chinese date-unit literals between the fields, then a fixed report suffix.
                // Two reports for the same device within one second produce the same path.
                string reportName = string.Format("{0} {1}报告.docx",
                                                  techAnnounce.TargetDevice.DeviceName,
                                                  DateTime.Now.ToString("yyyy年MM月dd日 HH时mm分ss秒"));

                // Path.Combine only joins the strings. The directory is not created here, so it
                // must already exist when the document is saved at the end.
                object fileName = Path.Combine(fileExportPathPara, reportName);
                // The license is loaded by a bare file name on every call, so it is resolved
                // relative to the process's current directory. Any exception from loading it
                // reaches the general catch below.
                var license = new License();
                license.SetLicense("Aspose.Words.lic");
                // Creates a new empty document. The builder's cursor sits at its end, so every
                // Write, Writeln and table call below appends in the order it runs.
                Document doc = new Document();
                DocumentBuilder builder = new DocumentBuilder(doc);


                //步骤1：插入标题
                builder.Font.Size = 14;
                // Title settings are 14 pt, bold, centered, with line spacing 15. They stick to
                // the builder and would carry into the next paragraph if not reset, which is why
                // each heading line below sets them again.
                builder.ParagraphFormat.LineSpacing = 15;
                builder.Bold = true;
                builder.ParagraphFormat.Alignment = ParagraphAlignment.Center;
                // The title is the notice's device name in literal double quotes, followed by a
                // fixed suffix meaning analysis result.
                builder.Writeln(string.Format("\"{0}\"分析结果", techAnnounce.TechAnnoDeviceName));

                //步骤2：插入内容
                builder.ParagraphFormat.ClearFormatting();
                // ClearFormatting resets only the paragraph settings. Font size and bold are
                // therefore set again explicitly, so this heading comes out left-aligned, 12 pt
                // and not bold.
                builder.Font.Size = 12;
                builder.ParagraphFormat.LineSpacing = 15;
                builder.Bold = false;
                builder.ParagraphFormat.Alignment = ParagraphAlignment.Left;

                // The heading lines put a tab between the label and the value, so the values line
                // up in one column. This line shows the device model.
                builder.Writeln(string.Format("设备型号：\t{0}", techAnnounce.TechAnnoDeviceType));

                // The same reset is repeated before each heading line. Each line therefore gets
                // identical formatting no matter what the previous Writeln left behind.
                builder.ParagraphFormat.ClearFormatting();
                builder.Font.Size = 12;
                builder.ParagraphFormat.LineSpacing = 15;
                builder.Bold = false;
                builder.ParagraphFormat.Alignment = ParagraphAlignment.Left;

                // This verbatim literal contains a real tab character rather than an escape
                // sequence. It produces the same label, tab, value layout as the escaped lines
                // around it, here for the device version.
                builder.Writeln(string.Format(@"设备版本：	{0}", techAnnounce.TechAnnoDeviceVersion));

                builder.ParagraphFormat.ClearFormatting();
                builder.Font.Size = 12;
                builder.ParagraphFormat.LineSpacing = 15;
                builder.Bold = false;
                builder.ParagraphFormat.Alignment = ParagraphAlignment.Left;

                // Device IP line. It is the last heading before the table.
                builder.Writeln(string.Format("设备IP：\t{0}", techAnnounce.TechAnnoDeviceIp));

                // The final reset before the table keeps the title's centered alignment and line
                // spacing out of the table's cell paragraphs.
                builder.ParagraphFormat.ClearFormatting();

                int i = 0;
                builder.ParagraphFormat.Alignment = ParagraphAlignment.Left;
                // One table holds every analysis block. It is ended once after the loop, so the
                // blocks become consecutive rows of one table rather than separate tables. An
                // empty AnalysisContentList gives a table with no rows.
                var table = builder.StartTable();
                // Each block adds a merged header row, then seven label/value rows per chip, then
                // one loss-reason row. For example, a block with 2 chips adds 1 + 2 × 7 + 1 = 16
                // rows.
                foreach (var chipAnalysisContent in techAnnounce.AnalysisContentList)
                {
                    // The header cell is bold, 100 pt wide and marked First, so the next cell
                    // merges into it. The block header then spans the full row width.
                    builder.InsertCell();
                    builder.Bold = true;
                    builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                    builder.CellFormat.Borders.Color = borderColor;
                    builder.CellFormat.Shading.BackgroundPatternColor = evenRowColor;
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    builder.CellFormat.Width = 100.0;
                    builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.First;
                    builder.Font.Size = 11;
                    builder.Write(chipAnalysisContent.AnalysisHeader);
                    // Bold is switched off right after the header text is written. The merged
                    // second cell and the label rows below then come out in regular weight.
                    builder.Bold = false;

                    // The second header cell is 325 pt wide and marked Previous, so it merges into
                    // the bold header cell and gets no text of its own. 100 + 325 = 425 pt, the
                    // width every row of this table uses.
                    builder.InsertCell();
                    builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                    builder.CellFormat.Borders.Color = borderColor;
                    builder.CellFormat.Shading.BackgroundPatternColor = evenRowColor;
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    builder.CellFormat.Width = 325.0;
                    builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.Previous;
                    builder.EndRow();

                    // For each chip, every label cell is 100 pt and every value cell 325 pt.
                    // HorizontalMerge is set back to None on every cell, because otherwise the
                    // Previous merge left by the header row would carry into these cells.
                    foreach (var chipInfo in chipAnalysisContent.ChipInfos)
                    {
                        builder.InsertCell();
                        builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                        builder.CellFormat.Borders.Color = borderColor;
                        builder.CellFormat.Shading.BackgroundPatternColor = oddRowColor;
                        builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                        builder.CellFormat.Width = 100.0;
                        builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                        builder.Font.Size = 11;
                        // The first chip row pairs a fixed label meaning chassis number with
                        // chip.ChassisNumber. The value is written as given, with no formatting or
                        // checking.
                        builder.Write("设备框编号");

                        builder.InsertCell();
                        builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                        builder.CellFormat.Borders.Color = borderColor;
                        builder.CellFormat.Shading.BackgroundPatternColor = oddRowColor;
                        builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                        builder.CellFormat.Width = 325.0;
                        builder.Font.Size = 11;
                        builder.Write(chipInfo.ChassisNumber);
                        // Setting the merge after Write still affects this cell, because
                        // CellFormat refers to the current cell until the next InsertCell. It also
                        // leaves None in effect for the first cell of the next row.
                        builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                        builder.EndRow();


                        // The slot-number row uses the even shading and the chassis row above it
                        // the odd one. The colors are fixed per label, so every chip block shows
                        // the same pattern no matter how many chips precede it.
                        builder.InsertCell();
                        builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                        builder.CellFormat.Borders.Color = borderColor;
                        builder.CellFormat.Shading.BackgroundPatternColor = evenRowColor;
                        builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                        builder.CellFormat.Width = 100.0;
                        builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                        builder.Font.Size = 11;
                        builder.Write("设备槽位号");

                        builder.InsertCell();
                        builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                        builder.CellFormat.Borders.Color = borderColor;
                        builder.CellFormat.Shading.BackgroundPatternColor = evenRowColor;
                        builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                        builder.CellFormat.Width = 325.0;
                        builder.Font.Size = 11;
                        builder.Write(chipInfo.SlotNumber);
                        builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                        builder.EndRow();


                        // Chip id row. It sets HorizontalMerge before Width, unlike the rows
                        // above, but the outcome is the same because both settings apply to the
                        // current cell.
                        builder.InsertCell();
                        builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                        builder.CellFormat.Borders.Color = borderColor;
                        builder.CellFormat.Shading.BackgroundPatternColor = oddRowColor;
                        builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                        builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                        builder.CellFormat.Width = 100.0;
                        builder.Font.Size = 11;
                        builder.Write("设备芯片号");

                        builder.InsertCell();
                        builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                        builder.CellFormat.Borders.Color = borderColor;
                        builder.CellFormat.Shading.BackgroundPatternColor = oddRowColor;
                        builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                        builder.CellFormat.Width = 325.0;
                        builder.Font.Size = 11;
                        builder.Write(chipInfo.ChipId);
                        builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                        builder.EndRow();


                        // Chip port number row, in the even shading.
                        builder.InsertCell();
                        builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                        builder.CellFormat.Borders.Color = borderColor;
                        builder.CellFormat.Shading.BackgroundPatternColor = evenRowColor;
                        builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                        builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                        builder.CellFormat.Width = 100.0;
                        builder.Font.Size = 11;
                        builder.Write("芯片端口号");

                        builder.InsertCell();
                        builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                        builder.CellFormat.Borders.Color = borderColor;
                        builder.CellFormat.Shading.BackgroundPatternColor = evenRowColor;
                        builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                        builder.CellFormat.Width = 325.0;
                        builder.Font.Size = 11;
                        builder.Write(chipInfo.PortId);
                        builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                        builder.EndRow();

                        // Row for the physical interface that the chip port maps to.
                        builder.InsertCell();
                        builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                        builder.CellFormat.Borders.Color = borderColor;
                        builder.CellFormat.Shading.BackgroundPatternColor = oddRowColor;
                        builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                        builder.CellFormat.Width = 100.0;
                        builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                        builder.Font.Size = 11;
                        builder.Write("芯片端口对应物理接口");

                        builder.InsertCell();
                        builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                        builder.CellFormat.Borders.Color = borderColor;
                        builder.CellFormat.Shading.BackgroundPatternColor = oddRowColor;
                        builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                        builder.CellFormat.Width = 325.0;
                        builder.Font.Size = 11;
                        builder.Write(chipInfo.InterfaceNumber);
                        builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                        builder.EndRow();


                        // Loss-counter type row. It shares the odd shading with the interface row
                        // above and the echo row below, so these three rows are not alternated.
                        builder.InsertCell();
                        builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                        builder.CellFormat.Borders.Color = borderColor;
                        builder.CellFormat.Shading.BackgroundPatternColor = oddRowColor;
                        builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                        builder.CellFormat.Width = 100.0;
                        builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                        builder.Font.Size = 11;
                        builder.Write("丢包计数类型");

                        builder.InsertCell();
                        builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                        builder.CellFormat.Borders.Color = borderColor;
                        builder.CellFormat.Shading.BackgroundPatternColor = oddRowColor;
                        builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                        builder.CellFormat.Width = 325.0;
                        builder.Font.Size = 11;
                        builder.Write(chipInfo.LossType);
                        builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                        builder.EndRow();

                        // Row for the echoed loss data: chip.EchoValue is placed in the 325 pt
                        // value cell.
                        builder.InsertCell();
                        builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                        builder.CellFormat.Borders.Color = borderColor;
                        builder.CellFormat.Shading.BackgroundPatternColor = oddRowColor;
                        builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                        builder.CellFormat.Width = 100.0;
                        builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                        builder.Font.Size = 11;
                        builder.Write("丢包回显数据");

                        builder.InsertCell();
                        builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                        builder.CellFormat.Borders.Color = borderColor;
                        builder.CellFormat.Shading.BackgroundPatternColor = oddRowColor;
                        builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                        builder.CellFormat.Width = 325.0;
                        builder.Font.Size = 11;
                        builder.Write(chipInfo.EchoValue);
                        builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                        builder.EndRow();
                    }


                    // The loss-reason row is written once per block, after all its chips. A block
                    // with an empty ChipInfos list shows only its header row and this row.
                    builder.InsertCell();
                    builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                    builder.CellFormat.Borders.Color = borderColor;
                    builder.CellFormat.Shading.BackgroundPatternColor = oddRowColor;
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    builder.CellFormat.Width = 100.0;
                    builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                    builder.Font.Size = 11;
                    builder.Write("丢包原因");

                    builder.InsertCell();
                    builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                    builder.CellFormat.Borders.Color = borderColor;
                    builder.CellFormat.Shading.BackgroundPatternColor = oddRowColor;
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    builder.CellFormat.Width = 325.0;
                    builder.Font.Size = 11;
                    builder.Write(chipAnalysisContent.LossReason);
                    builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                    builder.EndRow();


                    i++;
                }
                // FixedColumnWidths keeps the 100 and 325 pt widths set on each cell instead of
                // letting Word resize the columns to their content. It runs on the finished table
                // before the table is ended.
                table.AutoFit(AutoFitBehavior.FixedColumnWidths);
                // EndTable moves the cursor after the table, so the export-time line becomes an
                // ordinary paragraph rather than another row.
                builder.EndTable();


                //步骤3：报告导出时间
                builder.Font.Size = 12;
                // The footer is 12 pt, not bold and right-aligned. The current local time is
                // appended to its label in the default DateTime format of the current culture.
                builder.Bold = false;
                builder.ParagraphFormat.Alignment = ParagraphAlignment.Right;
                builder.Writeln("报告导出时间：" + DateTime.Now);

                //步骤4：保存文件
                doc.Save(fileName.ToString(), aw.SaveFormat.Docx);


                // flag is set only after doc.Save has written the Docx to the combined path. A
                // failed save, such as a missing directory or a locked file, goes to the general
                // catch instead.
                flag = true;
            }
            catch (EvleliaException ex)
            {
                // A EvleliaException raised in the try is logged with the localized message for
                // code 230030064 and passed on to the caller.
                Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.EXPORT_REPORT_FAILED));
                flag = false;
                throw ex;
            }
            catch (Exception ex)
            {
                // Any other exception has only its message logged. Code 230030064 is then handed
                // to EvleliaExceptionThrowHelper.Throw. The return below with false is reached from
                // here only if that call returns.
                Lgr.Error(ex.Message);
                flag = false;
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.EXPORT_REPORT_FAILED);
            }

            // The result is true after a successful save, and false when the export path was
            // blank.
            return flag;
        }

        /// <summary>
        /// 插入单元格
        /// </summary>
        /// <param name="builder"></param>
        /// <param name="content">单元格内容</param>
        /// <param name="cellWidth">单元格宽度</param>
        /// <param name="cellMerge">合并方式</param>
        /// <param name="isHorizontalMerge">是否水平合并</param>
        private static void insertCell(DocumentBuilder builder, string content, int cellWidth, CellMerge cellMerge, bool isHorizontalMerge)
        {
            // Writes one cell with regular weight, 12 pt text, a single border in borderColor and
            // even shading. The width comes from the int argument and is converted to the
            // builder's double width.
            builder.InsertCell();
            builder.Bold = false;
            builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
            builder.CellFormat.Borders.Color = borderColor;
            builder.CellFormat.Shading.BackgroundPatternColor = evenRowColor;
            builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
            builder.CellFormat.Width = cellWidth;
            builder.Font.Size = 12;
            // Null or empty content leaves the cell blank, but the border, shading and width above
            // are still applied.
            if (!string.IsNullOrEmpty(content))
            {
                builder.Write(string.Format(content));
            }
            builder.Bold = false;
            // isHorizontalMerge decides which merge property receives cellMerge, and the method
            // returns early. The other merge property keeps whatever value the builder last had.
            if (isHorizontalMerge)
            {
                builder.CellFormat.HorizontalMerge = cellMerge;
                return;
            }
            // Vertical path: for example, First on the top cell and Previous on the cells below it
            // in the same column join them into one tall cell.
            builder.CellFormat.VerticalMerge = cellMerge;
        }


        /// <summary>
        /// 生成对象合并详情
        /// </summary>
        /// <param name="resList">合并结果</param>
        /// <param name="fileNamePar">导出文件名</param>
        /// <param name="adderessStrList">删除的地址对象组</param>
        /// <param name="serviceStrList">删除的服务对象组</param>
        /// <returns>导出结果</returns>
        public static bool CreateWordReportPolicyMerge(List<PolicyMergeDetails> resList, string fileNamePar,
                               List<string[]> adderessStrList, List<string[]> serviceStrList)
        {
            // flag has no initial value. The success path and the catch both assign it before the
            // return.
            bool flag;
            try
            {
                var license = new License();
                // The license is loaded the same way as in the other reports, by a relative file
                // name. A failure is caught below and turns into a false return.
                license.SetLicense("Aspose.Words.lic");
                Document doc = new Document();
                DocumentBuilder builder = new DocumentBuilder(doc);

                //步骤1：插入标题
                builder.ParagraphFormat.Style.Font.Size = 15;
                // The title size is set on the paragraph's style rather than on the builder's
                // font. It therefore changes the style used by later paragraphs as well, which is
                // why cells set Font.Size explicitly.
                builder.Bold = true;
                builder.ParagraphFormat.Alignment = ParagraphAlignment.Center;
                // Fixed title meaning inter-domain policy merge analysis result.
                builder.Writeln("域间策略合并分析结果");

                //步骤2：插入内容更改的rule
                foreach (var title in resList)
                {
                    // Each PolicyMergeDetails becomes its own table. A rule with no changed data
                    // and no error messages is skipped entirely, even if its delele list has
                    // entries.
                    if (title.oldData.Count == 0 && title.erroInfo.Count == 0)
                    {
                        continue;
                    }

                    //插入rule信息
                    builder.ParagraphFormat.Style.Font.Size = 15;
                    // Bold and the style size are set again for each rule, because the previous
                    // rule's data rows turned bold off.
                    builder.Bold = true;
                    builder.ParagraphFormat.Alignment = ParagraphAlignment.Center;
                    // An empty centered paragraph separates this rule's table from the content
                    // above it. Alignment is switched to left right after, so the table's
                    // paragraphs are not centered.
                    builder.Writeln("");

                    builder.ParagraphFormat.Alignment = ParagraphAlignment.Left;
                    var table = builder.StartTable();

                    // Text color is set to black before the first cell of the rule's table.
                    builder.Font.Color = Color.Black;

                    // The title row has three cells of 225 + 225 + 60 = 510 pt. The first is
                    // marked First and the other two Previous, so title.content spans the whole
                    // row.
                    builder.InsertCell();
                    builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                    builder.CellFormat.Borders.Color = borderColor;
                    builder.CellFormat.Shading.BackgroundPatternColor = evenRowColor;
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    builder.CellFormat.Width = 225.0;
                    builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.First;
                    builder.Font.Size = 12;
                    builder.Write(title.content);

                    builder.InsertCell();
                    builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                    builder.CellFormat.Borders.Color = borderColor;
                    builder.CellFormat.Shading.BackgroundPatternColor = evenRowColor;
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    builder.CellFormat.Width = 225.0;
                    builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.Previous;

                    builder.InsertCell();
                    builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                    builder.CellFormat.Borders.Color = borderColor;
                    builder.CellFormat.Shading.BackgroundPatternColor = evenRowColor;
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    builder.CellFormat.Width = 60.0;
                    builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.Previous;
                    builder.EndRow();

                    // AutoFit is applied after only the title row. The rows added below still go
                    // into the same table and carry their own fixed widths.
                    table.AutoFit(AutoFitBehavior.FixedColumnWidths);

                    // The column-heading row (original data, new data, description) appears only
                    // when there is changed data. A rule with only errors goes straight from its
                    // title row to the error rows.
                    if (title.oldData.Count > 0)
                    {

                    builder.InsertCell();
                    builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                    builder.CellFormat.Borders.Color = borderColor;
                    builder.CellFormat.Shading.BackgroundPatternColor = evenRowColor;
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    builder.CellFormat.Width = 225.0;
                    // The first heading cell is marked First, but the two cells after it are set
                    // to None. The three headings therefore stay in separate 225, 225 and 60 pt
                    // columns.
                    builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.First;
                    builder.Write("原数据");

                    builder.InsertCell();
                    builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                    builder.CellFormat.Borders.Color = borderColor;
                    builder.CellFormat.Shading.BackgroundPatternColor = evenRowColor;
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    builder.CellFormat.Width = 225.0;
                    builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                    builder.Write("新数据");

                    builder.InsertCell();
                    builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                    builder.CellFormat.Borders.Color = borderColor;
                    builder.CellFormat.Shading.BackgroundPatternColor = evenRowColor;
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    builder.CellFormat.Width = 60.0;
                    builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                    builder.Write("描述");
                    builder.EndRow();
                    }

                    //插入数据
                    builder.Bold = false;
                    // Bold was left on by the title and headings and is turned off just before
                    // this loop. oldData drives the loop while newData and desr are read at the
                    // same index, so both must hold at least as many entries as oldData. For
                    // example, 3 old entries with 2 new ones throw ArgumentOutOfRangeException at
                    // i = 2, and the catch turns that into false.
                    for (int i = 0; i < title.oldData.Count; i++)
                    {
                        // Each data row holds the old value, the new value and the description in
                        // 225, 225 and 60 pt cells, with the same merge pattern as the heading
                        // row.
                        builder.InsertCell();
                        builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                        builder.CellFormat.Borders.Color = borderColor;
                        builder.CellFormat.Shading.BackgroundPatternColor = evenRowColor;
                        builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                        builder.CellFormat.Width = 225.0;
                        builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.First;
                        builder.Write(title.oldData[i]);
                        builder.InsertCell();
                        builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                        builder.CellFormat.Borders.Color = borderColor;
                        builder.CellFormat.Shading.BackgroundPatternColor = evenRowColor;
                        builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                        builder.CellFormat.Width = 225.0;
                        builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                        builder.Write(title.newData[i]);
                        builder.InsertCell();
                        builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                        builder.CellFormat.Borders.Color = borderColor;
                        builder.CellFormat.Shading.BackgroundPatternColor = evenRowColor;
                        builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                        builder.CellFormat.Width = 60.0;
                        builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                        builder.Write(title.desr[i]);
                        builder.EndRow();
                    }

                    //获取删除的rule信息
                    if (title.delele.Count > 0)
                    {
                        // Deleted rules are added as more rows of this rule's table, because
                        // EndTable has not been called yet. They come after the changed-data rows.
                        CreateWordDeleteRule(builder, title.delele);
                    }

                    //插入错误信息
                    if (title.erroInfo.Count > 0)
                    {
                        // Error messages are added to the same table, after any deleted-rule rows.
                        // This keeps the order title, data, deleted rules, errors.
                        CreateWordErroInfo(builder, title.erroInfo);
                    }

                    // Closes this rule's table. The next non-skipped rule starts a new table after
                    // its own spacer paragraph.
                    builder.EndTable();
                }

                //插入删除的group信息
                if (adderessStrList.Count > 0)
                {
                    // Deleted address groups come after all the rule tables, in a table of their
                    // own. An empty list adds nothing.
                    CreateWordDelAdressGroup(builder, adderessStrList);
                }

                //插入删除的服务组对象
                if (serviceStrList.Count > 0)
                {
                    // Deleted service groups follow the address groups in the same single-column
                    // layout.
                    CreateWordDelServiceGroup(builder, serviceStrList);
                }

                // The document is saved to fileNamePar exactly as given. There is no blank-path
                // check here as in the other reports, so a blank or invalid name fails at this
                // call and is caught below.
                doc.Save(fileNamePar, aw.SaveFormat.Docx);
                // This is the only place flag becomes true, and only after the save returned.
                flag = true;
            }
            catch (Exception e)
            {
                // Every exception, EvleliaException included, is logged in full and swallowed. The
                // caller sees only a false return, unlike the other report methods.
                Lgr.Error(e);
                flag = false;
            }
            return flag;
        }

        /// <summary>
        /// word 插入删除的rule
        /// </summary>
        /// <param name="builder"></param>
        /// <param name="deleteRule"></param>
        private static void CreateWordDeleteRule(DocumentBuilder builder, List<string> deleteRule)
        {
            // Adds rows to the table the caller has open; it neither starts nor ends a table. It
            // first writes a bold heading row meaning deleted rule, merged across the 225, 225 and
            // 60 pt cells.
            builder.Bold = true;
            builder.Font.Color = Color.Black;

            builder.InsertCell();
            builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
            builder.CellFormat.Borders.Color = borderColor;
            builder.CellFormat.Shading.BackgroundPatternColor = evenRowColor;
            builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
            builder.CellFormat.Width = 225.0;
            builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.First;
            builder.Font.Size = 12;
            builder.Write("删除的rule");

            builder.InsertCell();
            builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
            builder.CellFormat.Borders.Color = borderColor;
            builder.CellFormat.Shading.BackgroundPatternColor = evenRowColor;
            builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
            builder.CellFormat.Width = 225.0;
            builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.Previous;

            builder.InsertCell();
            builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
            builder.CellFormat.Borders.Color = borderColor;
            builder.CellFormat.Shading.BackgroundPatternColor = evenRowColor;
            builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
            builder.CellFormat.Width = 60.0;
            builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.Previous;
            builder.EndRow();

            // Bold is turned off after the heading row, so only the heading stands out.
            builder.Bold = false;
            // Each deleted rule takes a full-width row: the first cell is First and the next two
            // Previous, so the text spans all 510 pt. Rules appear in list order, and duplicate
            // strings give duplicate rows.
            for (int i = 0; i < deleteRule.Count; i++)
            {
                builder.InsertCell();
                builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                builder.CellFormat.Borders.Color = borderColor;
                builder.CellFormat.Shading.BackgroundPatternColor = evenRowColor;
                builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                builder.CellFormat.Width = 225.0;
                builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.First;
                builder.Font.Size = 12;
                builder.Write(deleteRule[i]);
                builder.InsertCell();
                builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                builder.CellFormat.Borders.Color = borderColor;
                builder.CellFormat.Shading.BackgroundPatternColor = evenRowColor;
                builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                builder.CellFormat.Width = 225.0;
                builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.Previous;
                builder.InsertCell();
                builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                builder.CellFormat.Borders.Color = borderColor;
                builder.CellFormat.Shading.BackgroundPatternColor = evenRowColor;
                builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                builder.CellFormat.Width = 60.0;
                builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.Previous;
                builder.EndRow();
            }
        }

        /// <summary>
        /// word 插入错误信息
        /// </summary>
        /// <param name="builder"></param>
        /// <param name="error"></param>
        private static void CreateWordErroInfo(DocumentBuilder builder, List<string> error)
        {
            // Uses the same layout as CreateWordDeleteRule, with a heading meaning exception
            // information. The rows go into the caller's open table, which is ended only after
            // this returns.
            builder.Bold = true;
            builder.Font.Color = Color.Black;

            builder.InsertCell();
            builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
            builder.CellFormat.Borders.Color = borderColor;
            builder.CellFormat.Shading.BackgroundPatternColor = evenRowColor;
            builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
            builder.CellFormat.Width = 225.0;
            builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.First;
            builder.Font.Size = 12;
            builder.Write("异常信息");

            builder.InsertCell();
            builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
            builder.CellFormat.Borders.Color = borderColor;
            builder.CellFormat.Shading.BackgroundPatternColor = evenRowColor;
            builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
            builder.CellFormat.Width = 225.0;
            builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.Previous;

            builder.InsertCell();
            builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
            builder.CellFormat.Borders.Color = borderColor;
            builder.CellFormat.Shading.BackgroundPatternColor = evenRowColor;
            builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
            builder.CellFormat.Width = 60.0;
            builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.Previous;
            builder.EndRow();

            // Bold goes off after the heading, so the error text is regular weight.
            builder.Bold = false;
            // Writes one merged 510 pt row per message, in list order. Because the caller runs
            // this only when the list is non-empty, the heading never appears without at least one
            // message row.
            for (int i = 0; i < error.Count; i++)
            {
                builder.InsertCell();
                builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                builder.CellFormat.Borders.Color = borderColor;
                builder.CellFormat.Shading.BackgroundPatternColor = evenRowColor;
                builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                builder.CellFormat.Width = 225.0;
                builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.First;
                builder.Font.Size = 12;
                builder.Write(error[i]);
                builder.InsertCell();
                builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                builder.CellFormat.Borders.Color = borderColor;
                builder.CellFormat.Shading.BackgroundPatternColor = evenRowColor;
                builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                builder.CellFormat.Width = 225.0;
                builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.Previous;
                builder.InsertCell();
                builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                builder.CellFormat.Borders.Color = borderColor;
                builder.CellFormat.Shading.BackgroundPatternColor = evenRowColor;
                builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                builder.CellFormat.Width = 60.0;
                builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.Previous;
                builder.EndRow();
            }
        }

        /// <summary>
        /// word 插入删除的地址对象组信息
        /// </summary>
        /// <param name="builder"></param>
        /// <param name="listStrAddress"></param>
        private static void CreateWordDelAdressGroup(DocumentBuilder builder, List<string[]> listStrAddress)
        {
            // Starts its own table after an empty centered spacer paragraph. It makes the same
            // style-level size change as the rule titles, then switches to left alignment for the
            // table.
            builder.ParagraphFormat.Style.Font.Size = 15;
            builder.Bold = true;
            builder.ParagraphFormat.Alignment = ParagraphAlignment.Center;
            builder.Writeln("");
            builder.ParagraphFormat.Alignment = ParagraphAlignment.Left;
            var table = builder.StartTable();

            builder.Font.Color = Color.Black;

            // This is a single-column table in which every row is one 510 pt cell. That matches
            // the 225 + 225 + 60 pt width of the rule tables above, so the tables line up.
            builder.InsertCell();
            builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
            builder.CellFormat.Borders.Color = borderColor;
            builder.CellFormat.Shading.BackgroundPatternColor = evenRowColor;
            builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
            builder.CellFormat.Width = 510.0;
            builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.First;
            builder.Font.Size = 12;
            builder.Write("删除的地址对象组");
            builder.EndRow();

            // Fixed widths are applied after the heading row, before the data rows are added.
            table.AutoFit(AutoFitBehavior.FixedColumnWidths);
            builder.Bold = false;
            // Each array becomes one cell with every element followed by a line break. For
            // example, {"g1", "a", "b"} gives "g1\r\na\r\nb\r\n". An empty array throws
            // IndexOutOfRangeException at strings[0], and the caller's catch turns that into a
            // false report.
            foreach (var strings in listStrAddress)
            {
                builder.InsertCell();
                builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                builder.CellFormat.Borders.Color = borderColor;
                builder.CellFormat.Shading.BackgroundPatternColor = evenRowColor;
                builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                builder.CellFormat.Width = 510.0;
                builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.First;
                builder.Font.Size = 12;
                var strGroup = strings[0] + "\r\n";
                for (int j = 1; j < strings.Length; j++)
                {
                    strGroup += strings[j] + "\r\n";
                }
                builder.Write(strGroup);
                builder.EndRow();
            }
            // Closes this table, so the service group section, if any, starts a separate table
            // after its own spacer.
            builder.EndTable();
        }

        /// <summary>
        /// word 插入删除的服务对象组信息
        /// </summary>
        /// <param name="builder"></param>
        /// <param name="listStrService"></param>
        private static void CreateWordDelServiceGroup(DocumentBuilder builder, List<string[]> listStrService)
        {
            // Mirrors the address group helper: a spacer paragraph, then a new single-column 510
            // pt table with a heading meaning deleted service object group.
            builder.ParagraphFormat.Style.Font.Size = 15;
            builder.Bold = true;
            builder.ParagraphFormat.Alignment = ParagraphAlignment.Center;
            builder.Writeln("");
            builder.ParagraphFormat.Alignment = ParagraphAlignment.Left;

            var table = builder.StartTable();

            builder.Font.Color = Color.Black;

            builder.InsertCell();
            builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
            builder.CellFormat.Borders.Color = borderColor;
            builder.CellFormat.Shading.BackgroundPatternColor = evenRowColor;
            builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
            builder.CellFormat.Width = 510.0;
            builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.First;
            builder.Font.Size = 12;
            builder.Write("删除的服务对象组");
            builder.EndRow();

            // Fixed widths are applied once the heading row exists; the rows added later keep
            // their 510 pt width.
            table.AutoFit(AutoFitBehavior.FixedColumnWidths);
            builder.Bold = false;
            // The elements are joined the same way as the address groups: {"s1", "x"} becomes
            // "s1\r\nx\r\n". An empty array throws at strings[0] and makes the whole report return
            // false.
            foreach (var strings in listStrService)
            {
                builder.InsertCell();
                builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                builder.CellFormat.Borders.Color = borderColor;
                builder.CellFormat.Shading.BackgroundPatternColor = evenRowColor;
                builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                builder.CellFormat.Width = 510.0;
                builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.First;
                builder.Font.Size = 12;
                var strGroup = strings[0] + "\r\n";
                for (int j = 1; j < strings.Length; j++)
                {
                    strGroup += strings[j] + "\r\n";
                }
                builder.Write(strGroup);
                builder.EndRow();
            }
            // Closes the table. The caller saves right after this.
            builder.EndTable();
        }


        /// <summary>
        /// 生成转化报告(非芯片树设备)
        /// </summary>
        /// <param name="techAnnounce">上下文环境</param>
        /// <param name="fileExportPathPara">导出路径</param>
        /// <returns>导出结果</returns>
        public static bool CreateWordReportWithSync(TechAnnounce techAnnounce, string fileExportPathPara)
        {
            // The notice report follows the chip report's flow for file naming, title, headings,
            // footer and error handling. The difference is the table: each entry of
            // TechAnnoContentList becomes a header row plus five label/value rows. For example, 3
            // notices give 3 × 6 = 18 rows.
            bool flag = false;
            try
            {
                // A blank export directory returns false and nothing is written.
                if (string.IsNullOrWhiteSpace(fileExportPathPara))
                {
                    return flag;
                }

                object missing = System.Reflection.Missing.Value;
                // The file is named after TargetDevice.DeviceName, while the title below uses
                // TechAnnoDeviceName, so the two can differ.
                string reportName = string.Format("{0} {1}报告.docx",
                                                  techAnnounce.TargetDevice.DeviceName,
                                                  DateTime.Now.ToString("yyyy年MM月dd日 HH时mm分ss秒"));

                object fileName = Path.Combine(fileExportPathPara, reportName);
                var license = new License();
                license.SetLicense("Aspose.Words.lic");
                Document doc = new Document();
                DocumentBuilder builder = new DocumentBuilder(doc);


                //步骤1：插入标题
                builder.Font.Size = 14;
                // Same title settings as the chip report: 14 pt, bold, centered, line spacing 15.
                builder.ParagraphFormat.LineSpacing = 15;
                builder.Bold = true;
                builder.ParagraphFormat.Alignment = ParagraphAlignment.Center;
                builder.Writeln(string.Format("\"{0}\"分析结果", techAnnounce.TechAnnoDeviceName));

                //步骤2：插入内容
                builder.ParagraphFormat.ClearFormatting();
                // Each heading line resets the paragraph and sets 12 pt, not bold and left
                // alignment, so the title formatting does not carry over.
                builder.Font.Size = 12;
                builder.ParagraphFormat.LineSpacing = 15;
                builder.Bold = false;
                builder.ParagraphFormat.Alignment = ParagraphAlignment.Left;

                builder.Writeln(string.Format("设备型号：\t{0}", techAnnounce.TechAnnoDeviceType));

                builder.ParagraphFormat.ClearFormatting();
                builder.Font.Size = 12;
                builder.ParagraphFormat.LineSpacing = 15;
                builder.Bold = false;
                builder.ParagraphFormat.Alignment = ParagraphAlignment.Left;

                builder.Writeln(string.Format(@"设备版本：	{0}", techAnnounce.TechAnnoDeviceVersion));

                builder.ParagraphFormat.ClearFormatting();
                builder.Font.Size = 12;
                builder.ParagraphFormat.LineSpacing = 15;
                builder.Bold = false;
                builder.ParagraphFormat.Alignment = ParagraphAlignment.Left;

                builder.Writeln(string.Format("设备IP：\t{0}", techAnnounce.TechAnnoDeviceIp));

                builder.ParagraphFormat.ClearFormatting();

                int i = 0;
                builder.ParagraphFormat.Alignment = ParagraphAlignment.Left;
                // One table holds all the notices. No AutoFit call is made before EndTable here,
                // so the layout relies on the widths set on each cell.
                var table = builder.StartTable();
                foreach (var chipAnalysisContent in techAnnounce.TechAnnoContentList)
                {
                    // The bold notice header uses a First and Previous merge over 100 + 325 pt.
                    // Bold is turned off right after the header text.
                    builder.InsertCell();
                    builder.Bold = true;
                    builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                    builder.CellFormat.Borders.Color = borderColor;
                    builder.CellFormat.Shading.BackgroundPatternColor = evenRowColor;
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    builder.CellFormat.Width = 100.0;
                    builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.First;
                    builder.Font.Size = 11;
                    builder.Write(chipAnalysisContent.TechAnnoHeader);
                    builder.Bold = false;

                    builder.InsertCell();
                    builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                    builder.CellFormat.Borders.Color = borderColor;
                    builder.CellFormat.Shading.BackgroundPatternColor = evenRowColor;
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    builder.CellFormat.Width = 325.0;
                    builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.Previous;
                    builder.EndRow();


                    // The label rows take the shadings odd, even, odd, even, odd in this order:
                    // level, problem description, workaround or solution, related technical
                    // notice, KMS archive id.
                    builder.InsertCell();
                    builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                    builder.CellFormat.Borders.Color = borderColor;
                    builder.CellFormat.Shading.BackgroundPatternColor = oddRowColor;
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    builder.CellFormat.Width = 100.0;
                    // HorizontalMerge is reset to None so the header row's Previous merge does not
                    // carry into the label column.
                    builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                    builder.Font.Size = 11;
                    builder.Write("文件级别");

                    builder.InsertCell();
                    builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                    builder.CellFormat.Borders.Color = borderColor;
                    builder.CellFormat.Shading.BackgroundPatternColor = oddRowColor;
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    builder.CellFormat.Width = 325.0;
                    builder.Font.Size = 11;
                    builder.Write(chipAnalysisContent.TechAnnoLevel);
                    builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                    builder.EndRow();


                    builder.InsertCell();
                    builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                    builder.CellFormat.Borders.Color = borderColor;
                    builder.CellFormat.Shading.BackgroundPatternColor = evenRowColor;
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    builder.CellFormat.Width = 100.0;
                    builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                    builder.Font.Size = 11;
                    builder.Write("问题描述");

                    builder.InsertCell();
                    builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                    builder.CellFormat.Borders.Color = borderColor;
                    builder.CellFormat.Shading.BackgroundPatternColor = evenRowColor;
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    builder.CellFormat.Width = 325.0;
                    builder.Font.Size = 11;
                    builder.Write(chipAnalysisContent.TechAnnoDecription);
                    builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                    builder.EndRow();


                    builder.InsertCell();
                    builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                    builder.CellFormat.Borders.Color = borderColor;
                    builder.CellFormat.Shading.BackgroundPatternColor = oddRowColor;
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                    builder.CellFormat.Width = 100.0;
                    builder.Font.Size = 11;
                    builder.Write("规避措施或解决方案");

                    builder.InsertCell();
                    builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                    builder.CellFormat.Borders.Color = borderColor;
                    builder.CellFormat.Shading.BackgroundPatternColor = oddRowColor;
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    builder.CellFormat.Width = 325.0;
                    builder.Font.Size = 11;
                    builder.Write(chipAnalysisContent.TechAnnoSolution);
                    builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                    builder.EndRow();


                    builder.InsertCell();
                    builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                    builder.CellFormat.Borders.Color = borderColor;
                    builder.CellFormat.Shading.BackgroundPatternColor = evenRowColor;
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                    builder.CellFormat.Width = 100.0;
                    builder.Font.Size = 11;
                    builder.Write("涉及的技术公告");

                    builder.InsertCell();
                    builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                    builder.CellFormat.Borders.Color = borderColor;
                    builder.CellFormat.Shading.BackgroundPatternColor = evenRowColor;
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    builder.CellFormat.Width = 325.0;
                    builder.Font.Size = 11;
                    builder.Write(chipAnalysisContent.TechAnnoTitle);
                    builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                    builder.EndRow();

                    // The last row of each notice holds TechAnnoKmsId. After it, the next notice's
                    // header row starts directly, with no spacer row.
                    builder.InsertCell();
                    builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                    builder.CellFormat.Borders.Color = borderColor;
                    builder.CellFormat.Shading.BackgroundPatternColor = oddRowColor;
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    builder.CellFormat.Width = 100.0;
                    builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                    builder.Font.Size = 11;
                    builder.Write("KMS归档ID");

                    builder.InsertCell();
                    builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                    builder.CellFormat.Borders.Color = borderColor;
                    builder.CellFormat.Shading.BackgroundPatternColor = oddRowColor;
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    builder.CellFormat.Width = 325.0;
                    builder.Font.Size = 11;
                    builder.Write(chipAnalysisContent.TechAnnoKmsId);
                    builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                    builder.EndRow();

                    i++;
                }

                // Closes the single table that holds every notice.
                builder.EndTable();


                //步骤3：报告导出时间
                builder.Font.Size = 12;
                // The footer carries the same export-time label and format as the chip report.
                builder.Bold = false;
                builder.ParagraphFormat.Alignment = ParagraphAlignment.Right;
                builder.Writeln("报告导出时间：" + DateTime.Now);

                //步骤4：保存文件
                doc.Save(fileName.ToString(), aw.SaveFormat.Docx);


                // Set only after the save returned without an exception.
                flag = true;
            }
            catch (EvleliaException ex)
            {
                // A EvleliaException is logged with the localized text for code 230030064 and
                // passed on.
                Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.EXPORT_REPORT_FAILED));
                flag = false;
                throw ex;
            }
            catch (Exception ex)
            {
                // Any other exception has its message logged, then code 230030064 goes to
                // EvleliaExceptionThrowHelper.Throw, as in the chip report.
                Lgr.Error(ex.Message);
                flag = false;
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.EXPORT_REPORT_FAILED);
            }

            return flag;
        }

        /// <summary>
        /// 生成转化报告(离线设备)
        /// </summary>
        /// <param name="techAnnounce">上下文环境</param>
        /// <param name="fileExportPathPara">导出路径</param>
        /// <returns>导出结果</returns>
        public static bool CreateWordReportWithSyncForText(TechAnnounce techAnnounce, string fileExportPathPara)
        {
            // The offline report has no connection data. Its file name uses "-" in place of a
            // device name, and its title puts a fixed offline-device label before the device type.
            // The version and IP lines print "-", while the table rows match the notice report
            // exactly.
            bool flag = false;
            try
            {
                if (string.IsNullOrWhiteSpace(fileExportPathPara))
                {
                    return flag;
                }

                object missing = System.Reflection.Missing.Value;
                // Because the name part is always "-", two offline reports written in the same
                // second share one path, whatever the device type.
                string reportName = string.Format("{0} {1}报告.docx",
                                                  "-",
                                                  DateTime.Now.ToString("yyyy年MM月dd日 HH时mm分ss秒"));

                object fileName = Path.Combine(fileExportPathPara, reportName);
                var license = new License();
                license.SetLicense("Aspose.Words.lic");
                Document doc = new Document();
                DocumentBuilder builder = new DocumentBuilder(doc);


                //步骤1：插入标题
                builder.Font.Size = 14;
                // Title formatting matches the other reports: 14 pt, bold, centered.
                builder.ParagraphFormat.LineSpacing = 15;
                builder.Bold = true;
                builder.ParagraphFormat.Alignment = ParagraphAlignment.Center;
                // The title is the offline label joined directly to TechAnnoDeviceType with no
                // separator, all inside literal double quotes.
                builder.Writeln(string.Format("\"{0}\"分析结果", "离线设备" + techAnnounce.TechAnnoDeviceType));

                //步骤2：插入内容
                builder.ParagraphFormat.ClearFormatting();
                // Heading lines reset to 12 pt, not bold and left-aligned before each Writeln.
                builder.Font.Size = 12;
                builder.ParagraphFormat.LineSpacing = 15;
                builder.Bold = false;
                builder.ParagraphFormat.Alignment = ParagraphAlignment.Left;

                builder.Writeln(string.Format("设备型号：\t{0}", techAnnounce.TechAnnoDeviceType));

                builder.ParagraphFormat.ClearFormatting();
                builder.Font.Size = 12;
                builder.ParagraphFormat.LineSpacing = 15;
                builder.Bold = false;
                builder.ParagraphFormat.Alignment = ParagraphAlignment.Left;

                // The version and IP lines keep their labels but always show "-", whatever
                // techAnnounce holds.
                builder.Writeln(string.Format(@"设备版本：	{0}", "-"));

                builder.ParagraphFormat.ClearFormatting();
                builder.Font.Size = 12;
                builder.ParagraphFormat.LineSpacing = 15;
                builder.Bold = false;
                builder.ParagraphFormat.Alignment = ParagraphAlignment.Left;

                builder.Writeln(string.Format("设备IP：\t{0}", "-"));

                builder.ParagraphFormat.ClearFormatting();

                int i = 0;
                builder.ParagraphFormat.Alignment = ParagraphAlignment.Left;
                // Same single-table layout as the notice report: a merged header row and five
                // label/value rows per notice, with no AutoFit call.
                var table = builder.StartTable();
                foreach (var chipAnalysisContent in techAnnounce.TechAnnoContentList)
                {
                    builder.InsertCell();
                    builder.Bold = true;
                    builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                    builder.CellFormat.Borders.Color = borderColor;
                    builder.CellFormat.Shading.BackgroundPatternColor = evenRowColor;
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    builder.CellFormat.Width = 100.0;
                    builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.First;
                    builder.Font.Size = 11;
                    builder.Write(chipAnalysisContent.TechAnnoHeader);
                    builder.Bold = false;

                    builder.InsertCell();
                    builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                    builder.CellFormat.Borders.Color = borderColor;
                    builder.CellFormat.Shading.BackgroundPatternColor = evenRowColor;
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    builder.CellFormat.Width = 325.0;
                    builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.Previous;
                    builder.EndRow();


                    builder.InsertCell();
                    builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                    builder.CellFormat.Borders.Color = borderColor;
                    builder.CellFormat.Shading.BackgroundPatternColor = oddRowColor;
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    builder.CellFormat.Width = 100.0;
                    builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                    builder.Font.Size = 11;
                    builder.Write("文件级别");

                    builder.InsertCell();
                    builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                    builder.CellFormat.Borders.Color = borderColor;
                    builder.CellFormat.Shading.BackgroundPatternColor = oddRowColor;
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    builder.CellFormat.Width = 325.0;
                    builder.Font.Size = 11;
                    builder.Write(chipAnalysisContent.TechAnnoLevel);
                    builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                    builder.EndRow();


                    builder.InsertCell();
                    builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                    builder.CellFormat.Borders.Color = borderColor;
                    builder.CellFormat.Shading.BackgroundPatternColor = evenRowColor;
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    builder.CellFormat.Width = 100.0;
                    builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                    builder.Font.Size = 11;
                    builder.Write("问题描述");

                    builder.InsertCell();
                    builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                    builder.CellFormat.Borders.Color = borderColor;
                    builder.CellFormat.Shading.BackgroundPatternColor = evenRowColor;
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    builder.CellFormat.Width = 325.0;
                    builder.Font.Size = 11;
                    builder.Write(chipAnalysisContent.TechAnnoDecription);
                    builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                    builder.EndRow();


                    builder.InsertCell();
                    builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                    builder.CellFormat.Borders.Color = borderColor;
                    builder.CellFormat.Shading.BackgroundPatternColor = oddRowColor;
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                    builder.CellFormat.Width = 100.0;
                    builder.Font.Size = 11;
                    builder.Write("规避措施或解决方案");

                    builder.InsertCell();
                    builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                    builder.CellFormat.Borders.Color = borderColor;
                    builder.CellFormat.Shading.BackgroundPatternColor = oddRowColor;
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    builder.CellFormat.Width = 325.0;
                    builder.Font.Size = 11;
                    builder.Write(chipAnalysisContent.TechAnnoSolution);
                    builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                    builder.EndRow();


                    builder.InsertCell();
                    builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                    builder.CellFormat.Borders.Color = borderColor;
                    builder.CellFormat.Shading.BackgroundPatternColor = evenRowColor;
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                    builder.CellFormat.Width = 100.0;
                    builder.Font.Size = 11;
                    builder.Write("涉及的技术公告");

                    builder.InsertCell();
                    builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                    builder.CellFormat.Borders.Color = borderColor;
                    builder.CellFormat.Shading.BackgroundPatternColor = evenRowColor;
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    builder.CellFormat.Width = 325.0;
                    builder.Font.Size = 11;
                    builder.Write(chipAnalysisContent.TechAnnoTitle);
                    builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                    builder.EndRow();

                    builder.InsertCell();
                    builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                    builder.CellFormat.Borders.Color = borderColor;
                    builder.CellFormat.Shading.BackgroundPatternColor = oddRowColor;
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    builder.CellFormat.Width = 100.0;
                    builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                    builder.Font.Size = 11;
                    builder.Write("KMS归档ID");

                    builder.InsertCell();
                    builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                    builder.CellFormat.Borders.Color = borderColor;
                    builder.CellFormat.Shading.BackgroundPatternColor = oddRowColor;
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    builder.CellFormat.Width = 325.0;
                    builder.Font.Size = 11;
                    builder.Write(chipAnalysisContent.TechAnnoKmsId);
                    builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                    builder.EndRow();

                    i++;
                }

                // Closes the notice table before the footer.
                builder.EndTable();


                //步骤3：报告导出时间
                builder.Font.Size = 12;
                // The footer is right-aligned with the default-format local time.
                builder.Bold = false;
                builder.ParagraphFormat.Alignment = ParagraphAlignment.Right;
                builder.Writeln("报告导出时间：" + DateTime.Now);

                //步骤4：保存文件
                doc.Save(fileName.ToString(), aw.SaveFormat.Docx);


                // Reached only after a successful save.
                flag = true;
            }
            catch (EvleliaException ex)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.EXPORT_REPORT_FAILED));
                flag = false;
                // A EvleliaException is logged with the localized message and passed on unchanged.
                throw ex;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
                flag = false;
                // Other exceptions log their message and go through the same helper with code
                // 230030064.
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.EXPORT_REPORT_FAILED);
            }

            return flag;
        }


        /// <summary>
        /// 生成服务器诊断Word文档
        /// </summary>
        ///<param name="checkLog">结果数据</param>
        /// <param name="fileExportPathPara">导出路径</param>
        /// <param name="isCheckSuccess">是否测试成功</param>
        /// <returns>导出结果</returns>
        public static bool CreateWordReportWithCheckLog(ServerInspectionCheckLog checkLog, string fileExportPathPara, bool isCheckSuccess)
        {
            // The inspection report always writes a title and a footer. isCheckSuccess picks which
            // tables go between them, and flag becomes true at the end of whichever branch runs.
            bool flag = false;
            try
            {
                if (string.IsNullOrWhiteSpace(fileExportPathPara))
                {
                    return flag;
                }

                object missing = System.Reflection.Missing.Value;
                // The file is named after checkLog.AddressIP, a hyphen with spaces around it, and
                // the second-resolution timestamp.
                string reportName = string.Format("{0} - {1}报告.docx",
                                                  checkLog.AddressIP,
                                                  DateTime.Now.ToString("yyyy年MM月dd日 HH时mm分ss秒"));

                object fileName = Path.Combine(fileExportPathPara, reportName);
                var license = new License();
                license.SetLicense("Aspose.Words.lic");
                Document doc = new Document();
                DocumentBuilder builder = new DocumentBuilder(doc);
                builder.Font.Size = 14;
                builder.ParagraphFormat.LineSpacing = 15;
                builder.Bold = true;
                builder.ParagraphFormat.Alignment = ParagraphAlignment.Center;
                // The title is the address in literal quotes followed by a label meaning
                // inspection result.
                builder.Writeln(string.Format("\"{0}\" 巡检结果", checkLog.AddressIP));
                //步骤2：插入内容
                builder.ParagraphFormat.ClearFormatting();
                // On success the report shows the fast log, status log and error log tables.
                // Otherwise it shows the Hapi return code and module followed by a message. Only
                // the chosen branch reads its fields, so a null Hapi matters only when
                // isCheckSuccess is false.
                if (isCheckSuccess)
                {
                    builder.Font.Size = 12;
                    builder.ParagraphFormat.LineSpacing = 15;
                    builder.Bold = true;
                    builder.ParagraphFormat.Alignment = ParagraphAlignment.Left;
                    builder.Writeln(string.Format("诊断日志"));
                    builder.ParagraphFormat.ClearFormatting();

                    builder.ParagraphFormat.Alignment = ParagraphAlignment.Left;
                    // The fast log table has a bold heading row in odd shading: device name, test
                    // duration, test time and device status, in 105 + 105 + 110 + 105 = 425 pt
                    // columns.
                    var statusTable = builder.StartTable();

                    builder.InsertCell();
                    builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                    builder.CellFormat.Borders.Color = borderColor;
                    builder.CellFormat.Shading.BackgroundPatternColor = oddRowColor;
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    builder.CellFormat.Width = 105.0;
                    builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                    builder.Font.Size = 11;
                    builder.Write("设备名称");

                    builder.InsertCell();
                    builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                    builder.CellFormat.Borders.Color = borderColor;
                    builder.CellFormat.Shading.BackgroundPatternColor = oddRowColor;
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    builder.CellFormat.Width = 105.0;
                    builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                    builder.Font.Size = 11;
                    builder.Write("测试时长");

                    builder.InsertCell();
                    builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                    builder.CellFormat.Borders.Color = borderColor;
                    builder.CellFormat.Shading.BackgroundPatternColor = oddRowColor;
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    builder.CellFormat.Width = 110.0;
                    builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                    builder.Font.Size = 11;
                    builder.Write("测试时间");

                    builder.InsertCell();
                    builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                    builder.CellFormat.Borders.Color = borderColor;
                    builder.CellFormat.Shading.BackgroundPatternColor = oddRowColor;
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    builder.CellFormat.Width = 105.0;
                    builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                    builder.Font.Size = 11;
                    builder.Write("设备状态");
                    builder.EndRow();

                    // i is the data-row index used for shading. Row 0 gets evenRowColor, row 1
                    // oddRowColor and row 2 evenRowColor again, because Convert.ToBoolean is false
                    // only when i % 2 is 0.
                    int i = 0;
                    // Bold goes off here, so the headings above stay bold and the data rows are
                    // regular weight.
                    builder.Bold = false;
                    foreach (var item in checkLog.FastLog)
                    {
                        builder.InsertCell();
                        builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                        builder.CellFormat.Borders.Color = borderColor;
                        // Every cell in the row repeats the same parity test, so the whole row
                        // shares one shading color.
                        if (!Convert.ToBoolean(i % 2))
                        {
                            builder.CellFormat.Shading.BackgroundPatternColor = evenRowColor;
                        }
                        else
                        {
                            builder.CellFormat.Shading.BackgroundPatternColor = oddRowColor;
                        }
                        builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                        builder.CellFormat.Width = 105.0;
                        builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                        builder.Font.Size = 11;
                        builder.Write(item.DeviceName);

                        builder.InsertCell();
                        builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                        builder.CellFormat.Borders.Color = borderColor;
                        if (!Convert.ToBoolean(i % 2))
                        {
                            builder.CellFormat.Shading.BackgroundPatternColor = evenRowColor;
                        }
                        else
                        {
                            builder.CellFormat.Shading.BackgroundPatternColor = oddRowColor;
                        }
                        builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                        builder.CellFormat.Width = 105.0;
                        builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                        builder.Font.Size = 11;
                        // item.TestTime goes under the duration heading, and item.TestDate,
                        // written below, goes under the time heading.
                        builder.Write(item.TestTime);

                        builder.InsertCell();
                        builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                        builder.CellFormat.Borders.Color = borderColor;
                        if (!Convert.ToBoolean(i % 2))
                        {
                            builder.CellFormat.Shading.BackgroundPatternColor = evenRowColor;
                        }
                        else
                        {
                            builder.CellFormat.Shading.BackgroundPatternColor = oddRowColor;
                        }
                        builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                        builder.CellFormat.Width = 110.0;
                        builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                        builder.Font.Size = 11;
                        builder.Write(item.TestDate);

                        builder.InsertCell();
                        builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                        builder.CellFormat.Borders.Color = borderColor;
                        if (!Convert.ToBoolean(i % 2))
                        {
                            builder.CellFormat.Shading.BackgroundPatternColor = evenRowColor;
                        }
                        else
                        {
                            builder.CellFormat.Shading.BackgroundPatternColor = oddRowColor;
                        }
                        builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                        builder.CellFormat.Width = 105.0;
                        builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                        builder.Font.Size = 11;
                        // Status codes "0", "1" and "2" map to labels meaning normal, failure and
                        // warning. Any other value, null included, matches no case and leaves the
                        // cell empty without an error.
                        switch (item.DeviceStatus)
                        {
                            case "0":
                                builder.Write("正常");
                                break;
                            case "1":
                                builder.Write("失败");
                                break;
                            case "2":
                                builder.Write("警告");
                                break;
                        }
                        builder.EndRow();
                        // i advances once per row, after all four cells, so the parity is the same
                        // within a row and flips between rows.
                        i++;
                    }

                    // Fixed widths are applied after all the fast log rows, then the table is
                    // closed before the next heading paragraph.
                    statusTable.AutoFit(AutoFitBehavior.FixedColumnWidths);
                    builder.EndTable();


                    //状态日志
                    builder.Font.Size = 12;
                    // The status log section heading is 12 pt, bold and left-aligned. Paragraph
                    // formatting is reset right after so the table is not affected.
                    builder.ParagraphFormat.LineSpacing = 15;
                    builder.Bold = true;
                    builder.ParagraphFormat.Alignment = ParagraphAlignment.Left;
                    builder.Writeln(string.Format("状态日志"));
                    builder.ParagraphFormat.ClearFormatting();

                    builder.ParagraphFormat.Alignment = ParagraphAlignment.Left;
                    // The status log table has device name, test name, duration, diagnostic
                    // information and test status columns. Four columns are 60 pt and the
                    // information column is 185 pt, giving 425 pt.
                    var errorTable = builder.StartTable();

                    builder.InsertCell();
                    builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                    builder.CellFormat.Borders.Color = borderColor;
                    builder.CellFormat.Shading.BackgroundPatternColor = oddRowColor;
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    builder.CellFormat.Width = 60.0;
                    builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                    builder.Font.Size = 11;
                    builder.Write("设备名称");

                    builder.InsertCell();
                    builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                    builder.CellFormat.Borders.Color = borderColor;
                    builder.CellFormat.Shading.BackgroundPatternColor = oddRowColor;
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    builder.CellFormat.Width = 60.0;
                    builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                    builder.Font.Size = 11;
                    builder.Write("测试名称");

                    builder.InsertCell();
                    builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                    builder.CellFormat.Borders.Color = borderColor;
                    builder.CellFormat.Shading.BackgroundPatternColor = oddRowColor;
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    builder.CellFormat.Width = 60.0;
                    builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                    builder.Font.Size = 11;
                    builder.Write("测试时长");

                    builder.InsertCell();
                    builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                    builder.CellFormat.Borders.Color = borderColor;
                    builder.CellFormat.Shading.BackgroundPatternColor = oddRowColor;
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    builder.CellFormat.Width = 185.0;
                    builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                    builder.Font.Size = 11;
                    builder.Write("诊断信息");

                    builder.InsertCell();
                    builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                    builder.CellFormat.Borders.Color = borderColor;
                    builder.CellFormat.Shading.BackgroundPatternColor = oddRowColor;
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    builder.CellFormat.Width = 60.0;
                    builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                    builder.Font.Size = 11;
                    builder.Write("测试状态");
                    builder.EndRow();

                    builder.Bold = false;
                    // j restarts the shading at evenRowColor for this table's first data row,
                    // independent of how many fast log rows came before.
                    int j = 0;
                    foreach (var item in checkLog.StatusLog)
                    {
                        builder.InsertCell();
                        builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                        builder.CellFormat.Borders.Color = borderColor;
                        if (!Convert.ToBoolean(j % 2))
                        {
                            builder.CellFormat.Shading.BackgroundPatternColor = evenRowColor;
                        }
                        else
                        {
                            builder.CellFormat.Shading.BackgroundPatternColor = oddRowColor;
                        }
                        builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                        builder.CellFormat.Width = 60.0;
                        builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                        builder.Font.Size = 11;
                        builder.Write(item.DeviceName);

                        builder.InsertCell();
                        builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                        builder.CellFormat.Borders.Color = borderColor;
                        if (!Convert.ToBoolean(j % 2))
                        {
                            builder.CellFormat.Shading.BackgroundPatternColor = evenRowColor;
                        }
                        else
                        {
                            builder.CellFormat.Shading.BackgroundPatternColor = oddRowColor;
                        }
                        builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                        builder.CellFormat.Width = 60.0;
                        builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                        builder.Font.Size = 11;
                        builder.Write(item.TestName);

                        builder.InsertCell();
                        builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                        builder.CellFormat.Borders.Color = borderColor;
                        if (!Convert.ToBoolean(j % 2))
                        {
                            builder.CellFormat.Shading.BackgroundPatternColor = evenRowColor;
                        }
                        else
                        {
                            builder.CellFormat.Shading.BackgroundPatternColor = oddRowColor;
                        }
                        builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                        builder.CellFormat.Width = 60.0;
                        builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                        builder.Font.Size = 11;
                        // item.TestTime goes under the duration heading, matching the fast log
                        // pairing.
                        builder.Write(item.TestTime);

                        builder.InsertCell();
                        builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                        builder.CellFormat.Borders.Color = borderColor;
                        if (!Convert.ToBoolean(j % 2))
                        {
                            builder.CellFormat.Shading.BackgroundPatternColor = evenRowColor;
                        }
                        else
                        {
                            builder.CellFormat.Shading.BackgroundPatternColor = oddRowColor;
                        }
                        builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                        builder.CellFormat.Width = 185.0;
                        builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                        builder.Font.Size = 11;
                        builder.Write(item.Information);

                        builder.InsertCell();
                        builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                        builder.CellFormat.Borders.Color = borderColor;
                        if (!Convert.ToBoolean(j % 2))
                        {
                            builder.CellFormat.Shading.BackgroundPatternColor = evenRowColor;
                        }
                        else
                        {
                            builder.CellFormat.Shading.BackgroundPatternColor = oddRowColor;
                        }
                        builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                        builder.CellFormat.Width = 60.0;
                        builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                        builder.Font.Size = 11;
                        // Uses the same three-way status mapping as the fast log; values outside
                        // "0", "1" and "2" leave the cell blank.
                        switch (item.TestStatus)
                        {
                            case "0":
                                builder.Write("正常");
                                break;
                            case "1":
                                builder.Write("失败");
                                break;
                            case "2":
                                builder.Write("警告");
                                break;
                        }
                        builder.EndRow();
                        // j advances once per completed row, so all five cells of a row share one
                        // shading.
                        j++;
                    }

                    errorTable.AutoFit(AutoFitBehavior.FixedColumnWidths);
                    builder.EndTable();

                    //错误日志
                    builder.Font.Size = 12;
                    builder.ParagraphFormat.LineSpacing = 15;
                    builder.Bold = true;
                    builder.ParagraphFormat.Alignment = ParagraphAlignment.Left;
                    builder.Writeln(string.Format("错误日志"));
                    builder.ParagraphFormat.ClearFormatting();

                    builder.ParagraphFormat.Alignment = ParagraphAlignment.Left;
                    // The error log table has one 425 pt heading cell and one cell holding the
                    // whole checkLog.ErrorLog text.
                    var statusLog = builder.StartTable();

                    builder.InsertCell();
                    builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                    builder.CellFormat.Borders.Color = borderColor;
                    builder.CellFormat.Shading.BackgroundPatternColor = oddRowColor;
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    builder.CellFormat.Width = 425.0;
                    builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                    builder.Font.Size = 11;
                    builder.Write("错误日志");
                    builder.EndRow();

                    builder.Bold = false;
                    builder.InsertCell();
                    builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                    builder.CellFormat.Borders.Color = borderColor;
                    builder.CellFormat.Shading.BackgroundPatternColor = evenRowColor;
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    builder.CellFormat.Width = 425.0;
                    builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                    builder.Font.Size = 11;
                    builder.Write(checkLog.ErrorLog);
                    builder.EndRow();

                    statusLog.AutoFit(AutoFitBehavior.FixedColumnWidths);
                    builder.EndTable();
                    // flag is set before the footer and save. If either of those throws, the
                    // catches set it back to false.
                    flag = true;
                }
                else
                {
                    // The failure branch opens with a bold section heading whose text is the
                    // literal "Hapi".
                    builder.Font.Size = 12;
                    builder.ParagraphFormat.LineSpacing = 15;
                    builder.Bold = true;
                    builder.ParagraphFormat.Alignment = ParagraphAlignment.Left;
                    builder.Writeln(string.Format("Hapi"));
                    builder.ParagraphFormat.ClearFormatting();

                    builder.ParagraphFormat.Alignment = ParagraphAlignment.Left;
                    // Two columns, 200 + 225 = 425 pt: return code and module name.
                    var errorTable = builder.StartTable();

                    builder.InsertCell();
                    builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                    builder.CellFormat.Borders.Color = borderColor;
                    builder.CellFormat.Shading.BackgroundPatternColor = oddRowColor;
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    builder.CellFormat.Width = 200.0;
                    builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                    builder.Font.Size = 11;
                    builder.Write("返回码");

                    builder.InsertCell();
                    builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                    builder.CellFormat.Borders.Color = borderColor;
                    builder.CellFormat.Shading.BackgroundPatternColor = oddRowColor;
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    builder.CellFormat.Width = 225.0;
                    builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                    builder.Font.Size = 11;
                    builder.Write("模块名称");
                    builder.EndRow();

                    builder.Bold = false;
                    builder.InsertCell();
                    builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                    builder.CellFormat.Borders.Color = borderColor;
                    builder.CellFormat.Shading.BackgroundPatternColor = evenRowColor;
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    builder.CellFormat.Width = 200.0;
                    builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                    builder.Font.Size = 11;
                    // The code is turned into text with ToString. A null checkLog.Hapi throws
                    // NullReferenceException here, which reaches the general catch.
                    builder.Write(checkLog.Hapi.Code.ToString());

                    builder.InsertCell();
                    builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                    builder.CellFormat.Borders.Color = borderColor;
                    builder.CellFormat.Shading.BackgroundPatternColor = evenRowColor;
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    builder.CellFormat.Width = 225.0;
                    builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                    builder.Font.Size = 11;
                    // The module text is written as given into the 225 pt cell.
                    builder.Write(checkLog.Hapi.Modules);
                    builder.EndRow();

                    errorTable.AutoFit(AutoFitBehavior.FixedColumnWidths);
                    builder.EndTable();


                    //信息
                    builder.Font.Size = 12;
                    builder.ParagraphFormat.LineSpacing = 15;
                    builder.Bold = true;
                    builder.ParagraphFormat.Alignment = ParagraphAlignment.Left;
                    builder.Writeln(string.Format("信息"));
                    builder.ParagraphFormat.ClearFormatting();

                    builder.ParagraphFormat.Alignment = ParagraphAlignment.Left;
                    // The message table has a heading meaning information and one 425 pt cell with
                    // checkLog.Message.
                    var statusLog = builder.StartTable();

                    builder.InsertCell();
                    builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                    builder.CellFormat.Borders.Color = borderColor;
                    builder.CellFormat.Shading.BackgroundPatternColor = oddRowColor;
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    builder.CellFormat.Width = 425.0;
                    builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                    builder.Font.Size = 11;
                    builder.Write("信息");
                    builder.EndRow();

                    builder.Bold = false;
                    builder.InsertCell();
                    builder.CellFormat.Borders.LineStyle = aw.LineStyle.Single;
                    builder.CellFormat.Borders.Color = borderColor;
                    builder.CellFormat.Shading.BackgroundPatternColor = evenRowColor;
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    builder.CellFormat.Width = 425.0;
                    builder.CellFormat.HorizontalMerge = aw.Tables.CellMerge.None;
                    builder.Font.Size = 11;
                    builder.Write(checkLog.Message);
                    builder.EndRow();

                    statusLog.AutoFit(AutoFitBehavior.FixedColumnWidths);
                    builder.EndTable();
                    // The failure branch also counts as a completed report, so flag is true here
                    // whenever the tables were written.
                    flag = true;
                }



                //报告导出时间
                builder.Font.Size = 12;
                // This footer uses a different label, meaning result export time, followed by
                // DateTime.Now in the culture's default format, before the save.
                builder.Bold = false;
                builder.ParagraphFormat.Alignment = ParagraphAlignment.Right;
                builder.Writeln("结果导出时间：" + DateTime.Now);

                //保存文件
                doc.Save(fileName.ToString(), aw.SaveFormat.Docx);


            }
            catch (EvleliaException ex)
            {
                // A EvleliaException is logged with the localized message for code 230030064 and
                // passed on.
                Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.EXPORT_REPORT_FAILED));
                flag = false;
                throw ex;
            }
            catch (Exception ex)
            {
                // Any other failure, including the save, has its message logged before code
                // 230030064 goes to the throw helper.
                Lgr.Error(ex.Message);
                flag = false;
                EvleliaExceptionThrowHelper.Throw(EvleliaMaintenanceErrorCode.EXPORT_REPORT_FAILED);
            }

            // The result is false for a blank path, and true when either branch finished and the
            // save returned.
            return flag;
        }

        /// <summary>
        /// 清空脏数据
        /// </summary>
        /// <param name="filePath">文件路径</param>
        private static void ClearDirtyData(string filePath)
        {
            // Deletes the whole directory tree at filePath, including files and subdirectories. A
            // path that does not exist is left alone without error.
            var di = new DirectoryInfo(filePath);

            //删除已经存在的文件夹
            if (di.Exists)
            {
                // Recursive delete. A file in use or a path without permission raises an
                // IOException or UnauthorizedAccessException that propagates to the caller,
                // because nothing here catches it.
                di.Delete(true);
            }

        }


        /// <summary>
        /// 清空脏数据
        /// </summary>
        /// <param name="filePath">文件路径</param>
        /// <param name="tempFilePath">临时文件路径</param>
        public static void ClearDirtyData(string filePath, string tempFilePath)
        {
            // The public two-path variant clears filePath first, then tempFilePath, each only if
            // it exists. Passing the same path twice does no harm, because the second existence
            // check finds it already gone.
            var di = new DirectoryInfo(filePath);

            //删除已经存在的文件夹
            if (di.Exists)
            {
                // Removes filePath recursively before tempFilePath is even looked at.
                di.Delete(true);
            }

            // Reached only if the first delete did not throw. A failure on filePath leaves
            // tempFilePath in place.
            var dir = new DirectoryInfo(tempFilePath);

            //删除已经存在的文件夹
            if (dir.Exists)
            {
                // Recursive delete of the temp directory. Its exceptions propagate to the caller
                // just like those from the first delete.
                dir.Delete(true);
            }
        }



    }
}
