/*
 * Lets the user pick the screenshot quality (K2 or K4) and whether a logo is shown. Both are
 * restored from QualityManage when the view opens and saved through it when a toggle turns on.
 * Each choice is a pair of toggles, and every handler reacts only to the toggle being switched on,
 * so the partner switching off sends nothing.
 */
using ZalreRen;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ScreenshotsQualityView : UIBase
{
    public Button btnClose;
    public Toggle togLevel1;
    public Toggle togLevel2;
    public Toggle togShowLogo;
    public Toggle togNotShowLogo;
    public override void OnOpen()
    {
        btnClose.onClick.AddListener(() =>
        {
            UIMgr.Instance.Close("ScreenshotsQualityView");
        });
        // Without QualityManage the toggles keep whatever state they had. The handlers below are
        // still attached and check for the instance again on each change.
        if (QualityManage.Instance != null)
        {
            switch (QualityManage.Instance.currentScreenshotsQuality)
            {
                case ScreenshotsQuality.K2:
                    togLevel1.isOn = true;
                    break;
                case ScreenshotsQuality.K4:
                    togLevel2.isOn = true;
                    break;
                default:
                    break;
            }
            // The two logo toggles get opposite values: screenshotsShowLogo true turns togShowLogo
            // on and togNotShowLogo off.
            togShowLogo.isOn = QualityManage.Instance.screenshotsShowLogo;
            togNotShowLogo.isOn = !QualityManage.Instance.screenshotsShowLogo;
        }
        togLevel1.onValueChanged.AddListener(SetLevel1);
        togLevel2.onValueChanged.AddListener(SetLevel2);
        togShowLogo.onValueChanged.AddListener((ison) =>
        {
            if (ison)
            {
                if (QualityManage.Instance != null)
                {
                    QualityManage.Instance.SetShowLogo(true);
                }
            }
        });
        togNotShowLogo.onValueChanged.AddListener((ison) =>
        {
            if (ison)
            {
                if (QualityManage.Instance != null)
                {
                    QualityManage.Instance.SetShowLogo(false);
                }
            }
        });
    }


    public override void OnClose()
    {
        base.OnClose();
    }

    void SetLevel1(bool arg0)
    {
        if (arg0 && QualityManage.Instance != null)
        {
            QualityManage.Instance.SetScreenshotsPlayerPrefs(ScreenshotsQuality.K2);
        }
    }

    void SetLevel2(bool arg0)
    {
        if (arg0 && QualityManage.Instance != null)
        {
            QualityManage.Instance.SetScreenshotsPlayerPrefs(ScreenshotsQuality.K4);
        }
    }
}
