/*
 * Builds the front-view CAD drawing for a page of cabinets. Each model group in fclPage.mgcs and
 * its child components become DrawRect outlines in the shared drawRects list, and dimension
 * records go into the shared rulerLines list. Init sets the zoom and aspect values, fills
 * drawRects, then calls the base DrawCAD, and fills rulerLines before calling DrawRulerLine. Every
 * world position is moved into drawCADPage.originPoint's local space and multiplied by 1000, so it
 * can be added to zoomWidth, zoomHigh and thickness values. A cabinet's position point is its
 * horizontal centre and its bottom edge, so its rectangles run from point.x - zoomWidth/2 to
 * point.x + zoomWidth/2 and from point.y to point.y + zoomHigh.
 */
using System.Collections.Generic;
using UnityEngine;
using Data;
using ModelClass;
using Data.Plate;
using DrawCAD;
using CommFun;

/// <summary>
/// Front-view variant of DrawCADBase. It overrides only Init; every other method here is its own
/// helper for building outlines and rulers.
/// </summary>
public class DrawCADFront : DrawCADBase
{
    public override void Init(FCLPage _fclPage)
    {
        // base.Init runs first, before maxPointInverse, minPointInverse and rectCAD are read
        // below.
        base.Init(_fclPage);
        // The extents are absolute differences, so the order of the two corners does not matter.
        // For example, min x -1200 and max x 1200 give zoomWidth 2400.
        zoomWidth = Mathf.Abs(maxPointInverse.x - minPointInverse.x);
        zoomHight = Mathf.Abs(maxPointInverse.y - minPointInverse.y);
        // Width over height. An extent of 2400 by 1200 gives the aspect fitter 2. Because this is
        // float division, a zero height gives infinity or NaN rather than throwing.
        aspectRatio.aspectRatio = zoomWidth / zoomHight;
        // Screen units per drawing unit. A 600-wide rectCAD over a 2400 extent gives zoomScale
        // 0.25.
        zoomScale = rectCAD.rect.width / zoomWidth;
        //DrawCAD需要依次调用
        DrawCADRect();
        // This is the inherited DrawCAD method, not the DrawCAD namespace used for
        // DrawCAD.DrawRect. It runs after drawRects is filled and before any ruler is built.
        DrawCAD();
        // rulerLines is rebuilt here, and only then does DrawRulerLine run.
        DrawRulerRect();
        DrawRulerLine();
    }

    void DrawRulerRect()
    {
        // The list is cleared on every call, so repeated Init calls do not pile up old rulers.
        // Entries are then appended in the order of the three calls below.
        rulerLines.Clear();
        //绘制所有标尺
        DrawAllRulerRect();
        //绘制柜体标尺
        DrawArkRulerRect();
        //绘制柜体内空间标尺
        DrawArkInnerRulerRect();
    }


