/*
 * Backs the console properties dialog. It loads saved terminal and font settings into bindable
 * list-and-index pairs, lets the user edit them, and on OK writes them back to the console
 * configuration file. It then copies them onto the open session's terminal and stores the log size
 * in a separate XML file. Construction fills the font size table first, then reads the saved
 * configuration, and writes the defaults to disk when that file is absent or cannot be read. Each
 * choice is an enum or fixed list, built lazily on first read, plus an integer index into it;
 * commands convert between saved values and indexes by searching those lists.
 */
using GalaSoft.MvvmLight;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using GalaSoft.MvvmLight.Command;
using System.Windows;
using Dart.Emulation;

using System.Xml.Linq;
using log4net;
using Evlelia.Console.Model;
using Evlelia.Console.Model.CustomException;
using System.IO;
using Evlelia.Console.Service.Interface;
using Evlelia.Console.Util;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Console.Service;
using Microsoft.Practices.ServiceLocation;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.ServicesExport;

namespace Evlelia.Console.ViewModel
{
    /// <summary>
    /// Every list-backed option keeps the same rule: the index property must stay within its list's
    /// Count, because getters and the OK command index the lists directly. An out-of-range index
    /// throws ArgumentOutOfRangeException wherever the list is read.
    /// </summary>
    public class ConsolePropertyViewModel : ViewModelBase
    {
        /// <summary>
        /// The session whose terminal receives the new settings on OK. It may be null, in which
        /// case OK only writes the configuration file and closes the dialog.
        /// </summary>
        private SessionItem Session;
        /// <summary>
        /// Does the configuration file serialization and window close or minimize. It is assigned
        /// as the constructor's first step, so every command and load step that uses it depends on
        /// the constructor having run.
        /// </summary>
        IConsoleBusinessService _consoleBusinessService;
        IShareDataService _shareDataService = new ShareDataService();
        /// <summary>
        /// Shows the info, success and error dialogs used by validation and the OK command.
        /// </summary>
        ConsoleMessageService MessageService = new ConsoleMessageService();
        /// <summary>
        /// log4net 实例
        /// </summary>
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(ConsolePropertyViewModel));

        /// <summary>
        /// 控制台日志配置文件,如果在初始化Vm表达式时，放在静态构造函数中，会引起异常，报找不到CvgGate.exe.config文件
        /// 这里放在AppDomian初始化后调用即可。
        /// </summary>
        internal static string LogConfigXmlPath = AppDomain.CurrentDomain.BaseDirectory + @"Conf\ConsoleLogConfig.xml";

        /// <summary>
        /// 默认日志大小
        /// </summary>
        private static string LOGSIZE_DEFAULT_VALUE = "1";


        /// <summary>
        /// Field initializers run before this body, so the service locator lookup has already
        /// happened. A failure there escapes the constructor instead of reaching the catch below.
        /// </summary>
        public ConsolePropertyViewModel(SessionItem session)
        {
            try
            {
                // Must come before InitialVTConfig, which deserializes and, on failure, rewrites
                // the configuration through this service.
                _consoleBusinessService = new ConsoleBusinessService();

                // The size table has to be filled before the saved configuration is read,
                // otherwise a saved font size can never be matched to a list entry.
                InitializeFontSize();
                InitialVTConfig();

                // Stored after loading because loading never touches the session; only the OK
                // command reads it.
                this.Session = session;

                // Makes sure the terminal log directory exists before any session writes to it.
                if (!Directory.Exists(ConsoleConsts.VTLogDir))
                {
                    Directory.CreateDirectory(ConsoleConsts.VTLogDir);
                }

                // Reads the saved log size; the field keeps the default when the read fails.
                _maxFileSize = GetXmlLogConfigNum(LogConfigXmlPath);

            }
            catch (Exception ex)
            {
                // Any error during construction is only logged, so the dialog can open with partly
                // loaded settings.
                Lgr.Error(ex.Message);
            }

        }

        #region 属性
        /// <summary>
        /// Maps each size label shown to the user to its point size. Several labels share a value;
        /// for example the numeric "36" and one of the named sizes both map to 36. A lookup by
        /// value therefore takes the first matching label in list order.
        /// </summary>
        private Dictionary<string, float> DicFontSize = new Dictionary<string, float>();

        /// <summary>
        /// 当前编辑的会话名称
        /// </summary>
        private string _title = "控制台属性";

        /// <summary>
        /// 当前编辑的会话名称
        /// </summary>
        public string Title
        {
            // The title bar text of the dialog; only code in this assembly can change it.
            get { return _title; }
            internal set
            {
                Set(() => this.Title, ref _title, value);
            }
        }

        /// <summary>
        /// 当前选中字体
        /// </summary>
        private string _selectedFontFamily;

        /// <summary>
        /// 当前选中字体
        /// </summary>
        public string SelectedFontFamily
        {
            // Always derived from the list and FontFamilyIndex once the list has entries, so a
            // value passed to the setter is shown only while the list is empty.
            get
            {
                if (FontFamilyList.Count > 0)
                {
                    return FontFamilyList[FontFamilyIndex];
                }
                else
                {
                    return _selectedFontFamily;
                }
            }
            set
            {
                // MVVM Light's Set compares against the stored backing field, not this getter's
                // computed result, and raises PropertyChanged only when they differ.
                Set("SelectedFontFamily", ref _selectedFontFamily, value);
            }
        }

        /// <summary>
        /// 当前选择的字体列表
        /// </summary>
        List<string> _fontFamilyList = new List<string>();
        /// <summary>
        /// 当前选择的字体列表
        /// </summary>
        public List<string> FontFamilyList
        {
            get
            {
                // Built once on first read and then cached. An empty result is rebuilt on the next
                // read because the check is on Count.
                if (_fontFamilyList.Count == 0)
                {
                    // The two defaults always occupy indexes 0 and 1, so a fresh view model with
                    // FontFamilyIndex 0 selects the first of them.
                    _fontFamilyList.Add("Lucida Console");//默认字体
                    _fontFamilyList.Add("Courier New");//默认字体

                    foreach (System.Windows.Media.FontFamily fm in System.Windows.Media.Fonts.SystemFontFamilies)
                    {
                        var familyNames = fm.FamilyNames;
                        // A family that has a zh-cn name is added under that localized name,
                        // whatever its English name is.
                        if (familyNames.ContainsKey(System.Windows.Markup.XmlLanguage.GetLanguage("zh-cn")))
                        {
                            string var = null;
                            if (familyNames.TryGetValue(System.Windows.Markup.XmlLanguage.GetLanguage("zh-cn"),
                                out var) && var != null)
                            {
                                _fontFamilyList.Add(var);
                            }
                        }
                        else
                        {
                            // Families without a zh-cn name are added only when their en-us name
                            // is one of the names listed in the switch; all others are skipped.
                            string var = null;
                            if (familyNames.TryGetValue(System.Windows.Markup.XmlLanguage.GetLanguage("en-us"),
                                out var) && var != null)
                            {
                                switch (var)
                                {
                                    case "Arial":
                                        _fontFamilyList.Add(var);
                                        break;
                                    case "Batang":
                                        _fontFamilyList.Add(var);
                                        break;
                                    case "BatangChe":
                                        _fontFamilyList.Add(var);
                                        break;
                                    case "Gungsuh":
                                        _fontFamilyList.Add(var);
                                        break;
                                    case "DaunPenh":
                                        _fontFamilyList.Add(var);
                                        break;
                                    case "DokChampa":
                                        _fontFamilyList.Add(var);
                                        break;
                                    case "Vani":
                                        _fontFamilyList.Add(var);
                                        break;
                                    case "Malgun Gothic":
                                        _fontFamilyList.Add(var);
                                        break;
                                    case "Consolas":
                                        _fontFamilyList.Add(var);
                                        break;
                                    case "Verdana":
                                        _fontFamilyList.Add(var);
                                        break;
                                    case "Webdings":
                                        _fontFamilyList.Add(var);
                                        break;
                                }
                            }
                        }
                    }
                }
                // The entries are display names, and the OK command matches them against installed
                // System.Drawing family names to build the font.
                return _fontFamilyList;
            }
            set
            {
                Set("FontFamilyList", ref _fontFamilyList, value);
            }
        }

