/*
 * Builds a mesh that frames the outline of one board area. A square profile is swept along each
 * outer and hole loop at the back cut plane, and that strip is copied to the front cut plane.
 * Short pieces join the two planes at the loop corners. InitMng clears the mesh when there is no
 * parent board or area, or when the area is a hole. Otherwise it builds geometry inside the
 * FindMaterail callback, collecting vertices, triangles and UVs in shared lists that go to
 * InitMesh once. The coordinate wrappers at the end forward to the parent board.
 */
using Custom.Helper;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Custom.Helper.HelperCli;
using static Custom.Helper.HelperGeo;
using static Custom.Mng.Board.MngBoardAreaSingle;

namespace Custom.Mng.Board
{
    public class MngBoardOutLineMesh : MngMeshDataBoardPath
    {

        public override void InitMng()
        {
            base.InitMng();
            MngBoard board = FindMngByParents<MngBoard>();
            if (board == null)
            {
                ClearMesh();
                return;
            }
            MngBoardAreaSingle area = GetBelong<MngBoardAreaSingle>();
            if (area == null)
            {
                ClearMesh();
                return;
            }
            if (area.CheckIsHole())
            {
                ClearMesh();
                return;
            }
            // forward is set before the material callback runs, and the side strips use it as the
            // sweep orientation.
            forward = board.GetForward();
            MngMeshBase.FindMaterail(GetTextureID(), GetMaterialName(), this, () =>
            {
                // The cross-section is a square of half-size one_size, so 1.6 across, listed as a
                // closed ring by repeating its first corner. fk_jiemians stays empty.
                float one_size = 0.8f;
                rotate = 0;
                List<Vector3> vss = new List<Vector3>();
                List<int> tss = new List<int>();
                List<Vector2> uvss = new List<Vector2>();
                List<List<Vector2>> jiemians = new List<List<Vector2>>() {
                    new List<Vector2>(){
                        new Vector2(one_size,-one_size),new Vector2(one_size,one_size),new Vector2(-one_size,one_size),new Vector2(-one_size,-one_size),
                        new Vector2( one_size,-one_size),
                    },
                };
                List<List<Vector2>> fk_jiemians = new List<List<Vector2>>() {
                };
                InitMng(board, area, jiemians, fk_jiemians, ref vss, ref tss, ref uvss);
                InitMesh(vss, tss, uvss);
            });
        }

