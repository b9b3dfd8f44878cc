/*
 * Serves as a Unity singleton that holds the app's catalogue tree, its local, cloud and cached
 * components, user, customer and area data, and the JSON settings files it reads and writes. Init
 * parses the stored catalogue list and flattens it into allCatalogueDic. It then resolves fixed
 * catalogue ids into the many root and list fields and builds fixed size, search and depth tables.
 * Every later id lookup goes through that dictionary, so GetAllCatalogue has to run before the
 * Init helpers. Local components live in a list that is the persisted source, mirrored into id and
 * catalogue dictionaries by SetLocalComponentDic. Each save rewrites the JSON file and reloads it
 * through InitComponent, so edits made with saving off stay out of the dictionaries until the next
 * save.
 */
using CommFun;
using Config;
using ZalreRen;
using BelraDor;
using ModelClass;
using Operation;
using Scheme;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
/// <summary>
/// Instance is assigned in Awake, and several members read state back through Instance rather than
/// this, so the component's Awake must have run before any of them is called.
/// </summary>
public class ConfigDataManger : MonoBehaviour
{
    public static ConfigDataManger Instance;

    //各种目录
    public Config.Catalogue SkyCatalogue = new Config.Catalogue(0, null, 0, null);
    /// <summary>
    /// Like SkyCatalogue, these start as placeholder catalogues. Init replaces each with the
    /// catalogue found under a fixed id (674, 675 and 673 here, 671 for SkyCatalogue), and the
    /// field becomes null when that id is absent from the loaded tree.
    /// </summary>
    public Config.Catalogue SkyCatalogueExteriorDay = new Config.Catalogue(0, null, 0, null);
    public Config.Catalogue SkyCatalogueExteriorEvening = new Config.Catalogue(0, null, 0, null);
    public Config.Catalogue SkyCataloguePureColor = new Config.Catalogue(0, null, 0, null);
    /// <summary>
    /// 包含文件的根目录
    /// </summary>
    public Dictionary<long, ModelClass.ClassifyType> rootCatalogueDic = new Dictionary<long, ModelClass.ClassifyType>();

    /// <summary>
    /// 全部目录
    /// </summary>
    public Dictionary<long, Catalogue> allCatalogueDic = new Dictionary<long, Catalogue>();

    /// <summary>
    /// 本地构件字典
    /// </summary>
    public Dictionary<long, BasicComponent> _localComponentDic = new Dictionary<long, BasicComponent>();

    /// <summary>
    /// 本地构件字典
    /// </summary>
    public Dictionary<long, BasicComponent> localComponentDic = new Dictionary<long, BasicComponent>();

    /// <summary>
    /// 存储云端构件字典
    /// </summary>
    public Dictionary<long, BasicComponent> serverComponentDic = new Dictionary<long, BasicComponent>();

    /// <summary>
    /// 缓存构件
    /// </summary>
    public Dictionary<long, BasicComponent> cacheComponentDic = new Dictionary<long, BasicComponent>();

    /// <summary>
    /// 切换构件字典
    /// </summary>
    public Dictionary<long, List<BasicComponent>> cataComponentDic = new Dictionary<long, List<BasicComponent>>();

    /// <summary>
    /// 已获取目录类型
    /// </summary>
    public List<long> cataIds_HaveComponent = new List<long>();

    /// <summary>
    /// 修改信息
    /// </summary>
    public List<ModifyInfomationData> modifyInfomations = new List<ModifyInfomationData>();

    public List<ModifyInfomationData.Identity> modifyInfomations_Identity = new List<ModifyInfomationData.Identity>();
    //数据

    /// <summary>
    /// 全部目录
    /// </summary>
    public List<Config.Catalogue> allCatalogue = new List<Config.Catalogue>();

    /// <summary>
    /// 本地构件
    /// </summary>
    public List<BasicComponent> localComponents = new List<BasicComponent>();
    /// <summary>
    /// Filled by GetLatestPlan from localComponents. latestPlans gets the user's own 场景 and 整柜
    /// components, newest update_time first. topPlans gets those among them whose id is pinned in
    /// layoutSetting.tops.
    /// </summary>
    public List<BasicComponent> latestPlans = new List<BasicComponent>();
    public List<BasicComponent> topPlans = new List<BasicComponent>();

    /// <summary>
    /// Replaced by GetCompanyGalleryComponents when its JSON file reads, and written back as a
    /// whole by SaveCompanyGalleryComponents.
    /// </summary>
    public List<BasicComponent> companyGalleryComponents = new List<BasicComponent>();

    /// <summary>
    /// Init replaces this with catalogue 84. curFCLCatalogue falls back to this root's first
    /// grandchild while no current FCL catalogue is set.
    /// </summary>
    public Config.Catalogue fclCatalogueRoot = new Config.Catalogue(0, null, 0, null);
    /// <summary>
    /// Set from catalogue 677 in Init. Unlike its neighbours it has no placeholder, so it is null
    /// until Init runs.
    /// </summary>
    public Config.Catalogue iesRootCatalogue;
    public Config.Catalogue sceneCatalogueRoot = new Config.Catalogue(0, null, 0, null);
    /// <summary>
    /// 场景目录
    /// </summary>
    public List<Config.Catalogue> sceneCatalogue = new List<Config.Catalogue>();
    /// <summary>
    /// Init reassigns these roots from ids 85, 658, 700 and 761. columnArkCatalogue is then pointed
    /// at the children list of root 85 itself, not a copy, so a change through either field shows
    /// in both.
    /// </summary>
    public Config.Catalogue columnArkCatalogueRoot = new Config.Catalogue(0, null, 0, null);
    public Config.Catalogue cPlateCatalogueRoot = new Config.Catalogue(0, null, 0, null);
    public Config.Catalogue cSpellPlateCatalogueRoot = new Config.Catalogue(0, null, 0, null);
    public Config.Catalogue cNewPlateCatalogueRoot = new Config.Catalogue(0, null, 0, null);
    public List<Config.Catalogue> columnArkCatalogue = new List<Config.Catalogue>();
    /// <summary>
    /// Set from catalogue 277, which is also the 移门DIY classification root. slidingDoorCatalogue
    /// becomes that root's own children list.
    /// </summary>
    public Config.Catalogue slidingDoorCatalogueRoot = new Config.Catalogue(0, null, 0, null);
    public List<Config.Catalogue> slidingDoorCatalogue = new List<Config.Catalogue>();
    /// <summary>
    /// SetStructure takes wallStructureCatalogue from id 499 and structureCatalogueRoot from id
    /// 502. wallGroundStructure is the children of 502 and feeds the curCustomCatalogue default.
    /// </summary>
    public Config.Catalogue wallStructureCatalogue;
    public Config.Catalogue structureCatalogueRoot = new Config.Catalogue(0, null, 0, null);
    public List<Config.Catalogue> wallGroundStructure = new List<Config.Catalogue>();
    /// <summary>
    /// Set from catalogue 1. compontentCatalogue is built in Init as a JSON deep copy of its
    /// children, so edits to that list do not reach the tree.
    /// </summary>
    public Config.Catalogue modelRootCatalogue;
    public Config.Catalogue customizeModelCatalogueRoot = new Config.Catalogue(0, null, 0, null);
    public List<Config.Catalogue> compontentCatalogue = new List<Config.Catalogue>();
    /// <summary>
    /// Set from catalogue 60. textureCatalogue is cleared and then replaced by that root's own
    /// children list, so it stays as the cleared list when id 60 is missing.
    /// </summary>
    public Config.Catalogue textureRootCatalogue;
    public List<Config.Catalogue> textureCatalogue = new List<Config.Catalogue>();

    /// <summary>
    /// Init replaces these placeholders with catalogues 703 and 705, which are the 拼砖 and 拼砖模板
    /// classification roots.
    /// </summary>
    public Config.Catalogue spellingABrickRoot = new Config.Catalogue(0, null, 0, null);
    public Config.Catalogue SpellBrickTemplateRoot = new Config.Catalogue(0, null, 0, null);
    /// <summary>
    /// Set from catalogue 209. colorPackageCatalogue becomes its children list and keeps its
    /// previous value when 209 is missing.
    /// </summary>
    public Config.Catalogue colorPackageRootCatalogue;
    public List<Config.Catalogue> colorPackageCatalogue = new List<Config.Catalogue>();
    /// <summary>
    /// Set from catalogue 484, the 风格包 root. wallColorPackageCatalogue becomes its children list.
    /// </summary>
    public Config.Catalogue wallColorPackageRootCatalogue;
    public List<Config.Catalogue> wallColorPackageCatalogue = new List<Config.Catalogue>();
    /// <summary>
    /// Set from catalogue 477. Its children list becomes furnitureGroupCatalogues, whose first
    /// entry is the curGroupModelCatalogue default.
    /// </summary>
    public Config.Catalogue furnitureGroupRootCatalogue;
    public List<Config.Catalogue> furnitureGroupCatalogues = new List<Config.Catalogue>();
    /// <summary>
    /// Set from catalogue 749, which SetCatalogueRootDic also classifies as 模型.
    /// </summary>
    public Config.Catalogue sellevelCatalogueRoot;
    /// <summary>
    /// 所有<设计师限宽/每延米门数>
    /// </summary>
    public List<RangeStandard> allRangeStandard = new List<RangeStandard>();
    /// <summary>
    /// Loaded from Resources in InitSystemConfig. GetSlidingRangeStandard scans it the same way
    /// GetRangeStandard scans allRangeStandard.
    /// </summary>
    public List<RangeStandard> allSlidingRangeStandard = new List<RangeStandard>();

    /// <summary>
    /// 施工人员总数
    /// </summary>
    public int allBackpacker = 8000;

    /// <summary>
    /// 用户信息变化回调
    /// </summary>
    public System.Action OnChangeUserInfo_Act;

    /// <summary>
    /// 用户信息
    /// </summary>
    public LoginReturn userInfoStatus = new LoginReturn();

    /// <summary>
    /// 登录状态
    /// </summary>
    public bool isAlreadyLogin = false;

    /// <summary>
    /// 当前施工人员
    /// </summary>
    public int currBackpacker = 0;

    /// <summary>
    /// 空间数据变化回调
    /// </summary>
    public System.Action<PlanSpaceInfo> OnChangePlanSpaceInfo_Act;

    /// <summary>
    /// 空间数据
    /// </summary>
    public PlanSpaceInfo planSpaceInfo;

    /// <summary>
    /// 当前FCL目录
    /// </summary>
    private Config.Catalogue _curFCLCatalogue;

    /// <summary>
    /// 不为空
    /// </summary>
    public Config.Catalogue curFCLCatalogue
    {
        // The first read while unset picks fclCatalogueRoot's first child's first child and keeps
        // it. The getter stays null when the root is null or either level is empty. Once a value
        // is held, it is not re-derived even if Init later replaces the root.
        get
        {
            if(_curFCLCatalogue == null && fclCatalogueRoot != null && fclCatalogueRoot.children.Count > 0
                && fclCatalogueRoot.children[0].children.Count > 0)
            {
                _curFCLCatalogue = fclCatalogueRoot.children[0].children[0];
            }
            return _curFCLCatalogue;
        }
        // Assigning null clears the choice, so the next read derives the default again.
        set { _curFCLCatalogue = value; }
    }

    /// <summary>
    /// 当前构件
    /// </summary>
    public BasicComponent curBC;

    /// <summary>
    /// 当前自定义目录
    /// </summary>
    private Config.Catalogue _curCustomCatalogue;

    /// <summary>
    /// 不为空
    /// </summary>
    public Config.Catalogue curCustomCatalogue
    {
        get
        {
            // Defaults to the first entry of wallGroundStructure, which is the children of
            // catalogue 502 set in SetStructure. A null entry at index 0 leaves the result null.
            if(_curCustomCatalogue == null && wallGroundStructure.Count > 0 && wallGroundStructure[0] != null)
            {
                _curCustomCatalogue = wallGroundStructure[0];
            }
            return _curCustomCatalogue;
        }
        // Setting null restores the fallback on the next read.
        set { _curCustomCatalogue = value; }
    }

    /// <summary>
    /// 当前模型组目录
    /// </summary>
    private Config.Catalogue _curGroupModelCatalogue;

    /// <summary>
    /// 不为空
    /// </summary>
    public Config.Catalogue curGroupModelCatalogue
    {
        get
        {
            // Defaults to the first furniture group catalogue under root 477. The pick is kept
            // until the setter replaces it.
            if(_curGroupModelCatalogue == null && furnitureGroupCatalogues != null && furnitureGroupCatalogues.Count > 0)
            {
                _curGroupModelCatalogue = furnitureGroupCatalogues[0];
            }
            return _curGroupModelCatalogue;
        }
        set { _curGroupModelCatalogue = value; }
    }

    /// <summary>
    /// 当前场景目录
    /// </summary>
    private Config.Catalogue _curHouseCatalogue;

    /// <summary>
    /// 不为空
    /// </summary>
    public Config.Catalogue curHouseCatalogue
    {
        get
        {
            // Defaults to the first child of scene root 408. A null first entry leaves the result
            // null.
            if(_curHouseCatalogue == null && sceneCatalogue != null && sceneCatalogue.Count > 0
                && sceneCatalogue[0] != null)
            {
                _curHouseCatalogue = sceneCatalogue[0];
            }
            return _curHouseCatalogue;
        }
        set { _curHouseCatalogue = value; }
    }

    /// <summary>
    /// 新消息数量
    /// </summary>
    public int? newNoticeNum = null;

