/*
 * Declares eight fill options: none, outline-matched, solid, gradient, grid, checkerboard, stripe
 * and texture fills.
 */
namespace Shapes2D
{
    public enum FillType
    {
        None,
        MatchOutlineColor,
        SolidColor,
        Gradient,
        Grid,
        CheckerBoard,
        Stripes,
        Texture
    }
}
