/*
 * Code-behind for a user control that lists maintenance (DMP) search results in
 * DataGrid_Maintenance and highlights keyword matches in each visible row. KeyWordColorChange
 * recolours the two named TextBlocks of every realized row. It runs on load, on mouse move, on the
 * view model's SendHighLightShowEvent for SearchType.DMP, and on a SwitchSkinMessage. A
 * double-click finds the item index of the clicked row and opens a PopupDetailContent for that
 * entry through the message service.
 */
using System;
using System.Collections.Generic;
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
using log4net;


namespace Evlelia.DocumentSearch.View
{
    /// <summary>
    /// Maintenance.xaml 的交互逻辑
    /// </summary>
    public partial class Maintenance : UserControl
    {
        /// <summary>
        /// Shared view model from the service locator. Its MaintenanceDataList is indexed in step
        /// with the grid's rows, so row i is taken to show item i.
        /// </summary>
        DocumentSearchMainPageViewModel documentSearchMainPageViewModel;
        //声明日志句柄
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(DocumentSearchMainPageViewModel));

        /// <summary>
        /// Shows the detail popup created on double-click.
        /// </summary>
        private DocumentSearchMessageService MessageService = new DocumentSearchMessageService();
        /// <summary>
        /// Maintenance Tab
        /// </summary>
        public Maintenance()
        {
            InitializeComponent();

            documentSearchMainPageViewModel = ServiceLocator.Current.GetInstance<DocumentSearchMainPageViewModel>();
            // SendHighLightShowEvent fires for every search type, and the handler acts only on
            // DMP.
            documentSearchMainPageViewModel.SendHighLightShowEvent += documentSearchMainPageViewModel_SendHighLightShowEvent;
            // A skin switch re-runs the DMP highlighting so the KeyWordColor brush, fetched anew
            // on each run, is applied again.
            Messenger.Default.Register<SwitchSkinMessage>(this, (m) => { documentSearchMainPageViewModel_SendHighLightShowEvent(SearchType.DMP); });
        }

        /// <summary>
        /// 高亮显示事件
        /// </summary>
        /// <param name="type"></param>
        private void documentSearchMainPageViewModel_SendHighLightShowEvent(SearchType type)
        {
            if (type == SearchType.DMP)
            {
                // Forces row generation so ContainerFromIndex can return the rows that are to be
                // coloured.
                DataGrid_Maintenance.UpdateLayout();
                KeyWordColorChange(DataGrid_Maintenance, documentSearchMainPageViewModel.MaintenanceDataList);
            }
        }

        /// <summary>
        /// 列表项双击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGrid_Maintenance_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            string url = "";
            string caption = "";
            string detail = "";
            // Window title for the popup. It matches none of the titles PopupDetailContent checks,
            // so the popup uses the path label and the credential-then-launch action, unless the
            // link's host overrides it.
            string winTitle = "日常维护";
            for (int i = 0; i < documentSearchMainPageViewModel.MaintenanceDataList.Count; i++)
            {
                DataGridRow row = DataGrid_Maintenance.ItemContainerGenerator.ContainerFromIndex(i) as DataGridRow;
                if (row != null)
                {
                    // Container row of the clicked element. It is recomputed each pass but does
                    // not depend on i.
                    var container = ChangeTextColor.GetContainerRow(e.OriginalSource as UIElement);
                    if (container != null)
                    {
                        if (container == row)
                        {
                            // Selects the clicked row. Src goes to the popup's path argument,
                            // Caption to its title, and LinkUrl to the link the popup's button
                            // opens; the locals named url and detail hold Src and LinkUrl
                            // respectively.
                            DataGrid_Maintenance.SelectedIndex = i;
                            url = documentSearchMainPageViewModel.MaintenanceDataList[i].Src;
                            caption = documentSearchMainPageViewModel.MaintenanceDataList[i].Caption;
                            detail = documentSearchMainPageViewModel.MaintenanceDataList[i].LinkUrl;

                            PopupDetailContent detailPopup = new PopupDetailContent(url, caption, detail, winTitle);
                            MessageService.ShowPopup(detailPopup);
                            return;
                        }
                    }
                    else
                    {
                        var originalSource = e.OriginalSource;
                        // With no containing row, a click on a Border or ScrollViewer does
                        // nothing. Any other click opens the first realized row that is already
                        // selected.
                        if (originalSource.GetType() != typeof(Border) && originalSource.GetType() != typeof(ScrollViewer))
                        {
                            if (row.IsSelected)
                            {
                                url = documentSearchMainPageViewModel.MaintenanceDataList[i].Src;
                                caption = documentSearchMainPageViewModel.MaintenanceDataList[i].Caption;
                                detail = documentSearchMainPageViewModel.MaintenanceDataList[i].LinkUrl;
                                PopupDetailContent detailPopup = new PopupDetailContent(url, caption, detail, winTitle);
                                MessageService.ShowPopup(detailPopup);
                                return;
                            }
                        }
                    }

                }
            }

        }

        /// <summary>
        /// Recolours on each mouse move so newly realized rows, such as those scrolled into view,
        /// are covered. All realized rows are redone each time.
        /// </summary>
        private void DataGrid_Maintenance_MouseMove(object sender, MouseEventArgs e)
        {
            DataGrid_Maintenance.UpdateLayout();
            KeyWordColorChange(DataGrid_Maintenance, documentSearchMainPageViewModel.MaintenanceDataList);
        }

        /// <summary>
        /// Initial colouring after the grid loads.
        /// </summary>
        private void DataGrid_Maintenance_Loaded(object sender, RoutedEventArgs e)
        {
            DataGrid_Maintenance.UpdateLayout();
            KeyWordColorChange(DataGrid_Maintenance, documentSearchMainPageViewModel.MaintenanceDataList);
        }

        /// <summary>
        /// 关键字动态高亮
        /// </summary>
        /// <param name="dataGrid">绘制控件</param>
        /// <param name="list">数据列表</param>
        public void KeyWordColorChange(DataGrid dataGrid, ObservableCollection<DMPItem> list)
        {
            try
            {
                // FindResource throws when KeyWordColor is missing, and that exception propagates
                // through the catch.
                Brush brush = (Brush)this.FindResource("KeyWordColor");

                for (int i = 0; i < list.Count; i++)
                {
                    // Null for rows that are not generated, for example virtualized off-screen
                    // rows, which are skipped.
                    DataGridRow row = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(i);
                    if (row != null)
                    {
                        // Both named TextBlocks must be found, or the row is skipped.
                        TextBlock tbl1 = ChangeTextColor.GetVisualChildControl<TextBlock>(row, (v) => v.Name == "tbl1");
                        TextBlock tbl2 = ChangeTextColor.GetVisualChildControl<TextBlock>(row, (v) => v.Name == "tbl2");

                        if ((null != tbl1) && (null != tbl2))
                        {
                            // tbl1 and tbl2 get their match ranges from ChangeTextColor
                            // separately, and both sets get the same brush.
                            List<TextRange> captionRanges = ChangeTextColor.FindAllMatchedTextRanges(tbl1);
                            List<TextRange> srcRanges = ChangeTextColor.FindAllMatchedTextRanges(tbl2);

                            foreach (TextRange range in captionRanges)
                            {
                                range.ApplyPropertyValue(TextBlock.ForegroundProperty, brush);
                            }
                            foreach (TextRange range in srcRanges)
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
    }
}
