/*
 * Collects a free-rotation angle, a corner-fill mode and a fill colour, and forwards each change
 * straight to an ILiveRotationActionHandler. setActionHandler must run first: it builds the
 * controls, loads the saved colour and mode, resets the angle to 0 and pushes all three values to
 * the handler. The slider drives the angle. HandleUpdateRotationAngle moves the slider to an angle
 * supplied from outside and sets m_bActionblocked so that angle is not sent back. Apply saves
 * colour and mode and ends the action, cancel ends it without saving, and both drop the handler.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using Ash_Lang2.Interop;

using Xceed.Wpf.Toolkit;
using Xceed.Wpf.Toolkit.Core;

using Photooptimizer.classes;
using Photooptimizer.Interop;
using Photooptimizer.Interop.classes;

using WPFColor = System.Windows.Media.Color;
using WinFormsColor = System.Drawing.Color;

namespace Photooptimizer.ToolMenuPanels
{
	public partial class RotatePanel : UserControl, INotifyPropertyChanged, IMenuItemMainSubPanel, IRotationActionHandler
	{
		/// <summary>
		/// Null before setActionHandler and after apply or cancel. The slider handler and the
		/// colour setter skip the handler while it is null.
		/// </summary>
		private ILiveRotationActionHandler m_LiveRotationActionHandler;
		
		private double m_fAngleDegrees;
		private int m_nMode;
		private WinFormsColor m_Color;

		/// <summary>
		/// Set while HandleUpdateRotationAngle moves the slider, so Slider_ValueChanged ignores
		/// that change.
		/// </summary>
		private bool m_bActionblocked;

		public event PropertyChangedEventHandler PropertyChanged;

		public RotatePanel()
		{
		}

		/// <summary>
		/// Bound through colorPicker's DataContext. It converts between the WPF and System.Drawing
		/// colour types channel by channel, and the setter forwards the new colour to the handler
		/// and notifies the binding.
		/// </summary>
		public WPFColor SelectedPickerColor
		{
			get
			{
				return new WPFColor()
				{
					A = m_Color.A,
					R = m_Color.R,
					G = m_Color.G,
					B = m_Color.B
				};
			}
			set
			{
				m_Color = WinFormsColor.FromArgb(value.A, value.R, value.G, value.B);
				if (m_LiveRotationActionHandler != null)
				{
					m_LiveRotationActionHandler.UpdateFreeRotation_ColorAction(m_Color);
				}

				if (null != this.PropertyChanged)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("SelectedPickerColor"));
				}

			}
		}

		public void setActionHandler(ILiveRotationActionHandler liveRotationActionHandler)
		{
			InitializeComponent();
			// The slider covers -180 to 180 degrees and starts at 0.
			ValueSlider.setControlValues(Lang._("Photooptimizer.Rotate.Angle", "Rotation angle"), 0.0, -180.0, 180.0);
			ValueSlider.SliderValueChanged += new Photooptimizer.Controls.ValueSliderControl.ValueSliderChanged(Slider_ValueChanged);

			colorPicker.DataContext = this;

			UpdateLayout();

			m_LiveRotationActionHandler = liveRotationActionHandler;
			Visibility = Visibility.Visible;
			Focusable = true;
			Focus();

			DescriptionTextBlock.Text = Lang._("Photooptimizer.Rotate.Description", "You can alternatively drag the black circle in the image.");
			tag0.ToolTip = Lang._("Photooptimizer.Rotate.Mode.Color", "Fill the corners with the chosen colour");
			tag1.ToolTip = Lang._("Photooptimizer.Rotate.Mode.White", "Fill the corners with white");
			tag2.ToolTip = Lang._("Photooptimizer.Rotate.Mode.Autocrop", "Cut to the largest upright rectangle");
			tag3.ToolTip = Lang._("Photooptimizer.Rotate.Mode.Filter", "Fill the corners from the edge pixels");
			tag4.ToolTip = Lang._("Photooptimizer.Rotate.Mode.Neighbor", "Fill the corners from the nearest pixels");

			UpdateLayout();

			m_fAngleDegrees = 0.0;
			// The colour is stored as a packed ARGB int, so the default 0 is transparent black.
			// The masks keep each byte correct even for negative values; for example, 0xFF808080
			// unpacks to A=255 and R=G=B=128.
			int nColor = MainWindow.Instance.LoadInt(Globals.REG_ROTATE_BGCOLOR, 0);
			WPFColor wpfColor = new WPFColor();
			wpfColor.A = (byte)((nColor >> 24) & 0xFF);
			wpfColor.R = (byte)((nColor >> 16) & 0xFF);
			wpfColor.G = (byte)((nColor >> 8) & 0xFF);
			wpfColor.B = (byte)((nColor) & 0xFF);
			SelectedPickerColor = wpfColor;
			// Falls back to AUTOCROP when no mode has been stored.
			m_nMode = MainWindow.Instance.LoadInt(Globals.REG_ROTATE_MODE, (int)PO_FreeRotation.BGMODE_AUTOCROP);

			ValueSlider.Value = m_fAngleDegrees;
			UpdateMode();

			// Sends the full initial state so the live preview matches the panel.
			m_LiveRotationActionHandler.UpdateFreeRotation_ModeAction(m_nMode);
			m_LiveRotationActionHandler.UpdateFreeRotation_ColorAction(m_Color);
			m_LiveRotationActionHandler.UpdateFreeRotation_RotateAction(m_fAngleDegrees);
		}

		private void UpdateMode()
		{
			// At most one switch is selected; a mode that matches none leaves all of them off. The
			// colour picker is enabled only for the UNCHANGED_B and AUTOCROP modes.
			this.tag0.Selected = m_nMode == (int)PO_FreeRotation.BGMODE_UNCHANGED_B;
			this.tag1.Selected = m_nMode == (int)PO_FreeRotation.BGMODE_UNCHANGED_W;
			this.tag2.Selected = m_nMode == (int)PO_FreeRotation.BGMODE_AUTOCROP;
			this.tag3.Selected = m_nMode == (int)PO_FreeRotation.BGMODE_FILTER;
			this.tag4.Selected = m_nMode == (int)PO_FreeRotation.BGMODE_NEIGHBOR;
			colorPicker.IsEnabled = this.m_nMode == (int)PO_FreeRotation.BGMODE_UNCHANGED_B || this.m_nMode == (int)PO_FreeRotation.BGMODE_AUTOCROP;
		}

		public void HandleUpdateRotationAngle(double fAngleDegrees)
		{
			// Wraps the angle into -180..180; for example, 190 becomes -170 and -540 becomes -180.
			// The int cast then truncates toward zero, so -170.7 shows as -170.
			while (fAngleDegrees < -180.0)
				fAngleDegrees += 360.0;
			while (fAngleDegrees > 180.0)
				fAngleDegrees -= 360.0;
			this.m_bActionblocked = true;
			ValueSlider.Value = System.Math.Max(ValueSlider.Minimum, System.Math.Min(ValueSlider.Maximum, (int)fAngleDegrees));
			this.m_bActionblocked = false;
		}

		private void Slider_ValueChanged()
		{
			if (this.m_bActionblocked)
				return;
			if (m_LiveRotationActionHandler == null)
				return;

			// Clamps again so the handler never gets an angle outside the slider's range.
			m_fAngleDegrees = System.Math.Max(ValueSlider.Minimum, System.Math.Min(ValueSlider.Maximum, ValueSlider.Value));
			m_LiveRotationActionHandler.UpdateFreeRotation_RotateAction(m_fAngleDegrees);
		}

		private void RotationSwitch_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			var picture = sender as Photooptimizer.Controls.RotationSwitch;
			if (picture == null)
				return;

			this.m_nMode = int.Parse(picture.Tag.ToString());
			// A Tag outside BGMODE_MIN..BGMODE_MAX falls back to AUTOCROP; a Tag that is not an
			// integer makes int.Parse throw.
			if (this.m_nMode < (int)PO_FreeRotation.BGMODE_MIN || this.m_nMode > (int)PO_FreeRotation.BGMODE_MAX)
				this.m_nMode = (int)PO_FreeRotation.BGMODE_AUTOCROP;

			UpdateMode();
			m_LiveRotationActionHandler.UpdateFreeRotation_ModeAction(m_nMode);
		}

		private void OnApplyButtonClick(object sender, EventArgs e)
		{
			// Drops the handler and unbinds the picker before ending, so later slider or colour
			// events reach nothing.
			this.m_LiveRotationActionHandler = null;
			colorPicker.DataContext = null;

			// ToArgb uses the same packed layout that setActionHandler unpacks.
			MainWindow.Instance.StoreInt(Globals.REG_ROTATE_BGCOLOR, m_Color.ToArgb());
			MainWindow.Instance.StoreInt(Globals.REG_ROTATE_MODE, m_nMode);

			MainWindow.Instance.onEndRotateAction(false, true);
		}

		public void cancelAction(bool bDefault, bool bUpdateImages)
		{
			this.m_LiveRotationActionHandler = null;
			colorPicker.DataContext = null;
			
			MainWindow.Instance.onEndRotateAction(true, bUpdateImages);
		}

		public int initPanel()
		{
			return 0;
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
