/*
 * Wraps one board area manager as a 2D drawable and rebuilds its drawing from the manager's
 * geometry. The constructor captures the manager, the area of its chamfered polygon and its data,
 * then InitInfo draws a triangle fill, an outline, drag handles for closed-line areas and an
 * anchor marker. Edits are forwarded to the manager, cast to the close or open subtype where
 * needed, and return false when the manager is missing or of the wrong kind. Move either redraws
 * with an offset to preview, leaving the manager untouched, or commits the offset through the
 * manager.
 */
using System.Collections.Generic;
using System.Linq;
using Custom.Data.Board;
using Custom.Helper;
using Custom.Mng.Board;
using UnityEngine;

namespace GLDraw
{
    public class GLDrawObj2DBoardAre : GLDrawObj2DBoard, IGLDrawObjBoardAre
    {
        /// <summary>
        /// Computed only in the constructor from the chamfered polygon; stays 0 when no manager is
        /// given, and Refrsh does not recompute it.
        /// </summary>
        public float area
        {
            get; protected set;
        }
        public Custom.Mng.Board.MngBoardAreaSingle mng
        {
            get; protected set;
        }
        /// <summary>
        /// Typed data reference taken from the manager in the constructor; null when the manager is
        /// null.
        /// </summary>
        public Custom.Data.Board.DataBoardAreaSingle data
        {
            get;
            protected set;
        }

        public GLDrawObj2DBoardAre(EditorControl2D cam, Custom.Mng.Board.MngBoardAreaSingle mng)
        {
            this.cam = cam;
            this.mng = mng;
            if (this.mng != null)
            {
                area = GeometryHelper.GetArea(this.mng.GetPolygonChamferMM());
                data = this.mng.GetDataRef<Custom.Data.Board.DataBoardAreaSingle>();
            }
            // Runs even without a manager, in which case InitInfo only clears.
            InitInfo();
        }

        /// <summary>
        /// Root areas are fixed in place; the same rule is repeated for copy and delete.
        /// </summary>
        public override bool CheckCanMove()
        {
            if (mng == null)
                return false;
            if (mng is MngBoardAreaSingleRoot)
                return false;
            return true;
        }
        public bool CheckCanCopy()
        {
            if (mng == null)
                return false;
            if (mng is MngBoardAreaSingleRoot)
                return false;
            return true;
        }
        public bool CheckCanDelete()
        {
            if (mng == null)
                return false;
            if (mng is MngBoardAreaSingleRoot)
                return false;
            return true;
        }
        /// <summary>
        /// Collects the last outline rings of every board-area object in the list, mapped to final
        /// positions, and returns the centre of their bounding box in metres. Objects of another
        /// type or without a manager are skipped; null comes back when nothing was gathered.
        /// </summary>
        public override Vector2? GetObjCenterM2(List<GLDrawObj2D> list)
        {
            if (list == null || list.Count == 0)
                return null;
            List<List<Vector2>> p2s = new List<List<Vector2>>();
            for (int i = 0; i < list.Count; i++)
            {
                GLDrawObj2DBoardAre scan = list[i] as GLDrawObj2DBoardAre;
                if (scan == null || scan.mng == null)
                    continue;
                var ss = DataPoint2ToLastPoint2MM(scan.mng, scan.mng.GetLastOutsMM());
                if (ss != null && ss.Count > 0)
                    p2s.AddRange(ss);
            }
            if (p2s.Count == 0 || p2s[0] == null || p2s[0].Count == 0)
                return null;
            float minx = p2s.Min(v => v.Min(vv => vv.x));
            float maxx = p2s.Max(v => v.Max(vv => vv.x));
            float miny = p2s.Min(v => v.Min(vv => vv.y));
            float maxy = p2s.Max(v => v.Max(vv => vv.y));
            // Millimetres become metres by dividing by 1000: x from 0 to 2000 and y from 0 to 1000
            // give (1, 0.5).
            Vector2 rv = 0.5f * new Vector2(minx + maxx, miny + maxy) / 1000;
            p2s.Clear();
            p2s = null;
            return rv;
        }
        /// <summary>
        /// Same gathering as GetObjCenterM2, but returns the bounding box extent in metres, so a
        /// box 2000 by 1000 mm gives (2, 1).
        /// </summary>
        public override Vector2? GetObjSizeM2(List<GLDrawObj2D> list)
        {
            if (list == null || list.Count == 0)
                return null;
            List<List<Vector2>> p2s = new List<List<Vector2>>();
            for (int i = 0; i < list.Count; i++)
            {
                GLDrawObj2DBoardAre scan = list[i] as GLDrawObj2DBoardAre;
                if (scan == null || scan.mng == null)
                    continue;
                var ss = DataPoint2ToLastPoint2MM(scan.mng, scan.mng.GetLastOutsMM());
                if (ss != null && ss.Count > 0)
                    p2s.AddRange(ss);
            }
            if (p2s.Count == 0 || p2s[0] == null || p2s[0].Count == 0)
                return null;
            float minx = p2s.Min(v => v.Min(vv => vv.x));
            float maxx = p2s.Max(v => v.Max(vv => vv.x));
            float miny = p2s.Min(v => v.Min(vv => vv.y));
            float maxy = p2s.Max(v => v.Max(vv => vv.y));
            Vector2 rv = new Vector2(maxx - minx, maxy - miny) / 1000;
            p2s.Clear();
            p2s = null;
            return rv;
        }
        /// <summary>
        /// Uses the chamfered polygon at its stored position, without any preview offset.
        /// </summary>
        public override List<Vector2> GetKuangXuanBoundPolygon()
        {
            if (mng == null)
                return null;
            return DataPoint2ToLastPoint2MM(mng, mng.GetPolygonChamferMM());
        }
        public override List<object> GetPrtObjs()
        {
            return new List<object> { data };
        }
        public override Data.Common.DBase GetCDataObjsByData()
        {
            return data;
        }

