/*
 * Manages one open line edge of a board area. It resolves its start and end nodes by id from the
 * enclosing MngBoardAreaSingleOpen and keeps intermediate no-chamfer nodes as child managers. It
 * merges the line's parameter descriptions with the board's parameter dictionary and has
 * HelperBoardLine build a millimetre path for the line type. InitDataSelf runs these steps in a
 * fixed order because the path needs the nodes and parameters. The Ctrl methods edit the data
 * record; setting the type also runs node and parameter checks, and CtrlSinLineNode turns a
 * dragged point into sine cycle and mirror values.
 */
using Custom.Data.Board;
using Custom.Helper;
using Data.Common;
using System.Collections.Generic;
using Unity.Mathematics;
using UnityEngine;

namespace Custom.Mng.Board
{
    public class MngBoardLineOpen : MngDataBase
    {
        /// <summary>
        /// Intermediate node managers created from the data's ns list; InitDataNoChamferPath reads
        /// their points in list order and skips null entries.
        /// </summary>
        List<MngBoardNodeNoChamfer> ns;

        /// <summary>
        /// Resolved by id in InitDataLineNode and kept unchanged when no data or open area is
        /// found; while either is null no path is built and the id getters return -1.
        /// </summary>
        MngBoardNode start;
        MngBoardNode end;

        /// <summary>
        /// Built by DataBoardSingleParDescribe.ToDic from the line's ps list and the board's
        /// parameter dictionary, then handed to HelperBoardLine.GetLinePathMM; it keeps its
        /// previous value, possibly null, when ps is null.
        /// </summary>
        Dictionary<string, float> dic_pars;

        private List<Vector2> path_no_chamfer_mm;
        /// <summary>
        /// Starts as a separate list with the same points as path_no_chamfer_mm, so changing one
        /// list leaves the other as it was.
        /// </summary>
        private List<Vector2> path_chamfer_mm;

        /// <summary>
        /// Stored by SetIndex and read by GetIndex; -1 until set.
        /// </summary>
        int index = -1;

        /// <summary>
        /// Only stored and returned here; false until SetResver is called.
        /// </summary>
        bool b_resver = false;

        protected override void RecursionCreateMng()
        {
            base.RecursionCreateMng();

            DataBoardLineOpen data_this = GetDataRef<DataBoardLineOpen>();

            if (data_this == null)
            {
                return;
            }

            // The ns child list is matched by ref to the data's ns list before creation recurses
            // into each child.
            InitCreateDeleteDataMngByData(this, ref ns, ref data_this.ns);
            RecursionCreateMng(ns);
        }

        public override void InitDataSelf()
        {
            base.InitDataSelf();

            // Order matters: children are initialised, then the end nodes and parameters are
            // resolved, and only then is the path built, because InitDataNoChamferPath reads
            // start, end, ns and dic_pars.
            InitDataSelf(ns);
            InitDataLineNode();
            InitDataLinePars();

            InitDataNoChamferPath();
        }

        private void InitDataLineNode()
        {
            DataBoardLineOpen data_this = GetDataRef<DataBoardLineOpen>();

            if (data_this == null)
            {
                return;
            }

            // Node ids are looked up in the nearest open area above this line, not in the board.
            MngBoardAreaSingleOpen mng_board_area = FindMngByParents<MngBoardAreaSingleOpen>();

            if (mng_board_area == null)
            {
                return;
            }

            start = mng_board_area.FindNodeByID(data_this.s);
            end = mng_board_area.FindNodeByID(data_this.e);
        }

        private void InitDataLinePars()
        {
            DataBoardLineOpen data_this = GetDataRef<DataBoardLineOpen>();

            if (data_this == null || data_this.ps == null)
            {
                return;
            }

            MngBoard mng_board = FindMngByParents<MngBoard>();
            if (mng_board == null)
            {
                return;
            }

            Dictionary<string, float> data_dic_par = mng_board.GetDicPars();
            DataBoardSingleParDescribe.ToDic(data_this.ps, data_dic_par, ref dic_pars);
        }

