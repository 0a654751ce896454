using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The small games, the demo scene's Shapes2D behaviours, and the rules
    /// the games rest on.
    /// </summary>
    [Collection("game")]
    public class GameTests
    {
        // ---- helpers: reaching a game and reading what Draw shows ----

        // Starts the game scene, seeds Random and opens the small game named by its menu line.
        static Game Open(string name, int seed = 7)
        {
            var g = new Game();
            UnityEngine.Random.InitState(seed);
            g.Click("small");
            for (int page = 0; page < 3; page++)
            {
                AlienCharacter line = g.FirstShown(a => a.sector == "righttextdown" && a.line_str == name);
                if (line != null)
                {
                    Tap(g, line);
                    Assert.Equal(name, g.Draw.current_page);
                    return g;
                }
                Tap(g, "nextword", "rightmenu");
            }
            throw new Exception(name + " is not on the small game page");
        }

        // Clicks (or right-clicks) a glyph of the scene.
        static void Tap(Game g, AlienCharacter a, string command = "click")
        {
            Assert.NotNull(a);
            g.Tap(a, command);
        }

        // Clicks the first glyph showing word in the given sector.
        static void Tap(Game g, string word, string sector = "righttextdown")
        {
            AlienCharacter a = g.FirstShown(x => x.alien_txt == word && x.sector == sector);
            Assert.True(a != null, word + " is not shown in " + sector + ":\n" + g.Screen);
            Tap(g, a);
        }

        // A text of Draw as lines of plain words (markers such as "(3)number" and "(win)" dropped).
        static List<string> Lines(string text)
        {
            return Regex.Split(" " + text + " ", " newline ")
                .Select(l => string.Join(" ", l.Split(' ', StringSplitOptions.RemoveEmptyEntries).Where(w => !w.StartsWith("("))))
                .Where(l => l != "").ToList();
        }

        // The right title as plain words.
        static string Title(Game g) => string.Join(" ", Lines(g.Draw.right_title));

        // The number a glyph word stands for: base-7 digits, "1e1" is 7.
        static int Num(string w) => w == "1e1" ? 7 : int.Parse(w);

        static string Word(int n) => n == 7 ? "1e1" : n.ToString();

        // Redraws after a test set Draw's state directly.
        static void Redraw(Game g)
        {
            g.Draw.UpdateText("a");
            g.Do("wait 0.02");
        }

        // ---- 1e1 de sequence ----

        // The seven card moves as the skill graph tells them (1 left ... 7 right).
        static int[] SeqMove(int[] cards, int i)
        {
            int[] c = (int[])cards.Clone();
            void Swap(int a, int b) { (c[a], c[b]) = (c[b], c[a]); }
            switch (cards[i])
            {
                case 1: if (i > 0) Swap(i, i - 1); break;
                case 2: if (i > 0 && i < 6) Swap(i - 1, i + 1); break;
                case 3: c = cards.Skip(1).Append(cards[0]).ToArray(); break;
                case 4: Swap(i, 3); break;
                case 5: c = cards.Skip(6).Concat(cards.Take(6)).ToArray(); break;
                case 6: Swap(i, 6 - i); break;
                case 7: if (i < 6) Swap(i, i + 1); break;
            }
            return c;
        }

        static int[] SeqCards(Game g)
        {
            return Enumerable.Range(0, 7).Select(i => Num(g.FirstShown(a => a.sector == "righttextup" && a.button == i.ToString()).alien_txt)).ToArray();
        }

        // Each card moves the row as the skill graph says; clicks found by a search over those
        // moves sort the shuffled cards; the title then wins, and again reshuffles.
        [Fact]
        public void SequenceSortsByTheSkillGraphWinsAndAgainReshuffles()
        {
            var g = Open("1e1 de sequence");
            int[] cards = SeqCards(g), goal = { 1, 2, 3, 4, 5, 6, 7 };
            Assert.NotEqual(goal, cards);
            Assert.Equal("1e1 de sequence", Title(g));
            void Touch(int slot)
            {
                int[] expected = SeqMove(cards, slot);
                Tap(g, g.FirstShown(a => a.sector == "righttextup" && a.button == slot.ToString()));
                cards = SeqCards(g);
                Assert.Equal(expected, cards);
            }
            // Each card once, 1 to 7; then a breadth-first search to the sorted row.
            for (int v = 1; v <= 7; v++)
                Touch(Array.IndexOf(cards, v));
            var from = new Dictionary<string, (string prev, int slot)> { [string.Join("", cards)] = (null, -1) };
            var queue = new Queue<int[]>(new[] { cards });
            while (!from.ContainsKey("1234567"))
            {
                int[] s = queue.Dequeue();
                for (int i = 0; i < 7; i++)
                {
                    int[] n = SeqMove(s, i);
                    if (from.TryAdd(string.Join("", n), (string.Join("", s), i)))
                        queue.Enqueue(n);
                }
            }
            var path = new List<int>();
            for (string k = "1234567"; from[k].prev != null; k = from[k].prev)
                path.Insert(0, from[k].slot);
            path.ForEach(Touch);
            Assert.Equal("1e1 de sequence . win", Title(g));
            Assert.True(Global.GetWin("1e1 de sequence"));
            // A sorted row takes no more card clicks.
            Tap(g, g.FirstShown(a => a.sector == "righttextup" && a.button == "0"));
            Assert.Equal(goal, SeqCards(g));
            Tap(g, "again");
            Assert.NotEqual(goal, SeqCards(g));
            Assert.Equal("1e1 de sequence", Title(g));
        }

        // ---- money enlarge ----

        // The right row showing a station (or "money") word, as its words.
        static string StationRow(Game g, string word)
        {
            for (int r = 7; r >= 0; r--)
                if (g.Row(r).Split(' ').Contains(word))
                    return g.Row(r);
            return null;
        }

        // The first farm is free; time then earns money; a station the money can't pay is not
        // bought; money at the cap wins, and again starts over.
        [Fact]
        public void MoneyEnlargeBuysEarnsWinsAtCapAndAgain()
        {
            var g = Open("money enlarge");
            Assert.StartsWith("1 money", StationRow(g, "money"));
            Assert.StartsWith("0 farm", StationRow(g, "farm"));
            Tap(g, "farm");
            Assert.StartsWith("1 farm 1e1 price", StationRow(g, "farm"));
            Assert.StartsWith("0 money", StationRow(g, "money"));
            Assert.Equal(1, Global.GetFlag("idlefarm"));
            Thread.Sleep(1400);
            g.Do("wait 0.05");
            Assert.True(Global.GetDFlag("idlemoney") >= 2, "money after 1.4 s: " + Global.GetDFlag("idlemoney"));
            Assert.DoesNotMatch("^0 money", StationRow(g, "money"));
            Tap(g, "market");
            Assert.StartsWith("0 market", StationRow(g, "market"));
            Assert.Equal("money enlarge", Title(g));
            // A save that reached the cap.
            Global.SetDFlag("idlemoney", double.MaxValue);
            Redraw(g);
            Assert.Equal("money enlarge . win", Title(g));
            Assert.True(Global.GetWin("money enlarge"));
            Tap(g, "again", "rightmenu");
            Assert.Equal("money enlarge", Title(g));
            Assert.StartsWith("1 money", StationRow(g, "money"));
            Assert.StartsWith("0 farm", StationRow(g, "farm"));
            Global.AddDFlag("idlenew", -2);
            Assert.Equal(-2, Global.GetDFlag("idlenew"));
        }

        // ---- understand rule ----

        // The seven hidden rules as Understand.Solution words them.
        static readonly Func<int, int, int, bool>[] Rule =
        {
            null,
            (a, b, c) => a < b && b < c,                                  // enlarge de sequence
            (a, b, c) => a != b && b != c && a != c,                      // all be different
            (a, b, c) => a == b + c || b == a + c || c == a + b,          // some 2 number de plusness equal other number
            (a, b, c) => b < a && b < c || b > a && b > c,                // y be alone most or alone least
            (a, b, c) => a % 2 == 1 && b % 2 == 1 && c % 2 == 1,          // no number be 2 de multiplyness
            (a, b, c) => a > 4 && b > 4 && c > 4 || a < 4 && b < 4 && c < 4, // all morethan 4 or all lessthan 4
            (a, b, c) => a + b + c == 12,                                 // all de plusness be 12
        };

        // The last line of the stage's history as numbers.
        static int[] LastTriple(Game g)
        {
            return Lines(g.Draw.right_message_text_down).Last().Split(' ').Take(3).Select(Num).ToArray();
        }

        // Free tries answer yes or no; a wrong answer fails the test; seven right answers win the
        // stage and show its rule; winning all seven stages wins the game.
        [Fact]
        public void UnderstandRuleFreeTriesTestsAndAllStages()
        {
            var g = Open("understand rule");
            for (int lv = 1; lv <= 7; lv++)
            {
                AlienCharacter stage = g.FirstShown(a => a.sector == "righttextdown" && a.line_str == "stage " + Word(lv));
                Tap(g, stage);
                Assert.Equal("understand rule . stage " + Word(lv), Title(g));
                // The two examples: one that keeps the rule, one that breaks it.
                Assert.EndsWith(" yes", Lines(g.Draw.right_message_text_down)[0]);
                Assert.EndsWith(" no", Lines(g.Draw.right_message_text_down)[1]);
                if (lv == 1)
                {
                    foreach (string n in new[] { "1", "2", "3" })
                        Tap(g, n, "righttextup");
                    Assert.Equal("1 2 3 yes", Lines(g.Draw.right_message_text_down).Last());
                    foreach (string n in new[] { "3", "2", "1" })
                        Tap(g, n, "righttextup");
                    Assert.Equal("3 2 1 no", Lines(g.Draw.right_message_text_down).Last());
                    Tap(g, "understand", "righttextup");
                    int[] t = LastTriple(g);
                    Tap(g, Rule[lv](t[0], t[1], t[2]) ? "no" : "yes", "righttextup");
                    Assert.Equal("fail test", Lines(g.Draw.right_message_text_down).Last());
                    Assert.NotNull(g.FirstShown(a => a.sector == "righttextup" && a.alien_txt == "understand"));
                }
                Tap(g, "understand", "righttextup");
                for (int i = 0; i < 7; i++)
                {
                    int[] t = LastTriple(g);
                    Tap(g, Rule[lv](t[0], t[1], t[2]) ? "yes" : "no", "righttextup");
                }
                Assert.Contains("win test", Lines(g.Draw.right_message_text_down));
                Assert.Equal(Lines(Global.ParseString("hide de rule be " + Understand.Solution(lv))).Single(), Lines(g.Draw.right_message_text_down).Last());
                Assert.True(Global.GetWin("understand" + lv));
                Assert.False(Global.GetWin("understand rule"));
                Tap(g, "leave", "rightmenu");
                Assert.Contains("(win) stage", g.Draw.right_message_text_down);
            }
            Assert.True(Global.GetWin("understand rule"));
        }

        // ---- 1e1 planet card ----

        // The info line (seveninfo2 or seveninfo1) shown on the right.
        static bool Says(Game g, string start) => Lines(g.Draw.right_message_text_down).Any(l => l.StartsWith(start));

        // The glyph of the player's hand card at position i (0 to 9: line 6, from column 2).
        static AlienCharacter HandCard(Game g, int i) => g.FirstShown(a => a.sector == "righttextdown" && a.line == 6 && a.line_x == i + 2);

        // The player's hand as shown, "shape line" a card.
        static List<string> Hand(Game g)
        {
            var hand = new List<string>();
            for (AlienCharacter a; (a = HandCard(g, hand.Count)) != null && a.alien_txt != "join";)
                hand.Add(a.alien_txt + " " + g.FirstShown(b => b.sector == "righttextdown" && b.line == 7 && b.line_x == a.line_x).alien_txt);
            return hand;
        }

        // Takes the discard, places it, gives a card; the opponent plays after its delay; a deck
        // card is shown when taken; a hand of linked triples wins, and again deals anew.
        [Fact]
        public void PlanetCardTurnsWinAndAgain()
        {
            var g = Open("1e1 planet card");
            Draw d = g.Draw;
            Assert.Contains("deck have 4e1 2 card", string.Join("\n", Lines(d.right_message_text_down)));
            string taken = d.DisplayFullSevenCard(d.sevendiscard);
            Tap(g, g.FirstShown(a => a.extra_info == "(discard)"));
            Assert.True(Says(g, "you take " + taken + " . locate this in hand card"));
            Tap(g, "join");
            Assert.Equal(10, Hand(g).Count);
            Assert.Equal(taken, Hand(g)[9]);
            Assert.True(Says(g, "you take " + taken + " . give 1 card"));
            string given = Hand(g)[0];
            Tap(g, HandCard(g, 0));
            Assert.True(Says(g, "you give " + given));
            Assert.Equal(9, Hand(g).Count);
            g.Do("wait 1");
            Assert.True(Says(g, "opponent take "), d.right_message_text_down);
            Assert.NotNull(g.FirstShown(a => a.alien_txt == "give" && a.line == 0));
            Assert.Equal("player1", d.sevengamestate);
            // From the deck: the new card is shown beside it and the deck shrinks.
            int left = d.sevendeck.Count;
            Tap(g, g.FirstShown(a => a.extra_info == "(deck)"));
            Assert.Equal(left - 1, d.sevendeck.Count);
            Assert.True(Says(g, "you take " + d.DisplayFullSevenCard(d.sevennewcard)));
            Assert.Contains("(deck) " + d.DisplaySevenCard(d.sevennewcard, true), d.right_message_text_down);
            // A hand one card from a chain of triples: earth 1 to 1e1 then fire 1e1; the discard
            // is metal 1e1.
            d.sevengamestate = "player1";
            d.sevenp2 = new List<int> { 0, 7, 14, 21, 28, 35, 42, 43, 3 };
            d.sevendiscard = 44;
            Redraw(g);
            Tap(g, g.FirstShown(a => a.extra_info == "(discard)"));
            Tap(g, HandCard(g, 8));
            Tap(g, HandCard(g, 9));
            Assert.Equal("1e1 planet card . win", Title(g));
            Assert.True(Global.GetWin("1e1 planet card"));
            Tap(g, "again", "rightmenu");
            Assert.Equal("1e1 planet card", Title(g));
            Assert.Contains("deck have 4e1 2 card", string.Join("\n", Lines(d.right_message_text_down)));
        }

        // ---- 2e1 detrap de variant ----

        // Board cell i (0-24, row by row) is the glyph slot 12 + column, 4 - row.
        static string Cell(int i) => (12 + i % 5) + " " + (4 - i / 5);

        // The board as the right text shows it, a word a cell.
        static string[] Board(Game g) => Lines(g.Draw.right_message_text_down).SelectMany(l => l.Split(' ')).ToArray();

        // Marks cells (left no, right trap), undoes and erases; a wrong answer fails and shows the
        // answer; again deals another board; the traps marked right win each variant, and all
        // variants win the game.
        [Fact]
        public void DetrapMarksAnswersAndWinsAllVariants()
        {
            var g = Open("2e1 detrap de variant");
            Tap(g, "vanilla");
            Assert.Equal("vanilla detrap", Title(g));
            string[] board = Board(g);
            int hidden = Array.IndexOf(board, ".");
            g.Do("click " + Cell(hidden));
            Assert.Equal("no", Board(g)[hidden]);
            g.Do("rclick " + Cell(hidden));
            Assert.Equal("trap", Board(g)[hidden]);
            Assert.EndsWith("remain be " + Lines(Global.ParseString((MV.minecnt - 1).ToString())).Single(), Lines(g.Draw.right_message_text_up).Last());
            Tap(g, "anti", "rightmenu");
            Assert.Equal("no", Board(g)[hidden]);
            Tap(g, "erase", "rightmenu");
            Assert.Equal(".", Board(g)[hidden]);
            Assert.Null(g.FirstShown(a => a.alien_txt == "anti"));
            Tap(g, "answer", "rightmenu");
            Assert.Equal("vanilla detrap . fail", Title(g));
            Assert.Equal("correct answer", g.Draw.left_title);
            Assert.Equal(MV.mineSolution.Count(t => t), Lines(g.Draw.left_message_text).SelectMany(l => l.Split(' ')).Count(w => w == "trap"));
            Tap(g, "again", "rightmenu");
            Assert.Equal("vanilla detrap", Title(g));
            Assert.NotEqual(board, Board(g));
            Tap(g, "leave", "rightmenu");
            foreach (string key in MV.variants.Keys)
            {
                string name = MV.variants[key];
                AlienCharacter line;
                while ((line = g.FirstShown(a => a.sector == "righttextdown" && a.alien_txt == name)) == null)
                    Tap(g, "nextword", "rightmenu");
                Tap(g, line);
                for (int i = 0; i < 25; i++)
                    if (MV.mineSolution[i])
                        g.Do("rclick " + Cell(i));
                Tap(g, "answer", "rightmenu");
                Assert.EndsWith(" . win", Title(g));
                Assert.True(Global.GetWin("mv" + key));
                Tap(g, "leave", "rightmenu");
            }
            Assert.True(Global.GetWin("2e1 detrap de variant"));
        }

        // ---- hero de arena ----

        // The right upper text as plain lines.
        static List<string> Up(Game g) => Lines(g.Draw.right_message_text_up);

        // Chooses a career on the career page; the fight page opens beside the skill graph.
        static void Career(Game g, string career)
        {
            Tap(g, g.FirstShown(a => a.sector == "righttextdown" && a.line_str.StartsWith(career + " .")));
            Assert.Equal("hero de arena game", g.Draw.current_page);
            Assert.StartsWith(career, Up(g)[0]);
        }

        // A career starts a fight; an action costs its energy and the opponent answers; an action
        // beyond the energy is refused; a knocked-out opponent wins the career (greyed on the
        // career page), and the five careers the game counts win it; lost blood fails.
        [Fact]
        public void ArenaFightsWinCareersAndFail()
        {
            var g = Open("hero de arena");
            Draw d = g.Draw;
            Assert.Equal("hero de arena . choose career", Title(g));
            Career(g, "big size");
            Assert.Equal("hero de arena de skill graph", d.left_title);
            Assert.Equal("6 blood . 3 energy . . 5 blood . 2 energy", Up(g)[1]);
            Tap(g, "small");
            Assert.Contains("big size choose small attack", Up(g));
            Assert.Contains(Up(g), l => l.StartsWith(d.arena_player[1] + " choose "));
            Assert.Matches("^[56] blood . 2 energy", Up(g)[1]);
            Tap(g, "most");
            Assert.Equal("you no have energy for action", Up(g).Last());
            foreach (string career in new[] { "big size", "angry monster", "arena leader", "rock", "cat" })
            {
                if (career != "big size")
                    Career(g, career);
                Assert.False(Global.GetWin("hero de arena"));
                // The opponent worn down to 3 blood and no energy can only enlarge or defend.
                d.arena_hp[1] = 3;
                d.arena_mp[1] = 0;
                d.arena_mp[0] = 5;
                Tap(g, "most");
                Assert.Equal("hero de arena . win", Title(g));
                Assert.True(Global.GetWin("hero " + career));
                Tap(g, "career");
                Assert.Contains("(win) " + career, d.right_message_text_down);
            }
            Assert.True(Global.GetWin("hero de arena"));
            Career(g, "storm");
            // At 1 blood and no energy against 5 energy the opponent always plays most.
            d.arena_hp[0] = 1;
            d.arena_mp[0] = 0;
            d.arena_mp[1] = 5;
            Tap(g, "enlarge");
            Assert.Equal("hero de arena . fail", Title(g));
            Assert.StartsWith("0 blood", Up(g)[1]);
            Assert.False(Global.GetWin("hero storm"));
            Tap(g, "leave", "rightmenu");
            Assert.Equal("hero de arena", g.Draw.current_page);
        }

        // ---- who be liar ----

        // Whether a clue as shown ("p2 talk . p1 and p3 be same") is true for the honest flags.
        static bool Holds(string clue, bool[] honest)
        {
            string[] w = clue.Split(' ');
            string said = string.Join(" ", w.Skip(3));
            int[] p = Regex.Matches(said, @"\bp(\d)\b").Select(m => int.Parse(m.Groups[1].Value) - 1).ToArray();
            int liars = p.Count(i => !honest[i]);
            if (said == "me be honestperson") return honest[int.Parse(w[0].Substring(1)) - 1];
            if (said.EndsWith(" be honestperson")) return honest[p[0]];
            if (said.EndsWith(" be liar")) return !honest[p[0]];
            if (said.EndsWith(" be same")) return honest[p[0]] == honest[p[1]];
            if (said.EndsWith(" be different")) return honest[p[0]] != honest[p[1]];
            if (said.EndsWith(" exact have 1 liar")) return liars == 1;
            if (said.EndsWith(" exact have 2 liar")) return liars == 2;
            if (said.EndsWith(" have no less 1 liar")) return liars >= 1;
            if (said.EndsWith(" have no more 1 liar")) return liars <= 1;
            throw new Exception("unknown clue: " + clue);
        }

        // Every way of choosing the liars under which each person's clue is true exactly when
        // that person is honest.
        static List<bool[]> Solutions(IList<string> clues, int liars)
        {
            int n = clues.Count;
            var found = new List<bool[]>();
            for (int mask = 0; mask < 1 << n; mask++)
            {
                bool[] honest = Enumerable.Range(0, n).Select(i => (mask >> i & 1) == 0).ToArray();
                if (honest.Count(h => !h) == liars && Enumerable.Range(0, n).All(i => Holds(clues[i], honest) == honest[i]))
                    found.Add(honest);
            }
            return found;
        }

        // Marks the persons of the given rows as liars by clicking their clue lines.
        static void Mark(Game g, IEnumerable<int> rows)
        {
            foreach (int i in rows)
                Tap(g, g.FirstShown(a => a.sector == "righttextdown" && a.line == i));
        }

        // Simple has 5 persons and 2 liars; marks stop at the liar count and answer shows only
        // then; a wrong answer fails and tells the liars; difficult (7 and 3) solved from the
        // shown clues wins.
        [Fact]
        public void LiarMarksAnswersFailAndWinDifficult()
        {
            var g = Open("who be liar");
            Assert.Equal("2 person be liar", Title(g));
            List<string> lines = Lines(g.Draw.right_message_text_down);
            Assert.Equal("who be liar", lines[5]);
            bool[] truth = Solutions(lines.Take(5).ToList(), 2).Single();
            int[] wrong = Enumerable.Range(0, 5).Where(i => truth[i]).Take(2).ToArray();
            Mark(g, wrong);
            Assert.Equal("p" + (wrong[0] + 1) + " and p" + (wrong[1] + 1) + " be liar", Lines(g.Draw.right_message_text_down).Last());
            Mark(g, new[] { Enumerable.Range(0, 5).First(i => truth[i] && !wrong.Contains(i)) });
            Assert.Equal("p" + (wrong[0] + 1) + " and p" + (wrong[1] + 1) + " be liar", Lines(g.Draw.right_message_text_down).Last());
            Tap(g, "answer", "rightmenu");
            Assert.Equal("2 person be liar . fail", Title(g));
            Assert.Equal("who be liar", g.Draw.left_title);
            int[] liars = Enumerable.Range(0, 5).Where(i => !truth[i]).ToArray();
            Assert.Equal("p" + (liars[0] + 1) + " and p" + (liars[1] + 1) + " be liar", string.Join(" ", Lines(g.Draw.left_message_text)));
            Assert.False(Global.GetWin("who be liar"));
            Tap(g, "difficult", "rightmenu");
            Assert.Equal("3 person be liar", Title(g));
            Assert.Null(g.FirstShown(a => a.alien_txt == "answer"));
            truth = Solutions(Lines(g.Draw.right_message_text_down).Take(7).ToList(), 3).Single();
            Mark(g, Enumerable.Range(0, 7).Where(i => !truth[i]));
            Tap(g, "answer", "rightmenu");
            Assert.Equal("3 person be liar . win", Title(g));
            Assert.True(Global.GetWin("who be liar"));
        }

        // The demo scene's Test component builds a 7-person, 3-liar puzzle at start; its clues
        // have exactly the one solution it logs.
        [Fact]
        public void DemoTestBuildsSevenThreePuzzle()
        {
            var log = new StringWriter();
            TextWriter original = Console.Error;
            Console.SetError(log);
            try
            {
                new Host(true).Start();
            }
            finally
            {
                Console.SetError(original);
            }
            List<string> lines = log.ToString().Split('\n').Select(l => l.Trim()).ToList();
            int at = lines.IndexOf("7 player 3 liar");
            Assert.True(at >= 0, log.ToString());
            List<string> clues = lines.Skip(at + 1).Take(7).ToList();
            string valid = lines.Single(l => l.EndsWith(" valid"));
            bool[] logged = Enumerable.Range(0, 7).Select(i => valid.Contains(i + ":True")).ToArray();
            Assert.Equal(logged, Solutions(clues, 3).Single());
        }

        // ---- no pair ----

        // Choosing a career deals; take adds a card and a pair closes the round at 0, stop closes
        // it; the score shown is the rounds' sums; after five rounds the most score is saved and
        // shown; again deals anew; career goes back.
        [Fact]
        public void NoPairTakesStopsScoresAndAgain()
        {
            var g = Open("no pair");
            Tap(g, g.FirstShown(a => a.sector == "righttextdown" && a.line_str.StartsWith("vanilla .")));
            Assert.Equal("no pair game", g.Draw.current_page);
            Assert.Equal(new[] { "vanilla . score be round de plusness", "0 score" }, Up(g));
            Assert.Equal("take", g.Row(0));
            while (!g.Row(0).Contains("again"))
            {
                Tap(g, "take");
                List<string> rounds = Up(g).Skip(2).ToList();
                if (rounds.Count > 0 && rounds.Last().Split(' ').Length == 2 && !rounds.Last().Contains("."))
                    Tap(g, "stop");
            }
            List<string> up = Up(g);
            List<string> played = up.Skip(2).ToList();
            Assert.Equal(5, played.Count);
            int expected = 0;
            foreach (string round in played)
            {
                string[] cards = round.Substring(0, round.IndexOf(" .")).Split(' ');
                bool pair = cards.Distinct().Count() < cards.Length;
                Assert.Equal(pair, round.Contains(". pair"));
                if (!pair)
                    expected += cards.Sum(Num);
            }
            string score = Lines(Global.ParseString(expected.ToString())).Single();
            Assert.Equal(score + " score . " + (expected > 0 ? "most score" : "game end"), up[1]);
            Assert.Equal(expected, Global.GetFlag("vanilla pair"));
            Assert.Equal("no pair de most score", g.Draw.left_title);
            Tap(g, "most", "rightmenu");
            Assert.Equal("vanilla . " + score, Lines(g.Draw.left_message_text)[0]);
            Tap(g, "again");
            Assert.Equal("0 score", Up(g)[1]);
            Assert.Equal("take", g.Row(0));
            Tap(g, "leave", "rightmenu");
            Assert.Equal("no pair", g.Draw.current_page);
        }

        // ---- explorer by word ----

        // Start enters the village; the warehouse is locked and moving is refused without a
        // weapon; the warrior gives the key, the sailor the sea graph, the warehouse the weapon;
        // property shows the clicked item's info; then hotdir moves to the capital.
        [Fact]
        public void ExplorerKeyWeaponGraphAndCapital()
        {
            var g = Open("explorer by word");
            Assert.Equal("explorer by word", Title(g));
            Tap(g, "start");
            Assert.Equal("village", Title(g));
            Assert.Equal("talk move property warehouse", g.Row(1));
            string Left() => string.Join(" newline ", Lines(g.Draw.left_message_text));
            Tap(g, "warehouse");
            Assert.Equal("warehouse be close by lock", Left());
            Tap(g, "move");
            Tap(g, "hotdir");
            Assert.Equal("monster be out village you cannot leave without weapon", Left());
            Assert.Equal("village", Title(g));
            Tap(g, "talk");
            Assert.Equal("sailor warrior farmer", g.Row(0));
            Tap(g, "warrior");
            Assert.EndsWith("you gain key", Left());
            Tap(g, "move");
            Tap(g, "hotdir");
            Assert.Equal("village", Title(g));
            Tap(g, "talk");
            Tap(g, "warrior");
            Assert.StartsWith("warrior talk . you cannot leave village without weapon", Left());
            Tap(g, "sailor");
            Assert.EndsWith("newline you gain graph", Left());
            Tap(g, "warehouse");
            Assert.EndsWith("newline you gain weapon", Left());
            Tap(g, "property");
            Assert.Equal("key graph weapon", g.Row(0));
            Tap(g, "graph");
            Assert.StartsWith("capital de hotdir be village newline capital de colddir be dark tower", Left());
            Tap(g, "move");
            Tap(g, "hotdir");
            Assert.Equal("you move to", Left());
            Assert.Equal("", Title(g));
            Assert.Equal("empty place", string.Join(" ", Up(g)));
            // again starts a new exploration.
            Tap(g, "again", "rightmenu");
            Assert.Equal("explorer by word", Title(g));
        }

        // ---- Shapes2D behaviours in the demo scene ----

        // The demo screen's camera (x, y, size) and its shapes (x, y, scale x and y, alpha, start
        // and end angle), as numbers.
        static (float[] camera, List<float[]> shapes) Demo(Host h)
        {
            float[] Nums(string l) => Regex.Matches(l, @"-?\d+\.\d+").Select(m => float.Parse(m.Value, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
            string[] lines = h.Screen().Split('\n');
            return (Nums(lines.First(l => l.StartsWith("camera "))), lines.Where(l => l.StartsWith("shape ")).Select(Nums).ToList());
        }

        static void Run(Host h, string command) => Assert.True(h.Execute(command), command);

        // PacMan's mouth opens to 20 degrees and closes again; a press spawns a tap ring that grows,
        // fades and goes; a drag pans the camera with the pointer; a double click zooms to 1 and
        // another back to 7.35.
        [Fact]
        public void DemoPacmanTapEffectDragAndZoom()
        {
            var h = new Host(true);
            h.Start();
            var angles = new List<float>();
            for (int i = 0; i < 40; i++)
            {
                Run(h, "wait 0.05");
                float[] pac = Demo(h).shapes.Single(s => s[0] == -3 && s[1] == 0);
                Assert.Equal(360, pac[5] + pac[6], 2);
                angles.Add(pac[5]);
            }
            int open = angles.IndexOf(angles.Max());
            Assert.Equal(20, angles[open], 2);
            Assert.Contains(angles.Skip(open), a => a < 1);
            Run(h, "down 4 2");
            Run(h, "up");
            float[] ring = Demo(h).shapes.Single(s => s[0] == 4 && s[1] == 2);
            Assert.True(ring[2] < 1.1f && ring[4] > 0.9f, string.Join(" ", ring));
            Run(h, "wait 0.75");
            ring = Demo(h).shapes.Single(s => s[0] == 4 && s[1] == 2);
            Assert.InRange(ring[2], 1.7f, 1.85f);
            Assert.InRange(ring[4], 0.4f, 0.55f);
            Run(h, "wait 1");
            Assert.DoesNotContain(Demo(h).shapes, s => s[0] == 4 && s[1] == 2);
            Assert.Equal(new[] { 0f, 0f, 7.35f }, Demo(h).camera);
            Run(h, "down 0 0");
            Run(h, "move 2 1");
            Run(h, "up");
            Assert.Equal(new[] { -2f, -1f, 7.35f }, Demo(h).camera);
            Run(h, "wait 0.5");
            Run(h, "down 1 1");
            Run(h, "up");
            Run(h, "down 1 1");
            Run(h, "up");
            Assert.Equal(1f, Demo(h).camera[2]);
            Run(h, "wait 0.5");
            Run(h, "down 1 1");
            Run(h, "up");
            Run(h, "down 1 1");
            Run(h, "up");
            Assert.Equal(7.35f, Demo(h).camera[2]);
        }

        // ---- rules the games rest on ----

        // UnderstandCheck keeps each stage's rule, as Solution words it, on all 343 triples of 1
        // to 7; NewTest deals seven triples of 1 to 7 with both answers among them; Example gives a
        // keeping triple, then a breaking one.
        [Fact]
        public void UnderstandSevenLevels()
        {
            for (int lv = 1; lv <= 7; lv++)
            {
                for (int a = 1; a <= 7; a++)
                    for (int b = 1; b <= 7; b++)
                        for (int c = 1; c <= 7; c++)
                            Assert.True(Rule[lv](a, b, c) == Understand.UnderstandCheck(new List<int> { a, b, c }, lv), "stage " + lv + ": " + a + " " + b + " " + c);
                for (int seed = 0; seed < 20; seed++)
                {
                    UnityEngine.Random.InitState(seed);
                    List<List<int>> test = Understand.NewTest(lv);
                    Assert.Equal(7, test.Count);
                    Assert.All(test, t => Assert.True(t.Count == 3 && t.All(n => n >= 1 && n <= 7)));
                    Assert.Contains(test, t => Rule[lv](t[0], t[1], t[2]));
                    Assert.Contains(test, t => !Rule[lv](t[0], t[1], t[2]));
                    List<List<int>> ex = Understand.Example(lv);
                    Assert.True(ex.Count == 2 && ex.All(t => t.All(n => n >= 1 && n <= 7)));
                    Assert.True(Rule[lv](ex[0][0], ex[0][1], ex[0][2]));
                    Assert.False(Rule[lv](ex[1][0], ex[1][1], ex[1][2]));
                }
            }
        }

        // Card n is shape n % 7 on line n / 7. A hand wins when each neighbouring pair lies in a
        // valid triple (same shape, same line, or lines rising or falling by one): runs and chains
        // of triples linked by a shared card win, one broken link loses. HandValue gives a win
        // 1000000 and otherwise scores each pair: 12 inside two triples, 10 inside one, 3 for the
        // same shape, the same line or lines one apart (+2 for the same shape on lines one apart),
        // 2 for lines two apart; a single unscored pair costs 0 to 4.
        [Fact]
        public void PlanetCardVictoryAndHandValue()
        {
            var g = new Game();
            Draw d = g.Draw;
            var wins = new[]
            {
                new List<int> { 0, 8, 16, 24, 32, 40, 48, 47, 46 },   // lines rising, then line 6
                new List<int> { 46, 47, 48, 40, 32, 24, 16, 8, 0 },   // line 6, then lines falling
                new List<int> { 0, 1, 2, 9, 16, 17, 18, 25, 32 },     // line, shape, line, shape linked
            };
            foreach (List<int> hand in wins)
            {
                Assert.True(d.SevenCheckVictory(hand), string.Join(" ", hand));
                Assert.Equal(1000000, d.HandValue(hand));
            }
            var broken = new List<int> { 0, 1, 2, 9, 16, 17, 18, 25, 40 };   // 18 25 40 is no triple
            Assert.False(d.SevenCheckVictory(broken));
            Assert.Equal(71, d.HandValue(broken));
            // 10 + 12 x 4 + 10, then 6 and 15 two lines apart 2, 15 and 29 the same shape 3.
            Assert.Equal(73, d.HandValue(new List<int> { 0, 1, 2, 3, 4, 5, 6, 15, 29 }));
            // Two unscored pairs (21 48, 31 4) cost nothing; 3 + 3 + (3 + 2) + 3 + 3 + 3.
            Assert.Equal(20, d.HandValue(new List<int> { 21, 48, 27, 24, 31, 4, 13, 41, 37 }));
            for (int i = 0; i < 20; i++)
                Assert.InRange(d.HandValue(new List<int> { 0, 1, 2, 3, 4, 5, 6, 15, 44 }), 66, 70);
        }

        // The opponent takes a discard that completes its hand and the player loses; when the
        // deck's last card is played without a win the game ties.
        [Fact]
        public void PlanetCardLoseAndTie()
        {
            var g = Open("1e1 planet card");
            Draw d = g.Draw;
            // The opponent lacks only metal 1e1 (44), which the player holds and gives.
            d.sevenp1 = new List<int> { 0, 7, 14, 21, 28, 35, 42, 43, 3 };
            d.sevenp2 = new List<int> { 44, 1, 9, 17, 26, 33, 40, 12, 6 };
            d.sevendiscard = 5;
            Redraw(g);
            Tap(g, g.FirstShown(a => a.extra_info == "(discard)"));
            Tap(g, HandCard(g, 0));
            Tap(g, HandCard(g, 1));
            Assert.True(Says(g, "you give metal 1e1"));
            g.Do("wait 1");
            Assert.Equal("1e1 planet card . fail", Title(g));
            Assert.True(Says(g, "opponent take you give de card"));
            Assert.False(Global.GetWin("1e1 planet card"));
            Tap(g, "again", "rightmenu");
            d.sevendeck.RemoveRange(1, d.sevendeck.Count - 1);
            Redraw(g);
            Tap(g, g.FirstShown(a => a.extra_info == "(deck)"));
            Tap(g, HandCard(g, 0));
            Tap(g, HandCard(g, 0));
            Assert.Equal("1e1 planet card . tie", Title(g));
        }

        // Every puzzle of both sizes has exactly one choice of liars under which each clue, read
        // as printed, is true exactly when its speaker is honest, and it is the stored solution;
        // across the puzzles every kind of clue appears.
        [Fact]
        public void LiarPuzzlesHaveOneSolution()
        {
            var kinds = new HashSet<string>();
            for (int seed = 0; seed < 60; seed++)
            {
                UnityEngine.Random.InitState(seed);
                foreach (var (n, l) in new[] { (5, 2), (7, 3) })
                {
                    var liar = new Liar(n, l);
                    List<string> clues = liar.clues.Select(c => c.Print()).ToList();
                    Assert.Equal(Enumerable.Range(0, n).Select(i => "p" + (i + 1)), clues.Select(c => c.Split(' ')[0]));
                    Assert.Equal(liar.solution, Solutions(clues, l).Single());
                    foreach (string c in clues)
                        kinds.Add(Regex.Replace(c, @"^p\d talk . |p\d( \.| and)? ", ""));
                }
            }
            Assert.Equal(new[] { "be different", "be honestperson", "be liar", "be same", "exact have 1 liar", "exact have 2 liar", "have no less 1 liar", "have no more 1 liar", "me be honestperson" }, kinds.OrderBy(k => k));
        }

        // Each variant has boards of 25 cells holding traps and hidden safe cells; Checkwin wants
        // exactly the trap cells marked trap, "no" marks counting as none; vanilla, liar and
        // compare clues are what their rules give, and a vanilla board has one trap layout only.
        [Fact]
        public void DetrapCheckwinAndBoards()
        {
            new Game();
            foreach (string key in MV.variants.Keys)
            {
                Assert.True(MV.board[key].Count >= 2, key);
                for (int k = 0; k < 2 * MV.board[key].Count; k++)
                {
                    MV.NewBoard(key);
                    int[] b = MV.current_board;
                    Assert.True(b.Length == 25 && b.All(v => v >= -3) && b.Contains(-2), key);
                    Assert.Equal(b.Count(v => v == -3), MV.minecnt);
                    Assert.True(MV.minecnt > 0, key);
                    Assert.False(MV.Checkwin());
                    for (int i = 0; i < 25; i++)
                        MV.isMine[i] = b[i] == -3 ? 2 : b[i] == -2 ? 1 : 0;
                    Assert.True(MV.Checkwin(), key);
                    int safe = Array.IndexOf(b, -2), trap = Array.IndexOf(b, -3);
                    MV.isMine[safe] = 2;
                    Assert.False(MV.Checkwin());
                    MV.isMine[safe] = 0;
                    MV.isMine[trap] = 1;
                    Assert.False(MV.Checkwin());
                }
            }
            int[] Near(int i) => Enumerable.Range(0, 25).Where(j => j != i && Math.Abs(j / 5 - i / 5) <= 1 && Math.Abs(j % 5 - i % 5) <= 1).ToArray();
            int Traps(int[] b, int i) => Near(i).Count(j => b[j] == -3);
            foreach (int[] b in MV.board["[V]"])
            {
                Assert.All(Enumerable.Range(0, 25).Where(i => b[i] >= 0), i => Assert.Equal(Traps(b, i), b[i]));
                // Every layout of the board's trap count over its hidden cells that fits the clues.
                int[] hidden = Enumerable.Range(0, 25).Where(i => b[i] <= -2).ToArray();
                int fits = 0;
                void Try(int from, int left, int[] t)
                {
                    if (left == 0)
                    {
                        if (Enumerable.Range(0, 25).All(i => b[i] < 0 || Traps(t, i) == b[i]))
                            fits++;
                        return;
                    }
                    for (int h = from; h <= hidden.Length - left; h++)
                    {
                        t[hidden[h]] = -3;
                        Try(h + 1, left - 1, t);
                        t[hidden[h]] = -2;
                    }
                }
                Try(0, b.Count(v => v == -3), b.Select(v => v == -3 ? -2 : v).ToArray());
                Assert.Equal(1, fits);
            }
            foreach (int[] b in MV.board["[1L]"])
                Assert.All(Enumerable.Range(0, 25).Where(i => b[i] >= 0), i => Assert.Equal(1, Math.Abs(Traps(b, i) - b[i])));
            foreach (int[] b in MV.board["[LESS]"])
                Assert.All(Enumerable.Range(0, 25).Where(i => b[i] >= 0), i => Assert.Equal(Math.Min(Traps(b, i), Near(i).Length - Traps(b, i)), b[i]));
        }

        // One round of the arena from set careers, blood, energy and actions (0 enlarge, 1 defend,
        // 2 parry, 3 small, 4 big, 5 most); the blood and energy line it shows after.
        static string Fight(Game g, string c0, string c1, int a0, int a1, int hp0, int mp0, int hp1, int mp1, bool storm = false)
        {
            Draw d = g.Draw;
            d.arena_player[0] = c0;
            d.arena_player[1] = c1;
            d.arena_hp[0] = hp0;
            d.arena_mp[0] = mp0;
            d.arena_hp[1] = hp1;
            d.arena_mp[1] = mp1;
            d.arena_newact[0] = a0;
            d.arena_newact[1] = a1;
            d.storm_attack = storm;
            d.arena_prev_move = "fight";
            Redraw(g);
            return Up(g)[1];
        }

        // Each action pays its price; the higher action attacks: small, big and most destroy 1, 2
        // and 3 blood of an enlarger, defend stops small and big but not most, parry hurts the
        // attacker by 1, a bigger attack beats a smaller; enlarge takes 2 energy unless attacked;
        // the same attack cancels; then the careers' skills; energy stops at 7, blood at 0.
        [Fact]
        public void ArenaDamage()
        {
            var g = Open("hero de arena");
            Career(g, "big size");
            string b = "big size";
            var rounds = new (string c0, string c1, int a0, int a1, int hp0, int mp0, int hp1, int mp1, bool storm, int[] after)[]
            {
                (b, b, 0, 0, 5, 2, 5, 2, false, new[] { 5, 4, 5, 4 }),          // both enlarge
                (b, b, 3, 0, 5, 5, 5, 5, false, new[] { 5, 4, 4, 5 }),          // small on enlarge
                (b, b, 4, 0, 5, 5, 5, 5, false, new[] { 5, 2, 3, 5 }),          // big on enlarge
                (b, b, 5, 0, 5, 5, 5, 5, false, new[] { 5, 0, 2, 5 }),          // most on enlarge
                (b, b, 3, 1, 5, 5, 5, 5, false, new[] { 5, 4, 5, 5 }),          // defend stops small
                (b, b, 4, 1, 5, 5, 5, 5, false, new[] { 5, 2, 5, 5 }),          // defend stops big
                (b, b, 5, 1, 5, 5, 5, 5, false, new[] { 5, 0, 2, 5 }),          // most goes through defend
                (b, b, 0, 1, 5, 2, 5, 5, false, new[] { 5, 4, 5, 5 }),          // enlarge beside defend
                (b, b, 0, 2, 5, 2, 5, 5, false, new[] { 5, 4, 5, 3 }),          // enlarge beside parry
                (b, b, 3, 2, 5, 5, 5, 5, false, new[] { 4, 4, 5, 3 }),          // parry hurts small
                (b, b, 5, 2, 5, 5, 5, 5, false, new[] { 4, 0, 5, 3 }),          // parry hurts most
                (b, b, 4, 3, 5, 5, 5, 5, false, new[] { 5, 2, 3, 4 }),          // big beats small
                (b, b, 3, 3, 5, 5, 5, 5, false, new[] { 5, 4, 5, 4 }),          // same attack cancels
                ("arena leader", b, 3, 3, 5, 5, 5, 5, false, new[] { 5, 4, 4, 4 }), // leader's lands
                (b, "cat", 3, 2, 5, 5, 4, 5, false, new[] { 4, 4, 5, 3 }),      // cat's parry cures 1
                ("angry monster", b, 3, 0, 2, 5, 5, 5, false, new[] { 2, 4, 3, 5 }), // 1 more at 2 blood
                ("storm", b, 3, 0, 5, 5, 5, 5, true, new[] { 5, 4, 3, 5 }),     // 1 more after attacking
                ("iceland assassin", b, 3, 0, 5, 5, 5, 5, false, new[] { 5, 4, 4, 4 }), // also 1 energy
                (b, "rock", 3, 0, 5, 5, 5, 5, false, new[] { 5, 4, 4, 7 }),     // rock enlarges anyway
                (b, b, 0, 0, 5, 6, 5, 6, false, new[] { 5, 7, 5, 7 }),          // energy stops at 7
                (b, b, 5, 0, 5, 5, 1, 5, false, new[] { 5, 0, 0, 5 }),          // blood stops at 0
            };
            foreach (var r in rounds)
            {
                string shown = Fight(g, r.c0, r.c1, r.a0, r.a1, r.hp0, r.mp0, r.hp1, r.mp1, r.storm);
                int[] a = r.after;
                Assert.True(Word(a[0]) + " blood . " + Word(a[1]) + " energy . . " + Word(a[2]) + " blood . " + Word(a[3]) + " energy" == shown,
                    r.c0 + " " + r.a0 + " vs " + r.c1 + " " + r.a1 + ": " + shown);
            }
            Assert.Equal("hero de arena . win", Title(g));
            Fight(g, "storm", b, 3, 1, 5, 5, 5, 5);
            Assert.True(g.Draw.storm_attack);
            Fight(g, "storm", b, 1, 3, 5, 5, 5, 5);
            Assert.False(g.Draw.storm_attack);
        }

        // A round without a pair scores its sum (the open round too), a paired round 0; trader
        // adds each scoring round's card amount, warrior each paired round's, farmer the square
        // of the scoring rounds, artist the best round. Take alone on an empty round, stop alone
        // at seven cards. The sixth round ends the game, saves a better most score, wins at 49.
        [Fact]
        public void NoPairScoring()
        {
            var g = Open("no pair");
            Tap(g, g.FirstShown(a => a.sector == "righttextdown" && a.line_str.StartsWith("vanilla .")));
            Draw d = g.Draw;
            string Score(int n) => Lines(Global.ParseString(n + " score")).Single();
            foreach (var (career, score) in new[] { ("vanilla", 24), ("trader", 30), ("warrior", 26), ("farmer", 33), ("artist", 42) })
            {
                d.career = career;
                d.nopair_history = new List<List<int>> { new List<int> { 2, 3 }, new List<int> { 4, 4 }, new List<int> { 5, 6, 7 }, new List<int> { 1 } };
                Redraw(g);
                Assert.Equal(Score(score), Up(g)[1]);
                Assert.Equal("take stop", g.Row(0));
            }
            d.career = "vanilla";
            d.nopair_history = new List<List<int>> { new List<int> { 1, 2, 3, 4, 5, 6, 7 } };
            Redraw(g);
            Assert.Equal("stop", g.Row(0));
            d.nopair_history.Add(new List<int>());
            Redraw(g);
            Assert.Equal("take", g.Row(0));
            d.nopair_history = new List<List<int>> { new List<int> { 7, 6, 5 }, new List<int> { 7, 6 }, new List<int> { 7, 5 }, new List<int> { 6, 5 }, new List<int> { 7, 4 }, new List<int>() };
            Redraw(g);
            Assert.Equal(Score(65) + " . most score", Up(g)[1]);
            Assert.Equal(65, Global.GetFlag("vanilla pair"));
            Assert.True(Global.GetWin("no pair"));
            Tap(g, "again");
            d.nopair_history = new List<List<int>> { new List<int> { 7 }, new List<int> { 6 }, new List<int> { 5 }, new List<int> { 4 }, new List<int> { 3, 3 }, new List<int>() };
            Redraw(g);
            Assert.Equal(Score(22) + " . game end", Up(g)[1]);
            Assert.Equal(65, Global.GetFlag("vanilla pair"));
        }
    }
}