        /// <summary>
        /// A zero offset draws the area where its data currently places it.
        /// </summary>
        public override void InitInfo()
        {
            InitInfo(Vector2.zero);
        }
        /// <summary>
        /// Clear comes first so each call replaces the previous geometry instead of adding to it.
        /// The offset is applied in data millimetres before mapping, which lets a drag preview show
        /// the moved shape without changing the manager.
        /// </summary>
        void InitInfo(Vector2 data_dpos_mm)
        {
            Clear();
            if (mng == null)
                return;

            //绘制一个三角剖分表面
            var p2s = mng.GetTrianglesPointsMM();
            if (p2s != null)
            {
                var points = new List<Vector2>();
                for (int i = 0; i < p2s.Count; i++)
                {
                    // Order is kept because the triangle indices from GetTrianglesIndexs refer to
                    // positions in this list.
                    points.Add(DataPoint2ToLastPoint2MM(mng, p2s[i] + data_dpos_mm));
                }
                AddFill2D(points, mng.GetTrianglesIndexs());
            }

            //绘制一个大致三角剖分的边线
            if (CheckHaveAreaCli())
            {
                var pg = DataPoint2ToLastPoint2MM(mng, mng.GetLastOutsMM(), data_dpos_mm);
                if (pg != null)
                    for (int i = 0; i < pg.Count; i++)
                    {
                        if (pg[i] == null)
                            continue;
                        AddPolygonLine2D(pg[i], GLDrawObjColorType.e_color_black255, GLDrawObjColorType.e_color_white_255_128_64_change, null, 4);
                    }

            }
            else
            {
                var pg = DataPoint2ToLastPoint2MM(mng, mng.GetPolygonChamferMM(), data_dpos_mm);
                if (pg != null)
                    AddPolygonLine2D(pg, GLDrawObjColorType.e_color_black255, GLDrawObjColorType.e_color_white_255_128_64_change, null, 4);
            }

            //扩展选框
            if (!mng.CheckHaveAreaCli() && (mng as MngBoardAreaSingleClose) is MngBoardAreaSingleClose mngClose && mngClose != null)
            {
                Vector2? ctrl_length = mngClose.GetCtrlLenthPointDataMM();
                Vector2? ctrl_width = mngClose.GetCtrlWidthPointDataMM();
                Vector2? ctrl_jx = mngClose.GetCtrlWJXOPointDataMM();
                int max = 10;
                int between = 30;
                if (ctrl_length != null)
                {
                    Vector2 scan_b = DataPoint2ToLastPoint2MM(mng, ctrl_length.Value + data_dpos_mm);
                    AddlCtrlFillPoint2DScreen(GLDrawObjCtrlType.ctrl_closeline_length, scan_b, between, max, GLDrawObjColorType.e_color_red100, GLDrawObjColorType.e_color_255_128_64_255);
                }
                if (ctrl_width != null)
                {
                    Vector2 scan_b = DataPoint2ToLastPoint2MM(mng, ctrl_width.Value + data_dpos_mm);
                    AddlCtrlFillPoint2DScreen(GLDrawObjCtrlType.ctrl_closeline_width, scan_b, between, max, GLDrawObjColorType.e_color_green100, GLDrawObjColorType.e_color_255_128_64_255);
                }
                // The third handle depends on the line type rather than on whether its control
                // point was found.
                if (mngClose.GetCloseLineType() == Data.Common.EnumLineType.lineclose_wjx)
                {
                    Vector2 scan_b = DataPoint2ToLastPoint2MM(mng, ctrl_jx.Value + data_dpos_mm);
                    AddlCtrlFillPoint2DScreen(GLDrawObjCtrlType.ctrl_closeline_jx_o, scan_b, between, max, GLDrawObjColorType.e_color_blue100, GLDrawObjColorType.e_color_255_128_64_255);
                }
            }
            //绘制锚点
            DataBoardAreaSingleClose v = data as DataBoardAreaSingleClose;
            // The anchor is drawn from a copy whose centre offsets are set to 0, so the marker
            // sits at the evaluated anchor base while the stored data keeps its offsets.
            if (v != null && v.c != null && v.c.x != null && v.c.y != null)
            {
                var c = Tool.Copy.CopyData<DataBoardAreaSingleClose>(v);
                c.c.x.SetD(0);
                c.c.y.SetD(0);
                // Board parameters from the nearest MngBoard ancestor are needed to evaluate the
                // described coordinates.
                var scan = HelperBoardAnchorNode.GetDescribeVector2(c.c.x, c.c.y, GetBoardParsDic());
                AddlCtrlFillPointAnchor2DScreen(GLDrawObjCtrlType.on_ctrl_point_anchor, scan, 80, GLDrawObjColorType.e_color_yellow100, GLDrawObjColorType.e_color_yellow100);
                AddCtrllLine2DPointAnchorScreen(GLDrawObjCtrlType.on_ctrl_point_anchor, scan, 80, GLDrawObjColorType.e_color_green200, GLDrawObjColorType.e_color_yellow255, null, 2);
            }
        }

