/*
 * Runs the per-frame logic for a screen made of clickable alien-word glyphs (AlienCharacter) and
 * text input slots. It keeps the camera size matched to the window and saves full-screen changes.
 * A hover pass combines a physics raycast with a UI raycast and colours the hardware cursor where
 * a click would act. A click pass sends the hit glyph through a long chain keyed on its sector and
 * on current_page, changing state for notebook editing, settings, bookmarks, the dictionary and
 * several mini-games. Most changes end with UpdateText("a"). The frame then advances the
 * idle-money and card-opponent timers and, if text_to_update is set, rebuilds the text and
 * repositions every glyph.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Security.Cryptography;
using System.Linq;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Rendering;

public partial class Draw : MonoBehaviour
{
	/// <summary>
	/// Unity calls this once per frame. The hover rules in the first half are kept in step with the
	/// click rules in the second half, so when a click branch changes, the matching hover branch
	/// usually needs the same change.
	/// </summary>
	void Update()
	{
		UpdateRenderOnDemand();
		// When the window is wider than 16:9, the orthographic half-height is fixed at 6.75, so
		// 13.5 world units show vertically. Otherwise the size is 12*h/w, which keeps the visible
		// width at 24 units. For 1280x1024 that gives 9.6. At exactly 1920x1080 the ratio equals
		// 9/16, so the else branch applies and gives 6.75 as well, and the two cases meet without
		// a jump.
		if(Screen.height*1f/Screen.width< 9f/16)
		{
			Camera.main.orthographicSize = 6.75f;
		}
		else
		{
			Camera.main.orthographicSize = 12f*Screen.height/Screen.width;
		}
		// A change in test forces a redraw and ends the frame early. That frame handles no Tab,
		// hover or click input and runs no timers.
		if(test != prev_test)
		{
			prev_test = test;
			UpdateText("a");
			return;
		}
		else
		{
			// This detects full-screen mode changes made outside the settings page. The settings
			// page updates ScreenMode itself, so its own changes do not land here. firstframe
			// stays 0 on the very first frame, so the starting mode is recorded in ScreenMode but
			// not written back to globalData.screen.
			if(ScreenMode != Screen.fullScreenMode)
			{
				if(firstframe>0)
				{
					if(Screen.fullScreenMode == FullScreenMode.FullScreenWindow)
					{
						Global.globalData.screen = "full";
						Save();
					}
					else
					{
						Global.globalData.screen = "halfscreen";
						Save();
					}
					ResetTextPosition();
				}
				ScreenMode = Screen.fullScreenMode;
			}
			else
			{
				// With no mode change, text positions are reset every frame. On a mode change they
				// are reset only after the first frame.
				ResetTextPosition();
			}
		}
		
		prev_camsize = Camera.main.orthographicSize;
		prev_screenheight = Screen.height;
		prev_screenwidth = Screen.width;
		// firstframe counts up to 1 and stops. The firstframe>0 test above is therefore false only
		// on the first frame.
		if(firstframe<=0)
		{
			firstframe++;
		}
		// Tab moves focus to the next active input slot in reading order: rows from
		// screen_height-1 down to 0, columns left to right. Once the focused slot is seen, the
		// next active slot takes focus and the flag is cleared, so only one step is taken. Focus
		// on the last slot does not wrap around, and inactive slots are skipped.
		if(Input.GetKeyDown(KeyCode.Tab))
		{
			bool select_next = false;
			for(int i=screen_height-1;i>=0;i--)
			{
				for(int j=0;j<screen_width;j++)
				{
					if(txt_slots[j,i].gameObject == EventSystem.current.currentSelectedGameObject)
					{
						select_next = true;
					}
					else if(select_next && txt_slots[j,i].gameObject.activeSelf)
					{
						EventSystem.current.SetSelectedGameObject(txt_slots[j,i].gameObject);
						select_next = false;
					}
				}
			}
			// Logs the newly focused field and its AlienCharacter component.
			foreach (TMP_InputField value in txt_slots)
			{
				if(value.gameObject == EventSystem.current.currentSelectedGameObject)
				{
					Debug.Log(value);
					Debug.Log(value.GetComponent<AlienCharacter>());
				}
			}
		}
		
		RaycastHit hit;
		// The physics raycast finds the 3D collider under the mouse. The glyph's AlienCharacter is
		// taken from that collider or one of its parents, both here and in the click pass.
		bool hasraycast = Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit);
		bool hasselect_cursor = false;
		List<RaycastResult> ui_hits = new List<RaycastResult>();
		PointerEventData pointerData = new PointerEventData(EventSystem.current){position = Input.mousePosition};
		// A UI hit on an input field, or on any child of one, marks the cursor as selectable. It
		// also blocks the glyph-based hover checks below, because those run only when no such hit
		// occurred.
		EventSystem.current.RaycastAll(pointerData, ui_hits);
		foreach (RaycastResult r in ui_hits)
		{
			if(r.gameObject.GetComponent<TMP_InputField>() != null || r.gameObject.GetComponentInParent<TMP_InputField>() != null)
			{
				hasselect_cursor = true;
			}
		}
		// The hyperlink popup and its background are hidden at the start of every hover pass. The
		// only calls in this method that give it new content are the hyperlink.SetText calls in
		// the hover branches below.
		hyperlink.backgroundImage.gameObject.SetActive(false);
		hyperlink.gameObject.SetActive(false);
		// Each page-specific branch below lights the cursor only on the glyphs that the matching
		// click branch acts on. The branches are tested in order and only the first match runs, so
		// the earlier sector checks take precedence over page checks further down.
		if(hasraycast && !hasselect_cursor)
		{
			AlienCharacter a = hit.transform.gameObject.GetComponentInParent<AlienCharacter>();
			if(hit.transform.gameObject.GetComponent<TMP_InputField>() != null)
			{
				hasselect_cursor = true;
			}
			if(a != null)
			{
				// Both menu bars always show the active cursor, whatever page is open.
				if(a.sector == "leftmenu" || a.sector == "rightmenu")
				{
					hasselect_cursor = true;
				}
				else if(a.sector == "righttextdown" && (current_page == "home" || IsEditNote() || current_page == "small game" || current_page == "language de book" || (CurrentPageIsMessage() && !CurrentPageIsRiddle())))
				{
					hasselect_cursor = true;
					if(current_page == "home" && a.line_str == "mark full game in steam de hope graph")
					{
						// Hovering the full-game store line on the home page puts that store link
						// into the hyperlink popup. DefaultColor(0) and DefaultColor(2) are passed
						// as its colours.
						hyperlink.SetText("https://store.steampowered.com/app/APP_ID/Message_From_Aliens/", DefaultColor(0),DefaultColor(2));
					}
				}
				else if(a.sector == "lefttext" && IsEditNote())
				{
					hasselect_cursor = true;
				}
				else if(a.sector == "righttextup" && (current_page == "language de book" || IsEditNote()))
				{
					hasselect_cursor = true;
				}
				else if(current_page == "money enlarge" && a.sector == "righttextdown")
				{
					// Money page: leading words containing any character '0' to '7' are skipped as
					// number words, and the first other word names the item. The cursor lights
					// only when the title does not contain "win" and idlemoney is at least
					// 7^Idle(word+"price"). For example, if Idle returns 3 the item costs 343. The
					// click branch repeats this parse exactly.
					string[] words = a.line_str.Split(' ');
					int word_index = 0;
					while(word_index< words.Length && (words[word_index].Contains('0')||words[word_index].Contains('1')||words[word_index].Contains('2')||words[word_index].Contains('3')||words[word_index].Contains('4')||words[word_index].Contains('5')||words[word_index].Contains('6')||words[word_index].Contains('7')))
					{
						word_index++;
					}
					if(word_index<words.Length && !right_title.Contains("win"))
					{
						string word = words[word_index];
						if(word != "money" && Global.GetDFlag("idlemoney",-1) >= Math.Pow(7, Idle(word+"price")))
						{
							hasselect_cursor = true;
						}
					}
				}
				else if(current_page == "modify game")
				{
					// On the settings page, each option row begins with label words (window;
					// halfscreen area; word color; data warehouse). Those labels are excluded, so
					// only the choices after them light up. In the tohide and translate rows, only
					// yes and no count.
					if(a.sector == "righttextdown")
					{
						if(a.line_str.StartsWith("window"))
						{
							if(a.alien_txt != "window")
							{
								hasselect_cursor = true;
							}
						}
						if(a.line_str.StartsWith("halfscreen area"))
						{
							if(a.alien_txt != "halfscreen" && a.alien_txt != "area")
							{
								hasselect_cursor = true;
							}
						}
						if(a.line_str == "anti modify")
						{
							hasselect_cursor = true;
						}
						if(a.line_str.StartsWith("word color"))
						{
							if(a.alien_txt != "word" && a.alien_txt != "color")
							{
								hasselect_cursor = true;
							}
						}
						if(a.line_str.StartsWith("data warehouse"))
						{
							if(a.alien_txt != "warehouse" && a.alien_txt != "data")
							{
								hasselect_cursor = true;
							}
						}
						if(a.line_str.StartsWith("tohide"))
						{
							if(a.alien_txt == "yes")
							{
								hasselect_cursor = true;
							}
							if(a.alien_txt == "no")
							{
								hasselect_cursor = true;
							}
						}
						if(a.line_str.StartsWith("translate"))
						{
							if(a.alien_txt == "yes")
							{
								hasselect_cursor = true;
							}
							if(a.alien_txt == "no")
							{
								hasselect_cursor = true;
							}
						}
					}
				}
				else if(current_page == "hero de arena")
				{
					hasselect_cursor = true;
				}
				else if(current_page == "hero de arena game")
				{
					// In a running arena fight, only career, leave and words listed in arena_act
					// are clickable.
					if(a.sector == "righttextdown")
					{
						if(a.alien_txt == "career")
						{
							hasselect_cursor = true;
						}
						else if(a.alien_txt == "leave")
						{
							hasselect_cursor = true;
						}
						if(arena_act.Contains(a.alien_txt))
						{
							hasselect_cursor = true;
						}
					}
				}
				else if(current_page == "1e1 planet card")
				{
					if(a.sector == "righttextdown")
					{
						if(sevengamestate == "player1")
						{
							if(a.extra_info == "(discard)")
							{
								hasselect_cursor = true;
							}
							else if(a.extra_info == "(deck)")
							{
								hasselect_cursor = true;
							}
						}
						else if(sevengamestate == "player2")
						{
							if((a.line == 6 || a.line == 7) && (a.line_x >= 2 && a.line_x <= 11))
							{
								hasselect_cursor = true;
							}
						}
						else if(sevengamestate == "player3")
						{
							hasselect_cursor = true;
						}
					}
				}
				else if(current_page == "explorer by word")
				{
					if(a.sector == "righttextdown")
					{
						hasselect_cursor = true;
					}
				}
				else if(current_page == "2e1 detrap de variant")
				{
					// The variant list is clickable only while no variant is in play. During play,
					// hovering goes through the board grid test further down instead.
					if(MV.current_variant == "" && a.sector == "righttextdown")
					{
						hasselect_cursor = true;
					}
				}
				else if(current_page == "1e1 de sequence")
				{
					if(a.sector == "righttextdown" && a.alien_txt == "again")
					{
						hasselect_cursor = true;
					}
					// The row counts as solved when seq7_card holds 1..7 in order. After that the
					// single-character buttons in the upper sector stop lighting up, though again
					// still works.
					bool solved = true;
					for(int i=0;i<7;i++)
					{
						if(seq7_card[i] != i+1)
						{
							solved = false;
						}
					}
					if(!solved && a.sector == "righttextup" && a.button.Length == 1)
					{
						hasselect_cursor = true;
					}
				}
				else if(current_page == "who be liar")
				{
					// Only rows that exist in liar.guess can be clicked, and only while no result
					// (win or fail) is set.
					if(a.sector == "righttextdown" && liar.state == "" && a.line < liar.guess.Length)
					{
						hasselect_cursor = true;
					}
				}
				else if(current_page == "understand rule")
				{
					// understand_lv 0 means the level list is showing. Inside a level, the upper
					// buttons work until understand_test reaches 8, which the click pass sets
					// after the seventh correct answer.
					if(understand_lv == 0)
					{
						if(a.sector == "righttextdown")
						{
							hasselect_cursor = true;
						}
					}
					else if(a.sector == "righttextup" && understand_test < 8)
					{
						hasselect_cursor = true;
					}
				}
				else if(Global.quiz_supply.ContainsKey(current_page))
				{
					// In quiz pages, any upper glyph can be picked as a character. A lower glyph
					// lights only if it is one of the quiz slots and a character is currently
					// picked.
					if(a.sector == "righttextup")
					{
						hasselect_cursor = true;
					}
					if(a.sector == "righttextdown" && selected_character != "" && slots.Contains(a))
					{
						hasselect_cursor = true;
					}
				}
				else if(CurrentPageIsMenu())
				{
					if(a.sector == "righttextdown")
					{
						hasselect_cursor = true;
						// In the creator menu, the two community lines also fill the hyperlink
						// popup with the link that a click opens.
						if(current_page == "game creator de graph" && a.line_str == "artless game de norespect community")
						{
							hyperlink.SetText("https://discord.gg/INVITE_CODE", DefaultColor(0),DefaultColor(2));
						}
						if(current_page == "game creator de graph" && a.line_str == "artless game de penguin community")
						{
							hyperlink.SetText("https://qm.qq.com/q/GROUP_CODE", DefaultColor(0),DefaultColor(2));
						}
					}
				}
			}
		}
		

		// The variant board is a 5x5 grid hit-tested in world space. Cell column i spans x in (i,
		// i+1), and row j spans y in (-0.25-1.5j, 0.75-1.5j). For example, mouse (2.4, -1.0) falls
		// in i=2, j=1, which is board index i+j*5 = 7. Bounds are strict, so points exactly on a
		// cell edge miss.
		if(current_page == "2e1 detrap de variant" && MV.current_variant != "" && MV.state == "")
		{
			Vector2 mousePos2D = Input.mousePosition;
			Vector2 mousePos = Camera.main.ScreenToWorldPoint (mousePos2D);
			for(int i=0;i<5;i++)
			{
				for(int j=0;j<5;j++)
				{
					if(mousePos.x < i+1 && mousePos.x > i && mousePos.y < 0.75f-j*1.5f && mousePos.y > -0.25f-j*1.5f)
					{
						hasselect_cursor = true;
					}
				}
			}
		}
		
		
		
		if(hasselect_cursor)
		{
			// DefaultColor(0) marks a clickable spot and DefaultColor(5) marks the idle cursor.
			// Both are drawn at size mousesize.x.
			HardwareCursor.Apply(DefaultColor(0), mousesize.x);
		}
		else
		{
			HardwareCursor.Apply(DefaultColor(5), mousesize.x);
		}
		// The click pass: either button triggers it, and left records which one. click_free
		// becomes false once the board or the notebook consumes the click. That keeps the general
		// glyph dispatch below from handling the same click again.
		if(Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
		{
			bool left = Input.GetMouseButtonDown(0);
			bool click_free = true;
			if(current_page == "2e1 detrap de variant" && MV.current_variant != "" && MV.state == "")
			{
				Vector2 mousePos2D = Input.mousePosition;
				Vector2 mousePos = Camera.main.ScreenToWorldPoint (mousePos2D);
				for(int i=0;i<5;i++)
				{
					for(int j=0;j<5;j++)
					{
						if(mousePos.x < i+1 && mousePos.x > i && mousePos.y < 0.75f-j*1.5f && mousePos.y > -0.25f-j*1.5f)
						{
							click_free = false;
							Debug.Log(""+i+" "+j);
							// Only cells whose board value is -2 or below take marks. isMine uses
							// 0 for none, 1 for a left-click mark and 2 for a right-click mark.
							// Left click toggles between 1 and 0, and turns a 2 into 1. Right
							// click clears a 2, or sets 2 only while minecnt exceeds PlacedMine().
							// The Backup condition matches exactly the cases that change a value,
							// so undo history grows only on real edits.
							if(MV.current_board[i+j*5]<=-2)
							{
								if(left || MV.isMine[i+j*5] == 2 || MV.minecnt > MV.PlacedMine())
								{
									MV.Backup();
								}
								if(left)
								{
									if(MV.isMine[i+j*5] == 1)
									{
										MV.isMine[i+j*5] = 0;
									}
									else
									{
										MV.isMine[i+j*5] = 1;
									}
								}
								else
								{
									if(MV.isMine[i+j*5] == 2)
									{
										MV.isMine[i+j*5] = 0;
									}
									else if(MV.minecnt > MV.PlacedMine())
									{
										MV.isMine[i+j*5] = 2;
									}
								}
								UpdateText("a");
							}
						}
					}
				}
			}
			// While a note is being edited, a click in the left text area (x < 0, y < 5) moves the
			// note cursor. The on_row test accepts only y positions inside one of 21 text bands,
			// spaced like the board rows. Clicks in the gaps between lines are ignored.
			if(IsEditNote())
			{
				Vector2 mousePos2D = Input.mousePosition;
				Vector2 mousePos = Camera.main.ScreenToWorldPoint (mousePos2D);
				Debug.Log(mousePos);
				if(mousePos.x < 0f && mousePos.y < 5f)
				{
					bool on_row = false;
					for(int i=-10;i<11;i++)
					{
						if(mousePos.y < 0.75f-i*1.5f && mousePos.y > -0.25f-i*1.5f)
						{
							on_row = true;
							break;
						}
					}
					if(on_row)
					{
						string anchor_info = "";
						bool left_half = true;
						int line_delta = 0;
						int word_delta = 0;
						// The anchor is the last item before the click in reading order. An item
						// qualifies when it is on a higher line (more than 0.5 above) or on the
						// same line and not more than 0.5 to the right. The fixed point (-11.5,
						// 4.75) acts as a virtual item "(0)", and among the glyphs in
						// alien_left_text, any later qualifying one overrides an earlier one.
						// left_half records whether the click was left of the anchor's centre.
						Vector2 first_pos = new Vector2(-11.5f,4.75f);
						if(first_pos.y>mousePos.y+0.5f || (first_pos.y>mousePos.y-0.5f && first_pos.x<mousePos.x+0.5f))
						{
							anchor_info = "(0)";
							left_half = first_pos.x>mousePos.x;
							if(first_pos.y>mousePos.y+0.5f)
							{
								// Lines below the anchor: floor((anchorY - mouseY - 0.5)/1.5 + 1).
								// For example, anchor y 4.75 and mouse y 1.75 give 2.5/1.5+1 ≈
								// 2.67, which floors to 2 lines down. On the anchor's own line,
								// word_delta is instead the rounded x distance: mouse x -9.6 from
								// -11.5 gives 2.
								line_delta = Mathf.FloorToInt((first_pos.y-mousePos.y-0.5f)/1.5f+1);
								word_delta = 0;
							}
							else
							{
								word_delta = Mathf.RoundToInt(mousePos.x - first_pos.x);
								line_delta = 0;
							}
						}
						foreach(AlienCharacter a in alien_left_text)
						{
							if(a.transform.position.y>mousePos.y+0.5f || (a.transform.position.y>mousePos.y-0.5f && a.transform.position.x<mousePos.x+0.5f))
							{
								anchor_info = a.extra_info;
								left_half = a.transform.position.x>mousePos.x;
								if(a.transform.position.y>mousePos.y+0.5f)
								{
									line_delta = Mathf.FloorToInt((a.transform.position.y-mousePos.y-0.5f)/1.5f+1);
									word_delta = 0;
								}
								else
								{
									word_delta = Mathf.RoundToInt(mousePos.x - a.transform.position.x);
									line_delta = 0;
								}
							}
						}
						if(anchor_info != "")
						{
							// Glyph extra_info holds the token index in the form "(n)". After the
							// brackets are trimmed it is the notebook position of the anchor, and
							// Int32.Parse throws on anything else.
							int click_pos = Int32.Parse(anchor_info.Trim(new char[] {'(',')'}));
							Debug.Log(anchor_info+" "+click_pos);
							// The virtual anchor of an empty note has nothing to be after.
							if(!left_half && click_pos < notebook.Count)
							{
								click_pos++;
							}
							notebook_pos = click_pos;
							// The cursor walks forward through the notebook tokens until it has
							// passed line_delta "newline" tokens, stopping at the end of the list.
							// The result is the first position after the last line break it
							// passed.
							while(line_delta > 0)
							{
								if(notebook_pos == notebook.Count)
								{
									line_delta = 0;
								}
								else
								{
									if(notebook[notebook_pos] == "newline")
									{
										line_delta--;
									}
									notebook_pos++;
								}
							} 
							// The cursor then steps over up to word_delta "." tokens, which the
							// empty button inserts as blank words. It stops at the first real
							// word, so a click past the end of a line lands after that line's
							// trailing blanks and no further.
							while(word_delta>0 && notebook_pos < notebook.Count)
							{
								if(notebook[notebook_pos] == ".")
								{
									notebook_pos++;
									word_delta--;
								}
								else
								{
									Debug.Log(notebook[notebook_pos-1]);
									word_delta = 0;
								}
							}


							// If the current left-history entry is already a write page, it is
							// overwritten with the cursor-marked text. A new entry is pushed only
							// otherwise, so moving the cursor repeatedly does not grow
							// text_history. The same pattern recurs wherever the note changes.
							notebook_reposition = true;
							if(text_history[currenttext].StartsWith("page for write&"))
							{
								text_history[currenttext] = "page for write&"+Global.MergeStringWithCursor(notebook,notebook_pos);
							}
							else
							{
								PushLeftText("page for write",Global.MergeStringWithCursor(notebook,notebook_pos));
							}
							click_free = false;
							UpdateText("a");
						}
						
					}
				}
			}
			
			// The general dispatch is tried in order: left-menu and right-menu buttons (left click
			// only), then word inspection, then note insertion, then page-specific handlers. Any
			// right click on a glyph outside the menu branches matches the inspection condition,
			// so right clicks never reach the page handlers.
			if(click_free && hasraycast)
			{
				AlienCharacter a = hit.transform.gameObject.GetComponentInParent<AlienCharacter>();
				if(a != null)
				{
					Debug.Log(a.alien_txt);
					if(a.sector == "leftmenu" && left)
					{
						Debug.Log("leftmenu "+a.alien_txt);
						// early and late move through text_history within its bounds. prevword and
						// nextword page the current left text, and each history entry keeps its
						// own page number in currentleftpage.
						if(a.alien_txt == "early" && currenttext > 0)
						{
							currenttext--;
							UpdateText("a");
						}
						if(a.alien_txt == "late" && currenttext < text_history.Count-1)
						{
							currenttext++;
							UpdateText("a");
						}
						if(a.alien_txt == "prevword" && currentleftpage[currenttext] > 0)
						{
							currentleftpage[currenttext]--;
							UpdateText("a");
						}
						if(a.alien_txt == "nextword" && currentleftpage[currenttext] < leftpagenum)
						{
							currentleftpage[currenttext]++;
							UpdateText("a");
						}
						if(a.alien_txt == "mark")
						{
							// mark stores the left title with its bracket removed as marked_word,
							// and unmark clears it.
							marked_word = Global.RemoveBracket(left_title,false);
							Debug.Log("mark "+marked_word);
							UpdateText("a");
						}
						if(a.alien_txt == "unmark")
						{
							marked_word = "";
							Debug.Log("unmark "+marked_word);
							UpdateText("a");
						}
						
					}
					else if(a.sector == "rightmenu" && left)
					{
						Debug.Log("rightmenu "+a.alien_txt);
						if(a.alien_txt == "unmark")
						{
							// unmark removes both possible keys: the page name with its 1-based
							// right-page number appended, and the bare page name, since mark uses
							// the bare name when rightpagenum is 0. For example, currentrightpage
							// 2 gives the suffix " . 3".
							string page_with_number = current_page+" . "+(1+currentrightpage);
							string str = Global.ReverseParseToString(page_with_number);
							if(Global.savedata.bookmark.ContainsKey(str))
							{
								Global.savedata.bookmark.Remove(str);
							}
							str = Global.ReverseParseToString(current_page);
							if(Global.savedata.bookmark.ContainsKey(str))
							{
								Global.savedata.bookmark.Remove(str);
							}
							UpdateText("a");
						}
						else if(a.alien_txt == "mark")
						{
							string str = Global.ReverseParseToString(current_page);
							if(rightpagenum != 0)
							{
								str += " . "+(1+currentrightpage);
							}
							Debug.Log(""+rightpagenum+" "+currentrightpage+" "+str);
							if(!Global.savedata.bookmark.ContainsKey(str))
							{
								// A bookmark stores a copy of parent_page followed by
								// currentrightpage. The page-mark menu later opens the
								// second-to-last element as the page and parses the last as the
								// right-page index. An existing key is left unchanged.
								List<string> bookmark_entry = new List<string>();
								foreach(string s in parent_page)
								{
									bookmark_entry.Add(s);
								}
								bookmark_entry.Add(currentrightpage.ToString());
								Global.savedata.bookmark.Add(str,bookmark_entry);
							}
							UpdateText("a");
						}
						if(current_page == "2e1 detrap de variant" && MV.current_variant != "")
						{
							if(a.alien_txt == "answer")
							{
								// answer ends a variant round. A win records "mv" plus the variant
								// key, and a loss shows MV.GetAns() in the left pane. Either way
								// MV.state becomes non-empty, which stops further board clicks
								// until again resets it.
								if(MV.Checkwin())
								{
									Global.SetWin("mv"+MV.current_variant);
									MV.state = "win";
								}
								else
								{
									MV.state = "fail";
									PushLeftText("correct answer",MV.GetAns());
								}
								UpdateText("a");
							}
							if(a.alien_txt == "anti" && MV.prev.Count > 0)
							{
								
								// anti restores the most recent isMine snapshot saved by MV.Backup
								// and drops it from the stack. erase clears every mark and empties
								// that stack, so the erase cannot be undone.
								MV.isMine = MV.prev[MV.prev.Count-1];
								MV.prev.RemoveAt(MV.prev.Count-1);
								UpdateText("a");
							}
							if(a.alien_txt == "again")
							{
								MV.state = "";
								MV.NewBoard("");
								UpdateText("a");
							}
							if(a.alien_txt == "erase")
							{
								for(int i=0;i<MV.isMine.Length;i++)
								{
									MV.isMine[i] = 0;
								}
								MV.prev = new List<int[]>();
								UpdateText("a");
							}
						}
						if(current_page == "language de book" || IsEditNote())
						{
							if(a.alien_txt == "prevword")
							{
								// In the dictionary and while editing a note, prev and next page
								// the upper-right pane through currentrightpageup with no bounds
								// check here. dict_free_page is set after each redraw.
								currentrightpageup--;
								UpdateText("a");
								dict_free_page = true;
							}
							if(a.alien_txt == "nextword")
							{
								currentrightpageup++;
								UpdateText("a");
								dict_free_page = true;
							}
							if(a.alien_txt == "know")
							{
								// The word filter is stored both in hide_unknown_word_indict and
								// in the hide_unknown_word flag, using 1 for know, 2 for unknow
								// and 0 for all.
								hide_unknown_word_indict = 1;
								Global.SetFlag("hide_unknown_word",1);
								UpdateText("a");
							}
							if(a.alien_txt == "unknow")
							{
								hide_unknown_word_indict = 2;
								Global.SetFlag("hide_unknown_word",2);
								UpdateText("a");
							}
							if(a.alien_txt == "all")
							{
								hide_unknown_word_indict = 0;
								Global.SetFlag("hide_unknown_word",0);
								UpdateText("a");
							}
						}
						else
						{
							// On all other pages, paging stays within 0..rightpagenum.
							if(a.alien_txt == "prevword" && currentrightpage>0)
							{
								currentrightpage--;
								UpdateText("a");
							}
							if(a.alien_txt == "nextword" && currentrightpage <rightpagenum)
							{
								currentrightpage++;
								UpdateText("a");
							}
						}
						
						if(current_page == "who be liar")
						{
							if(a.alien_txt == "simple")
							{
								// simple and difficult each start a fresh Liar, with arguments
								// (5,2) or (7,3).
								liar = new Liar(5,2);
								UpdateText("a");
							}
							if(a.alien_txt == "difficult")
							{
								liar = new Liar(7,3);
								UpdateText("a");
							}
							if(a.alien_txt == "answer" && liar.state == "")
							{
								liar.solutionCount = 0;
								// liar.Check runs with solutionCount reset to 0 before the guess
								// is compared entry by entry with liar.solution.
								liar.Check(-1,liar.liarCount,false);
								bool all_correct = true;
								// The guess wins only if every row matches the solution. A win is
								// recorded only when liar.playerCount is 7, the "difficult" setup.
								for(int i=0;i<liar.guess.Length;i++)
								{
									if(liar.guess[i] != liar.solution[i])
									{
										all_correct = false;
									}
								}
								if(all_correct)
								{
									liar.state = "win";
									if(liar.playerCount == 7)
									{
										Global.SetWin("who be liar");
									}
								}
								else
								{
									liar.state = "fail";
								}
								// Players whose solution entry is false are reported as liars,
								// named p1, p2 and so on. Only counts of 2 or 3 produce a message,
								// matching the two setups.
								List<string> liars = new List<string>();
								for(int i=0;i<liar.solution.Length;i++)
								{
									if(!liar.solution[i])
									{
										liars.Add("p"+(i+1));
									}
								}
								if(liars.Count == 2)
								{
									PushLeftText("who be liar",liars[0]+" and "+liars[1]+" be liar");
								}
								if(liars.Count == 3)
								{
									PushLeftText("who be liar",liars[0]+" . "+liars[1]+" and "+liars[2]+" be liar");
								}
								UpdateText("a");
							}
							
						}
						if(current_page == "page for write" && current_notebook == "" && a.alien_txt == "new")
						{
							// Finds the smallest n from 1 up for which the parsed "new message n"
							// is not yet a note key. It then creates that note with the same
							// string as both key and content. With notes 1 and 2 present, note 3
							// is made.
							int num = 1;
							while(Global.savedata.notebook2.ContainsKey(Global.ParseString("new message "+num,false)))
							{
								num++;
							}
							Global.savedata.notebook2.Add(Global.ParseString("new message "+num,false),Global.ParseString("new message "+num,false));
							UpdateText("a");
						}
						if(IsEditNote())
						{
							if(a.alien_txt == "empty")
							{
								// Each edit button first pushes the cursor position and the merged
								// text onto the two parallel history stacks, then changes the
								// token list and writes the merged result to savedata. empty
								// inserts a "." blank, wordline inserts a "newline" token, destroy
								// clears everything, and erase removes the token before the
								// cursor. Each of these advances or moves notebook_pos to match.
								notebookpos_history.Add(notebook_pos);
								notebook_history.Add(Global.MergeString(notebook));
								notebook.Insert(notebook_pos,".");
								notebook_pos++;
								Global.savedata.notebook2[current_notebook] = Global.MergeString(notebook);
							}
							if(a.alien_txt == "anti" && notebookpos_history.Count>0)
							{
								// anti pops both stacks together and saves the restored text.
								// Opening a note seeds each stack with one entry, so an undo can
								// return to the opening state.
								notebook_pos = notebookpos_history[notebookpos_history.Count-1];
								notebook = Global.StringToListString(notebook_history[notebook_history.Count-1],false);
								notebook_history.RemoveAt(notebook_history.Count-1);
								notebookpos_history.RemoveAt(notebookpos_history.Count-1);
								Global.savedata.notebook2[current_notebook] = Global.MergeString(notebook);
								foreach(string s in notebook_history)
								{
									Debug.Log(s);
								}
								Debug.Log("***");
							}
							if(a.alien_txt == "wordline")
							{
								notebookpos_history.Add(notebook_pos);
								notebook_history.Add(Global.MergeString(notebook));
								notebook.Insert(notebook_pos,"newline");
								notebook_pos++;
								Global.savedata.notebook2[current_notebook] = Global.MergeString(notebook);
								foreach(string s in notebook_history)
								{
									Debug.Log(s);
								}
								Debug.Log("***");
							}
							if(a.alien_txt == "destroy")
							{
								notebookpos_history.Add(notebook_pos);
								notebook_history.Add(Global.MergeString(notebook));
								notebook = new List<string>();
								notebook_pos = 0;
								Global.savedata.notebook2[current_notebook] = "";
							}
							if(a.alien_txt == "erase" && notebook_pos > 0)
							{
								notebookpos_history.Add(notebook_pos);
								notebook_history.Add(Global.MergeString(notebook));
								notebook.RemoveAt(notebook_pos-1);
								notebook_pos--;
								Global.savedata.notebook2[current_notebook] = Global.MergeString(notebook);
							}
							if(a.alien_txt == "clone")
							{
								// clone replaces the note with the decrypted clipboard, but only
								// if Global.ValidMessage accepts it. The old text is pushed to
								// history first and the cursor goes to the end. A rejected
								// clipboard only shows an illegal-message notice.
								if(Global.ValidMessage(CryptoHelper.Decrypt(GUIUtility.systemCopyBuffer)))
								{
									notebookpos_history.Add(notebook_pos);
									notebook_history.Add(Global.MergeString(notebook));
									Global.savedata.notebook2[current_notebook] = CryptoHelper.Decrypt(GUIUtility.systemCopyBuffer);
									notebook = Global.StringToListString(Global.savedata.notebook2[current_notebook],false);
									notebook_pos = notebook.Count;
									if(text_history[currenttext].StartsWith("page for write&"))
									{
										text_history[currenttext] = "page for write&"+Global.MergeStringWithCursor(notebook,notebook_pos);
									}
									else
									{
										PushLeftText("page for write",Global.MergeStringWithCursor(notebook,notebook_pos));
									}
									notebook_reposition = true;
									UpdateText("a");
								}
								else
								{
									PushLeftText("illegal message","message have unknow de word");
									UpdateText("a");
								}
							}
							else if(a.alien_txt == "clonefrom")
							{
								// clonefrom encrypts the current note text and copies it to the
								// system clipboard.
								GUIUtility.systemCopyBuffer = CryptoHelper.Encrypt(Global.savedata.notebook2[current_notebook]);
							}
							else
							{
								// Every other right-menu button while editing, including the edits
								// above, ends by refreshing the cursor-marked note view in the
								// left pane.
								if(text_history[currenttext].StartsWith("page for write&"))
								{
									text_history[currenttext] = "page for write&"+Global.MergeStringWithCursor(notebook,notebook_pos);
								}
								else
								{
									PushLeftText("page for write",Global.MergeStringWithCursor(notebook,notebook_pos));
								}
								notebook_reposition = true;
								UpdateText("a");
							}
							Debug.Log(notebook_pos);
						}
						if(a.alien_txt == "tutorial")
						{
							GetHelp();
						}
						if(a.alien_txt == "end" || a.alien_txt == "leave")
						{
							// Leaving checks the open context in priority order. It first ends an
							// understand level, then a variant round, restoring the right page
							// saved in prev_page for both. Next it closes an open note; only if
							// none of these is open does it go to the parent page.
							if(current_page == "understand rule" && understand_lv != 0)
							{
								understand_lv = 0;
								understand_test = 0;
								currentrightpage = prev_page;
								UpdateText("a");
							}
							else if(current_page == "2e1 detrap de variant" && MV.current_variant != "")
							{
								MV.current_variant = "";
								MV.state = "";
								currentrightpage = prev_page;
								UpdateText("a");
							}
							else if(IsEditNote())
							{
								// Closing a note deletes it if empty. Otherwise it renames the
								// note to a title made from up to 12 tokens before the first
								// newline. For example, tokens "a b newline c" give "a b". No
								// rename happens when those tokens are all "." blanks or the title
								// is already used.
								if(notebook.Count == 0)
								{
									Global.savedata.notebook2.Remove(current_notebook);
								}
								else
								{
									string title = "";
									int i = 0;
									bool only_dots = true;
									foreach(string s in notebook)
									{
										if(s == "newline")
										{
											break;
										}
										title += s+" ";
										if(s != ".")
										{
											only_dots = false;
										}
										i++;
										if(i == 12)
										{
											break;
										}
									}
									if(!only_dots && !Global.savedata.notebook2.ContainsKey(title.Trim()))
									{
										Global.savedata.notebook2[title.Trim()] = Global.savedata.notebook2[current_notebook];
										Global.savedata.notebook2.Remove(current_notebook);
									}
								}
								current_notebook = "";
								UpdateText("a");
							}
							else
							{
								if(IsEditNote())
								{
									Global.SaveGame();
								}
								ToParentPage();
							}
						}
						if(a.alien_txt == "home")
						{
							// home calls ToParentPage until only one entry remains in parent_page.
							while(parent_page.Count > 1)
							{
								ToParentPage();
							}
						}
						if(a.alien_txt == "erase")
						{
							// This check does not depend on the page, so a right-menu erase on any
							// page also clears the stored quiz solution for current_page,
							// alongside any page-specific erase above.
							Global.SetSolution(current_page,"quiz","");
							selected_character = "";
							UpdateText("a");
						}
						if(a.alien_txt == "most" && current_page.Contains("no pair"))
						{
							// Shows the best score recorded for each of the five careers, read
							// from flags named after the career.
							string info = "";
							info += "vanilla . "+Global.GetFlag("vanilla pair",0)+" newline ";
							info += "trader . "+Global.GetFlag("trader pair",0)+" newline ";
							info += "warrior . "+Global.GetFlag("warrior pair",0)+" newline ";
							info += "farmer . "+Global.GetFlag("farmer pair",0)+" newline ";
							info += "artist . "+Global.GetFlag("artist pair",0);
							PushLeftText("no pair de most score",info);
							UpdateText("a");
						}
						if(a.alien_txt == "rule")
						{
							PushLeftMessage(current_page+" de rule","alieninfo");
						}
						if(a.alien_txt == "graph")
						{
							if(current_page == "1e1 de sequence")
							{
								PushLeftMessage("1e1 de sequence de skill graph","alieninfo");
							}
							if(current_page == "money enlarge")
							{
								PushLeftMessage("money enlarge de skill graph","alieninfo");
							}
							if(current_page == "hero de arena" || current_page == "hero de arena game" )
							{
								PushLeftMessage("hero de arena de skill graph","alieninfo");
							}
						}
						if(a.alien_txt == "again")
						{
							if(current_page == "money enlarge")
							{
								// again restarts whichever game is open. The money game drops its
								// start-time flag and reinitialises. The card game reshuffles. The
								// explorer gets a fresh AdvGameState that holds a back-reference
								// to this component.
								Global.savedata.flags.Remove("idlestarttime");
								IdleInit();
								Debug.Log("idle init");
								UpdateText("a");
							}
							if(current_page == "1e1 planet card")
							{
								ShuffleSeven();
								UpdateText("a");
	
							}
							if(current_page == "explorer by word")
							{
								adv = new AdvGameState();
								adv.manager = this;
								UpdateText("a");
							}
						}
					}
					else if(!left || (current_page == "language de book" && a.sector == "righttextdown") || (CurrentPageIsMessage() && !CurrentPageIsRiddle() && a.sector == "righttextdown"))
					{
						// Word inspection builds an info string in the alien word syntax, using
						// spaces between words and "newline" as a line-break word. It lists the
						// word types, and a "token" type replaces that list with "benot word". It
						// then names the radicals, ending with the stored meaning. Riddle pages do
						// not change selected_character.
						if(Global.alien_text.ContainsKey(a.alien_txt))
						{
							Debug.Log(a.alien_txt);
							if(!CurrentPageIsRiddle())
							{
								selected_character = a.alien_txt;
							}
							string info = a.alien_txt+" be ";
							foreach(string s in Global.alien_text[a.alien_txt].wordtype)
							{
								info += s + " ";
							}
							info += "newline ";
							if(Global.alien_text[a.alien_txt].wordtype[0] == "token")
							{
								info = a.alien_txt+" benot word newline ";
							}
							List<string> radicals = new List<string>();
							// Components are looked up only when characterstruct is neither None
							// nor Exponent. Each component that exists in alien_text contributes
							// its rename, so zero, one or two radicals may be named.
							if( Global.alien_text[a.alien_txt].characterstruct != PosRelation.None && Global.alien_text[a.alien_txt].characterstruct != PosRelation.Exponent)
							{
								if(Global.alien_text.ContainsKey(Global.alien_text[a.alien_txt].component[0]))
								{
									radicals.Add(Global.alien_text[ Global.alien_text[a.alien_txt].component[0]].rename);
								}
								if(Global.alien_text.ContainsKey(Global.alien_text[a.alien_txt].component[1]))
								{
									radicals.Add(Global.alien_text[ Global.alien_text[a.alien_txt].component[1]].rename);
								}
							}
							if(radicals.Count == 2)
							{
								info += a.alien_txt+" de radicial be "+radicals[0]+" and "+radicals[1]+" newline ";
							}
							else if(radicals.Count == 1)
							{
								info += a.alien_txt+" de radicial be "+radicals[0]+" newline ";
							}
							else if(radicals.Count == 0 && Global.alien_text[a.alien_txt].wordtype[0] != "token")
							{
								info += a.alien_txt+" be basic radicial newline ";
							}
							info += " newline ";
							info += MergeString(Global.alien_text[a.alien_txt].meaning);
							PushLeftText(a.alien_txt,info);
							UpdateText("a");
						}
						else if(a.alien_txt != "" && a.alien_txt != "?")
						{
							Debug.Log(a.alien_txt + " inexist");
							PushLeftText(a.alien_txt,"notaword benot word newline newline if you see this . talk artless game by this wrong word");
							UpdateText("a");
						}
					}
					else if(left && IsEditNote() && a.sector == "righttextdown")
					{
						// A left click on a lower glyph while editing inserts that word at the
						// cursor. The usual history push and save come first, and the cursor view
						// is refreshed after.
						notebookpos_history.Add(notebook_pos);
						notebook_history.Add(Global.MergeString(notebook));
						notebook.Insert(notebook_pos,a.alien_txt);
						notebook_pos++;
						Debug.Log(notebook_pos);
						foreach(string s in notebook_history)
						{
							Debug.Log(s);
						}
						Debug.Log("***");
						Global.savedata.notebook2[current_notebook] = Global.MergeString(notebook);
						if(text_history[currenttext].StartsWith("page for write&"))
						{
							text_history[currenttext] = "page for write&"+Global.MergeStringWithCursor(notebook,notebook_pos);
						}
						else
						{
							PushLeftText("page for write",Global.MergeStringWithCursor(notebook,notebook_pos));
						}
						notebook_reposition = true;
						UpdateText("a");
					}
					else if(current_page == "language de book" || IsEditNote())
					{
						Debug.Log(a.alien_txt);
						// Clicking a category word in the upper dictionary pane selects category n
						// from its "(n)" extra_info and draws a highlight rectangle around it. On
						// the language book page, if the word is also listed in that category's
						// dict_down, its info is shown as in inspection, without the token
						// substitution. Otherwise the selection is cleared.
						if(a.sector == "righttextup" && Global.category_dict.Keys.Contains(a.alien_txt))
						{
							Debug.Log(a.extra_info);
							current_category = Int32.Parse(a.extra_info.Trim(new char[] {'(',')'}));
							current_categoryname = a.alien_txt;
							selected.Add(DrawRectRenderer(1,1,a.sp.transform.position,2));
							dict_free_page = true;
							if(current_page == "language de book" && Global.dict_down[Int32.Parse(a.extra_info.Trim(new char[] {'(',')'}))].Contains(a.alien_txt))
							{
								selected_character = a.alien_txt;
								string info = selected_character+" be ";
								foreach(string s in Global.alien_text[selected_character].wordtype)
								{
									info += s + " ";
								}
								info += "newline ";
								List<string> radicals = new List<string>();
								if( Global.alien_text[selected_character].characterstruct != PosRelation.None && Global.alien_text[selected_character].characterstruct != PosRelation.Exponent)
								{
									if(Global.alien_text.ContainsKey(Global.alien_text[selected_character].component[0]))
									{
										radicals.Add(Global.alien_text[ Global.alien_text[selected_character].component[0]].rename);
									}
									if(Global.alien_text.ContainsKey(Global.alien_text[selected_character].component[1]))
									{
										radicals.Add(Global.alien_text[ Global.alien_text[selected_character].component[1]].rename);
									}
								}
								if(radicals.Count == 2)
								{
									info += selected_character+" de radicial be "+radicals[0]+" and "+radicals[1]+" newline ";
								}
								else if(radicals.Count == 1)
								{
									info += selected_character+" de radicial be "+radicals[0]+" newline ";
								}
								else if(radicals.Count == 0 && Global.alien_text[selected_character].wordtype[0] != "token")
								{
									info += selected_character+" be basic radicial newline ";
								}
								info += " newline ";
								info += MergeString(Global.alien_text[selected_character].meaning);
								PushLeftText(selected_character,info);
							}
							else
							{
								selected_character = "";
							}
							UpdateText("a");
						}
					}
					else if(current_page == "home")
					{
						Debug.Log(a.alien_txt);
						if(a.sector == "righttextdown")
						{
							Debug.Log(a.line_str);
							// Home lines are page names, except end game, which quits, and
							// complete de amount, which runs CompleteAmount.
							if(a.line_str == "end game")
							{
								Application.Quit();
							}
							else if(a.line_str == "complete de amount")
							{
								CompleteAmount();
							}
							else
							{
								ToPage(a.line_str);
							}
						}
					}
					else if(current_page == "small game" && a.sector == "righttextdown")
					{
						ToPage(a.line_str);
					}
					else if(current_page == "money enlarge" && a.sector == "righttextdown")
					{
						// A purchase uses the same item parse and price as the hover check. It
						// deducts 7^Idle(word+"price") from idlemoney, adds one to the idle<word>
						// count, and saves at once.
						string[] words = a.line_str.Split(' ');
						int word_index = 0;
						while(word_index<words.Length && (words[word_index].Contains('0')||words[word_index].Contains('1')||words[word_index].Contains('2')||words[word_index].Contains('3')||words[word_index].Contains('4')||words[word_index].Contains('5')||words[word_index].Contains('6')||words[word_index].Contains('7')))
						{
							word_index++;
						}
						if(word_index<words.Length && !right_title.Contains("win"))
						{
							string word = words[word_index];
							if(word != "money" && Global.GetDFlag("idlemoney",-1) >= Math.Pow(7, Idle(word+"price")))
							{
								Global.AddDFlag("idlemoney", -Math.Pow(7, Idle(word+"price")));
								Global.AddFlag("idle"+word, 1);
								Global.SaveGame();
								UpdateText("a");
							}
						}
					}
					else if(current_page == "modify game")
					{
						Debug.Log(a.alien_txt);
						if(a.sector == "righttextdown")
						{
							Debug.Log(a.line_str);
							if(a.line_str.StartsWith("window"))
							{
								// full switches to a borderless full-screen window at the
								// display's native size. halfscreen goes windowed at
								// screenOption[screensize]. ScreenMode is updated here so the mode
								// check at the top of the next frame does not save the change a
								// second time.
								if(a.alien_txt == "full")
								{
									Screen.fullScreenMode = FullScreenMode.FullScreenWindow;
									Global.globalData.screen = "full";
									Screen.SetResolution(Display.main.systemWidth, Display.main.systemHeight, true);
									SaveSetting();
								}
								if(a.alien_txt == "halfscreen")
								{
									Screen.fullScreenMode = FullScreenMode.Windowed;
									Screen.SetResolution(Global.screenOption[Global.globalData.screensize].x, Global.screenOption[Global.globalData.screensize].y, false);
									Global.globalData.screen = "halfscreen";
									SaveSetting();
								}
								ScreenMode = Screen.fullScreenMode;
								UpdateText("a");
							}
							if(a.line_str.StartsWith("halfscreen area"))
							{
								if(a.alien_txt == "enlarge")
								{
									// enlarge caps the size index at 6, then steps down while the
									// option is too large for the display: width at least
									// systemWidth-100 or height above systemHeight-32. It stops at
									// index 0. On a 1920x1080 display, any option of width 1820 or
									// more, or height over 1048, is skipped. The new size is
									// applied only in windowed mode.
									Global.globalData.screensize++;
									if(Global.globalData.screensize > 6)
									{
										Global.globalData.screensize = 6;
									}
									while(Global.screenOption[Global.globalData.screensize].x >= Display.main.systemWidth -100 || Global.screenOption[Global.globalData.screensize].y > Display.main.systemHeight-32)
									{
										if(Global.globalData.screensize <= 0)
										{
											break;
										}
										Global.globalData.screensize--;
									}
									SaveSetting();
								}
								if(a.alien_txt == "shrink")
								{
									Global.globalData.screensize--;
									if(Global.globalData.screensize < 0)
									{
										Global.globalData.screensize = 0;
									}
									SaveSetting();
								}
								if(Global.globalData.screen == "halfscreen")
								{
									Screen.SetResolution(Global.screenOption[Global.globalData.screensize].x, Global.screenOption[Global.globalData.screensize].y, false);
								}
							}
							if(a.line_str == "anti modify")
							{
								// anti modify restores default settings and repaints the three UI
								// lines, every glyph and background, every input text and the
								// camera background with the new default colours. The word color
								// option repaints the same elements after storing the clicked
								// colour name.
								Global.DefaultSetting(false);
								SaveSetting();
								ui_line_v.startColor = DefaultColor(0);
								ui_line_v.endColor = DefaultColor(0);
								ui_line_h.startColor = DefaultColor(0);
								ui_line_h.endColor = DefaultColor(0);
								ui_line_r.startColor = DefaultColor(0);
								ui_line_r.endColor = DefaultColor(0);
								foreach (AlienCharacter value in alien_slots)
								{
									value.sp.color = DefaultColor(0);
									value.background.color = DefaultColor(4);
								}
								foreach (TMP_InputField value in txt_slots)
								{
									value.textComponent.color = DefaultColor(0);
								}
								Camera.main.backgroundColor = DefaultColor(1);
								UpdateText("a");
							}
							if(a.line_str.StartsWith("word color"))
							{
								if(a.alien_txt != "word" && a.alien_txt != "color")
								{
									Global.globalData.color = a.alien_txt;
									
									ui_line_v.startColor = DefaultColor(0);
									ui_line_v.endColor = DefaultColor(0);
									ui_line_h.startColor = DefaultColor(0);
									ui_line_h.endColor = DefaultColor(0);
									ui_line_r.startColor = DefaultColor(0);
									ui_line_r.endColor = DefaultColor(0);
									foreach (AlienCharacter value in alien_slots)
									{
										value.sp.color = DefaultColor(0);
										value.background.color = DefaultColor(4);
									}
									foreach (TMP_InputField value in txt_slots)
									{
										value.textComponent.color = DefaultColor(0);
									}
									SaveSetting();
									Camera.main.backgroundColor = DefaultColor(1);
								}
								UpdateText("a");
							}
							if(a.line_str.StartsWith("data warehouse"))
							{
								Debug.Log(a.alien_txt+"slot");
								if(a.alien_txt != "warehouse" && a.alien_txt != "data")
								{
									// The clicked word is parsed as the save slot number, and 7 is
									// used if it is not numeric. Translation hiding is switched
									// off, then the save and word source are reloaded for that
									// slot.
									if(!Int32.TryParse(a.alien_txt,out Global.globalData.slot))
									{
										Global.globalData.slot = 7;
									}
									Global.globalData.hidetranslation = false;
									SaveSetting();
									Global.LoadGame(false);
									Global.InitWordSource(false);
									CompleteAmount();
								}
							}
							if(a.line_str.StartsWith("tohide"))
							{
								if(a.alien_txt == "yes")
								{
									Global.globalData.hidetranslation = true;
									SaveSetting();
									UpdateText("a");
								}
								if(a.alien_txt == "no")
								{
									Global.globalData.hidetranslation = false;
									SaveSetting();
									UpdateText("a");
								}
							}
							if(a.line_str.StartsWith("translate"))
							{
								if(a.alien_txt == "yes")
								{
									Global.globalData.convert = true;
									SaveSetting();
									UpdateText("a");
								}
								if(a.alien_txt == "no")
								{
									Global.globalData.convert = false;
									SaveSetting();
									UpdateText("a");
								}
							}
						}
					}
					else if(current_page == "no pair")
					{
						if(a.sector == "righttextdown")
						{
							career = a.line_str;
							// Lines starting with "choose" are headers. Any other line names the
							// career and starts a game. The deck holds i copies of each value i
							// from 1 to 7, 28 cards in all. Each position is swapped with a random
							// index, and the round history starts as one empty round.
							if(!career.StartsWith("choose"))
							{
								highscore_pairgame = 0;
								nopair_deck = new List<int>();
								for(int i=1;i<=7;i++)
								{
									for(int j=0;j<i;j++)
									{
										nopair_deck.Add(i);
									}
								}
								for(int i=0;i<nopair_deck.Count;i++)
								{
									int m = UnityEngine.Random.Range(0,nopair_deck.Count);
									int swap = nopair_deck[i];
									nopair_deck[i] = nopair_deck[m];
									nopair_deck[m] = swap;
								}
								nopair_history = new List<List<int>>();
								nopair_history.Add(new List<int>());
								ToPage("no pair game");
							}
						}
					}
					else if(current_page == "hero de arena")
					{
						if(a.sector == "righttextdown")
						{
							if(a.line_str.Contains("."))
							{
								// The career is the text before the first ".", minus the character
								// just before it, which is normally the separating space. For
								// example, "big size . x" gives "big size". A line without "."
								// gives "!". The fight starts only if arena_career contains the
								// result.
								arena_player[0] = a.line_str.Substring(0,a.line_str.IndexOf(".")-1);
							}
							else
							{
								arena_player[0] = "!";
							}
							if(arena_career.Contains(arena_player[0]))
							{
								// The opponent's career is drawn at random until it differs from
								// the player's. Both sides start with 5 hp and 2 mp, and big size
								// gets one extra of each.
								do
								{
									arena_player[1] = arena_career[UnityEngine.Random.Range(0,arena_career.Count)];
								}
								while(arena_player[1] == arena_player[0]);
								arena_prev_move = "start fight";
								arena_hp[0] = 5;
								arena_mp[0] = 2;
								arena_hp[1] = 5;
								arena_mp[1] = 2;
								storm_attack = false;
								for(int i=0;i<=1;i++)
								{
									if(arena_player[i] == "big size")
									{
										arena_mp[i]++;
										arena_hp[i]++;
									}
								}
								ToPage("hero de arena game");
								PushLeftMessage("hero de arena de skill graph","alieninfo");
							}
						}
					}
					else if(current_page == "hero de arena game")
					{
						Debug.Log(a.sector);
						if(a.sector == "righttextdown")
						{
							if(a.alien_txt == "career")
							{
								ToParentPage();
							}
							else if(a.alien_txt == "leave")
							{
								ToParentPage();
								ToParentPage();
							}
							Debug.Log(a.alien_txt);
							if(arena_act.Contains(a.alien_txt))
							{
								// The player's action is its index in arena_act, and it is
								// rejected if arena_mp[0] is below that action's cost. The
								// opponent's six actions get weights from both sides' mp and hp.
								// If the opponent has 5 or more mp while the player has at most 1
								// mp and at most 3 hp, only action 5 gets any weight (10000), so
								// action 5 is always picked.
								arena_newact[0] = arena_act.IndexOf(a.alien_txt);
								Debug.Log(arena_newact[0]);
								if(arena_mp[0] < arena_act_cost[arena_newact[0]])
								{
									arena_prev_move = "you no have energy for action";
									UpdateText("a");
								}
								else
								{
									int[] arena_P_score = new int[6];
									if(arena_mp[1] >= 5 && arena_mp[0] <= 1 && arena_hp[0] <= 3)
									{
										arena_P_score[5] = 10000;
									}
									else
									{
										if(arena_mp[1] >= 5)
										{
											if(arena_mp[0] <= 1)
											{
												arena_P_score[5] = 30;
											}
											else if(arena_mp[0] <= 3)
											{
												arena_P_score[5] = 15;
											}
											else
											{
												arena_P_score[5] = 12;
											}
										}
										if(arena_mp[1] >= 3)
										{
											if(arena_hp[0] == 2 && arena_mp[0] <= 1)
											{
												arena_P_score[4] = 10;
											}
											else if(arena_mp[0] <= 1)
											{
												arena_P_score[4] = 4;
											}
											else if(arena_mp[0] <= 4)
											{
												arena_P_score[4] = 2;
											}
											else
											{
												arena_P_score[4] = 1;
											}
										}
										if(arena_mp[1] >= 1)
										{
											if(arena_mp[0] <= 2)
											{
												arena_P_score[3] = 4;
											}
											else if(arena_mp[0] <= 4)
											{
												arena_P_score[3] = 6;
											}
											else
											{
												arena_P_score[3] = 2;
											}
											if(arena_mp[1] <= 2)
											{
												arena_P_score[3] *= 2;
											}
											else if(arena_mp[1] < arena_mp[0])
											{
												arena_P_score[3] *= 2;
											}
										}
										if(arena_mp[1] >= 2)
										{
											arena_P_score[2] = arena_mp[0];
											if(arena_mp[1] >= 4 && arena_mp[1] <= arena_mp[0])
											{
												arena_P_score[2] *= 2;
											}
										}
										if(arena_mp[0] >= 1)
										{
											if(arena_mp[0] <= 4)
											{
												arena_P_score[1] = arena_mp[0]*3;
											}
											else
											{
												arena_P_score[1] = 5;
											}
										}
										if(arena_mp[1] <= 4)
										{
											arena_P_score[0] += 10;
										}
										if(arena_mp[1] == 5)
										{
											arena_P_score[0] += 7 - arena_mp[0];
										}
										if(arena_hp[1] <= 1 && arena_mp[1] >= 2)
										{
											arena_P_score[0] /= 2;
										}
									}
									arena_prev_move = "fight";
									
									// The weights become running totals. A random value in [0,
									// total) then falls into the interval of one action. For
									// example, weights [10,6,0,0,0,0] give totals
									// [10,16,16,16,16,16]. A value of 12 lies in [10,16) and picks
									// action 1, while a value below 10 matches no interval and
									// keeps action 0.
									for(int i=1;i<6;i++)
									{
										arena_P_score[i] = arena_P_score[i-1] + arena_P_score[i];
									}
									int move = UnityEngine.Random.Range(0,arena_P_score[5]);
									arena_newact[1] = 0;
									for(int i=0;i<5;i++)
									{
										if(move >= arena_P_score[i] && move < arena_P_score[i+1])
										{
											arena_newact[1] = i+1;
										}
									}
									UpdateText("a");
								}
							}
						}
					}
					else if(current_page == "1e1 planet card")
					{
						Debug.Log($"{a} 7 card game");
						if(a.sector == "righttextdown")
						{
							Debug.Log(sevengamestate);
							Debug.Log(a.extra_info);
							if(sevengamestate == "player1")
							{
								if(a.extra_info == "(discard)")
								{
									// Taking the discard pile reuses sevendiscard, and taking from
									// the deck deals a new card. sv_from_deck records which source
									// was used.
									sevennewcard = sevendiscard;
									seveninfo1 = "";
									seveninfo2 = "you take "+DisplayFullSevenCard(sevennewcard)+" . locate this in hand card";
									sevengamestate = "player2";
									sv_from_deck = false;
									UpdateText("a");
								}
								else if(a.extra_info == "(deck)")
								{
									sevennewcard = SevenDealCard();
									seveninfo1 = "";
									seveninfo2 = "you take "+DisplayFullSevenCard(sevennewcard)+" . locate this in hand card";
									sevengamestate = "player2";
									sv_from_deck = true;
									UpdateText("a");
								}
							}
							else if(sevengamestate == "player2")
							{
								if((a.line == 6 || a.line == 7) && (a.line_x >= 2 && a.line_x <= 11))
								{
									// Both hand lines map columns 2..11 to indices 0..9, so
									// clicking column 5 inserts the new card at index 3. In the
									// give step the same mapping picks the card to remove, which
									// becomes the new discard.
									sevenp2.Insert(a.line_x-2,sevennewcard);
									seveninfo1 = "";
									seveninfo2 = "you take "+DisplayFullSevenCard(sevennewcard)+" . give 1 card from hand card";
									sevengamestate = "player3";
									UpdateText("a");
								}
							}
							else if(sevengamestate == "player3")
							{
								if((a.line == 6 || a.line == 7) && (a.line_x >= 2 && a.line_x <= 11))
								{
									sevendiscard = sevenp2[a.line_x-2];
									sevenp2.RemoveAt(a.line_x-2);
									seveninfo1 = "";
									seveninfo2 = "you give "+DisplayFullSevenCard(sevendiscard);
									// After giving, a winning hand ends the game. An empty deck
									// gives a tie. Otherwise the opponent moves after a 0.64
									// second delay, counted down at the end of Update.
									if(SevenCheckVictory(sevenp2))
									{
										sevengamestate = "win";
										Global.SetWin("1e1 planet card");
									}
									else if(sevendeck.Count == 0)
									{
										sevengamestate = "tie";
									}
									else
									{
										sevengamestate = "enemy";
										sevenduration = 0.64f;
									}
									UpdateText("a");
								}
							}
						}
					}
					else if(current_page == "explorer by word")
					{
						Debug.Log("explore");
						if(a.sector == "righttextdown")
						{
							// talk, move and property set the verb tag in adv. Any other word is
							// matched against the current scene's options, which are built for the
							// current adv state.
							if(a.alien_txt == "talk" || a.alien_txt == "move" || a.alien_txt == "property")
							{
								adv.tag = a.alien_txt;
								UpdateText("a");
							}
							else
							{
								bool exist = false;
								// Every option whose text equals the word runs, not just the
								// first. If none matched while the tag is "property", the info
								// of the inventory item named by the word is shown.
								foreach(Option o in adv.CurrentScene.GetOptions(adv))
								{
									Debug.Log(o.text);
									if(o.text == a.alien_txt)
									{
										o.Action(adv);
										UpdateText("a");
										exist = true;
									}
								}
								if(!exist && adv.tag == "property")
								{
									foreach(Item item in adv.Inventory)
									{
										if(item.name == a.alien_txt)
										{
											adv.ShowText(item.info);
										}
									}
									UpdateText("a");
								}
							}
						}
					}
					
					else if(current_page == "2e1 detrap de variant")
					{
						if(MV.current_variant == "" && a.sector == "righttextdown")
						{
							// Every variant key whose display text equals the clicked word starts
							// a new board. The current right page is saved in prev_page so that
							// leaving the variant can restore it.
							foreach(string key in MV.variants.Keys)
							{
								if(MV.variants[key] == a.alien_txt)
								{
									MV.current_variant = key;
									MV.NewBoard("");
									prev_page = currentrightpage;
								}
							}
							UpdateText("a");
						}
					}
					else if(current_page == "1e1 de sequence")
					{
						if(a.sector == "righttextdown" && a.alien_txt == "again")
						{
							ShuffleSeq();
							UpdateText("a");
						}
						bool solved = true;
						for(int i=0;i<7;i++)
						{
							if(seq7_card[i] != i+1)
							{
								solved = false;
							}
						}
						if(!solved && a.sector == "righttextup" && a.button.Length == 1)
						{
							// The clicked button character is a digit giving a position 0..6, and
							// each card value acts differently. 1 swaps with its left neighbour. 2
							// swaps its two neighbours. 3 rotates the whole row left and 5 rotates
							// it right. 4 swaps with the centre position 3. 6 swaps with the
							// mirror position 6-touch, so position 1 swaps with 5. 7 swaps with
							// its right neighbour. Moves that would leave the row, or swap a card
							// with itself, do nothing.
							int touch = a.button[0]-'0';
							if(touch >= 0 && touch < 7)
							{
								if(seq7_card[touch] == 1 && touch != 0)
								{
									(seq7_card[touch], seq7_card[touch-1]) = (seq7_card[touch-1], seq7_card[touch]);
								}
								else if(seq7_card[touch] == 2 && touch != 0 && touch != 6)
								{
									(seq7_card[touch+1], seq7_card[touch-1]) = (seq7_card[touch-1], seq7_card[touch+1]);
								}
								else if(seq7_card[touch] == 3)
								{
									int swap = seq7_card[0];
									for(int i = 0;i <= 5;i++)
									{
										seq7_card[i] = seq7_card[i+1];
									}
									seq7_card[6] = swap;
								}
								else if(seq7_card[touch] == 4 && touch != 3)
								{
									(seq7_card[touch], seq7_card[3]) = (seq7_card[3], seq7_card[touch]);
								}
								else if(seq7_card[touch] == 5)
								{
									int swap = seq7_card[6];
									for(int i = 6;i >= 1;i--)
									{
										seq7_card[i] = seq7_card[i-1];
									}
									seq7_card[0] = swap;
								}
								else if(seq7_card[touch] == 6 && touch != 3)
								{
									(seq7_card[touch], seq7_card[6-touch]) = (seq7_card[6-touch], seq7_card[touch]);
								}
								else if(seq7_card[touch] == 7 && touch != 6)
								{
									(seq7_card[touch], seq7_card[touch+1]) = (seq7_card[touch+1], seq7_card[touch]);
								}
							}
							UpdateText("a");
						}
					}
					else if(current_page == "who be liar")
					{
						if(a.sector == "righttextdown" && liar.state == "")
						{
							Debug.Log(a.line);
							if(a.line < liar.guess.Length)
							{
								Debug.Log(liar.Count()+" "+liar.playerCount);
								// A marked row can always be cleared. A new mark is allowed only
								// while Count() is below liar.liarCount.
								if(liar.Count() < liar.liarCount || !liar.guess[a.line])
								{
									liar.guess[a.line] = !liar.guess[a.line];
									UpdateText("a");
								}
							}
						}
					}
					else if(current_page == "understand rule")
					{
						Debug.Log("understand "+understand_lv+" "+understand_test);
						if(understand_lv == 0)
						{
							if(a.sector == "righttextdown")
							{
								// Choosing a level loads its example rows into understand_history
								// and saves the current right page. The right pane then shows page
								// 0.
								understand_lv = Global.ParseInt(a.line_str);
								understand_history = Understand.Example(understand_lv);
								understand_test = 0;
								prev_page = currentrightpage;
								currentrightpage = 0;
								UpdateText("a");
							}
						}
						else if(a.sector == "righttextup" && understand_test < 8)
						{
							int entered;
							// Entries are digits, plus 1e1 standing for 7. They fill rows of up to
							// three numbers. A new row starts when the last row is full or is a
							// marker row whose first value is negative: -1 for test start, -2 for
							// passed, -3 for failed.
							if(Int32.TryParse(a.alien_txt, out entered) || a.alien_txt == "1e1")
							{
								if(a.alien_txt == "1e1")
								{
									entered = 7;
								}
								if(understand_history.Count == 0 || understand_history[understand_history.Count-1].Count == 3 || understand_history[understand_history.Count-1][0]<0)
								{
									understand_history.Add(new List<int>{entered});
								}
								else
								{
									understand_history[understand_history.Count-1].Add(entered);
								}
								right_scrolltolast = true;
							}
							else if(a.alien_txt == "erase")
							{
								// erase removes the last number of an unfinished player row, and
								// drops the row when it empties. Full rows and marker rows are
								// left alone.
								if(understand_history[understand_history.Count-1][0] >= 0 && understand_history[understand_history.Count-1].Count != 3)
								{
									understand_history[understand_history.Count-1].RemoveAt(understand_history[understand_history.Count-1].Count-1);
									if(understand_history[understand_history.Count-1].Count == 0)
									{
										understand_history.RemoveAt(understand_history.Count-1);
									}
								}
							}
							else if(a.alien_txt == "understand")
							{
								// understand discards an unfinished row, then starts a test with a
								// -1 marker and a new set of test cases. The first case is shown.
								if(understand_history[understand_history.Count-1][0] >= 0 && understand_history[understand_history.Count-1].Count != 3)
								{
									understand_history.RemoveAt(understand_history.Count-1);
								}
								understand_test = 1;
								understand_history.Add(new List<int>{-1});
								understand_testcase = Understand.NewTest(understand_lv);
								understand_history.Add(understand_testcase[0]);
								right_scrolltolast = true;
							}
							else if(a.alien_txt == "yes" || a.alien_txt == "no")
							{
								// Each yes or no is checked against Understand.UnderstandCheck for
								// the current case. Seven correct answers in a row add the -2
								// marker and record the win, and understand_test reaches 8, which
								// stops further input. Any wrong answer adds -3 and resets the
								// test counter to 0.
								if(Understand.UnderstandCheck(understand_testcase[understand_test-1],understand_lv) == (a.alien_txt == "yes"))
								{
									if(understand_test == 7)
									{
										understand_test++;
										understand_history.Add(new List<int>{-2});
										Global.SetWin("understand"+understand_lv);
									}
									else
									{
										understand_test++;
										understand_history.Add(understand_testcase[understand_test-1]);
									}
									right_scrolltolast = true;
								}
								else
								{
									understand_history.Add(new List<int>{-3});
									understand_test = 0;
									right_scrolltolast = true;
								}
							}
							UpdateText("a");
						}
					}
					else if(current_page == "no pair game")
					{
						if(a.sector == "righttextdown")
						{
							if(a.alien_txt == "take")
							{
								// take moves the top card into the current round, and HasPair
								// deciding true on that round starts a new empty one. stop starts
								// a new round by choice. again rebuilds and reshuffles the 28-card
								// deck as at game start.
								int card = nopair_deck[0];
								nopair_deck.RemoveAt(0);
								nopair_history[nopair_history.Count-1].Add(card);
								if(HasPair(nopair_history[nopair_history.Count-1]))
								{
									nopair_history.Add(new List<int>());
								}
								UpdateText("a");
							}
							else if(a.alien_txt == "stop")
							{
								nopair_history.Add(new List<int>());
								UpdateText("a");
							}
							else if(a.alien_txt == "again")
							{
								highscore_pairgame = 0;
								nopair_deck = new List<int>();
								for(int i=1;i<=7;i++)
								{
									for(int j=0;j<i;j++)
									{
										nopair_deck.Add(i);
									}
								}
								for(int i=0;i<nopair_deck.Count;i++)
								{
									int m = UnityEngine.Random.Range(0,nopair_deck.Count);
									int swap = nopair_deck[i];
									nopair_deck[i] = nopair_deck[m];
									nopair_deck[m] = swap;
								}
								nopair_history = new List<List<int>>();
								nopair_history.Add(new List<int>());
								UpdateText("a");
							}
							else if(a.alien_txt == "career")
							{
								ToParentPage();
							}
							else if(a.alien_txt == "leave")
							{
								ToParentPage();
								ToParentPage();
							}
						}
					}
					else if(Global.quiz_supply.ContainsKey(current_page))
					{
						if(a.sector == "righttextup")
						{
							// Clicking the picked character again unpicks it. Clicking a slot
							// fills it with the picked character. The whole slot row is then saved
							// as space-separated words, with "-" for each empty slot: slots a,
							// empty, b give "a - b".
							if(selected_character == a.alien_txt)
							{
								selected_character = "";
							}
							else
							{
								selected_character = a.alien_txt;
							}
							UpdateText("a");
						}
						if(a.sector == "righttextdown" && selected_character != "" && slots.Contains(a))
						{
							a.alien_txt = selected_character;
							string solution = "";
							foreach(AlienCharacter slot in slots)
							{
								if(slot.alien_txt == "")
								{
									solution += "- ";
								}
								else
								{
									solution += slot.alien_txt+" ";
								}
							}
							Global.SetSolution(current_page,"quiz",solution.Trim());
							
							selected_character = "";
							UpdateText("a");
						}
					}
					else if(CurrentPageIsMenu() && a.sector == "righttextdown")
					{
						Debug.Log(a.line_str);
						if(current_page == "game creator de graph")
						{
							// The two community lines open their links in the system browser.
							// Other creator-menu lines are page names.
							if(a.line_str == "artless game de norespect community")
							{
								Application.OpenURL("https://discord.gg/INVITE_CODE");
							}
							else if(a.line_str == "artless game de penguin community")
							{
								Application.OpenURL("https://qm.qq.com/q/GROUP_CODE");
							}
							else
							{
								ToPage(a.line_str);
							}
						}
						else if(current_page == "page mark ness")
						{
							// A page mark whose stored page yields an empty alieninfo entry is
							// removed instead of followed. Otherwise the page is opened and the
							// saved right-page index restored.
							string str = Global.MergeString(Global.ReverseParse(a.line_str));
							if(Global.savedata.bookmark.ContainsKey(str))
							{
								Debug.Log("to-"+str);
								if(Global.GetInfo("alieninfo",Global.savedata.bookmark[str][Global.savedata.bookmark[str].Count-2]) == "")
								{
									
									Global.savedata.bookmark.Remove(str);
									UpdateText("a");
								}
								else
								{
									ToPage(Global.savedata.bookmark[str][Global.savedata.bookmark[str].Count-2]);
									currentrightpage = int.Parse(Global.savedata.bookmark[str][Global.savedata.bookmark[str].Count-1]);
								}
							}
							else
							{
								Debug.Log("missing bookmark "+str);
							}
						}
						else if(current_page == "page for write" && current_notebook == "")
						{
							// Opening a note loads its tokens with the cursor at the end. Both
							// undo stacks are reset to a single entry holding this opening state.
							current_notebook = Global.RemoveBracket(a.line_str,false);
							notebook = Global.StringToListString(Global.savedata.notebook2[current_notebook],false);
							notebook_pos = notebook.Count;
							notebook_history = new List<string>{Global.MergeString(notebook)};
							notebookpos_history = new List<int>{notebook_pos};
							if(text_history[currenttext].StartsWith("page for write&"))
							{
								text_history[currenttext] = "page for write&"+Global.MergeStringWithCursor(notebook,notebook_pos);
							}
							else
							{
								PushLeftText("page for write",Global.MergeStringWithCursor(notebook,notebook_pos));
							}
							notebook_reposition = true;
							UpdateText("a");
						}
						else
						{
							ToPage(a.line_str);
						}
					}
				}
			}
		}
		// Idle time runs only while idlemoney is below max_idle_money and no input field has focus. The
		// null-conditionals cover a missing event system or selection.
		if(current_page == "money enlarge" && Global.GetDFlag("idlemoney",-1) < max_idle_money)
		{
			if(EventSystem.current?.currentSelectedGameObject?.GetComponent<TMP_InputField>() == null)
			{
				IdleTimePass();
			}
		}
		// The opponent's turn waits for sevenduration to run below zero before SevenEnemyMove is
		// called.
		if(current_page == "1e1 planet card" && sevengamestate == "enemy")
		{
			sevenduration -= Time.deltaTime;
			if(sevenduration < 0)
			{
				SevenEnemyMove();
			}
		}
		if(text_to_update)
		{
			// When text_to_update is set, the text is rebuilt once at the end of the frame.
			// Canvas.ForceUpdateCanvases runs first so layout is current before every
			// AlienCharacter in the scene updates its position.
			RebuildText();
			text_to_update = false;
			Canvas.ForceUpdateCanvases();
			AlienCharacter[] characters = FindObjectsOfType<AlienCharacter>();
			for (int i = 0; i < characters.Length; i++)
			{
				characters[i].UpdatePos();
			}
		}
	}
}
