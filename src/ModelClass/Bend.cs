/*
 * Models one edge profile: a start and end point plus an ordered list of BendPoint segments, each
 * drawn as a chamfered path, an arc, a Bezier curve or a sine wave. GetBendPaths joins the
 * segments into one polyline scaled by a unit, while GetBendSize measures only the first segment
 * in unscaled coordinates. Mirroring and resizing change the bend's own endpoints first, then pass
 * axial, size and the stretch vector to every BendPoint, which passes them on to its shapes.
 * OnChangeSize hands the old size to the segments before replacing it.
 */
using System.Collections.Generic;
using Data.Common;
using UnityEngine;

namespace ModelClass
{
    public class Bend
    {
        /// <summary>
        /// Extent of the panel on the axis that axial selects. Mirroring reflects y as size minus
        /// y, and OnChangeSize divides the new extent by this value.
        /// </summary>
        public int size;
        /// <summary>
        /// The axis is x when x is positive, else y when y is positive, else z, as OnChangeSize
        /// reads it.
        /// </summary>
        public MVector3Int axial;

        public int thick = 18;

        public MVector2 sP;

        public MVector2 eP;

        public List<BendPoint> points;

        public float precision = 0.02f;

        /// <summary>
        /// 比较封边点是否相同
        /// </summary>
        private bool EqualsPoints(List<BendPoint> _points)
        {
            // Two lists match only when both are non-null, equally long, non-empty and pairwise
            // equal in order, so two bends with no points never compare equal.
            if (points == null || _points == null || points.Count != _points.Count ||
                points.Count <= 0) return false;
            for (var j = 0; j < points.Count; j++)
            {
                if (!points[j].Equals(_points[j]))
                {
                    return false;
                }
            }

            return true;
        }
        /// <summary>
        /// other must not be null, since its fields are read directly.
        /// </summary>
        public bool Equals(Bend other)
        {
            return size == other.size && thick == other.thick && axial.Equals(other.axial) && sP.Equals(other.sP) &&
                   eP.Equals(other.eP) && EqualsPoints(other.points);
        }

        public Bend()
        {
        }

        public Bend(BendPoint point)
        {
            points = new List<BendPoint>();
            points.Add(point);
        }

        /// <summary>
        /// 获取封边路径坐标点集
        /// </summary>
        /// <param name="unit">比例尺</param>
        /// <returns></returns>
        public List<Vector2> GetBendPaths(float unit = 0.001f)
        {
            var list = new List<Vector2>();
            // The bend's start opens the polyline and its end closes it, with each segment's
            // points in between; for unit 0.001 a start of (0,600) becomes (0,0.6).
            list.Add(sP.Get() * unit);
            foreach (var t in points)
            {
                // Null entries are skipped, and a type outside 0 to 3 adds no points.
                if (t == null) continue;
                switch (t.type)
                {
                    case 0:
                        // A path segment runs between the bend's own sP and eP rather than the
                        // segment's, and GetPaths applies unit itself.
                        list.AddRange(t.path.GetPaths(sP.Get(), eP.Get(), unit));
                        break;
                    case 1:
                        // Arc and Bezier inputs are scaled before the line is generated, so those
                        // curves come out directly in output units.
                        list.AddRange(LineOpen.Get(EnumLineType.lineopen_arc, t.sP.Get() * unit,
                                t.eP.Get() * unit, LineOpenArc.CconversionParameterString(t.arc.node.Get() * unit))
                            .GetPaths());
                        break;
                    case 2:
                        list.AddRange(LineOpen.Get(EnumLineType.lineopen_bezier, t.sP.Get() * unit,
                            t.eP.Get() * unit,
                            LineBezier.CconversionParameterString(t.bezier.node1.Get() * unit,
                                t.bezier.node2.Get() * unit)).GetPaths());
                        break;
                    case 3:
                        // The sine parameters are taken from unscaled points, because
                        // GetSinParameter rounds distances to whole numbers and floors them at 20;
                        // the finished points are scaled afterwards with Zoom.
                        var parameter = t.sin.GetSinParameter(t.sP, t.eP);
                        var arr = LineOpen.Get(EnumLineType.lineopen_sin, t.sP.Get(), t.eP.Get(),
                            LineOpenSin.CconversionParameterString(parameter.x, parameter.y, parameter.z)).GetPaths();
                        arr = arr.Zoom(unit);
                        list.AddRange(arr);
                        break;
                }
            }

            list.Add(eP.Get() * unit);
            return list;
        }

