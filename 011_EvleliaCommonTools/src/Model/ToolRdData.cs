/*
 * Row model for the recommended-tools list, holding a tool's name, link, reason and button state,
 * with every property but ToolTipContent raising PropertyChanged. The button mode is decided only
 * in the constructor: the ToolTipCtn argument picks both the caption and the width bound to the
 * button, and nothing recomputes them afterwards. Both tooltips are stored so the view can show
 * whichever one matches the current caption.
 */
using System;
using System.ComponentModel;

namespace Evlelia.CommonTools.Model
{
    /// <summary>
    /// 提供通用工具界面推荐列表在listview上展示的类
    /// </summary>
    public class ToolRdData : INotifyPropertyChanged
    {
        //构造函数  tooltipbtn用于区分当前listview上的button是下载按钮还是要变为推荐按钮
        public ToolRdData(string name, string fullname, string link, string toolrd, ToolTipCtn tooltipbtn, bool isdownload, string btntip, string tiprd,int id)
        {
            // The constructor assigns through the properties, so PropertyChanged fires for each
            // one, but no handler can be attached yet.
            ToolName = name;
            FullToolName = fullname;
            ToolLink = link;
            ToolRecommend = toolrd;
            // IsDownload is stored as given and does not affect the caption; only tooltipbtn does.
            IsDownload = isdownload;
            ToolTipContent = tooltipbtn;
            //若中id对应的记录在配置文件中不存在，则显示的按钮文字为“下载”，否则还是“推荐”
            if (ToolTipContent == ToolTipCtn.download)
            {
                BtnContent = "下载";
                // NaN is how WPF expresses Auto for Width, so the download button sizes itself to
                // its caption.
                Width = Double.NaN;
            }
            else
            {
                BtnContent = "推荐";
                // Any ToolTipCtn other than download, not only a recommend value, lands here with
                // a fixed width of 600.
                Width = 600;
            }
            BtnTip = btntip;
            ToolTipRd = tiprd;
            ID = id;
        }

        //界面上显示的工具名称
        private string toolname;
        public string ToolName
        {
            get
            {
                return toolname;
            }
            set
            {
                toolname = value;
                // Each setter assigns the field and then notifies with the literal property name,
                // so renaming a property means updating its string too.
                NotifyPropertyChanged("ToolName");
            }
        }

        //工具的全名，主要目的为了便于记录
        private string fulltoolname;
        public string FullToolName
        {
            get
            {
                return fulltoolname;
            }
            set
            {
                fulltoolname = value;
                NotifyPropertyChanged("FullToolName");
            }
        }

        //工具的下载路径
        private string toollink;
        public string ToolLink
        {
            get
            {
                return toollink;
            }
            set
            {
                toollink = value;
                NotifyPropertyChanged("ToolLink");
            }
        }

        //工具的推荐理由
        private string toolrecommend;
        public string ToolRecommend
        {
            get
            {
                return toolrecommend;
            }
            set
            {
                toolrecommend = value;
                NotifyPropertyChanged("ToolRecommend");
            }
        }
        
        //listview中的button的Content，分为“下载”和“推荐”
        private string btncontent;
        public string BtnContent
        {
            get
            {
                return btncontent;
            }
            set
            {
                btncontent = value;
                NotifyPropertyChanged("BtnContent");
            }
        }
        
        //该工具是否已被下载过
        private bool isdownload;
        public bool IsDownload
        {
            get
            {
                return isdownload;
            }
            set
            {
                isdownload = value;
                NotifyPropertyChanged("IsDownload");
            }
        }
        
        //listview中button的Content为"下载"时某行的Tooltip
        private string btntip;
        public string BtnTip
        {
            get
            {
                return btntip;
            }
            set
            {
                btntip = value;
                // BtnTip and ToolTipRd are both kept whatever the mode is, so the view can bind to
                // either one.
                NotifyPropertyChanged("BtnTip");
            }
        }
        
        //listview中button的Content为"推荐"时某行的Tooltip
        private string tooltiprd;
        public string ToolTipRd
        {
            get
            {
                return tooltiprd;
            }
            set
            {
                tooltiprd = value;
                NotifyPropertyChanged("ToolTipRd");
            }
        }
        
        //区分listview中的button用途是下载工具还是推荐该工具
        public ToolTipCtn ToolTipContent
        {
            // Plain auto-property: changing it after construction raises no notification and
            // leaves BtnContent and Width as the constructor set them.
            get; set;
        }
        
        //推荐工具的ID
        private int id;
        public int ID
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
                NotifyPropertyChanged("ID");
            }
        }
        
        //存放listview中button的Content绑定的Width，若为“下载”则为NaN即为自动调整大小，若为“推荐”则为一个值
        private Double width;
        public Double Width
        {
            get
            {
                return width;
            }
            set
            {
                width = value;
                NotifyPropertyChanged("Width");
            }
        }

        //捕获属性改变的事件
        public event PropertyChangedEventHandler PropertyChanged;
        //捕获属性改变的方法
        public void NotifyPropertyChanged(string properName)
        {
            // Does nothing when there are no subscribers; handlers run synchronously on the
            // calling thread.
            if (this.PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(properName));
        }

    }
}