        /// <summary>
        /// 当前选择的字体索引
        /// </summary>
        private int _fontFamilyIndex;
        /// <summary>
        /// 当前选择的字体索引
        /// </summary>
        public int FontFamilyIndex
        {
            get
            {
                return _fontFamilyIndex;
            }
            set
            {
                Set("FontFamilyIndex", ref _fontFamilyIndex, value);
            }
        }

        /// <summary>
        /// 当前选中字体的样式
        /// </summary>
        private string _selectedFontStyle = string.Empty;

        /// <summary>
        /// 当前选中字体的样式
        /// </summary>
        public string SelectedFontStyle
        {
            get
            {
                // Mirrors SelectedFontFamily: once the style list has entries, the value comes
                // from the list and FontStyleIndex.
                if (FontStyleList.Count > 0)
                {
                    return FontStyleList[FontStyleIndex].ToString();
                }
                else
                {
                    return _selectedFontStyle;
                }

            }
            set
            {
                Set("SelectedFontStyle", ref _selectedFontStyle, value);
            }
        }

        /// <summary>
        /// 当前选择的字体的样式列表
        /// </summary>
        List<System.Drawing.FontStyle> _fontStyleList = new List<System.Drawing.FontStyle>();
        /// <summary>
        /// 当前选择的字体的样式列表
        /// </summary>
        public List<System.Drawing.FontStyle> FontStyleList
        {
            get
            {
                if (_fontStyleList.Count == 0)
                {
                    // System.Drawing.FontStyle has five named values (Regular, Bold, Italic,
                    // Underline, Strikeout), so there are five single styles at indexes 0 to 4 and
                    // no combined styles. A saved combined style such as Bold plus Italic matches
                    // no entry.
                    foreach (System.Drawing.FontStyle fs in Enum.GetValues(typeof(System.Drawing.FontStyle)))
                    {
                        _fontStyleList.Add(fs);
                    }
                }
                return _fontStyleList;
            }
            set
            {
                Set("FontStyleList", ref _fontStyleList, value);
            }
        }

        /// <summary>
        /// 当前字体的样式索引
        /// </summary>
        private int _fontStyleIndex;
        /// <summary>
        /// 当前字体的样式索引
        /// </summary>
        public int FontStyleIndex
        {
            get
            {
                return _fontStyleIndex;
            }
            set
            {
                Set("FontStyleIndex", ref _fontStyleIndex, value);
            }
        }

        /// <summary>
        /// 当前选中字体的大小
        /// </summary>
        private string _selectedFontSize;

        /// <summary>
        /// 当前选中字体的大小
        /// </summary>
        public string SelectedFontSize
        {
            get
            {
                // Returns the label, not the point size; the OK command turns the label back into
                // a float through DicFontSize.
                if (FontSizeList.Count > 0)
                {
                    return FontSizeList[FontSizeIndex];
                }
                else
                {
                    return _selectedFontSize;
                }
            }
            set
            {
                Set("SelectedFontSize", ref _selectedFontSize, value);
            }
        }

        /// <summary>
        /// 当前字体大小列表
        /// </summary>
        List<string> _fontSizeList = new List<string>();
        /// <summary>
        /// 当前字体大小列表
        /// </summary>
        public List<string> FontSizeList
        {
            get
            {
                if (_fontSizeList.Count == 0)
                {
                    // Copies the dictionary's keys in its enumeration order, so FontSizeIndex
                    // points into that order and DicFontSize[FontSizeList[i]] always finds a key.
                    foreach (KeyValuePair<string, float> kv in DicFontSize)
                    {
                        _fontSizeList.Add(kv.Key);
                    }
                }
                return _fontSizeList;
            }
            set
            {
                Set("FontSizeList", ref _fontSizeList, value);
            }
        }

        /// <summary>
        /// 当前选择的字体大小索引
        /// </summary>
        private int _fontSizeindex;

        /// <summary>
        /// 当前选择的字体大小索引
        /// </summary>
        public int FontSizeIndex
        {
            get
            {
                return _fontSizeindex;
            }
            set
            {
                Set("FontSizeIndex", ref _fontSizeindex, value);
            }
        }

        /// <summary>
        /// 是否开启日志
        /// </summary>
        private bool _recordLog = true;

        /// <summary>
        /// 是否开启以会话为名的日志文件
        /// </summary>
        public bool RecordLog
        {
            get
            {
                return _recordLog;
            }
            set
            {
                // Unlike the Set-based properties, this raises PropertyChanged on every
                // assignment, even when the value is unchanged.
                _recordLog = value;
                this.RaisePropertyChanged("RecordLog");
            }
        }

        /// <summary>
        /// 日志大小
        /// </summary>
        private string _maxFileSize = LOGSIZE_DEFAULT_VALUE;

        /// <summary>
        /// 日志大小
        /// </summary>
        public string MaxLogFileSize
        {
            // The backing field starts at the default and is filled from the XML log
            // configuration by the constructor. The value is kept as the raw string from
            // the file or the text box and is written back unchanged on OK.
            get
            {
                return _maxFileSize;
            }
            set
            {
                // Raises PropertyChanged on every assignment; the OK command and the reset command
                // both assign it this way.
                _maxFileSize = value;
                this.RaisePropertyChanged("MaxLogFileSize");
            }
        }


        /// <summary>
        /// 连接时提示捕获文件
        /// </summary>
        private bool _connectPromptFileName = false;

        /// <summary>
        /// 连接时提示捕获文件
        /// </summary>
        public bool ConnectPromptFileName
        {
            get
            {
                return _connectPromptFileName;
            }
            set
            {
                // Raises PropertyChanged on every assignment, whether or not the value changed.
                _connectPromptFileName = value;
                this.RaisePropertyChanged("ConnectPromptFileName");
            }
        }

        /// <summary>
        /// 文字选择方式索引
        /// </summary>
        private int _characterSelectIndex = 0;

        /// <summary>
        /// 文字选择方式索引
        /// </summary>
        public int CharacterSelectIndex
        {
            get
            {
                return _characterSelectIndex;
            }
            set
            {
                _characterSelectIndex = value;
                this.RaisePropertyChanged("CharacterSelectIndex");
            }
        }

        /// <summary>
        /// 当前字符集选择
        /// </summary>
        List<NationalCharSet> _charSetList = new List<NationalCharSet>();

