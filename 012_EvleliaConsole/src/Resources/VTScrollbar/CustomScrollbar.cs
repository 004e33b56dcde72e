/*
 * The skinned scrollbar beside the VT terminal (vertical: CustomScrollbar; horizontal:
 * CtlScrollBarH.CtlScrollBarH). Both draw their channel, arrow and thumb images, and move Value
 * by SmallChange on an arrow click, by LargeChange on a channel click, or by dragging the thumb,
 * raising Scroll after each move.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Evlelia.Console.Resources.VTScrollbar
{
    /// <summary>
    /// Works along one axis chosen by Vertical: Length is the size along that axis and Thickness
    /// the size across it, and Thickness also sets the square arrow buttons at each end.
    /// </summary>
    public class SkinScrollbarBase : UserControl
    {
        private int _minimum, _maximum = 100, _value, _largeChange = 10, _smallChange = 1;
        private bool _dragging;
        private int _dragOffset;

        protected SkinScrollbarBase(bool vertical)
        {
            Vertical = vertical;
            // Double buffering lets OnPaint redraw the whole control on every Invalidate without
            // flicker while the thumb is dragged.
            DoubleBuffered = true;
        }

        protected bool Vertical { get; private set; }

        public event EventHandler Scroll;

        public Color ChannelColor { get; set; } = Color.Gray;
        public Image UpArrowImage { get; set; }
        public Image DownArrowImage { get; set; }
        public Image ThumbTopImage { get; set; }
        public Image ThumbTopSpanImage { get; set; }
        public Image ThumbMiddleImage { get; set; }
        public Image ThumbBottomSpanImage { get; set; }
        public Image ThumbBottomImage { get; set; }

        public int Minimum { get { return _minimum; } set { _minimum = value; Invalidate(); } }
        public int Maximum { get { return _maximum; } set { _maximum = value; Invalidate(); } }
        public int LargeChange { get { return _largeChange; } set { _largeChange = Math.Max(1, value); Invalidate(); } }
        /// <summary>
        /// Both step sizes are kept at 1 or more; only LargeChange repaints, because it changes
        /// MaxValue and the thumb size.
        /// </summary>
        public int SmallChange { get { return _smallChange; } set { _smallChange = Math.Max(1, value); } }

        [DefaultValue(0)]
        public int Value
        {
            get { return _value; }
            // Value is clamped to Minimum..MaxValue, so with the defaults (0, 100, LargeChange 10)
            // the largest reachable Value is 91.
            set { _value = Math.Max(_minimum, Math.Min(MaxValue, value)); Invalidate(); }
        }

        /// <summary>
        /// MaxValue is Maximum - LargeChange + 1, never below Minimum: the thumb covers LargeChange
        /// values, so at MaxValue its far end reaches Maximum.
        /// </summary>
        private int MaxValue { get { return Math.Max(_minimum, _maximum - _largeChange + 1); } }
        private int Length { get { return Vertical ? Height : Width; } }
        private int Thickness { get { return Vertical ? Width : Height; } }
        /// <summary>
        /// Track is the channel between the two arrow buttons, at least 1; a vertical bar 20 wide
        /// and 200 high has Track 200 - 2*20 = 160.
        /// </summary>
        private int Track { get { return Math.Max(1, Length - 2 * Thickness); } }

        private int ThumbLength
        {
            get
            {
                int range = Math.Max(1, _maximum - _minimum + 1);
                // The thumb takes LargeChange's share of the whole range, bounded by Thickness and
                // Track: with Track 160 and range 101, 160*10/101 = 15 is raised to 20.
                return Math.Max(Thickness, Math.Min(Track, Track * _largeChange / range));
            }
        }

        private int ThumbStart
        {
            get
            {
                int span = MaxValue - _minimum;
                // Maps Value linearly onto the free part of the track: with thumb 20 and MaxValue
                // 91, Value 45 gives 20 + 140*45/91 = 89, and Value 91 gives 160, so the thumb
                // ends at the down arrow.
                return Thickness + (span <= 0 ? 0 : (Track - ThumbLength) * (_value - _minimum) / span);
            }
        }

        private Rectangle Part(int start, int length)
        {
            return Vertical ? new Rectangle(0, start, Width, length) : new Rectangle(start, 0, length, Height);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (var channel = new SolidBrush(ChannelColor))
            {
                e.Graphics.FillRectangle(channel, ClientRectangle);
            }
            Draw(e.Graphics, UpArrowImage, Part(0, Thickness));
            Draw(e.Graphics, DownArrowImage, Part(Length - Thickness, Thickness));
            Draw(e.Graphics, ThumbMiddleImage, Part(ThumbStart, ThumbLength));
        }

        private static void Draw(Graphics g, Image image, Rectangle r)
        {
            if (image != null && r.Width > 0 && r.Height > 0)
            {
                g.DrawImage(image, r);
            }
        }

        private int Pos(MouseEventArgs e) { return Vertical ? e.Y : e.X; }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            int p = Pos(e);
            // The arrow zones are tested first, then the channel before and after the thumb; a
            // press on the thumb starts a drag and remembers the grab point, so the thumb does not
            // jump.
            if (p < Thickness) MoveTo(_value - _smallChange);
            else if (p >= Length - Thickness) MoveTo(_value + _smallChange);
            else if (p < ThumbStart) MoveTo(_value - _largeChange);
            else if (p >= ThumbStart + ThumbLength) MoveTo(_value + _largeChange);
            else { _dragging = true; _dragOffset = p - ThumbStart; }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!_dragging) return;
            int free = Math.Max(1, Track - ThumbLength);
            // This is the inverse of ThumbStart: a thumb top of 89 gives (89 - 20)*91/140 = 44
            // after integer division, and positions past either end are clamped by the Value
            // setter.
            MoveTo(_minimum + (Pos(e) - _dragOffset - Thickness) * (MaxValue - _minimum) / free);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            _dragging = false;
        }

        private void MoveTo(int value)
        {
            Value = value;
            // Scroll is raised after every move, even one that clamping left at the same Value,
            // such as an up-arrow click at Minimum.
            if (Scroll != null) Scroll(this, EventArgs.Empty);
        }
    }

    public class CustomScrollbar : SkinScrollbarBase
    {
        /// <summary>
        /// Passing true makes Length follow Height, so the arrows sit at the top and bottom.
        /// </summary>
        public CustomScrollbar() : base(true) { }
    }
}

// UserControlVT names it CtlScrollBarH.CtlScrollBarH: a namespace of its own, outside the
// console's namespaces (it reaches it through its enclosing namespaces).
namespace CtlScrollBarH
{
    public class CtlScrollBarH : Evlelia.Console.Resources.VTScrollbar.SkinScrollbarBase
    {
        /// <summary>
        /// Passing false makes Length follow Width, so the arrows sit at the left and right ends.
        /// </summary>
        public CtlScrollBarH() : base(false) { }
    }
}
