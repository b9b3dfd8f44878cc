using System.Collections.Generic;
using Data.Common;
using Data.Info;
using UnityEngine;

namespace ShareObj.ZhenLie
{
    /// <summary>
    /// 环形阵列: n copies turned in equal steps about a point r below the shape's centre, so the
    /// first copy is the shape itself; mirror 2 turns them clockwise. par is "m=..,r=..,n=..".
    /// </summary>
    public class ZhenLieRing : ZhenLieBase
    {
        public const string key_r = "r";
        public const string key_n = "n";

        public int r { get; protected set; }
        public int n { get; protected set; } = 1;

        public static string ToParameterString(int mirror, int r, int n)
        {
            return key_zhenlie_mirror + "=" + mirror + "," + key_r + "=" + r + "," + key_n + "=" + n;
        }

        /// <summary>
        /// Missing or unreadable values read as mirror 0, radius 0 and one copy.
        /// </summary>
        public static void ParsingString(string par, out int mirror, out int r, out int n)
        {
            var maps = StringHelper.GetMaps(par ?? "");
            mirror = ZhenLieRect.Read(maps, key_zhenlie_mirror, 0);
            r = ZhenLieRect.Read(maps, key_r, 0);
            n = Mathf.Max(1, ZhenLieRect.Read(maps, key_n, 1));
        }

        protected override void Parsing()
        {
            ParsingString(par, out int m, out int rr, out int nn);
            mirror = m; r = rr; n = nn;
        }

        protected override void UpdateParameterString()
        {
            par = ToParameterString(mirror, r, n);
        }

        public override void AdaptZoom(float blx, float bly)
        {
            r = Mathf.RoundToInt(r * Mathf.Min(blx, bly));
            UpdateParameterString();
        }

        public override string SetRingR(int v) { r = v; UpdateParameterString(); return par; }
        public override string SetRingNum(int v) { n = Mathf.Max(1, v); UpdateParameterString(); return par; }

        public List<ZhenLieItemInfo> GetZhenLieItems(ZhenLieInfo belong, Vector2 center, List<List<Vector2>> polygon,
            List<DZhenLieItem> ims, bool contains_hide = true)
        {
            var items = new List<ZhenLieItemInfo>();
            if (polygon == null) return items;
            int dir = (mirror & 2) != 0 ? -1 : 1;
            Vector2 pivot = center + new Vector2(0, -r);
            for (int k = 0; k < n; k++)
            {
                float angle = dir * 360f * k / n;
                Vector2 c = pivot + GeometryHelper.Rotate(center - pivot, angle);
                items.Add(CreateItem(belong, k, ims, center, polygon, c - center, angle, 1, 1));
            }
            return items;
        }

        /// <summary>
        /// A copy of polygon moved by d and turned by angle about its moved centre, then by the
        /// stored edit of this index, if any: offset (x, y) along dirx and diry, extra turn a and
        /// size z percent.
        /// </summary>
        internal static ZhenLieItemInfo CreateItem(ZhenLieInfo belong, long index, List<DZhenLieItem> ims, Vector2 center,
            List<List<Vector2>> polygon, Vector2 d, float angle, int dirx, int diry)
        {
            DZhenLieItem data = null;
            if (ims != null)
            {
                for (int i = 0; i < ims.Count; i++)
                {
                    if (ims[i] != null && ims[i].i == index) { data = ims[i]; break; }
                }
            }
            float zoom = 1f;
            if (data != null)
            {
                d += new Vector2(data.x * dirx, data.y * diry);
                angle += data.a;
                zoom = data.z / 100f;
            }
            Vector2 c = center + d;
            var pol = new List<List<Vector2>>();
            for (int i = 0; i < polygon.Count; i++)
            {
                if (polygon[i] == null) continue;
                var ring = new List<Vector2>(polygon[i].Count);
                for (int j = 0; j < polygon[i].Count; j++)
                {
                    ring.Add(c + GeometryHelper.Rotate((polygon[i][j] - center) * zoom, angle));
                }
                pol.Add(ring);
            }
            return new ZhenLieItemInfo(belong, index, data, c, pol, dirx, diry);
        }
    }
}
