/*
 * Holds the module's numeric error codes and string keys as compile-time constants on one class,
 * read as EvleliaTroubleShootingErrorCode.NAME without creating an instance. Each int has nine
 * digits, and its first digit is the level from the class summary; every shown code starts with 2.
 * Codes beginning 20001 belong to the diagnosis workflow, which InitScripts uses, and codes
 * beginning 20002 belong to the script management tool. A const value is copied into every caller
 * when that caller is compiled, so changing a value means rebuilding the assemblies that use it.
 * The value, not the region, identifies an error, so each new value must be one that is not yet
 * used.
 */
#region Using References

using GalaSoft.MvvmLight;
using log4net;

#endregion

namespace Evlelia.TroubleShooting.Model
{
    /// <summary>
    ///     基站故障排查模块错误码
    ///     错误码规则：共9位，第一位为错误级别【1-5级】
    /// 码表：【1-消息；2-警示性提示；3-操作异常提示；4-系统预警性提示；5-系统错误】
    /// </summary>
    public class EvleliaTroubleShootingErrorCode : ViewModelBase
    {
        #region ExceptionConstructor

        /// <summary>
        /// Empty, because every member is const and callers never need an instance to read one.
        /// </summary>
        public EvleliaTroubleShootingErrorCode()
        {
        }

        #endregion

        #region 界面显示信

        /// <summary>
        /// String members are keys, not codes, and each value is the member name in mixed case; for
        /// example, TROUBLESHOOT_NAME holds TroubleShoot_name. Renaming the C# member leaves the
        /// key unchanged, while editing the value changes the key.
        /// </summary>
        public const string TROUBLESHOOT_NAME = "TroubleShoot_name";
        public const string TROUBLESHOOT_DESC = "TroubleShoot_desc";

        #endregion

        #region 基站集采故障排查

        #region 业务流程控制相关【201001】

        /// <summary>
        /// Workflow codes start at 200010001 and count up by one in declaration order through
        /// 200010052. Bracketed region tags such as 201001 are only labels and never appear in the
        /// values.
        /// </summary>
        public const int LOGIN_DEVICE_FAILED = 200010001; //设备登录失败
        public const int GET_DEVICE_TYPE_VERSION_FAILD = 200010002; //获取设备型号和版本号失败
        public const int INIT_PYTHONRUNTIME_FAILED = 200010003; //初始化PythonRuntime失败
        public const int LOAD_PYTHONFILE_FAILED = 200010004; //加载PythonFile失败                
        /// <summary>
        /// Step keys pair a step word with a _dev or _scr suffix. The sixth step has only a _dev
        /// key, and no second-step key exists here.
        /// </summary>
        public const string TROUBLESHOOT_ONESTEP = "TroubleShoot_oneStep"; //第一步
        public const string TROUBLESHOOT_THREESTEP_DEV = "TroubleShoot_threeStep_dev";
        public const string TROUBLESHOOT_THREESTEP_SCR = "TroubleShoot_threeStep_scr";
        public const string TROUBLESHOOT_FOURSTEP_DEV = "TroubleShoot_fourStep_dev";
        public const string TROUBLESHOOT_FOURSTEP_SCR = "TroubleShoot_fourStep_scr";
        public const string TROUBLESHOOT_FIVESTEP_SCR = "TroubleShoot_fiveStep_scr";
        public const string TROUBLESHOOT_FIVESTEP_DEV = "TroubleShoot_fiveStep_dev";
        public const string TROUBLESHOOT_SIXSTEP_DEV = "TroubleShoot_sixStep_dev";
        public const string TROUBLESHOOT_NOT_LOCATER = "TroubleShoot_not_locater";
        public const string TROUBLESHOOT_ISGATHER = "TroubleShoot_IsGather";
        public const string TROUBLESHOOT_ISANALYSIS = "TroubleShoot_IsAnalysis";

        #endregion //End 业务流程控制相关【201001】

        #region 场景选择相关【201002】

