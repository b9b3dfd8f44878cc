/*
 * Manages an open-edged board area made of node managers and line managers, and assembles their
 * paths into one polygon. InitDataSelf indexes the nodes by id. InitDataLast then chains the lines
 * end to end into sort_ls, setting each line's index and reversal flag. It builds the unchamfered
 * polygon from that order and flips the order if HelperGeo.CheckWiwse rejects it. After
 * initialising the children, it builds the chamfered polygon with each corner's chamfer path
 * inserted. The Find methods answer neighbour queries from the sorted order or the raw line list,
 * and the Ctrl methods forward edits to the data object or to every node.
 */
using Custom.Data.Board;
using Custom.Helper;
using Data.Common;
using System;
using System.Collections.Generic;
using Tool;
using UnityEngine;

namespace Custom.Mng.Board
{
    public class MngBoardAreaSingleOpen : MngBoardAreaSingle
    {
        /// <summary>
        /// Node and line managers matched to data.ns and data.ls in RecursionCreateMng.
        /// </summary>
        private List<MngBoardNode> ns;
        private List<MngBoardLineOpen> ls;

        /// <summary>
        /// Maps each node data id to its manager and is rebuilt in InitDataSelf. Nodes that are
        /// null or carry no DataBoardNode are skipped, and for a duplicate id the first node in ns
        /// wins.
        /// </summary>
        private Dictionary<int, MngBoardNode> dic_nodes = null;
        /// <summary>
        /// Lines in traversal order with their reversal flags set, rebuilt in InitDataLast. Lines
        /// that never connect to the chain are left out.
        /// </summary>
        private List<MngBoardLineOpen> sort_ls = null;


        protected override void RecursionCreateMng()
        {
            base.RecursionCreateMng();
            DataBoardAreaSingleOpen data = GetDataRef<DataBoardAreaSingleOpen>();
            if (data == null)   return;
            InitCreateDeleteDataMngByData(this, ref ns, ref data.ns);
            InitCreateDeleteDataMngByData(this, ref ls, ref data.ls);
            RecursionCreateMng(ns);
            RecursionCreateMng(ls);
        }

        //DataSelf----------------------------------
        public override void InitDataSelf()
        {
            base.InitDataSelf();
            InitDataSelfNodes();
            InitDataSelf(ns);
            InitDataSelf(ls);
        }
        private void InitDataSelfNodes()
        {
            if (dic_nodes == null)
            {
                dic_nodes = new Dictionary<int, MngBoardNode>();
            }
            else
            {
                dic_nodes.Clear();
            }
            for (int i = 0; i < ns.Count; i++)
            {
                MngBoardNode node = ns[i];
                if (node == null)
                {
                    continue;
                }
                DataBoardNode node_data = node.GetDataRef<DataBoardNode>();
                if (node_data == null)
                {
                    continue;
                }
                if (dic_nodes.ContainsKey(node_data.id))
                {
                    continue;
                }
                dic_nodes.Add(node_data.id, node);
            }
        }

        //Sort lines-----------------------------------
        public override void InitDataLast()
        {
            base.InitDataLast();
            // The order matters here. Sorting sets the indices and reversal flags that the polygon
            // builder reads, and the builder may flip them again. Only then are the children
            // initialised. The chamfered polygon comes last because it reads the lines' chamfered
            // paths and the nodes' chamfers.
            InitDataLastSortPols();
            InitDataPolNoChamfer();
            InitDataLast(ns);
            InitDataLast(ls);
            InitDataPolChamfer();
            //init cli
            InitDataLastPolChamferCli();
        }
        private void InitDataLastSortPols()
        {
            if (sort_ls == null)
            {
                sort_ls = new List<MngBoardLineOpen>();
            }
            else
            {
                sort_ls.Clear();
            }
            SortLines();
        }
        /// <summary>
        /// Chains the lines greedily by recursion. Each call rescans ls from the start, appends the
        /// first unsorted line that touches the exit node of the last sorted line, and calls itself
        /// again. The exit node is the end id, or the start id for a reversed line. Example with
        /// A(1→2), B(3→2), C(3→1): A is taken first; B ends at 2, so it is added reversed and its
        /// exit is 3; C starts at 3, so it is added forward. The recursion stops when no remaining
        /// line connects.
        /// </summary>
        private void SortLines()
        {
            if (ls == null) return;
            MngBoardLineOpen current_line = null;
            if (sort_ls.Count > 0)
            {
                current_line = sort_ls[sort_ls.Count - 1];
            }
            for (int i = 0; i < ls.Count; i++)
            {
                MngBoardLineOpen line = ls[i];
                if (line == null) continue;
                if (sort_ls.Contains(line)) continue;
                // The first non-null line seeds the chain and keeps its stored index and reversal
                // flag.
                if (current_line == null)
                {
                    sort_ls.Add(line);
                    SortLines();
                    return;
                }
                // Each appended line gets the previous line's index plus one.
                int new_id = current_line.GetIndex() + 1;
                int next_id = -1;
                if (current_line.GetResver())
                {
                    next_id = current_line.GetStartID();
                }
                else
                {
                    next_id = current_line.GetEndID();
                }
                if (next_id == line.GetStartID())
                {
                    line.SetIndex(new_id);
                    line.SetResver(false);
                    sort_ls.Add(line);
                    SortLines();
                    return;
                }
                else if (next_id == line.GetEndID())
                {
                    line.SetIndex(new_id);
                    line.SetResver(true);
                    sort_ls.Add(line);
                    SortLines();
                    return;
                }
            }
        }