    /// <summary>
    /// 相关相册数据
    /// </summary>
    public List<AlbumData> albumDatas;

    /// <summary>
    /// UpLoadComponent invokes this with (new id, old id) after dependents, the local list and the
    /// undo files have been switched to the new id.
    /// </summary>
    public System.Action<long, long> ChangeIDCallBack;

    #region 个人客户数据

    /// <summary>
    /// Null means the list has not been fetched. GetCustomerInfos asks the server only while it is
    /// null, and ClearData sets it back to null to force the next fetch.
    /// </summary>
    private List<CustomerInfo> customerInfos = null;

    /// <summary>
    /// Lookup by customer id used by IsHaveCustomerForID. It is rebuilt only in InitDicCustomers,
    /// so AddOrAmendCustomerData and DeleteCustomerData leave it unchanged until GetCustomerInfos
    /// runs again.
    /// </summary>
    private Dictionary<string, CustomerInfo> dicCustomers = new Dictionary<string, CustomerInfo>();

    /// <summary>
    /// Invoked after AddOrAmendCustomerData changes the list. DeleteCustomerData does not invoke
    /// it.
    /// </summary>
    public System.Action OnChangeCustomerData = null;
    #endregion

    void Awake()
    {
        // When more than one instance wakes, the last Awake wins. SaveRetUserConfig,
        // GetColumnArkCatalogue, GetProjectForSize and SetCalleryShow all read through Instance.
        Instance = this;
    }

    #region 权限相关
    public void SetCatalogueMask(ref List<Catalogue> catalogues)
    {
        // Delegates straight to the enterprise permission object, so enterpriseConfig and its
        // Permission must already be set.
        enterpriseConfig.Permission.SetCatalogueMask(ref catalogues);
    }
    public void SetCloudCatalogueMask(ref List<Catalogue> catalogues)
    {
        // Only sub-accounts get the cloud mask applied. Vip, enterprise accounts and None (which
        // has no case) leave the list as passed.
        switch(GetUserType())
        {
            case ConfigDataManger.UserType.Vip:
                break;
            case ConfigDataManger.UserType.企业账号:
                break;
            case ConfigDataManger.UserType.子账号:
                enterpriseConfig.Permission.SetCloudCatalogueMask(ref catalogues);
                break;
        }
    }
    #endregion

    #region 用户相关
    public enum UserType
    {
        /// <summary>
        /// 空
        /// </summary>
        None = 0,
        /// <summary>
        /// 会员
        /// </summary>
        Vip,
        /// <summary>
        /// 企业账号
        /// </summary>
        企业账号,
        /// <summary>
        /// 子账号
        /// </summary>
        子账号,
    }

    /// <summary>
    /// 获取用户类型
    /// </summary>
    public UserType GetUserType()
    {
        // Checks run in a fixed order. Missing login data gives None, and is_child wins over
        // enterprise. Any logged-in user that is neither counts as Vip. Example: is_child true
        // with enterprise true gives 子账号, and both false gives Vip.
        if(userInfoStatus == null || userInfoStatus.info == null)
            return UserType.None;
        if(userInfoStatus.info.is_child)
            return UserType.子账号;
        else if(userInfoStatus.info.enterprise && !userInfoStatus.info.is_child)
            return UserType.企业账号;
        else
            return UserType.Vip;
    }
    #endregion

    public void ClearData()
    {
        // Only the customer list is dropped. dicCustomers and every other cached field keep their
        // contents until the next GetCustomerInfos.
        customerInfos = null;
    }

    public void SaveRetUserConfig(System.Action CallBack)
    {
        // Sends a deep copy of the current default config. Only on success does a second deep copy
        // of the sent object go back into defaultConfig before CallBack runs. On failure,
        // defaultConfig is unchanged and CallBack is never invoked.
        RetUserConfig retUser = Instance.defaultConfig.config.DeepCopyJson<RetUserConfig>();
        APIRequest.Instance.APIRequestForJsonNotReturn("http://api.design-platform.example/User/setConfig", retUser, (bool isOK) =>
        {
            if(isOK)
            {
                defaultConfig.config = retUser.DeepCopyJson<RetUserConfig>();
                CallBack?.Invoke();
            }
        });
    }

    #region=======================================用户信息=================================

    public bool IsHaveCustomerForID(string id)
    {
        // Null or empty ids return false before the lookup, because Dictionary.ContainsKey throws
        // on a null key.
        if(string.IsNullOrEmpty(id))
            return false;
        return dicCustomers.ContainsKey(id);
    }

    public void AddOrAmendCustomerData(CustomerInfo info)
    {
        // The list is created lazily. Adding before any fetch therefore leaves customerInfos
        // non-null, and GetCustomerInfos will then skip the server request.
        if(customerInfos == null)
        {
            customerInfos = new List<CustomerInfo>();
        }
        // A record with a matching id is replaced in place. Otherwise it is inserted, and the list
        // is re-sorted by id with string.Compare, so the insert position 0 does not survive the
        // sort.
        for(int i = 0; i < customerInfos.Count; i++)
        {
            if(customerInfos[i].id == info.id)
            {
                customerInfos[i] = info;
                customerInfos.Sort((x, y) => { return string.Compare(x.id, y.id); });
                OnChangeCustomerData?.Invoke();
                return;
            }
        }
        customerInfos.Insert(0, info);
        customerInfos.Sort((x, y) => { return string.Compare(x.id, y.id); });
        OnChangeCustomerData?.Invoke();
    }
    #endregion

    #region 整柜相关

    /// <param name="isCombine">是否组合柜目录</param>
    public List<Catalogue> GetColumnArkCatalogue(bool isCombine = false)
    {
        // Works on a JSON deep copy, so removing children never alters the shared
        // columnArkCatalogue. Only the second level is filtered. With isCombine true, only
        // children whose identity equals the 组合柜 enum value as a number string are kept. Otherwise
        // exactly those children are removed.
        List<Catalogue> retCatas = ConfigDataManger.Instance.columnArkCatalogue.DeepCopyJson<List<Catalogue>>();
        foreach(var cata in retCatas)
        {
            // The loop runs backwards so that removing a child does not shift the next child into
            // the index just visited.
            for(int i = cata.children.Count - 1; i >= 0; i--)
            {
                var tempCata = cata.children[i];
                if(isCombine)
                {
                    if(cata.children[i].identity != ((int)ModelClass.ColumuArkType.组合柜).ToString())
                    {
                        cata.children.Remove(tempCata);
                    }
                }
                else
                {
                    if(cata.children[i].identity == ((int)ModelClass.ColumuArkType.组合柜).ToString())
                    {
                        cata.children.Remove(tempCata);
                    }
                }
            }
        }
        return retCatas;
    }

    #endregion

    #region 目录信息操作
    public void DeleteCustomerData(CustomerInfo info)
    {
        // Removes only the first match found scanning from the end. customerInfos must already be
        // loaded here, and removal keeps the list's id order.
        for(int i = customerInfos.Count - 1; i >= 0; i--)
        {
            if(customerInfos[i].id == info.id)
            {
                customerInfos.Remove(customerInfos[i]);
                return;
            }
        }
    }

    public void GetCustomerInfos(System.Action<List<CustomerInfo>> _callBack)
    {
        // The first call fetches from the server, stores the result, sorts it by id and indexes
        // it. Later calls reuse that cache. Either way the callback receives a deep copy, so edits
        // by the caller do not reach the cached list.
        if(customerInfos == null)
        {
            APIRequest.Instance.GetCustomers((List<CustomerInfo> infos) =>
            {
                customerInfos = infos;
                customerInfos.Sort((x, y) => { return string.Compare(x.id, y.id); });
                InitDicCustomers();
                _callBack?.Invoke(customerInfos.DeepCopyJson<List<CustomerInfo>>());
            });
        }
        else
        {
            InitDicCustomers();
            _callBack?.Invoke(customerInfos.DeepCopyJson<List<CustomerInfo>>());
        }
    }

    private void InitDicCustomers()
    {
        // Dictionary.Add throws ArgumentException if two customers share an id, so the fetched
        // list must have unique ids.
        dicCustomers.Clear();
        foreach(CustomerInfo info in customerInfos)
        {
            dicCustomers.Add(info.id, info);
        }
    }

    #endregion

    #region=======================================地区相关================================
    public List<AreaData> allAreaDatas = new List<AreaData>();
    /// <summary>
    /// 地区信息
    /// </summary>
    public Dictionary<string, List<AreaData>> dicAreaDatas = new Dictionary<string, List<AreaData>>();
    /// <summary>
    /// Caps both the hot-area list length and the search-history length at four.
    /// </summary>
    int areaNum = 4;
    /// <summary>
    /// Starts empty. GetAreaSearchHistory replaces it with the list read from disk, and
    /// SaveAreaSearchHistory edits whatever list is held at the time.
    /// </summary>
    List<AreaData> areaSearchHistory = new List<AreaData>();
    public void InitAllAreaDatas(List<AreaData> datas)
    {
        // The two fixed keys go in first, then one key per first pinyin letter. GetHotAreaSearch
        // and SetAllAreaDatasForLetter both sort the passed list in place, so allAreaDatas ends up
        // ordered by pinyin.
        this.allAreaDatas = datas;
        dicAreaDatas.Clear();
        //设置历史搜索
        dicAreaDatas.Add("历史", GetAreaSearchHistory());
        //设置热门
        dicAreaDatas.Add("热门", GetHotAreaSearch(datas));
        //设置全部地区
        SetAllAreaDatasForLetter(datas);
        Debug.Log("初始化完成！");
    }

    private void SetAllAreaDatasForLetter(List<AreaData> datas)
    {
        //排序
        datas.Sort((x, y) => { return string.Compare(x.pinyin, y.pinyin); });
        foreach(var v in datas)
        {
            // The group key is the first character of the trimmed pinyin. An empty pinyin makes
            // Substring throw. Because the list was sorted first, each letter's group is in pinyin
            // order. Example: 'beijing' and 'baoding' both land under 'b', with baoding first.
            string str = v.pinyin.Trim().Substring(0, 1);
            if(dicAreaDatas.ContainsKey(str))
            {
                dicAreaDatas[str].Add(v);
            }
            else
            {
                var list = new List<AreaData>();
                list.Add(v);
                dicAreaDatas.Add(str, list);
            }
        }
    }

    /// <summary>
    /// 获取热门地区
    /// </summary>
    public List<AreaData> GetHotAreaSearch(List<AreaData> datas)
    {
        var list = new List<AreaData>();

        // Sorts by records_count descending using a subtraction comparator, then takes the first
        // four entries with level 2. Fewer come back when the list has fewer such entries.
        datas.Sort((x, y) => { return y.records_count - x.records_count; });
        foreach(var v in datas)
        {
            if(v.level == 2)
                list.Add(v);
            if(list.Count == areaNum)
                break;
        }
        return list;
    }

    /// <summary>
    /// 获取地区搜索历史
    /// </summary>
    public List<AreaData> GetAreaSearchHistory()
    {
        // A missing or empty file resets the history to a new empty list. The returned object is
        // the same list that SaveAreaSearchHistory later edits, so the 历史 entry tracks those
        // edits.
        string jsonPath = CommFuns.GetFileLoadOutPath(ConfigInfo.AreaSearchHistoryJson);
        string jsonStr = CommFuns.ReadJson(jsonPath);
        if(string.IsNullOrEmpty(jsonStr))
        {
            areaSearchHistory = new List<AreaData>();
        }
        else
        {
            areaSearchHistory = JsonHelper.ConvertClass<List<AreaData>>(jsonStr);
        }
        return areaSearchHistory;
    }

    public void SaveAreaSearchHistory(AreaData data)
    {
        if(data == null)
            return;
        // An area already present, matched by id, moves to the front. A new one is inserted at the
        // front, and the last entry is dropped once the list exceeds four. Example: [A,B,C,D] plus
        // E gives [E,A,B,C], and [A,B,C,D] plus C gives [C,A,B,D].
        AreaData lastData = null;
        foreach(var v in areaSearchHistory)
        {
            if(v.id == data.id)
            {
                lastData = v;
                break;
            }
        }
        if(lastData == null)
        {
            areaSearchHistory.Insert(0, data);
            if(areaSearchHistory.Count > areaNum)
                areaSearchHistory.Remove(areaSearchHistory[areaSearchHistory.Count - 1]);
        }
        else
        {
            areaSearchHistory.Remove(lastData);
            areaSearchHistory.Insert(0, data);
        }
        // The whole history is written back to the same file after every call.
        string json = JsonHelper.ConvertJson<List<AreaData>>(areaSearchHistory);
        string jsonPath = CommFuns.GetFileLoadOutPath(ConfigInfo.AreaSearchHistoryJson);
        CommFuns.SaveFile(jsonPath, json);
    }
    #endregion

    #region=======================================用户配置相关================================

    /// <summary>
    /// 默认搜索条件
    /// </summary>
    public Dictionary<long, Vector3Int> dicDefaultSearch = new Dictionary<long, Vector3Int>();
    /// <summary>
    /// 默认板件深度
    /// </summary>
    public Dictionary<long, int> dicDefaultDepth = new Dictionary<long, int>();

