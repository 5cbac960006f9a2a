/*
 * Lets the user edit the list of folders that hold effect files, in a modal window.
 * HandleShowModal fills the observable FolderItems collection, which is bound to the list box. It
 * adds the default user folder first, without a delete button, and then the stored folders. It
 * then shows the dialog and reports whether items were added or removed. Adding goes through a
 * folder browser with existence, overlap and maximum-count checks. OK writes every path outside
 * the default folder back to EffectFoldersValueStore. The window is its own DataContext, so
 * ListboxHeight changes reach the view through INotifyPropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Photooptimizer.classes;
using Lang = Ash_Lang2.Interop.Lang;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Runtime.InteropServices;
using System.IO;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Photooptimizer.Dialogs
{
	// Inside the namespace, so that the alias does not clash with the global namespace Peru.
	using Peru = Peru.Interop;

	/// <summary>
	/// Interaction logic for EffectsFolderDialog.xaml
	/// </summary>
	public partial class EffectsFolderDialog : PoBaseWindow, INotifyPropertyChanged
	{
		/// <summary>
		/// Set to true only when the user adds or deletes an item; HandleShowModal and Cancel reset
		/// it to false.
		/// </summary>
		private bool m_bHasChanges = false;
		/// <summary>
		/// Each element is a control whose Data carries the folder path and the visibility of its
		/// delete button.
		/// </summary>
		private ObservableCollection<Controls.EffectsFolderItem> FolderItems = new ObservableCollection<Controls.EffectsFolderItem>();

		public EffectsFolderDialog()
		{
			this.InitializeComponent();
			this.Init();

			this.Title = Lang._("Photooptimizer.EffectFolder.Title", "Effect folders");
			this.textBlockState.Text = Lang._("Photooptimizer.EffectFolder.Description", "The folders in which you keep your effect files:");

			m_nListBoxHeight = 10;

			this.Owner = MainWindow.Instance;
			this.effectFolderItemsListBox.ItemsSource = FolderItems;

			// Needed so that bindings to ListboxHeight resolve against this window.
			this.DataContext = this;
		}

		private int m_nListBoxHeight = 10;

		public bool HandleShowModal()
		{
			LoadValues();

			// Reset after LoadValues, because items added during loading are not user changes.
			m_bHasChanges = false;
			ShowDialog();

			return m_bHasChanges;
		}

		private void OnOkButtonClick(object sender, EventArgs e)
		{
			StoreValues();
			Close();
		}

		private void OnCancelButtonClick(object sender, EventArgs e)
		{
			m_bHasChanges = false;
			Close();
		}

		/// <summary>
		/// Silently skips missing, overlapping or over-limit folders, so stored entries that fail
		/// these checks are dropped on load.
		/// </summary>
		private void handleAddValue(string sFolderPath, bool bShowDeleteButton)
		{
			if (Peru.System.FolderExists(Peru.Pathes.NativePathToUri(sFolderPath)) == false) { return; }

			if (IsFolderAlreadyWatched(sFolderPath) == true) { return; }
			if (IsASubFolderAlreadyWatched(sFolderPath) == true) { return; }

			if (FolderItems.Count >= EffectFoldersValueStore.MaxFolderCount) { return; }
			Controls.EffectsFolderItem itemCtrl = new Controls.EffectsFolderItem();
			itemCtrl.Data.Path = sFolderPath;
			itemCtrl.Data.DeleteButtonVisibility = (bShowDeleteButton) ? Visibility.Visible : Visibility.Hidden;

			this.FolderItems.Add(itemCtrl);

			UpdateListboxHeight();
		}

		private void LoadValues()
		{
			FolderItems.Clear();

			// The default folder comes first and takes a slot counted against MaxFolderCount. The
			// prefix checks then reject stored folders inside it.
			handleAddValue(Globals.GetDefaultLutFolder(MainCommands.filter_user),false);

			string[] sFolders = EffectFoldersValueStore.getFolders();
			foreach(string sFolder in sFolders)
			{
				handleAddValue(sFolder, true);
			}
		}

		private void StoreValues()
		{
			// The store is emptied and then rewritten with the full current list.
			EffectFoldersValueStore.clear();

			string sDefaultFolder = Globals.GetDefaultLutFolder(MainCommands.filter_user);
			List<string> folders = new List<string>();
			for (int i = 0; i < FolderItems.Count; i++)
			{
				// Skips the default folder and any path starting with it; LoadValues adds the
				// default folder back on every load.
				if (!FolderItems[i].Data.Path.StartsWith(sDefaultFolder))
				{
					folders.Add(FolderItems[i].Data.Path);
				}
			}
			EffectFoldersValueStore.save(folders.ToArray());

		}

		private void HelpButton_Click(object sender, MouseButtonEventArgs e)
		{
			MainWindow.Instance.ShowHelp(Globals.HelpIDFiltersAddFolder);
		}

		/// <summary>
		/// Plain string prefix test: true when sFolder equals or begins with a listed path. For
		/// example, with "D:\Fx" listed, "D:\Fx\Old" counts as watched.
		/// </summary>
		private bool IsFolderAlreadyWatched(string sFolder)
		{

			for (int i = 0; i < FolderItems.Count; i++)
			{
				if (sFolder.StartsWith(FolderItems[i].Data.Path))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The reverse prefix test: with "D:\Fx" listed, adding "D:\" is refused because a listed
		/// path begins with it.
		/// </summary>
		private bool IsASubFolderAlreadyWatched(string sFolder)
		{

			for (int i = 0; i < FolderItems.Count; i++)
			{
				if (FolderItems[i].Data.Path.StartsWith(sFolder))
				{
					return true;
				}
			}
			return false;
		}


		private void OnAddFolderClick(object sender, MouseButtonEventArgs e)
		{
			// Checked before the browser opens, so the user is not asked to pick a folder that
			// could not be added.
			if (FolderItems.Count >= EffectFoldersValueStore.MaxFolderCount)
			{
				string sMsg = Lang._("Photooptimizer.EffectFolder.MaxCountFolderWatchedreached", "Maximum count of watched folders reached.");
				POMessagebox msg = new POMessagebox(Lang._("Photooptimizer.MoveDatabase.Error.Title", "Error"), sMsg, POMessagebox.MessageImage.Error, POMessagebox.MessageButton.OK, "");
				msg.HandleShowModal();
				return;
			}

			System.Windows.Forms.FolderBrowserDialog dlg = new System.Windows.Forms.FolderBrowserDialog();
			string sDefaultPath = Globals.GetDefaultLutFolder(MainCommands.filter_user);
			// The browser starts at the last accepted folder, falling back to the default folder;
			// the path is set only when the conversion yields a Uri.
			Peru.Uri uri = Peru.Pathes.NativePathToUri(MainWindow.Instance.LoadString(Globals.REG_LASTFOLDER_LUTFOLDER, sDefaultPath));
			if (uri != null)
			{
				dlg.SelectedPath = Peru.Pathes.UriToNativePath(uri);
			}
			dlg.Description = Lang._("Photooptimizer.BrowseEffectFolder.Description", "Please select the source folder with the effect files to be included...");
			if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				string sFolder = dlg.SelectedPath;
				// The checks below and the stored path both use the corrected name.
				sFolder = Globals.CorrectFolderName(sFolder);

				if (Peru.System.FolderExists(Peru.Pathes.NativePathToUri(sFolder)) == true)
				{
					if (IsFolderAlreadyWatched(sFolder) == true)
					{
						string sMsg = Lang._("Photooptimizer.EffectFolder.AlreadyInList", "The selected folder is already in the list.");
						POMessagebox msg = new POMessagebox(Lang._("Photooptimizer.MoveDatabase.Error.Title", "Error"), sMsg, POMessagebox.MessageImage.Error, POMessagebox.MessageButton.OK, "");
						msg.HandleShowModal();
						return;
					}
					if (IsASubFolderAlreadyWatched(sFolder) == true)
					{
						string sMsg = Lang._("Photooptimizer.EffectFolder.SubfolderAlreadyInList", "A Subfolder of the selected folder is already in the list.");
						POMessagebox msg = new POMessagebox(Lang._("Photooptimizer.MoveDatabase.Error.Title", "Error"), sMsg, POMessagebox.MessageImage.Error, POMessagebox.MessageButton.OK, "");
						msg.HandleShowModal();
						return;
					}

					// The folder is remembered only after it passes both overlap checks.
					MainWindow.Instance.StoreString(Globals.REG_LASTFOLDER_LUTFOLDER, sFolder);

					Controls.EffectsFolderItem itemCtrl = new Controls.EffectsFolderItem();
					itemCtrl.Data.Path = sFolder;
					itemCtrl.Data.DeleteButtonVisibility = System.Windows.Visibility.Visible;
					if (FolderItems.Count >= EffectFoldersValueStore.MaxFolderCount) { return; }
					m_bHasChanges = true;
					this.FolderItems.Add(itemCtrl);
					UpdateListboxHeight();
				}
			}
		}

		public void UpdateListboxHeight()
		{
			// Clamps 38 pixels per item to the range 40 to 200. For example, 0 items give 40, 3
			// items give 114, and 6 items give 228, which is cut to 200.
			ListboxHeight = Math.Max(40, Math.Min(FolderItems.Count * 38, 200));
		}

		public int ListboxHeight
		{
			get
			{
				return m_nListBoxHeight;
			}
			set
			{
				m_nListBoxHeight = value;
				this.OnPropertyChanged("ListboxHeight");
			}
		}

		private void OnItemDeleteClicked_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			// The command parameter must be the item's data object. The first item whose path
			// matches exactly is removed.
			string sItemPath = (e.Parameter as Controls.EffectsFolderItem.EffectsFolderItemData).Path;
			for (int i = 0; i < FolderItems.Count; i++)
			{
				if (FolderItems[i].Data.Path.CompareTo(sItemPath) == 0)
				{
					m_bHasChanges = true;
					this.FolderItems.RemoveAt(i);
					UpdateListboxHeight();
					return;
				}
			}
		}

		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string name)
		{
			// Skips raising the event when no handler is attached.
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(name));
			}
		}

		#endregion
	}
}
