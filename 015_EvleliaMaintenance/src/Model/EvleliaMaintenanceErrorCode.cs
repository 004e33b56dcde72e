using System;

namespace Evlelia.Maintenance.Model
{
    /// <summary>
    /// 响应码类，如果响应码需要Multilog进行日志打印，则在响应码描述中以逗号","结尾;
    /// 预留响应码:230061001~230069999；
    /// </summary>
    public class EvleliaMaintenanceErrorCode
    {
        /// <summary>
        /// 成功
        /// </summary>
        public const int SUCCESS = 0;

        /// <summary>
        /// 失败
        /// </summary>
        public const int FAILED = -1;

        ////Maintenance微服务专用响应码段：230000000--230009999
        //预留给信息中心业务类的响应码： 230010000-- 230019999
        //预留给一键收集业务类的响应码： 230020000-- 230029999
        //预留给故障分析业务类响应码： 230030000-- 230039999
        //预留给一键检查业务类相应码 230040000-- 230049999
        //预留给诊断任务业务类相应码 230050000-- 230059999
        //预留给一键追踪业务类相应码 230060000-- 230069999
        //预留给设备重启业务类相应码 230070000-- 230079999

        /// <summary>
        /// 任务队列中至少一台设备才能执行操作
        /// </summary>
        public const int AT_LEAST_CHOOSE_ONE_DEVICE = 230000001;

        /// <summary>
        /// 登陆设备失败
        /// </summary>
        public const int LOGIN_DEVICE_FAILED = 230000002;

        /// <summary>
        /// 获取设备权限失败
        /// </summary>
        public const int GET_3_PRIVILEGE_FAILED = 230000003;

        /// <summary>
        /// 进入配置模式失败
        /// </summary>
        public const int ENTER_SYSTEM_VIEW_FAILED = 230000004;

        /// <summary>
        /// 获取动态随机端口失败
        /// </summary>
        public const int GET_DYNAMIC_PORT_NUMBER_FAILED = 230000005;

        /// <summary>
        /// 设备实例不能为null
        /// </summary>
        public const int DEVICE_CAN_NOT_NULL = 230000006;

        /// <summary>
        /// 组件实例不能为null
        /// </summary>
        public const int FTPSERVERCOMMON_CAN_NOT_NULL = 230000007;

        /// <summary>
        /// 开启FtpServer服务失败
        /// </summary>
        public const int START_FTPSERVERCOMMON_FAILED = 230000008;

        /// <summary>
        /// "des" 不在<paramref name="FileDictionaryQueue"/>中
        /// </summary>
        public const int DES_NOT_IN_QUEUE = 230000009;

        /// <summary>
        /// 获取串口连接失败
        /// </summary>
        public const int GET_DEVICE_COMCONNECT_FAILED = 230000010;

        /// <summary>
        /// 获取SSH连接失败
        /// </summary>
        public const int GET_DEVICE_SSHCONNECT_FAILED = 230000011;

        /// <summary>
        /// 获取Telnet连接失败
        /// </summary>
        public const int GET_DEVICE_TELNETCONNECT_FAILED = 230000012;

        /// <summary>
        /// 传递的ConfigDictionary中没有配置节点{0}
        /// </summary>
        public const int CONFIG_FILE_DES_NOT_HAVE_THE_OBJECT = 230000013;

        /// <summary>
        /// 参数对象不能同时为null
        /// </summary>
        public const int PARAM_CAN_NOT_BOTH_NULL = 230000014;

        /// <summary>
        /// 参数对象有且只能有一个为null
        /// </summary>
        public const int PARAM_HAVE_AND_MUST_HAVE_ONLYONE_NOT_NULL = 230000015;

        /// <summary>
        /// 添加任务到Clould失败
        /// </summary>
        public const int ADD_MAINTENANCE_TO_CLOULDSYNC_FAILED = 230000016;

        /// <summary>
        /// 一键检查和一键追踪功能的工作目录中的{0}文件夹下带有中文路径
        /// </summary>
        public const int EVLELIA_TOOL_PATH_MUST_ENGLISH = 230000017;

        /// <summary>
        /// 退出设备登陆失败
        /// </summary>
        public const int LOGOUT_DEVICE_FAILED = 230000018;

        /// <summary>
        /// 获取设备版本信息失败
        /// </summary>
        public const int GET_DEVICE_VERSION_FAILED = 230000019;


        /// <summary>
        /// 开启日志接收失败
        /// </summary>
        public const int START_RECEIVE_LOG_FAILED = 230010001;

        /// <summary>
        /// 开启信息中心失败
        /// </summary>
        public const int INFO_CENTER_ENABLE_FAILED = 230010002;

        /// <summary>
        /// 配置日志主机失败
        /// </summary>
        public const int INFO_CENTER_LOGHOST_FAILED = 230010003;

        /// <summary>
        /// 获取本地IP地址失败
        /// </summary>
        public const int GET_LOCAL_IPADDRESS_FAILED = 230010004;

        /// <summary>
        /// 关闭设备信息中心失败
        /// </summary>
        public const int UNDO_INFO_CENTER_ENABLE_FAILED = 230010005;

        /// <summary>
        /// 关闭日志主机失败
        /// </summary>
        public const int UNDO_INFO_CENTER_LOGHOST_FAILED = 230010006;

        /// <summary>
        /// 文件存放路径不存在
        /// </summary>
        public const int FILE_DIR_DES_NOT_EXEIST = 230010007;

        /// <summary>
        /// 业务类中接收日志操作中BackGroundWorker不能为空
        /// </summary>
        public const int BACKGROUNDWORKER_CAN_NOT_NULL = 230010008;

        /// <summary>
        /// 添加信息中心配置规则设备集合不能为空
        /// </summary>
        public const int ADD_RULES_DEVICE_LIST_CAN_NOT_NULL = 230010009;

        /// <summary>
        /// 停止接收日志失败
        /// </summary>
        public const int STOP_RECEIVE_LOG_FAILED = 230010010;

        /// <summary>
        /// 设备（{0}）接收日志程序暂停中，请稍后操作
        /// </summary>
        public const int DEVICE_IS_STOPPING_HANDLE_LATER = 230010011;

        /// <summary>
        /// 设备（{0}）设备版本为Console设备，无法接收日志
        /// </summary>
        public const int CONSOLE_CANNOT_RECEIVE_LOG = 230010012;

        /// <summary>
        /// 设备（{0}）设备版本为Proxy/Zhone设备，无法接收日志
        /// </summary>
        public const int PROXY_CANNOT_RECEIVE_LOG = 230010013;

        /// <summary>
        /// 该用户权限等级（{0}）低于设备（{1}）接收日志权限等级（{2}）,无法接收日志
        /// </summary>
        public const int NO_3PRIVILEGE_CANNOT_RECEIVE_LOG = 230010014;

        /// <summary>
        /// 对于同一个IP地址，配置日志主机服务器的个数不能超过{0}
        /// </summary>
        public const int LOGHOST_CONFIG_OVER_NUMBER = 230010015;

        /// <summary>
        /// 正进行接收日志操作设有（{0}）台设备正在接收，请至信息中心界面继续操作
        /// </summary>
        public const int NOW_HAVE_DEV_IS_RECEIVING = 230010016;

        /// <summary>
        /// 正进行停止接收日志操作设有（{0}）台设备正在停止接收，请至信息中心界面继续操作
        /// </summary>
        public const int NOW_HAVE_DEV_IS_STOPPING = 230010017;

        /// <summary>
        /// 查看当前设备（{0}）配置信息失败
        /// </summary>
        public const int LOOK_CURRENT_CONFIG_FAILED = 230010018;

        /// <summary>
        /// 设置日志主机源IP地址失败
        /// </summary>
        public const int LOGHOST_SOURCE_FAILED = 230010019;

        /// <summary>
        /// 退出配置模式失败
        /// </summary>
        public const int QUIT_SYSTEM_VIEW_FAILED = 230010020;