        //Init Data By Sort Lines -------------------------
        private void InitDataPolNoChamfer()
        {
            if (pol_no_chamfer_mm == null)
            {
                pol_no_chamfer_mm = new List<Vector2>();
            }
            else
            {
                pol_no_chamfer_mm.Clear();
            }
            if (sort_ls == null) { return; }
            // Each line's path is copied into ps, so it can be reversed without touching the
            // line's own list.
            List<Vector2> ps = new List<Vector2>();
            for (int i = 0; i < sort_ls.Count; i++)
            {
                MngBoardLineOpen line = sort_ls[i];
                if (line == null) { continue; }
                List<Vector2> ps_p = line.GetPathNoChamferMM();
                if (ps_p == null) { continue; }
                if (ps_p.Count < 2) { continue; }
                ps.AddRange(ps_p);
                if (line.GetResver()) ps.Reverse();
                // AddPointToPolygon drops end points shared between neighbouring lines.
                AddPointToPolygon(ps, ref pol_no_chamfer_mm);
                ps.Clear();
            }
            // When HelperGeo.CheckWiwse returns false, the winding is inverted. The point list and
            // the line order are reversed, every reversal flag is toggled and indices are
            // renumbered from 0, which keeps sort_ls consistent with the polygon. Indices are
            // renumbered only in this branch.
            if (!HelperGeo.CheckWiwse(pol_no_chamfer_mm))
            {
                pol_no_chamfer_mm.Reverse();
                sort_ls.Reverse();
                for (int i = 0; i < sort_ls.Count; i++)
                {
                    MngBoardLineOpen line = sort_ls[i];
                    if (line == null) { continue; }
                    line.SetResver(!line.GetResver());
                    line.SetIndex(i);
                }
            }
        }
        /// <summary>
        /// Uses the same assembly as InitDataPolNoChamfer but with each line's chamfered path.
        /// After each line, the chamfer path of the node that line exits through is inserted,
        /// placing each corner's chamfer between the two lines that meet there.
        /// </summary>
        private void InitDataPolChamfer()
        {
            if (pol_chamfer_mm == null)
            {
                pol_chamfer_mm = new List<Vector2>();
            }
            else
            {
                pol_chamfer_mm.Clear();
            }
            if (sort_ls == null) { return; }
            List<Vector2> ps = new List<Vector2>();
            for (int i = 0; i < sort_ls.Count; i++)
            {
                MngBoardLineOpen line = sort_ls[i];
                if (line == null) { continue; }
                List<Vector2> ps_p = line.GetPathChamferMM();
                if (ps_p == null) { continue; }
                if (ps_p.Count < 2) { continue; }
                ps.AddRange(ps_p);
                if (line.GetResver()) ps.Reverse();
                AddPointToPolygon(ps, ref pol_chamfer_mm);
                ps.Clear();
                //add chamfer
                MngBoardNode node = null;
                // The exit node follows the traversal direction: the start node of a reversed
                // line, otherwise its end node.
                if (line.GetResver())
                {
                    node = line.GetStartNode();
                }
                else
                {
                    node = line.GetEndNode();
                }
                // Nodes without a chamfer add nothing extra.
                if(node == null) continue;
                if (!node.CheckHaveChamfer()) continue;
                MngBoardChamfer chamfer = node.GetMngBoardChamfer();
                if (chamfer == null) continue;
                List<Vector2> chamfer_ps = chamfer.GetPathMM();
                if (chamfer_ps == null) continue;
                AddPointToPolygon(chamfer_ps, ref pol_chamfer_mm);
            }
        }
        /// <summary>
        /// Appends p unless HelperGeo.CheckEqual matches it to the first or the last point. The
        /// last-point test removes the end point shared by consecutive paths, so (10,0) ending one
        /// line and starting the next is kept once. The first-point test stops the closing point
        /// from repeating the start.
        /// </summary>
        private static void AddPointToPolygon(Vector2 p, ref List<Vector2> list)
        {
            if (list == null)
            {
                list = new List<Vector2>();
            }
            if (list.Count == 0)
            {
                list.Add(p);
                return;
            }
            Vector2 s = list[0];
            Vector2 e = list[list.Count - 1];
            if (HelperGeo.CheckEqual(s, p))
            {
                return;
            }
            if (HelperGeo.CheckEqual(e, p))
            {
                return ;
            }
            list.Add(p);
        }
        /// <summary>
        /// Adds each point in order through the single-point overload; a null list adds nothing.
        /// </summary>
        private static void AddPointToPolygon(List<Vector2> ps, ref List<Vector2> list)
        {
            if (ps == null) return;
            for (int i = 0; i < ps.Count; i++)
            {
                Vector2 p = ps[i];
                AddPointToPolygon(p, ref list);
            }
        }

