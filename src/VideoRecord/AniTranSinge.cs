/*
 * Builds and samples keyframed transform animation for one object, with a separate Unity
 * AnimationCurve for position offset, rotation and zoom on each of the X, Y and Z axes. Keys
 * arrive either as raw lists through the list-taking Add methods or from a CurveType preset. A
 * preset is laid out on a 0..1 square, stretched to a time and value range, and then routed
 * through the same raw-list path for the chosen axis. Repeated calls add keys to the same curve,
 * so several segments can be chained on one axis. Get samples every curve that exists at one time
 * and writes the results into the caller's variables.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


namespace VideoRecord
{
    public class AniTranSinge
    {
        /// <summary>
        /// One curve per channel and axis. Each stays null until the first Add call for it, and
        /// while it is null Get leaves the matching output untouched.
        /// </summary>
        AnimationCurve animationCurve_dpos_x;
        AnimationCurve animationCurve_dpos_y;
        AnimationCurve animationCurve_dpos_z;
        AnimationCurve animationCurve_rotate_x;
        AnimationCurve animationCurve_rotate_y;
        AnimationCurve animationCurve_rotate_z;
        AnimationCurve animationCurve_zoom_x;
        AnimationCurve animationCurve_zoom_y;
        AnimationCurve animationCurve_zoom_z;
        public Vector3 anchor { get; protected set; }

        /// <summary>
        /// Only stores the anchor; all nine curves start null.
        /// </summary>
        public AniTranSinge(Vector3 anchor)
        {
            this.anchor = anchor;
        }

        /// <summary>
        /// Raw-list entry point for one axis. All nine of these methods forward to the shared
        /// static Add, passing the field for their channel by ref so that Add can create the curve
        /// in place.
        /// </summary>
        public void AddDposX(List<float> ts, List<float> vs, List<float> inTangents = null, List<float> outTangents = null, List<float> inWeights = null, List<float> outWeights = null)
        {
            Add(ref animationCurve_dpos_x, ts, vs, inTangents, outTangents, inWeights, outWeights);
        }
        public void AddDposY(List<float> ts, List<float> vs, List<float> inTangents = null, List<float> outTangents = null, List<float> inWeights = null, List<float> outWeights = null)
        {
            Add(ref animationCurve_dpos_y, ts, vs, inTangents, outTangents, inWeights, outWeights);
        }
        public void AddDposZ(List<float> ts, List<float> vs, List<float> inTangents = null, List<float> outTangents = null, List<float> inWeights = null, List<float> outWeights = null)
        {
            Add(ref animationCurve_dpos_z, ts, vs, inTangents, outTangents, inWeights, outWeights);
        }
        public void AddRotateX(List<float> ts, List<float> vs, List<float> inTangents = null, List<float> outTangents = null, List<float> inWeights = null, List<float> outWeights = null)
        {
            Add(ref animationCurve_rotate_x, ts, vs, inTangents, outTangents, inWeights, outWeights);
        }
        public void AddRotateY(List<float> ts, List<float> vs, List<float> inTangents = null, List<float> outTangents = null, List<float> inWeights = null, List<float> outWeights = null)
        {
            Add(ref animationCurve_rotate_y, ts, vs, inTangents, outTangents, inWeights, outWeights);
        }
        public void AddRotateZ(List<float> ts, List<float> vs, List<float> inTangents = null, List<float> outTangents = null, List<float> inWeights = null, List<float> outWeights = null)
        {
            Add(ref animationCurve_rotate_z, ts, vs, inTangents, outTangents, inWeights, outWeights);
        }
        public void AddZoomX(List<float> ts, List<float> vs, List<float> inTangents = null, List<float> outTangents = null, List<float> inWeights = null, List<float> outWeights = null)
        {
            Add(ref animationCurve_zoom_x, ts, vs, inTangents, outTangents, inWeights, outWeights);
        }
        public void AddZoomY(List<float> ts, List<float> vs, List<float> inTangents = null, List<float> outTangents = null, List<float> inWeights = null, List<float> outWeights = null)
        {
            Add(ref animationCurve_zoom_y, ts, vs, inTangents, outTangents, inWeights, outWeights);
        }
        public void AddZoomZ(List<float> ts, List<float> vs, List<float> inTangents = null, List<float> outTangents = null, List<float> inWeights = null, List<float> outWeights = null)
        {
            Add(ref animationCurve_zoom_z, ts, vs, inTangents, outTangents, inWeights, outWeights);
        }

        /// <summary>
        /// Appends one keyframe per entry of ts, so ts decides the key count and extra values are
        /// ignored. The curve is created before the input checks, so even a call with null or empty
        /// lists makes the axis exist for Get. vs and the optional lists are read cyclically: with
        /// four times and two values the keys get v0, v1, v0, v1. A missing or empty tangent or
        /// weight list gives 0 for every key.
        /// </summary>
        static void Add(ref AnimationCurve target, List<float> ts, List<float> vs, List<float> inTangents = null, List<float> outTangents = null, List<float> inWeights = null, List<float> outWeights = null)
        {
            if (target == null)
                target = new AnimationCurve();
            if (ts == null || vs == null)
                return;
            if (ts.Count == 0 || vs.Count == 0)
                return;
            for (int i = 0; i < ts.Count; ++i)
            {
                float t = ts[i];
                float v = vs[i % vs.Count];
                float inTangent = (inTangents == null || inTangents.Count == 0) ? 0 : inTangents[i % inTangents.Count];
                float outTangent = (outTangents == null || outTangents.Count == 0) ? 0 : outTangents[i % outTangents.Count];
                float inWeight = (inWeights == null || inWeights.Count == 0) ? 0 : inWeights[i % inWeights.Count];
                float outWeight = (outWeights == null || outWeights.Count == 0) ? 0 : outWeights[i % outWeights.Count];
                // Keys are inserted by time into the existing curve, so segments may be added in
                // any time order.
                target.AddKey(new Keyframe(t, v, inTangent, outTangent, inWeight, outWeight));
            }
        }

        #region 曲线特例
        /// <summary>
        /// Each preset fills ts and vs on the 0..1 square with new lists on every call, which
        /// matters because the caller rescales them in place. Lists a preset does not assign keep
        /// what the caller passed in. The caller passes null, so Curve_line and Curve_Zoom_TanXing
        /// yield keys with zero tangents and weights.
        /// </summary>
        static void Curve_line(ref List<float> ts, ref List<float> vs, ref List<float> inTangents, ref List<float> outTangents, ref List<float> inWeights, ref List<float> outWeights)
        {
            ts = new List<float>() { 0, 1 };
            vs = new List<float>() { 0, 1 };
        }
        static void Curve_Zoom_TanXing(ref List<float> ts, ref List<float> vs, ref List<float> inTangents, ref List<float> outTangents, ref List<float> inWeights, ref List<float> outWeights)
        {
            // Rises to 1.2 at 0.78, holds until 0.8 and settles at 1 at the end. Stretched over
            // values 1..2, the peak becomes 1 + (2 - 1) * 1.2 = 2.2, overshooting the end value.
            ts = new List<float>() { 0, 0.78f, 0.8f, 1 };
            vs = new List<float>() { 0, 1.2f, 1.2f, 1 };
        }
        static void Curve_Move_Tanxing(ref List<float> ts, ref List<float> vs, ref List<float> inTangents, ref List<float> outTangents, ref List<float> inWeights, ref List<float> outWeights)
        {
            // Reaches 1 at 0.8, drops back to 0.9 at 0.9 and returns to 1 at the end. The tangent
            // and weight lists line up with the four keys by index.
            ts = new List<float>() { 0, 0.8f, 0.9f, 1 };
            vs = new List<float>() { 0, 1f, 0.9f, 1 };

            inTangents = new List<float>() { 0, 0, 0.4f, 0 };
            outTangents = new List<float>() { -0.16f, 1, 0.94f, 0 };

            inWeights = new List<float>() { 0, 0, 0.02f, 0 };
            outWeights = new List<float>() { 1, 1, 0.62f, 0 };
        }
        static void Curve_Move_Jiasu(ref List<float> ts, ref List<float> vs, ref List<float> inTangents, ref List<float> outTangents, ref List<float> inWeights, ref List<float> outWeights)
        {
            ts = new List<float>() { 0, 1 };
            vs = new List<float>() { 0, 1 };

            // The end key enters with slope 8 while the start key is flat, so the value changes
            // little at first and fast near the end. After rescaling, the 8 is multiplied by the
            // range slope.
            inTangents = new List<float>() { 0, 8 };
            outTangents = new List<float>() { 0, 0 };

            inWeights = new List<float>() { 0, 0.12f };
            outWeights = new List<float>() { 0, 0 };
        }
        static void Curve_Move_Jiansu(ref List<float> ts, ref List<float> vs, ref List<float> inTangents, ref List<float> outTangents, ref List<float> inWeights, ref List<float> outWeights)
        {
            ts = new List<float>() { 0, 1 };
            vs = new List<float>() { 0, 1 };

            // All tangents are 0 here; only the end key's in-weight of 1 differs from the line
            // preset.
            inTangents = new List<float>() { 0, 0 };
            outTangents = new List<float>() { 0, 0 };

            inWeights = new List<float>() { 0, 1 };
            outWeights = new List<float>() { 0, 0 };
        }
        #endregion



        #region 用枚举得到数据
        /// <summary>
        /// Fills the lists with the preset for t. A CurveType with no case leaves every list null,
        /// so the later Add call still creates that axis's curve but adds no keys.
        /// </summary>
        static void Curve(CurveType t, ref List<float> ts, ref List<float> vs, ref List<float> inTangents, ref List<float> outTangents, ref List<float> inWeights, ref List<float> outWeights)
        {
            switch (t)
            {
                case CurveType.e_line:
                    {
                        Curve_line(ref ts, ref vs, ref inTangents, ref outTangents, ref inWeights, ref outWeights);
                    }
                    break;
                case CurveType.e_zoom_tanxing:
                    {
                        Curve_Zoom_TanXing(ref ts, ref vs, ref inTangents, ref outTangents, ref inWeights, ref outWeights);
                    }
                    break;
                case CurveType.e_move_tanxing:
                    {
                        Curve_Move_Tanxing(ref ts, ref vs, ref inTangents, ref outTangents, ref inWeights, ref outWeights);
                    }
                    break;
                case CurveType.e_jiasu:
                    {
                        Curve_Move_Jiasu(ref ts, ref vs, ref inTangents, ref outTangents, ref inWeights, ref outWeights);
                    }
                    break;
                case CurveType.e_jiansu:
                    {
                        Curve_Move_Jiansu(ref ts, ref vs, ref inTangents, ref outTangents, ref inWeights, ref outWeights);
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Linear map from 0..1 onto start..end; with start 2 and end 4, 0.5 becomes 3. Values
        /// outside 0..1 extrapolate, as the 1.2 overshoot does.
        /// </summary>
        static float V01ToVSE(float start_t, float end_t, float t)
        {
            return start_t + (end_t - start_t) * t;
        }
        /// <summary>
        /// Rewrites the list in place. A null list, as from an unmatched preset, is left null.
        /// </summary>
        static void V01ToVSE(float start_t, float end_t, ref List<float> ts)
        {
            if (ts == null)
                return;
            for (int i = 0; i < ts.Count; ++i)
                ts[i] = V01ToVSE(start_t, end_t, ts[i]);
        }
        /// <summary>
        /// Multiplies each tangent in place. Null lists are skipped, which covers presets that set
        /// no tangents.
        /// </summary>
        static void ScaleTangents(float scale, List<float> tangents)
        {
            if (tangents == null)
                return;
            for (int i = 0; i < tangents.Count; ++i)
                tangents[i] *= scale;
        }
        /// <summary>
        /// Builds one preset, rescales time and value, then hands the lists to the callback so one
        /// path can feed any axis. The tangents are scaled by value span over time span, so a slope
        /// written for the 0..1 square keeps its shape after time and value are stretched.
        /// </summary>
        static void Add(CurveType t, float start_t, float end_t, float start_v, float end_v,
            Action<List<float>, List<float>, List<float>, List<float>, List<float>, List<float>> callback)
        {
            List<float> ts = null;
            List<float> vs = null;
            List<float> inTangents = null;
            List<float> outTangents = null;
            List<float> inWeights = null;
            List<float> outWeights = null;
            Curve(t, ref ts, ref vs, ref inTangents, ref outTangents, ref inWeights, ref outWeights);
            V01ToVSE(start_t, end_t, ref ts);
            V01ToVSE(start_v, end_v, ref vs);
            // Example: Curve_Move_Jiasu over times 2..4 and values 0..10 gives slope 5, turning
            // its end in-tangent of 8 into 40. Weights are left unscaled. With a zero time span
            // the division is skipped, the tangents stay as written and every key gets time
            // start_t.
            if (end_t != start_t)
            {
                float slope = (end_v - start_v) / (end_t - start_t);
                ScaleTangents(slope, inTangents);
                ScaleTangents(slope, outTangents);
            }
            // A null callback discards the built lists, so nothing is added to any curve.
            if (callback != null)
                callback(ts, vs, inTangents, outTangents, inWeights, outWeights);
        }
        /// <summary>
        /// Runs the preset once per axis, so each axis gets its own freshly built lists. Sharing
        /// one set would rescale the same lists three times.
        /// </summary>
        public void AddZoomXYZ(CurveType t, float start_t, float end_t, Vector3 start_v, Vector3 end_v)
        {
            Add(t, start_t, end_t, start_v.x, end_v.x, (ts, vs, inTangents, outTangents, inWeights, outWeights) => { AddZoomX(ts, vs, inTangents, outTangents, inWeights, outWeights); });
            Add(t, start_t, end_t, start_v.y, end_v.y, (ts, vs, inTangents, outTangents, inWeights, outWeights) => { AddZoomY(ts, vs, inTangents, outTangents, inWeights, outWeights); });
            Add(t, start_t, end_t, start_v.z, end_v.z, (ts, vs, inTangents, outTangents, inWeights, outWeights) => { AddZoomZ(ts, vs, inTangents, outTangents, inWeights, outWeights); });
        }
        public void AddZoomX(CurveType t, float start_t, float end_t, float start_v, float end_v)
        {
            Add(t, start_t, end_t, start_v, end_v, (ts, vs, inTangents, outTangents, inWeights, outWeights) => { AddZoomX(ts, vs, inTangents, outTangents, inWeights, outWeights); });
        }
        public void AddZoomY(CurveType t, float start_t, float end_t, float start_v, float end_v)
        {
            Add(t, start_t, end_t, start_v, end_v, (ts, vs, inTangents, outTangents, inWeights, outWeights) => { AddZoomY(ts, vs, inTangents, outTangents, inWeights, outWeights); });
        }
        public void AddZoomZ(CurveType t, float start_t, float end_t, float start_v, float end_v)
        {
            Add(t, start_t, end_t, start_v, end_v, (ts, vs, inTangents, outTangents, inWeights, outWeights) => { AddZoomZ(ts, vs, inTangents, outTangents, inWeights, outWeights); });
        }

        /// <summary>
        /// Same per-axis routing as AddZoomXYZ, feeding the rotation curves. Values are used in
        /// whatever units the caller passes, as no conversion happens here.
        /// </summary>
        public void AddRotateXYZ(CurveType t, float start_t, float end_t, Vector3 start_v, Vector3 end_v)
        {
            Add(t, start_t, end_t, start_v.x, end_v.x, (ts, vs, inTangents, outTangents, inWeights, outWeights) => { AddRotateX(ts, vs, inTangents, outTangents, inWeights, outWeights); });
            Add(t, start_t, end_t, start_v.y, end_v.y, (ts, vs, inTangents, outTangents, inWeights, outWeights) => { AddRotateY(ts, vs, inTangents, outTangents, inWeights, outWeights); });
            Add(t, start_t, end_t, start_v.z, end_v.z, (ts, vs, inTangents, outTangents, inWeights, outWeights) => { AddRotateZ(ts, vs, inTangents, outTangents, inWeights, outWeights); });
        }
        public void AddRotateX(CurveType t, float start_t, float end_t, float start_v, float end_v)
        {
            Add(t, start_t, end_t, start_v, end_v, (ts, vs, inTangents, outTangents, inWeights, outWeights) => { AddRotateX(ts, vs, inTangents, outTangents, inWeights, outWeights); });
        }
        public void AddRotateY(CurveType t, float start_t, float end_t, float start_v, float end_v)
        {
            Add(t, start_t, end_t, start_v, end_v, (ts, vs, inTangents, outTangents, inWeights, outWeights) => { AddRotateY(ts, vs, inTangents, outTangents, inWeights, outWeights); });
        }
        public void AddRotateZ(CurveType t, float start_t, float end_t, float start_v, float end_v)
        {
            Add(t, start_t, end_t, start_v, end_v, (ts, vs, inTangents, outTangents, inWeights, outWeights) => { AddRotateZ(ts, vs, inTangents, outTangents, inWeights, outWeights); });
        }

        /// <summary>
        /// Feeds the dpos curves, which Get writes into pos_m.
        /// </summary>
        public void AddMoveXYZ(CurveType t, float start_t, float end_t, Vector3 start_v, Vector3 end_v)
        {
            Add(t, start_t, end_t, start_v.x, end_v.x, (ts, vs, inTangents, outTangents, inWeights, outWeights) => { AddDposX(ts, vs, inTangents, outTangents, inWeights, outWeights); });
            Add(t, start_t, end_t, start_v.y, end_v.y, (ts, vs, inTangents, outTangents, inWeights, outWeights) => { AddDposY(ts, vs, inTangents, outTangents, inWeights, outWeights); });
            Add(t, start_t, end_t, start_v.z, end_v.z, (ts, vs, inTangents, outTangents, inWeights, outWeights) => { AddDposZ(ts, vs, inTangents, outTangents, inWeights, outWeights); });
        }
        public void AddMoveX(CurveType t, float start_t, float end_t, float start_v, float end_v)
        {
            Add(t, start_t, end_t, start_v, end_v, (ts, vs, inTangents, outTangents, inWeights, outWeights) => { AddDposX(ts, vs, inTangents, outTangents, inWeights, outWeights); });
        }
        public void AddMoveY(CurveType t, float start_t, float end_t, float start_v, float end_v)
        {
            Add(t, start_t, end_t, start_v, end_v, (ts, vs, inTangents, outTangents, inWeights, outWeights) => { AddDposY(ts, vs, inTangents, outTangents, inWeights, outWeights); });
        }
        public void AddMoveZ(CurveType t, float start_t, float end_t, float start_v, float end_v)
        {
            Add(t, start_t, end_t, start_v, end_v, (ts, vs, inTangents, outTangents, inWeights, outWeights) => { AddDposZ(ts, vs, inTangents, outTangents, inWeights, outWeights); });
        }
        #endregion
        /// <summary>
        /// Samples each existing curve at t. Outputs whose curve is null keep the value the caller
        /// passed in, so those values act as defaults. zoom and pos_m are set per component, so one
        /// Vector3 can mix sampled and untouched components.
        /// </summary>
        public void Get(float t,
            ref float r_x, ref float r_y, ref float r_z, ref Vector3 zoom, ref Vector3 pos_m)
        {
            if (animationCurve_rotate_x != null)
                r_x = animationCurve_rotate_x.Evaluate(t);
            if (animationCurve_rotate_y != null)
                r_y = animationCurve_rotate_y.Evaluate(t);
            if (animationCurve_rotate_z != null)
                r_z = animationCurve_rotate_z.Evaluate(t);

            if (animationCurve_zoom_x != null)
                zoom.x = animationCurve_zoom_x.Evaluate(t);
            if (animationCurve_zoom_y != null)
                zoom.y = animationCurve_zoom_y.Evaluate(t);
            if (animationCurve_zoom_z != null)
                zoom.z = animationCurve_zoom_z.Evaluate(t);

            if (animationCurve_dpos_x != null)
                pos_m.x = animationCurve_dpos_x.Evaluate(t);
            if (animationCurve_dpos_y != null)
                pos_m.y = animationCurve_dpos_y.Evaluate(t);
            if (animationCurve_dpos_z != null)
                pos_m.z = animationCurve_dpos_z.Evaluate(t);
        }
    }
}
