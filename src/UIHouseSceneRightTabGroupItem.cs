/*
 * Binds one Toggle to a fixed HouseSceneRightTabGroupType. It reports that type through OnClick on
 * every value change, whether the toggle turned on or off, and lets the group set its state
 * through NotyfiChoose.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIHouseSceneRightTabGroupItem : MonoBehaviour
{
    [SerializeField]Toggle tog;
    [SerializeField] HouseSceneRightTabGroupType type = HouseSceneRightTabGroupType.cj_3d;
    public System.Action<HouseSceneRightTabGroupType> OnClick;

    void Start()
    {
        InitEvent();
    }

    void OnDestroy()
    {
        OnClick = null;
    }

    void InitEvent()
    {
        tog.onValueChanged.AddListener(OnClickButtn);
    }

    void OnClickButtn(bool b)
    {
        if(OnClick!=null)
        {
            OnClick(type);
        }
    }

    public void NotyfiChoose(HouseSceneRightTabGroupType t)
    {
        if(type!=t)
        {
            tog.isOn = false;
            return;
        }
        tog.isOn = true;
    }


}
