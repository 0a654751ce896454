using System;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Global is static and its Init builds the dictionary once a process, so every test runs in
    /// this one collection, one at a time.
    /// </summary>
    [CollectionDefinition("game", DisableParallelization = true)]
    public class GameCollection { }

    /// <summary>
    /// The game scene as the host runs it, with a save folder of its own.
    /// </summary>
    public class Game
    {
        public readonly Host Host = new Host();
        public readonly string SavePath;

        public Game(string savePath = null)
        {
            SavePath = savePath ?? Path.Combine(Path.GetTempPath(), "program-tests", Guid.NewGuid().ToString("N"));
            Application.persistentDataPath = SavePath;
            // Init loads the save only on its first run; later scenes load this test's own.
            if (Global.global_init)
                Global.LoadGame(true);
            Host.Start();
        }

        public Draw Draw => UnityEngine.Object.FindAnyObjectByType<Draw>();

        public string Screen => Host.Screen();

        /// <summary>
        /// Runs a command, failing the test when the host doesn't know it or the scene threw.
        /// </summary>
        public Game Do(string command)
        {
            Assert.True(Host.Execute(command), command);
            Assert.Null(Engine.LastException);
            return this;
        }

        /// <summary>
        /// The column and row of the n-th active glyph showing word, scanning rows top first and
        /// columns from the given one; null when there is none.
        /// </summary>
        public (int c, int r)? Find(string word, int n = 0, int fromColumn = 0)
        {
            AlienCharacter[,] slots = Draw.alien_slots;
            for (int r = 8; r >= 0; r--)
                for (int c = fromColumn; c < 24; c++)
                    if (slots[c, r].gameObject.activeInHierarchy && slots[c, r].alien_txt == word && n-- == 0)
                        return (c, r);
            return null;
        }

        /// <summary>
        /// Clicks the first glyph showing word (right half only when right is set).
        /// </summary>
        public Game Click(string word, bool right = true, string command = "click")
        {
            var at = Find(word, 0, right ? 12 : 0);
            Assert.True(at != null, word + " is not on screen:\n" + Screen);
            return Do(command + " " + at.Value.c + " " + at.Value.r);
        }

        /// <summary>
        /// The first shown glyph, top row first, that satisfies p; null when there is none.
        /// </summary>
        public AlienCharacter FirstShown(Func<AlienCharacter, bool> p)
        {
            for (int r = 8; r >= 0; r--)
                for (int c = 0; c < 24; c++)
                {
                    AlienCharacter a = Draw.alien_slots[c, r];
                    if (a.gameObject.activeInHierarchy && p(a))
                        return a;
                }
            return null;
        }

        /// <summary>
        /// The first shown glyph, top row first, that satisfies p; fails when there is none.
        /// </summary>
        public AlienCharacter Glyph(Func<AlienCharacter, bool> p)
        {
            AlienCharacter a = FirstShown(p);
            Assert.True(a != null, "no such glyph on screen:\n" + Screen);
            return a;
        }

        /// <summary>
        /// The first shown glyph of word in the given sector ("lefttext", "righttextup" ...).
        /// </summary>
        public AlienCharacter At(string sector, string word) => Glyph(a => a.sector == sector && a.alien_txt == word);

        /// <summary>
        /// Runs a host command ("click", "rclick", "hover", "type" with text) on a shown glyph.
        /// </summary>
        public Game Tap(AlienCharacter a, string command = "click", string text = null)
        {
            int c = (int)Math.Round(a.transform.position.x + 11.5f);
            int r = (int)Math.Round((a.transform.position.y + 5.75f) / 1.5f);
            return Do(command + " " + c + " " + r + (text == null ? "" : " " + text));
        }

        /// <summary>
        /// Clicks the first glyph of the right text whose whole line is line (the menu line of a page).
        /// </summary>
        public Game Open(string line) => Tap(Glyph(a => a.sector == "righttextdown" && a.line_str == line));

        /// <summary>
        /// Clicks word in the right (or left) menu.
        /// </summary>
        public Game Menu(string word, bool right = true) => Tap(Glyph(a => a.sector == (right ? "rightmenu" : "leftmenu") && a.alien_txt == word));

        /// <summary>
        /// The words shown in one of Draw's sectors ("righttitle", "lefttext" ...), in screen order;
        /// an empty riddle slot reads "?".
        /// </summary>
        public string Words(string sector)
        {
            var words = new System.Collections.Generic.List<string>();
            for (int r = 8; r >= 0; r--)
                for (int c = 0; c < 24; c++)
                    if (Draw.alien_slots[c, r].gameObject.activeInHierarchy && Draw.alien_slots[c, r].sector == sector)
                        words.Add(Draw.alien_slots[c, r].alien_txt == "" ? "?" : Draw.alien_slots[c, r].alien_txt);
            return string.Join(" ", words);
        }

        /// <summary>
        /// Records wins in the save, as earlier play would have (ids as the game keeps them, "a-b-1").
        /// </summary>
        public Game Win(params string[] ids)
        {
            foreach (string id in ids)
                if (!Global.savedata.win.Contains(id))
                    Global.savedata.win.Add(id);
            Global.InitWordSource(false);
            return this;
        }

        /// <summary>
        /// Forgets the achievements the Steam stand-in unlocked earlier in this process, so the next
        /// unlock prints again.
        /// </summary>
        public static void ForgetAchievements()
        {
            var set = (System.Collections.IEnumerable)typeof(Steamworks.Data.Achievement)
                .GetField("unlocked", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
            set.GetType().GetMethod("Clear").Invoke(set, null);
        }

        /// <summary>
        /// The words of row r (8 top, 0 bottom) in the left or right half, as one string.
        /// </summary>
        public string Row(int r, bool right = true)
        {
            AlienCharacter[,] slots = Draw.alien_slots;
            return string.Join(" ", Enumerable.Range(right ? 12 : 0, 12)
                .Where(c => slots[c, r].gameObject.activeInHierarchy)
                .Select(c => slots[c, r].alien_txt));
        }
    }
}
