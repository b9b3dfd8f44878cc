/*
 * Builds a selectable 3D shape around one plane mesh kit and answers the editor's queries about
 * it: its center, its facing, its outline points, ownership checks and the data object it edits.
 * The constructor stores the camera and kit and reads the CPlane data from the kit; every later
 * query goes back to the kit and returns null, false or nothing when the kit is absent. Outline
 * points are gathered from the kit and its sub kits, each copied to the kit's minimum and maximum
 * offsets. The YJX and TJX getters and setters find what the kit belongs to and read or write that
 * owner's flag. GetCloseUp picks a camera spot by raycasting from the kit's center.
 */
using System.Collections.Generic;
using System.Linq;
using Data.House.Client;
using DG.Tweening;
using LitJson;
using UnityEngine;

namespace GLDraw
{
    /// <summary>
    /// 3D图形的像素空间类
    /// </summary>
    public class GLDrawObj3DHouseKit : GLDrawObj3D, IGLDrawObjChooseInfoPlane
    {
        #region Data

        /// <summary>
        /// The data stays null when the kit passed to the constructor is null, so callers such as
        /// GetPrtObjs must check it.
        /// </summary>
        public CPlane data { get; protected set; }
        public NewPlaneMeshKit mng { get; protected set; }

        #endregion

        #region Init

        public GLDrawObj3DHouseKit(EditorControlPerspective cam, NewPlaneMeshKit mng)
        {
            this.cam = cam;
            this.mng = mng;
            // The kit is stored before the data is read, and InitInfo runs after both are set.
            if (this.mng != null)
            {
                this.data = this.mng.GetDataRef<CPlane>();
            }

            InitInfo();
        }

        #endregion

        #region IGLDrawObjChooseInfoPlane
        public override Vector3? GetObjCenterM()
        {
            // Testing !mng, not == null, also treats a destroyed Unity object as absent.
            if (!mng) { return null; }
            return mng.GetCenter_M();
        }

        public override Vector3? GetObjForward()
        {
            if (!mng) { return null; }
            // The result is the kit's forward vector reversed.
            return (-mng.GetForward());
        }

        public override List<Vector3> GetObjBoundsPointsM()
        {
            if (!mng) { return null; }
            // The points come from AddPoints in kit space and are then passed through Zoom with
            // factor 0.001 before they are returned.
            List<Vector3> ls = new List<Vector3>();
            AddPoints(mng, ref ls);
            ls = GeometryHelper.Zoom(ls, 0.001f);
            return ls;
        }

        /// <summary>
        /// Recurses through the kit tree. Each level appends its raw outline, then a copy of that
        /// outline for each nonzero offset, then its sub kits' points. For example, a 4-point
        /// outline with min offset 0 and max offset 20 adds 8 points: the raw 4, then the same 4
        /// moved 20 units along the unit forward vector. A zero offset adds no copy, because it
        /// would repeat the raw outline.
        /// </summary>
        private static void AddPoints(NewPlaneMeshKit kit, ref List<Vector3> list)
        {
            if (kit == null) { return; }
            List<Vector3> ls = kit.GetTemplateOuts3();
            // A kit with no outline adds nothing, and its sub kits are skipped too, because this
            // return comes before the sub kit loop.
            if (ls == null)
            {
                return;
            }

            list.AddRange(ls);

            int min_offset = kit.GetMinOffset();
            int max_offset = kit.GetMaxOffset();
            if (min_offset != 0)
            {
                // Forward is normalized here, so the shift is exactly the offset value, whatever
                // length GetForward returns.
                Vector3 d1 = kit.GetForward().normalized * min_offset;
                for (int i = 0; i < ls.Count; i++)
                {
                    list.Add(ls[i] + d1);
                }
            }
            if (max_offset != 0)
            {
                Vector3 d2 = kit.GetForward().normalized * max_offset;
                for (int i = 0; i < ls.Count; i++)
                {
                    list.Add(ls[i] + d2);
                }
            }

            List<NewPlaneMeshKit> subs = kit.GetSubKit();
            if (subs != null)
            {
                for (int i = 0; i < subs.Count; i++)
                {
                    // The same list is passed down by reference, so points from every depth end up
                    // in one list in depth-first order.
                    AddPoints(subs[i], ref list);
                }
            }
        }
        
        public override List<object> GetPrtObjs()
        {
            // Never returns null. The list is empty when there is no data, otherwise it holds only
            // the data.
            List<object> v = new List<object>();
            if (data == null) { return v; }
            v.Add(data);
            return v;
        }


