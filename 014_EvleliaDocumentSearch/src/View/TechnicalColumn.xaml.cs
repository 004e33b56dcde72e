/*
 * Shows the technical-column list of DMPItem rows in a DataGrid and recolours keyword text inside
 * each visible row. Recolouring runs when the view model raises its highlight event for DMP, when
 * the skin changes, when the grid loads and on every mouse move. Each pass first forces a layout
 * pass so row containers exist. A double-click works out which row was hit and opens a detail
 * popup built from that item's Src, Caption and LinkUrl. The grid rows and TechicalcollumnDataList
 * are matched purely by index.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;


using Evlelia.DocumentSearch;
using Evlelia.DocumentSearch.View;
using Evlelia.DocumentSearch.Model;
using Evlelia.DocumentSearch.ViewModel;
using Evlelia.DocumentSearch.Util;


using Microsoft.Practices.ServiceLocation;
using GalaSoft.MvvmLight.Messaging;
using Evlelia.Common.Model.Message;

namespace Evlelia.DocumentSearch.View
{
    public partial class TechnicalColumn : UserControl
    {

        /// <summary>
        /// Source of TechicalcollumnDataList; index i in that list is taken to be row i of
        /// DataGrid_TechicalColumn in both the click and colouring loops.
        /// </summary>
        DocumentSearchMainPageViewModel documentSearchMainPageViewModel;

        /// <summary>
        /// Used only to show the detail popup on double-click.
        /// </summary>
        DocumentSearchMessageService MessageService = new DocumentSearchMessageService();

        public TechnicalColumn()
        {
            InitializeComponent();
            

            documentSearchMainPageViewModel = ServiceLocator.Current.GetInstance<DocumentSearchMainPageViewModel>();

            documentSearchMainPageViewModel.SendHighLightShowEvent += new DocumentSearchMainPageViewModel.SendHighLightShowEventHandler(documentSearchMainPageViewModel_SendHighLightShowEvent);

            // A skin switch can change the KeyWordColor brush, so the colouring is re-run; passing
            // DMP lets the call through the handler's type filter.
            Messenger.Default.Register<SwitchSkinMessage>(this, m =>
            {
                documentSearchMainPageViewModel_SendHighLightShowEvent(SearchType.DMP);
            });
            
        }

        /// <summary>
        /// 关键字显示
        /// </summary>
        /// <param name="type"></param>
        void documentSearchMainPageViewModel_SendHighLightShowEvent(SearchType type)
        {
            // Events for KMS or LMS results are ignored here, since this grid only holds DMP
            // items.
            if (type == SearchType.DMP)
            {
                //重新绘制界面，等待界面绘制完成
                DataGrid_TechicalColumn.UpdateLayout();
                KeyWordColorChange(DataGrid_TechicalColumn, documentSearchMainPageViewModel.TechicalcollumnDataList);
            }
        }

        
        #region 绑定事件

        /// <summary>
        /// DataGrid双击打开详情弹出框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGrid_TechicalColumn_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Stay empty unless a row is matched below; the popup title is always the fixed column
            // caption.
            string src = "";
            string caption = "";
            string linkUrl = "";
            string title = "技术专栏";

            // ContainerFromIndex returns null for rows whose container has not been generated, so
            // those indices are skipped.
            for (int i = 0; i < documentSearchMainPageViewModel.TechicalcollumnDataList.Count; i++)
            {
                DataGridRow itemRow = (DataGridRow)DataGrid_TechicalColumn.ItemContainerGenerator.ContainerFromIndex(i);

                if (itemRow != null)
                {
                    //获取鼠标落点之下DataGridRow
                    System.Windows.Controls.DataGridRow row = ChangeTextColor.GetContainerRow(e.OriginalSource as UIElement);


                    // A non-null row means the click landed inside a grid row; otherwise the click
                    // hit something outside the rows, handled by the else branch.
                    if (row != null)
                    {
                        if (row == itemRow)
                        {
                            // Moves the selection to the double-clicked row before opening its
                            // details.
                            DataGrid_TechicalColumn.SelectedIndex = i;

                            src = documentSearchMainPageViewModel.TechicalcollumnDataList[i].Src;
                            caption = documentSearchMainPageViewModel.TechicalcollumnDataList[i].Caption;
                            linkUrl = documentSearchMainPageViewModel.TechicalcollumnDataList[i].LinkUrl;

                            PopupDetailContent detailContentWindow = new PopupDetailContent(src, caption, linkUrl, title);
                            MessageService.ShowPopup(detailContentWindow);

                            // Returning stops at the first matching row, so one double-click opens
                            // at most one popup.
                            return;
                        }
                    }
                    else
                    {
                        object obj = e.OriginalSource;

                        // An exact type comparison, so only a plain Border or ScrollViewer source
                        // is ignored; any other source outside a row falls through to the
                        // currently selected row.
                        if (obj.GetType() == typeof(Border) || obj.GetType() == typeof(ScrollViewer))
                        {
                        }
                        else if (itemRow.IsSelected)
                        {
                            // Opens the selected row's details when the double-click landed
                            // outside any row but on something other than the ignored types.
                            src = documentSearchMainPageViewModel.TechicalcollumnDataList[i].Src;
                            caption = documentSearchMainPageViewModel.TechicalcollumnDataList[i].Caption;
                            linkUrl = documentSearchMainPageViewModel.TechicalcollumnDataList[i].LinkUrl;

                            PopupDetailContent detailContentWindow = new PopupDetailContent(src, caption, linkUrl, title);
                            MessageService.ShowPopup(detailContentWindow);

                            return;
                        }
                    }
                }

            }
        }


        /// <summary>
        /// First colouring pass once the grid is in the visual tree and its initial rows can be
        /// generated.
        /// </summary>
        private void DataGrid_TechicalColumn_Loaded(object sender, RoutedEventArgs e)
        {
            DataGrid_TechicalColumn.UpdateLayout();
            KeyWordColorChange(DataGrid_TechicalColumn, documentSearchMainPageViewModel.TechicalcollumnDataList);
        }

        
        /// <summary>
        /// Re-runs the whole pass on every mouse movement, so rows generated since the last pass
        /// also get coloured; the cost grows with the list length.
        /// </summary>
        private void DataGrid_TechicalColumn_MouseMove(object sender, MouseEventArgs e)
        {
            DataGrid_TechicalColumn.UpdateLayout();
            KeyWordColorChange(DataGrid_TechicalColumn, documentSearchMainPageViewModel.TechicalcollumnDataList);
        }
        #endregion 绑定事件

        #region 方法


        /// <summary>
        /// 设置关键字颜色
        /// </summary>
        /// <param name="dataGrid"></param>
        /// <param name="list"></param>
        public void KeyWordColorChange(DataGrid dataGrid, ObservableCollection<DMPItem> list)
        {
            // FindResource throws if "KeyWordColor" is not found; the catch rethrows, so any
            // failure reaches the event that triggered the pass.
            try
            {
                //关键字颜色获取
                var keyWordForeColor = (Brush)FindResource("KeyWordColor");

                // Walks the list's indices rather than the grid's items and colours only rows
                // whose container currently exists.
                for (int i = 0; i < list.Count; i++)
                {
                    DataGridRow dataGridRow = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(i);

                    if (dataGridRow != null)
                    {
                        //Title列
                        TextBlock tbl1 = ChangeTextColor.GetVisualChildControl<TextBlock>(dataGridRow, v => v.Name == "tbl1");
                        //CourseCode列
                        TextBlock tbl2 = ChangeTextColor.GetVisualChildControl<TextBlock>(dataGridRow, v => v.Name == "tbl2");

                        // Both named TextBlocks must be found in the row's visual tree, or the row
                        // is left uncoloured.
                        if (tbl1 != null && tbl2 != null)
                        {
                            var captionRanges = ChangeTextColor.FindAllMatchedTextRanges(tbl1);
                            var srcRanges = ChangeTextColor.FindAllMatchedTextRanges(tbl2);

                            // Each range returned for the Title block is given the keyword brush;
                            // repeating a pass just sets the same brush again.
                            foreach (var tr in captionRanges)
                            {
                                tr.ApplyPropertyValue(TextBlock.ForegroundProperty, keyWordForeColor);
                            }

                            // Same treatment for the ranges found in the CourseCode block.
                            foreach (var tr in srcRanges)
                            {
                                tr.ApplyPropertyValue(TextBlock.ForegroundProperty, keyWordForeColor);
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

        #endregion 方法
    }
}
