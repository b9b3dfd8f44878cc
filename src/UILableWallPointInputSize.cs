/*
 * Renders a label with an input field laid along a wall segment from start to end, showing its
 * rounded length so the user can type a new one. SetData stores the segment, the point to move,
 * the layer, the line, the controller and the owning wall line, then orients the label and fills
 * the field. On end edit, OnChangeInput turns the typed length into a distance to move wallpoint
 * along the segment. When the owning wall has a center line, the distance is instead the change in
 * center-line length reported by w_belong.GetCenterLineLenth. A successful Move fires OnChange; a
 * refused one reruns Init to restore the shown length.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DrawObjs;
public class UILableWallPointInputSize : UILableBase
{
    [SerializeField]
    private InputField uitarget;

    public WallSegmentPoint2D wallpoint { get; private set; }

    public LineOpen line { get; private set; }

    private SceneController2D drawController;
    public LayerInfo info { get; private set; }

    public Action OnChange;

    public bool b_reverse { get; private set; }

    public WallLine2D w_belong { get; private set; }

    private int curent_len;
    public void SetData(Vector2 start, Vector2 end, WallSegmentPoint2D wallpoint, LayerInfo info, LineOpen line, SceneController2D drawController, bool b_reverse, WallLine2D w_belong)
    {
        this.start = start;
        this.end = end;
        this.wallpoint = wallpoint;
        this.info = info;
        this.line = line;
        this.drawController = drawController;
        this.b_reverse = b_reverse;
        this.w_belong = w_belong;

        SetAngle();

        Init();
    }

    /// <summary>
    /// The direction is flipped when the segment points leftwards, or straight down when vertical,
    /// so the angle is always taken from a direction pointing right or up. This keeps the text from
    /// being upside down.
    /// </summary>
    protected override void SetAngle()
    {
        Vector2 p1 = start;
        Vector2 p2 = end;
        Vector2 normal = (p2 - p1);
        normal.Normalize();
        float angle = 0;
        if (p2.x < p1.x)
        {
            angle = GeometryHelper.AngleFromTo(-normal, Vector2.right);
        }
        else if (p2.x == p1.x)
        {
            if (p2.y < p1.y)
            {
                angle = GeometryHelper.AngleFromTo(-normal, Vector2.right);
            }
            else
            {
                angle = GeometryHelper.AngleFromTo(normal, Vector2.right);
            }
        }
        else
        {
            angle = GeometryHelper.AngleFromTo(normal, Vector2.right);
        }
        transform.eulerAngles = new Vector3(0, 0, -angle);
    }

    void ClearEvent()
    {
        uitarget.onEndEdit.RemoveAllListeners();
    }


    private void InitEvent()
    {
        uitarget.onEndEdit.AddListener(OnChangeInput);
    }

    /// <summary>
    /// Removing every onEndEdit listener before adding one keeps exactly one OnChangeInput listener
    /// however often Init runs.
    /// </summary>
    protected override void Init()
    {
        ClearEvent();

        // The length is rounded to the nearest integer, so 1234.6 displays as 1235.
        curent_len = Mathf.RoundToInt(Vector3.Distance(start, end));
        uitarget.text = curent_len.ToString();

        InitEvent();

    }

    public void OnChangeInput(string s)
    {
        StringHelper.SubString(ref s, 5);
        if (wallpoint == null)
        {
            return;
        }
        if(line == null)
        {
            return;
        }
        // Empty input is ignored and the field is left as typed.
        if (s == "")
        {
            return;
        }
        int lentarget = InputStringToInt(s);
        if(lentarget == curent_len)
        {
            return;
        }
        // With 3000 shown and 3200 typed, the move is 200.
        int move = lentarget - curent_len;


        //这个是选择的线段是否包含在 组合的中心线上
        if (w_belong != null)
        {
            if (w_belong.wall != null)
            {
                if (w_belong.wall.l_center != null)
                {
                    // When "wallpoint lies within 1 of the center-line start" disagrees with
                    // !b_lock_start, ChangeLockStart is called before GetCenterLineLenth and
                    // called again afterwards.
                    bool tobool = !w_belong.b_lock_start;
                    
                    //需要翻转的情况
                    bool b_isfan = false;
                    //如果中心线
                    if (GeometryHelper.CheckEqual(wallpoint.point, w_belong.wall.l_center.start, 1f) != tobool)
                    {
                        w_belong.ChangeLockStart();
                        b_isfan = true;
                    }
                    // The move becomes the center-line change: a current length of 4000 and a
                    // computed 4200 give a move of 200.
                    int w_belong_len_cur = Mathf.RoundToInt(Vector2.Distance(w_belong.wall.l_center.start, w_belong.wall.l_center.end));//当前，应该是修改前的数值，后到修改后
                    move = w_belong.GetCenterLineLenth(line, lentarget) - w_belong_len_cur;

                    if(b_isfan)
                    {
                        w_belong.ChangeLockStart();
                    }
                }
            }
        }


        // The direction is end minus start when b_reverse is true, otherwise start minus end. A
        // negative move shifts the point the opposite way.
        Vector2 normal = end-start;
        if(!b_reverse)
        {
            normal = -normal;
        }
        Vector2 target = wallpoint.point + normal.normalized * move;

        // On refusal, Init rereads start and end and resets the field to the unchanged length.
        if(wallpoint.Move(drawController,info,target))
        {
            OnChange?.Invoke();
        }
        else
        {
            Init();
        }
    }

    private void OnDestroy()
    {
        OnChange = null;
    }
}
