/*
 * Filters and navigates two rows of four IPv4 octet boxes: the source row, whose boxes are named
 * source…, and a second row. The PreviewKeyDown handlers record which row is active in
 * _keyDownRow and clear the _isRemovingDot and _overNum flags. They also move focus between octets on
 * arrow, dot and backspace keys through SwitchText. The TextChanged handlers pass the box and its
 * octet position to HandleIpText, which strips bad characters and dots, jumps ahead after three
 * digits up to 255, and for the first octet calls HandleFirstText to set the class flags.
 * Assigning Text raises TextChanged again, so HandleIpText runs again on its own edits, and _isRemovingDot
 * lets that nested call return early.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Evlelia.Common.Utils;
using log4net;

namespace Evlelia.Maintenance.View
{
    public partial class LinkCheckView
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(LinkCheckView));
        /// <summary>
        /// Set when a three-digit value in octet 1 to 3 exceeds 255. While it is set, the next
        /// in-range three-digit value clears it and leaves the caret in place instead of jumping.
        /// Every key press in an octet box clears it.
        /// </summary>
        private bool _overNum;
        /// <summary>
        /// Set just before HandleIpText removes a dot from the text. The nested TextChanged that
        /// the assignment raises sees it, clears it and returns, and key presses also clear it.
        /// </summary>
        private bool _isRemovingDot;
        /// <summary>
        /// 0 when the last key went to the source row and 1 for the other row. SwitchText uses it
        /// to pick the row, so an auto-advance after typing follows the row of the last key press.
        /// </summary>
        private int _keyDownRow;

        /// <summary>
        /// HandleFirstText sets these from the first octet of either row: A below 127, H at 127, B
        /// for 128–191, C for 192–223 and D for 224 and up, which matches the classful IPv4 split.
        /// A value of 1 means set and 0 means cleared.
        /// </summary>
        private int _flagA;
        private int _flagH;
        private int _flagB;
        private int _flagC;
        private int _flagD;

        public LinkCheckView()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 获取控件单一值和TextChanged事件
        /// </summary>
        private void IpFirst_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Each TextChanged handler passes its octet position, 1 to 4. HandleIpText uses it to
            // pick the next box and to apply the special rules for the last octet.
            TextBox textbox = sender as TextBox;
            HandleIpText(textbox,1);
        }


        private void IpSecond_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textbox = sender as TextBox;
            HandleIpText(textbox,2);
        }

        private void IpThird_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textbox = sender as TextBox;
            HandleIpText(textbox,3);

        }

        private void IpFourth_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textbox = sender as TextBox;
            HandleIpText(textbox,4);
        }
        /// <summary>
        /// 光标实现调向下一个控件
        /// </summary>
        private void IpFirst_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Both rows share this handler, so the sender's name decides the row, and any name
            // other than sourceIpFirst counts as the second row.
            TextBox tbName = sender as TextBox;
            if (tbName.Name == "sourceIpFirst")
            { _keyDownRow = 0; }
            else
            { _keyDownRow = 1; }
            // Both flags are cleared on every key press, so they only affect TextChanged events
            // raised with no key in between, such as the nested ones from HandleIpText's own
            // edits.
            _isRemovingDot = false;
            _overNum = false;
            // Right arrow, the main-keyboard period and the keypad decimal move to the next octet
            // only when the caret is at the end of the text; otherwise the arrow still moves
            // within the digits. e.Handled stays false here, so the key is still processed
            // afterwards.
            if (e.Key == Key.Right
                          || e.Key == Key.OemPeriod
                          || e.Key == Key.Decimal)
            {
                if (tbName.SelectionStart == tbName.Text.Length)
                {
                    SwitchText(1);
                }
            }
        }
        private void IpSecond_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            _isRemovingDot = false;
            _overNum = false;
            TextBox tbName = sender as TextBox;
            if (tbName.Name == "sourceIpSecond")
            { _keyDownRow = 0; }
            else
            { _keyDownRow = 1; }
            if (e.Key == Key.Right
                               || e.Key == Key.OemPeriod
                               || e.Key == Key.Decimal)
            {
                if (tbName.SelectionStart == tbName.Text.Length)
                {
                    SwitchText(2);
                }
            }
            else if (e.Key == Key.Left || e.Key == Key.Back)
            {
                // With the caret at the start, Left or Backspace jumps to the previous octet of
                // the same row. Marking the event handled stops the key from also acting in this
                // box.
                if (tbName.SelectionStart == 0)
                {
                    if (_keyDownRow == 0)
                    {
                        sourceIpFirst.Focus();
                    }
                    else
                    {
                        IpFirst.Focus();
                    }
                    e.Handled = true;
                }
            }

        }
        private void IpThird_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            _isRemovingDot = false;
            _overNum = false;
             TextBox tbName = sender as TextBox;
             if (tbName.Name == "sourceIpThird")
             { _keyDownRow = 0; }
             else
             { _keyDownRow = 1; }
             if (e.Key == Key.Right
                 || e.Key == Key.OemPeriod
                 || e.Key == Key.Decimal)
             {
                 if (tbName.SelectionStart == tbName.Text.Length)
                 {
                     SwitchText(3);
                 }
             }
             else if (e.Key == Key.Left || e.Key == Key.Back)
             {
                 if (tbName.SelectionStart == 0)
                 {
                     // SwitchText(n) focuses octet n+1, so passing 1 moves back to the second
                     // octet and puts the caret at its end.
                     SwitchText(1);
                     e.Handled = true;
                 }
             }
        }
        private void IpFourth_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            _isRemovingDot = false;
            _overNum = false;
            TextBox tbName = sender as TextBox;
            if (tbName.Name == "sourceIpFourth")
            { _keyDownRow = 0; }
            else
            { _keyDownRow = 1; }
           
             // The last octet has no next box, so only the backward move is handled, and focus
             // goes to the third octet without setting its SelectionStart.
             if (e.Key == Key.Left || e.Key == Key.Back)
            {
                if (tbName.SelectionStart == 0)
                {
                    if (_keyDownRow == 0)
                    {
                        sourceIpThird.Focus();
                    }
                    else
                    {
                        IpThird.Focus();
                    }
                    e.Handled = true;
                }
            }
        }
        /// <summary>
        /// The XAML wires these empty handlers to the sourceMacFirst, CustomACLMName, MacFirst and
        /// CustomACLNName boxes, so text and keys in those boxes pass through unchanged.
        /// </summary>
        private void sourceMacFirst_TextChanged(object sender, TextChangedEventArgs e)
        {
        }
        private void sourceMacSecond_TextChanged(object sender, TextChangedEventArgs e)
        {
        }
        private void sourceMacThird_TextChanged(object sender, TextChangedEventArgs e)
        {
        }
        private void sourceMacFourth_TextChanged(object sender, TextChangedEventArgs e)
        {
        }
        private void sourceMacFirst_PreviewKeyDown(object sender, KeyEventArgs e)
        {
        }
        private void sourceMacSecond_PreviewKeyDown(object sender, KeyEventArgs e)
        {
        }
        private void sourceMacThird_PreviewKeyDown(object sender, KeyEventArgs e)
        {
        }
        private void sourceMacFourth_PreviewKeyDown(object sender, KeyEventArgs e)
        {
        }
        /// <summary>
        /// 光标跳转
        /// </summary>
        public void SwitchText(int num)
        {
            try
            {
                // num is the position of the octet being left. The method focuses the octet after
                // it in the row chosen by _keyDownRow and puts the caret at the end; for
                // example, 3 goes from the third octet to the fourth. Values other than 1 to 3 do
                // nothing.
                if (_keyDownRow == 0)
                {
                    if (num == 1)
                    {
                        sourceIpSecond.Focus();
                        sourceIpSecond.SelectionStart = sourceIpSecond.Text.Length;
                    }
                    else if (num == 2)
                    {
                        sourceIpThird.Focus();
                        sourceIpThird.SelectionStart = sourceIpThird.Text.Length;

                    }
                    else if (num == 3)
                    {
                        sourceIpFourth.Focus();
                        sourceIpFourth.SelectionStart = sourceIpFourth.Text.Length;
                    }
                }
                else
                {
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
            }
            catch (Exception ex)
            {

                Lgr.Error(ex);
            }
            

        }
        /// <summary>
        /// IP处理
        /// </summary>
        private void HandleIpText(TextBox textBoxName,int octetPosition)
        {
            try
            {
                // Empty text, for example after deleting the last digit, needs no checks. This
                // check also ends the nested call raised when removing a lone dot leaves nothing.
                if (textBoxName.Text == "")
                {
                    return;
                }
                // Text with no dot that does not parse as uint holds some other character.
                // HandleInvalidChar rewrites it, and the nested TextChanged from that rewrite
                // checks the result again.
                if (IsOtherString(textBoxName))
                {
                    HandleInvalidChar(textBoxName);
                }
                else if (!IsOtherString(textBoxName))
                {

                    // Dots and auto-advance are only handled for text of up to three characters;
                    // longer text goes straight to the first-octet check.
                    if(textBoxName.Text.Length <= 3)
                    {
                        // This is the nested TextChanged raised by a dot removal below, so it
                        // returns and lets the outer call finish the work.
                        if (_isRemovingDot)
                        {
                            _isRemovingDot = false;
                            return;
                        }
                        // In octets 1 to 3 a dot is stripped, so 12. becomes 12. If the dot was
                        // the only character, the text is now empty and nothing more is done.
                        if (octetPosition != 4 && textBoxName.Text.Contains("."))
                        {
                            _isRemovingDot = true;
                            textBoxName.Text = textBoxName.Text.Replace(".", "");
                            if (textBoxName.Text == "")
                            {
                                return;
                            }
                        }
                        else if (octetPosition == 4 && textBoxName.Text.Contains("."))
                        {
                            // In the last octet the dot is stripped as well, and the caret is put
                            // back at the end of the shortened text.
                            _isRemovingDot = true;
                            textBoxName.Text = textBoxName.Text.Replace(".", "");
                            textBoxName.SelectionStart = textBoxName.Text.Length;
                        }
                        else
                        {
                            uint octetValue;

                            // Auto-advance happens only at exactly three digits. For example,
                            // typing 192 in the first octet parses to 192, which is at most 255,
                            // so focus moves to the second octet. Typing 300 sets _overNum
                            // instead, and the caret stays.
                            if (textBoxName.Text.Length == 3 && uint.TryParse(textBoxName.Text, out octetValue))
                            {
                                if (octetPosition == 1)
                                {
                                    if (octetValue > 255)
                                    {
                                        _overNum = true;
                                    }
                                    else
                                    {
                                        // The previous three-digit value was over 255 and no key
                                        // has cleared the flag since, so an in-range value stays
                                        // in this box with the caret at the end.
                                        if (_overNum)
                                        {
                                            _overNum = false;
                                            textBoxName.SelectionStart = textBoxName.Text.Length;

                                        }
                                        else
                                        {
                                            SwitchText(1);
                                        }
                                    }
                                }
                                else if (octetPosition == 2 || octetPosition == 3)
                                {
                                    if (octetValue > 255)
                                    {
                                        _overNum = true;
                                    }
                                    else
                                    {
                                        if (_overNum)
                                        {
                                            _overNum = false;
                                            textBoxName.SelectionStart = textBoxName.Text.Length;
                                        }
                                        else
                                        {
                                            // octetPosition is this box's octet, so SwitchText moves
                                            // focus to the octet after it.
                                            SwitchText(octetPosition);
                                        }
                                    }
                                }
                                else if (octetPosition == 4 && octetValue <= 255)
                                {
                                    // The last octet has nowhere to jump, so an in-range value
                                    // only keeps the caret at the end, and values over 255 are
                                    // left as typed.
                                    textBoxName.SelectionStart = textBoxName.Text.Length;
                                }
                            }
                        }
                    }
  
                    // Runs for the first octet of either row whenever the text has no bad
                    // character, including after a dot removal that leaves text and for text
                    // longer than three characters.
                    if (octetPosition == 1)
                    {
                        HandleFirstText(textBoxName);
                    }

                }
            }
            catch (Exception e)
            {

                Lgr.Error(e);
            }           

        }
        /// <summary>
        /// 判断TextChanged输入的值是否是字符串
        /// </summary>
        public bool IsOtherString(TextBox tbName)
        {
            // Returns true for text like 1a or a, which has no dot and is not a uint. Text that
            // holds a dot returns false, so HandleIpText's dot branches deal with it instead.
            uint num;
            return ((!tbName.Text.Contains(".")) && (!uint.TryParse(tbName.Text, NumberStyles.None, CultureInfo.InvariantCulture, out num)));
        }

        /// <summary>
        /// 非法值处理
        /// </summary>
        public void HandleInvalidChar(TextBox textBoxName)
        {
            // Removes the first bad character it finds, checking positions 0, 1 and 2 in turn; a
            // character is bad when it is neither a dot nor a digit. Examples: a1 becomes 1, 1a
            // becomes 1, 1a2 becomes 12 and 12a4 becomes 124. Only one character goes per call,
            // and the nested TextChanged from each assignment calls this again if another bad one
            // remains.
            uint num;
            if ((textBoxName.Text.Substring(0, 1) != ".") && (!uint.TryParse(textBoxName.Text.Substring(0, 1), out num)))
            {
                textBoxName.Text = textBoxName.Text.Substring(1, textBoxName.Text.Length - 1);
                textBoxName.SelectionStart = textBoxName.Text.Length; return;
            }
            if (((textBoxName.Text.Substring(1, 1) != ".") && (!uint.TryParse(textBoxName.Text.Substring(1, 1), out num))) && (textBoxName.Text.Length == 2))
            {
                textBoxName.Text = textBoxName.Text.Substring(0, 1);
                textBoxName.SelectionStart = textBoxName.Text.Length; return;
            }

            if (((textBoxName.Text.Substring(1, 1) != ".") && (!uint.TryParse(textBoxName.Text.Substring(1, 1), out num))) && (textBoxName.Text.Length == 3))
            {
                textBoxName.Text = textBoxName.Text.Substring(0, 1) + textBoxName.Text.Substring(2, 1);
                textBoxName.SelectionStart = textBoxName.Text.Length; return;
            }
            if (((textBoxName.Text.Substring(1, 1) != ".") && (!uint.TryParse(textBoxName.Text.Substring(1, 1), out num))) && (textBoxName.Text.Length == 4))
            {
                textBoxName.Text = textBoxName.Text.Substring(0, 1) + textBoxName.Text.Substring(2, 2);
                textBoxName.SelectionStart = textBoxName.Text.Length; return;
            }
            if (((textBoxName.Text.Substring(2, 1) != ".") && (!uint.TryParse(textBoxName.Text.Substring(2, 1), out num))) && (textBoxName.Text.Length == 3))
            {
                textBoxName.Text = textBoxName.Text.Substring(0, 2);
                textBoxName.SelectionStart = textBoxName.Text.Length; return;
            }
            if (((textBoxName.Text.Substring(2, 1) != ".") && (!uint.TryParse(textBoxName.Text.Substring(2, 1), out num))) && (textBoxName.Text.Length == 4))
            {
                textBoxName.Text = textBoxName.Text.Substring(0, 2) + textBoxName.Text.Substring(3, 1);
                textBoxName.SelectionStart = textBoxName.Text.Length; return;
            }
            // Reached when the length-specific cases do not match, for example when the bad
            // character lies past position 2 or the text has five or more characters. Only the
            // first three characters are kept, so 123a becomes 123, and 1a345 becomes 1a3 and then
            // 13 on the nested call.
            textBoxName.Text = textBoxName.Text.Substring(0, 3);
            textBoxName.SelectionStart = textBoxName.Text.Length;
          
        }
        /// <summary>
        /// IP第一个字段处理
        /// </summary>
        public void HandleFirstText(TextBox textBoxName)
        {
            // Every branch skips text that starts or ends with a dot. Any parse exception here
            // goes up to the catch in HandleIpText, which logs it.
            if ((!textBoxName.Text.StartsWith(".")) && (!textBoxName.Text.EndsWith("."))
                 && (int.Parse(textBoxName.Text) < 127))
            {
                // A value below 127 clears every other flag, but the other branches clear only
                // _flagA. So after 150 and then 200, both _flagB and _flagC stay 1 until a value
                // below 127 is entered.
                _flagA = 1;
                if ((((_flagB == 1) || (_flagC == 1)) || (_flagD == 1)) || (_flagH == 1))
                {
                    _flagB = 0;
                    _flagC = 0;
                    _flagD = 0;
                    _flagH = 0;
                }
                return;
            }
            if ((!textBoxName.Text.StartsWith(".")) && (!textBoxName.Text.EndsWith(".")) && (int.Parse(textBoxName.Text) == 127))
            {
                _flagH = 1;
                if (_flagA == 1)
                {
                    _flagA = 0;
                }
                return;
            }
            if ((!textBoxName.Text.StartsWith(".")) && (!textBoxName.Text.EndsWith("."))
                && ((int.Parse(textBoxName.Text) >= 128) && (int.Parse(textBoxName.Text) <= 191)))
            {
                _flagB = 1;
                if (_flagA == 1)
                {
                    _flagA = 0;
                }
                return;
            }
            if ((!textBoxName.Text.StartsWith(".")) && (!textBoxName.Text.EndsWith("."))
                && ((int.Parse(textBoxName.Text) >= 192) && (int.Parse(textBoxName.Text) <= 223)))
            {
                _flagC = 1;
                if (_flagA == 1)
                {
                    _flagA = 0;
                }
                return;
            }
            // This branch has no upper bound, so 224 and every larger number, including values
            // over 255 such as 300, set _flagD.
            if ((!textBoxName.Text.StartsWith(".")) && (!textBoxName.Text.EndsWith(".")) && (int.Parse(textBoxName.Text) >= 224))
            {
                _flagD = 1;
                if (_flagA == 1)
                {
                    _flagA = 0;
                }
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
        }
    }

    
}
