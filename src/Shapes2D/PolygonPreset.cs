/*
 * Declares polygon presets with fixed numeric values, running from Custom through the regular
 * polygons to Star and Arrow.
 */
namespace Shapes2D
{
    public enum PolygonPreset
    {
        /// <summary>
        /// Being zero, Custom is the default value of this enum.
        /// </summary>
        Custom = 0,

        Triangle = 1,
        Diamond = 2,
        Pentagon = 3,
        Hexagon = 4,
        Heptagon = 5,
        Octagon = 6,
        Nonagon = 7,
        Decagon = 8,
        Hendecagon = 9,
        Dodecagon = 10,

        Star = 11,

        Arrow = 12,
    }
}
