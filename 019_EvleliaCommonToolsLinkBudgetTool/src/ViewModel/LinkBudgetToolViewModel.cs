/*
 * Backs the budget screen. The constructor composes the notification, registry and usage-record
 * services through MEF, loads the splitter catalogue from an embedded XML resource, and writes one
 * usage record on a separate thread. Text boxes bind to string properties, and lost-focus commands
 * set those to "0" when the helper rejects them. Each row in LightSplitterList shares the
 * catalogue and copies its chosen entry's typical value and error range. The calculate command
 * validates every field with ValidationAllData, turns distances and parsed typical values into one
 * loss figure, and writes loss, margin and two verdict strings. Append, delete and reset keep the
 * calculate-enabled flag tied to whether any rows exist.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Xml;
using System.Xml.Serialization;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Evlelia.Common.ServicesExport.Interface;
using log4net;
using System.Threading;
using Evlelia.CommonTools.LinkBudgetTool.Model;
using Evlelia.CommonTools.LinkBudgetTool.Utils;
using Evlelia.Common.Utils;
using Evlelia.CommonTools.LinkBudgetTool.View;
using Evlelia.CommonTools.Service.Interface;
using Helper = Evlelia.CommonTools.LinkBudgetTool.Utils.Helper;

namespace Evlelia.CommonTools.LinkBudgetTool.ViewModel
{
    /// <summary>
    /// This class contains properties that a View can data bind to.
    /// <para>
    /// Use the <strong>mvvminpc</strong> snippet to add bindable properties to this ViewModel.
    /// </para>
    /// <para>
    /// You can also use Blend to data bind with the tool's support.
    /// </para>
    /// <para>
    /// See http://www.galasoft.ch/mvvm/getstarted
    /// </para>
    /// </summary>
    public class LinkBudgetToolViewModel : ViewModelBase
    {
        #region Fields
        /// <summary>
        /// Backing flag for IsCalculateLinkLossEnbaled. Append and delete set it true while rows
        /// exist, and delete and reset set it false when the list is empty.
        /// </summary>
        private bool _isCalculateLinkLossEnbaled;
        /// <summary>
        /// One logger for the class. Every command's catch block writes here, so failures surface
        /// only in the log, not in the UI.
        /// </summary>
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(LinkBudgetToolViewModel));

        /// <summary>
        /// MEF sets this and the private imports below only during ComposeParts in the constructor.
        /// Until then they are null.
        /// </summary>
        [Import(typeof(INotifyService))]
        public INotifyService _notifyService { get; set; }

        /// <summary>
        /// MEF also fills non-public import properties, so this and the next two are set even
        /// though they are private.
        /// </summary>
        [Import(typeof(IToolRecordService))]
        private IToolRecordService _toolRecordService { get; set; }

        [Import(typeof(IRegistryService))]
        private IRegistryService _registryService { get; set; }

        [Import(typeof(IUserRecordService))]
        private IUserRecordService _userRecordService { get; set; }
        #endregion

        #region 命令

        /// <summary>
        /// Each command field stays null until its property getter first runs. After that the same
        /// RelayCommand instance is returned on every later read.
        /// </summary>
        private RelayCommand _showLightSplitterCommand;
        private RelayCommand _showOtherParamsCommand;
        private RelayCommand _linkBudgetLostFocusCommand;
        private RelayCommand<LightSplitterItem> _distanceLostFocusCommand;
        private RelayCommand _appendSplitterCommand;
        private RelayCommand<LightSplitterItem> _deleteSplitterCommand;
        private RelayCommand<LightSplitterItem> _splitterSelectionChangedCommand;
        private RelayCommand _calculateLinkLossCommand;
        private RelayCommand _sesetParameterCommand;

        #endregion

        #region 属性

        /// <summary>
        /// Both inputs are held as text so the view can bind raw entries. They start at "0" and are
        /// parsed to decimal only during validation and calculation.
        /// </summary>
        private string _totalLinkBudget = "0";
        private string _firstSplitterDistence = "0";
        /// <summary>
        /// The rows the user has added. Each row's Header is its 1-based position, and append and
        /// delete keep it that way.
        /// </summary>
        private ObservableCollection<LightSplitterItem> _lightSplitterList = new ObservableCollection<LightSplitterItem>();
        /// <summary>
        /// The catalogue of splitter types. Every row shares this same instance as its
        /// LightSplitters list.
        /// </summary>
        private ObservableCollection<SplitterLossData> _lightSplitterSource = new ObservableCollection<SplitterLossData>();

        /// <summary>
        /// The four result strings stay empty until a calculation runs. Reset empties them again.
        /// </summary>
        private string _systemMargin = string.Empty;
        private string _linkLossValue = string.Empty;
        private string _isLossOverProof = string.Empty;
        private string _linkConfigVerdict = string.Empty;

        #endregion

        #region 构造函数

        /// <summary>
        /// Composition has to come first: the catalogue load and the usage-record thread both
        /// depend on the services it imports.
        /// </summary>
        public LinkBudgetToolViewModel()
        {
            // MEF 组合加载
            var catalog = new AggregateCatalog();
            // Both catalogues scan the application's base directory, each limited to one assembly
            // file name. The imports are resolved only from those two assemblies.
            catalog.Catalogs.Add(new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory, "Evlelia.Common.dll"));
            catalog.Catalogs.Add(new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory, "Evlelia.CommonTools.dll"));
            var container = new CompositionContainer(catalog);
            // ComposeParts fills every [Import] property on this instance. If a required export
            // cannot be found, it throws out of the constructor.
            container.ComposeParts(this);

            // Loaded once per view model. If loading fails, this gets an empty collection, which
            // AppendSplitterCommand then cannot index.
            LightSplitterSource = GetLightSplitters();

            // The usage record is written off the UI thread, so building the view model does not
            // wait for the registry lookups or the record call.
            var startThread = new Thread(UserDataRecordThread);
            startThread.Start();
        }

        #endregion

        #region 方法

        /// <summary>
        /// Deserializes the embedded splitter table into an ObservableCollection. Any failure is
        /// logged and an empty collection is returned, including a missing resource that yields a
        /// null stream and makes XmlReader.Create throw.
        /// </summary>
        private ObservableCollection<SplitterLossData> GetLightSplitters()
        {
            var list = new ObservableCollection<SplitterLossData>();
            try
            {
                var currentAss = Assembly.GetExecutingAssembly();
                // The resource name must match the embedded file's namespace path exactly. A
                // mismatch makes GetManifestResourceStream return null, and the catch block
                // handles it.
                using (var reader = XmlReader.Create(currentAss.GetManifestResourceStream("Evlelia.CommonTools.LinkBudgetTool.Resources.Document.SplitterLossData.xml")))
                {
                    // The serializer is built from the collection's own type, so the XML root must
                    // describe a list of SplitterLossData.
                    var serializer = new XmlSerializer(list.GetType());
                    list = (ObservableCollection<SplitterLossData>)serializer.Deserialize(reader);
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
            }
            return list;
        }

        /// <summary>
        /// 判断当前输入是否0到10000之间，小数最多允许输入3位
        /// </summary>
        /// <param name="number"></param>
        /// <returns>true - 符合; false - 不符合</returns>
        private bool IsConformingRange(string number)
        {
            // 默认填写不符合要求
            bool isConforming = false;
            // Non-numeric text makes decimal.Parse throw a FormatException. The catch logs it and
            // the method returns false, so bad text counts as out of range rather than crashing.
            // Parsing follows the current culture.
            try
            {
                // 范围必须在 0 到 10000
                if (decimal.Parse(number) >= 0 && decimal.Parse(number) <= new decimal(10000))
                {
                    // 判断小数位数
                    if (number.Contains('.'))
                    {
                        // 如果小数位数最后一个点之后只有三位或更少数字，则判定填写符合要求。如果还有位数，则填写不符合要求
                        if (number.Length - number.IndexOf('.') - 1 <= 3)
                        {
                            // The count is the number of characters after the first '.'. Example:
                            // "12.345" has length 6 and the dot at index 2, so 6-2-1=3 and it
                            // passes. "12.3456" gives 4 and fails.
                            isConforming = true;
                        }
                    }
                    else
                    {
                        // A value with no dot, such as "10000", passes once it is within range.
                        // "-1" and "10000.5" fail the range check above.
                        isConforming = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
            return isConforming;
        }

        /// <summary>
        /// 验证填写的所有数据是否有不符合要求的数据
        /// </summary>
        /// <returns>true 全部符合要求，false 填写的数据有不符合要求数据</returns>
        private bool ValidationAllData()
        {
            // 默认填写不符合要求
            bool isConforming = false;

            // 如果总链路预算填写不符合要求
            if (!IsConformingRange(TotalLinkBudget))
            {
                // 返回填写数据不符合要求
                return isConforming;
            }

            // 如果第一个链路段的距离填写不符合要求
            if (!IsConformingRange(FirstSplitterDistence))
            {
                // 返回填写数据不符合要求
                return isConforming;
            }

            // 分路距离填写不符合要求数据
            foreach (var item in LightSplitterList)
            {
                // The check stops at the first bad row. With no rows, only the budget and
                // first-distance fields are checked.
                if (!IsConformingRange(item.Distance))
                {
                    // 返回填写数据不符合要求
                    return isConforming;
                }
            }
            // 如果当前方法未返回，断定所有填写数据全部符合要求，返回值为true
            return isConforming = true;
        }

        /// <summary>
        /// 重置链路损耗验证情况
        /// </summary>
        private void ResetConfigVerdict()
        {
            // Only the output strings are cleared here. The inputs and rows are reset separately
            // in ResetParameterCommand.
            SystemMargin = string.Empty;
            LinkLossValue = string.Empty;
            IsLossOverProof = string.Empty;
            LinkConfigVerdict = string.Empty;
        }

        /// <summary>
        /// Clearing the list removes every row. The calculate flag has to be turned off by the
        /// caller, as ResetParameterCommand does.
        /// </summary>
        private void ClearLightSplitter()
        {
            LightSplitterList.Clear();
        }

        /// <summary>
        /// 记录用户使用情况
        /// </summary>
        private void UserDataRecordThread()
        {
            // Runs on the thread started in the constructor. The account lookups below swallow
            // their own registry errors, and failures in the record or tool-ID calls are logged.
            try
            {
                _userRecordService.RecordUserData(
                    "tool_data",         // 工具使用事件
                    GetAccountName(),                           // 使用人姓名
                    GetAccountType(),                           // 使用人权限组
                    _toolRecordService.GetToolID("PON链路预算工具"), // 工具ID
                    "null",                                     // 事件值
                    Helper.GetBiaoGanVersion()                  // 版本信息
                    );
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
            }
        }

        /// <summary>
        /// 获取当前工具使用人的权限
        /// </summary>
        /// <returns></returns>
        private string GetAccountType()
        {
            // Starts at "0" so a registry failure still returns a value.
            var accountType = "0";
            try
            {
                // The service may return anything, including null. Only "0", "1" or "2" is kept,
                // and every other result falls back to "0".
                accountType = _registryService.GetKeyValue(Constants.RegisterPath, Constants.AccountTypeKey);
                if (accountType != "0" && accountType != "1" && accountType != "2")
                {
                    accountType = "0";
                }
            }
            catch (Exception)
            {
            }

            return accountType;
        }

        /// <summary>
        /// 获取当前工具使用人的姓名
        /// </summary>
        /// <returns></returns>
        private string GetAccountName()
        {
            // If the lookup throws, the empty string is returned. Otherwise whatever the registry
            // service returns is passed on unchanged.
            var accountName = "";
            try
            {
                accountName = _registryService.GetKeyValue(Constants.RegisterPath, Constants.AccountNameKey);
            }
            catch (Exception)
            {
            }

            return accountName;
        }
        #endregion

        #region 访问器

        public RelayCommand ShowLightSplitterCommand
        {
            get
            {
                // Built lazily. Each run creates a fresh popup view and initializes its view model
                // with the view and a title before handing it to the notification service.
                return _showLightSplitterCommand
                    ?? (_showLightSplitterCommand = new RelayCommand(
                    () =>
                    {
                        try
                        {
                            ShowSplitterInfoView showSplitterInfoView = new ShowSplitterInfoView();
                            ShowSplitterInfoViewModel showSplitterInfoViewModel = showSplitterInfoView.DataContext as ShowSplitterInfoViewModel;
                            // If the view's DataContext is not a ShowSplitterInfoViewModel, the
                            // as-cast yields null. This call then throws, and the catch logs it
                            // without showing the popup.
                            showSplitterInfoViewModel.InitParam(showSplitterInfoView, "分光器信息展示");
                            _notifyService.ShowPopup(showSplitterInfoView);
                        }
                        catch (Exception ex)
                        {
                            Lgr.Error(ex.Message);
                        }
                    })); ;
            }
        }

        public RelayCommand ShowOtherParamsCommand
        {
            get
            {
                // Same pattern as ShowLightSplitterCommand, using the other-rules popup view and
                // its view model.
                return _showOtherParamsCommand
                    ?? (_showOtherParamsCommand = new RelayCommand(
                    () =>
                    {
                        try
                        {
                            ShowOtherInfoView showOtherInfoView = new ShowOtherInfoView();
                            ShowOtherInfoViewModel showOtherInfoViewModel = showOtherInfoView.DataContext as ShowOtherInfoViewModel;
                            showOtherInfoViewModel.InitParam(showOtherInfoView, "其他规则展示");
                            _notifyService.ShowPopup(showOtherInfoView);
                        }
                        catch (Exception ex)
                        {
                            Lgr.Error(ex.Message);
                        }
                    })); ;
            }
        }


        /// <summary>
        /// 离开总链路预算和第一个链路段距离文本框
        /// </summary>
        public RelayCommand LinkBudgetLostFocusCommand
        {
            get
            {
                // Runs when focus leaves either top text box. Each field is checked separately, so
                // a bad budget does not block the distance check.
                return _linkBudgetLostFocusCommand
                    ?? (_linkBudgetLostFocusCommand = new RelayCommand(
                    () =>
                    {
                        try
                        {
                            #region 校验总链路预算文本框

                            // 获取总链路预算输入的值
                            var totalLink = TotalLinkBudget;
                            // 如果填写数据不符合预料
                            var isTotalLinkConforming = Helper.IsInputDoubleNumbers(totalLink);
                            // Rejected text is replaced with "0" rather than kept. Calculation
                            // still validates again through ValidationAllData, regardless of this
                            // check.
                            if (!isTotalLinkConforming)
                            {
                                // 数据重置为 0
                                TotalLinkBudget = "0";
                            }
                            #endregion

                            #region 校验第一个链路段距离文本框

                            // 获取填写列表的值
                            var distence = FirstSplitterDistence;
                            //如果填写数据不符合预料
                            var isDistanceConforming = Helper.IsInputDoubleNumbers(distence);
                            //改正该文本内容
                            if (!isDistanceConforming)
                            {
                                // Same rule as the budget field: anything the helper rejects
                                // becomes "0".
                                FirstSplitterDistence = "0";
                            }

                            #endregion

                        }
                        catch (Exception ex)
                        {
                            Lgr.Error(ex.Message);
                        }
                    }));
            }
        }


        /// <summary>
        /// 离开链路段距离文本框
        /// </summary>
        public RelayCommand<LightSplitterItem> DistanceLostFocusCommand
        {
            get
            {
                // Receives the row whose distance box lost focus. A null parameter throws on
                // p.Distance and is only logged.
                return _distanceLostFocusCommand
                    ?? (_distanceLostFocusCommand = new RelayCommand<LightSplitterItem>(
                    p =>
                    {
                        try
                        {
                            // 校验参数
                            if (!Helper.IsInputDoubleNumbers(p.Distance))
                            {
                                p.Distance = "0";
                            }
                        }
                        catch (Exception ex)
                        {
                            Lgr.Error(ex.Message);
                        }
                    }));
            }
        }

        /// <summary>
        /// 增加分光器
        /// </summary>
        public RelayCommand AppendSplitterCommand
        {
            get
            {
                // Each new row defaults to distance "0" and the first catalogue entry, and shares
                // the catalogue instance.
                return _appendSplitterCommand
                    ?? (_appendSplitterCommand = new RelayCommand(
                    () =>
                    {
                        try
                        {
                            // The object initializer runs before Add. So Header = Count + 1 gives
                            // the new row's 1-based position, for example 3 when two rows exist.
                            // An empty catalogue makes LightSplitterSource[0] throw before Add,
                            // and no row is added.
                            LightSplitterList.Add(new LightSplitterItem()
                            {
                                Distance = "0",
                                LightSplitters = LightSplitterSource,
                                SelectedIndex = 0,
                                TypicalValue = LightSplitterSource[0].TypicalValue,
                                ErrorRange = LightSplitterSource[0].ErrorRange,
                                Header = LightSplitterList.Count + 1
                            });

                            //当集合中数据大于0时，开始执行计算功能
                            if (LightSplitterList.Count > 0)
                            {
                                // Turns calculation on as soon as at least one row exists.
                                IsCalculateLinkLossEnbaled = true;
                            }
                        }
                        catch (Exception ex)
                        {
                            Lgr.Error(ex.Message);
                        }
                    }));
            }
        }

        /// <summary>
        /// 删除分光器
        /// </summary>
        public RelayCommand<LightSplitterItem> DeleteSplitterCommand
        {
            get
            {
                // Removes the given row, then closes the gap in the Header numbering so the
                // headers stay 1-based and consecutive.
                return _deleteSplitterCommand
                    ?? (_deleteSplitterCommand = new RelayCommand<LightSplitterItem>(
                    p =>
                    {
                        try
                        {
                            LightSplitterList.Remove(p);

                            // 重新生成当前删除的后续段位Header
                            foreach (var item in LightSplitterList)
                            {
                                // The removed row's Header is still readable after Remove, so it
                                // serves as the cut point. Example: headers 1, 2, 3 with 2 deleted
                                // leaves 1 and 2, the old 3 having moved down.
                                if (item.Header > p.Header)
                                {
                                    item.Header -= 1;
                                }
                            }
                            // Calculation stays enabled only while rows remain.
                            if (LightSplitterList.Count > 0)
                            {
                                IsCalculateLinkLossEnbaled = true;
                            }
                            else
                            {
                                IsCalculateLinkLossEnbaled = false;
                            }
                        }
                        catch (Exception ex)
                        {
                            Lgr.Error(ex.Message);
                        }
                    }));
            }
        }

        /// <summary>
        /// 选中类型发生更改
        /// </summary>
        public RelayCommand<LightSplitterItem> SplitterSelectionChangedCommand
        {
            get
            {
                // Copies the newly selected catalogue entry's values onto the row, so the row's
                // TypicalValue and ErrorRange follow its combo-box choice.
                return _splitterSelectionChangedCommand
                    ?? (_splitterSelectionChangedCommand = new RelayCommand<LightSplitterItem>(
                    p =>
                    {
                        try
                        {
                            // An index outside the row's catalogue list throws here, and the catch
                            // leaves the row's previous values in place.
                            var item = p.LightSplitters[p.SelectedIndex];
                            p.TypicalValue = item.TypicalValue;
                            p.ErrorRange = item.ErrorRange;
                        }
                        catch (Exception ex)
                        {
                            Lgr.Error(ex.Message);
                        }
                    }));
            }
        }

        /// <summary>
        /// 计算链路损耗
        /// </summary>
        public RelayCommand CalculateLinkLossCommand
        {
            get
            {
                // Validates first, then computes. Every branch writes LinkLossValue, SystemMargin,
                // IsLossOverProof and LinkConfigVerdict, so no result from an earlier run is left
                // mixed in.
                return _calculateLinkLossCommand
                    ?? (_calculateLinkLossCommand = new RelayCommand(
                    () =>
                    {
                        try
                        {
                            // 校验所有输入的值是否符合预期（包括医长列表中的数据）
                            if (!ValidationAllData())
                            {
                                // On failure the user sees one message for all fields, and the
                                // calculation stops before any result is changed.
                                _notifyService.ShowInfo("填写数字不符合要求！数字取值范围(0到10000之间，小数最多允许输入3位)", "错误");
                                return;
                            }

                            // 以下运行表示符合要求（一次性全部判断，即可增加运行速度，又节约编码）
                            decimal totalLengthOfFiber = 0;
                            // Only the rows' distances and losses are summed here. The first
                            // segment's distance is added separately in the formula below.
                            decimal totalLossOfSplitter = 0;
                            decimal systemLinkLoss = 0; //系统链路损耗计算

                            // Example: rows with distances "3" and "5", and typical values whose
                            // number parts are 4 and 6.5, give a distance sum of 8 and a loss sum
                            // of 10.5.
                            foreach (var item in LightSplitterList)
                            {
                                totalLengthOfFiber += decimal.Parse(item.Distance);
                                // The last two characters of TypicalValue are dropped before
                                // parsing, so the value must be a number followed by exactly two
                                // trailing characters. A value shorter than two characters, or a
                                // non-numeric remainder, throws and is logged.
                                totalLossOfSplitter += decimal.Parse(item.TypicalValue.Substring(0, item.TypicalValue.Length - 2));
                            }

                            //系统链路损耗
                            systemLinkLoss = (totalLengthOfFiber + decimal.Parse(FirstSplitterDistence)) * 0.425m + totalLossOfSplitter + 0.2m;
                            // Loss = (row distances + first distance) × 0.425 + row losses + 0.2.
                            // Continuing the example with first distance "2": (8 + 2) × 0.425 +
                            // 10.5 + 0.2 = 14.95.
                            LinkLossValue = systemLinkLoss.ToString(); //系统链路损耗

                            // There are three loss bands: below 21, from 21 to 26 inclusive, and
                            // above 26. A loss of exactly 21 or 26 falls in the middle band.
                            if (systemLinkLoss < 21)
                            {
                                // The margin is budget minus loss, and it is shown only when
                                // positive. Example: budget 20 and loss 14.95 give 5.05. A budget
                                // at or below the loss gives "0".
                                if ((decimal.Parse(TotalLinkBudget) - systemLinkLoss) > 0)
                                {
                                    SystemMargin = (decimal.Parse(TotalLinkBudget) - systemLinkLoss).ToString();  //系统余量

                                    // SystemMargin is stored as text and parsed back for the
                                    // thresholds: below 1 fails, from 1 up to but not including 3
                                    // is basic, and 3 or more passes. With budget 16 and loss
                                    // 14.95, the margin 1.05 lands in the basic case.
                                    if (decimal.Parse(SystemMargin) < 1)
                                    {
                                        IsLossOverProof = "光路损耗正常！";
                                        LinkConfigVerdict = "无法满足需求。系统余量低于限定最低值。";
                                    }
                                    else if (decimal.Parse(SystemMargin) < 3)
                                    {
                                        IsLossOverProof = "光路损耗正常！";
                                        LinkConfigVerdict = "基本满足需求。系统余量低于限定典型值。";
                                    }
                                    else
                                    {
                                        IsLossOverProof = "光路损耗正常！";
                                        LinkConfigVerdict = "满足需求。";
                                    }
                                }
                                else
                                {
                                    SystemMargin = "0";
                                    IsLossOverProof = "光路损耗正常！";
                                    LinkConfigVerdict = "无法满足需求。";
                                }
                            }
                            else if (systemLinkLoss <= 26)
                            {
                                // The middle band uses the same margin thresholds as the first.
                                // The loss message is always the warning one, and even a margin of
                                // 3 or more only reaches the basic verdict.
                                if ((decimal.Parse(TotalLinkBudget) - systemLinkLoss) > 0)
                                {
                                    SystemMargin = (decimal.Parse(TotalLinkBudget) - systemLinkLoss).ToString();  //系统余量
                                    if (decimal.Parse(SystemMargin) < 1)
                                    {
                                        IsLossOverProof = "告警，光路损耗偏高！";
                                        LinkConfigVerdict = "无法满足需求。系统余量低于要求最低值。";
                                    }
                                    else if (decimal.Parse(SystemMargin) < 3)
                                    {
                                        IsLossOverProof = "告警，光路损耗偏高！";
                                        LinkConfigVerdict = "基本满足需求。系统余量低于限定典型值。";
                                    }
                                    else
                                    {
                                        IsLossOverProof = "告警，光路损耗偏高！";
                                        LinkConfigVerdict = "基本满足需求。";
                                    }
                                }
                                else
                                {
                                    SystemMargin = "0";
                                    IsLossOverProof = "告警，光路损耗偏高！";
                                    LinkConfigVerdict = "无法满足需求。系统余量低于最低要求值。";
                                }
                            }
                            else
                            {
                                // Above 26 the loss is reported as exceeding the limit and the
                                // configuration always fails, whatever the margin. The margin is
                                // still shown when positive.
                                if ((decimal.Parse(TotalLinkBudget) - systemLinkLoss) > 0)
                                {
                                    SystemMargin = (decimal.Parse(TotalLinkBudget) - systemLinkLoss).ToString();  //系统余量
                                }
                                else
                                {
                                    SystemMargin = "0";
                                }
                                IsLossOverProof = "光路损耗超标！";
                                LinkConfigVerdict = "无法满足需求。";
                            }
                        }
                        catch (Exception ex)
                        {
                            Lgr.Error(ex.Message);
                        }
                    }));
            }
        }

        /// <summary>
        /// 重置参数
        /// </summary>
        public RelayCommand ResetParameterCommand
        {
            get
            {
                // Nothing changes unless the user confirms. Then the inputs go back to "0", the
                // rows and results are cleared, and calculation is disabled, because no rows
                // remain.
                return _sesetParameterCommand
                    ?? (_sesetParameterCommand = new RelayCommand(
                    () =>
                    {
                        try
                        {
                            // 弹窗提示用户是否确认重置
                            if (_notifyService.ShowConfirm("是否重置所有相关参数？", "请确认"))
                            {
                                // 更改总链路预算为默认值
                                TotalLinkBudget = "0";
                                // 更改第一个链路段距离为0
                                FirstSplitterDistence = "0";
                                // 清空添加的分光器
                                ClearLightSplitter();
                                // 重置链路损耗验证情况
                                ResetConfigVerdict();
                                // 重置链路损耗计算按钮可用性设置为入
                                IsCalculateLinkLossEnbaled = false;
                            }
                        }
                        catch (Exception ex)
                        {
                            Lgr.Error(ex.Message);
                        }
                    }));
            }
        }

        #endregion

        #region 属性访问器

        /// <summary>
        /// 总链路预算
        /// </summary>
        public string TotalLinkBudget
        {
            // MVVM Light's Set stores the value and raises PropertyChanged only when the new value
            // differs from the old one. The same applies to every property below.
            get { return _totalLinkBudget; }
            set
            {
                Set(() => TotalLinkBudget, ref _totalLinkBudget, value);
            }
        }

        /// <summary>
        /// 第一个链路段距离
        /// </summary>
        public string FirstSplitterDistence
        {
            get { return _firstSplitterDistence; }
            set
            {
                Set(() => FirstSplitterDistence, ref _firstSplitterDistence, value);
            }
        }

        /// <summary>
        /// 分光器列表
        /// </summary>
        public ObservableCollection<LightSplitterItem> LightSplitterList
        {
            // The setter replaces the whole collection and notifies the view. The commands above
            // instead change the existing instance in place.
            get { return _lightSplitterList; }
            set
            {
                Set(() => LightSplitterList, ref _lightSplitterList, value);
            }
        }

        /// <summary>
        /// 分光器信息集合
        /// </summary>
        public ObservableCollection<SplitterLossData> LightSplitterSource
        {
            // Assigned once in the constructor. Rows added earlier keep a reference to whichever
            // instance was current when they were created.
            get { return _lightSplitterSource; }
            set
            {
                Set(() => LightSplitterSource, ref _lightSplitterSource, value);
            }
        }

        /// <summary>
        /// 系统余量
        /// </summary>
        public string SystemMargin
        {
            // Holds budget minus loss as decimal text, or "0" when the budget does not exceed the
            // loss.
            get
            {
                return _systemMargin;
            }
            set
            {
                Set(() => SystemMargin, ref _systemMargin, value);
            }
        }

        /// <summary>
        /// 系统链路损耗值
        /// </summary>
        public string LinkLossValue
        {
            // Holds the unrounded decimal result of the loss formula, as text.
            get
            {
                return _linkLossValue;
            }
            set
            {
                Set(() => LinkLossValue, ref _linkLossValue, value);
            }
        }

        /// <summary>
        /// 是否过载
        /// </summary>
        public string IsLossOverProof
        {
            // Holds one of three fixed messages, chosen only by the loss band.
            get
            {
                return _isLossOverProof;
            }
            set
            {
                Set(() => IsLossOverProof, ref _isLossOverProof, value);
            }
        }

        /// <summary>
        /// 链路配置判定
        /// </summary>
        public string LinkConfigVerdict
        {
            // Holds the configuration verdict, chosen by both the loss band and the margin.
            get
            {
                return _linkConfigVerdict;
            }
            set
            {
                Set(() => LinkConfigVerdict, ref _linkConfigVerdict, value);
            }
        }

        /// <summary>
        /// 链路损耗按钮是否可用
        /// </summary>
        public bool IsCalculateLinkLossEnbaled
        {
            // Changed only by the append, delete and reset commands, never by calculation itself.
            get { return _isCalculateLinkLossEnbaled; }
            set
            {
                Set(() => IsCalculateLinkLossEnbaled, ref _isCalculateLinkLossEnbaled, value);
            }
        }

        #endregion
    }
}
