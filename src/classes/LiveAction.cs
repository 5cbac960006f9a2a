using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Photooptimizer.Controls;

namespace Photooptimizer.classes
{
	/// <summary>
	/// Base of the tools' live actions: draws in the image view and takes the mouse input that the
	/// view hands on. It maps between view and image pixels with the view's own fit.
	/// </summary>
	public abstract class LiveAction : IInputEventListener, IOutputEventListener
	{
		/// <summary>
		/// How near, in view pixels, the mouse must come to a handle to take it.
		/// </summary>
		protected const double HANDLE_RADIUS = 8.0;

		protected readonly UIElement m_View;
		protected readonly int m_nImageWidth;
		protected readonly int m_nImageHeight;

		/// <summary>
		/// The points, in image pixels, that the user can drag; m_nDragIndex is the one dragged, or
		/// -1.
		/// </summary>
		protected Point[] m_aHandles = new Point[0];
		private int m_nDragIndex = -1;

		protected LiveAction(UIElement view, int nImageWidth, int nImageHeight)
		{
			m_View = view;
			m_nImageWidth = nImageWidth;
			m_nImageHeight = nImageHeight;
		}

		protected Rect ImageRect
		{
			get
			{
				return ImageView.FitRect(m_nImageWidth, m_nImageHeight, m_View.RenderSize);
			}
		}

		protected Point ToView(Point imagePoint)
		{
			Rect rect = ImageRect;
			return new Point(rect.X + imagePoint.X * rect.Width / m_nImageWidth, rect.Y + imagePoint.Y * rect.Height / m_nImageHeight);
		}

		/// <summary>
		/// The image pixel under the view point, held inside the image.
		/// </summary>
		protected Point ToImage(Point viewPoint)
		{
			Rect rect = ImageRect;
			double fX = (viewPoint.X - rect.X) * m_nImageWidth / rect.Width;
			double fY = (viewPoint.Y - rect.Y) * m_nImageHeight / rect.Height;
			return new Point(Math.Max(0, Math.Min(m_nImageWidth, fX)), Math.Max(0, Math.Min(m_nImageHeight, fY)));
		}

		/// <summary>
		/// Darkens the image outside the kept area, which the tool will cut away.
		/// </summary>
		protected void DarkenOutside(DrawingContext dc, Geometry keptArea)
		{
			dc.DrawGeometry(new SolidColorBrush(Color.FromArgb(0x90, 0, 0, 0)), null, new CombinedGeometry(GeometryCombineMode.Exclude, new RectangleGeometry(ImageRect), keptArea));
		}

		protected void DrawHandles(DrawingContext dc)
		{
			foreach (Point handle in m_aHandles)
			{
				dc.DrawEllipse(Brushes.White, new Pen(Brushes.Black, 1), ToView(handle), HANDLE_RADIUS / 2, HANDLE_RADIUS / 2);
			}
		}

		/// <summary>
		/// Moves a dragged handle; an action that constrains its handles overrides this.
		/// </summary>
		protected virtual void MoveHandle(int nIndex, Point imagePoint)
		{
			m_aHandles[nIndex] = imagePoint;
		}

		public abstract void OnRender(DrawingContext dc, Size renderSize);

		/// <summary>
		/// Takes the first handle within HANDLE_RADIUS of the mouse.
		/// </summary>
		public virtual void OnLeftMouseDown(object sender, MouseButtonEventArgs e)
		{
			Point position = e.GetPosition(m_View);
			m_nDragIndex = Array.FindIndex(m_aHandles, handle => (ToView(handle) - position).Length <= HANDLE_RADIUS);
		}

		public virtual void OnLeftMouseUp(object sender, MouseButtonEventArgs e)
		{
			m_nDragIndex = -1;
		}

		public virtual void OnMouseMove(object sender, MouseEventArgs e)
		{
			if (m_nDragIndex >= 0)
			{
				MoveHandle(m_nDragIndex, ToImage(e.GetPosition(m_View)));
				m_View.InvalidateVisual();
			}
		}

		public virtual void OnMouseWheel(object sender, MouseWheelEventArgs e)
		{
		}

		public virtual void OnScrollChanged(object sender, ScrollChangedEventArgs e)
		{
		}
	}
}
