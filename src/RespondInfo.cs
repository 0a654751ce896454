/*
 * Parses one comma-separated record into an input, an output and a list of conditions.
 */
using System.Collections.Generic;
public class RespondInfo
{
    public string input;
    public string output;
    public List<string> cond;
    public RespondInfo(string info)
    {
        string[] fields = info.Split(',');
        cond = new List<string>();
        int i = 0;
        foreach (string field in fields)
        {
            // Blank fields are skipped without advancing the count: "hi, ,hello,a,b" gives input
            // hi, output hello and conditions a and b; with fewer than two non-blank fields output
            // stays null.
            if (field.Trim() != "")
            {
                i++;
                if (i == 1)
                {
                    input = field.Trim();
                }
                if (i == 2)
                {
                    output = field.Trim();
                }
                if (i >= 3)
                {
                    cond.Add(field.Trim());
                }
            }
        }
    }
}
