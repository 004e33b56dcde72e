namespace Evlelia.Common.Model.CustomException
{
    /// <summary>
    /// 错误信息码
    /// </summary>
    public class EvleliaPilotDeploymentErrorCode
    {
        /// <summary>
        /// 请求成功
        /// </summary>
        public const int SUCCESS = 0;

        /// <summary>
        /// 请求失败
        /// </summary>
        public const int FAILED = -1;

        /// <summary>
        /// 拖拽设备失败
        /// </summary>
        public const int ERROR_CODE_DEVICE_SAVE_FAIL = 220010011;

        /// <summary>
        /// 备份设备出错
        /// </summary>
        public const int ERROR_CODE_DEVICE_BACKUP_FAIL = 220010001;

        /// <summary>
        /// 备份设备出错
        /// </summary>
        public const int ERROR_CODE_BACKUP_TO_FAIL = 220010002;

        /// <summary>
        /// 生成TASK失败
        /// </summary>
        public const int ERROR_CODE_CFG_RECOVERY_INIT_FAIL = 220010003;

        /// <summary>
        /// 连接设备失败
        /// </summary>
        public const int ERROR_CODE_FTP_CONNECTION_DEVICE_FAIL = 220010004;

        /// <summary>
        /// 远程文件对比失败
        /// </summary>
        public const int ERROR_CODE_COMPARE_FAIL = 220010005;

        /// <summary>
        /// 设备备份执行中
        /// </summary>
        public const int ERROR_CODE_DEVICE_BACKUP_RUNNING = 220010006;

        /// <summary>
        /// 配置文件恢复执行中
        /// </summary>
        public const int ERROR_CODE_CFG_RECOVERY_INIT_RUNNING = 220010007;

        /// <summary>
        /// 连接设备失败
        /// </summary>
        public const int ERROR_CODE_CONNECTION_DEVICE_FAIL = 220010008;

        /// <summary>
        /// 设备是V3版本错误码
        /// </summary>
        public const int ERROR_CODE_DEVICE_IS_V3 = 220010009;

        /// <summary>
        /// CFG文件上传失败
        /// </summary>
        public const int ERROR_CODE_DEVICE_CFG_UPLOAD_FAIL = 220020001;

        /// <summary>
        /// 版本文件升级初始化失败
        /// </summary>
        public const int ERROR_CODE_VERSION_UPLOAD_INIT_FAIL = 220020002;

        /// <summary>
        /// 版本文件升级失败
        /// </summary>
        public const int ERROR_CODE_VERSION_UPLOAD_FAIL = 220020003;

        /// <summary>
        /// 设备升级停止失败
        /// </summary>
        public const int ERROR_CODE_DEVICE_UPLOAD_STOP_FAIL = 220020004;

        /// <summary>
        /// 配置文件升级执行中
        /// </summary>
        public const int ERROR_CODE_DEVICE_CFG_UPLOAD_RUNNING = 220020005;

        /// <summary>
        /// 版本文件升级初始化中
        /// </summary>
        public const int ERROR_CODE_VERSION_UPLOAD_INIT_RUNNIN = 220020006;

        /// <summary>
        /// 版本文件升级中
        /// </summary>
        public const int ERROR_CODE_VERSION_UPLOAD_RUNNIN = 220020007;

        /// <summary>
        /// 重启设备出错
        /// </summary>
        public const int ERROR_CODE_DEVICE_REBOOT_FAIL = 220030001;

        /// <summary>
        /// 重启设备中
        /// </summary>
        public const int ERROR_CODE_DEVICE_REBOOT_RUNNING = 220030002;

        //版本文件升级失败，没有版本文件。
        public const int ERROR_CODE_DEVICE_REBOOT_NO_REGEX = 220030004;

        //上传升级步骤中有一步或几步的失败
        public const int GTP_UPLOAD_FAILED = 220030003;

        /// <summary>
        /// 获取设备版本失败
        /// </summary>
        public const int ERROR_CODE_GET_VERSION_FAIL = 220000001;

        /// <summary>
        /// 获取设备类型失败
        /// </summary>
        public const int ERROR_CODE_GET_DEVICE_TYPE_FAIL = 220000002;

        /// <summary>
        /// 获取本地当前脚本数据失败
        /// </summary>
        public const int ERROR_CODE_GET_CUR_CFG_FAIL = 220000003;

        #region 获取本地日志脚本数据失败

        /// <summary>
        /// 获取空间大小失败
        /// </summary>
        public const int ERROR_CODE_GET_EVERY_SPACE_SIZE_FAIL = 220000004;

        /// <summary>
        /// 获取空间大小失败
        /// </summary>
        public const int ERROR_CODE_GET_EVERY_SPACE_SIZE_BY_ID_FAIL = 220000005;

        /// <summary>
        /// 获取本地日志软件运行数据失败
        /// </summary>
        public const int ERROR_CODE_GET_CUR_RUN_BACKUP_SOFT_FAIL = 220000006;

        /// <summary>
        /// 获取设备类型版本失败
        /// </summary>
        public const int ERROR_CODE_GET_DEVICE_TYPE_VERSION_FAIL = 220000007;

        /// <summary>
        /// 获取槽位信息失败
        /// </summary>
        public const int ERROR_CODE_GET_SLOTS_BY_CENTRALIZEDUNSTUCK_FAIL = 220000008;

        /// <summary>
        /// 获取设备端口数失败
        /// </summary>
        public const int ERROR_CODE_GET_SLOTS_BY_CENTRALIZEDSTUCK_FAIL = 220000009;

        /// <summary>
        /// 获取端口状态失败
        /// </summary>
        public const int ERROR_CODE_GET_SLOTS_BY_DISTRALIZEDSTUCK_FAIL = 220000010;

        /// <summary>
        /// 删除本地当前脚本内容失败
        /// </summary>
        public const int ERROR_CODE_DEL_CUR_CFG_FAIL = 220000011;

        /// <summary>
        /// 删除本地日志软件运行数据失败
        /// </summary>
        public const int ERROR_CODE_DEL_CUR_RUN_BACKUP_SOFT_FAIL = 220000012;

        /// <summary>
        /// 删除文件失败
        /// </summary>
        public const int ERROR_CODE_DEL_COMMON_FAIL = 220000013;

        /// <summary>
        /// 获取XML文件对应的根节点失败
        /// </summary>
        public const int ERROR_CODE_GET_XML_ROOT_FAIL = 220000014;

        /// <summary>
        /// 恢复时文件上传失败
        /// </summary>
        public const int ERROR_CODE_RECOVERY_UPLOAD_FAIL = 220000015;

        /// <summary>
        /// COPY文件失败
        /// </summary>
        public const int ERROR_CODE_COPY_FILE_FAIL = 220000016;

        /// <summary>
        /// 获取本地最新本地脚本失败
        /// </summary>
        public const int ERROR_CODE_GET_MOST_NEW_CFG_FAIL = 220000017;

        /// <summary>
        /// 备份时当前运行保存文件失败
        /// </summary>
        public const int ERROR_CODE_BACKUP_FAIL = 220000018;

        /// <summary>
        /// 打开xml文件
        /// </summary>
        public const int ERROR_CODE_OPEN_BACKUP_DOCUMENT = 220000019;

        /// <summary>
        /// 备份当前配置脚本执行失败
        /// </summary>
        public const int ERROR_CODE_BACKUP_RECOVERY_FAIL = 220000020;

        /// <summary>
        /// 初始化Task中读取XML文件失败
        /// </summary>
        public const int ERROR_CODE_INIT_XML_FAIL = 220000021;

        /// <summary>
        /// 重启中，返回xml文件
        /// </summary>
        public const int ERROR_CODE_RETURN_XML = 220040022;

        /// <summary>
        /// 保存升级文件出错
        /// </summary>
        public const int ERROR_CODE_RETURN_UPLOAD_INFO_FAIL = 220000023;

        /// <summary>
        /// 保存升级是出错
        /// </summary>
        public const int ERROR_CODE_SAVE_UPLOAD_INFO_FAIL = 220000024;

        /// <summary>
        /// 从XML中读取属性值
        /// </summary>
        public const int ERROR_CODE_GET_XML_MORE_VALUE_FAIL = 220000025;

        /// <summary>
        /// 从XML中读取属性值
        /// </summary>
        public const int ERROR_CODE_GET_XML_VALUE_FAIL = 220000026;

        /// <summary>
        /// 升级停止生成task失败
        /// </summary>
        public const int ERROR_CODE_UPLOAD_STOP_INIT_FAIL = 220000027;

        /// <summary>
        /// 配置备份生成Task失败
        /// </summary>
        public const int ERROR_CODE_BACKUP_RECOVERY_INIT_FAIL = 220000028;

        /// <summary>
        /// 版本文件上传没有选择
        /// </summary>
        public const int ERROR_CODE_CHOOSE_VERSION_FILE_FAIL = 220000029;

        /// <summary>
        /// 开始上传前检查没有配置文件
        /// </summary>
        public const int ERROR_CODE_GET_MOUDULE_UPLOAD_FAIL = 220000030;

        /// <summary>
        /// 与设备同步时间失败
        /// </summary>
        public const int ERROR_CODE_DEVICE_SYNC_FAIL = 220000031;

        /// <summary>
        /// 无3权限，不允许操作
        /// </summary>
        public const int NO_3PRIVILEGE_CANNOT_OPERATE = 220000032;

        /// <summary>
        /// 代理状态不能操作
        /// </summary>
        public const int PROXY_CANNOT_OPERATE = 220000033;

        /// <summary>
        /// 非ftp下载状态不能操作
        /// </summary>
        public const int COM_CANNOT_OPERATE = 220000034;

        /// <summary>
        /// 发送命令失败
        /// </summary>
        public const int ERROR_CODE_SEND_COMMAND_FAIL = 220000035;

        /// <summary>
        /// 定向升级中不允许执行配升/升设
        /// </summary>
        public const int ERROR_CODE_DEVICE_BACKUPORRECOVERY_RUNNING = 220000036;

        /// <summary>
        /// 目标设备Telnet开3权限失败
        /// </summary>
        public const int GET_3_PRIVILEGE_FAILED = 220000037;

        /// <summary>
        /// 目标设备Telnet开3权限失败，升级流程不能继续
        /// </summary>
        public const int GET_3_PRIVILEGE_FAILED_NOT_CONTINUE = 220000038;

        /// <summary>
        /// 执行语句失败
        /// </summary>
        public const int EXECUTE_COMMAND_FAILED = 220000039;

        //增加设备名设置
        public const int ERROR_CODE_GET_DEVICENAME_FAIL = 220010010;

        /// <summary>
        /// 载入本地设备列表缓存失败
        /// </summary>
        public const int TEMP_DEVICE_PARAM_LOAD_FAILED = 230030049;

        #endregion

        #region PilotDeployment Message Define

        /// <summary>
        ///PilotDeployment 通用
        /// </summary>
        public const int ERROR_CODE_RESBASE = 220040001;

        /// <summary>
        ///PilotDeployment 登录开始
        /// </summary>
        public const int LOGIN_DEVICE_START = 220040002;

        /// <summary>
        ///PilotDeployment 登录成功
        /// </summary>
        public const int LOGIN_DEVICE_SUCCESS = 220040003;

        /// <summary>
        ///PilotDeployment 登录失败
        /// </summary>
        public const int LOGIN_DEVICE_FAILED = 220040004;

        /// <summary>
        ///PilotDeployment CPU使用率检查失败
        /// </summary>
        public const int ERROR_CODE_CHECKCPU_FAILED = 220040005;

        /// <summary>
        ///PilotDeployment 内存使用率检查失败
        /// </summary>
        public const int ERROR_CODE_CHECKMEMORY_FAILED = 220040006;

        /// <summary>
        ///PilotDeployment Flash使用率检查失败
        /// </summary>
        public const int ERROR_CODE_CHECKFLASH_FAILED = 220040007;

        /// <summary>
        ///PilotDeployment 存储空间不足
        /// </summary>
        public const int ERROR_CODE_STORAGE_LACK = 220040008;

        /// <summary>
        ///PilotDeployment 获取版本失败
        /// </summary>
        public const int GET_VERSION_FAILED = 220040009;

        /// <summary>
        ///PilotDeployment 上传任务执行中
        /// </summary>
        public const int TASK_UPLOAD_RUNNING = 220040010;

        /// <summary>
        ///PilotDeployment 版本升级失败 设备获取信息失败
        /// </summary>
        public const int ERROR_CODE_DEVICEINFO_NULL = 220040011;

        /// <summary>
        ///PilotDeployment 开始上传
        /// </summary>
        public const int FILE_UPLOAD_START = 220040012;

        /// <summary>
        ///PilotDeployment CPU使用率已经超标，升级失败
        /// </summary>
        public const int ERROR_CODE_CPU_USELACK = 220040013;

        /// <summary>
        ///PilotDeployment 内存使用率已经超标，升级失败
        /// </summary>
        public const int ERROR_CODE_MEMORY_USELACK = 220040014;

        /// <summary>
        ///PilotDeployment 设备不可达，升级失败
        /// </summary>
        public const int ERROR_CODE_DEVICE_UNABLE = 220040015;

        /// <summary>
        ///PilotDeployment 获取设备FLASH使用率失败
        /// </summary>
        public const int ERROR_CODE_GETFLASH_FAILED = 220040016;

        /// <summary>
        ///PilotDeployment 警告-设备flash 使用率光大！
        /// </summary>
        public const int ERROR_CODE_FLASH_USELACK = 220040023;


        /// <summary>
        ///PilotDeployment 设备FLASH不够 或者 版本文件已经存在
        /// </summary>
        public const int ERROR_CODE_FILE_CANT_UPLOAD = 220040017;

        /// <summary>
        ///PilotDeployment 获取设备名、AMS地址、网管地址失败
        /// </summary>
        public const int ERROR_CODE_GETINFO_FAILED = 220040018;

        /// <summary>
        ///PilotDeployment 上传失败！
        /// </summary>
        public const int ERROR_CODE_UPLOAD_FAILED = 220040019;

        /// <summary>
        ///PilotDeployment 下载上传文件失败，原因是不能登录FTP服务器
        /// </summary>
        public const int ERROR_CODE_LOGINFTP_FAILED = 220040020;

        /// <summary>
        ///PilotDeployment 下载任务执行中
        /// </summary>
        public const int TASK_DOWNLOAD_RUNNING = 220040021;

        /// <summary>
        ///PilotDeployment 下载失败！
        /// </summary>
        public const int ERROR_CODE_DOWNLOAD_FAILED = 220040022;

        //目标设备Telnet开3权限失败，请检查设备3权限!
        public const int PilotDeployment_GET_3_PRIVILEGE_FAILED = 220040040;

        #endregion

        #region CommunicationControl

        /// <summary>
        /// 连接数已经超出最大连接数
        /// </summary>
        public const int CONNECT_COUNT_OVERTAKE = 220050001;

        /// <summary>
        /// 设置标题头集合为Session列表为空集合的错误码
        /// </summary>
        public const int ERROR_CODE_SET_SESSION_HEADER_SESSION_LIST_NULL_FAIL = 220050002;

        /// <summary>
        /// 设置标题头集合为Session列表中的Session为空的错误码
        /// </summary>
        public const int ERROR_CODE_SET_SESSION_HEADER_SESSION_ITEM_NULL_FAIL = 220050003;

        /// <summary>
        /// 设置标题头的错误码
        /// </summary>
        public const int ERROR_CODE_SET_SESSION_HEADER_FAIL = 220050004;

        /// <summary>
        /// 关闭当前窗口-当前窗口为空的错误码
        /// </summary>
        public const int ERROR_CODE_CLOSE_CURWINDOW_NULL_FAIL = 220050005;

        /// <summary>
        /// 关闭当前窗口的错误码
        /// </summary>
        public const int ERROR_CODE_CLOSE_CURWINDOW_FAIL = 220050006;

        /// <summary>
        /// 最小化当前窗口-当前窗口为空的错误码
        /// </summary>
        public const int ERROR_CODE_MINIMIZE_WINDOW_NULL_FAIL = 220050007;

        /// <summary>
        /// 最小化当前窗口的错误码
        /// </summary>
        public const int ERROR_CODE_MINIMIZE_WINDOW_FAIL = 220050008;

        /// <summary>
        /// 检查Telnet的参数是否有效的错误码
        /// </summary>
        public const int ERROR_CODE_CHECK_TELNET_PARMS_VALID_FAIL = 220050009;

        /// <summary>
        /// 检查SSH的参数是否有效的错误码
        /// </summary>
        public const int ERROR_CODE_CHECK_SSH_PARMS_VALID_FAIL = 220050010;

        /// <summary>
        /// 检查com的参数是否有效的错误码
        /// </summary>
        public const int ERROR_CODE_CHECK_COM_PARMS_VALID_FAIL = 220050011;

        /// <summary>
        /// 连接异常，请重试
        /// </summary>
        public const int CONNECT_EXCEPTION_PLEASE_RETRY = 220050012;
        /// <summary>
        /// 加载本地区域失败
        /// </summary>
        public const int LOAD_AREANODE_FAILED = 220050013;

        //文字资源
        /// <summary>
        /// 连接名称不能为空
        /// </summary>
        public const string FILESYS_TELNET_NAME_NOT_NULL = "filesys_telnet_name_not_null";

        /// <summary>
        /// IP地址不能为空
        /// </summary>
        public const string FILESYS_TELNET_IP_ADDRESS_NOT_NULL = "filesys_telnet_ip_address_not_null";

        /// <summary>
        /// 请输入正确的IP地址
        /// </summary>
        public const string FILESYS_TELNET_IP_ADDRESS_NOT_VALID = "filesys_telnet_ip_address_not_valid";

        /// <summary>
        /// Telnet端口不能为空
        /// </summary>
        public const string FILESYS_TELNET_PORT_NOT_NULL = "filesys_telnet_port_not_null";

        /// <summary>
        /// Telnet端口号范围 1-65535
        /// </summary>
        public const string FILESYS_TELNET_PORT_NOT_VALID = "filesys_telnet_port_not_valid";

        /// <summary>
        /// 登录账户长度不能超过 255 字符
        /// </summary>
        public const string FILESYS_TELNET_USERNAME_TOO_LONG = "filesys_telnet_username_too_long";

        /// <summary>
        ///登录密码长度不能超过 255 字符
        /// </summary>
        public const string FILESYS_TELNET_PASSWORD_TOO_LONG = "filesys_telnet_password_too_long";

        /// <summary>
        /// 管理密码长度不能超过 255 字符
        /// </summary>
        public const string FILESYS_TELNET_ADMIN_PASSWORD_TOO_LONG = "filesys_telnet_admin_password_too_long";

        /// <summary>
        /// SSH连接名称不能为空
        /// </summary>
        public const string FILESYS_SSH_NAME_NOT_NULL = "filesys_ssh_name_not_null";

        /// <summary>
        /// SSH地址不能为空
        /// </summary>
        public const string FILESYS_SSH_IP_ADDRESS_NOT_NULL = "filesys_ssh_ip_address_not_null";

        /// <summary>
        /// 请输入正确的IP地址
        /// </summary>
        public const string FILESYS_SSH_IP_ADDRESS_NOT_VALID = "filesys_ssh_ip_address_not_valid";

        /// <summary>
        /// SSH端口不能为空
        /// </summary>
        public const string FILESYS_SSH_PORT_NOT_NULL = "filesys_ssh_port_not_null";

        /// <summary>
        /// SSH端口号范围 1-65535
        /// </summary>
        public const string FILESYS_SSH_PORT_NOT_VALID = "filesys_ssh_port_not_valid";

        /// <summary>
        /// 登录账户长度不能超过 255 字符
        /// </summary>
        public const string FILESYS_SSH_USERNAME_TOO_LONG = "filesys_ssh_username_too_long";

        /// <summary>
        /// 登录密码长度不能超过 255 字符
        /// </summary>
        public const string FILESYS_SSH_PASSWORD_TOO_LONG = "filesys_ssh_password_too_long";

        /// <summary>
        /// 管理密码长度不能超过 255 字符
        /// </summary>
        public const string FILESYS_SSH_ADMIN_PASSWORD_TOO_LONG = "filesys_ssh_admin_password_too_long";

        /// <summary>
        /// COM连接名称不能为空
        /// </summary>
        public const string FILESYS_COM_NAME_NOT_NULL = "filesys_com_name_not_null";

        /// <summary>
        /// 请选择COM对应的远程接入设备
        /// </summary>
        public const string FILESYS_PLEASE_SELECT_PROTOCAL = "filesys_please_select_protocal";

        //文件传输错误
        /// <summary>
        /// 端口不能为空
        /// </summary>
        public const int VALIDATE_PORTNULL_ERROR = 220050014;

        /// <summary>
        /// 端口必须为数字
        /// </summary>
        public const int VALIDATE_PORTNOTNUM_ERROR = 220050015;

        /// <summary>
        /// 端口必须0-65535范围
        /// </summary>
        public const int VALATE_PORTEXCEEDAREA_ERROR = 220050016;
        //脚本执行
        /// <summary>
        /// 当前脚本正在执行
        /// </summary>
        public const int CURRENT_SCRIPT_IS_RUNNING = 220050017;
        /// <summary>
        /// 连接已经创建
        /// </summary>
        public const int CONNECT_CREATE_REPEAT = 220050018;

        #endregion
    }
}