        /// <summary>
        /// 当前字符集选择
        /// </summary>
        public List<NationalCharSet> CharSetList
        {
            get
            {
                // Filled from NationalCharSet in enum value order. The load step maps a saved
                // character set to an index in this list.
                if (_charSetList.Count == 0)
                {
                    foreach (NationalCharSet item in Enum.GetValues(typeof(NationalCharSet)))
                    {
                        _charSetList.Add(item);
                    }
                }
                return _charSetList;
            }
            set
            {
                Set("CharSetList", ref _charSetList, value);
            }
        }

        /// <summary>
        /// 当前字符集选择索引
        /// </summary>
        private int _charSetIndex = 0;

        /// <summary>
        /// 当前字符集选择索引
        /// </summary>
        public int CharSetIndex
        {
            get
            {
                return _charSetIndex;
            }
            set
            {
                Set("CharSetIndex", ref _charSetIndex, value);
            }
        }

        /// <summary>
        /// 编码列表
        /// </summary>
        List<EncodingType> _encodingList = new List<EncodingType>();

        /// <summary>
        /// 编码列表
        /// </summary>
        public List<EncodingType> EncodingList
        {
            get
            {
                if (_encodingList.Count == 0)
                {
                    // Enum.GetValues returns values sorted by value, so for this enum the list
                    // index equals the numeric enum value: Ascii at 0 through Utf8 at 4.
                    foreach (EncodingType item in Enum.GetValues(typeof(EncodingType)))
                    {
                        _encodingList.Add(item);
                    }
                }
                return _encodingList;
            }
            set
            {
                Set("EncodingList", ref _encodingList, value);
            }
        }

        /// <summary>
        /// 编码索引
        /// </summary>
        private int _encodingIndex = 0;

        /// <summary>
        /// 编码索引
        /// </summary>
        public int EncodingIndex
        {
            get
            {
                return _encodingIndex;
            }
            set
            {
                Set("EncodingIndex", ref _encodingIndex, value);
            }
        }

        /// <summary>
        /// 答案
        /// </summary>
        private string _answer = string.Empty;

        /// <summary>
        /// 答案
        /// </summary>
        public string Answer
        {
            get
            {
                return _answer;
            }
            set
            {
                Set("Answer", ref _answer, value);
            }
        }

        /// <summary>
        /// 自动重复
        /// </summary>
        private bool _autoRepeat = true;
        /// <summary>
        /// 自动重复
        /// </summary>
        public bool AutoRepeat
        {
            get
            {
                return _autoRepeat;
            }
            set
            {
                Set("AutoRepeat", ref _autoRepeat, value);
            }
        }

        /// <summary>
        /// 自动换行
        /// </summary>
        private bool _autoWrap = true;
        /// <summary>
        /// 自动换行
        /// </summary>
        public bool AutoWrap
        {
            get
            {
                return _autoWrap;
            }
            set
            {
                Set("AutoWrap", ref _autoWrap, value);
            }
        }

        /// <summary>
        /// 声音警报
        /// </summary>
        private bool _bell = true;

        /// <summary>
        /// 声音警报
        /// </summary>
        public bool Bell
        {
            get
            {
                return _bell;
            }
            set
            {
                Set("Bell", ref _bell, value);
            }
        }

        /// <summary>
        /// 缓冲行
        /// </summary>
        private string _bufferRows = "72";

        /// <summary>
        /// 缓冲行
        /// </summary>
        public string BufferRows
        {
            get
            {
                // Kept as text for the input box. CheckVTPorpertyValid requires it to parse as 1
                // to 10000 before OK converts it to an int.
                return _bufferRows;
            }
            set
            {
                Set("BufferRows", ref _bufferRows, value);
            }
        }

        /// <summary>
        /// 列数
        /// </summary>
        private int _columns = 80;

        /// <summary>
        /// 列数
        /// </summary>
        public int Columns
        {
            get
            {
                return _columns;
            }
            set
            {
                Set("Columns", ref _columns, value);
            }
        }

        /// <summary>
        /// 行数
        /// </summary>
        private string _rows = "35";

        /// <summary>
        /// 行数
        /// </summary>
        public string Rows
        {
            get
            {
                // Text for the input box. Validation requires 10 to 10000, although the live
                // session's row count is not changed on OK.
                return _rows;
            }
            set
            {
                Set("Rows", ref _rows, value);
            }
        }

        /// <summary>
        /// 状态栏
        /// </summary>
        private string _statusLine = string.Empty;

        /// <summary>
        /// 状态栏
        /// </summary>
        public string StatusLine
        {
            get
            {
                return _statusLine;
            }
            set
            {
                Set("StatusLine", ref _statusLine, value);
            }
        }

        /// <summary>
        /// 终端宽度列表
        /// </summary>
        List<int> _columnsList = new List<int>();

        /// <summary>
        /// 终端宽度列表
        /// </summary>
        public List<int> ColumnsList
        {
            get
            {
                if (_columnsList.Count == 0)
                {
                    // Only these two widths can be chosen; ColumnsIndex 0 means 80 and 1 means
                    // 132.
                    _columnsList.Add(80);
                    _columnsList.Add(132);
                }
                return _columnsList;
            }
            set
            {
                Set("ColumnsList", ref _columnsList, value);
            }
        }

        /// <summary>
        /// 终端宽度索引
        /// </summary>
        private int _columnsIndex = 0;

        /// <summary>
        /// 终端宽度索引
        /// </summary>
        public int ColumnsIndex
        {
            get
            {
                return _columnsIndex;
            }
            set
            {
                Set("ColumnsIndex", ref _columnsIndex, value);
            }
        }

        /// <summary>
        /// 光标键类型
        /// </summary>
        List<CursorKeys> _cursorKeysList = new List<CursorKeys>();

        /// <summary>
        /// 光标键类型
        /// </summary>
        public List<CursorKeys> CursorKeysList
        {
            get
            {
                if (_cursorKeysList.Count == 0)
                {
                    foreach (CursorKeys item in Enum.GetValues(typeof(CursorKeys)))
                    {
                        _cursorKeysList.Add(item);
                    }
                }
                return _cursorKeysList;
            }
            set
            {
                Set("CursorKeysList", ref _cursorKeysList, value);
            }
        }

        /// <summary>
        /// 光标键索引
        /// </summary>
        private int _cursorKeysIndex = 0;

        /// <summary>
        /// 光标键索引
        /// </summary>
        public int CursorKeysIndex
        {
            get
            {
                return _cursorKeysIndex;
            }
            set
            {
                Set("CursorKeysIndex", ref _cursorKeysIndex, value);
            }
        }

        /// <summary>
        /// 光标样式列表
        /// </summary>
        List<CursorStyle> _cursorStyleList = new List<CursorStyle>();

        /// <summary>
        /// 光标样式列表
        /// </summary>
        public List<CursorStyle> CursorStyleList
        {
            get
            {
                if (_cursorStyleList.Count == 0)
                {
                    // BlinkingUnderline and Hidden are left out, so a saved configuration using
                    // either matches no entry and CursorStyleIndex keeps its previous value.
                    foreach (CursorStyle item in Enum.GetValues(typeof(CursorStyle)))
                    {
                        if (item != CursorStyle.BlinkingUnderline && item != CursorStyle.Hidden)
                        {
                            _cursorStyleList.Add(item);
                        }
                    }
                }
                return _cursorStyleList;
            }
            set
            {
                Set("CursorStyleList", ref _cursorStyleList, value);
            }
        }

        /// <summary>
        /// 光标样式索引
        /// </summary>
        private int _cursorStyleIndex = 0;

