using System.ComponentModel;
using System.IO;
using System.Windows.Media.Imaging;
using Peru.Interop;

namespace Photooptimizer.classes
{
	/// <summary>
	/// One file of the file list. A file that could not be read has no thumbnail and is not valid.
	/// </summary>
	public class PreviewItem : INotifyPropertyChanged
	{
		private BitmapSource? m_Thumbnail;

		public PreviewItem(Peru.Uri uri, BitmapSource? thumbnail)
		{
			this.uri = uri;
			m_Thumbnail = thumbnail;
		}

		public Peru.Uri uri { get; }

		public string FileName
		{
			get
			{
				return Path.GetFileName(Pathes.UriToNativePath(uri));
			}
		}

		public bool IsValid
		{
			get
			{
				return m_Thumbnail != null;
			}
		}

		public BitmapSource? Thumbnail
		{
			get
			{
				return m_Thumbnail;
			}
			set
			{
				m_Thumbnail = value;
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Thumbnail"));
			}
		}

		public event PropertyChangedEventHandler? PropertyChanged;
	}
}
