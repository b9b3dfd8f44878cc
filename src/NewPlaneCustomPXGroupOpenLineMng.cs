/*
 * Builds and manages one group of open-line pieces. Init creates a child manager for each
 * single-line entry in the group data, initialises them, sets up a shared chamfer point set over
 * them, and joins the pieces' final paths into one polyline, paths2. Edit calls such as Rotate,
 * Move, Mirror and Stretch are passed to each non-null child, while pixel size and deletion go up
 * to the owning NewPlaneCustomPXOpenLineMng. The Chamfer interface methods forward to the group
 * data's cut-chamfer routines, keyed by point, and return a neutral default when no data is
 * attached. Init must run first, since lines and points_cut are created there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using OpenCVForUnity.CoreModule;
using OpenCVForUnity.UnityUtils;
using Data;
using Data.Common;

/// <summary>
/// 位置数据组开口线数据管理器
/// </summary>
public class NewPlaneCustomPXGroupOpenLineMng : NewDataMng, IMngInit, Chamfer.IPointParent, Chamfer.IChamferMngBelong
{
    /// <summary>
    /// Joined polyline of all pieces; in this class it is rebuilt only by Init, and it is empty
    /// when the group data or its list is missing.
    /// </summary>
    public List<Vector2> paths2 { get; protected set; }
    /// <summary>
    /// Child managers kept in step with data.ls by InitCreateDeleteDataMngByData; entries may be
    /// null and every loop here skips them.
    /// </summary>
    private List<NewPlaneCustomPXSingeOpenLineMng> lines;
    /// <summary>
    /// Chamfer point set over the child lines; it stays unset when Init returns early, so
    /// FindPointObjsByPoints then returns null.
    /// </summary>
    public Chamfer.PointObjs<NewPlaneCustomPXSingeOpenLineMng> points_cut { get; protected set; }
    public void Init()
    {

        var data = GetDataRef<DPlaneCustomPXGroupOpenLine>();
        paths2 = new List<Vector2>();
        lines = new List<NewPlaneCustomPXSingeOpenLineMng>();
        // paths2 and lines are reset before this check, so an early return leaves them empty
        // rather than holding the previous build.
        if (data == null || data.ls == null)
        {
            return;
        }

        // The data's chamfer-cut check runs before any child manager is created.
        data.CheckRemoveAddChamCut();
        NewMngBase.InitCreateDeleteDataMngByData<NewPlaneCustomPXSingeOpenLineMng, DPlaneCustomPXSingeOpenLine>(this, ref lines, ref data.ls);
        for (int i = 0; i < lines.Count; i++)
        {
            if (lines[i] == null)
            {
                continue;
            }
            // Every child is initialised before points_cut is built over the list, and
            // InitChamferObj runs on each child only after TakeCham.
            lines[i].Init();
        }
        //Cut
        points_cut = new Chamfer.PointObjs<NewPlaneCustomPXSingeOpenLineMng>(this, this, lines);
        points_cut.TakeCham();
        for (int i = 0; i < lines.Count; i++)
        {
            if (lines[i] == null)
            {
                continue;
            }
            lines[i].InitChamferObj();
        }

        // Joins each piece's lastpaths onto either end of paths2, dropping the shared point, so
        // the pieces form one chain in the order they connect.
        for (int i = 0; i < lines.Count; i++)
        {
            if (lines[i] == null)
            {
                continue;
            }
            if (lines[i].lastpaths == null)
            {
                continue;
            }
            List<Vector2> tmps = new List<Vector2>();
            tmps.AddRange(lines[i].lastpaths);
            // A piece with fewer than two points has no segment and is skipped.
            if (tmps.Count<2)
            {
                continue;
            }
            // The first usable piece seeds the chain unchanged.
            if (paths2.Count == 0)
            {
                paths2.AddRange(tmps);
            }
            else
            {
                // Chain tail meets piece head: drop the shared point and append, so [A,B,C] plus
                // [C,D] gives [A,B,C,D].
                if (GeometryHelper.CheckEqual(paths2[paths2.Count - 1], tmps[0]))
                {
                    tmps.RemoveAt(0);
                    paths2.AddRange(tmps);
                }
                else if (GeometryHelper.CheckEqual(paths2[paths2.Count - 1], tmps[tmps.Count - 1]))
                {
                    // Chain tail meets piece tail: reversing turns [D,C] into [C,D], then D is
                    // appended.
                    tmps.Reverse();
                    tmps.RemoveAt(0);
                    paths2.AddRange(tmps);
                }
                else if (GeometryHelper.CheckEqual(paths2[0], tmps[0]))
                {

                    // Chain head meets piece head: each later point is inserted at index 0 in
                    // turn, which reverses them, so [A,E,F] before [A,B,C] gives [F,E,A,B,C].
                    for (int p = 1; p < tmps.Count; p++)
                    {
                        paths2.Insert(0, tmps[p]);
                    }
                }
                else if (GeometryHelper.CheckEqual(paths2[0], tmps[tmps.Count - 1]))
                {
                    // Chain head meets piece tail: [F,E,A] is reversed to [A,E,F], then the same
                    // prepend gives [F,E,A,B,C]. Tail matches are tested before head matches, and
                    // a piece touching neither end is not added.
                    tmps.Reverse();
                    for (int p = 1; p < tmps.Count; p++)
                    {
                        paths2.Insert(0, tmps[p]);
                    }
                }

            }
        }
        // The stored reverse flag flips the whole joined chain.
        if (data.GetReverse() == true)
        {
            paths2.Reverse();
        }
    }
    /// <summary>
    /// Removes this whole group through the owner; false when the owner or the group data is
    /// missing, otherwise the owner's result.
    /// </summary>
    public bool Delete()
    {
        var data = GetDataRef<DPlaneCustomPXGroupOpenLine>();
        var mng = GetBelong<NewPlaneCustomPXOpenLineMng>();
        if (mng == null || data == null)
        {
            return false;
        }
        return mng.CtrlDelete(data);
    }
    /// <summary>
    /// 删除线
    /// </summary>
    public bool Delete(DPlaneCustomPXSingeOpenLine target)
    {
        // Removes one line entry; if the list is then null or empty, the group itself is also
        // removed from the owner. The result is that of the single-line removal only.
        var data = GetDataRef<DPlaneCustomPXGroupOpenLine>();
        var mng = GetBelong<NewPlaneCustomPXOpenLineMng>();
        if (mng == null || data == null)
        {
            return false;
        }
        bool b = data.CtrlDelete(target);
        if (data.ls == null || data.ls.Count == 0)
        {
            mng.CtrlDelete(data);
        }
        return b;
    }
    /// <summary>
    /// Pixel width and height come from the owner, or 0 without one.
    /// </summary>
    public int GetPXWidth()
    {
        var mng = GetBelong<NewPlaneCustomPXOpenLineMng>();
        if (mng == null)
        {
            return 0;
        }
        return mng.GetPXWidth();
    }

    public int GetPXHeight()
    { 
        var mng = GetBelong<NewPlaneCustomPXOpenLineMng>();
        if (mng == null)
        {
            return 0;
        }
        return mng.GetPXHeight();
    }

    /// <summary>
    /// Reads the stored reverse flag, false without data.
    /// </summary>
    public bool GetReverse()
    {
        var data = GetDataRef<DPlaneCustomPXGroupOpenLine>();
        if (data == null)
        {
            return false;
        }
        return data.GetReverse();
    }

    public int GetPXPos()
    {
        var data = GetDataRef<DPlaneCustomPXGroupOpenLine>();
        if (data == null)
        {
            return 0;
        }
        return data.GetPXPos();
    }
    /// <summary>
    /// Returns the field itself, so caller changes affect this manager; null before Init.
    /// </summary>
    public List<NewPlaneCustomPXSingeOpenLineMng> GetLines()
    {
        return lines;
    }




    /// <summary>
    /// Changes only the stored flag; within this class paths2 is reversed only in Init, so the
    /// change shows in paths2 after the next Init.
    /// </summary>
    public bool ChangePXReverse(bool b)
    {
        var data = GetDataRef<DPlaneCustomPXGroupOpenLine>();
        if (data == null)
        {
            return false;
        }
        return data.ChangePXReverse(b);
    }
    /// <summary>
    /// Stores the position in the group data; false without data.
    /// </summary>
    public bool SetPXPos(int i)
    {
        var data = GetDataRef<Data.Common.DPlaneCustomPXGroupOpenLine>();
        if (data == null)
        {
            return false;
        }
        return data.SetPXPos(i);
    }


    #region Edit
    /// <summary>
    /// Does nothing before Init, while lines is null; otherwise each non-null child rotates about c
    /// by angle.
    /// </summary>
    public void Rotate(Vector2 c, int angle)
    {
        if (lines == null)
        {
            return;
        }

        for (int i = 0; i < lines.Count; i++)
        {
            if (lines[i] == null)
            {
                continue;
            }
            lines[i].Rotate(c, angle);
        }
    }

    /// <summary>
    /// Mirroring and moving follow the same pattern: no-op without lines, each non-null child gets
    /// the same argument.
    /// </summary>
    public void MirrorX(int center)
    {
        if (lines == null)
        {
            return;
        }

        for (int i = 0; i < lines.Count; i++)
        {
            if (lines[i] == null)
            {
                continue;
            }
            lines[i].MirrorX(center);
        }
    }

    public void MirrorY(int center)
    {
        if (lines == null)
        {
            return;
        }
        for (int i = 0; i < lines.Count; i++)
        {
            if (lines[i] == null)
            {
                continue;
            }
            lines[i].MirrorY(center);
        }
    }

    public void Move(Vector2 dpos)
    {
        if (lines == null)
        {
            return;
        }
        for (int i = 0; i < lines.Count; i++)
        {
            if (lines[i] == null)
            {
                continue;
            }
            lines[i].Move(dpos);
        }
    }
    #endregion

    /// <summary>
    /// Passes the range and distance unchanged to each non-null child; the three other stretch
    /// directions below work the same way.
    /// </summary>
    public void StretchMaxY(float min, float max, float d)
    {
        if (lines == null)
        {
            return;
        }

        for (int i = 0; i < lines.Count; i++)
        {
            if (lines[i] == null)
            {
                continue;
            }
            lines[i].StretchMaxY(min, max, d);
        }
    }

    public void StretchMinY(float min, float max, float d)
    {
        if (lines == null)
        {
            return;
        }
        for (int i = 0; i < lines.Count; i++)
        {
            if (lines[i] == null)
            {
                continue;
            }
            lines[i].StretchMinY(min, max, d);
        }
    }
    public void StretchMinX(float min, float max, float d)
    {
        if (lines == null)
        {
            return;
        }
        for (int i = 0; i < lines.Count; i++)
        {
            if (lines[i] == null)
            {
                continue;
            }
            lines[i].StretchMinX(min, max, d);
        }
    }

    public void StretchMaxX(float min, float max, float d)
    {
        if (lines == null)
        {
            return;
        }

        for (int i = 0; i < lines.Count; i++)
        {
            if (lines[i] == null)
            {
                continue;
            }
            lines[i].StretchMaxX(min, max, d);
        }
    }
    /// <summary>
    /// Returns null when Init has not built points_cut.
    /// </summary>
    public List<Chamfer.PointObj<NewPlaneCustomPXSingeOpenLineMng>> FindPointObjsByPoints(List<Vector2> points)
    {
        if (points_cut == null)
        {
            return null;
        }
        return points_cut.FindPointObjsByPoints(points);
    }
    /// <summary>
    /// From here on, chamfer lookups and edits go to the group data's cut routines for the point
    /// given.
    /// </summary>
    public CPlaneChamfer IFindCham(Vector2 p)
    {
        var data = GetDataRef<DPlaneCustomPXGroupOpenLine>();
        if (data == null)
        {
            return null;
        }
        return data.FindCutCham(p);
    }
    public void ICheckRemoveAddCham()
    {
        var data = GetDataRef<DPlaneCustomPXGroupOpenLine>();
        if (data == null)
        {
            return;
        }
        data.CheckRemoveAddChamCut();
    }
    /// <summary>
    /// Two overloads take a Vector2 point or integer coordinates; both do nothing without data.
    /// </summary>
    public void IUpdatePointCham(Vector2 old_p, Vector2 new_p)
    {
        var data = GetDataRef<DPlaneCustomPXGroupOpenLine>();
        if (data == null)
        {
            return;
        }
        data.UpdatePointChamCut(old_p, new_p);
    }
    public void IUpdatePointCham(int oldx, int oldy, int newx, int newy)
    {
        var data = GetDataRef<DPlaneCustomPXGroupOpenLine>();
        if (data == null)
        {
            return;
        }
        data.UpdatePointChamCut(oldx, oldy, newx, newy);
    }
    public void ISetChamParameterString(Vector2 p, string s)
    {
        var data = GetDataRef<DPlaneCustomPXGroupOpenLine>();
        if (data == null)
        {
            return;
        }
        data.SetChamParameterString(p, s);
    }
    /// <summary>
    /// Each chamfer setter returns false without data, otherwise the data's result.
    /// </summary>
    public bool IChangeChamferingType(Vector2 p, ChamferingType t)
    {
        var data = GetDataRef<DPlaneCustomPXGroupOpenLine>();
        if (data == null)
        {
            return false;
        }
        return data.ChangeChamferingTypeCut(p, t);
    }
    public bool IChangeChamferingArcR(Vector2 p, int i)
    {
        var data = GetDataRef<DPlaneCustomPXGroupOpenLine>();
        if (data == null)
        {
            return false;
        }
        return data.ChangeChamferingArcRCut(p, i);
    }
    public bool IChangeChamferingArcNum(Vector2 p, int i)
    {
        var data = GetDataRef<DPlaneCustomPXGroupOpenLine>();
        if (data == null)
        {
            return false;
        }
        return data.ChangeChamferingArcNumCut(p, i);
    }
    public bool IChangeChamferingUnArcR(Vector2 p, int i)
    {
        var data = GetDataRef<DPlaneCustomPXGroupOpenLine>();
        if (data == null)
        {
            return false;
        }
        return data.ChangeChamferingUnArcRCut(p, i);
    }
    public bool IChangeChamferingUnArcNum(Vector2 p, int i)
    {
        var data = GetDataRef<DPlaneCustomPXGroupOpenLine>();
        if (data == null)
        {
            return false;
        }
        return data.ChangeChamferingUnArcNumCut(p, i);
    }
    public bool IChangeChamferingCutPL(Vector2 p, int i)
    {
        var data = GetDataRef<DPlaneCustomPXGroupOpenLine>();
        if (data == null)
        {
            return false;
        }
        return data.ChangeChamferingCutPLCut(p, i);
    }
    public bool IChangeChamferingCutNL(Vector2 p, int i)
    {
        var data = GetDataRef<DPlaneCustomPXGroupOpenLine>();
        if (data == null)
        {
            return false;
        }
        return data.ChangeChamferingCutNLCut(p, i);
    }

    public bool IChangeChamferingOrthogonalPL(Vector2 p, int i)
    {
        var data = GetDataRef<DPlaneCustomPXGroupOpenLine>();
        if (data == null)
        {
            return false;
        }
        return data.ChangeChamferingOrthogonalPLCut(p, i);
    }
    public bool IChangeChamferingOrthogonalNL(Vector2 p, int i)
    {
        var data = GetDataRef<DPlaneCustomPXGroupOpenLine>();
        if (data == null)
        {
            return false;
        }
        return data.ChangeChamferingOrthogonalNLCut(p, i);
    }
    /// <summary>
    /// Without data, the type reported is ChamferingType.none.
    /// </summary>
    public ChamferingType IGetChamType(Vector2 p)
    {
        var data = GetDataRef<DPlaneCustomPXGroupOpenLine>();
        if (data == null)
        {
            return ChamferingType.none;
        }
        return data.GetChamType(p);
    }
    public string IGetChamParameterString(Vector2 p)
    {
        var data = GetDataRef<DPlaneCustomPXGroupOpenLine>();
        if (data == null)
        {
            return null;
        }
        return data.GetChamParameterString(p);
    }
    /// <summary>
    /// Without data this reports true, treating the point as having no chamfer, while the other
    /// point checks report false.
    /// </summary>
    public bool ICheckIsNone(Vector2 p)
    {
        var data = GetDataRef<DPlaneCustomPXGroupOpenLine>();
        if (data == null)
        {
            return true;
        }
        return data.CheckIsNone(p);
    }
    public bool ICheckIsArc(Vector2 p)
    {
        var data = GetDataRef<DPlaneCustomPXGroupOpenLine>();
        if (data == null)
        {
            return false;
        }
        return data.CheckIsArc(p);
    }
    public bool ICheckIsUnArc(Vector2 p)
    {
        var data = GetDataRef<DPlaneCustomPXGroupOpenLine>();
        if (data == null)
        {
            return false;
        }
        return data.CheckIsUnArc(p);
    }
    public bool ICheckIsCut(Vector2 p)
    {
        var data = GetDataRef<DPlaneCustomPXGroupOpenLine>();
        if (data == null)
        {
            return false;
        }
        return data.CheckIsCut(p);
    }
    public bool ICheckIsOrthogonal(Vector2 p)
    {
        var data = GetDataRef<DPlaneCustomPXGroupOpenLine>();
        if (data == null)
        {
            return false;
        }
        return data.CheckIsOrthogonal(p);
    }
    public bool ICheckHaveCham(Vector2 p)
    {
        var data = GetDataRef<DPlaneCustomPXGroupOpenLine>();
        if (data == null)
        {
            return false;
        }
        return data.CheckHaveCham(p);
    }
}
