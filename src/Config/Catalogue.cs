/*
 * Models a node of the catalogue tree and the operations that walk it. Each node keeps its direct
 * children in a list, but reaches its parent only by id through ConfigDataManger.Instance. Tag
 * inheritance therefore climbs by pid lookups, while leaf searches go down through children. Tags
 * from the node and all its ancestors are merged into groups keyed by group id, then sorted for
 * display. SetShowableMask prunes hidden nodes in place from a list and from every level below it.
 * The remaining classes only hold data: tags, a tree wrapper, area records and brand catalogues.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using System.Linq;
using System;

namespace Config
{
    public class Catalogue
    {
        public long id;
        public string name;
        public string rename;
        public long pid;
        public string cover;
        public long expire_time;
        public List<Catalogue> children = new List<Catalogue>();
        public string identity;
        public long add_time;
        public string icon;
        public bool upload_allowed;
        public long upload_coin;
        public int activate_coin;
        public bool IsVirtural = false;

        public List<CataTag> tags = new List<CataTag>();

        /// <summary>
        /// Defaults to true. SetShowableMask removes any node whose flag is false, together with
        /// its whole subtree.
        /// </summary>
        public bool showable = true;
        /// <summary>
        /// The _cid argument is stored as pid, the parent id. A null _children becomes an empty
        /// list, so code that walks children never meets null from this constructor.
        /// </summary>
        public Catalogue(long _id = 0, string _name = null, long _cid = 0, string _identity = null, List<Catalogue> _children = null)
        {
            id = _id;
            name = _name;
            pid = _cid;
            identity = _identity;
            children = _children;
            if (children == null) { children = new List<Catalogue>(); }
        }
        /// <summary>
        /// Flattens the groups from GetTagGroups into distinct titles and keeps the first
        /// occurrence of each. The result follows group order, then tag order within each group.
        /// Two tags with the same title produce one entry.
        /// </summary>
        public List<string> GetTags()
        {
            var ts = new List<string>();
            var gs = GetTagGroups();
            foreach (var g in gs)
            {
                if (g == null) continue;
                foreach (var t in g.tag)
                {
                    if (ts.Contains(t.title) == false) ts.Add(t.title);
                }
            }
            return ts;
        }

        /// <summary>
        /// Merges the tags of this node and every ancestor into one group per group_id. Groups are
        /// then sorted by group_sort_num and each group's tags by sort_num, both ascending. For
        /// example, own tag (group 3, tag 7) plus parent tags (group 3, tag 7) and (group 3, tag 8)
        /// give one group 3 holding tags 7 and 8.
        /// </summary>
        public List<BelraDor.ComTagGroup> GetTagGroups()
        {
            var dic = new Dictionary<int, BelraDor.ComTagGroup>();
            GetTagGroup(ref dic);
            var gs = new List<BelraDor.ComTagGroup>();
            foreach (var g in dic)
            {
                if (g.Value == null) continue;
                gs.Add(g.Value);
            }
            gs.Sort((x, y) => { return x.group_sort_num - y.group_sort_num; });
            foreach (var g in gs)
            {
                g.tag.Sort((x, y) => { return x.sort_num - y.sort_num; });
            }
            return gs;
        }
        /// <summary>
        /// Fills rtg with this node's tags before recursing to the parent. When a group or tag id
        /// appears at several levels, the nearest node therefore supplies its title and sort
        /// numbers. The climb stops at a node whose pid is zero or less.
        /// </summary>
        void GetTagGroup(ref Dictionary<int, BelraDor.ComTagGroup> rtg)
        {
            foreach (var t in tags)
            {
                if (rtg.ContainsKey(t.group_id) == false)
                {
                    var g = new BelraDor.ComTagGroup(t.group_id, t.group_title, t.group_sort_num);
                    rtg.Add(t.group_id, g);
                }
                // Tag ids already in the group are skipped, so a tag inherited from several levels
                // appears once.
                if (rtg[t.group_id].ContainTag(t.tag_id) == false)
                {
                    var tag = new BelraDor.ComTag(t.tag_id, t.title, t.sort_num);
                    rtg[t.group_id].tag.Add(tag);
                }
            }
            if (pid > 0)
            {
                var pcata = GetParentCatalogue();
                pcata.GetTagGroup(ref rtg);
            }
        }


        public ModelClass.ClassifyType GetClassifyType()
        {
            return ConfigDataManger.Instance.GetClassifyTypeForCatalogueID(id);
        }

        public Catalogue GetParentCatalogue()
        {
            return ConfigDataManger.Instance.GetCatalogueForID(pid);
        }
        public List<Catalogue> GetChildren(bool includeAll = false)
        {
            return children;
        }
        /// <summary>
        /// A non-empty rename overrides name; otherwise name is returned, even when it is null.
        /// </summary>
        public string GetName()
        {
            if (string.IsNullOrEmpty(rename)) { return name; }
            else { return rename; }
        }

        /// <summary>
        /// Checks direct children only; deeper descendants are not found.
        /// </summary>
        public bool Contain(long id)
        {
            if (children == null || children.Count == 0)
            {
                return false;
            }
            for (int i = 0; i < children.Count; i++)
            {
                if (children[i].id == id)
                {
                    return true;
                }
            }
            return false;
        }

        #region /Tree

        /// <summary>
        /// Builds a copy with the given children. The display name from GetName becomes the copy's
        /// name, and fields such as tags, cover and rename keep their defaults.
        /// </summary>
        public Catalogue GetNewCatalogue(List<Catalogue> _children)
        {
            return
                new Catalogue(id, GetName(), pid, identity, _children);
        }


        public bool IsLeaf()
        {
            if (children == null || children.Count == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Matches only the leaves from GetAllLeaf. An intermediate node's id gives false, while a
        /// leaf node matches its own id.
        /// </summary>
        public bool IsSon(long id)
        {
            var leafs = this.GetAllLeaf();
            foreach (var l in leafs)
            {
                if (l.id == id) { return true; }
            }
            return false;
        }

        public List<Catalogue> GetAllLeaf()
        {
            List<Catalogue> catas = new List<Catalogue>();
            GetAllLeaf(ref catas);
            return catas;
        }


        /// <summary>
        /// Walks depth-first in child order. The Contains check stops an instance that is reached
        /// through more than one path from being added twice.
        /// </summary>
        public void GetAllLeaf(ref List<Catalogue> catas)
        {
            if (IsLeaf())
            {
                if (!catas.Contains(this))
                {
                    catas.Add(this);
                }
            }
            else
            {
                for (int i = 0; i < children.Count; i++)
                {
                    children[i].GetAllLeaf(ref catas);
                }
            }
        }
        /// <summary>
        /// Follows the first child at each level until it reaches a node with no children.
        /// </summary>
        public Catalogue GetFirstLeaf()
        {
            if (IsLeaf())
            {
                return this;
            }
            else
            {
                return children[0].GetFirstLeaf();
            }
        }
        /// <summary>
        /// 查看该节点下是否有构件
        /// </summary>
        /// <returns></returns>
        public bool HaveCom()
        {
            // Leaves answer from ConfigDataManger's cataIds_HaveComponent collection. An inner
            // node returns true as soon as one child subtree does.
            if (IsLeaf())
            {
                return ConfigDataManger.Instance.cataIds_HaveComponent.Contains(id);
            }
            else
            {
                foreach (var item in children)
                {
                    if (item.HaveCom()) { return true; }
                }
                return false;
            }
        }

        /// <summary>
        /// Walks each list backwards so that removing an entry does not shift the indices still to
        /// be visited. A removed node takes its subtree with it. Kept nodes have their own children
        /// pruned recursively, and all lists are changed in place.
        /// </summary>
        public static void SetShowableMask(ref List<Catalogue> catalogues)
        {
            if (catalogues != null && catalogues.Count > 0)
            {
                for (int i = catalogues.Count - 1; i >= 0; i--)
                {
                    var c = catalogues[i];
                    if (c.showable == false)
                    {
                        catalogues.Remove(c);
                    }
                    else if (c.children != null && c.children.Count > 0) 
                    {
                        SetShowableMask(ref c.children);
                    }
                }
            }
        }

        #endregion
    }
    /// <summary>
    /// Flat tag record that repeats its group's id, title and sort number on every tag; GetTagGroup
    /// rebuilds the groups from these.
    /// </summary>
    public class CataTag
    {
        public int tag_id;
        public string title;
        public int sort_num;
        public int group_id;
        public string group_title;
        public int group_sort_num;
    }
    public class CatalogueTree
    {
        public List<Catalogue> tree;
    }

    public class AreaData
    {
        public int id;
        public string name;
        public int pid;
        public string sname;
        public int level;
        public string citycode;
        public string yzcode;
        public string mername;
        public int records_count;
        public string pinyin;
    }
    public class BrandCatalogue
    {
        public long id;
        public string name;
        public bool deleted;
        public long parent_id;
        public List<BrandCatalogue> children = new List<BrandCatalogue>();
    }
}
