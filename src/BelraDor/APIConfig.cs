/*
 * Holds the client's server addresses and the relative paths of its web API as string constants,
 * grouped by the server controller that handles them. Each path has the form Controller/action
 * without a host. GetFullURL joins a path to CurrentURL to form the address that is requested. The
 * other absolute addresses (test, file, share, panorama, download and payment notification) are
 * used as they stand. Every member is const or static, so the class keeps no per-instance state
 * and needs no setup call before use.
 */
using UnityEngine;

namespace BelraDor
{
    /// <summary>
    /// In practice this is a static holder: no member needs an instance. C# const strings are
    /// copied into each calling assembly at compile time, so a changed path only takes effect in
    /// code rebuilt against the new value. Paths are sent exactly as written. Casing differs
    /// between entries (Share and share, Union and union, Material and material), and nothing here
    /// normalises it, so how the server treats each variant is decided by its routing, not by this
    /// class.
    /// </summary>
    public class APIConfig
    {
        //测试链接
        public const string BetaURL = "http://dev.designhub.example/";
        //当前链接
        public const string CurrentURL = "https://v2.api.designhub.example/";
        //文件下载
        public const string FileURL = "http://cdn.designhub.example/";
        //分享链接
        public const string ShareURL = "https://unity.designhub.example/?id=";
        /// <summary>
        /// 检测ios起轿
        /// </summary>
        public const string IOSPlayURL = "https://v2.api.designhub.example/apple/notify";

        /// <summary>
        /// This is an absolute address, unlike the Controller/action paths further down. Passing it
        /// to GetFullURL would put CurrentURL in front of a full address, so it has to be used
        /// directly.
        /// </summary>
        public const string OfficialDownURL = "http://www.designhub.example/h-col-134.html";

        /// <summary>
        /// The value ends with an open query parameter, so callers append the item identifier
        /// straight after it. With an id of 42 the result is this prefix followed by 42. Nothing
        /// here escapes the appended value, so it must already be valid inside a query string.
        /// ShareURL follows the same append-the-id pattern.
        /// </summary>
        public const string PanoramaURL = "https://share.designhub.example/Panorama/index?id=";

        /// <summary>
        /// Unlike the surrounding constants, this is not an address or a path. Its value is simply
        /// the word Token, and nothing in this class reads it, so its role comes from wherever
        /// callers use it as a name.
        /// </summary>
        public const string Token = "Token";

        //XXX/xxx  XXX表示Controller   xxx表示action

        //-----基础---------------
        public const string ConfigGetDictnatoryData = "Config/getDictnatoryData";

        //注册
        public const string UserRegister = "User/Register";
        //重置密码
        public const string UserResetPassword = "User/ResetPassword";
        //登录
        public const string UserLogin = "User/Login";
        //获取邮箱验证码
        public const string UserSendMailRegisterVerifyCode = "User/SendMailRegisterVerifyCode";
        //创建子账号
        public const string CreateChildrenAccount = "Enterprise/createChildAccount";
        //刷新代理用户信息
        public const string AgentRefreshAgentUserinfo = "Agent/RefreshAgentUserinfo";
        /// <summary>
        /// 获取手机验证码
        /// </summary>
        public const string UserSendPhoneRegisterVerifyCode = "User/SendPhoneRegisterVerifyCode";
        /// <summary>
        /// 当次登录的唯一验证码
        /// </summary>
        public const string UserSendForceLoginVerifyCode = "User/SendForceLoginVerifyCode";
        //退出登录
        public const string UserLogout = "User/Logout";
        //修改个人信息
        public const string UserUpdateProfile = "User/UpdateProfile";
        //获取用户信息
        public const string UserGetUserStatus = "User/getUserStatus";

        // 获取支付方式列表
        public const string PaymentGetPayMethods = "Payment/getPayMethods";
        // 获取充值列表
        public const string PaymentGetChargePackets = "Payment/getChargePackets";
        // 充值历史记录
        public const string PaymentGetChargeHistory = "Payment/getChargeHistory";
        // 消费记录
        public const string PaymenGetConsumeHistory = "Payment/getConsumeHistory";

