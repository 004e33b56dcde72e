/*
 * Bindable tab model that pairs a header string with a read-only DataGrid, both raising change
 * notifications through the MVVM Light base.
 */
using System.Windows.Controls;
using GalaSoft.MvvmLight;

namespace Evlelia.TroubleShooting.Util
{
    public class TabItemWithDataGrid:ObservableObject
    {
            private DataGrid _theGrid = new DataGrid() { IsReadOnly = true};
            public DataGrid TheGrid
            {
                get
                {
                    return _theGrid;
                }
                set
                {
                    // Set raises PropertyChanged only when the value differs, and a replacement
                    // grid is not made read-only.
                    Set(() => TheGrid,ref _theGrid,value);
                }
            }

        private string _myProperty = string.Empty;
        public string Header
        {
            get { return _myProperty; }
            set { Set(() => Header, ref _myProperty, value); }
        }
    }
}
