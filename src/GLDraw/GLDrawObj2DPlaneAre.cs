/*
 * Wraps one NewCustomPlaneMesh (mng) as a selectable 2D editor drawing and exposes its geometry,
 * arrangement, corner, edge-bar, lighting and chamfer settings through the implemented interfaces.
 * Nearly every member checks mng for null and then downcasts it. Close-line areas
 * (NewCustomCloseLineAreaMesh) support moving, rotating, mirroring, copying and line edits.
 * Cut-line planes supply corner and edge-bar state from their first outline, and other mesh types
 * fall back to defaults. InitInfo turns mng's current state into cached draw primitives, so
 * members that change the shape or the start UV call it again. Lighting setters rebuild either the
 * whole mesh with mng.Init or only the line meshes through InitLinesMng.
 */
using Data.Common;
using Data.House.Client;
using Data.Info;
using System.Collections.Generic;
using UnityEngine;

namespace GLDraw
{
    /// <summary>
    /// The same mng reference drives both the drawn shapes and every interface answer. cam is
    /// stored from the constructor.
    /// </summary>
    public class GLDrawObj2DPlaneAre : GLDrawObj2D, IGLDrawObjPlaneAre, IGLDrawObjZhenLie, IGLMirrorRoate, IPointCham
    {
        /// <summary>
        /// Read from mng once in the constructor. No other member of this class updates it, so it
        /// can lag behind later edits made through mng.
        /// </summary>
        public float area { get; protected set; } = 0;
        /// <summary>
        /// The mesh this object draws and edits. Null is allowed and makes the accessors below
        /// return their default values.
        /// </summary>
        public NewCustomPlaneMesh mng { get; protected set; } = null;

        /// <summary>
        /// Typed data reference taken from mng at construction. GetCDataObjsByData and GetPrtObjs
        /// return it, and it stays null when mng is null.
        /// </summary>
        public CSingeMesh data { get; protected set; } = null;

        /// <summary>
        /// Fields are assigned before InitInfo because drawing reads mng. A null mng yields zero
        /// area, null data and an empty drawing.
        /// </summary>
        public GLDrawObj2DPlaneAre(EditorControl2D cam, NewCustomPlaneMesh mng)
        {
            this.cam = cam;
            this.mng = mng;
            if (this.mng != null)
            {
                area = this.mng.GetArea();
                data = this.mng.GetDataRef<CSingeMesh>();
            }
            InitInfo();
        }

        #region 测量用
        /// <summary>
        /// Uses only the objects in list, so this instance counts only if it is in the list. It
        /// merges the outline points of every GLDrawObj2DPlaneAre in list, skipping other object
        /// types, null meshes and empty outlines, and returns null when no points remain. The
        /// centre from GeometryHelper.GetCenter is divided by 1000, so a centre at (2500, 1200)
        /// comes back as (2.5, 1.2).
        /// </summary>
        public override Vector2? GetObjCenterM2(List<GLDrawObj2D> list)
        {
            if(list == null || list.Count == 0)
            {
                return null;
            }
            List<Vector2> po_arr = new List<Vector2>();
            for (int i = 0; i < list.Count; ++i)
            {
                if(list[i] is GLDrawObj2DPlaneAre ao)
                {
                    if(ao.mng == null)
                    {
                        continue;
                    }
                    List<Vector2> a_po_arr = ao.mng.GetTemplateOuts2();
                    if(a_po_arr == null || a_po_arr.Count == 0)
                    {
                        continue;
                    }
                    po_arr.AddRange(a_po_arr);
                }
            }
            if(po_arr.Count == 0)
            {
                return null;
            }
            Vector2 t = GeometryHelper.GetCenter(po_arr) / 1000;
            po_arr.Clear();
            po_arr = null;
            return t;
        }
        /// <summary>
        /// Gathers points exactly as GetObjCenterM2 does, but returns GeometryHelper.GetBoundsSize
        /// of the merged points divided by 1000. For example, a size of (3000, 1200) is returned as
        /// (3.0, 1.2).
        /// </summary>
        public override Vector2? GetObjSizeM2(List<GLDrawObj2D> list)
        {
            if (list == null || list.Count == 0)
            {
                return null;
            }
            List<Vector2> po_arr = new List<Vector2>();
            for (int i = 0; i < list.Count; ++i)
            {
                if (list[i] is GLDrawObj2DPlaneAre ao)
                {
                    if (ao.mng == null)
                    {
                        continue;
                    }
                    List<Vector2> a_po_arr = ao.mng.GetTemplateOuts2();
                    if (a_po_arr == null || a_po_arr.Count == 0)
                    {
                        continue;
                    }
                    po_arr.AddRange(a_po_arr);
                }
            }
            if (po_arr.Count == 0)
            {
                return null;
            }
            Vector2 t = GeometryHelper.GetBoundsSize(po_arr) / 1000;
            po_arr.Clear();
            po_arr = null;
            return t;
        }
        #endregion

        #region IGLDrawObj2D接口

        /// <summary>
        /// Returns the reference captured at construction, not a fresh read from mng.
        /// </summary>
        public override DBase GetCDataObjsByData()
        {
            return data;
        }

        #endregion

