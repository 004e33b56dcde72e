/*
 * Runs the subnet calculator window: four octet boxes, a mask-length slider and labels bound to a
 * MainShow object. Text typed in a box passes through HandleIpText, which strips bad characters
 * and periods, clamps three-digit values to 255 and moves focus on. For the first box,
 * HandleFirstText then names the address class and may move the slider. Each slider change reaches
 * SliderValueChanged, which maps the first octet to a class size so that DifIpInfo can build a new
 * MainShow and rebind the labels. Setting Text or Value re-raises the same events, so _isRemovingDot and
 * _overNum steer these nested calls, and each key press clears them.
 */
#region using directives

using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Evlelia.Common.ServicesExport.Interface;
using log4net;
using Evlelia.Common.Utils;
using Evlelia.CommonTools.Service.Interface;
using Evlelia.CommonTools.IpAddressDivided.Util;

#endregion

namespace Evlelia.CommonTools.IpAddressDivided
{
    public partial class MainWindow : Window
    {
        #region Declaration

        /// <summary>
        /// init flag
        /// </summary>
        private int _firstFlag = 0;

        /// <summary>
        /// A class network flag
        /// </summary>
        private int _flagA = 0;

        /// <summary>
        /// Ip 127 Flag
        /// </summary>
        private int _flagH = 0;

        /// <summary>
        /// B class network flag
        /// </summary>
        private int _flagB = 0;

        /// <summary>
        /// C class network flag
        /// </summary>
        private int _flagC = 0;

        /// <summary>
        /// D class network flag
        /// </summary>
        private int _flagD = 0;

        /// <summary>
        /// num is over veriable
        /// </summary>
        private bool _overNum;

        /// <summary>
        /// is doc is veriable
        /// </summary>
        private bool _isRemovingDot;

        #endregion Declaration

        #region SubNetList

        /// <summary>
        /// ChildNetList
        /// </summary>
        private List<ChildNet> _netList = new List<ChildNet>();

        #endregion SubNetList

        /// <summary>
        /// The four imports are filled by ComposeParts in the constructor from the exports found in
        /// the two assemblies, and they stay null until that runs.
        /// </summary>
        [Import(typeof(INotifyService))]
        private INotifyService _notifyService { get; set; }

        [Import(typeof(IUserRecordService))]
        private IUserRecordService _userRecordService { get; set; }

        [Import(typeof(IRegistryService))]
        private IRegistryService _registryService { get; set; }

        [Import(typeof(IToolRecordService))]
        private IToolRecordService _toolRecordService { get; set; }

        private static readonly ILog Lgr = LogManager.GetLogger(typeof(MainWindow));

        #region Contructor

        public MainWindow()
        {
            // Any exception in these steps is only logged, and every step after the one that
            // failed is skipped, InitializeComponent included.
            try
            {
                //import                
                var exportsCatalog = new AggregateCatalog();
                // Only these two named assemblies in the application's base directory are searched
                // for exports.
                exportsCatalog.Catalogs.Add(new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory, "Evlelia.Common.dll"));
                exportsCatalog.Catalogs.Add(new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory, "Evlelia.CommonTools.dll"));
                var compositionContainer = new CompositionContainer(exportsCatalog);
                AttributedModelServices.ComposeParts(compositionContainer, this);

                Util.Helper.SetResources();

                InitializeComponent();
                // Usage is recorded on its own thread, so the window does not wait for the service
                // calls. The thread uses the imported services, so it starts only after
                // composition.
                System.Threading.Thread thread = new System.Threading.Thread(UserDataRecordThread);
                thread.Start();
                // InitValue touches named controls, so it runs after InitializeComponent.
                InitValue();
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
        }

        private void UserDataRecordThread()
        {
            // The account name and type come from the registry helpers below, which fall back to
            // "" and "0".
            _userRecordService.RecordUserData("tool_data", GetAccountName(), GetAccountType(), _toolRecordService.GetToolID("IP划分"), "null", Util.Helper.GetBiaoGanVersion());
        }

        private string GetAccountType()
        {
            string value = "0";
            try
            {
                value = _registryService.GetKeyValue(Constants.RegisterPath, Constants.AccountTypeKey);
                // Only "0", "1" and "2" pass. Any other stored value, and any exception from the
                // registry read, yields "0".
                if (value != "0" && value != "1" && value != "2")
                {
                    value = "0";
                }
            }
            catch (Exception)
            {
            }
            return value;
        }

