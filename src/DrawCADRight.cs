/*
 * Builds the right-side elevation of a cabinet layout for the CAD page. Each cabinet group in
 * fclPage.mgcs is moved into the local space of drawCADPage.originPoint and scaled by 1000. Local
 * z becomes the drawing's horizontal axis and local y its vertical axis. DrawRect fills the
 * drawRects field through GetArk, which calls GetMGCDrawRect for each child part. DrawRulerRect
 * then fills rulerLines with outer rulers and per-group rulers. Init runs DrawRect before DrawCAD
 * and DrawRulerRect before DrawRulerLine, so each list is filled before the base call that follows
 * it, and DrawRect reorders fclPage.mgcs in place.
 */
using CommFun;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ModelClass;
using Data.Plate;
/// <summary>
/// 右视图
/// </summary>
public class DrawCADRight : DrawCADBase
{
    public override void Init(DrawCAD.FCLPage _fclPage)
    {
        base.Init(_fclPage);
        // The width comes from the z extent and the height from the y extent because this view
        // looks along local x. For example, a z span of 600 and a y span of 2400 give an
        // aspectRatio of 0.25, and a 300-wide rectCAD then gives a zoomScale of 0.5.
        zoomWidth = Mathf.Abs(maxPointInverse.z - minPointInverse.z);
        zoomHight = Mathf.Abs(maxPointInverse.y - minPointInverse.y);
        // If the y span is zero, this float division gives infinity or NaN instead of throwing.
        aspectRatio.aspectRatio = zoomWidth / zoomHight;
        zoomScale = rectCAD.rect.width / zoomWidth;
        DrawRect();
        DrawCAD();
        DrawRulerRect();
        DrawRulerLine();
    }

    /// <summary>
    /// 画尺寸标尺矩形
    /// </summary>
    private void DrawRulerRect()
    {
        // The four outer rulers are added before any per-group ruler, so they always lead the
        // list.
        rulerLines.Clear();
        DrawAllRulerRect();
        DrawArkRulerRect();
    }

