/*
 * A toolbar button that paints itself. It fills the content area with a background that turns
 * light gray while the mouse is over an enabled button. It draws the text centered in a strip
 * along the bottom, then the image in the space above. The enter and leave handlers set a shared
 * hover flag and invalidate, so OnPaint reruns with the new color.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Daltalor.Client
{
    public class CustomToolStripButton : ToolStripButton
    {
        /// <summary>
        /// Written only by the MouseEnter/MouseLeave handlers and read only in OnPaint to pick the
        /// background color.
        /// </summary>
        private bool _hovered;

        public CustomToolStripButton() : this(string.Empty) { }
        public CustomToolStripButton(string text) : base(text)
        {
            this.MouseEnter += CustomToolStripButton_MouseEnter;
            this.MouseLeave += CustomToolStripButton_MouseLeave;
        }

        private void CustomToolStripButton_MouseLeave(object sender, EventArgs e)
        {
            this._hovered = false;
            // Without the invalidate the old background would stay until some other repaint.
            this.Invalidate();
        }

        private void CustomToolStripButton_MouseEnter(object sender, EventArgs e)
        {
            this._hovered = true;
            this.Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // A disabled button stays white even while hovered.
            var backgrondColor = this.Enabled && this._hovered ? Color.Gainsboro : Color.White;

            using (Brush backgroundBrush = new SolidBrush(backgrondColor))
            {
                e.Graphics.FillRectangle(backgroundBrush, this.ContentRectangle);
            }

            // Stays zero-sized when there is no text, so the image then gets nearly the full
            // content height.
            var textSize = new SizeF();

            if (!string.IsNullOrEmpty(this.Text))
            {
                //measure this first so we know the extra height that will be needed for the image
                textSize = e.Graphics.MeasureString(this.Text, this.Font);

                //draw the text
                Rectangle textDrawRectangle =
                    new Rectangle(ContentRectangle.Left - 1, this.ContentRectangle.Bottom - (int)textSize.Height,
                    ContentRectangle.Width + 2, (int)textSize.Height);
                var format = new StringFormat
                {
                    Alignment = StringAlignment.Center,
                    LineAlignment = StringAlignment.Center
                };

                using (Brush textBrush = new SolidBrush(this.ForeColor))
                {
                    e.Graphics.DrawString(this.Text, this.Font, textBrush, textDrawRectangle, format);
                }
            }


            // Example: content height 40 and text height 13 give an image area 2 pixels below the
            // top and 40 − (13 + 4) = 23 pixels tall.
            if (this.Image != null)
            {
                //draw the centered image above the text, leaving a small margin
                textSize.Height += 4;
                Rectangle imageDrawRectangle =
                new Rectangle(this.ContentRectangle.Left, this.ContentRectangle.Top + 2,
                this.ContentRectangle.Width, this.ContentRectangle.Height - (int)textSize.Height);
                Image centeredImage = Utils.CenterImage(this.Image, imageDrawRectangle.Width,
                    imageDrawRectangle.Height, backgrondColor);
                // Draws at the image's native size from the rectangle's top-left corner.
                e.Graphics.DrawImageUnscaled(centeredImage, imageDrawRectangle);
            }
        }
    }
}
