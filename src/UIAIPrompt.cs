/*
 * Builds the prompt option panel as a tree, where each prompt becomes a title row plus a toggle
 * group of options. On load it asks the GetAIPrompt callback for the prompt list and shows only
 * the root prompts, those whose depend_id matches no id in the list. Items report toggle changes
 * through OnRefreshEvent, which removes rows revealed by that option and, when it is switched on,
 * inserts its dependent prompts right after the toggled group. Selections go to the UIAIToolInput
 * add and remove handlers, and the tool input's delete callback switches the matching toggle off
 * through uiToggles.
 */
using BelraDor;
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
public class UIAIPrompt : MonoBehaviour
{
	[SerializeField]
	private Transform parent;
	[SerializeField]
	private Transform titlePrefab;
	[SerializeField]
	private Transform groupPrefab;
	[SerializeField]
	private Transform itemPrefab;
	[SerializeField]
	private Transform requestPrompt;
	[SerializeField]
	private TextMeshProUGUI requestPromptTxt;
	[SerializeField]
	private CanvasGroup canvasGroup;
	public UIAIToolInput toolInput;
	[HideInInspector]
	public bool isDone;
	/// <summary>
	/// Supplied by the caller to fetch prompts; it gets the type, the isAgain flag and a completion
	/// callback taking a success flag and the prompt list.
	/// </summary>
	public Action<RequestAIImagePromptC.EType, bool, Action<bool, List<ResultAIImagePromptC>>> GetAIPrompt;
	public Action<int, ResultAIImagePromptC, ResultAIImagePromptSingleC> OnAddPromptEvent;
	public Action<int, ResultAIImagePromptC, ResultAIImagePromptSingleC> OnDecPromptEvent;
	private List<ResultAIImagePromptC> promptCs;
	/// <summary>
	/// Each row keeps the depend_id and depend_value of the prompt it shows, not the prompt's own
	/// id, so rows can be found by the parent option that revealed them.
	/// </summary>
	private List<(int id, string content, GameObject title, GameObject group)> promptUIs;
	/// <summary>
	/// Keyed by (prompt title, option title); a later option with the same pair replaces the
	/// earlier toggle.
	/// </summary>
	private Dictionary<(string title, string content), Toggle> uiToggles;
	public void Init(UIAIToolInput toolInput, RequestAIImagePromptC.EType type, bool isAgain)
	{
		// The tool input is cleared before its handlers are copied here, so a reload starts with
		// no selections and no required prompts.
		toolInput.Init();
		this.toolInput = toolInput;
		OnAddPromptEvent = toolInput.OnAddPromptEvent;
		OnDecPromptEvent = toolInput.OnDecPromptEvent;
		toolInput.OnDeleteEvent = OnDeleteEvent;
		if (promptUIs != null)
		{
			for (int i = 0; i < promptUIs.Count; i++)
			{
				// DestroyImmediate removes the old rows at once, so the sibling indices used when
				// inserting new rows do not count them.
				UnityEngine.Object.DestroyImmediate(promptUIs[i].title);
				UnityEngine.Object.DestroyImmediate(promptUIs[i].group);
			}
		}
		promptUIs = new List<(int, string, GameObject, GameObject)>();
		uiToggles = new Dictionary<(string, string), Toggle>();
		// If no fetch callback is set, nothing is built and isDone is left unchanged; on a failed
		// fetch the panel also stays empty.
		GetAIPrompt?.Invoke(type, isAgain, delegate(bool success, List<ResultAIImagePromptC> prompts)
		{
			if (success)
			{
				promptCs = prompts;
				List<int> idSet = promptCs.Select((ResultAIImagePromptC x) => x.id).ToList();
				// Example: ids 1, 2 and 3, where prompt 3 has depend_id 2 and the others have
				// depend_id 0, give roots 1 and 2.
				List<ResultAIImagePromptC> rootPrompts = (from x in promptCs
					where !idSet.Contains(x.depend_id)
					select x).ToList();
				InstantiateUI(rootPrompts, 1);
				isDone = true;
			}
		});
	}

	/// <summary>
	/// The title string is a comma-separated list of option titles; every toggle whose option title
	/// is in it is switched on, whatever prompt it belongs to, and none is switched off.
	/// </summary>
	internal void Init(UIAIToolInput toolInput, string title)
	{
		this.toolInput = toolInput;
		List<string> titleSet = new List<string>(title.Split(new char[1] { ',' }));
		List<KeyValuePair<(string, string), Toggle>> toggleEntries = uiToggles.ToList();
		for (int i = 0; i < toggleEntries.Count; i++)
		{
			KeyValuePair<(string, string), Toggle> entry = toggleEntries[i];
			string optionName = entry.Key.Item2;
			if (titleSet.Contains(optionName))
			{
				entry.Value.isOn = true;
			}
		}
	}

