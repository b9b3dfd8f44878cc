/*
 * Builds, once in the constructor, an oriented box around a list of scene objects, then answers
 * questions about it: corners and edge lengths in metres, the nearest and farthest corner from a
 * point, the top face as a 2D polygon, member types and membership. The axes come from the first
 * non-null target. Each member adds the eight corners of its own ModelGroupCtl box, or only its
 * position when it has none, and all points are projected onto those axes. The box is not
 * recomputed when members move. The colliders enabled at construction can be switched on and off
 * together.
 */
using ModelClass;
using System.Collections.Generic;
using UnityEngine;

namespace Model
{
    /// <summary>
    /// Scene objects taken as one item: a box in the frame of the first model (its right, up and
    /// forward) that holds every member's own box. Sizes and bounds are in millimetres; the
    /// getters ending in M give metres.
    /// </summary>
    public class ModelGroup : IModelGroup
    {
        public List<GameObject> targets { get; protected set; }
        public Vector3 forward { get; protected set; } = Vector3.forward;
        public Vector3 right { get; protected set; } = Vector3.right;
        public Vector3 up { get; protected set; } = Vector3.up;
        /// <summary>
        /// p1..p4 the bottom face and p1_..p4_ the top face, each in the order back-left,
        /// back-right, front-right, front-left (as SceneInterfaceFunHelper.GetModelBoundsPoints).
        /// </summary>
        public ModelBoundPoints bounds { get; protected set; }

        /// <summary>
        /// Only colliders enabled at construction are recorded, so re-enabling restores just this set.
        /// </summary>
        private List<Collider> collider_enable_list = new List<Collider>();

        public ModelGroup(List<GameObject> targets)
        {
            // A null list becomes an empty one. Bounds then stays null, and every getter returns
            // zero vectors.
            this.targets = targets ?? new List<GameObject>();
            InitData();
        }

        /// <summary>
        /// Keeps list order while skipping null targets and targets without a ModelGroupCtl. Index
        /// 0 is therefore the first such member, not necessarily targets[0].
        /// </summary>
        private List<ModelGroupCtl> GetModels()
        {
            var ms = new List<ModelGroupCtl>();
            for (int i = 0; i < targets.Count; i++)
            {
                if (targets[i] == null) continue;
                var m = targets[i].GetComponent<ModelGroupCtl>();
                if (m != null) ms.Add(m);
            }
            return ms;
        }