        /// <summary>
        /// 光标样式索引
        /// </summary>
        public int CursorStyleIndex
        {
            get
            {
                return _cursorStyleIndex;
            }
            set
            {
                Set("CursorStyleIndex", ref _cursorStyleIndex, value);
            }
        }

        /// <summary>
        /// 终端类型列表
        /// </summary>
        List<TerminalType> _terminalTypeList = new List<TerminalType>();
        /// <summary>
        /// 终端类型列表
        /// </summary>
        public List<TerminalType> TerminalTypeList
        {
            get
            {
                if (_terminalTypeList.Count == 0)
                {
                    foreach (TerminalType item in Enum.GetValues(typeof(TerminalType)))
                    {
                        // Enum order again. The saved terminal type is matched to an index by
                        // value in the load and reset steps.
                        _terminalTypeList.Add(item);
                    }
                }
                return _terminalTypeList;
            }
            set
            {
                Set("TerminalTypeList", ref _terminalTypeList, value);
            }
        }

        /// <summary>
        /// 终端类型索引
        /// </summary>
        private int _terminalTypeIndex = 0;

        /// <summary>
        /// 终端类型索引
        /// </summary>
        public int TerminalTypeIndex
        {
            get
            {
                return _terminalTypeIndex;
            }
            set
            {
                Set("TerminalTypeIndex", ref _terminalTypeIndex, value);
            }
        }

        /// <summary>
        /// 制表符
        /// </summary>
        private string _tabs = "8,16,24,32,40,48,56,64,72,80,88,96,104,112,120,128";

        /// <summary>
        /// 制表符
        /// </summary>
        public string Tabs
        {
            get
            {
                // A comma-separated list of tab stop columns, copied as a string into the terminal
                // settings. The default puts a stop every 8 columns from 8 to 128.
                return _tabs;
            }
            set
            {
                Set("Tabs", ref _tabs, value);
            }
        }

        /// <summary>
        /// 滚动类型列表
        /// </summary>
        List<Scroll> _scrollTypeList = new List<Scroll>();

        /// <summary>
        /// 滚动类型列表
        /// </summary>
        public List<Scroll> ScrollTypeList
        {
            get
            {
                if (_scrollTypeList.Count == 0)
                {
                    foreach (Scroll item in Enum.GetValues(typeof(Scroll)))
                    {
                        _scrollTypeList.Add(item);
                    }
                }
                return _scrollTypeList;
            }
            set
            {
                Set("ScrollTypeList", ref _scrollTypeList, value);
            }
        }

        /// <summary>
        /// 滚动类型索引
        /// </summary>
        private int _scrollTypeIndex = 0;

        /// <summary>
        /// 滚动类型索引
        /// </summary>
        public int ScrollTypeIndex
        {
            get
            {
                return _scrollTypeIndex;
            }
            set
            {
                Set("ScrollTypeIndex", ref _scrollTypeIndex, value);
            }
        }

        /// <summary>
        /// 键盘类型列表
        /// </summary>
        List<KeyPad> _keyPadList = new List<KeyPad>();
        /// <summary>
        /// 键盘类型列表
        /// </summary>
        public List<KeyPad> KeyPadList
        {
            get
            {
                if (_keyPadList.Count == 0)
                {
                    foreach (KeyPad item in Enum.GetValues(typeof(KeyPad)))
                    {
                        // Filled in enum value order. The field default KeyPadIndex of 1 therefore
                        // selects the second enum value whenever no saved value replaces it.
                        _keyPadList.Add(item);
                    }
                }
                return _keyPadList;
            }
            set
            {
                Set("KeyPadList", ref _keyPadList, value);
            }
        }

        /// <summary>
        /// 键盘类型索引
        /// </summary>
        private int _keyPadIndex = 1;

        /// <summary>
        /// 键盘类型索引
        /// </summary>
        public int KeyPadIndex
        {
            get
            {
                return _keyPadIndex;
            }
            set
            {
                Set("KeyPadIndex", ref _keyPadIndex, value);
            }
        }

        /// <summary>
        /// 属性窗体头部
        /// </summary>
        private ObservableCollection<string> _propertyTabItemHeaders = new ObservableCollection<string>()
        {"字体设置", "终端设置"};

        /// <summary>
        /// 属性窗体头部
        /// </summary>
        public ObservableCollection<string> PropertyTabItemHeaders
        {
            // The header texts of the dialog's two tabs, fonts and terminal.
            get { return _propertyTabItemHeaders; }
            internal set
            {
                Set(() => this.PropertyTabItemHeaders, ref _propertyTabItemHeaders, value);
            }
        }

        /// <summary>
        /// 当前ConsoleMainPageViewModel实例
        /// </summary>
        ConsoleMainPageViewModel consoleMainPageViewModel = ServiceLocator.Current.GetInstance<ConsoleMainPageViewModel>();


        #endregion


        #region 命令
        private RelayCommand _restoreDefaultFont;
        /// <summary>
        /// 恢复默认字体
        /// </summary>
        public RelayCommand RestoreDefaultFont
        {
            get
            {
                // Resets only the three font selections to the ConsoleConsts defaults by finding
                // each default's position in its list. Nothing is saved until OK.
                return _restoreDefaultFont ?? (new RelayCommand(() =>
                      {
                          try
                          {
                              Vt vt = new Vt();
                              //字体               
                              for (int index = 0; index < FontFamilyList.Count; index++)
                              {
                                  // If the default family name is not in the list, for example
                                  // because it is not installed, FontFamilyIndex is left
                                  // unchanged.
                                  if (FontFamilyList[index] == ConsoleConsts.VTDefaultFontFamily.Name)
                                  {
                                      FontFamilyIndex = index;
                                      break;
                                  }
                              }

                              //字体类型
                              for (int index = 0; index < FontStyleList.Count; index++)
                              {
                                  // The default style is matched by value. A combined style would
                                  // find no single-style entry and leave the index unchanged.
                                  if (FontStyleList[index] == ConsoleConsts.VTDefaultFontStyle)
                                  {
                                      FontStyleIndex = index;
                                      break;
                                  }
                              }

                              //文字大小
                              if (DicFontSize.ContainsValue(ConsoleConsts.VTDefaultFontSize))
                              {
                                  // Takes the first label in list order whose value equals the
                                  // default size. With a default of 12, whichever of "12" and the
                                  // named 12-point label comes first is selected.
                                  for (int index = 0; index < FontSizeList.Count; index++)
                                  {
                                      if (DicFontSize[FontSizeList[index]] == ConsoleConsts.VTDefaultFontSize)
                                      {
                                          FontSizeIndex = index;
                                          break;
                                      }
                                  }
                              }
                          }
                          catch (Exception ex)
                          {
                              Lgr.Error(ex.Message);
                          }
                      }));
            }
        }

        private RelayCommand _settingOKCommand;

