/*
 * Serializable settings objects for the user's login choices, ruler styling, scene and system
 * flags, per-category catalogue picks and the enterprise gallery lists. CatalogueConfig saves the
 * system configuration through ConfigDataManger.Instance on every selection change. GalleryData
 * only edits its lists and leaves saving to whoever calls it. It keeps component IDs with the
 * newest at index 0, and its Correction pass drops IDs that ConfigDataManger cannot resolve to a
 * local component. EnterpriseConfig runs that pass only for enterprise and VIP users.
 */
using System;
using System.Collections.Generic;

namespace BelraDor
{
    /// <summary>
    /// 用户本地配置
    /// </summary>
    [Serializable]
    public class UserConfig
    {
        public bool autoLogon;
        public string userName = "";
        public string userPassword = "";
        public string token = "";
        public bool rememberPassword = true;
        /// <summary>
        /// Created together with the user config, so ruler settings are never null on a freshly
        /// built instance.
        /// </summary>
        public CADRulerData cADRulerData = new CADRulerData();
    }

    /// <summary>
    /// CAD标尺设置
    /// </summary>
    [Serializable]
    public class CADRulerData
    {
        public int fontSize = 14;
        /// <summary>
        /// Colour kept as text so it serializes as a plain string. GetColor and SetColor convert
        /// through CommColor with ',' as the separator, so both sides must use the same format.
        /// </summary>
        public string colorInfo = "254,59,0,255";

        public UnityEngine.Color GetColor()
        {
            return CommFun.CommColor.StringToColor(colorInfo);
        }

        public void SetColor(UnityEngine.Color color)
        {
            colorInfo = CommFun.CommColor.ColorToString(color, ',');
        }
    }

    /// <summary>
    /// 场景配置
    /// </summary>
    [Serializable]
    public class SceneConfig
    {
        public int storeyHeight = 2800;
    }

    /// <summary>
    /// 各分类类型最近选择的目录
    /// </summary>
    [Serializable]
    public class CatalogueConfig
    {
        public Dictionary<ModelClass.ClassifyType, long> dicCatalogueSelect = new Dictionary<ModelClass.ClassifyType, long>();

        /// <summary>
        /// Adds the entry or overwrites it, so each type keeps one ID. The save comes after the
        /// dictionary edit, so every call writes the system config once, including when the ID is
        /// unchanged.
        /// </summary>
        public void SetCatalogueConfig(ModelClass.ClassifyType _classifyType, long id)
        {
            if (dicCatalogueSelect.ContainsKey(_classifyType))
            {
                dicCatalogueSelect[_classifyType] = id;
            }
            else
            {
                dicCatalogueSelect.Add(_classifyType, id);
            }
            ConfigDataManger.Instance.SaveSystemConfig();
        }

        /// <summary>
        /// Returns null when nothing was ever selected for the type. Otherwise the stored ID is
        /// resolved through ConfigDataManger, which may itself find no catalogue.
        /// </summary>
        public Config.Catalogue GetCatalogueConfig(ModelClass.ClassifyType _classifyType)
        {
            if (dicCatalogueSelect.ContainsKey(_classifyType))
            {
                return ConfigDataManger.Instance.GetCatalogueForID(dicCatalogueSelect[_classifyType]);
            }
            return null;
        }
    }

    /// <summary>
    /// 系统配置
    /// </summary>
    [Serializable]
    public class SystemConfig
    {
        public bool isAgreeAgreement;
        public bool isPlayIntroduce;
        public bool isShowTopPlan;
        public SceneConfig sceneConfig = new SceneConfig();
        public CatalogueConfig catalogueConfig = new CatalogueConfig();
        public string dxfTemplatePath = "";
        public long galleryID = -1;
        public List<long> maskPopupWindow = new List<long>();

        /// <summary>
        /// Ignores an ID that is already masked, so the list stays free of duplicates.
        /// </summary>
        public void AddMaskPopupWindow(long id)
        {
            if (!maskPopupWindow.Contains(id))
            {
                maskPopupWindow.Add(id);
            }
        }
    }

    /// <summary>
    /// 意见反馈
    /// </summary>
    [Serializable]
    public class Suggestion
    {
        public string title;
        public string content;
    }

