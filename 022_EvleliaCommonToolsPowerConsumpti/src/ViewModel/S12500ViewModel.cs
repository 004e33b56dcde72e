/*
 * Loads a chassis model's module catalogue from an embedded XML resource, builds one grid row of
 * pickers and read-outs per slot, and recomputes power, heat, power-module proposals, weights and
 * a configuration verdict whenever a quantity or the supply type changes. SelectChangedParam must
 * run first: it records the current model and fills DeviceS12500DataList, which
 * DynamicCreateControl then walks to create rows through LoadControlTemplate. Each row's event
 * handlers write the chosen quantity and the row totals back into the shared ModulesProperty items
 * and then call SetPowerConfigResult. That method sums every item and publishes the results
 * through bindable string properties. The label dictionaries iDicIndex and iDicNumber are shared
 * by all business-board rows and map a picker label back to its group and item.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using PowerConsumptionCalculateTool.Model;

using System.Xml;
using System.Reflection;

using log4net;

using Evlelia.CommonTools.PowerConsumptionCalculateTool.Utils;
using Evlelia.CommonTools.PowerConsumptionCalculateTool.Model;

namespace Evlelia.CommonTools.PowerConsumptionCalculateTool.ViewModel
{
    /// <summary>
    /// View model for the S12504, S12508 and S12518 chassis. Almost every bound value is a string,
    /// so any number read back for a calculation is parsed again with Convert or double.Parse
    /// inside a try block.
    /// </summary>
    public class S12500ViewModel : ViewModelBase
    {
        #region 私有字段
        /// <summary>
        /// Receives the full exception text when loading the XML or calculating fails; both of
        /// those methods swallow the exception after logging it.
        /// </summary>
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(S12500ViewModel)); //日志
        /// <summary>
        /// Set only by SelectChangedParam; SetPowerConfigResult and DynamicCreateControl compare it
        /// with "S12504", "S12508" and "S12518", and any other value makes both of them skip their
        /// model-specific work.
        /// </summary>
        private string _currentDevice;// 当前是哪种型号的设备
        /// <summary>
        /// Maps a business-row picker label ("group name" + space + "module name") to the index of
        /// its group in the source list; it is recreated by DynamicCreateControl and must exist
        /// before LoadControlTemplate builds a business row.
        /// </summary>
        Dictionary<string, int> iDicIndex; //字典集合
        /// <summary>
        /// Maps the same picker label to the index of the module inside that group's
        /// DeviceS12500DataList1, so the pair of dictionaries locates one ModulesProperty.
        /// </summary>
        Dictionary<string, int> iDicNumber; //字典集合

        /// <summary>
        /// Supply type chosen in the combo box: SetPowerConfigResult treats 0 as AC, 1 as -48 VDC
        /// and 2 as -60 VDC, and any other value leaves the total power at 0.
        /// </summary>
        int _selectedIndex; //下拉索引
        string _singlePowerModuleConfigProposal; //单电源模块配置建议
        string _doublePowerModuleConfigProposal; //双电源模块配置建议
        string _effectiveOutputPowerText;//有效输出功率
        string _moduleTotalPowerText;//模块总功耗
        string _systemHeatText;//整机发热量
        string _systemTotalPowerText;//整机总功耗
        /// <summary>
        /// Holds the number of business boards, which is the sum of quantities over every item
        /// whose ModuleType is not empty.
        /// </summary>
        string _confCount; //业务板数量
        string _configurationConclusion; //配置结论

        string _aCTotalWeight; //AC配置满载总重
        string _dCTotalWeight;//DC配置满载总重
        string _aCPowerWeight;//AC电源的总重
        string _dCPowerWeight;//DC电源的总重
        string _aCHostWeight;//AC主机总重
        string _dCHostWeight;//DC主机总重

        /// <summary>
        /// Starting width of the window, exposed through Width for binding.
        /// </summary>
        double _width = 835; //设置窗体的宽度
        /// <summary>
        /// The three defaults agree with the rule in TextBox_LostFocusCommand: 4 total minus 1
        /// redundant gives 3 effective modules.
        /// </summary>
        string _totalPowerModuleCount = "4";//电源模块总数
        string _powerModuleRedundancyCount = "1";//电源模块冗余数量
        string _effectiveModuleCount = "3";//有效模块数量

        /// <summary>
        /// Each command field stays null until its property getter first runs and then keeps the
        /// same instance for later calls.
        /// </summary>
        RelayCommand<ModulesProperty> _checkedCommand; //Expander选中事件
        RelayCommand<ModulesProperty> _uncheckedCommand;//Expander未选中事件
        RelayCommand<ModulesProperty> _lostFocusCommand; //输入框失去焦点事件
        RelayCommand<TextChangedEventArgs> _textChangedCommand; //输入框输入值时的事件
        RelayCommand<RoutedEventArgs> _gotFocusCommand; //输入框获得焦点事件
        RelayCommand _textBox_LostFocusCommand;
        RelayCommand _selectionChangedCommand;

        /// <summary>
        /// Text of the quantity box that last raised GotFocus or TextChanged; LostFocusCommand
        /// reads it as the new quantity, so one of those two events must come before the lost-focus
        /// event.
        /// </summary>
        private string tbx_Text = "";
       

        
        #endregion

        #region 构造方法
        /// <summary>
        /// Does no work; the data is loaded later by SelectChangedParam and the rows are built by
        /// DynamicCreateControl.
        /// </summary>
        public S12500ViewModel()
        {
           

        }

        #endregion

        #region 公有属性和字段
        /// <summary>
        /// 下拉的索弓引
        /// </summary>
        public int SelectedIndex
        {
            // Exposes the supply type index (0 AC, 1 -48 VDC, 2 -60 VDC).
            get { return _selectedIndex; }
            // MVVM Light's Set raises PropertyChanged only when the value actually changes;
            // setting the index does not recalculate by itself, because SelectionChangedCommand
            // does that.
            set { Set("SelectedIndex", ref _selectedIndex, value); }
        }
        /// <summary>
        /// 窗体的宽度
        /// </summary>
        public double Width
        {
            get { return _width; }
            set { Set("Width", ref _width, value); }
        }
        /// <summary>
        /// 电源模块总数
        /// </summary>
        public string TotalPowerModuleCount
        {
            get { return _totalPowerModuleCount; }
            // Validated by TextBox_LostFocusCommand and parsed as an integer in the S12504, S12508
            // and S12518 verdict checks, where a value below 3 selects one of the "OK" branches.
            set { Set("TotalPowerModuleCount", ref _totalPowerModuleCount, value); }
        }
        /// <summary>
        /// Number of redundant power modules; it is subtracted from TotalPowerModuleCount to give
        /// EffectiveModuleCount.
        /// </summary>
        public string PowerModuleRedundancyCount
        {
            get { return _powerModuleRedundancyCount; }
            set { Set("PowerModuleRedundancyCount", ref _powerModuleRedundancyCount, value); }
        }
        /// <summary>
        /// 有效模块数量
        /// </summary>
        public string EffectiveModuleCount
        {
            get { return _effectiveModuleCount; }
            // Multiplied by the per-module output in SetPowerConfigResult; if this value does not
            // parse as an integer, the whole calculation stops in its catch block.
            set { Set("EffectiveModuleCount", ref _effectiveModuleCount, value); }
        }

        /// <summary>
        /// 本部分的电源模块配置建议
        /// </summary>
        public string SinglePowerModuleConfigProposal
        {
            get { return _singlePowerModuleConfigProposal; }
            // For AC this is always the six-module text; for -48 VDC it is picked by power band;
            // for -60 VDC it is built from the total power divided by 1800.
            set { Set("SinglePowerModuleConfigProposal", ref _singlePowerModuleConfigProposal, value); }
        }
        /// <summary>
        /// 另一部分的电源模块配置建议
        /// </summary>
        public string DoublePowerModuleConfigProposal
        {
            get { return _doublePowerModuleConfigProposal; }
            // Always a plain number of modules in every supply case, which the S12518 weight
            // formula needs because it parses this text as an integer.
            set { Set("DoublePowerModuleConfigProposal", ref _doublePowerModuleConfigProposal, value); }
        }

        /// <summary>
        /// Effective module count times the per-module output for the chosen supply; the verdict
        /// checks parse this value back into an integer.
        /// </summary>
        public string EffectiveOutputPowerText //有效输出功率
        {
            get { return _effectiveOutputPowerText; }
            set { Set("EffectiveOutputPowerText", ref _effectiveOutputPowerText, value); }
        }

        /// <summary>
        /// Sum of every item's ModuleMaxmumTotalPower in watts, formatted as a string.
        /// </summary>
        public string ModuleTotalPowerText //模块总功耗
        {
            get { return _moduleTotalPowerText; }
            set { Set("ModuleTotalPowerText", ref _moduleTotalPowerText, value); }
        }

        /// <summary>
        /// Module total power multiplied by 3.4121, as given by the BTU/h formula in
        /// SetPowerConfigResult.
        /// </summary>
        public string SystemHeatText //整机发热量
        {
            get { return _systemHeatText; }
            set { Set("SystemHeatText", ref _systemHeatText, value); }
        }

        /// <summary>
        /// Ceiling of the module power divided by the efficiency factors for the chosen supply
        /// type.
        /// </summary>
        public string SystemTotalPowerText //整机总功耗
        {
            get { return _systemTotalPowerText; }
            set { Set("SystemTotalPowerText", ref _systemTotalPowerText, value); }
        }

        /// <summary>
        /// Count of business boards; it is also compared with the slot limit of each model when the
        /// verdict is chosen.
        /// </summary>
        public string ConfCount  //业务板模块总数
        {
            get { return _confCount; }
            set { Set("ConfCount", ref _confCount, value); }
        }

        /// <summary>
        /// Outcome text; every exit path through the model switch in SetPowerConfigResult sets it,
        /// except for an unknown model.
        /// </summary>
        public string ConfigurationConclusion //配置结论
        {
            get { return _configurationConclusion; }
            set { Set("ConfigurationConclusion", ref _configurationConclusion, value); }
        }
        /// <summary>
        /// AC配置满载总重
        /// </summary>
        public string ACTotalWeight
        {
            // Item weights plus host weight plus power-module weight for AC or -48 VDC; for -60
            // VDC the code sets it to "0".
            get { return _aCTotalWeight; }
            set { Set("ACTotalWeight", ref _aCTotalWeight, value); }
        }
        /// <summary>
        /// DC配置满载总重
        /// </summary>
        public string DCTotalWeight
        {
            // Item weights plus the DC host and power-module weights when the AC or -48 VDC branch
            // is chosen; for -60 VDC the code sets it to "0".
            get { return _dCTotalWeight; }
            set { Set("DCTotalWeight", ref _dCTotalWeight, value); }
        }
        /// <summary>
        /// AC电源的总重
        /// </summary>
        public string ACPowerWeight
        {
            // Per-module AC weight set by the supply switch; the weight formulas multiply it by
            // the number of power modules.
            get { return _aCPowerWeight; }
            set { Set("ACPowerWeight", ref _aCPowerWeight, value); }
        }
        /// <summary>
        /// DC电源的总重
        /// </summary>
        public string DCPowerWeight
        {
            // Per-module DC weight set by the supply switch; it is "0" except in the -60 VDC case.
            get { return _dCPowerWeight; }
            set { Set("DCPowerWeight", ref _dCPowerWeight, value); }
        }
        /// <summary>
        /// AC主机总重
        /// </summary>
        public string ACHostWeight
        {
            get { return _aCHostWeight; }
            set { Set("ACHostWeight", ref _aCHostWeight, value); }
        }
        /// <summary>
        /// DC主机总重
        /// </summary>
        public string DCHostWeight
        {
            // The model's DC host figure is set only in the -60 VDC branch; in the other branches
            // it is "0".
            get { return _dCHostWeight; }
            set { Set("DCHostWeight", ref _dCHostWeight, value); }
        }

        #endregion

       
        /// <summary>
        /// Backing list of group headers: index 0 holds the base modules (empty DeviceType) and
        /// indexes 1–4 hold the four business-board categories, each with its modules in
        /// DeviceS12500DataList1.
        /// </summary>
        public ObservableCollection<ModulesProperty> _deviceS12500DataList = new ObservableCollection<ModulesProperty>();
        /// <summary>
        /// 设备S12500数据绑定单元
        /// </summary>
        public ObservableCollection<ModulesProperty> DeviceS12500DataList
        {
            // GetDeviceData clears and refills this same collection rather than replacing it, so
            // rows and bindings that hold the instance still see the new groups.
            get { return _deviceS12500DataList; }
            set { Set("DeviceS12500DataList", ref _deviceS12500DataList, value); }
        }

        #region RelayCommand

        /// <summary>
        /// 初始化CheckedCommand命令
        /// 用于选中Expander事件
        /// </summary>
        public RelayCommand<ModulesProperty> CheckedCommand
        {
            get
            {
                // Marks the group passed as the command parameter as expanded; the parameter must
                // not be null.
                return _checkedCommand ?? (_checkedCommand = new RelayCommand<ModulesProperty>(item =>
                {
                    item.IsExpand = true;
                }
                    ));
            }
        }
        /// <summary>
        /// 初始化UncheckedCommand命令
        /// 用于未选中Expander事件
        /// </summary>
        public RelayCommand<ModulesProperty> UncheckedCommand
        {
            get
            {
                // Counterpart of CheckedCommand, which clears IsExpand on the group passed in.
                return _uncheckedCommand ?? (_uncheckedCommand = new RelayCommand<ModulesProperty>(item =>
                {
                    item.IsExpand = false;
                }
                    ));
            }
        }
        /// <summary>
        /// 失去焦点时做的动作
        /// </summary>
        public RelayCommand<ModulesProperty> LostFocusCommand
        {
            get
            {
                // Applies the quantity typed for one item: the item's total power and total weight
                // become per-module value times quantity, and then everything is recalculated.
                return _lostFocusCommand ?? (_lostFocusCommand = new RelayCommand<ModulesProperty>(item =>
                {
                    // Any conversion failure is swallowed; if the per-module power or quantity
                    // fails to parse nothing changes, but if ModuleWeight fails the power and
                    // quantity are already updated while the weight and the results are not.
                    try
                    {
                        int modulePower = Convert.ToInt32(item.ModuleMaxmumPower);
                        int quantity; //配置组数
                        // An empty box counts as zero boards, so clearing the field zeroes that
                        // item's totals instead of failing.
                        if (string.IsNullOrEmpty(tbx_Text))
                        {
                            quantity = 0;
                        }
                        else
                        {
                            quantity = Convert.ToInt32(tbx_Text);
                        }
                        // Example: a per-module power of 150 with quantity 3 stores "450";
                        // quantity must parse as an integer, so "2.5" throws into the catch.
                        item.ModuleMaxmumTotalPower = (modulePower * quantity).ToString();

                        item.ConfigurationQuantity = quantity.ToString();
                        // Weight is parsed as a double, so fractional per-module weights such as
                        // 4.5 × 2 give "9".
                        item.TotalWeight = ((Convert.ToDouble(item.ModuleWeight)) * quantity).ToString();
                        // Recalculates after the item is updated, so the totals include the new
                        // quantity.
                        SetPowerConfigResult();
                    }
                    catch (Exception)
                    {
                    }

                }
                    ));
            }
        }

        public RelayCommand<TextChangedEventArgs> TextChangedCommand //输入框输入值时触发的事件
        {
            get
            {
                // Copies the box text on every change so that LostFocusCommand has the current
                // value; it expects the event source to be a TextBox.
                return _textChangedCommand ?? (_textChangedCommand = new RelayCommand<TextChangedEventArgs>(e =>
                {
                    TextBox tb = e.OriginalSource as TextBox;
                    // Stores the text even when it is not numeric; it is validated only when
                    // LostFocusCommand converts it.
                    tbx_Text = tb.Text;
                }
                    ));
            }
        }
        /// <summary>
        /// 获得焦点的事件
        /// </summary>
        public RelayCommand<RoutedEventArgs> GotFocusCommand
        {
            get
            {
                // Captures the box's text on entry, so leaving the box without typing reapplies
                // the existing value.
                return _gotFocusCommand ?? (_gotFocusCommand = new RelayCommand<RoutedEventArgs>(e =>
                {
                    TextBox tb = e.OriginalSource as TextBox;
                    tbx_Text = tb.Text;
                }
                    ));
            }
        }

        /// <summary>
        /// 电源模块配置中总数和冗余数量失去焦点时的事件
        /// </summary>
        public RelayCommand TextBox_LostFocusCommand
        {
            get
            {
                // Recomputes EffectiveModuleCount from the total and redundancy boxes; it does not
                // call SetPowerConfigResult, so the results pick up the new count at the next
                // recalculation.
                return _textBox_LostFocusCommand ?? (_textBox_LostFocusCommand = new RelayCommand(() =>
                       {
                           try
                           {
                               string totalCountText = TotalPowerModuleCount;
                               // Helper.ValidationIsPureNumbers decides whether each count is
                               // reset to "0" below and whether the effective count is recomputed.
                               bool totalCountValid = Helper.ValidationIsPureNumbers(totalCountText);
                               string redundancyCountText = PowerModuleRedundancyCount;
                               bool redundancyCountValid = Helper.ValidationIsPureNumbers(redundancyCountText);
                               if (!totalCountValid)
                               {
                                   TotalPowerModuleCount = "0";
                               }
                               if (!redundancyCountValid)
                               {
                                   PowerModuleRedundancyCount = "0";
                               }
                               int totalCount = Convert.ToInt32(TotalPowerModuleCount);
                               int redundancyCount = Convert.ToInt32(PowerModuleRedundancyCount);
                               // The effective count is updated only when both boxes passed the
                               // check; if either did not, it keeps its previous value.
                               if (totalCountValid && redundancyCountValid)
                               {
                                   // Example: total 4 and redundancy 1 give 3; total 2 and
                                   // redundancy 2, or fewer total than redundant modules, give "0"
                                   // instead of a negative count.
                                   if (totalCount > redundancyCount)
                                   {
                                       EffectiveModuleCount = (totalCount - redundancyCount).ToString();
                                   }
                                   else
                                   {
                                       EffectiveModuleCount = "0";
                                   }
                               }
                           }
                           catch (Exception)
                           {
                           }
                       }
                           ));
            }
        }
        /// <summary>
        /// 交流直流选择框更改时的事件
        /// </summary>
        public RelayCommand SelectionChangedCommand
        {
            get
            {
                // Triggered when the supply type changes and recomputes every result for the new
                // SelectedIndex.
                return _selectionChangedCommand ?? (_selectionChangedCommand = new RelayCommand(() =>
                        {
                            SetPowerConfigResult();
                        }
                        ));
            }
        }
        #endregion

        #region 业务方法
        /// <summary>
        /// 根据型号不同，读取对应的xml文件
        /// </summary>
        /// <param name="filename"></param>
        private void GetDeviceData(string filename)
        {
            // Builds the five group headers and sorts every Device element of the model's XML into
            // the matching group by its DeviceType attribute.
            try
            {
                // The collection stays empty until the very end, so any exception below leaves it
                // cleared and the groups are never added.
                DeviceS12500DataList.Clear();  //清空集合
                // Header placeholders with blank numeric fields; only their child lists, and baseGroup's
                // name, are used later.
                ModulesProperty baseGroup = new ModulesProperty { ModuleName = "模块描述", ModuleMaxmumPower = "", ModuleMaxmumTotalPower = "", ConfigurationQuantity = "", ModuleTypicalTotalPower = "", ModuleTypicalPower = "" };
                ModulesProperty standardBoardGroup = new ModulesProperty { ModuleName = "标准接口板", ModuleMaxmumPower = "", ModuleMaxmumTotalPower = "", ConfigurationQuantity = "", ModuleTypicalTotalPower = "", ModuleTypicalPower = "" };
                ModulesProperty enhancedBoardGroup = new ModulesProperty { ModuleName = "增强接口板", ModuleMaxmumPower = "", ModuleMaxmumTotalPower = "", ConfigurationQuantity = "", ModuleTypicalTotalPower = "", ModuleTypicalPower = "" };
                ModulesProperty advancedBoardGroup = new ModulesProperty { ModuleName = "高级接口板", ModuleMaxmumPower = "", ModuleMaxmumTotalPower = "", ConfigurationQuantity = "", ModuleTypicalTotalPower = "", ModuleTypicalPower = "" };
                ModulesProperty serviceBoardGroup = new ModulesProperty { ModuleName = "业务处理板", ModuleMaxmumPower = "", ModuleMaxmumTotalPower = "", ConfigurationQuantity = "", ModuleTypicalTotalPower = "", ModuleTypicalPower = "" };


                //读取xml文件
                Assembly executingAssembly = Assembly.GetExecutingAssembly();
                XmlDocument doc = new XmlDocument();
                // The file is read from the assembly's embedded resources, so a model's XML must
                // be compiled in under this namespace prefix; a missing resource makes Load fail
                // and the exception is logged.
                doc.Load(executingAssembly.GetManifestResourceStream(string.Format(@"Evlelia.CommonTools.PowerConsumptionCalculateTool.Config.{0}",filename)));
                string xpath = string.Format(@"DeviceInfo/Device");
                // Selects every Device element directly under the DeviceInfo root; each becomes
                // one ModulesProperty.
                XmlNodeList nodeList = doc.SelectNodes(xpath);
                foreach (XmlNode node in nodeList)
                {
                    //获取属性值
                    string name = node.Attributes["Name"].Value;

                    // Every listed attribute must exist on each Device element; if one is missing,
                    // reading Value throws and the whole load ends in the catch.
                    string moducletype = node.Attributes["DeviceType"].Value;
                    string maxmumTotalpower = node.Attributes["MaxmumTotalPower"].Value;
                    string configurationquantity = node.Attributes["ConfigurationQuantity"].Value;
                    string totalpower = node.Attributes["TotalPower"].Value;
                    string totalWeight = node.Attributes["TotalWeight"].Value;
                    string moduleWeight = node.Attributes["ModuleWeight"].Value;

                    ModulesProperty modulespropery = new ModulesProperty();
                    // The XML MaxmumTotalPower attribute is stored as the per-module power, and
                    // TotalPower becomes the row total that SetPowerConfigResult sums.
                    modulespropery.ModuleMaxmumPower = maxmumTotalpower;
                    modulespropery.ModuleMaxmumTotalPower = totalpower;
                    modulespropery.ConfigurationQuantity = configurationquantity;
                    modulespropery.ModuleWeight = moduleWeight;
                    modulespropery.TotalWeight = totalWeight;
                    //获得单个模块的信息
                    modulespropery.ModuleName = name;
                    modulespropery.ModuleType = moducletype;
                    // Also records the name in the item's own name list.
                    modulespropery.ModuleNameList.Add(name);


                    // Only these five DeviceType values are kept; a Device element with any other
                    // type is read but dropped.
                    switch (moducletype)
                    {
                        // An empty DeviceType marks a base module (fans, switch fabric, route
                        // processor), and these go into group 0.
                        case "": baseGroup.DeviceS12500DataList1.Add(modulespropery);

                            break;
                        case "标准接口板": standardBoardGroup.DeviceS12500DataList1.Add(modulespropery);
                            break;
                        case "增强接口板": enhancedBoardGroup.DeviceS12500DataList1.Add(modulespropery);
                            break;
                        case "高级接口板": advancedBoardGroup.DeviceS12500DataList1.Add(modulespropery);
                            break;
                        case "业务处理板": serviceBoardGroup.DeviceS12500DataList1.Add(modulespropery);
                            break;
                    }
                }
               
                // The order fixes the indexes the rest of the class relies on: base rows read
                // group 0, and business rows list groups 1 to 4.
                DeviceS12500DataList.Add(baseGroup);
                DeviceS12500DataList.Add(standardBoardGroup);
                DeviceS12500DataList.Add(enhancedBoardGroup);
                DeviceS12500DataList.Add(advancedBoardGroup);
                DeviceS12500DataList.Add(serviceBoardGroup);
            }
            catch (Exception ex)
            {
                // Logs the exception text; the caller still goes on to SetPowerConfigResult with
                // the emptied list.
                Lgr.Error(ex.ToString());
            }
        }
        /// <summary>
        /// 计算各属性的值
        /// </summary>
        private void SetPowerConfigResult()
        {
            // Sums every item, derives heat, total power, effective output and power-module
            // proposals for the supply type, then checks model-specific limits and computes the
            // weights; one try block covers everything, so the first bad value stops the method
            // and leaves the later outputs at their old values.
            try
            {
                // Sum of every item's ModuleMaxmumTotalPower in watts; being an int, each stored
                // total must be integral text.
                int allModuleMaxmumTotalPower = 0; //源模块最大功耗
                int confcount = 0; //基础模块数量
                double allModuleTypicalTotalPower = 0; //源模块典型功耗
                // Business-board count, built from items whose ModuleType is not empty.
                int switchcount = 0;//业务板数量
                double allTotalWeight = 0; //设备各模块配置满配状态下的总重
                // Quantities of the two switch-fabric variants, read from positions 1 and 2 of the
                // base group; they stay 0 if those names are not switch fabric boards.
                int switch1 = 0;//交换网板1
                int switch2 = 0;//交换网板2

                // Walks all five groups and every item within them, so every row contributes
                // whether or not it is shown.
                foreach (ModulesProperty mpro in DeviceS12500DataList)
                {
                    for (int j = 0; j < mpro.DeviceS12500DataList1.Count; j++)
                    {
                        //计算源模块最大总功耗
                        allModuleMaxmumTotalPower += Convert.ToInt32(mpro.DeviceS12500DataList1[j].ModuleMaxmumTotalPower);
                        //计算源模块典型总功耗
                        allModuleTypicalTotalPower += Convert.ToDouble(mpro.DeviceS12500DataList1[j].ModuleTypicalTotalPower);
                        //计算各模块满配状态下的总重
                        allTotalWeight += Convert.ToDouble(mpro.DeviceS12500DataList1[j].TotalWeight);



                        //取出基础模块的配置数量
                        if (mpro.DeviceS12500DataList1[j].ModuleType == "") //只对基础模块操作
                        {
                            // Base-module quantities are summed here; the switch fabric checks
                            // below index the base group directly at positions 1 and 2, so that
                            // group needs at least three entries.
                            confcount += Convert.ToInt32(mpro.DeviceS12500DataList1[j].ConfigurationQuantity);

                            //12508和12518特殊处理
                            if (Regex.Match(mpro.DeviceS12500DataList1[1].ModuleName, @"[\u4E00-\u9FA5]+").ToString() == "交换网板")
                            {
                                // The regex keeps the first run of CJK characters, so a name such
                                // as "交换网板 X" reduces to "交换网板" and its quantity is read as
                                // switch1.
                                switch1 = Convert.ToInt32(mpro.DeviceS12500DataList1[1].ConfigurationQuantity);

                            }
                            if (Regex.Match(mpro.DeviceS12500DataList1[2].ModuleName, @"[\u4E00-\u9FA5]+").ToString() == "交换网板")
                            {

                                // The same test on position 2 fills switch2; the S12508 and S12518
                                // checks below use both values to reject mixed or missing fabric
                                // boards.
                                switch2 = Convert.ToInt32(mpro.DeviceS12500DataList1[2].ConfigurationQuantity);
                            }


                        }
                        //取出业务板的数量
                        if (mpro.DeviceS12500DataList1[j].ModuleType != "")
                        {
                            // Any item with a non-empty type counts as a business board; for
                            // example, 2 standard plus 1 enhanced boards give 3.
                            switchcount += Convert.ToInt32(mpro.DeviceS12500DataList1[j].ConfigurationQuantity);

                        }



                    }



                }

                #region 公用部分,对结论区进行计算

                // Published before the supply switch, so the count updates even if a later step
                // throws.
                ConfCount = switchcount.ToString(); //业务板数量

                //整机发热量（BTU/h）= 模块总功耗（W）× 3.4121
                double systemHeatValue = allModuleMaxmumTotalPower * 3.4121;
                // Example: 1000 W of modules gives 1000 × 3.4121 = 3412.1 BTU/h.
                SystemHeatText = systemHeatValue.ToString();
                ModuleTotalPowerText = allModuleMaxmumTotalPower.ToString();
                double systemTotalPower = 0;
                // Chooses the efficiency chain, per-module output and proposals by supply type; an
                // index outside 0–2 leaves total power at 0 and the proposals unchanged.
                switch (SelectedIndex)
                {
                    // Example for AC with 1000 W: 1000 / 0.88 / 0.99 / 0.995 ≈ 1153.6, which
                    // rounds up to 1154 W.
                    case 0://交流条件下：
                        //整机总功耗（W）=Ceiling{模块总功耗/模块满载下交流供电效率/（负载因子可最大取0.8，最坏情况考虑取0.88）/（传导射频干扰衰减系数（99.5%））}
                        systemTotalPower = Math.Ceiling(allModuleMaxmumTotalPower / 0.88 / 0.99 / 0.995);
                        // Each effective module counts for 1200 W here, so the default 3 effective
                        // modules give 3600.
                        EffectiveOutputPowerText = (Convert.ToInt32(EffectiveModuleCount) * 1200).ToString();
                        SinglePowerModuleConfigProposal = "C20*6型PEM，6个模块";
                        // Example: 1000 W needs Ceiling(1000 / 1200) = 1 module per feed, doubled
                        // for two feeds to give 2; 2500 W gives 3 × 2 = 6.
                        double acDoubleSupplyCount = Math.Ceiling(allModuleMaxmumTotalPower / 1200.0) * 2;
                        DoublePowerModuleConfigProposal = acDoubleSupplyCount.ToString();
                        // Sets the per-module power weights that the model switch multiplies by
                        // the module count, and blanks the DC total for this branch.
                        ACPowerWeight = "2.19";
                        DCPowerWeight = "0";
                        DCTotalWeight = "0";

                        break;

                    // The -48 VDC branch uses 0.915 as its first divisor and 2000 W per effective
                    // module.
                    case 1://-48VDC条件下： 
                        ACPowerWeight = "2.19";
                        DCPowerWeight = "0";
                        // Example: 1000 W / 0.915 / 0.99 / 0.995 ≈ 1109.5, which rounds up to 1110
                        // W.
                        systemTotalPower = Math.Ceiling(allModuleMaxmumTotalPower / 0.915 / 0.99 / 0.995);//-48VDC供电时的总功率W
                        EffectiveOutputPowerText = (Convert.ToInt32(EffectiveModuleCount) * 2000).ToString();
                        //双电源模块配置方案（块）：两台电源系统分别插入的电源模块数量最少为多少块。
                        double dc48DoubleSupplyCount = Math.Ceiling(allModuleMaxmumTotalPower / 2000.0) * 2;
                        // Example: 3000 W gives Ceiling(3000 / 2000) = 2, times 2 = 4.
                        DoublePowerModuleConfigProposal = dc48DoubleSupplyCount.ToString();
                        //单电源模块配置方案（块）：需要插入电源模块的数量最少为多少块。
                        if (allModuleMaxmumTotalPower < 2040)
                        {
                            // The text is chosen by power band using strict comparisons; for
                            // example, 2500 W falls in the second band and gives the "4～6" text,
                            // and a total of 4080 W or more reaches the final branch.
                            SinglePowerModuleConfigProposal = "C20*6型PEM，3个模块";
                        }
                        else if (allModuleMaxmumTotalPower < 3060 && allModuleMaxmumTotalPower > 2040)
                        {
                            SinglePowerModuleConfigProposal = "C20*6型PEM，4～6个模块";
                        }
                        else if (allModuleMaxmumTotalPower < 3400 && allModuleMaxmumTotalPower > 3060)
                        {
                            SinglePowerModuleConfigProposal = "C20*6型PEM，5～6个模块";
                        }

                        else if (allModuleMaxmumTotalPower < 4080 && allModuleMaxmumTotalPower > 3400)
                        {
                            SinglePowerModuleConfigProposal = "C20*6型PEM，4～6个模块";
                        }
                        else
                        {
                            SinglePowerModuleConfigProposal = "C20*6型PEM，3个模块";
                        }
                        break;
                    // The -60 VDC branch uses 0.9 and 0.99 only, 2400 W per effective module, and
                    // 1800 W per module for the proposals; it also zeroes the AC total weight.
                    case 2://-60VDC条件下：
                        ACPowerWeight = "0";
                        DCPowerWeight = "1.96";
                        ACTotalWeight = "0";
                        // Example: 1000 W / 0.9 / 0.99 ≈ 1122.3, which rounds up to 1123 W.
                        systemTotalPower = Math.Ceiling(allModuleMaxmumTotalPower / 0.9 / 0.99);//-60VDC供电时的总功率W
                        EffectiveOutputPowerText = (Convert.ToInt32(EffectiveModuleCount) * 2400).ToString();
                        // Example: 1000 W gives Ceiling(1000/1800 + 1) = 2 as the minimum and
                        // Ceiling(1000/1800 + 2) = 3 as the suggestion.
                        SinglePowerModuleConfigProposal = "至少" + Math.Ceiling(allModuleMaxmumTotalPower / 1800.0 + 1) + "个直流模块,建议" + Math.Ceiling(allModuleMaxmumTotalPower / 1800.0 + 2) + "个(最大支持6个)";
                        //双电源模块配置方案（块）：两台电源系统分别插入的电源模块数量最少为多少块
                        double dc60DoubleSupplyCount = Math.Ceiling(allModuleMaxmumTotalPower / 1800.0) * 2;
                        // Example: 4000 W gives Ceiling(4000 / 1800) = 3, doubled to 6.
                        DoublePowerModuleConfigProposal = dc60DoubleSupplyCount.ToString();

                        break;
                }


                // Shows 0 when SelectedIndex matched none of the three cases.
                SystemTotalPowerText = systemTotalPower.ToString();

                #endregion



                //求重量，条件交直流条件下
                switch (_currentDevice)
                {
                    // S12504 checks only the business-board limit of 4 and the power margin; it
                    // has no switch fabric rule.
                    case "S12504":

                        ///判断业务板的数量
                        if (switchcount > 4)
                        {
                            ConfigurationConclusion = "告警，业务板数量超出4块，请重新配置!";
                        }
                        else if (allModuleMaxmumTotalPower < Convert.ToInt32(EffectiveOutputPowerText) * 0.85)
                        {
                            // "OK" needs module power below 85% of effective output; for example,
                            // 3 AC modules give 3600 W, so anything under 3060 W passes.
                            ConfigurationConclusion = "OK，可满足供电要求。";
                        }
                        else if (Convert.ToInt32(EffectiveOutputPowerText) * 0.85 < allModuleMaxmumTotalPower
                            && allModuleMaxmumTotalPower < Convert.ToInt32(EffectiveOutputPowerText))
                        {

                            // A power between 85% and 100% of the output is accepted with margin
                            // advice for any module count; every other case reaches the warning
                            // below.
                            ConfigurationConclusion = "OK，可满足供电要求，建议增加裕量。";
                        }
                        else
                        {
                            ConfigurationConclusion = "告警，无法满足负荷，请增加电源模块!";
                        }

                        // AC and -48 VDC share the host weight and a fixed count of 4 power
                        // modules; -60 VDC takes the else branch.
                        if (SelectedIndex == 0 || SelectedIndex == 1)
                        {
                            ACHostWeight = "53.13";
                            DCHostWeight = "0";
                            // Example: with 20 kg of items, AC gives 20 + 53.13 + 2.19 × 4 =
                            // 81.89.
                            ACTotalWeight = (allTotalWeight + Convert.ToDouble(ACHostWeight) + Convert.ToDouble(ACPowerWeight) * 4).ToString();
                            DCTotalWeight = (allTotalWeight + Convert.ToDouble(DCHostWeight) + Convert.ToDouble(DCPowerWeight) * 4).ToString();
                        }
                        else
                        {
                            // For -60 VDC only the host weight is shown and both totals are set to
                            // "0".
                            ACHostWeight = "0";
                            DCHostWeight = "53.52";
                            ACTotalWeight = "0";
                            DCTotalWeight = "0";
                        }
                        break;

                    // S12508 first validates the switch fabric boards: exactly one variant may be
                    // used, in a quantity of 7 to 9.
                    case "S12508":

                        //判断交换网板的数量12508：两种网板不能同时配置，且数量须在7～9块之间
                        if (switch1 > 0 && switch2 > 0)
                        {
                            // Each break inside this rule leaves the whole case, so the
                            // business-board and power checks and the weight update are skipped
                            // and the weights keep their previous values.
                            ConfigurationConclusion = "交换网板不能混插!";
                            break;
                        }
                        else if (switch1 > 0 && switch2 == 0)
                        {
                            if (switch1 < 7 || switch1 > 9)
                            {
                                // Example: 6 or 10 boards of one variant end here; 7, 8 or 9
                                // continue to the business-board check.
                                ConfigurationConclusion = "交换网板至少要配置7块，最多可以配置9块!";
                                break;
                            }

                        }
                        else if (switch1 == 0 && switch2 > 0)
                        {
                            if (switch2 < 7 || switch2 > 9)
                            {
                                ConfigurationConclusion = "交换网板至少要配置7块，最多可以配置9块!";
                                break;
                            }

                        }

                        else
                        {
                            // Reached when both quantities are 0, which includes base groups where
                            // neither position 1 nor position 2 is a switch fabric board.
                            ConfigurationConclusion = "至少要配置1种交换网板！";
                            break;
                        }



                        ///判断业务板的数量
                        if (switchcount > 8)
                        {
                            // The limit of 8 matches the eight business rows that
                            // DynamicCreateControl builds for this model.
                            ConfigurationConclusion = "告警，业务板数量超出8块，请重新配置!";
                        }
                        else
                        {
                            // Same 85% margin as S12504: a power between 85% and 100% gives an
                            // OK text for any module count, with the fewer-than-3 case getting its
                            // own advice.
                            if (allModuleMaxmumTotalPower < Convert.ToInt32(EffectiveOutputPowerText) * 0.85)
                            {
                                ConfigurationConclusion = "OK，可满足供电要求。";
                            }
                            else if (Convert.ToInt32(EffectiveOutputPowerText) * 0.85 < allModuleMaxmumTotalPower
                                 && allModuleMaxmumTotalPower < Convert.ToInt32(EffectiveOutputPowerText)
                                 && Convert.ToInt32(TotalPowerModuleCount) < 3)
                            {

                                ConfigurationConclusion = "OK，可满足供电要求，但建议配置3个电源模块。";
                            }
                            else if (Convert.ToInt32(EffectiveOutputPowerText) * 0.85 < allModuleMaxmumTotalPower
                                 && allModuleMaxmumTotalPower < Convert.ToInt32(EffectiveOutputPowerText))
                            {
                                ConfigurationConclusion = "OK，可满足供电要求，建议增加裕量。";
                            }
                            else
                            {
                                // Reached when module power is at least the full effective output,
                                // or exactly equals the 85% boundary, since both comparisons are
                                // strict.
                                ConfigurationConclusion = "告警，无法满足负荷，请增加电源模块!";
                            }
                        }

                        if (SelectedIndex == 0 || SelectedIndex == 1) //条件进行判断，交直流重量计算公式不同
                        {
                            ACHostWeight = "96.29";
                            DCHostWeight = "0";
                            // Six power modules are assumed for S12508 AC and -48 VDC weights; for
                            // example, 30 kg of items gives 30 + 96.29 + 2.19 × 6 = 139.43.
                            ACTotalWeight = (allTotalWeight + Convert.ToDouble(ACHostWeight) + Convert.ToDouble(ACPowerWeight) * 6).ToString();
                            DCTotalWeight = (allTotalWeight + Convert.ToDouble(DCHostWeight) + Convert.ToDouble(DCPowerWeight) * 6).ToString();
                        }
                        else
                        {
                            ACHostWeight = "0";
                            DCHostWeight = "96.68";
                            ACTotalWeight = "0";
                            DCTotalWeight = "0";
                        }
                        break;

                    // S12518 applies the same switch fabric rules as S12508 before its own
                    // business-board and power checks.
                    case "S12518":

                        //判断交换网板的数量12518：两种网板不能同时配置，且数量须在7～9块之间
                        if (switch1 > 0 && switch2 > 0)
                        {
                            // Like S12508, each break here leaves the case before the weights are
                            // recomputed.
                            ConfigurationConclusion = "交换网板不能混插!";
                            break;
                        }
                        else if (switch1 > 0 && switch2 == 0)
                        {
                            if (switch1 < 7 || switch1 > 9)
                            {
                                ConfigurationConclusion = "交换网板至少要配置7块，最多可以配置9块!";
                                break;
                            }

                        }
                        else if (switch1 == 0 && switch2 > 0)
                        {
                            if (switch2 < 7 || switch2 > 9)
                            {
                                ConfigurationConclusion = "交换网板至少要配置7块，最多可以配置9块!";
                                break;
                            }

                        }

                        else  
                        {
                            ConfigurationConclusion = "至少要配置1种交换网板！";
                            break;
                        }


                        ///判断业务板的数量

                        if (switchcount > 18)
                        {
                            ConfigurationConclusion = "告警，业务板数量超出18块，请重新配置!";
                        }
                        else
                        {
                            // Power between 85% and 100% of the output is accepted with margin
                            // advice for any module count.
                            if (allModuleMaxmumTotalPower < Convert.ToInt32(EffectiveOutputPowerText) * 0.85)
                            {
                                ConfigurationConclusion = "OK，可满足供电要求。";
                            }
                            else if (Convert.ToInt32(EffectiveOutputPowerText) * 0.85 < allModuleMaxmumTotalPower
                                 && allModuleMaxmumTotalPower < Convert.ToInt32(EffectiveOutputPowerText))
                            {

                                ConfigurationConclusion = "OK，可满足供电要求，建议增加裕量。";
                            }
                            else
                            {


                                ConfigurationConclusion = "告警，无法满足负荷，请增加电源模块!";
                            }
                        }

                        if (SelectedIndex == 0 || SelectedIndex == 1) //条件进行判断，交直流重量计算公式不同
                        {
                            ACHostWeight = "141.36";
                            DCHostWeight = "0";
                            // The power-module count comes from DoublePowerModuleConfigProposal,
                            // so a 3000 W AC load (proposal 6) adds 2.19 × 6 = 13.14 kg.
                            ACTotalWeight = (allTotalWeight + Convert.ToDouble(ACHostWeight) + Convert.ToDouble(ACPowerWeight) * Convert.ToInt32(DoublePowerModuleConfigProposal)).ToString();
                            DCTotalWeight = (allTotalWeight + Convert.ToDouble(DCHostWeight) + Convert.ToDouble(DCPowerWeight) * Convert.ToInt32(DoublePowerModuleConfigProposal)).ToString();
                        }
                        else
                        {
                            // The -60 VDC case shows only the host weight and zeroes both totals.
                            ACHostWeight = "0";
                            DCHostWeight = "142.14";
                            ACTotalWeight = "0";
                            DCTotalWeight = "0";
                        }
                        break;
                    // An unknown model leaves the verdict and all host and total weights
                    // unchanged.
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.ToString());
            }
        }
        /// <summary>
        ///  加载控件模板
        /// </summary>
        public void LoadControlTemplate(DeviceConfigDictionary config)
        {
            // Builds one grid row in config.ParentControl at config.RowLocation: column 0 holds
            // the module picker, 1 the per-module power, 2 the quantity, 3 the row power, 4 the
            // row weight and 5 the per-module weight.
            ComboBox cmb_ModuleContent = new ComboBox();
            config.ParentControl.Children.Add(cmb_ModuleContent);
            cmb_ModuleContent.SetValue(Grid.RowProperty, config.RowLocation);
            cmb_ModuleContent.SetValue(Grid.ColumnProperty, 0);
            cmb_ModuleContent.HorizontalAlignment = HorizontalAlignment.Stretch;
            cmb_ModuleContent.Margin = new Thickness(0, 1, 0, 1);
            cmb_ModuleContent.SelectedIndex = 0;

            TextBlock tb_ModuleMaxmumPower = new TextBlock();
            config.ParentControl.Children.Add(tb_ModuleMaxmumPower);
            tb_ModuleMaxmumPower.SetValue(Grid.RowProperty, config.RowLocation);
            tb_ModuleMaxmumPower.SetValue(Grid.ColumnProperty, 1);
            tb_ModuleMaxmumPower.HorizontalAlignment = HorizontalAlignment.Center;
            tb_ModuleMaxmumPower.Margin = new Thickness(0, 1, 0, 1);

            TextBlock tb_ModuleMaxmumTotalPower = new TextBlock();
            config.ParentControl.Children.Add(tb_ModuleMaxmumTotalPower);
            tb_ModuleMaxmumTotalPower.SetValue(Grid.RowProperty, config.RowLocation);
            tb_ModuleMaxmumTotalPower.SetValue(Grid.ColumnProperty, 3);
            tb_ModuleMaxmumTotalPower.HorizontalAlignment = HorizontalAlignment.Center;
            tb_ModuleMaxmumTotalPower.Margin = new Thickness(0, 1, 0, 1);

            TextBlock tb_TotalWeight = new TextBlock();
            config.ParentControl.Children.Add(tb_TotalWeight);
            tb_TotalWeight.SetValue(Grid.RowProperty, config.RowLocation);
            tb_TotalWeight.SetValue(Grid.ColumnProperty, 4);
            tb_TotalWeight.HorizontalAlignment = HorizontalAlignment.Center;
            tb_TotalWeight.Margin = new Thickness(0, 1, 0, 1);

            TextBlock tb_ModuleWeight = new TextBlock();
            config.ParentControl.Children.Add(tb_ModuleWeight);
            tb_ModuleWeight.SetValue(Grid.RowProperty, config.RowLocation);
            tb_ModuleWeight.SetValue(Grid.ColumnProperty, 5);
            tb_ModuleWeight.HorizontalAlignment = HorizontalAlignment.Center;
            tb_ModuleWeight.Margin = new Thickness(0, 1, 0, 1);

            // Three quantity controls share column 2; only one is made visible for a row, chosen
            // by the row kind and the module name.
            TextBlock tb_ConfigurationQuantity = new TextBlock();
            config.ParentControl.Children.Add(tb_ConfigurationQuantity);
            tb_ConfigurationQuantity.SetValue(Grid.RowProperty, config.RowLocation);
            tb_ConfigurationQuantity.SetValue(Grid.ColumnProperty, 2);
            tb_ConfigurationQuantity.HorizontalAlignment = HorizontalAlignment.Center;
            tb_ConfigurationQuantity.Margin = new Thickness(0, 1, 0, 1);
            tb_ConfigurationQuantity.Visibility = Visibility.Visible;

            // Quantity picker for rows whose allowed counts form a fixed list; its items are
            // filled below from MinConfigNum to MaxConfigNum, or with 1 and 2.
            ComboBox cmb_ConfigurationQuantity = new ComboBox();
            config.ParentControl.Children.Add(cmb_ConfigurationQuantity);
            cmb_ConfigurationQuantity.SetValue(Grid.RowProperty, config.RowLocation);
            cmb_ConfigurationQuantity.SetValue(Grid.ColumnProperty, 2);
            cmb_ConfigurationQuantity.HorizontalAlignment = HorizontalAlignment.Stretch;
            cmb_ConfigurationQuantity.Margin = new Thickness(0, 1, 0, 1);
            cmb_ConfigurationQuantity.Width = 55;
            cmb_ConfigurationQuantity.Visibility = Visibility.Hidden;


            // Free-text quantity used only by business rows of the TextBox control type; its
            // LostFocus handler validates the input.
            TextBox txb_ConfigurationQuantity = new TextBox();
            config.ParentControl.Children.Add(txb_ConfigurationQuantity);
            txb_ConfigurationQuantity.SetValue(Grid.RowProperty, config.RowLocation);
            txb_ConfigurationQuantity.SetValue(Grid.ColumnProperty, 2);
            txb_ConfigurationQuantity.HorizontalAlignment = HorizontalAlignment.Stretch;
            txb_ConfigurationQuantity.Margin = new Thickness(0, 1, 0, 1);
            txb_ConfigurationQuantity.Visibility = Visibility.Hidden;

            // Base rows pick from the single group config.Source[config.Index]; business rows pick
            // from every business group through the label dictionaries.
            if (!config.IsBusinessSegment)
            {
                cmb_ModuleContent.Items.Clear();
                foreach (ModulesProperty mp in config.Source[config.Index].DeviceS12500DataList1)
                {
                    cmb_ModuleContent.Items.Add(mp.ModuleName);
                }
                #region

                // config.SelectedIndex must be a valid position in that group, because the
                // read-outs below index the list with it.
                cmb_ModuleContent.SelectedIndex = config.SelectedIndex;
                ToolTipService.SetToolTip(cmb_ModuleContent, cmb_ModuleContent.Text.Trim());

                tb_ModuleMaxmumPower.Text = config.Source[config.Index].DeviceS12500DataList1[cmb_ModuleContent.SelectedIndex].ModuleMaxmumPower;
                ToolTipService.SetToolTip(tb_ModuleMaxmumPower, tb_ModuleMaxmumPower.Text.Trim());

                tb_ModuleMaxmumTotalPower.Text = config.Source[config.Index].DeviceS12500DataList1[cmb_ModuleContent.SelectedIndex].ModuleMaxmumTotalPower;
                ToolTipService.SetToolTip(tb_ModuleMaxmumTotalPower, tb_ModuleMaxmumTotalPower.Text.Trim());

                tb_TotalWeight.Text = config.Source[config.Index].DeviceS12500DataList1[cmb_ModuleContent.SelectedIndex].TotalWeight;
                ToolTipService.SetToolTip(tb_TotalWeight, tb_TotalWeight.Text.Trim());

                tb_ModuleWeight.Text = config.Source[config.Index].DeviceS12500DataList1[cmb_ModuleContent.SelectedIndex].ModuleWeight;
                ToolTipService.SetToolTip(tb_ModuleWeight, tb_ModuleWeight.Text.Trim());


                // The control is chosen from the leading CJK run of the name: fan trays show a
                // read-only count, switch fabric boards get a MinConfigNum–MaxConfigNum list, and
                // route processor boards get 1 or 2; any other name keeps the read-only text block
                // with no text.
                switch (Regex.Match(cmb_ModuleContent.SelectedItem.ToString(), @"[\u4E00-\u9FA5]+").ToString())
                {
                    case "风扇框":
                        tb_ConfigurationQuantity.Visibility = Visibility.Visible;
                        cmb_ConfigurationQuantity.Visibility = Visibility.Hidden;
                        tb_ConfigurationQuantity.Text = config.Source[config.Index].DeviceS12500DataList1[cmb_ModuleContent.SelectedIndex].ConfigurationQuantity;
                        ToolTipService.SetToolTip(tb_ConfigurationQuantity, tb_ConfigurationQuantity.Text.Trim());
                        break;
                    case "交换网板":
                        tb_ConfigurationQuantity.Visibility = Visibility.Hidden;
                        cmb_ConfigurationQuantity.Visibility = Visibility.Visible;
                        cmb_ConfigurationQuantity.Items.Clear();
                        // Example: MinConfigNum 0 and MaxConfigNum 9 give the ten choices "0" to
                        // "9".
                        for (int i = config.MinConfigNum; i <= config.MaxConfigNum; i++)
                        {
                            cmb_ConfigurationQuantity.Items.Add(i.ToString());
                        }
                        // The stored quantity text is applied to the picker so that it shows the
                        // configured value.
                        cmb_ConfigurationQuantity.Text = config.Source[config.Index].DeviceS12500DataList1[cmb_ModuleContent.SelectedIndex].ConfigurationQuantity;
                        break;
                    case "交换路由处理板":
                        tb_ConfigurationQuantity.Visibility = Visibility.Hidden;
                        cmb_ConfigurationQuantity.Visibility = Visibility.Visible;
                        cmb_ConfigurationQuantity.Items.Clear();
                        cmb_ConfigurationQuantity.Items.Add("1");
                        cmb_ConfigurationQuantity.Items.Add("2");
                        cmb_ConfigurationQuantity.Text = config.Source[config.Index].DeviceS12500DataList1[cmb_ModuleContent.SelectedIndex].ConfigurationQuantity;
                        break;
                }

                // Runs once per row as it is built, so the results are current while the rows are
                // still being added.
                SetPowerConfigResult();

                // Switching the module in a base row refreshes the read-outs, rebuilds the
                // quantity control for the new name, and recalculates.
                cmb_ModuleContent.SelectionChanged += (sender, e) =>
                    {
                        tb_ModuleMaxmumPower.Text = config.Source[config.Index].DeviceS12500DataList1[cmb_ModuleContent.SelectedIndex].ModuleMaxmumPower;
                        ToolTipService.SetToolTip(tb_ModuleMaxmumPower, tb_ModuleMaxmumPower.Text.Trim());

                        tb_ModuleMaxmumTotalPower.Text = config.Source[config.Index].DeviceS12500DataList1[cmb_ModuleContent.SelectedIndex].ModuleMaxmumTotalPower;
                        ToolTipService.SetToolTip(tb_ModuleMaxmumTotalPower, tb_ModuleMaxmumTotalPower.Text.Trim());

                        tb_TotalWeight.Text = config.Source[config.Index].DeviceS12500DataList1[cmb_ModuleContent.SelectedIndex].TotalWeight;
                        ToolTipService.SetToolTip(tb_TotalWeight, tb_TotalWeight.Text.Trim());

                        tb_ModuleWeight.Text = config.Source[config.Index].DeviceS12500DataList1[cmb_ModuleContent.SelectedIndex].ModuleWeight;
                        ToolTipService.SetToolTip(tb_ModuleWeight, tb_ModuleWeight.Text.Trim());

                        //设置控件列表项控件的属性
                        ToolTipService.SetToolTip(cmb_ModuleContent, cmb_ModuleContent.SelectedItem.ToString());

                        switch (Regex.Match(cmb_ModuleContent.SelectedItem.ToString(), @"[\u4E00-\u9FA5]+").ToString())
                        {
                            case "风扇框":
                                tb_ConfigurationQuantity.Visibility = Visibility.Visible;
                                cmb_ConfigurationQuantity.Visibility = Visibility.Hidden;
                                tb_ConfigurationQuantity.Text = config.Source[config.Index].DeviceS12500DataList1[cmb_ModuleContent.SelectedIndex].ConfigurationQuantity;
                                ToolTipService.SetToolTip(tb_ConfigurationQuantity, tb_ConfigurationQuantity.Text.Trim());
                                break;
                            case "交换网板":
                                tb_ConfigurationQuantity.Visibility = Visibility.Hidden;
                                cmb_ConfigurationQuantity.Visibility = Visibility.Visible;
                                cmb_ConfigurationQuantity.Items.Clear();
                                for (int i = config.MinConfigNum; i <= config.MaxConfigNum; i++)
                                {
                                    cmb_ConfigurationQuantity.Items.Add(i.ToString());
                                }
                                cmb_ConfigurationQuantity.Text = config.Source[config.Index].DeviceS12500DataList1[cmb_ModuleContent.SelectedIndex].ConfigurationQuantity;
                                break;
                            case "交换路由处理板":
                                tb_ConfigurationQuantity.Visibility = Visibility.Hidden;
                                cmb_ConfigurationQuantity.Visibility = Visibility.Visible;
                                cmb_ConfigurationQuantity.Items.Clear();
                                cmb_ConfigurationQuantity.Items.Add("1");
                                cmb_ConfigurationQuantity.Items.Add("2");
                                cmb_ConfigurationQuantity.Text = config.Source[config.Index].DeviceS12500DataList1[cmb_ModuleContent.SelectedIndex].ConfigurationQuantity;
                                break;
                        }
                        //重新计算
                        SetPowerConfigResult();
                    };

                // Choosing a count writes it back to the item, recomputes the row totals from the
                // per-module values, stores them, and recalculates.
                cmb_ConfigurationQuantity.SelectionChanged += (sender, e) =>
                {
                    // Clearing the items during a rebuild can raise this event with no selection,
                    // which this check ignores.
                    if (cmb_ConfigurationQuantity.SelectedItem != null)
                    {
                        //配置数量
                        config.Source[config.Index].DeviceS12500DataList1[cmb_ModuleContent.SelectedIndex].ConfigurationQuantity = cmb_ConfigurationQuantity.SelectedItem.ToString();

                        //计算源模块总功耗
                        tb_ModuleMaxmumTotalPower.Text = (double.Parse(cmb_ConfigurationQuantity.SelectedItem.ToString()) * double.Parse(config.Source[config.Index].DeviceS12500DataList1[cmb_ModuleContent.SelectedIndex].ModuleMaxmumPower)).ToString();
                        ToolTipService.SetToolTip(tb_ModuleMaxmumTotalPower, tb_ModuleMaxmumTotalPower.Text.Trim());

                        //计算
                        tb_TotalWeight.Text = (double.Parse(cmb_ConfigurationQuantity.SelectedItem.ToString()) * double.Parse(config.Source[config.Index].DeviceS12500DataList1[cmb_ModuleContent.SelectedIndex].ModuleWeight)).ToString();
                        ToolTipService.SetToolTip(tb_TotalWeight, tb_TotalWeight.Text.Trim());


                        //赋值
                        config.Source[config.Index].DeviceS12500DataList1[cmb_ModuleContent.SelectedIndex].ModuleMaxmumTotalPower = tb_ModuleMaxmumTotalPower.Text.Trim();
                        config.Source[config.Index].DeviceS12500DataList1[cmb_ModuleContent.SelectedIndex].TotalWeight = tb_TotalWeight.Text.Trim();
                        SetPowerConfigResult();
                    }
                };

                #endregion
            }
            else
            {
              

                // Business rows list every module of groups 1 onward as "group name" + space +
                // "module name".
                cmb_ModuleContent.Items.Clear();
                // The dictionaries are shared by all business rows and rebuilt for each one; since
                // every row reads the same source, each rebuild produces the same mappings that
                // the earlier rows' handlers use.
                iDicIndex.Clear();
                iDicNumber.Clear();
                // Starts at 1 to skip the base-module group at index 0.
                for (int i = 1; i < config.Source.Count; i++)
                {
                    for (int j = 0; j < config.Source[i].DeviceS12500DataList1.Count; j++)
                    {
                        cmb_ModuleContent.Items.Add(config.Source[i].ModuleName + " " + config.Source[i].DeviceS12500DataList1[j].ModuleName);
                        // Dictionary.Add throws on a duplicate label, so two modules with the same
                        // name in one group would stop row creation; this method does not catch
                        // that exception.
                        iDicIndex.Add(config.Source[i].ModuleName + " " + config.Source[i].DeviceS12500DataList1[j].ModuleName, i);
                        iDicNumber.Add(config.Source[i].ModuleName + " " + config.Source[i].DeviceS12500DataList1[j].ModuleName, j);
                    }
                }

                // The picker must end up with a selection, because every lookup below uses
                // SelectedItem.ToString() as the dictionary key.
                cmb_ModuleContent.SelectedIndex = config.SelectedIndex;
                ToolTipService.SetToolTip(cmb_ModuleContent, cmb_ModuleContent.Text.Trim());

                // Default business rows use the count picker filled from MinConfigNum to
                // MaxConfigNum.
                if (config.ConfigControlType == ControlType.Default)
                {
                    tb_ModuleMaxmumPower.Text = config.Source[iDicIndex[cmb_ModuleContent.SelectedItem.ToString()]].DeviceS12500DataList1[iDicNumber[cmb_ModuleContent.SelectedItem.ToString()]].ModuleMaxmumPower;
                    ToolTipService.SetToolTip(tb_ModuleMaxmumPower, tb_ModuleMaxmumPower.Text.Trim());

                    tb_ModuleMaxmumTotalPower.Text = config.Source[iDicIndex[cmb_ModuleContent.SelectedItem.ToString()]].DeviceS12500DataList1[iDicNumber[cmb_ModuleContent.SelectedItem.ToString()]].ModuleMaxmumTotalPower;
                    ToolTipService.SetToolTip(tb_ModuleMaxmumTotalPower, tb_ModuleMaxmumTotalPower.Text.Trim());

                    tb_TotalWeight.Text = config.Source[iDicIndex[cmb_ModuleContent.SelectedItem.ToString()]].DeviceS12500DataList1[iDicNumber[cmb_ModuleContent.SelectedItem.ToString()]].TotalWeight;
                    ToolTipService.SetToolTip(tb_TotalWeight, tb_TotalWeight.Text.Trim());

                    tb_ModuleWeight.Text = config.Source[iDicIndex[cmb_ModuleContent.SelectedItem.ToString()]].DeviceS12500DataList1[iDicNumber[cmb_ModuleContent.SelectedItem.ToString()]].ModuleWeight;
                    ToolTipService.SetToolTip(tb_ModuleWeight, tb_ModuleWeight.Text.Trim());

                    tb_ConfigurationQuantity.Visibility = Visibility.Hidden;
                    cmb_ConfigurationQuantity.Visibility = Visibility.Visible;
                    txb_ConfigurationQuantity.Visibility = Visibility.Hidden;
                    cmb_ConfigurationQuantity.Items.Clear();
                    for (int i = config.MinConfigNum; i <= config.MaxConfigNum; i++)
                    {
                        cmb_ConfigurationQuantity.Items.Add(i.ToString());
                    }
                    // The stored quantity text is applied to the picker so that it shows the
                    // configured value.
                    cmb_ConfigurationQuantity.Text = config.Source[iDicIndex[cmb_ModuleContent.SelectedItem.ToString()]].DeviceS12500DataList1[iDicNumber[cmb_ModuleContent.SelectedItem.ToString()]].ConfigurationQuantity;


                    // Changing the module copies the new item's quantity and per-module values
                    // into the row and recalculates; the row power and weight read-outs keep their
                    // old text until a count is chosen.
                    cmb_ModuleContent.SelectionChanged += (sender, e) =>
                    {
                        ToolTipService.SetToolTip(cmb_ModuleContent, cmb_ModuleContent.SelectedItem.ToString());
                        cmb_ConfigurationQuantity.Text = config.Source[iDicIndex[cmb_ModuleContent.SelectedItem.ToString()]].DeviceS12500DataList1[iDicNumber[cmb_ModuleContent.SelectedItem.ToString()]].ConfigurationQuantity;
                        tb_ModuleMaxmumPower.Text = config.Source[iDicIndex[cmb_ModuleContent.SelectedItem.ToString()]].DeviceS12500DataList1[iDicNumber[cmb_ModuleContent.SelectedItem.ToString()]].ModuleMaxmumPower;
                        ToolTipService.SetToolTip(tb_ModuleMaxmumPower, tb_ModuleMaxmumPower.Text.Trim());
                        tb_ModuleWeight.Text = config.Source[iDicIndex[cmb_ModuleContent.SelectedItem.ToString()]].DeviceS12500DataList1[iDicNumber[cmb_ModuleContent.SelectedItem.ToString()]].ModuleWeight;
                        ToolTipService.SetToolTip(tb_ModuleWeight, tb_ModuleWeight.Text.Trim());
                        SetPowerConfigResult();
                    };

                    cmb_ConfigurationQuantity.SelectionChanged += (sender, e) =>
                    {
                        // Choosing a count writes it back to the item located through the two
                        // dictionaries, recomputes its totals as count × per-module value, and
                        // recalculates.
                        if (cmb_ConfigurationQuantity.SelectedItem != null)
                        {
                            //清空事件,也要填充数据
                            tb_ModuleMaxmumTotalPower.Text = "";
                            tb_TotalWeight.Text = "";

                            //配置数量
                            config.Source[iDicIndex[cmb_ModuleContent.SelectedItem.ToString()]].DeviceS12500DataList1[iDicNumber[cmb_ModuleContent.SelectedItem.ToString()]].ConfigurationQuantity = cmb_ConfigurationQuantity.SelectedItem.ToString();

                            //计算源模块总功耗
                            tb_ModuleMaxmumTotalPower.Text = (double.Parse(cmb_ConfigurationQuantity.SelectedItem.ToString()) * double.Parse(config.Source[iDicIndex[cmb_ModuleContent.SelectedItem.ToString()]].DeviceS12500DataList1[iDicNumber[cmb_ModuleContent.SelectedItem.ToString()]].ModuleMaxmumPower)).ToString();
                            ToolTipService.SetToolTip(tb_ModuleMaxmumTotalPower, tb_ModuleMaxmumTotalPower.Text.Trim());

                            //计算
                            tb_TotalWeight.Text = (double.Parse(cmb_ConfigurationQuantity.SelectedItem.ToString()) * double.Parse(config.Source[iDicIndex[cmb_ModuleContent.SelectedItem.ToString()]].DeviceS12500DataList1[iDicNumber[cmb_ModuleContent.SelectedItem.ToString()]].ModuleWeight)).ToString();
                            ToolTipService.SetToolTip(tb_TotalWeight, tb_TotalWeight.Text.Trim());


                            //赋值
                            config.Source[iDicIndex[cmb_ModuleContent.SelectedItem.ToString()]].DeviceS12500DataList1[iDicNumber[cmb_ModuleContent.SelectedItem.ToString()]].ModuleMaxmumTotalPower = tb_ModuleMaxmumTotalPower.Text.Trim();
                            config.Source[iDicIndex[cmb_ModuleContent.SelectedItem.ToString()]].DeviceS12500DataList1[iDicNumber[cmb_ModuleContent.SelectedItem.ToString()]].TotalWeight = tb_TotalWeight.Text.Trim();
                            SetPowerConfigResult();
                        }
                    };

                }
                // TextBox business rows replace the picker with a free-text quantity that is
                // validated when the box loses focus.
                if (config.ConfigControlType == ControlType.TextBox)
                {
                    tb_ModuleMaxmumPower.Text = config.Source[iDicIndex[cmb_ModuleContent.SelectedItem.ToString()]].DeviceS12500DataList1[iDicNumber[cmb_ModuleContent.SelectedItem.ToString()]].ModuleMaxmumPower;
                    ToolTipService.SetToolTip(tb_ModuleMaxmumPower, tb_ModuleMaxmumPower.Text.Trim());

                    tb_ModuleMaxmumTotalPower.Text = config.Source[iDicIndex[cmb_ModuleContent.SelectedItem.ToString()]].DeviceS12500DataList1[iDicNumber[cmb_ModuleContent.SelectedItem.ToString()]].ModuleMaxmumTotalPower;
                    ToolTipService.SetToolTip(tb_ModuleMaxmumTotalPower, tb_ModuleMaxmumTotalPower.Text.Trim());

                    tb_TotalWeight.Text = config.Source[iDicIndex[cmb_ModuleContent.SelectedItem.ToString()]].DeviceS12500DataList1[iDicNumber[cmb_ModuleContent.SelectedItem.ToString()]].TotalWeight;
                    ToolTipService.SetToolTip(tb_TotalWeight, tb_TotalWeight.Text.Trim());

                    tb_ModuleWeight.Text = config.Source[iDicIndex[cmb_ModuleContent.SelectedItem.ToString()]].DeviceS12500DataList1[iDicNumber[cmb_ModuleContent.SelectedItem.ToString()]].ModuleWeight;
                    ToolTipService.SetToolTip(tb_ModuleWeight, tb_ModuleWeight.Text.Trim());



                    txb_ConfigurationQuantity.Visibility = Visibility.Visible;
                    cmb_ConfigurationQuantity.Visibility = Visibility.Hidden;
                    tb_ConfigurationQuantity.Visibility = Visibility.Hidden;


                    //选择后进行设置的事件
                    cmb_ModuleContent.SelectionChanged += (send, e) =>
                    {
                        // Changing the module shows the new item's stored quantity and per-module
                        // values and recalculates; the row totals refresh on the next LostFocus.
                        txb_ConfigurationQuantity.Text = config.Source[iDicIndex[cmb_ModuleContent.SelectedItem.ToString()]].DeviceS12500DataList1[iDicNumber[cmb_ModuleContent.SelectedItem.ToString()]].ConfigurationQuantity;
                        tb_ModuleMaxmumPower.Text = config.Source[iDicIndex[cmb_ModuleContent.SelectedItem.ToString()]].DeviceS12500DataList1[iDicNumber[cmb_ModuleContent.SelectedItem.ToString()]].ModuleMaxmumPower;
                        ToolTipService.SetToolTip(tb_ModuleMaxmumPower, tb_ModuleMaxmumPower.Text.Trim());
                        tb_ModuleWeight.Text = config.Source[iDicIndex[cmb_ModuleContent.SelectedItem.ToString()]].DeviceS12500DataList1[iDicNumber[cmb_ModuleContent.SelectedItem.ToString()]].ModuleWeight;
                        ToolTipService.SetToolTip(tb_ModuleWeight, tb_ModuleWeight.Text.Trim());
                        SetPowerConfigResult();
                    };

                    //添加输入框事件
                    txb_ConfigurationQuantity.LostFocus += (sender, e) =>
                    {
                        // Blank input becomes "0" and zeroes the row totals; other text is then
                        // checked for digits only.
                        if (!string.IsNullOrWhiteSpace(txb_ConfigurationQuantity.Text))
                        {
                            // Only unsigned whole numbers pass, so "12" is accepted while "1.5",
                            // "-3" or "12a" reset the row's displayed count and totals to 0.
                            if (!Regex.IsMatch(txb_ConfigurationQuantity.Text.Trim(), @"^\d+$"))
                            {
                                txb_ConfigurationQuantity.Text = "0";
                                tb_ModuleMaxmumTotalPower.Text = "0";
                                ToolTipService.SetToolTip(tb_ModuleMaxmumTotalPower, tb_ModuleMaxmumTotalPower.Text.Trim());
                                tb_TotalWeight.Text = "0";
                                ToolTipService.SetToolTip(tb_TotalWeight, tb_TotalWeight.Text.Trim());
                                //赋值
                                config.Source[iDicIndex[cmb_ModuleContent.SelectedItem.ToString()]].DeviceS12500DataList1[iDicNumber[cmb_ModuleContent.SelectedItem.ToString()]].ModuleMaxmumTotalPower = tb_ModuleMaxmumTotalPower.Text.Trim();
                                config.Source[iDicIndex[cmb_ModuleContent.SelectedItem.ToString()]].DeviceS12500DataList1[iDicNumber[cmb_ModuleContent.SelectedItem.ToString()]].TotalWeight = tb_TotalWeight.Text.Trim();
                                SetPowerConfigResult();

                            }
                            else
                            {
                                //清空事件,也要填充数据
                                tb_ModuleMaxmumTotalPower.Text = string.Empty;
                                tb_TotalWeight.Text = string.Empty;
                                //配置数量
                                config.Source[iDicIndex[cmb_ModuleContent.SelectedItem.ToString()]].DeviceS12500DataList1[iDicNumber[cmb_ModuleContent.SelectedItem.ToString()]].ConfigurationQuantity = txb_ConfigurationQuantity.Text.Trim();
                                //计算源模块总功耗
                                tb_ModuleMaxmumTotalPower.Text = (double.Parse(txb_ConfigurationQuantity.Text.Trim()) * double.Parse(config.Source[iDicIndex[cmb_ModuleContent.SelectedItem.ToString()]].DeviceS12500DataList1[iDicNumber[cmb_ModuleContent.SelectedItem.ToString()]].ModuleMaxmumPower)).ToString();
                                ToolTipService.SetToolTip(tb_ModuleMaxmumTotalPower, tb_ModuleMaxmumTotalPower.Text.Trim());
                                //计算
                                tb_TotalWeight.Text = (double.Parse(txb_ConfigurationQuantity.Text.Trim()) * double.Parse(config.Source[iDicIndex[cmb_ModuleContent.SelectedItem.ToString()]].DeviceS12500DataList1[iDicNumber[cmb_ModuleContent.SelectedItem.ToString()]].ModuleWeight)).ToString();
                                ToolTipService.SetToolTip(tb_TotalWeight, tb_TotalWeight.Text.Trim());
                                //赋值
                                config.Source[iDicIndex[cmb_ModuleContent.SelectedItem.ToString()]].DeviceS12500DataList1[iDicNumber[cmb_ModuleContent.SelectedItem.ToString()]].ModuleMaxmumTotalPower = tb_ModuleMaxmumTotalPower.Text.Trim();
                                config.Source[iDicIndex[cmb_ModuleContent.SelectedItem.ToString()]].DeviceS12500DataList1[iDicNumber[cmb_ModuleContent.SelectedItem.ToString()]].TotalWeight = tb_TotalWeight.Text.Trim();
                                SetPowerConfigResult();
                            }
                        }
                        else
                        {
                            // A blank box is shown as "0", and the item's power and weight totals
                            // are stored as "0" before recalculation.
                            txb_ConfigurationQuantity.Text = "0";
                            //清空事件,也要填充数据
                            tb_ModuleMaxmumTotalPower.Text = "0";
                            ToolTipService.SetToolTip(tb_ModuleMaxmumTotalPower, tb_ModuleMaxmumTotalPower.Text.Trim());
                            tb_TotalWeight.Text = "0";
                            ToolTipService.SetToolTip(tb_TotalWeight, tb_TotalWeight.Text.Trim());
                            config.Source[iDicIndex[cmb_ModuleContent.SelectedItem.ToString()]].DeviceS12500DataList1[iDicNumber[cmb_ModuleContent.SelectedItem.ToString()]].ModuleMaxmumTotalPower = tb_ModuleMaxmumTotalPower.Text.Trim();
                            config.Source[iDicIndex[cmb_ModuleContent.SelectedItem.ToString()]].DeviceS12500DataList1[iDicNumber[cmb_ModuleContent.SelectedItem.ToString()]].TotalWeight = tb_TotalWeight.Text.Trim();
                            SetPowerConfigResult();

                        }
                    };

                    txb_ConfigurationQuantity.GotFocus += (sender, e) =>
                    {
                        // Selecting all text on entry lets the user overwrite the count by typing.
                        txb_ConfigurationQuantity.SelectAll();
                    };
                }
            }


        }
        /// <summary>
        /// 动态创建控件
        /// </summary>
        public void DynamicCreateControl(Grid grid)
        {
            // The label dictionaries are recreated here, so this call must come before any
            // business row is built; SelectChangedParam must already have loaded
            // DeviceS12500DataList and set _currentDevice.
            iDicIndex = new Dictionary<string, int>();
            iDicNumber = new Dictionary<string, int>();
            // Row counts follow the business-board limits used in SetPowerConfigResult: 4 for
            // S12504, 8 for S12508 and 18 for S12518; an unknown model adds no rows.
            switch (_currentDevice)
            {
                case "S12504":
                    grid.RowDefinitions.Add(new RowDefinition());                                   
                    // S12504 gets exactly three base rows; each DeviceConfigDictionary passes the
                    // source list, the grid, the row kind and the numeric settings that
                    // LoadControlTemplate reads.
                    DeviceConfigDictionary device1 = new DeviceConfigDictionary(0, DeviceS12500DataList, grid, false, ControlType.Default, 1, 3, 4, 0);
                    LoadControlTemplate(device1);

                    grid.RowDefinitions.Add(new RowDefinition());
                    DeviceConfigDictionary device2 = new DeviceConfigDictionary(0, DeviceS12500DataList, grid, false, ControlType.Default, 2, 3, 4, 1);
                    LoadControlTemplate(device2);

                    grid.RowDefinitions.Add(new RowDefinition());
                    DeviceConfigDictionary device3 = new DeviceConfigDictionary(0, DeviceS12500DataList, grid, false, ControlType.Default, 3, 3, 4, 2);
                    LoadControlTemplate(device3);

                    // Four business rows follow the three base rows, in grid rows 4 to 7.
                    for (int i = 0; i < 4; i++)
                    {
                        grid.RowDefinitions.Add(new RowDefinition());
                        DeviceConfigDictionary deviceitem = new DeviceConfigDictionary(DeviceS12500DataList, grid, true, ControlType.ComoBox, 4 + i, 0, 4, i);
                        LoadControlTemplate(deviceitem);
                    }
                    break;
                case "S12508":
                    // One base row per base module, so the base group's size from the XML sets how
                    // many rows appear before the business rows.
                    for (int i = 0; i < DeviceS12500DataList[0].DeviceS12500DataList1.Count; i++)
                    {
                        grid.RowDefinitions.Add(new RowDefinition());
                        DeviceConfigDictionary deviceitem = new DeviceConfigDictionary(0, DeviceS12500DataList, grid, false, ControlType.Default, 1 + i, 0, 9, i);
                        LoadControlTemplate(deviceitem);
                    }
                    // Eight business rows starting at grid row 5.
                    for (int i = 0; i < 8; i++)
                    {
                        grid.RowDefinitions.Add(new RowDefinition());
                        DeviceConfigDictionary deviceitem = new DeviceConfigDictionary(DeviceS12500DataList, grid, true, ControlType.ComoBox, 5 + i, 0, 8, i);
                        LoadControlTemplate(deviceitem);
                    }
                    break;
                case "S12518":
                    for (int i = 0; i < DeviceS12500DataList[0].DeviceS12500DataList1.Count; i++)
                    {
                        grid.RowDefinitions.Add(new RowDefinition());
                        DeviceConfigDictionary deviceitem = new DeviceConfigDictionary(0, DeviceS12500DataList, grid, false, ControlType.Default, 1 + i, 0, 9, i);
                        LoadControlTemplate(deviceitem);
                    }
                    // Eighteen business rows starting at grid row 5.
                    for (int i = 0; i < 18; i++)
                    {
                        grid.RowDefinitions.Add(new RowDefinition());
                        DeviceConfigDictionary deviceitem = new DeviceConfigDictionary(DeviceS12500DataList, grid, true, ControlType.ComoBox, 5 + i, 0, 18, i);
                        LoadControlTemplate(deviceitem);
                    }
                    break;
            }
        }
        /// <summary>
        /// 加载不同机型的数据
        /// </summary>
        /// <param name="devicetype"></param>
        public void SelectChangedParam(string devicetype)
        {
            // The model name is also the resource file name, so "S12508" loads "S12508.xml"; the
            // results are recalculated right after loading.
            _currentDevice = devicetype;
            string fileName = devicetype + ".xml";
            GetDeviceData(fileName);
            SetPowerConfigResult();
        }


        #endregion
    }
}
