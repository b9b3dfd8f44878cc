/*
 * Imports customised furniture models from zip archives and hands callers independent copies. Each
 * request is keyed by the archive's Temp unzip path. A finished model in poolModel is cloned at
 * once; otherwise the callback waits in waitRequests while a single unzip runs. UnzipCallback
 * reports to OnUnzipFinished, which pools the materials and part data and imports the model file.
 * LoadModel keeps the import as a hidden template and gives each waiting callback a clone through
 * InstantiateModel. The Clear methods release pooled models and materials, and ZipFile separately
 * packs files and forwards the result.
 */
using BelraDor;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Unity.Mathematics;
using DG.Tweening;
using UnityEngine.UI;
using Newtonsoft.Json;
using ZalreRen;
using Object = UnityEngine.Object;

/// <summary>
/// 定制模型管理
/// </summary>
public class CustomModelManager : SingletonMono<CustomModelManager>
{
    /// <summary>
    /// Unzip path to template model; a null value marks an import that has started but not
    /// finished.
    /// </summary>
    private Dictionary<string, GameObject> poolModel = new Dictionary<string, GameObject>();


    /// <summary>
    /// Unzip path to its material set, keyed by material name.
    /// </summary>
    private Dictionary<string, Dictionary<string, Material>> poolMaterial = new Dictionary<string, Dictionary<string, Material>>();

    /// <summary>
    /// Callbacks waiting on the import for an unzip path, served in the order they were added.
    /// </summary>
    private Dictionary<string, List<Action<string, GameObject>>> waitRequests = new Dictionary<string, List<Action<string, GameObject>>>();

    public void Clear()
    {
        // Waiting callbacks are dropped without being invoked.
        waitRequests.Clear();
        UITools.DestroyDic(ref poolModel);
        foreach (var item in poolMaterial)
        {
            foreach (var pair in item.Value)
            {
                Object.Destroy(pair.Value);
            }
        }
        poolMaterial.Clear();
    }


    /// <summary>
    /// Keeps only cached models whose unzip path belongs to one of the given component ids and
    /// destroys every other model and material set, except imports still in progress. An empty
    /// list clears the whole cache.
    /// </summary>
    public void Clear(List<long> ids)
    {
        List<string> cacheUrls = new List<string>();
        foreach (var item in ids)
        {
            BelraDor.BasicComponent zalrerenCBasicComponent = ConfigDataManger.Instance.GetLocalComponentDicForID(item);
            if (null != zalrerenCBasicComponent)
            {
                // Builds the same Temp unzip path as LoadModelFromBC, so ids can be compared with
                // pool keys.
                string path = CommFun.CommFuns.GetFileLoadOutPath("Temp/" + CommFun.CommFuns.GetFileNameForUrl(zalrerenCBasicComponent.storage_path, false));
                if (!cacheUrls.Contains(path)) cacheUrls.Add(path);
            }
        }
        // Keys are collected first because poolModel cannot be changed while it is being
        // enumerated.
        List<string> temp = new List<string>();
        foreach (var item in poolModel)
        {
            if (!cacheUrls.Contains(item.Key) && !waitRequests.ContainsKey(item.Key))
            {
                temp.Add(item.Key);
            }
        }
        foreach (var item in temp)
        {
            if (poolModel.ContainsKey(item))
            {
                Object.Destroy(poolModel[item]);
                poolModel.Remove(item);
            }
            if (poolMaterial.ContainsKey(item))
            {
                foreach (var pair in poolMaterial[item])
                {
                    Object.Destroy(pair.Value);
                }
                poolMaterial.Remove(item);
            }
        }
    }