    /// <summary>
    /// The keys are the first-level ids that InitColumnArkConfig maps to cabinet catalogues, plus
    /// 94. Clearing first lets Init run again without Add throwing on keys already present.
    /// </summary>
    private void SetDefaultSearch()
    {
        dicDefaultSearch.Clear();

        dicDefaultSearch.Add(86, new Vector3Int(2100, 2700, 2500));
        dicDefaultSearch.Add(88, new Vector3Int(3000, 2400, 2500));
        dicDefaultSearch.Add(89, new Vector3Int(1800, 2400, 2500));
        dicDefaultSearch.Add(90, new Vector3Int(1800, 2400, 2500));
        dicDefaultSearch.Add(91, new Vector3Int(3000, 2400, 2500));
        dicDefaultSearch.Add(92, new Vector3Int(2400, 2400, 2500));
        dicDefaultSearch.Add(93, new Vector3Int(1800, 2400, 2500));
        dicDefaultSearch.Add(94, new Vector3Int(2400, 2700, 2500));
    }

    private void SetDefaultDepth()
    {
        // Uses the same keys as dicDefaultSearch and holds one depth value per key, e.g. 86 maps
        // to 600.
        dicDefaultDepth.Clear();
        dicDefaultDepth.Add(86, 600);
        dicDefaultDepth.Add(88, 570);
        dicDefaultDepth.Add(89, 350);
        dicDefaultDepth.Add(90, 350);
        dicDefaultDepth.Add(91, 350);
        dicDefaultDepth.Add(92, 350);
        dicDefaultDepth.Add(93, 570);
        dicDefaultDepth.Add(94, 530);
    }
    /// <summary>
    /// 默认添加的整柜图库整柜条件 key: 添加条件路径名 value : 目录ID
    /// </summary>
    public Dictionary<string, long> dicDefaultAddColumnArk = new Dictionary<string, long>();
    private void SetDefaultAddColumnArk()
    {
        dicDefaultAddColumnArk.Clear();
        // The names of the blank entries are not in this copy: a repeated blank name keeps the first.
        dicDefaultAddColumnArk.Add("", 30695);
        dicDefaultAddColumnArk.TryAdd("", 96395);
        dicDefaultAddColumnArk.TryAdd("", 1168);
        // Add throws ArgumentException on a key already present, so each named key in this table
        // must stay unique.
        dicDefaultAddColumnArk.Add("底柜", 10);
        dicDefaultAddColumnArk.Add("橱柜底柜", 954);
        dicDefaultAddColumnArk.Add("顶柜", 8);
        dicDefaultAddColumnArk.Add("侧柜", 4);
        dicDefaultAddColumnArk.TryAdd("", 1211);
    }

    public void OnChangeUserInfo()
    {
        // The current userInfoStatus is written to disk before the listeners are notified.
        SaveUserInfoConfig();
        if(OnChangeUserInfo_Act != null)
        {
            OnChangeUserInfo_Act();
        }
    }

    public void OnChangePlanSpaceInfo()
    {
        Debug.Log("刷新空间数据！");
        // Nothing is raised while planSpaceInfo is null, even when listeners exist.
        if(OnChangePlanSpaceInfo_Act != null && planSpaceInfo != null)
        {
            OnChangePlanSpaceInfo_Act(planSpaceInfo);
        }
    }

    /// <summary>
    /// Builds the path from the catalogue upward through allCatalogueDic, prepending each name. For
    /// C (pid B), B (pid A) and A (pid 0), C gives "B/C", or "A/B/C" with containsRoot. A root
    /// passed directly returns "" or "A/". A parent id missing from the dictionary ends the walk
    /// with the path built so far.
    /// </summary>
    public string GetCatalogueLevel(Catalogue _catalogue, bool containsRoot = false, string path = "")
    {
        if(_catalogue.pid == 0)
        {
            if(containsRoot)
            {
                path = _catalogue.GetName() + "/" + path;
                return path;
            }
            else
            {
                return path;
            }
        }
        else
        {
            if(string.IsNullOrEmpty(path))
            {
                path = _catalogue.GetName();
            }
            else
            {
                path = _catalogue.GetName() + "/" + path;
            }
        }
        if(allCatalogueDic.ContainsKey(_catalogue.pid))
            return GetCatalogueLevel(allCatalogueDic[_catalogue.pid], containsRoot, path);
        else
        {
            return path;
        }
    }

    /// <summary>
    /// 应用配置
    /// </summary>
    public AppConfig appConfig = new AppConfig();

    /// <summary>
    /// 保存应用配置
    /// </summary>
    public void SaveAppConfig()
    {
        // Writes appConfig to SystemConfig/AppConfig.json, which InitSystemConfig reads back.
        string json = JsonHelper.ConvertJson<AppConfig>(appConfig);
        string path = CommFuns.GetFileLoadOutPath("SystemConfig/AppConfig.json");
        CommFuns.SaveFile(path, json);
    }

    /// <summary>
    /// 系统配置
    /// </summary>
    public SystemConfig systemConfig = new SystemConfig();
    /// <summary>
    /// 用户配置
    /// </summary>
    public UserConfig userConfig = new UserConfig();
    /// <summary>
    /// 用户默认配置
    /// </summary>
    public RetDefaultConfig defaultConfig = new RetDefaultConfig();
    /// <summary>
    /// 企业用户配置
    /// </summary>
    public EnterpriseConfig enterpriseConfig = new EnterpriseConfig();

    /// <summary>
    /// 保存用户信息配置
    /// </summary>
    public void SaveUserInfoConfig(LoginReturn info = null)
    {
        // A passed value replaces userInfoStatus before writing. Null writes the current
        // userInfoStatus unchanged.
        LoginReturn retUser = info;
        if(retUser == null)
            retUser = userInfoStatus;
        else
            userInfoStatus = retUser;
        string json = JsonHelper.ConvertJson<LoginReturn>(retUser);
        string path = CommFuns.GetFileLoadOutPath(ConfigInfo.UserInfoPath);
        CommFuns.SaveFile(path, json);
    }

    /// <summary>
    /// 保存用户配置
    /// </summary>
    public void SaveUserConfig(UserConfig value = null)
    {
        // Same pattern as SaveUserInfoConfig. A passed value becomes userConfig, and null saves
        // the current one to SystemConfig/UserConfig.json.
        UserConfig _userConfig = value;
        if(_userConfig == null)
            _userConfig = userConfig;
        else
            userConfig = _userConfig;
        string json = JsonHelper.ConvertJson<UserConfig>(_userConfig);
        string path = CommFuns.GetFileLoadOutPath("SystemConfig/UserConfig.json");
        CommFuns.SaveFile(path, json);
    }
    #endregion

    /// <summary>
    /// 材质目录
    /// </summary>
    public List<Catalogue> dicMaterialInfo = new List<Catalogue>();
    /// <summary>
    /// 结构板目录
    /// </summary>
    public List<Catalogue> dicJCComponent = new List<Catalogue>();
    /// <summary>
    /// 成品类整柜结构板
    /// </summary>
    public List<Catalogue> dicJCForFCLComponent = new List<Catalogue>();
    /// <summary>
    /// 成品类装饰线
    /// </summary>
    public List<Catalogue> dicFJComponent = new List<Catalogue>();
    /// <summary>
    /// 饰件目录
    /// </summary>
    public List<Catalogue> dicSiPinComponent = new List<Catalogue>();
    /// <summary>
    /// 门板目录
    /// </summary>
    public List<Catalogue> dicDoor = new List<Catalogue>();
    /// <summary>
    /// 橱柜门板
    /// </summary>
    public List<Catalogue> dicDoorCoumnArk = new List<Catalogue>();
    /// <summary>
    /// 五金目录
    /// </summary>
    public List<Catalogue> dicHardware = new List<Catalogue>();
    /// <summary>
    /// 橱柜五金目录
    /// </summary>
    public List<Catalogue> dicHardwareCoumnArk = new List<Catalogue>();

    /// <summary>
    /// 成品安装件根目录
    /// </summary>
    public Catalogue finishedProductsRoot = new Catalogue(0, null, 0, null);

    /// <summary>
    /// 成品安装件子目录
    /// </summary>
    public List<Catalogue> dicFinishedProducts = new List<Catalogue>();
    /// <summary>
    /// 家电
    /// </summary>
    public List<Catalogue> jiaDians = new List<Catalogue>();
    /// <summary>
    /// 饰品
    /// </summary>
    public List<Catalogue> shiPins = new List<Catalogue>();

    /// <summary>
    /// 房间渲染场景
    /// </summary>
    public List<Catalogue> roomSceneList = new List<Catalogue>();
    /// <summary>
    /// 排门场景
    /// </summary>
    public List<Catalogue> dicDoorAndWindows = new List<Catalogue>();
    /// <summary>
    /// 门窗选择场景
    /// </summary>
    public List<Catalogue> dicSceneWallModel = new List<Catalogue>();

    /// <summary>
    /// 套装门根目录
    /// </summary>
    public Catalogue suitDoorRoot = new Catalogue(0, null, 0, null);

    /// <summary>
    /// 移门编辑目录
    /// </summary>
    public List<Catalogue> frame_YiMen = new List<Catalogue>();
    public List<Catalogue> JCComponent_YiMen = new List<Catalogue>();
    public List<Catalogue> FJ_YiMen = new List<Catalogue>();

    /// <summary>
    /// 木门编辑目录
    /// </summary>
    public List<Catalogue> frame_WoodDoor = new List<Catalogue>();
    public List<Catalogue> core_WoodDoor = new List<Catalogue>();
    public List<Catalogue> lock_WoodDoor = new List<Catalogue>();
    public List<Catalogue> eyebrow_WoodDoor = new List<Catalogue>();

    /// <summary>
    /// 整柜目录 键 : 一级目录ID / 值 : 三级目录ID
    /// </summary>
    public Dictionary<long, List<Catalogue>> dicColumnArk = new Dictionary<long, List<Catalogue>>();

    /// <summary>
    /// 整柜默认尺寸 键 : 目录ID
    /// </summary>
    public Dictionary<long, Dictionary<string, List<CoumnArkSize>>> dicColumnArkSize = new Dictionary<long, Dictionary<string, List<CoumnArkSize>>>();
    /// <summary>
    /// 地址
    /// </summary>
    public List<AddClass> adrrList = new List<AddClass>();
    /// <summary>
    /// 单独可以修改的模型目录
    /// </summary>
    public List<Config.Catalogue> CanEditModelCatalogues = new List<Config.Catalogue>();

    /// <summary>
    /// 显示层级相关
    /// </summary>
    public LayoutSetting layoutSetting = new LayoutSetting();

    /// <summary>
    /// 标签相关
    /// </summary>
    public List<ComTag> allComTags = new List<ComTag>();

    /// <summary>
    /// Rebuilds the sliding-door editor lists from fixed ids. frame_YiMen collects catalogues 278
    /// and 279 themselves. JCComponent_YiMen and FJ_YiMen are pointed at the children list of 324
    /// or 318 rather than a copy, and they stay as the cleared list when the id is missing.
    /// </summary>
    public void InitYiMenEditorCatalogue()
    {
        Catalogue cata = null;
        frame_YiMen.Clear();
        if((cata = GetCatalogueForID(278)) != null)
            frame_YiMen.Add(cata);
        if((cata = GetCatalogueForID(279)) != null)
            frame_YiMen.Add(cata);
        JCComponent_YiMen.Clear();
        if((cata = GetCatalogueForID(324)) != null)
            JCComponent_YiMen = cata.children;
        FJ_YiMen.Clear();
        if((cata = GetCatalogueForID(318)) != null)
            FJ_YiMen = cata.children;
    }

    /// <summary>
    /// Each wood-door list is cleared and then holds at most one catalogue: 737, 738, 739 or 455.
    /// </summary>
    public void InitWoodDoorEditorCatalogue()
    {
        Catalogue cata = null;
        frame_WoodDoor.Clear();
        if((cata = GetCatalogueForID(737)) != null)
            frame_WoodDoor.Add(cata);
        core_WoodDoor.Clear();
        if((cata = GetCatalogueForID(738)) != null)
            core_WoodDoor.Add(cata);
        lock_WoodDoor.Clear();
        if((cata = GetCatalogueForID(739)) != null)
            lock_WoodDoor.Add(cata);
        eyebrow_WoodDoor.Clear();
        if((cata = GetCatalogueForID(455)) != null)
            eyebrow_WoodDoor.Add(cata);
    }

