/*
 * Hosts a Dart Vt terminal with a skinned vertical scrollbar docked on the right, a hidden
 * horizontal bar and an Ssh component whose events are synchronized on this control. Scroll state
 * flows both ways: every paint of vt copies its VerticalScroll range and position into
 * customScrollbar, and a scroll on customScrollbar writes the bar's value back into
 * vt.AutoScrollPosition. InitializeComponent must run first, because the constructor reads vt and
 * customScrollbar right after it.
 */
#region using

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Dart.Ssh;
using Dart.Emulation;
using Evlelia.Console.Resources.VTScrollbar;

#endregion

namespace Evlelia.Console.Controls
{
    public class UserControlVT : UserControl
    {
        private int ScrollY;
        /// <summary>
        /// Container that owns vt and ssh, which are built with it, so Dispose releases both
        /// through it.
        /// </summary>
        private IContainer components;
        public Vt vt;
        public CustomScrollbar customScrollbar;
        public CtlScrollBarH.CtlScrollBarH ctlScrollBarH;
        public Ssh ssh;

        public UserControlVT()
        {
            InitializeComponent();
            // These run after InitializeComponent, so these values and the images below replace
            // the ones the designer code loaded from resources.
            customScrollbar.Minimum = vt.VerticalScroll.Minimum;
            customScrollbar.Maximum = vt.VerticalScroll.Maximum;
            customScrollbar.LargeChange = vt.VerticalScroll.LargeChange;
            customScrollbar.SmallChange = vt.VerticalScroll.SmallChange;
            customScrollbar.Value = vt.VerticalScroll.Value;
            customScrollbar.AutoScrollPosition = new Point(vt.AutoScrollPosition.X, vt.AutoScrollPosition.Y);
            customScrollbar.UpArrowImage = Resource.star_arrowup;
            customScrollbar.ThumbTopImage = Resource.star_top;
            customScrollbar.ThumbTopSpanImage = Resource.star_topspan;
            customScrollbar.ThumbMiddleImage = Resource.star_middle;
            customScrollbar.ThumbBottomSpanImage = Resource.star_bottomspan;
            customScrollbar.ThumbBottomImage = Resource.star_bottom;
            customScrollbar.DownArrowImage = Resource.star_arrowdown;
        }

        private void customScrollbar_Scroll(object sender, System.EventArgs e)
        {
            // Refreshes Maximum from vt before Value is read, then scrolls vt vertically to that
            // value with the horizontal offset set to zero.
            customScrollbar.Maximum = ScrollY = vt.VerticalScroll.Maximum;
            ScrollY = customScrollbar.Value;
            vt.AutoScrollPosition = new Point(0, customScrollbar.Value);
        }

