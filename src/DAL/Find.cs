/*
 * Maps a plane between two parallel house models, a server-side tree of S types and a client-side
 * tree of C types, by walking both trees in lockstep. FindSPlane takes a client CPlane and returns
 * the SPlane at the same position in the server tree. FindCPlane does the reverse, descending from
 * a one-layer house through center lines, rooms and prism collections down to walls, meshes,
 * grounds, ceilings and the cut lines nested inside each plane. Lists are paired by index with
 * their counterparts, so both trees must have the same shape; a null at one position is simply
 * passed over. FindSWall, FindSDWMesh and FindSCutLine are separate lookups within the client tree
 * only, selecting children by ptype or by cut line id.
 */
using System;
using System.Collections.Generic;
using Data.House.Client;
using ServerData;
namespace DAL
{
    /// <summary>
    /// All members are static and keep no state, so each call is an independent traversal.
    /// Recursion depth grows with how deeply planes nest inside one another through their cut lines
    /// and round data.
    /// </summary>
    public class Find
    {
        /// <summary>
        /// Entry point for the client-to-server direction. The house's collections are searched in
        /// a fixed order (lines, rooms, zhuzis, yandaos, baoguans, ditais, hengliang, halfwalls)
        /// and the first non-null result wins. If the same CPlane were reachable from two
        /// collections, the earlier one in this order decides the answer.
        /// </summary>
        public static SPlane FindSPlane(SOneLayerHouse s, COneLayerHouse c, CPlane cplane)
        {
            // Any null argument ends the search with null. A null return therefore means either
            // "not found" or "unusable input", and callers cannot tell which.
            if (s == null)
            {
                return null;
            }
            if (c == null)
            {
                return null;
            }
            if (cplane == null)
            {
                return null;
            }

            SPlane splane = null;
            // Center lines go first, and each one is searched completely (walls, dws, pcs and
            // everything nested in them) before the next collection is tried.
            splane = FindSPlane(s.lines, c.lines, cplane);
            if (splane != null)
            {
                return splane;
            }
            // Rooms are searched only through their ground and ceiling planes.
            splane = FindSPlane(s.rooms, c.rooms, cplane);
            if (splane != null)
            {
                return splane;
            }
            // When the element types of these collections derive from SStraightPrism and
            // CStraightPrism, the calls resolve to the generic prism-list overload, which checks
            // each prism's up face, down face and side lines.
            splane = FindSPlane(s.zhuzis, c.zhuzis, cplane);
            if (splane != null)
            {
                return splane;
            }
            splane = FindSPlane(s.yandaos, c.yandaos, cplane);
            if (splane != null)
            {
                return splane;
            }
            splane = FindSPlane(s.baoguans, c.baoguans, cplane);
            if (splane != null)
            {
                return splane;
            }
            splane = FindSPlane(s.ditais, c.ditais, cplane);
            if (splane != null)
            {
                return splane;
            }
            splane = FindSPlane(s.hengliang, c.hengliang, cplane);
            if (splane != null)
            {
                return splane;
            }
            splane = FindSPlane(s.halfwalls, c.halfwalls, cplane);
            if (splane != null)
            {
                return splane;
            }
            return null;
        }
        /// <summary>
        /// 在CCenterLine中查找CPlane(先序遍历)，直接根据CCenterLine来查找，而不是根据SPlane，所以要求集合完全一样，没有的地方需要补null
        /// </summary>
        /// <param name="s"></param>
        /// <param name="c"></param>
        /// <param name="cplane"></param>
        /// <returns></returns>
        public static SPlane FindSPlane(List<SCenterLine> s, List<CCenterLine> c, CPlane cplane)
        {
            // Pairing is purely positional: s[i] is compared only with c[i]. For example, if the
            // server list is [A, B, C] and the client list drops B to give [A', C'], the count
            // check below rejects the whole list. With [A', null, C'] instead, index 1 yields
            // null, the loop moves on, and C' still pairs with C.
            if (s == null)
            {
                return null;
            }
            if (c == null)
            {
                return null;
            }
            // A size mismatch rejects the whole list without visiting any element. With 3 server
            // and 2 client center lines, the result is null even if the plane sits at index 0.
            if (s.Count != c.Count)
            {
                return null;
            }
            if (cplane == null)
            {
                return null;
            }
            SPlane splane = null;
            // The search is preorder and the first match wins: the loop returns as soon as one
            // pair yields a plane, so later pairs are never visited.
            for (int i = 0; i < s.Count; i++)
            {
                splane = FindSPlane(s[i], c[i], cplane);
                if (splane != null)
                {
                    return splane;
                }
            }
            return null;
        }
        /// <summary>
        /// Same positional pairing and size check as the center-line list, applied to rooms. Each
        /// pair searches its ground, then its ceiling.
        /// </summary>
        public static SPlane FindSPlane(List<SRoom> s, List<CRoom> c, CPlane cplane)
        {
            if (s == null)
            {
                return null;
            }
            if (c == null)
            {
                return null;
            }
            if (s.Count != c.Count)
            {
                return null;
            }
            if (cplane == null)
            {
                return null;
            }
            SPlane splane = null;
            for (int i = 0; i < s.Count; i++)
            {
                splane = FindSPlane(s[i], c[i], cplane);
                if (splane != null)
                {
                    return splane;
                }
            }
            return null;
        }
        /// <summary>
        /// Generic list form for any prism type pair. T1 and T2 are fixed per call, so both lists
        /// hold one kind of prism each. Each index pair is sent to the single-prism overload below.
        /// </summary>
        public static SPlane FindSPlane<T1, T2>(List<T1> s, List<T2> c, CPlane cplane) where T1 : SStraightPrism where T2 : CStraightPrism
        {
            if (s == null)
            {
                return null;
            }
            if (c == null)
            {
                return null;
            }
            if (s.Count != c.Count)
            {
                return null;
            }
            if (cplane == null)
            {
                return null;
            }
            SPlane splane = null;
            for (int i = 0; i < s.Count; i++)
            {
                splane = FindSPlane(s[i], c[i], cplane);
                if (splane != null)
                {
                    return splane;
                }
            }
            return null;
        }
        /// <summary>
        /// Searches one prism in this order: its up face, then its down face, then its side lines.
        /// The faces are passed to FindSPlane_, which tests the face itself and then descends into
        /// its cut lines.
        /// </summary>
        public static SPlane FindSPlane<T1, T2>(T1 s, T2 c, CPlane cplane) where T1 : SStraightPrism where T2 : CStraightPrism
        {
            if (s == null)
            {
                return null;
            }
            if (c == null)
            {
                return null;
            }
            if (cplane == null)
            {
                return null;
            }

            SPlane splane = null;
            splane = FindSPlane_(s.up, c.up, cplane);
            if (splane != null)
            {
                return splane;
            }
            splane = FindSPlane_(s.down, c.down, cplane);
            if (splane != null)
            {
                return splane;
            }
            // Faces are tried before side lines, so a plane reachable from both is reported
            // through the face.
            splane = FindSPlane(s.lines, c.lines, cplane);
            if (splane != null)
            {
                return splane;
            }
            return null;
        }
        /// <summary>
        /// Side lines of a prism, paired by index. A null line on either side yields null for that
        /// index, and the loop continues with the next pair.
        /// </summary>
        public static SPlane FindSPlane(List<SStraightPrismLine> s, List<CStraightPrismLine> c, CPlane cplane)
        {
            if (s == null)
            {
                return null;
            }
            if (c == null)
            {
                return null;
            }
            if (s.Count != c.Count)
            {
                return null;
            }
            if (cplane == null)
            {
                return null;
            }
            SPlane splane = null;
            for (int i = 0; i < s.Count; i++)
            {
                splane = FindSPlane(s[i], c[i], cplane);
                if (splane != null)
                {
                    return splane;
                }
            }
            return null;
        }
        /// <summary>
        /// This overload does not check cplane itself. FindSPlane_ checks it before any comparison,
        /// so a null cplane still returns null.
        /// </summary>
        public static SPlane FindSPlane(SStraightPrismLine s, CStraightPrismLine c, CPlane cplane)
        {
            if (s == null)
            {
                return null;
            }
            if (c == null)
            {
                return null;
            }

            return FindSPlane_(s.plane, c.plane, cplane);
        }
        /// <summary>
        /// Walls of one center line, paired by index. Each pair reduces to a single plane
        /// comparison through the SWall overload.
        /// </summary>
        public static SPlane FindSPlane(List<SWall> s, List<CWall> c, CPlane cplane)
        {
            if (s == null)
            {
                return null;
            }
            if (c == null)
            {
                return null;
            }
            if (s.Count != c.Count)
            {
                return null;
            }
            if (cplane == null)
            {
                return null;
            }
            SPlane splane = null;
            for (int i = 0; i < s.Count; i++)
            {
                splane = FindSPlane(s[i], c[i], cplane);
                if (splane != null)
                {
                    return splane;
                }
            }
            return null;
        }
        /// <summary>
        /// Door/window list of a center line. Each entry is searched only through its meshs list.
        /// </summary>
        public static SPlane FindSPlane(List<SDoorWindow> s, List<CDoorWindow> c, CPlane cplane)
        {
            if (s == null)
            {
                return null;
            }
            if (c == null)
            {
                return null;
            }
            if (s.Count != c.Count)
            {
                return null;
            }
            if (cplane == null)
            {
                return null;
            }
            SPlane splane = null;
            for (int i = 0; i < s.Count; i++)
            {
                splane = FindSPlane(s[i], c[i], cplane);
                if (splane != null)
                {
                    return splane;
                }
            }
            return null;
        }
        /// <summary>
        /// Same scheme for the pcs collection. A window pc, like a door/window, is searched only
        /// through its meshs.
        /// </summary>
        public static SPlane FindSPlane(List<SWindowPC> s, List<CWindowPC> c, CPlane cplane)
        {
            if (s == null)
            {
                return null;
            }
            if (c == null)
            {
                return null;
            }
            if (s.Count != c.Count)
            {
                return null;
            }
            if (cplane == null)
            {
                return null;
            }
            SPlane splane = null;
            for (int i = 0; i < s.Count; i++)
            {
                splane = FindSPlane(s[i], c[i], cplane);
                if (splane != null)
                {
                    return splane;
                }
            }
            return null;
        }
        /// <summary>
        /// Meshes of one door/window or window pc. Each mesh is treated as a plane by the SDWMesh
        /// overload.
        /// </summary>
        public static SPlane FindSPlane(List<SDWMesh> s, List<CDWMesh> c, CPlane cplane)
        {
            if (s == null)
            {
                return null;
            }
            if (c == null)
            {
                return null;
            }
            if (s.Count != c.Count)
            {
                return null;
            }
            if (cplane == null)
            {
                return null;
            }
            SPlane splane = null;
            for (int i = 0; i < s.Count; i++)
            {
                splane = FindSPlane(s[i], c[i], cplane);
                if (splane != null)
                {
                    return splane;
                }
            }
            return null;
        }
        /// <summary>
        /// Cut lines of a plane (its ls list). This is the recursion step back into nested planes,
        /// because each cut line leads through its round data to another plane. Server and client
        /// cut lists must be the same length, so one extra cut on either side hides every plane
        /// nested below this one.
        /// </summary>
        public static SPlane FindSPlane(List<SCutLine> s, List<CPlaneCustomCutLine> c, CPlane cplane)
        {
            if (s == null)
            {
                return null;
            }
            if (c == null)
            {
                return null;
            }
            if (s.Count != c.Count)
            {
                return null;
            }
            if (cplane == null)
            {
                return null;
            }
            SPlane splane = null;
            for (int i = 0; i < s.Count; i++)
            {
                splane = FindSPlane(s[i], c[i], cplane);
                if (splane != null)
                {
                    return splane;
                }
            }
            return null;
        }
        /// <summary>
        /// Within a center line the order is walls, then dws, then pcs. A match in a wall ends the
        /// search before any door or window is examined.
        /// </summary>
        public static SPlane FindSPlane(SCenterLine s, CCenterLine c, CPlane cplane)
        {
            if (s == null)
            {
                return null;
            }
            if (c == null)
            {
                return null;
            }
            if (cplane == null)
            {
                return null;
            }

            SPlane splane = null;
            splane = FindSPlane(s.walls, c.walls, cplane);
            if (splane != null)
            {
                return splane;
            }
            splane = FindSPlane(s.dws, c.dws, cplane);
            if (splane != null)
            {
                return splane;
            }
            splane = FindSPlane(s.pcs, c.pcs, cplane);
            if (splane != null)
            {
                return splane;
            }
            return null;
        }
        /// <summary>
        /// A room contributes only its ground and ceiling, and the ground is checked first.
        /// </summary>
        public static SPlane FindSPlane(SRoom s, CRoom c, CPlane cplane)
        {
            if (s == null)
            {
                return null;
            }
            if (c == null)
            {
                return null;
            }
            if (cplane == null)
            {
                return null;
            }

            SPlane splane = null;
            splane = FindSPlane(s.ground, c.ground, cplane);
            if (splane != null)
            {
                return splane;
            }
            splane = FindSPlane(s.ceiling, c.ceiling, cplane);
            if (splane != null)
            {
                return splane;
            }
            return null;
        }
        /// <summary>
        /// A door/window has no plane of its own in this search; only its meshs are visited.
        /// </summary>
        public static SPlane FindSPlane(SDoorWindow s, CDoorWindow c, CPlane cplane)
        {
            if (s == null)
            {
                return null;
            }
            if (c == null)
            {
                return null;
            }
            if (cplane == null)
            {
                return null;
            }
            if (s == null)
            {
                return null;
            }
            if (c == null)
            {
                return null;
            }
            if (cplane == null)
            {
                return null;
            }

            SPlane splane = null;
            splane = FindSPlane(s.meshs, c.meshs, cplane);
            if (splane != null)
            {
                return splane;
            }
            return null;
        }
        /// <summary>
        /// Window pcs are handled exactly like door/windows: only the meshs list is searched.
        /// </summary>
        public static SPlane FindSPlane(SWindowPC s, CWindowPC c, CPlane cplane)
        {
            if (s == null)
            {
                return null;
            }
            if (c == null)
            {
                return null;
            }
            if (cplane == null)
            {
                return null;
            }

            SPlane splane = null;
            splane = FindSPlane(s.meshs, c.meshs, cplane);
            if (splane != null)
            {
                return splane;
            }
            return null;
        }
        /// <summary>
        /// A cut line leads only to its round data; nothing on the cut line itself is compared.
        /// </summary>
        public static SPlane FindSPlane(SCutLine s, CPlaneCustomCutLine c, CPlane cplane)
        {
            if (s == null)
            {
                return null;
            }
            if (c == null)
            {
                return null;
            }
            if (cplane == null)
            {
                return null;
            }

            SPlane splane = null;
            splane = FindSPlane(s.round, c.round, cplane);
            if (splane != null)
            {
                return splane;
            }
            return null;
        }
        /// <summary>
        /// Round data wraps one nested plane. FindSPlane_ tests that plane and continues into its
        /// own cut lines, which lets the search reach any depth of nesting.
        /// </summary>
        public static SPlane FindSPlane(SRoundData s, CRoundData c, CPlane cplane)
        {
            if (s == null)
            {
                return null;
            }
            if (c == null)
            {
                return null;
            }
            if (cplane == null)
            {
                return null;
            }

            SPlane splane = null;
            splane = FindSPlane_(s.plane, c.plane, cplane);
            if (splane != null)
            {
                return splane;
            }
            return null;
        }
        /// <summary>
        /// Walls, meshes, grounds and ceilings are all accepted by FindSPlane_ as planes. These
        /// four overloads give the callers above a matching overload for each element type, and
        /// they add no null checks of their own; FindSPlane_ supplies those.
        /// </summary>
        public static SPlane FindSPlane(SWall s, CWall c, CPlane cplane)
        {
            return FindSPlane_(s, c, cplane);
        }
        public static SPlane FindSPlane(SDWMesh s, CDWMesh c, CPlane cplane)
        {
            return FindSPlane_(s, c, cplane);
        }
        public static SPlane FindSPlane(SGround s, CGround c, CPlane cplane)
        {
            return FindSPlane_(s, c, cplane);
        }
        public static SPlane FindSPlane(SCeiling s, CCeiling c, CPlane cplane)
        {
            return FindSPlane_(s, c, cplane);
        }
        /// <summary>
        /// Core test for the client-to-server direction. A node matches when cplane == c; for a
        /// class without an overloaded operator, that means the same instance. There is no meshid
        /// fallback here, unlike FindCPlane_. On a match, the server node at the same position is
        /// returned; otherwise the search continues into the pair of cut-line lists.
        /// </summary>
        public static SPlane FindSPlane_(SPlane s, CPlane c, CPlane cplane)
        {
            if (s == null)
            {
                return null;
            }
            if (c == null)
            {
                return null;
            }
            if (cplane == null)
            {
                return null;
            }
            // The node itself is checked before its children, which makes the traversal preorder:
            // a plane is reported before any plane nested in its cut lines.
            if (cplane == c)
            {
                return s;
            }

            SPlane splane = null;
            splane = FindSPlane(s.ls, c.ls, cplane);
            if (splane != null)
            {
                return splane;
            }
            return null;
        }

