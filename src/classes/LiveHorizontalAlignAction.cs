using System;
using System.Windows;
using System.Windows.Media;

namespace Photooptimizer.classes
{
	/// <summary>
	/// The horizontal align tool's live action: two points joined by a line, which the user drags
	/// onto a line of the image that should be level.
	/// </summary>
	public class LiveHorizontalAlignAction : LiveAction
	{
		public LiveHorizontalAlignAction(UIElement view, int nImageWidth, int nImageHeight)
			: base(view, nImageWidth, nImageHeight)
		{
			m_aHandles = new Point[] { new Point(nImageWidth * 0.25, nImageHeight * 0.5), new Point(nImageWidth * 0.75, nImageHeight * 0.5) };
		}

		/// <summary>
		/// The line's clockwise angle to the horizontal, in degrees from -90 to 90.
		/// </summary>
		public double AngleDegrees
		{
			get
			{
				double fAngle = Math.Atan2(m_aHandles[1].Y - m_aHandles[0].Y, m_aHandles[1].X - m_aHandles[0].X) * 180.0 / Math.PI;
				if (fAngle > 90.0)
					fAngle -= 180.0;
				else if (fAngle < -90.0)
					fAngle += 180.0;
				return fAngle;
			}
		}

		public override void OnRender(DrawingContext dc, Size renderSize)
		{
			dc.DrawLine(new Pen(Brushes.White, 2), ToView(m_aHandles[0]), ToView(m_aHandles[1]));
			DrawHandles(dc);
		}
	}
}
