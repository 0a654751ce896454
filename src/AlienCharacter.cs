/*
 * Pairs an alien glyph sprite with an input field where the player types a guessed translation,
 * stored in Global.savedata.dict under alien_txt. Each frame Update keeps the field under the
 * sprite and sized to the camera. StartEdit and EndEdit take the edited string, and EndEdit stores
 * and saves the guess and checks achievements. Both set flags that LateUpdate handles a frame step
 * later: it reloads the field, or makes every character with the same alien_txt refresh through
 * UpdateEarthText. Init must run before an edit ends, because EndEdit uses the manager it finds.
 */
using UnityEngine;
using TMPro;
using System.Linq;
using System;
using UnityEngine.UI;
using Shapes2D;
using UnityEngine.EventSystems;

public class AlienCharacter : MonoBehaviour
{
    public Action connectedFunction;
    public Shape shape;
    public SpriteRenderer sp;
    public TMP_InputField txt;
    public BoxCollider box1;
    public RectTransform rect;
    public Canvas txt_canva;

    public bool showtxt;
    public bool focused;
    public string alien_txt;
    /// <summary>
    /// Set only by Init; EndEdit dereferences it without a null check.
    /// </summary>
    private Draw manager;
    public int line;
    public int line_x;
    public int line_y;
    public int page;
    public string line_str;
    public string sector;
    public int slot_index;
    public string extra_info;

    public string button = "";

    public SpriteRenderer background;

    /// <summary>
    /// Multiplies the label offset, field size and font size together.
    /// </summary>
    private float rescale = 1f;

    public void Init()
    {
        manager = FindAnyObjectByType<Draw>();
    }

    private void Update()
    {
        UpdatePos();
    }

    public void UpdatePos()
    {
        if (sp == null) return;
        // Places the label 0.75 world units below the sprite, then converts that point to screen
        // space for the RectTransform.
        Vector3 labelWorldPos = sp.transform.position + Vector3.down * 0.75f * rescale;
        rect.position = Camera.main.WorldToScreenPoint(labelWorldPos);
        // pixelsPerUnit is screen pixels per world unit, since an orthographic camera shows 2 *
        // orthographicSize units vertically. For example, 1080 px with size 5 gives 108, so the
        // field is 97.2 x 54 px with a max font of 32.4.
        var pixelsPerUnit = Camera.main.pixelHeight / Camera.main.orthographicSize / 2f;
        rect.sizeDelta = new Vector2(0.9f * pixelsPerUnit * rescale, 0.5f * pixelsPerUnit * rescale);

        txt.textComponent.fontSizeMax = 0.3f * pixelsPerUnit * rescale;
        txt.textComponent.textWrappingMode = TextWrappingModes.Normal;
    }

    /// <summary>
    /// Set by StartEdit and by EndEdit, then consumed and cleared in the same frame's LateUpdate.
    /// </summary>
    bool start_edit_in_this_frame = false;
    bool end_edit_in_this_frame = false;   // need to wait until lateupdate, as the function TMP_InputField.onEndEdit.AddListener(EndEdit); will cause a crash when lateupdate

    public void EndEdit(string s)
    {
        Debug.Log(alien_txt + " end as " + s);
        // The guess is stored before the achievement checks so that they count it.
        Global.WriteDict(alien_txt, s);
        end_edit_in_this_frame = true;

        // Deselects the field only when it has lost focus but is still the selected object and the
        // EventSystem is not already mid-selection.
        if (!txt.isFocused && EventSystem.current != null && !EventSystem.current.alreadySelecting && EventSystem.current.currentSelectedGameObject == txt.gameObject)
        {
            EventSystem.current.SetSelectedGameObject(null);
        }

        // These two pages redraw through manager.UpdateText after a guess changes.
        if (manager.current_page == "last riddle" && alien_txt == "homeplanet")
        {
            manager.UpdateText("a");
        }
        if (manager.current_page == "language de book" && manager.hide_unknown_word_indict != 0)
        {
            manager.UpdateText("a");
        }

        if (Global.steam)
        {
            // Counts words whose category lacks "token", and counts as guessed those whose saved
            // entry is neither blank nor "?".
            int totalWords = 0;
            int guessedWords = 0;
            foreach (var alienWord in Global.alien_text.Keys)
            {
                if (!Global.alien_text[alienWord].category.Contains("token"))
                {
                    totalWords++;
                    if (Global.savedata.dict.ContainsKey(alienWord) && Global.savedata.dict[alienWord].Trim() != "" && Global.savedata.dict[alienWord] != "?")
                    {
                        guessedWords++;
                    }
                }
            }
            // Thresholds are 7, 49 and 343 guessed words, and W4 needs every counted word guessed.
            if (guessedWords >= 7)
            {
                Global.SetAchievement("W1");
            }
            if (guessedWords >= 49)
            {
                Global.SetAchievement("W2");
            }
            if (guessedWords >= 343)
            {
                Global.SetAchievement("W3");
            }
            if (guessedWords == totalWords)
            {
                Global.SetAchievement("W4");
            }
            // QUIT needs a real guess for the word "end". JOKE needs "artist" and "emperor" to
            // hold the same trimmed guess.
            if (alien_txt == "end" && Global.savedata.dict.ContainsKey(alien_txt) && Global.savedata.dict[alien_txt].Trim() != "" && Global.savedata.dict[alien_txt] != "?")
            {
                Global.SetAchievement("QUIT");
            }
            if (alien_txt == "artist" && Global.savedata.dict.ContainsKey(alien_txt) && Global.savedata.dict[alien_txt].Trim() != "" && Global.savedata.dict[alien_txt] != "?")
            {
                if (Global.savedata.dict.ContainsKey("emperor") && Global.savedata.dict["emperor"].Trim() != "" && Global.savedata.dict["emperor"] != "?")
                {
                    if (Global.savedata.dict["emperor"].Trim() == Global.savedata.dict["artist"].Trim())
                    {
                        Global.SetAchievement("JOKE");
                    }
                }
            }

        }

        // Saving happens whether or not the Steam block ran.
        Global.SaveGame();


    }

