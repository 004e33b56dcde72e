/*
 * Computes power draw, heat, weight and a validity verdict for one chassis model, and builds the
 * editable grid rows that feed those figures. SelectChangedParam stores the chosen model name,
 * loads that model's modules from an embedded XML resource into four groups (fans, main control,
 * fabric, interface) and recalculates. DynamicCreateControl then adds grid rows through
 * LoadControlTemplate, whose handlers write chosen quantities and totals back into the shared
 * group items and call SetPowerConfigResult again. SetPowerConfigResult sums every item, applies
 * the supply type and the model's rules, and publishes string properties for binding.
 * DynamicCreateControl must run after a model is chosen, because it creates the lookup
 * dictionaries that interface rows use.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using PowerConsumptionCalculateTool.Model;
using Evlelia.CommonTools.PowerConsumptionCalculateTool.Utils;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml;
using Evlelia.CommonTools.PowerConsumptionCalculateTool.Model;

namespace Evlelia.CommonTools.PowerConsumptionCalculateTool.ViewModel
{
    /// <summary>
    /// This class contains properties that the main View can data bind to.
    /// <para>
    /// Use the <strong>mvvminpc</strong> snippet to add bindable properties to this ViewModel.
    /// </para>
    /// <para>
    /// You can also use Blend to data bind with the tool's support.
    /// </para>
    /// <para>
    /// See http://www.galasoft.ch/mvvm
    /// </para>
    /// </summary>
    public class S12500XAFViewModel : ViewModelBase
    {

        #region Properties
        /// <summary>
        /// When a grid is held here, CheckedCommand sizes Width from its actual width; while it is
        /// null that resize step is skipped and Width keeps its last value.
        /// </summary>
        private DataGrid _dg { get; set; }
        /// <summary>
        /// 保存当前选择的设备
        /// </summary>
        private string _currentDevice;

        /// <summary>
        /// 创建一个字典，保存模块左索引和右索引，【右索引指示列表添加项key-value位置】
        /// </summary>
        private Dictionary<string, int> iDicIndex;

        /// <summary>
        /// 用来保存iDicIndex字典key对应的列表索引【左索引指示列表添加项key的位置】
        /// </summary>
        private Dictionary<string, int> iDicNumber;

        /// <summary>
        /// 模块类型右下拉框选择项
        /// </summary>
        private int _moudleNameSelectedIndex;
        /// <summary>
        /// 模块类型右下拉框选择项
        /// </summary>
        public int MoudleNameSelectedIndex
        {
            get { return _moudleNameSelectedIndex; }
            set
            {
                // MVVM Light's Set stores the value and raises PropertyChanged for the named
                // property only when the value differs from the current one. The name string must
                // match the property name exactly or bindings won't refresh. Every setter below
                // follows this pattern.
                Set("MoudleNameSelectedIndex", ref _moudleNameSelectedIndex, value);
            }
        }
        /// <summary>
        ///电源品牌类型的选择项
        /// </summary>
        private int _powerSelectedIndex = 0;
        /// <summary>
        ///电源品牌类型的选择项
        /// </summary>
        public int PowerSelectedIndex
        {
            get { return _powerSelectedIndex; }
            set
            {
                // Read by SetPowerConfigResult only in the second supply case: a value of 1 gives
                // 3000 per effective module, and any other value gives 2400. Changing it does not
                // recalculate by itself; some command or handler must call SetPowerConfigResult
                // afterwards.
                Set("PowerSelectedIndex", ref _powerSelectedIndex, value);
            }
        }

        private int _selectedIndex = 0;
        /// <summary>
        /// 左下拉框选择项
        /// </summary>
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                // Chooses the supply case in SetPowerConfigResult and which host weight is
                // written. Cases 0 and 1 fill the AC weights and case 2 fills the DC weights, and
                // each case uses its own loss divisors. A value outside 0 to 2 leaves both losses
                // at 0 and keeps the previous capacity and total weights. SelectionChangedCommand
                // recalculates after a change.
                Set("SelectedIndex", ref _selectedIndex, value);
            }
        }

        private double _width = 850;

        public double Width
        {
            get { return _width; }
            // Starts at 850. CheckedCommand replaces it with the held grid's actual width less 20
            // whenever a row is expanded.
            set { Set("Width", ref _width, value); }
        }
        /// <summary>
        /// Holds the text of whichever text box last raised TextChangedCommand or GotFocusCommand,
        /// and LostFocusCommand reads it as the new quantity. One field serves every row, so a
        /// box's focus or text event must arrive before its own lost-focus event for the right text
        /// to be used.
        /// </summary>
        private string tbx_Text = "";

        /// <summary>
        /// 电源模块组的总数
        /// </summary>
        private string _totalPowerModuleCount;
        /// <summary>
        /// 电源模块组的总数
        /// </summary>
        public string TotalPowerModuleCount
        {
            get { return _totalPowerModuleCount; }
            set
            {
                // Kept as text for binding. SetPowerConfigResult parses it with Convert.ToInt32
                // for the module limits and the weights: null counts as 0, while non-numeric text
                // throws into that method's catch. TextBox_LostFocusCommand therefore rewrites
                // rejected input to "0" before it recalculates.
                Set("TotalPowerModuleCount", ref _totalPowerModuleCount, value);
            }
        }

        /// <summary>
        /// 电源模块冗余总数
        /// </summary>
        private string _powerModuleRedundancyCount = "1";
        /// <summary>
        /// 电源模块冗余总数
        /// </summary>
        public string PowerModuleRedundancyCount
        {
            get { return _powerModuleRedundancyCount; }
            set
            {
                // Starts at "1", the smallest value the model checks accept. It must also stay
                // below TotalPowerModuleCount, otherwise the conclusion reports a redundancy error
                // before any board check runs.
                Set("PowerModuleRedundancyCount", ref _powerModuleRedundancyCount, value);
            }
        }
        /// <summary>
        /// 有效电源模块数
        /// </summary>
        private string _effectiveModuleCount;
        /// <summary>
        /// 有效电源模块数
        /// </summary>
        public string EffectiveModuleCount
        {
            get { return _effectiveModuleCount; }
            set
            {
                // Set by TextBox_LostFocusCommand to total minus redundancy, floored at 0; for
                // example 4 total and 1 redundant give "3". SetPowerConfigResult multiplies it by
                // the per-module output of the chosen supply case. Until that command has run the
                // value is null, which Convert.ToInt32 reads as 0, so the capacity is 0.
                Set("EffectiveModuleCount", ref _effectiveModuleCount, value);
            }
        }
        /// <summary>
        /// 有效输出功率
        /// </summary>
        private string _effectiveOutputPowerText;
        /// <summary>
        /// 有效输出功率
        /// </summary>
        public string EffectiveOutputPowerText
        {
            get { return _effectiveOutputPowerText; }
            set
            {
                // This is the capacity C that the power verdict compares against. It equals
                // effective modules times 1200, 2400 or 3000, depending on SelectedIndex and
                // PowerSelectedIndex; for example 3 × 2400 gives "7200".
                Set("EffectiveOutputPowerText", ref _effectiveOutputPowerText, value);
            }
        }
        /// <summary>
        /// 模块典型值总功率
        /// </summary>
        private string _moduleTypicaTotalPowerText;
        /// <summary>
        /// 模块典型值总功率
        /// </summary>
        public string ModuleTypicalTotalPowerText
        {
            get { return _moduleTypicaTotalPowerText; }
            set
            {
                // Plain sum of every item's typical total, before any division by the supply
                // divisors; the typical heat figure is derived from this same sum.
                Set("ModuleTypicalTotalPowerText", ref _moduleTypicaTotalPowerText, value);
            }
        }
        /// <summary>
        /// 模块最大总功耗
        /// </summary>
        private string _maxModuleTotalPowerText;
        /// <summary>
        /// 模块最大总功耗
        /// </summary>
        public string MaxModuleTotalPowerText
        {
            get { return _maxModuleTotalPowerText; }
            set
            {
                // Sum of all items' max totals, minus the max total of the first item in the first
                // group; the subtraction happens at the end of SetPowerConfigResult. The max heat
                // figure uses this reduced value, while the verdict and the loss-inclusive total
                // use the full sum.
                Set("MaxModuleTotalPowerText", ref _maxModuleTotalPowerText, value);
            }
        }
        /// <summary>
        /// 系统最大热功耗
        /// </summary>
        private string _maxSystemHeatText;
        /// <summary>
        /// 系统最大热功耗
        /// </summary>
        public string MaxSystemHeatText
        {
            get { return _maxSystemHeatText; }
            set
            {
                // Equals the reduced max total × 3.4121; for example 1000 gives "3412.1".
                Set("MaxSystemHeatText", ref _maxSystemHeatText, value);
            }
        }
        /// <summary>
        /// 系统典型值总功耗
        /// </summary>
        private string _typicalTotalPowerText;
        /// <summary>
        /// 系统典型值总功耗
        /// </summary>
        public string TypicalTotalPowerText
        {
            get { return _typicalTotalPowerText; }
            set
            {
                // Holds the typical sum divided by the current case's divisors and rounded up. The
                // plain typical sum is in ModuleTypicalTotalPowerText.
                Set("TypicalTotalPowerText", ref _typicalTotalPowerText, value);
            }
        }
        /// <summary>
        /// 系统典型热功耗
        /// </summary>
        private string _typicaHeatPowerText;
        /// <summary>
        /// 系统典型热功耗
        /// </summary>
        public string TypicaHeatPowerText
        {
            get { return _typicaHeatPowerText; }
            set
            {
                // Computed from the plain typical sum times 3.4121, not from the rounded
                // loss-inclusive figure.
                Set("TypicaHeatPowerText", ref _typicaHeatPowerText, value);
            }
        }
        /// <summary>
        /// 系统最大总功耗（计入电源损耗）
        /// </summary>
        private string _maxSystemTotalPowerText;
        /// <summary>
        /// 系统最大总功耗（计入电源损耗）
        /// </summary>
        public string MaxSystemTotalPowerText
        {
            get { return _maxSystemTotalPowerText; }
            set
            {
                // Computed from the full max sum, before the first item is subtracted. It is
                // therefore not simply MaxModuleTotalPowerText divided by the divisors.
                Set("MaxSystemTotalPowerText", ref _maxSystemTotalPowerText, value);
            }
        }
        /// <summary>
        /// 当前系统中的业务板数量
        /// </summary>
        private string _confCountText;
        /// <summary>
        /// 当前系统中的业务板数量
        /// </summary>
        public string ConfCountText
        {
            get { return _confCountText; }
            set
            {
                // Sum of ConfigurationQuantity over all interface items. This is the same count
                // that each model branch compares with its slot limit.
                Set("ConfCountText", ref _confCountText, value);
            }
        }
        /// <summary>
        /// 配置结论
        /// </summary>
        private string _configurationConclusion;
        /// <summary>
        /// 配置结论
        /// </summary>
        public string ConfigurationConclusion
        {
            get { return _configurationConclusion; }
            // Assigned by SetPowerConfigResult only when _currentDevice equals one of the model
            // names it tests. For any other name the previous text stays.
            set { Set("ConfigurationConclusion", ref _configurationConclusion, value); }
        }
        /// <summary>
        /// 交流系统总重量
        /// </summary>
        private string _aCTotalWeight;
        /// <summary>
        /// 交流系统总重量
        /// </summary>
        public string ACTotalWeight
        {
            get { return _aCTotalWeight; }
            // Under supply cases 0 and 1 this is item weights plus ACHostWeight plus ACPowerWeight
            // × module count. Under case 2 it is "0", so only one of the two total weights is
            // non-zero at a time.
            set { Set("ACTotalWeight", ref _aCTotalWeight, value); }
        }
        /// <summary>
        /// 直流系统总重量
        /// </summary>
        private string _dCTotalWeight;

        //*****************电源模块重量*******************//
        /// <summary>
        /// 直流系统总重量
        /// </summary>
        public string DCTotalWeight
        {
            get { return _dCTotalWeight; }
            // Under case 2 this is item weights plus DCHostWeight plus DCPowerWeight × module
            // count. Cases 0 and 1 set it to "0".
            set { Set("DCTotalWeight", ref _dCTotalWeight, value); }
        }
        /// <summary>
        /// 交流电源模块重量
        /// </summary>
        private string _aCPowerWeight;
        /// <summary>
        /// 交流电源模块重量
        /// </summary>
        public string ACPowerWeight
        {
            get { return _aCPowerWeight; }
            // Assigned "1.9" in cases 0 and 1 and "0" in case 2, before the total weight uses it.
            set { Set("ACPowerWeight", ref _aCPowerWeight, value); }
        }
        /// <summary>
        /// Starts at "1.88" and is the per-module weight multiplied into DCTotalWeight in case 2.
        /// Unlike ACPowerWeight, SetPowerConfigResult never reassigns it.
        /// </summary>
        private string _dCPowerWeight = "1.88";
        /// <summary>
        /// 直流电源模块重量
        /// </summary>
        public string DCPowerWeight
        {
            get { return _dCPowerWeight; }
            set { Set("DCPowerWeight", ref _dCPowerWeight, value); }
        }
        /// <summary>
        /// 风扇机架+主控板总重量
        /// </summary>
        private string _aCHostWeight;
        /// <summary>
        /// 风扇机架+主控板总重量
        /// </summary>
        public string ACHostWeight
        {
            get { return _aCHostWeight; }
            set { Set("ACHostWeight", ref _aCHostWeight, value); }
        }
        /// <summary>
        /// 风扇机架+主控板总重量
        /// </summary>
        private string _dCHostWeight;
        /// <summary>
        /// 风扇机架+主控板总重量
        /// </summary>
        public string DCHostWeight
        {
            get { return _dCHostWeight; }
            // Filled by the same table as ACHostWeight, for supply cases other than 0 and 1, and
            // read by the DC weight total in the same run.
            set { Set("DCHostWeight", ref _dCHostWeight, value); }
        }

        /// <summary>
        /// 数据源
        /// </summary>
        public ObservableCollection<ModulesProperty> _deviceS12500XFDataList = new ObservableCollection<ModulesProperty>();
        /// <summary>
        /// 数据源
        /// </summary>
        public ObservableCollection<ModulesProperty> DeviceS12500XFDataList
        {
            get { return _deviceS12500XFDataList; }
            // After a successful load this holds four group entries in the order fans, main
            // control, fabric, interface. LoadControlTemplate and DynamicCreateControl address the
            // groups by those positions. GetDeviceData clears and refills the existing collection,
            // while this setter replaces the collection object itself.
            set { Set(() => DeviceS12500XFDataList, ref _deviceS12500XFDataList, value); }
        }

        #endregion

        #region Command

        #region 文本框失去焦点

        private RelayCommand _textBox_LostFocusCommand;
        /// <summary>
        /// 计算有效电源模块数
        /// </summary>
        public RelayCommand TextBox_LostFocusCommand
        {
            get
            {
                // Each command is created on the first get and cached in its field, so every
                // binding receives the same instance; the commands below use the same pattern.
                return _textBox_LostFocusCommand
                    ?? (_textBox_LostFocusCommand = new RelayCommand(
                                          () =>
                                          {
                                              try
                                              {
                                                  // Both counts are checked with
                                                  // Helper.ValidationIsPureNumbers. A value that fails
                                                  // is treated as 0 here and written back as "0", so
                                                  // the Convert.ToInt32 calls in SetPowerConfigResult
                                                  // get parseable text.
                                                  var count = TotalPowerModuleCount;
                                                  bool countflag = Helper.ValidationIsPureNumbers(count);
                                                  var redundancycount = PowerModuleRedundancyCount;
                                                  bool redundancycountflag = Helper.ValidationIsPureNumbers(redundancycount);

                                                  int totalcount = countflag ? Convert.ToInt32(TotalPowerModuleCount) : 0;
                                                  int redundancy = redundancycountflag ? Convert.ToInt32(PowerModuleRedundancyCount) : 0;

                                                  if (countflag == false)
                                                  {
                                                      TotalPowerModuleCount = "0";
                                                  }
                                                  if (redundancycountflag == false)
                                                  {
                                                      PowerModuleRedundancyCount = "0";
                                                  }
                                                  // EffectiveModuleCount changes only when both inputs
                                                  // passed. If either was rejected, it keeps its
                                                  // previous value even though the rejected field now
                                                  // shows "0". For example, 4 and 1 give "3", and 2
                                                  // and 2 give "0" because the total must exceed the
                                                  // redundancy.
                                                  if (countflag == true && redundancycountflag == true)
                                                  {
                                                      if (totalcount > redundancy)
                                                      {
                                                          EffectiveModuleCount = (totalcount - redundancy).ToString();
                                                      }
                                                      else
                                                      {
                                                          EffectiveModuleCount = "0";
                                                      }
                                                  }
                                                  // Recalculates even after rejected input. Any
                                                  // exception thrown in this handler is discarded
                                                  // without being logged.
                                                  SetPowerConfigResult();
                                              }
                                              catch (Exception)
                                              {
                                              }
                                          }));
            }
        }
        
        #endregion

        #region 左下拉框选择改变事件
        private RelayCommand _selectionChangedCommand;

        /// <summary>
        /// 左下拉框选择改变事件
        /// </summary>
        public RelayCommand SelectionChangedCommand
        {
            get
            {
                return _selectionChangedCommand
                    ?? (_selectionChangedCommand = new RelayCommand(
                                          () =>
                                          {
                                              // Runs the full recalculation, so a change of supply
                                              // case updates losses, capacity, weights and the
                                              // conclusion at once.
                                              SetPowerConfigResult();
                                          }));
            }
        }
        #endregion

        #region 设备类型改变事件

        private RelayCommand<ModulesProperty> _checkedCommand;
        /// <summary>
        /// 当listview中存放的是checkbox, 则当checkbox被选中时触发事件
        /// </summary>
        public RelayCommand<ModulesProperty> CheckedCommand
        {
            get
            {
                return _checkedCommand
                    ?? (_checkedCommand = new RelayCommand<ModulesProperty>(
                                          item => 
                                          { 
                                              // Expansion is stored on the item itself. When a
                                              // grid is held, the width follows it; for example an
                                              // actual width of 870 gives Width 850.
                                              item.IsExpand = true;
                                              if (_dg != null)
                                              {
                                                  Width = _dg.ActualWidth - 20;
                                              }
                                          }));
            }
        }
        private RelayCommand<ModulesProperty> _uncheckedCommand;
        public RelayCommand<ModulesProperty> UncheckedCommand
        {
            get
            {
                return _uncheckedCommand
                    ?? (_uncheckedCommand = new RelayCommand<ModulesProperty>(
                                          item => 
                                          { 
                                              // Only collapses the item; Width keeps whatever
                                              // value the last check set.
                                              item.IsExpand = false; 
                                          }));
            }
        }

        private RelayCommand<ModulesProperty> _lostFocusCommand;
        /// <summary>
        /// Textbox失去焦点事件
        /// </summary>
        public RelayCommand<ModulesProperty> LostFocusCommand
        {
            get
            {
                return _lostFocusCommand
                    ?? (_lostFocusCommand = new RelayCommand<ModulesProperty>(
                                          item =>
                                          {
                                              try
                                              {
                                                  // Multiplies the item's per-module max by the
                                                  // quantity captured in tbx_Text; empty text counts
                                                  // as 0. For example, "350" and "2" store max total
                                                  // "700" and quantity "2". Non-numeric text makes
                                                  // Convert.ToInt32 throw before anything is assigned,
                                                  // so the item stays unchanged and the error is
                                                  // logged.
                                                  int modulePower = Convert.ToInt32(item.ModuleMaxmumPower);
                                                  int quantity = 0;
                                                  if (string.IsNullOrEmpty(tbx_Text))
                                                  {
                                                      quantity = 0;
                                                  }
                                                  else
                                                  {
                                                      quantity = Convert.ToInt32(tbx_Text);
                                                  }
                                                  item.ModuleMaxmumTotalPower = (modulePower * quantity).ToString();
                                                  item.ConfigurationQuantity = quantity.ToString();
                                                  // Weight becomes module weight × quantity; for
                                                  // example 12.5 and 2 give "25", which
                                                  // SetPowerConfigResult adds to the weight totals. If
                                                  // this parse fails, the max total and quantity above
                                                  // are already updated but no recalculation runs.
                                                  item.TotalWeight = (Convert.ToDouble(item.ModuleWeight) * quantity).ToString();
                                                  SetPowerConfigResult();
                                              }
                                              catch (Exception ex)
                                              {

                                                  Lgr.Error(ex.ToString());
                                              }
                                          }));
            }
        }
        
        private RelayCommand<TextChangedEventArgs> _textChangedCommand;
        /// <summary>
        /// Textbox中文本改变事件
        /// </summary>
        public RelayCommand<TextChangedEventArgs> TextChangedCommand
        {
            get
            {
                return _textChangedCommand
                    ?? (_textChangedCommand = new RelayCommand<TextChangedEventArgs>(
                                          e =>
                                          {
                                              // Copies the raw text of the box that raised the
                                              // event into the shared tbx_Text. The event's
                                              // original source must be a TextBox; otherwise the
                                              // cast yields null and reading Text throws.
                                              TextBox textBox = e.OriginalSource as TextBox;
                                              tbx_Text = textBox.Text;
                                          }));
            }
        }

        private RelayCommand<RoutedEventArgs> _gotFocusCommand;
        /// <summary>
        /// Textbox得到焦点事件
        /// </summary>
        public RelayCommand<RoutedEventArgs> GotFocusCommand
        {
            get
            {
                return _gotFocusCommand
                    ?? (_gotFocusCommand = new RelayCommand<RoutedEventArgs>(
                                          e =>
                                          {
                                              TextBox textBox = e.OriginalSource as TextBox;
                                              // Capturing on focus means tbx_Text holds the box's
                                              // current text even when the user leaves without
                                              // typing. LostFocusCommand then recomputes using
                                              // that unchanged value.
                                              tbx_Text = textBox.Text;
                                          }));
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// 日志对象
        /// </summary>
        private static readonly log4net.ILog Lgr = log4net.LogManager.GetLogger(typeof(S12500XAFViewModel));
        #region Method
        /// <summary>
        /// 获取各个模块xml的参数赋值，并把数据绑定到_deviceS12500XFDataList[4类模块的数据源]
        /// </summary>
        /// <param name="filename"></param>
        private void GetDeviceData(string filename)
        {
            // The list is cleared first, and the four groups are added only after every XML node
            // has been read. Any failure, such as a missing resource or a missing attribute,
            // therefore leaves the list empty and only logs the exception.
            try
            {
                //清除数据重新赋值
                DeviceS12500XFDataList.Clear();

                //风扇对象设置初始值
                ModulesProperty fengshan = new ModulesProperty();
                // The four group entries carry only a display name and empty figures.
                // SetPowerConfigResult never reads a group's own figures, only the items in its
                // DeviceS12500XFDataList1.
                fengshan.ModuleName = "风扇";
                fengshan.ModuleMaxmumPower = "";
                fengshan.ModuleMaxmumTotalPower = "";
                fengshan.ConfigurationQuantity = "";
                fengshan.ModuleTypicalTotalPower = "";
                fengshan.ModuleTypicalPower = "";

                //主控板对象设置初始值
                ModulesProperty zhukongban = new ModulesProperty();
                zhukongban.ModuleName = "主控板";
                zhukongban.ModuleMaxmumPower = "";
                zhukongban.ModuleMaxmumTotalPower = "";
                zhukongban.ConfigurationQuantity = "";
                zhukongban.ModuleTypicalTotalPower = "";
                zhukongban.ModuleTypicalPower = "";

                //网板对象设置初始值
                ModulesProperty wangban = new ModulesProperty();
                wangban.ModuleName = "网板";
                wangban.ModuleMaxmumPower = "";
                wangban.ModuleMaxmumTotalPower = "";
                wangban.ConfigurationQuantity = "";
                wangban.ModuleTypicalTotalPower = "";
                wangban.ModuleTypicalPower = "";

                //接口板对象设置初始值
                ModulesProperty jiekouban = new ModulesProperty();
                jiekouban.ModuleName = "接口板";
                jiekouban.ModuleMaxmumPower = "";
                jiekouban.ModuleMaxmumTotalPower = "";
                jiekouban.ConfigurationQuantity = "";
                jiekouban.ModuleTypicalTotalPower = "";
                jiekouban.ModuleTypicalPower = "";

                //加载xml文件
                Assembly assm = Assembly.GetExecutingAssembly();
                XmlDocument doc = new XmlDocument();

                // The resource name is the fixed namespace prefix ending in ".Config." followed by
                // the file name; for example "Foo.xml" loads the resource named prefix plus
                // "Foo.xml". If no such embedded resource exists, the stream is null and loading
                // fails into the catch.
                doc.Load(assm.GetManifestResourceStream(string.Format("Evlelia.CommonTools.PowerConsumptionCalculateTool.Config.{0}", filename)));
                string xmlpath = string.Format("DeviceInfo/Device");
                // Selects every Device element directly under the DeviceInfo root. Document order
                // becomes item order inside each group, which matters because SetPowerConfigResult
                // reads the fabric and main control quantities by position.
                XmlNodeList nodeList = doc.SelectNodes(xmlpath);
                foreach (XmlNode node in nodeList)
                {
                    // All seven attributes are required. A Device element missing one makes the
                    // indexer return null, and .Value then throws, which aborts the whole load.
                    string moduleName = node.Attributes["Name"].Value;
                    string moduleType = node.Attributes["DeviceType"].Value;
                    string moduleMaxPower = node.Attributes["MaxPower"].Value;
                    string moduleTypicalPower = node.Attributes["TypicalPower"].Value;
                    string configurationQuantity = node.Attributes["ConfigurationQuantity"].Value;
                    string moduleMaxmumTotalPower = node.Attributes["MaxmumTotalPower"].Value;
                    string moduleTypicalTotalPower = node.Attributes["TypicalTotalPower"].Value;
                    ModulesProperty modulesProperty = new ModulesProperty();
                    modulesProperty.ModuleMaxmumPower = moduleMaxPower;
                    modulesProperty.ModuleMaxmumTotalPower = moduleMaxmumTotalPower;
                    modulesProperty.ModuleTypicalPower = moduleTypicalPower;
                    modulesProperty.ConfigurationQuantity = configurationQuantity;
                    modulesProperty.ModuleTypicalTotalPower = moduleTypicalTotalPower;
                    modulesProperty.ModuleName = moduleName;
                    modulesProperty.ModuleType = moduleType;

                    //模块名字的右下拉框 控件绑定数据源的集合
                    modulesProperty.ModuleNameList.Add(moduleName);
                    // Items are grouped by their DeviceType text, which must match one of the four
                    // group names exactly; an item of any other type is read but discarded.
                    // ModuleType keeps that same text, and it is what SetPowerConfigResult tests
                    // to count interface, fabric and main control items.
                    switch (moduleType)
                    {
                        case "风扇":

                            fengshan.DeviceS12500XFDataList1.Add(modulesProperty);

                            break;

                        case "主控板":

                            zhukongban.DeviceS12500XFDataList1.Add(modulesProperty);

                            break;

                        case "网板":

                            wangban.DeviceS12500XFDataList1.Add(modulesProperty);

                            break;

                        case "接口板":

                            jiekouban.DeviceS12500XFDataList1.Add(modulesProperty);

                            break;

                        default:

                            break;
                    }
                }

                //将获得的数据进行绑定
                DeviceS12500XFDataList.Add(fengshan);
                // Together with the fan group added just above, this order fixes the indexes used
                // elsewhere: 0 fans, 1 main control, 2 fabric and 3 interface.
                // DynamicCreateControl and the interface rows of LoadControlTemplate depend on it.
                DeviceS12500XFDataList.Add(zhukongban);
                DeviceS12500XFDataList.Add(wangban);
                DeviceS12500XFDataList.Add(jiekouban);
            }
            catch (Exception ex)
            {

                Lgr.Error(ex.ToString());
            }
        }
        /// <summary>
        /// 计算各项参数值，绑定到右边数据
        /// </summary>
        public void SetPowerConfigResult()
        {
            // Recomputes everything from the current items and properties in one pass: sums,
            // host weights, supply-case figures, model checks and result strings. It is
            // called after every edit. Any exception, such as a non-integer max total, an empty
            // first group or too few fabric entries for one model, is logged, and outputs not yet
            // assigned keep their previous values.
            try
            {
                #region 变量声明
                //业务板数量
                int ConfCount = 0;
                //系统最大功耗
                int MaxModuleTotalPoser = 0;
                //系统典型功耗
                double TypicalTotalPower = 0;
                //保存网板1数量
                int wangban1Count = 0;
                //保存网板2数量
                int wangban2Count = 0;
                //保存网板3数量
                int wangban3Count = 0;
                //保存主控板1数量
                int zhukongban1Count = 0;
                //保存主控板2数量
                int zhukongban2Count = 0;
                //保存主控板3数量
                int zhukongban3Count = 0;

                //高功率风扇机型的网板数量
                int wangban4Count = 0;
                int wangban5Count = 0;
                int wangban6Count = 0;
                int wangban7Count = 0;
                int wangban8Count = 0;
                int wangban9Count = 0;
                int wangban10Count = 0;
                int wangban11Count = 0;
                //Jericho机型的主控板数量
                int zhukongban4Count = 0;
                int zhukongban5Count = 0;
                int zhukongban6Count = 0;
                int zhukongban7Count = 0;
                // Each item's TotalWeight is added here. LostFocusCommand sets that value to
                // module weight × quantity; items never edited there contribute whatever
                // TotalWeight they already hold.
                double TotalWeights = 0.0;

                #endregion

                #region 遍历数据源，将业务板、最大功耗、典型功耗和重量这些参数值进行相加

                //遍历数据源
                foreach (var item in DeviceS12500XFDataList)
                {
                    // Every item of every group is visited, so the max and typical sums include
                    // fan, main control, fabric and interface items alike. For example, items with
                    // max totals 100, 700 and 2400 give 3200. Max totals are parsed as integers,
                    // so a stored total such as "37.5" throws into the catch.
                    for (int j = 0; j < item.DeviceS12500XFDataList1.Count; j++)
                    {
                        //统计系统最大功耗
                        MaxModuleTotalPoser = MaxModuleTotalPoser + Convert.ToInt32(item.DeviceS12500XFDataList1[j].ModuleMaxmumTotalPower);
                        //统计系统典型功耗
                        TypicalTotalPower = TypicalTotalPower + Convert.ToDouble(item.DeviceS12500XFDataList1[j].ModuleTypicalTotalPower);

                        TotalWeights = TotalWeights + Convert.ToDouble(item.DeviceS12500XFDataList1[j].TotalWeight);

                        // Only interface items count toward ConfCount; for example, two interface
                        // items with quantities 3 and 5 give 8.
                        if (item.DeviceS12500XFDataList1[j].ModuleType == "接口板")
                        {
                            //统计系统的业务板总块数
                            ConfCount = ConfCount + Convert.ToInt32(item.DeviceS12500XFDataList1[j].ConfigurationQuantity);
                        }
                        if (item.DeviceS12500XFDataList1[j].ModuleType == "网板")
                        {
                            // The three fabric counts are positional: they take the quantities of
                            // the first, second and third entries of the fabric group, whatever
                            // their names. They are refreshed each time a fabric item is visited,
                            // always with the same result. A group with only two entries leaves
                            // the third count at 0.
                            wangban1Count = Convert.ToInt32(item.DeviceS12500XFDataList1[0].ConfigurationQuantity);
                            if (item.DeviceS12500XFDataList1.Count > 1)
                            {
                                wangban2Count = Convert.ToInt32(item.DeviceS12500XFDataList1[1].ConfigurationQuantity);
                                if (item.DeviceS12500XFDataList1.Count > 2)
                                {
                                    wangban3Count = Convert.ToInt32(item.DeviceS12500XFDataList1[2].ConfigurationQuantity);
                                }
                            }
                        }
                        if (item.DeviceS12500XFDataList1[j].ModuleType == "主控板")
                        {
                            // Main control counts work the same way, by the positions of the first
                            // three entries in the main control group, independent of which rows
                            // in the grid chose them.
                            zhukongban1Count = Convert.ToInt32(item.DeviceS12500XFDataList1[0].ConfigurationQuantity);
                            if (item.DeviceS12500XFDataList1.Count > 1)
                            {
                                zhukongban2Count = Convert.ToInt32(item.DeviceS12500XFDataList1[1].ConfigurationQuantity);
                                if (item.DeviceS12500XFDataList1.Count > 2)
                                {
                                    zhukongban3Count = Convert.ToInt32(item.DeviceS12500XFDataList1[2].ConfigurationQuantity);
                                }
                            }
                        }

                    }

                }
                #endregion

                #region 重量统计
                // Host weights are written before the weight totals below, which use them. A model
                // not listed leaves both host weights unchanged. Supply cases 0 and 1 fill the AC
                // host weight and zero the DC one.
                if (SelectedIndex == 0 || SelectedIndex == 1)
                {
                    switch (_currentDevice)
                    {
                        case "S12516X-AF (Arad)":
                            ACHostWeight = "86.14";
                            DCHostWeight = "0";
                            break;
                        case "S12512X-AF (Jericho)":
                            ACHostWeight = "86.14";
                            DCHostWeight = "0";
                            break;
                        case "S12516X-AF (Jericho)":
                            ACHostWeight = "86.14";
                            DCHostWeight = "0";
                            break;
                        case "S12504X-AF (Arad)":
                            ACHostWeight = "36.03";
                            DCHostWeight = "0";
                            break;
                        case "S12504X-AF (Jericho)":
                            ACHostWeight = "36.03";
                            DCHostWeight = "0";
                            break;
                        case "S12516X-AF (Jericho)高功率风扇":
                            ACHostWeight = "36.03";
                            DCHostWeight = "0";
                            break;
                        case "S12508X-AF (Arad)":
                            ACHostWeight = "47.4";
                            DCHostWeight = "0";
                            break;
                        case "S12504X-AF (Jericho)高功率风扇":
                            ACHostWeight = "47.04";
                            DCHostWeight = "0";
                            break;
                        case "S12508X-AF (Jericho)":
                            ACHostWeight = "75.44";
                            DCHostWeight = "0";
                            break;
                        default:
                            break;
                    }

                }
                else
                {
                    // Every other supply case, including 2, fills the DC host weight with the same
                    // per-model values and zeroes the AC one.
                    switch (_currentDevice)
                    {
                        case "S12516X-AF (Arad)":
                            DCHostWeight = "86.14";
                            ACHostWeight = "0";
                            break;
                        case "S12512X-AF (Jericho)":
                            DCHostWeight = "86.14";
                            ACHostWeight = "0";
                            break;
                        case "S12516X-AF (Jericho)":
                            DCHostWeight = "86.14";
                            ACHostWeight = "0";
                            break;
                        case "S12504X-AF (Arad)":
                            DCHostWeight = "36.03";
                            ACHostWeight = "0";
                            break;
                        case "S12504X-AF (Jericho)":
                            DCHostWeight = "36.03";
                            ACHostWeight = "0";
                            break;
                        case "S12516X-AF (Jericho)高功率风扇":
                            DCHostWeight = "36.03";
                            ACHostWeight = "0";
                            break;
                        case "S12508X-AF (Arad)":
                            DCHostWeight = "47.4";
                            ACHostWeight = "0";
                            break;
                        case "S12504X-AF (Jericho)高功率风扇":
                            DCHostWeight = "47.04";
                            ACHostWeight = "0";
                            break;
                        case "S12508X-AF (Jericho)":
                            DCHostWeight = "75.44";
                            ACHostWeight = "0";
                            break;
                        default:
                            break;
                    }
                }

                #endregion

                #region 根据电源类型计算电源损耗、有效输出功率和重量
                //电源损耗计算
                double ACPowerLossText = 0.0;
                //典型值电源损耗计算
                double ACTypicalPowerLossText = 0.0;

                // Each case divides the sums by its divisors and rounds up. For example, in case 0
                // a max sum of 1000 gives 1000 / 0.92 / 0.99 / 0.98 ≈ 1120.3, stored as 1121.
                switch (SelectedIndex)
                {
                    case 0:
                        //电源损耗计算
                        ACPowerLossText = Math.Ceiling(MaxModuleTotalPoser / 0.92 / 0.99 / 0.98);
                        ACTypicalPowerLossText = Math.Ceiling(TypicalTotalPower / 0.92 / 0.99 / 0.98);
                        //有效输出功率
                        EffectiveOutputPowerText = (Convert.ToInt32(EffectiveModuleCount) * 1200).ToString();
                        ACPowerWeight = "1.9";
                        // Weight is item weights + ACHostWeight + 1.9 × module count; for example
                        // 20 + 36.03 + 1.9 × 4 = 63.63.
                        ACTotalWeight = (TotalWeights + Convert.ToDouble(ACHostWeight) + Convert.ToDouble(ACPowerWeight) * Convert.ToInt32(TotalPowerModuleCount)).ToString();
                        DCTotalWeight = "0";
                        break;
                    // Case 1 uses the divisors 0.96, 0.99 and 0.98; for example a max sum of 1000
                    // gives ≈ 1073.7, stored as 1074.
                    case 1:
                        //电源损耗计算
                        ACPowerLossText = Math.Ceiling(MaxModuleTotalPoser / 0.96 / 0.99 / 0.98);
                        ACTypicalPowerLossText = Math.Ceiling(TypicalTotalPower / 0.96 / 0.99 / 0.98);
                        ACPowerWeight = "1.9";
                        ACTotalWeight = (TotalWeights + Convert.ToDouble(ACHostWeight) + Convert.ToDouble(ACPowerWeight) * Convert.ToInt32(TotalPowerModuleCount)).ToString();
                        DCTotalWeight = "0";
                        //有效输出功率
                        if (PowerSelectedIndex == 1)
                        {
                            // With 3 effective modules, PowerSelectedIndex 1 gives a capacity of
                            // 9000, and any other value gives 7200.
                            EffectiveOutputPowerText = (Convert.ToInt32(EffectiveModuleCount) * 3000).ToString();
                        }
                        else
                        {
                            EffectiveOutputPowerText = (Convert.ToInt32(EffectiveModuleCount) * 2400).ToString();
                        }
                        break;
                    // Case 2 divides by only two factors: 1000 / 0.92 / 0.99 ≈ 1097.9, stored as
                    // 1098. It zeroes the AC weights and builds the DC weight from DCHostWeight
                    // and DCPowerWeight.
                    case 2:
                        //直流电源
                        ACTotalWeight = "0";
                        //电源损耗计算
                        ACPowerLossText = Math.Ceiling(MaxModuleTotalPoser / 0.92 / 0.99);
                        ACTypicalPowerLossText = Math.Ceiling(TypicalTotalPower / 0.92 / 0.99);
                        //有效输出功率
                        EffectiveOutputPowerText = (Convert.ToInt32(EffectiveModuleCount) * 2400).ToString();
                        ACPowerWeight = "0";
                        DCTotalWeight = (TotalWeights + Convert.ToDouble(DCHostWeight) + Convert.ToDouble(DCPowerWeight) * Convert.ToInt32(TotalPowerModuleCount)).ToString();
                        break;
                }
                #endregion

                #region 根据设备类型判断电源模块数量、冗余数量、单板配置和供电能力

                #region S12516X-AF (Arad)
                // Each model branch applies its checks in order and stops at the first one that
                // fails, so only one message is shown. _currentDevice must equal the model name
                // exactly. The checks use the full max sum computed above, before the first item
                // is subtracted for display.
                if (_currentDevice == "S12516X-AF (Arad)")
                {
                    // Supply checks come first: more than 4 modules, then redundancy not below the
                    // total (4 total with 4 redundant fails), then redundancy below 1.
                    if (Convert.ToInt32(TotalPowerModuleCount) > 4)
                    {
                        ConfigurationConclusion = "电源模块总数不能超过4个!";
                    }
                    #region 单路进线时
                    else if (Convert.ToInt32(PowerModuleRedundancyCount) >= Convert.ToInt32(TotalPowerModuleCount))
                    {
                        ConfigurationConclusion = "单路进线时,电源模块冗余总数数必须少于电源模块总数!";
                    }
                    else if (Convert.ToInt32(PowerModuleRedundancyCount) < 1)
                    {
                        ConfigurationConclusion = "单路进线时,电源模块冗余个数不能少于1个!";
                    }
                    #endregion
                    else if ((wangban1Count > 0 && wangban2Count > 0) || (wangban1Count > 0 && wangban3Count > 0) || (wangban2Count > 0 && wangban3Count > 0))
                    {
                        // Reached when any two of the three fabric positions are non-zero; for
                        // example counts 2, 1, 0 stop here.
                        ConfigurationConclusion = "网板不能混插!";
                    }
                    else if (wangban1Count == 0 && wangban2Count == 0 && wangban3Count == 0)
                    {
                        // Reached only when all three fabric positions are 0; counts 0, 2, 0 pass
                        // the mixing check and this one.
                        ConfigurationConclusion = "网板最少要配置1块!";
                    }
                    else if (zhukongban1Count == 0)
                    {
                        // Only the first main control position is tested, so a count only in the
                        // second position stops here.
                        ConfigurationConclusion = "主控板至少要配置1块!";
                    }
                    else if (ConfCount > 16)
                    {
                        // The interface limit for this model is 16. The power checks below run
                        // only when every layout check has passed.
                        ConfigurationConclusion = "告警，业务板数量超出16块，请重新配置!";
                    }
                    else if (MaxModuleTotalPoser < (Convert.ToInt32(EffectiveOutputPowerText) * 0.85))
                    {
                        // Power verdict against capacity C: below 0.85 × C is OK, between 0.85 × C
                        // and C is OK with a note that depends on module count, and anything else
                        // warns. With C = 7200 the split is at 6120. A max of 5000 is OK; 6500
                        // with 4 modules gets the three-module note, and with 3 modules the margin
                        // note; 7500 warns. A max exactly 6120 or 7200 matches neither strict
                        // comparison and reaches the warning.
                        ConfigurationConclusion = "OK，可满足供电要求。";
                    }
                    else if (MaxModuleTotalPoser > (Convert.ToInt32(EffectiveOutputPowerText) * 0.85)
                        && MaxModuleTotalPoser < (Convert.ToInt32(EffectiveOutputPowerText)) && Convert.ToInt32(TotalPowerModuleCount) > 3)
                    {
                        ConfigurationConclusion = "OK，可满足供电要求，但建议配置3个电源模块";
                    }
                    else if (MaxModuleTotalPoser > (Convert.ToInt32(EffectiveOutputPowerText) * 0.85)
                        && MaxModuleTotalPoser < (Convert.ToInt32(EffectiveOutputPowerText)))
                    {
                        ConfigurationConclusion = "OK，可满足供电要求，建议增加裕量。";
                    }
                    else
                    {
                        ConfigurationConclusion = "告警，无法满足负荷，请增加电源模块!";
                    }
                }
                #endregion
                #region S12508X-AF (Arad)
                else if (_currentDevice == "S12508X-AF (Arad)")
                {
                    // Same sequence as the branch above, with the interface limit at 8 instead of
                    // 16.
                    if (Convert.ToInt32(TotalPowerModuleCount) > 4)
                    {
                        ConfigurationConclusion = "电源模块总数不能超过4个!";
                    }
                    #region 单路进线时
                    else if (Convert.ToInt32(PowerModuleRedundancyCount) >= Convert.ToInt32(TotalPowerModuleCount))
                    {
                        ConfigurationConclusion = "单路进线时,电源模块冗余总数数必须少于电源模块总数!";
                    }
                    else if (Convert.ToInt32(PowerModuleRedundancyCount) < 1)
                    {
                        ConfigurationConclusion = "单路进线时,电源模块冗余个数不能少于1个!";
                    }
                    #endregion
                    else if ((wangban1Count > 0 && wangban2Count > 0) || (wangban1Count > 0 && wangban3Count > 0) ||
                        (wangban2Count > 0 && wangban3Count > 0))
                    {
                        ConfigurationConclusion = "网板不能混插!";
                    }
                    else if (wangban1Count == 0 && wangban2Count == 0 && wangban3Count == 0)
                    {
                        ConfigurationConclusion = "网板最少要配置1块!";
                    }
                    else if (zhukongban1Count == 0)
                    {
                        ConfigurationConclusion = "主控板至少要配置1块!";
                    }
                    else if (ConfCount > 8)
                    {
                        ConfigurationConclusion = "告警，业务板数量超出8块，请重新配置!";
                    }
                    else if (MaxModuleTotalPoser < (Convert.ToInt32(EffectiveOutputPowerText) * 0.85))
                    {
                        ConfigurationConclusion = "OK，可满足供电要求。";
                    }
                    else if (MaxModuleTotalPoser > (Convert.ToInt32(EffectiveOutputPowerText) * 0.85)
                       && MaxModuleTotalPoser < (Convert.ToInt32(EffectiveOutputPowerText)) && Convert.ToInt32(TotalPowerModuleCount) > 3)
                    {
                        ConfigurationConclusion = "OK，可满足供电要求，但建议配置3个电源模块";
                    }
                    else if (MaxModuleTotalPoser > (Convert.ToInt32(EffectiveOutputPowerText) * 0.85)
                        && MaxModuleTotalPoser < (Convert.ToInt32(EffectiveOutputPowerText)))
                    {
                        ConfigurationConclusion = "OK，可满足供电要求，建议增加裕量。";
                    }
                    else
                    {
                        ConfigurationConclusion = "告警，无法满足负荷，请增加电源模块!";
                    }
                }
                #endregion
                #region S12504X-AF (Arad) 与 S12504X-AF (Jericho)
                else if (_currentDevice == "S12504X-AF (Arad)" || _currentDevice == "S12504X-AF (Jericho)")
                {
                    // Serves two model names with one rule set: supply limit 4 and interface limit
                    // 4.
                    if (Convert.ToInt32(TotalPowerModuleCount) > 4)
                    {
                        ConfigurationConclusion = "电源模块总数不能超过4个!";
                    }
                    #region 单路进线时
                    else if (Convert.ToInt32(PowerModuleRedundancyCount) >= Convert.ToInt32(TotalPowerModuleCount))
                    {
                        ConfigurationConclusion = "单路进线时,电源模块冗余总数数必须少于电源模块总数!";
                    }
                    else if (Convert.ToInt32(PowerModuleRedundancyCount) < 1)
                    {
                        ConfigurationConclusion = "单路进线时,电源模块冗余个数不能少于1个!";
                    }
                    #endregion
                    else if ((wangban1Count > 0 && wangban2Count > 0) || (wangban1Count > 0 && wangban3Count > 0) || (wangban2Count > 0 && wangban3Count > 0))
                    {
                        ConfigurationConclusion = "网板不能混插!";
                    }
                    else if (wangban1Count == 0 && wangban2Count == 0 && wangban3Count == 0)
                    {
                        ConfigurationConclusion = "网板最少要配置1块!";
                    }
                    else if (zhukongban1Count == 0)
                    {
                        ConfigurationConclusion = "主控板至少要配置1块!";
                    }
                    else if (ConfCount > 4)
                    {
                        ConfigurationConclusion = "告警，业务板数量超出4块，请重新配置!";
                    }
                    else if (MaxModuleTotalPoser < (Convert.ToInt32(EffectiveOutputPowerText) * 0.85))
                    {
                        ConfigurationConclusion = "OK，可满足供电要求。";
                    }
                    else if (MaxModuleTotalPoser > (Convert.ToInt32(EffectiveOutputPowerText) * 0.85)
                       && MaxModuleTotalPoser < (Convert.ToInt32(EffectiveOutputPowerText)) && Convert.ToInt32(TotalPowerModuleCount) > 3)
                    {
                        ConfigurationConclusion = "OK，可满足供电要求，但建议配置3个电源模块";
                    }
                    else if (MaxModuleTotalPoser > (Convert.ToInt32(EffectiveOutputPowerText) * 0.85)
                        && MaxModuleTotalPoser < (Convert.ToInt32(EffectiveOutputPowerText)))
                    {
                        ConfigurationConclusion = "OK，可满足供电要求，建议增加裕量。";
                    }
                    else
                    {
                        ConfigurationConclusion = "告警，无法满足负荷，请增加电源模块!";
                    }
                }
                #endregion
                #region S12508X-AF (Jericho)
                else if (_currentDevice == "S12508X-AF (Jericho)")
                {
                    // This branch recounts the main control group by position into four counts,
                    // reading a fourth entry when one is present. The three-position main control
                    // counts from the main loop aren't used here.
                    foreach (var item in DeviceS12500XFDataList)
                    {
                        for (int j = 0; j < item.DeviceS12500XFDataList1.Count; j++)
                        {
                            if (item.DeviceS12500XFDataList1[j].ModuleType == "主控板")
                            {
                                zhukongban4Count = Convert.ToInt32(item.DeviceS12500XFDataList1[0].ConfigurationQuantity);
                                if (item.DeviceS12500XFDataList1.Count > 1)
                                {
                                    zhukongban5Count = Convert.ToInt32(item.DeviceS12500XFDataList1[1].ConfigurationQuantity);
                                    if (item.DeviceS12500XFDataList1.Count > 2)
                                    {
                                        zhukongban6Count = Convert.ToInt32(item.DeviceS12500XFDataList1[2].ConfigurationQuantity);
                                        if (item.DeviceS12500XFDataList1.Count > 3)
                                        {
                                            zhukongban7Count = Convert.ToInt32(item.DeviceS12500XFDataList1[3].ConfigurationQuantity);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Supply limit is 8. Note the order of the checks below: the first main
                    // control position is tested before fabric mixing, and main control mixing
                    // comes after that.
                    if (Convert.ToInt32(TotalPowerModuleCount) > 8)
                    {
                        ConfigurationConclusion = "电源模块总数不能超过8个!";
                    }
                    #region 单路进线时
                    else if (Convert.ToInt32(PowerModuleRedundancyCount) >= Convert.ToInt32(TotalPowerModuleCount))
                    {
                        ConfigurationConclusion = "单路进线时,电源模块冗余总数数必须少于电源模块总数!!";
                    }
                    else if (Convert.ToInt32(PowerModuleRedundancyCount) < 1)
                    {
                        ConfigurationConclusion = "单路进线时,电源模块总数不能少于1个!";
                    }
                    #endregion
                    else if (zhukongban4Count == 0)
                    {
                        ConfigurationConclusion = "主控板配置错误，至少要配置1块！";
                    }
                    else if ((wangban1Count > 0 && wangban2Count > 0) || (wangban1Count > 0 && wangban3Count > 0) || (wangban2Count > 0 && wangban3Count > 0))
                    {
                        ConfigurationConclusion = "网板不能混插!";
                    }
                    else if ((zhukongban4Count > 0 && zhukongban5Count > 0) || (zhukongban4Count > 0 && zhukongban6Count > 0) || (zhukongban4Count > 0 && zhukongban7Count > 0) || (zhukongban5Count > 0 && zhukongban6Count > 0) || (zhukongban5Count > 0 && zhukongban7Count > 0) || (zhukongban6Count > 0 && zhukongban7Count > 0))
                    {
                        // Any two of the four main control positions being non-zero counts as
                        // mixed; for example 1, 0, 1, 0 stops here.
                        ConfigurationConclusion = "主控板不能混插!";
                    }
                    else if (ConfCount > 8)
                    {
                        ConfigurationConclusion = "告警，业务板数量超出8块，请重新配置!";
                    }
                    else if (MaxModuleTotalPoser < (Convert.ToInt32(EffectiveOutputPowerText) * 0.85))
                    {
                        ConfigurationConclusion = "OK，可满足供电要求。";
                    }
                    else if (MaxModuleTotalPoser > (Convert.ToInt32(EffectiveOutputPowerText) * 0.85)
                       && MaxModuleTotalPoser < (Convert.ToInt32(EffectiveOutputPowerText)) && Convert.ToInt32(TotalPowerModuleCount) > 3)
                    {
                        ConfigurationConclusion = "OK，可满足供电要求，但建议配置3个电源模块";
                    }
                    else if (MaxModuleTotalPoser > (Convert.ToInt32(EffectiveOutputPowerText) * 0.85)
                        && MaxModuleTotalPoser < (Convert.ToInt32(EffectiveOutputPowerText)))
                    {
                        ConfigurationConclusion = "OK，可满足供电要求，建议增加裕量。";
                    }
                    else
                    {
                        ConfigurationConclusion = "告警，无法满足负荷，请增加电源模块!";
                    }
                }
                #endregion
                #region S12512X-AF (Jericho)
                else if (_currentDevice == "S12512X-AF (Jericho)")
                {
                    // Supply limit is 12. Here the main control recount runs only after the supply
                    // checks pass, unlike the branch above.
                    if (Convert.ToInt32(TotalPowerModuleCount) > 12)
                    {
                        ConfigurationConclusion = "电源模块总数不能超过12个!";
                    }
                    #region 单路进线时
                    else if (Convert.ToInt32(PowerModuleRedundancyCount) >= Convert.ToInt32(TotalPowerModuleCount))
                    {
                        ConfigurationConclusion = "单路进线时,电源模块冗余总数数必须少于电源模块总数!";
                    }
                    else if (Convert.ToInt32(PowerModuleRedundancyCount) < 1)
                    {
                        ConfigurationConclusion = "单路进线时,电源模块总数不能少于1个!";
                    }
                    #endregion
                    else
                    {
                        foreach (var item in DeviceS12500XFDataList)
                        {
                            for (int j = 0; j < item.DeviceS12500XFDataList1.Count; j++)
                            {
                                if (item.DeviceS12500XFDataList1[j].ModuleType == "主控板")
                                {
                                    zhukongban4Count = Convert.ToInt32(item.DeviceS12500XFDataList1[0].ConfigurationQuantity);
                                    if (item.DeviceS12500XFDataList1.Count > 1)
                                    {
                                        zhukongban5Count = Convert.ToInt32(item.DeviceS12500XFDataList1[1].ConfigurationQuantity);
                                        if (item.DeviceS12500XFDataList1.Count > 2)
                                        {
                                            zhukongban6Count = Convert.ToInt32(item.DeviceS12500XFDataList1[2].ConfigurationQuantity);
                                            if (item.DeviceS12500XFDataList1.Count > 3)
                                            {
                                                zhukongban7Count = Convert.ToInt32(item.DeviceS12500XFDataList1[3].ConfigurationQuantity);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Only the first main control position must be non-zero, and the interface
                        // limit is 12.
                        if (zhukongban4Count == 0)
                        {
                            ConfigurationConclusion = "主控板配置错误，至少要配置1块！";
                        }
                        else if ((wangban1Count > 0 && wangban2Count > 0) || (wangban1Count > 0 && wangban3Count > 0) || (wangban2Count > 0 && wangban3Count > 0))
                        {
                            ConfigurationConclusion = "网板不能混插!";
                        }
                        else if ((zhukongban4Count > 0 && zhukongban5Count > 0) || (zhukongban4Count > 0 && zhukongban6Count > 0) || (zhukongban4Count > 0 && zhukongban7Count > 0) || (zhukongban5Count > 0 && zhukongban6Count > 0) || (zhukongban5Count > 0 && zhukongban7Count > 0) || (zhukongban6Count > 0 && zhukongban7Count > 0))
                        {
                            ConfigurationConclusion = "主控板不能混插!";
                        }
                        else if (ConfCount > 12)
                        {
                            ConfigurationConclusion = "告警，业务板数量超出12块，请重新配置!";
                        }
                        else if (MaxModuleTotalPoser < (Convert.ToInt32(EffectiveOutputPowerText) * 0.85))
                        {
                            ConfigurationConclusion = "OK，可满足供电要求。";
                        }
                        else if (MaxModuleTotalPoser > (Convert.ToInt32(EffectiveOutputPowerText) * 0.85)
                           && MaxModuleTotalPoser < (Convert.ToInt32(EffectiveOutputPowerText)) && Convert.ToInt32(TotalPowerModuleCount) > 3)
                        {
                            ConfigurationConclusion = "OK，可满足供电要求，但建议配置3个电源模块";
                        }
                        else if (MaxModuleTotalPoser > (Convert.ToInt32(EffectiveOutputPowerText) * 0.85)
                            && MaxModuleTotalPoser < (Convert.ToInt32(EffectiveOutputPowerText)))
                        {
                            ConfigurationConclusion = "OK，可满足供电要求，建议增加裕量。";
                        }
                        else
                        {
                            ConfigurationConclusion = "告警，无法满足负荷，请增加电源模块!";
                        }
                    }
                }
                #endregion
                #region S12516X-AF (Jericho) 与 S12516X-AF (Jericho)高功率风扇
                else if (_currentDevice == "S12516X-AF (Jericho)" || _currentDevice == "S12516X-AF (Jericho)高功率风扇")
                {
                    // Serves two model names with one rule set: supply limit and interface limit
                    // are both 16, and main control is recounted over three positions only.
                    if (Convert.ToInt32(TotalPowerModuleCount) > 16)
                    {
                        ConfigurationConclusion = "电源模块总数不能超过16个!";
                    }
                    #region 单路进线时
                    else if (Convert.ToInt32(PowerModuleRedundancyCount) >= Convert.ToInt32(TotalPowerModuleCount))
                    {
                        ConfigurationConclusion = "单路进线时,电源模块冗余总数数必须少于电源模块总数!";
                    }
                    else if (Convert.ToInt32(PowerModuleRedundancyCount) < 1)
                    {
                        ConfigurationConclusion = "单路进线时,电源模块总数不能少于1个!";
                    }
                    #endregion
                    else
                    {
                        foreach (var item in DeviceS12500XFDataList)
                        {
                            for (int j = 0; j < item.DeviceS12500XFDataList1.Count; j++)
                            {
                                if (item.DeviceS12500XFDataList1[j].ModuleType == "主控板")
                                {
                                    zhukongban4Count = Convert.ToInt32(item.DeviceS12500XFDataList1[0].ConfigurationQuantity);
                                    if (item.DeviceS12500XFDataList1.Count > 1)
                                    {
                                        zhukongban5Count = Convert.ToInt32(item.DeviceS12500XFDataList1[1].ConfigurationQuantity);
                                        if (item.DeviceS12500XFDataList1.Count > 2)
                                        {
                                            zhukongban6Count = Convert.ToInt32(item.DeviceS12500XFDataList1[2].ConfigurationQuantity);
                                        }
                                    }
                                }
                            }
                        }
                        // Here a main control board in any of the three positions satisfies the
                        // minimum. Counts 0, 1, 0 pass this check and also pass the mixing check
                        // below.
                        if (zhukongban4Count == 0 && zhukongban5Count == 0 && zhukongban6Count == 0)
                        {
                            ConfigurationConclusion = "主控板配置错误，至少要配置1块！";
                        }
                        else if ((wangban1Count > 0 && wangban2Count > 0) || (wangban1Count > 0 && wangban3Count > 0) || (wangban2Count > 0 && wangban3Count > 0))
                        {
                            ConfigurationConclusion = "网板不能混插!";
                        }
                        else if ((zhukongban4Count > 0 && zhukongban5Count > 0) || (zhukongban4Count > 0 && zhukongban6Count > 0) || (zhukongban5Count > 0 && zhukongban6Count > 0))
                        {
                            ConfigurationConclusion = "主控板不能混插!";
                        }
                        else if (ConfCount > 16)
                        {
                            ConfigurationConclusion = "告警，业务板数量超出16块，请重新配置!";
                        }
                        else if (MaxModuleTotalPoser < (Convert.ToInt32(EffectiveOutputPowerText) * 0.85))
                        {
                            ConfigurationConclusion = "OK，可满足供电要求。";
                        }
                        else if (MaxModuleTotalPoser > (Convert.ToInt32(EffectiveOutputPowerText) * 0.85)
                           && MaxModuleTotalPoser < (Convert.ToInt32(EffectiveOutputPowerText)) && Convert.ToInt32(TotalPowerModuleCount) > 3)
                        {
                            ConfigurationConclusion = "OK，可满足供电要求，但建议配置3个电源模块";
                        }
                        else if (MaxModuleTotalPoser > (Convert.ToInt32(EffectiveOutputPowerText) * 0.85)
                            && MaxModuleTotalPoser < (Convert.ToInt32(EffectiveOutputPowerText)))
                        {
                            ConfigurationConclusion = "OK，可满足供电要求，建议增加裕量。";
                        }
                        else
                        {
                            ConfigurationConclusion = "告警，无法满足负荷，请增加电源模块!";
                        }
                    }
                }
                #endregion
                #region S12504X-AF (Jericho)高功率风扇
                else if (_currentDevice == "S12504X-AF (Jericho)高功率风扇")
                {
                    // The fabric group is read at fixed positions 0 to 7, so this model's data
                    // must list at least eight fabric entries. With fewer, the indexer throws, the
                    // catch logs it, and no result below is updated.
                    foreach (var item in DeviceS12500XFDataList)
                    {
                        for (int j = 0; j < item.DeviceS12500XFDataList1.Count; j++)
                        {
                            if (item.DeviceS12500XFDataList1[j].ModuleType == "网板")
                            {
                                wangban4Count = Convert.ToInt32(item.DeviceS12500XFDataList1[0].ConfigurationQuantity);
                                wangban5Count = Convert.ToInt32(item.DeviceS12500XFDataList1[1].ConfigurationQuantity);
                                wangban6Count = Convert.ToInt32(item.DeviceS12500XFDataList1[2].ConfigurationQuantity);
                                wangban7Count = Convert.ToInt32(item.DeviceS12500XFDataList1[3].ConfigurationQuantity);
                                wangban8Count = Convert.ToInt32(item.DeviceS12500XFDataList1[4].ConfigurationQuantity);
                                wangban9Count = Convert.ToInt32(item.DeviceS12500XFDataList1[5].ConfigurationQuantity);
                                wangban10Count = Convert.ToInt32(item.DeviceS12500XFDataList1[6].ConfigurationQuantity);
                                wangban11Count = Convert.ToInt32(item.DeviceS12500XFDataList1[7].ConfigurationQuantity);
                            }
                        }
                    }
                    // Supply limit is 4; the fabric counts used below come from the positional
                    // read above, not from the main loop's three counts.
                    if (Convert.ToInt32(TotalPowerModuleCount) > 4)
                    {
                        ConfigurationConclusion = "电源模块总数不能超过4个!";
                    }
                    #region 单路进线时
                    else if (Convert.ToInt32(PowerModuleRedundancyCount) >= Convert.ToInt32(TotalPowerModuleCount))
                    {
                        ConfigurationConclusion = "单路进线时,电源模块冗余总数数必须少于电源模块总数!";
                    }
                    else if (Convert.ToInt32(PowerModuleRedundancyCount) < 1)
                    {
                        ConfigurationConclusion = "单路进线时,电源模块总数不能少于1个!";
                    }
                    #endregion
                    else if (wangban4Count > 0 && wangban11Count > 0)
                    {
                        // Mixing is tested only between the first and eighth fabric positions. The
                        // next check requires at least one of those two positions to be non-zero.
                        ConfigurationConclusion = "网板【LSU1FAB04A0】和【LSU1FAB12D0】不能混插!";
                    }
                    else if (wangban4Count == 0 && wangban11Count == 0)
                    {
                        ConfigurationConclusion = "网板【LSU1FAB04A0】或【LSU1FAB12D0】最少要配置1块!";
                    }
                    else if ((wangban4Count + wangban5Count + wangban6Count + wangban7Count
                        + wangban8Count + wangban9Count + wangban10Count + wangban11Count) > 6)
                    {
                        // The fabric total over all eight positions must not exceed 6: a total of
                        // 6 passes, and 7 stops here.
                        ConfigurationConclusion = "网板配置数量超过6块，请重新配置!";
                    }
                    else if (zhukongban1Count == 0)
                    {
                        // Main control uses the first-position count from the main loop.
                        ConfigurationConclusion = "主控板【LSU1SUPA0】至少要配置1块!";
                    }
                    else if (ConfCount > 4)
                    {
                        ConfigurationConclusion = "告警，业务板数量超出4块，请重新配置!";
                    }
                    else if (MaxModuleTotalPoser < (Convert.ToInt32(EffectiveOutputPowerText) * 0.85))
                    {
                        ConfigurationConclusion = "OK，可满足供电要求。";
                    }
                    else if (MaxModuleTotalPoser > (Convert.ToInt32(EffectiveOutputPowerText) * 0.85)
                       && MaxModuleTotalPoser < (Convert.ToInt32(EffectiveOutputPowerText)) && Convert.ToInt32(TotalPowerModuleCount) > 3)
                    {
                        ConfigurationConclusion = "OK，可满足供电要求，但建议配置3个电源模块";
                    }
                    else if (MaxModuleTotalPoser > (Convert.ToInt32(EffectiveOutputPowerText) * 0.85)
                        && MaxModuleTotalPoser < (Convert.ToInt32(EffectiveOutputPowerText)))
                    {
                        ConfigurationConclusion = "OK，可满足供电要求，建议增加裕量。";
                    }
                    else
                    {
                        ConfigurationConclusion = "告警，无法满足负荷，请增加电源模块!";
                    }
                }
                #endregion

                #endregion

                #region 结果赋值
                //获取最大总功耗,减去数据源第一组中第一个模块的最大总功耗
                MaxModuleTotalPoser = MaxModuleTotalPoser - Convert.ToInt32(DeviceS12500XFDataList[0].DeviceS12500XFDataList1[0].ModuleMaxmumTotalPower);
                // The displayed max excludes the first item of the first group, which is the first
                // fan entry under the standard group order. For example, a full sum of 3200 with
                // that item at 100 shows 3100. An empty first group makes the index throw into the
                // catch, and then none of the result strings here are updated.
                MaxModuleTotalPowerText = MaxModuleTotalPoser.ToString();
                //获取最大热功耗，计量单位BTU/h
                MaxSystemHeatText = (MaxModuleTotalPoser * 3.4121).ToString();
                //业务板数量
                ConfCountText = ConfCount.ToString();
                //获取典型总功率
                ModuleTypicalTotalPowerText = TypicalTotalPower.ToString();
                //典型热功耗，计量单位BTU/h
                TypicaHeatPowerText = (TypicalTotalPower * 3.4121).ToString();
                //获取系统最大总功耗
                MaxSystemTotalPowerText = ACPowerLossText.ToString();
                //获取典型总功耗
                TypicalTotalPowerText = ACTypicalPowerLossText.ToString();
                #endregion
            }
            catch (Exception ex)
            {
                //记录日志信息
                Lgr.Error(ex.ToString());

            }
        }
        /// <summary>
        /// 判断当前选择的机型是什么型号
        /// </summary>
        /// <param name="devicetype"></param>
        public void SelectChangedParam(string devicetype)
        {
            //获取当前选择的设备类型
            _currentDevice = devicetype;
            // The file name is the model name plus ".xml", so every model string compared
            // elsewhere must also name an embedded resource. Loading replaces all items, dropping
            // any quantities entered before. Recalculation then runs against the fresh data.
            string filename = devicetype + ".xml";
            //初始化数据
            GetDeviceData(filename);
            //判断数据
            SetPowerConfigResult();
        }

        #endregion
        /// <summary>
        /// Builds one grid row from one config. Column 0 holds a module picker; columns 1, 3, 4 and
        /// 5 show per-module max, max total, typical total and typical. Column 2 holds three
        /// overlapping quantity controls, of which only one is made visible. Fan, main control and
        /// fabric rows pick from one group, while interface rows list every item of the groups from
        /// index 3 on. The attached handlers write quantities and totals into the shared items,
        /// then recalculate.
        /// </summary>
        public void LoadControlTemplate(DeviceConfigDictionary config)
        {
            #region 模板
            //生成左下拉框的初始化模块名字
            ComboBox cmb_ModuleContent = new ComboBox();
            // Each control is added to the parent grid and then placed with attached Grid
            // properties. All of them share config.RowLocation, so the grid must already have that
            // row.
            config.ParentControl.Children.Add(cmb_ModuleContent);
            cmb_ModuleContent.SetValue(Grid.RowProperty, config.RowLocation);
            cmb_ModuleContent.SetValue(Grid.ColumnProperty, 0);
            cmb_ModuleContent.HorizontalAlignment = HorizontalAlignment.Stretch;
            cmb_ModuleContent.Margin = new Thickness(0, 1, 0, 1);
            //左下拉框默认选择第一项
            cmb_ModuleContent.SelectedIndex = 0;


            //生成单机最大功耗对应控件
            TextBlock tb_ModuleMaxmumPower = new TextBlock();
            config.ParentControl.Children.Add(tb_ModuleMaxmumPower);
            tb_ModuleMaxmumPower.SetValue(Grid.RowProperty, config.RowLocation);
            tb_ModuleMaxmumPower.SetValue(Grid.ColumnProperty, 1);
            tb_ModuleMaxmumPower.HorizontalAlignment = HorizontalAlignment.Center;
            tb_ModuleMaxmumPower.Margin = new Thickness(0, 1, 0, 1);


            //生成单机最大总功率对应控件
            TextBlock tb_ModuleMaxmumTotalPower = new TextBlock();
            config.ParentControl.Children.Add(tb_ModuleMaxmumTotalPower);
            tb_ModuleMaxmumTotalPower.SetValue(Grid.RowProperty, config.RowLocation);
            tb_ModuleMaxmumTotalPower.SetValue(Grid.ColumnProperty, 3);
            tb_ModuleMaxmumTotalPower.HorizontalAlignment = HorizontalAlignment.Center;
            tb_ModuleMaxmumTotalPower.Margin = new Thickness(0, 1, 0, 1);

            //生成典型总功率对应控件
            TextBlock tb_TypicalTotalPower = new TextBlock();
            config.ParentControl.Children.Add(tb_TypicalTotalPower);
            tb_TypicalTotalPower.SetValue(Grid.RowProperty, config.RowLocation);
            tb_TypicalTotalPower.SetValue(Grid.ColumnProperty, 4);
            tb_TypicalTotalPower.HorizontalAlignment = HorizontalAlignment.Center;
            tb_TypicalTotalPower.Margin = new Thickness(0, 1, 0, 1);

            //生成典型值对应的控件
            TextBlock tb_TypicalPower = new TextBlock();
            config.ParentControl.Children.Add(tb_TypicalPower);
            tb_TypicalPower.SetValue(Grid.RowProperty, config.RowLocation);
            tb_TypicalPower.SetValue(Grid.ColumnProperty, 5);
            tb_TypicalPower.HorizontalAlignment = HorizontalAlignment.Center;
            tb_TypicalPower.Margin = new Thickness(0, 1, 0, 1);

            //生成数量文本框对应的控件
            TextBlock tb_ConfigurationQuantity = new TextBlock();
            config.ParentControl.Children.Add(tb_ConfigurationQuantity);
            tb_ConfigurationQuantity.SetValue(Grid.RowProperty, config.RowLocation);
            tb_ConfigurationQuantity.SetValue(Grid.ColumnProperty, 2);
            tb_ConfigurationQuantity.HorizontalAlignment = HorizontalAlignment.Center;
            tb_ConfigurationQuantity.Margin = new Thickness(0, 1, 0, 1);
            // Three quantity controls share column 2: this text block (fans), the combo box (main
            // control, fabric and default interface rows) and the text box (text-box interface
            // rows). The branches below switch their Visibility.
            tb_ConfigurationQuantity.Visibility = Visibility.Visible;
            //生成数量下拉框对应的控件
            ComboBox cmb_ConfigurationQuantity = new ComboBox();
            config.ParentControl.Children.Add(cmb_ConfigurationQuantity);
            cmb_ConfigurationQuantity.SetValue(Grid.RowProperty, config.RowLocation);
            cmb_ConfigurationQuantity.SetValue(Grid.ColumnProperty, 2);
            cmb_ConfigurationQuantity.HorizontalAlignment = HorizontalAlignment.Stretch;
            cmb_ConfigurationQuantity.Margin = new Thickness(0, 1, 0, 1);
            cmb_ConfigurationQuantity.Width = 55;
            cmb_ConfigurationQuantity.Visibility = Visibility.Collapsed;

            //生成数量条目文本框对应的控件
            TextBox txb_ConfigurationQuantity = new TextBox();
            config.ParentControl.Children.Add(txb_ConfigurationQuantity);
            txb_ConfigurationQuantity.SetValue(Grid.RowProperty, config.RowLocation);
            txb_ConfigurationQuantity.SetValue(Grid.ColumnProperty, 2);
            txb_ConfigurationQuantity.HorizontalAlignment = HorizontalAlignment.Stretch;
            txb_ConfigurationQuantity.Margin = new Thickness(0, 1, 0, 1);
            txb_ConfigurationQuantity.Visibility = Visibility.Collapsed;
            #endregion


            #region 下拉框选择项变动事件，触发控件中对应的数据发生变化
            // Non-interface rows: the picker lists the items of group config.Index, each shown as
            // group name plus item name, and the row starts on config.SelectedIndex. That index
            // must exist within the group, or the reads below throw.
            if (config.IsBusinessSegment == false)
            {
                cmb_ModuleContent.Items.Clear();
                foreach (var item in config.Source[config.Index].DeviceS12500XFDataList1)
                {
                    //获取模块名字
                    cmb_ModuleContent.Items.Add(config.Source[config.Index].ModuleName + " " + item.ModuleName);
                }
                //下拉框的选择项
                cmb_ModuleContent.SelectedIndex = config.SelectedIndex;
                ToolTipService.SetToolTip(cmb_ModuleContent, cmb_ModuleContent.Text.ToString());
                // The four figures come straight from the selected item. Two rows of one group
                // that pick the same item show and edit the same stored quantity and totals.
                tb_ModuleMaxmumPower.Text = config.Source[config.Index].DeviceS12500XFDataList1[cmb_ModuleContent.SelectedIndex].ModuleMaxmumPower;

                ToolTipService.SetToolTip(tb_ModuleMaxmumPower, tb_ModuleMaxmumPower.Text.Trim());
                tb_ModuleMaxmumTotalPower.Text = config.Source[config.Index].DeviceS12500XFDataList1[cmb_ModuleContent.SelectedIndex].ModuleMaxmumTotalPower;

                ToolTipService.SetToolTip(tb_ModuleMaxmumTotalPower, tb_ModuleMaxmumTotalPower.Text.Trim());
                tb_TypicalTotalPower.Text = config.Source[config.Index].DeviceS12500XFDataList1[cmb_ModuleContent.SelectedIndex].ModuleTypicalTotalPower;

                ToolTipService.SetToolTip(tb_TypicalTotalPower, tb_TypicalTotalPower.Text.Trim());
                tb_TypicalPower.Text = config.Source[config.Index].DeviceS12500XFDataList1[cmb_ModuleContent.SelectedIndex].ModuleTypicalPower;

                ToolTipService.SetToolTip(tb_TypicalPower, tb_TypicalPower.Text.Trim());
                //根据右边不同模块的名字生成不同的选项值，生成默认值的模式
                switch (config.Source[config.Index].ModuleName)
                {
                    // Fans show their quantity read-only, and no handler here changes a fan
                    // quantity.
                    case "风扇":
                        tb_ConfigurationQuantity.Visibility = Visibility.Visible;
                        cmb_ConfigurationQuantity.Visibility = Visibility.Collapsed;
                        tb_ConfigurationQuantity.Text = config.Source[config.Index].DeviceS12500XFDataList1[cmb_ModuleContent.SelectedIndex].ConfigurationQuantity;
                        ToolTipService.SetToolTip(tb_ConfigurationQuantity, tb_ConfigurationQuantity.Text.Trim());
                        break;

                    case "网板":
                        tb_ConfigurationQuantity.Visibility = Visibility.Collapsed;
                        cmb_ConfigurationQuantity.Visibility = Visibility.Visible;
                        cmb_ConfigurationQuantity.Items.Clear();

                        // Quantity choices run from MinConfigNum to MaxConfigNum inclusive; for
                        // example 0 to 6 gives seven entries, "0" to "6".
                        for (int i = config.MinConfigNum; i <= config.MaxConfigNum; i++)
                        {
                            cmb_ConfigurationQuantity.Items.Add(i.ToString());
                        }

                        // Sets Text to show the stored quantity. This runs before the
                        // SelectionChanged handler is attached, so no handler of this row runs for
                        // it.
                        cmb_ConfigurationQuantity.Text = config.Source[config.Index].DeviceS12500XFDataList1[cmb_ModuleContent.SelectedIndex].ConfigurationQuantity;
                        break;

                    case "主控板":
                        tb_ConfigurationQuantity.Visibility = Visibility.Collapsed;
                        cmb_ConfigurationQuantity.Visibility = Visibility.Visible;
                        cmb_ConfigurationQuantity.Items.Clear();

                        for (int i = config.MinConfigNum; i <= config.MaxConfigNum; i++)
                        {
                            cmb_ConfigurationQuantity.Items.Add(i.ToString());
                        }

                        cmb_ConfigurationQuantity.Text = config.Source[config.Index].DeviceS12500XFDataList1[cmb_ModuleContent.SelectedIndex].ConfigurationQuantity;
                        break;

                    default:
                        break;
                }
                // Recalculates once per built row, so the results reflect the data as soon as the
                // row exists.
                SetPowerConfigResult();
                //左下拉框选择项改变事件
                cmb_ModuleContent.SelectionChanged += delegate
                    {
                        // When a different item is chosen, the row refreshes its figures and
                        // quantity from that item. The totals shown are the stored ones and are
                        // not recomputed here.
                        ToolTipService.SetToolTip(cmb_ModuleContent, cmb_ModuleContent.SelectedItem.ToString());
                        tb_ModuleMaxmumPower.Text = config.Source[config.Index].DeviceS12500XFDataList1[cmb_ModuleContent.SelectedIndex].ModuleMaxmumPower;
                        ToolTipService.SetToolTip(tb_ModuleMaxmumPower, tb_ModuleMaxmumPower.Text.Trim());
                        tb_ModuleMaxmumTotalPower.Text = config.Source[config.Index].DeviceS12500XFDataList1[cmb_ModuleContent.SelectedIndex].ModuleMaxmumTotalPower;
                        ToolTipService.SetToolTip(tb_ModuleMaxmumTotalPower, tb_ModuleMaxmumTotalPower.Text.Trim());
                        tb_TypicalTotalPower.Text = config.Source[config.Index].DeviceS12500XFDataList1[cmb_ModuleContent.SelectedIndex].ModuleTypicalTotalPower;
                        ToolTipService.SetToolTip(tb_TypicalTotalPower, tb_TypicalTotalPower.Text.Trim());
                        tb_TypicalPower.Text = config.Source[config.Index].DeviceS12500XFDataList1[cmb_ModuleContent.SelectedIndex].ModuleTypicalPower;
                        ToolTipService.SetToolTip(tb_TypicalPower, tb_TypicalPower.Text.Trim());
                        cmb_ConfigurationQuantity.Text = config.Source[config.Index].DeviceS12500XFDataList1[cmb_ModuleContent.SelectedIndex].ConfigurationQuantity;
                        SetPowerConfigResult();
                    };
                cmb_ConfigurationQuantity.SelectionChanged += delegate
                    {
                        // A null SelectedItem, as after the items are cleared, is ignored. The
                        // chosen quantity is stored on the selected item first. Max total then
                        // becomes quantity × per-module max and typical total becomes quantity ×
                        // per-module typical; for example "3" with 350 and 280 gives 1050 and 840.
                        if (cmb_ConfigurationQuantity.SelectedItem != null)
                        {
                            config.Source[config.Index].DeviceS12500XFDataList1[cmb_ModuleContent.SelectedIndex].ConfigurationQuantity = cmb_ConfigurationQuantity.SelectedItem.ToString();
                            tb_ModuleMaxmumTotalPower.Text = (double.Parse(cmb_ConfigurationQuantity.SelectedItem.ToString()) * double.Parse(config.Source[config.Index].DeviceS12500XFDataList1[cmb_ModuleContent.SelectedIndex].ModuleMaxmumPower)).ToString();
                            ToolTipService.SetToolTip(tb_ModuleMaxmumTotalPower, tb_ModuleMaxmumTotalPower.Text.Trim());
                            tb_TypicalTotalPower.Text = (double.Parse(cmb_ConfigurationQuantity.SelectedItem.ToString()) * double.Parse(config.Source[config.Index].DeviceS12500XFDataList1[cmb_ModuleContent.SelectedIndex].ModuleTypicalPower)).ToString();
                            ToolTipService.SetToolTip(tb_TypicalTotalPower, tb_TypicalTotalPower.Text.Trim());

                            // Both totals are stored back as text so that SetPowerConfigResult
                            // sums them. A fractional max total such as 37.5 would make that
                            // method's integer parse throw into its catch.
                            config.Source[config.Index].DeviceS12500XFDataList1[cmb_ModuleContent.SelectedIndex].ModuleMaxmumTotalPower = tb_ModuleMaxmumTotalPower.Text.Trim();
                            config.Source[config.Index].DeviceS12500XFDataList1[cmb_ModuleContent.SelectedIndex].ModuleTypicalTotalPower = tb_TypicalTotalPower.Text.Trim();
                            SetPowerConfigResult();
                        }
                    };
            }
            //业务板
            else
            {
                // Interface rows: the picker covers every group from index 3 on, and each display
                // text is mapped to its group index in iDicIndex and its item index in iDicNumber.
                // The two dictionaries are shared by all rows and are refilled identically for
                // each row, so every row's handlers resolve the same way. DynamicCreateControl
                // must have created them beforehand.
                cmb_ModuleContent.Items.Clear();
                iDicIndex.Clear();
                iDicNumber.Clear();
                //由于给左边的下拉框添加文本信息，在处理时候通过判断业务板和风扇主控板和网板的行数，定义iDicIndex和iDicnumber这个变化来进行下拉框文本赋值改变
                //为左边的模块下拉框左右索引赋值【按照下拉框需要文本的格式】
                for (int j = 3; j < config.Source.Count; j++)
                {
                    for (int i = 0; i < config.Source[j].DeviceS12500XFDataList1.Count; i++)
                    {
                        // For example, an interface group named G holding items A and B yields the
                        // entries "G A" and "G B", mapped to group 3 with items 0 and 1. Two items
                        // with the same display text make the dictionary Add throw.
                        cmb_ModuleContent.Items.Add(config.Source[j].ModuleName + " " + config.Source[j].DeviceS12500XFDataList1[i].ModuleName);
                        //左右索引值保存在字典中
                        iDicIndex.Add(config.Source[j].ModuleName + " " + config.Source[j].DeviceS12500XFDataList1[i].ModuleName, j);
                        //保存i值
                        iDicNumber.Add(config.Source[j].ModuleName + " " + config.Source[j].DeviceS12500XFDataList1[i].ModuleName, i);
                    }

                }
                // config.SelectedIndex must fall within the combined list. With nothing selected,
                // SelectedItem is null and every lookup below throws.
                cmb_ModuleContent.SelectedIndex = config.SelectedIndex;
                ToolTipService.SetToolTip(cmb_ModuleContent, cmb_ModuleContent.Text.ToString());

                //判断业务板的数据加载形式的不同赋值不同
                if (config.ConfigControlType == ControlType.Default)
                {
                    // Default type: each figure is found by resolving the selected display text
                    // through both dictionaries to a single item.
                    tb_ModuleMaxmumPower.Text = config.Source[iDicIndex[cmb_ModuleContent.SelectedItem.ToString()]].DeviceS12500XFDataList1[iDicNumber[cmb_ModuleContent.SelectedItem.ToString()]].ModuleMaxmumPower;
                    ToolTipService.SetToolTip(tb_ModuleMaxmumPower, tb_ModuleMaxmumPower.Text.Trim());
                    tb_ModuleMaxmumTotalPower.Text = config.Source[iDicIndex[cmb_ModuleContent.SelectedItem.ToString()]].DeviceS12500XFDataList1[iDicNumber[cmb_ModuleContent.SelectedItem.ToString()]].ModuleMaxmumTotalPower;
                    ToolTipService.SetToolTip(tb_ModuleMaxmumTotalPower, tb_ModuleMaxmumTotalPower.Text.Trim());
                    tb_TypicalTotalPower.Text = config.Source[iDicIndex[cmb_ModuleContent.SelectedItem.ToString()]].DeviceS12500XFDataList1[iDicNumber[cmb_ModuleContent.SelectedItem.ToString()]].ModuleTypicalTotalPower;
                    ToolTipService.SetToolTip(tb_TypicalTotalPower, tb_TypicalTotalPower.Text.Trim());
                    tb_TypicalPower.Text = config.Source[iDicIndex[cmb_ModuleContent.SelectedItem.ToString()]].DeviceS12500XFDataList1[iDicNumber[cmb_ModuleContent.SelectedItem.ToString()]].ModuleTypicalPower;
                    ToolTipService.SetToolTip(tb_TypicalPower, tb_TypicalPower.Text.Trim());
                    tb_ConfigurationQuantity.Visibility = Visibility.Collapsed;
                    cmb_ConfigurationQuantity.Visibility = Visibility.Visible;
                    txb_ConfigurationQuantity.Visibility = Visibility.Collapsed;
                    cmb_ConfigurationQuantity.Items.Clear();
                    for (int i = config.MinConfigNum; i <= config.MaxConfigNum; i++)
                    {
                        cmb_ConfigurationQuantity.Items.Add(i.ToString());
                    }
                    cmb_ConfigurationQuantity.Text = config.Source[iDicIndex[cmb_ModuleContent.SelectedItem.ToString()]].DeviceS12500XFDataList1[iDicNumber[cmb_ModuleContent.SelectedItem.ToString()]].ConfigurationQuantity;
                    SetPowerConfigResult();
                    // Switching items shows the new item's stored quantity and per-module figures.
                    // The two total blocks keep their last text until a quantity is chosen.
                    cmb_ModuleContent.SelectionChanged += delegate
                    {
                        ToolTipService.SetToolTip(cmb_ModuleContent, cmb_ModuleContent.SelectedItem.ToString());
                        cmb_ConfigurationQuantity.Text = config.Source[iDicIndex[cmb_ModuleContent.SelectedItem.ToString()]].DeviceS12500XFDataList1[iDicNumber[cmb_ModuleContent.SelectedItem.ToString()]].ConfigurationQuantity;
                        tb_ModuleMaxmumPower.Text = config.Source[iDicIndex[cmb_ModuleContent.SelectedItem.ToString()]].DeviceS12500XFDataList1[iDicNumber[cmb_ModuleContent.SelectedItem.ToString()]].ModuleMaxmumPower;
                        ToolTipService.SetToolTip(tb_ModuleMaxmumPower, tb_ModuleMaxmumPower.Text.Trim());
                        tb_TypicalPower.Text = config.Source[iDicIndex[cmb_ModuleContent.SelectedItem.ToString()]].DeviceS12500XFDataList1[iDicNumber[cmb_ModuleContent.SelectedItem.ToString()]].ModuleTypicalPower;
                        ToolTipService.SetToolTip(tb_TypicalPower, tb_TypicalPower.Text.Trim());
                        SetPowerConfigResult();
                    };
                    cmb_ConfigurationQuantity.SelectionChanged += delegate
                    {
                        if (cmb_ConfigurationQuantity.SelectedItem != null)
                        {
                            // The totals are cleared and then recomputed. The order matters: the
                            // quantity is stored first, then both totals are multiplied out and
                            // stored, then the recalculation runs.
                            tb_ModuleMaxmumTotalPower.Text = "";
                            tb_TypicalTotalPower.Text = "";
                            config.Source[iDicIndex[cmb_ModuleContent.SelectedItem.ToString()]].DeviceS12500XFDataList1[iDicNumber[cmb_ModuleContent.SelectedItem.ToString()]].ConfigurationQuantity = cmb_ConfigurationQuantity.SelectedItem.ToString();
                            tb_ModuleMaxmumTotalPower.Text = (double.Parse(cmb_ConfigurationQuantity.SelectedItem.ToString()) * double.Parse(config.Source[iDicIndex[cmb_ModuleContent.SelectedItem.ToString()]].DeviceS12500XFDataList1[iDicNumber[cmb_ModuleContent.SelectedItem.ToString()]].ModuleMaxmumPower)).ToString();
                            ToolTipService.SetToolTip(tb_ModuleMaxmumTotalPower, tb_ModuleMaxmumTotalPower.Text.Trim());
                            tb_TypicalTotalPower.Text = (double.Parse(cmb_ConfigurationQuantity.SelectedItem.ToString()) * double.Parse(config.Source[iDicIndex[cmb_ModuleContent.SelectedItem.ToString()]].DeviceS12500XFDataList1[iDicNumber[cmb_ModuleContent.SelectedItem.ToString()]].ModuleTypicalPower)).ToString();
                            ToolTipService.SetToolTip(tb_TypicalTotalPower, tb_TypicalTotalPower.Text.Trim());
                            config.Source[iDicIndex[cmb_ModuleContent.SelectedItem.ToString()]].DeviceS12500XFDataList1[iDicNumber[cmb_ModuleContent.SelectedItem.ToString()]].ModuleMaxmumTotalPower = tb_ModuleMaxmumTotalPower.Text.Trim();
                            config.Source[iDicIndex[cmb_ModuleContent.SelectedItem.ToString()]].DeviceS12500XFDataList1[iDicNumber[cmb_ModuleContent.SelectedItem.ToString()]].ModuleTypicalTotalPower = tb_TypicalTotalPower.Text.Trim();
                            SetPowerConfigResult();
                        }
                    };
                }
                //当业务板数据加载形式不同时，进行不同的赋值
                if (config.ConfigControlType == ControlType.TextBox)
                {
                    // Text-box type: the initial figures are the same, but the quantity is typed.
                    // The box starts empty, because its text is only filled when the item choice
                    // changes.
                    tb_ModuleMaxmumPower.Text = config.Source[iDicIndex[cmb_ModuleContent.SelectedItem.ToString()]].DeviceS12500XFDataList1[iDicNumber[cmb_ModuleContent.SelectedItem.ToString()]].ModuleMaxmumPower;
                    ToolTipService.SetToolTip(tb_ModuleMaxmumPower, tb_ModuleMaxmumPower.Text.Trim());
                    tb_ModuleMaxmumTotalPower.Text = config.Source[iDicIndex[cmb_ModuleContent.SelectedItem.ToString()]].DeviceS12500XFDataList1[iDicNumber[cmb_ModuleContent.SelectedItem.ToString()]].ModuleMaxmumTotalPower;
                    ToolTipService.SetToolTip(tb_ModuleMaxmumTotalPower, tb_ModuleMaxmumTotalPower.Text.Trim());
                    tb_TypicalTotalPower.Text = config.Source[iDicIndex[cmb_ModuleContent.SelectedItem.ToString()]].DeviceS12500XFDataList1[iDicNumber[cmb_ModuleContent.SelectedItem.ToString()]].ModuleTypicalTotalPower;
                    ToolTipService.SetToolTip(tb_TypicalTotalPower, tb_TypicalTotalPower.Text.Trim());
                    tb_TypicalPower.Text = config.Source[iDicIndex[cmb_ModuleContent.SelectedItem.ToString()]].DeviceS12500XFDataList1[iDicNumber[cmb_ModuleContent.SelectedItem.ToString()]].ModuleTypicalPower;
                    ToolTipService.SetToolTip(tb_TypicalPower, tb_TypicalPower.Text.Trim());
                    txb_ConfigurationQuantity.Visibility = Visibility.Visible;
                    cmb_ConfigurationQuantity.Visibility = Visibility.Collapsed;
                    tb_ConfigurationQuantity.Visibility = Visibility.Collapsed;
                    SetPowerConfigResult();
                    cmb_ModuleContent.SelectionChanged += delegate
                    {
                        ToolTipService.SetToolTip(cmb_ModuleContent, cmb_ModuleContent.SelectedItem.ToString());
                        txb_ConfigurationQuantity.Text = config.Source[iDicIndex[cmb_ModuleContent.SelectedItem.ToString()]].DeviceS12500XFDataList1[iDicNumber[cmb_ModuleContent.SelectedItem.ToString()]].ConfigurationQuantity;
                        tb_ModuleMaxmumPower.Text = config.Source[iDicIndex[cmb_ModuleContent.SelectedItem.ToString()]].DeviceS12500XFDataList1[iDicNumber[cmb_ModuleContent.SelectedItem.ToString()]].ModuleMaxmumPower;
                        ToolTipService.SetToolTip(tb_ModuleMaxmumPower, tb_ModuleMaxmumPower.Text.Trim());
                        tb_TypicalPower.Text = config.Source[iDicIndex[cmb_ModuleContent.SelectedItem.ToString()]].DeviceS12500XFDataList1[iDicNumber[cmb_ModuleContent.SelectedItem.ToString()]].ModuleTypicalPower;
                        ToolTipService.SetToolTip(tb_TypicalPower, tb_TypicalPower.Text.Trim());
                        SetPowerConfigResult();
                    };
                    txb_ConfigurationQuantity.LostFocus += delegate
                    {
                        // On leaving the box, empty or whitespace text, or text not made only of
                        // digits after trimming, resets the quantity text and both totals to "0"
                        // and stores the zero totals. In those cases the item's stored quantity
                        // itself is left unchanged.
                        if (!string.IsNullOrWhiteSpace(txb_ConfigurationQuantity.Text))
                        {
                            if (!Regex.IsMatch(txb_ConfigurationQuantity.Text.Trim(), "^\\d+$"))
                            {
                                txb_ConfigurationQuantity.Text = "0";
                                tb_ModuleMaxmumTotalPower.Text = "0";
                                ToolTipService.SetToolTip(tb_ModuleMaxmumTotalPower, tb_ModuleMaxmumTotalPower.Text.Trim());
                                tb_TypicalTotalPower.Text = "0";
                                ToolTipService.SetToolTip(tb_TypicalTotalPower, tb_TypicalTotalPower.Text.Trim());
                                config.Source[iDicIndex[cmb_ModuleContent.SelectedItem.ToString()]].DeviceS12500XFDataList1[iDicNumber[cmb_ModuleContent.SelectedItem.ToString()]].ModuleMaxmumTotalPower = tb_ModuleMaxmumTotalPower.Text.Trim();
                                config.Source[iDicIndex[cmb_ModuleContent.SelectedItem.ToString()]].DeviceS12500XFDataList1[iDicNumber[cmb_ModuleContent.SelectedItem.ToString()]].ModuleTypicalTotalPower = tb_TypicalTotalPower.Text.Trim();
                                SetPowerConfigResult();
                            }
                            else
                            {
                                // Digits only: for example " 4 " trims to "4", and with per-module
                                // max 350 and typical 280 the totals become 1400 and 1120. They
                                // are stored on the item together with the quantity.
                                tb_ModuleMaxmumTotalPower.Text = string.Empty;
                                tb_TypicalTotalPower.Text = string.Empty;
                                //数据改变
                                config.Source[iDicIndex[cmb_ModuleContent.SelectedItem.ToString()]].DeviceS12500XFDataList1[iDicNumber[cmb_ModuleContent.SelectedItem.ToString()]].ConfigurationQuantity = txb_ConfigurationQuantity.Text.Trim();
                                tb_ModuleMaxmumTotalPower.Text = (double.Parse(txb_ConfigurationQuantity.Text.Trim()) * double.Parse(config.Source[iDicIndex[cmb_ModuleContent.SelectedItem.ToString()]].DeviceS12500XFDataList1[iDicNumber[cmb_ModuleContent.SelectedItem.ToString()]].ModuleMaxmumPower)).ToString();
                                ToolTipService.SetToolTip(tb_ModuleMaxmumTotalPower, tb_ModuleMaxmumTotalPower.Text.Trim());
                                tb_TypicalTotalPower.Text = (double.Parse(txb_ConfigurationQuantity.Text.Trim()) * double.Parse(config.Source[iDicIndex[cmb_ModuleContent.SelectedItem.ToString()]].DeviceS12500XFDataList1[iDicNumber[cmb_ModuleContent.SelectedItem.ToString()]].ModuleTypicalPower)).ToString();
                                ToolTipService.SetToolTip(tb_TypicalTotalPower, tb_TypicalTotalPower.Text.Trim());
                                config.Source[iDicIndex[cmb_ModuleContent.SelectedItem.ToString()]].DeviceS12500XFDataList1[iDicNumber[cmb_ModuleContent.SelectedItem.ToString()]].ModuleMaxmumTotalPower = tb_ModuleMaxmumTotalPower.Text.Trim();
                                config.Source[iDicIndex[cmb_ModuleContent.SelectedItem.ToString()]].DeviceS12500XFDataList1[iDicNumber[cmb_ModuleContent.SelectedItem.ToString()]].ModuleTypicalTotalPower = tb_TypicalTotalPower.Text.Trim();
                                SetPowerConfigResult();
                            }

                        }
                        else
                        {
                            // The empty case mirrors the non-digit case and also recalculates with
                            // zero totals.
                            txb_ConfigurationQuantity.Text = "0";
                            tb_ModuleMaxmumTotalPower.Text = "0";
                            ToolTipService.SetToolTip(tb_ModuleMaxmumTotalPower, tb_ModuleMaxmumTotalPower.Text.Trim());
                            tb_TypicalTotalPower.Text = "0";
                            ToolTipService.SetToolTip(tb_TypicalTotalPower, tb_TypicalTotalPower.Text.Trim());
                            config.Source[iDicIndex[cmb_ModuleContent.SelectedItem.ToString()]].DeviceS12500XFDataList1[iDicNumber[cmb_ModuleContent.SelectedItem.ToString()]].ModuleMaxmumTotalPower = tb_ModuleMaxmumTotalPower.Text.Trim();
                            config.Source[iDicIndex[cmb_ModuleContent.SelectedItem.ToString()]].DeviceS12500XFDataList1[iDicNumber[cmb_ModuleContent.SelectedItem.ToString()]].ModuleTypicalTotalPower = tb_TypicalTotalPower.Text.Trim();
                            SetPowerConfigResult();
                        }

                    };
                    txb_ConfigurationQuantity.GotFocus += delegate
                    {
                        // Selecting all on focus lets a newly typed number replace the old one.
                        txb_ConfigurationQuantity.SelectAll();
                    };
                }
                #endregion
            }

        }

        /// <summary>
        /// 根据不同的设备类型生成不同的Grid模块界面
        /// </summary>
        /// <param name="grid">展示的Grid</param>
        public void DynamicCreateControl(Grid grid)
        {
            //创建一个左索引右索引字典
            iDicIndex = new Dictionary<string, int>();
            // Fresh dictionaries are created on every call, before any interface row is built, so
            // the Clear calls in LoadControlTemplate never meet null. Rows are only added to the
            // grid, never removed, so a grid without earlier rows is expected. An unknown model
            // adds nothing.
            iDicNumber = new Dictionary<string, int>();
            switch (_currentDevice)
            {
                case "S12516X-AF (Arad)":
                    #region 创建12516XAF的Grid
                    #region 创建风扇
                    grid.RowDefinitions.Add(new RowDefinition());
                    // Every row follows one pattern: add a RowDefinition, build a config from a
                    // group position (0 fans, 1 main control, 2 fabric), the shared list, the grid
                    // and its numeric settings, then let LoadControlTemplate place the controls
                    // and attach handlers. Repeated rows of one group differ only in their row
                    // argument and trailing argument.
                    DeviceConfigDictionary fsconfig1 = new DeviceConfigDictionary(0, DeviceS12500XFDataList, grid, false, ControlType.Default, 1, 1, 6, 0);
                    LoadControlTemplate(fsconfig1);
                    #endregion
                    #region 创建主控板
                    grid.RowDefinitions.Add(new RowDefinition());
                    DeviceConfigDictionary mkbconfig1 = new DeviceConfigDictionary(1, DeviceS12500XFDataList, grid, false, ControlType.Default, 2, 0, 2, 0);
                    LoadControlTemplate(mkbconfig1);
                    #endregion
                    #region 创建主控板2
                    grid.RowDefinitions.Add(new RowDefinition());
                    DeviceConfigDictionary mkbconfig2 = new DeviceConfigDictionary(1, DeviceS12500XFDataList, grid, false, ControlType.Default, 3, 0, 2, 1);
                    LoadControlTemplate(mkbconfig2);
                    #endregion
                    #region 创建网板
                    grid.RowDefinitions.Add(new RowDefinition());
                    DeviceConfigDictionary wbconfig1 = new DeviceConfigDictionary(2, DeviceS12500XFDataList, grid, false, ControlType.Default, 4, 0, 6, 0);
                    LoadControlTemplate(wbconfig1);
                    #endregion
                    #region 创建网板2
                    grid.RowDefinitions.Add(new RowDefinition());
                    DeviceConfigDictionary wbconfig2 = new DeviceConfigDictionary(2, DeviceS12500XFDataList, grid, false, ControlType.Default, 5, 0, 6, 1);
                    LoadControlTemplate(wbconfig2);
                    #endregion
                    #region 创建网板3
                    grid.RowDefinitions.Add(new RowDefinition());
                    DeviceConfigDictionary wbconfig3 = new DeviceConfigDictionary(2, DeviceS12500XFDataList, grid, false, ControlType.Default, 6, 0, 6, 2);
                    LoadControlTemplate(wbconfig3);
                    #endregion
                    // Interface rows are numbered after the fixed rows (7 + i here), and every one
                    // lists all interface items; this layout builds 16 of them.
                    for (int i = 0; i < 16; i++)
                    {
                        #region 创建业务板下拉框，设备选择-12516AF
                        grid.RowDefinitions.Add(new RowDefinition());
                        DeviceConfigDictionary jkbconfig1 = new DeviceConfigDictionary(DeviceS12500XFDataList, grid, true, ControlType.ComoBox, 7 + i, 0, 16, i);
                        LoadControlTemplate(jkbconfig1);
                        #endregion
                    }
                    #endregion
                    break;
                case "S12508X-AF (Arad)":
                    #region 创建12508XAF的Grid
                    #region 创建风扇
                    grid.RowDefinitions.Add(new RowDefinition());
                    DeviceConfigDictionary fsconfig2 = new DeviceConfigDictionary(0, DeviceS12500XFDataList, grid, false, ControlType.Default, 1, 1, 6, 0);
                    LoadControlTemplate(fsconfig2);
                    #endregion
                    #region 创建主控板
                    grid.RowDefinitions.Add(new RowDefinition());
                    DeviceConfigDictionary mkbconfig3 = new DeviceConfigDictionary(1, DeviceS12500XFDataList, grid, false, ControlType.Default, 2, 0, 2, 0);
                    LoadControlTemplate(mkbconfig3);
                    #endregion
                    #region 创建主控板2
                    grid.RowDefinitions.Add(new RowDefinition());
                    DeviceConfigDictionary mkbconfig4 = new DeviceConfigDictionary(1, DeviceS12500XFDataList, grid, false, ControlType.Default, 3, 0, 2, 1);
                    LoadControlTemplate(mkbconfig4);
                    #endregion
                    #region 创建网板
                    grid.RowDefinitions.Add(new RowDefinition());
                    DeviceConfigDictionary wbconfig4 = new DeviceConfigDictionary(2, DeviceS12500XFDataList, grid, false, ControlType.Default, 4, 0, 6, 0);
                    LoadControlTemplate(wbconfig4);
                    #endregion
                    #region 创建网板2
                    grid.RowDefinitions.Add(new RowDefinition());
                    DeviceConfigDictionary wbconfig5 = new DeviceConfigDictionary(2, DeviceS12500XFDataList, grid, false, ControlType.Default, 5, 0, 6, 1);
                    LoadControlTemplate(wbconfig5);
                    #endregion
                    // This layout has two fabric rows and eight interface rows starting at row 6.
                    for (int i = 0; i < 8; i++)
                    {
                        #region 创建业务板下拉框，设备选择-12508AF
                        grid.RowDefinitions.Add(new RowDefinition());
                        DeviceConfigDictionary jkbconfig2 = new DeviceConfigDictionary(DeviceS12500XFDataList, grid, true, ControlType.ComoBox, 6 + i, 0, 8, i);
                        LoadControlTemplate(jkbconfig2);
                        #endregion
                    }
                    #endregion
                    break;
                case "S12504X-AF (Arad)":
                    #region 创建12504XAF的Grid
                    #region 创建风扇
                    grid.RowDefinitions.Add(new RowDefinition());
                    DeviceConfigDictionary fsconfig3 = new DeviceConfigDictionary(0, DeviceS12500XFDataList, grid, false, ControlType.Default, 1, 1, 6, 0);
                    LoadControlTemplate(fsconfig3);
                    #endregion
                    #region 创建主控板
                    grid.RowDefinitions.Add(new RowDefinition());
                    DeviceConfigDictionary mkbconfig5 = new DeviceConfigDictionary(1, DeviceS12500XFDataList, grid, false, ControlType.Default, 2, 0, 2, 0);
                    LoadControlTemplate(mkbconfig5);
                    #endregion
                    #region 创建网板
                    grid.RowDefinitions.Add(new RowDefinition());
                    DeviceConfigDictionary wbconfig6 = new DeviceConfigDictionary(2, DeviceS12500XFDataList, grid, false, ControlType.Default, 3, 0, 6, 0);
                    LoadControlTemplate(wbconfig6);
                    #endregion
                    // This layout has single main control and fabric rows, and four interface rows
                    // starting at row 4.
                    for (int i = 0; i < 4; i++)
                    {
                        #region 创建四个业务板下拉框，设备选择-12504AF
                        grid.RowDefinitions.Add(new RowDefinition());
                        DeviceConfigDictionary jkbconfig3 = new DeviceConfigDictionary(DeviceS12500XFDataList, grid, true, ControlType.ComoBox, 4 + i, 0, 4, i);
                        LoadControlTemplate(jkbconfig3);
                        #endregion
                    }
                    #endregion
                    break;
                case "S12504X-AF (Jericho)":
                    #region 创建12504XAF_JURICHO的Grid
                    #region 创建风扇
                    grid.RowDefinitions.Add(new RowDefinition());
                    DeviceConfigDictionary fsconfig4 = new DeviceConfigDictionary(0, DeviceS12500XFDataList, grid, false, ControlType.Default, 1, 1, 6, 0);
                    LoadControlTemplate(fsconfig4);
                    #endregion
                    #region 创建主控板
                    grid.RowDefinitions.Add(new RowDefinition());
                    DeviceConfigDictionary mkbconfig6 = new DeviceConfigDictionary(1, DeviceS12500XFDataList, grid, false, ControlType.Default, 2, 0, 2, 0);
                    LoadControlTemplate(mkbconfig6);
                    #endregion
                    #region 创建主控板2
                    grid.RowDefinitions.Add(new RowDefinition());
                    DeviceConfigDictionary mkbconfig7 = new DeviceConfigDictionary(1, DeviceS12500XFDataList, grid, false, ControlType.Default, 3, 0, 2, 1);
                    LoadControlTemplate(mkbconfig7);
                    #endregion
                    #region 创建网板
                    grid.RowDefinitions.Add(new RowDefinition());
                    DeviceConfigDictionary wbconfig7 = new DeviceConfigDictionary(2, DeviceS12500XFDataList, grid, false, ControlType.Default, 4, 1, 6, 0);
                    LoadControlTemplate(wbconfig7);
                    #endregion
                    // This layout has four interface rows starting after the single fabric row, at
                    // row 5.
                    for (int i = 0; i < 4; i++)
                    {
                        #region 创建四个业务板下拉框，设备选择-12504X-AF-JURICHO
                        grid.RowDefinitions.Add(new RowDefinition());
                        DeviceConfigDictionary jkbconfig4 = new DeviceConfigDictionary(DeviceS12500XFDataList, grid, true, ControlType.ComoBox, 5 + i, 0, 4, i);
                        LoadControlTemplate(jkbconfig4);
                        #endregion
                    }
                    #endregion
                    break;
                case "S12508X-AF (Jericho)":
                    #region 创建12508XAF JURICHO的Grid
                    #region 创建风扇
                    grid.RowDefinitions.Add(new RowDefinition());
                    DeviceConfigDictionary fsconfig5 = new DeviceConfigDictionary(0, DeviceS12500XFDataList, grid, false, ControlType.Default, 1, 1, 6, 0);
                    LoadControlTemplate(fsconfig5);
                    #endregion
                    #region 创建主控板1
                    grid.RowDefinitions.Add(new RowDefinition());
                    DeviceConfigDictionary mkbconfig8 = new DeviceConfigDictionary(1, DeviceS12500XFDataList, grid, false, ControlType.Default, 2, 0, 2, 0);
                    LoadControlTemplate(mkbconfig8);
                    #endregion
                    #region 创建主控板2
                    grid.RowDefinitions.Add(new RowDefinition());
                    DeviceConfigDictionary mkbconfig9 = new DeviceConfigDictionary(1, DeviceS12500XFDataList, grid, false, ControlType.Default, 3, 0, 2, 1);
                    LoadControlTemplate(mkbconfig9);
                    #endregion
                    #region 创建主控板3
                    grid.RowDefinitions.Add(new RowDefinition());
                    DeviceConfigDictionary mkbconfig10 = new DeviceConfigDictionary(1, DeviceS12500XFDataList, grid, false, ControlType.Default, 4, 0, 2, 2);
                    LoadControlTemplate(mkbconfig10);
                    #endregion
                    #region 创建网板1
                    grid.RowDefinitions.Add(new RowDefinition());
                    DeviceConfigDictionary wbconfig8 = new DeviceConfigDictionary(2, DeviceS12500XFDataList, grid, false, ControlType.Default, 5, 0, 6, 0);
                    LoadControlTemplate(wbconfig8);
                    #endregion
                    #region 创建网板2
                    grid.RowDefinitions.Add(new RowDefinition());
                    DeviceConfigDictionary wbconfig9 = new DeviceConfigDictionary(2, DeviceS12500XFDataList, grid, false, ControlType.Default, 6, 0, 6, 1);
                    LoadControlTemplate(wbconfig9);
                    #endregion
                    // This layout has three main control rows and two fabric rows, followed by
                    // eight interface rows from row 7.
                    for (int i = 0; i < 8; i++)
                    {
                        #region 创建业务板下拉框，设备选择-12508X-AF-JURICHO
                        grid.RowDefinitions.Add(new RowDefinition());
                        DeviceConfigDictionary jkbconfig5 = new DeviceConfigDictionary(DeviceS12500XFDataList, grid, true, ControlType.ComoBox, 7 + i, 0, 8, i);
                        LoadControlTemplate(jkbconfig5);
                        #endregion
                    }
                    #endregion
                    break;
                case "S12512X-AF (Jericho)":
                    #region 创建12512XAFJurich的Grid
                    #region 创建风扇
                    grid.RowDefinitions.Add(new RowDefinition());
                    DeviceConfigDictionary fsconfig6 = new DeviceConfigDictionary(0, DeviceS12500XFDataList, grid, false, ControlType.Default, 1, 1, 6, 0);
                    LoadControlTemplate(fsconfig6);
                    #endregion
                    #region 创建主控板
                    grid.RowDefinitions.Add(new RowDefinition());
                    DeviceConfigDictionary mkbconfig11 = new DeviceConfigDictionary(1, DeviceS12500XFDataList, grid, false, ControlType.Default, 2, 0, 2, 0);
                    LoadControlTemplate(mkbconfig11);
                    #endregion
                    #region 创建主控板2
                    grid.RowDefinitions.Add(new RowDefinition());
                    DeviceConfigDictionary mkbconfig12 = new DeviceConfigDictionary(1, DeviceS12500XFDataList, grid, false, ControlType.Default, 3, 0, 2, 1);
                    LoadControlTemplate(mkbconfig12);
                    #endregion
                    #region 创建主控板3
                    grid.RowDefinitions.Add(new RowDefinition());
                    DeviceConfigDictionary mkbconfig13 = new DeviceConfigDictionary(1, DeviceS12500XFDataList, grid, false, ControlType.Default, 4, 0, 2, 2);
                    LoadControlTemplate(mkbconfig13);
                    #endregion
                    #region 创建网板
                    grid.RowDefinitions.Add(new RowDefinition());
                    DeviceConfigDictionary wbconfig10 = new DeviceConfigDictionary(2, DeviceS12500XFDataList, grid, false, ControlType.Default, 5, 1, 6, 0);
                    LoadControlTemplate(wbconfig10);
                    #endregion
                    // This layout builds nine interface rows from row 6, after three main control
                    // rows and one fabric row.
                    for (int i = 0; i < 9; i++)
                    {
                        #region 创建业务板下拉框，设备选择-12512X-AF-JURICHO
                        grid.RowDefinitions.Add(new RowDefinition());
                        DeviceConfigDictionary jkbconfig6 = new DeviceConfigDictionary(DeviceS12500XFDataList, grid, true, ControlType.ComoBox, 6 + i, 0, 12, i);
                        LoadControlTemplate(jkbconfig6);
                        #endregion
                    }
                    #endregion
                    break;
                case "S12516X-AF (Jericho)":
                    #region 创建12516XAFJurich的Grid
                    #region 创建风扇
                    grid.RowDefinitions.Add(new RowDefinition());
                    DeviceConfigDictionary fsconfig7 = new DeviceConfigDictionary(0, DeviceS12500XFDataList, grid, false, ControlType.Default, 1, 1, 6, 0);
                    LoadControlTemplate(fsconfig7);
                    #endregion
                    #region 创建主控板
                    grid.RowDefinitions.Add(new RowDefinition());
                    DeviceConfigDictionary mkbconfig14 = new DeviceConfigDictionary(1, DeviceS12500XFDataList, grid, false, ControlType.Default, 2, 0, 2, 0);
                    LoadControlTemplate(mkbconfig14);
                    #endregion
                    #region 创建主控板2
                    grid.RowDefinitions.Add(new RowDefinition());
                    DeviceConfigDictionary mkbconfig15 = new DeviceConfigDictionary(1, DeviceS12500XFDataList, grid, false, ControlType.Default, 3, 0, 2, 1);
                    LoadControlTemplate(mkbconfig15);
                    #endregion
                    #region 创建主控板3
                    grid.RowDefinitions.Add(new RowDefinition());
                    DeviceConfigDictionary mkbconfig16 = new DeviceConfigDictionary(1, DeviceS12500XFDataList, grid, false, ControlType.Default, 4, 0, 2, 2);
                    LoadControlTemplate(mkbconfig16);
                    #endregion
                    #region 创建网板
                    grid.RowDefinitions.Add(new RowDefinition());
                    DeviceConfigDictionary wbconfig11 = new DeviceConfigDictionary(2, DeviceS12500XFDataList, grid, false, ControlType.Default, 5, 0, 6, 0);
                    LoadControlTemplate(wbconfig11);
                    #endregion
                    #region 创建网板2
                    grid.RowDefinitions.Add(new RowDefinition());
                    DeviceConfigDictionary wbconfig12 = new DeviceConfigDictionary(2, DeviceS12500XFDataList, grid, false, ControlType.Default, 6, 0, 6, 1);
                    LoadControlTemplate(wbconfig12);
                    #endregion
                    // This layout builds nine interface rows from row 7, after two fabric rows.
                    for (int i = 0; i < 9; i++)
                    {
                        #region 创建业务板下拉框，设备选择-12516X-AF-JURICHO
                        grid.RowDefinitions.Add(new RowDefinition());
                        DeviceConfigDictionary jkbconfig7 = new DeviceConfigDictionary(DeviceS12500XFDataList, grid, true, ControlType.ComoBox, 7 + i, 0, 16, i);
                        LoadControlTemplate(jkbconfig7);
                        #endregion
                    }
                    #endregion
                    break;
                case "S12516X-AF (Jericho)高功率风扇":
                    #region 创建12516XAFJuricho高功率风扇的Grid
                    #region 创建风扇
                    grid.RowDefinitions.Add(new RowDefinition());
                    DeviceConfigDictionary fsconfig8 = new DeviceConfigDictionary(0, DeviceS12500XFDataList, grid, false, ControlType.Default, 1, 1, 6, 0);
                    LoadControlTemplate(fsconfig8);
                    #endregion
                    #region 创建主控板
                    grid.RowDefinitions.Add(new RowDefinition());
                    DeviceConfigDictionary mkbconfig17 = new DeviceConfigDictionary(1, DeviceS12500XFDataList, grid, false, ControlType.Default, 2, 0, 2, 0);
                    LoadControlTemplate(mkbconfig17);
                    #endregion
                    #region 创建主控板2
                    grid.RowDefinitions.Add(new RowDefinition());
                    DeviceConfigDictionary mkbconfig18 = new DeviceConfigDictionary(1, DeviceS12500XFDataList, grid, false, ControlType.Default, 3, 0, 2, 1);
                    LoadControlTemplate(mkbconfig18);
                    #endregion
                    #region 创建主控板3
                    grid.RowDefinitions.Add(new RowDefinition());
                    DeviceConfigDictionary mkbconfig19 = new DeviceConfigDictionary(1, DeviceS12500XFDataList, grid, false, ControlType.Default, 4, 0, 2, 2);
                    LoadControlTemplate(mkbconfig19);
                    #endregion
                    #region 创建网板
                    grid.RowDefinitions.Add(new RowDefinition());
                    DeviceConfigDictionary wbconfig13 = new DeviceConfigDictionary(2, DeviceS12500XFDataList, grid, false, ControlType.Default, 5, 0, 6, 0);
                    LoadControlTemplate(wbconfig13);
                    #endregion
                    #region 创建网板2
                    grid.RowDefinitions.Add(new RowDefinition());
                    DeviceConfigDictionary wbconfig14 = new DeviceConfigDictionary(2, DeviceS12500XFDataList, grid, false, ControlType.Default, 6, 0, 6, 1);
                    LoadControlTemplate(wbconfig14);
                    #endregion
                    #region 创建网板3
                    grid.RowDefinitions.Add(new RowDefinition());
                    DeviceConfigDictionary wbconfig15 = new DeviceConfigDictionary(2, DeviceS12500XFDataList, grid, false, ControlType.Default, 7, 0, 6, 2);
                    LoadControlTemplate(wbconfig15);
                    #endregion
                    // This layout builds ten interface rows from row 8, after three fabric rows.
                    for (int i = 0; i < 10; i++)
                    {
                        #region 创建业务板下拉框，设备选择-12516X-AF-JURICHO高功率风扇
                        grid.RowDefinitions.Add(new RowDefinition());
                        DeviceConfigDictionary jkbconfig8 = new DeviceConfigDictionary(DeviceS12500XFDataList, grid, true, ControlType.ComoBox, 8 + i, 0, 16, i);
                        LoadControlTemplate(jkbconfig8);
                        #endregion
                    }
                    #endregion
                    break;
                case "S12504X-AF (Jericho)高功率风扇":
                    #region 创建12504XAF_JURICHO高功率风扇的Grid
                    #region 创建风扇
                    grid.RowDefinitions.Add(new RowDefinition());
                    DeviceConfigDictionary fsconfig9 = new DeviceConfigDictionary(0, DeviceS12500XFDataList, grid, false, ControlType.Default, 1, 1, 6, 0);
                    LoadControlTemplate(fsconfig9);
                    #endregion
                    #region 创建风扇2
                    // This layout has two fan rows reading the same fan group, so both rows show
                    // figures from that one group.
                    grid.RowDefinitions.Add(new RowDefinition());
                    DeviceConfigDictionary fsconfig10 = new DeviceConfigDictionary(0, DeviceS12500XFDataList, grid, false, ControlType.Default, 2, 1, 6, 1);
                    LoadControlTemplate(fsconfig10);
                    #endregion
                    #region 创建主控板
                    grid.RowDefinitions.Add(new RowDefinition());
                    DeviceConfigDictionary mkbconfig20 = new DeviceConfigDictionary(1, DeviceS12500XFDataList, grid, false, ControlType.Default, 3, 0, 2, 0);
                    LoadControlTemplate(mkbconfig20);
                    #endregion
                    #region 创建主控板2
                    grid.RowDefinitions.Add(new RowDefinition());
                    DeviceConfigDictionary mkbconfig21 = new DeviceConfigDictionary(1, DeviceS12500XFDataList, grid, false, ControlType.Default, 4, 0, 2, 1);
                    LoadControlTemplate(mkbconfig21);
                    #endregion
                    #region 创建主控板3
                    grid.RowDefinitions.Add(new RowDefinition());
                    DeviceConfigDictionary mkbconfig22 = new DeviceConfigDictionary(1, DeviceS12500XFDataList, grid, false, ControlType.Default, 5, 0, 2, 2);
                    LoadControlTemplate(mkbconfig22);
                    #endregion
                    #region 创建网板1
                    grid.RowDefinitions.Add(new RowDefinition());
                    DeviceConfigDictionary wbconfig16 = new DeviceConfigDictionary(2, DeviceS12500XFDataList, grid, false, ControlType.Default, 6, 0, 6, 0);
                    LoadControlTemplate(wbconfig16);
                    #endregion
                    #region 创建网板2
                    grid.RowDefinitions.Add(new RowDefinition());
                    DeviceConfigDictionary wbconfig17 = new DeviceConfigDictionary(2, DeviceS12500XFDataList, grid, false, ControlType.Default, 7, 0, 6, 1);
                    LoadControlTemplate(wbconfig17);
                    #endregion
                    #region 创建网板3
                    grid.RowDefinitions.Add(new RowDefinition());
                    DeviceConfigDictionary wbconfig18 = new DeviceConfigDictionary(2, DeviceS12500XFDataList, grid, false, ControlType.Default, 8, 0, 6, 2);
                    LoadControlTemplate(wbconfig18);
                    #endregion
                    // This layout builds four interface rows from row 9, after two fan, three main
                    // control and three fabric rows.
                    for (int i = 0; i < 4; i++)
                    {
                        #region 创建四个业务板下拉框，设备选择-12504X-AF-JURICHO高功率风扇
                        grid.RowDefinitions.Add(new RowDefinition());
                        DeviceConfigDictionary jkbconfig9 = new DeviceConfigDictionary(DeviceS12500XFDataList, grid, true, ControlType.ComoBox, 9 + i, 0, 4, i);
                        LoadControlTemplate(jkbconfig9);
                        #endregion
                    }
                    #endregion
                    break;
            }

            
        }

       
    }
}
