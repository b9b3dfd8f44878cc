/*
 * Every frame, places the active entries of `rects` side by side along local x, starting at 0.
 * Each entry is offset by the scaled widths of the entries before it, going rightwards when
 * isleft_right is true and leftwards otherwise. Null and inactive entries are skipped and take no
 * space. When parent_rect is set, its width becomes the absolute total span.
 */
using System.Collections.Generic;
using UnityEngine;

public class LayoutHorizontal : MonoBehaviour
{
    [SerializeField]
    private RectTransform parent_rect;//只用来横向修改长度的父节点 可以是空的

    [SerializeField]
    private List<RectTransform> rects;//横向排列 的 列表

    [SerializeField]
    private bool isleft_right;

    void Start()
    {

    }


    void Update()
    {
        OnChange();
    }

    void OnChange()
    {

        float posx = 0;
        for (int i = 0; i < rects.Count; i++)
        {
            if (rects[i] == null)
            {
                continue;
            }

            if (!rects[i].gameObject.activeSelf)
            {
                continue;
            }
            

            //修改调整位置
            Vector2 scale = rects[i].localScale;

            Vector3 pos = rects[i].localPosition;
            rects[i].localPosition = new Vector3(posx, pos.y, pos.z);

            if (isleft_right)
            {
                // Widths 100 and 50 at scale 1 put the items at x 0 and 100, leaving posx at 150.
                posx += rects[i].sizeDelta.x * scale.x;
            }
            else
            {
                posx -= rects[i].sizeDelta.x * scale.x;
            }
        }

        if(parent_rect!=null)
        {
            Vector2 cursize = parent_rect.sizeDelta;
            // Abs keeps the width positive when laying out leftwards, where posx ends negative.
            parent_rect.sizeDelta = new Vector2(Mathf.Abs(posx), cursize.y);
        }

    }



}
