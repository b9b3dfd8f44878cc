/*
 * Shows the rounded distance between start and end as read-only text, and rotates the label along
 * the segment. The direction is flipped for leftward or straight-down segments so the text never
 * reads upside down.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILableWallTextSize : UILableBase
{
    [SerializeField]
    private Text uitarget;

    private int curent_len;

    protected override void Init()
    {
        // The distance is rounded to the nearest integer, so 299.5 displays as 300.
        curent_len = Mathf.RoundToInt(UnityEngine.Vector3.Distance(start, end));
        uitarget.text = curent_len.ToString();
    }

    protected override void SetAngle()
    {
        UnityEngine.Vector2 p1 = start;
        UnityEngine.Vector2 p2 = end;
        UnityEngine.Vector2 normal = (p2 - p1);
        normal.Normalize();
        float angle = 0;
        // The flip cases match UILableWallPointInputSize.SetAngle, so both kinds of label line up
        // the same way on the same segment.
        if (p2.x < p1.x)
        {
            angle = GeometryHelper.AngleFromTo(-normal, UnityEngine.Vector2.right);
        }
        else if (p2.x == p1.x)
        {
            if (p2.y < p1.y)
            {
                angle = GeometryHelper.AngleFromTo(-normal, UnityEngine.Vector2.right);
            }
            else
            {
                angle = GeometryHelper.AngleFromTo(normal, UnityEngine.Vector2.right);
            }
        }
        else
        {
            angle = GeometryHelper.AngleFromTo(normal, UnityEngine.Vector2.right);
        }
        transform.eulerAngles = new UnityEngine.Vector3(0, 0, -angle);
    }
}