    /// <summary>
    /// 画展示区域的标尺
    /// </summary>
    private void DrawArkRulerRect()
    {
        foreach (var mgc in fclPage.mgcs)
        {
            // This is the group's origin in originPoint space, scaled by 1000 like every position
            // in this view; only its z and y are used.
            Vector3 position = drawCADPage.originPoint.InverseTransformPoint(mgc.GetPositon()) * 1000f;

            //最右边的柜子组
            if (FCLComm.IsFarRight(mgc, fclPage.mgcs))
            {
                // The right-most group gets a vertical ruler of its zoomHigh on the inner right.
                // The ruler spans from the group origin by zoomThick and zoomHigh: origin (100, 0)
                // with thick 600 and high 2000 gives (100, 0)–(700, 2000).
                DrawCAD.RulerLine rulerLine = new DrawCAD.RulerLine();
                rulerLine.value = mgc.zoomHigh;
                rulerLine.minPoint = new Vector2(position.z, position.y);
                rulerLine.maxPoint = new Vector2(position.z + mgc.zoomThick, position.y + mgc.zoomHigh);
                rulerLine.drawType = global::DrawCAD.DrawType.竖标尺;
                rulerLine.drawLineType = global::DrawCAD.DrawLineType.右内;
                rulerLines.Add(rulerLine);
                //最右边柜子组的上边
                if (FCLComm.IsFarTop(mgc, fclPage.mgcs))
                {
                    // DeepCopy gives the depth ruler its own object, so changing its value and
                    // type leaves the vertical ruler already in the list unchanged. The copy keeps
                    // the same corners and measures zoomThick. Exactly one placement is chosen:
                    // top, then bottom, else interior.
                    DrawCAD.RulerLine rulerLine3 = CommFun.CommFuns.DeepCopy(rulerLine);
                    rulerLine3.value = mgc.zoomThick;
                    rulerLine3.drawType = global::DrawCAD.DrawType.横标尺;
                    rulerLine3.drawLineType = global::DrawCAD.DrawLineType.上内;
                    rulerLines.Add(rulerLine3);
                }
                //最右边柜子组的下边
                else if (FCLComm.IsFarDown(mgc, fclPage.mgcs))
                {
                    DrawCAD.RulerLine rulerLine3 = CommFun.CommFuns.DeepCopy(rulerLine);
                    rulerLine3.value = mgc.zoomThick;
                    rulerLine3.drawType = global::DrawCAD.DrawType.横标尺;
                    rulerLine3.drawLineType = global::DrawCAD.DrawLineType.下内;
                    rulerLines.Add(rulerLine3);
                }
                else
                {
                    // A right-most group that is neither top-most nor bottom-most has its depth
                    // ruler drawn inside the drawing.
                    DrawCAD.RulerLine rulerLine3 = CommFun.CommFuns.DeepCopy(rulerLine);
                    rulerLine3.value = mgc.zoomThick;
                    rulerLine3.drawType = global::DrawCAD.DrawType.横标尺;
                    rulerLine3.drawLineType = global::DrawCAD.DrawLineType.内部;
                    rulerLines.Add(rulerLine3);
                }
            }

            //拐角柜
            if (mgc.IsCornerColumnArk())
            {
                // A corner column gets a horizontal ruler of GetRightCornerWidth, running from
                // that width left of the origin up to the origin. A group that is both top-most
                // and bottom-most gets both rulers.
                if (FCLComm.IsFarTop(mgc, fclPage.mgcs))
                {
                    DrawCAD.RulerLine rulerLine = new DrawCAD.RulerLine();
                    rulerLine.minPoint = new Vector2(position.z - mgc.GetRightCornerWidth(), position.y);
                    rulerLine.maxPoint = new Vector2(position.z, position.y + mgc.zoomHigh);
                    rulerLine.value = mgc.GetRightCornerWidth();
                    rulerLine.drawType = global::DrawCAD.DrawType.横标尺;
                    rulerLine.drawLineType = global::DrawCAD.DrawLineType.上内;
                    rulerLines.Add(rulerLine);
                }
                if (FCLComm.IsFarDown(mgc, fclPage.mgcs))
                {
                    DrawCAD.RulerLine rulerLine = new DrawCAD.RulerLine();
                    rulerLine.minPoint = new Vector2(position.z - mgc.GetRightCornerWidth(), position.y);
                    rulerLine.maxPoint = new Vector2(position.z, position.y + mgc.zoomHigh);
                    rulerLine.value = mgc.GetRightCornerWidth();
                    rulerLine.drawType = global::DrawCAD.DrawType.横标尺;
                    rulerLine.drawLineType = global::DrawCAD.DrawLineType.下内;
                    rulerLines.Add(rulerLine);
                }
            }

            //右侧有柜门柜功能的标尺
            if (FCLComm.IsFarRight(mgc, fclPage.mgcs))
            {
                // Each chamfer child of a right-most group gets a depth ruler and a height ruler
                // over the same box. The box extends pivot.y times size.y above and below the
                // child's y: pivot 0.5 with size 400 gives ±200.
                var clMGCs = mgc.GetMGCsForChildOnType(ComponentType.切角, true);
                if (clMGCs.Count > 0)
                {
                    foreach (var clMgc in clMGCs)
                    {
                        Vector3 clMgcPosition = drawCADPage.originPoint.InverseTransformPoint(clMgc.GetPositon()) * 1000f;
                        DrawCAD.RulerLine rulerLine = new DrawCAD.RulerLine();
                        rulerLine.value = clMgc.zoomThick;
                        rulerLine.minPoint = new Vector2(clMgcPosition.z, clMgcPosition.y - clMgc.GetLocalPivot().y * clMgc.GetSize.y);
                        rulerLine.maxPoint = new Vector2(clMgcPosition.z + clMgc.zoomThick, clMgcPosition.y + clMgc.GetLocalPivot().y * clMgc.GetSize.y);
                        rulerLine.drawType = global::DrawCAD.DrawType.横标尺;
                        rulerLine.drawLineType = global::DrawCAD.DrawLineType.内部;
                        rulerLines.Add(rulerLine);
                        DrawCAD.RulerLine rulerLine3 = CommFun.CommFuns.DeepCopy(rulerLine);
                        rulerLine3.value = clMgc.zoomHigh;
                        rulerLine3.drawType = global::DrawCAD.DrawType.竖标尺;
                        rulerLine3.drawLineType = global::DrawCAD.DrawLineType.内部;
                        rulerLines.Add(rulerLine3);
                    }
                }
                // A hinged door gets a leader ruler only if it faces the same way as its group and
                // the group is top-most or bottom-most; otherwise no ruler is added. The box is
                // centred on the door: centre (300, 1000), thick 20, high 700 gives (290,
                // 650)–(310, 1350).
                var dhMgcs = mgc.GetMGCsForChildOnType(ComponentType.平开门, true);
                if (dhMgcs.Count > 0)
                {
                    foreach (var dhMgc in dhMgcs)
                    {
                        if (mgc.ISSameDirection(dhMgc.thisTran))
                        {
                            Vector3 mgcPosition = drawCADPage.originPoint.InverseTransformPoint(dhMgc.GetCenterPositon(false)) * 1000f;
                            DrawCAD.RulerLine rulerLine = new DrawCAD.RulerLine();
                            rulerLine.value = dhMgc.ZoomThick;
                            rulerLine.minPoint = new Vector2(mgcPosition.z - dhMgc.ZoomThick / 2, mgcPosition.y - dhMgc.ZoomHigh / 2);
                            rulerLine.maxPoint = new Vector2(mgcPosition.z + dhMgc.ZoomThick / 2, mgcPosition.y - dhMgc.ZoomHigh / 2 + dhMgc.ZoomHigh);
                            rulerLine.drawType = global::DrawCAD.DrawType.引线标尺;
                            if (FCLComm.IsFarTop(mgc, fclPage.mgcs))
                            {
                                rulerLine.drawLineType = global::DrawCAD.DrawLineType.上内;
                                rulerLine.leadType = global::DrawCAD.LeadType.向左;
                                rulerLines.Add(rulerLine);
                            }
                            if (FCLComm.IsFarDown(mgc, fclPage.mgcs))
                            {
                                rulerLine.drawLineType = global::DrawCAD.DrawLineType.下内;
                                rulerLine.leadType = global::DrawCAD.LeadType.向左;
                                rulerLines.Add(rulerLine);
                            }
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// 画全部标尺
    /// </summary>
    private void DrawAllRulerRect()
    {
        // InverseTransformVector maps the page size onto originPoint's axes without translation,
        // so the overall box is centred on the origin. A z of 1200 and a y of 2400 give (-600,
        // -1200)–(600, 1200). This value is not multiplied by 1000.
        Vector3 maxAndMiniPoint = drawCADPage.originPoint.InverseTransformVector(fclPage.Size);

        DrawCAD.RulerLine rulerLine = new DrawCAD.RulerLine();
        rulerLine.value = maxAndMiniPoint.z;
        rulerLine.minPoint = new Vector2(-maxAndMiniPoint.z / 2f, -maxAndMiniPoint.y / 2f);
        rulerLine.maxPoint = new Vector2(maxAndMiniPoint.z / 2f, maxAndMiniPoint.y / 2f);
        rulerLine.drawType = global::DrawCAD.DrawType.横标尺;
        rulerLine.drawLineType = global::DrawCAD.DrawLineType.下外;
        rulerLines.Add(rulerLine);
        // Each overall dimension is drawn outside both opposite edges: width below and above,
        // height left and right. Deep copies let each entry keep its own side.
        DrawCAD.RulerLine rulerLine3 = CommFun.CommFuns.DeepCopy(rulerLine);
        rulerLine3.drawLineType = global::DrawCAD.DrawLineType.上外;
        rulerLines.Add(rulerLine3);

        DrawCAD.RulerLine rulerLine2 = new DrawCAD.RulerLine();
        rulerLine2.value = maxAndMiniPoint.y;
        rulerLine2.minPoint = new Vector2(-maxAndMiniPoint.z / 2f, -maxAndMiniPoint.y / 2f);
        rulerLine2.maxPoint = new Vector2(maxAndMiniPoint.z / 2f, maxAndMiniPoint.y / 2f);
        rulerLine2.drawLineType = global::DrawCAD.DrawLineType.左外;
        rulerLine2.drawType = global::DrawCAD.DrawType.竖标尺;
        rulerLines.Add(rulerLine2);
        DrawCAD.RulerLine rulerLine4 = CommFun.CommFuns.DeepCopy(rulerLine2);
        rulerLine4.drawLineType = global::DrawCAD.DrawLineType.右外;
        rulerLine4.drawType = global::DrawCAD.DrawType.竖标尺;
        rulerLines.Add(rulerLine4);
    }

    private void DrawRect()
    {
        // Both lists start empty here. DrawRulerRect clears rulerLines again, so rulers come only
        // from that method.
        drawRects.Clear();
        rulerLines.Clear();
        // Groups are ordered by local x times 1000, and the list is sorted in place. Because the
        // difference is rounded to an int, groups within half a unit compare equal, and List.Sort
        // may then swap them.
        fclPage.mgcs.Sort(delegate (ModelGroupCtl a, ModelGroupCtl b)
        {
            return Mathf.RoundToInt(drawCADPage.originPoint.InverseTransformPoint(a.GetPositon()).x * 1000f - drawCADPage.originPoint.InverseTransformPoint(b.GetPositon()).x * 1000f);
        });
        foreach (var mgc in fclPage.mgcs)
        {
            Vector3 position = drawCADPage.originPoint.InverseTransformPoint(mgc.GetPositon()) * 1000f;
            // The returned list holds this group's own rectangles. For unit bodies, GetArk has
            // already pushed the child parts straight into this.drawRects, so in the field those
            // children come before their group's boards.
            var spaceDrawRects = GetArk(mgc, position);
            if (spaceDrawRects != null && spaceDrawRects.Count > 0)
            {
                drawRects.AddRange(spaceDrawRects);
            }
        }
    }

    /// <summary>
    /// 获取MGC的绘制矩形
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public List<DrawCAD.DrawRect> GetMGCDrawRect(ModelGroupCtl target, ModelGroupCtl pointMGC, Vector3 point)
    {
        // A null target yields null rather than an empty list.
        if (target == null)
            return null;
        List<DrawCAD.DrawRect> drawRects = new List<DrawCAD.DrawRect>();
        var localPoint = target.GetMinAndMaxPoint();
        // The target's two corner points are moved into originPoint space and scaled by 1000. Size
        // is their extent, and most cases centre a box of that size on point: size (600, 18) at z
        // 300, y 900 gives (0, 891)–(600, 909).
        var start = drawCADPage.originPoint.InverseTransformPoint(localPoint[0]) * 1000f;
        var end = drawCADPage.originPoint.InverseTransformPoint(localPoint[1]) * 1000f;
        var localPoint2 = FCLComm.GetMiniAndMaxPoint(start, end);
        var size = localPoint2[1] - localPoint2[0];
        // .Value throws if GetBounds returns no bounds, so every target needs measurable MAMs,
        // even in cases that never read relBounds.
        var relBounds = pointMGC.GetBounds(target.childMAMs).Value;
        DrawCAD.DrawRect drawRect = new DrawCAD.DrawRect();
        switch (target.componentType)
        {
            case ComponentType.平开门:
            case ComponentType.抽面:
                {
                    // Doors and drawer fronts are sized from relBounds. The factor 500 is half the
                    // 1000 scale, so a bounds size of 0.02 by 0.7 gives half-extents of 10 and 350
                    // around point.
                    drawRect.minPoint = new Vector2(point.z - relBounds.size.z * 500f, point.y - relBounds.size.y * 500f);
                    drawRect.maxPoint = new Vector2(point.z + relBounds.size.z * 500f, point.y + relBounds.size.y * 500f);
                    drawRect.drawType = global::DrawCAD.DrawType.门板;
                    if (target.deformed != null && target.deformed.bend != null)
                    {
                        // For a bent panel, the centre is taken from relBounds.center. It goes
                        // from pointMGC's local space to world space, then into originPoint space,
                        // so the box sits on the bounds centre and not on the passed point.
                        point = drawCADPage.originPoint.InverseTransformPoint(pointMGC.thisTran.TransformPoint(relBounds.center)) * 1000f;
                        drawRect.minPoint = new Vector2(point.z - relBounds.size.z * 500f, point.y - relBounds.size.y * 500f);
                        drawRect.maxPoint = new Vector2(point.z + relBounds.size.z * 500f, point.y + relBounds.size.y * 500f);
                        var dot = Mathf.Abs(Vector3.Dot(target.transform.right, pointMGC.thisTran.right));
                        var dot2 = Mathf.Abs(Vector3.Dot(target.transform.right, target.deformed.bend.axial.Get()));
                        // The bend is passed on only when the panel's right axis is parallel to
                        // the group's right axis (|dot| > 0.999) and perpendicular to the bend
                        // axis (< 0.001). These thresholds accept near-exact alignment.
                        if (dot > 0.999f && dot2 < 0.001f)
                        {
                            drawRect.deformed = target.deformed;
                            // If forward points along the group's up, axes swap and x mirrors;
                            // along its down, axes swap and y mirrors; along its back, only x
                            // mirrors. A unit forward vector can match at most one of these, so
                            // the three checks are exclusive.
                            if (Vector3.Dot(target.transform.forward, pointMGC.thisTran.up) > 0.999f)
                            {
                                drawRect.convertXY = true;
                                drawRect.mirrorX = true;
                            }
                            if (Vector3.Dot(target.transform.forward, -pointMGC.thisTran.up) > 0.999f)
                            {
                                drawRect.convertXY = true;
                                drawRect.mirrorY = true;
                            }
                            if (Vector3.Dot(target.transform.forward, -pointMGC.thisTran.forward) > 0.999f)
                            {
                                drawRect.mirrorX = true;
                            }
                        }
                    }
                    drawRects.Add(drawRect);
                }
                break;
            case ComponentType.横板:
                drawRect.minPoint = new Vector2(point.z - size.z / 2f, point.y - size.y / 2f);
                drawRect.maxPoint = new Vector2(point.z + size.z / 2f, point.y + size.y / 2f);
                // The last child MAM whose diagonalType is not NULL marks a sloped shelf. Its own
                // size and negated local x rotation replace the box-based size.
                ModelAttrModifier mam = null;
                foreach (var m in target.childMAMs)
                {
                    if (m.diagonalType != DiagonalType.NULL)
                    {
                        mam = m;
                    }
                }
                if (mam != null)
                {
                    drawRect.info = "斜横板";
                    size = mam.GetSize;
                    drawRect.minPoint = new Vector2(point.z - size.z / 2f, point.y - size.y / 2f);
                    drawRect.maxPoint = new Vector2(point.z + size.z / 2f, point.y + size.y / 2f);
                    drawRect.angle = -(mam.LocalEulerAngles.x);
                }
                drawRect.drawType = global::DrawCAD.DrawType.线框;
                // Labels are applied in sequence, so a later match overwrites an earlier one: a
                // movable light shelf ends up labelled 活动.
                if (target.GetComponent<LightEffectBase>() != null)
                {
                    drawRect.info = "层板灯";
                }
                if (target.ComponentName.Contains("活动"))
                {
                    drawRect.info = "活动";
                }
                // For a bent shelf, relBounds replaces any earlier size, including a slope's. The
                // bend is attached, with axes swapped, only when the bend axis has a positive z.
                // The early return leaves the same list the break below would.
                if (target.deformed != null && target.deformed.bend != null)
                {
                    drawRect.minPoint = new Vector2(point.z - relBounds.size.z * 500f, point.y - relBounds.size.y * 500f);
                    drawRect.maxPoint = new Vector2(point.z + relBounds.size.z * 500f, point.y + relBounds.size.y * 500f);
                    drawRect.drawType = global::DrawCAD.DrawType.线框;
                    if (target.deformed.bend.axial.z > 0)
                    {
                        drawRect.deformed = target.deformed;
                        drawRect.convertXY = true;
                    }
                    drawRects.Add(drawRect);
                    return drawRects;
                }
                drawRects.Add(drawRect);
                break;
            case ComponentType.竖板:
                drawRect.minPoint = new Vector2(point.z - size.z / 2f, point.y - size.y / 2f);
                drawRect.maxPoint = new Vector2(point.z + size.z / 2f, point.y + size.y / 2f);
                drawRect.drawType = global::DrawCAD.DrawType.线框;
                if (target.GetComponent<LightEffectBase>() != null && target.componentType == ComponentType.竖板)
                {
                    drawRect.info = "层板灯";
                }
                if (target.ComponentName.Contains("活动"))
                {
                    drawRect.info = "活动";
                }
                // For an X-stretched upright, the component name replaces any earlier label. If
                // the panel has exactly one MAM with jsonData and a CPlate that is not clear, that
                // plate is attached and mirrored in x.
                if (target.isStretch_X)
                {
                    drawRect.info = target.ComponentName;
                    if (target.childMAMs.Count == 1 && !string.IsNullOrEmpty(target.childMAMs[0].jsonData))
                    {
                        var cp = target.childMAMs[0].GetCPlate();
                        if (cp != null && !cp.CheckIsClear())
                        {
                            drawRect.cPlate = cp;
                            drawRect.mirrorX = true;
                        }
                    }
                }
                // A bent upright takes its extent from relBounds, but unlike shelves no bend data
                // is attached.
                if (target.deformed != null && target.deformed.bend != null)
                {
                    drawRect.minPoint = new Vector2(point.z - relBounds.size.z * 500f, point.y - relBounds.size.y * 500f);
                    drawRect.maxPoint = new Vector2(point.z + relBounds.size.z * 500f, point.y + relBounds.size.y * 500f);
                    drawRect.drawType = global::DrawCAD.DrawType.线框;
                    drawRects.Add(drawRect);
                    return drawRects;
                }
                drawRects.Add(drawRect);
                break;
            case ComponentType.平竖:
                drawRect.minPoint = new Vector2(point.z - size.z / 2f, point.y - size.y / 2f);
                drawRect.maxPoint = new Vector2(point.z + size.z / 2f, point.y + size.y / 2f);
                drawRect.drawType = global::DrawCAD.DrawType.线框;
                if (target.ComponentName.Contains("活动"))
                {
                    drawRect.info = "活动";
                }
                // This is the same plate rule as for uprights, but it is gated on stretching along
                // Z.
                if (target.isStretch_Z)
                {
                    drawRect.info = target.ComponentName;
                    if (target.childMAMs.Count == 1 && !string.IsNullOrEmpty(target.childMAMs[0].jsonData))
                    {
                        var cp = target.childMAMs[0].GetCPlate();
                        if (cp != null && !cp.CheckIsClear())
                        {
                            drawRect.cPlate = cp;
                            drawRect.mirrorX = true;
                        }
                    }
                }
                if (target.deformed != null && target.deformed.bend != null)
                {
                    drawRect.minPoint = new Vector2(point.z - relBounds.size.z * 500f, point.y - relBounds.size.y * 500f);
                    drawRect.maxPoint = new Vector2(point.z + relBounds.size.z * 500f, point.y + relBounds.size.y * 500f);
                    drawRect.drawType = global::DrawCAD.DrawType.线框;
                    // The bend is attached only when the bend axis has a positive y.
                    if (target.deformed.bend.axial.y > 0)
                    {
                        drawRect.deformed = target.deformed;
                    }
                    drawRects.Add(drawRect);
                    return drawRects;
                }
                drawRects.Add(drawRect);
                break;
            case ComponentType.None:
            case ComponentType.叉框:
            case ComponentType.外抽:
            case ComponentType.衣通:
            case ComponentType.内抽:
            case ComponentType.功能件:
            case ComponentType.酒格:
            case ComponentType.切角:
            case ComponentType.免拉手:
                // The remaining part types, including chamfers and handle-free strips, use the
                // size-based box. Only 衣通 gets a draw type of its own.
                drawRect.minPoint = new Vector2(point.z - size.z / 2f, point.y - size.y / 2f);
                drawRect.maxPoint = new Vector2(point.z + size.z / 2f, point.y + size.y / 2f);
                if (target.componentType == ComponentType.衣通)
                {
                    drawRect.drawType = global::DrawCAD.DrawType.衣通;
                }
                else
                {

                    drawRect.drawType = global::DrawCAD.DrawType.线框;
                    if (target.GetComponent<LightEffectBase>() != null && target.componentType == ComponentType.竖板)
                    {
                        drawRect.info = "层板灯";
                    }
                    if (target.ComponentName.Contains("活动"))
                    {
                        drawRect.info = "活动";
                    }
                    if (target.componentType == ComponentType.竖板)
                    {
                        if (target.isStretch_X)
                        {
                            drawRect.info = target.ComponentName;
                            if (target.childMAMs.Count == 1 && !string.IsNullOrEmpty(target.childMAMs[0].jsonData))
                            {
                                var cp = target.childMAMs[0].GetCPlate();
                                if (cp != null && !cp.CheckIsClear())
                                {
                                    drawRect.cPlate = cp;
                                    drawRect.mirrorX = true;
                                }
                            }
                        }
                    }
                    if (target.componentType == ComponentType.平竖)
                    {
                        if (target.isStretch_Z)
                        {
                            drawRect.info = target.ComponentName;
                            if (target.childMAMs.Count == 1 && !string.IsNullOrEmpty(target.childMAMs[0].jsonData))
                            {
                                var cp = target.childMAMs[0].GetCPlate();
                                if (cp != null && !cp.CheckIsClear())
                                {
                                    drawRect.cPlate = cp;
                                    drawRect.mirrorX = true;
                                }
                            }
                        }
                    }
                }
                // For these types the label becomes GetCHZN of the component name, replacing 活动.
                // 衣通 and 免拉手 keep whatever label was set earlier.
                if (target.componentType == ComponentType.外抽 || target.componentType == ComponentType.内抽 || target.componentType == ComponentType.酒格 || target.componentType == ComponentType.None || target.componentType == ComponentType.切角 || target.componentType == ComponentType.功能件 || target.componentType == ComponentType.叉框)
                {
                    drawRect.info = CommFun.CommFuns.GetCHZN(target.ComponentName);
                }
                drawRects.Add(drawRect);
                break;
        }
        // Component types with no case above return an empty list.
        return drawRects;
    }

    /// <summary>
    /// 绘制展示区
    /// </summary>
    /// <param name="target"></param>
    public List<DrawCAD.DrawRect> GetArk(ModelGroupCtl target, Vector3 point, bool isCorner = false)
    {
        // A target whose component is null returns null. Otherwise, IsArk on the component's cid
        // decides between a full unit body and a single plain panel.
        if (target != null && target.component == null)
            return null;
        List<DrawCAD.DrawRect> drawRects = new List<DrawCAD.DrawRect>();

        /// <summary>
        /// 单元体的绘制
        /// </summary>
        if (ConfigDataManger.Instance.IsArk(target.component.cid))
        {
            foreach (var mam in target.boardDic)
            {
                // Every board except the right side board is drawn here. Bounds are scaled by 1000
                // and added to point, so they act as offsets from the group position.
                if (mam.Key != BoardDirection.右侧板)
                {
                    if (target.ContainBoard(mam.Key))
                    {
                        var bounds = target.GetBoardBounds(mam.Key).Value;

                        DrawCAD.DrawRect drawRect = new DrawCAD.DrawRect();
                        drawRect.minPoint = new Vector2(point.z + bounds.min.z * 1000f, point.y + bounds.min.y * 1000f);
                        drawRect.maxPoint = new Vector2(point.z + bounds.max.z * 1000f, point.y + bounds.max.y * 1000f);
                        drawRect.drawType = global::DrawCAD.DrawType.线框;
                        drawRects.Add(drawRect);
                    }
                }
            }
            foreach (var mgc in target.GetChildsComponent<ModelGroupCtl>())
            {
                // Chamfers are left out here because the chamfer pass below draws them for both
                // branches. Inactive parts and parts with componentId 0 or less are skipped.
                if (mgc.componentType != ComponentType.切角&& mgc.componentId > 0&&mgc.gameObject.activeSelf)
                {
                    Vector3 mgcPosition = drawCADPage.originPoint.InverseTransformPoint(mgc.GetCenterPositon()) * 1000f;
                    var list = GetMGCDrawRect(mgc, target, mgcPosition);
                    if (list.Count > 0)
                    {
                        // These child rectangles go into the drawRects field, not the returned
                        // list, so callers never see them in GetArk's result.
                        this.drawRects.AddRange(list);
                    }
                }
            }
            // The right side board is added after the children: a corner column is drawn as 转角,
            // any other group as 挡板. If the board has exactly one MAM that is not X-stretched and
            // has a CPlate that is not clear, the plate is attached and mirrored in x.
            if (target.ContainBoard(BoardDirection.右侧板))
            {

                var bounds = target.GetBoardBounds(BoardDirection.右侧板).Value;
                DrawCAD.DrawRect drawRect = new DrawCAD.DrawRect();
                drawRect.minPoint = new Vector2(point.z + bounds.min.z * 1000f, point.y + bounds.min.y * 1000f);
                drawRect.maxPoint = new Vector2(point.z + bounds.max.z * 1000f, point.y + bounds.max.y * 1000f);
                var mams = target.boardDic[BoardDirection.右侧板];
                if (mams.Count == 1)
                {
                    var mam = mams[0];
                    if (!mam.isStretch_X && !string.IsNullOrEmpty(mam.jsonData))
                    {
                        var cp = mam.GetCPlate();
                        if (cp != null && !cp.CheckIsClear())
                        {
                            drawRect.cPlate = cp;
                            drawRect.mirrorX = true;
                        }
                    }
                }
                if (target.IsCornerColumnArk())
                {
                    drawRect.drawType = global::DrawCAD.DrawType.转角;
                }
                else
                {
                    drawRect.drawType = global::DrawCAD.DrawType.挡板;
                }
                drawRects.Add(drawRect);
            }
        }
        else
        {
            // A target that is not a unit body becomes one 挡板 box anchored at point as its
            // lower-left corner, not centred. Point (100, 0) with thick 18 and high 2400 gives
            // (100, 0)–(118, 2400).
            DrawCAD.DrawRect drawRect = new DrawCAD.DrawRect();
            drawRect.minPoint = new Vector2(point.z, point.y);
            drawRect.maxPoint = new Vector2(point.z + target.zoomThick, point.y + target.zoomHigh);
            drawRect.drawType = global::DrawCAD.DrawType.挡板;
            drawRects.Add(drawRect);
        }

        /// <summary>
        /// 切角的绘制
        /// </summary>
        var clMGCs = target.GetMGCsForChildOnType(ComponentType.切角, true);
        // Chamfer parts are added to the returned list after the body's boards, with the same
        // activity and id filter as other children.
        if (clMGCs.Count > 0)
        {
            foreach (var clMgc in clMGCs)
            {
                if (clMgc.componentId > 0 && clMgc.gameObject.activeSelf)
                {
                    Vector3 clMgcPosition = drawCADPage.originPoint.InverseTransformPoint(clMgc.GetCenterPositon()) * 1000f;
                    var list = GetMGCDrawRect(clMgc, target, clMgcPosition);
                    if (list.Count > 0)
                    {
                        drawRects.AddRange(list);
                    }
                }
            }
        }
        /// <summary>
        /// 免拉手的绘制
        /// </summary>
        var mflsMGCs = target.GetMGCsForChildOnType(ComponentType.免拉手, true);
        // Handle-free parts follow the chamfers at the end of the returned list.
        if (mflsMGCs.Count > 0)
        {
            foreach (var mflsMgc in mflsMGCs)
            {
                if (mflsMgc.componentId > 0&&mflsMgc.gameObject.activeSelf)
                {
                    Vector3 clMgcPosition = drawCADPage.originPoint.InverseTransformPoint(mflsMgc.GetCenterPositon()) * 1000f;
                    var list = GetMGCDrawRect(mflsMgc, target, clMgcPosition);
                    if (list.Count > 0)
                    {
                        drawRects.AddRange(list);
                    }
                }
            }
        }
        return drawRects;
    }
}
