/*
 * Describes a custom profile surface built from either a closed line (cl) or a set of open lines
 * (ol); each factory sets exactly one of the two. A profile id (type) and its parameter string
 * (par_string) select the profile, and an optional arrangement (zl) is created on first use. Move,
 * zoom and transform calls are forwarded to whichever geometry parts are present. GetComponentIDs
 * and ReplaceID treat type as a component id.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Data.House.Client
{
    public class CPlaneCustomPX : CSingeMesh
    {
        /// <summary>
        /// Profile id read by PXProfileBase.Get together with par_string; reported as a component
        /// id and rewritten by ReplaceID unless it is 0 or -1.
        /// </summary>
        public long type;

        /// <summary>
        /// 
        /// 闭合直线
        /// </summary>
        public Data.Common.DPlaneCustomPXCloseLine cl;
        /// <summary>
        /// 开直线
        /// </summary>
        public Data.Common.DPlaneCustomPXOpenLine ol;

        public Data.Common.DZhenLie zl;

        public string par_string = "";

        public CPlaneCustomPX() : base()
        {
        }
        /// <summary>
        /// 闭合曲线创建
        /// </summary>
        public static CPlaneCustomPX Create(LineClose l)
        {
            // Returns null when the line is null or the closed-line data cannot be built from it;
            // otherwise the result has cl set and ol null.
            if (l == null)
            {
                return null;
            }
            var a = Data.Common.DPlaneCustomPXCloseLine.Create(l);
            if (a == null)
            {
                return null;
            }
            return new CPlaneCustomPX()
            {
                cl = a,
                ol = null,
            };
        }
        /// <summary>
        /// 开曲线创建
        /// </summary>
        public static CPlaneCustomPX Create(List<List<LineOpen>> ls)
        {
            // Open-line counterpart: returns null on null input or when conversion fails, else the
            // result has ol set and cl null.
            if (ls == null)
            {
                return null;
            }
            var a = Data.Common.DPlaneCustomPXOpenLine.Create(ls);
            if (a == null)
            {
                return null;
            }
            return new CPlaneCustomPX()
            {
                cl = null,
                ol = a,
            };
        }

        /// <summary>
        /// Creates the arrangement lazily, so SetZhenLieAndParString works even when zl was never
        /// assigned.
        /// </summary>
        Common.DZhenLie CheckGetDZhenLie()
        {
            if (zl == null) {
                zl = new Common.DZhenLie();
            }
            return this.zl;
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
            // 0 and -1 are never replaced, even if oldid equals one of them.
            if (type != 0 && type != -1 && type == oldid)
            {
                type = newid;
            }
        }

        /// <summary>
        /// Keeps the profile's rounded X/Y size across a type change. For example, an old width of
        /// 12.6 becomes 13 and is written into the new type's parameters. par_string ends up as the
        /// string returned by the SetY call. The same id returns false and changes nothing.
        /// </summary>
        public bool SetType(long id)
        {
            if (this.type == id)
            {
                return false;
            }
            var temp = PXProfileBase.Get(this.type, this.par_string);
            int xx = Mathf.RoundToInt(temp.GetX());
            int yy = Mathf.RoundToInt(temp.GetY());
            type = id;

            var temp2 = PXProfileBase.Get(this.type, this.par_string);
            var ss = temp2.SetX(xx);
            ss = temp2.SetY(yy);
            this.par_string = ss;



            return true;
        }
        public bool SetParString(string str)
        {
            if (this.par_string == str)
            {
                return false;
            }
            this.par_string = str;
            return true;
        }
        /// <summary>
        /// Offsets whichever of cl and ol are present; zl is not moved.
        /// </summary>
        public void Move(Vector2 dpos)
        {
            if (cl != null)
            {
                cl.Move(dpos);
            }
            if (ol != null)
            {
                ol.Move(dpos);
            }
        }

        public void AdaptZoom(
    float old_minx, float old_miny,
    float new_minx, float new_miny, float blx, float bly)
        {
            // Open lines take precedence: if ol is set, cl is not adapted even when it is also
            // present. The arrangement gets only the scale factors, not the old and new minimum
            // corners.
            if (this.ol != null)
            {
                ol.AdaptZoom(old_minx, old_miny, new_minx, new_miny, blx, bly);
            }
            else if (this.cl != null)
            {
                cl.AdaptZoom(old_minx, old_miny, new_minx, new_miny, blx, bly);
            }

            if (this.zl != null)
            {
                zl.AdaptZoom(blx, bly);
            }
        }

        public bool SetZhenLieAndParString(Common.ZhenLieType t, string par)
        {
            return this.CheckGetDZhenLie().SetZhenLieAndParString(t, par);
        }


        /// <summary>
        /// Every non-null part, including the arrangement, receives the same mapping from the
        /// template bounds to the new bounds.
        /// </summary>
        public void DoTransformData(
            Common.DJGG jgg,
            float template_minx,
            float template_maxx,
            float template_miny,
            float template_maxy,
            float new_minx,
            float new_maxx,
            float new_miny,
            float new_maxy)
        {
            if (cl != null)
            {
                cl.DoTransformData(jgg, template_minx, template_maxx, template_miny, template_maxy, new_minx, new_maxx, new_miny, new_maxy);
            }
            if (ol != null)
            {
                ol.DoTransformData(jgg, template_minx, template_maxx, template_miny, template_maxy, new_minx, new_maxx, new_miny, new_maxy);
            }
            if (zl != null)
            {
                zl.DoTransformData(jgg, template_minx, template_maxx, template_miny, template_maxy, new_minx, new_maxx, new_miny, new_maxy);
            }
        }

    }
}
