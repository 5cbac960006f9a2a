using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Photooptimizer.Interop;

namespace Photooptimizer.classes
{
	/// <summary>
	/// The rotate tool's live action: draws the image turned by the angle over the background of
	/// the mode, and a black circle that the user drags around the centre to set the angle.
	/// </summary>
	public class LiveRotationAction : LiveAction, ILiveRotationActionHandler
	{
		private readonly BitmapSource m_Image;
		private readonly IRotationActionHandler m_RotationActionHandler;
		private double m_fAngleDegrees;
		private int m_nMode;
		private System.Drawing.Color m_Color;

		public LiveRotationAction(UIElement view, BitmapSource image, IRotationActionHandler rotationActionHandler)
			: base(view, image.PixelWidth, image.PixelHeight)
		{
			m_Image = image;
			m_RotationActionHandler = rotationActionHandler;
			UpdateHandle();
		}

		/// <summary>
		/// Clockwise, in degrees.
		/// </summary>
		public double AngleDegrees
		{
			get
			{
				return m_fAngleDegrees;
			}
		}

		public PO_FreeRotation Mode
		{
			get
			{
				return (PO_FreeRotation)m_nMode;
			}
		}

		public System.Drawing.Color Color
		{
			get
			{
				return m_Color;
			}
		}

		public void UpdateFreeRotation_ModeAction(int nMode)
		{
			m_nMode = nMode;
			m_View.InvalidateVisual();
		}

		public void UpdateFreeRotation_ColorAction(System.Drawing.Color color)
		{
			m_Color = color;
			m_View.InvalidateVisual();
		}

		public void UpdateFreeRotation_RotateAction(double fAngleDegrees)
		{
			m_fAngleDegrees = fAngleDegrees;
			UpdateHandle();
			m_View.InvalidateVisual();
		}

		/// <summary>
		/// The circle lies in the direction of the angle, at 0 degrees right of the centre.
		/// </summary>
		private void UpdateHandle()
		{
			double fRadius = 0.4 * Math.Min(m_nImageWidth, m_nImageHeight);
			double fAngle = m_fAngleDegrees * Math.PI / 180.0;
			m_aHandles = new Point[] { new Point(m_nImageWidth / 2.0 + fRadius * Math.Cos(fAngle), m_nImageHeight / 2.0 + fRadius * Math.Sin(fAngle)) };
		}

		protected override void MoveHandle(int nIndex, Point imagePoint)
		{
			m_fAngleDegrees = Math.Atan2(imagePoint.Y - m_nImageHeight / 2.0, imagePoint.X - m_nImageWidth / 2.0) * 180.0 / Math.PI;
			UpdateHandle();
			m_RotationActionHandler.HandleUpdateRotationAngle(m_fAngleDegrees);
		}

		public override void OnRender(DrawingContext dc, Size renderSize)
		{
			Rect rect = ImageRect;
			Brush background = Brushes.Gray;
			if (Mode == PO_FreeRotation.BGMODE_UNCHANGED_W)
				background = Brushes.White;
			else if (Mode == PO_FreeRotation.BGMODE_UNCHANGED_B)
				background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(m_Color.A, m_Color.R, m_Color.G, m_Color.B));

			dc.PushClip(new RectangleGeometry(rect));
			dc.DrawRectangle(background, null, rect);
			dc.PushTransform(new RotateTransform(m_fAngleDegrees, rect.X + rect.Width / 2, rect.Y + rect.Height / 2));
			dc.DrawImage(m_Image, rect);
			dc.Pop();
			dc.Pop();
			dc.DrawEllipse(Brushes.Black, new Pen(Brushes.White, 1), ToView(m_aHandles[0]), HANDLE_RADIUS, HANDLE_RADIUS);
		}
	}
}
