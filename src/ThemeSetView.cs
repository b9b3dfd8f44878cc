/*
 * Builds one selectable card per entry in SkinManage.dicSkinStyle by cloning a hidden template,
 * painting a small preview from the skin's colors and marking the current skin's card as on. Each
 * open hands the previous cards to UITools.DestroyList and then rebuilds them. Switching a card on
 * calls SetSkinStyle with that skin's key.
 */
using ZalreRen;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ThemeSetView : UIBase
{
    public Button btnClose;
    public RectTransform rectTemp;

    List<Toggle> togSkins = new List<Toggle>();

    private void Start()
    {
        // The template stays inactive so that only the clones appear. Init activates the clones
        // one by one.
        rectTemp.gameObject.SetActive(false);
        btnClose.onClick.AddListener(() =>
        {
            UIMgr.Instance.Close("ThemeSetView");
        });
    }

    public override void OnOpen()
    {
        UITools.DestroyList(ref togSkins);
        Init();
    }

    void Init()
    {
        if (SkinManage.Instance != null)
        {
            foreach (var temp in SkinManage.Instance.dicSkinStyle)
            {
                // Each clone shares the template's parent and must have children at exactly the
                // paths looked up below.
                RectTransform rect = Instantiate(rectTemp, rectTemp.parent);
                rect.Find("down/Name").GetComponent<Text>().text = temp.Value.Name;
                Image imgBack = rect.Find("di").GetComponent<Image>();
                Image imgWindow = rect.Find("di/Window").GetComponent<Image>();
                Image imgTop = rect.Find("di/Window/Top").GetComponent<Image>();
                Image imgLeft = rect.Find("di/Window/left").GetComponent<Image>();
                Image imgLine = rect.Find("di/Window/Top/line").GetComponent<Image>();
                // Colors needs at least three entries: index 2 paints the background, 1 the
                // window, and 0 the top bar and its line. The left bar copies the top color.
                imgBack.color = SkinManage.Instance.StringToColor(temp.Value.Colors[2].color);
                imgWindow.color = SkinManage.Instance.StringToColor(temp.Value.Colors[1].color);
                imgTop.color = SkinManage.Instance.StringToColor(temp.Value.Colors[0].color);
                imgLine.color = SkinManage.Instance.StringToColor(temp.Value.Colors[0].color);
                imgLeft.color = imgTop.color;
                Toggle toggle = rect.GetComponent<Toggle>();
                togSkins.Add(toggle);
                rect.gameObject.SetActive(true);
                if (temp.Key == SkinManage.Instance.currentSkinValue)
                {
                    // isOn is set before the listener is attached, so marking the current skin
                    // does not call SetSkinStyle again.
                    toggle.isOn = true;
                }
                else
                {
                    toggle.isOn = false;
                }
                // The lambda captures this iteration's temp, so each card applies its own key.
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

    /// <summary>
    /// Does nothing, so the cards stay until the next OnOpen rebuilds them.
    /// </summary>
    public override void OnClose()
    {
      
    }
}
