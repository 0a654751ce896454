/*
 * Positions per-slot text labels over the alien slot grid, converts grid indices to scene
 * positions, clears selection, and runs an idle economy kept in persisted flags. IdleInit either
 * seeds those flags on first run or calls IdleTimePass to catch up. Idle reads them back through a
 * string key and derives elapsed time units and building prices from them. UpdateText only queues
 * a redraw for later.
 */
using System;
using Newtonsoft.Json;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using Steamworks;
using Random = UnityEngine.Random;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

public partial class Draw : MonoBehaviour {
    private void ResetTextPosition() {
        // Cell size is the screen distance between diagonal neighbours, so the grid needs at least
        // two columns and two rows. Its height is then cut to a third for the label, and the
        // cursor square is a third of the cell width.
        Vector2 cell_size = Camera.main.WorldToScreenPoint(alien_slots[1, 1].transform.position) -
                       Camera.main.WorldToScreenPoint(alien_slots[0, 0].transform.position);
        cell_size = new Vector2(cell_size.x, cell_size.y / 3);
        mousesize = new Vector2(cell_size.x / 3, cell_size.x / 3);

        for (int x = 0; x < screen_width; x++) {
            for (int y = 0; y < screen_height; y++) {
                // Each label sits one unit below and half a unit left of its slot's centre.
                Vector2 temppos = Camera.main.WorldToScreenPoint(alien_slots[x, y].transform.position + Vector3.down + Vector3.left * 0.5f);
                txt_slots[x, y].transform.position = temppos;
                txt_slots[x, y].gameObject.GetComponent<RectTransform>().sizeDelta = cell_size;
            }
        }
    }
    // Start is called before the first frame update
    void Start() {
    }

    public Vector2 PosToScreenPos(int x, int y, bool center = true) { // unity's x, y coordinate, not Cell coordinate
        // Columns are one unit wide, and rows step down 1.5 units from the top. For example, with
        // screen_width 10, a centred x of 0 gives -4.5.
        return new Vector2(-screen_width / 2f + (center ? 0.5f : 0f) + x, screen_height / 2f * 3 / 2 - (center ? 0.5f : 0f) - y * (3f / 2f));
    }
    public Vector2Int PosToIntPos(int x, int y) { // unity's x, y coordinate, not Cell coordinate
        // Flips y so that row 0 becomes the bottom row.
        return new Vector2Int(x, screen_height - y - 1);
    }

    public void ClearSelected() {
        // Destroys from the front until the list is empty, so the list and the scene stay in step.
        while (selected.Count > 0) {
            Destroy(selected[0].gameObject);
            selected.RemoveAt(0);
        }
        foreach (AlienCharacter alien in alien_slots) {
            alien.Highlight(false);
        }
    }

    private void IdleInit() {
        if (Global.HasFlag("idlestarttime")) {
            IdleTimePass();
        } else { //init idle game
            Global.SetFlag("idlestarttime", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
            Global.SetFlag("idlecurrenttime", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
            Global.SetDFlag("idlemoney", 1d);
            Global.SetFlag("idlefarm", 0L);
            Global.SetFlag("idlemarket", 0L);
            Global.SetFlag("idlefactory", 0L);
            Global.SetFlag("idlelab", 0L);
            Global.SetFlag("idlereactor", 0L);
            Global.SetFlag("idledimension", 0L);
            Global.SetFlag("idleblackhole", 0L);
        }

    }

    private long Idle(string s) {
        if (s == "realtime") {
            // Elapsed milliseconds are scaled by 10/6402, so 6402 ms gives 10. The result is 0 if
            // the clock is not past the start.
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() > Global.GetFlag("idlestarttime", -1L) ? ((DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() - Global.GetFlag("idlestarttime", -1L)) * 10 / 6402) : 0;
        } else if (s == "farmprice") {
            return Idle("farm");
        } else if (s == "marketprice") {
            // Price is count times k plus k, while a farm costs its count alone. For example, 3
            // markets cost 8.
            return Idle("market") * 2 + 2;
        } else if (s == "factoryprice") {
            return Idle("factory") * 3 + 3;
        } else if (s == "labprice") {
            return Idle("lab") * 4 + 4;
        } else if (s == "reactorprice") {
            return Idle("reactor") * 5 + 5;
        } else if (s == "blackholeprice") {
            return Idle("blackhole") * 6 + 6;
        } else if (s == "dimensionprice") {
            return Idle("dimension") * 7 + 7;
        } else {
            // Any other key reads the flag "idle" plus s, or -1 if that flag is absent.
            return Global.GetFlag("idle" + s, -1L);
        }
    }


    public void UpdateText(string tag = "a") {
        // Tags keep piling up, and the dirty flag marks that a redraw is pending.
        text_tag += tag;
        text_to_update = true;
        lastActiveTime = Time.unscaledTime;
    }

    private bool IsEditNote() {
        return current_page == "page for write" && current_notebook != "";
    }
}
