using System.Collections.Generic;

/// <summary>
/// 全局弹窗管理: the upgrade hint and the save pop-ups. A plain object, not a scene component,
/// so its state survives scene changes.
/// </summary>
public class PopUpMsgManger
{
    /// <summary>
    /// The scene that shows the upgrade hint.
    /// </summary>
    public enum UpdataIndex
    {
        DesignScene,
    }

    private static PopUpMsgManger instance;
    public static PopUpMsgManger Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PopUpMsgManger();
            }
            return instance;
        }
    }

    public UpdataIndex indexTip;
    private readonly HashSet<UpdataIndex> upgradeShown = new HashSet<UpdataIndex>();

    /// <summary>
    /// Offers a newer version, without forcing it, the first time each scene starts in a run.
    /// </summary>
    public void InitUpgradeInfo()
    {
        if (!upgradeShown.Add(indexTip))
        {
            return;
        }
        App.Instance.UpdateSoftware(false);
    }

    /// <summary>
    /// Tells that the scheme is now saved on the server too.
    /// </summary>
    public void ShowSecondarySavePop()
    {
        PopupWindowManage.Instance.HintInfoWindow("64");
    }
}
