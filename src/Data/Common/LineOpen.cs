using Data.House.Client;
using ZalreRen;
using UnityEngine;

namespace Data.Common
{
    /// <summary>
    /// 类型  
    /// </summary>
    public enum ProjectType
    {
        /// <summary>
        /// 整柜
        /// </summary>
        e_zhenggui = 0,
        /// <summary>
        /// 场景
        /// </summary>
        e_scene = 1,
        /// <summary>
        /// 平面板
        /// </summary>
        e_plane = 2,
        /// <summary>
        /// 组模
        /// </summary>
        e_groupmodel = 3,
        /// <summary>
        /// 拼板
        /// </summary>
        e_spellpalte = 4,
        /// <summary>
        /// 拼花
        /// </summary>
        e_jigsaw = 5,
        /// <summary>
        /// 柱包
        /// </summary>
        e_ColumnArk = 6,
        /// <summary>
        /// 模型编辑
        /// </summary>
        e_ModelEdit = 7,
        /// <summary>
        /// 门配编辑
        /// </summary>
        e_DoorComponent = 8,
        /// <summary>
        /// 木门
        /// </summary>
        e_WoodDoor = 9,
        /// <summary>
        /// 板件
        /// </summary>
        e_board = 10,
    }

    /// <summary>
    /// 阵列造型类型
    /// </summary>
    public enum ZhenLieType
    {
        /// <summary>
        /// 方型
        /// </summary>
        rect = 0,
        /// <summary>
        /// 环向
        /// </summary>
        ring = 1
    }
}
