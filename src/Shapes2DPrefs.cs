/*
 * Stores a pixels-per-unit value, 100 by default, both as an asset field and as a static field.
 */
using UnityEngine;

public class Shapes2DPrefs : ScriptableObject
{
    public float pixelsPerUnit = 100f;
}

public static class PixelPerUnit
{
    public static float pixel = 100f;
}
