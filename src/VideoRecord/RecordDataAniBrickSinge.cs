/*
 * Builds the per-brick animation tracks for one segment of a RecordDataAniBrick. UpdateAnimation
 * clears anis and, depending on aniType, picks a start point at the plane's min corner, its max
 * corner or their midpoint, along with a move offset. GetTimesDic turns each brick's distance from
 * that point into a short time window inside 0..1, so bricks nearer the point animate earlier.
 * InitAniZoomMoveRotate then gives each brick a zoom, a rotation and a move inside its window.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace VideoRecord
{
    public class RecordDataAniBrickSinge : RecordDataAniSingeMesh
    {
        /// <summary>
        /// Default type when a constructor doesn't set one. Any value outside the three cases in
        /// UpdateAnimation leaves anis empty.
        /// </summary>
        public override AniType aniType { get; protected set; } = AniType.brick_zoom_move_rotate_min;

        /// <summary>
        /// With b_copy set, the tracks are not built here; Copy passes true and then calls CopyTo.
        /// </summary>
        public RecordDataAniBrickSinge(RecordDataAniBrick belong, bool b_copy = false)
        {
            this.belong = belong;

            if(b_copy == false)
            {
                UpdateAnimation();
            }
        }

        /// <summary>
        /// All fields are assigned before UpdateAnimation so that its switch sees t rather than the
        /// default type.
        /// </summary>
        public RecordDataAniBrickSinge(RecordDataAniBrick belong, AniType t, int start, int end, bool b_reverse)
        {
            this.belong = belong;
            this.aniType = t;
            this.start_framerate_index = start;
            this.end_framerate_index = end;
            this.b_reverse = b_reverse;
            UpdateAnimation();
        }

        public override RecordDataAniSinge Copy(RecordDataAni belong)
        {
            RecordDataAniBrickSinge r = new RecordDataAniBrickSinge(belong as RecordDataAniBrick, true);

            CopyTo(r);

            return r;
        }

        public override List<AniType> GetAniTypes()
        {
            return new List<AniType>() { AniType.brick_zoom_move_rotate_min, AniType.brick_zoom_move_rotate_max, AniType.brick_zoom_move_rotate_center };
        }

        protected override void UpdateAnimation()
        {
            base.UpdateAnimation();

            anis.Clear();

            switch (this.aniType)
            {
                case AniType.brick_zoom_move_rotate_min:
                    InitAniZoomMoveRotateMin();
                    break;
                case AniType.brick_zoom_move_rotate_max:
                    InitAniZoomMoveRotateMax();
                    break;
                case AniType.brick_zoom_move_rotate_center:
                    InitAniZoomMoveRotateCenter();
                    break;
            }
        }

        /// <summary>
        /// Maps each non-null brick to [time1, time2]. The value time = (dis - dis_min) / dis_bl is
        /// normalised to 0..1, and both ends are divided by 1 + bl, so every window has length bl /
        /// (1 + bl) and lies within 0..1. With bl 0.2 and distances 0.5, 1.0 and 2.5, the nearest
        /// brick gets [0, 0.167], the middle one gets time 0.25 and [0.208, 0.375], and the
        /// farthest gets [0.833, 1]. When all distances are equal, dis_bl is 0 and every brick gets
        /// [0, 0.167].
        /// </summary>
        private static Dictionary<NewCustomPlaneBrickMesh, List<float>> GetTimesDic(List<NewCustomPlaneBrickMesh> bricks, Vector3 p_m, float bl)
        {
            Dictionary<NewCustomPlaneBrickMesh, List<float>> result = new Dictionary<NewCustomPlaneBrickMesh, List<float>>();
            Dictionary<NewCustomPlaneBrickMesh, float> dic = new Dictionary<NewCustomPlaneBrickMesh, float>();

            if (bricks == null)
            {
                return result;
            }

            for (int i = 0; i < bricks.Count; i++)
            {
                NewCustomPlaneBrickMesh b = bricks[i];
                if (b == null)
                {
                    continue;
                }

                Vector3 center_m = b.GetMeshBoundCenterM();
                float dis = Vector3.Distance(p_m, center_m);
                // Dictionary keys must be unique, so a brick that appears twice in the list makes
                // Add throw.
                dic.Add(b, dis);
            }

            float[] arr = dic.Values.ToArray();
            float dis_min = Mathf.Min(arr);
            float dis_bl = Mathf.Max(arr) - dis_min;
            float time_bl = 1 + bl;

            for (int i = 0; i < bricks.Count; i++)
            {
                NewCustomPlaneBrickMesh b = bricks[i];
                if (b == null)
                {
                    continue;
                }

                float time = dis_bl > 0 ? (dic[b] - dis_min) / dis_bl : 0;
                float time1 = (time) / time_bl;
                float time2 = (time + bl) / time_bl;

                result.Add(b, new List<float>() { time1, time2 });
            }

            dic.Clear();
            dic = null;

            return result;
        }

        /// <summary>
        /// start_pos must be on the same scale as GetMeshBoundCenterM, because GetTimesDic measures
        /// the distances between them.
        /// </summary>
        private void InitAniZoomMoveRotate(Vector3 start_pos, Vector3 move)
        {
            RecordDataAniBrick b = belong as RecordDataAniBrick;
            if(b == null)
            {
                return;
            }
            List<NewCustomPlaneBrickMesh> bricks = b.GetBricks();
            if (bricks == null)
            {
                return;
            }

            Vector3 fow = b.GetForward();

            float center_bl = 0.2f;
            Dictionary<NewCustomPlaneBrickMesh, List<float>> dic = GetTimesDic(bricks, start_pos, center_bl);
            foreach (var kv in dic)
            {
                NewCustomPlaneBrickMesh mesh = kv.Key;
                List<float> t = kv.Value;

                if(mesh == null)
                {
                    continue;
                }
                if (t == null)
                {
                    continue;
                }
                if (t.Count != 2)
                {
                    continue;
                }

                float start_time = t[0];
                float end_time = t[1];
                float bl = (end_time - start_time);

                // The window length bl is about 0.167 when center_bl is 0.2. Zoom (between
                // Vector3.zero and Vector3.one) and rotation (between fow * 60 and zero) share the
                // first half of the window. The move (between the move offset and zero) starts at
                // 20% of the window and ends with it. For the window [0.208, 0.375], zoom and
                // rotation run from 0.208 to 0.292 and the move runs from 0.242 to 0.375.
                AniTranSinge s = new AniTranSinge(mesh.GetMeshBoundCenterM());
                s.AddZoomXYZ(CurveType.e_zoom_tanxing, start_time, start_time + bl * 0.5f, Vector3.zero, Vector3.one);
                s.AddRotateXYZ(CurveType.e_line, start_time, start_time + bl * 0.5f, fow * 60, Vector3.zero);
                s.AddMoveXYZ(CurveType.e_move_tanxing, start_time + bl * 0.2f, end_time, move, Vector3.zero);
                anis.Add(mesh.gameObject, s);
            }

            dic.Clear();
            dic = null;

        }

        private void InitAniZoomMoveRotateMin()
        {
            RecordDataAniBrick b = belong as RecordDataAniBrick;
            if (b == null)
            {
                return;
            }
            List<NewCustomPlaneBrickMesh> bricks = b.GetBricks();
            if (bricks == null)
            {
                return;
            }

            Vector3 fow = b.GetForward();
            Vector3 up = b.GetUp();

            // An offset of length 1.2 along the normalised sum of forward and up. When those are
            // perpendicular unit vectors, it points 45 degrees between them.
            Vector3 move = (fow + up).normalized * 1.2f;

            // Bricks nearest the min corner get the earliest windows.
            InitAniZoomMoveRotate(b.GetMinPointMM() / 1000, move);
        }

        private void InitAniZoomMoveRotateMax()
        {
            RecordDataAniBrick b = belong as RecordDataAniBrick;
            if (b == null)
            {
                return;
            }
            List<NewCustomPlaneBrickMesh> bricks = b.GetBricks();
            if (bricks == null)
            {
                return;
            }

            Vector3 fow = b.GetForward();
            Vector3 up = b.GetUp();

            Vector3 move = (fow + up).normalized * 1.2f;

            // Same offset as the min variant, but the timing is measured from the max corner.
            InitAniZoomMoveRotate(b.GetMaxPointMM() / 1000, move);
        }

        private void InitAniZoomMoveRotateCenter()
        {
            RecordDataAniBrick b = belong as RecordDataAniBrick;
            if (b == null)
            {
                return;
            }
            List<NewCustomPlaneBrickMesh> bricks = b.GetBricks();
            if (bricks == null)
            {
                return;
            }

            Vector3 fow = b.GetForward();
            Vector3 up = b.GetUp();

            // The offset runs along forward only. Timing is measured from the midpoint of the two
            // corners, so bricks nearer the middle animate first.
            Vector3 move = (fow).normalized * 1.2f;

            InitAniZoomMoveRotate((b.GetMinPointMM() + b.GetMaxPointMM()) * 0.5f / 1000, move);
        }
    }
}
