/*
 * Shows a pixel-pattern mesh (NewPlaneCustomPXMesh) in the 2D editor through the closed template
 * line of its line manager. InitInfo draws the array preview outlines, the template outline and
 * the drag handles, and the MngMove methods turn a dragged point into a new length, width or outer
 * size and then redraw. Geometry queries reach the line manager through mng.GetLineMng each time,
 * while the close-line record in data is read once from the mesh's CPlaneCustomPX in the
 * constructor. Array, mirror and rotate requests are forwarded to mng or the close-line manager;
 * some edit methods redraw themselves and others leave InitInfo to the caller.
 */
using System.Collections.Generic;
using System.Linq;
using Data.Common;
using Data.House;
using Data.Info;
using Tool;
using UnityEngine;

namespace GLDraw
{
    public class GLDrawObj2DPlaneCloseLinePX : GLDrawObj2D, IGLDrawObjPlaneCloseLinePX, IGLDrawObjZhenLie, IGLMirrorRoate
    {
        public NewPlaneCustomPXMesh mng { get; protected set; }
        public DPlaneCustomPXCloseLine data { get; protected set; }

        public GLDrawObj2DPlaneCloseLinePX(EditorControl2D cam, NewPlaneCustomPXMesh mng)
        {
            this.cam = cam;
            this.mng = mng;
            if (this.mng != null)
            {
                Data.House.Client.CPlaneCustomPX cdata = this.mng.GetDataRef<Data.House.Client.CPlaneCustomPX>();
                if (cdata != null)
                {
                    // data keeps the cl reference read here and is not re-read later, so
                    // ChangeLineType, ChangePXReverse and SetPXPos act on this record.
                    data = cdata.cl;
                }
            }
            
            // InitInfo reads everything through mng, so with a null mng it still runs and leaves
            // the drawing empty.
            InitInfo();
        }
        
        // 获取像素族谱的中心，只获取本类
        public override Vector2? GetObjCenterM2(List<GLDrawObj2D> list)
        {
            // Only GLDrawObj2DPlaneCloseLinePX entries count; other object kinds are ignored, and
            // null comes back when none of them has template points.
            if (list == null || list.Count == 0) return null;
            List<Vector2> points = new List<Vector2>();
            for (int i = 0; i < list.Count; i++)
            {
                GLDrawObj2DPlaneCloseLinePX n = list[i] as GLDrawObj2DPlaneCloseLinePX;
                if (n == null) continue;
                if (n.mng == null) continue;

                NewPlaneCustomPXCloseLineMng c_line = n.GetCloseLineMng();
                if (c_line == null) continue;
                if (c_line.template_line == null) continue;
                List<Vector2> ps = c_line.template_line.GetPaths();
                if (ps != null && ps.Count > 0)
                {
                    points.AddRange(ps);
                }
            }
            if (points.Count == 0) return null;
            // The center of all gathered template points is divided by 1000, so a center of (2500,
            // 1000) comes back as (2.5, 1).
            Vector2 center = GeometryHelper.GetCenter(points) / 1000f;
            points.Clear();
            points = null;
            return center;
        }

        // 获取像素族谱的位置size，只获取本类
        public override Vector2? GetObjSizeM2(List<GLDrawObj2D> list)
        {
            if (list == null || list.Count == 0) return null;
            List<Vector2> points = new List<Vector2>();
            for (int i = 0; i < list.Count; i++)
            {
                GLDrawObj2DPlaneCloseLinePX n = list[i] as GLDrawObj2DPlaneCloseLinePX;
                if (n == null) continue;
                if (n.mng == null) continue;
                NewPlaneCustomPXCloseLineMng c_line = n.GetCloseLineMng();
                if (c_line == null) continue;
                if (c_line.template_line == null) continue;
                List<Vector2> ps = c_line.template_line.GetPaths();
                if (ps != null && ps.Count > 0)
                {
                    points.AddRange(ps);
                }
            }
            if (points.Count == 0) return null;
            // Same gathering as the center, but for the bounds size: a 4000 by 1500 extent returns
            // (4, 1.5).
            Vector2 size = GeometryHelper.GetBoundsSize(points) / 1000f;
            points.Clear();
            points = null;
            return size;
        }

        // 判断是否可以移动像素族谱
        public override bool CheckCanMove()
        {
            return true;
        }

        public override DBase GetCDataObjsByData()
        {
            if (mng == null) return null;
            return mng.GetDataRef<Data.House.Client.CPlaneCustomPX>();
        }

        public bool ICheckCanZhenLie()
        {
            return true;
        }

