/*
 * Turns a folder of collected device text dumps into an Excel report: a switch log, mesh link
 * signal samples, channel busy samples, radio timeout counters, fping output and an AP address
 * list. Initialize creates the shared lists, SetGatherFilePath fixes and checks the input paths,
 * Analysis reads the dumps and runs the Get* parsers in a fixed order, and MakeChart builds
 * worksheets and charts from the filled lists and saves the workbook. The steps pass nothing as
 * arguments; they share state through instance fields. Most later steps index several ArrayLists
 * at the same position, so lists built from one source must keep equal length and order.
 * Timestamps travel as strings and are compared through TimeCompare in whole seconds.
 */
using Evlelia.Common.Model.CustomException;
using Evlelia.DeviceCommuniactionModule;
using Evlelia.Maintenance.Model;
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using Evlelia.Maintenance.Service.Interface;
using Microsoft.Office.Interop.Excel;
using XlChartType = Microsoft.Office.Interop.Excel.XlChartType;
using Application = Microsoft.Office.Interop.Excel.Application;
using LocalResource = Evlelia.Common.Model.LocalResource;
using System.Threading;
using System.IO.Compression;
using System.Collections.Generic;
using System.Linq;

//遵循术语表!!!!
namespace Evlelia.Maintenance.Service
{
    /// <summary>
    /// Holds all parsed state for one analysis run in instance fields. Each Get* method relies on
    /// the lists filled by the steps before it in Analysis, and each MakeChart* method reads those
    /// lists by index, so the call order in Analysis and MakeChart is part of the contract.
    /// </summary>
    class TrackTrafficAnalysisService : ITrackTrafficAnalysisService
    {
        //---------------------------------------------------------------------名称定义------------------------------------------------------------------------------------
        //_fileOfTimeChange          日志信息文件                                  textOfTimeChange         日志信息文件内容
        //_fileOfMESH                主链路信号信息文件                            textOfMESH               主链路信号信息文件内容
        //_fileOfCtlBusy             信道拥塞率文件                                textOfCtlBusy            信道拥塞率内容
        //_fileOfTxTimeout           射频统计信息文件                              textOfTxTimeout          射频统计信息内容
        //_fileOfLinkHoldTime        配置信息文件                                  textOfLinkHoldTime       配置信息文件内容
        //_fileOfFping               Fping文件                                     textOfFping              Fping文件内容        
        //_fileOfAC                  所有AP设备MAC及设备名称文件                   textOfAC                 所有AP设备MAC及设备名称文件内容
        //_ApNameDic                 设备名称字典<MAC，设备名称>
        //_timeChangeList            切换时间列表
        //_preRSSIList               切换前信号强度列表
        //_nextRSSIList              切换后信号强度列表
        //_switchReasonList          切换原因列表
        //_SwitchReasonProportionList切换原因比例列表
        //_timeFpingAllList          Fping包时间列表（所有）
        //_timeFpingLoseList         Fping包时间列表（包含丢包）
        //_lostReceivedList          Fping丢包率列表
        //_timeChangeNextAPNameList  时间切换后AP设备名统计列表
        //_timeChangePreAPNameList   时间切换前AP设备名统计列表
        //_ctlBusyAllTimeList        信道拥塞时间列表（所有）
        //_ctlBusyTimeList           信道拥塞时间列表
        //_ctlBusyValueList          信道拥塞值列表
        //_ctlBusyAverageValueList   两个主链路切换时间之间的信道拥塞平均值
        //_ctlBusyApNameList         某个信道拥塞时刻对应的设备名
        //_ctlBusyReasonList         某个信道拥塞时刻对应的切换原因
        //_ctlBusySustainedTimeList  信道拥塞持续时间
        //_ctlBusyCountList          信道拥塞值大于设定阈值时对应的索引值列表
        //_ctlBusyArrayCountList     无线空口繁忙值统计滑窗数
        //_txTimeoutErrList          TxTimeoutErr值列表
        //_txTimeoutCntList          TxTimeoutCnt值列表
        //_MESHTimeList              主链路时间列表
        //_MESHValueList             主链路相关值列表
        //_MESHMacList               信道拥塞时刻对应的主链路设备MAC列表
        //_MESHAPNameList            信道拥塞时刻对应的主链路设备名列表
        //_MESRWeakSignalCountList   弱信号索引值列表
        //_MESRWeakSignalValueList   弱信号值列表
        //_MESHWeakSignalReasonList  弱信号值接入原因列表
        //_MESHWeakSignalApNameList  弱信号主链路设备名列表
        //_MESHWeakSignalTimeList    弱信号对应时间列表
        //---------------------------------------------------------------------变量定义开始--------------------------------------------------------------------------------
        //采集日期
        private string _gatherDate;
        //采集文件夹路径
        private string _gatherDatePath;

        //存放采集信息文件夹路径
        private string _fileOfTimeChange;
        /// <summary>
        /// SetGatherFilePath sets each path to a fixed file name inside the collection folder, and
        /// that method raises an error unless every one of them exists.
        /// </summary>
        private string _fileOfMESH;
        private string _fileOfCtlBusy;
        private string _fileOfTxTimeout;
        private string _fileOfLinkHoldTime;
        private string _fileOfFping;

        //采集信息文件中的有效信息
        private string _textOfTimeChange;
        /// <summary>
        /// Each _textOf* field holds the whole content of its file as read by GetTextOfGather; the
        /// parsers run their regular expressions over these strings and never reopen the files.
        /// </summary>
        private string _textOfMESH;
        private string _textOfCtlBusy;
        private string _textOfTxTimeout;
        private string _textOfLinkHoldTime;
        private string _textOfFping;

        /// <summary>
        /// The AP address list; GetApNameList turns its text into _ApNameDic, which maps a MAC to
        /// an AP name.
        /// </summary>
        private string _fileOfAC;
        private string _textOfAC;

        //AP设备名称与Mac对应字典
        private Dictionary<string, string> _ApNameDic;

        //定义存放切换时间信息的ArrayList类型
        private ArrayList _timeChangeList;
        //定义存放切换前信号强度信息的ArrayList类型
        private ArrayList _preRSSIList;
        //定义存放切换后信号强度信息的ArrayList类型
        private ArrayList _nextRSSIList;
        //定义存放切换原因统计数值的ArrayList类型
        private ArrayList _switchReasonList;
        //定义存放切换原因信息的list类型
        private ArrayList _SwitchReasonProportionList;

        //定义存放Fping包时间信息的ArrayList类型
        private ArrayList _timeFpingAllList;
        //定义存放Fping丢包情况的ArrayList类型
        private ArrayList _timeFpingLoseList;

        //定义存放Fping相关信息的ArrayList类型
        private ArrayList _lostReceivedList;

        //定义存放切换后设备名统计的ArrayList类型
        private ArrayList _timeChangeNextAPNameList;
        //定义存放切换前设备名统计的ArrayList类型
        private ArrayList _timeChangePreAPNameList;

        //定义存放信道拥塞相关信息ArrayList类型
        private ArrayList _ctlBusyAllTimeList;
        /// <summary>
        /// Number of sample rows in each channel-busy piece that has a clock line, stored as
        /// strings in piece order; GetCtlBusyValueList and GetCtlBusyTimeList add these counts up
        /// to find where each piece starts.
        /// </summary>
        private ArrayList _ctlBusyArrayCountList;
        /// <summary>
        /// Parallel with _ctlBusyTimeList: entry k of the two lists is the value and the timestamp
        /// of the same chosen sample row.
        /// </summary>
        private ArrayList _ctlBusyValueList;
        private ArrayList _ctlBusyTimeList;
        /// <summary>
        /// One integer average per interval between consecutive switches, so it has one entry fewer
        /// than _timeChangeList.
        /// </summary>
        private ArrayList _ctlBusyAverageValueList;
        /// <summary>
        /// This list and the reason and duration lists below are indexed like _ctlBusyTimeList.
        /// </summary>
        private ArrayList _ctlBusyApNameList;
        private ArrayList _ctlBusyReasonList;
        /// <summary>
        /// String indices into _ctlBusyValueList whose value is above 20.
        /// </summary>
        private ArrayList _ctlBusyCountList;
        private ArrayList _ctlBusySustainedTimeList;

        //定义存放射频统计信息ArrayList类型
        private ArrayList _txTimeoutCntList;
        /// <summary>
        /// Each of these lists holds one counter increase per switch interval, so each is one entry
        /// shorter than _timeChangeList.
        /// </summary>
        private ArrayList _txTimeoutErrList;

        //定义存放链路信号信息的ArrayList类型
        private ArrayList _MESHTimeList;
        /// <summary>
        /// The mesh time, value, MAC and AP name lists are meant to hold one entry per mesh sample;
        /// the charts and the weak-signal steps index them together.
        /// </summary>
        private ArrayList _MESHValueList;
        private ArrayList _MESHMacList;
        private ArrayList _MESHAPNameList;

        //定义存放主链路弱信号相关信息ArrayList类型
        private ArrayList _MESRWeakSignalCountList;
        /// <summary>
        /// The weak index list holds positions in the mesh lists; each of the four lists after it
        /// holds one entry per such index, in the same order.
        /// </summary>
        private ArrayList _MESRWeakSignalValueList;
        private ArrayList _MESHWeakSignalReasonList;
        private ArrayList _MESHWeakSignalApNameList;
        private ArrayList _MESHWeakSignalTimeList;

        //分析、绘图是否结束
        private bool IsAnalysis;
        /// <summary>
        /// Each flag is cleared when its step starts and set when that step ends, on success or on
        /// failure, so it reports that the step finished, not that it worked.
        /// </summary>
        private bool IsMakeChart;

        //---------------------------------------------------------------------静态变量定义---------------------------------------------------------------------------------
        //日志
        private static readonly log4net.ILog Lgr = log4net.LogManager.GetLogger(typeof(TrackTrafficAnalysisService));

        //---------------------------------------------------------------------方法实现开始---------------------------------------------------------------------------------
        //定义时间比较方法,返回值<0 time1时间比时间2早; >0 time1时间比时间2晚; =0 相等
        public int TimeCompare(string time1, string time2)
        {
            // Returns time1 minus time2 in whole seconds, so a negative result means time1 is
            // earlier. Each input is either a full timestamp with a slash-separated date or a bare
            // hh:mm:ss; a bare time is placed on today's date. Example: TimeCompare("10:00:05",
            // "10:00:00") gives 5, and TimeCompare("00:00:01", "23:59:58") gives -86397, because
            // both bare times fall on the same day.
            try
            {
                // The full form is three slash-separated numbers, a space, then h:m:s. Text around
                // it, such as the fourth time field kept in switch timestamps, is ignored because
                // only the first match is converted below.
                Regex DateTimeReg1 = new Regex(@"(\d+/\d+/\d+ \d+:\d+:\d+)");
                Regex DateTimeReg2 = new Regex(@"(\d+:\d+:\d+)");

                //检查传入字符串的格式为yyyy/M/d H:mm:ss
                if (!DateTimeReg1.IsMatch(time1))
                {
                    // A value with neither a full timestamp nor a bare time is refused with the
                    // date-format error code.
                    if (!DateTimeReg2.IsMatch(time1))
                    {
                        EvleliaExceptionThrowHelper.Throw((int)InternalErrors.DateTime格式不对或范围不在设定范围);
                    }
                    else
                    {
                        // The date prefix comes from the current culture's short date format. The
                        // conversion below searches for the full form again with DateTimeReg1, so
                        // that format must read as numbers separated by slashes.
                        time1 = DateTime.Now.ToShortDateString() + " " + time1;
                    }
                }

                // time2 is checked the same way. A bare time compared with a dated value is
                // therefore placed on today's date, which can be far from the other date.
                if (!DateTimeReg1.IsMatch(time2))
                {
                    if (!DateTimeReg2.IsMatch(time2))
                    {
                        EvleliaExceptionThrowHelper.Throw((int)InternalErrors.DateTime格式不对或范围不在设定范围);
                    }
                    else
                    {
                        time2 = DateTime.Now.ToShortDateString() + " " + time2;
                    }
                }

                //string to DateTime
                DateTime dateTimeConvert1 = Convert.ToDateTime(DateTimeReg1.Matches(time1)[0].ToString());
                // Convert.ToDateTime parses the matched text with the current culture's rules.
                DateTime dateTimeConvert2 = Convert.ToDateTime(DateTimeReg1.Matches(time2)[0].ToString());

                //得到时间差（按照秒来算）
                TimeSpan sub = dateTimeConvert1.Subtract(dateTimeConvert2);
                // The inputs carry whole seconds, so the difference is exact; the cast only drops
                // a fraction.
                int compareResult = (int)sub.TotalSeconds;

                //由time1-time2的结果来判定
                return compareResult;
            }
            catch (EvleliaDeviceConnException e)
            {
                // Shared error pattern, used by every Get* and MakeChart* method below with its
                // own code. An EvleliaDeviceConnException is logged with its localized message and
                // reported as a comparison failure. An EvleliaException is rethrown as it is, so a
                // format error raised above keeps its own code. Any other exception is logged and
                // reported as a comparison failure.
                Lgr.Error(string.Format(LocalResource.LocalMessageManager.Instance.GetMessage(e.ErrorCode), e.Reason));
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.时间比较失败);
            }
            catch (EvleliaException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.时间比较失败);
            }

