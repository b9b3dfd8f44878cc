/*
 * Agreement dialog whose button closes it through UIMgr by its registered name; its open and close
 * hooks do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 服务协议框
/// </summary>
public class FWXYView : UIBase
{
    public Button btnAgreeMent;
    void Start()
    {
        btnAgreeMent.onClick.AddListener(Close);
    }
    void Close()
    {
        UIMgr.Instance.Close("FWXYView");
    }
    public override void OnOpen()
    {
    }

    public override void OnClose()
    {
    }
}
