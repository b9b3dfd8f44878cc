/*
 * Represents one vertex of an open board outline: its position comes from MngBoardAnchorPoint, and
 * it may own a MngBoardChamfer child. RecursionCreateMng builds that child from the node data's ch
 * entry. Each later lifecycle stage runs the base step before forwarding to the chamfer, so the
 * node point is set by InitDataSelf before the chamfer reads it in InitDataLast. Neighbouring
 * lines, deletion and chamfer parameter edits go through the owning MngBoardAreaSingleOpen, the
 * MngBoard ancestor and the DataBoardNode data.
 */
using Custom.Data.Board;
using Custom.Helper;
using System.Collections.Generic;
using UnityEngine;

namespace Custom.Mng.Board
{
    public class MngBoardNode : MngBoardAnchorPoint
    {
        /// <summary>
        /// May be null; GetChamferJieQuPoint1 and GetChamferJieQuPoint2 check for this and fall
        /// back to the node point.
        /// </summary>
        private MngBoardChamfer chamfer;

        #region 初始化创建管理类
        protected override void RecursionCreateMng()
        {
            base.RecursionCreateMng();
            DataBoardNode dataBoardNode = GetDataRef<DataBoardNode>();
            if (dataBoardNode == null)
            {
                return;
            }

            // The chamfer is built from dataBoardNode.ch and then recursed into, so its own plane
            // child is created as well.
            InitCreateDeleteDataMngByData(this, ref chamfer, dataBoardNode.ch);

            RecursionCreateMng(chamfer);
        }

        #endregion

        #region 初始化基础数据
        public override void InitDataSelf()
        {
            base.InitDataSelf();
            InitDataSelf(chamfer);
        }
        #endregion


        #region 初始化连接数据

        public override void InitDataLast()
        {
            base.InitDataLast();
            InitDataLast(chamfer);
        }
        #endregion

        #region 初始化完毕

        public override void InitMng()
        {
            base.InitMng();
            InitMng(chamfer);
        }
        #endregion

        /// <summary>
        /// Returns -1 when the data is not a DataBoardNode.
        /// </summary>
        public int GetNodeID()
        {
            DataBoardNode node = GetDataRef<DataBoardNode>();
            if (node == null)
            {
                return -1;
            }

            return node.id;
        }

        public MngBoardChamfer GetMngBoardChamfer()
        {
            return chamfer;
        }

        public global::Data.Common.ChamferingType GetChamfierType()
        {
            DataBoardNode dataBoardNode = GetDataRef<DataBoardNode>();
            if (dataBoardNode == null)
            {
                return global::Data.Common.ChamferingType.none;
            }

            return dataBoardNode.GetChamfierType();
        }

        public List<DataBoardSingleParDescribe> GetChamferPars()
        {
            // Runs first so the node data is checked against the board's parameter dictionary
            // before the list is returned.
            CheckAddChamferPar();

            DataBoardNode dataBoardNode = GetDataRef<DataBoardNode>();
            if (dataBoardNode == null)
            {
                return null;
            }

            return dataBoardNode.GetChamferPars();
        }


        public Vector2 GetChamferJieQuPoint1()
        {
            // Without a chamfer both cut points are the node point itself, so callers get a usable
            // point either way.
            if (chamfer == null)
            {
                return GetPointMM();
            }

            return chamfer.GetChamferJieQuPoint1();
        }
        public Vector2 GetChamferJieQuPoint2()
        {
            if (chamfer == null)
            {
                return GetPointMM();
            }

            return chamfer.GetChamferJieQuPoint2();
        }

        /// <summary>
        /// 找到节点前面的线段
        /// 重载过的
        /// </summary>
        /// <returns></returns>
        public MngBoardLineOpen FindChamferPrveLine()
        {
            // Returns null when the node is not inside a MngBoardAreaSingleOpen; otherwise the
            // area decides which line comes before this node.
            MngBoardAreaSingleOpen mngBoardAreaSingleOpen = GetBelong<MngBoardAreaSingleOpen>();


            if (mngBoardAreaSingleOpen == null)
            {
                return null;
            }

            return mngBoardAreaSingleOpen.FindChamferPrveLine(this);
        }
        /// <summary>
        /// 找到节点后面的线段
        /// 重载过的
        /// </summary>
        /// <returns></returns>
        public MngBoardLineOpen FindChamferNextLine()
        {
            // Same lookup as FindChamferPrveLine, but the area returns the line after this node.
            MngBoardAreaSingleOpen mngBoardAreaSingleOpen = GetBelong<MngBoardAreaSingleOpen>();


            if (mngBoardAreaSingleOpen == null)
            {
                return null;
            }

            return mngBoardAreaSingleOpen.FindChamferNextLine(this);
        }



        /// <summary>
        /// 检查是否有倒角
        /// </summary>
        /// <returns></returns>
        public bool CheckHaveChamfer()
        {
            DataBoardNode node = GetDataRef<DataBoardNode>();
            // Returns false without a ch entry; otherwise the node data decides.
            if (node == null || node.ch == null)
            {
                return false;
            }

            return node.CheckHaveChamfer();
        }


        /// <summary>
        /// 检查并创建倒角
        /// </summary>
        /// <returns></returns>
        public void CheckAddChamferPar()
        {
            // Does nothing without a board ancestor or node data; otherwise passes the board's
            // parameter dictionary to the node data.
            MngBoard mngBoard = FindMngByParents<MngBoard>();
            if (mngBoard == null)
            {
                return;
            }
            DataBoardNode node = GetDataRef<DataBoardNode>();
            if (node == null)
            {
                return;
            }

            node.CheckAddChamferPar(mngBoard.GetDicPars());
        }

        /// <summary>
        /// 控制删除
        /// </summary>
        /// <returns></returns>
        public bool CtrlDelete()
        {
            MngBoardAreaSingleOpen mngBoardAreaSingle = GetBelong<MngBoardAreaSingleOpen>();
            if (mngBoardAreaSingle == null)
            {
                return false;
            }

            DataBoardNode dataBoardNode = GetDataRef<DataBoardNode>();
            if (dataBoardNode == null)
            {
                return false;
            }

            // The area receives the node data together with a callback that calls the area's
            // parameterless CtrlDelete. This method returns the area's result.
            return mngBoardAreaSingle.CtrlDelete(dataBoardNode, () =>
            {
                mngBoardAreaSingle.CtrlDelete();
            });
        }


        public DataBoardValueFloatDescribeGroup GetDesChamferingPar(string k)
        {
            DataBoardNode node = GetDataRef<DataBoardNode>();
            if (node == null)
            {
                return null;
            }
            return node.GetDesChamferingPar(k);
        }

        public bool CtrlChangeChamferingType(global::Data.Common.ChamferingType t)
        {

            DataBoardNode node = GetDataRef<DataBoardNode>();
            if (node == null)
            {
                return false;
            }

            // The return value reflects only the type change. CheckAddChamferPar runs either way,
            // so the node data is rechecked against the board's parameter dictionary for whatever
            // type is now set.
            bool flag = node.CtrlChangeChamferingType(t);

            CheckAddChamferPar();

            return flag;
        }

        public bool CtrlSetChamferingPars(string k, DataBoardValueFloatDescribeGroup v)
        {
            DataBoardNode node = GetDataRef<DataBoardNode>();
            if (node == null)
            {
                return false;
            }
            // Returns false when the data is not a DataBoardNode; otherwise the node data stores
            // the value under key k.
            return node.CtrlSetChamferingPars(k, v);
        }

    }
}