        private void InitDataNoChamferPath()
        {
            // Without both end nodes the method returns and both stored paths stay as they were.
            if (start == null || end == null)
            {
                return;
            }
            // Straight is the fallback only when there is no data; otherwise the stored numeric t
            // is cast straight to EnumLineType.
            EnumLineType t = EnumLineType.straight;
            DataBoardLineOpen data_this = GetDataRef<DataBoardLineOpen>();
            if (data_this != null)
            {
                t = (EnumLineType)data_this.t;
            }

            Vector2 start_point_mm = start.GetPointMM();
            Vector2 end_point_mm = end.GetPointMM();

            List<Vector2> ns2_mm = new List<Vector2>();

            for (int i = 0; i < ns.Count; i++)
            {
                MngBoardNodeNoChamfer node = ns[i];

                if (node == null)
                {
                    continue;
                }

                ns2_mm.Add(node.GetPointMM());
            }

            // The helper receives the start and end points, the node points in ns order and the
            // parameter dictionary, and writes the result into path_no_chamfer_mm by ref.
            HelperBoardLine.GetLinePathMM(t, start_point_mm, end_point_mm, ns2_mm, dic_pars, ref path_no_chamfer_mm);

            if (path_no_chamfer_mm != null)
            {
                path_chamfer_mm = new List<Vector2>();
                path_chamfer_mm.AddRange(path_no_chamfer_mm);
            }

        }


        public override void InitDataLast()
        {
            base.InitDataLast();

            InitDataLast(ns);
        }

        public override void InitMng()
        {
            base.InitMng();

            InitMng(ns);
        }

        //========================= GetDate =====================
        public EnumLineType GetLineOpenType()
        {
            DataBoardLineOpen data_this = GetDataRef<DataBoardLineOpen>();

            if (data_this == null)
            {
                return EnumLineType.straight;
            }

            return data_this.GetLineType();
        }

        public List<DataBoardSingleParDescribe> GetLineOpenPars()
        {
            // This runs before the data is fetched, so any parameters it adds to the data already
            // appear in the returned list.
            CheckAddPar();//旧数据兼容

            DataBoardLineOpen data_this = GetDataRef<DataBoardLineOpen>();

            if (data_this == null)
            {
                return null;
            }

            return data_this.GetLineOpenPars();
        }

        public int GetStartID()
        {

            if (start == null)
            {
                return -1;
            }

            return start.GetNodeID();
        }

        public int GetEndID()
        {
            if (end == null)
            {
                return -1;
            }

            return end.GetNodeID();
        }

        public MngBoardNode GetStartNode()
        {
            return start;
        }

        public MngBoardNode GetEndNode()
        {
            return end;
        }

        public List<Vector2> GetPathNoChamferMM()
        {
            return path_no_chamfer_mm;
        }

        public List<Vector2> GetPathChamferMM()
        {
            return path_chamfer_mm;
        }

        public List<MngBoardNodeNoChamfer> GetNodesNoChamfer()
        {
            return ns;
        }

        public bool GetResver()
        {
            return b_resver;
        }

        public int GetIndex()
        {
            return index;
        }
        //========================= InitDate =====================
        public void SetResver(bool b_resver)
        {
            this.b_resver = b_resver;
        }

        public void SetIndex(int i)
        {
            this.index = i;
        }
        //========================= ControllerInterface =====================
        public bool CtrlDelete()
        {
            // Deletion goes through the owning open area found by GetBelong; a line without one
            // reports false and deletes nothing.
            MngBoardAreaSingleOpen mng_belong = GetBelong<MngBoardAreaSingleOpen>();
            if (mng_belong == null)
            {
                return false;
            }

            return mng_belong.CtrlDelete();
        }

        private void CheckAddNodeNoChamfer()//检关补偿 节点
        {
            MngBoard mng_board = FindMngByParents<MngBoard>();

            if (mng_board == null)
            {
                return;
            }
            DataBoardLineOpen data_this = GetDataRef<DataBoardLineOpen>();

            if (data_this == null)
            {
                return;
            }

            Dictionary<string, float> data_dic_par = mng_board.GetDicPars();

            // A missing end node passes null here instead of failing.
            DataBoardAnchorPoint data_point_start = start?.GetDataRef<DataBoardAnchorPoint>();
            DataBoardAnchorPoint data_point_end = end?.GetDataRef<DataBoardAnchorPoint>();

            data_this.CheckAddNodeNoChamfer(data_dic_par, data_point_start, data_point_end);
        }

        private void CheckAddPar()
        {
            MngBoard mng_board = FindMngByParents<MngBoard>();

            if (mng_board == null)
            {
                return;
            }
            DataBoardLineOpen data_this = GetDataRef<DataBoardLineOpen>();

            if (data_this == null)
            {
                return;
            }

            data_this.CheckAddPar(mng_board.GetDicPars());
        }


        /// <summary>
        /// 设置直线类型
        /// </summary>
        public bool CtrlSetLineType(EnumLineType t)
        {
            DataBoardLineOpen data_this = GetDataRef<DataBoardLineOpen>();

            if (data_this == null)
            {
                return false;
            }

            // When the data rejects the new type the follow-up checks are skipped and false is
            // returned.
            bool b = data_this.CtrlSetLineType(t);
            if (!b)
            {
                return false;
            }

            // Compensation nodes are checked before parameters, both against the board's parameter
            // dictionary.
            CheckAddNodeNoChamfer();
            CheckAddPar();

            return b;
        }

