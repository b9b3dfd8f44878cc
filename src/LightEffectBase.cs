/*
 * Keeps a list of LightData entries, one per emissive mesh, and applies them according to
 * App.Instance.runModel. In Complie mode each entry goes to MeshCustomLight. In Render mode each
 * entry sets material emission and can create or reuse a child SpotLight loaded from Resources.
 * Init must run before the rest, so every public setter calls it if isInit is still false. The
 * setters edit the entries in place and then call InitLight again. Entries can be read into and
 * written out of ModelClass.LightZALREREN records.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using HighlightPlus;
using ZalreRen;

/// <summary>
/// Serializable settings for one light, all public so the inspector and the LightEffectBase setters
/// can change them directly.
/// </summary>
[Serializable]
public class LightData
{
    [Header("灯光类型")]
    [SerializeField]
    public ModelClass.LightZALRERENType type;
    [Header("灯光物体")]
    [SerializeField]
    public ModelAttrModifier mam;
    [Header("能否使用光域网")]
    public bool canUseIES;
    [Header("光域网类型,当灯光类型为射灯时生效,0表示没有")]
    [SerializeField]
    public int iesID;
    [Header("射灯方向，如果不添加默认为mam物体位置 垂直向下！")]
    [SerializeField]
    public Transform dirTran;
    [Header("灯光是否开启！")]
    public bool enabled = true;
    [Header("灯光颜色")]
    [SerializeField]
    public Color color = new Color(1f, 1f, 1f, 1f);
    [Header("灯光强度(瓦数)")]
    [SerializeField]
    public int intensity = 15;
    [Header("默认射灯角度。存在IES时不生效")]
    public int spotAngle = 50;

    public LightData()
    {

    }
    /// <summary>
    /// Leaves canUseIES and dirTran at their defaults. spotAngle defaults to 50 and iesID to 0.
    /// </summary>
    public LightData(ModelClass.LightZALRERENType _type, ModelAttrModifier mam, Color color, int _intensity, int _iesID = 0, int _spotAngle = 50, bool _enable = true)
    {
        this.enabled = _enable;
        this.type = _type;
        this.mam = mam;
        this.color = color;
        this.intensity = _intensity;
        this.iesID = _iesID;
        this.spotAngle = _spotAngle;
    }
}

public class LightEffectBase : MonoBehaviour
{
    /// <summary>
    /// Selects which entries the SetLight* methods touch. See CheckIsTarget for how each value is
    /// matched.
    /// </summary>
    public enum LightEffectType
    {
        e_light_all = 0,
        e_light_spot = 1,
        e_light_cengbandeng = 2,
        e_light_other = 3,
    }

    /// <summary>
    /// Starts with one entry whose mam is null. That entry passes the empty check in Init, but
    /// InitLight and SetRenderLight skip it.
    /// </summary>
    [SerializeField]
    public List<LightData> lightDatas = new List<LightData>() { new LightData() };

    /// <summary>
    /// Used only as a fallback. Init builds a 自发光 entry from each non-null target, but only when
    /// lightDatas is null or empty.
    /// </summary>
    [SerializeField]
    List<ModelAttrModifier> lightEffectTarget = new List<ModelAttrModifier>();


    /// <summary>
    /// Init overwrites this with curColor.
    /// </summary>
    Color defColor = new Color(1f, 0.81960785f, 0.6392157f, 1);
    [Header("参考灯光颜色")]
    public Color curColor = new Color(1f, 0.81960785f, 0.6392157f, 1);
    public int curRange = 3;
    public int curIntensity = 15;

    /// <summary>
    /// ChangeShow multiplies intensity by this. For example, an intensity of 15 becomes 6.75 before
    /// it reaches GetIntensityColor.
    /// </summary>
    float renderIntensityScale = 0.45f;//渲染效果固定系数
    float intensityToGlowScale = 0.3f;//强度转发光半径系数
    [HideInInspector]
    public List<HighlightEffect> highlighters;

    [SerializeField]
    //记录灯光信息(0=颜色 1=强度 2=范围 3=类型, 4=iesid, 5=角度)
    public List<ModelClass.LightZALREREN> lights = new List<ModelClass.LightZALREREN>();

    Transform thisTran;
    bool isInit = false;
    /// <summary>
    /// Records the iesID each SpotLight child was built for, so SetRenderLight can tell when that
    /// child has to be rebuilt.
    /// </summary>
    Dictionary<Transform, int> spotIesIDs = new Dictionary<Transform, int>();
    int num = 0;//记录灯光数量

    public void Start()
    {
        Init();
    }

    public void Init()
    {
        defColor = curColor;
        thisTran = transform;
        // The fallback entries take the current reference color and intensity.
        if (null == lightDatas || lightDatas.Count == 0)
        {
            lightDatas = new List<LightData>();
            foreach (var item in lightEffectTarget)
            {
                if (item != null)
                {
                    lightDatas.Add(new LightData(ModelClass.LightZALRERENType.自发光, item, curColor, curIntensity));
                }
            }
        }
        // isInit is still false here, so in Render mode this first InitLight pass changes no
        // material. The emission and spotlight work only happens on later calls.
        InitLight();
        isInit = true;
    }
    /// <summary>
    /// 根据模型DNG数据初始化灯光
    /// </summary>
    /// <param name="_lights"></param>
    public void Init(List<ModelClass.LightZALREREN> _lights)
    {
        if (!isInit)
        {
            Init();
        }
        num = 0;
        // Entries map to source records cyclically: 3 entries and 2 records use records 0, 1, 0.
        // An empty _lights makes the modulo throw.
        foreach (var item in lightDatas)
        {
            //灯光数量大于 模型参数量 强制取值 第一个（保证颜色一致性）
            ModelClass.LightZALREREN _light = _lights[num % _lights.Count];
            item.type = (ModelClass.LightZALRERENType)_light.type;
            // The color is stored as a string. GetLightData writes it back with ColorToString
            // using ',' as the separator.
            item.color = CommFun.CommColor.StringToColor(_light.color);
            item.intensity = _light.intensity;
            item.spotAngle = _light.spotAngle;
            item.iesID = _light.IESID;
            item.enabled = _light.enabled;
            num++;
        }
        InitLight();
    }

    /// <summary>
    /// 为渲染效果添加灯
    /// </summary>
    /// <param name="data"></param>
    public void SetRenderLight(LightData data)
    {
        // Hidden objects (isShow false) get nothing. Types other than 自发光 and 射灯 fall through the
        // switch without any effect.
        if (data == null || data.mam == null || data.mam.isShow == false)
            return;
        Transform _tran = null;
        switch (data.type)
        {
            case ModelClass.LightZALRERENType.自发光:

                if (data.mam.thisRenderer.material.HasProperty("_EmissionColor"))
                {
                    data.mam.thisRenderer.material.EnableKeyword("_EMISSION");
                    // The emission strength depends on the mesh's total area from CalculateSumArea
                    // as well as on color and intensity.
                    data.mam.thisRenderer.material.SetColor("_EmissionColor", CommFun.CommColor.GetIntensityColor(data.color, data.intensity, data.mam.CalculateSumArea()));
                    data.mam.thisRenderer.material.globalIlluminationFlags = UnityEngine.MaterialGlobalIlluminationFlags.RealtimeEmissive;
                }
                break;
            case ModelClass.LightZALRERENType.射灯:
                if (data.mam.thisRenderer.material.HasProperty("_EmissionColor"))
                {
                    data.mam.thisRenderer.material.EnableKeyword("_EMISSION");
                    // For this type, emission uses a fixed intensity of 2. The data's intensity is
                    // not used here.
                    data.mam.thisRenderer.material.SetColor("_EmissionColor", CommFun.CommColor.GetIntensityColor(data.color, 2));
                    data.mam.thisRenderer.material.globalIlluminationFlags = UnityEngine.MaterialGlobalIlluminationFlags.RealtimeEmissive;
                }

                // Reuses a child named "SpotLight" if there is one, unless it was built here for a
                // different iesID.
                _tran = data.mam.transform.Find("SpotLight");
                int _builtIes;
                if (_tran != null && spotIesIDs.TryGetValue(_tran, out _builtIes) && _builtIes != data.iesID)
                {
                    spotIesIDs.Remove(_tran);
                    // Destroy only takes effect at the end of the frame. Detaching first keeps a
                    // later Find("SpotLight") in the same frame from returning the dying child.
                    _tran.SetParent(null);
                    Destroy(_tran.gameObject);
                    _tran = null;
                }
                if (_tran == null)
                {
                    // The prefab path is built from the iesID, for example iesID 3 loads
                    // "Render/SpotLight/3". If nothing loads, an error is logged and the spotlight
                    // setup below is skipped.
                    var go = Resources.Load("Render/SpotLight/" + data.iesID);
                    if (go != null)
                    {
                        _tran = Instantiate(go as GameObject, data.mam.transform).transform;
                    }
                    if (_tran != null)
                    {
                        _tran.name = "SpotLight";
                        spotIesIDs[_tran] = data.iesID;
                    }
                    else
                    {
                        Debug.LogError("data.iesID="+data.iesID+"Is null！");
                    }
                }
                if (_tran != null)
                {
                    _tran.gameObject.SetActive(true);
                    // Without an IES profile the spot angle comes from the data, and any value
                    // below 1 becomes 80 (0 → 80). With a profile the cone is set to 179.
                    if (data.iesID == 0)
                    {
                        
                        _tran.GetComponent<Light>().spotAngle = data.spotAngle < 1 ? 80 : data.spotAngle;
                    }
                    else
                    {
                        _tran.GetComponent<Light>().spotAngle = 179;
                    }

                    _tran.localScale = Vector3.one * 0.01f;

                    // Runs on every call, not just when the child is first created, so
                    // RenderLightCtl gets the current data each time.
                    _tran.gameObject.AddMissingComponent<RenderLightCtl>().Init(data);
                }
                break;
        }
    }
    /// <summary>
    /// 刷新高亮信息. 当父节点进行旋转时，高亮情况会进行异常 旋转-90 90度. 此处强制刷下
    /// </summary>
    public void RefreshLight()
    {
        foreach (var item in lightDatas)
        {
            if (item == null || item.mam == null)
                continue;
            HighlightEffect _lightItem = item.mam.gameObject.AddMissingComponent<HighlightEffect>();
            // Turning the effect off and on again makes it rebuild. Effects that are already
            // disabled are left disabled.
            if (_lightItem.enabled)
            {
                _lightItem.enabled = false;
                _lightItem.enabled = true;
            }
        }
    }
    /// <summary>
    /// Applies every entry for the current run mode. In Render mode, lights that are switched off
    /// have their emission and spotlight turned off.
    /// </summary>
    public void InitLight()
    {
        foreach (var data in lightDatas)
        {
            if (data == null || data.mam == null)
                continue;
            switch (App.Instance.runModel)
            {
                case ZalreRenRunMode.Complie:
                    // Complie mode ignores enabled and isInit and passes each entry straight to
                    // the mesh lighting code.
                    MeshFuns.MeshCustomLight.InitMeshLight(data.mam.GetComponent<MeshRenderer>(), data.mam.CalculateSumArea(), data.color, data.intensity, data);
                    break;
                case ZalreRenRunMode.Render:
                    if (isInit && data.enabled)
                    {
                        SetRenderLight(data);
                    }
                    else if (isInit)
                    {
                        // A disabled light loses its emission keyword and has its SpotLight child
                        // deactivated. The child is not destroyed, so turning the light back on
                        // can reuse it.
                        if (data.mam.thisRenderer.material.HasProperty("_EmissionColor"))
                            data.mam.thisRenderer.material.DisableKeyword("_EMISSION");
                        Transform _spot = data.mam.transform.Find("SpotLight");
                        if (_spot != null)
                            _spot.gameObject.SetActive(false);
                    }
                    break;
            }
            // num is not reset here, so it keeps counting across calls.
            num++;
        }

        CreateLights();
    }

    /// <summary>
    /// 获取灯光数据
    /// </summary>
    /// <returns></returns>
    public List<ModelClass.LightZALREREN> GetLightData()
    {
        // Null entries are skipped, so the output can be shorter than lightDatas and its indices
        // can differ from those of the entries.
        var _data = new List<ModelClass.LightZALREREN>();
        foreach (var item in lightDatas)
        {
            if (item == null)
                continue;
            // Every record is written with a range argument of 3, whatever curRange holds.
            _data.Add(new ModelClass.LightZALREREN(CommFun.CommColor.ColorToString(item.color, ','), item.intensity, 3, item.type, item.iesID, item.spotAngle, item.enabled));
        }
        return _data;
    }

    /// <summary>
    /// UI事件： 开关物体
    /// </summary>
    /// <param name="IsShow"></param>
    public virtual void ChangeShow(bool IsShow)
    {
        if (!isInit)
        {
            Init();
        }

        switch (App.Instance.runModel)
        {
            // Complie mode only toggles the stored highlighters and leaves the entries unchanged.
            case ZalreRenRunMode.Complie:
                foreach (HighlightEffect highlighter in highlighters)
                {
                    highlighter.enabled = IsShow;
                }
                break;
            case ZalreRenRunMode.Render:
                num = 0;
                // Only the emission keyword is toggled. SpotLight children and each entry's
                // enabled flag are left as they are.
                foreach (var light in lightDatas)
                {
                    if (light == null || light.mam == null)
                        continue;
                    if (light.mam.thisRenderer.material.HasProperty("_EmissionColor"))
                    {
                        if (IsShow)
                        {
                            light.mam.thisRenderer.material.EnableKeyword("_EMISSION");
                        }
                        else
                        {
                            light.mam.thisRenderer.material.DisableKeyword("_EMISSION");
                        }

                        // The color is written whether the keyword was just turned on or off,
                        // using the scaled intensity and not the area-based value that
                        // SetRenderLight uses.
                        light.mam.thisRenderer.material.SetColor("_EmissionColor", CommFun.CommColor.GetIntensityColor(light.color, light.intensity * renderIntensityScale));
                    }
                    num++;
                }
                break;
        }
    }
    /// <summary>
    /// UI事件： 更改光域网
    /// </summary>
    /// <param name="value"></param>
   public virtual void ChangeIESID(int value, int _num = -1)
    {
        if (!isInit)
        {
            Init();
        }

        // The _num rule is shared by the Change* methods. A negative value updates every entry, a
        // valid index updates that one entry, and an index past the end changes nothing but still
        // calls InitLight.
        if (_num < 0)
        {
            for (int i = 0; i < lightDatas.Count; i++)
            {
                lightDatas[i].iesID = value;
            }
        }
        else
        {
            if (lightDatas.Count > _num)
            {
                lightDatas[_num].iesID = value;
            }
        }
        // A new iesID makes SetRenderLight replace any SpotLight child that was built for a
        // different id.
        InitLight();
    }
    /// <summary>
    /// UI事件： 更改射灯角度
    /// </summary>
    /// <param name="value"></param>
    public virtual void ChangeSpotAngle(int value, int _num = -1)
    {
        if (!isInit)
        {
            Init();
        }

        if (_num < 0)
        {
            for (int i = 0; i < lightDatas.Count; i++)
            {
                lightDatas[i].spotAngle = value;
            }
        }
        else
        {
            if (lightDatas.Count > _num)
            {
                lightDatas[_num].spotAngle = value;
            }
        }

        InitLight();
    }
    
    /// <summary>
    /// UI事件： 调整照明范围
    /// </summary>
    /// <param name="value"></param>
    public virtual void ChangeRange(int value)
    {
        if (!isInit)
        {
            Init();
        }
        // curRange is stored in every mode but is used only in Complie mode, as the glow width.
        this.curRange = value;

        switch (App.Instance.runModel)
        {
            case ZalreRenRunMode.Complie:
                //调整强度. 修改亮度参数
                if (this.highlighters != null)
                {
                    num = 0;
                    foreach (var highlighter in highlighters)
                    {
                        highlighter.glowWidth = this.curRange;
                        highlighter.Refresh();
                        num++;
                    }
                }
                break;
            case ZalreRenRunMode.Render:
                break;
        }

    }
    /// <summary>
    /// UI事件： 开关灯
    /// </summary>
    /// <param name="enable"></param>
    public virtual void ChangeEnable(bool enable, int _num = -1)
    {
        if (!isInit)
        {
            Init();
        }
        if (_num < 0)
        {
            for (int i = 0; i < lightDatas.Count; i++)
            {
                lightDatas[i].enabled = enable;
            }
        }
        else
        {
            if (lightDatas.Count > _num)
            {
                lightDatas[_num].enabled = enable;
            }
        }
        // In Render mode this turns emission and SpotLight on or off through InitLight.
        InitLight();
    }

    /// <summary>
    /// UI事件： 调整照明强度
    /// </summary>
    /// <param name="value"></param>
    public virtual void ChangeIntensity(int value, int _num = -1)
    {
        if (!isInit)
        {
            Init();
        }

        if (_num < 0)
        {
            for (int i = 0; i < lightDatas.Count; i++)
            {
                lightDatas[i].intensity = value;
            }
        }
        else
        {
            if (lightDatas.Count > _num)
            {
                lightDatas[_num].intensity = value;
            }
        }

        // Always calls InitLight, even when the value is unchanged. The SetLight* methods below do
        // it only when a value changes.
        InitLight();
    }


    /// <summary>
    /// UI事件： 调整照明颜色
    /// </summary>
    /// <param name="value"></param>
    public virtual void ChangeColor(Color value, int _num = -1)
    {
        if (!isInit)
        {
            Init();
        }

        if (_num < 0)
        {
            for (int i = 0; i < lightDatas.Count; i++)
            {
                lightDatas[i].color = value;
            }
        }
        else
        {
            if (lightDatas.Count > _num)
            {
                lightDatas[_num].color = value;
            }
        }

        InitLight();
    }

    /// <summary>
    /// 创建灯光物体
    /// </summary>
    void CreateLights()
    {
    }

    /// <summary>
    /// 是否为可用射灯类型
    /// </summary>
    /// <param name="singe"></param>
    /// <returns></returns>
    public bool CheckIsSpot(LightData singe)
    {
        // True only for a non-null entry whose type is 射灯. The iesID and mam are not checked.
        if (singe == null)
            return false;
        if (singe.type != ModelClass.LightZALRERENType.射灯)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 根据挂载的脚本，判断是否为层板灯（灯带、竖板、横板、平竖）
    /// </summary>
    /// <param name="singe"></param>
    /// <returns></returns>
    public bool CheckIsCengBanDeng(LightData singe)
    {
        if (singe == null)
            return false;
        if (singe.type != ModelClass.LightZALRERENType.自发光)
        {
            return false;
        }
        // The group component is read from this GameObject and not from the entry's mam. Every 自发光
        // entry on one object therefore gets the same answer.
        var _gr = this.GetComponent<ModelGroupCtl>();
        if (_gr == null)
            return false;
        // Only these four component types count. A 自发光 entry on an object with any other type, or
        // with no ModelGroupCtl, returns false.
        if (_gr.componentType == ModelClass.ComponentType.灯带 || _gr.componentType == ModelClass.ComponentType.横板 || _gr.componentType == ModelClass.ComponentType.竖板 || _gr.componentType == ModelClass.ComponentType.平竖)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// e_light_all matches every non-null entry. e_light_other matches entries that are neither
    /// spot nor 层板灯 style. For example, a 自发光 entry on an object without ModelGroupCtl is "other".
    /// </summary>
    bool CheckIsTarget(LightData singe, LightEffectType t)
    {
        if (singe == null)
            return false;

        if (t == LightEffectType.e_light_all)
            return true;

        var is_spot = CheckIsSpot(singe);

        if (t == LightEffectType.e_light_spot && is_spot)
            return true;

        var is_CengbanDeng = CheckIsCengBanDeng(singe);
        if (t == LightEffectType.e_light_cengbandeng && is_CengbanDeng)
            return true;
        if (t == LightEffectType.e_light_other)
        {
            if (!is_spot && !is_CengbanDeng)
                return true;
        }
        return false;
    }
    //设置各类型灯光开关（参数：开关 灯光类型：所有灯光、射灯、层板灯类型、其他类型）
    public void SetLightEnable(bool enable, LightEffectType t)
    {
        if (!isInit)
        {
            Init();
        }

        // isChanged makes the method skip InitLight when every matching entry already holds the
        // value. Setting enable=false twice rebuilds only once.
        bool isChanged = false;
        for (int i = 0; i < lightDatas.Count; i++)
        {
            var light = lightDatas[i];
            if (light == null)
                continue;
            if (!CheckIsTarget(light, t))
                continue;
            if (light.enabled != enable)
            {
                isChanged = true;
                light.enabled = enable;
            }
        }
        // If no entry matched the filter t, nothing is changed and InitLight is not called.
        if (isChanged)
            InitLight();
    }



    //设置各类型灯光亮度（参数：亮度 灯光类型：所有灯光、射灯、层板灯类型、其他类型）
    public void SetLightIntensity(int value, LightEffectType t)
    {
        if (!isInit)
        {
            Init();
        }
        bool isChanged = false;
        for (int i = 0; i < lightDatas.Count; i++)
        {
            var light = lightDatas[i];
            if (light == null)
                continue;
            if (!CheckIsTarget(light, t))
                continue;
            // Only entries whose intensity differs are rewritten, so a repeated value triggers no
            // work.
            if (light.intensity != value)
            {
                isChanged = true;
                light.intensity = value;
            }
        }

        if (isChanged)
            InitLight();
    }

    //设置各类型灯光颜色（参数：颜色 灯光类型：所有灯光、射灯、层板灯类型、其他类型）
    public void SetLightColor(Color value, LightEffectType t)
    {
        if (!isInit)
        {
            Init();
        }
        bool isChanged = false;
        for (int i = 0; i < lightDatas.Count; i++)
        {
            var light = lightDatas[i];
            if (light == null)
                continue;
            if (!CheckIsTarget(light, t))
                continue;
            // Color equality here is Unity's approximate Color comparison, so nearly equal colors
            // count as unchanged.
            if (light.color != value)
            {
                isChanged = true;
                light.color = value;
            }
        }

        if (isChanged)
            InitLight();

    }
    //设置各类型灯光光域网ID（参数：光域网ID 灯光类型：所有灯光、射灯、层板灯类型、其他类型）
    public void SetLightIESID(int value, LightEffectType t)
    {
        if (!isInit)
        {
            Init();
        }
        bool isChanged = false;
        for (int i = 0; i < lightDatas.Count; i++)
        {
            var light = lightDatas[i];
            if (light == null)
                continue;
            if (!CheckIsTarget(light, t))
                continue;
            // Changed entries of the 射灯 type get their SpotLight child rebuilt by the InitLight
            // call below.
            if (light.iesID != value)
            {
                isChanged = true;
                light.iesID = value;
            }
        }

        if (isChanged)
            InitLight();
    }
    //设置各类型灯光光角度（参数：射灯角度 灯光类型：所有灯光、射灯、层板灯类型、其他类型）
    public void SetLightSpotAngle(int value, LightEffectType t)
    {
        if (!isInit)
        {
            Init();
        }
        bool isChanged = false;
        for (int i = 0; i < lightDatas.Count; i++)
        {
            var light = lightDatas[i];
            if (light == null)
                continue;
            if (!CheckIsTarget(light, t))
                continue;
            // The new angle takes effect in Render mode only for spotlights with iesID 0. Those
            // with a profile stay at 179.
            if (light.spotAngle != value)
            {
                isChanged = true;
                light.spotAngle = value;
            }
        }

        if (isChanged)
            InitLight();
    }
}