    /// <summary>
    /// 初始化目录与构件数据
    /// </summary>
    public void Init()
    {
        Debug.Log("初始化数据!");
        // If the catalogue JSON does not convert, Init stops before touching any other field, so
        // earlier catalogues and components stay in place.
        string json = CommFuns.ReadJson(CommFuns.GetFileLoadOutPath(ConfigInfo.AllCatalogue));
        allCatalogue = JsonHelper.ConvertClass<List<Catalogue>>(json);
        if(allCatalogue == null)
            return;
        // This call must come first. Every GetCatalogueForID below reads the dictionary it builds,
        // and SetRename then edits those same catalogue objects through it.
        GetAllCatalogue();
        if(enterpriseConfig != null && enterpriseConfig.Permission != null)
        {
            enterpriseConfig.Permission.SetRename(ref allCatalogueDic);
        }
        // Components load after the catalogue dictionary exists, and before the root fields below
        // are reassigned.
        InitComponent();
        // A missing id sets a root field to null. The paired child list then keeps its earlier
        // value, because it is only reassigned when the root is found.
        columnArkCatalogueRoot = GetCatalogueForID(85);
        if(columnArkCatalogueRoot != null)
            columnArkCatalogue = columnArkCatalogueRoot.children;
        cPlateCatalogueRoot = GetCatalogueForID(658);
        cNewPlateCatalogueRoot = GetCatalogueForID(761);
        cSpellPlateCatalogueRoot = GetCatalogueForID(700);
        slidingDoorCatalogueRoot = GetCatalogueForID(277);
        if(slidingDoorCatalogueRoot != null)
            slidingDoorCatalogue = slidingDoorCatalogueRoot.children;
        fclCatalogueRoot = GetCatalogueForID(84);
        sceneCatalogueRoot = GetCatalogueForID(408);
        if(sceneCatalogueRoot != null)
            sceneCatalogue = sceneCatalogueRoot.children;
        textureCatalogue.Clear();
        textureRootCatalogue = GetCatalogueForID(60);
        if(textureRootCatalogue != null)
        {
            textureCatalogue = textureRootCatalogue.children;
            Debug.Log(textureCatalogue.Count + "纹理目录数量");
        }
        InitYiMenEditorCatalogue();
        InitWoodDoorEditorCatalogue();
        modelRootCatalogue = GetCatalogueForID(1);
        if(modelRootCatalogue != null)
        {
            // The deep copy makes new catalogue objects, so the Contains test against the original
            // catalogue 347 relies on how Catalogue defines equality.
            compontentCatalogue = modelRootCatalogue.children.DeepCopyJson<List<Catalogue>>();
            Catalogue finishedCata = GetCatalogueForID(347);
            if(finishedCata != null && compontentCatalogue.Contains(finishedCata))
            {
                compontentCatalogue.Remove(finishedCata);
            }
        }
        colorPackageRootCatalogue = GetCatalogueForID(209);
        if(colorPackageRootCatalogue != null)
            colorPackageCatalogue = colorPackageRootCatalogue.children;
        wallColorPackageRootCatalogue = GetCatalogueForID(484);
        if(wallColorPackageRootCatalogue != null)
            wallColorPackageCatalogue = wallColorPackageRootCatalogue.children;
        furnitureGroupRootCatalogue = GetCatalogueForID(477);
        if(furnitureGroupRootCatalogue != null)
            furnitureGroupCatalogues = furnitureGroupRootCatalogue.children;
        sellevelCatalogueRoot = GetCatalogueForID(749);
        SkyCatalogue = GetCatalogueForID(671);
        SkyCatalogueExteriorDay = GetCatalogueForID(674);
        SkyCatalogueExteriorEvening = GetCatalogueForID(675);
        SkyCataloguePureColor = GetCatalogueForID(673);
        iesRootCatalogue = GetCatalogueForID(677);
        spellingABrickRoot = GetCatalogueForID(703);
        SpellBrickTemplateRoot = GetCatalogueForID(705);
        suitDoorRoot = GetCatalogueForID(248);
        customizeModelCatalogueRoot = GetCatalogueForID(745);
        // The remaining helpers only read allCatalogueDic. The default tables at the end depend on
        // nothing loaded and clear themselves first, so Init can run more than once.
        SetStructure();
        SetCanEditModel();
        InitJCComponentConfig();
        InitShiPinComponentConfig();
        InitDoorConfig();
        InitFinishedProductConfig();
        InitDoorWindowConfig();
        InitHardware();
        InitSceneWallModelConfig();
        InitRoomSceneConfig();
        InitColumnArkConfig();
        InitJiaDiansConfig();
        InitShiPinsConfig();
        InitColumnArkSize();
        InitMaterialInfo();
        SetDefaultSearch();
        SetDefaultDepth();
        SetDefaultAddColumnArk();
    }

    /// <summary>
    /// 获取未上传构件
    /// </summary>
    public List<BasicComponent> GetUnuploadedComponent()
    {
        // Collects components whose mode is -1, skipping null entries and any object already
        // collected.
        List<BasicComponent> list = new List<BasicComponent>();
        foreach(var v in localComponents)
        {
            if(v != null && v.mode == -1 && !list.Contains(v))
                list.Add(v);
        }
        return list;
    }

    /// <summary>
    /// 隐藏没有构件的自定义目录
    /// </summary>
    public void SetHiddenCatalogue()
    {
        // Adds to the permission mask every catalogue named 自定义 that HaveCom reports as having no
        // components and that is not masked yet. It never removes ids, and
        // enterpriseConfig.Permission must be set when the catalogue list is non-empty.
        if(allCatalogue == null || allCatalogue.Count == 0)
            return;
        foreach(var v in allCatalogueDic)
        {
            if(v.Value.name == "自定义" && !enterpriseConfig.Permission.CatalogueMask.Contains(v.Value.id) && !v.Value.HaveCom())
            {
                enterpriseConfig.Permission.CatalogueMask.Add(v.Value.id);
            }
        }
    }

    /// <summary>
    /// 获取最近方案
    /// </summary>
    public void GetLatestPlan()
    {
        latestPlans.Clear();
        topPlans.Clear();
        // Only components the user owns (owner) and classified as 场景 or 整柜 count, and
        // default(ClassifyType) results are skipped. Pinned ones also go to topPlans, in
        // localComponents order.
        List<ModelClass.ClassifyType> planTypes = new List<ModelClass.ClassifyType>();
        planTypes.Add(ModelClass.ClassifyType.场景);
        planTypes.Add(ModelClass.ClassifyType.整柜);
        foreach(var v in localComponents)
        {
            ModelClass.ClassifyType type = v.GetClassifyType();
            if(type != default(ModelClass.ClassifyType) && v.owner && planTypes.Contains(type))
            {
                latestPlans.Add(v);
                if(layoutSetting != null && layoutSetting.tops.Contains(v.id))
                {
                    topPlans.Add(v);
                }
            }
        }
        if(latestPlans.Count > 0)
        {
            // Sorts newest update_time first by casting both values to int and subtracting.
            latestPlans.Sort((x, y) => { return (int)y.update_time - (int)x.update_time; });
            Debug.Log("方案数量：" + latestPlans.Count);
        }
    }

    private void SetStructure()
    {
        // Catalogue 502 supplies wallGroundStructure, which is its own children list. 499 becomes
        // wallStructureCatalogue, and both are 造型 classification roots.
        structureCatalogueRoot = GetCatalogueForID(502);
        if(structureCatalogueRoot != null)
            wallGroundStructure = structureCatalogueRoot.children;
        wallStructureCatalogue = GetCatalogueForID(499);
    }

    private void SetCanEditModel()
    {
        CanEditModelCatalogues.Clear();
        // Only ids found in the tree are added, in the order listed here.
        foreach(long id in new long[] { 248, 249, 5, 3, 347 })
        {
            Catalogue cata = GetCatalogueForID(id);
            if(cata != null)
                CanEditModelCatalogues.Add(cata);
        }
    }

    public void InitAddrData()
    {
        // Reads address data from Resources, not from the writable output folder used by the
        // settings files.
        adrrList = JsonHelper.ConvertClass<List<AddClass>>(CommFuns.ReadJsonForResources("SystemConfig/AllAddressInfo"));
    }

    public void AddUseData(long id, int num, long _time)
    {
        // Updates only the in-memory component, and nothing is saved. The next InitComponent
        // overwrites these fields with OperationDataManage's values for ids it knows.
        BasicComponent bc = GetLocalComponentDicForID(id);
        if(bc != null)
        {
            bc.useNum = num;
            bc.useTime = _time;
        }
    }

    /// <summary>
    /// 读取本地构件
    /// </summary>
    public void InitComponent()
    {
        // Reads the local component file and treats unconvertible data as an empty list. Usage
        // counts and last-use times from OperationDataManage are copied onto each matching id.
        // Then the dictionaries and latest plans are rebuilt.
        string json = CommFuns.ReadJson(CommFuns.GetFileLoadOutPath(ConfigInfo.LocalComponent));
        localComponents = JsonHelper.ConvertClass<List<BasicComponent>>(json);
        if(localComponents == null)
            localComponents = new List<BasicComponent>();
        Dictionary<long, int> useNums = OperationDataManage.Instance.GetUseComponent();
        Dictionary<long, long> useTimes = OperationDataManage.Instance.GetLatestUsedComponentTime();
        foreach(var v in localComponents)
        {
            if(useNums.ContainsKey(v.id))
                v.useNum = useNums[v.id];
            if(useTimes.ContainsKey(v.id))
                v.useTime = useTimes[v.id];
        }
        SetLocalComponentDic(localComponents);
        GetLatestPlan();
    }

    /// <summary>
    /// Swaps in the caller's list without reading the file, merging usage data or refreshing latest
    /// plans. The list object itself is kept, so later edits here change the caller's list.
    /// </summary>
    public void InitComponent(List<BasicComponent> list)
    {
        localComponents = list;
        SetLocalComponentDic(localComponents);
    }

    private void SetLocalComponentDic(List<BasicComponent> components)
    {
        // All three dictionaries are cleared, but cataIds_HaveComponent is not, so catalogue ids
        // from earlier loads stay in it.
        localComponentDic.Clear();
        _localComponentDic.Clear();
        cataComponentDic.Clear();
        if(components == null)
        {
            Debug.LogError("components is null!");
            return;
        }
        foreach(var v in components)
        {
            // Indexer assignment means a later duplicate id replaces the earlier one in
            // localComponentDic, while cataComponentDic still lists both under their catalogue
            // ids.
            localComponentDic[v.id] = v;
            long cid = v.GetCID();
            if(cataComponentDic.ContainsKey(cid))
            {
                cataComponentDic[cid].Add(v);
            }
            else
            {
                cataComponentDic.Add(cid, new List<BasicComponent>() { v });
            }
            if(!cataIds_HaveComponent.Contains(v.GetCID()))
                cataIds_HaveComponent.Add(v.GetCID());
        }
        // _localComponentDic keeps only the persisted components. Cached ones are then added to
        // localComponentDic alone, and only where no persisted component has that id.
        // AddLocalComponent uses this split to tell cached items, which it inserts, from persisted
        // ones, which it replaces.
        foreach(var v in localComponentDic)
        {
            _localComponentDic.Add(v.Key, v.Value);
        }
        if(cacheComponentDic != null && cacheComponentDic.Count > 0)
        {
            foreach(var v in cacheComponentDic)
            {
                if(!localComponentDic.ContainsKey(v.Key))
                    localComponentDic.Add(v.Key, v.Value);
            }
        }
    }

    /// <summary>
    /// 保存系统配置
    /// </summary>
    public void SaveSystemConfig()
    {
        // Writes systemConfig to the same SystemConfig.json that InitSystemConfig reads.
        string json = JsonHelper.ConvertJson<SystemConfig>(systemConfig);
        CommFuns.SaveFile(CommFuns.GetFileLoadOutPath("SystemConfig/SystemConfig.json"), json);
    }

    /// <summary>
    /// 读取系统配置
    /// </summary>
    public void InitSystemConfig()
    {
        // Settings files come from the output folder, while the range standards and language data
        // come from Resources.
        systemConfig = JsonHelper.ConvertClass<SystemConfig>(CommFuns.ReadJson(CommFuns.GetFileLoadOutPath("SystemConfig/SystemConfig.json")));
        allRangeStandard = JsonHelper.ConvertClass<List<RangeStandard>>(CommFuns.ReadJsonForResources("SystemConfig/RangeStandard"));
        allSlidingRangeStandard = JsonHelper.ConvertClass<List<RangeStandard>>(CommFuns.ReadJsonForResources("SystemConfig/SlidingRangeStandard"));
        MultilingualManage.Instance.languageDatas = JsonHelper.ConvertClass<List<LanguageData>>(CommFuns.ReadJsonForResources("SystemConfig/Language"));
        appConfig = JsonHelper.ConvertClass<AppConfig>(CommFuns.ReadJson(CommFuns.GetFileLoadOutPath("SystemConfig/AppConfig.json")));
        userConfig = JsonHelper.ConvertClass<UserConfig>(CommFuns.ReadJson(CommFuns.GetFileLoadOutPath("SystemConfig/UserConfig.json")));
        userInfoStatus = JsonHelper.ConvertClass<LoginReturn>(CommFuns.ReadJson(CommFuns.GetFileLoadOutPath(ConfigInfo.UserInfoPath)));
        // A missing user config is recreated. When PlayerPrefs still holds a Token, the token is
        // moved into the new config, removed from PlayerPrefs and saved to UserConfig.json, so the
        // move happens at most once.
        if(userConfig == null)
        {
            userConfig = new UserConfig();
            if(CommFuns.GetPlayerPrefs("Token") != null)
            {
                userConfig.token = CommFuns.GetPlayerPrefs("Token");
                CommFuns.DeletePlayerPrefs("Token");
                SaveUserConfig();
            }
        }
    }

    private void InitMaterialInfo()
    {
        // Copies the children of catalogue 111, the 材质 root, into a fresh list so that later
        // changes to that list leave the tree alone.
        dicMaterialInfo.Clear();
        Catalogue cata = GetCatalogueForID(111);
        if(cata != null && cata.children != null)
            dicMaterialInfo.AddRange(cata.children);
    }

