/*
 * Holds the boolean flags that enable or disable main menu commands and hands out WPF bindings to
 * them, with this object as the binding source. getBindingFromCommand maps each MainCommands value
 * to the name of one flag. UpdateEnable recomputes the selection-dependent flags and then raises
 * PropertyChanged for each of them, so bound controls refresh. The flags are plain
 * auto-properties, so setting one directly notifies nobody; notifications come only from
 * UpdateEnable.
 */
using Common.Logging.Classes;
using Common.Logging.Interfaces;
using System.ComponentModel;
using System.Windows.Data;

namespace Photooptimizer.classes
{
	public class MenuItemData :  INotifyPropertyChanged
	{
		/// <summary>
		/// Used only to report commands that have no mapped flag.
		/// </summary>
		private ILog log = LogfileManager.Instance.GetCurrentClassLogger();

		/// <summary>
		/// Sets the fixed flags without raising PropertyChanged, so bindings see these values only
		/// when they first read them; Disabled and Enabled are never announced later, and
		/// FileNotAvailable is overwritten by the next UpdateEnable.
		/// </summary>
		public void Init()
		{
			Disabled = false;
			Enabled = true;
			FileNotAvailable = true;
		}

		private void notifyPropertyChanged(string name)
		{
			if(PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(name));
			}
		}

		/// <summary>
		/// Binds to FileNotAvailable, which UpdateEnable sets true whenever no file counts as
		/// selected.
		/// </summary>
		public Binding GetStartScreenVisibilityBinding()
		{
			Binding binding = new Binding("FileNotAvailable");
			binding.Source = this;
			return binding;
		}
		public Binding? getBindingFromCommand(MainCommands command)
		{
			Binding? binding=null;

			// Any command whose value contains every bit of Globals.ainetprefix binds to Enabled
			// and skips the switch below.
			if (((ulong)command & Globals.ainetprefix) == Globals.ainetprefix)
			{
				//make it more tolerant to errors
				binding = new Binding("Enabled");
			}
			else
			{

				switch (command)
				{
				// The zero value and usertoolsnone bind to Disabled, which Init sets false.
				case 0:
				case MainCommands.usertoolsnone:
					binding = new Binding("Disabled");
					break;

				case MainCommands.mn_export:
				case MainCommands.mn_system_print: //System.Print
				case MainCommands.mn_direct_print: //Direct.Print
				//PF THEME =============
				case MainCommands.theme_color_template: //THEME_COLOR_TEMPLATE
				case MainCommands.theme_default: //THEME_DEFAULT
				case MainCommands.theme_pelmerel: //THEME_PELMEREL
				case MainCommands.theme_userdefined: //THEME_USERDEFINED
				//======================
				case MainCommands.filter_pelmerel:
				case MainCommands.filter_user:
				case MainCommands.email:
				case MainCommands.print:
				case MainCommands.rotate_r:
				case MainCommands.rotate_l:
				case MainCommands.autoreducenoise:
				case MainCommands.delete:
				case MainCommands.rotate_round:
				case MainCommands.invert:
				case MainCommands.autodespeckle:
				case MainCommands.autolevel:
				case MainCommands.mix_rotate_mirror:
				case MainCommands.mix_color:
				case MainCommands.red_eye_correction:
				case MainCommands.ashwebupload:
					binding = new Binding("OneOrMoreFilesSelected");
					break;

				case MainCommands.undo:
				case MainCommands.undo_all:
					binding = new Binding("EnableUndo");
					break;

				case MainCommands.store:
					binding = new Binding("EnableStore");
					break;

				case MainCommands.aspect_ratio:
				case MainCommands.watermark:
				case MainCommands.text:
				case MainCommands.cut:
				case MainCommands.horizontal_align:
				case MainCommands.perspective:
				case MainCommands.rotate:
				case MainCommands.saveas:
				case MainCommands.vm_vertical:
				case MainCommands.image_overlay:
				case MainCommands.wallpaper:
				case MainCommands.image_frame:
				case MainCommands.red_eye:
				case MainCommands.hue_sat_light:
				case MainCommands.bright_contr:
				case MainCommands.gamma:
				case MainCommands.mix_noise:
				case MainCommands.emboss:
				case MainCommands.solarize:
				case MainCommands.blueshift:
				case MainCommands.solarizecolor:
				case MainCommands.blur:
				case MainCommands.addnoise:
				case MainCommands.charcoal:
				case MainCommands.implode:
				case MainCommands.resize:
				case MainCommands.oilpaint:
				case MainCommands.shade:
				case MainCommands.swirl:
				case MainCommands.thresholdadaptive:
				case MainCommands.shear:
				case MainCommands.wave:
				case MainCommands.ousedream:
				case MainCommands.dutch:
				case MainCommands.darkcrap:
				case MainCommands.celluloid:
				case MainCommands.jojo:
				case MainCommands.sketch:
				case MainCommands.earlybird:
				case MainCommands.cinamon:
				case MainCommands.yukom:
				case MainCommands.edge_detection:
					binding = new Binding("SingleFileSelected");
					break;

				case MainCommands.autofunctions:
					binding = new Binding("OneOrMoreFilesSelected");
					break;

				case MainCommands.mn_effects_lutfolder:
				case MainCommands.mn_effects_lutfiles:
				case MainCommands.mn_effects_localfiles:
				case MainCommands.mn_effects_localfolder:
					binding = new Binding("SingleFileSelectedMoreAvailable");
					break;
				case MainCommands.mn_effects_retrieve:
				case MainCommands.mn_effects_store:
				case MainCommands.autodetectlens:
					binding = new Binding("SingleFileSelected");
					break;

				case MainCommands.optimizeall:
					binding = new Binding("AtLeastOneFileAvailable");
					break;

				case MainCommands.effectsfolder:
				case MainCommands.mn_filter_lutfiles:
				case MainCommands.usertoolsedit:
				case MainCommands.remove_file:
				case MainCommands.clear_list:
				case MainCommands.exitprogram:
				case MainCommands.deleteallbackups:
				case MainCommands.refresh:
				case MainCommands.settings:
				case MainCommands.helpcontents:
				case MainCommands.autoimport:
					binding = new Binding("Enabled");
					break;

				case MainCommands.autooptimize:
					binding = new Binding("OneOrMoreFilesSelected");
					break;
				default:
					break;
				}
			}

			// Unmapped commands land here via default: the error is logged and null is returned,
			// so callers must handle a null binding.
			if (binding == null)
				log.Error("unknown Maincommand detected: " + command.ToString());
			else
				binding.Source = this;
			return binding;
		}