        public override bool CheckSelf(Transform m)
        {
            if (!m || !mng) return false;
            // The test uses the transforms, so a hit on any child object of the kit also counts as
            // this shape.
            return CheckSelfOrChild(m.transform, mng.transform);
        }

        public override void InitInfo()
        {
            base.InitInfo();
        }
        
        #endregion

        #region private

        /// <summary>
        /// Draws the kit outline twice, shifted by the min and max offsets, and joins the matching
        /// points with connector lines. Here forward is not normalized, so the shift scales with
        /// its length.
        /// </summary>
        private void DarwKit(NewPlaneMeshKit kit, int w_draw_sp)
        {
            if (kit == null) { return; }
            Vector3 d1 = kit.GetForward() * kit.GetMinOffset();
            Vector3 d2 = kit.GetForward() * kit.GetMaxOffset();
            DarwKit(kit.GetTemplateOuts3(), d1, d2, w_draw_sp);
        }
        private void DarwKit(List<Vector3> ls, Vector3 d1, Vector3 d2, int w_draw_sp)
        {
            if (ls == null)
            {
                return;
            }

            // ls1 and ls2 are built from the same source list, so point i of one lies over point i
            // of the other, which is what the connector pairing relies on.
            List<Vector3> ls1 = new List<Vector3>();
            for (int i = 0; i < ls.Count; i++)
            {
                ls1.Add(ls[i] + d1);
            }

            List<Vector3> ls2 = new List<Vector3>();
            for (int i = 0; i < ls.Count; i++)
            {
                ls2.Add(ls[i] + d2);
            }

            // The connector pairs are taken from the straight points, before any curve is applied
            // to ls1 and ls2.
            List<List<Vector3>> ls3 = new List<List<Vector3>>();
            if (ls1.Count == ls2.Count)
            {
                for (int i = 0; i < ls1.Count; i++)
                {
                    ls3.Add(new List<Vector3> { ls1[i], ls2[i] });
                }
            }

            // Each point set is scaled by 0.001, bent by the kit's curved path, then scaled back
            // by 1000, so the curve works at the smaller scale and the drawing keeps the original
            // scale.
            ls1 = GeometryHelper.Zoom(ls1, 0.001f);
            ApplyCurvedPath(ref ls1);
            ls1 = GeometryHelper.Zoom(ls1, 1000);
            ls2 = GeometryHelper.Zoom(ls2, 0.001f);
            ApplyCurvedPath(ref ls2);
            ls2 = GeometryHelper.Zoom(ls2, 1000);
            AddPolygonLine3D(ls1, null, GLDrawObjColorType.e_color_white_255_128_64_change, null, w_draw_sp, null, null, true);
            AddPolygonLine3D(ls2, null, GLDrawObjColorType.e_color_white_255_128_64_change, null, w_draw_sp, null, null, true);

            // Each two-point connector is curved on its own, so on a curved kit each edge follows
            // the same bend as the outlines.
            for (int i = 0; i < ls3.Count; i++)
            {
                List<Vector3> v = ls3[i];
                v = GeometryHelper.Zoom(v, 0.001f);
                ApplyCurvedPath(ref v);
                v = GeometryHelper.Zoom(v, 1000);
                AddPathLine3D(v, null, GLDrawObjColorType.e_color_white_255_128_64_change, null, w_draw_sp, null, null, true);
            }
        }

        #endregion

        #region 010
        public bool CheckHaveBelongKit()
        {
            // Both calls forward to the kit and report false when there is no kit.
            if (mng == null) { return false; }
            return mng.CheckHaveBelongKit();
        }
        public bool Delete()
        {
            if (mng == null) { return false; }
            return mng.Delete();
        }
        #endregion