    /// <summary>
    /// 初始化整柜默认尺寸
    /// </summary>
    private void InitColumnArkSize()
    {
        // Outer keys are the cabinet catalogue ids that dicColumnArk points to (95 and 97 to 102),
        // plus 599, 601 and 605. Inner keys are size-group names. Several groups reuse the same
        // list objects; singleColumn, for example, sits under 95, 98, 99, 100, 101 and 102, so
        // changing one list changes every group holding it.
        dicColumnArkSize.Clear();
        var wardrobeSizes = new Dictionary<string, List<CoumnArkSize>>();
        var singleColumn = new List<CoumnArkSize>();
        singleColumn.Add(new CoumnArkSize("单列", new Vector3(450, 2100, 550)));
        wardrobeSizes.Add("单列", singleColumn);
        var doubleColumn = new List<CoumnArkSize>();
        doubleColumn.Add(new CoumnArkSize("双列", new Vector3(900, 2100, 550)));
        wardrobeSizes.Add("双列", doubleColumn);
        var sideArk = new List<CoumnArkSize>();
        sideArk.Add(new CoumnArkSize("侧柜", new Vector3(450, 2100, 550)));
        wardrobeSizes.Add("侧柜", sideArk);
        var multiColumn = new List<CoumnArkSize>();
        multiColumn.Add(new CoumnArkSize("两门", new Vector3(1600, 2100, 550)));
        multiColumn.Add(new CoumnArkSize("三门", new Vector3(2400, 2100, 550)));
        multiColumn.Add(new CoumnArkSize("四门", new Vector3(3200, 2100, 550)));
        multiColumn.Add(new CoumnArkSize("五门", new Vector3(4000, 2100, 550)));
        multiColumn.Add(new CoumnArkSize("六门", new Vector3(4800, 2100, 550)));
        wardrobeSizes.Add("多列", multiColumn);
        var slidingColumn = new List<CoumnArkSize>();
        slidingColumn.Add(new CoumnArkSize("两门", new Vector3(1600, 2100, 550)));
        slidingColumn.Add(new CoumnArkSize("三门", new Vector3(2400, 2100, 550)));
        slidingColumn.Add(new CoumnArkSize("四门", new Vector3(3200, 2100, 550)));
        slidingColumn.Add(new CoumnArkSize("五门", new Vector3(4000, 2100, 550)));
        slidingColumn.Add(new CoumnArkSize("六门", new Vector3(4800, 2100, 550)));
        wardrobeSizes.Add("移门列柜", slidingColumn);
        var openDoorColumn = new List<CoumnArkSize>();
        openDoorColumn.Add(new CoumnArkSize("三门", new Vector3(1200, 2100, 550)));
        openDoorColumn.Add(new CoumnArkSize("四门", new Vector3(1600, 2100, 550)));
        openDoorColumn.Add(new CoumnArkSize("五门", new Vector3(2000, 2100, 550)));
        openDoorColumn.Add(new CoumnArkSize("六门", new Vector3(2400, 2100, 550)));
        wardrobeSizes.Add("开门列柜", openDoorColumn);
        var corner = new List<CoumnArkSize>();
        corner.Add(new CoumnArkSize("转角", new Vector3(550, 2100, 550)));
        wardrobeSizes.Add("转角", corner);
        var tatamiBed = new List<CoumnArkSize>();
        tatamiBed.Add(new CoumnArkSize("榻米床", new Vector3(1800, 2100, 430)));
        wardrobeSizes.Add("榻米床", tatamiBed);
        var tatamiArk = new List<CoumnArkSize>();
        tatamiArk.Add(new CoumnArkSize("榻米柜", new Vector3(2100, 430, 600)));
        wardrobeSizes.Add("榻米柜", tatamiArk);
        var arc = new List<CoumnArkSize>();
        arc.Add(new CoumnArkSize("弧形", new Vector3(450, 2100, 550)));
        wardrobeSizes.Add("弧形", arc);
        dicColumnArkSize.Add(95, wardrobeSizes);

        // lowArk and highArk are shared by the 98 and 99 tables. The bookcase table 101 builds its
        // own low and high lists further down.
        var lowArk = new List<CoumnArkSize>();
        lowArk.Add(new CoumnArkSize("矮柜", new Vector3(400, 900, 300)));
        var highArk = new List<CoumnArkSize>();
        highArk.Add(new CoumnArkSize("高柜", new Vector3(400, 900, 300)));

        var cupboardSizes = new Dictionary<string, List<CoumnArkSize>>();
        var groundArk = new List<CoumnArkSize>();
        groundArk.Add(new CoumnArkSize("单列", new Vector3(400, 680, 550)));
        groundArk.Add(new CoumnArkSize("双列", new Vector3(800, 680, 550)));
        cupboardSizes.Add("地柜", groundArk);
        var hangArk = new List<CoumnArkSize>();
        hangArk.Add(new CoumnArkSize("单列", new Vector3(400, 680, 350)));
        hangArk.Add(new CoumnArkSize("双列", new Vector3(800, 680, 350)));
        cupboardSizes.Add("吊柜", hangArk);
        var tallArk = new List<CoumnArkSize>();
        tallArk.Add(new CoumnArkSize("单列", new Vector3(400, 2100, 550)));
        tallArk.Add(new CoumnArkSize("双列", new Vector3(800, 2100, 550)));
        cupboardSizes.Add("高柜", tallArk);
        var halfArk = new List<CoumnArkSize>();
        halfArk.Add(new CoumnArkSize("单列", new Vector3(400, 1440, 550)));
        halfArk.Add(new CoumnArkSize("双列", new Vector3(800, 1440, 550)));
        cupboardSizes.Add("半高", halfArk);
        var cornerArk = new List<CoumnArkSize>();
        cornerArk.Add(new CoumnArkSize("单开", new Vector3(990, 680, 550)));
        cornerArk.Add(new CoumnArkSize("双开", new Vector3(1070, 680, 550)));
        cornerArk.Add(new CoumnArkSize("转角", new Vector3(550, 680, 550)));
        cupboardSizes.Add("转角", cornerArk);
        var arcArk = new List<CoumnArkSize>();
        arcArk.Add(new CoumnArkSize("弧形", new Vector3(450, 800, 550)));
        cupboardSizes.Add("弧形", arcArk);
        var island = new List<CoumnArkSize>();
        island.Add(new CoumnArkSize("岛台", new Vector3(1600, 800, 550)));
        cupboardSizes.Add("岛台", island);
        dicColumnArkSize.Add(97, cupboardSizes);

        var sizes98 = new Dictionary<string, List<CoumnArkSize>>();
        sizes98.Add("矮柜", lowArk);
        sizes98.Add("高柜", highArk);
        sizes98.Add("单列", singleColumn);
        sizes98.Add("双列", doubleColumn);
        sizes98.Add("多列", multiColumn);
        sizes98.Add("转角", corner);
        sizes98.Add("弧形", arc);
        dicColumnArkSize.Add(98, sizes98);

        var sizes99 = new Dictionary<string, List<CoumnArkSize>>();
        sizes99.Add("矮柜", lowArk);
        sizes99.Add("高柜", highArk);
        sizes99.Add("单列", singleColumn);
        sizes99.Add("双列", doubleColumn);
        sizes99.Add("多列", multiColumn);
        sizes99.Add("转角", corner);
        sizes99.Add("弧形", arc);
        dicColumnArkSize.Add(99, sizes99);

        var lowBookArk = new List<CoumnArkSize>();
        lowBookArk.Add(new CoumnArkSize("矮柜", new Vector3(400, 900, 300)));
        var highBookArk = new List<CoumnArkSize>();
        highBookArk.Add(new CoumnArkSize("高柜", new Vector3(400, 2000, 300)));
        var desk = new List<CoumnArkSize>();
        desk.Add(new CoumnArkSize("书桌", new Vector3(1200, 758, 600)));
        var bookSizes = new Dictionary<string, List<CoumnArkSize>>();
        bookSizes.Add("矮柜", lowBookArk);
        bookSizes.Add("高柜", highBookArk);
        bookSizes.Add("单列", singleColumn);
        bookSizes.Add("双列", doubleColumn);
        bookSizes.Add("多列", multiColumn);
        bookSizes.Add("转角", corner);
        bookSizes.Add("弧形", arc);
        bookSizes.Add("书桌", desk);
        dicColumnArkSize.Add(101, bookSizes);

        var straightDesk = new List<CoumnArkSize>();
        straightDesk.Add(new CoumnArkSize("一字", new Vector3(1200, 758, 600)));
        var cornerDesk = new List<CoumnArkSize>();
        cornerDesk.Add(new CoumnArkSize("转角", new Vector3(600, 758, 600)));
        var deskSizes = new Dictionary<string, List<CoumnArkSize>>();
        deskSizes.Add("一字", straightDesk);
        deskSizes.Add("转角", cornerDesk);
        dicColumnArkSize.Add(605, deskSizes);

        var tatamiSizes = new Dictionary<string, List<CoumnArkSize>>();
        var sideCabinet = new List<CoumnArkSize>();
        sideCabinet.Add(new CoumnArkSize("边柜", new Vector3(1800, 1630, 550)));
        var bedBody = new List<CoumnArkSize>();
        bedBody.Add(new CoumnArkSize("床体", new Vector3(1800, 2100, 430)));
        var drawerArk = new List<CoumnArkSize>();
        drawerArk.Add(new CoumnArkSize("抽柜", new Vector3(1800, 430, 500)));
        var bedHead = new List<CoumnArkSize>();
        bedHead.Add(new CoumnArkSize("床头", new Vector3(1800, 430, 500)));
        tatamiSizes.Add("边柜", sideCabinet);
        // 边柜 and 衣柜 point at the same sideCabinet list.
        tatamiSizes.Add("衣柜", sideCabinet);
        tatamiSizes.Add("床体", bedBody);
        tatamiSizes.Add("抽柜", drawerArk);
        tatamiSizes.Add("床头", bedHead);
        dicColumnArkSize.Add(599, tatamiSizes);

        var hangArk100 = new List<CoumnArkSize>();
        hangArk100.Add(new CoumnArkSize("吊柜", new Vector3(800, 800, 300)));
        var groundArk100 = new List<CoumnArkSize>();
        groundArk100.Add(new CoumnArkSize("地柜", new Vector3(1500, 500, 350)));
        var halfArk100 = new List<CoumnArkSize>();
        halfArk100.Add(new CoumnArkSize("半高", new Vector3(800, 1200, 350)));
        var tallArk100 = new List<CoumnArkSize>();
        tallArk100.Add(new CoumnArkSize("高柜", new Vector3(800, 2000, 350)));
        var sizes100 = new Dictionary<string, List<CoumnArkSize>>();
        sizes100.Add("吊柜", hangArk100);
        sizes100.Add("地柜", groundArk100);
        sizes100.Add("半高", halfArk100);
        sizes100.Add("高柜", tallArk100);
        sizes100.Add("单列", singleColumn);
        sizes100.Add("双列", doubleColumn);
        sizes100.Add("多列", multiColumn);
        sizes100.Add("转角", corner);
        sizes100.Add("弧形", arc);
        dicColumnArkSize.Add(100, sizes100);

        var hangArk102 = new List<CoumnArkSize>();
        hangArk102.Add(new CoumnArkSize("吊柜", new Vector3(800, 700, 330)));
        var groundArk102 = new List<CoumnArkSize>();
        groundArk102.Add(new CoumnArkSize("地柜", new Vector3(800, 900, 550)));
        var tallArk102 = new List<CoumnArkSize>();
        tallArk102.Add(new CoumnArkSize("高柜", new Vector3(800, 2000, 550)));
        var sizes102 = new Dictionary<string, List<CoumnArkSize>>();
        sizes102.Add("吊柜", hangArk102);
        sizes102.Add("地柜", groundArk102);
        sizes102.Add("高柜", tallArk102);
        sizes102.Add("单列", singleColumn);
        sizes102.Add("双列", doubleColumn);
        sizes102.Add("多列", multiColumn);
        sizes102.Add("弧形", arc);
        dicColumnArkSize.Add(102, sizes102);

        var sizes601 = new Dictionary<string, List<CoumnArkSize>>();
        var hangArk601 = new List<CoumnArkSize>();
        hangArk601.Add(new CoumnArkSize("吊柜", new Vector3(800, 700, 150)));
        var groundArk601 = new List<CoumnArkSize>();
        groundArk601.Add(new CoumnArkSize("地柜", new Vector3(800, 700, 500)));
        sizes601.Add("吊柜", hangArk601);
        sizes601.Add("地柜", groundArk601);
        dicColumnArkSize.Add(601, sizes601);
    }

    private void InitDoorConfig()
    {
        // dicDoor receives the children of 3, then catalogues 4, 5, 277 and 658. dicDoorCoumnArk
        // receives the children of 3 and catalogue 4. The Contains checks stop 4, 5 and 277 from
        // appearing twice when they are already among the children of 3.
        dicDoor.Clear();
        dicDoorCoumnArk.Clear();
        Catalogue cata = GetCatalogueForID(3);
        if(cata != null && cata.children.Count > 0)
        {
            dicDoor.AddRange(cata.children);
            dicDoorCoumnArk.AddRange(cata.children);
        }
        cata = GetCatalogueForID(4);
        if(cata != null && !dicDoor.Contains(cata))
        {
            dicDoor.Add(cata);
            dicDoorCoumnArk.Add(cata);
        }
        cata = GetCatalogueForID(5);
        if(cata != null && !dicDoor.Contains(cata))
            dicDoor.Add(cata);
        // Catalogues 5 and 277 stay in dicDoor but are taken out of dicDoorCoumnArk if they came
        // in as children of 3.
        if(cata != null && dicDoorCoumnArk.Contains(cata))
            dicDoorCoumnArk.Remove(cata);
        cata = GetCatalogueForID(277);
        if(cata != null && !dicDoor.Contains(cata))
            dicDoor.Add(cata);
        if(cata != null && dicDoorCoumnArk.Contains(cata))
            dicDoorCoumnArk.Remove(cata);
        cata = GetCatalogueForID(658);
        // 658 is appended without the duplicate check used for the other ids.
        if(cata != null)
            dicDoor.Add(cata);
    }

