/*
 * Contract for accepting a zoom value pushed in from an external source.
 */
using System.Windows;

namespace Photooptimizer.classes {
	public interface IZoomControlListener {
        void SetZoomExternal(double fValue);
    }
}
