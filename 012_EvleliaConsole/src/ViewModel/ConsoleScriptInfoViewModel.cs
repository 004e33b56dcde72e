/*
 * Drives the console's Tcl script editor: it creates, opens and saves script files, runs the
 * script, and shows what the script prints. A run starts two threads that coordinate through a
 * flag. A background UDP listener binds a local port, registers the interpreter's commands with
 * that port, then acknowledges and dispatches incoming messages. A kernel32-created thread waits
 * for that registration and then executes the script. Pause, resume and stop act on the native
 * thread handle, and the button flags together with ConsoleConsts.CurScriptRunInfo hold the run
 * state that the editing commands check.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Evlelia.Console.Controls;
using Evlelia.Console.Model;
using Evlelia.Console.Service.Interface;
using Evlelia.Console.Util;
using Evlelia.DeviceCommuniactionModule;
using System.Net;
using System.Net.Sockets;
using Evlelia.Common.Model;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.Utils;
using Evlelia.Console.Service;
using log4net;
using Microsoft.Practices.ServiceLocation;
using Input = System.Windows.Input;
using DataFormats = System.Windows.DataFormats;
using MenuItem = System.Windows.Controls.MenuItem;
using Clipboard = System.Windows.Forms.Clipboard;
using IDataObject = System.Windows.IDataObject;
using Application = System.Windows.Application;
using BelveFen.Ui.SyntaxHighlightBox;
using Evlelia.Common.ServicesExport.Interface;


namespace Evlelia.Console.ViewModel
{
    /// <summary>
    /// Holds the editor and output controls as properties, so its commands work on selection,
    /// clipboard and menu items directly rather than only through bindings.
    /// </summary>
    public class ConsoleScriptInfoViewModel : ViewModelBase
    {
        /// <summary>
        /// Shared logger. Most catch blocks in this class only log here; SaveScript is the main
        /// place where a failure is also shown to the user.
        /// </summary>
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(ConsoleScriptInfoViewModel));
        /// <summary>
        /// Resolved once, when the type is first used, so the service locator must already hold an
        /// IUserRecordService by then. An exception here surfaces as a type initialization error
        /// for the whole class.
        /// </summary>
        static IUserRecordService iur = ServiceLocator.Current.GetInstance<IUserRecordService>();
        /// <summary>
        /// Path that Save writes to without asking. Empty means the next Save shows a dialog.
        /// OpenScript and a first Save set it; a discarded New and a confirmed SaveScriptAndClear
        /// empty it.
        /// </summary>
        private string SaveScriptPath = string.Empty;

        private object ReadResultLock = new object();
        private object Lock_TclTimer = new object();
        private ConsoleMessageService MessageService = new ConsoleMessageService();
        private AdornerHelper adornerHelper = new AdornerHelper();

        /// <summary>
        /// Win32 thread functions. The script runs on a thread from CreateThread, and the handle it
        /// returns is what Pause, Resume and Stop pass to SuspendThread and ResumeThread.
        /// </summary>
        [DllImport("kernel32", CharSet = CharSet.Ansi)]
        public static extern IntPtr CreateThread(IntPtr lpThreadAtri, uint dwStackSize, ThreadStartRoutine startFunction, UIntPtr lpParameter, uint dwCreationFlags, out uint lpThreadID);
        [DllImport("kernel32", CharSet = CharSet.Ansi)]
        public static extern IntPtr SuspendThread(IntPtr hwnd);
        [DllImport("kernel32", CharSet = CharSet.Ansi)]
        public static extern IntPtr ResumeThread(IntPtr hwnd);
        [DllImport("kernel32", CharSet = CharSet.Ansi)]
        public static extern bool TerminateThread(IntPtr hThread, uint dwExiteCode);
        [DllImport("kernel32", CharSet = CharSet.Ansi)]
        public static extern bool ExitThread(uint dwExiteCode);
        [DllImport("kernel32", CharSet = CharSet.Ansi)]
        public static extern bool CloseHandle(IntPtr hThread);
        [DllImport("kernel32", CharSet = CharSet.Ansi)]
        public static extern uint GetExitCodeThread(IntPtr hThread, uint dwExiteCode);
        /// <summary>
        /// Callback signature for CreateThread. MyExecuteTCL matches it and ignores the parameter,
        /// which Execute always passes as UIntPtr.Zero.
        /// </summary>
        public delegate void ThreadStartRoutine(UIntPtr ThreadParameter);
        /// <summary>
        /// Replaced on every Execute. The listener reads its _interp handle to register commands,
        /// and the script thread runs the script on it and deletes it after a successful run.
        /// </summary>
        private TclInterpreter interpreter;
        /// <summary>
        /// Handle of the script thread; IntPtr.Zero means there is no thread to pause or resume.
        /// Execute closes an old handle before creating a new one, and Stop closes it and clears the
        /// field after suspending.
        /// </summary>
        private IntPtr hThread;
        /// <summary>
        /// The callback handed to CreateThread, made once and held here so that it is not collected
        /// while a script thread can still enter it.
        /// </summary>
        private ThreadStartRoutine scriptThreadStart;
        /// <summary>
        /// Trimmed snapshot of ScriptContent, taken just before the thread starts; the thread runs
        /// this copy, not the live editor text.
        /// </summary>
        private string script;     //TCL脚本命令
        private int tclResult; //TCL 执行结果

        /// <summary>
        /// Both lists are recreated empty at the start of every Execute.
        /// </summary>
        private List<string> TsendList;
        private List<string> CurTsendList;
        /// <summary>
        /// Fixed ASCII acknowledgment that the listener sends back to a message's sender after it
        /// handles a recognised message type.
        /// </summary>
        private byte[] sendConfirmInfo = Encoding.ASCII.GetBytes("^^H3CSTART^^");

        /// <summary>
        /// 控制台业务接口
        /// </summary>
        private IConsoleBusinessService _consoleBusinessService;

        /// <summary>
        /// 与串口通信线程使用的socket对象，防止多个线程使用统一对象造成冲突
        /// </summary>
        public Socket newSocket;
        /// <summary>
        /// Starts as the listener's own address. Each ReceiveFrom overwrites it with the sender, so
        /// acknowledgments go to whoever sent the datagram just handled.
        /// </summary>
        private EndPoint remotePoint;
        /// <summary>
        /// True only while a tsend datagram is being handled. The listener's finally resets it
        /// after every datagram, whatever its type.
        /// </summary>
        public bool TsendIsStart = false;

        /// <summary>
        /// Failures here are only logged, so construction always completes; if the highlighter step
        /// throws, _consoleBusinessService is never created and stays null.
        /// </summary>
        public ConsoleScriptInfoViewModel()
        {
            try
            {
                UCTextBoxScript.box.CurrentHighlighter = HighlighterManager.Instance.Highlighters["VHDL"];
                _consoleBusinessService = new ConsoleBusinessService();
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
            }
        }

        #region 属性
        private bool _pauseCommandEnabled;
        /// <summary>
        /// 暂停按钮是否可用
        /// </summary>
        public bool PauseCommandEnabled
        {
            get
            {
                return this._pauseCommandEnabled;
            }
            set
            {
                this._pauseCommandEnabled = value;
                this.RaisePropertyChanged("PauseCommandEnabled");
            }
        }

        private bool _scriptTextBoxIsReadOnly;
        /// <summary>
        /// 脚本内容文本框是否只读
        /// </summary>
        public bool ScriptTextBoxIsReadOnly
        {
            get
            {
                return this._scriptTextBoxIsReadOnly;
            }
            set
            {
                // MVVM Light's Set raises PropertyChanged only when the value actually changes.
                // The other flag setters in this region raise it on every assignment.
                this.Set<bool>("ScriptTextBoxIsReadOnly", ref this._scriptTextBoxIsReadOnly, value);
            }
        }

        private bool _resumeCommandEnabled;
        /// <summary>
        /// 继续按钮是否可用
        /// </summary>
        public bool ResumeCommandEnabled
        {
            get
            {
                return this._resumeCommandEnabled;
            }
            set
            {
                this._resumeCommandEnabled = value;
                this.RaisePropertyChanged("ResumeCommandEnabled");
            }
        }

        private bool _endCommandEnabled;
        /// <summary>
        /// 终止按钮是否可用
        /// </summary>
        public bool EndCommandEnabled
        {
            get
            {
                return this._endCommandEnabled;
            }
            set
            {
                this._endCommandEnabled = value;
                this.RaisePropertyChanged("EndCommandEnabled");
            }
        }

        /// <summary>
        /// Set true by the script thread at start and by Resume. Set false by Pause, Stop, the
        /// error handlers, the end-of-run layout and when the script returns.
        /// </summary>
        private bool _isWorking;
        /// <summary>
        /// 是否正在工作
        /// </summary>
        public bool IsWorking
        {
            get
            {
                return this._isWorking;
            }
            set
            {
                this._isWorking = value;
                this.RaisePropertyChanged("IsWorking");
            }
        }

        private ScriptRunStatus _scriptRunStatus;

        public ScriptRunStatus ScriptRunStatus
        {
            get { return _scriptRunStatus; }
            set
            {
                this.Set<ScriptRunStatus>("ScriptRunStatus", ref this._scriptRunStatus, value);
            }
        }
        #endregion

        #region 命令
        private RelayCommand _createNewScriptCommand;
        /// <summary>
        /// 创建新脚本命令
        /// </summary>
        public RelayCommand CreateNewScriptCommand
        {
            get
            {
                // Refused while the shared run info says Running. The same guard appears in Open,
                // Clear output, Cut and Paste; Save and Save As have none.
                return _createNewScriptCommand ?? (_createNewScriptCommand = new RelayCommand(() =>
                {
                    if (ConsoleConsts.CurScriptRunInfo != null
                        && ConsoleConsts.CurScriptRunInfo.ScriptRunStatus == ScriptRunStatus.Running)
                    {
                        MessageService.ShowInfo(LocalMessageManager.Instance.GetMessage("console_current_script_is_running_waitting"), "通知");
                        return;
                    }
                    try
                    {
                        // CreateScript catches its own exceptions, so the usage record below
                        // starts whether the user saved, discarded or cancelled.
                        CreateScript();
                        
                        // The usage record goes through a separate thread, so the record service
                        // call does not hold up the UI thread.
                        System.Threading.Thread tempThread = new System.Threading.Thread(UserDataRecordThread);
                        tempThread.Start(); 
                    }
                    catch (EvleliaException ex)
                    {
                        Lgr.Error(LocalMessageManager.Instance.GetMessage(ex.ErrorCode));
                    }
                    catch (Exception ex)
                    {
                        Lgr.Error(ex.Message);
                    }
                }));
            }
        }

        private RelayCommand _openScriptCommand;
        /// <summary>
        /// 打开脚本命令
        /// </summary>
        public RelayCommand OpenScriptCommand
        {
            get
            {
                return _openScriptCommand ?? (_openScriptCommand = new RelayCommand(() =>
                {
                    try
                    {
                        if (ConsoleConsts.CurScriptRunInfo != null
                            && ConsoleConsts.CurScriptRunInfo.ScriptRunStatus == ScriptRunStatus.Running)
                        {
                            MessageService.ShowInfo(LocalMessageManager.Instance.GetMessage("console_current_script_is_running_waitting"), "通知");
                            return;
                        }

                        // Trimmed check: a whitespace-only editor opens a file straight away
                        // without the save prompt, although SaveScript's untrimmed check would
                        // still save that text.
                        if (!string.IsNullOrEmpty(ScriptContent.Trim()))
                        {
                            // Yes saves through a dialog, clears the editor, then opens. No opens
                            // and drops the current text. Any other answer, such as Cancel, leaves
                            // everything unchanged.
                            ResultViewResult result
                                = MessageService.ShowThreeState(LocalMessageManager.Instance.GetMessage("console_confirm_script_is_saved"), null, "保存", "是", "否", "取消");
                            switch (result)
                            {
                                case ResultViewResult.Yes:
                                    // SaveScriptAndClear empties the editor only when the file was
                                    // written, so a cancelled or failed save keeps the text and
                                    // skips the open dialog.
                                    SaveScriptAndClear();
                                    if (string.IsNullOrEmpty(ScriptContent))
                                    {
                                        OpenScript();
                                    }
                                    break;

                                case ResultViewResult.No:
                                    try
                                    {
                                        OpenScript();
                                    }
                                    catch (EvleliaException ex)
                                    {
                                        Lgr.Error(LocalMessageManager.Instance.GetMessage(ex.ErrorCode));
                                    }
                                    catch (Exception ex)
                                    {
                                        Lgr.Error(ex.Message);
                                    }

                                    break;

                                default:
                                    break;
                            }
                        }
                        else
                        {
                            try
                            {
                                OpenScript();
                            }
                            catch (EvleliaException ex)
                            {
                                Lgr.Error(LocalMessageManager.Instance.GetMessage(ex.ErrorCode));
                            }
                            catch (Exception ex)
                            {
                                Lgr.Error(ex.Message);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Catches anything from the prompt or from the Yes branch, which has no
                        // handler of its own.
                        Lgr.Error(ex.Message);
                    }
                }));
            }
        }

        private RelayCommand _saveScriptCommand;
        /// <summary>
        /// 保存脚本命令
        /// </summary>
        public RelayCommand SaveScriptCommand
        {
            get
            {
                return _saveScriptCommand ?? (_saveScriptCommand = new RelayCommand(() =>
                {
                    try
                    {
                        // SaveScript shows its own failure message, so these handlers are reached
                        // only if that reporting itself throws.
                        SaveScript();
                    }
                    catch (EvleliaException ex)
                    {
                        Lgr.Error(LocalMessageManager.Instance.GetMessage(ex.ErrorCode));
                    }
                    catch (Exception ex)
                    {
                        Lgr.Error(ex.Message);
                    }
                }));
            }
        }

        private RelayCommand _saveScriptToOtherCommand;
        /// <summary>
        /// 另存为命令
        /// </summary>
        public RelayCommand SaveScriptToOtherCommand
        {
            get
            {
                return _saveScriptToOtherCommand ?? (_saveScriptToOtherCommand = new RelayCommand(() =>
                {
                    try
                    {
                        SaveScriptToOther();
                    }
                    catch (EvleliaException ex)
                    {
                        Lgr.Error(LocalMessageManager.Instance.GetMessage(ex.ErrorCode));
                    }
                    catch (Exception ex)
                    {
                        Lgr.Error(ex.Message);
                    }
                }));
            }
        }

        bool TclIsRegedit = false;
        private RelayCommand _executeScriptCommand;
        /// <summary>
        /// 执行命令
        /// </summary>
        public RelayCommand ExecuteScriptCommand
        {
            get
            {
                return _executeScriptCommand ?? (_executeScriptCommand = new RelayCommand(() =>
                {
                    try
                    {
                        // Cleared before the new listener starts, so the script thread cannot
                        // mistake a registration from the previous run for this one.
                        TclIsRegedit = false;
                        // A fresh interpreter for every run. The listener registers commands on
                        // this instance, and the script thread executes on it.
                        interpreter = new TclInterpreter();

                        // The listener must bind its socket and register commands before the
                        // script can run. The script thread waits up to five seconds for that.
                        Thread socketListenThread = new Thread(SocketListen);
                        socketListenThread.IsBackground = true;
                        socketListenThread.Start();

                        // Running needs at least one open device session.
                        if (ConsoleConsts.SessionList == null || ConsoleConsts.SessionList.Count == 0)
                        {
                            MessageService.ShowInfo(LocalMessageManager.Instance.GetMessage("console_script_is_null_open_device"), "通知");
                            return;
                        }
                        // Lets a subscriber record which console sessions this run uses.
                        RecordCurConsole();

                        // The output and send lists are reset before the script check, so an empty
                        // script still clears the previous output.
                        this.ExecuteResult = string.Empty;
                        this.TsendList = new List<string>();
                        this.CurTsendList = new List<string>();

                        if (string.IsNullOrEmpty(ScriptContent.Trim()))
                        {
                            MessageService.ShowInfo(LocalMessageManager.Instance.GetMessage("console_script_is_null_open_script"), "通知");
                            return;
                        }

                        // Switches to the running layout before the thread exists; the editor is
                        // read-only from this point.
                        SetStartButtonStatus();

                        script = ScriptContent.Trim();

                        // Overwritten with the interpreter's return code when the script finishes.
                        tclResult = -100;

                        // Releases the previous run's handle before it is replaced.
                        if (hThread != IntPtr.Zero)
                        {
                            CloseHandle(hThread);
                            hThread = IntPtr.Zero;
                        }
                        uint dwThreadId = 0;
                        // Creation flags of 0 mean the thread starts running MyExecuteTCL at once,
                        // with the default stack size. The thread id is returned but not kept.
                        hThread = CreateThread(IntPtr.Zero, 0, scriptThreadStart ?? (scriptThreadStart = MyExecuteTCL), UIntPtr.Zero, 0, out dwThreadId);

                    }
                    catch (EvleliaException ex)
                    {
                        Lgr.Error(LocalMessageManager.Instance.GetMessage(ex.ErrorCode));
                        // Only IsWorking is reset on these paths; the button flags stay as they
                        // were last set.
                        IsWorking = false;
                    }
                    catch (Exception ex)
                    {
                        Lgr.Error(ex.Message);
                        IsWorking = false;
                    }

                }));
            }
        }

        private RelayCommand _pauseCommand;
        /// <summary>
        /// 暂停运行命令
        /// </summary>
        public RelayCommand PauseCommand
        {
            get
            {
                return _pauseCommand ?? (_pauseCommand = new RelayCommand(() =>
                {
                    try
                    {
                        // PauseMethod catches its own exceptions. The finally clears IsWorking
                        // even when there is no handle and nothing was paused.
                        PauseMethod();
                    }
                    catch (EvleliaException ex)
                    {
                        Lgr.Error(LocalMessageManager.Instance.GetMessage(ex.ErrorCode));
                    }
                    catch (Exception ex)
                    {
                        Lgr.Error(ex.Message);
                    }
                    finally
                    {
                        IsWorking = false;
                    }
                }));
            }
        }

        private RelayCommand _resumeCommand;
        /// <summary>
        /// 继续命令
        /// </summary>
        public RelayCommand ResumeCommand
        {
            get
            {
                return _resumeCommand ?? (_resumeCommand = new RelayCommand(() =>
                {
                    try
                    {
                        // Does nothing before the first run or after Stop has cleared the handle.
                        if (hThread != IntPtr.Zero)
                        {
                            SetResumeButtonStatus();
                            // SuspendThread and ResumeThread keep a suspend count on the thread,
                            // so one Resume undoes exactly one suspend. A tpause from the script
                            // followed by a button Pause leaves a count of 2, and two Resumes are
                            // needed.
                            ResumeThread(hThread);
                            IsWorking = true;
                        }
                    }
                    catch (EvleliaException ex)
                    {
                        Lgr.Error(LocalMessageManager.Instance.GetMessage(ex.ErrorCode));
                        IsWorking = false;
                    }
                    catch (Exception ex)
                    {
                        Lgr.Error(ex.Message);
                        IsWorking = false;
                    }
                }));
            }
        }

        private RelayCommand _stopCommand;
        /// <summary>
        /// 终止运行命令
        /// </summary>
        public RelayCommand StopCommand
        {
            get
            {
                return _stopCommand ?? (_stopCommand = new RelayCommand(() =>
                {
                    try
                    {
                        // Marks the run Failed and restores the idle layout before touching the
                        // thread.
                        SetEndButtonStatus(false);
                        if (hThread != IntPtr.Zero)
                        {
                            // The thread is suspended, not ended, and its handle is closed. Clearing
                            // the field means Pause, Resume and the next Execute no longer act on it.
                            SuspendThread(hThread);
                            CloseHandle(hThread);
                            hThread = IntPtr.Zero;
                        }

                    }
                    catch (EvleliaException ex)
                    {
                        Lgr.Error(LocalMessageManager.Instance.GetMessage(ex.ErrorCode));
                    }
                    catch (Exception ex)
                    {
                        Lgr.Error(ex.Message);
                    }
                    finally
                    {
                        IsWorking = false;
                    }
                }));
            }
        }

        private RelayCommand _outPutCopyCommand;
        /// <summary>
        /// 输出框中复制选中内容命令
        /// </summary>
        public RelayCommand OutPutCopyCommand
        {
            get
            {
                return _outPutCopyCommand ?? (_outPutCopyCommand = new RelayCommand(() =>
                {
                    try
                    {
                        // Copies the output box selection through the Windows Forms Clipboard
                        // alias declared in the usings.
                        string info = UCTextBoxResult.TextBox_ExecuteResult.SelectedText;
                        Clipboard.SetDataObject(info);
                    }
                    catch (Exception ex)
                    {
                        Lgr.Error(ex.Message);
                    }
                }));
            }
        }

        /// <summary>
        /// The output control instance whose selection and menu items the commands read and to
        /// which AppendTextBoxResult writes. Replacing it raises a change so bindings pick up the
        /// new instance.
        /// </summary>
        private TextBoxResult _uCTextBoxResult = new TextBoxResult();

        public TextBoxResult UCTextBoxResult
        {
            get { return _uCTextBoxResult; }
            set
            {
                this.Set<TextBoxResult>("UCTextBoxResult", ref this._uCTextBoxResult, value);
            }
        }

        /// <summary>
        /// The editor control instance. The constructor sets its highlighter, and the editing
        /// commands read and change its selection and menu items.
        /// </summary>
        private TextBoxScript _uCTextBoxScript = new TextBoxScript();

        public TextBoxScript UCTextBoxScript
        {
            get { return _uCTextBoxScript; }
            set
            {
                this.Set<TextBoxScript>("UCTextBoxScript", ref this._uCTextBoxScript, value);
            }
        }
        #endregion

        private RelayCommand _outPutClearCommand;
        /// <summary>
        /// 输出框中清空内容命令
        /// </summary>
        public RelayCommand OutPutClearCommand
        {
            get
            {
                return _outPutClearCommand ?? (_outPutClearCommand = new RelayCommand(() =>
                {
                    try
                    {
                        if (ConsoleConsts.CurScriptRunInfo != null
                            && ConsoleConsts.CurScriptRunInfo.ScriptRunStatus == ScriptRunStatus.Running)
                        {
                            MessageService.ShowInfo(LocalMessageManager.Instance.GetMessage("console_current_script_is_running_waitting"), "通知");
                            return;
                        }
                        // Clears only the bound text. Output added by AppendTextBoxResult goes to
                        // the control directly, not through this property.
                        ExecuteResult = string.Empty;
                    }
                    catch (Exception ex)
                    {
                        Lgr.Error(ex.Message);
                    }
                }));
            }
        }

        private RelayCommand _scriptContentContextMenuOpenedCommand;
        /// <summary>
        /// 脚本内容文本框上下文菜单打开事件
        /// </summary>
        public RelayCommand ScriptContentContextMenuOpenedCommand
        {
            get
            {
                return _scriptContentContextMenuOpenedCommand ?? (_scriptContentContextMenuOpenedCommand = new RelayCommand(() =>
                {
                    try
                    {
                        // The clipboard is read each time the menu opens, to decide below whether
                        // Paste is offered.
                        IDataObject idata = System.Windows.Clipboard.GetDataObject();
                        if (!string.IsNullOrEmpty(UCTextBoxScript.box.TextBox_ScriptContent.SelectedText))
                        {
                            UCTextBoxScript.box.MenuItemCut.IsEnabled = true;
                            // Replaces the value just set: Cut needs both a selection and a script
                            // that is not running, while Copy needs only a selection.
                            UCTextBoxScript.box.MenuItemCut.IsEnabled = ConsoleConsts.CurScriptRunInfo == null
                                || ConsoleConsts.CurScriptRunInfo.ScriptRunStatus != ScriptRunStatus.Running;
                            UCTextBoxScript.box.MenuItemCopy.IsEnabled = true;
                        }
                        else
                        {
                            UCTextBoxScript.box.MenuItemCut.IsEnabled = false;
                            UCTextBoxScript.box.MenuItemCopy.IsEnabled = false;
                        }

                        // Paste needs text on the clipboard and no running script, because pasting
                        // changes the editor content.
                        UCTextBoxScript.box.MenuItemPaste.IsEnabled = idata.GetDataPresent(DataFormats.Text)
                            && (ConsoleConsts.CurScriptRunInfo == null
                                || ConsoleConsts.CurScriptRunInfo.ScriptRunStatus != ScriptRunStatus.Running);

                        // Offered for any non-empty content, including whitespace only.
                        UCTextBoxScript.box.MenuItemSelectAll.IsEnabled = !string.IsNullOrEmpty(ScriptContent);
                    }
                    catch (Exception ex)
                    {
                        Lgr.Error(ex.Message);
                    }
                }));
            }
        }

        private RelayCommand _executeResultContextMenuOpenedCommand;
        /// <summary>
        /// 执行结果文本框上下文菜单打开事件
        /// </summary>
        public RelayCommand ExecuteResultContextMenuOpenedCommand
        {
            get
            {
                return _executeResultContextMenuOpenedCommand ?? (_executeResultContextMenuOpenedCommand = new RelayCommand(() =>
                {
                    // Copy follows the control's current selection; Clear follows the bound
                    // ExecuteResult text.
                    UCTextBoxResult.MenuItemCopy.IsEnabled = !string.IsNullOrEmpty(UCTextBoxResult.TextBox_ExecuteResult.SelectedText);
                    UCTextBoxResult.MenuItemClear.IsEnabled = !string.IsNullOrEmpty(ExecuteResult);
                }));
            }
        }

        private RelayCommand _inputCutCommand;

        /// <summary>
        /// 脚本内容文本框剪切事件
        /// </summary>
        public RelayCommand InputCutCommand
        {
            get
            {
                return _inputCutCommand ?? (_inputCutCommand = new RelayCommand(() =>
                {
                    try
                    {
                        if (ConsoleConsts.CurScriptRunInfo != null
                            && ConsoleConsts.CurScriptRunInfo.ScriptRunStatus == ScriptRunStatus.Running)
                        {
                            MessageService.ShowInfo(LocalMessageManager.Instance.GetMessage("console_current_script_is_running_waitting"), "通知");
                            return;
                        }
                        // Copies the selection, then removes it by assigning an empty string to
                        // SelectedText.
                        string selectedInfo = UCTextBoxScript.box.TextBox_ScriptContent.SelectedText;
                        Clipboard.SetDataObject(selectedInfo);
                        UCTextBoxScript.box.TextBox_ScriptContent.SelectedText = string.Empty;
                    }
                    catch (Exception ex)
                    {
                        Lgr.Error(ex.Message);
                    }
                }));
            }
        }

        private RelayCommand _inputCopyCommand;

        /// <summary>
        /// 脚本内容文本框复制事件
        /// </summary>
        public RelayCommand InputCopyCommand
        {
            get
            {
                return _inputCopyCommand ?? (_inputCopyCommand = new RelayCommand(() =>
                {
                    try
                    {
                        string selectedInfo = UCTextBoxScript.box.TextBox_ScriptContent.SelectedText;
                        Clipboard.SetDataObject(selectedInfo);
                    }
                    catch (Exception ex)
                    {
                        Lgr.Error(ex.Message);
                    }
                }));
            }
        }

        private RelayCommand _nputPasteCommand;

        /// <summary>
        /// 脚本内容文本框粘贴事件
        /// </summary>
        public RelayCommand InputPasteCommand
        {
            get
            {
                return _nputPasteCommand ?? (_nputPasteCommand = new RelayCommand(() =>
                {
                    try
                    {
                        if (ConsoleConsts.CurScriptRunInfo != null
                            && ConsoleConsts.CurScriptRunInfo.ScriptRunStatus == ScriptRunStatus.Running)
                        {
                            MessageService.ShowInfo(LocalMessageManager.Instance.GetMessage("console_current_script_is_running_waitting"), "通知");
                            return;
                        }
                        // This inner catch swallows clipboard errors without logging, so a failed
                        // read leaves the editor unchanged.
                        try
                        {
                            string clipboardText = string.Empty;
                            IDataObject idata = System.Windows.Clipboard.GetDataObject();
                            if (idata.GetDataPresent(DataFormats.Text))
                            {
                                clipboardText = (string)idata.GetData(DataFormats.Text);
                                // Assigning SelectedText replaces the selection, or inserts at the
                                // caret when nothing is selected.
                                UCTextBoxScript.box.TextBox_ScriptContent.SelectedText = clipboardText;
                            }
                            else
                            {
                                return;
                            }
                        }
                        catch { }
                    }
                    catch (Exception ex)
                    {
                        Lgr.Error(ex.Message);
                    }
                }));
            }
        }

        private RelayCommand _inputSelectAllCommand;

        /// <summary>
        /// 脚本内容文本框全选事件
        /// </summary>
        public RelayCommand InputSelectAllCommand
        {
            get
            {
                return _inputSelectAllCommand ?? (_inputSelectAllCommand = new RelayCommand(() =>
                {
                    UCTextBoxScript.box.TextBox_ScriptContent.SelectAll();
                }));
            }
        }

        /// <summary>
        /// 增量向输出文本框添加执行结果或信息
        /// </summary>
        /// <param name="result">执行结果或信息</param>
        public void AppendTextBoxResult(string result)
        {
            // Dispatcher.Invoke is synchronous, so a background caller such as the listener waits
            // until the text is appended and scrolled. The method can also be called from the UI
            // thread itself.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                UCTextBoxResult.TextBox_ExecuteResult.AppendText(result);
                UCTextBoxResult.TextBox_ExecuteResult.ScrollToEnd();
            }));
        }

        private string _scriptContent = "";
        /// <summary>
        /// TCL脚本内容
        /// </summary>
        public string ScriptContent
        {
            get { return _scriptContent; }
            set
            {
                _scriptContent = value;
                this.RaisePropertyChanged("ScriptContent");
            }
        }

        private string _executeResult = "";
        /// <summary>
        /// 脚本执行结果
        /// </summary>
        public string ExecuteResult
        {
            get { return _executeResult; }
            set
            {
                _executeResult = value;
                this.RaisePropertyChanged("ExecuteResult");
            }
        }

        private bool _startCommandEnabled = true;
        /// <summary>
        /// 开始按钮是否可用
        /// </summary>
        public bool StartCommandEnabled
        {
            get { return this._startCommandEnabled; }
            set
            {
                this._startCommandEnabled = value;
                this.RaisePropertyChanged("StartCommandEnabled");
            }
        }

        /// <summary>
        /// 暂停方法
        /// </summary>
        private void PauseMethod()
        {
            try
            {
                // Reached from the Pause button and from the listener on a tpause message. It acts
                // only while a thread handle is held.
                if (hThread != IntPtr.Zero)
                {
                    SetPauseButtonStatus();
                    SuspendThread(hThread);
                    IsWorking = false;
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
            }
        }

        /// <summary>
        /// 创建脚本方法
        /// </summary>
        private void CreateScript()
        {
            try
            {
                // Trimmed check: the save prompt appears only for content other than whitespace.
                if (!string.IsNullOrEmpty(ScriptContent.Trim()))
                {
                    ResultViewResult result
                        = MessageService.ShowThreeState(LocalMessageManager.Instance.GetMessage("console_confirm_script_is_saved"), null, "保存", "是", "否", "取消");
                    switch (result)
                    {
                        case ResultViewResult.Yes:
                            // SaveScriptAndClear empties the editor only when the file was
                            // written. A cancelled dialog leaves the text and the saved path
                            // unchanged.
                            SaveScriptAndClear();
                            break;

                        case ResultViewResult.No:
                            // Discards the text and forgets the path, so the next Save asks for a
                            // file name.
                            ScriptContent = string.Empty;
                            SaveScriptPath = string.Empty;
                            break;

                        default:
                            break;
                    }
                }
                else
                {
                    // An editor holding only whitespace is cleared without asking.
                    ScriptContent = string.Empty;
                    SaveScriptPath = string.Empty;
                    MessageService.ShowSuccess(LocalMessageManager.Instance.GetMessage("console_create_empty_script_success"));
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
            }
        }

        /// <summary>
        /// 发送命令到Socket线程
        /// </summary>
        /// <param name="message">发送的命令文本</param>
        private void ClientSendMsg(string message)
        {
            try
            {
                // This buffer is replaced on the next use by the encoded message, so the 4096 size
                // sets no limit.
                byte[] bufferForSend = new byte[4096];
                // ConsoleConsts.Port holds the port the current listener bound, so messages sent
                // here arrive at SocketListen.
                IPEndPoint ReceiveIp = new IPEndPoint(ConsoleConsts.IpAddress, ConsoleConsts.Port);

                // A new UDP socket is made on every call. ASCII encoding turns any character it
                // cannot encode into '?'.
                Socket tempSendSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, System.Net.Sockets.ProtocolType.Udp);
                bufferForSend = Encoding.ASCII.GetBytes(message);
                tempSendSocket.SendTo(bufferForSend, bufferForSend.Length, SocketFlags.None, ReceiveIp);
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
            }
        }

        /// <summary>
        /// 与串口收发数据的线程方法
        /// </summary>
        private void SocketListen()
        {
            try
            {
                int receivedLength;
                // Size comes from ConsoleConsts.SocketBuffer. The buffer is allocated again for
                // every datagram in the loop.
                byte[] bufferForRecive = new byte[ConsoleConsts.SocketBuffer];

                // Port 0 lets the system pick a free port, which is read back after Bind.
                IPEndPoint myAdress = new IPEndPoint(ConsoleConsts.IpAddress, 0);

                // The previous Execute's socket is closed, which ends that listener's loop below.
                Socket previousSocket = newSocket;
                Socket listenSocket = newSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, System.Net.Sockets.ProtocolType.Udp);
                if (previousSocket != null)
                {
                    previousSocket.Close();
                }
                newSocket.Bind(myAdress);
                
                // Published in shared state so ClientSendMsg targets this socket. A later Execute
                // overwrites it with its own listener's port.
                ConsoleConsts.Port = ((IPEndPoint)(newSocket.LocalEndPoint)).Port;
                IntPtr interp = interpreter._interp;
                // Registers the interpreter's commands with this port. Only after this returns is
                // TclIsRegedit raised, which releases the waiting script thread.
                CommonUtils.RegCommands(interp, ConsoleConsts.Port);

                TclIsRegedit = true;
                IPEndPoint sendIP = new IPEndPoint(ConsoleConsts.IpAddress, ConsoleConsts.Port);
                remotePoint = sendIP;

                // Loops until a later Execute's listener replaces and closes this socket. An error
                // while handling one datagram is logged, and the loop moves on to the next.
                while (listenSocket == newSocket)
                {
                    try
                    {
                        bufferForRecive = new byte[ConsoleConsts.SocketBuffer];
                        // Blocks for one datagram and rewrites remotePoint with its sender.
                        receivedLength = listenSocket.ReceiveFrom(bufferForRecive, ref remotePoint);
                        // Decoded as ASCII, so bytes above 127 become '?'.
                        string receivedText = System.Text.Encoding.ASCII.GetString(bufferForRecive, 0, receivedLength);
                        // Split on the triple-caret separator with empty pieces dropped; exactly
                        // four pieces are needed. For example 'a^^^puts^^^b^^^hi' gives type puts
                        // and content hi. '^^^puts^^^b^^^hi' gives only three pieces and is
                        // skipped without acknowledgment, as is content that itself contains the
                        // separator.
                        string[] pieces = receivedText.Split(new string[] { "^^^" }, System.StringSplitOptions.RemoveEmptyEntries);
                        if (pieces.Length != 4)
                            continue;

                        TclCmd tclCmd = new TclCmd();
                        tclCmd.type = pieces[1];
                        tclCmd.content = pieces[3];

                        // Types other than those listed are ignored and get no acknowledgment.
                        switch (tclCmd.type)
                        {
                            // puts and tputs both append the content unchanged, wait 10 ms, then
                            // acknowledge.
                            case "puts":
                                AppendTextBoxResult(tclCmd.content);
                                Thread.Sleep(10);
                                newSocket.SendTo(sendConfirmInfo, sendConfirmInfo.Length, SocketFlags.None, remotePoint);
                                break;
                            case "tputs":
                                AppendTextBoxResult(tclCmd.content);
                                Thread.Sleep(10);
                                newSocket.SendTo(sendConfirmInfo, sendConfirmInfo.Length, SocketFlags.None, remotePoint);
                                break;
                            case "tsend":
                                // tsend acknowledges first. It then raises SendCmdToTerminalEvent
                                // on this thread with the trimmed content plus a newline, and
                                // waits 800 ms before reading the next datagram.
                                TsendIsStart = true;
                                newSocket.SendTo(sendConfirmInfo, sendConfirmInfo.Length, SocketFlags.None, remotePoint);
                                SendCmdToTerminal(tclCmd.content.Trim() + "\n");

                                Thread.Sleep(800);
                                break;
                            case "treconnect":
                                // treconnect, tdisconnect and tpause act first and acknowledge 100
                                // ms later. tpause suspends the script thread through PauseMethod.
                                TerReConnect();
                                Thread.Sleep(100);
                                newSocket.SendTo(sendConfirmInfo, sendConfirmInfo.Length, SocketFlags.None, remotePoint);
                                break;
                            case "tdisconnect":
                                TerDisconnect();
                                Thread.Sleep(100);
                                newSocket.SendTo(sendConfirmInfo, sendConfirmInfo.Length, SocketFlags.None, remotePoint);
                                break;
                            case "tpause":
                                PauseMethod();
                                Thread.Sleep(100);
                                newSocket.SendTo(sendConfirmInfo, sendConfirmInfo.Length, SocketFlags.None, remotePoint);
                                break;
                            case "result":
                                // The trimmed content is placed on a new line in the output.
                                AppendTextBoxResult("\r\n" + tclCmd.content.Trim());
                                Thread.Sleep(10);
                                newSocket.SendTo(sendConfirmInfo, sendConfirmInfo.Length, SocketFlags.None, remotePoint);
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        Lgr.Error(ex.Message);
                    }
                    finally
                    {
                        // Runs after every datagram, including skipped ones, so TsendIsStart stays
                        // true only during the tsend case.
                        TsendIsStart = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
            }
        }

        /// <summary>
        /// 运行脚本线程方法
        /// </summary>
        /// <param name="ptr"></param>
        private void MyExecuteTCL(UIntPtr ptr)
        {
            try
            {
                // Needs ConsoleConsts.CurScriptRunInfo to be set; a null here throws into the
                // generic catch below.
                ConsoleConsts.CurScriptRunInfo.ScriptRunStatus = ScriptRunStatus.Running;
                IsWorking = true;
                DateTime startTime = DateTime.Now;    //计时
                // Polls TclIsRegedit every 100 ms for up to 5 seconds. If registration finishes
                // after 1.2 s, the wait ends at about the 13th check. If it has not finished
                // within 5 s, the failure message is shown and the script never runs.
                while ((DateTime.Now - startTime).TotalSeconds < 5)
                {
                    if (TclIsRegedit)
                    {
                        break;
                    }
                    System.Threading.Thread.Sleep(100);
                }
                if (!TclIsRegedit)
                {
                    MessageService.ShowInfo(LocalMessageManager.Instance.GetMessage("console_tcl_register_failed"), "通知");
                    return;
                }
                // Blocks this thread until the script returns. Pause and Resume suspend and resume
                // the thread in the middle of this call.
                tclResult = interpreter.TCL_ExecString(script);

                IsWorking = false;
                // A return code of 0 counts as success. Any other code shows the interpreter's
                // error info and ends the run as Failed.
                if (tclResult == 0)
                {
                    SetEndButtonStatus(true);

                    TclCmd tclCmd = new TclCmd();
                    tclCmd.type = "result";
                    tclCmd.content = "script is executed completely!";
                    // The completion notice is serialized to XML and sent through ClientSendMsg to
                    // the listener's port.
                    string tclCmdXml = SerializeHelper.XmlSerialize(tclCmd);
                    ClientSendMsg(tclCmdXml);

                    ConsoleConsts.CurScriptRunInfo.ScriptRunStatus = ScriptRunStatus.Succeed;
                    if (interpreter != null)
                    {
                        // The interpreter is deleted only after a successful run. After a failed
                        // run the field keeps it until the next Execute replaces it.
                        TclAPI.Tcl_DeleteInterp(interpreter._interp);
                    }
                }
                else
                {
                    // The error text is read from the interpreter, so this must run before the
                    // interpreter is deleted or replaced.
                    showErrorInfo(this, EventArgs.Empty);

                    SetEndButtonStatus(false);
                    ConsoleConsts.CurScriptRunInfo.ScriptRunStatus = ScriptRunStatus.Failed;
                }
            }
            catch (EvleliaException ex)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage(ex.ErrorCode));
            }
            catch (Exception ex)
            {
                // Only logged, as EvleliaException is: nothing may escape this native thread.
                Lgr.Error(ex.Message);
            }
        }

        #region 发送命令到终端触发事件

        public delegate void SendCmdToTerminalEventHandler(string cmd);
        public event SendCmdToTerminalEventHandler SendCmdToTerminalEvent;

        /// <summary>
        /// Raised from the listener thread for tsend, so handlers run off the UI thread.
        /// </summary>
        public void SendCmdToTerminal(string cmd)
        {
            if (SendCmdToTerminalEvent != null)
            {
                SendCmdToTerminalEvent(cmd);
            }
        }
        #endregion

        #region 重新连接已断开连接的设备触发事件
        /// <summary>
        /// 已断开连接的设备首次调用connect方法时触发的delegate
        /// </summary>
        public delegate void TerReConnectEventHandler();
        /// <summary>
        /// 已断开连接的设备首次调用connect方法时触发的事件
        /// </summary>
        public event TerReConnectEventHandler TerReConnectEvent;
        /// <summary>
        /// 已断开连接的设备首次调用connect方法时触发的事件执行方法
        /// </summary>
        public void TerReConnect()
        {
            // Raised from the listener thread when a treconnect message arrives.
            if (TerReConnectEvent != null)
            {
                TerReConnectEvent();
            }
        }
        #endregion

        #region 断开所有连接触发事件
        /// <summary>
        /// 首次调用disconnect方法时触发的delegate
        /// </summary>
        public delegate void TerDisconnectEventHandler();
        /// <summary>
        /// 首次调用disconnect方法时触发的事件
        /// </summary>
        public event TerDisconnectEventHandler TerDisconnectEvent;
        /// <summary>
        /// 首次调用disconnect方法时触发的事件执行方法
        /// </summary>
        public void TerDisconnect()
        {
            // Raised from the listener thread when a tdisconnect message arrives.
            if (TerDisconnectEvent != null)
            {
                TerDisconnectEvent();
            }
        }
        #endregion

        #region 运行脚本时记录当前控制台Session连接记录
        public delegate void RecordCurConsoleEventHandler();
        /// <summary>
        /// A public delegate field rather than an event, so any holder can also replace or invoke
        /// it. Execute calls it once per run.
        /// </summary>
        public RecordCurConsoleEventHandler RecordCurConsoleEvent;
        public void RecordCurConsole()
        {
            if (RecordCurConsoleEvent != null)
            {
                RecordCurConsoleEvent();
            }
        }
        #endregion

        #region 运行脚本过程控制台表格前置触发
        /// <summary>
        /// 前置或显示正在运行中字样的代理
        /// </summary>
        /// <param name="value"></param>
        public delegate void ShowTableControlEventHandler(bool value);
        public event ShowTableControlEventHandler ShowTableControlEvent;
        /// <summary>
        /// Raised with false before each file dialog and with true in that method's finally, so
        /// every false is followed by a true.
        /// </summary>
        public void ShowTableControl(bool value)
        {
            if (ShowTableControlEvent != null)
            {
                ShowTableControlEvent(value);
            }
        }
        #endregion

        private void showErrorInfo(object sender, EventArgs e)
        {
            // Turns bare newlines in the interpreter's error info into the platform newline, so
            // the output box shows separate lines.
            string errorInfo = interpreter.TCL_GetErrorInfo();
            errorInfo = errorInfo.Replace("\n", Environment.NewLine);
            AppendTextBoxResult(errorInfo);
        }

        #region 保存脚本方法
        /// <summary>
        /// 保存脚本
        /// </summary>
        private void SaveScript()
        {
            try
            {
                // Untrimmed check: only truly empty text is refused, so whitespace-only content is
                // saved.
                if (string.IsNullOrEmpty(ScriptContent))
                {
                    MessageService.ShowInfo(LocalMessageManager.Instance.GetMessage("console_confirm_saved_content_not_null"), "通知");
                    return;
                }
                //用户没有保存脚本时
                if (string.IsNullOrEmpty(SaveScriptPath))
                {
                    // First save of this text: blur the screen, ask for a path, write, and
                    // remember the path.
                    adornerHelper.ShowPopBlur();

                    ShowTableControl(false);

                    SaveFileDialog dialog = new SaveFileDialog();
                    dialog.Title = "保存";
                    dialog.DefaultExt = "tcl";
                    dialog.Filter = "Tcl脚本文件(*.tcl)|*.tcl";
                    dialog.InitialDirectory = AppDomain.CurrentDomain.BaseDirectory;
                    if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        string filePathName = dialog.FileName;
                        // The parent folder is created if it is missing, before the file is
                        // written.
                        string dirPath = new DirectoryInfo(filePathName).Parent.FullName;
                        if (!Directory.Exists(dirPath))
                        {
                            Directory.CreateDirectory(dirPath);
                        }

                        //创建文件
                        using (FileStream fs = new FileStream(filePathName, FileMode.Create))
                        {
                            // FileMode.Create truncates an existing file, so the file ends up
                            // holding exactly the editor text.
                            using (StreamWriter sw = new StreamWriter(fs))
                            {
                                sw.BaseStream.Seek(0, SeekOrigin.Begin);
                                sw.Write(ScriptContent);
                                sw.Close();
                            }
                        }

                        MessageService.ShowSuccess(LocalMessageManager.Instance.GetMessage("console_script_saved_success"));
                        // Stored only after a successful write; a cancelled dialog leaves the path
                        // empty.
                        SaveScriptPath = filePathName;
                    }
                }
                //已经保存过脚本时
                else
                {
                    // Known path: writes over it without a dialog. After an Open, this is the
                    // opened file.
                    string filePathName = SaveScriptPath;
                    string dirPath = new DirectoryInfo(filePathName).Parent.FullName;
                    if (!Directory.Exists(dirPath))
                    {
                        Directory.CreateDirectory(dirPath);
                    }

                    //创建文件
                    using (FileStream fs = new FileStream(filePathName, FileMode.Create))
                    {
                        using (StreamWriter sw = new StreamWriter(fs))
                        {
                            sw.BaseStream.Seek(0, SeekOrigin.Begin);
                            sw.Write(ScriptContent);
                            sw.Close();
                        }
                    }

                    MessageService.ShowSuccess(LocalMessageManager.Instance.GetMessage("console_script_saved_success"));
                    SaveScriptPath = filePathName;
                }
            }
            catch (EvleliaException ex)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage(ex.ErrorCode));
                // Unlike the other save paths, a failure here is also shown to the user.
                MessageService.ShowError(LocalMessageManager.Instance.GetMessage("console_script_saved_failed"), "通知");
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
                MessageService.ShowError(LocalMessageManager.Instance.GetMessage("console_script_saved_failed"), "通知");
            }
            finally
            {
                // Runs on every path, including the direct write, where no blur was shown.
                adornerHelper.HidePopupBlur();

                ShowTableControl(true);
            }
        }

        /// <summary>
        /// 保存脚本并清空脚本
        /// </summary>
        private void SaveScriptAndClear()
        {
            try
            {
                if (string.IsNullOrEmpty(ScriptContent))
                {
                    MessageService.ShowInfo(LocalMessageManager.Instance.GetMessage("console_confirm_saved_content_not_null"), "通知");
                    return;
                }
                adornerHelper.ShowPopBlur();

                ShowTableControl(false);
                SaveFileDialog dialog = new SaveFileDialog();
                dialog.DefaultExt = "tcl";
                dialog.Filter = "Tcl脚本文件(*.tcl)|*.tcl";
                dialog.InitialDirectory = AppDomain.CurrentDomain.BaseDirectory;
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Writing is delegated to the business service, which reports success as a
                    // bool. Only a successful write clears the editor.
                    if (_consoleBusinessService.SaveScript(ScriptContent, dialog.FileName))
                    {
                        MessageService.ShowSuccess(LocalMessageManager.Instance.GetMessage("console_script_saved_success"));
                        ScriptContent = string.Empty;
                    }
                    else
                    {
                        MessageService.ShowError(LocalMessageManager.Instance.GetMessage("console_script_saved_failed"), "通知");
                    }
                    // Cleared whenever a file was chosen, even if the write failed.
                    SaveScriptPath = string.Empty;
                }
            }
            catch (EvleliaException ex)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage(ex.ErrorCode));
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
            }
            finally
            {
                adornerHelper.HidePopupBlur();

                ShowTableControl(true);
            }
        }

        /// <summary>
        /// 另存为
        /// </summary>
        private void SaveScriptToOther()
        {
            try
            {
                if (string.IsNullOrEmpty(ScriptContent))
                {
                    MessageService.ShowInfo(LocalMessageManager.Instance.GetMessage("console_confirm_saved_content_not_null"), "通知");
                    return;
                }
                adornerHelper.ShowPopBlur();
                ShowTableControl(false);

                SaveFileDialog dialog = new SaveFileDialog();
                dialog.DefaultExt = "tcl";
                dialog.Filter = "Tcl脚本文件(*.tcl)|*.tcl";
                dialog.InitialDirectory = AppDomain.CurrentDomain.BaseDirectory;
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Saves a copy only. The editor text and SaveScriptPath stay as they were, so
                    // Save keeps writing to the old path.
                    if (_consoleBusinessService.SaveScript(ScriptContent, dialog.FileName))
                    {
                        MessageService.ShowSuccess(LocalMessageManager.Instance.GetMessage("console_script_saved_success"));
                    }
                    else
                    {
                        MessageService.ShowError(LocalMessageManager.Instance.GetMessage("console_script_saved_failed"), "通知");
                    }
                }
            }
            catch (EvleliaException ex)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage(ex.ErrorCode));
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
            }
            finally
            {
                adornerHelper.HidePopupBlur();

                ShowTableControl(true);
            }
        }

        /// <summary>
        /// 打开脚本
        /// </summary>
        private void OpenScript()
        {
            try
            {
                adornerHelper.ShowPopBlur();

                ShowTableControl(false);

                OpenFileDialog dialog = new OpenFileDialog();
                dialog.Filter = "Tcl脚本(*.tcl)|*.tcl";
                dialog.InitialDirectory = AppDomain.CurrentDomain.BaseDirectory;
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string fileName = dialog.FileName;
                    // Case-insensitive extension check. Returning here skips both the read and the
                    // usage record.
                    if (!fileName.ToLower().EndsWith(".tcl"))
                    {
                        MessageService.ShowInfo(LocalMessageManager.Instance.GetMessage("console_please_select_tcl_script"), "通知");
                        return;
                    }
                    try
                    {
                        // Read failures are only logged, and the editor keeps its previous text
                        // and path. The path is stored only after a successful read.
                        ScriptContent = _consoleBusinessService.OpenScript(fileName);
                        SaveScriptPath = fileName;
                    }
                    catch (Exception ex)
                    {
                        Lgr.Error(ex.Message);
                    }
                }
                // Hidden here and again in the finally, which covers the early return and any
                // exception.
                adornerHelper.HidePopupBlur();

                //创建记录线程
                System.Threading.Thread tempThread = new System.Threading.Thread(UserDataRecordThread);
                // The usage record starts whether the dialog was confirmed or cancelled.
                tempThread.Start();
            }
            catch (EvleliaException ex)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage(ex.ErrorCode));
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
            }
            finally
            {
                adornerHelper.HidePopupBlur();

                ShowTableControl(true);
            }
        }
        #endregion

        /// <summary>
        /// 记录用户脚本使用情况线程
        /// </summary>
        private void UserDataRecordThread()
        {
            // Reports one use of the console module to the user record service, on the caller's
            // thread.
            iur.RecordUserData("module_data", Constants.BiaoGanAccountName, Constants.BiaoGanAccountType
                , iur.GetModuleID("控制台"), "null", Constants.CURR_VERSION);
        }

        #region 按钮状态变化

        /// <summary>
        /// 开始运行按钮更改状态
        /// </summary>
        void SetStartButtonStatus()
        {
            // Running layout: the editor is locked, and only Pause and Stop are offered.
            ScriptTextBoxIsReadOnly = true;
            StartCommandEnabled = false;
            PauseCommandEnabled = true;
            ResumeCommandEnabled = false;
            EndCommandEnabled = true;
        }

        /// <summary>
        /// 暂停运行按钮更改状态
        /// </summary>
        void SetPauseButtonStatus()
        {
            // Paused layout: Resume takes the place of Pause, and Stop stays available.
            ScriptTextBoxIsReadOnly = true;
            StartCommandEnabled = false;
            PauseCommandEnabled = false;
            ResumeCommandEnabled = true;
            EndCommandEnabled = true;
        }

        /// <summary>
        /// 继续运行按钮更改状态
        /// </summary>
        void SetResumeButtonStatus()
        {
            // Same layout as the start of a run.
            ScriptTextBoxIsReadOnly = true;
            StartCommandEnabled = false;
            PauseCommandEnabled = true;
            ResumeCommandEnabled = false;
            EndCommandEnabled = true;
        }

        /// <summary>
        /// 终止运行按钮更改状态
        /// </summary>
        void SetEndButtonStatus(bool result)
        {
            // Idle layout: the editor is editable and only Start is enabled. result selects
            // Succeed or Failed, so Stop always records Failed. The method needs
            // ConsoleConsts.CurScriptRunInfo to be set.
            ScriptTextBoxIsReadOnly = false;
            StartCommandEnabled = true;
            PauseCommandEnabled = false;
            ResumeCommandEnabled = false;
            EndCommandEnabled = false;
            IsWorking = false;
            ConsoleConsts.CurScriptRunInfo.ScriptRunStatus = result ? ScriptRunStatus.Succeed : ScriptRunStatus.Failed;
        }
        #endregion
    }
}