        /// <summary>
        /// 去除日志主机源IP地址失败
        /// </summary>
        public const int UNDO_LOGHOST_SOURCE_FAILED = 230010021;

        /// <summary>
        /// 查看当前设备（{0}）是否已打开日志IP地址开关失败
        /// </summary>
        public const int CHECK_DEV_WHETHER_ENABLE_FAILED = 230010022;

        /// <summary>
        /// 端口（{0}）两秒钟内一直被占用
        /// </summary>
        public const int PORT_IS_IN_USE = 230010023;

        /// <summary>
        /// 获取当前设备（{0}）可用端口失败
        /// </summary>
        public const int GET_AVALIBLE_PORT_FAILED = 230010024;

        /// <summary>
        /// 获取设备（{0}）service日志路径失败
        /// </summary>
        public const int GET_DEVICE_RECEIVE_LOG_PATH_FAILED = 230010025;


        /// <summary>
        /// 获取设备（{0}）日志目录失败
        /// </summary>
        public const int GET_DEVICE_LOGFILE_DIR_FAILED = 230020001;

        /// <summary>
        /// 获取设备（{0}）日志文件信息列表失败
        /// </summary>
        public const int GET_DEVICE_LOGFILE_LIST_BACK_FAILED = 230020002;

        /// <summary>
        /// 删除临时文件夹失败
        /// </summary>
        public const int DELETE_TEMP_FILE_FAILED = 230020003;

        /// <summary>
        /// 打开日志文件所在的文件夹失败
        /// </summary>
        public const int OPEN_LOG_DIR_FAILED = 230020004;

        /// <summary>
        /// 收集最新生成的三个日志失败
        /// </summary>
        public const int DOWNLOAD_NEWEST_THREE_FAILED = 230020005;

        /// <summary>
        /// 收集最新生成的日志失败
        /// </summary>
        public const int DOWNLOAD_NEWEST_ONE_FAILED = 230020006;

        /// <summary>
        /// 登陆设备相关文件服务失败
        /// </summary>
        public const int LOGIN_FTP_FAILED = 230020007;

        /// <summary>
        /// 下载失败
        /// </summary>
        public const int DOWNLOAD_FAILED = 230020008;

        /// <summary>
        /// 检查设备（{0}）日志路径失败
        /// </summary>
        public const int CHECK_DEVICE_LOGFILE_PATH_FAILED = 230020009;

        /// <summary>
        /// 设备日志文件存放路径不存在
        /// </summary>
        public const int DEVICE_LOGFILE_DIR_DES_NOT_EXEIST = 230020010;

        /// <summary>
        /// 业务类中初始化一键收集日志状态窗口传入的参数为nulll
        /// </summary>
        public const int WINDOW_PARAM_CAN_NOT_NULL = 230020011;

        /// <summary>
        /// 初始化一键收集业务类失败
        /// </summary>
        public const int STOP_LOGCOLLECT_CONFIG_INIT_FAILED = 230020012;

        /// <summary>
        /// 设备通讯类实例DeviceCommunication不能为空
        /// </summary>
        public const int DEVICEOMMUNICATION_CANNOT_NULL = 230020013;

        /// <summary>
        /// 一键收集日志配置失败
        /// </summary>
        public const int LOG_COLLECT_CONFIG_FAILED = 230020014;

        /// <summary>
        /// 设备（{0}）设备版本为Console设备，无法下载日志
        /// </summary>
        public const int CONSOLE_CANNOT_DOWNLOAD_LOG = 230020015;

        /// <summary>
        /// 设备（{0}）设备版本为Proxy/Zhone设备，无法下载日志
        /// </summary>
        public const int PROXY_CANNOT_DOWNLOAD_LOG = 230020016;

        /// <summary>
        /// 该用户权限等级（{0}）低于设备（{1}）下载日志权限等级（{2}）,无法下载日志
        /// </summary>
        public const int NO_3PRIVILEGE_CANNOT_DOWNLOAD_LOG = 230020017;

        /// <summary>
        /// 正初始化收集配置设有（{0}）台设备正在初始化收集配置，请至收集日志界面继续操作
        /// </summary>
        public const int NOW_HAVE_DEV_IS_INITCOLLECTCONFIG = 230020018;

        /// <summary>
        /// 正下载日志设有（{0}）台设备正在下载日志，请至收集日志界面继续操作
        /// </summary>
        public const int NOW_HAVE_DEV_IS_DOWNLOADING = 230020019;

        /// <summary>
        /// 正停止收集日志配置设有（{0}）台设备正在停止收集日志配置，请至收集日志界面继续操作
        /// </summary>
        public const int NOW_HAVE_DEV_IS_STOPPINGCOLLECTCONFIG = 230020020;

        /// <summary>
        /// 正停止下载日志设有（{0}）台设备正在停止下载日志，请至收集日志界面继续操作
        /// </summary>
        public const int NOW_HAVE_DEV_IS_STOPPINGDOWNLOAD = 230020021;

        /// <summary>
        /// 开启TFTPServer服务失败
        /// </summary>
        public const int START_FTPSERVER_FAILED = 230020022;

        /// <summary>
        /// 获取临时文件名称失败
        /// </summary>
        public const int GET_TEMP_FILE_NAME_FAILED = 230020023;

        /// <summary>
        /// 系统视图下发失败
        /// </summary>
        public const int GET_SYSTEM_VIEW_FAILED = 230020024;

        /// <summary>
        /// 执行命令失败
        /// </summary>
        public const int EXECUTE_CMD_FAILED = 230020025;


        /// <summary>
        /// 获取设备（{0}）软件类型及终端类型脚本文件失败，{1}
        /// </summary>
        public const int GET_DEVICE_TYPE_VERSION_FAILD = 230030001;

        /// <summary>
        /// 初始化执行python解释器失败
        /// </summary>
        public const int INIT_PYTHONRUNTIME_FAILED = 230030002;

        /// <summary>
        /// 加载python脚本失败
        /// </summary>
        public const int LOAD_PYTHONFILE_FAILED = 230030003;

        /// <summary>
        /// 设备（{0}）选中故障的脚本和设备的软件版本...还不匹配
        /// </summary>
        public const int SELECT_DEVVICE_SCRIPT_NOTMATCH = 230030004;

        /// <summary>
        /// 请检查设备（{0}）的软件类型，确定后重试
        /// </summary>
        public const int LOCATE_TROUBLESCRIPT_BYTYPE_FAILED = 230030005;

        /// <summary>
        /// 子系统({0})命令出错 : {1}
        /// </summary>
        public const int SUBSYSTEM_COMMAND_ERROR = 230030006;

        /// <summary>
        /// 子系统参数:{0}需要用动态命令
        /// </summary>
        public const int SUB_SYSTEM_STR_MUST_DYNAMICKEY = 230030007;

        /// <summary>
        /// 收集（{0}）的{1}命令失败,{2}
        /// </summary>
        public const int EXTEND_GATHERCMD_FAILED = 230030008;

        /// <summary>
        /// 收集（{0}）的{1}命令主回显失败
        /// </summary>
        public const int EXTEND_GATHERONECMD_FAILED = 230030009;

        /// <summary>
        /// 解析{0}结果文件失败,失败原因:{1}
        /// </summary>
        public const int PARSE_ANAYLSISRESULT_XML_ERROR = 230030010;

        /// <summary>
        /// 正则条件({0})执行失败,原因{1}
        /// </summary>
        public const int PARSE_PRECONDITION_COMMAND_FAILED = 230030011;

        /// <summary>
        /// 正则条件分析表({0})读取失败,原因{1}
        /// </summary>
        public const int READ_PRECONDITION_TXT_FAILED = 230030012;

        /// <summary>
        /// 命令分析表({0})读取失败,原因{1}
        /// </summary>
        public const int READ_GATHER_TXT_FAILED = 230030013;

        /// <summary>
		/// 检查设备资源完整性,截取设备CPU信息失败,原因{0}
        /// </summary>
        public const int GET_CPU_RATE_FAILED = 230030014;

