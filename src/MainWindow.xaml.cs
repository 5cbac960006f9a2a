/*
 * Keeps the list of image files, shows the one selected file through an engine image object, and
 * runs the tools that change it. AddFiles gathers the paths and loads thumbnails in a worker,
 * adding each item to m_lstFiles as its progress is reported. A selection change cancels any open
 * tool and replaces m_ImageObject and m_ShownItem. OpenToolPanel pairs a panel with a live action
 * on the image view. The onEnd methods apply the action's result to the engine image, then
 * CloseToolPanel redraws the view and the thumbnail. After each state change HandleUpdateEnable
 * feeds the counts and flags to m_MenuItemData, whose bindings enable the buttons.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Win32;

using Ash_Lang2.Interop;
using Common;
using Common.Logging.Classes;
using Common.Logging.Interfaces;
using Peru.Interop;

using Photooptimizer.classes;
using Photooptimizer.Controls;
using Photooptimizer.Dialogs;
using Photooptimizer.Interop;
using Photooptimizer.Interop.classes;
using Photooptimizer.ToolMenuPanels;

namespace Photooptimizer
{
	public partial class MainWindow : Window, IFileListInfoProvider, IHorizontalAlignActionHandler
	{
		/// <summary>
		/// Set before the content is built: controls read it while they are created.
		/// </summary>
		public static MainWindow Instance;

		private static readonly ILog log = LogfileManager.Instance.GetCurrentClassLogger();

		/// <summary>
		/// Size of the file list's thumbnails at scale 1, as in the list's item template.
		/// </summary>
		private const int THUMBNAIL_SIZE = 96;
		/// <summary>
		/// Used both for the open dialog's filter and for filtering added paths; AddFiles compares
		/// them with a lowercased extension, so every entry must be lowercase and start with a dot.
		/// </summary>
		private static readonly string[] s_aImageExtensions = { ".jpg", ".jpeg", ".png", ".bmp", ".gif", ".tif", ".tiff" };

		/// <summary>
		/// Holds the enable state behind the buttons' bindings; Init runs in the constructor before
		/// the content is built.
		/// </summary>
		private readonly MenuItemData m_MenuItemData = new MenuItemData();
		/// <summary>
		/// The file list's item source; AddFiles adds to it only from its progress handler, one
		/// item per loaded file.
		/// </summary>
		private readonly ObservableCollection<PreviewItem> m_lstFiles = new ObservableCollection<PreviewItem>();
		/// <summary>
		/// Counts adding workers still running, so the progress bar hides only when the last one
		/// ends: after two drops it is 2, and when the first finishes it is 1 and the bar stays.
		/// </summary>
		private int m_nRunningAddWorkers;

		/// <summary>
		/// The shown image in the engine, with its list item; null unless one valid file is
		/// selected. Nothing saves it here, so every change is also an unsaved one.
		/// </summary>
		private PO_ImageObject m_ImageObject;
		/// <summary>
		/// The list item whose thumbnail updateImages replaces; ShowImage sets it together with
		/// m_ImageObject, so it is not null while m_ImageObject is not null.
		/// </summary>
		private PreviewItem m_ShownItem;
		/// <summary>
		/// Set through updateImages and cleared only by ShowImage when the shown image is replaced.
		/// </summary>
		private bool m_bHasChanges;

		/// <summary>
		/// Null while no tool is open; CancelToolPanel uses this to tell whether there is anything
		/// to close.
		/// </summary>
		private IMenuItemMainSubPanel m_ToolPanel;
		/// <summary>
		/// Stays null for the resize tool, which has no live action.
		/// </summary>
		private LiveAction m_LiveAction;

		public MainWindow()
		{
			// Both come before InitializeComponent, so that anything the content reads through
			// Instance during creation is already set up.
			Instance = this;
			m_MenuItemData.Init();
			InitializeComponent();

			fileListBox.ItemsSource = m_lstFiles;
			// Every child of toolButtonsPanel must be a ListToggleButton whose Tag is a
			// MainCommands, or the casts throw.
			foreach (ListToggleButton button in toolButtonsPanel.Children)
			{
				MainCommands command = (MainCommands)button.Tag;
				button.Content = Globals.GetCommandTranslation(command);
				button.SetBinding(IsEnabledProperty, getBindingFromCommand(command));
			}
			cancelToolButton.Content = Lang._("Photooptimizer.Tools.Cancel", "Cancel");
			dragFilesHereCtrl.Init();
			// Sets the first enable state, with an empty list and no image.
			HandleUpdateEnable();
		}

		#region enabling

		public Binding getBindingFromCommand(MainCommands command)
		{
			return m_MenuItemData.getBindingFromCommand(command);
		}

		public Binding GetStartScreenVisibilityBinding()
		{
			return m_MenuItemData.GetStartScreenVisibilityBinding();
		}

		public void HandleUpdateEnable()
		{
			// The change flag is passed for two parameters; the last two tell whether an image is
			// loaded and whether the window is enabled.
			m_MenuItemData.UpdateEnable(fileListBox.SelectedItems.Count, m_lstFiles.Count, m_bHasChanges, m_bHasChanges, m_ImageObject != null, IsEnabled);
		}

		#endregion

		public void HandleMainCommands(MainCommands command, bool bFromShortcut)
		{
			switch (command)
			{
			case MainCommands.openfile:
				OpenFileDialog fileDialog = new OpenFileDialog();
				fileDialog.Multiselect = true;
				// The join puts ";*" between extensions and the prefix adds the first "*": "Image
				// files|*.jpg;*.jpeg;*.png;..." .
				fileDialog.Filter = Lang._("Photooptimizer.OpenFile.ImageFiles", "Image files") + "|*" + string.Join(";*", s_aImageExtensions);
				if (fileDialog.ShowDialog(this) == true)
					AddFiles(fileDialog.FileNames);
				break;

			case MainCommands.openfolder:
				// A chosen folder goes through AddFiles, which takes only the files directly in
				// it.
				using (System.Windows.Forms.FolderBrowserDialog folderDialog = new System.Windows.Forms.FolderBrowserDialog())
				{
					if (folderDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
						AddFiles(new[] { folderDialog.SelectedPath });
				}
				break;

			case MainCommands.effectsfolder:
				new EffectsFolderDialog().HandleShowModal();
				break;

			case MainCommands.cut:
			case MainCommands.horizontal_align:
			case MainCommands.perspective:
			case MainCommands.red_eye:
			case MainCommands.resize:
			case MainCommands.rotate:
				// OpenToolPanel reads m_ImageObject's size at once, so these commands need a shown
				// image.
				OpenToolPanel(command);
				break;

			default:
				// Any other command is only logged.
				log.Error("unhandled Maincommand: " + command.ToString());
				break;
			}
		}

		private void ToolButton_Click(object sender, RoutedEventArgs e)
		{
			HandleMainCommands((MainCommands)((FrameworkElement)sender).Tag, false);
		}

		#region file list

		public void OpenSampleFolder()
		{
			// Adds the image files in the Samples folder beside the program.
			AddFiles(new[] { Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Samples") });
		}

		private void Window_Drop(object sender, DragEventArgs e)
		{
			// The cast gives null for drops that carry no file paths; such drops are ignored.
			string[] aPaths = e.Data.GetData(DataFormats.FileDrop) as string[];
			if (aPaths != null)
				AddFiles(aPaths);
		}

		/// <summary>
		/// Adds the image files among the paths, and those in the folders among them, in a worker
		/// while the progress bar shows how many are done.
		/// </summary>
		private void AddFiles(IEnumerable<string> paths)
		{
			List<string> lstFiles = new List<string>();
			foreach (string sPath in paths)
				lstFiles.AddRange(Directory.Exists(sPath) ? Directory.GetFiles(sPath) : new[] { sPath });
			// "Photo.JPG" passes as ".jpg"; a path without an extension gives "" and is dropped.
			// With nothing left, no worker starts.
			lstFiles = lstFiles.Where(sFile => s_aImageExtensions.Contains(Path.GetExtension(sFile).ToLowerInvariant())).ToList();
			if (lstFiles.Count == 0)
				return;

			// Both values are taken here, before the worker starts: the thumbnail size reads the
			// list box's DPI, and nFirstNewIndex marks where this call's items will begin.
			int nMaxSize = ThumbnailMaxSize();
			int nFirstNewIndex = m_lstFiles.Count;
			AshBackgroundWorker worker = new AshBackgroundWorker();
			worker.WorkerReportsProgress = true;
			worker.DoWork += (sender, e) =>
			{
				for (int i = 0; i < lstFiles.Count; i++)
				{
					Peru.Uri uri = Pathes.NativePathToUri(lstFiles[i]);
					int nErrorCode = 0;
					BitmapSource thumbnail = LoadThumbnail(uri, nMaxSize, ref nErrorCode);
					// The progress value is the count of files done, not a percentage. A file that
					// failed to load still gets an item, with a null thumbnail.
					worker.ReportProgress(i + 1, new PreviewItem(uri, (nErrorCode == 0) ? thumbnail : null));
				}
			};
			worker.ProgressChanged += (sender, e) =>
			{
				m_lstFiles.Add((PreviewItem)e.UserState);
				// Progress is the fraction done: after 3 of 12 files, 0.25.
				progressbar.Progress = (double)e.ProgressPercentage / lstFiles.Count;
			};
			worker.RunWorkerCompleted += (sender, e) =>
			{
				// Each completion decrements the shared counter; only the last running worker
				// collapses the bar.
				if (--m_nRunningAddWorkers == 0)
					progressbar.Visibility = Visibility.Collapsed;
				// With nothing selected, the first new file is shown.
				if (fileListBox.SelectedItems.Count == 0 && m_lstFiles.Count > nFirstNewIndex)
					fileListBox.SelectedIndex = nFirstNewIndex;
				HandleUpdateEnable();
			};

			// Counted before the worker starts, so that its completion handler decrements a value
			// that already includes it.
			m_nRunningAddWorkers++;
			progressbar.Progress = 0;
			progressbar.Visibility = Visibility.Visible;
			worker.RunWorkerAsync();
		}

		/// <summary>
		/// Runs in the adding worker; the thumbnail is frozen so that the list can use it.
		/// </summary>
		public BitmapSource LoadThumbnail(Peru.Uri uri, int maxSize, ref int nErrorCode)
		{
			try
			{
				// OnLoad decodes the whole file while the frame is created, so the frame no longer
				// depends on the file afterwards.
				BitmapFrame frame = BitmapFrame.Create(new System.Uri(Pathes.UriToNativePath(uri)), BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
				return ScaleThumbnail(frame, maxSize);
			}
			catch (Exception ex)
			{
				log.Exception(ex);
				// A nonzero code makes AddFiles store the item without a thumbnail.
				nErrorCode = 1;
				return null;
			}
		}

		private static BitmapSource ScaleThumbnail(BitmapSource source, int nMaxSize)
		{
			// Never enlarges: a 4000 x 3000 image with a maximum of 96 scales by 0.024 to 96 x 72,
			// while a 50 x 40 image gets min(1, 1.92) = 1.
			double fScale = Math.Min(1.0, (double)nMaxSize / Math.Max(source.PixelWidth, source.PixelHeight));
			TransformedBitmap thumbnail = new TransformedBitmap(source, new ScaleTransform(fScale, fScale));
			// Freezing makes the bitmap usable on a thread other than the one that made it.
			thumbnail.Freeze();
			return thumbnail;
		}

		private int ThumbnailMaxSize()
		{
			// At 150 % DPI this gives 96 * 1.5 = 144 pixels.
			return (int)(THUMBNAIL_SIZE * GetFileListItemScaleValue());
		}

		public double GetFileListItemScaleValue()
		{
			return VisualTreeHelper.GetDpi(fileListBox).DpiScaleX;
		}

		public void HandleRemoveFile(Peru.Uri uri)
		{
			// AddFiles does not skip duplicates, so only the first item with this uri is removed.
			PreviewItem item = m_lstFiles.FirstOrDefault(file => file.uri.Equals(uri));
			if (item != null)
				m_lstFiles.Remove(item);
			HandleUpdateEnable();
		}

		private void OnListboxDeleteExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			// The selection is copied first, since each removal changes SelectedItems.
			foreach (PreviewItem item in fileListBox.SelectedItems.Cast<PreviewItem>().ToList())
				m_lstFiles.Remove(item);
			HandleUpdateEnable();
		}

		/// <summary>
		/// One file selected: the image view shows it. Several: the multi-picture viewer shows
		/// them. None: the start screen, through the enabling.
		/// </summary>
		private void fileListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// false: the outgoing image is not redrawn, since ShowImage replaces it next.
			CancelToolPanel(false);
			List<PreviewItem> lstSelected = fileListBox.SelectedItems.Cast<PreviewItem>().ToList();
			// Only a single selection loads an engine image; none or several clear it.
			ShowImage((lstSelected.Count == 1) ? lstSelected[0] : null);

			if (lstSelected.Count > 1)
			{
				List<BitmapSource> lstThumbnails = lstSelected.Select(item => item.Thumbnail).ToList();
				List<Peru.Uri> lstUris = lstSelected.Select(item => item.uri).ToList();
				// With the same count the viewer is refreshed; otherwise it is filled anew.
				if (multipictureViewer.Count() == lstSelected.Count)
					multipictureViewer.refreshMultipictureBitmaps(lstThumbnails, lstUris);
				else
					multipictureViewer.setMultipictureBitmaps(lstThumbnails, lstUris);
			}
			else
			{
				multipictureViewer.ClearAll();
			}
			multipictureViewer.Visibility = (lstSelected.Count > 1) ? Visibility.Visible : Visibility.Collapsed;
			HandleUpdateEnable();
		}

		private void ShowImage(PreviewItem item)
		{
			// The previous engine object is disposed before the next one is loaded, and its change
			// flag goes with it.
			m_ImageObject?.Dispose();
			m_ImageObject = null;
			m_ShownItem = null;
			m_bHasChanges = false;
			if (item != null && item.IsValid)
			{
				try
				{
					m_ImageObject = new PO_ImageObject(Pathes.UriToNativePath(item.uri));
					m_ShownItem = item;
				}
				catch (Exception ex)
				{
					// A file that fails to load is logged, and the view then shows nothing.
					log.Exception(ex);
				}
			}
			imageView.Source = (m_ImageObject != null) ? new ImageObjectBitmapSource(m_ImageObject) : null;
		}

		/// <summary>
		/// Shows the engine's image anew in the image view and, with bUpdateThumbnail, in the file
		/// list.
		/// </summary>
		public void updateImages(bool bHasChanges, bool bUpdateView, bool bUpdateThumbnail)
		{
			// OR-ed, so once true it stays true until ShowImage clears it.
			m_bHasChanges |= bHasChanges;
			if (m_ImageObject != null)
			{
				ImageObjectBitmapSource source = new ImageObjectBitmapSource(m_ImageObject);
				if (bUpdateView)
					imageView.Source = source;
				if (bUpdateThumbnail)
				{
					int nWidth = source.PixelWidth;
					int nHeight = source.PixelHeight;
					// The pixels are copied into a buffer the new bitmap owns, 4 bytes each, so
					// the stride for 800 pixels is 3200 bytes.
					byte[] aPixels = new byte[nWidth * nHeight * 4];
					source.CopyPixels(new Int32Rect(0, 0, nWidth, nHeight), aPixels, nWidth * 4, 0);
					BitmapSource copy = BitmapSource.Create(nWidth, nHeight, 96, 96, PixelFormats.Bgra32, null, aPixels, nWidth * 4);
					// m_ShownItem is set whenever m_ImageObject is, so this reaches the shown list
					// item.
					m_ShownItem.Thumbnail = ScaleThumbnail(copy, ThumbnailMaxSize());
				}
			}
			HandleUpdateEnable();
		}

		#endregion

		#region tools

		/// <summary>
		/// Cancels an open tool, then opens the command's panel beside the image, with its live
		/// action as the image view's listener.
		/// </summary>
		private void OpenToolPanel(MainCommands command)
		{
			// Any open tool is closed first, so that at most one panel and one live action exist.
			CancelToolPanel(true);

			// The live actions work in image pixels of this size, taken when the tool opens.
			int nWidth = m_ImageObject.GetWidth();
			int nHeight = m_ImageObject.GetHeight();
			switch (command)
			{
			case MainCommands.cut:
				CutPanel cutPanel = new CutPanel();
				InitToolPanel(cutPanel, command);
				LiveCuttingAction cuttingAction = new LiveCuttingAction(imageView, nWidth, nHeight);
				SetLiveAction(cuttingAction);
				// The cut panel passes its aspect ratio settings to the live action through this
				// handler.
				cutPanel.setActionHandler(cuttingAction);
				break;

			case MainCommands.horizontal_align:
				InitToolPanel(new HorizontalAlignPanel(), command);
				SetLiveAction(new LiveHorizontalAlignAction(imageView, nWidth, nHeight));
				break;

			case MainCommands.perspective:
				InitToolPanel(new PerspectivePanel(), command);
				SetLiveAction(new LivePerspectiveAction(imageView, nWidth, nHeight));
				break;

			case MainCommands.red_eye:
				RedEyePanel redEyePanel = new RedEyePanel();
				InitToolPanel(redEyePanel, command);
				redEyePanel.Init();
				redEyePanel.SetText(Lang._("Photooptimizer.RedEye.Explanation", "Click on each red eye in the image to mark it. Click on a mark to select it for removal."));
				SetLiveAction(new LiveRedEyeAction(imageView, nWidth, nHeight, redEyePanel));
				break;

			case MainCommands.resize:
				ResizePanel resizePanel = new ResizePanel();
				InitToolPanel(resizePanel, command);
				// Resize sets no live action, so the image view keeps no listeners.
				resizePanel.setValues(true);
				break;

			case MainCommands.rotate:
				RotatePanel rotatePanel = new RotatePanel();
				InitToolPanel(rotatePanel, command);
				// Rotation gets the view's current bitmap rather than the image size.
				LiveRotationAction rotationAction = new LiveRotationAction(imageView, imageView.Source, rotatePanel);
				SetLiveAction(rotationAction);
				rotatePanel.setActionHandler(rotationAction);
				break;
			}
		}

		private void InitToolPanel(IMenuItemMainSubPanel panel, MainCommands command)
		{
			// The panel's set-up order: initPanel, InitParams (here with no parameter info and a
			// user value of 0), then endInit.
			panel.initPanel();
			panel.InitParams(command, null, 0);
			panel.endInit();

			m_ToolPanel = panel;
			toolPanelHost.Content = panel;
			toolPanelArea.Visibility = Visibility.Visible;
			CheckToolButton(command);
		}

		private void SetLiveAction(LiveAction liveAction)
		{
			// The same object draws on the view and takes its mouse input; null removes both, and
			// the redraw drops the overlay.
			m_LiveAction = liveAction;
			imageView.InputListener = liveAction;
			imageView.OutputListener = liveAction;
			imageView.InvalidateVisual();
		}

		/// <summary>
		/// Shows the command's tool button as checked, and the others not; 0 unchecks all.
		/// </summary>
		private void CheckToolButton(MainCommands command)
		{
			foreach (ListToggleButton button in toolButtonsPanel.Children)
				button.IsChecked = (MainCommands)button.Tag == command;
		}

		private void CancelToolButton_Click(object sender, RoutedEventArgs e)
		{
			CancelToolPanel(true);
		}

		private void CancelToolPanel(bool bUpdateImages)
		{
			if (m_ToolPanel == null)
				return;

			// A panel that ends through one of the onEnd methods has already been closed by
			// CloseToolPanel, which nulls m_ToolPanel, so the check below prevents a second close.
			m_ToolPanel.cancelAction(false, bUpdateImages);
			// ResizePanel does not call back, so it is closed here.
			if (m_ToolPanel != null)
				CloseToolPanel(false, bUpdateImages);
		}

		private void CloseToolPanel(bool bHasChanges, bool bUpdateImages)
		{
			(m_LiveAction as LivePerspectiveAction)?.Close();
			SetLiveAction(null);
			m_ToolPanel = null;
			toolPanelHost.Content = null;
			toolPanelArea.Visibility = Visibility.Collapsed;
			// No tool button has the command 0, so all are unchecked.
			CheckToolButton(0);
			// Redraws the view and renews the thumbnail, passing on whether the tool changed the
			// image.
			if (bUpdateImages)
				updateImages(bHasChanges, true, true);
		}

		public void onEndCutAction(bool bBreak, bool bUpdateImages)
		{
			if (!bBreak)
			{
				Rect cutRect = ((LiveCuttingAction)m_LiveAction).CutRect;
				// Rounded to whole pixels, with width and height at least 1: a width of 0.4 rounds
				// to 0 and becomes 1.
				m_ImageObject.Crop((int)Math.Round(cutRect.X), (int)Math.Round(cutRect.Y), Math.Max(1, (int)Math.Round(cutRect.Width)), Math.Max(1, (int)Math.Round(cutRect.Height)));
			}
			CloseToolPanel(!bBreak, bUpdateImages);
		}

		public void onEndHorizontalAlignAction(bool bBreak, bool bUpdateImages)
		{
			if (!bBreak)
			{
				// Turning back by the line's angle makes it level.
				m_ImageObject.Rotate(-((LiveHorizontalAlignAction)m_LiveAction).AngleDegrees, PO_FreeRotation.BGMODE_AUTOCROP, System.Drawing.Color.Black);
			}
			CloseToolPanel(!bBreak, bUpdateImages);
		}

		public void onEndPerspectiveAction(bool bBreak, bool bUpdateImages)
		{
			if (!bBreak)
			{
				// The corners are converted to the engine's point type, still in image pixels.
				System.Drawing.PointF[] aCorners = ((LivePerspectiveAction)m_LiveAction).Corners.Select(corner => new System.Drawing.PointF((float)corner.X, (float)corner.Y)).ToArray();
				// The border settings are read from static members of PerspectivePanel.
				m_ImageObject.Perspective(aCorners, (int)PerspectivePanel.borderMode, PerspectivePanel.extendBorder);
			}
			CloseToolPanel(!bBreak, bUpdateImages);
		}

		public void onEndRedEyeAction(bool bBreak, bool bUpdateImages)
		{
			if (!bBreak)
			{
				LiveRedEyeAction redEyeAction = (LiveRedEyeAction)m_LiveAction;
				// Every mark is removed with the one radius the action holds.
				foreach (Point mark in redEyeAction.Marks)
					m_ImageObject.RemoveRedEye(new System.Drawing.PointF((float)mark.X, (float)mark.Y), (float)redEyeAction.Radius);
			}
			CloseToolPanel(!bBreak, bUpdateImages);
		}

		public void onEndRotateAction(bool bBreak, bool bUpdateImages)
		{
			if (!bBreak)
			{
				LiveRotationAction rotationAction = (LiveRotationAction)m_LiveAction;
				m_ImageObject.Rotate(rotationAction.AngleDegrees, rotationAction.Mode, rotationAction.Color);
			}
			CloseToolPanel(!bBreak, bUpdateImages);
		}

		/// <summary>
		/// Does nothing unless the open tool is red eye.
		/// </summary>
		public void onRemoveButtonClick(int nTag)
		{
			(m_LiveAction as LiveRedEyeAction)?.RemoveMark(nTag);
		}

		public Size GetRealImageSize()
		{
			return new Size(m_ImageObject.GetWidth(), m_ImageObject.GetHeight());
		}

		/// <summary>
		/// Runs an engine command on the shown image under a wait cursor. Greater than 0: the image
		/// changed; 0: nothing changed; less than 0: an error.
		/// </summary>
		public int HandleDoCommand6iEndlessProgress(ulong nCommand, int nParam1, int nParam2, int nParam3, int nParam4, int nParam5, int nParam6, int nParam7)
		{
			// The finally block restores the cursor even when the command throws.
			Mouse.OverrideCursor = Cursors.Wait;
			try
			{
				return m_ImageObject.DoCommand(nCommand, nParam1, nParam2, nParam3, nParam4, nParam5, nParam6, nParam7);
			}
			finally
			{
				Mouse.OverrideCursor = null;
			}
		}

		public void HandleShowError(int nError)
		{
			// Only negative codes are shown; 0 and positive codes are not errors.
			if (nError >= 0)
				return;

			// An error of -3 gives "The command could not be carried out (error -3)."
			string sMessage = Lang._("Photooptimizer.Command.Error", "The command could not be carried out (error %ERROR%).").Replace("%ERROR%", nError.ToString());
			new POMessagebox(Lang._("Photooptimizer.MoveDatabase.Error.Title", "Error"), sMessage, POMessagebox.MessageImage.Error, POMessagebox.MessageButton.OK, "").HandleShowModal();
		}

		#endregion

		/// <summary>
		/// Opens the topic's page, shipped in the folder Help beside the program, through the
		/// shell.
		/// </summary>
		public void ShowHelp(string sTopic)
		{
			// The topic "filters_add_folder", for example, opens Help\filters_add_folder.html.
			Process.Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Help", sTopic + ".html"));
		}

		#region settings

		/// <summary>
		/// The settings lie in the current user's key that holds EffectFoldersValueStore's key.
		/// </summary>
		private class SettingsStore : EffectFoldersValueStore
		{
			public static RegistryKey OpenSettingsKey(bool bWritable)
			{
				using (RegistryKey folderKey = OpenParentKey(false))
				{
					// The name is the full path, from HKEY_CURRENT_USER on.
					string sName = folderKey.Name;
					// For "HKEY_CURRENT_USER\Software\A\B" the text between the first and last
					// backslash is "Software\A", the parent key, opened relative to the current
					// user's root.
					int nStart = sName.IndexOf('\\') + 1;
					return Registry.CurrentUser.OpenSubKey(sName.Substring(nStart, sName.LastIndexOf('\\') - nStart), bWritable);
				}
			}
		}

		private static object LoadValue(string sName)
		{
			using (RegistryKey key = SettingsStore.OpenSettingsKey(false))
			{
				// A missing value gives null.
				return key.GetValue(sName);
			}
		}

		private static void StoreValue(string sName, object value)
		{
			using (RegistryKey key = SettingsStore.OpenSettingsKey(true))
			{
				// An int is written as a DWORD and a string as a string value.
				key.SetValue(sName, value);
			}
		}

		public int LoadInt(string sName, int nDefault)
		{
			object value = LoadValue(sName);
			// Only a DWORD comes back as an int; a missing value or one of another type gives the
			// default.
			return (value is int) ? (int)value : nDefault;
		}

		public void StoreInt(string sName, int nValue)
		{
			StoreValue(sName, nValue);
		}

		public string LoadString(string sName, string sDefault)
		{
			// A missing or non-string value gives the default.
			return (LoadValue(sName) as string) ?? sDefault;
		}

		public void StoreString(string sName, string sValue)
		{
			StoreValue(sName, sValue);
		}

		#endregion
	}
}