        #region 
        /// <summary>
        /// Returns null when there is no kit or the kit belongs to none of the four owner kinds.
        /// Otherwise it returns 1 if YJX is set, 0 if not, and 2 if the related lines or walls
        /// disagree. The checks run in order: wall, prism line, prism up face, ceiling. The first
        /// match wins, so a kit owned by both a wall and a ceiling reads the wall's flag.
        /// </summary>
        public int? GetHaveYJX()
        {
            NewPlaneMeshKit kit = mng;
            if (kit != null)
            {
                NewWallPlaneMng kitWall = kit.GetBelong<NewWallPlaneMng>();
                NewStraightPrismLineMng kitPrismLine = kit.GetBelong<NewStraightPrismLineMng>();
                NewStraightPrismMng kitPrismUP = kit.GetBelong<NewStraightPrismMng>();
                NewCeilingPlaneMng kitCeiling = kit.GetBelong<NewCeilingPlaneMng>();
                if (kitWall != null)
                {
                    if (kitWall.CheckHaveYJX()) { return 1; }
                    else { return 0; }
                }
                else if (kitPrismLine != null)
                {
                    if (kitPrismLine.CheckHaveYJX()) { return 1; }
                    else { return 0; }
                }
                else if (kitPrismUP != null && kit == kitPrismUP.GetMngUp())
                {
                    List<NewStraightPrismLineMng> lines = kitPrismUP.GetLinesMng();
                    if (lines != null)
                    {
                        // The two flags record whether any line is set and whether any line is
                        // unset. The loop stops once both are seen, because the answer is then 2.
                        // For example, lines set, unset, set give 2 after the second line. An
                        // empty list or one with only null entries leaves both false and gives 0.
                        bool hasTrue = false;
                        bool hasFalse = false;
                        for (int i = 0; i < lines.Count; i++)
                        {
                            if (lines[i] == null) { continue; }
                            if (lines[i].CheckHaveYJX()) { hasTrue = true; }
                            else { hasFalse = true; }
                            if (hasTrue && hasFalse) { break; }
                        }
                        if (hasTrue && hasFalse)
                        {
                            return 2;
                        }
                        else if (hasTrue)
                        {
                            return 1;
                        }
                        else
                        {
                            return 0;
                        }
                    }
                    else { return 0; }
                }
                else if (kitCeiling != null)
                {
                    // A ceiling's answer comes from the walls of its room, not from the ceiling
                    // itself. A ceiling with no room gives 0, not null.
                    NewRoomMng kitRoom = kitCeiling.GetBelong<NewRoomMng>();
                    if (kitRoom == null)
                    {
                        return 0;
                    }
                    List<NewWallPlaneMng> walls = kitRoom.GetRelateWallPlanes();
                    if (walls != null)
                    {
                        bool hasTrue = false;
                        bool hasFalse = false;
                        for (int i = 0; i < walls.Count; i++)
                        {
                            if (walls[i] == null) { continue; }
                            if (walls[i].CheckHaveYJX()) { hasTrue = true; }
                            else { hasFalse = true; }
                            if (hasTrue && hasFalse) { break; }
                        }
                        if (hasTrue && hasFalse)
                        {
                            return 2;
                        }
                        else if (hasTrue)
                        {
                            return 1;
                        }
                        else
                        {
                            return 0;
                        }
                    }
                    else { return 0; }
                }
            }
            return null;
        }
        /// <summary>
        /// Mirrors GetHaveYJX for the TJX flag. The prism branch is taken only when this kit is the
        /// prism's down mesh, and a ground plane stands where the ceiling stands there, reading the
        /// walls of its room.
        /// </summary>
        public int? GetHaveTJX()
        {
            NewPlaneMeshKit kit = mng;
            if (kit != null)
            {
                NewWallPlaneMng kitWall = kit.GetBelong<NewWallPlaneMng>();
                NewStraightPrismLineMng kitPrismLine = kit.GetBelong<NewStraightPrismLineMng>();
                NewStraightPrismMng kitPrismDown = kit.GetBelong<NewStraightPrismMng>();
                NewGroundPlaneMng kitGround = kit.GetBelong<NewGroundPlaneMng>();
                if (kitWall != null)
                {
                    if (kitWall.CheckHaveTJX()) { return 1; }
                    else { return 0; }
                }
                else if (kitPrismLine != null)
                {
                    if (kitPrismLine.CheckHaveTJX()) { return 1; }
                    else { return 0; }
                }
                else if (kitPrismDown != null && kit == kitPrismDown.GetMngDown())
                {
                    List<NewStraightPrismLineMng> lines = kitPrismDown.GetLinesMng();
                    if (lines != null)
                    {
                        bool hasTrue = false;
                        bool hasFalse = false;
                        for (int i = 0; i < lines.Count; i++)
                        {
                            if (lines[i] == null) { continue; }
                            if (lines[i].CheckHaveTJX()) { hasTrue = true; }
                            else { hasFalse = true; }
                            if (hasTrue && hasFalse) { break; }
                        }
                        if (hasTrue && hasFalse)
                        {
                            return 2;
                        }
                        else if (hasTrue)
                        {
                            return 1;
                        }
                        else
                        {
                            return 0;
                        }
                    }
                    else { return 0; }
                }
                else if (kitGround != null)
                {
                    NewRoomMng kitRoom = kitGround.GetBelong<NewRoomMng>();
                    if (kitRoom == null)
                    {
                        return 0;
                    }
                    List<NewWallPlaneMng> walls = kitRoom.GetRelateWallPlanes();
                    if (walls != null)
                    {
                        // Same set, unset or mixed count as above: all set gives 1, mixed gives 2,
                        // and no usable walls gives 0.
                        bool hasTrue = false;
                        bool hasFalse = false;
                        for (int i = 0; i < walls.Count; i++)
                        {
                            if (walls[i] == null) { continue; }
                            if (walls[i].CheckHaveTJX()) { hasTrue = true; }
                            else { hasFalse = true; }
                            if (hasTrue && hasFalse) { break; }
                        }
                        if (hasTrue && hasFalse)
                        {
                            return 2;
                        }
                        else if (hasTrue)
                        {
                            return 1;
                        }
                        else
                        {
                            return 0;
                        }
                    }
                    else { return 0; }
                }
            }
            return null;
        }
        /// <summary>
        /// Uses the same owner order as GetHaveYJX, so a value written here is the one GetHaveYJX
        /// reads back. For a prism up face or a ceiling, every non-null line or wall gets the same
        /// value, which makes a mixed result of 2 become 0 or 1.
        /// </summary>
        public void SetHaveYJX(bool b)
        {
            NewPlaneMeshKit kit = mng;
            if (kit == null)
            {
                return;
            }
            NewWallPlaneMng kitWall = kit.GetBelong<NewWallPlaneMng>();
            NewStraightPrismLineMng kitPrismLine = kit.GetBelong<NewStraightPrismLineMng>();
            NewStraightPrismMng kitPrismUP = kit.GetBelong<NewStraightPrismMng>();
            NewCeilingPlaneMng kitCeiling = kit.GetBelong<NewCeilingPlaneMng>();
            if (kitWall != null)
            {
                kitWall.SetHaveYJX(b);
            }
            else if (kitPrismLine != null)
            {
                kitPrismLine.SetHaveYJX(b);
            }
            else if (kitPrismUP != null && kit == kitPrismUP.GetMngUp())
            {
                List<NewStraightPrismLineMng> lines = kitPrismUP.GetLinesMng();
                // With no lines, nothing is written and the method returns silently.
                if (lines == null)
                {
                    return;
                }
                for (int i = 0; i < lines.Count; i++)
                {
                    if (lines[i] == null) { continue; }
                    lines[i].SetHaveYJX(b);
                }
            }
            else if (kitCeiling != null)
            {
                NewRoomMng kitRoom = kitCeiling.GetBelong<NewRoomMng>();
                if (kitRoom == null)
                {
                    return;
                }
                List<NewWallPlaneMng> walls = kitRoom.GetRelateWallPlanes();
                if (walls != null)
                {
                    for (int i = 0; i < walls.Count; i++)
                    {
                        if (walls[i] == null) { continue; }
                        walls[i].SetHaveYJX(b);
                    }
                }
            }
        }
        /// <summary>
        /// Write side of GetHaveTJX. It follows the same owner order, and the prism branch applies
        /// only to the down mesh.
        /// </summary>
        public void SetHaveTJX(bool b)
        {
            NewPlaneMeshKit kit = mng;
            if (kit == null)
            {
                return;
            }
            NewWallPlaneMng kitWall = kit.GetBelong<NewWallPlaneMng>();
            NewStraightPrismLineMng kitPrismLine = kit.GetBelong<NewStraightPrismLineMng>();
            NewStraightPrismMng kitPrismDown = kit.GetBelong<NewStraightPrismMng>();
            NewGroundPlaneMng kitGround = kit.GetBelong<NewGroundPlaneMng>();
            if (kitWall != null)
            {
                kitWall.SetHaveTJX(b);
            }
            else if (kitPrismLine != null)
            {
                kitPrismLine.SetHaveTJX(b);
            }
            else if (kitPrismDown != null && kit == kitPrismDown.GetMngDown())
            {
                List<NewStraightPrismLineMng> lines = kitPrismDown.GetLinesMng();
                if (lines == null)
                {
                    return;
                }
                for (int i = 0; i < lines.Count; i++)
                {
                    if (lines[i] == null) { continue; }
                    lines[i].SetHaveTJX(b);
                }
            }
            else if (kitGround != null)
            {
                // For a ground plane, the flag goes to every related wall of the owning room. A
                // ground plane with no room changes nothing.
                NewRoomMng kitRoom = kitGround.GetBelong<NewRoomMng>();
                if (kitRoom == null)
                {
                    return;
                }
                List<NewWallPlaneMng> walls = kitRoom.GetRelateWallPlanes();
                if (walls != null)
                {
                    for (int i = 0; i < walls.Count; i++)
                    {
                        if (walls[i] == null) { continue; }
                        walls[i].SetHaveTJX(b);
                    }
                }
            }
        }
        #endregion

