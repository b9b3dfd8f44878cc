/*
 * Wraps one toggle and raises OnClick with its wall-drawing type on every value change, whether
 * the toggle turns on or off; the new value itself is not passed on.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
public class UIHouseScene2DDrawWallGroupItem : MonoBehaviour
{
    [SerializeField]
    public Toggle tog;
    [SerializeField]
    public HouseScene2DDrawWallGroupType type;
    public Action<HouseScene2DDrawWallGroupType> OnClick;
    void Start()
    {
        InitEvent();
    }
    private void OnDestroy()
    {
        OnClick = null;
    }
    private void InitEvent()
    {
        tog.onValueChanged.AddListener(OnClickButtn);
    }
    private void OnClickButtn(bool b)
    {
        if (OnClick != null)
        {
            OnClick(type);
        }
    }

}
