/*
 * A removable chip for one selected option: it stores the prompt title and option title, and its
 * delete button reports that pair to OnDeleteEvent.
 */
using BelraDor;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
public class UIAIToolInputItem : MonoBehaviour
{
	[SerializeField]
	private TextMeshProUGUI contentTxt;
	[SerializeField]
	private Button delBtn;
	public Action<string, string> OnDeleteEvent;
	private string title;
	private string content;
	private void Reset()
	{
		contentTxt = base.transform.Find("Text (TMP)").GetComponent<TextMeshProUGUI>();
		delBtn = base.transform.Find("delete").GetComponent<Button>();
	}

	private void Start()
	{
		// The listener reads the fields when clicked, so a chip reused by a later Init reports its
		// new pair.
		delBtn.onClick.AddListener(delegate
		{
			OnDeleteEvent?.Invoke(title, content);
		});
	}

	internal void Init(ResultAIImagePromptC prompt, ResultAIImagePromptSingleC content)
	{
		title = prompt.title;
		this.content = content.title;
		Vector2 preferredValues = contentTxt.GetPreferredValues(content.title);
		// Width is text width plus 52 with a floor of 96, and height is fixed at 32. Example: text
		// width 30 gives 82, raised to 96.
		preferredValues += new Vector2(52f, 0f);
		if (preferredValues.x < 96f)
		{
			preferredValues += new Vector2(96f - preferredValues.x, 0f);
		}
		preferredValues = new Vector2(preferredValues.x, 32f);
		GetComponent<RectTransform>().sizeDelta = preferredValues;
		contentTxt.text = content.title;
	}
}
