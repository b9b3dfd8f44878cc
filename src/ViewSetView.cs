/*
 * Chooses the view field of view, either 30 or 60. OnOpen switches on the toggle matching
 * QualityManage.currentViewFOV, then attaches handlers that pass the chosen value to SetViewFOV.
 */
using ZalreRen;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ViewSetView : UIBase
{
    public Button btnClose;
    public Toggle togLevel1;
    public Toggle togLevel2;
    public override void OnOpen()
    {
        btnClose.onClick.AddListener(() =>
        {
            UIMgr.Instance.Close("ViewSetView");
        });
        if (QualityManage.Instance != null)
        {
            // Any stored value other than 30 or 60 leaves both toggles unchanged.
            switch (QualityManage.Instance.currentViewFOV)
            {
                case 30:
                    togLevel1.isOn = true;
                    break;
                case 60:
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
        if (arg0 && QualityManage.Instance != null)
        {
            QualityManage.Instance.SetViewFOV(30);
        }
    }

    void SetLevel2(bool arg0)
    {
        if (arg0 && QualityManage.Instance != null)
        {
            QualityManage.Instance.SetViewFOV(60);
        }
    }
}
