/*
 * Progress bar display styles, including a value for none.
 */
namespace Photooptimizer.classes {
    public enum ProgressBarMode {
        none,
        normal,
        circle
    }
}
