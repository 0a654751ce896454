/*
 * Plays the game through a Game harness to check several visible systems. Achievements must appear
 * on screen in the order they are won. Draw's shape calls must give the expected types, points,
 * scales, rotations and placement, and GetCharacter must arrange radical strokes into the expected
 * boxes. Restart must rebuild the scene, and Save and SaveSetting must write files that a later
 * Game reads. The helpers at the end turn screen text into achievement names and check glyph
 * bounds within set tolerances.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Shapes2D;
using Steamworks;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Achievements, Draw's drawing calls and glyph geometry, and Restart, Save and SaveSetting.
    /// </summary>
    [Collection("game")]
    public class SystemTests
    {
        // QUIT, a chapter, JOKE, then the other C/S/G, END and ALL print as they are won.
        [Fact]
        public void AchievementsAsTheyAreWon()
        {
            // Achievements unlocked by earlier tests would not print again, so the record is
            // cleared before this run starts.
            Game.ForgetAchievements();
            var g = new Game();
            // Typing "stop" at the end glyph of the right menu is what unlocks QUIT.
            g.Tap(g.At("rightmenu", "end"), "type", "stop");
            Assert.Contains("achievement QUIT", g.Screen);
            g.Open("plural science de book").Open("history").Open("history de message").Menu("leave");
            Assert.Contains("achievement C7", g.Screen);
            // One joke answer is not enough for JOKE; it appears only after the second field is
            // also answered "king".
            g.Open("history de message").Tap(g.At("righttextdown", "emperor"), "type", "king");
            Assert.DoesNotContain("achievement JOKE", g.Screen);
            g.Tap(g.At("righttextdown", "artist"), "type", "king");
            Assert.Contains("achievement JOKE", g.Screen);
            // history was won above by hand, so the bulk win skips it; names are dashed to match
            // the stored win format.
            var all = Global.chapters.Concat(Global.chapters2).Concat(Global.gamename).Where(c => c != "history");
            g.Win(all.Select(c => c.Replace(" ", "-")).ToArray());
            var got = new List<string>();
            // Each leave can print achievements, so all three outputs are gathered before
            // comparing.
            foreach (string word in new[] { "leave", "leave", "leave" })
                got.AddRange(Achieved(g.Menu(word)));
            // Expected are C, S and G 1 through 7, minus C7, which was already printed, compared
            // without regard to order.
            var expected = new[] { "C", "S", "G" }.SelectMany(k => Enumerable.Range(1, 7).Select(i => k + i)).Where(a => a != "C7");
            Assert.Equal(expected.OrderBy(a => a), got.OrderBy(a => a));
            // Solving the last riddle prints END and then ALL, in that order.
            g.Open("last riddle").Tap(g.At("righttextdown", "homeplanet"), "type", "trappist-1e");
            Assert.Equal(new[] { "END", "ALL" }, Achieved(g));
        }

        // Draw's shape calls set type, points, scale, turn and place; String_To_Sentence in base 7.
        [Fact]
        public void DrawCallsMakeShapes()
        {
            var g = new Game();
            Draw d = g.Draw;
            // A regular polygon puts its first vertex straight up on the unit circle.
            Shape pentagon = d.DrawPolygon(5, 1, Vector3.zero);
            Assert.Equal(ShapeType.Polygon, pentagon.settings.shapeType);
            Assert.Equal(5, pentagon.settings.polyVertices.Length);
            Near(new Vector2(0, 1), pentagon.settings.polyVertices[0]);
            // Vertex 1 is turned 72° (0.4π) clockwise from the top.
            Near(new Vector2(Mathf.Sin(0.4f * Mathf.PI), Mathf.Cos(0.4f * Mathf.PI)), pentagon.settings.polyVertices[1]);
            // Top is at 1 and the bottom edge at −cos 36° ≈ −0.809, so the shape moves down by (1
            // − 0.809)/2 ≈ 0.095, which centres its height on the given point.
            Near(new Vector2(0, -(1 - Mathf.Cos(Mathf.PI / 5)) / 2), pentagon.transform.position);
            Shape star = d.DrawStar(5, 1, Vector3.zero, true);
            Assert.Equal(10, star.settings.polyVertices.Length);
            // A star alternates outer and inner points, so 5 points give 10 vertices, with inner
            // radius 0.382 when the outer is 1.
            Assert.Equal(0.382f, star.settings.polyVertices[1].magnitude, 3);
            // The true flag gives a filled star: fill matches the outline colour and the outline
            // width is 0.
            Assert.Equal(FillType.MatchOutlineColor, star.settings.fillType);
            Assert.Equal(0f, star.settings.outlineSize);
            Shape circle = d.DrawCircle(2, new Vector3(1, 1, 0));
            // Radius 2 scales the ellipse to a 4 × 4 diameter, outlined at the default line width.
            Assert.Equal((ShapeType.Ellipse, new Vector2(4, 4), d.default_linewidth), (circle.settings.shapeType, (Vector2)circle.transform.localScale, circle.settings.outlineSize));
            // A dot is sized to the default line width, so it matches line thickness.
            Assert.Equal(d.default_linewidth, d.DrawDot(Vector3.zero).transform.localScale.x, 4);
            Shape rect = d.DrawRect(2, 3, new Vector3(-1, 0, 0), 1);
            Assert.Equal((ShapeType.Rectangle, new Vector2(2, 3), d.DefaultColor(1)), (rect.settings.shapeType, (Vector2)rect.transform.localScale, rect.settings.outlineColor));
            Shape line = d.DrawLine(new Vector3(0, 0, 0), new Vector3(2, 2, 0));
            Near(new Vector2(1, 1), line.transform.position);
            // The line is centred at the midpoint (1, 1), its length is √8 ≈ 2.828 and it is
            // turned 45°.
            Assert.Equal(Mathf.Sqrt(8), line.transform.localScale.x, 4);
            Assert.Equal(45f, line.transform.rotation.eulerAngles.z, 3);
            var strokes = new List<List<Vector2>> { new List<Vector2> { new Vector2(-2, 0), new Vector2(0, 2), new Vector2(2, 0) } };
            AlienCharacter path = d.DrawPath(strokes, new Vector3(3, 0, 0));
            Assert.Equal(2, path.shape.settings.pathSegments.Length);
            // Three points make two segments; the stroke end (2, 0) shows up at (0.4, 0), a factor
            // of 0.2, in the child shape's local space.
            Near(new Vector2(0.4f, 0), path.shape.settings.pathSegments[1].p2);
            // The Shape hangs under the AlienCharacter, so moving the glyph moves its strokes.
            Assert.Same(path.transform, path.shape.transform.parent);
            // With no strokes, the glyph is returned without a shape.
            Assert.Null(d.DrawPath(new List<List<Vector2>>(), Vector3.zero).shape);
            AlienCharacter sprite = d.DrawACSprite(new Vector3(2, 1, 0));
            Assert.Equal((new Vector3(2, 1, 0), d.DefaultColor(0)), (sprite.transform.position, sprite.sp.color));
            sprite.txt = d.txt_slots[0, 0]; // as Awake gives each slot glyph its field
            var text = new List<AlienCharacter> { sprite, path };
            d.aliens.AddRange(text);
            d.DestroyText(text);
            // Destroyed objects only compare equal to null after Unity's deferred destroy, hence
            // the short wait.
            g.Do("wait 0.02");
            Assert.Empty(text);
            // Unity's overloaded == reports destroyed objects as null, so both glyphs must be
            // gone.
            Assert.True(sprite == null && path == null);
            // 100 gives "2e2 2", −8 gives "1e1 1 negative" with the sign word after the number,
            // each newline gives a word, and the trailing newline adds nothing after "x".
            Assert.Equal(new[] { "2e2", "2", "1e1", "1", "negative", "newline", "x" }, d.String_To_Sentence("100 -8\nx\n"));
        }

        // GetCharacter's doubled, tripled, quad, turned, flipped, shrunk, joined and exponent glyphs.
        [Fact]
        public void GlyphGeometryFromRadicals()
        {
            new Game();
            List<List<Vector2>> big = Global.StringToCharacter("big"), yes = Global.StringToCharacter("yes");
            int n = big.Count;
            // Double places two copies side by side, each within a 0.45 × 0.5 box centred at x =
            // ±0.27.
            var twice = Glyph(PosRelation.Double, "big");
            Assert.Equal(2 * n, twice.Count);
            Fits(twice.Take(n), new Vector2(-0.27f, 0), 0.45f, 0.5f);
            Fits(twice.Skip(n), new Vector2(0.27f, 0), 0.45f, 0.5f);
            var thrice = Glyph(PosRelation.Triple, "big");
            // Triple's third copy sits lower right, in a 0.45 square.
            Fits(thrice.Skip(2 * n), new Vector2(0.27f, -0.27f), 0.45f, 0.45f);
            var four = Glyph(PosRelation.Quad, "big");
            Assert.Equal(4 * n, four.Count);
            Fits(four.Take(n), new Vector2(0.27f, 0.27f), 0.45f, 0.45f);
            Fits(Glyph(PosRelation.Shrink, "big"), Vector2.zero, 0.45f, 0.5f);
            // Rotate negates every point (a half turn), while the flips negate only x or only y.
            Near(-big[0][0], Glyph(PosRelation.Rotate, "big")[0][0]);
            Near(new Vector2(-big[0][0].x, big[0][0].y), Glyph(PosRelation.LRFlip, "big")[0][0]);
            Near(new Vector2(big[0][0].x, -big[0][0].y), Glyph(PosRelation.UDFlip, "big")[0][0]);
            var side = Glyph(PosRelation.LeftRight, "big", "yes");
            // LeftRight keeps the first radical entirely left of the second, and UpDown below
            // keeps the first above.
            Assert.True(side.Take(n).SelectMany(s => s).Max(p => p.x) < side.Skip(n).SelectMany(s => s).Min(p => p.x));
            var stack = Glyph(PosRelation.UpDown, "big", "yes");
            Assert.True(stack.Take(n).SelectMany(s => s).Min(p => p.y) > stack.Skip(n).SelectMany(s => s).Max(p => p.y));
            var inside = Glyph(PosRelation.Out_In, "big", "yes");
            // Out_In fills the whole unit box with the outer radical and centres the inner one at
            // half size.
            Fits(inside.Take(n), Vector2.zero, 1, 1);
            Fits(inside.Skip(n), Vector2.zero, 0.5f, 0.5f);
            var corner = Glyph(PosRelation.Out_UpRight, "big", "yes");
            Fits(corner.Skip(n), new Vector2(0.25f, 0.25f), 0.5f, 0.5f);
            var three = Global.StringToCharacter("3");
            var power = Global.alien_text["3e2"].GetCharacter();
            // The exponent glyph is the digit's strokes shifted down by 0.5, plus two more
            // strokes.
            Assert.Equal(three.Count + 2, power.Count);
            Near(three[0][0] + 0.5f * Vector2.down, power[0][0]);
            Near(new Vector2(-3, 3.5f), power[three.Count + 1][0]);
            var cross = new List<List<Vector2>> { new List<Vector2> { new Vector2(-1, 0), new Vector2(1, 0) } };
            Assert.True(Global.OverLap(big, big));
            // Parallel segments at y = 0 and y = 1 do not meet, while the vertical one crosses the
            // horizontal at the origin.
            Assert.False(Global.OverLap(cross, new List<List<Vector2>> { new List<Vector2> { new Vector2(-1, 1), new Vector2(1, 1) } }));
            Assert.True(Global.OverLap(cross, new List<List<Vector2>> { new List<Vector2> { new Vector2(0, -1), new Vector2(0, 1) } }));
        }

        // Restart rebuilds the scene on home; Save and SaveSetting write files the next start reads.
        [Fact]
        public void RestartSaveAndSaveSetting()
        {
            var g = new Game();
            Draw first = g.Draw;
            g.Open("small game");
            // Restart destroys this Draw; the wait lets Unity finish so the old reference reads as
            // null.
            first.Restart();
            g.Do("wait 0.05");
            Assert.True(first == null);
            Assert.Equal("home", g.Draw.current_page);
            Assert.Equal("home", g.Words("righttitle"));
            string dir = Path.Combine(g.SavePath, SteamClient.SteamId.ToString());
            // Deleting the setting file proves SaveSetting writes it anew, instead of an older
            // copy passing the check.
            File.Delete(Path.Combine(dir, "setting.sav"));
            Global.savedata.dict["sky"] = "ciel";
            Global.globalData.color = "green";
            g.Draw.Save();
            g.Draw.SaveSetting();
            Assert.True(File.Exists(Path.Combine(dir, "alienmessage1.sav")) && File.Exists(Path.Combine(dir, "setting.sav")));
            // The in-memory values are changed after saving, so the reload below can only return
            // "ciel" and "green" from the files.
            Global.savedata.dict["sky"] = "?";
            Global.globalData.color = "white";
            new Game(g.SavePath);
            Assert.Equal(("ciel", "green"), (Global.savedata.dict["sky"], Global.globalData.color));
        }

        // The achievements unlocked by the last command.
        static string[] Achieved(Game g) => g.Screen.Split('\n').Where(l => l.StartsWith("achievement ")).Select(l => l.Substring(12)).ToArray();

        // The glyph that a row of the given struct and radicals would have.
        static List<List<Vector2>> Glyph(PosRelation r, string c0, string c1 = "")
        {
            // The row is built but never added to alien_text, so only its struct and components
            // shape the result.
            var info = new AlienInfo { word = "test glyph", characterstruct = r, component = new List<string> { c0, c1 }, struct_modifier = "" };
            return info.GetCharacter();
        }

        // The strokes sit in a w x h box centred on c and touch two of its sides.
        static void Fits(IEnumerable<List<Vector2>> strokes, Vector2 c, float w, float h)
        {
            var p = strokes.SelectMany(s => s).ToList();
            float x0 = p.Min(q => q.x), x1 = p.Max(q => q.x), y0 = p.Min(q => q.y), y1 = p.Max(q => q.y);
            // The centre of the bounding box must match c to 3 decimal places.
            Assert.Equal(c.x, (x0 + x1) / 2, 3);
            Assert.Equal(c.y, (y0 + y1) / 2, 3);
            // Both sides may be at most the box size, give or take 1e-4.
            Assert.True(x1 - x0 <= w + 1e-4f && y1 - y0 <= h + 1e-4f, $"{x1 - x0} x {y1 - y0}");
            // At least one side must fill the box, so the strokes are scaled to fit and not just
            // made smaller.
            Assert.True(x1 - x0 >= w - 1e-4f || y1 - y0 >= h - 1e-4f, $"{x1 - x0} x {y1 - y0}");
        }

        static void Near(Vector2 expected, Vector2 actual)
        {
            // Points count as equal when they are within 0.001 of each other, and the message
            // shows both values on failure.
            Assert.True((expected - actual).magnitude < 1e-3f, expected + " != " + actual);
        }
    }
}
