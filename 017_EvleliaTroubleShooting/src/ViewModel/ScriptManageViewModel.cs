/*
 * Backs the script management screen with commands bound from the view that create and delete
 * script groups and script folders on disk, then mirror each change in the node tree held by
 * ScriptTreeModel. Deleting and binding first probe the resource service through IsConflic, which
 * briefly registers the script as a resource and releases it again, so file work only starts when
 * that registration succeeds. The preview, cloud chart and tips commands build their views and
 * either hand them to the notify service or show them directly. Each change to SearchText expands
 * the whole tree and then filters its first-level nodes. Failures are logged through log4net and
 * shown as error dialogs rather than rethrown to the caller.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using log4net;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Evlelia.TroubleShooting.Model;
using Evlelia.TroubleShooting.Util;
using Evlelia.TroubleShooting.View;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.TroubleShooting.Service.Interface;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.Model.Res;
using Evlelia.Common.Utils;
using Evlelia.Common.Modules.DeviceManage.View;
using Evlelia.Common.Modules.DeviceManage.ViewModel;
using Evlelia.Common.Utils.MouseManager;
using Evlelia.TroubleShooting.Model.GatherScriptNode;
using Evlelia.TroubleShooting.Model.GatherScript;
using System.Windows.Forms;
using Evlelia.Common.Utils.ListTree;
using TreeNode = Evlelia.Common.Utils.ListTree.TreeNode;


namespace Evlelia.TroubleShooting.ViewModel
{
    /// <summary>
    /// Gets its four services through the constructor. Tree state is kept per instance, except the
    /// user record service, which is static.
    /// </summary>
    public class ScriptManageViewModel : ViewModelBase
    {
        #region 成员变量
        private readonly INotifyService _notifyService;
        /// <summary>
        /// Static, so constructing another instance replaces this reference for every existing
        /// instance.
        /// </summary>
        private static IUserRecordService _userRecordService;
        private IResService _resService;
        private readonly IScriptManagerService _scriptManagerService;

        /// <summary>
        /// Holds the tips window while it is open so TipsCommand can reuse it. The TipsView message
        /// registered in the constructor resets it to null.
        /// </summary>
        private TipsView tipsV = null;
        #endregion
        #region 构造函数
        public ScriptManageViewModel(
            INotifyService notifyService,
            IUserRecordService userRecordService,
            IScriptManagerService scriptManagerService,
            IResService iResService)
        {
            _notifyService = notifyService;
            _userRecordService = userRecordService;
            _scriptManagerService = scriptManagerService;
            _resService = iResService;
            // After construction ScriptTreeModel is always a ScriptNodeProvider. SearchText casts
            // it back to that type to reach LevelOneNodes, so assigning a different ITreeModel
            // would make that cast throw.
            ScriptTreeModel = new ScriptNodeProvider();
            //产品介绍，注销后关闭
            Messenger.Default.Register<TipsView>(this, m =>
            {
                // Only the TipsView instance this view model opened clears tipsV. A message
                // carrying any other tips window leaves the field untouched, so TipsCommand keeps
                // reusing its own window.
                if (m == tipsV)
                {
                    tipsV = null;
                }
            });
        }
        #endregion
        #region 静态变量
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(ScriptManageViewModel));

        #endregion

        #region 成员属性

        private ObservableCollection<GatherScriptNodeBase> _parentNodesToRoot = new ObservableCollection<GatherScriptNodeBase>();

        private ITreeModel _scriptTreeModel;
        private string _searchText = string.Empty;

        /// <summary>
        /// 脚本树的视图Model
        /// </summary>
        public ITreeModel ScriptTreeModel
        {
            get { return _scriptTreeModel; }
            // MVVM Light's Set compares against the current value and raises the change
            // notification only when the value differs.
            set { Set("ScriptTreeModel", ref _scriptTreeModel, value); }
        }

        /// <summary>
        /// 用来展示选中项的路径
        /// </summary>
        public ObservableCollection<GatherScriptNodeBase> ParentNodesToRoot
        {
            get
            {
                return _parentNodesToRoot;
            }
            set
            {
                Set("ParentNodesToRoot", ref _parentNodesToRoot, value);
            }
        }

        /// <summary>
        /// 搜索的时候用的
        /// </summary>
        public string SearchText
        {
            get { return _searchText; }
            set
            {
                // Returning on an unchanged value avoids expanding and filtering the whole tree
                // again for a no-op assignment.
                if (_searchText == value)
                {
                    return;
                }
                _searchText = value;
                RaisePropertyChanged(() => SearchText);

                // The whole tree is expanded before filtering so that matches deep inside
                // collapsed groups become reachable. Because of this, every group stays expanded
                // after a search, even once the text is cleared.
                ExpandAllCommand.Execute(null);
                // Null or empty text restores visibility on every first-level node. Any other text
                // is trimmed before it is passed down, so typing ' cpu ' filters with 'cpu'.
                // Whitespace-only text is not empty at this check, so SetIsVisible receives it as
                // an empty string after trimming.
                if (string.IsNullOrEmpty(_searchText))
                {
                    foreach (var item in ((ScriptNodeProvider)ScriptTreeModel).LevelOneNodes)
                    {
                        item.SetVisible();
                    }
                }
                else
                {
                    foreach (var item in ((ScriptNodeProvider)ScriptTreeModel).LevelOneNodes)
                    {
                        item.SetIsVisible(_searchText.Trim());
                    }
                }
            }
        }

        /// <summary>
        /// 选中脚本节点
        /// </summary>
        private ObservableObject _selectedTreeListItem;

        public ObservableObject SelectedTreeListItem
        {
            get { return _selectedTreeListItem; }
            set
            {
                // Assigning the item that is already selected raises no notification.
                if (_selectedTreeListItem == value) return;
                _selectedTreeListItem = value;
                RaisePropertyChanged(() => SelectedTreeListItem);
            }
        }

        #endregion

        #region 成员命令
        /// <summary>
        /// 预览脚本
        /// </summary>
        private RelayCommand<ObservableObject> _prevScriptCommand;
        public RelayCommand<ObservableObject> PrevScriptCommand
        {
            get
            {
                // Dispatches on the runtime type of the tree item. A frozen script previews one
                // file per device type and version, and a custom script previews its single
                // gather.txt. Any other item, including null, does nothing.
                return _prevScriptCommand ?? (_prevScriptCommand = new RelayCommand<ObservableObject>(
                    p =>
                    {
                        GatherScriptFrozen frozen = p as GatherScriptFrozen;
                        if (frozen != null)
                        {
                            PrevScriptFrozen(frozen);
                            return;
                        }

                        GatherScriptCustom custom = p as GatherScriptCustom;
                        if (custom != null)
                        {
                            PrevScriptCustom(custom);
                            return;
                        }

                    }
                    ));
            }
        }
        
        /// <summary>
        /// 绿色云图
        /// </summary>
        private RelayCommand<ObservableObject> _checkCloudMapCommand;
        public RelayCommand<ObservableObject> CheckCloudMapCommand
        {
            get
            {
                // Only frozen scripts get a cloud chart; custom scripts and null items are
                // ignored.
                return _checkCloudMapCommand ?? (_checkCloudMapCommand = new RelayCommand<ObservableObject>(
                    p => 
                    { 
                        GatherScriptFrozen frozen = p as GatherScriptFrozen;
                        if (frozen != null)
                        {
                            CheckCloudMap(frozen);
                        }
                    }
                    ));
            }
        }

        /// <summary>
        /// 绑定自定义脚本
        /// </summary>
        private RelayCommand<ObservableObject> _bindUnbindScriptCommand;
        public RelayCommand<ObservableObject> BindUnbindScriptCommand
        {
            get
            {
                return _bindUnbindScriptCommand ?? (_bindUnbindScriptCommand = new RelayCommand<ObservableObject>(
                    p =>
                    {
                        GatherScriptCustom selectScript = p as GatherScriptCustom;
                        if (selectScript != null)
                        {
                            // IsConflic returns a single entry. Key false means the probe
                            // succeeded, so binding or unbinding goes ahead. Key true carries the
                            // resource service's error text, which is shown instead.
                            Dictionary<bool,string> isConflic = IsConflic(selectScript);
                            if (isConflic.ContainsKey(false))
                            {
                                BindUnbindCustomScript(selectScript);
                            }
                            else
                            {
                                _notifyService.ShowError(isConflic[true], "错误");
                            }
                        }
                        return;
                    }
                    ));
            }
        }

        /// <summary>
        /// 软按钮，没有啥作用、是因为没有这个按钮控件进行数据绑定会有warnning
        /// </summary>
        private RelayCommand<SelectionChangedEventArgs> _treeListSelectionChangedCommand;
        /// <summary>
        /// 绑定时不使用下面的命令、使用TreeListItem的ItemExpandingCommand命令、
        /// 因为下面的命令先于MouseClickCommand执行、会导致节点总是展开的(上面的命令不影响)
        /// 绑定时总是先执行下面的命令、然后执行MouseClickCommand命令、导致展开和折叠的效果
        /// </summary>
        public RelayCommand<SelectionChangedEventArgs> TreeListSelectionChangedCommand
        {
            get
            {
                return _treeListSelectionChangedCommand ?? (_treeListSelectionChangedCommand = new RelayCommand<SelectionChangedEventArgs>(
                    p =>
                    {
                        return;
                    }
                    ));
            }
        }


        /// <summary>
        /// 展开和折叠节点的方法
        /// </summary>
        private RelayCommand<MouseButtonEventArgs> _treeListClickedCommand;
        public RelayCommand<MouseButtonEventArgs> TreeListClickedCommand
        {
            get
            {
                return _treeListClickedCommand ?? (_treeListClickedCommand = new RelayCommand<MouseButtonEventArgs>(
                    p =>
                    {
                        //获取鼠标所在位置的父TreeListItem控件、如果为空、说明鼠标没有指在这个控件上
                        var treeListItem = TreeHelper.GetParent<TreeListItem>(p.OriginalSource as DependencyObject);
                        if (treeListItem != null)
                        {
                            // Toggling IsExpanded on the node under the pointer is what makes one
                            // click expand a collapsed item and collapse an expanded one. Clicks
                            // that land outside a TreeListItem change nothing.
                            treeListItem.Node.IsExpanded = !treeListItem.Node.IsExpanded;
                        }

                        // Leaving Handled false lets the mouse event keep routing, so other
                        // handlers on the item still receive the click.
                        p.Handled = false;
                    }
                    ));
            }
        }
        /// <summary>
        /// 新增分组
        /// </summary>
        private RelayCommand<TreeNode> _addGroupCommand;
        public RelayCommand<TreeNode> AddGroupCommand
        {
            get
            {
                return _addGroupCommand ?? (_addGroupCommand = new RelayCommand<TreeNode>(
                    node =>
                    {
                        // The context menu passes the clicked tree node. Its Tag must hold the
                        // group model, otherwise the command returns without doing anything.
                        GatherScriptNodeBase parentNode = node.Tag as GatherScriptNodeBase;
                        if (parentNode == null)
                        {
                            return;
                        }
                        try
                        {
                            var addgroup = new AddScriptNodeView();
                            var viewModel = addgroup.DataContext as AddScriptNodeViewModel;
                            viewModel.InitParam(addgroup, "输入脚本节点名称");


                            // A true result from ShowPopupEx is taken as confirmation, and only
                            // then is OutName read as the new group name.
                            if (_notifyService.ShowPopupEx(addgroup))
                            {
                                string groupName = viewModel.OutName;


                                // The parent folder must exist on disk and the new child folder
                                // must not. For example, parent 'Scripts\Custom' with name 'net'
                                // creates 'Scripts\Custom\net', adds a GatherScriptNodeCustom with
                                // that path under the parent, and expands the clicked node so the
                                // new group shows.
                                if (Directory.Exists(parentNode.NodePath))
                                {
                                    if (!Directory.Exists(parentNode.NodePath + "\\" + groupName))
                                    {
                                        // The disk is changed first and the tree second, so the
                                        // tree only gains a group whose folder was actually
                                        // created.
                                        Directory.CreateDirectory(parentNode.NodePath + "\\" + groupName);
                                        GatherScriptNodeCustom customNode = new GatherScriptNodeCustom(groupName, parentNode, parentNode.NodePath + "\\" + groupName);
                                        parentNode.AddNode(customNode);
                                        node.IsExpanded = true;
                                    }
                                    else
                                    {
                                        Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaTroubleShootingErrorCode.ADD_NODE_IS_EXISTS));
                                        _notifyService.ShowError(LocalMessageManager.Instance.GetMessage(EvleliaTroubleShootingErrorCode.ADD_NODE_IS_EXISTS), "错误");

                                    }
                                }
                                else
                                {
                                    Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaTroubleShootingErrorCode.SELECT_NODE_NOT_EXISTS));
                                    _notifyService.ShowError(LocalMessageManager.Instance.GetMessage(EvleliaTroubleShootingErrorCode.SELECT_NODE_NOT_EXISTS), "错误");
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            Lgr.Error(e.ToString());
                            _notifyService.ShowError(LocalMessageManager.Instance.GetMessage(EvleliaTroubleShootingErrorCode.ADD_NODE_FAILED), "错误");
                        }
                    }
                           ));
            }
        }
        /// <summary>
        /// 新增脚本
        /// </summary>
        private RelayCommand<TreeNode> _addScriptCommand;
        public RelayCommand<TreeNode> AddScriptCommand
        {
            get
            {
                return _addScriptCommand ?? (_addScriptCommand = new RelayCommand<TreeNode>(
                    node =>
                    {
                        GatherScriptNodeBase parentNode = node.Tag as GatherScriptNodeBase;
                        if (parentNode == null)
                        {
                            return;
                        }

                        try
                        {
                            // The chosen folder is imported as one script. Its last path segment
                            // becomes the script name, and its files are copied into a folder of
                            // that name under the parent group.
                            FolderBrowserDialog folderDialog = new FolderBrowserDialog();
                            DialogResult result = folderDialog.ShowDialog();
                            if (result == System.Windows.Forms.DialogResult.OK)
                            {
                                string selectedPath = folderDialog.SelectedPath.Trim();
                                // Splits on backslashes and takes the last segment, so
                                // 'D:\work\cpuCheck' gives 'cpuCheck'.
                                string selectedGroup = selectedPath.Split('\\').Last();

                                bool isExist = false;
                                // The name clash check runs against the tree, not the disk. Child
                                // groups and child scripts are both compared with string.Equals,
                                // which is ordinal and case-sensitive, so 'Net' and 'net' count as
                                // different names.
                                foreach (ObservableObject unknown in parentNode.ChildrenReadonly)
                                {
                                    GatherScriptNodeBase childrenNodeBase = unknown as GatherScriptNodeBase;
                                    if (childrenNodeBase != null)
                                    {
                                        if (childrenNodeBase.NodeName.Equals(selectedGroup))
                                        {
                                            isExist = true;
                                            break;
                                        }
                                        continue;
                                    }
                                    GatherScriptBase childrenScriptBase = unknown as GatherScriptBase;
                                    if (childrenScriptBase.ScriptName.Equals(selectedGroup))
                                    {
                                        isExist = true;
                                        break;
                                    }
                                }
                                // A clash in the tree stops the import with an error. The disk is
                                // only examined when no tree child has the same name.
                                if (!isExist)
                                {

                                    string parentPath = parentNode.NodePath;
                                    DirectoryInfo parentDirInfo = new DirectoryInfo(parentPath);
                                    if (parentDirInfo.Exists)
                                    {
                                        // A folder with the chosen name can exist on disk without
                                        // any tree entry. isExistDir records that case so the
                                        // folder's stale files can be cleared before the copy.
                                        DirectoryInfo[] parentDirInfos = parentDirInfo.GetDirectories();
                                        bool isExistDir = false;
                                        foreach (DirectoryInfo dirInfo in parentDirInfos)
                                        {
                                            string parentDirName = dirInfo.Name;
                                            if (parentDirName.Equals(selectedGroup))
                                            {
                                                isExistDir = true;
                                                break;
                                            }
                                        }

                                        DirectoryInfo selectedDirInfo = new DirectoryInfo(selectedPath);
                                        // Validation runs before anything is written. A source
                                        // folder with exactly four files is checked by
                                        // checkGatherScriptsGroup_notAnalysis, and any other file
                                        // count by checkGatherScriptsGroup. A EvleliaException from
                                        // either check aborts the import, and the first catch
                                        // shows its message.
                                        if (selectedDirInfo.GetFiles().Length == 4)
                                        {
                                            _scriptManagerService.checkGatherScriptsGroup_notAnalysis(selectedPath);
                                        }
                                        else
                                        {
                                            _scriptManagerService.checkGatherScriptsGroup(selectedPath);
                                        }

                                        string newFolderPath = parentPath + "\\" + selectedGroup;
                                        // When the target folder already exists, only its
                                        // top-level files are deleted and its subfolders stay.
                                        // Otherwise the folder is created.
                                        if (isExistDir)
                                        {
                                            DirectoryInfo newFolderInfo = new DirectoryInfo(newFolderPath);
                                            foreach (FileInfo file in newFolderInfo.GetFiles())
                                            {
                                                File.Delete(file.FullName);
                                            }
                                        }
                                        else
                                        {
                                            Directory.CreateDirectory(newFolderPath);
                                        }

                                        // Copies only the top-level files and overwrites files of
                                        // the same name. Subfolders of the selected folder are not
                                        // imported.
                                        FileInfo[] scriptInfos = selectedDirInfo.GetFiles();
                                        foreach (FileInfo fileInfo in scriptInfos)
                                        {
                                            File.Copy(fileInfo.FullName, newFolderPath + "\\" + fileInfo.Name, true);
                                        }

                                        // The same four-file rule sets the initial binding state.
                                        // Four files give an unbound script; any other count, such
                                        // as five, gives IsBoundToAnalyzeScript true. The source
                                        // folder is not modified in between, so this count matches
                                        // the one used for validation.
                                        if (selectedDirInfo.GetFiles().Length == 4)
                                        {
                                            GatherScriptCustom newScriptFolder = new GatherScriptCustom(selectedGroup, newFolderPath, "暂时没绑定分析脚本", parentNode);
                                            newScriptFolder.IsBoundToAnalyzeScript = false;
                                            parentNode.AddScript(newScriptFolder);
                                        }
                                        else
                                        {
                                            GatherScriptCustom newScriptFolder = new GatherScriptCustom(selectedGroup, newFolderPath, "已绑定分析脚本", parentNode);
                                            newScriptFolder.IsBoundToAnalyzeScript = true;
                                            parentNode.AddScript(newScriptFolder);
                                        }
                                        // Expands the clicked group so the newly added script is
                                        // visible right away.
                                        node.IsExpanded = true;
                                    }
                                    else
                                    {
                                        Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaTroubleShootingErrorCode.SELECT_SCRIPTS_FOLRD_NOTEXISTS));
                                        _notifyService.ShowError(LocalMessageManager.Instance.GetMessage(EvleliaTroubleShootingErrorCode.SELECT_SCRIPTS_FOLRD_NOTEXISTS), "错误");
                                    }

                                }
                                else
                                {
                                    Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaTroubleShootingErrorCode.GATHERSCRIPTS_ISEXISTS));
                                    _notifyService.ShowError(LocalMessageManager.Instance.GetMessage(EvleliaTroubleShootingErrorCode.GATHERSCRIPTS_ISEXISTS), "错误");
                                }
                            }
                        }
                        catch (EvleliaException e)
                        {
                            Lgr.Error(e.Message);
                            _notifyService.ShowError(e.Message, "错误");
                            return;
                        }
                        catch (Exception e)
                        {
                            Lgr.Error(e.ToString());
                            _notifyService.ShowError(LocalMessageManager.Instance.GetMessage(EvleliaTroubleShootingErrorCode.ADD_GATHERSCRIPTS_FAILED), "错误");
                        }
                    }
                           ));
            }
        }
        /// <summary>
        /// 删除分组
        /// </summary>
        private RelayCommand<GatherScriptNodeCustom> _deleteGroupCommand;
        public RelayCommand<GatherScriptNodeCustom> DeleteGroupCommand
        {
            get
            {
                // Runs in this order: confirm with the user, check that no script anywhere below
                // the group is held as a resource, remove the folder tree from disk, then detach
                // the node from its parent in the tree.
                return _deleteGroupCommand ?? (_deleteGroupCommand = new RelayCommand<GatherScriptNodeCustom>(
                    p =>
                    {
                        try
                        {
                            if (_notifyService.ShowConfirm("是否删除分组？", "请确认"))
                            {
                                Dictionary<bool,string> deleteNode = IsDeleteNode(p);
                                // IsDeleteNode returns an empty dictionary when nothing blocks the
                                // delete. Otherwise it returns one entry under key false holding
                                // the first conflict message.
                                if (deleteNode.Count == 0)
                                {
                                    string groupPath = p.NodePath;
                                    // deleteForld reports disk failures through
                                    // EvleliaExceptionThrowHelper. If it fails, the node-removal
                                    // line below is not reached and the group stays in the tree.
                                    deleteForld(groupPath);
                                    GatherScriptNodeBase parentNode = p.ParentNode;
                                    parentNode.deleteNode(p);
                                }
                                else
                                {
                                    _notifyService.ShowError(deleteNode[false], "错误");
                                }
                            }
                        }
                        catch (EvleliaException e)
                        {
                            _notifyService.ShowError(e.Message, "错误");
                            return;
                        }
                    }
                           ));
            }
        }

        /// <summary>
        /// Walks the group depth first. Each direct script is probed with IsConflic, then each
        /// child group is checked recursively, and the walk stops at the first script whose probe
        /// fails. The keys are inverted compared with IsConflic: here key false means the delete is
        /// blocked and carries the message, and an empty result means every script is free. For
        /// example, a busy script in the second subgroup yields {false: message}, which is passed
        /// up unchanged.
        /// </summary>
        private Dictionary<bool, string> IsDeleteNode(GatherScriptNodeBase nodeCustom)
        {
            ReadOnlyObservableCollection<GatherScriptBase> childScripts = nodeCustom.ChildScriptsReadonly;
            ReadOnlyObservableCollection<GatherScriptNodeBase> childNodes = nodeCustom.ChildNodesReadonly;
            Dictionary<bool, string> dictIsDelete = new Dictionary<bool, string>();

            foreach (GatherScriptBase script in childScripts)
            {
                Dictionary<bool, string> isConflic = IsConflic(script);
                if (isConflic.ContainsKey(true))
                {
                    dictIsDelete.Add(false, isConflic[true]);
                    return dictIsDelete;
                }
            }

            foreach (GatherScriptNodeBase node in childNodes)
            {
                Dictionary<bool, string> isDelte = IsDeleteNode(node);
                if (isDelte.ContainsKey(false))
                {
                    dictIsDelete.Add(false, isDelte[false]);
                    return dictIsDelete;
                }
            }

            return dictIsDelete;
        }

        /// <summary>
        /// Probes whether a script is free. It registers the script with the resource service under
        /// a fresh owner object and, if that succeeds, releases it at once through the same object.
        /// It returns a single entry: key false with an empty string when the registration
        /// succeeds, or key true with the service's error text when it is refused.
        /// </summary>
        private Dictionary<bool, string> IsConflic(GatherScriptBase script)
        {
            // A new object on every call acts as a unique handle, so DeleteRes receives the same
            // handle that TryAddRes registered.
            object resFlag = new object();
            ResScript resScript = new ResScript(script, resFlag, ResUsageType.TroubleShooting, LocalMessageManager.Instance.GetMessage("ScriptManager_delete_scripts"));
            string err = "";
            Dictionary<bool, string> deleteScript = new Dictionary<bool, string>();
            if (_resService.TryAddRes(resScript, out err))
            {
                deleteScript.Add(false, "");
                _resService.DeleteRes(resFlag);
            }
            else
            {
                deleteScript.Add(true, err);
            }
            return deleteScript;
        }


        /// <summary>
        /// Removes a folder tree bottom-up. Files are deleted, subfolders are handled by recursion,
        /// and Directory.Delete comes last because it requires an empty folder. On any failure it
        /// logs the exception and passes the failing folder path to
        /// EvleliaExceptionThrowHelper.Throw. A failure in a nested folder therefore passes through
        /// each enclosing call's catch as well.
        /// </summary>
        private void deleteForld(string dir)
        {
            try
            {
                foreach (string fileName in Directory.GetFileSystemEntries(dir))
                {
                    // GetFileSystemEntries returns both files and folders. Any entry that is not
                    // an existing file is treated as a folder and recursed into.
                    if (File.Exists(fileName))
                    {
                        File.Delete(fileName);
                        continue;
                    }
                    deleteForld(fileName);
                }
                Directory.Delete(dir);
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw(EvleliaTroubleShootingErrorCode.FORLD_DELETE_FAILED, dir);
            }


        }
        /// <summary>
        /// 删除脚本
        /// </summary>
        private RelayCommand<GatherScriptCustom> _deleteScriptCommand;
        public RelayCommand<GatherScriptCustom> DeleteScriptCommand
        {
            get
            {
                // Goes ahead only after confirmation and a successful IsConflic probe. It then
                // deletes five known file names from the script folder, removes the folder, and
                // finally removes the script from the tree.
                return _deleteScriptCommand ?? (_deleteScriptCommand = new RelayCommand<GatherScriptCustom>(
                    p =>
                    {
                        try
                        {
                            if (_notifyService.ShowConfirm("是否删除脚本？", "请确认"))
                            {
                                Dictionary<bool, string> isConflic = IsConflic(p);
                                if (isConflic.ContainsKey(false))
                                {
                                    // The companion paths are built by replacing 'gather.txt' in
                                    // the full path, so '...\cpu\gather.txt' becomes
                                    // '...\cpu\analysis.py'.
                                    string gatherTxtPath = p.ScriptDir + "\\gather.txt";
                                    string preConditionTxt = gatherTxtPath.Replace("gather.txt", "preCondition.txt");
                                    string preConditionPy = gatherTxtPath.Replace("gather.txt", "preCondition.py");
                                    string checkCpuMemory = gatherTxtPath.Replace("gather.txt", "checkCpuMemory.py");
                                    string analysisPy = gatherTxtPath.Replace("gather.txt", "analysis.py");

                                    if (File.Exists(gatherTxtPath))
                                    {
                                        File.Delete(gatherTxtPath);
                                    }

                                    if (File.Exists(preConditionTxt))
                                    {
                                        File.Delete(preConditionTxt);
                                    }

                                    if (File.Exists(preConditionPy))
                                    {
                                        File.Delete(preConditionPy);
                                    }

                                    if (File.Exists(checkCpuMemory))
                                    {
                                        File.Delete(checkCpuMemory);
                                    }

                                    if (File.Exists(analysisPy))
                                    {
                                        File.Delete(analysisPy);
                                    }

                                    // Directory.Delete without the recursive flag needs the folder
                                    // to be empty after the five deletions. If any other file or
                                    // subfolder remains, it throws; the catch shows a localized
                                    // error and the tree entry is kept.
                                    if (Directory.Exists(p.ScriptDir))
                                    {
                                        Directory.Delete(p.ScriptDir);
                                    }
                                    // The node leaves the tree only after every disk deletion has
                                    // succeeded.
                                    GatherScriptNodeBase parentNode = p.ParentNode;
                                    parentNode.deleteScript(p);
                                }
                                else
                                {
                                    _notifyService.ShowError(isConflic[true], "错误");
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            Lgr.Error(e.ToString());
                            _notifyService.ShowError(LocalMessageManager.Instance.GetMessage(EvleliaTroubleShootingErrorCode.DELETE_GATHERSCRIPTS_ERROR), "错误");
                        }
                    }
                           ));
            }
        }

        /// <summary>
        /// 向下展开所有项
        /// </summary>
        private RelayCommand _expandAllCommand;
        public RelayCommand ExpandAllCommand
        {
            get
            {
                // A null RootNode is tolerated. SearchText also runs this command before it
                // filters the tree.
                return _expandAllCommand ?? (_expandAllCommand = new RelayCommand(
                    () =>
                    {
                        if (ScriptTreeModel.RootNode != null)
                        {
                            ScriptTreeModel.RootNode.ExpandChildren();
                        }
                    }
                       ));
            }
        }

        /// <summary>
        /// 向上折叠所有项
        /// </summary>
        private RelayCommand _collapseAllCommand;
        public RelayCommand CollapseAllCommand
        {
            get
            {
                return _collapseAllCommand ?? (_collapseAllCommand = new RelayCommand(
                    () =>
                    {
                        if (ScriptTreeModel.RootNode != null)
                        {
                            ScriptTreeModel.RootNode.CollopseChildren();
                        }
                    }
                       ));
            }
        }

        /// <summary>
        /// 小技巧
        /// </summary>
        private RelayCommand _tipsCommand;
        public RelayCommand TipsCommand
        {
            get
            {
                // Keeps at most one non-modal tips window per view model. The first call builds
                // TipsView with its view model and shows it. While tipsV is set, later calls
                // restore the window from a minimized state and bring it to the front. The
                // Messenger registration in the constructor clears tipsV, so the next call after
                // that builds a fresh window.
                return _tipsCommand ?? (_tipsCommand = new RelayCommand(
                    () =>
                    {
                        if (tipsV == null)
                        {
                            tipsV = new TipsView();
                            TipsViewModel tipsVM = new TipsViewModel("脚本管理小技巧");
                            // SetTipsList supplies title-to-content pairs. The other two arguments
                            // are passed through as given.
                            tipsVM.InitParams(SetTipsList(), "Evlelia.TroubleShooting.dll", false);
                            tipsV.DataContext = tipsVM;
                            tipsV.Show();
                        }
                        else
                        {
                            tipsV.WindowState = WindowState.Normal;
                            tipsV.Activate();
                        }
                    }
                           ));
            }

        }

        /// <summary>
        /// 搜索
        /// </summary>
        private RelayCommand _searchCommand;
        public RelayCommand SearchCommand
        {
            get
            {
                // Can execute only while SearchText is non-empty, and passes the trimmed text to
                // the string overload of SwitchDataContext.
                return _searchCommand ?? (_searchCommand = new RelayCommand(
                    () =>
                    {
                        SwitchDataContext(SearchText.Trim());

                    }, () => !string.IsNullOrEmpty(SearchText)
                       ));
            }
        }

        /// <summary>
        /// 脚本树节点列表导航，点击父节点会跳转到父节点
        /// </summary>
        private RelayCommand<GatherScriptNodeBase> _navigateCommand;
        public RelayCommand<GatherScriptNodeBase> NavigateCommand
        {
            get
            {
                // Overload resolution picks the GatherScriptNodeBase version of SwitchDataContext
                // here, and the string version in SearchCommand.
                return _navigateCommand ?? (_navigateCommand = new RelayCommand<GatherScriptNodeBase>(
               p =>
               {
                   SwitchDataContext(p);
               }
                   ));
            }
        }

        private void SwitchDataContext(string searchText)
        {

        }

        private void SwitchDataContext(GatherScriptNodeBase node)
        {

        }
        #endregion

        #region 事件驱动方法
        /// <summary>
        /// 展示脚本
        /// </summary>
        private void PrevScriptCustom(GatherScriptCustom custom)
        {
            try
            {
                CommandUtil util = new CommandUtil();

                ScriptDetail detail = new ScriptDetail();
                detail.TargetDeviceType = "gather.txt";
                detail.ScriptContent = util.readGatherCmd(custom.ScriptDir + "\\gather.txt");

                CheckCustomScriptView checkCustom = new CheckCustomScriptView();
                CheckCustomScriptViewModel viewmodel = checkCustom.DataContext as CheckCustomScriptViewModel;
                viewmodel.InitParams(checkCustom, detail, "预览脚本");
                _notifyService.ShowPopup(checkCustom);
            }
            catch (EvleliaException e)
            {
                Lgr.Error(e.Message);
                _notifyService.ShowError(e.Message, "错误");
                return;
            }
        }

        /// <summary>
        /// 展示脚本
        /// </summary>
        private void PrevScriptFrozen(GatherScriptFrozen frozen)
        {
            try
            {
                CommandUtil util = new CommandUtil();

                // The check reads TypeDic, but the entries come from AllTypeDic. When TypeDic is
                // empty, a localized error is logged and shown instead of the popup.
                if (frozen.TypeDic.Count() > 0)
                {
                    ObservableCollection<ScriptDetail> scriptDetails = new ObservableCollection<ScriptDetail>();

                    foreach (KeyValuePair<string, List<string>> type in frozen.AllTypeDic)
                    {
                        List<string> valueList = type.Value;
                        if (valueList.Count() > 0)
                        {
                            foreach (string version in valueList)
                            {
                                ScriptDetail verdetail = new ScriptDetail();
                                verdetail.TargetDeviceType = type.Key + "." + version + ".gather.txt";
                                verdetail.ScriptContent = util.readGatherCmd(frozen.ScriptDir + "." + type.Key + "." + version + ".gather.txt");
                                scriptDetails.Add(verdetail);
                            }

                        }
                        else
                        {
                            ScriptDetail verdetail = new ScriptDetail();
                            verdetail.TargetDeviceType = type.Key + ".gather.txt";
                            verdetail.ScriptContent = util.readGatherCmd(frozen.ScriptDir + "." + type.Key + ".gather.txt");
                            scriptDetails.Add(verdetail);
                        }
                    }

                    // All entries are read before the popup is created, so a read failure on any
                    // file means nothing is shown.
                    CheckFrozenScriptView checkFrozenScript = new CheckFrozenScriptView();
                    CheckFrozenScriptViewModel viewmodel = checkFrozenScript.DataContext as CheckFrozenScriptViewModel;
                    viewmodel.InitParams(checkFrozenScript, scriptDetails, "预览脚本");
                    _notifyService.ShowPopup(checkFrozenScript);
                }
                else
                {
                    Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaTroubleShootingErrorCode.SCRIPT_FOLRD_NO_SUBFOLRD));
                    _notifyService.ShowError(LocalMessageManager.Instance.GetMessage(EvleliaTroubleShootingErrorCode.SCRIPT_FOLRD_NO_SUBFOLRD), "错误");
                }
            }
            catch (EvleliaException e)
            {
                Lgr.Error(e.Message);
                _notifyService.ShowError(e.Message, "错误");
                return;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                _notifyService.ShowError(LocalMessageManager.Instance.GetMessage(EvleliaTroubleShootingErrorCode.VIEW_GATHER_CONTENT_FAILED), "错误");
            }
        }

        /// <summary>  
        /// 绿色云图 
        /// </summary>  
        private void CheckCloudMap(GatherScriptFrozen frozen)
        {
            if (frozen == null)
            {
                return;
            }

            try
            {
                string imagePath = frozen.ScriptDir + ".CloundView.png";
                CheckCloudChartView check = new CheckCloudChartView();
                CheckCloudChartViewModel viewModel = new CheckCloudChartViewModel();
                check.DataContext = viewModel;
                viewModel.InitParams(check, imagePath, frozen.ScriptName);
                _notifyService.ShowPopup(check);
            }
            catch (EvleliaException e)
            {
                Lgr.Error(e.Message);
                _notifyService.ShowInfo("云图正在开发中，敬请期待！", "通知");
            }
        }

        /// <summary>
        /// 绑定、解绑自定义脚本
        /// </summary>
        private void BindUnbindCustomScript(GatherScriptCustom custom)
        {
            try
            {
                if (custom.IsBoundToAnalyzeScript)
                {
                    if (_notifyService.ShowConfirm("是否解绑？", "请确认"))
                    {
                        string analysisTxt = custom.ScriptDir + "\\analysis.py";
                        // If analysis.py is already missing, the flag is still cleared without
                        // asking about a backup.
                        if (File.Exists(analysisTxt))
                        {
                            if (_notifyService.ShowConfirm("分析脚本将被删除，是否备份？", "请确认"))
                            {
                                SaveFileDialog standDialog = new SaveFileDialog();
                                standDialog.Filter = "分析脚本(*.py)|*.py";
                                standDialog.Title = "备份分析脚本";
                                DialogResult result = standDialog.ShowDialog();
                                if (result == System.Windows.Forms.DialogResult.OK)
                                {
                                    // Overwrites an existing file at the chosen backup path.
                                    File.Copy(analysisTxt, standDialog.FileName, true);
                                }
                                else
                                {
                                    // Cancelling the backup dialog aborts the whole unbind, so
                                    // both the file and the flag stay unchanged.
                                    return;
                                }
                            }
                            File.Delete(analysisTxt);
                        }
                        custom.IsBoundToAnalyzeScript = false;
                    }
                }
                else
                {
                    OpenFileDialog analysisDialog = new OpenFileDialog();
                    analysisDialog.Filter = "分析脚本(*.py)|*.py";
                    analysisDialog.Title = "选择分析脚本";
                    DialogResult result = analysisDialog.ShowDialog();
                    if (result == System.Windows.Forms.DialogResult.OK)
                    {
                        string selectPath = analysisDialog.FileName;
                        string anlysisPyName = selectPath.Split('\\').Last();
                        // Validation happens before the copy, so a rejected file leaves the folder
                        // untouched and the EvleliaException message is shown.
                        _scriptManagerService.checkAnalysisScript(selectPath);
                        // The copy keeps the selected file's own name, so 'C:\py\myAnalysis.py'
                        // lands as ScriptDir plus '\myAnalysis.py', overwriting any file of that
                        // name.
                        string desPath = custom.ScriptDir + "\\" + anlysisPyName;
                        File.Copy(selectPath, desPath, true);
                        // The flag is set last, so it only becomes true after the copy has
                        // succeeded.
                        custom.IsBoundToAnalyzeScript = true;
                    }
                }
            }
            catch (EvleliaException e)
            {
                Lgr.Error(e.Message);
                _notifyService.ShowError(e.Message, "错误");
                return;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                // Every step that can fail runs before the flag changes, so the flag shows which
                // operation failed. Still bound means unbinding failed, and unbound means binding
                // failed; the matching localized message is shown.
                if (custom.IsBoundToAnalyzeScript)
                {
                    _notifyService.ShowError(LocalMessageManager.Instance.GetMessage(EvleliaTroubleShootingErrorCode.DELETE_ANALYSISPY_FAILED), "错误");
                }
                else
                {
                    _notifyService.ShowError(LocalMessageManager.Instance.GetMessage(EvleliaTroubleShootingErrorCode.ADD_ANALYSISPY_FAILED), "错误");
                }
                
            }
        }
        #endregion

        #region 方法
        /// <summary>
        /// Builds the title-to-content pairs shown in the tips window. Each content string embeds
        /// img tags that point at tip image resources. Dictionary.Add throws if two titles are
        /// equal, so every title must be unique.
        /// </summary>
        private Dictionary<string, string> SetTipsList()
        {
            Dictionary<string, string> tipsList = new Dictionary<string, string>();

            string tips1 = "小技巧- 1.脚本管理";
            string tips1Ctnt = "在自定义脚本及其展开项中右键，可以实现“添加分组”、“添加脚本”、“删除分组”、“删除脚本”。\r\n                            <img src=\"/Evlelia.TroubleShooting.Resources.TipImages.scriptmanage1_1_1.png\" />\r\n                            <img src=\"/Evlelia.TroubleShooting.Resources.TipImages.scriptmanage1_1_2.png\" />";

            tipsList.Add(tips1, tips1Ctnt);

            string tips2 = "小技巧- 2.如何查看故障排查脚本的详细信息？";
            string tips2Ctnt = "您可以通过点击按钮“查看云图/预览脚本”来查看神器支持脚本的云图和相关代码；\r\n                                您还可以在“林叔云图”中查看各典型故障的排查流程和命令介绍。\r\n                            <img src=\"/Evlelia.TroubleShooting.Resources.TipImages.scriptmanage1_2_1.png\" />\r\n                            <img src=\"/Evlelia.TroubleShooting.Resources.TipImages.scriptmanage1_2_2.png\" />";

            tipsList.Add(tips2, tips2Ctnt);


            string tips3 = "小技巧- 3.绑定/拆分脚本";
            string tips3Ctnt = "单击脚本对应的<绑定脚本>或<拆分脚本>按钮，确认后完成绑定或拆分。\r\n                                拆分脚本：备份且删除analysis.py脚本\r\n                                绑定脚本：将自定义脚本添加到脚本中\r\n                            <img src=\"/Evlelia.TroubleShooting.Resources.TipImages.scriptmanage1_3_1.png\" />\r\n                            <img src=\"/Evlelia.TroubleShooting.Resources.TipImages.scriptmanage1_3_2.png\" />";

            tipsList.Add(tips3, tips3Ctnt);

            return tipsList;
        }
        #endregion

    }
}