        /// <summary>
		/// 检查设备资源完整性,截取设备Memory信息失败,原因{0}
        /// </summary>
        public const int GET_MEMORY_RATE_FAILED = 230030015;

        /// <summary>
        /// precondition脚本中的{0}在系统不统一
        /// </summary>
        public const int PRECONDITION_DYNAMICKEY_NOTVALUE = 230030016;

        /// <summary>
        /// 收集对应的{0}回显色脚本{1}检查执行失败
        /// </summary>
        public const int PARSE_PRECONDITION_COMMANDECHO_FAILED = 230030017;

        /// <summary>
        /// 正则条件({0})计算动态参数并替换静态参数形成真实命令字符串失败
        /// ，原因:{1}
        /// </summary>
        public const int PARSE_PRECONDITION_STRLINE_FAILED = 230030018;

        /// <summary>
        /// 解析正则分析结构XML失败，原因:{0}
        /// </summary>
        public const int PARSE_PRECONDITION_XML_FAILED = 230030019;

        /// <summary>
        /// 不满足条件:{0}
        /// </summary>
        public const int GET_PRECONDITION_FAILED = 230030020;

        /// <summary>
        /// 不满足条件,{0}
        /// </summary>
        public const int PRECONDITION_POSTDOSTRLINE_MUSTPARMAR = 230030021;

        /// <summary>
        /// 不满足条件,原因:{0}
        /// </summary>
        public const int PRECONDITION_POSTDO_ERROR = 230030022;

        /// <summary>
        /// 经校验不合法正则条件{0}
        /// </summary>
        public const int PRECONDITION_CHECK_LEGAL_ERROR = 230030023;

        /// <summary>
        /// 呈现表{0}数据失败，原因:{1}
        /// </summary>
        public const int PRECONDITION_VIEW_NOTLEDGE = 230030024;

        /// <summary>
        /// 从文件{0}解析数据失败，原因:{1}
        /// </summary>
        public const int ANALYSISRESULT_TABLE_NOTLEDGE = 230030025;

        /// <summary>
        /// 导出XML生成报表错误,原因：{0}
        /// </summary>
        public const int EXPORT_ANALYSIS_REPORT_ERROR = 230030026;

        /// <summary>
        /// 一键诊断
        /// </summary>
        public const int TROUBLESHOOT_ONESTEP = 230030027;

        /// <summary>
        /// 检查设备Telnet服务登录设备的参数是否合法
        /// </summary>
        public const int ERROR_CODE_CHECK_TELNET_PARMS_VALID_FAIL = 230030028;

        /// <summary>
        /// 检查设备SSH服务登录设备的参数是否合法
        /// </summary>
        public const int ERROR_CODE_CHECK_SSH_PARMS_VALID_FAIL = 230030029;

        /// <summary>
        /// 检查操作设备界面的那个Window窗体是否存在,是否为Null 失败
        /// </summary>
        public const int ERROR_CODE_CLOSE_CURWINDOW_NULL_FAIL = 230030030;

        /// <summary>
        /// 关闭弹出操作设备界面的那个Window窗体 失败
        /// </summary>
        public const int ERROR_CODE_CLOSE_CURWINDOW_FAIL = 230030031;

        /// <summary>
        /// 检查操作设备界面的那个Window窗体是否存在,是否为Null 失败
        /// </summary>
        public const int ERROR_CODE_MINIMIZE_WINDOW_NULL_FAIL = 230030032;

        /// <summary>
        /// 最小化弹出操作设备界面的那个Window窗体 失败
        /// </summary>
        public const int ERROR_CODE_MINIMIZE_WINDOW_FAIL = 230030033;

        /// <summary>
        /// 检查设备Console口登录设备的参数是否合法
        /// </summary>
        public const int ERROR_CODE_CHECK_CONSOLE_PARMS_VALID_FAIL = 230030034;

        /// <summary>
        /// 已有故障正在追踪..... 系统设备资源检测中，请稍后再操作
        /// </summary>
        public const int ERROR_CODE_DEVICERES_TECHANNOPRESTARTCHECK_RUNNING = 230030035;

        /// <summary>
        /// 设备故障站点预检中，请稍后再操作
        /// </summary>
        public const int ERROR_CODE_DEVICERES_TECHANNOPRECHECK_RUNNING = 230030036;

        /// <summary>
        /// 系统设备资源检测异常
        /// </summary>
        public const int ERROR_CHECKDEVICERESOURCE_FAILED = 230030037;

        /// <summary>
        /// 连接设备发生错误
        /// </summary>
        public const int ERROR_CODE_CONNECTION_DEVICE_FAIL = 230030038;

        /// <summary>
        /// 未获取到相应站点的导入模板对应的模板版本
        /// </summary>
        public const int DEVICEVERSION_NULL_ERROR = 230030039;

        /// <summary>
        /// 获取相对路径失败
        /// </summary>
        public const int THECHANNOPATH_GET_FAILED = 230030040;

        /// <summary>
        /// 相对路径{0}不存在
        /// </summary>
        public const int THECHANNOPATH_UNEXISTED_ERROR = 230030041;

        /// <summary>
        /// 获取脚本节点失败,请更新相应站点的模板
        /// </summary>
        public const int THECANNOSCRIPTNODE_GET_FAILED = 230030042;

        /// <summary>
        /// 获取设备站点时失败
        /// </summary>
        public const int CHECKEDDEVICE_GET_FAILED = 230030043;

        /// <summary>
        /// 显示故障站点列表出现错误,请稍后重试
        /// </summary>
        public const int TECHANNOLIST_DISPLAY_ERROR = 230030044;

        /// <summary>
        /// 新版本的设备（{0}）介质丢失,请重新选择新版本的设备（{1}）描述文件！
        /// </summary>
        public const int DEVICE_ISDOWN = 230030045;

        /// <summary>
        /// 新版本的设备（{0}）资源发生变化,请重新选择新版本的设备（{1}）描述文件！
        /// </summary>
        public const int DEVICE_ISCHANGE = 230030046;

        /// <summary>
        /// 获取站点【{0}】脚本内容失败
        /// </summary>
        public const int TECHANNOCONTENT_GET_FAILED = 230030047;

        /// <summary>
        /// 您的用户权限等级({0})低于自检项目拟设定的用户权限等级({1})
        /// </summary>
        public const int GET_3_PRIVILEDGE_FAILED = 230030048;

        /// <summary>
        /// 临时设备参数文件加载失败。
        /// </summary>
        public const int TEMP_DEVICE_PARAM_LOAD_FAILED = 230030049;

        /// <summary>
        /// 设备（{0}）故障站点预检失败,请检查设备连接
        /// </summary>
        public const int ERROR_CODE_DEVICE_TECHANNOPRECHECK_FAILED = 230030050;

        /// <summary>
        /// 请先设备故障站点预检。
        /// </summary>
        public const int ERROR_CODE_DEVICE_TECHANNOPRECHECK_RUNNING = 230030051;

        /// <summary>
        /// 当前位置不是异常点{0}，请前往.
        /// </summary>
        public const int NOT_CURRENT_ARERPOINT = 230030052;

        /// <summary>
        /// 展示界面上前往到异常点{0}的目标界面失败
        /// </summary>
        public const int NEVAGATEPAGE_FAILED = 230030053;

        /// <summary>
        /// 设备（{0}）诊断任务执行中，请先处理
        /// </summary>
        public const int DEVICE_HANDLETECHANNO_BUSY = 230030054;

        /// <summary>
        /// 临时设备虽被选中,但当前未登录设备,要清除此设备吗?
        /// </summary>
        public const int CONFIRM_CLEAREXISTEDDEVICE_TIP = 230030055;

        /// <summary>
        /// 创建设备虽被选中,但当前未登录设备,要清除此设备吗?
        /// </summary>
        public const int CONFIRM_CLEARTEMPDEVICE_TIP = 230030056;

        /// <summary>
        /// 选择已知设备失败
        /// </summary>
        public const int SELECT_EXISTEDDEVICE_FAILED = 230030057;

