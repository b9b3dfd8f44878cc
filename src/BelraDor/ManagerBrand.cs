using CommFun;
using DG.Tweening;
using ICSharpCode.SharpZipLib.Zip;
using LitJson;
using Newtonsoft.Json.Linq;
using NPOI.HSSF.Record;
using NPOI.SS.Formula.Functions;
using NPOI.SS.Formula.UDF;
using System.Collections.Generic;
using UnityEngine;
namespace BelraDor
{
    /// <summary>
    /// 品牌馆 重要信息更新类
    /// </summary>
    public class UpdateBrandInfo
    {
        /// <summary>
        /// 权限
        /// </summary>
        public long permission;
    }
    /// <summary>
    /// 品牌馆列表
    /// </summary>
    public class RetBrand
    {
        /// <summary>
        /// 分页开始
        /// </summary>
        public int start;
        /// <summary>
        /// 条目数 默认100
        /// </summary>
        public int pagesize = 100;
        /// <summary>
        /// 分类 -1所有
        /// </summary>
        public long cate_id;
        /// <summary>
        /// 权限ID  -1所有
        /// </summary>
        public int permission = -1;
        /// <summary>
        /// 账户
        /// </summary>
        public string account;
        /// <summary>
        /// 关键词
        /// </summary>
        public string keywords;
        /// <summary>
        /// 品牌馆省ID
        /// </summary>
        public int province;
        /// <summary>
        /// 品牌馆城市ID
        /// </summary>
        public int city;
        /// <summary>
        /// 品牌馆区域ID
        /// </summary>
        public int region;
    }

    /// <summary>
    /// 单品牌馆请求类
    /// </summary>
    public class RetBrandInfo
    {
        /// <summary>
        /// 品牌馆ID
        /// </summary>
        public long id;
    }
    /// <summary>
    /// 申请权限 品牌馆id申请可访问权限（申请理由）
    /// </summary>
    public class ReqAccessible
    {
        /// <summary>
        /// 品牌馆ID
        /// </summary>
        public long brandId;
        /// <summary>
        /// 申请原因
        /// </summary>
        public string reason;
    }
    /// <summary>
    /// 品牌馆 信息
    /// </summary>
    public class BrandInfo
    {
        /// <summary>
        /// 品牌馆ID
        /// </summary>
        public long sellerId;
        /// <summary>
        /// 分类ID
        /// </summary>
        public List<long> cate_id;
        /// <summary>
        /// 商家名
        /// </summary>
        public string sellerName;
        /// <summary>
        /// 商家LOGO
        /// </summary>
        public string sellerLogo;
        /// <summary>
        /// 1公开2私密
        /// </summary>
        public int permission;
        /// <summary>
        /// 审核时间
        /// </summary>
        public long submitTime;
        /// <summary>
        /// 商家名
        /// </summary>
        public string trademark;
        /// <summary>
        /// 商家电话
        /// </summary>
        public string phone;
        /// <summary>
        /// 商家网址
        /// </summary>
        public string website;
        /// <summary>
        /// 商家地址
        /// </summary>
        public string address;
        /// <summary>
        /// 商家描述
        /// </summary>
        public string remark;
        /// <summary>
        /// 申请权限认证
        /// published 就是开启的
        /// 非public
        /// </summary>
        public bool accessible;
        /// <summary>
        /// 访问人次
        /// </summary>
        public long view_count;
    }
    /// <summary>
    /// 处理申请品牌馆日起
    /// </summary>
    public class DealAccessible
    {
        /// <summary>
        /// 品牌馆ID
        /// </summary>
        public long id;
        /// <summary>
        /// 处理状态
        /// 1同意 -1拒绝
        /// </summary>
        public int status;
    }
    /// <summary>
    /// 协同成员 数据
    /// </summary>
    public class AccessibleMember
    {
        /// <summary>
        /// 用户ID
        /// </summary>
        public long id;

        /// <summary>
        /// 用户头像
        /// </summary>
        public string avatar;

        /// <summary>
        /// 用户电话号码
        /// </summary>
        public string phone;

        /// <summary>
        /// 用户名字
        /// </summary>
        public string fullname;

        /// <summary>
        /// 协同身份 -1管理员 1协同
        /// </summary>
        public int identity = 1;
        /// <summary>
        /// 用户状态 -1已剔除 0待验证 1已通过
        /// </summary>
        public int status = -1;
    }

    /// <summary>
    /// 请求 成品柜分类
    /// </summary>
    public class ReqBrandCatalogue
    {
        /// <summary>
        /// 品牌馆ID
        /// </summary>
        public long brandId;
        /// <summary>
        /// 分类 跟成品柜接口一致 -1是全部分类
        /// </summary>
        public long cateid;
        /// <summary>
        /// 是否显示其他父类下的子集 跟成品柜接口一致 showall=true 显示当前选中cateid,
        /// showall=false,是否显示cateid的子集。两者效果是一样的
        /// </summary>
        public bool showall = true;

    }
}
