using System.Collections.Generic;
using ZalreRen;
using UnityEngine;

namespace BelraDor
{
	/// <summary>
		/// 网络请求基本类
		/// </summary>
    public class RequestBase
    {
        public int code;
        public string message;
        public int recordsFiltered;
        public int recordsTotal;
        public int pagecount;
        public object result;
    }

    // 资源库剩余数量
    public class PlanSpaceInfo
    {
        public int max_plan_count;
        public int plan_count;
        /// <summary>
        /// Returns false once plan_count reaches max_plan_count. For example, 5 of 5 gives false
        /// and 4 of 5 gives true.
        /// </summary>
        public bool CanUpdata()
        {
            return plan_count < max_plan_count;
        }

    }

    //======================================================================

    public class SendPhoneRegister
    {
        public string phone;
    }

    public class SendEmailRegister
    {
        public string email;
    }
    public class Register
    {
        /// <summary>
        /// 账号类型
        /// </summary>
        public int mode;
        /// <summary>
        /// 普通用户1  企业2
        /// </summary>
        public int type;
        /// <summary>
        /// 邮箱
        /// </summary>
        public string email;
        /// <summary>
        /// 手机
        /// </summary>
        public string phone;
        /// <summary>
        /// 姓名
        /// </summary>
        public string fullname;
        /// <summary>
        /// 头像
        /// </summary>
        public string avatar;
        /// <summary>
        /// 租户地址
        /// </summary>
        public string website;
        /// <summary>
        /// 密码
        /// </summary>
        public string password;
        /// <summary>
        /// 好友邀请码
        /// </summary>
        public string invitecode;
        /// <summary>
        /// 地址
        /// </summary>
        public string address;
        /// <summary>
        /// 行业
        /// </summary>
        public string industry;
        /// <summary>
        /// 备注
        /// </summary>
        public string remark;
        /// <summary>
        /// 验证码
        /// </summary>
        public string verifycode;
        /// <summary>
        /// 上级企业ID
        /// </summary>
        public uint parentid;
    }

    public class ResetPassword
    {
        public int mode;
        public string email;
        public string phone;
        public string password;
        public string verifycode;
    }

    public class Login
    {
        public int mode;
        public string email;
        public string phone;
        public string password;
        public string verifycode;
        public string code = string.Empty; //后台用于登录的验证码
        public string mobPushID = string.Empty;
    }

    public class UserInfo
    {
        /// <summary>
        ///  账号唯一身份ID
        /// </summary>
        public int id;
        /// <summary>
        /// 上级ID.如果parent_id为0代表该账户为一级账户
        /// </summary>
        public int parent_id;
        /// <summary>
        /// 普通用户1  企业2
        /// </summary>
        public double type;
        /// <summary>
        /// 邮箱号
        /// </summary>
        public string email;
        /// <summary>
        /// 手机号码
        /// </summary>
        public string phone;
        /// <summary>
        /// 账号添加时间
        /// </summary>
        public ulong add_time;
        /// <summary>
        /// 子账号配额
        /// </summary>
        public int max_children;
        /// <summary>
        /// 已创建的子账户数量
        /// </summary>
        public int children_count;
        /// <summary>
        /// 账号到期时间.用户无法使用账号检查权限,必须续费后在使用
        /// </summary>
        public ulong expire_time;
        /// <summary>
        /// 账户是否已锁定,账户锁定后会自动退出登录,锁定状态的账户除了联系客服,不能用来做任何操作.
        /// </summary>
        public bool is_locked;
        /// <summary>
        /// 账户是否已删除,账户删后会自动退出登录,删除后的账户,除了创建新账户,不能再用任何操作.
        /// </summary>
        public bool is_delete;
        /// <summary>
        /// 地址
        /// </summary>
        public string address;
        /// <summary>
        /// 行业
        /// </summary>
        public string industry;
        /// <summary>
        /// 备注
        /// </summary>
        public string remark;
        /// <summary>
        /// 用户昵称
        /// </summary>
        public string fullname;
        /// <summary>
        /// 店铺电话
        /// </summary>
        public string store_phone;
        /// <summary>
        /// 用户头像
        /// </summary>
        public string avatar;
        /// <summary>
        /// 用户租户地址
        /// </summary>
        public string website;
        /// <summary>
        /// 用户密码
        /// </summary>
        public string password;
        /// <summary>
        /// 国家
        /// </summary>
        public string country;
        /// <summary>
        /// 省
        /// </summary>
        public string province;
        /// <summary>
        /// 城市
        /// </summary>
        public string city;
        /// <summary>
        /// 地区
        /// </summary>
        public string region;
        /// <summary>
        /// 店铺面积
        /// </summary>
        public double store_area;
        /// <summary>
        /// 店铺图片
        /// </summary>
        public List<URL> store_pic;
        /// <summary>
        /// 自己的邀请码
        /// </summary>
        public string invite_code;
        /// <summary>
        /// 会员等级
        /// </summary>
        public int upgrade_id;
        /// <summary>
        /// 父类型 平台，员工，设计师
        /// </summary>
        public int parent_type;
        /// <summary>
        /// 消息未读数
        /// </summary>
        public int message_count;
        /// <summary>
        /// 是否是企业账户
        /// </summary>
        public bool enterprise;
        /// <summary>
        /// 是否是子账户
        /// </summary>
        public bool is_child;
        /// <summary>
        /// 是否允许下载组件
        /// </summary>
        public bool allow_download;
        /// <summary>
        /// 是否允许同步设计
        /// </summary>
        public bool sync_design;
        /// <summary>
        /// 是否允许同步组件
        /// </summary>
        public bool sync_components;
        /// <summary>
        /// 是否允许上传设计
        /// </summary>
        public bool upload_design;
        /// <summary>
        /// 是否允许修改个人信息
        /// </summary>
        public bool modify_profile;
        /// <summary>
        /// 是否允许资产授权
        /// </summary>
        public bool upload_texture;
        /// <summary>
        /// 行业id
        /// </summary>
        public int industry_id = 9;
        /// <summary>
        /// 身份id
        /// </summary>
        public int identity_id = 1;

        /// <summary>
        /// 账户等级
        /// </summary>
        public Degree degree;

        public ulong vip_expire;
    }
    public class Degree
    {
        public int id;
        public int degree;
        public string name;

        /// <summary>
        /// Matches on the enum member name as text, and the first entry with that key wins. A
        /// missing key returns false. A null functional list throws on the foreach.
        /// </summary>
        public bool GetFunctional(FunctionalKey _key)
        {
            foreach (var item in functional)
            {
                if (item.key == _key.ToString())
                {
                    return item.enabled;
                }
            }
            return false;
        }

        /// <summary>
        /// 当前等级下拥有的权限列表
        /// </summary>
        public List<Functional> functional = new List<Functional>();
    }
    public class Functional
    {
        public string key;
        public string name;
        public bool enabled;
    }
}
