/*
 * Sets a Text's font size from the chosen FontSizeType, divided by the product of the horizontal
 * local scales of the object and its nearest ancestors. This keeps the rendered size near the
 * nominal one under scaled parents. It runs in Awake and again when SetFontSizeType changes the
 * type.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITextFontSize : MonoBehaviour
{
    public enum FontSizeType
    {
        e_font_10 = 10,
        e_font_11 = 11,
        /// <summary>
        /// Not every enum value equals its pixel size (e_font_14 to e_font_20 are 0 to 3), so sizes
        /// come from the switch in Init rather than from a cast.
        /// </summary>
        e_font_12 = -1,
        e_font_14,
        e_font_16,
        e_font_18,
        e_font_20,
        e_font_24 = 24,
        e_font_28 = 28,
        e_font_30 = 30,

    }
    
    [SerializeField]private FontSizeType size_type = FontSizeType.e_font_18;
    [SerializeField] private int dg_level = 3;
  

    private void Awake()
    {
        Init();
    }
    private void Init()
    {
        var t = GetComponent<Text>();
        if (t == null) { return; }
        var rect = GetComponent<RectTransform>();
        // A zero horizontal scale leaves the font size unchanged.
        if(rect == null || rect.lossyScale.x == 0) { return; }

        int fs = 16;
        switch (size_type)
        {
            case FontSizeType.e_font_10:
                fs = 10;
                break;
            case FontSizeType.e_font_11:
                fs = 11;
                break;
            case FontSizeType.e_font_12:
                fs = 12;
                break;
            case FontSizeType.e_font_14:
                fs = 14;
                break;
            case FontSizeType.e_font_16:
                fs = 16;
                break;
            case FontSizeType.e_font_18:
                fs = 18;
                break;
            case FontSizeType.e_font_20:
                fs = 20;
                break;
            case FontSizeType.e_font_24:
                fs = 24;
                break;
            case FontSizeType.e_font_28:
                fs = 28;
                break;
            case FontSizeType.e_font_30:
                fs = 30;
                break;
            default:
                break;
        }
        float bl = 1;
        GetBL(rect, dg_level, ref bl);
        fs = Mathf.RoundToInt(fs / bl);
   
 
        t.fontSize = fs;
        
    }
    /// <summary>
    /// Multiplies localScale.x of t and its parents, over at most level transforms, stopping before
    /// null or UIMgr.UICanvas. With dg_level 3 and scales 1, 1.5 and 1, a size of 18 becomes
    /// round(18 / 1.5) = 12.
    /// </summary>
    private static void GetBL(Transform t, int level, ref float bl)
    {
        if(t == null) { return; }
        if (t == UIMgr.UICanvas) { return; }
        if (level == 0) { return; }
        bl = bl * t.localScale.x;
        level--;
        GetBL(t.parent, level, ref bl);
    }

   

    public void SetFontSizeType(FontSizeType t)
    {
        if(size_type == t) { return; }
        size_type = t;
        Init();
    }
}