            // Reached only if control leaves a catch block without an exception.
            return 0;
        }

        //得到时间切换信息
        public void GetTimeChangeList()
        {
            // Fills _timeChangeList with one timestamp per switch line of the log, in log order,
            // and sets _gatherDate from the first line. GetTimeFpingAllList starts its dates from
            // _gatherDate, so this method must run before it.
            try
            {
                //获取主链路切换的时间、编号、原因。
                Regex TimeAndReasonReg = new Regex(@"\%(\w+)(?:\s+)(\d+)(?:\s+)(\d{2}\:\d{2}\:\d{2}\:\d+)(?:\s+)(\d+)(?:.+)(\w+-\w+-\w+)(?:\s+)\((\d+)\)(?:\s+)(?:to)(?:\s+)(\w+-\w+-\w+)(?:\s+)\((\d+)\) for reason (\d)");
                // Matches and IsMatch run the same pattern; IsMatch serves only as the check for
                // an empty result.
                MatchCollection TimeAndReasonMasCollection = TimeAndReasonReg.Matches(_textOfTimeChange);

                //对字符串进行校验判断，如果切换时间列表为空则表示导入的日志信息存在问题
                if (!TimeAndReasonReg.IsMatch(_textOfTimeChange))
                {
                    EvleliaExceptionThrowHelper.Throw((int)InternalErrors.获得切换列表失败);
                }

                //时间切换信息存放
                string housr = "";
                // One entry per match, in the order the lines appear; month, day, year and time
                // are reassembled for each entry.
                for (int i = 0; i < TimeAndReasonMasCollection.Count; i++)
                {
                    string monthString = TimeAndReasonMasCollection[i].Groups[1].ToString();
                    // Only English three-letter abbreviations with this exact case are accepted.
                    switch (monthString)
                    {
                        case "Dec":
                            housr = "12";
                            break;
                        case "Nov":
                            housr = "11";
                            break;
                        case "Oct":
                            housr = "10";
                            break;
                        case "Sep":
                            housr = "9";
                            break;
                        case "Aug":
                            housr = "8";
                            break;
                        case "Jul":
                            housr = "7";
                            break;
                        case "Jun":
                            housr = "6";
                            break;
                        case "May":
                            housr = "5";
                            break;
                        case "Apr":
                            housr = "4";
                            break;
                        case "Mar":
                            housr = "3";
                            break;
                        case "Feb":
                            housr = "2";
                            break;
                        case "Jan":
                            housr = "1";
                            break;
                        default:
                            // An unknown month abbreviation stops the whole list with the
                            // switch-list failure code.
                            EvleliaExceptionThrowHelper.Throw((int)InternalErrors.获得切换列表失败);
                            break;
                    }

                    // _gatherDate is year/month/day from the first switch line; for example, month
                    // "Mar", day "7" and year Y give "Y/3/7". Later lines do not change it.
                    if (i == 0)
                    {
                        _gatherDate = TimeAndReasonMasCollection[i].Groups[4].ToString() + "/" + housr
                            + "/" + TimeAndReasonMasCollection[i].Groups[2].ToString();
                    }
                    // The stored form is year/month/day hh:mm:ss:n. TimeCompare ignores the
                    // trailing :n field because its pattern takes only three time fields.
                    _timeChangeList.Add(TimeAndReasonMasCollection[i].Groups[4] + "/" + housr
                        + "/" + TimeAndReasonMasCollection[i].Groups[2] + " " + TimeAndReasonMasCollection[i].Groups[3]);
                }
            }
            catch (EvleliaDeviceConnException e)
            {
                Lgr.Error(string.Format(LocalResource.LocalMessageManager.Instance.GetMessage(e.ErrorCode), e.Reason));
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.写入切换列表失败);
            }
            catch (EvleliaException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.写入切换列表失败);
            }
        }

        //得到Fping用时为二进制的信息
        public void GetTimeFpingLoseList()
        {
            // Stores one flag per fping line: "1" when the text after " : " contains the timeout
            // phrase, otherwise "0". GetLostReceivedList reads these flags at positions taken from
            // _timeFpingAllList, so both lists must come from the same lines in the same order.
            try
            {
                //如果发生了丢包记为1，如果没有发生丢包记为0
                Regex receiveTimeOutReg = new Regex(@"(.+)(request timed out)");
                // Group 1 is the hh:mm:ss stamp and group 2 is the rest of that line, because .
                // does not match a newline.
                Regex receiveTimeReg = new Regex(@"(\d{2}\:\d{2}\:\d{2})(?: \: )(.+)");

                //对字符串进行校验判断，如果没有匹配则表示导入的Fping信息存在问题
                if (!receiveTimeReg.IsMatch(_textOfFping))
                {
                    EvleliaExceptionThrowHelper.Throw((int)InternalErrors.获得Fping时间列表失败);
                }
                MatchCollection receiveTimeMatchCollection = receiveTimeReg.Matches(_textOfFping);
                //遍历，得到数据值
                for (int i = 0; i < receiveTimeMatchCollection.Count; i++)
                {
                    // Only the reply text is tested, so a stamped line with any other reply is
                    // counted as received.
                    if (receiveTimeOutReg.IsMatch(receiveTimeMatchCollection[i].Groups[2].ToString()))
                    {
                        _timeFpingLoseList.Add("1");
                    }
                    else
                    {
                        _timeFpingLoseList.Add("0");
                    }

                }
            }
            catch (EvleliaDeviceConnException e)
            {
                Lgr.Error(string.Format(LocalResource.LocalMessageManager.Instance.GetMessage(e.ErrorCode), e.Reason));
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.写入Fping丢包时间列表失败);
            }
            catch (EvleliaException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.写入Fping丢包时间列表失败);
            }
        }

        //得到Fping时间所有列表包括计算出来的日期
        public void GetTimeFpingAllList()
        {
            // Gives each fping line a full timestamp. The date starts at _gatherDate and moves
            // forward one day whenever a time is earlier than the one before it. Example: with
            // 23:59:58 followed by 00:00:01, TimeCompare gives 86397, which is above 0, so the
            // date advances before the second stamp is stored.
            try
            {
                // Needs _gatherDate already set by GetTimeChangeList.
                string timeStringDate = _gatherDate;            //初始化FPing的日期
                var timeStringTimeList = new ArrayList();          //Fping值的时间
                // Captures only the stamp before " :", a looser pattern than the one in
                // GetTimeFpingLoseList.
                Regex receiveTimeReg = new Regex(@"(\d{2}\:\d{2}\:\d{2}) \:");

                //对字符串进行校验判断，如果没有匹配则表示导入的Fping信息存在问题
                if (!receiveTimeReg.IsMatch(_textOfFping))
                {
                    EvleliaExceptionThrowHelper.Throw((int)InternalErrors.获得Fping时间列表失败);
                }
                MatchCollection receiveTimeMatchCollection = receiveTimeReg.Matches(_textOfFping);
                //遍历，得到数据值
                for (int i = 0; i < receiveTimeMatchCollection.Count; i++)
                {
                    // Stores the Group object itself; its ToString returns the captured text where
                    // it is used below.
                    timeStringTimeList.Add(receiveTimeMatchCollection[i].Groups[1]);
                }

                // The first stamp takes the starting date unchanged; the IsMatch check above
                // ensures that element 0 exists.
                _timeFpingAllList.Add(timeStringDate + " " + timeStringTimeList[0]);

                //得到fping包真正的时间
                for (int i = 1; i < timeStringTimeList.Count; i++)
                {
                    //如果前一个时间比后一个时间晚，意味着到了第二天
                    if (this.TimeCompare(timeStringTimeList[i - 1].ToString(), timeStringTimeList[i].ToString()) > 0
                        )
                    {
                        //到了第二天，时间需要增加一天
                        timeStringDate = DateTime.Parse(timeStringDate).AddDays(1).ToString("yyyy/MM/dd");
                    }
                    // After a rollover the date is written as yyyy/MM/dd with leading zeros;
                    // before it, the date keeps the form taken from the log. TimeCompare accepts
                    // both forms.
                    _timeFpingAllList.Add(timeStringDate + " " + timeStringTimeList[i]);
                }

            }
            catch (EvleliaDeviceConnException e)
            {
                Lgr.Error(string.Format(LocalResource.LocalMessageManager.Instance.GetMessage(e.ErrorCode), e.Reason));
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.写入Fping所有时间列表失败);
            }
            catch (EvleliaException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.写入Fping所有时间列表失败);
            }
        }

        //得到AP名字列表
        public void GetApNameList()
        {
            // Fills _ApNameDic from the AP list text. Each match is a non-space token, then an
            // IPv4-shaped address, then a MAC of three four-character fields; the MAC becomes the
            // key and the token becomes the name.
            try
            {
                //得到AC下关联的所有AP的mac地址和设备名称
                Regex apMacReg = new Regex(@"(\S+)(?:\s+\d+\.\d+\.\d+\.\d+\s+)(\w{4}-\w{4}-\w{4})");

                //对字符串进行校验判断，如果没有匹配则表示导入的AP设备信息存在问题
                if (!apMacReg.IsMatch(_textOfAC))
                {
                    // An AP list with no matching line is refused. With an empty dictionary every
                    // later name lookup would give "-".
                    EvleliaExceptionThrowHelper.Throw((int)InternalErrors.获得AP主链路MAC及名称列表失败);
                }
                MatchCollection apMacMatchCollection = apMacReg.Matches(_textOfAC);
                //遍历，得到数据值
                for (int i = 0; i < apMacMatchCollection.Count; i++)
                {
                    // Dictionary.Add throws on a repeated MAC. The generic catch then reports it
                    // with the write-failure code, so the AP list must name each MAC once.
                    _ApNameDic.Add(apMacMatchCollection[i].Groups[2].ToString(), apMacMatchCollection[i].Groups[1].ToString());
                }
            }
            catch (EvleliaDeviceConnException e)
            {
                Lgr.Error(string.Format(LocalResource.LocalMessageManager.Instance.GetMessage(e.ErrorCode), e.Reason));
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.写入AP主链路MAC及名称列表失败);
            }
            catch (EvleliaException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.写入AP主链路MAC及名称列表失败);
            }
        }

        //获取切换时间对后面AP设备名称的信息
        public void GetTimeChangeNextAPNameList()
        {
            // Produces one AP name per switch line for the target MAC, in the order of
            // _timeChangeList, so GetApNameByTime and the charts can look it up by switch index.
            // Needs _ApNameDic from GetApNameList.
            try
            {
                // Same shape as the pattern in GetTimeChangeList, capturing only the target MAC.
                Regex stateactivenameRegex = new Regex(@"\%(?:\w+)(?:\s+)(?:\d+)(?:\s+)(?:\d{2}\:\d{2}\:\d{2}\:\d+)(?:\s+)(?:\d+)(?:.+)(?:\w+-\w+-\w+)(?:\s+)\((?:\d+)\)(?:\s+)(?:to)(?:\s+)(\w+-\w+-\w+)(?:\s+)\((?:\d+)\) for reason (?:\d)");
                MatchCollection matches = stateactivenameRegex.Matches(_textOfTimeChange);

                //对字符串进行校验判断，如果切换时间列表为空则表示导入的日志信息存在问题
                if (!stateactivenameRegex.IsMatch(_textOfTimeChange))
                {
                    EvleliaExceptionThrowHelper.Throw((int)InternalErrors.获得切换列表失败);
                }

                //切换后设备名称统计
                for (int i = 0; i < matches.Count; i++)
                {
                    // Three tries: the MAC as logged, then GetMacChange (last field minus 16),
                    // then GetMacChange1 (last field minus 1). Example: a logged last field of
                    // 3460 is also tried as 3450 and as 345f. Dictionary keys are compared
                    // case-sensitively.
                    if (_ApNameDic.ContainsKey(matches[i].Groups[1].ToString()))
                    {
                        _timeChangeNextAPNameList.Add(_ApNameDic[matches[i].Groups[1].ToString()]);
                    }
                    else if (_ApNameDic.ContainsKey(GetMacChange(matches[i].Groups[1].ToString())))
                    {
                        _timeChangeNextAPNameList.Add(_ApNameDic[GetMacChange(matches[i].Groups[1].ToString())]);
                    }
                    else if (_ApNameDic.ContainsKey(GetMacChange1(matches[i].Groups[1].ToString())))
                    {
                        _timeChangeNextAPNameList.Add(_ApNameDic[GetMacChange1(matches[i].Groups[1].ToString())]);
                    }
                    else
                    {
                        // "-" keeps this list as long as _timeChangeList when a MAC is not found.
                        _timeChangeNextAPNameList.Add("-");
                    }
                }
            }
            catch (EvleliaDeviceConnException e)
            {
                Lgr.Error(string.Format(LocalResource.LocalMessageManager.Instance.GetMessage(e.ErrorCode), e.Reason));
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.获得切换列表设备名称失败);
            }
            catch (EvleliaException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.获得切换列表设备名称失败);
            }
        }

        //获取切换时间对前面AP设备名称的信息
        public void GetTimeChangePreAPNameList()
        {
            // Mirrors GetTimeChangeNextAPNameList for the source MAC, giving the AP that each
            // switch left, with the same three-step lookup and "-" fallback.
            try
            {
                // Unlike the target pattern, this one requires whitespace directly before the
                // source MAC.
                Regex stateactivenameRegex = new Regex(@"\%(?:\w+)(?:\s+)(?:\d+)(?:\s+)(?:\d{2}\:\d{2}\:\d{2}\:\d+)(?:\s+)(?:\d+)(?:.+)(?:\s+)(\w+-\w+-\w+)(?:\s+)\((?:\d+)\)(?:\s+)(?:to)(?:\s+)(?:\w+-\w+-\w+)(?:\s+)\((?:\d+)\) for reason (?:\d)");
                MatchCollection matches = stateactivenameRegex.Matches(_textOfTimeChange);

                //对字符串进行校验判断，如果切换时间列表为空则表示导入的日志信息存在问题
                if (!stateactivenameRegex.IsMatch(_textOfTimeChange))
                {
                    EvleliaExceptionThrowHelper.Throw((int)InternalErrors.获得切换列表失败);
                }

                //切换前设备名称统计
                for (int i = 0; i < matches.Count; i++)
                {
                    // Same exact, minus-16 and minus-1 lookups as for the target MAC.
                    if (_ApNameDic.ContainsKey(matches[i].Groups[1].ToString()))
                    {
                        _timeChangePreAPNameList.Add(_ApNameDic[matches[i].Groups[1].ToString()]);
                    }
                    else if (_ApNameDic.ContainsKey(GetMacChange(matches[i].Groups[1].ToString())))
                    {
                        _timeChangePreAPNameList.Add(_ApNameDic[GetMacChange(matches[i].Groups[1].ToString())]);
                    }
                    else if (_ApNameDic.ContainsKey(GetMacChange1(matches[i].Groups[1].ToString())))
                    {
                        _timeChangePreAPNameList.Add(_ApNameDic[GetMacChange1(matches[i].Groups[1].ToString())]);
                    }
                    else
                    {
                        _timeChangePreAPNameList.Add("-");
                    }
                }
            }
            catch (EvleliaDeviceConnException e)
            {
                Lgr.Error(string.Format(LocalResource.LocalMessageManager.Instance.GetMessage(e.ErrorCode), e.Reason));
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.获得切换前设备名称列表失败);
            }
            catch (EvleliaException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.获得切换前设备名称列表失败);
            }
        }

        //MAC地址转换，使得和ap设备的mac对得上
        public string GetMacChange(string macSrc)
        {
            // Rewrites the last four-character field of a MAC: its hex value minus 16, written
            // back as four lowercase hex digits, with the first two fields kept as they are.
            // Example: a last field of "3460" is 13408; minus 16 gives 13392, which is "3450".
            // Input without three hyphen-joined words returns "-".
            try
            {
                //检查
                Regex assertcMac = new Regex(@"\w+-\w+-\w+");
                // Guards the extraction below; the "-" placeholder, for instance, has no
                // hyphen-joined words and returns "-".
                if (!assertcMac.IsMatch(macSrc))
                {
                    return "-";
                }

                //MAC地址处理
                Regex MacReg = new Regex(@"(\w+-\w+-)(\w{4})");
                MatchCollection MacMatches = MacReg.Matches(macSrc);
                // Four hex digits give 0 to 65535. A non-hex character raises FormatException,
                // which the generic catch reports with the conversion failure code.
                int numMac = Convert.ToInt32(MacMatches[0].Groups[2].ToString(), 16);      //16进制字符串转换为10进制整数

                int integerMac = numMac - 16;                                              //mac地址偏移 - 16是偏移
                // "x4" gives lowercase digits padded to four places, so an upper-case input such
                // as "34A0" comes back as "3490".
                string hexStringMac = integerMac.ToString("x4");                   //10进制整数转换为16进制字符串

                string resultMac = MacMatches[0].Groups[1].ToString() + hexStringMac;
                return resultMac;
            }
            catch (EvleliaDeviceConnException e)
            {
                Lgr.Error(string.Format(LocalResource.LocalMessageManager.Instance.GetMessage(e.ErrorCode), e.Reason));
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.MAC地址转换失败);
            }
            catch (EvleliaException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.MAC地址转换失败);
            }

            return "-";

        }

        //MAC地址转换，使得和ap设备的mac对得上
        public string GetMacChange1(string macSrc)
        {
            // Same as GetMacChange with an offset of 1 instead of 16. Example: a last field of
            // "3451" is 13393; minus 1 gives 13392, which is "3450".
            try
            {
                //检查
                Regex assertcMac = new Regex(@"\w+-\w+-\w+");
                if (!assertcMac.IsMatch(macSrc))
                {
                    return "-";
                }

                //MAC地址处理
                Regex MacReg = new Regex(@"(\w+-\w+-)(\w{4})");
                MatchCollection MacMatches = MacReg.Matches(macSrc);
                int numMac = Convert.ToInt32(MacMatches[0].Groups[2].ToString(), 16);       //16进制字符串转换为10进制整数

                int integerMac = numMac - 1;                                               //mac地址偏移 -1 是偏移
                string hexStringMac = integerMac.ToString("x4");                    //10进制整数转换为16进制字符串

                string resultMac = MacMatches[0].Groups[1].ToString() + hexStringMac;

                return resultMac;
            }
            catch (EvleliaDeviceConnException e)
            {
                Lgr.Error(string.Format(LocalResource.LocalMessageManager.Instance.GetMessage(e.ErrorCode), e.Reason));
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.MAC地址转换失败);
            }
            catch (EvleliaException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.MAC地址转换失败);
            }

            return "-";
        }

        //得到fping丢包率列表
        public void GetLostReceivedList()
        {
            // Turns the per-line fping flags into a loss fraction for each interval between
            // consecutive switches. Needs _timeChangeList, _timeFpingAllList and
            // _timeFpingLoseList. Analysis checks beforehand that the fping stamps span all switch
            // times.
            try
            {
                // flgList[i] becomes the index of the first fping stamp at or after switch i.
                var flgList = new ArrayList();   //时间指向列表实现对齐

                //将切换时间与时间列表（有丢包和无丢包）对齐
                int i;
                int j;
                // Linear search for each switch; the break keeps the first fping index that is not
                // earlier than the switch time.
                for (i = 0; i < _timeChangeList.Count; i++)
                {
                    for (j = 0; j < _timeFpingAllList.Count; j++)
                    {
                        if (TimeCompare(_timeChangeList[i].ToString(), _timeFpingAllList[j].ToString()) <= 0)
                        {
                            flgList.Add(j);
                            break;
                        }
                    }
                }

                //对齐规则检查
                if (_timeChangeList.Count != flgList.Count)
                {
                    // A switch later than every fping stamp gets no index; the resulting mismatch
                    // in counts is reported as a statistics failure.
                    EvleliaExceptionThrowHelper.Throw((int)InternalErrors.写入Fping统计信息失败);
                }

                //统计Fping包的丢包情况
                double sum = 0;
                double arv = 0;
                // Each interval includes both end indices, so the fping line at a shared boundary
                // counts in both neighbouring intervals. Example: start 10 and end 14 with flags
                // 0,1,0,0,1 give a sum of 2 over 5 lines, stored as "0.40". The result has one
                // entry fewer than _timeChangeList.
                for (i = 0; i < flgList.Count - 1; i++)
                {
                    sum = 0;
                    arv = 0;
                    // The indices were stored as boxed ints; ToString and int.Parse read them
                    // back.
                    int start = int.Parse(flgList[i].ToString());
                    int end = int.Parse(flgList[i + 1].ToString());
                    for (j = start; j <= end; j++)
                    {
                        // Each flag is "0" or "1", so the sum is the number of timed-out lines in
                        // the range.
                        sum = sum + int.Parse(_timeFpingLoseList[j].ToString());
                    }

                    // With switch times in ascending order flgList never decreases, so the divisor
                    // is at least 1.
                    arv = sum / (end - start + 1);

                    // "F2" keeps two decimals of the 0 to 1 fraction; MakeChartFpingLost
                    // multiplies it by 100 for display.
                    _lostReceivedList.Add(arv.ToString("F2"));
                }
            }
            catch (EvleliaDeviceConnException e)
            {
                Lgr.Error(string.Format(LocalResource.LocalMessageManager.Instance.GetMessage(e.ErrorCode), e.Reason));
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.写入Fping统计信息失败);
            }
            catch (EvleliaException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.写入Fping统计信息失败);
            }
        }

        //得到信道拥塞时间列表
        public void GetCtlBusyAllTimeList()
        {
            // Splits the channel-busy dump at each "display clock" command, in any case. For every
            // piece that contains a device clock line, each sample row in that piece is stamped
            // with the clock's date. The row count of each such piece goes to
            // _ctlBusyArrayCountList, which the value and time steps use to find piece boundaries.
            try
            {
                //对信道拥塞率字符串以display clock作为分割字符得到mUserArray
                var mUserArray = Regex.Split(_textOfCtlBusy, "display clock", RegexOptions.IgnoreCase);
                // Holds the date string chosen for the current sample; despite being declared with
                // var, it is a single string.
                var timeStringTimeList = "";                              //时间列表值
                // Clock line: hh:mm:ss, two words, then three slash-separated numbers. The date is
                // rebuilt below in the order third/first/second number.
                var timeStringRegex = new Regex(@"(\d{2}\:\d{2}\:\d{2})(?:\s+\w+\s+\w+\s+)(\d+)\/(\d+)\/(\d+)");       //从display clock返回的字符串中识别时间
                // Sample row: a number, hh:mm:ss, then three numbers; only the time is captured
                // here.
                var userRegex = new Regex(@"(?:\d+\s+)(\d{2}\:\d{2}\:\d{2})(?:\s+\d+\s+\d+\s+\d+)");     //从display clock分隔后的数组中识别有效数据

                //字符串数组长度的计算值
                int count = 0;
                // The count equals mUserArray.Length.
                foreach (var user in mUserArray)
                {
                    count = count + 1;
                }

                // Pieces without a clock line, such as text before the first command, add neither
                // times nor a count entry.
                for (int i = 0; i < count; i++)//循环每份以display clock分割的数据
                {
                    //存在一个display clock值
                    if (timeStringRegex.IsMatch(mUserArray[i]))
                    {
                        //从显示时间的字符串中得到时间
                        var timeCaptures = timeStringRegex.Matches(mUserArray[i]);
                        //从其他信息的字符串中得到时间
                        var userCaptures = userRegex.Matches(mUserArray[i]);

                        //取出切换时间可能有几个值段                       
                        _ctlBusyArrayCountList.Add(userCaptures.Count.ToString());
                        //取出切换时间列表
                        for (int j = 0; j < userCaptures.Count; j++)
                        {
                            //如果记得到的时间某个大于设备时间点，则取掉时间为设备时间的前一天，同时认为场景功能开始时间是设备本时间的后一天
                            if (TimeCompare(userCaptures[j].Groups[1].ToString(), timeCaptures[0].Groups[1].ToString()) > 79200)
                            {
                                // Both values are bare times, so TimeCompare places them on the
                                // same day. A sample more than 79200 seconds after the clock time
                                // is dated the day before the clock's date. Example: a sample at
                                // 23:59:50 with a clock at 00:00:10 gives 86380, which is above
                                // 79200, so the row gets the clock date minus one day.
                                timeStringTimeList = DateTime.Parse(timeCaptures[0].Groups[4].ToString() + "/" + timeCaptures[0].Groups[2].ToString()
                                + "/" + timeCaptures[0].Groups[3].ToString()).AddDays(-1).ToString("yyyy/MM/dd");
                            }
                            else
                            {
                                // Otherwise the clock's own date is used, in third/first/second
                                // order and without padding.
                                timeStringTimeList = timeCaptures[0].Groups[4].ToString() + "/" + timeCaptures[0].Groups[2].ToString()
                                + "/" + timeCaptures[0].Groups[3].ToString();
                            }
                            // One entry per sample row of each clock piece, in file order.
                            _ctlBusyAllTimeList.Add(timeStringTimeList + " " + userCaptures[j].Groups[1].ToString());
                        }
                    }
                }
            }
            catch (EvleliaDeviceConnException e)
            {
                Lgr.Error(string.Format(LocalResource.LocalMessageManager.Instance.GetMessage(e.ErrorCode), e.Reason));
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.获得信道拥塞所有时间列表失败);
            }
            catch (EvleliaException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.获得信道拥塞所有时间列表失败);
            }

        }

        //得到信道拥塞值列表
        public void GetCtlBusyValueList()
        {
            // Keeps the first channel-busy value of each clock piece whose first sample is later
            // than the previous piece's first sample. GetCtlBusyTimeList walks the pieces the same
            // way, so its entries pair one to one with these. Needs both lists from
            // GetCtlBusyAllTimeList.
            try
            {
                ArrayList totalList = new ArrayList();
                //得到数组值
                Regex controlBusyRequcRegex = new Regex(@"(?:\d+\s+)(?:\d{2}\:\d{2}\:\d{2})(?:\s+)(\d+)(?:\s+\d+\s+\d+)");
                MatchCollection controlBusyMatchCollection = controlBusyRequcRegex.Matches(_textOfCtlBusy);

                //依次将数组值赋给totalList
                int i;
                for (i = 0; i < controlBusyMatchCollection.Count; i++)
                {
                    // Values stay strings; int.Parse is applied where they are averaged or
                    // compared.
                    totalList.Add(controlBusyMatchCollection[i].Groups[1].ToString());
                }

                //将第一次获取的信道拥塞值加入列表
                _ctlBusyValueList.Add(totalList[0].ToString());

                //对齐数组值的下标,由于coutList列表中的个数要与_ctlBusyTimeList个数一致
                int countStart = 0;
                int countEnd = 0;
                // countStart and countEnd step through piece starts. Example: counts 3, 2, 4 give
                // starts 0, 3 and 5. Row 0 is taken before the loop; row 3 is taken if it is later
                // than row 0, and row 5 if it is later than row 3. A skipped piece still becomes
                // the start for the next comparison.
                for (i = 0; i < _ctlBusyArrayCountList.Count - 1; i++)
                {
                    countEnd = countStart + int.Parse(_ctlBusyArrayCountList[i].ToString());
                    // Prevents reading past the collected times when the counts add up to more
                    // rows than were timestamped.
                    if (countEnd < _ctlBusyAllTimeList.Count)
                    {
                        if (TimeCompare(_ctlBusyAllTimeList[countEnd].ToString(), _ctlBusyAllTimeList[countStart].ToString()) > 0)
                        {
                            // Takes the first value of the next piece, the same row whose time
                            // GetCtlBusyTimeList keeps at this step.
                            _ctlBusyValueList.Add(totalList[countEnd].ToString());
                        }
                    }

                    //记录当前值
                    countStart = countEnd;
                }
            }
            catch (EvleliaDeviceConnException e)
            {
                Lgr.Error(string.Format(LocalResource.LocalMessageManager.Instance.GetMessage(e.ErrorCode), e.Reason));
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.获得信道拥塞值列表失败);
            }
            catch (EvleliaException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.获得信道拥塞值列表失败);
            }

        }

        //得到信道拥塞后平均值列表
        public void GetCtlBusyAverageValueList()
        {
            // For each interval [switch i, switch i+1), averages the channel-busy values whose
            // times fall inside it, giving one entry per interval. Integer division rounds down:
            // values 15, 20 and 26 give 61 / 3 = 20.
            try
            {
                int count = 0;
                int sum = 0;
                int arv = 0;

                //计算每个切换之间的拥塞率的平均值
                for (int i = 0; i <= _timeChangeList.Count - 2; i++)
                {
                    // All kept samples are scanned for every interval, so the work grows with
                    // switches times samples. The interval includes its start and excludes its
                    // end.
                    for (int j = 0; j < _ctlBusyTimeList.Count; j++)
                    {
                        if (TimeCompare(_ctlBusyTimeList[j].ToString(), _timeChangeList[i].ToString()) >= 0
                            && TimeCompare(_ctlBusyTimeList[j].ToString(), _timeChangeList[i + 1].ToString()) < 0)
                        {
                            count = count + 1;
                            // Values are parsed as int; an entry that is not a number is reported
                            // with this method's code.
                            sum = sum + int.Parse(_ctlBusyValueList[j].ToString());
                        }
                    }

                    // An interval without samples reports 0 instead of dividing by zero.
                    if (count == 0)
                    {
                        arv = 0;
                    }
                    else
                    {
                        arv = sum / count;
                    }

                    _ctlBusyAverageValueList.Add(arv.ToString());
                    // The counters are reset so the next interval starts from zero.
                    count = 0;
                    sum = 0;
                    arv = 0;

                }
            }
            catch (EvleliaDeviceConnException e)
            {
                Lgr.Error(string.Format(LocalResource.LocalMessageManager.Instance.GetMessage(e.ErrorCode), e.Reason));
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.获得信道拥塞平均值列表失败);
            }
            catch (EvleliaException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.获得信道拥塞平均值列表失败);
            }

        }

        //得到信道拥塞时间列表
        public void GetCtlBusyTimeList()
        {
            // Uses the same piece walk as GetCtlBusyValueList but keeps times instead of values.
            // Changing one walk without the other breaks the index pairing between
            // _ctlBusyTimeList and _ctlBusyValueList.
            try
            {
                //定义时间间隔的开头，结尾
                int countStart = 0;
                int countEnd = 0;

                //获得信道拥塞时间列表的第一个时间
                _ctlBusyTimeList.Add(_ctlBusyAllTimeList[0].ToString());

                // The first sample time is added before this loop, so an empty time list throws
                // there and is reported with this method's code.
                for (int i = 0; i < _ctlBusyArrayCountList.Count - 1; i++)
                {
                    countEnd = countStart + int.Parse(_ctlBusyArrayCountList[i].ToString());
                    if (countEnd < _ctlBusyAllTimeList.Count)
                    {
                        if (TimeCompare(_ctlBusyAllTimeList[countEnd].ToString(), _ctlBusyAllTimeList[countStart].ToString()) > 0)
                        {
                            _ctlBusyTimeList.Add(_ctlBusyAllTimeList[countEnd].ToString());
                        }
                    }
                    //记录当前值
                    countStart = countEnd;
                }
            }
            catch (EvleliaDeviceConnException e)
            {
                Lgr.Error(string.Format(LocalResource.LocalMessageManager.Instance.GetMessage(e.ErrorCode), e.Reason));
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.获得信道拥塞时间列表失败);
            }
            catch (EvleliaException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.获得信道拥塞时间列表失败);
            }

        }

        //得到信道拥塞AP名称列表
        public void GetCtlBusyApNameList()
        {
            // Names the AP in use at each kept channel-busy time through GetApNameByTime. Needs
            // _timeChangeList and both switch name lists filled first.
            try
            {
                //得到信道拥塞时间对应的AP名称
                for (int i = 0; i < _ctlBusyTimeList.Count; i++)
                {
                    // One name per kept channel-busy time, in the same order.
                    _ctlBusyApNameList.Add(GetApNameByTime(_ctlBusyTimeList[i].ToString()));
                }
            }
            catch (EvleliaDeviceConnException e)
            {
                Lgr.Error(string.Format(LocalResource.LocalMessageManager.Instance.GetMessage(e.ErrorCode), e.Reason));
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.获得信道拥塞AP名称列表失败);
            }
            catch (EvleliaException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.获得信道拥塞AP名称列表失败);
            }
        }

        //得到信道拥塞原因列表
        public void GetCtlBusyReasonList()
        {
            // Gives each channel-busy time the reason code of the switch that opened its interval:
            // "-" before the first switch, reason j-1 inside [switch j-1, switch j), and the last
            // reason at or after the last switch. Example: switches at 10:00, 10:05 and 10:09 with
            // reasons 1, 3 and 2; a sample at 10:06 gets 3 and a sample at 10:10 gets 2.
            try
            {
                for (int i = 0; i < _ctlBusyTimeList.Count; i++)
                {
                    // Each candidate j checks the before-first case, then interval j, then the
                    // after-last case; the first case that holds adds one entry and ends the loop.
                    for (int j = 1; j < _timeChangeList.Count; j++)
                    {
                        //早于第一个切换时间
                        if (TimeCompare(_ctlBusyTimeList[i].ToString(), _timeChangeList[0].ToString()) < 0)
                        {
                            // No switch precedes this time, so no reason applies.
                            _ctlBusyReasonList.Add("-");
                            break;
                        }

                        //处于两个切换时间之间
                        if (TimeCompare(_ctlBusyTimeList[i].ToString(), _timeChangeList[j - 1].ToString()) >= 0
                            && TimeCompare(_ctlBusyTimeList[i].ToString(), _timeChangeList[j].ToString()) < 0)
                        {
                            _ctlBusyReasonList.Add(_switchReasonList[j - 1].ToString());
                            break;
                        }

                        //晚于最后一个切换时间
                        if (TimeCompare(_ctlBusyTimeList[i].ToString(), _timeChangeList[_timeChangeList.Count - 1].ToString()) >= 0)
                        {
                            _ctlBusyReasonList.Add(_switchReasonList[_timeChangeList.Count - 1].ToString());
                            break;
                        }
                    }
                }
            }
            catch (EvleliaDeviceConnException e)
            {
                Lgr.Error(string.Format(LocalResource.LocalMessageManager.Instance.GetMessage(e.ErrorCode), e.Reason));
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.获得信道拥塞原因列表失败);
            }
            catch (EvleliaException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.获得信道拥塞原因列表失败);
            }
        }

        //得到信道拥塞值大于阈值的索引列表
        public void GetCtlBusyCountList()
        {
            // Collects, as strings, the indices of channel-busy values above 20;
            // MakeChartChannelUtilization uses them to read the parallel channel-busy lists.
            try
            {
                for (int i = 0; i < _ctlBusyValueList.Count; i++)
                {
                    // The comparison is strict, so a value of exactly 20 is not listed.
                    if (int.Parse(_ctlBusyValueList[i].ToString()) > 20)
                    {
                        _ctlBusyCountList.Add(i.ToString());
                    }
                }
            }
            catch (EvleliaDeviceConnException e)
            {
                Lgr.Error(string.Format(LocalResource.LocalMessageManager.Instance.GetMessage(e.ErrorCode), e.Reason));
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.获得信道拥塞索引列表失败);
            }
            catch (EvleliaException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.获得信道拥塞索引列表失败);
            }
        }

        //得到信道拥塞持续时间列表
        public void GetCtlBusySustainedTimeList()
        {
            // Gives the duration of each kept channel-busy sample in seconds, measured to the next
            // kept sample, with "0" for the last, so this list is as long as _ctlBusyTimeList.
            // Example: 10:00:00, 10:00:30 and 10:01:30 give 30, 60 and 0.
            try
            {
                int arv = 0;
                for (int i = 0; i < _ctlBusyTimeList.Count - 1; i++)
                {
                    // The later time is passed first, so the result is positive when the times are
                    // in order.
                    arv = TimeCompare(_ctlBusyTimeList[i + 1].ToString(), _ctlBusyTimeList[i].ToString());
                    _ctlBusySustainedTimeList.Add(arv.ToString());
                    arv = 0;
                }

                // The last sample has no successor, so its duration is 0.
                _ctlBusySustainedTimeList.Add("0");
            }
            catch (EvleliaDeviceConnException e)
            {
                Lgr.Error(string.Format(LocalResource.LocalMessageManager.Instance.GetMessage(e.ErrorCode), e.Reason));
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.获得信道拥塞持续时间列表失败);
            }
            catch (EvleliaException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.获得信道拥塞持续时间列表失败);
            }
        }

        //得到弱信号接入原因
        public string GetReasonByMac(string Mac)
        {
            // Returns the reason digit of the first switch in the log whose target is the given
            // MAC, or "-" if no switch goes to it. The MAC is inserted into the pattern as text;
            // word characters and hyphens match themselves.
            try
            {
                //得到切换到该MAC的切换原因
                Regex stateactivenameRegex = new Regex(@"\%(?:\w+)(?:\s+)(?:\d+)(?:\s+)(?:\d{2}\:\d{2}\:\d{2}\:\d+)(?:\s+)(?:\d+)(?:.+)(?:\w+-\w+-\w+)(?:\s+)\((?:\d+)\)(?:\s+)(?:to)(?:\s+)" + Mac + @"(?:\s+)\((?:\d+)\) for reason (\d)");
                // Only the first switch to this MAC is used, even when the log joins it several
                // times.
                MatchCollection matches = stateactivenameRegex.Matches(_textOfTimeChange);

                //没有匹配则返回"-"
                if (!stateactivenameRegex.IsMatch(_textOfTimeChange))
                {
                    return "-";
                }

                string finalName = matches[0].Groups[1].ToString();
                return finalName;
            }
            catch (EvleliaDeviceConnException e)
            {
                Lgr.Error(string.Format(LocalResource.LocalMessageManager.Instance.GetMessage(e.ErrorCode), e.Reason));
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.获得弱信号接入原因失败);
            }
            catch (EvleliaException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.获得弱信号接入原因失败);
            }
            return "-";
        }

        //通过时间获得AP名称
        public string GetApNameByTime(string time)
        {
            // Returns the AP in use at a given full timestamp. At or after the last switch it is
            // that switch's target AP; before the first switch it is the first switch's source AP;
            // otherwise it is the target AP of the switch that opens the interval holding the
            // time. Needs _timeChangeList and both switch name lists aligned by index.
            try
            {
                Regex DateTimeReg1 = new Regex(@"(\d+/\d+/\d+ \d+:\d+:\d+)");

                //检查传入字符串的格式为yyyy/M/d H:mm:ss
                if (!DateTimeReg1.IsMatch(time))
                {
                    // A bare time is refused here even though TimeCompare would accept it.
                    EvleliaExceptionThrowHelper.Throw((int)InternalErrors.获得时间对应设备名称失败);

                }

                //如果传入时间大于最后一个切换时间，则返回最后一个切换时间对应的设备名称
                if (TimeCompare(time, _timeChangeList[_timeChangeList.Count - 1].ToString()) >= 0)
                {
                    // At or after the last switch, the AP switched to last is the one in use.
                    return _timeChangeNextAPNameList[_timeChangeNextAPNameList.Count - 1].ToString();
                }

                //如果传入时间小于第一个切换时间，则返回第一个切换时间之前对应的设备名称
                if (TimeCompare(time, _timeChangeList[0].ToString()) < 0)
                {
                    // Before the first switch, the AP that the first switch left is the one in
                    // use.
                    return _timeChangePreAPNameList[0].ToString();
                }

                //在中间动态时间段的时间，返回时间之后切换之后的设备名称
                for (int i = 0; i < _timeChangeList.Count - 1; i++)
                {
                    if (TimeCompare(time, _timeChangeList[i].ToString()) >= 0 && TimeCompare(time, _timeChangeList[i + 1].ToString()) < 0)
                    {
                        // Inside [switch i, switch i+1), the AP switched to at switch i is the one
                        // in use.
                        return _timeChangeNextAPNameList[i].ToString();
                    }
                }
            }
            catch (EvleliaDeviceConnException e)
            {
                Lgr.Error(string.Format(LocalResource.LocalMessageManager.Instance.GetMessage(e.ErrorCode), e.Reason));
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.获得时间对应设备名称失败);
            }
            catch (EvleliaException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.获得时间对应设备名称失败);
            }
            // Reached when no interval holds the time, as can happen when switch times are out of
            // order, or when a catch block ends without an exception.
            return "-";
        }

        //得到每个切换区间的TxTimeoutCnt增量列表
        public void GetTxTimeoutCntList()
        {
            // Computes, for each interval between consecutive switches, how much the TxTimeoutCnt
            // counter rose: the last sample inside the interval minus the first. Example: samples
            // 100, 104 and 110 in one interval give 10. An interval with one sample or none gives
            // 0.
            try
            {
                var timeStringTimeList = new ArrayList();
                var TxTimeoutCntList = new ArrayList();
                var mUserArray = Regex.Split(_textOfTxTimeout, "display clock", RegexOptions.IgnoreCase);     //对射频统计信息字符串以display clock作为分割字符得到mUserArray
                // Captures the fourth number after "TxTimeoutCnt :". The colon is followed
                // directly by the first number, then two more numbers, then the captured one, then
                // two trailing numbers.
                var txTimeoutCntReg = new Regex(@"(?:TxTimeoutCnt\s+\:\d+\s+\d+\s+\d+\s+)(\d+)(?:\s+\d+\s+\d+)");    //从分隔后的数组中识别有效数据
                var timeStringRegex = new Regex(@"(\d{2}\:\d{2}\:\d{2})(?:\s+\w+\s+\w+\s+)(\d+)\/(\d+)\/(\d+)");       //从display clock返回的字符串中识别时间

                // Walks the pieces in order; only pieces with a clock line add an entry.
                foreach (var user in mUserArray)
                {
                    //存在一个display clock值
                    if (timeStringRegex.IsMatch(user))
                    {
                        //存在有效数值
                        if (txTimeoutCntReg.IsMatch(user))
                        {
                            // Only the first counter match in a piece is used. A piece with a
                            // clock line but no counter line adds "0", so TxTimeoutCntList keeps
                            // one entry per clock piece.
                            var userCaptures = txTimeoutCntReg.Matches(user);
                            TxTimeoutCntList.Add(userCaptures[0].Groups[1].ToString());
                        }
                        else
                        {
                            TxTimeoutCntList.Add("0");
                        }
                    }
                }

                //从显示时间的字符串中得到时间
                var timeCaptures = timeStringRegex.Matches(_textOfTxTimeout);
                //取出切换时间可能有几个值段
                for (int i = 0; i < timeCaptures.Count; i++)
                {
                    // Stamps come from every clock line in the whole text and are paired with
                    // TxTimeoutCntList by position. The pairing holds when each clock piece has
                    // exactly one clock line.
                    var timeStringDate = timeCaptures[i].Groups[4].ToString() + "/" + timeCaptures[i].Groups[2].ToString()
                    + "/" + timeCaptures[i].Groups[3].ToString();
                    timeStringTimeList.Add(timeStringDate + " " + timeCaptures[i].Groups[1].ToString());
                }

                //取出_txTimeoutCntList
                var ctlBusyValueList = new ArrayList();
                // ctlBusyValueList only gathers the counter samples of the current interval and is
                // cleared after each interval that had samples.
                for (int i = 0; i < _timeChangeList.Count - 1; i++)
                {
                    // The interval includes its start and excludes its end, as in the channel-busy
                    // averages.
                    for (int j = 0; j < timeStringTimeList.Count; j++)
                    {
                        if (TimeCompare(timeStringTimeList[j].ToString(), _timeChangeList[i].ToString()) >= 0
                            && TimeCompare(timeStringTimeList[j].ToString(), _timeChangeList[i + 1].ToString()) < 0)
                        {
                            ctlBusyValueList.Add(TxTimeoutCntList[j].ToString());
                        }
                    }
                    if (ctlBusyValueList.Count > 0)
                    {
                        // If the counter is lower at the end of the interval than at the start,
                        // the stored difference is negative.
                        int arv = int.Parse(ctlBusyValueList[ctlBusyValueList.Count - 1].ToString()) - int.Parse(ctlBusyValueList[0].ToString());
                        _txTimeoutCntList.Add(arv.ToString());
                        ctlBusyValueList.Clear();
                        arv = 0;
                    }
                    else
                    {
                        // An interval without samples reports 0.
                        _txTimeoutCntList.Add("0");
                    }
                }
            }
            catch (EvleliaDeviceConnException e)
            {
                Lgr.Error(string.Format(LocalResource.LocalMessageManager.Instance.GetMessage(e.ErrorCode), e.Reason));
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.写入TxTimeoutCnt值列表失败);
            }
            catch (EvleliaException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.写入TxTimeoutCnt值列表失败);
            }
        }

        //得到每个切换区间的TxTimeoutErr增量列表
        public void GetTxTimeoutErrList()
        {
            // Same computation as GetTxTimeoutCntList, applied to the TxTimeoutErr counter, giving
            // one increase per switch interval in _txTimeoutErrList.
            try
            {
                var timeStringTimeList = new ArrayList();
                var TxTimeoutErrList = new ArrayList();
                var mUserArray = Regex.Split(_textOfTxTimeout, "display clock", RegexOptions.IgnoreCase);     //对射频统计信息字符串以display clock作为分割字符得到mUserArray
                // This pattern reads the TxTimeoutErr line; its column layout is the same as the
                // TxTimeoutCnt line.
                var txTimeoutCntReg = new Regex(@"(?:TxTimeoutErr\s+\:\d+\s+\d+\s+\d+\s+)(\d+)(?:\s+\d+\s+\d+)");    //从分隔后的数组中识别有效数据
                var timeStringRegex = new Regex(@"(\d{2}\:\d{2}\:\d{2})(?:\s+\w+\s+\w+\s+)(\d+)\/(\d+)\/(\d+)");       //从display clock返回的字符串中识别时间

                foreach (var user in mUserArray)
                {
                    //存在一个display clock值
                    if (timeStringRegex.IsMatch(user))
                    {
                        //存在有效数值
                        if (txTimeoutCntReg.IsMatch(user))
                        {
                            var userCaptures = txTimeoutCntReg.Matches(user);
                            TxTimeoutErrList.Add(userCaptures[0].Groups[1].ToString());
                        }
                        else
                        {
                            TxTimeoutErrList.Add("0");
                        }
                    }
                }

                //从显示时间的字符串中得到时间
                var timeCaptures = timeStringRegex.Matches(_textOfTxTimeout);
                //取出切换时间可能有几个值段
                for (int i = 0; i < timeCaptures.Count; i++)
                {
                    var timeStringDate = timeCaptures[i].Groups[4].ToString() + "/" + timeCaptures[i].Groups[2].ToString()
                    + "/" + timeCaptures[i].Groups[3].ToString();
                    timeStringTimeList.Add(timeStringDate + " " + timeCaptures[i].Groups[1].ToString());
                }

                //取出_txTimeoutErrList
                var ctlBusyValueList = new ArrayList();
                for (int i = 0; i < _timeChangeList.Count - 1; i++)
                {
                    for (int j = 0; j < timeStringTimeList.Count; j++)
                    {
                        if (TimeCompare(timeStringTimeList[j].ToString(), _timeChangeList[i].ToString()) >= 0
                            && TimeCompare(timeStringTimeList[j].ToString(), _timeChangeList[i + 1].ToString()) < 0)
                        {
                            ctlBusyValueList.Add(TxTimeoutErrList[j].ToString());
                        }
                    }
                    if (ctlBusyValueList.Count > 0)
                    {
                        int arv = int.Parse(ctlBusyValueList[ctlBusyValueList.Count - 1].ToString()) - int.Parse(ctlBusyValueList[0].ToString());
                        _txTimeoutErrList.Add(arv.ToString());
                        ctlBusyValueList.Clear();
                        arv = 0;
                    }
                    else
                    {
                        _txTimeoutErrList.Add("0");
                    }
                }
            }
            catch (EvleliaDeviceConnException e)
            {
                Lgr.Error(string.Format(LocalResource.LocalMessageManager.Instance.GetMessage(e.ErrorCode), e.Reason));
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.写入TxTimeoutErr值列表失败);
            }
            catch (EvleliaException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.写入TxTimeoutErr值列表失败);
            }
        }

        //得到主链路时间列表
        public void GetMESHTimeList()
        {
            // Collects one full timestamp per clock line in the mesh dump, with the date in
            // third/first/second number order. GetMESHValueList and GetMESHMacList add one entry
            // per clock piece, so the three lists line up only when each piece holds one clock
            // line.
            try
            {
                var timeStringRegex = new Regex(@"(\d{2}\:\d{2}\:\d{2})(?:\s+\w+\s+\w+\s+)(\d+)\/(\d+)\/(\d+)");       //从display clock返回的字符串中识别时间

                //从显示时间的字符串中得到时间
                var timeCaptures = timeStringRegex.Matches(_textOfMESH);
                // Every clock line adds an entry, including one in a piece without mesh data.
                for (int i = 0; i < timeCaptures.Count; i++)
                {
                    String timeStringDate = timeCaptures[i].Groups[4].ToString() + "/" + timeCaptures[i].Groups[2].ToString()
                    + "/" + timeCaptures[i].Groups[3].ToString();
                    _MESHTimeList.Add(timeStringDate + " " + timeCaptures[i].Groups[1].ToString());
                }
            }
            catch (EvleliaDeviceConnException e)
            {
                Lgr.Error(string.Format(LocalResource.LocalMessageManager.Instance.GetMessage(e.ErrorCode), e.Reason));
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.写入主链路时间列表失败);
            }
            catch (EvleliaException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.写入主链路时间列表失败);
            }
        }

        //得到主链路Value值
        public void GetMESHValueList()
        {
            try
            {
                // Gives one value per clock piece. It is the number in parentheses after the first
                // MAC of the first line that shows a second MAC, a token, the word Active and an
                // h:m:s duration. A piece without such a line gives "0".
                var mUserArray = Regex.Split(_textOfMESH, "display clock", RegexOptions.IgnoreCase);     //对主链路信号字符串以display clock作为分割字符得到mUserArray
                // The duration part allows spaces after each colon.
                var meshValueReg = new Regex(@"(?:\w{4}-\w{4}-\w{4})\((\d+)\)(?:\s+\w{4}-\w{4}-\w{4}\s+\S+\s+Active.*\s+\d+:\s*\d+:\s*\d+)");    //从分隔后的数组中识别有效数据
                var timeStringRegex = new Regex(@"(\d{2}\:\d{2}\:\d{2})(?:\s+\w+\s+\w+\s+)(\d+)\/(\d+)\/(\d+)");       //从display clock返回的字符串中识别时间

                foreach (var user in mUserArray)
                {
                    //存在一个display clock值
                    if (timeStringRegex.IsMatch(user))
                    {
                        //存在主链路值的情况
                        if (meshValueReg.IsMatch(user))
                        {
                            var userCaptures = meshValueReg.Matches(user);
                            _MESHValueList.Add(userCaptures[0].Groups[1].ToString());
                        }
                        else
                        {
                            // The "0" placeholder is below the weak-signal threshold of 30, so
                            // GetMESRWeakSignalCountList also counts the pieces that show no
                            // active link.
                            _MESHValueList.Add("0");
                        }
                    }
                }
            }
            catch (EvleliaDeviceConnException e)
            {
                Lgr.Error(string.Format(LocalResource.LocalMessageManager.Instance.GetMessage(e.ErrorCode), e.Reason));
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.写入主链路Value失败);
            }
            catch (EvleliaException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.写入主链路Value失败);
            }
        }

        //得到主链路mac列表
        public void GetMESHMacList()
        {
            try
            {
                // Same piece walk and pattern as GetMESHValueList but captures the MAC, with "-"
                // for pieces without an active link, so value and MAC entries share indices.
                var mUserArray = Regex.Split(_textOfMESH, "display clock", RegexOptions.IgnoreCase);     //对主链路信号字符串以display clock作为分割字符得到mUserArray
                var macRegex = new Regex(@"(\w{4}-\w{4}-\w{4})\((?:\d+)\)(?:\s+\w{4}-\w{4}-\w{4}\s+\S+\s+Active.*\s+\d+:\s*\d+:\s*\d+)");    //从分隔后的数组中识别有效数据
                var timeStringRegex = new Regex(@"(\d{2}\:\d{2}\:\d{2})(?:\s+\w+\s+\w+\s+)(\d+)\/(\d+)\/(\d+)");       //从display clock返回的字符串中识别时间

                foreach (var user in mUserArray)
                {
                    //存在一个display clock值
                    if (timeStringRegex.IsMatch(user))
                    {
                        //存在主链路值的情况
                        if (macRegex.IsMatch(user))
                        {
                            var userCaptures = macRegex.Matches(user);
                            _MESHMacList.Add(userCaptures[0].Groups[1].ToString());
                        }
                        else
                        {
                            _MESHMacList.Add("-");
                        }
                    }
                }
            }
            catch (EvleliaDeviceConnException e)
            {
                Lgr.Error(string.Format(LocalResource.LocalMessageManager.Instance.GetMessage(e.ErrorCode), e.Reason));
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.写入主链路Mac失败);
            }
            catch (EvleliaException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.写入主链路Mac失败);
            }
        }

        //得到主链路AP名称列表
        public void GetMESHAPNameList()
        {
            // Maps each mesh MAC to an AP name with the same three lookups as the switch name
            // lists. Every key in _ApNameDic has the xxxx-xxxx-xxxx form, so the "-" placeholder
            // stays "-".
            try
            {
                //得到主链路MAC对应的AP名称
                for (int i = 0; i < _MESHMacList.Count; i++)
                {
                    // Exact MAC first, then the two shifted forms.
                    if (_ApNameDic.ContainsKey(_MESHMacList[i].ToString()))
                    {
                        _MESHAPNameList.Add(_ApNameDic[_MESHMacList[i].ToString()]);
                    }
                    else if (_ApNameDic.ContainsKey(GetMacChange(_MESHMacList[i].ToString())))
                    {
                        _MESHAPNameList.Add(_ApNameDic[GetMacChange(_MESHMacList[i].ToString())]);
                    }
                    else if (_ApNameDic.ContainsKey(GetMacChange1(_MESHMacList[i].ToString())))
                    {
                        _MESHAPNameList.Add(_ApNameDic[GetMacChange1(_MESHMacList[i].ToString())]);
                    }
                    else
                    {
                        _MESHAPNameList.Add("-");
                    }
                }
            }
            catch (EvleliaDeviceConnException e)
            {
                Lgr.Error(string.Format(LocalResource.LocalMessageManager.Instance.GetMessage(e.ErrorCode), e.Reason));
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.写入主链路AP名称列表失败);
            }
            catch (EvleliaException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.写入主链路AP名称列表失败);
            }
        }

        //得到主链路弱信号索引值列表
        public void GetMESRWeakSignalCountList()
        {
            // Records the indices of mesh samples whose value is below 30. The next four steps
            // read the mesh lists at these indices, so their results share this list's order and
            // length.
            try
            {

                for (int i = 0; i < _MESHValueList.Count; i++)
                {
                    // The comparison is strict, so a value of exactly 30 is not counted as weak.
                    if (int.Parse(_MESHValueList[i].ToString()) < 30)
                    {
                        _MESRWeakSignalCountList.Add(i.ToString());
                    }
                }
            }
            catch (EvleliaDeviceConnException e)
            {
                Lgr.Error(string.Format(LocalResource.LocalMessageManager.Instance.GetMessage(e.ErrorCode), e.Reason));
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.写入主链路弱信号统计索引列表失败);
            }
            catch (EvleliaException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.写入主链路弱信号统计索引列表失败);
            }
        }

        //得到主链路弱信号值列表
        public void GetMESRWeakSignalValueList()
        {
            try
            {
                // Copies the value at each weak index, giving a list parallel to
                // _MESRWeakSignalCountList.
                int index = 0;
                for (int i = 0; i < _MESRWeakSignalCountList.Count; i++)
                {
                    index = int.Parse(_MESRWeakSignalCountList[i].ToString());
                    // The index is always valid because it was taken from this same list.
                    _MESRWeakSignalValueList.Add(_MESHValueList[index].ToString());
                    index = 0;
                }
            }
            catch (EvleliaDeviceConnException e)
            {
                Lgr.Error(string.Format(LocalResource.LocalMessageManager.Instance.GetMessage(e.ErrorCode), e.Reason));
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.写入主链路弱信号统计Value列表失败);
            }
            catch (EvleliaException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.写入主链路弱信号统计Value列表失败);
            }
        }

        //得到主链路弱信号接入原因
        public void GetMESHWeakSignalReasonList()
        {
            try
            {
                // For each weak sample, looks up the reason of the first switch into that sample's
                // MAC. When the MAC equals the previous weak sample's MAC, the cached reason is
                // reused instead of scanning the log again. Example: weak indices 4, 5 and 9 with
                // MACs A, A and B call GetReasonByMac for 4 and 9 only.
                int index = 0;
                int preIndex = 0;
                String reason = "";
                for (int i = 0; i < _MESRWeakSignalCountList.Count; i++)
                {
                    index = int.Parse(_MESRWeakSignalCountList[i].ToString());
                    if (i != 0)
                    {
                        // The comparison is with the previous weak sample, not the previous mesh
                        // sample, so a run of weak samples on one link needs a single log scan.
                        if (_MESHMacList[index].ToString() == _MESHMacList[preIndex].ToString())
                        {
                            _MESHWeakSignalReasonList.Add(reason);
                        }
                        else
                        {
                            reason = GetReasonByMac(_MESHMacList[index].ToString());
                            _MESHWeakSignalReasonList.Add(reason);
                        }
                    }
                    else
                    {
                        reason = GetReasonByMac(_MESHMacList[index].ToString());
                        _MESHWeakSignalReasonList.Add(reason);
                    }
                    preIndex = index;
                    index = 0;
                }
            }
            catch (EvleliaDeviceConnException e)
            {
                Lgr.Error(string.Format(LocalResource.LocalMessageManager.Instance.GetMessage(e.ErrorCode), e.Reason));
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.写入主链路弱信号统计Reason列表失败);
            }
            catch (EvleliaException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.写入主链路弱信号统计Reason列表失败);
            }
        }

        //得到主链路弱信号AP名称
        public void GetMESHWeakSignalApNameList()
        {
            try
            {
                // AP name for each weak index, read from _MESHAPNameList, which GetMESHAPNameList
                // must already have filled.
                int index = 0;
                for (int i = 0; i < _MESRWeakSignalCountList.Count; i++)
                {
                    index = int.Parse(_MESRWeakSignalCountList[i].ToString());
                    _MESHWeakSignalApNameList.Add(_MESHAPNameList[index].ToString());
                    index = 0;
                }
            }
            catch (EvleliaDeviceConnException e)
            {
                Lgr.Error(string.Format(LocalResource.LocalMessageManager.Instance.GetMessage(e.ErrorCode), e.Reason));
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.写入主链路弱信号统计ApName列表失败);
            }
            catch (EvleliaException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.写入主链路弱信号统计ApName列表失败);
            }
        }

        //得到主链路弱信号时间
        public void GetMESHWeakSignalTimeList()
        {
            try
            {
                // Seconds from each weak sample to the next mesh sample, or 0 for the last mesh
                // sample. Example: weak index 3, with 10:00:00 at index 3 and 10:00:20 at index 4,
                // gives 20.
                int count = 0;
                int arv = 0;
                for (int i = 0; i < _MESRWeakSignalCountList.Count; i++)
                {
                    count = int.Parse(_MESRWeakSignalCountList[i].ToString());

                    // The last mesh sample has no successor, so its duration is 0.
                    if (count == _MESHTimeList.Count - 1)
                    {
                        arv = 0;
                        _MESHWeakSignalTimeList.Add(arv.ToString());
                    }
                    else
                    {
                        // Positive when the mesh times are in order.
                        arv = TimeCompare(_MESHTimeList[count + 1].ToString(), _MESHTimeList[count].ToString());
                        _MESHWeakSignalTimeList.Add(arv.ToString());
                    }

                    count = 0;
                }
            }
            catch (EvleliaDeviceConnException e)
            {
                Lgr.Error(string.Format(LocalResource.LocalMessageManager.Instance.GetMessage(e.ErrorCode), e.Reason));
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.写入主链路弱信号统计时间列表失败);
            }
            catch (EvleliaException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.写入主链路弱信号统计时间列表失败);
            }
        }

        //切换原因        
        public void GetSwitchReasonList()
        {
            // Stores the one-digit reason of every switch line, in the same order as
            // _timeChangeList, because the pattern has the same shape.
            try
            {
                //获取主链路切换原因值
                Regex TimeReasonReg = new Regex(@"\%(?:\w+)(?:\s+)(?:\d+)(?:\s+)(?:\d{2}\:\d{2}\:\d{2}\:\d+)(?:\s+)(?:\d+)(?:.+)(?:\w+-\w+-\w+)(?:\s+)\((?:\d+)\)(?:\s+)(?:to)(?:\s+)(?:\w+-\w+-\w+)(?:\s+)\((?:\d+)\) for reason (\d)");
                MatchCollection TimeReasonMasCollection = TimeReasonReg.Matches(_textOfTimeChange);

                //对字符串进行校验判断，如果切换时间列表为空则表示导入的日志信息存在问题
                if (!TimeReasonReg.IsMatch(_textOfTimeChange))
                {
                    EvleliaExceptionThrowHelper.Throw((int)InternalErrors.获得切换列表失败);
                }

                //切换原因信息存放
                for (int i = 0; i < TimeReasonMasCollection.Count; i++)
                {
                    // Only one digit after "for reason" is captured.
                    _switchReasonList.Add(TimeReasonMasCollection[i].Groups[1].ToString());
                }
            }
            catch (EvleliaDeviceConnException e)
            {
                Lgr.Error(string.Format(LocalResource.LocalMessageManager.Instance.GetMessage(e.ErrorCode), e.Reason));
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.写入切换原因列表失败);
            }
            catch (EvleliaException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.写入切换原因列表失败);
            }
        }

        //切换原因比例        
        public void GetSwitchReasonProportionList()
        {
            // Turns the reason codes into percentages for codes 1, 2 and 3. The first two are
            // rounded down and the third takes the rest, so the three add up to 100. Example:
            // three 1s, two 2s and two 3s out of 7 give 300/7 = 42, 200/7 = 28 and 100 - 42 - 28 =
            // 30.
            try
            {
                int reason1 = 0;
                int reason2 = 0;
                int reason3 = 0;
                int proportion1 = 0;
                int proportion2 = 0;
                int proportion3 = 0;

                //统计各切换原因的次数
                for (int i = 0; i < _switchReasonList.Count; i++)
                {
                    switch (_switchReasonList[i].ToString())
                    {
                        case "1":
                            reason1 = reason1 + 1;
                            break;
                        case "2":
                            reason2 = reason2 + 1;
                            break;
                        case "3":
                            reason3 = reason3 + 1;
                            break;
                        default:
                            // Any code other than 1, 2 or 3 stops the method with a plain
                            // Exception, which the generic catch logs and reports with this
                            // method's code.
                            throw new Exception();
                    }
                }
                proportion1 = reason1 * 100 / _switchReasonList.Count;
                proportion2 = reason2 * 100 / _switchReasonList.Count;
                proportion3 = 100 - proportion1 - proportion2;
                // "F0" on an int prints the plain number, so entries look like "42%"; the sheet
                // shows them in the order 1, 2, 3.
                _SwitchReasonProportionList.Add(proportion1.ToString("F0") + "%");
                _SwitchReasonProportionList.Add(proportion2.ToString("F0") + "%");
                _SwitchReasonProportionList.Add(proportion3.ToString("F0") + "%");
            }
            catch (EvleliaDeviceConnException e)
            {
                Lgr.Error(string.Format(LocalResource.LocalMessageManager.Instance.GetMessage(e.ErrorCode), e.Reason));
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.写入切换原因比例列表失败);
            }
            catch (EvleliaException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.写入切换原因比例列表失败);
            }
        }

        //切换前信号强度        
        public void GetPreRSSIList()
        {
            // Captures the number in parentheses after the source MAC of each switch line, in log
            // order; MakeChartPreNextRSSI parses these as integers.
            try
            {

                //获取主链路切换前对应的信号强度
                Regex TimeReasonReg = new Regex(@"\%(?:\w+)(?:\s+)(?:\d+)(?:\s+)(?:\d{2}\:\d{2}\:\d{2}\:\d+)(?:\s+)(?:\d+)(?:.+)(?:\w+-\w+-\w+)(?:\s+)\((\d+)\)(?:\s+)(?:to)(?:\s+)(?:\w+-\w+-\w+)(?:\s+)\((?:\d+)\) for reason (?:\d)");
                MatchCollection TimeReasonMasCollection = TimeReasonReg.Matches(_textOfTimeChange);

                //对字符串进行校验判断，如果切换时间列表为空则表示导入的日志信息存在问题
                if (!TimeReasonReg.IsMatch(_textOfTimeChange))
                {
                    EvleliaExceptionThrowHelper.Throw((int)InternalErrors.获得切换列表失败);
                }

                //切换前信号强度存放
                for (int i = 0; i < TimeReasonMasCollection.Count; i++)
                {
                    // Stored as strings and parsed to int only when written to the sheet.
                    _preRSSIList.Add(TimeReasonMasCollection[i].Groups[1].ToString());
                }
            }
            catch (EvleliaDeviceConnException e)
            {
                Lgr.Error(string.Format(LocalResource.LocalMessageManager.Instance.GetMessage(e.ErrorCode), e.Reason));
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.写入切换前信号强度列表失败);
            }
            catch (EvleliaException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.写入切换前信号强度列表失败);
            }
        }

        //切换后信号强度        
        public void GetNextRSSIList()
        {
            // Same as GetPreRSSIList, but reads the number after the target MAC.
            try
            {

                //获取主链路切换后对应的信号强度
                Regex TimeReasonReg = new Regex(@"\%(?:\w+)(?:\s+)(?:\d+)(?:\s+)(?:\d{2}\:\d{2}\:\d{2}\:\d+)(?:\s+)(?:\d+)(?:.+)(?:\w+-\w+-\w+)(?:\s+)\((?:\d+)\)(?:\s+)(?:to)(?:\s+)(?:\w+-\w+-\w+)(?:\s+)\((\d+)\) for reason (?:\d)");
                MatchCollection TimeReasonMasCollection = TimeReasonReg.Matches(_textOfTimeChange);

                //对字符串进行校验判断，如果切换时间列表为空则表示导入的日志信息存在问题
                if (!TimeReasonReg.IsMatch(_textOfTimeChange))
                {
                    EvleliaExceptionThrowHelper.Throw((int)InternalErrors.获得切换列表失败);
                }

                //切换后信号强度存放
                for (int i = 0; i < TimeReasonMasCollection.Count; i++)
                {
                    _nextRSSIList.Add(TimeReasonMasCollection[i].Groups[1].ToString());
                }
            }
            catch (EvleliaDeviceConnException e)
            {
                Lgr.Error(string.Format(LocalResource.LocalMessageManager.Instance.GetMessage(e.ErrorCode), e.Reason));
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.写入切换后信号强度列表失败);
            }
            catch (EvleliaException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.写入切换后信号强度列表失败);
            }
        }

        //绘制Fping丢包统计表
        public void MakeChartFpingLost(Microsoft.Office.Interop.Excel._Workbook oWorkBook)
        {
            // Writes the fping loss table and a line chart of it, one table sheet and one chart
            // sheet per chunk of at most 950 switches. A chunk of n switches gives n-1 interval
            // columns. Each column reads _timeChangeNextAPNameList, _lostReceivedList,
            // _switchReasonList and _ctlBusyAverageValueList at the same index.
            try
            {
                int timeChangeCount = _timeChangeList.Count;
                //新增chart个数
                int chartCount = timeChangeCount / 950;
                // Chunk plan: 2000 switches give 2 full chunks plus 1 for the remainder, that is
                // 950, 950 and then 100, set at the end of the second pass. 500 switches give one
                // chunk of 500.
                int newCount = 0;
                if (chartCount == 0)
                {
                    newCount = timeChangeCount;
                }
                else
                {
                    newCount = 950;
                }

                // A remainder adds a chunk; an exact multiple of 950 uses only full chunks.
                if (timeChangeCount % 950 != 0)
                {
                    chartCount++;
                }

                int index = 0;

                for (int i = 0; i < chartCount; i++)
                {
                    /*1.sheet界面*/
                    //2.添加sheet
                    oWorkBook.Sheets.Add(Missing.Value, Missing.Value, 1, Missing.Value);
                    // Sheets.Add makes the new sheet active, so ActiveSheet returns it.
                    _Worksheet oWSheet = oWorkBook.ActiveSheet;
                    oWSheet.Name = "轨旁AP丢包率统计表" + (i + 1).ToString();
                    //3.首行合并居中
                    oWSheet.Cells[1, 1] = "轨旁AP丢包率统计表";
                    oWSheet.get_Range("A1", "A1").Font.Bold = true;
                    oWSheet.get_Range("A1", "A1").VerticalAlignment = XlVAlign.xlVAlignCenter;
                    //4.第一列列名
                    object[,] oA1 = new string[5, 1];
                    // The five row labels go into A3:A7 as one 5x1 block.
                    oA1[0, 0] = "AP Name";
                    oA1[1, 0] = "Lost（%）";
                    oA1[2, 0] = "Reason Code";
                    oA1[3, 0] = "Hold Time（s）";
                    oA1[4, 0] = "ChannelBusy（%）";
                    oWSheet.get_Range("A3", "A7").Value2 = oA1;
                    Range oR = oWSheet.get_Range("A1", "A1");
                    // AutoFit sizes column A to the title and labels written so far.
                    oR.EntireColumn.AutoFit();
                    //5.显示数据
                    Regex DateTimeReg1 = new Regex(@"(?:\d+/\d+/\d+ )(\d+:\d+:\d+)"); //获取时分秒
                    MatchCollection TimeAndReasonMasCollection = null;
                    ArrayList timeList = new ArrayList();

                    // timeList holds the hh:mm:ss part of each switch in the chunk; the interval
                    // headers use it.
                    for (int j = 0; j < newCount; j++)
                    {
                        TimeAndReasonMasCollection = DateTimeReg1.Matches(_timeChangeList[j + index].ToString());
                        timeList.Add(TimeAndReasonMasCollection[0].Groups[1].ToString());
                    }

                    // One header per interval: n switches give n-1 columns, written from column B
                    // onward.
                    object[,] osj = new string[1, newCount - 1];

                    for (int j = 0; j <= newCount - 2; j++)
                    {
                        oWSheet.Cells[3, j + 2] = _timeChangeNextAPNameList[j + index].ToString();
                        // The stored 0 to 1 fraction is shown as a percentage.
                        oWSheet.Cells[4, j + 2] = double.Parse(_lostReceivedList[j + index].ToString()) * 100;
                        oWSheet.Cells[5, j + 2] = _switchReasonList[j + index].ToString();
                        // Hold time is the number of seconds from this switch to the next.
                        oWSheet.Cells[6, j + 2] = this.TimeCompare(_timeChangeList[j + 1 + index].ToString(), _timeChangeList[j + index].ToString()).ToString();
                        oWSheet.Cells[7, j + 2] = _ctlBusyAverageValueList[j + index].ToString();
                        // Each header reads "start—end" for its interval.
                        osj[0, j] = timeList[j].ToString() + "—" + timeList[j + 1].ToString();
                    }

                    // The headers go into row 2 as one block starting at B2, n-1 cells wide, and
                    // are shaded.
                    oR = oWSheet.get_Range("B2", "B2").get_Resize(Missing.Value, newCount - 1);
                    oR.Value2 = osj;
                    oR.Interior.ColorIndex = 36;
                    oR.EntireColumn.AutoFit();
                    // The border covers rows 2 to 7 across n columns: the label column plus n-1
                    // data columns.
                    oR = oWSheet.get_Range("A2", "A7").get_Resize(6, newCount);
                    oR.Borders.Weight = XlBorderWeight.xlThin;
                    //6.根据fping统计表绘制丢包率统计趋势图
                    _Chart oCht = (_Chart)oWorkBook.Charts.Add(Missing.Value, Missing.Value, 1, Missing.Value);
                    // The chart plots row 4, the loss percentages, as one line series.
                    oR = oWSheet.get_Range("B4", "B4").get_Resize(Missing.Value, newCount - 1); //B4为规定的数据源起始位置，.get_Resize(Missing.Value, newCount - 1)为规定尺寸大小
                    // The arguments ask for a line chart plotted by rows. The two zeros mean that
                    // no source row or column supplies category or series labels. true adds a
                    // legend, followed by the chart title and the value-axis title.
                    oCht.ChartWizard(oR, XlChartType.xlLine, Missing.Value, XlRowCol.xlRows, 0, 0, true, "Fping丢包率统计趋势图", "", "丢包率", Missing.Value);
                    Series orgSeries = (Series)oCht.SeriesCollection(1);
                    // Category labels come from the interval headers in row 2.
                    orgSeries.XValues = oWSheet.get_Range("B2", "B2").get_Resize(Missing.Value, newCount - 1); //设置X轴标志名称
                    orgSeries.HasDataLabels = true;

                    // Points are numbered from 1, so column j is point j+1; each label shows the
                    // AP switched to at the interval's start.
                    for (int j = 0; j < newCount - 1; j++)
                    {
                        Microsoft.Office.Interop.Excel.Point p = (Point)orgSeries.Points(j + 1);
                        p.DataLabel.Text = _timeChangeNextAPNameList[j + index].ToString();   //找到该值
                        p.DataLabel.Position = XlDataLabelPosition.xlLabelPositionAbove;
                    }

                    //创建一个新的sheet表
                    oWorkBook.Sheets.Add(Missing.Value, Missing.Value, 1, Missing.Value);
                    // The chart is moved from its own chart sheet into this new worksheet as an
                    // embedded object; the sizing lines below then act on ActiveChart.
                    _Worksheet oWSheet1 = oWorkBook.ActiveSheet;
                    // Sheet names carry the chunk number so each chunk gets its own names.
                    oWSheet1.Name = "Fping丢包率统计趋势图" + (i + 1).ToString();
                    oCht.Location(XlChartLocation.xlLocationAsObject, oWSheet1.Name);
                    //设置绘图 区域的宽度和高度
                    oWorkBook.ActiveChart.ChartArea.Width = newCount * 80;
                    // The width grows with the chunk at 80 points per switch; the plot area is 100
                    // points narrower.
                    oWorkBook.ActiveChart.ChartArea.Height = 410;
                    oWorkBook.ActiveChart.ChartArea.Top = 50;
                    oWorkBook.ActiveChart.ChartArea.Left = 50;
                    oWorkBook.ActiveChart.PlotArea.Width = newCount * 80 - 100;
                    oWorkBook.ActiveChart.PlotArea.Height = 400;
                    oWorkBook.ActiveChart.PlotArea.Top = 50;
                    oWorkBook.ActiveChart.PlotArea.Left = 50;
                    // index now points at the first switch of the next chunk.
                    index = index + newCount;

                    // Before the last pass the chunk size becomes the remainder. A remainder of 1
                    // cannot form an interval, so the method returns early. Example: 1901 switches
                    // stop after two chunks of 950.
                    if (i == chartCount - 2 && timeChangeCount % 950 != 0)
                    {
                        newCount = timeChangeCount % 950;
                        if (newCount < 2)
                        {
                            return;
                        }
                    }
                }
            }
            catch (EvleliaDeviceConnException e)
            {
                Lgr.Error(string.Format(LocalResource.LocalMessageManager.Instance.GetMessage(e.ErrorCode), e.Reason));
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.绘制Fping丢包统计表失败);
            }
            catch (EvleliaException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.绘制Fping丢包统计表失败);
            }
        }

        //绘制切换原因统计表
        public void MakeChartSwitchReasonList(Microsoft.Office.Interop.Excel._Workbook oWorkBook)
        {
            // Writes the three reason percentages from GetSwitchReasonProportionList under the
            // Reason1 to Reason3 headers on one sheet, without a chart.
            try
            {
                //1.sheet界面
                //2.添加sheet
                oWorkBook.Sheets.Add(Missing.Value, Missing.Value, 1, Missing.Value);
                _Worksheet oWSheet = oWorkBook.ActiveSheet;
                oWSheet.Name = "主链路切换原因统计表";
                //3.首行合并居中
                oWSheet.Cells[1, 1] = "主链路切换原因统计表";
                oWSheet.get_Range("A1", "A1").Font.Bold = true;
                oWSheet.get_Range("A1", "A1").VerticalAlignment = XlVAlign.xlVAlignCenter;
                oWSheet.Cells[2, 1] = "Reason1";
                oWSheet.Cells[2, 2] = "Reason2";
                oWSheet.Cells[2, 3] = "Reason3";
                // Entries 0, 1 and 2 are the shares of codes 1, 2 and 3.
                oWSheet.Cells[3, 1] = _SwitchReasonProportionList[0].ToString();
                oWSheet.Cells[3, 2] = _SwitchReasonProportionList[1].ToString();
                oWSheet.Cells[3, 3] = _SwitchReasonProportionList[2].ToString();
                // The border covers the 2x3 block A2:C3.
                Range oR = oWSheet.get_Range("A2", "A3").get_Resize(2, 3);
                oR.Borders.Weight = XlBorderWeight.xlThin;
            }
            catch (EvleliaDeviceConnException e)
            {
                Lgr.Error(string.Format(LocalResource.LocalMessageManager.Instance.GetMessage(e.ErrorCode), e.Reason));
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.绘制切换原因统计表失败);
            }
            catch (EvleliaException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.绘制切换原因统计表失败);
            }
        }

        //绘制不同时间切换原因统计
        public void MakeChartReasonListByTime(Microsoft.Office.Interop.Excel._Workbook oWorkBook)
        {
            try
            {
                // Same chunking as MakeChartFpingLost, but with one column per switch: row 2 holds
                // the switch time and row 3 the reason code as a number, plotted as a stacked line
                // with markers.
                int timeChangeCount = _timeChangeList.Count;
                //新增chart个数
                int chartCount = timeChangeCount / 950;
                int newCount = 0;
                if (chartCount == 0)
                {
                    newCount = timeChangeCount;
                }
                else
                {
                    newCount = 950;
                }

                if (timeChangeCount % 950 != 0)
                {
                    chartCount++;
                }

                int index = 0;

                for (int i = 0; i < chartCount; i++)
                {
                    //1.sheet界面
                    //2.添加sheet
                    oWorkBook.Sheets.Add(Missing.Value, Missing.Value, 1, Missing.Value);
                    _Worksheet oWSheet = oWorkBook.ActiveSheet;
                    oWSheet.Name = "MESH链路切换原因趋势表" + (i + 1).ToString();
                    //3.首行合并居中
                    oWSheet.Cells[1, 1] = "MESH链路切换原因趋势表";
                    oWSheet.get_Range("A1", "A1").Font.Bold = true;
                    oWSheet.get_Range("A1", "A1").VerticalAlignment = XlVAlign.xlVAlignCenter;
                    //第一列列名
                    oWSheet.Cells[2, 1] = "时间";
                    oWSheet.Cells[3, 1] = "原因";
                    Range oR = oWSheet.get_Range("A1", "A1");
                    oR.EntireColumn.AutoFit();
                    //4.显示数据
                    Regex DateTimeReg1 = new Regex(@"(?:\d+/\d+/\d+ )(\d+:\d+:\d+)"); //获取时分秒
                    MatchCollection TimeAndReasonMasCollection = null;
                    ArrayList timeList = new ArrayList();

                    for (int j = 0; j < newCount; j++)
                    {
                        TimeAndReasonMasCollection = DateTimeReg1.Matches(_timeChangeList[j + index].ToString());
                        timeList.Add(TimeAndReasonMasCollection[0].Groups[1].ToString());
                    }

                    // One header per switch here, unlike the interval headers of the loss table.
                    object[,] osj = new string[1, newCount];
                    for (int j = 0; j < newCount; j++)
                    {
                        // The reason is written as a number so that the chart can plot it.
                        oWSheet.Cells[3, j + 2] = int.Parse(_switchReasonList[j + index].ToString());
                        osj[0, j] = timeList[j].ToString();
                    }

                    oR = oWSheet.get_Range("B2", "B2").get_Resize(1, newCount);
                    oR.Value2 = osj;
                    oR.Interior.ColorIndex = 36;
                    oR.EntireColumn.AutoFit();
                    // The border covers 2 rows and n+1 columns.
                    oR = oWSheet.get_Range("A2", "A3").get_Resize(2, newCount + 1);
                    oR.Borders.Weight = XlBorderWeight.xlThin;
                    //5.根据统计表绘制切换原因趋势图
                    _Chart oCht = (_Chart)oWorkBook.Charts.Add(Missing.Value, Missing.Value, 1, Missing.Value);
                    oWorkBook.ActiveChart.ChartType = XlChartType.xlLineMarkersStacked;
                    oR = oWSheet.get_Range("B3", "B3").get_Resize(1, newCount); //B3为规定的数据源起始位置，.get_Resize(1, newCount)为规定尺寸大小
                    // Row 3 is the only series; row 2 becomes its category labels below.
                    oCht.SetSourceData(oR, XlRowCol.xlRows);
                    oWorkBook.ActiveChart.HasTitle = false;
                    oWorkBook.ActiveChart.HasLegend = false;

                    Series orgSeries = (Series)oCht.SeriesCollection(1);
                    orgSeries.XValues = oWSheet.get_Range("B2", "B2").get_Resize(Missing.Value, newCount);

                    ArrayList reasonList = new ArrayList();
                    int timeDayType = 0;
                    // Each label suffix is the number of seconds until the next switch. Example:
                    // switches at 10:00:00 and 10:00:45 label the first point "<AP> (45s)".
                    for (int j = 0; j < newCount - 1; j++)
                    {
                        timeDayType = TimeCompare(_timeChangeList[j + 1 + index].ToString(), _timeChangeList[j + index].ToString());
                        reasonList.Add(timeDayType.ToString());
                        timeDayType = 0;
                    }
                    // The chunk's last switch has no successor inside the chunk, so its label
                    // shows 0s.
                    reasonList.Add("0");

                    //折线上的显示值
                    orgSeries.HasDataLabels = true;
                    for (int j = 0; j < newCount; j++)
                    {
                        Microsoft.Office.Interop.Excel.Point p = (Point)orgSeries.Points(j + 1);
                        p.MarkerBackgroundColor = 5;
                        p.DataLabel.Text = _timeChangeNextAPNameList[j + index].ToString() + " (" + reasonList[j].ToString() + "s)";   //找到该值
                        p.DataLabel.Position = XlDataLabelPosition.xlLabelPositionAbove;
                    }

                    //新增一个sheet表
                    oWorkBook.Sheets.Add(Missing.Value, Missing.Value, 1, Missing.Value);
                    _Worksheet oWSheet1 = oWorkBook.ActiveSheet;
                    oWSheet1.Name = "MESH链路切换原因趋势图" + (i + 1).ToString();
                    oCht.Location(XlChartLocation.xlLocationAsObject, oWSheet1.Name);
                    //设置绘图 区域的宽度和高度
                    oWorkBook.ActiveChart.ChartArea.Width = newCount * 80;
                    oWorkBook.ActiveChart.ChartArea.Height = 400;
                    oWorkBook.ActiveChart.ChartArea.Top = 50;
                    oWorkBook.ActiveChart.ChartArea.Left = 50;
                    oWorkBook.ActiveChart.PlotArea.Width = newCount * 80 - 100;
                    oWorkBook.ActiveChart.PlotArea.Height = 390;
                    oWorkBook.ActiveChart.PlotArea.Top = 50;
                    oWorkBook.ActiveChart.PlotArea.Left = 50;
                    index = index + newCount;

                    if (i == chartCount - 2 && timeChangeCount % 950 != 0)
                    {
                        newCount = timeChangeCount % 950;
                        if (newCount < 2)
                        {
                            return;
                        }
                    }
                }
            }
            catch (EvleliaDeviceConnException e)
            {
                Lgr.Error(string.Format(LocalResource.LocalMessageManager.Instance.GetMessage(e.ErrorCode), e.Reason));
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.绘制MESH链路切换原因趋势表失败);
            }
            catch (EvleliaException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.绘制MESH链路切换原因趋势表失败);
            }
        }

        //绘制主链路统计表和趋势图（切换前，切换后）
        public void MakeChartPreNextRSSI(Microsoft.Office.Interop.Excel._Workbook oWorkBook)
        {
            try
            {
                // Same chunking, with one column per switch holding time, source and target AP,
                // both signal values, hold time and reason, plus a two-series line chart of rows 5
                // and 6.
                int timeChangeCount = _timeChangeList.Count;
                //新增chart个数
                int chartCount = timeChangeCount / 950;
                int newCount = 0;
                if (chartCount == 0)
                {
                    newCount = timeChangeCount;
                }
                else
                {
                    newCount = 950;
                }

                if (timeChangeCount % 950 != 0)
                {
                    chartCount++;
                }

                int index = 0;

                for (int i = 0; i < chartCount; i++)
                {
                    //1.sheet界面
                    //2.添加sheet
                    oWorkBook.Sheets.Add(Missing.Value, Missing.Value, 1, Missing.Value);
                    _Worksheet oWSheet = oWorkBook.ActiveSheet;
                    oWSheet.Name = "MESH链路异常切换表" + (i + 1).ToString();
                    //3.首行合并居中
                    oWSheet.Cells[1, 1] = "MESH链路异常切换表";
                    oWSheet.get_Range("A1", "A1").Font.Bold = true;
                    oWSheet.get_Range("A1", "A1").VerticalAlignment = XlVAlign.xlVAlignCenter;
                    //4.第一列列名
                    oWSheet.Cells[2, 1] = "Switch Time";
                    oWSheet.Cells[3, 1] = "AP（Pre）";
                    oWSheet.Cells[4, 1] = "AP（Next）";
                    oWSheet.Cells[5, 1] = "Pre Signal (RSSI)";
                    oWSheet.Cells[6, 1] = "Next Signal (RSSI)";
                    oWSheet.Cells[7, 1] = "Active Hold Time (s)";
                    oWSheet.Cells[8, 1] = "Reason Code";
                    Range oR = oWSheet.get_Range("A1", "A1");
                    oR.EntireColumn.AutoFit();
                    //5.显示数据
                    Regex DateTimeReg1 = new Regex(@"(?:\d+/\d+/\d+ )(\d+:\d+:\d+)"); //获取时分秒
                    MatchCollection TimeAndReasonMasCollection = null;
                    ArrayList timeList = new ArrayList();

                    for (int j = 0; j < newCount; j++)
                    {
                        TimeAndReasonMasCollection = DateTimeReg1.Matches(_timeChangeList[j + index].ToString());
                        timeList.Add(TimeAndReasonMasCollection[0].Groups[1].ToString());
                    }

                    for (int j = 0; j < newCount; j++)
                    {
                        oWSheet.Cells[2, j + 2] = timeList[j].ToString();
                        oWSheet.Cells[3, j + 2] = _timeChangePreAPNameList[j + index].ToString();
                        oWSheet.Cells[4, j + 2] = _timeChangeNextAPNameList[j + index].ToString();
                        // int.Parse makes these cells numeric so that the chart can plot them.
                        oWSheet.Cells[5, j + 2] = int.Parse(_preRSSIList[j + index].ToString());
                        oWSheet.Cells[6, j + 2] = int.Parse(_nextRSSIList[j + index].ToString());
                        oWSheet.Cells[8, j + 2] = _switchReasonList[j + index].ToString();
                    }

                    oR = oWSheet.get_Range("B2", "B2").get_Resize(1, newCount);
                    oR.Interior.ColorIndex = 36;
                    oR.EntireColumn.AutoFit();
                    // The first switch of each chunk has no earlier switch inside the chunk, so
                    // its hold time is "-".
                    oWSheet.Cells[7, 2] = "-";
                    for (int j = 1; j < newCount; j++)
                    {
                        // Hold time is the number of seconds since the previous switch.
                        oWSheet.Cells[7, j + 2] = this.TimeCompare(_timeChangeList[j + index].ToString(), _timeChangeList[j + index - 1].ToString()).ToString();
                    }
                    // The border covers rows 2 to 8 across n+1 columns.
                    oR = oWSheet.get_Range("A2", "A8").get_Resize(7, newCount + 1);
                    oR.Borders.Weight = XlBorderWeight.xlThin;

                    //6.根据统计表绘制切换趋势图
                    _Chart oCht = (_Chart)oWorkBook.Charts.Add(Missing.Value, Missing.Value, 1, Missing.Value);
                    oWorkBook.ActiveChart.ChartType = XlChartType.xlLine;
                    // Rows 5 and 6 become series 1 and 2 in row order, which the names and labels
                    // set below rely on.
                    oR = oWSheet.get_Range("B5", "B6").get_Resize(2, newCount); //B5为规定的数据源起始位置，.get_Resize(2, newCount)为规定尺寸大小
                    oCht.ChartWizard(oR, XlChartType.xlLine, Missing.Value, XlRowCol.xlRows, 0, 0, true, "MESH主链路切换前后信号趋势图", "", "RSSI", Missing.Value);
                    oCht.Legend.Position = XlLegendPosition.xlLegendPositionTop;
                    Series orgSeries = (Series)oCht.SeriesCollection(1);
                    orgSeries.Name = "Pre RSSI";
                    orgSeries.HasDataLabels = true;

                    for (int j = 0; j < newCount; j++)
                    {
                        Microsoft.Office.Interop.Excel.Point p = (Point)orgSeries.Points(j + 1);
                        p.DataLabel.Text = _timeChangePreAPNameList[j + index].ToString();   //找到该值
                        p.DataLabel.Position = XlDataLabelPosition.xlLabelPositionAbove;
                    }

                    orgSeries = (Series)oCht.SeriesCollection(2);
                    orgSeries.Name = "Next RSSI";
                    orgSeries.HasDataLabels = true;
                    for (int j = 0; j < newCount; j++)
                    {
                        Microsoft.Office.Interop.Excel.Point p = (Point)orgSeries.Points(j + 1);
                        p.MarkerSize = 6;
                        p.DataLabel.Text = _timeChangeNextAPNameList[j + index].ToString();   //找到该值
                        p.DataLabel.Position = XlDataLabelPosition.xlLabelPositionAbove;
                    }

                    // Category labels are set on series 2 only, after both series have been
                    // configured.
                    orgSeries.XValues = oWSheet.get_Range("B2", "B2").get_Resize(Missing.Value, newCount);//折线上的显示值
                    //新增一个sheet表
                    oWorkBook.Sheets.Add(Missing.Value, Missing.Value, 1, Missing.Value);
                    _Worksheet oWSheet1 = oWorkBook.ActiveSheet;
                    oWSheet1.Name = "MESH主链路切换前后信号趋势图" + (i + 1).ToString();
                    oCht.Location(XlChartLocation.xlLocationAsObject, oWSheet1.Name);
                    //设置绘图 区域的宽度和高度
                    oWorkBook.ActiveChart.ChartArea.Width = newCount * 80;
                    oWorkBook.ActiveChart.ChartArea.Height = 400;
                    oWorkBook.ActiveChart.ChartArea.Top = 50;
                    oWorkBook.ActiveChart.ChartArea.Left = 50;
                    oWorkBook.ActiveChart.PlotArea.Width = newCount * 80 - 100;
                    oWorkBook.ActiveChart.PlotArea.Height = 390;
                    oWorkBook.ActiveChart.PlotArea.Top = 50;
                    oWorkBook.ActiveChart.PlotArea.Left = 50;
                    index = index + newCount;

                    if (i == chartCount - 2 && timeChangeCount % 950 != 0)
                    {
                        newCount = timeChangeCount % 950;
                        if (newCount < 2)
                        {
                            return;
                        }
                    }
                }
            }
            catch (EvleliaDeviceConnException e)
            {
                Lgr.Error(string.Format(LocalResource.LocalMessageManager.Instance.GetMessage(e.ErrorCode), e.Reason));
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.绘制MESH主链路切换前后信号趋势表失败);
            }
            catch (EvleliaException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.绘制MESH主链路切换前后信号趋势表失败);
            }
        }

        //绘制主链路信号趋势表和趋势图
        public void MakeChartMESHRSSI(Microsoft.Office.Interop.Excel._Workbook oWorkBook)
        {
            try
            {
                // Same chunking, driven by the mesh sample count: one column per sample with a
                // time-plus-AP header, the AP name and the signal value, and a line chart of row
                // 4.
                int meshTimeCount = _MESHTimeList.Count;
                //新增chart个数
                int chartCount = meshTimeCount / 950;
                int newCount = 0;
                if (chartCount == 0)
                {
                    newCount = meshTimeCount;
                }
                else
                {
                    newCount = 950;
                }

                if (meshTimeCount % 950 != 0)
                {
                    chartCount++;
                }

                int index = 0;

                for (int i = 0; i < chartCount; i++)
                {
                    //1.sheet界面
                    //2.添加sheet
                    oWorkBook.Sheets.Add(Missing.Value, Missing.Value, 1, Missing.Value);
                    _Worksheet oWSheet = oWorkBook.ActiveSheet;
                    oWSheet.Name = "MESH主链路信号趋势表" + (i + 1).ToString();
                    //3.首行合并居中
                    oWSheet.Cells[1, 1] = "MESH主链路信号趋势表" + (i + 1).ToString();
                    oWSheet.get_Range("A1", "A1").Font.Bold = true;
                    oWSheet.get_Range("A1", "A1").VerticalAlignment = XlVAlign.xlVAlignCenter;
                    //第一列列名
                    oWSheet.Cells[2, 1] = "时间";
                    oWSheet.Cells[3, 1] = "AP Name";
                    oWSheet.Cells[4, 1] = "RSSI";
                    Range oR = oWSheet.get_Range("A1", "A1");
                    oR.EntireColumn.AutoFit();
                    //5.显示数据
                    Regex DateTimeReg1 = new Regex(@"(?:\d+/\d+/\d+ )(\d+:\d+:\d+)"); //获取时分秒
                    MatchCollection TimeAndReasonMasCollection = null;
                    ArrayList timeList = new ArrayList();

                    for (int j = 0; j < newCount; j++)
                    {
                        // Takes the hh:mm:ss part of each mesh time and puts the AP name on a
                        // second line below it.
                        TimeAndReasonMasCollection = DateTimeReg1.Matches(_MESHTimeList[j + index].ToString());
                        timeList.Add(TimeAndReasonMasCollection[0].Groups[1].ToString() + "\n(" + _MESHAPNameList[j + index].ToString() + ")");
                    }

                    object[,] osj = new string[1, newCount];
                    for (int j = 0; j < newCount; j++)
                    {
                        osj[0, j] = timeList[j].ToString();
                        oWSheet.Cells[3, j + 2] = _MESHAPNameList[j + index].ToString();
                        // The value is parsed to int so the chart plots numbers.
                        oWSheet.Cells[4, j + 2] = int.Parse(_MESHValueList[j + index].ToString());
                    }

                    oR = oWSheet.get_Range("B2", "B2").get_Resize(1, newCount);
                    oR.Value2 = osj;
                    oR.Interior.ColorIndex = 36;
                    oR.EntireColumn.AutoFit();
                    oR = oWSheet.get_Range("A2", "A4").get_Resize(3, newCount + 1);
                    oR.Borders.Weight = XlBorderWeight.xlThin;

                    //6.根据统计表绘制信号趋势图
                    _Chart oCht = (_Chart)oWorkBook.Charts.Add(Missing.Value, Missing.Value, 1, Missing.Value);
                    oWorkBook.ActiveChart.ChartType = XlChartType.xlLineMarkersStacked;
                    oR = oWSheet.get_Range("B4", "B4").get_Resize(1, newCount); //B4为规定的数据源起始位置，.get_Resize(1, newCount)为规定尺寸大小
                    oCht.SetSourceData(oR, XlRowCol.xlRows);
                    oWorkBook.ActiveChart.HasTitle = false;
                    oWorkBook.ActiveChart.HasLegend = false;
                    Series orgSeries = (Series)oCht.SeriesCollection(1);
                    orgSeries.Name = "RSSI";
                    orgSeries.XValues = oWSheet.get_Range("B2", "B2").get_Resize(1, newCount);//折线上的显示值
                    orgSeries.HasDataLabels = true;

                    //新增一个sheet表
                    oWorkBook.Sheets.Add(Missing.Value, Missing.Value, 1, Missing.Value);
                    _Worksheet oWSheet1 = oWorkBook.ActiveSheet;
                    oWSheet1.Name = "MESH主链路信号趋势图" + (i + 1).ToString();
                    oCht.Location(XlChartLocation.xlLocationAsObject, oWSheet1.Name);
                    //设置绘图 区域的宽度和高度
                    oWorkBook.ActiveChart.ChartArea.Width = newCount * 80;
                    oWorkBook.ActiveChart.ChartArea.Height = 400;
                    oWorkBook.ActiveChart.ChartArea.Top = 50;
                    oWorkBook.ActiveChart.ChartArea.Left = 50;
                    oWorkBook.ActiveChart.PlotArea.Width = newCount * 80 - 100;
                    oWorkBook.ActiveChart.PlotArea.Height = 390;
                    oWorkBook.ActiveChart.PlotArea.Top = 50;
                    oWorkBook.ActiveChart.PlotArea.Left = 50;
                    index = index + newCount;

                    if (i == chartCount - 2 && meshTimeCount % 950 != 0)
                    {
                        newCount = meshTimeCount % 950;
                        if (newCount < 2)
                        {
                            return;
                        }
                    }
                }
            }
            catch (EvleliaDeviceConnException e)
            {
                Lgr.Error(string.Format(LocalResource.LocalMessageManager.Instance.GetMessage(e.ErrorCode), e.Reason));
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.绘制MESH主链路信号趋势表失败);
            }
            catch (EvleliaException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.绘制MESH主链路信号趋势表失败);
            }
        }

        //绘制主链路弱信号统计表
        public void MakeChartMESRWeakSignal(Microsoft.Office.Interop.Excel._Workbook oWorkBook)
        {
            try
            {
                // Writes one column per distinct AP among the weak samples, keeping the sample
                // with the lowest signal value for that AP. With no weak samples it writes a
                // single "-" column and returns.
                oWorkBook.Sheets.Add(Missing.Value, Missing.Value, 1, Missing.Value);
                _Worksheet oWSheet = oWorkBook.ActiveSheet;
                oWSheet.Name = "MESH主链路弱信号统计表";
                //2.首行合并居中
                oWSheet.Cells[1, 1] = "MESH主链路弱信号统计表";
                oWSheet.get_Range("A1", "A1").Font.Bold = true;
                oWSheet.get_Range("A1", "A1").VerticalAlignment = XlVAlign.xlVAlignCenter;
                oWSheet.Cells[2, 1] = "AP Name";
                oWSheet.Cells[3, 1] = "Reason Code";
                oWSheet.Cells[4, 1] = "RSSI";
                oWSheet.Cells[5, 1] = "Time";
                Range oR = oWSheet.get_Range("A1", "A1");
                oR.EntireColumn.AutoFit();

                // No weak samples: one bordered placeholder column and no grouping.
                if (_MESHWeakSignalApNameList.Count == 0)
                {
                    oWSheet.Cells[2, 2] = "-";
                    oWSheet.Cells[3, 2] = "-";
                    oWSheet.Cells[4, 2] = "-";
                    oWSheet.Cells[5, 2] = "-";
                    oR = oWSheet.get_Range("A2", "A5").get_Resize(4, 2);
                    oR.Borders.Weight = XlBorderWeight.xlThin;
                    return;
                }

                int rowCount = 2;
                // Packs the four parallel weak-signal lists into records so that the grouping
                // below can compare entries by AP name.
                List<TrafficMESHWeakInfo> meshList = new List<TrafficMESHWeakInfo>();
                for (int i = 0; i < _MESHWeakSignalApNameList.Count; i++)
                {
                    //【1】AP Name
                    TrafficMESHWeakInfo meshTrafficMESHWeakInfo = new TrafficMESHWeakInfo();
                    meshTrafficMESHWeakInfo.APName = _MESHWeakSignalApNameList[i].ToString();
                    //【2】Reason Code
                    meshTrafficMESHWeakInfo.ResonCode = _MESHWeakSignalReasonList[i].ToString();
                    //【3】RSSI
                    meshTrafficMESHWeakInfo.RSSI = _MESRWeakSignalValueList[i].ToString();
                    //【4】Time
                    meshTrafficMESHWeakInfo.Time = _MESHWeakSignalTimeList[i].ToString();
                    meshList.Add(meshTrafficMESHWeakInfo);
                }

                //遍历写入。
                int itemIndex = 0;
                // itemIndex follows the foreach position in meshList. LeftList marks later items
                // already merged into an earlier column, and rowCount is used as the next column
                // to write.
                int laterIndex = 0;
                List<int> LeftList = new List<int>();
                foreach (var item in meshList)
                {
                    if (LeftList.Contains(itemIndex))
                    {
                        itemIndex++;
                    }
                    else
                    {
                        // The first sample of a new AP goes into the next free column.
                        oWSheet.Cells[2, rowCount] = item.APName;
                        oWSheet.Cells[3, rowCount] = item.ResonCode;
                        oWSheet.Cells[4, rowCount] = item.RSSI;
                        oWSheet.Cells[5, rowCount] = item.Time;

                        //下一个坐标
                        laterIndex = itemIndex + 1;
                        // Scans later items with the same AP name and marks them as merged. The
                        // column's reason, value and time are replaced when a later value is lower
                        // than the one in the cell; on a tie the earlier sample stays.
                        for (; laterIndex < meshList.Count; laterIndex++)
                        {
                            if (!LeftList.Contains(laterIndex))
                            {
                                if (meshList[laterIndex].APName == item.APName)
                                {
                                    // The comparison reads the current minimum back from the sheet
                                    // cell.
                                    if (int.Parse(meshList[laterIndex].RSSI) < int.Parse(oWSheet.Cells[4, rowCount].Value.ToString()))
                                    {
                                        oWSheet.Cells[3, rowCount] = meshList[laterIndex].ResonCode;
                                        oWSheet.Cells[4, rowCount] = meshList[laterIndex].RSSI;
                                        oWSheet.Cells[5, rowCount] = meshList[laterIndex].Time;
                                    }
                                    // The outer loop skips merged items when it reaches them.
                                    LeftList.Add(laterIndex);
                                }
                            }

                        }
                        itemIndex++;
                        rowCount++;
                    }
                }

                // rowCount ends one past the last column; after the decrement it counts the data
                // columns plus the label column. Example: three distinct APs leave rowCount at 5,
                // then 4, so the border covers columns A to D.
                if (rowCount > 1)
                {
                    rowCount--;
                }
                oR = oWSheet.get_Range("A2", "A5").get_Resize(4, rowCount);
                oR.Borders.Weight = XlBorderWeight.xlThin;
            }
            catch (EvleliaDeviceConnException e)
            {
                Lgr.Error(string.Format(LocalResource.LocalMessageManager.Instance.GetMessage(e.ErrorCode), e.Reason));
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.绘制MESH主链路弱信号统计表失败);
            }
            catch (EvleliaException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.绘制MESH主链路弱信号统计表失败);
            }
        }

        //绘制信道拥塞率统计表
        public void MakeChartFreePortUtilizationRate(Microsoft.Office.Interop.Excel._Workbook oWorkBook)
        {
            try
            {
                // Same chunking over the kept channel-busy samples: one column per sample with a
                // time-plus-AP header, the value and the AP name, and a line chart of the values.
                // Needs _ctlBusyApNameList and _ctlBusyValueList aligned with _ctlBusyTimeList.
                int ctlBusyTimeCount = _ctlBusyTimeList.Count;
                int chartCount = ctlBusyTimeCount / 950;
                int newCount = 0;
                if (chartCount == 0)
                {
                    newCount = ctlBusyTimeCount;
                }
                else
                {
                    newCount = 950;
                }
                if (ctlBusyTimeCount % 950 != 0)
                {
                    chartCount++;
                }

                int index = 0;
                for (int i = 0; i < chartCount; i++)
                {
                    //1.sheet界面
                    //2.添加sheet
                    oWorkBook.Sheets.Add(Missing.Value, Missing.Value, 1, Missing.Value);
                    _Worksheet oWSheet = oWorkBook.ActiveSheet;
                    oWSheet.Name = "车载AP空口利用率趋势表" + (i + 1).ToString();
                    //3.首行合并居中
                    oWSheet.Cells[1, 1] = "车载AP空口利用率趋势表" + (i + 1).ToString();
                    oWSheet.get_Range("A1", "A1").Font.Bold = true;
                    oWSheet.get_Range("A1", "A1").VerticalAlignment = XlVAlign.xlVAlignCenter;
                    oWSheet.Cells[2, 1] = "Time";
                    oWSheet.Cells[3, 1] = "Ctlbusy";
                    oWSheet.Cells[4, 1] = "AP Name";
                    Range oR = oWSheet.get_Range("A1", "A1");
                    oR.EntireColumn.AutoFit();
                    //显示数据
                    Regex DateTimeReg1 = new Regex(@"(?:\d+/\d+/\d+ )(\d+:\d+:\d+)"); //获取时分秒
                    MatchCollection TimeAndReasonMasCollection = null;
                    ArrayList timeList = new ArrayList();
                    // Each header joins the sample's hh:mm:ss and its AP name on two lines.
                    for (int j = 0; j < newCount; j++)
                    {
                        TimeAndReasonMasCollection = DateTimeReg1.Matches(_ctlBusyTimeList[j + index].ToString());
                        timeList.Add(TimeAndReasonMasCollection[0].Groups[1].ToString() + "\n(" + _ctlBusyApNameList[j + index].ToString() + ")");
                    }

                    for (int j = 0; j < newCount; j++)
                    {
                        oWSheet.Cells[2, j + 2] = timeList[j].ToString();
                        // The value is written as a number so that the chart can plot it.
                        oWSheet.Cells[3, j + 2] = int.Parse(_ctlBusyValueList[j + index].ToString());
                        oWSheet.Cells[4, j + 2] = _ctlBusyApNameList[j + index].ToString();
                    }

                    oR = oWSheet.get_Range("B2", "B2").get_Resize(1, newCount);
                    oR.Interior.ColorIndex = 36;
                    oR.EntireColumn.AutoFit();
                    oR = oWSheet.get_Range("A2", "A4").get_Resize(3, newCount + 1);
                    oR.Borders.Weight = XlBorderWeight.xlThin;

                    //6.根据统计表绘制空口利用率趋势图
                    _Chart oCht = (_Chart)oWorkBook.Charts.Add(Missing.Value, Missing.Value, 1, Missing.Value);
                    oWorkBook.ActiveChart.ChartType = XlChartType.xlLineMarkersStacked;
                    oR = oWSheet.get_Range("B3", "B3").get_Resize(1, newCount); //B3为规定的数据源起始位置，.get_Resize(1, newCount)为规定尺寸大小
                    oCht.SetSourceData(oR, XlRowCol.xlRows);
                    oWorkBook.ActiveChart.HasTitle = false;
                    oWorkBook.ActiveChart.HasLegend = false;
                    Series orgSeries = (Series)oCht.SeriesCollection(1);
                    orgSeries.Name = "Ctlbusy";
                    orgSeries.HasDataLabels = true;
                    orgSeries.XValues = oWSheet.get_Range("B2", "B2").get_Resize(Missing.Value, newCount);//折线上的显示值

                    //新增一个sheet表
                    oWorkBook.Sheets.Add(Missing.Value, Missing.Value, 1, Missing.Value);
                    _Worksheet oWSheet1 = oWorkBook.ActiveSheet;
                    oWSheet1.Name = "车载AP空口利用率趋势图" + (i + 1).ToString();
                    oCht.Location(XlChartLocation.xlLocationAsObject, oWSheet1.Name);
                    //设置绘图 区域的宽度和高度
                    oWorkBook.ActiveChart.ChartArea.Width = newCount * 80;
                    oWorkBook.ActiveChart.ChartArea.Height = 400;
                    oWorkBook.ActiveChart.ChartArea.Top = 50;
                    oWorkBook.ActiveChart.ChartArea.Left = 50;
                    oWorkBook.ActiveChart.PlotArea.Width = newCount * 80 - 100;
                    oWorkBook.ActiveChart.PlotArea.Height = 390;
                    oWorkBook.ActiveChart.PlotArea.Top = 50;
                    oWorkBook.ActiveChart.PlotArea.Left = 50;
                    index = index + newCount;

                    if (i == chartCount - 2 && ctlBusyTimeCount % 950 != 0)
                    {
                        newCount = ctlBusyTimeCount % 950;
                        if (newCount < 2)
                        {
                            return;
                        }
                    }
                }
            }
            catch (EvleliaDeviceConnException e)
            {
                Lgr.Error(string.Format(LocalResource.LocalMessageManager.Instance.GetMessage(e.ErrorCode), e.Reason));
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.绘制车载AP空口利用率表失败);
            }
            catch (EvleliaException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.绘制车载AP空口利用率表失败);
            }
        }

        //绘制信道利用率统计表
        public void MakeChartChannelUtilization(Microsoft.Office.Interop.Excel._Workbook oWorkBook)
        {
            try
            {
                // The table is built only when more than one value is above the threshold.
                // Consecutive entries in _ctlBusyCountList with the same AP name and value share a
                // column, whose time is the sum of their durations.
                if (_ctlBusyCountList.Count > 1)
                {
                    oWorkBook.Sheets.Add(Missing.Value, Missing.Value, 1, Missing.Value);
                    _Worksheet oWSheet = oWorkBook.ActiveSheet;
                    oWSheet.Name = "信道利用率统计表";
                    //2.首行合并居中
                    oWSheet.Cells[1, 1] = "信道利用率统计表";
                    oWSheet.get_Range("A1", "A1").Font.Bold = true;
                    oWSheet.get_Range("A1", "A1").VerticalAlignment = XlVAlign.xlVAlignCenter;
                    oWSheet.Cells[2, 1] = "AP Name";
                    oWSheet.Cells[3, 1] = "Reason Code";
                    oWSheet.Cells[4, 1] = "CtlBusy";
                    oWSheet.Cells[5, 1] = "Time";
                    Range oR = oWSheet.get_Range("A1", "A1");
                    oR.EntireColumn.AutoFit();

                    int preAddcount = 0;
                    int sufAddcount = 0;
                    int rowCount = 2;
                    int tempTime = 0;
                    // Each pass writes entry i into the current column and adds its duration. The
                    // column advances when entry i+1 has a different AP or value. Example: indices
                    // 2, 5 and 6 with names A, A and B. Pass 0 writes A with duration[2]. Pass 1
                    // rewrites the same column with A, adds duration[5], then moves on because B
                    // differs.
                    for (int i = 0; i < _ctlBusyCountList.Count - 1; i++)
                    {
                        preAddcount = int.Parse(_ctlBusyCountList[i].ToString());
                        sufAddcount = int.Parse(_ctlBusyCountList[i + 1].ToString());
                        // Later entries of the same run overwrite name, reason and value with
                        // their own, and the time cell with the larger sum.
                        oWSheet.Cells[2, rowCount] = _ctlBusyApNameList[preAddcount].ToString();
                        oWSheet.Cells[3, rowCount] = _ctlBusyReasonList[preAddcount].ToString();
                        oWSheet.Cells[4, rowCount] = _ctlBusyValueList[preAddcount].ToString();
                        tempTime = tempTime + int.Parse(_ctlBusySustainedTimeList[preAddcount].ToString());
                        oWSheet.Cells[5, rowCount] = tempTime.ToString();
                        if (_ctlBusyApNameList[preAddcount].ToString() != _ctlBusyApNameList[sufAddcount].ToString() || _ctlBusyValueList[preAddcount].ToString() != _ctlBusyValueList[sufAddcount].ToString())
                        {
                            rowCount++;
                            tempTime = 0;
                        }
                    }
                    // The loop never writes the last listed entry, so it is handled here. If it
                    // differs from the one before, it gets its own column with its own duration;
                    // otherwise its duration is added to the open column. In the example, B goes
                    // to the third column with duration[6].
                    int timePreAddcount = int.Parse(_ctlBusyCountList[_ctlBusyCountList.Count - 2].ToString());
                    int timeSufAddcount = int.Parse(_ctlBusyCountList[_ctlBusyCountList.Count - 1].ToString());
                    if (_ctlBusyApNameList[timePreAddcount].ToString() != _ctlBusyApNameList[timeSufAddcount].ToString() || _ctlBusyValueList[timePreAddcount].ToString() != _ctlBusyValueList[timeSufAddcount].ToString())
                    {
                        oWSheet.Cells[2, rowCount] = _ctlBusyApNameList[timeSufAddcount].ToString();
                        oWSheet.Cells[3, rowCount] = _ctlBusyReasonList[timeSufAddcount].ToString();
                        oWSheet.Cells[4, rowCount] = _ctlBusyValueList[timeSufAddcount].ToString();
                        oWSheet.Cells[5, rowCount] = _ctlBusySustainedTimeList[timeSufAddcount].ToString();
                    }
                    else
                    {
                        tempTime = tempTime + int.Parse(_ctlBusySustainedTimeList[timeSufAddcount].ToString());
                        oWSheet.Cells[5, rowCount] = tempTime.ToString();
                    }
                    // The border spans the label column and the data columns up to rowCount; in
                    // the example, A to C.
                    oR = oWSheet.get_Range("A2", "A5").get_Resize(4, rowCount);
                    oR.Borders.Weight = XlBorderWeight.xlThin;
                }
            }
            catch (EvleliaDeviceConnException e)
            {
                Lgr.Error(string.Format(LocalResource.LocalMessageManager.Instance.GetMessage(e.ErrorCode), e.Reason));
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.绘制信道利用率统计表失败);
            }
            catch (EvleliaException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.绘制信道利用率统计表失败);
            }
        }

        //绘制车载MR软硬件丢包趋势表
        public void MakeChartMRLost(Microsoft.Office.Interop.Excel._Workbook oWorkBook)
        {
            try
            {
                // Chunks over the per-interval TxTimeout increases. Each column is one switch
                // interval labelled "start-end" from two consecutive switch times, with the Err
                // increase in row 3 and the Cnt increase in row 4.
                int txTimeoutTimeCount = _txTimeoutCntList.Count;
                int chartCount = txTimeoutTimeCount / 950;
                int newCount = 0;
                if (chartCount == 0)
                {
                    newCount = txTimeoutTimeCount;
                }
                else
                {
                    newCount = 950;
                }
                if (txTimeoutTimeCount % 950 != 0)
                {
                    chartCount++;
                }

                int index = 0;
                for (int i = 0; i < chartCount; i++)
                {
                    //1.sheet界面
                    //2.添加sheet
                    oWorkBook.Sheets.Add(Missing.Value, Missing.Value, 1, Missing.Value);
                    _Worksheet oWSheet = oWorkBook.ActiveSheet;
                    oWSheet.Name = "车载MR软硬件丢包趋势表" + (i + 1).ToString();
                    oWSheet.Cells[1, 1] = "车载MR软硬件丢包趋势表";
                    oWSheet.get_Range("A1", "A1").Font.Bold = true;
                    oWSheet.get_Range("A1", "A1").VerticalAlignment = XlVAlign.xlVAlignCenter;
                    oWSheet.Cells[2, 1] = "Time";
                    oWSheet.Cells[3, 1] = "软件队列丢包数量";
                    oWSheet.Cells[4, 1] = "硬件队列丢包数量";
                    Range oR = oWSheet.get_Range("A1", "A1");
                    oR.EntireColumn.AutoFit();
                    //5.显示数据
                    Regex DateTimeReg1 = new Regex(@"(?:\d+/\d+/\d+ )(\d+:\d+:\d+)"); //获取时分秒
                    MatchCollection TimeAndReasonMasCollection = null;
                    ArrayList timeList = new ArrayList();

                    // Reads newCount + 1 switch times so that every interval has both ends. The
                    // interval lists are one shorter than _timeChangeList, so the extra time
                    // always exists.
                    for (int j = 0; j < newCount + 1; j++)
                    {
                        TimeAndReasonMasCollection = DateTimeReg1.Matches(_timeChangeList[j + index].ToString());
                        timeList.Add(TimeAndReasonMasCollection[0].Groups[1].ToString());
                    }

                    for (int j = 0; j < newCount; j++)
                    {
                        oWSheet.Cells[2, j + 2] = timeList[j].ToString() + "-" + timeList[j + 1].ToString();
                        // Row 3 takes the Err increase and row 4 the Cnt increase; the two series
                        // below are named after the row labels in that order.
                        oWSheet.Cells[3, j + 2] = int.Parse(_txTimeoutErrList[j + index].ToString());
                        oWSheet.Cells[4, j + 2] = int.Parse(_txTimeoutCntList[j + index].ToString());
                    }

                    oR = oWSheet.get_Range("B2", "B2").get_Resize(1, newCount);
                    oR.Interior.ColorIndex = 36;
                    oR.EntireColumn.AutoFit();
                    oR = oWSheet.get_Range("A2", "A4").get_Resize(3, newCount + 1);
                    oR.Borders.Weight = XlBorderWeight.xlThin;

                    // The chart is drawn only when there is more than one interval in total; the
                    // table is written either way.
                    if (_txTimeoutCntList.Count > 1)
                    {
                        //6.根据统计表绘制丢包趋势图
                        _Chart oCht = (_Chart)oWorkBook.Charts.Add(Missing.Value, Missing.Value, 1, Missing.Value);
                        oWorkBook.ActiveChart.ChartType = XlChartType.xlLine;
                        // Rows 3 and 4 become series 1 and 2.
                        oR = oWSheet.get_Range("B3", "B4").get_Resize(2, newCount); //B3为规定的数据源起始位置，.get_Resize(2, newCount)为规定尺寸大小
                        oCht.ChartWizard(oR, XlChartType.xlLine, Missing.Value, XlRowCol.xlRows, 0, 0, true, "车载MR软硬件丢包趋势图", "", "", Missing.Value);
                        oCht.Legend.Position = XlLegendPosition.xlLegendPositionTop;
                        Series orgSeries = (Series)oCht.SeriesCollection(1);
                        orgSeries.Name = "软件队列丢包数量";
                        orgSeries.HasDataLabels = true;
                        for (int j = 0; j < newCount; j++)
                        {
                            Microsoft.Office.Interop.Excel.Point p = (Point)orgSeries.Points(j + 1);
                            // Each label shows the AP switched to at the start of the interval.
                            p.DataLabel.Text = _timeChangeNextAPNameList[j + index].ToString();   //找到该值
                            p.DataLabel.Position = XlDataLabelPosition.xlLabelPositionAbove;
                        }
                        orgSeries = (Series)oCht.SeriesCollection(2);
                        orgSeries.Name = "硬件队列丢包数量";
                        orgSeries.HasDataLabels = true;
                        for (int j = 0; j < newCount; j++)
                        {
                            Microsoft.Office.Interop.Excel.Point p = (Point)orgSeries.Points(j + 1);
                            p.MarkerSize = 6;
                            p.DataLabel.Text = _timeChangeNextAPNameList[j + index].ToString();   //找到该值
                            p.DataLabel.Position = XlDataLabelPosition.xlLabelPositionAbove;
                        }

                        orgSeries.XValues = oWSheet.get_Range("B2", "B2").get_Resize(Missing.Value, newCount);//折线上的显示值

                        //新增一个sheet表
                        oWorkBook.Sheets.Add(Missing.Value, Missing.Value, 1, Missing.Value);
                        _Worksheet oWSheet1 = oWorkBook.ActiveSheet;
                        oWSheet1.Name = "车载MR软硬件丢包趋势图" + (i + 1).ToString();
                        oCht.Location(XlChartLocation.xlLocationAsObject, oWSheet1.Name);
                        //设置绘图 区域的宽度和高度
                        oWorkBook.ActiveChart.ChartArea.Width = newCount * 80;
                        oWorkBook.ActiveChart.ChartArea.Height = 400;
                        oWorkBook.ActiveChart.ChartArea.Top = 50;
                        oWorkBook.ActiveChart.ChartArea.Left = 50;
                        oWorkBook.ActiveChart.PlotArea.Width = newCount * 80 - 100;
                        oWorkBook.ActiveChart.PlotArea.Height = 390;
                        oWorkBook.ActiveChart.PlotArea.Top = 50;
                        oWorkBook.ActiveChart.PlotArea.Left = 50;
                    }

                    // index advances whether or not a chart was drawn.
                    index = index + newCount;

                    if (i == chartCount - 2 && txTimeoutTimeCount % 950 != 0)
                    {
                        newCount = txTimeoutTimeCount % 950;
                        if (newCount < 2)
                        {
                            return;
                        }
                    }
                }
            }
            catch (EvleliaDeviceConnException e)
            {
                Lgr.Error(string.Format(LocalResource.LocalMessageManager.Instance.GetMessage(e.ErrorCode), e.Reason));
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.绘制车载MR软硬件丢包趋势表失败);
            }
            catch (EvleliaException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.绘制车载MR软硬件丢包趋势表失败);
            }
        }

        //绘制软硬件丢包统计表
        public void MakeChartCntAndErrLost(Microsoft.Office.Interop.Excel._Workbook oWorkBook)
        {
            try
            {
                // Lists only the intervals where either counter rose, labelled with the AP
                // switched to at the interval's start. A "-" column stands in when none did, so
                // the bordered block always has at least one data column.
                oWorkBook.Sheets.Add(Missing.Value, Missing.Value, 1, Missing.Value);
                _Worksheet oWSheet = oWorkBook.ActiveSheet;
                oWSheet.Name = "软硬件丢包统计表";
                oWSheet.Cells[1, 1] = "软硬件丢包统计表";
                oWSheet.get_Range("A1", "A1").Font.Bold = true;
                oWSheet.get_Range("A1", "A1").VerticalAlignment = XlVAlign.xlVAlignCenter;
                oWSheet.Cells[2, 1] = "AP Name";
                oWSheet.Cells[3, 1] = "TxTimeoutErr";
                oWSheet.Cells[4, 1] = "TxTimeoutCnt";
                Range oR = oWSheet.get_Range("A1", "A1");
                oR.EntireColumn.AutoFit();

                int rowCount = 2;
                for (int i = 0; i < _txTimeoutCntList.Count; i++)
                {
                    // An interval is listed when either increase is positive; zero or negative
                    // differences are left out.
                    if (int.Parse(_txTimeoutErrList[i].ToString()) > 0 || int.Parse(_txTimeoutCntList[i].ToString()) > 0)
                    {
                        oWSheet.Cells[2, rowCount] = _timeChangeNextAPNameList[i].ToString();
                        oWSheet.Cells[3, rowCount] = _txTimeoutErrList[i].ToString();
                        oWSheet.Cells[4, rowCount] = _txTimeoutCntList[i].ToString();
                        rowCount++;
                    }
                }

                // rowCount is the next free column; it is still 2 only if no interval was listed.
                if (rowCount == 2)
                {
                    oWSheet.Cells[2, rowCount] = "-";
                    oWSheet.Cells[3, rowCount] = "-";
                    oWSheet.Cells[4, rowCount] = "-";
                    rowCount++;
                }
                oR = oWSheet.get_Range("A2", "A4").get_Resize(3, rowCount - 1);
                oR.Borders.Weight = XlBorderWeight.xlThin;
            }
            catch (EvleliaDeviceConnException e)
            {
                Lgr.Error(string.Format(LocalResource.LocalMessageManager.Instance.GetMessage(e.ErrorCode), e.Reason));
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.绘制软硬件丢包统计表失败);
            }
            catch (EvleliaException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.绘制软硬件丢包统计表失败);
            }
        }

        /// <summary>
        /// 初始化变量空间
        /// </summary>
		public void Initialize()
        {
            // Must run before any other method, because it creates every list and the dictionary
            // that the parsers only append to. Calling it again replaces them with new empty ones
            // and resets the paths and texts.
            _gatherDate = "";
            _gatherDatePath = "";

            //采集信息文件Path
            _fileOfTimeChange = "";
            _fileOfMESH = "";
            _fileOfCtlBusy = "";
            _fileOfTxTimeout = "";
            _fileOfLinkHoldTime = "";
            _fileOfFping = "";

            //采集有效信息内容
            _textOfTimeChange = "";
            _textOfMESH = "";
            _textOfCtlBusy = "";
            _textOfTxTimeout = "";
            _textOfLinkHoldTime = "";
            _textOfFping = "";

            _fileOfAC = "";
            _textOfAC = "";

            //初始化AP名称与MAC对应字典
            _ApNameDic = new Dictionary<string, string>();

            //定义存放切换时间信息ArrayList类型
            _timeChangeList = new ArrayList();
            //定义存放切换前信号强度信息ArrayList类型
            _preRSSIList = new ArrayList();
            //定义存放切换后信号强度信息ArrayList类型
            _nextRSSIList = new ArrayList();
            //定义存放切换原因统计数值ArrayList类型
            _switchReasonList = new ArrayList();
            //定义存放切换原因信息list类型
            _SwitchReasonProportionList = new ArrayList();

            //定义存放Fping时间列表ArrayList类型
            _timeFpingAllList = new ArrayList();
            //定义存放Fping丢包情况ArrayList类型
            _timeFpingLoseList = new ArrayList();

            //定义存放Fping相关信息ArrayList类型
            _lostReceivedList = new ArrayList();

            //定义存放切换后值统计ArrayList类型
            _timeChangeNextAPNameList = new ArrayList();
            //定义存放切换前设备名统计ArrayList类型
            _timeChangePreAPNameList = new ArrayList();

            //定义存放信道拥塞相关信息ArrayList类型
            _ctlBusyAllTimeList = new ArrayList();
            _ctlBusyArrayCountList = new ArrayList();
            _ctlBusyValueList = new ArrayList();
            _ctlBusyTimeList = new ArrayList();
            _ctlBusyAverageValueList = new ArrayList();
            _ctlBusyApNameList = new ArrayList();
            _ctlBusyReasonList = new ArrayList();
            _ctlBusyCountList = new ArrayList();
            _ctlBusySustainedTimeList = new ArrayList();

            //定义存放射频统计信息ArrayList类型
            _txTimeoutCntList = new ArrayList();
            _txTimeoutErrList = new ArrayList();

            //定义存放链路信号相关信息ArrayList类型
            _MESHTimeList = new ArrayList();
            _MESHValueList = new ArrayList();
            _MESHMacList = new ArrayList();
            _MESHAPNameList = new ArrayList();

            //定义存放主链路弱信号相关信息ArrayList类型
            _MESRWeakSignalCountList = new ArrayList();
            _MESRWeakSignalValueList = new ArrayList();
            _MESHWeakSignalReasonList = new ArrayList();
            _MESHWeakSignalApNameList = new ArrayList();
            _MESHWeakSignalTimeList = new ArrayList();
        }

        //数据清理
        public void ClearDataSpace()
        {
            // Empties every list and the dictionary and clears both state flags, but keeps the
            // paths, texts and _gatherDate. The parsers only append, so this or Initialize is
            // needed between runs; otherwise new results would follow the old ones.
            IsAnalysis = false;
            IsMakeChart = false;

            //清理AP名称与MAC对应字典
            _ApNameDic.Clear();

            //清理存放切换时间信息列表
            _timeChangeList.Clear();
            //清理存放切换前信号强度信息列表
            _preRSSIList.Clear();
            //清理存放切换后信号强度信息列表
            _nextRSSIList.Clear();
            //清理存放切换原因统计数值列表
            _switchReasonList.Clear();
            //清理存放切换原因信息list类型
            _SwitchReasonProportionList.Clear();

            //清理存放Fping时间信息的ArrayList类型
            _timeFpingAllList.Clear();
            //清理存放Fping丢包情况的ArrayList类型
            _timeFpingLoseList.Clear();

            //清理存放Fping相关信息的ArrayList类型
            _lostReceivedList.Clear();

            //清理存放切换后值统计ArrayList类型
            _timeChangeNextAPNameList.Clear();
            //清理存放切换前设备名统计列表
            _timeChangePreAPNameList.Clear();

            //清理存放信道拥塞相关信息列表
            _ctlBusyAllTimeList.Clear();
            _ctlBusyArrayCountList.Clear();
            _ctlBusyValueList.Clear();
            _ctlBusyTimeList.Clear();
            _ctlBusyAverageValueList.Clear();
            _ctlBusyApNameList.Clear();
            _ctlBusyReasonList.Clear();
            _ctlBusyCountList.Clear();
            _ctlBusySustainedTimeList.Clear();

            //清理存放射频统计信息列表
            _txTimeoutCntList.Clear();
            _txTimeoutErrList.Clear();

            //清理存放链路信号信息列表
            _MESHTimeList.Clear();
            _MESHValueList.Clear();
            _MESHMacList.Clear();
            _MESHAPNameList.Clear();

            //清理存放主链路弱信号相关信息列表
            _MESRWeakSignalCountList.Clear();
            _MESRWeakSignalValueList.Clear();
            _MESHWeakSignalReasonList.Clear();
            _MESHWeakSignalApNameList.Clear();
            _MESHWeakSignalTimeList.Clear();
        }

        //设置采集文件夹路径
        public void SetGatherFilePath(string DatePath)
        {
            // _gatherDatePath is also used by MakeChart to place the report.
            _gatherDatePath = DatePath;
            // Each path joins the folder and a fixed file name with a backslash.
            _fileOfTimeChange = DatePath + "\\日志信息.txt";
            _fileOfMESH = DatePath + "\\主链路信号信息.txt";
            _fileOfCtlBusy = DatePath + "\\信道拥塞率.txt";
            _fileOfTxTimeout = DatePath + "\\射频统计信息.txt";
            _fileOfLinkHoldTime = DatePath + "\\配置信息.txt";
            _fileOfFping = DatePath + "\\Fping.txt";
            _fileOfAC = DatePath + "\\displayWlanApAllAddress.txt";

            //文件夹中必须存在指定的文件
            if (!(File.Exists(_fileOfTimeChange) && File.Exists(_fileOfMESH) && File.Exists(_fileOfCtlBusy)
                && File.Exists(_fileOfTxTimeout) && File.Exists(_fileOfLinkHoldTime)
                && File.Exists(_fileOfFping) && File.Exists(_fileOfAC)))
            {
                // The error is logged here and then raised with the missing-file code; which file
                // is absent is not recorded.
                Lgr.Error("采集信息文件夹中缺少相关文件!");
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.关联文件不存在);
            }
        }

        //从采集文件中获取有效值
        public void GetTextOfGather()
        {
            //从采集文件中获取有效值
            try
            {
                //切换信息
                StreamReader srOfTimeChange = new StreamReader(_fileOfTimeChange);
                // Each file is read whole with StreamReader, which decodes UTF-8 by default and
                // honours a byte order mark. ReadToEnd returns an empty string, not null, for an
                // empty file, so empty input is rejected later by the parsers' IsMatch checks.
                _textOfTimeChange = srOfTimeChange.ReadToEnd();
                // The reader is closed before the file-specific code is raised.
                if (_textOfTimeChange == null)
                {
                    srOfTimeChange.Close();
                    EvleliaExceptionThrowHelper.Throw((int)InternalErrors.日志信息文件数据不能识别);
                }
                srOfTimeChange.Close();
                //链路信息
                StreamReader srOfMESH = new StreamReader(_fileOfMESH);
                _textOfMESH = srOfMESH.ReadToEnd();
                if (_textOfMESH == null)
                {
                    srOfMESH.Close();
                    EvleliaExceptionThrowHelper.Throw((int)InternalErrors.主链路信号信息文件数据不能识别);
                }
                srOfMESH.Close();
                //信道拥塞信息
                StreamReader srOfCtlBusy = new StreamReader(_fileOfCtlBusy);
                _textOfCtlBusy = srOfCtlBusy.ReadToEnd();
                if (_textOfCtlBusy == null)
                {
                    srOfCtlBusy.Close();
                    EvleliaExceptionThrowHelper.Throw((int)InternalErrors.信道拥塞率文件数据不能识别);
                }
                srOfCtlBusy.Close();
                //射频统计信息
                StreamReader srOfTxTimeout = new StreamReader(_fileOfTxTimeout);
                _textOfTxTimeout = srOfTxTimeout.ReadToEnd();
                if (_textOfTxTimeout == null)
                {
                    srOfTxTimeout.Close();
                    EvleliaExceptionThrowHelper.Throw((int)InternalErrors.射频统计信息文件不能识别);
                }
                srOfTxTimeout.Close();
                //配置文件信息
                StreamReader srLinkHoldTime = new StreamReader(_fileOfLinkHoldTime);
                _textOfLinkHoldTime = srLinkHoldTime.ReadToEnd();
                if (_textOfLinkHoldTime == null)
                {
                    srLinkHoldTime.Close();
                    EvleliaExceptionThrowHelper.Throw((int)InternalErrors.配置信息文件不能识别);
                }
                srLinkHoldTime.Close();

                //Fping包信息
                StreamReader srOfFping = new StreamReader(_fileOfFping);
                _textOfFping = srOfFping.ReadToEnd();
                if (_textOfFping == null)
                {
                    srOfFping.Close();
                    EvleliaExceptionThrowHelper.Throw((int)InternalErrors.Fping文件数据不能被识别);
                }
                srOfFping.Close();

                //ap设备MAC
                StreamReader srOfAC = new StreamReader(_fileOfAC);
                _textOfAC = srOfAC.ReadToEnd();
                if (_textOfAC == null)
                {
                    srOfAC.Close();
                    EvleliaExceptionThrowHelper.Throw((int)InternalErrors.AP设备信息文件数据不能被识别);
                }
                srOfAC.Close();
            }
            catch (EvleliaDeviceConnException e)
            {
                Lgr.Error(string.Format(LocalResource.LocalMessageManager.Instance.GetMessage(e.ErrorCode), e.Reason));
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.获取采集信息失败);
            }
            catch (EvleliaException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.获取采集信息失败);
            }
        }

        /// <summary>
        /// 根据采集文件分析记录的功能 
        /// </summary>
        public void Analysis()
        {
            //从采集文件中获取我们需要的有用信息
            try
            {
                // Cleared so GetAnalysisState reads false while the run is in progress; it is set
                // to true at the end and in every catch block.
                IsAnalysis = false;
                // The order below is required. Names need the AP dictionary, fping dates need
                // _gatherDate from the switch list, and the per-interval statistics need the
                // switch times. The channel-busy and weak-signal steps read lists filled earlier
                // in this sequence.
                GetTextOfGather();

                //获取所有AP设备MAC及设备名称列表
                GetApNameList();
                //获取日志信息
                GetTimeChangeList();
                //获取切换前的信号强度统计表
                GetPreRSSIList();
                //获取切换后的信号强度统计表
                GetNextRSSIList();
                //获取切换原因统计表
                GetSwitchReasonList();
                //获取切换原因比例统计表
                GetSwitchReasonProportionList();
                //获取Fping所有的数据包包含丢包和不丢包的数据列表
                GetTimeFpingAllList();
                // The fping stamps must start no later than the first switch and end no earlier
                // than the last; otherwise GetLostReceivedList could not place every switch on an
                // fping line. This check runs before the loss flags are parsed.
                if (TimeCompare(_timeFpingAllList[0].ToString(), _timeChangeList[0].ToString()) > 0
                    ||
                    TimeCompare(_timeFpingAllList[_timeFpingAllList.Count - 1].ToString(), _timeChangeList[_timeChangeList.Count - 1].ToString()) < 0)
                {
                    Lgr.Error("Fping包的时间没有涵盖日志信息的时间!");
                    EvleliaExceptionThrowHelper.Throw((int)InternalErrors.获得Fping时间列表失败);
                }
                //获取Fping发射丢包时间列表
                GetTimeFpingLoseList();
                //获取Fping统计信息
                GetLostReceivedList();
                //获取切换时间对后面设备名称统计表
                GetTimeChangeNextAPNameList();
                //获取切换时间对前面设备名称统计表
                GetTimeChangePreAPNameList();

                //获取信道拥塞值对应的时间列表
                GetCtlBusyAllTimeList();
                //获取信道拥塞值列表
                GetCtlBusyValueList();
                //获取信道拥塞值对应的时间列表
                GetCtlBusyTimeList();
                //获取信道拥塞值对应的平均值列表
                GetCtlBusyAverageValueList();
                //获取信道拥塞时间列表时间对应设备名称统计表
                GetCtlBusyApNameList();
                //获取信道拥塞时间列表时间对应接入原因统计表
                GetCtlBusyReasonList();
                //获取信道拥塞时间对应的索引列表
                GetCtlBusyCountList();
                //获取信道拥塞时间持续时间
                GetCtlBusySustainedTimeList();

                //获取射频统计发送超时次数列表
                GetTxTimeoutCntList();
                //获取射频统计Drop丢包情况
                GetTxTimeoutErrList();

                //获取主链路时间列表
                GetMESHTimeList();
                //获取主链路值
                GetMESHValueList();
                //获取主链路Mac列表
                GetMESHMacList();
                //获取主链路AP名称统计表
                GetMESHAPNameList();
                //获取主链路弱信号统计索引列表
                GetMESRWeakSignalCountList();
                //获取主链路弱信号统计值列表
                GetMESRWeakSignalValueList();
                //获取主链路弱信号统计接入原因列表
                GetMESHWeakSignalReasonList();
                //获取主链路弱信号统计弱信号AP名称统计表
                GetMESHWeakSignalApNameList();
                //获取主链路弱信号统计弱信号时间列表
                GetMESHWeakSignalTimeList();

                // Reached only when every step has returned normally.
                IsAnalysis = true;
            }
            catch (EvleliaDeviceConnException e)
            {
                IsAnalysis = true;
                Lgr.Error(string.Format(LocalResource.LocalMessageManager.Instance.GetMessage(e.ErrorCode), e.Reason));
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.分析采集信息文件失败);
            }
            catch (EvleliaException e)
            {
                // An EvleliaException from any step keeps its own code; the flag is still set to
                // mark the run as finished.
                IsAnalysis = true;
                throw e;
            }
            catch (Exception e)
            {
                IsAnalysis = true;
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.分析采集信息文件失败);
            }
        }

        /// <summary>
        /// 根据采集文件绘制图形
        /// </summary>
        public void MakeChart()
        {
            // Excel and the workbook are created before the try so that the catch blocks can close
            // both on failure.
            IsMakeChart = false;
            Application oXL = new Application();
            // The Excel window stays hidden while the sheets are built.
            oXL.Visible = false;
            // Missing.Value asks Excel for its default new workbook.
            _Workbook oWorkBook = oXL.Workbooks.Add(Missing.Value);

            try
            {
                //将报告放在采集目录外
                Regex RegReport = new Regex(@"(.*)(?:采集信息)");
                // The report folder is the part of the collection path before a fixed marker, plus
                // a fixed suffix, so it sits beside the collection tree. A path without the marker
                // makes Matches[0] throw, and the run fails with the chart error code.
                MatchCollection MatchProduct = RegReport.Matches(_gatherDatePath);
                string storePathString = MatchProduct[0].Groups[1].ToString() + "报告";
                if (!Directory.Exists(storePathString))
                {
                    Directory.CreateDirectory(storePathString);
                }

                // The file name is the current local time; InvariantInfo keeps the digits and
                // separators the same under any culture.
                string dateString = System.DateTime.Now.ToString("yyyy-MM-dd HH时mm分ss秒",DateTimeFormatInfo.InvariantInfo);
                string storePathFileString = storePathString + "\\" + dateString + ".xlsx";

                // A run within the same second would reuse the name, so an existing file with that
                // name is deleted first.
                if(File.Exists(storePathFileString))
                {
                    File.Delete(storePathFileString);
                }
                //各类型报表统计
                MakeChartFpingLost(oWorkBook);
                // Every builder adds sheets to the same workbook and reads the lists filled by
                // Analysis, so Analysis must have completed first.
                MakeChartSwitchReasonList(oWorkBook);
                MakeChartReasonListByTime(oWorkBook);
                MakeChartPreNextRSSI(oWorkBook);
                MakeChartMESHRSSI(oWorkBook);
                MakeChartMESRWeakSignal(oWorkBook);
                MakeChartFreePortUtilizationRate(oWorkBook);
                MakeChartChannelUtilization(oWorkBook);
                MakeChartMRLost(oWorkBook);
                MakeChartCntAndErrLost(oWorkBook);

                //保存到采集目录外
                oWorkBook.Saved = true;
                // Saved = true marks the workbook as clean; SaveAs then writes it to the report
                // path, with default options apart from the access mode.
                oWorkBook.SaveAs(storePathFileString,      //定义文件路径和名称
                    Missing.Value,
                    Missing.Value,
                    Missing.Value,
                    Missing.Value,
                    Missing.Value,
                    XlSaveAsAccessMode.xlNoChange,
                    Missing.Value,
                    Missing.Value,
                    Missing.Value,
                    Missing.Value,
                    Missing.Value);

                // The workbook is closed and Excel quits before the copy, so the copy reads the
                // saved file.
                oWorkBook.Close(Missing.Value, Missing.Value, Missing.Value);
                oXL.Quit();

                // The copy goes under tempData in the process's current directory, in a folder
                // named after the same time stamp.
                string tempPath = System.IO.Directory.GetCurrentDirectory() + "\\tempData\\" + "轨道交通导出报告" + "\\" + dateString;
                if (!Directory.Exists(tempPath))
                {
                    Directory.CreateDirectory(tempPath);
                }
                string tempFile = tempPath + "\\" + dateString + ".xlsx";
                // true lets File.Copy overwrite an existing copy.
                File.Copy(storePathFileString, tempFile,true);

                try
                {
                    // Opens the copy's folder through the shell on a separate thread. A failure
                    // there is only logged and does not fail the report.
                    ThreadStart oTStart = new ThreadStart(delegate { System.Diagnostics.Process.Start(tempPath); });
                    Thread oThread = new Thread(oTStart);
                    oThread.Start();
                    // Pauses the calling thread for one second after starting the folder thread.
                    Thread.Sleep(1000);
                }
                catch (Exception e)
                {
                    Lgr.Error(e);
                }

                IsMakeChart = true;
            }
            catch (EvleliaDeviceConnException e)
            {
                //报错不弹出EXCEL
                IsMakeChart = true;
                // On any failure the workbook is closed without saving and Excel is told to quit;
                // the error is then reported as in the other methods.
                oWorkBook.Saved = false;
                oWorkBook.Close(Missing.Value, Missing.Value, Missing.Value);
                oXL.Quit();
                Lgr.Error(string.Format(LocalResource.LocalMessageManager.Instance.GetMessage(e.ErrorCode), e.Reason));
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.绘制采集信息图表失败);
            }
            catch (EvleliaException e)
            {
                //报错不弹出EXCEL
                IsMakeChart = true;
                oWorkBook.Saved = false;
                oWorkBook.Close(Missing.Value, Missing.Value, Missing.Value);
                oXL.Quit();
                throw e;
            }
            catch (Exception e)
            {
                //报错不弹出EXCEL
                IsMakeChart = true;
                oWorkBook.Saved = false;
                oWorkBook.Close(Missing.Value, Missing.Value, Missing.Value);
                oXL.Quit();
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw((int)InternalErrors.绘制采集信息图表失败);
            }
        }

        //获得分析状态
        public bool GetAnalysisState()
        {
            // True once Analysis has finished, whether it succeeded or failed; false while it
            // runs, after ClearDataSpace, and before the first run.
            return IsAnalysis;
        }

        //获得绘图状态
        public bool GetMakeChartState()
        {
            // Same meaning for MakeChart: true once it has finished, even after a failure.
            return IsMakeChart;
        }


    }
}
