/*
 * A view whose only button closes it through UIMgr, using its own type name as the view key.
 */
using CommFun;
using UnityEngine.UI;

public class YSZCView : UIBase
{
    public Button btnAgreeMent;

    void Start()
    {
        btnAgreeMent.onClick.AddListener(Close);
    }

    void Close()
    {
        UIMgr.Instance.Close(GetType().ToString());
    }
    
    public override void OnOpen()
    {
        
    }

    public override void OnClose()
    {
        
    }
}
