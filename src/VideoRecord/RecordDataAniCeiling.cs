/*
 * Wraps one NewPlaneMeshKitUpDownCeiling as a timeline animation target. Centre, axis and corner
 * queries are passed on to the kit, and the answer is Vector3.zero when no kit is set. Keyframe
 * segments are RecordDataAniCeilingSinge objects in the inherited anis list, and AddAni adds them
 * in a free range found around a frame. Unlike the brick target, the whole kit is animated as one
 * object, the show-animation steps defer to the base class, and CheckBelong matches nothing.
 */
using UnityEngine;

namespace VideoRecord
{
    public class RecordDataAniCeiling : RecordDataAniMesh
    {
        /// <summary>
        /// Set only by the constructor. It is also the object that segments animate and that
        /// DoBackAni resets.
        /// </summary>
        public NewPlaneMeshKitUpDownCeiling kit { get; private set; } = null;

        public RecordDataAniCeiling(RecordDataAnis belong, object key, NewPlaneMeshKitUpDownCeiling kit)
        {
            this.belong = belong;
            this.key = key;
            this.kit = kit;
        }

        /// <summary>
        /// Copies share the same key and kit; CopyTo then carries over the inherited state.
        /// </summary>
        public override RecordDataAni Copy(RecordDataAnis belong)
        {
            RecordDataAniCeiling r = new RecordDataAniCeiling(belong, key, kit);

            CopyTo(r);

            return r;
        }

        public override string GetAniTargetName()
        {
            return "吊顶";
        }

        public override Vector3 GetCenter_M()
        {
            if (kit == null)
            {
                return Vector3.zero;
            }

            return kit.GetCenter_M();
        }

        public Vector3 GetForward()
        {
            if (kit == null)
            {
                return Vector3.zero;
            }

            return kit.GetForward();
        }

        public Vector3 GetRight()
        {
            if (kit == null)
            {
                return Vector3.zero;
            }

            return kit.GetRight();
        }

        public Vector3 GetUp()
        {
            if (kit == null)
            {
                return Vector3.zero;
            }

            return kit.GetUp();
        }

        public Vector3 GetMinPointMM()
        {
            if (kit == null)
            {
                return Vector3.zero;
            }

            return kit.GetMinPointMM();
        }

        public Vector3 GetMaxPointMM()
        {
            if (kit == null)
            {
                return Vector3.zero;
            }

            return kit.GetMaxPointMM();
        }

        public override void DoBackAni(Transform target)
        {
            if (kit == null)
            {
                return;
            }
            if (target == null)
            {
                return;
            }

            // Reparenting with worldPositionStays true and then resetting local scale, rotation
            // and position puts the target exactly on the kit's own pose.
            target.transform.SetParent(kit.transform, true);
            target.transform.localScale = Vector3.one;
            target.transform.localRotation = Quaternion.identity;
            target.transform.localPosition = Vector3.zero;
        }

        /// <summary>
        /// Resets the kit transform through DoBackAni(Transform), then runs the after-show step,
        /// which here is the base version.
        /// </summary>
        public override void DoBackAni()
        {
            if (kit == null)
            {
                return;
            }

            DoBackAni(kit.transform);
            DoObjShowAnimationAfter();
        }

        protected override void DoObjShowAnimationBefore()
        {
            base.DoObjShowAnimationBefore();
        }

        protected override void DoObjShowAnimationIng()
        {
            base.DoObjShowAnimationIng();
        }

        protected override void DoObjShowAnimationAfter()
        {
            base.DoObjShowAnimationAfter();
        }

        /// <summary>
        /// Returns false for every GameObject, whereas the brick target searches its plane's
        /// hierarchy.
        /// </summary>
        public override bool CheckBelong(GameObject g)
        {
            return false;
        }

        public override RecordDataAni CheckKeyEquals(System.Object targetkey)
        {
            // Matches only when both keys are NewPlaneMeshKitUpDownCeiling and compare equal; null
            // means no match.
            if (this.key is NewPlaneMeshKitUpDownCeiling && targetkey is NewPlaneMeshKitUpDownCeiling)
            {
                NewPlaneMeshKitUpDownCeiling l1 = this.key as NewPlaneMeshKitUpDownCeiling;
                NewPlaneMeshKitUpDownCeiling l2 = targetkey as NewPlaneMeshKitUpDownCeiling;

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

            // No segment is added when FindStartEndFramerate finds no range around
            // framerate_index. Otherwise the new segment is added, the list is reordered, and the
            // segment is chosen before the base AddAni runs.
            if (FindStartEndFramerate(this.anis, framerate_index, ref start_framerate_index, ref end_framerate_index) == false)
            {
                return;
            }

            RecordDataAniCeilingSinge s = new RecordDataAniCeilingSinge(this);
            s.SetStartEndFramerateIndex(start_framerate_index, end_framerate_index);
            anis.Add(s);
            this.OrderBy();
            s.Choose();

            base.AddAni(framerate_index);
        }
    }
}
