/*
 * One legibility option button. It is visible only when its serialized legibility_type is in the
 * allowed list, it shows either its chosen or its unchosen objects depending on whether it matches
 * the current selection, and it labels itself with a name and the width*height that
 * Render.Help.GetResolutiony returns. A click passes its own type to ActionOnClick, which the
 * group assigns.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIChooseLegibilityGroupItem : MonoBehaviour
{
    [SerializeField] private Render.LegibilityType legibity_type;
    [SerializeField] private Button btn;
    [SerializeField] private Text text_legibility_resolution;
    [SerializeField][Header("selected 时显示的物体")] private List<GameObject> choose_obj;
    [SerializeField][Header("uncheck 时显示的物体")] private List<GameObject> un_choose_obj;

    public Action<Render.LegibilityType> ActionOnClick;

    void Start()
    {
        // The listener is added once per object here, and the group only swaps the ActionOnClick
        // delegate, so handlers never pile up on the button.
        this.InitEvent();
    }

    private void InitEvent()
    {
        btn.onClick.AddListener(this.OnClick);
    }

    private void OnClick()
    {
        if (ActionOnClick != null)
        {
            ActionOnClick(this.legibity_type);
        }
    }

    void SetShowHide(List<GameObject> obj, bool b)
    {
        if (obj == null)
            return;

        for (int i = 0; i < obj.Count; i++)
        {
            // Null entries in the list are skipped.
            obj[i]?.SetActive(b);
        }
    }

    public void SetChoose(Render.LegibilityType t, List<Render.LegibilityType> legis)
    {
        // A null allowed list hides the button, the same as a list that lacks this item's type.
        if (legis != null)
        {
            if (legis.Contains(this.legibity_type))
            {
                this.btn.gameObject.SetActive(true);
            }
            else
            {
                this.btn.gameObject.SetActive(false);
            }
        }
        else
        {
            this.btn.gameObject.SetActive(false);
        }

        if (legibity_type == t)
        {
            SetShowHide(choose_obj, true);
            SetShowHide(un_choose_obj, false);
        }
        else
        {
            SetShowHide(choose_obj, false);
            SetShowHide(un_choose_obj, true);
        }
    }

    public void InitResolutiony(Render.RenderType render_type, Render.ResolutionyBLType bl_type)
    {
        // Both start at 0, so the label reads "0*0" if GetResolutiony does not set them.
        int w = 0;
        int h = 0;
        Render.Help.GetResolutiony(render_type, bl_type, this.legibity_type, ref w, ref h);
        string s2 = "";
        // Types other than the three listed leave the name empty, giving a label like "(w*h)". For
        // 高清 with 1920 by 1080 the label is "高清(1920*1080)".
        switch (legibity_type)
        {
            case Render.LegibilityType.标清:
                s2 = "标清"; break;
            case Render.LegibilityType.高清:
                s2 = "高清"; break;

            case Render.LegibilityType.超清:
                s2 = "超清"; break;
        }
        this.text_legibility_resolution.text = s2 + "(" + w.ToString() + "*" + h.ToString() + ")";
    }
}
