/*
 * Routes plan-view editing commands to the plane-mesh objects they target, then rebuilds and
 * reports the change. Most commands follow one path. They check the selection and choose a branch
 * from the runtime type of the first element or of the single target. They call a mutation on each
 * matching object. If something changed and the caller asks for a committed step, they rebuild:
 * InitKits for areas and cut lines, InitPXs for door and window objects. Then they call
 * OnChangeData(false, false). The b_refrsh, b_his and b_addhis flags separate intermediate updates
 * (false: only the object changes) from the final step (true: rebuild and notify). A zero move
 * delta takes a separate InitInfo-only path.
 */
using System.Collections.Generic;
using UnityEngine;
using GLDraw;
using Data.Common;

    /// <summary>
    /// 室内设计各个subkit的层次收集
    /// </summary>
    public partial class PlaneEditorControlMng : EditorControlMng
    {
        /// <summary>
        /// 区域均分
        /// </summary>
        public void FunActionCmd_JunFenV(List<GLDraw.GLDrawObj2D> target)
        {
            // An even split needs at least two areas, so a null list or a single selected object
            // returns before anything is grouped or rebuilt.
            if(target == null || target.Count < 2)
            {
                return;
            }
            // Only the type of target[0] chooses this path. If the first element is not an area,
            // the whole command does nothing, even when later elements are areas.
            if(target[0] is GLDrawObj2DPlaneAre)
            {
                // Maps each kit to the cut-line meshes selected inside it. JunFenAreaCZ splits
                // within one kit, so areas from different kits are split independently and never
                // mixed.
                Dictionary<NewPlaneMeshKit, List<NewCustomCutLinePlaneMesh>> d = new Dictionary<NewPlaneMeshKit, List<NewCustomCutLinePlaneMesh>>();
                for (int i = 0; i < target.Count; ++i)
                {
                    GLDrawObj2DPlaneAre area = target[i] as GLDrawObj2DPlaneAre;
                    if (area == null)
                    {
                        continue;
                    }
                    if(area.mng == null)
                    {
                        continue;
                    }
                    // Only areas whose mng is a NewCustomCutLinePlaneMesh take part. Areas backed
                    // by any other mesh type are skipped without notice.
                    NewCustomCutLinePlaneMesh mesh = area.mng as NewCustomCutLinePlaneMesh;
                    if(mesh == null)
                    {
                        continue;
                    }
                    NewPlaneMeshKit o = area.IGetKit();
                    if(o == null)
                    {
                        continue;
                    }
                    // Grouping example: areas A and B in kit K1 and area C in kit K2 give {K1: [A,
                    // B], K2: [C]}. Duplicate kits append to the existing list instead of adding a
                    // second key.
                    if(d.ContainsKey(o))
                    {
                        d[o].Add(mesh);
                    }
                    else
                    {
                        d.Add(o, new List<NewCustomCutLinePlaneMesh> { mesh });
                    }
                }
                // Returns without rebuilding or notifying when no selected object survived the
                // casts and null checks above.
                if(d.Count == 0)
                {
                    return;
                }
                foreach(var kv in d)
                {
                    NewPlaneMeshKit key = kv.Key;
                    List<NewCustomCutLinePlaneMesh> plist = kv.Value;
                    // Each kit needs at least two of its own meshes. In the example above, K1 is
                    // split and K2 is skipped because it holds only C.
                    if(key == null || plist == null || plist.Count < 2)
                    {
                        continue;
                    }
                    key.JunFenAreaCZ(plist);
                }
                // The rebuild and notification run once for the whole batch, after every kit has
                // been split. They also run when the dictionary is non-empty but every group was
                // skipped by the count check.
                InitKits(target);
                OnChangeData(false, false);
            }
        }

        /// <summary>
        /// The 3D-view counterpart groups the house meshes of the selection by kit, in the same way
        /// as the 2D overload. It only rejects an empty list, so one selected mesh gets past this
        /// check. That mesh then forms a one-element group that is skipped at the count check,
        /// while InitKits and OnChangeData still run.
        /// </summary>
        public void FunActionCmd_JunFenV(List<GLDraw.GLDrawObj3D> target)
        {
            if (target == null || target.Count == 0)
            {
                return;
            }
            // As in the 2D overload, only the first element's type decides whether any work is
            // done.
            if(target[0] is GLDraw.GLDrawObj3DHouseMesh)
            {
                Dictionary<NewPlaneMeshKit, List<NewCustomCutLinePlaneMesh>> d = new Dictionary<NewPlaneMeshKit, List<NewCustomCutLinePlaneMesh>>();
                for (int i = 0; i < target.Count; ++i)
                {
                    GLDraw.GLDrawObj3DHouseMesh house = target[i] as GLDraw.GLDrawObj3DHouseMesh;
                    if (house == null)
                    {
                        continue;
                    }
                    if (house.mesh == null)
                    {
                        continue;
                    }
                    // The house's mesh must be a NewCustomCutLinePlaneMesh; other mesh kinds are
                    // left out of the split.
                    NewCustomCutLinePlaneMesh mesh = house.mesh as NewCustomCutLinePlaneMesh;
                    if (mesh == null)
                    {
                        continue;
                    }
                    // The kit comes from GetKit here, while the 2D overload uses IGetKit on the
                    // area.
                    NewPlaneMeshKit o = house.GetKit();
                    if (o == null)
                    {
                        continue;
                    }
                    if (d.ContainsKey(o))
                    {
                        d[o].Add(mesh);
                    }
                    else
                    {
                        d.Add(o, new List<NewCustomCutLinePlaneMesh> { mesh });
                    }
                }
                if (d.Count == 0)
                {
                    return;
                }
                foreach (var kv in d)
                {
                    NewPlaneMeshKit key = kv.Key;
                    List<NewCustomCutLinePlaneMesh> plist = kv.Value;
                    // A kit with fewer than two selected meshes is left unchanged; only kits with
                    // two or more are split.
                    if (key == null || plist == null || plist.Count < 2)
                    {
                        continue;
                    }
                    key.JunFenAreaCZ(plist);
                }
                InitKits(target);
                OnChangeData(false, false);
            }
        }

        /// <summary>
        /// 区域内加切割线
        /// </summary>
        /// <param name="newls"></param>
        public void MngAddCutLine(List<LineOpen> newls, int sh = 0, int sv = 0)
        {
            // An empty or null batch returns before FindBelongKit is called, so no kit is touched
            // and nothing is reported.
            if(newls == null || newls.Count == 0)
            {
                return;
            }
            Dictionary<NewPlaneMeshKit, List<LineOpen>> d = new Dictionary<NewPlaneMeshKit, List<LineOpen>>();
            // FindBelongKit fills d with each kit and the new lines assigned to it. The third
            // argument is true here and false in MngAddPXOpenLines, which uses the same grouping
            // call.
            FindBelongKit(newls, ref d, true);
            bool b = false;
            foreach (var kv in d)
            {
                NewPlaneMeshKit key = kv.Key;
                List<LineOpen> lines = kv.Value;
                // Skips kits that received no lines. A line that FindBelongKit does not place in
                // any kit is never added.
                if (key == null || lines == null || lines.Count == 0)
                {
                    continue;
                }
                // AddLines is called statically with the kit as its first argument. Init then
                // rebuilds that kit so the added cut lines take effect before the change is
                // reported.
                NewPlaneMeshKit.AddLines(key, lines, 0, 0);
                // Records that at least one kit changed, so OnChangeData fires once for the batch
                // and is not called when no line landed in a kit.
                b = true;
                key.Init();
            }
            if(b)
            {
                OnChangeData(false, false);
            }
        }

        /// <summary>
        /// 区域上加入口线
        /// </summary>
        public void MngAddCustomAreaCloseLine(LineClose line)
        {
            // A null line is ignored before the kit lookup.
            if(line == null)
            {
                return;
            }
            // This overload of FindBelongKit looks up a single kit for one closed line. A null
            // result means no kit was found, and the line is dropped without any change.
            NewPlaneMeshKit k = FindBelongKit(line);
            if(k == null)
            {
                return;
            }
            // The kit stores the line among its custom area close lines, then Init rebuilds it
            // before OnChangeData reports the change.
            k.AddCustomAreaCloseLine(line);
            k.Init();
            OnChangeData(false, false);
        }

        /// <summary>
        /// 门窗上加入截口线
        /// </summary>
        public void MngAddPXCloseLine(LineClose line)
        {
            if (line == null)
            {
                return;
            }
            // Same lookup as MngAddCustomAreaCloseLine. The found kit stores the line through
            // AddPXCloseLine instead, and is then rebuilt and reported in the same order.
            NewPlaneMeshKit k = FindBelongKit(line);
            if (k == null)
            {
                return;
            }
            k.AddPXCloseLine(line);
            k.Init();
            OnChangeData(false, false);
        }

        /// <summary>
        /// 门窗上加入截口线
        /// </summary>
        /// <param name="newls"></param>
        public void MngAddPXOpenLines(List<LineOpen> newls)
        {
            // An empty or null list returns before any grouping.
            if (newls == null || newls.Count == 0)
            {
                return;
            }
            Dictionary<NewPlaneMeshKit, List<LineOpen>> d = new Dictionary<NewPlaneMeshKit, List<LineOpen>>();
            // Groups the open lines by kit with the third FindBelongKit argument set to false,
            // unlike MngAddCutLine, which passes true.
            FindBelongKit(newls, ref d, false);
            bool b = false;
            foreach (var kv in d)
            {
                NewPlaneMeshKit key = kv.Key;
                var lines = kv.Value;
                if (key == null || lines == null || lines.Count == 0)
                {
                    continue;
                }
                // Unlike MngAddCutLine, the LineOpen list is converted with
                // GeometryHelper.ToPathsLines before it is handed to the kit's AddPXOpenLines.
                key.AddPXOpenLines(GeometryHelper.ToPathsLines(lines));
                // Any kit that received lines sets b, so the single OnChangeData below runs only
                // if at least one kit changed.
                b = true;
                key.Init();
            }
            if (b)
            {
                OnChangeData(false, false);
            }
        }

        /// <summary>
        /// 自定义区域点矫正
        /// </summary>
        /// <param name="target"></param>
        /// <param name="mouse_pos_mm"></param>
        public void MngMovePointZDYCut(List<GLDrawObj2D> target, Vector2 mouse_pos_mm)
        {
            // Works on exactly one selected object; an empty list or a multi-selection is ignored.
            if (target == null || target.Count != 1)
            {
                return;
            }
            GLDrawObj2DPlanePointCut wall_point = target[0] as GLDrawObj2DPlanePointCut;
            if (wall_point == null)
            {
                return;
            }
            // Move reports whether the point was moved. On false, the kits are not rebuilt and no
            // change is reported.
            if (!wall_point.Move(mouse_pos_mm))
            {
                return;
            }
            // The cut point belongs to an area kit, so InitKits rebuilds it; MngMovePointPX uses
            // InitPXs for door and window points instead.
            InitKits(target);
            OnChangeData(false, false);
        }

        /// <summary>
        /// 门窗点移动
        /// </summary>
        /// <param name="target"></param>
        /// <param name="mouse_pos_mm"></param>
        public void MngMovePointPX(List<GLDrawObj2D> target, Vector2 mouse_pos_mm)
        {
            // Requires a single selected object, as in MngMovePointZDYCut.
            if (target == null || target.Count != 1)
            {
                return;
            }
            GLDrawObj2DPlanePointPX pX = target[0] as GLDrawObj2DPlanePointPX;
            if (pX == null)
            {
                return;
            }
            // A false return from Move ends the call without a rebuild or notification.
            if (!pX.Move(mouse_pos_mm))
            {
                return;
            }
            InitPXs(target);
            OnChangeData(false, false);
        }

        /// <summary>
        /// Moves the arc node of either a cut line inside an area or a door and window open line,
        /// both taken from mouse_pos_mm. The first is rebuilt with InitKits and the second with
        /// InitPXs, but only when b_refrsh is true. Any other target type is ignored.
        /// </summary>
        public void MngMoveArcLineNode(GLDrawObj2D target, Vector2 mouse_pos_mm, bool b_refrsh)
        {
            if (target == null)
            {
                return;
            }
            if (target is GLDrawObj2DPlaneLineCut)
            {
                GLDrawObj2DPlaneLineCut line = target as GLDrawObj2DPlaneLineCut;
                if (line == null)
                {
                    return;
                }
                line.ChangeArcLineNode(mouse_pos_mm);
                // When b_refrsh is false, only the line object changes. This lets repeated
                // intermediate calls avoid rebuilding kits and notifying listeners each time.
                if (b_refrsh)
                {
                    this.InitKits(target);
                    this.OnChangeData(false, false);
                }
            }
            else if (target is GLDrawObj2DPlaneOpenLinePX)
            {
                GLDrawObj2DPlaneOpenLinePX line = target as GLDrawObj2DPlaneOpenLinePX;
                if (line == null)
                {
                    return;
                }
                // Door and window open lines have their own ChangeArcLineNode and are rebuilt
                // through InitPXs instead of InitKits.
                line.ChangeArcLineNode(mouse_pos_mm);
                if (b_refrsh)
                {
                    this.InitPXs(target);
                    this.OnChangeData(false, false);
                }
            }
        }

        /// <summary>
        /// Same dispatch as MngMoveArcLineNode, applied to Bezier node 1 through
        /// ChangeBezierLineNode1.
        /// </summary>
        public void MngMoveBezierLineNode1(GLDrawObj2D target, Vector2 mouse_pos_mm, bool b_refrsh)
        {
            if (target == null)
            {
                return;
            }
            if (target is GLDrawObj2DPlaneLineCut)
            {
                GLDrawObj2DPlaneLineCut line = target as GLDrawObj2DPlaneLineCut;
                if (line == null)
                {
                    return;
                }
                line.ChangeBezierLineNode1(mouse_pos_mm);
                // Rebuild and notify only on the refreshing call; otherwise only the cut line's
                // node changes.
                if (b_refrsh)
                {
                    this.InitKits(target);
                    this.OnChangeData(false, false);
                }
            }
            else if (target is GLDrawObj2DPlaneOpenLinePX)
            {
                GLDrawObj2DPlaneOpenLinePX line = target as GLDrawObj2DPlaneOpenLinePX;
                if (line == null)
                {
                    return;
                }
                line.ChangeBezierLineNode1(mouse_pos_mm);
                // The door and window branch rebuilds through InitPXs, matching its type.
                if (b_refrsh)
                {
                    this.InitPXs(target);
                    this.OnChangeData(false, false);
                }
            }
        }

        /// <summary>
        /// Same dispatch as MngMoveBezierLineNode1, applied to Bezier node 2 through
        /// ChangeBezierLineNode2.
        /// </summary>
        public void MngMoveBezierLineNode2(GLDrawObj2D target, Vector2 mouse_pos_mm, bool b_refrsh)
        {
            if (target == null)
            {
                return;
            }
            if (target is GLDrawObj2DPlaneLineCut)
            {
                GLDrawObj2DPlaneLineCut line = target as GLDrawObj2DPlaneLineCut;
                if (line == null)
                {
                    return;
                }
                line.ChangeBezierLineNode2(mouse_pos_mm);
                // Only a refreshing call rebuilds the kits and reports the change.
                if(b_refrsh)
                {
                    this.InitKits(target);
                    this.OnChangeData(false, false);
                }
            }
            else if(target is GLDrawObj2DPlaneOpenLinePX)
            {
                GLDrawObj2DPlaneOpenLinePX line = target as GLDrawObj2DPlaneOpenLinePX;
                if (line == null)
                {
                    return;
                }
                line.ChangeBezierLineNode2(mouse_pos_mm);
                if (b_refrsh)
                {
                    this.InitPXs(target);
                    this.OnChangeData(false, false);
                }
            }
        }

        /// <summary>
        /// Same dispatch as the arc and Bezier node methods, applied to the sine line node through
        /// ChangeSinLineNode.
        /// </summary>
        public void MngMoveSinLineNode(GLDrawObj2D target, Vector2 mouse_pos_mm, bool b_refrsh)
        {
            if(target == null)
            {
                return;
            }
            if (target is GLDrawObj2DPlaneLineCut)
            {
                GLDrawObj2DPlaneLineCut line = target as GLDrawObj2DPlaneLineCut;
                if (line == null)
                {
                    return;
                }
                line.ChangeSinLineNode(mouse_pos_mm);
                // With b_refrsh false, the node moves without a kit rebuild or notification.
                if (b_refrsh)
                {
                    this.InitKits(target);
                    this.OnChangeData(false, false);
                }
            }
            else if (target is GLDrawObj2DPlaneOpenLinePX)
            {
                GLDrawObj2DPlaneOpenLinePX line = target as GLDrawObj2DPlaneOpenLinePX;
                if (line == null)
                {
                    return;
                }
                line.ChangeSinLineNode(mouse_pos_mm);
                // Door and window open lines are rebuilt through InitPXs when refreshing.
                if (b_refrsh)
                {
                    this.InitPXs(target);
                    this.OnChangeData(false, false);
                }
            }
        }

        /// <summary>
        /// 歪边墙离长修改
        /// </summary>
        /// <param name="target"></param>
        public void MngMoveCloseLineLength(GLDrawObj2D target, Vector2 mouse_pos_mm, bool b_refrsh)
        {
            // Changes a closed line's length from the mouse position. An area handles its own
            // entry close line; a door and window close line handles itself. The matching rebuild,
            // InitKits or InitPXs, runs only when b_refrsh is true.
            if (target == null)
            {
                return;
            }
            if(target is GLDrawObj2DPlaneAre)
            {
                GLDrawObj2DPlaneAre area = target as GLDrawObj2DPlaneAre;
                if (area == null)
                {
                    return;
                }
                // The area computes the new length from mouse_pos_mm inside its own
                // MngMoveCloseLineLength; this method only forwards the point.
                area.MngMoveCloseLineLength(mouse_pos_mm);
                if (b_refrsh)
                {
                    this.InitKits(target);
                    this.OnChangeData(false, false);
                }
            }
            else if(target is GLDrawObj2DPlaneCloseLinePX)
            {
                GLDrawObj2DPlaneCloseLinePX px = target as GLDrawObj2DPlaneCloseLinePX;
                if (px == null)
                {
                    return;
                }
                // Door and window close lines are rebuilt through InitPXs instead of InitKits.
                px.MngMoveCloseLineLength(mouse_pos_mm);
                if (b_refrsh)
                {
                    this.InitPXs(target);
                    this.OnChangeData(false, false);
                }
            }
        }

        /// <summary>
        /// Same dispatch as MngMoveCloseLineLength, but the forwarded point sets the width.
        /// </summary>
        public void MngMoveCloseLineWidth(GLDrawObj2D target, Vector2 mouse_pos_mm, bool b_refrsh)
        {
            if (target == null)
            {
                return;
            }
            if (target is GLDrawObj2DPlaneAre)
            {
                GLDrawObj2DPlaneAre area = target as GLDrawObj2DPlaneAre;
                if (area == null)
                {
                    return;
                }
                // Width is applied by the area from mouse_pos_mm; the rebuild waits for a
                // refreshing call.
                area.MngMoveCloseLineWidth(mouse_pos_mm);
                if (b_refrsh)
                {
                    this.InitKits(target);
                    this.OnChangeData(false, false);
                }
            }
            else if (target is GLDrawObj2DPlaneCloseLinePX)
            {
                GLDrawObj2DPlaneCloseLinePX px = target as GLDrawObj2DPlaneCloseLinePX;
                if (px == null)
                {
                    return;
                }
                px.MngMoveCloseLineWidth(mouse_pos_mm);
                if (b_refrsh)
                {
                    this.InitPXs(target);
                    this.OnChangeData(false, false);
                }
            }
        }

        /// <summary>
        /// Same dispatch again, forwarding the mouse point to each target's MngMoveCloseLineJX_O.
        /// </summary>
        public void MngMoveCloseLineJX_O(GLDrawObj2D target, Vector2 mouse_pos_mm, bool b_refrsh)
        {
            if (target == null)
            {
                return;
            }
            if (target is GLDrawObj2DPlaneAre)
            {
                GLDrawObj2DPlaneAre area = target as GLDrawObj2DPlaneAre;
                if (area == null)
                {
                    return;
                }
                // Areas and door and window close lines each implement MngMoveCloseLineJX_O; the
                // choice between InitKits and InitPXs follows the type.
                area.MngMoveCloseLineJX_O(mouse_pos_mm);
                if (b_refrsh)
                {
                    this.InitKits(target);
                    this.OnChangeData(false, false);
                }
            }
            else if (target is GLDrawObj2DPlaneCloseLinePX)
            {
                GLDrawObj2DPlaneCloseLinePX px = target as GLDrawObj2DPlaneCloseLinePX;
                if (px == null)
                {
                    return;
                }
                px.MngMoveCloseLineJX_O(mouse_pos_mm);
                if (b_refrsh)
                {
                    this.InitPXs(target);
                    this.OnChangeData(false, false);
                }
            }
        }
        /// <summary>
        /// 墙移动
        /// </summary>
        /// <param name="target"></param>
        /// <param name="dpos"></param>
        public void MngMoveCloseLineArea(List<GLDrawObj2D> target, Vector2 dpos, bool b_his)
        {
            // A delta equal to zero within tolerance 1f, as tested by GeometryHelper.CheckEqual,
            // takes the undo path. Each area re-reads its state through InitInfo, and the method
            // returns without InitKits or OnChangeData.
            if(GeometryHelper.CheckEqual(dpos, Vector2.zero, 1f))//撤销，强制刷新
            {
                for (int i = 0; i < target.Count; ++i)
                {
                    GLDrawObj2DPlaneAre area = target[i] as GLDrawObj2DPlaneAre;
                    if (area == null)
                    {
                        continue;
                    }
                    area.InitInfo();
                }
                return;
            }
            if (target == null || target.Count == 0)
            {
                return;
            }
            // Entries that are not areas are skipped, so a mixed selection moves only its areas.
            for (int i = 0; i < target.Count; ++i)
            {
                GLDrawObj2DPlaneAre area = target[i] as GLDrawObj2DPlaneAre;
                if (area == null)
                {
                    continue;
                }
                // Each area gets b_his as well, so it can tell an intermediate move from a
                // committed one.
                area.Move(dpos, b_his);
            }
            // Only a committed move (b_his true) rebuilds the kits and reports the change;
            // intermediate moves update only the areas.
            if(b_his)
            {
                this.InitKits(target);
                this.OnChangeData(false, false);
            }
        }

        /// <summary>
        /// 门窗移动
        /// </summary>
        /// <param name="target"></param>
        /// <param name="dpos"></param>
        public void MngMovePX(List<GLDrawObj2D> target, Vector2 dpos, bool b_his, List<GLDrawObj2DPlaneOpenLinePX> all_open_singes)
        {
            if (target == null || target.Count == 0)
            {
                return;
            }
            // The first element's type chooses between the close line and open line branches.
            // Elements of the other type in a mixed selection fail the cast and are skipped.
            GLDrawObj2D t = target[0];
            // A zero delta within tolerance 1f re-reads each object's state through InitInfo. It
            // skips InitPXs and OnChangeData, because that call sits in the else branch.
            if (GeometryHelper.CheckEqual(dpos, Vector2.zero, 1f))//撤销操作，强制刷新
            {
                if (t is GLDrawObj2DPlaneCloseLinePX)
                {
                    for (int i = 0; i < target.Count; ++i)
                    {
                        GLDrawObj2DPlaneCloseLinePX pX = target[i] as GLDrawObj2DPlaneCloseLinePX;
                        if (pX == null)
                        {
                            continue;
                        }
                        pX.InitInfo();
                    }
                }
                else if (t is GLDrawObj2DPlaneOpenLinePX)
                {
                    for (int i = 0; i < target.Count; ++i)
                    {
                        GLDrawObj2DPlaneOpenLinePX pX = target[i] as GLDrawObj2DPlaneOpenLinePX;
                        if (pX == null)
                        {
                            continue;
                        }
                        pX.InitInfo();
                    }
                }
            }
            else
            {
                if (t is GLDrawObj2DPlaneCloseLinePX)
                {
                    for (int i = 0; i < target.Count; ++i)
                    {
                        GLDrawObj2DPlaneCloseLinePX pX = target[i] as GLDrawObj2DPlaneCloseLinePX;
                        if (pX == null)
                        {
                            continue;
                        }
                        // Close line doors and windows move individually; b_his is passed through
                        // so each object can tell a committed step from an intermediate one.
                        pX.Move(dpos, b_his);
                    }
                }
                else if (t is GLDrawObj2DPlaneOpenLinePX)
                {
                    // Open line doors and windows move through their group manager, found with
                    // FindMngByParents. The Contains check below lists each group once. For
                    // example, three selected lines from one group give one entry, so that group
                    // moves once and not three times.
                    List<NewPlaneCustomPXGroupOpenLineMng> belong_group = new List<NewPlaneCustomPXGroupOpenLineMng>();
                    for (int i = 0; i < target.Count; ++i)
                    {
                        GLDrawObj2DPlaneOpenLinePX pX = target[i] as GLDrawObj2DPlaneOpenLinePX;
                        if (pX == null)
                        {
                            continue;
                        }
                        if (pX.mng == null)
                        {
                            continue;
                        }
                        NewPlaneCustomPXGroupOpenLineMng mng = pX.mng.FindMngByParents<NewPlaneCustomPXGroupOpenLineMng>();
                        if (mng == null)
                        {
                            continue;
                        }
                        if (!belong_group.Contains(mng))
                        {
                            belong_group.Add(mng);
                        }
                    }
                    //为什么要搜集 all_open_singes , 因为 Move操作时，to_remove_paritions可能有变化了，容易导致all_open_singes的 belong parition 不符合
                    List<GLDrawObj2DPlaneOpenLinePX> all_open_singes_belong = new List<GLDrawObj2DPlaneOpenLinePX>();
                    // A null all_open_singes leaves the list empty. In that case an intermediate
                    // move (b_his false) moves no open line at all.
                    if (all_open_singes != null)
                    {
                        for (int i = 0; i < all_open_singes.Count; ++i)
                        {
                            GLDrawObj2DPlaneOpenLinePX p = all_open_singes[i];
                            if (p == null)
                            {
                                continue;
                            }
                            if (p.mng == null)
                            {
                                continue;
                            }
                            NewPlaneCustomPXGroupOpenLineMng app = p.mng.FindMngByParents<NewPlaneCustomPXGroupOpenLineMng>();
                            if (app == null)
                            {
                                continue;
                            }
                            // Keeps every line from all_open_singes whose group is touched by the
                            // selection. An intermediate move therefore shifts the whole group,
                            // including lines that were not selected.
                            if (belong_group.Contains(app))
                            {
                                all_open_singes_belong.Add(p);
                            }
                        }
                    }

                    // A committed move shifts each group once through its manager's Move. An
                    // intermediate move instead shifts the collected lines one by one, with b_his
                    // false.
                    if(b_his)//使用操作
                    {
                        for (int i = 0; i < belong_group.Count; ++i)
                        {
                            NewPlaneCustomPXGroupOpenLineMng iapp = belong_group[i];
                            if (iapp == null)
                            {
                                continue;
                            }
                            iapp.Move(dpos);
                        }
                    }
                    else//操作中
                    {
                        for (int i = 0; i < all_open_singes_belong.Count; ++i)
                        {
                            GLDrawObj2DPlaneOpenLinePX pX = all_open_singes_belong[i];
                            if (pX == null)
                            {
                                continue;
                            }
                            pX.Move(dpos, false);
                        }
                    }
                }
                // The InitPXs rebuild and notification apply to both branches, but only on a
                // committed move.
                if(b_his)
                {
                    this.InitPXs(target);
                    this.OnChangeData(false, false);
                }
            }
        }
        /// <summary>
        /// 墙面设置uv坐标
        /// </summary>
        /// <param name="target"></param>
        /// <param name="v"></param>
        public void MngMoveAreaStartUV(List<GLDrawObj2D> target, Vector2 v, bool b_addhis)
        {
            // An empty or null selection returns without setting any UV.
            if(target == null || target.Count == 0)
            {
                return;
            }
            for(int i = 0; i < target.Count; ++i)
            {
                GLDrawObj2DPlaneAre wall = target[i] as GLDrawObj2DPlaneAre;
                if(wall == null)
                {
                    continue;
                }
                // Every selected area receives the same start UV v. Entries that are not areas are
                // skipped.
                wall.SetStartUV(v);
            }
            // With b_addhis false, only the UV values change; InitKits and OnChangeData wait for a
            // call with b_addhis true.
            if(b_addhis)
            {
                this.InitKits(target);
                this.OnChangeData(false, false);
            }
        }
        /// <summary>
        /// 平分线移动, int为偏移量
        /// </summary>
        /// <param name="lie"></param>
        /// <param name="cx"></param>
        public void MngMoveLieLine(GLDrawObj2DPlaneLieLine lie, int cx, bool b_addhis)
        {
            // A null line is ignored.
            if(lie == null)
            {
                return;
            }
            // Moves the line by the integer offset cx. Unlike the other commands, no kit is
            // rebuilt here, and OnChangeData is called with true as its first argument, and only
            // when b_addhis is true.
            lie.Move(cx);
            if (b_addhis)
            {
                this.OnChangeData(true, false);
            }
        }

        /// <summary>
        /// Row-line counterpart of MngMoveLieLine: moves by cy and reports the change with
        /// OnChangeData(true, false) when b_addhis is true.
        /// </summary>
        public void MngMoveHangLine(GLDrawObj2DPlaneHangLine hang, int cy, bool b_addhis)
        {
            if(hang == null)
            {
                return;
            }
            hang.Move(cy);
            if (b_addhis)
            {
                this.OnChangeData(true, false);
            }
        }

        /*************************************下面是批量修改操作*************************/

        /// <summary>
        /// 墙修改线flag
        /// </summary>
        /// <param name="target"></param>
        /// <param name="t"></param>
        public void MngChangeLineType(List<GLDrawObj2D> target, EnumLineType t)
        {
            // An empty or null selection returns before the type check.
            if (target == null || target.Count == 0)
            {
                return;
            }
            // The first element's type chooses one of four branches: cut lines, door and window
            // open lines, door and window close lines, or areas.
            GLDrawObj2D f = target[0];
            if (f is GLDrawObj2DPlaneLineCut)
            {
                bool flag = false;
                for (int i = 0; i < target.Count; ++i)
                {
                    if (target[i] == null)
                    {
                        continue;
                    }
                    GLDrawObj2DPlaneLineCut wall = target[i] as GLDrawObj2DPlaneLineCut;
                    if (wall == null)
                    {
                        continue;
                    }
                    // flag becomes true if any object's ChangeLineType reports a change. For
                    // example, if two of three walls already have type t and one changes, flag is
                    // still true, and the rebuild and notification run once.
                    if (wall.ChangeLineType(t))
                    {
                        flag = true;
                    }
                }
                if (flag)
                {
                    InitKits(target);
                    this.OnChangeData(false, false);
                }
            }
            else if(f is GLDrawObj2DPlaneOpenLinePX)
            {
                bool flag = false;
                for (int i = 0; i < target.Count; ++i)
                {
                    if (target[i] == null)
                    {
                        continue;
                    }
                    // Door and window open lines are rebuilt through InitPXs, and only when at
                    // least one reported a change.
                    GLDrawObj2DPlaneOpenLinePX open = target[i] as GLDrawObj2DPlaneOpenLinePX;
                    if (open == null)
                    {
                        continue;
                    }
                    if (open.ChangeLineType(t))
                    {
                        flag = true;
                    }
                }
                if (flag)
                {
                    InitPXs(target);
                    this.OnChangeData(false, false);
                }
            }
            else if (f is GLDrawObj2DPlaneCloseLinePX)
            {
                bool flag = false;
                for (int i = 0; i < target.Count; ++i)
                {
                    if (target[i] == null)
                    {
                        continue;
                    }
                    // Door and window close lines follow the same rule: rebuild through InitPXs
                    // only if some object changed.
                    GLDrawObj2DPlaneCloseLinePX close = target[i] as GLDrawObj2DPlaneCloseLinePX;
                    if (close == null)
                    {
                        continue;
                    }
                    if (close.ChangeLineType(t))
                    {
                        flag = true;
                    }
                }
                if (flag)
                {
                    InitPXs(target);
                    this.OnChangeData(false, false);
                }
            }
            else if(f is GLDrawObj2DPlaneAre)//入口线
            {
                bool flag = false;
                for (int i = 0; i < target.Count; ++i)
                {
                    if (target[i] == null)
                    {
                        continue;
                    }
                    GLDrawObj2DPlaneAre wall = target[i] as GLDrawObj2DPlaneAre;
                    if (wall == null)
                    {
                        continue;
                    }
                    // For areas, the new type goes to the area's close line through
                    // ChangeCloseLineType instead of ChangeLineType.
                    if (wall.ChangeCloseLineType(t))
                    {
                        flag = true;
                    }
                }
                if (flag)
                {
                    InitKits(target);
                    this.OnChangeData(false, false);
                }
            }
        }
        public void MngChangeLineType(List<GLDrawObj3D> target, EnumLineType t)
        {

        }

        /// <summary>
        /// 修改门窗attach
        /// </summary>
        /// <param name="target"></param>
        /// <param name="v"></param>
        public void MngChangeCloseLineLength(List<GLDrawObj2D> target, int v)
        {
            // An empty or null selection changes nothing.
            if (target == null || target.Count == 0)
            {
                return;
            }
            // Only door and window close lines and areas are handled; a first element of any other
            // type leaves the call with no effect.
            GLDrawObj2D f = target[0];
            if (f is GLDrawObj2DPlaneCloseLinePX)
            {
                bool flag = false;
                for (int i = 0; i < target.Count; ++i)
                {
                    if (target[i] == null)
                    {
                        continue;
                    }
                    GLDrawObj2DPlaneCloseLinePX pX = target[i] as GLDrawObj2DPlaneCloseLinePX;
                    if (pX == null)
                    {
                        continue;
                    }
                    // Each close line reports whether its length changed. Any single true makes
                    // the batch rebuild once through InitPXs.
                    if (pX.ChangeCloseLineLength(v))
                    {
                        flag = true;
                    }
                }
                if (flag)
                {
                    InitPXs(target);
                    this.OnChangeData(false, false);
                }
            }
            else if (f is GLDrawObj2DPlaneAre)//入口线
            {
                bool flag = false;
                for (int i = 0; i < target.Count; ++i)
                {
                    if (target[i] == null)
                    {
                        continue;
                    }
                    GLDrawObj2DPlaneAre wall = target[i] as GLDrawObj2DPlaneAre;
                    if (wall == null)
                    {
                        continue;
                    }
                    // Areas apply the length to their own close line and are rebuilt through
                    // InitKits when any area changed.
                    if (wall.ChangeCloseLineLength(v))
                    {
                        flag = true;
                    }
                }
                if (flag)
                {
                    InitKits(target);
                    this.OnChangeData(false, false);
                }
            }
        }
        public void MngChangeCloseLineLength(List<GLDrawObj3D> target, int v)
        {

        }
        /// <summary>
        /// 门窗厚度
        /// </summary>
        /// <param name="target"></param>
        /// <param name="v"></param>
        public void MngChangeCloseLineWidth(List<GLDrawObj2D> target, int v)
        {
            // An empty or null selection returns before dispatch.
            if (target == null || target.Count == 0)
            {
                return;
            }
            GLDrawObj2D f = target[0];
            if (f is GLDrawObj2DPlaneCloseLinePX)
            {
                bool flag = false;
                for (int i = 0; i < target.Count; ++i)
                {
                    if (target[i] == null)
                    {
                        continue;
                    }
                    GLDrawObj2DPlaneCloseLinePX pX = target[i] as GLDrawObj2DPlaneCloseLinePX;
                    if (pX == null)
                    {
                        continue;
                    }
                    // Width changes follow the length method's pattern: a rebuild through InitPXs
                    // if at least one object reports a change.
                    if (pX.ChangeCloseLineWidth(v))
                    {
                        flag = true;
                    }
                }
                if (flag)
                {
                    InitPXs(target);
                    this.OnChangeData(false, false);
                }
            }
            else if (f is GLDrawObj2DPlaneAre)//入口线
            {
                bool flag = false;
                for (int i = 0; i < target.Count; ++i)
                {
                    if (target[i] == null)
                    {
                        continue;
                    }
                    GLDrawObj2DPlaneAre wall = target[i] as GLDrawObj2DPlaneAre;
                    if (wall == null)
                    {
                        continue;
                    }
                    // Areas forward the width to their close line; InitKits runs only when some
                    // area changed.
                    if (wall.ChangeCloseLineWidth(v))
                    {
                        flag = true;
                    }
                }
                if (flag)
                {
                    InitKits(target);
                    this.OnChangeData(false, false);
                }
            }
        }
        public void MngChangeCloseLineWidth(List<GLDrawObj3D> target, int v)
        {

        }

        /// <summary>
        /// 门窗角度
        /// </summary>
        /// <param name="target"></param>
        /// <param name="v"></param>
        public void MngChangeCloseLineAngle(List<GLDrawObj2D> target, int v, bool b_his)
        {
            // An empty or null selection returns early.
            if (target == null || target.Count == 0)
            {
                return;
            }
            GLDrawObj2D f = target[0];
            if (f is GLDrawObj2DPlaneCloseLinePX)
            {
                bool flag = false;
                for (int i = 0; i < target.Count; ++i)
                {
                    if (target[i] == null)
                    {
                        continue;
                    }
                    GLDrawObj2DPlaneCloseLinePX pX = target[i] as GLDrawObj2DPlaneCloseLinePX;
                    if (pX == null)
                    {
                        continue;
                    }
                    // Angles are applied even when b_his is false. Unlike the length and width
                    // methods, the rebuild and notification need both a change and b_his, so
                    // intermediate calls update only the objects.
                    if (pX.ChangeCloseLineAngle(v))
                    {
                        flag = true;
                    }
                }
                if (flag && b_his)
                {
                    InitPXs(target);
                    this.OnChangeData(false, false);
                }
            }
            else if (f is GLDrawObj2DPlaneAre)//入口线
            {
                bool flag = false;
                for (int i = 0; i < target.Count; ++i)
                {
                    if (target[i] == null)
                    {
                        continue;
                    }
                    GLDrawObj2DPlaneAre wall = target[i] as GLDrawObj2DPlaneAre;
                    if (wall == null)
                    {
                        continue;
                    }
                    // The area branch uses the same condition: flag together with b_his gates
                    // InitKits and OnChangeData.
                    if (wall.ChangeCloseLineAngle(v))
                    {
                        flag = true;
                    }
                }
                if (flag && b_his)
                {
                    InitKits(target);
                    this.OnChangeData(false, false);
                }
            }
        }
        public void MngChangeCloseLineAngle(List<GLDrawObj3D> target, int v)
        {

        }

        /// <summary>
        /// 移动平开弧线大小
        /// </summary>
        /// <param name="target"></param>
        /// <param name="v"></param>
        public void MngChangeCloseLineJX_O(List<GLDrawObj2D> target, int v)
        {
            // An empty or null selection returns early.
            if (target == null || target.Count == 0)
            {
                return;
            }
            GLDrawObj2D f = target[0];
            if (f is GLDrawObj2DPlaneCloseLinePX)
            {
                bool flag = false;
                for (int i = 0; i < target.Count; ++i)
                {
                    if (target[i] == null)
                    {
                        continue;
                    }
                    GLDrawObj2DPlaneCloseLinePX pX = target[i] as GLDrawObj2DPlaneCloseLinePX;
                    if (pX == null)
                    {
                        continue;
                    }
                    // Each close line reports whether its JX_O value changed. One change is enough
                    // for a single InitPXs rebuild and notification.
                    if (pX.ChangeCloseLineJX_O(v))
                    {
                        flag = true;
                    }
                }
                if (flag)
                {
                    InitPXs(target);
                    this.OnChangeData(false, false);
                }
            }
            else if (f is GLDrawObj2DPlaneAre)//入口线
            {
                bool flag = false;
                for (int i = 0; i < target.Count; ++i)
                {
                    if (target[i] == null)
                    {
                        continue;
                    }
                    GLDrawObj2DPlaneAre wall = target[i] as GLDrawObj2DPlaneAre;
                    if (wall == null)
                    {
                        continue;
                    }
                    // Areas apply the value to their close line, with the same rule of rebuilding
                    // once through InitKits if any area changed.
                    if (wall.ChangeCloseLineJX_O(v))
                    {
                        flag = true;
                    }
                }
                if (flag)
                {
                    InitKits(target);
                    this.OnChangeData(false, false);
                }
            }
        }
        public void MngChangeCloseLineJX_O(List<GLDrawObj3D> target, int v)
        {

        }

        /// <summary>
        /// Same dispatch as MngChangeCloseLineJX_O, forwarding the integer to
        /// ChangeCloseLineJX_ZDBX_Num on each close line or area.
        /// </summary>
        public void MngChangeCloseLineJXZDBX_Num(List<GLDrawObj2D> target, int v)
        {
            if (target == null || target.Count == 0)
            {
                return;
            }
            GLDrawObj2D f = target[0];
            if (f is GLDrawObj2DPlaneCloseLinePX)
            {
                bool flag = false;
                for (int i = 0; i < target.Count; ++i)
                {
                    if (target[i] == null)
                    {
                        continue;
                    }
                    GLDrawObj2DPlaneCloseLinePX pX = target[i] as GLDrawObj2DPlaneCloseLinePX;
                    if (pX == null)
                    {
                        continue;
                    }
                    // Any single reported change causes one InitPXs rebuild and notification for
                    // the whole selection.
                    if (pX.ChangeCloseLineJX_ZDBX_Num(v))
                    {
                        flag = true;
                    }
                }
                if (flag)
                {
                    InitPXs(target);
                    this.OnChangeData(false, false);
                }
            }
            else if (f is GLDrawObj2DPlaneAre)//入口线
            {
                bool flag = false;
                for (int i = 0; i < target.Count; ++i)
                {
                    if (target[i] == null)
                    {
                        continue;
                    }
                    GLDrawObj2DPlaneAre wall = target[i] as GLDrawObj2DPlaneAre;
                    if (wall == null)
                    {
                        continue;
                    }
                    // Areas route the value to their close line and are rebuilt through InitKits
                    // when any of them changed.
                    if (wall.ChangeCloseLineJX_ZDBX_Num(v))
                    {
                        flag = true;
                    }
                }
                if (flag)
                {
                    InitKits(target);
                    this.OnChangeData(false, false);
                }
            }
        }
        public void MngChangeCloseLineJXZDBX_Num(List<GLDrawObj3D> target, int v)
        {

        }
    }
