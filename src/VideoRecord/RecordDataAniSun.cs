/*
 * Drives a Light's rotation from a list of RecordDataAniSingeSun keys. For any frame,
 * DoSunQuaternion orders the keys and holds the first or last key outside their range. Inside the
 * range it evaluates two AnimationCurves: one for the horizontal angle and one for a position
 * angle that is summed across keys so it can turn past 360 degrees. DoObjectAnimation applies the
 * result, AddAni seeds a new key with the value at its frame, and DoBackAni restores the angles
 * captured at construction. GetAllSunAngle computes the same summed angles per key frame into
 * dictionaries.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace VideoRecord
{
    public class RecordDataAniSun : RecordDataAni
    {
        /// <summary>
        /// The light being rotated. When it is null, DoBackAni and DoObjectAnimation do nothing and
        /// GetCenter_M falls back to the base.
        /// </summary>
        public Light light;

        /// <summary>
        /// Angles that DoBackAni restores. They are also the values DoSunQuaternion's callers keep
        /// when there are no keys.
        /// </summary>
        public float old_sun_horizontal_angle { get; protected set; } = 45;
        public float old_sun_position_angle { get; protected set; } = 225;

        public RecordDataAniSun(RecordDataAnis belong, object key, Light light, float old_sun_horizontal_angle, float old_sun_position_angle)
        {
            this.belong = belong;
            this.key = key;
            this.light = light;
            this.old_sun_horizontal_angle = old_sun_horizontal_angle;
            this.old_sun_position_angle = old_sun_position_angle;
        }

        public override RecordDataAni Copy(RecordDataAnis belong)
        {
            RecordDataAniSun r = new RecordDataAniSun(belong, key, light, old_sun_horizontal_angle, old_sun_position_angle);

            CopyTo(r);

            return r;
        }

        public override string GetAniTargetName()
        {
            return "太阳光";
        }

        public override Vector3 GetCenter_M()
        {
            if (light == null)
            {
                return base.GetCenter_M();
            }

            return light.transform.position;
        }

        public override void DoBackAni()
        {
            if (light == null)
            {
                return;
            }

            // Tilts about X by the horizontal angle first, then turns about world up by the
            // position angle. DoObjectAnimation uses the same two steps.
            light.transform.rotation = Quaternion.Euler(old_sun_horizontal_angle, 0.0f, 0.0f);
            light.transform.Rotate(Vector3.up, old_sun_position_angle, Space.World);

        }

        /// <summary>
        /// True when a key already sits on framerate_index. AddAni uses it to keep one key per
        /// frame.
        /// </summary>
        private bool CheckHaveAni(int framerate_index)
        {
            if (anis == null)
            {
                return false;
            }

            for (int i = 0; i < anis.Count; i++)
            {
                RecordDataAniSingeSun asms = anis[i] as RecordDataAniSingeSun;
                if (asms == null)
                {
                    continue;
                }
                if (asms.pos_framerate_index == framerate_index)
                {
                    return true;
                }
            }

            return false;
        }

        public override RecordDataAni CheckKeyEquals(System.Object targetkey)
        {
            if (this.key is Light && targetkey is Light)
            {
                Light l1 = this.key as Light;
                Light l2 = targetkey as Light;

                if (l1 == l2)
                {
                    return this;
                }
            }

            return null;
        }

        /// <summary>
        /// Always allows adding; duplicate frames are refused inside AddAni instead.
        /// </summary>
        public override bool CheckCanAddAni()
        {
            return true;
        }

        public override void AddAni(int framerate_index)
        {
            if (CheckHaveAni(framerate_index))
            {
                return;
            }

            // The new key gets its frame before it is in anis. Its angles are then seeded with the
            // interpolated angles at that frame, rounded to whole degrees.
            RecordDataAniSingeSun s = new RecordDataAniSingeSun(this);
            s.SetFrameratePosIndex(framerate_index);
            float angle1 = old_sun_horizontal_angle;
            float angle2 = old_sun_position_angle;
            DoSunQuaternion(framerate_index, ref angle1, ref angle2);
            s.SetSunHorizontalAngle((int)Mathf.RoundToInt(angle1));
            s.SetSunPositionAngle((int)Mathf.RoundToInt(angle2));
            anis.Add(s);
            this.OrderBy();
            s.Choose();

            base.AddAni(framerate_index);
        }

        public override void DoObjectAnimation(int framerate_index)
        {
            if (light == null)
            {
                return;
            }

            float angle1 = old_sun_horizontal_angle;
            float angle2 = old_sun_position_angle;
            DoSunQuaternion(framerate_index, ref angle1, ref angle2);
            light.transform.rotation = Quaternion.Euler(angle1, 0.0f, 0.0f);
            light.transform.Rotate(Vector3.up, angle2, Space.World);
        }

        /// <summary>
        /// With no keys, the ref angles keep the values the caller passed in.
        /// </summary>
        private void DoSunQuaternion(int framerate_index, ref float sun_horizontal_angle, ref float sun_position_angle)
        {
            if (anis == null || anis.Count == 0)
            {
                return;
            }

            this.OrderBy();
            RecordDataAniSingeSun s_min = anis[0] as RecordDataAniSingeSun;
            if (s_min == null)
            {
                return;
            }

            RecordDataAniSingeSun s_max = anis[anis.Count - 1] as RecordDataAniSingeSun;
            if (s_max == null)
            {
                return;
            }

            // Outside the keyed range, the nearest end key is held: before the first key its
            // angles are used, and after the last key the last key's angles are used.
            if (framerate_index <= s_min.pos_framerate_index)
            {
                sun_horizontal_angle = s_min.sun_horizontal_angle;
                sun_position_angle = s_min.sun_position_angle;
                return;
            }

            if (framerate_index >= s_max.pos_framerate_index)
            {
                sun_horizontal_angle = s_max.sun_horizontal_angle;
                sun_position_angle = s_max.sun_position_angle;
                return;
            }

            // Forces strictly rising frames so a curve never gets two keys at one time; frames 5,
            // 5, 6 become 5, 6, 7. This changes the stored keys through SetFrameratePosIndex.
            int last_framerate = -1;
            for (int i = 0; i < anis.Count; i++)
            {
                RecordDataAniSingeSun asms = anis[i] as RecordDataAniSingeSun;
                if (asms == null)
                {
                    continue;
                }
                if (asms.pos_framerate_index <= last_framerate)
                {
                    asms.SetFrameratePosIndex(last_framerate + 1);
                }

                last_framerate = asms.pos_framerate_index;
            }

            AnimationCurve curve1 = new AnimationCurve();
            AnimationCurve curve2 = new AnimationCurve();

            Vector2 r = Vector2.right;
            float zong_sun_position_angle = 0;
            for (int i = 0; i < anis.Count; i++)
            {
                RecordDataAniSingeSun asms = anis[i] as RecordDataAniSingeSun;
                if (asms == null)
                {
                    continue;
                }
                // Keyframes have zero in and out tangents, so each curve is flat at every key and
                // eases between keys.
                curve1.AddKey(new Keyframe(asms.pos_framerate_index, asms.sun_horizontal_angle, 0, 0, 0, 0));

                // The position angle is summed rather than wrapped. The first key sets the running
                // total. Each later key adds the step from the total's direction to its own
                // (passed through TakeAngle) plus whole_zhou_y full turns. When the previous key's
                // b_is_nishizhen is set, 360 is subtracted from the step and the turns count
                // negative. Example: a total of 225, a step of 90 from TakeAngle and whole_zhou_y
                // of 1 give 675, or -405 when the previous key's flag is set.
                if (i == 0)
                {
                    zong_sun_position_angle = asms.sun_position_angle;
                }
                else
                {
                    Vector2 d = GeometryHelper.Rotate(r, asms.sun_position_angle);
                    float angle = GeometryHelper.AngleFromTo(GeometryHelper.Rotate(r, zong_sun_position_angle), d);
                    if (!(anis[i - 1] as RecordDataAniSingeSun).b_is_nishizhen)
                    {
                        angle = GeometryHelper.TakeAngle(angle);
                        zong_sun_position_angle = zong_sun_position_angle + (asms.whole_zhou_y * 360) + angle;
                    }
                    else
                    {
                        angle = GeometryHelper.TakeAngle(angle) - 360;
                        zong_sun_position_angle = zong_sun_position_angle + (asms.whole_zhou_y * -360) + angle;
                    }
                }
                curve2.AddKey(new Keyframe(asms.pos_framerate_index, zong_sun_position_angle, 0, 0, 0, 0));
            }

            // The interpolated position angle can be any size; the Rotate call that applies it
            // depends on it only modulo 360.
            sun_horizontal_angle = curve1.Evaluate(framerate_index);
            sun_position_angle = curve2.Evaluate(framerate_index);
        }

        /// <summary>
        /// Builds frame-to-angle maps with the same summing as DoSunQuaternion, but without sorting
        /// or renumbering keys. A key whose frame equals the one just before it is skipped. Because
        /// only adjacent repeats are caught, anis must already be ordered, or a repeated frame
        /// would make Add throw.
        /// </summary>
        private void GetAllSunAngle(ref Dictionary<int, float> sun_horizontal_angles, ref Dictionary<int, float> sun_position_angles)
        {
            sun_horizontal_angles = new Dictionary<int, float>();
            sun_position_angles = new Dictionary<int, float>();

            if (anis == null || anis.Count == 0)
            {
                return;
            }

            Vector2 r = Vector2.right;
            int last_framerate = -1;
            float zong_sun_position_angle = 0;
            for (int i = 0; i < anis.Count; i++)
            {
                RecordDataAniSingeSun asms = anis[i] as RecordDataAniSingeSun;
                if (asms == null)
                {
                    continue;
                }
                if (asms.pos_framerate_index == last_framerate)
                {
                    continue;
                }

                last_framerate = asms.pos_framerate_index;

                sun_horizontal_angles.Add(asms.pos_framerate_index, asms.sun_horizontal_angle);


                // The first key that is added sets the running total directly. Later keys read
                // b_is_nishizhen from the list entry just before them, even when that entry was
                // skipped as a repeat.
                if (sun_position_angles.Count == 0)
                {
                    zong_sun_position_angle = asms.sun_position_angle;
                    sun_position_angles.Add(asms.pos_framerate_index, asms.sun_position_angle);
                }
                else
                {
                    Vector2 d = GeometryHelper.Rotate(r, asms.sun_position_angle);
                    float angle = GeometryHelper.AngleFromTo(GeometryHelper.Rotate(r, zong_sun_position_angle), d);
                    if (!(anis[i - 1] as RecordDataAniSingeSun).b_is_nishizhen)
                    {
                        angle = GeometryHelper.TakeAngle(angle);
                        float v = zong_sun_position_angle + (asms.whole_zhou_y * 360) + angle;
                        sun_position_angles.Add(asms.pos_framerate_index, v);
                        zong_sun_position_angle = v;
                    }
                    else
                    {
                        angle = GeometryHelper.TakeAngle(angle) - 360;
                        float v = zong_sun_position_angle + (asms.whole_zhou_y * -360) + angle;
                        sun_position_angles.Add(asms.pos_framerate_index, v);
                        zong_sun_position_angle = v;
                    }
                }
            }
        }



    }
}
