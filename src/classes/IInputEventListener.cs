/*
 * Contract for receiving WPF left-button, move, wheel and scroll-changed events; each method has
 * the standard event-handler signature of sender plus event arguments.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace Photooptimizer.classes {
    public interface IInputEventListener {
        void OnLeftMouseDown(object sender, MouseButtonEventArgs e);
        void OnLeftMouseUp(object sender, MouseButtonEventArgs e);
        void OnMouseMove(object sender, MouseEventArgs e);
        void OnMouseWheel(object sender, MouseWheelEventArgs e);

        void OnScrollChanged(object sender, ScrollChangedEventArgs e);
    }
}
