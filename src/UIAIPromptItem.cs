/*
 * One option chip: it sizes itself to its text, shows the text in both its off and on visuals, and
 * turns toggle changes into calls to the handlers set by UIAIPrompt.
 */
using BelraDor;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
public class UIAIPromptItem : MonoBehaviour
{
	[SerializeField]
	private Toggle toggle;
	[SerializeField]
	private TextMeshProUGUI contentTxt1;
	[SerializeField]
	private TextMeshProUGUI contentTxt2;
	public Action<bool, int, ResultAIImagePromptSingleC, int> OnRefreshEvent;
	public Action<int, ResultAIImagePromptC, ResultAIImagePromptSingleC> OnAddPromptEvent;
	public Action<int, ResultAIImagePromptC, ResultAIImagePromptSingleC> OnDecPromptEvent;
	private void Reset()
	{
		toggle = GetComponent<Toggle>();
		contentTxt1 = base.transform.Find("False/Text (TMP)").GetComponent<TextMeshProUGUI>();
		contentTxt2 = base.transform.Find("True/Text (TMP)").GetComponent<TextMeshProUGUI>();
	}

	internal void Init(int id, ResultAIImagePromptC prompt, ResultAIImagePromptSingleC content, bool selected, bool multiple)
	{
		Vector2 preferredValues = contentTxt1.GetPreferredValues(content.title);
		// Width is text width plus 24 with a floor of 96, and height is fixed at 32. Example: text
		// width 50 gives 74, raised to 96; width 100 gives 124.
		preferredValues += new Vector2(24f, 0f);
		if (preferredValues.x < 96f)
		{
			preferredValues += new Vector2(96f - preferredValues.x, 0f);
		}
		preferredValues = new Vector2(preferredValues.x, 32f);
		GetComponent<RectTransform>().sizeDelta = preferredValues;
		contentTxt1.text = content.title;
		contentTxt2.text = content.title;
		if (multiple)
		{
			// Without a group, several options of a multi-select prompt can be on together.
			toggle.group = null;
		}
		// Clearing listeners keeps a repeated Init from stacking handlers.
		toggle.onValueChanged.RemoveAllListeners();
		toggle.onValueChanged.AddListener(delegate(bool isOn)
		{
			// Unity's null check skips the call once this object is destroyed.
			if (!(this == null))
			{
				// The refresh runs before add or remove, and the index points just after this
				// item's group, where dependent prompts are inserted.
				OnRefreshEvent?.Invoke(isOn, id, content, transform.parent.GetSiblingIndex() + 1);
				if (isOn)
				{
					OnAddPromptEvent?.Invoke(id, prompt, content);
				}
				else
				{
					OnDecPromptEvent?.Invoke(id, prompt, content);
				}
			}
		});
		// Set after the listener is added, so a default selection goes through the same handlers
		// as a click.
		if (selected)
		{
			toggle.isOn = true;
		}
	}

	private void OnDisable()
	{
		// Switching off on disable removes this selection when its group is hidden or destroyed.
		toggle.isOn = false;
	}
}