        /// <summary>
        /// 选择未知设备失败
        /// </summary>
        public const int SELECT_TEMPDEVICE_FAILED = 230030058;

        /// <summary>
        /// 获取设备({0})故障站点失败
        /// </summary>
        public const int SEARCH_TECHANNOFORDEVICE_FAILED = 230030059;

        /// <summary>
        /// 设备({0})诊断任务执行异常
        /// </summary>
        public const int CHECKE_TECHANNOFORDEVICE_FAILED = 230030060;

        /// <summary>
        /// 设备({0})终止诊断任务执行失败
        /// </summary>
        public const int STOP_TECHANNOFORDEVICE_FAILED = 230030061;

        /// <summary>
        /// 设备故障站点预检查完成，请检查预检查后的站点的异常结果再操作
        /// </summary>
        public const int REVIEWRESULT_TECHANNOFORDEVICE_FAILED = 230030062;

        /// <summary>
        /// 查看报告成功，是否现在打开，选择“否”可以在管理界面中手工打开查看
        /// </summary>
        public const int CONFIRM_OPENEXPORTREPORTDIC_TIP = 230030063;

        /// <summary>
        /// 设备（{0}）异常信息导出失败
        /// </summary>
        public const int EXPORT_REPORT_FAILED = 230030064;

        /// <summary>
        /// 登录设备({0})的时候发生异常
        /// </summary>
        public const int LOGIN_DIVICE_FAILED = 230030065;

        /// <summary>
        /// 获取设备({0})权限级别发生异常
        /// </summary>
        public const int GET_ADMINPERMISSION_FAILED = 230030066;

        /// <summary>
        /// 请先选择一台能登录的设备
        /// </summary>
        public const int CHOOSE_ADMINPERMISSION_TIP = 230030067;

        /// <summary>
        /// 故障站点列表显示失败
        /// </summary>
        public const int DISPLAY_TECHANNOLIST_FAILED = 230030068;

        /// <summary>
        /// 诊断失败：设备（{0}）无法登录，请检查设备，并选择其他设备
        /// </summary>
        public const int CHECK_TECHANNOFORDEVICE_FAILEDFORCANNOTLOGIN = 230030069;

        /// <summary>
        /// 诊断失败：设备（{0}）设备版本[{1}]没有故障站点预检列表，请选择其他设备
        /// </summary>
        public const int CHECK_TECHANNOFORDEVICE_FAILEDFORNOTECHANNO = 230030070;

        /// <summary>
        /// 设备资源不足，不能进行故障站点预检，请选择其他设备
        /// </summary>
        public const int CHECK_TECHANNOFORDEVICE_FAILEDFORHIGHCPUORMEMORY = 230030071;

        /// <summary>
        /// 诊断失败：设备（{0}）没有匹配到对应模板版本[{1}],请选择其他设备，或请先制作对应模板包！
        /// </summary>
        public const int CHECK_TECHANNOFORDEVICE_FAILEDFORNOFINDTECHANNO = 230030072;

        /// <summary>
        /// 诊断失败：设备（{0}）{1}，请选择其他设备
        /// </summary>
        public const int CHECK_TECHANNOFORDEVICE_FAILED = 230030073;

        /// <summary>
        /// 设备（{0}）故障站点预检查进行中,[{1}]
        /// </summary>
        public const int CHECK_TECHANNOFORDEVICESTATE_TIP = 230030074;

        /// <summary>
        /// 故障模板下的预条件点内点执行处理失败
        /// </summary>
        public const int HANDLE_PRECONDITIONSCRIPT_FAILED = 230030075;

        /// <summary>
        /// 解析决策树的配置信息到异常点队列时失败,请检查决策树文件，请重新预检。
        /// </summary>
        public const int GEE_TECHANNOFROSCRIPT_FAILED = 230030076;

        /// <summary>
        /// 没有故障站点被选中!请先选择，再做设备故障站点诊断。
        /// </summary>
        public const int NOTCHECK_TECHANNO_TIP = 230030077;

        /// <summary>
        /// 设备（{0}）故障站点诊断失败
        /// </summary>
        public const int CHECK_TECHANNO_FAILED = 230030078;

        /// <summary>
        /// 设备（{0}）故障站点诊断失败:抛异常！
        /// </summary>
        public const int CHECK_TECHANNO_FAILEDFORSOMEERROR = 230030079;

        /// <summary>
        /// 端口不能为空
        /// </summary>
        public const int VALIDATE_PORTNULL_ERROR = 230030080;

        /// <summary>
        /// 端口应为数字数据
        /// </summary>
        public const int VALIDATE_PORTNOTNUM_ERROR = 230030081;

        /// <summary>
        /// 端口号应在0至65535之间
        /// </summary>
        public const int VALATE_PORTEXCEEDAREA_ERROR = 230030082;

        /// <summary>
        /// 打支持dll文件失败
        /// </summary>
        public const int TECHANNOCHECK_LOADSCRIPTSDLL_FAILED = 230030083;

        /// <summary>
        /// 文件不存在
        /// </summary>
        public const int FILE_NOT_EXISTS = 230030084;

        /// <summary>
        /// 获取文件内容失败
        /// </summary>
        public const int READ_DLL_FILECONTENT_FAILED = 230030085;

        /// <summary>
        /// 获取文件流失败
        /// </summary>
        public const int READ_DLL_FILESTREAM_FAILED = 230030086;

        /// <summary>
        /// 没有设置3权限失败错误码
        /// </summary>
        public const int NOTSET_3_PRIVILEDGE_FAILED = 230030087;

        /// <summary>
        /// 您的用户权限等级({0})低于设备({1})下故障站点预检的用户权限等级({2})。
        /// </summary>
        public const int ERROR_CHECKDEVICERESOURCE_FAILEDWIZHRUNNING = 230030088;

        /// <summary>
        /// 导出报告功能运行中,请稍后重试
        /// </summary>
        public const int ERROR_CODE_DEVICE_EXPORTREPORT_RUNNING = 230030089;

        /// <summary>
        /// 故障站点预检完成,检查完成
        /// </summary>
        public const int ERROR_CODE_DEVICE_TECHANNOPRECHECK_SUCCESS = 230030090;

        /// <summary>
        /// 设备故障站点预检完成，请检查预检查后的异常的具体信息再操作
        /// </summary>
        public const int DEVICE_TECHANNOPRECHECK_TIP = 230030091;

        /// <summary>
        /// 释放Hammer连接失败
        /// </summary>
        public const int RELEASE_HAMMERCONN_FAILED = 230030092;

        /// <summary>
        /// 设备已断开
        /// </summary>
        public const int DEVICE_IS_NOT_CONNECTED = 230030093;

        /// <summary>
        /// 设备（{0}）的脚本失效期为最近 {1} 天
        /// </summary>
        public const int EXPIRY_DATE_TECHANNO_TIP = 230030094;
        /// <summary>
        /// 故障站点预检时，设备资源检测失败。
        /// </summary>
        public const int ERROR_CODE_TECHANNOPRECHECK_SOURCECHECK_FAILED = 230030095;


        /// <summary>
        /// 获取设备({0})软件类型及终端类型失败，请检查设备后，重试
        /// </summary>
        public const int CHECK_GET_DEVICE_TYPE_VERSION_FAILD = 230040001;

        /// <summary>
        /// 正临时创建{0}台设备不断的获取软件类型及终端类型...
        /// </summary>
        public const int CHECK_CREATE_TEMP_DEVICE = 230040004;

        /// <summary>
        /// 选中的设备，已查设备类型及类型版本...
        /// </summary>
        public const int CHECK_CHOOSE_DEVICE_SUCCESS = 230040005;

        /// <summary>
        /// 请先选择操作，再做具体操作动作仅限勾选（一台）设备
        /// </summary>
        public const int CHECK_PLEASE_CHOOSE = 230040006;

        /// <summary>
        /// 比较当前的选择项，与上一次选择的目标不一致，请先确认当前选择，再操作
        /// </summary>
        public const int CHECK_PLEASE_AGAIN_CHOOSE = 230040007;

