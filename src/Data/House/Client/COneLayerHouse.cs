/*
 * Holds one floor of a house model as separate lists of centre-line walls, rooms and the CZhuZi,
 * CYanDao, CBaoGuan, CDiTai, CHengLiang and CHalfWall elements, plus the floor height. The typed
 * Add and Delete overloads forward to inherited generic helpers. Adding a centre line first gives
 * it a fresh id built from the ids already in lines. Rooms refer to centre lines through the ids
 * in their cl_ids, so Replace adds the new lines before it rewrites those ids and deletes the old
 * line. The texture, component and id walks visit every list in one fixed order, and
 * SetLayerHeight rescales the prism-based elements to a new height.
 */
using System.Collections.Generic;
using UnityEngine;
using Data.Common;

namespace Data.House.Client
{
    /// <summary>
    /// Overrides the DBase texture, component and id walks, but none of the overrides here call the
    /// base versions.
    /// </summary>
    public class COneLayerHouse : DBase
    {
        public int layer;//楼层，一楼时为1，地下一楼为-1，只能大于等于1或者小于等于-1
        public List<CCenterLine> lines;// 中心线墙面
        /// <summary>
        /// Each room refers to its walls by centre-line id in cl_ids, which Replace rewrites when
        /// one line is replaced by several new ones.
        /// </summary>
        public List<CRoom> rooms;// 顶点墙面
        public List<CZhuZi> zhuzis;
        public List<CYanDao> yandaos;
        public List<CBaoGuan> baoguans;
        public List<CDiTai> ditais;
        public List<CHengLiang> hengliang;
        public List<CHalfWall> halfwalls;
        /// <summary>
        /// Defaults to 2800. SetLayerHeight refuses a zero value, both here and as the target,
        /// because this value is the divisor of its scale ratio.
        /// </summary>
        public int height = 2800;// 楼层高度
        /// <summary>
        /// Every list starts empty and non-null. The walks below read Count on each list without a
        /// null check.
        /// </summary>
        public COneLayerHouse()
        {
            lines = new List<CCenterLine>();
            rooms = new List<CRoom>();
            zhuzis = new List<CZhuZi>();
            yandaos = new List<CYanDao>();
            baoguans = new List<CBaoGuan>();
            ditais = new List<CDiTai>();
            hengliang = new List<CHengLiang>();
            halfwalls = new List<CHalfWall>();
        }
        /// <summary>
        /// Takes another floor's contents. A null argument leaves this floor unchanged, and neither
        /// branch copies layer.
        /// </summary>
        public void ReplaceValue(COneLayerHouse v)
        {
            if (v == null)
            {
                return;
            }
            // With a different height the list references are taken as they are. Afterwards this
            // floor and v share the same list objects, so a change made through one is seen
            // through the other.
            if (this.height != v.height)
            {
                this.height = v.height;
                this.lines = v.lines;
                this.rooms = v.rooms;
                this.zhuzis = v.zhuzis;
                this.yandaos = v.yandaos;
                this.baoguans = v.baoguans;
                this.ditais = v.ditais;
                this.hengliang = v.hengliang;
                this.halfwalls = v.halfwalls;
            }
            else
            {
                // With the same height, each list goes through the inherited ReplaceValue
                // overload, which receives this floor's list by ref and may reassign it.
                this.height = v.height;
                ReplaceValue(ref lines, v.lines);
                ReplaceValue(ref rooms, v.rooms);
                ReplaceValue(ref zhuzis, v.zhuzis);
                ReplaceValue(ref yandaos, v.yandaos);
                ReplaceValue(ref baoguans, v.baoguans);
                ReplaceValue(ref ditais, v.ditais);
                ReplaceValue(ref hengliang, v.hengliang);
                ReplaceValue(ref halfwalls, v.halfwalls);
            }
        }
        /// <summary>
        /// Runs GetCreate on lines, collects the ids of the non-null lines, and passes them with 0
        /// to the inherited CreateUniqueID to get the id for a new line.
        /// </summary>
        int CreateCenterLineID()
        {
            GetCreate(ref lines);
            List<int> ids = new List<int>();
            for (int i = 0; i < lines.Count; i++)
            {
                CCenterLine cReal = lines[i];
                if (cReal == null)
                {
                    continue;
                }
                ids.Add(cReal.id);
            }
            return CreateUniqueID(ids, 0);
        }
        /// <summary>
        /// Each typed Add and Delete passes the matching list by ref to an inherited generic helper
        /// and returns that helper's result unchanged.
        /// </summary>
        public bool Add(CZhuZi zz)
        {
            return Add(zz, ref zhuzis);
        }
        public bool Add(CYanDao zz)
        {
            return Add(zz, ref yandaos);
        }
        public bool Add(CBaoGuan zz)
        {
            return Add(zz, ref baoguans);
        }
        public bool Add(CDiTai zz)
        {
            return Add(zz, ref ditais);
        }
        public bool Add(CHengLiang zz)
        {
            return Add(zz, ref hengliang);
        }
        public bool Add(CHalfWall zz)
        {
            return Add(zz, ref halfwalls);
        }
        /// <summary>
        /// Any id already on l is overwritten before the line is stored, so callers must read l.id
        /// after this call, as Replace does. Add(List) skips null entries before calling here.
        /// </summary>
        public bool Add(CCenterLine l)
        {
            int id = CreateCenterLineID();
            l.id = id;
            return Add(l, ref lines);
        }
        /// <summary>
        /// Returns true if at least one non-null entry was added. A null or empty list gives false.
        /// </summary>
        public bool Add(List<CCenterLine> list)
        {
            if (list == null || list.Count == 0)
            {
                return false;
            }
            bool v = false;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] == null)
                {
                    continue;
                }
                if (Add(list[i]))
                {
                    v = true;
                }
            }
            return v;
        }
        public bool Delete(CZhuZi zz)
        {
            return Delete(zz, ref zhuzis);
        }
        public bool Delete(CYanDao zz)
        {
            return Delete(zz, ref yandaos);
        }
        public bool Delete(CBaoGuan zz)
        {
            return Delete(zz, ref baoguans);
        }
        public bool Delete(CDiTai zz)
        {
            return Delete(zz, ref ditais);
        }
        public bool Delete(CHengLiang zz)
        {
            return Delete(zz, ref hengliang);
        }
        public bool Delete(CHalfWall zz)
        {
            return Delete(zz, ref halfwalls);
        }
        public bool Delete(CCenterLine l)
        {
            return Delete(l, ref lines);
        }
        /// <summary>
        /// Returns true if any entry was deleted. A null or empty list gives false.
        /// </summary>
        public bool Delete(List<CCenterLine> list)
        {
            if (list == null || list.Count == 0)
            {
                return false;
            }
            bool v = false;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] == null)
                {
                    continue;
                }
                if (Delete(list[i]))
                {
                    // When the caller passes this floor's own lines list, each successful Delete
                    // shrinks it, so the index steps back to revisit the slot the next item moved
                    // into. For example, with [a,b,c], deleting a at i=0 leaves [b,c], and i
                    // returns to 0 to reach b.
                    if (list == lines)
                    {
                        i--;
                    }
                    v = true;
                }
            }
            return v;
        }
        public bool Delete(CRoom r)
        {
            return Delete(r, ref rooms);
        }
        /// <summary>
        /// Linear search that returns the first non-null line with a matching id, or null when none
        /// matches.
        /// </summary>
        public CCenterLine FindWallLineByID(int id)
        {
            for (int i = 0; i < lines.Count; i++)
            {
                if (lines[i] == null)
                {
                    continue;
                }
                if (lines[i].id == id)
                {
                    return lines[i];
                }
            }
            return null;
        }
        /// <summary>
        /// Returns false without touching anything when CheckIsClear finds every list null or
        /// empty. A true result therefore means at least one list had entries before they were all
        /// cleared.
        /// </summary>
        public bool Clear()
        {
            if (this.CheckIsClear())
            {
                return false;
            }
            lines.Clear();
            rooms.Clear();
            zhuzis.Clear();
            yandaos.Clear();
            baoguans.Clear();
            ditais.Clear();
            hengliang.Clear();
            halfwalls.Clear();
            return true;
        }
        /// <summary>
        /// Replaces a centre line with new lines: the new lines get fresh ids, every room that
        /// listed old's id gets the new ids instead, and old is deleted last. A null old, or a null
        /// or empty news list, does nothing.
        /// </summary>
        public void Replace(CCenterLine old, List<CCenterLine> news)
        {
            GetCreate(ref lines);
            if (old == null)
            {
                return;
            }
            if (news == null || news.Count == 0)
            {
                return;
            }
            int id = old.id;
            List<int> lineids = new List<int>();
            for (int i = 0; i < news.Count; i++)
            {
                if (news[i] == null)
                {
                    continue;
                }
                // Add rewrites news[i].id, so the id is read only after this call.
                Add(news[i]);
                lineids.Add(news[i].id);
            }
            for (int i = 0; i < rooms.Count; i++)
            {
                CRoom r = rooms[i];
                if (r == null)
                {
                    continue;
                }
                if (!r.cl_ids.Contains(id))
                {
                    continue;
                }
                // Rooms that do not list the old id are skipped. In the others, the first
                // occurrence of the old id is removed and the new ids are appended at the end. For
                // example, cl_ids [4,7,9] with old id 7 and new ids 12,13 becomes [4,9,12,13].
                r.cl_ids.Remove(id);
                r.cl_ids.AddRange(lineids);
            }
            // Deleting last keeps old in lines while the new ids are created, so old's id is still
            // among the ids passed to CreateUniqueID.
            Delete(old);
        }
        #region Texture&&Prefab
        /// <summary>
        /// Appends into the shared ids list from rooms, then lines, then each element list in turn,
        /// skipping null items.
        /// </summary>
        public override void GetTextureIDs(ref List<long> ids)
        {
            for (int i = 0; i < rooms.Count; i++)
            {
                CRoom room = rooms[i];
                if (room == null)
                {
                    continue;
                }
                room.GetTextureIDs(ref ids);
            }
            for (int i = 0; i < lines.Count; i++)
            {
                CCenterLine l = lines[i];
                if (l == null)
                {
                    continue;
                }
                l.GetTextureIDs(ref ids);
            }
            for (int i = 0; i < zhuzis.Count; i++)
            {
                if (zhuzis[i] == null)
                {
                    continue;
                }
                zhuzis[i].GetTextureIDs(ref ids);
            }
            for (int i = 0; i < yandaos.Count; i++)
            {
                if (yandaos[i] == null)
                {
                    continue;
                }
                yandaos[i].GetTextureIDs(ref ids);
            }
            for (int i = 0; i < baoguans.Count; i++)
            {
                if (baoguans[i] == null)
                {
                    continue;
                }
                baoguans[i].GetTextureIDs(ref ids);
            }
            for (int i = 0; i < ditais.Count; i++)
            {
                if (ditais[i] == null)
                {
                    continue;
                }
                ditais[i].GetTextureIDs(ref ids);
            }
            for (int i = 0; i < hengliang.Count; i++)
            {
                if (hengliang[i] == null)
                {
                    continue;
                }
                hengliang[i].GetTextureIDs(ref ids);
            }
            for (int i = 0; i < halfwalls.Count; i++)
            {
                if (halfwalls[i] == null)
                {
                    continue;
                }
                halfwalls[i].GetTextureIDs(ref ids);
            }
        }
        /// <summary>
        /// Same order and null skipping as GetTextureIDs.
        /// </summary>
        public override void GetComponentIDs(ref List<long> ids)
        {
            for (int i = 0; i < rooms.Count; i++)
            {
                CRoom room = rooms[i];
                if (room == null)
                {
                    continue;
                }
                room.GetComponentIDs(ref ids);
            }
            for (int i = 0; i < lines.Count; i++)
            {
                CCenterLine l = lines[i];
                if (l == null)
                {
                    continue;
                }
                l.GetComponentIDs(ref ids);
            }
            for (int i = 0; i < zhuzis.Count; i++)
            {
                if (zhuzis[i] == null)
                {
                    continue;
                }
                zhuzis[i].GetComponentIDs(ref ids);
            }
            for (int i = 0; i < yandaos.Count; i++)
            {
                if (yandaos[i] == null)
                {
                    continue;
                }
                yandaos[i].GetComponentIDs(ref ids);
            }
            for (int i = 0; i < baoguans.Count; i++)
            {
                if (baoguans[i] == null)
                {
                    continue;
                }
                baoguans[i].GetComponentIDs(ref ids);
            }
            for (int i = 0; i < ditais.Count; i++)
            {
                if (ditais[i] == null)
                {
                    continue;
                }
                ditais[i].GetComponentIDs(ref ids);
            }
            for (int i = 0; i < hengliang.Count; i++)
            {
                if (hengliang[i] == null)
                {
                    continue;
                }
                hengliang[i].GetComponentIDs(ref ids);
            }
            for (int i = 0; i < halfwalls.Count; i++)
            {
                if (halfwalls[i] == null)
                {
                    continue;
                }
                halfwalls[i].GetComponentIDs(ref ids);
            }
        }
        /// <summary>
        /// Forwards the old-to-new id swap to every non-null item in every list, in the same order
        /// as the walks above.
        /// </summary>
        public override void ReplaceID(long oldid, long newid)
        {
            for (int i = 0; i < rooms.Count; i++)
            {
                CRoom r = rooms[i];
                if (r == null)
                {
                    continue;
                }
                r.ReplaceID(oldid, newid);
            }
            for (int i = 0; i < lines.Count; i++)
            {
                CCenterLine l = lines[i];
                if (l == null)
                {
                    continue;
                }
                l.ReplaceID(oldid, newid);
            }
            for (int i = 0; i < zhuzis.Count; i++)
            {
                if (zhuzis[i] == null)
                {
                    continue;
                }
                zhuzis[i].ReplaceID(oldid, newid);
            }
            for (int i = 0; i < yandaos.Count; i++)
            {
                if (yandaos[i] == null)
                {
                    continue;
                }
                yandaos[i].ReplaceID(oldid, newid);
            }
            for (int i = 0; i < baoguans.Count; i++)
            {
                if (baoguans[i] == null)
                {
                    continue;
                }
                baoguans[i].ReplaceID(oldid, newid);
            }
            for (int i = 0; i < ditais.Count; i++)
            {
                if (ditais[i] == null)
                {
                    continue;
                }
                ditais[i].ReplaceID(oldid, newid);
            }
            for (int i = 0; i < hengliang.Count; i++)
            {
                if (hengliang[i] == null)
                {
                    continue;
                }
                hengliang[i].ReplaceID(oldid, newid);
            }
            for (int i = 0; i < halfwalls.Count; i++)
            {
                if (halfwalls[i] == null)
                {
                    continue;
                }
                halfwalls[i].ReplaceID(oldid, newid);
            }
        }
        #endregion
        #region Layer
        /// <summary>
        /// Always returns 0, whatever layer holds.
        /// </summary>
        public int GetLayerStartHeight()
        {
            return 0;
        }
        public int GetLayerHeight()
        {
            return height;
        }
        /// <summary>
        /// Scales one prism's start_high and high by bl and rounds with Mathf.RoundToInt, which
        /// sends exact halves to the even integer.
        /// </summary>
        static void OnSetLayerHeightTake<T>(T target, float bl) where T : CStraightPrism
        {
            if (target == null)
            {
                return;
            }
            target.start_high = Mathf.RoundToInt(target.start_high * bl);
            target.high = Mathf.RoundToInt(target.high * bl);
        }
        /// <summary>
        /// Null lists and null items are skipped.
        /// </summary>
        static void OnSetLayerHeightTake<T>(List<T> target, float bl) where T : CStraightPrism
        {
            if (target == null)
            {
                return;
            }
            for (int i = 0; i < target.Count; i++)
            {
                CStraightPrism item = target[i];
                if (item == null)
                {
                    continue;
                }
                OnSetLayerHeightTake<T>(target[i], bl);
            }
        }
        /// <summary>
        /// Returns false when the height is unchanged or when the old or new height is 0. The ratio
        /// is taken before height is overwritten: going from 2800 to 3500 gives bl 1.25, so a prism
        /// with start_high 800 and high 2000 becomes 1000 and 2500. Only zhuzis, yandaos, baoguans,
        /// hengliang and halfwalls are scaled; ditais, rooms and lines keep their values.
        /// </summary>
        public bool SetLayerHeight(int layer_height)
        {
            if (this.height == layer_height)
            {
                return false;
            }
            if (this.height == 0 || layer_height == 0)
            {
                return false;
            }
            float bl = layer_height * 1.0f / this.height;
            this.height = layer_height;
            OnSetLayerHeightTake(zhuzis, bl);
            OnSetLayerHeightTake(yandaos, bl);
            OnSetLayerHeightTake(baoguans, bl);
            OnSetLayerHeightTake(hengliang, bl);
            OnSetLayerHeightTake(halfwalls, bl);
            return true;
        }
        #endregion
        #region Wall
        /// <summary>
        /// Returns false for a null or empty lines list. Otherwise returns true if any line
        /// reported a change on either side.
        /// </summary>
        public bool SetWallThickness(int thickness)
        {
            if (this.lines == null || this.lines.Count == 0)
            {
                return false;
            }
            bool v = false;
            for (int i = 0; i < this.lines.Count; i++)
            {
                CCenterLine l = this.lines[i];
                if (l == null)
                {
                    continue;
                }
                // The two sides are set in separate statements, so SetWallThicknessUp still runs
                // when the down side has already changed.
                bool v1 = l.SetWallThicknessDown(thickness);
                bool v2 = l.SetWallThicknessUp(thickness);
                if (v1 || v2)
                {
                    v = true;
                }
            }
            return v;
        }
        #endregion
        /// <summary>
        /// A null list counts as empty. The floor is clear only when no list has an entry.
        /// </summary>
        public bool CheckIsClear()
        {
            if (this.lines != null && this.lines.Count > 0)
            {
                return false;
            }
            if (this.rooms != null && this.rooms.Count > 0)
            {
                return false;
            }
            if (this.zhuzis != null && this.zhuzis.Count > 0)
            {
                return false;
            }
            if (this.yandaos != null && this.yandaos.Count > 0)
            {
                return false;
            }
            if (this.baoguans != null && this.baoguans.Count > 0)
            {
                return false;
            }
            if (this.ditais != null && this.ditais.Count > 0)
            {
                return false;
            }
            if (this.hengliang != null && this.hengliang.Count > 0)
            {
                return false;
            }
            if (this.halfwalls != null && this.halfwalls.Count > 0)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Creates lines if it is missing, then tests membership with List.Contains, which compares
        /// using the element's Equals.
        /// </summary>
        public bool CheckHave(CCenterLine l)
        {
            GetCreate(ref lines);
            return lines.Contains(l);
        }
    }
}
