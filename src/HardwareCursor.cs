/*
 * Draws an anti-aliased arrow of a given colour into a texture and installs it as the hardware
 * cursor, with the hotspot at the top-left. Textures are cached per colour. The whole cache is
 * destroyed when either the arrow size or the canvas size changes; the canvas is the larger of the
 * arrow size and the system cursor size for the active window's DPI.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

public static class HardwareCursor
{
	[DllImport("user32.dll")] static extern int GetSystemMetricsForDpi(int index, uint dpi);
	[DllImport("user32.dll")] static extern uint GetDpiForWindow(System.IntPtr window);
	[DllImport("user32.dll")] static extern System.IntPtr GetActiveWindow();

	static int currentSize;
	static int currentCanvas;
	// One texture per colour, kept until the arrow changes size.
	static readonly Dictionary<Color, Texture2D> textures = new Dictionary<Color, Texture2D>();

	static Texture2D shown;

	public static void Apply(Color c, float sizeInPixels)
	{
		// The arrow is never smaller than 8 pixels.
		int size = Mathf.Max(8, Mathf.RoundToInt(sizeInPixels));
		int canvas = Mathf.Max(size, SystemCursorSize());
		if (size != currentSize || canvas != currentCanvas)
		{
			Clear();
			currentSize = size;
			currentCanvas = canvas;
		}

		if (!textures.TryGetValue(c, out var texture))
		{
			texture = DrawArrow(c, size, canvas);
			textures.Add(c, texture);
		}
		Show(texture);
	}

	static void Show(Texture2D texture)
	{
		// Skips Cursor.SetCursor when this texture is already the shown one.
		if (texture == shown)
			return;
		Cursor.SetCursor(texture, Vector2.zero, UnityEngine.CursorMode.Auto);
		shown = texture;
	}

	static void Clear()
	{
		foreach (var t in textures.Values)
			Object.Destroy(t);
		textures.Clear();
	}

	static Texture2D DrawArrow(Color c, int size, int canvas)
	{
		var t = new Texture2D(canvas, canvas, TextureFormat.RGBA32, false);

		// With size 32, stroke = 4, half = 2, arm = 30 and edge = 29.6. The two arms run along the
		// top and left edges from the hotspot corner, and the third stroke runs diagonally.
		float stroke = Mathf.Max(2f, Mathf.Round(size * 0.125f));
		float half = stroke / 2f;
		float arm = size - half;
		float edge = size - half * 1.2f;
		var center = new Vector2(half, half);

		for (int x = 0; x < canvas; x++)
		for (int y = 0; y < canvas; y++)
		{
			// Texture rows run bottom-up while the cursor hotspot is the canvas's
			// top-left, so flip y.
			var p = new Vector2(x + 0.5f, canvas - y - 0.5f);
			// d is a signed distance, negative inside the shape. The shape is the union of a
			// stroke-wide square at the corner and three capsules of radius half around the
			// segments.
			float d = Mathf.Max(p.x, p.y) - stroke;
			d = Mathf.Min(d, DistanceToSegment(p, center, new Vector2(arm, half)) - half);
			d = Mathf.Min(d, DistanceToSegment(p, center, new Vector2(half, arm)) - half);
			d = Mathf.Min(d, DistanceToSegment(p, center, new Vector2(edge, edge)) - half);
			// Alpha fades over one pixel: d <= -0.5 is fully opaque, d >= 0.5 is fully
			// transparent, and d = 0 gives half opacity.
			t.SetPixel(x, y, new Color(c.r, c.g, c.b, c.a * Mathf.Clamp01(0.5f - d)));
		}
		t.Apply();
		return t;
	}

	// Distance from p to the segment a-b.
	static float DistanceToSegment(Vector2 p, Vector2 a, Vector2 b)
	{
		var ab = b - a;
		// Projects p onto the line through a and b and clamps the parameter to the segment's ends
		// before measuring.
		float t = Mathf.Clamp01(Vector2.Dot(p - a, ab) / ab.sqrMagnitude);
		return Vector2.Distance(p, a + ab * t);
	}

	static int SystemCursorSize()
	{
		uint dpi = GetDpiForWindow(GetActiveWindow());
		// currentCanvas starts at 0, so before any canvas has been set this fallback leaves the
		// canvas equal to the arrow size.
		if (dpi == 0)
			return currentCanvas;  // no window to ask: stick with what we already have
		return GetSystemMetricsForDpi(Native.SM_CXCURSOR, dpi);
	}
}

static class Native
{
	public const int SM_CXCURSOR = 13;
}
