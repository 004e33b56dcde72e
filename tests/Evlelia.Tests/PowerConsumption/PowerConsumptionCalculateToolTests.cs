// Tests of part 022 (PowerConsumptionCalculateTool): the calculation runs in the family's view model as the
// program joins it: SelectChangedParam loads the model's embedded catalogue, a row handler writes the chosen
// quantity and row totals into the shared ModulesProperty item, and the supply combo's SelectionChangedCommand
// recomputes the results. Only S9500EViewModel loads under Mono: S12500ViewModel and S12500XAFViewModel hold
// fields of WPF types (RelayCommand<TextChangedEventArgs>, DataGrid), so their calculation is not tested here.
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Evlelia.CommonTools.PowerConsumptionCalculateTool.ViewModel;
using PowerConsumptionCalculateTool.Model;
using Xunit;

namespace Evlelia.Tests.PowerConsumption
{
    public class PowerConsumptionCalculateToolTests
    {
        // What a quantity picker's handler stores for the chosen board.
        private static void Choose(ModulesProperty item, int quantity)
        {
            item.ConfigurationQuantity = quantity.ToString();
            item.ModuleMaxmumTotalPower = (quantity * double.Parse(item.ModuleMaxmumPower)).ToString();
            item.TotalWeight = (quantity * double.Parse(item.ModuleWeight)).ToString();
        }

        private static ModulesProperty Find(ObservableCollection<ModulesProperty> groups, Func<ModulesProperty, ObservableCollection<ModulesProperty>> items, string name)
        {
            return groups.SelectMany(items).Single(m => m.ModuleName == name);
        }

        private static double Num(string s) => double.Parse(s, CultureInfo.CurrentCulture);

        [Fact]
        public void S9508E_BoardsChosen_GiveTotalsSupplyCountAndVerdict()
        {
            var vm = new S9500EViewModel();
            vm.SelectChangedParam("S9508E");
            // Catalogue defaults: 1 fan tray x 100 W, 1 MPU x 140 W.
            var board = Find(vm.DeviceS9500EDataList, g => g.DeviceS9500EDataList1, "IF-02"); // 220 W, 5 kg
            Choose(board, 3);
            vm.SelectionChangedCommand.Execute(null);

            Assert.Equal("900", vm.ModuleTotalPowerText);
            Assert.Equal("3", vm.ConfCount);
            Assert.Equal(Math.Ceiling(900 / 0.88 / 0.99 / 0.995).ToString(), vm.SystemTotalPowerText);
            Assert.Equal("3600", vm.EffectiveOutputPowerText);
            Assert.Equal("2", vm.DoublePowerModuleConfigProposal);
            Assert.Equal("OK，可满足供电要求。", vm.ConfigurationConclusion);
            Assert.Equal(3.9 + 3.1 + 15 + 45.6 + 2.19 * 4, Num(vm.TotalWeight), 6);

            Choose(board, 9);
            vm.SelectionChangedCommand.Execute(null);
            Assert.Equal("告警，业务板数量超出8块，请重新配置!", vm.ConfigurationConclusion);

            Choose(board, 3);
            Choose(Find(vm.DeviceS9500EDataList, g => g.DeviceS9500EDataList1, "主控板 MPU-E"), 0);
            vm.SelectionChangedCommand.Execute(null);
            Assert.Equal("主控板至少要配置1块!", vm.ConfigurationConclusion);
        }

        [Fact]
        public void S9505E_NoBoardChosen_GivesEmptyResult()
        {
            var vm = new S9500EViewModel();
            vm.SelectChangedParam("S9505E");
            foreach (var item in vm.DeviceS9500EDataList.SelectMany(g => g.DeviceS9500EDataList1))
            {
                Choose(item, 0);
            }
            vm.SelectedIndex = 1;
            vm.SelectionChangedCommand.Execute(null);

            Assert.Equal("0", vm.ModuleTotalPowerText);
            Assert.Equal("0", vm.SystemHeatText);
            Assert.Equal("0", vm.SystemTotalPowerText);
            Assert.Equal("0", vm.ConfCount);
            Assert.Equal("0", vm.DoublePowerModuleConfigProposal);
            Assert.Equal("主控板至少要配置1块!", vm.ConfigurationConclusion);
            Assert.Equal(32.5 + 1.96 * 4, Num(vm.TotalWeight), 6);
        }

        [Fact]
        public void EmptiedOrOverlongPowerModuleCount_LeavesTheEffectiveCount()
        {
            var vm = new S9500EViewModel();
            vm.SelectChangedParam("S9508E");
            vm.TotalPowerModuleCount = "4";
            vm.PowerModuleRedundancyCount = "1";
            vm.TextBox_LostFocusCommand.Execute(null);
            Assert.Equal("3", vm.EffectiveModuleCount);

            vm.TotalPowerModuleCount = "";
            vm.TextBox_LostFocusCommand.Execute(null);
            vm.TotalPowerModuleCount = "99999999999";
            vm.TextBox_LostFocusCommand.Execute(null);
            Assert.Equal("3", vm.EffectiveModuleCount);
        }

        [Fact]
        public void VersionFileInTheProgramsConfFolder_IsFound()
        {
            // Helper is internal; it finds Conf beside the program from the assembly's code base URI.
            var helper = typeof(S9500EViewModel).Assembly.GetType("Evlelia.CommonTools.PowerConsumptionCalculateTool.Utils.Helper");
            string file = Path.Combine(Path.GetDirectoryName(helper.Assembly.Location), "Conf", "EvleliaVersionConfig.xml");
            Assert.Equal(XElement.Load(file).Element("VersionInfo").Value, helper.GetMethod("GetBiaoGanVersion").Invoke(null, null));
        }
    }
}
