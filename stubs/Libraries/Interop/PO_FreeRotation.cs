// Stand-in for the outside image engine (Photooptimizer.Interop): how a free rotation fills the
// corners that the turned image leaves.
namespace Photooptimizer.Interop
{
    public enum PO_FreeRotation
    {
        BGMODE_UNCHANGED_B = 0,
        BGMODE_UNCHANGED_W = 1,
        BGMODE_AUTOCROP = 2,
        BGMODE_FILTER = 3,
        BGMODE_NEIGHBOR = 4,
        BGMODE_MIN = 0,
        BGMODE_MAX = 4
    }
}
