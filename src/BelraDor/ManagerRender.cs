using ZalreRen;
using DG.Tweening;
using UnityEngine;
using BelraDor;
using LitJson;
using UnityEngine.Networking;
namespace BelraDor
{
    /// <summary>
    /// Number of render tasks waiting in the queue.
    /// </summary>
    public class ResultQueueCount
    {
        /// <summary>
        /// 排队任务数
        /// </summary>
        public int queue_count;
    }
    /// <summary>
    /// 新建任务
    /// </summary>
    public class ReqCreateRenderTaskItem
    {

        /// <summary>
        /// 任务Id
        /// </summary>
        public long id;


        /// <summary>
        /// 任务名字
        /// </summary>
        public string name;

        /// <summary>
        /// 任务分辨率
        /// </summary>
        public int resolution;
        /// <summary>
        /// 渲染品质
        /// </summary>
        public int degree;
        /// <summary>
        /// 渲染类型
        /// </summary>
        public int render_type;
        /// <summary>
        /// 素材ID
        /// </summary>
        public long material_id;
        /// <summary>
        /// 渲染工程 json 对象
        /// </summary>
        public string project;

        /// <summary>
        /// 渲染工程 json字符
        /// 获取反序列化的工程
        /// </summary>
        public string settings;

        /// <summary>
        /// Empty by default rather than null.
        /// </summary>
        public string thumbnail = "";
        /// <summary>
        /// 获取反序列化的工程
        /// </summary>
        /// <returns></returns>
        public Render.SettingsClass GetSeting()
        {
            // Returns null if settings is empty or does not parse.
            return JsonHelper.ConvertClass<Render.SettingsClass>(this.settings);
        }
        /// <summary>
        /// 渲染品质
        /// </summary>
        /// <returns></returns>
        public RenderDegree GetDegree()
        {
            // Plain cast: a number with no matching RenderDegree member still casts without error.
            return (RenderDegree)degree;
        }
    }

    /// <summary>
    /// Holds the config as a parsed JSON object instead of a string, so it serialises as nested
    /// JSON.
    /// </summary>
    public class JsonStrData
    {
        public object settings;

        public JsonStrData() { }

        /// <summary>
        /// 转json字符串
        /// </summary>
        /// <param name="config"></param>
        public JsonStrData(EnterpriseConfig config)
        {
            // Round trip: config to JSON text, then to a generic object.
            this.settings = JsonHelper.StringToObject(JsonHelper.ConvertJson(config));
        }

        public EnterpriseConfig GetData()
        {
            return JsonHelper.ObjectToClass<EnterpriseConfig>(this.settings);
        }
    }

    /// <summary>
    /// 素材渲染任务 任务
    /// </summary>
    public class ReqRenderTask
    {
        /// <summary>
        /// 任务ID
        /// </summary>
        public long id;
        /// <summary>
        /// 渲染设备名称
        /// </summary>
        public string device_name;

        /// <summary>
        /// 渲染品质
        /// </summary>
        public int degree = -1;

        /// <summary>
        /// -1, like degree, is the default for no filter.
        /// </summary>
        public int type = -1;
    }

    /// <summary>
    /// 渲染任务json
    /// </summary>
    public class RenderTask : ReqCreateRenderTaskItem
    {
        /// <summary>
        /// 用户ID
        /// </summary>
        public long user_id;
        /// <summary>
        /// 新增时间
        /// </summary>
        public long add_date;

        /// <summary>
        /// Sent beside add_date; both are kept from the payload.
        /// </summary>
        public long add_time;

        /// <summary>
        /// 开始时间
        /// </summary>
        public long start_time;
        /// <summary>
        /// 完成时间
        /// </summary>
        public long complete_time;
        /// <summary>
        /// 渲染状态
        /// </summary>
        public int status;
        /// <summary>
        /// 渲染进度
        /// </summary>
        public float percent;
        /// <summary>
        /// 金币类型
        /// </summary>
        public int coin_type;

        /// <summary>
        /// 消费金币数量
        /// </summary>
        public int coin;

        /// <summary>
        /// 渲染输出文件名
        /// </summary>
        public string output_file;

        /// <summary>
        /// 当前任务排队前方任务数量
        /// </summary>
        public int task_count;
    }

    /// <summary>
    /// 渲染进度 接收数据
    /// </summary>
    public class TaskProcess
    {
        /// <summary>
        /// Task id the progress value belongs to.
        /// </summary>
        public long id;

        public float value;

        public TaskProcess(long _id, float _value)
        {
            this.id = _id;
            this.value = _value;
        }
    }

    /// <summary>
    /// 素材渲染任务 任务
    /// </summary>
    public class ReqRenderTaskItem
    {
        /// <summary>
        /// 任务ID
        /// </summary>
        public long id;
    }

    /// <summary>
    /// 渲染任务列表got请求
    /// </summary>
    public class ReqRenderTaskHistory
    {
        /// <summary>
        /// 分页开始
        /// </summary>
        public int start;
        /// <summary>
        /// 分页大小
        /// </summary>
        public int pagesize = 40;
        /// <summary>
        /// 任务类型1极速2快照
        /// </summary>
        public int type = -1;
        /// <summary>
        /// 渲染分辨率
        /// </summary>
        public int resolution = -1;
        /// <summary>
        /// 渲染品质
        /// </summary>
        public int degree = -1;

        /// <summary>
        /// 状态 -1所有 -2已取消 0排队 1处理中 2完成 3失败 4超时 
        /// </summary>
        public int status = -1;
        /// <summary>
        /// 素材ID
        /// </summary>
        public long material_id;

        /// <summary>
        /// 搜索 渲染任务ID
        /// </summary>
        public string keywords = "";
    }
}