        /// <summary>
        /// This sequence continues directly from the region above (200010004 is followed by
        /// 200010005), so numbering follows declaration order across regions, not the region tag.
        /// </summary>
        public const int SELECT_DEVVICE_SCRIPT_NOTMATCH = 200010005; //故障场景无法与设备类型进行匹配!
        public const int LOCATE_TROUBLESCRIPT_BYTYPE_FAILED = 200010006; //根据类型定位场景失败

        #endregion //End 场景选择相关【201002】

        #region 各类前置条件资源引用错误相关【201003】

        /// <summary>
        /// Codes 200010007 to 200010024 cover checks made before collection: device state, missing
        /// device files (precondition.txt, precondition.py, gather.txt), reading and parsing those
        /// files, and CPU or memory load.
        /// </summary>
        public const int DEVICE_ISDOWN = 200010007; //设备已宕机，无法提供服务。请解决宕机问题后再使用该工具。
        public const int DEVICE_ISCHANGE = 200010008; //设备硬件已经发生变化。请退出工具，重新连接！
        public const int CPU_PYFILE_NOTEXISTS = 200010009; //该设备cpuFragement.py文件未发现，请确认【补充输出：PC端故障树目录】
        public const int GET_CPU_RATE_FAILED = 200010010; //获取设备CPU占用率失败

        public const int GET_MEMORY_RATE_FAILED = 200010011; //获取设备内存占用率失败
        public const int DEVICE_DIR_NOTEXISTS = 200010012; //该设备对应的Device目录尚未添加，请添加后重新运行诊断扩展[补充输出PC端Troubleshooting目录]
        public const int GATHER_FILE_NOTEXISTS = 200010013; //该设备对应的设备命令文件【gather.txt】尚未添加，请添加后重新运行诊断扩展[补充输出PC端Device目录]
        public const int PRECONDITION_TXT_NOTEXISTS = 200010014; //该设备对应的设备命令文件【precondition.txt】尚未添加，请添加后重新运行诊断扩展[补充输出PC端Device目录]
        public const int PRECONDITION_PY_NOTEXISTS = 200010015; //该设备对应的设备命令文件【precondition.py】尚未添加，请添加后重新运行诊断扩展[补充输出PC端Device目录]
        public const int READ_PRECONDITION_TXT_FAILED = 200010016; //读取PreCondition.txt文件失败
        public const int READ_GATHER_TXT_FAILED = 200010017; //读取Gather.txt文件失败
        public const int PRECONDITION_DYNAMICKEY_NOTVALUE = 200010018; //获取前置条件时动态关键字未获取到值

        public const int PARSE_PRECONDITION_COMMAND_FAILED = 200010019; //解析前置条件Command失败
        public const int GET_PRECONDITION_FAILED = 200010020; //获取OneStrLine前置条件失败
        public const int PARSE_PRECONDITION_COMMANDECHO_FAILED = 200010021; //解析命令回显失败
        public const int PARSE_PRECONDITION_STRLINE_FAILED = 200010022; //解析规则行失败
        public const int PARSE_PRECONDITION_XML_FAILED = 200010023; //解析前置条件XML字符串失败

        /// <summary>
        /// This combined code is separate from CPU_RATE_HIGH (200010111) and MEMORY_RATE_HIGH
        /// (200010112) further down, which report each rate on its own.
        /// </summary>
        public const int CPU_MEMORY_RATE_HIGH = 200010024;

        #endregion //End 各类前置条件模块资源使用相关【201003】

        #region 前置条件判定相关【201004】

        /// <summary>
        /// This is the only role-selection code, and its value 200010025 follows directly after
        /// 200010024.
        /// </summary>
        public const int SELECT_ROLE_ERROR = 200010025; //第四步，请选择您的角色！如果选择错误，请重新选择！【补充输出：判定结果列表：选择的角色和配置文件中角色不符合优先级自动判定】

        #endregion

        #region 故障数据采集相关【201006】

