/*
 * Base for 2D screen labels built from a start and end point. SetData stores them, resets
 * offset_mm, then runs the Init and SetAngle hooks in that order. The static width and height are
 * shared by every label and drive the conversion to the 1920x1080 reference canvas.
 */
using UnityEngine;

public class UILableBase : MonoBehaviour
{
    public static float width { get; protected set; } = Screen.width;
    public static float height { get; protected set; } = Screen.height;
    public Vector2 start { get; protected set; }
    public Vector2 end { get; protected set; }
    public int offset_mm { get; protected set; }

    protected virtual void Init() { }
    public void SetData(Vector2 start, Vector2 end)
    {
        this.start = start;
        this.end = end;
        this.offset_mm = 0;
        Init();
        SetAngle();
    }

    protected virtual void SetAngle()
    {

    }

    public void SetScreenPos(Vector2 pos)
    {
        this.GetComponent<RectTransform>().anchoredPosition = CoverScreenPos(pos);
    }

    //适配 缩放
    //设置当前屏幕大小。
    public static void SetCurentScreenSize(float w, float h)
    {
        width = w;
        height = h;
    }

    public static void UpdateCurentScreenSize(Vector2Int v)
    {
        width = v.x;
        height = v.y;
    }

    /// <summary>
    /// The net effect scales both axes by 1920/width. On a 1920x1200 screen, (960,600) gives d_y =
    /// 600/1.111 = 540, then 540 × 1.778 / 1.6 = 600.
    /// </summary>
    public static Vector2 CoverScreenPos(Vector2 pos)
    {
        float biLi1920 = 16f / 9f;
        float width_biLi = (width * 1f / height);
        float width_bi = (1f * width / 1920f);
        float height_bi = (1f * height / 1080f);

        float d_x = pos.x / width_bi;
        float d_y = pos.y / height_bi;
        d_y = d_y * biLi1920 / width_biLi;
        return new Vector2(d_x, d_y);
    }

    protected int InputStringToInt(string s)
    {
        StringHelper.SubString(ref s, 5);
        float len = 0;
        if (!float.TryParse(s, out len))
        {
            return 0;
        }
        // A parse failure yields 0; otherwise the rounded magnitude is returned, so "-12.6" gives
        // 13.
        return Mathf.Abs(Mathf.RoundToInt(len));
    }
}
