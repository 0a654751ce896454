/// <summary>
/// Unity asset that stores a content string and a file name.
/// </summary>
public class Encrypted : UnityEngine.ScriptableObject
{
    public string content;
    public string filename;
}
