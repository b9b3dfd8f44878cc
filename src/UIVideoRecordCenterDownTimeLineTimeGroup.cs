/*
 * Places labelled second markers ("0s", "1s" and so on) along the timeline. The marker count is
 * the rounded total time plus one, so both ends get a marker. The count is zero when there is no
 * data or the total rounds to 0. Each marker's x position comes from walking the groups: a group
 * with rounded duration n covers its node count times the thumbnail width, and its seconds are
 * spread evenly over that span.
 */
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine;
using NPOI.OpenXmlFormats.Dml;

public class UIVideoRecordCenterDownTimeLineTimeGroup : UIList
{
    [SerializeField] private RectTransform rect_height_cankao;
    protected VideoRecord.RecordData data;
    public void Init(VideoRecord.RecordData data)
    {
        this.data = data;
        InitUI();
    }

    private float view_item_width = 200;
    private void InitUI()
    {
        view_item_width = VideoRecord.ViewNode.GetCurentTexWidth(rect_height_cankao.rect.height);
        int num = 0;
        if (data != null)
        {
            num = Mathf.RoundToInt(data.GetVideoAllTime());
        }
        if(num > 0)
        {
            num++;
        }
        InitUIList(num, (index, ui) =>
        {
            if (ui != null)
            {
                int z = index;
                float px = 0f;
                if(data != null && data.views != null && data.views.nodes != null)
                {
                    for(int i =0;i< data.views.nodes.Count; i++)
                    {
                        var check = data.views.nodes[i];
                        if(check != null && check.nodes != null)
                        {
                            var n = Mathf.RoundToInt(check.all_time);
                            float l = check.nodes.Count *view_item_width;
                            // Example: thumbnail width 100, group A with 2 nodes and 4 s, group B
                            // with 3 nodes and 3 s. For marker 6, 6 > 4, so px becomes 200 and
                            // index becomes 2. B then adds 300 / 3 * 2 = 200, giving 400. A marker
                            // past every group ends at the sum of all group widths.
                            if(index <= n)
                            {
                                // A group whose duration rounds to 0 makes n zero, so the marker
                                // stays at the group's start.
                                float w = n > 0 ? l / n : 0f;
                                px += w * index;
                                break;
                            }
                            else
                            {
                                px += l;
                                index -= n;
                            }
                        }
                    }
                }
                ui.anchoredPosition = new Vector2(px, 0);
                UIVideoRecordCenterDownTimeLineTimeGroupItem node = ui.GetComponent<UIVideoRecordCenterDownTimeLineTimeGroupItem>();
                if (node != null)
                {
                    // z keeps the original index for the label, because the loop reduces index.
                    node.Init(z.ToString() + "s");
                }
            }
        }, 0);
    }


}
