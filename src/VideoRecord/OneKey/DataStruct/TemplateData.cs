using System.Collections.Generic;
using UnityEngine;

namespace VideoRecord.OneKey.DataStruct
{
    /// <summary>
    /// 整个视频的模板类
    /// </summary>
    public class TemplateData
    {
        /// <summary>
        /// Each view is one segment of the video; time_size is its relative share of the length,
        /// defaulting to 1.
        /// </summary>
        public List<TemplateDataView> views;
    }

    /// <summary>
    /// 每段视频里的动画
    /// </summary>
    public class TemplateDataAni
    {
    }

    /// <summary>
    /// 对砖块的动画
    /// </summary>
    public class TemplateDataAniBrick : TemplateDataAni
    {

    }

    /// <summary>
    /// 对模块的动画
    /// </summary>
    public class TemplateDataAniModel : TemplateDataAni
    {

    }

    /// <summary>
    /// 一段视频里，一个画面视野
    /// </summary>
    public class TemplateDataView
    {
        /// <summary>
        /// 画面时间比值
        /// </summary>
        public float time_size = 1;

        /// <summary>
        /// 对模块的动画
        /// </summary>
        public List<TemplateDataAniModel> anis_model;

        /// <summary>
        /// 对砖块的动画
        /// </summary>
        public List<TemplateDataAniBrick> anis_brick;
    }
}
