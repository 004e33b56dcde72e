/*
 * Code-behind for the certification-material result grid. It recolors search keywords in the row
 * containers that currently exist and opens a detail popup when a row is double-clicked. The
 * shared DocumentSearchMainPageViewModel supplies CertiDataList, and item index i is treated as
 * grid row i throughout. Coloring is re-run on grid load, on mouse move, on the view model's
 * highlight event for DMP, and on a skin-switch message, because each pass only reaches realized
 * rows.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Evlelia.Common.Model.Message;
using Evlelia.DocumentSearch.ViewModel;
using Microsoft.Practices.ServiceLocation;
using GalaSoft.MvvmLight.Messaging;
using Evlelia.DocumentSearch.Util;
using System.Windows;
using Evlelia.DocumentSearch.Model;
using System.Windows.Documents;

namespace Evlelia.DocumentSearch.View
{
    /// <summary>
    /// CertificationMaterials.xaml 的交互逻辑
    /// </summary>
    public partial class CertificationMaterials:UserControl
    {
        private DocumentSearchMessageService MessageService = new DocumentSearchMessageService();
        private DocumentSearchMainPageViewModel documentSearchMainPageViewModel;

        public CertificationMaterials()
        {
            InitializeComponent();
            documentSearchMainPageViewModel = ServiceLocator.Current.GetInstance<DocumentSearchMainPageViewModel>();
            // The skin-switch message reuses the DMP highlight path. KeyWordColor is looked up
            // afresh on every pass, so keywords pick up the brush from the current skin.
            documentSearchMainPageViewModel.SendHighLightShowEvent += documentSearchMainPageViewModel_SendHighLightShowEvent;
            Messenger.Default.Register<SwitchSkinMessage>(this,
                m => documentSearchMainPageViewModel_SendHighLightShowEvent(SearchType.DMP));

        }

        private void documentSearchMainPageViewModel_SendHighLightShowEvent(SearchType type)
        {
            if (type == SearchType.DMP)
            {
                // UpdateLayout runs first so the row containers match the current items before
                // they are searched.
                DataGrid_Cer.UpdateLayout();
                KeyWordColorChange(DataGrid_Cer, documentSearchMainPageViewModel.CertiDataList);
            }
        }

       

       

        private void DataGrid_Cer_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            //先预置，做未知错误捕获处理
            string url = "";
            string title = "";
            string linkUrl = "";
            string serverName = "文档中心";
            // Asks the grid for the container of each item index. ContainerFromIndex returns null
            // for rows that are not generated, and those rows are skipped.
            for (int i = 0; i < this.documentSearchMainPageViewModel.CertiDataList.Count; i++)
            {
                DataGridRow row = (DataGridRow)this.DataGrid_Cer.ItemContainerGenerator.ContainerFromIndex(i);
                if (null != row)
                {
                    // Finds the DataGridRow that contains the clicked element. The result does not
                    // depend on i, so it is compared against each row until the matching index is
                    // found.
                    var clickRow = ChangeTextColor.GetContainerRow(e.OriginalSource as UIElement);
                    if (clickRow != null)
                    {
                        if (clickRow == row)
                        {
                            // Selects the clicked row and opens the popup with that item's Src,
                            // Caption and LinkUrl plus the fixed server name. The return ends the
                            // search at the first match.
                            DataGrid_Cer.SelectedIndex = i;
                            url = documentSearchMainPageViewModel.CertiDataList[i].Src;
                            title = documentSearchMainPageViewModel.CertiDataList[i].Caption;
                            linkUrl = documentSearchMainPageViewModel.CertiDataList[i].LinkUrl;
                            PopupDetailContent popupDetailContent = new PopupDetailContent(url, title, linkUrl, serverName);
                            MessageService.ShowPopup(popupDetailContent);
                            return;
                        }
                    }
                    //选中行之外的单击判断
                    else
                    {
                        object original = e.OriginalSource;
                        // The click was outside any row. If its source is exactly a Border or
                        // ScrollViewer, nothing opens; the type test is exact, so subclasses pass.
                        // Otherwise the popup shows the selected row, if that row is realized.
                        if (original.GetType() != typeof (Border) && original.GetType() != typeof (ScrollViewer))
                        {
                            if (row.IsSelected)
                            {
                                url = documentSearchMainPageViewModel.CertiDataList[i].Src;
                                title = documentSearchMainPageViewModel.CertiDataList[i].Caption;
                                linkUrl = documentSearchMainPageViewModel.CertiDataList[i].LinkUrl;
                                PopupDetailContent popupDetailContent = new PopupDetailContent(url, title, linkUrl, serverName);
                                MessageService.ShowPopup(popupDetailContent);
                                return;
                            }
                        } 
                    }
                }
            }
        }

        private void DataGrid_Cer_Loaded(object sender, RoutedEventArgs e)
        {
            DataGrid_Cer.UpdateLayout();
            KeyWordColorChange(DataGrid_Cer, documentSearchMainPageViewModel.CertiDataList);
        }

        /// <summary>
        /// 02 防止拖动滚动条时，高亮文字下滑
        /// </summary>
        private void DataGrid_Cer_MouseMove(object sender, MouseEventArgs e)
        {
            DataGrid_Cer.UpdateLayout();
            KeyWordColorChange(DataGrid_Cer, documentSearchMainPageViewModel.CertiDataList);
        }

        public void KeyWordColorChange(DataGrid ProtocolList, System.Collections.ObjectModel.ObservableCollection<DMPItem> list)
        {
            // FindResource throws if KeyWordColor cannot be found, and every caller, including the
            // mouse-move handler, lets that exception through.
            Brush brush = (Brush)FindResource("KeyWordColor");
            for (int i = 0; i < list.Count; i++)
            {
                // list.Count only bounds the index. Items without a container stay uncolored until
                // a later call reaches them.
                DataGridRow dgr = (DataGridRow)ProtocolList.ItemContainerGenerator.ContainerFromIndex(i);
                if (null != dgr)
                {
                    TextBlock captionBlock = ChangeTextColor.GetVisualChildControl<TextBlock>(dgr, v => v.Name == "tbl1");
                    TextBlock srcBlock = ChangeTextColor.GetVisualChildControl<TextBlock>(dgr, v => v.Name == "tbl2");
                    // The row is skipped entirely unless both TextBlocks, tbl1 and tbl2, are
                    // present.
                    if (captionBlock != null && srcBlock != null)
                    {
                        // ChangeTextColor decides which text counts as a match. Each returned
                        // range gets the keyword brush as its foreground.
                        List<TextRange> captionRanges = ChangeTextColor.FindAllMatchedTextRanges(captionBlock);
                        List<TextRange> srcRanges = ChangeTextColor.FindAllMatchedTextRanges(srcBlock);
                        
                        foreach (TextRange item in captionRanges)
                        {
                            item.ApplyPropertyValue(TextBlock.ForegroundProperty, brush);
                        }
                        foreach (TextRange item in srcRanges)
                        {
                            item.ApplyPropertyValue(TextBlock.ForegroundProperty, brush);
                        }
                    }
                }
            }
        }
    }
}