        public const int PRECONDITION_POSTDO_ERROR = 200010026; //一步操作出错
        public const int PRECONDITION_POSTDOSTRLINE_MUSTPARMAR = 200010027; //PostDoStrLine后续处理方式为需人工处理
        public const int PRECONDITION_CHECK_LEGAL_ERROR = 200010028; //前置条件判定不合法
        public const int SUBSYSTEM_COMMAND_ERROR = 200010029; //分系统命令字符串错误
        public const int SUB_SYSTEM_STR_MUST_DYNAMICKEY = 200010030; //分系统命令字符串必须有动态关键字，且分系统命令字符串必带【SubSystemDynamicKey】
        public const int EXTEND_GATHERCMD_FAILED = 200010031; //扩展通用采集命令失败
        public const int EXTEND_GATHERONECMD_FAILED = 200010032; //扩展单独一条采集命令错误
        public const int GATHERRESULT_FILE_NOTEXISTS = 200010033; //采集返回结果文件不存在!"

        #endregion

        #region 故障诊断信息分析相关【201007】

        public const int ANALYSIS_PY_FILE_NOTEXISTS = 200010034; //该设备对应的设备命令文件【Python脚本】尚未添加，请添加后重新运行故障采集结果分析[补充输出PC端Device目录]
        public const int ANALYSIS_GATHERRESULT_ERROR = 200010035; //结果信息分析过程出错!
        public const int PARSE_ANAYLSISRESULT_XML_ERROR = 200010036; //解析诊断结果XML失败
        public const int EXPORT_ANALYSIS_REPORT_ERROR = 200010037; //导出诊断结果报告错误
        public const int ANALYSISRESULT_NODATA = 200010038; //结果信息分析过程---诊断结果无数据！[补充输出：结果信息分析对话框--该仪表名称显示框]
        public const int ANALYSISRESULT_TABLE_NOTLEDGE = 200010039; //结果信息分析过程---诊断结果无表格类型！

        public const int PRECONDITION_VIEW_NOTLEDGE = 200010040; //前置条件查看主方法类型不是2种！

        #endregion

        #region 各种脚本校验

        /// <summary>
        /// Script-check codes run from 200010041 to 200010048. The DYNAMICKEYLESS and
        /// DYNAMICKEYMORE pair splits a key-count mismatch by direction: fewer keys than values, or
        /// more keys than values.
        /// </summary>
        public const int INIT_SCRIPTS_TREE_FAILED = 200010041; //初始化脚本树形目录失败
        public const int SUBSYSTEM_NO_DYNAMICKEY = 200010042; //分系统命令中没有动态关键字
        public const int SUBSYSTEM_NO_DYNAMICKEYVALUE = 200010043; //采集命令中没有获取到动态参数值
        public const int SUBSYSTEM_COMMAND_DYNAMICKEYLESS = 200010044; //分系统采集命令拼接，动态关键字数量小于动态值列表的数量
        public const int SUBSYSTEM_COMMAND_DYNAMICKEYMORE = 200010045; //分系统采集命令拼接，动态关键字数量大于动态值列表的数量
        public const int GATHER_COMMAND_DYNAMICKEY_NO_VALUE = 200010046; //采集命令（非分系统）拼接，动态关键字没有获取到动态值！
        public const int SUBSYSCMD_NOT_END_SUB_SYSTEM = 200010047; //分系统采集命令子系统内有其它kpi内容未加载子系统配置{SubSystemStart}****{/SubSystemEnd}
        public const int ANALYSIS_TABLE_HEAD_ROW_NOTMATCH = 200010048; //故障诊断代码阶段，表格结果表头列数和表头判定定义列说不符合

        #endregion

        #region 故障诊断结果查看相关【201008】

        public const int CLOUND_CHART_PNG_NOTEXISTS = 200010049; //云图图片不存在！

        #endregion

        #region 故障数据采集内容查看相关【201009】

        public const int VIEW_GATHER_CONTENT_FAILED = 200010050; //查看采集数据内容失败!

        #endregion

        #endregion

        #region 公共代码校验

