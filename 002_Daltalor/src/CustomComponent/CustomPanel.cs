/*
 * Panel that paints itself with double buffering and draws a one-pixel solid border around its
 * full area, darker grey when focused and lighter when idle. With HasBorder false the border is
 * still drawn, in BackColor, so it blends away. The property setters don't invalidate, so a change
 * shows on the next repaint.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Daltalor.CustomComponent
{
    public class CustomPanel : Panel
    {
        private Color _borderColorIdle = Color.FromArgb(206, 206, 206);
        public Color BorderColorIdle
        {
            get { return _borderColorIdle; }
            set { _borderColorIdle = value; }
        }

        private Color _borderColorFocused = Color.FromArgb(153, 153, 153);
        public Color BorderColorFocused
        {
            get { return _borderColorFocused; }
            set { _borderColorFocused = value; }
        }

        private bool _hasBorder = true;
        public bool HasBorder
        {
            get
            {
                return _hasBorder;
            }
            set
            {
                _hasBorder = value;
            }
        }


        public CustomPanel()
        {
           // ResizeRedraw repaints the whole panel on resize so the border follows the new edges;
           // the other styles route all drawing through OnPaint into a back buffer.
           this.SetStyle(ControlStyles.ResizeRedraw, true);
           this.SetStyle(ControlStyles.UserPaint, true);
           this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
           this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Base painting, which raises Paint, runs first so the border ends up drawn over
            // handler output.
            base.OnPaint(e);
            Color bColor = HasBorder ? (this.Focused ? BorderColorFocused : BorderColorIdle) : this.BackColor;
            Rectangle rc = new Rectangle(0, 0, this.Width, this.Height);
            ControlPaint.DrawBorder(e.Graphics, rc, bColor, ButtonBorderStyle.Solid);
        }
    }
}
