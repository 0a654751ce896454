/*
 * Lays out token lists as alien characters on the shared alien_slots grid, page by page, with
 * underlines, rectangles, highlights and button data; it also classifies the current page by
 * current_page and the depth of parent_page. It runs a nine-card game on a 49-card deck, with a
 * greedy opponent that scores every way to swap one card into its hand. It also advances idle
 * income from elapsed real time, drops the render rate after half a second without input, and
 * builds the completion summary text. Write appends to the shared selected and slots lists and
 * updates leftpagenum or rightpagenum, which it picks by sec and the current page.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using Newtonsoft.Json.Linq;
using System;
using System.IO.Compression;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
public partial class Draw : MonoBehaviour
{
    /// <summary>
    /// Menu pages are recognised by how deep parent_page is: with "message from mankind" in the
    /// path, a depth of 2 or less is a menu. One level deeper (depth 3) is what
    /// CurrentPageIsMessage treats as a message.
    /// </summary>
    public bool CurrentPageIsMenu()
    {
        if (parent_page.Contains("plural science de book") && parent_page.Count <= 3)
        {
            return true;
        }
        if (parent_page.Contains("optional science") && parent_page.Count <= 3)
        {
            return true;
        }
        if (parent_page.Contains("message from mankind") && parent_page.Count <= 2)
        {
            return true;
        }
        if (parent_page.Contains("game creator de graph") && parent_page.Count <= 2)
        {
            return true;
        }
        if (current_page == "small game")
        {
            return true;
        }
        if (current_page == "page mark ness" && parent_page.Count == 2)
        {
            return true;
        }
        // The writing page counts as a menu only while no notebook is chosen, that is while
        // current_notebook is empty.
        if(current_page =="page for write"&&current_notebook == "")
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Mirrors CurrentPageIsMenu one level deeper: the book paths give a message at depth 4, and
    /// the other listed paths at depth 3.
    /// </summary>
    public bool CurrentPageIsMessage()
    {
        // "last riddle" is excluded before any depth test, so it is never a message, whatever its
        // path.
        if(current_page == "last riddle")
        {
            return false;
        }
        if (parent_page.Contains("plural science de book") && parent_page.Count == 4)
        {
            return true;
        }
        if (parent_page.Contains("optional science") && parent_page.Count == 4)
        {
            return true;
        }
        if (parent_page.Contains("message from mankind") && parent_page.Count == 3)
        {
            return true;
        }
        if (parent_page.Contains("game creator de graph") && parent_page.Count == 3)
        {
            return true;
        }
        if (parent_page.Contains("page mark ness") && parent_page.Count == 3)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Any page whose name contains "riddle" counts, including "last riddle". The one exception is
    /// "bonus arithmetic riddle".
    /// </summary>
    public bool CurrentPageIsRiddle()
    {
        return current_page.Contains("riddle") && current_page != "bonus arithmetic riddle";
    }
    /// <summary>
    /// Any depth inside either science book path counts, unlike the depth-limited menu and message
    /// checks.
    /// </summary>
    public bool CurrentPageIsBook()
    {
        if (parent_page.Contains("plural science de book"))
        {
            return true;
        }
        if (parent_page.Contains("optional science"))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Turns text into Write's token list. Each line break becomes its own "newline" token. For
    /// example "a\nb" becomes "a newline b", which gives the tokens a, newline, b.
    /// </summary>
    public List<string> SplitString(string text)
    {
        List<string> res = new List<string> { };
        text = text.Replace("\n", " newline ");
        foreach (string w in text.Split(" "))
        {
            // Runs of spaces split into empty pieces, and these are dropped here. Only the space
            // character splits, so a tab between two words keeps them in one token.
            if (!string.IsNullOrWhiteSpace(w))
            {
                res.Add(w);
            }
        }
        return res;
    }
    /// <summary>
    /// Tokenises the string with SplitString and passes the result to the list overload. The
    /// r_nospacing assignment is repeated there, so either entry point records it.
    /// </summary>
    public List<AlienCharacter> Write(string s, int maxx, int xx, int yy, bool isLeft, bool isUp, bool showTranslation, float width, string sec, float rescale = 1, bool nospacing = false, int maxline = 10, int currentpage = 0)
    {
        if (sec == "righttextdown")
        {
            r_nospacing = nospacing;
        }
        return Write(SplitString(s), maxx, xx, yy, isLeft, isUp, showTranslation, width, sec, rescale, nospacing, maxline, currentpage);
    }
    /// <summary>
    /// Draws tokens onto alien_slots at column xx+fx and row yy+fy, and returns the characters it
    /// drew. Only tokens on page currentpage are drawn, but every token still moves the cursor, so
    /// positions stay the same whichever page is shown. Tokens with a leading marker control the
    /// layout: *, [, {, }, }}, (, ? and the words newline, newpage and notebookcursor. A "." token
    /// leaves an empty cell.
    /// </summary>
    public List<AlienCharacter> Write(List<string> s, int maxx, int xx, int yy, bool isLeft, bool isUp, bool showTranslation, float width, string sec, float rescale = 1, bool nospacing = false, int maxline = 10, int currentpage = 0)
    {
        if (sec == "righttextdown")
        {
            r_nospacing = nospacing;
        }
        //xx: the x coord of the start of the dialog box in chars, yy: the y coord of start of the dialog box in chars
        // maxx: the maximum length  of a line in  chars.
        // isLeft: The horizontal direction the text should be blovcked in. Left means it will be left aligned, when false right aligned.
        // isUp: As isLeft, but vertically
        // width: The x-location of the border.
        int loop = 0;
        // total_line counts every finished row, both newline breaks and automatic wraps, across
        // all pages.
        total_line = 0;
        List<AlienCharacter> spl = new List<AlienCharacter> { };

        int longest_line = 0;

        int line_count = 0;
        // First pass: counts how many rows the text will take, so right or bottom alignment knows
        // the block size before any drawing. cnt is the number of cells in the current line.
        int cnt = 0;
        bool isGrey = false;
        foreach (string token in s)
        {
            if (token != "newline")
            {
                if (!token.StartsWith('@'))
                {
                    // Tokens starting with '@' are not counted as cells. Every other token is
                    // counted, including control tokens and "newpage".
                    cnt += 1;
                }
            }
            else
            {
                if (cnt <= 1)
                {
                    line_count += 1;
                }
                else
                {
                    if(nospacing)
                    {
                        // Without indentation, every row holds maxx cells, so this is a ceiling
                        // division. For example, cnt=19 and maxx=10 gives 26/10 = 2 rows.
                        line_count += (cnt + maxx - 1)/maxx;
                    }
                    else
                    {
                        // Wrapped rows start one cell in, so after the first row each holds maxx-1
                        // cells; the formula works out to ceil((cnt-1)/(maxx-1)). For example,
                        // maxx=10 and cnt=19 gives 26/9 = 2 rows (10 + 9 cells). cnt=20 gives 27/9
                        // = 3 rows.
                        line_count += (cnt + maxx - 3) / (maxx - 1);
                    }
                }
                cnt = 0;

            }
            // The longest line is measured in counted tokens, without the maxx cap. Words after
            // the last "newline" add to it but not to line_count.
            if (cnt > longest_line)
            {
                longest_line = cnt;
            }
        }
        // Left alignment starts every row at column xx. Right alignment starts each row at xx
        // minus the longest line, so the block ends at xx.
        if(isLeft)
        {
            longest_line = 0;
        }
        else
        {
            longest_line = -longest_line;
        }
        int fx = longest_line; int top = 0;
        // When not isUp, the first row is raised by line_count rows and later rows step down from
        // there. The counted rows therefore end just above row yy instead of starting at it.
        if(!isUp)
        {
            top += line_count;
        }
        int fy = top;
        //fx: current x of char, fy: current Y of char. These are relative.
        //loop: How many lines have past in this page  
        int line = 0;
        int page = 0;
        string line_text = "";
        string button_name = "";
        string extra_info = "";
        int lastpage = 0;
        Vector3 underline_start = new Vector3();
        for (int i = 0; i < s.Count; i++)
        {

            // A "newpage" at the top of a page is ignored, so an explicit page break right after
            // an automatic one does not leave an empty page.
            if (s[i] == "newpage" && loop == 0)
            {
                continue;
            }
            if (s[i] == "newline" || s[i]=="newpage")
            {
                button_name = "";
                extra_info = "";
                // Closes the current line. The stored line text is trimmed, and the trailing " .
                // win" (6 characters) or " . early read" (13 characters) markers are cut off, so
                // it can be compared with the entries in Global.word_source.
                line_text = line_text.Trim();
                if (line_text.EndsWith(" . win"))
                {
                    line_text = line_text.Remove(line_text.Length - 6);
                }
                if (line_text.EndsWith(" . early read"))
                {
                    line_text = line_text.Remove(line_text.Length - 13);
                }
                isGrey = false;
                // Every character already drawn on this line gets the full line text. Characters
                // from earlier lines keep their own.
                foreach (AlienCharacter ac in spl)
                {
                    if (ac.line == line)
                    {
                        ac.line_str = line_text;
                    }
                }
                // If the marked word's sources include this exact line on the linked current page,
                // every cell of the row is highlighted, from the row start up to the last cell
                // used (fx-1).
                if (sec == "righttextdown" && marked_word != "" && Global.word_source.ContainsKey(marked_word) && Global.word_source[marked_word].Contains(line_text) && Global.link_message.ContainsKey(current_page) && page == currentpage)
                {
                    for (int j = xx + longest_line; j <= fx + xx - 1; j++)
                    {
                        alien_slots[j, fy + yy].Highlight(true);
                    }
                }
                line += 1;
                line_text = "";
                fx = longest_line;
                fy--;
                loop += 1;
                total_line++;
                // A page break returns fy to the top row, so every page reuses the same rows and
                // only the page equal to currentpage is drawn.
                if (loop >= maxline || s[i] == "newpage")
                {
                    loop = 0; fy = top; page++;
                }
                //skip lines marked with '[' while their riddle is not won
                while (i < s.Count - 1 && s[i + 1].StartsWith("["))
                {
                    // A token such as "[name]" loses its first and last character to give the
                    // riddle name. If that riddle is won, or test mode is on, the bracketed line
                    // is kept and the bracket token itself is skipped further down.
                    if (Global.GetWin(s[i + 1].Substring(1, s[i + 1].Length - 2)) || Global.test)
                    {
                        break;
                    }
                    i++;
                    // An unwon line is consumed up to its closing "newline". The while loop then
                    // checks the next line. The outer loop's i++ moves past that newline, so
                    // skipped lines use no row.
                    for (; i < s.Count && s[i] != "newline"; i++)
                    {

                    }
                }
                continue;
            }


            // Wrap check: a row is full when fx reaches maxx cells past its start. Wrapped rows
            // are indented by one cell unless nospacing is set. This runs before the control
            // tokens below are recognised, so a control token at a full row also causes a wrap.
            if (fx >= maxx+longest_line)
            {
                if(nospacing)
                {
                    fx = longest_line;
                }
                else
                {
                    fx = longest_line + 1;
                }
                fy--;
                loop += 1;
                total_line++;
                if (loop >= maxline)
                {
                    loop = 0;
                    fy = top;
                    page++;
                }
            }

            // '*' names the button for every following character until the line ends; line breaks
            // clear button_name. Like '[', '{' and '}', it takes no cell because continue skips
            // the fx increment.
            if (s[i].StartsWith('*'))
            {
                button_name = s[i].Substring(1);

                continue;
            }
            if (s[i].StartsWith("["))
            {
                continue;
            }
            // '{' records the bottom-left corner of the next cell. The matching '}' or '}}' draws
            // the underline to the bottom-right corner of the last cell used (fx-1). The two
            // differ only in the extra argument passed to DrawLineRenderer.
            if (s[i]=="{")
            {
                underline_start = alien_slots[fx + xx, fy + yy].sp.transform.position + new Vector3(-0.45f, -0.92f);
                continue;
            }
            if (s[i] == "}")
            {
                Vector3 underline_end = alien_slots[fx + xx-1, fy + yy].sp.transform.position + new Vector3(0.45f, -0.92f);
                if(page==currentpage)
                {
                    selected.Add(DrawLineRenderer(underline_start, underline_end));
                }
                continue;
            }
            if (s[i] == "}}")
            {
                Vector3 underline_end = alien_slots[fx + xx - 1, fy + yy].sp.transform.position + new Vector3(0.45f, -0.92f);
                if (page == currentpage)
                {
                    selected.Add(DrawLineRenderer(underline_start, underline_end,0));
                }
                continue;
            }
            // The marked word is highlighted wherever it appears on the shown page. The checks
            // that follow only apply in the right menu, and there they only highlight the
            // tutorial, rule and graph entries the marked word's sources point to.
            if (marked_word != "" && s[i]==marked_word && page == currentpage)
            {
                alien_slots[fx + xx, fy + yy].Highlight(true);
            }
            //tutorial in message
            if (sec == "rightmenu" && marked_word != "" && Global.word_source.ContainsKey(marked_word) && Global.word_source[marked_word].Contains(current_page + " de tutorial") && s[i] == "tutorial")
            {
                alien_slots[fx + xx, fy + yy].Highlight(true);
            }
            if (sec == "rightmenu" && marked_word != "" && Global.word_source.ContainsKey(marked_word) && Global.word_source[marked_word].Contains(current_page + " de rule") && s[i] == "rule")
            {
                alien_slots[fx + xx, fy + yy].Highlight(true);
            }
            if (sec == "rightmenu" && marked_word != "" && Global.word_source.ContainsKey(marked_word) && Global.word_source[marked_word].Contains(current_page + " de skill graph") && s[i] == "graph")
            {
                alien_slots[fx + xx, fy + yy].Highlight(true);
            }
            if (sec == "rightmenu" && marked_word != "" && Global.word_source.ContainsKey(marked_word) && Global.word_source[marked_word].Contains("message de tutorial") && s[i] == "tutorial" && CurrentPageIsMessage() && !CurrentPageIsRiddle())
            {
                alien_slots[fx + xx, fy + yy].Highlight(true);
            }
            if(sec=="rightmenu" && marked_word != "" && Global.word_source.ContainsKey(marked_word) && Global.word_source[marked_word].Contains("riddle de tutorial") && s[i]=="tutorial" && CurrentPageIsRiddle())
            {
                alien_slots[fx + xx, fy + yy].Highlight(true);
            }
            // A "." takes a cell but draws no character. On menu-like pages in the lower right
            // text, the empty cell is underlined so entries look separated.
            if (s[i] == ".")
            {
                line_text = line_text + ". ";
                if (page == currentpage && sec == "righttextdown" && (CurrentPageIsMenu()||current_page=="home"||(current_page =="understand rule" && understand_lv==0)||current_page=="hero de arena"||(current_page=="2e1 detrap de variant"&&MV.current_variant=="")))
                {
                    selected.Add(DrawLineRenderer(alien_slots[fx + xx, fy + yy].sp.transform.position + new Vector3(-0.5f, -0.92f), alien_slots[fx + xx, fy + yy].sp.transform.position + new Vector3(0.5f, -0.92f)));
                }
            }
            else if (s[i].StartsWith("("))
            {
                if (s[i] == "(win)")
                {
                    isGrey = true;
                }
                else
                {
                    extra_info = s[i];
                }
                // Parenthesised tokens take no cell: this decrement cancels the fx += 1 at the end
                // of the loop. "(win)" greys the rest of the line, and any other such token
                // becomes extra_info for the next character drawn.
                fx -= 1;
            }
            else if (s[i].StartsWith("?"))
            {
                lastpage = page;

                // A "?"-prefixed word is drawn without the "?". A trailing "e0" is removed from
                // the drawn word, but line_text keeps the token as written.
                string word = s[i].Substring(1);
                if (word.EndsWith("e0")) { word = word.Remove(word.Length - 2); }
                //DrawAC such that: if not repeat
                if (page == currentpage)
                {
                    DrawACToSlot(fx + xx, fy + yy, word);
                    AlienCharacter alc = alien_slots[fx + xx, fy + yy];
                    spl.Add(alc);
                    alc.alien_txt = word;
                    alc.line = line;
                    alc.line_str = "";
                    alc.line_x = fx;
                    alc.line_y = fy;
                    alc.page = page;
                    alc.sector = sec;
                    alc.button = button_name;
                    // Only these "?" characters go into the shared slots list, and slot_index
                    // records their position in it. Plain words are returned in spl but not added
                    // to slots.
                    slots.Add(alc);
                    alc.slot_index = slots.Count - 1;
                    alc.extra_info = extra_info;
                    if (isGrey)
                    {
                        Debug.Log("grey");
                        alc.sp.color = DefaultColor(3);
                    }
                    else
                    {
                        alc.sp.color = DefaultColor(0);
                    }
                    
                    // A bare "?" draws no sprite but keeps an active object. Its hitbox is made
                    // 1.5 units tall and moved down by 0.25, so the blank cell can still be
                    // clicked.
                    if (s[i] == "?")
                    {
                        alc.ShowText(false);
                        line_text = line_text + ". ";
                        alc.gameObject.SetActive(true);
                        alc.sp.enabled = false;
                        //Change hitbox
                        alc.GetComponent<BoxCollider>().center = new Vector3(0, -0.25f, 0);
                        alc.GetComponent<BoxCollider>().size = new Vector3(1, 1.5f, 0.2f);
                    }
                    else
                    {
                        alc.ShowText(showTranslation);
                        alc.UpdateEarthText();
                        line_text = line_text + s[i].Substring(1) + " ";
                        alc.gameObject.SetActive(true);
                        alc.sp.enabled = true;
                        //Change hitbox
                        alc.GetComponent<BoxCollider>().center = new Vector3(0, 0, 0);
                        alc.GetComponent<BoxCollider>().size = new Vector3(1, 1, 0.2f);
                    }

                    // On "money enlarge" each "?" cell is underlined; on every other page it is
                    // outlined with a 1 by 1 rectangle.
                    if (current_page == "money enlarge")
                    {
                        selected.Add(DrawLineRenderer(alc.sp.transform.position + new Vector3(-0.45f, -0.92f), alc.sp.transform.position + new Vector3(0.45f, -0.92f),2));
                    }
                    else
                    {
                        selected.Add(DrawRectRenderer(1f, 1f, alc.sp.transform.position,2));
                    }

                    
                }
                // extra_info applies only to the next character, so it is cleared whether or not
                // that character was on the shown page.
                extra_info = "";
            }
            else
            {
                string word = s[i];
                // As with "?" words, the drawn text loses a trailing "e0", while line_text and the
                // line highlight keep the token as written.
                if(word.EndsWith("e0")) { word = word.Remove(word.Length - 2); }
                //DrawAC such that: if not repeat
                lastpage = page;
                if (page == currentpage)
                {
                    // The notebook cursor takes no cell. While a note is being edited, it is shown
                    // as a vertical line on the left edge of the cell where the next character
                    // would go.
                    if(word=="notebookcursor")
                    {
                        if(IsEditNote())
                        {
                            selected.Add(DrawLineRenderer(alien_slots[fx + xx, fy + yy].sp.transform.position + new Vector3(-0.5f, -0.5f), alien_slots[fx + xx, fy + yy].sp.transform.position + new Vector3(-0.5f, 0.5f),2));
                        }
                        extra_info = "";
                        continue;
                    }
                    DrawACToSlot(fx + xx, fy + yy, word);
                    AlienCharacter alc = alien_slots[fx + xx, fy + yy];
                    alc.Init();
                    spl.Add(alc);
                    alc.alien_txt = word;
                    alc.line = line;
                    alc.line_x = fx;
                    alc.line_y = fy;
                    if (isGrey)
                    {
                        alc.sp.color = DefaultColor(3);
                    }
                    else
                    {
                        alc.sp.color = DefaultColor(0);
                    }
                    // The same page list as the "." underline. Each character is underlined so the
                    // row reads as one clickable entry; in column 0 the line starts slightly to
                    // the right.
                    if (sec == "righttextdown" && (CurrentPageIsMenu() || current_page == "home" || (current_page == "understand rule" && understand_lv == 0) || current_page == "hero de arena" || (current_page == "2e1 detrap de variant" && MV.current_variant == "")))
                    {
                        if (fx == 0)
                        {
                            selected.Add(DrawLineRenderer(alc.sp.transform.position + new Vector3(-0.45f, -0.92f), alc.sp.transform.position + new Vector3(0.5f, -0.92f)));
                        }
                        else
                        {
                            selected.Add(DrawLineRenderer(alc.sp.transform.position + new Vector3(-0.5f, -0.92f), alc.sp.transform.position + new Vector3(0.5f, -0.92f)));
                        }
                    }
                    alc.line_str = "";
                    alc.page = page;
                    alc.sector = sec;
                    alc.button = button_name;
                    line_text = line_text + s[i] + " ";
                    alc.extra_info = extra_info;
                    alc.ShowText(showTranslation);
                    alc.UpdateEarthText();
                    alc.gameObject.SetActive(true);
                    alc.sp.enabled = true;
                    //Change hitbox
                    alc.GetComponent<BoxCollider>().center = new Vector3(0, 0, 0);
                    alc.GetComponent<BoxCollider>().size = new Vector3(1, 1, 0.2f);
                }
                else
                {
                    // If the cursor falls on a page other than the one shown in the left notebook
                    // text and a reposition was requested, the left text is hidden and redrawn.
                    // The redraw uses the cursor's page as currentpage, so the notebook follows
                    // the cursor.
                    if (word == "notebookcursor" && sec == "lefttext"&&notebook_reposition)
                    {
                        //If notebook and not the same curpage and not having been repostioned
                        foreach (AlienCharacter ac in alien_slots)
                        {
                            if (ac.sector == sec)
                            {
                                ac.gameObject.SetActive(false);
                                ac.txt.gameObject.SetActive(false);
                            }
                        }
                        // The flag is cleared before the recursive call, so the second pass cannot
                        // trigger another redraw. The outer call returns whatever the redraw
                        // returns.
                        notebook_reposition = false;
                        currentleftpage[currenttext] = page;
                        return Write(s, maxx, xx, yy, isLeft, isUp, showTranslation, width, sec, rescale, nospacing, maxline, page);
                    }
                }
                extra_info = "";

            }
            // Every drawn or skipped word moves the cursor, including words on pages that are not
            // shown, so all pages share one layout.
            fx += 1;
        }

        // The text after the last "newline" never reached the line-closing branch. It is finished
        // here with the same suffix trimming, highlight and line_str steps.
        line_text = line_text.Trim();
        if (line_text.EndsWith(" . win"))
        {
            line_text = line_text.Remove(line_text.Length - 6);
        }
        if(line_text.EndsWith(" . early read"))
        {
            line_text = line_text.Remove(line_text.Length - 13);
        }
        if (sec == "righttextdown" && marked_word != "" && Global.word_source.ContainsKey(marked_word) && Global.word_source[marked_word].Contains(line_text) && Global.link_message.ContainsKey(current_page) && page == currentpage )
        {
            for (int j = xx + longest_line; j <= fx + xx - 1; j++)
            {
                alien_slots[j, fy + yy].Highlight(true);
            }
        }
        foreach (AlienCharacter ac in spl)
        {
            if (ac.line == line)
            {
                ac.line_str = line_text;
            }
        }
        // Forces an immediate canvas layout update for the text objects that were just changed.
        Canvas.ForceUpdateCanvases();
        // lastpage is the page of the last word or "?" token, so trailing line or page breaks do
        // not add an empty page to the count. Which page counter receives it depends on sec and on
        // the current page.
        if(sec=="lefttext")
        {
            leftpagenum = lastpage;
        }
        if(current_page=="language de book")
        {
            if(sec=="righttextup")
            {
                rightpagenum = lastpage;
            }
        }
        else if (IsEditNote())
        {
            if (sec == "righttextup")
            {
                rightpagenum = lastpage;
            }
        }
        else
        {
            if(sec=="righttextdown")
            {
                rightpagenum = lastpage;
            }
        }
        return spl;
    }
    /// <summary>
    /// Fills seq7_card with a shuffled 1 to 7. Each of the first six positions is swapped with a
    /// random position in the whole array. If the result is still 1 to 7 in order, it shuffles
    /// again, so the identity order is never kept.
    /// </summary>
    public void ShuffleSeq()
    {
        for (int i = 0; i < 7; i++)
        {
            seq7_card[i] = i + 1;
        }
        for (int i = 0; i < 6; i++)
        {
            // The integer Random.Range excludes its upper bound, so other is always from 0 to 6.
            int other = UnityEngine.Random.Range(0, 7);
            int swapped = seq7_card[i];
            seq7_card[i] = seq7_card[other];
            seq7_card[other] = swapped;
        }
        for (int i = 0; i < 7; i++)
        {
            if (seq7_card[i] != i + 1) { return; }
        }
        ShuffleSeq();
    }
    /// <summary>
    /// Starts a new game with cards 0 to 48. The card's row is n/7 and its shape is n%7, as shown
    /// by DisplaySevenCard. Each position is swapped with a random one, and then the game state is
    /// reset for player1's turn.
    /// </summary>
    public void ShuffleSeven()
    {
        sevendeck = new List<int>();
        sevenp1 = new List<int>();
        sevenp2 = new List<int>();
        for (int i = 0; i < 49; i++)
        {
            sevendeck.Add(i);
        }
        for (int i = 0; i < 49; i++)
        {
            int other = UnityEngine.Random.Range(0, 49);
            int swapped = sevendeck[i];
            sevendeck[i] = sevendeck[other];
            sevendeck[other] = swapped;
        }
        // Nine cards each, dealt alternately to sevenp1 and sevenp2. One more card starts the
        // discard, which leaves 30 in the deck.
        for (int i = 0; i < 9; i++)
        {
            sevenp1.Add(SevenDealCard());
            sevenp2.Add(SevenDealCard());
        }
        sevendiscard = SevenDealCard();
        sevengamestate = "player1";
        seven_give = -1;
        seven_take = -1;
        seveninfo1 = "";
        seveninfo2 = "";
    }
    /// <summary>
    /// Takes the front card of the shuffled deck. It must not be called on an empty deck, because
    /// sevendeck[0] throws when the list is empty.
    /// </summary>
    public int SevenDealCard()
    {
        int res = sevendeck[0];
        sevendeck.RemoveAt(0);
        return res;
    }
    /// <summary>
    /// Tries every pair of a card to remove (i) and a position to insert the new card (j), 81 in
    /// all for a nine-card hand, and keeps the move with the highest HandValue.
    /// </summary>
    private (float, int, int) BestMove(List<int> hand, int newcard)
    {
        int besti = -1;
        int bestj = -1;
        float bestres = -1;
        for (int i = 0; i < 9; i++)
        {
            for (int j = 0; j < 9; j++)
            {
                List<int> newhand = new List<int>(hand);
                newhand.RemoveAt(i);
                // j is a position in the eight-card list left after the removal, so j = 8 appends
                // the new card at the end.
                newhand.Insert(j, newcard);
                // Because of >=, a tie goes to the later pair (i, j).
                if (HandValue(newhand)>= bestres)
                {
                    bestres = HandValue(newhand);
                    besti = i;
                    bestj = j;
                }
            }
        }
        return (bestres, besti, bestj);

    }
    /// <summary>
    /// The opponent, held in sevenp1, takes a turn. It takes the visible discard only if the best
    /// resulting hand is worth at least 3 more than its current hand; otherwise it draws the top
    /// deck card and makes the best swap with that.
    /// </summary>
    public void SevenEnemyMove()
    {
        float firstres = HandValue(sevenp1);
        (float bestres, int besti, int bestj) = BestMove(sevenp1, sevendiscard);
        known_card = -1;
        Debug.Log("max is" + bestres.ToString() + " current is" + firstres.ToString());
        if (bestres >= firstres + 3)
        {

            seveninfo1 = "opponent take you give de card and give " + DisplayFullSevenCard(sevenp1[besti]);
            int given_card = sevenp1[besti];
            sevenp1.RemoveAt(besti);
            sevenp1.Insert(bestj, sevendiscard);
            // known_card records a card the opponent is known to hold, because it came from the
            // open discard. A card drawn from the deck leaves it at -1.
            known_card = sevendiscard;
            // The take and give positions are shifted so they refer to the hand before the swap.
            // For example, besti=2 and bestj=5 give take 6 and give 2, while besti=5 and bestj=2
            // give take 2 and give 6.
            if (besti <= bestj)
            {
                seven_take = bestj + 1;
                seven_give = besti;
            }
            else
            {
                seven_take = bestj;
                seven_give = besti + 1;
            }
            sevendiscard = given_card;
        }
        else
        {
            int newcard = SevenDealCard();
            (bestres, besti, bestj) = BestMove(sevenp1, newcard);
            seveninfo1 = "opponent take deck de card and give " + DisplayFullSevenCard(sevenp1[besti]);
            Debug.Log("new score is" + bestres.ToString());
            int given_card = sevenp1[besti];
            sevenp1.RemoveAt(besti);
            sevenp1.Insert(bestj, newcard);
            sevendiscard = given_card;
            known_card = -1;
            if (besti <= bestj)
            {
                seven_take = bestj + 1;
                seven_give = besti;
            }
            else
            {
                seven_take = bestj;
                seven_give = besti + 1;
            }
        }
        seveninfo2 = "";
        // The opponent's win sets "lose". An empty deck after its move sets "tie". Otherwise the
        // turn passes back to "player1".
        if (SevenCheckVictory(sevenp1))
        {
            sevengamestate = "lose";
        }

        else if (sevendeck.Count == 0)
        {
            sevengamestate = "tie";
        }
        else
        {
            sevengamestate = "player1";
        }
        UpdateText("a");
    }
    /// <summary>
    /// Heuristic value of a hand in its current order. A winning hand scores 1,000,000. Otherwise
    /// each pair of neighbouring cards adds points, so better-connected orders score higher.
    /// </summary>
    public float HandValue(List<int> hand)
    {
        if (SevenCheckVictory(hand))
        {
            return 1000000;
        }
        float score = 0;
        string tred = "";
        foreach (int i in hand)
        {
            tred += i.ToString() + " ";
        }
        Debug.Log(tred);
        int fails = 0;
        // For each neighbour pair (i, i+1): 12 if card i is both the middle of a valid triple and
        // the start of one, and 10 if only one holds. Otherwise 3 for the same shape, the same row
        // or an adjacent row, 2 for rows two apart, and a fail if nothing matches.
        for (int i = 0; i < hand.Count - 1; i++)
        {
            bool in_prev_triple = false;
            bool in_next_triple = false;
            if (i != 0)
            {

                if (ValidTriple(hand[i - 1], hand[i], hand[i + 1]))
                {
                    in_prev_triple = true;
                }
            }
            if (i != hand.Count - 2)
            {

                if (ValidTriple(hand[i], hand[i + 1], hand[i + 2]))
                {
                    in_next_triple = true;
                }
            }
            if (in_prev_triple && in_next_triple)
            {
                score += 12;
            }
            else if (in_prev_triple || in_next_triple)
            {
                score += 10;
            }
            else if (hand[i] % 7 == hand[i + 1] % 7)
            {
                score += 3;
            }
            else if (hand[i] / 7 == hand[i + 1] / 7)
            {
                score += 3;
            }
            else if (hand[i] / 7 + 1 == hand[i + 1] / 7 || hand[i] / 7 - 1 == hand[i + 1] / 7)
            {
                score += 3;
            }
            else if (hand[i] / 7 + 2 == hand[i + 1] / 7 || hand[i] / 7 - 2 == hand[i + 1] / 7)
            {
                score += 2;
            }
            else
            {
                fails += 1;
            }
            // Extra 2 for the same shape in adjacent rows. For example, cards 0 and 7 (same shape,
            // rows 0 and 1) earn 3 + 2 = 5.
            if (hand[i] % 7 == hand[i + 1] % 7)
            {
                if (hand[i] / 7 + 1 == hand[i + 1] / 7 || hand[i] / 7 - 1 == hand[i + 1] / 7)
                {
                    score += 2;
                }
            }
            Debug.Log(DisplayFullSevenCard(hand[i]) + "&" + DisplayFullSevenCard(hand[i + 1]) + " score: " + score);
        }
        // With exactly one failed pair, up to 4 points are subtracted at random, so the opponent's
        // judgement of nearly complete hands varies.
        if (fails == 1)
        {
            return score - UnityEngine.Random.Range(0, 5);
        }
        return score;
    }
    /// <summary>
    /// e[k] says whether the cards at k, k+1 and k+2 form a valid triple. For nine cards that gives
    /// e[0] to e[6]. The hand wins unless one of the position checks below fails. e[0] and e[6] are
    /// both required, and the checks index up to e[6], so the hand needs at least nine cards.
    /// </summary>
    public bool SevenCheckVictory(List<int> hand)
    {
        List<bool> e = new List<bool> { };
        for (int i = 0; i < hand.Count - 2; i++)
        {
            e.Add(ValidTriple(hand[i], hand[i + 1], hand[i + 2]));
        }
        for (int i = 0; i < hand.Count; i++)
        {
            if (i == 0 && !e[0])
            {
                Debug.Log("break at " + i.ToString());
                return false;
            }
            if (i == 2 && !e[1] && !e[2])
            {
                Debug.Log("break at " + i.ToString());
                return false;
            }
            if (i >= 3 && i <= 5 && !e[i - 1])
            {
                if (!e[i - 2] || !e[i])
                {
                    Debug.Log("break at " + i.ToString());
                    return false;
                }
            }
            if (i == 6 && !e[4] && !e[5])
            {
                Debug.Log("break at " + i.ToString());
                return false;
            }
            if (i == 8 && !e[6])
            {
                Debug.Log("break at " + i.ToString());
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Three cards form a triple when they share a shape, share a row, or have rows that step by
    /// exactly one in one direction. For example, 3, 10 and 17 share shape 3, and 0, 8 and 16 sit
    /// in rows 0, 1 and 2.
    /// </summary>
    private bool ValidTriple(int i, int j, int k)
    {
        if (i % 7 == j % 7 && j % 7 == k % 7)
        {
            return true;
        }
        if (i / 7 == j / 7 && j / 7 == k / 7)
        {
            return true;
        }
        if (i / 7 == j / 7 + 1 && j / 7 == k / 7 + 1)
        {
            return true;
        }
        if (i / 7 == j / 7 - 1 && j / 7 == k / 7 - 1)
        {
            return true;
        }
        return false;
    }
    public string DisplayFullSevenCard(int n)
    {
        return DisplaySevenCard(n, true) + " " + DisplaySevenCard(n, false);
    }
    /// <summary>
    /// With u false it returns the row number n/7+1, except that row 7 is shown as "1e1". With u
    /// true it returns the shape name for n%7; shape 0 falls through to "earth".
    /// </summary>
    public string DisplaySevenCard(int n, bool u)
    {
        if (!u)
        {
            int line = n / 7 + 1;
            if (line == 7) { return "1e1"; }
            return line.ToString();
        }
        int shape = n % 7;
        if (shape == 1)
        {
            return "fire";
        }
        if (shape == 2)
        {
            return "metal";
        }
        if (shape == 3)
        {
            return "water";
        }
        if (shape == 4)
        {
            return "warm";
        }
        if (shape == 5)
        {
            return "ice";
        }
        if (shape == 6)
        {
            return "weed";
        }
        return "earth";
    }

    /// <summary>
    /// Converts the real time since the stored timestamp into whole income ticks. A tick lasts 640
    /// ms divided by (idlefactory+1), and nothing happens until more than one tick has passed.
    /// </summary>
    private void IdleTimePass()
    {
        long current = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        long old = Global.GetFlag("idlecurrenttime");
        long diff = current - old;
        //Calculate single
        if (diff > (640 / (Global.GetFlag("idlefactory") + 1)))
        {
            // n is the number of whole ticks. For example, idlefactory=3 gives 160 ms ticks, and
            // diff=500 gives floor(500/640*4) = 3.
            long n = Mathf.FloorToInt(diff / 640f * (Global.GetFlag("idlefactory") + 1));
            double per_farm_income = (Idle("market") + 1) * time_modifier;
            // Income per tick is farm * ((market+1) * time_modifier) * (lab+1)^(reactor+1) *
            // (realtime*blackhole*time_modifier + 1). The result is then raised to the power
            // dimension/7 + 1.
            double income = Idle("farm") * per_farm_income * Mathf.Pow(Idle("lab") + 1, Idle("reactor") + 1) * (Idle("realtime") * Idle("blackhole") * time_modifier + 1);
            // Mathf.Pow works in float, so large values can become infinity. The clamp below turns
            // that into max_idle_money.
            income = Mathf.Pow((float)income, Idle("dimension") / 7f + 1);

            Global.AddDFlag("idlemoney", income * n);
            // Money is kept within 0 to max_idle_money.
            if (Global.GetDFlag("idlemoney") > max_idle_money || Global.GetDFlag("idlemoney") == double.PositiveInfinity)
            {
                Global.SetDFlag("idlemoney", max_idle_money);
            }
            if (Global.GetDFlag("idlemoney") < 0)
            {
                Global.SetDFlag("idlemoney", 0);
            }
            UpdateText("a");
            // The timestamp moves forward only by the ticks paid, which carries the remainder into
            // the next call. With the example above, 640*3/4 = 480 ms is added and 20 ms carries
            // over.
            Global.AddFlag("idlecurrenttime", 640 * n / (Global.GetFlag("idlefactory") + 1));
            // The exponent marker in the number's text, "E+" or "E", is replaced by "D" before
            // ParseString builds the display text. That text is compared with prev_idle to see
            // whether the shown numbers changed.
            string temp = Global.GetDFlag("idlemoney").ToString();
            if (temp.Contains("E+"))
            {
                temp = temp.Replace("E+", "D");
            }
            else if (temp.Contains("E"))
            {
                temp = temp.Replace("E", "D");
            }
            string to_show = Global.ParseString(temp + " " + Idle("realtime"));
            if (to_show != prev_idle)
            {
                //if numbers change
                UpdateText("a");
                prev_idle = to_show;
            }
        }
    }
    /// <summary>
    /// Keeps the full frame rate while the user is active and renders only every third frame after
    /// 0.5 s without activity.
    /// </summary>
    void UpdateRenderOnDemand()
    {
        GameObject selectedObject = EventSystem.current?.currentSelectedGameObject;
        bool isInputFocus = selectedObject != null && selectedObject.TryGetComponent(out TMP_InputField input) && input.isFocused;
        // Activity means any key, a scroll, a focused TMP input field, a change of screen size, or
        // a visible hyperlink background.
        if (Input.anyKey || Input.mouseScrollDelta != Vector2.zero||isInputFocus||prev_screenwidth!=Screen.width||prev_screenheight!=Screen.height||hyperlink.backgroundImage.gameObject.activeSelf)
        {
            lastActiveTime = Time.unscaledTime;
        }
        // The comparison is true only when the mode must change: high frame rate but idle for over
        // 0.5 s, or low frame rate and active again. This avoids setting the interval every frame.
        if (Time.unscaledTime - lastActiveTime > 0.5f == highFramerate)
        {
            highFramerate = Time.unscaledTime - lastActiveTime <= 0.5f;
            if (highFramerate)
            {
                OnDemandRendering.renderFrameInterval = 1;
            }
            else
            {
                OnDemandRendering.renderFrameInterval = 3;
            }
        }
    }
    /// <summary>
    /// Builds the completion summary as Write tokens ("." separators and " newline " line ends) and
    /// pushes it to the left text. It has three rows: riddles won, words with a saved translation,
    /// and small games won.
    /// </summary>
    private void CompleteAmount()
    {
        //Count how many quizes have been completed. 
        int amount = Global.quiz_supply.Count;
        int amount_complete = 0;
        foreach (string s in Global.quiz_supply.Keys)
        {
            if (Global.GetWin(s))
            {
                amount_complete += 1;
            }
            else
            {
                Debug.Log(s);
            }
        }
        // The demo's riddle total is fixed at 19 and ignores the supply count. The full game adds
        // "last riddle" to both the total and, if won, the completed count.
        if (Global.isDemo)
        {
            amount = 19;
        }
        else
        {
            amount += 1;
            amount_complete += Global.GetWin("last riddle") ? 1 : 0;
        }
        Debug.Log(amount_complete.ToString()+" "+Global.isDemo.ToString());
        string print = "riddle . " + amount_complete.ToString() + " in " + amount.ToString() + " newline ";
        //Count how many characters have been investigated
        amount = 0;
        amount_complete = 0;
        if (Global.isDemo)
        {
            foreach (string s in Global.alien_text.Keys)
            {
                if (!Global.alien_text[s].category.Contains("token") && Global.demo_words.Contains(s))
                {
                    amount += 1;
                    // A word counts as done only if the save has a translation that is not blank
                    // and not a bare "?". Words whose category contains "token" are not counted at
                    // all.
                    if (Global.savedata.dict.ContainsKey(s) && Global.savedata.dict[s].Trim() != "" && Global.savedata.dict[s] != "?")
                    {
                        amount_complete += 1;
                    }
                }
            }
        }
        else
        {
            foreach (string s in Global.alien_text.Keys)
            {
                if (!Global.alien_text[s].category.Contains("token"))
                {
                    amount += 1;
                    if (Global.savedata.dict.ContainsKey(s) && Global.savedata.dict[s].Trim()!= "" && Global.savedata.dict[s] != "?")
                    {
                        amount_complete += 1;
                    }
                }
            }
        }
        print += "word . " + amount_complete.ToString() + "F0 in " + amount.ToString() +  "F0 newline ";
        amount_complete = 0;
        foreach (string s in Global.gamename)
        {
            if (Global.GetWin(s))
            {
                amount_complete += 1;
            }
        }
        // The small-game totals are fixed at 2 for the demo and 7 for the full game; the completed
        // count is the number of names in Global.gamename that are won.
        if (Global.isDemo)
        {
            amount = 1 + 1;

        }
        else
        {
            amount = 6 + 1;
        }
        print += "small game . " + amount_complete.ToString()+" in "+amount.ToString()+ " newline ";
        PushLeftText("complete de amount", print);
        UpdateText("a");
    }
}