        /// <summary>
        /// 设备{0}登陆成功...
        /// </summary>
        public const int CHECK_LOGIN_DEVICE_SUCCESS = 230040008;

        /// <summary>
        /// 设备{0}登陆失败...
        /// </summary>
        public const int CHECK_LOGIN_DEVICE_FAIL = 230040009;

        /// <summary>
        /// 操作已存在的单台设备
        /// </summary>
        public const int CHECK_ALREADY_CHOOSE = 230040010;

        /// <summary>
        /// 操作创建的单台设备
        /// </summary>
        public const int CHECK_ONE_DEVICE = 230040011;

        /// <summary>
        /// 将清空列表中的设备：
        /// </summary>
        public const int CHECK_OPERATE_WILL_CLEAR_CONTAINS_DEVICE_INFO = 230040012;

        /// <summary>
        /// 您的用户权限等级({0})低于设备({1})下{2}的用户权限等级({3})
        /// </summary>
        public const int NO_3PRIVILEGE_CANNOT_OPERATE = 230040013;

        /// <summary>
        /// 获取设备({0})类型信息失败，请检查设备后，重试
        /// </summary>
        public const int ERROR_CODE_GET_DEVICE_TYPE_FAIL = 230040014;

        /// <summary>
        /// 获取设备({0})版本信息失败，请检查设备后，重试
        /// </summary>
        public const int ERROR_CODE_GET_DEVICE_VERSION_FAIL = 230040016;
        /// <summary>
        /// "安全认证时，文件不存在"
        /// </summary>
        public const int SECURITY_FILE_NOT_EXIST = 230040015;

        /// <summary>
        /// 设备（{0}）的基本信息检查中
        /// </summary>
        public const int CHECK_GET_DEVICE_INFORMATION = 230041001;
        /// <summary>
        /// 设备（{0}）的基本信息收集成功
        /// </summary>
        public const int CHECK_GET_DEVICE_INFORMATION_SUCCESS = 230041002;
        /// <summary>
        /// 设备（{0}）的基本信息收集失败
        /// </summary>
        public const int CHECK_GET_DEVICE_INFORMATION_FAIL = 230041003;

        /// <summary>
        /// 设备（{0}）的检测中
        /// </summary>
        public const int CHECK_DEVICE_CHECKING = 230042001;
        /// <summary>
        /// 请选择导入{0}的设备信息描述文件，再查看。
        /// </summary>
        public const int CHECK_GET_DEVICE_INFO_FILE_AGAIN_CHOOSE = 230042002;
        /// <summary>
        /// 请最后勾选其中一台您想作为最后检查设备。
        /// </summary>
        public const int CHECK_LAST_CHOOSE_ONE_DEVICE = 230042003;
        /// <summary>
        /// 设备（{0}）的基本信息检查成功
        /// </summary>
        public const int CHECK_DEVICE_CHECK_SUCCESS = 230042004;
        /// <summary>
        /// 设备（{0}）的信息检测异常
        /// </summary>
        public const int CHECK_DEVICE_CHECK_FAIL = 230042005;
        /// <summary>
        /// 设备（{0}）的不建议继续做其他操作
        /// </summary>
        public const int CHECK_DEVICE_CPUORMEMORY_FAIL = 230042006;

        /// <summary>
        /// 加载文件失败。
        /// </summary>
        public const int CHECK_LOAD_FILE_ERROR = 230042007;
        /// <summary>
        /// 文件格式不正确
        /// </summary>
        public const int CHECK_FILE_FORMAT_ERROR = 230042008;

        /// <summary>
        /// 设备（{0}）检查结果可视化
        /// </summary>
        public const int CHECK_EXPORT_REPORTING = 230043001;
        /// <summary>
        /// 设备（{0}）检查结果可视化结果正确
        /// </summary>
        public const int CHECK_EXPORT_REPORT_SUCCESS = 230043002;
        /// <summary>
        /// 设备（{0}）检查结果可视化失败
        /// </summary>
        public const int CHECK_EXPORT_REPORT_FAIL = 230043003;
        /// <summary>
        /// 查看报告成功，是否现在打开，选择“否”可以在管理界面中手工打开查看
        /// </summary>
        public const int CHECK_ISORNOT_OPEN_REPORT_PATH = 230043004;
        /// <summary>
        /// 设备（{0}）的可视化报告：导出数据失败
        /// </summary>
        public const int CHECK_EXPORT_FAIL = 230043006;
        /// <summary>
        /// 设备（{0}）的可视化报告：生成临时报告数据失败
        /// </summary>
        public const int CHECK_EXPORT_TEMP_FAIL = 230043007;

