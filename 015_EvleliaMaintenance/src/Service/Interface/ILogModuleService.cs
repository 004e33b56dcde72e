using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.Job;
using Evlelia.Maintenance.Model;
using Evlelia.Maintenance.Model.DataGridItem;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Evlelia.Maintenance.Service.Interface
{
    public interface ILogModuleService
    {
        /// <summary>
        /// 获取某台设备的日志文件路径
        /// </summary>
        /// <param name="back"></param>
        /// <returns></returns>
        string GetRemoteDeviceLogFilePath(string back);
        /// <summary>
        /// 获取某台设备的日志文件
        /// </summary>
        /// <param name="back"></param>
        /// <returns></returns>
        ObservableCollection<LogFile> GetDeviceLogList(string back);

        /// <summary>
        /// 获取下载目标文件路径
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        string GetDestFileAddress(Device device);

        /// <summary>
        /// 根据key在数据库中获得value
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        string GetValue(string key);

        /// <summary>
        /// 获取设备的接收日志的本地路径
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        string GetLogReceivePath(Device device);

        /// <summary>
        /// 初始化设备下载任务
        /// </summary>
        /// <param name="devItem"></param>
        /// <param name="jobBizWindowDownLoad">设备下载任务</param>
        void InitJobDictionary(DataGridItemDeviceLogDownload devItem, JobBizWindowDownLoad jobBizWindowDownLoad);

        /// <summary>
        /// 获取设备的下载任务
        /// </summary>
        /// <returns></returns>
        ConcurrentDictionary<DataGridItemDeviceLogDownload, JobBizWindowDownLoad> GetJobDictionary();

        /// <summary>
        /// 设置公共属性
        /// </summary>
        /// <param name="devAndTempFileName"></param>
        void SetCommonDictionary(Dictionary<Device, PopWindowParameter> devAndTempFileName);

        /// <summary>
        /// 获取公共属性
        /// </summary>
        /// <returns></returns>
        Dictionary<Device, PopWindowParameter> GetCommonDictionary();

        /// <summary>
        /// 获取分割后的字符集
        /// </summary>
        /// <param name="textContent"></param>
        /// <param name="splitContent"></param>
        /// <param name="position"></param>
        /// <returns></returns>
        List<string> GetSplitList(string textContent, string splitContent, string position);

        /// <summary>
        /// 停止设备的下载任务
        /// </summary>
        /// <param name="devItem"></param>
        /// <param name="jobBizWindowDownLoad"></param>
        void StopDownLoadJob(DataGridItemDeviceLogDownload devItem, JobBizWindowDownLoad jobBizWindowDownLoad);

        /// <summary>
        /// 获取下载中停止参数
        /// </summary>
        /// <returns></returns>
        ConcurrentDictionary<Device, StopDownLoadParameter> GetDownLoadStopParamDictionary();

        /// <summary>
        /// 初始化设备的任务
        /// </summary>
        /// <param name="jobBizReceiveLog"></param>
        void InitDictionary(JobBizReceiveLog jobBizReceiveLog);

        /// <summary>
        /// 初始化设备任务参数
        /// </summary>
        /// <param name="jobBizDownLoadFile"></param>
        void InitDownLoadStopParam(JobBizDownLoadFile jobBizDownLoadFile);

        /// <summary>
        /// 获取日志文件的父级目录
        /// </summary>
        /// <returns></returns>
        string GetLogFileDir();

        /// <summary>
        /// 并发字典中添加设备
        /// </summary>
        /// <param name="recveives"></param>
        void InitReceiveDevs(Dictionary<long, DataGridItemDeviceLogRecveive> recveives);

        /// <summary>
        /// 获取设备并发字典
        /// </summary>
        /// <returns></returns>
        Dictionary<long, DataGridItemDeviceLogRecveive> GetRecveives();

        /// <summary>
        /// 设备添加到设备字典中
        /// </summary>
        /// <param name="downloads"></param>
        void InitDownloadDevs(Dictionary<long, DataGridItemDeviceLogDownload> downloads);

        /// <summary>
        /// 获取设备下载的并发字典
        /// </summary>
        /// <returns></returns>
        Dictionary<long, DataGridItemDeviceLogDownload> GetDownloads();

        /// <summary>
        /// 接收设备日志任务
        /// </summary>
        /// <param name="jobBizReceiveLog"></param>
        /// <param name="bw"></param>
        /// <param name="e"></param>
        /// <param name="devItem"></param>
        /// <returns></returns>
        JobResult DoWork_ReceiveLog(JobBizReceiveLog jobBizReceiveLog, BackgroundWorker bw, DoWorkEventArgs e,
            DataGridItemDeviceLogRecveive devItem);

        /// <summary>
        /// 获取接收设备日志附加参数列表
        /// </summary>
        /// <returns></returns>
        ConcurrentDictionary<Device, LogReceiveConfig> GetLogReceiveConfigs();

        /// <summary>
        /// 停止日志接收任务
        /// </summary>
        /// <param name="jobBizStopReceiveLog"></param>
        /// <param name="bw"></param>
        /// <param name="e"></param>
        /// <param name="devItem"></param>
        /// <returns></returns>
        JobResult DoWork_StopReceiveLog(JobBizStopReceiveLog jobBizStopReceiveLog, BackgroundWorker bw,
            DoWorkEventArgs e, DataGridItemDeviceLogRecveive devItem);

        /// <summary>
        /// 获取停止接收任务参数列表
        /// </summary>
        /// <returns></returns>
        ConcurrentDictionary<Device, StopReceiveParameter> GetStopReceiveParameters();

        /// <summary>
        /// 获取指令是否返回成功
        /// </summary>
        /// <param name="back"></param>
        /// <returns></returns>
        bool GetCommandBackState(string back);

        /// <summary>
        /// 连接设备并获取压缩文件
        /// </summary>
        /// <param name="jobBizDownLoadFile"></param>
        /// <param name="bw"></param>
        /// <param name="e"></param>
        /// <param name="devItem"></param>
        /// <returns></returns>
        JobResult DoWork_LogCollectInit(JobBizDownLoadFile jobBizDownLoadFile, BackgroundWorker bw, DoWorkEventArgs e,
            DataGridItemDeviceLogDownload devItem);

        /// <summary>
        /// 下载窗口设备日志任务
        /// </summary>
        /// <param name="jobBizWindowDownLoad"></param>
        /// <param name="win"></param>
        /// <param name="e"></param>
        /// <param name="bw"></param>
        /// <param name="devItem"></param>
        /// <returns></returns>
        JobResult DoWork_WindowLogDownLoad(JobBizWindowDownLoad jobBizWindowDownLoad, System.Windows.Window win,
            DoWorkEventArgs e, BackgroundWorker bw, DataGridItemDeviceLogDownload devItem);

        /// <summary>
        /// 下载设备下的前三个压缩文件
        /// </summary>
        /// <param name="jobBizDownLoadFile"></param>
        /// <param name="bgw"></param>
        /// <param name="e"></param>
        /// <param name="devItem"></param>
        /// <returns></returns>
        JobResult DoWork_DownLoadNewestThree(JobBizDownLoadFile jobBizDownLoadFile, BackgroundWorker bgw,
            DoWorkEventArgs e, DataGridItemDeviceLogDownload devItem);

        /// <summary>
        /// 下载中停止一键三抓任务
        /// </summary>
        /// <param name="devItem"></param>
        /// <param name="jobBizDownLoadFile"></param>
        void StopDownLoadJob(DataGridItemDeviceLogDownload devItem,
            JobBizDownLoadFile jobBizDownLoadFile);

        /// <summary>
        /// 下载设备下的最新的一个压缩文件
        /// </summary>
        /// <param name="jobBizDownLoadFile"></param>
        /// <param name="bgw"></param>
        /// <param name="e"></param>
        /// <param name="devItem"></param>
        /// <returns></returns>
        JobResult DoWork_DownLoadNewestOne(JobBizDownLoadFile jobBizDownLoadFile, BackgroundWorker bgw,
            DoWorkEventArgs e, DataGridItemDeviceLogDownload devItem);

        /// <summary>
        /// 获取设备本机ip
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        string GetLocalSuitIpAddress(Device device);

        /// <summary>
        /// 获取设备接收任务的状态
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        ProcessState GetReceiveState(Device device);
    }
}
