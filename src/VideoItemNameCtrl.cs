/*
 * Holds one video's info and its item's Toggle, and writes the video title into each listed Text.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VideoItemNameCtrl : MonoBehaviour
{
    public List<Text> textInfoList;
    [HideInInspector] public BelraDor.VideoInfo currVideoInfo;
    [HideInInspector] public Toggle tog;

    public void Init(BelraDor.VideoInfo strInfo)
    {
        tog = this.GetComponent<Toggle>();
        currVideoInfo = strInfo;
        SetName(strInfo.title);
    }

    public void SetName(string str)
    {
        foreach (var item in textInfoList)
        {
            // A null title leaves each Text showing its current text.
            if (str != null)
            {
                item.text = str;
            }
        }
    }

}