    /// <summary>
    /// 绘制柜体内空间标尺
    /// </summary>
    void DrawArkInnerRulerRect()
    {
        // Only groups that ConfigDataManger accepts as cabinets by their component cid get inner
        // rulers; every other group is skipped.
        foreach (var target in fclPage.mgcs)
        {
            if (ConfigDataManger.Instance.IsArk(target.component.cid))
            {
                Vector2 size = Vector2.zero;
                Vector2 interspace = Vector2.zero;
                target.GetRoomSize();
                // interspace is the offset from the cabinet's outer left and bottom edges to its
                // inner space, taken from the left and bottom board thickness.
                interspace = new Vector2((float)target.thickness_Left, (float)target.thickness_Down);
                // point is the cabinet position in drawing space. The sums below use it as the
                // horizontal centre and the bottom edge.
                Vector3 point = drawCADPage.originPoint.InverseTransformPoint(target.GetPositon()) * 1000;
                List<ComponentType> containComTypes = new List<ComponentType>();
                containComTypes.Add(ComponentType.切角);
                containComTypes.Add(ComponentType.竖板);
                // 切角 and 竖板 children are collected so that slanted boards among them can get their
                // own vertical ruler.
                var componments = target.GetMGCsForChildOnType(containComTypes);
                if (componments.Count > 0)
                {
                    foreach (var item in componments)
                    {
                        // Only a 竖板, or a 切角 whose componentId is 167420, is checked for a slanted
                        // MAM. Any other 切角 child is ignored here.
                        if (item.componentType == ComponentType.竖板 || (item.componentType == ComponentType.切角 && item.componentId == 167420))
                        {
                            ModelAttrModifier mam = null;
                            // The loop overwrites mam each time it finds a child MAM whose
                            // diagonalType is not None. If several are slanted, only the last one
                            // gets a ruler.
                            foreach (ModelAttrModifier mams in item.childMAMs)
                            {
                                if (mams.diagonalType != DiagonalType.None)
                                {
                                    mam = mams;
                                }
                            }
                            if (mam != null)
                            {
                                // The slanted ruler is centred on the MAM's own position and spans
                                // its zoomWidth by zoomHigh. It carries the MAM's local z rotation
                                // and measures zoomHigh.
                                Vector3 point1 = drawCADPage.originPoint.InverseTransformPoint(mam.GetPositon()) * 1000;
                                RulerLine rulerLine = new RulerLine();
                                rulerLine.value = mam.zoomHigh;
                                rulerLine.minPoint = new Vector2(point1.x - mam.zoomWidth / 2, point1.y - mam.zoomHigh / 2);
                                rulerLine.maxPoint = new Vector2(point1.x + mam.zoomWidth / 2, point1.y + mam.zoomHigh / 2);
                                rulerLine.drawType = DrawType.竖标尺;
                                rulerLine.angle = mam.LocalEulerAngles.z;
                                rulerLine.drawLineType = DrawLineType.内部;
                                rulerLines.Add(rulerLine);
                            }
                        }
                    }
                }
                // The same list is reused; it now holds 横板 and 竖板, the parts used to split the
                // cabinet interior into spaces.
                containComTypes.Clear();
                containComTypes.Add(ComponentType.横板);
                containComTypes.Add(ComponentType.竖板);
                // Each returned area has minPoint and maxPoint measured from the inner bottom-left
                // corner. The sums below turn them into drawing space.
                var areas = FCLComm.GetInterspaceForArk(target, containComTypes);
                foreach (var item in areas)
                {
                    size = item.maxPoint - item.minPoint;
                    // A horizontal ruler needs the space to be wider than
                    // FCLComm.MaxBoardThickness and taller than FCLComm.minSize. A space can pass
                    // this test, the vertical test below, both, or neither.
                    if (size.x > FCLComm.MaxBoardThickness && size.y > FCLComm.minSize)
                    {
                        RulerLine rulerLine = new RulerLine();
                        rulerLine.value = size.x;
                        // Example: a cabinet at x 1000 with zoomWidth 800, left thickness 18 and
                        // area min x 0 gives a ruler start of 1000 - 400 + 18 + 0 = 618. The y
                        // value is the bottom edge plus the bottom thickness plus the area's own
                        // y.
                        rulerLine.minPoint = new Vector2(point.x - target.zoomWidth / 2 + interspace.x + item.minPoint.x, point.y + interspace.y + item.minPoint.y);
                        rulerLine.maxPoint = new Vector2(point.x - target.zoomWidth / 2 + interspace.x + item.maxPoint.x, point.y + interspace.y + item.maxPoint.y);
                        rulerLine.drawType = DrawType.横标尺;
                        rulerLine.drawLineType = DrawLineType.内部;
                        rulerLines.Add(rulerLine);
                    }
                    // Mirror test for the vertical ruler: height above MaxBoardThickness and width
                    // above minSize. It uses the same rectangle and differs only in value and
                    // drawType.
                    if (size.y > FCLComm.MaxBoardThickness && size.x > FCLComm.minSize)
                    {
                        RulerLine rulerLine = new RulerLine();
                        rulerLine.value = size.y;
                        rulerLine.minPoint = new Vector2(point.x - target.zoomWidth / 2 + interspace.x + item.minPoint.x, point.y + interspace.y + item.minPoint.y);
                        rulerLine.maxPoint = new Vector2(point.x - target.zoomWidth / 2 + interspace.x + item.maxPoint.x, point.y + interspace.y + item.maxPoint.y);
                        rulerLine.drawType = DrawType.竖标尺;
                        rulerLine.drawLineType = DrawLineType.内部;
                        rulerLines.Add(rulerLine);
                    }
                }

            }
        }
    }

