/*
 * Drives a Game through menu taps, word clicks, typed guesses and raw input commands, then checks
 * the words shown in each sector, the static Global data, the files in the save folder and the
 * host's text log in g.Screen. Each test starts from a new Game. Some build a second Game on the
 * same SavePath to prove that state written by the first one is read back. The asserts read Global
 * right after each action, so they rely on every action taking effect within the call. The xUnit
 * collection "game" keeps these tests from running in parallel, which matters because Global,
 * Engine.QuitRequested and SteamClient are static.
 */
using System.IO;
using System.Linq;
using Steamworks;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The pages of the game scene, driven through the host's input.
    /// </summary>
    [Collection("game")]
    public class PageTests
    {
        /// <summary>
        /// Save files live in one folder per Steam id under the game's save path; setting.sav and
        /// alienmessage1.sav are looked for there.
        /// </summary>
        static string SaveDir(Game g) => Path.Combine(g.SavePath, SteamClient.SteamId.ToString());

        /// <summary>
        /// Inactive entries of alien_slots are skipped by every helper and assert below, so only
        /// glyphs on screen count. Lines also relies on this, and uses Distinct because every glyph
        /// of a line carries the whole line_str.
        /// </summary>
        static bool Shown(AlienCharacter a) => a.gameObject.activeInHierarchy;

        // The lines of the right text, sorted.
        static string[] Lines(Game g) => g.Draw.alien_slots.Cast<AlienCharacter>().Where(a => Shown(a) && a.sector == "righttextdown")
            .Select(a => a.line_str).Distinct().OrderBy(l => l).ToArray();

        // Start shows home and the welcome message in dictionary words and writes default settings.
        [Fact]
        public void StartShowsHomeAndWelcome()
        {
            var g = new Game();
            Assert.Equal("home", g.Words("righttitle"));
            Assert.Equal("language de book", g.Glyph(a => a.sector == "righttextdown").line_str);
            Assert.Equal("welcome de message", g.Words("lefttitle"));
            Assert.StartsWith("welcome you read alien de message we live on homeplanet", g.Words("lefttext"));
            // Every glyph on screen must map to a row of alien_text, so no raw token is shown
            // without a dictionary entry.
            Assert.All(g.Draw.alien_slots.Cast<AlienCharacter>().Where(Shown), a => Assert.True(Global.alien_text.ContainsKey(a.alien_txt), a.alien_txt));
            // setting.sav is written at start, before any setting is touched, and slot 1 is the
            // default data slot.
            Assert.True(File.Exists(Path.Combine(SaveDir(g), "setting.sav")));
            Assert.Equal(1, Global.globalData.slot);
        }

        // Lines open pages, leave/prevword/nextword/early/late move, end and end game quit and save.
        [Fact]
        public void NavigationOpensPagesAndGoesBack()
        {
            var g = new Game();
            g.Open("small game");
            Assert.Equal("small game", g.Words("righttitle"));
            g.Menu("leave");
            Assert.Equal("home", g.Draw.current_page);
            g.Open("plural science de book").Open("arithmetic").Menu("home");
            // After a jump home, the page stack holds only home, whatever depth the pages were
            // opened at.
            Assert.Equal(new[] { "home" }, g.Draw.parent_page);
            // nextword pages the right-hand list: the second page of home starts with the store
            // line, and prevword brings back the first.
            g.Menu("nextword");
            Assert.Equal("mark full game in steam de hope graph", g.Glyph(a => a.sector == "righttextdown").line_str);
            g.Menu("prevword");
            Assert.Equal("language de book", g.Glyph(a => a.sector == "righttextdown").line_str);
            // With false, nextword and prevword move the left text instead, as the lefttext
            // asserts show.
            g.Menu("nextword", false);
            Assert.Contains("hope you read this", g.Words("lefttext"));
            g.Menu("prevword", false);
            Assert.StartsWith("welcome you read", g.Words("lefttext"));
            g.Open("complete de amount");
            Assert.Equal("complete de amount", g.Words("lefttitle"));
            // early steps back to the message viewed before, and late returns to the later one.
            g.Menu("early", false);
            Assert.Equal("welcome de message", g.Words("lefttitle"));
            g.Menu("late", false);
            Assert.Equal("complete de amount", g.Words("lefttitle"));
            // Navigation alone does not write the slot file. It only appears after end, which logs
            // "quit", followed by the host's quit.
            Assert.False(File.Exists(Path.Combine(SaveDir(g), "alienmessage1.sav")));
            g.Menu("end");
            Assert.EndsWith("quit\n", g.Screen);
            g.Host.Quit();
            Assert.True(File.Exists(Path.Combine(SaveDir(g), "alienmessage1.sav")));
            var again = new Game(g.SavePath);
            // A new Game starts with QuitRequested false, so the true seen after "end game" comes
            // from that line.
            Assert.False(Engine.QuitRequested);
            again.Menu("nextword").Open("end game");
            Assert.True(Engine.QuitRequested);
        }

        // A clicked or right-clicked word shows type, radicals and meaning; an unknown one notaword.
        [Fact]
        public void WordInfoShowsTypeRadicalsAndMeaning()
        {
            var g = new Game();
            g.Open("plural science de book").Open("arithmetic").Open("number de message");
            // The expected info text is built from the word's alien_text row: the first wordtype,
            // the rename of the first component, then the meaning with its "." tokens dropped.
            g.Tap(g.At("righttextdown", "plus"));
            AlienInfo plus = Global.alien_text["plus"];
            Assert.Equal("plus", g.Words("lefttitle"));
            Assert.StartsWith("plus be " + plus.wordtype[0], g.Words("lefttext"));
            Assert.Contains(" radicial be " + Global.alien_text[plus.component[0]].rename, g.Words("lefttext"));
            Assert.EndsWith(string.Join(" ", plus.meaning.Where(w => w != ".")), g.Words("lefttext"));
            // A right click on a menu word shows that word's info but leaves the current page as
            // it was.
            g.Tap(g.At("rightmenu", "leave"), "rclick");
            Assert.Equal("leave", g.Words("lefttitle"));
            Assert.Equal("number de message", g.Draw.current_page);
            // A token no row defines, brought in through the clipboard as a note's name.
            GUIUtility.systemCopyBuffer = CryptoHelper.Encrypt("zqx");
            g.Menu("leave").Menu("leave").Menu("leave").Open("page for write").Menu("new").Open("new message 1").Menu("clone").Menu("leave");
            g.Tap(g.At("righttextdown", "zqx"), "rclick");
            Assert.Equal("zqx", g.Words("lefttitle"));
            // A token with no alien_text row gets the fixed notaword text.
            Assert.StartsWith("notaword benot word", g.Words("lefttext"));
        }

        // A typed guess is saved and shown under every copy; the seventh guessed word sets W1.
        [Fact]
        public void GuessShowsUnderEveryCopyAndCounts()
        {
            // Achievements are forgotten first, so this test can watch W1 go from unset to set.
            Game.ForgetAchievements();
            var g = new Game();
            g.Tap(g.At("lefttext", "word"), "type", "mot");
            Assert.Equal("mot", Global.savedata.dict["word"]);
            var copies = g.Draw.alien_slots.Cast<AlienCharacter>().Where(a => Shown(a) && a.alien_txt == "word").ToList();
            // "word" appears more than twice on the welcome page, so the test proves a guess
            // reaches every copy and not only the tapped one.
            Assert.True(copies.Count > 2);
            Assert.All(copies, a => Assert.Equal("mot", a.txt.text));
            // A guess writes the slot file at once.
            Assert.True(File.Exists(Path.Combine(SaveDir(g), "alienmessage1.sav")));
            string[] more = { "welcome", "you", "read", "alien", "de" };
            foreach (string w in more)
                g.Tap(g.At("lefttext", w), "type", "g" + w);
            // word plus these five make six guessed words, and W1 is still not set. message is the
            // seventh, and it sets W1.
            Assert.DoesNotContain("achievement W1", g.Screen);
            g.Tap(g.At("lefttext", "message"), "type", "gmessage");
            Assert.Contains("achievement W1", g.Screen);
            // An empty guess clears the entry: every copy shows "?" again and the log no longer
            // lists word=mot.
            g.Tap(g.At("lefttext", "word"), "type", "");
            Assert.All(copies, a => Assert.Equal("?", a.txt.text));
            Assert.DoesNotContain("=mot", g.Screen);
            // Selecting the field of a word with no guess opens it empty, not on "?".
            Vector3 field = copies[0].transform.position + 0.75f * Vector3.down;
            // Invariant formatting keeps '.' as the decimal separator whatever the current
            // culture.
            g.Do(System.FormattableString.Invariant($"down {field.x} {field.y}")).Do("up");
            Assert.True(copies[0].txt.isFocused);
            Assert.Equal("", copies[0].txt.text);
        }

        // Dictionary categories and words, remembered know/unknow/all filter, mark and unmark.
        [Fact]
        public void DictionaryFiltersAndMarks()
        {
            var g = new Game();
            g.Open("language de book");
            // The dictionary page lists categories in righttextup, and clicking one fills
            // righttextdown with that category's words.
            Assert.StartsWith("big positive amount", g.Words("righttextup"));
            g.Tap(g.At("righttextup", "big"));
            // Take(48) checks that the first page shows at most the first 48 words of the
            // category, in category_dict order.
            Assert.Equal(string.Join(" ", Global.category_dict["big"].Select(a => a.word).Take(48)), g.Words("righttextdown"));
            Assert.Equal("big", g.Words("lefttitle"));
            // Once big has a guess, the know filter leaves only the big category, and the [know]
            // choice is remembered after the page is left and reopened.
            g.Tap(g.At("righttextup", "big"), "type", "grand");
            g.Menu("know");
            Assert.Equal("big", g.Words("righttextup"));
            g.Menu("leave").Open("language de book");
            Assert.Equal("big", g.Words("righttextup"));
            Assert.Contains("[know]", g.Screen);
            g.Menu("unknow");
            g.Tap(g.At("righttextup", "big"));
            // Under unknow, the guessed word big drops out of its own category's list.
            Assert.DoesNotContain("big", g.Words("righttextdown").Split(' '));
            g.Menu("all");
            g.Tap(g.At("righttextup", "big")).Menu("mark", false);
            Assert.Equal("big", g.Draw.marked_word);
            // mark highlights every shown copy of the marked word, so more than one background is
            // active. unmark turns all of them off.
            Assert.True(g.Draw.alien_slots.Cast<AlienCharacter>().Count(a => Shown(a) && a.background.gameObject.activeSelf) > 1);
            g.Menu("unmark", false);
            Assert.DoesNotContain(g.Draw.alien_slots.Cast<AlienCharacter>(), a => Shown(a) && a.background.gameObject.activeSelf);
        }

        // Messages win at their last page, chapters when all lines are (greyed); bookmarks.
        [Fact]
        public void MessagesWinAndBookmark()
        {
            var g = new Game();
            g.Open("plural science de book").Open("arithmetic").Open("number de message");
            Assert.DoesNotContain("number-de-message", Global.savedata.win);
            g.Menu("nextword");
            // The message is won only on reaching its last page. Its key in savedata.win has
            // hyphens in place of spaces.
            Assert.Contains("number-de-message", Global.savedata.win);
            g.Menu("leave");
            // In the log each word carries a number and a colon. A ~ marks the words of the won
            // message but not those of the next line.
            Assert.Matches(@"\d+:~number \d+:~de \d+:~message", g.Screen);
            Assert.Matches(@"\d+:arithmetic \d+:riddle \d+:1\b", g.Screen);
            g.Menu("leave").Menu("leave").Open("optional science").Open("advanced arithmetic").Open("advanced arithmetic de message");
            // mark is not offered on this message at first. After the seven geometry riddles are
            // won, the same page accepts it.
            Assert.DoesNotContain("mark", g.Words("rightmenu").Split(' '));
            g.Menu("leave");
            // Leaving that message wins its chapter, advanced-arithmetic.
            Assert.Contains("advanced-arithmetic", Global.savedata.win);
            g.Win("geometry-riddle-1", "geometry-riddle-2", "geometry-riddle-3", "geometry-riddle-4", "geometry-riddle-5", "geometry-riddle-6", "geometry-riddle-7");
            g.Open("advanced arithmetic de message").Menu("mark");
            Assert.True(Global.savedata.bookmark.ContainsKey("advanced arithmetic de message"));
            g.Menu("leave").Menu("leave").Menu("leave");
            // The bookmark page lists bookmarked pages, and opening an entry jumps to that page.
            // unmark then removes the only bookmark.
            g.Open("page mark ness").Open("advanced arithmetic de message");
            Assert.Equal("advanced arithmetic de message", g.Draw.current_page);
            g.Menu("unmark");
            Assert.Empty(Global.savedata.bookmark);
        }

        // Place, erase, win, unlock, quizwin on entry, and a parent completed by its last riddle.
        [Fact]
        public void RiddleWinsUnlocksAndCompletes()
        {
            var g = new Game();
            // Winning riddles 1 and 2 first makes riddle 3 reachable.
            g.Win("arithmetic-riddle-1", "arithmetic-riddle-2");
            g.Open("plural science de book").Open("arithmetic").Open("arithmetic riddle 3");
            Assert.Equal("5 6 1e1", g.Words("righttextup"));
            // A tap on a choice in righttextup and then on the empty slot places the choice. erase
            // puts "?" back.
            g.Tap(g.At("righttextup", "5")).Tap(g.At("righttextdown", ""));
            Assert.Equal("3 plus 3 eq 5", g.Words("righttextdown"));
            g.Menu("erase");
            Assert.Equal("3 plus 3 eq ?", g.Words("righttextdown"));
            // 3 plus 3 eq 6 wins: the title gains "win", the key is saved, and the left side shows
            // "new unlock".
            g.Tap(g.At("righttextup", "6")).Tap(g.At("righttextdown", ""));
            Assert.Equal("arithmetic riddle 3 win", g.Words("righttitle"));
            Assert.Contains("arithmetic-riddle-3", Global.savedata.win);
            Assert.Equal("new unlock", g.Words("lefttitle"));
            g.Menu("erase").Menu("leave");
            // After the win, riddle 4 appears in the chapter list.
            Assert.Equal("arithmetic riddle 4", g.Glyph(a => a.sector == "righttextdown" && a.line_str.EndsWith("4")).line_str);
            g.Open("arithmetic riddle 3");
            // The erase done after the win does not undo the saved answer, so reopening shows the
            // solved sentence.
            Assert.Equal("3 plus 3 eq 6", g.Words("righttextdown"));
            g.Win("bonus-de-message");
            g.Menu("leave").Menu("leave").Menu("leave").Open("optional science").Open("bonus arithmetic riddle").Open("bonus riddle");
            // The bonus riddle needs two placements. Winning it also wins its parent,
            // bonus-arithmetic-riddle.
            g.Tap(g.At("righttextup", "2")).Tap(g.At("righttextdown", ""));
            g.Tap(g.At("righttextup", "2")).Tap(g.At("righttextdown", ""));
            Assert.Contains("bonus-riddle", Global.savedata.win);
            Assert.Contains("bonus-arithmetic-riddle", Global.savedata.win);
        }

        // The last riddle opens after the book and wins on the homeplanet's name only.
        [Fact]
        public void LastRiddleWinsOnHomeplanet()
        {
            var g = new Game();
            // Winning the book lets last riddle be opened from the page reached after leaving
            // small game.
            g.Win("plural-science-de-book");
            g.Open("small game").Menu("leave").Open("last riddle");
            AlienCharacter home = g.At("righttextdown", "homeplanet");
            // Only the exact name wins: "earth" leaves the title without "win", and "Trappist-1e"
            // wins.
            g.Tap(home, "type", "earth");
            Assert.DoesNotContain("win", g.Words("righttitle"));
            g.Tap(home, "type", "Trappist-1e");
            Assert.Equal("last riddle win", g.Words("righttitle"));
            Assert.Contains("last-riddle", Global.savedata.win);
        }

        // Note new/open/insert/empty/wordline/erase/caret/clonefrom/destroy/clone, rename or delete.
        [Fact]
        public void NotebookEditsAndRenames()
        {
            var g = new Game();
            g.Open("page for write").Menu("new").Menu("new");
            // Each new creates the next numbered note, so two of them give notes 1 and 2.
            Assert.Equal("new message 1 new message 2", g.Words("righttextdown"));
            g.Open("new message 1");
            // A tap on a word in the pick list and then on a word in the note inserts the picked
            // word. After empty, wordline and erase, the stored text is "new message 1 big .".
            g.Tap(g.At("righttextup", "big")).Tap(g.At("righttextdown", "big"));
            g.Menu("empty").Menu("wordline").Menu("erase");
            Assert.Equal("new message 1 big .", Global.savedata.notebook2["new message 1"]);
            // Tapping "new" in the left text puts the caret after it, so "small" is inserted
            // there.
            g.Tap(g.At("lefttext", "new"));
            g.Tap(g.At("righttextdown", "small"));
            Assert.Equal("new small message 1 big .", Global.savedata.notebook2["new message 1"]);
            // clonefrom copies the note, destroy empties it, and clone writes the copy back.
            g.Menu("clonefrom").Menu("destroy");
            Assert.Equal("", g.Words("lefttext"));
            g.Menu("clone");
            Assert.Equal("new small message 1 big", g.Words("lefttext"));
            g.Menu("leave");
            // On leaving, the note is listed under its new text, so editing the text also renames
            // the note.
            Assert.Equal(new[] { "new message 2", "new small message 1 big ." }, Lines(g));
            g.Open("new message 2").Menu("destroy");
            // A click on a lower line of the empty note, right of its start, puts the caret there.
            g.Do("click 3 6").Tap(g.At("righttextdown", "big"));
            Assert.Equal("big", Global.savedata.notebook2["new message 2"]);
            // Erasing the only word and leaving deletes the empty note, and only the renamed one
            // is left.
            g.Menu("erase").Menu("leave");
            Assert.Equal(new[] { "new small message 1 big ." }, Global.savedata.notebook2.Keys);
        }

        // Modify game's window, area, colour, hide, translate, anti and slot, saved in setting.sav.
        [Fact]
        public void SettingsChangeAndSave()
        {
            var g = new Game();
            g.Win(Enumerable.Range(1, 11).Select(i => "arithmetic-riddle-" + i).ToArray());
            g.Tap(g.At("lefttext", "word"), "type", "mot");
            g.Open("small game").Menu("leave").Open("modify game");
            string setting = Path.Combine(SaveDir(g), "setting.sav");
            // The file is deleted so the next assert proves the halfscreen tap writes it again.
            File.Delete(setting);
            g.Tap(g.Glyph(a => a.line_str == "window full halfscreen" && a.alien_txt == "halfscreen"));
            Assert.Equal(FullScreenMode.Windowed, UnityEngine.Screen.fullScreenMode);
            Assert.Contains("[halfscreen]", g.Screen);
            Assert.True(File.Exists(setting));
            g.Tap(g.At("righttextdown", "shrink"));
            // shrink gives size 1 and width 1280. Two enlarges stop at size 2 and width 1600,
            // because a second step would have given 3.
            Assert.Equal((1, 1280), (Global.globalData.screensize, UnityEngine.Screen.width));
            g.Tap(g.At("righttextdown", "enlarge")).Tap(g.At("righttextdown", "enlarge"));
            Assert.Equal((2, 1600), (Global.globalData.screensize, UnityEngine.Screen.width));
            g.Tap(g.Glyph(a => a.line_str == "window full halfscreen" && a.alien_txt == "full"));
            Assert.Equal(FullScreenMode.FullScreenWindow, UnityEngine.Screen.fullScreenMode);
            g.Tap(g.At("righttextdown", "red"));
            Assert.Equal(Global.BackColor(), Camera.main.backgroundColor);
            Assert.Contains("[red]", g.Screen);
            g.Tap(g.Glyph(a => a.line_str == "tohide yes no" && a.alien_txt == "yes"));
            // With tohide set to yes, the log no longer lists the guess word=mot.
            Assert.DoesNotContain("word=mot", g.Screen);
            g.Tap(g.Glyph(a => a.line_str == "translate yes no" && a.alien_txt == "no"));
            Assert.False(Global.globalData.convert);
            g.Tap(g.At("righttextdown", "anti"));
            // After anti, color is white and convert is true again, while screen and size still
            // read full and 2.
            Assert.Equal(("full", "white", 2, true), (Global.globalData.screen, Global.globalData.color, Global.globalData.screensize, Global.globalData.convert));
            g.Tap(g.Glyph(a => a.line_str.StartsWith("data warehouse") && a.alien_txt == "2"));
            Assert.Equal(2, Global.globalData.slot);
            // Slot 2 has its own save, so the eleven wins in slot 1 are absent there, and the left
            // side shows the completion summary.
            Assert.Empty(Global.savedata.win);
            Assert.Equal("complete de amount", g.Words("lefttitle"));
            // A new Game on the same path restores slot 2 and white from setting.sav.
            var again = new Game(g.SavePath);
            Assert.Equal((2, "white"), (Global.globalData.slot, Global.globalData.color));
        }

        // The slot file is encrypted under persistentDataPath/SteamId and reloaded on start.
        [Fact]
        public void SaveIsEncryptedAndReloaded()
        {
            var g = new Game();
            g.Tap(g.At("lefttext", "homeplanet"), "type", "earth");
            string slot = File.ReadAllText(Path.Combine(SaveDir(g), "alienmessage1.sav"));
            // The slot file's text does not contain the plain word, so the guess is not stored as
            // plain text. A reload still shows homeplanet=earth.
            Assert.DoesNotContain("homeplanet", slot);
            var again = new Game(g.SavePath);
            Assert.Contains("homeplanet=earth", again.Screen);
        }

        // Complete de amount counts won riddles, guessed words and won games.
        [Fact]
        public void CompletionSummaryCounts()
        {
            var g = new Game();
            g.Win("arithmetic-riddle-1", "1e1-de-sequence");
            g.Tap(g.At("lefttext", "word"), "type", "mot");
            g.Open("complete de amount");
            // Only words outside the token category count toward the total of guessable words.
            int words = Global.alien_text.Values.Count(a => !a.category.Contains("token"));
            // With one won riddle, one guessed word and one won small game, the expected text
            // reads 1 in quiz_supply.Count + 1 riddles, 1 in words, and 1 in 7 games. It is
            // compared after ParseString, as left_message_text holds it.
            string expected = "riddle . 1 in " + (Global.quiz_supply.Count + 1) + " newline word . 1F0 in " + words + "F0 newline small game . 1 in 7 newline";
            Assert.Equal(Global.ParseString(expected), g.Draw.left_message_text);
            Assert.Equal("complete de amount", g.Words("lefttitle"));
        }

        // Tutorial on each page (every small game and chapter), graph and no pair's most.
        [Fact]
        public void HelpShowsTutorialGraphAndMost()
        {
            var g = new Game();
            g.Menu("tutorial");
            Assert.Equal("home de tutorial", g.Words("lefttitle"));
            foreach (string menu in new[] { "small game", "plural science de book", "optional science" })
            {
                g.Open(menu);
                // For each menu, every line on every page is opened and its tutorial title
                // checked. The loop stops when the right menu no longer offers nextword.
                while (true)
                {
                    foreach (string page in Lines(g))
                    {
                        g.Open(page).Menu("tutorial").Menu("leave");
                        Assert.Equal(page + " de tutorial", g.Words("lefttitle"));
                    }
                    if (!g.Words("rightmenu").Contains("nextword"))
                        break;
                    g.Menu("nextword");
                }
                g.Menu("leave");
            }
            g.Open("plural science de book").Menu("tutorial");
            Assert.Equal("plural science de book de tutorial", g.Words("lefttitle"));
            g.Open("arithmetic").Open("number de message").Menu("tutorial");
            // All message pages share one tutorial, "message de tutorial", and all riddle pages
            // share "riddle de tutorial".
            Assert.Equal("message de tutorial", g.Words("lefttitle"));
            g.Menu("leave").Open("arithmetic riddle 1").Menu("tutorial");
            Assert.Equal("riddle de tutorial", g.Words("lefttitle"));
            g.Menu("leave").Menu("leave").Menu("leave").Open("small game").Open("1e1 de sequence").Menu("graph");
            Assert.Equal("1e1 de sequence de skill graph", g.Words("lefttitle"));
            g.Menu("leave").Open("no pair").Menu("most");
            Assert.Equal("no pair de most score", g.Words("lefttitle"));
            // The most-score page lists its entries with a score of 0 and is not empty.
            Assert.StartsWith("vanilla 0 trader 0", g.Words("lefttext"));
            Assert.NotEqual("", g.Words("lefttext"));
        }

        // Solid pointer over clickable glyphs; store and community links shown on hover, opened on click.
        [Fact]
        public void PointerAndLinks()
        {
            var g = new Game();
            g.Tap(g.At("lefttext", "welcome"), "hover");
            Texture2D plain = UnityEngine.Cursor.texture;
            g.Tap(g.At("righttextdown", "language"), "hover");
            // Hovering a clickable line swaps in another cursor texture: its strongest alpha is 1,
            // while the plain cursor's is 0.5.
            Assert.NotSame(plain, UnityEngine.Cursor.texture);
            Assert.Equal(1f, MaxAlpha(UnityEngine.Cursor.texture), 2);
            Assert.Equal(0.5f, MaxAlpha(plain), 2);
            g.Menu("nextword");
            AlienCharacter store = g.Glyph(a => a.line_str == "mark full game in steam de hope graph");
            g.Tap(store, "hover");
            // Hovering a link line only logs the link; a click logs that it is opened.
            Assert.Contains("link: https://store.steampowered.com/", g.Screen);
            g.Tap(store);
            Assert.Contains("open https://store.steampowered.com/", g.Screen);
            g.Menu("prevword").Open("game creator de graph");
            AlienCharacter community = g.Glyph(a => a.line_str == "artless game de norespect community");
            g.Tap(community, "hover");
            Assert.Contains("link: https://discord.gg/", g.Screen);
            g.Tap(community);
            Assert.Contains("open https://discord.gg/", g.Screen);
        }

        /// <summary>
        /// Scans every pixel for the largest alpha; an empty texture gives 0.
        /// </summary>
        static float MaxAlpha(Texture2D t)
        {
            float max = 0;
            for (int x = 0; x < t.width; x++)
                for (int y = 0; y < t.height; y++)
                    max = Mathf.Max(max, t.GetPixel(x, y).a);
            return max;
        }
    }
}
