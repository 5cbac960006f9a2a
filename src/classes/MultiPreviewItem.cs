/*
 * Holds a BitmapSource with a Peru.Uri for a preview list; only the imageObject setter raises
 * PropertyChanged, so the constructor's assignment reaches no bindings.
 */
using System.ComponentModel;
using System.Windows.Media.Imaging;
using PeruUri = Peru.Uri;

namespace Photooptimizer.classes
{
	internal class MultiPreviewItem : INotifyPropertyChanged 
	{
		public MultiPreviewItem(BitmapSource source)
		{
			m_ImageObject = source;
		}
		private BitmapSource? m_ImageObject;
		private PeruUri? m_Uri;
		/// <summary>
		/// Changing this raises no event; bound views keep the old value until they read again.
		/// </summary>
		public PeruUri? imageUri
		{
			get
			{
				return m_Uri;
			}
			set
			{
				m_Uri = value;
			}
		}

		public BitmapSource? imageObject
		{
			get
			{
				return m_ImageObject;
			}
			set
			{
				m_ImageObject = value;
				firePropertyChanged("imageObject");
			}
		}
		public event PropertyChangedEventHandler? PropertyChanged;

		private void firePropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
