/*
 * Holds the UI templates used to draw each kind of CAD element and publishes itself through the
 * static instance. Awake hides every template, and GetDrawTemp maps a DrawCAD.DrawType to one of
 * them, so instance must be read only after Awake has run.
 */
using UnityEngine;
using UnityEngine.UI;

public class DrawCADType : MonoBehaviour {
    /// <summary>
    /// The field stays null until an Awake runs, and the last Awake to run wins.
    /// </summary>
    public static DrawCADType instance;

    public RectTransform lineWire;
    public RectTransform menWire;
    public RectTransform boliMen;
    public RectTransform cengBanDeng_H;
    public RectTransform cengBanDeng_V;
    public RectTransform yiTongWire;
    public RectTransform laShouWire;
    public RectTransform zhuangJiaoWire;
    public RectTransform zhiJiaoZhuangJiaoWire;
    public RectTransform rulerWWire;
    public RectTransform rulerHWire;
    public RectTransform wallWire;
    public RectTransform circular;
    public RectTransform rulerLead;

    /// <summary>
    /// Every template field is dereferenced here, so each must be assigned. Otherwise Awake throws
    /// partway through, after instance has already been set.
    /// </summary>
    public void Awake()
    {
        instance = this;
        this.lineWire.gameObject.SetActive(false);
        this.menWire.gameObject.SetActive(false);
        this.yiTongWire.gameObject.SetActive(false);
        this.laShouWire.gameObject.SetActive(false);
        this.zhuangJiaoWire.gameObject.SetActive(false);
        this.zhiJiaoZhuangJiaoWire.gameObject.SetActive(false);
        this.rulerWWire.gameObject.SetActive(false);
        this.rulerHWire.gameObject.SetActive(false);
        this.wallWire.gameObject.SetActive(false);
        this.circular.gameObject.SetActive(false);
        this.boliMen.gameObject.SetActive(false);
        this.cengBanDeng_H.gameObject.SetActive(false);
        this.cengBanDeng_V.gameObject.SetActive(false);
        this.rulerLead.gameObject.SetActive(false);
    }

    public RectTransform GetDrawTemp(DrawCAD.DrawType drawType)
    {
        // Doors and baffles share menWire, and any unlisted type falls back to lineWire, so the
        // result is null only when the chosen field is unassigned.
        switch (drawType)
        {
            case DrawCAD.DrawType.线框:
                return lineWire;
            case DrawCAD.DrawType.门板:
            case DrawCAD.DrawType.挡板:
                return this.menWire;
            case DrawCAD.DrawType.拉手:
                return laShouWire;
            case DrawCAD.DrawType.转角:
                return zhuangJiaoWire;
            case DrawCAD.DrawType.衣通:
                return yiTongWire;
            case DrawCAD.DrawType.直角转角:
                return zhiJiaoZhuangJiaoWire;
            case DrawCAD.DrawType.横标尺:
                return rulerWWire;
            case DrawCAD.DrawType.竖标尺:
                return rulerHWire;
            case DrawCAD.DrawType.墙体:
                return wallWire;
            case DrawCAD.DrawType.圆弧:
                return circular;
            case DrawCAD.DrawType.玻璃门:
                return boliMen;
            case DrawCAD.DrawType.横层板灯:
                return cengBanDeng_H;
            case DrawCAD.DrawType.竖层板灯:
                return cengBanDeng_V;
            case DrawCAD.DrawType.引线标尺:
                return rulerLead;
            default:
                return lineWire;
        }
    }
}
