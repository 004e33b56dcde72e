/*
 * Runs the two passes of the bulletin check. ExecuteNextStep takes one device under a resource
 * lock, logs in, reads its type and version and adds that device's entries to TechAnnounceList.
 * HandleStartCheckCommand then walks that list and calls ExecuteStartCheck for each entry whose
 * device linked and has a type. ExecuteStartCheck locks the device again, logs in afresh, checks
 * fitness for non-shell devices, runs the pre-condition and analysis scripts, and leaves a
 * TechAnnoCheckState (1 clean, 2 failed, 4 problem found) and one content on the entry. Both
 * passes release the resource and log out in finally, and the isStop flag, checked between
 * entries, hands the reached count to SetStatusAfterStopCommand.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.Model.Res;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.Utils;
using Evlelia.Common.Utils.Communication;
using Evlelia.DeviceCommuniactionModule;
using Evlelia.Maintenance.Model;
using Evlelia.Maintenance.Util;
using log4net;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Data.SqlTypes;
using System.Linq;
using System.Threading;
using System.Windows;

namespace Evlelia.Maintenance.ViewModel
{
    public partial class TechnologyAnnouncementViewModel:ViewModelBase
    {
        /// <summary>
        /// 准备执行下一步操作
        /// </summary>
        /// <param name="devicePara"></param>
        public void ExecuteNextStep(Device devicePara)
        {
            Lgr.DebugFormat("ExecuteNextStep");
            // lock(this) lets only one call on this view model log in and read a device at a time.
            lock (this)
            {
                // usedObj identifies this call's resource, so finally releases exactly that
                // resource.
                object usedObj = new object();
                ResBase resObj = null;
                string message = string.Empty;
                NewDeviceCommunication newDevCommunication = null;
                try
                {
                    string deviceName = string.Empty;
                    if (devicePara.IsTempDevice == true)
                    {
                        // Temp devices take their display name from GetDeviceCompositeName, stored
                        // ones from CompositeName; devNum and CheckedDevices.Count fill the
                        // "device n of m" progress text.
                        deviceName = string.Format(@"正在初步筛选设备""{0}""的公告...（当前是第 {1} 台设备，共 {2} 台设备.）",
  GetDeviceCompositeName(devicePara), devNum, CheckedDevices.Count);
                    }
                    else
                    {
                        deviceName = string.Format(@"正在初步筛选设备""{0}""的公告...（当前是第 {1} 台设备，共 {2} 台设备.）",
                       devicePara.CompositeName, devNum, CheckedDevices.Count);
                    }
                    //触发发射源UI设备为初始化状态
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        this.StepTwoOperateString = deviceName;
                        this.StepTwoResult = StepTwoResultEnum.Running;
                    }));
                    //获取资源
                    if (devicePara.IsTempDevice == true && devicePara.ConnectionType == ConnectionType.COM)
                    {
                        // A temp device on a serial line locks its COM port; every other device
                        // locks the device itself. Both use Normal usage.
                        resObj = new ResDeviceCom(tempDeviceVm.ComVm.Port, usedObj, ResUsageType.Normal, LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.ERROR_CODE_DEVICERES_TECHANNOPRECHECK_RUNNING, deviceName));
                    }
                    else
                    {
                        resObj = new ResDevice(devicePara, usedObj, ResUsageType.Normal, LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.ERROR_CODE_DEVICERES_TECHANNOPRECHECK_RUNNING, deviceName));
                    }
                    string intramsg = string.Empty;
                    
                    //将资源添加进资源管理器
                    if (!_resService.TryAddRes(resObj, ref intramsg))
                    {
                        // When the resource is already held, the device is marked failed with the
                        // holder's message and gets one error entry; the return still runs
                        // finally.
                        Lgr.Info(intramsg);
                        devicePara.DeviceLinkState = 2;
                        devicePara.DeviceLinkStateDescription = intramsg;
                        DisplayTechAnnoceListFilterForError(devicePara, intramsg);
                        return;
                    }
                    //通过设备连接管理器连接设备
                    if (devicePara.IsTempDevice == true)
                    {
                        // Temp MSC, NGN, soft-switch and NFV devices use the plain login from the
                        // temp form; other temp devices use the quick-collection login, which also
                        // sets the temp link state.
                        if (devicePara.DeviceType == DeviceType.MSC || devicePara.DeviceType == DeviceType.NGN || devicePara.DeviceType == DeviceType.VSOFTSW || (devicePara.IsTempDevice == true && devicePara.DeviceType == DeviceType.NFV))
                        {
                            Lgr.DebugFormat("vm==DeviceType:{0}", devicePara.DeviceType);
                            newDevCommunication = LoginDeviceNewNet(tempDeviceVm);
                        }
                        else
                        {
                            Lgr.DebugFormat("vm==IsTempDevice:{0}", devicePara.IsTempDevice);
                            if (tempDeviceVm == null)
                            {
                                // The temp view model is fetched from the locator when it is not
                                // set yet.
                                tempDeviceVm = ServiceLocator.Current.GetInstance<NewTempDeviceViewModel>();
                            }
                            newDevCommunication = LoginDevice(tempDeviceVm);
                        }

                    }
                    else if (devicePara.DeviceType == DeviceType.MSC || devicePara.IsCASDevice == true || devicePara.DeviceType == DeviceType.NGN || devicePara.IsVCFCDevice == true || devicePara.DeviceType == DeviceType.VSOFTSW || devicePara.DeviceType == DeviceType.NFV)
                    {
                        // Stored shell hosts, soft switches and NFV log in without the super
                        // password.
                        newDevCommunication = LoginDeviceNewNet(devicePara);
                    }
                    else
                    {
                        Lgr.DebugFormat("vm==else:{0}", "设备管理");
                        newDevCommunication = LoginDevice(devicePara);
                    }
                    //获取厂家类型,版本
                    if (newDevCommunication != null)
                    {
                        // The reader is chosen by device kind; MSC is read like CAS and NGN like
                        // VCFC.
                        if (devicePara.DeviceType == DeviceType.MSC || devicePara.IsCASDevice == true)
                        {
                            GetTypeAndVersionForCAS(newDevCommunication, devicePara);
                        }
                        else if (devicePara.DeviceType == DeviceType.NGN || devicePara.IsVCFCDevice == true)
                        {
                            GetTypeAndVersionForVCFC(newDevCommunication, devicePara);
                        }
                        else if(devicePara.DeviceType == DeviceType.VSOFTSW)
                        {
                            GetTypeAndVersionForS1020V(newDevCommunication, devicePara);
                        }
                        else if (devicePara.DeviceType == DeviceType.NFV)
                        {
                            GetTypeAndVersionForNFV(newDevCommunication, devicePara);
                        }
                        else
                        {
                            GetTypeAndVersion(devicePara, newDevCommunication);
                        }

                        // 获取设备公告信息为空后，需生成（公告类型为“无技术公告”类型）新公告信息
                        if (string.IsNullOrWhiteSpace(devicePara.DeviceTechAnnoType) || string.IsNullOrWhiteSpace(devicePara.DeviceTechAnnoVersion))
                        {
                            // A blank type or version gives one entry without a bulletin.
                            DisplayTechAnnoceListFilterWithoutDeviceType(devicePara);
                        }
                        else
                        {
                            // Otherwise the library lookup adds one entry per matching bulletin,
                            // or the placeholder entry when none matches.
                            var techAnnoPaths = GetTechAnnoPathFromScriptLib(devicePara.DeviceTechAnnoType);
                            DisplayTechAnnoceListFilterWithDeviceType(devicePara, techAnnoPaths);
                        }
                    }
                    else
                    {
                        // A failed login gives one bare entry, which carries state 2 from the
                        // login.
                        DisplayTechAnnoceListFilterWithoutDeviceType(devicePara);
                    }
                }
                catch (EvleliaException e)
                {
                    // Each failure becomes one error entry with state 2, so the device still
                    // appears in the list and the scan skips it.
                    message = LocalMessageManager.Instance.GetMessage(e.ErrorCode);
                    Lgr.Error(message);
                    DisplayTechAnnoceListFilterForError(devicePara, message);
                }
                catch (EvleliaDeviceConnException e)
                {
                    message = string.Format(LocalMessageManager.Instance.GetMessage(e.ErrorCode, e.Reason));
                    Lgr.Error(message);
                    DisplayTechAnnoceListFilterForError(devicePara, message);
                }
                catch (Exception ex)
                {
                    message = LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.CHECK_GET_DEVICE_INFORMATION_FAIL);
                    Lgr.Error(ex.Message);
                    DisplayTechAnnoceListFilterForError(devicePara, message);
                }
                finally
                {
                    //删除资源
                    _resService.DeleteRes(usedObj);
                    // The resource is released and the session closed on every path, so the scan
                    // can lock and log in again later.
                    if (newDevCommunication != null)
                    {
                        newDevCommunication.Logout();
                    }
                }
            }
        }
       
        /// <summary>
        /// 批量扫描技术公告
        /// </summary>
        private void HandleStartCheckCommand()
        {
            // techAnnoNum is one more than the entries started, so techAnnoNum-1 is the reached
            // count passed as stopFlag. Example: a stop seen before the third entry gives 2; a
            // stop seen right after the second entry's scripts also gives 2.
            int techAnnoNum = 1;
            isChecking = true;
            isStop = false;

            // Walks the list built by ExecuteNextStep; isStop, set elsewhere, is checked before
            // each entry.
            foreach (var techAnnounce in TechAnnounceList)
            {
                if (isStop)
                {
                    SetStatusAfterStopCommand(techAnnoNum-1);
                    SetReviewResultEanbled();

                    StepTwoOperateString = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_stepTwoOperateStringStopSuccessTip");
                    StepTwoResult = StepTwoResultEnum.Success;
                    isChecking = false;

                    return;
                }
                
                // The selection is set on the UI thread so the view follows the current entry; the
                // property is then read back for the log text.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    SelectedTechAnnoItem = techAnnounce;
                }));
                SelectedTechAnnoItem.TechAnnoCheckResultDecription = string.Format(@"设备名：{0}开始技术公告扫描...", techAnnounce.TargetDevice.DeviceName);
                techAnnoNum++;

                // Entries whose device failed the pre-check get state 2 without a new login.
                if (techAnnounce.TechAnnoDeviceLinkState == 2)
                {
                    //对临时设备进行特殊处理
                    if (techAnnounce.TechAnnoDeviceLinkStateDecription.Contains(@"请确认设备属性中配置信息是否正确"))
                    {
                        // The temp-device configuration hint keeps its own text; any other failure
                        // gets the cannot-connect text below.
                        techAnnounce.TechAnnoCheckState = 2;
                        techAnnounce.TechAnnoCheckResultDecription = techAnnounce.TechAnnoDeviceLinkStateDecription;
                    }
                    else
                    {
                        techAnnounce.TechAnnoCheckState = 2;
                        techAnnounce.TechAnnoCheckResultDecription = string.Format(@"设备名：{0}技术公告扫描失败，原因：无法连接该设备致公告扫描失败！", SelectedTechAnnoItem.TargetDevice.DeviceName);
                    }
                }
                else if (string.IsNullOrWhiteSpace(techAnnounce.TargetDevice.DeviceTechAnnoType))
                {
                    // A device that linked but has no type gets state 2 with the info-failed text.
                    techAnnounce.TechAnnoCheckState = 2;
                    techAnnounce.TechAnnoCheckResultDecription = string.Format(@"设备名：{0}技术公告扫描失败，原因：技术公告信息获取失败！", SelectedTechAnnoItem.TargetDevice.DeviceName);
                }
                else
                {
                    // A thread runs UserDataRecordThread for each entry that gets this far;
                    // nothing waits for it.
                    Thread userRecordThread = new Thread(UserDataRecordThread);
                    userRecordThread.Start();
                    // The placeholder entry is matched by its text, the same literal as
                    // NoTechAnnoName. It is marked clean with that text as its content, and no
                    // script runs.
                    if (techAnnounce.TechAnnoName.Trim() == @"恭喜，技术公告库中暂无涉及此设备的技术公告，请放心使用！")
                    {

                        techAnnounce.TechAnnoCheckState = 1;
                        string result = @"恭喜，技术公告库中暂无涉及此设备的技术公告，请放心使用！";
                        techAnnounce.TechAnnoCheckResultDecription = result;
                        var techAnnoContentWrong = new TechAnnoContent(string.Empty,
                            result, result, result, result, string.Empty);
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            techAnnounce.TechAnnoContentList.Add(techAnnoContentWrong);
                        }));
                    }
                    else
                    {
                        // Runs on the scan thread. isStop is checked again afterwards, so a stop
                        // during a long script takes effect before the next entry.
                        ExecuteStartCheck(SelectedTechAnnoItem);
                        if (isStop)
                        {
                            SetStatusAfterStopCommand(techAnnoNum - 1);
                            SetReviewResultEanbled();

                            StepTwoOperateString = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_stepTwoOperateStringStopSuccessTip");
                            StepTwoResult = StepTwoResultEnum.Success;
                            isChecking = false;

                            return;
                        }
                    }

                }
            }

            // Normal end: review is enabled and the step is shown as complete.
            SetReviewResultEanbled();

            StepTwoOperateString = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_stepTwoOperateStringCompleteTip");
            StepTwoResult = StepTwoResultEnum.Success;
            isChecking = false;
        }

        //执行实际的检查公告操作
        private void ExecuteStartCheck(object objPara)
        {
            // usedObj identifies this run's resource; techAnnoContentWrong holds whichever single
            // content the outcome adds to the entry.
            string checkRes = string.Empty;
            Device device = null;
            object usedObj = new object();
            ResBase resObj = null;
            NewDeviceCommunication newDevCommunication = null;

            var techAnnounce = (TechAnnounce)objPara;
            TechAnnoContent techAnnoContentWrong = null;
            try
            {
                // State 0 marks the entry as running until one of the outcomes below sets 1, 2 or
                // 4.
                techAnnounce.TechAnnoCheckState = 0;
                // The device is looked up again by the entry's composite name.
                device = GetDeviceByCompositeName(techAnnounce.TechAnnoDeviceName);
                // A bulletin's scripts sit beside its base path with fixed suffixes, in the same
                // way as its .description.txt.
                string script_checkCpuMemory = techAnnounce.TechAnnoScriptPath + ".checkCpuMemory.py";
                string script_preCondition = techAnnounce.TechAnnoScriptPath + ".preCondition.py";
                string script_analysis = techAnnounce.TechAnnoScriptPath + ".analysis.py";

                string preConScript_ext =  techAnnounce.TechAnnoScriptPath + ".preConditionExt.txt";            //前置条件xml化、结构化文件
                string preConScriptPY_ext = techAnnounce.TechAnnoScriptPath + ".preConditionExt.py";           //前置条件py化后的文件                

                string deviceTechAnnoVersion = techAnnounce.TechAnnoDeviceVersion;
                
//准备规则库客户端与设备的通讯材料
                techAnnounce.TechAnnoCheckResultDecription += "\n" + string.Format(@"设备名：{0}开始资源互斥检查", techAnnounce.TargetDevice.DeviceName);
                // A COM temp device locks its port with Normal usage; any other device is locked
                // with Update usage and the start-check message.
                if ((techAnnounce.TargetDevice.IsTempDevice == true) && (tempDeviceVm.ConnectionType == ConnectionType.COM))
                {
                    resObj = new ResDeviceCom(tempDeviceVm.ComVm.Port, usedObj, ResUsageType.Normal, LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.ERROR_CODE_DEVICERES_TECHANNOPRECHECK_RUNNING, techAnnounce.TargetDevice.CompositeName));
                }
                else
                {
                    resObj = new ResDevice(techAnnounce.TargetDevice, usedObj, ResUsageType.Update, LocalMessageManager.Instance.GetMessage(EvleliaMaintenanceErrorCode.ERROR_CODE_DEVICERES_TECHANNOPRESTARTCHECK_RUNNING, techAnnounce.TargetDevice.CompositeName));
                }
                string resIntraMsg = string.Empty;
                // A busy resource fails the entry with state 2 and the holder's message as its
                // content; the return still runs finally.
                if (!_resService.TryAddRes(resObj, ref resIntraMsg))
                {

                    Lgr.Info(resIntraMsg);
                    techAnnounce.TechAnnoCheckState = 2;
                    checkRes = string.Format(@"设备名：{0}技术公告扫描失败，原因：{1}", techAnnounce.TargetDevice.CompositeName, resIntraMsg);
                    techAnnounce.TechAnnoCheckResultDecription += "\n" + checkRes;
                    techAnnoContentWrong = new TechAnnoContent(string.Empty, checkRes, checkRes, checkRes, checkRes, string.Empty);
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        techAnnounce.TechAnnoContentList.Add(techAnnoContentWrong);
                    }));

                    return;
                }
                else
                {
                    techAnnounce.TechAnnoCheckResultDecription += "\n" + string.Format(@"设备名：{0}资源互斥检查成功", techAnnounce.TargetDevice.DeviceName);
                }

                //通过设备连接管理器连接设备   
                if (device.IsTempDevice == true)
                {
                    // Every temp shell host, soft switch or NFV device uses the plain login from
                    // the temp form; other temp devices use the quick-collection login.
                    if (device.DeviceType == DeviceType.MSC || device.DeviceType == DeviceType.NGN || device.DeviceType == DeviceType.VSOFTSW ||
                           device.DeviceType == DeviceType.NFV || device.IsCASDevice == true || device.IsVCFCDevice == true)
                    {
                        newDevCommunication = LoginDeviceNewNet(tempDeviceVm);
                    }
                    else
                    {
                        newDevCommunication = LoginDevice(tempDeviceVm);
                    }
                }
                else if (device.DeviceType == DeviceType.MSC || device.IsCASDevice == true || device.DeviceType == DeviceType.NGN ||
                    device.IsVCFCDevice == true || device.DeviceType == DeviceType.VSOFTSW || device.DeviceType == DeviceType.NFV)
                {
                    // Stored devices follow the same split as in ExecuteNextStep.
                    newDevCommunication = LoginDeviceNewNet(device);
                }
                else
                {
                    newDevCommunication = LoginDevice(device);
                }

                int _apply = 0;
                //CAS、VCFC进行设备适用检查时，可不用脚本进行检查
                if (device.IsCASDevice == true || device.DeviceType == DeviceType.MSC || device.DeviceType == DeviceType.NGN ||
                    device.IsVCFCDevice == true || device.DeviceType == DeviceType.VSOFTSW || device.DeviceType == DeviceType.NFV)
                {
                    // 4 skips the fitness script for these kinds and falls into the default case
                    // below, just like 2.
                    _apply = 4;
                }
                //如果是其它设管设备还需用到脚本检查
                else
                {
                    techAnnounce.TechAnnoCheckResultDecription += "\n" + string.Format(@"设备名：{0}开始检查设备适用状态", techAnnounce.TargetDevice.DeviceName);
                    //加载检查设备连接脚本
                    _apply = CheckDeviceApplicableState(newDevCommunication, device, script_checkCpuMemory);
                }
                // 0 (down), 1 (changed) and 3 (busy) each set a failure text; 2 and 4 leave
                // checkRes empty so the scan goes on.
                switch (_apply)
                {
                    case 1:
                        checkRes = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_deviceIsChangeInfo");
                        techAnnounce.TechAnnoCheckResultDecription += "\n" + string.Format(@"设备名：{0}适用状态 - 设备已经变更", techAnnounce.TargetDevice.DeviceName);
                        break;
                    case 0:
                        checkRes = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_deviceIsDownInfo");
                        techAnnounce.TechAnnoCheckResultDecription += "\n" + string.Format(@"设备名：{0}适用状态 - 设备连接已断开", techAnnounce.TargetDevice.DeviceName);
                        break;
                    case 3:
                        checkRes = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_deviceBadCpuMemoryInfo");
                        techAnnounce.TechAnnoCheckResultDecription += "\n" + string.Format(@"设备名：{0}适用状态 - 该设备Cpu或内存利用率过高", techAnnounce.TargetDevice.DeviceName);
                        break;
                    default:
                        checkRes = "";
                        techAnnounce.TechAnnoCheckResultDecription += "\n" + string.Format(@"设备名：{0}适用状态 - 设备正常", techAnnounce.TargetDevice.DeviceName);
                        break;
                }

                // A fitness failure ends with state 2, the failure text replacing the step log in
                // the description, and one content.
                if (!string.IsNullOrWhiteSpace(checkRes))
                {
                    techAnnounce.TechAnnoCheckState = 2;
                    techAnnounce.TechAnnoCheckResultDecription = checkRes;
                    // 适用性检查的扫描结果 
                    techAnnoContentWrong = new TechAnnoContent(
                        string.Empty, checkRes, checkRes, checkRes, checkRes, string.Empty);
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        techAnnounce.TechAnnoContentList.Add(techAnnoContentWrong);
                    }));
                    return;
                }

                techAnnounce.TechAnnoCheckResultDecription += "\n" + string.Format(@"设备名：{0}开始处理公告脚本", techAnnounce.TargetDevice.DeviceName);
                // A bulletin shipped with preConditionExt.txt takes the structured flow, which
                // uses the .txt and the ext .py; any other bulletin runs preCondition.py.
                if (Model.InitScripts.instance.resourceNameList.Contains(preConScript_ext)){
                        Lgr.Info(""+string.Format(@"进入新流程****", techAnnounce.TargetDevice.DeviceName));
                        checkRes = HandlePreConditonFileExt(device, newDevCommunication, preConScript_ext, preConScriptPY_ext);
                        Lgr.Info("" + string.Format(@"进入新流程返回结果{0}****",checkRes));
                }
                else
                {
                    checkRes = HandlePreConditonPyFile(device, newDevCommunication, script_preCondition);
                }
                
                techAnnounce.TechAnnoCheckResultDecription += "\n" + string.Format(@"设备名：{0}公告脚本处理完成", techAnnounce.TargetDevice.DeviceName);
                // Any result other than "false", with case and spaces ignored, means the device
                // has the problem. Example: " FALSE " counts as clean.
                if (!checkRes.ToLower().Trim().Equals( @"false"))
                {
                    // The found bulletin's name is recorded on its own thread, and nothing waits
                    // for it.
                    Thread userRecordThread = new Thread(UserAnnounceDataRecordThread);
                    userRecordThread.Start(techAnnounce.TechAnnoName);
                    // State 4, and the analysis content, headed with the bulletin name, is what
                    // the review lists first.
                    techAnnounce.TechAnnoCheckState = 4;

                    //资源库中存在的扫描结果
                    techAnnounce.TechAnnoCheckResultDecription = string.Format(@"设备{0}存在该技术公告描述的问题。", techAnnounce.TargetDevice.DeviceName);
                    techAnnoContentWrong = GetTechAnnoContent(script_analysis, checkRes);
                    techAnnoContentWrong.TechAnnoHeader = techAnnounce.TechAnnoName;
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        techAnnounce.TechAnnoContentList.Add(techAnnoContentWrong);
                    }));
                }
                else
                {
                    // A clean result gets state 1 and one content headed with the bulletin name,
                    // carrying the no-problem text.
                    techAnnounce.TechAnnoCheckState = 1;
                    checkRes = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_checkCompletedNoTechInfo");
                    techAnnounce.TechAnnoCheckResultDecription = checkRes;

                    // 有技术公告的异常扫描时，结果为空 
                    techAnnoContentWrong = new TechAnnoContent(
                       techAnnounce.TechAnnoName, checkRes, checkRes, checkRes, checkRes, string.Empty);
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        techAnnounce.TechAnnoContentList.Add(techAnnoContentWrong);
                    }));

                }

            }
            catch (EvleliaDeviceConnException e)
            {
                // Every failure sets state 2 and adds one generic error content. The last catch
                // appends the text to the description, while the other two catches replace it.
                Lgr.Error(string.Format(LocalMessageManager.Instance.GetMessage(e.ErrorCode, e.Reason)));
                techAnnounce.TechAnnoCheckState = 2;
                checkRes = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_checkFailedForErrorInfo");
                techAnnounce.TechAnnoCheckResultDecription = checkRes;
                techAnnoContentWrong = new TechAnnoContent(string.Empty, checkRes, checkRes, checkRes, checkRes, string.Empty);

                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    techAnnounce.TechAnnoContentList.Add(techAnnoContentWrong);
                }));
            }
            catch (EvleliaException e)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage(e.ErrorCode));
                techAnnounce.TechAnnoCheckState = 2;
                checkRes = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_checkFailedForErrorInfo");
                techAnnounce.TechAnnoCheckResultDecription = checkRes;
                techAnnoContentWrong = new TechAnnoContent(string.Empty, checkRes, checkRes, checkRes, checkRes, string.Empty);

                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    techAnnounce.TechAnnoContentList.Add(techAnnoContentWrong);
                }));
            }
            catch (Exception e)
            {
                Lgr.Error(e.Message);
                techAnnounce.TechAnnoCheckState = 2;
                checkRes = LocalMessageManager.Instance.GetMessage("maintenance_techAnno_checkFailedForErrorInfo");
                techAnnounce.TechAnnoCheckResultDecription += checkRes;
                techAnnoContentWrong = new TechAnnoContent(string.Empty, checkRes, checkRes, checkRes, checkRes, string.Empty);

                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    techAnnounce.TechAnnoContentList.Add(techAnnoContentWrong);
                }));
            }
            finally
            {
                // DeleteResouce releases usedObj, and the session is closed on every path,
                // including the early returns.
                DeleteResouce(usedObj);
                if (newDevCommunication != null)
                {
                    newDevCommunication.Logout();
                }
            }
        }
        /// <summary>
        /// 新线程来记录用户联网检查技术公告
        /// </summary>
        private void UserAnnounceDataRecordThread(object announceName)
        {
            // Records the bulletin's ID, derived from its name by Helper.GetAnnounceID, with the
            // fixed account constants and CURR_VERSION.
            _userRecordService.RecordUserData("announce_data",
                                    Constants.BiaoGanAccountName,
                                    Constants.BiaoGanAccountType,
                                    Util.Helper.GetAnnounceID(announceName.ToString()),
                                    "null",
                                    Constants.CURR_VERSION);
        }


    }
}
