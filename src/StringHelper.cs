/*
 * Two string utilities: GetMaps turns comma-separated key=value pairs into a dictionary, and
 * SubString shortens a string in place.
 */
using System.Collections.Generic;

/// <summary>
/// 字符串工具
/// </summary>
public class StringHelper
{
    /// <summary>
    /// Pieces without exactly one '=' are skipped and the first value for a key wins:
    /// "a=1,b,a=2,c=x=y" gives only a mapped to "1". Spaces are not trimmed.
    /// </summary>
    public static Dictionary<string, string> GetMaps(string target)
    {
        Dictionary<string, string> maps = new Dictionary<string, string>();
        if (target == null || target == "")
        {
            return maps;
        }

        string[] t = target.Split(',');
        for (int i = 0; i < t.Length; i++)
        {
            if (t[i] == null || t[i] == "")
            {
                continue;
            }

            string[] t2 = t[i].Split('=');
            if (t2.Length == 2)
            {
                if (!maps.ContainsKey(t2[0]))
                {
                    maps.Add(t2[0], t2[1]);
                }
            }
        }
        return maps;
    }

    /// <summary>
    /// Cuts oldstr to its first n characters; null or short strings stay as they are.
    /// </summary>
    public static void SubString(ref string oldstr, int n = 5)
    {
        if (oldstr == null)
        {
            return;
        }

        if (oldstr.Length <= n)
        {
            return;
        }

        oldstr = oldstr.Substring(0, n);
    }
}
