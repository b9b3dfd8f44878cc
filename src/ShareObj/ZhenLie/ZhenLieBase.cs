/*
 * Holds the settings of a `ZhenLie` layout, a type plus a parameter string, and transforms polygon
 * lists for its items. `Get` creates the rect or ring subclass, and `SetData` stores the inputs
 * and runs `Parsing` through `Init`. Subclasses override `Parsing`, `UpdateParameterString` and
 * the setters, each returning the updated `par`. Mirroring keeps a two-bit state, and `Take`
 * rotates, scales and moves polygons in place for one `DZhenLieItem`.
 */
using Data.Common;
using DG.Tweening;
using DrawObjs;
using System.Collections.Generic;
using UnityEngine;

namespace ShareObj.ZhenLie
{
    public class ZhenLieBase
    {
        public const string key_zhenlie_mirror = "m";
        public int mirror { get; protected set; }
        public ZhenLieType type { get; protected set; }
        public string par { get; protected set; }

        /// <summary>
        /// An unknown type returns null. A known type is returned already parsed.
        /// </summary>
        public static ZhenLieBase Get(ZhenLieType type, string par)
        {
            ZhenLieBase _target = null;
            switch (type)
            {
                case ZhenLieType.rect:
                    _target = new ZhenLieRect();
                    break;
                case ZhenLieType.ring:
                    _target = new ZhenLieRing();
                    break;
            }
            if (_target != null)
            {
                _target.SetData(type, par);
            }
            return _target;
        }
        protected void SetData(ZhenLieType type, string par)
        {
            this.type = type;
            this.par = par;
            Init();
        }

        protected void Init()
        {
            Parsing();
        }

        protected virtual void Parsing()
        {
        }
        protected virtual void UpdateParameterString()
        {

        }
        public virtual void AdaptZoom(float blx, float bly)
        {
        }

        public virtual string Rotate()
        {
            return par;
        }
        /// <summary>
        /// Flips the value-2 bit: 0↔2 and 1↔3, leaving the value-1 bit set by `MirrorY`. Example: 0
        /// then `MirrorX` gives 2, then `MirrorY` gives 3. Values outside 0..3 stay as they are.
        /// </summary>
        public string MirrorX()
        {
            if (mirror == 0)
            {
                mirror = 2;
            }
            else if (mirror == 1)
            {
                mirror = 3;
            }
            else if (mirror == 2)
            {
                mirror = 0;
            }
            else if (mirror == 3)
            {
                mirror = 1;
            }
            // The base `UpdateParameterString` does nothing, so only a subclass override changes
            // the returned `par`.
            UpdateParameterString();
            return par;
        }

        /// <summary>
        /// Flips the value-1 bit: 0↔1 and 2↔3.
        /// </summary>
        public string MirrorY()
        {
            if (mirror == 0)
            {
                mirror = 1;
            }
            else if (mirror == 1)
            {
                mirror = 0;
            }
            else if (mirror == 2)
            {
                mirror = 3;
            }
            else if (mirror == 3)
            {
                mirror = 2;
            }
            UpdateParameterString();
            return par;
        }
        /// <summary>
        /// The base setters ignore `v` and return `par` unchanged.
        /// </summary>
        public virtual string SetRectLie(int v)
        {
            return par;
        }

        public virtual string SetRectHang(int v)
        {
            return par;
        }

        public virtual string SetRectLieMagin(int v)
        {
            return par;
        }

        public virtual string SetRectHangMagin(int v)
        {
            return par;
        }
        public virtual string SetRingR(int v)
        {
            return par;
        }

        public virtual string SetRingNum(int v)
        {
            return par;
        }



        /// <summary>
        /// Returns the first non-null item whose `i` equals `index`. Returns null for a null list
        /// or when nothing matches.
        /// </summary>
        protected DZhenLieItem FindCZhenLieItem(long index, List<DZhenLieItem> item)
        {
            if (item == null)
            {
                return null;
            }
            for (int i = 0; i < item.Count; i++)
            {
                if (item[i] != null)
                {
                    if (item[i].i == index)
                    {
                        return item[i];
                    }
                }
            }
            return null;
        }


        /// <summary>
        /// Changes `pol` in place and returns the same list. It rotates by `a` degrees about
        /// `center`, then scales both axes by `z` percent (150 gives 1.5), then moves. Moving last
        /// keeps the offset itself from being turned or scaled. A `dirx`/`diry` of -1 reverses that
        /// axis's offset.
        /// </summary>
        protected List<List<Vector2>> Take(List<List<Vector2>> pol, Vector2 center, DZhenLieItem data, int dirx, int diry)
        {
            if (data != null)
            {
                Rotate(pol, center, data.a);
                Zoom(pol, center, data.z / 100f, data.z / 100f);
                Move(pol, data.x * dirx, data.y * diry);
            }
            return pol;
        }
        /// <summary>
        /// Adds the offset to every point of every polygon. A null outer or inner list is skipped.
        /// </summary>
        protected static void Move(List<List<Vector2>> target, int x, int y)
        {
            if (target == null)
            {
                return;
            }
            for (int i = 0; i < target.Count; i++)
            {
                Move(target[i], x, y);
            }
        }

        protected static void Move(List<Vector2> target, int x, int y)
        {
            if (target == null)
            {
                return;
            }
            for (int i = 0; i < target.Count; i++)
            {
                target[i] += new Vector2(x, y);
            }
        }
        /// <summary>
        /// An angle of 0 returns at once, leaving the points untouched.
        /// </summary>
        protected static void Rotate(List<List<Vector2>> target, Vector2 center, int a)
        {
            if (target == null)
            {
                return;
            }
            if (a == 0)
            {
                return;
            }
            for (int i = 0; i < target.Count; i++)
            {
                Rotate(target[i], center, a);
            }
        }
        protected static void Rotate(List<Vector2> target, Vector2 center, int a)
        {
            if (target == null)
            {
                return;
            }
            if (a == 0)
            {
                return;
            }
            for (int i = 0; i < target.Count; i++)
            {
                target[i] = Rotate(target[i], center, a);
            }
        }

        /// <summary>
        /// Turns the point's offset from `center` and adds it back, so `center` itself stays fixed.
        /// </summary>
        protected static Vector2 Rotate(Vector2 target, Vector2 center, int a)
        {
            if (a == 0)
            {
                return target;
            }
            return center + GeometryHelper.Rotate(target - center, a);
        }
        /// <summary>
        /// A factor of 1 on both axes returns early without touching the points.
        /// </summary>
        protected static void Zoom(List<List<Vector2>> target, Vector2 c, float blx, float bly)
        {
            if (target == null)
            {
                return;
            }
            if (blx == 1 && bly == 1)
            {
                return;
            }
            for (int i = 0; i < target.Count; i++)
            {
                Zoom(target[i], c, blx, bly);
            }
        }
        protected static void Zoom(List<Vector2> target, Vector2 c, float blx, float bly)
        {
            if (target == null)
            {
                return;
            }
            if (blx == 1 && bly == 1)
            {
                return;
            }
            for (int i = 0; i < target.Count; i++)
            {
                target[i] = Zoom(target[i], c, blx, bly);
            }
        }

        /// <summary>
        /// Scales each axis about `c`. Example: `c` (0, 0), point (10, 20), `blx` 2 and `bly` 0.5
        /// give (20, 10).
        /// </summary>
        protected static Vector2 Zoom(Vector2 target, Vector2 c, float blx, float bly)
        {
            if (blx == 1 && bly == 1)
            {
                return target;
            }
            return new Vector2(c.x + (target.x - c.x) * blx, c.y + (target.y - c.y) * bly);
        }
    }
}