        public bool IChangeZhenLie(ZhenLieType t, string par)
        {
            if (mng == null) return false;
            // The type and parameter string go to the mesh as one call, and its result is passed
            // back as the success flag.
            return mng.SetZhenLieAndParString(t, par);
        }

        public ZhenLieType IGetZhenLieType()
        {
            if (mng == null) return ZhenLieType.rect;

            Data.House.Client.CPlaneCustomPX cdata = mng.GetDataRef<Data.House.Client.CPlaneCustomPX>();
            if (cdata == null) return ZhenLieType.rect;
            if (cdata.zl == null) return ZhenLieType.rect;

            // The stored integer t is cast straight to ZhenLieType; rect is the fallback whenever
            // there is no mesh, record or array entry.
            return (ZhenLieType)cdata.zl.t;
        }

        public string IGetZhenLiePar()
        {
            if (mng == null) return "";

            Data.House.Client.CPlaneCustomPX cdata = mng.GetDataRef<Data.House.Client.CPlaneCustomPX>();
            if (cdata == null) return "";
            if (cdata.zl == null) return "";

            return cdata.zl.s;
        }

        /// <summary>
        /// Builds an array preview for t and par without writing them to the record; only
        /// zhenlie_arr_line_polygon is assigned, and the fill, triangle and path outputs stay as
        /// the caller passed them.
        /// </summary>
        public void IGetZhenlieDraw(ZhenLieType t, 
            string par, 
            ref List<List<Vector2>> zhenlie_arr_fill, 
            ref List<List<int>> zhenlie_arr_fill_ts, 
            ref List<List<Vector2>> zhenlie_arr_line_polygon, 
            ref List<List<Vector2>> zhenlie_arr_line_path)
        {
            if (mng == null) return;

            Data.House.Client.CPlaneCustomPX cdata = mng.GetDataRef<Data.House.Client.CPlaneCustomPX>();
            if (cdata == null) return;

            NewPlaneCustomPXCloseLineMng c_line = GetCloseLineMng();
            if (c_line == null) return;
            if (c_line.template_line == null) return;

            int minx = c_line.template_minx;
            int maxx = c_line.template_maxx;
            int miny = c_line.template_miny;
            int maxy = c_line.template_maxy;

            // The template bounds give the array origin and tile size: with minx 100, maxx 500,
            // miny 0 and maxy 200 the center is (300, 100) and the tile is 400 by 200.
            Vector2 center = new Vector2((minx + maxx) * 0.5f, (miny + maxy) * 0.5f);
            int width = Mathf.RoundToInt(maxx - minx);
            int height = Mathf.RoundToInt(maxy - miny);
            
            DZhenLie zl_m = null;
            // zl_m, not cdata.zl, receives the new t and s; it starts from Tool.Copy.CopyData of
            // the stored entry, or from a fresh DZhenLie when there is none.
            if (cdata.zl != null) zl_m = Tool.Copy.CopyData(cdata.zl);
            if (zl_m == null)zl_m = new DZhenLie();
            zl_m.t = (int)t;
            zl_m.s = par;
            
            
            // The single template path is the only polygon handed to ZhenLieInfo, so the preview
            // repeats just the outline.
            ZhenLieInfo info = new ZhenLieInfo(c_line, zl_m, 
                new List<List<Vector2>>() { c_line.template_line.GetPaths() },
                center, width, height);

            zhenlie_arr_line_polygon = info.GetPolygons(true);
        }

        public LineClose IGetLineClose()
        {
            NewPlaneCustomPXCloseLineMng c_line = GetCloseLineMng();
            if (c_line == null) return null;
            return c_line.template_line;
        }

        public EnumLineType IGetLineCloseType()
        {
            LineClose line_up = IGetLineClose();
            // A missing template line reads as straight.
            if (line_up == null) return EnumLineType.straight;

            return line_up.type;
        }

        public int IGetPXWidth()
        {
            if (mng == null) return 0;
            return mng.GetPXWidth();
        }

        public int IGetPXHeight()
        {
            if (mng == null) return 0;
            return mng.GetPXHeight();
        }

        public int IGetPXPos()
        {
            NewPlaneCustomPXCloseLineMng c_line = GetCloseLineMng();
            if (c_line == null) return 0;
            // The position index comes from the close-line manager, with 0 when there is none,
            // while IGetPXWidth and IGetPXHeight ask the mesh itself.
            return c_line.GetPXPos();
        }

        public bool IGetReverse()
        {
            NewPlaneCustomPXCloseLineMng c_line = GetCloseLineMng();
            if (c_line == null) return false;
            return c_line.GetReverse();
        }