    private void InitFinishedProductConfig()
    {
        dicFinishedProducts.Clear();
        // finishedProductsRoot becomes null when 347 is missing. The list then stays empty.
        finishedProductsRoot = GetCatalogueForID(347);
        if(finishedProductsRoot != null && finishedProductsRoot.children.Count > 0)
            dicFinishedProducts.AddRange(finishedProductsRoot.children);
    }

    private void InitHardware()
    {
        dicHardwareCoumnArk.Clear();
        dicHardware.Clear();
        // Both hardware lists get the same children of catalogue 503 as separate list objects.
        Catalogue cata = GetCatalogueForID(503);
        if(cata != null && cata.children.Count > 0)
        {
            dicHardware.AddRange(cata.children);
            dicHardwareCoumnArk.AddRange(cata.children);
        }
    }

    private void InitDoorWindowConfig()
    {
        // Only clears the list, so dicDoorAndWindows is empty after every Init.
        dicDoorAndWindows.Clear();
    }

    private void InitSceneWallModelConfig()
    {
        dicSceneWallModel.Clear();
        // Holds catalogues 395 and 502 themselves, not their children. The Contains checks keep
        // each one out of the list twice.
        Catalogue cata = GetCatalogueForID(395);
        if(cata != null && !dicSceneWallModel.Contains(cata))
            dicSceneWallModel.Add(cata);
        cata = GetCatalogueForID(502);
        if(cata != null && !dicSceneWallModel.Contains(cata))
            dicSceneWallModel.Add(cata);
    }

    private void InitRoomSceneConfig()
    {
        roomSceneList.Clear();
        // Only ids found in the tree are added, in the listed order.
        foreach(long id in new long[] { 248, 249, 226, 323, 395, 426 })
        {
            Catalogue cata = GetCatalogueForID(id);
            if(cata != null)
                roomSceneList.Add(cata);
        }
    }

    private void InitJCComponentConfig()
    {
        dicJCComponent.Clear();
        dicJCForFCLComponent.Clear();
        // Both lists start with the children of catalogue 2. Only dicJCForFCLComponent also gets
        // catalogue 658.
        Catalogue cata = GetCatalogueForID(2);
        if(cata != null && cata.children.Count > 0)
        {
            dicJCComponent.AddRange(cata.children);
            dicJCForFCLComponent.AddRange(cata.children);
        }
        cata = GetCatalogueForID(658);
        if(cata != null)
            dicJCForFCLComponent.Add(cata);
    }

    private void InitShiPinComponentConfig()
    {
        dicSiPinComponent.Clear();
        // Holds catalogue 448 itself, whereas shiPins below holds its children.
        Catalogue cata = GetCatalogueForID(448);
        if(cata != null)
            dicSiPinComponent.Add(cata);
    }

    private void InitJiaDiansConfig()
    {
        jiaDians.Clear();
        Catalogue cata = GetCatalogueForID(447);
        if(cata != null && cata.children.Count > 0)
            jiaDians.AddRange(cata.children);
    }

    private void InitShiPinsConfig()
    {
        shiPins.Clear();
        Catalogue cata = GetCatalogueForID(448);
        if(cata != null && cata.children.Count > 0)
            shiPins.AddRange(cata.children);
    }

    private void InitColumnArkConfig()
    {
        dicColumnArk.Clear();
        // Each first-level key maps to the children of its cabinet catalogue. For example, key 86
        // gets the children of 95, whose default sizes sit in dicColumnArkSize under 95.
        AddColumnArkChildren(86, 95);
        AddColumnArkChildren(88, 97);
        AddColumnArkChildren(89, 98);
        AddColumnArkChildren(90, 99);
        AddColumnArkChildren(91, 100);
        AddColumnArkChildren(92, 101);
        AddColumnArkChildren(93, 102);
    }

    private void AddColumnArkChildren(long key, long cataID)
    {
        List<Catalogue> list = new List<Catalogue>();
        Catalogue cata = GetCatalogueForID(cataID);
        if(cata != null && cata.children.Count > 0)
            list.AddRange(cata.children);
        // An empty list is stored even when the catalogue is missing, so every key above exists
        // after Init. Add would throw on a repeated key, which the Clear in InitColumnArkConfig
        // prevents.
        dicColumnArk.Add(key, list);
    }

    /// <summary>
    /// 获取目录上传所需金币
    /// </summary>
    public long GetUploadCoinForID(long cID)
    {
        // Walks up the parent chain until a catalogue has a non-zero upload_coin or is a root.
        // Example: leaf 0, parent 0, grandparent 50 gives 50, and a root with 0 gives 0. An id
        // missing on the way logs and gives 0.
        Catalogue cata = GetCatalogueForID(cID);
        if(cata == null)
        {
            Debug.Log("cID=" + cID);
            return 0;
        }
        if(cata.pid == 0 || cata.upload_coin != 0)
            return cata.upload_coin;
        return GetUploadCoinForID(cata.pid);
    }

    public void SetNotDeleteComponent(List<BasicComponent> components)
    {
        // Null or empty input returns before the Clear, so the previous ConfigInfo.cantdeleteIDs
        // stay untouched.
        if(components == null || components.Count == 0)
            return;
        ConfigInfo.cantdeleteIDs.Clear();
        foreach(var v in components)
        {
            if(!ConfigInfo.cantdeleteIDs.Contains(v.id))
                ConfigInfo.cantdeleteIDs.Add(v.id);
        }
    }

    public void AddServerComponentDic(List<BasicComponent> components)
    {
        if(components == null)
            return;
        // The first entry for an id is stored. A later entry with the same id replaces it only
        // when owner is false. Example: owned A then non-owned A keeps the non-owned one, while
        // the reverse order also keeps the non-owned one.
        foreach(var v in components)
        {
            if(!serverComponentDic.ContainsKey(v.id))
                serverComponentDic.Add(v.id, v);
            else if(!v.owner)
                serverComponentDic[v.id] = v;
        }
    }

    public void SetServerComponentDic(List<BasicComponent> components)
    {
        // Clearing first makes this a full replace, whereas AddServerComponentDic merges into what
        // is there.
        serverComponentDic.Clear();
        if(components == null)
            return;
        AddServerComponentDic(components);
    }

    public ModelClass.ClassifyType GetClassifyTypeForCatalogue(Catalogue ca)
    {
        // Recurses from the catalogue to its parents until an id listed in rootCatalogueDic gives
        // the type. A null catalogue or id 0 ends the walk with None, which also covers a missing
        // parent, since GetCatalogueForID returns null.
        if(ca == null || ca.id == 0)
            return ModelClass.ClassifyType.None;
        if(rootCatalogueDic.ContainsKey(ca.id))
            return rootCatalogueDic[ca.id];
        return GetClassifyTypeForCatalogue(GetCatalogueForID(ca.pid));
    }

    /// <summary>
    /// Same walk by id. An id missing from the tree gives None instead of recursing.
    /// </summary>
    public ModelClass.ClassifyType GetClassifyTypeForCatalogueID(long id)
    {
        if(id == 0)
            return ModelClass.ClassifyType.None;
        if(rootCatalogueDic.ContainsKey(id))
            return rootCatalogueDic[id];
        Catalogue cata = GetCatalogueForID(id);
        if(cata != null)
            return GetClassifyTypeForCatalogueID(cata.pid);
        return ModelClass.ClassifyType.None;
    }

    public void GetAllCatalogue()
    {
        // The dictionary is cleared and refilled from allCatalogue, then the fixed root
        // classification is rebuilt.
        allCatalogueDic.Clear();
        SetCatalogue(allCatalogue);
        SetCatalogueRootDic();
    }

    private void SetCatalogueRootDic()
    {
        // Ids listed here stop the upward walk in the GetClassifyType methods. Several roots share
        // a type; for example, 1, 347 and 749 all give 模型.
        rootCatalogueDic.Clear();
        rootCatalogueDic.Add(1, ModelClass.ClassifyType.模型);
        rootCatalogueDic.Add(749, ModelClass.ClassifyType.模型);
        rootCatalogueDic.Add(60, ModelClass.ClassifyType.纹理);
        rootCatalogueDic.Add(84, ModelClass.ClassifyType.整柜);
        rootCatalogueDic.Add(85, ModelClass.ClassifyType.列柜);
        rootCatalogueDic.Add(209, ModelClass.ClassifyType.配色包);
        rootCatalogueDic.Add(484, ModelClass.ClassifyType.风格包);
        rootCatalogueDic.Add(277, ModelClass.ClassifyType.移门DIY);
        rootCatalogueDic.Add(111, ModelClass.ClassifyType.材质);
        rootCatalogueDic.Add(347, ModelClass.ClassifyType.模型);
        rootCatalogueDic.Add(408, ModelClass.ClassifyType.场景);
        rootCatalogueDic.Add(691, ModelClass.ClassifyType.场景);
        rootCatalogueDic.Add(469, ModelClass.ClassifyType.规则);
        rootCatalogueDic.Add(499, ModelClass.ClassifyType.造型);
        rootCatalogueDic.Add(502, ModelClass.ClassifyType.造型);
        rootCatalogueDic.Add(477, ModelClass.ClassifyType.模型组);
        rootCatalogueDic.Add(658, ModelClass.ClassifyType.异形板件);
        rootCatalogueDic.Add(680, ModelClass.ClassifyType.结构);
        rootCatalogueDic.Add(322, ModelClass.ClassifyType.格栅模板);
        rootCatalogueDic.Add(703, ModelClass.ClassifyType.拼砖);
        rootCatalogueDic.Add(668, ModelClass.ClassifyType.线条_踢脚线);
        rootCatalogueDic.Add(669, ModelClass.ClassifyType.线条_阴角线);
        rootCatalogueDic.Add(670, ModelClass.ClassifyType.线条_平线);
        rootCatalogueDic.Add(671, ModelClass.ClassifyType.背景);
        rootCatalogueDic.Add(700, ModelClass.ClassifyType.异形拼板);
        rootCatalogueDic.Add(705, ModelClass.ClassifyType.拼砖模板);
        rootCatalogueDic.Add(745, ModelClass.ClassifyType.自定义模型);
        rootCatalogueDic.Add(761, ModelClass.ClassifyType.新异形板件);
    }

    private void SetCatalogue(List<Catalogue> catalogues)
    {
        // A null list is ignored, which also ends the recursion at catalogues without children.
        if(catalogues == null)
            return;
        foreach(var v in catalogues)
        {
            SetCatalogue(v);
        }
    }

    /// <summary>
    /// The first occurrence of an id wins. Children are flattened depth-first, so a parent is
    /// stored before its descendants.
    /// </summary>
    private void SetCatalogue(Catalogue catalogue)
    {
        if(!allCatalogueDic.ContainsKey(catalogue.id))
            allCatalogueDic.Add(catalogue.id, catalogue);
        if(catalogue.children != null && catalogue.children.Count > 0)
            SetCatalogue(catalogue.children);
    }

    /// <summary>
    /// 检查本地缺少的构件
    /// </summary>
    public List<long> CheckAbsenceLocalComponent(List<long> list)
    {
        // Ids of 0 or less are never reported, and each missing id appears once, in input order.
        List<long> absence = new List<long>();
        if(list == null)
            return absence;
        foreach(long id in list)
        {
            if(GetLocalComponentDicForID(id) == null && id > 0 && !absence.Contains(id))
                absence.Add(id);
        }
        return absence;
    }

    /// <summary>
    /// 获取依赖该构件的构件
    /// </summary>
    public List<BasicComponent> GetDependencyForID(long id, ref string name)
    {
        // The names of all components whose dependency list holds the id are joined with 、.
        // Example: components A and B depending on the id give name "A、B" and a two-item list.
        // With none, name is "".
        List<BasicComponent> list = new List<BasicComponent>();
        name = "";
        foreach(var v in localComponents)
        {
            if(v.dependency != null && v.dependency.Contains(id))
            {
                if(list.Count == 0)
                    name = v.name;
                else
                    name = name + "、" + v.name;
                list.Add(v);
            }
        }
        return list;
    }

    public string GetStringForListID(List<long> ids, string interval = ",")
    {
        // Joins the names of known ids with interval and then drops the final character. Example:
        // ids for A and B with the default "," give "A,B". Unknown ids are skipped.
        string str = "";
        if(ids == null || ids.Count < 1)
            return str;
        foreach(long id in ids)
        {
            BasicComponent bc = GetLocalComponentDicForID(id);
            if(bc != null)
                str = str + bc.name + interval;
        }
        if(str.Length > 0)
            str = str.Substring(0, str.Length - 1);
        return str;
    }

    public List<BasicComponent> FilterComponentsForCatalogue(List<BasicComponent> bcs, List<Catalogue> catalogues)
    {
        // Each component's own catalogue is tested against every parent catalogue through
        // IsChildCatalogue, which walks up the pid chain.
        List<BasicComponent> list = new List<BasicComponent>();
        foreach(var v in bcs)
        {
            if(IsChildCatalogue(v.GetCatalogue(), catalogues))
                list.Add(v);
        }
        return list;
    }

    public List<BasicComponent> GetLoadComponentDicForIDs(List<long> ids)
    {
        List<BasicComponent> list = new List<BasicComponent>();
        foreach(long id in ids)
        {
            BasicComponent bc = GetLocalComponentDicForID(id);
            if(bc != null)
                list.Add(bc);
        }
        return list;
    }

    public List<BasicComponent> GetLoadComponentDicForCatalogue(Catalogue cata, bool containNoupload = true)
    {
        // A catalogue with an id above 0 is expanded from its tree in allCatalogueDic. One with id
        // 0 or less is expanded through its own children. With containNoupload false, only
        // components with ids above 0 are kept.
        List<long> leafIDs = GetLeafIDsForCata(cata);
        List<BasicComponent> list = new List<BasicComponent>();
        foreach(var v in localComponents)
        {
            // Scans localComponents with a list Contains per component, so cached-only components
            // are not included.
            if(v != null && leafIDs.Contains(v.GetCID()) && (containNoupload || v.id > 0))
                list.Add(v);
        }
        return list;
    }