        // 获取分类列表
        public const string MaterialGetCategoryList = "Material/getCategoryList";
        // 屏蔽私藏分类
        public const string MaterialSetCategoryInVisible = "Material/SetCategoryInVisible";
        // 私藏分类屏蔽列表
        public const string MaterialGetInVisibleCategoryList = "Material/GetInVisibleCategoryList";
        // 设置分类别名
        public const string MaterialSetCategoryItemAlias = "Material/SetCategoryItemAlias";

        // 组件分页总页数
        public const string MaterialGetComponentsNumber = "Material/GetComponentsNumber";
        // 组件分类组件列表
        public const string MaterialGetComponents = "Material/getComponents";
        // 组件详情 
        public const string MaterialGetComponentItem = "Material/getComponentItem";
        // 共享组件列表 
        public const string MaterialGetGlobalComponents = "Material/getGlobalComponents";
        // 共享组件详情
        public const string MaterialGetGlobalComponentItem = "Material/getGlobalComponentItem";
        // 购买共享组件
        public const string MaterialBuyGlobalComponent = "Material/buyGlobalComponent";
        // 上传组件提交审核
        public const string MaterialUploadComponentItem = "Material/UploadComponentItem";
        // 特定组件列表
        public const string MaterialGetSpecifiedComponents = "Material/GetSpecifiedComponents";
        // 获取基础材质
        public const string MaterialGetBasicComponents = "Material/GetBasicComponents";
        // 更新组件
        public const string MaterialUpdateComponentItem = "Material/UpdateComponentItem";
        // 删除组件
        public const string MaterialDeleteComponentsItem = "Material/DeleteComponentsItem";
        // 获取异步生成材质状态
        public const string MaterialActivateCategoryItem = "Material/activateCategoryItem";

        //兑换码
        public const string PaymentActivateRedeemCode = "Payment/activateRedeemCode";

        //兑换金幣
        public const string PaymentDiamondToGold = "Payment/DiamondToGold";

        //获取一些常规配置
        public const string ConfigGetConfig = "Config/getConfig";
        //文件上传
        public const string FileUpload = "File/Upload";
        //提交建议
        public const string SubmitSuggestion = "Notice/createSuggestion";

        //获取公告信息list
        public const string NoticeGetNoticeList = "Notice/getNoticeList";
        //获取公告栏信息
        public const string NoticeGetNoticeItem = "Notice/getNoticeItem";

        //生成二维码
        public const string PaymentCreateTrade = "Payment/createTrade";

        //创建分享链接
        public const string CreateShareRequest = "Share/createShareRequest";
        //创建多件分享链接(跳过七牛上传文件)
        public const string CreateMultiShareRequest = "share/createMultiShareRequest";
        /// <summary>
        /// This has the same action name as the Union entry below it but uses the Share controller.
        /// The controller prefix alone decides which server handler receives the request.
        /// </summary>
        public const string GetMultiShareItem = "Share/getMultiShareItem";
        /// <summary>
        /// The action matches GetMultiShareItem but is routed through the Union controller.
        /// Choosing the wrong one of the pair sends the same action to a different controller.
        /// </summary>
        public const string GetUnionMultiShareItem = "Union/getMultiShareItem";
        /// <summary>
        /// Both parts are written in lower case, as in getIndustryList and getIdentityList.
        /// GetFullURL appends it unchanged.
        /// </summary>
        public const string WebSchemeInfo = "union/getshare";
        /// <summary>
        /// This path goes to the Material controller even though it is declared among the share
        /// entries. Only the string value decides the route, not where the constant sits in the
        /// class.
        /// </summary>
        public const string MaterialRemarkComponentItem = "Material/RemarkComponentItem";

        // 获取子账户列表
        public const string GetChildrenAccount = "Enterprise/getChildrenAccount";
        // 删除子账户
        public const string DeleteChildrenAccount = "Enterprise/deleteChildAccount";
        // 获取子账户方案列表
        public const string GetChildAccountSchemaList = "Enterprise/getChildAccountSchemaList";
        // 分配余额给子账户
        public const string EnterpriseAllocateChildBalance = "Enterprise/AllocateChildBalance";
        // 老板获取下属权限
        public const string EnterpriseGetGlobalRights = "Enterprise/GetGlobalRights";
        // 老板更新下属权限
        public const string EnterpriseUpdateGlobalRights = "Enterprise/UpdateGlobalRights";

