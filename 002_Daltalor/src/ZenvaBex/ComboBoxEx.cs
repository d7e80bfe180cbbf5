using System;
using System.Windows.Forms;
using System.Drawing;

namespace ZenvaBex
{
    /// <summary>
    /// Owner-drawn combo box whose ComboBoxExItem entries show an image from imageList before their
    /// text.
    /// </summary>
    internal class ComboBoxEx : Daltalor.Client.CustomComboBox
    {
        public ComboBoxEx()
            : base()
        {
            // OwnerDrawFixed is needed for OnDrawItem to be called with equal-height items.
            base.DrawMode = DrawMode.OwnerDrawFixed;
        }

        /// <summary>
        /// Must be set before items are drawn, because OnDrawItem reads ImageSize before its try
        /// block.
        /// </summary>
        public ImageList imageList { get; set; }

        protected override void OnDrawItem(DrawItemEventArgs ea)
        {
            /** We want to draw our own background first, getting rid of any existing
             *  artifacts from the last item that was selected.
            */

            ea.DrawBackground();

            // Draw the rectangle around the item that's selected, if it is
            ea.DrawFocusRectangle();

            // If this is the 'dummy item', don't try to draw anything
            if (ea.Index == -1) { return; }

            // Padding for the text (so it doesn't overlap the image)
            Size imageSize = imageList.ImageSize;

            // The bounding box of the current item 
            Rectangle itemBounds = ea.Bounds;


            try
            {
                // Get the 'dummy object' this item is based on
                ComboBoxExItem item = (ComboBoxExItem)Items[ea.Index];

                // ImageIndex -1 means no image, so the text starts at the left edge with no image
                // padding.
                if (item.ImageIndex != -1)
                {
                    // Draw the image itself
                    imageList.Draw(ea.Graphics, itemBounds.Left, itemBounds.Top, item.ImageIndex);

                    // Then draw the text next to it
                    ea.Graphics.DrawString(
                        item.Text,
                        ea.Font,
                        new SolidBrush(ea.ForeColor),
                        itemBounds.Left + imageSize.Width + 2,
                        itemBounds.Top + 1
                    );
                }
                else
                {
                    // Just draw the text, ignoring the imagelist width padding that was set
                    ea.Graphics.DrawString(
                        item.Text,
                        ea.Font,
                        new SolidBrush(ea.ForeColor),
                        itemBounds.Left,
                        itemBounds.Top
                    );
                }
            }
            catch
            {
                // No business object that this item derives from,
                // we can only operate with what we have -- the Text property.
                if (ea.Index != -1)
                {
                    // Items that are not ComboBoxExItem fall here through the failed cast and are
                    // drawn with ToString().
                    ea.Graphics.DrawString(
                    Items[ea.Index].ToString(),
                    ea.Font,
                    new SolidBrush(ea.ForeColor),
                    itemBounds.Left + 2,
                    itemBounds.Top + 1
                    );

                }
                else
                {
                    ea.Graphics.DrawString(this.Text,
                    ea.Font,
                    new SolidBrush(ea.ForeColor),
                    itemBounds.Left + 2,
                    itemBounds.Top + 1
                    );
                }
            }

            // Raises the DrawItem event after the default drawing, so handlers paint on top of it.
            base.OnDrawItem(ea);
        }
    }
    /// <summary>
    /// Item holding display text and an image index; ToString returns Text so non-owner-drawn paths
    /// still show it.
    /// </summary>
    internal class ComboBoxExItem
    {
        public string Text { get; set; }
        public int ImageIndex { get; set; }


        /// <summary>
        /// Defaults give empty text and ImageIndex -1, meaning no image.
        /// </summary>
        public ComboBoxExItem() : this("") { }
        public ComboBoxExItem(string text) : this(text, -1) { }
        public ComboBoxExItem(string text, int imageIndex)
        {
            Text = text;
            ImageIndex = imageIndex;
        }

        public override string ToString()
        {
            return Text;
        }
    }
}
