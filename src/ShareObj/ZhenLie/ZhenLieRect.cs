using System.Collections.Generic;
using Data.Common;
using Data.Info;
using UnityEngine;

namespace ShareObj.ZhenLie
{
    /// <summary>
    /// 矩形阵列: lie columns by hang rows of copies, lie_magin and hang_magin apart. The first copy
    /// is the shape itself; the others run right and up, or left and down where mirror says so
    /// (2 flips x, 1 flips y). par is "m=..,l=..,h=..,lm=..,hm=..".
    /// </summary>
    public class ZhenLieRect : ZhenLieBase
    {
        public const string key_lie = "l";
        public const string key_hang = "h";
        public const string key_lie_magin = "lm";
        public const string key_hang_magin = "hm";

        public int lie { get; protected set; } = 1;
        public int hang { get; protected set; } = 1;
        public int lie_magin { get; protected set; }
        public int hang_magin { get; protected set; }

        public static string ToParameterString(int mirror, int lie, int hang, int lie_magin, int hang_magin)
        {
            return key_zhenlie_mirror + "=" + mirror + "," + key_lie + "=" + lie + "," + key_hang + "=" + hang + ","
                + key_lie_magin + "=" + lie_magin + "," + key_hang_magin + "=" + hang_magin;
        }

        /// <summary>
        /// Missing or unreadable values read as mirror 0, one column, one row, no margins.
        /// </summary>
        public static void ParsingString(string par, out int mirror, out int lie, out int hang, out int lie_magin, out int hang_magin)
        {
            var maps = StringHelper.GetMaps(par ?? "");
            mirror = Read(maps, key_zhenlie_mirror, 0);
            lie = Mathf.Max(1, Read(maps, key_lie, 1));
            hang = Mathf.Max(1, Read(maps, key_hang, 1));
            lie_magin = Read(maps, key_lie_magin, 0);
            hang_magin = Read(maps, key_hang_magin, 0);
        }

        internal static int Read(Dictionary<string, string> maps, string key, int def)
        {
            if (maps.TryGetValue(key, out string s) && int.TryParse(s, out int v)) return v;
            return def;
        }

        protected override void Parsing()
        {
            ParsingString(par, out int m, out int l, out int h, out int lm, out int hm);
            mirror = m; lie = l; hang = h; lie_magin = lm; hang_magin = hm;
        }

        protected override void UpdateParameterString()
        {
            par = ToParameterString(mirror, lie, hang, lie_magin, hang_magin);
        }

        public override void AdaptZoom(float blx, float bly)
        {
            lie_magin = Mathf.RoundToInt(lie_magin * blx);
            hang_magin = Mathf.RoundToInt(hang_magin * bly);
            UpdateParameterString();
        }

        /// <summary>
        /// A quarter turn: columns become rows.
        /// </summary>
        public override string Rotate()
        {
            int l = lie, lm = lie_magin;
            lie = hang; lie_magin = hang_magin;
            hang = l; hang_magin = lm;
            UpdateParameterString();
            return par;
        }

        public override string SetRectLie(int v) { lie = Mathf.Max(1, v); UpdateParameterString(); return par; }
        public override string SetRectHang(int v) { hang = Mathf.Max(1, v); UpdateParameterString(); return par; }
        public override string SetRectLieMagin(int v) { lie_magin = v; UpdateParameterString(); return par; }
        public override string SetRectHangMagin(int v) { hang_magin = v; UpdateParameterString(); return par; }

        /// <summary>
        /// One item per cell, index row * lie + column; copy i sits (x_length + lie_magin) per
        /// column and (y_length + hang_magin) per row from the shape, moved further by its own
        /// stored edit in ims. Hidden copies are kept; readers drop them.
        /// </summary>
        public List<ZhenLieItemInfo> GetZhenLieItems(ZhenLieInfo belong, Vector2 center, List<List<Vector2>> polygon,
            List<DZhenLieItem> ims, int x_length, int y_length, bool contains_hide = true)
        {
            var items = new List<ZhenLieItemInfo>();
            if (polygon == null) return items;
            int dirx = (mirror & 2) != 0 ? -1 : 1;
            int diry = (mirror & 1) != 0 ? -1 : 1;
            for (int j = 0; j < hang; j++)
            {
                for (int i = 0; i < lie; i++)
                {
                    long index = j * lie + i;
                    Vector2 d = new Vector2(dirx * i * (x_length + lie_magin), diry * j * (y_length + hang_magin));
                    items.Add(ZhenLieRing.CreateItem(belong, index, ims, center, polygon, d, 0, dirx, diry));
                }
            }
            return items;
        }
    }
}
