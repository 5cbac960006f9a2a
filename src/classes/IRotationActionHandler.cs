/*
 * Contract for receiving an updated rotation angle, given in degrees.
 */
using Photooptimizer.classes;

namespace Photooptimizer.classes {
    public interface IRotationActionHandler {
        void HandleUpdateRotationAngle(double fAngleDegrees);
    }
}
