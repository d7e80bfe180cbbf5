/*
 * Draws a tab control entirely by hand. The background pass fills the control with its own
 * BackColor, draws a coloured stripe along the bottom edge of the tab strip and adds small rounded
 * fills in the stripe colour at two left-hand corners. The foreground pass fills each unselected
 * CustomTabPage header with its idle or hover colour and then has the page draw its own header.
 * Mouse events keep each page's IsHovered flag current. Hover, selection, resize and scroll
 * changes all invalidate the whole control, so both passes run again with the new state.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Daltalor.Client
{
    /// <summary>
    /// It's a custom <see cref="TabControl"/> that supports direct rendering on the tab pages.
    /// </summary>
    public class CustomTabControl : TabControl
    {
        /// <summary>
        /// Extra pixels to leave below header text; this control never reads the value and only
        /// stores it for other code.
        /// </summary>
        public int BelowTextOffset { get { return _belowTextOffset; } set { _belowTextOffset = value; } }
        /// <summary>
        /// Hides the inherited BackColor, so the designer edits this field and the background pass
        /// paints with it, while the base property keeps its own value.
        /// </summary>
        [Browsable(true)]
        public new Color BackColor { get { return _backColor; } set { _backColor = value; } }
        /// <summary>
        /// Hides the inherited ImageList; the constructor nulls the base one, so the native control
        /// reserves no image space and these images are only held for other code to read.
        /// </summary>
        [Browsable(true)]
        public new ImageList ImageList { get { return _imageList; } set { _imageList = value; } }
        [Browsable(true)]
        public ImageList SelectedImageList { get { return _selectedImageList; } set { _selectedImageList = value; } }
        /// <summary>
        /// Stripe and corner settings have plain setters with no Invalidate, so a change shows at
        /// the next repaint.
        /// </summary>
        public Color StripeColor { get { return _stripeColor; } set { _stripeColor = value; } }
        public int StripeHeight { get { return _stripeHeight; } set { _stripeHeight = value; } }
        public int CornerSize { get { return _cornerSize; } set { _cornerSize = value; } }

        /// <summary>
        /// Win32 scroll message IDs that WndProc watches so it can repaint after scrolling.
        /// </summary>
        private const Int32 WM_HSCROLL = 0x0114;
        private const Int32 WM_VSCROLL = 0x0115;
        private int _belowTextOffset = 10;
        private Color _backColor = Color.White;
        private Color _stripeColor = Color.Black;
        private int _stripeHeight = 8;
        private int _cornerSize = 4;
        /// <summary>
        /// True only while the pointer is inside the control and entered with no mouse button held;
        /// MouseMove uses it to decide whether any tab counts as hovered.
        /// </summary>
        private bool _isHovering;
        private ImageList _imageList;
        private ImageList _selectedImageList;

        public CustomTabControl()
        {
            // UserPaint with the double-buffer styles routes all drawing through OnPaintBackground
            // and OnPaint into one off-screen buffer, and ResizeRedraw repaints the whole control
            // on resize.
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            base.ImageList = null;
            this.Resize += new EventHandler(OnResize);
            SelectedIndexChanged += new EventHandler(CustomTabControl_SelectedIndexChanged);
            this.MouseEnter += new EventHandler(CustomTabControl_MouseEnter);
            this.MouseLeave += new EventHandler(CustomTabControl_MouseLeave);
            this.MouseMove += new MouseEventHandler(CustomTabControl_MouseMove);
        }

        /// <summary>
        /// Recomputes IsHovered for every custom page, so at most one page whose tab rectangle
        /// holds the pointer is marked, and none while _isHovering is false.
        /// </summary>
        void CustomTabControl_MouseMove(object sender, MouseEventArgs e)
        {
            for (int i = 0; i < this.TabPages.Count; i++)
            {
                CustomTabPage tabPage = this.TabPages[i] as CustomTabPage;
                if (tabPage != null)
                {
                    Rectangle tabBounds = GetTabRect(i);
                    tabPage.IsHovered = _isHovering && tabBounds.Contains(e.Location);
                }
            }

            // Repaints the whole control on every mouse move, so hover colours follow the pointer
            // at once.
            this.Invalidate();
        }

        /// <summary>
        /// Clears the flag and every page's hover state so no tab stays highlighted once the
        /// pointer is outside.
        /// </summary>
        void CustomTabControl_MouseLeave(object sender, EventArgs e)
        {
            _isHovering = false;

            for (int i = 0; i < this.TabPages.Count; i++)
            {
                CustomTabPage tabPage = this.TabPages[i] as CustomTabPage;
                if (tabPage != null)
                {
                    tabPage.IsHovered = false;
                }
            }
        }

        void CustomTabControl_MouseEnter(object sender, EventArgs e)
        {
            // Hover tracking starts only when no button is down, so a drag that enters the control
            // highlights no tab until the pointer leaves and comes back.
            this._isHovering = Control.MouseButtons == MouseButtons.None;
        }

        void CustomTabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.Invalidate();
        }

        void OnResize(object sender, EventArgs e)
        {
            this.Invalidate();
        }

        /// <summary>
        /// Renders the background of the control and the tab pages.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            // Background pass: drawing settings, then the full clip fill, then the stripe and
            // corner pieces, all drawn before OnPaint draws over them.
            pevent.Graphics.CompositingMode = CompositingMode.SourceOver;
            pevent.Graphics.CompositingQuality = CompositingQuality.GammaCorrected;
            pevent.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            pevent.Graphics.SmoothingMode = SmoothingMode.Default;

            using (Brush backgroundBrush = new SolidBrush(this.BackColor))
            {
                pevent.Graphics.FillRectangle(backgroundBrush, pevent.ClipRectangle);
            }

            if (_stripeHeight > 0)
            {
                // The stripe sits at the bottom of the tab strip and spans the full width; with
                // ItemSize.Height 30 and StripeHeight 8 it covers y 22 to 30.
                Rectangle stripeRect = new Rectangle(0, this.ItemSize.Height - StripeHeight, this.Width, StripeHeight);
                Brush stripeBrush = new SolidBrush(StripeColor);
                try
                {
                    pevent.Graphics.FillRectangle(stripeBrush, stripeRect);
                }
                finally
                {
                    if (stripeBrush != null) ((IDisposable)stripeBrush).Dispose();
                }

                // Unless a start page is selected, fills the small wedge between the top-left
                // corner of the page area and a quarter arc, giving a curved join from the stripe
                // down the left edge; with CornerSize 4 and ItemSize.Height 30 the arc's box is 8
                // by 8 at (0,30).
                if (!(SelectedTab is CustomStartTabPage))
                {
                    GraphicsPath p = new GraphicsPath();
                    p.AddLine(0, this.ItemSize.Height, CornerSize, this.ItemSize.Height);
                    p.AddArc(0, this.ItemSize.Height, 2 * CornerSize, 2 * CornerSize, 180, 90);
                    p.AddLine(0, this.ItemSize.Height + CornerSize, 0, this.ItemSize.Height);
                    p.CloseAllFigures();

                    pevent.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                    Brush b = new SolidBrush(_stripeColor);
                    try
                    {
                        pevent.Graphics.FillPath(b, p);
                        Pen o = new Pen(b);
                        try
                        {
                            // Redraws the wedge's two straight edges so antialiasing leaves no
                            // pale seam against the stripe and the left border.
                            pevent.Graphics.DrawLine(o, 0, this.ItemSize.Height, CornerSize - 2, this.ItemSize.Height);
                            pevent.Graphics.DrawLine(o, 0, this.ItemSize.Height + CornerSize - 2, 0, this.ItemSize.Height);
                        }
                        finally
                        {
                            if (o != null) ((IDisposable)o).Dispose();
                        }
                    }
                    finally
                    {
                        if (b != null) ((IDisposable)b).Dispose();
                    }
                }

                GraphicsPath p1 = new GraphicsPath();
                // The bottom-left corner uses a radius one pixel larger than CornerSize; with
                // CornerSize 4, c1 is 5 and the arc's box is 10 by 10 at the control's
                // bottom-left.
                int c1 = CornerSize + 1;
                p1.AddLine(0, this.Height, 0, this.Height - c1);
                // Sweeps 90 degrees from 90, the lower-left quarter, so the fill covers the area
                // outside the curve and rounds the corner off in the stripe colour.
                p1.AddArc(0, this.Height - 2 * c1, 2 * c1, 2 * c1, 90, 90);
                p1.AddLine(c1, this.Height, 0, this.Height);
                p1.CloseAllFigures();

                pevent.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                Brush b1 = new SolidBrush(_stripeColor);
                Pen o1;
                try
                {
                    pevent.Graphics.FillPath(b1, p1);
                    o1 = new Pen(b1);
                    try
                    {
                        pevent.Graphics.DrawLine(o1, 0, this.Height, 0, this.Height - c1 + 2);
                        pevent.Graphics.DrawLine(o1, c1 - 2, this.Height, 0, this.Height);
                    }
                    finally
                    {
                        if (o1 != null) ((IDisposable)o1).Dispose();
                    }
                }
                finally
                {
                    if (b1 != null) ((IDisposable)b1).Dispose();
                }
            }
        }

        /// <summary>
        /// Renders the tab pages.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.CompositingMode = CompositingMode.SourceOver;
            e.Graphics.CompositingQuality = CompositingQuality.HighQuality;
            e.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

            for (int i = 0; i < this.TabPages.Count; i++)
            {
                CustomTabPage tabPage = this.TabPages[i] as CustomTabPage;
                if (tabPage != null)
                {
                    // Tabs whose rectangle starts left of or above the origin, as with tabs
                    // scrolled out of view, get no drawing at all.
                    Rectangle tabBounds = GetTabRect(i);
                    if (tabBounds.Left >= 0 && tabBounds.Top >= 0)
                    {
                        // Draw background for tab page that is not selected
                        if (!tabPage.IsSelected)
                        {
                            Color backColor = tabPage.IsHovered ? tabPage.HoverBackColor : tabPage.IdleBackColor;
                            Rectangle backBounds = new Rectangle(tabBounds.Location, tabBounds.Size);

                            // Shortens the fill by the stripe height plus 4 so it stops above the
                            // stripe; a 30-pixel tab with an 8-pixel stripe gets an 18-pixel fill.
                            backBounds.Height -= this._stripeHeight + 4;
                            // Plain custom pages have their fill moved 2 pixels left and widened
                            // by 2 to cover the gap beside the tab; start and image pages keep
                            // their exact rectangle.
                            if (!(tabPage is CustomStartTabPage) && !(tabPage is CustomImageTabPage))
                            {
                                backBounds.Offset(-2, 0);
                                backBounds.Width += 2;
                            }
                            using (Brush backBrush = new SolidBrush(backColor))
                            {
                                e.Graphics.FillRectangle(backBrush, backBounds);
                            }
                        }
                        if (tabBounds.Width > 0 && tabBounds.Height > 0)
                        {
                            // Each page draws its own header text and images over the background
                            // just filled.
                            tabPage.PaintTabPageHeader(tabBounds, e.Graphics);

                        }
                    }
                }
            }
        }

        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            // Repaint after horizontal and vertical scroll events.
            if ((m.Msg == WM_HSCROLL) || (m.Msg == WM_VSCROLL))
            {
                // Lets the base control do the scroll first, so the repaint uses the new tab
                // positions.
                base.WndProc(ref m);

                Invalidate();
            }
            else
            {
                base.WndProc(ref m);
            }
        }

    }

}
