/*
 * Builds the left-side CAD view of a group of cabinets. Init sizes the view from the group's
 * extent along the origin's local z and y, fills drawRects with outlines, calls DrawCAD, then
 * fills rulerLines and calls DrawRulerLine. Every position is taken into the shared originPoint's
 * local space and scaled by 1000, and the 2D sheet uses (-z, y), so local z runs mirrored across
 * it. DrawRect sorts the page's cabinet list in place and calls GetArk per cabinet, which calls
 * GetMGCDrawRect per interior part; the ruler methods then walk the same sorted list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DrawCAD;
using Data.Plate;
using System.Linq;
using CommFun;

public class DrawCADLeft:DrawCADBase
{
    public override void Init(FCLPage _fclPage)
    {
        base.Init(_fclPage);
        // Width uses the z extent and height the y extent, matching the (-z, y) sheet axes used
        // below; Abs keeps both positive whichever way the inverse points lie.
        zoomWidth = Mathf.Abs(maxPointInverse.z - minPointInverse.z);
        zoomHight = Mathf.Abs(maxPointInverse.y - minPointInverse.y);
        aspectRatio.aspectRatio = zoomWidth / zoomHight;
        // Units to pixels along the width; with the aspect ratio set from the same extents, this
        // one scale fits both axes. Example: a 600-wide rect over a zoomWidth of 1200 gives 0.5.
        zoomScale = rectCAD.rect.width / zoomWidth;
        // Order matters: DrawRect clears rulerLines and sorts fclPage.mgcs, DrawCAD draws the
        // rectangles, and only then are the rulers built and drawn.
        DrawRect();
        DrawCAD();
        DrawRulerRect();
        DrawRulerLine();
    }
    private void DrawRulerRect()
    {
        // Cleared again so repeated calls don't stack rulers; the overall rulers go in first, then
        // the per-cabinet ones.
        rulerLines.Clear();
        DrawAllRulerRect();
        DrawArkRulerRect();
    }
    /// <summary>
    /// 画上下柜子的尺寸
    /// </summary>
    private void DrawArkRulerRect()
    {
        // point is each cabinet's position in origin space, scaled by 1000, and serves as the
        // lower corner of its side outline: across from -point.z - zoomThick to -point.z, up from
        // point.y to point.y + zoomHigh.
        foreach (var item in fclPage.mgcs)
        {
            Vector3 point = drawCADPage.originPoint.InverseTransformPoint(item.GetPositon()) * 1000;
            // Only cabinets FCLComm reports as far left get the height ruler and one depth ruler.
            if (FCLComm.IsFarLeft(item, fclPage.mgcs))
            {
                RulerLine lineH = new RulerLine();
                lineH.value = item.zoomHigh;
                lineH.minPoint = new Vector2(-point.z - item.zoomThick, point.y);
                lineH.maxPoint = new Vector2(-point.z, point.y + item.zoomHigh);
                lineH.drawType = DrawType.竖标尺;
                lineH.drawLineType = DrawLineType.左内;
                rulerLines.Add(lineH);
                if (FCLComm.IsFarTop(item, fclPage.mgcs))
                {
                    // The depth ruler reuses the height ruler's rectangle through a deep copy, so
                    // editing it leaves lineH untouched; it sits top-inner for the topmost
                    // cabinet, bottom-inner for the lowest, and inner for any other.
                    RulerLine lineW = CommFuns.DeepCopy(lineH);
                    lineW.value = item.zoomThick;
                    lineW.drawType = DrawType.横标尺;
                    lineW.drawLineType = DrawLineType.上内;
                    rulerLines.Add(lineW);
                }
                else if (FCLComm.IsFarDown(item, fclPage.mgcs))
                {
                    RulerLine lineW = CommFuns.DeepCopy(lineH);
                    lineW.value = item.zoomThick;
                    lineW.drawType = DrawType.横标尺;
                    lineW.drawLineType = DrawLineType.下内;
                    rulerLines.Add(lineW);
                }
                else
                {
                    RulerLine lineW = CommFuns.DeepCopy(lineH);
                    lineW.value = item.zoomThick;
                    lineW.drawType = DrawType.横标尺;
                    lineW.drawLineType = DrawLineType.内部;
                    rulerLines.Add(lineW);
                }
            }

            //上下柜尺寸
            if (item.IsCornerColumnArk() )
            {
                // Corner column cabinets get a ruler for the right corner width starting at
                // -point.z; both checks run, so a cabinet that is both topmost and lowest gets one
                // above and one below.
                if (FCLComm.IsFarTop(item, fclPage.mgcs))
                {
                    RulerLine lineW = new RulerLine();
                    lineW.minPoint = new Vector2(-point.z, point.y);
                    lineW.maxPoint = new Vector2(-point.z + item.GetRightCornerWidth(), point.y + item.zoomHigh);
                    lineW.value = item.GetRightCornerWidth();
                    lineW.drawType = DrawType.横标尺;
                    lineW.drawLineType = DrawLineType.上内;
                    rulerLines.Add(lineW);
                }

                if (FCLComm.IsFarDown(item, fclPage.mgcs))
                {
                    RulerLine lineW = new RulerLine();
                    lineW.minPoint = new Vector2(-point.z, point.y);
                    lineW.maxPoint = new Vector2(-point.z + item.GetRightCornerWidth(), point.y + item.zoomHigh);
                    lineW.value = item.GetRightCornerWidth();
                    lineW.drawType = DrawType.横标尺;
                    lineW.drawLineType = DrawLineType.下内;
                    rulerLines.Add(lineW);
                }
            }
            //绘画改装子项的尺寸
            if (FCLComm.IsFarLeft(item, fclPage.mgcs))
            {
                //切角线
                var list = item.GetMGCsForChildOnType(ModelClass.ComponentType.切角);
                // Each cut-corner child of a far-left cabinet gets a width and a height ruler over
                // the same rectangle.
                if (list.Count > 0)
                {
                    foreach (var citem in list)
                    {
                        Vector3 cPoint = drawCADPage.originPoint.InverseTransformPoint(citem.GetPositon()) * 1000;
                        RulerLine lineW = new RulerLine();
                        lineW.value = citem.zoomThick;
                        // Across it spans size.z ending at -cPoint.z; vertically it reaches
                        // pivot.y * size.y either side of cPoint.y, so a pivot y of 0.5 covers
                        // exactly the full height.
                        lineW.minPoint = new Vector2(-cPoint.z-citem.GetSize.z, cPoint.y - citem.GetLocalPivot().y* citem.GetSize.y);
                        lineW.maxPoint = new Vector2(-cPoint.z , cPoint.y + citem.GetLocalPivot().y * citem.GetSize.y);
                        lineW.drawType = DrawType.横标尺;
                        lineW.drawLineType = DrawLineType.内部;
                        rulerLines.Add(lineW);
                        // Deep copy so the height ruler keeps lineW's rectangle but its own value
                        // and type.
                        RulerLine lineH = CommFuns.DeepCopy(lineW);
                        lineH.value = citem.zoomHigh;
                        lineH.drawType = DrawType.竖标尺;
                        lineH.drawLineType = DrawLineType.内部;
                        rulerLines.Add(lineH);
                    }
                }
                //画门
                var doorlist = item.GetMGCsForChildOnType(ModelClass.ComponentType.平开门);
                if (doorlist.Count > 0)
                {
                    foreach (var citem in doorlist)
                    {
                        // Doors facing another way than the cabinet get no ruler.
                        if (!item.ISSameDirection(citem.thisTran))
                        {
                            continue;
                        }
                        // The door is measured from its centre, so its rectangle is ZoomThick wide
                        // and ZoomHigh tall around doorPoint; e.g. thickness 20 and height 700 at
                        // (-z, y) = (100, 400) span 90..110 across and 50..750 up.
                        Vector3 doorPoint = drawCADPage.originPoint.InverseTransformPoint(citem.GetCenterPositon()) * 1000;
                        RulerLine doorRulerLine = new RulerLine();
                        doorRulerLine.value = citem.ZoomThick;
                        doorRulerLine.minPoint = new Vector2(-doorPoint.z - citem.ZoomThick / 2, doorPoint.y - citem.ZoomHigh / 2);
                        doorRulerLine.maxPoint = new Vector2(-doorPoint.z + citem.ZoomThick / 2, doorPoint.y - citem.ZoomHigh / 2 + citem.ZoomHigh);
                        doorRulerLine.drawType = DrawType.引线标尺;
                        // A door ruler is added only when its cabinet is topmost or lowest; doors
                        // of a cabinet that is neither get none.
                        if (FCLComm.IsFarTop(item, fclPage.mgcs))
                        {
                            doorRulerLine.drawLineType = DrawLineType.上内;
                            doorRulerLine.leadType = LeadType.向右;
                            rulerLines.Add(doorRulerLine);
                        }
                        if (FCLComm.IsFarDown(item, fclPage.mgcs))
                        {
                            doorRulerLine.drawLineType = DrawLineType.下内;
                            doorRulerLine.leadType = LeadType.向右;
                            rulerLines.Add(doorRulerLine);
                        }
                    }
                }
            }
        }
    }
    private void DrawAllRulerRect()
    {
        // Size is turned into origin-local axes as a direction only, with no position offset and
        // no 1000 scale, and the rectangle is centred on the origin; e.g. z 1200 and y 2400 give
        // corners (-600,-1200) and (600,1200).
        Vector3 point= drawCADPage.originPoint.InverseTransformVector(fclPage.Size);
        RulerLine lineW = new RulerLine();
        lineW.value = point.z;
        lineW.minPoint = new Vector2(-point.z / 2, -point.y / 2);
        lineW.maxPoint = new Vector2(point.z / 2, point.y / 2);
        lineW.drawType = DrawType.横标尺;
        lineW.drawLineType = DrawLineType.下外;
        rulerLines.Add(lineW);
        // The overall width is dimensioned below and above, the height on left and right, each
        // copy made deep so the four entries stay independent.
        RulerLine lineW1 = CommFuns.DeepCopy(lineW);
        lineW1.drawLineType = DrawLineType.上外;
        rulerLines.Add(lineW1);
        RulerLine lineH = new RulerLine();
        lineH.value = point.y;
        lineH.minPoint = new Vector2(-point.z / 2, -point.y / 2);
        lineH.maxPoint = new Vector2(point.z / 2, point.y / 2);
        lineH.drawLineType = DrawLineType.左外;
        lineH.drawType = DrawType.竖标尺;
        rulerLines.Add(lineH);
        RulerLine lineH1 = CommFuns.DeepCopy(lineH);
        lineH1.drawLineType = DrawLineType.右外;
        lineH1.drawType = DrawType.竖标尺;
        rulerLines.Add(lineH1);
    }
    private void DrawRect()
    {
        // Both lists are reset so Init can run again for another page.
        drawRects.Clear();
        rulerLines.Clear();
        // Sorts the page's shared cabinet list in place by local x, largest first, so every later
        // pass over fclPage.mgcs sees this order; e.g. a at x 0.2 and b at 0.5 give 300, putting b
        // before a. Gaps under half a unit after scaling round to 0 and compare equal.
        fclPage.mgcs.Sort(delegate (ModelGroupCtl a, ModelGroupCtl b) {
            return Mathf.RoundToInt(drawCADPage.originPoint.InverseTransformPoint(b.GetPositon()).x * 1000 - drawCADPage.originPoint.InverseTransformPoint(a.GetPositon()).x * 1000);
        });
        foreach (var item in fclPage.mgcs)
        {
            Vector3 point = drawCADPage.originPoint.InverseTransformPoint(item.GetPositon()) * 1000;

            // Each cabinet contributes its boards, interior parts, cut-corner lines and handles,
            // in that order.
            List<DrawRect> arkRect = GetArk(item, point);
            if (arkRect.Count>0)
            {
                drawRects.AddRange(arkRect);
            }
        }
    }
    /// <summary>
    /// 获得柜子内部部件的绘制矩形
    /// </summary>
    /// <param name="target">部件</param>
    /// <param name="pointMGC">柜子</param>
    public List<DrawRect> GetMGCDrawRect(ModelGroupCtl target, ModelGroupCtl pointMGC, Vector3 point)
    {
        // A null target returns null, not an empty list.
        if (target == null)
        {
            return null;
        }
        List<DrawRect> rects = new List<DrawRect>();
        // The part's world bounds corners go to origin space in scaled units; size, used by most
        // types, is taken between the pair FCLComm.GetMiniAndMaxPoint returns.
        List<Vector3> minAndMaxs = target.GetMinAndMaxPoint(false);
        Vector3 minPoint = drawCADPage.originPoint.InverseTransformPoint(minAndMaxs[0]) * 1000;
        Vector3 maxPoint = drawCADPage.originPoint.InverseTransformPoint(minAndMaxs[1]) * 1000;
        List<Vector3> miniAndMaxPoint = FCLComm.GetMiniAndMaxPoint(minPoint, maxPoint);
        Vector3 size = miniAndMaxPoint[1] - miniAndMaxPoint[0];
        // bound covers the part's child models in the cabinet's own frame and unscaled, which is
        // why the bent-door branch maps its centre through pointMGC.thisTran and sizes are
        // multiplied by 500 for half-extents. GetBounds must return a value here, or .Value
        // throws.
        Bounds bound = pointMGC.GetBounds(target.childMAMs,false).Value;
        DrawRect rect = new DrawRect();

        switch (target.componentType)
        {
            case ModelClass.ComponentType.None:
            case ModelClass.ComponentType.叉框:
            case ModelClass.ComponentType.外抽:
            case ModelClass.ComponentType.内抽:
            case ModelClass.ComponentType.功能件:
            case ModelClass.ComponentType.酒格:
            case ModelClass.ComponentType.切角:
            case ModelClass.ComponentType.免拉手:
            case ModelClass.ComponentType.衣通:
                // These types are centred on point with the measured size, spanning size.z/2
                // either side of -point.z and size.y/2 either side of point.y.
                rect.minPoint = new Vector2(-point.z - size.z / 2, point.y - size.y / 2);
                rect.maxPoint = new Vector2(-point.z + size.z / 2, point.y + size.y / 2);
                if (target.componentType == ModelClass.ComponentType.衣通)
                {
                    rect.drawType = DrawType.衣通;
                }
                else
                {
                    rect.drawType = DrawType.线框;
                    if (target.GetComponent<LightEffectBase>()!=null && target.componentType== ModelClass.ComponentType.竖板)
                    {
                        rect.info = "层板灯";
                    }
                    if (target.ComponentName.Contains("活动"))
                    {
                        rect.info = "活动";
                    }
                }
                // For these types the translated name overwrites any 活动 tag set above, so among
                // this group only 免拉手 can keep it.
                if (target.componentType == ModelClass.ComponentType.外抽
                    || target.componentType == ModelClass.ComponentType.内抽
                    || target.componentType == ModelClass.ComponentType.酒格
                    || target.componentType == ModelClass.ComponentType.None
                    || target.componentType == ModelClass.ComponentType.切角
                    || target.componentType == ModelClass.ComponentType.功能件
                    || target.componentType == ModelClass.ComponentType.叉框
                    )
                {
                    rect.info = target.ComponentName.GetCHZN();
                }
                rects.Add(rect);
                break;
            case ModelClass.ComponentType.平开门:
            case ModelClass.ComponentType.抽面:
                // Door and drawer faces are sized from bound instead: size * 500 is half the
                // extent in scaled units, e.g. a bound z of 0.018 gives ±9, an 18-wide outline.
                rect.minPoint = new Vector2(-point.z - bound.size.z * 500, point.y - bound.size.y * 500);
                rect.maxPoint = new Vector2(-point.z + bound.size.z * 500, point.y + bound.size.y * 500);
                rect.drawType = DrawType.门板;
                if (target.deformed != null && target.deformed.bend != null)
                {
                    // A bent door recomputes its centre from the cabinet-local bounds, and draws
                    // at -z like the other rects.
                    point = drawCADPage.originPoint.InverseTransformPoint(pointMGC.thisTran.TransformPoint(bound.center)) * 1000;
                    rect.minPoint = new Vector2(-point.z - bound.size.z * 500, point.y - bound.size.y * 500);
                    rect.maxPoint = new Vector2(-point.z + bound.size.z * 500, point.y + bound.size.y * 500);
                    // The bend is handed on only when the door's right axis is parallel to the
                    // cabinet's and perpendicular to the bend axis; otherwise the door stays a
                    // straight outline around the recomputed centre.
                    if (Mathf.Abs(Vector3.Dot(target.transform.right, pointMGC.thisTran.right)) > 0.999f
                        && Mathf.Abs(Vector3.Dot(target.transform.right, target.deformed.bend.axial.Get())) < 0.001)
                    {
                        rect.deformed = target.deformed;
                        // These flags orient the bent profile by where the door faces: cabinet up
                        // swaps axes, cabinet down swaps and mirrors both, cabinet forward mirrors
                        // x only.
                        if (Vector3.Dot(target.transform.forward, pointMGC.thisTran.up) > 0.999f)
                        {
                            rect.convertXY = true;
                        }
                        if (Vector3.Dot(target.transform.forward, -pointMGC.thisTran.up) > 0.999f)
                        {
                            rect.convertXY = true;
                            rect.mirrorY = true;
                            rect.mirrorX = true;
                        }
                        if (Vector3.Dot(target.transform.forward, pointMGC.thisTran.forward) > 0.999f)
                        {
                            rect.mirrorX = true;
                        }
                    }
                }
                rects.Add(rect);
                break;
            case ModelClass.ComponentType.横板:
                rect.minPoint = new Vector2(-point.z - size.z / 2, point.y - size.y / 2);
                rect.maxPoint = new Vector2(-point.z + size.z / 2, point.y + size.y / 2);
                //鸭板
                ModelAttrModifier duck = null;
                // If several children are slanted, the last one found wins.
                foreach (var item in target.childMAMs)
                {
                    if (item.diagonalType != ModelClass.DiagonalType.None)
                    {
                        duck = item;
                    }
                }
                if (duck != null)
                {
                    rect.info = "斜横板";
                    size = duck.GetSize;
                    rect.minPoint = new Vector2(-point.z - size.z / 2, point.y - size.y / 2);
                    rect.maxPoint = new Vector2(-point.z + size.z / 2, point.y + size.y / 2);
                    // The slanted shelf is outlined with that child's own size and tilted by its
                    // local x rotation.
                    rect.angle = duck.LocalEulerAngles.x;
                }
                rect.drawType = DrawType.线框;
                // These later tags overwrite 斜横板, so a lit or 活动 slanted shelf loses that label.
                if (target.GetComponent<LightEffectBase>() != null)
                {
                    rect.info = "层板灯";
                }
                if (target.ComponentName.Contains("活动"))
                {
                    rect.info = "活动";
                }
                // A bent shelf is redrawn from bound, dropping the slanted size; only a bend axis
                // with positive z carries the deformation, mirrored with axes swapped. The early
                // return adds the same single rect the normal path would.
                if (target.deformed != null && target.deformed.bend != null)
                {
                    rect.minPoint = new Vector2(-point.z - bound.size.z * 500, point.y - bound.size.y * 500);
                    rect.maxPoint = new Vector2(-point.z + bound.size.z * 500, point.y + bound.size.y * 500);
                    rect.drawType = DrawType.线框;
                    if (target.deformed.bend.axial.z > 0)
                    {
                        rect.deformed = target.deformed;
                        rect.mirrorX = true;
                        rect.convertXY = true;
                    }
                    rects.Add(rect);
                    return rects;
                }
                rects.Add(rect);
                break;
            case ModelClass.ComponentType.竖板:
                rect.minPoint = new Vector2(-point.z - size.z / 2, point.y - size.y / 2);
                rect.maxPoint = new Vector2(-point.z + size.z / 2, point.y + size.y / 2);
                if (target.GetComponent<LightEffectBase>() != null && target.componentType == ModelClass.ComponentType.竖板)
                {
                    rect.info = "层板灯";
                }
                if (target.ComponentName.Contains("活动"))
                {
                    rect.info = "活动";
                }
                //拉伸板
                if (target.isStretch_X)
                {
                    // Stretched boards show their raw name, and one built from a single child with
                    // JSON data also carries its plate shape when CheckIsClear is false.
                    rect.info = target.ComponentName;
                    if (target.childMAMs.Count == 1 && !string.IsNullOrEmpty(target.childMAMs[0].jsonData))
                    {
                        CPlate cPlate = target.childMAMs[0].GetCPlate();
                        if (cPlate != null && !cPlate.CheckIsClear())
                        {
                            rect.cPlate = cPlate;
                        }
                    }
                }
                if (target.isStretch_Z)
                {
                    rect.info = target.ComponentName;
                    if (target.childMAMs.Count == 1 && !string.IsNullOrEmpty(target.childMAMs[0].jsonData))
                    {
                        CPlate cPlate = target.childMAMs[0].GetCPlate();
                        if (cPlate != null && !cPlate.CheckIsClear())
                        {

                            rect.cPlate = cPlate;
                        }
                    }
                }

                // A bent vertical board is outlined from bound and never carries the deformation.
                if (target.deformed != null && target.deformed.bend != null)
                {
                    rect.minPoint = new Vector2(-point.z - bound.size.z * 500, point.y - bound.size.y * 500);
                    rect.maxPoint = new Vector2(-point.z + bound.size.z * 500, point.y + bound.size.y * 500);
                    rect.drawType = DrawType.线框;
                    rects.Add(rect);
                    return rects;
                }
                rects.Add(rect);
                break;
            case ModelClass.ComponentType.平竖:
                rect.minPoint = new Vector2(-point.z - size.z / 2, point.y - size.y / 2);
                rect.maxPoint = new Vector2(-point.z + size.z / 2, point.y + size.y / 2);
                if (target.ComponentName.Contains("活动"))
                {
                    rect.info = "活动";
                }
                // Only z-stretching is checked for this type.
                if (target.isStretch_Z)
                {
                    rect.info = target.ComponentName;
                    if (target.childMAMs.Count == 1 && !string.IsNullOrEmpty(target.childMAMs[0].jsonData))
                    {
                        CPlate cPlate = target.childMAMs[0].GetCPlate();
                        if (cPlate != null && !cPlate.CheckIsClear())
                        {
                            rect.cPlate = cPlate;
                        }
                    }
                }
                if (target.deformed != null && target.deformed.bend != null)
                {
                    rect.minPoint = new Vector2(-point.z - bound.size.z * 500, point.y - bound.size.y * 500);
                    rect.maxPoint = new Vector2(-point.z + bound.size.z * 500, point.y + bound.size.y * 500);
                    rect.drawType = DrawType.线框;
                    // Here a bend axis with positive y carries the deformation, mirrored in x.
                    if (target.deformed.bend.axial.y > 0)
                    {
                        rect.deformed = target.deformed;
                        rect.mirrorX = true;
                    }
                    rects.Add(rect);
                    return rects;
                }
                rects.Add(rect);
                break;
            // Any other type yields an empty list.
            default:
                break;
        }
        return rects;
    }
    public List<DrawRect> GetArk(ModelGroupCtl target, Vector3 point, bool isCorner =false)
    {
        List<DrawRect> rects = new List<DrawRect>();
        // Types ConfigDataManger reports as cabinets get every board but the left side, then their
        // interior parts, then the left side; anything else becomes one outline.
        if (ConfigDataManger.Instance.IsArk(target.component.cid))
        {
            foreach (var item in target.boardDic)
            {
                if (item.Key != ModelClass.BoardDirection.左侧板 
                    && target.ContainBoard(item.Key))
                {
                    Bounds? boardBounds = target.GetBoardBounds(item.Key, true, false);
                    Bounds bound = boardBounds.Value;
                    DrawRect rect = new DrawRect();
                    // Board bounds are relative to point and unscaled, hence the 1000; since x is
                    // -z, bound.max.z gives the left edge. Example: point.z 0 and bound z 0.1..0.3
                    // give -300..-100.
                    rect.minPoint = new Vector2(-point.z - bound.max.z * 1000 , point.y + bound.min.y * 1000 );
                    rect.maxPoint = new Vector2(-point.z - bound.min.z * 1000 , point.y + bound.max.y * 1000 );
                    rect.drawType = DrawType.线框;
                    rects.Add(rect);
                }
            }
            var children = target.GetChildsComponent<ModelGroupCtl>(true, true);


            foreach (var item in children)
            {
                // Cut-corner parts are left for the end; parts without a positive id or with an
                // inactive GameObject are skipped.
                if (item.componentType != ModelClass.ComponentType.切角 && item.componentId > 0 && item.gameObject.activeSelf)
                {
                    // Children use their centre, matching the centred rectangles GetMGCDrawRect
                    // builds.
                    Vector3 pos = drawCADPage.originPoint.InverseTransformPoint(item.GetCenterPositon(true)) * 1000;
                    List<DrawRect> oneDrawRects = GetMGCDrawRect(item, target, pos);
                    if (oneDrawRects.Count > 0)
                    {
                        rects.AddRange(oneDrawRects);
                    }
                }
            }
            //画左侧板
            if (target.ContainBoard(ModelClass.BoardDirection.左侧板))
            {
                // The left side board is appended after the interior parts.
                Bounds? boardBounds = target.GetBoardBounds(ModelClass.BoardDirection.左侧板, true, false);
                Bounds bound = boardBounds.Value;
                DrawRect rect = new DrawRect();
                rect.minPoint = new Vector2(-point.z - bound.max.z * 1000, point.y + bound.min.y * 1000);
                rect.maxPoint = new Vector2(-point.z - bound.min.z * 1000, point.y + bound.max.y * 1000);
                var boardList = target.boardDic[ModelClass.BoardDirection.左侧板];
                // Its plate shape is kept only for a single, not x-stretched board with JSON data
                // whose plate isn't clear.
                if (boardList.Count == 1 && !boardList[0].isStretch_X && !string.IsNullOrEmpty(boardList[0].jsonData))
                {
                    CPlate cPlate = boardList[0].GetCPlate();
                    if (cPlate != null && !cPlate.CheckIsClear())
                    {
                        rect.cPlate = cPlate;
                    }
                }
                if (target.IsCornerColumnArk())
                {
                    rect.drawType = DrawType.转角;
                }
                else
                {
                    rect.drawType = DrawType.挡板;
                }
                rects.Add(rect);
            }
        }
        else
        {
            //画柜体
            DrawRect rect = new DrawRect();
            // Non-cabinet items treat point as their lower corner, like the far-left rulers in
            // DrawArkRulerRect.
            rect.minPoint = new Vector2(-point.z - target.zoomThick, point.y );
            rect.maxPoint = new Vector2(-point.z , point.y + target.zoomHigh);
            rect.drawType = DrawType.挡板;
            rects.Add(rect);
        }
        //切角线和门拉手，应为在门的上面所以要放在最后画
        List<ModelGroupCtl> lineList = target.GetMGCsForChildOnType(ModelClass.ComponentType.切角, true, false);

        if (lineList.Count > 0)
        {
            foreach (var item in lineList)
            {
                // Same id and active filter as the interior parts.
                if (item.componentId > 0 && item.gameObject.activeSelf)
                {
                    Vector3 pos = drawCADPage.originPoint.InverseTransformPoint(item.GetCenterPositon(true)) * 1000;
                    List<DrawRect> oneDrawRects = GetMGCDrawRect(item, target, pos);
                    if (oneDrawRects.Count > 0)
                    {
                        rects.AddRange(oneDrawRects);
                    }
                }
            }
        }
        // Handles come after the cut-corner lines, for cabinet and non-cabinet items alike.
        List<ModelGroupCtl> handlerList = target.GetMGCsForChildOnType(ModelClass.ComponentType.免拉手, true, false);
        if (handlerList.Count > 0)
        {
            foreach (var item in handlerList)
            {
                if (item.componentId > 0 && item.gameObject.activeSelf)
                {
                    Vector3 pos = drawCADPage.originPoint.InverseTransformPoint(item.GetCenterPositon(true)) * 1000;
                    List<DrawRect> oneDrawRects = GetMGCDrawRect(item, target, pos);
                    if (oneDrawRects.Count > 0)
                    {
                        rects.AddRange(oneDrawRects);
                    }
                }
            }
        }
        return rects;
    }
}
