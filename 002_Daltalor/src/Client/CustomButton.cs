/*
 * Draws a clickable label as a rounded button with a vertical two-color gradient that is tinted by
 * mouse state. The mouse handlers only set the hover and pressed flags and invalidate, so all
 * drawing happens in OnPaint, which reads those flags. The rounded path is built in the
 * constructor and rebuilt on every resize, and OnPaint both fills and outlines it. A set Image is
 * drawn centered instead of the text.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Daltalor.Client
{
    /// <summary>
    /// As a Label with UserPaint set, it has no native button look; everything visible comes from
    /// OnPaint.
    /// </summary>
    public class CustomButton : Label
    {
        /// <summary>
        /// Checked before _isHovered in OnPaint, so the pressed darkening wins over the hover
        /// lightening.
        /// </summary>
        private bool _mouseDown = false;
        private bool _isHovered = false;
        private Color borderColor = Color.DarkGreen;
        private Color bkColorUp = Color.FromArgb(135, 235, 135);
        private Color bkColorDown = Color.FromArgb(30, 150, 30);
        /// <summary>
        /// The fill and the border stroke in OnPaint both use this path, which is rebuilt from
        /// ClientRectangle on each resize.
        /// </summary>
        private GraphicsPath _borderPath;
        private int cornerSize = 4;

        public Color BorderColor { get { return borderColor; } set { borderColor = value; } }
        public Color BackColorUp { get { return bkColorUp; } set { bkColorUp = value; } }
        public Color BackColorDown { get { return bkColorDown; } set { bkColorDown = value; } }
        /// <summary>
        /// The setter only stores the value and does not rebuild _borderPath, so a new radius shows
        /// after the next resize.
        /// </summary>
        public int CornerSize { get { return cornerSize; } set { cornerSize = value; } }

        public CustomButton()
            : base()
        {
            // ResizeRedraw repaints the whole control after a resize, and the double-buffering
            // flags draw off-screen to avoid flicker from the gradient.
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer , true);

            MouseLeave += new EventHandler(OnMouseLeave);
            // MouseHover fires only after the pointer rests on the control, so the hover tint
            // appears after a short delay; MouseLeave clears it.
            MouseHover += new EventHandler(OnMouseHover);
            MouseDown += new MouseEventHandler(OnMouseDown);
            MouseUp += new MouseEventHandler(OnMouseUp);

            Resize += new EventHandler(OnResize);

            // Builds the path before the first paint, because OnPaint needs it even if no resize
            // has happened yet.
            CalculateRegion();
        }

        private void OnMouseLeave(object sender, EventArgs e)
        {
            _isHovered = false;
            this.Invalidate();
        }

        private void OnMouseHover(object sender, EventArgs e)
        {
            _isHovered = true;
            this.Invalidate();
        }

        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            _mouseDown = true;
            this.Invalidate();
        }

        private void OnMouseUp(object sender, MouseEventArgs e)
        {
            _mouseDown = false;
            this.Invalidate();
        }

        private void OnResize(object sender, EventArgs e)
        {
            CalculateRegion();
            this.Invalidate();
        }

        private void CalculateRegion()
        {
            _borderPath = Utils.GenerateRoundCornersBorder(this.ClientRectangle, CornerSize, CornersPosition.All, 1);
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            pevent.Graphics.CompositingMode = CompositingMode.SourceOver;
            pevent.Graphics.CompositingQuality = CompositingQuality.HighQuality;
            pevent.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            pevent.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

            base.OnPaint(pevent);

            // A pressed button uses darker versions of both stored colors, a hovered one uses
            // lighter versions, and an idle one uses them unchanged.
            Color color1 = bkColorUp;
            Color color2 = bkColorDown;

            if (_mouseDown)
            {
                color1 = ControlPaint.Dark(bkColorUp, 0.2f);
                color2 = ControlPaint.Dark(bkColorDown, 0.2f);
            }
            else if (_isHovered)
            {
                color1 = ControlPaint.Light(bkColorUp, 0.1f);
                color2 = ControlPaint.Light(bkColorDown, 0.1f);
            }
            // At 90 degrees the gradient runs from color1 at the top to color2 at the bottom, and
            // only the inside of the rounded path is filled.
            using (LinearGradientBrush backBrush = new LinearGradientBrush(this.ClientRectangle, color1, color2, 90.0f))
            {
                pevent.Graphics.FillPath(backBrush, _borderPath);
            }

            if (Image != null)
            {
                
                // Makes white pixels of a copy transparent, so the assigned Image itself is left
                // unchanged.
                Bitmap bitmap = new Bitmap(Image);
                bitmap.MakeTransparent(Color.White);
                Image image = Utils.CenterImage(bitmap, this.Width, this.Height, Color.Transparent);
                pevent.Graphics.DrawImageUnscaled(image, this.ClientRectangle);
            }
            else
            {
                using (Brush textBrush = new SolidBrush(this.ForeColor))
                {
                    StringFormat sf = StringFormat.GenericDefault;
                    sf.Alignment = StringAlignment.Center;
                    sf.LineAlignment = StringAlignment.Center;
                    sf.Trimming = StringTrimming.EllipsisCharacter;
                    pevent.Graphics.DrawString(this.Text, this.Font, textBrush, this.ClientRectangle, sf);
                }
            }
            // The border is stroked last so it sits over the fill, the image and the text.
            using (Pen borderPen = new Pen(BorderColor, 1.0f))
            {
                pevent.Graphics.DrawPath(borderPen, _borderPath);
            }
        }
    }
}
