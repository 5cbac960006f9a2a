using System;
using System.Drawing;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace Photooptimizer.Dialogs
{
	/// <summary>
	/// The program's message box: title, message, the kind of message as an icon and an OK button.
	/// </summary>
	public partial class POMessagebox : PoBaseWindow
	{
		public enum MessageImage
		{
			Error,
			Information
		}

		public enum MessageButton
		{
			OK
		}

		public POMessagebox(string title, string message, MessageImage image, MessageButton button, string helpTopic)
		{
			InitializeComponent();
			Init();

			Title = title;
			messageText.Text = message;
			Icon icon = (image == MessageImage.Error) ? SystemIcons.Error : SystemIcons.Information;
			messageImage.Source = Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
		}

		public bool? HandleShowModal()
		{
			return ShowDialog();
		}

		private void OnOkButtonClick(object sender, EventArgs e)
		{
			DialogResult = true;
		}
	}
}
