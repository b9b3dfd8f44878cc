/*
 * Draws the chamfer path as a mesh; every override here just calls MngMeshDataBoardPathAround and
 * adds no behaviour of its own.
 */
using Custom.Mng.Board;
using UnityEngine;

namespace Custom.Mng.Board
{
    public class MngBoardChamferPlane : MngMeshDataBoardPathAround
    {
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
        }
        #endregion

        #region 初始化完毕

        public override void InitMng()
        {
            base.InitMng();
        }
        #endregion
    }
}
