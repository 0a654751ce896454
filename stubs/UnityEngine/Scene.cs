// Stand-in for the Unity engine: Camera (orthographic maths), Physics.Raycast against box
// colliders, the renderers, and the assets (Sprite, Texture2D, Material, Shader, TextAsset) with
// Resources loading them from the Resources folder beside the assemblies.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Always orthographic: it looks down its +z, orthographicSize is half the visible height.
    /// </summary>
    public class Camera : Behaviour
    {
        internal static readonly List<Camera> all = new List<Camera>();

        /// <summary>
        /// This field is never read and the projection stays orthographic, whereas in Unity false
        /// gives a perspective camera.
        /// </summary>
        public bool orthographic;
        public float orthographicSize = 5;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000;
        public Color backgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0);

        internal override void OnCreated() => all.Add(this);
        internal override void OnDestroyed() => all.Remove(this);

        /// <summary>The first enabled active camera tagged "MainCamera", else the first enabled active camera.</summary>
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera c in all)
                {
                    if (!c.enabled || !c.gameObject.activeInHierarchy || !c.gameObject.inScene)
                        continue;
                    if (c.CompareTag("MainCamera"))
                        return c;
                    // When no eligible camera is tagged MainCamera, this falls back to the first
                    // eligible camera, whereas Unity's Camera.main gives null.
                    first ??= c;
                }
                return first;
            }
        }

        /// <summary>
        /// These cover the whole screen because there is no viewport rect, whereas Unity scales
        /// them by the camera's rect.
        /// </summary>
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public float aspect => (float)pixelWidth / pixelHeight;

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float h = orthographicSize, w = h * aspect;
            return new Vector3((local.x / w + 1) / 2 * pixelWidth, (local.y / h + 1) / 2 * pixelHeight, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float h = orthographicSize, w = h * aspect;
            var local = new Vector3((p.x / pixelWidth * 2 - 1) * w, (p.y / pixelHeight * 2 - 1) * h, p.z);
            return transform.position + transform.rotation * local;
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
            return new Ray(origin, transform.rotation * Vector3.forward);
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        /// <summary>The nearest enabled BoxCollider on an active scene object that the ray enters.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float best = float.PositiveInfinity;
            foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
            {
                if (!box.enabled)
                    continue;
                float t = box.Enter(ray);
                if (t >= 0 && t < best)
                {
                    best = t;
                    hitInfo = new RaycastHit { collider = box, point = ray.GetPoint(t), distance = t };
                }
            }
            return best < float.PositiveInfinity;
        }
    }

    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        // Distance along the ray to where it enters the box, or -1 (also when it starts inside).
        internal float Enter(Ray ray)
        {
            Quaternion inv = Quaternion.Inverse(transform.rotation);
            Vector3 scale = transform.lossyScale;
            Vector3 o = inv * (ray.origin - transform.TransformPoint(center)), d = inv * ray.direction;
            Vector3 half = Vector3.Scale(size, scale) / 2;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
                float hi = Math.Abs(i == 0 ? half.x : i == 1 ? half.y : half.z);
                if (Math.Abs(di) < 1e-9f)
                {
                    if (oi < -hi || oi > hi)
                        return -1;
                    continue;
                }
                float t1 = (-hi - oi) / di, t2 = (hi - oi) / di;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far && near >= 0 ? near : -1;
        }
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        public Material material;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        [SerializeField] Vector3[] positions = new Vector3[0];
        public Color startColor = Color.white, endColor = Color.white;
        public float startWidth = 1, endWidth = 1;
        public bool useWorldSpace = true;

        public int positionCount
        {
            get => positions.Length;
            set => Array.Resize(ref positions, value);
        }

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
    }

    public class Shader : Object
    {
        /// <summary>
        /// Gives a new Shader for any name, even one that matches no shader, and a fresh one on
        /// each call, whereas Unity returns null when no shader has that name.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : "";
        }
    }

    public enum TextureFormat { RGBA32 = 4 }

    public class Texture2D : Object
    {
        readonly Color[] pixels;

        public int width { get; }
        public int height { get; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }

        /// <summary>
        /// format and mipChain are ignored, and every texture stores one Color per pixel, whereas
        /// Unity allocates its data in the given format, with mip levels when asked.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        // Row 0 is the bottom.
        public void SetPixel(int x, int y, Color color) => pixels[y * width + x] = color;
        /// <summary>
        /// Coordinates outside the texture index the array directly, so an x past the width reads
        /// or writes the next row and anything beyond the array throws. Unity clamps or repeats
        /// such coordinates by the texture's wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y) => pixels[y * width + x];
        /// <summary>
        /// Does nothing, because the pixels live only in this array, whereas Unity uploads them to
        /// the GPU here.
        /// </summary>
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; internal set; }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    /// <summary>
    /// Assets from the Resources folder beside the assemblies: TextAsset from any text file,
    /// Sprite from a .png (its size read from the header, the pixels left blank). Paths have no
    /// extension; the same asset comes back for the same path.
    /// </summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object
        {
            string dir = Path.GetDirectoryName(Path.Combine(Root, path));
            if (!Directory.Exists(dir))
                return null;
            foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
            {
                if (Path.GetFileNameWithoutExtension(file) != Path.GetFileName(path))
                    continue;
                if (Asset(file, typeof(T)) is T asset)
                    return asset;
            }
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var list = new List<T>();
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir))
                return list.ToArray();
            string[] files = Directory.GetFiles(dir, "*", SearchOption.AllDirectories);
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string file in files)
                if (Asset(file, typeof(T)) is T asset)
                    list.Add(asset);
            return list.ToArray();
        }

        static Object Asset(string file, Type type)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            bool image = ext == ".png";
            bool text = ext == ".txt" || ext == ".json" || ext == ".bytes" || ext == ".csv" || ext == ".xml";
            if (image && type.IsAssignableFrom(typeof(Sprite)))
                type = typeof(Sprite);
            else if (text && type.IsAssignableFrom(typeof(TextAsset)))
                type = typeof(TextAsset);
            else
                return null;
            string key = type.Name + ":" + file;
            if (cache.TryGetValue(key, out Object cached))
                return cached;
            Object asset;
            string name = Path.GetFileNameWithoutExtension(file);
            if (type == typeof(TextAsset))
            {
                asset = new TextAsset { name = name, text = File.ReadAllText(file) };
            }
            else
            {
                // The PNG header holds the size at bytes 16 to 23, big-endian.
                byte[] head = new byte[24];
                using (FileStream fs = File.OpenRead(file))
                    fs.ReadExactly(head, 0, Math.Min(24, (int)fs.Length));
                int w = head[16] << 24 | head[17] << 16 | head[18] << 8 | head[19];
                int h = head[20] << 24 | head[21] << 16 | head[22] << 8 | head[23];
                var tex = new Texture2D(w, h) { name = name };
                asset = new Sprite { name = name, texture = tex };
            }
            cache[key] = asset;
            return asset;
        }
    }
}