    public List<BasicComponent> GetLoadComponentDicForCatalogues(List<Catalogue> catas)
    {
        List<long> leafIDs = GetLeafIDsForCatas(catas);
        List<BasicComponent> list = new List<BasicComponent>();
        foreach(var v in localComponents)
        {
            if(v != null && leafIDs.Contains(v.GetCID()))
                list.Add(v);
        }
        return list;
    }

    public List<BasicComponent> GetLoadComponentDicForCIDs(List<long> ids)
    {
        // Uses cataComponentDic, so the result reflects the last SetLocalComponentDic rather than
        // unsaved list edits.
        return GetComponentsForLeafIDs(GetLeafIDsForCIDs(ids));
    }

    public List<BasicComponent> GetLocalComponentForCID(long id)
    {
        return GetComponentsForLeafIDs(GetLeafIDsForCID(id));
    }

    private List<BasicComponent> GetComponentsForLeafIDs(List<long> leafIDs)
    {
        List<BasicComponent> list = new List<BasicComponent>();
        foreach(long cid in leafIDs)
        {
            if(cataComponentDic.ContainsKey(cid) && cataComponentDic[cid] != null && cataComponentDic[cid].Count > 0)
                list.AddRange(cataComponentDic[cid]);
        }
        return list;
    }

    private List<long> GetLeafIDsForCatas(List<Catalogue> catas)
    {
        // Every catalogue fills the same leafs list through GetAllLeaf, and GetDistinctIDs then
        // drops repeated ids.
        List<Catalogue> leafs = new List<Catalogue>();
        foreach(var v in catas)
        {
            if(v != null)
                v.GetAllLeaf(ref leafs);
        }
        return GetDistinctIDs(leafs);
    }

    private List<long> GetLeafIDsForCata(Catalogue cata)
    {
        if(cata != null)
        {
            if(cata.id > 0)
                return GetLeafIDsForCID(cata.id);
            if(cata.children != null)
                return GetLeafIDsForCatas(cata.children);
        }
        return new List<long>();
    }

    private List<long> GetLeafIDsForCIDs(List<long> cids)
    {
        List<Catalogue> leafs = new List<Catalogue>();
        if(cids == null || cids.Count == 0)
            return new List<long>();
        foreach(long cid in cids)
        {
            Catalogue cata = GetCatalogueForID(cid);
            if(cata != null)
                cata.GetAllLeaf(ref leafs);
        }
        return GetDistinctIDs(leafs);
    }

    private List<long> GetLeafIDsForCID(long cid)
    {
        List<Catalogue> leafs = new List<Catalogue>();
        Catalogue cata = GetCatalogueForID(cid);
        if(cata != null)
            cata.GetAllLeaf(ref leafs);
        return GetDistinctIDs(leafs);
    }

    private List<long> GetDistinctIDs(List<Catalogue> catas)
    {
        // Keeps the first occurrence of each id in order, using a linear Contains check.
        List<long> ids = new List<long>();
        foreach(var v in catas)
        {
            if(!ids.Contains(v.id))
                ids.Add(v.id);
        }
        return ids;
    }

    public bool IsArk(long cid)
    {
        // True when cid is catalogue 15 or any catalogue below it. IsChuGuiArk and
        // IsFinishedProduct test 476 and 347 in the same way.
        return JudgeBasicComponentIsSonForCid(cid, 15);
    }

    public bool IsChuGuiArk(long cid)
    {
        return JudgeBasicComponentIsSonForCid(cid, 476);
    }

    public bool IsFinishedProduct(long cid)
    {
        return JudgeBasicComponentIsSonForCid(cid, 347);
    }

    public bool JudgeBasicComponentIsSonForCatalogue(List<Catalogue> catalogues, BasicComponent bc)
    {
        foreach(var v in catalogues)
        {
            if(v.IsSon(bc.cid))
                return true;
        }
        return false;
    }

    /// <summary>
    /// Climbs the pid chain through allCatalogueDic. Example: cid 120 with pid 15 checked against
    /// 15 moves up once and returns true. Reaching pid 0, or an id missing from the dictionary,
    /// returns false.
    /// </summary>
    public bool JudgeBasicComponentIsSonForCid(long cid, long cataID)
    {
        if(cid == 0)
            return false;
        if(cataID == cid)
            return true;
        return allCatalogueDic.ContainsKey(cid) && JudgeBasicComponentIsSonForCid(allCatalogueDic[cid].pid, cataID);
    }

    public List<BasicComponent> GetCompanyGalleryComponents()
    {
        string json = CommFuns.ReadJson(CommFuns.GetFileLoadOutPath(ConfigInfo.CompanyGalleryComponentPath));
        // When the file is missing, the method returns null and leaves companyGalleryComponents as
        // it was.
        if(json == null)
            return null;
        companyGalleryComponents = JsonHelper.ConvertClass<List<BasicComponent>>(json);
        return companyGalleryComponents;
    }

    public void SaveCompanyGalleryComponents()
    {
        string json = JsonHelper.ConvertJson<List<BasicComponent>>(companyGalleryComponents);
        CommFuns.SaveFile(CommFuns.GetFileLoadOutPath(ConfigInfo.CompanyGalleryComponentPath), json);
    }

    /// <summary>
    /// 保存本地构件
    /// </summary>
    public void SaveLocalComponent()
    {
        // Writes the list, then reloads it through InitComponent so the dictionaries, usage data
        // and latest plans match the file. After that, plan-space listeners are notified.
        string json = JsonHelper.ConvertJson<List<BasicComponent>>(localComponents);
        CommFuns.SaveFile(CommFuns.GetFileLoadOutPath(ConfigInfo.LocalComponent), json);
        InitComponent();
        OnChangePlanSpaceInfo();
    }

    public void AmendLocalComponent(List<BasicComponent> items)
    {
        // Each item is amended without saving, and unknown ids are added. The single save at the
        // end then rebuilds the dictionaries once.
        for(int i = 0; i < items.Count; i++)
        {
            AmendLocalComponent(items[i], 0, false, true);
        }
        SaveLocalComponent();
    }

    public void AmendLocalComponent(Dictionary<long, BasicComponent> items)
    {
        foreach(var v in items)
        {
            AmendLocalComponent(v.Value, 0, false, true);
        }
        SaveLocalComponent();
    }

    /// <summary>
    /// oldID lets an entry whose id changed replace the one stored under the old id. Unknown ids
    /// are added only when isNullAdd is set. Only the list slot changes here; the dictionaries
    /// follow on the next SaveLocalComponent.
    /// </summary>
    public void AmendLocalComponent(BasicComponent item, long oldID = 0, bool save = true, bool isNullAdd = false)
    {
        if(item == null)
            return;
        BasicComponent old = GetLocalComponentDicForID(oldID != 0 ? oldID : item.id);
        if(old == null)
        {
            if(isNullAdd)
                AddLocalComponent(item, save);
            return;
        }
        for(int i = 0; i < localComponents.Count; i++)
        {
            if(localComponents[i].id == old.id)
            {
                localComponents[i] = item;
                break;
            }
        }
        if(save)
            SaveLocalComponent();
    }

    public void AddCacheComponentDic(BasicComponent item)
    {
        if(item == null)
            return;
        // The item goes into the cache and into localComponentDic, but not into localComponents or
        // _localComponentDic, so it is never written to the local file.
        cacheComponentDic[item.id] = item;
        localComponentDic[item.id] = item;
    }

    public void AddLocalComponent(List<BasicComponent> item, bool save = true)
    {
        foreach(var v in item)
        {
            AddLocalComponent(v, false);
        }
        if(save)
            SaveLocalComponent();
    }

    public void AddLocalComponent(BasicComponent item, bool save = true)
    {
        // A component is replaced in place only when found and already persisted. A cached or new
        // one is inserted at the front. Afterwards it is dropped from the cache, since it now
        // lives in the persisted list.
        BasicComponent old = GetLocalComponentDicForID(item.id);
        if(old == null || !_localComponentDic.ContainsKey(old.id))
        {
            localComponents.Insert(0, item);
        }
        else
        {
            for(int i = 0; i < localComponents.Count; i++)
            {
                if(localComponents[i].id == old.id)
                {
                    localComponents[i] = item;
                    break;
                }
            }
        }
        if(cacheComponentDic.ContainsKey(item.id))
            cacheComponentDic.Remove(item.id);
        if(save)
            SaveLocalComponent();
    }

    public bool DeleteLocalComponent(BasicComponent item)
    {
        BasicComponent target = null;
        foreach(var v in localComponents)
        {
            // Only the first entry with the id is removed. Its model and thumbnail files are
            // deleted before the list is saved and reloaded.
            if(item.id == v.id)
            {
                target = v;
                break;
            }
        }
        if(target == null)
            return false;
        localComponents.Remove(target);
        DeleteComponentFile(target);
        SaveLocalComponent();
        return true;
    }

    public bool IsCacheComponent(long id)
    {
        return cacheComponentDic.ContainsKey(id);
    }

    public BasicComponent GetLocalComponentDicForID(long id)
    {
        // Id 0 always gives null, so 0 works as the 'no component' value in callers such as
        // AmendLocalComponent.
        if(id == 0 || localComponentDic == null)
            return null;
        if(localComponentDic.ContainsKey(id))
            return localComponentDic[id];
        return null;
    }

    public List<Catalogue> GetCataloguesForSearch(string str)
    {
        List<Catalogue> list = new List<Catalogue>();
        // A null or empty search string returns an empty list instead of matching every catalogue.
        // Otherwise matching is a case-sensitive substring test on GetName.
        if(string.IsNullOrEmpty(str))
            return list;
        foreach(var v in allCatalogueDic)
        {
            if(v.Value != null && v.Value.GetName().Contains(str))
                list.Add(v.Value);
        }
        return list;
    }

    public string GetStringPathForCatalogue(Catalogue cata)
    {
        if(cata == null)
            return null;
        // Builds "Root/Child/Leaf" by recursion. A parent missing from the tree yields null, which
        // concatenates as empty and gives "/Leaf".
        if(cata.pid == 0)
            return cata.GetName();
        return GetStringPathForCatalogue(GetCatalogueForID(cata.pid)) + "/" + cata.GetName();
    }

    public List<long> GetCatalogueIDsForSchemeType(SchemeType type)
    {
        List<long> ids = new List<long>();
        // Scheme types other than YiGui and ChuGui get an empty list.
        switch(type)
        {
            case SchemeType.YiGui:
                ids.Add(86);
                ids.Add(89);
                ids.Add(90);
                ids.Add(91);
                ids.Add(92);
                ids.Add(93);
                break;
            case SchemeType.ChuGui:
                ids.Add(88);
                break;
        }
        return ids;
    }

    public Catalogue GetCatalogueForComID(long id)
    {
        BasicComponent bc = GetLocalComponentDicForID(id);
        if(bc == null)
            return null;
        return bc.GetCatalogue();
    }

    public List<Catalogue> GetCataloguesForIDs(List<long> ids)
    {
        List<Catalogue> list = new List<Catalogue>();
        foreach(long id in ids)
        {
            Catalogue cata = GetCatalogueForID(id);
            if(cata != null && !list.Contains(cata))
                list.Add(cata);
        }
        return list;
    }

    public Catalogue GetCatalogueForID(long id)
    {
        if(allCatalogueDic.ContainsKey(id))
            return allCatalogueDic[id];
        return null;
    }

    public ModelClass.ComponentType GetComponentType(BasicComponent config)
    {
        if(config == null)
            return ModelClass.ComponentType.None;
        // The component's own identity wins, and the catalogue identity is the fallback.
        // Enum.TryParse also accepts numeric strings, so an identity such as "3" maps to the
        // member with value 3, and unparseable text gives None.
        string identity = "";
        if(!string.IsNullOrEmpty(config.identity))
        {
            identity = config.identity;
        }
        else
        {
            Catalogue cata = config.GetCatalogue();
            if(cata != null)
                identity = cata.identity;
            else
                Debug.Log(config.id + "ComponentType is None! ");
        }
        ModelClass.ComponentType type;
        if(!Enum.TryParse<ModelClass.ComponentType>(identity, out type))
            type = ModelClass.ComponentType.None;
        return type;
    }

    public void DeleteComponentFile(BasicComponent config)
    {
        // Deletes both the component file and its thumbnail under the output folder.
        CommFuns.DeleteFile(CommFuns.GetFileLoadOutPath(CommFuns.GetComponentPath(config, true)));
        CommFuns.DeleteFile(CommFuns.GetFileLoadOutPath(CommFuns.GetComponentThumbnailPath(config, true)));
    }

    /// <summary>
    /// 将构件移到列表最前
    /// </summary>
    public bool UpComponent(ref List<BasicComponent> list, BasicComponent item, string SavePath = null)
    {
        // Finds the entry by id and moves that entry to index 0. When SavePath is given, the whole
        // reordered list is written there as JSON. Returns false if no entry has the id.
        BasicComponent target = null;
        foreach(var v in list)
        {
            if(v.id == item.id)
            {
                target = v;
                break;
            }
        }
        if(target == null || !list.Contains(target))
            return false;
        list.Remove(target);
        list.Insert(0, target);
        if(!string.IsNullOrEmpty(SavePath))
        {
            string json = JsonHelper.ConvertJson<List<BasicComponent>>(list);
            CommFuns.SaveFile(SavePath, json);
        }
        return true;
    }

