/*
 * Holds the data for a strip pattern that follows a chain of open lines: the line segments, a list
 * of cut chamfers at their joins, and the strip's side and direction. Segments are built from
 * LineOpen inputs and removed one at a time. The chamfer region passes each query or edit to the
 * CPlaneChamfer helpers with a point as the key, so callers find a join by its coordinates rather
 * than by an index. CheckRemoveAddChamCut should run after the segments change, so the chamfer
 * list is checked against the current segments.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Data.Common
{
    /// <summary>
    /// 排线开口线组: joined open lines laid along one path, with the chamfers at their joins,
    /// the side the strip sits on (pos: -1 left, 0 center, 1 right) and its direction.
    /// </summary>
    [System.Serializable]
    public class DPlaneCustomPXGroupOpenLine : DBase
    {
        public List<DPlaneCustomPXSingeOpenLine> ls;
        /// <summary>
        /// Chamfer settings for the joins, looked up by point rather than by segment index.
        /// </summary>
        public List<CPlaneChamfer> chams_cut;
        public int pos;
        public bool reverse;

        public DPlaneCustomPXGroupOpenLine() { }

        /// <summary>
        /// Null lines are left out.
        /// </summary>
        public static DPlaneCustomPXGroupOpenLine Create(List<LineOpen> lines)
        {
            if (lines == null) return null;
            // ls always starts as a new list, so an empty input gives a group with no segments,
            // not null.
            var g = new DPlaneCustomPXGroupOpenLine() { ls = new List<DPlaneCustomPXSingeOpenLine>() };
            for (int i = 0; i < lines.Count; i++)
            {
                var a = DPlaneCustomPXSingeOpenLine.Create(lines[i]);
                if (a != null) g.ls.Add(a);
            }
            return g;
        }

        public bool CtrlDelete(DPlaneCustomPXSingeOpenLine target)
        {
            // ls is passed by reference, so the helper may replace the list object itself.
            return Delete(target, ref ls);
        }

        public bool GetReverse()
        {
            return reverse;
        }
        public int GetPXPos()
        {
            return pos;
        }
        /// <summary>
        /// Returns false when the value is unchanged.
        /// </summary>
        public bool ChangePXReverse(bool b)
        {
            if (reverse == b) return false;
            reverse = b;
            return true;
        }
        /// <summary>
        /// Follows the same no-change rule as ChangePXReverse; pos is stored as given, with no
        /// check that it is -1, 0 or 1.
        /// </summary>
        public bool SetPXPos(int i)
        {
            if (pos == i) return false;
            pos = i;
            return true;
        }

        #region 倒角 (as CPlane's cut chamfers)
        /// <summary>
        /// A plain lookup on chams_cut, unlike the methods below, which go through
        /// FindCheckAddChamfer.
        /// </summary>
        public CPlaneChamfer FindCutCham(Vector2 p)
        {
            return CPlaneChamfer.FindChamfer(p, chams_cut);
        }
        public void CheckRemoveAddChamCut()
        {
            // GetCreate runs on ls before the chamfer check reads the segments.
            GetCreate(ref ls);
            CPlaneChamfer.CheckRemoveAddCham<DPlaneCustomPXSingeOpenLine>(ls, ref chams_cut);
        }
        /// <summary>
        /// Passes both the old and the new location of a point to the chamfer list, which is passed
        /// by reference.
        /// </summary>
        public void UpdatePointChamCut(Vector2 old_p, Vector2 new_p)
        {
            CPlaneChamfer.UpdatePointCham(old_p, new_p, ref chams_cut);
        }
        /// <summary>
        /// Same as the overload above, for integer coordinates.
        /// </summary>
        public void UpdatePointChamCut(int oldx, int oldy, int newx, int newy)
        {
            CPlaneChamfer.UpdatePointCham(oldx, oldy, newx, newy, ref chams_cut);
        }
        /// <summary>
        /// Every setter and getter below goes through FindCheckAddChamfer with chams_cut passed by
        /// reference, so each one acts on the chamfer that the helper returns for p.
        /// </summary>
        public void SetChamParameterString(Vector2 p, string s)
        {
            CPlaneChamfer.FindCheckAddChamfer(p, ref chams_cut).SetChamParameterString(s);
        }
        public bool ChangeChamferingTypeCut(Vector2 p, ChamferingType t)
        {
            return CPlaneChamfer.FindCheckAddChamfer(p, ref chams_cut).ChangeChamferingType(t);
        }
        public bool ChangeChamferingArcRCut(Vector2 p, int i)
        {
            return CPlaneChamfer.FindCheckAddChamfer(p, ref chams_cut).ChangeChamferingArcR(i);
        }
        public bool ChangeChamferingArcNumCut(Vector2 p, int i)
        {
            return CPlaneChamfer.FindCheckAddChamfer(p, ref chams_cut).ChangeChamferingArcNum(i);
        }
        public bool ChangeChamferingUnArcRCut(Vector2 p, int i)
        {
            return CPlaneChamfer.FindCheckAddChamfer(p, ref chams_cut).ChangeChamferingUnArcR(i);
        }
        public bool ChangeChamferingUnArcNumCut(Vector2 p, int i)
        {
            return CPlaneChamfer.FindCheckAddChamfer(p, ref chams_cut).ChangeChamferingUnArcNum(i);
        }
        public bool ChangeChamferingCutPLCut(Vector2 p, int i)
        {
            return CPlaneChamfer.FindCheckAddChamfer(p, ref chams_cut).ChangeChamferingCutPL(i);
        }
        public bool ChangeChamferingCutNLCut(Vector2 p, int i)
        {
            return CPlaneChamfer.FindCheckAddChamfer(p, ref chams_cut).ChangeChamferingCutNL(i);
        }
        public bool ChangeChamferingOrthogonalPLCut(Vector2 p, int i)
        {
            return CPlaneChamfer.FindCheckAddChamfer(p, ref chams_cut).ChangeChamferingOrthogonalPL(i);
        }
        public bool ChangeChamferingOrthogonalNLCut(Vector2 p, int i)
        {
            return CPlaneChamfer.FindCheckAddChamfer(p, ref chams_cut).ChangeChamferingOrthogonalNL(i);
        }
        /// <summary>
        /// Even these reads pass chams_cut by reference to the same lookup the setters use.
        /// </summary>
        public ChamferingType GetChamType(Vector2 p)
        {
            return CPlaneChamfer.FindCheckAddChamfer(p, ref chams_cut).GetChamType();
        }
        public string GetChamParameterString(Vector2 p)
        {
            return CPlaneChamfer.FindCheckAddChamfer(p, ref chams_cut).GetChamParameterString();
        }
        public bool CheckIsNone(Vector2 p)
        {
            return CPlaneChamfer.FindCheckAddChamfer(p, ref chams_cut).CheckIsNone();
        }
        public bool CheckIsArc(Vector2 p)
        {
            return CPlaneChamfer.FindCheckAddChamfer(p, ref chams_cut).CheckIsArc();
        }
        public bool CheckIsUnArc(Vector2 p)
        {
            return CPlaneChamfer.FindCheckAddChamfer(p, ref chams_cut).CheckIsUnArc();
        }
        public bool CheckIsCut(Vector2 p)
        {
            return CPlaneChamfer.FindCheckAddChamfer(p, ref chams_cut).CheckIsCut();
        }
        public bool CheckIsOrthogonal(Vector2 p)
        {
            return CPlaneChamfer.FindCheckAddChamfer(p, ref chams_cut).CheckIsOrthogonal();
        }
        public bool CheckHaveCham(Vector2 p)
        {
            return CPlaneChamfer.FindCheckAddChamfer(p, ref chams_cut).CheckHaveCham();
        }
        #endregion
    }
}
