/*
 * Builds the 2D outline and hole polygons of a rectangular plate from its data record, whose
 * rectangle runs from (0,0) to (length,width). Init wraps the record's holes, whole holes and
 * corner chamfers. It then clips the hole polygons that are not arrays out of the rectangle and
 * applies corner and hole-point chamfers to the resulting line loops. Last, it appends array,
 * whole-hole and optional gy_holes polygons without clipping. The length, width and thickness
 * setters write into the shared record and rerun Init, while the mirror methods swap corner
 * chamfer data and pass the mirror on to chamfer and hole objects.
 */
using Data.Common;
using System.Collections.Generic;
using UnityEngine;

public class PlateInfo
{
    /// <summary>
    /// Passed to ClipperHelper.Difference as its precision argument when Init clips holes out of
    /// the rectangle.
    /// </summary>
    public const float precision = 0.01f;

    /// <summary>
    /// Shared record that the setters, AddHole and the mirror methods write into; when it is null,
    /// the getters return zero and the setters and adders do nothing.
    /// </summary>
    public Data.Plate.CPlate data
    {
        get; protected set;
    }

    /// <summary>
    /// The four corners are set only by InitOldPolygon when data is non-null, so with null data
    /// they keep their earlier values.
    /// </summary>
    public Vector2 leftdown
    {
        get; protected set;
    }

    public Vector2 leftup
    {
        get; protected set;
    }

    public Vector2 rightup
    {
        get; protected set;
    }

    public Vector2 rightdown
    {
        get; protected set;
    }

    /// <summary>
    /// Plate rectangle in the order leftdown, leftup, rightup, rightdown; it is empty when data is
    /// null.
    /// </summary>
    public List<Vector2> old_pol
    {
        get; protected set;
    }

    public List<Plate.Hole> holes
    {
        get; protected set;
    }

    public List<Plate.HoleWhole> holewholes
    {
        get; protected set;
    }

    public Plate.PlateRootCham cham_leftdown
    {
        get; protected set;
    }

    public Plate.PlateRootCham cham_leftup
    {
        get; protected set;
    }

    public Plate.PlateRootCham cham_rightdown
    {
        get; protected set;
    }

    public Plate.PlateRootCham cham_rightup
    {
        get; protected set;
    }

    /// <summary>
    /// Set by Init, where outs_up and outs_down receive the same list object, so changing one
    /// changes the other.
    /// </summary>
    public List<List<Vector2>> outs_up
    {
        get; protected set;
    }

    /// <summary>
    /// holes_up and holes_down are likewise one shared list holding every hole polygon, all already
    /// reversed or orientation-checked.
    /// </summary>
    public List<List<Vector2>> holes_up
    {
        get; protected set;
    }

    public List<List<Vector2>> outs_down
    {
        get; protected set;
    }

    public List<List<Vector2>> holes_down
    {
        get; protected set;
    }

    /// <summary>
    /// Optional extra hole outlines from the constructor; they are never clipped or chamfered, only
    /// copied into the hole list.
    /// </summary>
    public List<List<Vector2>> gy_holes
    {
        get; protected set;
    }

    /// <summary>
    /// Stores the inputs only; every geometry property stays null until Init is called.
    /// </summary>
    public PlateInfo(Data.Plate.CPlate data, List<List<Vector2>> gy_holes = null)
    {
        this.gy_holes = gy_holes;
        this.data = data;
    }