    public void StartEdit(string s)
    {
        // A missing, blank or "?" entry opens an empty field, so the player never edits the
        // placeholder.
        if (!Global.savedata.dict.ContainsKey(alien_txt) || Global.savedata.dict[alien_txt].Trim() == "" || Global.savedata.dict[alien_txt] == "?")

        {
            txt.text = "";
        }
        else
        {
            txt.text = Global.savedata.dict[alien_txt];
        }
        Debug.Log(alien_txt + " start as " + txt.text);
        start_edit_in_this_frame = true;

    }

    public void LateUpdate()
    {

        if (start_edit_in_this_frame)
        {
            // This needs a dict entry for alien_txt; UpdateEarthText creates one as "?" when it is
            // missing. As in StartEdit, a blank or "?" guess leaves the field empty.
            string saved = Global.savedata.dict[alien_txt];
            txt.text = saved.Trim() == "" || saved == "?" ? "" : saved;
            start_edit_in_this_frame = false;
        }

        if (end_edit_in_this_frame)
        {
            // The list includes this character, and UpdateEarthText leaves any still-focused field
            // unchanged.
            foreach (var others in FindObjectsOfType<AlienCharacter>())
            {
                if (others.alien_txt == alien_txt)
                {
                    others.UpdateEarthText();
                }
            }
            end_edit_in_this_frame = false;
        }
    }

    public void ShowText(bool b)
    {
        // While showtxt is false, UpdateEarthText does nothing.
        showtxt = b;
        txt.gameObject.SetActive(b);
    }

    public void Highlight(bool t)
    {
        background.gameObject.SetActive(t);
    }

    public void UpdateEarthText()
    {
        // Skips hidden fields and the field being typed in, so a refresh never overwrites typing
        // in progress.
        if (showtxt && !txt.isFocused)
        {
            // Writes "?" into the dictionary itself, so an entry exists from then on.
            if (!Global.savedata.dict.ContainsKey(alien_txt) || Global.savedata.dict[alien_txt].Trim() == "")
                Global.savedata.dict[alien_txt] = "?";

            txt.text = Global.savedata.dict[alien_txt];

            // Test mode shows the raw key instead of the guess.
            if (Global.testword) { txt.text = alien_txt; }

            // Appends extra_info without its "number" suffix, so "42number" adds " 42", once 11
            // arithmetic riddles are won.
            if (Global.globalData.convert && extra_info.EndsWith("number") && Global.CountWin("arithmetic riddle") >= 11)
            {
                txt.text += " " + extra_info.Substring(0, extra_info.Length - 6);
            }

            // Keys such as "n12" get " (12)" appended under the same unlock.
            string pattern = @"^n(\d+)$";
            System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(alien_txt, pattern);

            if (Global.globalData.convert && match.Success && Global.CountWin("arithmetic riddle") >= 11)
            {
                txt.text += " (" + match.Groups[1].Value + ")";
            }

            // Strips the 4-letter suffix and turns "^" into spaces, so "kg^munit" adds " kg m".
            // The electricity and heat cases below work the same way with their own suffix length
            // and win count.
            if (Global.globalData.convert && extra_info.EndsWith("unit") && Global.CountWin("mechanics riddle") >= 5)
            {
                txt.text += " " + extra_info.Substring(0, extra_info.Length - 4).Replace("^", " ");
            }

            if (Global.globalData.convert && extra_info.EndsWith("electricity") && Global.CountWin("electricity riddle") >= 3)
            {
                txt.text += " " + extra_info.Substring(0, extra_info.Length - 11).Replace("^", " ");
            }

            if (Global.globalData.convert && extra_info.EndsWith("heat") && Global.CountWin("thermology riddle") >= 2)
            {
                txt.text += " " + extra_info.Substring(0, extra_info.Length - 4).Replace("^", " ");
            }


            // These switches blank only the display; the saved guess is kept.
            if (Global.hideUi)
            {
                txt.text = "";
            }


            if (Global.globalData.hidetranslation)
            {
                txt.text = "";

            }

            // Re-runs layout so the new text gets the current size and font limits.
            UpdatePos();
        }
    }


}