	/// <summary>
	/// Inserts a title and group pair for each prompt starting at sibling index, then moves index
	/// past the group. Example: index 1 puts title at 1, group at 2, and the next title at 3.
	/// </summary>
	private void InstantiateUI(List<ResultAIImagePromptC> prompts, int index = 1)
	{
		if (prompts == null || prompts.Count == 0)
		{
			return;
		}
		foreach (ResultAIImagePromptC prompt in prompts)
		{
			if (prompt.is_required == 1)
			{
				// Required prompts are registered so the tool input can block submit until each
				// has a selection.
				toolInput.AddRequired(prompt.id, prompt.title);
			}
			UIAIPromptTitle promptTitle = UnityEngine.Object.Instantiate(titlePrefab, parent).GetComponent<UIAIPromptTitle>();
			promptTitle.Init(prompt.title, prompt.is_required == 1);
			promptTitle.transform.SetSiblingIndex(index);
			promptTitle.gameObject.SetActive(true);
			Transform groupTransform = UnityEngine.Object.Instantiate(groupPrefab, parent);
			ToggleGroup toggleGroup = groupTransform.GetComponent<ToggleGroup>();
			groupTransform.SetSiblingIndex(promptTitle.transform.GetSiblingIndex() + 1);
			groupTransform.gameObject.SetActive(true);
			List<string> selectedSet = new List<string>();
			if (!string.IsNullOrEmpty(prompt.default_value))
			{
				// default_value lists option titles separated by '|'; those options start switched
				// on.
				selectedSet = new List<string>(prompt.default_value.Split(new char[1] { '|' }));
			}
			foreach (ResultAIImagePromptSingleC single in prompt.prompt_content)
			{
				UIAIPromptItem promptItem = UnityEngine.Object.Instantiate(itemPrefab, groupTransform).GetComponent<UIAIPromptItem>();
				Toggle toggle = promptItem.GetComponent<Toggle>();
				// The group is set before Init because Init clears it for multi-select prompts.
				toggle.group = toggleGroup;
				// Handlers are assigned before Init, since Init may switch the toggle on and fire
				// them at once.
				promptItem.OnRefreshEvent = OnRefreshEvent;
				promptItem.OnAddPromptEvent = OnAddPromptEvent;
				promptItem.OnDecPromptEvent = OnDecPromptEvent;
				promptItem.Init(prompt.id, prompt, single, selectedSet.Contains(single.title), prompt.is_multiple == 1);
				promptItem.gameObject.SetActive(true);
				if (uiToggles == null)
				{
					uiToggles = new Dictionary<(string, string), Toggle>();
				}
				if (uiToggles.ContainsKey((prompt.title, single.title)))
				{
					uiToggles.Remove((prompt.title, single.title));
				}
				uiToggles.Add((prompt.title, single.title), toggle);
			}
			if (promptUIs == null)
			{
				promptUIs = new List<(int, string, GameObject, GameObject)>();
			}
			promptUIs.Add((prompt.depend_id, prompt.depend_value, promptTitle.gameObject, groupTransform.gameObject));
			index = groupTransform.GetSiblingIndex() + 1;
		}
	}

	/// <summary>
	/// Finds the prompts that depend on the toggled option (same depend_id and depend_value), drops
	/// them from the required list and removes every row keyed to that pair. When isShow is true
	/// they are rebuilt at index, which the item sets just after its own group.
	/// </summary>
	private void OnRefreshEvent(bool isShow, int id, ResultAIImagePromptSingleC content, int index)
	{
		if (promptCs == null || promptCs.Count == 0)
		{
			return;
		}
		List<ResultAIImagePromptC> dependents = promptCs.FindAll((ResultAIImagePromptC x) => x.depend_id == id && x.depend_value == content.title);
		foreach (ResultAIImagePromptC item in dependents)
		{
			toolInput.DecRequired(item.id, item.title);
			// Walking backwards keeps the indices valid while RemoveAt shrinks the list.
			for (int i = promptUIs.Count - 1; i >= 0; i--)
			{
				(int id, string content, GameObject title, GameObject group) row = promptUIs[i];
				if (row.id == item.depend_id && row.content == item.depend_value)
				{
					// Deactivating runs OnDisable on the items in the group, which switches their
					// toggles off before the deferred Destroy takes effect.
					row.title.gameObject.SetActive(false);
					row.group.gameObject.SetActive(false);
					UnityEngine.Object.Destroy(row.title.gameObject);
					UnityEngine.Object.Destroy(row.group.gameObject);
					promptUIs.RemoveAt(i);
				}
			}
		}
		if (isShow)
		{
			InstantiateUI(dependents, index);
		}
	}

	public void OnDeleteEvent(string title, string content)
	{
		// Switching the toggle off fires its listener, which removes the selection from the tool
		// input and removes rows that depend on it.
		if (promptUIs != null && uiToggles.ContainsKey((title, content)))
		{
			uiToggles[(title, content)].isOn = false;
		}
	}

	internal void OnNotEdit()
	{
		// Dims the panel to half opacity and blocks input; OnHavEdit restores both.
		canvasGroup.alpha = 0.5f;
		canvasGroup.interactable = false;
	}

	internal void OnHavEdit()
	{
		canvasGroup.alpha = 1f;
		canvasGroup.interactable = true;
	}
}