        #region 镶拼封装
        /// <summary>
        /// Arrangement is offered only when the mesh is a close-line area.
        /// </summary>
        public bool ICheckCanZhenLie()
        {
            return CheckIsCloseArea();
        }
        /// <summary>
        /// Returns false without any change for a null mesh or a non-close-line mesh. Otherwise the
        /// result is whatever SetZhenLieAndParString reports.
        /// </summary>
        public bool IChangeZhenLie(ZhenLieType t, string par)
        {
            if (mng == null)
            {
                return false;
            }
            if (!(mng is NewCustomCloseLineAreaMesh ao))
            {
                return false;
            }
            return ao.SetZhenLieAndParString(t, par);
        }
        /// <summary>
        /// Falls back to ZhenLieType.rect when the mesh is not a close-line area or its data has no
        /// zl record. Otherwise the stored integer zl.t is cast straight to the enum, so enum
        /// values must match what is saved.
        /// </summary>
        public ZhenLieType IGetZhenLieType()
        {
            if (mng == null)
            {
                return ZhenLieType.rect;
            }
            if (!(mng is NewCustomCloseLineAreaMesh ao))
            {
                return ZhenLieType.rect;
            }
            CPlaneCustomCloseLineArea a = ao.GetDataRef<CPlaneCustomCloseLineArea>();
            if(a == null || a.zl == null)
            {
                return ZhenLieType.rect;
            }
            return (ZhenLieType)a.zl.t;
        }
        /// <summary>
        /// Mirrors IGetZhenLieType, with an empty string as the fallback and zl.s as the stored
        /// parameter string.
        /// </summary>
        public string IGetZhenLiePar()
        {
            if (mng == null)
            {
                return "";
            }
            if (!(mng is NewCustomCloseLineAreaMesh ao))
            {
                return "";
            }
            CPlaneCustomCloseLineArea a = ao.GetDataRef<CPlaneCustomCloseLineArea>();
            if (a == null || a.zl == null)
            {
                return "";
            }
            return a.zl.s;
        }
        /// <summary>
        /// Builds preview geometry for a candidate type t and parameter par without writing them to
        /// the stored area data. Any early return leaves all ref lists as the caller passed them.
        /// Fill polygons come from the points without jigsaw or arrangement, and outline polygons
        /// from the template outline. Both passes share one centre, one size and one line manager.
        /// </summary>
        public void IGetZhenlieDraw(ZhenLieType t, string par,
            ref List<List<Vector2>> zhenlie_arr_fill,
            ref List<List<int>> zhenlie_arr_fill_ts,
            ref List<List<Vector2>> zhenlie_arr_line_polygon,
            ref List<List<Vector2>> zhenlie_arr_line_path)
        {
            if (mng == null)
            {
                return;
            }
            if (!(mng is NewCustomCloseLineAreaMesh ao))
            {
                return;
            }
            // This local shadows the data property and holds the close-line area's own record.
            CPlaneCustomCloseLineArea data = ao.GetDataRef<CPlaneCustomCloseLineArea>();
            if(data == null)
            {
                return;
            }
            // ZhenLieInfo needs the line manager, so a missing one stops the preview.
            NewCustomCloseLineMng cm = ao.GetLineMng();
            if (cm == null)
            {
                return;
            }

            //这里用的是 无镶拼无镶边的板
            //是暗线计算的
            List<Vector2> origin = mng.GetTemplateOuts2();
            // A null outline ends the method before any ref list is assigned.
            if (origin == null)
            {
                return;
            }
            NewPlaneMeshKit root = mng.GetBelong<NewPlaneMeshKit>();
            if (root == null)
            {
                return;
            }
            // Fill source: the 3D points without jigsaw or arrangement, flattened to 2D by the
            // owning kit.
            List<Vector2> v2_arr = root.Vector3ToVector2(mng.points_nojigsaw_nozhenlie);

            float min_x = GetTemplateMinX();
            float max_x = GetTemplateMaxX();
            float min_y = GetTemplateMinY();
            float max_y = GetTemplateMaxY();

            // Centre and size come from the template bounds. For example, x from 100 to 2500.4
            // gives center.x 1300.2 and sizeX 2400 after rounding.
            Vector2 center = new Vector2((min_x + max_x) * 0.5f, (min_y + max_y) * 0.5f);
            int sizeX = Mathf.RoundToInt(max_x - min_x);
            int sizeY = Mathf.RoundToInt(max_y - min_y);

            // zl is overwritten with t and par below, so it comes from Tool.Copy.CopyData, or is
            // created fresh when the data has no zl, rather than being data.zl itself.
            DZhenLie zl = null;
            if(data.zl != null)
            {
                zl = Tool.Copy.CopyData<DZhenLie>(data.zl);
            }
            if(zl == null)
            {
                zl = new DZhenLie();
            }
            zl.t = (int)t;
            zl.s = par;

            ZhenLieInfo z = new ZhenLieInfo(cm, zl, new List<List<Vector2>>() { v2_arr }, center, sizeX, sizeY);
            zhenlie_arr_fill = z.GetPolygons(true);
            // Each fill polygon is paired with the same triangle index list, so fill and fill_ts
            // end with equal counts.
            zhenlie_arr_fill_ts = new List<List<int>>();
            for(int i = 0; i < zhenlie_arr_fill.Count; ++i)
            {
                zhenlie_arr_fill_ts.Add(mng.ts_nojigsaw_nozhenlie);
            }

            // The second pass runs the same settings on the template outline to produce the
            // outline polygons.
            z = new ZhenLieInfo(cm, zl, new List<List<Vector2>>() { origin }, center, sizeX, sizeY);
            zhenlie_arr_line_polygon = z.GetPolygons(true);
        }
        #endregion

        #region 加工

        /// <summary>
        /// 获取开料尺寸偏移
        /// </summary>
        /// <returns></returns>
        public int IGetOffset()
        {
            // With no mesh the cutting offset reads as 0.
            if (mng == null)
            {
                return 0;
            }
            return mng.GetOffset();
        }
        /// <summary>
        /// A missing mesh counts as not jigsaw, and IGetJigsaw then returns null.
        /// </summary>
        public bool ICheckIsJigsaw()
        {
            if (mng == null)
            {
                return false;
            }
            return mng.CheckIsJigsaw();
        }
        public JigsawBase IGetJigsaw()
        {
            if (mng == null)
            {
                return null;
            }
            return mng.GetJigsaw();
        }

        //异形板的tag  在accessZL上 不监听 这个方法
        public bool ICheckStateYinJiao()
        {
            // All corner and edge-bar getters below dispatch the same way. A close-line area asks
            // its single line manager, and a cut-line plane asks only the first entry of
            // GetOutLines. Any other mesh type, a missing manager, or an empty or null-headed
            // outline list gives the default, here false.
            if (mng == null)
            {
                return false;
            }
            if (mng is NewCustomCloseLineAreaMesh ao)
            {
                if (ao == null)
                {
                    return false;
                }
                NewCustomCloseLineMng cm = ao.GetLineMng();
                if (cm == null)
                {
                    return false;
                }
                return cm.CheckYinJiao();
            }
            if (mng is NewCustomCutLinePlaneMesh ao2)
            {
                if (ao2 == null)
                {
                    return false;
                }
                List<NewCustomCutLineMng> cm = ao2.GetOutLines();
                if (cm == null || cm.Count == 0 || cm[0] == null)
                {
                    return false;
                }
                return cm[0].CheckYinJiao();
            }
            return false;
        }

