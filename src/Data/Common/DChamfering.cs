/*
 * Serializable chamfer setting that keeps a type as an int and that type's parameters as a string,
 * which the ChamferingArc, ChamferingArcUn, ChamferingCut and ChamferingOrthogonal helpers parse
 * and rebuild. Each per-value setter checks the stored type and resets an unparsable string to
 * that type's default. It then parses the current values and writes a new string only when the
 * value differs, returning whether anything changed. ChangeType carries parsed lengths and the
 * count across when the type is switched. A second small class pairs two int ids with one such
 * setting.
 */
using UnityEngine;

namespace Data.Common
{
    [System.Serializable]
    public class DChamfering
    {
        /// <summary>
        /// Holds a ChamferingType value as an int; the per-value setters compare it with the
        /// literals 1 to 4.
        /// </summary>
        public int t;
        public string str = "";

        public DChamfering() { }

        public DChamfering(int type, string str)
        {
            this.t = type;
            this.str = str;
        }
        public static DChamfering Create(ChamferingType t,string str)
        {
            return new DChamfering((int)t, str);
        }
        /// <summary>
        /// Builds a setting with the chosen type's default parameter string. None gets an empty
        /// string, and any other value falls back to type 0 with an empty string.
        /// </summary>
        public static DChamfering Create(ChamferingType t)
        {
            switch (t)
            {
                case ChamferingType.none:
                    return new DChamfering((int)t, "");                    
                case ChamferingType.arc:
                    return new DChamfering((int)t, ChamferingArc.DefaultParsingParameter());
                case ChamferingType.arc_un:
                    return new DChamfering((int)t, ChamferingArcUn.DefaultParsingParameter());
                case ChamferingType.cut:
                    return new DChamfering((int)t, ChamferingCut.DefaultParsingParameter());
                case ChamferingType.orthogonal:
                    return new DChamfering((int)t, ChamferingOrthogonal.DefaultParsingParameter());
                default:
                    return new DChamfering(0, "");                    
            }
        }

        public string GetChamParameterString()
        {
            return str;
        }
        /// <summary>
        /// 改变倒角类型
        /// </summary>
        public bool ChangeType(ChamferingType t)
        {
            // Returns false when the type is already t, leaving str untouched.
            if (this.t == (int)t) return false;

            ChamferingType ct = (ChamferingType)this.t;
            // Fallback values used when the current type is none or not handled below: both
            // lengths 30 and a count of 5.
            int pl = 30;
            int nl = 30;
            int freq = 5;
            switch (ct)
            {
                // Arc types supply one radius, copied into both lengths, plus their count. Cut and
                // orthogonal supply two lengths and leave freq at its fallback of 5.
                case ChamferingType.arc:
                    int ct_arc_r = 0;int ct_arc_num = 0;
                    ChamferingArc.ParsingString(str,ref ct_arc_r,ref ct_arc_num);
                    pl = ct_arc_r;
                    nl = ct_arc_r;
                    freq = ct_arc_num;
                    break;
                case ChamferingType.arc_un:
                    int ct_arc_un_r = 0; int ct_arcun_num = 0;
                    ChamferingArcUn.ParsingString(str, ref ct_arc_un_r, ref ct_arcun_num);
                    pl = ct_arc_un_r;
                    nl = ct_arc_un_r;
                    freq = ct_arcun_num;
                    break;
                case ChamferingType.cut:
                    int ct_cut_pl = 0; int ct_cut_nl = 0;
                    ChamferingCut.ParsingString(str,ref ct_cut_pl, ref ct_cut_nl);
                    pl = ct_cut_pl;
                    nl = ct_cut_nl;
                    break;
                case ChamferingType.orthogonal:
                    int ct_orthogonal_pl = 0; int ct_orthogonal_nl = 0;
                    ChamferingOrthogonal.ParsingString(str, ref ct_orthogonal_pl, ref ct_orthogonal_nl);
                    pl = ct_orthogonal_pl;
                    nl = ct_orthogonal_nl;
                    break;
                case ChamferingType.none:
                    break;
            }
            // The new type is stored before str is rebuilt. Example: cut with lengths 20 and 40
            // switched to arc gives an arc string from radius 20 and count 5. Switching to none
            // keeps the old str unchanged.
            this.t = (int)t;
            switch (t)
            {
                case ChamferingType.arc:
                    str = ChamferingArc.ToParameterString(pl,freq);
                    break;
                case ChamferingType.arc_un:
                    str = ChamferingArcUn.ToParameterString(pl,freq);
                    break;
                case ChamferingType.cut:
                    str = ChamferingCut.ToParameterString(pl,nl);
                    break;
                case ChamferingType.orthogonal:
                    str = ChamferingOrthogonal.ToParameterString(pl,nl);
                    break;
                case ChamferingType.none:
                    break;
            }
            return true;
        }

        /// <summary>
        /// Acts only while t is 1. The radius gets no range check, unlike the count setters.
        /// </summary>
        public bool ChangeArcR(int v)
        {
            if (t != 1) return false;
            if (!ChamferingArc.CheckString(str)) str = ChamferingArc.DefaultParsingParameter();
            int old_r = 0;int rep = 0;
            ChamferingArc.ParsingString(str,ref old_r,ref rep);
            if (old_r == v) return false;
            str = ChamferingArc.ToParameterString(v,rep);

            return true;
        }
        public bool ChangeArcNum(int v)
        {
            // The count is made positive and clamped to 1..30 before the type check. Example: -40
            // becomes 40 and then 30, while 0 becomes 1.
            v = Mathf.Abs(v);
            if (v < 1) v = 1;
            if (v > 30) v = 30;
            if (t != 1) return false;
            if (!ChamferingArc.CheckString(str)) str = ChamferingArc.DefaultParsingParameter();
            int old_r = 0; int rep = 0;
            ChamferingArc.ParsingString(str, ref old_r, ref rep);
            // Returns false when the clamped count already matches, keeping str as it is.
            if (rep == v) return false;
            str = ChamferingArc.ToParameterString(old_r, v);

            return true;
        }