    /// <summary>
    /// 绘制柜体所有标尺
    /// </summary>
    void DrawArkRulerRect()
    {
        // Unlike the inner rulers, every group in mgcs is checked here, not only those accepted as
        // cabinets. The FCLComm edge tests compare the target against the whole list.
        foreach (var target in fclPage.mgcs)
        {
            // A group on the top edge gets a horizontal ruler across its full width, placed as 上内.
            // Its rectangle covers the group's full height from point.y.
            if (FCLComm.IsFarTop(target, fclPage.mgcs))
            {
                Vector3 point = drawCADPage.originPoint.InverseTransformPoint(target.GetPositon()) * 1000;
                RulerLine rulerLine = new RulerLine();
                rulerLine.value = target.zoomWidth;
                rulerLine.minPoint = new Vector2(point.x - target.zoomWidth / 2, point.y);
                rulerLine.maxPoint = new Vector2(point.x + target.zoomWidth / 2, point.y + target.zoomHigh);
                rulerLine.drawType = DrawType.横标尺;
                rulerLine.drawLineType = DrawLineType.上内;
                rulerLines.Add(rulerLine);
                // A corner column cabinet gets a second ruler for GetLeftCornerWidth, running left
                // from the cabinet's left edge. A left edge at 600 with corner width 300 gives 300
                // to 600.
                if (target.IsCornerColumnArk())
                {
                    var rulerLineClone = rulerLine.DeepCopy();
                    rulerLineClone.value = target.GetLeftCornerWidth();
                    rulerLineClone.minPoint = new Vector2(point.x - target.zoomWidth / 2 - target.GetLeftCornerWidth(), point.y);
                    rulerLineClone.maxPoint = new Vector2(point.x - target.zoomWidth / 2, point.y + target.zoomHigh);
                    rulerLineClone.drawType = DrawType.横标尺;
                    rulerLineClone.drawLineType = DrawLineType.上内;
                    rulerLines.Add(rulerLineClone);
                }

            }
            // The same pair of rulers is built for a group on the bottom edge, marked 下内. These
            // tests are separate ifs, so a group on both edges gets both sets.
            if (FCLComm.IsFarDown(target, fclPage.mgcs))
            {
                Vector3 point = drawCADPage.originPoint.InverseTransformPoint(target.GetPositon()) * 1000;
                RulerLine rulerLine = new RulerLine();
                rulerLine.value = target.zoomWidth;
                rulerLine.minPoint = new Vector2(point.x - target.zoomWidth / 2, point.y);
                rulerLine.maxPoint = new Vector2(point.x + target.zoomWidth / 2, point.y + target.zoomHigh);
                rulerLine.drawType = DrawType.横标尺;
                rulerLine.drawLineType = DrawLineType.下内;
                rulerLines.Add(rulerLine);
                if (target.IsCornerColumnArk())
                {
                    var rulerLineClone = rulerLine.DeepCopy();
                    rulerLineClone.value = target.GetLeftCornerWidth();
                    rulerLineClone.minPoint = new Vector2(point.x - target.zoomWidth / 2 - target.GetLeftCornerWidth(), point.y);
                    rulerLineClone.maxPoint = new Vector2(point.x - target.zoomWidth / 2, point.y + target.zoomHigh);
                    rulerLineClone.drawType = DrawType.横标尺;
                    rulerLineClone.drawLineType = DrawLineType.下内;
                    rulerLines.Add(rulerLineClone);
                }
            }
            // A leftmost group gets up to three vertical dimensions on its left: the gap under the
            // bottom board, the inner height, and a thick top.
            if (FCLComm.IsFarLeft(target, fclPage.mgcs))
            {
                Vector3 point = drawCADPage.originPoint.InverseTransformPoint(target.GetPositon()) * 1000;
                // The gap ruler needs at least one 底板 MAM and non-null bounds. The bounds' min y
                // times 1000 is taken as the gap height.
                if (target.GetBoardMAMs(BoardDirection.底板, false).Count > 0)
                {
                    var bounds = target.GetBoardBounds(BoardDirection.底板);
                    if (bounds != null)
                    {
                        float value = bounds.Value.min.y * 1000;
                        // Gaps of 2 or less get no ruler. For example, min y 0.1 gives 100, drawn
                        // as an upward lead ruler from point.y to point.y + 100.
                        if (value > 2)
                        {
                            RulerLine rulerLine1 = new RulerLine();
                            rulerLine1.value = value;
                            rulerLine1.minPoint = new Vector2(point.x - target.zoomWidth / 2, point.y);
                            rulerLine1.maxPoint = new Vector2(point.x + target.zoomWidth / 2, point.y + rulerLine1.value);
                            rulerLine1.drawType = DrawType.引线标尺;
                            rulerLine1.drawLineType = DrawLineType.左内;
                            rulerLine1.leadType = LeadType.向上;
                            rulerLines.Add(rulerLine1);
                        }
                    }
                }
                RulerLine rulerLine = new RulerLine();
                // The inner height leaves out the bottom and top thickness. zoomHigh 2400 with
                // thicknesses 18 and 25 gives 2357, spanning point.y + 18 to point.y + 2375.
                rulerLine.value = target.zoomHigh - (target.thickness_Down + target.thickness_Up);
                rulerLine.minPoint = new Vector2(point.x - target.zoomWidth / 2, point.y + target.thickness_Down);
                rulerLine.maxPoint = new Vector2(point.x + target.zoomWidth / 2, point.y + target.zoomHigh - target.thickness_Up);
                rulerLine.drawType = DrawType.竖标尺;
                rulerLine.drawLineType = DrawLineType.左内;
                rulerLines.Add(rulerLine);
                // A top thickness above 18 gets its own downward lead ruler over the top band. A
                // top of 18 or less gets no separate ruler.
                if (target.thickness_Up > 18)
                {
                    RulerLine rulerLine2 = new RulerLine();
                    rulerLine2.value = target.thickness_Up;
                    rulerLine2.minPoint = new Vector2(point.x - target.zoomWidth / 2, point.y + target.zoomHigh - target.thickness_Up);
                    rulerLine2.maxPoint = new Vector2(point.x + target.zoomWidth / 2, point.y + target.zoomHigh);
                    rulerLine2.drawType = DrawType.引线标尺;
                    rulerLine2.drawLineType = DrawLineType.左内;
                    rulerLine2.leadType = LeadType.向下;
                    rulerLines.Add(rulerLine2);
                }
            }
            // Right-edge copy of the left block, using 右内. The same limits of 2 for the gap and 18
            // for the top apply.
            if (FCLComm.IsFarRight(target, fclPage.mgcs))
            {
                Vector3 point = drawCADPage.originPoint.InverseTransformPoint(target.GetPositon()) * 1000;
                if (target.GetBoardMAMs(BoardDirection.底板, false).Count > 0)
                {
                    var bounds = target.GetBoardBounds(BoardDirection.底板);
                    if (bounds != null)
                    {
                        float value = bounds.Value.min.y * 1000;
                        if (value > 2)
                        {
                            RulerLine rulerLine1 = new RulerLine();
                            rulerLine1.value = value;
                            rulerLine1.minPoint = new Vector2(point.x - target.zoomWidth / 2, point.y);
                            rulerLine1.maxPoint = new Vector2(point.x + target.zoomWidth / 2, point.y + rulerLine1.value);
                            rulerLine1.drawType = DrawType.引线标尺;
                            rulerLine1.drawLineType = DrawLineType.右内;
                            rulerLine1.leadType = LeadType.向上;
                            rulerLines.Add(rulerLine1);
                        }
                    }
                }
                RulerLine rulerLine = new RulerLine();
                rulerLine.value = target.zoomHigh - (target.thickness_Down + target.thickness_Up);
                rulerLine.minPoint = new Vector2(point.x - target.zoomWidth / 2, point.y + target.thickness_Down);
                rulerLine.maxPoint = new Vector2(point.x + target.zoomWidth / 2, point.y + target.zoomHigh - target.thickness_Up);
                rulerLine.drawType = DrawType.竖标尺;
                rulerLine.drawLineType = DrawLineType.右内;
                rulerLines.Add(rulerLine);
                if (target.thickness_Up > 18)
                {
                    RulerLine rulerLine1 = new RulerLine();
                    rulerLine1.value = target.thickness_Up;
                    rulerLine1.minPoint = new Vector2(point.x - target.zoomWidth / 2, point.y + target.zoomHigh - target.thickness_Up);
                    rulerLine1.maxPoint = new Vector2(point.x + target.zoomWidth / 2, point.y + target.zoomHigh);
                    rulerLine1.drawType = DrawType.引线标尺;
                    rulerLine1.drawLineType = DrawLineType.右内;
                    rulerLine1.leadType = LeadType.向下;
                    rulerLines.Add(rulerLine1);
                }
            }
            // Every group's 切角 children get a horizontal and a vertical ruler marked 内部右,
            // whichever edges the group is on.
            var corners = target.GetMGCsForChildOnType(ComponentType.切角);
            if (corners.Count > 0)
            {
                foreach (var corner in corners)
                {
                    Vector3 point = drawCADPage.originPoint.InverseTransformPoint(corner.GetPositon()) * 1000;
                    RulerLine rulerLine = new RulerLine();
                    rulerLine.value = corner.zoomWidth;
                    // The y span follows the corner's local pivot, so point is the pivot, not
                    // always the centre. With size y 400 and pivot y 0.25, the span runs from
                    // point.y - 100 to point.y + 300.
                    rulerLine.minPoint = new Vector2(point.x - corner.GetSize.x / 2, point.y - corner.GetLocalPivot().y * corner.GetSize.y);
                    rulerLine.maxPoint = new Vector2(point.x + corner.GetSize.x / 2, point.y + (1 - corner.GetLocalPivot().y) * corner.GetSize.y);
                    rulerLine.drawType = DrawType.横标尺;
                    rulerLine.drawLineType = DrawLineType.内部右;
                    rulerLines.Add(rulerLine);
                    // The vertical ruler reuses the same rectangle and changes only its value, to
                    // zoomHigh, and its drawType.
                    var rulerLineTemp = rulerLine.DeepCopy();
                    rulerLineTemp.value = corner.zoomHigh;
                    rulerLineTemp.drawType = DrawType.竖标尺;
                    rulerLineTemp.drawLineType = DrawLineType.内部右;
                    rulerLines.Add(rulerLineTemp);
                }
            }
        }

    }

