/*
 * Simple text label: SetData stores a position and sets the text, SetColor and GetColor wrap the
 * Text colour, and placement goes through UILableBase's shared conversion.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UILableText : MonoBehaviour
{
    [SerializeField] private Text uitarget;
    public Vector2 pos { get; protected set; }

    public void SetData(Vector2 pos, string info)
    {
        this.pos = pos;
        uitarget.text = info;
    }

    public void SetColor(Color c)
    {
        uitarget.color = c;
    }

    public Color GetColor()
    {
        // With no Text assigned, the colour reads as white.
        if(uitarget==null)
        {
            return Color.white;
        }
        return uitarget.color;
    }

    public void SetScreenPos(Vector2 pos)
    {
        this.GetComponent<RectTransform>().anchoredPosition = CoverScreenPos(pos);
    }

    public static Vector2 CoverScreenPos(Vector2 pos)
    {
        return UILableBase.CoverScreenPos(pos);
    }
}
