using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Photooptimizer.ToolMenuPanels;

namespace Photooptimizer.classes
{
	/// <summary>
	/// The perspective tool's live action: four corner points joined as a quadrilateral, moved as
	/// PerspectivePanel.mode allows. Without extendBorder the image outside it is darkened, as it
	/// will be cut away.
	/// </summary>
	public class LivePerspectiveAction : LiveAction
	{
		private PerspectivePanel.PERSPECTIVE_MODE m_Mode;

		public LivePerspectiveAction(UIElement view, int nImageWidth, int nImageHeight)
			: base(view, nImageWidth, nImageHeight)
		{
			ResetCorners();
			PerspectivePanel.PropertyChanged += PerspectivePanel_PropertyChanged;
		}

		/// <summary>
		/// Top left, top right, bottom right, bottom left, in image pixels.
		/// </summary>
		public Point[] Corners
		{
			get
			{
				return m_aHandles;
			}
		}

		/// <summary>
		/// Stops listening to the panel.
		/// </summary>
		public void Close()
		{
			PerspectivePanel.PropertyChanged -= PerspectivePanel_PropertyChanged;
		}

		private void ResetCorners()
		{
			m_Mode = PerspectivePanel.mode;
			m_aHandles = new Point[] { new Point(0, 0), new Point(m_nImageWidth, 0), new Point(m_nImageWidth, m_nImageHeight), new Point(0, m_nImageHeight) };
		}

		/// <summary>
		/// A new mode starts again from the image's corners.
		/// </summary>
		private void PerspectivePanel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (PerspectivePanel.mode != m_Mode)
				ResetCorners();
			m_View.InvalidateVisual();
		}

		/// <summary>
		/// RECTANGLE moves a point freely, VERTICAL sideways only, HORIZONTAL up and down only.
		/// </summary>
		protected override void MoveHandle(int nIndex, Point imagePoint)
		{
			if (m_Mode == PerspectivePanel.PERSPECTIVE_MODE.VERTICAL)
				imagePoint.Y = m_aHandles[nIndex].Y;
			else if (m_Mode == PerspectivePanel.PERSPECTIVE_MODE.HORIZONTAL)
				imagePoint.X = m_aHandles[nIndex].X;
			m_aHandles[nIndex] = imagePoint;
		}

		public override void OnRender(DrawingContext dc, Size renderSize)
		{
			Geometry quad = new PathGeometry(new[] { new PathFigure(ToView(m_aHandles[0]), m_aHandles.Skip(1).Select(corner => new LineSegment(ToView(corner), true)), true) });
			if (!PerspectivePanel.extendBorder)
				DarkenOutside(dc, quad);
			dc.DrawGeometry(null, new Pen(Brushes.White, 1), quad);
			DrawHandles(dc);
		}
	}
}
