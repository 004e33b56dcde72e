/*
 * Bindable state for one port row: the displayed port number, the chosen drop-down index, a
 * checked flag and an enabled flag. Each setter raises PropertyChanged only when the value
 * changes.
 */
using GalaSoft.MvvmLight;

namespace Evlelia.Maintenance.Model
{
    /// <summary>
    /// 离线更新端口号数据
    /// </summary>
    public class PortNumbersData : ObservableObject
    {
        #region Property

        private string _portNumber;
        //端口号显示
        public string PortNumber
        {
            get
            {
                return _portNumber;
            }

            set
            {
                this.Set<string>(() => this.PortNumber, ref _portNumber, value);
            }
        }

        /// <summary>
        /// Starts at 0, which a bound combo box with items reads as its first item selected, not -1
        /// for none.
        /// </summary>
        private int _selectedIndex;
        //端口号下拉框选中值
        public int SelectedIndex
        {
            get
            {
                return _selectedIndex;
            }

            set
            {
                this.Set<int>(() => this.SelectedIndex, ref _selectedIndex, value);
            }
        }

        private bool _isChecked;
        //进出端口头是否选中
        public bool IsChecked
        {
            get
            {
                return _isChecked;
            }

            set
            {
                this.Set<bool>(() => this.IsChecked, ref _isChecked, value);
            }
        }

        /// <summary>
        /// Starts false, so the combo box stays disabled until a caller enables it.
        /// </summary>
        private bool _isEnabled;
        //组合框是否可操作
        public bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }

            set
            {
                this.Set<bool>(() => this.IsEnabled, ref _isEnabled, value);
            }
        }
        #endregion
    }
}
