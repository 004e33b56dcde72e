/*
 * Code-behind for a user control that lists LMS search results in DataGrid_LMS, colours keyword
 * matches inside the visible rows, and opens a detail popup or the system browser for an item.
 * KeyWordColorChange does the colouring. It runs when the grid loads, on every mouse move over it,
 * when the view model raises SendHighLightShowEvent for SearchType.LMS, and when a
 * SwitchSkinMessage arrives. A double-click maps the clicked element back to an index into
 * LMSDataList. That item's fields are then shown in a PopupDetailContent through the message
 * service.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight.Messaging;
using Evlelia.Common.Model.Message;
using Evlelia.DocumentSearch.Model;
using Evlelia.DocumentSearch.Util;
using Evlelia.DocumentSearch.ViewModel;
using Microsoft.Practices.ServiceLocation;
using Evlelia.Common.Utils.Credential;
using Evlelia.Common.Utils.Secret;
using Evlelia.Common.Utils;
using log4net.Repository.Hierarchy;
using log4net;


namespace Evlelia.DocumentSearch.View
{
    /// <summary>
    /// LMSCaseBase.xaml 的交互逻辑
    /// </summary>
    public partial class LMSCaseBase : UserControl
    {
        //声明日志句柄
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(DocumentSearchMainPageViewModel));
        /// <summary>
        /// Shared view model from the service locator. Rows are looked up by index into its
        /// LMSDataList, so row i of the grid is taken to show LMSDataList[i].
        /// </summary>
        DocumentSearchMainPageViewModel documentSearchMainPageViewModel;

        /// <summary>
        /// Shows the PopupDetailContent built on double-click.
        /// </summary>
        private DocumentSearchMessageService MessageService = new DocumentSearchMessageService();

        /// <summary>
        /// LMS CaseBase Tab
        /// </summary>
        public LMSCaseBase()
        {
            InitializeComponent();
            documentSearchMainPageViewModel = ServiceLocator.Current.GetInstance<DocumentSearchMainPageViewModel>();
            // The view model raises this event for each search type, and the handler ignores every
            // type but LMS.
            documentSearchMainPageViewModel.SendHighLightShowEvent += documentSearchMainPageViewModel_SendHighLightShowEvent;
            // On a skin switch, highlighting is rerun as if an LMS search had just finished. The
            // brush is looked up on each run, so the colour follows whatever KeyWordColor resolves
            // to after the switch.
            Messenger.Default.Register<SwitchSkinMessage>(this, (m) => { documentSearchMainPageViewModel_SendHighLightShowEvent(SearchType.LMS); });
        }


        /// <summary>
        /// 高亮显示事件
        /// </summary>
        /// <param name="type"></param>
        private void documentSearchMainPageViewModel_SendHighLightShowEvent(SearchType type)
        {
            if (type == SearchType.LMS)
            {
                // UpdateLayout makes the grid generate pending row containers before
                // KeyWordColorChange asks for them by index. Rows that are still not realized come
                // back null and are skipped.
                DataGrid_LMS.UpdateLayout();
                KeyWordColorChange(DataGrid_LMS, documentSearchMainPageViewModel.LMSDataList);
            }
        }

        /// <summary>
        /// 列表项双击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGrid_LMS_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            string title = "";
            string detail = "";
            string url = "";
            // Fixed window title for the popup. PopupDetailContent compares it to choose the
            // second line's label and to open the link directly on its button.
            string winTitle = "技术大讲堂";
            // Walks every item index, but only rows whose container is currently realized are
            // examined.
            for (int i = 0; i < documentSearchMainPageViewModel.LMSDataList.Count; i++)
            {
                DataGridRow row = DataGrid_LMS.ItemContainerGenerator.ContainerFromIndex(i) as DataGridRow;
                if (row != null)
                {
                    // The row holding the clicked element, as returned by
                    // ChangeTextColor.GetContainerRow. It does not depend on i, so every pass
                    // compares the same value against a different row.
                    var container = ChangeTextColor.GetContainerRow(e.OriginalSource as UIElement);
                    if (container != null)
                    {
                        if (container == row)
                        {
                            // Selects the clicked row. The item's type goes in as the popup's path
                            // argument and its title as the title argument, so the popup shows the
                            // title first and the type second.
                            DataGrid_LMS.SelectedIndex = i;
                            detail = documentSearchMainPageViewModel.LMSDataList[i].title;
                            title = documentSearchMainPageViewModel.LMSDataList[i].type;
                            url = documentSearchMainPageViewModel.LMSDataList[i].url;
                            PopupDetailContent detailPopup=new PopupDetailContent(title, detail, url, winTitle);
                            MessageService.ShowPopup(detailPopup);
                            return;
                        }
                    }
                    else
                    {
                        var originalSource = e.OriginalSource;
                        // When no containing row was found, clicks whose source is a Border or
                        // ScrollViewer open nothing. Otherwise the first realized row that is
                        // already selected supplies the popup.
                        if (originalSource.GetType() != typeof(Border) && originalSource.GetType() != typeof(ScrollViewer))
                        {
                            if (row.IsSelected)
                            {
                                detail = documentSearchMainPageViewModel.LMSDataList[i].title;
                                title = documentSearchMainPageViewModel.LMSDataList[i].type;
                                url = documentSearchMainPageViewModel.LMSDataList[i].url;
                                PopupDetailContent detailPopup=new PopupDetailContent(title, detail, url, winTitle);
                                MessageService.ShowPopup(detailPopup);
                                return;
                            }
                        }
                    }

                }
            }

        }

        /// <summary>
        /// First highlighting pass, once the grid has generated its rows.
        /// </summary>
        private void DataGrid_LMS_Loaded(object sender, RoutedEventArgs e)
        {
            DataGrid_LMS.UpdateLayout();
            KeyWordColorChange(DataGrid_LMS, documentSearchMainPageViewModel.LMSDataList);
        }

        /// <summary>
        /// Reapplied on every mouse move so rows realized since the last pass, for example after
        /// scrolling, get coloured too. Each pass redoes all realized rows.
        /// </summary>
        private void DataGrid_LMS_MouseMove(object sender, MouseEventArgs e)
        {
            DataGrid_LMS.UpdateLayout();
            KeyWordColorChange(DataGrid_LMS, documentSearchMainPageViewModel.LMSDataList);
        }

        /// <summary>
        /// 关键字动态高亮
        /// </summary>
        /// <param name="dataGrid">绘制控件</param>
        /// <param name="list">数据列表</param>
        public void KeyWordColorChange(DataGrid dataGrid, ObservableCollection<LMSItem> list)
        {
            try
            {
                // Looked up on every call. FindResource throws if KeyWordColor cannot be resolved,
                // and the catch below rethrows it.
                Brush brush = (Brush)this.FindResource("KeyWordColor");

                for (int i = 0; i < list.Count; i++)
                {
                    // ContainerFromIndex returns null for items whose row has not been generated,
                    // such as virtualized rows off screen.
                    DataGridRow row = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(i);
                    if (row != null)
                    {
                        // tbl1 and tbl2 are TextBlocks found by name inside the row. If either one
                        // is missing, the row is left uncoloured.
                        TextBlock tbl1 = ChangeTextColor.GetVisualChildControl<TextBlock>(row, (v) => v.Name == "tbl1");
                        TextBlock tbl2 = ChangeTextColor.GetVisualChildControl<TextBlock>(row, (v) => v.Name == "tbl2");

                        if ((null != tbl1) && (null != tbl2))
                        {
                            // The ranges to colour come from ChangeTextColor. Only their
                            // foreground is changed, and the text itself stays.
                            List<TextRange> titleRanges = ChangeTextColor.FindAllMatchedTextRanges(tbl1);
                            List<TextRange> typeRanges = ChangeTextColor.FindAllMatchedTextRanges(tbl2);

                            foreach (TextRange range in titleRanges)
                            {
                                range.ApplyPropertyValue(TextBlock.ForegroundProperty, brush);
                            }
                            foreach (TextRange range in typeRanges)
                            {
                                range.ApplyPropertyValue(TextBlock.ForegroundProperty, brush);
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        private void Btn_OpenIE_Click(object sender, RoutedEventArgs e)
        {
            // Expects the button's Tag to hold the row's LMSItem, and the cast throws otherwise.
            // Process.Start hands item.url to the shell, which opens it with the default handler.
            Button btn = sender as Button;
            LMSItem item = (LMSItem)btn.Tag;
            Process.Start(item.url);
        }
    }
}
