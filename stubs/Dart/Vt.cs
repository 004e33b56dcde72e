/*
 * Stand-in for Dart.Emulation's Vt (Dart PowerTCP terminal emulator, commercial, not served): a
 * plain VT100 screen as a WinForms control. Write puts what the session sends on the screen
 * (printable text, CR, LF, BS, TAB and the ESC [ cursor/erase sequences; other sequences are
 * dropped); typed keys are raised as UserInput, the text the session must be sent. Lines that
 * scroll off the top are kept up to BufferRows. The terminal option properties are held for the
 * console's property dialog and its settings file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace Dart.Emulation
{
    public enum CursorKeys { Normal, Application }
    public enum CursorStyle { Block, BlinkingBlock, Underline, BlinkingUnderline, Hidden }
    public enum TerminalType { VT100, VT220, VT320, ANSI, Xterm }
    public enum Scroll { Jump, Smooth }
    public enum KeyPad { Numeric, Application }
    public enum NationalCharSet { Ascii, British, Dutch, Finnish, French, FrenchCanadian, German, Italian, Norwegian, Spanish, Swedish, Swiss }

    public class InputEventArgs : EventArgs
    {
        public InputEventArgs(string text) { Text = text; }
        public string Text { get; private set; }
    }

    public class Vt : ScrollableControl
    {
        private readonly List<char[]> _scrollback = new List<char[]>();
        private char[][] _screen;
        private int _row, _col, _rows = 24, _columns = 80;
        private readonly StringBuilder _escape = new StringBuilder();
        private bool _inEscape;

        public Vt()
        {
            Font = new Font(FontFamily.GenericMonospace, 10f);
            BackColor = Color.Black;
            ForeColor = Color.White;
            DoubleBuffered = true;
            ResetScreen();
        }

        public Vt(IContainer container) : this()
        {
            container.Add(this);
        }

        #region terminal options
        public string Answer { get; set; } = string.Empty;
        public bool AutoRepeat { get; set; } = true;
        public bool AutoWrap { get; set; } = true;
        public bool Bell { get; set; } = true;
        public int BufferRows { get; set; } = 500;
        public int AutoScrollRowPosition { get; set; }
        public string StatusLine { get; set; } = string.Empty;
        public string Tabs { get; set; } = string.Empty;
        public Encoding Encoding { get; set; } = Encoding.Default;
        public CursorKeys CursorKeys { get; set; }
        public CursorStyle CursorStyle { get; set; }
        public TerminalType TerminalType { get; set; }
        public Scroll ScrollType { get; set; }
        public KeyPad KeyPad { get; set; }
        public NationalCharSet NationalCharSet { get; set; }
        public Color CursorColor { get; set; } = Color.DarkGray;

        public int Columns
        {
            get { return _columns; }
            set { _columns = Math.Max(1, value); ResetScreen(); }
        }

        public int Rows
        {
            get { return _rows; }
            set { _rows = Math.Max(1, value); ResetScreen(); }
        }
        #endregion

        /// <summary>Raised with the text a typed key must send to the session.</summary>
        public event EventHandler<InputEventArgs> UserInput;

        /// <summary>Shows bytes sent by the session (decoded with Encoding).</summary>
        public void Write(byte[] data)
        {
            Write(Encoding.GetString(data));
        }

        public void Write(string text)
        {
            lock (_scrollback)
            {
                foreach (char c in text) Put(c);
            }
            if (IsHandleCreated) BeginInvoke((Action)Invalidate);
        }

        /// <summary>The screen as text, one line per row, trailing blanks removed.</summary>
        public string ScreenText
        {
            get
            {
                lock (_scrollback)
                {
                    var sb = new StringBuilder();
                    foreach (var line in _screen) sb.Append(new string(line).TrimEnd()).Append('\n');
                    return sb.ToString();
                }
            }
        }

        private void ResetScreen()
        {
            _screen = new char[_rows][];
            for (int i = 0; i < _rows; i++) _screen[i] = Blank();
            _row = _col = 0;
        }

        private char[] Blank()
        {
            var line = new char[_columns];
            for (int i = 0; i < line.Length; i++) line[i] = ' ';
            return line;
        }

        private void Put(char c)
        {
            if (_inEscape)
            {
                _escape.Append(c);
                if (_escape.Length == 1 && c != '[') { _inEscape = false; _escape.Clear(); }
                else if (_escape.Length > 1 && c >= '@' && c <= '~') { Csi(_escape.ToString(1, _escape.Length - 2), c); _inEscape = false; _escape.Clear(); }
                return;
            }
            switch (c)
            {
                case '\x1b': _inEscape = true; return;
                case '\r': _col = 0; return;
                case '\n': LineFeed(); return;
                case '\b': if (_col > 0) _col--; return;
                case '\t': _col = Math.Min(_columns - 1, (_col / 8 + 1) * 8); return;
                case '\a': return;
            }
            if (c < ' ') return;
            if (_col >= _columns)
            {
                if (!AutoWrap) return;
                _col = 0;
                LineFeed();
            }
            _screen[_row][_col++] = c;
        }

        private void LineFeed()
        {
            if (_row < _rows - 1) { _row++; return; }
            _scrollback.Add(_screen[0]);
            if (_scrollback.Count > BufferRows) _scrollback.RemoveAt(0);
            Array.Copy(_screen, 1, _screen, 0, _rows - 1);
            _screen[_rows - 1] = Blank();
        }

        private void Csi(string args, char final)
        {
            string[] parts = args.TrimStart('?').Split(';');
            int p0 = parts.Length > 0 && int.TryParse(parts[0], out p0) ? p0 : 0;
            int p1 = parts.Length > 1 && int.TryParse(parts[1], out p1) ? p1 : 0;
            int n = Math.Max(1, p0);
            switch (final)
            {
                case 'A': _row = Math.Max(0, _row - n); break;
                case 'B': _row = Math.Min(_rows - 1, _row + n); break;
                case 'C': _col = Math.Min(_columns - 1, _col + n); break;
                case 'D': _col = Math.Max(0, _col - n); break;
                case 'H':
                case 'f':
                    _row = Math.Min(_rows - 1, Math.Max(1, p0) - 1);
                    _col = Math.Min(_columns - 1, Math.Max(1, p1) - 1);
                    break;
                case 'J':
                    if (p0 == 2) { for (int i = 0; i < _rows; i++) _screen[i] = Blank(); }
                    else { EraseLine(_col, _columns); for (int i = _row + 1; i < _rows; i++) _screen[i] = Blank(); }
                    break;
                case 'K':
                    if (p0 == 1) EraseLine(0, _col + 1);
                    else if (p0 == 2) EraseLine(0, _columns);
                    else EraseLine(_col, _columns);
                    break;
            }
        }

        private void EraseLine(int from, int to)
        {
            for (int i = from; i < to && i < _columns; i++) _screen[_row][i] = ' ';
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            string[] lines;
            int cursorRow, cursorCol;
            lock (_scrollback)
            {
                lines = new string[_rows];
                for (int i = 0; i < _rows; i++) lines[i] = new string(_screen[i]);
                cursorRow = _row;
                cursorCol = _col;
            }
            Size cell = TextRenderer.MeasureText("W", Font, Size.Empty, TextFormatFlags.NoPadding);
            using (var brush = new SolidBrush(ForeColor))
            {
                for (int i = 0; i < lines.Length; i++)
                {
                    e.Graphics.DrawString(lines[i], Font, brush, 0, i * cell.Height);
                }
            }
            if (CursorStyle != CursorStyle.Hidden)
            {
                using (var cursor = new SolidBrush(CursorColor))
                {
                    e.Graphics.FillRectangle(cursor, cursorCol * cell.Width, cursorRow * cell.Height + cell.Height - 2, cell.Width, 2);
                }
            }
        }

        protected override bool IsInputKey(Keys keyData)
        {
            return true;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            string seq = null;
            string cursorPrefix = CursorKeys == CursorKeys.Application ? "\x1bO" : "\x1b[";
            switch (e.KeyCode)
            {
                case Keys.Up: seq = cursorPrefix + "A"; break;
                case Keys.Down: seq = cursorPrefix + "B"; break;
                case Keys.Right: seq = cursorPrefix + "C"; break;
                case Keys.Left: seq = cursorPrefix + "D"; break;
                case Keys.Delete: seq = "\x7f"; break;
            }
            if (seq != null)
            {
                OnUserInput(seq);
                e.Handled = true;
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            OnUserInput(e.KeyChar == '\r' ? "\r\n" : e.KeyChar.ToString());
            e.Handled = true;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
        }

        private void OnUserInput(string text)
        {
            if (UserInput != null) UserInput(this, new InputEventArgs(text));
        }
    }
}