        public override List<Vector2> GetKuangXuanBoundPolygon()
        {
            NewPlaneCustomPXCloseLineMng c_line = GetCloseLineMng();
            if (c_line == null) return null;
            LineClose line_up = c_line.template_line;
            if (line_up == null) return null;
            return line_up.GetPaths();
        }

        public NewPlaneMeshKit IGetKit()
        {
            if (mng == null) return null;
            return mng.FindMngByParents<NewPlaneMeshKit>();
        }

        public bool ICheckCanMirrorRotate()
        {
            return true;
        }

        public void IAddPoints(ref List<Vector2> points)
        {
            // points is created when null, so the caller gets a list back even when there is no
            // template line to add.
            if (points == null) points = new List<Vector2>();

            NewPlaneCustomPXCloseLineMng c_line = GetCloseLineMng();
            if (c_line == null) return;

            LineClose line = c_line.template_line;
            if (line == null) return;
            
            List<Vector2> ps = line.GetPaths();
            if (ps != null)
            {
                points.AddRange(ps);
            }
        }

        public void IMirrorX(int c)
        {
            MirrorX(c);
        }

        public void IMirrorY(int c)
        {
            MirrorY(c);
        }

        public void IRotate(Vector2 c)
        {
            NewPlaneCustomPXMesh pxMesh = GetPXMesh();
            if (pxMesh == null) return;
            
            // Each call passes the fixed value 45 to the mesh rotation around c, while the mirror
            // calls take an integer center; no redraw follows.
            pxMesh.Rotate(c, 45);
        }

        public NewPlaneCustomPXMesh GetPXMesh()
        {
            return mng;
        }

        private NewPlaneCustomPXLineMng GetLineMng()
        {
            if (mng == null) return null;
            return mng.GetLineMng();
        }
        public NewPlaneCustomPXCloseLineMng GetCloseLineMng()
        {
            // This is null when the mesh's line manager is not a NewPlaneCustomPXCloseLineMng,
            // which turns every close-line operation below into a no-op or a default.
            return GetLineMng() as NewPlaneCustomPXCloseLineMng;
        }

        public override List<object> GetPrtObjs()
        {
            // The identity list holds only data, and holds it even when it is null.
            return new List<object>()
            {
                data
            };
        }

        /// <summary>
        /// 初始化信息
        /// </summary>
        public override void InitInfo()
        {
            // A zero offset draws at the stored position; Move with b_his false uses the private
            // overload to draw at an offset instead.
            InitInfo(Vector2.zero);
        }
        
        private void InitInfo(Vector2 dpos)
        {
            Clear();
            if (GetLineMng() == null) return;
            // Each dictionary entry holds a list of polygon groups; every non-null ring in them is
            // drawn as an outline shifted by dpos, with no fill.
            Dictionary<int, List<List<List<Vector2>>>> dics = GetLineMng().template_dic_paths2_zl;
            if (dics != null)
            {
                
                foreach (var pair in dics)
                {
                    List<List<List<Vector2>>> zls = pair.Value;
                    if (zls == null) continue;
                    for (int j = 0; j < zls.Count; j++)
                    {
                        List<List<Vector2>> polygon = zls[j];
                        if (polygon == null) continue;
                        for (int k = 0; k < polygon.Count; k++)
                        {
                            if (polygon[k] != null)
                            {
                                // 预览使用的中间线
                                AddPolygonLine2D(polygon[k], 
                                    GLDrawObjColorType.e_color_black100,
                                    GLDrawObjColorType.e_color_blue255,
                                    null, 8, dpos);     
                            }
                        }
                    }
                }
            }

            NewPlaneCustomPXCloseLineMng c_line = GetLineMng() as NewPlaneCustomPXCloseLineMng;
            if (c_line == null) return;
            LineClose cline = c_line.template_line;
            if (cline == null) return;
            List<Vector2> ps = cline.GetPaths();
            if (ps != null)
            {
                // The template outline is added after the array previews and uses the same dpos,
                // so during a preview move all lines shift together.
                AddPolygonLine2D(ps, 
                    GLDrawObjColorType.e_color_black100, 
                    GLDrawObjColorType.e_color_255_128_64_200, 
                    15, 8, dpos);     
            }

            
            // 闭合线的控制点，需要加上偏移值
            int len = cline.length;// 长度就是y轴的尺寸
            int width = cline.width;// 宽度就是x轴的尺寸
            int rr_fill = 10;
            // The handle radius is one fifth of the larger of length and width, clamped to 5..60;
            // integer division happens before rounding, so length 2000 and width 1000 give 400 and
            // then 60, and length 20 gives 4 and then 5.
            int rr = Mathf.RoundToInt(Mathf.Max(len, width) / 5);
            if (rr < 5) rr = 5;// 进行限制
            if (rr > 60) rr = 60;
            // 中间位置边
            AddlCtrlFillPoint2D(GLDrawObjCtrlType.ctrl_closeline_width,
                cline.up + dpos, rr, rr_fill,
                GLDrawObjColorType.e_color_green200, 
                GLDrawObjColorType.e_color_255_128_64_255,
                true);
            AddlCtrlFillPoint2D(GLDrawObjCtrlType.ctrl_closeline_length,
                cline.left + dpos, rr, rr_fill,
                GLDrawObjColorType.e_color_red200, 
                GLDrawObjColorType.e_color_255_128_64_255, 
                true);

            // Only LineCloseWJX lines get a third handle, placed at po.
            if (cline is LineCloseWJX)// 外轮廓线
            {
                LineCloseWJX line_no = cline as LineCloseWJX;
                if (line_no != null)
                {
                    AddlCtrlFillPoint2D(GLDrawObjCtrlType.ctrl_closeline_jx_o,
                        line_no.po + dpos, rr, rr_fill,
                        GLDrawObjColorType.e_color_blue200, 
                        GLDrawObjColorType.e_color_255_128_64_255, 
                        true);
                }
            }
        }