        /// <summary>
        /// 设备（{0}）正在进行收集
        /// </summary>
        public const int DEVICE_IS_IN_COLLECTING = 230050001;
        /// <summary>
        /// 对设备（{0}）进行收集诊断信息时出现错误，原因:{1}
        /// </summary>
        public const int COLLECT_DIAGNOSTIC_INFO_ERROR = 230050002;
        /// <summary>
        /// 对设备（{0}）进行收集诊断信息时，添加异步任务出错
        /// </summary>
        public const int ADD_DIAG_COLLECT_JOB_ERROR = 230050003;
        /// <summary>
        /// 对设备（{0}）进行收集诊断信息时，通知异步任务线程出错
        /// </summary>
        public const int START_COLLECT_JOB_ERROR = 230050004;
        /// <summary>
        /// 对设备（{0}）进行收集诊断信息时，任务状态更新出错
        /// </summary>
        public const int UPDATE_COLLECT_JOB_ERROR = 230050005;
        /// <summary>
        /// 对设备（{0}）进行收集诊断信息时，任务状态更新至完成时出错
        /// </summary>
        public const int COMPLETE_COLLECT_JOB_ERROR = 230050006;
        /// <summary>
        /// 诊断日志（文件名：{0}）分析任务添加时出错
        /// </summary>
        public const int ADD_DIAG_ANALYSIS_JOB_ERROR = 230050007;
        /// <summary>
        /// 诊断日志分析失败，文件：{0}
        /// </summary>
        public const int DIAGNOSTIC_ANALYSIS_FAILED = 230050008;
        /// <summary>
        /// 诊断日志分析结果xml解析错误，原因:{0}
        /// </summary>
        public const int DIAGNOSTIC_XML_ANALYSIS_ERROR = 230050009;
        /// <summary>
        /// 诊断信息收集结果文件不存在，文件：{0}
        /// </summary>
        public const int DIAGNOSTIC_INFOR_FILE_MISSING = 230050010;
        /// <summary>
        /// 启动诊断日志分析任务时出错，文件{0}
        /// </summary>
        public const int START_ANALYSIS_JOB_ERROR = 230050011;
        /// <summary>
        /// 诊断日志分析任务更新为完成态时出错，文件：{0}
        /// </summary>
        public const int COMPLETE_ANALYSIS_JOB_ERROR = 230050012;
        /// <summary>
        /// 收集诊断信息目录{0}下，文件不存在
        /// </summary>
        public const int DIAGNOSTIC_EXPORT_NO_FILE = 230050013;
        /// <summary>
        /// 诊断报告导出任务添加时出错，任务：{0}
        /// </summary>
        public const int ADD_DIAG_EXPORT_JOB_ERROR = 230050014;
        /// <summary>
        /// 诊断报告导出开始任务时出错，任务：{0}
        /// </summary>
        public const int START_EXPORT_JOB_ERROR = 230050015;
        /// <summary>
        /// 诊断报告导出任务状态变更为完成出错，任务：{0}
        /// </summary>
        public const int COMPLETE_EXPORT_JOB_ERROR = 230050016;
        /// <summary>
        /// 诊断报告导出失败，任务：{0}
        /// </summary>
        public const int DIAGNOSTIC_EXPORT_FAILED = 230050017;
        /// <summary>
        /// 诊断文件解压目录{0}下诊断文件不存在
        /// </summary>
        public const int DIAGNOSTIC_EXPORT_INFOR_FILE_MISSING = 230050018;
        /// <summary>
        /// 设备（{0}）已有诊断任务正在执行
        /// </summary>
        public const int DEVICE_IS_IN_USING = 230050019;
        /// <summary>
        /// 查看收集的日志时，设备（{0}）命令无回显
        /// </summary>
        public const int DIAGNOSTIC_DISPLAY_COMMAND_NO_REPONSE = 230050020;
        /// <summary>
        /// 查看收集的日志时，连接设备失败，设备：{0}
        /// </summary>
        public const int DIAGNOSTIC_CONNECT_DEVICE_ERROR = 230050021;
        /// <summary>
        /// 在设备（{0}）上，只能有一个用户同时查看
        /// </summary>
        public const int ONLY_ONE_USER_CAN_DISPLAY_SAME_TIME = 230050022;
        /// <summary>
        /// 选择的文件{0}无效
        /// </summary>
        public const int DIAGNOSTIC_NOT_VALID_DIAG_FILE = 230050023;
        /// <summary>
        /// 启动诊断日志分析任务出错，任务：{0}
        /// </summary>
        public const int DIAGNOSTIC_START_ANALYSIS_PROCESS_FAILED = 230050024;
        /// <summary>
        /// 导出报告目录{0}不存在
        /// </summary>
        public const int DIAGNOSTIC_EXPORT_DIRECTORY_MISSING = 230050025;
        /// <summary>
        /// 不支持设备（{0}）类型为-{1}的设备进行收集诊断信息
        /// </summary>
        public const int DIAGNOSTIC_NOT_SUPPORT_DEVICE = 230050026;
        /// <summary>
        /// 生成诊断信息超时，设备:{0}
        /// </summary>
        public const int DIAGNOSTIC_GENERATE_DIAG_TIMEOUT = 230050027;
        /// <summary>
        /// 下载诊断文件失败，设备:{0}
        /// </summary>
        public const int DIAGNOSTIC_DOWNLOAD_DIAGNOSTIC_FILE_ERROR = 230050028;
        /// <summary>
        /// 设备可用存储空间不足1M，设备:{0}
        /// </summary>
        public const int DIAGNOSTIC_DEVICE_MEMORY_INSUFFICIENT = 230050029;
        /// <summary>
        /// 生成诊断信息失败，设备:{0}
        /// </summary>
        public const int DIAGNOSTIC_GENERATE_DIAG_ERROR = 230050030;
        /// <summary>
        /// 导出文件{0}到临时文件夹失败
        /// </summary>
        public const int DIAGNOSTIC_EXPORT_TO_TEMP_DEIRECTORY_ERROR = 230050031;
        /// <summary>
        /// 开启异步连接设备任务出错，任务：{0}
        /// </summary>
        public const int START_CONNECT_JOB_ERROR = 230050032;
        /// <summary>
        /// 异步连接设备任务执行出错，任务：{0}
        /// </summary>
        public const int COMPLETE_CONNECT_JOB_ERROR = 230050033;
        /// <summary>
        /// 添加异步连接设备任务出错，任务：{0}
        /// </summary>
        public const int ADD_DIAG_CONNECT_JOB_ERROR = 230050034;
        /// <summary>
        /// 删除诊断文件临时目录出错，目录：{0}
        /// </summary>
        public const int DIAGNOSTIC_EXPORT_DELETE_DIRECTORY_ERROR = 230050035;
        /// <summary>
        /// 收集设备信息：{0}，收集类型：{1}时出错
        /// </summary>
        public const int DIAGNOSTIC_COLLECT_GET_FILE_INFO_ERROR = 230050036;
        /// <summary>
        /// 下载设备诊断文件时拷贝设备上文件到指定目录出错，设备：{0}，临时目录：{1}
        /// </summary>
        public const int DIAGNOSTIC_COLLECT_COPY_FTP_TEMP_FILE_ERROR = 230050037;
        /// <summary>
        /// 设备版本为空，设备ID：{0}
        /// </summary>
        public const int DIAGNOSTIC_DEVICE_VERSION_ERROR = 230050038;
        /// <summary>
        /// 解压缩gz文件失败，文件<paramref name="srcFileName"/>
        /// </summary>
        public const int DIAGNOSTIC_DECOMPRESS_GZ_FILE_ERROR = 230050039;
        /// <summary>
        /// 您的用户权限等级({0})低于设备({1})下{2}的用户权限等级({3}, 请查阅Hammer用户手册获取相关帮助
        /// </summary>
        public const int MAINTENANCE_GET_3_PRIVILEGE_FAILED = 230050040;
        /// <summary>
        /// 设备平台（{0}）不支持，设备：{1}
        /// </summary>
        public const int DIAGNOSTIC_DEVICE_UNSUPPORT_PLAT_ERROR = 230050041;
        /// <summary>
        /// 设备版本（{0}）数据不支持，设备：{1}
        /// </summary>
        public const int DIAGNOSTIC_DEVICE_VERSION_UNSUPPORT_ERROR = 230050042;
        /// <summary>
        /// 设备（<paramref name="desc"/>）CPU或Memory过高，不能进行诊断信息导出
        /// </summary>
        public const int DIAGNOSTIC_DEVICE_CPUORMEMORY_FAIL = 230050043;
        /// <summary>
        /// 获取设备（<paramref name="desc"/>）storage信息失败
        /// </summary>
        public const int DIAGNOSTIC_DEVICE_GETSTORAGE_FAIL = 230050044;
        /// <summary>
        /// 设备storage空间不足，设备名称：{0}
        /// </summary>
        public const int DIAGNOSTIC_DEVICE_LOWSTORAGE = 230050045;
        /// <summary>
        /// 获取设备（{0}）CPU，Memory，Storage信息失败
        /// </summary>
        public const int DIAGNOSTIC_DEVICE_GETCPUMEMSTOR_FAIL = 230050046;
        /// <summary>
        /// 获取设备（{0}）CPU信息失败
        /// </summary>
        public const int DIAGNOSTIC_DEVICE_GETCPU_FAIL = 230050047;
        /// <summary>
        /// 获取设备（{0}）Memory信息失败
        /// </summary>
        public const int DIAGNOSTIC_DEVICE_GETMEMORY_FAIL = 230050048;
        /// <summary>
        /// 诊断任务取消完成
        /// </summary>
        public const int DIAGNOSTIC_JOB_CANCELED = 230050000;

        /// <summary>
        ///诊断过程中的日志文件压缩包名;  Maintenance_TrackTraffic_FourStep.zip
        /// </summary>
        public const string MAINTENANCE_TRACKTRAFFIC_FOURSTEP = "maintenance_trackTraffic_fourStep";

        /// <summary>
        /// 诊断过程中的日志文件压缩包名;   Maintenance_TrackTraffic_OneStep.zip
        /// </summary>
        public const string MAINTENANCE_TRACKTRAFFIC_ONESTEP = "maintenance_trackTraffic_oneStep";

        /// <summary>
        /// 报Ping执行错误
        /// </summary>
        public const int EXECUTE_PING_FAIL = 230060001;

        /// <summary>
        /// 关闭Ping异常
        /// </summary>
        public const int KILL_PING_FAIL = 230060002;

        /// <summary>
        /// 采集Main出错
        /// </summary>
        public const int GATHER_MAIN_THREAD_FAIL = 230060003;

        /// <summary>
        /// 停止收集超时
        /// </summary>
        public const int STOP_GATHER_IS_TIMEOUT = 230060004;

        /// <summary>
        /// 停止收集出错
        /// </summary>
        public const int STOP_GATHER_FAIL = 230060005;

        /// <summary>
        /// 时间跳变分析出错
        /// </summary>
        public const int TIME_CHANGE_THREAD_FAIL = 230060006;

        /// <summary>
        /// 回程分析出错
        /// </summary>
        public const int MESH_THREAD_FAIL = 230060007;

        /// <summary>
        /// 离线率分析出错
        /// </summary>
        public const int CHANNEL_BUSY_THREAD_FAIL = 230060008;

