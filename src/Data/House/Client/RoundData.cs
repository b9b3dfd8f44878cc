/*
 * Defines two mesh parts used by round data. CEdgeBar reads its byte type as an EdgeBarProfileType
 * and carries a parameter string. CHornyLine stores a position byte, a component ID as its type
 * and a parameter string. CHornyLine takes part in ID collection and replacement through that
 * type, while CEdgeBar's overrides only defer to the base.
 */
using Data.Common;
using System.Collections.Generic;
using UnityEngine;

namespace Data.House.Client
{
    public class CEdgeBar : CSingeMesh
    {
        public byte type;
        public string par_string = "";

        public CEdgeBar() { }

        public override void GetTextureIDs(ref List<long> ids)
        {
            base.GetTextureIDs(ref ids);
        }

        public override void GetComponentIDs(ref List<long> ids)
        {
            base.GetComponentIDs(ref ids);
        }
        public override void ReplaceID(long oldid, long newid)
        {
            base.ReplaceID(oldid, newid);
        }


        /// <summary>
        /// Returns true for profiles e_default, e_type_rect_ao, v_type and v_r_type; none,
        /// e_type_rect_tu and any other value give false.
        /// </summary>
        public bool CheckNeedCreateHole()
        {
            var t = (EdgeBarProfileType)type;
            switch (t)
            {
                case EdgeBarProfileType.none:
                    return false;
                case EdgeBarProfileType.e_default:
                    return true;
                case EdgeBarProfileType.e_type_rect_tu:
                    return false;
                case EdgeBarProfileType.e_type_rect_ao:
                    return true;
                case EdgeBarProfileType.v_type:
                    return true;
                case EdgeBarProfileType.v_r_type:
                    return true;
                default:
                    return false;
            }

        }

        public EdgeBarProfileType GetEdgeBarProfileType()
        {
            return (EdgeBarProfileType)type;
        }

        public string GetEdgeBarProfileParString()
        {
            return par_string;
        }
    }


    public class CHornyLine : CSingeMesh
    {
        public byte pos;
        /// <summary>
        /// Holds a component ID, which is why GetComponentIDs adds it and ReplaceID swaps it.
        /// </summary>
        public long type;
        public string par_string = "";

        public CHornyLine() { }

        public static CHornyLine Create(byte pos = 0, long type = 0, string par_string = "")
        {
            var jx = new CHornyLine()
            {
                pos = pos,
                type = type,
                par_string = par_string,
            };
            return jx;
        }


        public override void GetTextureIDs(ref List<long> ids)
        {
            base.GetTextureIDs(ref ids);
        }

        public override void GetComponentIDs(ref List<long> ids)
        {
            base.GetComponentIDs(ref ids);
            AddIDs(type, ref ids);
        }
        public override void ReplaceID(long oldid, long newid)
        {
            base.ReplaceID(oldid, newid);

            // Never replaces the values 0 and -1, even when oldid equals them, so for example
            // ReplaceID(0, 55) leaves a type of 0 untouched.
            if (type != 0 && type != -1 && type == oldid)
                type = newid;
        }

        /// <summary>
        /// Changing the type also clears par_string, while setting the same type returns false and
        /// keeps the parameters.
        /// </summary>
        public bool SetJXType(long t)
        {
            if (type == t)
                return false;

            type = t;
            par_string = "";
            return true;
        }

        public bool SetJXParString(string str)
        {
            if (par_string == str)
                return false;

            par_string = str;
            return true;
        }


    }

    
}
