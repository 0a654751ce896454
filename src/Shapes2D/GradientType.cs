/*
 * Declares three gradient kinds, linear, cylindrical and radial, numbered zero to two.
 */
namespace Shapes2D
{
    public enum GradientType
    {
        Linear,
        Cylindrical,
        Radial
    }
}
