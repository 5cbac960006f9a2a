using System;
using System.Windows;
using System.Windows.Media;

namespace Photooptimizer.classes
{
	/// <summary>
	/// The cut tool's live action: a rectangle whose four corners the user drags, keeping the
	/// aspect ratio of the mode unless it is free; the image outside it is darkened.
	/// </summary>
	public class LiveCuttingAction : LiveAction, ILiveCuttingActionHandler
	{
		private Rect m_CutRect;
		/// <summary>
		/// Width by height of the rectangle; 0 when free.
		/// </summary>
		private double m_fRatio;

		public LiveCuttingAction(UIElement view, int nImageWidth, int nImageHeight)
			: base(view, nImageWidth, nImageHeight)
		{
		}

		/// <summary>
		/// The rectangle to cut to, in image pixels.
		/// </summary>
		public Rect CutRect
		{
			get
			{
				return m_CutRect;
			}
		}

		public void Reset(int nAspectRatioMode, double fBorder)
		{
			m_CutRect = new Rect(m_nImageWidth * fBorder, m_nImageHeight * fBorder, m_nImageWidth * (1 - 2 * fBorder), m_nImageHeight * (1 - 2 * fBorder));
			UpdateCuttingAction(nAspectRatioMode);
		}

		/// <summary>
		/// Modes as the Tags of CutPanel.xaml: 0 free, 1 the image's ratio, 2 1:1, 3 2:3, 4 4:5,
		/// 5 16:9, 6 4:3. The rectangle shrinks around its centre to the new ratio.
		/// </summary>
		public void UpdateCuttingAction(int nAspectRatioMode)
		{
			switch (nAspectRatioMode)
			{
			case 1: m_fRatio = (double)m_nImageWidth / m_nImageHeight; break;
			case 2: m_fRatio = 1.0; break;
			case 3: m_fRatio = 2.0 / 3.0; break;
			case 4: m_fRatio = 4.0 / 5.0; break;
			case 5: m_fRatio = 16.0 / 9.0; break;
			case 6: m_fRatio = 4.0 / 3.0; break;
			default: m_fRatio = 0; break;
			}

			if (m_fRatio > 0)
			{
				double fWidth = Math.Min(m_CutRect.Width, m_CutRect.Height * m_fRatio);
				double fHeight = fWidth / m_fRatio;
				m_CutRect = new Rect(m_CutRect.X + (m_CutRect.Width - fWidth) / 2, m_CutRect.Y + (m_CutRect.Height - fHeight) / 2, fWidth, fHeight);
			}
			UpdateHandles();
			m_View.InvalidateVisual();
		}

		/// <summary>
		/// Handles 0 to 3 are the corners top left, top right, bottom right, bottom left.
		/// </summary>
		private void UpdateHandles()
		{
			m_aHandles = new Point[] { m_CutRect.TopLeft, m_CutRect.TopRight, m_CutRect.BottomRight, m_CutRect.BottomLeft };
		}

		/// <summary>
		/// The opposite corner stays; the dragged one keeps to its side of it.
		/// </summary>
		protected override void MoveHandle(int nIndex, Point imagePoint)
		{
			Point fixedCorner = m_aHandles[(nIndex + 2) % 4];
			int nSignX = (nIndex == 1 || nIndex == 2) ? 1 : -1;
			int nSignY = (nIndex >= 2) ? 1 : -1;
			double fWidth = Math.Max(1, (imagePoint.X - fixedCorner.X) * nSignX);
			double fHeight = Math.Max(1, (imagePoint.Y - fixedCorner.Y) * nSignY);
			if (m_fRatio > 0)
			{
				if (fWidth > fHeight * m_fRatio)
					fWidth = fHeight * m_fRatio;
				else
					fHeight = fWidth / m_fRatio;
			}
			m_CutRect = new Rect(fixedCorner, new Point(fixedCorner.X + fWidth * nSignX, fixedCorner.Y + fHeight * nSignY));
			UpdateHandles();
		}

		public override void OnRender(DrawingContext dc, Size renderSize)
		{
			Rect viewRect = new Rect(ToView(m_CutRect.TopLeft), ToView(m_CutRect.BottomRight));
			DarkenOutside(dc, new RectangleGeometry(viewRect));
			dc.DrawRectangle(null, new Pen(Brushes.White, 1), viewRect);
			DrawHandles(dc);
		}
	}
}