        public const int SCRIPT_FOLRD_NO_SUBFOLRD = 200010051; //Scripts/脚本文件夹中无子文件夹

        #endregion

        #region Device Python脚本引用

        /// <summary>
        /// It shares its comment text with SUBSYSTEM_NO_DYNAMICKEYVALUE (200010043) but has a
        /// separate value, so a check on one code will not match the other.
        /// </summary>
        public const int PRE_DYNAMICKEY_NOTVALUE = 200010052; //采集命令中没有获取到动态参数值

        #endregion

        #region 新故障诊断库错误码定义,补充错误码与期望编号不连续的，请按期望编号连续以后补充原则补充，以免与已经使用过的码冲突。

        #region 前置条件判定相关

        /// <summary>
        /// This block fills 200010053 to 200010058 in the order 55, 56, 53, 54, 57, 58. Several
        /// names repeat earlier meanings with an _ERROR suffix; for example,
        /// PARSE_PRECONDITION_STRLINE_ERROR (200010053) and PARSE_PRECONDITION_STRLINE_FAILED
        /// (200010022) are different codes.
        /// </summary>
        public const int PRECONDITION_VIEW_ERROR = 200010055; //PreconditionView配置错误
        public const int PARSE_PRECONDITION_COMMANDECHO_ERROR = 200010056; //解析命令回显失败
        public const int PARSE_PRECONDITION_STRLINE_ERROR = 200010053; //解析规则行失败
        public const int PARSE_COMMANDSTR_ERROR = 200010054;
        public const int GET_PRECONDITION_ERROR = 200010057; //获取OneStrLine前置条件失败
        public const int PRE_POSTDOSTRLINE_MUSTPARMAR = 200010058; //PostDoStrLine后续处理方式为需人工处理

        #endregion

        #region 故障数据采集相关

        public const int DEBUG_VIEW_ERROR = 200010059; //ViewStrLine解析错误
        public const int PARSE_GATHER_CMD_ERROR = 200010060; //采集命令解析错误
        public const int EXTEND_GATHERONECMD_ERROR = 200010061; //扩展GatherCmd中的GatherOneCmd失败

        #endregion

        #region 故障诊断结果分析相关

        public const int PRECONDITION_TYPE_NOTLEDGE = 200010062; //前置条件脚本中没有该前置条件类型配置
        public const int ANALYSIS_PRECONDITION_FAILED = 200010063; //加载前置条件失败

        #endregion

        public const int QUIT_TELNET_FAILED = 200010064; //退出Telnet通讯失败

        public const int GET_CLOUNDVIEWNAME_FAILED = 200010065; //云图文件名中获取视图名称失败

        #endregion
        /// <summary>
        /// From here to 200010069 the codes sit outside any region but keep the same one-by-one
        /// sequence.
        /// </summary>
        public const int GATHER_RESULT_DIR_NOTEXISTS = 200010066;
        public const int DEVICE_DELETED = 200010067; //设备删除
        public const int CHECK_MEMORY_FAILED = 200010068; //内存检查失败
        public const int CHECK_CPU_FAILED = 200010069; //CPU检查失败

        /// <summary>
        ///     脚本编码规范上线前错误码区间【20001-0100-00001】
        /// </summary>
        public const int TROUBLESHOOT_LOADSCRIPTSDLL_FAILED = 200010100; //初始化脚本资源失败

        /// <summary>
        /// After 200010069 the sequence jumps to 200010100. Codes 101 and 104 carry the same
        /// comment, but InitScripts raises 101 when reading resource text fails and 104 when
        /// getting a resource stream fails.
        /// </summary>
        public const int READ_DLL_FILECONTENT_FAILED = 200010101; //读取DLL文件流失败
        public const int CUSTOMER_SCRIPT_DIR_NOT_LEGAL = 200010102;

