/*
 * Backs the toolbox view. It reads tool rows from a local XML file. When a row's command fires, it
 * opens the tool's link or shows its description. It also switches between a list view and a
 * detail view, and repaints DataGrid rows on mouse and selection events. Every grid handler walks
 * indices 0 to listtoolrd.Count - 1, so it relies on the grid's items lining up with listtoolrd.
 * Each row template carries two Rectangles named rg1 and rg2: rg2 marks the selected or hovered
 * row and rg1 every other row.
 */
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.CommonTools.Model;
using Evlelia.CommonTools.UCTR;
using Evlelia.CommonTools.Util;
using Evlelia.CommonTools.View;
using log4net;
using Microsoft.Practices.ServiceLocation;
using Microsoft.Win32;
using System;
using System.Linq;
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Evlelia.Common.Model.LocalResource;
using System.ComponentModel.Composition;
using System.Collections.ObjectModel;
using System.Xml;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Windows.Threading;

namespace Evlelia.CommonTools.ViewModel
{
    public class CommonToolUctrViewModel : ViewModelBase
    {
        #region Private fields and Properties

        private Visibility _tableControlVisibility;

        private RelayCommand<string> _downloadToolCommand;

        private RelayCommand _viewCommand;
        private RelayCommand _listCommand;


        private ToolRdData listlrd;

        /// <summary>
        /// Set raises PropertyChanged only when the new value differs from the stored one.
        /// </summary>
        public Visibility TableControlVisibility
        {
            get { return _tableControlVisibility; }
            set { Set("TableControlVisibility", ref _tableControlVisibility, value); }
        }

        /// <summary>
        /// Shared list/detail state: ShowView and ShowList flip its two visibilities and copy the
        /// position between ListIndex and ViewIndex, and DownLoadCommand writes ViewIndex.
        /// </summary>
        public IsOrVisbility visible { get; set; }

        /// <summary>
        /// Resolved from the service locator when the view model is constructed, so the locator
        /// must be configured before then; DownLoadCommand uses it to report failures.
        /// </summary>
        [Import(typeof(INotifyService))]
        private INotifyService _notifyService = ServiceLocator.Current.GetInstance<INotifyService>();

        private CommonToolMessageService MessageService = new CommonToolMessageService();

        /// <summary>
        /// Filled by ToolRdData(), which refills this same collection on every call and returns
        /// it; the grid handlers use its Count as the number of row indices to repaint.
        /// </summary>
        private ObservableCollection<ToolRdData> listtoolrd = new ObservableCollection<ToolRdData>();

        private ObservableCollection<ToolRdData> toollist = new ObservableCollection<ToolRdData>();

        private static readonly ILog Lgr = LogManager.GetLogger(typeof(MainWindow));

        private static LocalMessageManager _localMessageManager = LocalMessageManager.Instance;

        #endregion Private fields and Properties

        public CommonToolUctrViewModel()
        {

            visible = new IsOrVisbility();
        }


        /// <summary>
        /// Set to download or recommend for each row while loading and passed into that row; after
        /// a load it holds the kind of the last Tool element read.
        /// </summary>
        public ToolTipCtn ToolTipContent { get; set; }


        #region DownLoad

        public RelayCommand<string> DownLoadCommand
        {
            get
            {
                // Created once and cached. The parameter is a one-based row number as text: "3"
                // sets ViewIndex to 2 and reads toollist[2]. The rows are reloaded from the XML
                // file before indexing.
                return _downloadToolCommand ?? (_downloadToolCommand = new RelayCommand<string>(str =>
                {
                    try
                    {
                        int sindex = Convert.ToInt32(str);
                        visible.ViewIndex = sindex - 1;
                        toollist = ToolRdData();
                        string tooltiprd = toollist[sindex - 1].ToolTipRd;
                        string fullTN = toollist[sindex - 1].FullToolName;
                        string toollk = toollist[sindex - 1].ToolLink;

                        // Download tools hand the link to Process.Start, which opens a URL with
                        // the default browser; other tools get a label prefixed to their
                        // description, shown in a modal TipWindow titled with the full tool name.
                        bool isDownload = toollist[sindex - 1].IsDownload;
                        if (isDownload == true)
                        {
                            System.Diagnostics.Process.Start(toollk);
                        }
                        else
                        {
                            tooltiprd = "简介:" + tooltiprd;
                            TipWindow tipWindow = new TipWindow(tooltiprd, fullTN);
                            tipWindow.ShowDialog();
                        }

                    }
                    catch (Exception e)
                    {
                        // A non-numeric or out-of-range parameter, a failed load or a failed
                        // Process.Start all end here: the exception is logged and the user is
                        // asked to check the browser.
                        Lgr.Error(e.ToString());
                        _notifyService.ShowInfo("请确定浏览器是否运行正常！", "通知", null);
                    }
                }));
            }
        }
        #endregion DownLoad