        /// <summary>
        /// 属性设置OK
        /// </summary>
        public RelayCommand SettingOKCommand
        {
            get
            {
                // The save path runs in this order. It validates the row fields, builds the font,
                // reads the old file for the colors, writes the log size, builds and serializes a
                // new settings object, updates the live session, closes the dialog and reports
                // success. The serialized file is what InitialVTConfig reads the next time the
                // dialog opens.
                return _settingOKCommand ?? (_settingOKCommand = new RelayCommand(() =>
                    {
                        try
                        {
                            //判断输入是否合法
                            if (!CheckVTPorpertyValid())
                            {
                                // Validation has already shown its own message. Hiding the main
                                // page's table control and returning leaves the dialog open with
                                // nothing written.
                                consoleMainPageViewModel.TableControlVisibility = Visibility.Hidden;
                                return;
                            }

                            // Looks up the installed family whose Name or zh-cn name equals the
                            // selected list entry. The loop does not break, so if several match,
                            // the last one wins.
                            System.Drawing.FontFamily fm = null;
                            //字体               
                            using (System.Drawing.Text.InstalledFontCollection installedFonts = new System.Drawing.Text.InstalledFontCollection())
                            foreach (System.Drawing.FontFamily item in installedFonts.Families)
                            {
                                // If no installed name matches, fm stays null. The Font
                                // constructor then throws ArgumentNullException, which the general
                                // catch below turns into the save-failed message.
                                if (item.Name == FontFamilyList[FontFamilyIndex]
                                    || item.GetName(new System.Globalization.CultureInfo("zh-cn").LCID) == FontFamilyList[FontFamilyIndex])
                                {
                                    fm = item;
                                }
                            }

                            //文字大小
                            float fontSize = DicFontSize[FontSizeList[FontSizeIndex]];

                            // A fresh settings object is filled field by field from the current
                            // indexes. The font is built from fm, the point size that DicFontSize
                            // gives for the selected label, and the selected FontStyle; for
                            // example, the label "五号" gives 10.5.
                            Vt vt = new Vt();
                            //背景色和前景色暂时不做处理
                            Vt oldVt = new Vt();
                            try
                            {
                                // Only the back and fore colors are taken from the previous file,
                                // because this dialog does not edit them.
                                _consoleBusinessService.DeserializeSetting(oldVt, ConsoleConsts.ConsoleVTConfigPath);
                            }
                            catch
                            {
                                // A missing or unreadable file falls back to the default settings,
                                // so the colors come from ConsoleConsts.VTDefault.
                                oldVt = ConsoleConsts.VTDefault;
                            }

                            //写日志大小到cvg日志配置文件中
                            try
                            {
                                // The log size is written to the separate XML log configuration
                                // before the terminal settings are built.
                                SetXmlLogConfigNum(LogConfigXmlPath, MaxLogFileSize);
                            }
                            catch
                            {
                                Lgr.Error("控制台日志大小的设定值超出了取值范围！（1-50之间）");
                                MaxLogFileSize = GetXmlLogConfigNum(LogConfigXmlPath);
                                return;
                            }

                            //背景色
                            vt.BackColor = oldVt.BackColor;

                            //前景色
                            vt.ForeColor = oldVt.ForeColor;

                            //文字和字体样式
                            vt.Font = new System.Drawing.Font(fm, fontSize, FontStyleList[FontStyleIndex]);

                            //答案
                            vt.Answer = Answer;

                            //自动重复
                            vt.AutoRepeat = AutoRepeat;

                            //自动换行
                            vt.AutoWrap = AutoWrap;

                            //声音警报
                            vt.Bell = Bell;

                            //缓冲行
                            vt.BufferRows = Convert.ToInt32(BufferRows);

                            //终端宽度
                            vt.Columns = ColumnsList[ColumnsIndex];

                            //行数
                            vt.Rows = Convert.ToInt32(Rows);

                            //状态栏
                            vt.StatusLine = StatusLine;

                            //光标键
                            vt.CursorKeys = CursorKeysList[CursorKeysIndex];

                            //光标样式
                            vt.CursorStyle = CursorStyleList[CursorStyleIndex];

                            //终端类型
                            vt.TerminalType = TerminalTypeList[TerminalTypeIndex];

                            //制表符
                            vt.Tabs = Tabs;

                            //滚动条
                            vt.ScrollType = ScrollTypeList[ScrollTypeIndex];

                            //键盘样式
                            vt.KeyPad = KeyPadList[KeyPadIndex];

                            //字符集
                            vt.NationalCharSet = CharSetList[CharSetIndex];

                            //编码设置
                            switch (EncodingList[EncodingIndex])
                            {
                                //  设置类型
                                case EncodingType.Ascii:
                                    // Each enum entry maps to the matching static Encoding
                                    // instance. The load step reverses this mapping by comparing
                                    // EncodingName.
                                    vt.Encoding = Encoding.ASCII;
                                    break;
                                case EncodingType.Default:
                                    vt.Encoding = Encoding.Default;
                                    break;
                                case EncodingType.Unicode:
                                    vt.Encoding = Encoding.Unicode;
                                    break;
                                case EncodingType.Utf7:
                                    vt.Encoding = Encoding.UTF7;
                                    break;
                                case EncodingType.Utf8:
                                    vt.Encoding = Encoding.UTF8;
                                    break;
                                // Every defined EncodingType has a case, so this branch only runs
                                // for an undefined value. It leaves vt.Encoding as a new Vt has
                                // it.
                                default:
                                    break;
                            }

                            // Writes the complete new settings to the console configuration file,
                            // replacing the previous contents. A EvleliaException from here is
                            // caught below.
                            _consoleBusinessService.SerializeVt(vt, ConsoleConsts.ConsoleVTConfigPath);

                            //设置当前session属性
                            if (Session != null)
                            {
                                //选中输出文字宽度为80或132，并需要替换该值保持原有文字宽度
                                Session.VT.Columns = 80;

                                // Columns was just set to 80 on the live session, whatever width
                                // was chosen, while the file above stores the chosen width. The
                                // remaining assignments copy the new values one by one onto the
                                // existing terminal object.
                                Session.VT.BackColor = vt.BackColor;

                                Session.VT.ForeColor = vt.ForeColor;

                                Session.VT.Font = vt.Font;

                                Session.VT.Answer = vt.Answer;

                                Session.VT.AutoRepeat = vt.AutoRepeat;

                                Session.VT.AutoWrap = vt.AutoWrap;

                                Session.VT.Bell = vt.Bell;

                                Session.VT.BufferRows = vt.BufferRows;

                                Session.VT.StatusLine = vt.StatusLine;

                                Session.VT.CursorKeys = vt.CursorKeys;

                                Session.VT.CursorStyle = vt.CursorStyle;

                                Session.VT.TerminalType = vt.TerminalType;

                                Session.VT.Tabs = vt.Tabs;

                                Session.VT.ScrollType = vt.ScrollType;

                                Session.VT.KeyPad = vt.KeyPad;

                                Session.VT.NationalCharSet = vt.NationalCharSet;

                                Session.VT.Encoding = vt.Encoding;

                                // Derived from the session's current row count and the new buffer
                                // size. For example, 35 rows and 72 buffer rows give 35 + 72 - 1 =
                                // 106.
                                Session.VT.AutoScrollRowPosition = Session.VT.Rows + Session.VT.BufferRows - 1;

                                // Turning recording on starts a new log file for the session.
                                if (RecordLog && !Session.IsRecordLog)
                                {
                                    Session.StartRecordLogTimeStr = DateTime.Now.ToString("yyyyMMddHHmmss");
                                }
                                Session.IsRecordLog = RecordLog;
                            }

                            // The window is closed before the success message, so the message is
                            // shown after the dialog is gone.
                            _consoleBusinessService.CloseCurWindow(this);

                            //保存控制台配置成功
                            MessageService.ShowSuccess(LocalMessageManager.Instance.GetMessage("console_property_set_success"), null, "成功");
                        }
                        catch (EvleliaException ex)
                        {
                            // Business errors carry an error code that is logged as its localized
                            // text; the user sees the same generic failure message as for any
                            // other exception.
                            Lgr.Error(LocalMessageManager.Instance.GetMessage(ex.ErrorCode));
                            //保存控制台配置失败，请稍候再试
                            MessageService.ShowError(LocalMessageManager.Instance.GetMessage(EvleliaConsoleErrorCode.SET_FAILED), "通知", null);
                        }
                        catch (Exception ex)
                        {
                            // Any other failure, such as the null font family or a failed
                            // conversion, is logged by message only. The dialog stays open because
                            // CloseCurWindow has not run yet.
                            Lgr.Error(ex.Message);
                            //保存控制台配置失败，请稍候再试
                            MessageService.ShowError(LocalMessageManager.Instance.GetMessage(EvleliaConsoleErrorCode.SET_FAILED), "通知", null);
                        }
                    }));
            }
        }