    /// <summary>
    /// Order matters: holes and whole holes must be wrapped before ToPolygons reads them, and the
    /// corner chamfers must exist before GetChamfering runs. Each call replaces all lists built by
    /// the previous call.
    /// </summary>
    public void Init()
    {
        InitOldPolygon();

        InitHoles();

        InitHoleWholes();

        InitRootChams();
        
        // Difference(A, B) keeps B outside A: the holes, merged with nonzero fill so overlaps fuse
        // into one shape, are cut from the plate rectangle, giving the plate outline and its
        // holes. Array holes are not in this input; they are added later without clipping.
        List<List<Vector2>> surface = ClipperHelper.Difference(ToPolygons(), new List<List<Vector2>>() { old_pol }, precision, ClipperLib.PolyFillType.pftNonZero);

        List<List<Vector2>> outs = new List<List<Vector2>>();
        List<List<Vector2>> holes = new List<List<Vector2>>();

        // GeometryHelper splits the clipped surface into outer loops and inner loops, which are
        // then handled separately as line lists.
        GeometryHelper.GetOutAndHole(surface, ref outs, ref holes);

        List<List<LineOpen>> outlines = Plate.Fun.ToLines(outs);

        List<List<LineOpen>> holelines = Plate.Fun.ToLines(holes);

        List<LineOpen> newline = new List<LineOpen>();
        // All four corners work on the same outlines and holelines lists, so a change made by one
        // call is seen by the next call and by the ToPolygon conversion below.
        cham_leftdown.GetChamfering(outlines, holelines, ref newline);
        cham_leftup.GetChamfering(outlines, holelines, ref newline);
        cham_rightdown.GetChamfering(outlines, holelines, ref newline);
        cham_rightup.GetChamfering(outlines, holelines, ref newline);

        // Point chamfers run only on holes without an array, matching the holes that ToPolygons
        // fed into the clip; null holes and null points are skipped.
        for (int i = 0; i < this.holes.Count; i++)
        {
            if (this.holes[i] == null)
                continue;
            if (this.holes[i].CheckHaveZhenLie())
                continue;
            for (int ii = 0; ii < this.holes[i].points.Count; ii++)
            {
                if (this.holes[i].points[ii] == null)
                    continue;
                this.holes[i].points[ii].GetChamfering(outlines, holelines, ref newline);
            }
        }

        // Converts the chamfered line loops back into closed point lists.
        List<List<Vector2>> outpols = Plate.Fun.ToPolygon(outlines);
        List<List<Vector2>> holepols = Plate.Fun.ToPolygon(holelines);
        List<List<Vector2>> holepolws = ToPolygonWholes();
        // Whole-hole polygons and array items are appended as separate loops after the clipped
        // holes; they are not merged with them or with each other.
        holepols.AddRange(holepolws);
        holepols.AddRange(ToPolygonsZhenLie());
        holepols.AddRange(ToPolygonWholesZhenLie());

        //反方向 因为是挖孔
        for (int i = 0; i < holepols.Count; i++)
        {
            holepols[i].Reverse();
        }

        //加上 海外使用的孔
        if (gy_holes != null)
        {
            for (int i = 0; i < gy_holes.Count; i++)
            {
                if (gy_holes[i] != null)
                {
                    // Copying the points first means the Reverse below never alters the caller's
                    // gy_holes lists.
                    List<Vector2> ppp = new List<Vector2>();
                    ppp.AddRange(gy_holes[i]);
                    // Reversed only when CheckWiwse returns true; otherwise the copy is added as
                    // given.
                    if (GeometryHelper.CheckWiwse(ppp))
                    {
                        ppp.Reverse();
                    }
                    holepols.Add(ppp);
                }
            }
        }

        // Both faces get identical geometry here.
        outs_up = outpols;
        outs_down = outpols;

        holes_up = holepols;
        holes_down = holepols;
    }

    private void InitOldPolygon()
    {
        old_pol = new List<Vector2>();
        if (data == null)
            return;
        // Example: length 600 and width 400 give corners (0,0), (0,400), (600,400) and (600,0).
        int l = data.length;
        int w = data.width;
        leftdown = new Vector2(0, 0);
        leftup = new Vector2(0, w);
        rightup = new Vector2(l, w);
        rightdown = new Vector2(l, 0);
        old_pol.Add(leftdown);
        old_pol.Add(leftup);
        old_pol.Add(rightup);
        old_pol.Add(rightdown);
    }

    /// <summary>
    /// Null entries in data.holes are skipped, so an index into holes need not match the same index
    /// in data.holes.
    /// </summary>
    private void InitHoles()
    {
        holes = new List<Plate.Hole>();
        if (data == null)
            return;
        if (data.holes == null)
            return;
        for (int i = 0; i < data.holes.Count; i++)
        {
            if (data.holes[i] == null)
                continue;
            Plate.Hole h = new Plate.Hole(this, this.data, data.holes[i]);
            this.holes.Add(h);
        }
    }

    private void InitHoleWholes()
    {
        holewholes = new List<Plate.HoleWhole>();
        if (data == null)
            return;
        if (data.holesw == null)
            return;
        for (int i = 0; i < data.holesw.Count; i++)
        {
            if (data.holesw[i] == null)
                continue;
            Plate.HoleWhole h = new Plate.HoleWhole(this, data, data.holesw[i]);
            holewholes.Add(h);
        }
    }

