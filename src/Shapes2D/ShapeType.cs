/*
 * Declares five shape kinds; Ellipse, listed first, is zero and the default.
 */
namespace Shapes2D
{ 
    public enum ShapeType
    {
        Ellipse,
        Polygon,
        Rectangle,
        Triangle,
        Path
    }
}
