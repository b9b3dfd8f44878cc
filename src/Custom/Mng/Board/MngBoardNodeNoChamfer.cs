/*
 * An anchor-point node type that adds nothing to MngBoardAnchorPoint and owns no chamfer child.
 */
using Custom.Data.Board;
using UnityEngine;

namespace Custom.Mng.Board
{
    public class MngBoardNodeNoChamfer : MngBoardAnchorPoint
    {
        #region 初始化创建管理类
        #endregion

        #region 初始化基础数据
        #endregion


        #region 初始化连接数据

        #endregion

        #region 初始化完毕

        #endregion

    }
}
