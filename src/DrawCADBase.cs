using DG.Tweening;
using ZalreRen;
using DrawCAD;
using ICSharpCode.SharpZipLib.GZip;
using Newtonsoft.Json;
using netDxf.Entities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using TriLibCore.Samples;
using UnityEngine;
using UnityEngine.UI;
#if UNITY_EDITOR
using UnityEditor;
using static DrawCAD.MakeMarkForStep;
#endif
public class DrawCADBase : MonoBehaviour
{
    [HideInInspector]
    public RectTransform thisRect;

    [HideInInspector]
    public DrawCADPage drawCADPage;
    public DrawCAD.FCLPage fclPage;

    public RectTransform rectCAD;

    public RectTransform rectRuler;

    [HideInInspector]
    public AspectRatioFitter aspectRatio;
    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="_fclPage"></param>
    public virtual void Init(DrawCAD.FCLPage _fclPage)
    {
        thisRect = transform as RectTransform;

        fclPage = _fclPage;
        drawCADPage = GetComponentInParent<DrawCADPage>();
        aspectRatio = rectCAD.gameObject.AddMissingComponent<AspectRatioFitter>();

        Vector3 minPoint = drawCADPage.originPoint.InverseTransformPoint(_fclPage.minPoint.Value / 1000f) * 1000;
        Vector3 maxPoint = drawCADPage.originPoint.InverseTransformPoint(_fclPage.maxPoint.Value / 1000f) * 1000;
        List<Vector3> minAndMax = FCLComm.GetMiniAndMaxPoint(minPoint, maxPoint);
        minPointInverse = minAndMax[0];
        maxPointInverse = minAndMax[1];
    }

    public void ShowDetailRuler(bool isShow)
    {
        foreach (var ruler in detailRulerLists)
        {
            ruler.gameObject.SetActive(isShow);
        }
        FilterRuler(detailRulerLists);
        FilterRuler(rulerLineLists);
    }
    public float zoomScale = 1;
    public void Show(bool isShow)
    {
        canvasGroup = gameObject.AddMissingComponent<CanvasGroup>();
        canvasGroup.interactable = isShow;
        if (isShow)
        {
            canvasGroup.alpha = 1;
        }
        else
        {

            canvasGroup.alpha = 0;
        }
    }

    private CanvasGroup canvasGroup;

    public List<DrawCAD.DrawRect> drawRects = new List<DrawCAD.DrawRect>();
    public List<RectTransform> drawLists = new List<RectTransform>();
    public List<DrawCAD.RulerLine> rulerLines = new List<DrawCAD.RulerLine>();
    public List<RectTransform> rulerLineLists = new List<RectTransform>();

    public List<RectTransform> detailRulerLists = new List<RectTransform>();

