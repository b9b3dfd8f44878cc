/*
 * Wraps one NewCustomPlaneMesh as a timeline animation target. Questions about direction, extent
 * and bricks are passed on to the plane, and the answer is a zero vector or null when no plane is
 * set. Keyframe segments are RecordDataAniBrickSinge objects kept in the inherited anis list.
 * AddAni creates them either in a free range found around a frame or from values given outright.
 * DoBackAni puts every brick back under the plane with an identity local transform, then runs the
 * plane's after-show step.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace VideoRecord
{
    public class RecordDataAniBrick : RecordDataAniMesh
    {
        /// <summary>
        /// Set only by the constructor. Most members below check it for null and then fall back to
        /// Vector3.zero, null or doing nothing.
        /// </summary>
        public NewCustomPlaneMesh plane { get; private set; } = null;

        public RecordDataAniBrick(RecordDataAnis belong, object key, NewCustomPlaneMesh plane)
        {
            this.belong = belong;
            this.key = key;
            this.plane = plane;
        }

        /// <summary>
        /// Builds a record for the new owner with the same key and plane, then passes it to CopyTo
        /// for the inherited state.
        /// </summary>
        public override RecordDataAni Copy(RecordDataAnis belong)
        {
            RecordDataAniBrick r = new RecordDataAniBrick(belong, key, plane);

            CopyTo(r);

            return r;
        }

        public override string GetAniTargetName()
        {
            return "拼砖";
        }

        public override Vector3 GetCenter_M()
        {
            if (plane == null)
            {
                return Vector3.zero;
            }

            return plane.GetCenter_M();
        }

        /// <summary>
        /// Returns the plane's bricks as GetBricksNoMerge gives them, or null without a plane.
        /// RecordDataAniBrickSinge builds one track per brick from this list.
        /// </summary>
        public List<NewCustomPlaneBrickMesh> GetBricks()
        {
            if (plane == null)
            {
                return null;
            }

            return plane.GetBricksNoMerge();
        }

        public Vector3 GetForward()
        {
            if (plane == null)
            {
                return Vector3.zero;
            }

            return plane.GetForward();
        }

        public Vector3 GetRight()
        {
            if (plane == null)
            {
                return Vector3.zero;
            }

            return plane.GetRight();
        }

        public Vector3 GetUp()
        {
            if (plane == null)
            {
                return Vector3.zero;
            }

            return plane.GetUp();
        }

        /// <summary>
        /// Corner points in MM, read from the plane; RecordDataAniBrickSinge divides them by 1000
        /// before measuring distances to brick centres. Both are Vector3.zero without a plane.
        /// </summary>
        public Vector3 GetMinPointMM()
        {
            if (plane == null)
            {
                return Vector3.zero;
            }

            return plane.GetMinPointMM();
        }

        public Vector3 GetMaxPointMM()
        {
            if (plane == null)
            {
                return Vector3.zero;
            }

            return plane.GetMaxPointMM();
        }

        public override void DoBackAni(Transform target)
        {
            if (plane == null)
            {
                return;
            }
            if (target == null)
            {
                return;
            }

            // Reparenting with worldPositionStays true and then resetting the local values puts
            // the target exactly at the plane's pivot, rotation and scale, whatever an animation
            // left on it.
            target.transform.SetParent(plane.transform, true);
            target.transform.localScale = Vector3.one;
            target.transform.localRotation = Quaternion.identity;
            target.transform.localPosition = Vector3.zero;
        }

        public override void DoBackAni()
        {
            if (plane == null)
            {
                return;
            }

            // Null entries are skipped. After all bricks are reset, the plane's after-show step
            // runs once.
            List<NewCustomPlaneBrickMesh> bricks = plane.GetBricksNoMerge();
            if (bricks == null)
            {
                return;
            }

            for (int i = 0; i < bricks.Count; i++)
            {
                if (bricks[i] == null)
                {
                    continue;
                }

                DoBackAni(bricks[i].transform);
            }

            DoObjShowAnimationAfter();
        }

        /// <summary>
        /// The three show-animation steps are passed on to the plane and do nothing without one.
        /// </summary>
        protected override void DoObjShowAnimationBefore()
        {
            if (plane == null)
            {
                return;
            }

            plane.DoObjShowAnimationBefore();
        }

        protected override void DoObjShowAnimationIng()
        {
            if (plane == null)
            {
                return;
            }

            plane.DoObjShowAnimationIng();
        }

        protected override void DoObjShowAnimationAfter()
        {
            if (plane == null)
            {
                return;
            }

            plane.DoObjShowAnimationAfter();
        }

        public override bool CheckBelong(GameObject g)
        {
            // Starts the hierarchy search at the plane's own GameObject.
            return CheckBelong(g, plane.gameObject);
        }

        /// <summary>
        /// Depth-first search that is true when g is other itself or any descendant of it. It is
        /// false when either argument is null.
        /// </summary>
        private bool CheckBelong(GameObject g, GameObject other)
        {
            if (g == null)
            {
                return false;
            }
            if (other == null)
            {
                return false;
            }
            if (g == other)
            {
                return true;
            }

            for (int i = 0; i < other.transform.childCount; i++)
            {
                if (CheckBelong(g, other.transform.GetChild(i).gameObject))
                {
                    return true;
                }
            }

            return false;
        }

        public override RecordDataAni CheckKeyEquals(System.Object targetkey)
        {
            // Matches only when both keys are NewCustomPlaneMesh and compare equal. Any other key
            // type gives null, meaning no match.
            if (this.key is NewCustomPlaneMesh && targetkey is NewCustomPlaneMesh)
            {
                NewCustomPlaneMesh l1 = this.key as NewCustomPlaneMesh;
                NewCustomPlaneMesh l2 = targetkey as NewCustomPlaneMesh;

                if (l1 == l2)
                {
                    return this;
                }
            }

            return null;
        }

        public override void AddAni(int framerate_index)
        {
            int start_framerate_index = 0;
            int end_framerate_index = 0;

            // FindStartEndFramerate fills in the start and end indices of the new segment around
            // framerate_index. When it reports false, no segment is added.
            if(FindStartEndFramerate(this.anis, framerate_index, ref start_framerate_index, ref end_framerate_index) == false)
            {
                return;
            }

            RecordDataAniBrickSinge s = new RecordDataAniBrickSinge(this);
            s.SetStartEndFramerateIndex(start_framerate_index, end_framerate_index);
            anis.Add(s);
            // The list is reordered after the add, and the new segment is chosen before the base
            // AddAni runs.
            this.OrderBy();
            s.Choose();


            base.AddAni(framerate_index);
        }

        /// <summary>
        /// Adds a segment with the given type, range and reverse flag exactly as given. There is no
        /// free-range search, no Choose and no base AddAni call.
        /// </summary>
        public void AddAni(AniType t, int start, int end, bool b_reverse)
        {
            RecordDataAniBrickSinge s = new RecordDataAniBrickSinge(this, t, start, end, b_reverse);
            anis.Add(s);
            this.OrderBy();
        }
    }
}