        /// <summary>
        /// Same dispatch as ICheckStateYinJiao, returning 0 as the default height.
        /// </summary>
        public int IGetYinJiaoHight()
        {
            if (mng == null)
            {
                return 0;
            }
            if (mng is NewCustomCloseLineAreaMesh ao)
            {
                if (ao == null)
                {
                    return 0;
                }
                NewCustomCloseLineMng cm = ao.GetLineMng();
                if (cm == null)
                {
                    return 0;
                }
                return cm.GetYJXHeight();
            }
            if (mng is NewCustomCutLinePlaneMesh ao2)
            {
                if (ao2 == null)
                {
                    return 0;
                }
                List<NewCustomCutLineMng> cm = ao2.GetOutLines();
                if (cm == null || cm.Count == 0 || cm[0] == null)
                {
                    return 0;
                }
                return cm[0].GetYJXHeight();
            }
            return 0;
        }
        /// <summary>
        /// Same dispatch, returning 0 as the default width.
        /// </summary>
        public int IGetYinJiaoWidth()
        {
            if (mng == null)
            {
                return 0;
            }
            if (mng is NewCustomCloseLineAreaMesh ao)
            {
                if (ao == null)
                {
                    return 0;
                }
                NewCustomCloseLineMng cm = ao.GetLineMng();
                if (cm == null)
                {
                    return 0;
                }
                return cm.GetYJXWidth();
            }
            if (mng is NewCustomCutLinePlaneMesh ao2)
            {
                if (ao2 == null)
                {
                    return 0;
                }
                List<NewCustomCutLineMng> cm = ao2.GetOutLines();
                if (cm == null || cm.Count == 0 || cm[0] == null)
                {
                    return 0;
                }
                return cm[0].GetYJXWidth();
            }
            return 0;
        }
        /// <summary>
        /// Same dispatch for the YangJiao state, with false as the default.
        /// </summary>
        public bool ICheckStateYangJiao()
        {
            if (mng == null)
            {
                return false;
            }
            if (mng is NewCustomCloseLineAreaMesh ao)
            {
                if (ao == null)
                {
                    return false;
                }
                NewCustomCloseLineMng cm = ao.GetLineMng();
                if (cm == null)
                {
                    return false;
                }
                return cm.CheckYangJiao();
            }
            if (mng is NewCustomCutLinePlaneMesh ao2)
            {
                if (ao2 == null)
                {
                    return false;
                }
                List<NewCustomCutLineMng> cm = ao2.GetOutLines();
                if (cm == null || cm.Count == 0 || cm[0] == null)
                {
                    return false;
                }
                return cm[0].CheckYangJiao();
            }

            return false;
        }

        /// <summary>
        /// Same dispatch, reading GetYangJXHeight and defaulting to 0.
        /// </summary>
        public int IGetYangJiaoHight()
        {
            if (mng == null)
            {
                return 0;
            }
            if (mng is NewCustomCloseLineAreaMesh ao)
            {
                if (ao == null)
                {
                    return 0;
                }
                NewCustomCloseLineMng cm = ao.GetLineMng();
                if (cm == null)
                {
                    return 0;
                }
                return cm.GetYangJXHeight();
            }
            if (mng is NewCustomCutLinePlaneMesh ao2)
            {
                if (ao2 == null)
                {
                    return 0;
                }
                List<NewCustomCutLineMng> cm = ao2.GetOutLines();
                if (cm == null || cm.Count == 0 || cm[0] == null)
                {
                    return 0;
                }
                return cm[0].GetYangJXHeight();
            }
            
            return 0;
        }
        /// <summary>
        /// Same dispatch, reading GetYangJXWidth and defaulting to 0.
        /// </summary>
        public int IGetYangJiaoWidth()
        {
            if (mng == null)
            {
                return 0;
            }
            if (mng is NewCustomCloseLineAreaMesh ao)
            {
                if (ao == null)
                {
                    return 0;
                }
                NewCustomCloseLineMng cm = ao.GetLineMng();
                if (cm == null)
                {
                    return 0;
                }
                return cm.GetYangJXWidth();
            }
            if (mng is NewCustomCutLinePlaneMesh ao2)
            {
                if (ao2 == null)
                {
                    return 0;
                }
                List<NewCustomCutLineMng> cm = ao2.GetOutLines();
                if (cm == null || cm.Count == 0 || cm[0] == null)
                {
                    return 0;
                }
                return cm[0].GetYangJXWidth();
            }
            
            return 0;
        }

        /// <summary>
        /// Same dispatch for the edge-bar profile, with EdgeBarProfileType.none as the default.
        /// </summary>
        public EdgeBarProfileType IGetGTType()
        {
            if (mng == null)
            {
                return EdgeBarProfileType.none;
            }
            if (mng is NewCustomCloseLineAreaMesh ao)
            {
                if (ao == null)
                {
                    return EdgeBarProfileType.none;
                }
                NewCustomCloseLineMng cm = ao.GetLineMng();
                if (cm == null)
                {
                    return EdgeBarProfileType.none;
                }
                return cm.GetEdgeBarProfileType();
            }
            if (mng is NewCustomCutLinePlaneMesh ao2)
            {
                if (ao2 == null)
                {
                    return EdgeBarProfileType.none;
                }
                List<NewCustomCutLineMng> cm = ao2.GetOutLines();
                if (cm == null || cm.Count == 0 || cm[0] == null)
                {
                    return EdgeBarProfileType.none;
                }
                return cm[0].GetEdgeBarProfileType();
            }
            return EdgeBarProfileType.none;
        }

        /// <summary>
        /// Same dispatch for edge-bar height, defaulting to 0.
        /// </summary>
        public int IGetGTHight()
        {
            if (mng == null)
            {
                return 0;
            }
            if (mng is NewCustomCloseLineAreaMesh ao)
            {
                if (ao == null)
                {
                    return 0;
                }
                NewCustomCloseLineMng cm = ao.GetLineMng();
                if (cm == null)
                {
                    return 0;
                }
                return cm.GetEdgeBarTypeHeight();
            }
            if (mng is NewCustomCutLinePlaneMesh ao2)
            {
                if (ao2 == null)
                {
                    return 0;
                }
                List<NewCustomCutLineMng> cm = ao2.GetOutLines();
                if (cm == null || cm.Count == 0 || cm[0] == null)
                {
                    return 0;
                }
                return cm[0].GetEdgeBarTypeHeight();
            }
            return 0;
        }
        /// <summary>
        /// Same dispatch for edge-bar width, defaulting to 0.
        /// </summary>
        public int IGetGTWidth()
        {
            if (mng == null)
            {
                return 0;
            }
            if (mng is NewCustomCloseLineAreaMesh ao)
            {
                if (ao == null)
                {
                    return 0;
                }
                NewCustomCloseLineMng cm = ao.GetLineMng();
                if (cm == null)
                {
                    return 0;
                }
                return cm.GetEdgeBarTypeWidth();
            }
            if (mng is NewCustomCutLinePlaneMesh ao2)
            {
                if (ao2 == null)
                {
                    return 0;
                }
                List<NewCustomCutLineMng> cm = ao2.GetOutLines();
                if (cm == null || cm.Count == 0 || cm[0] == null)
                {
                    return 0;
                }
                return cm[0].GetEdgeBarTypeWidth();
            }
            return 0;
        }

