/*
 * Base class for data objects, with protected helpers that subclasses use to merge lists by
 * serialized content, collect positive unique long IDs, add or remove list items without
 * duplicates, and pick an unused int ID. The virtual ID hooks do nothing here, and subclasses can
 * override them. Several helpers create a missing list through their ref parameter, so callers may
 * pass null.
 */
using ZalreRen;
using ModelClass;
using System;
using System.Collections.Generic;

namespace Data.Common
{
    public class DBase
    {
        public DBase() { }
        /// <summary>
        /// 检测新旧集合中相同对象 将相同的对象改为和旧集合相同的引用
        /// </summary>
        protected void ReplaceValue<T>(ref List<T> old_data_ref, List<T> new_v)where T: DBase
        {
            if (old_data_ref == null)
                old_data_ref = new List<T>();
            if (new_v == null)
                new_v = new List<T>();

            // Old items are indexed by the string JsonHelper.ConvertJson returns, and the list is
            // then cleared. Each new item is swapped for the old instance with the same string, so
            // unchanged objects keep their identity. Items whose string is null or empty are
            // dropped.
            Dictionary<string, T> repValue = new Dictionary<string, T>();

            for (int i = 0; i < old_data_ref.Count; i++)
            {
                string s = JsonHelper.ConvertJson(old_data_ref[i]);
                if (s == null || string.Empty == s) continue;
                // If two old items serialize to identical JSON, the first one is kept.
                if (repValue.ContainsKey(s)) continue;
                repValue.Add(s,old_data_ref[i]);
            }
            // Clearing changes the caller's own list object, so the result follows new_v's order
            // inside the same list.
            old_data_ref.Clear();

            for (int i = 0; i < new_v.Count; i++)
            {
                string s = JsonHelper.ConvertJson(new_v[i]);
                if (s == null || string.Empty == s) continue;
                // Example: old [A] and new [B, C], where B serializes like A, gives [A, C]. Two
                // new items matching A both become A.
                if (repValue.ContainsKey(s))//存在相同图案
                    old_data_ref.Add(repValue[s]);
                else
                    old_data_ref.Add(new_v[i]);
            }
        }
        /// <summary>
        /// Duplicates and non-positive ids are ignored, but a null list is still created first.
        /// Example: [5] plus 5 or 0 stays [5], and plus 7 gives [5, 7].
        /// </summary>
        protected static void AddIDs(long id, ref List<long> ids)
        {
            if (ids == null)
                ids = new List<long>();

            if (ids.Contains(id)) return;
            if (id <= 0) return;
            ids.Add(id);
        }
        /// <summary>
        /// A null source returns at once, so ids can remain null.
        /// </summary>
        protected static void AddIDs(List<long> id, ref List<long> ids)
        {
            if (id == null) return;
            for (int i = 0; i < id.Count; i++)
                AddIDs(id[i],ref ids);
        }

        /// <summary>
        /// 获取参与贴图的部件ID
        /// </summary>
        public virtual void GetTextureIDs(ref List<long> ids)
        {

        }
        /// <summary>
        /// 获取参与贴图的部件ID
        /// </summary>
        public virtual void GetComponentIDs(ref List<long> ids)
        {

        }
        /// <summary>
        /// 更改ID
        /// </summary>
        public virtual void ReplaceID(long oldid,long newid)
        {

        }
        /// <summary>
        /// When com is null, ids is left untouched and may still be null.
        /// </summary>
        protected void GetTextureIDs(ComponentModel com,ref List<long> ids)
        {
            if (com != null)
            {
                if (ids == null)
                    ids = new List<long>();
                AddIDs(com.textureIDs, ref ids);
            }
        }
        protected void GetComponentIDs(ComponentModel com, ref List<long> ids)
        {
            if (com != null)
            {
                if (ids == null)
                    ids = new List<long>();
                AddIDs(com.componentIDs, ref ids);
            }
        }

        protected static void GetCreate<T>(ref List<T> list_ref) where T: DBase
        {
            if (list_ref == null)
                list_ref = new List<T>();
        }
        /// <summary>
        /// Contains relies on T's Equals, which is reference identity unless T overrides it. A null
        /// or already present target returns false.
        /// </summary>
        protected static bool Add<T>(T target, ref List<T> list_ref) where T : DBase
        {
            GetCreate(ref list_ref);

            if (list_ref == null || target == null) return false;

            if (list_ref.Contains(target)) return false;

            list_ref.Add(target);

            return true;
        }
        protected static bool Delete<T>(T target, ref List<T> list_ref) where T : DBase
        {
            GetCreate(ref list_ref);

            if (list_ref == null || target == null) return false;

            if (!list_ref.Contains(target)) return false;

            return list_ref.Remove(target);
        }
        
        /// <summary>
        /// 获得链接唯一的ID
        /// </summary>
        protected static int CreateUniqueID(List<int> ids, int id)
        {
            // Steps up by one until the value is free. Example: ids [3, 4, 5] with id 3 yields 6.
            if (ids.Contains(id))
            {
                id += 1;
                return CreateUniqueID(ids,id);
            }
            return id;
        }
    }
}
