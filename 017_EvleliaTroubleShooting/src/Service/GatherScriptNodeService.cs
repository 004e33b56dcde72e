/*
 * Builds and caches a script tree. The root's first child mirrors a custom-scripts folder on disk,
 * and it is followed by built-in nodes and scripts read from an XML description. RootNode builds
 * the tree lazily through initScript on first access and keeps it in _root, and LevelOneNodes
 * exposes the root's children read-only. getCustomScriptsInfo walks folders recursively, registers
 * each script folder with the script manager and marks whether an analysis.py sits beside its
 * gather.txt. getForzenScriptInfo walks the XML recursively, and getNodeCategory assigns a
 * category to each top-level built-in node.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Evlelia.TroubleShooting.Model.GatherCommand;
using System.IO;
using System.Xml;
using Evlelia.Common;
using Evlelia.Common.Model;
using Evlelia.TroubleShooting.Model.GatherScriptNode;
using Evlelia.TroubleShooting.Service.Interface;
using Evlelia.TroubleShooting.Model;
using Evlelia.TroubleShooting.Model.GatherScript;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Model.LocalResource;


namespace Evlelia.TroubleShooting.Service
{
    public class GatherScriptNodeService : IGatherScriptNodeService
    {

        /// <summary>
        /// The logger is keyed to the interface type, so entries appear under
        /// IGatherScriptNodeService.
        /// </summary>
        private static readonly log4net.ILog Lgr = log4net.LogManager.GetLogger(typeof(IGatherScriptNodeService));

        /// <summary>
        /// 一级目录（根节点的子节点）
        /// </summary>
        public ReadOnlyObservableCollection<GatherScriptNodeBase> LevelOneNodes
        {
            get
            {
                try
                {
                    // Reading this property triggers the lazy build in RootNode, so the first
                    // access may touch the file system.
                    return RootNode.ChildNodesReadonly;
                }
                catch (EvleliaException ex)
                {

                    throw ex;
                }
            }

        }
        /// <summary>
        /// Cached tree; null until RootNode is first read, then reused for the life of the service.
        /// </summary>
        GatherScriptNodeRoot _root;


        /// <summary>
        /// Used by getCustomScriptsInfo to check each custom script folder before that folder's
        /// script is added.
        /// </summary>
        private IScriptManagerService _scriptManagerService;

        public GatherScriptNodeService(IScriptManagerService iScriptManagerService)
        {
            _scriptManagerService = iScriptManagerService;

        }



        /// <summary>
        /// 获得脚本树的根节点
        /// </summary>
        public GatherScriptNodeRoot RootNode
        {
            get
            {

                // The custom folder is resolved against the process's current directory at the
                // moment of first access. If the build throws, _root stays null and the next read
                // tries again.
                if (_root == null)
                {
                    try
                    {
                        string scriptPath = System.IO.Directory.GetCurrentDirectory() + "\\自定义脚本";

                        // The name passed to InitScripts.instance.getFileContent; built-in node
                        // paths below use the same 'Evlelia.TroubleShooting.Scripts.' prefix.
                        string frozenpath = "Evlelia.TroubleShooting.Scripts.struct.xml";

                        _root = initScript(scriptPath, frozenpath);
                    }
                    catch (EvleliaException ex)
                    {

                        throw ex;
                    }

                }

                return _root;
            }
        }



        /// <summary>
        /// 生成客户端脚本树。
        /// </summary>
        /// <returns>脚本树根节点</returns>
        public GatherScriptNodeRoot initScript(string customPath, string frozenPath)
        {
            try
            {

                GatherScriptNodeRoot re = new GatherScriptNodeRoot();
                //自定义脚本
                DirectoryInfo cDirInfo = new DirectoryInfo(customPath);
                DirectoryInfo[] cFatherDirInfo = cDirInfo.GetDirectories();
                // The custom root is added first, so it always comes before the built-in entries
                // among the level-one nodes.
                GatherScriptNodeCustomRoot gCusRoot = new GatherScriptNodeCustomRoot(cDirInfo.Name, re, cDirInfo.FullName);
                re.AddNode(gCusRoot);

                // Only subfolders of the custom folder are walked; files lying directly in it are
                // ignored.
                foreach (DirectoryInfo dir in cFatherDirInfo)
                {

                    // Errors in one custom folder are logged inside getCustomScriptsInfo and do
                    // not stop the build.
                    getCustomScriptsInfo(dir, gCusRoot);
                }

                //冻结脚本
                string fXmlStr = InitScripts.instance.getFileContent(frozenPath);

                // XmlDocument 构造Xml 
                XmlDocument doc = new XmlDocument();
                // Turns off resolving external entities and DTDs while the XML is loaded.
                doc.XmlResolver = null;
                doc.LoadXml(fXmlStr);
                // The XML needs a root element named Root; without one, zNode is null and the
                // resulting exception becomes error 200010041.
                XmlNode zNode = doc.SelectSingleNode("Root");
                foreach (XmlNode child in zNode.ChildNodes)
                {
                    if (child.Name.Equals("Node"))
                    {
                        //插入节点和脚本node  脚本数组已经存在Node中 故无需脚本数组这一层
                        CloudChartType ccType = getNodeCategory(child.Attributes["name"].Value);
                        // Only top-level nodes get a category from their name, while nested nodes
                        // get Manage. NodePath joins names with dots under the Scripts prefix, and
                        // children extend their parent's path.
                        GatherScriptNodeFrozen gNode = new GatherScriptNodeFrozen(child.Attributes["name"].Value, re, ccType, "Evlelia.TroubleShooting.Scripts." + child.Attributes["name"].Value);

                        // Children are filled in before the node is attached to the root.
                        getForzenScriptInfo(child, gNode);


                        re.AddNode(gNode);

                    }
                    else if (child.Name.Equals("Script"))
                    {
                        //插入Script
                        GatherScriptFrozen frozenTmpScript = new GatherScriptFrozen(child.Attributes["name"].Value, "Evlelia.TroubleShooting.Scripts." + child.Attributes["name"].Value, "");

                        // Each child of a Script element names a type key, and that child's own
                        // children name its values. The same list instance goes into both TypeDic
                        // and AllTypeDic. A repeated key makes Dictionary.Add throw, which ends
                        // the build with 200010041.
                        foreach (XmlNode scriptNode in child.ChildNodes)
                        {

                            string keyStr = scriptNode.Attributes["name"].Value;
                            List<string> lst = new List<string>();
                            foreach (XmlNode vNode in scriptNode.ChildNodes)
                            {
                                lst.Add(vNode.Attributes["name"].Value);
                            }

                            frozenTmpScript.TypeDic.Add(keyStr, lst);
                            frozenTmpScript.AllTypeDic.Add(keyStr, lst);
                        }
                        // Scripts at the top level of the XML hang directly under the root, next
                        // to the nodes.
                        re.AddScript(frozenTmpScript);

                    }

                }


                return re;
            }
            catch (EvleliaException ex)
            {

                throw ex;
            }
            catch (Exception ex)
            {


                // Unexpected failures are logged and re-raised as 200010041; EvleliaExceptions from
                // inner calls pass through unchanged.
                Lgr.Error(ex.ToString());
                EvleliaExceptionThrowHelper.Throw(EvleliaTroubleShootingErrorCode.INIT_SCRIPTS_TREE_FAILED);
                return null;
            }
        }

        /// <summary>
        /// 递归取脚本
        /// </summary>
        /// <param name="node"></param>
        /// <param name="fatherNode"></param>
        public void getForzenScriptInfo(XmlNode node, GatherScriptNodeBase fatherNode)
        {
            // Applies the same Node/Script handling as the top level of initScript, recursively.
            // Here every exception, including a EvleliaException from a deeper level, is logged and
            // re-raised as 200010041, so one malformed element ends the whole build.
            try
            {
                foreach (XmlNode child in node.ChildNodes)
                {
                    if (child.Name.Equals("Node"))
                    {

                        GatherScriptNodeFrozen gNode = new GatherScriptNodeFrozen(child.Attributes["name"].Value, fatherNode, CloudChartType.Manage, fatherNode.NodePath + "." + child.Attributes["name"].Value);

                        getForzenScriptInfo(child, gNode);


                        fatherNode.AddNode(gNode);

                    }
                    else if (child.Name.Equals("Script"))
                    {
                        //插入Script
                        GatherScriptFrozen frozenTmpScript = new GatherScriptFrozen(child.Attributes["name"].Value, fatherNode.NodePath + "." + child.Attributes["name"].Value, "");

                        foreach (XmlNode scriptNode in child.ChildNodes)
                        {

                            string keyStr = scriptNode.Attributes["name"].Value;
                            List<string> lst = new List<string>();
                            foreach (XmlNode vNode in scriptNode.ChildNodes)
                            {
                                lst.Add(vNode.Attributes["name"].Value);
                            }

                            frozenTmpScript.TypeDic.Add(keyStr, lst);
                            frozenTmpScript.AllTypeDic.Add(keyStr, lst);
                        }
                        fatherNode.AddScript(frozenTmpScript);

                    }

                }


            }
            catch (Exception ex)
            {
                Lgr.Error(ex.ToString());
                EvleliaExceptionThrowHelper.Throw(EvleliaTroubleShootingErrorCode.INIT_SCRIPTS_TREE_FAILED);
            }


        }

        /// <summary>
        /// 生成冻结类型脚本树。
        /// </summary>
        /// <param name="fatherDir">节点涉及路径</param>
        /// <param name="fatherNode">脚本树节点</param>
        /// <returns></returns>
        public void getForzenScriptInfo(DirectoryInfo fatherDir, GatherScriptNodeBase fatherNode)
        {
            // Disk-based variant that acts only on a folder holding subfolders and no files. A
            // subfolder that itself has subfolders and exactly two files becomes a frozen script,
            // and any other subfolder becomes a Normal node walked recursively. Example: a
            // subfolder with one subfolder and two files becomes a script, while one with three
            // files becomes a node that stays empty.
            DirectoryInfo[] sonDirInfo = fatherDir.GetDirectories();
            FileInfo[] sonFileInfo = fatherDir.GetFiles();
            if (sonDirInfo.Length != 0 && sonFileInfo.Length == 0)//说明下面没有脚本，有的当前目录下只存在文件夹，有的当前目录下只有文件
            {
                foreach (DirectoryInfo dir in sonDirInfo)
                {
                    DirectoryInfo[] allSonDirInfo = dir.GetDirectories();
                    FileInfo[] allSonFileInfo = dir.GetFiles();
                    if (allSonDirInfo.Length != 0 && allSonFileInfo.Length == 2)//脚本文件夹中有子文件夹,文件数量为2
                    {
                        GatherScriptFrozen frozenTmp = new GatherScriptFrozen(dir.Name, dir.FullName, "");
                        fatherNode.AddScript(frozenTmp);
                    }
                    else
                    {
                        GatherScriptNodeFrozen childNodeFrozen = new GatherScriptNodeFrozen(dir.Name, fatherNode, CloudChartType.Normal, dir.FullName);
                        getForzenScriptInfo(dir, childNodeFrozen);
                        // Attached after its own walk, so its children are already in place.
                        fatherNode.AddNode(childNodeFrozen);
                    }

                }
            }

        }

        /// <summary>
        /// 遍历当前的文件夹，获取当前文件夹下的子文件夹，获取当前文件夹下的所有txt文件
        /// 将当前的目录名称作为节点的名字
        /// </summary>
        /// <param name="currentDir"></param>
        /// <param name="fatherNode"></param>
        public void getCustomScriptsInfo(DirectoryInfo currentDir, GatherScriptNodeBase fatherNode)
        {
            // A leaf folder with files is a script candidate, and a folder without files becomes a
            // node. A folder with both files and subfolders is logged and skipped. Any exception
            // is logged and swallowed so the rest of the tree still builds.
            try
            {
                DirectoryInfo[] childrenSonDir = currentDir.GetDirectories();
                FileInfo[] sonFileInfo = currentDir.GetFiles();
                if (childrenSonDir.Length == 0 && sonFileInfo.Length > 0)
                {
                    try
                    {
                        bool isGatherScript = false;
                        foreach (FileInfo fileInfo in sonFileInfo)
                        {
                            // The name match is exact and case-sensitive, and the loop stops at
                            // the first gather.txt.
                            if (fileInfo.Name.Equals("gather.txt"))
                            {
                                isGatherScript = true;

                                // The analysis script is looked for in the same folder by swapping
                                // the file name in the full path.
                                if (File.Exists(fileInfo.FullName.Replace("gather.txt", "analysis.py")))
                                {
                                    // The group check runs before the script is added; if it
                                    // throws a EvleliaException, the catch below logs it and this
                                    // folder adds no script.
                                    _scriptManagerService.checkGatherScriptsGroup(currentDir.FullName);
                                    GatherScriptCustom scriptTmp = new GatherScriptCustom(currentDir.Name, currentDir.FullName, "已绑定分析脚本", fatherNode);
                                    // Marks that an analysis.py was found beside gather.txt; the
                                    // description text passed to the constructor states the same
                                    // for display.
                                    scriptTmp.IsBoundToAnalyzeScript = true;
                                    fatherNode.AddScript(scriptTmp);
                                }
                                else
                                {
                                    _scriptManagerService.checkGatherScriptsGroup_notAnalysis(currentDir.FullName);
                                    GatherScriptCustom scriptTmp = new GatherScriptCustom(currentDir.Name, currentDir.FullName, "暂时没绑定分析脚本", fatherNode);
                                    scriptTmp.IsBoundToAnalyzeScript = false;
                                    fatherNode.AddScript(scriptTmp);
                                }

                                break;//一个文件夹只有一个gatherScript脚本;

                            }

                        }
                        // A leaf folder without gather.txt is only logged, and nothing is added
                        // for it.
                        if (!isGatherScript)
                        {
                            Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaTroubleShootingErrorCode.CUSTOMER_SCRIPT_DIR_NOT_LEGAL));
                        }
                    }
                    catch (EvleliaException ex)
                    {
                        Lgr.Error(ex.Message);
                    }
                }
                else if (childrenSonDir.Length >= 0 && sonFileInfo.Length == 0)
                {
                    // The branch condition is always true once the folder has no files, so every
                    // such folder, empty ones included, becomes a node; the node is attached only
                    // after its subfolders are walked.
                    GatherScriptNodeCustom nodeTmp = new GatherScriptNodeCustom(currentDir.Name, fatherNode, currentDir.FullName);
                    foreach (DirectoryInfo childDir in childrenSonDir)
                    {
                        //递归调用，取得当前文件夹下的子文件夹的子文件夹（，当前还是会有的子文件夹）
                        getCustomScriptsInfo(childDir, nodeTmp);
                    }

                    fatherNode.AddNode(nodeTmp);
                }
                else
                {
                    // A folder holding both files and subfolders becomes neither a script nor a
                    // node.
                    Lgr.Error(LocalMessageManager.Instance.GetMessage(EvleliaTroubleShootingErrorCode.CUSTOMER_SCRIPT_DIR_NOT_LEGAL));
                }
            }
            catch (Exception ex)
            {


                Lgr.Error(ex.ToString());
            }
        }


        /// <summary>
        /// 获取脚本树节点得类型
        /// </summary>
        /// <returns></returns>
        private CloudChartType getNodeCategory(string nodeName)
        {
            // Exact, case-sensitive match on the top-level node name; any other name falls back to
            // Normal.
            string str = nodeName;
            switch (str)
            {
                case "公共协议":
                    return CloudChartType.PublicProtocols;

                case "交换技术":
                    return CloudChartType.Switch;

                case "路由技术":
                    return CloudChartType.Router;

                case "无线":
                    return CloudChartType.Wireless;

                case "安全产品":
                    return CloudChartType.Secure;

                case "iMC管理软件":
                    return CloudChartType.IMC;

                case "EPON_EoC":
                    return CloudChartType.EoC;


                case "路由器产品":
                    return CloudChartType.RouterProducts;

                case "交换机产品":
                    return CloudChartType.SwitchProducts;

                case "云计算产品":
                    return CloudChartType.CloudProducts;

                case "数据更新":
                    return CloudChartType.Logout;

                default:
                    return CloudChartType.Normal;
            }
        }
    }

}
