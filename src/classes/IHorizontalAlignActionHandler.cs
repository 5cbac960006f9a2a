/*
 * Callback contract for ending a horizontal alignment action, with break and update flags.
 */
namespace Photooptimizer.classes {
    public interface IHorizontalAlignActionHandler {
        void onEndHorizontalAlignAction(bool bBreak, bool bUpdateImages);
    }
}
