/*
 * Shows the rounded distance between start and end as text. It orients the label along the segment
 * and sets the pivot's y to 0 or 1 according to the segment direction. SetData stores the points,
 * offset_mm and b_diandao_text, then runs Init for the text and SetAngle for the rotation and
 * pivot.
 */
using UnityEngine;
using UnityEngine.UI;
public class UILableWallTextSizeOut : UILableBase
{
    [SerializeField]
    private Text uitarget;

    /// <summary>
    /// When true, SetAngle uses the opposite pivot y for every direction.
    /// </summary>
    private bool b_diandao_text = false;

    private int curent_len;

    public void SetData(Vector2 start, Vector2 end,int offset_mm,bool b_diandao_text = false)
    {
        this.start = start;
        this.end = end;
        this.offset_mm = offset_mm;
        this.b_diandao_text = b_diandao_text;

        Init();
        SetAngle();
    }
    protected override void Init()
    {
        // The distance is rounded to the nearest integer, so 1499.5 displays as 1500.
        curent_len = Mathf.RoundToInt(UnityEngine.Vector2.Distance(start, end));
        uitarget.text = curent_len.ToString();
    }


    public void SetColor(Color c)
    {
        uitarget.color = c;
    }

    protected override void SetAngle()
    {
        UnityEngine.Vector2 p1 = start;
        UnityEngine.Vector2 p2 = end;
        UnityEngine.Vector2 normal = (p2 - p1);
        normal.Normalize();
        float angle = 0;

        // Without the flag, a flipped direction (leftward, or straight down) gets pivot y 0 and
        // any other direction gets y 1. Flipping turns the label 180 degrees relative to the
        // segment, so swapping the pivot edge keeps the text on the same side of the start-to-end
        // direction.
        if (!b_diandao_text)
        {

            // Start (0,0) and end (-5,0) point left: the direction is flipped and the pivot
            // becomes (0.5, 0).
            if (p2.x < p1.x)
            {
                angle = GeometryHelper.AngleFromTo(-normal, UnityEngine.Vector2.right);
                transform.GetComponent<RectTransform>().pivot = new UnityEngine.Vector2(0.5f, 0f);
            }
            else if (p2.x == p1.x)
            {
                if (p2.y < p1.y)
                {
                    angle = GeometryHelper.AngleFromTo(-normal, UnityEngine.Vector2.right);
                    transform.GetComponent<RectTransform>().pivot = new UnityEngine.Vector2(0.5f, 0f);
                }
                else
                {
                    angle = GeometryHelper.AngleFromTo(normal, UnityEngine.Vector2.right);
                    transform.GetComponent<RectTransform>().pivot = new UnityEngine.Vector2(0.5f, 1f);
                }
            }
            else
            {
                angle = GeometryHelper.AngleFromTo(normal, UnityEngine.Vector2.right);
                transform.GetComponent<RectTransform>().pivot = new UnityEngine.Vector2(0.5f, 1f);
            }

        }
        else
        {
            
            // With the flag, every direction gets the opposite pivot y, so start (0,0) and end
            // (-5,0) now get (0.5, 1), which puts the text on the other side of the segment.
            if (p2.x < p1.x)
            {
                angle = GeometryHelper.AngleFromTo(-normal, UnityEngine.Vector2.right);
                transform.GetComponent<RectTransform>().pivot = new UnityEngine.Vector2(0.5f, 1f);
            }
            else if (p2.x == p1.x)
            {
                if (p2.y < p1.y)
                {
                    angle = GeometryHelper.AngleFromTo(-normal, UnityEngine.Vector2.right);
                    transform.GetComponent<RectTransform>().pivot = new UnityEngine.Vector2(0.5f, 1f);
                }
                else
                {
                    angle = GeometryHelper.AngleFromTo(normal, UnityEngine.Vector2.right);
                    transform.GetComponent<RectTransform>().pivot = new UnityEngine.Vector2(0.5f, 0f);
                }
            }
            else
            {
                angle = GeometryHelper.AngleFromTo(normal, UnityEngine.Vector2.right);
                transform.GetComponent<RectTransform>().pivot = new UnityEngine.Vector2(0.5f, 0f);
            }
        }
            transform.eulerAngles = new UnityEngine.Vector3(0, 0, -angle);
    }
}
