/*
 * Shows a prompt heading and toggles its required marker, which Reset looks up as a child named
 * "*".
 */
using UnityEngine;

using BelraDor;
using TMPro;
public class UIAIPromptTitle : MonoBehaviour
{
	[SerializeField]
	private TextMeshProUGUI titleTxt;
	[SerializeField]
	private GameObject requiredGo;
	private void Reset()
	{
		titleTxt = GetComponent<TextMeshProUGUI>();
		requiredGo = base.transform.Find("*").gameObject;
	}

	internal void Init(string title, bool required)
	{
		((TMP_Text)titleTxt).text = title;
		requiredGo.gameObject.SetActive(required);
	}
}
