/*
 * Drives the main window's device choice. A fixed list of chassis model names is shown, and when
 * the selection command fires with a name, exactly one of three panel visibility flags is made
 * Visible. The matching panel's UserControl is found by name in the main window, and the selection
 * is handed to that panel's own view model. That view model then rebuilds its dynamic input grid.
 * For the X-AF family, this class also writes the power-module labels and the default total,
 * redundant and effective module counts, and then asks the child view model to recompute its
 * result.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace Evlelia.CommonTools.PowerConsumptionCalculateTool.ViewModel
{
    public class MainViewModel : ViewModelBase
    {
        private Visibility _s9500EIsVisible = Visibility.Collapsed;
        /// <summary>
        /// Left at its default, which is Visibility.Visible, so the X-AF panel is the one shown
        /// before any selection.
        /// </summary>
        private Visibility _s12500xIsVisible;
        private Visibility _s12500IsVisible = Visibility.Collapsed;
        private ObservableCollection<string> _devicePowerList = new ObservableCollection<string>();
        private RelayCommand<string> _deviceSelectionChangedCommand;

        public MainViewModel()
        {
            // Each of these strings must match a case label in SelectChangedParam character for
            // character, including the Chinese suffix; a name that matches no label changes
            // nothing when it is selected.
            DevicePowerList.Add("S12516X-AF (Arad)");
            DevicePowerList.Add("S12508X-AF (Arad)");
            DevicePowerList.Add("S12504X-AF (Arad)");
            DevicePowerList.Add("S12504X-AF (Jericho)");
            DevicePowerList.Add("S12508X-AF (Jericho)");
            DevicePowerList.Add("S12512X-AF (Jericho)");
            DevicePowerList.Add("S12516X-AF (Jericho)");
            DevicePowerList.Add("S12516X-AF (Jericho)高功率风扇");
            DevicePowerList.Add("S12504X-AF (Jericho)高功率风扇");
            DevicePowerList.Add("S9505E");
            DevicePowerList.Add("S9508E");
            DevicePowerList.Add("S9508E-V");
            DevicePowerList.Add("S9512E");
            DevicePowerList.Add("S12504");
            DevicePowerList.Add("S12508");
            DevicePowerList.Add("S12518");
        }

        public Visibility S9500EIsVisible
        {
            get { return _s9500EIsVisible; }
            set { Set("S9500EIsVisible", ref _s9500EIsVisible, value); }
        }

        public Visibility S12500xIsVisible
        {
            get { return _s12500xIsVisible; }
            set { Set("S12500xIsVisible", ref _s12500xIsVisible, value); }
        }

        public Visibility S12500IsVisible
        {
            get { return _s12500IsVisible; }
            set { Set("S12500IsVisible", ref _s12500IsVisible, value); }
        }


        public ObservableCollection<string> DevicePowerList
        {
            get { return _devicePowerList; }
            set { Set(() => DevicePowerList, ref _devicePowerList, value); }
        }

        public RelayCommand<string> DeviceSelectionChangedCommand
        {
            get
            {
                // The command is created on first access and cached, so bindings always get the
                // same instance.
                return _deviceSelectionChangedCommand
                       ?? (_deviceSelectionChangedCommand = new RelayCommand<string>((str) =>
                       {
                           SelectChangedParam(str);
                       }));
            }
        }

        public void SelectChangedParam(string str)
        {
            var window = Application.Current.MainWindow;

            // A null or unlisted name matches no case and leaves all panels and view models
            // untouched.
            switch (str)
            {
                case "S12516X-AF (Arad)":
                case "S12508X-AF (Arad)":
                case "S12504X-AF (Arad)":
                case "S12504X-AF (Jericho)":
                case "S12508X-AF (Jericho)":
                case "S12512X-AF (Jericho)":
                case "S12516X-AF (Jericho)":
                case "S12516X-AF (Jericho)高功率风扇":
                case "S12504X-AF (Jericho)高功率风扇":
                    S12500xIsVisible = Visibility.Visible;
                    S9500EIsVisible = Visibility.Collapsed;
                    S12500IsVisible = Visibility.Collapsed;
                    // Expects the main window to hold a UserControl with this name whose
                    // DataContext is an S12500XAFViewModel; the same pattern holds for the other
                    // two panels.
                    var s12500XAf = window.FindName("s12500x_Device") as UserControl;
                    var s12500XAFviewModel = s12500XAf.DataContext as S12500XAFViewModel;
                    s12500XAFviewModel.SelectChangedParam(str);
                    var s12500XAfGrid = s12500XAf.FindName("ProtocoList") as Grid;
                    // The grid is emptied before DynamicCreateControl so that controls from the
                    // last model are not left beside the new ones; this runs after the child
                    // SelectChangedParam, which gets the new model name first.
                    s12500XAfGrid.Children.Clear();
                    s12500XAFviewModel.DynamicCreateControl(s12500XAfGrid);

                    var tbPowerCount = s12500XAf.FindName("tb_PowerCount") as TextBlock;
                    var tbPowerModuleRedundancyCount = s12500XAf.FindName("tb_PowerModuleRedundancyCount") as TextBlock;

                    // Picks the label text and the default counts by slot size. The Arad models
                    // and the 4-slot Jericho models all get the 4-module defaults.
                    switch (str)
                    {
                        case "S12516X-AF (Arad)":
                        case "S12508X-AF (Arad)":
                        case "S12504X-AF (Arad)":
                        case "S12504X-AF (Jericho)":
                        case "S12504X-AF (Jericho)高功率风扇":

                            tbPowerCount.Text = "单路进线时，电源模块总数(最多4个)：";
                            tbPowerModuleRedundancyCount.Text = "单路进线时，电源模块冗余个数(最少1个，最多3个):";
                            s12500XAFviewModel.TotalPowerModuleCount = "4";
                            s12500XAFviewModel.PowerModuleRedundancyCount = "1";
                            // Effective count = total minus redundant, e.g. 4 - 1 = 3; the labels
                            // give the redundancy range as 1 to total minus 1.
                            s12500XAFviewModel.EffectiveModuleCount = "3";
                            break;
                        case "S12508X-AF (Jericho)":
                            tbPowerCount.Text = "单路进线时，电源模块总数(最多8个)：";
                            tbPowerModuleRedundancyCount.Text = "单路进线时，电源模块冗余个数(最少1个，最多7个):";
                            s12500XAFviewModel.TotalPowerModuleCount = "8";
                            s12500XAFviewModel.PowerModuleRedundancyCount = "1";
                            s12500XAFviewModel.EffectiveModuleCount = "7";
                            break;
                        case "S12512X-AF (Jericho)":
                            tbPowerCount.Text = "单路进线时，电源模块总数(最多12个)：";
                            tbPowerModuleRedundancyCount.Text = "单路进线时，电源模块冗余个数(最少1个，最多11个):";
                            s12500XAFviewModel.TotalPowerModuleCount = "12";
                            s12500XAFviewModel.PowerModuleRedundancyCount = "1";
                            s12500XAFviewModel.EffectiveModuleCount = "11";
                            break;
                        case "S12516X-AF (Jericho)":
                        case "S12516X-AF (Jericho)高功率风扇":
                            tbPowerCount.Text = "单路进线时，电源模块总数(最多16个)：";
                            tbPowerModuleRedundancyCount.Text = "单路进线时，电源模块冗余个数(最少1个，最多15个):";
                            s12500XAFviewModel.TotalPowerModuleCount = "16";
                            s12500XAFviewModel.PowerModuleRedundancyCount = "1";
                            s12500XAFviewModel.EffectiveModuleCount = "15";
                            break;
                    }
                    // Runs after the counts are set so that the result reflects the new defaults
                    // rather than the previous model's values.
                    s12500XAFviewModel.SetPowerConfigResult();
                    break;
                case "S9505E":
                case "S9508E":
                case "S9508E-V":
                case "S9512E":
                    S12500xIsVisible = Visibility.Collapsed;
                    S9500EIsVisible = Visibility.Visible;
                    S12500IsVisible = Visibility.Collapsed;
                    var s9500E = window.FindName("s9500e_Device") as UserControl;
                    var s9500EviewModel = s9500E.DataContext as S9500EViewModel;
                    // The S9500E panel gets the model name and a rebuilt grid, but no count
                    // defaults from this class.
                    s9500EviewModel.SelectChangedParam(str);
                    var s9500EGrid = s9500E.FindName("ProtocoList") as Grid;
                    s9500EGrid.Children.Clear();
                    s9500EviewModel.DynamicCreateControl(s9500EGrid);
                    break;
                case "S12504":
                case "S12508":
                case "S12518":
                    S12500xIsVisible = Visibility.Collapsed;
                    S9500EIsVisible = Visibility.Collapsed;
                    S12500IsVisible = Visibility.Visible;

                    var s12500 = window.FindName("s12500_Device") as UserControl;
                    var s12500viewModel = s12500.DataContext as S12500ViewModel;
                    // The S12500 panel follows the same order of steps: pass the model name, clear
                    // the grid, then rebuild it.
                    s12500viewModel.SelectChangedParam(str);
                    var s12500Grid = s12500.FindName("ProtocoList") as Grid;
                    s12500Grid.Children.Clear();
                    s12500viewModel.DynamicCreateControl(s12500Grid);
                    break;
            }
        }
    }
}
