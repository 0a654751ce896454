/*
 * Holds a path, a resource folder name and a private list of demo file names, one listed twice; it
 * defines no methods.
 */
using UnityEngine;
using System.Collections.Generic;
public class TxtLoader : MonoBehaviour
{
    public string path = "TextAsset";
    public string resourceFolder = "Resources/TxtData";
    
    List<string> demofiles = new List<string> { "newalien", "alieninfo", "demo", "alieninfo", "math0", "geometry", "creator", "game" };
    
}