        #region Flip
        public RelayCommand ViewCommand
        {
            get
            {
                // Cached parameterless command that only calls ShowView; ListCommand below does
                // the same for ShowList.
                return _viewCommand ?? (_viewCommand = new RelayCommand(() =>
                {
                    ShowView();
                }));
            }
        }

        public RelayCommand ListCommand
        {
            get
            {
                return _listCommand ?? (_listCommand = new RelayCommand(() =>
                {
                    ShowList();
                }));
            }
        }

        /// <summary>
        /// Hides the list and shows the detail view, copying ListIndex into ViewIndex so both views
        /// keep one position.
        /// </summary>
        public void ShowView()
        {
            visible.VisibleList = Visibility.Collapsed;
            visible.VisibleView = Visibility.Visible;
            visible.ViewIndex = visible.ListIndex;
        }

        /// <summary>
        /// Mirror of ShowView: the position moves back from ViewIndex to ListIndex, so an index set
        /// while in the detail view, for example by DownLoadCommand, is kept.
        /// </summary>
        public void ShowList()
        {
            visible.VisibleList = Visibility.Visible;
            visible.VisibleView = Visibility.Collapsed;
            visible.ListIndex = visible.ViewIndex;
        }

        #endregion Flip

        #region ListTipContent

        /// <summary>
        /// Reads UCTRData.xml, resolved against the current working directory, and turns each
        /// /UCTR/Tool element into a ToolRdData row in document order. Each element needs the
        /// IsDownload, ToolRecommend, ID, ToolName, FullToolName, ToolLink and ToolTipRd
        /// attributes. If one is missing, the load throws, the message goes to a MessageBox and the
        /// rows already added stay. The collection is cleared once the file has loaded, so a later
        /// call replaces the earlier rows instead of appending to them.
        /// </summary>
        public ObservableCollection<ToolRdData> ToolRdData()
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load("UCTRData.xml");
                this.listtoolrd.Clear();
                string xpath = string.Format("/UCTR/Tool");
                XmlNodeList nodeList = doc.SelectNodes(xpath);
                bool isDownload = false;
                int id;
                string toolrd = null;
                foreach (XmlNode xmlnode in nodeList)
                {
                    // Convert.ToBoolean accepts "true" or "false" in any letter case; other text
                    // throws and ends the load, as does a non-numeric ID.
                    isDownload = Convert.ToBoolean(xmlnode.Attributes["IsDownload"].Value);
                    toolrd = xmlnode.Attributes["ToolRecommend"].Value;
                    id = Convert.ToInt32(xmlnode.Attributes["ID"].Value);
                    string toolname = xmlnode.Attributes["ToolName"].Value;

                    // The two branches differ only in the tool-tip kind and the seventh
                    // constructor argument: ToolLink for download tools, ToolTipRd for recommended
                    // ones.
                    if (isDownload)
                    {
                        ToolTipContent = ToolTipCtn.download;
                        listlrd = new ToolRdData(toolname,
                            xmlnode.Attributes["FullToolName"].Value,
                            xmlnode.Attributes["ToolLink"].Value,
                            toolrd,
                            ToolTipContent, isDownload,
                            xmlnode.Attributes["ToolLink"].Value,
                            xmlnode.Attributes["ToolTipRd"].Value,
                            id);
                        this.listtoolrd.Add(listlrd);
                    }
                    else
                    {
                        ToolTipContent = ToolTipCtn.recommend;
                        listlrd = new ToolRdData(toolname,
                            xmlnode.Attributes["FullToolName"].Value,
                            xmlnode.Attributes["ToolLink"].Value,
                            toolrd,
                            ToolTipContent, isDownload,
                            xmlnode.Attributes["ToolTipRd"].Value,
                            xmlnode.Attributes["ToolTipRd"].Value,
                            id);
                        this.listtoolrd.Add(listlrd);
                    }
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
            }
            return listtoolrd;
        }

