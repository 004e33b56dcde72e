/*
 * Validates a script-group folder and its files, throwing a EvleliaException with a message code at
 * the first problem found. The two public folder checks require no subfolders and an exact set of
 * file names, then send each file to its own checker. Every checker first calls GetFileEncodType,
 * which rejects files that do not start with the UTF-8 byte-order mark, then scans the text line
 * by line for marker order or required def lines. The preCondition.py check first parses the
 * sibling preCondition.txt through the injected service. Unexpected exceptions are logged and
 * replaced by a broader message code, while EvleliaExceptions pass through unchanged.
 */
using Evlelia.Common.Model;
using Evlelia.Common.Model.CustomException;
using Evlelia.TroubleShooting.Model.Enum;
using Evlelia.TroubleShooting.Service.Interface;
using log4net;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Evlelia.TroubleShooting.Service
{
    public class ScriptManagerService:IScriptManagerService
    {

        /// <summary>
        /// The logger is named after the interface type, so entries from this class appear under
        /// that logger name.
        /// </summary>
        private static readonly log4net.ILog Lgr = log4net.LogManager.GetLogger(typeof(IScriptManagerService));

        /// <summary>
        /// The field is static, so every instance uses the service passed to the most recently
        /// constructed one.
        /// </summary>
        private static IPreContionService _iprPreContionService;
        public ScriptManagerService(IPreContionService preContionService) {
            _iprPreContionService = preContionService;
        }

        #region 查看脚本组文件正确性
        /// <summary>
        /// 增加 采集脚本组文件和命名验证  文件命名方式的验证
        /// 检查的文件有： gather.txt   preCondition.txt   preCondition.py  checkCpuMemory.py  analysis.py
        /// 后加的测试的时候检查不检查analysis.py
        /// </summary>
        public void checkGatherScriptsGroup(string folderPath)
        {
            // Any EvleliaException thrown below passes through the first catch unchanged; every
            // other exception, such as a missing directory or an I/O error, is logged and reported
            // as 200020018 with the folder path.
            try
            {
                //检查是否有子文件夹
                DirectoryInfo folder = new DirectoryInfo(folderPath);
                DirectoryInfo[] childFolderArray = folder.GetDirectories();
                //检查文件的个数是不是5个
                FileInfo[] childFileArray = folder.GetFiles();
                // Subfolders are rejected before the file count is checked, so a folder with both
                // problems reports 200020001.
                if (childFolderArray.Length > 0)
                {
                    EvleliaExceptionThrowHelper.Throw(CustomMessageCodeDefine.LogicMessage200020001, folderPath);
                }
                // The folder must hold exactly five files; together with the name check below,
                // this means the folder holds those five names and nothing else.
                if (childFileArray.Length != 5)
                {
                    EvleliaExceptionThrowHelper.Throw(CustomMessageCodeDefine.LogicMessage200020002, folderPath);
                }

                // Each expected name is struck from this list when a file with that exact,
                // case-sensitive name is found; any name left over means a file is missing, so
                // "Gather.txt" does not count as gather.txt.
                List<string> checkFileName = new List<string>();
                checkFileName.Add("gather.txt");
                checkFileName.Add("preCondition.txt");
                checkFileName.Add("preCondition.py");
                checkFileName.Add("checkCpuMemory.py");
                checkFileName.Add("analysis.py");

                foreach (FileInfo childFile in childFileArray) {

                    string childFileName = childFile.Name;
                    foreach (string fileName in checkFileName) {
                        if (childFileName.Equals(fileName))
                        {
                            // Removing from the list being enumerated is allowed here only because
                            // the break leaves the inner loop at once, before the enumerator moves
                            // on.
                            checkFileName.Remove(fileName);
                            break;
                        }
                    }
                }

                // Example: five files where analysis.py is spelled "Analysis.py" leave
                // "analysis.py" in the list, so the count is 1 and 200020005 is thrown.
                if (checkFileName.Count != 0) {
                    EvleliaExceptionThrowHelper.Throw(CustomMessageCodeDefine.LogicMessage200020005, folderPath);
                }

                // Files are checked in the order GetFiles returns them, and the first failing file
                // ends the check.
                foreach (FileInfo childFile in childFileArray)
                {

                    string childFileName = childFile.Name;
                    if (childFileName.Equals("gather.txt"))
                    {
                        checkGatherTxt(childFile.FullName);
                    }
                    else if (childFileName.Equals("preCondition.txt"))
                    {
                        checkPreConditionTxt(childFile.FullName);
                    }
                    else if (childFileName.Equals("preCondition.py"))
                    {
                        // The sibling preCondition.txt is found by replacing the file name in the
                        // full path and is parsed by the injected service, whose first result
                        // element is expected to be a dictionary of int keys to string lists.
                        object[] obj = _iprPreContionService.ReadPreCondition(childFile.FullName.Replace("preCondition.py", "preCondition.txt"));
                        Dictionary<int, List<string>> tmpPreCondition = (Dictionary<int, List<string>>)obj[0];
                        
                        // Only when the first dictionary entry has at least one string must
                        // preCondition.py define isLegal; an empty dictionary makes First() throw,
                        // which falls to the general catch and becomes 200020018.
                        if (tmpPreCondition.First().Value.Count>0 && !checkPreConditionPy(childFile.FullName))
                        {
                            EvleliaExceptionThrowHelper.Throw(CustomMessageCodeDefine.LogicMessage200020015);
                        }
                    }
                    else if (childFileName.Equals("checkCpuMemory.py"))
                    {
                        if (!checkCpuMemoryPy(childFile.FullName))
                        {
                            EvleliaExceptionThrowHelper.Throw(CustomMessageCodeDefine.LogicMessage200020017);
                        }
                    }
                    else if (childFileName.Equals("analysis.py"))
                    {
                        checkAnalysisPy(childFile.FullName);
                    }
                }

            }
            catch (EvleliaException he)
            {
                throw he;
            }
            catch (Exception e)
            {
                // The full exception text goes to the log, while the caller only gets the generic
                // folder-check code with the path.
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw(CustomMessageCodeDefine.LogicMessage200020018, folderPath);
            }
        }

        /// <summary>
        /// 不检查analysis.py 的逻辑
        /// </summary>
        /// <param name="folderPath"></param>
        public void checkGatherScriptsGroup_notAnalysis(string folderPath)
        {
            // Same steps as checkGatherScriptsGroup, but analysis.py is neither expected nor
            // checked, so the folder must hold exactly the four other files.
            try
            {
                //检查是否有子文件夹
                DirectoryInfo folder = new DirectoryInfo(folderPath);
                DirectoryInfo[] childFolderArray = folder.GetDirectories();
                //检查文件的个数是不是4个
                FileInfo[] childFileArray = folder.GetFiles();
                if (childFolderArray.Length > 0)
                {
                    EvleliaExceptionThrowHelper.Throw(CustomMessageCodeDefine.LogicMessage200020001, folderPath);
                }
                // A folder that still contains analysis.py has five files and fails here with
                // 200020002.
                if (childFileArray.Length != 4)
                {
                    EvleliaExceptionThrowHelper.Throw(CustomMessageCodeDefine.LogicMessage200020002, folderPath);
                }

                List<string> checkFileName = new List<string>();
                checkFileName.Add("gather.txt");
                checkFileName.Add("preCondition.txt");
                checkFileName.Add("preCondition.py");
                checkFileName.Add("checkCpuMemory.py");

                foreach (FileInfo childFile in childFileArray)
                {

                    string childFileName = childFile.Name;
                    foreach (string fileName in checkFileName)
                    {
                        if (childFileName.Equals(fileName))
                        {
                            checkFileName.Remove(fileName);
                            break;
                        }
                    }
                }

                // Any of the four names not found exactly leaves an entry and raises 200020005.
                if (checkFileName.Count != 0)
                {
                    EvleliaExceptionThrowHelper.Throw(CustomMessageCodeDefine.LogicMessage200020005, folderPath);
                }

                foreach (FileInfo childFile in childFileArray)
                {

                    string childFileName = childFile.Name;
                    if (childFileName.Equals("gather.txt"))
                    {
                        checkGatherTxt(childFile.FullName);
                    }
                    else if (childFileName.Equals("preCondition.txt"))
                    {
                        checkPreConditionTxt(childFile.FullName);
                    }
                    else if (childFileName.Equals("preCondition.py"))
                    {
                        // The preCondition.txt contents decide whether preCondition.py must define
                        // isLegal, in the same way as the five-file check.
                        object[] obj = _iprPreContionService.ReadPreCondition(childFile.FullName.Replace("preCondition.py", "preCondition.txt"));
                        Dictionary<int, List<string>> tmpPreCondition = (Dictionary<int, List<string>>)obj[0];

                        if (tmpPreCondition.First().Value.Count > 0 && !checkPreConditionPy(childFile.FullName))
                        {
                            EvleliaExceptionThrowHelper.Throw(CustomMessageCodeDefine.LogicMessage200020015);
                        }
                    }
                    else if (childFileName.Equals("checkCpuMemory.py"))
                    {
                        if (!checkCpuMemoryPy(childFile.FullName))
                        {
                            EvleliaExceptionThrowHelper.Throw(CustomMessageCodeDefine.LogicMessage200020017);
                        }
                    }
                }

            }
            catch (EvleliaException he)
            {
                throw he;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw(CustomMessageCodeDefine.LogicMessage200020018, folderPath);
            }
        }

        /// <summary>
        /// 增加 采集脚本组文件和命名验证  采集脚本txt内容检查
        /// </summary>
        /// <param name="path">脚本路径</param>
        private void checkGatherTxt(string path)
        {
            // Checks that [exec_begin] and [exec_end] marker lines alternate, starting with a
            // begin and ending with an end; all other lines are ignored.
            FileStream stream = null;
            StreamReader sr = null;

            try
            {
                // Throws before the file is opened for reading if the first bytes are not the
                // UTF-8 byte-order mark.
                GetFileEncodType(path);
                stream = new FileStream(path, FileMode.Open, FileAccess.Read);
                // The reader decodes as UTF-8 and skips the byte-order mark, so the first line
                // compares cleanly against the markers.
                sr = new StreamReader(stream, Encoding.UTF8);
                sr.BaseStream.Seek(0, SeekOrigin.Begin);

                String tmpOrder = "";
                String str;
                
                // tmpOrder holds the last marker seen: empty at first, then alternating between
                // the begin and end marker.
                while ((str = sr.ReadLine()) != null)
                {
                    // Lines are trimmed, so indented markers or markers with trailing spaces still
                    // count, but text on the same line does not.
                    str = str.Trim();
                    if (str.Equals("[exec_begin]"))
                    {
                        // Example: begin, end, begin, end passes; begin, begin fails here with
                        // 200020006 because the first block is still open.
                        if (tmpOrder.Equals("") || tmpOrder.Equals("[exec_end]"))
                        {
                            tmpOrder = "[exec_begin]";
                        }
                        else
                        {
                            EvleliaExceptionThrowHelper.Throw(CustomMessageCodeDefine.LogicMessage200020006);
                        }
                    }
                    else if (str.Equals("[exec_end]"))
                    {
                        // An end marker before any begin, or two ends in a row, also raises
                        // 200020006.
                        if (!tmpOrder.Equals("[exec_begin]"))
                        {
                            EvleliaExceptionThrowHelper.Throw(CustomMessageCodeDefine.LogicMessage200020006);
                        }
                        else 
                        {
                            tmpOrder = "[exec_end]";
                        }                        
                    }
                }

                // A file with no markers, or whose last block has no end marker, raises 200020008.
                if (!tmpOrder.Equals("[exec_end]"))
                {
                    EvleliaExceptionThrowHelper.Throw(CustomMessageCodeDefine.LogicMessage200020008);
                }
            }
            catch (EvleliaException he)
            {
                throw he;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                // Read failures are logged and reported as 200020009, which covers only this file.
                EvleliaExceptionThrowHelper.Throw(CustomMessageCodeDefine.LogicMessage200020009);
            }
            finally
            {
                // The stream is closed first and the reader after it; closing the reader also
                // closes the stream it wraps, and closing a stream twice does no harm.
                if (stream != null)
                {
                    stream.Close();
                }
                if (sr != null)
                {
                    sr.Close();
                }
            }
        }

        /// <summary>
        /// 增加 采集脚本组文件和命名验证  前層條件情報txt内容检查
        /// </summary>
        /// <param name="path">脚本路径</param>
        private void checkPreConditionTxt(string path)
        {
            // Same alternating-marker check as checkGatherTxt, using [pre_begin] and [pre_end],
            // with its own codes: 010 for a second begin, 011 for an end without a begin, 012 for
            // an unfinished file and 013 for read errors.
            FileStream stream = null;
            StreamReader sr = null;

            try
            {
                GetFileEncodType(path);
                stream = new FileStream(path, FileMode.Open, FileAccess.Read);
                sr = new StreamReader(stream, Encoding.UTF8);
                sr.BaseStream.Seek(0, SeekOrigin.Begin);

                String tmpOrder = "";
                String str;

                while ((str = sr.ReadLine()) != null)
                {
                    str = str.Trim();
                    if (str.Equals("[pre_begin]"))
                    {
                        if (tmpOrder.Equals("") || tmpOrder.Equals("[pre_end]"))
                        {
                            tmpOrder = "[pre_begin]";
                        }
                        else
                        {
                            EvleliaExceptionThrowHelper.Throw(CustomMessageCodeDefine.LogicMessage200020010);
                        }
                    }
                    else if (str.Equals("[pre_end]"))
                    {
                        if (!tmpOrder.Equals("[pre_begin]"))
                        {
                            EvleliaExceptionThrowHelper.Throw(CustomMessageCodeDefine.LogicMessage200020011);
                        }
                        else
                        {
                            tmpOrder = "[pre_end]";
                        }
                    }
                }

                // Example: a file holding only "[pre_begin]" and a command line ends with tmpOrder
                // at the begin marker and raises 200020012.
                if (!tmpOrder.Equals("[pre_end]"))
                {
                    EvleliaExceptionThrowHelper.Throw(CustomMessageCodeDefine.LogicMessage200020012);
                }
            }
            catch (EvleliaException he)
            {
                throw he;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw(CustomMessageCodeDefine.LogicMessage200020013);
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
                if (sr != null)
                {
                    sr.Close();
                }
            }
        }

        /// <summary>
        /// 增加 采集脚本组文件和命名验证  前層條件情報py内容检查
        /// </summary>
        /// <param name="path">脚本路径</param>
        private bool checkPreConditionPy(string path)
        {
            // Returns true as soon as one line contains a def isLegal whose parameter list starts
            // with '*', and false if no line does.
            FileStream stream = null;
            StreamReader sr = null;

            try
            {
                GetFileEncodType(path);
                stream = new FileStream(path, FileMode.Open, FileAccess.Read);
                sr = new StreamReader(stream, Encoding.UTF8);
                sr.BaseStream.Seek(0, SeekOrigin.Begin);

                String str;

                while ((str = sr.ReadLine()) != null)
                {
                    str = str.Trim();
                    // The pattern needs "def", whitespace, "isLegal(" then '*' and at least one
                    // more character before "):"; "def isLegal(*args):" matches, while "def
                    // isLegal():" and "def isLegal(self):" do not.
                    Regex rx = new Regex(@"def\s+isLegal\(\*.+?\):");
                    Match m = rx.Match(str);
                    // The pattern is not anchored, so a match anywhere in the line counts,
                    // including a line that is commented out.
                    if (m.Success)
                    {
                        GroupCollection myGC = m.Groups;
                        // The pattern has no capture groups, so Groups holds only the whole match
                        // and the count is always 1 after a successful match.
                        if (myGC.Count == 1)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            catch (EvleliaException he)
            {
                throw he;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                // The return is needed only to satisfy the compiler, since Throw is an ordinary
                // call from the compiler's point of view.
                EvleliaExceptionThrowHelper.Throw(CustomMessageCodeDefine.LogicMessage200020014);
                return false;
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
                if (sr != null)
                {
                    sr.Close();
                }
            }
        }

        /// <summary>
        /// 增加 采集脚本组文件和命名验证  前機条件检测c
        /// </summary>
        /// <param name="path">脚本路径</param>
        private bool checkCpuMemoryPy(string path)
        {
            // Counts the distinct names among returnCpuRate, returnMemoryRate, analysisCpuEcho and
            // analysisMemoryEcho defined with a starred parameter list, and succeeds only when
            // all four are found.
            FileStream stream = null;
            StreamReader sr = null;

            try
            {
                GetFileEncodType(path);
                stream = new FileStream(path, FileMode.Open, FileAccess.Read);
                sr = new StreamReader(stream, Encoding.UTF8);
                sr.BaseStream.Seek(0, SeekOrigin.Begin);
                // count counts distinct names, so a repeated definition does not count again and
                // all four names must be present to reach 4.
                int count=0;
                HashSet<string> found = new HashSet<string>();
                
                String str;

                while ((str = sr.ReadLine()) != null)
                {
                    str = str.Trim();

                    // The patterns are tried in order and each line counts at most once, because
                    // each next pattern runs only when the one before it fails.
                    Regex rx = new Regex(@"def\s+returnCpuRate\(\*.+?\):");
                    Match m = rx.Match(str);
                    if (m.Success)
                    {
                        GroupCollection myGC = m.Groups;
                        if (myGC.Count == 1)
                        {
                            if (found.Add("returnCpuRate")) count++;
                        }
                    }
                    else {

                        rx = new Regex(@"def\s+returnMemoryRate\(\*.+?\):");
                        m = rx.Match(str);
                        if (m.Success)
                        {
                            GroupCollection myGC = m.Groups;
                            if (myGC.Count == 1)
                            {
                                if (found.Add("returnMemoryRate")) count++;
                            }
                        }
                        else
                        {
                            rx = new Regex(@"def\s+analysisCpuEcho\(\*.+?\):");
                            m = rx.Match(str);
                            if (m.Success)
                            {
                                GroupCollection myGC = m.Groups;
                                if (myGC.Count == 1)
                                {
                                    if (found.Add("analysisCpuEcho")) count++;
                                }
                            }
                            else
                            {
                                rx = new Regex(@"def\s+analysisMemoryEcho\(\*.+?\):");
                                m = rx.Match(str);
                                if (m.Success)
                                {
                                    GroupCollection myGC = m.Groups;
                                    if (myGC.Count == 1)
                                    {
                                        if (found.Add("analysisMemoryEcho")) count++;
                                    }
                                }
                            }
                        }
                    
                    }
                }

                if(count==4){
                    return true;
                }
                return false;
            }
            catch (EvleliaException he)
            {
                throw he;
            }
            catch (Exception)
            {
                // This catch neither logs nor names the exception; every non-Evlelia failure
                // becomes 200020016.
                EvleliaExceptionThrowHelper.Throw(CustomMessageCodeDefine.LogicMessage200020016);
                return false;
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
                if (sr != null)
                {
                    sr.Close();
                }
            }
        }

        /// <summary>
        /// 简易版 只检测是否有函数即可
        /// </summary>
        /// <param name="path"></param>
        private void checkAnalysisPy(string path)
        {
            // Reads the whole file and requires a def analysisGatherResult line with a starred
            // parameter list somewhere in it, throwing 200020029 if none is found.
            StreamReader sr = null;

            try
            {
                GetFileEncodType(path);
                sr = new StreamReader(path, Encoding.UTF8);
                String analysisContent = sr.ReadToEnd();
                // The pattern has no ^ or $ anchors, so Multiline does not change it; since '.'
                // does not cross a newline, the parameter list and "):" must be on the same line
                // as the def.
                Regex rx = new Regex(@"def\s+analysisGatherResult\(\*.+?\):", RegexOptions.Multiline);
                Match m = rx.Match(analysisContent);
                if (m.Success)
                {
                    return;
                }
                else
                {
                    EvleliaExceptionThrowHelper.Throw(CustomMessageCodeDefine.LogicMessage200020029);
                }
            }
            catch (EvleliaException he)
            {
                throw he;
            }
            catch (Exception e)
            {
                Lgr.Error(e.ToString());
                EvleliaExceptionThrowHelper.Throw(CustomMessageCodeDefine.LogicMessage200020030);
            }
            finally
            {
                if (sr != null)
                {
                    sr.Close();
                }
            }
        }

        public void checkAnalysisScript(string analysisPath)
        {
            try
            {
                // The path is split only on backslashes, so the last part must be exactly
                // "analysis.py"; a path written with forward slashes gives a last part that is the
                // whole string and is rejected with 200020027.
                String[] analysisPathList = analysisPath.Split('\\');
                String file = analysisPathList.Last();
                if (!file.Equals("analysis.py"))
                {
                    EvleliaExceptionThrowHelper.Throw(CustomMessageCodeDefine.LogicMessage200020027);
                }
                // Only EvleliaExceptions reach this catch, because checkAnalysisPy already turns
                // other failures into 200020030.
                checkAnalysisPy(analysisPath);
            }
            catch (EvleliaException he)
            {
                throw he;
            }
        }
        #endregion

        #region 检查脚本组名

        /// <summary>
        /// 检查脚本组名
        /// </summary>
        /// <param name="name">脚本组名</param>
        /// <returns>检查结果 true 或者 false</returns>
        public Boolean checkGroupName(string name)
        {
            // Length counts UTF-16 code units, so 48 is the limit; for example, a 49-character
            // name returns false. A null name throws, as nothing here catches it.
            if (name.Length > 48)
            {
                return false;
            }
            else if (name.Contains("~") || name.Contains("/") || name.Contains("\\") || name.Contains(",") || name.Contains("*") || name.Contains("?") || name.Contains("<") || name.Contains(">") || name.Contains("|") || name.Contains("{") || name.Contains("}") || name.Contains("\"") || name.Contains(":") || name.Contains("'") || name.Contains("=") || name.Contains("\u3000"))
            {
                // The list covers path and wildcard characters such as / \ * ? < > | : " together
                // with ~ , { } ' = and the ideographic full-width space U+3000; one such character
                // anywhere makes the name invalid.
                return false;
            }
            return true;
        }

        #endregion

        #region 文件编码检查
        /// <summary>
        /// 检查文件编码，如有bom，则提示错误信息
        /// </summary>
        /// <param name="filePath">文件路径</param>
        private void GetFileEncodType(String filePath)
        {
            // The bare file name, taken after the last backslash, is passed to the error message
            // so the caller can see which file failed.
            String[] filePathSplit = filePath.Split('\\');
            String fileName = filePathSplit.Last();
            FileStream fs = null;
            BinaryReader r = null;

            try
            {
                fs = new FileStream(filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                r = new BinaryReader(fs);
                // ReadBytes returns fewer bytes for a short file, so a file under two bytes makes
                // the indexing below throw and lands in the catch.
                byte[] ss = r.ReadBytes(2);
                // Only files whose first two bytes are 0xEF 0xBB return normally; every other
                // start, including a UTF-16 mark or no mark at all, throws 200020035 with the file
                // name.
                if (ss[0] >= 0xEF)
                {
                    if (ss[0] == 0xEF && ss[1] == 0xBB)
                    {
                        return; //UTF-8
                    }
                    else if (ss[0] == 0xFE && ss[1] == 0xFF)
                    {
                        object[] _objArgs = { fileName };
                        EvleliaExceptionThrowHelper.Throw(CustomMessageCodeDefine.LogicMessage200020035, _objArgs);//BigEndianUnicode
                    }
                    else if (ss[0] == 0xFF && ss[1] == 0xFE)
                    {
                        //Access UTF-32LE or Unicode
                        object[] _objArgs = { fileName };
                        EvleliaExceptionThrowHelper.Throw(CustomMessageCodeDefine.LogicMessage200020035, _objArgs);
                    }
                    else
                    {
                        object[] _objArgs = { fileName };
                        EvleliaExceptionThrowHelper.Throw(CustomMessageCodeDefine.LogicMessage200020035, _objArgs);//other
                    }
                }
                else
                {
                    object[] _objArgs = { fileName };
                    EvleliaExceptionThrowHelper.Throw(CustomMessageCodeDefine.LogicMessage200020035, _objArgs);//UTF-7 or ANSI
                }
            }
            catch (EvleliaException he)
            {
                throw he;
            }
            catch (Exception ex)
            {
                // Open or read failures are logged and reported as 200020036 with the file name.
                object[] _objArgs = { fileName };
                Lgr.Error(ex.ToString());
                EvleliaExceptionThrowHelper.Throw(CustomMessageCodeDefine.LogicMessage200020036, _objArgs);
            }
            finally
            {
                // The stream is closed before the BinaryReader that wraps it; closing the reader
                // afterwards does no harm on a stream that is already closed.
                if (fs != null)
                {
                    fs.Close();
                }
                if (r != null)
                {
                    r.Close();
                }
            }
        }
        #endregion
    }
}
