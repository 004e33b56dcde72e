/*
 * Presents the items of the view model's ZhiliaoTopicList in a DataGrid and paints the matched
 * keyword text in each row with the KeyWordColor brush. The painting runs again on grid load, on
 * mouse movement, when the view model raises SendHighLightShowEvent for SearchType.KMS, and when a
 * SwitchSkinMessage arrives. Each trigger calls UpdateLayout before KeyWordColorChange so that the
 * row containers are there to walk. A double-click picks out the row that was hit and hands its
 * caption, description and link, with a fixed source label, to the message service as a popup.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using GalaSoft.MvvmLight.Messaging;
using Evlelia.Common.Model.Message;
using Evlelia.DocumentSearch.Model;
using Evlelia.DocumentSearch.Util;
using Evlelia.DocumentSearch.ViewModel;
using Microsoft.Practices.ServiceLocation;

namespace Evlelia.DocumentSearch.View
{
    /// <summary>
    /// ZhiliaoTopic.xaml 的交互逻辑
    /// </summary>
    public partial class ZhiliaoTopic : UserControl
    {
        /// <summary>
        /// Obtained from the service locator in the constructor. Each handler treats index i of
        /// ZhiliaoTopicList and container i of the grid as one item.
        /// </summary>
        DocumentSearchMainPageViewModel documentSearchMainPageViewModel;
        /// <summary>
        /// Each control creates its own instance, and it serves only to show the detail popup.
        /// </summary>
        DocumentSearchMessageService MessageService = new DocumentSearchMessageService();
        public ZhiliaoTopic()
        {
            InitializeComponent();
            this.documentSearchMainPageViewModel = ServiceLocator.Current.GetInstance<DocumentSearchMainPageViewModel>();
            // Allows the view model to request a repaint. Only SearchType.KMS leads to any work in
            // the handler.
            this.documentSearchMainPageViewModel.SendHighLightShowEvent += documentSearchMainPageViewModel_SendHighLightShowEvent;
            // Skin switches reuse the repaint by passing SearchType.KMS. Since the brush is looked
            // up again on every pass, the colour matches what KeyWordColor resolves to after the
            // switch.
            Messenger.Default.Register(this, new Action<SwitchSkinMessage>(m => documentSearchMainPageViewModel_SendHighLightShowEvent(SearchType.KMS)));
        }
        void documentSearchMainPageViewModel_SendHighLightShowEvent(SearchType type)
        {
            if (type == SearchType.KMS)
            {
                // Forcing layout generates and templates the visible rows first. Without it
                // ContainerFromIndex can give null, or the named TextBlocks can be absent, and no
                // text is coloured.
                this.DataGrid_KMS.UpdateLayout();
                KeyWordColorChange(this.DataGrid_KMS, this.documentSearchMainPageViewModel.ZhiliaoTopicList);
            }
        }

        /// <summary>
        /// Opens the detail popup for no more than one row per double-click, as each path that
        /// shows a popup ends the loop.
        /// </summary>
        private void DataGrid_KMS_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            string detail = "";
            string title = "";
            string url = "";
            string source = "知了社区";
            for (int i = 0; i < documentSearchMainPageViewModel.ZhiliaoTopicList.Count; i++)
            {
                // Null for any row that currently has no generated container, so such rows cannot
                // match.
                var row = (DataGridRow)DataGrid_KMS.ItemContainerGenerator.ContainerFromIndex(i);
                if (row != null)
                {
                    // Independent of i, the clicked row is compared by reference with each
                    // generated row. For example, with two items and a click in the first row, i=0
                    // matches at once, SelectedIndex becomes 0 and item 0 is shown.
                    var clickedRow = ChangeTextColor.GetContainerRow(e.OriginalSource as UIElement);
                    if (clickedRow != null)
                    {
                        if (clickedRow == row)
                        {
                            // Brings the grid's selection in line with the item about to be shown.
                            DataGrid_KMS.SelectedIndex = i;
                            title = documentSearchMainPageViewModel.ZhiliaoTopicList[i].Caption;
                            detail = documentSearchMainPageViewModel.ZhiliaoTopicList[i].Description;
                            url = documentSearchMainPageViewModel.ZhiliaoTopicList[i].LinkUrl;

                            PopupDetailContent popupDetailContent = new PopupDetailContent(detail, title, url, source);
                            MessageService.ShowPopup(popupDetailContent);
                            break;
                        }
                    }
                    else
                    {
                        // If the clicked element gave no row, the first realized row that is
                        // already selected is used. A click whose original source is exactly a
                        // Border or a ScrollViewer is ignored, and since only exact types are
                        // compared, subclasses of either still pass.
                        var scroll = e.OriginalSource;
                        if (scroll.GetType() != typeof(Border) && scroll.GetType() != typeof(ScrollViewer) && row.IsSelected)
                        {
                            title = documentSearchMainPageViewModel.ZhiliaoTopicList[i].Caption;
                            detail = documentSearchMainPageViewModel.ZhiliaoTopicList[i].Description;
                            url = documentSearchMainPageViewModel.ZhiliaoTopicList[i].LinkUrl;
                            PopupDetailContent popupDetailContent = new PopupDetailContent(detail, title, url, source);
                            MessageService.ShowPopup(popupDetailContent);
                            break;
                        }
                    }
                }
            }
        }

        private void DataGrid_KMS_Loaded(object sender, RoutedEventArgs e)
        {
            // Colours the keywords when the grid first loads, after the same UpdateLayout step as
            // elsewhere.
            DataGrid_KMS.UpdateLayout();
            KeyWordColorChange(this.DataGrid_KMS, documentSearchMainPageViewModel.ZhiliaoTopicList);
        }


        /// <summary>
        /// Each mouse move repeats the pass, so rows realized after the previous pass, which were
        /// skipped then for lack of a container, get coloured too.
        /// </summary>
        private void DataGrid_KMS_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            DataGrid_KMS.UpdateLayout();
            KeyWordColorChange(this.DataGrid_KMS, documentSearchMainPageViewModel.ZhiliaoTopicList);
        }

        /// <summary>
        /// Goes through every list index. For each row that has a container holding TextBlocks
        /// named tbl1 and tbl2, it gives every range returned by
        /// ChangeTextColor.FindAllMatchedTextRanges the KeyWordColor foreground. A row missing
        /// either TextBlock is skipped, and an empty list changes nothing.
        /// </summary>
        public void KeyWordColorChange(DataGrid dataGrid, ObservableCollection<ZhiliaoItem> list)
        {
            try
            {
                // Fetched once per pass for all rows. A missing key makes FindResource throw, and
                // the catch below passes the exception on to the caller.
                Brush brush = (Brush)FindResource("KeyWordColor");

                for (int i = 0; i < list.Count; i++)
                {
                    var row = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(i);
                    if (row != null)
                    {
                        var tblTitle = row.GetVisualChildControl<TextBlock>(v => v.Name == "tbl1");
                        var tblDetail = row.GetVisualChildControl<TextBlock>(v => v.Name == "tbl2");

                        if (tblTitle != null && tblDetail != null)
                        {
                            List<TextRange> titleRanges = ChangeTextColor.FindAllMatchedTextRanges(tblTitle);
                            List<TextRange> detailRanges = ChangeTextColor.FindAllMatchedTextRanges(tblDetail);

                            foreach (TextRange range in titleRanges)
                            {
                                // Setting the property through the TextRange splits the inlines at
                                // the range edges, so only the matched text changes colour.
                                range.ApplyPropertyValue(Control.ForegroundProperty, brush);
                            }
                            foreach (TextRange range in detailRanges)
                            {
                                range.ApplyPropertyValue(Control.ForegroundProperty, brush);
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