        /// <summary>
        /// 判断终端属性设置是否合法
        /// </summary>
        /// <returns></returns>
        private bool CheckVTPorpertyValid()
        {
            //处理缓冲行
            if (string.IsNullOrEmpty(BufferRows))
            {
                //缓冲行不能为空！
                MessageService.ShowInfo(LocalMessageManager.Instance.GetMessage(EvleliaConsoleErrorCode.BUFFER_ROW_NOT_EMPTY), "通知", null);
                // An empty buffer row field stops the save after an information message; OK then
                // hides the main page table control and returns.
                return false;
            }
            // The TryParse result is ignored; text that does not parse leaves 0, which fails the
            // range check below. For example, "abc" gives 0 and is rejected, while "5000" passes.
            int outTemp;//用于判断输入的缓冲行是否为整数
            int.TryParse(BufferRows, out outTemp);
            // Accepts 1 to 10000 inclusive, so the later Convert.ToInt32 on this field cannot fail
            // on validated input.
            if (outTemp < 1 || outTemp > 10000)
            {
                //缓冲行应设定为1～10000
                MessageService.ShowInfo(LocalMessageManager.Instance.GetMessage(EvleliaConsoleErrorCode.BUFFER_ROW_RANGE), "通知", null);
                return false;
            }

            //处理行数
            if (string.IsNullOrEmpty(Rows))
            {
                //行数不能为空！
                MessageService.ShowInfo(LocalMessageManager.Instance.GetMessage(EvleliaConsoleErrorCode.ROW_NOT_EMPTY), "通知", null);
                return false;
            }
            // Same pattern as the buffer rows: text that does not parse becomes 0 and is rejected.
            int out2Temp;
            int.TryParse(Rows, out out2Temp);
            // Rows must be 10 to 10000 inclusive, so "9" is rejected and "10" is accepted.
            if (out2Temp < 10 || out2Temp > 10000)
            {
                //行数应设定为10～10000
                MessageService.ShowInfo(LocalMessageManager.Instance.GetMessage(EvleliaConsoleErrorCode.ROW_RANGE), "通知", null);

                return false;
            }
            // Returns true only when both fields are non-empty and within range; the other fields
            // are not checked here.
            return true;
        }

        private RelayCommand _settingCancelCommand;

        /// <summary>
        /// 属性设置cancel
        /// </summary>
        public RelayCommand CloseCommand
        {
            get
            {
                // Closes without saving. Edits made in the dialog stay only in this view model and
                // are not written to the file or the session.
                return _settingCancelCommand ?? (_settingCancelCommand = new RelayCommand(() =>
                     {
                         try
                         {
                             _consoleBusinessService.CloseCurWindow(this);
                         }
                         catch (Exception ex)
                         {
                             Lgr.Error(ex.Message);
                         }
                     }));
            }
        }

        private RelayCommand _minimizeCommand;

        /// <summary>
        /// 属性设置最小化
        /// </summary>
        public RelayCommand MinimizeCommand
        {
            get
            {
                // Only minimizes the dialog window; no setting is read or written.
                return _minimizeCommand ?? (_minimizeCommand = new RelayCommand(() =>
                                {
                                    try
                                    {
                                        _consoleBusinessService.MinimizeWindow(this);
                                    }
                                    catch (Exception ex)
                                    {
                                        Lgr.Error(ex.Message);
                                    }
                                }));
            }
        }

        private RelayCommand _recoveryToDefaultTerminateCommand;
        /// <summary>
        /// 恢复默认终端
        /// </summary>
        public RelayCommand RecoveryToDefaultTerminateCommand
        {
            get
            {
                // Resets the terminal fields and the log size in the view model to the
                // ConsoleConsts defaults. Font and encoding selections are left as they are, and
                // nothing is saved until OK.
                return _recoveryToDefaultTerminateCommand ?? (_recoveryToDefaultTerminateCommand = new RelayCommand(() =>
                      {
                          try
                          {
                              // Reads the shared default settings object and copies values out of
                              // it without assigning anything back to it.
                              Vt vt = ConsoleConsts.VTDefault;

                              Answer = vt.Answer;
                              AutoRepeat = vt.AutoRepeat;
                              AutoWrap = vt.AutoWrap;
                              Bell = vt.Bell;
                              // Numbers are converted back to text because the row fields are
                              // bound as strings and checked again by validation on OK.
                              BufferRows = vt.BufferRows.ToString();

                              Rows = vt.Rows.ToString();

                              StatusLine = vt.StatusLine;

                              //终端宽度默认为 80  当前,日志大小
                              for (int index = 0; index < ColumnsList.Count; index++)
                              {
                                  // These loops do not break, so the last matching entry wins. A
                                  // default value missing from a list, such as a width other than
                                  // 80 or 132, leaves that index unchanged.
                                  if (ColumnsList[index] == vt.Columns)
                                  {
                                      ColumnsIndex = index;
                                  }
                              }

                              //光标键索引
                              for (int index = 0; index < CursorKeysList.Count; index++)
                              {
                                  if (CursorKeysList[index] == vt.CursorKeys)
                                  {
                                      CursorKeysIndex = index;
                                  }
                              }

                              //CursorStyleList
                              for (int index = 0; index < CursorStyleList.Count; index++)
                              {
                                  // A default cursor style of BlinkingUnderline or Hidden would
                                  // not be in the filtered list and would leave the index
                                  // unchanged.
                                  if (CursorStyleList[index] == vt.CursorStyle)
                                  {
                                      CursorStyleIndex = index;
                                  }
                              }

                              //TerminalTypeList
                              for (int index = 0; index < TerminalTypeList.Count; index++)
                              {
                                  if (TerminalTypeList[index] == vt.TerminalType)
                                  {
                                      TerminalTypeIndex = index;
                                  }
                              }

                              Tabs = vt.Tabs;
                              //ScrollTypeList
                              for (int index = 0; index < ScrollTypeList.Count; index++)
                              {
                                  if (ScrollTypeList[index] == vt.ScrollType)
                                  {
                                      ScrollTypeIndex = index;
                                  }
                              }

                              //KeyPadList
                              for (int index = 0; index < KeyPadList.Count; index++)
                              {
                                  if (KeyPadList[index] == vt.KeyPad)
                                  {
                                      KeyPadIndex = index;
                                  }
                              }

                              //日志大小默认为 1MB
                              MaxLogFileSize = LOGSIZE_DEFAULT_VALUE;
                          }
                          catch (EvleliaException ex)
                          {
                              Lgr.Error(LocalMessageManager.Instance.GetMessage(ex.ErrorCode));
                          }
                          catch (Exception ex)
                          {
                              Lgr.Error(ex.Message);
                          }
                      }));
            }
        }

