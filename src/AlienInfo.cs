/*
 * Describes one entry of the alien vocabulary and lazily builds its glyph as a list of strokes,
 * each a list of 2D points. GetCharacter picks a construction from characterstruct. The
 * single-component structures transform the first component's glyph. Any other structure merges
 * the glyphs of the first two components, using flags read from single letters in struct_modifier.
 * The result is cached in character, so later calls return it without rebuilding.
 */
using System.Collections.Generic;
using UnityEngine;

public class AlienInfo
{
    public string word;
    public List<string> meaning;
    public List<List<Vector2>> character;
    public PosRelation characterstruct;
    public List<string> component;
    public string struct_modifier;
    public string rename; //depreciated
    public List<string> example;
    public List<string> wordtype;
    public List<string> category; //depreciated
    public string redirect;
    public Dictionary<string,int> category_depth; //depreciated
    public List<string> radicial;



    /// <summary>
    /// Builds a debug summary with three lines: the word and its meanings, then the category list,
    /// then each category_depth entry as name:depth. meaning, category and category_depth are all
    /// read directly, so all three must be set.
    /// </summary>
    public override string ToString(){

        string text = word+": ";
        foreach (var m in meaning)
        {
            text +=m+" ";
        }
        text += "\n";
        foreach (var c in category)
        {
            text +=c+" ";
        }
        text += "\n";
        foreach (var key in category_depth.Keys)
        {
            text +=key+":"+category_depth[key].ToString()+" ";
        }
        return text;
    }

    public List<List<Vector2>> GetCharacter(){
        // Builds only when nothing is cached, so a glyph assigned from outside is returned
        // unchanged.
        if(character == null){

            // Exponent is the one structure whose result is not stored, so it is rebuilt from the
            // word itself on every call.
            if(characterstruct == PosRelation.Exponent)
            {
                return Global.StringToCharacter(word, true);
            }
            else if(characterstruct == PosRelation.Single || characterstruct == PosRelation.Solid)
            {
                // Here component[0] is parsed as a stored point string, and a "!" in this entry's
                // own modifier passes false as the second argument.
                if(struct_modifier.Contains("!")){
                    character = Global.string_to_pos(component[0],false);
                }
                else
                    character = Global.string_to_pos(component[0]);
                return character;
            }
            else if(characterstruct == PosRelation.Double)
            {
                character = Global.Double(Global.StringToCharacter(component[0],false));
                return character;
            }
            else if(characterstruct == PosRelation.VerticalDouble)
            {
                character = Global.VerticalDouble(Global.StringToCharacter(component[0],false));
                return character;
            }
            else if(characterstruct == PosRelation.Triple)
            {
                character = Global.Triple(Global.StringToCharacter(component[0],false));
                return character;
            }
            else if(characterstruct == PosRelation.Quad)
            {
                character = Global.Quad(Global.StringToCharacter(component[0],false));
                return character;
            }
            else if(characterstruct == PosRelation.Rotate)
            {
                character = Global.Flip(Global.StringToCharacter(component[0],false), FlipType.Both);
                return character;
            }
            else if(characterstruct == PosRelation.LRFlip)
            {
                character = Global.Flip(Global.StringToCharacter(component[0],false), FlipType.Horizontal);
                return character;
            }
            else if(characterstruct == PosRelation.UDFlip)
            {
                character = Global.Flip(Global.StringToCharacter(component[0],false), FlipType.Vertical);
                return character;
            }
            else if(characterstruct == PosRelation.Shrink)
            {
                character = Global.Shrink(Global.StringToCharacter(component[0],false));
                return character;
            }


            // Every other structure combines two components. Both must already be keys of
            // Global.alien_text, because their own modifiers are read below; if either is missing,
            // the fixed fallback shape is used.
            if(Global.alien_text.ContainsKey(component[0]) && Global.alien_text.ContainsKey(component[1])){
                try
                {
                    
                    // Each flag is one modifier letter of this entry. For the offset, "x" gives
                    // 0.05 * Vector2.down = (0, -0.05), and any other modifier gives the zero
                    // vector. The two flags taken from the components' own modifiers are true
                    // unless that component's modifier contains "!".
                    character = Global.Pos_combine(Global.StringToCharacter(component[0],false)
                                                  ,Global.StringToCharacter(component[1],false)
                                                  ,characterstruct
                                                  ,0.5f
                                                  ,0.15f
                                                  ,((struct_modifier.Contains("x")?0.05f:0) *Vector2.down)
                                                  ,false
                                                  ,struct_modifier.Contains("="), struct_modifier.Contains("+"), struct_modifier.Contains("-"), struct_modifier.Contains("x")
                                                  ,!Global.alien_text[component[0]].struct_modifier.Contains("!") ,!Global.alien_text[component[1]].struct_modifier.Contains("!")
                                                  ,struct_modifier.Contains("s"),struct_modifier.Contains("n")
                                                  ,word
                                                  ,struct_modifier.Contains("l"),struct_modifier.Contains("r"), struct_modifier.Contains("z"));
                }
                catch (System.Exception e)
                {
                    // A failure is logged with the word and replaced by the fallback shape, which
                    // is then cached, so the failing combination is not retried on later calls.
                    Debug.Log(word+" "+e);
                    character = Global.string_to_pos("-1 -1 -1 1 1 -1 1 1");
                }
            }
            else    
            {
                // Logs which of the two components is absent from the dictionary before caching
                // the same fallback shape.
                Debug.Log(word+" not a word "+component[0]+"&"+component[1]+" has1 "+Global.alien_text.ContainsKey(component[0]).ToString()+"has2 "+Global.alien_text.ContainsKey(component[1]).ToString());
                character = Global.string_to_pos("-1 -1 -1 1 1 -1 1 1");
            }
        }
        return character;
    }

}