        /// <summary>
        /// Manager data is rebuilt by InitDataSelf then InitDataLast before InitInfo, so the redraw
        /// reads whatever those calls produce.
        /// </summary>
        public void Refrsh()
        {
            if (mng == null)
                return;
            mng.InitDataSelf();
            mng.InitDataLast();
            InitInfo();
        }
        /// <summary>
        /// Root areas and a missing manager both report false without asking the manager.
        /// </summary>
        public bool CtrlDelete()
        {
            if (!CheckCanDelete())
                return false;
            if (mng == null)
                return false;
            return mng.CtrlDelete();
        }
        public bool CtrlSetOffsetCutType(CustomBoradAreaFillType t)
        {
            if (mng == null)
                return false;
            return mng.CtrlSetOffsetCutType(t);
        }
        public bool CtrlSetOffsetCutPars(string k, DataBoardValueFloatDescribeGroup v)
        {
            if (mng == null)
                return false;
            return mng.CtrlSetOffsetCutPars(k, v);
        }

        /// <summary>
        /// These three operations only apply to MngBoardAreaSingleClose managers and report false
        /// for any other kind.
        /// </summary>
        public bool CtrlChangeCloseLineType(Data.Common.EnumLineType t)
        {
            if (mng == null)
                return false;
            MngBoardAreaSingleClose mngc = mng as MngBoardAreaSingleClose;
            if (mngc == null)
                return false;
            return mngc.CtrlChangeCloseLineType(t);
        }
        public bool CtrlSetCenter(DataBoardNodeNoChamfer v)
        {
            if (mng == null)
                return false;
            MngBoardAreaSingleClose mngc = mng as MngBoardAreaSingleClose;
            if (mngc == null)
                return false;
            return mngc.CtrlSetCenter(v);
        }
        public bool CtrlSetLineClosePars(string k, DataBoardValueFloatDescribeGroup v)
        {
            if (mng == null)
                return false;
            MngBoardAreaSingleClose mngc = mng as MngBoardAreaSingleClose;
            if (mngc == null)
                return false;
            return mngc.CtrlSetLineClosePars(k, v);
        }

