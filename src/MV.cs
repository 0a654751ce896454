/*
 * Runs a 5×5 trap-finding puzzle over boards loaded from text assets. Init must run first: it
 * reads every TextAsset in the 14mv resource folder and files it under each variant whose tag
 * appears in the asset's name. NewBoard then picks a board for the current variant and resets the
 * player's marks, GetBoard and GetAns render the grid as space-separated text rows, and GetInfo
 * and Checkwin report progress. All state is static and shared, so only one puzzle is active at a
 * time.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;
public static class MV
{
    /// <summary>
    /// Maps each variant tag, as it appears in asset names, to a short display name; Init uses
    /// these keys to find boards, and variant_rule needs the same keys for GetInfo.
    /// </summary>
    public static Dictionary<string, string> variants = new Dictionary<string, string>{
        {"[V]", "vanilla"},
        {"[1T]", "disconnect"},
        {"[1S]","snake"},
        {"[1Q]","least"},
        {"[AQ]","most"},
        {"[1D]","pair"},
        {"[AD]","first"},
        {"[AC]","twilight"},
        {"[1L]","liar"},
        {"[LESS]","compare"},
        {"[AU']","vertical"},
        {"[2D]","rise"},
        {"[AL]","mult"},
        {"[2A]","area"},
        {"[1E]","eyesight"}
    };
    public static Dictionary<string, string> variant_rule = new Dictionary<string, string>{
        {"[V]", "vanilla . basic detrap"},
        {"[1T]", "disconnect . 3 trap cannot connect by orthogonal or diagonal"},
        {"[1S]","snake . all trap join into single snake . snake be no touch self de orthogonal join de trap sequence"},
        {"[1Q]","least . each 2 horizontal and 2 vertical de square have no less 1 trap"},
        {"[AQ]","most . each 2 horizontal and 2 vertical de square have no more 2 trap"},
        {"[1D]","pair . trap join into orthogonal connect de pair and no touch other pair"},
        {"[AD]","first . each line have no less 1 trap . each line de most left trap de horizontal coordinate be different"},
        {"[AC]","twilight . all trap join by orthogonal connect . all no trap join by orthogonal connect"},
        {"[1L]","liar . number be real trap amount plus 1 or minus 1"},
        {"[LESS]","compare . number be trap amount and no trap amount de less amount"},
        {"[AU']","vertical . vertical near number de trap reverse count by 2 trap"},
        {"[2D]","rise . number count trap amount in 3 horizontal and 3 vertical de square with center in this number de up space"},
        {"[2A]","area . number count orthogonal connect de trap orthogonal join ness de area de plusness"},
        {"[AL]","mult . each line de most left trap reverse count by 3 trap"},
        {"[1E]","eyesight . number count self can see de no trap space by orthogonal direction . trap prevent eyesight"}
    };
    /// <summary>
    /// Boards per variant tag, each an array of 25 cell codes in row-major order: -1, -2 and -3
    /// come from the tokens Q, q and f, and non-negative values are clue numbers.
    /// </summary>
    public static Dictionary<string, List<int[]>> board = new Dictionary<string, List<int[]>>();
    /// <summary>
    /// Snapshots of isMine taken by Backup; cleared by Init and by every NewBoard.
    /// </summary>
    public static List<int[]> prev = new List<int[]>();
    public static string current_variant;
    public static int[] current_board;
    /// <summary>
    /// Player marks per cell: 0 is unmarked, 1 is marked "no", 2 is marked "trap". mineSolution holds
    /// the solution (true on -3 cells).
    /// </summary>
    public static int[] isMine;
    public static bool[] mineSolution;
    public static int minecnt = 0;
    public static string state = "";
    /// <summary>
    /// Index of the last board chosen, used by NewBoard to avoid picking it twice in a row.
    /// </summary>
    public static int prevn = 0;
    public static void Backup()
    {
        // Cloned so later edits to isMine do not change the saved snapshot.
        prev.Add((int[])isMine.Clone());
    }
    public static void Init()
    {
        TextAsset[] board_assets = Resources.LoadAll<TextAsset>("14mv");
        foreach (string variant in variants.Keys)
        {
            // Every variant gets an empty list first, so later lookups find a list even if no
            // asset matches it.
            board[variant] = new List<int[]>();
        }
        prev = new List<int[]>();

        foreach (var asset in board_assets)
        {
            foreach(string variant in variants.Keys)
            {
                // Containment test, so one asset is added to every variant whose tag appears in
                // its name.
                if (asset.name.Contains(variant))
                {
                    int[] cells = new int[25];

                    // Tokens are split on newlines or tabs with empty entries dropped, so blank
                    // lines and repeated tabs do not shift cells.
                    string[] tokens = asset.text.Split(new char[] { '\n', '\t' },System.StringSplitOptions.RemoveEmptyEntries);

                    int cell_index = 0;
                    foreach (string s in tokens)
                    {
                        // Only the first 25 tokens are read; extra tokens are counted but ignored,
                        // and a file with fewer leaves the remaining cells at 0.
                        if (cell_index < 25)
                        {
                            if (s == "Q")
                            {
                                cells[cell_index] = -1;
                            }
                            else if (s == "q")
                            {
                                cells[cell_index] = -2;
                            }
                            else if (s == "f")
                            {
                                cells[cell_index] = -3;
                            }
                            else
                            {
                                // Takes the trailing digits of the token, so a token such as x5
                                // yields 5; a token without trailing digits leaves the cell at 0
                                // and is logged.
                                Match match = Regex.Match(s, @"\d+$");
                                if (match.Success)
                                {
                                    cells[cell_index] = int.Parse(match.Value);
                                }
                                else
                                {
                                    Debug.Log("unknown symbol " + s + "\n" + asset.name);
                                }
                            }

                        }
                        cell_index++;
                    }
                    board[variant].Add(cells);
                }
            }
            
        }
    }

    public static string NewBoard(string variant = "")
    {
        if (variant != "")
        {
            current_variant = variant;
        }

        // Random.Range with int bounds excludes the max, so newn is a valid index. A repeat of the
        // last pick steps to the next index, wrapping: with 4 boards and prevn 3, a roll of 3
        // becomes 0.
        int newn = UnityEngine.Random.Range(0, board[current_variant].Count);
        if (newn == prevn)
        {
            newn = (prevn + 1) % board[current_variant].Count;
        }
        prevn = newn;
        current_board = board[current_variant][newn];
        // Fresh arrays start all unmarked; the trap count is the number of -3 cells.
        isMine = new int[25];
        mineSolution = new bool[25];
        minecnt = 0;
        for (int i = 0; i < 25; i++)
        {
            isMine[i] = 0;
            mineSolution[i] = false;
            if (current_board[i] == -3)
            {
                mineSolution[i] = true;
                minecnt++;
            }
        }
        prev = new List<int[]>();
        return GetBoard();
    }

    public static string GetBoard()
    {
        string s = "";
        for(int i = 0; i < 25; i++)
        {
            // Numbers of at least 8 that are not multiples of 7 get an n prefix: 9 renders as n9,
            // 14 as 14, 5 as 5.
            if (current_board[i] >= 8 && (current_board[i] % 7) != 0)
            {
                s += "n" + current_board[i].ToString() + " ";
            }
            else if (current_board[i] >= 0)
            {
                s += current_board[i].ToString() + " ";
            }
            else if (current_board[i] == -1)
            {
                s += "space ";
            }
            else
            {
                // Remaining cells (-2 and -3) are the ones to solve; both show the player's mark,
                // so the two codes look alike on screen.
                if (isMine[i] == 0)
                {
                    s += ". ";
                }
                else if (isMine[i] == 1)
                {
                    s += "no ";
                }
                else
                {
                    s += "trap ";
                }
            }

            // After every fifth cell (i = 4, 9, ...) a row break token is added.
            if (i % 5 == 4)
            {
                s += " newline ";
            }
        }
        return s;
    }
    /// <summary>
    /// Renders like GetBoard except that unsolved cells show the solution instead of the player's
    /// mark.
    /// </summary>
    public static string GetAns()
    {
        string s = "";
        for (int i = 0; i < 25; i++)
        {
            if (current_board[i] >= 8 && (current_board[i] % 7) != 0)
            {
                s += "n" + current_board[i].ToString() +" ";
            }
            else if (current_board[i] >= 0)
            {
                s += current_board[i].ToString() + " ";
            }
            else if (current_board[i] == -1)
            {
                s += "space ";
            }
            else
            {
                if (!mineSolution[i])
                {
                    s += "no ";
                }
                else
                {
                    s += "trap ";
                }
            }

            if (i % 5 == 4)
            {
                s += " newline ";
            }
        }

        return s;
    }
    public static string GetInfo()
    {
        // Remaining is total traps minus cells marked as traps, so it goes negative if more traps
        // are marked than exist.
        return variant_rule[current_variant] + " newline trap de amount be " + minecnt.ToString() + " . remain be " + (minecnt - PlacedMine()).ToString();
    }
    public static int PlacedMine()
    {
        int n = 0;
        for (int i = 0; i < 25; i++)
        {
            if (isMine[i] == 2)
            {
                n++;
            }
        }
        return n;
    }

    /// <summary>
    /// Only trap marks (2) matter: a win needs every -3 cell marked 2 and no other cell marked 2,
    /// while cells marked no (1) and unmarked cells count alike.
    /// </summary>
    public static bool Checkwin()
    {
        for (int i = 0; i < 25; i++)
        {
            if (isMine[i] == 2 && !mineSolution[i])
            {
                return false;
            }
            if (isMine[i] != 2 && mineSolution[i])
            {
                return false;
            }
        }
        return true;
    }




}