        /// <summary>
        /// When mng is null the ref arguments keep the caller's values. Otherwise all four are
        /// overwritten, and the ConstCfg plane defaults are passed to the mesh getters as
        /// fallbacks.
        /// </summary>
        public void IGetLightPlaneState(ref bool state, ref Color color, ref int intensity, ref int range)
        {
            if (mng == null)
            {
                return;
            }
            state = mng.CheckHaveCustomLight();
            color = mng.GetCustomLightPlaneColor(ConstCfg.default_color_plane);
            intensity = mng.GetCustomLightPlaneIntensity(ConstCfg.default_intensity_plane);
            range = mng.GetCustomLightPlaneRange(ConstCfg.default_range_plane);
        }

        /// <summary>
        /// Same pattern as IGetLightPlaneState, using the LDD getters and the ConstCfg L defaults
        /// as fallbacks.
        /// </summary>
        public void IGetLightLDDState(ref bool state, ref Color color, ref int intensity, ref int range)
        {
            if (mng == null)
            {
                return;
            }
            state = mng.CheckHaveCustomLightLDD();
            color = mng.GetCustomLightLDDColor(ConstCfg.default_color_L);
            intensity = mng.GetCustomLightLDDIntensity(ConstCfg.default_intensity_L);
            range = mng.GetCustomLightLDDRange(ConstCfg.default_range_L);
        }

        /// <summary>
        /// Same pattern for the edge-bar light, using the ConstCfg gt defaults as fallbacks.
        /// </summary>
        public void IGetLightGTState(ref bool state, ref Color color, ref int intensity, ref int range)
        {
            if (mng == null)
            {
                return;
            }
            state = mng.CheckHaveCustomLightEdgeBar();
            color = mng.GetCustomLightEdgeBarColor(ConstCfg.default_color_gt);
            intensity = mng.GetCustomLightEdgeBarIntensity(ConstCfg.default_intensity_gt);
            range = mng.GetCustomLightEdgeBarRange(ConstCfg.default_range_gt);
        }
        #endregion

        /// <summary>
        /// Only a close-line area with a line manager yields a LineClose. Every other case returns
        /// null.
        /// </summary>
        public LineClose IGetLineClose()
        {
            if (mng == null)
            {
                return null;
            }
            if (!(mng is NewCustomCloseLineAreaMesh ao))
            {
                return null;
            }
            NewCustomCloseLineMng cm = ao.GetLineMng();
            if (cm == null)
            {
                return null;
            }
            return cm.GetLine();
        }
        /// <summary>
        /// Reports straight when there is no line, so this value alone cannot tell a missing line
        /// from a straight one.
        /// </summary>
        public Data.Common.EnumLineType IGetLineCloseType()
        {
            LineClose l = IGetLineClose();
            if (l == null)
            {
                return EnumLineType.straight;
            }
            return l.type;
        }

