/*
 * Draws a scaled layout of a scheme's rectangles. Each UIFrame becomes a copy of one of three
 * templates, chosen by name, and the scheme's width to height ratio sets the root's aspect ratio.
 */
using Scheme;
using UnityEngine;
using UnityEngine.UI;

public class SchemeDesignUI : MonoBehaviour
{
    public RectTransform rootRect;
    AspectRatioFitter arf;
    RectTransform thisRect;
    public RectTransform danYuanTemp;
    public RectTransform ceGuiTemp;
    public RectTransform zhuangJiaoTemp;
    float zoomValue;
    public void Init(FCLScheme _fclSchemeNew) 
    {
        thisRect = GetComponent<RectTransform>();

        arf = rootRect.GetComponent<AspectRatioFitter>();
        arf.aspectRatio = _fclSchemeNew.width * 1f / _fclSchemeNew.height;

        //两个数中更大的那个
        if (_fclSchemeNew.width > _fclSchemeNew.height)
        {
            // The larger dimension sets the scale. A width of 3000 on a 600-wide rect gives 5, so
            // a unit 1000 wide is drawn 200 wide.
            zoomValue = _fclSchemeNew.width / thisRect.rect.width;
        }
        else
        {
            zoomValue = _fclSchemeNew.height / thisRect.rect.height;
        }

        // A zero scale would divide by zero below, so it becomes 1.
        if (zoomValue == 0)
        {
            zoomValue = 1;
        }

        foreach (UIFrame item in _fclSchemeNew.listRect)
        {

            RectTransform recttf;

            if (item.name.Contains("侧柜"))
            {
                recttf = Instantiate(ceGuiTemp, rootRect);
            }
            else if (item.name.Contains("转角"))
            {
                recttf = Instantiate(zhuangJiaoTemp, rootRect);
            }
            else
            {
                recttf = Instantiate(danYuanTemp, rootRect);
            }

            recttf.gameObject.SetActive(true);
            recttf.anchoredPosition3D = item.data.GetPos() / zoomValue;
            recttf.sizeDelta = item.data.GetSize() / zoomValue;
        }
    }
}
