/*
 * Unity component that turns a PlateInfo into a rendered, collidable plate on its GameObject.
 * SetData stores the info and an optional texture id. Init then adds the mesh components,
 * registers the object with the model viewer, picks a material and texture size, and builds the
 * mesh through PlateClass.DataToMesh. The texture size found in InitMaterial becomes the UV length
 * and width used by InitMesh. The Set, Roate and Ctrl methods only forward to info.
 */
using System;
using System.Collections.Generic;
using ClipperLib;
using Data.Plate;
using BelraDor;
using static ModelViewer;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering;

//负责 数据生成 Plate 
public class PlateMng : PlateComBase
{
    /// <summary>
    /// UV parameters passed to DataToMesh; InitMaterial resets them to no rotation, zoom 1 and
    /// start at the origin before each build.
    /// </summary>
    private float rotate = 0;
    private float u_zoom = 1;
    private float v_zoom = 1;
    private float u_start = 0;
    private float v_start = 0;

    private System.Nullable<long> dtid; //数据库id
    public PlateInfo info { get; protected set; }
    private MeshFilter meshf { get; set; }

    private MeshRenderer meshr { get; set; }

    private MeshCollider meshb { get; set; }
    private ModelGroupCtl modelGroup { get; set; }
    private ModelAttrModifier modelAM { get; set; }

    /// <summary>
    /// Texture size used as the UV period; a value of 0 makes GetUV fall back to 1000.
    /// </summary>
    private float length { get; set; } = 0;
    private float width { get; set; } = 0;

    public List<Vector3> vector3s_mm { get; private set; } //mm
    public List<int> triangles { get; private set; } //mm


    protected override void OnAwakeDo()
    {
        base.OnAwakeDo();
        gameObject.layer = LayerMask.NameToLayer("House");
    }

    /// <summary>
    /// Only stores state; nothing is built until Init.
    /// </summary>
    public void SetData(PlateInfo info, System.Nullable<long> tid = null)
    {
        dtid = tid;
        this.info = info;
    }

    /// <summary>
    /// Order matters: InitMesh needs the filter and collider from InitComponent and the length and
    /// width set by InitMaterial.
    /// </summary>
    public void Init()
    {
        InitComponent();
        InitModelScript();
        InitMaterial();
        InitMesh();
    }

    private void InitComponent()
    {
        // Components are added only when this instance has none cached, so repeated Init calls
        // reuse them.
        if (meshf == null)
        {
            meshf = gameObject.AddComponent<MeshFilter>();
        }

        if (meshr == null)
        {
            meshr = gameObject.AddComponent<MeshRenderer>();
        }

        if (meshb == null)
        {
            meshb = gameObject.AddComponent<MeshCollider>();
        }
    }

    private void InitModelScript()
    {
        modelGroup = gameObject.GetComponent<ModelGroupCtl>();
        if (modelGroup == null)
        {
            modelGroup = gameObject.AddComponent<ModelGroupCtl>();
        }
        // The viewer registration happens only when ModelAttrModifier had to be added, so a second
        // Init does not register the object again.
        modelAM = gameObject.GetComponent<ModelAttrModifier>();
        if (modelAM ==null)
        {
            modelAM = gameObject.AddComponent<ModelAttrModifier>();
            
            ModelViewer.ActivateModelViewer.AddModel(gameObject,transform);
        }

        
    }
    
    private void ApplyMaterialDefualt()
    {
        if (meshr == null)
        {
            return;
        }
        meshr.sharedMaterial = MaterialManager.Instance.WallTopMaterial;
    }

