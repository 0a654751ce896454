/*
 * Handles page navigation, tutorial lookup and left-panel text history for the Draw component.
 * ToPage pushes the page name onto parent_page and a right-page index onto parent_index, and
 * ToParentPage pops both and restores the saved index. PushLeftText keeps a browser-like history
 * of "title&info" strings, with a left-page position stored for each entry in currentleftpage.
 * After changing state, navigation and help methods redraw by calling UpdateText("a").
 */
using Shapes2D;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Steamworks;

public partial class Draw : MonoBehaviour
{
    /// <summary>
    /// Compares every pair of elements and returns true when any value occurs twice. Empty or
    /// single-element lists return false.
    /// </summary>
    bool HasPair(List<int> v)
    {
        for (int x = 0; x < v.Count; x++)
        {
            for (int y = x + 1; y < v.Count; y++)
            {
                if (v[x] == v[y]) return true;
            }
        }
        return false;
    }
    public void GetHelp()
    {
        string tutorial;
        // Riddle pages share one tutorial, except the two named riddles, which fall through to the
        // per-page lookup below.
        if (current_page.Contains("riddle") && current_page != "bonus arithmetic riddle" && current_page != "last riddle")
        {
            // After five geometry riddle wins outside the demo, the second tutorial variant is
            // chosen.
            tutorial = Global.CountWin("geometry riddle") >= 5 && !Global.isDemo ? "riddle de tutorial 2" : "riddle de tutorial";
        }
        else if (CurrentPageIsMessage())
        {
            tutorial = Global.CountWin("geometry riddle") >= 5 && !Global.isDemo ? "message de tutorial 2" : "message de tutorial";
        }
        else if (current_page == "hero de arena game")
        {
            tutorial = "hero de arena de tutorial";
        }
        else if (Global.GetInfo("alieninfo", current_page + " de tutorial") != "")
        {
            tutorial = current_page + " de tutorial";
        }
        else {
            Debug.Log("tutorial not found " + current_page);
            return;
        }
        PushLeftMessage(tutorial, "alieninfo");
        UpdateText("a");
    }
    
    public bool HasTutorial(string s)
    {
        // Riddle and message pages report a tutorial whatever s is.
        if (CurrentPageIsRiddle() || CurrentPageIsMessage()) return true;
        return Global.GetInfo("alieninfo", s + " de tutorial") != "";
    }
    public void ToPage(string s)
    {
        // This entry opens the store page in a browser instead of navigating.
        if (s == "mark full game in steam de hope graph")
        {
            Application.OpenURL("https://store.steampowered.com/app/STEAM_APP_ID/Message_From_Aliens/");
            return;
        }
        dict_free_page = false;
        Debug.Log("to-" + s);
        current_page = s;
        // Stores the current right page in the top parent_index slot before pushing, so
        // ToParentPage can restore it.
        if (parent_index.Count > 0)
        {
            parent_index[parent_index.Count - 1] = currentrightpage;
        }
        // parent_index and parent_page grow together, one entry per visited page.
        parent_index.Add(0);
        currentrightpage = 0;
        currentrightpageup = 0;
        current_category = -1;
        parent_page.Add(s);
        // Some pages reset or initialise their game state each time they are entered.
        if (s == "1e1 de sequence") ShuffleSeq();
        if (s == "2e1 detrap de variant")
        {
            MV.current_variant = "";
            MV.state = "";
        }
        if (s == "1e1 planet card") ShuffleSeven();
        if (s == "money enlarge") IdleInit();
        if (s == "understand rule")
        {
            understand_lv = 0;
        }
        if (s == "who be liar") liar = new Liar(5, 2);
        if (s == "machine de tutorial") {
            tutorial_max = 0;
        }
        if (s == "explorer by word") { adv = new AdvGameState();adv.manager = this; }
        if (s == "language de book") hide_unknown_word_indict = (int) Global.GetFlag("hide_unknown_word", 0);
        // A stored "quizwin" solution for the page is copied into its "quiz" slot on entry.
        if (Global.GetSolution(s, "quizwin") != "")
        {
            Global.SetSolution(s, "quiz", Global.GetSolution(s, "quizwin"));
        }
        selected_character = "";
        UpdateText("a");
    }
    public void ToParentPage()
    {
        // When only the root page is left, going back quits the application.
        if (parent_page.Count == 1) { Application.Quit();return; }
        parent_page.RemoveAt(parent_page.Count - 1);
        parent_index.RemoveAt(parent_index.Count - 1);
        current_page = parent_page[parent_page.Count - 1];
        currentrightpage = parent_index[parent_index.Count - 1];
        current_category = -1;
        // An empty bookmark page is skipped by going up one more level.
        if(current_page == "page mark ness" && Global.savedata.bookmark.Count == 0)
        {
            ToParentPage();
            return;
        }
        UpdateText("a");
    }
    
    public void PushLeftText(string title,string info)
    {

        // Pushing the same title and info as the current entry is ignored, so repeats don't grow
        // the history.
        if (currenttext >= 0 && text_history.Count > currenttext &&text_history[currenttext] == title + "&" + info)
        {
            return;
        }
        // Like browser history, any forward entries after the current one are dropped before
        // appending.
        while (text_history.Count > currenttext + 1) {
            text_history.RemoveAt(currenttext + 1);
        }
        text_history.Add(title + "&" + info);
        currenttext += 1;
        // Pads currentleftpage so the new entry has a slot, starting at page 0. For example,
        // currenttext -1 becomes 0 and the list gets its first element.
        while (currentleftpage.Count < currenttext+1)
        {
            currentleftpage.Add(0);
        }
        currentleftpage[currenttext] = 0;
    }
    public void PushLeftMessage(string title,string from="alieninfo")
    {
        PushLeftText(title, Global.GetInfo(from, title));
        UpdateText("a");
    }
    
    public string MergeString(List<string> s)
    {
        // Each word is trimmed and joined with single spaces, so [" a ", "b "] gives "a b".
        string merged = "";
        foreach (string word in s)
        {
            merged += word.Trim() + " ";
        }
        return merged.Trim();
    }
    public void Restart()
    {
        // Reloads the active scene by its build index.
        UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
    }
    
    public void Save()
    {
        Global.SaveGame();
    }
    public void SaveSetting()
    {
        Global.SaveSetting();
    }
    public void OnApplicationQuit()
    {
        // Saves progress first, then shuts down the Steam client if it is valid.
        Save();
        if (SteamClient.IsValid) SteamClient.Shutdown();
    }
    public void UnlockMessage(string chapter, int win_count)
    {
        var unlock_text = Global.GetInfo("alieninfo", chapter + " unlock " + win_count.ToString());
        Debug.Log(chapter + " unlock " + win_count.ToString() + ":"+unlock_text);
        // Only non-empty unlock text, keyed by chapter and win count, is shown, in both the
        // history and the current left panel.
        if(unlock_text != "" && unlock_text != null)
        {
            PushLeftText("new unlock", unlock_text);
            left_title = "new unlock";
            left_message_text = unlock_text;
        }
    }
}
