namespace Photooptimizer.classes {
    public interface ILiveCuttingActionHandler {
        /// <summary>
        /// Starts anew with a rectangle fBorder of the image's size inside its edges, fitted to the
        /// aspect ratio mode.
        /// </summary>
        void Reset(int nAspectRatioMode, double fBorder);
        void UpdateCuttingAction(int nAspectRatioMode);
    }
}
