using System.ComponentModel;
using System.IO;
using System.Windows.Media.Imaging;

namespace Photooptimizer.classes
{
	public class ImageEffectListBoxItem : INotifyPropertyChanged
	{
		private string m_sTitle = "";
		private string m_sFullpath = "";
		
		/// <summary>
		/// registered visualElement can bind to this property
		/// </summary>
		private BitmapSource? m_PreviewImage = null;
		private string m_sLutTitle = "";

		public event PropertyChangedEventHandler? PropertyChanged;

		private void firePropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		public BitmapSource? PreviewImage
		{
			get
			{
				return m_PreviewImage;
			}
			set
			{
				m_PreviewImage = value;
				firePropertyChanged("PreviewImage");
			}
		}

		/// <summary>
		/// The LUT title wins. When it is empty or trims to nothing, the file name without
		/// extension is used, and the result is cut to 25 characters. For example, "\"Warm Tone\""
		/// becomes Warm Tone.
		/// </summary>
		public void UpdateTitle()
		{
			m_sTitle = m_sLutTitle;

			if(m_sTitle.Length > 0)
				m_sTitle = m_sTitle.Trim(new char[] { '\\', '/', ' ', '"' });

			//get a backup name of any reason of failure
			if (m_sTitle.Length == 0)
				m_sTitle = Path.GetFileNameWithoutExtension(m_sFullpath);
			// This second trim drops slashes and spaces but not quotes.
			if (m_sTitle.Length > 0)
				m_sTitle = m_sTitle.Trim(new char[] { '\\', '/', ' ' });

			//25 chars should be long enough for more or less meaningfull filenames, but UI can handle it
			if (m_sTitle.Length > 25)
				m_sTitle = m_sTitle.Substring(0, 25);

			firePropertyChanged("Title");
		}
		public string FullPath
		{
			get
			{
				return m_sFullpath;
			}
			set
			{
				m_sFullpath = value;
				// Changing the path recomputes Title, so a LUT title that is already set still
				// takes precedence.
				UpdateTitle();
			}
		}

		public void SetLutTitle(string sLutTitle)
		{
			m_sLutTitle = sLutTitle;
			UpdateTitle();
		}

		/// <summary>
		/// Read-only. It changes only through UpdateTitle, which FullPath and SetLutTitle both
		/// call.
		/// </summary>
		public string Title
		{
			get
			{
				return m_sTitle;
			}
		}
	}
}
