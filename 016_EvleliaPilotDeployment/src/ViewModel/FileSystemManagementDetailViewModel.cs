/*
 * Parses an XML listing of the device into a tree of Node objects wrapped in TreeViewItemFolder
 * roots, shows the selected folder's files in SelectedFolderTreeNodes, and runs uploads and
 * downloads through IFileSysManagementService on separate threads. TaskInfo carries the source and
 * destination of the current transfer and is rewritten by each command before the service reads
 * it. Each transfer gets a FileTransfer row whose TransferStatus starts at 0 and ends at 1 or 2.
 * After a successful upload, reloadFileListEvent carries the device path, the row and the folder
 * in the same nested dictionary shape that InitParam accepts as lastCondition. InitParam uses it
 * to reselect that folder and settle the row's status once the listing is read again.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Evlelia.PilotDeployment.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using Evlelia.PilotDeployment.Service.Interface;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.PilotDeployment.Model.FileSysTree;
using System.Xml;
using log4net;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Forms;
using Application = System.Windows.Application;

namespace Evlelia.PilotDeployment.ViewModel
{
    /// <summary>
    /// Every property here uses ViewModelBase.Set, which stores the value and raises
    /// PropertyChanged only when the new value differs from the stored one.
    /// </summary>
    public class FileSystemManagementDetailViewModel : ViewModelBase
    {
        #region 字段

        /// <summary>
        /// 日志
        /// </summary>
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(FileSystemManagementDetailViewModel));

        /// <summary>
        /// 显示Notif的服务
        /// </summary>
        private static INotifyService _notifyService;

        /// <summary>
        /// 从设备获取文件列表服务
        /// </summary>
        private static IFileSysManagementService _fileSysManagementService;

        /// <summary>
        /// 上传成功后重新获取文件列表事件
        /// </summary>
        public event ReloadFileListEventHandler reloadFileListEvent;

        /// <summary>
        /// 下载开始事件
        /// </summary>
        public event DownloadStartEventHandler downloadStartEvent;

        /// <summary>
        /// 下载完成事件
        /// </summary>
        public event DownloadCompleteEventHandler downloadCompleteEvent;

        /// <summary>
        /// 上传开始事件
        /// </summary>
        public event UploadStartEventHandler uploadStartEvent;

        /// <summary>
        /// 上传完成事件
        /// </summary>
        public event UploadCompleteEventHandler uploadCompleteEvent;

        /// <summary>
        /// xml文件存放文件夹路径
        /// </summary>
        public string baseFileListxmlPath = AppDomain.CurrentDomain.BaseDirectory + @"TempData\FileSysListed";

        /// <summary>
        /// 文件传输列表
        /// </summary>
        private ObservableCollection<FileTransfer> _fileTransferList = new ObservableCollection<FileTransfer>();

        #endregion 字段


        #region 构造函数和方法
        /// <summary>
        /// Initializes a new instance of the FileSystemManagementDetailViewModel class.
        /// </summary>
        /// <param name="notifyService"></param>
        /// <param name="fileSysManagementService"></param>
        public FileSystemManagementDetailViewModel(INotifyService notifyService, IFileSysManagementService fileSysManagementService)
        {
            // Both services are kept in static fields, so all instances share them and the last
            // instance constructed decides which services every instance uses.
            _notifyService = notifyService;
            _fileSysManagementService = fileSysManagementService;
        }
        #endregion

        #region 7702配套正式版新添属性
        /// <summary>
        /// 我的收藏夹选中的记录信息
        /// </summary>
        private FileSysTranslateInfo _taskInfo;
        /// <summary>
        /// 我的收藏夹选中的记录信息
        /// </summary>
        public FileSysTranslateInfo TaskInfo
        {
            get { return _taskInfo; }
            // Never assigned in this class, so it must be set from outside before either command
            // runs. Upload writes the local file into FileName and the device path into
            // DestFileName, and download writes the reverse. If it is null, the first assignment
            // inside a command throws and only the command's outer catch handles it.
            set { Set(() => TaskInfo, ref _taskInfo, value); }
        }

        /// <summary>
        /// 新建临时设备viewmodel
        /// </summary>
        private NewTempDeviceViewModel _tempDeviceVM;

        /// <summary>
        /// 新建临时设备viewmodel
        /// </summary>
        public NewTempDeviceViewModel TempDeviceVM
        {
            get { return _tempDeviceVM; }
            set { Set(() => TempDeviceVM, ref _tempDeviceVM, value); }
        }

        /// <summary>
        /// 是否连接的是临时设备
        /// </summary>
        private bool _isTempDevice;

        /// <summary>
        /// 是否连接的是临时设备
        /// </summary>
        public bool IsTempDevice
        {
            get { return _isTempDevice; }
            // Read only when passed with TempDeviceVM to the upload and download service calls.
            set { Set(() => IsTempDevice, ref _isTempDevice, value); }
        }

        /// <summary>
        /// 列表操作完成，重新获取列表时xml文件名
        /// </summary>
        private string _xmlName = null;
        /// <summary>
        /// 列表操作完成，重新获取列表时xml文件名
        /// </summary>
        public string XmlName
        {
            get { return _xmlName; }
            set { Set(() => XmlName, ref _xmlName, value); }
        }


        /// <summary>
        /// 上传按钮是否可用
        /// </summary>
        private bool _isUploadEnabled = false;
        /// <summary>
        /// 上传按钮是否可用
        /// </summary>
        public bool IsUploadEnabled
        {
            get { return _isUploadEnabled; }
            // Both flags are cleared while a transfer runs and set again in each worker's finally
            // block. SwitchDataContext clears them for a null node, and InitParam sets them only
            // when the listing produced at least one root.
            set { Set(() => IsUploadEnabled, ref _isUploadEnabled, value); }
        }

        /// <summary>
        /// 下载按钮是否可用
        /// </summary>
        private bool _isDownloadEnabled = false;
        /// <summary>
        /// 下载按钮是否可用
        /// </summary>
        public bool IsDownloadEnabled
        {
            get { return _isDownloadEnabled; }
            set { Set(() => IsDownloadEnabled, ref _isDownloadEnabled, value); }
        }


        /// <summary>
        /// 整机文件夹树节点集合
        /// </summary>
        private ObservableCollection<TreeViewItemFolder> _folderTreeNodes = null;
        /// <summary>
        /// 整机文件夹树节点集合
        /// </summary>
        public ObservableCollection<TreeViewItemFolder> FolderTreeNodes
        {
            get { return _folderTreeNodes; }
            // Starts null. InitParam creates it on the first call and afterwards clears the same
            // instance, so bindings keep pointing at one collection.
            set { Set(() => FolderTreeNodes, ref _folderTreeNodes, value); }
        }

        /// <summary>
        /// 已选择的节点的文件夹和文件集合
        /// </summary>
        private ObservableCollection<Document> _selectedFolderTreeNodes = null;
        /// <summary>
        /// 已选择的节点的文件夹和文件集合
        /// </summary>
        public ObservableCollection<Document> SelectedFolderTreeNodes
        {
            get { return _selectedFolderTreeNodes; }
            // Holds only the ChildFiles of the shown node. Subfolders appear in the tree, not in
            // this list.
            set { Set(() => SelectedFolderTreeNodes, ref _selectedFolderTreeNodes, value); }
        }


        /// <summary>
        /// 当前被选中文件夹信息的存储对象
        /// </summary>
        private Node _curNode;
        /// <summary>
        /// 当前被选中文件夹信息的存储对象
        /// </summary>
        public Node CurNode
        {
            get { return _curNode; }
            internal set {
                // The upload command takes its target folder from here. GetSameNode and
                // NodeContainsFile rely on it being null before a search to tell whether a match
                // was found.
                Set<Node>(() => this.CurNode, ref this._curNode, value);
            }
        }

        /// <summary>
        /// 当前被选中的item
        /// </summary>
        private Document _selectedItem;
        /// <summary>
        /// 当前被选中的item
        /// </summary>
        public Document SelectedItem
        {
            get { return _selectedItem; }
            // Source of the download command. SwitchDataContext resets it to the first file of the
            // shown folder, or to null when that folder has no files.
            set { Set<Document>(() => SelectedItem, ref _selectedItem, value); }
        }


        /// <summary>
        /// 文件传输列表
        /// </summary>
        public ObservableCollection<FileTransfer> FileTransferList
        {
            // Initialised at its declaration, so it is never null unless replaced with null.
            get { return _fileTransferList; }
            set { Set(() => FileTransferList, ref _fileTransferList, value); }
        }
        #endregion

        #region 选择节点命令
        /// <summary>
        /// 当前选择的节点改变后，重新设置数据源
        /// </summary>
        private RelayCommand<RoutedPropertyChangedEventArgs<object>> _treeViewItemSelectedCommand;
        /// <summary>
        /// 当前选择的节点改变后，重新设置数据源
        /// </summary>
        public RelayCommand<RoutedPropertyChangedEventArgs<object>> TreeViewItemSelectedCommand
        {
            get
            {
                return _treeViewItemSelectedCommand
                    ?? (_treeViewItemSelectedCommand = new RelayCommand<RoutedPropertyChangedEventArgs<object>>(
                    (p) =>
                    {
                        // NewValue is the newly selected tree item. The cast gives null when the
                        // selection is cleared or the item is not a TreeViewItemBase, and then
                        // nothing changes.
                        var an = p.NewValue as TreeViewItemBase;
                        if (an != null)
                        {
                            // Expanding on select reveals the subfolders in the tree, while
                            // SwitchDataContext updates CurNode and the file list.
                            an.IsExpanded = true;
                            this.SwitchDataContext(an.Node);
                        }
                    }));
            }
        }
        #endregion

        #region 上传命令
        /// <summary>
        /// 上传命令
        /// </summary>
        private RelayCommand _fileManagementUploadCommand;

        /// <summary>
        /// 上传命令
        /// </summary>
        public RelayCommand FileManagementUploadCommand
        {
            get
            {
                return _fileManagementUploadCommand
                    ?? (_fileManagementUploadCommand = new RelayCommand( () =>
                        {
                                        try
                                        {
                                            // InitParam clears CurNode while reloading, so uploads
                                            // are refused until a folder is selected again.
                                            if (CurNode == null)
                                            {
                                                _notifyService.ShowInfo("请指定一个节点！", "通知", null);
                                                return;
                                            }

                                            string destFileDir = CurNode.DirectoryToFlashPath;

                                            OpenFileDialog fileDialog = new OpenFileDialog();
                                            fileDialog.Multiselect = true;
                                            fileDialog.Title = "选择文件";
                                            fileDialog.Filter = "All Files (*.*)|*.*|" + "Text File (.txt)|*.txt";

                                            if (fileDialog.ShowDialog() == DialogResult.OK)
                                            {
                                                // With Multiselect on, SafeFileName holds only the
                                                // first chosen name. This space check therefore runs
                                                // on that one name, and a multiple selection is
                                                // turned away just below.
                                                if (fileDialog.SafeFileName.Contains(" "))
                                                {
                                                    _notifyService.ShowError("文件名字中不能存在空格！", "错误", null);
                                                    return;
                                                }

                                                if (fileDialog.FileNames.Length > 1)
                                                {
                    
                                                    _notifyService.ShowInfo("每次只能上传1个文件，请重新选择！", "通知", null);
                                                    return;
                                                }

                                                var fileTransfer = new FileTransfer()
                                                {
                                                    FileName = fileDialog.SafeFileName,
                                                };
                                                
                                                // FileInfo.Length is the local size in bytes. A file
                                                // that is gone by now throws here, and the outer
                                                // catch logs it.
                                                FileInfo fi = new FileInfo(fileDialog.FileName);
                                                fileTransfer.FileSize = fi.Length;
                                                // 0 marks an upload row; the download command uses
                                                // 1.
                                                fileTransfer.TransferType = 0;


                                                // The row is added through the dispatcher because
                                                // FileTransferList is bound to the view. BeginInvoke
                                                // only queues the action, so the worker below can
                                                // start before the row appears.
                                                Application.Current.Dispatcher.BeginInvoke(new Action(() => {
                                                FileTransferList.Add(fileTransfer);
                                                IsUploadEnabled = false;
                                            }));

                                                // DirectoryToFlashPath ends in a forward slash,
                                                // which Path.Combine accepts as a separator. So
                                                // C:/data/ with a.txt gives C:/data/a.txt, the same
                                                // form GetAllChildNodes builds for
                                                // FileToFlashNodePath and NodeContainsFile compares
                                                // against.
                                                string destPath = Path.Combine(destFileDir, fileDialog.SafeFileName);

                                                TaskInfo.FileName = fileDialog.FileName;

                                                // The local copy keeps the destination chosen for
                                                // this upload for the dictionary passed with
                                                // reloadFileListEvent.
                                                string translateFileName = TaskInfo.DestFileName = destPath;

                                                // The service call blocks, so it runs on its own
                                                // thread while the dialog and checks above stay on
                                                // the UI thread.
                                                Thread t = new Thread(delegate()
                                                {
                                                    try
                                                    {
                                                        IsUploadEnabled = false;
                                                        IsDownloadEnabled = false;
                                                        
                                                        // Start and complete events are raised with null
                                                        // sender and arguments. The complete event is raised
                                                        // from finally, whatever the outcome.
                                                        uploadStartEvent(null, null);

                                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                        {
                                                            // Status 0 is set as the transfer begins. Failure
                                                            // sets 2 here, while success is settled later by
                                                            // InitParam after the listing is reloaded.
                                                            fileTransfer.TransferStatus = 0;
                                                        }));
                                                        var uploadFileResult = _fileSysManagementService.UploadTranslateFile(TaskInfo, IsTempDevice, TempDeviceVM);

                                                        if (uploadFileResult.IsSuccess)
                                                        {
                                                            // This is the single-entry dictionary InitParam
                                                            // reads as lastCondition: the device path maps to
                                                            // the transfer row, which maps to the folder held in
                                                            // CurNode at this moment.
                                                            var lastDic = new Dictionary<string, Dictionary<FileTransfer, Node>>() { { translateFileName, new Dictionary<FileTransfer, Node>() { { fileTransfer, CurNode } } } };
                                                            reloadFileListEvent(lastDic, null);
                                                        }
                                                        else
                                                        {
                                                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                            {
                                                                fileTransfer.TransferStatus = 2;
                                                            }));
                                                            // The service's error text is shown to the user and
                                                            // also written to the log.
                                                            _notifyService.ShowError(uploadFileResult.ErrorDec, "错误", null);
                                                            Lgr.Error(uploadFileResult.ErrorDec);
                                                        }
                                                    }
                                                    catch (Exception ex)
                                                    {

                                                        // Exceptions in the worker mark the row as failed and
                                                        // are shown and logged. The finally block below still
                                                        // raises the complete event and re-enables both buttons.
                                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                        {
                                                            fileTransfer.TransferStatus = 2;
                                                        }));
                                                        _notifyService.ShowError(ex.Message, "错误", null);
                                                        IsUploadEnabled = true;
                                                        Lgr.Error(ex.Message);
                                                    }
                                                    finally
                                                    {                                                        
                                                        uploadCompleteEvent(null, null);

                                                        // Both buttons are turned back on through the
                                                        // dispatcher after every attempt, successful or not.
                                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>

                                                        {
                                                            IsUploadEnabled = true;
                                                            IsDownloadEnabled = true;
                                                        }));
                                                    }

                                                });

                                                t.Start();

                                            }

                                        }
                                        catch (Exception ex)
                                        {
                                            // Catches failures before the worker starts, such as a
                                            // null TaskInfo or a local file that cannot be read.
                                            IsUploadEnabled = true;
                                            Lgr.Error(ex.Message);                                           
                                        }

                                    }
                                ));
            }
        }
        #endregion

        #region 下载命令
        /// <summary>
        /// 下载命令
        /// </summary>
        private RelayCommand _fileManagementDownloadCommand;

        /// <summary>
        /// 下载命令
        /// </summary>
        public RelayCommand FileManagementDownloadCommand
        {
            get
            {
                return _fileManagementDownloadCommand
                    ?? (_fileManagementDownloadCommand = new RelayCommand(() =>
                    {
                        try
                        {
                            // Null when no file is selected, including when the shown folder has
                            // no files.
                            if (SelectedItem == null)
                            {
                                _notifyService.ShowInfo("请选择一个文件！", "通知", null);
                                return;
                            }

                            FolderBrowserDialog folderDialog = new FolderBrowserDialog();

                            if (folderDialog.ShowDialog() == DialogResult.OK)
                            {
                            TaskInfo.FileName = SelectedItem.FileToFlashNodePath;

                            // Device paths use forward slashes, so the last segment is the file
                            // name. C:/data/a.txt gives a.txt, and with the chosen folder D:\out
                            // the destination becomes D:\out\a.txt.
                            var path = TaskInfo.FileName.Split('/');
                            var fileName = path[path.Length - 1];



                            TaskInfo.DestFileName = Path.Combine(folderDialog.SelectedPath, fileName);

                                var fileTransfer = new FileTransfer()
                                {
                                    FileName = SelectedItem.FileName,
                                    FileSize = SelectedItem.FileSize
                                };
                                // 1 marks a download row.
                                fileTransfer.TransferType = 1;

                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                FileTransferList.Add(fileTransfer);
                            }));

                            Thread t = new Thread(delegate()
                                {
                                    try
                                        {
                                            // Here both buttons are disabled through the
                                            // dispatcher before the start event is raised.
                                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                            {
                                                IsUploadEnabled = false;
                                                IsDownloadEnabled = false;
                                            }));


                                            downloadStartEvent(null, null);

                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            fileTransfer.TransferStatus = 0;
                                        }));

                                        var result = _fileSysManagementService.DownloadTranslateFile(TaskInfo, IsTempDevice, TempDeviceVM);

                                        // The loop re-reads result.Progress with no pause and
                                        // leaves only when it equals exactly 100. Only after that
                                        // is IsSuccess checked.
                                        do
                                        {
                                        } while (result.Progress != 100);


                                        if (result.IsSuccess)
                                            {
                                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                            {
                                                // Success sets status 1 on the UI thread, where the
                                                // row is bound.
                                                fileTransfer.TransferStatus = 1;
                                            }));
                                            

                                            _notifyService.ShowSuccess(string.Format("文件{0}下载到本地成功！", SelectedItem.FileName), null, "成功");
                                            }
                                            else
                                            {
                                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                                {
                                                    fileTransfer.TransferStatus = 2;
                                                }));
                                                _notifyService.ShowError(result.ErrorDec, "错误", null);
                                                Lgr.Error(result.ErrorDec);
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            IsDownloadEnabled = true;                                            
                                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                            {
                                                fileTransfer.TransferStatus = 2;
                                            }));
                                            _notifyService.ShowError(ex.Message, "错误", null);
                                            Lgr.Error(ex.Message);
                                        }
                                        finally
                                        {
                                            // Raised from finally whatever the outcome, before
                                            // both buttons are re-enabled on the UI thread.
                                            downloadCompleteEvent(null, null);
                                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                            {
                                                IsUploadEnabled = true;
                                                IsDownloadEnabled = true;
                                            }));
                                        }
                                    });

                                t.Start();
                            }
                        }
                        catch (Exception ex)
                        {
                            // Catches failures before the worker starts, such as a null TaskInfo
                            // when its FileName is assigned.
                            IsDownloadEnabled = true;                                                        
                            Lgr.Error(ex.Message);
                        }

                    }
                                ));
            }
        }
        #endregion
        #region 上传下载功能相关
        /// <summary>
        /// 初始化窗口数据
        /// </summary>
        /// <param name="xmlPath">xml文件路径</param>
        /// <param name="lastCondition">上次上传的文件路径、传输记录及所在节点</param>
        public void InitParam(string xmlPath, Dictionary<string,Dictionary<FileTransfer,Node>> lastCondition = null)
        {
            try
            {
                // Existing collections are cleared rather than replaced, so views bound to them
                // keep the same instances; they are created only on the first call.
                if (FolderTreeNodes != null)
                {
                    FolderTreeNodes.Clear();
                }
                else
                {
                    FolderTreeNodes = new ObservableCollection<TreeViewItemFolder>();
                }

                if(SelectedFolderTreeNodes != null)
                {
                    SelectedFolderTreeNodes.Clear();
                }
                else
                {
                    SelectedFolderTreeNodes = new ObservableCollection<Document>();
                }
                
                // Cleared so that GetSameNode, reached through NodeContainsFile, can tell a match
                // by CurNode becoming non-null.
                CurNode = null;

                // Parsing runs on the calling thread and fills FolderTreeNodes. Errors are logged
                // inside GetNodesList, and the tree keeps whatever roots were added before the
                // error.
                GetNodesList(xmlPath);
                
                // Selection, status and notifications are queued on the UI thread, after the parse
                // above has finished.
                Application.Current.Dispatcher.BeginInvoke(new Action(() => {

                    if (FolderTreeNodes.Count > 0)
                    {
                        // Without lastCondition, the first root is expanded and selected and its
                        // files are shown.
                        if (lastCondition == null) {
                            FolderTreeNodes.FirstOrDefault().IsExpanded = true;
                            FolderTreeNodes.FirstOrDefault().IsSelected = true;
                            SwitchDataContext(FolderTreeNodes.FirstOrDefault().Node);
                        }
                        else
                        {
                            // Only the first entry of lastCondition is used. Its transfer row is
                            // added to FileTransferList, and NodeContainsFile checks whether the
                            // uploaded device path appears in the new listing.
                            FileTransferList.Add(lastCondition.FirstOrDefault().Value.FirstOrDefault().Key);
                            if (NodeContainsFile(lastCondition.FirstOrDefault().Value.FirstOrDefault().Value, lastCondition.FirstOrDefault().Key))
                            {
                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    lastCondition.FirstOrDefault().Value.FirstOrDefault().Key.TransferStatus = 1;
                                }));

                                // The name shown is the text after the last forward slash, so a
                                // key such as C:/data/a.txt shows a.txt.
                                _notifyService.ShowSuccess(string.Format("文件{0}上传到设备成功！", lastCondition.FirstOrDefault().Key.Substring(lastCondition.FirstOrDefault().Key.LastIndexOf('/') + 1)), null, "成功");

                            }
                            else
                            {
                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    lastCondition.FirstOrDefault().Value.FirstOrDefault().Key.TransferStatus = 2;
                                }));

                                _notifyService.ShowError(string.Format("文件{0}上传到设备失败，请确认是否是由于设备不支持中文或设备存储空间不足等问题导致！", lastCondition.FirstOrDefault().Key.Substring(lastCondition.FirstOrDefault().Key.LastIndexOf('/') + 1)), "错误", null);


                            }
                        }

                        // Reached only when at least one root exists. With no roots, the error
                        // below is shown and both flags keep their previous values.
                        IsUploadEnabled = true;
                        IsDownloadEnabled = true;
                    }
                    else
                    {
                                                
                        _notifyService.ShowError("获取设备文件列表失败，请确认账号权限是否足够！", "错误", null);                        
                    }

                }));
                
                
            }
            catch (Exception ex)
            {
                // The full exception is logged, and its message is shown through the dispatcher so
                // the notification is raised on the UI thread.
                Lgr.Error(ex);

                Application.Current.Dispatcher.BeginInvoke(new Action(() => {

                    _notifyService.ShowError(ex.Message, "错误", null);

                }));
            }

        }

        /// <summary>
        /// 重新初始化数据后，重新设置选中节点为刚才的各种重命名文件或上传下载文件的文件夹
        /// </summary>
        /// <param name="parFolders">文件夹集合</param>
        /// <param name="lastNode">要查询的节点</param>
        private void GetSameNode(ObservableCollection<TreeViewItemBase> parFolders, Node lastNode)
        {
            // Depth-first search that matches folders by DirectoryToFlashPath. Once CurNode is
            // set, later siblings' subtrees are not searched. Each parent whose subtree leaves
            // CurNode non-null is expanded, which opens the path down to the match.
            foreach (TreeViewItemBase folder in parFolders)
            {
                if (folder.Node.DirectoryToFlashPath == lastNode.DirectoryToFlashPath)
                {
                    CurNode = folder.Node;
                    folder.IsExpanded = true;
                    folder.IsSelected = true;
                }
                else
                {
                    if (folder.Children.Count > 0 && CurNode == null)
                    {
                        GetSameNode(folder.Children, lastNode);
                        if (CurNode != null) //找到了
                        {
                            folder.IsExpanded = true;
                        }
                    }                    
                }
            }
        }

        /// <summary>
        /// 重新初始化数据后，判断文件是否存在于指定节点中
        /// </summary>
        /// <param name="lastNode">文件所在的节点</param>
        /// <param name="fileName">文件在设备上的完整路径</param>
        /// <returns>文件是否存在</returns>
        private bool NodeContainsFile(Node lastNode, string fileName)
        {
            #region 一层循环模式
            // Each root is checked in turn. The root's own files are compared by full device path
            // first, then its subtree is searched for lastNode's folder and that folder's files
            // are compared.
            foreach (var folder in FolderTreeNodes)
            {
                foreach (var file in folder.Node.ChildFiles)
                {
                    if (file.FileToFlashNodePath == fileName)
                    {
                        // A match among a root's own files selects that root and shows its files.
                        CurNode = folder.Node;
                        SwitchDataContext(CurNode);

                        folder.IsExpanded = true;
                        folder.IsSelected = true;

                        return true;
                    }                                       
                }

                //不匹配，查找子集
                GetSameNode(folder.Children, lastNode);
                // CurNode was cleared by InitParam, so a non-null value here means GetSameNode
                // found lastNode's path in this root; the search then stops there.
                if(CurNode != null)//找到节点，判断是否有文件存在
                {
                    folder.IsExpanded = true;
                    SwitchDataContext(CurNode);
                    foreach (var file in CurNode.ChildFiles)
                    {
                        if (file.FileToFlashNodePath == fileName)                        
                        {
                            return true;
                        }
                    }
                    break;
                }
                
            }

            //说明文件不存在，显示根目录的文件
            FolderTreeNodes.FirstOrDefault().IsExpanded = true;
            // Reached when no file matched. The first root is selected and shown, and false is
            // returned. The caller only gets here with at least one root, so FirstOrDefault
            // returns an item.
            FolderTreeNodes.FirstOrDefault().IsSelected = true;
            SwitchDataContext(FolderTreeNodes.FirstOrDefault().Node);

            return false;
            #endregion
        }

        /// <summary>
        /// 获取节点集合
        /// </summary>
        public void GetNodesList(string xmlPath)
        {
            try
            {
                // Expects a root element whose flash children are drives. Each drive holds nested
                // directory and file elements with name and modifytime attributes, and files also
                // have a size attribute.
                XmlDocument propDoc = new XmlDocument();
                propDoc.Load(xmlPath);

                XmlNode root = propDoc.DocumentElement;

                int startNum = 1;

                if (root.HasChildNodes)
                {
                    foreach (XmlNode child in root.ChildNodes)
                    {
                        if (child.Name == "flash")
                        {
                            // A flash element named C gives the path C:/, which prefixes every
                            // path beneath it.
                            string driverName = child.Attributes["name"].Value + ":/";

                            // The root receives startNum as its id, 0 in the parent-id position
                            // and an empty modify time.
                            var parentNode = new Node(child.Attributes["name"].Value, startNum, 0, String.Empty, driverName);

                            // GetAllChildNodes returns the counter after this drive's subtree, and
                            // the increment moves past it. Starting at 1, a drive holding two
                            // files returns 3, and the next drive starts at 4.
                            startNum = GetAllChildNodes(child, parentNode, startNum);
                            
                            startNum++;

                            FolderTreeNodes.Add(new TreeViewItemFolder(parentNode));//根目录
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // A missing name or modifytime attribute, or a size that Int64.Parse rejects, ends
                // the whole parse here. The drive being read is not added, but drives added before
                // it stay in the tree.
                Lgr.Error(@"读取文件列表时发生异常：" + ex.Message);
            }
        }

        /// <summary>
        /// 读取节点集合
        /// </summary>
        /// <param name="rootElement">根节点</param>
        /// <param name="parentNode">父节点</param>
        /// <param name="num">传入的计数</param>
        /// <returns>计数</returns>
        private int GetAllChildNodes(XmlNode rootElement, Node parentNode,int num)
        {
            // Running counter. The value passed in is used as-is for the first child, then it
            // advances by one after each file and after each directory's whole subtree.
            int nodeNum = num;

            if (rootElement.HasChildNodes)
            {
                foreach (XmlNode subChild in rootElement.ChildNodes)
                {
                    if (subChild.Name == "directory")
                    {                        
                        // A subfolder's path is the parent's path plus the directory name and a
                        // slash, so C:/ and data give C:/data/.
                        string driverName = parentNode.DirectoryToFlashPath + subChild.Attributes["name"].Value + "/";

                        var node = new Node(subChild.Attributes["name"].Value, nodeNum, parentNode.NodeId, subChild.Attributes["modifytime"].Value, driverName);

                        // The directory's children are read before it is attached to its parent,
                        // and the counter continues from wherever the subtree stopped.
                        nodeNum = GetAllChildNodes(subChild, node, nodeNum);

                        parentNode.ChildNodes.Add(node);

                        nodeNum++;
                    }

                    if (subChild.Name == "file")
                    {
                        var document = new Document();

                        document.NodeId = nodeNum;
                        document.ParentId = parentNode.NodeId;
                        // The full device path is the folder path plus the name, for example
                        // C:/data/a.txt. Upload results are matched against this value.
                        document.FileToFlashNodePath = parentNode.DirectoryToFlashPath + subChild.Attributes["name"].Value;
                        document.FileName = subChild.Attributes["name"].Value;
                        document.ModifyTime = subChild.Attributes["modifytime"].Value;
                        // Parsed as Int64, so sizes above Int32.MaxValue are read as well.
                        document.FileSize = Int64.Parse(subChild.Attributes["size"].Value);

                        parentNode.ChildFiles.Add(document);
                        nodeNum++;
                    }

                }
            }

            // The caller continues numbering from this value.
            return nodeNum;
        }

        /// <summary>
        /// 在treeview中显示当前节点下文件和文件夹
        /// </summary>
        /// <param name="node">当前选择的文件夹</param>
        private void SwitchDataContext(Node node)
        {         
            // A null node empties the file list and disables both buttons, leaving CurNode
            // unchanged.
            if (node == null)
            {
                SelectedFolderTreeNodes.Clear();
                IsUploadEnabled = false;
                IsDownloadEnabled = false;
            }
            else
            {
                // CurNode follows the node being shown, so the upload command targets this folder.
                if (CurNode != node)
                    CurNode = node;

                // The list is cleared now but refilled later on the UI thread. Between the two it
                // is empty, and SelectedItem still holds the previous file until the refill runs.
                SelectedFolderTreeNodes.Clear();

                Application.Current.Dispatcher.BeginInvoke(new Action(() => {

                    foreach (var file in node.ChildFiles)
                    {
                        SelectedFolderTreeNodes.Add(file);
                    }

                    // The first file becomes the download source, or null when the folder has no
                    // files, in which case the download command shows its prompt.
                    SelectedItem = SelectedFolderTreeNodes.FirstOrDefault();

                }));
            }

        }
        #endregion
    }
}
