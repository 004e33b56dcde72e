/*
 * Runs a three-step link check wizard in a WPF view model. Each relay command first validates or
 * resets bindable state on the UI thread, then hands the slow work to a background thread. Step
 * one checks the chosen match mode (IP pair, MAC pair or custom ACL M and N), asks before
 * replacing an existing device, shows the temporary-device dialog and starts ExecuteOneStep with
 * that dialog's view model. Later commands start, stop and show the flow check, and export a
 * report. Shared state is the busy flags, ListBoxDataList, the step enable and expand flags and
 * the per-step result and message properties, which several commands clear together so no stale
 * result survives.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Maintenance.Model;
using Evlelia.Maintenance.View;
using log4net;
using MessageManager = Evlelia.Common.Model.LocalResource.LocalMessageManager;

namespace Evlelia.Maintenance.ViewModel
{
    public partial class LinkCheckViewModel : ViewModelBase
    {
        #region Properties

        #region RelayCommand

        /// <summary>
        /// Moves the wizard on from the preconditions step. All later-step state is wiped before
        /// the worker starts, so nothing from an earlier run stays visible while
        /// ExecuteNextStepCommand works.
        /// </summary>
        public RelayCommand NextStepCommand
        {
            get
            {
                // The ??= caches one command instance in _nextStepCommand, so a binding that reads
                // the property again gets the same command object.
                return _nextStepCommand ??= new RelayCommand(() =>
                {
                    try
                    {
                        // Inputs and every later step are disabled first, so the user cannot
                        // trigger another step while the background thread runs.
                        this.StepPreconditonEnabled = false;
                        this.StepTwoEnabled = false;
                        this.ShallExpandStepTwo = false;
                        this.StepThreeEnabled = false;
                        this.ShallExpandStepThree = false;
                        this.IsNextEnable = false;
                        this.IsStartLink = false;
                        this.IsStopLink = false;
                        this.IsCheckResult = false;
                        // Both statistics collections and all result texts and timings are
                        // cleared, and the time labels are collapsed, so the next run starts from
                        // an empty display.
                        this.FlowStatisticsDisplaysPositive.Clear();
                        this.FlowStatisticsDisplaysNegative.Clear();
                        this.DescResultPositive = "";
                        this.DescResultNegative = "";
                        this.StepFlowCheckDetails = "";
                        this.StopTiming = "";
                        this.StartTiming = "";
                        this.StopTimeVisibility = Visibility.Collapsed;
                        this.StartTimeVisibility = Visibility.Collapsed;
                        this.StepTwoResult = StepFlowStatisticsEnum.Default;
                        this.StepThreeResult = StepFlowStatisticsEnum.Default;
                        // Step one is shown as running with a "starting next step" message until
                        // the worker replaces the result.
                        this.StepOneResult = StepFlowStatisticsEnum.Run;
                        this.StepOneSuccessString = "开始执行下一步...";
                        // The work runs on a new thread so the UI thread stays responsive. The
                        // catch below only covers creating and starting the thread. An exception
                        // thrown inside ExecuteNextStepCommand is not caught by this handler.
                        Thread thread = new Thread(new ThreadStart(ExecuteNextStepCommand))
                        {
                            Priority = ThreadPriority.Normal
                        };
                        thread.Start();
                    }
                    catch (Exception e)
                    {
                        // A failure is both logged and shown to the user as an error dialog.
                        Lgr.Error(e);
                        _notifyService.ShowError(e.Message, "错误", null);
                    }
                });
            }
        }

        /// <summary>
        /// Step one has a result value plus separate success, run and fail texts. The setters are
        /// internal and use MvvmLight Set, which raises PropertyChanged only when the new value
        /// differs from the stored one.
        /// </summary>
        public StepFlowStatisticsEnum StepOneResult
        {
            get { return _stepOneResult; }
            internal set { Set(() => StepOneResult, ref _stepOneResult, value); }
        }

        public string StepOneSuccessString
        {
            get { return _stepOneSuccessString; }
            internal set { Set(() => StepOneSuccessString, ref _stepOneSuccessString, value); }
        }

        public string StepOneRunString
        {
            get { return _stepOneRunString; }
            internal set { Set(() => StepOneRunString, ref _stepOneRunString, value); }
        }

        public string StepOneFailString
        {
            get { return _stepOneFailString; }
            internal set { Set(() => StepOneFailString, ref _stepOneFailString, value); }
        }

        /// <summary>
        /// Step two's result and texts follow the same pattern as step one.
        /// </summary>
        public StepFlowStatisticsEnum StepTwoResult
        {
            get { return _stepTwoResult; }
            internal set { Set(() => StepTwoResult, ref _stepTwoResult, value); }
        }

        public string StepTwoSuccessString
        {
            get { return _stepTwoSuccessString; }
            internal set { Set(() => StepTwoSuccessString, ref _stepTwoSuccessString, value); }
        }

        public string StepTwoRunString
        {
            get { return _stepTwoRunString; }
            internal set { Set(() => StepTwoRunString, ref _stepTwoRunString, value); }
        }

        public string StepTwoFailString
        {
            get { return _stepTwoFailString; }
            internal set { Set(() => StepTwoFailString, ref _stepTwoFailString, value); }
        }

        /// <summary>
        /// Step three's result and texts follow the same pattern. ExportReportCommand writes
        /// StepThreeResult and StepThreeRunString directly.
        /// </summary>
        public StepFlowStatisticsEnum StepThreeResult
        {
            get { return _stepThreeResult; }
            internal set { Set(() => StepThreeResult, ref _stepThreeResult, value); }
        }

        public string StepThreeSuccessString
        {
            get { return _stepThreeSuccessString; }
            internal set { Set(() => StepThreeSuccessString, ref _stepThreeSuccessString, value); }
        }

        public string StepThreeRunString
        {
            get { return _stepThreeRunString; }
            internal set { Set(() => StepThreeRunString, ref _stepThreeRunString, value); }
        }

        public string StepThreeFailString
        {
            get { return _stepThreeFailString; }
            internal set { Set(() => StepThreeFailString, ref _stepThreeFailString, value); }
        }

        /// <summary>
        /// These are the four octet boxes of the source IP. StepOneCreateTempDeviceCommand trims
        /// them and joins them with dots before validating. Unlike the step properties, these
        /// setters raise PropertyChanged on every assignment, even when the value is unchanged.
        /// </summary>
        public string SourceIP1
        {
            get { return _sourceIP1; }
            set
            {
                _sourceIP1 = value;
                RaisePropertyChanged("SourceIP1");
            }
        }

        public string SourceIP2
        {
            get { return _sourceIP2; }
            set
            {
                _sourceIP2 = value;
                RaisePropertyChanged("SourceIP2");
            }
        }

        public string SourceIP3
        {
            get { return _sourceIP3; }
            set
            {
                _sourceIP3 = value;
                RaisePropertyChanged("SourceIP3");
            }
        }

        public string SourceIP4
        {
            get { return _sourceIP4; }
            set
            {
                _sourceIP4 = value;
                RaisePropertyChanged("SourceIP4");
            }
        }

        /// <summary>
        /// These are the four octet boxes of the destination IP, joined the same way as the source
        /// octets for validation.
        /// </summary>
        public string DestIP1
        {
            get { return _dest1; }
            set
            {
                _dest1 = value;
                RaisePropertyChanged("DestIP1");
            }
        }

        public string DestIP2
        {
            get { return _dest2; }
            set
            {
                _dest2 = value;
                RaisePropertyChanged("DestIP2");
            }
        }

        public string DestIP3
        {
            get { return _dest3; }
            set
            {
                _dest3 = value;
                RaisePropertyChanged("DestIP3");
            }
        }

        public string DestIP4
        {
            get { return _dest4; }
            set
            {
                _dest4 = value;
                RaisePropertyChanged("DestIP4");
            }
        }

        /// <summary>
        /// Both MAC fields are checked against the ffff-ffff-ffff pattern when the MAC mode is
        /// selected.
        /// </summary>
        public string SourceMacIP
        {
            get { return _sourceMacIP; }
            set
            {
                _sourceMacIP = value;
                RaisePropertyChanged("SourceMacIP");
            }
        }

        public string DestMacIP
        {
            get { return _destMacIP; }
            set
            {
                _destMacIP = value;
                RaisePropertyChanged("DestMacIP");
            }
        }
        
        /// <summary>
        /// These are the custom ACL values M and N. Step one requires both to be all digits and not
        /// equal.
        /// </summary>
        public string CustomACLM
        {
            get { return _customACLM; }
            set
            {
                _customACLM = value;
                RaisePropertyChanged("CustomACLM");
            }
        }
        
        public string CustomACLN
        {
            get { return _customACLN; }
            set
            {
                _customACLN = value;
                RaisePropertyChanged("CustomACLN");
            }
        }

        /// <summary>
        /// The positive and negative result descriptions are cleared to empty strings whenever a
        /// step is reset.
        /// </summary>
        public string DescResultPositive
        {
            get
            {
                return _descResultPositive;
            }
            set
            {
                _descResultPositive = value;
                RaisePropertyChanged("DescResultPositive");
            }
        }

        public string DescResultNegative
        {
            get
            {
                return _descResultNegative;
            }
            set
            {
                _descResultNegative = value;
                RaisePropertyChanged("DescResultNegative");
            }
        }

        /// <summary>
        /// The flow check detail text is cleared together with the result descriptions.
        /// </summary>
        public string StepFlowCheckDetails
        {
            get
            {
                return _stepFlowCheckDetails;
            }
            set
            {
                _stepFlowCheckDetails = value;
                RaisePropertyChanged("StepFlowCheckDetails");
            }
        }

        /// <summary>
        /// Step one validates the addresses for the selected mode, then opens the temporary-device
        /// dialog. A background run starts only if the dialog returns true. Any failure, whether in
        /// validation or in the dialog, re-enables the preconditions panel through the catch
        /// blocks.
        /// </summary>
        public RelayCommand StepOneCreateTempDeviceCommand
        {
            get
            {
                return _stepOneCreateTempDeviceCommand ??= new RelayCommand(() =>
                {
                    try
                    {
                        // The busy flags are tested in this order, and the first one that is set
                        // only shows a notice. No validation or dialog happens while any earlier
                        // operation is marked as running.
                        if (isSelectDevice)
                        {
                            _notifyService.ShowInfo("正在选择设备中!", "通知", null);
                        }
                        else if (isExecuteNextStep)
                        {
                            _notifyService.ShowInfo("正在获取前置条件", "通知", null);
                        }
                        else if (isExecuteCheckFlow)
                        {
                            _notifyService.ShowInfo("正在流统检测配置", "通知", null);
                        }
                        else if (isExecuteStopFlow)
                        {
                            _notifyService.ShowInfo("正在停止流统检测", "通知", null);
                        }
                        else if (isExecuteCheckResult)
                        {
                            _notifyService.ShowInfo("正在查看结果", "通知", null);
                        }
                        else
                        {
                            // The mode is chosen by comparing SourceAddressStr with the label text
                            // that SelectionChangedCommand assigns. Changing a label there without
                            // changing it here sends the input to the wrong branch; any other
                            // label falls into the ACL branch.
                            if ("源IP地址：".Equals(this.SourceAddressStr))
                            {
                                // Trim runs on each part, so a null octet throws here and the
                                // general catch handles it.
                                string sourceIpStr = string.Join(".", this.SourceIP1.Trim(), this.SourceIP2.Trim(), this.SourceIP3.Trim(), this.SourceIP4.Trim());
                                string destIpStr = string.Join(".", this.DestIP1.Trim(), this.DestIP2.Trim(), this.DestIP3.Trim(), this.DestIP4.Trim());
                                // Each octet must be 0 to 255, with exactly four parts. For
                                // example, an octet of 256 fails because 25[0-5] stops at 255 and
                                // 2[0-4]\d stops at 249. An empty box leaves two adjacent dots,
                                // which also fails. One- or two-digit forms such as 07 pass.
                                string ipRegex = @"^(((\d{1,2})|(1\d{2})|(2[0-4]\d)|(25[0-5]))\.){3}((\d{1,2})|(1\d{2})|(2[0-4]\d)|(25[0-5]))$";
                                // A failure marks step one as Fail and disables every later step
                                // and action before returning, so no dialog is shown.
                                if (!Regex.IsMatch(sourceIpStr, ipRegex) || !Regex.IsMatch(destIpStr, ipRegex))
                                {
                                    this.StepOneResult = StepFlowStatisticsEnum.Fail;
                                    this.StepOneFailString = "IP地址不能为空或者格式不正确";
                                    this.StepTwoEnabled = false;
                                    this.ShallExpandStepTwo = false;
                                    this.StepThreeEnabled = false;
                                    this.ShallExpandStepThree = false;
                                    this.IsNextEnable = false;
                                    this.IsStartLink = false;
                                    this.IsStopLink = false;
                                    this.IsCheckResult = false;
                                    return;
                                }
                                // After a valid input, any earlier failure mark and text on step
                                // one are cleared.
                                this.StepOneResult = StepFlowStatisticsEnum.Default;
                                this.StepOneFailString = string.Empty;
                            }
                            else if ("源MAC地址：".Equals(this.SourceAddressStr))
                            {
                                // The MAC must be three groups of four hex digits joined by
                                // hyphens, in either letter case, as in ffff-ffff-ffff.
                                // Colon-separated or six-pair forms fail.
                                string macRegex = @"^([0-9a-fA-F]{4}-){2}[0-9a-fA-F]{4}$";
                                if (!Regex.IsMatch(this.DestMacIP, macRegex) || !Regex.IsMatch(this.SourceMacIP, macRegex))
                                {
                                    this.StepOneResult = StepFlowStatisticsEnum.Fail;
                                    this.StepOneFailString = "MAC地址不能为空或者格式不正确(格式为ffff-ffff-ffff)";
                                    this.StepTwoEnabled = false;
                                    this.ShallExpandStepTwo = false;
                                    this.StepThreeEnabled = false;
                                    this.ShallExpandStepThree = false;
                                    this.IsNextEnable = false;
                                    this.IsStartLink = false;
                                    this.IsStopLink = false;
                                    this.IsCheckResult = false;
                                    return;
                                }
                                this.StepOneResult = StepFlowStatisticsEnum.Default;
                                this.StepOneFailString = string.Empty;
                            }
                            else //自定义ACL
                            {
                                // Blank or whitespace-only M or N is rejected first, with its own
                                // message, before the format check runs.
                                if (string.IsNullOrWhiteSpace(this.CustomACLM) || string.IsNullOrWhiteSpace(this.CustomACLN))
                                {
                                    this.StepOneResult = StepFlowStatisticsEnum.Fail;
                                    this.StepOneFailString = "自定义ACL的M,N不能为空";
                                    this.StepTwoEnabled = false;
                                    this.ShallExpandStepTwo = false;
                                    this.StepThreeEnabled = false;
                                    this.ShallExpandStepThree = false;
                                    this.IsNextEnable = false;
                                    this.IsStartLink = false;
                                    this.IsStopLink = false;
                                    this.IsCheckResult = false;
                                    return;
                                }
                                else if (!Regex.IsMatch(this.CustomACLM, @"^\d+$") || !Regex.IsMatch(this.CustomACLN, @"^\d+$") || this.CustomACLM.Equals(this.CustomACLN))
                                {
                                    // M and N must be digit-only strings and must not be equal.
                                    // The equality test compares the text, so 5 and 5 are rejected
                                    // while 5 and 6 pass.
                                    this.StepOneResult = StepFlowStatisticsEnum.Fail;
                                    this.StepOneFailString = "自定义ACL的M,N格式不为数字或者M,N的值不能相等";
                                    this.StepTwoEnabled = false;
                                    this.ShallExpandStepTwo = false;
                                    this.StepThreeEnabled = false;
                                    this.ShallExpandStepThree = false;
                                    this.IsNextEnable = false;
                                    this.IsStartLink = false;
                                    this.IsStopLink = false;
                                    this.IsCheckResult = false;
                                    return;
                                }
                                // Reaching this point means the ACL input is valid, so the earlier
                                // failure state is cleared.
                                this.StepOneResult = StepFlowStatisticsEnum.Default;
                                this.StepOneFailString = string.Empty;
                            }

                            // The flag records that the user agreed to replace the existing
                            // device. The replacement happens only after the dialog below is
                            // confirmed.
                            bool flag = false;
                            // When a device is already listed, the user is asked whether to
                            // replace it. Declining returns at once with nothing changed.
                            // Accepting still leaves the list intact until the dialog succeeds.
                            if (ListBoxDataList.Count > 0)
                            {
                                string content = string.Format("目前已添加一台设备,是否替换原有设备？");
                                if (_notifyService.ShowConfirm(content, "请确认", null))
                                {
                                    flag = true;
                                }
                                else
                                {
                                    return;
                                }
                            }

                            // The dialog's DataContext is cast with as, so a view model of another
                            // type gives null. The InitParam call would then throw into the catch
                            // below.
                            var window = new NewTempDeviceView();
                            var vm = window.DataContext as NewTempDeviceViewModel;

                            // The dialog gets its title from the localized message key
                            // maintenance_create_temp_device.
                            vm.InitParam(window, false, MessageManager.Instance.GetMessage("maintenance_create_temp_device"), false);
                            // Everything below runs only when ShowPopupEx returns true. Cancelling
                            // the dialog keeps the current list and step state, even after
                            // replacement was confirmed.
                            if (this._notifyService.ShowPopupEx(window))
                            {
                                // To replace the old device, the port protocol texts on
                                // devicedataList are reset to the "none" text. The first listed
                                // device is passed to InitFlash in delete mode, and then the whole
                                // list is cleared.
                                if (flag)
                                {
                                    this.devicedataList.ExitPortProtocolStr = "无";
                                    this.devicedataList.EnterPortProtocolStr = "无";
                                    var count = ListBoxDataList.Count;
                                    InitFlash(count, "delete", ListBoxDataList[0]);
                                    ListBoxDataList.Clear();
                                }

                                // All steps are reset and the preconditions panel is disabled, so
                                // only the ExecuteOneStep worker can move the wizard forward.
                                this.FlowStatisticsDisplaysPositive.Clear();
                                this.FlowStatisticsDisplaysNegative.Clear();
                                this.StepFlowCheckDetails = "";
                                this.DescResultPositive = "";
                                this.DescResultNegative = "";
                                this.StopTiming = "";
                                this.StartTiming = "";
                                this.StopTimeVisibility = Visibility.Collapsed;
                                this.StartTimeVisibility = Visibility.Collapsed;
                                this.StepTwoEnabled = false;
                                this.IsStartLink = false;
                                this.ShallExpandStepTwo = false;
                                this.StepThreeEnabled = false;
                                this.ShallExpandStepThree = false;
                                this.IsNextEnable = false;
                                this.IsStopLink = false;
                                this.IsCheckResult = false;
                                this.StepPreconditonEnabled = false;
                                this.StepOneResult = StepFlowStatisticsEnum.Default;
                                this.StepTwoResult = StepFlowStatisticsEnum.Default;
                                this.StepThreeResult = StepFlowStatisticsEnum.Default;
                                // The dialog's view model is passed as the thread argument, so
                                // ExecuteOneStep receives the values entered in the dialog.
                                var thread = new Thread(new ParameterizedThreadStart(ExecuteOneStep))
                                {
                                    Priority = ThreadPriority.Normal
                                };
                                thread.Start(vm);
                            }
                        }
                    }
                    catch (Common.Model.CustomException.EvleliaException e)
                    {
                        // Both catch blocks re-enable the preconditions panel, so the user can
                        // correct input and retry after an error.
                        this.StepPreconditonEnabled = true;
                        Lgr.Error(e.Message);
                        _notifyService.ShowError(e.Message, "错误", null);
                    }
                    catch (Exception e)
                    {
                        this.StepPreconditonEnabled = true;
                        Lgr.Error(e.Message);
                        _notifyService.ShowError(e.Message, "错误", null);
                    }
                });
            }
        }

        public RelayCommand EnterCheckedCommand
        {
            get
            {
                return _enterCheckedCommand ??= new RelayCommand(() =>
                {

                });
            }
        }

        public RelayCommand EnterUnCheckedCommand
        {
            get
            {
                return _enterUnCheckedCommand ??= new RelayCommand(() =>
                {

                });
            }
        }

        /// <summary>
        /// The selected index picks the match mode. It rewrites the two address labels that step
        /// one later compares, and shows exactly one input group.
        /// </summary>
        public RelayCommand<int> SelectionChangedCommand
        {
            get
            {
                return _selectionChangedCommand ??= new RelayCommand<int>(n =>
                {
                    try
                    {
                        switch (n)
                        {
                            // Index 0 is the IP mode. The label "源IP地址：" set here is the text that
                            // step one tests to choose IP validation.
                            case 0:
                                this.SourceAddressStr = "源IP地址：";
                                this.DestinationAddressStr = "目的IP地址：";
                                IpInputTextBoxIsVisible = Visibility.Visible;
                                MacInputTextBoxIsVisible = Visibility.Collapsed;
                                CustomACLIsVisible = Visibility.Collapsed;
                                NoticeTextBoxIsVisible = Visibility.Collapsed;
                                AclIsVisible = Visibility.Collapsed;
                                break;
                            // Index 1 is the MAC mode. Its label "源MAC地址：" selects the MAC
                            // validation branch.
                            case 1:
                                this.SourceAddressStr = "源MAC地址：";
                                this.DestinationAddressStr = "目的MAC地址：";
                                IpInputTextBoxIsVisible = Visibility.Collapsed;
                                MacInputTextBoxIsVisible = Visibility.Visible;
                                CustomACLIsVisible = Visibility.Collapsed;
                                NoticeTextBoxIsVisible = Visibility.Collapsed;
                                AclIsVisible = Visibility.Collapsed;
                                break;
                            // Index 2 is the custom ACL mode. It also shows the notice box. Its
                            // "M：" label matches neither address label, so step one uses the ACL
                            // branch.
                            case 2:
                                this.SourceAddressStr = "M：";
                                this.DestinationAddressStr = "N：";
                                IpInputTextBoxIsVisible = Visibility.Collapsed;
                                MacInputTextBoxIsVisible = Visibility.Collapsed;
                                CustomACLIsVisible = Visibility.Visible;
                                NoticeTextBoxIsVisible = Visibility.Visible;
                                AclIsVisible = Visibility.Collapsed;
                                break;
                            // Any other index leaves the labels and visibilities unchanged.
                            default:
                                break;
                        }

                    }
                    catch (Exception e)
                    {
                        Lgr.Error(e);
                        _notifyService.ShowError(e.Message, "错误", null);
                    }
                });
            }
        }

        /// <summary>
        /// Starts the flow statistics check. Direction markers on each device are hidden first,
        /// then the worker starts, and then InitFlash sets up the start animation.
        /// </summary>
        public RelayCommand StartCommand
        {
            get
            {
                return _startCommand ??= new RelayCommand(() =>
                {
                    try
                    {
                        // Only the left-first marker and the two arrows are hidden here.
                        // StopCommand also hides the left-last marker and turns off all flash
                        // flags.
                        foreach (DeviceDataList d in ListBoxDataList)
                        {
                            d.LeftFirstIsVisible = Visibility.Collapsed;
                            d.LeftArrowIsVisible = Visibility.Collapsed;
                            d.RightArrowIsVisible = Visibility.Collapsed;
                        }

                        // The device count is read before the thread starts and then passed to
                        // InitFlash.
                        var count = ListBoxDataList.Count;

                        // StartCheckFlowStatistics runs on its own thread. InitFlash is called
                        // right after Start, so it runs at the same time as the worker on the UI
                        // thread.
                        Thread thread = new Thread(new ThreadStart(StartCheckFlowStatistics))
                        {
                            Priority = ThreadPriority.Normal
                        };
                        thread.Start();
                        InitFlash(count, "start", null);
                    }
                    catch (Common.Model.CustomException.EvleliaException e)
                    {
                        // For EvleliaException, the dialog shows the localized message looked up
                        // by ErrorCode, not the exception text. Other exceptions show e.Message.
                        Lgr.Error(e);
                        _notifyService.ShowError(MessageManager.Instance.GetMessage(e.ErrorCode), "错误", null);
                    }
                    catch (Exception e)
                    {
                        Lgr.Error(e);
                        _notifyService.ShowError(e.Message, "错误", null);
                    }
                });
            }
        }

        /// <summary>
        /// Shows the check results through CheckResultDisplay on a background thread. The command
        /// itself changes no state.
        /// </summary>
        public RelayCommand ChectResultDisplayCommand
        {
            get
            {
                return _chectResultDisplayCommand ??= new RelayCommand(() =>
                {
                    try
                    {
                        Thread thread = new Thread(new ThreadStart(CheckResultDisplay))
                        {
                            Priority = ThreadPriority.Normal
                        };
                        thread.Start();
                    }
                    catch (Exception e)
                    {
                        Lgr.Error(e);
                        _notifyService.ShowError(e.Message, "错误", null);
                    }
                });
            }
        }

        /// <summary>
        /// Stops the flow check. Every device first has manipulation disabled, all three flash
        /// flags cleared and all four markers hidden, and then StopCheckFlowStatistics starts.
        /// </summary>
        public RelayCommand StopCommand
        {
            get
            {
                return _stopCommand ??= new RelayCommand(() =>
                {
                    try
                    {
                        foreach (DeviceDataList d in ListBoxDataList)
                        {
                            d.IsManipulationEnabled = false;
                            d.IsFirstLeftFlash = false;
                            d.IsFirstRightFlash = false;
                            d.IsLastFlash = false;
                            d.LeftFirstIsVisible = Visibility.Collapsed;
                            d.LeftArrowIsVisible = Visibility.Collapsed;
                            d.RightArrowIsVisible = Visibility.Collapsed;
                            d.LeftLastIsVisible = Visibility.Collapsed;
                        }
                        Thread thread = new Thread(new ThreadStart(StopCheckFlowStatistics))
                        {
                            Priority = ThreadPriority.Normal
                        };
                        thread.Start();
                    }
                    catch (Exception e)
                    {
                        Lgr.Error(e);
                        _notifyService.ShowError(e.Message, "错误", null);
                    }
                });
            }
        }

        /// <summary>
        /// Exports the step-three report. The running state is shown and the export button is
        /// disabled before HandleExportReportCommand starts, so a second click cannot start another
        /// export.
        /// </summary>
        public RelayCommand ExportReportCommand
        {
            get
            {
                return _exportReportCommand ??= new RelayCommand(() =>
                {
                    try
                    {
                        // The new thread is stored in the shared thread field under lock(this), so
                        // the assignment and start happen as one step for any code that locks the
                        // same object.
                        lock (this)
                        {
                            this.StepThreeResult = StepFlowStatisticsEnum.Run;
                            this.StepThreeRunString = "正在导出报告...";
                            this.IsExportEnable = false;

                            thread = new Thread(new ThreadStart(HandleExportReportCommand));
                            thread.Priority = ThreadPriority.Normal;
                            thread.Start();
                        }
                    }
                    catch (Exception e)
                    {
                        // If starting the export fails, step three is marked Fail with an export
                        // error text and the export button is enabled again.
                        this.StepThreeResult = StepFlowStatisticsEnum.Fail;
                        this.StepThreeRunString = "导出报告出错";
                        this.IsExportEnable = true;
                        Lgr.Error(e);
                        _notifyService.ShowError(e.Message, "错误", null);
                    }
                });
            }
        }


        #endregion

        #endregion

        #region 新增设备命令
        #region 删除命令

        /// <summary>
        /// Resets the whole wizard and passes the chosen device to InitFlash in delete mode. It is
        /// blocked while any of the four run flags is set. Unlike step one, it does not check
        /// isSelectDevice.
        /// </summary>
        public RelayCommand<DeviceDataList> DeleteDeviceCommand
        {
            get
            {
                return _deleteDeviceCommand ??= new RelayCommand<DeviceDataList>(p =>
                {
                    try
                    {
                        // A running operation only shows a notice, and a null parameter does
                        // nothing.
                        if (isExecuteNextStep)
                        {
                            _notifyService.ShowInfo("正在获取前置条件", "通知", null);
                        }
                        else if (isExecuteCheckFlow)
                        {
                            _notifyService.ShowInfo("正在流统检测配置", "通知", null);
                        }
                        else if (isExecuteStopFlow)
                        {
                            _notifyService.ShowInfo("正在停止流统检测", "通知", null);
                        }
                        else if (isExecuteCheckResult)
                        {
                            _notifyService.ShowInfo("正在查看结果", "通知", null);
                        }
                        else if (p != null)
                        {
                            // This is the same reset as after a successful dialog in step one,
                            // except that the preconditions panel is enabled again so a new device
                            // can be added.
                            this.FlowStatisticsDisplaysPositive.Clear();
                            this.FlowStatisticsDisplaysNegative.Clear();
                            this.StepFlowCheckDetails = "";
                            this.DescResultPositive = "";
                            this.DescResultNegative = "";
                            this.StopTiming = "";
                            this.StartTiming = "";
                            this.StopTimeVisibility = Visibility.Collapsed;
                            this.StartTimeVisibility = Visibility.Collapsed;
                            this.StepTwoEnabled = false;
                            this.IsStartLink = false;
                            this.ShallExpandStepTwo = false;
                            this.StepThreeEnabled = false;
                            this.ShallExpandStepThree = false;
                            this.IsNextEnable = false;
                            this.IsStopLink = false;
                            this.IsCheckResult = false;
                            this.StepPreconditonEnabled = true;
                            this.StepOneResult = StepFlowStatisticsEnum.Default;
                            this.StepTwoResult = StepFlowStatisticsEnum.Default;
                            this.StepThreeResult = StepFlowStatisticsEnum.Default;
                            // The port protocol texts on devicedataList go back to the "none"
                            // text, the same as in the replace path of step one.
                            devicedataList.ExitPortProtocolStr = "无";
                            devicedataList.EnterPortProtocolStr = "无";
                            var count = ListBoxDataList.Count;
                            // The count is read before InitFlash, so InitFlash receives the list
                            // size as it was before the delete.
                            InitFlash(count, "delete", p);
                        }
                    }
                    catch (Exception e)
                    {
                        Lgr.Error(e);
                        _notifyService.ShowError(e.Message, "错误", null);
                    }
                });
            }
        }
            #endregion
            #region 上移命令
        /// <summary>
        /// Moves a device one place up by swapping it with its predecessor. For example, shifting B
        /// in [A, B, C] gives [B, A, C].
        /// </summary>
        public RelayCommand<DeviceDataList> ShiftUpDeviceCommand
        {
            get
            {
                return _shiftUpDeviceCommand ??= new RelayCommand<DeviceDataList>(p =>
                {
                    try
                    {
                        if (p != null)
                        {
                            var count = ListBoxDataList.Count;
                            // Entries are found by reference equality. Only the first match is
                            // swapped, and the return stops the loop right after it.
                            for (var i = 0; i < count; i++)
                            {
                                if (ListBoxDataList[i] == p)
                                {
                                    // The neighbour is held in the dvlist field during the swap.
                                    // The list length stays the same, so the earlier count is
                                    // still valid for InitFlash.
                                    dvlist = ListBoxDataList[i - 1];
                                    ListBoxDataList[i - 1] = p;
                                    ListBoxDataList[i] = dvlist;
                                    InitFlash(count, null, null);
                                    return;
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Lgr.Error(e);
                        _notifyService.ShowError(e.Message, "错误", null);
                    }
                });
            }
        }
        #endregion
            #region 下移命令
        /// <summary>
        /// Moves a device one place down by swapping it with its successor. For example, shifting B
        /// in [A, B, C] gives [A, C, B].
        /// </summary>
        public RelayCommand<DeviceDataList> ShiftDownDeviceCommand
        {
            get
            {
                return _shiftDownDeviceCommand ??= new RelayCommand<DeviceDataList>(p =>
                {
                    try
                    {
                        if (p != null)
                        {
                            var count = ListBoxDataList.Count;
                            for (var i = 0; i < count; i++)
                            {
                                if (ListBoxDataList[i] == p)
                                {
                                    // The swap mirrors the shift-up command with i + 1, again
                                    // using dvlist as the temporary holder, and then refreshes the
                                    // markers through InitFlash.
                                    dvlist = ListBoxDataList[i + 1];
                                    ListBoxDataList[i + 1] = p;
                                    ListBoxDataList[i] = dvlist;
                                    InitFlash(count, null, null);
                                    return;
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Lgr.Error(e);
                        _notifyService.ShowError(e.Message, "错误", null);
                    }
                });
            }
        }
        #endregion
        #endregion
    }
}