    public void DrawRulerLine()
    {
        UITools.DestroyList(ref rulerLineLists);
        UITools.DestroyList(ref detailRulerLists);

        foreach (var ruler in rulerLines)
        {
            RectTransform temp = GameObject.Instantiate<RectTransform>(DrawCADType.instance.GetDrawTemp(ruler.drawType), rectRuler);
            temp.localScale = Vector3.one;
            temp.localEulerAngles = Vector3.zero;
            switch (ruler.drawType)
            {
                case global::DrawCAD.DrawType.横标尺:
                    temp.sizeDelta = new Vector2(Mathf.Abs(ruler.maxPoint.x - ruler.minPoint.x) * zoomScale, temp.rect.height);
                    break;
                case global::DrawCAD.DrawType.竖标尺:
                    temp.sizeDelta = new Vector2(temp.rect.width, Mathf.Abs(ruler.maxPoint.y - ruler.minPoint.y)   * zoomScale);
                    break;
                case global::DrawCAD.DrawType.引线标尺:
                    switch (ruler.leadType)
                    {
                        case global::DrawCAD.LeadType.引线1:
                        case global::DrawCAD.LeadType.引线2:
                            temp.sizeDelta = new Vector2(temp.rect.width, Mathf.Abs(ruler.maxPoint.y - ruler.minPoint.y)   * zoomScale);
                            break;
                        case global::DrawCAD.LeadType.引线3:
                        case global::DrawCAD.LeadType.引线4:
                            temp.sizeDelta = new Vector2(Mathf.Abs(ruler.maxPoint.x - ruler.minPoint.x) * zoomScale, temp.rect.height);
                            break;
                    }
                    break;
            }

            temp.gameObject.SetActive(true);
            var mark = temp.GetComponent<MarkBase>();
            if (mark != null)
            {
                mark.Init(ruler);
            }
            switch (ruler.drawLineType)
            {
                case global::DrawCAD.DrawLineType.内部右:
                    switch (ruler.drawType)
                    {
                        case global::DrawCAD.DrawType.横标尺:
                            temp.anchoredPosition = new Vector2((ruler.minPoint.x + ruler.maxPoint.x) * zoomScale / 2, ruler.maxPoint.y * zoomScale - 20);
                            break;
                        case global::DrawCAD.DrawType.竖标尺:
                            temp.anchoredPosition = new Vector2(ruler.maxPoint.x * zoomScale - 20, (ruler.minPoint.y + ruler.maxPoint.y) * zoomScale / 2);
                            break;
                        case global::DrawCAD.DrawType.引线标尺:
                            switch (ruler.leadType)
                            {
                                case global::DrawCAD.LeadType.引线1:
                                case global::DrawCAD.LeadType.引线2:
                                    temp.anchoredPosition = new Vector2(ruler.maxPoint.x * zoomScale - 20, (ruler.minPoint.y + ruler.maxPoint.y) * zoomScale / 2);
                                    break;
                                case global::DrawCAD.LeadType.引线3:
                                case global::DrawCAD.LeadType.引线4:
                                    temp.anchoredPosition = new Vector2((ruler.minPoint.x + ruler.maxPoint.x) * zoomScale / 2, ruler.minPoint.y * zoomScale + 20);
                                    break;
                            }
                            break;
                    }
                    temp.gameObject.SetActive(drawCADPage.drawCADView.togDetailRuler.isOn);
                    detailRulerLists.Add(temp);
                    break;
                case global::DrawCAD.DrawLineType.内部:
                    if (ruler.angle == 0)
                    {
                        temp.localEulerAngles = Vector3.zero;
                    }
                    else
                    {
                        temp.localEulerAngles = temp.forward * ruler.angle;
                    }
                    switch (ruler.drawType)
                    {
                        case global::DrawCAD.DrawType.横标尺:
                            temp.anchoredPosition3D = new Vector3((ruler.minPoint.x + ruler.maxPoint.x) * zoomScale / 2, ruler.minPoint.y * zoomScale, 0) + temp.up * 20;
                            break;
                        case global::DrawCAD.DrawType.竖标尺:
                            if (ruler.angle == 0)
                            {
                                temp.anchoredPosition3D = new Vector3((ruler.minPoint.x + 100) * zoomScale, (ruler.minPoint.y + ruler.maxPoint.y) * zoomScale / 2, 0);
                            }
                            else
                            {
                                temp.anchoredPosition3D = new Vector3(ruler.minPoint.x * zoomScale, (ruler.minPoint.y + ruler.maxPoint.y) * zoomScale / 2, 0) - temp.right * 15;
                            }
                            break;
                    }
                    temp.gameObject.SetActive(drawCADPage.drawCADView.togDetailRuler.isOn);
                    detailRulerLists.Add(temp);
                    break;
                case global::DrawCAD.DrawLineType.上内:
                    temp.anchoredPosition = new Vector2((ruler.minPoint + ruler.maxPoint).x * zoomScale / 2, rectCAD.rect.height / 2 + 0.5f * temp.sizeDelta.y);
                    rulerLineLists.Add(temp);
                    break;
                case global::DrawCAD.DrawLineType.下内:
                    temp.anchoredPosition = new Vector2((ruler.minPoint + ruler.maxPoint).x * zoomScale / 2, -rectCAD.rect.height / 2 - 1 * temp.sizeDelta.y);
                    rulerLineLists.Add(temp);
                    break;
                case global::DrawCAD.DrawLineType.左内:
                    temp.anchoredPosition = new Vector2(-rectCAD.rect.width / 2 - 0.5f * temp.sizeDelta.x, (ruler.minPoint + ruler.maxPoint).y * zoomScale / 2);
                    rulerLineLists.Add(temp);
                    break;
                case global::DrawCAD.DrawLineType.右内:
                    temp.anchoredPosition = new Vector2(rectCAD.rect.width / 2 + 0.5f * temp.sizeDelta.x, (ruler.minPoint + ruler.maxPoint).y * zoomScale / 2);
                    temp.localEulerAngles = new Vector3(0, 0, 180);
                    rulerLineLists.Add(temp);
                    break;
                case global::DrawCAD.DrawLineType.上外:
                    temp.anchoredPosition = new Vector2((ruler.minPoint + ruler.maxPoint).x * zoomScale / 2, rectCAD.rect.height / 2 + 1.5f * temp.sizeDelta.y);
                    rulerLineLists.Add(temp);
                    break;
                case global::DrawCAD.DrawLineType.下外:
                    temp.anchoredPosition = new Vector2((ruler.minPoint + ruler.maxPoint).x * zoomScale / 2, -rectCAD.rect.height / 2 - 2 * temp.sizeDelta.y);
                    rulerLineLists.Add(temp);
                    break;
                case global::DrawCAD.DrawLineType.左外:
                    temp.anchoredPosition = new Vector2(-rectCAD.rect.width / 2 - 1.5f * temp.sizeDelta.x, (ruler.minPoint + ruler.maxPoint).y * zoomScale / 2);
                    rulerLineLists.Add(temp);
                    break;
                case global::DrawCAD.DrawLineType.右外:
                    temp.anchoredPosition = new Vector2(rectCAD.rect.width / 2 + 1.5f * temp.sizeDelta.x, (ruler.minPoint + ruler.maxPoint).y * zoomScale / 2);
                    rulerLineLists.Add(temp);
                    temp.localEulerAngles = new Vector3(0, 0, 180);
                    break;
            }
        }
        FilterRuler(detailRulerLists);
        FilterRuler(rulerLineLists);
    }
    /// <summary>
    /// 去相同的尺寸线和标注说明
    /// </summary>
    /// <param name="rulerLines"></param>
    public void FilterRuler(List<RectTransform> rulerLines)
    {
        Dictionary<int, Vector2Int> dicW = new Dictionary<int, Vector2Int>();
        Dictionary<int, Vector2Int> dicH = new Dictionary<int, Vector2Int>();
        Dictionary<string,Vector2Int> dic = new Dictionary<string, Vector2Int>();
        int index = 0;
        string stringIndex = "";
        Vector2Int size = Vector2Int.zero;
        foreach (var ruler in rulerLines)
        {
            if (ruler.name.Contains("ScaleImageW"))
            {
                index = Mathf.RoundToInt(ruler.localPosition.x);
                size = new Vector2Int(Mathf.RoundToInt(ruler.rect.width), Mathf.RoundToInt(ruler.rect.height));
                if (dicW.ContainsKey(index))
                {
                    if (size.x == dicW[index].x)
                    {
                        ruler.gameObject.SetActive(false);
                    }
                }
                else
                {
                    dicW.Add(index, size);
                }
            }
            else if (ruler.name.Contains("ScaleImageH"))
            {
                index = Mathf.RoundToInt(ruler.localPosition.y);
                size = new Vector2Int(Mathf.RoundToInt(ruler.rect.width), Mathf.RoundToInt(ruler.rect.height));
                if (dicH.ContainsKey(index))
                {
                    if (size.y == dicH[index].y)
                    {
                        ruler.gameObject.SetActive(false);
                    }
                }
                else
                {
                    dicH.Add(index, size);
                }
            }
            else if (ruler.name.Contains("引线标注"))
            {
                stringIndex = Mathf.RoundToInt(ruler.localPosition.x) + "_" + Mathf.RoundToInt(ruler.localPosition.y);
                size = new Vector2Int(Mathf.RoundToInt(ruler.rect.width), Mathf.RoundToInt(ruler.rect.height));
                if (dic.ContainsKey(stringIndex))
                {
                    ruler.gameObject.SetActive(false);
                }
                else
                {
                    dic.Add(stringIndex, size);
                }
            }
        }
    }

