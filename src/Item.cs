/// <summary>
/// Inventory entry looked up by name, with optional info text and a visibility flag.
/// </summary>
public class Item
{
    public string name;
    public bool visible;
    public string info = "";

    public Item(string n, string i = "you cannot action do by this", bool b = true)
    {
        name = n;
        visible = b;
        info = i;
    }
}
