/*
 * Request and response shapes for server calls: account and login data, charging and coupons,
 * history, categories and components, app configuration, tasks, notices, payment, sharing, child
 * accounts, quotes and videos. Most classes are plain field bags whose field names become JSON
 * keys under Newtonsoft.Json defaults, so renaming a field changes the key. A few carry logic.
 * LoginReturn compares expiry timestamps. BasicComponent maps server URLs to local "Component/"
 * paths, which its NeedDownload check and path getters share. NoticeInfo turns its loosely typed
 * expire value into an Expire window.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Newtonsoft.Json;
using UnityEngine;




namespace BelraDor
{
    #region 用户相关

    [Serializable]
    public class URL
    {
		/// <summary>
		/// Unsigned ID, unlike most IDs here, which are int or Int64.
		/// </summary>
		public UInt64 id;
		public string url;
    }

    /// <summary>
    /// 修改用户信息请求内容
    /// </summary>
    [Serializable]
    public class UpdateProfile
	{
		public string fullname;
		public string store_phone;
		public string email;
		public string avatar;
		public string country;
		public string province;
		public string city;
		public string region;
		public string address;
		/// <summary>
		/// Defaults to 1 unless the caller sets it, so a request built without it still sends 1.
		/// </summary>
		public int industry_id = 1;
		public string industry;
		public string website;
		/// <summary>
		/// Also defaults to 1, like industry_id.
		/// </summary>
		public int identity_id = 1;
		public string password;
		public double store_area;
		/// <summary>
		/// Left null unless filled, so the list may be sent as null.
		/// </summary>
		public List<URL> store_pic;
		public string remark;
		public int edition;
	}



    /// <summary>
    /// 登录成功后返回内容
    /// </summary>
    [Serializable]
	public class LoginReturn
	{ 
        /// <summary>
        /// 用户信息
        /// </summary>
		public UserInfo info;

        /// <summary>
        /// 用户状态
        /// </summary>
		public UserStatus status;

        /// <summary>
        /// 是否新用户
        /// </summary>
		public int is_sellevel;

        /// <summary>
        /// sellevel
        /// </summary>
		public Sellevel.Login sellevel;


        /// <summary>
        /// 刷新代理商账号用户数据
        /// </summary>
        public void RefreshAgentUserinfo(LoginReturn _data)
		{
            // Only info and status are copied from the new data; is_sellevel and sellevel keep their
            // current values.
            info = _data.info;
            // Replaces the references wholesale, so the old info and status objects are dropped.
            status = _data.status;
		}

        /// <summary>
        /// 是否到期 10天内到期，如果是账户 账户10天后VIP到期返回true 个人用户VIP在10天内到期 返回true
        /// </summary>
        /// <returns></returns>
        public bool IsExpired(int days = 10)
		{
            //vip到期时间
            UInt64 vipTime = UInt64.Parse(CommFun.CommFuns.GetTimeStampForDateTime(DateTime.Now.AddDays(days)).ToString());
            //如果是账户
            if (info.enterprise)
            {
                //账户10天后VIP到期    VIP到期 或者  账户过期时间 在vipTime 之间 表示VIP到期提示
                return info.vip_expire <= vipTime || !(info.expire_time > vipTime);
            }

            //个人用户VIP是否在10天内到期
            return info.vip_expire <= vipTime;
        }

	}

    /// <summary>
    /// 用户状态
    /// </summary>
    [Serializable]
    public class UserStatus
    {
        /// <summary>
        /// 是否绑定
        /// </summary>
        public bool activated;
        /// <summary>
        /// Timestamp held as unsigned 64-bit, the same type LoginReturn uses for its expiry
        /// comparisons.
        /// </summary>
        public UInt64 last_charge_time;
        /// <summary>
        /// 最后一次充值
        /// </summary>
        public double last_charge;
        /// <summary>
        /// 累计充值数量
        /// </summary>
        public double charge_amount;
        //当前钻石余额
        public double diamond_coin;
        //当前金币余额
        public double gold_coin;

        /// <summary>
        /// 已消费钻石数量
        /// </summary>
        public double used_diamond;

        /// <summary>
        /// 已消费金币数量
        /// </summary>
        public double used_gold;

        /// <summary>
        /// 通过邀请返返利获得的钻石数量
        /// </summary>
        public double earned_diamond;

        /// <summary>
        /// Gold counterpart of earned_diamond.
        /// </summary>
        public double earned_gold;

        /// <summary>
        /// 累计获取钻石数量
        /// </summary>
        public double total_diamond;

        /// <summary>
        /// 累计获取金币数量
        /// </summary>
        public double total_gold;//累计获得金币数量
        /// <summary>
        /// Day count held as double, like the other totals in this class.
        /// </summary>
        public double login_count;//累计登录天数

        /// <summary>
        /// 是否能够充值
        /// </summary>
        public bool provisional;
    }
    #endregion

    #region 充值相关
    /// <summary>
    /// Payment channel entry. The enabled and offline flags are kept as sent.
    /// </summary>
    [Serializable]
    public class PayMethods
    {
        public int id;
		public string name;
		public string identity;
		public bool enabled;
		public bool offline;
	}
	/// <summary>
	/// Redeem-code request. tid, phone, code and invite_code go to the server unchanged.
	/// </summary>
	[Serializable]
	public class ReqRedeemCode
	{
		public int tid;
		public string phone;
		public string code;
		public string invite_code;
	}

    /// <summary>
    /// Result of a redeem.
    /// </summary>
    [Serializable]
    public class ReRedeemCode
    {
		public int id;
		public double price;
		public int value;
		public int balance;
		public string tradeno;
		public string remark;
	}
	
	/// <summary>
	/// Charge package offered for purchase. price and conversion are float, value and present are
	/// int.
	/// </summary>
	[Serializable]
	public class ChargePackets
	{
        public int id;
		public string name;
		public float price;
		public int value;
		public int present_type;
		public int present;
		public bool enabled;
		public int expire;
		public bool first_charge;
		public int levels;
		public float conversion;
		public int additional;
		public string remark;
	}
    /// <summary>
    /// Coupon record. The times are unsigned 64-bit timestamps.
    /// </summary>
    [Serializable]
    public class CouponData
    {
        public int id;
        public string name;
        public UInt64 add_time;
        public int identity;
        public int max_issue;
        public int got_number;
        public int used_number;
        public int min_amount;
        public int discount;
        public UInt64 available_time;
        public UInt64 expire_time;
        public bool enabled;
        public bool is_used;
    }
    /// <summary>
    /// Amount tied to a user ID.
    /// </summary>
    [Serializable]
    public class AmountData
    {
        public int user_id;
        public int amount;
    }
	/// <summary>
	/// Extra purchasable item. expire is a long and price a float.
	/// </summary>
	[Serializable]
    public class AdditionalItemModel
    {
        public int id;
        public string name;
        public int identity;
        public long expire;
        public bool repeat;
        public float price;
    }
    #endregion

    #region 历史记录相关
    /// <summary>
    /// Date range request. Both ends are plain strings, so their format is whatever the caller puts
    /// in.
    /// </summary>
    [Serializable]
    public class GetHistory
    {
        public string startdate;
        public string enddate;
    }

    /// <summary>
    /// Charge history row. add_time is an int here, not the 64-bit type used elsewhere.
    /// </summary>
    [Serializable]
    public class GetChargeHistory
    {
        public int id;
        public int type;
        public double price;
        public int value;
        public int balance;
        public int add_time;
        public int add_days;
        public string remote_ip;
        public string country;
        public string province;
        public string city;
        public string remark;
    }

    /// <summary>
    /// Consumption history row with the same layout as charge history plus direction.
    /// </summary>
    [Serializable]
    public class ConsumeHistory
    {
        public int id;
        public int type;
        public int direction;
        public int value;
        public int balance;
        public int add_time;
        public int add_days;
        public string remote_ip;
        public string country;
        public string province;
        public string city;
        public string remark;
    }

    #endregion

    #region 组件分类相关
    /// <summary>
    /// customer_id is a string defaulting to empty, so it is sent as "" rather than null when
    /// unset.
    /// </summary>
    [Serializable]
    public class ReCategory
    {
        public long cateid;
        public bool showall;
        public bool nohidden;
        public string customer_id = "";
    }

    /// <summary>
    /// Two parallel ID lists. Nothing in this class ties their lengths together.
    /// </summary>
    [Serializable]
    public class CategoryConfig
    {
        public List<Int64> alias = new List<Int64>();
        public List<Int64> cate_id = new List<Int64>();
    }
    #endregion

    #region 组件列表相关
    [Serializable]
    public class ReBasicComponent
    {
        /// <summary>
        /// Starts at 1, so a default request sends Fixed = 1.
        /// </summary>
        public Int64 Fixed = 1;
    }
    [Serializable]
    public class ReComponent
    {
        public Int64 mid;

        /// <summary>
        /// The only constructor needs the component ID, so the class has no parameterless
        /// constructor.
        /// </summary>
        public ReComponent(Int64 id)
        {
            mid = id;
        }
    }
    [Serializable]
    public class ReComponents
    {
        public int start;
        /// <summary>
        /// Page size defaults to 1000, and start defaults to 0.
        /// </summary>
        public int pagesize = 1000;
        public List<Int64> component_id = new List<Int64>();
    }

    [Serializable]
    public class DeComponent
    {
        //组件ID
        public Int64 id;
    }

    [Serializable]
    public class ReBuyComponent
    {
        /// <summary>
        /// Not initialized, so it stays null until assigned.
        /// </summary>
        public List<Int64> id;
        public Int64 directory_id;
    }
    #endregion

    #region 钻石转金币
    /// <summary>
    /// 提交钻石转金币
    /// </summary>
    [Serializable]
    public class ReDiamondToGold
    {
        /// <summary>
        /// 钻石转金币数量，整数
        /// </summary>
        public int value;
    }
    //返回
    [Serializable]
    public class DiamondToGoldData
    {
        ///兑换记录ID
        public int id;
        /// <summary>
        /// 实际转币数
        /// </summary>
        public int goldcoin;
        ///扣除的钻石数
        public int diamoncoin;
        /// <summary>
        /// 最后钻石余额
        /// </summary>
        public int diamond_balance;
        ///最后金币余额
        public int gold_balance;
    }
    #endregion

    #region 服务器返回购买结果
    [Serializable]
    public class BuyComponent
    {
        ///消费记录ID
        public int id;
        ///已购组件件数
        public int piece;
        ///消费多少金币/钻石
        public int used_coin;
        ///消费的资源类型
        public int coin_type;
        ///余额
        public int balance;
        /// 购买的组件列表
        public List<Int64> download_list;

        /// <summary>
        /// Full component records next to the bare IDs in download_list. Both are filled only by
        /// what the server sends.
        /// </summary>
        public List<BasicComponent> components;
    }
    #endregion

    #region 配置相关
    // 配置部分
    [Serializable]
    public class AppConfig
    {
        /// <summary>
        /// 允许上传的效果图数量
        /// </summary>
        public int store_image_allowed_number;


        /// <summary>
        /// Starts as empty rather than null, like the URL fields further down.
        /// </summary>
        public string issue_remark = "";
        /// <summary>
        /// 搜表模糊范围偏移、
        /// </summary>
        public float scheme_search_size_offset = 1;

        /// <summary>
        /// 金币资源类型 下载费扣费
        /// </summary>
        public string coin_type_for_download;
        /// <summary>
        /// 金币资源类型 上传时扣费
        /// </summary>
        public string coin_type_for_upload;
        /// <summary>
        /// 金币资源类型 绑定时扣费
        /// </summary>
        public string coin_type_for_activate;
        /// <summary>
        /// 激活成功后绑定码将在此值天数后过期
        /// </summary>
        public int activate_expire_days;

        /// <summary>
        /// 是否支持金币钻石转换
        /// </summary>
        public bool coin_conversion_switch;
        /// <summary>
        /// 1钻石 = 换多少金币
        /// </summary>
        public int diamond_to_gold_conversion_rate;




        /// <summary>
        /// These URL strings start empty, so a missing value reads as "" instead of null.
        /// </summary>
        public string introduce_url = "";
        public string publicity_url = "";

        public string dxf_template = "";
        public string case_swiper_url = "";

        /// <summary>
        /// 应用更新URL
        /// </summary>
        public string client_update_url;

        /// <summary>
        /// 应用当前最新版
        /// </summary>
        public string client_current_ver;

        /// <summary>
        /// 应用兼容版本
        /// </summary>
        public string client_compatible_ver;

        /// <summary>
        /// Version and resource location for translations, kept as strings.
        /// </summary>
        public string i18n_version;
        public string i18n_resource_url;
        /// <summary>
        /// 客户端组件更新版本号
        /// </summary>
        public int component_update_ver;

        /// <summary>
        /// Per-platform update data. Each platform has its own URL and version strings, and only
        /// some have a compatible-version field.
        /// </summary>
        public string windows_update_url;
        public string windows_current_ver;
        public string windows_compatible_ver;

        public string ios_update_url;
        public string ios_current_ver;

        public string mac_update_url;
        public string mac_current_ver;

        /// <summary>
        /// HDRP build fields, kept apart from the plain Windows fields above.
        /// </summary>
        public string windows_hdrp_update_url;
        public string hdrp_issue_remark;
        public string windows_hdrp_client_ver;
        public string helpful_url;


        /// <summary>
        ///渲染“普通/急图”金币
        /// </summary>
        public string coin_type_for_render;
        /// <summary>
        ///1K极速渲染估算单价(元)
        /// </summary>
        public int normal_degree_render_price;
        /// <summary>
        /// 1K完整渲染估算单价(元)
        /// </summary>
        public int urgent_degree_render_price;
        /// <summary>
        ///1K外观渲染估算单价(元)
        /// </summary>
        public int k1_render_price;
        /// <summary>
        /// 2K极速渲染估算单价(元)
        /// </summary>
        public int k2_render_price;
        /// <summary>
        ///4K卷帘展示估算单价(元)
        /// </summary>
        public int k4_render_price;
        /// <summary>
        /// 8K照片渲染估算单价(元)
        /// </summary>
        public int k8_render_price;
        /// <summary>
        /// 启用渲染
        /// </summary>
        public bool enable_render_task;
        /// <summary>
        /// 云渲染任务数量限制
        /// </summary>
        public int user_max_render_number;
    }
    #endregion
    #region 目录

    /// <summary>
    /// url holds the cloud path, while file, type and name are passed through as sent.
    /// </summary>
    [Serializable]
    public class FileData
    {
        public string url;//云端文件路径
        public string file;
		public string type;
		public string name;
    }
    /// <summary>
    /// Paged search request over a category with attribute filters. keywords starts empty, and
    /// attribute starts as an empty list.
    /// </summary>
    [Serializable]
    public class GlobalComponent
    {
		public Int64 cateid;
        public Int64 start;
        public Int64 pagesize;
        public List<string> attribute = new List<string>();
        public string keywords = "";
    }

    /// <summary>
    /// Component record shared by the download, upload and library code. Its getters turn server
    /// URLs into local paths under "Component/" named by id. NeedDownload checks the local files
    /// against those paths.
    /// </summary>
    [Serializable]
    public class BasicComponent
    {
        //组件id唯一编号
        public Int64 id;
		public Int64 add_time;
		public Int64 update_time;
		public string name;
		public int gold_coin;
		public Int64 packet_id;
		public double price;
		public string thumbnail;
		public string storage_path;
		/// <summary>
		/// Defaults to "none" rather than empty, matching Req_UpoadComponentModel_Info.
		/// </summary>
		public string unit = "none";
		public string normal = "";
		public bool basic;
		public Int64 order;
		/// <summary>
		/// NeedDownload compares this directly with -1.
		/// </summary>
		public int mode;
		/// <summary>mode values: 0 saves as new, -1 (DefaultT) overwrites, 1 (CopyT) overwrites for the owner.</summary>
		public static class NormalCodeT { public const int Normal = 0, DefaultT = -1, CopyT = 1; }
		public bool owner;
		public bool isNeedUp = false;
        public int width;
		public int height;
		public int depth;

		public string customer_name = ""; //客户名(仅company可见)
        /// <summary>
        /// A string whose default is "0", not empty.
        /// </summary>
        public string customer_id = "0";
		public string phone = "";
		public string address = ""; //客户地址
		public string identity = ""; //组件资源类型
		/// <summary>
		/// -1 by default. The upload request uses the same default.
		/// </summary>
		public int axis = -1; //附着面（仅smart可见）
		public string remark = "";
		public string install_date = "";
		/// <summary>
		/// Created empty, but deserialized data can set it to null, which is why TagMatch and
		/// HaveLabel check for null.
		/// </summary>
		public List<string> labels = new List<string>(); //标签（无则为null）
		public List<Int64> dependency = new List<Int64>(); //依赖组件ID
		public Int64 cid;
		public Int64 directory_id;
		/// <summary>
		/// Not initialized, so it is null unless the server sends it.
		/// </summary>
		public List<Int64> associated; //组件对应的id集合

		public Int64 seller_id;


		/// <summary>
		/// Excluded from Newtonsoft.Json reading and writing, so it holds only values set at
		/// runtime.
		/// </summary>
		[JsonIgnore]
		public int useNum = 0; //冗余字段 标记 某类标签的数量
		

		public Int64 useTime;

		/// <summary>
		/// Kept alongside packet_id and seller_id without any logic here.
		/// </summary>
		public Int64 disk_file_id;
		/// <summary>
		/// 标记 标签匹配字段
		/// </summary>
		public int matchingTagNum = 0;

        /// <summary>
        /// 字符类型去除了:\/*?"<>|这些/
        /// </summary>
        /// <param name="input"></param>
        public void SetName(string input)
        {
            name = CommFun.CommFuns.RemoveIllegalCharacters(input);
        }

        /// <summary>
        /// Counts how many entries of currTags appear in labels, so repeats in currTags count each
        /// time. For example, labels [a,b] with currTags [a,a,c] gives 2. A null on either side
        /// gives 0. The local variable hides the field of the same name, so the matchingTagNum
        /// field is left as it was.
        /// </summary>
        public int TagMatch(List<string> currTags)
        {
            int matchingTagNum = 0;

            if (currTags != null)
            {
                if (this.labels != null)
                {
                    foreach (var v in currTags)
                    {
                        if (labels.Contains(v))
                        {
                            matchingTagNum++;
                        }
                    }
                }
            }

            return matchingTagNum;
        }

        /// <summary>
        /// 是否是关联图片组件
        /// </summary>
        public bool IsRelevancyPhoto()
        {
            // True only for a non-negative id on a component the user owns. An id of 0 passes the
            // first check.
            if (id < 0) return false;

            if (!owner) return false;

            return true;
        }

        /// <summary>
        /// 标签中是否包含某个标签
        /// </summary>
        public bool HaveLabel(string label)
        {
            // Null labels count as "not found" rather than an error.
            if (labels != null)
                if (labels.Contains(label))
                    return true;

            return false;
        }


        /// <summary>
        /// 获取组件的CID
        /// </summary>
        public long GetCID()
        {
            // directory_id wins whenever it is non-zero. For example, directory_id 0 with cid 42
            // returns 42, and directory_id 7 returns 7.
            if (directory_id != 0)
                return directory_id;

            return cid;
        }

        /// <summary>
        /// 判断组件是否需要下载
        /// </summary>
        /// <returns></returns>
        public bool NeedDownload()
		{
			// Both paths use the new naming form. A missing component file, or a normal path that
			// is non-empty but has no file, counts as absent. In that case a mode of -1 shows a
			// hint and returns false, and any other mode returns true. When both files exist it
			// returns false. The call can open UI, so it is not free of side effects.
			var path = CommFun.CommFuns.GetFileLoadOutPath(GetComponentPath(true));
			//需要重新下载的模型
			var pathN = CommFun.CommFuns.GetFileLoadOutPath(GetNormalPath(true));

            //组件不存在
            if (!System.IO.File.Exists(path) || ((!string.IsNullOrEmpty(pathN)) && !System.IO.File.Exists(pathN)))
            {
                //需要下载
                if (mode == -1)
                {
                    // The hint text is the localized string with ID "121", with the component name
                    // put into it.
                    UIMgr.Instance.Open("HintInfoView", false, (obj) =>
                    {
                        obj.GetComponent<HintInfoView>().SetInit(string.Format(MultilingualManage.Instance.GetLanguageValueForID("121"), name), 3);
                    });
                    return false;
                }
                else
                {
                    return true;
                }
            }
            //本地存在
            else
            {
                return false;
            }
        }



        public ModelClass.ClassifyType GetClassifyType()
        {
            // Resolves through GetCID, so directory_id takes priority when set.
            return ConfigDataManger.Instance.GetClassifyTypeForCatalogueID(GetCID());
        }

        /// <summary>
        /// 判断当前组件是否是Catalogue类型的子类
        /// </summary>
        public bool IsSonForCatalogue(long cataID)
        {
            // Uses the raw cid rather than GetCID, so directory_id plays no part in this check.
            return ConfigDataManger.Instance.JudgeBasicComponentIsSonForCid(cid, cataID);
        }

        public Config.Catalogue GetCatalogue()
        {
            // Looks up the catalogue by GetCID, the same ID that GetClassifyType uses.
            return ConfigDataManger.Instance.GetCatalogueForID(GetCID());
        }


        /// <summary>
        /// The component's own identity string wins. If it is empty, the catalogue found by cid
        /// supplies it. If that catalogue is missing too, the value stays "" and the result is
        /// None. The string is parsed case-sensitively, and a numeric string such as "3" also
        /// parses, even when no named member has that value.
        /// </summary>
        public ModelClass.ComponentType GetComponentType()
        {
            string value = "";

            if (!string.IsNullOrEmpty(identity))
            {
                value = identity;
            }
            else
            {
                var cla = ConfigDataManger.Instance.GetCatalogueForID(cid);
                if (cla != null)
                    value = cla.identity;
                else
                    Debug.Log(id + "ComponentType is None! ");
            }


            ModelClass.ComponentType componentType = ModelClass.ComponentType.None;
            if (!Enum.TryParse(value, out componentType))
            {
                            // Resets to None because a failed TryParse leaves the enum's zero
                            // value, which need not be None.
                            componentType = ModelClass.ComponentType.None;
            }
            return componentType;
        }


        /// <summary>
        /// 路径
        /// </summary>
        public string GetComponentPath(bool newPath = true)
        {
            if (this == null)
                return null;
            // A storage_path containing "_Path" anywhere is taken as already local and returned
            // unchanged. Otherwise the new form is "Component/{id}_Path_" plus the file name taken
            // from the URL, and the old form is "Component/{id}_Path" plus the file suffix. An
            // empty storage_path gives null.
            if (!string.IsNullOrEmpty(storage_path))
            {
                if (!storage_path.Contains("_Path"))
                {
                    //新地址
                    if (newPath)
                    {
                        return "Component/" + id + "_Path_" + CommFun.CommFuns.GetFileNameForUrl(storage_path, true);
                    }
                    else
                    {
                        return "Component/" + id + "_Path" + CommFun.CommFuns.GetFileNameSuffix(storage_path);
                    }
                }
                return storage_path;
            }
            else
                return null;
        }

        /// <summary>
        /// 缩略图地址
        /// </summary>
        public string GetThumbnailPath(bool newPath = true)
        {
            // thumbnail must not be null, because Contains is called on it without a check, unlike
            // storage_path and normal. The naming rule matches GetComponentPath, with "_Thumbnail"
            // as the marker.
            if (this == null)
                return null;
            //新地址
            if (thumbnail.Contains("_Thumbnail"))
            {
                return thumbnail;
            }
            else
            {
                if (newPath)
                    return "Component/" + id + "_Thumbnail_" + CommFun.CommFuns.GetFileNameForUrl(thumbnail, true);
                else
                    return "Component/" + id + "_Thumbnail" + CommFun.CommFuns.GetFileNameSuffix(thumbnail);
            }
        }

        /// <summary>
        /// 法线地址
        /// </summary>
        public string GetNormalPath(bool newPath = true)
        {
            if (this == null)
                return null;
            // An empty normal gives null. NeedDownload depends on this to skip the normal-file
            // check.
            if (string.IsNullOrEmpty(this.normal))
                return null;
            //新地址
            if (this.normal.Contains("_Nor"))
            {
                return this.normal;
            }
            else
            {
                if (newPath)
                    return "Component/" + id + "_Nor_" + CommFun.CommFuns.GetFileNameForUrl(this.normal, true);
                else
                    return "Component/" + id + "_Nor" + CommFun.CommFuns.GetFileNameSuffix(this.normal);
            }
        }
    }



    //brand search
    [Serializable]
    public class GlobalBrandComponent
    {
        /// <summary>
        /// Brand search request. brandId defaults to 0 and keywords to empty.
        /// </summary>
        public long brandId = 0;

        public Int64 cateId;

        public Int64 start;

        public Int64 pagesize;

        public string keywords = "";

        /// <summary>
        /// 0 正式 ；1 非正式；-1 查询所有
        /// </summary>
        public int type = -1;
    }
    #endregion

    #region 组件属性
    /// <summary>
    /// 组件属性
    /// </summary>
    [Serializable]
    public class Property
    {
        /// <summary>
        /// Category property description. value holds the current value as text whatever the
        /// declared type.
        /// </summary>
        public int id;
        public int cid;
        public int prop_id;
        public string name;
        public string key;

		/// <summary>
		/// 0整数、1浮点数、2文本、3布尔值、4日期
		/// </summary>
		public int type;

		/// <summary>
		/// Dictionary key and preset text are passed through unchanged.
		/// </summary>
		public string dict_key;
		public string preset;
		public bool unique;
		public bool required;
        public string value;

        /// <summary>
        /// 组件宽高深度对象
        /// </summary>
        public enum propertyType
        {
            /// <summary>
            /// Names the three size properties. The order gives width 0, height 1 and depth 2.
            /// </summary>
            width,
            height,
            depth,
        }

    }

    /// <summary>
    /// Property value sent with an upload. value is typed object, so the JSON depends on the
    /// runtime type stored in it.
    /// </summary>
    [Serializable]
    public class UpProperty
    {
        public int pid;
        public object value;
    }
    #endregion

    #region 任务系统相关
    /// <summary>
    /// Honour level record. exp and points are the thresholds, and reached is the server's verdict.
    /// </summary>
    [Serializable]
    public class TaskHonor
    {
        ///荣誉ID
        public int id;
        /// <summary>
        /// 名称
        /// </summary>
        public string name;
        /// <summary>
        /// icon资源路径
        /// </summary>
        public string icon;
        /// <summary>
        /// 要求的经验值
        /// </summary>
        public int exp;
        /// <summary>
        /// 要求的积分
        /// </summary>
        public int points;
        /// <summary>
        /// 玩家是否已达成该称号
        /// </summary>
        public bool reached;
        /// <summary>
        /// 金币资源类型
        /// </summary>
        public int coin_type;
        /// <summary>
        /// 达成后奖励多少金币资源
        /// </summary>
        public int coin_value;
    }


    [Serializable]
    public class TaskCategories
    {
        /// <summary>
        /// Task category with its award and completion counts.
        /// </summary>
        public int id;
        /// <summary>
        /// 名称
        /// </summary>
        public string name;
        /// <summary>
        /// 奖励多少币
        /// </summary>
        public int award_value;
        /// <summary>
        /// 包含任务总数量
        /// </summary>
        public int total_task;
        /// <summary>
        /// 已经完成的任务数量
        /// </summary>
        public int completed_task;
        /// <summary>
        /// 是否有奖励
        /// </summary>
        public bool award_enabled;
        /// <summary>
        /// 是否可见，如果False，则应该只能在Banner中看到（如体验类型的任务）
        /// </summary>
        public bool visible;
        /// <summary>
        /// 用户是否完成所有该类任务
        /// </summary>
        public bool reached;

		/// <summary>
		/// The currency word is fixed, whatever the category. For example, award_value 50 gives
		/// "钻石+50".
		/// </summary>
		public string GetAward()
		{
            return "钻石" + "+" + award_value;
		}
	}

    [Serializable]
    public class TaskCategoryAward
    {
        /// <summary>
        /// Amount granted and balance after it.
        /// </summary>
        public int amount;
        public int balance;
    }


    /// <summary>
    /// Pairs a task ID with a step ID.
    /// </summary>
    [Serializable]
    public class TaskStep
    {
        public int id;
        public int step_id;
    }


    [Serializable]
    public class ReqTaskList
    {
        public int cate_id;
        /// <summary>
        /// 指定类型
        /// </summary>
        public int kind;
        /// <summary>
        /// The only constructor, so both the category and the kind must be given.
        /// </summary>
        public ReqTaskList(int id,int _kind)
		{
            cate_id = id;
            kind = _kind;
		}
    }

    /// <summary>
    /// 任务类
    /// </summary>
    [Serializable]
	public class TaskInfo
	{
        /// <summary>
        /// 任务ID
        /// </summary>
        public int id;
        /// <summary>
        /// 名称
        /// </summary>
        public string name;
        /// <summary>
        /// 资源标识，不可重复。
        /// </summary>
        public string identity;
        /// <summary>
        /// 任务标题
        /// </summary>
        public string title;
        /// <summary>
        /// 是否启用该任务，未启用任务将被KO
        /// </summary>
        public bool enabled;
        /// <summary>
        /// 任务总执行数
        /// </summary>
        public int perform_count;
        /// <summary>
        /// 金币资源类型
        /// </summary>
        public int coin_type;
        /// <summary>
        /// 奖励金币数
        /// </summary>
        public int coin_value;
        /// <summary>
        /// 能否重复执行
        /// </summary>
        public bool repeatable;
        /// <summary>
        /// 任务间隔，如果大于0则提供多次执行该任务的能力
        /// </summary>
        public int interval;
        /// <summary>
        /// 已经完成任务数目
        /// </summary>
        public int completed;
        /// <summary>
        /// 自动完成时奖励多少经验值
        /// </summary>
        public int empirical_value;
        /// <summary>
        /// 任务类型，1 手动 ，2 自动，3 跳转
        /// </summary>
        public int type;
        /// <summary>
        /// 是否已经执行任务
        /// </summary>
        public bool performed;
		/// <summary>
		/// coin_type 0 and 1 each pick a currency word. Any other value leaves the prefix empty, so
		/// coin_type 2 with coin_value 5 gives "+5".
		/// </summary>
		public string GetAward()
		{
            string str = "";
            switch (coin_type)
            {
                case 0:
                    str += "金币";
                    break;
                case 1:
                    str += "钻石";
                    break;
            }
            return str + "+" + coin_value;
		}
    }
    #endregion

    #region 系统通知
    /// <summary>
    /// 获取通知请求参数
    /// </summary>
    [Serializable]
    public class GetNoticeInfo
    {
        /// <summary>
        /// Number of days of notices to ask for.
        /// </summary>
        public int days;
    }

    /// <summary>
    /// 系统通知
    /// </summary>
    [Serializable]
    public class NoticeInfo
    {
        /// <summary>
        /// 自增的通知ID
        /// </summary>> 
        public int id;
        
		/// <summary>
		/// 添加时间(unix时间戳，北京时间)
		/// </summary>
		public int add_time;
        /// <summary>
        /// 通知类型
        /// </summary>
        public int type;
        /// <summary>
        /// 是否已读(0-未读，1-一天后已打开)
        /// </summary>
        public int view;
        /// <summary>
        /// 当前操作系统进入通知显示区域次数，>=1
        /// </summary>
        public int open_count;
        /// <summary>
        /// 标题
        /// </summary>
        public string title;
        /// <summary>
        /// 内容
        /// </summary>
        public string content;
        /// <summary>
        /// 最近打开时间(unix时间戳，北京时间)
        /// </summary>
        public int open_time;
        /// <summary>
        /// 显示图片的URL地址
        /// </summary>
        public string picture;
        /// <summary>
        /// 需要打开的URL地址
        /// </summary>
        public string link;
        /// <summary>
        /// 是否手动添加
        /// </summary>
        public bool is_manual;
        /// <summary>
        /// Typed object so that any JSON shape sent for it can be held. GetExpire converts it to an
        /// Expire when needed.
        /// </summary>
        public object expire;
        /// <summary>
        /// Extra data kept as raw text.
        /// </summary>
        public string extends;

        public Expire GetExpire()
		{
            // Conversion goes through JsonHelper.ObjectToClass each time it is called. Nothing is
            // cached.
            return ZalreRen.JsonHelper.ObjectToClass<Expire>(expire);
        }
    }


    [Serializable]
    public class Expire
    {
        public long start;
        public long end;

        /// <summary>
        /// Both bounds are exclusive. With start 100 and end 200, a time of 100 or 200 gives false
        /// and 150 gives true. The caller must pass time in the same units as start and end.
        /// </summary>
        public bool IsShow(long time)
		{
            if ((start < time) && (end > time))
            {
                return true;
            }
            return false;
        }
    }

    [Serializable]
    public class OpenNotice
    {
        /// <summary>
        /// Marks one notice as opened by its ID.
        /// </summary>
        public int notice_id;
    }
    #endregion

    #region 支付相关
    /// <summary>
    /// Order request: package, optional add-on, coupon and invite code together.
    /// </summary>
    [Serializable]
	public class PayRequest
	{
		public int tid;
		public int goods_id;
        public string invite_code;
        public int additional_id;
        public int coupon_id;
	}


    /// <summary>
    /// 微信支付
    /// </summary>
    [Serializable]
    public class WXPayReq
	{
		/// <summary>
		/// Payment parameters returned by the server and passed on as they are. All values are
		/// strings, including timestamp.
		/// </summary>
		public string appid;
		public string partnerid;
		public string prepayid;
		public string noncestr;
		public string timestamp;
		public string sign;
		/// <summary>
		/// With Newtonsoft.Json defaults this field's key is "Package", with a capital P.
		/// </summary>
		public string Package;
        public string trade_no;
	}

    /// <summary>
    /// 阿里支付
    /// </summary>
    [Serializable]
	public class AliPayReq
	{
        /// <summary>
        /// Trade number and signature for the second payment channel.
        /// </summary>
        public string trade_no;
        public string sign;
    }

    /// <summary>
    /// 查询交易结果
    /// </summary>
    [Serializable]
    public class QueryTradeStatus
    {
        /// <summary>
        /// Only the trade number is needed to poll a payment.
        /// </summary>
        public string trade_no;
    }
    #endregion



    /// <summary>
    /// 获取组件属性请求参数
    /// </summary>
    [Serializable]
    public class GetPropertiesReq
    {
        /// <summary>
        /// Asks for the properties of a category, or of one component within it.
        /// </summary>
        public Int64 cateid;
        public Int64 component_id;
    }
    /// <summary>
    /// Upload request that mirrors most BasicComponent fields. The customer name is customname here
    /// but customer_name in BasicComponent, so a copy between them has to map that field by hand.
    /// </summary>
    [Serializable]
    public class Req_UpoadComponentModel_Info
    {
        public string name = "";
        //组件id唯一编号
        public Int64 id;
        public Int64 cateid;
        public Int64 directory_id;
        public string thumbnail = "";
        public string storage_path = "";
        public double price;
        public int storage_type;
        public string normal = "";
        public string install_date = "";
        public string unit = "none";
        /// <summary>
        /// 客户名(公司版可见)
        /// </summary>
        public string customname = "";
        public string customer_id = "0";
        public string phone = "";
        /// <summary>
        /// 客户地址
        /// </summary>
        public string address = "";
        public string remark = "";
        public int install_status;
        /// <summary>
        /// 资源类型
        /// </summary>
        public Int64 type;//组件类型1为普通模型2为asset assetbundle3为光度文件，4为效果图，5为其他类型
        public int axis = -1;//组件对齐方式，-1表示自由，0表示靠墙（xz平面），1表示靠地（y平面）

        /// <summary>
        /// These lists start empty rather than null, so the upload sends empty arrays when nothing
        /// is added.
        /// </summary>
        public List<Int64> dependency = new List<Int64>();   //依赖组件(组件对应其他组件的id集合)
        public List<string> labels = new List<string>();      //标签（无则为null）
        public List<UpProperty> property = new List<UpProperty>();    //组件属性
    }

    /// <summary>
    /// Upload result. packet_id and update_time come back for the stored component.
    /// </summary>
    [Serializable]
    public class Res_UpoadComponentModel_Info
    {
        //消费记录ID
        public Int64 id;
        //已购组件件数
        public int piece;
        //消费多少金币/钻石
        public int used_coin;
        //消费的资源类型
        public int coin_type;
        //余额
        public int balance;
        /// <summary>
        /// 共享组件ID
        /// </summary>
        public Int64 packet_id;
        public Int64 update_time;
    }






    /// <summary>
    /// 创建分享请求
    /// </summary>
    [Serializable]
    public class ReqCreateShare
    {
        /// <summary>
        /// 可选，关联的一个材质id，如果传1则后台不做任何处理
        /// </summary>
        public int material_id;
        /// <summary>
        /// 备注
        /// </summary>
        public string remark;
    }

    /// <summary>
    /// 创建分享返回参数
    /// </summary>
    [Serializable]
    public class RetCreateShare
    {
        /// <summary>
        /// 自增
        /// </summary>
        public int id;
        /// <summary>
        /// Echo of the remark sent in the request.
        /// </summary>
        public string remark;
        /// <summary>
        /// 一个分享链接URL
        /// </summary>
        public string url;
        /// <summary>
        /// "URL to the share thumbnail picture, to be uploaded later
        /// </summary>
        public string thumbnail;

    }


    /// <summary>
    /// 请求子账户
    /// </summary>
    [Serializable]
    public class RequestChildrenAccount
    {
        /// <summary>
        /// Paged child-account query. start and accid default to 0.
        /// </summary>
        public int start;
        //每一个请求页数的数量
        public int pagesize;
        //过滤条件，一般场景无需传入。（查询指定主账户下所有子账号可传入，代理商后台此参数没用）
        public int accid;

        public string keywords = "";//搜索子账户关键词

        /// <summary>
        /// Leaves pagesize at 0. The other constructor sets it.
        /// </summary>
        public RequestChildrenAccount() { }
        public RequestChildrenAccount(int _pagesize)
        {
            pagesize = _pagesize;
        }
    }

    /// <summary>
    /// Removes a child account by its ID.
    /// </summary>
    [Serializable]
    public class DeleteChildrenData
    {
        public int accid;
    }

    [Serializable]
    public class AllChildrenAccount
    {
        /// <summary>
        /// May be null if the response lacks the list.
        /// </summary>
        public List<CreateChildrenData> allDatas;
    }

    [Serializable]
    public class CreateChildrenData
    {
        /// <summary>
        /// Child account record used both to create and to list accounts. Four permissions default
        /// to true, while modify_profile, upload_texture and is_locked default to false.
        /// </summary>
        public int id;
        public string phone = "";
        public string email = "";
        public string password = "";
        //名字
        public string fullname = "";
        //是否允许下载
        public bool allow_download = true;
        //是否平台同步
        public bool sync_design = true;
        //是否同步组件库
        public bool sync_components = true;
        //是否允许保存设计
        public bool upload_design = true;
        //账户权限
        public bool modify_profile; //修改账户：修改账号信息， 联系人，邮箱，头像等
        public bool upload_texture; //效果图：允许上传效果图
        /// <summary>
        /// 钻石额度
        /// </summary>
        public int diamond_coin;
        /// <summary>
        /// 允许使用面积
        /// </summary>
        public float store_area;
        /// <summary>
        /// 指定账户是否已经被锁定，不能做任何登录或其他操作，默认未不锁定
        /// </summary>
        public bool is_locked;

        /// <summary>
        /// Profile strings start empty, so unset fields go out as "" rather than null.
        /// </summary>
        public string avatar = "";
        public string verifycode = "";
        public string website = "";//个人版
        public string country = "";
        public string province = "";
        public string city = "";
        public string region = "";
        public string address = "";
        public string industry = "";
        public string remark = "";

    }



    /// <summary>
    /// 组件库查询参数
    /// </summary>
    [Serializable]
    public class GetGlobalSchema
    {

        /// <summary>
        /// Filters default to -1 and pagesize to 20. A request built without changes searches with
        /// no root or category.
        /// </summary>
        public int root_cateid = -1; //用于过滤搜索结果的父目录ID（可选，如设置则后台将优先该目录中匹配）

        public long cateid = -1; // 可选，用户根据类目查询，如果类目是非基本组件， 搜索结果会优先基本组件

        public int pagesize = 20; //大于0的数值，用于分页布局

        public int start;

        public string keywords = "";   //模糊搜索组件名称

        public bool search_in_parent; //是否要搜索 指定类目对应父类中的组件，如果要，应传True


        /// <summary>
        /// Refers to the nested Property class below, which has int pid and value, not the
        /// top-level Property, because the nested name is found first.
        /// </summary>
        public List<Property> property = new List<Property>();


        /// <summary>
        /// 属性筛选
        /// </summary>
        [Serializable]
        public class Property
        {
            /// <summary>
            /// 类目下属性ID
            /// </summary>
            public int pid;
            /// <summary>
            /// 属性对应值
            /// </summary>
            public int value;
        }

    }
    [Serializable]
    public class ChargePacketsReq
    {
        /// <summary>
        /// Asks for charge packages at a given level.
        /// </summary>
        public int levels;
    }
    [Serializable]
    public class ModifyInfomationData
    {
		/// <summary>
		/// Tree node. The ids default to -1, and children starts empty, so leaves carry an empty
		/// list.
		/// </summary>
		public int id = -1;
		public int parent_id = -1;
		public int topics = -1;
		public string name = "";
		public string cover = "";
		public List<ModifyInfomationData> children = new List<ModifyInfomationData>();



        public class Identity
        {
            /// <summary>
            /// Identity entry whose type enum numbers the user kinds from 1. No member has the
            /// value 0.
            /// </summary>
            public int id;
            
            public string name = "";

            /// <summary>
            /// 用户类型
            /// </summary>
            public enum type
            {
                /// <summary>
                /// 普通用户
                /// </summary>
                PuTongHuiYuan = 1,
                /// <summary>
                /// 门店
                /// </summary>
                MenDian = 2,
                /// <summary>
                /// 工厂
                /// </summary>
                GongChang = 3,
                /// <summary>
                /// 材料商
                /// </summary>
                CaiLiaoShang = 4,
            }
        }
    }



    /// <summary>
    /// Fields for building a quick web login. sign is passed as given.
    /// </summary>
    [Serializable]
    public class WebQuickLogin
    {
        /// <summary>
        /// URL 链接：需要跳转的 URL 地址， URL 必须经过我们授权同意跳转，请联系客服。
        /// </summary>
        public string url;

        /// <summary>
        /// 用户 Token
        /// </summary>
        public string token;

        /// <summary>
        /// 代码跳转，域名
        /// </summary>
        public string domain;

        /// <summary>
        /// 签名
        /// </summary>
        public string sign;
    }






    /// <summary>
    /// 客户保存的项目
    /// </summary>
    [Serializable]
    public class ProjectInfo
    {
        /// <summary>
        /// Project saved by a customer. The customer object is created up front, so it is not null
        /// on a new instance.
        /// </summary>
        public string projectName = "";

        /// <summary>
        /// 客户
        /// </summary>
        public CustomerInfo customer = new CustomerInfo();
        /// <summary>
        /// 交付时间
        /// </summary>
        public string deliveryTime = "";

        public string remark = "";
        /// <summary>
        /// Label list, spelled lables, which is also its JSON key.
        /// </summary>
        public List<string> lables = new List<string>();
    }



    /// <summary>
    /// 普通型号修改返回的信息
    /// </summary>
    [Serializable]
    public class ModelEditInfo
    {
        public string name;
        public string remark;

        /// <summary>
        /// Empty constructor for deserialization. The other sets both fields.
        /// </summary>
        public ModelEditInfo()
        {

        }

        public ModelEditInfo(string _name, string _remark)
        {
            name = _name;
            remark = _remark;
        }
    }



    /// <summary>
    /// 外部链接相关 模糊查询客户
    /// </summary>
    [Serializable]
    public class RequestCustomers
    {
        /// <summary>
        /// Paged customer search. keywords defaults to empty.
        /// </summary>
        public int start;
        //每一个请求页数的数量
        public int pagesize;
        public string keywords = "";
    }

    /// <summary>
    /// 客户
    /// </summary>
    [Serializable]
    public class CustomerInfo
    {
        /// <summary>
        /// The customer id is a string, unlike most IDs in this file.
        /// </summary>
        public long add_time;
        public string id = "";
        public string name = "";
        public string phone = "";
        public string address = "";
    }
    /// <summary>
    /// 材料
    /// </summary>
    [Serializable]
    public class BaoJiaData
    {
        /// <summary>
        /// Amounts are strings that default to "0", so they need parsing before any arithmetic.
        /// </summary>
        public string projectName = "";
        public string chest = "0";
        public string door = "0";
        public string others = "0";

  
        public string handle = "0";
        public string hinge = "0";
    }


    /// <summary>
    /// 保存分享预览和组件预览
    /// </summary>
    [Serializable]
    public class ShareBatchReq
    {
        /// <summary>
        /// 分享灯光视角id(多人互动等下使用)
        /// </summary>
        public long id;
        /// <summary>
        /// 分享素材id
        /// </summary>
        public long shared_id;
        /// <summary>
        /// 缩略图
        /// </summary>
        public string thumbnail;
        /// <summary>
        /// 分享链接
        /// </summary>
        public string shared_url;
    }

    [Serializable]
    public class ShareBatchData
    {
        /// <summary>
        /// Packets and properties to share, both starting as empty lists.
        /// </summary>
        public List<Int64> packet_id = new List<Int64>();
        public string remark = "";

        public List<ShareProperty> property = new List<ShareProperty>();
    }

    /// <summary>
    /// 分享 属性
    /// </summary>
    [Serializable]
    public class ShareProperty
    {
        /// <summary>
        /// One shared item with its text, image and key/value attributes.
        /// </summary>
        public Int64 id;
        public string text;
        public string image;
        public List<AttributeData> attributes = new List<AttributeData>();
    }
    /// <summary>
    /// Value has a capital V, which Newtonsoft.Json defaults keep in the key.
    /// </summary>
    [Serializable]
    public class AttributeData
    {
        public string key;
        public string Value;
    }
    

    /// <summary>
    /// 查询分享组件被查看状态
    /// </summary>
    [Serializable]
    public class ReqMultiShare
    {
        /// <summary>
        /// shared_id
        /// </summary>
        public Int64 id;
        /// <summary>
        /// 页面哈希值，便于校验json数据
        /// </summary>
        public string hash;
    }

    /// <summary>
    /// One viewed entry inside RetMultiShare.
    /// </summary>
    [Serializable]
    public class Shared_data
    {
        /// <summary>
        /// 自增,对应组件ID
        /// </summary>
        public Int64 id;
        /// <summary>
        /// 备注
        /// </summary>
        public string text;
        /// <summary>
        /// 分享预览图
        /// </summary>
        public string image;
    }

    /// <summary>
    /// 返回结果
    /// </summary>
    [Serializable]
    public class RetMultiShare
    {
        public Int64 id;
        public List<Shared_data> shared_data = new List<Shared_data>();

        /// <summary>
        /// Skips null entries and keeps only the first copy of each ID, in order. For example, ids
        /// 5, null, 7, 5 give [5,7]. An empty or all-null list gives an empty result.
        /// </summary>
        public List<Int64> GetDataIDs()
        {
            List<Int64> ids = new List<Int64>();
            foreach (var v in shared_data)
            {
                if (v != null)
                {
                    if (!ids.Contains(v.id))
                        ids.Add(v.id);
                }
            }
            return ids;
        }
    }



    /// <summary>
    /// 修改组件背景信息请求参数
    /// </summary>
    [Serializable]
    public class ModifyBackPackComponent
    {
		/// <summary>
		/// The component id is a string here, next to a numeric directory.
		/// </summary>
		public Int64 directory_id;
		public string id = "";
		public string alias = "";
    }

    [Serializable]
    public class MaterialRemarkComponent
    {
        /// <summary>
        /// Both values are strings that default to empty.
        /// </summary>
        public string name = "";
        public string material_id = "";
    }



    /// <summary>
    /// 上传场景分类 或 门店基本库分类
    /// </summary>
    [Serializable]
    public class AddClass
    {
        /// <summary>
        /// Recursive category node: c is the name, n the parent name, and i the children, which is
        /// null unless set.
        /// </summary>
        public string c;	//分类名
        public string n;    //父类名，如果有上级分类一定要填，如果没有则为空
        public List<AddClass> i;   //子类
    }
    /// <summary>
    /// 账户注销
    /// </summary>
    [Serializable]
    public class Cancellation
    {
        /// <summary>
        /// Account cancellation request.
        /// </summary>
        public string phone;
        public string password;
        public string remark;
    }


    /// <summary>
    /// 材质id
    /// </summary>
    [Serializable]
    public class DefaultTexture
    {
        /// <summary>
        /// 纹理id队列
        /// </summary>
        public List<Int64> textureIDs = new List<Int64>();
        /// <summary>
        /// The texture IDs and default colours are separate lists. Nothing here keeps them aligned.
        /// </summary>
        public List<ModelClass.MaterialToTexture> defaultColors = new List<ModelClass.MaterialToTexture>();
    }




    #region 报价清单

    /// <summary>
    /// Quote line. The name and size start empty.
    /// </summary>
    [Serializable]
    public class PriceData
    {
        ///空值是用于编写界面里鉴定按钮是否可以有效点击
        public string name = "";
        public string size = "";
        public float price;

        /// <summary>
        /// Sets the same values as the field initializers.
        /// </summary>
        public PriceData()
        {
            name = "";
            size = "";
            price = 0;
        }

        /// <summary>
        /// Only size is set. The name stays "" and the price stays 0.
        /// </summary>
        public PriceData( string size)
        {
            this.size = size;
        }

        public PriceData(string name, string size, string price)
        {
            this.name = name;
            this.size = size;
            // decimal.Parse uses the current culture and throws on text that is not numeric.
            // Math.Round on decimal rounds half to even, so "2.345" gives 2.34 and "2.355" gives
            // 2.36. The cast to float may not hold the rounded value exactly.
            this.price = (float)System.Math.Round(decimal.Parse(price), 2);
        }

        public PriceData(string name, string size, float price)
        {
            this.name = name;
            this.size = size;
            // Takes the price as given, with no rounding, unlike the string overload.
            this.price = price;
        }

    }
    /// <summary>
    /// 配置文件属性包装
    /// </summary>
    [Serializable]
     public class QuoteCustomize
	{

        /// <summary>
        /// The class has no fields, so it serializes as an empty object.
        /// </summary>
        public QuoteCustomize()
		{

		}
	}


    /// <summary>
    /// Quote settings. Both price lists start empty, and projectState starts as true.
    /// </summary>
    [Serializable]
    public class QuoteConfig
    {
        ///金属框状态
        public bool projectState = true;

        ///项目报价默认列表
        public List<PriceData> projectOfferPriceDataList = new List<PriceData>();   //配置文件下的项目报价
        ///电子板报价默认列表
        public List<PriceData> unbendOfferPriceDataList = new List<PriceData>();    //配置文件下的电子板报价
    }

    #endregion

    #region 视频

    /// <summary>
    /// 视频分类
    /// </summary>
    [Serializable]
    public class VideoClass
    {
        /// <summary>
        /// Video category with flags that default to false.
        /// </summary>
        public int id = 0; //分类id
        public string name;  //分类名称
        public bool is_recommend = false;  //是否推荐到banner栏目
        public bool is_show = false;  //是否在上方展示

        /// <summary>
        /// Null unless the server fills it.
        /// </summary>
        public List<VideoInfo> attachments;
    }

    [Serializable]
    public class VideoInfo
    {
        /// <summary>
        /// Video entry whose fields are passed through unchanged.
        /// </summary>
        public int id;
        public int cate_id;
        public string cate_name;
        public string title;
        public string cover;
        public Int64 add_time;
        public int down_count;
        public string url;
        public string remark;
        public int resource_type;
        public int allowed_identity;
        public int type;
        public string op;
    }

    [Serializable]
    public class AllVideoRequest
    {
        public uint row_number;

        /// <summary>
        /// row_number is unsigned, so a negative count cannot be passed.
        /// </summary>
        public AllVideoRequest(uint maxCount)
        {
            this.row_number = maxCount;
        }
    }

    [Serializable]
    public class OneVideoClassRequest
    {
        public int cate_id;
        public int type;

        /// <summary>
        /// 视频类型
        /// </summary>
        public OneVideoClassRequest(int id)
        {
            cate_id = id;
            // Every request built this way carries type 3, and only cate_id varies.
            this.type = 3;
        }
    }


    [Serializable]
    public class OneVideoRequest
    {
        public int id;

        /// <summary>
        /// Asks for a single video by its ID.
        /// </summary>
        public OneVideoRequest(int id)
        {
            this.id = id;
        }
    }

    #endregion
}
