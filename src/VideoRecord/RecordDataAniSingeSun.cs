/*
 * Holds one sun keyframe for RecordDataAniSun: a frame index, a horizontal angle, a position
 * angle, whole_zhou_y and b_is_nishizhen. The owner turns these into the sun rotation between
 * keys. Each setter returns true only when the value changes. The frame index is also stored as
 * singe_index and singe_pos_framerate_bl, so UpdateAnimationStartEndFramerate can recompute the
 * frame from them later.
 */
using UnityEngine;

namespace VideoRecord
{
    public class RecordDataAniSingeSun : RecordDataAniSinge
    {
        /// <summary>
        /// The defaults of 45 and 225 match the owner's default old angles. AddAni overwrites both
        /// with interpolated, rounded values.
        /// </summary>
        public int sun_horizontal_angle { get; private set; } = 45;
        public int sun_position_angle { get; private set; } = 225;
        public int pos_framerate_index { get; protected set; } = 0;
        public int whole_zhou_y { get; protected set; } = 0;
        public bool b_is_nishizhen { get; protected set; } = false;

        public RecordDataAniSingeSun(RecordDataAniSun belong)
        {
            this.belong = belong;
        }

        /// <summary>
        /// Fields are assigned directly rather than through the setters, so the copy neither calls
        /// FindFrameratePosByFramerate nor reorders its owner.
        /// </summary>
        public override RecordDataAniSinge Copy(RecordDataAni belong)
        {
            RecordDataAniSingeSun r = new RecordDataAniSingeSun(belong as RecordDataAniSun);
            r.pos_framerate_index = pos_framerate_index;
            r.singe_index = singe_index;
            r.singe_pos_framerate_bl = singe_pos_framerate_bl;
            r.whole_zhou_y = whole_zhou_y;
            r.b_is_nishizhen = b_is_nishizhen;
            r.sun_horizontal_angle = sun_horizontal_angle;
            r.sun_position_angle = sun_position_angle;
            return r;
        }

        public bool SetSunHorizontalAngle(int v)
        {
            if (sun_horizontal_angle == v)
            {
                return false;
            }

            sun_horizontal_angle = v;
            return true;
        }

        public bool SetSunWholeZhouY(int v)
        {
            if (whole_zhou_y == v)
            {
                return false;
            }

            whole_zhou_y = v;
            return true;
        }

        public bool SetSunIsNiShiZhen(bool v)
        {
            if (b_is_nishizhen == v)
            {
                return false;
            }

            b_is_nishizhen = v;
            return true;
        }

        public bool SetSunPositionAngle(int v)
        {
            if (sun_position_angle == v)
            {
                return false;
            }

            sun_position_angle = v;
            return true;
        }
        /// <summary>
        /// Filled in by FindFrameratePosByFramerate whenever the frame index changes, and read back
        /// by UpdateAnimationStartEndFramerate.
        /// </summary>
        int singe_index = 0;
        float singe_pos_framerate_bl = 0;
        public bool SetFrameratePosIndex(int v)
        {
            if (pos_framerate_index == v)
            {
                return false;
            }

            pos_framerate_index = v;

            // The owner is reordered after each real index change. An unchanged value returns
            // early and skips both this lookup and the reorder.
            FindFrameratePosByFramerate(pos_framerate_index, ref singe_index, ref singe_pos_framerate_bl);
            belong.OrderBy();

            return true;
        }
        public override int GetCenterFramertate()
        {
            return pos_framerate_index;
        }
        public override void UpdateAnimationStartEndFramerate()
        {
            // Recomputes the frame from the stored position; SetFrameratePosIndex then updates and
            // reorders only if the frame differs.
            int t = FindFramerateByFrameratePos(singe_index, singe_pos_framerate_bl);
            SetFrameratePosIndex(t);
        }
        /// <summary>
        /// Deletes this key when its frame lies in the inclusive range. With start 10 and end 20,
        /// keys at both 10 and 20 are removed.
        /// </summary>
        public override void Delete(int start, int end)
        {
            if (pos_framerate_index >= start && pos_framerate_index <= end)
            {
                Delete();
            }
        }
        /// <summary>
        /// False without an owner; otherwise the owner's CheckIsLast decides.
        /// </summary>
        public bool CheckIsLast()
        {
            if (belong == null)
            {
                return false;
            }

            return belong.CheckIsLast(this);
        }
    }
}
