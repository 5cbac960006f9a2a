using System;
using System.Windows.Media.Imaging;
using Photooptimizer.classes;
using Peru;

namespace Photooptimizer.classes {
    /// <summary>
    /// This interface provides methods for obtaining additional information on image files for display
    /// </summary>
    public interface IFileListInfoProvider {
		/// <summary>
		/// nErrorCode is passed by ref, so the implementation can write a code back to the caller
		/// along with the returned bitmap.
		/// </summary>
		BitmapSource LoadThumbnail(Peru.Uri uri, int maxSize, ref int nErrorCode);
        double GetFileListItemScaleValue();
    }
}
