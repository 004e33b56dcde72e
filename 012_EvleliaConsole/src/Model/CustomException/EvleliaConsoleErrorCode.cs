/*
 * Gathers the constants used to report console outcomes. SUCCESS and FAILED are plain integer
 * result flags. The string constants are message keys, each written in lowercase with underscores,
 * grouped into general messages and SSH, Telnet and COM setting checks. The int constants are
 * nine-digit error codes numbered one apart from 210010001 through 210010038. They cover script
 * files, VT serialization, session headers, window actions, parameter checks, serial ports,
 * retries, syncing and buffer settings. Each Chinese summary gives the meaning of its key or code.
 */
namespace Evlelia.Console.Model.CustomException
{
    /// <summary>
    /// Holds only const members, so no instance is ever needed. C# copies const values into every
    /// assembly that references them at compile time, so a changed value reaches other assemblies
    /// only after they are rebuilt. Treat existing values as fixed. Give a new error code the next
    /// unused number and keep every code unique, so a reported number maps back to exactly one
    /// cause.
    /// </summary>
    public class EvleliaConsoleErrorCode
    {
        #region 常量

        /// <summary>
        /// Zero marks success and lies far outside the nine-digit error range, so it can never
        /// collide with a specific error code.
        /// </summary>
        public const int SUCCESS = 0;
        /// <summary>
        /// Minus one is a generic failure flag, distinct from every specific code below, for
        /// results that report failure without naming a cause.
        /// </summary>
        public const int FAILED = -1;

        #endregion

        #region 属性

        //====成功类

        /// <summary>
        /// 设置Console的属性成功！
        /// </summary>
        public const string CONSOLE_PROPERTY_SET_SUCCESS = "console_property_set_success";

        /// <summary>
        /// 当前窗口脚本程序正在运行，请等待程序运行结束
        /// </summary>
        public const string CONSOLE_CURRENT_SCRIPT_IS_RUNNING_WAITINT = "console_current_script_is_running_waitting";

        /// <summary>
        /// 确认编辑的脚本已经被保存！
        /// </summary>
        public const string CONSOLE_CONFIRM_SCRIPT_IS_SAVED = "console_confirm_script_is_saved";

        /// <summary>
        /// 脚本内容为空，正在连接设备...
        /// </summary>
        public const string CONSOLE_SCRIPT_IS_NULL_OPEN_DEVICE = "console_script_is_null_open_device";

        /// <summary>
        /// 脚本内容为空，打开脚本...
        /// </summary>
        public const string CONSOLE_SCRIPT_IS_NULL_OPEN_SCRIPT = "console_script_is_null_open_script";

        /// <summary>
        /// 创建空脚本成功！
        /// </summary>
        public const string CONSOLE_CREATE_EMPTY_SCRIPT_SUCCESS = "console_create_empty_script_success";

        /// <summary>
        /// 注册Tcl解释器失败！
        /// </summary>
        public const string CONSOLE_TCL_REGISTER_FAILED = "console_tcl_register_failed";

        /// <summary>
        /// 确认已经保存的文件，内容不能为空！
        /// </summary>
        public const string CONSOLE_CONFIRM_SAVED_CONTENT_NOT_NULL = "console_confirm_saved_content_not_null";

        /// <summary>
        /// 脚本保存成功！
        /// </summary>
        public const string CONSOLE_SCRIPT_SAVED_SUCCESS = "console_script_saved_success";

        /// <summary>
        /// 脚本保存失败！
        /// </summary>
        public const string CONSOLE_SCRIPT_SAVED_FAILED = "console_script_saved_failed";

        /// <summary>
        /// 请选择TCL脚本执行...
        /// </summary>
        public const string CONSOLE_PLEASE_SELECT_TCL_SCRIPT = "console_please_select_tcl_script";

        //====失败类
        //  ssh
        /// <summary>
        /// Name字段为空！
        /// </summary>
        public const string CONSOLE_SSH_NAME_NOT_NULL = "console_ssh_name_not_null";

        /// <summary>
        /// SSH的IP地址为空！
        /// </summary>
        public const string CONSOLE_SSH_IP_ADDRESS_NOT_NULL = "console_ssh_ip_address_not_null";

        /// <summary>
        /// SSH的IP地址不合法！
        /// </summary>
        public const string CONSOLE_SSH_IP_ADDRESS_NOT_VALID = "console_ssh_ip_address_not_valid";

        /// <summary>
        /// SSH的IP端口不能为空！
        /// </summary>
        public const string CONSOLE_SSH_PORT_NOT_NULL = "console_ssh_port_not_null";

        /// <summary>
        /// SSH的IP端口不合法！
        /// </summary>
        public const string CONSOLE_SSH_PORT_NOT_VALID = "console_ssh_port_not_valid";

