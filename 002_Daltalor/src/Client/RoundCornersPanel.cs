/*
 * Paints a panel with rounded corners. The painted area is filled with SecondBackColor, then a
 * border path is filled with BackColor on top, so the corners outside the path show the second
 * color. The path is cached in _borderPath and rebuilt from the client rectangle on construction,
 * on resize and when CornersPosition changes.
 */
#region Imports

using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

#endregion

namespace Daltalor.Client
{
	public class RoundCornersPanel : Panel
	{
		#region Fields

		private Color secondBackColor = Color.Black;
		private int cornerSize = 4;
		private GraphicsPath _borderPath;
		private CornersPosition cornersPosition;

		#endregion

		#region Properties

		public Color SecondBackColor
		{
			get
			{
				return secondBackColor;
			}
			set
			{
				secondBackColor = value;
				// Only a repaint is needed here, because the color does not change the path's
				// shape.
				this.Invalidate();
			}
		}

		public int CornerSize
		{
			get
			{
				return cornerSize;
			}
			set
			{
				cornerSize = value;
			}
		}

		public CornersPosition CornersPosition
		{
			get
			{
				return cornersPosition;
			}
			set
			{
				cornersPosition = value;
				// The path is rebuilt before invalidating, because painting reads the cached path
				// rather than building a new one.
				CalculateRegion();
				this.Invalidate();
			}
		}

		#endregion

		#region Constructors

		public RoundCornersPanel()
		{
			this.SetStyle(ControlStyles.ResizeRedraw, true);
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

			this.Resize += new EventHandler(OnResize);
			// Builds the path immediately so that OnPaintBackground has a path even before any
			// Resize event fires.
			CalculateRegion();
		}

		#endregion

		#region Methodes privées

		private void OnResize(object sender, EventArgs e)
		{
			CalculateRegion();
		}

		private void CalculateRegion()
		{
			// The path is built from ClientRectangle, which is in the client coordinates that
			// painting uses.
			_borderPath = Utils.GenerateRoundCornersBorder(this.ClientRectangle, CornerSize, this.CornersPosition, 0);
		}

		#endregion

		#region Methodes protégées

		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			//Graphics
			pevent.Graphics.CompositingMode = CompositingMode.SourceOver;
			pevent.Graphics.CompositingQuality = CompositingQuality.HighQuality;
			pevent.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
			pevent.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

			//Background
			using (Brush b = new SolidBrush(SecondBackColor))
			{
				// Filled first so the path fill below covers it everywhere except the corners.
				pevent.Graphics.FillRectangle(b, pevent.ClipRectangle);
			}

			//Path
			using (Brush b = new SolidBrush(this.BackColor))
			{
				pevent.Graphics.FillPath(b, _borderPath);
			}
		}

		#endregion
	}
}
