/*
 * Two-option setting for the thumbnail angle, 默认角度 or 自选角度. OnOpen switches on the toggle matching
 * QualityManage.currentThumbnailAngle, then attaches handlers that save the chosen angle through
 * SetThumbnailAnglePlayerPrefs.
 */
using ZalreRen;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ThumbnailAngleSetView : UIBase
{
    public Button btnClose;
    public Toggle togLevel1;
    public Toggle togLevel2;
    public override void OnOpen()
    {
        btnClose.onClick.AddListener(() =>
        {
            UIMgr.Instance.Close("ThumbnailAngleSetView");
        });
        if (QualityManage.Instance != null)
        {
            switch (QualityManage.Instance.currentThumbnailAngle)
            {
                case ThumbnailAngle.默认角度:
                    togLevel1.isOn = true;
                    break;
                case ThumbnailAngle.自选角度:
                    togLevel2.isOn = true;
                    break;
            }
        }
        togLevel1.onValueChanged.AddListener(SetLevel1);
        togLevel2.onValueChanged.AddListener(SetLevel2);
    }

    public override void OnClose()
    {
        base.OnClose();
    }

    void SetLevel1(bool arg0)
    {
        // Only the toggle turning on saves, and nothing is saved when QualityManage is missing.
        if (arg0 && QualityManage.Instance != null)
        {
            QualityManage.Instance.SetThumbnailAnglePlayerPrefs(ThumbnailAngle.默认角度);
        }
    }

    void SetLevel2(bool arg0)
    {
        if (arg0 && QualityManage.Instance != null)
        {
            QualityManage.Instance.SetThumbnailAnglePlayerPrefs(ThumbnailAngle.自选角度);
        }
    }
}
