using System.Windows;

namespace Photooptimizer
{
	/// <summary>
	/// Base of the program's dialogs.
	/// </summary>
	public class PoBaseWindow : Window
	{
		/// <summary>
		/// The setup the dialogs share: no taskbar entry, centred on the main window.
		/// </summary>
		public void Init()
		{
			ShowInTaskbar = false;
			WindowStartupLocation = WindowStartupLocation.CenterOwner;
			if (MainWindow.Instance != null && MainWindow.Instance.IsLoaded)
			{
				Owner = MainWindow.Instance;
			}
		}
	}
}