        #region Template
        /// <summary>
        /// Bends the points in place by the kit's curved path. Without a kit the points are left as
        /// they are.
        /// </summary>
        private void ApplyCurvedPath(ref List<Vector3> target_m)
        {
            if (mng == null)
            {
                return;
            }
            mng.ApplyCurvedPath(ref target_m);
            return;
        }

        /// <summary>
        /// Sets lookpoint to the kit center and pos to a camera spot. The default pos is 3 units
        /// along forward. The five candidate directions lean up from the kit, with forward, right
        /// and left parts. dir is never written. When the kit has no outline, the default pos
        /// stays.
        /// </summary>
        public void GetCloseUp(ref Vector3 pos, ref Vector3 dir, ref Vector3 lookpoint)
        {
            NewPlaneMeshKit kit = mng;
            if (kit == null) { return; }
            Vector3 f = kit.GetForward();
            Vector3 u = kit.GetUp();
            Vector3 r = kit.GetRight();
            lookpoint = mng.GetCenter_M();
            pos = lookpoint + f * 3;

            Vector3 d1 = f + u;
            Vector3 d2 = f + u + r;
            Vector3 d3 = f + u - r;
            Vector3 d4 = u - r;
            Vector3 d5 = u + r;

            List<Vector3> ar = kit.GetTemplateOuts3();
            if (ar == null || ar.Count == 0) { return; }

            float x_min = ar.Min(v => v.x);
            float x_max = ar.Max(v => v.x);
            float y_min = ar.Min(v => v.y);
            float y_max = ar.Max(v => v.y);
            float z_min = ar.Min(v => v.z);
            float z_max = ar.Max(v => v.z);

            // The largest extent of the outline on any axis is divided by 1000, the same factor
            // that Zoom reverses elsewhere.
            float dis_x = (x_max - x_min) / 1000;
            float dis_y = (y_max - y_min) / 1000;
            float dis_z = (z_max - z_min) / 1000;
            float dis = Mathf.Max(dis_x, dis_y, dis_z);

            // The outline's half size and one and a half times its size are turned into view
            // distances. For example, dis = 4 gives min = GetDis(2) ≈ 1.73 and max = GetDis(6) ≈
            // 5.20.
            float min = GetDis(dis * 0.5f);
            float max = GetDis(dis * 1.5f);
            List<Vector3> dirs = new List<Vector3>() { d1, d2, d3, d4, d5 };

            float dir_dis_ = float.MaxValue;
            for (int i = 0; i < dirs.Count; i++)
            {
                RaycastHit hit;
                // A direction whose ray hits nothing within 1000 is skipped, as is a hit closer
                // than min.
                if (Physics.Raycast(lookpoint, dirs[i].normalized, out hit, 1000))
                {
                    float dis_ = hit.distance;
                    if (dis_ < min)
                    {
                        continue;
                    }
                    if (dis_ > max)
                    {
                        // Hits farther than max are clamped to max, so any direction with enough
                        // free space scores 0 and wins. Ties keep the earliest direction in the
                        // list, because the test below is strict. If no direction qualifies, pos
                        // keeps its default.
                        dis_ = max;
                    }

                    float dis_dis_ = Mathf.Abs(dis_ - max);
                    if (dis_dis_ < dir_dis_)
                    {
                        dir_dis_ = dis_dis_;
                        pos = lookpoint + dirs[i].normalized * dis_;
                    }
                }
            }
        }

        /// <summary>
        /// Distance at which a span of f fits inside a 60-degree view angle: half the span divided
        /// by tan 30°. For example, f = 2 gives 1 / 0.577 ≈ 1.73.
        /// </summary>
        private float GetDis(float f)
        {
            f *= 0.5f;
            return f / (Mathf.Tan(0.5f * (60) * Mathf.Deg2Rad));
        }

        #endregion

        /// <summary>
        /// The kit's game object, or null when there is no kit.
        /// </summary>
        public override GameObject obj_extra => mng != null ? mng.gameObject : null;

        /// <summary>
        /// A new shape over the same kit, drawn in cam; a floor kit gives a ground shape.
        /// </summary>
        public GLDrawObj3D CloneSelf(EditorControlPerspective cam)
        {
            // The test looks at the runtime type of mng, so a null kit falls through to a plain
            // kit shape.
            if (mng is NewPlaneMeshKitUpDownGround)
            {
                return new GLDrawObj3DHouseGround(cam, mng);
            }
            return new GLDrawObj3DHouseKit(cam, mng);
        }
    }
}
