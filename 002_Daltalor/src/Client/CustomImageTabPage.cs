/*
 * Tab page that can draw an extra image at the left edge of its header, with ExtraText written
 * vertically over it, and then hands the rest of the header to the base painter. When an image is
 * set, AdjustWidth widens the header by replacing the native tab text with a run of underscores
 * wide enough to cover the owner's item width plus the image width. Without an image, both methods
 * defer entirely to the base behaviour.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Daltalor.Client
{
    public class CustomImageTabPage : CustomTabPage
    {
        private Image _extraImage;
        public Image ExtraImage
        {
            get { return _extraImage; }
            set { _extraImage = value; }
        }

        private string _extraText = string.Empty;
        public string ExtraText
        {
            get { return _extraText; }
            set { _extraText = value; }
        }

        public CustomImageTabPage()
            : base()
        {
        }

        /// <summary>
        /// The image is stretched to its own width and to the header height minus 2, then the text
        /// goes on top, then the base paints to the right.
        /// </summary>
        internal override void PaintTabPageHeader(Rectangle rcItem, Graphics g)
        {
            if (ExtraImage != null)
            {
                Rectangle r = new Rectangle(rcItem.Left, rcItem.Top, ExtraImage.Width, rcItem.Height - 2);

                g.DrawImage(ExtraImage, r);

                StringFormat sf1 = new StringFormat();
                sf1.Alignment = StringAlignment.Center;
                sf1.LineAlignment = StringAlignment.Center;
                sf1.FormatFlags = StringFormatFlags.FitBlackBox;
                using (Brush brush = new SolidBrush(Owner.BackColor))
                {
                    using (Font font = new Font(this.Font.FontFamily, this.Font.SizeInPoints + 1, FontStyle.Regular, GraphicsUnit.Point))
                    {
                        // Rotating by -90 degrees maps a drawing point (x, y) to (y, -x), so the
                        // text centres near device point (rcItem.Left + image width / 2, image
                        // height / 2 - 2); ResetTransform then clears the whole transform before
                        // the base paints.
                        g.RotateTransform(-90);
                        g.DrawString(ExtraText, font, brush, -ExtraImage.Height / 2 + 2, rcItem.Left + ExtraImage.Width / 2, sf1);
                        g.ResetTransform();
                    }
                }

                // Example: a 100-wide header with a 24-wide image gives the base a 76-wide
                // rectangle that starts 24 pixels to the right.
                Rectangle rcExtra = new Rectangle(rcItem.Left + ExtraImage.Width, rcItem.Top, rcItem.Width - ExtraImage.Width, rcItem.Height);

                base.PaintTabPageHeader(rcExtra, g);
            }
            else
                base.PaintTabPageHeader(rcItem, g);
        }

        protected override void AdjustWidth(Graphics g)
        {
            if (ExtraImage != null)
            {
                int iWidth = Owner.ItemSize.Width;

                // extra image horz adjustment
                iWidth += ExtraImage.Width;

                // header text width adjustment
                SizeF szF = g.MeasureString(@"_", Owner.Font);
                // Example: item width 80 plus image width 20 gives 100; with an underscore 7.5
                // wide, Ceiling(13.33) is 14, so 15 underscores are set.
                int iMinChars = (int)Math.Ceiling(iWidth / szF.Width);
                string s = new string('_', iMinChars + 1);
                this.SetNativeText(s);
            }
        }
    }
}
