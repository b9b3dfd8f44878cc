/*
 * Read-only dimension text. SetData stores the segment plus offset_mm, type, pos1 and pos2, shows
 * the rounded 2D length, then rotates the label along the segment. type, pos1 and pos2 are only
 * stored here.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILableLead : UILableBase
{
    [SerializeField] private Text uitarget;
    public int type;
    public Vector2 pos1;
    public Vector2 pos2;
    private int curent_len;

    public void SetData(Vector2 start, Vector2 end, int offset_mm, int type, Vector2 pos1, Vector2 pos2)
    {
        this.start = start;
        this.end = end;
        this.offset_mm = offset_mm;
        this.type = type;
        this.pos1 = pos1;
        this.pos2 = pos2;
        Init();
        SetAngle();
    }

    protected override void Init()
    {
        // Rounded to a whole number, so 1234.4 shows as 1234.
        curent_len = Mathf.RoundToInt(Vector2.Distance(start, end));
        uitarget.text = curent_len.ToString();
    }

    public void SetColor(Color c)
    {
        uitarget.color = c;
    }

    /// <summary>
    /// When the direction is flipped (left or straight down) the pivot is bottom-centre; otherwise
    /// it is top-centre. anchoredPosition places the pivot, so this choice sets which edge of the
    /// text sits at the screen position.
    /// </summary>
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
            this.transform.GetComponent<RectTransform>().pivot = new Vector2(0.5f,0f);
        }
        else if (e.x == s.x)
        {
            if (e.y < s.y)
            {
                angle_pan = GeometryHelper.AngleFromTo(-t, Vector2.right);
                this.transform.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0f);
            }
            else
            {
                angle_pan = GeometryHelper.AngleFromTo(t, Vector2.right);
                this.transform.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 1f);
            }
        }
        else
        {
            angle_pan = GeometryHelper.AngleFromTo(t, Vector2.right);
            this.transform.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 1f);
        }

        transform.eulerAngles = new Vector3(0, 0, -angle_pan);
    }

}