        /// <summary>
        /// Same flow as ChangeArcR, but for t equal to 2 and the ChamferingArcUn format.
        /// </summary>
        public bool ChangeUnArcR(int v)
        {
            if (t != 2) return false;
            if (!ChamferingArcUn.CheckString(str)) str = ChamferingArcUn.DefaultParsingParameter();
            int old_r = 0; int rep = 0;
            ChamferingArcUn.ParsingString(str, ref old_r, ref rep);
            if (old_r == v) return false;
            str = ChamferingArcUn.ToParameterString(v, rep);

            return true;
        }
        public bool ChangeUnArcNum(int v)
        {
            // Clamps to 1..30 exactly as ChangeArcNum does.
            v = Mathf.Abs(v);
            if (v < 1) v = 1;
            if (v > 30) v = 30;
            if (t != 2) return false;
            if (!ChamferingArcUn.CheckString(str)) str = ChamferingArcUn.DefaultParsingParameter();
            int old_r = 0; int rep = 0;
            ChamferingArcUn.ParsingString(str, ref old_r, ref rep);
            if (rep == v) return false;
            str = ChamferingArcUn.ToParameterString(old_r, v);

            return true;
        }

        /// <summary>
        /// For t equal to 3, replaces the first length and keeps the second as parsed. An
        /// unparsable str is reset first, so the kept value then comes from the default.
        /// </summary>
        public bool ChangeCutPL(int v)
        {
            if (t != 3) return false;
            if (!ChamferingCut.CheckString(str)) str = ChamferingCut.DefaultParsingParameter();
            int pl = 0; int nl = 0;
            ChamferingCut.ParsingString(str, ref pl, ref nl);
            if (pl == v) return false;
            str = ChamferingCut.ToParameterString(v, nl);
            return true;
        }
        /// <summary>
        /// Counterpart of ChangeCutPL that replaces the second length and keeps the first.
        /// </summary>
        public bool ChangeCutNL(int v)
        {
            if (t != 3) return false;
            if (!ChamferingCut.CheckString(str)) str = ChamferingCut.DefaultParsingParameter();
            int pl = 0; int nl = 0;
            ChamferingCut.ParsingString(str, ref pl, ref nl);
            if (nl == v) return false;
            str = ChamferingCut.ToParameterString(pl, v);
            return true;
        }

        /// <summary>
        /// For t equal to 4, same flow as the cut setters but with the ChamferingOrthogonal format.
        /// </summary>
        public bool ChangeOrthogonalPL(int v)
        {
            if (t != 4) return false;
            if (!ChamferingOrthogonal.CheckString(str)) str = ChamferingOrthogonal.DefaultParsingParameter();
            int pl = 0; int nl = 0;
            ChamferingOrthogonal.ParsingString(str, ref pl, ref nl);
            if (pl == v) return false;
            str = ChamferingOrthogonal.ToParameterString(v, nl);
            return true;
        }
        public bool ChangeOrthogonalNL(int v)
        {
            if (t != 4) return false;
            if (!ChamferingOrthogonal.CheckString(str)) str = ChamferingOrthogonal.DefaultParsingParameter();
            int pl = 0; int nl = 0;
            ChamferingOrthogonal.ParsingString(str, ref pl, ref nl);
            if (nl == v) return false;
            str = ChamferingOrthogonal.ToParameterString(pl, v);
            return true;
        }

        /// <summary>
        /// Stores s unchecked; a later per-value setter resets it to the default if the matching
        /// CheckString rejects it.
        /// </summary>
        public void SetChamParameterString(string s)
        {
            str = s;
        }

        /// <summary>
        /// For cut and orthogonal settings, parses two values and writes them back in swapped
        /// order. Every other type is left unchanged.
        /// </summary>
        private void MirrorXPrveNext()
        {
            ChamferingType ct = (ChamferingType)t;
            switch (ct)
            {
                case ChamferingType.cut:
                    int v1 = 0;int v2 = 0;
                    ChamferingCut.ParsingString(str,ref v1,ref v2);
                    str = ChamferingCut.ToParameterString(v2,v1);
                    break;
                case ChamferingType.orthogonal:
                    int v3 = 0;int v4 = 0;
                    ChamferingCut.ParsingString(str,ref v3,ref v4);
                    str = ChamferingCut.ToParameterString(v4,v3);
                    break;
            }
        }
        /// <summary>
        /// 镜像翻转
        /// </summary>
        public void MirrorX( )
        {
            MirrorXPrveNext();
        }
        /// <summary>
        /// 镜像翻转
        /// </summary>
        public void MirrorY()
        {
            // Vertical mirroring applies the same swap as MirrorX.
            MirrorXPrveNext();
            
        }
        /// <summary>
        /// 旋转图形
        /// </summary>
        public void Rotate(Vector2 c,int angle)
        {

        }

    }
    /// <summary>
    /// Pairs two int ids with one chamfer setting; nothing here reads or checks the ids.
    /// </summary>
    [System.Serializable]
    public class DPlaneCustomLineChamfer
    {
        public int id1;
        public int id2;
        public DChamfering chamfer;

        public DPlaneCustomLineChamfer() { }
    }
}
