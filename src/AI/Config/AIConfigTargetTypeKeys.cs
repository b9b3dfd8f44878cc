/*
 * Holds the Chinese text labels that name the kinds of house object an AI config rule can target.
 * The 3D kinds are wall panels, partitions, doors, windows, bay windows, custom cabinets, finished
 * products and custom surface meshes such as wall, floor, ceiling and trim lines. The 2D plan
 * kinds are walls, rooms, wall points and components.
 */
using UnityEngine;

namespace AI.Config
{
    public static class AIConfigTargetTypeKeys
    {
        /// <summary>
        /// Each value is a const, so code that reads it gets the literal Chinese text built in at
        /// compile time.
        /// </summary>
        public const string Key_House_HQB = "护墙板";
        public const string Key_House_GD = "隔断";
        public const string Key_House_Door = "门";
        public const string Key_House_Win = "窗";
        public const string Key_House_PC = "飘窗";
        public const string Key_House_3D_DingZhiGui = "定制柜";
        public const string Key_House_3D_ChengPin = "成品";
        public const string Key_House_3D_Custom_Mesh_Wall = "墙面";
        public const string Key_House_3D_Custom_Mesh_Ground = "地面";
        public const string Key_House_3D_Custom_Mesh_Ceiling = "顶面";
        public const string Key_House_3D_Custom_Mesh_JX = "角线";
        public const string Key_House_3D_Custom_Mesh_TJX = "踢脚线";
        public const string Key_House_3D_Custom_Mesh_PX = "平线";
        public const string Key_House_3D_Custom_Mesh_MKS = "门槛石";
        public const string Key_House_3D_Custom_Mesh_CTS = "窗台石";


        /// <summary>
        /// Keys for objects in the 2D plan, as opposed to the 3D keys above.
        /// </summary>
        public const string Key_House_2D_Wall = "墙体";
        public const string Key_House_2D_Room = "房间";
        public const string Key_House_2D_Wall_Point = "墙点";
        public const string Key_House_2D_GouJian = "构件";
    }
}