        // 移动封闭线长度
        public void MngMoveCloseLineLength(Vector2 w_point_mm)
        {
            NewPlaneCustomPXCloseLineMng c_line = GetCloseLineMng();
            if (c_line == null) return;
            if (c_line.template_line == null) return;

            Vector2 p1 = c_line.template_line.up;
            Vector2 p2 = c_line.template_line.down;

            // The distance GetDistance reports for the dragged point against up and down is
            // doubled, so the handle sets half the size: a point 300 away gives a length of 600.
            int length = Mathf.RoundToInt(GeometryHelper.GetDistance(p1, p2, w_point_mm) * 2);
            c_line.ChangeCloseLineLength(length);
            InitInfo();
        }

        public void MngMoveCloseLineWidth(Vector2 w_point_mm)
        {
            NewPlaneCustomPXCloseLineMng c_line = GetCloseLineMng();
            if (c_line == null) return;
            if (c_line.template_line == null) return;

            Vector2 p1 = c_line.template_line.left;
            Vector2 p2 = c_line.template_line.right;

            // Width mirrors the length case but measures against left and right: a point 150 away
            // gives a width of 300.
            int width = Mathf.RoundToInt(GeometryHelper.GetDistance(p1, p2, w_point_mm) * 2);
            c_line.ChangeCloseLineWidth(width);
            InitInfo();
        }

        public void MngMoveCloseLineJX_O(Vector2 w_point_mm)
        {
            NewPlaneCustomPXCloseLineMng c_line = GetCloseLineMng();
            if (c_line == null) return;
            if (c_line.template_line == null) return;

            Vector2 p = c_line.template_line.center;

            // Unlike length and width, this value is the plain distance from the template center
            // and is not doubled: a point 250 away sets 250.
            int dis = Mathf.RoundToInt(Vector2.Distance(p, w_point_mm));
            c_line.ChangeCloseLineJX_O(dis);
            InitInfo();
        }
        
        /// <summary>
        /// 移动像素，b_his 为 false 时只做预览偏移
        /// </summary>
        public void Move(Vector2 dpos, bool b_his)
        {
            if (mng == null) return;
            // With b_his true the mesh itself moves and is redrawn at zero offset; otherwise only
            // the drawing shifts by dpos and the mesh keeps its place, so a later InitInfo() drops
            // the preview offset.
            if (b_his)
            {
                mng.Move(dpos);
                InitInfo();
            }
            else
            {
                // The offset is not stored anywhere, so each preview call passes the full offset
                // from the stored position, not a step.
                InitInfo(dpos);
            }
        }

        // 旋转点集 控制点法
        public void RotateByCtrlPoint(Vector2 w_point_mm)
        {
            if (mng == null) return;
            mng.RotateByCtrlPoint(w_point_mm);
            mng.Init();//重新计算投影数据
            InitInfo();//重新计算GLDraw数据
        }
        
        /// <summary>
        /// 获取阵列包围盒
        /// </summary>
        public float GetBoundsMinXZhenLie()
        {
            // The four array bounds return 0 when there is no close-line manager, which cannot be
            // told apart from a real bound of 0.
            NewPlaneCustomPXCloseLineMng c_line = GetCloseLineMng();
            if (c_line == null) return 0;
            return c_line.template_minx_zl;
        }
        