    /// <summary>
    /// 绘制所有标尺
    /// </summary>
    void DrawAllRulerRect()
    {
        // InverseTransformVector applies originPoint's rotation and scale but not its position, so
        // this is a size rather than a point.
        Vector3 fclSize = drawCADPage.originPoint.InverseTransformVector(fclPage.Size);
        RulerLine rulerLine = new RulerLine();
        rulerLine.value = fclSize.x;
        // The page rectangle is centred on originPoint, and all four rulers share its corners. A
        // size of 3000 by 2400 gives corners -1500,-1200 and 1500,1200.
        rulerLine.minPoint = new Vector2(-fclSize.x / 2, -fclSize.y / 2);
        rulerLine.maxPoint = new Vector2(fclSize.x / 2, fclSize.y / 2);
        rulerLine.drawType = DrawType.横标尺;
        rulerLine.drawLineType = DrawLineType.下外;
        rulerLines.Add(rulerLine);
        // The top copy keeps the width as its value. The left and right copies switch the value to
        // the height and the drawType to vertical.
        var rulerLine1 = rulerLine.DeepCopy();
        rulerLine1.drawLineType = DrawLineType.上外;
        rulerLines.Add(rulerLine1);
        var rulerLine2 = rulerLine.DeepCopy();
        rulerLine2.value = fclSize.y;
        rulerLine2.drawLineType = DrawLineType.左外;
        rulerLine2.drawType = DrawType.竖标尺;
        rulerLines.Add(rulerLine2);
        var rulerLine3 = rulerLine.DeepCopy();
        rulerLine3.value = fclSize.y;
        rulerLine3.drawLineType = DrawLineType.右外;
        rulerLine3.drawType = DrawType.竖标尺;
        rulerLines.Add(rulerLine3);
    }


