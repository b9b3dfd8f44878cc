/*
 * Edits the gap shown between label_other_point and label_dw_point for an IconDW2D. Init shows the
 * rounded gap. When editing ends, the typed value is clamped and a new span is laid out from
 * label_other_point toward other_dw_point. The distance from wall_start_point to that span's
 * midpoint is written into the icon's apply data, then parent.ChangeDW and OnChange run.
 */
using DrawObjs;
using UnityEngine;
using UnityEngine.UI;

public class UILableDWInputSize : UILableBase
{
    private SceneController2D drawController;
    public InputField uitarget;
    public System.Action OnChange;
    /// <summary>
    /// Gap shown at Init; edits equal to it are ignored. It is not updated after a change.
    /// </summary>
    private int curent_len;
    public Vector2 label_other_point { get; private set; }//了解可以移动最远门靠近的墙角点，即另一门的吸附点。
    public Vector2 label_dw_point { get; private set; }//当前门的吸附点。
    public Vector2 other_dw_point { get; private set; }//了解可以移动最远门靠近的墙角点，即另一门的墙吸附点。
    public Vector2 wall_start_point { get; private set; }//了解可以移动最远门靠近的墙角点，即当前线。
    public IconDW2D taget { get; private set; }
    public LayerInfo parent { get; private set; }

    public void SetData(Vector2 start, Vector2 end, Vector2 label_other_point, Vector2 label_dw_point
        , Vector2 other_dw_point, Vector2 wall_start_point, IconDW2D taget, LayerInfo parent, SceneController2D drawController)
    {
        this.start = start;
        this.end = end;
        this.label_other_point = label_other_point;
        this.label_dw_point = label_dw_point;
        this.other_dw_point = other_dw_point;
        this.wall_start_point = wall_start_point;
        this.taget = taget;
        this.parent = parent;
        this.drawController = drawController;
        // Unlike the base SetData, the angle is set before Init here.
        SetAngle();
        Init();
    }

    protected override void SetAngle()
    {
        Vector2 s = start;
        Vector2 e = end;
        Vector2 t = e - s;
        t.Normalize();
        float angle_pan = 0;
        if (e.x < s.x)
        {
            angle_pan = GeometryHelper.AngleFromTo(-t, Vector2.right);
        }
        else if (e.x == s.x)
        {
            if (e.y < s.y)
            {
                angle_pan = GeometryHelper.AngleFromTo(-t, Vector2.right);
            }
            else
            {
                angle_pan = GeometryHelper.AngleFromTo(t, Vector2.right);
            }
        }
        else
        {
            angle_pan = GeometryHelper.AngleFromTo(t, Vector2.right);
        }

        transform.eulerAngles = new Vector3(0, 0, -angle_pan);
    }

    private void ClearEvent()
    {
        uitarget.onEndEdit.RemoveAllListeners();
    }

    private void InitEvent()
    {
        uitarget.onEndEdit.AddListener(OnChangeInput);
    }

    protected override void Init()
    {
        // Removing all listeners first keeps repeated SetData calls from stacking OnChangeInput
        // handlers.
        ClearEvent();
        // Rounded to a whole number, so a gap of 1234.4 shows as 1234.
        curent_len = Mathf.RoundToInt(Vector2.Distance(label_other_point, label_dw_point));
        uitarget.text = curent_len.ToString();
        InitEvent();
    }

    public void OnChangeInput(string s)
    {
        StringHelper.SubString(ref s, 5);

        // Returns without feedback when parent, taget, its apply data or the text is missing.
        if (parent == null)
        {
            return;
        }

        if (taget == null)
        {
            return;
        }

        var data = taget.GetApplyData();

        if (data == null)
        {
            return;
        }
        if (s == "")
        {
            return;
        }

        int temp = InputStringToInt(s);

        if(temp == curent_len)
        {
            return;
        }

        // The upper bound keeps 500 clear of other_dw_point. If the two points are under 500 apart
        // the bound goes negative, and the next clamp gives 0.
        int most_dis = Mathf.RoundToInt(Vector2.Distance(label_other_point, other_dw_point))-500; //wall 距离 DW 距离 500。

        if(temp > most_dis)
        {
            temp = most_dis;
        }

        if(temp < 0)
        {
            temp = 0;
        }

        Vector2 curent_anchor = (other_dw_point - label_other_point).normalized;//当前移动的方向。
        Vector2 new_dw_point = label_other_point + curent_anchor * (float)temp;
        // Example: label_other_point (0,0), other_dw_point (3000,0), typed 2800. This clamps to
        // 2500, giving a span (2500,0)-(3400,0) for length 900 and a midpoint of (2950,0). With
        // wall_start_point (-100,0), dis becomes 3050.
        Vector2 new_dw_point_point = new_dw_point + curent_anchor * (float)data.length;
        Vector2 mid_point = (new_dw_point + new_dw_point_point) * 0.5f;
        int distance = Mathf.RoundToInt(Vector2.Distance(mid_point, wall_start_point));
        data.dis = Mathf.RoundToInt(distance);
        parent.ChangeDW(data, taget.old_belong, taget.cur_belong);
       
        if (OnChange != null)
        {
            OnChange();
        }
    }

    private bool CheckPoint(Vector2 wp)
    {
        if (drawController == null)
        {
            return false;
        }
        return drawController.CheckPoint(wp);
    }

    private void OnFailureMessge()
    {
        SceneInterfaceFunHelper.UI.AlertText(129, 2f);
    }

    private void OnDestroy()
    {
        // Drops subscribers so a destroyed label no longer holds or invokes them.
        OnChange = null;
    }
}
