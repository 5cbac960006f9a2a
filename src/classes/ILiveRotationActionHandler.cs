/*
 * Three callbacks passing a rotation's mode, background colour and angle in degrees.
 */
namespace Photooptimizer.classes {
    public interface ILiveRotationActionHandler {
        void UpdateFreeRotation_ModeAction(int nMode);
        void UpdateFreeRotation_ColorAction(System.Drawing.Color color);
        void UpdateFreeRotation_RotateAction(double fAngleDegrees);
    }
}
