/*
 * Runs a text adventure. AdvGameState holds the inventory and the current Scene, and each Scene
 * supplies a title, a description and a list of Options whose actions change that state. A caller
 * picks an Option and invokes its Action with the state, and the action calls Move, AddItem,
 * RemoveItem or ShowText, which send every message through the Draw held in manager. Each scene
 * change through Move needs an item named "weapon"; the village options hand out a key, then the
 * weapon via the warehouse, in that order.
 */
using System.Collections.Generic;
using System;
using System.Linq;

public class AdvGameState
{
    /// <summary>
    /// Item does not override equality, so the set compares references: two Items with the same
    /// name can both be held, which is why lookups go by name.
    /// </summary>
    public HashSet<Item> Inventory { get; private set; }
    public Scene CurrentScene { get; set; }

    /// <summary>
    /// Must be assigned before any method that shows text, since ShowText calls it directly.
    /// </summary>
    public Draw manager;
    public int state;
    public int x;
    public int y;
    public string tag;

    public AdvGameState()
    {
        Inventory = new HashSet<Item>();
        // A new game starts at the title scene.
        CurrentScene = new StartAdv();
    }

    public void Move(Scene scene)
    {
        // The check is on the player, not the destination, so every Move is refused and
        // CurrentScene left unchanged until a weapon is held.
        if (!HasItem("weapon"))
        {
            ShowText("monster be out village you cannot leave without weapon");
            return;
        }
        CurrentScene = scene;
        ShowText("you move to " + scene.title(this));
        // tag is reset only on a successful move; a refused move leaves it as it was.
        tag = "";
    }

    public bool HasItem(string itemName)
    {
        // Matches by name, so any Item instance with that name counts.
        return Inventory.Any(i => i.name == itemName);
    }

    public void AddItem(Item item, string s = "")
    {
        Inventory.Add(item);
        // With a lead-in message s, the gain notice is appended to it as one text; with the
        // default empty s only the gain notice is shown.
        if (s != "")
        {
            ShowText(s + " newline you gain " + item.name);
            return;
        }
        ShowText("you gain " + item.name);
    }

    public void RemoveItem(string itemName)
    {
        // Removes only the first item found with that name; if none matches, nothing changes and
        // no text is shown.
        Item found = Inventory.FirstOrDefault(i => i.name == itemName);
        if (found != null)
        {
            Inventory.Remove(found);
            ShowText("you lose " + itemName);
        }
    }

    public void ShowText(string text)
    {
        manager.PushLeftText("explorer by word", text);
    }
}

/// <summary>
/// Base defaults are no options, a placeholder description and an empty title, so a subclass that
/// overrides nothing, like Capital, still renders.
/// </summary>
public abstract class Scene
{
    public virtual List<Option> GetOptions(AdvGameState gameState)
    {
        return (new List<Option>());
    }
    public virtual string GetDescription(AdvGameState gameState)
    {
        return ("empty place");
    }

    public virtual string title(AdvGameState gameState)
    {
        return ("");
    }


}

/// <summary>
/// tag labels the kind of choice ("move", "talk" or empty in the scenes here); Action receives the
/// live game state when the option is chosen.
/// </summary>
public class Option
{
    public string text; // Description of the option
    public string tag;
    public Action<AdvGameState> Action { get; private set; } // The action to perform when the option is selected

    public Option(string description, string ta, Action<AdvGameState> action)
    {
        tag = ta;
        text = description;
        Action = action;
    }
}

public class StartAdv : Scene
{
    public override string title(AdvGameState gameState)
    {
        return ("explorer by word");
    }
    public override string GetDescription(AdvGameState gameState)
    {
        return ("some time . dark tower appear in colddir newline many monster leave tower and attack by all direction newline mankind eager hero for defend newline you whether be this hero");
    }

    public override List<Option> GetOptions(AdvGameState gameState)
    {
        // The start option assigns CurrentScene directly, bypassing Move and its weapon check.
        return new List<Option>
        {
            new Option("start", "", gs => gs.CurrentScene = new Village())
        };
    }
}

public class Village : Scene
{
    public override string title(AdvGameState gameState)
    {
        return "village";
    }
    public override string GetDescription(AdvGameState gameState)
    {
        return ("you live in this village since you born");
    }

    public override List<Option> GetOptions(AdvGameState gameState)
    {

        // The warrior gives a key only when neither key nor weapon is held; the warehouse turns
        // the key into a weapon once; with the weapon, the hotdir option's Move to Capital
        // succeeds. The sailor gives the graph item, with its direction text as info, only on the
        // first talk.
        return new List<Option>
        {
            new Option("hotdir", "move", gs => gs.Move(new Capital())),
            new Option("warehouse", "", gs => { if (gs.HasItem("key")) { if (gs.HasItem("weapon")) { gs.ShowText("you find some food without taste"); } else { gs.AddItem(new Item("weapon"), "you picklock warehouse by key and find warrior de weapon"); } } else gs.ShowText("warehouse be close by lock"); }),
            new Option("sailor", "talk", gs => { if (gs.HasItem("graph")) gs.ShowText("sailor talk . if you unknow place . read sea graph"); else gs.AddItem(new Item("graph","capital de hotdir be village newline capital de colddir be dark tower newline capital de south be newline capital de north be land"), "sailor talk . take me de sea graph newline this can help you"); }),
            new Option("warrior", "talk", gs => { if (gs.HasItem("weapon")) gs.ShowText("warrior talk . me be old no for fight newline hope you kill monster by me de weapon"); else if (gs.HasItem("key"))  gs.ShowText("warrior talk . you cannot leave village without weapon newline take me de weapon from warehouse"); else gs.AddItem(new Item("key"), "warrior talk . you cannot leave village without weapon newline take me de weapon from warehouse"); }),
            new Option("farmer", "talk", gs => gs.ShowText("farmer talk . monster destroy me de farm newline me hope hero can prevent monster"))
        };
    }
        
}

public class Capital : Scene
{

}
