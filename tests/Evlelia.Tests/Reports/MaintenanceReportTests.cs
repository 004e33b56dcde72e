// 015's reports through its own report code over the Aspose.Words and Excel interop stand-ins,
// read back with DocumentFormat.OpenXml and EPPlus.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using DocumentFormat.OpenXml.Packaging;
using Evlelia.Maintenance.Model.DomainPolicy;
using Evlelia.Maintenance.Util;
using OfficeOpenXml;
using OfficeOpenXml.Drawing.Chart;
using Xunit;
using W = DocumentFormat.OpenXml.Wordprocessing;
using Excel = Microsoft.Office.Interop.Excel;

namespace Evlelia.Tests.Reports
{
    /// <summary>
    /// Each test runs on a fresh instance of the class, so every test writes into its own temporary
    /// directory, and Dispose removes that directory after the test.
    /// </summary>
    public class MaintenanceReportTests : IDisposable
    {
        /// <summary>
        /// The "N" format writes the Guid as 32 hex digits with no hyphens, so concurrent runs
        /// never share a folder.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "evl-reports-" + Guid.NewGuid().ToString("N"));

        public MaintenanceReportTests() { Directory.CreateDirectory(_dir); }

        /// <summary>
        /// The recursive delete also removes the .docx and .xlsx files the tests saved there.
        /// </summary>
        public void Dispose() { Directory.Delete(_dir, true); }

        /// <summary>Policy-merge report (WordHelper): title, one table per changed rule (an unchanged one is skipped), deleted groups.</summary>
        [Fact]
        public void PolicyMergeReport_IsDocxWithTheRuleHeadingsAndCells()
        {
            // The table for this rule pairs oldData, newData and desr by index. The heading row
            // holds content, then comes the label row, one row per pair (two here), the
            // deleted-rule label and one row per deleted rule, which makes the six rows asserted
            // below.
            var changed = new PolicyMergeDetails { content = "rule 1 pass source-ip any_source_1" };
            changed.oldData.AddRange(new[] { "rule 0 pass source-ip a", "rule 5 pass source-ip b" });
            changed.newData.AddRange(new[] { "rule 1 pass source-ip any_source_1", "rule 1 pass source-ip any_source_1" });
            changed.desr.AddRange(new[] { "merged", "merged" });
            changed.delele.Add("rule 5 pass source-ip b");
            // This rule has no old/new pairs, so the report leaves it out. Its deleted rule must
            // then be absent from the whole body text.
            var unchanged = new PolicyMergeDetails { content = "rule 10 pass destination-ip a" };
            unchanged.delele.Add("rule 99 pass");
            string file = Path.Combine(_dir, "merge.docx");

            // The third argument is a list of groups, each an array of lines. Its single group
            // fills the second table; the fourth list is empty.
            Assert.True(WordHelper.CreateWordReportPolicyMerge(new List<PolicyMergeDetails> { changed, unchanged }, file,
                new List<string[]> { new[] { "object-group ip address a", " 0 network host address 10.0.0.1" } }, new List<string[]>()));

            using (var doc = WordprocessingDocument.Open(file, false))
            {
                W.Body body = doc.MainDocumentPart.Document.Body;
                Assert.Equal("域间策略合并分析结果", body.Elements<W.Paragraph>().First().InnerText);
                var tables = body.Elements<W.Table>().ToList();
                // There is one table for the changed rule and one for the groups, and none for the
                // unchanged rule.
                Assert.Equal(2, tables.Count);
                // Each row is flattened to the texts of its cells so whole rows can be compared as
                // arrays.
                var rows = tables[0].Elements<W.TableRow>().Select(r => r.Elements<W.TableCell>().Select(c => c.InnerText).ToArray()).ToList();
                Assert.Equal(new[] { "rule 1 pass source-ip any_source_1" }, rows[0]);
                Assert.Equal(new[] { "原数据", "新数据", "描述" }, rows[1]);
                Assert.Equal(new[] { "rule 0 pass source-ip a", "rule 1 pass source-ip any_source_1", "merged" }, rows[2]);
                // Row 3, the second old/new pair, is not checked. Row 4 is the label that opens
                // the deleted rules.
                Assert.Equal(new[] { "删除的rule" }, rows[4]);
                Assert.Equal(new[] { "rule 5 pass source-ip b" }, rows[5]);
                Assert.Equal(6, rows.Count);
                Assert.DoesNotContain("rule 99 pass", body.InnerText);
                // Row 1 of the group table holds the group, one paragraph per line. Take(2)
                // compares only the two given lines.
                var group = tables[1].Elements<W.TableRow>().ElementAt(1).Descendants<W.Paragraph>().Select(p => p.InnerText).ToArray();
                Assert.Equal(new[] { "object-group ip address a", " 0 network host address 10.0.0.1" }, group.Take(2));
            }
        }

