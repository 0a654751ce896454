// Stand-in for the Unity engine: the player's statics (Time, Input, Screen, Display, Application,
// QualitySettings, Cursor, Debug, GUIUtility, ColorUtility) and their enums. Input has setters
// for the host in example/.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        // Fixed 1/60 s frames.
        public static int frameCount { get; internal set; }
        /// <summary>
        /// deltaTime and unscaledDeltaTime never follow real elapsed time or a time scale, whereas
        /// Unity measures each frame. time is frameCount divided by 60, so frame 120 reads 2
        /// seconds.
        /// </summary>
        public static float deltaTime => 1f / 60;
        public static float unscaledDeltaTime => 1f / 60;
        public static float time => (float)(frameCount / 60.0);
        public static float unscaledTime => time;
    }

    public static partial class Input
    {
        // What the host has set for the next frame, and what this frame sees.
        static Vector3 nextMouse, mouse;
        static readonly bool[] nextButtons = new bool[3], buttons = new bool[3];
        static readonly bool[] nextDown = new bool[3], nextUp = new bool[3], down = new bool[3], up = new bool[3];
        static readonly HashSet<KeyCode> nextKeys = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysPressed = new HashSet<KeyCode>(), keysReleased = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
        static string nextString = "";
        static Vector2 nextScroll;

        public static Vector3 mousePosition => mouse;
        public static Vector2 mouseScrollDelta { get; private set; }
        public static string inputString { get; private set; } = "";
        public static bool anyKey => keys.Count > 0 || buttons[0] || buttons[1] || buttons[2];
        public static bool anyKeyDown => keysDown.Count > 0 || down[0] || down[1] || down[2];

        public static bool GetMouseButton(int button) => buttons[button];
        public static bool GetMouseButtonDown(int button) => down[button];
        public static bool GetMouseButtonUp(int button) => up[button];
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);

        // Host setters, applied to the next Engine.Frame().
        public static void SetMousePosition(Vector3 screenPos) => nextMouse = screenPos;

        /// <summary>0 left, 1 right. A press and release before the same frame still shows as Down and Up.</summary>
        public static void SetMouseButton(int button, bool pressed)
        {
            if (pressed && !nextButtons[button])
                nextDown[button] = true;
            if (!pressed && nextButtons[button])
                nextUp[button] = true;
            nextButtons[button] = pressed;
        }

        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed && nextKeys.Add(key))
                keysPressed.Add(key);
            if (!pressed && nextKeys.Remove(key))
                keysReleased.Add(key);
        }

        /// <summary>Characters typed this frame ('\b' backspace, '\n' or '\r' Enter).</summary>
        public static void SetInputString(string s) => nextString = s ?? "";
        public static void SetScroll(Vector2 delta) => nextScroll = delta;

        internal static void BeginFrame()
        {
            mouse = nextMouse;
            for (int i = 0; i < 3; i++)
            {
                buttons[i] = nextButtons[i];
                down[i] = nextDown[i];
                up[i] = nextUp[i];
                nextDown[i] = nextUp[i] = false;
            }
            Move(nextKeys, keys, false);
            Move(keysPressed, keysDown, true);
            Move(keysReleased, keysUp, true);
            inputString = nextString;
            nextString = "";
            mouseScrollDelta = nextScroll;
            nextScroll = Vector2.zero;
        }

        static void Move(HashSet<KeyCode> from, HashSet<KeyCode> to, bool clear)
        {
            to.Clear();
            to.UnionWith(from);
            if (clear)
                from.Clear();
        }

        internal static void EndFrame()
        {
            for (int i = 0; i < 3; i++)
                down[i] = up[i] = false;
            keysDown.Clear();
            keysUp.Clear();
            inputString = "";
            mouseScrollDelta = Vector2.zero;
        }

        internal static void Reset()
        {
            EndFrame();
            nextMouse = mouse = Vector3.zero;
            for (int i = 0; i < 3; i++)
                nextButtons[i] = buttons[i] = nextDown[i] = nextUp[i] = false;
            nextKeys.Clear();
            keys.Clear();
            keysPressed.Clear();
            keysReleased.Clear();
            nextString = "";
            nextScroll = Vector2.zero;
        }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        KeypadEnter = 271,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        RightShift = 303,
        LeftShift = 304,
        RightControl = 305,
        LeftControl = 306,
        Mouse0 = 323,
        Mouse1 = 324,
    }

    public enum FullScreenMode
    {
        ExclusiveFullScreen = 0,
        FullScreenWindow = 1,
        MaximizedWindow = 2,
        Windowed = 3,
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.Windowed;

        public static void SetResolution(int width, int height, bool fullscreen) =>
            SetResolution(width, height, fullscreen ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed);

        public static void SetResolution(int width, int height, FullScreenMode mode)
        {
            // The new size applies at once and Canvas.DriveAll runs in the same call, whereas
            // Unity switches resolution only after the current frame ends.
            Screen.width = width;
            Screen.height = height;
            fullScreenMode = mode;
            Canvas.DriveAll();
        }

        internal static void Reset() => SetResolution(1920, 1080, FullScreenMode.Windowed);
    }

    public class Display
    {
        public static Display main { get; } = new Display();
        /// <summary>
        /// Always 1920 x 1080, whereas Unity reports the monitor's native resolution.
        /// </summary>
        public int systemWidth => 1920;
        public int systemHeight => 1080;
    }

    public static class Application
    {
        internal static bool quitRequested;
        static string persistent;

        /// <summary>
        /// Fixed names, whereas Unity takes them from the Player Settings. The default
        /// persistentDataPath is built from these names.
        /// </summary>
        public static string companyName => "DefaultCompany";
        public static string productName => "Program";

        /// <summary>
        /// Where saves go: as Unity on Linux, $HOME/.config/unity3d/company/product. The host and
        /// tests may set it.
        /// </summary>
        public static string persistentDataPath
        {
            get => persistent ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", companyName, productName);
            set => persistent = value;
        }

        public static string dataPath => Path.Combine(AppContext.BaseDirectory, productName + "_Data");
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>
        /// Only prints the URL to standard output, whereas Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("open " + url);
        /// <summary>
        /// Only raises quitRequested and returns, so nothing here stops the program, whereas a
        /// Unity player quits.
        /// </summary>
        public static void Quit() => quitRequested = true;
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    public enum CursorMode { Auto, ForceSoftware }

    public static class Cursor
    {
        // What SetCursor showed last (null: the system arrow), for the host to read.
        public static Texture2D texture { get; private set; }
        public static Vector2 hotspot { get; private set; }

        /// <summary>
        /// cursorMode is ignored, whereas Unity uses it to choose between a hardware and a software
        /// cursor.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            Cursor.texture = texture;
            Cursor.hotspot = hotspot;
        }

        internal static void Reset() => SetCursor(null, Vector2.zero, CursorMode.Auto);
    }

    public interface ILogger
    {
        bool logEnabled { get; set; }
    }

    public static class Debug
    {
        class Logger : ILogger
        {
            public bool logEnabled { get; set; } = true;
        }

        public static ILogger unityLogger { get; } = new Logger();

        // Everything goes to standard error, nothing when logging is off.
        static void Write(object message)
        {
            if (unityLogger.logEnabled)
                Console.Error.WriteLine(message == null ? "Null" : message.ToString());
        }

        public static void Log(object message) => Write(message);
        public static void Log(object message, Object context) => Write(message);
        /// <summary>
        /// Warnings and errors are written exactly like Log, with no severity mark, and the context
        /// argument is ignored. Unity tags each message with its log type.
        /// </summary>
        public static void LogWarning(object message) => Write(message);
        public static void LogError(object message) => Write(message);
        public static void LogException(Exception exception) => Write(exception);
    }

    public class GUIUtility
    {
        // An in-memory clipboard.
        public static string systemCopyBuffer { get; set; } = "";
    }

    public static class ColorUtility
    {
        static string Hex(float f) => ((int)Math.Round(Mathf.Clamp01(f) * 255)).ToString("X2");
        public static string ToHtmlStringRGB(Color c) => Hex(c.r) + Hex(c.g) + Hex(c.b);
        public static string ToHtmlStringRGBA(Color c) => Hex(c.r) + Hex(c.g) + Hex(c.b) + Hex(c.a);
    }
}