        private string GetAccountName()
        {
            string value = "";
            try
            {
                // On an exception the name stays empty.
                value = _registryService.GetKeyValue(Constants.RegisterPath, Constants.AccountNameKey);
            }
            catch (Exception)
            {
            }
            return value;
        }

        /// <summary>
        /// default set bit is 16
        /// </summary>
        public void InitValue()
        {
            // Moving the slider from its minimum of 1 to 16 raises ValueChanged, so
            // SliderValueChanged already runs here with empty boxes. The first octet counts as 0,
            // which is class A, giving 8 subnet bits, 256 subnets, 16 host bits, 65534 hosts and
            // mask 255.255.0.0. These are the same numbers assigned below, and that call also
            // leaves _firstFlag at 1.
            BitMasterSlider.Value = 16;
            MainShow mainShow = new MainShow();
            mainShow.HostBit = "16";
            mainShow.MaxHostNum = "65534";
            mainShow.MaxSubNetNum = "256";
            mainShow.SubNetBits = "8";
            mainShow.SubNetMask = "255.255.0.0";
            mainShow.DividWhat = "划分子网";
            // All six labels share this one MainShow. Later updates replace it with a new object
            // rather than changing this one.
            SubNetBitsLabel.DataContext = mainShow;
            MaxSubNetNumLabel.DataContext = mainShow;
            SubNetMaskLabel.DataContext = mainShow;
            HostBitLabel.DataContext = mainShow;
            MaxHostNumLabel.DataContext = mainShow;
            DividWhatLabel.DataContext = mainShow;
        }

        #endregion Contructor

        #region Util Methods

        /// <summary>
        /// When value is changed
        /// </summary>
        public void SliderValueChanged()
        {
            string firstOctetText = "";
            if (IpFirst.Text.Length == 0)
            {
                firstOctetText = "0";
            }
            else
            {
                firstOctetText = IpFirst.Text;
            }

            // An empty first box counts as 0.
            int ipFirstNum = int.Parse(firstOctetText);
            // The first octet picks the class size passed to DifIpInfo: below 127 gives 1 (8
            // network bits), 127 through 191 gives 2 (16 bits), and 192 through 255 gives 3 (24
            // bits). A value above 255 calls nothing and leaves the labels as they were.
            if (ipFirstNum < 127)
            {
                DifIpInfo(1);
            }
            else if (ipFirstNum == 127)
            {
                DifIpInfo(2);
            }
            else if (ipFirstNum > 127 && ipFirstNum <= 191)
            {
                DifIpInfo(2);
            }
            else if (ipFirstNum > 191 && ipFirstNum <= 223)
            {
                DifIpInfo(3);
            }
            else if (ipFirstNum > 223 & ipFirstNum <= 255)
            {
                DifIpInfo(3);
            }
        }

