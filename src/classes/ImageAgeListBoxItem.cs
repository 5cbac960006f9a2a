using System.ComponentModel;
using System.Windows.Media.Imaging;

namespace Photooptimizer.classes
{
	/// <summary>
	/// List entry for one aging and colour-look preview. Its identity is the pair of effect mode
	/// and colour mode, so the title and images play no part in equality.
	/// </summary>
	public class ImageAgeListBoxItem : INotifyPropertyChanged
	{
		/// <summary>
		/// mode supported are 1-day8, 2-year8, 3-decade8 and the same with 16 bits 
		/// </summary>
		private int m_nEffectMode = 0;

		private int m_nColorMode = 0;
		private string m_sTitle = "";

		/// <summary>
		/// registered visualElement can bind to this property
		/// </summary>
		private BitmapSource? m_PreviewImage = null;
		private BitmapSource? m_EffectImage = null;

		public event PropertyChangedEventHandler? PropertyChanged;

		public override bool Equals(object? obj)
		{
			if(obj == null) 
				return false;

			ImageAgeListBoxItem? p = obj as ImageAgeListBoxItem;
			if(p == null)
				return false;

			// Two items with the same EffectMode and ColorMode are equal even when their titles or
			// images differ.
			return (m_nEffectMode == p.m_nEffectMode  && m_nColorMode == p.m_nColorMode);
		}

		public override int GetHashCode()
		{
			// Built only from the fields that Equals compares, so equal items always get the same
			// hash.
			return (m_nEffectMode + m_nColorMode) >> 16;
		}

		/// <summary>
		/// 1: Ocre
		/// 2: Sepia
		/// 4: all colors
		/// 0: desaturated
		/// </summary>
		public int ColorMode
		{
			get
			{
				return m_nColorMode;
			}
			// Every assignment raises PropertyChanged, including one that repeats the current
			// value.
			set
			{
				m_nColorMode = value;
				firePropertyChanged("ColorMode");
			}
		}

		/// <summary>
		/// mode supported are 1-day8, 2-year8, 3-decade8 and the same with 16 bits 
		/// </summary>
		public int EffectMode
		{
			get
			{
				return m_nEffectMode;
			}
			set
			{
				m_nEffectMode = value;
				firePropertyChanged("EffectMode");
			}
		}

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

				// Assigning null leaves ShowPreview as it was. Only a non-null image switches the
				// item to preview mode.
				if(value != null)
				{
					//Set Preview-Mode automatically
					ShowPreview = true;
				}
			}
		}

		/// <summary>
		/// use this to show the preview image instead of the label
		/// </summary>
		private bool m_bShowPreview = false;
		public bool ShowPreview
		{
			get
			{
				return m_bShowPreview;
			}
			set
			{
				m_bShowPreview = value;
				firePropertyChanged("ShowPreview");
			}
		}

		public string Title
		{
			get
			{
				return m_sTitle;
			}
			set
			{
				m_sTitle = value;
				firePropertyChanged("Title");
			}
		}

		public BitmapSource? EffectImage
		{
			get
			{
				return m_EffectImage;
			}
			set
			{
				m_EffectImage = value;
				firePropertyChanged("EffectImage");
			}
		}

	}
}
