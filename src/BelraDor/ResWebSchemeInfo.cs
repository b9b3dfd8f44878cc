using System.Collections.Generic;
using UnityEngine;
namespace BelraDor
{
    /// <summary>
    /// webscheme 更新方案 返回数据
    /// </summary>
    public class ResWebSchemeInfo
    {
        /// <summary>
        /// 方案图被修改的数据组件
        /// </summary>
        public BasicComponent data;
        /// <summary>
        /// 设计师电话
        /// </summary>
        public string store_phone;
        /// <summary>
        /// 设计师地址
        /// </summary>
        public string address;
        /// <summary>
        /// 设计师名称
        /// </summary>
        public string fullname;
        /// <summary>
        /// 设计师头像
        /// </summary>
        public string avatar;
        /// <summary>
        /// 当是方案成套图成品柜更新时 返回 成品柜组件信息
        /// </summary>
        public List<BasicComponent> components;
    }
}