    /// <summary>
    /// These are built even when data is null, in which case null is passed on to each chamfer.
    /// </summary>
    private void InitRootChams()
    {
        cham_leftdown = new Plate.PlateRootCham(data, Plate.PlateRootCham.PlateRootPointType.leftdown);
        cham_leftup = new Plate.PlateRootCham(data, Plate.PlateRootCham.PlateRootPointType.leftup);
        cham_rightdown = new Plate.PlateRootCham(data, Plate.PlateRootCham.PlateRootPointType.rightdown);
        cham_rightup = new Plate.PlateRootCham(data, Plate.PlateRootCham.PlateRootPointType.rightup);
    }

    /// <summary>
    /// Only holes without an array are returned; each hole may add several polygons, and these are
    /// the only holes clipped against the rectangle.
    /// </summary>
    private List<List<Vector2>> ToPolygons()
    {
        List<List<Vector2>> res = new List<List<Vector2>>();
        if (holes == null)
            return res;
        for (int i = 0; i < holes.Count; i++)
        {
            if (holes[i] == null)
                continue;
            if (holes[i].polygon == null)
                continue;
            if (holes[i].CheckHaveZhenLie())
                continue;
            res.AddRange(holes[i].polygon);
        }
        return res;
    }

    private List<List<Vector2>> ToPolygonWholes()
    {
        List<List<Vector2>> res = new List<List<Vector2>>();
        if (holewholes == null)
            return res;
        for (int i = 0; i < holewholes.Count; i++)
        {
            if (holewholes[i] == null)
                continue;
            if (holewholes[i].polygon == null)
                continue;
            if (holewholes[i].CheckHaveZhenLie())
                continue;
            res.AddRange(holewholes[i].polygon);
        }
        return res;
    }

    /// <summary>
    /// Collects the item polygons of holes that report an array. An item is skipped when its index
    /// appears in the hole's database.zl.his list, so his = {2} drops the item with index 2 and
    /// keeps the rest.
    /// </summary>
    private List<List<Vector2>> ToPolygonsZhenLie()
    {
        List<List<Vector2>> res = new List<List<Vector2>>();
        if (holes == null)
            return res;
        for (int i = 0; i < holes.Count; i++)
        {
            if (holes[i] == null)
                continue;
            if (!holes[i].CheckHaveZhenLie())
                continue;
            if (holes[i].zhenlie == null)
                continue;
            if (holes[i].zhenlie.items == null)
                continue;
            for (int ii = 0; ii < holes[i].zhenlie.items.Count; ii++)
            {
                if (holes[i].zhenlie.items[ii] == null)
                    continue;
                if (holes[i].database != null && holes[i].database.zl != null && holes[i].database.zl.his != null && holes[i].database.zl.his.Contains(holes[i].zhenlie.items[ii].index))
                    continue;
                res.AddRange(holes[i].zhenlie.items[ii].polygon);
            }
        }
        return res;
    }

    /// <summary>
    /// Same rule as ToPolygonsZhenLie, applied to whole holes.
    /// </summary>
    private List<List<Vector2>> ToPolygonWholesZhenLie()
    {
        List<List<Vector2>> res = new List<List<Vector2>>();
        if (holewholes == null)
            return res;
        for (int i = 0; i < holewholes.Count; i++)
        {
            if (holewholes[i] == null)
                continue;
            if (!holewholes[i].CheckHaveZhenLie())
                continue;
            if (holewholes[i].zhenlie == null)
                continue;
            if (holewholes[i].zhenlie.items == null)
                continue;
            for (int ii = 0; ii < holewholes[i].zhenlie.items.Count; ii++)
            {
                if (holewholes[i].zhenlie.items[ii] == null)
                    continue;
                if (holewholes[i].database != null && holewholes[i].database.zl != null && holewholes[i].database.zl.his != null && holewholes[i].database.zl.his.Contains(holewholes[i].zhenlie.items[ii].index))
                    continue;
                res.AddRange(holewholes[i].zhenlie.items[ii].polygon);
            }
        }
        return res;
    }

    /// <summary>
    /// Example: a 600 by 400 plate gives (300, 200); float multiplication keeps odd sizes exact, so
    /// 601 gives 300.5.
    /// </summary>
    public Vector2 GetCenter()
    {
        if (data == null)
            return Vector2.zero;
        int l = data.length;
        int w = data.width;
        return new Vector2(l * 0.5f, w * 0.5f);
    }

    public int GetLength()
    {
        if (data == null)
            return 0;
        return data.length;
    }

    public int GetWidth()
    {
        if (data == null)
            return 0;
        return data.width;
    }

    public int GetThickness()
    {
        if (data == null)
            return 0;
        return data.thickness;
    }

