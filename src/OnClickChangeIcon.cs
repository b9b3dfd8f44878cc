/*
 * Cycles an index through the icon list on each button click, wrapping to 0 past the last icon. It
 * shows the matching icon and passes the new index to the callback set by Init.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OnClickChangeIcon : MonoBehaviour
{
    public List<Texture2D> icons = new List<Texture2D>();
    Action<int> CallBack;
    Button btn;
    public RawImage targetRaw;
    int currID;
    void Start()
    {
        btn = gameObject.GetComponent<Button>();
        btn.onClick.AddListener(OnClick);
    }



    public void Init(int _currID, Action<int> _CallBack)
    {
        CallBack = _CallBack;
        SetCurrID(_currID);
    }

    void ChangeIcon(int id)
    {
        if(targetRaw != null && icons.Count > id && icons[id] != null)
        {
            targetRaw.texture = icons[id];
        }
    }

    void SetCurrID(int _currID)
    {
        currID = _currID;
        // Out-of-range ids reset to 0. With four icons, a click from 3 gives 4 and then 0; an
        // empty list keeps the id at 0.
        if (currID < 0 || currID >= icons.Count)
        {
            currID = 0;
        }
        ChangeIcon(currID);
    }

    void OnClick()
    {
        currID++;
        SetCurrID(currID);
        if (CallBack != null)
        {
            CallBack?.Invoke(currID);
            return;
        }
    }
}