        // 获取通用形状组件 通过组件的UUID
        public const string GetProperties = "Material/getProperties";
        // 获取预设组件 通过Tag区别
        public const string GetGlobalSchema = "material/getGlobalSchemaByTag";
        // 获取等级套餐列表
        public const string GetUserLevelsList = "Payment/getuserlevelslist";
        // 获取充值列表
        public const string GetChargePackets = "Payment/getChargePackets";
        //获取增值服务列表
        public const string PaymentGetAdditionalList = "Payment/getAdditionalList";
        //使用余额升级
        public const string UpgradeLevelWithBalance = "Payment/upgradeLevelWithBalance";
        // 获取行业列表
        public const string getIndustryList = "union/getIndustryList";
        // 获取身份列表
        public const string getIdentityList = "union/getIdentityList";

        /// <summary>
        /// 查询支付订单状态
        /// </summary>
        public const string QueryTradeStatus = "Payment/queryTradeStatus";

        /// <summary>
        /// 创建网页端一键登录
        /// </summary>
        public const string Createwebquicklogin = "user/createwebquicklogin";

        //==========================客户管理========================================
        /// <summary>
        /// 保存客户信息。id=0-新建客户；id>0-修改客户信息
        /// </summary>
        public const string SaveCustomerItem = "Customer/saveCustomerItem";
        /// <summary>
        /// 获取客户列表信息
        /// </summary>
        public const string GetCustomers = "Customer/getCustomers";
        /// <summary>
        /// 删除客户信息
        /// </summary>
        public const string DeleteCustomerById = "Customer/deleteCustomerItem";
        /// <summary>
        /// 获取指定客户信息
        /// </summary>
        public const string GetCustomerById = "Customer/getCustomerItem";

        //========================================== 优惠券 ====================================
        /// <summary>
        /// 获取我的优惠券列表
        /// </summary>
        public const string CouponGetMyCouponList = "Coupon/getMyCouponList";
        /// <summary>
        /// 获取未领取优惠券列表
        /// </summary>
        public const string CouponGetUnclaimedCouponList = "Coupon/getUnclaimedCouponList";

        /// <summary>
        /// 教学视频优惠券
        /// </summary>
        public const string TeachingVideosCouponList = "/Notice/GetSuggestionAttachments";
        /// <summary>
        /// 获取文件列表
        /// </summary>
        public const string OneVideoClassList = "/Notice/GetAttachmentList";
        /// <summary>
        /// 文件详细
        /// </summary>
        public const string OneVideoInfo = "/Notice/GetAttachmentItem";

        /// <summary>
        /// 申请注销
        /// </summary>
        public const string UserCancellation = "User/Cancellation";

        /// <summary>
        /// 获取用户自定义配置
        /// </summary>
        public const string UserGetConfig = "User/getConfig";

