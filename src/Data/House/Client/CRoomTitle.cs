/*
 * Stores a room's label type as an int together with a free-text name, and turns them into a
 * display name. Only the custom type uses the stored label; every other type maps to a fixed name
 * through GetLableByType. Setting a name also switches the type to custom, so the new name is the
 * one shown.
 */
using ModelClass;
using System;
using UnityEngine;

namespace Data.House.Client
{
    public class CRoomTitle : Data.Common.DBase
    {
        /// <summary>
        /// 标题类型
        /// </summary>
        public int type; //some RoomLableType
        //自定义房间名称
        public string label = "未命名";

        public CRoomTitle() : base()
        {
        }
        public static CRoomTitle Create()
        {
            return new CRoomTitle()
            {

            };
        }


        public void ChangeRoomTitleName(string s)
        {
            this.label = s;
        }

        public int GetRoomType()
        {
            return this.type;
        }

        public string GetRoomName()
        {
            // With the custom type, an empty or null label falls back to the type label: type
            // custom with label "" gives "自定义". Any other type ignores the label.
            RoomLableType t = (RoomLableType)this.type;
            if (t == RoomLableType.custom)
            {
                string name = this.label;
                if (name == String.Empty || name == null || name == "")
                {
                    name = GetLableByType(t);
                }
                return name;
            }
            return GetLableByType(t);
        }

        /// <summary>
        /// 获取房间名字
        /// </summary>
        public static string GetLableByType(RoomLableType t)
        {
            string name = "";
            // Maps each known type to its fixed name; any other value gives "未知".
            switch (t)
            {
                case RoomLableType.custom:
                    name = "自定义";
                    break;
                case RoomLableType.xg:
                    name = "玄关";
                    break;
                case RoomLableType.kct:
                    name = "客餐厅";
                    break;
                case RoomLableType.kt:
                    name = "客厅";
                    break;
                case RoomLableType.ct:
                    name = "餐厅";
                    break;
                case RoomLableType.zw:
                    name = "主卧";
                    break;
                case RoomLableType.cw:
                    name = "次卧";
                    break;
                case RoomLableType.cf:
                    name = "厨房";
                    break;
                case RoomLableType.wsj:
                    name = "卫生间";
                    break;
                case RoomLableType.yt:
                    name = "阳台";
                    break;
                case RoomLableType.ymj:
                    name = "衣帽间";
                    break;
                case RoomLableType.sf:
                    name = "书房";
                    break;
                case RoomLableType.gd:
                    name = "过道";
                    break;
                case RoomLableType.rh:
                    name = "入户";
                    break;
                case RoomLableType.lrf:
                    name = "老人房";
                    break;
                case RoomLableType.etf:
                    name = "儿童房";
                    break;
                case RoomLableType.gnf:
                    name = "功能房";
                    break;
                default:
                    name = "未知";
                    break;
            }
            return name;
        }
        /// <summary>
        /// 设置房间类型
        /// </summary>
        public bool SetRoomType(int t)
        {
            // Returns true only when the type actually changes.
            if (this.type == t)
            {
                return false;
            }
            this.type = t;
            return true;
        }
        //设置房间名字
        public bool SetRoomName(string s)
        {
            // The comparison covers only the label. If the label is already "A" and the type is
            // not custom, SetRoomName("A") returns false and the type stays, so the label is not
            // shown.
            if (this.label == s)
            {
                return false;
            }
            // Switching to custom is what makes GetRoomName return the new label instead of a type
            // name.
            this.SetRoomType((int)RoomLableType.custom);
            this.label = s;
            return true;
        }

    }
}
