/*
 * Holds the game's shared static state and the helpers that read and change it: the word table in
 * alien_text, message pages in alien_message, the current save slot in savedata and the settings
 * in globalData. Init must run before anything else. It connects to Steam unless in demo mode,
 * loads the TxtData resources through CryptoHelper.Decrypt, parses the message files and the word
 * table, works out each word's radical depths and categories, then calls LoadGame and
 * InitWordSource. Progress goes through SetWin, which saves, rebuilds the word-source indexes and
 * re-checks achievements. StringToListString turns text into word tokens, rewriting numbers as
 * base-7 digit words through the ToBase7 helpers and unit suffixes through HumanUnitToAlienUnit,
 * while the Vector2 helpers at the end scale, place and test the strokes of a glyph.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using Steamworks;
using System.Linq;
using System.IO;
using System.Text.RegularExpressions;
using Steamworks.Data;
public static class Global{
/// <summary>
/// Resource name to its text after CryptoHelper.Decrypt. It is rebuilt at the start of every Init
/// call, even when the rest of Init is skipped.
/// </summary>
public static Dictionary<string,string> textfiles;
public static bool hideUi = false;
public static bool test = false;
public static bool testword = false;
/// <summary>
/// When true, Init skips Steam, parses the extra "demo" message file, lets its pages replace
/// same-named pages elsewhere, and fills demo_words.
/// </summary>
public static bool isDemo = false;
public static bool test_demodata = false;
/// <summary>
/// Word to its AlienInfo, parsed from the "newalien" table. Nearly every lookup in this class goes
/// through it, so it must be filled by Init before any other method runs.
/// </summary>
public static Dictionary<string,AlienInfo> alien_text;
/// <summary>
/// Category name to its entries. Init puts a word that is its own category first in its list, then
/// adds the other words in order of how early that category appears in each word's category list.
/// </summary>
public static Dictionary<string,List<AlienInfo>> category_dict;
/// <summary>
/// Parallel to dict_down: dict_up[i] is the category shown on dictionary page dict_down[i].
/// </summary>
public static List<string> dict_up;
public static List<List<string>> dict_down;
/// <summary>
/// Guards the one-time part of Init, so a second Init call reloads textfiles and Steam but keeps
/// the parsed tables.
/// </summary>
public static bool global_init = false;

public static List<string> radicials = new List<string>();
/// <summary>
/// Resource names parsed as message files, in this order. Init appends "demo" in demo mode. Names
/// without a matching resource are skipped.
/// </summary>
public static List<string> alien_message_category = new List<string>(){"advancemath","creator","bonus","alieninfo","game","geometry","physics","history","current","chemistry1","thermology","optics","math0","mechanics2","geography","message","anthropology","astronomy"};
/// <summary>
/// Child page key to parent page key. It is filled from lines of parent pages whose bracket
/// conditions are won, and from the " de rule", " de tutorial" and " de skill graph" suffixes.
/// </summary>
public static Dictionary<string,string> message_source= new Dictionary<string,string>();
/// <summary>
/// Word to the message keys it appears in. InitWordSource first collects direct hits, then replaces
/// each list with the pages plus their ancestors through message_source, leaving out parent pages
/// themselves.
/// </summary>
public static Dictionary<string,List<string>> word_source = new Dictionary<string,List<string>>();
/// <summary>
/// Word to the words whose meaning or components contain it; word_source_dict_category holds the
/// categories of those words.
/// </summary>
public static Dictionary<string,List<string>> word_source_dict = new Dictionary<string,List<string>>();
public static Dictionary<string,List<string>> word_source_dict_category = new Dictionary<string,List<string>>();


/// <summary>
/// Parent page key to the child keys taken from its lines, in line order.
/// </summary>
public static Dictionary<string,List<string>> link_message = new Dictionary<string,List<string>>();
public static List<string> parent_pages = new List<string>();

/// <summary>
/// Game page keys. Each is always treated as a parent page, and SetWin and LoadGame turn the index
/// in this list into achievement ids G1, G2 and so on, so reordering changes which achievement a
/// game unlocks.
/// </summary>
public static List<string> gamename = new List<string>(){"1e1 de sequence","money enlarge", "understand rule", "1e1 planet card","2e1 detrap de variant","hero de arena","who be liar"};
/// <summary>
/// Message file name to (page key to page text). Page text is space-separated words, with "newline"
/// between source lines.
/// </summary>
public static Dictionary<string,Dictionary<string,string>> alien_message;

/// <summary>
/// Page key to the text of its "@" line. A later "@" line under the same key replaces an earlier
/// one.
/// </summary>
public static Dictionary<string,string> quiz_supply = new Dictionary<string,string>();
/// <summary>
/// Page key to the answers from its "%" lines, each normalized with ParseString without number
/// markers.
/// </summary>
public static Dictionary<string,List<string>> quiz_answer = new Dictionary<string,List<string>>();



/// <summary>
/// Debug search: Init and InitWordSource log every dictionary meaning and message that contains one
/// of these words.
/// </summary>
public static List<string> search = new List<string>();
public static List<string> search_phrase = new List<string>(){"x","plus","1","de","plusness"};
public static List<string> to_update = new List<string>();
/// <summary>
/// Receives UnlockMessage from SetWin when a riddle series count changes, so it must be assigned
/// before such a win is recorded.
/// </summary>
public static Draw manager;

/// <summary>
/// Order of dictionary pages in UpdateDict. SearchRadical treats each name as a radical, and Init
/// appends any category it finds that is not listed.
/// </summary>
public static List<string> category_list = new List<string> {"big", "positive","amount","yes","group","join","loop","change","same","eq","place","road","sky","time","light","direction","person","gender","alien","terran","god","hand","anti","move","do","item","weapon","head","brain","mouth","eye","think","nose","gill","science","this","and","symbol","surface","word","de","ness","in","to","whether","object","game","boat","fish","bird","fin","beast","snake","branch","scale","shell","spike","weed","tree","air","earth","fire","hot","water","ice","metal","wave","elec","xx","changeword","linkword","0","1","2","3","4","5","6"};
public static Global.GlobalData globalData;
public static List<string> word_in_dict  = new List<string>();
/// <summary>
/// True only after SteamClient.Init and the calls after it succeeded. SetAchievement does nothing
/// while it is false.
/// </summary>
public static bool steam = false;
public static IEnumerable<Steamworks.Data.Achievement> achievements;
public static List<string> demo_words;
/// <summary>
/// Chapter wins map to achievements C1 to C7 by index here, and chapters2 to S1 to S7, so order
/// matters.
/// </summary>
public static List<string> chapters = new List<string>(){"arithmetic","geometry","mechanics","astronomy","geography","anthropology","history"};
public static List<string> chapters2 = new List<string>(){"bonus arithmetic riddle","advanced arithmetic","chemistry","electricity","thermology","optics","advanced mechanics"};
/// <summary>
/// One save slot, serialized to JSON with Newtonsoft.Json and written by SaveGame. InitData
/// replaces null collections after loading, so older files without a field still load.
/// </summary>
public class SaveData{
/// <summary>
/// Compared with Global.version in InitData. Any mismatch runs the upgrade steps and writes a
/// backup of the file as read.
/// </summary>
public string version; 
/// <summary>
/// Word to the player's translation. Both "?" and a blank string count as unknown throughout this
/// class.
/// </summary>
public Dictionary<string,string> dict = new Dictionary<string,string>();
/// <summary>
/// Page to (category to stored value), read by GetSolution and written by SetSolution.
/// </summary>
public Dictionary<string,Dictionary<string,string>> solution = new Dictionary<string,Dictionary<string,string>>();
public Dictionary<string,long> flags = new Dictionary<string,long>();
public Dictionary<string,double> dflags = new Dictionary<string,double>();
public Dictionary<string,List<string>> bookmark =  new Dictionary<string,List<string>>();
/// <summary>
/// Won ids with spaces replaced by '-', e.g. "arithmetic riddle 3" is stored as
/// "arithmetic-riddle-3". GetWin and CountWin match against this form.
/// </summary>
public List<string> win = new List<string>();
public Dictionary<string,string> notebook2 = new Dictionary<string,string>();
}
/// <summary>
/// Settings shared by all slots, stored in setting.sav by SaveSetting and read at the start of
/// LoadGame.
/// </summary>
public class GlobalData{
/// <summary>
/// "full" selects native-resolution fullscreen in Init. Any other value uses
/// screenOption[screensize] in a window.
/// </summary>
public string screen;
public string color;
/// <summary>
/// Save slot number. LoadGame forces it into 1..7, and the slot file is
/// alienmessage&lt;slot&gt;.sav.
/// </summary>
public int slot;
public bool convert;
public bool hidetranslation;
/// <summary>
/// Index into screenOption. LoadGame keeps loaded values within 0..5 and resets anything else to 1.
/// </summary>
public int screensize;
public int wordsize;
}
/// <summary>
/// The loaded slot. It stays null until LoadGame or InitData runs, and SaveGame refuses to write
/// while it is null.
/// </summary>
public static SaveData savedata;
/// <summary>
/// Save format version written into new and upgraded saves. An exact string mismatch triggers the
/// upgrade path in InitData.
/// </summary>
public static string version = "0.99";
public static List<Vector2Int> screenOption = new List<Vector2Int>(){new Vector2Int(1024,576),new Vector2Int(1280,720),new Vector2Int(1600,900),new Vector2Int(1920,1080),new Vector2Int(2560,1440),new Vector2Int(3840,2160),new Vector2Int(5120,2880)};
/// <summary>
/// Matches a whole token that is a number: an integer or decimal, optionally followed by one of the
/// markers A, e, x, E, D, F, ee, DS, es or / and a signed integer (e.g. "3e2", "1/3"), or "a div b"
/// (e.g. "2div7"), or digits followed by N (e.g. "12N").
/// </summary>
private static string pattern = @"^(?:-?\d+(?:\.\d+)?(?:(A|e|x|E|D|F|(ee)|(DS)|(es)|/)[+-]?\d+)?|-?\d+\s*div\s*-?\d+|(?:\d+N))$";
/// <summary>
/// Same forms as pattern but not anchored at the end, so it picks the number off the front of a
/// token that carries a unit suffix.
/// </summary>
private static string pattern_prefix = @"^(?:-?\d+(?:\.\d+)?(?:(A|e|x|E|D|F|(ee)|(DS)|(es)|/)[+-]?\d+)?|-?\d+\s*div\s*-?\d+|(?:\d+N))";
/// <summary>
/// Matches a unit suffix at the end of a token. Group 1 is H or A and decides whether
/// StringToListString scales the value with HumanUnitToAlienUnit; group 2 is the unit code. E.g.
/// "5Hm" gives H and m.
/// </summary>
private static string pattern_unit = @"(H|A)(m\d?|kg|s|ss|sss|ssss|mps|mps2|n|pa|mol|k|temp|c|a|v|w|j|o|cd|nm2pkg2|kgpm3|y|yy|yyy|yyyy|ar|nm2pc2|t|wb|h|f|cel|jpkg|jpkgcel|jpcel|wpm2k4|js|hpm|ad)$";

/// <summary>
/// Rebuilds the paged dictionary: for each category in category_list order, its words are cut into
/// pages of at most 48, with dict_up naming each page's category. A word in several categories
/// appears on each of their pages. hideunknown 0 keeps every word, 1 only words with a translation,
/// 2 only words without one.
/// </summary>
public static void UpdateDict(int hideunknown = 0){

dict_down = new List<List<string>>();
dict_up = new List<string>();
word_in_dict = new List<string>();
foreach(string category in category_list){
if(category != "token"){
List<string> page = new List<string>();
    foreach(AlienInfo info in category_dict[category]){
        // A full page is flushed before the next word is added, so 100 matching words give pages
        // of 48, 48 and 4, and exactly 48 give one page with no empty one after it.
        if(page.Count == 48){
            dict_down.Add(page);
            dict_up.Add(category);
            page = new List<string>();
        }
        // && binds tighter than ||, so each hideunknown value selects its own clause. "Translated"
        // means the key exists and the value is neither "?" nor blank.
        if(hideunknown == 0 || hideunknown == 1 && savedata.dict.ContainsKey(info.word) && savedata.dict[info.word] != "?" && savedata.dict[info.word].Trim() != "" || hideunknown == 2 && (!savedata.dict.ContainsKey(info.word) || savedata.dict[info.word] == "?" || savedata.dict[info.word].Trim() == "")){
        page.Add(info.word);
        word_in_dict.Add(info.word);
        }
    }
    // A category whose words were all filtered out adds no page.
    if(page.Count > 0){
        dict_down.Add(page);
        dict_up.Add(category);
    }
    

}
}
}

/// <summary>
/// Reads a whole file with FileShare.ReadWrite, so the read is allowed while another handle has the
/// file open for writing.
/// </summary>
public static string ReadAllTextSafe(string path)
{
    using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
    using (StreamReader sr = new StreamReader(fs))
    {
        return sr.ReadToEnd();
    }
}
/// <summary>
/// Unlocks a Steam achievement once. An already unlocked one is left alone, and StoreStats pushes
/// the change to Steam right away.
/// </summary>
public static void SetAchievement(string id){

    if(steam){
    Steamworks.Data.Achievement achievement = new Steamworks.Data.Achievement(id);
    if(!achievement.State){
        Debug.Log("set"+id);
        achievement.Trigger();
        SteamUserStats.StoreStats();
    }
    }

}

/// <summary>
/// Loads and links all game data, then loads the save and settings. The order matters: categories
/// need radical depths, category_dict needs categories, LoadGame counts words in alien_text for
/// achievements, and InitWordSource needs both messages and the save for its bracket conditions.
/// </summary>
public static void Init() {
    if(!isDemo){
    try{
    // Any exception from Steam start-up lands in the catch and leaves steam false, so the game
    // runs on without achievements.
    SteamClient.Init(0, true);
    Debug.Log(SteamClient.AppId);
    Debug.Log(SteamClient.SteamId);
    Debug.Log(SteamClient.Name);
    achievements = SteamUserStats.Achievements;
    Debug.Log(SteamClient.SteamId);
    steam = true;
    }catch(Exception e){Debug.Log(e);
    steam = false;}
    }else{
    steam = false;
    }
    
    textfiles = new Dictionary<string, string>();
        // Every TextAsset under Resources/TxtData is stored by asset name. Later steps look files
        // up by name, e.g. "newalien" and the message categories.
        foreach (var file in Resources.LoadAll<TextAsset>("TxtData"))
        {
            textfiles[file.name] = CryptoHelper.Decrypt(file.text);
      
        }
        // This turns off Unity's logger, so the Debug.Log and Debug.LogError checks later in Init,
        // InitWordSource and elsewhere print nothing unless it is turned back on.
        Debug.unityLogger.logEnabled = false;
        MV.Init();
        // Sets the default culture to invariant, so that for threads using the default culture,
        // parsing such as double.Parse and formatting such as ToString("F1") use '.' no matter the
        // player's locale.
        System.Globalization.CultureInfo.DefaultThreadCurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
        System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = System.Globalization.CultureInfo.InvariantCulture;
        // Everything above runs on every call; everything below runs only on the first call.
        if(global_init){return;}
        global_init = true;

        alien_text = new Dictionary<string,AlienInfo>();
        category_dict = new Dictionary<string, List<AlienInfo>>();
        alien_message = new Dictionary<string,Dictionary<string,string>>();
        quiz_supply = new Dictionary<string,string>();
        quiz_answer = new Dictionary<string,List<string>>();
        string currentkey = "";
        string currentmessage = "";
        // Adding to the static list is done once, as the global_init guard above stops a second
        // pass.
        if(isDemo){alien_message_category.Add("demo");}
        // Message file format: "#key" starts a page, "@text" sets the page's quiz supply, "%text"
        // adds a quiz answer, and any other line is appended to the page text.
        foreach(string s in alien_message_category){
            if(!textfiles.ContainsKey(s)){
            Debug.Log("filenotfound: "+s);
            continue;}
            // CRLF is turned into LF first, so a trailing '\r' never ends up in a key or word.
            string[] split = textfiles[s].Replace("\r\n", "\n").Split("\n");
            currentkey = "";
            currentmessage = "";

            alien_message[s] = new Dictionary<string,string>();
            for(int k = 0; k < split.Length; k++){
                if(split[k].StartsWith("#")){
                    // Flushes the previous page. A page whose text is empty is never stored,
                    // though its "@" and "%" lines still are.
                    if(currentkey != "" && currentmessage != ""){
                    alien_message[s][currentkey] = currentmessage;
                    }
                    // Keys go through StringToListString without markers, the same normalization
                    // GetInfo and RemoveBracket apply, so "#arithmetic riddle 10" is stored under
                    // "arithmetic riddle 1e1 3".
                    currentkey = string.Join(" ",StringToListString(split[k].Substring(1),false));
                    currentmessage = "";
                    continue;
                }
                // A page keyed "ignore" drops all its lines, including "@" and "%" lines, up to
                // the next "#".
                if(currentkey == "ignore"){continue;}
                if(split[k].StartsWith("@")){
                    quiz_supply[currentkey] = split[k].Substring(1);
                    continue;
                }
                if(split[k].StartsWith("%")){
                    if(!quiz_answer.ContainsKey(currentkey)){quiz_answer[currentkey] = new List<string>();}
                    quiz_answer[currentkey].Add(ParseString(split[k].Substring(1),false));
                    continue;
                }
                if(currentmessage != ""){
                // Body lines are converted with markers on, so numbers in the text carry
                // "(…)number" hints. A blank body line after text still adds a "newline" word.
                currentmessage +=" newline "+string.Join(" ",StringToListString(split[k]));
                }else{
                currentmessage = string.Join(" ",StringToListString(split[k]));
                }
            }

            // The last page of a file has no following "#" line to flush it, so it is stored here.
            if(currentkey != "" && currentmessage != ""){
            alien_message[s][currentkey] = currentmessage;
            }
        }
        // In demo mode a page key defined in the demo file is removed from every other file, so
        // GetInfo's fallback search can only find the demo version.
        if(isDemo){
            foreach(string page in alien_message_category){
                if(page != "demo"){
                    foreach(string key in alien_message["demo"].Keys){
                        if(alien_message.ContainsKey(page) && alien_message[page].ContainsKey(key)){
                            alien_message[page].Remove(key);
                        }
                    }
                }
            }
        }

        
        // The word table is CSV: empty lines are dropped, the first line names the columns, and
        // each later line is read by column name. Every row must have at least as many fields as
        // the header.
        string[] lineSplit = textfiles["newalien"].Split(new char[] {'\r', '\n'}, StringSplitOptions.RemoveEmptyEntries);
        string[] header = lineSplit[0].Split(',');
        for(int k =1 ; k < lineSplit.Length; k++){
            string line =  lineSplit[k];
            // ':' characters are removed from data rows, but not from the header, before splitting
            // on commas.
            string[] values = line.Replace(":","").Split(',');
            Dictionary<string,string> info_title = new Dictionary<string,string>();
            for(int i=0;i<header.Length;i++){
                info_title[header[i]] = values[i];
            }
            //all word are not empty
            if(info_title["word"] == ""){continue;}
            // A row with no first component gets a fixed default shape string.
            if(info_title["component1"] == ""){info_title["component1"] = "-1 1 1 -1";}
            AlienInfo info = new AlienInfo();
            info.word = info_title["word"];
            info.meaning = StringToListString(info_title["meaning"]);
            info.wordtype = StringToListString(info_title["wordtype"]);
            info.category = new List<string>();
            info.redirect = info_title["redirect"];
            info.rename = info_title["rename"];
            // A blank rename means the word keeps its own name. Init treats any word whose rename
            // differs from its key as a token.
            if(info.rename.Trim() == ""){
                info.rename = info.word;
            }
            info.radicial = new List<string>();
            info.category_depth = new Dictionary<string,int>();
            info.component = new List<string>(){info_title["component1"],info_title["component2"]};

            info.struct_modifier = info_title["modifier"];
            // The struct code picks how the two components are laid out. An unknown code only logs
            // an error and leaves characterstruct at the enum's default value.
            switch(info_title["struct"]){
                case "ud": info.characterstruct = PosRelation.UpDown; break;
                case "lr": info.characterstruct = PosRelation.LeftRight; break;
                case "d" : info.characterstruct =  PosRelation.Double; break;
                case "s" : info.characterstruct = PosRelation.Single; break;
                case "t" : info.characterstruct = PosRelation.Triple; break;
                case "q" : info.characterstruct = PosRelation.Quad; break;
                default: Debug.LogError("unknown struct "+values[4]+" "+line);break;
                case "over": info.characterstruct =  PosRelation.OverLap; break;
                case "shrink": info.characterstruct = PosRelation.Shrink;break;
                case "vd" : info.characterstruct = PosRelation.VerticalDouble; break;
                case "fb" : info.characterstruct = PosRelation.Rotate; break;
                case "odr" : info.characterstruct = PosRelation.Out_DownRight; break;
                case "odl" : info.characterstruct = PosRelation.Out_DownLeft; break;
                case "our" : info.characterstruct = PosRelation.Out_UpRight; break;
                case "oul" : info.characterstruct = PosRelation.Out_UpLeft; break;
                case "oi" : info.characterstruct = PosRelation.Out_In; break;
                case "od" : info.characterstruct = PosRelation.Out_Down; break;
                case "ou" : info.characterstruct = PosRelation.Out_Up; break;
                case "ol" : info.characterstruct = PosRelation.Out_Left; break;
                case "fud" : info.characterstruct = PosRelation.UDFlip; break;
                case "flr" : info.characterstruct = PosRelation.LRFlip; break;
                case "exp" : info.characterstruct = PosRelation.Exponent; break;
                case "or" : info.characterstruct = PosRelation.Out_Right; break;
                case "solid": info.characterstruct = PosRelation.Solid; break;
            }
            
            
            
            // Cleared so the GetCharacter pass below builds every character after all entries
            // exist.
            info.character = null;
            if(alien_text.ContainsKey(info.word)){
                Debug.Log("repeat word: "+info.word);
            }
            // A repeated word is logged and the later row replaces the earlier one.
            alien_text[info.word] = info;

        }


        List<string> struct_keys = new List<string>();
        List<string> struct_entries = new List<string>();
        // Radical depths must exist before categories are picked. SearchRadical also fills every
        // word it reaches through components.
        foreach(string s in alien_text.Keys){
            if(alien_text[s].category_depth.Count == 0){SearchRadical(s);}
        }
        // Picks categories from radical depths. Tokens get only "token". Other words keep every
        // radical whose depth is within one of their shallowest, e.g. depths {water:1, fire:2,
        // hand:3} keep water and fire. Radicals redirected to "token" are never kept.
        foreach(string s in alien_text.Keys){
            string category_log = s;
            int min = 10000;
            if(alien_text[s].redirect == "token" || alien_text[s].wordtype[0] == "token" || alien_text[s].rename != s){
                alien_text[s].category.Add("token");
            }else{
            foreach(string c in alien_text[s].category_depth.Keys){
                category_log += " "+c+":"+alien_text[s].category_depth[c];
                if(alien_text[s].category_depth[c] < min){min = alien_text[s].category_depth[c];}
            }
            alien_text[s].category = new List<string>();
            foreach(string c in alien_text[s].category_depth.Keys){
                if(alien_text[c].redirect != "token" && alien_text[s].category_depth[c] <= min+1){
                    // A renamed radical is filed under its rename, so its words share a page with
                    // the renamed word.
                    if(alien_text[c].rename != c){
                        alien_text[s].category.Add(alien_text[c].rename);
                    category_log += " +"+alien_text[c].rename;
                    }else{
                    alien_text[s].category.Add(c);
                    category_log += " +"+c;
                    }
                
                }
            }
            // category_log grows only when a radical was found, so this flags words with no radical at all.
            if(category_log == s){
                category_log += " no category";
                Debug.LogError(category_log);
            }
            // changeword and linkword words also join a category named after their word type, so
            // the dictionary lists them there too.
            if(alien_text[s].wordtype[0] == "changeword"){alien_text[s].category.Add("changeword");}
            if(alien_text[s].wordtype[0] == "linkword"){alien_text[s].category.Add("linkword");}
            }
        }
        
        // Start-up check: two words with the same layout and components are logged as a repeat,
        // except Single and Exponent layouts. Word types of two characters or fewer are also
        // flagged.
        foreach(string s in alien_text.Keys){
            string key = alien_text[s].characterstruct.ToString()+" "+alien_text[s].component[0]+" "+alien_text[s].component[1];
            string value = key + " "+s;
            if(struct_keys.Contains(key) && alien_text[s].characterstruct != PosRelation.Exponent && alien_text[s].characterstruct !=  PosRelation.Single){
                Debug.Log("repeat struct  "+s);
                Debug.Log(value);
                Debug.Log(struct_entries[struct_keys.IndexOf(key)]);
            }

            if(alien_text[s].wordtype.Count < 1){Debug.Log(s+" missing wordtype");}
            else if(alien_text[s].wordtype[0].Length <= 2){Debug.Log(s+" wrong wordtype "+alien_text[s].wordtype[0]);}
            struct_keys.Add(key);
            struct_entries.Add(value);


        }
        // Builds each glyph once all entries and categories are in place.
        foreach(string s in alien_text.Keys){
            if(alien_text[s].character == null){alien_text[s].GetCharacter();}
            
        }
        // A word that names its own category is set as the first entry of that category's list.
        foreach(string s in alien_text.Keys){
            foreach(string c in alien_text[s].category){
                if(s == c){
                    category_dict[c] = new List<AlienInfo>(){alien_text[s]};
                }
            }
        }
        // Ten passes: pass i files each word under its i-th category, so a page lists words with
        // that category first before words that have it second, and so on. Categories past the
        // tenth are ignored, and a word is never added again to its own category.
        for(int i=0 ; i<10;i++){
            foreach(string s in alien_text.Keys){
                if(alien_text[s].category.Count > i){
                        
                        if(!category_dict.ContainsKey(alien_text[s].category[i])){
                        category_dict[alien_text[s].category[i]] = new List<AlienInfo>();
                        }
                        if(alien_text[s].category[i] != s){
                        category_dict[alien_text[s].category[i]].Add(alien_text[s]);
                        }
                    }
            }
        }
        // Categories found in the data but missing from category_list are appended, so UpdateDict
        // still pages them.
        foreach(string k in category_dict.Keys){
            if(!category_list.Contains(k) && k != "token"){Debug.LogError(k+" missing category"); category_list.Add(k);}
        }
            // Loads settings and the current slot, which InitWordSource and the achievement checks
            // need.
            LoadGame(true);
            // Translations are shown again on every start, whatever the saved setting was.
            globalData.hidetranslation = false;
        int phrase_index = 0;
        string phrase_so_far = "";
        // Startup consistency check. It logs meaning tokens that are not words, numbers or
        // markers, plus hits for search and the search_phrase phrase.
        foreach(string k in alien_text.Keys){
            foreach(string s in alien_text[k].meaning){
                // Numeric tokens such as "3e2" or "12N" are not dictionary words, so they pass
                // this check when pattern matches.
                Match m = Regex.Match(s, pattern);
                    if(!alien_text.ContainsKey(s) && s != "newline" && s != "token" && !s.StartsWith("(") && s != "." && !m.Success)
                    {Debug.Log(s+" not a word from "+k);}
                if(search.Contains(s)){
                    Debug.Log("found word "+s+" from dictionary "+k);
                }
                // search_phrase is matched against consecutive tokens. "?" matches any token, and a word
                // type matches any word of that type. phrase_index carries over between entries, so a match
                // can span two of them.
                if(search_phrase.Count > 0){
                if(s == search_phrase[phrase_index] || (search_phrase[phrase_index] == "?") || (alien_text.ContainsKey(s) && search_phrase[phrase_index] == alien_text[s].wordtype[0])){
                    phrase_so_far += s + " ";
                    phrase_index += 1;
                    if(phrase_index == search_phrase.Count){
                        Debug.Log("found phrase "+phrase_so_far+" from dictionary "+k);
                        Debug.Log(MergeString(alien_text[k].meaning));
                        phrase_index = 0;
                        phrase_so_far = "";
                    }
                }else{
                phrase_index = 0;
                phrase_so_far = "";
                }
                }
            }
        }
        
        
         // "full" uses the display's native size in fullscreen; any other value picks a windowed
         // size from screenOption.
         if(globalData.screen == "full"){
         Screen.SetResolution(Display.main.systemWidth,Display.main.systemHeight, true);
         }else{
        Screen.SetResolution(screenOption[globalData.screensize].x,screenOption[globalData.screensize].y, false);
        }
        // Word-source indexes are built last because RemoveBracketIfWin reads the save that
        // LoadGame just loaded.
        InitWordSource(isDemo);
        Debug.Log("init end");
}
/// <summary>
/// Rebuilds every reverse index from messages and the word table. It runs at start-up and again
/// after each new win, because which child pages link to a parent depends on won bracket
/// conditions. demo_init also rebuilds demo_words.
/// </summary>
public static void InitWordSource(bool demo_init = false){
    link_message = new Dictionary<string,List<string>>();
        word_source_dict = new Dictionary<string,List<string>>();
        word_source_dict_category = new Dictionary<string,List<string>>();
        int phrase_index = 0;
        string phrase_so_far = "";
        message_source= new Dictionary<string,string>();
        word_source = new Dictionary<string,List<string>>();
        parent_pages = new List<string>();
        foreach(string k in alien_message.Keys){
            foreach(string k2 in alien_message[k].Keys){
                foreach(string s in alien_message[k][k2].Split(" ")){
                    // Logs tokens that are neither words, numbers nor markup: braces, "(" or "["
                    // markers, "newpage", "newline", ".", "?", and "loop-" forms are all allowed.
                    if(!s.Contains("{") && !s.Contains("}") && !s.StartsWith("(") && !s.StartsWith("[") && s!="newpage"  && s!="newline" && !(".?".Contains(s)) && !alien_text.ContainsKey(s) && !(s.Contains("loop-")) && !Regex.Match(s, pattern).Success)
                        {Debug.Log("missing word "+s+" from message "+k2+" - "+k);}
                    if(search.Contains(s)){
                        Debug.Log("found word "+s+" from  message "+k2+" - "+k);
                        Debug.Log(alien_message[k][k2]);
                    }
                    if(search_phrase.Count > 0){
                    if(s == search_phrase[phrase_index] || (search_phrase[phrase_index] == "?") || (alien_text.ContainsKey(s) && search_phrase[phrase_index] == alien_text[s].wordtype[0])){
                        phrase_so_far += s + " ";
                        phrase_index += 1;
                        if(phrase_index == search_phrase.Count){
                            Debug.Log("found phrase "+phrase_so_far+" from  message "+k2+" - "+k);
                            Debug.Log(alien_message[k][k2]);
                            phrase_index = 0;
                            phrase_so_far = "";
                        }
                    }else{
                    phrase_index = 0;
                    phrase_so_far = "";
                    }
                    }
                    // Markers and bracket conditions are not words, so they never become keys of
                    // word_source.
                    if(s.StartsWith("(") || s.StartsWith("[")){continue;}
                    if(!word_source.ContainsKey(s)){word_source[s] = new List<string>();}
                    if(!word_source[s].Contains(k2)){word_source[s].Add(k2);}
                    
                }
                // A page with a "[" condition, or whose key is a game name, is a parent page whose
                // lines name its child pages.
                if(alien_message[k][k2].Contains('[') || gamename.Contains(k2)){
                    parent_pages.Add(k2);
                    link_message[k2] = new List<string>();
                }
            }
        }
        // Every word gets empty lists first, so the loops below can add to any word without a key
        // check.
        foreach(string word in alien_text.Keys){
            word_source_dict[word] = new List<string>();
            word_source_dict_category[word] = new List<string>();
        }
        // Reverse links: for each word, every word in its meaning or components records it as a
        // user, along with the user's categories.
        foreach(string word in alien_text.Keys){
            foreach(string m in alien_text[word].meaning){
                if(alien_text.Keys.Contains(m)){
                if(!word_source_dict[m].Contains(word)){word_source_dict[m].Add(word);}
                foreach(string c in alien_text[word].category){
                    if(!word_source_dict_category[m].Contains(c)){word_source_dict_category[m].Add(c);}
                }
            }
            }
            foreach(string c in alien_text[word].component){
                if(alien_text.Keys.Contains(c)){
                if(!word_source_dict[c].Contains(word)){word_source_dict[c].Add(word);}
                foreach(string c2 in alien_text[word].category){
                    if(!word_source_dict_category[c].Contains(c2)){word_source_dict_category[c].Add(c2);}
                }
            }
            }
            

        }
        foreach(string k in alien_message.Keys){
            foreach(string k2 in alien_message[k].Keys){
                if(parent_pages.Contains(k2)){
                    // Each line of a parent page is one child. RemoveBracket gives its key without
                    // markers or conditions.
                    foreach(string line in alien_message[k][k2].Split(new string[] {"newline","newpage"}, StringSplitOptions.RemoveEmptyEntries)){
                    string child_key = RemoveBracket(line);
                    link_message[k2].Add(child_key);
                    // A child is linked to its parent only once all its "[…]" conditions are won.
                    // Until then it has no ancestor through this parent.
                    if(RemoveBracketIfWin(line) != ""){
                    message_source[child_key] = k2;
                    }
                    }
                }
            }
        }
        //give name to other word outside message
                            foreach(string k in alien_message.Keys){
            foreach(string k2 in alien_message[k].Keys){
                        // Suffix pages hang under the page named by the rest of the key: "x de
                        // rule" gets parent "x". The lengths cut are those of " de rule", " de
                        // tutorial" and " de skill graph".
                        if(k2.EndsWith(" de rule")){
                        string parent = k2.Substring(0,k2.Length-8);
                        message_source[k2] = parent;
                        }
                        if(k2.EndsWith(" de tutorial")){
                        string parent = k2.Substring(0,k2.Length-12);
                        message_source[k2] = parent;
                        }
                        if(k2.EndsWith(" de skill graph")){
                        string parent = k2.Substring(0,k2.Length-15);
                        message_source[k2] = parent;
                        }
        }
        }
        Debug.Log(parent_pages);
        Debug.Log(parent_pages.Contains("bonus arithmetic riddle"));
        // Replaces each word's page list with the pages plus all their ancestors, so a word counts
        // as coming from every page above where it was seen.
        List<string> keys = word_source.Keys.ToList();
        for(int i = 0 ; i < word_source.Keys.Count ; i++){
            string k = keys[i];
            List<string> word_source_extend = new List<string>();
            foreach(string k2 in word_source[k]){
                // Words seen only on parent pages end up with no sources, since those pages list
                // children rather than content.
                if(!parent_pages.Contains(k2))
                {
                    string ancestor = k2;
                    word_source_extend.Add(ancestor);
                    // Walks parent links upward. It stops at the first ancestor already in the
                    // list, which also stops a cycle of parent links from looping.
                    while(message_source.ContainsKey(ancestor))
                    {
                        if (word_source_extend.Contains(message_source[ancestor])){break; }
                        word_source_extend.Add(message_source[ancestor]);
                        ancestor = message_source[ancestor];
                    }
                }
            }
            word_source[k] = word_source_extend;
        }
        // Demo words start as every word reachable from the "home" page, then grow to include the
        // meaning, component and category words of any word already listed.
        if(demo_init){
        demo_words = new List<string>();
        foreach(string k in word_source.Keys){
            if(word_source[k].Contains("home")){
                demo_words.Add(k);
            }
        }
        // The list grows while being read, so the index loop visits newly added words too and ends
        // only when nothing new is reached.
        for(int i = 0 ; i < demo_words.Count ; i ++){
        if(alien_text.ContainsKey(demo_words[i])){
            foreach(string c in alien_text[demo_words[i]].meaning){
                if(!demo_words.Contains(c) && alien_text.ContainsKey(c) && !(alien_text[c].category.Contains("token"))){    
                demo_words.Add(c);
                }
            }
            foreach(string c in alien_text[demo_words[i]].component){
                if(!demo_words.Contains(c) && alien_text.ContainsKey(c) && !(alien_text[c].category.Contains("token"))){    
                demo_words.Add(c);
                }
            }
            foreach(string c in alien_text[demo_words[i]].category){
                if(!demo_words.Contains(c) && alien_text.ContainsKey(c) && !(alien_text[c].category.Contains("token"))){    
                demo_words.Add(c);
                }
            }
        }
        }
        // Seeds that are not words, or are tokens, are removed last, walking backwards so RemoveAt
        // does not skip entries.
        for(int i = demo_words.Count - 1 ; i >= 0 ; i--){
            if(!alien_text.ContainsKey(demo_words[i])|| (alien_text[demo_words[i]].category.Contains("token"))){
                demo_words.RemoveAt(i);
            }
        }
        }
}
/// <summary>
/// Fills category_depth for a word: each radical it is built from, with how many layout steps away
/// it sits. It recurses into components first and is memoized by a non-empty category_depth, so
/// Init's loop does each word once.
/// </summary>
public static void SearchRadical(string word){
    
    if(alien_text[word].category_depth.Count > 0){return;}
    // Single and Solid glyphs are their own radical at depth 0, or their redirect target when the
    // redirect is set and is not "token".
    if(alien_text[word].characterstruct == PosRelation.Single || alien_text[word].characterstruct == PosRelation.Solid){
    if(alien_text[word].redirect != "" && alien_text[word].redirect != "token"){
    alien_text[word].category_depth.Add(alien_text[word].redirect,0);
    return;
    }
    alien_text[word].category_depth.Add(word,0);
    return;
    }
    // An Exponent word takes the first character of its name as its radical, at depth 0.
    if(alien_text[word].characterstruct == PosRelation.Exponent){
    alien_text[word].category_depth.Add(word.Substring(0,1),0);
    return;
    } 
    // A category word is its own radical at depth 0, and then still collects the radicals of its
    // components below.
    if(category_list.Contains(word)){
        alien_text[word].category_depth.Add(word,0);

    }
    // Repeat, flip and rotate layouts are made from one component, so the word copies that
    // component's depths unchanged, with no +1, or takes the component itself at depth 0 when it
    // is a category.
    if(alien_text[word].characterstruct == PosRelation.Double || alien_text[word].characterstruct == PosRelation.VerticalDouble || alien_text[word].characterstruct == PosRelation.Triple || alien_text[word].characterstruct == PosRelation.Quad || alien_text[word].characterstruct == PosRelation.LRFlip || alien_text[word].characterstruct == PosRelation.UDFlip || alien_text[word].characterstruct == PosRelation.Rotate){
        SearchRadical(alien_text[word].component[0]);
        if(category_list.Contains(alien_text[word].component[0])){
            alien_text[word].category_depth.Add(alien_text[word].component[0],0);

        }else{
        foreach(string k in alien_text[alien_text[word].component[0]].category_depth.Keys){
        alien_text[word].category_depth.Add(k,alien_text[alien_text[word].component[0]].category_depth[k]);
        }
        }
        return;
    }
    // Other layouts combine components: a category component counts at depth 1, otherwise each of
    // its radicals counts at its depth +1, keeping the smallest depth when two components share a
    // radical. E.g. components water (category) and X with {fire:1} give {water:1, fire:2}.
    foreach(string k in alien_text[word].component)
    {
        if(k == ""){continue;}
        // An up-down word with "hand" on top and something else below counts "move" at depth 1 in
        // place of hand. "move" itself is not changed this way.
        if(word != "move" && k == "hand" && alien_text[word].characterstruct == PosRelation.UpDown && alien_text[word].component[0] == "hand" && alien_text[word].component[1] != "hand"){
            alien_text[word].category_depth.Add("move",1);
            continue;
        }
        SearchRadical(k);
        
        if(category_list.Contains(k)){
            
            if(!alien_text[word].category_depth.ContainsKey(k)){alien_text[word].category_depth.Add(k,1);}
        }else{
        foreach(string k2 in alien_text[k].category_depth.Keys){
            if(!alien_text[word].category_depth.ContainsKey(k2)){alien_text[word].category_depth.Add(k2,alien_text[k].category_depth[k2]+1);}
            else{
            if(alien_text[k].category_depth[k2]+1 < alien_text[word].category_depth[k2]){
                    alien_text[word].category_depth[k2] = alien_text[k].category_depth[k2]+1;}
        }
        }
        }
    }

}
/// <summary>
/// Drops "(" and "[" tokens and normalizes the rest with ParseString without markers. A single
/// token with removeminus is split on '-' instead, so "arithmetic-riddle-10" gives "arithmetic
/// riddle 1e1 3".
/// </summary>
public static string RemoveBracket(string s,bool removeminus = true){
    string[] temp = s.Split(new char[]{' '}) ;
    if(temp.Length == 1 && removeminus)
    {temp = s.Split(new char[]{'-'});}
     string x = ""; 
    for(int i=0;i<temp.Length;i++){
        if(!temp[i].StartsWith("(") && !temp[i].StartsWith("[")){
            x += ParseString(temp[i],false) + " ";
        }
    }
    return x.Trim();
}
/// <summary>
/// Reads a token string and writes its number words back as decimal numbers, e.g. "2e1 3 plus"
/// gives "17 plus".
/// </summary>
public static string ReverseParseToString(string s){

    return MergeString(ReverseParse(s));
}
/// <summary>
/// Runs of number tokens are summed into one decimal value: "2e1" adds 2·7 = 14 and "3" adds 3, so
/// "2e1 3 plus" gives ["17","plus"]. A run that sums to 0 writes nothing.
/// </summary>
public static List<string> ReverseParse(string s)
    {
    List<string> rawwords = StringToListString(s,false);
    List<string> words = new List<string>();
    int number = 0;
    foreach(string item in rawwords)
    {

        if (int.TryParse(item, out int j)){
        number += j;
        continue;
        }
        // "<k>e<l>" adds k·7^l for l ≥ 0. A negative l leaves k unscaled.
        if (item.Contains('e') && int.TryParse(item.Substring(0,item.IndexOf('e')), out int k)&& int.TryParse(item.Substring(item.IndexOf('e')+1), out int l)) {
            for(; l>0;l--){
                k = k*7;
            }
            number += k;
            continue;
        }
        // A non-number token ends the current run, so the run's sum is written before the token.
        if(number != 0){
        words.Add(number.ToString());
        }
        words.Add(item);
        number = 0;
    }
    if(number != 0){
        words.Add(number.ToString());
        }
    return words;
    }
    /// <summary>
    /// Like RemoveBracket, but returns "" as soon as a "[…]" condition is not won per GetWin. "[]"
    /// always passes. InitWordSource uses the "" result to leave a child unlinked.
    /// </summary>
    public static string RemoveBracketIfWin(string s){
      string[] temp = s.Split(new char[]{' '}) ;
    if(temp.Length == 1)
    {temp = s.Split(new char[]{'-'});}
     string x = ""; 
    for(int i=0;i<temp.Length;i++){
        if(!temp[i].StartsWith("(") && !temp[i].StartsWith("[")){
            x += ParseString(temp[i],false) + " ";
        }else if(temp[i].StartsWith("[") && temp[i] != "[]" && !GetWin(temp[i].Substring(1,temp[i].Length-2))){return "";}
    }
    return x.Trim();  
    }
    /// <summary>
    /// Tells whether a condition is met. "setting" and "bookmark" have fixed rules, "&lt;series&gt;
    /// riddle-&lt;n&gt;" needs at least n wins in that series, and anything else must be in
    /// savedata.win after normalization.
    /// </summary>
    public static bool GetWin(string s){
        // "setting" counts as won after three arithmetic riddle wins, or when playing any slot
        // other than 1.
        if(s == "setting"){return GetWin("arithmetic-riddle-3") || globalData.slot != 1;}
        if(s == "bookmark"){return GetWin("geometry-riddle-7") && savedata.bookmark.Count > 0;}
        int i = s.IndexOf("riddle-");
        if (i != -1){
        // For "arithmetic riddle-3" the prefix is "arithmetic-riddle" and the count is 3, so it
        // holds once three won ids start with "arithmetic-riddle".
        string prefix = s.Substring(0, i+6).Replace(" ","-");                    
        if (int.TryParse(s.Substring(i+7),out int j)){
            return (savedata.win.Count(word=>word.StartsWith(prefix)) >= j);
        }
        }
        // The name is normalized with RemoveBracket and then hyphenated, matching how SetWin
        // stores ids. Digits are normalized the same way as keys.
        return savedata.win.Contains(RemoveBracket(s).Replace(" ","-"));
        
    }
    /// <summary>
    /// Counts won ids starting with the hyphenated name, e.g. "arithmetic" matches both
    /// "arithmetic-riddle-1" and "arithmetic".
    /// </summary>
    public static int CountWin(string s){
        int count = 0;
        foreach(string w in savedata.win){
            if(w.StartsWith(s.Replace(" ","-"))){count += 1;}
        }
        return count;
    }

    /// <summary>
    /// Records a win. Only a new win is saved and triggers InitWordSource. For riddle ids, a
    /// changed count for the series before " riddle" is passed to manager.UnlockMessage. All
    /// chapter, game and end achievements are then re-checked.
    /// </summary>
    public static void SetWin(string s){
        string win_id = s.Replace(" ","-");
        int count_before = 0;
        if(s.Contains("riddle")){
        count_before = CountWin(s.Substring(0,s.IndexOf(" riddle")));
        }
        // InitWordSource runs again because new wins can satisfy bracket conditions and link more
        // child pages.
        if(!savedata.win.Contains(win_id)){savedata.win.Add(win_id);SaveGame();InitWordSource(false);}
        if(s.Contains("riddle")){
        int count_after = CountWin(s.Substring(0,s.IndexOf(" riddle")));
        if(count_before != count_after){
            Debug.Log(count_before);
            Debug.Log(count_after);
            manager.UnlockMessage(s.Substring(0,s.IndexOf(" riddle")),count_after);
        }
        }

        // ALL is awarded only when every chapter, every chapters2 entry, every game and "last
        // riddle" are won. The achievement ids are the list letter plus the 1-based index.
        bool all_won = true;
        foreach(string ss in chapters){
            if(GetWin(ss)){
                SetAchievement("C"+(chapters.IndexOf(ss)+1).ToString());
            }else{
                all_won = false;
            }
        }
        foreach(string ss in chapters2){
            if(GetWin(ss)){
                SetAchievement("S"+(chapters2.IndexOf(ss)+1).ToString());
            }else{
                all_won = false;
            }
        }
        foreach(string ss in gamename){
            if(GetWin(ss)){
                SetAchievement("G"+(gamename.IndexOf(ss)+1).ToString());
            }else{
                all_won = false;
            }
        }
        if(GetWin("last riddle")){SetAchievement("END");}else{all_won = false;}
        if(all_won){SetAchievement("ALL");}
    }
    /// <summary>
    /// Removes a win and saves. The word-source indexes are not rebuilt here.
    /// </summary>
    public static void SetLose(string s){
        if(savedata.win.Contains(s.Replace(" ","-"))){
            savedata.win.Remove(s.Replace(" ","-"));SaveGame();
        }
    }
    /// <summary>
    /// Normalizes text to space-joined tokens. A trailing "newline" or "newline " is removed first,
    /// so a lone line break at the end gives no newline word.
    /// </summary>
    public static string ParseString(string s,bool modify = true){

        if(s.EndsWith("newline")){s = s.Substring(0,s.Length-7);}
        if(s.EndsWith("newline ")){s = s.Substring(0,s.Length-8);}

        
        return string.Join(" ",StringToListString(s,modify));
    }
    public static string GetSolution(string page, string category){
        if(!savedata.solution.ContainsKey(page)){return "";}
        if(!savedata.solution[page].ContainsKey(category)){return "";}
        return savedata.solution[page][category];

    }
    /// <summary>
    /// Stores a page value and saves the slot right away.
    /// </summary>
    public static void SetSolution(string page, string category, string val){
        if(!savedata.solution.ContainsKey(page)){
            savedata.solution[page] = new Dictionary<string, string>();
        }
        savedata.solution[page][category] = val;
        
        SaveGame();
    }

    /// <summary>
    /// Flags change only in memory. They reach disk with the next SaveGame call, e.g. from SetWin
    /// or SetSolution.
    /// </summary>
    public static void SetFlag(string s, long v){
        savedata.flags[s] = v;
    }
    /// <summary>
    /// A missing flag starts at v rather than at GetFlag's default, so AddFlag("x",2) on a new flag
    /// gives 2.
    /// </summary>
    public static void AddFlag(string s, long v){
        if(!savedata.flags.ContainsKey(s)){
            savedata.flags[s] = v;
        }else{
        savedata.flags[s] += v;
        }
    }
    /// <summary>
    /// Returns m, -1 by default, when the flag is missing, which is indistinguishable from a stored
    /// -1.
    /// </summary>
    public static long GetFlag(string s, long m=-1){
        if(savedata.flags.ContainsKey(s)){
        return savedata.flags[s];
        }
        return m;
    }
    /// <summary>
    /// The cast to int keeps only the low 32 bits, so values outside int range wrap.
    /// </summary>
    public static int GetIntFlag(string s, int m=-1){
        return (int) GetFlag(s,m);
    }
        public static bool HasFlag(string s){

        return savedata.flags.ContainsKey(s);

    }
        public static void SetDFlag(string s, double v){
        savedata.dflags[s] = v;
    }
    /// <summary>
    /// A negative change is logged before and after, for tracking decreases.
    /// </summary>
    public static void AddDFlag(string s, double v){
        if(v<0){Debug.Log(GetDFlag(s)+" "+v+" "+GetDFlag(s)+v);}
        if(!savedata.dflags.ContainsKey(s)){
            savedata.dflags[s] = v;
        }else{
        savedata.dflags[s] += v;
        }
        if(v<0){Debug.Log(savedata.dflags[s]);}
    }
    public static double GetDFlag(string s, double m=-1){
        if(savedata.dflags.ContainsKey(s)){
        return savedata.dflags[s];
        }
        return m;
    }    
    /// <summary>
    /// Finds page text by key after normalizing it the same way Init normalized "#" keys. The order
    /// is: dictionary entry for category "dict", then the demo page in demo mode, then the named
    /// category, then the first file holding the key. It returns "" when nothing matches.
    /// </summary>
    public static string GetInfo(string category,string s){
        s = ParseString(s,false);
        if(category == "dict" && alien_text.ContainsKey(s)){
            {
                // Dictionary entries read "<word> be <types> newline <meaning>".
                string result = s+" be ";
                foreach(string k in alien_text[s].wordtype){
                    result = result + k+" ";
                }
                result = result+"newline "+ MergeString(alien_text[s].meaning);
            return result;
        }
        }
        if(isDemo){
        if(alien_message["demo"].ContainsKey(s)){
        return alien_message["demo"][s];
        }
        }
        if(alien_message.ContainsKey(category) && alien_message[category].ContainsKey(s)){
        return alien_message[category][s];
        }
        // Fallback search over all message files, in the dictionary's enumeration order.
        foreach(string k in alien_message.Keys){
            if(alien_message[k].ContainsKey(s)){
                return alien_message[k][s];
            }
        }
        
       return ""; 
    }
    /// <summary>
    /// Trims each item and joins with single spaces; an empty list gives "".
    /// </summary>
    public static string MergeString(List<string> s){
        string str = "";
        foreach(string k in s){
            str = str + k.Trim() + " ";
        }
        return str.Trim();
    }
    
        /// <summary>
        /// Numbers every item and places "notebookcursor" after the first c items. "newline" items
        /// are shown bare but still counted: ["a","b"] with c = 1 gives "(0) a notebookcursor (1)
        /// b".
        /// </summary>
        public static string MergeStringWithCursor(List<string> s,int c){
        string str = "";
        int j = 0;
        if(c == 0){str = "notebookcursor ";}
        foreach(string k in s){
            if(k.Trim() == "newline"){
                str += " newline ";
            }else{
            str = str +"("+ j + ") " +k.Trim() + " ";
            }
            j += 1;
            if(c == j){str += "notebookcursor ";}
        }
        return str.Trim();
    }
    /// <summary>
    /// Reading a word with no entry stores "?" for it, so this read changes savedata.dict.
    /// </summary>
    public static string GetDict(string s){
        if(!savedata.dict.ContainsKey(s)){savedata.dict[s] = "?";}
        return savedata.dict[s];
    }
    public static void WriteDict(string s,string t){
        savedata.dict[s] = t;
    }

    /// <summary>
    /// Text colour per colour scheme. An unknown name falls back to the same pair as "white", as in
    /// BackColor.
    /// </summary>
    public static Color FrontColor(){
        if(globalData.color == "white"){return new Color(1f,0.9f,0.7f);}
        if(globalData.color == "black"){return new Color(0f,0f,0f);}
        if(globalData.color == "red"){return new Color(0.85f,0f,0f);}
        if(globalData.color == "red2"){return new Color(0f,0f,0f);}
        if(globalData.color == "orange"){return new Color(1f,0.7f,0.4f);}
        if(globalData.color == "yellow"){return new Color(1f,0.85f,0.0f);}
        if(globalData.color == "yellowgreen"){return new Color(0.4f,0.8f,0f);}
        if(globalData.color == "green"){return new Color(0.2f,0.7f,0.2f);}
        if(globalData.color == "infrablue"){return new Color(0.3f,0.3f,0.6f);}
        return new Color(1f,0.9f,0.7f);
    }
    public static Color BackColor(){
        if(globalData.color == "white"){return new Color(0f,0f,0f);}
        if(globalData.color == "black"){return new Color(1f,0.9f,0.7f);}
        if(globalData.color == "red"){return new Color(1f,0.9f,0.7f);}
        if(globalData.color == "red2"){return new Color(1f,0.9f,0.7f);}
        if(globalData.color == "orange"){return new Color(0.3f,0.2f,0f);}
        if(globalData.color == "yellow"){return new Color(0.15f,0.15f,0.0f);}
        if(globalData.color == "yellowgreen"){return new Color(0.1f,0.2f,0f);}
        if(globalData.color == "green"){return new Color(0.05f,0.15f,0.05f);}
        if(globalData.color == "infrablue"){return new Color(0.1f,0.1f,0.2f);}
        return new Color(0f,0f,0f);
    }

    /// <summary>
    /// Writes the current slot as JSON passed through CryptoHelper.Encrypt to
    /// &lt;persistentDataPath&gt;/&lt;SteamId&gt;/alienmessage&lt;slot&gt;.sav, replacing the file.
    /// </summary>
    public static void SaveGame(){
        if(savedata == null){Debug.LogError("null savedata");return;} 
        string json = JsonConvert.SerializeObject(savedata);
        if (json == null) {Debug.LogError("null savedata");return;}

        Directory.CreateDirectory(Application.persistentDataPath+"/"+SteamClient.SteamId.ToString()+"/");

        // The slot number comes from globalData, so globalData must be loaded before the first
        // save.
        using (StreamWriter sw = new StreamWriter(Application.persistentDataPath+"/"+SteamClient.SteamId.ToString()+"/alienmessage"+globalData.slot+".sav",false))
        {
            sw.Write(CryptoHelper.Encrypt(json));
        }
        
    }
    /// <summary>
    /// Builds the path of a per-Steam-id folder inside a sibling of the current product folder
    /// under persistentDataPath's parent, named from the fixed strings below.
    /// </summary>
    public static string GetOldSavePath(){
                // 自己的公司名和产品名
            string company = "com.DefaultCompany";
            string oldname = company + "." + "2DProject";
                // Windows 下结构：
                // C:\Users\<user>\AppData\LocalLow\<Company>\<Product>
            var dir = Directory.GetParent(Application.persistentDataPath);
            string baseDir = Path.Combine(dir.FullName, oldname);
            return Path.Combine(baseDir, SteamClient.SteamId.ToString());
            
    }
    /// <summary>
    /// Writes globalData to setting.sav in the same per-Steam-id folder as the slots, passed
    /// through CryptoHelper.Encrypt.
    /// </summary>
    public static void SaveSetting(){
        Directory.CreateDirectory(Application.persistentDataPath+"/"+SteamClient.SteamId.ToString()+"/");
        if(globalData == null){Debug.LogError("null settingdata");return;} 
        string json = JsonConvert.SerializeObject(globalData);
        if (json == null) {Debug.LogError("null settingdata");return;}
        using (StreamWriter sw = new StreamWriter(Application.persistentDataPath+"/"+SteamClient.SteamId.ToString()+"/setting.sav",false))
        {
            
            sw.Write(CryptoHelper.Encrypt(json));
        }
    }
    /// <summary>
    /// Loads a slot file into savedata, through CryptoHelper.Decrypt unless decode is false. A
    /// missing or unreadable file throws to the caller; LoadGame relies on that to try its next
    /// location.
    /// </summary>
    public static void InitData(string filename,bool decode = true){
        using(StreamReader sr = new StreamReader(filename)){
                string file_text = sr.ReadToEnd();
                if(!decode){
                    savedata = JsonConvert.DeserializeObject<SaveData>(file_text);
                }else{
                    savedata = JsonConvert.DeserializeObject<SaveData>(CryptoHelper.Decrypt(file_text));
                }
                // Files written before a field existed deserialize it as null, so each collection
                // is recreated empty.
                if(savedata.dict == null){savedata.dict = new Dictionary<string,string>();}
                if(savedata.solution == null){savedata.solution = new Dictionary<string,Dictionary<string,string>>();}
                if(savedata.flags == null){savedata.flags = new Dictionary<string,long>();}
                if(savedata.dflags == null){savedata.dflags = new Dictionary<string,double>();}
                if(savedata.notebook2 == null){savedata.notebook2 = new Dictionary<string,string>();}
                if(savedata.version == null || savedata.version != version){
                    // add change in savedata here
                    if(string.Compare(savedata.version,"0.97")<0){savedata.bookmark = new Dictionary<string,List<string>>();}
                    // Saves older than this version also change the shared settings, so globalData
                    // must already be loaded, which LoadGame does first.
                    if(string.Compare(savedata.version,"0.94")<0){globalData.convert = true;
                    globalData.hidetranslation = false;}
                    
                    savedata.version = version;
                
                using(StreamWriter sw = new StreamWriter(filename+version+".backup",false))
                {
                    sw.Write(file_text);
                }
                }
                // Checked again after the upgrade, for a matching-version file whose bookmark is
                // null.
                if(savedata.bookmark == null){savedata.bookmark = new Dictionary<string,List<string>>();}

                }
    }
    /// <summary>
    /// Loads settings, when loadsetting is set, and then the current slot, each through a chain of
    /// fallback locations. It then re-awards every achievement the loaded save qualifies for.
    /// </summary>
    public static void LoadGame(bool loadsetting = true){

        string persistpath = Application.persistentDataPath;
        SteamId steamId = SteamClient.SteamId;
        string savepath  = persistpath+"/"+steamId.ToString()+"/";
        // The folder holding the game's Data folder, used as a last place to look for a slot file.
        string exeDir = Directory.GetParent(Application.dataPath).FullName;
        string persistent_path = Application.persistentDataPath+"/";
        if(loadsetting){
        try{
            // First choice: setting.sav in the per-Steam-id folder. Any failure, missing file or
            // bad content alike, falls to the catch.
            using(StreamReader sr = new StreamReader(savepath+"setting.sav")){
                string encrypted_text = sr.ReadToEnd();
                globalData = JsonConvert.DeserializeObject<GlobalData>(CryptoHelper.Decrypt(encrypted_text));
                Debug.Log(CryptoHelper.Decrypt(encrypted_text));
                
                // Missing settings get defaults: fullscreen, the "black" colour scheme and word
                // size 3.
                if(globalData.screen == null || globalData.screen == ""){globalData.screen = "full";}
                if(globalData.color == null || globalData.color == ""){globalData.color = "black";}
                if(globalData.wordsize == 0){globalData.wordsize = 3;}
                // Slot 0 is no longer used: its file is copied into slot 1 when slot 1 is missing
                // or older, and the clamp below then moves slot 0 to 1.
                if(globalData.slot == 0){
                    if(File.Exists(savepath+"alienmessage0.sav")){
                    if(!File.Exists(savepath+"alienmessage1.sav")){File.Copy(savepath+"alienmessage0.sav",savepath+"alienmessage1.sav");}
                    else if(new FileInfo(savepath+"alienmessage0.sav").LastWriteTime > new FileInfo(savepath+"alienmessage1.sav").LastWriteTime){
                        File.Copy(savepath+"alienmessage0.sav",savepath+"alienmessage1.sav",true);
                    }
                    }
                }
                if(globalData.slot > 7 || globalData.slot <= 0){globalData.slot = 1;}
                if(globalData.screensize < 0 || globalData.screensize > 5){globalData.screensize = 1;}
                // A slot-1 player with only a slot-0 file gets it copied into slot 1 before
                // loading.
                if(globalData.slot == 1 && File.Exists(savepath+"alienmessage0.sav") && !File.Exists(savepath+"alienmessage1.sav")){File.Copy(savepath+"alienmessage0.sav",savepath+"alienmessage1.sav");}
            }}catch{
                // Second choice: setting.sav directly in persistentDataPath, with the same
                // defaults and slot handling.
                try{
                using(StreamReader sr = new StreamReader(persistent_path+"setting.sav")){
                string encrypted_text = sr.ReadToEnd();
                globalData = JsonConvert.DeserializeObject<GlobalData>(CryptoHelper.Decrypt(encrypted_text));
                Debug.Log(CryptoHelper.Decrypt(encrypted_text));
                
                if(globalData.screen == null || globalData.screen == ""){globalData.screen = "full";}
                if(globalData.color == null || globalData.color == ""){globalData.color = "black";}
                if(globalData.wordsize == 0){globalData.wordsize = 3;}
                if(globalData.slot == 0){
                    if(File.Exists(savepath+"alienmessage0.sav")){
                    if(!File.Exists(savepath+"alienmessage1.sav")){File.Copy(savepath+"alienmessage0.sav",savepath+"alienmessage1.sav");}
                    else if(new FileInfo(savepath+"alienmessage0.sav").LastWriteTime > new FileInfo(savepath+"alienmessage1.sav").LastWriteTime){
                        File.Copy(savepath+"alienmessage0.sav",savepath+"alienmessage1.sav",true);
                    }
                    }
                }
                if(globalData.slot > 7 || globalData.slot <= 0){globalData.slot = 1;}
                if(globalData.screensize < 0 || globalData.screensize > 5){globalData.screensize = 1;}
                if(globalData.slot == 1 && File.Exists(savepath+"alienmessage0.sav") && !File.Exists(savepath+"alienmessage1.sav")){File.Copy(savepath+"alienmessage0.sav",savepath+"alienmessage1.sav");}
            }}catch{
    // With no readable settings anywhere, the defaults are used and written at once to the
    // per-Steam-id folder.
    DefaultSetting();
    SaveSetting();
                                            }
                }
            }
        // Slot data is tried in order: the per-Steam-id folder, persistentDataPath itself, then
        // the executable's folder. Whatever loads is written back by the next SaveGame to the
        // per-Steam-id folder.
        try{
        InitData(savepath+"alienmessage"+globalData.slot+".sav");
        }catch{
        // A slot file that is there but can't be read is copied aside, as the next SaveGame
        // writes over it.
        string slotfile = savepath+"alienmessage"+globalData.slot+".sav";
        if(File.Exists(slotfile)){File.Copy(slotfile,slotfile+".backup",true);}
        try{
        InitData(persistent_path+"alienmessage"+globalData.slot+".sav");
        }catch{
        try{
        InitData(exeDir + "/alienmessage"+globalData.slot+".sav");
        }catch{
            Debug.Log("failed load file");
            Debug.Log(savepath+"alienmessage"+globalData.slot+".sav");
            Debug.Log(exeDir + "/alienmessage"+globalData.slot+".sav");
            Debug.Log(globalData.slot);
            // Only slot 1 also tries older file names: "alienmessage.sav" through
            // CryptoHelper.Decrypt, then "alienmessage0.sav", then "alienmessage.sav" as plain
            // JSON. Any other slot with no file starts fresh.
            if(globalData.slot == 1){
            
            try{
                Debug.Log("load old file");
                InitData(savepath+"alienmessage.sav",true);
            }catch{
                try{
                       Debug.Log("load slot 0"); 
            InitData(savepath+"alienmessage0.sav",true);
                }catch{
                
                    try{
                InitData(savepath+"alienmessage.sav",false);
                    }catch{
                        // A fresh save is stamped with the current version, so InitData's upgrade
                        // path never runs on it.
                        savedata = new SaveData();
                        savedata.version = version;
                    }
                }
                
            }
            }else{
            savedata = new SaveData();
            savedata.version = version;
            }
        }
        }
        }
// Same achievement sweep as in SetWin, so achievements earned before Steam was available are
// granted on the next start.
bool all_won = true;
        foreach(string ss in chapters){
            if(GetWin(ss)){
                SetAchievement("C"+(chapters.IndexOf(ss)+1).ToString());
            }else{
                all_won = false;
            }
        }
        foreach(string ss in chapters2){
            if(GetWin(ss)){
                SetAchievement("S"+(chapters2.IndexOf(ss)+1).ToString());
            }else{
                all_won = false;
            }
        }
        foreach(string ss in gamename){
            if(GetWin(ss)){
                SetAchievement("G"+(gamename.IndexOf(ss)+1).ToString());
            }else{
                all_won = false;
            }
        }
        if(GetWin("last riddle")){SetAchievement("END");}else{all_won = false;}
        if(all_won){SetAchievement("ALL");}

        // Counts non-token words and those with a real translation ("?" and blank do not count).
        // W1 to W3 need 7, 49 and 343 translated words, and W4 needs all of them.
        int totalword = 0;
        int totaldict = 0;
        foreach(string k in alien_text.Keys){
            if(alien_text[k].category.Contains("token") == false){totalword+=1;
            if(savedata.dict.ContainsKey(k) && savedata.dict[k].Trim() != "" && savedata.dict[k]!="?"){
                totaldict += 1;
            }
            }
        }
        if(totaldict >=7){SetAchievement("W1");}
        if(totaldict >=49){SetAchievement("W2");}
        if(totaldict >=343){SetAchievement("W3");}
        if(totaldict == totalword){SetAchievement("W4");}
        // QUIT needs a translation for "end", and JOKE needs "artist" and "emperor" to have the
        // same translation after trimming.
        if(savedata.dict.ContainsKey("end") && savedata.dict["end"].Trim() != "" && savedata.dict["end"]!="?"){
            SetAchievement("QUIT");
        }
        if(savedata.dict.ContainsKey("artist") && savedata.dict["artist"].Trim() != "" && savedata.dict["artist"]!="?" &&
        savedata.dict.ContainsKey("emperor") && savedata.dict["emperor"].Trim() != "" && savedata.dict["emperor"]!="?" && 
        savedata.dict["emperor"].Trim() == savedata.dict["artist"].Trim()){SetAchievement("JOKE");}
        
    }
    /// <summary>
    /// reset_slot = true resets to slot 1; false keeps the previous slot, or 1 when no settings exist.
    /// Fullscreen is applied immediately.
    /// </summary>
    public static void DefaultSetting(bool reset_slot = true){
        int previous_slot = 1;
        if(globalData!=null){
            previous_slot = globalData.slot;
        }
            // Only screen, color, hidetranslation, convert, slot and screensize are set. Other
            // fields keep their defaults from the new GlobalData.
            globalData = new GlobalData();
            globalData.screen = "full";
        globalData.color = "white";
        globalData.hidetranslation = false;
        globalData.convert = true;
        Screen.fullScreenMode = FullScreenMode.FullScreenWindow;
        Screen.SetResolution(Display.main.systemWidth,Display.main.systemHeight, true);
        if(reset_slot){
        globalData.slot = 1;}else{globalData.slot = previous_slot;}
        globalData.screensize = 2;
    }
    /// <summary>
    /// Writes "x,y" pairs joined by ';', e.g. [(1,2),(3,4)] gives "1,2;3,4". StringToListVector2Int
    /// reads the same format back.
    /// </summary>
    public static string ListVector2IntToString(List<Vector2Int> list){
        return string.Join(";", list.Select(v => $"{v.x},{v.y}"));
    }
    /// <summary>
    /// Null or empty input gives an empty list, and any pair that is not two integers is skipped
    /// without error.
    /// </summary>
    public static List<Vector2Int> StringToListVector2Int(string str){
        List<Vector2Int> list = new List<Vector2Int>();
        if (string.IsNullOrEmpty(str)) return list;
        string[] pairs = str.Split(';');
        foreach (string pair in pairs)
        {
        string[] parts = pair.Split(',');
        if (parts.Length == 2 && int.TryParse(parts[0], out int x) && int.TryParse(parts[1], out int y))
        {
            list.Add(new Vector2Int(x, y));
        }
        }
        return list;
    }
    /// <summary>
    /// Returns input multiplied by the factor for a unit code. Derived units are built by calling
    /// this method for their base units with input 1, e.g. "mps" is the "m" factor over the "s"
    /// factor. Unknown codes return input unchanged.
    /// </summary>
    public static double HumanUnitToAlienUnit(string unit, double input = 1){
        // "m" and "s" are base factors used by most derived units below, so changing either
        // rescales all of them.
        if(unit == "m"){return input/1.596;}
        //area
        if(unit == "ar"){return input/1.596/4.375e+09;}
        //m unit
        if(unit == "m2"){return input*System.Math.Pow(HumanUnitToAlienUnit("m",1),2);}
        // Powers of the length factor give area and volume factors, e.g. "m3" is the "m" factor
        // cubed.
        if(unit == "m3"){return input*System.Math.Pow(HumanUnitToAlienUnit("m",1),3);}
        //kg; 1kg = m^3*0.343;
        if(unit == "kg"){return input*HumanUnitToAlienUnit("m3",1)*0.343;}
        //time
        if(unit == "s"){return input/0.64;}

        // The time units "ss", "sss" and "ssss" scale the "s" factor by fixed divisors; "y" to
        // "yyyy" use their own divisors.
        if(unit == "ss"){return input/0.64/49;}

        if(unit == "sss"){return input*3600/0.64/49/49;}

        if(unit == "ssss"){return input/0.64/49/49/49*3600*24;}
        // Speed and acceleration divide the length factor by the time factor, once and squared.
        if(unit == "mps"){return input*HumanUnitToAlienUnit("m",1)/HumanUnitToAlienUnit("s",1);}
        if(unit == "mps2"){return input*HumanUnitToAlienUnit("m",1)/System.Math.Pow(HumanUnitToAlienUnit("s",1),2);}
        if(unit == "n"){return input*HumanUnitToAlienUnit("mps2",1)*HumanUnitToAlienUnit("kg",1);}

        if(unit == "pa"){return input*HumanUnitToAlienUnit("n",1)/HumanUnitToAlienUnit("m2",1);}
        if(unit == "kgpm3"){return input*HumanUnitToAlienUnit("kg",1)/HumanUnitToAlienUnit("m3",1);}
        // These year-style units are direct divisors and do not depend on the "s" factor.
        if(unit == "y"){return input/6.1;}
        if(unit == "yy"){return input/12.05;}
        if(unit == "yyy"){return input/490*365.25;}
        if(unit == "yyyy"){return input/490/49*365.25;}
        //电学和基本力学
        if(unit == "js"){return input*HumanUnitToAlienUnit("j",1)*HumanUnitToAlienUnit("s",1);}

        //能量问题
        if(unit == "k"){return (input+273.15)*0.49;}
        // "cel" is a pure factor, while "k" adds 273.15 to input before the same factor, so "k"
        // with input 0 returns 273.15·0.49 rather than 0.
        if(unit == "cel"){return (input)*0.49;}
        if(unit == "mol"){return input*HumanUnitToAlienUnit("kg",1);}
        // "hpm" is a fixed factor; "h" multiplies it by the length factor, and "a" depends on "h".
        if(unit == "hpm"){return input/System.Math.Pow(10,-7)*System.Math.Pow(7,-9);}
        if(unit == "h"){return input*HumanUnitToAlienUnit("hpm",1)*HumanUnitToAlienUnit("m",1);}
        if(unit == "c"){return input*HumanUnitToAlienUnit("a",1)*HumanUnitToAlienUnit("s",1);}
        // "a" carries a minus sign, which passes on into every unit defined through it, such as c,
        // v, o, f and t.
        if(unit == "a"){return -input*System.Math.Sqrt(HumanUnitToAlienUnit("kg",1)/HumanUnitToAlienUnit("h",1))*HumanUnitToAlienUnit("mps",1);}
        if(unit == "j"){return input*HumanUnitToAlienUnit("kg",1)*System.Math.Pow(HumanUnitToAlienUnit("mps",1),2);}
        if(unit == "w"){return input*HumanUnitToAlienUnit("j",1)/HumanUnitToAlienUnit("s",1);}
        if(unit == "v"){return input*HumanUnitToAlienUnit("w",1)/HumanUnitToAlienUnit("a",1);}
        if(unit == "o"){return input*HumanUnitToAlienUnit("v",1)/HumanUnitToAlienUnit("a",1);}
        if(unit == "t"){return -input*HumanUnitToAlienUnit("kg",1)/HumanUnitToAlienUnit("s",1)/HumanUnitToAlienUnit("s",1)/HumanUnitToAlienUnit("a",1);}
        if(unit == "wb"){return input*HumanUnitToAlienUnit("v",1)*HumanUnitToAlienUnit("s",1);}
        //万有引力常量
        if(unit == "nm2pkg2"){return input*HumanUnitToAlienUnit("n",1)*System.Math.Pow(HumanUnitToAlienUnit("m",1)/HumanUnitToAlienUnit("kg",1),2);}
        //静电力常量
        if(unit == "nm2pc2"){return input*HumanUnitToAlienUnit("n",1)*System.Math.Pow(HumanUnitToAlienUnit("m",1)/HumanUnitToAlienUnit("c",1),2);}
        if(unit == "jpkg"){return input*HumanUnitToAlienUnit("j",1)/HumanUnitToAlienUnit("kg",1);}
        if(unit == "jpkgcel"){return input*HumanUnitToAlienUnit("j",1)/HumanUnitToAlienUnit("kg",1)/HumanUnitToAlienUnit("cel",1);}
        if(unit == "jpcel"){return input*HumanUnitToAlienUnit("j",1)/HumanUnitToAlienUnit("cel",1);}
        //斯特藩玻尔兹曼常量
        if(unit == "wpm2k4"){return input*HumanUnitToAlienUnit("w",1)/HumanUnitToAlienUnit("m2",1)/System.Math.Pow(HumanUnitToAlienUnit("cel",1),4);}
        
        if(unit == "f"){return input*HumanUnitToAlienUnit("c",1)/HumanUnitToAlienUnit("v",1);}

        // Unknown units return input unscaled, so a wrong code leaves the value as it was.
        Debug.Log(unit+" unknown unit");
        return input;
    }
    /// <summary>
    /// Logs every token that is not a word, blank, "newline" or ".". The result is true in every
    /// case; unknown tokens are only logged.
    /// </summary>
    public static bool ValidMessage(string s){
        foreach(var v in s.Split(' ')){
            if(!alien_text.ContainsKey(v) && v != "" && v != "newline" && v !="."){
                Debug.Log(s+" |"+v+"| is illegal");
            }
        }
        return true;
    }


    /// <summary>
    /// Sums number tokens in decimal: "&lt;v&gt;e&lt;k&gt;" adds v·7^k and a plain integer adds
    /// itself, so "2e1 3" gives 17. Non-numeric tokens add nothing.
    /// </summary>
    public static int ParseInt(string s){
        int j = 0;
        foreach(string k in s.Split(" ")) {        
        Debug.Log(k);
        if (k.Contains('e')) {
        if (int.TryParse(k.Substring(0,k.IndexOf('e')), out int v)&& int.TryParse(k.Substring(k.IndexOf('e')+1), out int v2)) {
            for(;v2>0;v2--){
                v = v*7;
            }
            j += v;
            }
        }else if (int.TryParse(k, out int v)){
            j += v;
        }
    }
    return j;

    } 
    /// <summary>
    /// Turns text into word tokens. ';' becomes "newline", "WIN" becomes "(win)", '&lt;' and '&gt;'
    /// are removed, and each numeric token is rewritten in base-7 words. With modify, a
    /// "(value)number" marker is inserted before the last word of each number, and unit suffixes
    /// add unit words plus a "(value^symbol)kind" marker.
    /// </summary>
    public static List<string> StringToListString(string str, bool modify = true){
        List<string> list = new List<string>();
        // Text that already has "(" markers is only split, with ';' turned into "newline". Numbers
        // are left as written and empty pieces are kept.
        if(str.Contains("(")){return new List<string>(str.Replace(";"," newline ").Split(" "));}
        str = str.Replace("WIN","(win)");
        str = str.Replace("<","");
        str = str.Replace(">","");
        foreach(string s in str.Replace(";"," newline ").Split(" ")){
            if(string.IsNullOrWhiteSpace(s)) continue;
            // With a unit suffix the number is taken from the front of the token and the suffix
            // picks the unit. Only an "H" suffix scales the value; "A" keeps it as written.
            Match unit = Regex.Match(s, pattern_unit);
            Match m = Regex.Match(s, pattern);
            double unitval = 1;
            string unitstr = "";
            if(unit.Success){
                m = Regex.Match(s, pattern_prefix);
                unitstr = unit.Groups[2].Value;
                if(unit.Groups[1].Value == "H"){
                unitval = HumanUnitToAlienUnit(unitstr,1);
                }
            }
            double v = 0;
            if(m.Success){
                string temp = m.Groups[0].Value;
                // "a div b" gives exact base-7 digits with repeat notation from ToBase7(int,int),
                // e.g. "1div2" gives ["0","loop","3"]. The marker reads "(1/2)number".
                if(temp.Contains("div")){
                string[] n = temp.Split("div");
                int numerator = int.Parse(n[0]);
                int denominator = int.Parse(n[1]);
                list.AddRange(ToBase7(numerator,denominator));
                v = numerator/denominator;
                if(modify){
                    list.Insert(list.Count-1,"("+n[0]+"/"+n[1]+")number");
                }
                }
                else if(temp.Contains("e")||temp.Contains("es")||temp.Contains("x")){
                // For the "e", "es", "ee" and "x" forms the token is split on the marker, and the
                // later, more specific checks take over from the plain "e" split.
                string[] n = temp.Split("e");
                if(temp.Contains("es")){n = temp.Split("es");}
                if(temp.Contains("ee")){n = temp.Split("ee");}
                if(temp.Contains("x")){n = temp.Split("x");}
                double mantissa = double.Parse(n[0]);
                int exponent = int.Parse(n[1]);
                v = System.Math.Pow(7,int.Parse(n[1]))*double.Parse(n[0]);
                // Exponents of magnitude 4 or more switch to mantissa-exponent form. Smaller ones
                // keep the literal token, with "es", "ee" and "x" rewritten to 'e'. "x" numbers
                // never get a marker.
                if(exponent >= 4 || exponent<= -4){
                    if(temp.Contains("es")){
                list.AddRange(ToBase7Exp3Digit(System.Math.Pow(7,int.Parse(n[1]))*double.Parse(n[0])));}else{
                list.AddRange(ToBase7Exp(System.Math.Pow(7,int.Parse(n[1]))*double.Parse(n[0])));
                }
                if(modify && !temp.Contains("x")){
                list.Insert(list.Count-1,"("+FloatToString(System.Math.Pow(7,int.Parse(n[1]))*double.Parse(n[0]))+")number");
                }
                }else{
                    // A negative short form is written as "negative" followed by the token without
                    // its sign.
                    if(temp.StartsWith("-")){
                        list.Add("negative");
                        list.Add(temp.Substring(1));
                    }else if(exponent == 0){
                        // An exponent of 0 writes only the mantissa, so "3e0" gives "3".
                        list.Add(n[0]);
                    }else{
                        list.Add(temp.Replace("es","e").Replace("ee","e").Replace("x","e"));
                    }
                    // The marker shows the value in decimal: "3e2" gives "(147)number" (3·49) and
                    // "5e-1" gives "(5/7)number".
                    if(modify && !temp.Contains("x")){
                    if(exponent == 0){
                        list.Insert(list.Count-1,"("+n[0]+")number");
                    }else if(exponent>0){
                    list.Insert(list.Count-1,"("+(mantissa*Mathf.RoundToInt(Mathf.Pow(7,exponent))).ToString()+")number");
                    }else{
                    list.Insert(list.Count-1,"("+mantissa.ToString()+"/"+Mathf.RoundToInt(Mathf.Pow(7,-exponent))+")number");
                    }
                    }
                } 
                }
                else if(temp.Contains("A")){
                // The "A" form only becomes the 'e' form, e.g. "2A3" gives "2e3", with no marker
                // and no unit scaling.
                list.Add(temp.Replace("A","e"));
                }else if(temp.Contains("DS")){
                    // "DS" reads a base-10 exponent and writes three significant base-7 digits
                    // through ToBase7Exp3Digit; "D" below writes two through ToBase7Exp.
                    string[] n = temp.Split("DS");
                    v = System.Math.Pow(10,int.Parse(n[1]))*double.Parse(n[0])*unitval;
                    list.AddRange(ToBase7Exp3Digit(v));
                    if(modify){
                        list.Insert(list.Count-1,"("+FloatToString(v)+")number");
                        }
                    }else if(temp.Contains('D')){
                    string[] n = temp.Split('D');
                    v = System.Math.Pow(10,int.Parse(n[1]))*double.Parse(n[0])*unitval;
                    list.AddRange(ToBase7Exp(v));
                    if(modify){
                    list.Insert(list.Count-1,"("+FloatToString(v)+")number");
                    }
                }else if(temp.Contains('E')){
                // "E" reads a base-7 exponent of any size and always writes mantissa-exponent
                // form.
                string[] n = temp.Split('E');
                v = System.Math.Pow(7,int.Parse(n[1]))*double.Parse(n[0])*unitval;
                
                list.AddRange(ToBase7Exp(v));

                 if(modify){
                 list.Insert(list.Count-1,"("+FloatToString(v)+")number");
                }
                }else if(temp.Contains('F')){
                // "F" reads a base-7 exponent but writes every digit through ToBase7Float instead
                // of exponent form.
                string[] n = temp.Split('F');
                v = System.Math.Pow(7,int.Parse(n[1]))*double.Parse(n[0])*unitval;
                
                list.AddRange(ToBase7Float(v, 1000));
                 if(modify){
                 list.Insert(list.Count-1,"("+FloatToString(v)+")number");
                }
                }else if(temp.Contains("/")){
                // "a/b" is divided as a double and written in exponent form, unlike "div", which
                // keeps an exact fraction.
                string[] n = temp.Split("/");
                double vv = (double.Parse(n[0])/double.Parse(n[1])*unitval);
                v = vv;
                
                list.AddRange(ToBase7Exp(vv));
                
                if(modify){
                    list.Insert(list.Count-1,"("+FloatToString(vv)+")number");
                }
                }else if(temp.Contains(".")){
                    double vv = (double.Parse(temp)*unitval);
                    v = vv;
                    // Decimals from 0 up to below 7^4 keep positional digits, so "10.5" gives
                    // ["1e1","3e0","3e-1","(10.5)number","3e-2"]. Larger or negative values use
                    // exponent form.
                    if(vv >= 2401 || vv < 0){
                    list.AddRange(ToBase7Exp(vv));}
                    else{
                    list.AddRange(ToBase7Float(vv));
                    }
                    if(modify){
                    list.Insert(list.Count-1,"("+FloatToString(vv)+")number");
                }
                }else if(temp.Contains("N")){
                    // The N suffix forces plain digits at any size: "12N" gives
                    // ["1e1","(12)number","5"].
                    string digits = temp.Remove(temp.Length - 1);
                    
                    list.AddRange(ToBase7(int.Parse(digits)));
                    v = int.Parse(digits);
                    if(modify){
                    list.Insert(list.Count-1,"("+digits+")number");
                    }


                }else{
                    // With a unit, the scaled integer follows the decimal rules with at most two
                    // fractional digits. Without one, sizes 343 and up, or -343 and below, use
                    // exponent form: "400" gives ["1","1e-1","exp7","(400)number","3"].
                    v = long.Parse(temp);
                    if(unitval != 1){
                        v *= unitval;
                        if(v >= 2401 || v < 0){
                    list.AddRange(ToBase7Exp(v));}
                    else{
                    list.AddRange(ToBase7Float(v, 2));
                    }
                    if(modify){
                    list.Insert(list.Count-1,"("+FloatToString(v)+")number");
                    }
                    }else if(long.Parse(temp) >= 343 || -long.Parse(temp) >= 343){
                    list.AddRange(ToBase7Exp(long.Parse(temp)));
                    if(modify){
                    list.Insert(list.Count-1,"("+IntToString(long.Parse(temp))+")number");
                    }
                    }else{
                    // Small integers become digit words: "100" gives ["2e2","(100)number","2"].
                    list.AddRange(ToBase7(int.Parse(temp)));
                    if(modify){
                    list.Insert(list.Count-1,"("+temp+")number");
                    }
                }}
            }
            else if(s == "Infinity"){
                // "Infinity" becomes the word "infbig".
                list.Add("infbig");
            }else{
                list.Add(s);
            }
            
            string unitstr2 = "";
            // Unit words go after the number. The marker shows v divided back by the unit factor,
            // so "5Hm" gets "(5^m)unit" before "meter", and an "A" token shows its value converted
            // back to the human unit.
            if(unitstr != ""){
            switch(unitstr){
                case "j":list.Add("joul");unitstr2 = "J";break;
                case "a":list.Add("a");unitstr2 = "A";break;
                case "m":list.Add("meter");unitstr2 = "m";break;
                case "s":list.Add("sec");unitstr2 = "s";break;
                case "k":list.Add("k");unitstr2 = "K";break;
                case "kg":list.Add("kg");unitstr2 = "kg";break;
                case "ss":list.Add("minute");unitstr2 = "s";break;
                case "sss":list.Add("hour");unitstr2 = "h";break;
                case "y":list.Add("week"); unitstr2 = "d";break;
                case "yyy":list.Add("year");unitstr2 = "y";break;
                case "yy":list.Add("month");unitstr2 = "d";break;
                case "w":list.Add("watt");unitstr2 = "W";break;
                case "v":list.Add("v");unitstr2 = "V";break;
                case "pa":list.Add("pa");unitstr2 = "Pa";break;
                case "n":list.Add("newton");unitstr2 = "N";break;
                case "mps":list.Add("mps");unitstr2 = "m/s";break;
                    case "m2":list.Add("meter2");unitstr2 = "m²";break;
                    case "m3":list.Add("meter3");unitstr2 = "m³";break;
                    case "o":list.Add("om");unitstr2 = "Ω";break;
                    case "h":list.Add("henry");unitstr2 = "H";break;
                    case "cel":list.Add("cel");unitstr2 = "°C";break;
                    case "c":list.Add("coulumb");unitstr2 = "C";break;
                    // Compound units add several words, and the marker lands before the last of
                    // them, e.g. before "sec-1" for "mps2".
                    case "mps2":list.Add("mps");list.Add("sec-1");unitstr2 = "m/s²";break;
                    case "ssss":list.Add("day");unitstr2 = "d";break;
                    case "yyyy":list.Add("century");unitstr2 = "y";break;
                    //Jkg
                    case "jpkg":list.Add("joul");list.Add("kg-1");unitstr2 = "J/kg";break;
                    //N kg-2 m2
                    case "nm2pkg2":list.Add("newton");list.Add("meter2");list.Add("kg-2");unitstr2 = "Nkg⁻²m²";break;
                    //kg m-3
                    case "kgpm3":list.Add("kg");list.Add("meter-3");unitstr2 = "kg/m³";break;
                    case "hpm":list.Add("henry");list.Add("meter-1");unitstr2 = "H/m";break;
                    //Jkg-1C-1
                    case "jpkgcel":list.Add("joul");list.Add("kg-1");list.Add("cel-1");unitstr2 = "Jkg⁻¹°C⁻¹";break;
                    //N m2 c-2
                    case "nm2pc2":list.Add("newton");list.Add("meter2");list.Add("c-2"); unitstr2 = "Nm²c⁻²";break;
                    //J C-1
                    case "jpcel":list.Add("joul");list.Add("cel-1");unitstr2 = "J°C⁻¹";break;
                    //W m-2 c-4 
                    case "wpm2k4":list.Add("watt");list.Add("meter-2");list.Add("cel-4");unitstr2 = "Wm⁻²°C⁻⁴";break;
                case "wb":list.Add("wb");unitstr2 = "Wb";break;
                case "js":list.Add("joul");list.Add("sec");unitstr2 = "Js";break;
                case "mol":list.Add("mol");unitstr2 = "mol";break;
                default:list.Add(unitstr);unitstr2 = unitstr;Debug.Log("unknown unit: "+unitstr);break;
            }
            // Electrical units get an "electricity" marker, heat-related ones a "heat" marker, and
            // all others a "unit" marker.
            if(unitstr == "c"||unitstr == "a"||unitstr == "v"||unitstr == "o"||unitstr == "t"||unitstr == "wb"||unitstr == "f"||unitstr == "h"||unitstr == "nm2pc2"||unitstr == "hpm"){
                list.Insert(list.Count-1,"("+FloatToString(v/HumanUnitToAlienUnit(unitstr))+"^"+unitstr2+")electricity");}
            else if(unitstr == "cel"||unitstr == "k"||unitstr == "jpkgcel"||unitstr == "jpmolcel"||unitstr == "mol"||unitstr == "wpm2k4"){
                list.Insert(list.Count-1,"("+FloatToString(v/HumanUnitToAlienUnit(unitstr))+"^"+unitstr2+ ")heat");}
            else{
                list.Insert(list.Count-1,"("+FloatToString(v/HumanUnitToAlienUnit(unitstr))+"^"+unitstr2+ ")unit");
            }
            }
        }
        return list;
    }
    

    /// <summary>
    /// Formats numbers for markers. Near-whole non-zero values up to 10000 print as integers;
    /// magnitudes of 1000 or more, or non-zero below 0.01, use "E1" (12345.6 gives "1.2E+004");
    /// other values below 1 get two decimals (0.5 gives "0.50"); the rest get one (2.5 gives
    /// "2.5").
    /// </summary>
    public static string FloatToString(double d){
        // Whole values above 10000 skip this branch and take the E1 form below.
        if(System.Math.Abs(d - System.Math.Round(d)) <= 0.00000001 && System.Math.Round(d) != 0 && d <= 10000){return System.Math.Round(d).ToString();}

                    if(d >= 1000 || d < 0.01 && d > 0){
                    return d.ToString("E1");
                    }else if(d <= -1000 || d > -0.01 && d < 0){
                    return d.ToString("E1");
                    }else if(d < 1 && d > -1){
                    return d.ToString("F2");} else{
                    return d.ToString("F1");
                    }
    }
    /// <summary>
    /// For a long, d &lt; 0.01 holds for every value at or below zero, so zero and negatives always
    /// take the E1 form. Only 1..999 print as plain digits.
    /// </summary>
    public static string IntToString(long d){

                    if(d >= 1000 || d < 0.01){
                    return d.ToString("E1");}else{
                    return d.ToString();
                    }
    }
    /// <summary>
    /// Writes all integer digits and two fractional base-7 digits, rounding on the third; each
    /// digit is a "&lt;d&gt;e&lt;exp&gt;" word, "e0" included. max caps the non-zero fractional
    /// digits kept. E.g. 10.5 gives ["1e1","3e0","3e-1","3e-2"].
    /// </summary>
    public static List<string> ToBase7Float(double d, int max = 1000){
        List<string> list = new List<string>();
        if(d == 0){
            list.Add("0");
            return list;
        }
        // A negative value gets a leading "negative" word and its digits are written for the
        // absolute value.
        if(d < 0){
            d = -d;
            list.Add("negative");
        }
        int exponent = 2;
        int power = 7;
        // power becomes the first power of 7 at or above d, and at least 7. Its own digit slot is
        // usually 0 and skipped.
        while(power < d){power *= 7;exponent += 1;}
        List<int> digits = new List<int>();
        // Digits run from the power slot down to two places after the point. d is multiplied by 7
        // after each step while power stays fixed, so each new digit is read against the same
        // power.
        for(int i = exponent -1 ; i >= -2; i--){
        // d is cut to an integer before dividing by power, so each digit is an integer division.
        int digit = (int)d/power;
        if(i < 0 && digit != 0){max -= 1;}
        if(max < 0){break;}
                d = (d - digit*power)*7;
                // Rounds up when the next digit would be 4 or more, i.e. d ≥ 4·power.
                if(i == -2 && d >= 4*power){digit +=1;}
            digits.Add(digit);
        }
        int exp = exponent-1;

            // Rounding can leave a 7, which is carried into the next higher digit, moving from the
            // right.
            for (int i = digits.Count - 1; i >= 1; i--) {
            if (digits[i] == 7) {
                digits[i] = 0; 
                digits[i - 1] += 1;}
            }
            // A carry out of the top slot writes "1e<exponent>", one place above the first digit
            // slot.
            if (digits[0] == 7) {
                digits[0] = 0;
                list.Add("1e"+exponent);
            }
        for(int i = 0 ; i < digits.Count;i++){
            if(digits[i] != 0){
            list.Add(digits[i]+"e"+exp);}
            exp -= 1;
        }
        return list;
    }
        /// <summary>
        /// Writes d as two significant base-7 digits and an exponent: mantissa digit, optional
        /// "&lt;d2&gt;e-1", "exp7", then the exponent as ToBase7 words. E.g. 100 gives
        /// ["2","exp7","2"], and 0.5 gives ["3","3e-1","exp7","negative","1"].
        /// </summary>
        public static List<string> ToBase7Exp(double d){
        List<string> list = new List<string>();
        if(d < 0){
            d = -d;
            list.Add("negative");
        }
        if(d == 0){
            list.Add("0");
            return list;
            }
        
        // Afterwards e is the largest power of 7 not above d. For d below 1, d itself is
        // multiplied by 7 while the exponent drops, leaving e at 1.
        double e = 1;
        int exponent = 0;
        while(e*7<=d){
            e *= 7;
            exponent += 1;
        }
        while(e>d){
            d *= 7;
            exponent-= 1;
         }
        int d1 = Mathf.FloorToInt((float)(d/e));
        d = (d - d1*e)*7;
        int d2 = Mathf.FloorToInt((float)(d/e));
        d = (d - d2*e)*7;
            
            
        int d3 = Mathf.FloorToInt((float)(d/e));
            // Rounds on the third digit, with carries, so 2400 becomes 6,6 plus a round-up, which
            // carries to 1·7^4 and gives ["1","exp7","4"].
            if(d3 >= 4){
                d2 += 1;
            }
            if(d2 == 7){
                d2 = 0;
                d1 += 1;
            }
            if(d1 == 7){
                list.Add("1");
                list.Add("exp7");
                list.AddRange(ToBase7(exponent+1));}else{
            list.Add(d1.ToString());
            if(d2 != 0){
            list.Add(d2+"e-1");
            }
            list.Add("exp7");
            list.AddRange(ToBase7(exponent));
            }
            return list;
    }
         /// <summary>
         /// Like ToBase7Exp but keeps three significant digits, adding "&lt;d3&gt;e-2", and rounds
         /// on the fourth.
         /// </summary>
         public static List<string> ToBase7Exp3Digit(double d){
        List<string> list = new List<string>();
        if(d < 0){
            d = -d;
            list.Add("negative");
        }
        if(d == 0){
            list.Add("0");
            return list;
            }
        
        double e = 1;
        int exponent = 0;
        while(e*7<=d){
            e *= 7;
            exponent += 1;
        }
        while(e>d){
            d *= 7;
            exponent-= 1;
         }
        int d1 = Mathf.FloorToInt((float)(d/e));
        d = (d - d1*e)*7;
        int d2 = Mathf.FloorToInt((float)(d/e));
        d = (d - d2*e)*7;
            
            int d3 = Mathf.FloorToInt((float)(d/e));
        d = (d - d3*e)*7;

            int d4 = Mathf.FloorToInt((float)(d/e));
            if(d4 >= 4){
                d3 += 1;
            }
            if(d3 == 7){
                d3 = 0;
                d2 += 1;
                
            }
            if(d2 == 7){
                d2 = 0;
                d1 += 1;
            }
            if(d1 == 7){
                list.Add("1");
                list.Add("exp7");
                list.AddRange(ToBase7(exponent+1));}else{
            list.Add(d1.ToString());
            if(d2 != 0){
            list.Add(d2+"e-1");
            }if(d3 != 0){
            list.Add(d3+"e-2");
            }
            list.Add("exp7");
            list.AddRange(ToBase7(exponent));
            }
            return list;
    }
    /// <summary>
    /// Writes numerator/denominator in base 7; denominator must be non-zero. Terminating fractions
    /// give "&lt;d&gt;e-k" words (1/7 gives ["1e-1"]). Repeating ones give the non-repeating digits,
    /// a loop word, then the cycle digits as bare words: 1/2 gives ["0","loop","3"] and 1/14 gives
    /// ["0","loop1","3"].
    /// </summary>
    public static List<string> ToBase7(int numerator, int denominator){
        List<string> list = new List<string>();

        
        if(numerator == 0){list.Add("0");return list;}
                bool hasbefore = false;
        if(numerator < 0){list.Add("negative"); numerator = -numerator;}
        int digit = -1;
        // remainder maps each remainder to the digit position where it first appeared; digits maps
        // position to digit. The long division stops when the remainder hits 0 (terminating) or
        // repeats (cycle).
        Dictionary<int,int> remainder = new Dictionary<int,int>();
        Dictionary<int,int> digits = new Dictionary<int,int>();
        // The integer part is written first through ToBase7(int), e.g. 15/7 gives ["2","1e-1"].
        if(numerator >= denominator){
            
                    list.AddRange(ToBase7(numerator/denominator));     
            
        hasbefore = true;
        }

        numerator =(numerator)%(denominator);
        while(!remainder.ContainsKey(numerator) && numerator != 0){
            remainder.Add(numerator,digit);
            numerator = numerator*7;
            digits.Add(digit,(numerator)/(denominator));
            numerator = (numerator)%(denominator);
            digit = digit -1;
        }
        if(numerator == 0){
            foreach(int k in digits.Keys){
                if(digits[k] != 0){
                    list.Add(digits[k]+"e"+k);
                }
            }
        }else{

            int temp = 0;
            // Non-repeating digits come before the cycle start. temp counts zeros after the last
            // non-zero one, and that count picks "loop", "loop1" to "loop3", or "notaword" for
            // four or more.
            for(int i=-1;i>remainder[numerator];i--){
                if(digits[i] != 0){
            temp = 0;
            list.Add(digits[i]+"e"+i);
            hasbefore = true;
                }else{temp +=1;}
            }
            // With no digits written before the loop word, a leading "0" is added.
            if(!hasbefore){list.Add("0");}
            if(temp == 0){list.Add("loop");}
            if(temp == 1){list.Add("loop1");}
            if(temp == 2){list.Add("loop2");}
            if(temp == 3){list.Add("loop3");}
            if(temp>=4){list.Add("notaword");}
            // The cycle digits are written bare, from the cycle start to the last position
            // computed.
            for(int i=remainder[numerator];i>digit;i--){
                list.Add(digits[i].ToString());
            }
        }
        return list;
    }
    /// <summary>
    /// Returns k when n is 7^k, e.g. 49 gives 2, and -1 otherwise, e.g. 14.
    /// </summary>
    public static int IsPow7(int n){int i = 0; while(n%7==0){n /= 7; i+=1;} if(n==1){return i;}return -1;}
    /// <summary>
    /// Euclid's algorithm: GCD(12,18) goes to GCD(18,12), GCD(12,6), GCD(6,0) and gives 6.
    /// </summary>
    public static int GCD(int x, int y) {
	        if (y == 0) {
		return x;
	} else {
		return GCD(y, x % y);
	}
    }
    /// <summary>
    /// Writes a non-negative integer as one word per non-zero base-7 digit, highest first. Digits
    /// above the units place get "e&lt;position&gt;": 100 = 2·49 + 2 gives ["2e2","2"], and 0 gives
    /// ["0"].
    /// </summary>
    public static List<string> ToBase7(int n)
    {
        List<string> list = new List<string>();

        
        if(n == 0){list.Add("0");return list;}
        if(n<0){list.Add("negative"); n = -n;}
        int exp = 0;
        int mul = 1;
        // Finds the highest power of 7 not above n, which sets the first digit position.
        while(mul*7<=n){
            exp += 1;
            mul *= 7;
        }
        while(exp >= 0){
            if(n/mul != 0){
                if(exp == 0){list.Add((n/mul).ToString());}
                else{
                list.Add((n/mul).ToString() + "e" + exp.ToString());
                }
            }
            n = n%mul;
            exp -= 1;
            mul /= 7;
        }
        return list;
    }
        

    /// <summary>
    /// Reads strokes from "x y x y …" groups separated by ';', taking numbers pairwise with a
    /// regex; an odd last number is dropped. With to_center, the bounding box of all strokes is
    /// moved to the origin.
    /// </summary>
    public static List<List<Vector2>> string_to_pos(string s, bool to_center = true){
        List<List<Vector2>> pos = new List<List<Vector2>>();
        foreach(string k in s.Split(";")){
            MatchCollection values = new Regex("[+-]?\\d+(\\.\\d+)?").Matches(k);
            List<Vector2> pos1 = new List<Vector2>();
            for(int i = 0; i < values.Count-1;i+=2){
                pos1.Add(new Vector2(float.Parse(values[i].Value),float.Parse(values[i+1].Value)));
            }
            pos.Add(pos1);
        }
        if(to_center){
            float xmin = 100; float ymin = 100; float xmax = -100; float ymax = -100;
            foreach(List<Vector2> a in pos){
                foreach(Vector2 b in a){
                    xmax = Mathf.Max(xmax, b.x);
                    ymax = Mathf.Max(ymax, b.y);
                    xmin = Mathf.Min(xmin, b.x);
                    ymin = Mathf.Min(ymin, b.y);
                }
            }
            Vector2 center = new Vector2((xmin+xmax)/2,(ymin+ymax)/2);
            foreach(List<Vector2> k in pos){
                for(int i = 0; i < k.Count;i++){k[i] = k[i] - center;}
            }
        }
        return pos;
    }
    /// <summary>
    /// Three copies of the shape, each scaled into a 0.45 box, placed top-centre, bottom-left and
    /// bottom-right. Scale_to returns new lists, so the input is not changed.
    /// </summary>
    public static List<List<Vector2>> Triple(List<List<Vector2>> pos){
        float maxx = 0; float maxy = 0;
        foreach(var k in pos){
            foreach(var k2 in k){
                        maxx = Mathf.Max(maxx, Mathf.Abs(k2.x));
                        maxy = Mathf.Max(maxy, Mathf.Abs(k2.y));
                        
            }
        }
        List<List<Vector2>> pos1 = Scale_to(pos,maxx,maxy,new Vector2(0.45f,0.45f),new Vector2(0,+0.27f));
        var pos2 = Scale_to(pos,maxx,maxy,new Vector2(0.45f,0.45f),new Vector2(-0.27f,-0.27f));
       var pos3 = Scale_to(pos,maxx,maxy,new Vector2(0.45f,0.45f),new Vector2(+0.27f,-0.27f));
       pos1.AddRange(pos2);
       pos1.AddRange(pos3);
        return pos1;
    }
    /// <summary>
    /// Four copies scaled into 0.45 boxes, one at each corner.
    /// </summary>
    public static List<List<Vector2>> Quad(List<List<Vector2>> pos){
        float maxx = 0; float maxy = 0;
        foreach(var k in pos){
            foreach(var k2 in k){
                        maxx = Mathf.Max(maxx, Mathf.Abs(k2.x));
                        maxy = Mathf.Max(maxy, Mathf.Abs(k2.y));
            }
        }
        var pos1 = Scale_to(pos,maxx,maxy,new Vector2(0.45f,0.45f),new Vector2(+0.27f,0.27f));
        var pos2 = Scale_to(pos,maxx,maxy,new Vector2(0.45f,0.45f),new Vector2(-0.27f,-0.27f));
        var pos3 = Scale_to(pos,maxx,maxy,new Vector2(0.45f,0.45f),new Vector2(+0.27f,-0.27f));
        var pos4 = Scale_to(pos,maxx,maxy,new Vector2(0.45f,0.45f),new Vector2(-0.27f,0.27f));
        pos1.AddRange(pos2);
        pos1.AddRange(pos3);
        pos1.AddRange(pos4);
        return pos1;
    }   
    /// <summary>
    /// Two copies side by side, each 0.45 wide and 0.5 tall.
    /// </summary>
    public static List<List<Vector2>> Double(List<List<Vector2>> pos){
        float maxx = 0; float maxy = 0;
        foreach(var k in pos){
            foreach(var k2 in k){
                        maxx = Mathf.Max(maxx, Mathf.Abs(k2.x));
                        maxy = Mathf.Max(maxy, Mathf.Abs(k2.y));
                        
            }
        }
        var pos1 = Scale_to(pos,maxx,maxy,new Vector2(0.45f,0.5f),new Vector2(-0.27f,0));
        List<List<Vector2>> pos2 = Scale_to(pos,maxx,maxy,new Vector2(0.45f,0.5f),new Vector2(0.27f,0));
        pos1.AddRange(pos2);
        return pos1;
    }
        /// <summary>
        /// One copy scaled into the same 0.45×0.5 box that Double uses, centred.
        /// </summary>
        public static List<List<Vector2>> Shrink(List<List<Vector2>> pos){
        float maxx = 0; float maxy = 0;
        foreach(var k in pos){
            foreach(var k2 in k){
                        maxx = Mathf.Max(maxx, Mathf.Abs(k2.x));
                        maxy = Mathf.Max(maxy, Mathf.Abs(k2.y));
                        
            }
        }
        return Scale_to(pos,maxx,maxy,new Vector2(0.45f,0.5f),new Vector2(0,0));
    }
    /// <summary>
    /// Two copies stacked, the first placed lower, each 0.45 wide and 0.5 tall.
    /// </summary>
    public static List<List<Vector2>> VerticalDouble(List<List<Vector2>> pos){
        float maxx = 0; float maxy = 0;
        foreach(var k in pos){
            foreach(var k2 in k){
                        maxx = Mathf.Max(maxx, Mathf.Abs(k2.x));
                        maxy = Mathf.Max(maxy, Mathf.Abs(k2.y));
                        
            }
        }
        var pos1 = Scale_to(pos,maxx,maxy,new Vector2(0.45f,0.5f),new Vector2(0,-0.27f));
        List<List<Vector2>> pos2 = Scale_to(pos,maxx,maxy,new Vector2(0.45f,0.5f),new Vector2(0,0.27f));
        pos1.AddRange(pos2);
        return pos1;
    }
/// <summary>
/// Returns new lists with every point divided by one factor and shifted by offset. The factor fits
/// a shape of half-size maxx by maxy inside a resize_to box while keeping its aspect, e.g. maxx =
/// maxy = 1 with resize 0.45 divides by about 4.44, so [-1,1] becomes [-0.225,0.225].
/// </summary>
public static List<List<Vector2>> Scale_to(List<List<Vector2>> pos,float maxx,float maxy,Vector2 resize_to = default(Vector2) ,Vector2 offset = default(Vector2),bool log = false){
    var new_pos = new List<List<Vector2>> {};
    // A zero size in either axis is treated as 1, which also covers the default argument.
    if(resize_to.x == 0){resize_to.x = 1;}
    if(resize_to.y == 0){resize_to.y = 1;}
    // The larger of the two ratios wins, so the tighter axis sets the scale and the other axis
    // keeps proportion.
    float max_distance = Mathf.Max(maxx*2/(resize_to.x),maxy*2/(resize_to.y));
    foreach (var pos1 in pos){
        var pos2 = new List<Vector2>{};
        for (int i=0;i<pos1.Count;i++){
            if(log){Debug.Log(pos1[i] + " " + max_distance + " " + (pos1[i]/max_distance) + offset);}
            pos2.Add(pos1[i]/max_distance + offset);
        }
        new_pos.Add(pos2);
        
    }
    return new_pos;
}
/// <summary>
/// Mirrors points in place and returns the same list object.
/// </summary>
public static List<List<Vector2>> Flip(List<List<Vector2>> v, FlipType f = FlipType.None)
    {
            foreach (List<Vector2> subList in v)
        {
            for (int i = 0; i < subList.Count; i++)
            {
                float x = subList[i].x;
                float y = subList[i].y;

                if (f == FlipType.Horizontal || f == FlipType.Both)
                    x = -x;
                if (f == FlipType.Vertical || f == FlipType.Both)
                    y = -y;

                subList[i] = new Vector2(x, y);
            }
        }
        return v;
    }
/// <summary>
/// True when all strokes together hold 5 or more points.
/// </summary>
public static bool IsComplex(List<List<Vector2>> v){
    int m = 0;
foreach (List<Vector2> subList in v)
        {
            m += subList.Count;
        }
    return (m>=5);
}
public static float Cross(Vector2 v1, Vector2 v2){
    return v1.x * v2.y - v1.y * v2.x;
}
/// <summary>
/// Tells whether two segments touch, using the cross-product parameters t and u along each segment.
/// </summary>
public static bool LineOverlap(Vector2 start1, Vector2 end1, Vector2 start2, Vector2 end2) {
        // Checks only the bounding box of a-b, which is used in the parallel case below.
        bool IsPointOnSegment(Vector2 p, Vector2 a, Vector2 b) {
            return p.x >= Mathf.Min(a.x, b.x) && p.x <= Mathf.Max(a.x, b.x) &&
                   p.y >= Mathf.Min(a.y, b.y) && p.y <= Mathf.Max(a.y, b.y);
        }

        Vector2 r = end1 - start1;
        Vector2 s = end2 - start2;
        // rxs near zero means the segments are parallel, and dividing by it below would blow up.
        float rxs = Cross(r, s);

        // 平行或共线
        if (Mathf.Abs(rxs) < 0.0001f) {
            // 检查共线重叠的情况（只要有一个端点落在另一个线段上）
            return IsPointOnSegment(start2, start1, end1) ||
                   IsPointOnSegment(end2, start1, end1) ||
                   IsPointOnSegment(start1, start2, end2) ||
                   IsPointOnSegment(end1, start2, end2);
        }

        // 不平行则交点解析
        Vector2 qp = start2 - start1;
        float t = Cross(qp, s) / rxs;
        float u = Cross(qp, r) / rxs;
        // Both parameters within [0,1] means the crossing lies on both segments, endpoints
        // included.
        return (t >= 0 && t <= 1 && u >= 0 && u <= 1);
    }
    public static void LogListList(List<List<Vector2>> v){
        Debug.Log("!!!");
        foreach (List<Vector2> subList in v)
        {
            foreach (Vector2 s in subList)
            {
              Debug.Log(s);  
            }
        }
    }
    /// <summary>
    /// True as soon as any segment between consecutive points in v1 touches one in v2. Strokes with
    /// a single point add no segments.
    /// </summary>
    public static bool OverLap(List<List<Vector2>> v1, List<List<Vector2>> v2,bool log = false){



        foreach (List<Vector2> subList in v1)
        {
            foreach (List<Vector2> subList2 in v2)
            {
                for(int i = 0 ; i<subList.Count-1 ; i++){
                    for(int j = 0 ; j<subList2.Count-1 ; j++){
                        if(LineOverlap(subList[i],subList[i+1],subList2[j],subList2[j+1])){
                            if(log){
                            Debug.Log(subList[i]+" "+subList[i+1]+" "+subList2[j]+" "+subList2[j+1]+" overlap");
                            }
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }
/// <summary>
/// Places two glyphs into one unit box. LeftRight and UpDown split the box between them, with a gap
/// of space; every other relation keeps the first full size and puts the second inside it, scaled
/// by rate. Both inputs are normalized in place first, so callers should pass copies.
/// </summary>
public static List<List<Vector2>> Pos_combine(List<List<Vector2>> pos1, List<List<Vector2>> pos2,PosRelation r, float rate = 0.5f, float space = 0.15f, Vector2 pos2_offset = default(Vector2),bool log = false,bool equalsize = false,bool in_large = false,bool in_small = false, bool in_small2 = false,bool cp1_center = true,bool cp2_center = true, bool extraspace = false,bool nospace = false,string word = "",bool left_large = false,bool right_large = false, bool lessspace = false){
        pos1 = Normalize(pos1,cp1_center);
        pos2 = Normalize(pos2,cp2_center); 
        //maximum of x,y distance
        float x1 = 0.01f; float y1 = 0.01f;
        // Half-extents start at 0.01 so a flat or empty stroke set never divides by zero below.
        foreach (var stroke in pos1){
            foreach(Vector2 point in stroke){
                x1 = Mathf.Max(x1, Mathf.Abs(point.x));
                y1 = Mathf.Max(y1, Mathf.Abs(point.y));
            }
        }
        float x2 = 0.01f; float y2 = 0.01f;
        foreach (var stroke in pos2){
            foreach(Vector2 point in stroke){
                x2 = Mathf.Max(x2, Mathf.Abs(point.x));
                y2 = Mathf.Max(y2, Mathf.Abs(point.y));
            }
        }
        // Later flags win: lessspace over nospace over extraspace.
        if(extraspace){space += 0.15f;}
        if(nospace){space = 0.05f;}
        if(lessspace){space = 0.1f;}
        if(r == PosRelation.LeftRight){
            float size1;float size2;
            if(!equalsize && !left_large && !right_large){
            // Without size flags the split follows the shapes: t is the ratio of their aspect
            // ratios, so two squares give rate 0.5 and height scale 0.5, and with space 0.15 each
            // gets width 0.425, centred at ∓0.2875.
            float t = x1/y1*y2/x2;
            rate = t/(1+t);
            size1 = size2 = Mathf.Min(rate/x1*y1,1);}else{
            // Fixed splits: left_large gives 65%, right_large 35%, and right_large wins when both
            // are set. equalsize alone keeps the passed rate.
            if(left_large){
                rate = 0.65f;
            }
            if(right_large){
                rate = 0.35f;
            }
                size1 = 1;
                size2 = 1;
            }
                float resize_x = rate*(1-space);float resize_x2 = (1-rate)*(1-space);
            pos1 = Scale_to(pos1,x1,y1,new Vector2(resize_x,size1),new Vector2(-0.5f+resize_x/2,0));
            pos2 = Scale_to(pos2,x2,y2,new Vector2(resize_x2,size2),new Vector2(0.5f-resize_x2/2,0)+pos2_offset);
            pos1.AddRange(pos2);
            // The combined shape is normalized again so the result spans the same range as a
            // single glyph.
            return Normalize(pos1,true);
        }else if(r == PosRelation.UpDown){
            float size1;float size2;
            if(!equalsize && !left_large && !right_large){
            // Same as LeftRight along y: the first glyph goes on top and the second below.
            float t = y1/x1*x2/y2;
            rate = t/(1+t);
            size1 = size2 = Mathf.Min(rate/y1*x1,1);}else{
            if(left_large){
                rate = 0.65f;
            }
            if(right_large){
                rate = 0.35f;
            }  
                size1 = 1;
                size2 = 1;
            }
                float resize_y = rate*(1-space);float resize_y2 = (1-rate)*(1-space);
            pos1 = Scale_to(pos1,x1,y1,new Vector2(size1,resize_y),new Vector2(0,0.5f-resize_y/2));
            pos2 = Scale_to(pos2,x2,y2,new Vector2(size2,resize_y2),new Vector2(0,-0.5f+resize_y2/2)+pos2_offset);
            pos1.AddRange(pos2);
            return Normalize(pos1,true);
        }else{
            // Overlap draws both at full size; in_large, in_small and in_small2 set fixed inner
            // sizes; otherwise the rate argument is used.
            if(r == PosRelation.OverLap){
            rate = 1;
            }else if(in_large){
            rate = 0.7f;            
            }else if(in_small){
            rate = 0.4f;
            }else if(in_small2){
            rate = 0.25f;
            }
            float outer_w = 1;
            float inner_w = rate;
            float outer_h = 1;
            float inner_h = rate;
            pos1 = Scale_to(pos1,x1,y1,new Vector2(outer_w,outer_h),Vector2.zero);
            Vector2 direction = Vector2.zero;
            if(r == PosRelation.Out_UpRight){direction = new Vector2(1,1);}
            if(r == PosRelation.Out_UpLeft){direction = new Vector2(-1,1);}
            if(r == PosRelation.Out_DownLeft){direction = new Vector2(-1,-1);}
            if(r == PosRelation.Out_DownRight){direction = new Vector2(1,-1);}
            if(r == PosRelation.Out_Down){direction = new Vector2(0,-1);}
            if(r == PosRelation.Out_Up){direction = new Vector2(0,1);}
            if(r == PosRelation.Out_Left){direction = new Vector2(-1,0);}
            if(r == PosRelation.Out_Right){direction = new Vector2(1,0);}
            // direction*(1-rate)/2 pushes the inner box flush to that side or corner: Out_UpRight at
            // rate 0.5 gives the offset (0.25, 0.25), and Out_In stays centred. Unlike the split
            // branches, this result is not renormalized.
            pos1.AddRange(Scale_to(pos2,x2,y2,new Vector2(inner_w,inner_h),direction*(1-rate)/2+pos2_offset));
            return pos1;
        }
    }
    
    /// <summary>
    /// Makes new stroke lists. Vector2 is a struct, so the points are copied too and the copy can
    /// be edited freely.
    /// </summary>
    public static List<List<Vector2>> Copy(List<List<Vector2>> list){
        List<List<Vector2>> newlist = new List<List<Vector2>>();
        foreach(List<Vector2> k in list){
            newlist.Add(new List<Vector2>(k));
        }
        return newlist;
    }
    /// <summary>
    /// Scales so the larger bounding-box side spans 2 and, with recenter, centres the shape: x∈[0,4],
    /// y∈[0,2] becomes x∈[-1,1], y∈[-0.5,0.5]. Sides under 0.1 count as 0.1. Edits the given lists
    /// in place.
    /// </summary>
    public static List<List<Vector2>> Normalize(List<List<Vector2>> list,bool recenter = true){
        float maxx = -100; float maxy = -100; float minx = 100; float miny = 100;
        foreach(List<Vector2> k in list){
            foreach(Vector2 p in k){
                maxx = Mathf.Max(maxx,p.x);
                maxy = Mathf.Max(maxy,p.y);
                minx = Mathf.Min(minx,p.x);
                miny = Mathf.Min(miny,p.y);
            }
        }
                
        // size is half of the larger side, so dividing by it makes that side span 2.
        float w = Mathf.Max((maxx - minx),0.1f); float h = Mathf.Max((maxy - miny),0.1f); float size = Mathf.Max(w,h)/2;
        Vector2 center = new Vector2(maxx+minx,maxy+miny)/2;
        if(recenter){
        foreach(List<Vector2> k in list){
            for(int i = 0 ; i < k.Count ; i++){
                k[i] = (k[i] - center)/size;
            }
        }
        }else{
        foreach(List<Vector2> k in list){
            for(int i = 0 ; i < k.Count ; i++){
                k[i] = k[i]/size;
            }
        }
        
        }
        return list;
    }
    /// <summary>
    /// Builds the strokes for a token. Known words come from their cached glyph unless init is set;
    /// number markers, "loop-N" and "&lt;glyph&gt;e&lt;n&gt;" forms are drawn here; anything else
    /// falls back to a fixed four-point stroke.
    /// </summary>
    public static List<List<Vector2>> StringToCharacter(string s, bool init = false){
        // A copy is returned so callers can transform it without changing the cached glyph.
        if(alien_text.ContainsKey(s) && !init){return(Copy(alien_text[s].GetCharacter()));}
                // Markers such as "(147)number" have no glyph and get the fallback shape.
                if(s.StartsWith("(")){return string_to_pos("-1 -1 -1 1 1 -1 1 1");}
        // "loop-N" is the loop glyph with N short bars under it, the k-th at y = (-3-k)/2, and
        // everything is then raised by N/4.
        if(s.Contains("loop-")){
            List<List<Vector2>> l = StringToCharacter("loop");
            int.TryParse(s.Replace("loop-",""), out int j);
            for(int k = 0; k < j; k++){
                List<Vector2> NN = new List<Vector2>();
                NN.Add(new Vector2(-3,-3-k)/2);
                NN.Add(new Vector2(3,-3-k)/2);
                l.Add(NN);
            }
            foreach(var l1 in l){
                for(int i = 0;i<l1.Count;i++){
                    l1[i] = l1[i] + (Vector2.up)*j/4;
                }
            }
            return l;
        }
        // "<glyph>e<n>" draws the part before 'e' plus |n| bars 6 wide, stacked upward from y = 3
        // for positive n or downward from y = -3 for negative n.
        if(s.Contains('e')){
            string[] val = s.Split('e');
            if(val.Length == 2 && int.TryParse(val[1],out int i1)){
                List<List<Vector2>> l = StringToCharacter(val[0]);
                // For "3e2" the bars sit at y = 3 and y = 4, and the whole figure is then lowered
                // by 0.5.
                if(i1 >= 1){
                    for(int count = 0; count<i1;count++){
                        List<Vector2> NN = new List<Vector2>();
                        NN.Add(new Vector2(-3,3+count));
                        NN.Add(new Vector2(3,3+count));
                        l.Add(NN);
                    }
                
                }else if(i1 <= -1){
                    for(int count = 0; count<-i1;count++){
                        List<Vector2> NN = new List<Vector2>();
                        NN.Add(new Vector2(-3,-3-count));
                        NN.Add(new Vector2(3,-3-count));
                        l.Add(NN);
                    }
                }
                foreach(var l1 in l){
                for(int i = 0;i<l1.Count;i++){
                        // The shift recentres the stacked bars: positive n lowers by (n-1)/2, and
                        // negative n raises by (-n-1)/2, so one bar causes no shift.
                        if(i1 > 0){l1[i] = l1[i] - (Vector2.up)*(i1-1)/2;}else{
                        l1[i] = l1[i] - (Vector2.up)*(i1+1)/2;
                        }
                }
                }
                return l;
            }
        }
        // Unmatched non-empty tokens are logged; the empty string falls back without a log.
        if(s!=""){
        Debug.Log(s+" notfound");
        }
        return string_to_pos("-1 -1 -1 1 1 -1 1 1");
    }
}
