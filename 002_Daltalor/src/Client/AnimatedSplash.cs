/*
 * Shows a borderless, circular splash form that grows from a minimum to a maximum diameter and
 * then stops. A single shared instance is created and shown by Display and torn down by Kill, both
 * under the same lock. Once the form is shown, a timer ticks every 10 ms and calls
 * UpdateAppearance, which grows the circle by one step, re-centres the form and clips it to the
 * new circle. The background paint fills that circle and stretches the overlay image over the
 * form.
 */
using System;
using System.Timers;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Daltalor.Client
{
    public class AnimatedSplash : BaseForm
    {
        #region static

        /// <summary>
        /// Holds the single splash instance; it is null before the first Display and again after
        /// Kill.
        /// </summary>
        private static AnimatedSplash __instance = null;
        private static object __syncRoot = new Object();

        /// <summary>
        /// The sizes and image are applied only when a new instance is created, so a later call
        /// while one exists just shows it again. The first UpdateAppearance sizes the form to
        /// minSize before it appears and advances the step count by one.
        /// </summary>
        public static void Display(int maxSize, int minSize, Image overlayImage)
        {
            lock (__syncRoot)
            {
                if (__instance == null)
                {
                    __instance = new AnimatedSplash();
                    __instance._minSize = minSize;
                    __instance._maxSize = maxSize;
                    __instance._overlayImage = overlayImage;
                    __instance.UpdateAppearance(null, null);
                }
                __instance.Show();
            }
        }

        public static void Kill()
        {
            lock (__syncRoot)
            {
                if (__instance != null)
                {
                    // The timer only exists after the form has been shown, so it can be null here.
                    if (__instance._animateTimer != null)
                    {
                        __instance._animateTimer.Stop();
                        __instance._animateTimer.Dispose();
                    }
                    // Clearing the field lets the next Display build a fresh instance.
                    __instance.Close();
                    __instance = null;
                }
            }
        }

        #endregion

        #region -- class members --

        private System.Timers.Timer _animateTimer;
        /// <summary>
        /// Diameter grows by this many pixels per step; with defaults the circle goes 75, 77, 79,
        /// up to 299.
        /// </summary>
        private int _sizeIncrement = 2;
        private int _minSize = 75;
        private int _maxSize = 300;
        private int _iteration;

        private Image _overlayImage;
        private GraphicsPath _path;

        #endregion

        #region -- construction --

        private AnimatedSplash()
        {
            //Make the form double-buffered to prevent flickering
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);

            //Make the form borderless
            this.FormBorderStyle = FormBorderStyle.None;
            this.ControlBox = false;
            this.Text = String.Empty;
            this.ShowInTaskbar = false;

            this.StartPosition = FormStartPosition.CenterScreen;

            this.Cursor = null;

            this.Shown += new EventHandler(AnimatedSplash_Shown);

            this.BackColor = Color.FromArgb(54, 148, 201);
        }

        void AnimatedSplash_Shown(object sender, EventArgs e)
        {
            // This is one more growth step after the one taken in Display.
            UpdateAppearance(this, EventArgs.Empty);

            // A System.Timers.Timer raises Elapsed off the UI thread, which is why the handler
            // marshals back with Invoke.
            this._animateTimer = new System.Timers.Timer();
            this._animateTimer.Elapsed += new ElapsedEventHandler(_animateTimer_Elapsed);
            this._animateTimer.Interval = 10;
            this._animateTimer.Enabled = true;
        }

        #endregion

        #region -- methods --

        private void _animateTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            Application.DoEvents();

            if (this.InvokeRequired)
            {
                this.Invoke(new EventHandler(UpdateAppearance));
            }
            else
            {
                this.UpdateAppearance(sender, e);
            }
        }

        private void UpdateAppearance(object sender, EventArgs e)
        {
            Application.DoEvents();

            // Example: with min 75, increment 2 and iteration 10, the diameter is 95.
            int newSize = this._minSize + (this._iteration * this._sizeIncrement);

            // Growth stops at the first size not below max; with 75 and 300 the last drawn size is
            // 299 and the next, 301, stops the timer.
            if (newSize < this._maxSize)
            {
                this._path = new GraphicsPath();

                this._path.AddArc(0, 0, newSize, newSize, 0f, 360f);

                this._path.FillMode = FillMode.Winding;

                // Flatten turns the arc's curves into line segments before the path becomes the
                // form's region.
                this._path.Flatten();

                this._path.CloseAllFigures();

                this.Size = new Size(newSize, newSize);
                this.Location = new Point((Screen.PrimaryScreen.WorkingArea.Width - newSize) / 2, (Screen.PrimaryScreen.WorkingArea.Height - newSize) / 2);

                this._iteration++;

                // The region clips the window to the circle, so the area outside it is not drawn
                // and the form looks round.
                this.Region = new Region(this._path);
                this.Invalidate();
            }
            else if (this._animateTimer != null)
            {
                this._animateTimer.Stop();
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            e.Graphics.CompositingMode = CompositingMode.SourceOver;
            e.Graphics.CompositingQuality = CompositingQuality.HighQuality;
            e.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

            // Nothing is painted until both an image and a path exist.
            if (this._overlayImage != null && this._path != null)
            {
                using (Pen p = new Pen(Color.FromArgb(54, 148, 201), 2f))
                {
                    e.Graphics.DrawPath(p, this._path);
                }

                using (SolidBrush b = new SolidBrush(Color.FromArgb(54, 148, 201)))
                {
                    e.Graphics.FillPath(b, this._path);
                }

                // The image is stretched to the whole client rectangle, which matches the circle's
                // bounding square.
                e.Graphics.DrawImage(this._overlayImage, this.ClientRectangle);
            }
        }

        #endregion
    }
}
