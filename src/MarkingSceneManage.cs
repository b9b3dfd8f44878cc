/*
 * Keeps a current colour and font size on a singleton. The colour follows skin colour 3 on start
 * and on each skin change, and it can be cycled through three fixed colours. The font size steps
 * between 1 and 10, and the changed value is returned.
 */
using ZalreRen;
using BelraDor;
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;
using static ModelViewer;

public class MarkingSceneManage : SingletonMono<MarkingSceneManage>
{
    private List<Color> colors = new List<Color>() { new Color(68 / 255f, 68 / 255f, 68 / 255f, 1), new Color(255 / 255f, 116 / 255f, 0 / 255f, 1), new Color(255 / 255f, 255 / 255f, 255 / 255f, 1) };
    public Color CurrColor = Color.white;

    public void Start()
    {

        if (SkinManage.Instance != null)
        {
            SkinManage.Instance.Evt_ChangeSkinStyle += ChangeSkin;
            this.ChangeSkin(SkinManage.Instance.currentSkinValue);
        }
    }

    private void ChangeSkin(int obj)
    {
        CurrColor = SkinManage.Instance.GetSkinColor(3).Value;
    }

    public void OnDestroy()
    {
        if (SkinManage.Instance != null)
        {
            SkinManage.Instance.Evt_ChangeSkinStyle -= ChangeSkin;
        }
    }

    /// <summary>
    /// Matches CurrColor to a list entry with a 0.001 tolerance on r, g and b, then returns the
    /// following entry. Entry 2 wraps to entry 0, and an unmatched colour yields entry 1, because
    /// index stays 0 before the increment.
    /// </summary>
    public Color SwitchColor()
    {
        int index = 0;
        for (int i = 0; i < colors.Count; i++)
        {
            if (Mathf.Abs(colors[i].r - CurrColor.r) < 0.001f && Mathf.Abs(colors[i].g - CurrColor.g) < 0.001f && Mathf.Abs(colors[i].b - CurrColor.b) < 0.001f)
            {
                index = i;
                break;
            }
        }
        index++;
        if (index >= colors.Count)
        {
            index = 0;
        }
        CurrColor = colors[index];
        return CurrColor;
    }

    /// <summary>
    /// Initial size 5. Each step moves it by one, clamped so it never leaves the range 1 to 10.
    /// </summary>
    public int CurrFontSize = 5;


    public int AddFontSize()
    {
        CurrFontSize++;
        if (CurrFontSize > 10)
        {
            CurrFontSize = 10;
        }
        return CurrFontSize;
    }

    public int SubFontSize()
    {
        CurrFontSize--;
        if (CurrFontSize < 1)
        {
            CurrFontSize = 1;
        }
        return CurrFontSize;
    }

}
