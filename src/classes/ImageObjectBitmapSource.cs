/*
 * Wraps an image still held in the PO lib as a frozen WPF BitmapSource with a fixed Bgra32 format
 * at 96 dpi. Width and height are read once in the constructor. Pixels are fetched only when WPF
 * calls the rectangle-and-array CopyPixels, which has the wrapped image fill a pinned array. After
 * DisposeImage, CopyPixels writes nothing.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Photooptimizer.Interop.classes;

namespace Photooptimizer.classes
{
	/// <summary>
	/// A simple container for a image that is still inside PO Lib
	/// for grid etc
	/// </summary>
	// Simply inherit from BitmapSource...
	internal class ImageObjectBitmapSource: BitmapSource
	{
		private PO_ImageObject? m_ImageObject;
		private int m_ImageWidth;
		private int m_ImageHeight;

		public ImageObjectBitmapSource(PO_ImageObject? image)
		{
			// A null image yields a 0 by 0 source.
			if (image == null)
			{
				m_ImageObject = null;
				m_ImageWidth = 0;
				m_ImageHeight = 0;
			}
			else
			{
				m_ImageObject = image;
				m_ImageWidth = image.GetWidth();
				m_ImageHeight = image.GetHeight();
			}

			// Freezing makes the source unmodifiable and usable from threads other than the one
			// that created it.
			this.Freeze();
		}

		~ImageObjectBitmapSource()
		{
		}

		public void DisposeImage()
		{
			if (m_ImageObject == null) return;

			m_ImageObject.Dispose();
			m_ImageObject = null;
		}
		/// <summary>
		/// Closes the non-public _wicSource field, found by reflection, as a SafeHandle; a missing
		/// field or a null value does nothing.
		/// </summary>
		public void DisposeBrush()
		{
			// specify the appropriate bindings to access private member _wicSource
			FieldInfo? field = this.GetType().GetField("_wicSource", BindingFlags.NonPublic | BindingFlags.Instance);
			if(field != null)
			{
				SafeHandle? wicSource = (SafeHandle?)field.GetValue(this);
				if(wicSource != null)
					wicSource.Close(); // Should close the stream because it was opened by BitmapImage class
			}
		}

		protected override Freezable CreateInstanceCore()
		{
			// A clone wraps the same image object reference, not a copy of it.
			return new ImageObjectBitmapSource(m_ImageObject);
		}

		/// <summary>
		/// Bgra32 uses 4 bytes per pixel, so a 100 by 50 image needs a stride of 400 and 20000
		/// bytes.
		/// </summary>
		public override System.Windows.Media.PixelFormat Format => PixelFormats.Bgra32;
		public override int PixelWidth => m_ImageWidth;
		public override int PixelHeight => m_ImageHeight;

		public override double DpiX => 96.0;
		public override double DpiY => 96.0;

		public override System.Windows.Media.Imaging.BitmapPalette? Palette => null;

		public void UpdateCachedSettings()
		{
			return;
		}

		public override void CopyPixels(System.Windows.Int32Rect sourceRect, System.Array pixels, int stride, int offset)
		{
			if (m_ImageObject == null) return;

			// Pinning keeps the garbage collector from moving the array while native code writes
			// through the pointer; stride and offset are not passed on.
			GCHandle handle = GCHandle.Alloc(pixels, GCHandleType.Pinned);
			IntPtr pointer = handle.AddrOfPinnedObject();

			int length= pixels.Length;
			m_ImageObject.PutImageInBuffer(pointer, length, sourceRect.Width, sourceRect.Height);

			handle.Free();
		}
		public override void CopyPixels(System.Array pixels, int stride, int offset)
		{
			return;
		}
		public override void CopyPixels(System.Windows.Int32Rect sourceRect, System.IntPtr buffer, int bufferSize, int stride)
		{
			return;
		}

		// If the BitmapSource is Asynchronous this tells WPF is the image is
		// still downloading or not.  
		public override bool IsDownloading
		{
			get { return false; }
		}

		public override event EventHandler? DownloadCompleted
		{
			add { }
			remove { }
		}
		public override event EventHandler<DownloadProgressEventArgs>? DownloadProgress
		{
			add { }
			remove { }
		}
		public override event EventHandler<ExceptionEventArgs>? DownloadFailed
		{
			add { }
			remove { }
		}
		public override event EventHandler<ExceptionEventArgs>? DecodeFailed
		{
			add { }
			remove { }
		}
	}
}
