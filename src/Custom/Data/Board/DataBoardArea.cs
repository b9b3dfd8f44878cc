/*
 * Holds the editable data of board areas. A closed area is one parametric shape around a center
 * point; an open area is a chain of nodes joined by lines that refer to those nodes by id; a root
 * area is an open area. Shape, line and chamfer parameters live in lists of named describe groups:
 * each CheckAddPar pass fills in only the keys that are missing, using defaults chosen by the
 * current type, while the Ctrl setters overwrite by key. Moving an area by millimetre deltas
 * reaches down to its anchor points, whose x and y groups take the delta. Deleting a node from an
 * open area merges its two adjoining lines, and a callback asks the caller to remove the whole
 * area once too little is left.
 */
using System;
using System.Collections.Generic;
using Data.Common;

namespace Custom.Data.Board
{
    /// <summary>
    /// A closed shape area, made of a shape kind in t, a center point c and named shape parameters
    /// in ps, on top of the base area data.
    /// </summary>
    public class DataBoardAreaSingleClose : DataBoardAreaSingle
    {
        /// <summary>
        /// The shape kind, stored as the int value of EnumLineType. Read it through
        /// GetCloseLineType and change it through CtrlSetLineType.
        /// </summary>
        public int t;
        public DataBoardNodeNoChamfer c;
        /// <summary>
        /// Named shape parameters. The keys used here are l, w, a, m, n and o; they are read with
        /// Get and written with Set on the list.
        /// </summary>
        public List<DataBoardSingleParDescribe> ps;

        public DataBoardAreaSingleClose()
        {
        }

        /// <summary>
        /// Only length and width are seeded here, from l and w. Angle, mirror, side count and the o
        /// value are added later by CheckAddPar.
        /// </summary>
        public DataBoardAreaSingleClose(
            EnumLineType t, DataBoardNodeNoChamfer c,
            DataBoardValueFloatDescribeGroup l, DataBoardValueFloatDescribeGroup w,
            DataBoardPolOffsetCut offc)
        {
            this.t = (int)t;
            this.c = c;
            ps = new List<DataBoardSingleParDescribe>();
            ps.Add(new DataBoardSingleParDescribe("l", l));
            ps.Add(new DataBoardSingleParDescribe("w", w));
            this.offc = offc;
        }

        /// <summary>
        /// Creates the list on first use, so every later step works on a list even after the
        /// parameterless constructor.
        /// </summary>
        List<DataBoardSingleParDescribe> CheckCreateDataBoardSingleParDescribe()
        {
            if (ps == null)
                ps = new List<DataBoardSingleParDescribe>();
            return ps;
        }

        /// <summary>
        /// Skips null entries and entries the list already Contains. Duplicates are judged on the
        /// object itself, not on its key, so two different objects with the same key are both
        /// added.
        /// </summary>
        public void AddPars(params DataBoardSingleParDescribe[] pars)
        {
            var ll = CheckCreateDataBoardSingleParDescribe();
            if (ll == null)
                return;
            if (pars == null || pars.Length == 0)
                return;
            for (int i = 0; i < pars.Length; i++)
            {
                var cur = pars[i];
                if (cur == null)
                    continue;
                if (ll.Contains(cur))
                    continue;
                ll.Add(cur);
            }
        }

        public EnumLineType GetCloseLineType()
        {
            return (EnumLineType)t;
        }

        public DataBoardNodeNoChamfer GetCenter()
        {
            return c;
        }

        public List<DataBoardSingleParDescribe> GetCloseLinePar()
        {
            return ps;
        }

        /// <summary>
        /// Only missing keys get defaults; an existing value is never overwritten. Width has to be
        /// present before CheckAddParWJXInR reads it, so l and w are filled first. The unit
        /// dictionary is needed only for the o value.
        /// </summary>
        public void CheckAddPar(Dictionary<string, float> dic_pars_unit)
        {
            var t = GetCloseLineType();

            CheckAddParLength(t);
            CheckAddParWidth(t);
            CheckAddParAngle(t);
            CheckAddParMirror(t);
            CheckAddParSideNum(t);
            CheckAddParWJXInR(t, dic_pars_unit);
        }

        bool CheckContainsPar(string k)
        {
            var ps = CheckCreateDataBoardSingleParDescribe();
            if (ps == null)
                return false;
            return ps.CheckContainsPar(k);
        }

        void CheckAddParLength(EnumLineType t)
        {
            if (CheckContainsPar("l"))
                return;
            // The default length is 100. Width also defaults to 100, and angle and mirror default
            // to 0, for every shape kind.
            CtrlSetLineCloseDesPars("l", new DataBoardValueFloatDescribeGroup(100));
        }

        void CheckAddParWidth(EnumLineType t)
        {
            if (CheckContainsPar("w"))
                return;
            CtrlSetLineCloseDesPars("w", new DataBoardValueFloatDescribeGroup(100));
        }

