/*
 * Receives syslog datagrams over UDP for a set of devices and appends each device's messages to
 * its own log file. AddReceiveRules installs the device dictionary. On the first call that has at
 * least one device, it binds a UdpClient and starts a receive thread, a writer thread and a
 * one-second timer. The receive thread turns datagrams from known device addresses into ReceiveLog
 * entries on _logQueue. The writer thread drains that queue into per-device FileStreams kept in
 * _streamDictionary, which is only touched under _syncRoot. The timer removes devices whose
 * receive state is Trouble through DeleteReceiveRules; when no device is left, that method stops
 * the threads, the socket and the timer.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Timers;
using Evlelia.Common;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Maintenance.Model;
using Evlelia.Maintenance.Service;
using Evlelia.Maintenance.Service.Interface;
using Evlelia.Maintenance.SyslogServer.Interface;
using log4net;

namespace Evlelia.Maintenance.SyslogServer
{
    /// <summary>
    ///     syslog服务器
    /// </summary>
    public class SyslogServer : ISyslogServer
    {
        /// <summary>
        ///     日志服务类
        /// </summary>
        private readonly ILogModuleService _logModuleService = new LogModuleService();

        /// <summary>
        /// 线程安全字典集合
        /// </summary>
        private ConcurrentDictionary<Device, string> _list = new ConcurrentDictionary<Device, string>();
        /// <summary>
        ///     接收的日志的队列
        /// </summary>
        private ConcurrentQueue<ReceiveLog> _logQueue = new ConcurrentQueue<ReceiveLog>();
        /// <summary>
        ///     syslog服务器
        /// </summary>
        private UdpClient _receiveUdpClient;

        /// <summary>
        /// Runs ReceiveMessage; a new thread is created each time AddReceiveRules starts receiving.
        /// </summary>
        private Thread _receiveThread;
        /// <summary>
        /// Runs WriteLogToDocument and ends once _isStopWrite becomes true.
        /// </summary>
        private Thread _writeThread;
        /// <summary>
        /// Loop condition of ReceiveMessage, and the gate CheckDevState uses to re-enable the
        /// timer; cleared when the last device is removed.
        /// </summary>
        private bool _isInReceive;
        /// <summary>
        /// Exit flag of the writer loop; set false when receiving starts and true only after
        /// DeleteReceiveRules has waited for the queue.
        /// </summary>
        private bool _isStopWrite;
        /// <summary>
        /// Set once the threads have been started, so later AddReceiveRules calls only replace the
        /// device list; cleared when the device list becomes empty.
        /// </summary>
        private bool _isFirst;
        /// <summary>
        ///     锁
        /// </summary>
        private readonly object _syncRoot = new object();

        /// <summary>
        /// Fires CheckDevState every second; it is disabled during each tick so ticks do not
        /// overlap, and closed when receiving stops.
        /// </summary>
        private System.Timers.Timer _timer;
        /// <summary>
        /// Time of the latest AddReceiveRules call, used only to build _formatTime.
        /// </summary>
        private DateTime _dateTime;

        /// <summary>
        ///    提示信息管理器
        /// </summary>
        private LocalMessageManager _messageManager = LocalMessageManager.Instance;

        /// <summary>
        /// Timestamp part of new log file names, as yyyyMMddHHmmss. It is refreshed on every
        /// AddReceiveRules call, so files opened after a later call get the newer stamp, while
        /// streams already open keep theirs.
        /// </summary>
        private string _formatTime;

        /// <summary>
        /// Open output file per device. This is a plain Dictionary, so every read and write of it
        /// happens while _syncRoot is held.
        /// </summary>
        private Dictionary<Device, StreamAndPath> _streamDictionary = new Dictionary<Device, StreamAndPath>();

        /// <summary>
        ///     只实例化一次
        /// </summary>
        public static readonly SyslogServer Instance = new SyslogServer();

        /// <summary>
        ///     日志记录器
        /// </summary>
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(SyslogServer));

        /// <summary>
        ///     锁
        /// </summary>
        private static readonly object _stopUdpLock = new object();

        /// <summary>
        /// The caller's dictionary instance itself becomes the shared device list, so the threads
        /// see later changes the caller makes to it. Locks are taken as _stopUdpLock then
        /// _syncRoot, the same nesting DeleteReceiveRules uses. Only a call with at least one
        /// device while _isFirst is false starts receiving; any other call just swaps the list and
        /// refreshes _formatTime.
        /// </summary>
        public void AddReceiveRules(ConcurrentDictionary<Device, string> list)
        {
            //判断日志是否为空
            if (list == null)
            {
                Lgr.Error(_messageManager.GetMessage(EvleliaMaintenanceErrorCode.ADD_RULES_DEVICE_LIST_CAN_NOT_NULL));
                Common.Model.CustomException.EvleliaExceptionThrowHelper.Throw(EvleliaExceptionIdentify.GatherCASReceiveLogIsEmpty);
                return;
            }

            try
            {
                lock (_stopUdpLock)
                {
                    lock (_syncRoot)
                    {
                        _dateTime = DateTime.Now;
                        _formatTime = _dateTime.ToString("yyyyMMddHHmmss");
                        _list = list;

                        if (!_isFirst && list.Count > 0)
                        {
                            _isFirst = true;
                            if (!_isInReceive)
                            {
                                //处于接收中状态
                                _isInReceive = true;

                                _isStopWrite = false;
                                //获取本机ip地址
                                var ipAddress = _logModuleService.GetLocalSuitIpAddress(list.First().Key);

                                // The port comes from the "port" setting; int.Parse throws on
                                // non-numeric text, which lands in the catch below.
                                var port = _logModuleService.GetValue("port");

                                // If either value is empty, nothing is bound and no thread or
                                // timer is started.
                                if (!string.IsNullOrEmpty(ipAddress) && !string.IsNullOrEmpty(port))
                                {
                                    var localIpEndPoint = new IPEndPoint(IPAddress.Parse(ipAddress), int.Parse(port));

                                    //实例化syslog服务器
                                    _receiveUdpClient = new UdpClient(localIpEndPoint);

                                    //每隔1000ms检测一次设备状态
                                    _timer = new System.Timers.Timer(1000);
                                    // System.Timers.Timer raises Elapsed on a thread-pool thread,
                                    // so CheckDevState runs beside the receive and writer threads.
                                    _timer.Elapsed += CheckDevState;
                                    _timer.AutoReset = true;
                                    _timer.Enabled = true;

                                    // Both threads are foreground threads, so they keep the
                                    // process alive until their loops end.
                                    _receiveThread = new Thread(ReceiveMessage);
                                    _receiveThread.Start();

                                    _writeThread = new Thread(WriteLogToDocument);
                                    _writeThread.Start();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure while starting, for example a port that cannot be bound, is logged and
                // reported as GatherCASReceiveLogError with its message.
                Lgr.Error(ex);
                Common.Model.CustomException.EvleliaExceptionThrowHelper.Throw(EvleliaExceptionIdentify.GatherCASReceiveLogError, ex.Message);
            }
        }

        /// <summary>
        /// Timer handler that removes every device whose receive state is Trouble, collecting them
        /// first and removing them in a second pass. The timer is off for the whole tick. The
        /// finally block turns it back on only if receiving is still active, so removing the last
        /// device leaves it off, because that removal clears _isInReceive and closes the timer.
        /// </summary>
        public void CheckDevState(object source, ElapsedEventArgs e)
        {
            try
            {
                _timer.Enabled = false;
                if (_list.Count > 0)
                {
                    var removeDeviceList = new List<Device>();

                    foreach (var device in _list.Keys)
                    {
                        //如果受到错误包移除设备
                        if (_logModuleService.GetReceiveState(device) == Model.DataGridItem.ProcessState.Trouble)
                        {
                            removeDeviceList.Add(device);
                        }
                    }
                    foreach (var device in removeDeviceList)
                    {
                        DeleteReceiveRules(device);
                    }
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
            finally
            {
                // Taking _stopUdpLock orders the re-enable after any teardown in
                // DeleteReceiveRules, which holds the same lock while it closes the timer.
                lock (_stopUdpLock)
                {
                    if (_isInReceive && _timer != null)
                    {
                        _timer.Enabled = true;
                    }
                }
            }
        }

        /// <summary>
        ///     删除接收规则（删除指定设备）
        /// </summary>
        public void DeleteReceiveRules(Device device)
        {
            //判断设备是否为空
            if (device == null)
            {
                Lgr.Error(_messageManager.GetMessage(EvleliaMaintenanceErrorCode.DEVICE_CAN_NOT_NULL));
                Common.Model.CustomException.EvleliaExceptionThrowHelper.Throw(EvleliaExceptionIdentify.EvleliaArgumentNull);
                return;
            }

            try
            {
                string moveDevice;
                // Removal happens under _syncRoot, the lock the writer holds while it handles one
                // device.
                lock (_syncRoot)
                {
                    //移除业务的请求
                    _list.TryRemove(device, out moveDevice);
                }

                lock (_stopUdpLock)
                {
                    // If this was the last device, the whole server is torn down; otherwise only
                    // this device's file is closed.
                    if (_list.Count == 0)
                    {
                        _isFirst = false;
                        _isInReceive = false;
                        ReceiveLog log;
                        // Spins until the writer thread has dequeued every pending entry or has
                        // exited, and only then sets _isStopWrite to stop it.
                        while (_logQueue.TryPeek(out log) && _writeThread != null && _writeThread.IsAlive)
                        {
                            if (_isInReceive)
                            {
                                _isInReceive = false;
                            }
                        }
                        // The writer leaves its loop at its next check of this flag.
                        _isStopWrite = true;
                        if (_isInReceive)
                        {
                            _isInReceive = false;

                        }
                        lock (_syncRoot)
                        {
                            // Closes the removed device's stream, if it has one, and empties the
                            // stream dictionary so the next start opens new files.
                            if (_streamDictionary.ContainsKey(device))
                            {
                                _streamDictionary[device].FileStream.Close();
                                _streamDictionary.Clear();
                            }
                        }
                        Thread.Sleep(500);//等500ms接收线程能够进入IsInReceive
                        //停止接收
                        if (_receiveUdpClient != null)
                        {
                            // The receive loop already exits because _isInReceive is false;
                            // closing the client releases the bound port so a later
                            // AddReceiveRules can bind it again.
                            _receiveUdpClient.Close();
                            Thread.Sleep(500);//等500ms停止接收
                        }
                        if (_timer != null)
                        {
                            _timer.Enabled = false;
                            _timer.Close();
                        }
                    }
                    else
                    {
                        // Other devices keep receiving; only this device's stream is closed and
                        // dropped, so NewDeviceReceive reopens a file if the device is added
                        // again.
                        lock (_syncRoot)
                        {
                            if (_streamDictionary.ContainsKey(device))
                            {
                                _streamDictionary[device].FileStream.Close();
                                _streamDictionary.Remove(device);
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                Common.Model.CustomException.EvleliaExceptionThrowHelper.Throw(EvleliaExceptionIdentify.GatherCASCleanReceiveLogError, ex.Message);
            }
        }

        /// <summary>
        ///     展示接收的信息
        /// </summary>
        private void ReceiveMessage()
        {
            // Runs until _isInReceive is cleared; nothing in the loop waits between datagrams.
            while (_isInReceive)
            {
                try
                {
                    //实例化IPEndPoint（侦听任何IP,端口可变）
                    var remoteIpEndPoint = new IPEndPoint(IPAddress.Any, 0);
                    // Receive is called only when data is already waiting, so the loop never
                    // blocks on the socket and notices _isInReceive changing at once; with nothing
                    // waiting, it polls again immediately.
                    if (_receiveUdpClient != null && _receiveUdpClient.Available > 0)
                    {
                        var receiveBytes = _receiveUdpClient.Receive(ref remoteIpEndPoint);//在指定IPEndPoint上接收数据报

                        // A datagram is queued once for each device whose DeviceAddress equals the
                        // sender's address text; a sender matching no device produces no entry.
                        foreach (Device device in _list.Keys)
                        {
                            if (device.DeviceAddress == remoteIpEndPoint.Address.ToString())
                            {
                                // The bytes are decoded with Encoding.Default and CRLF is
                                // appended, so each datagram becomes one line in the file; the
                                // writer encodes the text back with the same encoding.
                                var receiveMessage = Encoding.Default.GetString(receiveBytes) + "\r\n";

                                var log = new ReceiveLog
                                {
                                    Ip = remoteIpEndPoint.Address.ToString(),
                                    Log = receiveMessage
                                };
                                _logQueue.Enqueue(log);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors are logged, including those from a client closed during shutdown, and
                    // the loop goes on.
                    Lgr.Error(ex);
                }
            }
        }

        /// <summary>
        /// Opens a device's output file and registers it in _streamDictionary. It is called only by
        /// the writer while _syncRoot is held and after ContainsKey returned false, so the Add
        /// meets no duplicate key. The file is named &lt;address&gt;_&lt;yyyyMMddHHmmss&gt;.log,
        /// from DeviceAddress and _formatTime, and sits in the folder from GetLogReceivePath.
        /// </summary>
        private void NewDeviceReceive(Device device)
        {
            try
            {
                #region 每日创建日志文件

                var filePath = _logModuleService.GetLogReceivePath(device);
                if (!Directory.Exists(filePath))
                {
                    Directory.CreateDirectory(filePath);
                }

                var fileDateName = device.DeviceAddress + "_" + _formatTime + ".log";
                var fileDatePath = _logModuleService.GetLogReceivePath(device) + "\\" + fileDateName;

                if (!File.Exists(fileDatePath))
                {
                    //文件服务，用来写入和保存接收到的日志
                    var createFile = File.Create(fileDatePath);
                    createFile.Close();
                }

                // Append mode puts writes at the end of an existing file, so reopening with the
                // same stamp continues that file; FileShare.ReadWrite lets other processes open it
                // while it is being written.
                var fileStream = new FileStream(fileDatePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
                var streamAndPath = new StreamAndPath();
                streamAndPath.FileStream = fileStream;
                streamAndPath.FilePath = fileDatePath;
                // Num counts size rollovers for this device, starting at zero.
                streamAndPath.Num = 0;
                _streamDictionary.Add(device, streamAndPath);

                #endregion
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                // The failure is wrapped in a new Exception carrying its full text; the writer
                // catches it and skips this device for the current entry.
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Writer loop. It takes entries from _logQueue and writes each one to the file of every
        /// device with a matching address, opening the file on first use. It loops without waiting
        /// while the queue is empty and stops when _isStopWrite is set.
        /// </summary>
        private void WriteLogToDocument()
        {
            try
            {
                while (!_isStopWrite)
                {
                    ReceiveLog log;
                    if (_logQueue.TryDequeue(out log))
                    {
                        //写日志到文件里
                        foreach (var device in _list.Keys)
                        {
                            // The lock covers the size check, any rollover and the write, so
                            // DeleteReceiveRules cannot close the stream in between.
                            lock (_syncRoot)
                            {
                                if (log.Ip == device.DeviceAddress)
                                {
                                    if (_streamDictionary.ContainsKey(device))
                                    {
                                        var fileInfo = new FileInfo(_streamDictionary[device].FilePath);
                                        // The size is checked before each write, so a file can
                                        // pass the limit by up to one entry.
                                        if (fileInfo.Length > 104857600L)
                                        {
                                            //每个文件大小大于100M时，重建文件
                                            var tempFilePath = _streamDictionary[device].FilePath;
                                            _streamDictionary[device].Num += 1;

                                            // Example: for <address>_<stamp>.log, the first
                                            // rollover (Num 1) cuts at the last '.' and gives
                                            // <address>_<stamp>_1.log. The second (Num 2) cuts
                                            // after the last '_' of that name and gives
                                            // <address>_<stamp>_2.log, and so on.
                                            if (_streamDictionary[device].Num > 1)
                                            {
                                                tempFilePath = tempFilePath.Substring(0, tempFilePath.LastIndexOf('_') + 1) + _streamDictionary[device].Num + ".log";
                                            }
                                            else
                                            {
                                                tempFilePath = tempFilePath.Substring(0, tempFilePath.LastIndexOf('.')) + "_" + _streamDictionary[device].Num + ".log";
                                            }
                                            // If the rolled name already exists, the new stream
                                            // appends to it.
                                            if (!File.Exists(tempFilePath))
                                            {
                                                //文件服务，用来写入和保存接收到的日志
                                                var createFile = File.Create(tempFilePath);
                                                createFile.Close();
                                            }

                                            _streamDictionary[device].FilePath = tempFilePath;
                                            // The old stream is flushed and closed before the new
                                            // one replaces it in the same StreamAndPath entry.
                                            _streamDictionary[device].FileStream.Flush();
                                            _streamDictionary[device].FileStream.Close();
                                            var fileStream = new FileStream(tempFilePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
                                            _streamDictionary[device].FileStream = fileStream;
                                        }
                                    }
                                    else
                                    {
                                        try
                                        {
                                            NewDeviceReceive(device);
                                        }
                                        catch (Exception ex)
                                        {
                                            Lgr.Error(ex);
                                            // A file that cannot be opened skips this device for
                                            // the current entry only; the next matching entry
                                            // tries again.
                                            continue;
                                        }
                                    }
                                    try
                                    {
                                        //写入日志
                                        var data = Encoding.Default.GetBytes(log.Log);
                                        // A write failure is logged and the entry is lost for this
                                        // device, while its stream stays registered.
                                        _streamDictionary[device].FileStream.Write(data, 0, data.Length);
                                        _streamDictionary[device].FileStream.Flush(true);//强制刷新类型
                                    }
                                    catch (Exception ex)
                                    {
                                        Lgr.Error(ex);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An error outside the per-write handlers is logged and ends the writer thread.
                Lgr.Error(ex);
            }
        }
    }
}
