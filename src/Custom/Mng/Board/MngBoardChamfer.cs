/*
 * Computes the chamfer curve at one node of an open board outline and owns the mesh plane child
 * that draws it. InitDataSelf merges the chamfer's own parameters with the board's parameter
 * dictionary into dic_pars. InitDataLast then reads the paths of the lines before and after the
 * node and passes their neighbour points, the node point and dic_pars to
 * HelperBoardChamfer.GetPathMM. It then writes the curve's two ends back into those line paths. At
 * each lifecycle stage this class runs its own step and then forwards to the plane.
 */
using Custom.Data.Board;
using Custom.Helper;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Custom.Mng.Board
{
    public class MngBoardChamfer : MngDataBase
    {
        private MngBoardChamferPlane plane;
        /// <summary>
        /// Parameter values for HelperBoardChamfer, built from the chamfer data and the board's
        /// dictionary; it stays null if either is missing.
        /// </summary>
        private Dictionary<string, float> dic_pars;



        /// <summary>
        /// The chamfer curve in millimetres; its first point joins the previous line and its last
        /// point joins the next line.
        /// </summary>
        private List<Vector2> path_mm;

        /// <summary>
        /// 节曲1
        /// </summary>
        private Vector2 jq1_mm;
        /// <summary>
        /// 节曲2
        /// </summary>
        private Vector2 jq2_mm;
        #region 初始化创建管理类
        protected override void RecursionCreateMng()
        {
            base.RecursionCreateMng();
            // Without chamfer data the plane child is not created, and the later stages pass a
            // null plane on.
            if (GetDataRef<DataBoardChamfer>() == null)
            {
                return;
            }

            InitCreateMng(this, ref plane);
            RecursionCreateMng(plane);
        }

        #endregion

        #region 初始化基础数据
        public override void InitDataSelf()
        {
            base.InitDataSelf();
            InitDataChamferPars();

            InitDataSelf(plane);
        }

        private void InitDataChamferPars()
        {
            DataBoardChamfer Bchamfer = GetDataRef<DataBoardChamfer>();
            if (Bchamfer == null || Bchamfer.ps == null)
            {
                return;
            }

            MngBoard mngBoard = FindMngByParents<MngBoard>();
            if (mngBoard == null)
            {
                return;
            }

            Dictionary<string, float> dic1 = mngBoard.GetDicPars();
            DataBoardSingleParDescribe.ToDic(Bchamfer.ps, dic1, ref dic_pars);

        }
        #endregion


        #region 初始化连接数据

        public override void InitDataLast()
        {
            base.InitDataLast();
            InitDataLastChamferPaths();

            InitDataLast(plane);
        }

        private void InitDataLastChamferPaths()
        {
            MngBoardNode ownNode = GetBelong<MngBoardNode>();
            if (ownNode == null)
            {
                return;
            }

            // Defaults to none when the data is not a DataBoardChamfer; otherwise the stored
            // integer t is cast directly to the enum.
            global::Data.Common.ChamferingType chamferingType = global::Data.Common.ChamferingType.none;
            DataBoardChamfer chamfer = GetDataRef<DataBoardChamfer>();
            if (chamfer != null)
            {
                chamferingType = (global::Data.Common.ChamferingType)chamfer.t;
            }



            MngBoardLineOpen prveLine = ownNode.FindChamferPrveLine();
            MngBoardLineOpen nextLine = ownNode.FindChamferNextLine();

            //没有找到需要的内容?
            if (prveLine == null || nextLine == null)
            {
                return;
            }


            List<Vector2> prve_path = prveLine.GetPathChamferMM();
            List<Vector2> next_path = nextLine.GetPathChamferMM();

            //没有线段连接
            if (prve_path == null || prve_path.Count < 2)
            {
                return;
            }

            if (next_path == null || next_path.Count < 2)
            {
                return;
            }


            Vector2 nodePoint = ownNode.GetPointMM();

            // Each neighbour point is one step away from the line's node end. For a 3-point
            // previous line that is not reversed, the node end is index 2 and the neighbour is
            // index 1. For a next line that is not reversed, the node end is index 0 and the
            // neighbour is index 1.
            Vector2 prvePoint = prveLine.GetResver() ? prve_path[1] : prve_path[prve_path.Count - 2];
            Vector2 nextPoint = nextLine.GetResver() ? next_path[next_path.Count - 2] : next_path[1];


            // Relies on dic_pars having been filled in InitDataSelf; GetPathMM writes the curve
            // and both cut points through its ref parameters.
            HelperBoardChamfer.GetPathMM(chamferingType, prvePoint, nodePoint, nextPoint, dic_pars, ref path_mm, ref jq1_mm, ref jq2_mm);

            // Moves each line's node end to where the curve starts or ends, writing into the lists
            // returned by GetPathChamferMM. Nothing is moved when the helper returns fewer than
            // two points.
            if (path_mm != null && path_mm.Count >= 2)
            {
                Vector2 prveStart = path_mm[0];
                Vector2 nextEnd = path_mm[path_mm.Count - 1];

                if (prveLine.GetResver())
                {
                    prve_path[0] = prveStart;
                }
                else
                {
                    prve_path[prve_path.Count - 1] = prveStart;
                }

                if (nextLine.GetResver())
                {
                    next_path[next_path.Count - 1] = nextEnd;
                }
                else
                {
                    next_path[0] = nextEnd;
                }
            }
        }
        #endregion

        #region 初始化完毕

        public override void InitMng()
        {
            base.InitMng();
            InitMng(plane);
        }
        #endregion

        public List<Vector2> GetPathMM()
        {
            return path_mm;
        }

        /// <summary>
        /// These cut points are set by GetPathMM and keep their default values until InitDataLast
        /// has run.
        /// </summary>
        public Vector2 GetChamferJieQuPoint1()
        {
            return jq1_mm;
        }
        public Vector2 GetChamferJieQuPoint2()
        {
            return jq2_mm;
        }
    }
}
