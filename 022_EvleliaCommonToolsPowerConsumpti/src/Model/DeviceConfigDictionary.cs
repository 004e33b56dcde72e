/*
 * Settings of one row that the view models' LoadControlTemplate builds in the device grid: the
 * group list it picks from (Source, group position Index), the grid and row it goes in, whether it
 * is a business-board row, how its quantity is entered and the quantity range and start selection.
 */
using System.Collections.ObjectModel;
using System.Windows.Controls;
using PowerConsumptionCalculateTool.Model;

namespace Evlelia.CommonTools.PowerConsumptionCalculateTool.Model
{
    /// <summary>
    /// How a business row takes its quantity: a picker (Default; ComoBox names the same picker) or a
    /// free-text box (TextBox).
    /// </summary>
    public enum ControlType
    {
        Default,
        TextBox,
        ComoBox = Default
    }

    public class DeviceConfigDictionary
    {
        /// <summary>
        /// Base row: picks from the group at <paramref name="index"/>.
        /// </summary>
        public DeviceConfigDictionary(int index, ObservableCollection<ModulesProperty> source, Grid parentControl, bool isBusinessSegment,
            ControlType configControlType, int rowLocation, int minConfigNum, int maxConfigNum, int selectedIndex)
        {
            Index = index;
            Source = source;
            ParentControl = parentControl;
            IsBusinessSegment = isBusinessSegment;
            ConfigControlType = configControlType;
            RowLocation = rowLocation;
            MinConfigNum = minConfigNum;
            MaxConfigNum = maxConfigNum;
            SelectedIndex = selectedIndex;
        }

        /// <summary>
        /// Business row: picks from every business group of the source.
        /// </summary>
        public DeviceConfigDictionary(ObservableCollection<ModulesProperty> source, Grid parentControl, bool isBusinessSegment,
            ControlType configControlType, int rowLocation, int minConfigNum, int maxConfigNum, int selectedIndex)
            : this(0, source, parentControl, isBusinessSegment, configControlType, rowLocation, minConfigNum, maxConfigNum, selectedIndex)
        {
        }

        public int Index { get; set; }
        public ObservableCollection<ModulesProperty> Source { get; set; }
        public Grid ParentControl { get; set; }
        public bool IsBusinessSegment { get; set; }
        public ControlType ConfigControlType { get; set; }
        public int RowLocation { get; set; }
        public int MinConfigNum { get; set; }
        public int MaxConfigNum { get; set; }
        public int SelectedIndex { get; set; }
    }
}
