using UnityEngine.UI;

/// <summary>
/// Pop-up that tells the user how many diamonds a task or award has just given.
/// </summary>
public class GainDiamondView : UIBase
{
    public Text textAmount;//获得数量
    public Button btnConfirm;

    public void Start()
    {
        btnConfirm.onClick.AddListener(Close);
    }

    private void Close()
    {
        UIMgr.Instance.Close("GainDiamondView");
    }

    /// <summary>
    /// 显示获得的钻石数量
    /// </summary>
    public void Init(int value)
    {
        textAmount.text = value.ToString();
    }
}
