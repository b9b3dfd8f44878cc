/*
 * Skin picker shown as a plain panel. Open hands the previous cards to UITools.DestroyList, shows
 * the panel, and calls Init, which clones the hidden template once per SkinManage.dicSkinStyle
 * entry, paints a color preview and marks the current skin. Switching a card on calls SetSkinStyle
 * with that card's key. Close only hides the panel.
 */
using ZalreRen;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ZTSZView : MonoBehaviour
{
    public RectTransform rectTemp;

    List<Toggle> togSkins = new List<Toggle>();

    private void Start()
    {
        // Keeps the template hidden so only the clones show.
        rectTemp.gameObject.SetActive(false);
    }

    public void Open()
    {
        UITools.DestroyList(ref togSkins);
        gameObject.SetActive(true);
        Init();
    }

    void Init()
    {
        if (SkinManage.Instance != null)
        {
            foreach (var temp in SkinManage.Instance.dicSkinStyle)
            {
                RectTransform rect = Instantiate(rectTemp, rectTemp.parent);
                rect.Find("down/Name").GetComponent<Text>().text = temp.Value.Name;
                Image imgBack = rect.Find("di").GetComponent<Image>();
                Image imgWindow = rect.Find("di/Window").GetComponent<Image>();
                Image imgTop = rect.Find("di/Window/Top").GetComponent<Image>();
                Image imgLeft = rect.Find("di/Window/left").GetComponent<Image>();
                Image imgLine = rect.Find("di/Window/Top/line").GetComponent<Image>();
                // Colors must hold at least three entries: index 2 paints the background, 1 the
                // window, and 0 the top bar and its line. The left bar copies the top color.
                imgBack.color = SkinManage.Instance.StringToColor(temp.Value.Colors[2].color);
                imgWindow.color = SkinManage.Instance.StringToColor(temp.Value.Colors[1].color);
                imgTop.color = SkinManage.Instance.StringToColor(temp.Value.Colors[0].color);
                imgLine.color = SkinManage.Instance.StringToColor(temp.Value.Colors[0].color);
                imgLeft.color = imgTop.color;
                Toggle toggle = rect.GetComponent<Toggle>();
                togSkins.Add(toggle);
                rect.gameObject.SetActive(true);
                // isOn is set before the listener exists, so marking the current skin here does
                // not call SetSkinStyle.
                if (temp.Key == SkinManage.Instance.currentSkinValue)
                {
                    toggle.isOn = true;
                }
                else
                {
                    toggle.isOn = false;
                }
                // The lambda keeps this iteration's key, so each card applies its own skin.
                toggle.onValueChanged.AddListener((isOn) =>
                {
                    if (isOn)
                    {
                        SkinManage.Instance.SetSkinStyle(temp.Key);
                    }
                });
            }
        }
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
