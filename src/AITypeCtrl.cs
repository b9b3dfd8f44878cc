/*
 * Shows one toggle per type string, cloned from a hidden template, and reports the string of the
 * toggle the user switches on through a callback. Open destroys the previous clones before
 * building new ones, and Close destroys them and hides the panel.
 */
using ZalreRen;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using UnityEngine.Events;


public class AITypeCtrl : MonoBehaviour {
    public List<KeyItem> keyItems = new List<KeyItem>();
    public KeyItem keyTemp;

    public void Awake() {
        // The template stays hidden, and only its clones are shown.
        keyTemp.gameObject.SetActive(false);
    }
    /// <summary>
    /// 打开并初始化AI类型列表，点击回调结果
    /// </summary>
    /// <param name="types"></param>
    /// <param name="_CallBack"></param>
    public void Open(List<string> types, Action<string> _CallBack) {
        gameObject.SetActive(true);
        UITools.DestroyList(ref keyItems);
        if (types == null || types.Count == 0) {
            // With no types, the callback receives null, so the caller still gets a result.
            _CallBack?.Invoke(null);
            return;
        }
        foreach (var item in types) {
            var mCell = Instantiate(keyTemp, keyTemp.transform.parent).GetComponent<KeyItem>();
            mCell.gameObject.SetActive(true);
            mCell.Init(item);
            var mTogle = mCell.GetComponent<Toggle>();
            mTogle.isOn = false;
            mTogle.onValueChanged.AddListener(isOK => {
                // Only a toggle being switched on reports its string, and switching off is
                // ignored.
                if (isOK) _CallBack?.Invoke(item);
            });
            keyItems.Add(mCell);
        }
        if (keyItems.Count > 0) {
            var mToggle = keyItems[0].GetComponent<Toggle>();
            mToggle.isOn = true;
            // Selects the first entry so the callback gets an initial value.
            mToggle.onValueChanged.Invoke(true);
        }
    }
    /// <summary>
    /// 关闭并销毁keyItems
    /// </summary>
    public void Close() {
        UITools.DestroyList(ref keyItems);
        gameObject.SetActive(false);
    }
}