    /// <summary>
    /// 绘制柜体
    /// </summary>
    void DrawCADRect()
    {
        // drawRects is rebuilt on every call. Within each group, board outlines come first, then
        // child components, then the corner 封板, and list order follows this sequence.
        drawRects.Clear();
        foreach (var target in fclPage.mgcs)
        {//找到柜体
            // The group's position is the origin that GetArk offsets each board's bounds from.
            Vector3 point = drawCADPage.originPoint.InverseTransformPoint(target.GetPositon()) * 1000;
            var dt = GetArk(target, point);
            if (dt.Count > 0)
                drawRects.AddRange(dt);
            // A new type list is built for each group. Child types not listed here are never
            // passed to GetMGCDrawRect from this loop.
            List<ComponentType> containComTypes = new List<ComponentType>();
            containComTypes.Add(ComponentType.横板);
            containComTypes.Add(ComponentType.竖板);
            containComTypes.Add(ComponentType.平竖);
            containComTypes.Add(ComponentType.衣通);
            containComTypes.Add(ComponentType.外抽);
            containComTypes.Add(ComponentType.内抽);
            containComTypes.Add(ComponentType.酒格);
            containComTypes.Add(ComponentType.灯带);
            containComTypes.Add(ComponentType.功能件);
            containComTypes.Add(ComponentType.切角);
            containComTypes.Add(ComponentType.None);
            containComTypes.Add(ComponentType.叉框);
            containComTypes.Add(ComponentType.免拉手);
            var componments = target.GetMGCsForChildOnType(containComTypes);
            foreach (var item in componments)
            {//绘制单个构件
                // Children with a componentId of 0 or below, or with an inactive GameObject, are
                // skipped.
                if (item.componentId > 0 && item.gameObject.activeSelf)
                {
                    // Children use GetCenterPositon(false) rather than GetPositon. The size-based
                    // rectangles in GetMGCDrawRect are centred on this point.
                    Vector3 point1 = drawCADPage.originPoint.InverseTransformPoint(item.GetCenterPositon(false)) * 1000;
                    // The same child is passed as both target and pointMGC, so its bounds are
                    // taken from the child itself.
                    var dt1 = GetMGCDrawRect(item, item, point1);
                    if (dt1.Count > 0)
                        drawRects.AddRange(dt1);
                }

            }
            // A corner column cabinet adds its 封板 outline through a second GetArk call with
            // isCorner set, after its children.
            if (target.IsCornerColumnArk())
            {
                var dt2 = GetArk(target, point, true);
                if (dt2.Count > 0)
                    drawRects.AddRange(dt2);

            }
        }
    }