        void CheckAddParAngle(EnumLineType t)
        {
            if (CheckContainsPar("a"))
                return;
            CtrlSetLineCloseDesPars("a", new DataBoardValueFloatDescribeGroup(0));
        }

        void CheckAddParMirror(EnumLineType t)
        {
            if (CheckContainsPar("m"))
                return;
            CtrlSetLineCloseDesPars("m", new DataBoardValueFloatDescribeGroup(0));
        }
        /// <summary>
        /// Only ellipse (60), rect (4) and wjx (5) get a default side count. Any other kind is left
        /// without an n entry.
        /// </summary>
        void CheckAddParSideNum(EnumLineType t)
        {
            if (CheckContainsPar("n"))
                return;
            switch (t)
            {
                case EnumLineType.lineclose_ellipse:
                    CtrlSetLineCloseDesPars("n", new DataBoardValueFloatDescribeGroup(60));
                    break;
                case EnumLineType.lineclose_rect:
                    CtrlSetLineCloseDesPars("n", new DataBoardValueFloatDescribeGroup(4));
                    break;
                case EnumLineType.lineclose_wjx:
                    CtrlSetLineCloseDesPars("n", new DataBoardValueFloatDescribeGroup(5));
                    break;
            }
        }

        /// <summary>
        /// The o value is only derived for wjx, and only from the current width. Example with w
        /// resolving to 100: r = 100 / (1 + cos 36°) = 100 / 1.809 ≈ 55.28; r / 2.61803 ≈ 21.12,
        /// which rounds to 21. Then re is 21 divided by w, and Union is called on pw with the
        /// factors re and 1.
        /// </summary>
        void CheckAddParWJXInR(EnumLineType t, Dictionary<string, float> dic_pars_unit)
        {
            if (CheckContainsPar("o"))
                return;
            switch (t)
            {
                case EnumLineType.lineclose_wjx:
                    {
                        var pw = GetLineCloseDesPar("w");
                        // Resolves the width group to a number through the unit dictionary, so the
                        // derived o value follows the width as it stands at this call.
                        var w = Custom.Helper.HelperBoardAnchorNode.GetDescribeValue(pw, dic_pars_unit);
                        // cos(PI / 5) is the cosine of 36 degrees.
                        var cos36 = UnityEngine.Mathf.Cos(UnityEngine.Mathf.PI / 5f);
                        var r = w / (1 + cos36);
                        var rin = 2.61803f;
                        // RoundToInt turns the ratio into a whole count before it is scaled back
                        // by the width.
                        var num = UnityEngine.Mathf.RoundToInt(r / rin);
                        var re = num / w;
                        var po = DataBoardValueFloatDescribeGroup.Union(dic_pars_unit, pw, null, re, 1f);
                        CtrlSetLineCloseDesPars("o", po);
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns false when the kind is unchanged, so callers can tell whether anything changed.
        /// Parameters already in ps are kept, so a later CheckAddPar only adds the keys the new
        /// kind still lacks.
        /// </summary>
        public bool CtrlSetLineType(EnumLineType t)
        {
            var ct = (int)t;
            if (this.t == ct)
                return false;
            this.t = ct;
            return true;
        }

        /// <summary>
        /// Always reports a change, even when v is null or is the same center.
        /// </summary>
        public bool CtrlSetCenter(DataBoardNodeNoChamfer v)
        {
            c = v;
            return true;
        }

        /// <summary>
        /// Returns null when no list exists yet. Unlike the setters, it does not create the list.
        /// </summary>
        public DataBoardValueFloatDescribeGroup GetLineCloseDesPar(string k)
        {
            if (ps == null)
                return null;
            return ps.Get(k);
        }

        public DataBoardValueFloatDescribeGroup GetLineCloseDesParLength()
        {
            return GetLineCloseDesPar("l");
        }

        public DataBoardValueFloatDescribeGroup GetLineCloseDesParWidth()
        {
            return GetLineCloseDesPar("w");
        }

        public DataBoardValueFloatDescribeGroup GetLineCloseDesParAngle()
        {
            return GetLineCloseDesPar("a");
        }

        public DataBoardValueFloatDescribeGroup GetLineCloseDesParMirror()
        {
            return GetLineCloseDesPar("m");
        }
        public DataBoardValueFloatDescribeGroup GetLineCloseDesParSideNum()
        {
            return GetLineCloseDesPar("n");
        }

        public DataBoardValueFloatDescribeGroup GetLineCloseDesParWJXInR()
        {
            return GetLineCloseDesPar("o");
        }

        /// <summary>
        /// Creates the list if needed, stores v under k through Set, and always returns true.
        /// </summary>
        public bool CtrlSetLineCloseDesPars(string k, DataBoardValueFloatDescribeGroup v)
        {
            var ps = CheckCreateDataBoardSingleParDescribe();
            if (ps == null)
                return false;
            ps.Set(k, v);
            return true;
        }

        public bool CtrlSetLineCloseDesParsLength(DataBoardValueFloatDescribeGroup v)
        {
            return CtrlSetLineCloseDesPars("l", v);
        }

        public bool CtrlSetLineCloseDesParsWidth(DataBoardValueFloatDescribeGroup v)
        {
            return CtrlSetLineCloseDesPars("w", v);
        }

        public bool CtrlSetLineCloseDesParsAngle(DataBoardValueFloatDescribeGroup v)
        {
            return CtrlSetLineCloseDesPars("a", v);
        }

        public bool CtrlSetLineCloseDesParsMirror(DataBoardValueFloatDescribeGroup v)
        {
            return CtrlSetLineCloseDesPars("m", v);
        }

        public bool CtrlSetLineCloseDesParsSideNum(DataBoardValueFloatDescribeGroup v)
        {
            return CtrlSetLineCloseDesPars("n", v);
        }

        public bool CtrlSetLineCloseDesParsWJXInR(DataBoardValueFloatDescribeGroup v)
        {
            return CtrlSetLineCloseDesPars("o", v);
        }

        /// <summary>
        /// The base part is moved first, then the center by the same deltas. A missing center is
        /// skipped.
        /// </summary>
        public override void CtrlMoveMM(float data_dpos_x_mm, float data_dpos_y_mm)
        {
            base.CtrlMoveMM(data_dpos_x_mm, data_dpos_y_mm);
            if (c != null)
                c.CtrlMoveMM(data_dpos_x_mm, data_dpos_y_mm);
        }
    }

    /// <summary>
    /// An open area, made of nodes in ns and lines in ls. Each line names its start and end nodes
    /// by node id, not by reference.
    /// </summary>
    public class DataBoardAreaSingleOpen : DataBoardAreaSingle
    {
        public List<DataBoardNode> ns;
        public List<DataBoardLineOpen> ls;

        /// <summary>
        /// Both constructors create both lists, so a new open area starts with empty, non-null
        /// collections.
        /// </summary>
        public DataBoardAreaSingleOpen()
        {
            ns = new List<DataBoardNode>();
            ls = new List<DataBoardLineOpen>();
        }
        public DataBoardAreaSingleOpen(DataBoardPolOffsetCut offc)
        {
            ns = new List<DataBoardNode>();
            ls = new List<DataBoardLineOpen>();
            this.offc = offc;
        }

        List<DataBoardNode> CheckCreateDataBoardNodes()
        {
            if (ns == null)
                ns = new List<DataBoardNode>();
            return ns;
        }

        List<DataBoardLineOpen> CheckCreateDataBoardLineOpens()
        {
            if (ls == null)
                ls = new List<DataBoardLineOpen>();
            return ls;
        }

        /// <summary>
        /// Skips null nodes and nodes the list already Contains, judged on the object and not on
        /// its id.
        /// </summary>
        public void AddNode(params DataBoardNode[] pars)
        {
            var ll = CheckCreateDataBoardNodes();
            if (ll == null)
                return;
            if (pars == null || pars.Length == 0)
                return;
            for (int i = 0; i < pars.Length; i++)
            {
                var cur = pars[i];
                if (cur == null)
                    continue;
                if (ll.Contains(cur))
                    continue;
                ll.Add(cur);
            }
        }

        /// <summary>
        /// Uses the same skipping rules as AddNode, applied to lines.
        /// </summary>
        public void AddLineOpen(params DataBoardLineOpen[] pars)
        {
            var ll = CheckCreateDataBoardLineOpens();
            if (ll == null)
                return;
            if (pars == null || pars.Length == 0)
                return;
            for (int i = 0; i < pars.Length; i++)
            {
                var cur = pars[i];
                if (cur == null)
                    continue;
                if (ll.Contains(cur))
                    continue;
                ll.Add(cur);
            }
        }

        /// <summary>
        /// Removes target from the nodes and repairs the line chain around it. When Delete reports
        /// failure, nothing else changes and false is returned. Whenever the area is judged too
        /// small to keep, DeleteArea is invoked, but the method still returns true.
        /// </summary>
        public bool CtrlDelete(DataBoardNode target, Action DeleteArea)
        {
            var re = Delete(target, ref ns);
            if (re == false)
                return false;
            // With one node or none left, the lines are not touched; the area is handed to
            // DeleteArea right away.
            if (ns == null || ns.Count <= 1)
            {
                if (DeleteArea != null)
                    DeleteArea?.Invoke();
                return true;
            }
            // Lines refer to nodes by id, so the lines touching the removed node are found by
            // comparing s and e with target.id. The search stops at the second match, and line1 is
            // always the earlier one in ls.
            var index = target.id;
            DataBoardLineOpen line1 = null;
            DataBoardLineOpen line2 = null;
            var lls = CheckCreateDataBoardLineOpens();
            for (int i = 0; i < lls.Count; i++)
            {
                var curi = lls[i];
                if (curi == null)
                    continue;
                if (curi.s == index || curi.e == index)
                {
                    if (line1 == null)
                        line1 = curi;
                    else
                    {
                        line2 = curi;
                        break;
                    }
                }
            }

            // line1 keeps its far end, and its end that pointed at the removed node takes line2's
            // far end. Example: deleting node 5 with line1 3→5 and line2 5→7; line1.s is not 5 and
            // line2.s is 5, so line1.e becomes 7, giving 3→7.
            if (line1.s == index)
            {
                if (line2.s == index)
                {
                    line1.s = line2.e;
                }
                else
                {
                    line1.s = line2.s;
                }
            }
            else
            {
                if (line2.s == index)
                {
                    line1.e = line2.e;
                }
                else
                {
                    line1.e = line2.s;
                }
            }
            // line2 is dropped once its far end has been taken over by line1, so the chain shrinks
            // by one line for the one node removed.
            Delete(line2, ref ls);
            // With at most one line left, the area is handed to DeleteArea.
            if (ls == null || ls.Count <= 1)
            {
                if (DeleteArea != null)
                    DeleteArea?.Invoke();
                return true;
            }
            // With exactly two lines, the area is also discarded when either entry is null or when
            // both are plain straight lines. Curved lines keep a two-line area alive.
            if (ls.Count == 2)
            {
                if (ls[0] == null || ls[1] == null)
                {
                    if (DeleteArea != null)
                        DeleteArea?.Invoke();
                    return true;
                }
                if (ls[0].t == (int)EnumLineType.line && ls[1].t == (int)EnumLineType.line)
                {
                    if (DeleteArea != null)
                        DeleteArea?.Invoke();
                    return true;
                }
            }
            return true;
        }

        /// <summary>
        /// Line ends follow the nodes automatically, because lines store node ids. Each line's own
        /// control nodes are moved separately, and lines with no control node list are skipped.
        /// </summary>
        public override void CtrlMoveMM(float data_dpos_x_mm, float data_dpos_y_mm)
        {
            base.CtrlMoveMM(data_dpos_x_mm, data_dpos_y_mm);
            if (ns != null)
            {
                for (int i = 0; i < ns.Count; i++)
                {
                    var curi = ns[i];
                    if (curi == null)
                        continue;
                    curi.CtrlMoveMM(data_dpos_x_mm, data_dpos_y_mm);
                }
            }
            if (ls != null)
            {
                for (int i = 0; i < ls.Count; i++)
                {
                    var curi = ls[i];
                    if (curi == null)
                        continue;
                    if (curi.ns == null)
                        continue;
                    curi.CtrlMoveMM(data_dpos_x_mm, data_dpos_y_mm);
                }
            }
        }
    }

    /// <summary>
    /// A root area adds only constructors to the open area. Both constructors implicitly run the
    /// parameterless base constructor, so ns and ls exist before offc is set.
    /// </summary>
    public class DataBoardAreaSingleRoot : DataBoardAreaSingleOpen
    {
        public DataBoardAreaSingleRoot()
        {
        }
        public DataBoardAreaSingleRoot(DataBoardPolOffsetCut offc)
        {
            this.offc = offc;
        }
    }

    /// <summary>
    /// One line of an open area, from node id s to node id e. t holds the EnumLineType as an int,
    /// ns holds extra control nodes for curved kinds, and ps holds named parameters.
    /// </summary>
    public class DataBoardLineOpen : DataBase
    {
        public int t;
        public int s;
        public int e;
        /// <summary>
        /// Control nodes for curved kinds, by slot: arc uses slot 0, bezier uses slots 0 and 1, sin
        /// uses slot 0.
        /// </summary>
        public List<DataBoardNodeNoChamfer> ns;
        public List<DataBoardSingleParDescribe> ps;

        public DataBoardLineOpen()
        {
        }

        public DataBoardLineOpen(EnumLineType t, int s, int e)
        {
            this.t = (int)t;
            this.s = s;
            this.e = e;
        }

        List<DataBoardNodeNoChamfer> CheckCreateDataBoardNodeChamfers()
        {
            if (ns == null)
                ns = new List<DataBoardNodeNoChamfer>();
            return ns;
        }

        List<DataBoardSingleParDescribe> CheckCreateDataBoardSingleParDescribe()
        {
            if (ps == null)
                ps = new List<DataBoardSingleParDescribe>();
            return ps;
        }

        public void AddNodeNoChamfer(params DataBoardNodeNoChamfer[] pars)
        {
            var ll = CheckCreateDataBoardNodeChamfers();
            if (ll == null)
                return;
            if (pars == null || pars.Length == 0)
                return;
            for (int i = 0; i < pars.Length; i++)
            {
                var cur = pars[i];
                if (cur == null)
                    continue;
                if (ll.Contains(cur))
                    continue;
                ll.Add(cur);
            }
        }

        public void AddPars(params DataBoardSingleParDescribe[] pars)
        {
            var ll = CheckCreateDataBoardSingleParDescribe();
            if (ll == null)
                return;
            if (pars == null || pars.Length == 0)
                return;
            for (int i = 0; i < pars.Length; i++)
            {
                var cur = pars[i];
                if (cur == null)
                    continue;
                if (ll.Contains(cur))
                    continue;
                ll.Add(cur);
            }
        }

        public EnumLineType GetLineType()
        {
            return (EnumLineType)t;
        }
        public List<DataBoardSingleParDescribe> GetLineOpenPars()
        {
            return ps;
        }

        /// <summary>
        /// Gives curved lines their default control nodes from the two end anchors. Each of x and y
        /// is combined through Union with the weights 0.5 and 0.5. Kinds other than arc, bezier and
        /// sin get nothing, and nothing happens when either anchor is null.
        /// </summary>
        public void CheckAddNodeNoChamfer(Dictionary<string, float> dic_pars_unit,
            DataBoardAnchorPoint p1, DataBoardAnchorPoint p2)
        {
            if (p1 == null || p2 == null)
                return;
            var t = GetLineType();
            switch (t)
            {
                case EnumLineType.lineopen_arc:
                    {
                        DataBoardValueFloatDescribeGroup x = DataBoardValueFloatDescribeGroup.Union(dic_pars_unit, p1?.x, p2?.x, 0.5f, 0.5f);
                        DataBoardValueFloatDescribeGroup y = DataBoardValueFloatDescribeGroup.Union(dic_pars_unit, p1?.y, p2?.y, 0.5f, 0.5f);
                        CheckAddNodeNoChamfer(1, x, y);
                    }
                    break;
                case EnumLineType.lineopen_bezier:
                    {
                        DataBoardValueFloatDescribeGroup x = DataBoardValueFloatDescribeGroup.Union(dic_pars_unit, p1?.x, p2?.x, 0.5f, 0.5f);
                        DataBoardValueFloatDescribeGroup y = DataBoardValueFloatDescribeGroup.Union(dic_pars_unit, p1?.y, p2?.y, 0.5f, 0.5f);
                        CheckAddNodeNoChamfer(2, x, y);
                    }
                    break;
                case EnumLineType.lineopen_sin:
                    {
                        DataBoardValueFloatDescribeGroup x = DataBoardValueFloatDescribeGroup.Union(dic_pars_unit, p1?.x, p2?.x, 0.5f, 0.5f);
                        DataBoardValueFloatDescribeGroup y = DataBoardValueFloatDescribeGroup.Union(dic_pars_unit, p1?.y, p2?.y, 0.5f, 0.5f);
                        CheckAddNodeNoChamfer(1, x, y);
                    }
                    break;
            }
        }
        /// <summary>
        /// Adds one node per call until the list holds need_num nodes. Example for bezier on an
        /// empty list: a node is added (count 1), the method recurses, another is added (count 2),
        /// and it stops. A list already at or above need_num is left as it is. Each new node is
        /// built from CopyData results on the defaults, while the recursion keeps passing the
        /// original defaults.
        /// </summary>
        void CheckAddNodeNoChamfer(int need_num, DataBoardValueFloatDescribeGroup default_x, DataBoardValueFloatDescribeGroup default_y)
        {
            if (default_x == null || default_y == null)
                return;
            var ll = CheckCreateDataBoardNodeChamfers();
            if (ll == null)
                return;
            if (ll.Count >= need_num)
                return;
            var cx = Tool.Copy.CopyData(default_x);
            var cy = Tool.Copy.CopyData(default_y);
            var cur = new DataBoardNodeNoChamfer(cx, cy);
            ll.Add(cur);
            CheckAddNodeNoChamfer(need_num, default_x, default_y);
        }

        /// <summary>
        /// Only missing keys are filled. n defaults to 30 for arc, bezier and sin; cn defaults to 2
        /// and m to 0, for sin only.
        /// </summary>
        public void CheckAddPar(Dictionary<string, float> dic_pars_unit)
        {
            var t = GetLineType();

            CheckAddParSplitNum(t);

            CheckAddParSinCycle(t);
            CheckAddParSinMirror(t);
        }

        bool CheckContainsPar(string k)
        {
            var ps = CheckCreateDataBoardSingleParDescribe();
            if (ps == null)
                return false;
            return ps.CheckContainsPar(k);
        }

        void CheckAddParSplitNum(EnumLineType t)
        {
            if (CheckContainsPar("n"))
                return;
            switch (t)
            {
                case EnumLineType.lineopen_arc:
                case EnumLineType.lineopen_bezier:
                case EnumLineType.lineopen_sin:
                    CtrlSetLineOpenPars("n", new DataBoardValueFloatDescribeGroup(30));
                    break;
            }
        }

        void CheckAddParSinCycle(EnumLineType t)
        {
            if (CheckContainsPar("cn"))
                return;
            switch (t)
            {
                case EnumLineType.lineopen_sin:
                    CtrlSetLineOpenPars("cn", new DataBoardValueFloatDescribeGroup(2));
                    break;
            }
        }

        void CheckAddParSinMirror(EnumLineType t)
        {
            if (CheckContainsPar("m"))
                return;
            switch (t)
            {
                case EnumLineType.lineopen_sin:
                    CtrlSetLineOpenPars("m", new DataBoardValueFloatDescribeGroup(0));
                    break;
            }
        }

        /// <summary>
        /// Returns false when the kind is unchanged. Existing control nodes and parameters are
        /// kept, even if the new kind uses fewer of them.
        /// </summary>
        public bool CtrlSetLineType(EnumLineType t)
        {
            var ct = (int)t;
            if (this.t == ct)
                return false;
            this.t = ct;
            return true;
        }

        /// <summary>
        /// Makes sure slot index exists, then gives that node cur's coordinates. Example with index
        /// 1 on an empty list: the first pass adds one node (count 1, still ≤ 1), so it recurses
        /// and adds a second node, then ll[1] receives cur.x and cur.y. A null cur changes nothing
        /// and returns false.
        /// </summary>
        bool CtrlLineNode(int index, DataBoardAnchorPoint cur)
        {
            if (cur == null)
                return false;
            var ll = CheckCreateDataBoardNodeChamfers();
            if (ll == null)
                return false;
            if (ll.Count <= index)
                ll.Add(new DataBoardNodeNoChamfer(
                    Tool.Copy.CopyData(cur.x),
                    Tool.Copy.CopyData(cur.y)));
            if (ll.Count <= index)
                return CtrlLineNode(index, cur);
            var lcur = ll[index];
            // Slots that are filled here are built from CopyData results, but the node at index is
            // then given cur.x and cur.y themselves.
            lcur.x = cur.x;
            lcur.y = cur.y;
            return true;
        }

        /// <summary>
        /// Arc, bezier-first and sin all write slot 0; only CtrlBezierLineNode2 writes slot 1.
        /// </summary>
        public bool CtrlArcLineNode(DataBoardAnchorPoint cur)
        {
            return CtrlLineNode(0, cur);
        }

        public bool CtrlBezierLineNode1(DataBoardAnchorPoint cur)
        {
            return CtrlLineNode(0, cur);
        }

        public bool CtrlBezierLineNode2(DataBoardAnchorPoint cur)
        {
            return CtrlLineNode(1, cur);
        }

        public bool CtrlSinLineNode(DataBoardAnchorPoint cur)
        {
            return CtrlLineNode(0, cur);
        }

        /// <summary>
        /// Returns null when no parameter list exists yet, without creating one.
        /// </summary>
        public DataBoardValueFloatDescribeGroup GetDesPar(string k)
        {
            if (ps == null)
                return null;
            return ps.Get(k);
        }

        public DataBoardValueFloatDescribeGroup GetDesSplitNum()
        {
            return GetDesPar("n");
        }

        public DataBoardValueFloatDescribeGroup GetDesSinCycle()
        {
            return GetDesPar("cn");
        }

        public DataBoardValueFloatDescribeGroup GetDesSinMirror()
        {
            return GetDesPar("m");
        }

        /// <summary>
        /// Creates the list if needed, stores v under k through Set, and always returns true.
        /// </summary>
        public bool CtrlSetLineOpenPars(string k, DataBoardValueFloatDescribeGroup v)
        {
            var ps = CheckCreateDataBoardSingleParDescribe();
            if (ps == null)
                return false;
            ps.Set(k, v);
            return true;
        }

        public bool CtrlSetDesSplitNum(DataBoardValueFloatDescribeGroup v)
        {
            return CtrlSetLineOpenPars("n", v);
        }

        public bool CtrlSetDesSinCycle(DataBoardValueFloatDescribeGroup v)
        {
            return CtrlSetLineOpenPars("cn", v);
        }

        public bool CtrlSetDesSinMirror(DataBoardValueFloatDescribeGroup v)
        {
            return CtrlSetLineOpenPars("m", v);
        }

        /// <summary>
        /// Moves only this line's control nodes. Its end points are nodes of the owning area, which
        /// are moved there.
        /// </summary>
        public void CtrlMoveMM(float data_dpos_x_mm, float data_dpos_y_mm)
        {
            if (ns != null)
            {
                for (int i = 0; i < ns.Count; i++)
                {
                    var curi = ns[i];
                    if (curi == null)
                        continue;
                    curi.CtrlMoveMM(data_dpos_x_mm, data_dpos_y_mm);
                }
            }
        }
    }

    /// <summary>
    /// A chamfer on a node, made of the ChamferingType stored as an int in t and named parameters
    /// in ps.
    /// </summary>
    public class DataBoardChamfer : DataBase
    {
        public int t;
        public List<DataBoardSingleParDescribe> ps;

        public DataBoardChamfer()
        {
        }

        public DataBoardChamfer(ChamferingType t)
        {
            this.t = (int)t;
        }

        List<DataBoardSingleParDescribe> CheckCreateDataBoardSingleParDescribe()
        {
            if (ps == null)
                ps = new List<DataBoardSingleParDescribe>();
            return ps;
        }

        public void AddPars(params DataBoardSingleParDescribe[] pars)
        {
            var ll = CheckCreateDataBoardSingleParDescribe();
            if (ll == null)
                return;
            if (pars == null || pars.Length == 0)
                return;
            for (int i = 0; i < pars.Length; i++)
            {
                var cur = pars[i];
                if (cur == null)
                    continue;
                if (ll.Contains(cur))
                    continue;
                ll.Add(cur);
            }
        }

        /// <summary>
        /// Only ChamferingType.none counts as having no chamfer; every other kind counts as a
        /// chamfer.
        /// </summary>
        public bool CheckHaveChamfer()
        {
            if (t == (int)ChamferingType.none)
                return false;
            return true;
        }

        public ChamferingType GetChamferingType()
        {
            return (ChamferingType)t;
        }

        public List<DataBoardSingleParDescribe> GetChamferPars()
        {
            return ps;
        }

        /// <summary>
        /// Fills only missing keys, by kind: arc and arc_un get r = 50 and n = 30; cut and
        /// orthogonal get pl = 50 and nl = 50. Other kinds get no parameters.
        /// </summary>
        public void CheckAddPar(Dictionary<string, float> dic_pars_unit)
        {
            var t = GetChamferingType();
            CheckAddParR(t);
            CheckAddParSplitNum(t);
            CheckAddParPL(t);
            CheckAddParNL(t);
        }

        bool CheckContainsPar(string k)
        {
            var ps = CheckCreateDataBoardSingleParDescribe();
            if (ps == null)
                return false;
            return ps.CheckContainsPar(k);
        }

        void CheckAddParR(ChamferingType t)
        {
            if (CheckContainsPar("r"))
                return;
            switch (t)
            {
                case ChamferingType.arc:
                case ChamferingType.arc_un:
                    CtrlSetChamferingPars("r", new DataBoardValueFloatDescribeGroup(50));
                    break;
            }
        }

        void CheckAddParSplitNum(ChamferingType t)
        {
            if (CheckContainsPar("n"))
                return;
            switch (t)
            {
                case ChamferingType.arc:
                case ChamferingType.arc_un:
                    CtrlSetChamferingPars("n", new DataBoardValueFloatDescribeGroup(30));
                    break;
            }
        }

        void CheckAddParPL(ChamferingType t)
        {
            if (CheckContainsPar("pl"))
                return;
            switch (t)
            {
                case ChamferingType.cut:
                case ChamferingType.orthogonal:
                    CtrlSetChamferingPars("pl", new DataBoardValueFloatDescribeGroup(50));
                    break;
            }
        }
        void CheckAddParNL(ChamferingType t)
        {
            if (CheckContainsPar("nl"))
                return;
            switch (t)
            {
                case ChamferingType.cut:
                case ChamferingType.orthogonal:
                    CtrlSetChamferingPars("nl", new DataBoardValueFloatDescribeGroup(50));
                    break;
            }
        }

        /// <summary>
        /// Returns false when the kind is unchanged. Parameters of the old kind stay in ps.
        /// </summary>
        public bool CtrlChangeChamferingType(ChamferingType t)
        {
            var ct = (int)t;
            if (this.t == ct)
                return false;
            this.t = ct;
            return true;
        }
        public DataBoardValueFloatDescribeGroup GetDesChamferingPar(string k)
        {
            if (ps == null)
                return null;
            return ps.Get(k);
        }
        /// <summary>
        /// Creates the list if needed, stores v under k through Set, and always returns true.
        /// </summary>
        public bool CtrlSetChamferingPars(string k, DataBoardValueFloatDescribeGroup v)
        {
            var ps = CheckCreateDataBoardSingleParDescribe();
            if (ps == null)
                return false;
            ps.Set(k, v);
            return true;
        }
    }

    /// <summary>
    /// A point whose x and y are describe groups rather than plain numbers. It is the base of
    /// nodes, centers and control nodes.
    /// </summary>
    public class DataBoardAnchorPoint : DataBase
    {
        public DataBoardValueFloatDescribeGroup x;
        public DataBoardValueFloatDescribeGroup y;

        public DataBoardAnchorPoint()
        {
        }

        public DataBoardAnchorPoint(DataBoardValueFloatDescribeGroup x, DataBoardValueFloatDescribeGroup y)
        {
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// Creates the group on demand. This is used only by CtrlMoveMM, so a point with no
        /// coordinates can still be moved.
        /// </summary>
        DataBoardValueFloatDescribeGroup CheckCreateParsX()
        {
            if (x == null)
                x = new DataBoardValueFloatDescribeGroup();
            return x;
        }

        DataBoardValueFloatDescribeGroup CheckCreateParsY()
        {
            if (y == null)
                y = new DataBoardValueFloatDescribeGroup();
            return y;
        }

        /// <summary>
        /// Takes over cur's x and y objects instead of adding to them. A null cur leaves the point
        /// unchanged and returns false.
        /// </summary>
        public bool CtrlMovePoint(DataBoardAnchorPoint cur)
        {
            if (cur == null)
                return false;
            x = cur.x;
            y = cur.y;
            return true;
        }

        public void SetX(DataBoardValueFloatDescribeGroup v)
        {
            x = v;
        }

        public void SetY(DataBoardValueFloatDescribeGroup v)
        {
            y = v;
        }

        /// <summary>
        /// Adds each delta to its coordinate group through CtrlAddD, creating an empty group first
        /// if the coordinate is missing.
        /// </summary>
        public void CtrlMoveMM(float data_dpos_x_mm, float data_dpos_y_mm)
        {
            CheckCreateParsX()?.CtrlAddD(data_dpos_x_mm);
            CheckCreateParsY()?.CtrlAddD(data_dpos_y_mm);
        }
    }

    /// <summary>
    /// A node of an open area: an anchor point with an id, plus an optional chamfer.
    /// </summary>
    public class DataBoardNode : DataBoardAnchorPoint
    {
        /// <summary>
        /// Matched against DataBoardLineOpen.s and e, both when lines are repaired in CtrlDelete
        /// and when lines are resolved to their end nodes.
        /// </summary>
        public int id;
        public DataBoardChamfer ch;

        public DataBoardNode()
        {
        }

        public DataBoardNode(
            int id,
            DataBoardValueFloatDescribeGroup x, DataBoardValueFloatDescribeGroup y,
            DataBoardChamfer ch = null)
        {
            this.id = id;
            this.x = x;
            this.y = y;
            this.ch = ch;
        }

        /// <summary>
        /// Most accessors below go through this method, so even reading the chamfer type or
        /// parameters creates a chamfer through the parameterless constructor, with t left at 0.
        /// </summary>
        DataBoardChamfer CheckCreateChamfer()
        {
            if (ch == null)
                ch = new DataBoardChamfer();
            return ch;
        }

        public DataBoardChamfer GetDataBoardChamfer()
        {
            return CheckCreateChamfer();
        }

        public ChamferingType GetChamfierType()
        {
            var ch = CheckCreateChamfer();
            if (ch == null)
                return ChamferingType.none;
            return ch.GetChamferingType();
        }

        public List<DataBoardSingleParDescribe> GetChamferPars()
        {
            var ch = CheckCreateChamfer();
            if (ch == null)
                return null;
            return ch.GetChamferPars();
        }

        public void SetDataBoardChamfer(DataBoardChamfer v)
        {
            ch = v;
        }

        /// <summary>
        /// Unlike the other accessors, this one does not create a chamfer; a missing one means
        /// false.
        /// </summary>
        public bool CheckHaveChamfer()
        {
            if (ch == null)
                return false;
            return ch.CheckHaveChamfer();
        }

        /// <summary>
        /// Delegates to the chamfer's CheckAddPar, creating the chamfer first if it is missing.
        /// </summary>
        public void CheckAddChamferPar(Dictionary<string, float> dic_pars_unit)
        {
            var ch = CheckCreateChamfer();
            if (ch == null)
                return;
            ch.CheckAddPar(dic_pars_unit);
        }

        public DataBoardValueFloatDescribeGroup GetDesChamferingPar(string k)
        {
            var ch = CheckCreateChamfer();
            if (ch == null)
                return null;
            return ch.GetDesChamferingPar(k);
        }

        public bool CtrlChangeChamferingType(ChamferingType t)
        {
            var ch = CheckCreateChamfer();
            if (ch == null)
                return false;
            return ch.CtrlChangeChamferingType(t);
        }

        public bool CtrlSetChamferingPars(string k, DataBoardValueFloatDescribeGroup v)
        {
            var ch = CheckCreateChamfer();
            if (ch == null)
                return false;
            return ch.CtrlSetChamferingPars(k, v);
        }
    }

    /// <summary>
    /// An anchor point that carries no chamfer. It is used as the center of a closed area and as a
    /// line's control node.
    /// </summary>
    public class DataBoardNodeNoChamfer : DataBoardAnchorPoint
    {
        public DataBoardNodeNoChamfer()
        {
        }

        public DataBoardNodeNoChamfer(
            DataBoardValueFloatDescribeGroup x, DataBoardValueFloatDescribeGroup y)
        {
            this.x = x;
            this.y = y;
        }
    }
}
