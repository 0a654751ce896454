/*
 * Creates the game's on-screen drawing objects. Factory methods create Shapes2D shapes,
 * LineRenderers and sprite-backed AlienCharacter objects, all coloured through DefaultColor. Awake
 * builds the 24 by 9 grid of character slots, each paired with a TextMeshPro input field. Alien
 * words go from StringToCharacter into DrawPath, which wraps DrawPathShape, which shrinks the
 * strokes with Scale_to so they fit a cell. String_To_Sentence splits typed text into word tokens
 * and writes integers as base-7 digit tokens. Awake must run before the slot and LineRenderer
 * helpers, because it creates default_material, alien_slots and txt_slots.
 */
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using UnityEngine;
using TMPro;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public partial class Draw : MonoBehaviour {
    public TMP_FontAsset defaultfont;
    public TMP_FontAsset japanfont;
    public TMP_Text test_text;

    public List<Vector2Int> position;

    public GameObject shape_prefab;
    public GameObject alien_prefab;
    public GameObject sprite_prefab;

    public float default_linewidth;
    public float text_linewidth;

    public List<LineRenderer> selected;
    public string current_notebook;

    public AdvGameState adv;

    public string current_page;
    public int current_category;
    string current_categoryname;
    public List<string> parent_page;
    public List<int> parent_index;
    public List<AlienCharacter> slots;
    public HyperLink hyperlink;

    public string career;
    public int score;
    public int round;

    public List<int> nopair_deck;

    public List<List<int>> nopair_history;

    [TextArea(3, 10)]
    public string test;

    int highscore_pairgame;

    int prev_page;

    public int[] seq7_card;
    string[] seqcards;
    /// <summary>
    /// Maps a small colour code to a Color built from the global front and back colours. 0 is the
    /// front colour and 1 the back colour. 2 and 5 are the front colour at alpha 0.25 and 0.5. 3
    /// and 4 blend front into back. -1 is opaque white and -2 half-transparent white. Any other
    /// code falls back to the front colour.
    /// </summary>
    public Color DefaultColor(int c) {
        if (c == 0) {
            return Global.FrontColor();
        } else if (c == 1) {
            return Global.BackColor();
        } else if (c == 2) {
            return new Color(Global.FrontColor().r, Global.FrontColor().g, Global.FrontColor().b, 0.25f);
        } else if (c == 3) {
            // Weighted mix of 1 part front to 1.5 parts back, so 40% front and 60% back per
            // channel. With front 1.0 and back 0.0 the channel comes out at 0.4.
            return new Color((Global.FrontColor().r + Global.BackColor().r * 1.5f) / 2.5f, (Global.FrontColor().g + Global.BackColor().g * 1.5f) / 2.5f, (Global.FrontColor().b + Global.BackColor().b * 1.5f) / 2.5f);
        } else if (c == 4) {
            // Same blend as code 3 but 1 part front to 4 parts back, so 20% front. Front 1.0 over
            // back 0.0 gives 0.2, a faint tint used for slot backgrounds.
            return new Color((Global.FrontColor().r + Global.BackColor().r * 4) / 5, (Global.FrontColor().g + Global.BackColor().g * 4) / 5, (Global.FrontColor().b + Global.BackColor().b * 4) / 5);
        } else if (c == 5) {
            return new Color(Global.FrontColor().r, Global.FrontColor().g, Global.FrontColor().b, 0.5f);
        } else if (c == -1) { // white
            return Color.white;
        } else if (c == -2) { // trans
            return new Color(1, 1, 1, 0.5f);
        }
        return Global.FrontColor();
    }

    public Dictionary<string, GameObject> ac_prefab;

    /// <summary>
    /// Builds a regular polygon with edge vertices on a circle of the given radius. outlinewidth -1
    /// means default_linewidth, or 0 when filled. start rotates the shape in degrees.
    /// </summary>
    public Shapes2D.Shape DrawPolygon(int edge, float radius, Vector3 center, bool fill = false, int color = 0, float outlinewidth = -1, float start = 0, bool collider = false) {

        // A filled shape with no width given gets no outline, so the fill alone sets its size; an
        // unfilled one falls back to the default stroke.
        if (fill && outlinewidth < 0) outlinewidth = 0;
        if (outlinewidth < 0)
            outlinewidth = default_linewidth;
        Shapes2D.Shape rendershape = Instantiate(shape_prefab).GetComponent<Shapes2D.Shape>();
        rendershape.settings.fillType = fill ? Shapes2D.FillType.MatchOutlineColor : 0;
        rendershape.settings.shapeType = Shapes2D.ShapeType.Polygon;
        Vector2[] pos = new Vector2[edge];
        for (int i = 0; i < edge; i++) {
            // Sin drives x and cos drives y, so vertex 0 at start 0 sits straight up at (0,
            // radius). Vertices then run clockwise. For edge 4 and start 0 they are at 0, 90, 180
            // and 270 degrees: top, right, bottom, left.
            float a = (1f * i / edge + start / 360) * Mathf.PI * 2;
            pos[i] = new Vector2(radius * Mathf.Sin(a), radius * Mathf.Cos(a));
        }
        rendershape.settings.polyVertices = pos;
        rendershape.settings.outlineSize = outlinewidth;
        if (edge % 2 == 1) {
            // An odd polygon has a vertex on one side and a flat edge opposite, at distance
            // r*cos(pi/edge). Its extent is therefore off-centre by half the difference, and
            // center is shifted back along the start direction to even it out. For a triangle with
            // r 1 the top is at +1 and the base at -0.5, so offset is 0.25.
            float offset = (radius - radius * Mathf.Cos(Mathf.PI / edge)) / 2;
            center -= new Vector3(offset * Mathf.Sin(start / 180 * Mathf.PI), offset * Mathf.Cos(start / 180 * Mathf.PI));
        }
        rendershape.transform.position = center;
        rendershape.settings.outlineColor = DefaultColor(color);
        rendershape.ComputeAndApply(false);
        rendershape.GetComponent<BoxCollider>().enabled = collider;
        return rendershape;
    }
    /// <summary>
    /// Draws a straight segment as a filled rectangle. Its x scale is the segment length, its y
    /// scale is the line width, and it is rotated to the segment's slope.
    /// </summary>
    public Shapes2D.Shape DrawLine(Vector3 start, Vector3 end, int color = 0, float linewidth = -1, bool collider = false) {

        if (linewidth < 0)
            linewidth = default_linewidth;
        Shapes2D.Shape rendershape = Instantiate(shape_prefab).GetComponent<Shapes2D.Shape>();
        rendershape.settings.shapeType = Shapes2D.ShapeType.Rectangle;

        rendershape.settings.outlineSize = 0;
        rendershape.settings.fillType = Shapes2D.FillType.MatchOutlineColor;
        rendershape.transform.localScale = new Vector3((start - end).magnitude, linewidth);
        // Atan only covers -90 to 90 degrees, which is enough here because a rectangle turned by
        // 180 degrees looks the same. From (0,0) to (2,2) this gives 45 degrees, length about 2.83
        // and centre (1,1).
        float a = Mathf.Atan((end - start).y / (end - start).x) / Mathf.PI * 180;
        rendershape.transform.Rotate(new Vector3(0, 0, a));
        rendershape.transform.position = (start + end) / 2;
        rendershape.settings.outlineColor = DefaultColor(color);
        rendershape.ComputeAndApply(false);
        rendershape.GetComponent<BoxCollider>().enabled = collider;
        return rendershape;
    }

    /// <summary>
    /// Returns new stroke lists with every point divided by one common factor and then moved by
    /// offset, so the aspect ratio is kept. The input lists are left as they are. A zero component
    /// in resize_to is treated as 1.
    /// </summary>
    public List<List<Vector2>> Scale_to(List<List<Vector2>> pos, float maxx, float maxy, Vector2 resize_to = new Vector2(), Vector2 offset = new Vector2(), bool log = false) {
        List<List<Vector2>> result = new List<List<Vector2>>();
        if (resize_to.x == 0)
            resize_to.x = 1;
        if (resize_to.y == 0)
            resize_to.y = 1;

        // maxx and maxy are half-extents around the origin, so doubling gives the full width and
        // height. The larger of the two ratios wins, so both sides fit. With maxx 1, maxy 0.5 and
        // resize_to (0.8, 0.8), maxd is max(2.5, 1.25) = 2.5, and point (1, 0.5) becomes (0.4,
        // 0.2).
        float maxd = Mathf.Max(maxx * 2 / resize_to.x, maxy * 2 / resize_to.y);
        foreach (List<Vector2> p in pos) {
            List<Vector2> line = new List<Vector2>();
            for (int i = 0; i < p.Count; i++) {
                if (log)
                    Debug.Log(p[i].ToString() + " " + maxd + " " + (p[i] / maxd) + offset);
                line.Add(p[i] / maxd + offset);
            }
            result.Add(line);
        }
        return result;
    }
    /// <summary>
    /// Turns stroke lists centred on the origin into one Shapes2D path shape at center. It returns
    /// null when there are no strokes or the first stroke is empty. The caller's pos list is
    /// changed, because width-marker strokes are removed from it.
    /// </summary>
    public Shapes2D.Shape DrawPathShape(List<List<Vector2>> pos, Vector3 center, int color = 0, float linewidth = -1, Vector2 resize_to = new Vector2(), bool avoid_full = true, bool collider = true) {
        if (pos.Count == 0 || pos[0].Count == 0)
            return null;
        float maxx = 0, maxy = 0;
        Vector2 sp = new Vector2(1, 1);
        // A stroke made of a single point with y equal to -100 is a marker, not ink. Its x widens
        // or narrows the target box. The loop runs backwards so RemoveAt does not skip entries.
        // When there are several markers, the one with the lowest index is the last one assigned.
        for (int i = pos.Count - 1; i >= 0; i--) {
            if (pos[i].Count == 1 && pos[i][0].y == -100) {
                sp = pos[i][0];
                pos.RemoveAt(i);
            }
        }
        // Find maxx & maxy
        foreach (var p in pos)
            foreach (var po in p) {
                maxx = Mathf.Max(maxx, Mathf.Abs(po.x));
                maxy = Mathf.Max(maxy, Mathf.Abs(po.y));
            }
        // A zero resize_to means the default 0.8 by 0.8 box. The marker's x then scales only the
        // width, and the default marker of (1, 1) leaves it alone.
        if (resize_to == new Vector2()) {
            resize_to = new Vector2(0.8f, 0.8f);
        }
        resize_to.x *= sp.x;
        // Resize
        if (resize_to.x < maxx * 2 || resize_to.y < maxy * 2) {
            // Scaling happens only when the strokes are too big for the box. Small glyphs are
            // never enlarged.
            pos = Scale_to(pos, maxx, maxy, resize_to);
        }
        if (linewidth < 0)
            linewidth = text_linewidth;
        Shapes2D.Shape rendershape = Instantiate(shape_prefab).GetComponent<Shapes2D.Shape>();
        rendershape.settings.shapeType = Shapes2D.ShapeType.Path;
        rendershape.settings.outlineSize = linewidth;
        rendershape.settings.pathThickness = 0.01f;
        rendershape.settings.fillType = Shapes2D.FillType.MatchOutlineColor;
        rendershape.settings.outlineColor = DefaultColor(color);
        rendershape.transform.localScale = new Vector3(1, 1);
        List<Shapes2D.PathSegment> segments = new List<Shapes2D.PathSegment>();
        foreach (List<Vector2> p in pos)
            for (int i = 0; i < p.Count - 1; i++) {
                // Each pair of neighbouring points becomes one segment whose control point is
                // their midpoint, so every segment is straight. A stroke of one point adds no
                // segments.
                segments.Add(new Shapes2D.PathSegment(p[i], (p[i + 1] + p[i]) / 2, p[i + 1]));
            }
        Shapes2D.PathSegment[] path_segments = new Shapes2D.PathSegment[segments.Count];
        for (int i = 0; i < segments.Count; i++)
            path_segments[i] = segments[i];
        rendershape.settings.pathSegments = path_segments;
        rendershape.transform.position = center;
        rendershape.ComputeAndApply(false);
        rendershape.GetComponent<BoxCollider>().enabled = collider;
        return rendershape;
    }
    public AlienCharacter DrawACSprite(Vector3 center) {
        AlienCharacter character = Instantiate(sprite_prefab).GetComponent<AlienCharacter>();
        character.sp.color = DefaultColor(0);
        character.transform.position = center;
        return character;
    }
    /// <summary>
    /// Shows word s in grid slot (x, y): loads the sprite named s, fills the slot's text field, and
    /// shows both. x must be below 24 and y below 9, the grid size built in Awake.
    /// </summary>
    public void DrawACToSlot(int x, int y, string s) {
        alien_slots[x, y].sp.sprite = Resources.Load<Sprite>("Shapes2D Sprites/" + s);
        // Words with no matching sprite resource get the shared "notaword" sprite instead of
        // staying blank.
        if (alien_slots[x, y].sp.sprite == null)
            alien_slots[x, y].sp.sprite = Resources.Load<Sprite>("Shapes2D Sprites/notaword");
        txt_slots[x, y].text = s;
        alien_slots[x, y].gameObject.SetActive(true);
        txt_slots[x, y].gameObject.SetActive(true);
        alien_slots[x, y].gameObject.name = s + " " + x + "," + y;
    }
    /// <summary>
    /// Wraps the path shape from DrawPathShape in a new AlienCharacter and parents the shape under
    /// it. When the strokes are empty, shape is null and the character holds no drawing.
    /// </summary>
    public AlienCharacter DrawPath(List<List<Vector2>> pos, Vector3 center, int color = 0, float linewidth = -1, Vector2 resize_to = new Vector2(), bool avoid_full = true, bool collider = true) {
        AlienCharacter character = Instantiate(alien_prefab).GetComponent<AlienCharacter>();
        var shape = DrawPathShape(pos, center, color, linewidth, resize_to, avoid_full, collider);
        character.shape = shape;
        if (shape != null)
            shape.transform.SetParent(character.transform);
        return character;
    }

    /// <summary>
    /// Draws an axis-aligned rectangle with sharp corners. Width and height come from the transform
    /// scale, not from vertices.
    /// </summary>
    public Shapes2D.Shape DrawRect(float x, float y, Vector3 center, int color = 0, bool fill = false, float outlinewidth = -1, bool collider = false) {
        if (fill && outlinewidth < 0) outlinewidth = 0;
        if (outlinewidth < 0)
            outlinewidth = default_linewidth;
        Shapes2D.Shape rendershape = Instantiate(shape_prefab).GetComponent<Shapes2D.Shape>();
        rendershape.settings.fillType = fill ? Shapes2D.FillType.MatchOutlineColor : 0;

        rendershape.settings.shapeType = Shapes2D.ShapeType.Rectangle;
        rendershape.settings.roundness = 0;
        rendershape.settings.outlineSize = outlinewidth;
        rendershape.transform.localScale = new Vector3(x, y);
        rendershape.transform.position = center;
        rendershape.settings.outlineColor = DefaultColor(color);
        rendershape.ComputeAndApply(false);
        rendershape.GetComponent<BoxCollider>().enabled = collider;
        return rendershape;
    }
    /// <summary>
    /// Builds a star with edge points as a polygon of 2*edge vertices. Outer points lie on radius,
    /// and inner points lie on inner_radius halfway between them. inner_mod scales how deep the
    /// notches go.
    /// </summary>
    public Shapes2D.Shape DrawStar(int edge, float radius, Vector3 center, bool fill = false, int color = 0, float inner_mod = 1f, float outlinewidth = -1, float start = 0, bool collider = false) {

        if (fill && outlinewidth < 0) outlinewidth = 0;
        if (outlinewidth < 0)
            outlinewidth = default_linewidth;
        Shapes2D.Shape rendershape = Instantiate(shape_prefab).GetComponent<Shapes2D.Shape>();
        rendershape.settings.fillType = fill ? Shapes2D.FillType.MatchOutlineColor : 0;
        rendershape.settings.shapeType = Shapes2D.ShapeType.Polygon;
        // Even indices hold outer points and odd indices inner points, so the outline alternates
        // out and in around the shape.
        Vector2[] pos = new Vector2[edge * 2];
        // U X U X U X U X
        float interior_angle = Mathf.PI * (edge - 2) / edge;     // The angle between 2 up position
        // With inner_mod = 1 this works out to -r*cos(interior_angle)/sin(interior_angle/2). For 5
        // edges that is 0.382r, the usual pentagram. For 4 edges it is 0, and for 3 it is negative,
        // which gets logged.
        float inner_radius = radius * Mathf.Sin(interior_angle / 2) - radius * Mathf.Cos(interior_angle / 2) * Mathf.Tan(Mathf.PI / 2 - interior_angle / 2) * inner_mod;
        if (inner_radius < 0) Debug.Log(edge);
        for (int i = 0; i < edge; i++) {
            float outer_angle = (1f * i / edge + start / 360) * Mathf.PI * 2;
            // The inner point's angle uses i + 0.5, placing it exactly between outer points i and
            // i+1.
            float inner_angle = ((i + 0.5f) / edge + start / 360) * Mathf.PI * 2;
            pos[i * 2] = new Vector2(radius * Mathf.Sin(outer_angle), radius * Mathf.Cos(outer_angle));
            pos[i * 2 + 1] = new Vector2(inner_radius * Mathf.Sin(inner_angle), inner_radius * Mathf.Cos(inner_angle));
        }
        // Same centring shift as DrawPolygon for odd point counts, computed from the outer radius
        // only.
        if (edge % 2 == 1) {
            float offset = (radius - radius * Mathf.Cos(Mathf.PI / edge)) / 2;
            center -= new Vector3(offset * Mathf.Sin(start / 180 * Mathf.PI), offset * Mathf.Cos(start / 180 * Mathf.PI));
        }
        rendershape.settings.polyVertices = pos;
        rendershape.settings.outlineSize = outlinewidth;
        rendershape.transform.position = center;
        rendershape.settings.outlineColor = DefaultColor(color);
        rendershape.ComputeAndApply(false);
        rendershape.GetComponent<BoxCollider>().enabled = collider;
        return rendershape;
    }
    public Shapes2D.Shape DrawCircle(float radius, Vector3 center, int color = 0, bool fill = false, float outlinewidth = -1, bool collider = false) {
        if (fill && outlinewidth < 0) outlinewidth = 0;
        if (outlinewidth < 0)
            outlinewidth = default_linewidth;
        Shapes2D.Shape rendershape = Instantiate(shape_prefab).GetComponent<Shapes2D.Shape>();
        rendershape.settings.fillType = fill ? Shapes2D.FillType.MatchOutlineColor : 0;
        rendershape.settings.shapeType = Shapes2D.ShapeType.Ellipse;
        rendershape.settings.outlineSize = outlinewidth;
        rendershape.transform.position = center;
        // The ellipse is a unit shape, so scaling by twice the radius makes its diameter 2*radius.
        rendershape.transform.localScale = new Vector2(radius, radius) * 2;
        rendershape.settings.outlineColor = DefaultColor(color);
        rendershape.ComputeAndApply(false);
        rendershape.GetComponent<BoxCollider>().enabled = collider;
        return rendershape;
    }
    /// <summary>
    /// Filled circle in the front colour whose diameter equals default_linewidth, so it matches the
    /// thickness of a default line.
    /// </summary>
    public Shapes2D.Shape DrawDot(Vector3 center) {
        return DrawCircle(default_linewidth / 2, center, 0, true);
    }
    //--------------------------------------------------------//

    // These three functions are for entering words from the keyboard to draw the Alien Text
    public List<List<Vector2>> StringToCharacter(string s) {
        return Global.StringToCharacter(s);
    }

    //Put the input as a string into more useable format for the Alien
    public List<string> String_To_Sentence(string s) {
        // Splits on newline and then on single spaces. Runs of spaces make empty words, which are
        // dropped. Integer words become base-7 digit tokens, and every other word is kept as
        // typed.
        List<string> tokens = new List<string>();
        foreach (string line in s.Split("\n")) {
            foreach (string word in line.Split(" ")) {
                if (word != "") {
                    int value;
                    if (int.TryParse(word, out value)) {
                        bool isnegative = false;
                        // The sign is removed first so the base-7 loop works on a positive value.
                        // The "negative" token is added after the digit tokens, so -8 becomes
                        // "1e1", "1", "negative".
                        if (value < 0) {
                            isnegative = true;
                            value = -value;
                        }
                        if (value == 0) {
                            tokens.Add("0");
                        } else {
                            int power = 1, exponent = 0;
                            // Base-7 split: power climbs to the largest power of 7 not above value,
                            // and exponent counts that power. For 100 = 2*49 + 0*7 + 2 the tokens are
                            // "2e2" and "2". Zero digits are skipped, so only value == 0 yields "0".
                            while (value / 7 >= power) {
                                power *= 7;
                                exponent++;
                            }
                            for (; exponent >= 0; exponent--) {
                                if (value >= power) {
                                    if (exponent == 0)
                                        tokens.Add((value / power).ToString());
                                    else
                                        tokens.Add((value / power).ToString() + "e" + exponent);
                                }
                                // Runs for every exponent, even one whose digit is zero, so power
                                // always steps down once per pass. For 7 the only token is "1e1",
                                // and the remainder 0 adds nothing at exponent 0.
                                value %= power;
                                power /= 7;
                            }
                        }
                        if (isnegative)
                            tokens.Add("negative");
                    } else {
                        tokens.Add(word);
                    }
                }
            }
            // Each input line ends with a "newline" token. Empty lines in the middle therefore
            // give several "newline" tokens in a row.
            tokens.Add("newline");
        }
        // Trailing "newline" tokens are removed, including the one after the last line. An input
        // with no words returns an empty list.
        while (tokens.Count > 0 && tokens[tokens.Count - 1] == "newline")
            tokens.RemoveAt(tokens.Count - 1);
        return tokens;
    }
    /// <summary>
    /// Destroys every character in the list and removes each from aliens first. The caller's list
    /// is empty when this returns.
    /// </summary>
    public void DestroyText(List<AlienCharacter> characters) {
        while (characters.Count > 0) {
            aliens.Remove(characters[0]);
            Destroy(characters[0].gameObject);
            characters.RemoveAt(0);
        }
    }
    /// <summary>
    /// Two-point LineRenderer in the default line width. It uses default_material, which Awake
    /// creates.
    /// </summary>
    public LineRenderer DrawLineRenderer(Vector2 start, Vector2 end, int color = 0) {
        LineRenderer line = new GameObject("line").AddComponent<LineRenderer>();
        line.positionCount = 2;
        line.SetPosition(0, start);
        line.SetPosition(1, end);
        line.material = default_material;
        line.startColor = DefaultColor(color);
        line.endColor = DefaultColor(color);
        line.startWidth = default_linewidth;
        line.endWidth = default_linewidth;
        return line;
    }
    public LineRenderer DrawRectRenderer(float w, float h, Vector2 center, int color) {
        LineRenderer rect = new GameObject("rect").AddComponent<LineRenderer>();
        // Five points, with the last one repeating the top-right corner so the outline closes.
        rect.positionCount = 5;
        rect.SetPosition(0, center + new Vector2(w / 2, h / 2));
        rect.SetPosition(1, center + new Vector2(-w / 2, h / 2));
        rect.SetPosition(2, center + new Vector2(-w / 2, -h / 2));
        rect.SetPosition(3, center + new Vector2(w / 2, -h / 2));
        rect.SetPosition(4, center + new Vector2(w / 2, h / 2));
        rect.material = default_material;
        rect.startColor = DefaultColor(color);
        rect.endColor = DefaultColor(color);
        rect.startWidth = default_linewidth;
        rect.endWidth = default_linewidth;
        return rect;
    }

    /// <summary>
    /// Indexed [column, row]. Awake creates it with screen_width columns and screen_height rows,
    /// and txt_slots has the same shape and indexes.
    /// </summary>
    public AlienCharacter[,] alien_slots;

    bool convert;

    public SpriteRenderer back_prefab;

    public TMP_InputField[,] txt_slots;
    public TMP_InputField extra_txt;

    public Liar liar;
    public bool example;

    string prefab_path;

    public Canvas world_canva;

    public GameObject text_prefab;

    public Material default_material;

    bool showdict;

    List<Shapes2D.Shape> tmpshape;

    LineRenderer ui_line_h, ui_line_v, ui_line_r;

    public string prev_idle;
    public string marked_word;
    private string prev_category;
    private string prev_category_firstword;

    public List<string> notebook_history;
    public List<int> notebookpos_history;
    List<string> arena_career;
    List<string> arena_act, arena_act2;
    List<int> arena_act_cost;
    public int[] arena_hp;
    public int[] arena_mp;
    public int[] arena_newact;
    public int currentrightpageup;
    public string[] arena_player;
    public string arena_prev_move;
    public Vector2 mousesize;

    /// <summary>
    /// Sets frame pacing, layout size and tables, installs this object as Global.manager, draws the
    /// divider lines, opens the home page, and builds every slot with its text field and
    /// background.
    /// </summary>
    void Awake() {
        Application.targetFrameRate = 60;

        CryptoHelper.Encrypt("hello world");

        QualitySettings.vSyncCount = 1;
        aliens = new List<AlienCharacter>();
        // The slot grid is 24 x 9, and the right half starts at column 12.
        screen_width = 24;
        screen_height = 9;
        center_line = 12;
        time_modifier = 1;
        max_idle_money = double.MaxValue;
        // One word per sequence card value 1 to 7, naming the move that card makes.
        seqcards = new string[] { "left", "side", "rotateleft", "center", "rotateright", "mirror", "right" };
        arena_career = new List<string> { "big size", "angry monster", "arena leader", "rock", "cat", "iceland assassin", "storm" };
        // Indices matter: the fight rules and the enemy's weights use them.
        arena_act = new List<string> { "enlarge", "defend", "parry", "small", "big", "most" };
        arena_act2 = new List<string> { "enlarge", "defend", "parry", "small attack", "big attack", "most attack" };
        // Cost for each act, matched by index to arena_act and arena_act2: parry 2, small 1, big
        // 3, most 5, while enlarge and defend cost nothing.
        arena_act_cost = new List<int> { 0, 0, 2, 1, 3, 5 };
        // Must be created before the DrawLineRenderer calls below, which assign it to each line.
        default_material = new Material(Shader.Find("Sprites/Default"));
        hyperlink.backgroundImage.gameObject.SetActive(false);
        Debug.unityLogger.logEnabled = false;
        Global.Init();
        Global.manager = this;
        // DefaultColor reads the global colours, so it is only used after Global.Init.
        Camera.main.backgroundColor = DefaultColor(1);
        text_linewidth = 0.05f;

        // Horizontal divider across the full 24-unit width at y 5.25, and a vertical divider
        // through x 0 from 6.75 to -6.75. The second vertical line starts hidden.
        ui_line_h = DrawLineRenderer(new Vector2(-screen_width / 2f, 5.25f), new Vector2(screen_width / 2f, 5.25f), 0);
        ui_line_v = DrawLineRenderer(new Vector2(0, 6.75f), new Vector2(0, -6.75f), 0);
        ui_line_r = DrawLineRenderer(new Vector2(0, 6.75f), new Vector2(0, -6.75f), 0);
        ui_line_r.gameObject.SetActive(false);
        currenttext = -1;

        ToPage("home");
        PushLeftMessage("welcome de message", "alieninfo");
        convert = false;
        string newalienversion = Global.textfiles["newalien"];
        // Both arrays are filled by the loop below. DrawACToSlot can only be used after this
        // point.
        alien_slots = new AlienCharacter[screen_width, screen_height];
        txt_slots = new TMP_InputField[screen_width, screen_height];
        example = false;
        if (example) {
            AlienCharacter ac1 = DrawPath(StringToCharacter("play"), -Vector2.right, -1);
            AlienCharacter ac2 = DrawPath(StringToCharacter("small"), Vector2.right * 0, -1);
            AlienCharacter ac3 = DrawPath(StringToCharacter("game"), Vector2.right, -1);
            ac1.GetComponentInChildren<SpriteRenderer>().color = Global.FrontColor();
            ac2.GetComponentInChildren<SpriteRenderer>().color = Global.FrontColor();
            ac3.GetComponentInChildren<SpriteRenderer>().color = Global.FrontColor();
        }

        for (int i = 0; i < screen_width; i++) {
            for (int j = 0; j < screen_height; j++) {
                txt_slots[i, j] = Instantiate(text_prefab).GetComponent<TMP_InputField>();
                txt_slots[i, j].transform.SetParent(world_canva.transform);
                txt_slots[i, j].gameObject.name = i.ToString() + " " + j.ToString();
                txt_slots[i, j].text = "";
                txt_slots[i, j].textComponent.color = DefaultColor(0);
                txt_slots[i, j].characterLimit = 49;
                txt_slots[i, j].richText = false;

                // Column i is placed at x = i + 0.5 - 12, from -11.5 to 11.5. Row j is placed at y
                // = 1.5*j + 1 - 6.75, so row 0 is at -5.75 and row 8 at 6.25.
                alien_slots[i, j] = DrawACSprite(new Vector2(i + 0.5f - 12, j * 1.5f + 1 - 6.75f));
                alien_slots[i, j].txt = txt_slots[i, j];
                alien_slots[i, j].name = "AC " + i.ToString() + " " + j.ToString();
                alien_slots[i, j].background = Instantiate(back_prefab);
                alien_slots[i, j].background.transform.SetParent(alien_slots[i, j].transform);
                // The background is one unit further along z, behind the slot sprite, and uses the
                // faint colour code 4.
                alien_slots[i, j].background.transform.position = alien_slots[i, j].transform.position + new Vector3(0, 0, 1);
                alien_slots[i, j].background.transform.localScale = new Vector2(1, 1);
                alien_slots[i, j].background.color = DefaultColor(4);
                alien_slots[i, j].Highlight(false);
                // The prefab's listeners are cleared before the slot's own are added, so each
                // field calls StartEdit and EndEdit only on the slot at its own index.
                txt_slots[i, j].onSelect.RemoveAllListeners();
                txt_slots[i, j].onSelect.AddListener(alien_slots[i, j].StartEdit);
                txt_slots[i, j].onEndEdit.RemoveAllListeners();
                txt_slots[i, j].onEndEdit.AddListener(alien_slots[i, j].EndEdit);
            }
        }
        // The font is chosen only in the Steam build: the Japanese font for Japanese and the
        // default font otherwise. Without Steam, the fields keep the prefab's font.
        if (Global.steam) {
            Debug.Log(Steamworks.SteamApps.GameLanguage);
            //check Steamworks.SteamApps.GameLanguage
            if (Steamworks.SteamApps.GameLanguage == "japanese") {
                for (int i = 0; i < screen_width; i++) {
                    for (int j = 0; j < screen_height; j++) {
                        txt_slots[i, j].fontAsset = japanfont;
                    }
                }
            } else {
                for (int i = 0; i < screen_width; i++) {
                    for (int j = 0; j < screen_height; j++) {
                        txt_slots[i, j].fontAsset = defaultfont;
                    }
                }
            }
        }

        // Runs after the slot grid exists, because it arranges text over those slots.
        ResetTextPosition();
        test_text.text=Application.persistentDataPath+"/"+Steamworks.SteamClient.SteamId.ToString()+"/";
    }

    public Vector2 grid_center;
    public Vector2 grid_center_supply;
    public Vector2 grid_bottomleft;
    public Vector2 grid_bottomleft_supply;
    public List<string> notebook;
    public int notebook_pos;
    public bool notebook_reposition;
    public bool storm_attack;
    public int char_x;
    public int char_y;
    public float cellsize;

    public List<AlienCharacter> alien_left_menu;
    public List<AlienCharacter> alien_right_menu;
    public List<AlienCharacter> alien_left_text;
    public List<AlienCharacter> alien_right_text_up;
    public List<AlienCharacter> alien_right_text_down;
    public List<AlienCharacter> alien_right_text_grid;
    public List<AlienCharacter> aliens;
    public List<AlienCharacter> alien_right_title, alien_left_title;

    public List<List<string>> dialog;
    public int current_dialogline;

    public Shapes2D.Shape right_up_down_borderline;
    bool text_to_update;
    string text_tag;
    float lastActiveTime;
    public List<string> text_history;
    public int currenttext;
    public List<int> currentleftpage;
    public int right_text_up_line;
    public int leftpagenum;
    public int rightpagenum;
    public int currentrightpage;
    bool isQuiz, r_nospacing;
    int prev_ui_r_line;
    public int hide_unknown_word_indict;
    bool dict_free_page;
    bool right_scrolltolast, left_scrolltolast;
    int total_line;
    string t, selected_character;
    int firstframe;
    public List<int> sevendeck;
    public List<int> sevenp1, sevenp2;
    public int sevendiscard, sevennewcard;
    public string sevengamestate, seveninfo1, seveninfo2;
    public float sevenduration;
    public bool sv_from_deck;
    int seven_take, seven_give, known_card;
    double max_idle_money;

    public string left_message_text;
    public string left_menu_text;
    public string right_message_text_up;
    public string right_message_text_down;
    public string right_title;
    public string right_menu_text;
    public string left_title;

    Vector2Int left_message_pos, left_menu_pos, right_message_pos_u, right_message_pos_d, right_title_pos, right_menu_pos, left_title_pos;

    int screen_width, screen_height;
    int center_line;

    private int time_modifier;
    private string prev_test;
    private int understand_lv;
    private int understand_test;
    int tutorial_max;
    List<List<int>> understand_history, understand_testcase;

    private FullScreenMode ScreenMode;
    private float prev_screenwidth;
    private float prev_screenheight;
    private float prev_camsize;

    bool highFramerate;
}