        /// <summary>
        /// 射频侦测出错
        /// </summary>
        public const int TXTIMEOUT_THREAD_FAIL = 230060009;

        /// <summary>
        /// 配置查看出错
        /// </summary>
        public const int CURRENT_CONFIGURATION_FAIL = 230060010;

        /// <summary>
        /// 时间跳变分析文本内容为空
        /// </summary>
        public const int TIME_CHANGE_TEXT_IS_EMPTY = 230060011;

        /// <summary>
        /// 回程统计分析文本内容为空
        /// </summary>
        public const int MESH_TEXT_IS_EMPTY = 230060012;

        /// <summary>
        /// 无线信道利用率分析文本内容为空
        /// </summary>
        public const int CHANNEL_BUSY_TEXT_IS_EMPTY = 230060013;

        /// <summary>
        /// 射频侦测分析文本内容为空
        /// </summary>
        public const int TXTIMEOUT_TEXT_IS_EMPTY = 230060014;

        /// <summary>
        /// 当前配置分析文本内容为空
        /// </summary>
        public const int CURRENT_CONFIGURATION_TEXT_IS_EMPTY = 230060015;

        /// <summary>
        /// 无线连通性分析文本内容为空
        /// </summary>
        public const int FPING_TEXT_IS_EMPTY = 230060016;

        /// <summary>
        /// AP名称文本内容为空
        /// </summary>
        public const int AP_NAME_TEXT_IS_EMPTY = 230060017;

        /// <summary>
        /// 读取文本内容出错，请检查文本，文本内容不要包含空格
        /// </summary>
        public const int READ_TEXT_FAIL = 230060018;

        /// <summary>
        /// 读取分析文本出错，请检查分析文本内容格式
        /// </summary>
        public const int TIME_COMPARE_FORM_FAIL = 230060019;

        /// <summary>
        /// 时间跳变分析错误
        /// </summary>
        public const int TIME_COMPARE_FAIL = 230060020;

        /// <summary>
        /// 读取时间跳变分析文本出错,请检查文本内容格式
        /// </summary>
        public const int TIME_CHANGE_TEXT_FAIL = 230060021;

        /// <summary>
        /// 无线连通性分析文本格式非法
        /// </summary>
        public const int FPING_TEXT_FAIL = 230060022;

        /// <summary>
        /// AP名称文本非法
        /// </summary>
        public const int AP_NAME_TEXT_FAIL = 230060023;

        /// <summary>
        /// 获取时间跳变列表错误
        /// </summary>
        public const int GET_TIME_CHANGE_LIST_FAIL = 230060024;

        /// <summary>
        /// 获取无线连通性分析Lose列表错误
        /// </summary>
        public const int GET_FPING_LOSE_LIST_FAIL = 230060025;

        /// <summary>
        /// 获取无线连通性分析列表错误
        /// </summary>
        public const int GET_FPING_ALL_LIST_FAIL = 230060026;

        /// <summary>
        /// 获取ApName列表错误
        /// </summary>
        public const int GET_AP_NAME_LIST_FAIL = 230060027;

        /// <summary>
        /// 获取时间跳变后的ApName列表错误
        /// </summary>
        public const int GET_TIME_CHANGE_NEXT_AP_NAME_LIST_FAIL = 230060028;

        /// <summary>
        /// 获取时间跳变前的ApName列表错误
        /// </summary>
        public const int GET_TIME_CHANGE_PRE_AP_NAME_LIST_FAIL = 230060029;

        /// <summary>
        /// 获取统计分析发送与接受数据包错误列表
        /// </summary>
        public const int GET_LOST_RECEIVED_LIST_FAIL = 230060030;

        /// <summary>
        /// 获取无线信道利用率统计总时间列表错误
        /// </summary>
        public const int GET_CHANNEL_BUSY_ALL_TIME_LIST_FAIL = 230060031;

        /// <summary>
        /// 获取无线信道利用率值列表错误
        /// </summary>
        public const int GET_CHANNEL_BUSY_VALUE_LIST_FAIL = 230060032;

        /// <summary>
        /// 获取无线信道利用率平均值列表错误
        /// </summary>
        public const int GET_CHANNEL_BUSY_AVERAGE_VALUE_LIST_FAIL = 230060033;

        /// <summary>
        /// 获取无线信道利用率时间列表错误
        /// </summary>
        public const int GET_CHANNEL_BUSY_TIME_LIST_FAIL = 230060034;

        /// <summary>
        /// 获取无线信道利用率ApName列表错误
        /// </summary>
        public const int GET_CHANNEL_BUSY_AP_NAME_LIST_FAIL = 230060035;

        /// <summary>
        /// 获取无线信道利用率原因列表错误
        /// </summary>
        public const int GET_CHANNEL_BUSY_REASON_LIST_FAIL = 230060036;

        /// <summary>
        /// 获取无线信道利用率次数列表错误
        /// </summary>
        public const int GET_CHANNEL_BUSY_COUNT_LIST_FAIL = 230060037;

        /// <summary>
        /// 获取无线信道利用率持续时间列表错误
        /// </summary>
        public const int GET_CHANNEL_BUSY_SUSTAINED_TIME_LIST_FAIL = 230060038;

        /// <summary>
        /// 根据MAC地址获取无线信道利用Reason统计列表错误
        /// </summary>
        public const int GET_REASON_BY_MAC_FAIL = 230060039;

        /// <summary>
        /// 根据时间获取无线信道利用ApName错误
        /// </summary>
        public const int GET_AP_NAME_BY_TIME_FAIL = 230060040;

        /// <summary>
        /// 获取TX超时次数列表错误
        /// </summary>
        public const int GET_TX_TIMEOUT_CNT_LIST_FAIL = 230060041;

        /// <summary>
        /// 获取TX超时错误列表错误
        /// </summary>
        public const int GET_TX_TIMEOUT_ERR_LIST_FAIL = 230060042;

        /// <summary>
        /// 获取回程分析时间列表错误
        /// </summary>
        public const int GET_MESH_TIME_LIST_FAIL = 230060043;

        /// <summary>
        /// 获取回程分析值列表错误
        /// </summary>
        public const int GET_MESH_VALUE_LIST_FAIL = 230060044;

        /// <summary>
        /// 获取回程分析MAC列表错误
        /// </summary>
        public const int GET_MESH_MAC_LIST_FAIL = 230060045;

        /// <summary>
        /// 获取回程分析ApName列表错误
        /// </summary>
        public const int GET_MESH_AP_NAME_LIST_FAIL = 230060046;

        /// <summary>
        /// 获取信号弱统计列表错误
        /// </summary>
        public const int GET_MESR_WEAK_SIGNAL_COUNT_LIST_FAIL = 230060047;

        /// <summary>
        /// 获取信号弱值列表错误
        /// </summary>
        public const int GET_MESR_WEAK_SIGNAL_VALUE_LIST_FAIL = 230060048;

        /// <summary>
        /// 获取信号弱原因列表错误
        /// </summary>
        public const int GET_MESR_WEAK_SIGNAL_REASON_LIST_FAIL = 230060049;

        /// <summary>
        /// 获取信号弱ApName列表错误
        /// </summary>
        public const int GET_MESR_WEAK_SIGNAL_AP_NAME_LIST_FAIL = 230060050;

        /// <summary>
        /// 获取信号弱时间列表错误
        /// </summary>
        public const int GET_MESR_WEAK_SIGNAL_TIME_LIST_FAIL = 230060051;

        /// <summary>
        /// 获取切换原因饼图列表错误
        /// </summary>
        public const int GET_SWITCH_REASON_LIST_FAIL = 230060052;

        /// <summary>
        /// 获取切换原因统计比例列表错误
        /// </summary>
        public const int GET_SWITCH_REASON_PROPORTION_LIST_FAIL = 230060053;

        /// <summary>
        /// 获取切换前RSSI列表错误
        /// </summary>
        public const int GET_PRE_RSSI_LIST_FAIL = 230060054;