    /// <summary>
    /// 构件上传后替换为新ID
    /// </summary>
    public void UpLoadComponent(BasicComponent item, long oldId)
    {
        // Order matters here. Dependents' id lists and model files are rewritten first, so the
        // save inside AmendLocalComponent persists the new ids together with the replaced entry.
        // After that the undo files are rewritten and listeners are told.
        for(int i = localComponents.Count - 1; i >= 0; i--)
        {
            var dependency = localComponents[i].dependency;
            if(dependency != null && dependency.Contains(oldId))
            {
                dependency[dependency.IndexOf(oldId)] = item.id;
                UpdataData(localComponents[i], item.id, oldId);
            }
        }
        AmendLocalComponent(item, oldId, true, false);
        UpLoadBackup(item.id, oldId);
        ChangeIDCallBack?.Invoke(item.id, oldId);
    }

    public void UpLoadBackup(long newID, long oldID)
    {
        Debug.Log("修改撤销的数据！");
        string[] undoPaths = new string[] { ConfigInfo.UndoPath, ConfigInfo.SceneUndoPath, ConfigInfo.CustomPlaneUndoPath };
        foreach(string undoPath in undoPaths)
        {
            // Directories that do not exist are skipped. Files are processed in name order and
            // overwritten in place.
            DirectoryInfo dir = new DirectoryInfo(CommFuns.GetFileLoadOutPath(undoPath));
            if(!dir.Exists)
                continue;
            foreach(FileInfo file in dir.GetFiles().OrderBy(x => x.Name).ToArray())
            {
                string filePath = CommFuns.GetFileLoadOutPath(undoPath + "/" + file.Name);
                string json = CommFuns.ReadJson(filePath);
                // The lookarounds match oldID only as a whole number. Example: with oldID 123,
                // "[123," becomes the new id, while "1234", "0.123" and "-123" stay unchanged.
                json = Regex.Replace(json, @"(?<![\d.-])" + oldID + @"(?![\d.])", newID.ToString());
                File.WriteAllText(filePath, json);
            }
        }
    }

    private void UpdataData(BasicComponent basic, long newId, long oldId)
    {
        string path = CommFuns.GetFileLoadOutPath(CommFuns.GetComponentPath(basic, true));
        // File.ReadAllText throws FileNotFoundException when the dependent component's file is
        // absent, which stops UpLoadComponent midway.
        string text = File.ReadAllText(path);
        text = Regex.Replace(text, @"(?<![\d.-])" + oldId + @"(?![\d.])", newId.ToString());
        File.WriteAllText(path, text);
    }

    public bool IsChildCatalogue(Catalogue cata, List<Catalogue> parentCatas)
    {
        foreach(var v in parentCatas)
        {
            if(IsChildCatalogue(cata, v.id))
                return true;
        }
        return false;
    }

    public bool IsChildCatalogue(Catalogue cata, long parentID)
    {
        // Returns true when cata or any ancestor has parentID. Id 0 or a parent missing from the
        // tree ends the walk with false.
        if(cata.id == 0)
            return false;
        if(cata.id == parentID)
            return true;
        Catalogue parent = GetCatalogueForID(cata.pid);
        if(parent == null)
            return false;
        return IsChildCatalogue(parent, parentID);
    }

    public List<int> GetRangeStandard(int Value)
    {
        // Returns the menNum list of the first range with startValue ≤ Value ≤ endValue, bounds
        // inclusive, or null when none matches.
        foreach(var v in allRangeStandard)
        {
            if(v.startValue <= Value && Value <= v.endValue)
                return v.menNum;
        }
        return null;
    }

    public List<int> GetSlidingRangeStandard(int Value)
    {
        foreach(var v in allSlidingRangeStandard)
        {
            if(v.startValue <= Value && Value <= v.endValue)
                return v.menNum;
        }
        return null;
    }

    public long GetMaterialTextureID(string materrialName)
    {
        // Drops any text from the first '(' and trims the rest. Example: "Oak (matte)" looks up
        // "Oak". Split returns at least one element, so parts[0] always exists.
        string[] parts = materrialName.Split('(');
        if(parts.Length != 0)
            materrialName = parts[0].Trim();
        if(MaterialManager.Instance.dicMaterialToTexture.ContainsKey(materrialName))
            return MaterialManager.Instance.dicMaterialToTexture[materrialName].textureId;
        return 0;
    }

    /// <summary>
    /// 按尺寸筛选方案
    /// </summary>
    public List<BasicComponent> GetProjectForSize(List<BasicComponent> projects, Vector3Int size, Catalogue catalogue = null)
    {
        // Each tolerance is scheme_search_size_offset times the target size. Example: offset 0.1
        // and size (2000, 2400, 600) allow a width within 200, a height within 240 and a depth
        // within 60. The first pass takes full matches, and the second appends width-and-height
        // matches, so exact-depth results come first.
        List<BasicComponent> list = new List<BasicComponent>();
        if(projects == null)
            return list;
        float offset = Instance.appConfig.scheme_search_size_offset;
        foreach(var v in projects)
        {
            if(catalogue != null && v.GetCID() != catalogue.id)
                continue;
            if(!list.Contains(v) && Mathf.Abs(v.width - size.x) < size.x * offset
                && Mathf.Abs(v.height - size.y) < size.y * offset
                && Mathf.Abs(v.depth - size.z) < size.z * offset)
            {
                list.Add(v);
            }
        }
        foreach(var v in projects)
        {
            if(catalogue != null && v.GetCID() != catalogue.id)
                continue;
            if(!list.Contains(v) && Mathf.Abs(v.width - size.x) < size.x * offset
                && Mathf.Abs(v.height - size.y) < size.y * offset)
            {
                list.Add(v);
            }
        }
        return list;
    }

    /// <summary>
    /// 整理显示级别
    /// </summary>
    public void SortListNew(ref List<BasicComponent> list)
    {
        // Builds four groups: pinned tops in tops order, then negative ids ascending, then the
        // rest by packet_id descending, then ids with an order value ascending by that value,
        // last. Example: tops [7,3] put 7 before 3. The list is left untouched when layoutSetting
        // is null.
        if(layoutSetting != null)
        {
            List<BasicComponent> TopComs = new List<BasicComponent>();
            List<BasicComponent> controls = new List<BasicComponent>();//控件
            List<BasicComponent> normals = new List<BasicComponent>();//正常
            List<BasicComponent> orderComs = new List<BasicComponent>();//排序

            foreach(var v in list)
            {
                if(layoutSetting.tops.Contains(v.id))
                {
                    TopComs.Add(v);
                }
                else
                {
                    if(layoutSetting.order.ContainsKey(v.id))
                    {
                        orderComs.Add(v);
                    }
                    else
                    {
                        if(v.id < 0)
                        {
                            controls.Add(v);
                        }
                        else
                        {
                            normals.Add(v);
                        }
                    }
                }
            }
            list.Clear();
            if(TopComs.Count > 0)
            {
                TopComs.Sort((x, y) => { return layoutSetting.tops.IndexOf(x.id) - layoutSetting.tops.IndexOf(y.id); });
                list.AddRange(TopComs);
            }
            if(controls.Count > 0)
            {
                controls.Sort((x, y) => { return (int)(x.id - y.id); });
                list.AddRange(controls);
            }
            if(normals.Count > 0)
            {
                normals.Sort((x, y) => { return (int)(y.packet_id - x.packet_id); });
                list.AddRange(normals);
            }
            if(orderComs.Count > 0)
            {
                orderComs.Sort((x, y) => { return (int)(layoutSetting.order[x.id] - layoutSetting.order[y.id]); });
                list.AddRange(orderComs);
            }
        }
    }

    /// <summary>
    /// 获取排序
    /// </summary>
    public int GetSortOrder(List<BasicComponent> list, BasicComponent target)
    {
        // A target not yet in the list is appended to the caller's list before sorting, so the
        // list is changed. The position is found by reference, not by id.
        if(list == null || target == null)
            return -1;
        if(!list.Contains(target))
        {
            list.Add(target);
        }
        SortList(ref list);
        for(int i = 0; i < list.Count; i++)
        {
            if(list[i] == target)
                return i;
        }
        return -1;
    }

    /// <summary>
    /// 整理显示级别
    /// </summary>
    public void SortList(ref List<BasicComponent> list)
    {
        // When layoutSetting.HaveOrder reports ordering data for this list, SortListNew takes
        // over. Otherwise pinned tops come first in reverse tops order (tops [7,3] put 3 before
        // 7), then negative ids ascending, then the rest by packet_id descending.
        if(layoutSetting != null)
        {
            if(layoutSetting.order != null && layoutSetting.HaveOrder(list))
            {
                SortListNew(ref list);
                return;
            }
            List<BasicComponent> TopComs = new List<BasicComponent>();
            List<BasicComponent> controls = new List<BasicComponent>();//控件
            List<BasicComponent> normals = new List<BasicComponent>();//正常
            foreach(var v in list)
            {
                if(layoutSetting.tops.Contains(v.id))
                {
                    TopComs.Add(v);
                }
                else if(v.id < 0)
                {
                    controls.Add(v);
                }
                else
                {
                    normals.Add(v);
                }
            }
            list.Clear();
            if(TopComs.Count > 0)
            {
                TopComs.Sort((x, y) => { return layoutSetting.tops.IndexOf(y.id) - layoutSetting.tops.IndexOf(x.id); });
                list.AddRange(TopComs);
            }
            if(controls.Count > 0)
            {
                controls.Sort((x, y) => { return (int)(x.id - y.id); });
                list.AddRange(controls);
            }
            if(normals.Count > 0)
            {
                normals.Sort((x, y) => { return (int)(y.packet_id - x.packet_id); });
                list.AddRange(normals);
            }
        }
    }

    /// <summary>
    /// 是否是图库推荐
    /// </summary>
    /// <param name="bid">构件id</param>
    public bool IsCalleryShow(long bid)
    {
        // Sub-accounts read the recommended gallery from their layoutSetting. Every other user
        // type, including None, reads it from enterpriseConfig.
        if(GetUserType() == UserType.子账号)
        {
            return layoutSetting.galleryData.Gallerys.Contains(bid);
        }
        else
        {
            return enterpriseConfig.galleryData.Gallerys.Contains(bid);
        }
    }

    /// <summary>
    /// 获取图库推荐数据
    /// </summary>
    public GalleryData GetGalleryData()
    {
        if(GetUserType() == UserType.子账号)
        {
            return layoutSetting.galleryData;
        }
        else
        {
            return enterpriseConfig.galleryData;
        }
    }

    /// <summary>
    /// 设置图库推荐构件
    /// </summary>
    /// <param name="ids">构件id列表</param>
    public void SetCalleryShow(List<long> ids, Action<bool> CallBack = null)
    {
        // Edits a deep copy and sends it. The local layoutSetting or enterpriseConfig is not
        // changed by this method, whether the request succeeds or fails.
        if(GetUserType() == UserType.子账号)
        {
            var ls = Instance.layoutSetting.DeepCopyJson<LayoutSetting>();
            ls.galleryData.SetGallerys(ids);
            APIRequest.Instance.SetLayoutSetting(ls, (bool isok) =>
            {
                CallBack?.Invoke(isok);
            });
        }
        else
        {
            var ls = Instance.enterpriseConfig.DeepCopyJson<EnterpriseConfig>();
            ls.galleryData.SetGallerys(ids);
            APIRequest.Instance.SetEnterprise(ls, (bool isok) =>
            {
                CallBack?.Invoke(isok);
            });
        }
    }

    /// <summary>
    /// 设置图库推荐构件
    /// </summary>
    /// <param name="id">构件id</param>
    public void SetCalleryShow(long id, Action<bool> CallBack = null)
    {
        // Single-id form of the method above, with the same split between sub-accounts and other
        // users and the same copy-and-send behaviour.
        if(GetUserType() == UserType.子账号)
        {
            var ls = Instance.layoutSetting.DeepCopyJson<LayoutSetting>();
            ls.galleryData.SetGallerys(id);
            APIRequest.Instance.SetLayoutSetting(ls, (bool isok) =>
            {
                CallBack?.Invoke(isok);
            });
        }
        else
        {
            var ls = Instance.enterpriseConfig.DeepCopyJson<EnterpriseConfig>();
            ls.galleryData.SetGallerys(id);
            APIRequest.Instance.SetEnterprise(ls, (bool isok) =>
            {
                CallBack?.Invoke(isok);
            });
        }
    }

    /// <summary>
    /// 在目录中按名称搜索构件 键 : 目录ID
    /// </summary>
    public Dictionary<long, List<BasicComponent>> GetComponentForSearchCatalogues(List<Catalogue> catalogues, string searchValue)
    {
        // Null or empty catalogues, or an empty search value, return an empty dictionary.
        // Otherwise components under the catalogues whose names contain the value are grouped by
        // their own catalogue id.
        Dictionary<long, List<BasicComponent>> result = new Dictionary<long, List<BasicComponent>>();
        if(catalogues == null || catalogues.Count == 0 || string.IsNullOrEmpty(searchValue))
            return result;
        foreach(var v in GetLoadComponentDicForCatalogues(catalogues))
        {
            if(!v.name.Contains(searchValue))
                continue;
            if(result.ContainsKey(v.GetCID()))
                result[v.GetCID()].Add(v);
            else
                result.Add(v.GetCID(), new List<BasicComponent>() { v });
        }
        return result;
    }
}