        private void InitMng(MngBoard board, MngBoardAreaSingle area, List<List<Vector2>> jiemians, List<List<Vector2>> fk_jiemians,
            ref List<Vector3> vss, ref List<int> tss, ref List<Vector2> uvss)
        {
            if (board == null)
            {
                return;
            }
            if (area == null)
            {
                return;
            }
            if (area.CheckIsHole())
            {
                return;
            }

            // Outer loops and hole loops are drawn the same way, so they are merged into one list.
            // If either is null, nothing is drawn.
            List<List<Vector2>> ss = area.GetLastOutsMM();
            List<List<Vector2>> ss_hole = area.GetLastHolesMM();

            if (ss == null || ss_hole == null) { return; }

            List<List<Vector2>> tto = new List<List<Vector2>>();
            if (ss_hole != null)
            {
                tto.AddRange(ss);
            }
            if (ss_hole != null)
            {
                tto.AddRange(ss_hole);
            }
            tto = DataPoint2ToLastPoint2MM(tto);

            TakeDataPolToLastPolReverse(ref tto);

            // The cut planes sit symmetric about the board's mid-plane and are pulled inward by
            // the area's cut offsets. With thickness 18, back cut 2 and forward cut 0,
            // offset_cut_b is −7 and offset_cut_f is 9.
            float total_t = board.GetThicknessMM() / 2.0f;
            float offset_cut_b = 0 - total_t;
            float offset_cut_f = total_t;

            offset_cut_b += area.GetOffsetCutBackMM();
            offset_cut_f -= area.GetOffsetCutForwardMM();

            // If the cuts meet or cross, no thickness is left to frame, so nothing is added.
            if (offset_cut_f <= offset_cut_b) { return; }

            for (int o = 0; o < tto.Count; o++)
            {
                //绘制侧边
                List<Vector2> tt = tto[o];
                if (tt.Count >= 2)
                {
                    // Appending the first point lets the sweep cover every edge, including the
                    // closing edge back to the start. The lifted points sit on the back plane and
                    // are reversed before sweeping.
                    List<Vector2> tv2s = new List<Vector2>();
                    tv2s.AddRange(tt);
                    tv2s.Add(tt[0]);
                    List<Vector3> tv3s = Vector2ToVector3(tv2s, offset_cut_b);
                    tv3s.Reverse();
                    Vector3 pre_point = Vector3.zero;
                    Vector3 nex_point = Vector3.zero;
                    // Each outline is a closed loop, so the neighbours of its ends are the
                    // second-to-last point and the second point of tv3s.
                    if (o == 0 || o == tv3s.Count - 1)
                    {
                        pre_point = tv3s[tv3s.Count - 2];
                        nex_point = tv3s[1];
                    }
                    else
                    {
                        pre_point = tv3s[tv3s.Count - 2];
                        nex_point = tv3s[1];
                    }
                    List<Vector3> vss_temps = new List<Vector3>();
                    List<int> tss_temps = new List<int>();
                    List<Vector2> uvss_temps = new List<Vector2>();
                    HelperPathMesh.GetMeshData(tv3s, jiemians, fk_jiemians, forward, pre_point, nex_point, ref vss_temps, ref tss_temps, ref uvss_temps, length, width, rotate);
                    // now_c is the number of vertices already in vss. The triangle indices are
                    // passed through AddNumber with it because the new vertices are appended
                    // starting at that index.
                    int now_c = vss.Count;
                    vss.AddRange(vss_temps);
                    tss.AddRange(tss_temps.AddNumber(now_c));
                    uvss.AddRange(uvss_temps);

                    // The back-plane strip is moved along the board's forward direction by f − b
                    // (16 in the example above) to make the front-plane copy. The copy reuses the
                    // same index and UV lists.
                    Move(board.GetForward() * (0 - offset_cut_b + offset_cut_f), ref vss_temps);
                    now_c = vss.Count;
                    vss.AddRange(vss_temps);
                    tss.AddRange(tss_temps.AddNumber(now_c));
                    uvss.AddRange(uvss_temps);
                }
            }

            for (int o = 0; o < tto.Count; o++)
            {
                //绘制顶部
                List<Vector2> tt = tto[o];
                // Corner pieces need at least three points. Neighbours wrap around with modulo, so
                // j = 0 takes the last point as pre_point.
                if (tt.Count > 2)
                {
                    for (int j = 0; j < tt.Count; j++)
                    {
                        Vector2 pre_point = tt[(j - 1 + tt.Count) % tt.Count];
                        Vector2 cur_point = tt[j];
                        Vector2 nex_point = tt[(j + 1) % tt.Count];
                        Vector2 pv = (pre_point - cur_point).normalized;
                        Vector2 nv = (nex_point - cur_point).normalized;

                        //有的角度绘制有问题,绘制后又会被裁切，就不绘制了
                        if (Vector2.Angle(pv, nv) >= 130) { continue; }

                        // rsdf is the bisector of the two edge directions and is passed as the
                        // orientation of the corner piece. It is flipped when AngleFromTo returns
                        // less than 180. For example, pv = (−1,0) and nv = (0,1) meet at 90°,
                        // below the 130° cutoff, and give a bisector of about (−0.71, 0.71).
                        Vector3 rsdf = Vector2ToVector3((pv + nv).normalized, 0);
                        Vector3 cp = Vector2ToVector3(cur_point, offset_cut_f);
                        Vector3 cp2 = Vector2ToVector3(cur_point, offset_cut_b);
                        float ang = Custom.Helper.HelperGeo.AngleFromTo(pv, nv);
                        if (ang < 180)
                        {
                            rsdf = -rsdf;
                        }
                        // cp and cp2 are the corner on the front and back planes. tp and tp2
                        // mirror each end beyond the other end, giving GetMeshData neighbours that
                        // continue the short segment in a straight line at both ends.
                        Vector3 tp = cp + (cp - cp2);
                        Vector3 tp2 = cp2 + (cp2 - cp);
                        List<Vector3> cps = new List<Vector3>() { cp, cp2 };

                        List<Vector3> vss_temps = new List<Vector3>();
                        List<int> tss_temps = new List<int>();
                        List<Vector2> uvss_temps = new List<Vector2>();
                        HelperPathMesh.GetMeshData(cps, jiemians, fk_jiemians, rsdf, tp, tp2, ref vss_temps, ref tss_temps, ref uvss_temps, length, width, rotate);
                        int now_c = vss.Count;
                        vss.AddRange(vss_temps);
                        tss.AddRange(tss_temps.AddNumber(now_c));
                        uvss.AddRange(uvss_temps);
                    }
                }
            }
        }

        /// <summary>
        /// Looks up the parent board on every call and forwards to it. Without a board, the
        /// single-value form returns zero and the list forms return null.
        /// </summary>
        public Vector2 Vector3ToVector2(Vector3 target)
        {
            MngBoard board = FindMngByParents<MngBoard>();
            if (board == null)
            {
                return Vector2.zero;
            }
            return board.Vector3ToVector2(target);
        }

        public List<Vector2> Vector3ToVector2(List<Vector3> target)
        {
            MngBoard board = FindMngByParents<MngBoard>();
            if (board == null)
            {
                return null;
            }
            return board.Vector3ToVector2(target);
        }

        public List<List<Vector2>> Vector3ToVector2(List<List<Vector3>> target)
        {
            MngBoard board = FindMngByParents<MngBoard>();
            if (board == null)
            {
                return null;
            }
            return board.Vector3ToVector2(target);
        }

        public Vector3 Vector2ToVector3(Vector2 target, float offset_pos_mm)
        {
            MngBoard board = FindMngByParents<MngBoard>();
            if (board == null)
            {
                return Vector3.zero;
            }
            return board.Vector2ToVector3(target, offset_pos_mm);
        }

        public List<Vector3> Vector2ToVector3(List<Vector2> target, float offset_pos_mm)
        {
            MngBoard board = FindMngByParents<MngBoard>();
            if (board == null)
            {
                return null;
            }
            return board.Vector2ToVector3(target, offset_pos_mm);
        }

        public List<List<Vector3>> Vector2ToVector3(List<List<Vector2>> target, float offset_pos_mm)
        {
            MngBoard board = FindMngByParents<MngBoard>();
            if (board == null)
            {
                return null;
            }
            return board.Vector2ToVector3(target, offset_pos_mm);
        }

    }

}