        /// <summary>
        /// 更新用户自定义配置
        /// </summary>
        public const string UserSetConfig = "User/setConfig";
        /// <summary>
        /// 品牌分类
        /// </summary>
        public const string BrandGetCategory = "Brand/getCategory";
        /// <summary>
        /// 品牌组件分类
        /// </summary>
        public const string BrandGetComponentsCategory = "Brand/getComponentsCategory";
        /// <summary>
        /// 品牌列表
        /// </summary>
        public const string BrandGetBrandList = "Brand/getBrandList";
        /// <summary>
        /// 品牌信息
        /// </summary>
        public const string BrandGetBrandItem = "Brand/getBrandItem";
        /// <summary>
        /// 获取可访问的品牌列表
        /// </summary>
        public const string BrandGetAccessibleBrands = "Brand/getAccessibleBrands";
        /// <summary>
        /// 品牌授权申请列表
        /// </summary>
        public const string BrandGetAccessibleRequests = "Brand/getAccessibleRequests";
        /// <summary>
        /// 发起品牌授权申请
        /// </summary>
        public const string BrandCreateAccessibleRequest = "Brand/createAccessibleRequest";
        /// <summary>
        /// 处理品牌授权申请
        /// </summary>
        public const string BrandDealAccessibleRequestItem = "Brand/dealAccessibleRequestItem";
        /// <summary>
        /// 授权成员列表
        /// </summary>
        public const string BrandGetAccessibleMembers = "Brand/getAccessibleMembers";
        /// <summary>
        /// 移除授权成员
        /// </summary>
        public const string BrandRemoveAccessibleMemberItem = "Brand/removeAccessibleMemberItem";
        /// <summary>
        /// 获取个人关联品牌信息
        /// </summary>
        public const string BrandGetMyAssociatedBrandItem = "Brand/getMyAssociatedBrandItem";
        /// <summary>
        /// 更新个人关联品牌信息
        /// </summary>
        public const string BrandUpdateMyAssociatedBrandItem = "Brand/updateMyAssociatedBrandItem";
        /// <summary>
        /// 获取品牌上架商品列表
        /// </summary>
        public const string BrandGetBrandComponents = "Brand/getBrandComponents";
        /// <summary>
        /// 获取品牌区域列表
        /// </summary>
        public const string BrandGetAvailableRegionList = "Brand/getAvailableRegionList";
        /// <summary>
        /// 更新商品上架情况
        /// </summary>
        public const string BrandUpdateComponentItem = "Brand/updateComponentItem";

        /// <summary>
        /// 获取专辑列表
        /// </summary>
        public const string AlbumGetAlbumList = "album/getAlbumList";
        /// <summary>
        /// 保存专辑
        /// </summary>
        public const string AlbumSaveAlbumItem = "album/saveAlbumItem";
        /// <summary>
        /// 删除专辑
        /// </summary>
        public const string AlbumRemoveAlbumItem = "album/removeAlbumItem";

        /// <summary>
        /// 获取专辑图片列表
        /// </summary>
        public const string AlbumGetAlbumImageList = "album/getAlbumImageList";
        /// <summary>
        /// 保存图片信息
        /// </summary>
        public const string AlbumSaveImageItem = "album/saveImageItem";
        /// <summary>
        /// 获取图片信息
        /// </summary>
        public const string AlbumGetImageItem = "album/getImageItem";
        /// <summary>
        /// 删除图片信息
        /// </summary>
        public const string AlbumRemoveImageItem = "album/removeImageItem";

        /// <summary>
        /// 根据组件获取入驻专辑列表
        /// </summary>
        public const string AlbumGetAlbumImageByComponentId = "Album/getAlbumImageByComponentId";

        /// <summary>
        /// 修改专辑排序
        /// </summary>
        public const string AlbumUpdateSortId = "Album/updateSortId";

        /// <summary>
        /// 更新图片排序
        /// </summary>
        public const string AlbumUpdateImageSortId = "Album/updateImageSortId";
        /// <summary>
        /// 批量更新图片排序
        /// </summary>
        public const string AlbumBatchUpdateImageSortId = "Album/batchUpdateImageSortId";

        /// <summary>
        /// 获取苹果充值金额列表
        /// </summary>
        public const string PaymentGetAppleRechargePlan = "Payment/getAppleRechargePlan";

        /// <summary>
        /// 获取用户偏好设置
        /// </summary>
        public const string LayoutGetLayoutSetting = "Layout/getLayoutSetting";

        /// <summary>
        /// 设置用户偏好
        /// </summary>
        public const string LayoutSetLayoutSetting = "Layout/setLayoutSetting";

        //==============================原画师上传=================================
        /// <summary>
        /// 获取个人素材设计者贡献列表
        /// </summary>
        public const string MaterialGetSelfContributeComponents = "Material/GetSelfContributeComponents";

        /// <summary>
        /// 获取共享素材设计者贡献列表
        /// </summary>
        public const string MaterialGetGlobalContributeComponents = "Material/GetGlobalContributeComponents";

        /// <summary>
        /// 保存共享素材设计者贡献
        /// </summary>
        public const string MaterialcontributeComponents = "Material/contributeComponents";

        /// <summary>
        /// 设计师认证
        /// </summary>
        public const string MaterialCreateDesignerRequest = "Material/CreateDesignerRequest";

        /// <summary>
        /// 原创者已售
        /// </summary>
        public const string MaterialGetPurchasedContributeComponents = "Material/GetPurchasedContributeComponents";