        private void InitData()
        {
            collider_enable_list.Clear();
            var ps = new List<Vector3>();
            bool first = true;
            for (int i = 0; i < targets.Count; i++)
            {
                GameObject g = targets[i];
                if (g == null) continue;
                // Only the first non-null target sets the axes. Members turned another way are
                // still enclosed, but along these axes, so the box grows to hold them.
                if (first)
                {
                    forward = g.transform.forward;
                    right = g.transform.right;
                    up = g.transform.up;
                    first = false;
                }
                // GetComponentsInChildren without includeInactive skips colliders on inactive
                // objects, so they are never recorded.
                var cls = g.GetComponentsInChildren<Collider>();
                for (int j = 0; j < cls.Length; j++)
                {
                    if (cls[j] != null && cls[j].enabled) collider_enable_list.Add(cls[j]);
                }
                ModelGroupCtl m = g.GetComponent<ModelGroupCtl>();
                if (m == null)
                {
                    // A member without ModelGroupCtl adds only its pivot, scaled to millimetres,
                    // so the extent of its mesh is not enclosed.
                    ps.Add(g.transform.position * 1000f);
                    continue;
                }
                var b = new ModelBoundPoints();
                // The centre is read in metres and scaled to millimetres. zoomWidth, zoomHigh and
                // zoomThick are passed as they are, as the size along the member's right, up and
                // forward.
                SceneInterfaceFunHelper.GetModelBoundsPoints(m.GetCenterPositon() * 1000f, new Vector3(m.zoomWidth, m.zoomHigh, m.zoomThick),
                    m.transform.right, m.transform.up, m.transform.forward,
                    ref b.p1_mm, ref b.p2_mm, ref b.p3_mm, ref b.p4_mm, ref b.p1_mm_, ref b.p2_mm_, ref b.p3_mm_, ref b.p4_mm_);
                ps.AddRange(new List<Vector3>() { b.p1_mm, b.p2_mm, b.p3_mm, b.p4_mm, b.p1_mm_, b.p2_mm_, b.p3_mm_, b.p4_mm_ });
            }
            // With no usable target, bounds stays null.
            if (ps.Count == 0) return;

            // Extents along the group's axes, measured from the world origin.
            Vector3 r = right.normalized, u = up.normalized, f = forward.normalized;
            float min_r = float.MaxValue, max_r = float.MinValue;
            float min_u = float.MaxValue, max_u = float.MinValue;
            float min_f = float.MaxValue, max_f = float.MinValue;
            // Each point is reduced to its coordinates along r, u and f, and the smallest and
            // largest are kept per axis.
            for (int i = 0; i < ps.Count; i++)
            {
                float dr = Vector3.Dot(ps[i], r), du = Vector3.Dot(ps[i], u), df = Vector3.Dot(ps[i], f);
                min_r = Mathf.Min(min_r, dr); max_r = Mathf.Max(max_r, dr);
                min_u = Mathf.Min(min_u, du); max_u = Mathf.Max(max_u, du);
                min_f = Mathf.Min(min_f, df); max_f = Mathf.Max(max_f, df);
            }
            // A transform's right, up and forward are orthonormal, so the mid-values of the three
            // ranges give the centre directly. Example: with world axes and corners at x 0 and
            // 2000, the range 0..2000 gives a width of 2000 and a centre x of 1000.
            Vector3 center = r * (min_r + max_r) * 0.5f + u * (min_u + max_u) * 0.5f + f * (min_f + max_f) * 0.5f;
            var bb = new ModelBoundPoints();
            // The size is the span on each axis, passed in the same right, up, forward order as
            // for the members.
            SceneInterfaceFunHelper.GetModelBoundsPoints(center, new Vector3(max_r - min_r, max_u - min_u, max_f - min_f), r, u, f,
                ref bb.p1_mm, ref bb.p2_mm, ref bb.p3_mm, ref bb.p4_mm, ref bb.p1_mm_, ref bb.p2_mm_, ref bb.p3_mm_, ref bb.p4_mm_);
            bounds = bb;
        }

        public Vector3 GetForward() => forward;
        public Vector3 GetUp() => up;
        public Vector3 GetRight() => right;
        /// <summary>
        /// Values are divided by 1000, so 2000 mm reads as 2 m. With no bounds every corner is
        /// zero, and the distances below come out as 0.
        /// </summary>
        public Vector3 GetCenterM() => bounds == null ? Vector3.zero : bounds.CenterMM() / 1000f;
        public Vector3 GetLeftBackDownM() => bounds == null ? Vector3.zero : bounds.p1_mm / 1000f;
        public Vector3 GetRightBackDownM() => bounds == null ? Vector3.zero : bounds.p2_mm / 1000f;
        public Vector3 GetRightForwardDownM() => bounds == null ? Vector3.zero : bounds.p3_mm / 1000f;
        public Vector3 GetLeftForwardDownM() => bounds == null ? Vector3.zero : bounds.p4_mm / 1000f;
        public Vector3 GetLeftBackUpM() => bounds == null ? Vector3.zero : bounds.p1_mm_ / 1000f;
        public Vector3 GetRightBackUpM() => bounds == null ? Vector3.zero : bounds.p2_mm_ / 1000f;
        public Vector3 GetRightForwardUpM() => bounds == null ? Vector3.zero : bounds.p3_mm_ / 1000f;
        public Vector3 GetLeftForwardUpM() => bounds == null ? Vector3.zero : bounds.p4_mm_ / 1000f;

