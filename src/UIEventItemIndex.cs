/*
 * Turns an UIEventItem click into ActionOnClick carrying this item's index. The handler reads the
 * index when the click happens, so an Init after Awake takes effect.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UIEventItem：事件
/// </summary>
public class UIEventItemIndex : MonoBehaviour
{
	public Action<int> ActionOnClick;
	[SerializeField]
	private UIEventItem uievent;
	private int index = 0;

	private void Awake()
	{
		InitEvent();
	}

	private void OnDestroy()
	{
		ActionOnClick = null;
	}

	private void InitEvent()
	{
		uievent.OnClickIcon = () =>
		{
			ActionOnClick?.Invoke(index);
		};
	}

	public void Init(int index)
	{
		this.index = index;
	}
}
