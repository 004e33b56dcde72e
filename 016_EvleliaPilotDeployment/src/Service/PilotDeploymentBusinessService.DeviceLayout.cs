/*
 * Classifies a network device's stacking layout from the text it prints for "display device", then
 * uses that class to delete a file on every main control location. GetDeviceType first checks the
 * version text from GetDeviceVersion. It then tries a fixed series of regex rules on the listing
 * and returns the first stacking type that fits. The two slot-list methods and the chassis-list
 * method each run "display device" again and parse the same kinds of rows into "SlotN" or
 * "ChassisN#SlotM" strings. DeleteCurrentConfigCfg and DelCurOrBackupStartSoft classify the
 * device, pick the matching list method, and pass each "target#file" string to DelCommon. Every
 * public method needs a live NewDeviceCommunication and turns failures into Evlelia exceptions with
 * its own error code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Utils;
using Evlelia.Common.Utils.Communication;
using Evlelia.Common.Model.DbMap;
using Evlelia.DeviceCommuniactionModule;

using log4net;

using Evlelia.PilotDeployment.Service.Interface;
using Evlelia.PilotDeployment.Model.DataGridItemMain;

namespace Evlelia.PilotDeployment.Service
{
    /// <summary>
    /// 描述：PilotDeploymentBusinessService类
    /// </summary>
    internal partial class PilotDeploymentBusinessService : IPilotDeploymentBusinessService
    {
        /// <summary>
        /// The stacking type is decided by rules tried in a fixed order: wireless version text,
        /// then "Slot N" headings, then chassis/slot rows written with spaces, then the same rows
        /// written with a slash, then RPU/MPU board rows, then any Master line. The first rule that
        /// fits decides the type, and CentralizedUnStuck is the default when none does.
        /// </summary>
        public DeviceStuckType GetDeviceType(Device device, NewDeviceCommunication dc)
        {
            try
            {
                if (dc == null)
                {
                    EvleliaExceptionThrowHelper.Throw(EvleliaError.LocalException.LocalException220010008);
                }
                // GetDeviceVersion runs before "display device". Its text is only searched for
                // "WA" or "WX"; either one returns CentralizedUnStuck at once, so "display device"
                // is never sent to such a device.
                string versionInfo = GetDeviceVersion(device, dc);
                //无线设备直接返回centralizedunstuck堆叠类型
                if (versionInfo.Contains("WA") || versionInfo.Contains("WX"))
                {
                    return DeviceStuckType.CentralizedUnStuck;
                }
                // The whole echo is logged so that the rule that fired, named by the number in
                // each log message below, can be checked against it.
                string result = dc.ExecCmd("display device", 20);
                Lgr.Info("display device1：" + result);
                // The split is on "\n" only, so lines may keep a trailing "\r". Every row pattern
                // below is applied to r.Trim(), which strips it.
                Regex regex = new Regex(@"\n");
                string[] stringArray = regex.Split(result);
                // header collects the first number of each matched row and headerCount the second.
                // Rules 2 and 3 compare the minimum and maximum of each list to tell whether more
                // than one unit is listed.
                List<string> header = new List<string> { };
                List<string> headerCount = new List<string> { };

                //规则1获取是否是集中堆叠类型stuck
                regex = new Regex(@"Slot [0-9]+");
                // Rule 1 counts "Slot N" headings in the whole echo. Two or more, e.g. "Slot 1"
                // and "Slot 2", mean several member units (CentralizedStuck); exactly one means a
                // single unit; none falls through to the row rules.
                MatchCollection matchCollection = regex.Matches(result);
                if (matchCollection.Count > 1)
                {
                    Lgr.Info("当前设备堆叠类型为1："+DeviceStuckType.CentralizedStuck);
                    return DeviceStuckType.CentralizedStuck;
                }
                if (matchCollection.Count == 1)
                {
                    Lgr.Info("当前设备堆叠类型为2：" + DeviceStuckType.CentralizedUnStuck);
                    return DeviceStuckType.CentralizedUnStuck;
                }

                //规则2获取是否是分布分布式堆叠 获取当前主用默认slot号/当前主用设备个数,分布式堆叠
                foreach (string r in stringArray)
                {
                    // This matches rows such as "1  0  S7706 ... Master": group 1 is the first
                    // number and group 2 the second. The same row is also tested for Slave and
                    // Standby, so a row is added once for each role word it contains.
                    regex = new Regex(@"([0-9]+)\s+([0-9]+)\s+[a-zA-Z]+.*Master");
                    if (regex.IsMatch(r.Trim()))
                    {
                        header.Add(regex.Match(r.Trim()).Groups[1].ToString());
                        headerCount.Add(regex.Match(r.Trim()).Groups[2].ToString());
                    }
                    regex = new Regex(@"([0-9]+)\s+([0-9]+)\s+[a-zA-Z]+.*Slave");
                    if (regex.IsMatch(r.Trim()))
                    {
                        header.Add(regex.Match(r.Trim()).Groups[1].ToString());
                        headerCount.Add(regex.Match(r.Trim()).Groups[2].ToString());
                    }
                    regex = new Regex(@"([0-9]+)\s+([0-9]+)\s+[a-zA-Z]+.*Standby");
                    if (regex.IsMatch(r.Trim()))
                    {
                        header.Add(regex.Match(r.Trim()).Groups[1].ToString());
                        headerCount.Add(regex.Match(r.Trim()).Groups[2].ToString());
                    }
                }
                // Different first numbers across the rows, e.g. header "1" and "2", mean rows from
                // more than one chassis, so the device is a distributed stack.
                if (header.Count > 0 && header.Max() != header.Min())
                {
                    Lgr.Info("当前设备堆叠类型为3：" + DeviceStuckType.Distributedstuck);
                    return DeviceStuckType.Distributedstuck;
                }
                // When all rows share the first number, the second numbers decide. Rows "1 0 ...
                // Master" and "1 1 ... Slave" give headerCount "0" and "1", which differ, so the
                // result is still Distributedstuck. A single row, or rows that all agree, gives
                // DistributedUnstuck.
                if (header.Count > 0 && header.Max() == header.Min())
                {
                    if (headerCount.Count > 0 && headerCount.Max() != headerCount.Min())
                    {
                        Lgr.Info("当前设备堆叠类型为3：" + DeviceStuckType.Distributedstuck);
                        return DeviceStuckType.Distributedstuck;
                    }
                    else
                    {
                        Lgr.Info("当前设备堆叠类型为4：" + DeviceStuckType.DistributedUnstuck);
                        return DeviceStuckType.DistributedUnstuck;
                    }
                }

                //规则3
                foreach (string r in stringArray)
                {
                    regex = new Regex(@"([0-9]+)/([0-9]+)\s+[a-zA-Z]+.*Master");
                    if (regex.IsMatch(r.Trim()))
                    {
                        header.Add(regex.Match(r.Trim()).Groups[1].ToString());
                        headerCount.Add(regex.Match(r.Trim()).Groups[2].ToString());
                    }
                    regex = new Regex(@"([0-9]+)/([0-9]+)\s+[a-zA-Z]+.*Slave");
                    if (regex.IsMatch(r.Trim()))
                    {
                        header.Add(regex.Match(r.Trim()).Groups[1].ToString());
                        headerCount.Add(regex.Match(r.Trim()).Groups[2].ToString());
                    }
                    regex = new Regex(@"([0-9]+)/([0-9]+)\s+[a-zA-Z]+.*Standby");
                    if (regex.IsMatch(r.Trim()))
                    {
                        header.Add(regex.Match(r.Trim()).Groups[1].ToString());
                        headerCount.Add(regex.Match(r.Trim()).Groups[2].ToString());
                    }
                }
                if (header.Count > 0 && header.Max() != header.Min())
                {
                    Lgr.Info("当前设备堆叠类型为5：" + DeviceStuckType.Distributedstuck);
                    return DeviceStuckType.Distributedstuck;
                }
                if (header.Count > 0 && header.Max() == header.Min())
                {
                    if (headerCount.Count > 0 && headerCount.Max() != headerCount.Min())
                    {
                        Lgr.Info("当前设备堆叠类型为3：" + DeviceStuckType.Distributedstuck);
                        return DeviceStuckType.Distributedstuck;
                    }
                    else
                    {
                        Lgr.Info("当前设备堆叠类型为6：" + DeviceStuckType.DistributedUnstuck);
                        return DeviceStuckType.DistributedUnstuck;
                    }
                }

                // Rule 4 counts board numbers followed by RPU or MPU. One main control board, e.g.
                // "17 MPU", gives CentralizedUnStuck; two or more give CentralizedStuck.
                regex = new Regex(@"([0-9]+)\s+(RPU|MPU)");
                matchCollection = regex.Matches(result);
                if (matchCollection.Count > 0)
                {
                    if (matchCollection.Count == 1)
                    {
                        Lgr.Info("当前设备堆叠类型为7：" + DeviceStuckType.CentralizedUnStuck);
                        return DeviceStuckType.CentralizedUnStuck;  //单主控
                    }
                    else
                    {
                        Lgr.Info("当前设备堆叠类型为：" + DeviceStuckType.CentralizedStuck);
                        return DeviceStuckType.CentralizedStuck;   //多主控
                    }
                }
                // As a last rule, a number followed later on the same line by "Master", when no
                // earlier rule fitted, is taken as a single distributed device. Only masterRegex is
                // tested.
                Regex masterRegex = new Regex(@"[0-9]+ .*Master");
                Regex slaveRegex = new Regex(@"[0-9]+ .*Slave");
                Regex standbyRegex = new Regex(@"[0-9]+ .*Standby");
                if (masterRegex.IsMatch(result))
                {
                    Lgr.Info("当前设备堆叠类型为8：" + DeviceStuckType.DistributedUnstuck);
                    return DeviceStuckType.DistributedUnstuck;
                }

                Lgr.Info("当前设备堆叠类型为9：" + DeviceStuckType.CentralizedUnStuck);
                return DeviceStuckType.CentralizedUnStuck;
            }
            catch (EvleliaDeviceConnException e)
            {
                Lgr.Error(e.ErrorCode);
                EvleliaExceptionThrowHelper.Throw(e.ErrorCode, e.Reason);
                return DeviceStuckType.CentralizedUnStuck;
            }
            catch (EvleliaException e)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage("pilotdeploy_common_getdevicetypeversionfail"));
                throw e;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw(EvleliaError.PilotDeploymentException.PilotDeploymentException220000007);
                return DeviceStuckType.CentralizedUnStuck;
            }
        }

        /// <summary>
        /// The main control slot of a single device is returned as "SlotN". It returns the bare
        /// "Slot" for wireless devices or when nothing matched, and an empty string when the device
        /// rejects the command.
        /// </summary>
        public string GetCentralizedUnStuckDeviceSlotList(Device device, NewDeviceCommunication dc)
        {
            try
            {
                if (dc == null)
                {
                    EvleliaExceptionThrowHelper.Throw(EvleliaError.LocalException.LocalException220010008);
                }
                string versionInfo = GetDeviceVersion(device, dc);
                if (versionInfo.Contains("WA") || versionInfo.Contains("WX"))
                {
                    Lgr.Info("无线设备：当前slot号为：Slot");
                    return "Slot";
                }
                string result = dc.ExecCmd("display device", 20);
                Lgr.Info("display device回显：" + result);
                // A "^" in the echo is the device's marker for an unrecognised command. In that
                // case callers get an empty string rather than a slot name.
                if (result.Contains("^"))
                {
                    return "";
                }
                Regex regex = new Regex(@"Slot ([0-9]+)");
                // Exactly one "Slot N" heading, e.g. "Slot 1", becomes the answer "Slot1". Zero
                // headings, or several, fall through to the board-row scan.
                MatchCollection matchCollection = regex.Matches(result.Replace("\n",""));
                if (matchCollection.Count == 1)
                {
                    Lgr.Info("1当前slot号为：Slot" + regex.Match(result.Replace("\n", "")).Groups[1]);
                    return "Slot" + regex.Match(result.Replace("\n", "")).Groups[1].ToString();
                }
                regex = new Regex(@"\n");
                string[] stringArray = regex.Split(result);
                // The row scan returns on the first line whose leading number is followed by RPU
                // or MPU. Three patterns are tried from strictest to loosest, so "0  SRUA ... MPU"
                // and "17  MPU(M)" give "Slot0" and "Slot17".
                foreach (string r in stringArray)
                {
                    // "\r" is removed here because the split is on "\n" only.
                    string resultLine= r.Replace("\r", "");
                    regex = new Regex(@"^([0-9]+)\s+[a-zA-Z]+.*(RPU|MPU)");
                    if (regex.IsMatch(resultLine.Trim()))
                    {
                        Lgr.Info("2当前slot号为：Slot" + regex.Match(resultLine.Trim()).Groups[1].ToString());
                        return "Slot" + regex.Match(resultLine.Trim()).Groups[1].ToString();
                    }

                    regex = new Regex(@"^([0-9]+)\s+.*(RPU|MPU)");
                    if (regex.IsMatch(resultLine.Trim()))
                    {
                        string currentSlot = regex.Match(resultLine.Trim()).Groups[1].ToString();
                        Lgr.Info("3当前slot号为：Slot" + currentSlot);
                        return "Slot" + currentSlot;
                    }

                    regex = new Regex(@"^([0-9]+)\s+(RPU|MPU)");
                    if (regex.IsMatch(resultLine.Trim()))
                    {
                        string currentSlot = regex.Match(resultLine.Trim()).Groups[1].ToString();
                        Lgr.Info("3当前slot号为：Slot" + currentSlot);
                        return "Slot" + currentSlot;
                    }
                }
                // When no line matches, the bare "Slot" is returned, the same value given to
                // wireless devices.
                return "Slot";
            }
            catch (EvleliaDeviceConnException e)
            {
                Lgr.Error(e.ErrorCode);
                EvleliaExceptionThrowHelper.Throw(e.ErrorCode, e.Reason);
                return null;
            }
            catch (EvleliaException e)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage("pilotdeploy_common_getslotcountfail"));
                throw e;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw(EvleliaError.PilotDeploymentException.PilotDeploymentException220000008);
                return null;
            }
        }

        /// <summary>
        /// Every member slot of a centralized stack or a single distributed device is listed. Five
        /// parsers are tried in turn, and the first non-empty list is returned; the list can be
        /// empty.
        /// </summary>
        public List<string> GetCentralizedStuckDistributedUnstuckDeviceSlotList(Device device, NewDeviceCommunication dc, bool isGet3Success)
        {
            try
            {
                if (dc == null)
                {
                    EvleliaExceptionThrowHelper.Throw(EvleliaError.LocalException.LocalException220010008);
                }
                List<string> slotstrCollection = new List<string>();
                string result = dc.ExecCmd("display device", 20);
                // This text in the echo means the device rejected the command. isGet3Success only
                // selects which of two error codes is raised, the second carrying "display
                // version" as its detail. Both callers in this class pass true.
                if (result.Contains("command found at '^' position"))
                {
                    if (!isGet3Success)
                    {
                        Lgr.Error(EvleliaError.PilotDeploymentException.PilotDeploymentException220000038);
                        EvleliaExceptionThrowHelper.Throw(EvleliaError.PilotDeploymentException.PilotDeploymentException220000038);
                    }
                    else
                    {
                        Lgr.Error(EvleliaError.PilotDeploymentException.PilotDeploymentException220000039);
                        EvleliaExceptionThrowHelper.Throw(EvleliaError.PilotDeploymentException.PilotDeploymentException220000039, "display version");
                    }
                    
                }
                Lgr.Info("display device2：" + result);
                Regex regex = new Regex(@"\n");
                string[] stringArray = regex.Split(result);

                foreach (string r in stringArray)
                {
                    // Group 2 is the second number on the row, so "1  0  S5720 ... Master" gives
                    // "Slot0"; the outer group is not used. A row holding two role words is added
                    // twice.
                    regex = new Regex(@"([0-9]+\s+([0-9]+)\s+[a-zA-Z]+.*Master)");
                    if (regex.IsMatch(r.Trim()))
                    {
                        slotstrCollection.Add("Slot" + regex.Match(r.Trim()).Groups[2].ToString());
                    }
                    regex = new Regex(@"([0-9]+\s+([0-9]+)\s+[a-zA-Z]+.*Slave)");
                    if (regex.IsMatch(r.Trim()))
                    {
                        slotstrCollection.Add("Slot" + regex.Match(r.Trim()).Groups[2].ToString());
                    }
                    regex = new Regex(@"([0-9]+\s+([0-9]+)\s+[a-zA-Z]+.*Standby)");
                    if (regex.IsMatch(r.Trim()))
                    {
                        slotstrCollection.Add("Slot" + regex.Match(r.Trim()).Groups[2].ToString());
                    }
                }
                if (slotstrCollection.Count > 0)
                {
                    foreach (string s in slotstrCollection)
                    {
                        Lgr.Info("11当前slot号为：" + s + " ；");
                    }
                    return slotstrCollection;
                }
                // Slash rows use the number after the slash, so "1/3 ... Slave" gives "Slot3".
                foreach (string r in stringArray)
                {
                    Regex regexMaster = new Regex(@"([0-9]+)/([0-9]+)\s+[a-zA-Z]+.*Master");
                    if (regexMaster.IsMatch(r.Trim()))
                    {
                        slotstrCollection.Add("Slot" + regexMaster.Match(r.Trim()).Groups[2].ToString());
                    }
                    Regex regexSlave = new Regex(@"([0-9]+)/([0-9]+)\s+[a-zA-Z]+.*Slave");
                    if (regexSlave.IsMatch(r.Trim()))
                    {
                        slotstrCollection.Add("Slot" + regexSlave.Match(r.Trim()).Groups[2].ToString());
                    }
                    Regex regexStandby = new Regex(@"([0-9]+)/([0-9]+)\s+[a-zA-Z]+.*Standby");
                    if (regexStandby.IsMatch(r.Trim()))
                    {
                        slotstrCollection.Add("Slot" + regexStandby.Match(r.Trim()).Groups[2].ToString());
                    }
                }
                if (slotstrCollection.Count > 0)
                {
                    Lgr.Info("12当前slot号为：" + string.Join(" ；", slotstrCollection));
                    return slotstrCollection;
                }
                // Slot headings from the whole echo are added in output order, "Slot 1" giving
                // "Slot1".
                regex = new Regex(@"Slot ([0-9]+)");
                MatchCollection matchCollection = regex.Matches(result);
                foreach (Match r in matchCollection)
                {
                    slotstrCollection.Add("Slot" + r.Groups[1].ToString());
                }
                if (slotstrCollection.Count > 0)
                {
                    foreach (string s in slotstrCollection)
                    {
                        Lgr.Info("13当前slot号为：" + s + " ；");
                    }
                    return slotstrCollection;
                }
                regex = new Regex(@"\n");
                stringArray = regex.Split(result);
                foreach (string r in stringArray)
                {
                    // Board rows that carry a role, e.g. "17 MPU ... Master", give "Slot17". Slave
                    // is tested first here, unlike the earlier scans.
                    Regex regexSlave = new Regex(@"([0-9]+)\s+(RPU|MPU).*Slave");
                    if (regexSlave.IsMatch(r.Trim()))
                    {
                        slotstrCollection.Add("Slot" + regexSlave.Match(r.Trim()).Groups[1].ToString());
                    }
                    Regex regexMaster = new Regex(@"([0-9]+)\s+(RPU|MPU).*Master");
                    if (regexMaster.IsMatch(r.Trim()))
                    {
                        slotstrCollection.Add("Slot" + regexMaster.Match(r.Trim()).Groups[1].ToString());
                    }
                    Regex regexStandby = new Regex(@"([0-9]+)\s+(RPU|MPU).*Standby");
                    if (regexStandby.IsMatch(r.Trim()))
                    {
                        slotstrCollection.Add("Slot" + regexStandby.Match(r.Trim()).Groups[1].ToString());
                    }
                }
                if (slotstrCollection.Count > 0)
                {
                    foreach (string s in slotstrCollection)
                    {
                        Lgr.Info("14当前slot号为：" + s + " ；");
                    }
                    return slotstrCollection;
                }

                //设备串口输出显示已经无Slot字样
                int i = 0;
                int min = 0;
                Regex regexM = new Regex(@"([0-9]+) .*Master");
                Regex regexS = new Regex(@"([0-9]+) .*Slave");
                Regex regexR = new Regex(@"([0-9]+) .*Standby");
                if (regexM.IsMatch(result))
                {
                    min = int.Parse(regexM.Match(result).Groups[1].ToString());
                    i++;
                }
                if (regexS.IsMatch(result))
                {
                    i++;
                }
                if (regexR.IsMatch(result))
                {
                    i++;
                }
                for (int j = 0; j < i; j++)
                {
                    slotstrCollection.Add("Slot" + (j + min));
                }
                if (slotstrCollection.Count > 0)
                {
                    foreach (string s in slotstrCollection)
                    {
                        Lgr.Info("15当前slot号为：" + s + " ；");
                    }
                    return slotstrCollection;
                }
                return slotstrCollection;
            }
            catch (EvleliaDeviceConnException e)
            {
                Lgr.Error(e.ErrorCode);
                EvleliaExceptionThrowHelper.Throw(e.ErrorCode, e.Reason);
                return null;
            }
            catch (EvleliaException e)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage("pilotdeploy_common_getslotbydistributedfail"));
                throw e;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw(EvleliaError.PilotDeploymentException.PilotDeploymentException220000009);
                return null;
            }
        }

        /// <summary>
        /// Each board of a distributed stack is listed as "ChassisN#SlotM". Rows written with
        /// spaces are used first, and slash rows only if none match; when neither matches, the list
        /// is empty.
        /// </summary>
        public List<string> GetDistributedStuckDeviceChassisSlotList(Device device, NewDeviceCommunication dc, bool isGet3Success)
        {
            try
            {
                if (dc == null)
                {
                    EvleliaExceptionThrowHelper.Throw(EvleliaError.LocalException.LocalException220010008);
                }
                List<string> chassisList = new List<string>();
                string result = dc.ExecCmd("display device", 20);
                if (result.Contains("command found at '^' position"))
                {
                    if (!isGet3Success)
                    {
                        Lgr.Error(EvleliaError.PilotDeploymentException.PilotDeploymentException220000038);
                        EvleliaExceptionThrowHelper.Throw(EvleliaError.PilotDeploymentException.PilotDeploymentException220000038);
                    }
                    else
                    {
                        Lgr.Error(EvleliaError.PilotDeploymentException.PilotDeploymentException220000039);
                        EvleliaExceptionThrowHelper.Throw(EvleliaError.PilotDeploymentException.PilotDeploymentException220000039, "display version");
                    }

                }
                Regex regex = new Regex(@"\n");
                string[] stringArray = regex.Split(result);
                // isMatch records whether any space-form row was found, so the slash scan runs
                // only when none was.
                bool isMatch = false;

                foreach (string r in stringArray)
                {
                    Regex regexMaster = new Regex(@"([0-9]+)\s+([0-9]+)\s+[a-zA-Z]+.*Master");
                    if (regexMaster.IsMatch(r.Trim()))
                    {
                        isMatch = true;
                        // "1  0  S12700 ... Master" gives "Chassis1#Slot0". The "#" separates
                        // chassis and slot; callers append another "#" and a file name.
                        chassisList.Add("Chassis" + regexMaster.Match(r.Trim()).Groups[1].ToString() +
                            "#Slot" + regexMaster.Match(r.Trim()).Groups[2].ToString());
                    }
                    Regex regexSlave = new Regex(@"([0-9]+)\s+([0-9]+)\s+[a-zA-Z]+.*Slave");
                    if (regexSlave.IsMatch(r.Trim()))
                    {
                        isMatch = true;
                        chassisList.Add("Chassis" + regexSlave.Match(r.Trim()).Groups[1].ToString() + "#Slot" + regexSlave.Match(r.Trim()).Groups[2].ToString());
                    }
                    Regex regexStandby = new Regex(@"([0-9]+)\s+([0-9]+)\s+[a-zA-Z]+.*Standby");
                    if (regexStandby.IsMatch(r.Trim()))
                    {
                        isMatch = true;
                        chassisList.Add("Chassis" + regexStandby.Match(r.Trim()).Groups[1].ToString() + "#Slot" + regexStandby.Match(r.Trim()).Groups[2].ToString());
                    }
                }
                // Slash rows such as "2/0 ... Standby" give "Chassis2#Slot0".
                if (!isMatch)
                {
                    foreach (string r in stringArray)
                    {
                        Regex regexMaster = new Regex(@"([0-9]+)/([0-9]+)\s+[a-zA-Z]+.*Master");
                        if (regexMaster.IsMatch(r.Trim()))
                        {
                            isMatch = true;
                            chassisList.Add("Chassis" + regexMaster.Match(r.Trim()).Groups[1].ToString() +
                                "#Slot" + regexMaster.Match(r.Trim()).Groups[2].ToString());
                        }
                        Regex regexSlave = new Regex(@"([0-9]+)/([0-9]+)\s+[a-zA-Z]+.*Slave");
                        if (regexSlave.IsMatch(r.Trim()))
                        {
                            isMatch = true;
                            chassisList.Add("Chassis" + regexSlave.Match(r.Trim()).Groups[1].ToString() + "#Slot" + regexSlave.Match(r.Trim()).Groups[2].ToString());
                        }
                        Regex regexStandby = new Regex(@"([0-9]+)/([0-9]+)\s+[a-zA-Z]+.*Standby");
                        if (regexStandby.IsMatch(r.Trim()))
                        {
                            isMatch = true;
                            chassisList.Add("Chassis" + regexStandby.Match(r.Trim()).Groups[1].ToString() + "#Slot" + regexStandby.Match(r.Trim()).Groups[2].ToString());
                        }
                    }
                }
                foreach (string s in chassisList)
                {
                    Lgr.Info("1当前chassis号为：" + s + " ；");
                }
                return chassisList;
            }
            catch (EvleliaDeviceConnException e)
            {
                Lgr.Error(e.ErrorCode);
                EvleliaExceptionThrowHelper.Throw(e.ErrorCode, e.Reason);
                return null;
            }
            catch (EvleliaException e)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage("pilotdeploy_common_getchassisbydistributedfail"));
                throw e;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw(EvleliaError.PilotDeploymentException.PilotDeploymentException220000010);
                return null;
            }
        }

        /// <summary>
        /// The current configuration file is deleted on every main control location. The method
        /// reads the file name, classifies the device, then calls DelCommon once per target.
        /// </summary>
        public void DeleteCurrentConfigCfg(Device device, NewDeviceCommunication dc)
        {
            try
            {
                if (dc == null)
                {
                    EvleliaExceptionThrowHelper.Throw(EvleliaError.LocalException.LocalException220010008);
                }
                // The file name is fetched before classification. Both steps talk to the device,
                // and GetDeviceType runs "display version" and "display device" again.
                string cfgFileName = GetCurrentConfigFileName(device, dc);
                DeviceStuckType deviceStuckType = GetDeviceType(device, dc);
                if (deviceStuckType == DeviceStuckType.CentralizedUnStuck)
                {
                    // A single device gets the bare file name. The second argument tells DelCommon
                    // which stacking case the target string is written for.
                    DelCommon("delete", "CentralizedUnstuck", cfgFileName, dc);
                }
                else if (deviceStuckType == DeviceStuckType.CentralizedStuck || deviceStuckType == DeviceStuckType.DistributedUnstuck)
                {
                    bool isGet3Success = true;
                    // The list method raises an error if the device rejects "display device".
                    // Passing true selects the error code that carries "display version" as its
                    // detail.
                    List<string> slotCollection = GetCentralizedStuckDistributedUnstuckDeviceSlotList(device, dc, isGet3Success);
                    foreach (string slot in slotCollection)
                    {
                        // The target takes the form "Slot1#" plus the file name. An empty slot
                        // list deletes nothing and raises no error.
                        DelCommon("delete", "CentralizedStuckDistributedUnstuck", slot + "#" + cfgFileName, dc);
                    }
                }
                else
                {
                    bool isGet3Success = true;
                    List<string> chassisCollection = GetDistributedStuckDeviceChassisSlotList(device, dc, isGet3Success);
                    foreach (string chassis in chassisCollection)
                    {
                        // The target takes the form "Chassis1#Slot0#" plus the file name, one call
                        // per listed board.
                        DelCommon("delete", "DistributedStuck", chassis + "#" + cfgFileName, dc);
                    }
                }
            }
            catch (EvleliaDeviceConnException e)
            {
                // Errors are handled as in GetDeviceType, but with this method's own message key
                // and error code.
                Lgr.Error(e.ErrorCode);
                EvleliaExceptionThrowHelper.Throw(e.ErrorCode, e.Reason);
            }
            catch (EvleliaException e)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage("pilotdeploy_common_delcurcfgfail"));
                throw e;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw(EvleliaError.PilotDeploymentException.PilotDeploymentException220000011);
            }
        }

        /// <summary>
        /// Each listed path is deleted on every slot or chassis. The method returns the result of
        /// the last DelCommon call, and false when the list is empty or no target was found.
        /// </summary>
        public bool DelCurOrBackupStartSoft(Device device, List<string> delDictionaryList, NewDeviceCommunication dc)
        {
            try
            {
                if (dc == null)
                {
                    EvleliaExceptionThrowHelper.Throw(EvleliaError.LocalException.LocalException220010008);
                }
                bool result = false;
                string dictionary = "";
                foreach (string f in delDictionaryList)
                {
                    dictionary = f;
                    // Classification is repeated for each entry, so every path costs a new
                    // "display version" and "display device" exchange before its deletions.
                    DeviceStuckType deviceStuckType = GetDeviceType(device, dc);
                    if (deviceStuckType == DeviceStuckType.CentralizedUnStuck)
                    {
                        // Single devices get the path as given.
                        result = DelCommon("delete", "CentralizedUnstuck", dictionary, dc);
                    }
                    else if (deviceStuckType == DeviceStuckType.CentralizedStuck || deviceStuckType == DeviceStuckType.DistributedUnstuck)
                    {
                        bool isGet3Success = true;
                        List<string> slotCollection = GetCentralizedStuckDistributedUnstuckDeviceSlotList(device, dc, isGet3Success);
                        foreach (string slot in slotCollection)
                        {
                            // result is overwritten on every call, so the returned value reflects
                            // only the last slot of the last path.
                            result = DelCommon("delete", "CentralizedStuckDistributedUnstuck", slot + "#" + dictionary, dc);
                        }
                    }
                    else
                    {
                        bool isGet3Success = true;
                        List<string> chassisCollection = GetDistributedStuckDeviceChassisSlotList(device, dc, isGet3Success);
                        foreach (string chassis in chassisCollection)
                        {
                            // For distributed stacks the target takes the form "ChassisN#SlotM#"
                            // plus the path.
                            result = DelCommon("delete", "DistributedStuck", chassis + "#" + dictionary, dc);
                        }
                    }
                }
                return result;
            }
            catch (EvleliaDeviceConnException e)
            {
                // Connection errors are raised again with their own code and reason. The false
                // that follows gives this catch path its required return value.
                Lgr.Error(e.ErrorCode);
                EvleliaExceptionThrowHelper.Throw(e.ErrorCode, e.Reason);
                return false;
            }
            catch (EvleliaException e)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage("pilotdeploy_common_delcursoftfail"));
                throw e;
            }
            catch (Exception e)
            {
                // Unexpected failures are logged in full and replaced by this method's own error
                // code.
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw(EvleliaError.PilotDeploymentException.PilotDeploymentException220000012);
                return false;
            }
        }
    }
}
