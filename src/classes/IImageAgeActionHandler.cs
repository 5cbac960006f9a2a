/*
 * Callback contract an implementer receives when an image age action ends.
 */
using System.Windows;
using Peru;

namespace Photooptimizer.classes {
    public interface IImageAgeActionHandler {
        void OnEndImageAgeAction(bool bBreak);
    }
}
