/*
 * Contract for drawing into a WPF DrawingContext at a given render size.
 */
using System.Windows;
using System.Windows.Media;

namespace Photooptimizer.classes {
    public interface IOutputEventListener {
        void OnRender(DrawingContext dc, Size renderSize);
    }
}
