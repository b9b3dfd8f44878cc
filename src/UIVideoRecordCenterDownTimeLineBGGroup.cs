/*
 * Draws one background bar per view node group along the timeline, placed and sized by how many
 * thumbnails the group holds. The thumbnail width comes from rect_height_cankao's height. A bar
 * starts at the total node count of the groups before it times that width, and it is as wide as
 * its own node count times that width. Chosen groups are drawn more opaque.
 */
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine;
using NPOI.OpenXmlFormats.Dml;

public class UIVideoRecordCenterDownTimeLineBGGroup : UIList
{
    [SerializeField] private RectTransform rect_height_cankao;
    protected VideoRecord.RecordData data;
    private bool b_init_ok;

    public void Init(VideoRecord.RecordData data)
    {
        this.data = data;
        InitUI();
    }
    
    private float view_item_width = 200;
    private void InitUI()
    {
        view_item_width = VideoRecord.ViewNode.GetCurentTexWidth(rect_height_cankao.rect.height);
        int num = data.GetVideoAllViewNodeGroupNum();
        InitUIList(num, (index, ui) =>
        {
            if (ui != null)
            {
                UIVideoRecordCenterDownTimeLineBGGroupItem node = ui.GetComponent<UIVideoRecordCenterDownTimeLineBGGroupItem>();
                float sx=0,rx=0;
                if(data!=null && data.views != null && data.views.nodes != null)
                {
                    // Example: with a width of 100 and groups of 2, 3 and 1 nodes, bar 1 gets sx
                    // 200 and rx 300. A group whose node list is null adds nothing to either
                    // value.
                    for (int i = 0; i < data.views.nodes.Count; i++)
                    {
                        var check = data.views.nodes[i];
                        if(check != null && check.nodes != null)
                        {
                            int n = check.nodes.Count;
                            if (i == index)
                            {
                                rx += view_item_width * n;
                                break;
                            }
                            else
                            {
                                sx += view_item_width * n;
                            }
                        }
                    }
                    if (node != null)
                    {
                        node.Init(data.views.nodes[index].CheckIsChoose());
                    }
                }
                ui.anchoredPosition = new Vector2(sx, 0);
                var size = ui.sizeDelta;
                ui.sizeDelta = new Vector2(rx, size.y);
            }
        }, 0);
    }
}
