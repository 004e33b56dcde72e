/*
 * Backs a dialog in which the user picks a gather script from a tree built from the node service's
 * root node. InitParams must run before the window is shown. It creates a new ScriptRoot, resets
 * the search and stores the window. For an existing script, it also asks the root to mark that
 * script. SearchText filters the tree through ScriptRoot, and the tree's selection event sets
 * SelectedScript. ConfirmCommand is enabled only while a script is selected, and Confirm and Close
 * end the dialog by setting DialogResult to true or false.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

using log4net;

using Microsoft.Windows.Shell;

using Evlelia.Common.Model.CustomException;
using Evlelia.TroubleShooting.Model.GatherScript;
using Evlelia.TroubleShooting.Model.ScriptSelectTreeItem;
using Evlelia.TroubleShooting.Service.Interface;

namespace Evlelia.TroubleShooting.ViewModel
{
    /// <summary>
    /// ViewModel per SelectScriptWin
    /// </summary>
    public class SelectScriptViewModel : ViewModelBase
    {
        #region 字段属性
        /// <summary>
        /// Supplies RootNode, which is read anew each time InitParams builds the tree.
        /// </summary>
        private readonly IGatherScriptNodeService _nodeService;
        /// <summary>
        /// 指示当前编辑的是否新建的脚本
        /// </summary>
        private bool _isNew;
        private string _title = string.Empty;
        /// <summary>
        /// 脚本搜索关键字
        /// </summary>
        private string _searchText = string.Empty;
        /// <summary>
        /// 设备选择treeview分组依据，不知道有没用
        /// </summary>
        private string _groupName = string.Empty;
        private GatherScriptBase _originalScript;
        /// <summary>
        /// TreeView根
        /// </summary>
        private ScriptSelectTreeItemRoot _scriptRoot;
        #endregion

        #region 构造函数
        /// <summary>
        /// Initializes a new instance of the SelectScriptViewModel class.
        /// </summary>
        public SelectScriptViewModel(IGatherScriptNodeService nodeService)
            : base()
        {
            _nodeService = nodeService;
        }
        #endregion

        #region Windows Functions
        /// <summary>
        /// 初始化属性
        /// </summary>
        /// <param name="win">The window that is bound to the view model. Used to control the window state (Close, Minimize, Maximize, etc)</param>
        /// <param name="title">Title of window</param>
        /// <param name="script">The script that to edit</param>
        public void InitParams(Window win, string title = "", GatherScriptBase script = null)
        {
            // A fresh GUID string for every initialization gives each opening of the dialog its
            // own group name.
            GroupName = System.Guid.NewGuid().ToString();
            try
            {
                // A new root object replaces the previous one on each call. Set raises
                // PropertyChanged so the view rebinds to it, and every later use of ScriptRoot
                // depends on this step having run.
                ScriptRoot = new ScriptSelectTreeItemRoot(_nodeService.RootNode);
                SelectedScript = null;
                ConfirmCommand.RaiseCanExecuteChanged();
                // This must come after ScriptRoot is assigned, because a non-empty earlier search
                // makes the setter call into ScriptRoot. If the text is already empty, the setter
                // returns before touching the tree.
                SearchText = string.Empty;
                Win = win;
                Title = title;
                if (script is null)
                {
                    // 新增脚本
                    _isNew = true;
                }
                else
                {
                    _isNew = false;
                    _originalScript = script;
                    // Only the edit case asks the new root to mark a script. For a new script, no
                    // node is marked by this method.
                    ScriptRoot.SetSelectedScript(_originalScript);
                }
            }
            catch (EvleliaException ex)
            {
                // Every exception raised in the block reaches the caller, because none is handled
                // here.
                throw ex;
            }
        }
        #endregion

        #region 属性
        /// <summary>
        /// The window that is bound to the view model. Used to control the window state (Close, Minimize, Maximize, etc)
        /// </summary>
        public Window Win { get; private set; }

        /// <summary>
        /// 在树形结构选择的脚本
        /// </summary>
        public GatherScriptBase SelectedScript { get; private set; }
        /// <summary>
        /// 标题栏显示文字
        /// </summary>
        public string Title
        {
            get { return _title; }
            internal set
            {
                Set(() => Title, ref _title, value);
            }
        }
        /// <summary>
        /// 根据搜索关键字实时过滤treeview中的节点
        /// </summary>
        public string SearchText
        {
            get
            {
                return _searchText;
            }
            set
            {
                // Assigning the same text returns at once, skipping both the notification and the
                // tree walk.
                if (_searchText == value) return;

                _searchText = value;
                RaisePropertyChanged(() => SearchText);

                // Null or empty text calls SetVisible on the root. Any other text, for example
                // "ab", goes to SetIsVisible. Both branches dereference ScriptRoot, so a non-empty
                // value assigned before InitParams would throw NullReferenceException.
                if (string.IsNullOrEmpty(_searchText))
                {
                    ScriptRoot.SetVisible();
                }
                else
                {
                    ScriptRoot.SetIsVisible(_searchText);
                }
            }
        }
        /// <summary>
        /// TreeView根
        /// </summary>
        public ScriptSelectTreeItemRoot ScriptRoot
        {
            get { return _scriptRoot; }
            internal set
            {
                Set(() => ScriptRoot, ref _scriptRoot, value);
            }
        }
        /// <summary>
        /// 声明组名
        /// </summary>
        public string GroupName
        {
            get { return _groupName; }
            internal set
            {
                Set(() => GroupName, ref _groupName, value);
            }
        }
        #endregion

        #region Commands
        private RelayCommand<RoutedPropertyChangedEventArgs<object>> _selectedItemChangedCommand;
        public RelayCommand<RoutedPropertyChangedEventArgs<object>> SelectedItemChangedCommand
        {
            get
            {
                // The command is created on first access and cached, so the binding and the
                // RaiseCanExecuteChanged call below act on the same instance.
                return _selectedItemChangedCommand ?? (_selectedItemChangedCommand =
                    new RelayCommand<RoutedPropertyChangedEventArgs<object>>(p =>
                    {
                        // Only ScriptSelectTreeItemScript nodes hold a script. Selecting any other
                        // node makes the cast yield null and clears SelectedScript.
                        var node = p.NewValue as ScriptSelectTreeItemScript;
                        if (node != null)
                        {
                            SelectedScript = node.TargetScript;
                        }
                        else
                        {
                            SelectedScript = null;
                        }
                        // Re-evaluates Confirm's condition right away, so the command turns on or
                        // off with the selection.
                        ConfirmCommand.RaiseCanExecuteChanged();
                    }));
            }
        }
        /// <summary>
        /// Confirm the selected script and close the window
        /// </summary>
        private RelayCommand _confirmCommand;
        public RelayCommand ConfirmCommand
        {
            get
            {
                return _confirmCommand
                    ?? (_confirmCommand = new RelayCommand(() =>
                    {
                        // This closes a dialog shown with ShowDialog, which then returns true. The
                        // condition below keeps it from running while no script is chosen.
                        Win.DialogResult = true;
                    },
                    () =>
                    {
                        return SelectedScript != null;
                    }));
            }
        }
        /// <summary>
        /// Expand the script tree thoroughly
        /// </summary>
        private RelayCommand _expandAllCommand;
        public RelayCommand ExpandAllCommand
        {
            get
            {
                return _expandAllCommand ?? (_expandAllCommand = new RelayCommand(() =>
                {
                    // ScriptRoot is null until InitParams runs, so this command and CollapseAll
                    // both require initialization first.
                    ScriptRoot.ExpandChildren();
                }));
            }
        }
        /// <summary>
        /// Collapse the script tree thoroughly
        /// </summary>
        private RelayCommand _collapseAllCommand;
        public RelayCommand CollapseAllCommand
        {
            get
            {
                return _collapseAllCommand ??
                       (_collapseAllCommand =
                           new RelayCommand(() =>
                           {
                               ScriptRoot.CollapseChildren();
                           }));
            }
        }

        /// <summary>
        /// Minimize the window
        /// </summary>
        private RelayCommand _minimizeCommand;
        public RelayCommand MinimizeCommand
        {
            get
            {
                return _minimizeCommand
                    ?? (_minimizeCommand = new RelayCommand(() =>
                    {
                        // Win is set only by InitParams, so before that minimize and close do
                        // nothing.
                        if (Win != null)
                        {
                            SystemCommands.MinimizeWindow(Win);
                        }
                    }));
            }
        }
        /// <summary>
        /// Close the window
        /// </summary>
        private RelayCommand _closeCommand;
        public RelayCommand CloseCommand
        {
            get
            {
                return _closeCommand
                    ?? (_closeCommand = new RelayCommand(() =>
                    {
                        if (Win != null)
                        {
                            // A false result closes the dialog the same way Confirm does, but
                            // ShowDialog then returns false.
                            Win.DialogResult = false;
                        }
                    }));
            }
        }
        #endregion

        private static readonly ILog Lgr = LogManager.GetLogger(typeof(SelectScriptViewModel));
    }
}