        /// <summary>
        /// Chamfer operations only apply to MngBoardAreaSingleOpen managers and report false
        /// otherwise.
        /// </summary>
        public bool CtrlChangeChamferingType(Data.Common.ChamferingType t)
        {
            if (mng == null)
                return false;
            MngBoardAreaSingleOpen mngc = mng as MngBoardAreaSingleOpen;
            if (mngc == null)
                return false;
            return mngc.CtrlChangeChamferingType(t);
        }
        public bool CtrlSetChamferingPars(string k, DataBoardValueFloatDescribeGroup v)
        {
            if (mng == null)
                return false;
            MngBoardAreaSingleOpen mngc = mng as MngBoardAreaSingleOpen;
            if (mngc == null)
                return false;
            return mngc.CtrlSetChamferingPars(k, v);
        }

        public CustomBoradAreaFillType GetBoardOffsetFillType()
        {
            // Without a manager the fill type falls back to e_fill.
            if (mng == null)
                return CustomBoradAreaFillType.e_fill;
            return mng.GetOffsetFillType();
        }
        public List<DataBoardSingleParDescribe> GetBoardOffsetFillPars()
        {
            if (mng == null)
                return null;
            return mng.GetBoardOffsetFillPars();
        }
        public bool CheckIsLineClose()
        {
            return (mng as MngBoardAreaSingleClose) != null;
        }
        public Data.Common.EnumLineType GetLineCloseType()
        {
            MngBoardAreaSingleClose mngc = mng as MngBoardAreaSingleClose;
            // Non-closed managers report lineclose_rect as a default, so callers should check
            // CheckIsLineClose first.
            if (mngc == null)
                return Data.Common.EnumLineType.lineclose_rect;
            return mngc.GetCloseLineType();
        }
        public List<DataBoardSingleParDescribe> GetLineClosePars()
        {
            MngBoardAreaSingleClose mngc = mng as MngBoardAreaSingleClose;
            if (mngc == null)
                return null;
            return mngc.GetCloseLinePars();
        }


