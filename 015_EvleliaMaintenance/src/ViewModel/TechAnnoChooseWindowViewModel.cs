/*
 * Backs a modal window where the user picks one offline technical announcement from a list by
 * setting each item's IsSelectedTechAnno flag. InitParam supplies the window, the list and an
 * optional preselected item, and whether that item is given decides how closing treats the
 * selection flags. ConfirmCommand copies a flagged item into SelectedItem and closes with
 * DialogResult true, or shows a notice if none is flagged. CloseCommand closes with false. Both
 * commands log and swallow any exception.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Maintenance.Annotations;
using Evlelia.Maintenance.Model;
using log4net;
using Microsoft.Windows.Shell;

namespace Evlelia.Maintenance.ViewModel
{
    public class TechAnnoChooseWindowViewModel : ViewModelBase
    {
        /// <summary>
        /// Static, so it is shared by all instances and replaced by each new constructor call.
        /// </summary>
        private static INotifyService _notifyService;  //消息提示服务
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(TechAnnoChooseWindowViewModel));

        //是否从检查记录界面来选择技术公告
        private bool isCheckRecordChoose = false;

        public TechAnnoChooseWindowViewModel(INotifyService notifyService)
        {
            _notifyService = notifyService;
            // Starts with an empty list so the property is never null before InitParam runs.
            TechAnnoList = new ObservableCollection<OfflineTechAnnoInfo>();
        }

        /// <summary>
        /// 窗体对象
        /// </summary>
        public Window Win { get; private set; }
        private string _title;

        /// <summary>
        /// 界面title
        /// </summary>
        [NotNull]
        public string Title
        {
            get { return _title; }
            set { Set(() => Title, ref _title, value); }
        }
        private ObservableCollection<OfflineTechAnnoInfo> _techAnnoList;

        /// <summary>
        /// 技术公告集合
        /// </summary>
        [NotNull]
        public ObservableCollection<OfflineTechAnnoInfo> TechAnnoList
        {
            get { return _techAnnoList; }
            set { Set(() => TechAnnoList, ref _techAnnoList, value); }
        }

        /// <summary>
        /// 存储已经选择的技术公告
        /// </summary>
        public OfflineTechAnnoInfo SelectedItem{ get;set; }


        /// <summary>
        /// 初始化属性
        /// </summary>
        /// <param name="resultList">技术公告结果集</param>
        public void InitParam(Window window, ObservableCollection<OfflineTechAnnoInfo> resultList, string title,
            OfflineTechAnnoInfo selectedItem)
        {
            Title = title;
            Win = window;
            // A null list keeps the current collection, either the empty one from the constructor
            // or one from an earlier InitParam call.
            if (resultList != null)
            {
                this.TechAnnoList = resultList;
            }
            if (selectedItem != null)
            {
                foreach (var item in this.TechAnnoList)
                {
                    // Items are matched by TechAnnoPath, not by reference, and every item with an
                    // equal path gets the preselected item's flag. SelectedItem then points to the
                    // passed object itself, which may not be a member of the list.
                    if (item.TechAnnoPath == selectedItem.TechAnnoPath)
                    {
                        item.IsSelectedTechAnno = selectedItem.IsSelectedTechAnno;
                    }
                }
                this.SelectedItem = selectedItem;
                this.isCheckRecordChoose = true;
            }
            else
            {
                // Here selectedItem is null, so SelectedItem is cleared, and closing will reset
                // every flag.
                this.SelectedItem = selectedItem;
                this.isCheckRecordChoose = false;
            }
        }


        private RelayCommand _confirmCommand;
        /// <summary>
        /// 确认
        /// </summary>
        public RelayCommand ConfirmCommand
        {
            get
            {
                return _confirmCommand ?? (_confirmCommand = new RelayCommand(() =>
                {
                    try
                    {
                        //隔离机技术公告选中的对象
                        OfflineTechAnnoInfo selItem = null;
                        // The loop does not stop at the first match, so if several items are
                        // flagged, the last one wins. For example, with items A flagged, B clear
                        // and C flagged, selItem ends as C.
                        foreach (var item in this.TechAnnoList)
                        {
                            if (item.IsSelectedTechAnno)
                            {
                                selItem = item;
                            }
                        }

                        if(selItem != null)
                        {
                            //把选中的技术公告赋值给内存变量
                            this.SelectedItem = selItem;

                            if (Win != null)
                            {
                                // Closes the window and makes its ShowDialog return true; the
                                // caller reads the choice from SelectedItem.
                                Win.DialogResult = true;
                            }
                        }
                        else
                        {
                            //如果没有选中一个技术公告则提示choose
                            _notifyService.ShowInfo("请先选择一条技术公告！", "通知", this.Win);
                        }
                      
                    }
                    catch (Exception ex)
                    {
                        // Only the exception message is logged; the window stays open and the
                        // command returns normally.
                        Lgr.Error(ex.Message);
                        return;
                    }
                }));
            }
        }
        private RelayCommand _closeCommand;

        /// <summary>
        /// 关闭窗口
        /// </summary>
        public RelayCommand CloseCommand
        {
            get
            {
                return _closeCommand ?? (_closeCommand = new RelayCommand(() =>
                {
                    try
                    {
                        //关闭窗体的时候把之前选择的结果变为未选择
                        if (Win != null)
                        {
                            //如果不是检查记录界面过来选择技术公告的话则在点击关闭的时候做此操作
                            if (!this.isCheckRecordChoose)
                            {
                                //初始化的时候把isselect状态设置为f,点击x的时候则都不选择
                                foreach (var item in this.TechAnnoList)
                                {
                                    if (item.IsSelectedTechAnno)
                                    {
                                        item.IsSelectedTechAnno = false;
                                    }
                                }
                            }
                          
                            // Closes the window and makes ShowDialog return false; SelectedItem is
                            // not changed here.
                            Win.DialogResult = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        Lgr.Error(ex.Message);
                        return;
                    }
                }));
            }
        }
        private RelayCommand _minimizeCommand;

        /// <summary>
        /// 最小化窗口
        /// </summary>
        public RelayCommand MinimizeCommand
        {
            get
            {
                return _minimizeCommand ?? (_minimizeCommand = new RelayCommand(
                    () =>
                    {
                        if (Win != null)
                        {
                            // Uses the shell integration library's window command to minimize;
                            // nothing happens until InitParam has set Win.
                            SystemCommands.MinimizeWindow(Win);
                        }
                    }));
            }
        }

    }
}
