using System.Windows.Input;


namespace Photooptimizer.classes
	{
	/// <summary>
	/// This class has some additional constant / static commands for specific usage in the user case of the application.
	/// It holds all commands that are used for "off-screen" functionality triggering
	/// </summary>
	public static class CustomCommands
		{
		/// <summary>
		/// Triggered, when the delete-key is hit for removing the selected list items from the screen. We need a special cmd for that, because the delete
		/// key combination defined for the listboxes is already in use with a different cmd.
		/// </summary>
		public static readonly RoutedUICommand Listbox_DoDeleteClicked = new RoutedUICommand ( "Listbox_DoDeleteClicked", "Listbox_DoDeleteClicked", typeof ( CustomCommands ) );
		}
	}