        /// <summary>
        /// Same test as CheckIsCloseArea: true exactly when mng is a NewCustomCloseLineAreaMesh.
        /// </summary>
        public bool ICheckIsCloseAre()
        {
            if (mng == null)
            {
                return false;
            }
            if (!(mng is NewCustomCloseLineAreaMesh ao))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// True only when mng is a NewCustomRootPlaneMesh.
        /// </summary>
        public bool ICheckIsRootArea()
        {
            return CheckIsRoot();
        }

        public List<Vector2> IGetTemplateOuts()
        {
            return GetTemplateOuts();
        }

        /// <summary>
        /// Finds the kit by searching mng's parents with FindMngByParents. InitInfo and
        /// IGetZhenlieDraw use GetBelong instead.
        /// </summary>
        public NewPlaneMeshKit IGetKit()
        {
            if (mng == null)
            {
                return null;
            }
            return mng.FindMngByParents<NewPlaneMeshKit>();
        }


        #region IGLMirrorRoate
        /// <summary>
        /// Mirroring and rotating are limited to close-line areas, matching the type guards in
        /// MirrorX, MirrorY and Rotate.
        /// </summary>
        public bool ICheckCanMirrorRotate()
        {
            if (ICheckIsCloseAre())
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Appends this area's outline to a list that can be shared across objects, creating the
        /// list when it is null. A missing outline adds nothing.
        /// </summary>
        public void IAddPoints(ref List<Vector2> points)
        {
            if (points == null)
            {
                points = new List<Vector2>();
            }
            List<Vector2> points_v2 = GetTemplateOuts();
            if (points_v2 != null)
            {
                points.AddRange(points_v2);
            }
        }

        /// <summary>
        /// Forwards to MirrorX, which ignores meshes that are not close-line areas and does not
        /// redraw.
        /// </summary>
        public void IMirrorX(int c)
        {
            MirrorX(c);
        }
        public void IMirrorY(int c)
        {
            MirrorY(c);
        }

        /// <summary>
        /// The rotation step is fixed at 45, and the success flag from Rotate is discarded.
        /// </summary>
        public void IRotate(Vector2 c)
        {
            Rotate(c, 45);
        }
        #endregion



        /// <summary>
        /// Box selection tests against the template outline, which is null when there is no mesh.
        /// </summary>
        public override List<Vector2> GetKuangXuanBoundPolygon()
        {
            return GetTemplateOuts();
        }

        /// <summary>
        /// Only close-line areas can be dragged, which matches the guard in Move.
        /// </summary>
        public override bool CheckCanMove()
        {
            if (ICheckIsCloseAre())
            {
                return true;
            }
            return false;
        }

        public bool CheckIsCloseArea()
        {
            if (mng == null)
            {
                return false;
            }
            if (!(mng is NewCustomCloseLineAreaMesh ao))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// True only when mng is a NewCustomRootPlaneMesh.
        /// </summary>
        public bool CheckIsRoot()
        {
            if (mng == null)
            {
                return false;
            }
            if (!(mng is NewCustomRootPlaneMesh ao))
            {
                return false;
            }
            return true;
        }
        //检查 没子cut
        public bool CheckNotHaveChildCut()
        {
            // A missing mesh answers false.
            if (mng == null)
            {
                return false;
            }
            return mng.CheckNotHaveChildCut();
        }

        /// <summary>
        /// Tests the outline from GetTemplateOuts2NoChamfer rather than GetTemplateOuts2. No mesh
        /// or no outline gives false.
        /// </summary>
        public bool CheckIsRect()
        {
            List<Vector2> ll = GetTemplateOutsNoChamfer();
            if (ll == null)
            {
                return false;
            }
            return Mng.Plane.Check.CheckIsRect(ll, 4);
        }

        /// <summary>
        /// The single-item list holds data even when data is null.
        /// </summary>
        public override List<object> GetPrtObjs()
        {
            return new List<object>() { data };
        }
        
        /// <summary>
        /// Redraws at zero offset. State changes in this class that must show on screen call this.
        /// </summary>
        public override void InitInfo()
        {
            InitInfo(Vector2.zero);
        }
        /// <summary>
        /// Rebuilds all draw primitives from mng, shifted by dpos for drag previews. Clear runs
        /// first so repeated calls replace shapes instead of stacking them; with no mesh or no
        /// owning kit the object stays empty. Draw order is: per-singe boundary lines, the fill,
        /// the start-UV marker, then, for close-line areas, the line path and its handles.
        /// </summary>
        private void InitInfo(Vector2 dpos)
        {
            Clear();

            if (mng == null)
            {
                return;
            }
            NewPlaneMeshKit root = mng.GetBelong<NewPlaneMeshKit>();
            if (root == null)
            {
                return;
            }
            //画轮廓线
            //2d轮廓线                        

            List<NewCustomPlaneMesh.NewAreaZLSinge> singes = mng.GetSinges();
            // Null singes skip only the boundary lines; the fill below is still drawn.
            if (singes != null)
            {
                for (int i = 0; i < singes.Count; ++i)
                {
                    NewCustomPlaneMesh.NewAreaZLSinge z = singes[i];
                    // Entries without a current polygon are skipped one by one.
                    if (z == null || z.curent_pol == null)
                    {
                        continue;
                    }
                    AddPolygonLine2D(z.curent_pol, GLDrawObjColorType.e_color_black200, GLDrawObjColorType.e_color_white_255_128_64_change, null, 4, dpos);///无镶拼无镶边的界限
                }
            }
            // The fill uses the points and triangle indices without jigsaw or arrangement, the
            // same source IGetZhenlieDraw previews from.
            AddFill2D(root.Vector3ToVector2(mng.points_nojigsaw_nozhenlie), mng.ts_nojigsaw_nozhenlie, null, null, true, dpos);/////无镶拼无镶边的填充

            //画起点
            int l = Mathf.RoundToInt(Mathf.Max((GetTemplateMaxX() - GetTemplateMinX()), (GetTemplateMaxY() - GetTemplateMinY())) / 8);
            // Marker size is one eighth of the larger template side, clamped to 50..400. A 3000 by
            // 1200 template gives 375, a 200 by 100 template gives 25 (raised to 50), and a
            // 4000-wide one gives 500 (cut to 400).
            if (l < 50)
            {
                l = 50;
            }
            if (l > 400)
            {
                l = 400;
            }

            // The marker is a square of side l centred on the start UV, with a red line reaching
            // 2l either side along each axis. All three shapes share the on_move_plane_start_uv
            // control type.
            Vector2 uv = mng.GetStartUV();
            AddCtrlFill2DRect(GLDrawObjCtrlType.on_move_plane_start_uv,
                uv - Vector2.right * l * 0.5f,
                uv + Vector2.right * l * 0.5f,
                l, GLDrawObjColorType.e_color_green100, GLDrawObjColorType.e_color_255_128_64_200, true, dpos);
            AddCtrlPathLine2D(GLDrawObjCtrlType.on_move_plane_start_uv, new List<Vector2> { uv + new Vector2(-l * 2, 0), uv + new Vector2(l * 2, 0) }, GLDrawObjColorType.e_color_red200, GLDrawObjColorType.e_color_red255, null, 2, dpos);
            AddCtrlPathLine2D(GLDrawObjCtrlType.on_move_plane_start_uv, new List<Vector2> { uv + new Vector2(0, -l * 2), uv + new Vector2(0, l * 2) }, GLDrawObjColorType.e_color_red200, GLDrawObjColorType.e_color_red255, null, 2, dpos);

            // The line path and handles are drawn only for close-line areas that have a line
            // manager and a line.
            if (mng is NewCustomCloseLineAreaMesh ao)
            {
                NewCustomCloseLineMng cm = ao.GetLineMng();
                if (cm != null)
                {
                    LineClose l_close = cm.GetLine();
                    if (l_close != null)
                    {
                        //画不规则的连线( 长方、圆形、五角星线条 )
                        List<Vector2> paths = l_close.GetPaths();
                        if (paths != null)
                        {
                            AddPolygonLine2D(paths, GLDrawObjColorType.e_color_black100, GLDrawObjColorType.e_color_255_128_64_200, 15, 4, dpos);
                        }
                        ///画交互控制点
                        int en = l_close.length;
                        int ew = l_close.width;
                        int es = 10;
                        // Handle radius is max(length, width) / 5 using integer division, then
                        // clamped to 5..60. Length 123 and width 80 give 24, a length of 400 gives
                        // 80 (cut to 60), and 12 gives 2 (raised to 5).
                        int rs = Mathf.RoundToInt(Mathf.Max(en, ew) / 5);
                        if (rs < 5)
                        {
                            rs = 5;
                        }
                        if (rs > 60)
                        {
                            rs = 60;
                        }
                        // Handles get dpos added to their positions directly, while the shapes
                        // above receive dpos as an argument. The width handle sits at l_close.up
                        // and the length handle at l_close.left.
                        AddlCtrlFillPoint2D(GLDrawObjCtrlType.ctrl_closeline_width, l_close.up + dpos, rs, es, GLDrawObjColorType.e_color_green200, GLDrawObjColorType.e_color_255_128_64_255);
                        AddlCtrlFillPoint2D(GLDrawObjCtrlType.ctrl_closeline_length, l_close.left + dpos, rs, es, GLDrawObjColorType.e_color_red200, GLDrawObjColorType.e_color_255_128_64_255);

                        // Only LineCloseWJX lines get the extra handle placed at po.
                        if (l_close is LineCloseWJX ao2)
                        {
                            //参数 偏移值 O
                            if (ao2 != null)
                            {
                                AddlCtrlFillPoint2D(GLDrawObjCtrlType.ctrl_closeline_jx_o, ao2.po + dpos, rs, es, GLDrawObjColorType.e_color_blue200, GLDrawObjColorType.e_color_255_128_64_255);
                            }
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Each handle-drag method forwards w_point_mm to the close-line mesh and then redraws.
        /// Meshes of other types ignore the call.
        /// </summary>
        public void MngMoveCloseLineLength(Vector2 w_point_mm)
        {
            if (mng == null)
            {
                return;
            }
            if (!(mng is NewCustomCloseLineAreaMesh ao))
            {
                return;
            }
            ao.MoveCloseLineLength(w_point_mm);
            InitInfo();
        }
        public void MngMoveCloseLineWidth(Vector2 w_point_mm)
        {
            if (mng == null)
            {
                return;
            }
            if (!(mng is NewCustomCloseLineAreaMesh ao))
            {
                return;
            }
            ao.MoveCloseLineWidth(w_point_mm);
            InitInfo();
        }
        public void MngMoveCloseLineJX_O(Vector2 w_point_mm)
        {
            if (mng == null)
            {
                return;
            }
            if (!(mng is NewCustomCloseLineAreaMesh ao))
            {
                return;
            }
            ao.MoveCloseLineJX_O(w_point_mm);
            InitInfo();
        }

        /// <summary>
        /// With b_his the move is applied to the mesh and then redrawn at rest. Without it the mesh
        /// is untouched and only the drawing is offset by dpos, so a move persists only through a
        /// b_his call.
        /// </summary>
        public void Move(Vector2 dpos, bool b_his)
        {
            if (!ICheckIsCloseAre())
            {
                return;
            }
            if (!(mng is NewCustomCloseLineAreaMesh ao))
            {
                return;
            }
            if (b_his)
            {
                ao.Move(dpos);
                InitInfo();
            }
            else
            {
                InitInfo(dpos);
            }
        }
        /// <summary>
        /// A null mng fails the type test and returns, so no separate null check is needed.
        /// </summary>
        public void RotateByCtrlPoint(Vector2 w_point_mm)
        {
            if (!(mng is NewCustomCloseLineAreaMesh ao))
            {
                return;
            }
            ao.RotateByCtrlPoint(w_point_mm);
            InitInfo();
        }

        /// <summary>
        /// A business model on the mesh takes precedence, and its deletion result is returned.
        /// Otherwise cut-line planes and close-line areas delete themselves, and every other mesh
        /// type returns false.
        /// </summary>
        public bool Delete()
        {
            if(mng == null)
            {
                return false;
            }
            if (mng.CheckHaveBusinessModel())
            {
                return mng.DeleteBusinessModel();
            }
            else
            {
                if (mng is NewCustomCutLinePlaneMesh n_cut)
                {
                    if (n_cut == null)
                    {
                        return false;
                    }
                    return n_cut.Delete();
                }
                if (mng is NewCustomCloseLineAreaMesh ao)
                {
                    if (ao == null)
                    {
                        return false;
                    }
                    return ao.Delete();
                }
            }
            return false;
        }

        //旋转90度
        public bool Rotate()
        {
            // The result comes from the mesh's own Rotate. Nothing is redrawn here.
            if (mng == null)
            {
                return false;
            }            
            if (!(mng is NewCustomCloseLineAreaMesh ao))
            {
                return false;
            }
            return ao.Rotate();
        }
        
        /// <summary>
        /// Returns true for any close-line area, whatever the mesh's Rotate does.
        /// </summary>
        public bool Rotate(Vector2 c, int angle)
        {
            if (mng == null)
            {
                return false;
            }
            if (!(mng is NewCustomCloseLineAreaMesh ao))
            {
                return false;
            }
            ao.Rotate(c, angle);
            return true;
        }

        #region GetArea
        /// <summary>
        /// Template accessors return 0 when there is no mesh, which cannot be told apart from a
        /// real zero coordinate.
        /// </summary>
        public float GetTemplateX()
        {
            if (mng == null)
            {
                return 0f;
            }
            return mng.GetTemplateX();
        }
        public float GetTemplateY()
        {
            if (mng == null)
            {
                return 0f;
            }
            return mng.GetTemplateY();
        }
        public float GetTemplateMinX()
        {
            if (mng == null)
            {
                return 0f;
            }
            return mng.GetTemplateMinX();
        }
        public float GetTemplateMaxX()
        {
            if (mng == null)
            {
                return 0f;
            }
            return mng.GetTemplateMaxX();
        }
        public float GetTemplateMinY()
        {
            if (mng == null)
            {
                return 0f;
            }
            return mng.GetTemplateMinY();
        }
        public float GetTemplateMaxY()
        {
            if (mng == null)
            {
                return 0f;
            }
            return mng.GetTemplateMaxY();
        }
        /// <summary>
        /// Returns the template outline, or null without a mesh. Selection, mirroring and rectangle
        /// checks here all read it.
        /// </summary>
        public List<Vector2> GetTemplateOuts()
        {
            if (mng == null)
            {
                return null;
            }
            return mng.GetTemplateOuts2();
        }
        public List<Vector2> GetTemplateOutsNoChamfer()
        {
            if (mng == null)
            {
                return null;
            }
            return mng.GetTemplateOuts2NoChamfer();
        }

        /// <summary>
        /// The ZL variants read mng's GetTemplate*ZL bounds rather than the plain template bounds.
        /// </summary>
        public float GetCurentMinXZL()
        {
            if (mng == null)
            {
                return 0f;
            }
            return mng.GetTemplateMinXZL();
        }
        public float GetCurentMaxXZL()
        {
            if (mng == null)
            {
                return 0f;
            }
            return mng.GetTemplateMaxXZL();
        }
        public float GetCurentMinYZL()
        {
            if (mng == null)
            {
                return 0f;
            }
            return mng.GetTemplateMinYZL();
        }
        public float GetCurentMaxYZL()
        {
            if (mng == null)
            {
                return 0f;
            }
            return mng.GetTemplateMaxYZL();
        }
        #endregion

        /// <summary>
        /// Texture and material changes are forwarded without a mesh rebuild or a redraw.
        /// </summary>
        public void SetTextureID(long tid)
        {
            if(mng == null)
            {
                return ;
            }            
            mng.SetTextureID(tid);
        }
        public void SetMaterialName(string mat_name)
        {
            if(mng == null)
            {
                return ;
            }            
            mng.SetMaterialName(mat_name);
        }

        /// <summary>
        /// The close-line Change methods return false only when the mesh is missing or not a
        /// close-line area. Otherwise they return true, with no result taken from the mesh.
        /// </summary>
        public bool ChangeCloseLineType(Data.Common.EnumLineType t)
        {
            if (mng == null)
            {
                return false;
            }
            if (!(mng is NewCustomCloseLineAreaMesh ao))
            {
                return false;
            }
            ao.ChangeCloseLineType(t);
            return true;
        }
        public bool ChangeCloseLineLength(int v)
        {
            if (mng == null)
            {
                return false;
            }
            if (!(mng is NewCustomCloseLineAreaMesh ao))
            {
                return false;
            }
            ao.ChangeCloseLineLength(v);
            return true;
        }
        public bool ChangeCloseLineWidth(int v)
        {
            if (mng == null)
            {
                return false;
            }
            if (!(mng is NewCustomCloseLineAreaMesh ao))
            {
                return false;
            }
            ao.ChangeCloseLineWidth(v);
            return true;
        }
        /// <summary>
        /// Unlike the sibling close-line Change methods, this one redraws right away through
        /// InitInfo.
        /// </summary>
        public bool ChangeCloseLineAngle(int v)
        {
            if (mng == null)
            {
                return false;
            }
            if (!(mng is NewCustomCloseLineAreaMesh ao))
            {
                return false;
            }
            ao.ChangeCloseLineAngle(v);
            InitInfo();
            return true;
        }
        public bool ChangeCloseLineJX_O(int v)
        {
            if (mng == null)
            {
                return false;
            }
            if (!(mng is NewCustomCloseLineAreaMesh ao))
            {
                return false;
            }
            ao.ChangeCloseLineJX_O(v);
            return true;
        }
        public bool ChangeCloseLineJX_ZDBX_Num(int v)
        {
            if (mng == null)
            {
                return false;
            }
            if (!(mng is NewCustomCloseLineAreaMesh ao))
            {
                return false;
            }
            ao.ChangeCloseLineJX_ZDBX_Num(v);
            return true;
        }

        /// <summary>
        /// Mirroring applies only to close-line areas and does not redraw here.
        /// </summary>
        public void MirrorX(int center)
        {
            if (mng == null)
            {
                return;
            }
            if (!(mng is NewCustomCloseLineAreaMesh ao))
            {
                return ;
            }
            ao.MirrorX(center);
        }
        public void MirrorY(int center)
        {
            if (mng == null)
            {
                return;
            }
            if (!(mng is NewCustomCloseLineAreaMesh ao))
            {
                return ;
            }
            ao.MirrorY(center);
        }
        /// <summary>
        /// Returns whatever the mesh's Copy yields for offset dpos, or null for meshes that are not
        /// close-line areas.
        /// </summary>
        public CPlaneCustomCloseLineArea Copy(Vector2 dpos)
        {
            if (mng == null)
            {
                return null ;
            }
            if (!(mng is NewCustomCloseLineAreaMesh ao))
            {
                return null ;
            }
            return ao.Copy(dpos);
        }
        /// <summary>
        /// Order matters: the mesh is updated and rebuilt with Init before InitInfo reads
        /// GetStartUV for the marker.
        /// </summary>
        public void SetStartUV(Vector2 w_point_mm)
        {
            if (mng == null)
            {
                return;
            }
            mng.SetStartUV(w_point_mm);
            mng.Init();
            InitInfo();
        }

        /// <summary>
        /// Enabling passes the ConstCfg default_color_gt, default_intensity_gt and default_range_gt
        /// values, with the colour turned into a string. Disabling uses the parameterless overload,
        /// and both paths rebuild the whole mesh with Init.
        /// </summary>
        public void SetCustomLightPlane(bool b)
        {
            if (mng == null)
            {
                return ;
            }
            if (b)
            {
                string color = CommFun.CommColor.ColorToString(ConstCfg.default_color_gt);
                int intensity = ConstCfg.default_intensity_gt;
                int range = ConstCfg.default_range_gt;
                mng.SetCustomLightPlane(color, intensity, range);
                mng.Init();
            }
            else
            {
                mng.SetCustomLightPlane();
                mng.Init();
            }
        }

        /// <summary>
        /// Each plane-light setter rebuilds the whole mesh after the change and does not redraw the
        /// 2D shapes.
        /// </summary>
        public void SetCustomLightPlaneColor(Color c)
        {
            if (mng == null)
            {
                return ;
            }
            mng.SetCustomLightPlaneColor(c);
            mng.Init();
        }

        public void SetCustomLightPlaneIntensity(int i)
        {
            if (mng == null)
            {
                return ;
            }
            mng.SetCustomLightPlaneIntensity(i);
            mng.Init();
        }

        public void SetCustomLightPlaneRange(int i)
        {
            if (mng == null)
            {
                return ;
            }
            mng.SetCustomLightPlaneRange(i);
            mng.Init();
        }

        /// <summary>
        /// Rebuilds only line meshes: the one manager of a close-line area, or every non-null
        /// outline manager of a cut-line plane. Other mesh types are left untouched.
        /// </summary>
        private void InitLinesMng()
        {
            if (mng == null)
            {
                return;
            }
            if (mng is NewCustomCloseLineAreaMesh ao)
            {
                if (ao == null)
                {
                    return ;
                }
                NewCustomCloseLineMng cm = ao.GetLineMng();
                if (cm == null)
                {
                    return ;
                }
                cm.InitLineMesh();
            }
            else if(mng is NewCustomCutLinePlaneMesh ao2)
            {
                if (ao2 == null)
                {
                    return ;
                }
                List<NewCustomCutLineMng> cm = ao2.GetOutLines();
                if (cm == null)
                {
                    return ;
                }
                for(int i = 0; i < cm.Count; ++i)
                {
                    cm[i]?.InitLineMesh();
                }
            }
        }

        /// <summary>
        /// Uses the same ConstCfg gt defaults as SetCustomLightPlane, but refreshes only the line
        /// meshes instead of calling Init.
        /// </summary>
        public void SetCustomLightLDD(bool b)
        {
            if(mng == null)
            {
                return ;
            }
            if (b)
            {
                string color = CommFun.CommColor.ColorToString(ConstCfg.default_color_gt);
                int intensity = ConstCfg.default_intensity_gt;
                int range = ConstCfg.default_range_gt;
                mng.SetCustomLightLDD(color, intensity, range);
                InitLinesMng();
            }
            else
            {
                mng.SetCustomLightLDD();
                InitLinesMng();
            }
        }

        /// <summary>
        /// Returns false only when there is no mesh; the setter's own outcome is not reported.
        /// </summary>
        public bool SetCustomLightLDDColor(Color c)
        {
            if(mng == null)
            {
                return false;
            }
            mng.SetCustomLightLDDColor(c);
            InitLinesMng();
            return true;
        }

        public bool SetCustomLightLDDIntensity(int v)
        {
            if(mng == null)
            {
                return false;
            }
            mng.SetCustomLightLDDIntensity(v);
            InitLinesMng();
            return true;
        }

        public bool SetCustomLightLDDRange(int v)
        {
            if(mng == null)
            {
                return false;
            }
            mng.SetCustomLightLDDRange(v);
            InitLinesMng();
            return true;
        }

        /// <summary>
        /// Same shape as SetCustomLightLDD: gt defaults on enable, the parameterless overload on
        /// disable, then a line-mesh refresh.
        /// </summary>
        public void SetCustomLightEdgeBar(bool b)
        {
            if(mng == null)
            {
                return ;
            }
            if(b)
            {
                string color = CommFun.CommColor.ColorToString(ConstCfg.default_color_gt);
                int intensity = ConstCfg.default_intensity_gt;
                int range = ConstCfg.default_range_gt;
                mng.SetCustomLightEdgeBar(color, intensity, range);
                InitLinesMng();
            }
            else
            {
                mng.SetCustomLightEdgeBar();
                InitLinesMng();
            }
        }

        /// <summary>
        /// Edge-bar light setters refresh line meshes and report true whenever a mesh exists.
        /// </summary>
        public bool SetCustomLightEdgeBarColor(Color c)
        {
            if(mng == null)
            {
                return false;
            }
            mng.SetCustomLightEdgeBarColor(c);
            InitLinesMng();
            return true;
        }

        public bool SetCustomLightEdgeBarIntensity(int v)
        {
            if(mng == null)
            {
                return false;
            }
            mng.SetCustomLightEdgeBarIntensity(v);
            InitLinesMng();
            return true;
        }
        public bool SetCustomLightEdgeBarRange(int v)
        {
            if(mng == null)
            {
                return false;
            }
            mng.SetCustomLightEdgeBarRange(v);
            InitLinesMng();
            return true;
        }

        /// <summary>
        /// Returns the mesh's own success flag and redraws nothing.
        /// </summary>
        public bool SetOffset(int v)
        {
            if(mng == null)
            {
                return false;
            }
            return mng.SetOffset(v);
        }
        /// <summary>
        /// Passes s through unchanged; the result comes from the mesh.
        /// </summary>
        public bool SetJigsawPar(string s)
        {
            if(mng == null)
            {
                return false;
            }
            return mng.SetJigsawPar(s);
        }

        /// <summary>
        /// Corner add, delete and size methods do nothing without a mesh and report no result.
        /// </summary>
        public void DeleteYinJiao()
        {
            mng?.DeleteYinJiao();
        }

        public void DeleteYangJiao()
        {
            mng?.DeleteYangJiao();
        }

        public void AddYinJiao()
        {
            mng?.AddYinJiao();
        }

        public void AddYangJiao()
        {
            mng?.AddYangJiao();
        }

        public void ChangeYinJiaoWidth(int v)
        {
            mng?.ChangeYinJiaoWidth(v);
        }

        public void ChangeYangJiaoWidth(int v)
        {
            mng?.ChangeYangJiaoWidth(v);
        }

        public void ChangeYinJiaoHeight(int v)
        {
            mng?.ChangeYinJiaoHeight(v);
        }

        public void ChangeYangJiaoHeight(int v)
        {
            mng?.ChangeYangJiaoHeight(v);
        }

        /// <summary>
        /// Edge-bar changes report true whenever a mesh exists, without a redraw.
        /// </summary>
        public bool ChangeEdgeBarType(EdgeBarProfileType t)
        {
            if (mng == null)
            {
                return false;
            }
            mng.ChangeEdgeBarType(t);
            return true;
        }

        public bool ChangeEdgeBarWidth(int v)
        {
            if (mng == null)
            {
                return false;
            }
            mng.ChangeEdgeBarWidth(v);
            return true;
        }

        public bool ChangeEdgeBarHight(int v)
        {
            if (mng == null)
            {
                return false;
            }
            mng.ChangeEdgeBarHight(v);
            return true;
        }

        #region 拐角
        /// <summary>
        /// Chamfer getters fall back to none without a mesh; the parameter string falls back to
        /// null.
        /// </summary>
        public ChamferingType IGetChamType()
        {
            if(mng == null)
            {
                return ChamferingType.none;
            }
            return mng.GetChamType();
        }
        public string IGetChamParameterString()
        {
            if(mng == null)
            {
                return null;
            }
            return mng.GetChamParameterString();
        }
        /// <summary>
        /// The chamfer kind checks below all answer false when there is no mesh.
        /// </summary>
        public bool ICheckIsNone()
        {
            if(mng == null)
            {
                return false;
            }
            return mng.CheckIsNone();
        }
        public bool ICheckIsArc()
        {
            if (mng == null)
            {
                return false;
            }
            return mng.CheckIsArc();
        }
        public bool ICheckIsUnArc()
        {
            if(mng == null)
            {
                return false;
            }
            return mng.CheckIsUnArc();
        }
        public bool ICheckIsCut()
        {
            if(mng == null)
            {
                return false;
            }
            return mng.CheckIsCut();
        }

        public bool ICheckIsOrthogonal()
        {
            if(mng == null)
            {
                return false;
            }
            return mng.CheckIsOrthogonal();
        }

        /// <summary>
        /// Without a mesh, chamfering is reported as not possible.
        /// </summary>
        public bool ICheckCanCham()
        {
            if(mng == null)
            {
                return false;
            }
            return mng.CheckCanCham();
        }

        /// <summary>
        /// Chamfer changes return the mesh's own result, or false when there is no mesh, and none
        /// of them redraws.
        /// </summary>
        public bool ChangeChamferingType(ChamferingType t)
        {
            if(mng == null)
            {
                return false;
            }
            return mng.ChangeChamferingType(t);
        }
        
        public bool ChangeChamferingArcR(int i)
        {
            if(mng == null)
            {
                return false;
            }
            return mng.ChangeChamferingArcR(i);
        }
        /// <summary>
        /// The arc count is forwarded as given; any range rule is left to the mesh.
        /// </summary>
        public bool ChangeChamferingArcNum(int i)
        {
            if(mng == null)
            {
                return false;
            }
            return mng.ChangeChamferingArcNum(i);
        }

        /// <summary>
        /// UnArc radius and count follow the same forward-and-report pattern as the arc pair.
        /// </summary>
        public bool ChangeChamferingUnArcR(int i)
        {
            if(mng == null)
            {
                return false;
            }
            return mng.ChangeChamferingUnArcR(i);
        }
        public bool ChangeChamferingUnArcNum(int i)
        {
            if(mng == null)
            {
                return false;
            }
            return mng.ChangeChamferingUnArcNum(i);
        }

        /// <summary>
        /// Cut lengths PL and NL are set one at a time through separate mesh calls.
        /// </summary>
        public bool ChangeChamferingCutPL(int i)
        {
            if(mng == null)
            {
                return false;
            }
            return mng.ChangeChamferingCutPL(i);
        }
        public bool ChangeChamferingCutNL(int i)
        {
            if(mng == null)
            {
                return false;
            }
            return mng.ChangeChamferingCutNL(i);
        }

        /// <summary>
        /// The orthogonal PL and NL setters mirror the cut pair, returning the mesh's result.
        /// </summary>
        public bool ChangeChamferingOrthogonalPL(int i)
        {
            if(mng == null)
            {
                return false;
            }
            return mng.ChangeChamferingOrthogonalPL(i);
        }
        public bool ChangeChamferingOrthogonalNL(int i)
        {
            if(mng == null)
            {
                return false;
            }
            return mng.ChangeChamferingOrthogonalNL(i);
        }
        #endregion

    }
}
