/*
 * Wraps one board area manager as a 3D draw object and exposes its fill, closed-line and chamfer
 * settings to the editor. The constructor caches the area's chamfered polygon area in mm and its
 * data reference. InitInfo only clears the drawn shapes. DrawOutLine and InitTs are private
 * builders. DrawOutLine draws a closed outline at two heights with vertical edges between them.
 * InitTs builds mesh data for the area's outlines and holes within the board thickness, plus extra
 * pieces at sharp corners. The Ctrl and Get methods cast mng to MngBoardAreaSingleClose or
 * MngBoardAreaSingleOpen and return false or a default value when the type does not match.
 */
using Custom.Data.Board;
using Custom.Helper;
using Custom.Mng.Board;
using Data.Common;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GLDraw
{
    public class GLDrawObj3DBoardAre : GLDrawObj3D, IGLDrawObjBoardAre
    {
        public float area { get; protected set; }
        public MngBoardAreaSingle mng { get; protected set; }
        public DataBoardAreaSingle data { get; protected set; }
        public GLDrawObj3DBoardAre(EditorControl3D cam, MngBoardAreaSingle mng)
        {
            this.cam = cam;
            this.mng = mng;
            if (this.mng != null)
            {
                // The area is computed once here; nothing in this class recomputes it when the
                // manager's polygon changes.
                area = GeometryHelper.GetArea(this.mng.GetPolygonChamferMM());
                data = this.mng.GetDataRef<DataBoardAreaSingle>();
            }
            InitInfo();
        }
        public override List<object> GetPrtObjs()
        {
            return new List<object>() { data };
        }
        public override bool CheckSelf(Transform m)
        {
            if (m == null || mng == null)
            {
                return false;
            }
            // The manager's own transform matches directly; other transforms are checked with
            // CheckSelfOrChild against the manager's transform.
            if (m == mng.transform)
            {
                return true;
            }
            return CheckSelfOrChild(m.transform, this.mng.transform);
        }
        public override void InitInfo()
        {
            // Both offsets are zero here, and the private overload does not use them.
            InitInfo( Vector2.zero,  Vector2.zero);
        }

        private void InitInfo(Vector2 dpos,Vector2 dpos_xf)
        {
            Clear();
            
        }
        private void DrawOutLine(MngBoard board, List<List<Vector2>> target, float y_mm_min, float y_mm_max)
        {
            if (target == null)
            {
                return;
            }
            for (int i = 0; i < target.Count; i++)
            {
                DrawOutLine(board, target[i], y_mm_min, y_mm_max);
            }
        }
        private void DrawOutLine(MngBoard board, List<Vector2> target, float y_mm_min, float y_mm_max)
        {
            // A path needs at least three points to form a closed outline; shorter ones are
            // skipped.
            if (board == null || target == null 
                || target.Count < 3)
            {
                return;
            }
            // A copy is closed by repeating the first point, so the caller's list is not changed.
            List<Vector2> pol = new List<Vector2>();
            pol.AddRange(target);
            pol.Add(target[0]);
            target = pol;

            // Both rings come from the same closed list, so l1[i] and l2[i] are the same outline
            // point at the two heights.
            List<Vector3> l1 = board.Vector2ToVector3(target, y_mm_min);
            List<Vector3> l2 = board.Vector2ToVector3(target, y_mm_max);
            AddPathLine3D(l1,
                GLDrawObjColorType.e_color_black255,
                GLDrawObjColorType.e_color_white_255_128_64_change,
                null, 2);
            AddPathLine3D(l2,
                GLDrawObjColorType.e_color_black255,
                GLDrawObjColorType.e_color_white_255_128_64_change,
                null, 2);
            // One vertical edge is drawn per ring point, including the repeated closing point, so
            // the first corner's edge is drawn twice.
            for (int i = 0; i < l1.Count; i++)
            {
                Vector3 v1 = l1[i];
                Vector3 v2 = l2[i];
                AddPathLine3D(new List<Vector3>() { v1, v2},
                GLDrawObjColorType.e_color_black255,
                GLDrawObjColorType.e_color_white_255_128_64_change,
                null, 2);
            }
        }

        private void InitTs(
            MngBoard board,
            MngBoardAreaSingle area,
            List<List<Vector2>> jiemians,
            List<List<Vector2>> fk_jiemians,
            ref List<Vector3> vss, ref List<int> tss, ref List<Vector2> uvss)
        {
            // Hole areas produce no mesh of their own; only outer areas build geometry here.
            if (board == null || area == null || area.CheckIsHole())
            {
                return;
            }

            var os = area.GetLastOutsMM();
            var hs = area.GetLastHolesMM();
            if (os == null || hs == null)
            {
                return;
            }
            List<List<Vector2>> lpols = new List<List<Vector2>>();

            if (hs != null)
            {
                lpols.AddRange(os);
            }
            if (hs != null)
            {
                lpols.AddRange(hs);
            }
            // Outer paths and holes are converted together, so they share the same coordinate
            // change and reversal.
            lpols = board.DataPoint2ToLastPoint2MM(lpols);

            board.TakeDataPolToLastPolReverse(ref lpols);//相反


            // The solid spans the board's centred thickness minus the two cut offsets. With
            // thickness 18, back offset 2 and forward offset 3, d_min is -7 and d_max is 6.
            float d_h = board.GetThicknessMM() / 2f;
            float d_min = -d_h + area.GetOffsetCutBackMM();
            float d_max = d_h - area.GetOffsetCutForwardMM();
            // When the offsets use up the whole thickness, nothing remains to build and the
            // outputs stay unchanged.
            if (d_max <= d_min)
            {
                return;
            }
            for (int i = 0; i < lpols.Count; i++)
            {
                List<Vector2> cp = lpols[i];
                {
                    if (cp.Count >= 2)
                    {
                        List<Vector2> newps = new List<Vector2>();
                        newps.AddRange(cp);
                        // Repeating the first point closes the path, which the guide points below
                        // depend on.
                        newps.Add(cp[0]);

                        // The path is placed at the back height d_min, and its order is reversed
                        // before the sweep.
                        List<Vector3> ll = board.Vector2ToVector3(newps, d_min);
                        {
                            ll.Reverse();
                        }

                        // Guide points for the end caps. The path is closed, so both caps sit on
                        // the seam and take the seam neighbours as guides.
                        Vector3 dir_g0 = (ll[ll.Count - 2]);
                        Vector3 dir_g1 = (ll[1]);
                        List<Vector3> vmds = new List<Vector3>();
                        List<int> tmds = new List<int>();
                        List<Vector2> uvmds = new List<Vector2>();
                        // jiemians and fk_jiemians are passed unchanged to the sweep along the
                        // path, with the board's forward direction as reference.
                        HelperPathMesh.GetMeshData(
                            ll, jiemians, fk_jiemians,
                            board.GetForward(),
                            dir_g0,
                            dir_g1,
                            ref vmds, ref tmds, ref uvmds);
                        {
                            // vc is the vertex count before appending. It is passed to AddNumber
                            // with this piece's indices so the merged index list points at this
                            // piece's vertices, placed after those of earlier pieces.
                            int vc = vss.Count;
                            vss.AddRange(vmds);
                            tss.AddRange(tmds.AddNumber(vc));
                            uvss.AddRange(uvmds);
                        }
                        // The same mesh is moved in place by forward × (d_max − d_min), 13 mm in
                        // the example above, so the second copy sits at the front height. It
                        // reuses the same triangles and UVs.
                        HelperGeo.Move(board.GetForward()* (-d_min+ d_max), ref vmds);
                        {
                            int vc = vss.Count;
                            vss.AddRange(vmds);
                            tss.AddRange(tmds.AddNumber(vc));
                            uvss.AddRange(uvmds);
                        }
                    }
                }
            }
            for (int i = 0; i < lpols.Count; i++)
            {
                List<Vector2> cp = lpols[i];
                // Corner pieces need a true polygon, so paths of two points are skipped here
                // though they were swept above.
                if (cp.Count > 2)
                {
                    for (int j = 0; j < cp.Count; j++)
                    {
                        //混合面
                        Vector2 dir_front = cp[(j - 1 + cp.Count) % cp.Count];
                        // Indices wrap around the path, so the first point uses the last point as
                        // its previous neighbour and the last point uses the first as its next.
                        Vector2 dir_now = cp[j];
                        Vector2 dir_back = cp[(j + 1) % cp.Count];
                        Vector2 dir1 = (dir_front - dir_now).normalized;
                        Vector2 dir2 = (dir_back - dir_now).normalized;
                        // Angles under 130 degrees count as sharp corners. A right-angle corner
                        // (90) gets a filler piece, while a nearly straight one (170) does not.
                        float angle = Vector2.Angle(dir1, dir2);
                        if (angle < 130)
                        {

                            // The sum of the two unit edge directions points along the corner's
                            // bisector. Its sign is flipped depending on the turn direction
                            // measured by HelperGeo.AngleFromTo.
                            Vector3 xiangliang = board.Vector2ToVector3((dir1+ dir2).normalized);
                            Vector3 wz = board.Vector2ToVector3(dir_now, d_max);
                            Vector3 wz1 = board.Vector2ToVector3(dir_now, d_min);
                            if (HelperGeo.AngleFromTo(dir1, dir2) < 180)
                            {
                                xiangliang = -xiangliang;
                            }

                            List<Vector3> vmds = new List<Vector3>();
                            List<int> tmds = new List<int>();
                            List<Vector2> uvmds = new List<Vector2>();
                            // The piece is a two-point path through the board thickness at the
                            // corner. Each guide point extends the segment past its end by the
                            // segment's own length, so both caps line up with the segment.
                            HelperPathMesh.GetMeshData(
                                new List<Vector3>() { wz, wz1},
                                jiemians, fk_jiemians,
                                xiangliang,
                                wz+ (wz- wz1),
                                wz1+ (wz1 - wz),
                                ref vmds, ref tmds, ref uvmds);
                            {
                                int vc = vss.Count;
                                vss.AddRange(vmds);
                                tss.AddRange(tmds.AddNumber(vc));
                                uvss.AddRange(uvmds);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 设置补齐
        /// </summary>
        public bool CtrlSetOffsetCutType(CustomBoradAreaFillType t)
        {
            if (mng == null)
            {
                return false;
            }
            // Returns false only when there is no manager; otherwise the manager's result is
            // returned.
            return mng.CtrlSetOffsetCutType(t);
        }

        public bool CtrlSetOffsetCutPars(string k, DataBoardValueFloatDescribeGroup v)
        {
            if (mng == null)
            {
                return false;
            }
            return mng.CtrlSetOffsetCutPars(k, v);
        }

        /// <summary>
        /// 边线类型
        /// </summary>
        public bool CtrlChangeCloseLineType(EnumLineType t)
        {
            if (mng == null)
            {
                return false;
            }
            // Closed-line settings exist only on MngBoardAreaSingleClose, so any other manager
            // type returns false.
            MngBoardAreaSingleClose _mng = mng as MngBoardAreaSingleClose;
            if (_mng == null)
            {
                return false;
            }
            return _mng.CtrlChangeCloseLineType(t);
        }
        public bool CtrlSetCenter(DataBoardNodeNoChamfer v)
        {
            if (mng == null)
            {
                return false;
            }
            MngBoardAreaSingleClose _mng = mng as MngBoardAreaSingleClose;
            if (_mng == null)
            {
                return false;
            }
            return _mng.CtrlSetCenter(v);
        }
        public bool CtrlSetLineClosePars(string k, DataBoardValueFloatDescribeGroup v)
        {
            if (mng == null)
            {
                return false;
            }
            MngBoardAreaSingleClose _mng = mng as MngBoardAreaSingleClose;
            if (_mng == null)
            {
                return false;
            }
            return _mng.CtrlSetLineClosePars(k, v);
        }

        /// <summary>
        ///修改倒角类型
        /// </summary>
        public bool CtrlChangeChamferingType(ChamferingType t)
        {
            if (mng == null)
            {
                return false;
            }
            // Chamfer settings exist only on MngBoardAreaSingleOpen. Other managers report
            // failure, and GetChamfierType reports none for them.
            MngBoardAreaSingleOpen _mng = mng as MngBoardAreaSingleOpen;
            if (_mng == null)
            {
                return false;
            }
            return _mng.CtrlChangeChamferingType(t);
        }

        public bool CtrlSetChamferingPars(string k, DataBoardValueFloatDescribeGroup v)
        {
            if (mng == null)
            {
                return false;
            }
            MngBoardAreaSingleOpen _mng = mng as MngBoardAreaSingleOpen;
            if (_mng == null)
            {
                return false;
            }
            return _mng.CtrlSetChamferingPars(k, v);
        }
        public CustomBoradAreaFillType GetBoardOffsetFillType()
        {
            if (mng == null)
            {
                // Without a manager the fill type defaults to e_fill, so callers still get a valid
                // value.
                return CustomBoradAreaFillType.e_fill;
            }
            return mng.GetOffsetFillType();
        }

        public List<DataBoardSingleParDescribe> GetBoardOffsetFillPars()
        {
            if (mng == null)
            {
                return null;
            }
            return mng.GetBoardOffsetFillPars();
        }
        public bool CheckIsLineClose()
        {
            return (mng as MngBoardAreaSingleClose) != null;
        }
        public EnumLineType GetLineCloseType()
        {
            MngBoardAreaSingleClose _mng = mng as MngBoardAreaSingleClose;
            if (_mng == null)
            {
                // Areas that are not closed-line managers report lineclose_rect as their default
                // type.
                return EnumLineType.lineclose_rect;
            }
            return _mng.GetCloseLineType();
        }
        public List<DataBoardSingleParDescribe> GetLineClosePars()
        {
            MngBoardAreaSingleClose _mng = mng as MngBoardAreaSingleClose;
            if (_mng == null)
            {
                return null;
            }
            return _mng.GetCloseLinePars();
        }
        public bool CheckCanChamfierType()
        {
            return (mng as MngBoardAreaSingleOpen) != null;
        }

        public ChamferingType GetChamfierType()
        {
            MngBoardAreaSingleOpen _mng = mng as MngBoardAreaSingleOpen;
            if (_mng == null)
            {
                return ChamferingType.none;
            }
            // Only the first chamfer's type and parameters are reported, even for areas that may
            // have several.
            return _mng.GetFirstChamfierType();
        }
        public List<DataBoardSingleParDescribe> GetChamferPars()
        {
            MngBoardAreaSingleOpen _mng = mng as MngBoardAreaSingleOpen;
            if (_mng == null)
            {
                return null;
            }
            return _mng.GetFirstChamferPars();
        }
        public bool CheckHaveAreaCli()
        {
            if (mng == null)
            {
                return false;
            }
            return mng.CheckHaveAreaCli();
        }

        public Dictionary<string, float> GetBoardParsDic()
        {
            if (mng == null)
            {
                return null;
            }
            // The board parameters come from the nearest MngBoard found by FindMngByParents, and
            // null is returned if there is none.
            MngBoard mngBoard = mng.FindMngByParents<MngBoard>();
            if (mngBoard == null)
            {
                return null;
            }
            return mngBoard.GetDicPars();
        }
    }
}