    /// <summary>
    /// Builds the outlines for one component, chosen by componentType, and returns them in a new
    /// list. A null target returns null. A type the switch does not handle, or a case that adds
    /// nothing, returns an empty list. Most cases add one rectangle; 叉框 adds one per active child.
    /// Rectangles come either from world corners via GetMinAndMaxPoint or from pointMGC.GetBounds
    /// offset from point. When several checks set info, the last one that matches wins.
    /// </summary>
    public List<DrawCAD.DrawRect> GetMGCDrawRect(ModelGroupCtl target, ModelGroupCtl pointMGC, Vector3 point)
    {
        if (target == null)
            return null;
        var drawRects = new List<DrawCAD.DrawRect>();
        var minAndMax = new List<Vector3>();
        Vector3 max = Vector3.zero;
        DrawCAD.DrawRect dRect = new DrawCAD.DrawRect();
        ModelAttrModifier mam = null;
        Vector3 size = Vector3.one;
        switch (target.componentType)
        {
            case ComponentType.灯带:
                // A light strip gets an outline only when its direct parent is the group returned
                // by GetCoumnArk; otherwise nothing is added.
                if (target.parentModelGroupCtl == target.GetCoumnArk())
                {
                    // Both world corners go into origin space times 1000 and then through
                    // FCLComm.GetMiniAndMaxPoint. Its entries 0 and 1 become the min and max
                    // corners.
                    minAndMax = target.GetMinAndMaxPoint(false, true);
                    Vector3 min1 = drawCADPage.originPoint.InverseTransformPoint(minAndMax[0]) * 1000;
                    max = drawCADPage.originPoint.InverseTransformPoint(minAndMax[1]) * 1000;
                    minAndMax = FCLComm.GetMiniAndMaxPoint(min1, max);
                    dRect.minPoint = new Vector2(minAndMax[0].x, minAndMax[0].y);
                    dRect.maxPoint = new Vector2(minAndMax[1].x, minAndMax[1].y);
                    dRect.info = "灯带";
                    dRect.drawType = DrawType.线框;
                    drawRects.Add(dRect);
                }
                break;
            case ComponentType.横板:

                minAndMax = target.GetMinAndMaxPoint(false, true);
                Vector3 min2 = drawCADPage.originPoint.InverseTransformPoint(minAndMax[0]) * 1000;
                max = drawCADPage.originPoint.InverseTransformPoint(minAndMax[1]) * 1000;
                minAndMax = FCLComm.GetMiniAndMaxPoint(min2, max);
                dRect.minPoint = new Vector2(minAndMax[0].x, minAndMax[0].y);
                dRect.maxPoint = new Vector2(minAndMax[1].x, minAndMax[1].y);
                dRect.drawType = DrawType.线框;
                // Label order matters here. "活动" is set first and is replaced by "灯带" if the board
                // has a LightEffectBase or any 灯带 child. A board with isStretch_Y then takes its
                // ComponentName instead.
                if (target.ComponentName.Contains("活动"))
                    dRect.info = "活动";
                if (target.GetComponent<LightEffectBase>() != null)
                    dRect.info = "灯带";
                if (target.GetMGCsForChildOnType(ComponentType.灯带, true).Count > 0)
                    dRect.info = "灯带";
                if (target.isStretch_Y)
                {
                    dRect.info = target.ComponentName;
                    // A plate is attached only when there is exactly one child MAM, its jsonData
                    // is not empty, and its CPlate exists with CheckIsClear false.
                    if (target.childMAMs.Count == 1 && !string.IsNullOrEmpty(target.childMAMs[0].jsonData))
                    {
                        CPlate cPlate = target.childMAMs[0].GetCPlate();
                        if (cPlate != null && !cPlate.CheckIsClear())
                        {
                            dRect.cPlate = cPlate;
                        }

                    }
                }


                // A bent board replaces the corner-based rectangle with the child MAM bounds from
                // pointMGC, offset from point. The y values shift by (pivot y - 0.5) × zoomHigh,
                // so pivot y 0 with zoomHigh 400 moves the rectangle down 200.
                if (target.deformed != null && target.deformed.bend != null)
                {
                    var bounds = pointMGC.GetBounds(target.childMAMs, false, true);
                    Bounds bound = bounds.Value;
                    dRect.minPoint = new Vector2(point.x + bound.min.x * 1000, point.y + bound.min.y * 1000 + (target.GetLocalPivot().y - 0.5f) * target.zoomHigh);
                    dRect.maxPoint = new Vector2(point.x + bound.max.x * 1000, point.y + bound.max.y * 1000 + (target.GetLocalPivot().y - 0.5f) * target.zoomHigh);
                    dRect.drawType = DrawType.线框;
                    // Only a bend with positive axial x passes on the deformed data, with
                    // convertXY set. Either way, the method returns at once with just this
                    // rectangle.
                    if (target.deformed.bend.axial.x > 0)
                    {
                        dRect.deformed = target.deformed;
                        dRect.convertXY = true;
                    }

                    drawRects.Add(dRect);
                    return drawRects;
                }
                drawRects.Add(dRect);
                break;
            case ComponentType.竖板:
                minAndMax = target.GetMinAndMaxPoint(false, true);
                Vector3 min3 = drawCADPage.originPoint.InverseTransformPoint(minAndMax[0]) * 1000;
                max = drawCADPage.originPoint.InverseTransformPoint(minAndMax[1]) * 1000;
                minAndMax = FCLComm.GetMiniAndMaxPoint(min3, max);
                dRect.minPoint = new Vector2(minAndMax[0].x, minAndMax[0].y);
                dRect.maxPoint = new Vector2(minAndMax[1].x, minAndMax[1].y);
                dRect.drawType = DrawType.线框;
                // mam is reset, then set to the last child MAM whose diagonalType is not None. A
                // slanted board is redrawn around point at that MAM's size and turned by its local
                // z angle.
                mam = null;
                foreach (ModelAttrModifier mams in target.childMAMs)
                {
                    if (mams.diagonalType != DiagonalType.None)
                    {
                        mam = mams;
                    }
                }
                if (mam != null)
                {
                    dRect.info = "斜竖板";
                    size = mam.GetSize;
                    dRect.minPoint = new Vector2(point.x - size.x / 2, point.y - size.y / 2);
                    dRect.maxPoint = new Vector2(point.x + size.x / 2, point.y + size.y / 2);
                    dRect.angle = mam.LocalEulerAngles.z;
                }
                // Here "灯带" is set before "活动", so a 竖板 that matches both ends up as "活动". This is
                // the reverse of the 横板 order.
                if (target.GetComponent<LightEffectBase>() != null && target.componentType == ComponentType.竖板)
                    dRect.info = "灯带";
                if (target.GetMGCsForChildOnType(ComponentType.灯带, true).Count > 0)
                    dRect.info = "灯带";
                if (target.ComponentName.Contains("活动"))
                    dRect.info = "活动";
                if (target.deformed != null && target.deformed.bend != null)
                {
                    var bounds = pointMGC.GetBounds(target.childMAMs, false, true);
                    Bounds bound = bounds.Value;
                    dRect.minPoint = new Vector2(point.x + bound.min.x * 1000, point.y + bound.min.y * 1000 + (target.GetLocalPivot().y - 0.5f) * target.zoomHigh);
                    dRect.maxPoint = new Vector2(point.x + bound.max.x * 1000, point.y + bound.max.y * 1000 + (target.GetLocalPivot().y - 0.5f) * target.zoomHigh);
                    dRect.drawType = DrawType.线框;
                    // A bent 竖板 passes on its deformed data only when axial y is positive, and it
                    // never sets convertXY.
                    if (target.deformed.bend.axial.y > 0)
                    {
                        dRect.deformed = target.deformed;
                    }

                    drawRects.Add(dRect);
                    return drawRects;
                }
                drawRects.Add(dRect);
                break;
            case ComponentType.平竖:
                // A 平竖 with isStretch_Z is labelled with its ComponentName.
                if (target.componentType == ComponentType.平竖 && target.isStretch_Z)
                {
                    dRect.info = target.ComponentName;
                }
                minAndMax = target.GetMinAndMaxPoint(false, true);
                Vector3 min4 = drawCADPage.originPoint.InverseTransformPoint(minAndMax[0]) * 1000;
                max = drawCADPage.originPoint.InverseTransformPoint(minAndMax[1]) * 1000;
                minAndMax = FCLComm.GetMiniAndMaxPoint(min4, max);
                // Only the size of the world box is kept, and the rectangle is rebuilt around
                // point. A 600 by 18 box around point (1000, 500) gives 700,491 to 1300,509.
                size = minAndMax[1] - minAndMax[0];
                dRect.minPoint = new Vector2(point.x - size.x / 2, point.y - size.y / 2);
                dRect.maxPoint = new Vector2(point.x + size.x / 2, point.y + size.y / 2);
                dRect.drawType = DrawType.线框;

                // Same plate rule as for 横板: exactly one child MAM with jsonData and a CPlate that
                // is not clear.
                if (target.childMAMs.Count == 1 && !string.IsNullOrEmpty(target.childMAMs[0].jsonData))
                {
                    CPlate cPlate = target.childMAMs[0].GetCPlate();
                    if (cPlate != null && !cPlate.CheckIsClear())
                    {
                        dRect.cPlate = cPlate;
                    }

                }

                // A bent 平竖 gets the same bounds-based, pivot-shifted rectangle, but no deformed
                // data is attached.
                if (target.deformed != null && target.deformed.bend != null)
                {
                    var bounds = pointMGC.GetBounds(target.childMAMs, false, true);
                    Bounds bound = bounds.Value;
                    dRect.minPoint = new Vector2(point.x + bound.min.x * 1000, point.y + bound.min.y * 1000 + (target.GetLocalPivot().y - 0.5f) * target.zoomHigh);
                    dRect.maxPoint = new Vector2(point.x + bound.max.x * 1000, point.y + bound.max.y * 1000 + (target.GetLocalPivot().y - 0.5f) * target.zoomHigh);
                    dRect.drawType = DrawType.线框;
                    drawRects.Add(dRect);
                    return drawRects;
                }
                drawRects.Add(dRect);
                break;
            // Both drawer types always use the bounds of all their child MAMs with the pivot
            // shift, and are labelled with GetCHZN of their ComponentName.
            case ComponentType.外抽:
            case ComponentType.内抽:
                dRect = new DrawCAD.DrawRect();
                var bounds2 = pointMGC.GetBounds(target.childMAMs, false, true);
                Bounds bound1 = bounds2.Value;
                dRect.minPoint = new Vector2(point.x + bound1.min.x * 1000, point.y + bound1.min.y * 1000 + (target.GetLocalPivot().y - 0.5f) * target.zoomHigh);
                dRect.maxPoint = new Vector2(point.x + bound1.max.x * 1000, point.y + bound1.max.y * 1000 + (target.GetLocalPivot().y - 0.5f) * target.zoomHigh);
                dRect.drawType = DrawType.线框;
                dRect.info = target.ComponentName.GetCHZN();
                drawRects.Add(dRect);
                break;
            case ComponentType.None:
            case ComponentType.衣通:
            case ComponentType.功能件:
            case ComponentType.酒格:
            case ComponentType.切角:
                // These five types share the size-around-point rectangle built from the world box.
                minAndMax = target.GetMinAndMaxPoint(false, true);
                Vector3 min5 = drawCADPage.originPoint.InverseTransformPoint(minAndMax[0]) * 1000;
                max = drawCADPage.originPoint.InverseTransformPoint(minAndMax[1]) * 1000;
                minAndMax = FCLComm.GetMiniAndMaxPoint(min5, max);
                size = minAndMax[1] - minAndMax[0];
                dRect.minPoint = new Vector2(point.x - size.x / 2, point.y - size.y / 2);
                dRect.maxPoint = new Vector2(point.x + size.x / 2, point.y + size.y / 2);
                // Only a 切角 whose componentId is 167420 gets the slanted handling that 竖板 uses.
                if (target.componentType == ComponentType.切角 && target.componentId == 167420)
                {
                    mam = null;
                    foreach (ModelAttrModifier mams in target.childMAMs)
                    {
                        if (mams.diagonalType != DiagonalType.None)
                        {
                            mam = mams;
                        }
                    }
                    if (mam != null)
                    {
                        dRect.info = "斜竖板";
                        size = mam.GetSize;
                        dRect.minPoint = new Vector2(point.x - size.x / 2, point.y - size.y / 2);
                        dRect.maxPoint = new Vector2(point.x + size.x / 2, point.y + size.y / 2);
                        dRect.angle = mam.LocalEulerAngles.z;
                    }
                }
                // 衣通 gets DrawType.衣通 and no label from this case. The other four types are drawn
                // as 线框.
                if (target.componentType == ComponentType.衣通)
                    dRect.drawType = DrawType.衣通;
                else
                {
                    dRect.drawType = DrawType.线框;
                    if (target.GetComponent<LightEffectBase>() != null && target.componentType == ComponentType.竖板)
                        dRect.info = "灯带";
                    if (target.ComponentName.Contains("活动"))
                        dRect.info = "活动";
                }
                // For None, 酒格, 切角 and 功能件, info is finally set to GetCHZN of the name. This
                // replaces any "斜竖板" or "活动" label set above, although a slanted 切角 keeps its
                // resized rectangle and angle.
                if (target.componentType == ComponentType.外抽 ||
                    target.componentType == ComponentType.内抽 ||
                    target.componentType == ComponentType.酒格 ||
                    target.componentType == ComponentType.None ||
                    target.componentType == ComponentType.切角 ||
                    target.componentType == ComponentType.功能件)
                {
                    dRect.info = target.ComponentName.GetCHZN();
                }
                drawRects.Add(dRect);
                break;
            case ComponentType.叉框:
                // Each non-null, active child MAM of a 叉框 gets its own rectangle from its own
                // bounds. A frame whose children are all inactive adds nothing.
                foreach (var item in target.childMAMs)
                {
                    if (item != null && item.gameObject.activeSelf)
                    {
                        // A new DrawRect is created for each child, so each list entry is a
                        // separate object.
                        dRect = new DrawCAD.DrawRect();
                        var list = new List<ModelAttrModifier>();
                        list.Add(item);
                        var bounds3 = pointMGC.GetBounds(list, false, true);
                        Bounds bound2 = bounds3.Value;
                        dRect.minPoint = new Vector2(point.x + bound2.min.x * 1000, point.y + bound2.min.y * 1000 + (target.GetLocalPivot().y - 0.5f) * target.zoomHigh);
                        dRect.maxPoint = new Vector2(point.x + bound2.max.x * 1000, point.y + bound2.max.y * 1000 + (target.GetLocalPivot().y - 0.5f) * target.zoomHigh);
                        dRect.drawType = DrawType.线框;
                        drawRects.Add(dRect);
                    }
                }

                break;

            case ComponentType.免拉手:
                // 免拉手 uses the size-around-point rectangle with the fixed label "免拉手挡板".
                minAndMax = target.GetMinAndMaxPoint(false, true);
                Vector3 min6 = drawCADPage.originPoint.InverseTransformPoint(minAndMax[0]) * 1000;
                max = drawCADPage.originPoint.InverseTransformPoint(minAndMax[1]) * 1000;
                minAndMax = FCLComm.GetMiniAndMaxPoint(min6, max);
                size = minAndMax[1] - minAndMax[0];
                dRect.minPoint = new Vector2(point.x - size.x / 2, point.y - size.y / 2);
                dRect.maxPoint = new Vector2(point.x + size.x / 2, point.y + size.y / 2);
                dRect.drawType = DrawType.线框;
                dRect.info = "免拉手挡板";
                drawRects.Add(dRect);
                break;
        }


        return drawRects;
    }






