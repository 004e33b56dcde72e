/*
 * Holds the tab strip's bindable state in the same pattern as the search box model. Three
 * properties keep private fields and raise PropertyChanged from their setters, while the name is a
 * plain auto-property. Setters notify on every assignment, even one that repeats the current
 * value.
 */
using System.ComponentModel;

namespace Evlelia.DocumentSearch.Model
{
    public class TabItemList:INotifyPropertyChanged
    {
        /// <summary>
        /// tabitem 名称
        /// </summary>
        public string TabItemName
        {
            // No notification is raised here, so a listener is not told when the name changes
            // after it first read it.
            get;
            set;
        }

        /// <summary>
        /// 选择索引值
        /// </summary>
        public int TabItemSelectIndex
        {
            get
            {
                return tabItemselectIndex;
            }
            set
            {
                // Stored without checking it against TabCount, so a value of 5 with a count of 3
                // is kept as given.
                tabItemselectIndex = value;
                NotifyPropertyChanged("TabItemSelectIndex");  
            }
        }

        /// <summary>
        /// tabitem是否可用
        /// </summary>
        public bool TabIsEnabled
        {
            get
            {
                return tabIsEnabled;
            }
            set
            {
                tabIsEnabled = value;
                NotifyPropertyChanged("TabIsEnabled");
            }
        }

        /// <summary>
        /// tabitem 的数量
        /// </summary>
        public int TabCount
        {
            get
            {
                return tabCount;
            }
            set
            {
                tabCount = value;
                NotifyPropertyChanged("TabCount");
            }
        }
        //索引值
        private int tabItemselectIndex = 0;
        //是否可用
        private bool tabIsEnabled = false;
        //tab的数量
        private int tabCount = 0;
        //监听改变值的事件
        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string properName)
        {
            // While nothing is subscribed this returns without raising anything.
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(properName));
            }
        }
    }
}
