/*
 * Sets every label text of a list item to its key and, while a guide is running, tags the item
 * with a guide key built from that key.
 */
using ZalreRen;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class KeyItem : MonoBehaviour {
    public List<Text> listNames;

    /// <summary>
    /// 初始化文本
    /// </summary>
    /// <param name="key"></param>
    public void Init(string key) {
        if (SingletonMono<GuideManager>.Instance != null && SingletonMono<GuideManager>.Instance.IsGuide) {
            // For key "Ai" the tag key is "K_Ai".
            UITools.AddMissingComponent<GuideToggleTag>(gameObject).SetKey("K_" + key);
        }
        if (listNames != null && listNames.Count > 0) {
            foreach (var item in listNames) {
                item.text = key;
            }
        }
    }
}