		public void UpdateEnable(int nSelectedImageCount, int nFilesInListcount, bool bHasChanges, bool bHasUsavedChanges, bool bImageIsvalid, bool bWindowEnabled)
		{
			// A single selected image counts only when it is valid. For example, a count of 1 with
			// an invalid image leaves SingleFileSelected and OneOrMoreFilesSelected false and
			// FileNotAvailable true, while a count of 2 makes OneOrMoreFilesSelected true
			// regardless of validity.
			SingleFileSelected = (nSelectedImageCount == 1) & bImageIsvalid;
			OneOrMoreFilesSelected = nSelectedImageCount > 1 || SingleFileSelected;
			FileNotAvailable = !OneOrMoreFilesSelected;
			// Unlike SingleFileSelected, this ignores image validity and also needs at least two
			// files in the list.
			SingleFileSelectedMoreAvailable = nSelectedImageCount == 1 && nFilesInListcount > 1;
			AtLeastOneFileAvailable = nFilesInListcount > 0;
			// Store follows unsaved changes and undo follows any changes. Since & binds tighter
			// than ||, undo is (single valid file with changes) or several selected, so 3 selected
			// files enable undo even with bHasChanges false.
			EnableStore = SingleFileSelected & bHasUsavedChanges;
			EnableUndo = SingleFileSelected & bHasChanges || nSelectedImageCount > 1;
			WindowEnabled = bWindowEnabled;
			// Fullscreen is always the inverse of the window flag.
			FullscreenEnabled = !bWindowEnabled;

			// Events are raised only after every flag is assigned, so a handler reading another
			// flag sees the new state.
			notifyPropertyChanged("SingleFileSelected");
			notifyPropertyChanged("AtLeastOneFileAvailable");
			notifyPropertyChanged("OneOrMoreFilesSelected");
			notifyPropertyChanged("SingleFileSelectedMoreAvailable");
			notifyPropertyChanged("EnableStore");
			notifyPropertyChanged("EnableUndo");
			notifyPropertyChanged("FullscreenEnabled");
			notifyPropertyChanged("WindowEnabled");

			notifyPropertyChanged("FileNotAvailable");
		}

		public bool FullscreenEnabled { get; set; }
		public bool WindowEnabled { get; set; }
		public bool Disabled { get; set; }
		public bool Enabled { get; set; }
		public bool SingleFileSelected { get; set; }
		public bool SingleFileSelectedMoreAvailable { get; set; }
		public bool AtLeastOneFileAvailable { get; set; }
		public bool OneOrMoreFilesSelected { get; set; }
		public bool FileNotAvailable { get; set; }
		public bool EnableStore { get; set; }
		public bool EnableUndo { get; set; }
		public event PropertyChangedEventHandler? PropertyChanged;
	}
}
