/*
 * Zoom control contract; InitRange may rewrite the minimum and maximum zoom limits by reference.
 */
using System.Windows;

namespace Photooptimizer.classes {
	public interface IZoomControl {
        void InitRange(double fFitValue, ref double minZoomFactor, ref double maxZoomFactor);
        void SetValue(double fValue);
        void ZoomToFit();
    }
}
