/*
 * Keeps the user's selected options, grouped by (id, prompt), and mirrors them as removable chips
 * under inputParent. UIAIPrompt feeds it through the add and remove handlers and
 * AddRequired/DecRequired, and chip delete buttons call OnDeleteEvent back to UIAIPrompt. On
 * submit it checks that every required prompt has a selection, builds result and raises
 * OnSubmitEvent. Video setting changes update a label, query the price, and are passed on through
 * OnValueChangeEvent.
 */
using BelraDor;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
public class UIAIToolInput : MonoBehaviour
{
	[SerializeField]
	private Transform inputParent;
	[SerializeField]
	private Transform inputPrefab;
	[SerializeField]
	private Button submitBtn;
	[SerializeField]
	private Button videoSetBtn;
	[SerializeField]
	private TextMeshProUGUI videoSetTxt;
	[SerializeField]
	private UIAIToolVideoSet videoSet;
	[SerializeField]
	private UIAIToolModelSet modelSet;
	[SerializeField]
	private TextMeshProUGUI priceTxt;
	[SerializeField]
	private CanvasGroup canvasGroup;
	public Action<string, string> OnDeleteEvent;
	public Action<string, int> OnValueChangeEvent;
	public Action<(string title, string content)?> OnSubmitEvent;
	public Func<Task<string>> OnQueryPriceEvent;
	private Dictionary<(int id, ResultAIImagePromptC prompt), List<ResultAIImagePromptSingleC>> selectedPromptDic;
	private float? price;
	/// <summary>
	/// Stays null until a submit succeeds, and Clear resets it.
	/// </summary>
	public (string title, string content)? result;
	private List<(int id, string title)> requireds;
	private void Start()
	{
		videoSet.OnValueChangeEvent = async delegate(string resolution, int duration)
		{
			string qualityLabel = "";
			// Resolutions other than the two listed give an empty quality label.
			switch (resolution)
			{
			case "480p":
				qualityLabel = "高清";
				break;
			case "720p":
				qualityLabel = "超清";
				break;
			}
			videoSetTxt.text = $"{qualityLabel}<color=#DCDEE9>丨</color>{duration}秒";
			// The label is updated before the price query is awaited, so it changes even while the
			// price is pending.
			string content = await OnQueryPriceEvent?.Invoke();
			RefreshPrice(content);
			OnValueChangeEvent?.Invoke(resolution, duration);
		};
		submitBtn.onClick.AddListener(FuncSubmitClick);
		videoSetBtn.onClick.AddListener(delegate
		{
			videoSet.Show();
		});
	}

	/// <summary>
	/// Stops at the first required prompt with no selection and shows a hint with that prompt's
	/// title. Otherwise option titles are joined with commas and contents are joined with no
	/// separator. Example: options "a"/"x" and "b"/"y" give ("a,b", "xy").
	/// </summary>
	private void FuncSubmitClick()
	{
		List<int> selectedIds = new List<int>();
		if (selectedPromptDic != null)
		{
			foreach (var key in selectedPromptDic.Keys)
			{
				selectedIds.Add(key.id);
			}
		}
		foreach (var requird in requireds)
		{
			if (!selectedIds.Contains(requird.id))
			{
				Manager.ManagerMessage.Get().HintInfoViewFormat(Manager.ELanguageCode.e_Code290, requird.title, 3f);
				return;
			}
		}
		string titles = "";
		string contents = "";
		if (selectedPromptDic != null)
		{
			foreach (var key2 in selectedPromptDic.Keys)
			{
				foreach (ResultAIImagePromptSingleC item in selectedPromptDic[key2])
				{
					if (!string.IsNullOrEmpty(titles))
					{
						titles += ",";
					}
					titles += item.title;
					contents += item.content;
				}
			}
		}
		result = (titles, contents);
		OnSubmitEvent?.Invoke(result);
	}

	public void AddRequired(int id, string title)
	{
		if (requireds == null)
		{
			requireds = new List<(int, string)>();
		}
		// The same (id, title) pair is stored only once.
		if (!requireds.Contains((id, title)))
		{
			requireds.Add((id, title));
		}
	}

