/*
 * Projects the cabinet groups of one page, and the room shell when the view faces world up, onto
 * the x–z plane of the page's originPoint frame to build the rectangles and dimension rulers of a
 * 2D drawing. Init works out the frame's aspect ratio and scale from the page extents, then fills
 * drawRects in DrawCADRect, calls the inherited DrawCAD, and fills rulerLines in DrawRulerRect
 * before calling DrawRulerLine. Positions are brought into the originPoint frame and multiplied by
 * 1000, so they share one scale with member sizes such as zoomWidth and zoomThick and with bounds
 * offsets, which are also multiplied by 1000. GetArk turns a cabinet's boards into rectangles, and
 * GetMGCDrawRect turns one component, wall, column or beam into rectangles chosen by its
 * componentType. drawRects and rulerLines are inherited lists that are cleared before refilling,
 * and DrawRulerRect must run after DrawCADRect because DrawCADRect also clears rulerLines.
 */
using CommFun;
using DG.Tweening;
using PELDALIA.RoomScene;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plan-view drawer: the local y axis of originPoint is dropped from every rectangle and used only
/// to order the cabinets.
/// </summary>
public class DrawCADUp : DrawCADBase
{
    /// <summary>
    /// Entry point: after the base setup it sizes the frame, and then builds rectangles before
    /// rulers, because building the rectangles clears rulerLines.
    /// </summary>
    public override void Init(DrawCAD.FCLPage _fclPage)
    {
        base.Init(_fclPage);
        //根据Page的size计算图框比例
        zoomWidth = Mathf.Abs(maxPointInverse.x - minPointInverse.x);
        zoomHight = Mathf.Abs(maxPointInverse.z - minPointInverse.z);
        aspectRatio.aspectRatio = zoomWidth / zoomHight;
        // Drawing pixels per model unit: a 800-wide rectCAD over a 2000-wide page gives a
        // zoomScale of 0.4.
        zoomScale = rectCAD.rect.width / zoomWidth;
        DrawCADRect();
        this.DrawCAD();
        DrawRulerRect();
        DrawRulerLine();
    }
    /// <summary>
    /// 画标尺线
    /// </summary>
    private void DrawRulerRect()
    {
        // Clears the list again so that repeated calls never stack old rulers; the overall page
        // rulers go in first and the per-cabinet rulers after them.
        rulerLines.Clear();
        DrawAllRulerRect();
        DrawArkRulerRect();
    }
    /// <summary>
    /// Adds positioning rulers to rulerLines for each cabinet group that FCLComm.IsFarTop reports
    /// as top: a width ruler, thickness rulers on the outer sides, corner rulers and lead rulers
    /// for 平开门 doors, and chamfer rulers for every group, top or not.
    /// </summary>
    private void DrawArkRulerRect()
    {
        for (int i = 0; i < fclPage.mgcs.Count; i++)
        {
            ModelGroupCtl item = fclPage.mgcs[i];
            //最上层柜体产生设计标尺
            if (FCLComm.IsFarTop(item, fclPage.mgcs))
            {
                // Group position in the originPoint frame at the ×1000 scale; the rulers below
                // treat point.z as one edge of the cabinet and point.z + zoomThick as the other.
                Vector3 point = drawCADPage.originPoint.InverseTransformPoint(item.GetPositon()) * 1000;
                //产生底下定位尺
                DrawCAD.RulerLine rulerLine = new DrawCAD.RulerLine();
                // The ruler spans the cabinet's width centred on point.x, so a cabinet at x 500
                // with zoomWidth 800 runs from 100 to 900.
                rulerLine.value = item.zoomWidth;
                rulerLine.minPoint = new Vector2(point.x - item.zoomWidth / 2, point.z);
                rulerLine.maxPoint = new Vector2(point.x + item.zoomWidth / 2, point.z + item.zoomThick);
                rulerLine.drawType = global::DrawCAD.DrawType.横标尺;
                rulerLine.drawLineType = global::DrawCAD.DrawLineType.下内;
                rulerLines.Add(rulerLine);
                //产生左侧定位尺
                if (FCLComm.IsFarLeft(item, fclPage.mgcs))
                {
                    // DeepCopy gives a separate object, so changing value and drawType here does
                    // not touch the width ruler that has already been added.
                    DrawCAD.RulerLine rulerLine_V = CommFuns.DeepCopy(rulerLine);
                    rulerLine_V.value = item.zoomThick;
                    rulerLine_V.drawType = global::DrawCAD.DrawType.竖标尺;
                    rulerLine_V.drawLineType = global::DrawCAD.DrawLineType.左内;
                    rulerLines.Add(rulerLine_V);
                }
                //产生右侧定位尺
                if (FCLComm.IsFarRight(item, fclPage.mgcs))
                {
                    DrawCAD.RulerLine rulerLine_V = CommFuns.DeepCopy(rulerLine);
                    rulerLine_V.value = item.zoomThick;
                    rulerLine_V.drawType = global::DrawCAD.DrawType.竖标尺;
                    rulerLine_V.drawLineType = global::DrawCAD.DrawLineType.右内;
                    rulerLines.Add(rulerLine_V);
                }
                //是转角柜产生转角标尺
                if (item.IsCornerColumnArk())
                {
                    DrawCAD.RulerLine rulerLine_Corner = new DrawCAD.RulerLine();
                    // The corner ruler box lies to the left of the cabinet body, is
                    // GetLeftCornerWidth wide, and reaches GetRightCornerWidth below point.z; its
                    // horizontal copy measures the left width and its vertical copy measures the
                    // right width.
                    rulerLine_Corner.minPoint = new Vector2(point.x - item.zoomWidth / 2 - item.GetLeftCornerWidth(), point.z - item.GetRightCornerWidth());
                    rulerLine_Corner.maxPoint = new Vector2(point.x - item.zoomWidth / 2, point.z);
                    rulerLine_Corner.value = item.GetLeftCornerWidth();
                    rulerLine_Corner.drawType = global::DrawCAD.DrawType.横标尺;
                    rulerLine_Corner.drawLineType = global::DrawCAD.DrawLineType.下内;
                    rulerLines.Add(rulerLine_Corner);
                    DrawCAD.RulerLine rulerLine_Corner_V = CommFuns.DeepCopy(rulerLine_Corner);
                    rulerLine_Corner_V.value = item.GetRightCornerWidth();
                    rulerLine_Corner_V.drawType = global::DrawCAD.DrawType.竖标尺;
                    rulerLine_Corner_V.drawLineType = global::DrawCAD.DrawLineType.右内;
                    rulerLines.Add(rulerLine_Corner_V);
                }
                //存在平开门，画引线尺
                List<ModelGroupCtl> mgcsDoor = item.GetMGCsForChildOnType(ModelClass.ComponentType.平开门);
                if (mgcsDoor.Count > 0)
                {
                    foreach (var door in mgcsDoor)
                    {
                        // Only doors facing the same way as their cabinet get a lead ruler; the
                        // box is centred on the door's GetCenterPositon rather than on its pivot
                        // position.
                        if (item.ISSameDirection(door.thisTran))
                        {
                            Vector3 pointDoor = drawCADPage.originPoint.InverseTransformPoint(door.GetCenterPositon()) * 1000;
                            DrawCAD.RulerLine doorLine = new DrawCAD.RulerLine();
                            // The value comes from the ZoomThick property, while the box size uses
                            // the zoomThick and zoomWidth members.
                            doorLine.value = door.ZoomThick;
                            doorLine.minPoint = new Vector2(pointDoor.x - door.zoomWidth / 2, pointDoor.z - door.zoomThick / 2);
                            doorLine.maxPoint = new Vector2(pointDoor.x + door.zoomWidth / 2, pointDoor.z + door.zoomThick / 2);
                            doorLine.drawType = global::DrawCAD.DrawType.引线标尺;
                            // A door ruler is added once for a far-right cabinet and again, as a
                            // copy, for a far-left one. A cabinet that is neither far right nor
                            // far left gets no door ruler at all, and one that is both gets two.
                            if (FCLComm.IsFarRight(item, fclPage.mgcs))
                            {
                                doorLine.drawLineType = global::DrawCAD.DrawLineType.右内;
                                doorLine.leadType = global::DrawCAD.LeadType.向上;
                                rulerLines.Add(doorLine);
                            }
                            if (FCLComm.IsFarLeft(item, fclPage.mgcs))
                            {
                                // The copy is reassigned before its side is changed, so the entry
                                // already added for the right side keeps 右内.
                                doorLine = CommFuns.DeepCopy(doorLine);
                                doorLine.drawLineType = global::DrawCAD.DrawLineType.左内;
                                doorLine.leadType = global::DrawCAD.LeadType.向上;
                                rulerLines.Add(doorLine);
                            }
                        }
                    }
                }
            }
            //存在切角
            List<ModelGroupCtl> mgcsCHZN = item.GetMGCsForChildOnType(ModelClass.ComponentType.切角);
            if (mgcsCHZN.Count > 0)
            {
                foreach (var chzn in mgcsCHZN)
                {
                    Vector3 point = drawCADPage.originPoint.InverseTransformPoint(chzn.GetPositon()) * 1000;
                    DrawCAD.RulerLine chznLine = new DrawCAD.RulerLine();
                    chznLine.value = chzn.zoomWidth;
                    // The span uses chzn.GetSize.x while the value shown is chzn.zoomWidth.
                    chznLine.minPoint = new Vector2(point.x - chzn.GetSize.x / 2, point.z);
                    chznLine.maxPoint = new Vector2(point.x + chzn.GetSize.x / 2, point.z + chzn.zoomThick);
                    chznLine.drawType = global::DrawCAD.DrawType.横标尺;
                    chznLine.drawLineType = global::DrawCAD.DrawLineType.内部;
                    rulerLines.Add(chznLine);
                    DrawCAD.RulerLine chznLine_V = CommFuns.DeepCopy(chznLine);
                    chznLine_V.value = chzn.zoomThick;
                    chznLine_V.drawType = global::DrawCAD.DrawType.竖标尺;
                    chznLine_V.drawLineType = global::DrawCAD.DrawLineType.内部;
                    rulerLines.Add(chznLine_V);
                }
            }
        }
    }
    /// <summary>
    /// Adds four overall rulers framing the whole page: width on 下外 and 上外, depth on 左外 and 右外. All
    /// of them use one box centred on the frame origin.
    /// </summary>
    private void DrawAllRulerRect()
    {
        // InverseTransformVector turns the page size into frame axes without a ×1000 factor, so
        // fclPage.Size is used at the scale it already has; a rotated frame can produce negative
        // components, and these are not made absolute.
        Vector3 page = drawCADPage.originPoint.InverseTransformVector(fclPage.Size);
        DrawCAD.RulerLine rulerLineW = new DrawCAD.RulerLine();
        rulerLineW.value = page.x;
        rulerLineW.minPoint = new Vector2(-page.x / 2, -page.z / 2);
        rulerLineW.maxPoint = new Vector2(page.x / 2, page.z / 2);
        rulerLineW.drawType = global::DrawCAD.DrawType.横标尺;
        rulerLineW.drawLineType = global::DrawCAD.DrawLineType.下外;
        rulerLines.Add(rulerLineW);
        DrawCAD.RulerLine rulerLineW_Up = CommFuns.DeepCopy(rulerLineW);
        rulerLineW_Up.drawLineType = global::DrawCAD.DrawLineType.上外;
        rulerLines.Add(rulerLineW_Up);
        DrawCAD.RulerLine rulerLineH = new DrawCAD.RulerLine();
        rulerLineH.value = page.z;
        rulerLineH.minPoint = new Vector2(-page.x / 2, -page.z / 2);
        rulerLineH.maxPoint = new Vector2(page.x / 2, page.z / 2);
        rulerLineH.drawLineType = global::DrawCAD.DrawLineType.左外;
        rulerLineH.drawType = global::DrawCAD.DrawType.竖标尺;
        rulerLines.Add(rulerLineH);
        DrawCAD.RulerLine rulerLineH_Right = CommFuns.DeepCopy(rulerLineH);
        rulerLineH_Right.value = page.z;
        rulerLineH_Right.drawLineType = global::DrawCAD.DrawLineType.右外;
        rulerLines.Add(rulerLineH_Right);
    }

