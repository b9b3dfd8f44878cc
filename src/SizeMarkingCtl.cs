/*
 * Manages size markings on a UI canvas. AddSizeMarkingTemp clones two inactive templates once per
 * marking, one for the line and one for the text. Both clones get the same rect data, directions,
 * offset and scale, face the same way and are tracked in two lists. Font size and colour come from
 * MarkingArkManage and are pushed to the templates and every clone. ClearSizeMarking destroys the
 * clones and keeps the templates, and Init sizes the root from rect data or a scheme and resets
 * its placement.
 */
using System.Collections.Generic;
using ZalreRen;
using UnityEngine;

public class SizeMarkingCtl : MonoBehaviour
{
    public SizeMarkingTemp sizeLineTemp;
    public SizeMarkingTemp sizeInfoTemp;

    private RectTransform thisRect;

    private Vector3? cameraPos;

    private List<SizeMarkingTemp> listSizeLine = new List<SizeMarkingTemp>();
    private List<SizeMarkingTemp> listSizeInfo = new List<SizeMarkingTemp>();

    // Start is called before the first frame update
    void Start()
    {
        sizeLineTemp.gameObject.SetActive(false);//恒为关闭状态
        sizeInfoTemp.gameObject.SetActive(false);//恒为关闭状态

        //设置字体、颜色
        SetFontSize((int)(MarkingArkManage.Instance.CurrFontSize * 8) + 20);//设置字号
        SetColors(MarkingArkManage.Instance.CurrColor);//设置颜色
    }

    /// <summary>
    /// 放大字号
    /// </summary>
    public void AddFontSize()
    {
        SetFontSize((int)(MarkingArkManage.Instance.AddFontSize() * 8) + 20);
    }

    /// <summary>
    /// 缩小字号
    /// </summary>
    public void SubFontSize()
    {
        SetFontSize((int)(MarkingArkManage.Instance.SubFontSize() * 8) + 20);
    }

    private void SetFontSize(int size = 56)
    {
        // The template is updated along with the clones, so markings cloned after this call come
        // from the updated template.
        sizeInfoTemp.SetFontSize(size);
        foreach (var item in listSizeInfo)
        {
            item.SetFontSize(size);
        }
    }

    /// <summary>
    /// 变更颜色
    /// </summary>
    public void SwitchColor()
    {
        SetColors(MarkingArkManage.Instance.SwitchColor());//设置颜色
    }


    /// <summary>
    /// 设置颜色
    /// </summary>
    /// <param name="color"></param>
    public void SetColors(Color color)
    {
        sizeInfoTemp.SetColor(color);
        // Colour, unlike font size, also goes to the line template and the line clones.
        sizeLineTemp.SetColor(color);
        foreach (var item in listSizeInfo)
        {
            item.SetColor(color);
        }
        foreach (var item in listSizeLine)
        {
            item.SetColor(color);
        }
    }

    private void SetZoom()
    {
        foreach (var item in listSizeInfo)
        {
            item.SetZoom();
        }
        foreach (var item in listSizeLine)
        {
            item.SetZoom();
        }
    }

    public void Init(UIClass.RectTransfromData rectData, Vector3? scale = null)
    {
        thisRect = transform as RectTransform;
        ModelConvertJson.SetRectTransfromData(thisRect, rectData, scale);
        // After the rect data is applied, position, rotation and scale are reset, so the root sits
        // at its parent's origin, unrotated, at unit scale.
        thisRect.anchoredPosition3D = Vector3.zero;
        thisRect.localEulerAngles = Vector3.zero;
        thisRect.localScale = Vector3.one;
    }

    public void Init(Scheme.FCLScheme _fclScheme)
    {
        thisRect = transform as RectTransform;
        // The scheme's width and height become the rect size directly.
        thisRect.sizeDelta = new Vector2(_fclScheme.width, _fclScheme.height);
        thisRect.anchoredPosition3D = Vector3.zero;
        thisRect.localEulerAngles = Vector3.zero;
        thisRect.localScale = Vector3.one;
    }

    public void ClearSizeMarking()
    {
        // Only the clones are destroyed; the templates stay for later markings.
        ZalreRen.UITools.DestroyList(ref listSizeLine);
        ZalreRen.UITools.DestroyList(ref listSizeInfo);
    }

    /// <summary>
    /// 添加标注
    /// </summary>
    public void AddSizeMarkingTemp(UIClass.RectTransfromData data, string _name, List<UIClass.Direction> dirs = null, int dis = 100, bool inside = false, float scale = 1f)
    {
        // Null data adds nothing, and a null direction list becomes empty, so the clones get no
        // side offsets.
        if (data != null)
        {
            if (dirs == null)
            {
                dirs = new List<UIClass.Direction>();
            }
            var sizeTemp = GameObject.Instantiate(sizeLineTemp.transform, sizeLineTemp.transform.parent).GetComponent<SizeMarkingTemp>();
            sizeTemp.gameObject.SetActive(true);
            sizeTemp.Init(scale);
            sizeTemp.name = _name;
            ModelConvertJson.SetRectTransfromData(sizeTemp.transform as RectTransform, data);
            // Listed directions are applied in the fixed order up, down, left, right, all with the
            // same distance and inside flag.
            if (dirs.Contains(UIClass.Direction.Up))
            {
                sizeTemp.SetUp(dis, inside);
            }
            if (dirs.Contains(UIClass.Direction.Down))
            {
                sizeTemp.SetDown(dis, inside);
            }
            if (dirs.Contains(UIClass.Direction.Left))
            {
                sizeTemp.SetLeft(dis, inside);
            }
            if (dirs.Contains(UIClass.Direction.Right))
            {
                sizeTemp.SetRight(dis, inside);
            }


            // The billboard component is added only if missing and is set to face minus forward.
            ZalreRen.UITools.AddMissingComponent<BillboradShow>(sizeTemp.gameObject).Init(-Vector3.forward);

            listSizeLine.Add(sizeTemp);

            var sizeInfo = GameObject.Instantiate(sizeInfoTemp.transform, sizeInfoTemp.transform.parent).GetComponent<SizeMarkingTemp>();
            sizeInfo.gameObject.SetActive(true);
            sizeInfo.Init(scale);
            sizeInfo.name = _name;
            // The text clone repeats the line clone's placement so the two stay aligned.
            ModelConvertJson.SetRectTransfromData(sizeInfo.transform as RectTransform, data);
            if (dirs.Contains(UIClass.Direction.Up))
            {
                sizeInfo.SetUp(dis, inside);
            }
            if (dirs.Contains(UIClass.Direction.Down))
            {
                sizeInfo.SetDown(dis, inside);
            }
            if (dirs.Contains(UIClass.Direction.Left))
            {
                sizeInfo.SetLeft(dis, inside);
            }
            if (dirs.Contains(UIClass.Direction.Right))
            {
                sizeInfo.SetRight(dis, inside);
            }

            ZalreRen.UITools.AddMissingComponent<BillboradShow>(sizeInfo.gameObject).Init(-Vector3.forward);

            listSizeInfo.Add(sizeInfo);

            // The current colour is applied again after one frame, on top of whatever colour the
            // clones had at creation.
            GameManager.Instance.WaitAFrame(() =>
            {
                sizeTemp?.SetColor(MarkingArkManage.Instance.CurrColor);
                sizeInfo?.SetColor(MarkingArkManage.Instance.CurrColor);
            });
        }
    }
}