        /// <summary>
        /// Different ip length display
        /// </summary>
        /// <param name="num">The parameter is Different IP addresses, A class network is 1, B class network is 2, C class network is 3</param>
        public void DifIpInfo(int num)
        {
            try
            {
                // _firstFlag counts calls. The supernet branch below only updates the labels once
                // the count reaches 2, then sets it back to 1, so every later supernet call
                // qualifies again.
                _firstFlag++;
                MainShow mainShow = new MainShow();
                int bitValue = (int)BitMasterSlider.Value;

                //if the value of slider is lower than network length of num, it is a supernet
                if (bitValue < (num * 8))
                {
                    // This is the supernet case, for a mask shorter than the class network: only
                    // the mask and the heading are filled in, and the four counts stay blank.
                    mainShow.SubNetBits = "";
                    mainShow.MaxSubNetNum = "";
                    mainShow.SubNetMask = "";
                    mainShow.HostBit = "";
                    mainShow.MaxHostNum = "";
                    mainShow.DividWhat = "划分超网";

                    // If this is the very first call (count 1), the labels keep their old MainShow
                    // and nothing changes on screen. The blank MaxSubNetNum shown otherwise is
                    // what ShowNextGroupNet_Click reads as zero subnets.
                    if (_firstFlag >= 2)
                    {
                        _firstFlag = 1;
                        mainShow.SubNetMask = GetSubNetMask(bitValue);
                        SubNetBitsLabel.DataContext = mainShow;
                        MaxSubNetNumLabel.DataContext = mainShow;
                        SubNetMaskLabel.DataContext = mainShow;
                        HostBitLabel.DataContext = mainShow;
                        MaxHostNumLabel.DataContext = mainShow;
                        SubNetMaskLabel.DataContext = mainShow;
                        DividWhatLabel.DataContext = mainShow;
                    }
                }

                else if (BitMasterSlider.Value >= (num * 8) && BitMasterSlider.Value <= 32)
                {
                    int sum = 1;
                    // Worked case, class C (num 3) with a 26-bit mask: subnet bits 26 − 24 = 2,
                    // subnets 2^2 = 4, host bits 32 − 24 − 2 = 6, hosts 2^6 − 2 = 62, and mask
                    // 255.255.255.192.
                    mainShow.SubNetBits = (bitValue - (num * 8)).ToString();

                    //MaxSubNetNum
                    for (int i = 1; i <= (bitValue - num * 8); i++)
                    {
                        // Doubling in the loop gives 2 to the power of the subnet bits. The most
                        // doublings is 24 (class A at 32 bits), which keeps the value within int.
                        sum = sum * (2);
                    }
                    mainShow.MaxSubNetNum = sum.ToString();

                    //HostBit
                    mainShow.HostBit = (32 - (num * 8) - (bitValue - (num * 8))).ToString();

                    //MaxHostNum
                    sum = 1;
                    // The host bit count simplifies to 32 − bitValue, because the class bits
                    // cancel out.
                    for (int i = 1; i <= (32 - (num * 8) - (bitValue - (num * 8))); i++)
                    {
                        sum = sum * 2;
                    }
                    // Two addresses per subnet (network and broadcast) are subtracted. With a
                    // 32-bit mask there are no host bits, sum stays 1, and the count is shown as 0
                    // instead of −1.
                    mainShow.MaxHostNum = bitValue == 32 ? "0" : (sum - 2).ToString();

                    //subNetMask
                    mainShow.SubNetMask = GetSubNetMask(bitValue);
                    mainShow.DividWhat = "划分子网";

                    SubNetBitsLabel.DataContext = mainShow;
                    MaxSubNetNumLabel.DataContext = mainShow;
                    HostBitLabel.DataContext = mainShow;
                    MaxHostNumLabel.DataContext = mainShow;
                    SubNetMaskLabel.DataContext = mainShow;
                    DividWhatLabel.DataContext = mainShow;
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
        }

        /// <summary>
        /// Get the network by mask
        /// </summary>
        /// <param name="bitMask"></param>
        /// <returns></returns>
        public string GetSubNetMask(int bitMask)
        {
            // The calculation lives in NextOneGroupSubNet, which needs it without a window.
            return NextOneGroupSubNet.GetSubNetMask(bitMask);
        }

        #region Event Handler

        /// <summary>
        /// the sequential subNets and Their broadcast address
        /// </summary>
        private void ShowNextGroupNet_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                NextOneGroupSubNet nextOneGroupSubNet = new NextOneGroupSubNet();
                int bitMask = (int)BitMasterSlider.Value;
                String faultIp = GetIp();
                // An empty subnet-count label means DifIpInfo showed the supernet case, which is
                // passed as a count of 0. Otherwise the displayed count (for example 4 for a /26
                // class C address) goes along with the address text and mask length.
                if (MaxSubNetNumLabel.Content.ToString() == "")
                {
                    nextOneGroupSubNet.TransferParameter(faultIp, bitMask, 0);
                }
                else
                {
                    nextOneGroupSubNet.TransferParameter(faultIp, bitMask, int.Parse(MaxSubNetNumLabel.Content.ToString()));
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
        }

        private string GetIp()
        {
            string firstIp = "";
            string secondIp = "";
            string thirdIp = "";
            string fourIp = "";
            firstIp = IpFirst.Text.Length == 0 ? "0" : IpFirst.Text;
            secondIp = IpSecond.Text.Length == 0 ? "0" : IpSecond.Text;
            thirdIp = IpThird.Text.Length == 0 ? "0" : IpThird.Text;
            fourIp = IpFourth.Text.Length == 0 ? "0" : IpFourth.Text;
            return firstIp + "." + secondIp + "." + thirdIp + "." + fourIp;
        }

        /// <summary>
        /// Each box passes its position, 1 to 4, which decides where focus moves next and whether
        /// the address class is worked out.
        /// </summary>
        private void IpFirst_TextChanged(object sender, TextChangedEventArgs e)
        {
            HandleIpText(IpFirst, 1);
        }

        private void IpSecond_TextChanged(object sender, TextChangedEventArgs e)
        {
            HandleIpText(IpSecond, 2);
        }

        private void IpThird_TextChanged(object sender, TextChangedEventArgs e)
        {
            HandleIpText(IpThird, 3);
        }

        private void IpFourth_TextChanged(object sender, TextChangedEventArgs e)
        {
            HandleIpText(IpFourth, 4);
        }

        /// <summary>
        /// Gives out the _netList object itself, and the setter replaces the whole list. Nothing in
        /// this class adds entries.
        /// </summary>
        public List<ChildNet> NextSubNets
        {
            get
            {
                return _netList;
            }
            set
            {
                _netList = value;
            }
        }

        /// <summary>
        /// Verify the format of IP
        /// </summary>
        /// <param name="textBoxName">very IP number</param>
        private void HandleIpText(TextBox textBoxName, int boxPosition)
        {
            try
            {
                // An empty box is ignored. Nested calls also stop here after a lone '.' has been
                // stripped.
                if (textBoxName.Text == "")
                {
                    return;
                }
                // Text holding no '.' that is not a whole number is repaired by HandleInvalidChar.
                // That sets Text, which raises TextChanged and runs this method again on the
                // repaired text.
                if (IsOtherString(textBoxName))
                {
                    HandleInvalidChar(textBoxName);
                }
                else if (!IsOtherString(textBoxName))
                {
                    // Text of four characters, the box's MaxLength, skips the period and
                    // three-digit handling and goes straight on to classification.
                    if (textBoxName.Text.Length <= 3)
                    {
                        // _isRemovingDot is set just before a '.' is removed below. The nested TextChanged
                        // from that change lands here, clears the flag and returns, so only the
                        // outer call goes on to classify the box.
                        if (_isRemovingDot)
                        {
                            _isRemovingDot = false;
                            return;
                        }

                        //if press key of 【.】
                        if (boxPosition != 4 && textBoxName.Text.Contains("."))
                        {
                            // PreviewKeyDown does not mark the period key handled, so its
                            // character can still arrive in a box and is removed here.
                            _isRemovingDot = true;
                            textBoxName.Text = textBoxName.Text.Replace(".", "");

                            // If the box held only '.', the outer call stops here too. The nested
                            // call returned early, so _isRemovingDot stays set until the next
                            // PreviewKeyDown clears it.
                            if (textBoxName.Text == "")
                            {
                                return;
                            }
                        }
                        else if (boxPosition == 4 && textBoxName.Text.Contains("."))
                        {
                            _isRemovingDot = true;
                            textBoxName.Text = textBoxName.Text.Replace(".", "");
                            // In the fourth box the caret is also put back at the end after the
                            // removal.
                            textBoxName.SelectionStart = textBoxName.Text.Length;
                        }
                        else
                        {
                            // last text
                            uint lastTextNum;
                            // A full three-digit entry either becomes "255" when it is above 255,
                            // or moves focus to the next box. Example: typing 300 in the first box
                            // shows 255 and keeps focus there, while typing 192 moves focus to the
                            // second box.
                            if (textBoxName.Text.Length == 3 && uint.TryParse(textBoxName.Text, out lastTextNum))
                            {
                                if (boxPosition == 1)
                                {
                                    if (lastTextNum > 255)
                                    {
                                        // _overNum marks the clamp, so the nested TextChanged for
                                        // "255" takes the last branch. That branch clears the flag
                                        // and leaves focus in this box instead of jumping on.
                                        _overNum = true;
                                        textBoxName.Text = "255";
                                    }
                                    else if (_overNum == false)
                                    {
                                        SwitchText(1);
                                    }
                                    else
                                    {
                                        _overNum = false;
                                        textBoxName.SelectionStart = textBoxName.Text.Length;
                                    }
                                }
                                else if (boxPosition == 2 || boxPosition == 3)
                                {
                                    if (lastTextNum > 255)
                                    {
                                        _overNum = true;
                                        textBoxName.Text = "255";
                                    }
                                    else if (_overNum == false)
                                    {
                                        SwitchText(boxPosition);
                                    }
                                    else
                                    {
                                        _overNum = false;
                                        textBoxName.SelectionStart = textBoxName.Text.Length;
                                    }
                                }
                                else if (boxPosition == 4)
                                {
                                    if (lastTextNum > 255)
                                    {
                                        textBoxName.Text = "255";
                                    }
                                    else
                                    {
                                        // The last box has no next box, so a valid value only
                                        // moves the caret to the end.
                                        textBoxName.SelectionStart = textBoxName.Text.Length;
                                    }
                                }
                            }
                        }
                    }

                    // Only the first octet decides the address class, and only it may move the
                    // slider.
                    if (boxPosition == 1)
                    {
                        HandleFirstText(textBoxName);
                    }
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
        }

        /// <summary>
        /// Invalid key
        /// </summary>
        /// <param name="textBoxName"></param>
        public void HandleInvalidChar(TextBox textBoxName)
        {
            // Drops one bad character and returns, checking positions 0, 1 and 2 in order, with
            // '.' counted as allowed. The remaining characters keep their order, so "1a2" (bad at
            // position 1, length 3) becomes "12".
            uint num;
            if (textBoxName.Text.Substring(0, 1) != "." && !uint.TryParse(textBoxName.Text.Substring(0, 1), out num))
            {
                // Setting Text raises TextChanged again, so the shortened text goes through
                // HandleIpText once more, and any further bad character is removed in that pass.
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
            // Reached when the first three positions are all allowed, so the fourth character is
            // cut off, for example "123x" becomes "123".
            textBoxName.Text = textBoxName.Text.Substring(0, 3);
            textBoxName.SelectionStart = textBoxName.Text.Length;
        }

        /// <summary>
        /// Switch between different text box 
        /// </summary>
        /// <param name="num">PreType or NextType</param>
        public void SwitchText(int num)
        {
            try
            {
                // num is the box being left. Values 1, 2 and 3 move focus to the next box with the
                // caret at its end, and any other value does nothing.
                if (num == 1)
                {
                    IpSecond.Focus();
                    IpSecond.SelectionStart = IpSecond.Text.Length;
                }
                else if (num == 2)
                {
                    IpThird.Focus();
                    IpThird.SelectionStart = IpThird.Text.Length;
                }
                else if (num == 3)
                {
                    IpFourth.Focus();
                    IpFourth.SelectionStart = IpFourth.Text.Length;
                }
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
        }

        /// <summary>
        /// processing the first textbox
        /// </summary>
        /// <param name="textBoxName">IP TextBox</param>
        public void HandleFirstText(TextBox textBoxName)
        {
            // The _flag fields remember which classes were seen since the last class A entry, and
            // only moves into or out of class A move the slider. Leaving A sets 16 for loopback or
            // class B, and 24 for class C or 224 and above. Entering A from any other class sets
            // 8. Text starting or ending with '.' matches no branch, so the label keeps its last
            // class.
            if (!textBoxName.Text.StartsWith(".") && !textBoxName.Text.EndsWith(".") && int.Parse(textBoxName.Text) < 127)
            {
                IpType.Content = "A类IP地址";
                _flagA = 1;
                if (_flagB == 1 || _flagC == 1 || _flagD == 1 || _flagH == 1)
                {
                    // Setting Value raises ValueChanged only when the value changes.
                    // SliderValueChanged is therefore also called directly, so the labels are
                    // refreshed for the new class even when the slider already stood at 8.
                    BitMasterSlider.Value = 8;
                    SliderValueChanged();
                    _flagB = 0;
                    _flagC = 0;
                    _flagD = 0;
                    _flagH = 0;
                }
            }
            else if (!textBoxName.Text.StartsWith(".") && !textBoxName.Text.EndsWith(".") && int.Parse(textBoxName.Text) == 127)
            {
                IpType.Content = "回环地址";
                _flagH = 1;
                if (_flagA == 1)
                {
                    // The same direct call refreshes the labels when the slider was already at 16.
                    BitMasterSlider.Value = 16;
                    SliderValueChanged();
                    _flagA = 0;
                }
            }
            else if (!textBoxName.Text.StartsWith(".") && !textBoxName.Text.EndsWith(".") && int.Parse(textBoxName.Text) >= 128 && int.Parse(textBoxName.Text) <= 191)
            {
                IpType.Content = "B类IP地址";
                _flagB = 1;
                if (_flagA == 1)
                {
                    BitMasterSlider.Value = 16;
                    SliderValueChanged();
                    _flagA = 0;
                }
            }
            else if (!textBoxName.Text.StartsWith(".") && !textBoxName.Text.EndsWith(".") && int.Parse(textBoxName.Text) >= 192 && int.Parse(textBoxName.Text) <= 223)
            {
                IpType.Content = "C类IP地址";
                _flagC = 1;
                if (_flagA == 1)
                {
                    BitMasterSlider.Value = 24;
                    SliderValueChanged();
                    _flagA = 0;
                }
            }
            else if (!textBoxName.Text.StartsWith(".") && !textBoxName.Text.EndsWith(".") && int.Parse(textBoxName.Text) >= 224)
            {
                IpType.Content = "无效的IP地址";
                _flagD = 1;
                if (_flagA == 1)
                {
                    BitMasterSlider.Value = 24;
                    SliderValueChanged();
                    _flagA = 0;
                }
            }
        }

        /// <summary>
        /// Judge string is valid
        /// </summary>
        /// <param name="tbName"></param>
        /// <returns></returns>
        public bool IsOtherString(TextBox tbName)
        {
            uint lastTextNum;
            // True only for text with no '.' that is not a whole unsigned number, such as "1a".
            // Text holding a '.' always counts as valid here, and HandleIpText strips the period
            // itself.
            if (!tbName.Text.Contains(".") && !uint.TryParse(tbName.Text, out lastTextNum))
            {
                return true;
            }
            return false;
        }

        #endregion Util Methods
        #endregion Event Handler

        private void BitMasterSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Truncating a fractional Value, such as 20.6 to 20, changes it and raises this
            // handler again. The nested call therefore already recalculates with 20, and the outer
            // call repeats the same work.
            try
            {
                //toInt 
                BitMasterSlider.Value = (int)BitMasterSlider.Value;
                SliderValueChanged();
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
        }

        private void IpFirst_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Both flags only matter for the text changes of one keystroke, so every key press
            // clears them first.
            _isRemovingDot = false;
            _overNum = false;
            // Right arrow, or the main or keypad period key, moves on only when the caret is
            // already at the end of the text.
            if (e.Key == Key.Right || e.Key == Key.OemPeriod || e.Key == Key.Decimal)
            {
                if (IpFirst.SelectionStart == IpFirst.Text.Length)
                {
                    SwitchText(1);
                }
            }
        }

        private void IpSecond_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            _isRemovingDot = false;
            _overNum = false;
            if (e.Key == Key.Right || e.Key == Key.OemPeriod || e.Key == Key.Decimal)
            {
                if (IpSecond.SelectionStart == IpSecond.Text.Length)
                {
                    SwitchText(2);
                }
            }
            else if (e.Key == Key.Left || e.Key == Key.Back)
            {
                // Left or Backspace at the start of the box goes back to the first box. Marking
                // the event handled keeps the key from also acting there.
                if (IpSecond.SelectionStart == 0)
                {
                    IpFirst.Focus();
                    e.Handled = true;
                }
            }
        }

        private void IpThird_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            _isRemovingDot = false;
            _overNum = false;
            if (e.Key == Key.Right || e.Key == Key.OemPeriod || e.Key == Key.Decimal)
            {
                if (IpThird.SelectionStart == IpThird.Text.Length)
                {
                    SwitchText(3);
                }
            }
            else if (e.Key == Key.Left || e.Key == Key.Back)
            {
                if (IpThird.SelectionStart == 0)
                {
                    // SwitchText(1) focuses the second box, the one before this box, with the
                    // caret at its end.
                    SwitchText(1);
                    e.Handled = true;
                }
            }
        }

        private void IpFourth_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            _isRemovingDot = false;
            _overNum = false;
            if (e.Key == Key.Left || e.Key == Key.Back)
            {
                if (IpFourth.SelectionStart == 0)
                {
                    // Unlike the other boxes, the third box is focused here without moving its
                    // caret, and the fourth box has no forward key handling.
                    IpThird.Focus();
                    e.Handled = true;
                }
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void miniMize_Click_2(object sender, RoutedEventArgs e)
        {
            this.WindowState = System.Windows.WindowState.Minimized;
        }
    }
}
