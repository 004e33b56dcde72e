/*
 * Builds a Word report of the two flow-statistics tables held by the view model and saves it in a
 * per-device folder. HandleExportReportCommand picks the folder from the first list entry's Device
 * and names the file from the current time. It then calls ExecuteExportReport, which lays out two
 * tables with Aspose.Words and saves them as .docx. The outcome is written to the step-three
 * status properties on the dispatcher thread, and on success the user is asked whether to open the
 * folder. ExecuteExportReport reads DescResultPositive/Negative and the two display collections,
 * so these must be filled before export runs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Ioc;

using Evlelia.Maintenance.Model;
using Evlelia.Maintenance.Interface;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.Extensions;

using System.IO;
using Aspose.Words;
using Aspose.Words.Drawing;
using Aspose.Words.Tables;
using Aspose.Words.Themes;
using Aspose.Words.Drawing.Charts;
using System.Collections.Concurrent;
using System.Threading;
using System.Diagnostics;
using System.IO.Compression;
using Color = System.Drawing.Color;

namespace Evlelia.Maintenance.ViewModel
{
    public partial class LinkCheckViewModel : GalaSoft.MvvmLight.ViewModelBase
    {
        /// <summary>
        /// 导出报告命令
        /// </summary>
        private void HandleExportReportCommand()
        {
            // Any exception in the steps below lands in the outer catch, which reports failure and
            // re-enables export. This includes an empty list or an exception rethrown by
            // ExecuteExportReport.
            try
            {
                // Only the first entry's device decides the report folder. An empty
                // ListBoxDataList throws here and goes to the outer catch.
                Device device = ListBoxDataList[0].Device;
                string reportForld = string.Empty;
                // Temporary devices get a folder under the process's current working directory,
                // keyed by device name. Other devices use their own data directory. Example: a
                // temp device named DevA gives <current dir>\tempData\DevA\, then the fixed
                // subfolder and a trailing backslash.
                if (device.IsTempDevice)
                {
                    reportForld = System.IO.Directory.GetCurrentDirectory() + @"\tempData\" + device.DeviceName+@"\"+"流统检测" + @"\";
                }
                else
                {
                    // Both branches end in the same fixed subfolder and a trailing backslash, so
                    // Path.Combine below only has to append the file name.
                    reportForld = device.DataDirectory() + @"\" + "流统检测" + @"\";
                }
                // Create also builds missing parent folders, so a device's first export works even
                // when tempData or the device folder does not exist yet.
                DirectoryInfo foldInfo = new DirectoryInfo(reportForld);
                if (!foldInfo.Exists)
                {
                    foldInfo.Create();
                }

                // The name is the local time to the second plus a fixed suffix and .docx. Two
                // exports within the same second produce the same path.
                string fileName = string.Format("{0}报告.docx", DateTime.Now.ToString("yyyy年MM月dd日 HH时mm分ss秒"));
                string fileExportPath = Path.Combine(reportForld, fileName);
                // ExecuteExportReport returns true once the document is saved. On error it logs
                // and rethrows, so failures arrive at the outer catch rather than as false.
                bool flag = ExecuteExportReport(fileExportPath);

                if (flag)
                {
                    // Dispatcher.Invoke runs the status update synchronously on the application's
                    // dispatcher thread, so bound properties change there whichever thread runs
                    // this handler. IsExportEnable is set back to true in every outcome.
                    Application.Current.Dispatcher.Invoke(delegate()
                    {
                        this.StepThreeResult = StepFlowStatisticsEnum.Success;
                        this.StepThreeFailString = "导出报告成功";
                        IsExportEnable = true;
                    });
                    // The confirm dialog appears only after the success status has been applied.
                    // Declining ends the command with the folder left closed.
                    bool confirm = _notifyService.ShowConfirm("报告生成成功，是否打开目录", "提示");
                    if (confirm)
                    {
                        try
                        {
                            // Process.Start with a folder path asks the shell to open that folder.
                            // It runs on a new thread while this thread blocks for one second. The
                            // surrounding catch only sees exceptions from creating and starting
                            // the thread, not from Process.Start, which runs on the other thread.
                            Thread thread = new Thread(() =>
                            {
                                System.Diagnostics.Process.Start(reportForld);
                            });
                            thread.Start();
                            Thread.Sleep(1000);

                        }
                        catch (Exception ex)
                        {
                            Lgr.Error(ex);
                        }
                    }
                }
                else
                {
                    // Sets the same failure state as the outer catch, for a false return from
                    // ExecuteExportReport.
                    Application.Current.Dispatcher.Invoke(delegate()
                    {
                        this.StepThreeResult = StepFlowStatisticsEnum.Fail;
                        this.StepThreeFailString = "导出报告失败";
                        IsExportEnable = true;
                    });
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged here, while the folder-open catch passes the whole
                // exception to Lgr.Error.
                Lgr.Error(ex.Message);
                Application.Current.Dispatcher.Invoke(delegate()
                {
                    this.StepThreeResult = StepFlowStatisticsEnum.Fail;
                    this.StepThreeFailString = "导出报告失败";
                    IsExportEnable = true;
                });
            }
        }
        /// <summary>
        /// 导出报告
        /// </summary>
        /// <param name="fileExportPath"></param>
        /// <returns></returns>
        public bool ExecuteExportReport(string fileExportPath)
        {
            // result starts false and becomes true only after doc.Save returns.
            bool result = false;
            try
            {
                // Проверяем лицензию
                new Aspose.Words.License().SetLicense("Aspose.Words.lic");
                // Создаем документ.
                Document doc = new Document();
                // Используем DocumentBuilder для заполнения документа
                DocumentBuilder builder = new DocumentBuilder(doc);

                // Changing ParagraphFormat.Style.Font edits the paragraph style itself, not only
                // this paragraph. The 15-point size therefore applies to every paragraph using
                // that style. Table text is kept at 12 points by setting builder.Font.Size
                // directly in each cell.
                builder.ParagraphFormat.Style.Font.Size = 15;
                builder.Bold = true;
                // The title is written bold and centred. Alignment is reset to left right after,
                // so the table that follows is not centred.
                builder.ParagraphFormat.Alignment = ParagraphAlignment.Center;
                builder.Writeln("流统检测分析结果");
                builder.ParagraphFormat.Alignment = ParagraphAlignment.Left;
                // Table layout: row one is a single caption cell spanning four columns, row two
                // holds the column headings, then there is one row per display item. Columns are
                // 100, 50, 100 and 50 points wide.
                builder.StartTable();
                builder.Font.Color = Color.Black;
                builder.Bold = true;
                builder.InsertCell();
                // In DocumentBuilder, CellFormat settings made after InsertCell apply to the cell
                // just inserted and carry over to later cells until changed. That is why every
                // cell restates borders, shading, alignment and width.
                builder.CellFormat.Borders.LineStyle = LineStyle.Single;
                builder.CellFormat.Borders.Color = Color.FromArgb(120, 192, 212);
                builder.CellFormat.Shading.BackgroundPatternColor = Color.FromArgb(210, 234, 241);
                builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                builder.CellFormat.Width = 100;
                // First here, with Previous on the next three cells, merges the four cells of this
                // row into one.
                builder.CellFormat.HorizontalMerge = CellMerge.First;
                builder.Font.Size = 12;
                // DescResultPositive goes into the merged cell. The other three cells get no text,
                // since Previous joins them to this one.
                builder.Write( this.DescResultPositive);
                builder.InsertCell();
                builder.CellFormat.Borders.LineStyle = LineStyle.Single;
                builder.CellFormat.Borders.Color = Color.FromArgb(120, 192, 212);
                builder.CellFormat.Shading.BackgroundPatternColor = Color.FromArgb(210, 234, 241);
                builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                builder.CellFormat.Width = 50;
                builder.CellFormat.HorizontalMerge = CellMerge.Previous;
                builder.InsertCell();
                builder.CellFormat.Borders.LineStyle = LineStyle.Single;
                builder.CellFormat.Borders.Color = Color.FromArgb(120, 192, 212);
                builder.CellFormat.Shading.BackgroundPatternColor = Color.FromArgb(210, 234, 241);
                builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                builder.CellFormat.Width = 100;
                builder.CellFormat.HorizontalMerge = CellMerge.Previous;
                builder.InsertCell();
                builder.CellFormat.Borders.LineStyle = LineStyle.Single;
                builder.CellFormat.Borders.Color = Color.FromArgb(120, 192, 212);
                builder.CellFormat.Shading.BackgroundPatternColor = Color.FromArgb(210, 234, 241);
                builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                builder.CellFormat.Width = 50;
                builder.CellFormat.HorizontalMerge = CellMerge.Previous;
                // EndRow closes the caption row, but the builder's CellFormat still holds Previous
                // at this point.
                builder.EndRow();

                // Heading row, bold, naming the four columns.
                builder.Bold = true;
                builder.InsertCell();
                builder.CellFormat.Borders.LineStyle = LineStyle.Single;
                builder.CellFormat.Borders.Color = Color.FromArgb(120, 192, 212);
                builder.CellFormat.Shading.BackgroundPatternColor = Color.FromArgb(210, 234, 241);
                builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                builder.CellFormat.Width = 100;               
                builder.Font.Size = 12;
                // Merge must be reset to None on each heading cell. Otherwise the Previous value
                // carried from the caption row would join these cells into the merged caption.
                builder.CellFormat.HorizontalMerge = CellMerge.None;
                builder.Write("入端口");
                builder.InsertCell();
                builder.CellFormat.Borders.LineStyle = LineStyle.Single;
                builder.CellFormat.Borders.Color = Color.FromArgb(120, 192, 212);
                builder.CellFormat.Shading.BackgroundPatternColor = Color.FromArgb(210, 234, 241);
                builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                builder.CellFormat.Width = 50;
                builder.Font.Size = 12;
                builder.CellFormat.HorizontalMerge = CellMerge.None;
                builder.Write("接受数量");
                builder.InsertCell();
                builder.CellFormat.Borders.LineStyle = LineStyle.Single;
                builder.CellFormat.Borders.Color = Color.FromArgb(120, 192, 212);
                builder.CellFormat.Shading.BackgroundPatternColor = Color.FromArgb(210, 234, 241);
                builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                builder.CellFormat.Width = 100;
                builder.Font.Size = 12;
                builder.CellFormat.HorizontalMerge = CellMerge.None;
                builder.Write("出端口");
                builder.InsertCell();
                builder.CellFormat.Borders.LineStyle = LineStyle.Single;
                builder.CellFormat.Borders.Color = Color.FromArgb(120, 192, 212);
                builder.CellFormat.Shading.BackgroundPatternColor = Color.FromArgb(210, 234, 241);
                builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                builder.CellFormat.Width = 50;
                builder.Font.Size = 12;
                builder.CellFormat.HorizontalMerge = CellMerge.None;
                builder.Write("发送数量");
                builder.EndRow();

                // One body row per item of FlowStatisticsDisplaysPositive, in the collection's
                // order. An empty collection leaves a table with only the caption and heading
                // rows.
                foreach (var display in this.FlowStatisticsDisplaysPositive)
                {                   
                    // Body rows are not bold. Bold is set again before the second table's caption
                    // so that it is bold again.
                    builder.Bold = false;
                    builder.InsertCell();
                    builder.CellFormat.Borders.LineStyle = LineStyle.Single;
                    builder.CellFormat.Borders.Color = Color.FromArgb(120, 192, 212);
                    builder.CellFormat.Shading.BackgroundPatternColor = Color.FromArgb(210, 234, 241);
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    builder.CellFormat.Width = 100;
                    builder.Font.Size = 12;
                    builder.CellFormat.HorizontalMerge = CellMerge.None;
                    // The cells take the item's entry port, received count, exit port and sent
                    // count, in the same order as the headings.
                    builder.Write(display.DisplayEnterInterface);
                    builder.InsertCell();
                    builder.CellFormat.Borders.LineStyle = LineStyle.Single;
                    builder.CellFormat.Borders.Color = Color.FromArgb(120, 192, 212);
                    builder.CellFormat.Shading.BackgroundPatternColor = Color.FromArgb(210, 234, 241);
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    builder.CellFormat.Width = 50;
                    builder.Font.Size = 12;
                    builder.CellFormat.HorizontalMerge = CellMerge.None;
                    builder.Write(display.DisplayReciveNum);
                    builder.InsertCell();
                    builder.CellFormat.Borders.LineStyle = LineStyle.Single;
                    builder.CellFormat.Borders.Color = Color.FromArgb(120, 192, 212);
                    builder.CellFormat.Shading.BackgroundPatternColor = Color.FromArgb(210, 234, 241);
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    builder.CellFormat.Width = 100;
                    builder.Font.Size = 12;
                    builder.CellFormat.HorizontalMerge = CellMerge.None;
                    builder.Write(display.DisplayExitInterface);
                    builder.InsertCell();
                    builder.CellFormat.Borders.LineStyle = LineStyle.Single;
                    builder.CellFormat.Borders.Color = Color.FromArgb(120, 192, 212);
                    builder.CellFormat.Shading.BackgroundPatternColor = Color.FromArgb(210, 234, 241);
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    builder.CellFormat.Width = 50;
                    builder.Font.Size = 12;
                    builder.CellFormat.HorizontalMerge = CellMerge.None;
                    builder.Write(display.DisplaySendNum);
                    builder.EndRow();
                }
                // EndTable moves the builder out of the table, so the following Writeln starts a
                // paragraph after it.
                builder.EndTable();



                // The same style size and bold settings as the title, here applied to an empty
                // paragraph.
                builder.ParagraphFormat.Style.Font.Size = 15;
                builder.Bold = true;
                builder.ParagraphFormat.Alignment = ParagraphAlignment.Center;
                // This empty paragraph keeps the two tables apart; Word treats two tables with no
                // paragraph between them as one table.
                builder.Writeln("");
                builder.ParagraphFormat.Alignment = ParagraphAlignment.Left;
                // The second table repeats the first table's layout, using DescResultNegative and
                // FlowStatisticsDisplaysNegative.
                builder.StartTable();
                builder.Font.Color = Color.Black;
                builder.Bold = true;
                builder.InsertCell();
                builder.CellFormat.Borders.LineStyle = LineStyle.Single;
                builder.CellFormat.Borders.Color = Color.FromArgb(120, 192, 212);
                builder.CellFormat.Shading.BackgroundPatternColor = Color.FromArgb(210, 234, 241);
                builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                builder.CellFormat.Width = 100;
                // Caption cell for the second table, merged across the four columns like the first
                // caption.
                builder.CellFormat.HorizontalMerge = CellMerge.First;
                builder.Font.Size = 12;
                builder.Write( this.DescResultNegative);
                builder.InsertCell();
                builder.CellFormat.Borders.LineStyle = LineStyle.Single;
                builder.CellFormat.Borders.Color = Color.FromArgb(120, 192, 212);
                builder.CellFormat.Shading.BackgroundPatternColor = Color.FromArgb(210, 234, 241);
                builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                builder.CellFormat.Width = 50;
                builder.CellFormat.HorizontalMerge = CellMerge.Previous;
                builder.InsertCell();
                builder.CellFormat.Borders.LineStyle = LineStyle.Single;
                builder.CellFormat.Borders.Color = Color.FromArgb(120, 192, 212);
                builder.CellFormat.Shading.BackgroundPatternColor = Color.FromArgb(210, 234, 241);
                builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                builder.CellFormat.Width = 100;
                builder.CellFormat.HorizontalMerge = CellMerge.Previous;
                builder.InsertCell();
                builder.CellFormat.Borders.LineStyle = LineStyle.Single;
                builder.CellFormat.Borders.Color = Color.FromArgb(120, 192, 212);
                builder.CellFormat.Shading.BackgroundPatternColor = Color.FromArgb(210, 234, 241);
                builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                builder.CellFormat.Width = 50;
                builder.CellFormat.HorizontalMerge = CellMerge.Previous;
                builder.EndRow();

                builder.Bold = true;
                builder.InsertCell();
                builder.CellFormat.Borders.LineStyle = LineStyle.Single;
                builder.CellFormat.Borders.Color = Color.FromArgb(120, 192, 212);
                builder.CellFormat.Shading.BackgroundPatternColor = Color.FromArgb(210, 234, 241);
                builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                builder.CellFormat.Width = 100;
                builder.Font.Size = 12;
                // Reset to None for the same reason as in the first table's heading row, since
                // Previous carries over from the caption row.
                builder.CellFormat.HorizontalMerge = CellMerge.None;
                builder.Write("入端口");
                builder.InsertCell();
                builder.CellFormat.Borders.LineStyle = LineStyle.Single;
                builder.CellFormat.Borders.Color = Color.FromArgb(120, 192, 212);
                builder.CellFormat.Shading.BackgroundPatternColor = Color.FromArgb(210, 234, 241);
                builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                builder.CellFormat.Width = 50;
                builder.Font.Size = 12;
                builder.CellFormat.HorizontalMerge = CellMerge.None;
                builder.Write("接受数量");
                builder.InsertCell();
                builder.CellFormat.Borders.LineStyle = LineStyle.Single;
                builder.CellFormat.Borders.Color = Color.FromArgb(120, 192, 212);
                builder.CellFormat.Shading.BackgroundPatternColor = Color.FromArgb(210, 234, 241);
                builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                builder.CellFormat.Width = 100;
                builder.Font.Size = 12;
                builder.CellFormat.HorizontalMerge = CellMerge.None;
                builder.Write("出端口");
                builder.InsertCell();
                builder.CellFormat.Borders.LineStyle = LineStyle.Single;
                builder.CellFormat.Borders.Color = Color.FromArgb(120, 192, 212);
                builder.CellFormat.Shading.BackgroundPatternColor = Color.FromArgb(210, 234, 241);
                builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                builder.CellFormat.Width = 50;
                builder.Font.Size = 12;
                builder.CellFormat.HorizontalMerge = CellMerge.None;
                builder.Write("发送数量");
                builder.EndRow();

                // Body rows for FlowStatisticsDisplaysNegative, built cell by cell the same way as
                // the positive rows.
                foreach (var display in this.FlowStatisticsDisplaysNegative)
                {
                    // Cleared per row because the heading row left Bold set to true.
                    builder.Bold = false;
                    builder.InsertCell();
                    builder.CellFormat.Borders.LineStyle = LineStyle.Single;
                    builder.CellFormat.Borders.Color = Color.FromArgb(120, 192, 212);
                    builder.CellFormat.Shading.BackgroundPatternColor = Color.FromArgb(210, 234, 241);
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    builder.CellFormat.Width = 100;
                    builder.Font.Size = 12;
                    builder.CellFormat.HorizontalMerge = CellMerge.None;
                    builder.Write(display.DisplayEnterInterface);
                    builder.InsertCell();
                    builder.CellFormat.Borders.LineStyle = LineStyle.Single;
                    builder.CellFormat.Borders.Color = Color.FromArgb(120, 192, 212);
                    builder.CellFormat.Shading.BackgroundPatternColor = Color.FromArgb(210, 234, 241);
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    builder.CellFormat.Width = 50;
                    builder.Font.Size = 12;
                    builder.CellFormat.HorizontalMerge = CellMerge.None;
                    builder.Write(display.DisplayReciveNum);
                    builder.InsertCell();
                    builder.CellFormat.Borders.LineStyle = LineStyle.Single;
                    builder.CellFormat.Borders.Color = Color.FromArgb(120, 192, 212);
                    builder.CellFormat.Shading.BackgroundPatternColor = Color.FromArgb(210, 234, 241);
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    builder.CellFormat.Width = 100;
                    builder.Font.Size = 12;
                    builder.CellFormat.HorizontalMerge = CellMerge.None;
                    builder.Write(display.DisplayExitInterface);
                    builder.InsertCell();
                    builder.CellFormat.Borders.LineStyle = LineStyle.Single;
                    builder.CellFormat.Borders.Color = Color.FromArgb(120, 192, 212);
                    builder.CellFormat.Shading.BackgroundPatternColor = Color.FromArgb(210, 234, 241);
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    builder.CellFormat.Width = 50;
                    builder.Font.Size = 12;
                    builder.CellFormat.HorizontalMerge = CellMerge.None;
                    builder.Write(display.DisplaySendNum);
                    builder.EndRow();
                }
                builder.EndTable();        
                // Saves in Docx format to the full path built by the caller. The folder must
                // already exist, which HandleExportReportCommand ensures before calling.
                doc.Save(fileExportPath, SaveFormat.Docx);
                result = true;
            }
            catch (Exception e)
            {
                // After logging, the exception is rethrown to the caller, so this method only ever
                // returns true. HandleExportReportCommand handles the failure in its outer catch.
                Lgr.Error(e.Message);
                result = false;
                throw e;
            }
            return result;
        }

    }
}
