/*
 * Holds the request and result shapes for render tasks. ResultRenderSingleC extends
 * RequestRenderCreateC, so a task record carries every creation field plus server progress, timing
 * and ownership. The creation class stores type, mode, clarity, urgency and status as ints for
 * transport and exposes typed getters and setters that cast to and from the Render enums.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BelraDor
{
    public class RequestRenderListC
    {
        /// <summary>
        /// Being a list, this field can name several tasks in one request.
        /// </summary>
        public List<long> render_id;
        public int render_type;
        public long material_id;
        public int render_mode;
        public int page = 1;
        public int pagesize = 1;
        public string title = "";
    }

    /// <summary>
    /// Inheriting the creation fields lets the enum getters and setters work on task records too.
    /// </summary>
    public class ResultRenderSingleC : RequestRenderCreateC
    {
        public int id;
        public int user_id;
        public int progress;  //task progress
        public int start_time; //render start timestamp
        public int end_time; //render end timestamp
        public int waiting_num;
        public List<BasicComponent> depend_material;
        public string machine = "";
        public string created_at = "";
        public string updated_at = "";
        //renderType 渲染产物类型
        //  渲染产物类型：1效果图、2渲染视频、3切图、4未产出
        //render_mode Type 渲染模式
        //渲染模式：1天气组件、默认的渲染、2环境组件、3天光组件（配合环境渲染）4实景内部光照（配合环境渲染）
    }

    //==========================================================================
    public class RequestRenderDetailC
    {
        public int id;
    }
    //==================================================================
    public class RequestRenderCreateC
    {
        public string title = "";
        public long material_id = 1;
        public string project = "";
        public string setting = "";
        public int render_type;  //渲染产物类型： 1效果图、2渲染视频、3切图、4未产出
        public int render_mode = 1;  //渲染模式：1天气组件、默认的渲染、2环境组件、3天光组件（配合环境渲染）4实景内部光照（配合环境渲染）
        public int clarity = 1;  //清晰度： 1标清、2高清、3超清
        public int urgency_degree = 1;   //紧急度： 1普通、2紧急
        public List<long> dependency;  //渲染依赖资源id
        public string thumbnail = "";  //产物
        public string thumbnail_url = "";
        public string output = "";
        public int status;  //任务状态 0待渲染、1渲染中 2已完成、3失败 4重新计算分数 5结算中 6已结算  8任务超时 9 中止

        /// <summary>
        /// Any clarity value without a matching case, including out-of-range numbers, produces an
        /// empty string.
        /// </summary>
        public string GetClarityString()
        {
            Render.LegibilityType type = (Render.LegibilityType)clarity;
            string result = "";
            switch (type)
            {
                case Render.LegibilityType.标清:
                    result = "标清";
                    break;
                case Render.LegibilityType.高清:
                    result = "高清";
                    break;
                case Render.LegibilityType.超清:
                    result = "超清";
                    break;
                case Render.LegibilityType.e_8K:
                    result = "8K";
                    break;
                default:
                    break;
            }
            return result;
        }
        /// <summary>
        /// The setting text is parsed with JsonHelper on every call; nothing is cached on this
        /// object.
        /// </summary>
        public Render.SettingsClass GetSeting()
        {
            return ZalreRen.JsonHelper.ConvertClass<Render.SettingsClass>(setting);
        }
        /// <summary>
        /// The getters and setters cast without checking. The int fields must therefore hold the
        /// Render enums' numeric values, and any other value gives an unnamed enum.
        /// </summary>
        public Render.RenderType GetERenderType()
        {
            return (Render.RenderType)render_type;
        }
        public Render.LegibilityType GetEClarity()
        {
            return (Render.LegibilityType)clarity;
        }
        public Render.EDegree GetEDegree()
        {
            return (Render.EDegree)urgency_degree;
        }
        public Render.StateType GetEState()
        {
            return (Render.StateType)status;
        }
        public void SetERenderType(Render.RenderType t)
        {
            render_type = (int)t;
        }
        public void SetEClarity(Render.LegibilityType t)
        {
            clarity = (int)t;
        }
        public void SetEDegree(Render.EDegree t)
        {
            urgency_degree = (int)t;
        }
        public void SetEState(Render.StateType t)
        {
            status = (int)t;
        }
    }

    public class RequestRenderEditC
    {
        public int id;
        public string title = "";
    }

    public class RequestRenderDeleteC
    {
        public int id;
    }
}
