/*
 * Holds the client data of one room: its title, the list of line ids that bound it, a shared
 * center point, and its floor, ceiling and two kinds of line trim (tjx and yjx). Create wires up
 * every part, while the parameterless constructor sets only cl_ids. The texture and component ID
 * methods, and ReplaceID, visit the base object and then floor, ceiling, tjx and yjx in that
 * order, skipping nulls; the title is not visited. Name and type queries are delegated to the
 * title, with fallbacks when it is missing.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace Data.House.Client
{
    /// <summary>
    /// 房间是一个单体，这里面的数据
    /// 是基于顶层房间布局数据，房间算出来之后
    /// 基于外墙轮廓生成，是闭合的线数据，
    /// 是编辑后的线，通过处理之变成客户端
    /// 渲染数据，记载某个房间的贴图，底
    /// 板任务数据，天花板数据，推脚线
    /// 阴角线数据，等数据
    /// </summary>
    public class CRoom : Data.Common.DBase
    {
        /// <summary>
        /// 标题
        /// </summary>
        public CRoomTitle tilte;
        /// <summary>
        /// 影响该房间数据的
        /// 线编号数据，之前Ai的计算需要
        /// </summary>
        public List<int> cl_ids;
        /// <summary>
        /// 中心点位置，用于计算渲染
        /// 的参考点位置，并在不同渲染阶段
        /// 共用 一个
        /// </summary>
        public Data.Common.DPoint2 center;
        /// <summary>
        /// 地面
        /// </summary>
        public CGround ground;
        /// <summary>
        /// 天花板
        /// </summary>
        public CCeiling ceiling;
        /// <summary>
        /// 推角线
        /// </summary>
        public CTJX tjx;
        /// <summary>
        /// 阴角线
        /// </summary>
        public CYJX yjx;

        /// <summary>
        /// The given cl_ids list is stored as the same list instance, not copied. Every sub-part is
        /// created empty, so a room from Create has no null parts.
        /// </summary>
        public static CRoom Create(List<Int32> cl_ids, Vector2 center)
        {
            return new CRoom()
            {
                cl_ids = cl_ids,
                center = new Common.DPoint2(center),
                ceiling = new CCeiling(),
                ground = new CGround(),
                tilte = new CRoomTitle(),

                yjx = new CYJX(),
                tjx = new CTJX(),
            };
        }

        /// <summary>
        /// Only cl_ids is initialized here; the title, floor, ceiling and trims stay null until
        /// assigned, which is why every traversal below checks for null.
        /// </summary>
        public CRoom() : base()
        {
            cl_ids = new List<int>();
        }

        public override void GetTextureIDs(ref List<long> ids)
        {
            base.GetTextureIDs(ref ids);
            if (ground != null)
            {
                ground.GetTextureIDs(ref ids);
            }
            if (ceiling != null)
            {
                ceiling.GetTextureIDs(ref ids);
            }
            if (tjx != null)
            {
                tjx.GetTextureIDs(ref ids);
            }
            if (yjx != null)
            {
                yjx.GetTextureIDs(ref ids);
            }
        }
        public override void GetComponentIDs(ref List<long> ids)
        {
            base.GetComponentIDs(ref ids);
            if (ground != null)
            {
                ground.GetComponentIDs(ref ids);
            }
            if (ceiling != null)
            {
                ceiling.GetComponentIDs(ref ids);
            }
            if (tjx != null)
            {
                tjx.GetComponentIDs(ref ids);
            }
            if (yjx != null)
            {
                yjx.GetComponentIDs(ref ids);
            }
        }
        public override void ReplaceID(long oldid, long newid)
        {
            base.ReplaceID(oldid, newid);
            if (ground != null)
            {
                ground.ReplaceID(oldid, newid);
            }
            if (ceiling != null)
            {
                ceiling.ReplaceID(oldid, newid);
            }
            if (tjx != null)
            {
                tjx.ReplaceID(oldid, newid);
            }
            if (yjx != null)
            {
                yjx.ReplaceID(oldid, newid);
            }
        }

        /// <summary>
        /// 改变房间标题
        /// 文字，就是
        /// 文字标题label
        /// </summary>
        public void ChangeRoomTitleName(string s)
        {
            // Creates the title on demand, unlike SetRoomName, which returns false without one.
            // The label is changed without switching the room type to custom.
            if (tilte == null)
            {
                tilte = CRoomTitle.Create();
            }
            tilte.ChangeRoomTitleName(s);
        }

        public int GetRoomType()
        {
            if (tilte == null)
            {
                // With no title, the room reports the custom type.
                return (int)RoomLableType.custom;
            }
            return tilte.GetRoomType();
        }

        public string GetRoomName()
        {
            if (tilte == null)
            {
                // With no title, the name is the empty string rather than a type label.
                return "";
            }
            return tilte.GetRoomName();
        }

        public bool SetRoomType(int t)
        {
            if (tilte == null)
            {
                return false;
            }
            return tilte.SetRoomType(t);
        }
        public bool SetRoomName(string s)
        {
            if (tilte == null)
            {
                return false;
            }
            return tilte.SetRoomName(s);
        }
    }
}
