/*
 * Turns security-check results into a Word report and extracts the device model and software
 * version from version output. CreateCheckItem puts five device-information rows ahead of the
 * check results. SecurityExportReport reads those values back by localized item name, writes the
 * report beside the source file with Aspose.Words, and lays out the table around that five-row
 * prefix. DoWork_securityExport maps its outcome onto a JobResult. The model and version helpers
 * either send "display version" over a device channel or parse given text, and pick one of two
 * regex sets depending on whether a software banner line is present; the remaining methods split
 * text at regex-matched lines, test regex presence, read a command list from XML and spot rejected
 * commands.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.XPath;
using System.Text.RegularExpressions;

using ICSharpCode.SharpZipLib.Zip;
using Evlelia.Common.Model;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Maintenance.Model;
using Aspose.Words;
using System.Drawing;
using Evlelia.Maintenance.View.Utils;
using Evlelia.Common.Utils.Communication;
using Evlelia.DeviceCommuniactionModule;
using Evlelia.Maintenance.Service.Interface;
using Evlelia.Common.Model.Job;

namespace Evlelia.Maintenance.Service
{
    public partial class SecurityCheckService : ISecurityCheckService
    {

        #region 导出报告


        /// <summary>
        /// 导出报告Work
        /// </summary>
        /// <param name="jobBizSecurityExportReport"></param>
        /// <param name="isTempFile"></param>
        public JobResult DoWork_securityExport(JobBizSecurityExportReport jobBizSecurityExportReport, bool isTempFile)
        {
            // ErrorCode starts as success and is set to -1 on every failure path, so callers see
            // success only when the export returned true.
            JobResult jobr = new JobResult()
            {
                ErrorCode = SystemError.SUCCESS
            };

            bool exportResult;
            try
            {
                // A false return, meaning no usable output folder, leaves ErrorDesc unset; the
                // exception paths fill it.
                exportResult = SecurityExportReport(jobBizSecurityExportReport, isTempFile);
                if (!exportResult)
                {
                    Lgr.Error("DoWork_securityExport fail");
                    jobr.ErrorCode = -1;
                    return jobr;
                }

            }
            catch (EvleliaException ex)
            {
                Lgr.Error("DoWork_securityExport evleliaException");
                jobr.ErrorCode = -1;
                jobr.ErrorDesc = ex.Message;
                return jobr;
            }
            catch (Exception)
            {
                // Any non-Evlelia exception gets a fixed description instead of its own message.
                Lgr.Error("DoWork_securityExport Exception");
                jobr.ErrorCode = -1;
                jobr.ErrorDesc = "配置审查失败";
                return jobr;
            }
            return jobr;
        }

        /// <summary>
        /// 安全检查报告导出
        /// </summary>
        /// <returns></returns>
        private bool SecurityExportReport(JobBizSecurityExportReport jobBizSecurityExportReport, bool isTempFile)
        {
            // Returns false when no output folder can be derived from the source-file path and
            // true once the report is saved; any exception is logged and rethrown to
            // DoWork_securityExport.
            bool result = false;
            List<SecurityCheckResultItem> certainCheckItems;

            //先获取报告中的设备名称、设备型号、设备版本、设备IP、源文件
            //每个表格中有4列，前面两列8个单元格放该设备固有配置项目和检查结果，后面两列余下的单元格依次放检查结果和规范性检查建议
            try
            {
                // The first five rows hold device name, model, version, IP and source file; both
                // the lookup loop below and the merged table rows depend on that order.
                certainCheckItems = CreateCheckItem(jobBizSecurityExportReport.secCheResultList);


                string secDeviceType = string.Empty;
                string secDeviceVersion = string.Empty;
                string secDeviceName = string.Empty;
                string secDeviceIp = string.Empty;
                string secSourceFile = string.Empty;
                // Header values are found by comparing each CheckItem with localized item names. A
                // value whose item name matches no localized string stays empty, and a later match
                // overwrites an earlier one.
                foreach (SecurityCheckResultItem checkResultItem in certainCheckItems)
                {
                    if (checkResultItem.CheckItem == LocalMessageManager.Instance.GetMessage("maintenance_check_deviceTypeName"))
                    {
                        Lgr.Info("获取设备型号：" + checkResultItem.CheckResult);
                        secDeviceType = checkResultItem.CheckResult;
                    }
                    if (checkResultItem.CheckItem == LocalMessageManager.Instance.GetMessage("maintenance_check_deviceVersionName"))
                    {
                        secDeviceVersion = checkResultItem.CheckResult;
                        Lgr.Info("获取设备版本：" + secDeviceVersion);
                    }
                    if (checkResultItem.CheckItem == LocalMessageManager.Instance.GetMessage("maintenance_check_deviceNa"))
                    {
                        secDeviceName = checkResultItem.CheckResult;
                        Lgr.Info("获取设备名称：" + secDeviceName);
                    }
                    if (checkResultItem.CheckItem == LocalMessageManager.Instance.GetMessage("maintenance_check_report_deviceIP"))
                    {
                        secDeviceIp = checkResultItem.CheckResult;
                        Lgr.Info("获取设备IP：" + secDeviceIp);
                    }
                    if (checkResultItem.CheckItem == LocalMessageManager.Instance.GetMessage("maintenance_check_sourceFile"))
                    {
                        secSourceFile = checkResultItem.CheckResult;
                        Lgr.Info("获取源文件路径：" + secSourceFile);
                    }
                }

                // The output folder is the source path up to its last separator, e.g.
                // "D:\logs\r1.txt" gives "D:\logs". A path without a separator gives an empty
                // folder, and the method returns false without writing anything.
                int sepIndex = secSourceFile.LastIndexOf(Path.DirectorySeparatorChar);
                string secOutFilePath = sepIndex < 0 ? string.Empty : secSourceFile.Substring(0, sepIndex);
                if (string.IsNullOrWhiteSpace(secOutFilePath))
                {
                    Lgr.Error(secOutFilePath + "为空");
                    return result;
                }
                string secSourceFileName = Path.GetFileNameWithoutExtension(secSourceFile);
                DirectoryInfo outDirectInfo = new DirectoryInfo(secOutFilePath);
                // The folder is created when missing so the final Save has somewhere to write.
                if (!outDirectInfo.Exists)
                {
                    outDirectInfo.Create();
                }

                //创建报告

                Color evenRowColor = Color.FromArgb(120, 192, 212);
                Color titleColor = Color.FromArgb(210, 234, 241);
                Color oddRowColor = Color.FromArgb(165, 213, 226);
                // Locking on the service instance serializes report building among threads that
                // share this object.
                lock (this)
                {
                    if (string.IsNullOrWhiteSpace(secOutFilePath))
                    {
                        Lgr.Error(secOutFilePath + "为空");
                        return result;
                    }
                    string reportName = string.Empty;
                    // Temp-file reports are named "<device name>_<time>.docx", others "<device
                    // name>(<ip>)_<time>.docx". The time format comes from a localized message, so
                    // its output must only contain characters allowed in file names.
                    if (isTempFile)
                    {
                        reportName = string.Format("{0}_{1}.docx", secDeviceName, DateTime.Now.ToString(LocalMessageManager.Instance.GetMessage("maintenance_check_deviceCheckAnalysisTime")));
                    }
                    else
                    {
                        reportName = string.Format("{0}({1})_{2}.docx", secDeviceName, secDeviceIp, DateTime.Now.ToString(LocalMessageManager.Instance.GetMessage("maintenance_check_deviceCheckAnalysisTime")));
                    }
                    string reportPath = Path.Combine(secOutFilePath, reportName);

                    Lgr.Info("报告名称：" + reportPath);

                    //aspose.word license 
                    Aspose.Words.License aposeLicense = new Aspose.Words.License();
                    aposeLicense.SetLicense("Aspose.Words.lic");
                    //report
                    Lgr.Info("创建报告");
                    Document apDoc = new Document();
                    //builder
                    DocumentBuilder apBuilder = new DocumentBuilder(apDoc);
                    // The title is 14 pt bold and centered. Each block after it sets font size,
                    // bold and alignment again because the builder keeps them between writes.
                    apBuilder.Font.Size = 14;
                    apBuilder.ParagraphFormat.LineSpacing = 15;//设置段落的行间距为15磅
                    apBuilder.Bold = true;
                    apBuilder.ParagraphFormat.Alignment = ParagraphAlignment.Center;
                    if (isTempFile)
                    {
                        apBuilder.Writeln(string.Format(LocalMessageManager.Instance.GetMessage("maintenance_check_deviceCheckAnalysisResult"), secDeviceName));
                    }
                    else
                    {
                        apBuilder.Writeln(string.Format(LocalMessageManager.Instance.GetMessage("maintenance_check_deviceCheckAnalysisResult"), (secDeviceName + "(" + secDeviceIp + ")")));
                    }
                    // ClearFormatting resets paragraph settings only; font size and bold stay on
                    // the builder, hence the reassignments in each block below.
                    apBuilder.ParagraphFormat.ClearFormatting();//恢复默认段落格式

                    apBuilder.Font.Size = 12;
                    apBuilder.ParagraphFormat.LineSpacing = 15;//设置段落的行间距为15磅
                    apBuilder.Bold = false;
                    apBuilder.ParagraphFormat.Alignment = ParagraphAlignment.Left;
                    apBuilder.Writeln(string.Format(LocalMessageManager.Instance.GetMessage("maintenance_check_deviceType"), secDeviceType));
                    apBuilder.ParagraphFormat.ClearFormatting();//恢复默认段落格式

                    apBuilder.Font.Size = 12;
                    apBuilder.ParagraphFormat.LineSpacing = 15;//设置段落的行间距为15磅
                    apBuilder.Bold = false;
                    apBuilder.ParagraphFormat.Alignment = ParagraphAlignment.Left;
                    apBuilder.Writeln(string.Format(LocalMessageManager.Instance.GetMessage("maintenance_check_deviceVersion"), secDeviceVersion));
                    apBuilder.ParagraphFormat.ClearFormatting();//恢复默认段落格式

                    apBuilder.Font.Size = 12;
                    apBuilder.ParagraphFormat.LineSpacing = 15;//设置段落的行间距为15磅
                    apBuilder.Bold = false;
                    apBuilder.ParagraphFormat.Alignment = ParagraphAlignment.Left;
                    apBuilder.Writeln(string.Format(LocalMessageManager.Instance.GetMessage("maintenance_check_deviceIp"), secDeviceIp));
                    apBuilder.ParagraphFormat.ClearFormatting();//恢复默认段落格式

                    apBuilder.Font.Size = 12;
                    apBuilder.ParagraphFormat.LineSpacing = 15;//设置段落的行间距为15磅
                    apBuilder.Bold = false;
                    apBuilder.ParagraphFormat.Alignment = ParagraphAlignment.Left;
                    apBuilder.Writeln(LocalMessageManager.Instance.GetMessage("maintenance_check_sourceFile") + "：" + secSourceFile);
                    apBuilder.ParagraphFormat.ClearFormatting();//恢复默认段落格式

                    int ccItemCount = certainCheckItems.Count;
                    int tbRowNo = 1;//每行的执行的命令结果显示
                    //创建表格
                    Lgr.Info("创建表格");
                    apBuilder.ParagraphFormat.Alignment = ParagraphAlignment.Left;
                    // The header row has four cells; the first starts a horizontal merge and the
                    // next three continue it, so the title spans the full table width.
                    apBuilder.StartTable();
                    apBuilder.InsertCell();
                    apBuilder.Bold = true;
                    apBuilder.CellFormat.Borders.LineStyle = Aspose.Words.LineStyle.Single;
                    apBuilder.CellFormat.Borders.Color = Color.FromArgb(120, 192, 212);
                    apBuilder.CellFormat.Shading.BackgroundPatternColor = Color.FromArgb(210, 234, 241);
                    apBuilder.CellFormat.VerticalAlignment = Aspose.Words.Tables.CellVerticalAlignment.Center;
                    apBuilder.CellFormat.Width = 325;
                    apBuilder.CellFormat.HorizontalMerge = Aspose.Words.Tables.CellMerge.First;
                    apBuilder.Font.Size = 12;
                    // The title names the source file for temp-file reports and the device IP
                    // otherwise.
                    if (isTempFile)
                    {
                        apBuilder.Write(string.Format(LocalMessageManager.Instance.GetMessage("maintenance_check_secFileCheckResult"), Path.GetFileName(secSourceFile)));
                    }
                    else
                    {
                        apBuilder.Write(string.Format(LocalMessageManager.Instance.GetMessage("maintenance_check_deviceIpCheckResult"), secDeviceIp));
                    }
                    apBuilder.Bold = false;
                    apBuilder.InsertCell();
                    apBuilder.CellFormat.Borders.LineStyle = Aspose.Words.LineStyle.Single;
                    apBuilder.CellFormat.Borders.Color = Color.FromArgb(120, 192, 212);
                    apBuilder.CellFormat.Shading.BackgroundPatternColor = Color.FromArgb(210, 234, 241);
                    apBuilder.CellFormat.VerticalAlignment = Aspose.Words.Tables.CellVerticalAlignment.Center;
                    apBuilder.CellFormat.Width = 325;
                    apBuilder.CellFormat.HorizontalMerge = Aspose.Words.Tables.CellMerge.Previous;
                    apBuilder.InsertCell();
                    apBuilder.CellFormat.Borders.LineStyle = Aspose.Words.LineStyle.Single;
                    apBuilder.CellFormat.Borders.Color = Color.FromArgb(120, 192, 212);
                    apBuilder.CellFormat.Shading.BackgroundPatternColor = Color.FromArgb(210, 234, 241);
                    apBuilder.CellFormat.VerticalAlignment = Aspose.Words.Tables.CellVerticalAlignment.Center;
                    apBuilder.CellFormat.Width = 325;
                    apBuilder.CellFormat.HorizontalMerge = Aspose.Words.Tables.CellMerge.Previous;
                    apBuilder.InsertCell();
                    apBuilder.CellFormat.Borders.LineStyle = Aspose.Words.LineStyle.Single;
                    apBuilder.CellFormat.Borders.Color = Color.FromArgb(120, 192, 212);
                    apBuilder.CellFormat.Shading.BackgroundPatternColor = Color.FromArgb(210, 234, 241);
                    apBuilder.CellFormat.VerticalAlignment = Aspose.Words.Tables.CellVerticalAlignment.Center;
                    apBuilder.CellFormat.Width = 325;
                    apBuilder.CellFormat.HorizontalMerge = Aspose.Words.Tables.CellMerge.Previous;
                    apBuilder.EndRow();

                    // mergeCount counts the first five data rows, the device-information rows from
                    // CreateCheckItem. It stops growing at 5, so every later row is a plain
                    // four-column check row.
                    int mergeCount = 0;//判断是否是前面合并后的行数
                    foreach (SecurityCheckResultItem ccItem in certainCheckItems)
                    {
                        Color tableColor;
                        // tbRowNo starts at 1, so data rows alternate light (odd) and darker
                        // (even) shading, beginning with light.
                        if (tbRowNo % 2 == 1)
                        {
                            tableColor = Color.FromArgb(210, 234, 241);
                        }
                        else
                        {
                            tableColor = Color.FromArgb(165, 213, 226);
                        }
                        //项目
                        apBuilder.InsertCell();
                        apBuilder.CellFormat.Borders.LineStyle = Aspose.Words.LineStyle.Single;
                        apBuilder.CellFormat.Borders.Color = Color.FromArgb(120, 192, 212);
                        apBuilder.CellFormat.Shading.BackgroundPatternColor = tableColor;
                        apBuilder.CellFormat.VerticalAlignment = Aspose.Words.Tables.CellVerticalAlignment.Center;
                        apBuilder.CellFormat.Width = 325;
                        apBuilder.Font.Size = 11;
                        // In the first five rows the item name spans cells one and two and the
                        // value spans cells three and four through First/Previous merges. Later
                        // rows put CheckNum, CheckItem, CheckResult and CheckAdvice in separate
                        // cells.
                        if (mergeCount < 5)
                        {
                            apBuilder.Write(ccItem.CheckItem);
                            apBuilder.CellFormat.HorizontalMerge = Aspose.Words.Tables.CellMerge.First;

                        }
                        else
                        {
                            apBuilder.Write(ccItem.CheckNum.ToString());
                            apBuilder.CellFormat.HorizontalMerge = Aspose.Words.Tables.CellMerge.None;
                        }
                        //项目值
                        apBuilder.InsertCell();
                        apBuilder.CellFormat.Borders.LineStyle = Aspose.Words.LineStyle.Single;
                        apBuilder.CellFormat.Borders.Color = Color.FromArgb(120, 192, 212);
                        apBuilder.CellFormat.Shading.BackgroundPatternColor = tableColor;
                        apBuilder.CellFormat.VerticalAlignment = Aspose.Words.Tables.CellVerticalAlignment.Center;
                        apBuilder.CellFormat.Width = 325;
                        apBuilder.Font.Size = 11;
                        if (mergeCount < 5)
                        {
                            apBuilder.CellFormat.HorizontalMerge = Aspose.Words.Tables.CellMerge.Previous;
                        }
                        else
                        {
                            apBuilder.Write(ccItem.CheckItem);
                            apBuilder.CellFormat.HorizontalMerge = Aspose.Words.Tables.CellMerge.None;
                        }
                        //反应
                        apBuilder.InsertCell();
                        apBuilder.CellFormat.Borders.LineStyle = Aspose.Words.LineStyle.Single;
                        apBuilder.CellFormat.Borders.Color = Color.FromArgb(120, 192, 212);
                        apBuilder.CellFormat.Shading.BackgroundPatternColor = tableColor;
                        apBuilder.CellFormat.VerticalAlignment = Aspose.Words.Tables.CellVerticalAlignment.Center;
                        apBuilder.CellFormat.Width = 325;
                        apBuilder.Font.Size = 11;
                        // mergeCount 4 is the fifth row, the source file, which shows only the
                        // part after the last separator; e.g. "D:\logs\r1.txt" shows "r1.txt". A
                        // value without a separator is shown whole, since LastIndexOf returns -1
                        // and Substring starts at 0.
                        if (mergeCount == 4)
                        {
                            apBuilder.Write(ccItem.CheckResult.Substring((ccItem.CheckResult.LastIndexOf(Path.DirectorySeparatorChar) + 1)));
                        }
                        else
                        {
                            apBuilder.Write(ccItem.CheckResult);
                        }

                        if (mergeCount < 5)
                        {
                            apBuilder.CellFormat.HorizontalMerge = Aspose.Words.Tables.CellMerge.First;
                        }
                        else
                        {
                            apBuilder.CellFormat.HorizontalMerge = Aspose.Words.Tables.CellMerge.None;
                        }
                        //反应建议
                        apBuilder.InsertCell();
                        apBuilder.CellFormat.Borders.LineStyle = Aspose.Words.LineStyle.Single;
                        apBuilder.CellFormat.Borders.Color = Color.FromArgb(120, 192, 212);
                        apBuilder.CellFormat.Shading.BackgroundPatternColor = tableColor;
                        apBuilder.CellFormat.VerticalAlignment = Aspose.Words.Tables.CellVerticalAlignment.Center;
                        apBuilder.CellFormat.Width = 325;
                        apBuilder.Font.Size = 11;
                        // In the merged rows this advice lands in the cell merged with the value;
                        // CreateCheckItem leaves it empty for those rows.
                        apBuilder.Write(ccItem.CheckAdvice);
                        if (mergeCount < 5)
                        {
                            mergeCount++;
                            apBuilder.CellFormat.HorizontalMerge = Aspose.Words.Tables.CellMerge.Previous;
                        }
                        else
                        {
                            apBuilder.CellFormat.HorizontalMerge = Aspose.Words.Tables.CellMerge.None;
                        }

                        apBuilder.EndRow();
                        Lgr.Info("创建表格行：" + tbRowNo);
                        tbRowNo++;
                    }

                    Lgr.Info("创建表格结束");
                    apBuilder.EndTable();
                    apBuilder.Font.Size = 12;
                    apBuilder.Bold = false;
                    apBuilder.ParagraphFormat.Alignment = ParagraphAlignment.Right;
                    // The export time uses DateTime.Now's default format for the current culture.
                    apBuilder.Writeln(LocalMessageManager.Instance.GetMessage("maintenance_check_exportReportTime") + DateTime.Now.ToString());
                    //保存
                    Lgr.Info("保存报告");
                    apDoc.Save(reportPath, SaveFormat.Docx);
                    // true is set only after Save returns, so an exception from Save propagates
                    // instead.
                    result = true;
                    Lgr.Info("导出报告OK");
                }

            }
            catch (EvleliaException hmEx)
            {
                // Both handlers log and rethrow, so a false return comes only from the
                // empty-folder checks.
                Lgr.Info("导出报告HammerException失败");
                Lgr.Error(hmEx.ToString());
                result = false;
                throw hmEx;

            }
            catch (Exception ex)
            {
                Lgr.Info("导出报告Exception失败");
                Lgr.Error(ex.ToString());
                result = false;
                throw ex;

            }
            return result;
        }
        #endregion

        #region 获取设备型号&&设备版本
        /// <summary>
        /// 获取设备型号和软件版本（从文件日志信息）
        /// </summary>
        /// <param name="echoInfo">文件日志中内容</param>
        /// <returns>
        /// 版本信息->arrReturn[0]，设备型号->arrReturn[1]
        /// </returns>
        public string[] GetDeviceTypeAndVersion(string echoInfo)
        {
            // Index 0 holds the version and index 1 the model; either stays null when its pattern
            // finds nothing.
            string[] arrReturn = new string[2];

            // The banner test (case-insensitive, flexible spacing around "Software, Version")
            // selects the banner patterns; otherwise the Product Version and uptime patterns
            // apply.
            Regex regComware = new Regex(@".*(Comware\s+Software\s*,\s*Version\s.+)", RegexOptions.IgnoreCase);
            if (regComware.Match(echoInfo).Success)
            {
                // The version group runs from "Version" to the next "\n", so it needs a line break
                // after it and keeps any "\r" before it. The model is the first non-space run
                // after the rights line and the fixed prefix word.
                Regex regDeviceVersion = new Regex(@"^Comware\sSoftware,\s(Version\s.+?)\n", RegexOptions.Multiline);
                Regex regDeviceType = new Regex(@"All\srights\sreserved.\nH3C\s(.+?)\s", RegexOptions.Multiline);

                Match matchVersion = regDeviceVersion.Match(echoInfo);
                if (matchVersion.Success)
                {
                    GroupCollection groupVersion = matchVersion.Groups;
                    //版本
                    arrReturn[0] = groupVersion[1].ToString();
                }

                Match matchType = regDeviceType.Match(echoInfo);
                if (matchType.Success)
                {
                    GroupCollection groupType = matchType.Groups;
                    //设备型号
                    arrReturn[1] = groupType[1].ToString();
                }
            }
            else
            {
                // E.g. "Product Version E2104" gives "E2104" after trimming. The model is the line
                // text before " uptime is" on a line that also mentions day, hour and minute, in
                // singular, plural or "(s)" form.
                Regex regProductVersion = new Regex(@".*Product\s+Version\s+(.*)", RegexOptions.Multiline);
                Regex regDeviceH3c = new Regex(@"(.*?)\s+uptime\s+is\s+.*day(?:s|\(s\))?,.*hour(?:s|\(s\))?,.*minute(?:s|\(s\))?.*", RegexOptions.Multiline);

                Match matchVersion = regProductVersion.Match(echoInfo);
                if (matchVersion.Success)
                {
                    GroupCollection groupVersion = matchVersion.Groups;
                    //版本
                    arrReturn[0] = groupVersion[1].ToString().Trim();
                }

                // Example: "SW-A1 uptime is 0 weeks, 1 day, 2 hours, 3 minutes" gives "SW-A1". The
                // fixed prefix and a space are then added, because the upper-cased text does not
                // already start with them.
                Match matchType = regDeviceH3c.Match(echoInfo);
                if (matchType.Success)
                {
                    GroupCollection groupType = matchType.Groups;
                    //设备型号
                    arrReturn[1] = groupType[1].ToString().Trim();

                    if (!(arrReturn[1].ToUpper().StartsWith("H3C ")))
                    {
                        arrReturn[1] = "H3C " + arrReturn[1];
                    }
                }
            }

            return arrReturn;
        }



        /// <summary>
        /// 获取设备型号（下发display version）
        /// </summary>
        /// <param name="dc">设备通道</param>
        /// <returns>设备型号</returns>
        public string GetDeviceType(NewDeviceCommunication dc)
        {
            try
            {
                // The null-channel check sits inside the try, so its exception passes through the
                // catch blocks below like any other error.
                if (null == dc)
                {
                    EvleliaExceptionThrowHelper.Throw(SystemError.DEVICE_CHANNEL_NOT_EXIST);
                }

                string versionInfo = dc.ExecCmd("display version", 20);
                string deviceType = "";
                Regex regComware = new Regex(@".*(Comware\s+Software\s*,\s*Version\s.+)", RegexOptions.IgnoreCase);
                // This uptime pattern accepts "day" or "days" but not "day(s)". The model is read
                // from the uptime line in both branches; the banner test only decides whether a
                // Product Version line is also required.
                Regex regDeviceH3c = new Regex(@"(.*?)\s+uptime\s+is\s+.*days?,.*hours?,.*minutes?.*", RegexOptions.Multiline);
                if (regComware.Match(versionInfo).Success)
                {
                    if (regDeviceH3c.IsMatch(versionInfo))
                    {
                        deviceType = regDeviceH3c.Match(versionInfo).Groups[1].ToString();
                        if (!(deviceType.ToUpper().StartsWith("H3C ")))
                        {
                            deviceType = "H3C " + deviceType;
                        }
                    }
                }
                else
                {
                    Regex regProductVersion = new Regex(@".*Product\s+Version\s+(.*)", RegexOptions.Multiline);

                    Match matchVersion = regProductVersion.Match(versionInfo);
                    if (matchVersion.Success && regDeviceH3c.IsMatch(versionInfo))
                    {
                        deviceType = regDeviceH3c.Match(versionInfo).Groups[1].ToString();
                        if (!(deviceType.ToUpper().StartsWith("H3C ")))
                        {
                            deviceType = "H3C " + deviceType;
                        }
                    }
                }

                Lgr.InfoFormat("设备型号：{0}", deviceType);
                // Output that yields no model raises the recognition error rather than returning
                // an empty string.
                if (deviceType == "")
                {
                    EvleliaExceptionThrowHelper.Throw(SystemError.GET_DEVTYPE_RECOGNIZE_ERROR);
                }
                return deviceType;
            }
            catch (EvleliaDeviceConnException ex)
            {
                // Channel exceptions are raised again with their own error code, Evlelia
                // exceptions pass through unchanged, and anything else becomes the
                // model-recognition error.
                Lgr.Error(LocalMessageManager.Instance.GetMessage(ex.ErrorCode));
                EvleliaExceptionThrowHelper.Throw(ex.ErrorCode);
                // The return is needed for the method to compile; it yields null only if the
                // helper call returns.
                return null;
            }
            catch (EvleliaException ex)
            {
                Lgr.Error("获取设备型号失败！");
                throw ex;

            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                EvleliaExceptionThrowHelper.Throw(SystemError.GET_DEVTYPE_RECOGNIZE_ERROR);
                return null;
            }
        }
        /// <summary>
        /// 获取设备型号（从display version回显）
        /// </summary>
        /// <param name="versionInfo">display version回显内容</param>
        /// <returns>设备型号</returns>
        private string GetDeviceType(string versionInfo)
        {
            // Same parsing as the channel overload but on given text. Every failure, including a
            // null versionInfo, becomes the model-recognition error.
            try
            {
                string deviceType = "";
                Regex regComware = new Regex(@".*(Comware\s+Software\s*,\s*Version\s.+)", RegexOptions.IgnoreCase);
                Regex regDeviceH3c = new Regex(@"(.*?)\s+uptime\s+is\s+.*days?,.*hours?,.*minutes?.*", RegexOptions.Multiline);
                if (regComware.Match(versionInfo).Success)
                {
                    if (regDeviceH3c.IsMatch(versionInfo))
                    {
                        deviceType = regDeviceH3c.Match(versionInfo).Groups[1].ToString();
                        if (!(deviceType.ToUpper().StartsWith("H3C ")))
                        {
                            deviceType = "H3C " + deviceType;
                        }
                    }
                }
                else
                {
                    Regex regProductVersion = new Regex(@".*Product\s+Version\s+(.*)", RegexOptions.Multiline);

                    Match matchVersion = regProductVersion.Match(versionInfo);
                    if (matchVersion.Success && regDeviceH3c.IsMatch(versionInfo))
                    {
                        deviceType = regDeviceH3c.Match(versionInfo).Groups[1].ToString();
                        if (!(deviceType.ToUpper().StartsWith("H3C ")))
                        {
                            deviceType = "H3C " + deviceType;
                        }
                    }
                }

                Lgr.InfoFormat("设备型号：{0}", deviceType);
                if (deviceType == "")
                {
                    EvleliaExceptionThrowHelper.Throw(SystemError.GET_DEVTYPE_RECOGNIZE_ERROR);
                }
                return deviceType;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                EvleliaExceptionThrowHelper.Throw(SystemError.GET_DEVTYPE_RECOGNIZE_ERROR);
                return null;
            }
        }

        /// <summary>
        /// 获取设备版本（下发display version）
        /// </summary>
        /// <param name="dc">设备通道</param>
        /// <returns>设备版本</returns>
        public string GetDeviceVersion(NewDeviceCommunication dc)
        {
            // Sends "display version" and builds the version string: "CMW<version>-<release>" for
            // banner output, the Product Version text otherwise.
            try
            {
                if (null == dc)
                {
                    EvleliaExceptionThrowHelper.Throw(SystemError.DEVICE_CHANNEL_NOT_EXIST);
                }
                string versionInfo = dc.ExecCmd("display version", 20);

                string deviceVersion = "";
                Regex regComware = new Regex(@".*(Comware\s+Software\s*,\s*Version\s.+)", RegexOptions.IgnoreCase);
                if (regComware.Match(versionInfo).Success)
                {//Version (7.1.045, Alpha 7104)



                    Regex regCmwVersion = new Regex(@"Comware Software,\s*Version (3.*|5.20.*|(7.[0-9\.]+))\s*,\s*(((Beta|Test|Release|Feature|Customer|ESS|Feture|Ess|Demo) ([^\s,]+).*)|([A-Z][0-9]+.*))Copyright");

                    versionInfo = versionInfo.Replace("\n", "");
                    versionInfo = versionInfo.Replace("\r", "");
                    if (regCmwVersion.IsMatch(versionInfo))
                    {
                        deviceVersion = deviceVersion + "CMW" + regCmwVersion.Match(versionInfo).Groups[1] + "-" + regCmwVersion.Match(versionInfo).Groups[3];
                    }
                }
                else
                {
                    //Product Version E2104
                    Regex regProductVersion = new Regex(@".*Product\s+Version\s+(.*)", RegexOptions.Multiline);

                    Match matchVersion = regProductVersion.Match(versionInfo);
                    if (matchVersion.Success)
                    {
                        GroupCollection groupVersion = matchVersion.Groups;
                        //版本
                        deviceVersion = groupVersion[1].ToString().Trim();
                    }
                }
                // An empty result, meaning no pattern matched, raises the version-recognition
                // error.
                if (deviceVersion == "")
                {
                    EvleliaExceptionThrowHelper.Throw(SystemError.GET_DEVVERSION_RECOGNIZE_ERROR);
                }
                return deviceVersion;
            }
            catch (EvleliaDeviceConnException ex)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage(ex.ErrorCode));
                EvleliaExceptionThrowHelper.Throw(ex.ErrorCode);
                return null;
            }
            catch (EvleliaException ex)
            {
                Lgr.Error(ex);
                throw ex;

            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                EvleliaExceptionThrowHelper.Throw(SystemError.GET_DEVVERSION_RECOGNIZE_ERROR);
                return null;
            }
        }


        /// <summary>
        /// 获取设备版本（从display version回显）
        /// </summary>
        /// <param name="versionInfo">display version回显内容</param>
        /// <returns>设备版本</returns>
        private string GetDeviceVersion(string versionInfo)
        {
            try
            {
                // Same parsing as the channel overload, with every failure, including a null
                // versionInfo, mapped to the version-recognition error.
                string deviceVersion = "";
                Regex regComware = new Regex(@".*(Comware\s+Software\s*,\s*Version\s.+)", RegexOptions.IgnoreCase);
                if (regComware.Match(versionInfo).Success)
                {//Version (7.1.045, Alpha 7104)



                    Regex regCmwVersion = new Regex(@"Comware Software,\s*Version (3.*|5.20.*|(7.[0-9\.]+))\s*,\s*(((Beta|Test|Release|Feature|Customer|ESS|Feture|Ess|Demo) ([^\s,]+).*)|([A-Z][0-9]+.*))Copyright");

                    versionInfo = versionInfo.Replace("\n", "");
                    versionInfo = versionInfo.Replace("\r", "");
                    if (regCmwVersion.IsMatch(versionInfo))
                    {
                        deviceVersion = deviceVersion + "CMW" + regCmwVersion.Match(versionInfo).Groups[1] + "-" + regCmwVersion.Match(versionInfo).Groups[3];
                    }
                }
                else
                {
                    //Product Version E2104
                    Regex regProductVersion = new Regex(@".*Product\s+Version\s+(.*)", RegexOptions.Multiline);

                    Match matchVersion = regProductVersion.Match(versionInfo);
                    if (matchVersion.Success)
                    {
                        GroupCollection groupVersion = matchVersion.Groups;
                        //版本
                        deviceVersion = groupVersion[1].ToString().Trim();
                    }
                }
                if (deviceVersion == "")
                {
                    EvleliaExceptionThrowHelper.Throw(SystemError.GET_DEVVERSION_RECOGNIZE_ERROR);
                }
                return deviceVersion;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                EvleliaExceptionThrowHelper.Throw(SystemError.GET_DEVVERSION_RECOGNIZE_ERROR);
                return null;
            }
        }

        #endregion

        #region 分割文本
        /// <summary>
        /// 分割文本
        /// </summary>
        /// <param name="textContent">全部内容</param>
        /// <param name="splitContent">分割用正则</param>
        /// <param name="position">分割位置</param>
        private List<string> SplitList(string textContent, string splitContent, string position)
        {
            // Cuts the trimmed text at lines matching the splitContent regex. With "first" each
            // matching line starts a new chunk; with "last" each matching line ends one; any other
            // position returns an empty list. Example: for "a\nb\nc" split on "b", "first" gives
            // "a\n" and "b\nc", while "last" gives "a\nb\n" and "c".
            List<string> lstSplitContent = new List<string>();
            string sContent = "";
            string[] strRow = null;
            int iStartIndex = 0;
            int iCurrentIndex = 0;
            int iTotalIndex = 0;
            int iPosition = 0;

            // The position word is compared in lower case, so "First" and "LAST" are accepted.
            if (position.ToLower() == "first")
            {
                iPosition = 1;
            }
            else if (position.ToLower() == "last")
            {
                iPosition = 0;
            }
            else
            {
                return lstSplitContent;
            }


            sContent = textContent.Trim();
            strRow = textContent.Trim().Split('\n');
            Regex regSplit = new Regex(splitContent);
            foreach (string strTemp in strRow)
            {
                // iTotalIndex is the offset just past the current line and its '\n'; '\r' stays
                // part of the line and is counted with it.
                iTotalIndex += strTemp.Count() + 1;
                if (regSplit.IsMatch(strTemp))
                {
                    if (iPosition == 0)
                    {
                        iCurrentIndex = iTotalIndex;
                    }
                    else
                    {
                        // With "first" the cut is at the start of the matching line, i.e. the
                        // running offset minus the line and its '\n'.
                        iCurrentIndex = iTotalIndex - strTemp.Count() - 1;
                    }

                    // A match on the very first line with "first" gives offset 0 and adds no empty
                    // chunk; repeated cuts at the same offset are skipped the same way.
                    if (iCurrentIndex > iStartIndex)
                    {
                        // The offset can pass the text length only at the last line, which has no
                        // trailing '\n'; the 1 removes that missing character.
                        if (iCurrentIndex > sContent.Count())
                        {
                            lstSplitContent.Add(sContent.Substring(iStartIndex, iCurrentIndex - 1 - iStartIndex));
                        }
                        else
                        {
                            lstSplitContent.Add(sContent.Substring(iStartIndex, iCurrentIndex - iStartIndex));
                        }
                        iStartIndex = iCurrentIndex;
                    }
                }
            }
            // Whatever follows the last cut becomes the final chunk.
            iCurrentIndex = iTotalIndex;

            if (iCurrentIndex > iStartIndex)
            {
                if (iCurrentIndex > sContent.Count())
                {
                    lstSplitContent.Add(sContent.Substring(iStartIndex, iCurrentIndex - 1 - iStartIndex));
                }
                else
                {
                    lstSplitContent.Add(sContent.Substring(iStartIndex, iCurrentIndex - iStartIndex));
                }
            }
            return lstSplitContent;
        }


        /// <summary>
        /// 单一正则不包含指定字符串的判断
        /// </summary>
        /// <param name="sourceInfo"></param>
        /// <param name="containString"></param>
        /// <param name="unConStrList"></param>
        /// <returns></returns>
        private bool OnlyRexContains(string sourceInfo, string containString, List<string> unConStrList)
        {
            // Returns true only when the entry equal to containString matches (followed by
            // whitespace) and every other entry does not. Entries are used as regex text, and an
            // empty list gives true. Example: with ["A","B"] and containString "B", "B x" gives
            // true but "A y B z" gives false. If containString is not in the list, the result is
            // true only when none of the entries match.
            foreach (var str in unConStrList)
            {
                if (containString != str)
                {
                    Regex regError01 = new Regex(str + @"\s+");
                    if (regError01.IsMatch(sourceInfo))
                    {
                        return false;
                    }
                }

                else
                {
                    Regex regError01 = new Regex(str + @"\s+");
                    if (!regError01.IsMatch(sourceInfo))
                    {
                        return false;
                    }
                }
            }

            return true;

        }
        #endregion

        #region 获取安全巡检使用的命令

        /// <summary>
        /// 获取安全巡检使用的命令列表
        /// </summary>
        /// <returns></returns>
        public List<string> GetCommandList()
        {
            // Returns the value attribute of each /Data child in document order from the command
            // file whose path is a localized message. Errors are logged and the commands read so
            // far are returned.
            List<string> commandList = new List<string>();
            try
            {
                string sPath = LocalMessageManager.Instance.GetMessage("maintenance_check_getShootXmlPath");//声明并初始化XML文档路径
                XmlDocument xmlDoc = new XmlDocument(); //实例化XML文档对象
                // A null resolver keeps XmlDocument from fetching external resources, such as
                // DTDs, referenced by the file.
                xmlDoc.XmlResolver = null;
                using (Stream xmlStream = InitScripts.instance.GetFileStream(sPath))//xml sSource
                {
                    xmlDoc.Load(xmlStream);                   //加载XMl文档
                }

                string xPath = string.Format(@"/Data"); //设置XPath为根节点Data

                XmlNode xnodeParent = xmlDoc.SelectSingleNode(xPath);    //按XPath依次读取XmlDocument的节点

                // A non-element child, such as an XML comment, makes the cast below throw and ends
                // the list at that point.
                foreach (XmlNode sNode in xnodeParent.ChildNodes)
                {
                    XmlElement elComName;
                    string sValue;

                    //通过XmlElement对象获取属性
                    elComName = (XmlElement)sNode;
                    sValue = elComName.GetAttribute("value");


                    commandList.Add(sValue);
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
            return commandList;
        }
        #endregion

        #region 报告创建导出内容
        /// <summary>
        /// 创建设备检查项显示
        /// </summary>
        /// <param name="securityCheckResult">安全检查结果包含设备信息</param>
        /// <returns></returns>
        private List<SecurityCheckResultItem> CreateCheckItem(SecurityCheckResult securityCheckResult)
        {
            // Builds five device-information rows with empty advice, in the fixed order name,
            // model, version, IP, source file, then appends the check items. SecurityExportReport
            // relies on this order, including the fifth row being the source file, so an extra
            // leading row would shift its layout. A null item list makes AddRange throw.
            List<SecurityCheckResultItem> listCheckResult = new List<SecurityCheckResultItem>();
            SecurityCheckResultItem secRItem = new SecurityCheckResultItem();

            secRItem.CheckItem = "设备名称";
            secRItem.CheckResult = securityCheckResult.SecDeviceName;
            secRItem.CheckAdvice = string.Empty;
            listCheckResult.Add(secRItem);

            // A new item is created for each row because the list stores references; reusing one
            // object would leave five references to the same row.
            secRItem = new SecurityCheckResultItem();
            secRItem.CheckItem = "设备型号";
            secRItem.CheckResult = securityCheckResult.SecDeviceType;
            secRItem.CheckAdvice = string.Empty;

            listCheckResult.Add(secRItem);

            secRItem = new SecurityCheckResultItem();
            secRItem.CheckItem = "设备版本";
            secRItem.CheckResult = securityCheckResult.SecDeviceVersion;
            secRItem.CheckAdvice = string.Empty;
            listCheckResult.Add(secRItem);

            secRItem = new SecurityCheckResultItem();
            secRItem.CheckItem = "设备IP";
            secRItem.CheckResult = securityCheckResult.SecDeviceIp;
            secRItem.CheckAdvice = string.Empty;
            listCheckResult.Add(secRItem);

            secRItem = new SecurityCheckResultItem();
            secRItem.CheckItem = "源文件";
            secRItem.CheckResult = securityCheckResult.SecFileName;
            secRItem.CheckAdvice = string.Empty;
            listCheckResult.Add(secRItem);
            listCheckResult.AddRange(securityCheckResult.SecurityCheckResultItemList);
            return listCheckResult;
        }
        #endregion

        /// <summary>
        /// 判断文本是否含有命令不识别
        /// </summary>
        /// <param name="returnContent">返回内容</param>
        /// <returns>true:识别;false:不识别</returns>
        private bool CmdRecongnized(string returnContent)
        {
            // Returns false when any line of the output is exactly "^" after trimming, which the
            // check code treats as a rejected command. Splitting is on '\n' only; Trim removes a
            // trailing '\r', and a null input throws.
            string[] arrContent = returnContent.Split('\n');
            foreach (string lineStr in arrContent)
            {
                if (lineStr.Trim() == "^")
                {
                    return false;
                }
            }
            return true;

        }
    }
}