        /// <summary>
        /// 获取封边条宽度
        /// </summary>
        /// <returns></returns>
        public float GetBendSize()
        {
            // Only the first segment is measured, so a non-null points list must hold at least one
            // entry. Every shape field that is set is appended, whatever the type, between sP and
            // eP, and that unscaled polyline goes to GetPathLength.
            if (points != null && points[0] != null)
            {
                var lists = new List<Vector2>();
                lists.Add(sP.Get());
                if (points[0].path != null)
                    lists.AddRange(points[0].path.GetPaths(sP.Get(), eP.Get()));
                if (points[0].arc != null)
                    lists.AddRange(LineOpen
                        .Get(EnumLineType.lineopen_arc, points[0].sP.Get(),
                            points[0].eP.Get(), LineOpenArc.CconversionParameterString(points[0].arc.node.Get()))
                        .GetPaths());
                if (points[0].bezier != null)
                    lists.AddRange(LineOpen
                        .Get(EnumLineType.lineopen_bezier,
                            points[0].sP.Get(), points[0].eP.Get(), LineBezier.CconversionParameterString(
                                points[0].bezier.node1.Get(), points[0].bezier.node2.Get())).GetPaths());
                if (points[0].sin != null)
                {
                    var parameter = points[0].sin.GetSinParameter(points[0].sP, points[0].eP);
                    lists.AddRange(LineOpen
                        .Get(EnumLineType.lineopen_sin, points[0].sP.Get(),
                            points[0].eP.Get(),
                            LineOpenSin.CconversionParameterString(parameter.x, parameter.y, parameter.z)).GetPaths());
                }

                lists.Add(eP.Get());
                return lists.GetPathLength();
            }

            return 0;
        }

        public void SetYMirror(Vector3Int zoomStretch)
        {
            // On the bend's own axis, sP is written from eP and then eP from v, each y as size
            // minus y. On another axis, a zoomStretch component below 1 negates both x values
            // instead. The segments are mirrored in every case, so points must be non-null.
            if (axial.y > 0)
            {
                var v = sP;
                sP.x = eP.x;
                sP.y = size - eP.y;
                eP.x = v.x;
                eP.y = size - v.y;
            }
            else if (zoomStretch.y < 1)
            {
                sP.x = -sP.x;
                eP.x = -eP.x;
            }

            foreach (var t in points)
            {
                t.SetYMirror(axial, size, zoomStretch);
            }
        }

        public void SetXMirror(Vector3Int zoomStretch)
        {
            // Same steps as SetYMirror, with the x components of axial and zoomStretch choosing
            // the branch.
            if (axial.x > 0)
            {
                var v = sP;
                sP.x = eP.x;
                sP.y = size - eP.y;
                eP.x = v.x;
                eP.y = size - v.y;
            }
            else if (zoomStretch.x < 1)
            {
                sP.x = -sP.x;
                eP.x = -eP.x;
            }

            foreach (var t in points)
            {
                t.SetXMirror(axial, size, zoomStretch);
            }
        }

        public void OnChangeSize(Vector3Int _size)
        {
            // Only y values scale, by new extent over old: size 600 resized to 900 gives zoom 1.5,
            // so a y of 200 becomes 300. size must be nonzero, or the float division yields an
            // infinite or NaN zoom.
            var zoom = 1f;
            int realSize = 0;
            if (axial.x > 0)
            {
                realSize = _size.x;
            }
            else if (axial.y > 0)
            {
                realSize = _size.y;
            }
            else
            {
                realSize = _size.z;
            }

            zoom = realSize * 1f / size;
            sP.Set(sP.x, sP.y * zoom);
            eP.Set(eP.x, eP.y * zoom);
            // Segments receive the old size to compute the same zoom, which is why size is only
            // replaced after this loop.
            foreach (var t in points)
            {
                t.OnChangeSize(size, _size, axial);
            }

            if (axial.x > 0)
                size = _size.x;
            else if (axial.y > 0)
                size = _size.y;
            else
                size = _size.z;
        }
    }
}
