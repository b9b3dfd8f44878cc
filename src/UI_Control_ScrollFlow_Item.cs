/*
 * Positions, fades and scales one item of a UI_Control_ScrollFlow. Init caches its RectTransform,
 * Image, parent and starting colour, and each Drag passes the accumulated v to the parent's
 * curves.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Control_ScrollFlow_Item : MonoBehaviour
{


    public int intValue;



    UI_Control_ScrollFlow parent;

    [HideInInspector]
    public RectTransform rect;

    public Image img;
    Vector3 p;
    Vector3 s;



    public float v;

    public float sv;

    Color color;
    public void Init(UI_Control_ScrollFlow _parent)
    {
        rect = GetComponent<RectTransform>();

        img = GetComponent<Image>();


        parent = _parent;


        color = img.color;
    }



    public void Drag(float value)
    {

        // v accumulates across drags, so each value is an offset from the last.
        v += value;
        p = rect.localPosition;

        p.x = parent.GetPosition(v);
        rect.localPosition = p;

        color.a = parent.GetApa(v);

        img.color = color;


        sv = parent.GetScale(v);


        s.x = sv;
        s.y = sv;

        s.z = 1;

        rect.localScale = s;

    }

}