        /// <summary>
        /// Edge lengths along right, up and forward, all measured from the back-left bottom corner.
        /// </summary>
        public float GetLeftRightDisM() => Vector3.Distance(GetLeftBackDownM(), GetRightBackDownM());
        public float GetUpDownDisM() => Vector3.Distance(GetLeftBackDownM(), GetLeftBackUpM());
        public float GetForwardBackDisM() => Vector3.Distance(GetLeftBackDownM(), GetLeftForwardDownM());

        /// <summary>
        /// Takes the top face in the order back-left, front-left, front-right, back-right, scales
        /// it back to millimetres and hands it to V32Helper.Vector3ToVector2UpDown.
        /// </summary>
        public List<Vector2> GetTopPolygon2MM()
        {
            return V32Helper.Vector3ToVector2UpDown(new List<Vector3>()
            {
                GetLeftBackUpM() * 1000, GetLeftForwardUpM() * 1000, GetRightForwardUpM() * 1000, GetRightBackUpM() * 1000,
            });
        }
        /// <summary>
        /// Bottom face, then top face, each in the order back-left, front-left, front-right,
        /// back-right. GetMinMaxDisM relies on this list always having eight entries.
        /// </summary>
        public List<Vector3> GetPoints3M()
        {
            return new List<Vector3>()
            {
                GetLeftBackDownM(), GetLeftForwardDownM(), GetRightForwardDownM(), GetRightBackDownM(),
                GetLeftBackUpM(), GetLeftForwardUpM(), GetRightForwardUpM(), GetRightBackUpM(),
            };
        }
        /// <summary>
        /// Measures to the eight corners, not to the nearest point on the box surface, so a point
        /// inside the box still gets a positive min.
        /// </summary>
        public void GetMinMaxDisM(Vector3 point_m, ref float min, ref float max)
        {
            var ps = GetPoints3M();
            min = Vector3.Distance(point_m, ps[0]);
            max = min;
            for (int i = 1; i < ps.Count; i++)
            {
                float d = Vector3.Distance(point_m, ps[i]);
                if (d < min) min = d;
                if (d > max) max = d;
            }
        }

        public void SetColliderEnable(bool b)
        {
            // Colliders destroyed since construction fail the Unity null check and are skipped.
            // Colliders added later are never touched.
            for (int i = 0; i < collider_enable_list.Count; i++)
            {
                if (collider_enable_list[i] != null) collider_enable_list[i].enabled = b;
            }
        }

        /// <summary>
        /// A custom cabinet when any member is a cabinet frame (外框), as DrawObjs.ModelObj3D.
        /// </summary>
        public bool CheckIsDZG()
        {
            // Any member counts here, unlike the checks below, which look only at the first model.
            var ms = GetModels();
            for (int i = 0; i < ms.Count; i++)
            {
                if (ms[i].componentType == ComponentType.外框) return true;
            }
            return false;
        }
        public bool CheckIsLuoDi() => CheckFirstType(ComponentType.落地组件);
        public bool CheckIsChuangLian() => CheckFirstType(ComponentType.窗帘);
        public bool CheckIsShiPin() => CheckFirstType(ComponentType.饰品);
        private bool CheckFirstType(ComponentType t)
        {
            var ms = GetModels();
            return ms.Count > 0 && ms[0].componentType == t;
        }

        /// <summary>
        /// True when g is one of the members or any descendant of one.
        /// </summary>
        public bool CheckBelong(GameObject g)
        {
            if (g == null) return false;
            for (int i = 0; i < targets.Count; i++)
            {
                if (targets[i] == null) continue;
                // Walks from g up through its parents for each member, so g itself being a member
                // also counts.
                for (Transform t = g.transform; t != null; t = t.parent)
                {
                    if (t == targets[i].transform) return true;
                }
            }
            return false;
        }

        public ModelGroup GetModelGroup() => this;

        /// <summary>
        /// Returns 0 when there is no first model.
        /// </summary>
        public long GetFirstModelID()
        {
            // The first model is chosen as in GetModels, so targets without ModelGroupCtl are
            // passed over.
            var ms = GetModels();
            return ms.Count == 0 ? 0 : ms[0].componentId;
        }
    }
}