    public void DrawCAD()
    {
        UITools.DestroyList(ref drawLists);

        Vector2 temp = Vector2.one;

        foreach (var drawRect in drawRects)
        {
            RectTransform draw = GameObject.Instantiate<RectTransform>(DrawCADType.instance.GetDrawTemp(drawRect.drawType), rectCAD);
            draw.localScale = new Vector3(drawRect.mirrorX ? -1 : 1, drawRect.mirrorY ? -1 : 1, 1);
            draw.anchoredPosition = (drawRect.minPoint + drawRect.maxPoint) * zoomScale / 2;
            temp = drawRect.Size;
            draw.sizeDelta = temp * zoomScale;
            draw.localEulerAngles = Vector3.forward * drawRect.angle;

            if (drawRect.cPlate != null && temp.x > 50 && temp.y > 50 && !DrawCADView.isSaveCAD)
            {
                var image = draw.GetComponent<Image>();
                if (image != null)
                {
                    if (drawRect.drawType == global::DrawCAD.DrawType.门板 || drawRect.drawType == global::DrawCAD.DrawType.挡板)
                    {
                        var tempTexture = FCLComm.GetTexture2DForPlate(drawRect.cPlate, drawRect.cPlate.length, drawRect.cPlate.width, Color.black, new Color32(247, 247, 247, 255));
                        image.sprite = Sprite.Create(tempTexture, new Rect(0, 0, tempTexture.width, tempTexture.height), Vector2.one * 0.5f);
                        image.color = Color.white;
                    }
                    else
                    {
                        var tempTexture = FCLComm.GetTexture2DForPlate(drawRect.cPlate, drawRect.cPlate.length, drawRect.cPlate.width, Color.black);
                        image.sprite = Sprite.Create(tempTexture, new Rect(0, 0, tempTexture.width, tempTexture.height), Vector2.one * 0.5f);
                        image.color = Color.white;
                    }
                }
            }
            if (drawRect.deformed != null && drawRect.deformed.bend != null)
            {
                var image = draw.GetComponent<Image>();
                if (image != null)
                {
                    var tempTexture = FCLComm.GetTexture2DForDeformed(drawRect.deformed, Color.black, drawRect.convertXY);
                    image.sprite = Sprite.Create(tempTexture, new Rect(0, 0, tempTexture.width, tempTexture.height), Vector2.one * 0.5f);
                    image.color = Color.white;
                }
            }

            if (!string.IsNullOrEmpty(drawRect.info))
            {
                var info = draw.Find("Info");
                if (info != null)
                {
                    var text = info.GetComponent<UnityEngine.UI.Text>();
                    var fontSize = text.fontSize;
                    text.text = drawRect.info;
                    if (draw.sizeDelta.x < draw.sizeDelta.y)
                    {
                        text.gameObject.GetComponent<ContentSizeFitter>().enabled = false;
                        info.GetComponent<RectTransform>().sizeDelta = new Vector2(fontSize, text.text.Length * fontSize * 2);
                    }
                    info.localScale = new Vector3(info.localScale.x * (drawRect.mirrorX ? -1 : 1), info.localScale.y * (drawRect.mirrorY ? -1 : 1), info.localScale.z);
                }
            }

            var flash = draw.GetComponent<SlashCalculation>();
            if (flash != null)
            {
                flash.Init();
            }

            draw.gameObject.SetActive(true);


            drawLists.Add(draw);
        }
    }

    public void SetRulerData(BelraDor.CADRulerData _rulerData)
    {
        foreach (var rulerLine in rulerLineLists)
        {
            if (rulerLine != null)
            {
                var mark = rulerLine.GetComponent<MarkBase>();
                if (mark != null)
                {
                    mark.SetRulerData(_rulerData);
                }
            }
        }
        foreach (var rulerLine in detailRulerLists)
        {
            if (rulerLine != null)
            {
                var mark = rulerLine.GetComponent<MarkBase>();
                if (mark != null)
                {
                    mark.SetRulerData(_rulerData);
                }
            }
        }
    }

    [HideInInspector]
    public float zoomWidth;
    [HideInInspector]
    public float zoomHight;


    [HideInInspector]
    public Vector3 minPointInverse;
    [HideInInspector]
    public Vector3 maxPointInverse;
}