        public bool CheckCanChamfierType()
        {
            return (mng as MngBoardAreaSingleOpen) != null;
        }
        public Data.Common.ChamferingType GetChamfierType()
        {
            MngBoardAreaSingleOpen mngc = mng as MngBoardAreaSingleOpen;
            // Non-open managers report ChamferingType.none; the values come from the first chamfer
            // the manager returns.
            if (mngc == null)
                return Data.Common.ChamferingType.none;
            return mngc.GetFirstChamfierType();
        }
        public List<DataBoardSingleParDescribe> GetChamferPars()
        {
            MngBoardAreaSingleOpen mngc = mng as MngBoardAreaSingleOpen;
            if (mngc == null)
                return null;
            return mngc.GetFirstChamferPars();
        }
        /// <summary>
        /// Returns the parameter dictionary of the nearest MngBoard ancestor, or null when there is
        /// no manager or no such ancestor.
        /// </summary>
        public Dictionary<string, float> GetBoardParsDic()
        {
            if (mng == null)
                return null;
            var mngC = mng.FindMngByParents<Custom.Mng.Board.MngBoard>();
            if (mngC == null)
                return null;
            return mngC.GetDicPars();
        }
        public bool CheckHaveAreaCli()
        {
            if (mng == null)
                return false;
            return mng.CheckHaveAreaCli();
        }
        /// <summary>
        /// With b_his false only the drawing is rebuilt at the offset as a preview; with b_his true
        /// the offset is committed through CtrlMoveMM and no redraw happens here. Root areas ignore
        /// both.
        /// </summary>
        public void Move(Vector2 data_dpos_mm, bool b_his)
        {
            if (!CheckCanMove())
                return;
            if (!b_his)
            {
                //移动图片
                InitInfo(data_dpos_mm);
            }
            else
            {
                if (mng == null)
                    return;

                float x = data_dpos_mm.x;
                float y = data_dpos_mm.y;
                mng.CtrlMoveMM(x, y);
            }
        }
        /// <summary>
        /// Handle drags pass the mouse position in data millimetres; areas that are not closed-line
        /// ignore them.
        /// </summary>
        public void MoveCtrlPointLength(Vector2 data_mouse_pos_mm)
        {
            MngBoardAreaSingleClose mngc = mng as MngBoardAreaSingleClose;
            if (mngc == null)
                return;
            mngc.MoveCtrlPointLength(data_mouse_pos_mm);
        }
        public void MoveCtrlPointWidth(Vector2 data_mouse_pos_mm)
        {
            MngBoardAreaSingleClose mngc = mng as MngBoardAreaSingleClose;
            if (mngc == null)
                return;
            mngc.MoveCtrlPointWidth(data_mouse_pos_mm);
        }
        public void MoveCtrlPointWJXO(Vector2 data_mouse_pos_mm)
        {
            MngBoardAreaSingleClose mngc = mng as MngBoardAreaSingleClose;
            if (mngc == null)
                return;
            mngc.MoveCtrlPointWJXO(data_mouse_pos_mm);
        }

        /// <summary>
        /// Returns the manager's copy shifted by the offset, or null for root areas or a missing
        /// manager.
        /// </summary>
        public DataBoardAreaSingle Copy(Vector2 data_dpos_mm)
        {
            if (!CheckCanCopy())
                return null;
            if (mng == null)
                return null;

            float x = data_dpos_mm.x;
            float y = data_dpos_mm.y;
            return mng.Copy(x, y);
        }
        /// <summary>
        /// Re-expresses the area centre relative to a new anchor. The anchor copy is evaluated with
        /// zero offsets (pos1) and the current centre is evaluated as stored (pos2); their
        /// difference becomes the copy's offsets, which are then assigned to the centre. For
        /// example, a centre at (500,300) and an anchor base at (200,100) give offsets (300,200),
        /// so the centre keeps its position. The passed anchor is not modified because only its
        /// copy is changed.
        /// </summary>
        public void SetAnchor(DataBoardAnchorPoint anchor)
        {
            DataBoardAreaSingleClose xxc = data as DataBoardAreaSingleClose;
            // Only closed-line data with both centre coordinates present can be re-anchored;
            // anything else returns without change.
            if (xxc == null || xxc.c == null || xxc.c.x == null || xxc.c.y == null)
                return;
            var copyPoint = Tool.Copy.CopyData<DataBoardAnchorPoint>(anchor);
            copyPoint.x.SetD(0);
            copyPoint.y.SetD(0);
            var pos1 = HelperBoardAnchorNode.GetDescribeVector2(copyPoint, GetBoardParsDic());
            var pos2 = HelperBoardAnchorNode.GetDescribeVector2(xxc.c.x, xxc.c.y, GetBoardParsDic());
            var scan = pos2 - pos1;
            copyPoint.x.SetD(scan.x);
            copyPoint.y.SetD(scan.y);
            xxc.c.SetX(copyPoint.x);
            xxc.c.SetY(copyPoint.y);
            UnityEngine.Debug.Log(pos2);
        }
    }
}