        /// <summary>
        ///  设置直线
        /// </summary>
        public bool CtrlSetLineOpenPars(string k, DataBoardValueFloatDescribeGroup v)
        {
            DataBoardLineOpen data_this = GetDataRef<DataBoardLineOpen>();

            if (data_this == null)
            {
                return false;
            }

            return data_this.CtrlSetLineOpenPars(k, v);
        }

        /// <summary>
        /// 调整弧线顶点
        /// </summary>
        public void CtrlArcLineNode(DataBoardAnchorPoint cur)
        {
            DataBoardLineOpen data_this = GetDataRef<DataBoardLineOpen>();

            if (data_this == null)
            {
                return;
            }
            data_this.CtrlArcLineNode(cur);
        }

        public void CtrlBezierLineNode1(DataBoardAnchorPoint cur)
        {
            DataBoardLineOpen data_this = GetDataRef<DataBoardLineOpen>();

            if (data_this == null)
            {
                return;
            }
            data_this.CtrlBezierLineNode1(cur);
        }

        public void CtrlBezierLineNode2(DataBoardAnchorPoint cur)
        {
            DataBoardLineOpen data_this = GetDataRef<DataBoardLineOpen>();

            if (data_this == null)
            {
                return;
            }
            data_this.CtrlBezierLineNode2(cur);
        }

        public void CtrlSinLineNode(DataBoardAnchorPoint cur)
        {
            // Without a board the method returns before writing cur, so nothing changes.
            MngBoard mng_board = FindMngByParents<MngBoard>();
            if (mng_board == null)
            {
                return;
            }
            DataBoardLineOpen data_this = GetDataRef<DataBoardLineOpen>();

            if (data_this == null)
            {
                return;
            }
            // The point is written to the data even when an end node is missing; only the cycle
            // and mirror updates below need both ends.
            data_this.CtrlSinLineNode(cur);


            if (start == null || end == null)
            {
                return;
            }

            Vector2 mm_now = mng_board.GetDescribeVector2(cur);
            Vector2 start_point_mm = start.GetPointMM();
            Vector2 end_point_mm = end.GetPointMM();

            float distance = Vector2.Distance(start_point_mm, end_point_mm);
            Vector2 next = end_point_mm - start_point_mm;
            // v2 is the start-to-end direction rotated by 90 through HelperGeo.Rotate, so
            // distance2 is measured against the line through start_point_mm and start_point_mm +
            // v2.
            Vector2 v2 = HelperGeo.Rotate(next, 90);

            float distance2 = HelperGeo.GetDistance(start_point_mm, start_point_mm + v2, mm_now);

            // A zero distance becomes 1 to avoid dividing by zero; with a 300 mm line that gives
            // 300 cycles, which the clamp below cuts to 30.
            if (distance2 == 0)
            {
                distance2 = 1;
            }

            // The cycle count is line length over distance2, rounded and clamped to 0..30; e.g.
            // 300 mm over 50 gives 6, and over 120 gives 2.5, which Mathf.RoundToInt rounds to the
            // even 2.
            int cycle = Mathf.RoundToInt(distance / distance2);
            if (cycle < 0)
            {
                cycle = 0;
            }
            else if (cycle > 30)
            {
                cycle = 30;
            }

            DataBoardValueFloatDescribeGroup group_cycle = data_this.GetDesSinCycle();

            // An existing group gets the new value through SetNewValue with the board dictionary,
            // otherwise a new group is built from the plain value; either way it is stored back
            // with CtrlSetDesSinCycle.
            if (group_cycle == null)
            {
                group_cycle = new DataBoardValueFloatDescribeGroup(cycle);
            }
            else
            {
                group_cycle.SetNewValue(cycle, mng_board.GetDicPars());
            }

            data_this.CtrlSetDesSinCycle(group_cycle);

            // The angle from the line direction to the dragged point picks the mirror flag: e.g.
            // 90 gives 0, while 270 and exactly 180 give 1.
            float angle_mirror = HelperGeo.AngleFromTo(next, mm_now - start_point_mm);

            int mirror_int = 0;

            if (angle_mirror < 180)
            {
                mirror_int = 0;
            }
            else
            {
                mirror_int = 1;
            }

            // Stored the same way as the cycle group above.
            DataBoardValueFloatDescribeGroup group_mirror = data_this.GetDesSinMirror();

            if (group_mirror == null)
            {
                group_mirror = new DataBoardValueFloatDescribeGroup(mirror_int);
            }
            else
            {
                group_mirror.SetNewValue(mirror_int, mng_board.GetDicPars());
            }
            data_this.CtrlSetDesSinMirror(group_mirror);
        }
    }
}