    /// <summary>
    /// Rebuilds drawRects. For each cabinet group it adds the board rectangles from GetArk, then
    /// those of its listed child components. When the view faces world up, it also adds the room
    /// shell and the room's columns, beams and walls.
    /// </summary>
    private void DrawCADRect()
    {
        drawRects.Clear();
        rulerLines.Clear();
        // Sorts the groups by local height, lowest first, so rectangles are appended bottom-up;
        // the difference is scaled by 1000 and rounded, so groups within 0.0005 units of each
        // other compare as equal, for example 0.0004 becomes 0.4 and rounds to 0.
        fclPage.mgcs.Sort(delegate (ModelGroupCtl a, ModelGroupCtl b)
        {
            return Mathf.RoundToInt(drawCADPage.originPoint.InverseTransformPoint(a.GetPositon()).y * 1000 - drawCADPage.originPoint.InverseTransformPoint(b.GetPositon()).y * 1000);
        });

        for (int i = 0; i < fclPage.mgcs.Count; i++)
        {
            ModelGroupCtl item = fclPage.mgcs[i];
            //矩形点转图像点
            Vector3 point = drawCADPage.originPoint.InverseTransformPoint(item.GetPositon()) * 1000;
            List<ModelGroupCtl> list_arks = item.GetChildsComponent<ModelGroupCtl>(true);
            // GetArk draws the cabinet's own boards; child components are handled separately
            // below, using the same group point.
            List<DrawCAD.DrawRect> arkDraws = GetArk(item, point);
            if (arkDraws.Count > 0)
            {
                drawRects.AddRange(arkDraws);
            }
            //所有组件(切角柜不获取连带切角的柜体)
            List<ModelClass.ComponentType> Ltype = new List<ModelClass.ComponentType>();
            Ltype.Add(ModelClass.ComponentType.切角);
            Ltype.Add(ModelClass.ComponentType.平开门);
            Ltype.Add(ModelClass.ComponentType.抽面);
            Ltype.Add(ModelClass.ComponentType.平竖);
            Ltype.Add(ModelClass.ComponentType.竖板);
            Ltype.Add(ModelClass.ComponentType.横板);
            Ltype.Add(ModelClass.ComponentType.台面组件);
            // 台面 is not in this list, so only 台面组件 reaches the countertop branch from here.
            List<ModelGroupCtl> mgcs = item.GetMGCsForChildOnType(Ltype);
            foreach (var mgc in mgcs)
            {
                // Children with componentId 0 or below are skipped.
                if (mgc.componentId > 0)
                {
                    // The parent group is passed as pointMGC, so the child's bounds are measured
                    // in the parent's frame and offset from the parent's point.
                    List<DrawCAD.DrawRect> rects = GetMGCDrawRect(mgc, item, point);
                    if (rects.Count > 0)
                    {
                        drawRects.AddRange(rects);
                    }
                }
            }
        }
        // Unity's Vector3 equality is approximate, so this holds when the frame's up axis is
        // within about 1e-5 of world up, which is the case only for a plan view; the remaining
        // checks guard the null and inactive cases of the room object.
        if (drawCADPage.originPoint.up == Vector3.up && RoomCtrl.Instance != null && RoomCtrl.Instance.mgc != null&& RoomCtrl.Instance.mgc.gameObject.activeSelf)
        {
            //矩形点转图像点
            Vector3 point = drawCADPage.originPoint.InverseTransformPoint(RoomCtrl.Instance.mgc.GetPositon()) * 1000;
            // The room object is its own pointMGC, so its bounds and size are taken relative to
            // itself; if its componentType is 墙体 this takes the three-band shell path in
            // GetMGCDrawRect.
            List<DrawCAD.DrawRect> rects = GetMGCDrawRect(RoomCtrl.Instance.mgc, RoomCtrl.Instance.mgc, point);
            if (rects.Count > 0)
            {
                drawRects.AddRange(rects);
            }
            List<ModelClass.ComponentType> Ltype = new List<ModelClass.ComponentType>();
            Ltype.Add(ModelClass.ComponentType.柱子);
            Ltype.Add(ModelClass.ComponentType.横梁);
            Ltype.Add(ModelClass.ComponentType.墙体);
            List<ModelGroupCtl> mgcs = RoomCtrl.Instance.mgc.GetMGCsForChildOnType(Ltype);
            foreach (var mgc in mgcs)
            {
                if (mgc.componentId > 0)
                {
                    //矩形点转图像点
                    Vector3 mgcPoint = drawCADPage.originPoint.InverseTransformPoint(mgc.GetPositon()) * 1000;
                    List<DrawCAD.DrawRect> mgcrects = GetMGCDrawRect(mgc, mgc, mgcPoint);
                    if (mgcrects.Count > 0)
                    {
                        drawRects.AddRange(mgcrects);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the plan rectangles for one component, or null when target is null. point is the
    /// position of pointMGC at the ×1000 scale. Most cases offset it by bounds measured in
    /// pointMGC's frame, which are added without rotation, while the countertop, column, beam and
    /// wall cases use the component's transformed extents instead.
    /// </summary>
    public List<DrawCAD.DrawRect> GetMGCDrawRect(ModelGroupCtl target, ModelGroupCtl pointMGC, Vector3 point)
    {
        if (target == null)
        {
            return null;
        }
        List<DrawCAD.DrawRect> rects = new List<DrawCAD.DrawRect>();
        // The component's corners are moved into the frame and reordered by
        // FCLComm.GetMiniAndMaxPoint, and ModelSize is the difference between the two corners; it
        // is used by the slanted, column, beam and wall cases.
        List<Vector3> mmPoints = target.GetMinAndMaxPoint();
        Vector3 miniPoint = drawCADPage.originPoint.InverseTransformPoint(mmPoints[0]) * 1000;
        Vector3 maxPoint = drawCADPage.originPoint.InverseTransformPoint(mmPoints[1]) * 1000;
        List<Vector3> MAPoint = FCLComm.GetMiniAndMaxPoint(miniPoint, maxPoint);
        Vector3 ModelSize = MAPoint[1] - MAPoint[0];
        Vector3 ModelCenter = Vector3.zero;
        DrawCAD.DrawRect rect = new DrawCAD.DrawRect();
        // .Value on the returned nullable Bounds throws InvalidOperationException if GetBounds
        // gives no bounds.
        Bounds bounds = pointMGC.GetBounds(target.childMAMs, false, true).Value;
        ModelAttrModifier chznMam = null;
        switch (target.componentType)
        {
            case ModelClass.ComponentType.平开门:
            case ModelClass.ComponentType.抽面:
                {
                    rect.minPoint = new Vector2(point.x + bounds.min.x * 1000, point.z + bounds.min.z * 1000);
                    rect.maxPoint = new Vector2(point.x + bounds.max.x * 1000, point.z + bounds.max.z * 1000);
                    rect.drawType = global::DrawCAD.DrawType.门板;
                    // A bent door or drawer front is recentred on its bounds centre, taken through
                    // world space into the frame; the half size is the size multiplied by 500, so
                    // a width of 0.6 gives ±300, a span of 600.
                    if(target.deformed != null && target.deformed.bend != null)
                    {
                        point = drawCADPage.originPoint.InverseTransformPoint(pointMGC.thisTran.TransformPoint(bounds.center)) * 1000;
                        rect.minPoint = new Vector2( point.x - bounds.size.x * 500, point.z - bounds.size.z * 500);
                        rect.maxPoint = new Vector2( point.x + bounds.size.x * 500, point.z + bounds.size.z * 500);
                        // The bend is attached only when the part's up matches its parent's up and
                        // the bend axis lies flat in the plan. The orientation of its right axis
                        // then picks the flags, and because the tested axes are orthogonal or
                        // opposite, at most one of the four tests below can pass.
                        if(Mathf.Abs(Vector3.Dot(target.transform.up,pointMGC.thisTran.up)) > 0.999f && Mathf.Abs(Vector3.Dot(target.transform.up, target.deformed.bend.axial.Get())) < 0.001f)
                        {
                            rect.deformed = target.deformed;
                            if(Vector3.Dot(target.transform.right,pointMGC.thisTran.right) > 0.999f)
                            {
                                rect.convertXY = true;
                            }
                            if (Vector3.Dot(target.transform.right, -pointMGC.thisTran.right) > 0.999f)
                            {
                                rect.convertXY = true;
                                rect.mirrorX = true;
                                rect.mirrorY = true;
                            }
                            if (Vector3.Dot(target.transform.right, pointMGC.thisTran.forward) > 0.999f)
                            {
                                rect.mirrorX = true;
                            }
                            if (Vector3.Dot(target.transform.right, -pointMGC.thisTran.forward) > 0.999f)
                            {
                                rect.mirrorY = true;
                            }
                        }
                    }
                    rects.Add(rect);
                    break;
                }   
            case ModelClass.ComponentType.横板:
                {
                    rect.minPoint = new Vector2(point.x + bounds.min.x * 1000, point.z + bounds.min.z * 1000);
                    rect.maxPoint = new Vector2(point.x + bounds.max.x * 1000, point.z + bounds.max.z * 1000);
                    rect.drawType = global::DrawCAD.DrawType.线框;
                    // A plate description is read only when the board has exactly one child part
                    // with non-empty jsonData, and it is kept only when GetCPlate returns one that
                    // CheckIsClear reports as not clear.
                    if(target.childMAMs.Count == 1 && !string.IsNullOrEmpty (target.childMAMs[0].jsonData) )
                    {
                        Data.Plate.CPlate cPlate = target.childMAMs[0].GetCPlate();
                        if(cPlate != null && !cPlate.CheckIsClear())
                        {
                            rect.cPlate = cPlate;
                        }
                    }
                    
                    rects.Add(rect);
                    break;
                }
            case ModelClass.ComponentType.竖板:
                {
                    rect.minPoint = new Vector2(point.x + bounds.min.x * 1000, point.z + bounds.min.z * 1000);
                    rect.maxPoint = new Vector2(point.x + bounds.max.x * 1000, point.z + bounds.max.z * 1000);
                    ModelCenter = (MAPoint[0] + MAPoint[1]) / 2;
                    rect.drawType = global::DrawCAD.DrawType.线框;
                    chznMam = null;
                    // If more than one child part has a diagonal type, the last one in childMAMs
                    // wins, because the loop keeps overwriting chznMam.
                    for (int i = 0; i < target.childMAMs.Count; i++)
                    {
                        ModelAttrModifier attrModifier = target.childMAMs[i];
                        if (attrModifier.diagonalType != ModelClass.DiagonalType.未知)
                        {
                            chznMam = attrModifier;
                        }
                    }
                    // A slanted board is drawn as a box of the slanted part's size centred on the
                    // component's own extent centre, not on the bounds offset, and it is rotated
                    // by the negated local y angle.
                    if (chznMam != null)
                    {
                        rect.info = "斜竖板";
                        Vector3 chznSize = chznMam.GetSize;
                        rect.minPoint = new Vector2(ModelCenter.x - chznSize.x / 2, ModelCenter.z - chznSize.z / 2);
                        rect.maxPoint = new Vector2(ModelCenter.x + chznSize.x / 2, ModelCenter.z + chznSize.z / 2);
                        rect.angle = -chznMam.LocalEulerAngles.y;
                    }
                    // A bent board falls back to the bounds rectangle. The bend is attached only
                    // when its axis has a positive z, and the method returns the list at once,
                    // which gives the same result as breaking out of the switch.
                    if (target.deformed != null && target.deformed.bend != null)
                    {
                        rect.minPoint = new Vector2(point.x + bounds.min.x * 1000, point.z + bounds.min.z * 1000);
                        rect.maxPoint = new Vector2(point.x + bounds.max.x * 1000, point.z + bounds.max.z * 1000);
                        rect.drawType = global::DrawCAD.DrawType.线框;
                        if(target.deformed.bend.axial.z > 0)
                        {
                            rect.deformed = target.deformed;
                        }
                        rects.Add(rect);
                        return rects;
                    }
                    rects.Add(rect);
                    break;
                }
            case ModelClass.ComponentType.平竖:
                {
                    rect.minPoint = new Vector2(point.x + bounds.min.x * 1000, point.z + bounds.min.z * 1000);
                    rect.maxPoint = new Vector2(point.x + bounds.max.x * 1000, point.z + bounds.max.z * 1000);
                    ModelCenter = (MAPoint[0] + MAPoint[1]) / 2;
                    rect.drawType = global::DrawCAD.DrawType.线框;
                    chznMam = null;
                    // Picks the last child part with a diagonal type, as the 竖板 case does.
                    for (int i = 0; i < target.childMAMs.Count; i++)
                    {
                        ModelAttrModifier attrModifier = target.childMAMs[i];
                        if (attrModifier.diagonalType != ModelClass.DiagonalType.未知)
                        {
                            chznMam = attrModifier;
                        }
                    }
                    if (chznMam != null)
                    {
                        rect.info = "斜竖板";
                        Vector3 chznSize = chznMam.GetSize;
                        rect.minPoint = new Vector2(ModelCenter.x - chznSize.x / 2, ModelCenter.z - chznSize.z / 2);
                        rect.maxPoint = new Vector2(ModelCenter.x + chznSize.x / 2, ModelCenter.z + chznSize.z / 2);
                        rect.angle = -chznMam.LocalEulerAngles.y;
                    }
                    if (target.deformed != null && target.deformed.bend != null)
                    {
                        rect.minPoint = new Vector2(point.x + bounds.min.x * 1000, point.z + bounds.min.z * 1000);
                        rect.maxPoint = new Vector2(point.x + bounds.max.x * 1000, point.z + bounds.max.z * 1000);
                        rect.drawType = global::DrawCAD.DrawType.线框;
                        // Here the bend needs a positive x axis and also sets convertXY, unlike
                        // the 竖板 case, which checks z.
                        if (target.deformed.bend.axial.x > 0)
                        {
                            rect.deformed = target.deformed;
                            rect.convertXY = true;
                        }
                        rects.Add(rect);
                        return rects;
                    }
                    rects.Add(rect);
                    break;
                }
            case ModelClass.ComponentType.切角:
                {
                    rect.minPoint = new Vector2(point.x + bounds.min.x * 1000, point.z + bounds.min.z * 1000);
                    rect.maxPoint = new Vector2(point.x + bounds.max.x * 1000, point.z + bounds.max.z * 1000);
                    rect.drawType = global::DrawCAD.DrawType.线框;
                    // This test always holds inside the 切角 case; the label comes from
                    // CommFuns.GetCHZN applied to the component name.
                    if (target.componentType == ModelClass.ComponentType.切角)
                    {
                        rect.info = CommFuns.GetCHZN(target.ComponentName);
                    }
                    rects.Add(rect);
                    break;
                }
            case ModelClass.ComponentType.台面:
            case ModelClass.ComponentType.台面组件:
                {
                    // Countertop corners are sent through pointMGC's transform and then into the
                    // frame, so rotation is applied here, and GetMiniAndMaxPoint puts them back in
                    // order afterwards.
                    Vector3 miniPointTM = drawCADPage.originPoint.InverseTransformPoint(pointMGC.thisTran.TransformPoint(bounds.min)) * 1000;
                    Vector3 maxPointTM = drawCADPage.originPoint.InverseTransformPoint(pointMGC.thisTran.TransformPoint(bounds.max)) * 1000;
                    List <Vector3> MAPointTM = FCLComm.GetMiniAndMaxPoint(miniPointTM, maxPointTM);
                    rect.minPoint = new Vector2(MAPointTM[0].x, MAPointTM[0].z);
                    rect.maxPoint = new Vector2(MAPointTM[1].x, MAPointTM[1].z);
                    rect.drawType = global::DrawCAD.DrawType.门板;
                    rects.Add(rect);
                    break;
                }
            case ModelClass.ComponentType.横梁:
            case ModelClass.ComponentType.柱子:
                {
                    // Columns and beams are boxes of the component's own extent, centred on the
                    // point passed in.
                    rect.minPoint = new Vector2(point.x - ModelSize.x / 2, point.z - ModelSize.z / 2);
                    rect.maxPoint = new Vector2(point.x + ModelSize.x / 2, point.z + ModelSize.z / 2);
                    rect.drawType = global::DrawCAD.DrawType.墙体;
                    rects.Add(rect);
                    break;
                }
            case ModelClass.ComponentType.墙体:
                {
                    // The room shell becomes three bands on the +z side and the two x sides, and
                    // none is drawn on the -z side. Band thickness is half of the 300 subtracted
                    // from each axis, so a 4000 by 3000 room gives 150-thick bands running from
                    // ±1850 to ±2000 in x and from 1350 to 1500 in z.
                    if(target == RoomCtrl.Instance.mgc)
                    {
                        Vector3 maxSize = drawCADPage.originPoint.InverseTransformVector(fclPage.Size);
                        mmPoints = RoomCtrl.Instance.mgc.GetMinAndMaxPoint();
                        miniPoint = drawCADPage.originPoint.InverseTransformPoint(mmPoints[0]) * 1000;
                        maxPoint = drawCADPage.originPoint.InverseTransformPoint(mmPoints[1]) * 1000;
                        MAPoint = FCLComm.GetMiniAndMaxPoint(miniPoint, maxPoint);
                        ModelSize = MAPoint[1] - MAPoint[0];
                        Vector3 maxRoomSize = ModelSize - new Vector3(300, 160, 300);
                        DrawCAD.DrawRect rectLeftDown = new DrawCAD.DrawRect();
                        rectLeftDown.minPoint = new Vector2(point.x - ModelSize.x / 2, point.z + maxRoomSize.z / 2);
                        rectLeftDown.maxPoint = new Vector2(point.x + ModelSize.x / 2, point.z + ModelSize.z / 2);
                        rectLeftDown.drawType = global::DrawCAD.DrawType.墙体;
                        rects.Add(rectLeftDown);

                        DrawCAD.DrawRect rectLeft = new DrawCAD.DrawRect();
                        // The low end of the left band is held no more than 100 below the page's
                        // half depth; for a page 2000 deep this floor is -1100.
                        rectLeft.minPoint = new Vector2(point.x - ModelSize.x / 2, Mathf.Max( point.z - ModelSize.z / 2, -Mathf.Abs(maxSize.z) / 2 - 100));
                        rectLeft.maxPoint = new Vector2(point.x - maxRoomSize.x / 2, point.z + ModelSize.z / 2);
                        rectLeft.drawType = global::DrawCAD.DrawType.墙体;
                        rects.Add(rectLeft);

                        DrawCAD.DrawRect rectRight = new DrawCAD.DrawRect();
                        // The right band starts its low end from the inner half depth,
                        // maxRoomSize.z, while the left band uses the outer one, ModelSize.z; both
                        // are clamped to the same floor.
                        rectRight.minPoint = new Vector2(point.x + maxRoomSize.x / 2, Mathf.Max(point.z - maxRoomSize.z / 2, -Mathf.Abs(maxSize.z) / 2 - 100));
                        rectRight.maxPoint = new Vector2(point.x + ModelSize.x / 2, point.z + ModelSize.z / 2);
                        rectRight.drawType = global::DrawCAD.DrawType.墙体;
                        rects.Add(rectRight);
                    }
                    else
                    {
                        // Any other wall is a box of its own extent centred on the point passed
                        // in.
                        rect.minPoint = new Vector2(point.x - ModelSize.x / 2, point.z - ModelSize.z / 2);
                        rect.maxPoint = new Vector2(point.x + ModelSize.x / 2, point.z + ModelSize.z / 2);
                        rect.drawType = global::DrawCAD.DrawType.墙体;
                        rects.Add(rect);
                    }
                    break;
                }
            // Types not handled here give an empty list, not null.
            default:break;
        }
        return rects;
    }
    /// <summary>
    /// Returns a cabinet's board rectangles at the ×1000 scale. Groups with hideable components
    /// become one outline box; other groups get one rectangle per bottom board, one per other board
    /// direction, and one per top board, all offset from point by bounds measured in the cabinet's
    /// own frame.
    /// </summary>
    public List<DrawCAD.DrawRect> GetArk(ModelGroupCtl target, Vector3 point)
    {
        List<DrawCAD.DrawRect> rects = new List<DrawCAD.DrawRect>();
        //判断是否为电视柜
        if(target.canHideComponents.Count > 0)
        {
            DrawCAD.DrawRect rectAll = new DrawCAD.DrawRect();
            // The outline spans zoomWidth centred on point.x and runs from point.z to point.z plus
            // zoomThick.
            rectAll.minPoint = new Vector2(point.x - target.zoomWidth / 2, point.z);
            rectAll.maxPoint = new Vector2(point.x + target.zoomWidth / 2, point.z + target.zoomThick);
            rectAll.drawType = global::DrawCAD.DrawType.线框;
            rects.Add(rectAll);
        }
        else
        {
            // boardDic is indexed for 底板 only after ContainBoard returns true for it.
            if (target.ContainBoard(ModelClass.BoardDirection.底板, false))
            {
                foreach (var item in target.boardDic[ModelClass.BoardDirection.底板])
                {
                    List<ModelAttrModifier> list_LeftAndRightBoard = new List<ModelAttrModifier>();
                    list_LeftAndRightBoard.Add(item);
                    // Each board is measured alone, so every bottom board gets its own rectangle,
                    // and mirrorX follows the cabinet's mirrorXValue of -1.
                    Bounds bounds = target.GetBounds(list_LeftAndRightBoard, false, true).Value;
                    DrawCAD.DrawRect rect = new DrawCAD.DrawRect();
                    rect.mirrorX = target.mirrorXValue == -1;
                    rect.minPoint = new Vector2(point.x + bounds.min.x * 1000, point.z + bounds.min.z * 1000);
                    rect.maxPoint = new Vector2(point.x + bounds.max.x * 1000, point.z + bounds.max.z * 1000);
                    // The drawing type is checked in order: a board belonging to the middle group
                    // is a right-angle corner; otherwise an unstretched board in a group whose
                    // name contains "弧" is an arc; anything else is 挡板.
                    if (target.middleModelGroupCtl != null && item.modelGroupCtl == target.middleModelGroupCtl)
                    {
                        rect.drawType = global::DrawCAD.DrawType.直角转角;
                    }
                    else if (!item.isStretch_X && !item.isStretch_Z && target.ComponentName.Contains("弧"))
                    {
                        rect.drawType = global::DrawCAD.DrawType.圆弧;
                    }
                    else
                    {
                        rect.drawType = global::DrawCAD.DrawType.挡板;
                    }
                    rects.Add(rect);
                }
            }
            //底板以外的其他板件
            foreach (var item in target.boardDic)
            {
                // One combined rectangle per direction, skipping 未知, 底板, 底脚板 and empty lists. Only
                // the first board's activeSelf is checked, and 顶板 is not excluded, so top boards
                // also get the per-board rectangles below.
                if (item.Key != ModelClass.BoardDirection.未知 && item.Key != ModelClass.BoardDirection.底板 && item.Key != ModelClass.BoardDirection.底脚板 && item.Value.Count > 0 && item.Value[0].gameObject.activeSelf)
                {
                    Bounds boardBounds = target.GetBoardBounds(item.Key, true).Value;
                    DrawCAD.DrawRect rect = new DrawCAD.DrawRect();
                    rect.minPoint = new Vector2(point.x + boardBounds.min.x * 1000, point.z + boardBounds.min.z * 1000);
                    rect.maxPoint = new Vector2(point.x + boardBounds.max.x * 1000, point.z + boardBounds.max.z * 1000);
                    rect.drawType = global::DrawCAD.DrawType.线框;
                    rects.Add(rect);
                }
            }

            if (target.ContainBoard(ModelClass.BoardDirection.顶板, false))
            {
                List<ModelAttrModifier> topB = target.boardDic[ModelClass.BoardDirection.顶板];
                foreach (var item in topB)
                {
                    List<ModelAttrModifier> list_LeftAndRightBoard = new List<ModelAttrModifier>();
                    list_LeftAndRightBoard.Add(item);
                    // Top boards are measured in the group's own frame, as the bottom boards are.
                    Bounds bounds = target.GetBounds(list_LeftAndRightBoard, false, true).Value;
                    DrawCAD.DrawRect rect = new DrawCAD.DrawRect();
                    rect.mirrorX = target.mirrorXValue == -1;
                    rect.minPoint = new Vector2(point.x + bounds.min.x * 1000, point.z + bounds.min.z * 1000);
                    rect.maxPoint = new Vector2(point.x + bounds.max.x * 1000, point.z + bounds.max.z * 1000);
                    // A plate description is attached only when there is a single top board that
                    // is not stretched in y and has non-empty jsonData; the GetCPlate result is
                    // stored as returned.
                    if(topB.Count == 1 && !topB[0].isStretch_Y && !string.IsNullOrEmpty( topB[0].jsonData))
                    {
                        rect.cPlate = topB[0].GetCPlate();
                    }
                    // The drawing type is chosen by the same order of tests as for the bottom
                    // boards.
                    if (target.middleModelGroupCtl != null && item.modelGroupCtl == target.middleModelGroupCtl)
                    {
                        rect.drawType = global::DrawCAD.DrawType.直角转角;
                    }
                    else if(!item.isStretch_X && !item.isStretch_Z && target.ComponentName.Contains("弧") )
                    {
                        rect.drawType = global::DrawCAD.DrawType.圆弧;
                    }
                    else
                    {
                        rect.drawType = global::DrawCAD.DrawType.挡板;
                    }
                    rects.Add(rect);
                }

            }
        }            
        // Bottom boards come first, then other directions, then top boards, which is the order
        // DrawCADRect appends them to drawRects.
        return rects;
    }
}
