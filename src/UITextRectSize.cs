/*
 * Sets target_rect's width to the text's preferred width plus the left and right margins, and
 * shifts each text in text_group so it stays centred between unequal margins. It runs in Awake and
 * can be called again after the text changes.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UITextRectSize : MonoBehaviour
{
    [SerializeField] private RectTransform target_rect;
    [SerializeField] private Text text;
    [SerializeField] private List<Text> text_group;
    [SerializeField] private float min_length = 40;
    [SerializeField] private float max_length = 200;
    [SerializeField] private float margin_left = 8;
    [SerializeField] private float margin_right = 18;

    void Awake()
    {
        Init();
    }

    public void Init()
    {
        // Stops the division below from using a zero scale.
        if (target_rect.localScale.x == 0)
        {
            return;
        }
        // Converts the text width into target_rect's units; text scale 0.5, target scale 1 and a
        // preferred width of 100 give 50 + 8 + 18 = 76.
        float scale = text.transform.localScale.x / target_rect.localScale.x;

        string str = text.text;
        var set = text.GetGenerationSettings(text.rectTransform.rect.size);
        var generation = new TextGenerator();
        var width = generation.GetPreferredWidth(str, set);

        var ori_size = target_rect.sizeDelta;
        target_rect.sizeDelta = new Vector2(width * scale + margin_left + margin_right, ori_size.y);

        if (text_group != null)
        {
            for (int i = 0; i < text_group.Count; i++)
            {
                var t = text_group[i]?.GetComponent<RectTransform>();
                if (t != null)
                {
                    // With the default margins the shift is (8 - 18) / 2 = -5, and y is reset to
                    // 0.
                    t.anchoredPosition = new Vector2((margin_left - margin_right) * 0.5f, 0);
                }
            }
        }
    }
}