        public const int DIR_NOT_MATCH = 200010103; //文件夹不匹配
        public const int READ_DLL_FILESTREAM_FAILED = 200010104; //读取DLL文件流失败
        public const int STREAM_TO_IMAGE_FAILED = 200010105; //流转图片失败
        public const int NOT_CURRENT_ARERPOINT = 200010106; //非当前小区的中心点
        /// <summary>
        /// InitScripts raises this code when the converted resource name is not in the assembly's
        /// resource list, and it passes that converted name as the message argument.
        /// </summary>
        public const int FILE_NOT_EXISTS = 200010107; //文件不存在

        public const int ANALYSIS_RETURN_STR_IS_NULL = 200010108; //返回结果为空
        public const int PARSE_COMMANDSTR_FAILED = 200010109; //解析命令字符串为组合子字符串失败
        public const int PRE_CONDITION_NOT_NULL = 200010110; //前置条件为空！
        public const int CPU_RATE_HIGH = 200010111; //基站CPU使用率过高
        public const int MEMORY_RATE_HIGH = 200010112; //基站内存使用率过高
        public const int TRANSFER_TYPE_NOT_LEGAL = 200010113; //传输线路类型非全IP/TDM/ATM方式

        public const int GET_GATHERSTEP_FAILED = 200010114; //获取采集数据阶段失败

        public const int GATHERSTEP_NOT_EXISTS = 200010115; //采集步骤不存在
        public const int PRECONDITION_ERROR = 200010116; //前置条件出错

        public const int FROZEN_DEVICE_PARAM_LOAD_FAILED = 200010117; //冻结参数加载失败
        public const int TEMP_DEVICE_PARAM_LOAD_FAILED = 200010118; //环境温度参数加载失败
        public const int GET_3_PRIVILEDGE_FAILED = 200010119; //获取3个权限失败
        public const int RELEASE_HAMMERCONN_FAILED = 200010120; //释放HammerTroubleShootingConnection失败

        #region 故障诊断管理工具错误码

        /// <summary>
        ///     维护工具错误码【20002-0001-00001】
        /// </summary>
        public const int GATHERSCRIPTS_CONTAINS_SUBFORLD = 200020001; //采集脚本文件夹中存在子文件夹，请删除后重新操作！			

        /// <summary>
        /// Management-tool codes restart at 200020001 and run one by one to 200020036. Codes
        /// 200020002 and 200020004 check that a collection script folder holds exactly four files
        /// that all begin with the same name.
        /// </summary>
        public const int GATHERSCRIPTS_NOT_4FILES = 200020002; //采集脚本文件非4个文件,文件个数异常
        public const int GATHERSCRIPTS_1FILES_GATHERTXT = 200020003; //无gather.txt文件
        public const int GATHERSCRIPTS_PRESTR_NOTSAME = 200020004; //采集脚本文件不以同名开头，请删除后重新操作！
        public const int GATHERSCRIPTS_FILENAME_NOTLEDGE = 200020005; //采集脚本文件中存在名称《》不被工具使用请将文件名更改为与文件夹同名！
        /// <summary>
        /// Codes 200020006 to 200020013 check the marker lines of gather.txt (--{Exec} … --{/Exec})
        /// and precondition.txt (--{Pre} … --{/Pre}). They also cover the case where every command
        /// line is commented out.
        /// </summary>
        public const int GATHER_TXT_EXEC_BEGIN_ERROR = 200020006; //gather.txt文件的Exec第一行需为关键字“--{Exec}”
        public const int GATHER_TXT_EXEC_END_ERROR = 200020007; //gather.txt文件的Exec末尾关闭标签未为关键字“--{/Exec}”
        public const int GATHER_TXT_EXEC_END_END = 200020008; //gather.txt文件的命令全部被注释掉

        public const int GATHER_TXT_CONTENT_CHECK_ERROR = 200020009; //gather.txt文件的Exec语句不符合规范需toolAdmin维护！
        public const int PRECONDITION_TXT_PRE_BEGIN_ERROR = 200020010; //precondition.txt文件的Pre第一行需为关键子“--{Pre}”
        public const int PRECONDITION_TXT_PRE_END_ERROR = 200020011; //precondition.txt文件的Pre第一行需为关键字“--{/Pre}”
        public const int PRECONDITION_TXT_PRE_END_END = 200020012; //precondition.txt文件的Pre命令全部被注释掉

