using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 方案空间: the cloud disk space of the account, used against total (the main disk with its
/// additional ones), read each time the panel shows.
/// </summary>
public class PlanSpaceCtl : MonoBehaviour
{
    public CatalogComView catalogComView;
    public Text textSpace;
    public Image imageFill;

    private void OnEnable()
    {
        if (QClient.self == null)
        {
            return;
        }
        DiskInfoResult diskInfo = QClient.self.QueryDiskInfo();
        ulong used = catalogComView.GetAllUsed(diskInfo);
        ulong total = catalogComView.GetAllDisk(diskInfo);
        textSpace.text = TExpand.FormatStorageSize((long)used) + " / " + TExpand.FormatStorageSize((long)total);
        if (imageFill != null)
        {
            imageFill.fillAmount = total == 0 ? 0 : Mathf.Clamp01((float)used / total);
        }
    }
}
