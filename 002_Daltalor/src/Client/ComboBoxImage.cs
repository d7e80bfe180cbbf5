/*
 * Draws a combo box whose items can show an icon from an attached ImageList. OnDrawItem treats
 * each entry as a ComboBoxImageItem, draws its image at the item's left edge and shifts the text
 * right by the image width. Entries of any other type, and index -1, end up in the catch block,
 * which draws plain text.
 */
#region Using Directives

using System;
using System.Windows.Forms;
using System.Drawing;

#endregion

namespace Daltalor.Client
{
    class ComboBoxImage : CustomComboBox
    {
        private ImageList imageList = null;

        public ImageList ImageList
        {
            set { imageList = value; }
            get { return imageList; }
        }

        public ComboBoxImage()
            : base()
        {
            // OwnerDrawFixed makes the control call OnDrawItem for every item, with one fixed row
            // height.
            base.DrawMode = DrawMode.OwnerDrawFixed;
        }

        protected override void OnDrawItem(DrawItemEventArgs ea)
        {
            ea.DrawBackground();
            ea.DrawFocusRectangle();

            ComboBoxImageItem item;
            // imageList is read outside the try, so ImageList must be assigned before any item is
            // drawn.
            Size size = imageList.ImageSize;
            Rectangle rect;

            rect = ea.Bounds;

            try
            {
                item = (ComboBoxImageItem)this.Items[ea.Index];

                // An ImageIndex of -1 means no icon. For example, with 16x16 images, an icon
                // item's text starts at Left+16, while a -1 item's text starts at Left.
                if (item.ImageIndex != -1)
                {
                    imageList.Draw(ea.Graphics, rect.Left, rect.Top, item.ImageIndex);
                    ea.Graphics.DrawString(item.Text, ea.Font, new SolidBrush(ea.ForeColor),
                        rect.Left + size.Width, rect.Top);
                }
                else
                {
                    ea.Graphics.DrawString(item.Text, ea.Font, new SolidBrush(ea.ForeColor),
                        rect.Left, rect.Top);
                }
            }
            catch
            {
                // Index -1 is the edit area when no item is selected; Items[-1] throws in the try,
                // so the control's own Text is drawn here instead.
                if (ea.Index != -1)
                {
                    ea.Graphics.DrawString(this.Items[ea.Index].ToString(), ea.Font, new SolidBrush(ea.ForeColor),
                        rect.Left, rect.Top);
                }
                else
                {
                    
                    ea.Graphics.DrawString(Text, ea.Font, new SolidBrush(ea.ForeColor),
                         rect.Left, rect.Top);
                    
                }
            }
            base.OnDrawItem(ea);
        }
    }

    class ComboBoxImageItem
    {
        private string _text;
        private int _imageIndex;

        public string Text
        {
            set { _text = value; }
            get { return _text; }
        }

        public int ImageIndex
        {
            set { _imageIndex = value; }
            get { return _imageIndex; }
        }

        /// <summary>
        /// The default item has empty text and an ImageIndex of -1, so it draws as text only.
        /// </summary>
        public ComboBoxImageItem() : this("") { }

        public ComboBoxImageItem(string text) : this(text, -1) { }

        public ComboBoxImageItem(string text, int imageIndex)
        {
            _text = text;
            _imageIndex = imageIndex;
        }

        public override string ToString()
        {
            return _text;
        }
    }
}
