// Stand-in for the missing part of the Shapes2D package (Shape and its settings): it draws
// nothing; it keeps the values the game and the demo behaviours set, so they can be read back.
using System;
using UnityEngine;

namespace Shapes2D
{
    public class Shape : MonoBehaviour
    {
        // A [Serializable] class, so Instantiate gives each copy its own settings.
        public ShapeSettings settings = new ShapeSettings();

        /// <summary>
        /// Applies the settings. Nothing is drawn here, so the values are only kept.
        /// </summary>
        public void ComputeAndApply(bool editing)
        {
        }
    }

    [Serializable]
    public class ShapeSettings
    {
        public ShapeType shapeType;
        public FillType fillType;
        public Color fillColor = Color.white;
        public float outlineSize = 0;
        public Color outlineColor = Color.black;
        // Rectangle corner rounding.
        public float roundness = 0;
        // Ellipse arc, in degrees; 0 to 360 is the whole ellipse.
        public float startAngle = 0;
        public float endAngle = 360;
        // Polygon corners, in the shape's local space.
        public Vector2[] polyVertices = new Vector2[0];
        public PathSegment[] pathSegments = new PathSegment[0];
        public float pathThickness = 0.1f;
    }
}
