using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Photooptimizer.ToolMenuPanels;

namespace Photooptimizer.classes
{
	/// <summary>
	/// The red eye tool's live action: a click where no mark is puts a circle mark there, a click on
	/// a mark selects it. The panel learns the selected index, or -1.
	/// </summary>
	public class LiveRedEyeAction : LiveAction
	{
		private readonly RedEyePanel m_Panel;
		private readonly List<Point> m_lstMarks = new List<Point>();
		private readonly double m_fRadius;
		private int m_nSelected = -1;

		public LiveRedEyeAction(UIElement view, int nImageWidth, int nImageHeight, RedEyePanel panel)
			: base(view, nImageWidth, nImageHeight)
		{
			m_Panel = panel;
			m_fRadius = Math.Max(4.0, 0.03 * Math.Min(nImageWidth, nImageHeight));
		}

		/// <summary>
		/// The marks' centres, in image pixels.
		/// </summary>
		public IList<Point> Marks
		{
			get
			{
				return m_lstMarks;
			}
		}

		/// <summary>
		/// The marks' radius, in image pixels.
		/// </summary>
		public double Radius
		{
			get
			{
				return m_fRadius;
			}
		}

		public override void OnLeftMouseDown(object sender, MouseButtonEventArgs e)
		{
			// A click beside the image puts no mark.
			if (!ImageRect.Contains(e.GetPosition(m_View)))
				return;

			Point position = ToImage(e.GetPosition(m_View));
			m_nSelected = m_lstMarks.FindIndex(mark => (mark - position).Length <= m_fRadius);
			if (m_nSelected < 0)
				m_lstMarks.Add(position);
			m_Panel.SetRemoveButtonTag(m_nSelected);
		}

		public void RemoveMark(int nIndex)
		{
			if (nIndex >= 0 && nIndex < m_lstMarks.Count)
				m_lstMarks.RemoveAt(nIndex);
			m_nSelected = -1;
			m_Panel.SetRemoveButtonTag(m_nSelected);
			m_View.InvalidateVisual();
		}

		public override void OnRender(DrawingContext dc, Size renderSize)
		{
			double fViewRadius = m_fRadius * ImageRect.Width / m_nImageWidth;
			for (int i = 0; i < m_lstMarks.Count; i++)
			{
				Pen pen = (i == m_nSelected) ? new Pen(Brushes.Yellow, 2) : new Pen(Brushes.White, 1);
				dc.DrawEllipse(null, pen, ToView(m_lstMarks[i]), fViewRadius, fViewRadius);
			}
		}
	}
}