        /// <summary>
        /// Rail-traffic Fping loss sheet and trend chart (TrackTrafficAnalysisService.MakeChartFpingLost on a workbook of the
        /// Excel stand-in, saved as MakeChart saves it). The analysed lists are given as Analysis leaves them.
        /// </summary>
        [Fact]
        public void FpingLossWorkbook_HoldsTheSheetValuesAndOneLineChart()
        {
            // The service is looked up by name and built with its non-public constructor allowed
            // (the true argument).
            Type type = typeof(PolicyMergeDetails).Assembly.GetType("Evlelia.Maintenance.Service.TrackTrafficAnalysisService");
            object service = Activator.CreateInstance(type, true);
            // Initialize runs before the fields are read, so fill finds the lists it appends to.
            type.GetMethod("Initialize").Invoke(service, null);
            // fill appends values to a private ArrayList field of the service, read by reflection.
            Action<string, object[]> fill = (field, values) =>
                ((ArrayList)type.GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(service)).AddRange(values);
            // Three stamps give two intervals, columns B and C, labelled by start and end time
            // without milliseconds. Row 6 then holds 30.0 and 45.0, the seconds between
            // consecutive stamps, while the third AP name has no column.
            fill("_timeChangeList", new object[] { "2020/3/5 10:00:00:120", "2020/3/5 10:00:30:400", "2020/3/5 10:01:15:010" });
            fill("_timeChangeNextAPNameList", new object[] { "AP-1", "AP-2", "AP-3" });
            // Loss fractions end up as percentages in the sheet: 0.25 becomes 25.0 and 0.50
            // becomes 50.0.
            fill("_lostReceivedList", new object[] { "0.25", "0.50" });
            fill("_switchReasonList", new object[] { "1", "3" });
            fill("_ctlBusyAverageValueList", new object[] { "40", "55" });
            string file = Path.Combine(_dir, "traffic.xlsx");

            var excel = new Excel.Application();
            // Missing.Value stands for the omitted template argument of Workbooks.Add.
            Excel._Workbook workbook = excel.Workbooks.Add(Missing.Value);
            type.GetMethod("MakeChartFpingLost").Invoke(service, new object[] { workbook });
            // Every optional SaveAs argument is passed as Missing.Value except the access mode.
            workbook.SaveAs(file, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value,
                Excel.XlSaveAsAccessMode.xlNoChange, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value);
            // Excel is quit before EPPlus opens the saved file.
            excel.Quit();

            using (var package = new ExcelPackage(new FileInfo(file)))
            {
                // The sheet name carries a "1" suffix after the title that A1 shows.
                ExcelWorksheet table = package.Workbook.Worksheets["轨旁AP丢包率统计表1"];
                Assert.Equal("轨旁AP丢包率统计表", table.Cells["A1"].Value);
                Assert.Equal("10:00:00—10:00:30", table.Cells["B2"].Value);
                Assert.Equal("10:00:30—10:01:15", table.Cells["C2"].Value);
                // Rows 3 to 7 of column B read AP name, loss percent, switch reason, interval
                // seconds and controller busy value.
                Assert.Equal(new object[] { "AP-1", 25.0, 1.0, 30.0, 40.0 }, Enumerable.Range(3, 5).Select(r => table.Cells[r, 2].Value));
                Assert.Equal(new object[] { "AP-2", 50.0, 3.0, 45.0, 55.0 }, Enumerable.Range(3, 5).Select(r => table.Cells[r, 3].Value));

                // The chart sheet must hold exactly one drawing, and that drawing is the chart.
                ExcelChart chart = (ExcelChart)package.Workbook.Worksheets["Fping丢包率统计趋势图1"].Drawings.Single();
                Assert.Equal(eChartType.Line, chart.ChartType);
                Assert.Equal("Fping丢包率统计趋势图", chart.Title.Text);
                var serie = chart.Series.Cast<ExcelChartSerie>().Single();
                // The references are prefixed with the sheet name, so only their ends are
                // compared: values from row 4 (loss) and categories from row 2 (interval labels).
                Assert.EndsWith("!$B$4:$C$4", serie.Series);
                Assert.EndsWith("!$B$2:$C$2", serie.XSeries);
            }
        }
    }
}
