/*
 * Colors matched text in the rows of DataGrid_ProductTechnology and opens a detail popup when a
 * row is double-clicked. The rows mirror ProducttechnologyDataList on the
 * DocumentSearchMainPageViewModel taken from the service locator. Coloring is done by
 * KeyWordColorChange, which runs on Loaded, on every MouseMove, on a DMP SendHighLightShowEvent
 * and on a SwitchSkinMessage. Each of these calls UpdateLayout first so that row containers are
 * generated before the search. A double-click resolves the clicked row to a list index and shows
 * that item's Src, Caption and LinkUrl through the message service.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Practices.ServiceLocation;
using System.Collections.ObjectModel;
using Evlelia.DocumentSearch.Model;
using Evlelia.DocumentSearch.Util;
using Evlelia.DocumentSearch.ViewModel;
using GalaSoft.MvvmLight.Messaging;
using Evlelia.Common.Model.Message;
using System.Windows.Documents;

namespace Evlelia.DocumentSearch.View
{
    /// <summary>
    /// ProductTechnology.xaml 的交互逻辑
    /// </summary>
    public partial class ProductTechnology : UserControl
    {
        /// <summary>
        /// Shared view model; grid row i is taken to display ProducttechnologyDataList[i], which
        /// both the highlighting and the popup rely on.
        /// </summary>
        private DocumentSearchMainPageViewModel documentSearchMainPageViewModel;
        /// <summary>
        /// Used only to show the detail popup.
        /// </summary>
        private DocumentSearchMessageService MessageService = new DocumentSearchMessageService();

        public ProductTechnology()
        {
            InitializeComponent();
            documentSearchMainPageViewModel = ServiceLocator.Current.GetInstance<DocumentSearchMainPageViewModel>();
            // The handler ignores every search type but DMP, so other searches leave this grid
            // untouched.
            documentSearchMainPageViewModel.SendHighLightShowEvent += new DocumentSearchMainPageViewModel.SendHighLightShowEventHandler(documentSearchMainPageViewModel_SendHighLightShowEvent);
            // On a skin switch, coloring is redone through the same DMP path so the brush is read
            // again from the current resources.
            Messenger.Default.Register<Evlelia.Common.Model.Message.SwitchSkinMessage>(this, m => documentSearchMainPageViewModel_SendHighLightShowEvent(SearchType.DMP));
        }


        private void documentSearchMainPageViewModel_SendHighLightShowEvent(SearchType type)
        {
            if (type == SearchType.DMP)
            {
                // Without this layout pass, ContainerFromIndex can return null for rows not yet
                // generated, and they would stay uncolored.
                this.DataGrid_ProductTechnology.UpdateLayout();
                this.KeyWordColorChange(DataGrid_ProductTechnology, this.documentSearchMainPageViewModel.ProducttechnologyDataList);
            }
        }

        private void DataGrid_ProductTechnology_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The popup title is fixed for this grid; modelType, caption and linkUrl come from the
            // matched item.
            string modelType = "", caption = "", linkUrl = "", popuTitle = "产品技术";
            for (int i = 0; i < documentSearchMainPageViewModel.ProducttechnologyDataList.Count; i++)
            {
                // Null rows (not generated, for example scrolled out of view under virtualization)
                // are skipped and cannot match.
                DataGridRow row = (DataGridRow)this.DataGrid_ProductTechnology.ItemContainerGenerator.ContainerFromIndex(i);
                if (row != null)
                {
                    // Walks from the element the mouse actually hit to its containing row; since
                    // it ignores i, every iteration gets the same result.
                    DataGridRow containerRow = ChangeTextColor.GetContainerRow(e.OriginalSource as UIElement);
                    if (containerRow != null)
                    {
                        // Matching by container identity turns the clicked row into an index.
                        // Example: a double-click in the row for index 4 sets SelectedIndex to 4,
                        // shows ProducttechnologyDataList[4] and stops the loop.
                        if (containerRow == row)
                        {
                            this.DataGrid_ProductTechnology.SelectedIndex = i;
                            modelType = documentSearchMainPageViewModel.ProducttechnologyDataList[i].Src;
                            caption = documentSearchMainPageViewModel.ProducttechnologyDataList[i].Caption;
                            linkUrl = documentSearchMainPageViewModel.ProducttechnologyDataList[i].LinkUrl;
                            PopupDetailContent popupDetailContent = new PopupDetailContent(modelType, caption, linkUrl, popuTitle);
                            MessageService.ShowPopup(popupDetailContent);
                            break;
                        }
                    }
                    else
                    {
                        // The click was not inside any row. Clicks on a Border or ScrollViewer are
                        // ignored; otherwise the first realized row that is already selected is
                        // opened, and if none is selected no popup appears.
                        if (row != null)
                        {
                            if (e.OriginalSource.GetType() != typeof(Border) && e.OriginalSource.GetType() != typeof(ScrollViewer))
                            {
                                if (row.IsSelected)
                                {
                                    modelType = documentSearchMainPageViewModel.ProducttechnologyDataList[i].Src;
                                    caption = documentSearchMainPageViewModel.ProducttechnologyDataList[i].Caption;
                                    linkUrl = documentSearchMainPageViewModel.ProducttechnologyDataList[i].LinkUrl;
                                    PopupDetailContent popupDetailContent = new PopupDetailContent(modelType, caption, linkUrl, popuTitle);
                                    MessageService.ShowPopup(popupDetailContent);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        private void DataGrid_ProductTechnology_Loaded(object sender, RoutedEventArgs e)
        {
            // First coloring pass, once the grid has been laid out.
            this.DataGrid_ProductTechnology.UpdateLayout();
            this.KeyWordColorChange(DataGrid_ProductTechnology, documentSearchMainPageViewModel.ProducttechnologyDataList);
        }

        private void DataGrid_ProductTechnology_MouseMove(object sender, MouseEventArgs e)
        {
            // Repeats on every mouse move, so rows realized after scrolling also get the brush.
            this.DataGrid_ProductTechnology.UpdateLayout();
            this.KeyWordColorChange(DataGrid_ProductTechnology, documentSearchMainPageViewModel.ProducttechnologyDataList);
        }

        /// <summary>
        /// Walks each realized row, finds its TextBlocks named tbl1 and tbl2, and sets the
        /// KeyWordColor brush as foreground on every range ChangeTextColor.FindAllMatchedTextRanges
        /// returns for them. The list is used only for its count.
        /// </summary>
        public void KeyWordColorChange(DataGrid dataGrid, ObservableCollection<DMPItem> list)
        {
            try
            {
                // Read on each call, so a brush replaced by a skin switch takes effect on the next
                // pass; if the key cannot be found, FindResource throws and the catch rethrows.
                Brush brush = (Brush)this.FindResource("KeyWordColor");
                for (int i = 0; i < list.Count; i++)
                {
                    DataGridRow dataGridRow = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(i);
                    if (dataGridRow != null)
                    {
                        TextBlock tbl1 = ChangeTextColor.GetVisualChildControl<TextBlock>(dataGridRow, v => v.Name == "tbl1");
                        TextBlock tbl2 = ChangeTextColor.GetVisualChildControl<TextBlock>(dataGridRow, v => v.Name == "tbl2");
                        // Both TextBlocks must exist, or neither is colored for that row.
                        if (tbl1 != null && tbl2 != null)
                        {
                            List<TextRange> result_tbl1 = ChangeTextColor.FindAllMatchedTextRanges(tbl1);
                            List<TextRange> result_tbl2 = ChangeTextColor.FindAllMatchedTextRanges(tbl2);

                            foreach (TextRange range in result_tbl1)
                            {
                                range.ApplyPropertyValue(TextBlock.ForegroundProperty, brush);
                            }
                            foreach (TextRange range in result_tbl2)
                            {
                                range.ApplyPropertyValue(TextBlock.ForegroundProperty, brush);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }


    }
}