    /// <summary>
    /// 加载测试的压缩资源
    /// </summary>
    /// <param name="_CallBack"></param>
    public void LoadModelFromFile(Action<string, GameObject> _CallBack)
    {
        string path = SDKCall.instance.OpenWindowsZip();
        Debug.Log(path);
        // Nothing is loaded and _CallBack is not invoked when the returned path is null or empty.
        if (!string.IsNullOrEmpty(path))
        {
            string outPath = CommFun.CommFuns.GetFileLoadOutPath("Temp/" + CommFun.CommFuns.GetFileNameForUrl(path, false));
            Debug.Log(outPath);
            LoadModelFromPath(path, outPath, _CallBack);
        }
    }
    private void LoadModelFromPath(string _path, string _outPath, Action<string, GameObject> _CallBack)
    {
        FileInfo file = new FileInfo(_path);
        // Example: request A finds no entry, so A is queued, a null placeholder is added and the
        // unzip starts. Request B arriving before the import ends finds the placeholder, is
        // queued, and starts no second unzip. Later requests get a clone at once.
        if (poolModel.ContainsKey(_outPath) && poolModel[_outPath] != null)
        {
            InstantiateModel(_outPath, poolModel[_outPath], _CallBack);
            return;
        }
        if (waitRequests.ContainsKey(_outPath))
        {
            waitRequests[_outPath].Add(_CallBack);
        }
        else
        {
            var _temp = new List<Action<string, GameObject>>();
            _temp.Add(_CallBack);
            waitRequests.Add(_outPath, _temp);
        }

        if (!poolModel.ContainsKey(_outPath))
        {
            poolModel.Add(_outPath, null);
            ZipWrapper.UnzipFile(_path, _outPath, null, new UnzipCallback());
        }

    }
    public void LoadModelFromBC(BasicComponent bc, Action<string, GameObject> _CallBack)
    {
        string _path = CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentPath(bc, true));
        string outPath = CommFun.CommFuns.GetFileLoadOutPath("Temp/" + CommFun.CommFuns.GetFileNameForUrl(bc.storage_path, false));
        // When CheckData reports false, only a log entry is written and _CallBack is never
        // invoked.
        DataPool.Instance.CheckData(bc, true, (isOk) =>
        {
            if (isOk)
            {
                LoadModelFromPath(_path, outPath, _CallBack);
            }
            else
            {
                Debug.Log("文件不存在：" + _path);
            }
        });
    }

    public void OnUnzipFinished(bool _result, string path)
    {
        if (_result)
        {
            BelnoToManager belnoToManager = new BelnoToManager();
            // path serves as the pool key for both the material set and the loaded model.
            belnoToManager.Init(path, (path1, mats, data) =>
            {
                AddPoolMaterial(path, mats);
                LoadModel(path1, path, data);
            });

        }
        else
        {
            // On failure the poolModel placeholder and the waitRequests entry are dropped, so a
            // later request for this path starts a new unzip.
            poolModel.Remove(path);
            waitRequests.Remove(path);
            PopupWindowManage.Instance.HintFrameWindow("176", null);
            Debug.LogError("解压失败！");
        }
    }

    Action<bool, string> ZipCallBack;
    public void ZipFile(string[] _path, string _newPath, Action<bool, string> CallBack)
    {
        // Only one callback is kept, so if ZipFile is called again before an earlier zip finishes,
        // both results go to the latest callback.
        ZipCallBack = CallBack;
        ZipWrapper.Zip(_path, _newPath, null, new ZipCallback());
    }
    /// <summary>
    /// 压缩完成回调
    /// </summary>
    /// <param name="_result"></param>
    /// <param name="path"></param>
    public void OnZipFinished(bool _result, string path)
    {
        ZipCallBack?.Invoke(_result, path);
    }


    private void AddPoolMaterial(string path, Dictionary<string, Material> maters)
    {
        if (maters != null)
        {
            // A new set for the same path replaces the stored one; a null set is ignored.
            if (poolMaterial.ContainsKey(path))
            {
                poolMaterial[path] = maters;
            }
            else
            {
                poolMaterial.Add(path, maters);
            }
        }
    }

    private void InstantiateModel(string path, GameObject obj, Action<string, GameObject> _CallBack)
    {
        GameObject _obj = GameObject.Instantiate(obj);
        // The template keeps its tiny scale and far-off position, while each clone is set to 0.001
        // and activated.
        _obj.transform.localScale = Vector3.one * 0.001f;
        _obj.gameObject.SetActive(true);
        // Clones from one path share the same pooled Material instances, so a change to one of
        // those materials shows on every clone.
        InitMaterial(_obj, poolMaterial[path]);
        // Runs after SetActive(true) because GetAllModelBounds measures active renderers only.
        InitScript(_obj);
        // Part data is read from the cached source, so each copy gets its own BraveNiaCrl with
        // hinge and drawer setup applied.
        BraveNiaCrl braveNiaCrl = obj.GetComponent<BraveNiaCrl>();
        if (null != braveNiaCrl)
        {
            _obj.AddMissingComponent<BraveNiaCrl>().Init(braveNiaCrl.jsonData, true);
        }
        if (_CallBack != null)
        {
            _CallBack.Invoke(path, _obj);
        }
    }
    private void LoadModel(string path, string outPath, BraveNia.ShareMobileFurniture data)
    {
        var viewer = new TriLibCore.Samples.AssetViewerCtl();
        viewer.LoadModelFromFile(path, (obj) =>
        {
            if (obj == null)
            {
                Debug.LogError("模型加载失败");
                if (poolModel.ContainsKey(outPath) && poolModel[outPath] == null) poolModel.Remove(outPath);
                waitRequests.Remove(outPath);
                return;
            }
            obj.transform.localScale = Vector3.one * 0.00000001f;// 先基于原始位置来进行缩放
            // Lifts the hidden template far out of view and parents it under the manager.
            obj.transform.position = Vector3.up * 10000;
            obj.transform.SetParent(thisTran);

            // The model is stored only if the placeholder still exists. A full Clear during the
            // import also drops the waiting callbacks, so none are served below.
            if (poolModel.ContainsKey(outPath))
            {
                poolModel[outPath] = obj;
            }
            if (data != null)
            {
                // The template only stores the data; group building happens for each clone in
                // InstantiateModel.
                obj.AddMissingComponent<BraveNiaCrl>().Init(data);
            }
            
            if (waitRequests.ContainsKey(outPath))
            {
                foreach (var item in waitRequests[outPath])
                {
                    InstantiateModel(outPath, poolModel[outPath], item);
                }
                waitRequests.Remove(outPath);
            }
        });
    }

    /// <summary>
    /// 动态初始化
    /// </summary>
    /// <param name="obj"></param>
    private void InitScript(GameObject obj)
    {
        if (obj == null) return;
        int _childCount = obj.transform.childCount;
        // Example: renderers spanning 0.6 × 2.0 × 0.55 units give (600, 2000, 550). Every direct
        // child and the root group get these overall values, not their own sizes.
        Bounds _size = GetAllModelBounds(obj);
        Vector3Int vector3 = new Vector3Int(
                Mathf.RoundToInt(_size.size.x * 1000),
                Mathf.RoundToInt(_size.size.y * 1000),
                Mathf.RoundToInt(_size.size.z * 1000)
                );
        for (int i = 0; i < _childCount; i++)
        {
            var moder = obj.transform.GetChild(i).AddMissingComponent<ModelAttrModifier>();
            moder.zoomHigh = vector3.y;
            moder.zoomWidth = vector3.x;
            moder.zoomThick = vector3.z;
            moder.realWidth = vector3.x;
            moder.realHigh = vector3.y;
            moder.realThick = vector3.z;
            moder.canChangeTexture = false;
            moder.SetEmissionColor(Color.black);

        }
        var _oder = obj.gameObject.AddMissingComponent<ModelGroupCtl>();
        _oder.zoomHigh = vector3.y;
        _oder.zoomWidth = vector3.x;
        _oder.zoomThick = vector3.z;
        _oder.realWidth = vector3.x;
        _oder.realHigh = vector3.y;
        _oder.realThick = vector3.z;
    }

    /// <summary>
    /// 获得物体所有渲染器的包围盒
    /// </summary>
    /// <param name="target">目标物体</param>
    /// <returns>若物体不存在，返回新Bound</returns>
    private Bounds GetAllModelBounds(GameObject target)
    {
        if (target == null)
        {
            Debug.LogError("trans is Null!");
            return new Bounds(Vector3.zero, Vector3.one);
        }
        Bounds _result = new Bounds();
        // Inactive renderers are ignored. With none active, a unit box at the origin is returned,
        // the same as for a null target.
        Renderer[] _renderers = target.GetComponentsInChildren<Renderer>(false);
        if (_renderers.Length == 0)
        {
            return new Bounds(Vector3.zero, Vector3.one);
        }
        // Starting from the first renderer's bounds keeps the origin of a default Bounds out of
        // the union.
        _result = _renderers[0].bounds;
        foreach (var item in _renderers)
        {
            _result.Encapsulate(item.bounds);
        }
        return _result;
    }

    public void InitMaterial(GameObject obj, Dictionary<string, Material> materials)
    {
        Renderer[] renderer = obj.GetComponentsInChildren<Renderer>();
        Debug.Log("材质球数量=" + materials.Count);
        foreach (var item in renderer)
        {
            // Each material slot is swapped for the pooled material of the same name. A name
            // missing from the set keeps its original material.
            Material[] material = item.sharedMaterials;
            for (int i = 0; i < material.Length; i++)
            {
                if (material[i] != null && materials.ContainsKey(material[i].name))
                {
                    material[i] = materials[material[i].name];
                }
            }
            item.sharedMaterials = material;
        }
    }
}
/// <summary>
/// 压缩回调
/// </summary>
public class ZipCallback : ZipWrapper.ZipCallback
{
    /// <summary>
    /// OnPreZip always returns true and OnPostZip does nothing. OnFinished passes the result to the
    /// manager, which forwards it to the latest ZipFile callback.
    /// </summary>
    public override bool OnPreZip(ICSharpCode.SharpZipLib.Zip.ZipEntry _entry)
    {
        return true;
    }
    public override void OnPostZip(ICSharpCode.SharpZipLib.Zip.ZipEntry _entry)
    {
    }
    public override void OnFinished(bool _result, string path)
    {
        Debug.Log("压缩回调： " + _result);
        SingletonMono<CustomModelManager>.Instance.OnZipFinished(_result, path);
    }
}
/// <summary>
/// 解压缩回调
/// </summary>
public class UnzipCallback : ZipWrapper.UnzipCallback
{
    /// <summary>
    /// Logs each entry name and returns the base class's decision.
    /// </summary>
    public override bool OnPreUnzip(ICSharpCode.SharpZipLib.Zip.ZipEntry _entry)
    {
        Debug.Log($"OnPreUnzip Name： " + _entry.Name);

        return base.OnPreUnzip(_entry);
    }

    public override void OnPostUnzip(ICSharpCode.SharpZipLib.Zip.ZipEntry _entry)
    {
        Debug.Log($"OnPostUnzip Name： " + _entry.Name);
        base.OnPostUnzip(_entry);
    }

    public override void OnFinished(bool _result, string path)
    {
        Debug.Log($"OnUnZipFinished _result： " + _result);
        // The manager is notified before the base OnFinished runs.
        SingletonMono<CustomModelManager>.Instance.OnUnzipFinished(_result, path);
        base.OnFinished(_result, path);
    }


}