        private void vt_Paint(object sender, PaintEventArgs e)
        {
            // Makes vt 20 pixels wider than this control and 20 pixels taller, or 34 when its
            // horizontal scrollbar shows. With vt placed at (-2,-12), its right and bottom edges
            // then fall outside the visible area. At 787x407, vt becomes 807x427 or 807x441.
            vt.Width = Width + 20;
            vt.Height = vt.HorizontalScroll.Visible ? Height + 34 : Height + 20;
            customScrollbar.Minimum = vt.VerticalScroll.Minimum;
            customScrollbar.Maximum = vt.VerticalScroll.Maximum;
            customScrollbar.LargeChange = vt.VerticalScroll.LargeChange;
            customScrollbar.SmallChange = vt.VerticalScroll.SmallChange;
            customScrollbar.Value = vt.VerticalScroll.Value;
            customScrollbar.AutoScrollPosition = new Point(vt.AutoScrollPosition.X, vt.AutoScrollPosition.Y);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof (UserControlVT));
            vt = new Vt(components);
            ssh = new Ssh(components);
            customScrollbar = new CustomScrollbar();
            ctlScrollBarH = new CtlScrollBarH.CtlScrollBarH();
            SuspendLayout();
            // 
            // vt
            // 
            vt.AutoScrollMinSize = new Size(732, 1452);
            vt.CursorColor = Color.DarkGray;
            vt.Location = new Point(-2, -12);
            vt.Name = "vt";
            vt.Size = new Size(742, 371);
            vt.TabIndex = 0;
            vt.Paint += new PaintEventHandler(vt_Paint);
            // 
            // ssh
            // 
            ssh.SynchronizingObject = this;
            // 
            // customScrollbar
            // 
            customScrollbar.ChannelColor = Color.FromArgb(128, 255, 255);
            customScrollbar.Dock = DockStyle.Right;
            customScrollbar.DownArrowImage = ((Image) (resources.GetObject("customScrollbar.DownArrowImage")));
            customScrollbar.LargeChange = 10;
            customScrollbar.Location = new Point(777, 0);
            customScrollbar.Maximum = 100;
            customScrollbar.Minimum = 0;
            customScrollbar.MinimumSize = new Size(1, 92);
            customScrollbar.Name = "customScrollbar";
            customScrollbar.Size = new Size(10, 397);
            customScrollbar.SmallChange = 1;
            customScrollbar.TabIndex = 1;
            customScrollbar.ThumbBottomImage = ((Image) (resources.GetObject("customScrollbar.ThumbBottomImage")));
            customScrollbar.ThumbBottomSpanImage = ((Image) (resources.GetObject("customScrollbar.ThumbBottomSpanImage")));
            customScrollbar.ThumbMiddleImage = ((Image) (resources.GetObject("customScrollbar.ThumbMiddleImage")));
            customScrollbar.ThumbTopImage = ((Image) (resources.GetObject("customScrollbar.ThumbTopImage")));
            customScrollbar.ThumbTopSpanImage = ((Image) (resources.GetObject("customScrollbar.ThumbTopSpanImage")));
            customScrollbar.UpArrowImage = ((Image) (resources.GetObject("customScrollbar.UpArrowImage")));
            customScrollbar.Value = 0;
            customScrollbar.Scroll += new System.EventHandler(customScrollbar_Scroll);
            // 
            // ctlScrollBarH
            // 
            ctlScrollBarH.ChannelColor = Color.FromArgb(128, 255, 255);
            ctlScrollBarH.Dock = DockStyle.Bottom;
            ctlScrollBarH.DownArrowImage = ((Image) (resources.GetObject("ctlScrollBarH.DownArrowImage")));
            ctlScrollBarH.LargeChange = 10;
            ctlScrollBarH.Location = new Point(0, 397);
            ctlScrollBarH.Maximum = 100;
            ctlScrollBarH.Minimum = 0;
            ctlScrollBarH.MinimumSize = new Size(86, 1);
            ctlScrollBarH.Name = "ctlScrollBarH";
            ctlScrollBarH.Size = new Size(787, 10);
            ctlScrollBarH.SmallChange = 1;
            ctlScrollBarH.TabIndex = 2;
            ctlScrollBarH.ThumbBottomImage = ((Image) (resources.GetObject("ctlScrollBarH.ThumbBottomImage")));
            ctlScrollBarH.ThumbBottomSpanImage = ((Image) (resources.GetObject("ctlScrollBarH.ThumbBottomSpanImage")));
            ctlScrollBarH.ThumbMiddleImage = ((Image) (resources.GetObject("ctlScrollBarH.ThumbMiddleImage")));
            ctlScrollBarH.ThumbTopImage = ((Image) (resources.GetObject("ctlScrollBarH.ThumbTopImage")));
            ctlScrollBarH.ThumbTopSpanImage = ((Image) (resources.GetObject("ctlScrollBarH.ThumbTopSpanImage")));
            ctlScrollBarH.UpArrowImage = ((Image) (resources.GetObject("ctlScrollBarH.UpArrowImage")));
            ctlScrollBarH.Value = 0;
            ctlScrollBarH.Visible = false;
            // 
            // UserControlVT
            // 
            AutoScaleDimensions = new SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoSize = false;
            Controls.Add(customScrollbar);
            Controls.Add(ctlScrollBarH);
            Controls.Add(vt);
            Name = "UserControlVT";
            Size = new Size(787, 407);
            ResumeLayout(false);
        }
    }
}