        private RelayCommand _fontFamilySelectionChanged;

        /// <summary>
        /// 选择字体
        /// </summary>
        public RelayCommand FontFamilySelectionChanged
        {
            get
            {
                // Runs when the combo box selection changes and copies the newly indexed entry
                // into the selected value so bindings are notified.
                return _fontFamilySelectionChanged ?? (new RelayCommand(() =>
                    {
                        SelectedFontFamily = FontFamilyList[FontFamilyIndex];
                    }));
            }
        }

        private RelayCommand _fontStyleSelectionChanged;
        /// <summary>
        /// 选择字体样式下拉菜单
        /// </summary>
        public RelayCommand FontStyleSelectionChanged
        {
            get
            {
                // Stores the style's enum name, such as "Bold", as the selected text.
                return _fontStyleSelectionChanged ?? (new RelayCommand(() =>
                    {
                        SelectedFontStyle = FontStyleList[FontStyleIndex].ToString();
                    }));
            }
        }

        private RelayCommand _fontSizeSelectionChanged;
        /// <summary>
        /// 选择字体大小
        /// </summary>
        public RelayCommand FontSizeSelectionChanged
        {
            get
            {
                // Stores the size label, not the point size; DicFontSize turns it into a float on
                // OK.
                return _fontSizeSelectionChanged ?? (new RelayCommand(() =>
                    {
                        SelectedFontSize = FontSizeList[FontSizeIndex];
                    }));
            }
        }

        #endregion