        /// <summary>
        /// SSH的UserName过长！
        /// </summary>
        public const string CONSOLE_SSH_USERNAME_TOO_LONG = "console_ssh_username_too_long";

        /// <summary>
        /// SSH的Password过长！
        /// </summary>
        public const string CONSOLE_SSH_PASSWORD_TOO_LONG = "console_ssh_password_too_long";

        /// <summary>
        /// SSH的Admin密码过长！
        /// </summary>
        public const string CONSOLE_SSH_ADMIN_PASSWORD_TOO_LONG = "console_ssh_admin_password_too_long";

        //   telnet
        /// <summary>
        /// Name字段为空！
        /// </summary>
        public const string CONSOLE_TELNET_NAME_NOT_NULL = "console_telnet_name_not_null";

        /// <summary>
        /// Telnet的IP地址为空！
        /// </summary>
        public const string CONSOLE_TELNET_IP_ADDRESS_NOT_NULL = "console_telnet_ip_address_not_null";

        /// <summary>
        /// Telnet的IP地址不合法！
        /// </summary>
        public const string CONSOLE_TELNET_IP_ADDRESS_NOT_VALID = "console_telnet_ip_address_not_valid";

        /// <summary>
        /// Telnet的IP端口不能为空！
        /// </summary>
        public const string CONSOLE_TELNET_PORT_NOT_NULL = "console_telnet_port_not_null";

        /// <summary>
        /// Telnet的IP端口不合法！
        /// </summary>
        public const string CONSOLE_TELNET_PORT_NOT_VALID = "console_telnet_port_not_valid";

        /// <summary>
        /// Telnet的UserName过长！
        /// </summary>
        public const string CONSOLE_TELNET_USERNAME_TOO_LONG = "console_telnet_username_too_long";

        /// <summary>
        /// Telnet的Password过长！
        /// </summary>
        public const string CONSOLE_TELNET_PASSWORD_TOO_LONG = "console_telnet_password_too_long";

        /// <summary>
        /// Telnet的Admin密码过长！
        /// </summary>
        public const string CONSOLE_TELNET_ADMIN_PASSWORD_TOO_LONG = "console_telnet_admin_password_too_long";

        //  COM
        /// <summary>
        /// Name字段为空！
        /// </summary>
        public const string CONSOLE_COM_NAME_NOT_NULL = "console_com_name_not_null";

        /// <summary>
        /// 请先选择协议..
        /// </summary>
        public const string CONSOLE_PLEASE_SELECT_PROTOCAL = "console_please_select_protocal";

        /// <summary>
        /// 读取Script脚本路径失败！
        /// </summary>
        public const int ERROR_CODE_OPEN_SCRIPT_FILE_PATH_FAIL = 210010001;

        /// <summary>
        /// 打开脚本失败！
        /// </summary>
        public const int ERROR_CODE_OPEN_SCRIPT_FAIL = 210010002;

        /// <summary>
        /// 读取Script脚本路径失败！
        /// </summary>
        public const int ERROR_CODE_SAVE_SCRIPT_FILE_PATH_FAIL = 210010003;

        /// <summary>
        /// 保存脚本失败！
        /// </summary>
        public const int ERROR_CODE_SAVE_SCRIPT_FAIL = 210010004;

        /// <summary>
        /// 序列化VT文件路径为空，序列化VT失败 
        /// </summary>
        public const int ERROR_CODE_SERIALIZE_VT_FILE_PATH_NULL_FAIL = 210010005;

        /// <summary>
        /// 序列化VT失败
        /// </summary>
        public const int ERROR_CODE_SERIALIZE_VT_FAIL = 210010006;

        /// <summary>
        /// 传入的VT为空，序列化VT失败
        /// </summary>
        public const int ERROR_CODE_SERIALIZE_VT_NULL_FAIL = 210010007;

        /// <summary>
        /// 反序列化VT文件路径为空，反序列化VT失败 
        /// </summary>
        public const int ERROR_CODE_DESERIALIZE_VT_FILE_PATH_NULL_FAIL = 210010008;

        /// <summary>
        /// 反序列化VT失败
        /// </summary>
        public const int ERROR_CODE_DESERIALIZE_VT_FAIL = 210010009;

        /// <summary>
        /// 传入的VT为空，反序列化VT失败
        /// </summary>
        public const int ERROR_CODE_DESERIALIZE_VT_NULL_FAIL = 210010010;

        /// <summary>
        /// 传入的Session数据列表为空
        /// </summary>
        public const int ERROR_CODE_SET_SESSION_HEADER_SESSION_LIST_NULL_FAIL = 210010011;

        /// <summary>
        /// 传入一条Session数据为空
        /// </summary>
        public const int ERROR_CODE_SET_SESSION_HEADER_SESSION_ITEM_NULL_FAIL = 210010012;

