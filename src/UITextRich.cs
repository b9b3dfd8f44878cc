/*
 * Shows a string in a Text, optionally shortened by UIExtension.SetTextWithEllipsisNew, and wraps
 * every occurrence of a chosen substring in a color tag. Each setter stores its value and
 * re-renders through InitUI, and OnEnable re-renders too.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITextRich : MonoBehaviour
{
    [SerializeField] private RichData data_rich = new RichData();
    [SerializeField] private EllipsisData data_ellipsis = new EllipsisData();

    [SerializeField] private Text text;
    private string data = "";
    private void OnEnable()
    {
        InitUI();
    }


    
    
    public void Init(string data)
    {
        this.data = data;
        // New text clears the highlight substring, so a highlight must be set again after Init.
        data_rich.SetRich(null);
        InitUI();
    }
   
    public void SetRich(string rich, string color_string)
    {
        data_rich.SetRich(rich, color_string);
        InitUI();
    }
    public void SetRich(string rich)
    {
        data_rich.SetRich(rich);
        InitUI();
    }
    public void SetRichColor(string color_string)
    {
        data_rich.SetRichColor(color_string);
        InitUI();
    }
    void InitUI()
    {
        string infov = GetCanShowInfo(data);

        text.text = data_rich.To(infov);
    }
    string GetCanShowInfo(string info)
    {
        if (string.IsNullOrEmpty(info))
        {
            return "";
        }
        if (data_ellipsis == null || !data_ellipsis.b_enable_ellipsis)
        {
            return info;
        }
        // The shortening writes into the Text and the string left there is read back. Coloring is
        // applied after it, so the tags are not cut by the shortening.
        UIExtension.SetTextWithEllipsisNew(text, info);
        
        return text.text;
   
    }
    [System.Serializable]
    public class RichData
    {
        [SerializeField] public bool b_rich = true;
        [SerializeField] private string color_string = "#ff0000";
        [SerializeField] public string rich = "";

      
        public void SetRich(string rich, string color_string)
        {
            this.rich = rich;
            this.color_string = color_string;
        }
        public void SetRich(string rich)
        {
            this.rich = rich;
        }
        public void SetRichColor(string color_string)
        {
            this.color_string = color_string;
        }
        public string To(string info)
        {
            if (string.IsNullOrEmpty(info))
            {
                return "";
            }
            if (b_rich)
            {
                // A missing substring or color leaves the text unchanged.
                if (string.IsNullOrEmpty(rich) || string.IsNullOrEmpty(color_string))
                {
                    return info;
                }
                string prefix = "<color=" + color_string + ">";
                string suffix = "</color>";
                // For info "abcab", rich "ab" and color "#ff0000", the result is
                // "<color=#ff0000>ab</color>c<color=#ff0000>ab</color>".
                return info.Replace(rich, prefix + rich + suffix);

            }
            return info;

        }

    }
    [System.Serializable]
    public class EllipsisData
    {
        [SerializeField] public bool b_enable_ellipsis = true;
    }
}