        /// <summary>
        /// Mirror of the house-level FindSPlane for the server-to-client direction. It uses the
        /// same collection order, takes the client argument first, and returns the client node
        /// paired with the given server plane.
        /// </summary>
        public static CPlane FindCPlane(COneLayerHouse c, SOneLayerHouse s, SPlane splane)
        {
            if (s == null)
            {
                return null;
            }
            if (c == null)
            {
                return null;
            }
            if (splane == null)
            {
                return null;
            }

            CPlane cplane = null;
            cplane = FindCPlane(c.lines, s.lines, splane);
            if (cplane != null)
            {
                return cplane;
            }
            cplane = FindCPlane(c.rooms, s.rooms, splane);
            if (cplane != null)
            {
                return cplane;
            }
            cplane = FindCPlane(c.zhuzis, s.zhuzis, splane);
            if (cplane != null)
            {
                return cplane;
            }
            cplane = FindCPlane(c.yandaos, s.yandaos, splane);
            if (cplane != null)
            {
                return cplane;
            }
            cplane = FindCPlane(c.baoguans, s.baoguans, splane);
            if (cplane != null)
            {
                return cplane;
            }
            cplane = FindCPlane(c.ditais, s.ditais, splane);
            if (cplane != null)
            {
                return cplane;
            }
            cplane = FindCPlane(c.hengliang, s.hengliang, splane);
            if (cplane != null)
            {
                return cplane;
            }
            cplane = FindCPlane(c.halfwalls, s.halfwalls, splane);
            if (cplane != null)
            {
                return cplane;
            }
            return null;
        }
        /// <summary>
        /// Same index pairing and size rule as in the server direction. Here the count check runs
        /// before the splane null check, but either failure returns null.
        /// </summary>
        public static CPlane FindCPlane(List<CCenterLine> c, List<SCenterLine> s, SPlane splane)
        {
            if (s == null)
            {
                return null;
            }
            if (c == null)
            {
                return null;
            }
            if (s.Count != c.Count)
            {
                return null;
            }
            if (splane == null)
            {
                return null;
            }
            CPlane cplane = null;
            for (int i = 0; i < s.Count; i++)
            {
                cplane = FindCPlane(c[i], s[i], splane);
                if (cplane != null)
                {
                    return cplane;
                }
            }
            return null;
        }
        /// <summary>
        /// Rooms list, client first. Each pair searches its ground, then its ceiling.
        /// </summary>
        public static CPlane FindCPlane(List<CRoom> c, List<SRoom> s, SPlane splane)
        {
            if (s == null)
            {
                return null;
            }
            if (c == null)
            {
                return null;
            }
            if (s.Count != c.Count)
            {
                return null;
            }
            if (splane == null)
            {
                return null;
            }
            CPlane cplane = null;
            for (int i = 0; i < s.Count; i++)
            {
                cplane = FindCPlane(c[i], s[i], splane);
                if (cplane != null)
                {
                    return cplane;
                }
            }
            return null;
        }
        /// <summary>
        /// Generic prism list, client types first. Each pair goes to the single-prism FindCPlane,
        /// which tries up, then down, then the side lines.
        /// </summary>
        public static CPlane FindCPlane<T1, T2>(List<T1> c, List<T2> s, SPlane splane) where T1 : CStraightPrism where T2 : SStraightPrism
        {
            if (s == null)
            {
                return null;
            }
            if (c == null)
            {
                return null;
            }
            if (s.Count != c.Count)
            {
                return null;
            }
            if (splane == null)
            {
                return null;
            }
            CPlane cplane = null;
            for (int i = 0; i < s.Count; i++)
            {
                cplane = FindCPlane(c[i], s[i], splane);
                if (cplane != null)
                {
                    return cplane;
                }
            }
            return null;
        }
        /// <summary>
        /// Side lines of a prism. Null entries on either side are skipped through the single-line
        /// overload.
        /// </summary>
        public static CPlane FindCPlane(List<CStraightPrismLine> c, List<SStraightPrismLine> s, SPlane splane)
        {
            if (s == null)
            {
                return null;
            }
            if (c == null)
            {
                return null;
            }
            if (s.Count != c.Count)
            {
                return null;
            }
            if (splane == null)
            {
                return null;
            }
            CPlane cplane = null;
            for (int i = 0; i < s.Count; i++)
            {
                cplane = FindCPlane(c[i], s[i], splane);
                if (cplane != null)
                {
                    return cplane;
                }
            }
            return null;
        }
        /// <summary>
        /// Walls of a center line. Each pair reduces to FindCPlane_ on the wall treated as a plane.
        /// </summary>
        public static CPlane FindCPlane(List<CWall> c, List<SWall> s, SPlane splane)
        {
            if (s == null)
            {
                return null;
            }
            if (c == null)
            {
                return null;
            }
            if (s.Count != c.Count)
            {
                return null;
            }
            if (splane == null)
            {
                return null;
            }
            CPlane cplane = null;
            for (int i = 0; i < s.Count; i++)
            {
                cplane = FindCPlane(c[i], s[i], splane);
                if (cplane != null)
                {
                    return cplane;
                }
            }
            return null;
        }
        /// <summary>
        /// Door/windows of a center line, searched through their meshs.
        /// </summary>
        public static CPlane FindCPlane(List<CDoorWindow> c, List<SDoorWindow> s, SPlane splane)
        {
            if (s == null)
            {
                return null;
            }
            if (c == null)
            {
                return null;
            }
            if (s.Count != c.Count)
            {
                return null;
            }
            if (splane == null)
            {
                return null;
            }
            CPlane cplane = null;
            for (int i = 0; i < s.Count; i++)
            {
                cplane = FindCPlane(c[i], s[i], splane);
                if (cplane != null)
                {
                    return cplane;
                }
            }
            return null;
        }
        public static CPlane FindCPlane(List<CWindowPC> c, List<SWindowPC> s, SPlane splane)
        {
            if (s == null)
            {
                return null;
            }
            if (c == null)
            {
                return null;
            }
            if (s.Count != c.Count)
            {
                return null;
            }
            if (splane == null)
            {
                return null;
            }
            CPlane cplane = null;
            for (int i = 0; i < s.Count; i++)
            {
                cplane = FindCPlane(c[i], s[i], splane);
                if (cplane != null)
                {
                    return cplane;
                }
            }
            return null;
        }
        /// <summary>
        /// Meshes of a door/window or window pc, each compared as a plane.
        /// </summary>
        public static CPlane FindCPlane(List<CDWMesh> c, List<SDWMesh> s, SPlane splane)
        {
            if (s == null)
            {
                return null;
            }
            if (c == null)
            {
                return null;
            }
            if (s.Count != c.Count)
            {
                return null;
            }
            if (splane == null)
            {
                return null;
            }
            CPlane cplane = null;
            for (int i = 0; i < s.Count; i++)
            {
                cplane = FindCPlane(c[i], s[i], splane);
                if (cplane != null)
                {
                    return cplane;
                }
            }
            return null;
        }
        /// <summary>
        /// Recursion step into nested planes for this direction. A length mismatch between the cut
        /// lists blocks every plane below this one.
        /// </summary>
        public static CPlane FindCPlane(List<CPlaneCustomCutLine> c, List<SCutLine> s, SPlane splane)
        {
            if (s == null)
            {
                return null;
            }
            if (c == null)
            {
                return null;
            }
            if (s.Count != c.Count)
            {
                return null;
            }
            if (splane == null)
            {
                return null;
            }
            CPlane cplane = null;
            for (int i = 0; i < s.Count; i++)
            {
                cplane = FindCPlane(c[i], s[i], splane);
                if (cplane != null)
                {
                    return cplane;
                }
            }
            return null;
        }
        /// <summary>
        /// Uses the same walls, dws, pcs order as FindSPlane, so both directions visit nodes in the
        /// same sequence when the two trees are aligned.
        /// </summary>
        public static CPlane FindCPlane(CCenterLine c, SCenterLine s, SPlane splane)
        {
            if (s == null)
            {
                return null;
            }
            if (c == null)
            {
                return null;
            }
            if (splane == null)
            {
                return null;
            }

            CPlane cplane = null;
            cplane = FindCPlane(c.walls, s.walls, splane);
            if (cplane != null)
            {
                return cplane;
            }
            cplane = FindCPlane(c.dws, s.dws, splane);
            if (cplane != null)
            {
                return cplane;
            }
            cplane = FindCPlane(c.pcs, s.pcs, splane);
            if (cplane != null)
            {
                return cplane;
            }
            return null;
        }
        /// <summary>
        /// Ground first, then ceiling, as in the server direction.
        /// </summary>
        public static CPlane FindCPlane(CRoom c, SRoom s, SPlane splane)
        {
            if (s == null)
            {
                return null;
            }
            if (c == null)
            {
                return null;
            }
            if (splane == null)
            {
                return null;
            }

            CPlane cplane = null;
            cplane = FindCPlane(c.ground, s.ground, splane);
            if (cplane != null)
            {
                return cplane;
            }
            cplane = FindCPlane(c.ceiling, s.ceiling, splane);
            if (cplane != null)
            {
                return cplane;
            }
            return null;
        }
        /// <summary>
        /// Tries up, then down, then the side lines, matching the order used in the server
        /// direction.
        /// </summary>
        public static CPlane FindCPlane<T1, T2>(T1 c, T2 s, SPlane splane) where T1 : CStraightPrism where T2 : SStraightPrism
        {
            if (s == null)
            {
                return null;
            }
            if (c == null)
            {
                return null;
            }
            if (splane == null)
            {
                return null;
            }

            CPlane cplane = null;
            cplane = FindCPlane_(c.up, s.up, splane);
            if (cplane != null)
            {
                return cplane;
            }
            cplane = FindCPlane_(c.down, s.down, splane);
            if (cplane != null)
            {
                return cplane;
            }
            cplane = FindCPlane(c.lines, s.lines, splane);
            if (cplane != null)
            {
                return cplane;
            }
            return null;
        }
        /// <summary>
        /// Only the meshs of the door/window are searched.
        /// </summary>
        public static CPlane FindCPlane(CDoorWindow c, SDoorWindow s, SPlane splane)
        {
            if (s == null)
            {
                return null;
            }
            if (c == null)
            {
                return null;
            }
            if (splane == null)
            {
                return null;
            }
            if (s == null)
            {
                return null;
            }
            if (c == null)
            {
                return null;
            }
            if (splane == null)
            {
                return null;
            }

            CPlane cplane = null;
            cplane = FindCPlane(c.meshs, s.meshs, splane);
            if (cplane != null)
            {
                return cplane;
            }
            return null;
        }
        public static CPlane FindCPlane(CWindowPC c, SWindowPC s, SPlane splane)
        {
            if (s == null)
            {
                return null;
            }
            if (c == null)
            {
                return null;
            }
            if (splane == null)
            {
                return null;
            }

            CPlane cplane = null;
            cplane = FindCPlane(c.meshs, s.meshs, splane);
            if (cplane != null)
            {
                return cplane;
            }
            return null;
        }
        /// <summary>
        /// Only the round data of the cut line is followed.
        /// </summary>
        public static CPlane FindCPlane(CPlaneCustomCutLine c, SCutLine s, SPlane splane)
        {
            if (s == null)
            {
                return null;
            }
            if (c == null)
            {
                return null;
            }
            if (splane == null)
            {
                return null;
            }

            CPlane cplane = null;
            cplane = FindCPlane(c.round, s.round, splane);
            if (cplane != null)
            {
                return cplane;
            }
            return null;
        }
        /// <summary>
        /// Continues through the wrapped plane, which tests itself and then its own cut lines.
        /// </summary>
        public static CPlane FindCPlane(CRoundData c, SRoundData s, SPlane splane)
        {
            if (s == null)
            {
                return null;
            }
            if (c == null)
            {
                return null;
            }
            if (splane == null)
            {
                return null;
            }

            CPlane cplane = null;
            cplane = FindCPlane_(c.plane, s.plane, splane);
            if (cplane != null)
            {
                return cplane;
            }
            return null;
        }
        /// <summary>
        /// As in the server direction, there is no splane null check here; FindCPlane_ performs it.
        /// </summary>
        public static CPlane FindCPlane(CStraightPrismLine c, SStraightPrismLine s, SPlane splane)
        {
            if (s == null)
            {
                return null;
            }
            if (c == null)
            {
                return null;
            }
            return FindCPlane_(c.plane, s.plane, splane);
        }
        /// <summary>
        /// Four thin wrappers that give the list loops an overload for each element type. All
        /// checks happen in FindCPlane_.
        /// </summary>
        public static CPlane FindCPlane(CWall c, SWall s, SPlane splane)
        {
            return FindCPlane_(c, s, splane);
        }
        public static CPlane FindCPlane(CDWMesh c, SDWMesh s, SPlane splane)
        {
            return FindCPlane_(c, s, splane);
        }
        public static CPlane FindCPlane(CGround c, SGround s, SPlane splane)
        {
            return FindCPlane_(c, s, splane);
        }
        public static CPlane FindCPlane(CCeiling c, SCeiling s, SPlane splane)
        {
            return FindCPlane_(c, s, splane);
        }
        /// <summary>
        /// Core test for the server-to-client direction. A server node matches when it is the same
        /// instance as splane or when the two share a meshid. This lets a separately built SPlane
        /// carrying the right meshid still find its client counterpart: with splane.meshid 7 and a
        /// different instance s whose meshid is also 7, c is returned.
        /// </summary>
        public static CPlane FindCPlane_(CPlane c, SPlane s, SPlane splane)
        {
            if (s == null)
            {
                return null;
            }
            if (c == null)
            {
                return null;
            }
            if (splane == null)
            {
                return null;
            }
            // Because matching stops at the first hit in preorder, if two server planes share a
            // meshid, the client node paired with the earlier one is returned, even when the
            // caller's splane is the later instance.
            if (splane == s || splane.meshid == s.meshid)
            {
                return c;
            }

            CPlane cplane = null;
            // With no match at this node, the nested cut lines are searched next, still pairing
            // client and server by index.
            cplane = FindCPlane(c.ls, s.ls, splane);
            if (cplane != null)
            {
                return cplane;
            }
            return null;
        }
        /// <summary>
        /// 根据CCenterLine的type类型来查找对应的CWall，减少一个SCenterLine
        /// </summary>
        /// <param name="l"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static CWall FindSWall(CCenterLine l, WallRoundPlaneType type)
        {
            // Scans the client center line's walls in order and returns the first non-null wall
            // whose ptype equals the enum value cast to int. Null entries are skipped, and if
            // several walls share the ptype, the earliest is returned. No server object is
            // involved in this lookup.
            if (l == null)
            {
                return null;
            }
            for (int i = 0; i < l.walls.Count; i++)
            {
                if (l.walls[i] != null && l.walls[i].ptype == (int)type)
                {
                    return l.walls[i];
                }
            }
            return null;
        }
        /// <summary>
        /// Same first-match scan over a door/window's meshs, comparing ptype with the
        /// DoorWindowRoundPlaneType value cast to int.
        /// </summary>
        public static CDWMesh FindSDWMesh(CDoorWindow dw, DoorWindowRoundPlaneType type)
        {
            if (dw == null)
            {
                return null;
            }
            for (int i = 0; i < dw.meshs.Count; i++)
            {
                if (dw.meshs[i] != null && dw.meshs[i].ptype == (int)type)
                {
                    return dw.meshs[i];
                }
            }
            return null;
        }
        /// <summary>
        /// Identical logic for a window pc's meshs; the two overloads differ only in the container
        /// type.
        /// </summary>
        public static CDWMesh FindSDWMesh(CWindowPC dw, DoorWindowRoundPlaneType type)
        {
            if (dw == null)
            {
                return null;
            }
            for (int i = 0; i < dw.meshs.Count; i++)
            {
                if (dw.meshs[i] != null && dw.meshs[i].ptype == (int)type)
                {
                    return dw.meshs[i];
                }
            }
            return null;
        }


