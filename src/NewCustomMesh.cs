/*
 * Wraps one CSingeMesh data record and exposes its product, gap, tiling, UV, rotation and light
 * settings to scene code. SetDataRef must be called first. Until then, every wrapper returns a
 * neutral value (false, null, 0, 1 or the caller's default) instead of forwarding. The protected
 * helpers fill in a missing texture ID or material name for each product slot and for the gap
 * product. The static FindMaterail helpers read those values back and hand them, with a completion
 * callback, to NewMeshBase.FindMaterail. ChangeFillUV and ChangeUnFillUV derive four UV values and
 * write them through the individual setters.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Data.House.Client;

public class NewCustomMesh : NewMeshBase, AnimationMesh, IPlanarReflectionProbeTarget
{
    /// <summary>
    /// The single record that every getter and setter forwards to. It stays null until SetDataRef
    /// is called, and every wrapper checks for that before using it.
    /// </summary>
    private CSingeMesh data;

    public MeshRenderer GetMeshR()
    {
        return meshr;
    }

    public MeshFilter GetMeshF()
    {
        return meshf;
    }

    public float GetWidth()
    {
        return width;
    }

    public float GetLength()
    {
        return length;
    }

    public void SetDataRef(Data.House.Client.CSingeMesh data)
    {
        this.data = data;
    }

    /// <summary>
    /// Uses an `as` cast, so it returns null both when no record is set and when the record is not
    /// of type T.
    /// </summary>
    public T GetDataRef<T>() where T : Data.House.Client.CSingeMesh
    {
        return this.data as T;
    }

    /// <summary>
    /// For each slot from 0 to product_num - 1, only the half that is missing (null texture ID or
    /// null/empty material name) is replaced, and a value already present is kept. A product_num of
    /// 0 does nothing.
    /// </summary>
    protected void CheckCreateProducts(byte product_num)
    {
        for(byte i = 0; i < product_num; i++)
        {
            long? tid = GetProductTextureID(i);
            string mat_name = GetProductMaterialName(i);
            if(tid == null || string.IsNullOrEmpty(mat_name))
            {
                // These locals are passed by ref, and whatever MatName_TextureID leaves in them
                // becomes the fallback for this slot.
                long def_tid = 0;
                string def_mat = "";
                MatName_TextureID(ref def_mat, ref def_tid);
                // SetTextureID and SetMaterialName are virtual, so an override in a derived mesh
                // also controls how these defaults get stored.
                if(tid == null) SetTextureID(def_tid, i);
                if(string.IsNullOrEmpty(mat_name)) SetMaterialName(def_mat, i);
            }
        }
    }

    /// <summary>
    /// Same fill-in rule as CheckCreateProducts, but for the single gap product, and using fixed
    /// fallback values instead of MatName_TextureID.
    /// </summary>
    protected void CheckCreateGapProduct()
    {
        long? tid = GetGapProductTextureID();
        string mat_name = GetGapProductMaterialName();
        if(tid == null || string.IsNullOrEmpty(mat_name))
        {
            if(tid == null) SetGapTextureID(707);
            if(string.IsNullOrEmpty(mat_name)) SetGapMaterialName("空串_涂刷");
        }
    }

    /// <summary>
    /// A null target still runs the callback, so a caller waiting on completion is never left
    /// hanging. Otherwise the slot 0 texture ID and name go to FindMaterail together with the
    /// callback.
    /// </summary>
    protected static void FindMaterailDefault(NewCustomMesh target, System.Action callback)
    {
        if (target == null)
        {
            if (callback != null) callback();
            return;
        }
        long? tid = target.GetProductTextureID();
        string mat_name = target.GetProductMaterialName();
        NewMeshBase.FindMaterail(tid, mat_name, target, callback);
    }

    /// <summary>
    /// No lookup happens here. The default material is applied at once and the callback runs right
    /// after, on the same call.
    /// </summary>
    protected static void FindMaterailLight(NewCustomMesh target, System.Action callback)
    {
        if (target == null)
        {
            if (callback != null) callback();
            return;
        }
        target.ApplyMaterialDefualt();
        if (callback != null) callback();
    }

    // 查家填缝剂材质
    protected static void FindMaterailGap(NewCustomMesh target, System.Action callback)
    {
        if (target == null)
        {
            if (callback != null) callback();
            return;
        }
        // Reads the gap values, which CheckCreateGapProduct may have filled in beforehand.
        long? tid = target.GetGapProductTextureID();
        string mat_name = target.GetGapProductMaterialName();
        NewMeshBase.FindMaterail(tid, mat_name, target, callback);
    }

    // 查家砖材质
    protected static void FindMaterailBrick(NewCustomMesh target, byte product_index, Dictionary<byte, List<NewCustomPlaneBrickMesh>> brick, Action callback)
    {
        // Also returns early, still running the callback, when the brick dictionary is null or
        // empty. The material for slot product_index is looked up for the brick meshes, not for
        // this mesh.
        if (target == null || brick == null || brick.Count == 0)
        {
            if (callback != null) callback();
            return;
        }
        long? tid = target.GetProductTextureID(product_index);
        string mat_name = target.GetProductMaterialName(product_index);
        NewMeshBase.FindMaterail(tid, mat_name, brick, callback);
    }

    #region 通用营业模型数据封装
    public bool CheckHaveBusinessModelIsSpellPlate()
    {
        CSingeMesh data = this.GetDataRef<CSingeMesh>();
        if (data == null) return false;
        return data.CheckHaveBusinessModelIsSpellPlate();
    }

    public bool CheckHaveBusinessModel()
    {
        CSingeMesh data = this.GetDataRef<CSingeMesh>();
        if (data == null) return false;
        return data.CheckHaveBusinessModel();
    }

    public bool CheckIsJigsaw()
    {
        CSingeMesh data = this.GetDataRef<CSingeMesh>();
        if (data == null) return false;
        return data.CheckIsJigsaw();
    }

    public bool CheckIsZoom()
    {
        CSingeMesh data = this.GetDataRef<CSingeMesh>();
        if (data == null) return false;
        return data.CheckIsZoom();
    }

    public bool CheckHaveCustomLight()
    {
        CSingeMesh data = this.GetDataRef<CSingeMesh>();
        if (data == null) return false;
        return data.CheckHaveCustomLight();
    }

    /// <summary>
    /// The base class always answers false. Only derived meshes that override this can report a
    /// true value.
    /// </summary>
    public virtual bool CheckHaveCustomLightLDD()
    {
        return false;
    }

    public virtual bool CheckHaveCustomLightEdgeBar()
    {
        return false;
    }

    /// <summary>
    /// Returns null when no record is set, and CheckCreateProducts treats that null as a missing
    /// value to fill.
    /// </summary>
    public long? GetProductTextureID(byte index = 0)
    {
        CSingeMesh data = this.GetDataRef<CSingeMesh>();
        if (data == null) return null;
        return data.GetProductTextureID(index);
    }

    public string GetProductMaterialName(byte index = 0)
    {
        CSingeMesh data = this.GetDataRef<CSingeMesh>();
        if (data == null) return null;
        return data.GetProductMaterialName(index);
    }

    public int GetJigsawType()
    {
        CSingeMesh data = this.GetDataRef<CSingeMesh>();
        if (data == null) return 0;
        return data.GetJigsawType();
    }

    public string GetJigsawPar()
    {
        CSingeMesh data = this.GetDataRef<CSingeMesh>();
        if (data == null) return "";
        return data.GetJigsawPar();
    }

    public long? GetGapProductTextureID()
    {
        CSingeMesh data = this.GetDataRef<CSingeMesh>();
        if (data == null) return null;
        return data.GetGapProductTextureID();
    }

    /// <summary>
    /// Returns string.Empty without a record, unlike GetProductMaterialName which returns null.
    /// Both count as missing under string.IsNullOrEmpty.
    /// </summary>
    public string GetGapProductMaterialName()
    {
        CSingeMesh data = this.GetDataRef<CSingeMesh>();
        if (data == null) return string.Empty;
        return data.GetGapProductMaterialName();
    }

    public float GetRoatate()
    {
        CSingeMesh data = this.GetDataRef<CSingeMesh>();
        if (data == null) return 0;
        return data.GetRoatate();
    }

    public float GetStartU()
    {
        CSingeMesh data = this.GetDataRef<CSingeMesh>();
        if (data == null) return 0;
        return data.GetStartU();
    }

    public float GetStartV()
    {
        CSingeMesh data = this.GetDataRef<CSingeMesh>();
        if (data == null) return 0;
        return data.GetStartV();
    }

    /// <summary>
    /// Without a record the zoom getters return 1 and the start getters return 0. These are the
    /// same identity values that ChangeUnFillUV writes.
    /// </summary>
    public float GetZoomU()
    {
        CSingeMesh data = this.GetDataRef<CSingeMesh>();
        if (data == null) return 1;
        return data.GetZoomU();
    }

    public float GetZoomV()
    {
        CSingeMesh data = this.GetDataRef<CSingeMesh>();
        if (data == null) return 1;
        return data.GetZoomV();
    }

    public Vector2 GetStartUV()
    {
        CSingeMesh data = this.GetDataRef<CSingeMesh>();
        if (data == null) return Vector2.zero;
        return data.GetStartUV();
    }

    public Color GetCustomLightColor(Color default_v)
    {
        CSingeMesh data = this.GetDataRef<CSingeMesh>();
        if (data == null) return default_v;
        return data.GetCustomLightColor(default_v);
    }

    public int GetCustomLightIntensity(int default_v)
    {
        CSingeMesh data = this.GetDataRef<CSingeMesh>();
        if (data == null) return default_v;
        return data.GetCustomLightIntensity(default_v);
    }

    public int GetCustomLightRange(int default_v)
    {
        CSingeMesh data = this.GetDataRef<CSingeMesh>();
        if (data == null) return default_v;
        return data.GetCustomLightRange(default_v);
    }

    public ModelClass.LightZALREREN GetLightInfo()
    {
        CSingeMesh data = this.GetDataRef<CSingeMesh>();
        if (data == null) return null;
        return data.GetCustomLight();
    }

    /// <summary>
    /// The base version returns a new empty list on every call, so callers can modify it freely.
    /// </summary>
    public virtual List<NewCustomMesh> FindBortherMesh()
    {
        return new List<NewCustomMesh>();
    }

    // 设置产品ID
    public bool SetProduct(long p_id, string mat_name, byte index = 0)
    {
        CSingeMesh data = this.GetDataRef<CSingeMesh>();
        if (data == null) return false;
        return data.SetProduct(p_id, mat_name, index);
    }

    // 设置模型所使用材质贴图ID
    public virtual bool SetTextureID(long tid, byte index = 0)
    {
        CSingeMesh data = this.GetDataRef<CSingeMesh>();
        if (data == null) return false;
        return data.SetTextureID(tid, index);
    }

    // 设置模型所使用材质名称 MaterialData.OriginalResourceName
    public virtual bool SetMaterialName(string mat_name, byte index = 0)
    {
        CSingeMesh data = this.GetDataRef<CSingeMesh>();
        if (data == null) return false;
        return data.SetMaterialName(mat_name, index);
    }

    // 设置拼花类型
    public bool SetJigsawType(int v)
    {
        CSingeMesh data = this.GetDataRef<CSingeMesh>();
        if (data == null) return false;
        return data.SetJigsawType(v);
    }

    // 设置拼花样式
    public bool SetJigsawPar(string s)
    {
        CSingeMesh data = this.GetDataRef<CSingeMesh>();
        if (data == null) return false;
        return data.SetJigsawPar(s);
    }

    // 设置填缝剂产品ID
    public bool SetGapProduct(long p_id, string mat_name)
    {
        CSingeMesh data = this.GetDataRef<CSingeMesh>();
        if (data == null) return false;
        return data.SetGapProduct(p_id, mat_name);
    }

    // 设置填缝剂材质贴图ID
    public bool SetGapTextureID(long tid)
    {
        CSingeMesh data = this.GetDataRef<CSingeMesh>();
        if (data == null) return false;
        return data.SetGapTextureID(tid);
    }

    // 设置填缝剂材质名称 MaterialData.OriginalResourceName
    public bool SetGapMaterialName(string mat_name)
    {
        CSingeMesh data = this.GetDataRef<CSingeMesh>();
        if (data == null) return false;
        return data.SetGapMaterialName(mat_name);
    }

    // 设置模型顺时针旋转角度
    public bool SetRoatate(float v)
    {
        CSingeMesh data = this.GetDataRef<CSingeMesh>();
        if (data == null) return false;
        return data.SetRoatate(v);
    }

    // 设置材质UV参数 StartU
    public bool SetStartU(float v)
    {
        CSingeMesh data = this.GetDataRef<CSingeMesh>();
        if (data == null) return false;
        return data.SetStartU(v);
    }

    // 设置材质UV参数 StartV
    public bool SetStartV(float v)
    {
        CSingeMesh data = this.GetDataRef<CSingeMesh>();
        if (data == null) return false;
        return data.SetStartV(v);
    }

    // 设置材质UV参数 StartUV
    public bool SetStartUV(Vector2 v)
    {
        CSingeMesh data = this.GetDataRef<CSingeMesh>();
        if (data == null) return false;
        return data.SetStartUV(v);
    }

    // 设置材质UV参数 ZoomU
    public bool SetZoomU(float v)
    {
        CSingeMesh data = this.GetDataRef<CSingeMesh>();
        if (data == null) return false;
        return data.SetZoomU(v);
    }

    // 设置材质UV参数 ZoomV
    public bool SetZoomV(float v)
    {
        CSingeMesh data = this.GetDataRef<CSingeMesh>();
        if (data == null) return false;
        return data.SetZoomV(v);
    }

    /// <summary>
    /// 设置UV参数适配拼花
    /// </summary>
    /// <param name="minx"></param>
    /// <param name="maxx"></param>
    /// <param name="miny"></param>
    /// <param name="maxy"></param>
    /// <param name="length">材质长度，米为单位</param>
    /// <param name="width">材质宽度，米为单位</param>
    public bool ChangeFillUV(float minx, float maxx, float miny, float maxy, float length, float width)
    {
        // The start is the lower corner of the fill box, and the zoom is the box extent divided by
        // the material size. Example: minx 0.5, maxx 2.5, length 0.8 gives StartU 0.5 and ZoomU 2
        // / 0.8 = 2.5. A zero length or width gives an infinite or NaN zoom.
        float StartU = minx;
        float StartV = miny;

        float xu = maxx - minx;
        float yu = maxy - miny;

        float ZoomU = xu / length;
        float ZoomV = yu / width;

        // All four setters run before the results are combined, so none is skipped. The method
        // returns true if any one of them reported true.
        bool a = this.SetStartU(StartU);
        bool b = this.SetStartV(StartV);
        bool c = this.SetZoomU(ZoomU);
        bool d = this.SetZoomV(ZoomV);
        return a || b || c || d;
    }

    public bool ChangeUnFillUV()
    {
        // Resets the UV mapping to identity: start 0 and zoom 1 on both axes.
        bool start_u_bool = SetStartU(0);
        bool start_v_bool = SetStartV(0);
        bool zoom_u_bool = this.SetZoomU(1);
        bool zoom_v_bool = this.SetZoomV(1);
        return start_u_bool || start_v_bool || zoom_u_bool || zoom_v_bool;
    }

    public bool SetLightInfo(ModelClass.LightZALREREN light)
    {
        CSingeMesh data = this.GetDataRef<CSingeMesh>();
        if (data == null) return false;
        return data.SetCustomLight(light);
    }

    public bool SetCustomLight(string _color, int _intensity, int _range)
    {
        CSingeMesh data = this.GetDataRef<CSingeMesh>();
        if (data == null) return false;
        return data.SetCustomLight(_color, _intensity, _range);
    }

    /// <summary>
    /// Unlike the other overloads, this one gives no success flag and does nothing when no record
    /// is set.
    /// </summary>
    public void SetCustomLight()
    {
        CSingeMesh data = this.GetDataRef<CSingeMesh>();
        if (data == null) return;
        data.SetCustomLight();
    }

    public bool SetCustomLightColor(UnityEngine.Color c)
    {
        CSingeMesh data = this.GetDataRef<CSingeMesh>();
        if (data == null) return false;
        return data.SetCustomLightColor(c);
    }

    public bool SetCustomLightIntensity(int i)
    {
        CSingeMesh data = this.GetDataRef<CSingeMesh>();
        if (data == null) return false;
        return data.SetCustomLightIntensity(i);
    }

    public bool SetCustomLightRange(int i)
    {
        CSingeMesh data = this.GetDataRef<CSingeMesh>();
        if (data == null) return false;
        return data.SetCustomLightRange(i);
    }

    public void AddValueRotate()
    {
        CSingeMesh data = this.GetDataRef<CSingeMesh>();
        if (data == null) return;
        data.AddValueRotate();
    }

    public bool DeleteBusinessModel()
    {
        CSingeMesh data = this.GetDataRef<CSingeMesh>();
        if(data == null) return false;
        return data.DeleteBusinessModel();
    }

    public void CopyCMeshBusiness(CMeshBusiness mb)
    {
        CSingeMesh data = this.GetDataRef<CSingeMesh>();
        if (data == null) return;
        data.CopyCMeshBusiness(mb);
    }

    // 通款
    public void TongKuan(NewCustomMesh target)
    {
        // The target's record is passed as is, so it may be null if SetDataRef was never called on
        // the target.
        if(target == null) return;
        CSingeMesh data = this.GetDataRef<CSingeMesh>();
        if(data == null) return;
        data.TongKuan(target.GetDataRef<CSingeMesh>()); 
    }

    #endregion

    /// <summary>
    /// Empty in the base class. Derived meshes override this to supply their own color and
    /// intensity to the overload below.
    /// </summary>
    protected virtual void Not_UNITY_WEBGL_InitRenderCustomLight() { }
    protected void Not_UNITY_WEBGL_InitRenderCustomLight(Color color, int intensity)
    {
        // Nothing changes without a renderer, or when CheckIsRenderModel is false. Otherwise this
        // renderer's material is replaced by an emissive one built from the color, the intensity
        // and the mesh area.
        if (meshr == null) return;
        if (CheckIsRenderModel())
        {
            float a = GetArea();
            meshr.sharedMaterial = MaterialManager.Instance.GetEmissiveMater(color, intensity, a);
        }
    }
}
