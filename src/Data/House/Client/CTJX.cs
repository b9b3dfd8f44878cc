/*
 * A single-mesh trim whose profile is chosen by an id (type) with a parameter string. The id is
 * reported as a component id and rewritten by ReplaceID. Both setters return true only when the
 * value changes, and changing the type clears the parameters.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Data.House.Client
{
    /// <summary>
    /// 推脚线就是上面只需要阳角线，下面
    /// 用plane套进去，面部向下，横向扩展
    /// 通过拉伸获取mesh
    /// </summary>
    public class CTJX : CSingeMesh
    {
        /// <summary>
        /// Profile id. ReplaceID leaves the values 0 and -1 unchanged.
        /// </summary>
        public long type;
        public string par_string = "";

        public CTJX() : base()
        {
        }
        public override void GetTextureIDs(ref List<long> ids)
        {
            base.GetTextureIDs(ref ids);


        }
        public override void GetComponentIDs(ref List<long> ids)
        {
            base.GetComponentIDs(ref ids);

            Data.Common.DBase.AddIDs(type, ref ids);
        }
        public override void ReplaceID(long oldid, long newid)
        {
            base.ReplaceID(oldid, newid);
            if (type != 0 && type != -1 && type == oldid)
            {
                type = newid;
            }
        }

        /// <summary>
        /// A new id resets par_string to empty; the same id returns false and keeps the parameters.
        /// </summary>
        public bool SetJXType(long id)
        {
            if (this.type == id)
            {
                return false;
            }
            type = id;
            par_string = "";
            return true;
        }
        /// <summary>
        /// Returns true only when the string actually changes.
        /// </summary>
        public bool SetJXParString(string str)
        {
            if (this.par_string == str)
            {
                return false;
            }
            this.par_string = str;
            return true;
        }
    }
}