    /// <summary>
    /// Returns false with no data or an unchanged value; otherwise it writes the new length and
    /// rebuilds all geometry, so true means Init has run.
    /// </summary>
    public bool SetLenth(int v)
    {
        if (data == null)
            return false;
        if (data.length == v)
            return false;
        data.length = v;
        Init();
        return true;
    }

    public bool SetWidth(int v)
    {
        if (data == null)
            return false;
        if (data.width == v)
            return false;
        data.width = v;
        Init();
        return true;
    }

    public bool SetThickness(int v)
    {
        if (data == null)
            return false;
        if (data.thickness == v)
            return false;
        data.thickness = v;
        Init();
        return true;
    }

    public void RoateUV()
    {
    }

    /// <summary>
    /// True as soon as any one corner reports b_At_AngularPoint; the corners are checked in a fixed
    /// order, and unset ones are skipped.
    /// </summary>
    public bool CheckCanChamfering()
    {
        if (cham_leftdown != null && cham_leftdown.b_At_AngularPoint)
            return true;
        if (cham_leftup != null && cham_leftup.b_At_AngularPoint)
            return true;
        if (cham_rightdown != null && cham_rightdown.b_At_AngularPoint)
            return true;
        if (cham_rightup != null && cham_rightup.b_At_AngularPoint)
            return true;
        return false;
    }

    /// <summary>
    /// Changes only the data record and ignores an entry already in the list (per List.Contains);
    /// the geometry is not rebuilt until Init runs again.
    /// </summary>
    public void AddHole(Data.Plate.CHole h)
    {
        if (data == null)
            return;
        if (data.holes == null)
            data.holes = new List<Data.Plate.CHole>();
        if (data.holes.Contains(h))
            return;
        data.holes.Add(h);
    }

    public void AddHole(Data.Plate.CHoleWhole h)
    {
        if (data == null)
            return;
        if (data.holesw == null)
            data.holesw = new List<Data.Plate.CHoleWhole>();
        if (data.holesw.Contains(h))
            return;
        data.holesw.Add(h);
    }

    /// <summary>
    /// Swaps the left and right chamfer data: ld takes the old rd, lu the old ru, rd the old ld and
    /// ru the old lu. It does not call Init, and it expects Init to have created the corner chamfer
    /// objects.
    /// </summary>
    public void CtrlMirrorX()
    {
        if (data == null)
            return;

        DChamfering b = data.cham_ld;
        DChamfering a = data.cham_lu;
        DChamfering d = data.cham_rd;
        DChamfering c = data.cham_ru;

        //交换
        data.cham_ld = d;
        data.cham_lu = c;
        data.cham_rd = b;
        data.cham_ru = a;

        //倒角
        cham_leftdown.MirrorX();
        cham_leftup.MirrorX();
        cham_rightdown.MirrorX();
        cham_rightup.MirrorX();

        if (holes != null)
        {
            //钻孔
            for (int i = 0; i < holes.Count; i++)
            {
                if (holes[i] == null)
                    continue;
                holes[i].MirrorX();
            }
        }

        if (holewholes != null)
        {
            //Hole全孔
            for (int i = 0; i < holewholes.Count; i++)
            {
                if (holewholes[i] == null)
                    continue;
                holewholes[i].MirrorX();
            }
        }
    }

    /// <summary>
    /// Swaps the lower and upper chamfer data: ld takes the old lu, lu the old ld, rd the old ru
    /// and ru the old rd, while the chamfer and hole objects receive MirrorY.
    /// </summary>
    public void CtrlMirrorZ()
    {
        if (data == null)
            return;

        DChamfering b = data.cham_ld;
        DChamfering a = data.cham_lu;
        DChamfering d = data.cham_rd;
        DChamfering c = data.cham_ru;

        //交换
        data.cham_ld = a;
        data.cham_lu = b;
        data.cham_rd = c;
        data.cham_ru = d;

        //倒角
        cham_leftdown.MirrorY();
        cham_leftup.MirrorY();
        cham_rightdown.MirrorY();
        cham_rightup.MirrorY();

        if (holes != null)
        {
            //钻孔
            for (int i = 0; i < holes.Count; i++)
            {
                if (holes[i] == null)
                    continue;
                holes[i].MirrorY();
            }
        }

        if (holewholes != null)
        {
            //Hole全孔
            for (int i = 0; i < holewholes.Count; i++)
            {
                if (holewholes[i] == null)
                    continue;
                holewholes[i].MirrorY();
            }
        }
    }

    public void CtrlMirrorY()
    {
    }
}
