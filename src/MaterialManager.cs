/*
 * Keeps the scene's shared material and texture pools. Start loads preset materials from Resources
 * under the rendering-pipeline folder. It then fills poolMaterial (name, then id, then material,
 * with the template under "0"), materialTemplate (category to materials) and dicMaterialToTexture,
 * from the presets alone or from configured material components. GetMaterialPool clones a template
 * per id on demand, and a throttled cleanup destroys copies no listed model still uses.
 * GetTexture2D turns a component id into textures, loading from disk or downloading first, caching
 * the result in poolTexture2D and parking later callers for the same id in waitRequests until the
 * load ends.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using DG.Tweening;
using BelraDor;
using System.IO;
using Newtonsoft.Json;
using CommFun;
using static ModelViewer;
using DataSplicingManage;
using ZalreRen;

public class MaterialManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so anything reading Instance before this component's Start has run gets
    /// null.
    /// </summary>
    public static MaterialManager Instance;

    /// <summary>
    /// Outer key is a material name (cut at '(' and trimmed when requested through
    /// GetMaterialPool); inner key is an id string. "0" holds the template, other keys hold copies
    /// made with Instantiate, and the cleanup never removes the keys "0" and "0_".
    /// </summary>
    [SerializeField]
    public Dictionary<string, Dictionary<string, Material>> poolMaterial = new Dictionary<string, Dictionary<string, Material>>();

    /// <summary>
    /// Groups materials by the text before the first '_' in their name, so "木纹_亚光" lands under
    /// "木纹"; a name without '_' such as "百叶" lands under "其它".
    /// </summary>
    public Dictionary<string, List<Material>> materialTemplate = new Dictionary<string, List<Material>>();

    /// <summary>
    /// Ids whose load produced no data; GetTexture2D answers them at once with the cached null
    /// instead of queueing, as long as their null entry stays in poolTexture2D.
    /// </summary>
    List<long> missingComIDs = new List<long>();
    /// <summary>
    /// A null value is a placeholder meaning the load for that id is still running; a list means
    /// the load finished.
    /// </summary>
    Dictionary<long, List<ZalrerenTexture2D>> poolTexture2D = new Dictionary<long, List<ZalrerenTexture2D>>();

    /// <summary>
    /// Callbacks from callers who asked for an id while its load was running; the load callbacks
    /// invoke them with the same result and then remove the entry.
    /// </summary>
    Dictionary<long, List<Action<List<ZalrerenTexture2D>>>> waitRequests = new Dictionary<long, List<Action<List<ZalrerenTexture2D>>>>();

    /// <summary>
    /// When false, LoadTextureDataIO skips reading the normal map file and hands on null for it.
    /// </summary>
    public bool loadNormal = true;
    [HideInInspector]
    public Material defaultMaterial;

    [HideInInspector]
    public Material transparentMaterial;

    [HideInInspector]
    public Material doubleSidedMaterial;

    [HideInInspector]
    public Material emissiveMaterial;

    private Material wallTopMaterial;

    /// <summary>
    /// Driven by the looping tween set up in Start, going from 0 to 0.25 and back every 0.7 seconds
    /// with an InQuad ease.
    /// </summary>
    public float SelectFloat;

    /// <summary>
    /// Made on first access as one copy of defaultMaterial and reused afterwards, so it needs
    /// defaultMaterial, which InitMaters sets during Start.
    /// </summary>
    public Material WallTopMaterial
    {
        get
        {
            if (wallTopMaterial != null)
                return wallTopMaterial;
            wallTopMaterial = Instantiate(defaultMaterial);
            return wallTopMaterial;
        }
    }

    public Dictionary<string, ModelClass.MaterialToTexture> dicMaterialToTexture = new Dictionary<string, ModelClass.MaterialToTexture>();//材质对应的纹理图
    public Dictionary<string, BasicComponent> dicMaterComponent = new Dictionary<string, BasicComponent>();//材质当前选择纹理图

    /// <summary>
    /// Asset names of the presets InitMaters loads from "&lt;pipeline&gt;/Standard material/". The
    /// same names decide the category in AddMaterialTemplate and are the keys the default colour
    /// tables look up.
    /// </summary>
    List<string> materNames = new List<string>() {
        "塑料_亚光",
        "塑料_高光",
        "布料_丝绸",
        "布料_亚麻",
        "布料_轻纱",
        "木纹_亚光",
        "木纹_镜面",
        "木纹_高光",
        "板材_亚光",
        "板材_抛光",
        "板材_镜面",
        "板材_高光",
        "玻璃_半玻",
        "玻璃_清玻",
        "玻璃_烤漆",
        "玻璃_磨砂",
        "百叶",
        "皮革_亚光",
        "皮革_高光",
        "石材_亚光",
        "石材_高光",
        "金属_亚光",
        "金属_抛光",
        "金属_拉丝",
        "金属_高光",
        "镜面",
        "陶瓷_亚光",
        "陶瓷_高光"};

    public List<Material> tempMaters = new List<Material>();

    public Dictionary<ModelClass.MatchType, long> defaultMatchColor = new Dictionary<ModelClass.MatchType, long>();//每个柜体匹配颜色材质
    public Dictionary<ModelClass.MatchType, long> defaultWallStyle = new Dictionary<ModelClass.MatchType, long>();//每个柜体匹配颜色材质

    /// <summary>
    /// Only Android and iOS can return false: names starting with "玻璃_磨砂", "百叶" or "金属_拉丝" give
    /// false there. It is a prefix test, so "百叶(2)" is also refused, while every name on other
    /// platforms gives true.
    /// </summary>
    public bool CanChangeNor(string materName)
    {
        if (App.Instance.platform == ZalreRenPlatform.Android || App.Instance.platform == ZalreRenPlatform.IOS)
        {
            if (materName.StartsWith("玻璃_磨砂") || materName.StartsWith("百叶") || materName.StartsWith("金属_拉丝"))
            {
                return false;
            }
            return true;
        }
        return true;
    }

    /// <summary>
    /// Keeps one copy per name under a key prefixed with "不切换". The Replace strips the prefix
    /// first, so "木纹_亚光" and "不切换木纹_亚光" both map to "不切换木纹_亚光". Only the first call clones _mater;
    /// later calls return the stored copy whatever material they pass.
    /// </summary>
    public Material GetCanNotChangeMaterial(string materName, Material _mater)
    {
        materName = materName.Replace("不切换", "");
        materName = "不切换" + materName;
        if (poolMaterial.ContainsKey(materName))
        {
            return poolMaterial[materName]["0"];
        }
        else
        {
            Material _materTemp = Instantiate(_mater);
            _materTemp.name = materName;
            Dictionary<string, Material> dicMat = new Dictionary<string, Material>();
            dicMat.Add("0", _materTemp);
            poolMaterial.Add(materName, dicMat);
            return poolMaterial[materName]["0"];
        }
    }

    DataDownTask _dataDownTask;//负责数据转换任务

    /// <summary>
    /// Created on first use as a child object of this manager, and every later download reuses the
    /// same task object.
    /// </summary>
    DataDownTask dataDownTask
    {
        get
        {
            if (_dataDownTask == null)
            {
                GameObject go = new GameObject("MaterialManagerDownTask");
                go.transform.SetParent(transform);
                _dataDownTask = go.AddMissingComponent<DataDownTask>();
            }
            return _dataDownTask;
        }
    }
    /// <summary>
    /// Returns null for any name InitCanEdit has not registered, including every name while only
    /// the browse-only setup has run.
    /// </summary>
    public BasicComponent GetBCForMaterialName(string materialName)
    {
        if (dicMaterComponent.ContainsKey(materialName))
        {
            return dicMaterComponent[materialName];
        }
        return null;
    }
    /// <summary>
    /// 获取可树姐材质
    /// </summary>
    /// <returns></returns>
    public Material GetTwoSidedMaterial()
    {
        // Loads the asset on every call and returns a new copy that the pool does not track.
        return Instantiate(Resources.Load<Material>(App.Instance.renderingPipeline + "/Materials/TwoSided"));
    }

    // Start is called before the first frame update
    void Start()
    {
        Instance = this;
        poolTexture2D = new Dictionary<long, List<ZalrerenTexture2D>>();
        // An infinite yoyo loop (-1 loops) that keeps writing SelectFloat for the life of the
        // tween.
        DOVirtual.Float(0, 0.25f, 0.7f, (f) =>
        {
            SelectFloat = f;
        }).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InQuad);
        // Must come before Init, because InitOnlyBrowse reads tempMaters and defaultMaterial,
        // which this call fills.
        InitMaters();
        // The pools start browse-only, as a later reset before sign-in leaves them, so an editor
        // opened before any reset finds its materials.
        Init(true);
    }

    void InitMaters()
    {
        // New dictionary objects replace the old ones, so any reference held to an earlier
        // dictionary stops seeing later additions.
        poolMaterial = new Dictionary<string, Dictionary<string, Material>>();
        materialTemplate = new Dictionary<string, List<Material>>();
        tempMaters.Clear();
        Debug.Log("App.Instance.renderingPipeline=" + App.Instance.renderingPipeline.ToString());
        for (int i = 0; i < materNames.Count; i++)
        {
            Material _mater = Resources.Load<Material>(App.Instance.renderingPipeline + "/Standard material/" + materNames[i]);
            // On mobile, a preset whose detail normal map slot holds a texture gets that texture
            // copied into the main normal slot (_BumpMap or _NormalMap, whichever the shader has)
            // at scale 1, with the _NORMALMAP keyword on. This edits the loaded asset itself, so
            // every user of the preset sees the change.
            if (App.Instance.platform == ZalreRenPlatform.Android || App.Instance.platform == ZalreRenPlatform.IOS)
            {
                if (_mater.HasProperty("_DetailNormalMap"))
                {
                    var _texture = _mater.GetTexture("_DetailNormalMap");
                    if (_texture != null)
                    {
                        if (_mater.HasProperty("_BumpMap"))
                        {
                            _mater.EnableKeyword("_NORMALMAP");
                            _mater.SetTexture("_BumpMap", _texture);
                            _mater.SetFloat("_BumpScale", 1);
                        }
                        if (_mater.HasProperty("_NormalMap"))
                        {
                            _mater.EnableKeyword("_NORMALMAP");
                            _mater.SetTexture("_NormalMap", _texture);
                            _mater.SetFloat("_NormalScale", 1);
                        }
                    }
                }
            }
            // A preset that fails to load is logged and left out of tempMaters, so GetTestMater
            // falls back to defaultMaterial for that name.
            if (_mater != null)
            {
                tempMaters.Add(_mater);
                continue;
            }
            Debug.LogError("Standard material/" + materNames[i] + " 未找到！");
        }
        string defaultStr = App.Instance.renderingPipeline + "/Materials/Standard";
        Debug.Log("defaultStr=" + defaultStr);
        // The names set here are the pool bucket keys that GetMaterialPool uses for empty and
        // unknown names, so they must stay equal to the names the MaterialType cases resolve to.
        defaultMaterial = Resources.Load<Material>(defaultStr);
        defaultMaterial.name = "Standard";

        transparentMaterial = Resources.Load<Material>(App.Instance.renderingPipeline + "/Materials/Transparent");
        transparentMaterial.name = "Transparent";

        doubleSidedMaterial = Resources.Load<Material>(App.Instance.renderingPipeline + "/Materials/SoubleSided");
        doubleSidedMaterial.name = "SoubleSided";

        emissiveMaterial = Resources.Load<Material>(App.Instance.renderingPipeline + "/Materials/Emissive");
        emissiveMaterial.name = "Emissive";
    }



    /// <summary>
    /// 设置默认墙体样式
    /// </summary>
    void InitWallStyle()
    {
        // Cleared first because every Add below throws on a key already present, which would
        // otherwise happen on a second editable init.
        defaultWallStyle.Clear();
        defaultWallStyle.Add(ModelClass.MatchType.地面, 2237);
        defaultWallStyle.Add(ModelClass.MatchType.墙面, 5158);
        defaultWallStyle.Add(ModelClass.MatchType.顶面, 5158);
        defaultWallStyle.Add(ModelClass.MatchType.踢脚线, 5158);
        defaultWallStyle.Add(ModelClass.MatchType.门槛石, 2237);
        // GetDicMaterialToTexture returns null when the name is absent; the id then falls back to 0.
        defaultWallStyle.Add(ModelClass.MatchType.窗台石, GetDicMaterialToTexture("石材_亚光")?.textureId ?? 0);
    }

    void InitMatchColor()
    {
        // Each entry falls back to 0 when the preset name is absent from dicMaterialToTexture, for
        // example when the config and the components never listed it.
        defaultMatchColor.Clear();
        defaultMatchColor.Add(ModelClass.MatchType.柜体, dicMaterialToTexture.ContainsKey("木纹_亚光") ? dicMaterialToTexture["木纹_亚光"].textureId : 0);
        defaultMatchColor.Add(ModelClass.MatchType.门板, dicMaterialToTexture.ContainsKey("木纹_亚光") ? dicMaterialToTexture["木纹_亚光"].textureId : 0);
        defaultMatchColor.Add(ModelClass.MatchType.叉框, dicMaterialToTexture.ContainsKey("板材_亚光") ? dicMaterialToTexture["板材_亚光"].textureId : 0);
        defaultMatchColor.Add(ModelClass.MatchType.拉手, dicMaterialToTexture.ContainsKey("金属_亚光") ? dicMaterialToTexture["金属_亚光"].textureId : 0);
        defaultMatchColor.Add(ModelClass.MatchType.金属, dicMaterialToTexture.ContainsKey("金属_亚光") ? dicMaterialToTexture["金属_亚光"].textureId : 0);
        defaultMatchColor.Add(ModelClass.MatchType.台面, dicMaterialToTexture.ContainsKey("石材_亚光") ? dicMaterialToTexture["石材_亚光"].textureId : 0);
    }

    /// <summary>
    /// 获得自发光材质
    /// </summary>
    public Material GetEmissiveMater(Color color, float intensity, float area)
    {
        Material _mater = new Material(Shader.Find("Standard"));
        _mater.globalIlluminationFlags = MaterialGlobalIlluminationFlags.RealtimeEmissive;
        if (_mater.HasProperty("_Color"))
        {
            _mater.SetColor("_Color", color);
        }
        if (_mater.HasProperty("_EmissionColor"))
        {
            _mater.EnableKeyword("_EMISSION");
            _mater.SetColor("_EmissionColor", CommColor.GetIntensityColor(color, intensity, area));
        }
        return _mater;
    }

    /// <summary>
    /// Linear search by exact name that returns the first match. It returns the shared preset
    /// asset, not a copy; an unknown name, or a name with a suffix such as "(Clone)", gives
    /// defaultMaterial.
    /// </summary>
    public Material GetTestMater(string name)
    {
        foreach (var _mater in tempMaters)
        {
            if (_mater.name == name)
            {
                return _mater;
            }
        }
        return defaultMaterial;
    }


    /// <summary>
    /// 配置表不能编辑时，初始化材质球
    /// </summary>
    void InitOnlyBrowse()
    {
        dicMaterialToTexture.Clear();

        poolMaterial.Clear();
        materialTemplate.Clear();

        int index = 0;

        for (int i = 0; i < tempMaters.Count; i++)
        {
            AddMaterialTemplate(tempMaters[i]);

            index--;
            ModelClass.MaterialToTexture materialToTexture = new ModelClass.MaterialToTexture();
            materialToTexture.MaterialName = tempMaters[i].name;
            materialToTexture.textureId = 0;
            if (dicMaterialToTexture.ContainsKey(materialToTexture.MaterialName))
                dicMaterialToTexture[materialToTexture.MaterialName] = materialToTexture;
            else
                dicMaterialToTexture.Add(materialToTexture.MaterialName, materialToTexture);
        }
        AddMaterialTemplate(defaultMaterial);
    }

    /// <summary>
    /// Both paths clear poolMaterial. Copies handed out before the call stay alive but drop out of
    /// the pool, so the cleanup no longer sees them. The editable path needs ConfigDataManger
    /// already loaded.
    /// </summary>
    public void Init(bool onlyBrowse = false)
    {
        if (onlyBrowse)
        {
            InitOnlyBrowse();
            return;
        }
        InitCanEdit();
    }


    /// <summary>
    /// Config defaults go in first, then the components of each material category. Components only
    /// add names not yet present, so the config wins: config "木纹_亚光" at 100 with a component remark
    /// of "200" keeps 100. dicMaterComponent, by contrast, always takes the component that comes
    /// last.
    /// </summary>
    void InitCanEdit()
    {
        dicMaterialToTexture.Clear();
        poolMaterial.Clear();
        materialTemplate.Clear();

        int index = 0;
        if (ConfigDataManger.Instance.defaultConfig != null && ConfigDataManger.Instance.defaultConfig.config != null && ConfigDataManger.Instance.defaultConfig.config.defaultTexture != null)
        {
            foreach (var item in ConfigDataManger.Instance.defaultConfig.config.defaultTexture.defaultColors)
            {
                // A name repeated in defaultColors makes Add throw and stops the init before any
                // components are registered.
                dicMaterialToTexture.Add(item.MaterialName, item.DeepCopy());
            }
        }
        else
        {
            Debug.LogError("通过修改设置！");
        }

        for (int i = 0; i < ConfigDataManger.Instance.dicMaterialInfo.Count; i++)//获取材质分类
        {
            List<BasicComponent> _basicComponent = ConfigDataManger.Instance.GetLocalComponentForCID(ConfigDataManger.Instance.dicMaterialInfo[i].id);

            index += _basicComponent.Count;
            for (int j = 0; j < _basicComponent.Count; j++)
            {
                // A component name that is not a preset gets defaultMaterial as its template,
                // which registers defaultMaterial again.
                Material _mater = GetTestMater(_basicComponent[j].name);
                AddMaterialTemplate(_mater);
                index--;
                ModelClass.MaterialToTexture materialToTexture = new ModelClass.MaterialToTexture();
                materialToTexture.MaterialName = _basicComponent[j].name;
                // The remark must parse as a whole number; otherwise long.Parse throws and the
                // init stops partway, with later components, the colour tables and the wall styles
                // never filled.
                materialToTexture.textureId = long.Parse(_basicComponent[j].remark);
                if (!dicMaterialToTexture.ContainsKey(materialToTexture.MaterialName))
                    dicMaterialToTexture.Add(materialToTexture.MaterialName, materialToTexture);
                if (dicMaterComponent.ContainsKey(materialToTexture.MaterialName))
                    dicMaterComponent[materialToTexture.MaterialName] = _basicComponent[j];
                else
                    dicMaterComponent.Add(materialToTexture.MaterialName, _basicComponent[j]);
            }
        }
        AddMaterialTemplate(defaultMaterial);
        InitMatchColor();
        InitWallStyle();
    }

    /// <summary>
    /// Returns the stored object itself, so changing its textureId changes the table. An empty name
    /// or an unknown name gives null.
    /// </summary>
    public ModelClass.MaterialToTexture GetDicMaterialToTexture(string materName)
    {
        if (string.IsNullOrEmpty(materName))
            return null;
        if (dicMaterialToTexture != null)
        {
            if (dicMaterialToTexture.ContainsKey(materName))
                return dicMaterialToTexture[materName];
        }
        return null;
    }

    /// <summary>
    /// 修改参数展示图片
    /// </summary>
    public void ChangeMaterialToTexture(string MaterialName, long textureID)
    {
        // An unknown name is ignored rather than added.
        if (dicMaterialToTexture.ContainsKey(MaterialName))
            dicMaterialToTexture[MaterialName].textureId = textureID;
    }

    /// <summary>
    /// 从资源池获取材质球资源池
    /// </summary>
    public Material GetMaterialPool(string name, string id = "0", MaterialType materialType = MaterialType.Standard)
    {
        // An empty name is replaced by the template name for materialType; a materialType with no
        // case leaves it empty, and GetMaterialpool then returns defaultMaterial.
        if (string.IsNullOrEmpty(name))
        {
            switch (materialType)
            {
                case MaterialType.Standard:
                    name = defaultMaterial.name;
                    break;
                case MaterialType.Transparent:
                    name = transparentMaterial.name;
                    break;
                case MaterialType.SoubleSided:
                    name = doubleSidedMaterial.name;
                    break;
                case MaterialType.Emissive:
                    name = emissiveMaterial.name;
                    break;
            }
        }
        // Split always returns at least one element, so strs[0] is the text before the first '('
        // (the whole name when there is none). For example, "木纹_亚光 (Instance)" becomes "木纹_亚光".
        var strs = name.Split('(');
        if (strs.Length != 0)
        {
            name = strs[0];
            name = name.Trim();
        }
        return GetMaterialpool(name, id, materialType);
    }

    /// <summary>
    /// For a known name, an existing id returns its stored material; id "0" is the shared template
    /// itself. A new id, or a stored entry that compares equal to null (destroyed objects do in
    /// Unity), gets a fresh clone of the "0" template stored under that id.
    /// </summary>
    Material GetMaterialpool(string materName, string id, MaterialType materialType = MaterialType.Standard)
    {
        if (string.IsNullOrEmpty(materName))
        {
            return defaultMaterial;
        }
        if (poolMaterial.ContainsKey(materName))
        {
            if (poolMaterial[materName].ContainsKey(id) && poolMaterial[materName][id] != null)
            {
                return poolMaterial[materName][id];
            }
            else
            {
                // The cleanup runs before the new copy is added, so it cannot destroy that copy.
                // Because it never removes "0", the template read next is still present.
                ClearPoolMaterial();
                Material _mater1 = Instantiate(poolMaterial[materName]["0"]);
                poolMaterial[materName][id] = _mater1;
                return poolMaterial[materName][id];
            }
        }
        else
        {
            // Unknown names fall back to the bucket of the template for materialType, so each
            // fallback copy sits under the name of the material it is cloned from.
            Material _template = materialType == MaterialType.Transparent ? transparentMaterial : materialType == MaterialType.SoubleSided ? doubleSidedMaterial : materialType == MaterialType.Emissive ? emissiveMaterial : defaultMaterial;
            string _bucket = _template.name;
            if (!poolMaterial.ContainsKey(_bucket))
                AddMaterialTemplate(_template);
            if (poolMaterial[_bucket].ContainsKey(id))
            {
                return poolMaterial[_bucket][id];
            }
            else
            {
                ClearPoolMaterial();
                Material _mater1 = null;
                // For example, an unknown name with Transparent and id "7" becomes a copy of
                // transparentMaterial, stored under the "Transparent" bucket at "7". Later calls
                // with any unknown name, that type and "7" return the same copy.
                switch (materialType)
                {
                    case MaterialType.Standard:
                        _mater1 = Instantiate(defaultMaterial);
                        break;
                    case MaterialType.Transparent:
                        _mater1 = Instantiate(transparentMaterial);
                        break;
                    case MaterialType.SoubleSided:
                        _mater1 = Instantiate(doubleSidedMaterial);
                        break;
                    case MaterialType.Emissive:
                        _mater1 = Instantiate(emissiveMaterial);
                        break;
                }
                // The bucket for materialType is created above, with its template under "0", when
                // it is missing.
                poolMaterial[_bucket].Add(id, _mater1);
                return poolMaterial[_bucket][id];
            }
        }
    }

    /// <summary>
    /// Minimum number of seconds of Time.time between two cleanups.
    /// </summary>
    int intervalUnloadUnusedAssetsTime = 2;//清理周期
    float intervalTime;
    void ClearPoolMaterial()
    {
        // For example, with intervalTime at 0, a call at 1.5 s does nothing. A call at 2.1 s
        // cleans and records 2.1, so the next cleanup can happen only after 4.1 s.
        if (Time.time - intervalTime > intervalUnloadUnusedAssetsTime)
        {
            intervalTime = Time.time;
            _ClearPoolMaterial();
        }
    }

    /// <summary>
    /// Destroys every non-template copy that HaveMAM reports unused. When the part of its key
    /// before '_' parses as a locally known component id ("1234_5" gives 1234), it also destroys
    /// that component's cached textures and drops its poolTexture2D entry, so the next GetTexture2D
    /// reloads them. It finishes by unloading unused assets.
    /// </summary>
    void _ClearPoolMaterial()
    {
        Debug.Log("清理材质球！");
        long _getId = 0;
        BasicComponent bc = null;
        foreach (var items in poolMaterial)
        {
            // Keys are copied to a list because removing from a dictionary while enumerating it
            // directly throws.
            List<string> keys = new List<string>(items.Value.Keys);
            for (int j = 0; j < keys.Count; j++)
            {
                if (keys[j] != "0" && keys[j] != "0_" && !HaveMAM(items.Value[keys[j]], keys[j]))
                {
                    Debug.Log("删除:" + items.Value[keys[j]] + ":" + keys[j]);
                    Destroy(items.Value[keys[j]]);
                    items.Value.Remove(keys[j]);
                    if (long.TryParse(keys[j].ToString().Split('_')[0], out _getId))
                    {
                        bc = ConfigDataManger.Instance.GetLocalComponentDicForID(_getId);
                        if (bc != null)
                        {
                            if (poolTexture2D.ContainsKey(bc.id) && poolTexture2D[bc.id] != null)
                            {
                                Debug.Log("删除:" + bc.name);
                                foreach (var item in poolTexture2D[bc.id])
                                {
                                    Destroy(item.texture);
                                }
                            }
                            poolTexture2D.Remove(bc.id);
                        }
                    }
                }
            }
        }
        App.Instance.UnloadUnusedAssets();
    }
    //是否包含材质球
    bool HaveMAM(Material _mater, string id)
    {
        foreach (var item in ActivateModelViewer.modelCtrl.selectMgr.AllDataList)
        {
            if (item == null || item.thisRenderer == null || item.thisRenderer.sharedMaterials == null)
                continue;
            foreach (var material in item.thisRenderer.sharedMaterials)
            {
                if (material != _mater)
                {
                    if (!((item.TextrueID.ToString() == id.ToString().Split('_')[0]) ||
                    (item.modelGroupCtl != null && item.GetModelGroup(true).componentId.ToString() == id.ToString().Split('_')[0])))//父组（真组件id）
                    {
                        continue;
                    }
                }
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Sets or replaces the "0" template of the bucket named from the material's name and keeps any
    /// other ids in that bucket. The Contains checks stop a material from being listed twice in its
    /// category when it is registered more than once, as defaultMaterial can be.
    /// </summary>
    public void AddMaterialTemplate(Material mater)
    {
        string matName = CommFuns.Get_uft8(mater.name);
        if (poolMaterial.ContainsKey(matName))
        {
            if (poolMaterial[matName].ContainsKey("0"))
            {
                poolMaterial[matName]["0"] = mater;
            }
            else
            {
                poolMaterial[matName].Add("0", mater);
            }

        }
        else
        {
            Dictionary<string, Material> _mater = new Dictionary<string, Material>();
            _mater.Add("0", mater);
            poolMaterial.Add(matName, _mater);
        }

        List<string> results = matName.GetListForStrSpace(new char[] { '_' });
        // More than one part from splitting on '_' means the name has a category prefix, and the
        // first part becomes the key.
        if (results.Count > 1)
        {
            if (materialTemplate.ContainsKey(results[0]))
            {
                if (!materialTemplate[results[0]].Contains(mater))
                    materialTemplate[results[0]].Add(mater);
            }
            else
            {
                List<Material> materList = new List<Material>();
                materList.Add(mater);
                materialTemplate.Add(results[0], materList);
            }
        }
        else
        {
            if (materialTemplate.ContainsKey("其它"))
            {
                if (!materialTemplate["其它"].Contains(mater))
                    materialTemplate["其它"].Add(mater);
            }
            else
            {
                List<Material> materList = new List<Material>();
                materList.Add(mater);
                materialTemplate.Add("其它", materList);
            }
        }
    }

    /// <summary>
    /// 获取材质球
    /// </summary>
    /// <param name="id"></param>
    /// <param name="call"></param>
    /// <param name="isAddCache">是否缓存</param>
    public void GetTexture2D(long id, Action<List<ZalrerenTexture2D>> call = null, bool isAddCache = true, bool compressPower = true)
    {
        if (poolTexture2D.ContainsKey(id))
        {
            // For example, the first call for id 5 stores null and starts loading. A second call
            // before the load ends sees null, finds 5 not missing, and is queued.
            if (poolTexture2D[id] != null || missingComIDs.Contains(id))//不是空或缺失则为成功
            {
                call?.Invoke(poolTexture2D[id]);
            }
            else if (waitRequests.ContainsKey(id))
            {
                waitRequests[id].Add(call);
            }
            else
            {
                // With no callback nothing is queued. With isAddCache false the placeholder is
                // removed, so the next request for this id starts a new load.
                List<Action<List<ZalrerenTexture2D>>> _call = new List<Action<List<ZalrerenTexture2D>>>();
                if (call != null)
                {
                    _call.Add(call);
                    waitRequests.Add(id, _call);
                }

                if (!isAddCache)
                    poolTexture2D.Remove(id);
            }
        }
        else
        {
            BasicComponent bc = ConfigDataManger.Instance.GetLocalComponentDicForID(id);
            if (bc == null)
            {
                call?.Invoke(null);
                return;
            }
            // The placeholder is stored before any loading, so requests arriving during a download
            // queue up instead of starting a second download.
            poolTexture2D.Add(id, null);
            string path = bc.GetComponentPath(true).GetFileLoadOutPath();
            if (path.Contains(".json"))
            {
                if (File.Exists(path))
                {
                    LoadDatas(bc, path, isAddCache, call, true);
                }
                else
                {
                    DataTackClass dataTackClass = new DataTackClass(bc.storage_path.GetUrlForFileName(), path, bc.name, new ReComponent(id), true);
                    dataDownTask.AddTask(dataTackClass);
                    // The finish callback is attached before StartDownData, and the load runs from
                    // it once the file is on disk.
                    dataTackClass.Ac_Finish = () =>
                    {
                        LoadDatas(bc, path, isAddCache, call, true);
                    };
                    dataDownTask.StartDownData();
                }
            }
            else
            {
                if (File.Exists(path))
                {
                    LoadData(bc, isAddCache, call, true);
                }
                else
                {
                    DataTackClass dataTackClass = new DataTackClass(bc.storage_path.GetUrlForFileName(), path, bc.name, new ReComponent(id), true);
                    dataDownTask.AddTask(dataTackClass);
                    dataTackClass.Ac_Finish = () =>
                    {
                        LoadData(bc, isAddCache, call, true);
                    };
                    dataDownTask.StartDownData();
                }
            }
        }
    }

    /// <summary>
    /// Reads the whole file into one byte array and passes it to call; a missing file passes null.
    /// An empty path returns without invoking call at all.
    /// </summary>
    void LoadTextureData(string localPath, Action<byte[]> call = null)
    {
        if (string.IsNullOrEmpty(localPath)) return;
        if (File.Exists(localPath))
        {
            if (localPath.Substring(localPath.Length - 2, 2).Contains("/"))
            {
                call.Invoke(null);
            }
            FileStream fs = new FileStream(localPath, FileMode.Open, FileAccess.Read);
            fs.Seek(0, SeekOrigin.Begin);
            byte[] bytes = new byte[fs.Length];
            fs.Read(bytes, 0, (int)fs.Length);
            fs.Close();
            fs.Dispose();
            call.Invoke(bytes);
        }
        else
        {
            call?.Invoke(null);
            Debug.Log("文件不存在：" + localPath);
        }
    }
    /// <summary>
    /// Decodes the file as UTF-8 JSON into SplicingData and turns each entry's image bytes into a
    /// texture. On failure, waiting callers and call all receive null and the id is recorded as
    /// missing. On success the list is cached before any callback runs, then call and every waiting
    /// caller get the same list instance.
    /// </summary>
    void LoadDatas(BasicComponent bc, string path, bool isAddCache, Action<List<ZalrerenTexture2D>> call = null, bool compressPower = true)
    {
        LoadTextureData(path, (tex) =>
        {
            if (tex == null)
            {
                if (waitRequests.ContainsKey(bc.id))
                {
                    foreach (var item in waitRequests[bc.id])
                    {
                        item?.Invoke(null);
                    }
                    waitRequests.Remove(bc.id);
                    if (!isAddCache)
                    {
                        poolTexture2D.Remove(bc.id);
                    }

                }
                // Recorded as missing so later requests are answered at once with null while the
                // placeholder remains.
                if (!missingComIDs.Contains(bc.id)) missingComIDs.Add(bc.id);
                call?.Invoke(null);
            }
            else
            {
                SplicingData splicingData = Encoding.UTF8.GetString(tex).ConvertClass<SplicingData>();
                List<ZalrerenTexture2D> list = new List<ZalrerenTexture2D>();
                foreach (var item in splicingData.datas)
                {
                    // The 2x2 size is only a starting point, because LoadImage resizes the texture
                    // to the decoded image.
                    Texture2D _texture = new Texture2D(2, 2, TextureFormat.ARGB32, true);
                    _texture.LoadImage(item.data);
                    ZalrerenTexture2D _zalrerenTexture = new ZalrerenTexture2D(_texture, item.width, item.height);
                    if (compressPower)
                    {
                        TextureScale.BilinearScaleTextureToPower(ref _texture, App.Instance.textureMaxValue, App.Instance.textureMaxValue);
                        _zalrerenTexture.texture = _texture;
                    }
                    // An entry's own size wins. Only an entry with width 0 and height 0 takes the
                    // component's size when that size is positive, so 0x0 with a 600x300 component
                    // becomes 600x300.
                    if (bc.width > 0 && bc.height > 0 && _zalrerenTexture.width == 0 && _zalrerenTexture.height == 0)
                    {
                        _zalrerenTexture.width = bc.width;
                        _zalrerenTexture.height = bc.height;
                    }
                    list.Add(_zalrerenTexture);
                }
                if (isAddCache)
                {
                    AddData(bc.id, list);
                }
                call?.Invoke(list);
                if (waitRequests.ContainsKey(bc.id))
                {
                    foreach (var item in waitRequests[bc.id])
                    {
                        item?.Invoke(list);
                    }
                    waitRequests.Remove(bc.id);
                    if (!isAddCache)
                    {
                        poolTexture2D.Remove(bc.id);
                    }
                }
            }
        });
    }

    /// <summary>
    /// Handles one texture plus an optional normal map read synchronously from disk. Unlike the
    /// multi-texture loader, a positive component size here always overrides the size
    /// ZalrerenTexture2D starts with. Failure and success reach call and the waiting callers as
    /// described for the JSON path.
    /// </summary>
    void LoadData(BasicComponent bc, bool isAddCache, Action<List<ZalrerenTexture2D>> call = null, bool compressPower = true)
    {
        LoadTextureDataIO(bc, (_bc, tex, nor) =>
        {
            if (tex == null)
            {
                Debug.Log("tex = null");
                call?.Invoke(null);
                if (!missingComIDs.Contains(_bc.id)) missingComIDs.Add(_bc.id);
                if (waitRequests.ContainsKey(_bc.id))
                {
                    foreach (var item in waitRequests[_bc.id])
                    {
                        item?.Invoke(null);
                    }
                    waitRequests.Remove(_bc.id);
                    if (!isAddCache)
                    {
                        poolTexture2D.Remove(_bc.id);
                    }
                }
            }
            else
            {
                ZalrerenTexture2D _ZalrerenTexture2D = new ZalrerenTexture2D(tex, nor);
                if (compressPower)//压缩纹理
                {
                    if (tex != null)
                    {
                        // Scaling goes through ref and can hand back a different texture object,
                        // so the wrapper is updated with whatever tex now refers to.
                        TextureScale.BilinearScaleTextureToPower(ref tex, App.Instance.textureMaxValue, App.Instance.textureMaxValue);
                        _ZalrerenTexture2D.texture = tex;
                    }
                    if (nor != null)
                    {
                        TextureScale.BilinearScaleTextureToPower(ref nor, App.Instance.textureMaxValue, App.Instance.textureMaxValue);
                        _ZalrerenTexture2D.normal = nor;
                    }
                }
                if (_bc.width > 0 && _bc.height > 0)
                {
                    _ZalrerenTexture2D.width = _bc.width;
                    _ZalrerenTexture2D.height = _bc.height;
                }
                List<ZalrerenTexture2D> list = new List<ZalrerenTexture2D>();
                list.Add(_ZalrerenTexture2D);
                if (isAddCache)
                {
                    AddData(_bc.id, list);
                }
                call?.Invoke(list);
                if (waitRequests.ContainsKey(_bc.id))
                {
                    foreach (var item in waitRequests[_bc.id])
                    {
                        item?.Invoke(list);
                    }
                    waitRequests.Remove(_bc.id);
                    if (!isAddCache)
                    {
                        poolTexture2D.Remove(_bc.id);
                    }
                }

            }
        });
    }

    /// <summary>
    /// Runs synchronously and invokes call exactly once. A null component gives three nulls;
    /// otherwise the colour and normal files are read from their local paths.
    /// </summary>
    void LoadTextureDataIO(BasicComponent bc, Action<BasicComponent, Texture2D, Texture2D> call)
    {
        if (bc == null)
        {
            call?.Invoke(null, null, null);
            return;
        }
        string _local_path = bc.GetComponentPath(true).GetFileLoadOutPath();
        string nor_url = bc.GetNormalPath(true).GetFileLoadOutPath();
        call?.Invoke(bc, LoadTexture(_local_path), loadNormal ? LoadNorTexture(nor_url) : null);
    }

    /// <summary>
    /// Builds a single-channel R8 texture with mipmaps in linear space, as normal data should not
    /// be gamma-corrected. A missing file or any exception while reading gives null.
    /// </summary>
    Texture2D LoadNorTexture(string url)
    {
        if (string.IsNullOrEmpty(url)) return null;
        try
        {
            if (!File.Exists(url))
            {
                return null;
            }
            using (FileStream fs = new FileStream(url, FileMode.Open, FileAccess.Read))
            {
                fs.Seek(0, SeekOrigin.Begin);    //将文件流读取位置设置为文件开头
                byte[] bytes = new byte[fs.Length];
                fs.Read(bytes, 0, (int)fs.Length);    //读取指定位置图片数据
                fs.Close();
                fs.Dispose();
                Texture2D texture = new Texture2D(2, 2, TextureFormat.R8, true, true);
                texture.LoadImage(bytes);
                return texture;
            }
        }
        catch (System.Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// Builds an ARGB32 texture with mipmaps and trilinear filtering. A missing file or any
    /// exception gives null, which LoadData then treats as missing data.
    /// </summary>
    Texture2D LoadTexture(string url)
    {
        if (string.IsNullOrEmpty(url)) return null;
        try
        {
            if (!File.Exists(url))
            {
                return null;
            }
            using (FileStream fs = new FileStream(url, FileMode.Open, FileAccess.Read))
            {
                fs.Seek(0, SeekOrigin.Begin);    //将文件流读取位置设置为文件开头
                byte[] bytes = new byte[fs.Length];
                fs.Read(bytes, 0, (int)fs.Length);    //读取指定位置图片数据
                Texture2D texture = new Texture2D(2, 2, TextureFormat.ARGB32, true);
                texture.filterMode = FilterMode.Trilinear;
                texture.LoadImage(bytes);
                return texture;
            }
        }
        catch (System.Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// Destroys the cached textures at once, and a normal map only when its colour texture is also
    /// present. It then forgets missing ids and placeholders and logs, then drops, pending
    /// callbacks without invoking them. A load still running afterwards still answers its own
    /// caller and, with caching on, adds its result back.
    /// </summary>
    public void ClearTexturePool()
    {
        foreach (var items in poolTexture2D)
        {
            if (items.Value != null && items.Value is List<ZalrerenTexture2D>)
            {
                foreach (var item in items.Value)
                {
                    if (item != null && item.texture != null)
                    {
                        if (item.texture != null)
                            DestroyImmediate(item.texture);
                        if (item.normal != null)
                            DestroyImmediate(item.normal);
                    }
                }
            }
        }
        missingComIDs.Clear();
        poolTexture2D.Clear();
        if (waitRequests != null && waitRequests.Count > 0)
        {
            Debug.LogError("waitRequests=" + waitRequests.Count);
            foreach (var item in waitRequests)
            {
                Debug.Log(item.Key + ":" + item.Value.Count);
            }
        }
        waitRequests.Clear();
    }

    /// <summary>
    /// Inserts or overwrites. Overwriting the null placeholder is what marks a load finished, and a
    /// list replaced this way is not destroyed here.
    /// </summary>
    public void AddData(long key, List<ZalrerenTexture2D> obj)
    {
        if (poolTexture2D.ContainsKey(key))
        {
            poolTexture2D[key] = obj;
        }
        else
        {
            poolTexture2D.Add(key, obj);
        }
    }

    /// <summary>
    /// Material of a material component: the component is looked up by id among the loaded
    /// components and its name picks the preset (unknown names give the default material). An
    /// unknown id hands on null.
    /// </summary>
    public void GetMaterial(long id, Action<Material> call)
    {
        BasicComponent bc = ConfigDataManger.Instance.GetLocalComponentDicForID(id);
        // Hands on the shared preset asset rather than a pooled copy, so changing its properties
        // changes every user of that preset.
        call?.Invoke(bc == null ? null : GetTestMater(bc.name));
    }

}
