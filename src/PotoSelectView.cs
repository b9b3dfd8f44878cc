/*
 * Chooser page: Init stores a texture callback, and btnPoto or btnCamera passes it to
 * SDKCall.CallPhoto with true or false respectively, then closes the page.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
public class PotoSelectView : UIBase
{
    public Button btnClose;
    public Button btnPoto;
    public Button btnCamera;
    Action<Texture2D> callBack;

    void Start()
    {
        btnClose.onClick.AddListener(Close);
        btnPoto.onClick.AddListener(Poto);
        btnCamera.onClick.AddListener(Camer);
    }

    public void Init(Action<Texture2D> call)
    {
        callBack = call;
    }

    void Camer()
    {
        SDKCall.instance.CallPhoto(callBack, false);
        UIMgr.Instance.Close("PotoSelectView");
    }

    void Poto()
    {
        SDKCall.instance.CallPhoto(callBack, true);
        UIMgr.Instance.Close("PotoSelectView");
    }

    void Close()
    {
        UIMgr.Instance.Close("PotoSelectView");
    }
}