        public const int PRECONDITION_TXT_CONTENT_CHECK_ERROR = 200020013; //precondition.txt文件的Pre语句不符合规范需toolAdmin维护！
        public const int PRECONDITION_PY_CONTENT_CHECK_ERROR = 200020014;
        public const int PRECONDITION_PY_CONTENT_CONTAINS_ISLEGAL = 200020015; //precondition.py文件的定义语句含有非法的， 

        public const int CHECKCPUMEMORY_PY_CONTENT_CHECK_ERROR = 200020016; //checkCPUMemory.py文件中语法语句含有非法的， 
        public const int CHECKCPUMEMORY_PY_CONTENT_NOT_4METHODS = 200020017; //checkCPUMemory.py文件中语法语句4个方法不行完整、

        public const int GATHERSCRIPTS_ERROR = 200020018; //采集脚本错误    
        public const int GATHERSCRIPTS_ISEXISTS = 200020019; //采集脚本已存在
        public const int SELECT_SCRIPTS_FOLRD_NOTEXISTS = 200020020; //脚本树形目录尚未选择
        public const int ADD_GATHERSCRIPTS_FAILED = 200020021; //添加采集脚本失败
        public const int ADD_NODE_IS_EXISTS = 200020022; //该节点已经存在，请记性替换
        public const int SELECT_NODE_NOT_EXISTS = 200020023; //选择的节点不存在
        public const int ADD_NODE_FAILED = 200020024; //添加节点失败        
        public const int DELETE_NODE_ERROR = 200020025; //删除节点数据库错误
        public const int DELETE_GATHERSCRIPTS_ERROR = 200020026; //删除gatherScripts失败


        public const int ANALYSIS_MUST_ENDWITH_ANALYSISPY = 200020027; //analysis文件名不符合规则
        public const int ANALYSIS_GATHER_PRESTR_NOTMATCH = 200020028; //文件中前缀不匹配
        public const int ANALYSISGATHERRESULT_METHOD_MUSTEXISTS = 200020029; //文件中前缀不匹配

        public const int CHECK_ANALYSISPY_FAILED = 200020030; //校验analysis文件失败
        public const int ADD_ANALYSISPY_FAILED = 200020031; //添加analysis文件失败
        public const int DELETE_ANALYSISPY_FAILED = 200020032; //删除analysis文件失败
        public const int FORLD_DELETE_FAILED = 200020033; //删除文件夹失败

        public const int GROUP_NAME_NOT_LEGAL = 200020034; //查询分组名称不合法    

        /// <summary>
        /// This matches InitScripts, which decodes every script resource it reads as text using
        /// UTF-8.
        /// </summary>
        public const int FILE_ENCODTYPE_NOT_RIGHT = 200020035; //编码格式不是要求的UTF-8编码格式
        public const int CHECK_FILE_ENCODTYPE_ERROR = 200020036; //编码格式检查失败

        #endregion  故障诊断管理工具错误码

        #region 云端通信相关

        /// <summary>
        /// Cloud sync opens its own block at 200020100, inside the 20002 management-tool range.
        /// </summary>
        public const int TROUBLE_SHOOTING_CLOUND_SYNC_ERROR = 200020100; //故障诊断脚本云端同步失败

        #endregion

        #region 脚本编码规范

        /// <summary>
        /// This is a string key among the int codes, and the comment placed after it, not above it,
        /// belongs to it.
        /// </summary>
        public const string SCRIPTMANAGER_DELETE_SCRIPTS = "ScriptManager_delete_scripts";
        //采集脚本移除成功

        #endregion

        #region TroubleshootingScripts.dll程序集名称声明

        public const string TROUBLE_SHOOTING_SCRIPTS_NAMESPASE = "Evlelia.TroubleShooting.Scripts";

        #endregion
    }
}