    private void InitMaterial()
    {
        if (meshr == null)
        {
            return;
        }

        // Without plate data the default material is applied and the UV fields keep their previous
        // values.
        if (info == null || info.data == null)
        {
            meshr.sharedMaterial = MaterialManager.Instance.WallTopMaterial;
            return;
        }

        rotate = 0;
        u_zoom = 1;
        v_zoom = 1;
        u_start = 0;
        v_start = 0;
        // 默认效果 木纹_亚光
        long tid = 0; 
        // An id from SetData wins; otherwise the texture id of the named default material is
        // looked up.
        if (dtid != null)
        {
            tid = dtid.Value;
        }
        else
        {
            tid = MaterialManager.Instance.GetDicMaterialToTexture("木纹_亚光").textureId;
        }
        string mn = "木纹_亚光";
        if (modelAM)
        {
            modelAM.MaterName = mn;
            modelAM.TextrueID = tid;
        }

        meshr.sharedMaterial = SceneInterfaceFunHelper.GetMaterialPool(tid, mn);
        // The basic component's width and height become the UV length and width; without one both
        // are 0 until the texture callback fills them.
        var basic = SceneInterfaceFunHelper.GetBasicComponent(tid);
        if (basic != null)
        {
            length = basic.width;
            width = basic.height;
        }

        if (basic == null)
        {
            length = 0;
            width = 0;
        }

        // The callback fills length and width from the first texture's size only when they are
        // still 0. It rescales that texture with textureMaxValue as both limits and sets it on the
        // shared material, and a missing texture falls back to the default material. It does not
        // rebuild the mesh, so InitMesh uses length and width as they stand when it runs.
        SceneInterfaceFunHelper.GetTexture2D(basic, (tex) =>
        {
            if (tex != null && tex.Count > 0 && tex[0] != null)
            {
                if (length == 0 || width == 0)
                {
                    length = tex[0].width;
                    width = tex[0].height;
                }

                TextureScale.BilinearScaleTextureToPower(
                    ref tex[0].texture,
                    App.Instance.textureMaxValue, App.Instance.textureMaxValue, true);
                meshr.sharedMaterial.mainTexture = tex[0].texture;
            }
            else
            {
                meshr.sharedMaterial = MaterialManager.Instance.WallTopMaterial;
            }
        });
    }

    private void InitMesh()
    {
        // MeshFilter.mesh gives this filter its own mesh instance; DataToMesh refills it through
        // ref, and the collider is pointed at the same mesh.
        Mesh mesh = meshf.mesh;
        PlateClass.DataToMesh(info, ref mesh, length, width, rotate,
            u_zoom, v_zoom, u_start, v_start);
        meshf.mesh = mesh;
        meshb.sharedMesh = meshf.mesh;
    }

    /// <summary>
    /// Divides each coordinate by 1000, millimetres to meters.
    /// </summary>
    protected List<Vector3> MMToMList(List<Vector3> target)
    {
        List<Vector3> ms = new List<Vector3>();
        for (int i = 0; i < target.Count; i++)
        {
            var mms = target[i];
            ms.Add(new Vector3(mms.x / 1000f, mms.y / 1000f, mms.z / 1000f));
        }

        return ms;
    }

    protected Vector3[] MMToMArray(List<Vector3> target)
    {
        Vector3[] ms = new Vector3[target.Count];
        for (int i = 0; i < target.Count; i++)
        {
            var mms = target[i];
            ms[i] = new Vector3(mms.x / 1000f, mms.y / 1000f, mms.z / 1000f);
        }

        return ms;
    }

    /// <summary>
    /// Returns false when there is no info; otherwise only info changes, and the mesh shows it
    /// after Init runs again.
    /// </summary>
    public bool SetLenth(int v)
    {
        if (info == null)
        {
            return false;
        }

        info.SetLenth(v);
        return true;
    }

    public bool SetWidth(int v)
    {
        if (info == null)
        {
            return false;
        }

        info.SetWidth(v);
        return true;
    }

    public bool SetThickness(int v)
    {
        if (info == null)
        {
            return false;
        }

        info.SetThickness(v);
        return true;
    }

    /// <summary>
    /// 旋转纹理45度
    /// </summary>
    public void RoateUV()
    {
        if (info == null)
        {
            return;
        }

        info.RoateUV();
    }

    /// <summary>
    /// mirrorx
    /// </summary>
    public void CtrlMirror()
    {
        if (info == null)
        {
            return;
        }

        info.CtrlMirrorX();
    }
    
    /// <summary>
    /// mirrorz
    /// </summary>
    public void CtrlFanZhuan()
    {
        if (info == null)
        {
            return;
        }

        info.CtrlMirrorZ();
    }
}
