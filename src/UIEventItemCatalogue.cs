/*
 * Catalogue entry item. It applies the selection state, keeps the class index and catalogue, and
 * writes the same label with ellipsis into every assigned Text.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Config;

public class UIEventItemCatalogue : UIEventItem
{
    [SerializeField] private List<Text> texts;

    private int class_index;
    private Catalogue data;
    public void Init(bool b_selected, int class_index, Catalogue cata, string info)
    {
        Init(b_selected);
        this.class_index = class_index;
        this.data = cata;
        // A null list and null entries are skipped.
        if (texts != null)
        {
            for (int i = 0; i < texts.Count; i++)
            {
                if (texts[i] == null)
                {
                    continue;
                }
                texts[i].SetTextWithEllipsis(info);
            }
        }

    }
}
