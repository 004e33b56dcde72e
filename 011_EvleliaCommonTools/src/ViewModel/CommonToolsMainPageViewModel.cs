/*
 * View model of the toolbox page. Shows the tools CommonToolsInit added to IToolService, launches a
 * tool's exe and keeps its process in IToolService's process list (CommonToolsLoad refuses to close
 * the application while one runs), adds, edits and removes the user's custom tools in
 * Conf\CommonToolsConfig.xml, and opens the recommended-tools window.
 */
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.CommonTools.Model;
using Evlelia.CommonTools.Service;
using Evlelia.CommonTools.Service.Interface;
using Evlelia.CommonTools.Util;
using Evlelia.CommonTools.View;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using log4net;
using Microsoft.Practices.ServiceLocation;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace Evlelia.CommonTools.ViewModel
{
    /// <summary>
    /// Custom tools live in three places that must stay in step: the XML config behind
    /// _customToolConfig, the shared IToolService and the bound Tools collection; each add, edit
    /// and remove changes the config first and only then the other two.
    /// </summary>
    public class CommonToolsMainPageViewModel : ViewModelBase
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(CommonToolsMainPageViewModel));
        private readonly IToolService _toolService;
        private readonly CustomToolConfig _customToolConfig = new CustomToolConfig();
        private Visibility _tableControlVisibility = Visibility.Visible;

        public CommonToolsMainPageViewModel(IToolService toolService)
        {
            _toolService = toolService;
            // Tools is a copy of the service's list taken once here; after that, the methods below
            // repeat each service change in it by hand.
            Tools = new ObservableCollection<Tool>(_toolService.GetAllTools());
        }

        public ObservableCollection<Tool> Tools { get; private set; }

        public Visibility TableControlVisibility
        {
            get { return _tableControlVisibility; }
            set { Set("TableControlVisibility", ref _tableControlVisibility, value); }
        }

        /// <summary>
        /// Each of these expression-bodied properties builds a new command object on every read, so
        /// no command is cached.
        /// </summary>
        public RelayCommand<Tool> OpenToolCommand => new RelayCommand<Tool>(OpenTool);
        public RelayCommand AddToolCommand => new RelayCommand(AddTool);
        public RelayCommand<Tool> EditToolCommand => new RelayCommand<Tool>(EditTool);
        public RelayCommand<Tool> RemoveToolCommand => new RelayCommand<Tool>(RemoveTool);
        /// <summary>
        /// ShowDialog makes the recommended-tools window modal, so the command returns only when
        /// that window closes.
        /// </summary>
        public RelayCommand RecommendCommand => new RelayCommand(() => new MainWindow().ShowDialog());

        public void OpenTool(Tool tool)
        {
            try
            {
                // GetFullPath resolves a relative ToolExeDir against the current directory and
                // throws on an empty path, which the catch below reports.
                string exe = Path.GetFullPath(tool.ToolExeDir);
                // The working directory is the exe's own folder, so a tool that loads files next
                // to itself finds them.
                Process p = Process.Start(new ProcessStartInfo(exe) { WorkingDirectory = Path.GetDirectoryName(exe) });
                // Process.Start may return null when no new process is started; such a launch is
                // not tracked.
                if (p != null)
                {
                    // The list, now holding the new process, is passed back through InitProcess so
                    // the service knows about it.
                    List<Process> list = _toolService.GetProcessList();
                    list.Add(p);
                    _toolService.InitProcess(list);
                }
            }
            catch (Exception e)
            {
                // Any launch failure is logged and shown with the exception's message, and no
                // process is added.
                Lgr.Error(e);
                ServiceLocator.Current.GetInstance<INotifyService>().ShowError("启动工具失败：" + e.Message, "错误", null);
            }
        }

        private static string PickExe()
        {
            var dlg = new OpenFileDialog { Filter = "exe|*.exe" };
            // Returns the chosen path, or null when the dialog is cancelled, because ShowDialog
            // gives false or null then.
            return dlg.ShowDialog() == true ? dlg.FileName : null;
        }

        private void AddTool()
        {
            string exe = PickExe();
            if (exe == null)
            {
                return;
            }
            // The tool's name is the file name without extension, for example D:\x\mytool.exe
            // gives mytool; Edit and Remove find the config entry by this name.
            string name = Path.GetFileNameWithoutExtension(exe);
            // When Add returns false, the user sees an already-added error, and neither the
            // service nor Tools is touched.
            if (!_customToolConfig.Add(name, exe))
            {
                ServiceLocator.Current.GetInstance<INotifyService>().ShowError("该工具已添加。", "错误", null);
                return;
            }
            var tool = new Tool
            {
                ToolExeDir = exe,
                ToolIcon = new Image { Source = CommonToolsInit.Instance.GetIcon(exe) },
                ToolName = name,
                TextSize = _toolService.SetTextSizeByName(name),
                ToolType = ToolType.Custom
            };
            _toolService.AddTool(tool);
            Tools.Add(tool);
            new CommonToolMessageService().ShowSuccess("添加成功");
        }

        private void EditTool(Tool tool)
        {
            string exe = PickExe();
            if (exe == null)
            {
                return;
            }
            string name = Path.GetFileNameWithoutExtension(exe);
            // The entry is found by the old name; if Edit returns false, the method ends silently
            // and nothing changes.
            if (_customToolConfig.Edit(tool.ToolName, name, exe))
            {
                // A new Tool is built so that its icon and text size come from the new exe.
                var edited = new Tool
                {
                    ToolExeDir = exe,
                    ToolIcon = new Image { Source = CommonToolsInit.Instance.GetIcon(exe) },
                    ToolName = name,
                    TextSize = _toolService.SetTextSizeByName(name),
                    ToolType = ToolType.Custom
                };
                _toolService.RemoveTool(tool);
                _toolService.AddTool(edited);
                // Replacing the item at the old index keeps the tool's place on the page instead
                // of moving it to the end.
                Tools[Tools.IndexOf(tool)] = edited;
            }
        }

        private void RemoveTool(Tool tool)
        {
            _customToolConfig.Remove(tool.ToolName);
            _toolService.RemoveTool(tool);
            Tools.Remove(tool);
        }
    }
}
