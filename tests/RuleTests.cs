/*
 * Pins down the game's text and save rules by driving the static Global state through a fresh
 * Game, then checking what comes out. The rules covered are number words, radical depths, win
 * gates, settings and slot loading, save migration and notebook undo. Every test shares that
 * static state, and the "game" collection keeps xUnit from running them in parallel. The load
 * tests write settings and slot files into a new temporary root, so each case starts from disk it
 * controls. RadicalDepths removes the rows it adds, so the dictionary the other tests see is left
 * as it was.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Steamworks;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The rules the pages rest on: number words, radicals, win gates, loading saves and notebook
    /// undo.
    /// </summary>
    [Collection("game")]
    public class RuleTests
    {
        /// <summary>
        /// Joins the token list with single spaces so a whole parse compares as one string; modify
        /// is passed straight to StringToListString, and false is used for text that should be
        /// split without number rewriting.
        /// </summary>
        static string Tokens(string s, bool modify = true) => string.Join(" ", Global.StringToListString(s, modify));

        // The number rules need only Global.Init to have run once in this process.
        static void Init()
        {
            // Building a Game runs Global.Init, so the number tests skip the cost when an earlier
            // test in the process already set global_init.
            if (!Global.global_init)
                new Game();
        }

        // StringToListString's number forms: base-7 words, value marker before the last word, units.
        [Theory]
        [InlineData("100", "2e2 (100)number 2")]
        [InlineData("12N", "1e1 (12)number 5")]
        [InlineData("3e2", "(147)number 3e2")]
        [InlineData("3e-2", "(3/49)number 3e-2")]
        [InlineData("-5e1", "negative (-35)number 5e1")]
        [InlineData("2A3", "2e3")]
        [InlineData("5D2", "1 3e-1 exp7 (500)number 3")]
        [InlineData("1div2", "0 loop (1/2)number 3")]
        [InlineData("2.5", "2e0 3e-1 (2.5)number 3e-2")]
        [InlineData("10.5", "1e1 3e0 3e-1 (10.5)number 3e-2")]
        [InlineData("3div3", "(3/3)number 1")]
        [InlineData("2es2", "(98)number 2e2")]
        [InlineData("2ee2", "(98)number 2e2")]
        [InlineData("1/2", "3 3e-1 exp7 negative (0.50)number 1")]
        [InlineData("1Hjpkgcel", "2e-1 (0.33)number 2e-2 joul kg-1 (1^Jkg⁻¹°C⁻¹)heat cel-1")]
        [InlineData("1Hm", "4e-1 (0.63)number 3e-2 (1^m)unit meter")]
        [InlineData("1e5", "1 exp7 (1.7E+004)number 5")]
        [InlineData("WIN a;b", "(win) a newline b")]
        public void NumbersBecomeBase7Words(string text, string words)
        {
            // In the cases above, "100" is 2·49 + 2, giving "2e2 2"; "12N" is 7 + 5, giving "1e1
            // 5"; "3e2" is 3·49 = 147; and "1e5" is 7^5 = 16807, shown as 1.7E+004.
            Init();
            Assert.Equal(words, Tokens(text));
        }

        // Without markers only the words remain; marked-up text is only split; every word that
        // can be guessed (W4 counts all but tokens) comes back as itself, so it can be shown.
        [Fact]
        public void PageTextWithoutMarkers()
        {
            Init();
            // With modify false, no "(…)number" marker is inserted: 100 becomes "2e2 2" and 8
            // becomes "1e1 1" (7 + 1).
            Assert.Equal("2e2 2 plus 1e1 1", Tokens("100 plus 8", false));
            // Text that already carries a marker is only split and is not parsed a second time.
            Assert.Equal("(100)number 2e2", Tokens("(100)number 2e2"));
            // Every guessable word, meaning any row whose category has no "token", must survive a
            // plain split unchanged.
            foreach (var word in Global.alien_text.Keys.Where(w => !Global.alien_text[w].category.Contains("token")))
                Assert.Equal(word, Tokens(word, false));
        }

        // ReverseParse gives runs of number words back as decimals; ParseInt sums a line's numbers.
        [Fact]
        public void NumberWordsReadBack()
        {
            Init();
            // Plain words pass through, while the run "1e1 4" folds back into 7 + 4 = 11.
            Assert.Equal(new[] { "arithmetic", "riddle", "11" }, Global.ReverseParse("arithmetic riddle 1e1 4"));
            Assert.Equal(new[] { "101", "plus", "7" }, Global.ReverseParse("2e2 3 plus 1e1"));
            // Round trip over both sides of each power of seven: 6/7, 48/49, 342/343 and 2400
            // (7·343 − 1).
            foreach (int n in new[] { 6, 7, 48, 49, 342, 2400 })
                Assert.Equal(n.ToString(), Global.ReverseParseToString(Global.ParseString(n + "N", false)));
            // "2e2 3" reads as 98 + 3 = 101, and the non-number word "stage" adds nothing.
            Assert.Equal(101, Global.ParseInt("stage 2e2 3"));
            Assert.Equal(5, Global.ParseInt("stage 5"));
        }

        // SearchRadical depths: own radical, redirect, levels with shallower path, repeats, categories, hand, digits.
        [Fact]
        public void RadicalDepths()
        {
            // A fresh Game reloads alien_text, so any stale rows from earlier tests are gone
            // before the fake ones are added.
            new Game();
            var rows = new Dictionary<string, AlienInfo>();
            void Row(string word, PosRelation r, string c0 = "", string c1 = "", string redirect = "")
            {
                // category_depth starts empty because SearchRadical fills it in place, and the
                // word is also written to the global table, which is where SearchRadical looks it
                // up.
                rows[word] = new AlienInfo { word = word, characterstruct = r, component = new List<string> { c0, c1 }, redirect = redirect, category_depth = new Dictionary<string, int>() };
                Global.alien_text[word] = rows[word];
            }
            Dictionary<string, int> Depths(string word)
            {
                Global.SearchRadical(word);
                return Global.alien_text[word].category_depth;
            }
            try
            {
                Row("zr1", PosRelation.Single);
                Row("zr2", PosRelation.Single);
                // A redirect makes the word count as its target, so zr3 reports "big" at depth 0
                // instead of itself.
                Row("zr3", PosRelation.Single, redirect: "big");
                Row("zlr", PosRelation.LeftRight, "zr1", "zr2");
                // zud reaches zr1 both directly and through zlr; the asserted depth 1 shows the
                // shallower path wins, while zr2 is only reachable through zlr and sits at 2.
                Row("zud", PosRelation.UpDown, "zlr", "zr1");
                // Double takes a single component, and its result below puts both of zlr's
                // radicals at depth 1.
                Row("zdouble", PosRelation.Double, "zlr");
                Row("zcat", PosRelation.LeftRight, "eq", "zr1");
                // Here the component "hand" is reported under "move" in the depths.
                Row("zhand", PosRelation.UpDown, "hand", "zr2");
                // For an Exponent row named "4e3", the reported radical is the digit "4" at depth
                // 0.
                Row("4e3", PosRelation.Exponent);
                Assert.Equal(new Dictionary<string, int> { ["zr1"] = 0 }, Depths("zr1"));
                Assert.Equal(new Dictionary<string, int> { ["big"] = 0 }, Depths("zr3"));
                Assert.Equal(new Dictionary<string, int> { ["zr1"] = 1, ["zr2"] = 2 }, Depths("zud"));
                Assert.Equal(new Dictionary<string, int> { ["zr1"] = 1, ["zr2"] = 1 }, Depths("zdouble"));
                Assert.Equal(new Dictionary<string, int> { ["eq"] = 1, ["zr1"] = 1 }, Depths("zcat"));
                Assert.Equal(new Dictionary<string, int> { ["move"] = 1, ["zr2"] = 1 }, Depths("zhand"));
                Assert.Equal(new Dictionary<string, int> { ["4"] = 0 }, Depths("4e3"));
            }
            finally
            {
                // Removing the fake rows keeps later tests in the same process from seeing these
                // made-up words.
                foreach (string word in rows.Keys)
                    Global.alien_text.Remove(word);
            }
        }

        // GetWin's gates: setting, bookmark, "x riddle-N" counts, and plain ids with dashes.
        [Fact]
        public void WinGates()
        {
            new Game();
            // Wins are stored with dashes and base-7 words, so "1e1-4" is riddle eleven.
            Global.savedata.win.AddRange(new[] { "arithmetic-riddle-1", "arithmetic-riddle-1e1-4" });
            Assert.False(Global.GetWin("setting"));
            // Slot 2 opens the setting gate even without enough wins, and slot 1 is restored right
            // after so the win-based checks that follow are not affected.
            Global.globalData.slot = 2;
            Assert.True(Global.GetWin("setting"));
            Global.globalData.slot = 1;
            Global.savedata.win.Add("arithmetic-riddle-5");
            Assert.True(Global.GetWin("setting"));
            // "arithmetic riddle-N" passes once at least N arithmetic wins exist; three are stored
            // at this point (1, 1e1-4 and 5), so 3 passes and 4 fails.
            Assert.True(Global.GetWin("arithmetic riddle-3"));
            Assert.False(Global.GetWin("arithmetic riddle-4"));
            // A prefixed chapter name counts its own wins, and none are stored for it.
            Assert.False(Global.GetWin("bonus arithmetic riddle-1"));
            Global.savedata.win.AddRange(Enumerable.Range(1, 7).Select(i => "geometry-riddle-" + i));
            // Seven geometry wins still leave the bookmark gate closed; only the "square de
            // message" bookmark entry opens it.
            Assert.False(Global.GetWin("bookmark"));
            Global.savedata.bookmark["square de message"] = new List<string> { "home", "square de message", "0" };
            Assert.True(Global.GetWin("bookmark"));
            // A plain id matches its dashed form exactly, so the shorter "arithmetic riddle 1e1"
            // is a different win and fails.
            Assert.True(Global.GetWin("arithmetic riddle 1e1 4"));
            Assert.False(Global.GetWin("arithmetic riddle 1e1"));
        }

        /// <summary>
        /// Current save files live in a subfolder named by the Steam ID under the save root; files
        /// written directly in the root stand in the old location.
        /// </summary>
        static string Dir(string root) => Path.Combine(root, SteamClient.SteamId.ToString());

        static void Write(string path, object value, bool encrypt = true)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            string json = JsonConvert.SerializeObject(value);
            // Saves are encrypted unless a case needs a plain JSON file to test the unencrypted
            // read path.
            File.WriteAllText(path, encrypt ? CryptoHelper.Encrypt(json) : json);
        }

        /// <summary>
        /// Version "0.99" is the current one, so by default no migration or backup is triggered;
        /// the "sky" guess marks which file was read.
        /// </summary>
        static Global.SaveData Save(string guess, string version = "0.99") =>
            new Global.SaveData { version = version, dict = new Dictionary<string, string> { ["sky"] = guess } };

        /// <summary>
        /// A fresh GUID folder per call means no case can read another case's leftovers.
        /// </summary>
        static string NewRoot() => Path.Combine(Path.GetTempPath(), "program-tests", System.Guid.NewGuid().ToString("N"));

        // Settings: defaults written when missing, the old location read, blank or out-of-range values mended.
        [Fact]
        public void SettingsLoadAndFallBack()
        {
            var g = new Game();
            // Without a root, a new Game holds these defaults: full screen, white, slot 1, size 2,
            // convert on.
            Assert.Equal(("full", "white", 1, 2, true), (Global.globalData.screen, Global.globalData.color, Global.globalData.slot, Global.globalData.screensize, Global.globalData.convert));
            string root = NewRoot();
            // A root-level setting file is the old location; it holds a blank screen and a
            // screensize of 9, which the load must mend.
            Write(Path.Combine(root, "setting.sav"), new Global.GlobalData { slot = 3, screensize = 9, screen = "", color = "red" });
            // Slot 3 in the settings selects alienmessage3.sav, read back below through its "ciel"
            // guess.
            Write(Path.Combine(Dir(root), "alienmessage3.sav"), Save("ciel"));
            new Game(root);
            // Blank screen falls back to "full" and screensize 9 drops to 1, while the readable
            // color "red" and slot 3 are kept.
            Assert.Equal(("full", "red", 3, 1, 3), (Global.globalData.screen, Global.globalData.color, Global.globalData.slot, Global.globalData.screensize, Global.globalData.wordsize));
            Assert.Equal("ciel", Global.savedata.dict["sky"]);
            // A setting file in the Steam folder is preferred over the root one that is still on
            // disk; its slot 9 is out of range.
            Write(Path.Combine(Dir(root), "setting.sav"), new Global.GlobalData { slot = 9, screen = "halfscreen" });
            new Game(root);
            // Slot 9 is reset to 1, and a color left null in the file comes back as "black", not
            // the "white" default.
            Assert.Equal(("halfscreen", "black", 1), (Global.globalData.screen, Global.globalData.color, Global.globalData.slot));
        }

        // Slot file fallbacks: persistentDataPath, old names (encrypted or plain), slot 0 (-1: no setting file).
        [Theory]
        [InlineData("alienmessage1.sav", true, true, 1)]
        [InlineData("alienmessage1.sav", false, true, 1)]
        [InlineData("alienmessage.sav", true, true, 1)]
        [InlineData("alienmessage.sav", true, false, 1)]
        [InlineData("alienmessage0.sav", true, true, -1)]
        [InlineData("alienmessage0.sav", true, true, 0)]
        public void SlotFileFallbacks(string file, bool inSteamFolder, bool encrypted, int slot)
        {
            string root = NewRoot();
            // A slot of -1 means no setting file is written at all.
            if (slot >= 0)
                Write(Path.Combine(Dir(root), "setting.sav"), new Global.GlobalData { slot = slot, screen = "full", color = "white" });
            Write(Path.Combine(inSteamFolder ? Dir(root) : root, file), Save("ciel"), encrypted);
            new Game(root);
            // Every case ends on slot 1 with the file's data loaded, whatever name, folder or
            // encryption it had.
            Assert.Equal((1, "ciel"), (Global.globalData.slot, Global.savedata.dict["sky"]));
            // Only a setting that says slot 0 causes the loaded alienmessage0.sav to be written
            // again as alienmessage1.sav; old names and the no-setting case leave no new slot-1
            // file.
            Assert.Equal(slot == 0, File.Exists(Path.Combine(Dir(root), "alienmessage1.sav")) && file != "alienmessage1.sav");
        }

        // A slot file that can't be read is copied aside before the next save writes over it.
        [Fact]
        public void UnreadableSlotFileIsKept()
        {
            string root = NewRoot(), slot = Path.Combine(Dir(root), "alienmessage1.sav");
            Directory.CreateDirectory(Dir(root));
            // Plain text that is neither JSON nor decryptable stands in for a broken slot file.
            File.WriteAllText(slot, "not a save");
            new Game(root);
            // The save right after the load would overwrite the slot, so the ".backup" copy must
            // already hold the unreadable bytes.
            Global.SaveGame();
            Assert.Equal("not a save", File.ReadAllText(slot + ".backup"));
        }

        // Older saves migrate (bookmarks before 0.97, translation before 0.94) and leave a backup.
        [Theory]
        [InlineData(null, true, true)]
        [InlineData("0.96", true, false)]
        [InlineData("0.98", false, false)]
        [InlineData("0.99", false, false)]
        public void OldVersionMigratesWithBackup(string version, bool bookmarksDropped, bool convert)
        {
            string root = NewRoot();
            string slot = Path.Combine(Dir(root), "alienmessage1.sav");
            // convert false with hidetranslation true lets the test see whether the translation
            // migration flips both of them.
            Write(Path.Combine(Dir(root), "setting.sav"), new Global.GlobalData { slot = 1, screen = "full", color = "white", convert = false, hidetranslation = true });
            Global.SaveData old = Save("ciel", version);
            // A bookmark is stored so the test can see whether migration clears the bookmarks.
            old.bookmark["square de message"] = new List<string> { "home", "square de message", "0" };
            Write(slot, old);
            // The raw file text is kept so the backup can be compared byte for byte.
            string text = File.ReadAllText(slot);
            new Game(root);
            // Every version, including null, ends up stamped as "0.99" after loading.
            Assert.Equal("0.99", Global.savedata.version);
            Assert.Equal(bookmarksDropped, Global.savedata.bookmark.Count == 0);
            Assert.Equal(convert, Global.globalData.convert);
            Assert.Equal(convert, !Global.globalData.hidetranslation);
            // The backup name carries the new version, so it is only made when a save was actually
            // upgraded.
            string backup = slot + "0.99.backup";
            Assert.Equal(version != "0.99", File.Exists(backup));
            if (File.Exists(backup))
                Assert.Equal(text, File.ReadAllText(backup));
        }

        // Notebook undo: each anti restores note and caret before the last edit, then does nothing.
        [Fact]
        public void NotebookUndoStepsBack()
        {
            var g = new Game();
            // Opens a new notebook page named "new message 1"; notebook2 is keyed by that page
            // name.
            g.Open("page for write").Menu("new").Open("new message 1");
            // This first tap happens before recording starts, so its result is the earliest state
            // undo can return to.
            g.Tap(g.Glyph(a => a.sector == "righttextup" && a.alien_txt == "big"));
            var states = new List<(string, int)>();
            void Edit(AlienCharacter a)
            {
                // The note and caret are recorded before each tap, which is the state one undo
                // should bring back.
                states.Add((Global.savedata.notebook2["new message 1"], g.Draw.notebook_pos));
                g.Tap(a);
            }
            Edit(g.Glyph(a => a.sector == "righttextdown" && a.alien_txt == "small"));
            Edit(g.Glyph(a => a.sector == "lefttext" && a.alien_txt == "message"));
            Edit(g.Glyph(a => a.sector == "rightmenu" && a.alien_txt == "empty"));
            Edit(g.Glyph(a => a.sector == "rightmenu" && a.alien_txt == "erase"));
            Edit(g.Glyph(a => a.sector == "rightmenu" && a.alien_txt == "wordline"));
            Edit(g.Glyph(a => a.sector == "rightmenu" && a.alien_txt == "destroy"));
            states.RemoveAt(1); // the caret click is not an edit
            // Undo runs newest-first, so the expected states are walked in reverse.
            states.Reverse();
            foreach (var state in states)
            {
                g.Menu("anti");
                Assert.Equal(state, (Global.savedata.notebook2["new message 1"], g.Draw.notebook_pos));
            }
            // After the last real undo, the page text shown in lefttext is back to its name.
            Assert.Equal("new message 1", g.Words("lefttext"));
            // Two extra undos with nothing left change neither the note nor the caret, which stays
            // at 3.
            g.Menu("anti").Menu("anti");
            Assert.Equal(("new message 1", 3), (Global.savedata.notebook2["new message 1"], g.Draw.notebook_pos));
        }
    }
}