        // 增加渲染任务
        public const string RenderCreateRenderTaskItem = "Render/CreateRenderTaskItem";
        // 删除渲染任务
        public const string RenderRemoveRenderTaskItem = "Render/RemoveRenderTaskItem";
        // 获取渲染任务列表
        public const string RenderGetRenderTaskHistory = "Render/GetRenderTaskHistory";
        // 获取渲染任务
        public const string RenderGetRenderTaskItem = "Render/GetRenderTaskItem";
        // 获取全部任务数
        public const string RenderGetTaskQueueCount = "Render/GetTaskQueueCount";
        //用户排队人数
        public const string RenderGetUserQueueCount = "Render/GetUserQueueCount";
        // 任务进度
        public const string RenderGetTaskProcessValue = "Render/GetTaskProcessValue";
        //获取用户任务进度
        public const string RenderGetMultipleTaskProcessValue = "Render/GetMultipleTaskProcessValue";
        //==============资助下载==============
        /// <summary>
        /// 获取渲染下一个任务
        /// </summary>
        public const string TaskGetNextRenderTaskItem = "Task/GetNextRenderTaskItem";

        /// <summary>
        /// 接取任务，修改服务端状态
        /// </summary>
        public const string TaskUpdateRenderTaskItem = "Task/UpdateRenderTaskItem";

        /// <summary>
        /// 渲染任务依赖
        /// </summary>
        public const string TaskGetDependencyComponents = "Task/GetDependencyComponents";

        /// <summary>
        /// 更新进度
        /// </summary>
        public const string RenderUpdateTaskProcessValue = "Render/UpdateTaskProcessValue";

        /// <summary>
        /// 获取任务分类
        /// </summary>
        public const string TaskGetTaskCategories = "Task/getTaskCategories";

        /// <summary>
        /// 获取任务详细
        /// </summary>
        public const string TaskGetTaskItem = "Task/getTaskItem";

        /// <summary>
        /// 完成单项内容
        /// </summary> 
        public const string TaskCommitTaskStepItem = "Task/CommitTaskStepItem";

        /// <summary>
        /// 任务列表
        /// </summary>
        public const string TaskGetTaskList = "Task/getTaskList";

        /// <summary>
        /// 获取荣誉列表
        /// </summary>
        public const string TaskGetHonorList = "Task/GetHonorList";

        /// <summary>
        /// 领取推广组里程碑奖励
        /// </summary>
        public const string TaskCollectTaskCategoryAward = "Task/CollectTaskCategoryAward";

        /// <summary>
        /// 领取里程碑奖励
        /// </summary>
        public const string TaskCollectHonorItem = "Task/CollectHonorItem";

        /// <summary>
        /// 任务数据清除
        /// </summary>
        public const string TaskClearTask = "Task/ClearTask";

        // 切换当前门店
        public const string SellevelChangeShop = "user/sellevelChangeShop";
        // 增亲情照片
        public const string SellevelMaterialBindPhoto = "Material/SellevelBindPhoto";
        // 获亲情照片
        public const string SellevelMaterialGetPhotoMaterial = "Material/GetSellevelPhotoMaterial";

        /// <summary>
        /// Builds a request address by concatenating CurrentURL with the relative path, so
        /// GetFullURL(UserLogin) gives the CurrentURL text followed by User/Login. The base is
        /// always CurrentURL and BetaURL is never used here, so pointing requests elsewhere means
        /// changing this method or that constant. A null path concatenates as an empty string, so
        /// the result is then the base on its own.
        /// </summary>
        public static string GetFullURL(string url)
        {
            // No separator is added, trimmed or checked. The trailing slash of CurrentURL is the
            // only one supplied, so paths in Controller/action form need none of their own. An
            // argument that is already a full address is still appended after the base.
            return CurrentURL + url;
        }

        /// <summary>
        /// This is a static eight-byte array, not a constant. It is created once when the class is
        /// first used and shared by every caller. Writing into its elements, or assigning a new
        /// array, changes what all later readers of APIConfig.Keys see. Nothing in this class reads
        /// it.
        /// </summary>
        public static byte[] Keys = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
    }
}