    /// <summary>
    /// 组件管理的
    /// </summary>
    [Serializable]
    public class GalleryData
    {
        /// <summary>
        /// 是否开启最近组件显示
        /// </summary>
        public bool isShowLast = true;

        /// <summary>
        /// 目录显示ID
        /// </summary>
        public List<long> GalleryCatalogues = new List<long>();
        /// <summary>
        /// 组件显示ID列表
        /// </summary>
        public List<long> Gallerys = new List<long>();

        /// <summary>
        /// 设置组件ID
        /// </summary>
        public void SetGallerys(long id)
        {
            // Toggles the ID: an absent ID is put at the front, a present one is removed. For
            // example, with [5,7], passing 7 gives [5] and passing 9 gives [9,5].
            if (!Gallerys.Contains(id))
            {
                Gallerys.Insert(0, id);
            }
            else
            {
                Gallerys.Remove(id);
            }
        }
        /// <summary>
        /// 设置组件ID
        /// </summary>
        public void SetGallerys(List<long> ids)
        {
            long id = 0;
            // Walks the input backwards so that, after each insert at index 0, the input's order
            // ends up at the front. Unlike the single-ID overload, an ID already present is moved
            // rather than dropped. Example: Gallerys [3,8] with ids [8,1] becomes [1,3,8], then
            // [8,1,3].
            for (var i = ids.Count - 1; i >= 0; i--)
            {
                id = ids[i];
                if (!Gallerys.Contains(id))
                {
                    Gallerys.Insert(0, id);
                }
                else
                {
                    Gallerys.Remove(id);

                    Gallerys.Insert(0, id);
                }
            }
        }

        /// <summary>
        /// 获取目录列表
        /// </summary>
        /// <returns></returns>
        public List<Config.Catalogue> GetGalleryCatalogues()
        {
            return ConfigDataManger.Instance.GetCataloguesForIDs(GalleryCatalogues);
        }
        /// <summary>
        /// 分类目录是否是当前分类的子类
        /// </summary>
        public bool HaveGalleryCatalogue(long cid)
        {
            // A direct hit returns at once. Otherwise each listed catalogue is checked as a
            // possible ancestor of cid, and the first match wins.
            if (GalleryCatalogues.Contains(cid))
                return true;

            foreach (var v in GalleryCatalogues)
            {
                if (ConfigDataManger.Instance.JudgeBasicComponentIsSonForCid(cid, v))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 矫正数据
        /// </summary>
        public bool Correction()
        {
            // IDs are gathered first and removed afterwards, because removing from Gallerys inside
            // the foreach over it would throw. The return value tells the caller whether anything
            // changed and may need saving.
            List<long> delIds = new List<long>();

            foreach (var r in Gallerys)
            {
                if(ConfigDataManger.Instance.GetLocalComponentDicForID(r)==null)
                {
                    delIds.Add(r);
                }
            }
            if (delIds.Count > 0)
            {
                foreach (var r in delIds)
                {
                    if (Gallerys.Contains(r))
                        Gallerys.Remove(r);
                }
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// 企业的一些配置信息，包括权限，最新导入组件的名称ID等等
    /// </summary>
    [Serializable]
    public class EnterpriseConfig
    {
        /// <summary>
        /// 企业权限
        /// </summary>
        public EnterprisePermission Permission = new EnterprisePermission();
        /// <summary>
        /// 组件分类存储数据
        /// </summary>
        public GalleryData galleryData = new GalleryData();

        /// <summary>
        /// 矫正数据
        /// </summary>
        public void Correction()
        {
            // Skips silently when galleryData is null. The user type is asked for each time, so
            // the check follows the current login.
            if (galleryData != null)
            {
                if (ConfigDataManger.Instance.GetUserType() == ConfigDataManger.UserType.企业账号 ||
                    ConfigDataManger.Instance.GetUserType() == ConfigDataManger.UserType.Vip)
                    galleryData.Correction();
            }
        }
    }
    /// <summary>
    /// 目录排序发送
    /// </summary>
    [Serializable]
    public class DRename
    {
        public long id;
        public string name;
        public DRename() { }
        /// <summary>
        /// Convenience constructor. The empty one above keeps deserialization possible.
        /// </summary>
        public DRename(long _id,string _name)
        {
            id = _id;
            name = _name;
        }
    }
}
