/*
 * Bindable pair of a header string and the UserControl shown as its content. Both setters raise
 * PropertyChanged by string name through MvvmLight's Set.
 */
using GalaSoft.MvvmLight;
using System.Windows.Controls;

namespace Evlelia.Maintenance.Model
{
    /// <summary>
    /// DataGrid数据内容
    /// </summary>
    public class SessionItem : ObservableObject
    {
        //DataGrid的Header
        private string _header;

        public string Header
        {
            get { return _header; }
            // The name literals must match the property names, or bound views miss the change.
            set { Set("Header", ref _header, value); }
        }

        //DataGrid的Content内容
        private UserControl _sessionContent;

        public UserControl SessionContent
        {
            get { return _sessionContent; }
            set { Set("SessionContent", ref _sessionContent, value); }
        }
    }
}
