/*
 * List item that carries one string. SetData stores it and copies it into every assigned Text, and
 * GetData returns the stored value.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIEventItemText: UIEventItem
{
    [SerializeField] private List<Text> texts;

    private string str = "";

    public void SetData(string s)
    {
        str = s;
        if (texts != null)
        {
            for (int i = 0; i < texts.Count; i++)
            {
                texts[i].text = s;
            }
        }
    }

    public string GetData()
    {
        return str;
    }
}
