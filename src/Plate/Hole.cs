using Data.Common;
using Data.Info;
using Data.Plate;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Plate {
    /// <summary>
    /// State is read-only from outside through protected setters; every change goes through the
    /// Set, Move, Mirror and Ctrl methods below, which keep the stored parameter list in step with
    /// the fields.
    /// </summary>
    public class Hole : PlateHolePolygon {
        /// <summary>
        /// Plate the opening sits on; its integer length and width turn anchor fractions into plate
        /// units, and its holes list is what the delete and break-up methods edit.
        /// </summary>
        public CPlate plate {
            get;
            protected set;
        }
        /// <summary>
        /// Stored record of the opening: parameter list pars, points ps, lines ls and optional
        /// array data zl. Edits write straight into it.
        /// </summary>
        public CHole data {
            get;
            protected set;
        }
        /// <summary>
        /// Only kept here and passed on to the openings made in BreakUpZhenLie.
        /// </summary>
        public PlateInfo plateinfo {
            get;
            protected set;
        }

        /// <summary>
        /// Wrappers over data.ps built by InitPoints; null entries in data.ps are skipped, so an
        /// index here need not match the same index in data.ps.
        /// </summary>
        public List<Point> points {
            get;
            protected set;
        }
        /// <summary>
        /// Wrappers over data.ls from Line.Get; each carries a polygon_id, which ToLines and
        /// GetPolygonItemByPoint use to split the outline into separate polygons.
        /// </summary>
        public List<Line> lines {
            get;
            protected set;
        }

        /// <summary>
        /// Box of the stored points, measured by InitMinMaxOld from each point's point_old;
        /// InitLast then overwrites all four with the parameter box.
        /// </summary>
        public float minx_old {
            get;
            protected set;
        }
        public float maxx_old {
            get;
            protected set;
        }
        public float miny_old {
            get;
            protected set;
        }
        public float maxy_old {
            get;
            protected set;
        }

        /// <summary>
        /// Outline lines grouped one list per polygon, after chamfering when array data is set;
        /// polygon is built from these.
        /// </summary>
        public List<List<LineOpen>> last_ls {
            get;
            protected set;
        }

        /// <summary>
        /// Anchor rectangle in plate units: xs and xe times plate length, ys and ye times plate
        /// width. On an axis whose start fraction equals its end, min and max are the same value.
        /// </summary>
        public float minx_anchor {
            get;
            protected set;
        }
        public float maxx_anchor {
            get;
            protected set;
        }
        public float miny_anchor {
            get;
            protected set;
        }
        public float maxy_anchor {
            get;
            protected set;
        }

        /// <summary>
        /// Box of the opening in plate units, derived from the anchor plus offsets or insets in
        /// InitParameter, or set directly by SetBox.
        /// </summary>
        public float minx {
            get;
            protected set;
        }
        public float maxx {
            get;
            protected set;
        }
        public float miny {
            get;
            protected set;
        }
        public float maxy {
            get;
            protected set;
        }


        /// <summary>
        /// Corners of the anchor rectangle, rebuilt whenever the anchor values change.
        /// </summary>
        public Vector2 leftdown_anchor {
            get;
            protected set;
        }
        public Vector2 leftup_anchor {
            get;
            protected set;
        }
        public Vector2 rightup_anchor {
            get;
            protected set;
        }
        public Vector2 rightdown_anchor {
            get;
            protected set;
        }
        /// <summary>
        /// Point inside the box at fractions pivotx and pivoty of its size; for a box 470..570 with
        /// pivotx 0.5 its x is 520.
        /// </summary>
        public Vector2 pivot {
            get;
            protected set;
        }

        /// <summary>
        /// Anchor fractions of plate length (x) and width (y), parameters xs, xe, ys and ye. When
        /// start equals end on an axis that axis is anchored to a single line.
        /// </summary>
        public float blx_start {
            get;
            protected set;
        }
        public float blx_end {
            get;
            protected set;
        }
        public float bly_start {
            get;
            protected set;
        }
        public float bly_end {
            get;
            protected set;
        }
        /// <summary>
        /// Offset from the anchor to the pivot, parameters dx and dy; used only on an axis whose
        /// anchor start equals its end.
        /// </summary>
        public float posx {
            get;
            protected set;
        }
        public float posy {
            get;
            protected set;
        }
        /// <summary>
        /// Pivot as a fraction of the box, parameters ax and ay, kept in 0..1 by SetParameterPivot.
        /// </summary>
        public float pivotx {
            get;
            protected set;
        }
        public float pivoty {
            get;
            protected set;
        }
        /// <summary>
        /// Box size along x (le) and y (wi); places the box only on single-line axes, and is
        /// recomputed from the box by the setters.
        /// </summary>
        public float length {
            get;
            protected set;
        }
        public float width {
            get;
            protected set;
        }
        /// <summary>
        /// Insets from the anchor rectangle's edges, parameters l, r, t and b, used on axes whose
        /// anchor start and end differ: minx = minx_anchor + left, maxx = maxx_anchor - right, and
        /// likewise bottom and top, so positive values pull the box inward.
        /// </summary>
        public float left {
            get;
            protected set;
        }
        public float right {
            get;
            protected set;
        }
        public float top {
            get;
            protected set;
        }
        public float bottom {
            get;
            protected set;
        }


        /// <summary>
        /// database is the base-class copy of the record; Init builds everything from data, so all
        /// three arguments are stored before it runs.
        /// </summary>
        public Hole(PlateInfo plateinfo, CPlate plate, CHole data) {
            this.plateinfo = plateinfo;
            this.plate = plate;
            this.data = data;
            this.database = data;
            Init();
        }

        /// <summary>
        /// Order matters: the box comes from parameters first, the outline's own box needs the
        /// points, InitLast needs both boxes, and InitPolygon reads each line's line_last after
        /// InitLast has passed the boxes to the lines.
        /// </summary>
        public override void Init() {
            InitParameter();
            InitPoints();
            InitLines();
            InitMinMaxOld();

            InitLast();
            InitPolygon();
        }

        /// <summary>
        /// Rebuilds the polygon, the array copies and the array's bounding corners from the current
        /// lines; does nothing without a record.
        /// </summary>
        public override void InitPolygon() {
            if (this.data == null) {
                return;
            }
            // Lines whose line_last is null are left out of the outline.
            List<List<LineOpen>> lines = ToLines(this);

            // Without array data the grouped lines are used as they are and the array corners
            // below are the opening's own corners.
            if(this.data.zl == null) {
                last_ls = lines;
                this.polygon = ToPolygon(this.last_ls);
            }
            else {
                List<List<LineOpen>> ls = lines;
                List<LineOpen> ls_old = new List<LineOpen>();

                // Each point gets the same grouped lists and one shared ls_old list across the
                // whole loop, so the chamfering of one point can see the lines left by the
                // previous ones.
                for (int i = 0; i < points.Count; i++) {
                    if (points[i] != null) {
                        points[i].GetChamfering(ls, null, ref ls_old);
                    }
                }
                this.last_ls = ls;
                this.polygon = ToPolygon(this.last_ls);
            }
            // center comes from InitParameter, so the box must be current before the polygon is
            // rebuilt.
            this.zhenlie = new ZhenLieInfo(this, data.zl, this.polygon, center, GetXLength(), GetYLength());

            if(data.zl == null) {
                this.leftdown_zhenlie = this.leftdown;
                this.leftup_zhenlie = this.leftup;
                this.rightdown_zhenlie = this.rightdown;
                this.rightup_zhenlie = this.rightup;
            }
            else {
                // The corners span the bounding box of every polygon the array returns, so they
                // cover all copies together rather than the single opening.
                List<List<Vector2>> ps = this.zhenlie.GetPolygons(false);

                List<Vector2> ps_temp = new List<Vector2>();
                for (int i = 0; i < ps.Count; i++) {
                    ps_temp.AddRange(ps[i]);
                }

                float minx_t = GeometryHelper.GetMinX(ps_temp);
                float maxx_t = GeometryHelper.GetMaxX(ps_temp);

                float miny_t = GeometryHelper.GetMinY(ps_temp);
                float maxy_t = GeometryHelper.GetMaxY(ps_temp);

                this.leftdown_zhenlie = new Vector2(minx_t, miny_t);
                this.leftup_zhenlie = new Vector2(minx_t, maxy_t);
                this.rightdown_zhenlie = new Vector2(maxx_t, miny_t);
                this.rightup_zhenlie = new Vector2(maxx_t, maxy_t);
            }
            //计算面积
            InitArea();
        }

        /// <summary>
        /// Reads the parameter list into the fields and derives the anchor rectangle, the box, its
        /// corners, the pivot point and the centre. Leaves everything as it was when the plate, the
        /// record or its list is missing.
        /// </summary>
        void InitParameter() {
            if (this.plate == null) {
                return;
            }
            // These locals are the plate's size and shadow the opening's own length and width,
            // which the code below reaches through this.
            int length = this.plate.length;
            int width = this.plate.width;

            if (data == null) {
                return;
            }
            if (data.pars == null) {
                return;
            }
            // A key that does not appear keeps the field's previous value, unknown keys are
            // ignored, and if a key appears twice the later entry wins.
            for (int i = 0; i < data.pars.Count; i++) {
                DParameterFloat p = data.pars[i];
                if (p != null) {
                    if (p.k == "xs") {
                        this.blx_start = p.v;
                    }
                    else if (p.k == "ys") {
                        this.bly_start = p.v;
                    }
                    else if (p.k == "xe") {
                        this.blx_end = p.v;
                    }
                    else if (p.k == "ye") {
                        this.bly_end = p.v;
                    }
                    else if (p.k == "dx") {
                        this.posx = p.v;
                    }
                    else if (p.k == "dy") {
                        this.posy = p.v;
                    }
                    else if (p.k == "ax") {
                        this.pivotx = p.v;
                    }
                    else if (p.k == "ay") {
                        this.pivoty = p.v;
                    }
                    else if (p.k == "le") {
                        this.length = p.v;
                    }
                    else if (p.k == "wi") {
                        this.width = p.v;
                    }
                    else if (p.k == "l") {
                        this.left = p.v;
                    }
                    else if (p.k == "r") {
                        this.right = p.v;
                    }
                    else if (p.k == "t") {
                        this.top = p.v;
                    }
                    else if (p.k == "b") {
                        this.bottom = p.v;
                    }
                }
            }

            // The two flags pick one of four modes. An axis with equal start and end is placed by
            // anchor, offset, size and pivot; an axis with different start and end is stretched
            // between its anchor lines minus the insets.
            bool x_flage = this.blx_start == this.blx_end;
            bool y_flage = this.bly_start == this.bly_end;

            // Example on a 1000-long plate: xs = xe = 0.5, dx 20, le 100, ax 0.5 gives minx_anchor
            // 500, minx 500 + 20 - 50 = 470, maxx 570.
            if (x_flage && y_flage) {
                this.minx_anchor = this.blx_start * length;
                this.maxx_anchor = this.minx_anchor;
                this.miny_anchor = this.bly_start * width;
                this.maxy_anchor = this.miny_anchor;

                this.minx = minx_anchor + posx - this.length * this.pivotx;
                this.maxx = this.minx + this.length;
                this.miny = miny_anchor + posy - this.width * this.pivoty;
                this.maxy = this.miny + this.width;
            }
            else if (x_flage) {
                this.minx_anchor = this.blx_start * length;
                this.maxx_anchor = this.minx_anchor;
                this.miny_anchor = this.bly_start * width;
                this.maxy_anchor = this.bly_end * width;

                this.minx = minx_anchor + posx - this.length * this.pivotx;
                this.maxx = this.minx + this.length;
                this.miny = miny_anchor + bottom;
                this.maxy = maxy_anchor - top;
            }
            else if (y_flage) {
                this.minx_anchor = this.blx_start * length;
                this.maxx_anchor = this.blx_end * length;
                this.miny_anchor = this.bly_start * width;
                this.maxy_anchor = this.miny_anchor;

                this.minx = minx_anchor + left;
                this.maxx = maxx_anchor - right;
                this.miny = miny_anchor + posy - this.width * this.pivoty;
                this.maxy = this.miny + this.width;
            }
            else {
                this.minx_anchor = this.blx_start * length;
                this.maxx_anchor = this.blx_end * length;
                this.miny_anchor = this.bly_start * width;
                this.maxy_anchor = this.bly_end * width;

                this.minx = minx_anchor + left;
                this.maxx = maxx_anchor - right;
                this.miny = miny_anchor + bottom;
                this.maxy = maxy_anchor - top;
            }

            // The corner points below are what GetParmeters and SetBox read, so they are refreshed
            // on every call.
            this.leftdown_anchor = new Vector2(minx_anchor, miny_anchor);
            this.leftup_anchor = new Vector2(minx_anchor, maxy_anchor);
            this.rightup_anchor = new Vector2(maxx_anchor, maxy_anchor);
            this.rightdown_anchor = new Vector2(maxx_anchor, miny_anchor);

            this.leftdown = new Vector2(this.minx, this.miny);
            this.leftup = new Vector2(this.minx, maxy);
            this.rightup = new Vector2(this.maxx, this.maxy);
            this.rightdown = new Vector2(this.maxx, this.miny);

            // Pivot is placed at its fractions of the box just computed, so in the single-line
            // modes it lands at anchor plus offset.
            this.pivot = new Vector2(
                this.minx + (this.maxx - this.minx) * this.pivotx,
                this.miny + (this.maxy - this.miny) * this.pivoty
            );

            // Midpoint of the box, used by the array and as the reference point for breaking an
            // array apart.
            this.center = (leftdown + rightup) * 0.5f;
        }

        /// <summary>
        /// Always leaves a fresh list, empty when the record or its point list is missing.
        /// </summary>
        void InitPoints() {
            this.points = new List<Point>();

            if (this.data == null || this.data.ps == null) {
                return;
            }
            for (int i = 0; i < data.ps.Count; i++) {
                CPlatePoint2 p = this.data.ps[i];
                if (p != null) {
                    Point pv = new Point(this, p);
                    this.points.Add(pv);
                }
            }
        }

        /// <summary>
        /// The list is rebuilt from scratch; a record without data leaves it empty.
        /// </summary>
        void InitLines() {
            this.lines = new List<Line>();

            if (this.data == null) {
                return;
            }
            for (int i = 0; i < data.ls.Count; i++) {
                CPolygonLine l = this.data.ls[i];
                if (l != null) {
                    Line lv = Line.Get(this, l);
                    this.lines.Add(lv);
                }
            }
        }

        /// <summary>
        /// Measures the box spanned by the points' point_old values; with no record the four fields
        /// keep their values.
        /// </summary>
        void InitMinMaxOld() {
            if (this.data == null) {
                return;
            }

            List<Vector2> ps = new List<Vector2>();
            for (int i = 0; i < this.points.Count; i++) {
                if (points[i] != null) {
                    ps.Add(points[i].point_old);
                }
            }

            minx_old = GeometryHelper.GetMinX(ps);
            maxx_old = GeometryHelper.GetMaxX(ps);
            miny_old = GeometryHelper.GetMinY(ps);
            maxy_old = GeometryHelper.GetMaxY(ps);
        }

        /// <summary>
        /// Hands every point and line both the parameter box and the stored points' box, then makes
        /// the two the same, so a second call passes equal boxes.
        /// </summary>
        void InitLast() {
            for (int i = 0; i < points.Count; i++) {
                if (points[i] != null) {
                    points[i].InitLastPoint(
                        minx, maxx, miny, maxy,
                        minx_old, maxx_old, miny_old, maxy_old
                        );
                }
            }
            for (int i = 0; i < lines.Count; i++) {
                if (lines[i] != null) {
                    lines[i].InitLastLine(
                        minx, maxx, miny, maxy,
                        minx_old, maxx_old, miny_old, maxy_old
                        );
                }
            }

            // From here the old box equals the parameter box until InitMinMaxOld measures the
            // points again.
            minx_old = minx;
            maxx_old = maxx;
            miny_old = miny;
            maxy_old = maxy;
        }

        /// <summary>
        /// Returns one list of line_last values per polygon_id, each in the order its lines appear
        /// in lines; null for a null opening and an empty list when no line has a line_last.
        /// </summary>
        public static List<List<LineOpen>> ToLines(Hole h) {
            if (h == null) {
                return null;
            }
            Dictionary<int, List<LineOpen>> ls = new Dictionary<int, List<LineOpen>>();

            for (int i = 0; i < h.lines.Count; i++) {
                if (h.lines[i] != null && h.lines[i].line_last != null) {
                    int polygon_id = h.lines[i].polygon_id;
                    if (ls.ContainsKey(polygon_id)) {
                        ls[polygon_id].Add(h.lines[i].line_last);
                    }
                    else {
                        ls.Add(polygon_id, new List<LineOpen>() { h.lines[i].line_last });
                    }
                }
            }

            return ls.Values.ToList();
        }

        /// <summary>
        /// Turns each group of lines into a point list through GeometryHelper; a null input gives
        /// an empty list, and null groups are dropped, so the result can be shorter than the input.
        /// </summary>
        public static List<List<Vector2>> ToPolygon(List<List<LineOpen>> ls) {
            List<List<Vector2>> ps = new List<List<Vector2>>();
            if (ls == null) {
                return ps;
            }

            for (int i = 0; i < ls.Count; i++) {
                if (ls[i] != null) {
                    List<Vector2> p = GeometryHelper.ToPolygon(ls[i]);
                    ps.Add(p);
                }
            }

            return ps;
        }


        /// <summary>
        /// Two dimension segments for export: the bottom edge under "长" and the left edge under
        /// "宽", both from the current box corners.
        /// </summary>
        public Dictionary<string, List<Vector2>> GetParmetersCAD() {
            Dictionary<string, List<Vector2>> ds = new Dictionary<string, List<Vector2>>();

            ds.Add("长", new List<Vector2>() { leftdown, rightdown });
            ds.Add("宽", new List<Vector2>() { leftup, leftdown });

            return ds;
        }

        /// <summary>
        /// Dimension segments to draw for the current mode; when both axes are stretched between
        /// anchor lines nothing is returned.
        /// </summary>
        public Dictionary<string, List<Vector2>> GetParmeters() {
            Dictionary<string, List<Vector2>> ds = new Dictionary<string, List<Vector2>>();

            bool x_flage = this.blx_start == this.blx_end;
            bool y_flage = this.bly_start == this.bly_end;

            if (x_flage && y_flage) {
                // pivot.x - posx is minx_anchor, since the box puts the pivot at anchor plus
                // offset, so this segment runs from the pivot to the anchor line at the pivot's
                // height.
                ds.Add("X", new List<Vector2>() { pivot, pivot - new Vector2(posx, 0) });
                ds.Add("Y", new List<Vector2>() { pivot, pivot - new Vector2(0, posy) });
                ds.Add("长", new List<Vector2>() { leftdown, rightdown });
                ds.Add("宽", new List<Vector2>() { leftdown, leftup });
            }
            else if (x_flage) {
                ds.Add("X", new List<Vector2>() { pivot, pivot - new Vector2(posx, 0) });
                ds.Add("长", new List<Vector2>() { leftdown, rightdown });
            }
            else if (y_flage) {
                ds.Add("Y", new List<Vector2>() { pivot, pivot - new Vector2(0, posy) });
                ds.Add("宽", new List<Vector2>() { leftdown, leftup });
            }
            return ds;
        }


        /// <summary>
        /// Largest id among stored points, 0 when there are none or every id is 0 or below, so a
        /// caller can take the next free id as this plus one.
        /// </summary>
        public int GetMaxPointID() {
            if (this.data == null || this.data.ps == null) {
                return 0;
            }

            int id = 0;
            for (int i = 0; i < this.data.ps.Count; i++) {
                if (this.data.ps[i] != null && this.data.ps[i].id > id) {
                    id = this.data.ps[i].id;
                }
            }

            return id;
        }

        /// <summary>
        /// Writes the value into the first parameter with the key, or appends a new one when none
        /// matches; later matches with the same key are left alone.
        /// </summary>
        void AddParameter(string key, float v) {
            if (this.data == null) {
                return;
            }

            for (int i = 0; i < this.data.pars.Count; i++) {
                DParameterFloat p = this.data.pars[i];
                if (p != null && p.k == key) {
                    p.v = v;
                    return;
                }
            }
            this.data.pars.Add(new DParameterFloat(key, v));
        }

        /// <summary>
        /// Sets new anchor fractions while keeping the box where it is, then re-expresses offsets,
        /// insets and size against the new anchor and stores them. Returns false when there is no
        /// plate or nothing changed.
        /// </summary>
        public bool SetParameterAnchor(float start_x, float end_x, float start_y, float end_y) {

            // Rounded to hundredths first, so 0.456 becomes 0.46, and the unchanged check below
            // compares rounded values.
            start_x = Mathf.RoundToInt(start_x*100) * 0.01f;
            end_x = Mathf.RoundToInt(end_x * 100) * 0.01f;
            start_y = Mathf.RoundToInt(start_y * 100) * 0.01f;
            end_y = Mathf.RoundToInt(end_y * 100) * 0.01f;

            if (this.plate == null) {
                return false;
            }
            int length = this.plate.length;
            int width = this.plate.width;

            // CheckEqual is exact float equality, so any difference at all counts as a change.
            if(CheckEqual(blx_start, start_x, 2) &&
                CheckEqual(blx_end, end_x, 2) &&
                CheckEqual(bly_start, start_y, 2) &&
                CheckEqual(bly_end, end_y, 2)) {
                return false;
            }


            this.blx_start = start_x;
            this.blx_end = end_x;
            this.bly_start = start_y;
            this.bly_end = end_y;

            // The mode is chosen from the new fractions, so moving an anchor can switch an axis
            // from stretched to single-line or back.
            bool x_flage = this.blx_start == this.blx_end;
            bool y_flage = this.bly_start == this.bly_end;

            // The box is not moved; posx is the pivot's distance from the new anchor point, so
            // rerunning InitParameter puts the box back where it was.
            if (x_flage && y_flage) {
                this.minx_anchor = this.blx_start * length;
                this.maxx_anchor = this.minx_anchor;
                this.miny_anchor = this.bly_start * width;
                this.maxy_anchor = this.miny_anchor;

                this.width = this.maxy - this.miny;
                this.length = this.maxx - this.minx;

                this.posx = this.pivot.x - this.minx_anchor;
                this.posy = this.pivot.y - this.miny_anchor;


                this.AddParameter("xs", blx_start);
                this.AddParameter("ys", bly_start);
                this.AddParameter("xe", blx_end);
                this.AddParameter("ye", bly_end);
                this.AddParameter("dx", posx);
                this.AddParameter("dy", posy);
                this.AddParameter("le", this.length);
                this.AddParameter("wi", this.width);
            }
            else if (x_flage) {
                this.minx_anchor = this.blx_start * length;
                this.maxx_anchor = this.minx_anchor;
                this.miny_anchor = this.bly_start * width;
                this.maxy_anchor = this.bly_end * width;

                this.width = this.maxy - this.miny;
                this.length = this.maxx - this.minx;

                // The pivot point from before is kept, so posx follows from minx plus the pivot's
                // share of length.
                this.top = -(this.maxy - this.maxy_anchor);
                this.bottom = this.miny - this.miny_anchor;

                this.posx = this.minx + this.length * this.pivotx - this.minx_anchor;

                this.AddParameter("xs", blx_start);
                this.AddParameter("ys", bly_start);
                this.AddParameter("xe", blx_end);
                this.AddParameter("ye", bly_end);
                this.AddParameter("t", top);
                this.AddParameter("b", bottom);
                this.AddParameter("dx", posx);
                this.AddParameter("le", this.length);
                this.AddParameter("wi", this.width);
            }
            else if (y_flage) {
                this.minx_anchor = this.blx_start * length;
                this.maxx_anchor = this.blx_end * length;
                this.miny_anchor = this.bly_start * width;
                this.maxy_anchor = this.miny_anchor;

                this.width = this.maxy - this.miny;
                this.length = this.maxx - this.minx;

                this.left = this.minx - this.minx_anchor;
                this.right = -(this.maxx - this.maxx_anchor);
                this.posy = this.miny + this.width * this.pivoty - this.miny_anchor;

                this.AddParameter("xs", blx_start);
                this.AddParameter("ys", bly_start);
                this.AddParameter("xe", blx_end);
                this.AddParameter("ye", bly_end);
                this.AddParameter("l", left);
                this.AddParameter("r", right);
                this.AddParameter("dy", posy);
                this.AddParameter("le", this.length);
                this.AddParameter("wi", this.width);
            }
            else {
                this.minx_anchor = this.blx_start * length;
                this.maxx_anchor = this.blx_end * length;
                this.miny_anchor = this.bly_start * width;
                this.maxy_anchor = this.bly_end * width;

                this.width = this.maxy - this.miny;
                this.length = this.maxx - this.minx;

                this.top = -(this.maxy - this.maxy_anchor);
                this.bottom = this.miny - this.miny_anchor;
                this.left = this.minx - this.minx_anchor;
                this.right = -(this.maxx - this.maxx_anchor);

                this.AddParameter("xs", blx_start);
                this.AddParameter("ys", bly_start);
                this.AddParameter("xe", blx_end);
                this.AddParameter("ye", bly_end);
                this.AddParameter("t", top);
                this.AddParameter("b", bottom);
                this.AddParameter("l", left);
                this.AddParameter("r", right);
                this.AddParameter("le", this.length);
                this.AddParameter("wi", this.width);
            }

            // Anchor corners follow the new rectangle; the box corners are untouched because the
            // box did not move.
            this.leftdown_anchor = new Vector2(minx_anchor, miny_anchor);
            this.leftup_anchor = new Vector2(minx_anchor, maxy_anchor);
            this.rightup_anchor = new Vector2(maxx_anchor, maxy_anchor);
            this.rightdown_anchor = new Vector2(maxx_anchor, miny_anchor);

            return true;
        }


        /// <summary>
        /// Sets the pivot fractions, clamped to 0..1 and rounded to hundredths, and moves the
        /// stored offsets so the box stays in place. Returns false when both are unchanged.
        /// </summary>
        bool SetParameterPivot(float tx, float ty) {
            if (tx < 0) {
                tx = 0;
            }
            if (tx > 1) {
                tx = 1;
            }
            if (ty < 0) {
                ty = 0;
            }
            if (ty > 1) {
                ty = 1;
            }

            // Clamping runs before rounding, so 1.004 becomes 1 and -0.3 becomes 0.
            tx = Mathf.RoundToInt(tx*100) * 0.01f;
            ty = Mathf.RoundToInt(ty * 100) * 0.01f;

            if (CheckEqual(tx, pivotx, 2) && 
                CheckEqual(ty, pivoty, 2)) {
                return false;
            }

            this.pivotx = tx;
            this.pivoty = ty;

            // The pivot point moves within the unchanged box, e.g. box 470..570 with tx going from
            // 0.5 to 0 moves it from 520 to 470.
            this.pivot = new Vector2(
                this.minx + (this.maxx - this.minx) * this.pivotx,
                this.miny + (this.maxy - this.miny) * this.pivoty
            );

            this.AddParameter("ax", pivotx);
            this.AddParameter("ay", pivoty);

            // Offsets change only on single-line axes; on stretched axes the pivot does not place
            // the box, so nothing else is stored.
            bool x_flage = this.blx_start == this.blx_end;
            bool y_flage = this.bly_start == this.bly_end;

            if (x_flage && y_flage) {
                this.posx = this.minx + this.length * this.pivotx - this.minx_anchor;
                this.posy = this.miny + this.width * this.pivoty - this.miny_anchor;

                this.AddParameter("dx", posx);
                this.AddParameter("dy", posy);
            }
            else if (x_flage) {
                this.posx = this.minx + this.length * this.pivotx - this.minx_anchor;

                this.AddParameter("dx", posx);
            }
            else if (y_flage) {
                this.posy = this.miny + this.width * this.pivoty - this.miny_anchor;

                this.AddParameter("dy", posy);
            }

            return true;
        }

        /// <summary>
        /// Puts the box at the given edges, keeps the pivot fractions, re-derives size, offsets and
        /// insets for the current mode, stores them and refreshes the corners. Returns false
        /// without a plate or when nothing changed.
        /// </summary>
        bool SetBox(float _minx, float _maxx, float _miny, float _maxy) {
            if (this.plate == null) {
                return false;
            }

            if(CheckEqual(minx, _minx, 2) &&
                CheckEqual(maxx, _maxx, 2) &&
                CheckEqual(miny, _miny, 2) &&
                CheckEqual(maxy, _maxy, 2)) {
                return false;
            }

            this.minx = _minx;
            this.maxx = _maxx;
            this.miny = _miny;
            this.maxy = _maxy;

            // The pivot stays at the same fractions, so it moves with the box.
            this.pivot = new Vector2(
                this.minx + (this.maxx - this.minx) * this.pivotx,
                this.miny + (this.maxy - this.miny) * this.pivoty
            );

            // The anchor is not touched here; only the values that place the box against it are
            // recomputed.
            bool x_flage = this.blx_start == this.blx_end;
            bool y_flage = this.bly_start == this.bly_end;

            if (x_flage && y_flage) {
                this.width = this.maxy - this.miny;
                this.length = this.maxx - this.minx;

                this.posx = this.pivot.x - this.minx_anchor;
                this.posy = this.pivot.y - this.miny_anchor;

                this.AddParameter("dx", posx);
                this.AddParameter("dy", posy);
                this.AddParameter("le", length);
                this.AddParameter("wi", width);
            }
            else if (x_flage) {
                this.width = this.maxy - this.miny;
                this.length = this.maxx - this.minx;

                this.top = -(this.maxy - this.maxy_anchor);
                this.bottom = this.miny - this.miny_anchor;

                this.posx = this.minx + this.length * this.pivotx - this.minx_anchor;

                this.AddParameter("t", top);
                this.AddParameter("b", bottom);
                this.AddParameter("dx", posx);
                this.AddParameter("le", length);
                this.AddParameter("wi", width);
            }
            else if (y_flage) {
                this.width = this.maxy - this.miny;
                this.length = this.maxx - this.minx;

                this.left = this.minx - this.minx_anchor;
                this.right = -(this.maxx - this.maxx_anchor);
                this.posy = this.miny + this.width * this.pivoty - this.miny_anchor;

                this.AddParameter("l", left);
                this.AddParameter("r", right);
                this.AddParameter("dy", posy);
                this.AddParameter("le", length);
                this.AddParameter("wi", width);
            }
            else {
                this.width = this.maxy - this.miny;
                this.length = this.maxx - this.minx;

                this.top = -(this.maxy - this.maxy_anchor);
                this.bottom = this.miny - this.miny_anchor;
                this.left = this.minx - this.minx_anchor;
                this.right = -(this.maxx - this.maxx_anchor);

                this.AddParameter("t", top);
                this.AddParameter("b", bottom);
                this.AddParameter("l", left);
                this.AddParameter("r", right);
                this.AddParameter("le", length);
                this.AddParameter("wi", width);
            }

            // Corners are set here because SetBox does not rerun InitParameter; the centre is left
            // as it was.
            this.leftdown = new Vector2(this.minx, this.miny);
            this.leftup = new Vector2(this.minx, this.maxy);
            this.rightup = new Vector2(this.maxx, this.maxy);
            this.rightdown = new Vector2(this.maxx, this.miny);

            return true;
        }

        /// <summary>
        /// Moves the lower-left anchor corner to v, kept between 0 and the upper-right anchor
        /// corner. Example on a 1000 by 500 plate: v (250, 100) becomes fractions 0.25 and 0.2.
        /// </summary>
        public void SetAnchorLeftDown(Vector2 v) {
            if (this.plate == null) {
                return;
            }
            if (this.data == null) {
                return;
            }
            int length = this.plate.length;
            int width = this.plate.width;
            if (length <= 0) {
                return;
            }
            if (width <= 0) {
                return;
            }

            float x = v.x;
            float y = v.y;

            if (x < 0) { 
                x = 0;
            }
            if (y < 0) { 
                y = 0;
            }
            // Capping at the opposite corner keeps start at most end on each axis.
            if (x > this.maxx_anchor) {
                x = maxx_anchor;
            }
            if (y > this.maxy_anchor) {
                y = maxy_anchor;
            }

            float tx = x / (float)length;
            float ty = y / (float)width;

            // Only the start fractions change; the end fractions are passed through.
            this.SetParameterAnchor(tx, blx_end, ty, bly_end);
        }

        /// <summary>
        /// Moves the upper-left anchor corner to v: x between 0 and the right anchor edge, y
        /// between the lower anchor edge and the plate width; changes xs and ye.
        /// </summary>
        public void SetAnchorLeftUp(Vector2 v) {
            if (this.plate == null) {
                return;
            }
            if (this.data == null) {
                return;
            }
            int length = this.plate.length;
            int width = this.plate.width;
            if (length <= 0) {
                return;
            }
            if (width <= 0) {
                return;
            }

            float x = v.x;
            float y = v.y;

            if (x < 0) {
                x = 0;
            }
            if (y > width) {
                y = width;
            }
            if (x > this.maxx_anchor) {
                x = maxx_anchor;
            }
            if (y < this.miny_anchor) {
                y = miny_anchor;
            }

            float tx = x / (float)length;
            float ty = y / (float)width;

            this.SetParameterAnchor(tx, blx_end, this.bly_start, ty);
        }

        /// <summary>
        /// Moves the upper-right anchor corner to v: x between the left anchor edge and the plate
        /// length, y between the lower anchor edge and the plate width; changes xe and ye.
        /// </summary>
        public void SetAnchorRightUp(Vector2 v) {
            if (this.plate == null) {
                return;
            }
            if (this.data == null) {
                return;
            }
            int length = this.plate.length;
            int width = this.plate.width;
            if (length <= 0) {
                return;
            }
            if (width <= 0) {
                return;
            }

            float x = v.x;
            float y = v.y;

            if (x > length) {
                x = length;
            }
            if (y > width) {
                y = width;
            }
            if (x < this.minx_anchor) {
                x = minx_anchor;
            }
            if (y < this.miny_anchor) {
                y = miny_anchor;
            }

            float tx = x / (float)length;
            float ty = y / (float)width;

            this.SetParameterAnchor(this.blx_start, tx, this.bly_start, ty);
        }

        /// <summary>
        /// Moves the lower-right anchor corner to v: x between the left anchor edge and the plate
        /// length, y between 0 and the upper anchor edge; changes xe and ys.
        /// </summary>
        public void SetAnchorRightDown(Vector2 v) {
            if (this.plate == null) {
                return;
            }
            if (this.data == null) {
                return;
            }
            int length = this.plate.length;
            int width = this.plate.width;
            if (length <= 0) {
                return;
            }
            if (width <= 0) {
                return;
            }

            float x = v.x;
            float y = v.y;

            if (x > length) {
                x = length;
            }
            if (y < 0) {
                y = 0;
            }
            if (x < this.minx_anchor) {
                x = minx_anchor;
            }
            if (y > this.maxy_anchor) {
                y = maxy_anchor;
            }

            float tx = x / (float)length;
            float ty = y / (float)width;

            this.SetParameterAnchor(this.blx_start, tx, ty, this.bly_end);
        }


        /// <summary>
        /// Turns a point into pivot fractions after clamping it into the box; for a box 470..570, x
        /// 545 gives 0.75 and x 600 is capped to 570, giving 1.
        /// </summary>
        public bool SetPivot(Vector2 v) {
            float x = v.x;
            float y = v.y;

            if (x < this.minx) {
                x = this.minx;
            }
            if (x > this.maxx) {
                x = this.maxx;
            }

            if (y < this.miny) {
                y = this.miny;
            }
            if (y > this.maxy) {
                y = this.maxy;
            }

            float tx = (x - this.minx) / (this.maxx - this.minx);
            float ty = (y - this.miny) / (this.maxy - this.miny);
            return this.SetParameterPivot(tx, ty);
        }

        /// <summary>
        /// Takes the absolute value, rounds to a whole number and keeps at least 2, so -3.6 becomes
        /// 4 and 1.2 becomes 2; the new length is stored and the box rebuilt from parameters.
        /// </summary>
        public bool SetPlateHoleLength(float l) {
            l = Mathf.Abs(l);
            l = Mathf.RoundToInt(l);

            if (l < 2) {
                l = 2;
            }

            if (CheckEqual(l, this.length, 1)) {
                return false;
            }

            this.length = l;

            // The stored parameter is what InitParameter reads, so without this write the rebuild
            // would restore the old length.
            this.AddParameter("le", length);

            this.InitParameter();
            return true;
        }

        /// <summary>
        /// Same steps as SetPlateHoleLength for the width.
        /// </summary>
        public bool SetPlateHoleWidth(float w) {
            w = Mathf.Abs(w);
            w = Mathf.RoundToInt(w);

            if (w < 2) {
                w = 2;
            }

            if (CheckEqual(w, this.width, 1)) {
                return false;
            }

            this.width = w;

            this.AddParameter("wi", width);

            this.InitParameter();
            return true;
        }

        /// <summary>
        /// Moves the box by v and then re-anchors it. When the new centre lies on or outside the
        /// anchor rectangle, the opening is anchored to the nearest third of the plate on each axis
        /// and its pivot is moved to the box point nearest that anchor. Returns what
        /// SetParameterAnchor returns.
        /// </summary>
        public bool MovePlateHole(Vector2 v) {
            if (this.plate == null) {
                return false;
            }

            float v_x = v.x;
            float v_y = v.y;

            // Box and pivot move together, so the pivot fractions stay the same.
            this.minx += v_x;
            this.maxx += v_x;
            this.miny += v_y;
            this.maxy += v_y;

            this.pivot = new Vector2(this.pivot.x + v_x, this.pivot.y + v_y);

            // The current anchor fractions are kept aside as the values to re-apply when the
            // centre stays inside the anchor rectangle.
            float xs = this.blx_start;
            float xe = this.blx_end;

            float ys = this.bly_start;
            float ye = this.bly_end;

            // Raising every stored fraction by one makes them differ from the saved ones, so
            // SetParameterAnchor below always recomputes offsets and insets against the moved box.
            this.blx_start++;
            this.blx_end++;
            this.bly_start++;
            this.bly_end++;

            // On a single-line axis min and max anchor are equal, so the test below always holds
            // and such openings are always re-anchored.
            float x = (this.minx + this.maxx) * 0.5f;
            float y = (this.miny + this.maxy) * 0.5f;

            int p_length = plate.length;
            int p_width = plate.width;
            bool change = false;

            //还原到原本的位置
            if(x<= this.minx_anchor || x >= this.maxx_anchor || 
                y<= this.miny_anchor || y >= this.maxy_anchor
                ) {
                
                // p_length / 3 is integer division: on a 1000-long plate the bands are below 333
                // (fraction 0), 333 to 666 (0.5) and above 666 (1).
                if(x < p_length / 3) {
                    xs = 0;
                    xe = 0;
                }
                else if (x >= p_length / 3 && x <= p_length / 3 * 2) {
                    xs = 0.5f;
                    xe = 0.5f;
                }
                else {
                    xs = 1;
                    xe = 1;
                }

                if (y < p_width / 3) {
                    ys = 0;
                    ye = 0;
                }
                else if (y >= p_width / 3 && y <= p_width / 3 * 2) {
                    ys = 0.5f;
                    ye = 0.5f;
                }
                else {
                    ys = 1;
                    ye = 1;
                }

                change = true;
            }

            // Re-expresses the moved box against the chosen anchor while the pivot fractions are
            // still the old ones.
            bool flag = this.SetParameterAnchor(xs, xe, ys, ye);

            //计算离的最近的点
            if (change) {
                // p is the new anchor point in plate units, e.g. fractions 1 and 0.5 on a 1000 by
                // 500 plate give (1000, 250).
                Vector2 p = new Vector2(xs *p_length, ys * p_width);

                float distance = float.MaxValue;

                // The four corners and the centre are tried first. The comparisons are strict, so
                // on a tie the earlier candidate stays; each closer candidate calls
                // SetParameterPivot again, so the last call is the nearest point.
                float d1 = Vector2.Distance(new Vector2(minx, miny), p);
                float d2 = Vector2.Distance(new Vector2(minx, maxy), p);
                float d3 = Vector2.Distance(new Vector2(maxx, maxy), p);
                float d4 = Vector2.Distance(new Vector2(maxx, miny), p);
                float d5 = Vector2.Distance(new Vector2((minx+maxx)*0.5f, (miny+maxy)*0.5f), p);

                if (d1 < distance) {
                    distance = d1;
                    this.SetParameterPivot(0, 0);
                }
                if (d2 < distance) {
                    distance = d2;
                    this.SetParameterPivot(0, 1);
                }
                if (d3 < distance) {
                    distance = d3;
                    this.SetParameterPivot(1, 1);
                }
                if (d4 < distance) {
                    distance = d4;
                    this.SetParameterPivot(1, 0);
                }
                if (d5 < distance) {
                    distance = d5;
                    this.SetParameterPivot(0.5f, 0.5f);
                }

                // Edge midpoints are compared against the same running distance, so they win only
                // when strictly closer than every corner and the centre.
                d1 = Vector2.Distance(new Vector2(minx, (miny + maxy) * 0.5f), p);
                d2 = Vector2.Distance(new Vector2((minx + maxx) * 0.5f, maxy), p);
                d3 = Vector2.Distance(new Vector2(maxx, (miny + maxy) * 0.5f), p);
                d4 = Vector2.Distance(new Vector2((minx + maxx) * 0.5f, miny), p);
                if (d1 < distance) {
                    distance = d1;
                    this.SetParameterPivot(0, 0.5f);
                }
                if (d2 < distance) {
                    distance = d2;
                    this.SetParameterPivot(0.5f, 1);
                }
                if (d3 < distance) {
                    distance = d3;
                    this.SetParameterPivot(1, 0.5f);
                }
                if (d4 < distance) {
                    distance = d4;
                    this.SetParameterPivot(0.5f, 0);
                }
            }
            return flag;
        }

        /// <summary>
        /// Rounds to a whole number, stores dx and rebuilds the box; the value places the box only
        /// when the x anchor is a single line.
        /// </summary>
        public bool SetPlateHolePosX(float v) {
            v = Mathf.RoundToInt(v);
            if (CheckEqual(v, this.posx, 1)) {
                return false;
            }

            this.posx = v;

            this.AddParameter("dx", posx);

            this.InitParameter();
            return true;
        }

        /// <summary>
        /// Same steps as SetPlateHolePosX for dy on the y axis.
        /// </summary>
        public bool SetPlateHolePosY(float v) {
            v = Mathf.RoundToInt(v);
            if (CheckEqual(v, this.posy, 1)) {
                return false;
            }

            this.posy = v;

            this.AddParameter("dy", posy);

            this.InitParameter();
            return true;
        }


        /// <summary>
        /// Keeps the current y fraction; clamping and rounding happen in SetParameterPivot.
        /// </summary>
        public bool SetPlateHolePivotX(float v) {
            return this.SetParameterPivot(v, this.pivoty);
        }

        public bool SetPlateHolePivotY(float v) {
            return this.SetParameterPivot(this.pivotx, v);
        }

        /// <summary>
        /// Sets the x anchor start. The unchanged check runs before clamping to 0..1; if the start
        /// passes the end, the end is moved up to it, so 0.7 against start 0.2 and end 0.5 makes
        /// both 0.7 and turns x into a single-line axis.
        /// </summary>
        public bool SetPlateHoleStartX(float f) {
            if(CheckEqual(f,this.blx_start, 2)) {
                return false;
            }

            if (f < 0) {
                f = 0;
            }
            if (f > 1) {
                f = 1;
            }
            
            // This writes blx_end before SetParameterAnchor compares against it, so that compare
            // already sees the raised end.
            if (f > this.blx_end) {
                this.blx_end = f;
            }

            return this.SetParameterAnchor(f, this.blx_end, this.bly_start, this.bly_end);
        }

        /// <summary>
        /// Sets the x anchor end, clamped to 0..1; an end below the start pulls the start down with
        /// it.
        /// </summary>
        public bool SetPlateHoleEndX(float f) {
            if (CheckEqual(f, this.blx_end, 2)) {
                return false;
            }
            if (f>1) {
                f = 1;
            }
            if (f < 0) {
                f= 0;
            }
            if (f < this.blx_start) {
                this.blx_start = f;
            }
            return this.SetParameterAnchor(this.blx_start, f, this.bly_start, this.bly_end);
        }

        /// <summary>
        /// Sets the y anchor start, clamped to 0..1; a start above the end pushes the end up with
        /// it.
        /// </summary>
        public bool SetPlateHoleStartY(float f) {
            if (CheckEqual(f, this.bly_start, 2)) {
                return false;
            }
            if (f < 0) {
                f = 0;
            }
            if (f > 1) {
                f = 1;
            }
            
            if (f > this.bly_end) {
                this.bly_end = f;
            }
            return this.SetParameterAnchor(this.blx_start, this.blx_end, f, this.bly_end);
        }

        /// <summary>
        /// Sets the y anchor end, clamped to 0..1; an end below the start pulls the start down with
        /// it.
        /// </summary>
        public bool SetPlateHoleEndY(float f) {
            if (CheckEqual(f, this.bly_end, 2)) {
                return false;
            }
            if (f > 1) {
                f = 1;
            }
            if (f < 0) {
                f = 0;
            }

            if (f < this.bly_start) {
                this.bly_start = f;
            }
            return this.SetParameterAnchor(this.blx_start, this.blx_end, this.bly_start, f);
        }

        /// <summary>
        /// Rounds to a whole number, stores t and rebuilds from parameters; the inset is used only
        /// when the y anchor spans two lines.
        /// </summary>
        public bool SetPlateHoleTop(float f) {
            f = Mathf.RoundToInt(f);
            if (CheckEqual(f, this.top, 1)) {
                return false;
            }

            this.AddParameter("t", f);
            this.InitParameter();
            return true;
        }

        /// <summary>
        /// As SetPlateHoleTop for the bottom inset b.
        /// </summary>
        public bool SetPlateHoleBottom(float f) {
            f = Mathf.RoundToInt(f);
            if (CheckEqual(f, this.bottom, 1)) {
                return false;
            }

            this.AddParameter("b", f);
            this.InitParameter();
            return true;
        }

        /// <summary>
        /// As SetPlateHoleTop for the left inset l, used when the x anchor spans two lines.
        /// </summary>
        public bool SetPlateHoleLeft(float f) {
            f = Mathf.RoundToInt(f);
            if (CheckEqual(f, this.left, 1)) {
                return false;
            }
            this.AddParameter("l", f);
            this.InitParameter();
            return true;
        }

        /// <summary>
        /// As SetPlateHoleTop for the right inset r.
        /// </summary>
        public bool SetPlateHoleRight(float f) {
            f = Mathf.RoundToInt(f);
            if (CheckEqual(f, this.right, 1)) {
                return false;
            }

            this.AddParameter("r", f);

            this.InitParameter();
            return true;
        }

        /// <summary>
        /// Moves one outline point to v, stored as rounded whole numbers, then rebuilds the shape.
        /// The unchanged check compares the unrounded v, so a move that rounds to the same place
        /// still counts as a change.
        /// </summary>
        public bool MovePlatePoint(Point p, Vector2 v) {
            if (p == null) {
                return false;
            }
            if(p.data.x == v.x && p.data.y == v.y) {
                return false;
            }

            p.data.x = Mathf.RoundToInt(v.x);
            p.data.y = Mathf.RoundToInt(v.y);

            MoveLineDo();
            return true;
        }

        /// <summary>
        /// Same as MovePlatePoint for a node point on a line.
        /// </summary>
        public bool MovePlateNodePoint(NPoint p, Vector2 v) {
            if (p == null || p.data == null) {
                return false;
            }
            if (p.data.x == v.x && p.data.y == v.y) {
                return false;
            }

            p.data.x = Mathf.RoundToInt(v.x);
            p.data.y = Mathf.RoundToInt(v.y);

            MoveLineDo();
            return true;
        }

        /// <summary>
        /// Rebuilds the shape after the stored points changed: re-inits points and lines, measures
        /// their box, fits the parameter box to it, then hands boxes down and rebuilds the polygon.
        /// </summary>
        public void MoveLineDo() {
            for (int i = 0; i < this.points.Count; i++) {
                points[i]?.Init();
            }
            for (int i = 0; i < this.lines.Count; i++) {
                lines[i]?.Init();
            }

            // The box measured here is where SetBox then puts the parameter box, so the opening
            // grows or shrinks to fit the moved points.
            InitMinMaxOld();

            //超界限检验
            this.SetBox(minx_old, maxx_old, miny_old, maxy_old);
            // InitParameter reads back the values SetBox has just written, so the two stay in step
            // before InitLast runs.
            InitParameter();
            InitLast();
            InitPolygon();
        }

        /// <summary>
        /// Public entry for SetParameterAnchor with x start, x end, y start, y end in that order.
        /// </summary>
        public bool ChangeAnchor(float minx, float maxx, float miny, float maxy) {
            return this.SetParameterAnchor(minx, maxx, miny, maxy);
        }

        /// <summary>
        /// Public entry for SetParameterPivot with x and y fractions.
        /// </summary>
        public bool ChangePointAnchor(float x, float y) {
            return this.SetParameterPivot(x, y);
        }


        /// <summary>
        /// Exact float equality between the two values.
        /// </summary>
        static bool CheckEqual(float f1, float f2, int df) {
            return f1 == f2;
        }

        /// <summary>
        /// True when the points list holds at least one entry, null entries included.
        /// </summary>
        public bool CheckCanChamfering() {
            if(this.points == null) {
                return false;
            }
            if(this.points.Count == 0) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// True when both axes are anchored to a single line, the mode where the box is placed by
        /// offset, size and pivot.
        /// </summary>
        public bool CheckAnchorPoint() {
            bool x_flage = this.blx_start == this.blx_end;
            bool y_flage = this.bly_start == this.bly_end;
            return x_flage && y_flage;
        }


        /// <summary>
        /// Finds the polygon of the first line touching p and returns all lines of that polygon
        /// with their distinct end points. When p is on no line, polygon 0 is used; a null point
        /// leaves the out values unchanged.
        /// </summary>
        void GetPolygonItemByPoint(Point p, ref int polygon_id, ref List<Line> ls, ref List<Point> ps) {
            if (p == null || p.data == null) {
                return;
            }

            // Reset so an id from a previous use of the variable does not carry over when p is on
            // no line.
            polygon_id = 0;
            for (int i = 0; i < lines.Count; i++) {
                if (lines[i] != null) {
                    if(lines[i].start == p || lines[i].end == p) {
                        polygon_id = lines[i].polygon_id;
                        break;
                    }
                }
            }

            ls = new List<Line>();
            ps = new List<Point>();
            // Contains checks keep each line and each point once even if they appear in more than
            // one line.
            for (int i = 0; i < lines.Count; i++) {
                if (lines[i] != null && !ls.Contains(lines[i]) && lines[i].polygon_id == polygon_id) {
                    ls.Add(lines[i]);

                    if (!ps.Contains(lines[i].start)) {
                        ps.Add(lines[i].start);
                    }
                    if (!ps.Contains(lines[i].end)) {
                        ps.Add(lines[i].end);
                    }
                }
            }
        }

        /// <summary>
        /// Removes point p from the outline. A polygon of three lines or fewer is removed as a
        /// whole, or the whole opening if it is the only polygon; otherwise p's two lines are
        /// replaced by one joining its neighbours. Returns false when a needed list or record is
        /// missing, true otherwise.
        /// </summary>
        public bool CtrlDelete(Point p) {
            if (this.data == null) {
                return false;
            }
            if (p == null || p.data == null) {
                return false;
            }
            if ( this.data.ps == null) {
                return false;
            }

            if (this.data.ls == null) {
                return false;
            }

            if (this.lines == null) {
                return false;
            }

            int polygon_id = 0;
            List<Line> ls = new List<Line>();
            List<Point> ps = new List<Point>();

            GetPolygonItemByPoint(p, ref polygon_id, ref ls, ref ps);

            //直接删除轮廓
            if (ls.Count <= 3) {
                // The polygon holds every line, so the opening's record is removed from the plate
                // and this object is left as it was.
                if(lines.Count == ls.Count) {//删除完全图形
                    if(plate != null && plate.holes != null && plate.holes.Contains(data)) {
                        plate.holes.Remove(data);
                    }
                }
                else {//删除部分图形
                    // Only this polygon's lines and points go; the others stay, and the box is
                    // then refit to the points that remain.
                    if(this.data.ls != null) {
                        for (int i = 0; i < ls.Count; i++) {
                            if (ls[i] != null && ls[i].data != null && this.data.ls.Contains(ls[i].data)) {
                                this.data.ls.Remove(ls[i].data);
                            }
                        }
                    }
                    if(this.data.ps != null) {
                        for (int i = 0; i < ps.Count; i++) {
                            if (ps[i] != null) {
                                if(ps[i].data != null && data.ps.Contains(ps[i].data)) {
                                    data.ps.Remove(ps[i].data);
                                }

                                if (points.Contains(ps[i])) {
                                    points.Remove(ps[i]);
                                }
                            }
                        }
                    }

                    // Same refit chain as in MoveLineDo, ending with InitParameter.
                    InitMinMaxOld();
                    //超界限检验
                    this.SetBox(minx_old, maxx_old, miny_old, maxy_old);
                    InitParameter();
                }
            }
            else {

                // The point leaves both the stored record and the wrapper list.
                if (this.data.ps.Contains(p.data)) {
                    this.data.ps.Remove(p.data);
                }

                if (this.points.Contains(p)) {
                    this.points.Remove(p);
                }

                CPolygonLine l1 = null;
                CPolygonLine l2 = null;
                CPlatePoint2 start = null;
                CPlatePoint2 end = null;

                // The first line touching p gives start, its far end, and the second gives end;
                // e.g. in A-B-C-D, deleting B finds A-B then B-C, so start is A and end is C.
                for (int i = 0; i < ls.Count; i++) {
                    if (ls[i] != null) {
                        if(ls[i].start == p) {
                            if(start == null) {
                                start = ls[i].end.data;
                                l1 = ls[i].data;
                            }
                            else {
                                end = ls[i].end.data;
                                l2 = ls[i].data;
                                break;
                            }
                        }
                        else if(ls[i].end == p) {
                            if(start == null) {
                                start = ls[i].start.data;
                                l1 = ls[i].data;
                            }
                            else {
                                end = ls[i].start.data;
                                l2 = ls[i].data;
                                break;
                            }
                        }
                    }
                }

                if(l1 != null) {
                    if (this.data.ls != null && this.data.ls.Contains(l1)) {
                        this.data.ls.Remove(l1);
                    }
                }
                if (l2 != null) {
                    if (this.data.ls != null && this.data.ls.Contains(l2)) {
                        this.data.ls.Remove(l2);
                    }
                }

                // The new line joins start to end in the same polygon, so the outline stays closed
                // with one vertex fewer.
                this.data.ls.Add(new CPolygonLine(
                    new List<DParameterInt>() { 
                        new DParameterInt("t", 1),
                        new DParameterInt("s", start.id),
                        new DParameterInt("e", end.id),
                        new DParameterInt("i", polygon_id)
                    }));
                // The box is refit to the remaining points; points, lines and the polygon are not
                // rebuilt here.
                InitMinMaxOld();
                //超界限检验
                this.SetBox(minx_old, maxx_old, miny_old, maxy_old);
                InitParameter();
            }
            return true;
        }

        /// <summary>
        /// Removes this opening's record from the plate; false when there is no plate, record or
        /// holes list, or the record is not in the list.
        /// </summary>
        public bool CtrlDelete() {
            if (this.plate == null) {
                return false;
            }
            if (this.data == null) {
                return false;
            }
            if (this.plate.holes == null) {
                return false;
            }
            if (!this.plate.holes.Contains(this.data)) {
                return false;
            }
            this.plate.holes.Remove(this.data);
            return true;
        }

        /// <summary>
        /// 阵列打散: each shown copy of the array becomes an opening of its own, in this one's place
        /// in the plate: moved to the copy, turned and sized like it. Hidden copies are dropped.
        /// Without an array nothing changes.
        /// </summary>
        public void BreakUpZhenLie() {
            if (this.plate == null || this.plate.holes == null || this.data == null || this.data.zl == null) {
                return;
            }
            if (this.zhenlie == null || this.zhenlie.items == null) {
                return;
            }
            // The position is kept so the copies take the original's place in the plate's list.
            int index = this.plate.holes.IndexOf(this.data);
            if (index < 0) {
                return;
            }
            List<CHole> parts = new List<CHole>();
            foreach (var item in this.zhenlie.items) {
                if (item == null || this.zhenlie.CheckIsHide(item.index)) {
                    continue;
                }
                // Each copy starts as a copy of this record, and the Hole built on it writes its
                // edits back into that copy.
                CHole part = Tool.Copy.CopyData(this.data);
                // Without array data the new opening's polygon is its own outline only.
                part.zl = null;
                Hole h = new Hole(this.plateinfo, this.plate, part);
                // z is read as a percentage: with z 150 a length of 200 becomes 300; at 100 the
                // size is kept. The length setter rounds and keeps at least 2.
                if (item.data != null && item.data.z != 100) {
                    h.SetPlateHoleLength(h.length * item.data.z / 100f);
                    h.SetPlateHoleWidth(h.width * item.data.z / 100f);
                }
                // Turned before it is moved: CtrlRotate turns the points about the box and then
                // fits the box to them, which would undo a move made before.
                int a = Mathf.RoundToInt(GetZhenLieItemAngle(this.polygon, this.center, item));
                if (a != 0) {
                    h.CtrlRotate(a);
                }
                // Moves the turned copy's centre onto the array item's centre.
                h.MovePlateHole(item.center - h.center);
                parts.Add(part);
            }
            // The original is replaced by the copies in one place, so the openings after it keep
            // their order.
            this.plate.holes.RemoveAt(index);
            this.plate.holes.InsertRange(index, parts);
        }

        /// <summary>
        /// The turn of an array copy against the outline it was made from, in degrees, read off the
        /// first point that is not at the centre.
        /// </summary>
        internal static float GetZhenLieItemAngle(List<List<Vector2>> polygon, Vector2 center, ZhenLieItemInfo item) {
            // Returns 0 when either outline is missing or no usable point pair is found.
            if (polygon == null || item.polygon == null) {
                return 0;
            }
            for (int i = 0; i < polygon.Count && i < item.polygon.Count; i++) {
                if (polygon[i] == null || item.polygon[i] == null) {
                    continue;
                }
                // PlateInfo.Init turns the copies' outlines round in place, to cut them as holes.
                List<Vector2> q = item.polygon[i];
                // When the two outlines wind opposite ways, the copy's points are read from the
                // end, so index j pairs the same vertex in both.
                bool reversed = GeometryHelper.CheckWiwse(polygon[i]) != GeometryHelper.CheckWiwse(q);
                for (int j = 0; j < polygon[i].Count && j < q.Count; j++) {
                    Vector2 v0 = polygon[i][j] - center;
                    Vector2 v1 = q[reversed ? q.Count - 1 - j : j] - item.center;
                    // Points within 1 unit of their centre are skipped, since an angle from a
                    // near-zero vector is not meaningful.
                    if (v0.sqrMagnitude < 1 || v1.sqrMagnitude < 1) {
                        continue;
                    }
                    // Unity's signed angle in degrees, -180 to 180, positive counterclockwise; the
                    // first usable pair decides.
                    return Vector2.SignedAngle(v0, v1);
                }
            }
            return 0;
        }

        /// <summary>
        /// Flips the outline within its own box, then reflects the placement across the plate's
        /// length by rewriting the x parameters and rebuilding from them, and flips the array. The
        /// outline flip runs even when there is no plate.
        /// </summary>
        public void MirrorX() {
            this.MirrorXSelf();
            if(this.plate == null) {
                return;
            }
            int length = this.plate.length;
            int width = this.plate.width;

            // Example on a 1000-long plate: a box 100..300 becomes 700..900.
            float tmpminx = length - maxx;
            float tmpmaxx = length - minx;
            minx = tmpminx;
            maxx = tmpmaxx;

            float tmpanchorminx = length - maxx_anchor;
            float tmpanchormaxx = length - minx_anchor;
            
            minx_anchor = tmpanchorminx;
            maxx_anchor = tmpanchormaxx;

            float txs = blx_start;
            float txe = blx_end;

            // Start and end swap so start stays at most end: xs 0.2 and xe 0.4 become 0.6 and 0.8;
            // the offset and pivot fraction flip, and the left and right insets swap.
            AddParameter("xs", 1 - txe);
            AddParameter("xe", 1 - txs);
            AddParameter("dx", -posx);
            AddParameter("ax", 1 - pivotx);

            AddParameter("l", right);
            AddParameter("r", left);

            // Rebuilds all fields from the parameters just written, so the box comes from these
            // values.
            InitParameter();

            this.zhenlie.MirrorX();
        }

        /// <summary>
        /// The same as MirrorX on the y axis, across the plate's width: flips the outline, rewrites
        /// ys, ye, dy and ay, swaps the top and bottom insets, rebuilds from parameters and flips
        /// the array.
        /// </summary>
        public void MirrorY() {
            this.MirrorYSelf();
            if(this.plate == null) {
                return;
            }
            int length = this.plate.length;
            int width = this.plate.width;

            float tmpminy = width - maxy;
            float tmpmaxy = width - miny;
            miny = tmpminy;
            maxy = tmpmaxy;

            float tmpanchormaxy = width - miny_anchor;
            float tmpanchorminy = width - maxx_anchor;

            miny_anchor = tmpanchorminy;
            maxy_anchor = tmpanchormaxy;

            float tys = bly_start;
            float tys1 = bly_end;

            AddParameter("ys", 1 - tys1);
            AddParameter("ye", 1 - tys);
            AddParameter("dy", -posy);
            AddParameter("ay", 1 - pivoty);

            AddParameter("t", bottom);
            AddParameter("b", top);

            InitParameter();

            this.zhenlie.MirrorY();
        }

        /// <summary>
        /// Flips every stored point and line node left to right within the x range of the stored
        /// points; point and line wrappers get their own MirrorX first.
        /// </summary>
        public void MirrorXSelf() {
            if (this.points != null) {
                for (int i = 0; i < this.points.Count; i++) {
                    points[i]?.MirrorX();
                }
            }
            if (this.lines != null) {
                for (int i = 0; i < this.lines.Count; i++) {
                    lines[i]?.MirrorX();
                }
            }
            if (this.data != null && this.data.ps != null) {
                float minx = float.MaxValue;
                float maxx = float.MinValue;
                for (int i = 0; i < this.data.ps.Count; i++) {
                    if (data.ps[i] != null) {
                        if (data.ps[i].x < minx) {
                            minx = data.ps[i].x;
                        }
                        if (data.ps[i].x > maxx) {
                            maxx = data.ps[i].x;
                        }
                    }
                }
                for (int i = 0; i < this.data.ps.Count; i++) {
                    if (data.ps[i] != null) {
                        // x maps to minx + maxx - x: with a range 0..100, x 30 gives v 0.3 and
                        // becomes 70.
                        float v = (data.ps[i].x - minx) / (maxx - minx);
                        this.data.ps[i].x = Mathf.RoundToInt(minx + (1 - v) * (maxx - minx));
                    }
                }
                // Line nodes use the range of the points, not their own, so they flip about the
                // same axis as the outline.
                for (int i = 0; i < this.data.ls.Count; i++) {
                    if (this.data.ls[i] != null) {
                        if (this.data.ls[i].ns != null) {
                            for (int j = 0; j < this.data.ls[i].ns.Count; j++) {
                                if (this.data.ls[i].ns[j] != null) {
                                    float v = (this.data.ls[i].ns[j].x - minx) / (maxx - minx);
                                    this.data.ls[i].ns[j].x = Mathf.RoundToInt(minx + (1 - v) * (maxx - minx));
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same as MirrorXSelf for y, within the y range of the stored points.
        /// </summary>
        public void MirrorYSelf() {
            if (this.points != null) {
                for (int i = 0; i < this.points.Count; i++) {
                    points[i]?.MirrorY();
                }
            }
            if (this.lines != null) {
                for (int i = 0; i < this.lines.Count; i++) {
                    lines[i]?.MirrorY();
                }
            }

            if (this.data != null && this.data.ps != null) {
                float miny = float.MaxValue;
                float maxy = float.MinValue;
                for (int i = 0; i < this.data.ps.Count; i++) {
                    if (data.ps[i] != null) {
                        if (data.ps[i].y < miny) {
                            miny = data.ps[i].y;
                        }
                        if (data.ps[i].y > maxy) {
                            maxy = data.ps[i].y;
                        }
                    }
                }
                for (int i = 0; i < this.data.ps.Count; i++) {
                    if (data.ps[i] != null) {
                        float v = (data.ps[i].y - miny) / (maxy - miny);
                        this.data.ps[i].y = Mathf.RoundToInt(miny + (1 - v) * (maxy - miny));
                    }
                }

                for (int i = 0; i < this.data.ls.Count; i++) {
                    if (this.data.ls[i] != null) {
                        if (this.data.ls[i].ns != null) {
                            for (int j = 0; j < this.data.ls[i].ns.Count; j++) {
                                if (this.data.ls[i].ns[j] != null) {
                                    float v = (this.data.ls[i].ns[j].y - miny) / (maxy - miny);
                                    this.data.ls[i].ns[j].y = Mathf.RoundToInt(miny + (1 - v) * (maxy - miny));
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Turns the outline by 45.
        /// </summary>
        public void CtrlRotate() {
            CtrlRotate(45);
        }
        /// <summary>
        /// Turns every stored point and line node by a about the centre of the parameter box,
        /// rounding to whole numbers, then runs the same refit chain as MoveLineDo so the box fits
        /// the turned points.
        /// </summary>
        public void CtrlRotate(int a) {
            Vector2 p = new Vector2((minx + maxx) * 0.5f, (miny + maxy) * 0.5f);

            for (int i = 0; i < points.Count; i++) {
                if (points[i] != null && points[i].data != null) {
                    Vector2 v = new Vector2(points[i].data.x, points[i].data.y) - p;
                    Vector2 v1 = p + GeometryHelper.Rotate(v, a);

                    points[i].data.x = Mathf.RoundToInt(v1.x);
                    points[i].data.y = Mathf.RoundToInt(v1.y);
                }
            }

            // Line nodes turn about the same centre as the points so curves stay attached to their
            // ends.
            for (int i = 0; i < data.ls.Count; i++) {
                if (data.ls[i] != null && data.ls[i].ns != null) {
                    for (int j = 0; j < data.ls[i].ns.Count; j++) {
                        if(data.ls[i].ns[j] != null) {
                            Vector2 v = new Vector2(data.ls[i].ns[j].x, data.ls[i].ns[j].y) - p;
                            Vector2 v1 = p + GeometryHelper.Rotate(v, a);
                            data.ls[i].ns[j].x = Mathf.RoundToInt(v1.x);
                            data.ls[i].ns[j].y = Mathf.RoundToInt(v1.y);
                        }
                    }
                }
            }

            // Wrappers are re-inited from the turned data before the points' box is measured.
            for (int i = 0; i < points.Count; i++) {
                points[i]?.Init();
            }
            for (int i = 0; i < lines.Count; i++) {
                lines[i]?.Init();
            }
            InitMinMaxOld();
            //超界限检验
            SetBox(minx_old, maxx_old, miny_old, maxy_old);
            InitParameter();
            InitLast();
            this.InitPolygon();
        }
    }
}
