using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Shapes2D;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
    /// <summary>
    /// The player loop and the screen: builds a scene, runs frames for each command and prints
    /// what the slots show. Standard output written while the scene runs (achievements, opened
    /// URLs) is collected and shown under the screen of the command that caused it.
    /// </summary>
    public class Host
    {
        readonly bool demo;
        readonly List<string> printed = new List<string>();
        bool dragging;
        Vector3 dragWorld, dragScreen;

        public Host(bool demo = false)
        {
            this.demo = demo;
        }

        /// <summary>
        /// Registers the scene builder, builds the scene (Engine.Reset, build) and runs its first
        /// frame. Draw's first Update only sees its `test` text change and asks for a redraw, which
        /// the next frame's Update does, so the game gets a second frame before the first screen.
        /// </summary>
        public void Start()
        {
            printed.Clear();
            SceneManager.SetBuilder(Scenes.Build);
            Capture(() =>
            {
                SceneManager.LoadScene(demo ? Scenes.Demo : Scenes.Game);
                Engine.Frame();
                if (!demo)
                    Engine.Frame();
            });
        }

        /// <summary>
        /// Runs one command (not "quit"). Returns false for a command it does not know.
        /// </summary>
        public bool Execute(string command)
        {
            printed.Clear();
            string[] w = command.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0)
                return true;
            bool known = true;
            Capture(() => known = Run(w, command));
            if (!known)
                Console.Error.WriteLine("unknown command: " + command);
            return known;
        }

        bool Run(string[] w, string command)
        {
            switch (w[0])
            {
                case "click":
                case "rclick":
                    if (!Cell(w, out int c, out int r)) return false;
                    Click(GlyphPoint(c, r, 0), w[0] == "rclick" ? 1 : 0);
                    return true;
                case "hover":
                    if (!Cell(w, out c, out r)) return false;
                    Input.SetMousePosition(GlyphPoint(c, r, 0));
                    Engine.Frame();
                    return true;
                case "type":
                    if (!Cell(w, out c, out r)) return false;
                    // The text is the rest of the line after "type C R ".
                    string text = Regex.Match(command, @"^\s*type\s+\S+\s+\S+ ?(.*)$").Groups[1].Value;
                    // The field under the glyph: its centre is 0.75 below the glyph's centre.
                    // No text types a Backspace, which deletes the text that selecting the
                    // field selected all of, so the edit ends with an empty field.
                    Click(GlyphPoint(c, r, -0.75f), 0);
                    Input.SetInputString(text == "" ? "\b" : text);
                    Engine.Frame();
                    Press(KeyCode.Return);
                    return true;
                case "key":
                    if (w.Length < 2 || !Enum.TryParse(w[1], true, out KeyCode key)) return false;
                    Press(key);
                    return true;
                case "down":
                    if (!Point(w, out Vector3 world)) return false;
                    dragWorld = world;
                    dragScreen = Camera.main.WorldToScreenPoint(dragWorld);
                    dragging = true;
                    Input.SetMousePosition(dragScreen);
                    Input.SetMouseButton(Button(w, 3), true);
                    Engine.Frame();
                    return true;
                case "move":
                    if (!Point(w, out world)) return false;
                    Input.SetMousePosition(WorldPoint(world));
                    Engine.Frame();
                    return true;
                case "up":
                    dragging = false;
                    Input.SetMouseButton(Button(w, 1), false);
                    Engine.Frame();
                    return true;
                case "wait":
                    if (w.Length < 2 || !double.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double seconds)) return false;
                    int frames = (int)Math.Round(seconds * 60);
                    for (int i = 0; i < frames && !Engine.QuitRequested; i++)
                        Engine.Frame();
                    return true;
                case "show":
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Reads commands one a line and prints the screen after each, until "quit", the end of
        /// the input, or the game asking to quit; then ends the game (OnApplicationQuit).
        /// </summary>
        public void Run(TextReader input, TextWriter output)
        {
            Start();
            output.Write(Screen());
            string line;
            while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
            {
                if (line.Trim() == "")
                    continue;
                if (line.Trim() == "quit")
                    break;
                Execute(line);
                output.Write(Screen());
            }
            bool shown = Engine.QuitRequested;
            Quit();
            foreach (string s in printed)
                output.WriteLine(s);
            if (!shown)
                output.WriteLine("quit");
            output.Flush();
        }

        /// <summary>
        /// Ends the game: OnApplicationQuit on every active behaviour.
        /// </summary>
        public void Quit()
        {
            printed.Clear();
            Capture(Engine.Quit);
        }

        /// <summary>
        /// The screen text: the slots of the game (or the camera and shapes of the demo), the
        /// hyperlink popup, the lines printed during the last command, and "quit" once the game
        /// asked to quit.
        /// </summary>
        public string Screen()
        {
            var sb = new StringBuilder();
            if (demo)
                DemoScreen(sb);
            else
                GameScreen(sb);
            foreach (string s in printed)
                sb.Append(s).Append('\n');
            if (Engine.QuitRequested)
                sb.Append("quit\n");
            return sb.ToString();
        }

        void GameScreen(StringBuilder sb)
        {
            Draw draw = UnityEngine.Object.FindAnyObjectByType<Draw>();
            if (draw == null || draw.alien_slots == null)
            {
                sb.Append("no game\n");
                return;
            }
            // The selection boxes drawn by DrawRectRenderer (five points, the last closing it).
            var boxes = new List<Rect>();
            foreach (LineRenderer line in draw.selected)
            {
                if (line == null || !line.gameObject.activeInHierarchy || line.positionCount != 5)
                    continue;
                Vector3 a = line.GetPosition(0), b = line.GetPosition(2);
                boxes.Add(Rect.MinMaxRect(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y)));
            }
            for (int r = 8; r >= 0; r--)
            {
                sb.Append(r).Append(':');
                for (int c = 0; c < 24; c++)
                {
                    if (c == 12)
                        sb.Append(" |");
                    AlienCharacter a = draw.alien_slots[c, r];
                    if (a == null || !a.gameObject.activeInHierarchy)
                        continue;
                    sb.Append(' ').Append(c).Append(':').Append(Slot(draw, a, boxes));
                }
                sb.Append('\n');
            }
            TMP_Text link = draw.hyperlink != null ? draw.hyperlink.GetComponent<TMP_Text>() : null;
            if (link != null && link.gameObject.activeInHierarchy && link.text != "")
                sb.Append("link: ").Append(link.text).Append('\n');
        }

        static string Slot(Draw draw, AlienCharacter a, List<Rect> boxes)
        {
            string word = string.IsNullOrEmpty(a.alien_txt) ? "?" : a.alien_txt;
            // The grey the game draws what is won in (Draw.WriteAndCards.cs, after "(win)").
            if (a.sp != null && a.sp.color == draw.DefaultColor(3))
                word = "~" + word;
            Vector3 p = a.sp != null ? a.sp.transform.position : a.transform.position;
            foreach (Rect box in boxes)
            {
                if (box.Contains(new Vector2(p.x, p.y)))
                {
                    word = "[" + word + "]";
                    break;
                }
            }
            if (a.background != null && a.background.gameObject.activeSelf)
                word = "*" + word;
            if (a.txt != null && a.txt.gameObject.activeInHierarchy && a.txt.text != "" && a.txt.text != "?")
                word += "=" + a.txt.text;
            return word;
        }

        void DemoScreen(StringBuilder sb)
        {
            Camera cam = Camera.main;
            if (cam != null)
                sb.Append("camera ").Append(F(cam.transform.position.x)).Append(' ').Append(F(cam.transform.position.y))
                  .Append(" size ").Append(F(cam.orthographicSize)).Append('\n');
            foreach (Shape s in UnityEngine.Object.FindObjectsOfType<Shape>())
            {
                if (!s.gameObject.activeInHierarchy)
                    continue;
                Vector3 p = s.transform.position, k = s.transform.localScale;
                sb.Append("shape ").Append(s.settings.shapeType)
                  .Append(" at ").Append(F(p.x)).Append(' ').Append(F(p.y))
                  .Append(" scale ").Append(F(k.x)).Append(' ').Append(F(k.y))
                  .Append(" alpha ").Append(F(s.settings.outlineColor.a))
                  .Append(" angles ").Append(F(s.settings.startAngle)).Append(' ').Append(F(s.settings.endAngle)).Append('\n');
            }
        }

        // Runs the scene with standard output collected into printed.
        void Capture(Action action)
        {
            TextWriter original = Console.Out;
            var buffer = new StringWriter();
            Console.SetOut(buffer);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(original);
            }
            foreach (string s in buffer.ToString().Split('\n'))
                if (s.TrimEnd('\r') != "")
                    printed.Add(s.TrimEnd('\r'));
        }

        // A press and a release of a mouse button at a screen point, a frame each.
        static void Click(Vector3 screen, int button)
        {
            Input.SetMousePosition(screen);
            Input.SetMouseButton(button, true);
            Engine.Frame();
            Input.SetMouseButton(button, false);
            Engine.Frame();
        }

        // A press and a release of a key, a frame each.
        static void Press(KeyCode key)
        {
            Input.SetKey(key, true);
            Engine.Frame();
            Input.SetKey(key, false);
            Engine.Frame();
        }

        // The screen point of glyph slot (c, r), dy world units below or above its centre.
        static Vector3 GlyphPoint(int c, int r, float dy)
        {
            return Camera.main.WorldToScreenPoint(new Vector3(c + 0.5f - 12, r * 1.5f + 1 - 6.75f + dy, 0));
        }

        // While a button is held the pointer moves by world offsets from where it went down, as
        // the camera stood then, so a dragged camera follows the pointer instead of the points
        // sliding under it.
        Vector3 WorldPoint(Vector3 world)
        {
            if (!dragging)
                return Camera.main.WorldToScreenPoint(world);
            float pixelsPerUnit = Camera.main.pixelHeight / (2 * Camera.main.orthographicSize);
            return dragScreen + (world - dragWorld) * pixelsPerUnit;
        }

        static int Button(string[] w, int i)
        {
            return w.Length > i && w[i] == "right" ? 1 : 0;
        }

        // Column and row of "click C R" and the like.
        static bool Cell(string[] w, out int c, out int r)
        {
            c = r = 0;
            return w.Length >= 3 && int.TryParse(w[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out c) && c >= 0 && c < 24
                && int.TryParse(w[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out r) && r >= 0 && r < 9;
        }

        // World point of "down X Y" and "move X Y".
        static bool Point(string[] w, out Vector3 p)
        {
            p = Vector3.zero;
            if (w.Length < 3 || !float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
                || !float.TryParse(w[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
                return false;
            p = new Vector3(x, y, 0);
            return true;
        }

        static string F(float f)
        {
            return f.ToString("0.00", CultureInfo.InvariantCulture);
        }
    }
}
