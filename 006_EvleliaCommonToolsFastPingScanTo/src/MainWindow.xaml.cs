/*
 * Pings a range of addresses that share their first three octets, using several worker threads,
 * and shows each result both as a coloured cell and as a table row. The user enters three octets,
 * a first and last value for the fourth octet, a timeout and a thread count. beginPing_Click
 * checks these values, copies them into fields and starts pingLoop on a background thread.
 * pingLoop starts one pingAction thread per address and uses curActionProgressNum to limit how
 * many run at once. Each worker recolours its cell in the 256-cell grid and adds a PingResultInfo
 * to the lists on the UI thread. Stop sets StopThread, and stopPing waits for running workers to
 * finish before it restores the buttons.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Layout;
using log4net.Repository.Hierarchy;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.Utils;
using Evlelia.CommonTools.FastPingScanTool.Model;
using Evlelia.CommonTools.FastPingScanTool.Util;
using Evlelia.CommonTools.FastPingScanTool.Util.CSVHelper;
using System.Net.NetworkInformation;
using System.Collections.ObjectModel;
using Microsoft.Win32;
using System.Windows.Input;
using System.Windows.Threading;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition;
using System.Linq;
using Evlelia.Common.Model.Extensions;
using Evlelia.CommonTools.Service.Interface;
using Evlelia.Common.Model;


namespace Evlelia.CommonTools.FastPingScanTool
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    /// 

    public partial class MainWindow : Window
    {
        /// <summary>
        /// One logger for the whole window; every caught exception in this class is written here
        /// instead of being shown to the user.
        /// </summary>
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(MainWindow));

        private bool _overNum;
        /// <summary>
        /// Set when HandleIpText removes a '.', so that the TextChanged event raised by that change
        /// is skipped once; the PreviewKeyDown handlers clear it before each key press.
        /// </summary>
        private bool _isRemovingDot;
        /// <summary>
        /// Stop request shared across threads: pingLoop and pingAction read it, StopPing_Click sets
        /// it, and stopPing clears it once all running workers have finished.
        /// </summary>
        private bool StopThread;

        /// <summary>
        /// Maps "textBlock0" to "textBlock255" to the grid cells; IninTextBlock fills it and
        /// pingAction uses it to find the cell for a last octet.
        /// </summary>
        Dictionary<string, TextBlock> textBlockDic = new Dictionary<string, TextBlock>();
        /// <summary>
        /// Holds the pingLoop thread and every worker thread it starts.
        /// </summary>
        List<Thread> threadList = new List<Thread>();

        DateTime beginTime;
        DateTime endTime;

        /// <summary>
        /// Largest allowed number of concurrent worker threads, read from the ProgressNum box when
        /// a scan starts.
        /// </summary>
        int progressNum;
        /// <summary>
        /// Ping timeout in milliseconds, passed unchanged to Ping.Send.
        /// </summary>
        int timeOut;
        /// <summary>
        /// The first three octets with a trailing dot, for example "192.168.1.", so that adding the
        /// last octet gives a full address.
        /// </summary>
        string preThreeIp;
        /// <summary>
        /// Number of pingAction workers still running; pingLoop raises it and each worker lowers it
        /// with Interlocked, and both pingLoop and stopPing wait for it to reach zero.
        /// </summary>
        int curActionProgressNum;
        /// <summary>
        /// Next last octet to hand to a worker; it starts at the value in IpFourthBegin and
        /// pingLoop advances it.
        /// </summary>
        int curTextBlackNum;
        /// <summary>
        /// Last octet of the range, inclusive.
        /// </summary>
        int actionLastIpNum;
        int actionPingNum;
        string localIpAddress;

        /// <summary>
        /// Background colour of a cell that has not been pinged; ChangeColor replaces it according
        /// to the skin, and each new scan resets every cell to it.
        /// </summary>
        SolidColorBrush originalColor = Brushes.Gray;
        /// <summary>
        /// Every result, online or timed out, in the order the workers finish; it is bound to the
        /// table through ItemsSource.
        /// </summary>
        ObservableCollection<PingResultInfo> pingResultInfoList = new ObservableCollection<PingResultInfo>();

        /// <summary>
        /// Only the online results; the filter button shows this list and its Count is written to
        /// the online-count label.
        /// </summary>
        ObservableCollection<PingResultInfo> pingOnlineList = new ObservableCollection<PingResultInfo>();

        /// <summary>
        /// Filled by MEF in the constructor; used to show error, info and success messages.
        /// </summary>
        [Import(typeof(INotifyService))]
        private INotifyService _notifyService
        {
            get;
            set;
        }

        /// <summary>
        /// Used only by UserDataRecordThread to record one usage entry.
        /// </summary>
        [Import(typeof(IUserRecordService))]
        private IUserRecordService _userRecordService
        {
            get;
            set;
        }

        /// <summary>
        /// Read by GetAccountType and GetAccountName.
        /// </summary>
        [Import(typeof(IRegistryService))]
        private IRegistryService _registryService
        {
            get;
            set;
        }

        /// <summary>
        /// Gives the tool ID for the usage record, looked up by the tool's window title.
        /// </summary>
        [Import(typeof(IToolRecordService))]
        private IToolRecordService _toolRecordService
        { 
            get; 
            set;
        }

        /// <summary>
        /// The order matters: MEF imports are composed first so the services exist, then
        /// InitializeComponent creates the named controls that IninTextBlock and InitIpAddress use.
        /// An exception anywhere is only logged, which leaves the window partly set up.
        /// </summary>
        public MainWindow()
        {
            try
            {
                // Each catalog looks only for the named assembly in the application's base
                // directory.
                DirectoryCatalog cat1 = new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory, "Evlelia.Common.dll");
                DirectoryCatalog cat2 = new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory, "Evlelia.CommonTools.dll");

                AggregateCatalog catalog = new AggregateCatalog();
                catalog.Catalogs.Add(cat1);
                catalog.Catalogs.Add(cat2);
                CompositionContainer _Container = new CompositionContainer(catalog);

                // Fills the four [Import] properties; this must run before the usage thread
                // starts, because that thread calls the imported services.
                _Container.ComposeParts(this);
                Util.Helper.SetResources();
                this.InitializeComponent();

                // Records usage off the UI thread, so building the window does not wait for the
                // service calls.
                Thread t = new Thread(UserDataRecordThread);
                t.Start();
                //初始化 获取本机IP的网段号
                this.IninTextBlock();
                this.InitIpAddress();
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }


        }

        /// <summary>
        /// Records one usage entry: account name, account type, the tool ID for this window's
        /// title, the literal text "null" and the version string from the helper.
        /// </summary>
        private void UserDataRecordThread()
        {
            try
            {
                _userRecordService.RecordUserData("tool_data", GetAccountName(), GetAccountType(), _toolRecordService.GetToolID("Ping扫描"),
                             "null", Util.Helper.GetBiaoGanVersion());
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
        }

        /// <summary>
        /// Accepts only "0", "1" or "2" from the registry; any other value, a null, or a read that
        /// throws gives "0". For example, a stored "5" becomes "0".
        /// </summary>
        private string GetAccountType()
        {
            string type = "0";
            try
            {
                type = _registryService.GetKeyValue(Constants.RegisterPath, Constants.AccountTypeKey);
                if (type != "0" && type != "1" && type != "2")
                {
                    type = "0";
                }
            }
            catch (Exception)
            {
            }
            return type;
        }

        /// <summary>
        /// Returns the registry value, or "" when the read throws; a null from the service is
        /// passed on unchanged.
        /// </summary>
        private string GetAccountName()
        {
            string accountName = "";
            try
            {
                accountName = _registryService.GetKeyValue(Constants.RegisterPath, Constants.AccountNameKey);
            }
            catch (Exception)
            {
            }
            return accountName;
        }

        private void InitIpAddress()
        {
            localIpAddress = FastPingHelper.GetLocalIP();
            if (!string.IsNullOrEmpty(localIpAddress))
            {
                string[] dataAndIp = localIpAddress.Split('.').ToArray<string>();
                IpFirst.Text = dataAndIp[0];
                IpSecond.Text = dataAndIp[1];
                IpThird.Text = dataAndIp[2];
                IpFourthBegin.Text = dataAndIp[3];
            }
        }

        /// <summary>
        /// 初始化TextBlock
        /// </summary>
        private void IninTextBlock()
        {
            // Runs before the cells are created so that originalColor already holds the skin
            // colour when the cells are built.
            this.ChangeColor();
            this.MainPanel.Children.Clear();
            // Builds one cell for each possible last octet, 0 to 255, so cell i has index i and
            // the name "textBlock" + i.
            for (int i = 0; i < 256; i++)
            {
                this.MainPanel.Children.Add(
                    new TextBlock
                    {
                        Name = "textBlock" + i.ToString(),
                        Background = this.originalColor,
                        Width = 23d,
                        Height = 15d,
                        Margin = new Thickness(1d, 1d, 1d, 1d),
                        Text = i.ToString(),
                        Foreground = Brushes.Black
                    }
                    );

            }
            // Registers each cell under its Name; Dictionary.Add throws on a duplicate name, and
            // the constructor is the only caller, so this runs once.
            foreach (var item in this.MainPanel.Children)
            {
                TextBlock textBlockItem = (TextBlock)item;
                textBlockDic.Add(textBlockItem.Name, textBlockItem);
            }
        }

        /// <summary>  
        /// 切换控件  
        /// </summary>  
        /// <param name="num"></param>  
        public void SwitchText(int num)
        {
            // Focuses box 0, 1 or 2 (first, second, third octet) and puts the caret at the end so
            // typing continues after the existing digits; any other number does nothing.
            try
            {

                if (num == 0)
                {
                    this.IpFirst.Focus();
                    this.IpFirst.SelectionStart = this.IpFirst.Text.Length;
                }
                if (num == 1)
                {
                    this.IpSecond.Focus();
                    this.IpSecond.SelectionStart = this.IpSecond.Text.Length;
                }
                else if (num == 2)
                {
                    this.IpThird.Focus();
                    this.IpThird.SelectionStart = this.IpThird.Text.Length;
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }

        }

        private void IpFirst_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Every octet box passes through HandleIpText; the number only matters in its '.' and
            // 255 branches.
            this.HandleIpText(this.IpFirst, 1);
        }

        /// <summary>  
        /// ip第二个选择框的变更事件  
        /// </summary>  
        /// <param name="sender"></param>  
        /// <param name="e"></param> 
        private void IpSecond_TextChanged(object sender, TextChangedEventArgs e)
        {
            this.HandleIpText(this.IpSecond, 2);
        }

        /// <summary>  
        /// ip第三个选择框的变更事件  
        /// </summary>  
        /// <param name="sender"></param>  
        /// <param name="e"></param>  
        private void IpThird_TextChanged(object sender, TextChangedEventArgs e)
        {
            this.HandleIpText(this.IpThird, 3);
        }

        /// <summary>  
        /// ip第一个选择框的快捷键事件  
        /// </summary>  
        /// <param name="sender"></param>  
        /// <param name="e"></param> 
        private void IpFirst_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Clears both flags before each key press so that a leftover _isRemovingDot cannot make
            // HandleIpText skip the next real edit.
            this._isRemovingDot = false;
            this._overNum = false;
            // Right arrow, the main-keyboard period or the keypad decimal key moves to the next
            // box only when the caret is at the end, so these keys still move the caret inside the
            // text otherwise. Any '.' that gets into a box's text is removed by HandleIpText.
            if (e.Key == Key.Right || e.Key == Key.OemPeriod || e.Key == Key.Decimal)
            {
                if (this.IpFirst.SelectionStart == this.IpFirst.Text.Length)
                {
                    this.SwitchText(1);
                }
            }
        }

        /// <summary>  
        /// ip第二个选择框的快捷键事件  
        /// </summary>  
        /// <param name="sender"></param>  
        /// <param name="e"></param> 
        private void IpSecond_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            this._isRemovingDot = false;
            this._overNum = false;
            if (e.Key == Key.Right || e.Key == Key.OemPeriod || e.Key == Key.Decimal)
            {
                if (this.IpSecond.SelectionStart == this.IpSecond.Text.Length)
                {
                    this.SwitchText(2);
                    return;
                }
            }
            else if ((e.Key == Key.Left || e.Key == Key.Back) && this.IpSecond.SelectionStart == 0)
            {
                this.IpFirst.Focus();
                this.SwitchText(0);
                e.Handled = true;
            }
        }

        /// <summary>  
        /// ip第三个选择框的快捷键事件  
        /// </summary>  
        /// <param name="sender"></param>  
        /// <param name="e"></param> 
        private void IpThird_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            this._isRemovingDot = false;
            this._overNum = false;
            // This box only moves backwards, because the fourth-octet boxes have no PreviewKeyDown
            // handler to move forward into.
            if ((e.Key == Key.Left || e.Key == Key.Back) && this.IpThird.SelectionStart == 0)
            {
                this.IpSecond.Focus();
                this.SwitchText(1);
                e.Handled = true;
            }
        }

        /// <summary>  
        /// 生成ip字符串  
        /// </summary>  
        /// <returns></returns>  
        private string GetIp()
        {
            // Builds "a.b.c." from the three octet boxes and writes "0" for an empty box, so the
            // boxes "192", "" and "1" give "192.0.1.".
            string firstOctet = "";
            string secondOctet = "";
            string thirdOctet = "";
            string fourthOctet = "";
            firstOctet = ((this.IpFirst.Text.Length == 0) ? "0" : this.IpFirst.Text);
            secondOctet = ((this.IpSecond.Text.Length == 0) ? "0" : this.IpSecond.Text);
            thirdOctet = ((this.IpThird.Text.Length == 0) ? "0" : this.IpThird.Text);
            fourthOctet = "";
            return firstOctet + "." + secondOctet + "." + thirdOctet + "." + fourthOctet;
        }

        /// <summary>  
        /// 处理ip文本  
        /// </summary>  
        /// <param name="textBoxName"></param>  
        /// <param name="num"></param>  
        private void HandleIpText(TextBox textBoxName, int num)
        {
            // Runs on every TextChanged. Changing Text raises TextChanged again and calls this
            // method again, so each branch makes one edit and returns, and the next call sees the
            // corrected text.
            try
            {
                // An empty box is left alone, so the user can clear a box; beginPing_Click rejects
                // empty boxes later.
                if (textBoxName.Text == "")
                {
                    //界面加载需要数据执行
                    return;
                }
                // Removes one leading zero per call; the change calls this method again, so "007"
                // becomes "07" and then "7". A single "0" is kept.
                if (textBoxName.Text.StartsWith("0") && textBoxName.Text.Length > 1)
                {
                    textBoxName.Text = textBoxName.Text.Substring(1);
                    textBoxName.SelectionStart = textBoxName.Text.Length;
                    return;
                }
                else if (IsOtherString(textBoxName))
                {
                    HandleInvalidChar(textBoxName);
                    return;
                }
                else if (!IsOtherString(textBoxName))
                {
                    // The TimeOut box skips the length and 255 rules below, so a timeout such as
                    // 1000 ms is kept; it still gets the leading-zero and invalid-character
                    // cleanup.
                    if (textBoxName.Name == "TimeOut")
                    {
                        return;
                    }
                    // Only text of at most three characters is checked further; a four-digit
                    // number such as "1000" stays as typed.
                    if (textBoxName.Text.Length <= 3)
                    {
                        // This call came from the '.' removal below, so it is skipped once and the
                        // flag is cleared.
                        if (this._isRemovingDot)
                        {
                            this._isRemovingDot = false;
                            return;
                        }
                        // Removes the dot and moves the caret to the end, so "12." becomes "12";
                        // the flag makes the call caused by this change return at once.
                        if (num != 3 && textBoxName.Text.Contains("."))
                        {
                            this._isRemovingDot = true;
                            textBoxName.Text = textBoxName.Text.Replace(".", "");
                            textBoxName.SelectionStart = textBoxName.Text.Length;
                        }
                        else if (num == 3 && textBoxName.Text.Contains("."))
                        {
                            this._isRemovingDot = true;
                            textBoxName.Text = textBoxName.Text.Replace(".", "");
                            textBoxName.SelectionStart = textBoxName.Text.Length;
                        }
                        else
                        {
                            uint boxValue;
                            // A three-digit value above 255 becomes "255", for example "300" to
                            // "255". This applies to every box that reaches this point, including
                            // the thread count and the range boxes.
                            if (textBoxName.Text.Length == 3 && uint.TryParse(textBoxName.Text, out boxValue))
                            {
                                if (num == 1 || num == 2 || num == 3)
                                {
                                    if (boxValue > 255u)
                                    {
                                        textBoxName.Text = "255";
                                        return;
                                    }
                                    else
                                    {
                                        textBoxName.SelectionStart = textBoxName.Text.Length;
                                    }
                                }
                            }
                            return;
                        }
                    }
                }
                
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }

        }

        /// <summary>  
        /// 判断ip中的第几个数字是否有效  
        /// </summary>  
        /// <param name="tbName"></param>  
        /// <returns></returns>  
        public bool IsOtherString(TextBox tbName)
        {
            // Returns true only when the text has no '.' and does not parse as a uint: "12" gives
            // false, "1.2" gives false (left to the dot branch), and "1a" or "-1" give true.
            uint num;
            if (!tbName.Text.Contains(".") && !uint.TryParse(tbName.Text, out num))
            {
                return true;
            }
            return false;
        }

        /// <summary>  
        /// 处理ip中第几个数字是无效值的清空方法  
        /// </summary>  
        /// <param name="textBoxName"></param>  
        public void HandleInvalidChar(TextBox textBoxName)
        {
            // Removes the first bad character, checking positions 0, 1 and 2 in that order, then
            // returns; the TextChanged call caused by the edit handles any further bad character.
            // Examples: "a12" becomes "12", "1a" becomes "1", "1a2" becomes "12", "12a4" becomes
            // "124".
            uint num;
            if (textBoxName.Text.Substring(0, 1) != "." && !uint.TryParse(textBoxName.Text.Substring(0, 1), out num))
            {
                textBoxName.Text = textBoxName.Text.Substring(1, textBoxName.Text.Length - 1);
                textBoxName.SelectionStart = textBoxName.Text.Length;
                return;
            }
            if (textBoxName.Text.Substring(1, 1) != "." && !uint.TryParse(textBoxName.Text.Substring(1, 1), out num) && textBoxName.Text.Length == 2)
            {
                textBoxName.Text = textBoxName.Text.Substring(0, 1);
                textBoxName.SelectionStart = textBoxName.Text.Length;
                return;
            }
            if (textBoxName.Text.Substring(1, 1) != "." && !uint.TryParse(textBoxName.Text.Substring(1, 1), out num) && textBoxName.Text.Length == 3)
            {
                textBoxName.Text = textBoxName.Text.Substring(0, 1) + textBoxName.Text.Substring(2, 1);
                textBoxName.SelectionStart = textBoxName.Text.Length;
                return;
            }
            if (textBoxName.Text.Substring(1, 1) != "." && !uint.TryParse(textBoxName.Text.Substring(1, 1), out num) && textBoxName.Text.Length == 4)
            {
                textBoxName.Text = textBoxName.Text.Substring(0, 1) + textBoxName.Text.Substring(2, 2);
                textBoxName.SelectionStart = textBoxName.Text.Length;
                return;
            }
            if (textBoxName.Text.Substring(2, 1) != "." && !uint.TryParse(textBoxName.Text.Substring(2, 1), out num) && textBoxName.Text.Length == 3)
            {
                textBoxName.Text = textBoxName.Text.Substring(0, 2);
                textBoxName.SelectionStart = textBoxName.Text.Length;
                return;
            }
            if (textBoxName.Text.Substring(2, 1) != "." && !uint.TryParse(textBoxName.Text.Substring(2, 1), out num) && textBoxName.Text.Length == 4)
            {
                textBoxName.Text = textBoxName.Text.Substring(0, 2) + textBoxName.Text.Substring(3, 1);
                textBoxName.SelectionStart = textBoxName.Text.Length;
                return;
            }
            // If no single-character check matched, only the first three characters are kept, so
            // "123a" becomes "123".
            textBoxName.Text = textBoxName.Text.Substring(0, 3);
            textBoxName.SelectionStart = textBoxName.Text.Length;

        }

        /// <summary>
        /// 【x】按钮
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void Button_Click(object obj, RoutedEventArgs e)
        {
            // Environment.Exit ends the process at once, together with any ping threads still
            // running, without the normal window-closing steps.
            Environment.Exit(0);
        }

        private void miniMize_Click_2(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        private void IpFourthBegin_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Both fourth-octet boxes use the octet rules, so a three-digit value above 255
            // becomes 255.
            this.HandleIpText(this.IpFourthBegin, 3);
        }

        private void IpFourthEnd_TextChanged(object sender, TextChangedEventArgs e)
        {
            this.HandleIpText(this.IpFourthEnd, 3);
        }

        private void TimeOut_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The timeout box gets the leading-zero and bad-character cleanup, but the TimeOut
            // name check in HandleIpText skips its length and 255 rules.
            this.HandleIpText(this.TimeOut, 3);
        }

        private void ProgressNum_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The thread count uses the octet rules, so a three-digit count above 255 becomes 255.
            this.HandleIpText(this.ProgressNum, 3);
        }

        private void beginPing_Click(object sender, RoutedEventArgs e)
        {
            // Each missing value shows an error and returns before any scan state is changed.
            if (string.IsNullOrEmpty(this.ProgressNum.Text))
            {
                this._notifyService.ShowError("请输入线程数！", "错误", null);
                return;
            }
            if (string.IsNullOrEmpty(this.TimeOut.Text))
            {
                this._notifyService.ShowError("请输入超时时间！", "错误", null);
                return;
            }
            if (string.IsNullOrEmpty(this.IpFirst.Text) || string.IsNullOrEmpty(this.IpSecond.Text) || string.IsNullOrEmpty(this.IpThird.Text) || string.IsNullOrEmpty(this.IpFourthBegin.Text) || string.IsNullOrEmpty(this.IpFourthEnd.Text))
            {
                this._notifyService.ShowError("请输入IP范围！", "错误", null);
                return;
            }

            this.actionPingNum = 0;
            this.progressNum = int.Parse(this.ProgressNum.Text);
            this.timeOut = int.Parse(this.TimeOut.Text);
            // Builds the address prefix from the three octet boxes, for example "192.168.1.".
            this.preThreeIp = getPreThreeIp();
            this.curTextBlackNum = int.Parse(this.IpFourthBegin.Text);
            this.actionLastIpNum = int.Parse(this.IpFourthEnd.Text);
            // Empties both lists before the new run, so the table and the online count start from
            // nothing.
            this.pingResultInfoList.Clear();
            this.pingOnlineList.Clear();
            this.beginTime = DateTime.Now;
            // A thread count or timeout of 0 becomes 1, both in the field and in the box; setting
            // the box text runs HandleIpText again.
            if (this.progressNum == 0)
            {
                this.ProgressNum.Text = "1";
                this.progressNum = 1;
            }
            if (this.timeOut == 0)
            {
                this.TimeOut.Text = "1";
                this.timeOut = 1;
            }
            // A reversed range becomes a single address: start 20 and end 10 change the end to 20,
            // so one address is pinged.
            if (this.actionLastIpNum < this.curTextBlackNum)
            {
                this.IpFourthEnd.Text = this.curTextBlackNum.ToString();
                this.actionLastIpNum = this.curTextBlackNum;
            }
            // Changes only the box text, not progressNum. For example, start 1, end 10 and 50
            // threads make the box show 10, and with only 10 addresses pingLoop cannot start more
            // than 10 workers anyway.
            if (this.progressNum > this.actionLastIpNum - this.curTextBlackNum + 1)
            {
                this.ProgressNum.Text = (this.actionLastIpNum - this.curTextBlackNum + 1).ToString();
            }
            // This runs on the UI thread, so Dispatcher.Invoke runs each delegate straight away
            // and every cell is back to the idle colour before pingLoop starts.
            foreach (KeyValuePair<string, TextBlock> textblockInfo in this.textBlockDic)
            {
                TextBlock cur = textblockInfo.Value;
                Application.Current.Dispatcher.Invoke(new Action(delegate
                {
                    cur.Background = this.originalColor;
                }));
            }
            
            // Switches back to the cell view and clears the time and count labels; the table's
            // rows come from ItemsSource, which pingAction sets.
            Application.Current.Dispatcher.Invoke(new Action(delegate
                    {
                        if (this.MainPanel.Visibility != Visibility.Visible)
                        {
                            this.MainPanel.Visibility = Visibility.Visible;
                            this.TablePanel.Visibility = Visibility.Collapsed;
                        }
                        this.DataGridTable.DataContext = "";
                        this.BeginTime.Text = this.beginTime.ToLongTimeString().ToString();
                        this.EndTime.Text = "";
                        this.UseTime.Text = "";
                        this.PingNum.Text = "";
                        this.Save.IsEnabled = true;
                    }
                ));
            // pingLoop runs on its own thread so the UI thread stays free for the Invoke calls the
            // workers make.
            Thread thread = new Thread(new ThreadStart(this.pingLoop))
            {
                Priority = ThreadPriority.Normal
            };
            lock (this.threadList)
            {
                this.threadList.Clear();
                this.threadList.Add(thread);
            }
            thread.Start();
            // Start, filter, save and close stay disabled and Stop stays enabled until pingLoop or
            // stopPing changes them back.
            this.BeginPing.IsEnabled = false;
            this.StopPing.IsEnabled = true;
            this.SimbleModel.IsEnabled = false;
            this.Save.IsEnabled = false;
            this.Close.IsEnabled = false;
        }

        private string getPreThreeIp()
        {
            // beginPing_Click has already checked these three boxes, so when called from there
            // this branch that shows an info message and returns "" is not taken.
            if (string.IsNullOrEmpty(this.IpFirst.Text) || string.IsNullOrEmpty(this.IpSecond.Text) || string.IsNullOrEmpty(this.IpThird.Text))
            {
                
                this._notifyService.ShowInfo("请输入IP地址！", "通知", null);
                return "";
            }
            return this.IpFirst.Text + "." + this.IpSecond.Text + "." + this.IpThird.Text + ".";
        }

        private void pingLoop()
        {
            // Loops without sleeping until StopThread is set, or until every address has been
            // handed out and every worker has finished.
            while (true)
            {
                // On stop it returns without touching the labels; stopPing writes them once the
                // running workers are done.
                if (this.StopThread)
                {
                    return;
                }
                // Starts a worker while addresses remain and the running count is below
                // progressNum.
                if (this.curTextBlackNum <= this.actionLastIpNum && this.curActionProgressNum < this.progressNum)
                {
                    Thread thread = new Thread(new ParameterizedThreadStart(this.pingAction))
                    {
                        Priority = ThreadPriority.Normal
                    };
                    // The post-increment passes the current octet, boxed as an int, to pingAction
                    // and moves on to the next one.
                    thread.Start(this.curTextBlackNum++);
                    Interlocked.Increment(ref this.curActionProgressNum);
                    lock (this.threadList)
                    {
                        this.threadList.Add(thread);
                    }
                }
                else if (this.curTextBlackNum > this.actionLastIpNum && this.curActionProgressNum == 0)
                {
                    break;
                }

            }
            #region 线程结束修改界面上的值
            {
                // The elapsed time is shown as hours:minutes:seconds without zero padding, for
                // example 0:1:5.
                this.endTime = System.DateTime.Now;
                TimeSpan ts = this.endTime - this.beginTime;
                Application.Current.Dispatcher.Invoke(new Action(delegate
                {
                    this.EndTime.Text = this.endTime.ToLongTimeString().ToString();
                    this.UseTime.Text = ts.Hours + ":" + ts.Minutes + ":" + ts.Seconds;
                    this.PingNum.Text = this.pingOnlineList.Count + "";
                    this.BeginPing.IsEnabled = true;
                    this.StopPing.IsEnabled = false;
                    this.SimbleModel.IsEnabled = true;
                    this.Save.IsEnabled = true;
                    this.Close.IsEnabled = true;
                    this.SimbleModel.IsEnabled = false;
                    this.SimbleModel.IsEnabled = true;
                }));
            }
            #endregion
        }


        /// <summary>
        /// Handles one last octet. The first ping colours the cell turquoise or gold; the second
        /// ping sets the final result: lime green with host name and network card address for
        /// online, red for a timeout. A host that answers only one of the two pings therefore gets
        /// the result of the second ping.
        /// </summary>
        private void pingAction(object value)
        {
            try
            {

                // If a stop was requested before this worker ran, it skips pinging but still
                // lowers the count, so stopPing's wait and pingLoop's exit condition can reach
                // zero.
                if (!StopThread)
                {
                    // Only octets 0 to 255 have a cell; a larger value, such as 1000 from a
                    // four-digit box, gets no ping and no row but still lowers the count.
                    if (textBlockDic.ContainsKey("textBlock" + value))
                    {
                        TextBlock curBlock = textBlockDic["textBlock" + value];
                        PingResultInfo prInfo = new PingResultInfo();
                        prInfo.IpAddress = preThreeIp + value.ToString();
                        // Blocks this worker for up to timeOut milliseconds.
                        bool isConnect = PingConnectionResult(prInfo.IpAddress, timeOut);
                        if (isConnect)
                        {
                            Application.Current.Dispatcher.Invoke(new Action(delegate
                            {
                                curBlock.Background = Brushes.Turquoise;
                            }));
                        }
                        else
                        {
                            Application.Current.Dispatcher.Invoke(new Action(delegate
                            {
                                curBlock.Background = Brushes.Gold;
                            }));
                        }
                        bool isConnect2 = PingConnectionResult(prInfo.IpAddress, timeOut);
                        if (isConnect2)
                        {
                            actionPingNum++;
                            // The host name and address lookups run on the worker thread before
                            // the UI update, so they add to this worker's time and not the UI's.
                            prInfo.HostName = FastPingHelper.GetRemoteHostName(prInfo.IpAddress);
                            prInfo.NetWorkCardAddress = FastPingHelper.GetMac(prInfo.IpAddress);
                            // The list bound to the table and the row's fields are changed on the
                            // dispatcher thread, as WPF requires for collections bound to a
                            // control.
                            Application.Current.Dispatcher.Invoke(new Action(delegate
                            {
                                this.pingOnlineList.Add(prInfo);
                                curBlock.Background = Brushes.LimeGreen;
                                prInfo.ReturnInfo = "在线";
                                prInfo.ForeColor = Brushes.Black;
                            }));
                        }
                        else
                        {
                            prInfo.HostName = "";
                            prInfo.NetWorkCardAddress = "";
                            Application.Current.Dispatcher.Invoke(new Action(delegate
                            {
                                curBlock.Background = Brushes.Red;
                                prInfo.ReturnInfo = "超时";
                                prInfo.ForeColor = Brushes.Red;
                            }));

                        }
                        // Every result sets ItemsSource back to the full list, so the table shows
                        // all rows while a scan runs.
                        Application.Current.Dispatcher.Invoke(new Action(delegate
                        {
                            this.pingResultInfoList.Add(prInfo);
                            this.DataGridTable.ItemsSource = this.pingResultInfoList;
                        }));
                    }
                    // The count drops only after the row is added, so a count of zero means every
                    // finished row is already in the lists.
                    Interlocked.Decrement(ref this.curActionProgressNum);

                }
                else
                {
                    Interlocked.Decrement(ref this.curActionProgressNum);
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
        }


        /// <summary>
        /// Stops the ping_ click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void StopPing_Click(object sender, RoutedEventArgs e)
        {
            // The flag is set first so that pingLoop stops starting workers. The waiting happens
            // on a separate thread, because workers block on Dispatcher.Invoke and need the UI
            // thread to be free.
            this.StopThread = true;

            new Thread(this.stopPing) { Priority = ThreadPriority.Normal }.Start();
            // Stays disabled until stopPing has restored the buttons.
            this.StopPing.IsEnabled = false;
        }

        private void stopPing()
        {
            try
            {

                // Checks every 200 ms until the running workers have lowered the count to zero.
                while (this.curActionProgressNum > 0)
                {
                    Thread.Sleep(200);
                }
                this.endTime = System.DateTime.Now;
                TimeSpan ts = this.endTime - this.beginTime;

                Application.Current.Dispatcher.Invoke(new Action(delegate
                {
                    this.EndTime.Text = this.endTime.ToLongTimeString().ToString();
                    this.UseTime.Text = ts.Hours + ":" + ts.Minutes + ":" + ts.Seconds;
                    this.PingNum.Text = this.pingOnlineList.Count + "";
                    this.BeginPing.IsEnabled = true;
                    this.StopPing.IsEnabled = false;
                    this.SimbleModel.IsEnabled = true;
                    this.Save.IsEnabled = true;
                    this.Close.IsEnabled = true;
                    this.SimbleModel.IsEnabled = false;
                    this.SimbleModel.IsEnabled = true;
                    this.Save.IsEnabled = true;
                }));
                // The flag is cleared only after the workers have finished and the UI has been
                // restored, so the next Start begins with StopThread false.
                this.StopThread = false;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
        }

        private void IsTableModel_Click(object sender, RoutedEventArgs e)
        {
            // Only switches between the two panels and updates the button caption; the table's
            // ItemsSource stays as it is.
            if (this.MainPanel.Visibility == Visibility.Visible)
            {
                this.MainPanel.Visibility = Visibility.Collapsed;
                this.TablePanel.Visibility = Visibility.Visible;
                this.IsTableModel.Content = "图形模式";
                return;
            }
            this.MainPanel.Visibility = Visibility.Visible;
            this.TablePanel.Visibility = Visibility.Collapsed;
            this.IsTableModel.Content = "表格模式";
        }

        /// <summary>
        /// Returns true only for IPStatus.Success; an address that fails CheckIPAddr, or any
        /// exception (which is logged), gives false. The timeout is in milliseconds and Don't
        /// Fragment is set.
        /// </summary>
        private bool PingConnectionResult(string strIP, int timeOut)
        {
            try
            {

                if (!this.CheckIPAddr(strIP))
                {
                    return false;
                }
                using (Ping ping = new Ping())
                {
                PingOptions pingOption = new PingOptions();
                pingOption.DontFragment = true;
                // These 32 ASCII characters give a 32-byte echo payload.
                string pingData = "create32bytesdatastotesttransmit";
                byte[] buffers = Encoding.ASCII.GetBytes(pingData);
                int timerOut = timeOut;
                PingReply pingReply = ping.Send(strIP, timerOut, buffers, pingOption);
                return pingReply.Status == IPStatus.Success;
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
            return false;
        }

        //IP地址效验
        private bool CheckIPAddr(string strIP)
        {
            try
            {

                if (string.IsNullOrEmpty(strIP))
                {
                    return false;
                }
                int i = 0;
                string[] IPDataArr = strIP.Split('.');
                if (IPDataArr.Length < 4 || string.IsNullOrEmpty(IPDataArr[0]) || string.IsNullOrEmpty(IPDataArr[1]) || string.IsNullOrEmpty(IPDataArr[2]) || string.IsNullOrEmpty(IPDataArr[3]))
                {
                    return false;
                }
                for (int j = 0; j < IPDataArr.Length; j++)
                {
                    if (!int.TryParse(IPDataArr[j], out i) || (i < 0 || i > 255))
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
                return false;
            }
        }

        ///简版结果！！！！
        private void SimbleModel_Click(object sender, RoutedEventArgs e)
        {
            // The button's caption holds the state: with the filter caption, the table switches to
            // pingOnlineList and the caption changes to the show-all text; otherwise it switches
            // back to pingResultInfoList.
            if (this.SimbleModel.Content.Equals("精简结果"))
            {
                Application.Current.Dispatcher.Invoke(new Action(delegate
                {
                    this.DataGridTable.ItemsSource = this.pingOnlineList;
                    this.SimbleModel.Content = "全部结果";
                }));
            }
            else
            {
                Application.Current.Dispatcher.Invoke(new Action(delegate
                {                      
                    this.DataGridTable.ItemsSource = this.pingResultInfoList;
                    this.SimbleModel.Content = "精简结果";
                }));
            }
            // Always shows the table panel, so the chosen list is visible straight away.
            if (this.MainPanel.Visibility == Visibility.Visible)
            {
                this.MainPanel.Visibility = Visibility.Collapsed;
                this.TablePanel.Visibility = Visibility.Visible;
            }
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            // The suggested file name is a fixed prefix followed by today's long date, with a .csv
            // extension.
            SaveFileDialog saveFileDialog = new SaveFileDialog
            {
                AddExtension = true,
                DefaultExt = "csv",
                FileName = string.Format("{0}({1}).csv", "H3C极速PING扫描结果", DateTime.Now.ToLongDateString()),
                InitialDirectory = Evlelia.Common.Utils.Helper.CurDir
            };
            bool? result = saveFileDialog.ShowDialog(Application.Current.MainWindow);
            // Continues only when the dialog returned true; cancelling does nothing.
            if (result.GetValueOrDefault() && result.HasValue)
            {
                try
                {
                    // Passes the table control itself, so the export depends on what the table
                    // currently holds, either all rows or only the online ones.
                    CSVHelper.ExportCsvGrid(this.DataGridTable, saveFileDialog.FileName);
                    this._notifyService.ShowSuccess(string.Format("导出成功：{0}", saveFileDialog.FileName), null, "成功");
                }
                catch (Exception ex)
                {
                    // A failed export is logged in full and shown to the user; the file name
                    // chosen in the dialog is not used again.
                    Lgr.Error(ex.Details());
                    this._notifyService.ShowError(ex.Messages(), "错误", null);
                }
            }
        }

        private SolidColorBrush ChangeColor()
        {
            try
            {
                // Searches the config text for skin names in a fixed order and the first match
                // wins; if nothing matches, Metal stays selected, which gives gray. For example,
                // text containing "Watch" gives MediumAquamarine.
                string dafaultStyle = Util.Helper.LoadConfigFile();
                SkinType skin = SkinType.Metal;
                if (dafaultStyle.Contains("Metal"))
                {
                    skin = SkinType.Metal;
                }
                else if (dafaultStyle.Contains("StarrySkin"))
                {
                    skin = SkinType.StarrySkin;
                }
                else if (dafaultStyle.Contains("LanXiang"))
                {
                    // "LanXiang" selects SkinType.Colour, which gives Azure below.
                    skin = SkinType.Colour;
                }
                else if (dafaultStyle.Contains("Watch"))
                {
                    skin = SkinType.Watch;
                }
                else if (dafaultStyle.Contains("Digital"))
                {
                    skin = SkinType.DigitalLover;
                }
                else if (dafaultStyle.Contains("Purple"))
                {
                    skin = SkinType.CelebrationPurple;
                }
                switch (skin)
                {
                    case SkinType.Metal:
                        {
                            this.originalColor = Brushes.Gray;
                            return this.originalColor;
                        }
                    case SkinType.StarrySkin:
                        {
                            this.originalColor = Brushes.PowderBlue;
                            return this.originalColor;
                        }
                    case SkinType.Colour:
                        {
                            this.originalColor = Brushes.Azure;
                            return this.originalColor;
                        }
                    case SkinType.Watch:
                        {
                            this.originalColor = Brushes.MediumAquamarine;
                                                                     
                            return this.originalColor;
                        }
                    case SkinType.DigitalLover:
                        {
                            // DigitalLover and CelebrationPurple both use MediumPurple.
                            this.originalColor = Brushes.MediumPurple;
                            return this.originalColor;
                        }
                    case SkinType.CelebrationPurple:
                        {
                            this.originalColor = Brushes.MediumPurple;
                            return this.originalColor;
                        }
                    default:
                        {
                            this.originalColor = Brushes.Gray;
                            return this.originalColor;
                        }
                }
            }
            catch (Exception ex)
            {
                // On any error, such as the config load throwing, this logs and returns the
                // current originalColor, which is gray until a skin has been set.
                Lgr.Error("判断皮肤失败：" + ex.ToString());
            }
            return this.originalColor;
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            // Ends the process the same way as the title-bar x button.
            Environment.Exit(0);
        }
    }
}
