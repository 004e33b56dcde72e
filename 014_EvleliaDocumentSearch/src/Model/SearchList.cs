/*
 * Holds three bindable values for the search box, each kept in a private field and returned as
 * stored by its getter. Every setter assigns the field first and then raises PropertyChanged with
 * the property's own name, so a listener re-reads only that value.
 */
using System.ComponentModel;

namespace Evlelia.DocumentSearch.Model
{
    public class SearchList:INotifyPropertyChanged
    {
        public string TextBoxText
        {
            get
            {
                return this.textboxdefaultText;
            }
            set
            {
                this.textboxdefaultText = value;
                // The string must match the property name exactly, or a bound listener cannot tell
                // which value changed.
                this.NotifyPropertyChanged("TextBoxText");
            }
        }

        public bool IsEnable
        {
            get
            {
                return this.isEnable;
            }
            set
            {
                this.isEnable = value;
                this.NotifyPropertyChanged("IsEnable");
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return this.isreadonly;
            }
            set
            {
                this.isreadonly = value;
                this.NotifyPropertyChanged("IsReadOnly");
            }
        }
        private bool isEnable = false;
        private bool isreadonly = false;

        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string properName)
        {
            // With no subscribers the event is null, so this check skips raising it instead of
            // throwing.
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(properName));
            }
        }

        private string textboxdefaultText = "搜索";
    }
}