    /// <summary>
    /// Returns board outlines for a cabinet, offset from point, its position in drawing space. With
    /// isCorner set, it returns at most the 封板 of a corner column cabinet, drawn as 转角. Otherwise
    /// it returns one rectangle for each boardDic direction that ContainBoard accepts, skipping 右侧板
    /// on corner column cabinets.
    /// </summary>
    public List<DrawCAD.DrawRect> GetArk(ModelGroupCtl target, Vector3 point, bool isCorner = false)
    {
        var drawRects = new List<DrawCAD.DrawRect>();
        if (isCorner)
        {
            if (target.IsCornerColumnArk() && target.ContainBoard(BoardDirection.封板))
            {
                // The bounds are read only after ContainBoard passes. Reading Value throws
                // InvalidOperationException if GetBoardBounds still returns null.
                var dBounds = target.GetBoardBounds(BoardDirection.封板).Value;
                var dRect = new DrawCAD.DrawRect();
                dRect.minPoint = new Vector2(point.x + dBounds.min.x * 1000, point.y + dBounds.min.y * 1000);
                dRect.maxPoint = new Vector2(point.x + dBounds.max.x * 1000, point.y + dBounds.max.y * 1000);
                dRect.drawType = DrawType.转角;
                var mams = target.boardDic[BoardDirection.封板];
                // A plate is attached only for a single board MAM that is not isStretch_Z and
                // whose CPlate exists and is not clear.
                if (mams.Count == 1 && !mams[0].isStretch_Z)
                {
                    var cPlate = mams[0].GetCPlate();
                    if (cPlate != null && !cPlate.CheckIsClear())
                    {
                        dRect.cPlate = cPlate;
                    }

                }
                drawRects.Add(dRect);
            }
        }
        else
        {
            // Each boardDic entry pairs a board direction with its list of MAMs. The first MAM
            // alone decides the diagonal layout and the plate.
            foreach (var item in target.boardDic)
            {
                if (target.IsCornerColumnArk() && item.Key == BoardDirection.右侧板)
                    continue;
                if (target.ContainBoard(item.Key))
                {
                    DrawCAD.DrawRect dRect = new DrawCAD.DrawRect();
                    var dBounds = target.GetBoardBounds(item.Key).Value;
                    dRect.minPoint = new Vector2(point.x + dBounds.min.x * 1000, point.y + dBounds.min.y * 1000);
                    dRect.maxPoint = new Vector2(point.x + dBounds.max.x * 1000, point.y + dBounds.max.y * 1000);
                    // A 前后交叉 board is rebuilt around the cabinet centre, at point y plus half of
                    // zoomHigh, using the first MAM's size and z angle. It is then moved sideways
                    // by space_Left - space_Right.
                    if (item.Value[0].diagonalType == DiagonalType.前后交叉)
                    {
                        dRect.angle = item.Value[0].LocalEulerAngles.z;
                        var size = item.Value[0].GetSize;
                        float offset = item.Value[0].space_Left - item.Value[0].space_Right;
                        // The angle is in degrees, and dividing by Rad2Deg converts it to radians.
                        // With angle 0 and offset 20, point1 is (0, -20); with angle 90 it is
                        // about (-20, 0). mirrorXValue scales this shift, so -1 reverses it.
                        Vector2 point1 = new Vector2(-Mathf.Sin(dRect.angle / Mathf.Rad2Deg) * offset, -Mathf.Cos(dRect.angle / Mathf.Rad2Deg) * offset);
                        dRect.minPoint = new Vector2(point.x - size.x / 2, point.y - size.y / 2 + target.zoomHigh / 2) + point1 * target.mirrorXValue;
                        dRect.maxPoint = new Vector2(point.x + size.x / 2, point.y + size.y / 2 + target.zoomHigh / 2) + point1 * target.mirrorXValue;
                    }

                    // Same plate rule as the corner branch: exactly one MAM, not isStretch_Z, with
                    // a CPlate that is not clear.
                    if (item.Value.Count == 1 && !item.Value[0].isStretch_Z)
                    {
                        var cPlate = item.Value[0].GetCPlate();
                        if (cPlate != null && !cPlate.CheckIsClear())
                        {
                            dRect.cPlate = cPlate;
                        }

                    }

                    // 封板 and 前拉条 are drawn as 挡板; every other board direction is drawn as 线框.
                    if (item.Key == BoardDirection.封板 || item.Key == BoardDirection.前拉条)
                    {
                        dRect.drawType = DrawType.挡板;
                    }
                    else
                        dRect.drawType = DrawType.线框;
                    drawRects.Add(dRect);
                }
            }
        }
        // The list is empty when no board passes the checks, never null.
        return drawRects;




    }

}