        public override void InitMng()
        {
            base.InitMng();
            InitMng(ns);
            InitMng(ls);
        }
        public List<MngBoardNode> GetNodes()
        {
            return ns;
        }
        public List<MngBoardLineOpen> GetLines()
        {
            return ls;
        }
        /// <summary>
        /// Only ns[0] is consulted; the result is none when ns is null or its first entry is null.
        /// </summary>
        public ChamferingType GetFirstChamfierType()
        {
            if (ns == null)
            {
                return ChamferingType.none;
            }
            MngBoardNode node = ns[0];
            if (node == null)
            {
                return ChamferingType.none;
            }
            return node.GetChamfierType();
        }
        public List<DataBoardSingleParDescribe> GetFirstChamferPars()
        {
            if (ns == null)
            {
                return null;
            }
            MngBoardNode node = ns[0];
            if (node == null)
            {
                return null;
            }
            return node.GetChamferPars();
        }
        /// <summary>
        /// Finds the line that arrives at the node in traversal order, and the first line in
        /// sort_ls touching the node decides. If the node is where that line is entered (its start
        /// when forward, its end when reversed), the arriving line is the one before it. Otherwise
        /// the matched line itself arrives.
        /// </summary>
        public MngBoardLineOpen FindChamferPrveLine(MngBoardNode node)
        {
            if (sort_ls == null)
            {
                return null;
            }
            if (node == null)
            {
                return null;
            }
            for (int i = 0; i < sort_ls.Count; i++)
            {
                MngBoardLineOpen line = sort_ls[i];
                if (line == null) { continue; }
                if(line.GetStartID() == node.GetNodeID())
                {
                    if (line.GetResver())
                    {
                        return line;
                    }
                    else
                    {
                        // The wraparound treats the sorted chain as a closed loop; for example,
                        // with 4 lines, index 0 maps to 3.
                        return sort_ls[(i - 1 + sort_ls.Count) % sort_ls.Count];
                    }
                }
                if (line.GetEndID() == node.GetNodeID())
                {
                    if (line.GetResver())
                    {
                        return sort_ls[(i - 1 + sort_ls.Count) % sort_ls.Count];
                    }
                    else
                    {
                        return line;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Counterpart of FindChamferPrveLine that returns the line leaving the node. That is the
        /// matched line when the node is its entry, and the following line, wrapping to index 0,
        /// when the node is its exit.
        /// </summary>
        public MngBoardLineOpen FindChamferNextLine(MngBoardNode node)
        {
            if (sort_ls == null)
            {
                return null;
            }
            if (node == null)
            {
                return null;
            }
            for (int i = 0; i < sort_ls.Count; i++)
            {
                MngBoardLineOpen line = sort_ls[i];
                if (line == null) { continue; }
                if (line.GetStartID() == node.GetNodeID())
                {
                    if (line.GetResver())
                    {
                        return sort_ls[(i + 1) % sort_ls.Count];
                    }
                    else
                    {
                        return line;
                    }
                }
                if (line.GetEndID() == node.GetNodeID())
                {
                    if (line.GetResver())
                    {
                        return line;
                    }
                    else
                    {
                        return sort_ls[(i + 1) % sort_ls.Count];
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Returns null before InitDataSelf has run or for an unknown id.
        /// </summary>
        public MngBoardNode FindNodeByID(int id)
        {
            if (dic_nodes == null || !dic_nodes.ContainsKey(id))
            {
                return null;
            }
            return dic_nodes[id];
        }
        /// <summary>
        /// Scans ls in stored order using each line's own start and end and ignoring reversal
        /// flags. n becomes the end node of the first line starting at target, and p the start node
        /// of the first line ending at target. Only refs that are still null are filled, so callers
        /// pass null for the ones they want; the scan stops once both are set.
        /// </summary>
        public void FindXiangLin(MngBoardNode target, ref MngBoardNode p, ref MngBoardNode n)
        {
            if (target == null)
            {
                return;
            }
            if (ls == null)
            {
                return;
            }
            for (int i = 0; i < ls.Count; i++)
            {
                MngBoardLineOpen line = ls[i];
                if (line == null)
                {
                    continue;
                }
                if (n == null && line.GetStartNode() == target)
                {
                    n = line.GetEndNode();
                    if (p != null)
                    {
                        break;
                    }
                    continue;
                }
                if (p == null && line.GetEndNode() == target)
                {
                    p = line.GetStartNode();
                    if (n != null)
                    {
                        break;
                    }
                    continue;
                }
            }
        }
        //main----------------------------------
        public bool CtrlDelete(DataBoardNode target, Action DeleteArea)
        {
            DataBoardAreaSingleOpen data = GetDataRef<DataBoardAreaSingleOpen>();
            if (data == null)
            {
                return false;
            }
            return data.CtrlDelete(target, DeleteArea);
        }
        /// <summary>
        /// Applies the type to every node and returns true if at least one node reported a change.
        /// </summary>
        public bool CtrlChangeChamferingType(ChamferingType t)
        {
            if (ns == null)
            {
                return false;
            }
            bool r = false;
            for (int i = 0; i < ns.Count; i++)
            {
                MngBoardNode node = ns[i];
                if (node == null) { continue; }
                if (node.CtrlChangeChamferingType(t))
                {
                    r = true;
                }
            }
            return r;
        }
        public bool CtrlSetChamferingPars(string k, DataBoardValueFloatDescribeGroup v)
        {
            if (ns == null)
            {
                return false;
            }
            bool r = false;
            for (int i = 0; i < ns.Count; i++)
            {
                MngBoardNode node = ns[i];
                if (node == null) { continue; }
                // Each node receives its own Tool.Copy.CopyData result instead of v itself.
                if (node.CtrlSetChamferingPars(k,Tool.Copy.CopyData(v)))
                {
                    r = true;
                }
            }
            return r;
        }
        public override bool CheckCanMove()
        {
            return true;
        }
        public override bool CheckCanCopy()
        {
            return true;
        }
        public override bool CheckCanDelete()
        {
            return true;
        }
        /// <summary>
        /// The base class moves first, then the data is shifted by the same mm offset. A subclass
        /// that forbids moving turns this into a no-op.
        /// </summary>
        public override void CtrlMoveMM(float data_dpos_x_mm, float data_dpos_y_mm)
        {
            if (!CheckCanMove()) return;
            base.CtrlMoveMM(data_dpos_x_mm, data_dpos_y_mm);
            DataBoardAreaSingleOpen data = GetDataRef<DataBoardAreaSingleOpen>();
            if (data == null)
            {
                return;
            }
            data.CtrlMoveMM(data_dpos_x_mm, data_dpos_y_mm);
        }
        /// <summary>
        /// Follows the same flow as the closed area: duplicate the data, offset it and register it
        /// with the owning MngBoard. The copy is returned even when no parent is found.
        /// </summary>
        public override DataBoardAreaSingle Copy(float data_dpos_x_unit, float data_dpos_y_unit)
        {
            if (!CheckCanCopy()) return null;
            DataBoardAreaSingleOpen data = GetDataRef<DataBoardAreaSingleOpen>();
            if (data == null)
            {
                return null;
            }

            DataBoardAreaSingleOpen new_data = Tool.Copy.CopyData(data);
            if (new_data != null)
            {
                new_data.CtrlMoveMM(data_dpos_x_unit, data_dpos_y_unit);
            }
            MngBoard mng = FindMngByParents<MngBoard>();
            if (mng != null)
            {
                mng.CtrlAddAreaSingleOpen(new_data);
            }
            return new_data;
        }
    }
}
