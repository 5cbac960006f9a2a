/*
 * Holds the perspective tool's settings (correction mode, border fill and whether to keep the
 * whole image) in static fields. It raises a static PropertyChanged event with an empty property
 * name whenever one of them changes, so listeners re-read all of them. initPanel must run before
 * anything else: it builds the XAML controls, sets localized texts and resets mode to RECTANGLE
 * and border fill to BLACK. Mode icon clicks, border switch clicks and the checkbox update the
 * fields. Apply and cancelAction both hand control to MainWindow.onEndPerspectiveAction, and
 * cancel first restores the defaults in the fields and controls.
 */
using Ash_Lang2.Interop;

using Photooptimizer.classes;
using Photooptimizer.Interop;
using Photooptimizer.Interop.classes;
using Photooptimizer.Controls;
using Photooptimizer.Dialogs;

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Input;

using WinForms = System.Windows.Forms;
using WPFColor = System.Windows.Media.Color;

namespace Photooptimizer.ToolMenuPanels
{
	public partial class PerspectivePanel : UserControl, IMenuItemMainSubPanel
	{
		/// <summary>
		/// Mode1 to Mode3 select the first three values, and the element named Mode4 selects
		/// EIGHT_POINT.
		/// </summary>
		public enum PERSPECTIVE_MODE
		{
			RECTANGLE = 0,
			VERTICAL,
			HORIZONTAL,
			EIGHT_POINT
		};

		/// <summary>
		/// The values are cast from the integer in each border switch's Tag, so reordering them
		/// changes which fill a switch selects; for example, Tag "2" gives MIRROR.
		/// </summary>
		public enum BORDER_MODE
		{
		BLACK = 0,
		WHITE,
		MIRROR,
		EDGE
		};

		/// <summary>
		/// Static, so the settings are shared by every panel instance and can be read without a
		/// reference to one.
		/// </summary>
		public static PERSPECTIVE_MODE mode;
		public static BORDER_MODE borderMode;
		public static bool extendBorder;

		public static event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// The empty default name means, by the PropertyChanged convention, that any property may
		/// have changed. The sender is this instance even though the event is static.
		/// </summary>
		private void NotifyPropertyChanged(String propertyName = "")
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		public PerspectivePanel()
		{
		}

		public bool InitParams(MainCommands command, PO_CommandParamInfoObject ParamInfo, int nUserValue)
		{
			return true;
		}

		public void endInit()
		{
		}

		public int initPanel()
		{
			// Controls are created here rather than in the constructor, so the named elements are
			// null until initPanel has run.
			InitializeComponent();
			TextBlock.Text = Lang._("Photooptimizer.PerspectiveToolPanel.Explanation", "Drag the points to adjust the perspective.");
			border0.ToolTip = Lang._("Photooptimizer.PerspectiveToolPanel.Border.Black", "Fill the border with black");
			border1.ToolTip = Lang._("Photooptimizer.PerspectiveToolPanel.Border.White", "Fill the border with white");
			border2.ToolTip = Lang._("Photooptimizer.PerspectiveToolPanel.Border.Mirror", "Fill the border with the mirrored image");
			border3.ToolTip = Lang._("Photooptimizer.PerspectiveToolPanel.Border.Edge", "Fill the border with the edge pixels");
			extendBorderCheckbox.Content = Lang._("Photooptimizer.PerspectiveToolPanel.ExtendBorder", "Keep the whole image");
			mode = PERSPECTIVE_MODE.RECTANGLE;
			borderMode = BORDER_MODE.BLACK;
			NotifyPropertyChanged();
			UpdateLayout();
			return 0;
		}

		private void OnApplyButtonClick(object sender, EventArgs e)
		{
			MainWindow.Instance.onEndPerspectiveAction(false, true);
		}

		private void OnModeClick(object sender, MouseButtonEventArgs e)
		{
			// Resets all three icons to their unselected images first, so only the clicked one
			// ends up highlighted. Mode4 gets no image swap.
			Mode1.Source = this.FindResource("PhotoOptimizer.perspective_rect") as BitmapImage;
			Mode2.Source = this.FindResource("PhotoOptimizer.perspective_vertical") as BitmapImage;
			Mode3.Source = this.FindResource("PhotoOptimizer.perspective_horizontal") as BitmapImage;

			// cancelAction passes a null sender to get only the reset of the icons plus a
			// notification.
			if (sender != null)
			{
				var element = (FrameworkElement)sender;

				if (element.Name == "Mode1")
				{
					Mode1.Source = this.FindResource("PhotoOptimizer.perspective_rect_selected") as BitmapImage;
					mode = PERSPECTIVE_MODE.RECTANGLE;
				}

				if (element.Name == "Mode2")
				{
					Mode2.Source = this.FindResource("PhotoOptimizer.perspective_vertical_selected") as BitmapImage;
					mode = PERSPECTIVE_MODE.VERTICAL;
				}

				if (element.Name == "Mode3")
				{
					Mode3.Source = this.FindResource("PhotoOptimizer.perspective_horizontal_selected") as BitmapImage;
					mode = PERSPECTIVE_MODE.HORIZONTAL;
				}

				if (element.Name == "Mode4")
				{
					mode = PERSPECTIVE_MODE.EIGHT_POINT;
				}
			}

			NotifyPropertyChanged();
		}

		private void OnExtendBorderClick(object sender, EventArgs e)
		{
			// An indeterminate (null) IsChecked counts as false.
			extendBorder = (sender as CheckBox).IsChecked.GetValueOrDefault();
			NotifyPropertyChanged();
		}

		private void OnChangeBorderExtension(object sender, MouseButtonEventArgs e)
		{
			var picture = sender as RotationSwitch;
			if (picture == null)
				return;

			// A Tag that is not an integer makes int.Parse throw.
			borderMode = (BORDER_MODE)int.Parse(picture.Tag.ToString());

			NotifyPropertyChanged();

			// Clears every switch before marking the clicked one, so exactly one stays selected.
			this.border0.Selected = this.border1.Selected = this.border2.Selected = this.border3.Selected = false;

			picture.Selected = true;
		}

		public void cancelAction(bool bDefault, bool bUpdateImages)
		{
			// Called with nulls so that all icons are unhighlighted; Mode1 is then highlighted to
			// match the reset mode.
			OnModeClick(null, null);

			mode = PERSPECTIVE_MODE.RECTANGLE;
			Mode1.Source = this.FindResource("PhotoOptimizer.perspective_rect_selected") as BitmapImage;

			border0.Selected = border1.Selected = border2.Selected = border3.Selected = false;
			border0.Selected = true;
			borderMode = BORDER_MODE.BLACK;

			extendBorderCheckbox.IsChecked = false;
			extendBorder = false;

			// true tells MainWindow the action was cancelled, unlike the false that apply passes.
			MainWindow.Instance.onEndPerspectiveAction(true, bUpdateImages);
		}
	}
}
