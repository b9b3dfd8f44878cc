/*
 * Every frame, stacks the active entries of `rects` along local y, starting at 0. Each entry is
 * offset by the scaled heights of the entries before it, going downwards when isup_down is true
 * and upwards otherwise. Null and inactive entries are skipped. When parent_rect is set, its
 * height becomes the absolute total span.
 */
using System.Collections.Generic;
using UnityEngine;
public class LayoutVertical : MonoBehaviour
{

    [SerializeField]
    private RectTransform parent_rect;//只用来纵向修改长度的父节点 可以是空的

    [SerializeField]
    private List<RectTransform> rects;//纵向排列 的 列表

    [SerializeField]
    private bool isup_down;

    void Start()
    {

    }


    void Update()
    {
        OnChange();
    }

    void OnChange()
    {

        float posy = 0;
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
            rects[i].localPosition = new Vector3(pos.x, posy, pos.z);

            if (isup_down)
            {
                // Heights 40 and 60 at scale 1 put the items at y 0 and -40, leaving posy at -100.
                posy -= rects[i].sizeDelta.y * scale.y;
            }
            else
            {
                posy += rects[i].sizeDelta.y * scale.y;
            }
        }

        if (parent_rect != null)
        {
            Vector2 cursize = parent_rect.sizeDelta;
            // Abs turns the negative downward total into a positive height.
            parent_rect.sizeDelta = new Vector2(cursize.x, Mathf.Abs(posy));
        }

    }
}
