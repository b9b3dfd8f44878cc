/*
 * Models a whole cut-out hole in a plate and keeps it in step with its stored record.
 * InitParameter reads anchor fractions and offsets from data.psf and places the centre relative to
 * the plate size. It then builds a closed outline from the line type and its int parameters, and
 * InitPolygon derives the polygon, bounding boxes and array layout from that outline. The setters
 * write changed values back into data, through AddParameterFloat and AddParameterInt or the record
 * fields, so the stored record stays the source that InitParameter rebuilds from. The remaining
 * methods edit, mirror, rotate, delete or break up the hole within plate.holesw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Data.Common;
using Data.Info;
using Data.Plate;

namespace Plate
{
    public class HoleWhole : PlateHolePolygon
    {
        /// <summary>
        /// Plate that owns the hole; its length and width scale the anchor fractions into plate
        /// coordinates.
        /// </summary>
        public Data.Plate.CPlate plate { get; protected set; }

        /// <summary>
        /// Stored record of this hole; every setter writes here, and InitParameter rebuilds the
        /// geometry from it.
        /// </summary>
        public Data.Plate.CHoleWhole data { get; protected set; }
        
        public PlateInfo plateinfo { get; protected set; }

        /// <summary>
        /// Anchor as a fraction of the plate size, read from the "x" and "y" float parameters, for
        /// example 0, 0.5 or 1.
        /// </summary>
        public float x_anchor { get; protected set; }
        public float y_anchor { get; protected set; }
        /// <summary>
        /// Offset of the centre from the anchor point in plate units, stored as "dx" and "dy".
        /// </summary>
        public float posx { get; protected set; }
        public float posy { get; protected set; }

        /// <summary>
        /// Anchor in plate coordinates, equal to (x_anchor × length, y_anchor × width).
        /// </summary>
        public Vector2 anchor { get; protected set; }
        
        /// <summary>
        /// Closed outline built from data; it stays null when the line type is not one of the three
        /// handled cases.
        /// </summary>
        public LineClose line  { get; protected set; }
        #region FUNC
        
        public HoleWhole(PlateInfo plateinfo, Data.Plate.CPlate plate, Data.Plate.CHoleWhole data)
        {
            this.plateinfo = plateinfo;
            this.plate = plate;
            this.data = data;
            // The same record is also handed to the base class field.
            this.database = data;

            Init();
        }

        public override void Init()
        {
            InitParameter();
        }

        void InitParameter()
        {
            // With no plate or no record, this returns before anything is set, so anchor, center,
            // line and polygon keep their earlier values.
            if(plate == null) return;

            int length = plate.length;
            int width = plate.width;
            if(data == null) return;

            if (data.psf != null)
            {
                // Unknown keys are ignored, and a repeated key overwrites the earlier one, so the
                // last entry wins.
                for (int i = 0; i < data.psf.Count; i++)
                {
                    var v = data.psf[i];
                    if(v == null) continue;
                    if (v.k == "x")
                    {
                        x_anchor = v.v;
                    }else
                    if (v.k == "y")
                    {
                        y_anchor = v.v;
                    }else
                    if (v.k == "dx")
                    {
                        posx = v.v;
                    }else
                    if (v.k == "dy")
                    {
                        posy = v.v;
                    }
                }
            }

            // Example: a plate of 1000×600 with x=0.5, y=0, dx=20 and dy=50 gives anchor (500,0)
            // and center (520,50).
            anchor = new Vector2(x_anchor * length, y_anchor * width);
            center = anchor + new Vector2(posx, posy);

            EnumLineType t = (EnumLineType)data.t;
            int angel = data.a;
            int l = data.l;
            int w = data.w;
            byte m = data.m;
            // Any other line type leaves line unchanged, so InitPolygon reuses whatever outline
            // was there before.
            switch (t)
            {
                case EnumLineType.lineclose_ellipse:
                    line = LineClose.Get(t, LineClose.CconversionParameterString(center, angel, l, w, m));
                    break;
                case EnumLineType.lineclose_rect:
                    // A rectangle uses n=4 unless an "n" int parameter is present; the first "n"
                    // found is used.
                    int n = 4;
                    if (data.psi != null)
                    {
                        for (int i = 0; i < data.psi.Count; i++)
                        {
                            var v = data.psi[i];
                            if (v == null) continue;
                            if (v.k == "n")
                            {
                                n = v.v;
                                break;
                            }
                        }
                    }
                    line = LineClose.Get(t, LineCloseRect.CconversionParameterString(center, angel, l, w, m, n));
                    break;
                case EnumLineType.lineclose_wjx:
                    // For the star shape, "o" defaults to a quarter of the width by integer
                    // division (w=210 gives 52) and "n" defaults to 5. Here the last matching
                    // entry wins.
                    int o = (int)(w / 4);
                    int n2 = 5;
                    if (data.psi != null)
                    {
                        for (int i = 0; i < data.psi.Count; i++)
                        {
                            var v = data.psi[i];
                            if (v == null) continue;
                            if (v.k == "o")
                            {
                                o = v.v;
                            }
                            else if (v.k == "n")
                            {
                                n2 = v.v;
                            }
                        }
                    }
                    line = LineClose.Get(t, LineCloseWJX.CconversionParameterString(center, angel, l, w, m, n2, o));
                    break;
            }

            // The polygon and bounds must be rebuilt after the outline, because they are read from
            // it.
            InitPolygon();
        }

        public override void InitPolygon()
        {
            if (line != null)
            {
                // The polygon is replaced only when an outline exists; otherwise the previous
                // polygon is kept.
                polygon = new List<List<Vector2>>() { line.GetPaths() };
            }
            
            float min_x = GeometryHelper.GetMinX(polygon);
            float max_x = GeometryHelper.GetMaxX(polygon);
            float min_y = GeometryHelper.GetMinY(polygon);
            float max_y = GeometryHelper.GetMaxY(polygon);
            // Axis-aligned bounding box of the hole itself, stored as four corners.
            leftdown = new Vector2(min_x, min_y);
            leftup = new Vector2(min_x, max_y);
            rightdown = new Vector2(max_x, min_y);
            rightup = new Vector2(max_x, max_y);

            // The array is built from the polygon, centre and size just computed, so it must come
            // after the bounds.
            zhenlie = new ZhenLieInfo(this, data.zl, polygon, center, GetXLength(), GetYLength());
            if (data.zl == null)
            {
                // With no array data, the array bounds are the same as the hole's own bounds.
                leftdown_zhenlie = leftdown;
                leftup_zhenlie = leftup;
                rightdown_zhenlie = rightdown;
                rightup_zhenlie = rightup;
            }
            else
            {
                // Otherwise the points of all array polygons are pooled, so the array box covers
                // every copy.
                List<List<Vector2>> ps = zhenlie.GetPolygons(false);
                List<Vector2> pxs = new List<Vector2>();
                for (int i = 0; i < ps.Count; i++)
                {
                    pxs.AddRange(ps[i]);
                }
                min_x = GeometryHelper.GetMinX(pxs);
                max_x = GeometryHelper.GetMaxX(pxs);
                min_y = GeometryHelper.GetMinY(pxs);
                max_y = GeometryHelper.GetMaxY(pxs);
                leftdown_zhenlie = new Vector2(min_x, min_y);
                leftup_zhenlie = new Vector2(min_x, max_y);
                rightdown_zhenlie = new Vector2(max_x, min_y);
                rightup_zhenlie = new Vector2(max_x, max_y);
            }
            // Area is computed last, once the polygon is final.
            InitArea();
        }

        public Vector2 GetDrawCenter()
        {
            // The star outline has its own drawing centre, center_r; every other shape draws at
            // center.
            if(line != null && line is LineCloseWJX)
            {
                LineCloseWJX l = line as LineCloseWJX;
                if (l != null)
                {
                    return l.center_r;
                }
            }
            return center;
        }

        //获取CAD长宽
        public Dictionary<string, List<Vector2>> GetParmetersCAD()
        {
            // Returns two labelled segments: "长" for the length and "宽" for the width. An empty
            // dictionary is returned when there is no outline.
            Dictionary<string, List<Vector2>> d = new Dictionary<string, List<Vector2>>();
            if (line == null) return d;
            Vector2 a = line.up - line.down;
            Vector2 b = line.left - line.right;
            // The length segment runs left to right, shifted half the width against the up
            // direction. If the unrotated points are left (-50,0), right (50,0), up (0,20) and
            // down (0,-20), this gives (-50,-20) to (50,-20).
            d.Add("长", new List<Vector2>() { line.left - a.normalized * line.width * 0.5f, line.right - a.normalized * line.width * 0.5f });
            // The width segment is shifted half the length against the left direction. With the
            // same points it runs from (50,-20) to (50,20).
            d.Add("宽", new List<Vector2>() { line.down - b.normalized * line.length * 0.5f, line.up - b.normalized * line.length * 0.5f });
            return d;
        }
        public Dictionary<string,List<Vector2>> GetParmeters()
        {
            Dictionary<string, List<Vector2>> d = new Dictionary<string, List<Vector2>>();
            if (line == null) return d;
            // Each handled shape gives the same length and width segments. Here the width segment
            // runs from up to down. Shapes not listed give an empty dictionary.
            if(line is LineCloseRect)
            {
                LineCloseRect l = line as LineCloseRect;
                if (l != null)
                {
                    Vector2 a = l.up - l.down;
                    Vector2 b = l.left - l.right;
                    d.Add("长", new List<Vector2>() { l.left - a.normalized * l.width * 0.5f, l.right - a.normalized * l.width * 0.5f});
                    d.Add("宽", new List<Vector2>() { l.up - b.normalized * l.length * 0.5f, l.down - b.normalized * l.length * 0.5f });
                    // X and Y go from the centre back by the stored offsets, so they end on the
                    // anchor's column and row.
                    d.Add("X", new List<Vector2>() { center, center - new Vector2(posx, 0) });
                    d.Add("Y", new List<Vector2>() { center, center - new Vector2(0, posy) });
                }
            }else if(line is LineCloseEllipse)
            {
                LineCloseEllipse l = line as LineCloseEllipse;
                if (l != null)
                {
                    Vector2 a = l.up - l.down;
                    Vector2 b = l.left - l.right;
                    d.Add("长", new List<Vector2>() { l.left - a.normalized * l.width * 0.5f, l.right - a.normalized * l.width * 0.5f });
                    d.Add("宽", new List<Vector2>() { l.up - b.normalized * l.length * 0.5f, l.down - b.normalized * l.length * 0.5f });
                    d.Add("X", new List<Vector2>() { center, center - new Vector2(posx, 0) });
                    d.Add("Y", new List<Vector2>() { center, center - new Vector2(0, posy) });
                }
            }else if(line is LineCloseWJX)
            {
                LineCloseWJX l = line as LineCloseWJX;
                if (l != null)
                {
                    Vector2 a = l.up - l.down;
                    Vector2 b = l.left - l.right;
                    d.Add("长", new List<Vector2>() { l.left - a.normalized * l.width * 0.5f, l.right - a.normalized * l.width * 0.5f });
                    d.Add("宽", new List<Vector2>() { l.up - b.normalized * l.length * 0.5f, l.down - b.normalized * l.length * 0.5f });
                    // Only the star adds "O", a segment from its drawing centre to po.
                    d.Add("O", new List<Vector2>() { l.center_r, l.po });
                    d.Add("X", new List<Vector2>() { center, center - new Vector2(posx, 0) });
                    d.Add("Y", new List<Vector2>() { center, center - new Vector2(0, posy) });
                }
            }
            return d;
        }
        /// <summary>
        /// Updates the first entry with a matching key, or adds one. It returns false only when
        /// there is no record or the stored value already equals v exactly, so callers learn
        /// whether anything changed.
        /// </summary>
        bool AddParameterFloat(string key, float v)
        {
            if (data == null) return false;

            for (int i = 0; i < data.psf.Count; i++)
            {
                var p = data.psf[i];
                if(p == null) continue;
                if(p.k == key)
                {
                    if(p.v == v)
                    {
                        return false;
                    }
                    p.v = v;
                    return true;
                }
            }

            data.psf.Add(new DParameterFloat(key, v));
            return true;
        }

        /// <summary>
        /// Int counterpart of AddParameterFloat, working on data.psi.
        /// </summary>
        bool AddParameterInt(string key, int v)
        {
            if (data == null) return false;

            for (int i = 0; i < data.psi.Count; i++)
            {
                var p = data.psi[i];
                if (p == null) continue;
                if (p.k == key)
                {
                    if (p.v == v)
                    {
                        return false;
                    }
                    p.v = v;
                    return true;
                }
            }

            data.psi.Add(new DParameterInt(key, v));
            return true;
        }
        
        #region 位移
        #endregion
        /// <summary>
        /// Moves the hole by v and re-picks the nearest anchor for the new centre. Only the stored
        /// parameters are written; InitParameter is not called here.
        /// </summary>
        public bool MovePlateWholeHole(Vector2 v)
        {
            if (plate == null) return false;
            float dx = v.x; float dy = v.y;
            center = new Vector2(center.x + dx, center.y + dy);
            float cx = center.x; float cy = center.y;
            int length = plate.length; int width = plate.width;
            //坐标分为九格，按所在格取锚点 0 / 0.5 / 1
            if (cx < length / 3){x_anchor = 0;
            }else if(cx >= length / 3 && cx <= length / 3 * 2){x_anchor = 0.5f;
            }else{x_anchor = 1;}
            if (cy < width / 3){y_anchor = 0;
            }else if(cy >= width / 3 && cy <= width / 3 * 2){y_anchor = 0.5f;
            }else{y_anchor = 1;}

            anchor = new Vector2(x_anchor * length, y_anchor * width);

            // The offsets are what is left after the new anchor. Example: center (700,50) on
            // 1000×600 gives anchor (1000,0) and offsets (-300,50).
            posx = center.x - anchor.x;
            posy = center.y - anchor.y;
            
            AddParameterFloat("x", x_anchor);
            AddParameterFloat("y", y_anchor);
            AddParameterFloat("dx", posx);
            AddParameterFloat("dy", posy);

            return true;
        }

        #region LINE POSITION
        public bool SetPlateHoleWholePosX(float v)//不影响边框
        {
            // Offsets are kept as whole units, and an unchanged value returns false without a
            // rebuild.
            v = Mathf.RoundToInt(v);
            if (CheckEqual(v, posx))
            {
                return false;
            }
            posx = v;

            AddParameterFloat("dx", posx);
            // Rebuilds from data, which now holds the new "dx".
            InitParameter();
            return true;
        }

        public bool SetPlateHoleWholePosY(float v)
        {
            v = Mathf.RoundToInt(v);
            if (CheckEqual(v, posy))
            {
                return false;
            }
            posy = v;

            AddParameterFloat("dy", posy);
            InitParameter();
            return true;
        }
        #endregion

        #region LINE ANCHOR
        public bool SetPlateWholeHoleAnchor(Vector2 v)
        {
            if (plate == null)
            {
                return false;
            }
            int length = plate.length;
            int width = plate.width;
            // A zero-sized plate is refused here so the division below cannot divide by zero.
            if (length == 0 || width == 0)
            {
                return false;
            }
            // Converts a plate point to fractions. Example: (250,300) on 1000×600 gives 0.25 and
            // 0.5.
            float x = v.x / length;
            float y = v.y / width;
            return SetPlateWholeHoleAnchorBL(x, y);
        }
        public bool SetPlateWholeHoleAnchorBL(float x, float y)
        {
            // Fractions are rounded to two decimals, so 0.333 becomes 0.33.
            x = Mathf.RoundToInt(x * 100) * 0.01f;
            y = Mathf.RoundToInt(y * 100) * 0.01f;

            if (plate == null)
            {
                return false;
            }
            if (CheckEqual(x, x_anchor) && CheckEqual(y, y_anchor))
            {
                return false;
            }
            int length = plate.length;
            int width = plate.width;
            x_anchor = x;
            y_anchor = y;

            anchor = new Vector2(x_anchor * length, y_anchor * width);

            // The centre is held fixed and the offsets absorb the anchor change, so the hole does
            // not move. Example: center.x 520 with a new x of 0.25 on length 1000 gives posx 270.
            posx = center.x - anchor.x;
            posy = center.y - anchor.y;

            AddParameterFloat("dx", posx);
            AddParameterFloat("dy", posy);
            AddParameterFloat("x", x_anchor);
            AddParameterFloat("y", y_anchor);
            InitParameter();
            return true;
        }
        public bool SetPlateWholeHoleAnchorX(float v)
        {
            v = Mathf.RoundToInt(v * 100) * 0.01f;
            if (plate == null)
            {
                return false;
            }
            if (CheckEqual(v, x_anchor))
            {
                return false;
            }

            int length = plate.length;
            x_anchor = v;

            // Only the x part of the anchor changes; anchor.y is reused as it stands.
            anchor = new Vector2(x_anchor * length, anchor.y);

            posx = center.x - anchor.x;

            AddParameterFloat("x", x_anchor);
            AddParameterFloat("dx", posx);
            InitParameter();
            return true;
        }
        public bool SetPlateWholeHoleAnchorY(float v)
        {
            v = Mathf.RoundToInt(v * 100) * 0.01f;
            if (plate == null)
            {
                return false;
            }
            if (CheckEqual(v, y_anchor))
            {
                return false;
            }
            int width = plate.width;
            y_anchor = v;

            // Only the y part changes; the hole keeps its place because posy is recomputed from
            // the centre.
            anchor = new Vector2(anchor.x, y_anchor * width);

            posy = center.y - anchor.y;
            
            AddParameterFloat("dy", posy);
            AddParameterFloat("y", y_anchor);
            InitParameter();
            return true;
        }
        #endregion

        #region LINE
        /// <summary>
        /// Stores only the type code and returns whether it changed; the outline follows the next
        /// time InitParameter runs.
        /// </summary>
        public bool SetPlateHoleWholeLineType(EnumLineType t)
        {
            if (data == null) return false;
            if(data.t == (int)t)
            {
                return false;
            }
            data.t = (int)t;
            return true;
        }
        public bool SetPlateHoleWholeLength(int i)
        {
            if (data == null) return false;
            // The comparison happens before clamping. If 10 is stored and 5 is passed, 5 is
            // clamped to 10 and the call still returns true.
            if (CheckEqual(i, data.l))
            {
                return false;
            }
            // Negative input takes its absolute value, and the result is then held within 10 to
            // 10000.
            i = Mathf.Abs(i);
            if (i < 10) i = 10;
            if(i > 10000) i = 10000;
            data.l = i;
            return true;
        }
        public bool SetPlateHoleWholeWidth(int i)
        {
            if (data == null) return false;
            if (CheckEqual(i, data.w))
            {
                return false;
            }
            i = Mathf.Abs(i);
            if (i < 10) i = 10;
            if (i > 10000) i = 10000;
            int oldw = data.w;
            data.w = i;
            // For a star, the "o" parameter is scaled with the width. Example: o=50 with the width
            // going from 200 to 400 gives 100. A stored width of 0 skips this to avoid dividing by
            // zero.
            if(line is LineCloseWJX)
            {
                LineCloseWJX l = line as LineCloseWJX;
                if(l != null)
                {
                    float jx_o = l.o;
                    if(oldw != 0)
                    {
                        int no = Mathf.RoundToInt(jx_o / oldw * i);
                        SetPlateHoleWholeJX_O(no);
                    }
                    
                }
            }
            return true;
        }
        public bool SetPlateHoleWholeAngel(int i)
        {
            if (data == null) return false;
            if (CheckEqual(i, data.a))
            {
                return false;
            }

            // The angle goes through GeometryHelper.TakeAngle and is rounded back to an integer
            // before it is stored.
            i = Mathf.RoundToInt(GeometryHelper.TakeAngle(i));

            data.a = i;
            return true;
        }
        public bool SetPlateHoleWholeJX_O(int i)
        {
            if (data == null) return false;
            // Applies only when the current outline is a star. The value is held within 5 to 10000
            // and then capped at the outline's max_o.
            LineCloseWJX l = line as LineCloseWJX;
            if (l == null) return false;

            i = Mathf.Abs(i);
            if (i < 5) i = 5;
            if (i > 10000) i = 10000;
            int max_o = Mathf.RoundToInt(l.max_o);
            if (i > max_o) i = max_o;

            // The live outline is updated as well as the stored "o", and the result reports
            // whether the stored value changed.
            l.SetJX_O(i);

            return AddParameterInt("o", i);
        }

        public bool SetPlateHoleWhole_JX_ZDBX_Num(int i)
        {
            if (data == null) return false;
            // The vertex count applies only to variable-edge outlines and is held within 3 to 20.
            if (!(line is LineCloseVariableEdge)) return false;

            i = Mathf.Abs(i);
            if (i < 3) i = 3;
            if (i > 20) i = 20;

            return AddParameterInt("n", i);
        }
        #endregion

        public bool CtrlDelete()
        {
            if (plate == null) return false;
            if (data == null) return false;
            if (plate.holesw == null) return false;
            // Returns false when the record is not in the plate's list, so a second delete does
            // nothing.
            if (!plate.holesw.Contains(data)) return false;
            plate.holesw.Remove(data);
            return true;
        }

        /// <summary>
        /// 阵列打散: each shown copy of the array becomes a cut-out of its own, in this one's place
        /// in the plate: moved to the copy, turned and sized like it. Hidden copies are dropped.
        /// Without an array nothing changes.
        /// </summary>
        public void BreakUpZhenLie()
        {
            if (plate == null || plate.holesw == null || data == null || data.zl == null) return;
            if (zhenlie == null || zhenlie.items == null) return;
            // The position of the original is kept so the pieces replace it in the same place in
            // the list.
            int index = plate.holesw.IndexOf(data);
            if (index < 0) return;
            List<Data.Plate.CHoleWhole> parts = new List<Data.Plate.CHoleWhole>();
            foreach (var item in zhenlie.items)
            {
                if (item == null || zhenlie.CheckIsHide(item.index)) continue;
                Data.Plate.CHoleWhole part = Tool.Copy.CopyData(data);
                // Each copy has its array removed so it becomes a single hole. The setters on h
                // write straight into part, which is why part is the item collected.
                part.zl = null;
                HoleWhole h = new HoleWhole(plateinfo, plate, part);
                // z is a percentage scale. Example: z=150 turns a length of 200 into 300.
                if (item.data != null && item.data.z != 100)
                {
                    h.SetPlateHoleWholeLength(Mathf.RoundToInt(part.l * item.data.z / 100f));
                    h.SetPlateHoleWholeWidth(Mathf.RoundToInt(part.w * item.data.z / 100f));
                }
                // The move is the offset from this hole's centre to the array item's centre.
                h.MovePlateWholeHole(item.center - center);
                int a = Mathf.RoundToInt(Hole.GetZhenLieItemAngle(polygon, center, item));
                // The item's extra rotation is added to the copied angle only when it is non-zero.
                if (a != 0) h.SetPlateHoleWholeAngel(part.a + a);
                parts.Add(part);
            }
            plate.holesw.RemoveAt(index);
            plate.holesw.InsertRange(index, parts);
        }

        public void CtrlRotate()
        {
            if (data == null) return;
            // Turns the hole by 45 degrees in the stored record and normalises the result with
            // TakeAngle.
            data.a += 45;
            data.a = Mathf.RoundToInt(GeometryHelper.TakeAngle(data.a));
        }

        public void MirrorX()
        {
            // Flips the mirror code, then stores the anchor and offset mirrored across the plate.
            // Example: x=0.25 and dx=30 on length 1000 become x=0.75 and dx=-30, moving the centre
            // from 280 to 720. The fields themselves are unchanged until InitParameter rereads
            // them.
            MirrorXSelf();
            AddParameterFloat("x", 1 - x_anchor);
            AddParameterFloat("dx", -posx);
            zhenlie.MirrorX();
        }
        public void MirrorY()
        {
            // Same as MirrorX along the other axis: y becomes 1-y, dy is negated, and the array is
            // mirrored.
            MirrorYSelf();
            AddParameterFloat("y", 1 - y_anchor);
            AddParameterFloat("dy", -posy);
            zhenlie.MirrorY();
        }

        public void MirrorXSelf()
        {
            if (data == null) return;
            // m behaves like two flags: X mirroring swaps 0↔2 and 1↔3, which toggles the value 2.
            // Values outside 0 to 3 are left as they are.
            if(data.m == 0)
            {
                data.m = 2;
                return;
            }
            if (data.m == 1)
            {
                data.m = 3;
                return;
            }
            if (data.m == 2)
            {
                data.m = 0;
                return;
            }
            if (data.m == 3)
            {
                data.m = 1;
                return;
            }
            
        }

        public void MirrorYSelf()
        {
            if (data == null) return;
            // Y mirroring swaps 0↔1 and 2↔3, which toggles the value 1.
            if (data.m == 0)
            {
                data.m = 1;
                return;
            }
            if (data.m == 1)
            {
                data.m = 0;
                return;
            }
            if (data.m == 2)
            {
                data.m = 3;
                return;
            }
            if (data.m == 3)
            {
                data.m = 2;
                return;
            }
        }

        static bool CheckEqual(float f1, float f2, int df = 1)
        {
            // Values count as equal only when they are exactly equal.
            return f1 == f2;
        }
        #endregion
    }
}
