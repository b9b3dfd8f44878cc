/*
 * Shows a two-button dialog in which either button runs the callback given to Init, if there is
 * one, and then closes the view by its name.
 */
using DrawCAD;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ExternalPayView : UIBase
{
    public Button btnFinish;
    public Button btnClose;


    Action Call;

    public override void OnOpen()
    {
        btnClose.onClick.AddListener(()=> {
            if (Call != null)
            {
                Call();
            }
            UIMgr.Instance.Close("ExternalPayView");
        });

        btnFinish.onClick.AddListener(() => {
            if (Call != null)
            {
                Call();
            }
            UIMgr.Instance.Close("ExternalPayView");

        });
    }

    /// <summary>
    /// Stores the callback; a later call replaces it, and without any call the buttons only close
    /// the view.
    /// </summary>
    public void Init(Action _Call)
    {
        Call = _Call;
    }
    public override void OnClose()
    {
      
    }
}