        /// <summary>
        /// 根据CCustomLine查找CPlaneCustomCutLine
        /// </summary>
        /// <param name="data"></param>
        /// <param name="lines"></param>
        /// <returns></returns>
        public static List<CPlaneCustomCutLine> FindSCutLine(CPlane data, List<CCustomLine> lines)
        {
            // Returns a new list that is empty, not null, when lines is null. Results follow the
            // order of lines. Null lines and lines without a matching cut line are dropped, so the
            // output can be shorter than the input. Two lines with the same line_id add the same
            // cut line twice: for ids 3, 5, 3 where only 3 exists in data.ls, the result is [cut3,
            // cut3].
            List<CPlaneCustomCutLine> meshs = new List<CPlaneCustomCutLine>();
            if (lines == null)
            {
                return meshs;
            }
            for (int i = 0; i < lines.Count; i++)
            {
                CCustomLine line = lines[i];
                if (line == null)
                {
                    continue;
                }
                // A null data is handled by the single-id overload, which returns null for every
                // line, so the result is an empty list.
                CPlaneCustomCutLine pc = FindSCutLine(data, line.line_id);
                if (pc != null)
                {
                    meshs.Add(pc);
                }
            }
            return meshs;
        }
        /// <summary>
        /// 根据CCustomLine的line_id来查找CPlaneCustomCutLine的cut_line_id，二者的ID是对应的
        /// </summary>
        /// <param name="data"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static CPlaneCustomCutLine FindSCutLine(CPlane data, int id)
        {
            // Linear scan of data.ls. Null entries are skipped, and the first cut line with a
            // matching cut_line_id is returned, so later duplicates are never reached. Returns
            // null when data or its ls is null, or when no id matches.
            if (data == null)
            {
                return null;
            }
            List<CPlaneCustomCutLine> ls = data.ls;
            if (ls == null)
            {
                return null;
            }
            for (int i = 0; i < ls.Count; i++)
            {
                CPlaneCustomCutLine pc = ls[i];
                if (pc != null && pc.cut_line_id == id)
                {
                    return pc;
                }
            }
            return null;
        }
    }
}
