using UnityEngine;
namespace BelraDor
{
    /// <summary>
    /// 用户配置
    /// </summary>
    public class RetUserConfig
    {
        /// <summary>
        /// 方案图默认贴图
        /// </summary>
        public DefaultTexture defaultTexture = new DefaultTexture();
        /// <summary>
        /// 报价设置
        /// </summary>
        public QuoteConfig quote = new QuoteConfig();
        /// <summary>
        /// UnityPlayer参数
        /// </summary>
        public UserPlayerPrefs playerPrefs = new UserPlayerPrefs();
    }
    /// <summary>
    /// UnityPlayer参数
    /// </summary>
    public class UserPlayerPrefs
    {
        /// <summary>
        /// 是否需要显示新手引导
        /// </summary>
        public bool isFirstGuide;
    }

    /// <summary>
    /// 默认配置
    /// </summary>
    public class RetDefaultConfig
    {
        /// <summary>
        /// 配置
        /// </summary>
        public RetUserConfig config = new RetUserConfig();
    }
}
