/*
 * Editable wall dimension that shows the rounded start-end length. When editing ends, it scales
 * the current offset from the wall's line to the typed value and adjusts by half that side's
 * thickness. It then moves the wall perpendicular to the line through WallLine2D.Move, and
 * OnChange runs only when Move reports success.
 */
using DrawObjs;
using UnityEngine;
using UnityEngine.UI;

public class UILableWallInputSize : UILableBase
{
    [SerializeField] private InputField uitarget;
    private SceneController2D drawController;
    public WallLine2D wall { get; private set; }
    public LineOpen line { get; private set; }
    public System.Action OnChange;
    /// <summary>
    /// Length shown at Init; it is used both to ignore unchanged edits and as the divisor for
    /// scaling.
    /// </summary>
    private int curent_len;

    public void SetData(Vector2 start, Vector2 end,WallLine2D wall , LineOpen line, SceneController2D drawController)
    {
        this.start = start;
        this.end = end;
        this.wall = wall;
        this.line = line;
        this.drawController = drawController;
        // The angle is set before Init here, the reverse of the base SetData.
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
        ClearEvent();
        curent_len = Mathf.RoundToInt(Vector3.Distance(start, end));
        uitarget.text = curent_len.ToString();
        InitEvent();
    }

    public void OnChangeInput(string s)
    {
        StringHelper.SubString(ref s, 5);

        // Nothing happens, and no message is shown, if the wall, its inner wall or the line is
        // missing, or the text is empty.
        if (wall == null)
        {
            return;
        }

        if (wall.wall == null)
        {
            return;
        }

        if (line == null)
        {
            return;
        }

        if (s == "")
        {
            return;
        }

        int temp = InputStringToInt(s);

        if (temp == curent_len)
        {
            return;
        }

        Vector2 line_start = line.start;
        Vector2 line_end = line.end;

        Vector2 line_dir = line_end - line_start;

        Vector2 line_cp_dir = GeometryHelper.Rotate(line_dir.normalized, 90f);//line的垂直方向；
        float curent_s_mm = GeometryHelper.GetDistance(line_start, line_end, start);//当前起点到吸附点的距离
        float curent_e_mm = GeometryHelper.GetDistance(line_start, line_end, end);//当前终点到吸附点的距离
        float curent_mm = Mathf.Max(curent_s_mm, curent_e_mm);//最大值
        // Proportional scaling: curent_mm 3000, curent_len 3000 and typed 3200 give a target of
        // 3200.
        float target_mm = curent_mm / curent_len * temp;



        Vector2 anchor_raw_dir = (end - start).normalized;
        // When start lies within 1 of line_end, the raw direction is reversed.
        if (GeometryHelper.CheckEqual(start, line_end, 1f))
        {
            anchor_raw_dir = -anchor_raw_dir;
        }
        
        int m_dir = 1;

        // Afterwards line_cp_dir is within 90° of anchor_raw_dir, and m_dir records whether it was
        // flipped.
        if (Vector2.Angle(line_cp_dir, anchor_raw_dir) > 90)
        {
            line_cp_dir = -line_cp_dir;
            m_dir = -1;
        }

        // The default is the up thickness. The down line uses thickness_down, and a line matching
        // neither keeps the default.
        int thickness = wall.wall.data.thickness;

        if(wall != null && wall.wall != null)
        {
            if (wall.wall.GetShowLineUp() == line)
            {
                thickness = wall.wall.data.thickness;
            }
            else if(wall.wall.GetShowLineDown()== line)
            {
                thickness = wall.wall.data.thickness_down;
            }
        }

        // Integer arithmetic: thickness 115 with m_dir -1 adds -57, not -57.5.
        target_mm += (thickness * m_dir / 2);

        // This is now the signed move distance. Continuing the example with thickness 240 and
        // m_dir -1: 3200 - 120 - 3000 = 80 along the flipped perpendicular.
        target_mm = Mathf.RoundToInt(target_mm - curent_mm);

        Vector2 center_mm = ((line_start + line_end) * 0.5f);

        // The line's midpoint is shifted, and Move receives both the new and old centres.
        Vector2 new_center_mm = center_mm + line_cp_dir * target_mm;

        if (wall.Move(drawController, wall.wall.parent, new_center_mm, center_mm, drawController.thickness))
        {
            if (OnChange != null)
            {
                OnChange();
            }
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
        // Drops subscribers once the label is destroyed.
        OnChange = null;
    }
}