        /// <summary>
        /// 获取切换后RSSI列表错误
        /// </summary>
        public const int GET_NEXT_RSSI_LIST_FAIL = 230060055;

        /// <summary>
        /// 绘制图形 - 无线连通性分析出错
        /// </summary>
        public const int MAKE_CHART_FPING_LOST_FAIL = 230060056;

        /// <summary>
        /// 绘制图形 - 绘制AP切换原因饼图出错
        /// </summary>
        public const int MAKE_CHART_SWITCH_REASON_LIST_FAIL = 230060057;

        /// <summary>
        /// 绘制图形 - 绘制AP切换原因饼图出错
        /// </summary>
        public const int MAKE_CHART_REASON_LIST_BY_TIME_FAIL = 230060058;

        /// <summary>
        /// 绘制图形 - 绘制切换前后RSSI图出错
        /// </summary>
        public const int MAKE_CHART_PRE_NEXT_RSSI_FAIL = 230060059;

        /// <summary>
        /// 绘制图形 - 绘制回程RSSI图出错
        /// </summary>
        public const int MAKE_CHART_MESH_RSSI_FAIL = 230060060;

        /// <summary>
        /// 绘制图形 - 绘制信号弱图出错
        /// </summary>
        public const int MAKE_CHART_MESR_WEAK_SIGNAL_FAIL = 230060061;

        /// <summary>
        /// 绘制图形 - 绘制空闲端口利用率图形出错
        /// </summary>
        public const int MAKE_CHART_FREE_PORT_UTILIZATION_RATE_FAIL = 230060062;

        /// <summary>
        /// 绘制图形 - 绘制信道利用率图形出错
        /// </summary>
        public const int MAKE_CHART_CHANNEL_UTILIZATION_FAIL = 230060063;

        /// <summary>
        /// 绘制图形 - 绘制MR - MA离线图形出错
        /// </summary>
        public const int MAKE_CHART_MR_LOST_FAIL = 230060064;

        /// <summary>
        /// 绘制图形 - 绘制SendCNT数量与Rec Err数量折线图错误
        /// </summary>
        public const int MAKE_CHART_CNT_And_ERR_LOST_FAIL = 230060065;

        /// <summary>
        /// 收集Main分析出错
        /// </summary>
        public const int ANALYSIS_MAIN_FAIL = 230060066;

        /// <summary>
        /// 绘制图形（STA根切换-APA-RSSI-PRE&NEX ，MESH端到端时延统计，AP客户端存在告警下线情况，空闲端口利用率，AC下在线、告警AP数量柱状图、信道利用率）出错
        /// </summary>
        public const int MAKE_CHART_MAIN_FAIL = 230060067;

        /// <summary>
        /// 根据AC IP获取APName错误
        /// </summary>
        public const int GATHER_AP_NAME_BY_AC_FAIL = 230060068;

        /// <summary>
        /// 补足0错误
        /// </summary>
        public const int COGRADIENT_LOCAL_TIME_FAIL = 230060069;

        /// <summary>
        /// windows few pakcet time error
        /// </summary>
        public const int CHECK_WINDOWS_TIME_FAIL = 230060070;

        /// <summary>
        /// windows start few packet error
        /// </summary>
        public const int START_WINDOWS_TIME_FAIL = 230060071;

        /// <summary>
        /// windows stop few packet error
        /// </summary>
        public const int STOP_WINDOWS_TIME_FAIL = 230060072;

        /// <summary>
        /// 停止收集时，遍历文件夹错误!
        /// </summary>
        public const int GATHER_PATH_LOSE_FILES = 230060073;

        /// <summary>
        /// Mac地址减1失败
        /// </summary>
        public const int MAC_SUBTRACTION_1_FAIL = 230060074;

        /// <summary>
        /// 个性化数据输出失败
        /// </summary>
        public const int TEXTBOX_OUTPUT_FAIL = 230060075;

        /// <summary>
        /// 设备重启结果分析错误
        /// </summary>
        public const int REBOOT_ANALYSIS_FAIL = 230070001;

        /// <summary>
        /// 重启导出报告失败
        /// </summary>
        public const int REBOOT_EXPORT_FAILED = 230070002;

        /// <summary>
        /// 设备（{0}）正在进行重启连接
        /// </summary>
        public const int DEVICE_IS_IN_REBOOT_CONNECTING = 230070003;
        
        /// <summary>
        /// 设备（{0}）已有诊断任务正在执行任务
        /// </summary>
        public const int DEVICE_IS_IN_REBOOT_COLLECTING = 230070024;

        /// <summary>
        /// 启动设备重启连接任务出错
        /// </summary>
        public const int START_REBOOT_CONNECT_JOB_ERROR = 230070004;

        /// <summary>
        /// 设备（{0}）已有重启任务正在执行任务
        /// </summary>
        public const int DEVICE_IS_IN_USING_REBOOT = 230070005;

        /// <summary>
        /// 添加设备重启连接任务出错
        /// </summary>
        public const int ADD_REBOOT_CONNECT_JOB_ERROR = 230070006;

        /// <summary>
        /// 添加设备重启任务出错
        /// </summary>
        public const int ADD_REBOOT_COLLECT_JOB_ERROR = 230070007;

        /// <summary>
        /// 启动设备重启任务出错
        /// </summary>
        public const int START_REBOOT_COLLECT_JOB_ERROR = 230070008;

        /// <summary>
        /// 没有找到重启记录
        /// </summary>
        public const int REBOOT_EXPORT_NO_RESULT = 230070009;

        /// <summary>
        /// 导出设备重启结果到数据库失败
        /// </summary>
        public const int ADD_REBOOT_EXPORT_JOB_ERROR = 230070010;

        /// <summary>
        /// 导出设备重启结果到文件失败
        /// </summary>
        public const int START_REBOOT_EXPORT_JOB_ERROR = 230070011;

        /// <summary>
        /// 设备平台（{0}）不支持，设备：{1}
        /// </summary>
        public const int REBOOT_DEVICE_UNSUPPORT_PLAT_ERROR = 230070012;

        /// <summary>
        /// 设备版本（{0}）数据不支持，设备：{1}
        /// </summary>
        public const int REBOOT_DEVICE_VERSION_ERROR = 230070013;

        /// <summary>
        /// 连接设备失败，设备：{0}
        /// </summary>
        public const int REBOOT_CONNECT_DEVICE_ERROR = 230070014;

        /// <summary>
        /// 重启任务取消完成
        /// </summary>
        public const int REBOOT_JOB_CANCELED = 230070015;

        /// <summary>
        /// 生成重启脚本失败，设备:{0}
        /// </summary>
        public const int REBOOT_GENERATE_SCRIPT_ERROR = 230070016;

        /// <summary>
        /// 获取设备重启文件信息失败，设备：{0}，收集类型：{1}时出错
        /// </summary>
        public const int REBOOT_GET_FILE_INFO_ERROR = 230070017;

        /// <summary>
        /// 获取重启检测脚本失败
        /// </summary>
        public const int GET_REBOOT_CHECK_SCRIPT_FAIL = 230070018;

        /// <summary>
        /// 检测脚本文件不存在
        /// </summary>
        public const int CHECK_SCRIPT_FILE_MISSING = 230070019;

        /// <summary>
        /// 执行设备重启脚本过程中尝试安装新版本，设备版本：{0}，加载版本：{1}
        /// </summary>
        public const int REBOOT_INSTALL_VERSION_FAIL = 230070020;

        /// <summary>
        /// 查看设备系统时间失败，设备：{0}
        /// </summary>
        public const int REBOOT_GET_SYSTEM_TIME_FAIL = 230070021;

        /// <summary>
        /// 获取设备重启进程精确时间失败，设备：{0}
        /// </summary>
        public const int REBOOT_GET_PROCESS_EXACT_TIME_FAIL = 230070022;

        /// <summary>
        /// 获取设备重启进程时间失败，设备：{0}
        /// </summary>
        public const int REBOOT_GET_PROCESS_TIME_FAIL = 230070023;
    }
}
