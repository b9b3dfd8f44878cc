/*
 * Forwards every value change of this toggle as its PlateGroupType through OnClick; the event
 * fires for both on and off, and the bool is not passed on.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIPlateCtrlGroupItem : MonoBehaviour
{
	[SerializeField]
	public Toggle tog;
	[SerializeField]
	public PlateGroupType type;

	public Action<PlateGroupType> OnClick;

	private void Start()
	{
		InitEvent();
	}


	private void OnDestroy()
	{
		OnClick = null;
	}

	void InitEvent()
	{
		tog.onValueChanged.AddListener(OnClickButtn);
	}
	void OnClickButtn(bool b)
	{
		if (OnClick != null)
		{
			OnClick(type);
		}
	}
}
