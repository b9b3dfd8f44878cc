/*
 * Holds enterprise feature switches and catalogue customisation lists, and applies those lists to
 * catalogue data. SetRename(long, string) updates or removes the rename entry for one id, and
 * SetRename(ref Dictionary) copies the stored names onto matching catalogues. SetCatalogueMask and
 * SetCloudCatalogueMask prune a catalogue tree in place against CatalogueMask and
 * CloudCatalogueMask. EditorPermissions groups per-editor flags, all on by default, and All
 * reports whether any of them is on.
 */
using System.Collections.Generic;
using UnityEngine;
namespace BelraDor
{
    /// <summary>
    /// 企业后台权限集合
    /// </summary>
    public class EnterprisePermission
    {
        /// <summary>
        /// 云图
        /// </summary>
        public bool YunTu = true;

        /// <summary>
        /// 编辑器权限
        /// </summary>
        public EditorPermissions Editor = new EditorPermissions();

        public List<int> EditorOrder = new List<int>();

        /// <summary>
        /// 屏蔽分类
        /// </summary>
        public List<long> CatalogueMask = new List<long>();
        /// <summary>
        /// 重命名分类
        /// </summary>
        public List<DRename> CatalogueRename = new List<DRename>();
        /// <summary>
        /// 屏蔽云分类
        /// </summary>
        public List<long> CloudCatalogueMask = new List<long>();

        /// <summary>
        /// 品牌馆
        /// </summary>
        public bool PingPaiGuang = true;
        /// <summary>
        /// 云素材
        /// </summary>
        public bool YunSuCai = true;
        /// <summary>
        /// 贴图上传
        /// </summary>
        public bool ImportTexture = true;
        /// <summary>
        /// 教学视频
        /// </summary>
        public bool JiaoXueShiPin = true;

        /// <summary>
        /// 消息中心
        /// </summary>
        public bool XiaoXi = true;

        /// <summary>
        /// 云方案
        /// </summary>
        public bool YunFanAn = true;

        /// <summary>
        /// 设置重命名
        /// </summary>
        /// <param name="id"></param>
        /// <param name="name"></param>
        public void SetRename(long id, string name)
        {
            Debug.Log($"id={id}isShow={name}");
            // An empty or null name clears the rename. The last entry with that id is removed and
            // the method returns, so only one entry goes per call; an unknown id changes nothing.
            if (string.IsNullOrEmpty(name))
            {
                for(int i = CatalogueRename.Count - 1; i >= 0; i--)
                {
                    if(CatalogueRename[i].id == id)
                    {
                        CatalogueRename.Remove(CatalogueRename[i]);
                        return;
                    }
                }
            }
            else
            {
                // Otherwise this is an upsert: the last entry with this id is replaced by a new
                // DRename, or a new one is appended if none matched. Example: with [(5,"A")],
                // SetRename(5,"B") gives [(5,"B")], then SetRename(7,"C") gives [(5,"B"),(7,"C")].
                bool bHasRename = false;
                for (int i = CatalogueRename.Count - 1; i >= 0; i--)
                {
                    if (CatalogueRename[i].id == id)
                    {
                        CatalogueRename[i] = new DRename(id, name);
                        bHasRename = true;
                        break;
                    }
                }
                if(!bHasRename)
                {
                    CatalogueRename.Add(new DRename(id, name));
                }
            }

        }

        /// <summary>
        /// Writes each stored rename into the rename field of the catalogue with the same id. Ids
        /// missing from the dictionary are skipped, and catalogues without an entry keep their
        /// current rename.
        /// </summary>
        public void SetRename(ref Dictionary<long, Config.Catalogue> catalogues)
        {
            foreach(var rename in CatalogueRename)
            {
                if(catalogues.ContainsKey(rename.id))
                {
                    catalogues[rename.id].rename = rename.name;
                }
            }
        }


        /// <summary>
        /// 屏蔽云分类
        /// </summary>
        /// <param name="catalogues"></param>
        /// <returns></returns>
        public void SetCloudCatalogueMask(ref List<Config.Catalogue> catalogues)
        {
            if (catalogues != null && catalogues.Count > 0)
            {
                // Walks backwards so that removing index i never shifts items still to be visited.
                // A masked node goes with its whole subtree, and children are searched only when
                // their parent survives, so masking a parent id is enough.
                for (int i = catalogues.Count - 1; i >= 0; i--)
                {
                    Config.Catalogue catalogue = catalogues[i];
                    if (CloudCatalogueMask.Contains(catalogue.id))
                    {
                        catalogues.Remove(catalogue);
                    }
                    else
                    {
                        if (catalogue.children != null && catalogue.children.Count > 0)
                        {
                            SetCloudCatalogueMask(ref catalogue.children);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 屏蔽分类
        /// </summary>
        /// <param name="catalogues"></param>
        /// <returns></returns>
        public void SetCatalogueMask(ref List<Config.Catalogue> catalogues)
        {
            if (catalogues != null && catalogues.Count > 0)
            {
                // Same pruning as SetCloudCatalogueMask but checked against CatalogueMask; the
                // list and every nested children list are changed in place.
                for (int i = catalogues.Count - 1; i >= 0; i--)
                {
                    Config.Catalogue catalogue = catalogues[i];
                    if (CatalogueMask.Contains(catalogue.id))
                    {
                        catalogues.Remove(catalogue);
                    }
                    else
                    {
                        if (catalogue.children != null && catalogue.children.Count > 0)
                        {
                            SetCatalogueMask(ref catalogue.children);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 编辑器权限
    /// </summary>
    public class EditorPermissions
    {
        public bool Ark = true;
        public bool Panel = true;
        public bool TopWall = true;
        public bool SlidingDoor = true;
        public bool WoodDoor = true;
        /// <summary>
        /// 任意方案制作权限
        /// </summary>
        /// <returns></returns>
        public bool All()
        {
            // True when at least one editor flag is set; since all default to true, it is false
            // only after every flag has been turned off.
            if (Ark || Panel || TopWall || SlidingDoor || WoodDoor)
            {
                return true;
            }
            return false;
        }
    }
}
