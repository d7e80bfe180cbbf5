/*
 * Paints owner-drawn tab headers and keeps each page's drawn caption separate from the native tab
 * text. The owner calls PaintTabPageHeader for each tab with its item rectangle. Each call first
 * fills the native text with underscores, so the native header width follows the owner's ItemSize.
 * It then draws a gradient background when the tab is selected, the caption near the bottom and an
 * icon above it. The start-page subclass paints a colored stripe and a rounded background first,
 * then passes an adjusted rectangle to the shared routine. Layout values, colors and image lists
 * all come from the parent through Owner.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Daltalor.Client
{
    /// <summary>
    /// Each page must be a child of a CustomTabControl, because Owner is a cast of Parent and most
    /// painting steps read through it.
    /// </summary>
    public class CustomTabPage : TabPage
    {
        Blend _blend;
        /// <summary>
        /// Holds the caption that is drawn. The new Text property hides TabPage.Text, whose native
        /// value AdjustWidth overwrites with underscores.
        /// </summary>
        protected string _text = string.Empty;
        Color _foreColorSelected = Color.SteelBlue;
        Color _foreColorIdle = Color.Black;
        Color _idleBackColor = Color.White;
        Color _hoverBackColor = Color.LightGray;   
        Color _headerBorderColor = Color.FromArgb(172, 172, 172);
        bool _isHovered;

        #region Public Properties
        [Browsable(true)] 
        public string Text { get { return _text; } set { _text = value; } }

        [Browsable(true)] 
        public Color ForeColorSelected { get { return _foreColorSelected; } set { _foreColorSelected = value; } }

        [Browsable(true)] 
        public Color ForeColorIdle { get { return _foreColorIdle; } set { _foreColorIdle = value; } }

        [Browsable(true)] 
        public Color IdleBackColor { get { return _idleBackColor; } set { _idleBackColor = value; } }

        [Browsable(true)] 
        public Color HoverBackColor { get { return _hoverBackColor; } set { _hoverBackColor = value; } }

        [Browsable(true)] 
        public Color HeaderBorderColor { get { return _headerBorderColor; } set { _headerBorderColor = value; } }

        public bool IsHovered{get{ return _isHovered; } set { _isHovered = value; }}
        public bool IsSelected{get{  return this.Owner.SelectedTab == this; }}
        #endregion

        public CustomTabPage()
        {
            BackColor = Color.Transparent;
            _blend = new Blend();
            // With LightGray at the top and White at the bottom, these factors reach White over
            // the first 60 percent of the height and keep the lower 40 percent fully white.
            _blend.Factors = new float[] { 0.0f, 0.3f, 0.6f, 0.8f, 0.9f, 0.95f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f };
            _blend.Positions = new float[] { 0.0f, 0.1f, 0.2f, 0.3f, 0.4f, 0.5f, 0.6f, 0.7f, 0.8f, 0.9f, 1.0f};
        }

        protected CustomTabControl Owner
        {
            get { return Parent as CustomTabControl; }
        }

        internal virtual void PaintTabPageHeader(System.Drawing.Rectangle rcItem, Graphics g)
        {
            AdjustWidth(g);

            // If this tab is selected paint it in custom color
            if (IsSelected)
            {
                Rectangle rcRegion = rcItem;
                // The selected start page's rectangle moves one pixel left and loses four in
                // height; other pages lose three in height and two in width.
                if (this is CustomStartTabPage)
                {
                    rcRegion.Offset(-1, 0);
                    rcRegion.Height -= 4;
                }
                else
                {
                    rcRegion.Height -= 3;
                    rcRegion.Width -= 2;
                }

                // Draw selected tab background
                using (LinearGradientBrush backBrush = new LinearGradientBrush(rcRegion, Color.LightGray, Color.White, 90.0f))
                {
                    backBrush.GammaCorrection = true;
                    backBrush.Blend = _blend;
                    g.FillRectangle(backBrush, rcRegion);
                }

                // Draw colored border
                using (Pen borderPen = new Pen(HeaderBorderColor, 2.0f))
                    g.DrawRectangle(borderPen, rcRegion);

                // Cover bottom line
                using (Brush coverBrush = new SolidBrush(Owner.BackColor))
                {
                    // Paints the lowest StripeHeight pixels of the tab, including the bottom edge
                    // of the border just drawn, in the owner's background color.
                    Rectangle coverRect;
                    if (this is CustomStartTabPage)
                    {
                        coverRect = new Rectangle(rcItem.Left, rcItem.Bottom - Owner.StripeHeight, rcItem.Width - 2, Owner.StripeHeight);
                    }
                    else
                    {
                        coverRect = new Rectangle(rcItem.Left + 1, rcItem.Bottom - Owner.StripeHeight, rcItem.Width - 4, Owner.StripeHeight);
                    }
                    g.FillRectangle(coverBrush, coverRect);
                }
            }

            // Draw text ...
            SizeF sizeText = g.MeasureString(Text, this.Font);
            // Example: with rcItem.Bottom at 40, BelowTextOffset 4 and a text height of 14, the
            // caption band spans y 22 to 36 across the full item width.
            Rectangle rcText = new Rectangle(rcItem.Left, rcItem.Bottom - Owner.BelowTextOffset - (int)sizeText.Height, rcItem.Width, (int)sizeText.Height);
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;

            Color color = IsSelected ? ForeColorSelected : ForeColorIdle;
            using (Brush textBrush = new SolidBrush(color))
            {
                if (IsSelected && this is CustomStartTabPage)
                {
                    // The selected start page's caption is nudged right and up only while drawing.
                    // It is moved back afterwards because rcText.Top also bounds the icon area.
                    rcText.Offset(2, -1);
                }

                g.DrawString(Text, this.Font, textBrush, rcText, sf);

                if (IsSelected && this is CustomStartTabPage)
                {
                    rcText.Offset(-2, 1);
                }
            }
            
            // ... and icon
            Image image = GetImageToDraw();
            if (image != null)
            {
                Rectangle rcImage = new Rectangle(rcItem.Left, rcItem.Top, rcItem.Width, rcText.Top - rcItem.Top);
                if (IsSelected && this is CustomStartTabPage)
                {
                    rcImage.Width += 2;
                    rcImage.Inflate(-1, -1);
                    rcImage.Offset(1, 0);
                }
                // Example: an icon area 60 wide and 22 high with StripeHeight 4 gives size 18, a
                // left offset of 21 and a top offset of 4, so the icon is centered in the part
                // below the stripe height.
                int size = Math.Min(rcImage.Width, rcImage.Height - Owner.StripeHeight);
                using (Image scaled = ScaleImage(image, size, size))
                {
                    int left = rcImage.Left + (rcImage.Width - size) / 2;
                    int top = rcImage.Top + (rcImage.Height - size + Owner.StripeHeight) / 2;
                    g.DrawImageUnscaled(scaled, left, top, size, size);
                }
            }
        }

        protected Image GetImageToDraw()
        {
            Image image = null;
            if (Owner.ImageList != null)
            {
                // A selected tab uses SelectedImageList when there is one; no icon is found at all
                // unless the owner's ImageList is set.
                ImageList il = (IsSelected && Owner.SelectedImageList != null ? Owner.SelectedImageList : Owner.ImageList);
                if (il != null)
                {
                    if (ImageIndex >= 0 && il.Images.Count > ImageIndex)
                    {
                        image = il.Images[ImageIndex];
                    }
                    // The key is checked after the index, so a non-empty ImageKey overrides an
                    // image found by ImageIndex.
                    if (!string.IsNullOrEmpty(ImageKey))
                    {
                        image = il.Images[ImageKey];
                    }
                }
            }
            return image;
        }

        protected virtual void AdjustWidth(Graphics g)
        {
            SizeF size = g.MeasureString("_", Owner.Font);
            // Example: an underscore 7.5 pixels wide and an ItemSize.Width of 80 give 11
            // underscores, enough native text to span the header width.
            int max = (int)Math.Ceiling(Owner.ItemSize.Width / size.Width);
            string newText = new string('_', max);
            SetNativeText(newText);
        }

        protected void SetNativeText(string text)
        {
            // Skips the assignment when the text is unchanged, since AdjustWidth runs on every
            // header paint.
            if (text != base.Text)
                base.Text = text;
        }

        internal static Bitmap ScaleImage(Image img, int nWidth, int nHeight)
        {
            if (img == null)
                return null;

            // The caller owns the new bitmap and must dispose it; PaintTabPageHeader does this
            // with a using block. A null image returns null.
            Bitmap result = new Bitmap(nWidth, nHeight);
            using (Graphics g = Graphics.FromImage(result))
            {
                g.DrawImage(img, 0, 0, nWidth, nHeight);
            }
            return result;
        }
    }

    public class CustomStartTabPage : CustomTabPage
    {
        int _cornerSize = 16;

        public int CornerSize { get { return _cornerSize; } set { _cornerSize = value; } }

        public CustomStartTabPage()
        {
        }

        internal override void PaintTabPageHeader(System.Drawing.Rectangle rcItem, Graphics g)
        {
            // The stripe and background rectangles start at the origin rather than at rcItem's
            // location, and they end StripeHeight pixels above the item's height.
            Rectangle stripeRect = new Rectangle(-1, 0, rcItem.Width + 3, rcItem.Height - Owner.StripeHeight);
            // Draw colored stripe
            using (Brush stripeBrush = new SolidBrush(Owner.StripeColor))
            {
                g.FillRectangle(stripeBrush, stripeRect);
            }

            Rectangle rcRegion = new Rectangle(0, 0, rcItem.Width + 1, rcItem.Height - Owner.StripeHeight);

            // Draw Background
            if (!IsSelected)
            {
                // Only the two bottom corners are rounded. A selected tab skips this fill and gets
                // the base class gradient instead.
                GraphicsPath path =
                Utils.GenerateRoundCornersBorder(rcRegion, CornerSize, CornersPosition.RightBottom | CornersPosition.LeftBottom, 0);

                Color bcolor = (IsHovered ? HoverBackColor : IdleBackColor);
                using (Brush backBrush = new SolidBrush(bcolor))
                    g.FillPath(backBrush, path);
            }
            else
            {
                // The net change to rcItem is x left by 2, y up by 1, height plus 2 and width
                // unchanged. For example, (10, 0, 80, 40) becomes (8, -1, 80, 42) before base
                // painting.
                rcItem.Width -= 2;
                rcItem.Inflate(1, 1);
                rcItem.Offset(-1, 0);
            }

            // Draw text and icon
            base.PaintTabPageHeader(rcItem, g);
        }
    }
}
