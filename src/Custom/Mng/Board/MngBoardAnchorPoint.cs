/*
 * Holds the position of a board anchor point in millimetres. InitDataSelf resolves it once by
 * asking the nearest MngBoard ancestor to turn the DataBoardAnchorPoint data into a 2D point.
 */
using Custom.Data.Board;
using UnityEngine;

namespace Custom.Mng.Board
{
    public class MngBoardAnchorPoint : MngDataBase
    {
        /// <summary>
        /// 点坐标
        /// </summary>
        private Vector2 point_mm;
        #region 初始化创建管理类
        protected override void RecursionCreateMng()
        {
            base.RecursionCreateMng();
        }
        #endregion

        #region 初始化基础数据
        public override void InitDataSelf()
        {
            base.InitDataSelf();
            InitDataSelfNode();
        }

        /// <summary>
        /// If the data is not a DataBoardAnchorPoint or there is no MngBoard ancestor, point_mm
        /// keeps its current value, which is Vector2.zero if it was never set.
        /// </summary>
        private void InitDataSelfNode()
        {
            DataBoardAnchorPoint anchorPoint = GetDataRef<DataBoardAnchorPoint>();
            if (anchorPoint == null)
            {
                return;
            }

            MngBoard mngBoard = FindMngByParents<MngBoard>();
            if (mngBoard == null)
            {
                return;
            }

            //点坐标
            point_mm = mngBoard.GetDescribeVector2(anchorPoint);
        }
        #endregion

        #region 初始化完毕

        public override void InitMng()
        {
            base.InitMng();
        }

        #endregion

        /// <summary>
        /// Valid only after InitDataSelf has run; before that it returns the default point.
        /// </summary>
        public Vector2 GetPointMM()
        {
            return point_mm;
        }

    }
}
