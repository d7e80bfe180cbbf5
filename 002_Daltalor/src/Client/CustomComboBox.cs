/*
 * A flat combo box that draws its own drop-down arrow image and a one-pixel border on top of the
 * native control. WndProc lets the base control paint on WM_PAINT and then draws the arrow and the
 * border through a window DC; on WM_NCPAINT it erases the background, draws only the border and
 * marks the message handled. The border colour depends on HasBorder and on focus, so focus, resize
 * and selection changes invalidate the control to force a repaint. The arrow width is measured
 * once, in the static constructor, from a temporary native combo box.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows.Forms;

namespace Daltalor.Client
{
    public class CustomComboBox : ComboBox
    {
        /// <summary>
        /// One image shared by every instance; it is never disposed by this class.
        /// </summary>
        private static System.Drawing.Image dropDownButton = Daltalor.Properties.Resources.DropDownButton;
        /// <summary>
        /// The value 17 only holds until the static constructor replaces it with the measured
        /// button width.
        /// </summary>
        private static int DropDownButtonWidth = 17;

        public System.Drawing.Color BorderColorIdle
        {
            get { return _borderColorIdle; }
            set { _borderColorIdle = value; }
        }
        public System.Drawing.Color BorderColorFocused
        {
            get { return _borderColorFocused; }
            set { _borderColorFocused = value; }
        }
        public bool HasBorder
        {
            get { return _hasBorder; }
            set { _hasBorder = value; }
        }
        private System.Drawing.Color _borderColorIdle = System.Drawing.Color.FromArgb(206, 206, 206);
        private System.Drawing.Color _borderColorFocused = System.Drawing.Color.FromArgb(153, 153, 153);
        private bool _hasBorder = true;

        public CustomComboBox()
        {
            // This sets the base property because the FlatStyle declared below has only a getter.
            base.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.SetStyle(ControlStyles.DoubleBuffer, true);
        }

        #region Dropdown width
        /// <summary>
        /// Reading Handle forces the temporary ComboBox to create its native window, which
        /// GetComboBoxInfo needs before it can be queried. The box is disposed once the width has
        /// been read.
        /// </summary>
        public static int GetComboDropDownWidth()
        {
            ComboBox combo = new ComboBox();
            int width = CustomComboBox.GetComboDropDownWidth(combo.Handle);
            combo.Dispose();
            return width;
        }

        public static int GetComboDropDownWidth(IntPtr handle)
        {
            COMBOBOXINFO cbi = new COMBOBOXINFO();
            // GetComboBoxInfo requires cbSize to hold the structure size before the call.
            cbi.cbSize = Marshal.SizeOf(cbi);
            Utils.GetComboBoxInfo(handle, ref cbi);
            // For example, a button rectangle from Left 83 to Right 100 gives a width of 17.
            int result = cbi.rcButton.Right - cbi.rcButton.Left;
            return result;
        }

        #endregion
        /// <summary>
        /// Hiding the base property with a getter-only version keeps the style at Flat, which the
        /// custom painting depends on.
        /// </summary>
        [ReadOnly(true)]
        public new FlatStyle FlatStyle
        { get { return base.FlatStyle; } }

        /// <summary>
        /// The static constructor runs before the first instance exists, so every instance paints
        /// with the measured width.
        /// </summary>
        static CustomComboBox()
        {
            DropDownButtonWidth = CustomComboBox.GetComboDropDownWidth();
        }
                
        protected override void OnSelectedValueChanged(EventArgs e)
        {
            base.OnSelectedValueChanged(e);
            this.Invalidate();
        }

        
        protected override void WndProc(ref Message m)
        {
            // Simple style has no drop-down button, so every message goes straight to the base
            // control.
            if (this.DropDownStyle == System.Windows.Forms.ComboBoxStyle.Simple)
            {
                base.WndProc(ref m);
                return;
            }

            IntPtr hdc = IntPtr.Zero;
            Graphics g = null;

            switch (m.Msg)
            {
                case (int)Utils.WM.WM_PAINT:
                    // The base control paints first so that the arrow and border are drawn over
                    // it.
                    base.WndProc(ref m);
                    hdc = Utils.GetWindowDC(this.Handle);
                    g = Graphics.FromHdc(hdc);
                    PaintFlatDropDown(this, g);
                    PaintFlatControlBorder(this, g);
                    Utils.ReleaseDC(m.HWnd, hdc);
                    g.Dispose();
                    break;
                case (int)Utils.WM.WM_NCPAINT:
                    hdc = Utils.GetWindowDC(this.Handle);
                    g = Graphics.FromHdc(hdc);
                    Utils.SendMessage(this.Handle, Utils.WM.WM_ERASEBKGND, hdc, IntPtr.Zero);
                    PaintFlatControlBorder(this, g);
                    // Returning 1 without calling the base skips the default non-client frame.
                    m.Result = (IntPtr)1;
                    Utils.ReleaseDC(m.HWnd, hdc);
                    g.Dispose();
                    break;
                default:
                    base.WndProc(ref m);
                    break;
            }
        }

        private void PaintFlatControlBorder(Control ctrl, Graphics g)
        {
            Rectangle rect = new Rectangle(0, 0, ctrl.Width, ctrl.Height);
            // With HasBorder false, the border is drawn in BackColor, which blends it into the
            // control.
            Color borderColor = this.HasBorder ? this.Focused ? this.BorderColorFocused : this.BorderColorIdle : this.BackColor;
            ControlPaint.DrawBorder(g, rect, borderColor, ButtonBorderStyle.Solid);
        }

        public static void PaintFlatDropDown(Control ctrl, Graphics g)
        {
            // The button area is flush with the right edge. For example, Width 120 and a button
            // width of 17 give x = 103.
            Rectangle rectDropDown = new Rectangle(ctrl.Width - DropDownButtonWidth, 0, DropDownButtonWidth, ctrl.Height);
            Image imgScaled = Utils.CenterImage(dropDownButton, DropDownButtonWidth, ctrl.Height, Color.White);
            g.DrawImageUnscaled(imgScaled, rectDropDown);
        }

        #region HandleEvents

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            this.Invalidate();
        }

        /// <summary>
        /// Gaining or losing focus switches between the focused and idle border colours.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            this.Invalidate();
        }

        /// <summary>
        /// A new size moves the arrow and border, so both must be redrawn.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            this.Invalidate();
        }
        #endregion
    }
}
