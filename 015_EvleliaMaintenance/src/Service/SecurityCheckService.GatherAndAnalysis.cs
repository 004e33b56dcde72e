/*
 * Runs device commands described in XML gather files and passes their output through functions of
 * an IronPython analysis script, producing one SecurityCheckResultItem per check.
 * ExecuteGatherAndPy drives the flow. Each CommandItem either runs a fixed command or asks a
 * Python function for a list of commands built from earlier outputs. A per-item Method may then
 * parse that output, stop the check early, or publish a list under an OutParam name for later
 * items. Every device call goes through ExecuteCommand, which caches output in the caller's
 * returnInfoDic so a command shared by several checks is sent once. Python results share one shape
 * (element 0 a status compared with a localized message, element 1 advice, element 2 a list), and
 * GetResultItem turns such a list into the result item.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Collections.Generic;
using Evlelia.Common.Model;
using LocalResource = Evlelia.Common.Model.LocalResource;
using Evlelia.Common.Utils.Communication;
using Evlelia.Maintenance.InitPythonRuntime;
using Evlelia.Maintenance.Model;
using Evlelia.Maintenance.Service.Interface;
using IronPython.Runtime;
using List = IronPython.Runtime.PythonList;
using log4net;

namespace Evlelia.Maintenance.Service
{
	public partial class SecurityCheckService : ISecurityCheckService
	{
		private static readonly ILog Lgr = LogManager.GetLogger(typeof(SecurityCheckService));
		private static readonly object _loginDevLock = new object();
		/// <summary>
		/// Reads a flat XML file into a map from each /Data child's key attribute to its value
		/// attribute. Any failure is logged and the entries read before it are returned, so callers
		/// get a possibly partial but non-null map. Failures include a missing /Data node, a child
		/// that is not an element, or a repeated key.
		/// </summary>
		private Dictionary<string, string> GetCommand(string xmlPath)
		{
			var returnDic = new Dictionary<string, string>();
			try
			{
				XmlDocument xmlDoc = new XmlDocument();//实例化XML对象 

				using (Stream stream = InitScripts.instance.GetFileStream(xmlPath))
				{
					xmlDoc.Load(stream);//导入XML配置文件
				}
				string elemid = string.Format("/Data");//根节点名Data必须写对 

				XmlNode node = xmlDoc.SelectSingleNode(elemid);//XML节点实例化 
				foreach (XmlNode nd in node.ChildNodes)//遍历根节点下的所有子节点 
				{
					XmlElement eles = (XmlElement)nd;

					var key = eles.GetAttribute("key");
					var value = eles.GetAttribute("value");
					// Add throws on a repeated key, which ends the loop through the catch below.
					returnDic.Add(key, value);
				}
			}
			catch (System.Exception ex)
			{
				Lgr.Error(ex);
			}
			return returnDic;
		}

		/// <summary>
		/// Returns the output of command, sending it to the device only when returnInfoDic has no
		/// entry for it yet; new output is stored under the command text so later calls sharing the
		/// dictionary reuse it. Any failure is logged and rethrown as a plain Exception naming the
		/// command, and ExecuteGatherAndPy turns that message into the advice text.
		/// </summary>
		private string ExecuteCommand(string command, NewDeviceCommunication dc, Dictionary<string, string> returnInfoDic)
		{
			var result = string.Empty;
			try
			{
				if (returnInfoDic.Keys.Contains(command))
				{
					return returnInfoDic[command];
				}
				// The output is cached even when it shows the command was rejected, so a retry
				// with the same dictionary returns the same text.
				result = dc.ExecCmd(command, 20);
				returnInfoDic.Add(command, result);
			}
			catch (Exception ec)
			{
				Lgr.Error(command + "命令获取回显失败！");
				throw new Exception(command + "命令获取回显失败！");
			}
			return result;
		}


		/// <summary>
		/// Runs one check. It loads AnalysisPath as the Python script and GatherPath as the command
		/// XML, handles each CommandItem in document order, then calls the script's analysis
		/// function. Any exception, such as an unknown InParam name or a duplicate fixed command,
		/// ends in CheckResult "-" with the exception message as advice.
		/// </summary>
		public SecurityCheckResultItem ExecuteGatherAndPy(string strTestName, string GatherPath, string AnalysisPath, NewDeviceCommunication dc, Dictionary<string, string> returnInfoDic)
		{
			SecurityCheckResultItem result = new SecurityCheckResultItem();
			result.CheckItem = strTestName;
			try
			{
				Lgr.Info("加载脚本");
				InitRuntime init = new InitRuntime();
				//加载Python脚本  
				init.loadPythonFileNoEncrypted(AnalysisPath);
				//获取Python实例  
				var PyInstance = init.GetDPython();
				XmlDocument xmlDoc = new XmlDocument();//实例化XML对象 

				using (Stream streamXml = InitScripts.instance.GetFileStream(GatherPath))
				{
					xmlDoc.Load(streamXml);//导入XML配置文件
				}
				XmlNodeList CommandItemlist = xmlDoc.SelectNodes("/Data/CommandItem");

				Lgr.Info("读取配置文件命令个数为：" + CommandItemlist.Count);
				#region   字典用于存储返回参数值
				// resultearch holds Python lists published under OutParam names and read back
				// through InParam, so an item must come after the items whose OutParam it names.
				// returnInfoearch holds the raw output of each fixed command, keyed by command
				// text.
				var resultearch = new Dictionary<string, List>();
				var returnInfoearch = new Dictionary<string, string>();
				#endregion

				#region 循环每个命令
				foreach (System.Xml.XmlNode node in CommandItemlist)
				{
                    List<string> list = new List<string>();
                    string res = string.Empty;

                    var xmlCmdParseMethod = node.SelectSingleNode("CmdParseMethod");
                    if (xmlCmdParseMethod == null)
                    {
                        Lgr.Info("不存在CmdParseMethod节点");
                        XmlElement element = (XmlElement)node;
                        var nameInit = element.GetAttribute("key");
                        var command = element.GetAttribute("value");
                        res = ExecuteCommand(command, dc, returnInfoDic);
                        // A line that is just "^" marks a rejected command; the check stops with
                        // "-" and an advice naming the command.
                        if (!CmdRecongnized(res))
                        {
                            result.CheckResult = @"-";
                            result.CheckAdvice = "使用" + "\"" + command + "\"" + " 命令获取设备配置信息失败";

                            return result;
                        }
                        // Add throws if two fixed items use the same command text, sending the
                        // check to the catch block below.
                        returnInfoearch.Add(command, res);
                        Lgr.Info("命令：" + command + "回显：" + res);
                    }
                    else
                    {
                        Lgr.Info("存在节点CmdParseMethod");
                        var name = ((XmlElement)xmlCmdParseMethod).GetAttribute("name");
                        var inParam = ((XmlElement)xmlCmdParseMethod).GetAttribute("InParam");

                        // InParam is a comma-separated list of OutParam names; e.g. "a,b" passes
                        // resultearch["a"] and resultearch["b"] as two arguments. Parts are not
                        // trimmed, so " b" is looked up with its space.
                        var arr = inParam.Split(',');
                        var paramLists = new List[arr.Length];
                        for (var i = 0; i < arr.Length; i++)
                        {
                            Lgr.Info("需要传入参数：" + arr[i]);
                            paramLists[i] = resultearch[arr[i]];
                        }

                        List pyResult = PyInstance.callPython(name, paramLists);
                        Lgr.Info("得到参数返回的命令列表");
                        // Any status other than the localized success message ends the check with
                        // the script's own status and advice.
                        if (pyResult[0].ToString() != LocalResource.LocalMessageManager.Instance.GetMessage("230070026"))
                        {
                            return GetResultItem(strTestName, pyResult);
                        }

                        Lgr.Info("遍历命令列表得到回显");
                        // Element 2 is the list of commands to send; their outputs are collected
                        // in order into list for the Method step.
                        foreach (var item in (List)pyResult[2])
                        {
                            string temp = ExecuteCommand(item.ToString(), dc, returnInfoDic);
                            if (!CmdRecongnized(temp))
                            {
                                result.CheckResult = @"-";
                                result.CheckAdvice = "使用" + "\"" + item.ToString() + "\"" + " 命令获取设备配置信息失败";
                                return result;
                            }
                            list.Add(temp);
                            Lgr.Info("命令：" + item + "回显：" + temp);
                        }
                    }

                    var xmlNode = node.SelectSingleNode("Method");
					if (xmlNode != null)
					{
						Lgr.Info("存在节点Method");
						var methodName = ((XmlElement)xmlNode).GetAttribute("name");
						// The Method function receives the single output res for a fixed command,
						// or the array of collected outputs for a CmdParseMethod item.
						List pyResult = new List();
                        if (xmlCmdParseMethod == null)
                        {
                            pyResult = PyInstance.callPython(methodName, res);
                            Lgr.Info("单个命令回显解析");
                            if (pyResult[0].ToString() != LocalResource.LocalMessageManager.Instance.GetMessage("230070026"))
                            {
                                return GetResultItem(strTestName, pyResult);
                            }
                            var outParamNode = node.SelectSingleNode("OutParam");
                            if (outParamNode != null)
                            {
                                Lgr.Info("存在节点OutParam");
                                var value = ((XmlElement)outParamNode).GetAttribute("name");
                                Lgr.Info("OutParam-name：" + value);
                                // Only fixed-command items can publish an OutParam; element 2 of
                                // the parse result becomes the list that later InParam names refer
                                // to.
                                resultearch.Add(value, (List)pyResult[2]);
                                Lgr.Info("回显" + res + "添加到参数回显字典");
                            }
                        }
                        else
                        {
                            pyResult = PyInstance.callPython(methodName, list.ToArray());
                            Lgr.Info("得到参数返回的命令列表解析");
                            if (pyResult[0].ToString() != LocalResource.LocalMessageManager.Instance.GetMessage("230070026"))
                            {
                                return GetResultItem(strTestName, pyResult);
                            }
                        }
					}

				}

				#endregion

				// Only outputs of fixed commands reach analysis, in the dictionary's enumeration
				// order; outputs gathered through CmdParseMethod feed only their own Method call.
				List li = PyInstance.callPython("analysis", returnInfoearch.Values.ToArray());
				Lgr.Info("调用analysis解析");
				return GetResultItem(strTestName, li);


			}
			catch (Exception ex)
			{
				Lgr.Error(ex.Message);
				result.CheckResult = "-";
				result.CheckAdvice = ex.Message;
				return result;
			}
		}


		/// <summary>
		/// Runs each entry's value through ExecuteCommand, sharing its cache, and returns the
		/// outputs in dictionary order; the first failure is logged and rethrown, so no partial
		/// list comes back.
		/// </summary>
		List<string> GetListInfo(Dictionary<string, string> dic, NewDeviceCommunication dc, Dictionary<string, string> returnInfoDic)
		{
			List<string> resultStringList = new List<string>();
			try
			{
				foreach (var item in dic)
				{
					string res = ExecuteCommand(item.Value, dc, returnInfoDic);

					resultStringList.Add(res);
				}
			}
			catch (Exception ex)
			{
				Lgr.Error(ex.Message);
				throw;
			}
			return resultStringList;
		}



		/// <summary>
		/// Element 0 always becomes CheckResult. Advice is empty when element 0 equals the
		/// localized success message; otherwise it is element 1, or empty when that is None. On
		/// that path a list with fewer than two elements raises an index error, which is logged and
		/// rethrown.
		/// </summary>
		SecurityCheckResultItem GetResultItem(string strTestName, List list)
		{
			SecurityCheckResultItem result = new SecurityCheckResultItem();
			result.CheckItem = strTestName;
			try
			{
				if (list[0].ToString() == LocalResource.LocalMessageManager.Instance.GetMessage("230070026"))
				{
					Lgr.Info(list[0].ToString());
					result.CheckResult = list[0].ToString();
					result.CheckAdvice = string.Empty;
				}
				else
				{
					Lgr.Info(list[0].ToString());
					result.CheckResult = list[0].ToString();
					result.CheckAdvice = list[1] == null ? string.Empty : list[1].ToString();
				}

			}
			catch (Exception ex)
			{
				Lgr.Error(ex);
				throw ex;
			}
			return result;

		}

		/// <summary>
		/// Encodes obj's text with the default code page, converts those bytes to UTF-8 and decodes
		/// them as UTF-8; a null obj throws at ToString.
		/// </summary>
		string DefalutToUTF8(object obj)
		{
			string str = "";


			byte[] defaultbyte = Encoding.Default.GetBytes(obj.ToString());

			byte[] utf8bytes = Encoding.Convert(Encoding.Default, Encoding.UTF8, defaultbyte);

			str = Encoding.UTF8.GetString(utf8bytes);

			return str;

		}

		/// <summary>
		/// 平台测试临时打桩
		/// </summary>
		/// <returns></returns>
		private string Test(string str)
		{
			// Returns fixed sample device output for each exact string tested below and an empty
			// string for anything else; matching is case- and space-sensitive.
			string res = "";
			if (str == "备用" || str == "主用")
			{
				res = @"<H3C>display boot-loader
                            Software images on the device:
                            Current software images:
                              flash:/simware-cmw710-boot-a1701.bin
                              flash:/simware-cmw710-system-a1701.bin
                            Main startup software images:
                                None
                            Backup startup software images:
                              flash:/simware-cmw710-boot-a1701.bin
                              flash:/simware-cmw710-system-a1701.bin";
			}

			if (str == "display current-configuration")
			{
				res = @"#
                            openflow instance 1
                             classification vlan 4092 mask 4093 loosen
                             controller 0 address ip 192.168.2.225
                            #
                            openflow instance 4094
                             classification vlan 4092 mask 4093 loosen
                             controller 0 address ip 192.168.3.225
                            #
                            ";
			}

			if (str == "display openflow summary")
			{
				res = @"<Sysname> display openflow summary
                            Fail-open mode: Se - Secure mode, Sa - Standalone mode
                            ID    Status    Datapath-ID         Channel    Table-num  Port-num  Reactivate
                            1     Active    0x0000000100001221  Connected  2          8         N
                            10    Inactive  -                   -          -          -         -
                            4094  Active    0x00000ffe00001221  Failed(Sa) 2          0         N
                            ";
			}
			if (str == "display openflow instance 1")
			{
				res = @"Inactive configuration:
  None
 Active configuration:
  Classification: VLAN, loosen mode, total VLANs(1)
   122
  In-band management VLAN, total VLANs(0)";
			}
			if (str == "display openflow instance 10")
			{
				res = @"Inactive configuration:
  None
 Active configuration:
  Classification: VLAN, loosen mode, total VLANs(1)
   122
  In-band management VLAN, total VLANs(0)";
			}
			if (str == "display openflow instance 4094")
			{
				res = @"Inactive configuration:
  None
 Active configuration:
  Classification: VLAN, loosen mode, total VLANs(1)
   23
  In-band management VLAN, total VLANs(0)";
			}
			return res;
		}
	}
}
