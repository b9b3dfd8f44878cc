/*
 * Base for labels fed by 3D points. SetData stores start, end and an info string, then calls Init.
 * Orientation is set separately, since SetAngle takes screen-space points from the caller, and
 * placement uses UILableBase's shared conversion.
 */
using UnityEngine;

public class UILableBase3D : MonoBehaviour
{
    public Vector3 start { get; protected set; }
    public Vector3 end { get; protected set; }
    public string info { get; protected set; }

    public void SetData(Vector3 start, Vector3 end,string info)
    {
        this.start = start;
        this.end = end;
        this.info = info;
        Init();
    }

    protected virtual void Init() { }

    /// <summary>
    /// The direction is negated when it points left or straight down, so the vector measured
    /// against Vector2.right always has x &gt; 0 or points up. For example, s=(0,0), e=(-5,0)
    /// measures (1,0). The result is negated into the Z rotation.
    /// </summary>
    public void SetAngle(Vector2 s, Vector2 e)
    {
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

    public void SetScreenPos(Vector2 pos)
    {
        this.GetComponent<RectTransform>().anchoredPosition = CoverScreenPos(pos);
    }

    public static Vector2 CoverScreenPos(Vector2 pos)
    {
        return UILableBase.CoverScreenPos(pos);
    }

    protected int InputStringToInt(string s)
    {
        StringHelper.SubString(ref s, 5);
        float len = 0;
        if(!float.TryParse(s,out len))
        {
            return 0;
        }
        return Mathf.Abs(Mathf.RoundToInt(len));
    }
}