        /// <summary>
        /// 设置Session标题失败
        /// </summary>
        public const int ERROR_CODE_SET_SESSION_HEADER_FAIL = 210010013;

        /// <summary>
        /// 当前窗口为空，关闭窗口失败
        /// </summary>
        public const int ERROR_CODE_CLOSE_CURWINDOW_NULL_FAIL = 210010014;

        /// <summary>
        /// 关闭窗口失败!
        /// </summary>
        public const int ERROR_CODE_CLOSE_CURWINDOW_FAIL = 210010015;

        /// <summary>
        /// 当前主窗口为空，最小化窗口失败。
        /// </summary>
        public const int ERROR_CODE_MINIMIZE_WINDOW_NULL_FAIL = 210010016;

        /// <summary>
        /// 最小化窗口失败!
        /// </summary>
        public const int ERROR_CODE_MINIMIZE_WINDOW_FAIL = 210010017;

        /// <summary>
        /// Telnet参数校验失败
        /// </summary>
        public const int ERROR_CODE_CHECK_TELNET_PARMS_VALID_FAIL = 210010018;

        /// <summary>
        /// SSH参数校验失败
        /// </summary>
        public const int ERROR_CODE_CHECK_SSH_PARMS_VALID_FAIL = 210010019;

        /// <summary>
        /// Console参数校验失败
        /// </summary>
        public const int ERROR_CODE_CHECK_CONSOLE_PARMS_VALID_FAIL = 210010020;

        /// <summary>
        /// Session Update失败！ 加锁失败
        /// </summary>
        public const int ERROR_CODE_CONSOLE_UPDATE_FAIL = 210010021;

        /// <summary>
        /// 当前窗口有运行的脚本程序，请等待脚本程序执行完毕！
        /// </summary>
        public const int CURRENT_SCRIPT_IS_RUNNING = 210010022;

        /// <summary>
        /// 串口已经打开，请检查是否重复打开！
        /// </summary>
        public const int SERIA_PORT_IS_OPEN = 210010023;

        /// <summary>
        /// 串口连接失败场景1
        /// </summary>
        public const int SERIA_PORT_CONNECT_FAILED = 210010024;

        /// <summary>
        /// 串口被其他应用程序占用：请使用超级终端等工具，检查是否已经连接或者串口其他应用程序！
        /// </summary>
        public const int SERIA_PORT_OPEN_FAILED_CHECK_USING = 210010025;

        /// <summary>
        /// 串口打开失败：请检查COM配置项和波特率是否正确，等待1分钟，尝试打开8次
        /// </summary>
        public const int SERIA_PORT_OPEN_FAILED_CHECK_CONFIG = 210010026;

        /// <summary>
        /// 重连次数已经超过允许次数，建立连接失败！请检查设备连接状态和配置项
        /// </summary>
        public const int CONNECT_COUNT_OVERTAKE = 210010027;

        /// <summary>
        /// 串口正在被其它程序占用，请先将其他软件关闭
        /// </summary>
        public const int SERIA_PORT_USING_PLEASE_CLOSE_CONNECT_OPEN = 210010028;

        /// <summary>
        /// 发生异常程序异常，请重试
        /// </summary>
        public const int CONNECT_EXCEPTION_PLEASE_RETRY = 210010029;

        /// <summary>
        /// 用户名或者密码未输入时，不支持多级用户密码登录
        /// </summary>
        public const int CONNECT_DEVICE_NOT_SUPPORT_PROXY = 210010030;

        /// <summary>
        /// 同步数据失败
        /// </summary>
        public const int SYNC_FAILED = 210010031;

        /// <summary>
        /// 请选择需要操作的树结点
        /// </summary>
        public const int PLEASE_SELECT_LEFT_TREE = 210010032;

        /// <summary>
        /// 设置信息失败
        /// </summary>
        public const int SET_FAILED = 210010033;

        /// <summary>
        /// 当前缓冲区行不为空，设置失败！
        /// </summary>
        public const int BUFFER_ROW_NOT_EMPTY = 210010034;

        /// <summary>
        /// 当前缓冲区行数超过支持的最大缓冲范围(9999)，设置失败！
        /// </summary>
        public const int BUFFER_ROW_RANGE = 210010035;

        /// <summary>
        /// 默认行数不为空，设置失败！
        /// </summary>
        public const int ROW_NOT_EMPTY = 210010036;

        /// <summary>
        /// 最大影藏行范围在2000至300000以内，设置失败！
        /// </summary>
        public const int ROW_RANGE = 210010037;

        /// <summary>
        /// 读取XML区域根结点失败
        /// </summary>
        public const int LOAD_AREANODE_FAILED = 210010038;

        #endregion 
    }
}
