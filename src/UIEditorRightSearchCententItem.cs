/*
 * Fits a search result's text to a width by trimming it, and sets an item's labels, size and
 * anchored position.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIEditorRightSearchCententItem : UIEventItem
{
    [SerializeField]
    private RectTransform rect_text;
    [SerializeField]
    private Text text;
    [SerializeField]
    private RectTransform rect_item;
    [SerializeField]
    private List<Text> texts;
    /// <summary>
    /// Puts value in text and forces a layout rebuild so rect_text's width is current. If the text
    /// is wider than max_len, it drops the last character and recurses. value and len come back by
    /// ref, and once a cut string fits, it loses one more character to make room for a suffix.
    /// Empty input returns with nothing changed.
    /// </summary>
    public void TryText(float max_len, ref string value, ref float len,bool b_cut=false)
    {
        var count = value.Length;
        if (count <= 0)
        {
            return;
        }
        text.text = value;
        
        LayoutRebuilder.ForceRebuildLayoutImmediate(rect_text);
        len = rect_text.rect.width;
        if (len > max_len)
        {
            b_cut = true;
            count--;
            value=value.Substring(0, count);
            TryText(max_len,ref value, ref len, b_cut);
        }
        else
        {
            if (b_cut && count>0)
            {
                count--;
                value = value.Substring(0, count)+"��";
            }
        }

    }
    /// <summary>
    /// Writes info into each non-null label in texts, then applies the size and position.
    /// </summary>
    public void Init(string info, Vector2 pos, float width, float height)
    {
        if (texts != null)
        {
            for (int i = 0; i < texts.Count; i++)
            {
                if (texts[i] != null)
                {
                    texts[i].text = info;
                }
            }
        }
        this.rect_item.sizeDelta = new Vector2(width, height);
        this.rect_item.anchoredPosition = pos;
    }
}