        /// <summary>
        /// 启动时，加载控制台属性文件
        /// </summary>
        private void InitialVTConfig()
        {
            // Called once from the constructor after the size table is filled. It maps each saved
            // value back to an index in the matching list.
            try
            {
                // With no file, defaults are written to disk, but the view model keeps its field
                // initializers rather than the values just written.
                if (!File.Exists(ConsoleConsts.ConsoleVTConfigPath))
                {
                    // Writes ConsoleConsts.VTDefault to the configuration path so that later loads
                    // and the OK command find a file.
                    InitiallizeDefaultVT();
                }
                else
                {
                    Vt vt = new Vt();
                    try
                    {
                        // Any exception from here to the end of the mapping overwrites the file
                        // with the defaults. Properties assigned before the failure keep their
                        // loaded values.
                        _consoleBusinessService.DeserializeSetting(vt, ConsoleConsts.ConsoleVTConfigPath);

                        //加载字体
                        for (int i = 0; i < FontFamilyList.Count; i++)
                        {
                            // Matches the saved family name or its zh-cn name against the display
                            // names; with no match the index stays at 0.
                            if (FontFamilyList[i] == vt.Font.FontFamily.Name
                                || FontFamilyList[i] == vt.Font.FontFamily.GetName(new System.Globalization.CultureInfo("zh-cn").LCID))
                            {
                                FontFamilyIndex = i;
                                break;
                            }
                        }

                        //加载字体类型
                        for (int i = 0; i < FontStyleList.Count; i++)
                        {
                            // Only a single style can match; a combined saved style leaves
                            // FontStyleIndex at its current value.
                            if (FontStyleList[i] == vt.Font.Style)
                            {
                                FontStyleIndex = i;
                                break;
                            }
                        }

                        //加载字体大小
                        if (DicFontSize.ContainsValue(vt.Font.Size))
                        {
                            // The first label in list order whose value equals the saved size is
                            // chosen. For example, a saved 14 selects whichever of "14" and the
                            // named 14-point label comes first, while a saved 13 matches nothing
                            // and keeps the index.
                            for (int i = 0; i < FontSizeList.Count; i++)
                            {
                                if (DicFontSize[FontSizeList[i]] == vt.Font.Size)
                                {
                                    FontSizeIndex = i;
                                    break;
                                }
                            }
                        }

                        //答案
                        Answer = vt.Answer;

                        //自动重复
                        AutoRepeat = vt.AutoRepeat;

                        //自动换行
                        AutoWrap = vt.AutoWrap;

                        //声音警报
                        Bell = vt.Bell;

                        //缓冲行
                        BufferRows = vt.BufferRows.ToString();

                        //行数
                        Rows = vt.Rows.ToString();

                        //状态栏
                        StatusLine = vt.StatusLine;

                        //终端宽度列表
                        for (int i = 0; i < ColumnsList.Count; i++)
                        {
                            // A saved width other than 80 or 132 leaves ColumnsIndex at 0, which
                            // is 80.
                            if (ColumnsList[i] == vt.Columns)
                            {
                                ColumnsIndex = i;
                            }
                        }

                        //字符集
                        for (int i = 0; i < CharSetList.Count; i++)
                        {
                            // No break, so the last match wins; enum values are distinct, so at
                            // most one entry matches.
                            if (CharSetList[i] == vt.NationalCharSet)
                            {
                                CharSetIndex = i;
                            }
                        }

                        //编码索引
                        if (vt.Encoding.EncodingName == Encoding.ASCII.EncodingName)
                        {
                            // Encodings are recognized by display name, tried in the order ASCII,
                            // Default, Unicode, UTF-7, UTF-8. If none matches, EncodingIndex keeps
                            // its initial 0, which is Ascii.
                            for (int i = 0; i < EncodingList.Count; i++)
                            {
                                if (EncodingList[i] == ConsolePropertyViewModel.EncodingType.Ascii)
                                {
                                    EncodingIndex = i;
                                    break;
                                }
                            }
                        }
                        else if (vt.Encoding.EncodingName == Encoding.Default.EncodingName)
                        {
                            for (int i = 0; i < EncodingList.Count; i++)
                            {
                                if (EncodingList[i] == ConsolePropertyViewModel.EncodingType.Default)
                                {
                                    EncodingIndex = i;
                                    break;
                                }
                            }
                        }
                        else if (vt.Encoding.EncodingName == Encoding.Unicode.EncodingName)
                        {
                            for (int i = 0; i < EncodingList.Count; i++)
                            {
                                if (EncodingList[i] == ConsolePropertyViewModel.EncodingType.Unicode)
                                {
                                    EncodingIndex = i;
                                    break;
                                }
                            }
                        }
                        else if (vt.Encoding.EncodingName == Encoding.UTF7.EncodingName)
                        {
                            for (int i = 0; i < EncodingList.Count; i++)
                            {
                                if (EncodingList[i] == ConsolePropertyViewModel.EncodingType.Utf7)
                                {
                                    EncodingIndex = i;
                                    break;
                                }
                            }
                        }
                        else if (vt.Encoding.EncodingName == Encoding.UTF8.EncodingName)
                        {
                            for (int i = 0; i < EncodingList.Count; i++)
                            {
                                if (EncodingList[i] == ConsolePropertyViewModel.EncodingType.Utf8)
                                {
                                    EncodingIndex = i;
                                    break;
                                }
                            }
                        }

                        //光标键索引
                        for (int i = 0; i < CursorKeysList.Count; i++)
                        {
                            if (CursorKeysList[i] == vt.CursorKeys)
                            {
                                CursorKeysIndex = i;
                            }
                        }

                        //光标样式
                        for (int i = 0; i < CursorStyleList.Count; i++)
                        {
                            // A saved style removed from the filtered list finds no match and
                            // leaves CursorStyleIndex unchanged.
                            if (CursorStyleList[i] == vt.CursorStyle)
                            {
                                CursorStyleIndex = i;
                            }
                        }

                        //终端类型
                        for (int i = 0; i < TerminalTypeList.Count; i++)
                        {
                            if (TerminalTypeList[i] == vt.TerminalType)
                            {
                                TerminalTypeIndex = i;
                            }
                        }

                        //制表符
                        Tabs = vt.Tabs;

                        //滚动条索引
                        for (int i = 0; i < ScrollTypeList.Count; i++)
                        {
                            if (ScrollTypeList[i] == vt.ScrollType)
                            {
                                ScrollTypeIndex = i;
                            }
                        }

                        //键盘类型索引
                        for (int i = 0; i < KeyPadList.Count; i++)
                        {
                            if (KeyPadList[i] == vt.KeyPad)
                            {
                                KeyPadIndex = i;
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        // Logs after rewriting the defaults. An error in the rewrite itself is
                        // logged inside InitiallizeDefaultVT and not rethrown.
                        InitiallizeDefaultVT();
                        Lgr.Error(ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
            }
        }

        /// <summary>
        /// Public, so other code can reset the file. It writes ConsoleConsts.VTDefault to the
        /// configuration path and logs, rather than rethrows, any failure.
        /// </summary>
        public void InitiallizeDefaultVT()
        {
            try
            {
                // Overwrites any existing configuration file with the default settings.
                _consoleBusinessService.SerializeVt(ConsoleConsts.VTDefault, ConsoleConsts.ConsoleVTConfigPath);
            }
            catch (Evlelia.Common.Model.CustomException.EvleliaException hex)
            {
                // Business errors are logged as the localized text of their error code.
                Lgr.Error(LocalMessageManager.Instance.GetMessage(hex.ErrorCode));
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
            }
        }



        /// <summary>
        /// 初始化文字大小
        /// </summary>
        void InitializeFontSize()
        {
            // Fills the table once per instance. Dictionary.Add throws ArgumentException on a
            // repeated key, so a second call on the same instance would fail at the first entry.
            this.DicFontSize.Add("8", Convert.ToSingle(8));
            this.DicFontSize.Add("9", Convert.ToSingle(9));
            this.DicFontSize.Add("10", Convert.ToSingle(10));
            this.DicFontSize.Add("11", Convert.ToSingle(11));
            this.DicFontSize.Add("12", Convert.ToSingle(12));
            this.DicFontSize.Add("14", Convert.ToSingle(14));
            this.DicFontSize.Add("16", Convert.ToSingle(16));
            this.DicFontSize.Add("18", Convert.ToSingle(18));
            this.DicFontSize.Add("20", Convert.ToSingle(20));
            this.DicFontSize.Add("22", Convert.ToSingle(22));
            this.DicFontSize.Add("24", Convert.ToSingle(24));
            this.DicFontSize.Add("26", Convert.ToSingle(26));
            this.DicFontSize.Add("28", Convert.ToSingle(28));
            this.DicFontSize.Add("36", Convert.ToSingle(36));
            this.DicFontSize.Add("48", Convert.ToSingle(48));
            this.DicFontSize.Add("72", Convert.ToSingle(72));

            // Named sizes follow the numeric ones and include fractional values such as 10.5 and
            // 7.5 that have no numeric label; values like 36 and 12 repeat numeric entries under
            // another label.
            this.DicFontSize.Add("初号", Convert.ToSingle(42));
            this.DicFontSize.Add("小初", Convert.ToSingle(36));
            this.DicFontSize.Add("一号", Convert.ToSingle(26));
            this.DicFontSize.Add("小一", Convert.ToSingle(24));
            this.DicFontSize.Add("二号", Convert.ToSingle(22));
            this.DicFontSize.Add("小二", Convert.ToSingle(18));
            this.DicFontSize.Add("三号", Convert.ToSingle(16));
            this.DicFontSize.Add("小三", Convert.ToSingle(15));
            this.DicFontSize.Add("四号", Convert.ToSingle(14));
            this.DicFontSize.Add("小四", Convert.ToSingle(12));
            this.DicFontSize.Add("五号", Convert.ToSingle(10.5));
            this.DicFontSize.Add("小五", Convert.ToSingle(9));
            this.DicFontSize.Add("六号", Convert.ToSingle(7.5));
            this.DicFontSize.Add("小六", Convert.ToSingle(6.5));
            this.DicFontSize.Add("七号", Convert.ToSingle(5.5));
            this.DicFontSize.Add("八号", Convert.ToSingle(5));
        }

        /// <summary>
        /// 得到配置文件的值
        /// </summary>
        /// <param name="XmlPath">配置文件路径</param>
        /// <returns></returns>
        public static string GetXmlLogConfigNum(string XmlPath)
        {
            try
            {
                // Loads the file on every call. A missing file or malformed XML throws, and the
                // exception is logged and rethrown.
                XDocument xDoc = XDocument.Load(XmlPath);
                XElement xElement = xDoc.Element("LogConfig");
                // Expects a LogConfig root with exactly one MaxFileSize element whose id is "01".
                // For example, <LogConfig><MaxFileSize id="01" value="1"/></LogConfig> returns
                // "1". Single throws if there is no such element or more than one, and a
                // MaxFileSize element without an id attribute causes a null reference.
                return xElement.Elements("MaxFileSize")
                    .Where(e => e.Attribute("id").Value == "01").Single().Attribute("value").Value;
            }
            catch (Exception ex)
            {
                // Rethrown so callers see the failure. The constructor's read of the log size
                // therefore falls to its catch when this read fails.
                Lgr.Error(ex.Message);
                throw ex;
            }

        }

        /// <summary>
        /// 更改配置文件的值
        /// </summary>
        /// <param name="XmlPath">配置文件路径</param>
        /// <param name="setValue">更改值</param>
        public void SetXmlLogConfigNum(string XmlPath, string setValue)
        {
            try
            {
                // Reads the whole document, changes the value in memory and saves it over the same
                // path.
                XDocument xDoc = XDocument.Load(XmlPath);
                XElement xElement = xDoc.Element("LogConfig");
                foreach (XElement emp in xElement.Elements("MaxFileSize"))
                {
                    // Every MaxFileSize element with id "01" is updated, so duplicates all receive
                    // the same value. The string is written exactly as given.
                    if (emp.Attribute("id").Value == "01") emp.Attribute("value").Value = setValue;
                }
                // Save rewrites the entire file, so the file is unchanged unless the load and the
                // update both succeed.
                xDoc.Save(XmlPath);
            }
            catch (Exception ex)
            {
                // Errors are logged and rethrown, so the caller can handle a failed write.
                Lgr.Error(ex.Message);
                throw;
            }
        }

        /// <summary>
        /// 编码类型
        /// </summary>
        public enum EncodingType
        {
            /// <summary>
            /// The order must stay in line with the OK command's switch and the load step's name
            /// comparisons. The list index equals these numeric values because EncodingList is
            /// built in enum value order.
            /// </summary>
            Ascii = 0,
            Default = 1,
            Unicode = 2,
            Utf7 = 3,
            Utf8 = 4,
        }
    }
}
