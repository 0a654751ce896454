using UnityEngine;
using System;
using System.Collections.Generic;
public class RespondInfo
{
    public string input;
    public string output;
    public List<string> cond;
    /// <summary>
    /// Comma-separated fields: the first non-blank is input, the second is output, the rest are
    /// conditions. Blank fields do not take a position. With fewer fields, input or output stays
    /// null.
    /// </summary>
    public RespondInfo(string info)
    {
        string[] listwords = info.Split(',');
        cond = new List<string>();
        int i = 0;
        foreach (string word in listwords)
        {
            if (word.Trim() != "")
            {
                i++;
                if (i == 1)
                {
                    input = word.Trim();
                }
                if (i == 2)
                {
                    output = word.Trim();
                }
                if (i >= 3)
                {
                    cond.Add(word.Trim());
                }
            }
        }
    }
}
