using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
namespace BelraDor
{
    /// <summary>
    /// 标签按组统计
    /// </summary>
    public class ReqTags
    {
        /// <summary>
        /// 分页开始
        /// </summary>
        public int start;
        /// <summary>
        /// 分页大小
        /// </summary>
        public int pagesize = 1000;
        /// <summary>
        /// 组件类型
        /// </summary>
        public string type = "";
        /// <summary>
        /// 如果按分类，分类ID
        /// </summary>
        public string keywords = "";
    }

    /// <summary>
    /// 根据cateid 获取标签列表
    /// </summary>
    public class ReqCateIdTag
    {
        /// <summary>
        /// 分类ID
        /// </summary>
        public long cateid;
    }

    /// <summary>
    /// 共享ID组件下分类和标签结构
    /// </summary>
    public class ComTagGroup
    {
        /// <summary>
        /// 标签组ID
        /// </summary>
        public int group_id;
        /// <summary>
        /// 标签组名称
        /// </summary>
        public string group_title;
        /// <summary>
        /// 标签组排序
        /// </summary>
        public int group_sort_num;
        /// <summary>
        /// 标签集合
        /// </summary>
        public List<ComTag> tag = new List<ComTag>();
        /// <summary>
        /// Parameterless constructor kept for JSON deserialisation.
        /// </summary>
        public ComTagGroup() { }
        public ComTagGroup(int id, string title, int sort)
        {
            this.group_id = id;
            this.group_title = title;
            this.group_sort_num = sort;
        }
        /// <summary>
        /// 是否包含标签ID
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool ContainTag(int id)
        {
            // Linear scan; compares ids only, not titles.
            foreach (var item in tag)
            {
                if (item.id == id)
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// 组件标签数据
    /// </summary>
    public class ComTag
    {
        /// <summary>
        /// 标签ID
        /// </summary>
        public int id;
        /// <summary>
        /// 标签标题
        /// </summary>
        public string title;
        /// <summary>
        /// 组件类型
        /// </summary>
        public int type;
        /// <summary>
        /// 账户ID
        /// </summary>
        public int user_id;
        /// <summary>
        /// 分类ID
        /// </summary>
        public int material_category_id;
        /// <summary>
        /// 素材数量
        /// </summary>
        public int material_count;
        /// <summary>
        /// 标签排序
        /// </summary>
        public int sort_num;
        /// <summary>
        /// Parameterless constructor kept for JSON deserialisation.
        /// </summary>
        public ComTag() { }
        public ComTag(int _id, string _title, int sort)
        {
            this.id = _id;
            this.title = _title;
            this.sort_num = sort;
        }
    }
}
