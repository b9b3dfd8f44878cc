/*
 * Sizes a prompt tag to its text: preferred width plus 24, at least 74 wide, always 30 tall. Text
 * 40 wide gives 74, and text 100 wide gives 124.
 */
using TMPro;
using UnityEngine;

public class UIAIToolResultPromptItem : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI txt;

    public void Init(string prompt)
    {
        txt.text = prompt;
        RectTransform rectTransform = GetComponent<RectTransform>();

        Vector2 preferred = txt.GetPreferredValues(prompt);
        preferred = preferred + new Vector2(24, 0);             //文字水平增加24限制

        if (preferred.x < 74) { preferred = preferred + new Vector2(74 - preferred.x, 0); } //提示设置最小宽度74
        preferred = new Vector2(preferred.x, 30);               //提示设置固定高度30
        rectTransform.sizeDelta = preferred;
    }
}