	public void DecRequired(int id, string title)
	{
		if (requireds == null)
		{
			requireds = new List<(int, string)>();
		}
		if (requireds.Contains((id, title)))
		{
			requireds.Remove((id, title));
		}
	}

	private void RefreshInput()
	{
		// Every chip is hidden first, then reused in order starting at child index 1, so the child
		// at index 0 stays hidden. New chips are instantiated only when the existing children run
		// out.
		for (int i = 0; i < inputParent.childCount; i++)
		{
			inputParent.GetChild(i).gameObject.SetActive(false);
		}
		if (selectedPromptDic == null || selectedPromptDic.Count == 0)
		{
			return;
		}
		int childIndex = 1;
		foreach (KeyValuePair<(int id, ResultAIImagePromptC prompt), List<ResultAIImagePromptSingleC>> entry in selectedPromptDic)
		{
			foreach (ResultAIImagePromptSingleC single in selectedPromptDic[entry.Key])
			{
				UIAIToolInputItem inputItem = ((childIndex < inputParent.childCount) ? inputParent.GetChild(childIndex) : UnityEngine.Object.Instantiate(inputPrefab, inputParent)).GetComponent<UIAIToolInputItem>();
				inputItem.OnDeleteEvent = OnDeleteEvent;
				inputItem.Init(entry.Key.prompt, single);
				inputItem.gameObject.SetActive(true);
				childIndex++;
			}
		}
	}

	public void OnAddPromptEvent(int id, ResultAIImagePromptC prompt, ResultAIImagePromptSingleC content)
	{
		if (selectedPromptDic == null)
		{
			selectedPromptDic = new Dictionary<(int, ResultAIImagePromptC), List<ResultAIImagePromptSingleC>>();
		}
		if (!selectedPromptDic.ContainsKey((id, prompt)))
		{
			selectedPromptDic.Add((id, prompt), new List<ResultAIImagePromptSingleC>());
		}
		// The same option added twice is stored twice.
		selectedPromptDic[(id, prompt)].Add(content);
		RefreshInput();
	}

	public void OnDecPromptEvent(int id, ResultAIImagePromptC prompt, ResultAIImagePromptSingleC content)
	{
		if (selectedPromptDic == null)
		{
			selectedPromptDic = new Dictionary<(int, ResultAIImagePromptC), List<ResultAIImagePromptSingleC>>();
		}
		if (!selectedPromptDic.ContainsKey((id, prompt)))
		{
			return;
		}
		if (selectedPromptDic[(id, prompt)].Contains(content))
		{
			selectedPromptDic[(id, prompt)].Remove(content);
		}
		// An emptied entry is dropped, so the submit check no longer counts that prompt as
		// selected.
		if (selectedPromptDic[(id, prompt)].Count == 0)
		{
			selectedPromptDic.Remove((id, prompt));
		}
		RefreshInput();
	}

	public void Clear()
	{
		result = null;
		selectedPromptDic = null;
		// requireds is reset to an empty list rather than null, so the submit check can iterate
		// it.
		requireds = new List<(int, string)>();
		RefreshInput();
	}

	internal void Init()
	{
		Clear();
		// Re-enables submit, which Disable turns off.
		submitBtn.interactable = true;
	}

	internal void Disable()
	{
		submitBtn.interactable = false;
	}

	public void RefreshPrice(string content)
	{
		priceTxt.text = content;
	}

	public (string resolution, int duration) GetVideoSetConfig()
	{
		return videoSet.GetConfig();
	}

	public void SetVideoSetConfig(int duration, string resolution)
	{
		// Takes duration first but passes resolution first to the video settings.
		videoSet.SetConfig(resolution, duration);
	}

	public (int pbr, string material) GetModelSetConfig()
	{
		return modelSet.GetConfig();
	}

	public void SetModelSetConfig(int pbr, string material)
	{
		modelSet.SetConfig(pbr, material);
	}

	internal void OnNotEdit()
	{
		canvasGroup.alpha = 0.5f;
		canvasGroup.interactable = false;
	}

	internal void OnHasEdit()
	{
		canvasGroup.alpha = 1f;
		canvasGroup.interactable = true;
	}
}
