/*
 * Draws and edits one open line of a custom PX plane in the 2D editor, wrapping its
 * NewPlaneCustomPXSingeOpenLineMng manager and the data that manager returns. Queries and edits
 * are forwarded along three routes: to the manager itself, to the NewPlaneCustomPXMesh found among
 * its parents (arrangement, mirror, rotate, PX type and sizes), or to the
 * NewPlaneCustomPXGroupOpenLineMng it belongs to (delete, position, reverse). InitInfo clears and
 * rebuilds the drawn primitives from the current line. Each node edit writes the line's parameter
 * string back to the data before calling InitInfo. Most members return a neutral value when the
 * manager or data is null.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GLDraw
{
    /// <summary>
    /// 根据数据画的2D图形，
    /// </summary>
    public class GLDrawObj2DPlaneOpenLinePX : GLDrawObj2D, IGLDrawObjPlaneOpenLinePX, IGLDrawObjZhenLie, IGLMirrorRoate, IPointCham
    {
        /// <summary>
        /// 对应的数据类型管理类
        /// </summary>
        public NewPlaneCustomPXSingeOpenLineMng mng { get; protected set; }

        /// <summary>
        /// 对应的数据
        /// </summary>
        public Data.Common.DPlaneCustomPXSingeOpenLine data { get; protected set; }

        /// <summary>
        /// The data is taken from the manager only when one is given; with a null manager, data
        /// stays null and InitInfo draws nothing after clearing.
        /// </summary>
        public GLDrawObj2DPlaneOpenLinePX(EditorControl2D cam,
            NewPlaneCustomPXSingeOpenLineMng mng)
        {
            this.cam = cam;
            this.mng = mng;
            if (this.mng != null)
            {
                data = this.mng.GetDataRef<Data.Common.DPlaneCustomPXSingeOpenLine>();
            }
            InitInfo();
        }

        /// <summary>
        /// Pools the path points of every list item that is this type and has a manager, a line and
        /// a non-empty path; other items are skipped, and null comes back when nothing is pooled.
        /// The pooled center is divided by 1000, so a center of (1500, 2000) is returned as (1.5,
        /// 2).
        /// </summary>
        public override Vector2? GetObjCenterM2(List<GLDrawObj2D> list)
        {
            if (list == null || list.Count == 0)
            {
                return null;
            }

            var v2s = new List<Vector2>();
            for (int i = 0; i < list.Count; i++)
            {
                var p = list[i] as GLDrawObj2DPlaneOpenLinePX;

                if (p == null) continue;

                if (p.mng == null) continue;

                var line = p.mng.line;
                if (line == null) continue;

                var paths = line.GetPaths();
                if (paths == null) continue;

                if (paths.Count == 0) continue;

                v2s.AddRange(paths);
            }
            if (v2s.Count == 0) return null;
            var center = GeometryHelper.GetCenter(v2s) / 1000;
            v2s.Clear(); v2s = null;
            return center;
        }

        /// <summary>
        /// Same pooling as GetObjCenterM2, but returns the bounds size of all pooled points divided
        /// by 1000; points spanning 3000 by 500 give (3, 0.5).
        /// </summary>
        public override Vector2? GetObjSizeM2(List<GLDrawObj2D> list)
        {
            if (list == null || list.Count == 0)
            {
                return null;
            }

            var v2s = new List<Vector2>();
            for (int i = 0; i < list.Count; i++)
            {
                var p = list[i] as GLDrawObj2DPlaneOpenLinePX;

                if (p == null) continue;

                if (p.mng == null) continue;

                var line = p.mng.line;
                if (line == null) continue;

                var paths = line.GetPaths();
                if (paths == null) continue;

                if (paths.Count == 0) continue;

                v2s.AddRange(paths);
            }
            if (v2s.Count == 0) return null;
            var size = GeometryHelper.GetBoundsSize(v2s) / 1000;
            v2s.Clear(); v2s = null;
            return size;
        }

        public override bool CheckCanMove()
        {
            return true;
        }

        /// <summary>
        /// Returns the CPlaneCustomPX data of the parent mesh manager, not this line's own data;
        /// null when the manager or that parent is missing.
        /// </summary>
        public override Data.Common.DBase GetCDataObjsByData()
        {
            if (mng == null)
            {
                return null;
            }
            var planemng = mng.FindMngByParents<NewPlaneCustomPXMesh>();
            if (planemng == null)
            {
                return null;
            }
            return planemng.GetDataRef<Data.House.Client.CPlaneCustomPX>();
        }

        public bool ICheckCanZhenLie()
        {
            return true;
        }

        /// <summary>
        /// The arrangement is set on the parent mesh, so it applies to the whole PX plane; false
        /// when the manager or mesh is missing, otherwise whatever SetZhenLieAndParString reports.
        /// </summary>
        public bool IChangeZhenLie(Data.Common.ZhenLieType t, string par)
        {
            if (mng == null)
            {
                return false;
            }
            var planemng = mng.FindMngByParents<NewPlaneCustomPXMesh>();
            if (planemng == null)
            {
                return false;
            }
            return planemng.SetZhenLieAndParString(t, par);
        }

        /// <summary>
        /// Falls back to rect when the manager, mesh, mesh data or its zl entry is missing;
        /// otherwise casts the stored integer t to the enum.
        /// </summary>
        public Data.Common.ZhenLieType IGetZhenLieType()
        {
            if (mng == null)
            {
                return Data.Common.ZhenLieType.rect;
            }
            var planemng = mng.FindMngByParents<NewPlaneCustomPXMesh>();
            if (planemng == null)
            {
                return Data.Common.ZhenLieType.rect;
            }
            var data = planemng.GetDataRef<Data.House.Client.CPlaneCustomPX>();
            if (data == null || data.zl == null)
            {
                return Data.Common.ZhenLieType.rect;
            }
            return (Data.Common.ZhenLieType)data.zl.t;
        }

        /// <summary>
        /// Same lookup chain as IGetZhenLieType, with an empty string as the fallback and zl.s as
        /// the stored parameter string.
        /// </summary>
        public string IGetZhenLiePar()
        {
            if (mng == null)
            {
                return "";
            }
            var planemng = mng.FindMngByParents<NewPlaneCustomPXMesh>();
            if (planemng == null)
            {
                return "";
            }
            var data = planemng.GetDataRef<Data.House.Client.CPlaneCustomPX>();
            if (data == null || data.zl == null)
            {
                return "";
            }
            return data.zl.s;
        }

        /// <summary>
        /// Builds a preview for arrangement type t with parameter par. It gathers the path of every
        /// line in every group of the mesh's open-line manager, takes their bounding box and
        /// center, and feeds these with an arrangement record carrying t and par into ZhenLieInfo.
        /// Only zhenlie_arr_line_path is assigned; the other ref lists keep what the caller passed
        /// in.
        /// </summary>
        public void IGetZhenlieDraw(Data.Common.ZhenLieType t, string par,
        ref List<List<Vector2>> zhenlie_arr_fill, ref List<List<int>> zhenlie_arr_fill_ts,
        ref List<List<Vector2>> zhenlie_arr_line_polygon, ref List<List<Vector2>> zhenlie_arr_line_path)
        {
            if (mng == null)
            { return; }
            var planemng = mng.FindMngByParents<NewPlaneCustomPXMesh>();
            if (planemng == null)
            { return; }
            var data = planemng.GetDataRef<Data.House.Client.CPlaneCustomPX>();
            if (data == null)
            { return; }

            // The line manager must be a NewPlaneCustomPXOpenLineMng; with any other kind the
            // method returns before touching the outputs.
            var mlmng = planemng.GetLineMng() as NewPlaneCustomPXOpenLineMng;
            if (mlmng == null)
            {
                return;
            }

            var polygons = new List<List<Vector2>>();
            var groups = mlmng.GetLines();
            //画多个
            for (int p = 0; p < groups.Count; p++)
            {
                var group = groups[p];
                if (group == null) continue;
                var linesps = group.GetLines();
                for (int i = 0; i < linesps.Count; i++)
                {
                    var sp = linesps[i];
                    if (sp == null) continue;

                    // Entries without a line are skipped, so polygons holds one path per line that
                    // has one.
                    if (sp.line == null) continue;
                    var path = sp.line.GetPaths();
                    polygons.Add(path);
                }
            }

            var minX = GeometryHelper.GetMinX(polygons);
            var maxX = GeometryHelper.GetMaxX(polygons);
            var minY = GeometryHelper.GetMinY(polygons);
            var maxY = GeometryHelper.GetMaxY(polygons);
            // Example: paths spanning x 100..700 and y 0..300 give center (400, 150), width_in 600
            // and height_in 300; fractional extents are rounded to whole numbers.
            var center = new Vector2((minX + maxX) * 0.5f, (minY + maxY) * 0.5f);

            int width_in = Mathf.RoundToInt(maxX - minX);
            int height_in = Mathf.RoundToInt(maxY - minY);

            Data.Common.DZhenLie zl_in = null;
            if (data.zl != null)
            { zl_in = Tool.Copy.CopyData(data.zl); }
            // A new record is used when the mesh has no arrangement yet or the copy comes back
            // null; t and par then overwrite the type and parameter string.
            if (zl_in == null)
            { zl_in = new Data.Common.DZhenLie(); }
            zl_in.t = (int)t;
            zl_in.s = par;

            var info = new Data.Info.ZhenLieInfo(
             mlmng, zl_in, polygons, center, width_in, height_in);

            zhenlie_arr_line_path = info.GetPolygons(true);
        }

        /// <summary>
        /// Reports the curve kind of the line, treating a missing manager or line as straight.
        /// </summary>
        public Data.Common.EnumLineType GetLineOpenType()
        {
            if (mng == null)
            {
                return Data.Common.EnumLineType.straight;
            }
            var line = mng.line;
            if (line == null)
            {
                return Data.Common.EnumLineType.straight;
            }
            return line.type;
        }

        public int IGetPXWidth()
        {
            if (mng == null)
            {
                return 0;
            }
            return mng.GetPXWidth();
        }

        public int IGetPXHeight()
        {
            if (mng == null)
            {
                return 0;
            }
            return mng.GetPXHeight();
        }

        /// <summary>
        /// Position and reverse are read from the owning group here, while GetPXPos and GetReverse
        /// read them from the line manager; 0 and false when no group is found.
        /// </summary>
        public int IGetPXPos()
        {
            var par = GetPXGround();
            if (par == null)
            {
                return 0;
            }
            return par.GetPXPos();
        }

        public bool IGetReverse()
        {
            var par = GetPXGround();
            if (par == null)
            {
                return false;
            }
            return par.GetReverse();
        }

        /// <summary>
        /// Box selection tests against the line's own path points; null when there is no line.
        /// </summary>
        public override List<Vector2> GetKuangXuanBoundPath()
        {
            var line = GetLine();
            if (line == null) return null;
            return line.GetPaths();
        }

        /// <summary>
        /// Looks up a NewPlaneMeshKit through the manager's parent chain; null without a manager.
        /// </summary>
        public NewPlaneMeshKit IGetKit()
        {
            if (mng == null)
            {
                return null;
            }

            return mng.FindMngByParents<NewPlaneMeshKit>();
        }

        public bool ICheckCanMirrorRotate()
        {
            return true;
        }

        /// <summary>
        /// Appends this line's path points to points, creating the list when it is null; when the
        /// manager or its line is missing nothing is added and a null list stays null.
        /// </summary>
        public void IAddPoints(ref List<Vector2> points)
        {
            if (mng == null)
            {
                return;
            }
            if (mng.line == null)
            {
                return;
            }
            if (points == null) points = new List<Vector2>();
            var line = mng.line.GetPaths();
            if (line != null)
            {
                points.AddRange(line);
            }
        }

        /// <summary>
        /// Mirroring and rotating act on the parent mesh as a whole, not on this line alone.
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
        /// Rotates the parent mesh around c by a fixed 45 per call; nothing happens without a mesh.
        /// </summary>
        public void IRotate(Vector2 c)
        {
            var mesh = GetPXMesh();
            if (mesh == null)
            {
                return;
            }
            mesh.Rotate(c, 45);
        }

        public NewPlaneCustomPXMesh GetPXMesh()
        {
            if (mng == null)
            {
                return null;
            }
            return mng.FindMngByParents<NewPlaneCustomPXMesh>();
        }
        /// <summary>
        /// 获取组包装器
        /// </summary>
        /// <returns></returns>
        public NewPlaneCustomPXGroupOpenLineMng GetPXGround()
        {
            if (mng == null)
            {
                return null;
            }
            // Uses GetBelong rather than the FindMngByParents search used for the mesh; null
            // without a manager.
            return mng.GetBelong<NewPlaneCustomPXGroupOpenLineMng>();
        }

        private LineOpen GetLine()
        {
            if (mng == null)
            {
                return null;
            }
            return mng.line;
        }

        public override List<object> GetPrtObjs()
        {
            return new List<object>()
            {
                data,
            };
        }

        /// <summary>
        /// Redraws with a zero offset, so everything appears at its stored position.
        /// </summary>
        public override void InitInfo()
        {
            InitInfo(Vector2.zero);
        }

        /// <summary>
        /// Rebuilds every drawn primitive: it clears first, so a missing manager or line leaves the
        /// object empty. Control points for the curve kind are added first, then the line path,
        /// then mng.lastpaths with its arranged copies. dpos shifts what is drawn without changing
        /// the line data.
        /// </summary>
        private void InitInfo(Vector2 dpos)
        {
            Clear();
            if (mng == null)
            {
                return;
            }
            var line = GetLine();
            if (line == null)
            {
                return;
            }
            {
                int LineLineLineLine_W = 10; //控制点小点的大小
                int LineLineLineLine_R = 60;//控制点大点的大小 都是基于世界坐标系的值

                // 获取世界坐标系中的值并修正大小
                var wLength = Vector2.Distance(this.mng.line.start, this.mng.line.end);
                // The large control point size starts at 60, is capped at a quarter of the
                // start-to-end distance and has a floor of 5: a length of 100 gives 25, 400 keeps
                // 60, and 12 gives 3, which is raised to 5.
                var wTempR = Mathf.RoundToInt(wLength / 4);
                if (wTempR < LineLineLineLine_R) LineLineLineLine_R = wTempR;
                if (LineLineLineLine_R < 5) LineLineLineLine_R = 5;

                // Only arc, Bezier and sine lines get draggable control points; any other line
                // kind draws just its path.
                if (line is LineOpenArc)
                {
                    var arc = line as LineOpenArc;
                    if (arc != null)
                    {
                        //控制点
                        AddlCtrlFillPoint2D(GLDrawObjCtrlType.ctrl_openline_arc_node,
                          arc.node + dpos, LineLineLineLine_R, LineLineLineLine_W, GLDrawObjColorType.e_color_green200, GLDrawObjColorType.e_color_255_128_64_255, true, null);
                    }
                }
                else if (line is LineBezier)
                {
                    // A Bezier line also gets a thin guide polyline through start, both inner
                    // nodes and end, plus one control point for each inner node.
                    var bre = line as LineBezier;
                    if (bre != null)
                    {
                        //控制线
                        AddCtrlPathLine2D(GLDrawObjCtrlType.e_none,
                        new List<Vector2>
                        {
                            bre.start,
                            bre.node1,
                            bre.node2,
                            bre.end,
                        },
                            GLDrawObjColorType.e_color_green200, null, null, 2, null);
                        //控制点
                        AddlCtrlFillPoint2D(GLDrawObjCtrlType.ctrl_openline_bse_node1,
                            bre.node1 + dpos, LineLineLineLine_R, LineLineLineLine_W, GLDrawObjColorType.e_color_green200, GLDrawObjColorType.e_color_255_128_64_255, true, null);
                        AddlCtrlFillPoint2D(GLDrawObjCtrlType.ctrl_openline_bse_node2,
                            bre.node2 + dpos, LineLineLineLine_R, LineLineLineLine_W, GLDrawObjColorType.e_color_green200, GLDrawObjColorType.e_color_255_128_64_255, true, null);
                    }
                }
                else if (line is LineOpenSin)
                {
                    var sin = line as LineOpenSin;
                    if (sin != null)
                    {
                        //控制点
                        AddlCtrlFillPoint2D(GLDrawObjCtrlType.ctrl_openline_sin_node,
                          sin.node + dpos, LineLineLineLine_R, LineLineLineLine_W, GLDrawObjColorType.e_color_green200, GLDrawObjColorType.e_color_255_128_64_255, true, null);
                    }
                }

                // The line path is added after its control points and shifted by dpos.
                var path = line.GetPaths();
                if (path != null)
                {
                    AddPathLine2D(path, GLDrawObjColorType.e_color_black100, GLDrawObjColorType.e_color_255_128_64_100, null, 2, dpos);
                }

                // mng.lastpaths is drawn in a thicker style; when the parent mesh has arrangement
                // info, each arranged copy of it is added first in blue.
                path = mng.lastpaths;
                if (path != null)
                {
                    var pxtmpmng = mng.FindMngByParents<NewPlaneCustomPXMesh>();
                    if (pxtmpmng != null && pxtmpmng.GetZhenLieInfo() != null)
                    {
                        var paths = new List<List<Vector2>>() { path };
                        var ps = pxtmpmng.GetZhenLieInfo().GetZhenLie(paths, false);
                        for (int i = 0; i < ps.Count; i++)
                        {
                            AddPathLine2D(ps[i], null, GLDrawObjColorType.e_color_blue255, null, 8, dpos);
                        }
                    }

                    AddPathLine2D(path, GLDrawObjColorType.e_color_black255, GLDrawObjColorType.e_color_255_128_64_200, 15, 8, dpos);
                }
            }
        }

        /// <summary>
        /// Changes the line kind through the data object; false without data, otherwise the data's
        /// own result.
        /// </summary>
        public bool ChangeLineType(Data.Common.EnumLineType i)
        {
            if (data == null)
            {
                return false;
            }
            return data.ChangeLineType(i);
        }

        /// <summary>
        /// Node edits share one pattern: they need both a line and data, do nothing when the line
        /// is not the expected kind, move the node, write the line's new par_str into the data so
        /// the change is kept there, and redraw.
        /// </summary>
        public void ChangeArcLineNode(Vector2 w_point_mm)
        {
            var line = GetLine();
            if (line == null)
            {
                return;
            }
            if (data == null)
            { return; }

            var lineto = line as LineOpenArc;
            if (lineto == null)
            {
                return;
            }
            lineto.SetNode(w_point_mm);
            data.ChangeParString(lineto.par_str);
            InitInfo();
        }

        /// <summary>
        /// Same pattern, moving the first Bezier node.
        /// </summary>
        public void ChangeBezierLineNode1(Vector2 w_point_mm)
        {
            var line = GetLine();
            if (line == null)
            {
                return;
            }
            if (data == null)
            { return; }

            var lineto = line as LineBezier;
            if (lineto == null)
            {
                return;
            }
            lineto.SetNode1(w_point_mm);
            data.ChangeParString(lineto.par_str);
            InitInfo();
        }

        /// <summary>
        /// Same pattern, moving the second Bezier node.
        /// </summary>
        public void ChangeBezierLineNode2(Vector2 w_point_mm)
        {
            var line = GetLine();
            if (line == null)
            {
                return;
            }
            if (data == null)
            { return; }

            var lineto = line as LineBezier;
            if (lineto == null)
            {
                return;
            }
            lineto.SetNode2(w_point_mm);
            data.ChangeParString(lineto.par_str);
            InitInfo();
        }

        /// <summary>
        /// Same pattern, moving the sine line's node.
        /// </summary>
        public void ChangeSinLineNode(Vector2 w_point_mm)
        {
            var line = GetLine();
            if (line == null)
            {
                return;
            }
            if (data == null)
            { return; }

            var lineto = line as LineOpenSin;
            if (lineto == null)
            {
                return;
            }
            lineto.SetNode(w_point_mm);
            data.ChangeParString(lineto.par_str);
            InitInfo();
        }

        /// <summary>
        /// 控制点移动
        /// </summary>
        /// <param name="dpos">移动量</param>
        /// <param name="b_his">是否记录历史</param>
        public void Move(Vector2 dpos, bool b_his)
        {
            if (mng == null)
            {
                return;
            }
            // With b_his the move is applied to the manager and the object redrawn from the stored
            // line; without it nothing is stored and only the drawing is offset by dpos, so a
            // later InitInfo() draws it back at the stored position.
            if (b_his)
            {
                mng.Move(dpos);

                InitInfo();
            }
            else
            { InitInfo(dpos); }
        }

        /// <summary>
        /// Width and height come straight from the line manager, as in IGetPXWidth and
        /// IGetPXHeight.
        /// </summary>
        public int GetPXWidth()
        {
            if (mng == null)
            {
                return 0;
            }
            return mng.GetPXWidth();
        }

        public int GetPXHeight()
        {
            if (mng == null)
            {
                return 0;
            }
            return mng.GetPXHeight();
        }

        /// <summary>
        /// Unlike IGetReverse and IGetPXPos, these two read from the line manager, not from the
        /// owning group.
        /// </summary>
        public bool GetReverse()
        {
            if (mng == null) return false;
            return mng.GetReverse();
        }

        public int GetPXPos()
        {
            if (mng == null)
            {
                return 0;
            }
            return mng.GetPXPos();
        }

        /// <summary>
        /// Arrangement template bounds come from the NewPlaneCustomPXLineMng found among the
        /// parents; each of these four returns 0 when the manager or that parent is missing.
        /// </summary>
        public float GetBoundsMinXZhenLie()
        {
            if (mng == null) return 0;
            var tmpmng = mng.FindMngByParents<NewPlaneCustomPXLineMng>();
            if (tmpmng == null) return 0;
            return tmpmng.template_minx_zl;
        }

        public float GetBoundsMaxXZhenLie()
        {
            if (mng == null) return 0;
            var tmpmng = mng.FindMngByParents<NewPlaneCustomPXLineMng>();
            if (tmpmng == null) return 0;
            return tmpmng.template_maxx_zl;
        }

        public float GetBoundsMinYZhenLie()
        {
            if (mng == null) return 0;
            var tmpmng = mng.FindMngByParents<NewPlaneCustomPXLineMng>();
            if (tmpmng == null) return 0;
            return tmpmng.template_miny_zl;
        }

        public float GetBoundsMaxYZhenLie()
        {
            if (mng == null) return 0;
            var tmpmng = mng.FindMngByParents<NewPlaneCustomPXLineMng>();
            if (tmpmng == null) return 0;
            return tmpmng.template_maxy_zl;
        }

        /// <summary>
        /// 左右镜像
        /// </summary>
        /// <param name="center"></param>
        public void MirrorX(int center)
        {
            var mesh = GetPXMesh();
            if (mesh == null)
            {
                return;
            }
            mesh.MirrorX(center);
        }

        public void MirrorY(int center)
        {
            var mesh = GetPXMesh();
            if (mesh == null)
            {
                return;
            }
            mesh.MirrorY(center);
        }

        /// <summary>
        /// Deletion is delegated to the owning group's Delete; false when there is no manager or
        /// group.
        /// </summary>
        public bool Delete()
        {
            if (mng == null)
            {
                return false;
            }

            var pxmng = mng.GetBelong<NewPlaneCustomPXGroupOpenLineMng>();
            if (pxmng == null)
            {
                return false;
            }
            return pxmng.Delete();
        }

        /// <summary>
        /// PX type, width and height setters go to the parent mesh, while ChangePXReverse and
        /// SetPXPos go to the owning group; each returns false when its target is missing.
        /// </summary>
        public bool SetPXType(long id)
        {
            var mesh = GetPXMesh();
            if (mesh == null)
            {
                return false;
            }
            return mesh.SetPXType(id);
        }

        public bool SetPXWidth(int v)
        {
            var mesh = GetPXMesh();
            if (mesh == null)
            {
                return false;
            }
            return mesh.SetPXWidth(v);
        }

        public bool SetPXHeight(int v)
        {
            var mesh = GetPXMesh();
            if (mesh == null)
            {
                return false;
            }
            return mesh.SetPXHeight(v);
        }

        public bool ChangePXReverse(bool v)
        {
            var par = GetPXGround();
            if (par == null)
            {
                return false;
            }
            return par.ChangePXReverse(v);
        }

        public bool SetPXPos(int i)
        {
            var par = GetPXGround();
            if (par == null)
            {
                return false;
            }
            return par.SetPXPos(i);
        }
        #region 倒角

        /// <summary>
        /// Chamfer members forward to the line manager; without one the type is none, the parameter
        /// string is null and every check or change returns false.
        /// </summary>
        public Data.Common.ChamferingType IGetChamType()
        {
            if (mng == null) return Data.Common.ChamferingType.none;
            return mng.GetChamType();
        }

        public string IGetChamParameterString()
        {
            if (mng == null) return null;
            return mng.GetChamParameterString();
        }

        public bool ICheckIsNone()
        {
            if (mng == null) return false;
            return mng.CheckIsNone();
        }

        public bool ICheckIsArc()
        {
            if (mng == null) return false;
            return mng.CheckIsArc();
        }

        public bool ICheckIsUnArc()
        {
            if (mng == null) return false;
            return mng.CheckIsUnArc();
        }

        public bool ICheckIsCut()
        {
            if (mng == null) return false;
            return mng.CheckIsCut();
        }

        public bool ICheckIsOrthogonal()
        {
            if (mng == null) return false;
            return mng.CheckIsOrthogonal();
        }

        public bool ICheckCanCham()
        {
            if (mng == null) return false;
            return mng.CheckCanCham();
        }

        public bool ChangeChamferingType(Data.Common.ChamferingType t)
        {
            if (mng == null) return false;
            return mng.ChangeChamferingType(t);
        }

        public bool ChangeChamferingArcR(int i)
        {
            if (mng == null) return false;
            return mng.ChangeChamferingArcR(i);
        }

        public bool ChangeChamferingArcNum(int i)
        {
            if (mng == null) return false;
            return mng.ChangeChamferingArcNum(i);
        }

        public bool ChangeChamferingUnArcR(int i)
        {
            if (mng == null) return false;
            return mng.ChangeChamferingUnArcR(i);
        }

        public bool ChangeChamferingUnArcNum(int i)
        {
            if (mng == null) return false;
            return mng.ChangeChamferingUnArcNum(i);
        }

        public bool ChangeChamferingCutPL(int i)
        {
            if (mng == null) return false;
            return mng.ChangeChamferingCutPL(i);
        }

        public bool ChangeChamferingCutNL(int i)
        {
            if (mng == null) return false;
            return mng.ChangeChamferingCutNL(i);
        }

        public bool ChangeChamferingOrthogonalPL(int i)
        {
            if (mng == null) return false;
            return mng.ChangeChamferingOrthogonalPL(i);
        }

        public bool ChangeChamferingOrthogonalNL(int i)
        {
            if (mng == null) return false;
            return mng.ChangeChamferingOrthogonalNL(i);
        }
        #endregion
    }
}