        /// <summary>
        /// 获取阵列包围盒
        /// </summary>
        public float GetBoundsMaxXZhenLie()
        {
            NewPlaneCustomPXCloseLineMng c_line = GetCloseLineMng();
            if (c_line == null) return 0;
            return c_line.template_maxx_zl;
        }
        
        /// <summary>
        /// 获取阵列包围盒
        /// </summary>
        public float GetBoundsMinYZhenLie()
        {
            NewPlaneCustomPXCloseLineMng c_line = GetCloseLineMng();
            if (c_line == null) return 0;
            return c_line.template_miny_zl;
        }
        
        /// <summary>
        /// 获取阵列包围盒
        /// </summary>
        public float GetBoundsMaxYZhenLie()
        {
            NewPlaneCustomPXCloseLineMng c_line = GetCloseLineMng();
            if (c_line == null) return 0;
            return c_line.template_maxy_zl;
        }

        public int GetPXWidth()
        {
            NewPlaneCustomPXCloseLineMng c_line = GetCloseLineMng();
            if (c_line == null) return 0;
            
            return c_line.GetPXWidth();
        }
        
        public int GetPXHeight()
        {
            NewPlaneCustomPXCloseLineMng c_line = GetCloseLineMng();
            if (c_line == null) return 0;
            
            return c_line.GetPXHeight();
        }

        public bool Delete()
        {
            NewPlaneCustomPXCloseLineMng c_line = GetCloseLineMng();
            if (c_line == null) return false;
            // Removal is left to the close-line manager; false means there was no manager or it
            // reported failure.
            return c_line.Delete();
        }

        public bool ChangeLineType(EnumLineType i)
        {
            if (data == null) return false;
            return data.ChangeLineType(i);
        }

        public bool ChangeCloseLineLength(int v)
        {
            if (mng == null) return false;
            NewPlaneCustomPXCloseLineMng c_line = GetCloseLineMng();
            if (c_line == null) return false;
            
            // The result is true once the manager exists, whatever the change did, and unlike
            // ChangeCloseLineAngle no InitInfo follows here.
            c_line.ChangeCloseLineLength(v);
            return true;
        }

        public bool ChangeCloseLineWidth(int v)
        {
            if (mng == null) return false;
            NewPlaneCustomPXCloseLineMng c_line = GetCloseLineMng();
            if (c_line == null) return false;
            
            c_line.ChangeCloseLineWidth(v);
            return true;
        }

        public bool ChangeCloseLineAngle(int v)
        {
            if (mng == null) return false;
            NewPlaneCustomPXCloseLineMng c_line = GetCloseLineMng();
            if (c_line == null) return false;
            
            c_line.ChangeCloseLineAngle(v);
            // Among the ChangeCloseLine methods only the angle change rebuilds the drawing itself.
            InitInfo();
            return true;
        }
        
        public bool ChangeCloseLineJX_O(int v)
        {
            if (mng == null) return false;
            NewPlaneCustomPXCloseLineMng c_line = GetCloseLineMng();
            if (c_line == null) return false;
            c_line.ChangeCloseLineJX_O(v);
            return true;
        }
        
        public bool ChangeCloseLineJX_ZDBX_Num(int v)
        {
            if (mng == null) return false;
            NewPlaneCustomPXCloseLineMng c_line = GetCloseLineMng();
            if (c_line == null) return false;
            c_line.ChangeCloseLineJX_ZDBX_Num(v);
            return true;
        }

        // 镜面
        public void MirrorX(int center)
        {
            if (mng == null) return;
            // The mirror goes through the mesh around the given coordinate, and the drawing is not
            // rebuilt here.
            mng.MirrorX(center);
        }
        public void MirrorY(int center)
        {
            if (mng == null) return;
            mng.MirrorY(center);
        }

        // 旋转
        public bool Rotate()
        {
            if (mng == null) return false;
            return mng.Rotate();
        }

        public bool SetPXType(long id)
        {
            if (mng == null) return false;
            // The pattern type, width and height are set on the mesh, while ChangePXReverse and
            // SetPXPos below act on data.
            return mng.SetPXType(id);
        }

        public bool SetPXWidth(int v)
        {
            if (mng == null) return false;
            return mng.SetPXWidth(v);
        }

        public bool SetPXHeight(int v)
        {
            if (mng == null) return false;
            return mng.SetPXHeight(v);
        }

        public bool ChangePXReverse(bool v)
        {
            if (data == null) return false;
            // Because this goes through data rather than mng, it still works when mng is null, as
            // long as data was found at construction.
            return data.ChangePXReverse(v);
        }

        public bool SetPXPos(int i)
        {
            if (data == null) return false;
            return data.SetPXPos(i);
        }
    }
}
