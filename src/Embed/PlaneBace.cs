/*
 * Models flat surfaces for ray picking and distance queries. PlaneBace holds a normal and an owner
 * prt. It supplies CheckHitBase, which drops planes facing away from the ray, planes owned by the
 * caller and, unless hidden walls are allowed, inactive or non-shadow-casting walls, plus a static
 * triangle hit test that keeps the nearest hit. PolPlane tests each index triple of its vertex
 * list, while PlaneRect tests its quad as two triangles and can derive four side planes from its
 * edges. ModelCube measures the combined oriented box of a list of ModelGroupCtl objects and wraps
 * its six faces as PlaneRect instances owned by that list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Embed
{
    /// <summary>
    /// Base plane (quad or polygon).
    /// </summary>
    public class PlaneBace
    {
        #region Physical Collision Ray Detection
        /// <summary>
        /// Inside test by angle sum: when inter lies inside the triangle, the directions from it to
        /// the three vertices split a full turn, so the sum is near 360, while outside the sum is
        /// smaller. Sums within 5 of 360 are accepted to absorb rounding, so points just outside an
        /// edge can still pass.
        /// </summary>
        protected static bool CheckRayInT(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 inter)
        {
            Vector3 s1 = p1 - inter;
            Vector3 s2 = p2 - inter;
            Vector3 s3 = p3 - inter;
            float A1 = GeometryHelper.Angle(s1.normalized, s2.normalized);
            float A2 = GeometryHelper.Angle(s2.normalized, s3.normalized);
            float A3 = GeometryHelper.Angle(s3.normalized, s1.normalized);
            if (Mathf.Abs(A1 + A2 + A3 - 360) < 5)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Triangle hit test that also keeps the nearest hit. It rejects degenerate triangles,
        /// missing intersections, hits at or beyond the current distance and hits behind start, and
        /// on success it lowers distance to the new hit. Calling it on many triangles with one
        /// distance variable therefore accepts only ever-closer hits: starting at 1000, a hit at
        /// 400 sets 400, and a later hit at 600 is rejected.
        /// </summary>
        protected static bool CheckRayT(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 start, Vector3 forward, ref float distance, ref Vector3 point)
        {
            Vector3 n = GeometryHelper.GetNormal(p1, p2, p3);
            // A zero normal means the three points are collinear or coincident, so there is no
            // plane to intersect.
            if (n == Vector3.zero)
            {
                return false;
            }
            Vector3 inter = Vector3.zero;
            if (!GeometryHelper.CalPlaneLineIntersectPoint(n, p1, forward, start, ref inter))
            {
                return false;
            }
            float temp_distance = Vector3.Distance(start, inter);
            if (temp_distance >= distance)
            {
                return false;
            }
            // The plane is met by an infinite line through start, so this check keeps only points
            // ahead of start; a point behind gives an angle near 180 and is dropped.
            float angle = GeometryHelper.Angle((inter - start).normalized, forward);
            if (angle > 5f)
            {
                return false;
            }
            if (CheckRayInT(p1, p2, p3, inter))
            {
                distance = temp_distance;
                point = inter;
                return true;
            }
            return false;
        }
        protected static float GetDis(Vector3 n, Vector3 plane_point, Vector3 target)
        {
            return Custom.Helper.HelperGeo.GetPlaneToPointDestance(n, plane_point, target);
        }
        /// <summary>
        /// Shared pre-filter for every CheckRayT override; true means the plane may be tested
        /// further.
        /// </summary>
        protected bool CheckHitBase(object prt, Vector3 forward, bool b_ray_hide_wall)
        {
            // Only faces turned toward the ray pass. A ray striking a face head-on meets its
            // normal at about 180, whereas angles up to 91 mean the ray runs along the face or
            // leaves it.
            if (Vector3.Angle(forward, normal) <= 91f)
            {
                return false;
            }
            // Owners are compared by reference, so a query passing the same object as this plane's
            // prt never hits its own faces.
            if (prt == this.prt)
            {
                return false;
            }
            // With b_ray_hide_wall false, a plane owned by a NewWallPlaneMng counts only when that
            // component is active and enabled, and, if a mesh renderer is found, only when it
            // casts shadows (On or TwoSided). Owners of other types are not filtered here.
            if (!b_ray_hide_wall)
            {
                NewWallPlaneMng planeMng = this.prt as NewWallPlaneMng;
                if (planeMng != null && planeMng != null)
                {

                    if (!planeMng.isActiveAndEnabled)
                    {
                        return false;
                    }
                    MeshRenderer meshr = planeMng.GetKit()?.GetZdyRoot()?.meshr;
                    if (meshr != null)
                    {
                        if (meshr.shadowCastingMode != UnityEngine.Rendering.ShadowCastingMode.On &&
                            meshr.shadowCastingMode != UnityEngine.Rendering.ShadowCastingMode.TwoSided)
                        {
                            return false;
                        }
                    }

                }


            }
            return true;

        }

        /// <summary>
        /// The base plane never reports a hit. Overrides that hit write hit_point and hit_normal
        /// and lower distance; on a miss they leave them untouched.
        /// </summary>
        public virtual bool CheckRayT(object prt, Vector3 start_mm, Vector3 forward, ref float distance, ref Vector3 hit_point, ref Vector3 hit_normal, bool b_ray_hide_wall)
        {
            return false;
        }
        /// <summary>
        /// float.MaxValue means not applicable, so a caller keeping the smallest distance ignores
        /// such planes.
        /// </summary>
        public virtual float GetDis(object prt, Vector3 target, Vector3 dir)
        {
            return float.MaxValue;
        }
        public virtual Vector3 GetFirstPoint()
        {
            return Vector3.zero;
        }

        /// <summary>
        /// Null for planes with no derived side planes; PlaneRect overrides it.
        /// </summary>
        public virtual List<PlaneBace> GetXYZPlanes() { return null; }
        #endregion

        /// <summary>
        /// Face orientation, compared with the ray direction in CheckHitBase and with the query
        /// direction in GetDis.
        /// </summary>
        public Vector3 normal = Vector3.zero;
        public object prt;


    }
    /// <summary>
    /// Polygonal plane.
    /// </summary>
    public class PolPlane : PlaneBace
    {


        /// <summary>
        /// vs and ts are stored by reference, so later edits to the passed lists change this plane.
        /// </summary>
        public PolPlane(object prt, List<Vector3> vs, List<int> ts, Vector3 normal)
        {
            this.prt = prt;
            this.vs = vs;
            this.ts = ts;
            this.normal = normal;
        }

        public List<Vector3> vs;
        /// <summary>
        /// Read three at a time, each triple indexing a triangle in vs.
        /// </summary>
        public List<int> ts;

        #region Physical Collision Ray Detection
        public override bool CheckRayT(object prt, Vector3 start_mm, Vector3 forward, ref float distance, ref Vector3 hit_point, ref Vector3 hit_normal, bool b_ray_hide_wall)
        {
            if (!CheckHitBase(prt, forward, b_ray_hide_wall))
            {
                return false;
            }
            if (vs == null || ts == null)
            {
                return false;
            }
            if (vs.Count < 3 || ts.Count < 3)
            {
                return false;
            }

            Vector3 tt = Vector3.zero;
            // The first triangle that yields a hit closer than distance ends the search. The
            // plane's stored normal, not a per-triangle normal, is returned with the hit point.
            for (int i = 0; i < ts.Count; i += 3)
            {
                int index = ts[i];
                int index1 = ts[i + 1];
                int index2 = ts[i + 2];
                if (CheckRayT(vs[index], vs[index1], vs[index2], start_mm, forward, ref distance, ref tt))
                {
                    hit_point = tt;
                    hit_normal = normal;
                    return true;
                }
            }
            return false;

        }
        public override float GetDis(object prt, Vector3 target, Vector3 dir)
        {
            if (prt == this.prt)
            {
                return float.MaxValue;
            }
            // Only a query direction within 5 of the normal or its opposite gives a distance,
            // measured from target to the plane through vs[0] with this normal.
            if (Vector3.Angle(dir, normal) < 5f || Vector3.Angle(dir, -normal) < 5f)
            {
                if (vs == null || vs.Count == 0)
                {
                    return float.MaxValue;
                }
                return GetDis(normal, vs[0], target);
            }
            return float.MaxValue;
        }
        public override Vector3 GetFirstPoint()
        {
            if (vs == null || vs.Count == 0)
            {
                return Vector3.zero;
            }
            return vs[0];
        }
        #endregion
    }

    /// <summary>
    /// Rectangular plane (represented by 4 points).
    /// </summary>
    public class PlaneRect : PlaneBace
    {
        /// <summary>
        /// Corners are expected in order around the rectangle, because CheckRayT splits it along
        /// the p1–p3 diagonal and GetXYZPlanes walks the edges p1→p2→p3→p4→p1.
        /// </summary>
        public PlaneRect(object prt, Vector3 p1_w_mm, Vector3 p2_w_mm, Vector3 p3_w_mm, Vector3 p4_w_mm, Vector3 normal)
        {
            this.prt = prt;
            this.p1_w_mm = p1_w_mm;
            this.p2_w_mm = p2_w_mm;
            this.p3_w_mm = p3_w_mm;
            this.p4_w_mm = p4_w_mm;
            this.normal = normal;
        }

        public Vector3 p1_w_mm = Vector3.zero;
        public Vector3 p2_w_mm = Vector3.zero;
        public Vector3 p3_w_mm = Vector3.zero;
        public Vector3 p4_w_mm = Vector3.zero;

        /// <summary>
        /// Side planes cached by GetXYZPlanes on its first call.
        /// </summary>
        private List<PlaneBace> planes;
        #region Physical Collision Ray Detection
        public override bool CheckRayT(object prt, Vector3 start_mm, Vector3 forward, ref float distance, ref Vector3 hit_point, ref Vector3 hit_normal, bool b_ray_hide_wall)
        {
            if (!CheckHitBase(prt, forward, b_ray_hide_wall))
            {
                return false;
            }
            Vector3 tt = Vector3.zero;
            // Triangle p1,p2,p3 is tried first, and p1,p3,p4 only if it misses; together the two
            // cover the quad.
            if (CheckRayT(p1_w_mm, p2_w_mm, p3_w_mm, start_mm, forward, ref distance, ref tt))
            {
                hit_point = tt;
                hit_normal = normal;
                return true;
            }

            if (CheckRayT(p1_w_mm, p3_w_mm, p4_w_mm, start_mm, forward, ref distance, ref tt))
            {
                hit_point = tt;
                hit_normal = normal;
                return true;
            }
            return false;
        }
        public override float GetDis(object prt, Vector3 target,Vector3 dir)
        {
            if (prt == this.prt)
            {
                return float.MaxValue;
            }
            if (Vector3.Angle(dir, normal) < 5f || Vector3.Angle(dir, -normal) < 5f)
            {
                return GetDis(normal, p1_w_mm, target);
            }
            return float.MaxValue;
        }
        public override Vector3 GetFirstPoint()
        {
            return p1_w_mm;
        }

        /// <summary>
        /// Builds four side rectangles once, each extruded 500 along normal from one edge; later
        /// changes to the corner fields do not update the cached list. Each side's normal runs from
        /// the edge's end corner to the next corner, so edge p1–p2 gets p3 minus p2, which points
        /// across the rectangle. Every side keeps this plane's prt.
        /// </summary>
        public override List<PlaneBace> GetXYZPlanes()
        {
            if (planes == null)
            {
                planes = new List<PlaneBace>();

                Vector3 pp = normal * 500;
                planes.Add(new PlaneRect(prt, p1_w_mm, p2_w_mm, p2_w_mm + pp, p1_w_mm + pp, (p3_w_mm - p2_w_mm).normalized));
                planes.Add(new PlaneRect(prt, p2_w_mm, p3_w_mm, p3_w_mm + pp, p2_w_mm + pp, (p4_w_mm - p3_w_mm).normalized));
                planes.Add(new PlaneRect(prt, p3_w_mm, p4_w_mm, p4_w_mm + pp, p3_w_mm + pp, (p1_w_mm - p4_w_mm).normalized));
                planes.Add(new PlaneRect(prt, p4_w_mm, p1_w_mm, p1_w_mm + pp, p4_w_mm + pp, (p2_w_mm - p1_w_mm).normalized));
            }

            return planes;
        }
        #endregion
    }
    /// <summary>
    /// A cubic construct composed of six rectangular planes.
    /// </summary>
    public class ModelCube
    {
        /// <summary>
        /// Models enclosed by the box; the same list object is the owner of all six faces.
        /// </summary>
        public List<ModelGroupCtl> list { get; private set; }

        public PlaneRect plane_forward
        {
            get;
            protected set;
        }
        public PlaneRect plane_back
        {
            get;
            protected set;
        }
        public PlaneRect plane_left
        {
            get;
            protected set;
        }
        public PlaneRect plane_right
        {
            get;
            protected set;
        }
        public PlaneRect plane_top
        {
            get;
            protected set;
        }
        public PlaneRect plane_botton
        {
            get;
            protected set;
        }
        public Vector3 center_mm
        {
            get;
            protected set;
        }
        public Vector3 forward
        {
            get;
            protected set;
        }
        public Vector3 right
        {
            get;
            protected set;
        }
        public Vector3 up
        {
            get;
            protected set;
        }

        /// <summary>
        /// Top-face corners in the order back-left, front-left, front-right, back-right relative to
        /// forward and right; the properties ending in an underscore are the matching bottom
        /// corners.
        /// </summary>
        public Vector3 p1_mm { get; protected set; } = Vector3.zero;
        public Vector3 p2_mm { get; protected set; } = Vector3.zero;
        public Vector3 p3_mm { get; protected set; } = Vector3.zero;
        public Vector3 p4_mm { get; protected set; } = Vector3.zero;

        public Vector3 p1_mm_ { get; protected set; } = Vector3.zero;
        public Vector3 p2_mm_ { get; protected set; } = Vector3.zero;
        public Vector3 p3_mm_ { get; protected set; } = Vector3.zero;
        public Vector3 p4_mm_ { get; protected set; } = Vector3.zero;

        /// <summary>
        /// Full extents along right, up and forward, rounded to whole numbers by InitData.
        /// </summary>
        public int zoomWidth
        {
            get;
            protected set;
        }
        public int zoomHigh
        {
            get;
            protected set;
        }
        public int zoomThick
        {
            get;
            protected set;
        }
        public ModelCube(List<ModelGroupCtl> list)
        {
            this.list = list;
            Init();
        }
        /// <summary>
        /// InitData must run first, because InitPlanes reads the axes and corners it sets.
        /// </summary>
        private void Init()
        {
            InitData();
            InitPlanes();
        }

        /// <summary>
        /// Returns the non-null model with a transform whose up axis is closest to world up,
        /// keeping the first one on ties, or null if there is none. InitData uses it for the box
        /// axes and origin.
        /// </summary>
        private static ModelGroupCtl GetCabKao(List<ModelGroupCtl> arrlist)
        {
            if (arrlist == null || arrlist.Count == 0)
            {
                return null;
            }
            float disfz = float.MaxValue;
            ModelGroupCtl group = null;
            for (int i = 0; i < arrlist.Count; i++)
            {
                ModelGroupCtl obj = arrlist[i];
                if (obj == null)
                {
                    continue;
                }
                if (obj.transform == null)
                {
                    continue;
                }
                float f = GeometryHelper.Angle(obj.transform.up, Vector3.up);
                if (f < disfz)
                {
                    disfz = f;
                    group = obj;
                }
            }
            return group;
        }
        /// <summary>
        /// Calculating the three axes and eight boundary points based on the tabletop model.
        /// </summary>
        private void InitData()
        {
            ModelGroupCtl group = GetCabKao(list);
            // With no reference model, the axes and corners stay at their zero defaults, and
            // InitPlanes still builds six planes from them.
            if (group == null)
            {
                return;
            }

            // forward is the reference model's transform forward negated; right and up are taken
            // unchanged.
            forward = -group.transform.forward;
            right = group.transform.right;
            up = group.transform.up;
            List<Vector3> arrp = new List<Vector3>();
            for (int i = 0; i < list.Count; i++)
            {
                ModelGroupCtl obj = list[i];
                if (obj == null)
                {
                    continue;
                }
                // Positions are multiplied by 1000, as p0 is below, so corners and extents share
                // one scale.
                Vector3 center = obj.GetCenterPositon(false) * 1000;
                Vector3 zoom = new Vector3(obj.ZoomWidth, obj.ZoomHigh, obj.ZoomThick);
                Vector3 p111 = Vector3.zero;
                Vector3 p222 = Vector3.zero;
                Vector3 p333 = Vector3.zero;
                Vector3 p444 = Vector3.zero;
                Vector3 p111_ = Vector3.zero;
                Vector3 p222_ = Vector3.zero;
                Vector3 p333_ = Vector3.zero;
                Vector3 p444_ = Vector3.zero;
                // The eight bounding corners of each model, taken from its own axes and zoom
                // sizes, are gathered in arrp; the box then only has to enclose these points.
                SceneInterfaceFunHelper.GetModelBoundsPoints(center, zoom, obj.transform.right, obj.transform.up, obj.transform.forward, ref p111, ref p222, ref p333, ref p444, ref p111_, ref p222_, ref p333_, ref p444_);
                arrp.Add(p111);
                arrp.Add(p222);
                arrp.Add(p333);
                arrp.Add(p444);
                arrp.Add(p111_);
                arrp.Add(p222_);
                arrp.Add(p333_);
                arrp.Add(p444_);
            }
            // Each extent starts at 0 and can only grow, so the box always contains p0.
            float thickb = 0;
            float thickf = 0;
            float widthl = 0;
            float widthr = 0;
            float hightd = 0;
            float hightu = 0;
            Vector3 p0 = group.transform.position * 1000;
            for (int i = 0; i < arrp.Count; i++)
            {
                Vector3 p1 = arrp[i];
                Vector3 dir = p1 - p0;
                // Distances from the planes through p0 normal to each axis; the angle tests below
                // decide which side of p0 the point lies on, and so which extent it can raise.
                float distance1 = GeometryHelper.GetPlaneToPointDestance(forward, p0, p1);
                float distance2 = GeometryHelper.GetPlaneToPointDestance(right, p0, p1);
                float distance3 = GeometryHelper.GetPlaneToPointDestance(up, p0, p1);

                float angle1 = GeometryHelper.Angle(dir.normalized, forward);
                float angle2 = GeometryHelper.Angle(dir.normalized, -forward);
                // For example, with points 300 ahead of and 200 behind p0 along forward, thickf
                // becomes 300, thickb becomes 200 and zoomThick becomes 500.
                if (angle1 < angle2)
                {
                    if (distance1 > thickf)
                    {
                        thickf = distance1;
                    }
                }
                else
                {
                    if (distance1 > thickb)
                    {
                        thickb = distance1;
                    }
                }
                angle1 = GeometryHelper.Angle(dir.normalized, right);
                angle2 = GeometryHelper.Angle(dir.normalized, -right);
                if (angle1 < angle2)
                {
                    if (distance2 > widthr)
                    {
                        widthr = distance2;
                    }
                }
                else
                {
                    if (distance2 > widthl)
                    {
                        widthl = distance2;
                    }
                }
                angle1 = GeometryHelper.Angle(dir.normalized, up);
                angle2 = GeometryHelper.Angle(dir.normalized, -up);
                if (angle1 < angle2)
                {
                    if (distance3 > hightu)
                    {
                        hightu = distance3;
                    }
                }
                else
                {
                    if (distance3 > hightd)
                    {
                        hightd = distance3;
                    }
                }
            }
            zoomWidth = Mathf.RoundToInt(widthl + widthr);
            zoomHigh = Mathf.RoundToInt(hightu + hightd);
            zoomThick = Mathf.RoundToInt(thickb + thickf);

            p1_mm = p0 - forward * thickb - right * widthl + up * hightu;
            p2_mm = p0 + forward * thickf - right * widthl + up * hightu;
            p3_mm = p0 + forward * thickf + right * widthr + up * hightu;
            p4_mm = p0 - forward * thickb + right * widthr + up * hightu;

            p1_mm_ = p0 - forward * thickb - right * widthl - up * hightd;
            p2_mm_ = p0 + forward * thickf - right * widthl - up * hightd;
            p3_mm_ = p0 + forward * thickf + right * widthr - up * hightd;
            p4_mm_ = p0 - forward * thickb + right * widthr - up * hightd;
            // Midpoint of the opposite corners p1_mm_ (back-left-bottom) and p3_mm
            // (front-right-top), which is the box centre.
            center_mm = (p1_mm_ + p3_mm) * 0.5f;
        }
        /// <summary>
        /// Initializing the six rectangular planes of a cube
        /// </summary>
        private void InitPlanes()
        {
            // Each face takes list as owner, so a query passing that same list skips the cube's
            // own faces. Corners are given in order around each face, and the normals point
            // outward.
            plane_back = new PlaneRect(list, p4_mm, p1_mm, p1_mm_, p4_mm_, -forward);
            plane_forward = new PlaneRect(list, p2_mm, p3_mm, p3_mm_, p2_mm_, forward);

            plane_left = new PlaneRect(list, p1_mm, p2_mm, p2_mm_, p1_mm_, -right);
            plane_right = new PlaneRect(list, p3_mm, p4_mm, p4_mm_, p3_mm_, right);

            plane_top = new PlaneRect(list, p1_mm, p2_mm, p3_mm, p4_mm, up);
            plane_botton = new PlaneRect(list, p1_mm_, p2_mm_, p3_mm_, p4_mm_, -up);
        }
    }
}
