/*
 * Shows a hotkey sub-UI inside rect. Awake creates the sub-UI manager, and each Open activates the
 * object and asks the manager to show UIHotKey with the given alpha.
 */
using UnityEngine;
/// <summary>
/// 软件引擎
/// </summary>
public class RJYSView : MonoBehaviour
{
	public RectTransform rect;
	private uisub.UISubMng uimng;
	private UIHotKey ui_hotkey;

	private void Awake()
	{
		uimng = uisub.UISubMng.Create();
	}

	public void Close()
	{
		gameObject.SetActive(false);
	}

	public void Open(float alpha = 1f)
	{
		gameObject.SetActive(true);
		Init(alpha);
	}

	private void Init(float alpha)
	{
		uimng.Show<UIHotKey>(rect,uisub.SubUIName.UIHotKey, t =>
		{
			ui_hotkey = t;
			ui_hotkey.SetAlpha(alpha);
		});
	}
	
}