        #endregion ViewList

        
        /// <summary>
        /// Depth-first search below parent, which is not itself tested. Each child is tested, then
        /// its subtree is searched before the next sibling, and the first T found is returned, or
        /// null if there is none.
        /// </summary>
        public T GetVisualChild<T>(Visual parent) where T : Visual
        {
            T Child = null;
            int visualCounts = System.Windows.Media.VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < visualCounts; i++)
            {
                Visual v = (Visual)System.Windows.Media.VisualTreeHelper.GetChild(parent, i);
                Child = v as T;
                if (Child == null)
                {
                    Child = GetVisualChild<T>(v);
                }
                if (Child != null)
                {
                    break;
                }
            }
            return Child;
        }

        /// <summary>
        /// Depth-first search for the first descendant of type T that passes predicate; a null
        /// parent or no match gives null. A T that fails predicate is skipped together with its
        /// subtree, because only non-T elements are descended into. The grid handlers use it to
        /// find the rg1 and rg2 rectangles inside a row.
        /// </summary>
        public T GetVisualChildControl<T>(DependencyObject parent, Func<T, bool> predicate) where T : Visual
        {
            if (parent != null)
            {
                int count = VisualTreeHelper.GetChildrenCount(parent);
                for (int i = 0; i < count; i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                    T current = child as T;

                    if (current == null)
                    {
                        current = GetVisualChildControl<T>(child, predicate);
                        if (current != null)
                        {
                            return current;
                        }
                    }
                    else if (predicate(current))
                    {
                        return current;
                    }

                }
            }
            return null;
        }

        #region DragMove

        /// <summary>
        /// Hit-tests point, relative to itemsControl, and climbs the visual tree until an element
        /// is one of the control's item containers, then returns that container's data item.
        /// ItemFromContainer gives DependencyProperty.UnsetValue for a non-container, which is why
        /// that value means keep climbing. A miss, or reaching the control itself, gives null.
        /// </summary>
        public object GetElementFromPoint(ItemsControl itemsControl, Point point)
        {
            UIElement element = itemsControl.InputHitTest(point) as UIElement;
            while (element != null)
            {
                if (element == itemsControl)
                {
                    return null;
                }
                object item = itemsControl.ItemContainerGenerator.ItemFromContainer(element);
                if (!item.Equals(DependencyProperty.UnsetValue))
                {
                    return item;
                }
                element = (UIElement)VisualTreeHelper.GetParent(element);
            }
            return null;
        }

        /// <summary>
        /// Returns element itself when it is a ListBoxItem, else the nearest ListBoxItem ancestor;
        /// null when none is found or a parent is not a UIElement.
        /// </summary>
        public ListBoxItem GetContainerItem(UIElement element)
        {
            ListBoxItem item = element as ListBoxItem;
            while (item == null && element != null)
            {
                element = VisualTreeHelper.GetParent(element) as UIElement;
                item = element as ListBoxItem;
            }
            return item;
        }

        /// <summary>
        /// Same climb as GetContainerItem, but for DataGridRow; the handlers read a null result as
        /// the pointer or click being outside every row.
        /// </summary>
        public DataGridRow GetContainerRow(UIElement element)
        {
            DataGridRow item = element as DataGridRow;
            while (item == null && element != null)
            {
                element = VisualTreeHelper.GetParent(element) as UIElement;
                item = element as DataGridRow;
            }
            return item;
        }

        /// <summary>
        /// DataGrid控件的鼠标移入事件处理函数，鼠标悬停时背景变成浅蓝色。通过判断鼠标位置处的对象与鼠标左键按钮操作来
        /// 决定DataGrid控件的背景色及字体颜色。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void DataGridMove(object sender, MouseEventArgs e)
        {
            #region 获取鼠标位置处的对象,类型转换
            // Data item under the pointer, or null when the pointer is not over a row.
            object pointObject = this.GetElementFromPoint((ItemsControl)sender, e.GetPosition((ItemsControl)sender));
            var grid = sender as DataGrid;
            var pointToolData = (ToolRdData)pointObject;
            #endregion

            #region 当鼠标移动时，所有行设置为白底灰字
            // When the event source is not inside a row, every row is reset to its selection
            // state.
            var focusrow = this.GetContainerRow(e.OriginalSource as UIElement);
            if (focusrow == null)
            {
                // ContainerFromIndex gives null for an index with no generated row, and such rows
                // are skipped.
                for (int i = 0; i < listtoolrd.Count; i++)
                {
                    var row = (DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(i);
                    var rect1 = this.GetVisualChildControl<Rectangle>(row, (v) => { return v.Name == "rg1"; });
                    var rect2 = this.GetVisualChildControl<Rectangle>(row, (v) => { return v.Name == "rg2"; });
                    if (row != null)
                    {
                        if (row.IsSelected)
                        {
                            rect1.Visibility = Visibility.Collapsed;
                            rect2.Visibility = Visibility.Visible;
                        }
                        else if (rect1 != null && rect2 != null)
                        {
                            rect2.Visibility = Visibility.Collapsed;
                            rect1.Visibility = Visibility.Visible;
                        }
                    }
                }
            }
            #endregion 鼠标悬停时，非选中行背景色为浅蓝色

            #region 鼠标移入行时，判断行是否是选中的，是选中的设置为白底灰字，非选中行显示浅蓝色背景
            // Over a row: the row under the pointer shows rg2 and gets a tool tip with the tool's
            // recommendation and link on two lines; every other row is reset to its selection
            // state.
            if (focusrow != null && pointToolData != null)
            {
                for (int i = 0; i < listtoolrd.Count; i++)
                {
                    // Rows are matched by ToolName, but the row painted is the one under the
                    // pointer, not row i, so equal names repaint that same row.
                    if (listtoolrd.ElementAt(i).ToolName == pointToolData.ToolName)
                    {
                        var row = this.GetContainerRow(e.OriginalSource as UIElement);
                        var rect1 = this.GetVisualChildControl<Rectangle>(row, (v) => { return v.Name == "rg1"; });
                        var rect2 = this.GetVisualChildControl<Rectangle>(row, (v) => { return v.Name == "rg2"; });
                        if (row != null && rect1 != null && rect2 != null)
                        {
                            rect1.Visibility = Visibility.Collapsed;
                            rect2.Visibility = Visibility.Visible;
                            row.ToolTip = pointToolData.ToolRecommend + "\r\n" + pointToolData.ToolLink;
                        }
                    }
                    else
                    {
                        var row = (DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(i);
                        var rect1 = this.GetVisualChildControl<Rectangle>(row, (v) => { return v.Name == "rg1"; });
                        var rect2 = this.GetVisualChildControl<Rectangle>(row, (v) => { return v.Name == "rg2"; });
                        if (row != null)
                        {
                            if (row.IsSelected)
                            {
                                rect1.Visibility = Visibility.Collapsed;
                                rect2.Visibility = Visibility.Visible;
                            }
                            else if (rect1 != null && rect2 != null)
                            {
                                rect2.Visibility = Visibility.Collapsed;
                                rect1.Visibility = Visibility.Visible;
                            }

                        }
                    }
                }
            }
            #endregion 行是选中的，设置为白底灰字；非选中行显示浅蓝色背景
        }

        /// <summary>
        /// DataGrid控件的鼠标左键按下处理，被选中行背景变为浅蓝色
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void DataGridLeftDown(object sender, MouseButtonEventArgs e)
        {
            #region 获取鼠标位置处的元素、类型转换
            DataGridRow focusrow = this.GetContainerRow(e.OriginalSource as UIElement);
            object FirstMouseDownObject = this.GetElementFromPoint((ItemsControl)sender, e.GetPosition((ItemsControl)sender));
            var grid = sender as DataGrid;
            var firstToolData = (ToolRdData)FirstMouseDownObject;
            #endregion

            #region 当前行背景色设置为白底灰字，其他行考虑未触发 MouseLeftButtonDown ，则需考虑鼠标移动事件。此处非选中行背景设置为白底浅灰
            // Only a press outside every row acts here: every generated row is deselected and
            // shows rg1. Presses on a row are handled by PreDataGridLeftDown.
            if (focusrow == null)
            {
                for (int i = 0; i < listtoolrd.Count; i++)
                {
                    var row = (DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(i);
                    var rect1 = this.GetVisualChildControl<Rectangle>(row, (v) => { return v.Name == "rg1"; });
                    var rect2 = this.GetVisualChildControl<Rectangle>(row, (v) => { return v.Name == "rg2"; });
                    if (row != null && rect1 != null && rect2 != null)
                    {
                        row.IsSelected = false;
                        rect1.Visibility = Visibility.Visible;
                        rect2.Visibility = Visibility.Collapsed;
                    }
                }
            }
            #endregion 鼠标操作行，非选中行显示白底浅灰背景
        }

        /// <summary>
        /// DataGrid控件鼠标左键按下处理，获取到当前行，并将当前行设置为白底灰字，其他设置为灰底白字
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void PreDataGridLeftDown(object sender, MouseButtonEventArgs e)
        {
            #region 获取鼠标位置处的元素、类型转换
            DataGridRow focusrow = this.GetContainerRow(e.OriginalSource as UIElement);
            object firstMouseDownObject = this.GetElementFromPoint((ItemsControl)sender, e.GetPosition((ItemsControl)sender));
            var grid = sender as DataGrid;
            var firstToolData = (ToolRdData)firstMouseDownObject;
            #endregion

            #region 选中的行设置为，白底灰字，其他行设置为浅蓝底白字
            // A press on a row makes it the only selected row among the generated rows; rg2 then
            // marks that row and rg1 all the others.
            if (focusrow != null && firstToolData != null)
            {
                for (int i = 0; i < listtoolrd.Count; i++)
                {
                    var row = (DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(i);
                    var rect1 = this.GetVisualChildControl<Rectangle>(row, (v) => { return v.Name == "rg1"; });
                    var rect2 = this.GetVisualChildControl<Rectangle>(row, (v) => { return v.Name == "rg2"; });
                    if (row != null && rect1 != null && rect2 != null)
                    {
                        if (row == focusrow)
                        {
                            row.IsSelected = true;
                        }
                        else
                        {
                            row.IsSelected = false;
                        }
                        if (row.IsSelected)
                        {
                            rect1.Visibility = Visibility.Collapsed;
                            rect2.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            rect1.Visibility = Visibility.Visible;
                            rect2.Visibility = Visibility.Collapsed;
                        }
                    }
                }
            }
            #endregion 鼠标操作行，选中行为白底灰字，非选中行为浅蓝底白字
        }


        /// <summary>
        /// DataGrid控件的鼠标移出事件的处理，鼠标移出时，所有背景色维持操作结束时的浅蓝底白字状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void DataGridLeave(object sender, MouseEventArgs e)
        {
            #region 类型转换
            var grid = sender as DataGrid;
            #endregion

            #region 选中的行设置为，白底灰字，其他行设置为浅蓝底白字
            // Drops the hover highlight: each generated row goes back to rg2 if selected and rg1
            // if not.
            for (int i = 0; i < listtoolrd.Count; i++)
            {
                var row = (DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(i);
                var rect1 = this.GetVisualChildControl<Rectangle>(row, (v) => { return v.Name == "rg1"; });
                var rect2 = this.GetVisualChildControl<Rectangle>(row, (v) => { return v.Name == "rg2"; });
                if (row != null)
                {
                    if (row.IsSelected)
                    {
                        rect1.Visibility = Visibility.Collapsed;
                        rect2.Visibility = Visibility.Visible;
                    }
                    else if (rect1 != null && rect2 != null)
                    {
                        rect2.Visibility = Visibility.Collapsed;
                        rect1.Visibility = Visibility.Visible;
                    }

                }
            }
            #endregion
        }

        public void DataSelChange(object sender, SelectionChangedEventArgs e)
        {
            #region 类型转换
            var grid = sender as DataGrid;
            #endregion

            #region 选中的行设置为，白底灰字，其他行设置为浅蓝底白字
            // Repaints every generated row from its IsSelected after a selection change, by the
            // same rule as DataGridLeave.
            for (int i = 0; i < listtoolrd.Count; i++)
            {
                var row = (DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(i);
                var rect1 = this.GetVisualChildControl<Rectangle>(row, (v) => { return v.Name == "rg1"; });
                var rect2 = this.GetVisualChildControl<Rectangle>(row, (v) => { return v.Name == "rg2"; });
                if (row != null)
                {
                    if (row.IsSelected)
                    {
                        rect1.Visibility = Visibility.Collapsed;
                        rect2.Visibility = Visibility.Visible;
                    }
                    else if (rect1 != null && rect2 != null)
                    {
                        rect2.Visibility = Visibility.Collapsed;
                        rect1.Visibility = Visibility.Visible;
                    }

                }
            }
            #endregion
        }
        #endregion 鼠标悬停行时背景色改变

    }
}
