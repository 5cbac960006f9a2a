/*
 * Keeps the width, height and percentage boxes in step at the image's original aspect ratio and
 * applies the resize through MainWindow. setValues must run before any edit: it builds the
 * controls, subscribes the text handlers when asked, reads the real image size and fills all three
 * boxes. Each box's handler strips non-digits and calls ChangeWidth, ChangeHeight or
 * ChangePercentage, which then write the other boxes. m_bLock keeps those writes from starting
 * another round of recalculation. Apply validates the size, runs the resize command with the
 * longer requested side, refreshes the images and calls setValues(false) to re-read the size;
 * cancel stores the longer side.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Text.RegularExpressions;

using Ash_Lang2.Interop;

using Photooptimizer.classes;
using Photooptimizer.Interop;
using Photooptimizer.Interop.classes;
using Photooptimizer.Controls;
using Photooptimizer.Dialogs;

namespace Photooptimizer.ToolMenuPanels
{
	public partial class ResizePanel : UserControl, IMenuItemMainSubPanel
	{
		private double m_fOriginalWidth;
		private double m_fOriginalHeight;
		/// <summary>
		/// Width divided by height of the original; for example, a 4000x2000 image gives 2.0.
		/// </summary>
		private double m_fFactor;

		/// <summary>
		/// Requested size. It is updated even while locked, so values written into a box by another
		/// handler are still recorded.
		/// </summary>
		private int m_nNewWidth;
		private int m_nNewHeight;

		/// <summary>
		/// Set while a Change method writes into the other boxes, so the re-entered handlers only
		/// store their value instead of recomputing.
		/// </summary>
		private bool m_bLock;

		public ResizePanel()
		{
		}

		/// <summary>
		/// With a 4000x2000 original, width 1000 gives height (int)(1000/2.0)=500 and percentage
		/// (int)(0.025*1000+0.5)=25. The height is truncated, while the percentage is rounded to
		/// the nearest whole number.
		/// </summary>
		private void ChangeWidth(int nNewWidth)
		{
			m_nNewWidth = nNewWidth;
			if (!m_bLock)
			{
				m_bLock = true;
				int nHeight = (int)(nNewWidth / m_fFactor);
				ValueYControl.Text = nHeight.ToString();
				int nPercentage = (int)((100.0 / m_fOriginalWidth) * nNewWidth + 0.5);
				ValuePercentControl.Text = nPercentage.ToString();
				m_bLock = false;
			}
		}

		/// <summary>
		/// Percentage is derived from the computed width, not the height. With a 4000x2000
		/// original, height 500 gives width 1000 and 25 percent.
		/// </summary>
		private void ChangeHeight(int nNewHeight)
		{
			m_nNewHeight = nNewHeight;
			if (!m_bLock)
			{
				m_bLock = true;
				int nWidth = (int)(nNewHeight * m_fFactor);
				ValueXControl.Text = nWidth.ToString();
				int nPercentage = (int)((100.0 / m_fOriginalWidth) * nWidth + 0.5);
				ValuePercentControl.Text = nPercentage.ToString();
				m_bLock = false;
			}
		}

		/// <summary>
		/// Unlike the other two methods, this sets both stored sizes itself and does nothing while
		/// locked. With a 4000x2000 original, 50 gives width 2000 and height (int)(2000/2.0)=1000.
		/// </summary>
		private void ChangePercentage(int nPercentage)
		{
			if (!m_bLock)
			{
				m_bLock = true;
				m_nNewWidth = (int)(m_fOriginalWidth / 100.0 * nPercentage);
				m_nNewHeight = (int)(m_nNewWidth / m_fFactor);
				ValueXControl.Text = m_nNewWidth.ToString();
				ValueYControl.Text = m_nNewHeight.ToString();
				m_bLock = false;
			}
		}

		/// <summary>
		/// InitializeComponent runs on every call. Apply passes false so the handlers are not
		/// subscribed a second time.
		/// </summary>
		public void setValues(bool bUpdateEvents)
		{
			Size orgImageSize = MainWindow.Instance.GetRealImageSize();

			InitializeComponent();
			UpdateLayout();
			if (bUpdateEvents)
			{
				ValuePercentControl.TextBoxValueChanged += new UnitTextBoxControl.ValueTextBoxChanged(TextBoxPercentage_TextChanged);
				ValueXControl.TextBoxValueChanged += new UnitTextBoxControl.ValueTextBoxChanged(TextBoxX_TextChanged);
				ValueYControl.TextBoxValueChanged += new UnitTextBoxControl.ValueTextBoxChanged(TextBoxY_TextChanged);
			}

			m_fOriginalWidth = orgImageSize.Width;
			m_fOriginalHeight = orgImageSize.Height;
			m_fFactor = (m_fOriginalWidth / m_fOriginalHeight);
			m_nNewWidth = (int)m_fOriginalWidth;
			m_nNewHeight = (int)m_fOriginalHeight;

			m_bLock = false;

			string szSize = Lang._("Photooptimizer.ResizePopupWindow.ImageSize", "Actual image size: %WIDTH% x %HEIGHT% pixels.");
			int width = (int)m_fOriginalWidth;
			int height = (int)m_fOriginalHeight;
			szSize = szSize.Replace("%WIDTH%", width.ToString());
			szSize = szSize.Replace("%HEIGHT%", height.ToString());
			LabelOriginalSize.Content = szSize;

			// The lock keeps the initial fill from triggering recalculation through the handlers.
			m_bLock = true;
			ValueXControl.Text = width.ToString();
			ValueYControl.Text = height.ToString();
			ValuePercentControl.Text = "100";
			m_bLock = false;
		}

		public int getMaxSize()
		{
			return System.Math.Max(m_nNewHeight, m_nNewWidth);
		}

		/// <summary>
		/// Returns 1 when the size is usable and 0 after showing a message; a product of exactly
		/// 640000000 matches no branch and returns -1. The long casts keep the product from
		/// overflowing int; for example, 50000x50000 is 2.5 billion.
		/// </summary>
		private int CheckValues()
		{
			if (m_nNewHeight > 0 && m_nNewWidth > 0 && (long)m_nNewWidth * m_nNewHeight < 640000000)
			{
				return 1;
			}
			else if (m_nNewHeight < 1 || m_nNewWidth < 1)
			{
				string szCaption = Lang._("Photooptimizer.BatchProcessing.ZeroValue.Caption", "Unable to proceed");
				string szMessage = Lang._("Photooptimizer.Resize.ZeroValue.Message", "Please insert non-zero values.");
				POMessagebox msgBox = new POMessagebox(szCaption, szMessage, 
					POMessagebox.MessageImage.Information,
					POMessagebox.MessageButton.OK,
					"");
				msgBox.HandleShowModal();
				return 0;
			}
			else if ((long)m_nNewWidth * m_nNewHeight > 640000000)
			{
				string szMessage = Lang._("Photooptimizer.Resize.MaxValue.Message", "The maximum value for image width multiplicated by height is %MAXVALUE%.");
				// The number is wrapped in Unicode left-to-right override and pop-directional
				// marks so its digits keep their order inside right-to-left translations.
				szMessage = szMessage.Replace("%MAXVALUE%", "\u202D\u202D640000000\u202C\u202C");

				string szCaption = Lang._("Photooptimizer.BatchProcessing.MaxValue.Caption", "Unable to proceed");
				POMessagebox msgBox = new POMessagebox(szCaption, szMessage,
					POMessagebox.MessageImage.Information,
					POMessagebox.MessageButton.OK,
					"");
				msgBox.HandleShowModal();
				return 0;
			}
			return -1;
		}

		/// <summary>
		/// Removes any non-digit and puts the caret back, clamped to the shorter text. Empty text
		/// or a value too large for int fails TryParse and leaves the sizes unchanged.
		/// </summary>
		private void TextBoxPercentage_TextChanged()
		{
			int nPosition = ValuePercentControl.CaretIndex;

			string text = Regex.Replace(ValuePercentControl.Text, @"\D", "");

			ValuePercentControl.Text = text;
			ValuePercentControl.CaretIndex = text.Length > nPosition ? nPosition : text.Length;
			int value = 0;
			if (int.TryParse(ValuePercentControl.Text, out value))
			{
				ChangePercentage(value);
			}
		}

		private void TextBoxX_TextChanged()
		{
			int nPosition = ValueXControl.CaretIndex;

			string text = Regex.Replace(ValueXControl.Text, @"\D", "");

			ValueXControl.Text = text;
			ValueXControl.CaretIndex = text.Length > nPosition ? nPosition : text.Length;
			int value = 0;
			if (int.TryParse(ValueXControl.Text, out value))
			{
				ChangeWidth(value);
			}
		}

		private void TextBoxY_TextChanged()
		{
			int nPosition = ValueYControl.CaretIndex;

			string text = Regex.Replace(ValueYControl.Text, @"\D", "");

			ValueYControl.Text = text;
			ValueYControl.CaretIndex = text.Length > nPosition ? nPosition : text.Length;

			int value = 0;
			if (int.TryParse(ValueYControl.Text, out value))
			{
				ChangeHeight(value);
			}
		}

		private void OnApplyButtonClick(object sender, EventArgs e)
		{
			if (CheckValues() > 0)
			{
				int nMaxSize = getMaxSize();
				// Passes the longer requested side as the size argument.
				int nResult = MainWindow.Instance.HandleDoCommand6iEndlessProgress(0x1000000000000810UL, 1, nMaxSize, 0, 0, 0, 0, 0);
				MainWindow.Instance.HandleShowError(nResult);

				// A result above 0 and a result above 1 select different kinds of image refresh.
				MainWindow.Instance.updateImages(nResult > 0, true, nResult > 1);

				setValues(false);
			}
		}

		public int initPanel()
		{
			return 0;
		}

		public void cancelAction(bool bDefault, bool bUpdateImages)
		{
			// Saves the longer requested side under REG_RESIZE_SIZE, even when nothing was
			// applied.
			MainWindow.Instance.StoreInt(Globals.REG_RESIZE_SIZE, System.Math.Max(m_nNewHeight, m_nNewWidth));
		}

		public bool InitParams(MainCommands command, PO_CommandParamInfoObject ParamInfo, int nUserValue)
		{
			return true;
		}

		public void endInit()
		{
		}
	}
}
