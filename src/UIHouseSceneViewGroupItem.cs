using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One view toggle; reports its type when it is turned on, not when another pick turns it off.
/// </summary>
public class UIHouseSceneViewGroupItem : MonoBehaviour
{
    [SerializeField] HouseSceneViewGroupType type ;

    [SerializeField] Toggle tog;

    public System.Action<HouseSceneViewGroupType> OnClick;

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
        if (b && OnClick != null)
        {
            OnClick(type);
        }
    }

    /// <summary>
    /// Turns on only the matching item; every other one is turned off.
    /// </summary>
    public void SendCurItem(HouseSceneViewGroupType t)
    {
        if (type == t)
        {
            tog.isOn = true;
            return;
        }
        tog.isOn = false;
    }


}
