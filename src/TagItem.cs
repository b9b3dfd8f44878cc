/*
 * A tag chip showing a label. Its delete button reports that label to the action passed to Init,
 * and does nothing when no action is given.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TagItem : MonoBehaviour
{
	public Button btnDelete;
	public Text tagText;
	
	private Action<string> DeleteAction;
	public string label;

	private void Start()
	{
		if (btnDelete != null)
		{
			btnDelete.onClick.AddListener(Delete);
		}
	}

	void Delete()
	{
		DeleteAction?.Invoke(label);
	}


	public void Init(string _label , Action<string> _DeleteAction = null)
	{
		DeleteAction = _DeleteAction;
		label = _label;
		if (tagText != null)
		{
			tagText.text = label;
		}
	}
	
}
