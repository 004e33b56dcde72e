/*
 * View model of the S9505E, S9508E, S9508E-V and S9512E chassis, in the pattern of its siblings
 * S12500ViewModel and S12500XAFViewModel: SelectChangedParam loads the model's module catalogue
 * from the embedded resource Config.<model>.xml into two groups (base modules with an empty
 * DeviceType, business boards of type 接口板), DynamicCreateControl builds one grid row per
 * module, and every quantity change is written back into the shared ModulesProperty items before
 * SetPowerConfigResult sums power, heat, weight and the power-module count and gives the verdict.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using Evlelia.CommonTools.PowerConsumptionCalculateTool.Model;
using Evlelia.CommonTools.PowerConsumptionCalculateTool.Utils;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using log4net;
using PowerConsumptionCalculateTool.Model;

namespace Evlelia.CommonTools.PowerConsumptionCalculateTool.ViewModel
{
    /// <summary>
    /// Call SelectChangedParam before DynamicCreateControl: the grid builder returns without adding
    /// rows until a known model has been loaded into both groups.
    /// </summary>
    public class S9500EViewModel : ViewModelBase
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(S9500EViewModel)); //日志

        /// <summary>
        /// Business-board slots per model; a model not listed here gets no verdict and no weights.
        /// </summary>
        private static readonly Dictionary<string, int> SlotCount = new Dictionary<string, int>
        {
            {"S9505E", 5}, {"S9508E", 8}, {"S9508E-V", 8}, {"S9512E", 12}
        };

        /// <summary>
        /// Chassis weight (kg) per model, without modules and power modules.
        /// </summary>
        private static readonly Dictionary<string, string> HostWeights = new Dictionary<string, string>
        {
            {"S9505E", "32.5"}, {"S9508E", "45.6"}, {"S9508E-V", "52.3"}, {"S9512E", "68.4"}
        };

        /// <summary>
        /// Null until SelectChangedParam runs; SetPowerConfigResult and DynamicCreateControl both
        /// stop early while it is null or not in SlotCount.
        /// </summary>
        private string _currentDevice; // 当前是哪种型号的设备
        int _selectedIndex; //0 AC, 1 -48VDC
        /// <summary>
        /// The defaults of 4 total and 1 redundant give the 3 effective modules below, which
        /// matches what TextBox_LostFocusCommand would compute, so the first calculation is
        /// consistent before any edit.
        /// </summary>
        string _totalPowerModuleCount = "4"; //电源模块总数
        string _powerModuleRedundancyCount = "1"; //电源模块冗余数量
        string _effectiveModuleCount = "3"; //有效模块数量
        string _effectiveOutputPowerText; //有效输出功率
        string _moduleTotalPowerText; //模块总功耗
        string _systemHeatText; //整机发热量
        string _systemTotalPowerText; //整机总功耗
        string _doublePowerModuleConfigProposal; //双电源模块配置建议
        string _confCount; //业务板数量
        string _configurationConclusion; //配置结论
        string _hostWeight; //主机重量
        string _powerWeight; //单个电源模块重量
        string _totalWeight; //满载总重
        RelayCommand _textBox_LostFocusCommand;
        RelayCommand _selectionChangedCommand;
        /// <summary>
        /// Holds the two groups; their items are the same ModulesProperty objects the grid's combo
        /// box handlers edit, so a recalculation reads edited quantities directly.
        /// </summary>
        private ObservableCollection<ModulesProperty> _deviceS9500EDataList = new ObservableCollection<ModulesProperty>();

        #region 公有属性
        /// <summary>
        /// Supply type: 0 AC, 1 -48 VDC; any other value leaves the total power at 0.
        /// </summary>
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            // Setting this does not recalculate by itself; the recalculation comes from
            // SelectionChangedCommand.
            set { Set("SelectedIndex", ref _selectedIndex, value); }
        }

        public string TotalPowerModuleCount
        {
            get { return _totalPowerModuleCount; }
            // Bound as text; TextBox_LostFocusCommand replaces input that fails validation with
            // "0".
            set { Set("TotalPowerModuleCount", ref _totalPowerModuleCount, value); }
        }

        public string PowerModuleRedundancyCount
        {
            get { return _powerModuleRedundancyCount; }
            set { Set("PowerModuleRedundancyCount", ref _powerModuleRedundancyCount, value); }
        }

        public string EffectiveModuleCount
        {
            get { return _effectiveModuleCount; }
            // Only the lost-focus command writes this; SetPowerConfigResult converts it with
            // Convert.ToInt32 to get the output capacity.
            set { Set("EffectiveModuleCount", ref _effectiveModuleCount, value); }
        }

        public string EffectiveOutputPowerText
        {
            get { return _effectiveOutputPowerText; }
            set { Set("EffectiveOutputPowerText", ref _effectiveOutputPowerText, value); }
        }

        public string ModuleTotalPowerText
        {
            get { return _moduleTotalPowerText; }
            set { Set("ModuleTotalPowerText", ref _moduleTotalPowerText, value); }
        }

        public string SystemHeatText
        {
            get { return _systemHeatText; }
            set { Set("SystemHeatText", ref _systemHeatText, value); }
        }

        public string SystemTotalPowerText
        {
            get { return _systemTotalPowerText; }
            set { Set("SystemTotalPowerText", ref _systemTotalPowerText, value); }
        }

        public string DoublePowerModuleConfigProposal
        {
            get { return _doublePowerModuleConfigProposal; }
            set { Set("DoublePowerModuleConfigProposal", ref _doublePowerModuleConfigProposal, value); }
        }

        public string ConfCount
        {
            get { return _confCount; }
            set { Set("ConfCount", ref _confCount, value); }
        }

        public string ConfigurationConclusion
        {
            get { return _configurationConclusion; }
            set { Set("ConfigurationConclusion", ref _configurationConclusion, value); }
        }

        public string HostWeight
        {
            get { return _hostWeight; }
            set { Set("HostWeight", ref _hostWeight, value); }
        }

        public string PowerWeight
        {
            get { return _powerWeight; }
            set { Set("PowerWeight", ref _powerWeight, value); }
        }

        public string TotalWeight
        {
            get { return _totalWeight; }
            set { Set("TotalWeight", ref _totalWeight, value); }
        }

        /// <summary>
        /// Group 0 holds the base modules, group 1 the business boards, each in DeviceS9500EDataList1.
        /// </summary>
        public ObservableCollection<ModulesProperty> DeviceS9500EDataList
        {
            get { return _deviceS9500EDataList; }
            set { Set("DeviceS9500EDataList", ref _deviceS9500EDataList, value); }
        }
        #endregion

        #region RelayCommand
        /// <summary>
        /// 电源模块总数和冗余数量失去焦点时重新计算有效模块数
        /// </summary>
        public RelayCommand TextBox_LostFocusCommand
        {
            get
            {
                // The command is created once and cached, so every read of the property returns
                // the same instance.
                return _textBox_LostFocusCommand ?? (_textBox_LostFocusCommand = new RelayCommand(() =>
                {
                    try
                    {
                        bool totalCountValid = Helper.ValidationIsPureNumbers(TotalPowerModuleCount);
                        bool redundancyCountValid = Helper.ValidationIsPureNumbers(PowerModuleRedundancyCount);
                        // Each field is reset to "0" on its own when it fails validation.
                        if (!totalCountValid)
                        {
                            TotalPowerModuleCount = "0";
                        }
                        if (!redundancyCountValid)
                        {
                            PowerModuleRedundancyCount = "0";
                        }
                        // The effective count is updated only when both fields are valid;
                        // otherwise it keeps its last value, even though a bad field now shows 0.
                        if (totalCountValid && redundancyCountValid)
                        {
                            int totalCount = Convert.ToInt32(TotalPowerModuleCount);
                            int redundancyCount = Convert.ToInt32(PowerModuleRedundancyCount);
                            // Example: 4 total and 1 redundant give 3; 2 total and 3 redundant
                            // give "0", not a negative count.
                            EffectiveModuleCount = totalCount > redundancyCount ? (totalCount - redundancyCount).ToString() : "0";
                        }
                        // Recalculates in every case, including after an invalid entry was reset.
                        SetPowerConfigResult();
                    }
                    catch (Exception)
                    {
                    }
                }));
            }
        }

        /// <summary>
        /// 交流直流选择框更改时的事件
        /// </summary>
        public RelayCommand SelectionChangedCommand
        {
            get
            {
                return _selectionChangedCommand ?? (_selectionChangedCommand = new RelayCommand(SetPowerConfigResult));
            }
        }
        #endregion

        #region 业务方法
        /// <summary>
        /// 加载不同机型的数据
        /// </summary>
        public void SelectChangedParam(string devicetype)
        {
            // The model is stored before loading so SetPowerConfigResult can find its slots and
            // weight; a model missing from SlotCount still loads, but gets no verdict.
            _currentDevice = devicetype;
            // The model name is also the resource name, e.g. S9508E-V reads Config.S9508E-V.xml.
            GetDeviceData(devicetype + ".xml");
            SetPowerConfigResult();
        }

        /// <summary>
        /// 根据型号读取对应的xml文件
        /// </summary>
        private void GetDeviceData(string filename)
        {
            try
            {
                // Cleared first so a model switch replaces the groups instead of appending; the
                // groups are added only after the loop, so any failure while reading leaves the
                // list empty.
                DeviceS9500EDataList.Clear();
                ModulesProperty baseGroup = new ModulesProperty { ModuleName = "模块描述" };
                ModulesProperty interfaceBoardGroup = new ModulesProperty { ModuleName = "接口板" };

                XmlDocument doc = new XmlDocument();
                doc.Load(Assembly.GetExecutingAssembly().GetManifestResourceStream(string.Format(@"Evlelia.CommonTools.PowerConsumptionCalculateTool.Config.{0}", filename)));
                // Every attribute read below must exist on each Device node; one missing attribute
                // throws, and the whole model then loads as empty.
                foreach (XmlNode node in doc.SelectNodes("DeviceInfo/Device"))
                {
                    // MaxmumTotalPower is the per-module power and TotalPower the row total, as in
                    // the S12500 catalogues.
                    ModulesProperty mp = new ModulesProperty
                    {
                        ModuleName = node.Attributes["Name"].Value,
                        ModuleType = node.Attributes["DeviceType"].Value,
                        ModuleMaxmumPower = node.Attributes["MaxmumTotalPower"].Value,
                        ConfigurationQuantity = node.Attributes["ConfigurationQuantity"].Value,
                        ModuleMaxmumTotalPower = node.Attributes["TotalPower"].Value,
                        TotalWeight = node.Attributes["TotalWeight"].Value,
                        ModuleWeight = node.Attributes["ModuleWeight"].Value
                    };
                    mp.ModuleNameList.Add(mp.ModuleName);
                    // A DeviceType other than empty or 接口板 is put in neither group, so it counts
                    // in no sum.
                    switch (mp.ModuleType)
                    {
                        case "":
                            baseGroup.DeviceS9500EDataList1.Add(mp);
                            break;
                        case "接口板":
                            interfaceBoardGroup.DeviceS9500EDataList1.Add(mp);
                            break;
                    }
                }
                // Order matters: DynamicCreateControl treats index 0 as base modules and index 1
                // as business boards.
                DeviceS9500EDataList.Add(baseGroup);
                DeviceS9500EDataList.Add(interfaceBoardGroup);
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.ToString());
            }
        }

        /// <summary>
        /// 计算各属性的值
        /// </summary>
        private void SetPowerConfigResult()
        {
            try
            {
                int allModuleMaxmumTotalPower = 0; //模块最大总功耗
                double allTotalWeight = 0; //各模块总重
                int businessCount = 0; //业务板数量
                int mpuCount = 0; //主控板数量
                foreach (ModulesProperty group in DeviceS9500EDataList)
                {
                    foreach (ModulesProperty item in group.DeviceS9500EDataList1)
                    {
                        // The sums use the stored row totals, which the combo box handlers
                        // rewrite; Convert.ToInt32 accepts only whole-number text, so a total such
                        // as "12.5" throws and the catch leaves all earlier results unchanged.
                        allModuleMaxmumTotalPower += Convert.ToInt32(item.ModuleMaxmumTotalPower);
                        allTotalWeight += Convert.ToDouble(item.TotalWeight);
                        // Any row with a type counts as a business board; a base row counts as a
                        // main control board only when its first run of Chinese characters is
                        // exactly 主控板, whatever letters or digits surround it.
                        if (item.ModuleType != "")
                        {
                            businessCount += Convert.ToInt32(item.ConfigurationQuantity);
                        }
                        else if (Regex.Match(item.ModuleName, @"[\u4E00-\u9FA5]+").ToString() == "主控板")
                        {
                            mpuCount += Convert.ToInt32(item.ConfigurationQuantity);
                        }
                    }
                }

                ConfCount = businessCount.ToString();
                // Example: 1000 W of modules gives a heat figure of 3412.1 BTU/h.
                ModuleTotalPowerText = allModuleMaxmumTotalPower.ToString();
                //整机发热量（BTU/h）= 模块总功耗（W）× 3.4121
                SystemHeatText = (allModuleMaxmumTotalPower * 3.4121).ToString();
                double systemTotalPower = 0;
                // Any other value leaves the total power at 0 and keeps the previous output,
                // proposal and power-module weight.
                switch (SelectedIndex)
                {
                    case 0: //交流
                        // AC example: 1000 / 0.88 / 0.99 / 0.995 ≈ 1153.6, rounded up to 1154 W.
                        systemTotalPower = Math.Ceiling(allModuleMaxmumTotalPower / 0.88 / 0.99 / 0.995);
                        // Each effective AC module counts 1200 W, so the default 3 modules give
                        // 3600.
                        EffectiveOutputPowerText = (Convert.ToInt32(EffectiveModuleCount) * 1200).ToString();
                        // The proposal is twice the number of modules needed to carry the load;
                        // 1200.0 keeps the division fractional, so 1000 W needs ceil(0.83) = 1
                        // module and 2 are proposed.
                        DoublePowerModuleConfigProposal = (Math.Ceiling(allModuleMaxmumTotalPower / 1200.0) * 2).ToString();
                        PowerWeight = "2.19";
                        break;
                    case 1: //-48VDC
                        // DC example: 1000 / 0.915 / 0.99 / 0.995 ≈ 1109.5, rounded up to 1110 W.
                        systemTotalPower = Math.Ceiling(allModuleMaxmumTotalPower / 0.915 / 0.99 / 0.995);
                        // Each effective DC module counts 2000 W, so 3 modules give 6000, and a
                        // 1000 W load gives a proposal of 2.
                        EffectiveOutputPowerText = (Convert.ToInt32(EffectiveModuleCount) * 2000).ToString();
                        DoublePowerModuleConfigProposal = (Math.Ceiling(allModuleMaxmumTotalPower / 2000.0) * 2).ToString();
                        PowerWeight = "1.96";
                        break;
                }
                SystemTotalPowerText = systemTotalPower.ToString();

                int slots;
                // A model missing from SlotCount stops here after the power figures, so the
                // conclusion and weights keep their previous values.
                if (_currentDevice == null || !SlotCount.TryGetValue(_currentDevice, out slots))
                {
                    return;
                }
                int effectiveOutput = Convert.ToInt32(EffectiveOutputPowerText);
                // The rules are checked in order, and only the first one that applies is reported:
                // no main control board, then too many business boards, then load against
                // capacity.
                if (mpuCount == 0)
                {
                    ConfigurationConclusion = "主控板至少要配置1块!";
                }
                else if (businessCount > slots)
                {
                    ConfigurationConclusion = "告警，业务板数量超出" + slots + "块，请重新配置!";
                }
                else if (allModuleMaxmumTotalPower < effectiveOutput * 0.85)
                {
                    ConfigurationConclusion = "OK，可满足供电要求。";
                }
                else if (allModuleMaxmumTotalPower < effectiveOutput)
                {
                    ConfigurationConclusion = "OK，可满足供电要求，建议增加裕量。";
                }
                else
                {
                    ConfigurationConclusion = "告警，无法满足负荷，请增加电源模块!";
                }

                // HostWeights holds the same four models as SlotCount, so the lookup finds the
                // model checked above.
                HostWeight = HostWeights[_currentDevice];
                // Full weight = modules + chassis + one power module's weight × total power
                // modules (not the effective count); e.g. S9505E with 20 kg of modules and 4 AC
                // modules gives 20 + 32.5 + 2.19 × 4 = 61.26.
                TotalWeight = (allTotalWeight + Convert.ToDouble(HostWeight) + Convert.ToDouble(PowerWeight) * Convert.ToInt32(TotalPowerModuleCount)).ToString();
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.ToString());
            }
        }

        /// <summary>
        /// 动态创建控件：每个模块一行，业务板数量最多为机型槽位数
        /// </summary>
        public void DynamicCreateControl(Grid grid)
        {
            int slots;
            // A failed load leaves no groups, so nothing is built; a new grid row definition is
            // added for each module row.
            if (_currentDevice == null || !SlotCount.TryGetValue(_currentDevice, out slots) || DeviceS9500EDataList.Count < 2)
            {
                return;
            }
            // Rows start at 1, so no module goes in row 0, and business rows continue numbering
            // after the base rows.
            int row = 1;
            for (int i = 0; i < DeviceS9500EDataList[0].DeviceS9500EDataList1.Count; i++, row++)
            {
                grid.RowDefinitions.Add(new RowDefinition());
                // Base modules offer quantities 1 to 2.
                LoadControlTemplate(new DeviceConfigDictionary(0, DeviceS9500EDataList, grid, false, ControlType.Default, row, 1, 2, i));
            }
            for (int i = 0; i < DeviceS9500EDataList[1].DeviceS9500EDataList1.Count; i++, row++)
            {
                grid.RowDefinitions.Add(new RowDefinition());
                // Business boards offer 0 up to the slot count, e.g. 0 to 8 on an S9508E; ComoBox
                // equals Default, so this is the same picker.
                LoadControlTemplate(new DeviceConfigDictionary(1, DeviceS9500EDataList, grid, true, ControlType.ComoBox, row, 0, slots, i));
            }
        }

        /// <summary>
        /// 加载控件模板：列0模块名，1单模块功耗，2数量，3总功耗，4总重，5单模块重量
        /// </summary>
        public void LoadControlTemplate(DeviceConfigDictionary config)
        {
            // Index picks the group and SelectedIndex the row in it, so item is the shared object
            // that the handler below edits in place.
            ModulesProperty item = config.Source[config.Index].DeviceS9500EDataList1[config.SelectedIndex];
            TextBlock tb_ModuleName = AddTextBlock(config, 0, item.ModuleName);
            tb_ModuleName.HorizontalAlignment = HorizontalAlignment.Left;
            AddTextBlock(config, 1, item.ModuleMaxmumPower);
            TextBlock tb_ModuleMaxmumTotalPower = AddTextBlock(config, 3, item.ModuleMaxmumTotalPower);
            TextBlock tb_TotalWeight = AddTextBlock(config, 4, item.TotalWeight);
            AddTextBlock(config, 5, item.ModuleWeight);

            // Fan trays keep their fixed count; every other module picks its count.
            if (Regex.Match(item.ModuleName, @"[\u4E00-\u9FA5]+").ToString() == "风扇框")
            {
                // The fan tray count is shown as plain text with no handler, so its quantity stays
                // as loaded.
                AddTextBlock(config, 2, item.ConfigurationQuantity);
                return;
            }
            ComboBox cmb_ConfigurationQuantity = new ComboBox { Width = 55, Margin = new Thickness(0, 1, 0, 1) };
            config.ParentControl.Children.Add(cmb_ConfigurationQuantity);
            cmb_ConfigurationQuantity.SetValue(Grid.RowProperty, config.RowLocation);
            cmb_ConfigurationQuantity.SetValue(Grid.ColumnProperty, 2);
            // The range is inclusive: 0 to 8 gives nine entries, "0" through "8".
            for (int i = config.MinConfigNum; i <= config.MaxConfigNum; i++)
            {
                cmb_ConfigurationQuantity.Items.Add(i.ToString());
            }
            // Setting Text selects the matching entry when the loaded quantity is in the range;
            // the handler is attached afterwards, so this does not trigger a recalculation.
            cmb_ConfigurationQuantity.Text = item.ConfigurationQuantity;
            cmb_ConfigurationQuantity.SelectionChanged += (sender, e) =>
            {
                // SelectedItem is null when the selection is cleared; that case is ignored.
                if (cmb_ConfigurationQuantity.SelectedItem != null)
                {
                    string quantity = cmb_ConfigurationQuantity.SelectedItem.ToString();
                    item.ConfigurationQuantity = quantity;
                    // Row totals become quantity × per-module value, e.g. quantity 3 and 150 W
                    // give "450".
                    item.ModuleMaxmumTotalPower = (double.Parse(quantity) * double.Parse(item.ModuleMaxmumPower)).ToString();
                    item.TotalWeight = (double.Parse(quantity) * double.Parse(item.ModuleWeight)).ToString();
                    tb_ModuleMaxmumTotalPower.Text = item.ModuleMaxmumTotalPower;
                    tb_TotalWeight.Text = item.TotalWeight;
                    // Recalculates from the shared list, which now holds the new quantity and
                    // totals.
                    SetPowerConfigResult();
                }
            };
        }

        private static TextBlock AddTextBlock(DeviceConfigDictionary config, int column, string text)
        {
            // Each text block starts centred; callers such as the module-name column change the
            // alignment afterwards.
            TextBlock tb = new TextBlock { Text = text, HorizontalAlignment = HorizontalAlignment.Center, Margin = new Thickness(0, 1, 0, 1) };
            config.ParentControl.Children.Add(tb);
            tb.SetValue(Grid.RowProperty, config.RowLocation);
            tb.SetValue(Grid.ColumnProperty, column);
            return tb;
        }
        #endregion
    }
}
