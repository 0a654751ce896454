/*
 * Declares the two axes a gradient value can name, horizontal and vertical.
 */
namespace Shapes2D
{
    public enum GradientAxis
    {
        Horizontal,
        Vertical
    }
}
