/*
 * Bindable view state for switching between two presentations. Each presentation has a Visibility
 * flag and a selected index, and every set raises PropertyChanged by property name.
 */
using System.ComponentModel;
using System.Windows;

namespace Evlelia.CommonTools.Model
{
    //实现属性改变，界面显示
    public class IsOrVisbility : INotifyPropertyChanged
    {
        //发生变化的属性
        private Visibility visibleview;
        public Visibility VisibleView
        {
            get
            {
                return visibleview;
            }
            set
            {
                visibleview = value;
                // Raised on every set, even when the value is unchanged, so bound targets refresh
                // each time.
                NotifyPropertyChanged("VisibleView");
            }
        }

        private Visibility visiblelist;
        public Visibility VisibleList
        {
            get
            {
                return visiblelist;
            }
            set
            {
                visiblelist = value;
                NotifyPropertyChanged("VisibleList");
            }
        }

        /// <summary>
        /// Starts at -1, the WPF convention for no selected item, while both Visibility fields
        /// start at Visible, the enum's default value.
        /// </summary>
        private int viewindex = -1;
        public int ViewIndex
        {
            get
            {
                return viewindex;
            }
            set
            {
                viewindex = value;
                NotifyPropertyChanged("ViewIndex");
            }
        }

        private int listindex = -1;
        public int ListIndex
        {
            get
            {
                return listindex;
            }
            set
            {
                listindex = value;
                NotifyPropertyChanged("ListIndex");
            }
        }

        //捕获属性改变的事件
        public event PropertyChangedEventHandler PropertyChanged;
        //捕获属性改变的方法
        public void NotifyPropertyChanged(string properName)
        {
            // Checked for null so that setting a property with no subscribers, such as before
            // binding, does nothing.
            if (this.PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(properName));
        }
    }
}
