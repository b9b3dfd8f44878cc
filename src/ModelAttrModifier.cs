/*
 * Drives one board or mesh part inside a model group by keeping its mesh, collider and materials
 * in step with the group's size. OnChangeScale turns the group's zoom-to-real ratios, per-axis
 * stretch flags and inset values into a local scale and position. OnChangeCurrMesh then restores
 * the pristine mesh kept on the oldMeshFilter child, rebuilds array copies, regenerates plate
 * geometry from jsonData or spell-plate data, and recomputes UVs. Awake converts materials for the
 * active rendering pipeline. InitMaterial, InitTexture and ChangeTextures swap pooled
 * MaterialManager materials and pass the texture size on to ChangeUV. OnChangeScale returns early
 * while modelGroupCtl is null, and Init fills that in by searching the parents and subscribing to
 * the group's AT_OnChangeScale.
 */
using CommFun;
using DG.Tweening;
using ZalreRen;
using BelraDor;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Unity refuses a second copy on the same GameObject, so each object has exactly one set of cached
/// filter, renderer and collider references.
/// </summary>
[DisallowMultipleComponent]
public class ModelAttrModifier : ComponentBase
{
    /// <summary>
    /// Selects which local Euler axis GetTiltAngle reads. In OnChangeScale it also selects which
    /// axis is stretched across the rectangle's diagonal and rotated; None leaves the board
    /// axis-aligned.
    /// </summary>
    [Header("是否在矩形内连接对角,none 表示不是")]
    public ModelClass.DiagonalType diagonalType = ModelClass.DiagonalType.None;

    /// <summary>
    /// When true, ChangeUVDegree, ChangeUVRotate, SetUVZoom and SetRandomUV all return false, and
    /// ChangeTextures and OnChangeCurrMesh skip the UV rewrite. Init then keeps the mesh's starting
    /// UVs in initialUV.
    /// </summary>
    public bool stretchingTexture = false;

    public int textureWidth = 1000;

    public int textureHeight = 1000;

    private MeshFilter _currMF;
    [HideInInspector]
    public MeshFilter currMF
    {
        get {
            if (_currMF == null)
            {
                _currMF = gameObject?.AddMissingComponent<MeshFilter>();
            }
            return _currMF;
        }
    }

    /// <summary>
    /// Filter on the oldMeshFilter child holding a cloned copy of the original mesh. SetOldMF
    /// creates it once, and OnChangeCurrMesh, SetCurrMesh and _SetArrayCopy read it back as the
    /// unmodified source before they regenerate geometry.
    /// </summary>
    private MeshFilter oldMF;

    /// <summary>
    /// Mesh-space bounds centre, set in Init or lazily by CenterOffset. Neither path refreshes it
    /// after the mesh changes.
    /// </summary>
    private Vector3? centerOffset;

    [HideInInspector]
    private Mesh _currMesh;
    /// <summary>
    /// Reading currMF.mesh in Unity returns a per-object mesh instance, so edits made through
    /// currMesh do not reach the shared asset. The setter only replaces the cached reference; code
    /// that wants the new mesh displayed also assigns it to the filter and collider.
    /// </summary>
    public Mesh currMesh
    {
        get {
            if (_currMesh == null)
            {
                _currMesh = currMF.mesh;
            }
            return _currMesh;
        }
        set=> _currMesh = value;
    }
    /// <summary>
    /// Copy of the mesh UVs, taken in Init only when stretchingTexture is set.
    /// </summary>
    private Vector2[] initialUV;

    /// <summary>
    /// Scratch array that ChangeUV reallocates on each call and then writes back to currMesh.uv.
    /// </summary>
    private Vector2[] realUV;

    /// <summary>
    /// Size of the applied texture, copied from the loaded texture in ChangeTextures. ChangeUV
    /// divides projected positions by it over 1000, so a value of 1000 means one texture repeat per
    /// scene unit of board.
    /// </summary>
    private int textureZoomHeight = 1000;

    private int textureZoomWidth = 1000;

    /// <summary>
    /// 目前只用于射线碰撞检测
    /// </summary>
    [HideInInspector]
    private Bounds? _bounds;
    /// <summary>
    /// Taken once from the renderer's world-space bounds and never refreshed, so later moves or
    /// rescales are not reflected. Without a renderer _bounds stays empty and reading Value throws
    /// InvalidOperationException.
    /// </summary>
    public Bounds bounds
    {
        get
        {
            if (!_bounds.HasValue && thisRenderer != null)
                _bounds = thisRenderer.bounds;
            return _bounds.Value;
        }
    }


    public bool canSelector = true;

    public bool canChangeTexture = true;

    [HideInInspector]
    private Renderer _thisRenderer;
    /// <summary>
    /// The this != null test uses Unity's overloaded equality, which treats a destroyed component
    /// as null. For a destroyed component it skips GetComponent and returns whatever was cached.
    /// </summary>
    public Renderer thisRenderer
    {
        get
        {
            if (this._thisRenderer == null && this != null && this.gameObject != null)
            {
                this._thisRenderer = this.gameObject.GetComponent<Renderer>();
            }
            return _thisRenderer;
        }
    }
    public MaterialPropertyBlock _propertyBlock;

    /// <summary>
    /// Created lazily and shared by ChangeState and the selection tween, which both write the
    /// emission colour into it.
    /// </summary>
    private MaterialPropertyBlock propertyBlock
    {
        get
        {
            if (_propertyBlock == null)
                _propertyBlock = new MaterialPropertyBlock();

            return _propertyBlock;
        }
    }

    /// <summary>
    /// Pool key of the current base material, passed to MaterialManager.GetMaterialPool by
    /// ChangeTextures and InitMaterial. It is only overwritten with names the pool already
    /// contains.
    /// </summary>
    [SerializeField]
    private string materialName = "";

    /// <summary>
    /// 碰撞器
    /// </summary>
    [HideInInspector]
    private MeshCollider _meshCollider;
    /// <summary>
    /// Added through AddMissingComponent on first access. Awake assigns it directly when a renderer
    /// exists.
    /// </summary>
    public MeshCollider meshCollider
    { 
        get {
            if (_meshCollider == null)
            {
                _meshCollider = this?.gameObject?.AddMissingComponent<MeshCollider>();
            }
            return _meshCollider;
        }
        set=> _meshCollider = value;
    }

    /// <summary>
    /// White with the material's alpha, refreshed in Awake, Init, InitMaterial and ChangeMaterial.
    /// InitMaterial writes it back so the texture shows untinted while the opacity stays.
    /// </summary>
    private Color defaultColor;

    public bool IsTransparened = false;

    [Header("程序中用于暂时隐藏的状态，比如旋转时隐藏墙体")]
    public bool IsHided = false;

    /// <summary>
    /// Last value given to ChangeState. ChangeMaterial and ChangeTextures replay it through
    /// SelectState after swapping materials, so the highlight moves to the new material.
    /// </summary>
    private bool IsSelect = false;

    /// <summary>
    /// 贴图所属组建，用于安装完整性检测！
    /// </summary>
    private BasicComponent textureBase;

    /// <summary>
    /// Set by InitTexture and ChangeTextures. ChangeMaterial uses its id to reload the texture onto
    /// a newly chosen material.
    /// </summary>
    public BelraDor.BasicComponent TextureComponent { get { return textureBase; } }

    /// <summary>
    /// 柜体和门扇是否为一种颜色
    /// </summary>
    public bool colorSameDoor = false;

    /// <summary>
    /// Category passed to every GetMaterialPool call. Awake and BRPConverURP set it from the
    /// detected shader and alpha to Transparent, Emissive, SoubleSided or Standard.
    /// </summary>
    [SerializeField]
    private MaterialType materialType = MaterialType.Standard;

    /// <summary>
    /// Texture component id; zero means none. With zero, InitMaterial keys the pooled material by
    /// the group's componentId and Prefix instead, and InitTexture tries to derive an id from the
    /// material name.
    /// </summary>
    [SerializeField]
    private long _textureID = 0L;
    
    public string MaterName
    {
        get => materialName;
        set => materialName = value;
    }

    public long TextrueID
    {
        get => _textureID;
        set => _textureID = value;
    }

    /// <summary>
    /// Pending delayed rebuild of the plate mesh. CreateCPlateMesh kills it before scheduling a new
    /// one, and OnDestroy kills it so the callback cannot run on a destroyed object.
    /// </summary>
    private Tween tweenCurrMesh;

    /// <summary>
    /// When true, OnChangeCurrMesh rebuilds the board as a grid of copies merged into one mesh,
    /// unless all three axes stretch.
    /// </summary>
    [Header("是否阵列复制！")]
    public bool isArrayCopy = false;

    /// <summary>
    /// When false, the delayed array-copy pass hides the renderer if any axis with a positive
    /// interval has less free span than that interval.
    /// </summary>
    [Header("当低于间距时是否显示！")]
    public bool LessIntervalIsShow = true;

    /// <summary>
    /// A positive component fixes the gap on that axis and derives how many copies fit. A zero
    /// component places copies edge to edge and stretches them to fill the span.
    /// </summary>
    [Header("阵列复制的间距！")]
    public Vector3 intervalV3 = Vector3.zero;

    /// <summary>
    /// Insets in thousandths of a scene unit, like all sizes in this class. OnChangeScale subtracts
    /// them from stretched lengths and turns them into position shifts by dividing by 1000.
    /// </summary>
    [Header("基于默认的缩进值")]
    public int space_Left = 0;

    public int space_Right = 0;

    public int space_Front = 0;

    public int space_Back = 0;

    public int space_Up = 0;

    public int space_Down = 0;

    /// <summary>
    /// Fixed size that OnChangeScale applies to a non-stretched axis whose modelled size is below
    /// FCLComm.MaxBoardThickness. Zero keeps the modelled size.
    /// </summary>
    public int Thickness = 0;

    /// <summary>
    /// Fixed size that OnChangeScale applies to a non-stretched axis whose modelled size is at or
    /// above FCLComm.MaxBoardThickness. GetWidthness returns it first whenever it is non-zero.
    /// </summary>
    public int Widthness = 0;

    private Color _EmissionColor = Color.black;

    /// <summary>
    /// Selection pulse tweens that SelectState completes and clears before it starts a new state.
    /// </summary>
    private List<Tween> tweens = new List<Tween>();

    private float _EmissiveExposureWeight = 1f;

    #region 方块板件UV旋转和缩放
    /// <summary>
    /// 只对柜体非门扇编辑
    /// </summary>
    /// <param name="_degree">[角度]</param>
    public bool ChangeUVDegree(int _degree = 90)
    {
        // Sets an absolute rotation, where ChangeUVRotate adds one. The remainder keeps the value
        // within one turn, but a negative input stays negative because the C# remainder takes the
        // dividend's sign: -450 becomes -90.
        if (canChangeTexture && !stretchingTexture)
        {
            degreeValue = _degree;
            degreeValue %= 360;
            // Refetches the mesh from the filter before the UVs are rewritten, in case the filter
            // holds a different mesh than the cached one.
            currMesh = currMF.mesh;
            ChangeUV(textureZoomWidth, textureZoomHeight);
            return true;
        }
        return false;
    }

    public bool ChangeUVRotate(int _degree = 90)
    {
        if (canChangeTexture && !stretchingTexture)
        {
            // Accumulates: two calls with the default of 90 give 180, and the fourth wraps back to
            // 0.
            degreeValue += _degree;
            degreeValue %= 360;
            currMesh = currMF.mesh;
            ChangeUV(textureZoomWidth, textureZoomHeight);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Size-like vector whose largest component picks the default texture direction.
    /// SetDefaultUVDegree rebuilds it on every DefaultDegreeValue read.
    /// </summary>
    private Vector3? defaultUVDegree;

    public int degreeValue = 0;

    private int _defaultDegreeValue = 0;

    /// <summary>
    /// Returns 90 when x is at least as large as y and z in defaultUVDegree. Otherwise it returns
    /// the stored _defaultDegreeValue, which starts at 0 and is only ever assigned 90 here, so once
    /// a read has produced 90 later reads also return 90.
    /// </summary>
    private int DefaultDegreeValue
    {
        get
        {
            SetDefaultUVDegree();
            if (defaultUVDegree.Value.x >= defaultUVDegree.Value.y && defaultUVDegree.Value.x >= defaultUVDegree.Value.z)
            {
                _defaultDegreeValue = 90;
            }
            return _defaultDegreeValue;
        }
    }

    /// <summary>
    /// 当前纹理旋转角度
    /// </summary>
    public int CurrUVDegree
    {
        get
        {
            // Example: degreeValue 270 plus a default of 90 gives 360 % 360 = 0.
            return (degreeValue + DefaultDegreeValue) % 360;
        }
    }

    /// <summary>
    /// Repeat size set by SetUVZoom. ChangeUV uses it in place of the texture size only when both
    /// UV_ZoomX and UV_ZoomY are positive, while IsZoomUV already reports true when either one is.
    /// </summary>
    public int UV_ZoomX = 0;

    public int UV_ZoomY = 0;

    /// <summary>
    /// Shift of the texture origin in scene units. OnlyChangeUVSize divides it by lossyScale before
    /// adding it to the start point, so the pattern moves the same distance at any scale. SetUVZoom
    /// clears it and SetRandomUV randomises it.
    /// </summary>
    public ModelClass.MVector3 UV_Offset;

    private Vector3? _startPoint;

    /// <summary>
    /// Minus half the cached renderer bounds size, computed once. UVs are measured from the corner
    /// of a box centred on the mesh origin, sized as the object was at the first UV computation.
    /// </summary>
    private Vector3 UVStartPoint
    {
        get
        {
            if (!_startPoint.HasValue)
            {
                _startPoint = -bounds.size / 2;
            }
            return _startPoint.Value;
        }
    }
    #endregion

    #region 异形板件数据
    /// <summary>
    /// Snapshot of the serialized jsonData taken in Awake. SetCPlate(null) restores it.
    /// </summary>
    private string defaultJsonData;

    /// <summary>
    /// Set by JudgeCPlateMesh after it replaces the mesh with generated plate geometry. SetCurrMesh
    /// clears it when it puts the original mesh back.
    /// </summary>
    public bool isEditPanel = false;

    /// <summary>
    /// （异形板件）编辑操作面板，存储json数据，未处理顶点数据
    /// </summary>
    public string jsonData;

    /// <summary>
    /// Created by JudgeCSpellPlateMesh and parented under this transform. SetMirrorX and SetMirrorY
    /// mirror it and store its data back.
    /// </summary>
    public SpellPlateMng spellPlateMng;

    /// <summary>
    /// （拼板）拼板json数据
    /// </summary>
    public string jsonData_CSpellPlate = null;

    #endregion

    public override void Awake()
    {
        // Captured before any SetCPlate call, so a later null plate reverts to the serialized
        // value.
        defaultJsonData = jsonData;

        // All material conversion below needs a renderer. Objects without one go straight to the
        // render-mode check.
        if (thisRenderer != null)
        {
            meshCollider = gameObject.AddMissingComponent<MeshCollider>();

            if (thisRenderer.sharedMaterial != null)
            {
                // Keeps the material's alpha but forces white, so later resets of the tint leave
                // the opacity alone.
                defaultColor = new Color(1f, 1f, 1f, thisRenderer.sharedMaterial.color.a);
                if (thisRenderer.sharedMaterial.HasProperty("_EmissionColor"))
                {
                    _EmissionColor = thisRenderer.sharedMaterial.GetColor("_EmissionColor");
                }
                // Opacity under 0.9999 marks the material as transparent.
                if (thisRenderer.sharedMaterial.color.a < 0.9999f)
                {
                    materialType = MaterialType.Transparent;
                }

                //屏幕自发光
                if (this.GetComponent<ModelScreenCtl>() != null)
                {
                    // Runs after the alpha check, so a screen component overrides a Transparent
                    // classification.
                    materialType = MaterialType.Emissive;
                }
            }
            // Conversion depends on the pipeline. In each branch, materials on boards with
            // canChangeTexture set are left for InitMaterial to replace; only the HDRP
            // mirror-effect check runs for every board.
            switch (App.Instance.renderingPipeline)
            {
                case ZalrerenRenderingPipeline.BRP:
                    // Continues only on Android for boards whose texture cannot change; every
                    // other case leaves the built-in materials as they are.
                    if (App.Instance.platform != ZalreRenPlatform.Android || canChangeTexture)
                        break;

                    // Particle surfaces and Ciconia shaders are switched to a double-sided type.
                    // Shaders that Shader.Find cannot locate in the build fall back to the default
                    // material's shader, and the rest are reassigned from Shader.Find by name.
                    if (thisRenderer.sharedMaterial.shader.name == "Particles/Standard Surface")
                    {
                        materialType = MaterialType.SoubleSided;
                        thisRenderer.sharedMaterial.shader = Shader.Find("Ciconia Studio/Double Sided/Transparent/Diffuse Bump Cutout");
                    }
                    else if (thisRenderer.sharedMaterial.shader.name.Contains("Ciconia Studio") && Shader.Find(thisRenderer.sharedMaterial.shader.name) != null)
                    {
                        materialType = MaterialType.SoubleSided;
                        thisRenderer.sharedMaterial.shader = Shader.Find(thisRenderer.sharedMaterial.shader.name);
                    }
                    else if (Shader.Find(thisRenderer.sharedMaterial.shader.name) == null)
                    {
                        thisRenderer.sharedMaterial.shader = MaterialManager.Instance.defaultMaterial.shader;
                    }
                    else
                    {
                        thisRenderer.sharedMaterial.shader = Shader.Find(thisRenderer.sharedMaterial.shader.name);
                    }
                    // A _Color alpha below 1 means a translucent material. Its maps, cutoff,
                    // gloss, metallic, blend mode, colour and name are copied onto a pooled
                    // material, which then replaces the shared material.
                    if (thisRenderer.sharedMaterial.HasProperty("_Color") && thisRenderer.sharedMaterial.GetColor("_Color").a < 1)
                    {
                        var _pastColor = thisRenderer.sharedMaterial.GetColor("_Color");
                        var _pastTexture = thisRenderer.sharedMaterial.mainTexture;
                        Texture _pastMetallicGlossMap = null, _pastBumpMap = null, _pastEmissionMap = null;
                        if (thisRenderer.sharedMaterial.HasProperty("_MetallicGlossMap"))
                            _pastMetallicGlossMap = thisRenderer.sharedMaterial.GetTexture("_MetallicGlossMap");
                        if (thisRenderer.sharedMaterial.HasProperty("_BumpMap"))
                            _pastBumpMap = thisRenderer.sharedMaterial.GetTexture("_BumpMap");
                        if (thisRenderer.sharedMaterial.HasProperty("_EmissionMap"))
                            _pastEmissionMap = thisRenderer.sharedMaterial.GetTexture("_EmissionMap");
                        var _targetMaterial = MaterialManager.Instance.GetMaterialPool("玻璃_半玻", thisRenderer.sharedMaterial.name, MaterialType.Standard);
                        if (_pastMetallicGlossMap != null) _targetMaterial.SetTexture("_MetallicGlossMap", _pastMetallicGlossMap);
                        if (_pastBumpMap != null)
                        {
                            // The Standard shader samples the bump map only when the _NORMALMAP
                            // keyword is enabled.
                            _targetMaterial.EnableKeyword("_NORMALMAP");
                            _targetMaterial.SetTexture("_BumpMap", _pastBumpMap);
                        }
                        if (thisRenderer.sharedMaterial.HasProperty("_EmissionMap") && _pastEmissionMap != null)
                            _targetMaterial.SetTexture("_EmissionMap", _pastEmissionMap);
                        if (thisRenderer.sharedMaterial.HasProperty("_Cutoff"))
                            _targetMaterial.SetFloat("_Cutoff", thisRenderer.sharedMaterial.GetFloat("_Cutoff"));
                        if (thisRenderer.sharedMaterial.HasProperty("_Glossiness"))
                            _targetMaterial.SetFloat("_Glossiness", thisRenderer.sharedMaterial.GetFloat("_Glossiness"));
                        if (thisRenderer.sharedMaterial.HasProperty("_Metallic"))
                            _targetMaterial.SetFloat("_Metallic", thisRenderer.sharedMaterial.GetFloat("_Metallic"));
                        // The blend mode is read from the old material and applied to the pooled
                        // copy, so it renders with the same transparency setup.
                        var _blendMode = MaterialAmend.GetRenderingMode(thisRenderer.sharedMaterial);

                        MaterialAmend.SetupMaterialWithBlendMode(_targetMaterial, _blendMode);

                        _targetMaterial.SetColor("_Color", _pastColor);
                        _targetMaterial.mainTexture = _pastTexture;
                        _targetMaterial.name = thisRenderer.sharedMaterial.name;
                        thisRenderer.sharedMaterial = _targetMaterial;
                    }
                    break;
                case ZalrerenRenderingPipeline.URP:
                    // Only non-changeable materials are converted here.
                    if (canChangeTexture)
                        break;

                    BRPConverURP();
                    break;
                case ZalrerenRenderingPipeline.HDRP:
                    if (!canChangeTexture)
                        BRPConverHDRP();

                    // Adds ModelReflectionEffects when the shared material's name contains the
                    // tested substring, whether or not canChangeTexture is set.
                    if (thisTran != null && thisRenderer != null && thisRenderer.sharedMaterial != null && thisRenderer.sharedMaterial.name.Contains("镜面"))
                    {
                        thisTran.AddMissingComponent<ModelReflectionEffects>();
                    }
                    break;
            }
        }
        // In render mode, SetRender re-applies normal maps on per-renderer material instances.
        if (App.Instance.runModel == ZalreRenRunMode.Render)
        {
            SetRender();
        }

    }

    public void SetEmissionColor(Color color)
    {
        this._EmissionColor = color;
    }

    /// <summary>
    /// 获取所有贴图对应的ID【只用于安装的完整性检查】
    /// </summary>
    /// <returns>贴图对应的ID</returns>
    public void GetTextureIDs(ref List<long> ids)
    {
        //异形板件
        Data.SpellPlate.CSpellPlate _csp = GetCSpellPlate();
        // When spell-plate data exists it supplies all ids, and the board's own TextrueID is not
        // added.
        if (_csp != null)
        {
            _csp.GetTextureIDs(ref ids);
            return;
        }

        //方形板件
        if (TextrueID != 0 && canChangeTexture)
        {
            // Duplicates are skipped, so the caller's list stays unique when many boards add to
            // it.
            if (!ids.Contains(TextrueID))
                ids.Add(TextrueID);
        }
    }

    public void GetMater(ref List<string> ids)
    {
        // Only boards with changeable textures contribute, and names are de-duplicated the same
        // way as texture ids.
        if (!string.IsNullOrEmpty(MaterName) && canChangeTexture)
        {
            if (!ids.Contains(materialName))
                ids.Add(materialName);
        }
    }

    /// <summary>
    /// 获取所有部件对应的ID【只用于安装的完整性检查】
    /// </summary>
    /// <returns>部件对应的ID</returns>
    public void GetComponentIDs(ref List<long> ids)
    {
        Data.SpellPlate.CSpellPlate _csp = GetCSpellPlate();
        // Without spell-plate data nothing is added.
        if (_csp != null)
        {
            _csp.GetComponentIDs(ref ids);
        }
    }

    #region BRP转换管线

    /// <summary>
    /// Rebuilds each shared material as a pooled URP material. Properties are read under the
    /// built-in shader names and written under URP names such as _Smoothness, _Cull and _Surface.
    /// _Cull 2 is back-face culling and 0 is no culling, as in UnityEngine.Rendering.CullMode, and
    /// _Surface 1 selects transparent. The materialType field is overwritten for each material, so
    /// afterwards it reflects the last material processed.
    /// </summary>
    void BRPConverURP()
    {
        // sharedMaterials returns a copy of the array, so building the list does not affect the
        // renderer until the final assignment.
        List<Material> mats = new List<Material>(thisRenderer.sharedMaterials);

        if (mats.Count > 0)
        {
            List<Material> _urpMats = new List<Material>();

            for (int i = 0; i < mats.Count; i++)
            {
                var _materialName = (mats[i]).name;
                var _mainTexture = mats[i].mainTexture;
                Texture _normalMap = null, _metallicGlossMap = null;
                Color _color = Color.white;
                float _smoothness = 0;
                // Defaults used when the source shader lacks a property: smoothness 0, metallic
                // 0.5, back-face culling, opaque surface.
                float _metallic = 0.5f;
                float _cullMode = 2;
                float _surfaceMode = 0;
                var _mainTextureScale = Vector2.one;
                var _mainTextureOffset = Vector2.zero;
                _mainTextureScale = mats[i].mainTextureScale;
                _mainTextureOffset = mats[i].mainTextureOffset;
                // Particle and Ciconia shaders turn culling off. The Ciconia branch fills
                // _metallic from _SpecularIntensity.
                if (mats[i].shader.name == "Particles/Standard Surface")
                {
                    _color = mats[i].color;
                    _cullMode = 0;
                    if (mats[i].HasProperty("_BumpMap"))
                        _normalMap = mats[i].GetTexture("_BumpMap");
                    if (mats[i].HasProperty("_MetallicGlossMap"))
                        _metallicGlossMap = mats[i].GetTexture("_MetallicGlossMap");
                    if (mats[i].HasProperty("_Glossiness"))
                        _smoothness = mats[i].GetFloat("_Glossiness");
                    if (mats[i].HasProperty("_Metallic"))
                        _metallic = mats[i].GetFloat("_Metallic");
                }
                else if (mats[i].shader.name == "Standard")
                {
                    _color = mats[i].color;
                    if (mats[i].HasProperty("_BumpMap"))
                        _normalMap = mats[i].GetTexture("_BumpMap");
                    if (mats[i].HasProperty("_MetallicGlossMap"))
                        _metallicGlossMap = mats[i].GetTexture("_MetallicGlossMap");
                    if (mats[i].HasProperty("_Glossiness"))
                        _smoothness = mats[i].GetFloat("_Glossiness");
                    if (mats[i].HasProperty("_Metallic"))
                        _metallic = mats[i].GetFloat("_Metallic");
                }
                else if (mats[i].shader.name.Contains("Ciconia Studio"))
                {
                    _cullMode = 0;
                    _color = mats[i].color;
                    if (mats[i].HasProperty("_BumpMap"))
                        _normalMap = mats[i].GetTexture("_BumpMap");
                    if (mats[i].HasProperty("_Glossiness"))
                        _smoothness = mats[i].GetFloat("_Glossiness");
                    if (mats[i].HasProperty("_SpecularIntensity"))
                        _metallic = mats[i].GetFloat("_SpecularIntensity");
                }
                else
                {
                    _color = mats[i].color;
                    if (mats[i].HasProperty("_BumpMap"))
                        _normalMap = mats[i].GetTexture("_BumpMap");
                    if (mats[i].HasProperty("_MetallicGlossMap"))
                        _metallicGlossMap = mats[i].GetTexture("_MetallicGlossMap");
                    if (mats[i].HasProperty("_Smoothness"))
                        _smoothness = mats[i].GetFloat("_Smoothness");
                    if (mats[i].HasProperty("_Metallic"))
                        _metallic = mats[i].GetFloat("_Metallic");
                }
                // Any alpha below 1 makes the material transparent with culling off.
                if (_color.a < 1)
                {
                    _surfaceMode = 1;
                    _cullMode = 0;
                    materialType = MaterialType.Transparent;
                }
                else
                {
                    materialType = MaterialType.Standard;
                    _surfaceMode = 0;
                }

                var _material = MaterialManager.Instance.GetMaterialPool((mats[i]).name, _materialName, materialType);
                _material.name = _materialName;
                _material.color = _color;
                _material.SetFloat("_Surface", _surfaceMode);
                _material.mainTexture = _mainTexture;
                _material.SetFloat("_Cull", _cullMode);
                _material.mainTextureScale = _mainTextureScale;
                _material.mainTextureOffset = _mainTextureOffset;
                _material.SetTexture("_BumpMap", _normalMap);
                if (_normalMap != null)
                    _material.EnableKeyword("_NORMALMAP");
                _material.SetFloat("_Smoothness", _smoothness);
                _material.SetTexture("_MetallicGlossMap", _metallicGlossMap);
                _material.SetFloat("_Metallic", _metallic);

                _urpMats.Add(_material);
            }
            // The converted array replaces every slot at once.
            thisRenderer.sharedMaterials = _urpMats.ToArray();
        }

    }

    /// <summary>
    /// Same conversion for HDRP. Null slots are skipped, so the result can be shorter than the
    /// source. The type is kept per material in a local instead of the field, normal maps go to
    /// _NormalMap, and the Standard shader's emission map is carried over through FCLComm.
    /// </summary>
    void BRPConverHDRP()
    {
        List<Material> mats = new List<Material>(thisRenderer.sharedMaterials);
        if (mats.Count == 0) return;

        List<Material> _hdrpMats = new List<Material>();
        for (int i = 0; i < mats.Count; i++)
        {
            var mat = mats[i];
            if (mat == null) continue;
            var _materialName = (mats[i]).name;
            var _mainTexture = mats[i].mainTexture;
            Texture _normalMap = null, _metallicGlossMap = null, _emissionMap = null;
            Color _color = Color.white;
            float _smoothness = 0;
            float _metallic = 0.5f;
            var _materialType = MaterialType.Standard;
            var _mainTextureScale = Vector2.one;
            var _mainTextureOffset = Vector2.zero;
            _mainTextureScale = mat.mainTextureScale;
            _mainTextureOffset = mat.mainTextureOffset;
            if (mats[i].shader.name == "Particles/Standard Surface")
            {
                _materialType = MaterialType.SoubleSided;
                _color = mats[i].color;
                if (mats[i].HasProperty("_BumpMap"))
                    _normalMap = mats[i].GetTexture("_BumpMap");
                if (mats[i].HasProperty("_MetallicGlossMap"))
                    _metallicGlossMap = mats[i].GetTexture("_MetallicGlossMap");
                if (mats[i].HasProperty("_Glossiness"))
                    _smoothness = mats[i].GetFloat("_Glossiness");
                if (mats[i].HasProperty("_Metallic"))
                    _metallic = mats[i].GetFloat("_Metallic");

            }
            else if (mats[i].shader.name == "Standard")
            {
                _materialType = MaterialType.Standard;
                _color = mats[i].color;
                if (mats[i].HasProperty("_BumpMap"))
                    _normalMap = mats[i].GetTexture("_BumpMap");
                if (mats[i].HasProperty("_MetallicGlossMap"))
                    _metallicGlossMap = mats[i].GetTexture("_MetallicGlossMap");
                if (mats[i].HasProperty("_Glossiness"))
                    _smoothness = mats[i].GetFloat("_Glossiness");
                if (mats[i].HasProperty("_Metallic"))
                    _metallic = mats[i].GetFloat("_Metallic");
                if (mats[i].HasProperty("_DetailNormalMap"))
                {
                    var _detailNormalMap = mats[i].GetTexture("_DetailNormalMap");
                }
                _emissionMap = FCLComm.GetEmissionMap(mats[i]);
            }
            else if (mats[i].shader.name.Contains("Ciconia Studio"))
            {
                _materialType = MaterialType.SoubleSided;
                _color = mats[i].color;
                if (mats[i].HasProperty("_BumpMap"))
                    _normalMap = mats[i].GetTexture("_BumpMap");
                if (mats[i].HasProperty("_Glossiness"))
                    _smoothness = mats[i].GetFloat("_Glossiness");
                if (mats[i].HasProperty("_SpecularIntensity"))
                    _metallic = mats[i].GetFloat("_SpecularIntensity");
            }
            else
            {
                _color = mats[i].color;
                if (mats[i].HasProperty("_BumpMap"))
                    _normalMap = mats[i].GetTexture("_BumpMap");
                if (mats[i].HasProperty("_MetallicGlossMap"))
                {
                    _metallicGlossMap = mats[i].GetTexture("_MetallicGlossMap");
                }
                if (mats[i].HasProperty("_Smoothness"))
                {
                    _smoothness = mats[i].GetFloat("_Smoothness");
                }
                if (mats[i].HasProperty("_Metallic"))
                    _metallic = mats[i].GetFloat("_Metallic");
            }

            // Transparency wins over the screen-emission check.
            if (_color.a < 1)
            {
                _materialType = MaterialType.Transparent;
            }
            //屏幕自发光
            else if (this.GetComponent<ModelScreenCtl>() != null)
            {
                _materialType = MaterialType.Emissive;
            }

            var _material = MaterialManager.Instance.GetMaterialPool((mats[i]).name, _materialName, _materialType);
            _material.name = _materialName;
            _material.color = _color;
            _material.mainTexture = _mainTexture;
            _material.mainTextureScale = _mainTextureScale;
            _material.mainTextureOffset = _mainTextureOffset;
            _material.SetTexture("_NormalMap", _normalMap);
            FCLComm.SetEmissionTexure(_material, _emissionMap);
            _material.SetFloat("_Smoothness", _smoothness);
            _material.SetFloat("_Metallic", _metallic);

            _hdrpMats.Add(_material);
        }
        thisRenderer.sharedMaterials = _hdrpMats.ToArray();
    }
    #endregion

    /// <summary>
    /// Renderer.materials creates per-renderer material instances on first access, so these edits
    /// do not reach shared materials. Each normal map is reassigned with its keyword enabled, and
    /// bump scales are forced to 1.
    /// </summary>
    private void SetRender()
    {
        if (thisRenderer != null)
        {
            foreach (var item in thisRenderer.materials)
            {
                if (item.HasProperty("_BumpMap"))
                {
                    Texture _normalMap = item.GetTexture("_BumpMap");
                    if (_normalMap != null)
                    {
                        item.SetTexture("_BumpMap", _normalMap);
                        item.EnableKeyword("_NORMALMAP");
                    }
                }

                if (item.HasProperty("_DetailNormalMap"))
                {
                    Texture _detailNormalMap = item.GetTexture("_DetailNormalMap");
                    if (_detailNormalMap != null)
                    {
                        item.SetTexture("_DetailNormalMap", _detailNormalMap);
                    }
                }
                if (item.HasProperty("_BumpScale"))
                {
                    item.SetFloat("_BumpScale", 1f);
                }

                if (item.HasProperty("_DetailNormalMapScale"))
                {
                    item.SetFloat("_DetailNormalMapScale", 1f);
                }
            }

        }
    }

    public Vector3 CenterOffset
    {
        get
        {
            //只用于旋转中心点获取不用刷新 ,需要获取模型信息
            if (!centerOffset.HasValue)
            {
                // Mesh bounds are in mesh space. The returned value is scaled by GetScale and
                // multiplied by the group's mirror factors on x and y; z has no mirror factor.
                centerOffset = currMesh.bounds.center;
                Debug.Log(thisTran.gameObject.name + "中心偏移 " + (centerOffset * 1000));
            }
            return new Vector3(centerOffset.Value.x * modelGroupCtl.mirrorXValue * GetScale.x, centerOffset.Value.y * modelGroupCtl.mirrorYValue * GetScale.y, centerOffset.Value.z * GetScale.z);
        }
    }

    public float GetTiltAngle()
    {
        float _angle = 0;
        // Each diagonal type reads the Euler axis that OnChangeScale rotates it around.
        switch (diagonalType)
        {
            case ModelClass.DiagonalType.None:
                _angle = 0;
                break;
            case ModelClass.DiagonalType.前后交叉:
                _angle = LocalEulerAngles.z;
                break;
            case ModelClass.DiagonalType.左右交叉:
                _angle = LocalEulerAngles.x;
                break;
            case ModelClass.DiagonalType.上下交叉:
                _angle = LocalEulerAngles.y;
                break;
        }
        // Folds the angle into -90 to 90. For example, 135 stays 135 after the remainder and
        // becomes -45. -100 stays -100, because C# keeps the dividend's sign, and becomes 80.
        _angle %= 180;//锐角
        //一框两对角时 锐角失效，换小的角用于切割
        if (_angle > 90)
            _angle -= 180;
        if (_angle < -90)
            _angle += 180;
        return _angle;
    }

    /// <summary>
    /// Prefers an explicit Widthness. Otherwise it returns the zoomed size of the first
    /// non-stretched axis, checked in X, Y, Z order, whose modelled size is at least
    /// FCLComm.MaxBoardThickness. It returns 0 when every axis is stretched or thinner than that.
    /// </summary>
    public int GetWidthness()
    {
        if (Widthness != 0)
        {
            return Widthness;
        }
        else if (!isStretch_X && realWidth >= FCLComm.MaxBoardThickness)
        {
            return zoomWidth;
        }
        else if (!isStretch_Y && realHigh >= FCLComm.MaxBoardThickness)
        {
            return zoomHigh;
        }
        else if (!isStretch_Z && realThick >= FCLComm.MaxBoardThickness)
        {
            return zoomThick;
        }
        return 0;
    }

    /// <summary>
    /// Uses X when X stretches, otherwise Z when Z stretches, and falls back to X.
    /// GetBoardHeightness does the same with Y.
    /// </summary>
    public int GetBoardWidthness()
    {
        if (isStretch_X) return zoomWidth;
        else if (isStretch_Z) return zoomThick;
        return zoomWidth;
    }

    public int GetBoardHeightness()
    {
        if (isStretch_Y) return zoomHigh;
        else if (isStretch_Z) return zoomThick;
        return zoomHigh;
    }

    /// <summary>
    /// Counterpart of GetWidthness for the thin axis. Thickness is returned only when realThick is
    /// at most MaxBoardThickness; otherwise the first non-stretched axis at or below it is used. An
    /// axis exactly at MaxBoardThickness qualifies for both methods.
    /// </summary>
    public int GetBoardThickness()
    {
        if (Thickness != 0 && realThick <= FCLComm.MaxBoardThickness)
        {
            return Thickness;
        }
        else if (!isStretch_X && realWidth <= FCLComm.MaxBoardThickness)
        {
            return zoomWidth;
        }
        else if (!isStretch_Y && realHigh <= FCLComm.MaxBoardThickness)
        {
            return zoomHigh;
        }
        else if (!isStretch_Z && realThick <= FCLComm.MaxBoardThickness)
        {
            return zoomThick;
        }
        return 0;
    }

    public void SetCSpellPlate(Data.SpellPlate.CSpellPlate csp, bool isChangeScale = true)
    {
        //有了拼版，先修改为拼版厚度
        ModelGroupCtl mgc = GetModelGroup();
        // Syncs the group's plate thickness to the spell plate's before the data is stored and the
        // board rescaled.
        if (mgc != null && csp != null && csp.thickness != mgc.GetPlateThickness)
            mgc.SetPlateThickness(csp.thickness);
        if (csp != null)
            jsonData_CSpellPlate = ZalreRen.JsonHelper.ConvertJson(csp);
        else
            jsonData_CSpellPlate = null;

        // OnChangeScale with immediate set re-runs the whole scale pipeline synchronously, which
        // regenerates the plate mesh from the new data. Sizes come from the group, not from the
        // Vector3.one argument.
        if (isChangeScale)
            OnChangeScale(Vector3.one, true);
    }

    public void SetCPlate(Data.Plate.CPlate cp, bool isChangeScale = true)
    {
        // A null plate restores the data captured in Awake instead of clearing jsonData.
        if (cp != null)
            jsonData = ZalreRen.JsonHelper.ConvertJson(cp);
        else
            jsonData = defaultJsonData;
        if (isChangeScale)
            OnChangeScale(Vector3.one, true);

    }

    /// <summary>
    /// 传入网格数据计算面积
    /// </summary>
    /// <returns></returns>
    public float CalculateSumArea()
    {
        // Walks each submesh's index list in groups of three and sums triangle areas.
        // CalculateArea scales the vertices by GetScale, so the sum reflects the board's scaled
        // size.
        Vector3[] vertices = currMesh.vertices;
        int[] triangles = currMesh.triangles;

        float sumArea = 0;
        for (int m = 0; m < currMesh.subMeshCount; m++)
        {
            var tri = currMesh.GetTriangles(m);
            for (int i = 0; i < tri.Length; i += 3)
            {
                sumArea += CalculateArea(vertices[tri[i]], vertices[tri[i + 1]], vertices[tri[i + 2]]);
            }
        }
        return sumArea;
    }

    /// <summary>
    /// 由传入三个点计算出其对应的三角形面积
    /// </summary>
    /// <param name="pt0"></param>
    /// <param name="pt1"></param>
    /// <param name="pt2"></param>
    /// <returns></returns>
    private float CalculateArea(Vector3 pt0, Vector3 pt1, Vector3 pt2)
    {
        // Scales each axis separately before measuring, because a non-uniform scale stretches
        // edges unevenly.
        pt0 = new Vector3(pt0.x * GetScale.x, pt0.y * GetScale.y, pt0.z * GetScale.z);
        pt1 = new Vector3(pt1.x * GetScale.x, pt1.y * GetScale.y, pt1.z * GetScale.z);
        pt2 = new Vector3(pt2.x * GetScale.x, pt2.y * GetScale.y, pt2.z * GetScale.z);
        float a = (pt1 - pt0).magnitude;
        float b = (pt2 - pt1).magnitude;
        float c = (pt0 - pt2).magnitude;
        float p = (a + b + c) * 0.5f;
        // Heron's formula: edges 3, 4 and 5 give a half-perimeter of 6 and an area of
        // sqrt(6*3*2*1) = 6. Max(0) keeps rounding on a near-flat triangle from producing a
        // negative under the root, which would give NaN.
        return Mathf.Sqrt(Mathf.Max(0f, p * (p - a) * (p - b) * (p - c)));
    }

    /// <summary>
    /// 返回拼板CSpellPlate对应的类型
    /// </summary>
    /// <returns></returns>
    public Data.SpellPlate.CSpellPlate GetCSpellPlate()
    {
        // Parses the stored JSON on every call; null or empty data gives null.
        if (string.IsNullOrEmpty(jsonData_CSpellPlate))
        {
            return null;
        }
        return ZalreRen.JsonHelper.ConvertClass<Data.SpellPlate.CSpellPlate>(jsonData_CSpellPlate);
    }

    public Data.Plate.CPlate GetCPlate()
    {
        if (string.IsNullOrEmpty(jsonData))
        {
            return null;
        }
        return ZalreRen.JsonHelper.ConvertClass<Data.Plate.CPlate>(jsonData);
    }

    public ModelClass.BoardDirection GetBoardDirection()
    {
        // A destroyed component compares equal to null under Unity's equality, so this returns
        // None instead of throwing.
        if (this == null) return ModelClass.BoardDirection.None;
        // Searches the lists of the group returned by GetHaveIDModelGroupCtl; the key of the first
        // list containing this board is returned.
        ModelGroupCtl modelGroupCtl = this.modelGroupCtl.GetHaveIDModelGroupCtl();
        if (modelGroupCtl.boardDic.Count > 0)
        {
            foreach (KeyValuePair<ModelClass.BoardDirection, List<ModelAttrModifier>> item in modelGroupCtl.boardDic)
            {
                if (item.Value.Contains(this))
                {
                    return item.Key;
                }
            }
        }
        return ModelClass.BoardDirection.None;
    }
    private void JudgeCSpellPlateMesh(Action CallBack = null)
    {
        Debug.Log("创建拼板:" + thisTran.name);
        ModelGroupCtl _mgc = GetModelGroup();

        // Resets the local scale, so the spell plate, built at full size, is not scaled a second
        // time by this transform.
        thisTran.localScale = Vector3.one;
        Vector3 oldPosition = _mgc.transform.position;
        Vector3 oldRotation = _mgc.transform.eulerAngles;

        // The group is moved to the origin with zero rotation while the spell plate is built and
        // parented, then restored. That way the plate's pose relative to this board does not
        // depend on where the group sits in the world.
        _mgc.transform.position = Vector3.zero;
        _mgc.transform.eulerAngles = Vector3.zero;//中心偏移是和默认的父对象有关
        Vector3 _offset = Vector3.zero;


        // Example: zoomWidth 800 and zoomHigh 18 give a size of (800, 0, 0), a thickness of 18 and
        // a start position of (-0.4, -0.009, 0), plus the group centre offset divided by 1000.
        Vector3 _size = Vector3.right * zoomWidth;
        float _thickness = zoomHigh;

        //创建拼板
        Vector3 _position = -(Vector3.right * zoomWidth / 2f + Vector3.up * zoomHigh / 2f) / 1000 + _mgc.GetCenterOffset() / 1000;

        // An existing manager is reused, so repeated rebuilds do not create extra objects.
        if (spellPlateMng == null)
            spellPlateMng = new GameObject().AddMissingComponent<SpellPlateMng>();

        spellPlateMng.transform.position = Vector3.zero;
        spellPlateMng.transform.eulerAngles = Vector3.zero;

        SpellPlateInfo _info = new SpellPlateInfo(GetCSpellPlate(), Vector3.up, _offset, _size, _thickness);

        spellPlateMng.SetData(_info);
        spellPlateMng.info.Init();

        spellPlateMng.transform.position = _position;
        // worldPositionStays keeps the pose computed in the zeroed group frame when the group is
        // moved back.
        spellPlateMng.transform.SetParent(thisTran, true);//挂载

        _mgc.transform.position = oldPosition;
        _mgc.transform.eulerAngles = oldRotation;//还原
        // Once the spell plate is ready, the board's own renderer is turned off after being set to
        // shadows-only, and its collider is disabled. In render mode the filter's mesh is also
        // cleared.
        spellPlateMng.Init(() =>
        {
            thisRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.ShadowsOnly;
            thisRenderer.enabled = false;
            if (App.Instance.runModel == ZalreRenRunMode.Render)
            {
                thisRenderer.enabled = false;
                currMF.mesh = null;
            }
            meshCollider.enabled = false;
            CallBack?.Invoke();
        });
    }
    private void JudgeCPlateMesh()
    {
        // Saves the pristine mesh first, so it can be restored once generated geometry has
        // replaced it.
        SetOldMF();
        Mesh mesh = new Mesh();
        Data.Plate.CPlate data = ZalreRen.JsonHelper.ConvertClass<Data.Plate.CPlate>(jsonData);
        var _direction = GetBoardDirection();
        ModelClass.ComponentType componentType = modelGroupCtl.GetHaveIDModelGroupCtl().componentType;

        Vector3 _size = FCLComm.GetCPlateSize(this, _direction, componentType);

        // A non-positive size returns before anything is replaced, leaving the current mesh and
        // isEditPanel unchanged.
        if (_size.x <= 0 || _size.y <= 0 || _size.z <= 0)
            return;

        // Builds the plate at the rounded size. data is passed by ref and re-serialised, so any
        // changes DataToMesh makes end up in jsonData.
        PlateClass.DataToMesh(Mathf.RoundToInt(_size.x), Mathf.RoundToInt(_size.y), ref data, ref mesh, Mathf.RoundToInt(_size.z), null);
        jsonData = ZalreRen.JsonHelper.ConvertJson(data);
        Vector3 _centerOffset = CenterOffset;
        List<Vector3> _axisTemp = new List<Vector3>();
        _axisTemp.Add(Vector3.left);
        _axisTemp.Add(Vector3.up);
        // Re-orients the generated mesh by board role. Top and bottom boards only get the centre
        // offset, side boards are rotated 90 degrees about the left and up axes, and back, front
        // and strip boards about the left axis alone. Boards with no direction fall back to the
        // group's component type.
        switch (_direction)
        {
            case ModelClass.BoardDirection.None:
                switch (componentType)
                {
                    case ModelClass.ComponentType.叉框:
                        break;
                    case ModelClass.ComponentType.外框:
                        break;
                    case ModelClass.ComponentType.外抽:
                        break;
                    case ModelClass.ComponentType.横板:
                        mesh.vertices = FCLComm.CenterOffset(mesh.vertices, _centerOffset);
                        break;
                    case ModelClass.ComponentType.竖板:
                        mesh.vertices = FCLComm.RotateAngleAxisAndCenterOffset(mesh.vertices, 90, _axisTemp, _centerOffset);
                        break;
                    case ModelClass.ComponentType.平开门:
                    case ModelClass.ComponentType.移门:
                    case ModelClass.ComponentType.抽面:
                    case ModelClass.ComponentType.平竖:
                        mesh.vertices = FCLComm.RotateAngleAxisAndCenterOffset(mesh.vertices, 90, Vector3.left, _centerOffset);
                        break;
                    case ModelClass.ComponentType.切角:
                        if (diagonalType == ModelClass.DiagonalType.前后交叉)
                        {
                            mesh.vertices = FCLComm.RotateAngleAxisAndCenterOffset(mesh.vertices, 90, _axisTemp, _centerOffset);
                        }
                        break;
                }
                break;
            case ModelClass.BoardDirection.顶板:
            case ModelClass.BoardDirection.底板:
                mesh.vertices = FCLComm.CenterOffset(mesh.vertices, _centerOffset);
                break;
            case ModelClass.BoardDirection.左侧板:
            case ModelClass.BoardDirection.右侧板:
                mesh.vertices = FCLComm.RotateAngleAxisAndCenterOffset(mesh.vertices, 90, _axisTemp, _centerOffset);
                break;
            case ModelClass.BoardDirection.封板 :
            case ModelClass.BoardDirection.背板:
            case ModelClass.BoardDirection.底脚板:
            case ModelClass.BoardDirection.前拉条:
            case ModelClass.BoardDirection.后拉条1:
            case ModelClass.BoardDirection.后拉条2:
            case ModelClass.BoardDirection.后底脚板:
                mesh.vertices = FCLComm.RotateAngleAxisAndCenterOffset(mesh.vertices, 90, Vector3.left, _centerOffset);
                break;
        }
        mesh.RecalculateBounds();//重新计算边界
        mesh.RecalculateNormals();//重新计算法线
        mesh.RecalculateTangents();//重新计算切线
        currMesh = mesh;
        // The mesh is generated at its final size, so scale goes back to one to avoid applying the
        // size twice.
        thisTran.localScale = Vector3.one;
        gameObject.GetComponent<MeshFilter>().mesh = currMesh;
        meshCollider.sharedMesh = currMesh;
        isEditPanel = true;
    }
    public override void Init()
    {
        // Any exception is logged and swallowed, so a failure part-way leaves the remaining fields
        // unset.
        try
        {
            base.Init();
            // Finds the nearest ModelGroupCtl above this transform. The handler is attached only
            // when that group is a different transform, so a group's own modifier is not driven by
            // its own scale event.
            modelGroupCtl = ZalreRen.UITools.GetComponentForParent<ModelGroupCtl>(thisTran);
            if (modelGroupCtl != null && modelGroupCtl.transform != thisTran)
            {
                modelGroupCtl.AT_OnChangeScale += OnChangeScale;
            }
            currMesh = currMF.mesh;
            // Captures the mesh-space centre once; CenterOffset keeps using this value afterwards.
            centerOffset = currMesh?.bounds.center;
            if (thisRenderer != null && thisRenderer.sharedMaterial != null)
            {
                defaultColor = new Color(1f, 1f, 1f, thisRenderer.sharedMaterial.color.a);
            }
            //如果初始需要拉伸，则保存初始UV

            if (stretchingTexture && currMesh!=null)
                initialUV = currMesh.uv;
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }
    /// <summary>
    /// 初始化材质和贴图
    /// </summary>
    public void InitMaterialAndTexture()
    {
        // Separate try blocks let the texture load even if material setup throws.
        try { InitMaterial(materialName); } catch (Exception e) { Debug.Log(e.Message + "###initMaterial"); }
        try { InitTexture(_textureID); } catch (Exception e) { Debug.Log(e.Message + "###inittexture"); }
    }

    /// <summary>
    /// 获取可对应的MGC
    /// </summary>
    /// <returns></returns>
    public ModelGroupCtl GetCanSelectMGC()
    {
        // The fallback goes from SpellPlateAreaMng.belong to the nearest ModelAttrModifier among
        // its parents and asks that one. Null means neither path found a group.
        if (modelGroupCtl != null)
            return modelGroupCtl.GetCanSelectMGC();
        //拼板生成的对象不受模型管理
        SpellPlateAreaMng spellPlateAreaMng = GetComponent<SpellPlateAreaMng>();
        if (spellPlateAreaMng != null)
            return spellPlateAreaMng.belong.GetComponentInParent<ModelAttrModifier>()?.GetCanSelectMGC();
        return null;
    }
    /// <summary>
    /// 初始材质球
    /// </summary>
    public void InitMaterial(string name = "")
    {
        // Main texture, normal map and emission map are read first and put back on whichever
        // material replaces the current one, so switching pooled materials keeps the textures.
        var _mainTexture = thisRenderer.sharedMaterial.mainTexture;
        var _normalMap = FCLComm.GetNormal(thisRenderer.sharedMaterial);
        var _emissionMap = FCLComm.GetEmissionMap(thisRenderer.sharedMaterial);
        if (!canChangeTexture)
        {
            // Non-changeable boards get a copy keyed by the group's componentId and the material
            // name. They return early without touching materialName or the colour.
            thisRenderer.sharedMaterial = MaterialManager.Instance.GetCanNotChangeMaterial(GetModelGroup()?.componentId + "_" + thisRenderer.sharedMaterial.name, thisRenderer.sharedMaterial);
            thisRenderer.sharedMaterial.mainTexture = _mainTexture;
            FCLComm.SetNormal(thisRenderer.sharedMaterial, _normalMap);
            FCLComm.SetEmissionTexure(thisRenderer.sharedMaterial, _emissionMap);//HDRP自发光
            return;
        }

        // With no name given, the current material name up to the first '(' is used. It becomes
        // materialName only when the pool already knows it.
        if (string.IsNullOrEmpty(name) && thisRenderer.sharedMaterial != null)
        {
            name = thisRenderer.sharedMaterial.name.GetListForStrSpace('(')[0];
            if (MaterialManager.Instance.poolMaterial.ContainsKey(name))
            {
                materialName = name;
            }
        }
        // Materials are pooled per texture id; without an id, the key is the group's componentId
        // plus Prefix. Resetting to a one-slot array drops any extra submesh materials before the
        // pooled material is assigned.
        if (_textureID != 0)
        {
            thisRenderer.sharedMaterials = new Material[1];
            thisRenderer.sharedMaterial = MaterialManager.Instance.GetMaterialPool(name, _textureID.ToString(), materialType);
        }
        else
        {
            thisRenderer.sharedMaterials = new Material[1];
            thisRenderer.sharedMaterial = MaterialManager.Instance.GetMaterialPool(name, GetModelGroup().componentId + "_" + Prefix, materialType);
        }
        // The colour goes back to white with the pooled material's alpha.
        defaultColor = new Color(1, 1, 1, thisRenderer.sharedMaterial.color.a);
        thisRenderer.sharedMaterial.color = defaultColor;
        thisRenderer.sharedMaterial.mainTexture = _mainTexture;
        FCLComm.SetNormal(thisRenderer.sharedMaterial, _normalMap);
        FCLComm.SetEmissionTexure(thisRenderer.sharedMaterial, _emissionMap);//HDRP自发光
    }

    /// <summary>
    /// 选择时进行材质替换处理
    /// </summary>
    /// <param name="mater"></param>
    public void ChangeMaterial(Material mater)
    {
        if (!canChangeTexture) return;

        string id = _textureID.ToString();
        Texture mainT = thisRenderer.sharedMaterial.mainTexture;
        Texture normalMap = FCLComm.GetNormal(thisRenderer.sharedMaterial);
        // Texture, normal map and the current RGB tint carry over; only the alpha comes from the
        // new material.
        defaultColor = new Color(1, 1, 1, mater.color.a);
        Color color = thisRenderer.sharedMaterial.color;
        thisRenderer.sharedMaterial = MaterialManager.Instance.GetMaterialPool(mater.name, id, materialType);
        thisRenderer.sharedMaterial.mainTexture = mainT;
        FCLComm.SetNormal(thisRenderer.sharedMaterial, normalMap);
        thisRenderer.sharedMaterial.color = new Color(color.r, color.g, color.b, defaultColor.a);
        // materialName changes only for names the pool knows. For an unknown name the material is
        // applied, but later rebuilds use the previous name.
        if (MaterialManager.Instance.poolMaterial.ContainsKey(mater.name))
        {
            materialName = mater.name;
        }
        if (textureBase != null)
        {
            // Reloads the texture asynchronously; ChangeTextures runs in the callback with the
            // first texture returned.
            MaterialManager.Instance.GetTexture2D(textureBase.id, tex =>
            {
                if (tex != null && tex.Count > 0)
                {
                    ChangeTextures(tex[0], textureBase);
                }
            });
        }
        // Replays the selection state, so the highlight applies to the newly assigned material.
        SelectState(IsSelect);

    }

    public void ChangeTextures(ZalrerenTexture2D text2D, BelraDor.BasicComponent tb)
    {
        try
        {
            if (!canChangeTexture) return;
            if (text2D == null) { Debug.LogError("text2D is NUll!"); }
            if (this == null ||thisRenderer == null || thisRenderer.sharedMaterial == null)
            {
                return;
            }
            // The tint is kept across the material swap.
            var _clolor = thisRenderer.sharedMaterial.color;
            textureBase = tb;
            string id = tb.id.ToString();
            // InitTexture and GetTextureIDs read the id recorded here later.
            TextrueID = tb.id;
            thisRenderer.sharedMaterial = MaterialManager.Instance.GetMaterialPool(materialName, id, materialType);
            thisRenderer.sharedMaterial.mainTexture = text2D.texture;
            FCLComm.SetNormal(thisRenderer.sharedMaterial, text2D.normal);
            FCLComm.SetEmissionTexure(thisRenderer.sharedMaterial, text2D.texture);//HDRP自发光
            thisRenderer.sharedMaterial.color = _clolor;
            if (thisRenderer.sharedMaterials.Length > 1)
            {
                for (int i = 1; i < thisRenderer.sharedMaterials.Length; i++)
                {
                    thisRenderer.sharedMaterials[i] = MaterialManager.Instance.GetMaterialPool(materialName, id, materialType);
                    thisRenderer.sharedMaterials[i].mainTexture = text2D.texture;
                    FCLComm.SetNormal(thisRenderer.sharedMaterials[i], text2D.normal);
                    FCLComm.SetEmissionTexure(thisRenderer.sharedMaterial, text2D.texture);//HDRP自发光
                    thisRenderer.sharedMaterials[i].color = _clolor;
                }
            }
            // The texture's reported size becomes the UV repeat size: 2440 by 1220 repeats every
            // 2.44 by 1.22 scene units in ChangeUV.
            textureZoomWidth = text2D.width;
            textureZoomHeight = text2D.height;
            if (!stretchingTexture) ChangeUV(textureZoomWidth, textureZoomHeight);
            MaterialManager.Instance.ChangeMaterialToTexture(materialName, _textureID);
            SelectState(IsSelect);
        }
        catch (Exception e)
        {
            Debug.Log(e.Message + "change texture");
        }
    }

    /// <summary>
    /// 设置UV缩放
    /// </summary>
    /// <param name="height"></param>
    /// <param name="width"></param>
    public bool SetUVZoom(int width, int height)
    {
        // Zoom and offset are set together: whenever the zoom changes, the offset is cleared.
        if (canChangeTexture && !stretchingTexture)
        {
            UV_ZoomX = width;
            UV_ZoomY = height;
            currMesh = currMF.mesh;
            UV_Offset.Set(0, 0, 0);
            ChangeUV(textureZoomWidth, textureZoomHeight);
            return true;
        }
        return false;
    }

    /// <summary>
    /// 是否设置了UV缩放
    /// </summary>
    public bool IsZoomUV()
    {
        if (UV_ZoomX > 0 || UV_ZoomY > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 自动随机UV
    /// </summary>
    public bool SetRandomUV()
    {
        if (canChangeTexture && !stretchingTexture)
        {
            // A manual zoom blocks randomising, and the method returns false.
            if (IsZoomUV())
            {
                return false;
            }
            bool _isSet = false;
            //切割翻转
            if (CurrUVDegree % 180 == 90)
            {
                // At 90 or 270 degrees the texture lies sideways, so board width is compared with
                // texture height and board height with texture width.
                int boardWidthness = GetBoardWidthness();
                if (boardWidthness < textureZoomHeight)
                {
                    // Example: texture height 2440 and board width 600 give an offset drawn
                    // between 0 and -(2440 - 600) / 1000 = -1.84. The board then shows a random
                    // window that never runs past the texture's end.
                    UV_Offset.x = UnityEngine.Random.Range(0, -(textureZoomHeight - boardWidthness) * 1f / 1000);
                    _isSet = true;
                }
                else
                {
                    UV_Offset.x = 0;
                }
                int boardHeightness = GetBoardHeightness();
                if (boardHeightness < textureZoomWidth)
                {
                    UV_Offset.y = UnityEngine.Random.Range(0, -(textureZoomWidth - boardHeightness) * 1f / 1000);
                    _isSet = true;
                }
                else
                {
                    UV_Offset.y = 0;
                }
                //同为拉伸时不可随机
                if (isStretch_Z)
                {
                    // Z takes the offset of the first non-stretched axis, X before Y, and zero
                    // when both stretch.
                    if (!isStretch_X)
                    {
                        UV_Offset.z = UV_Offset.x;
                    }
                    else if (!isStretch_Y)
                    {
                        UV_Offset.z = UV_Offset.y;
                    }
                    else
                    {
                        UV_Offset.z = 0;
                    }
                }
               

            }
            else
            {
                int boardWidthness = GetBoardWidthness();
                if (boardWidthness < textureZoomWidth)
                {
                    UV_Offset.x = UnityEngine.Random.Range(0, -(textureZoomWidth - boardWidthness) * 1f / 1000);
                    _isSet = true;
                }
                else
                {
                    UV_Offset.x = 0;
                }
                int boardHeightness = GetBoardHeightness();
                if (boardHeightness < textureZoomHeight)
                {
                    UV_Offset.y = UnityEngine.Random.Range(0, -(textureZoomHeight - boardHeightness) * 1f / 1000);
                    _isSet = true;
                }
                else
                {
                    UV_Offset.y = 0;
                }
                //同为拉伸时不可随机
                if (isStretch_Z)
                {
                    if (!isStretch_X)
                    {
                        UV_Offset.z = UV_Offset.x;
                    }
                    else if (!isStretch_Y)
                    {
                        UV_Offset.z = UV_Offset.y;
                    }
                    else
                    {
                        UV_Offset.z = 0;
                    }
                }

            }
            // UVs are rewritten even when nothing was randomised, since an axis may have been
            // reset to zero.
            currMesh = currMF.mesh;
            ChangeUV(textureZoomWidth, textureZoomHeight);
            // True only when at least one axis had room to shift.
            return _isSet;
        }
        return false;
    }
    #region 卸载
    public void OnDestroy()
    {
        // Unsubscribes from the group's scale event and kills any pending mesh rebuild, so neither
        // can call into a destroyed component.
        if (modelGroupCtl != null)
            modelGroupCtl.AT_OnChangeScale -= OnChangeScale;
        if (tweenCurrMesh != null) tweenCurrMesh.Kill();
    }
    #endregion

    #region 等比缩放板件
    /// <summary>
    /// 等比缩放板件
    /// </summary>
    /// <param name="size"></param>
    public override void OnChangeScale(Vector3 size, bool immediate = false)
    {
        // Sizes come from the group's zoom and real dimensions.
        if (thisTran == null || modelGroupCtl == null)
        {
            return;
        }
        float _scaleX = thisTran.localScale.x;
        float _scaleY = thisTran.localScale.y;
        float _scaleZ = thisTran.localScale.z;
        Vector3 _offsetPosition = Vector3.zero;
        // Per-axis growth of the group as zoom over real size: a group stretched from 1000 to 1200
        // gives 1.2.
        Vector3 _modelGroupScaleFactor = new Vector3(modelGroupCtl.zoomWidth * 1f / modelGroupCtl.realWidth, modelGroupCtl.zoomHigh * 1f / modelGroupCtl.realHigh, modelGroupCtl.zoomThick * 1f / modelGroupCtl.realThick);

        // Clamped to a tiny positive value, so a zero or negative group size cannot zero or flip
        // the scale.
        if (_modelGroupScaleFactor.x <= 0) _modelGroupScaleFactor.x = 0.0000001f;
        if (_modelGroupScaleFactor.y <= 0) _modelGroupScaleFactor.y = 0.0000001f;
        if (_modelGroupScaleFactor.z <= 0) _modelGroupScaleFactor.z = 0.0000001f;

        //计算各板件缩放比例，填补空缺
        if (!isStretch_X)
        {
            // On a fixed axis, thin boards take Thickness and wide ones take Widthness, as a ratio
            // to the modelled size; zero keeps the modelled size. Example: a thin board with
            // realWidth 18 and Thickness 25 scales by 25 / 18 ≈ 1.39.
            if (realWidth < FCLComm.MaxBoardThickness)
            {
                if (Thickness != 0)
                {
                    _scaleX = (Thickness * 1f) / realWidth;
                }
                else
                {
                    _scaleX = 1;
                }
            }
            else
            {
                if (Widthness != 0)
                {
                    _scaleX = (Widthness * 1f) / realWidth;
                }
                else
                {
                    _scaleX = 1;
                }
            }

            // Insets on a fixed axis only move the board. In a column cabinet whose group holds
            // several such boards, only the inset on the board's own side applies, chosen by the
            // sign of GetLP_X. Otherwise the shift is (space_Left - space_Right) / 1000, so 20 and
            // 0 move the board +0.02 along x.
            if (space_Left != 0 || space_Right != 0)
            {
                if (modelGroupCtl.GetHaveIDModelGroupCtl().IsColumnArk && modelGroupCtl.GetHaveIDModelGroupCtl().GetMAMGroup(this).Count > 1)
                {
                    if (GetLP_X > 0)
                    {
                        _offsetPosition += new Vector3(-space_Right / 1000f, 0, 0);
                    }
                    else
                    {
                        _offsetPosition += new Vector3(space_Left / 1000f, 0, 0);
                    }
                }
                else
                {
                    _offsetPosition += new Vector3((space_Left - space_Right) / 1000f, 0, 0);
                }
            }
            else
            {
                _offsetPosition += new Vector3((space_Left - space_Right) / 1000f, 0, 0);
            }
        }
        else
        {
            //如果是子柜体就需要考虑前后连接
            if (modelGroupCtl.GetHaveIDModelGroupCtl().IsCornerColumnArk())//X是板宽,是子柜体，前后连接调整
            {
                // Corner column cabinets trim only the outer inset. The left cabinet subtracts
                // space_Left, the right one space_Right, the middle one neither, and any other
                // group both.
                if (modelGroupCtl.GetHaveIDModelGroupCtl().leftModelGroupCtl != null && modelGroupCtl.GetHaveIDModelGroupCtl().leftModelGroupCtl == modelGroupCtl)//如果是左侧柜体
                {
                    //缩放等于全板宽除以减去空缺，减前后拉伸和减缩进值
                    _scaleX = (_modelGroupScaleFactor.x + (frontStretch_X + backStretch_X) * (_modelGroupScaleFactor.x - 1f) / realWidth - (space_Left * 1f) / realWidth);
                    //调整（前拉长-后拉长）* 倍数/2 也就是实际差别（倍数-1）再除以2
                    _offsetPosition += new Vector3((frontStretch_X - backStretch_X) * modelGroupCtl.mirrorXValue / 2f * (_modelGroupScaleFactor.x - 1f) / 1000f + (space_Left * 1f / 2) / 1000f, 0, 0);
                }
                else if (modelGroupCtl.GetHaveIDModelGroupCtl().rightModelGroupCtl != null && modelGroupCtl.GetHaveIDModelGroupCtl().rightModelGroupCtl == modelGroupCtl)//如果是右侧柜体
                {
                    _scaleX = (_modelGroupScaleFactor.x + (frontStretch_X + backStretch_X) * (_modelGroupScaleFactor.x - 1f) / realWidth - (space_Right * 1f) / realWidth);
                    _offsetPosition += new Vector3((frontStretch_X - backStretch_X) * modelGroupCtl.mirrorXValue / 2f * (_modelGroupScaleFactor.x - 1f) / 1000f + ((0 - space_Right) * 1f / 2) / 1000f, 0, 0);
                }
                else if (modelGroupCtl.GetHaveIDModelGroupCtl().middleModelGroupCtl != null && modelGroupCtl.GetHaveIDModelGroupCtl().middleModelGroupCtl == modelGroupCtl)//如果是中间柜体
                {
                    _scaleX = (_modelGroupScaleFactor.x + (frontStretch_X + backStretch_X) * (_modelGroupScaleFactor.x - 1f) / realWidth);
                    //　　　　（倍数差-1）*增加差值　/2f　　　　　前挡板　　　  后挡板
                    _offsetPosition += new Vector3((frontStretch_X - backStretch_X) * modelGroupCtl.mirrorXValue / 2f * (_modelGroupScaleFactor.x - 1f) / 1000f, 0, 0);
                }
                else
                {
                    _scaleX = (_modelGroupScaleFactor.x + (frontStretch_X + backStretch_X) * (_modelGroupScaleFactor.x - 1f) / realWidth - ((space_Left + space_Right) * 1f) / realWidth);
                    _offsetPosition += new Vector3((frontStretch_X - backStretch_X) * modelGroupCtl.mirrorXValue / 2f * (_modelGroupScaleFactor.x - 1f) / 1000f + ((space_Left - space_Right) * 1f / 2) / 1000f, 0, 0);
                }

            }
            else
            {
                // On a stretched axis, scale = factor + (front + back)(factor - 1) / realWidth -
                // insets / realWidth. Example: group 1000 to 1200 (factor 1.2), realWidth 964,
                // stretches 18 and 18, no insets gives 1.2 + 36 × 0.2 / 964 ≈ 1.2075. The board
                // then grows from 964 to about 1164, the same 200 the group grew. The offset moves
                // by half the difference in front and back growth, signed by mirrorXValue.
                _scaleX = (_modelGroupScaleFactor.x + (frontStretch_X + backStretch_X) * (_modelGroupScaleFactor.x - 1f) / realWidth - ((space_Left + space_Right) * 1f) / realWidth);
                _offsetPosition += new Vector3((frontStretch_X - backStretch_X) * modelGroupCtl.mirrorXValue / 2f * (_modelGroupScaleFactor.x - 1f) / 1000f + ((space_Left - space_Right) * 1f / 2) / 1000f, 0, 0);
            }

        }

        if (!isStretch_Y)
        {
            if (space_Up != 0 || space_Down != 0)
            {
                // A board listed as 底脚板 keeps its height minus both insets and shifts up by
                // space_Down. realHigh 100 with insets of 10 and 10 gives a scale of 0.8.
                if (modelGroupCtl.GetHaveIDModelGroupCtl().boardDic.ContainsKey(ModelClass.BoardDirection.底脚板) && modelGroupCtl.GetHaveIDModelGroupCtl().boardDic[ModelClass.BoardDirection.底脚板].Contains(this))
                {
                    _scaleY = (1f - ((space_Up + space_Down) * 1f) / realHigh);
                    _offsetPosition += new Vector3(0, (frontStretch_Y - backStretch_Y) / 2f * (_modelGroupScaleFactor.y - 1f) / 1000f + (space_Down * 1f / 1) / 1000f, 0);
                }
                else
                {
                    if (realHigh < FCLComm.MaxBoardThickness)
                    {
                        if (Thickness != 0)
                        {
                            _scaleY = (Thickness * 1f) / realHigh;
                        }
                        else
                        {
                            _scaleY = 1;
                        }
                    }
                    else
                    {
                        if (Widthness != 0)
                        {
                            _scaleY = (Widthness * 1f) / realHigh;
                        }
                        else
                        {
                            _scaleY = 1;
                        }
                    }
                    // The shift is the inset difference minus (backStretch_Y - frontStretch_Y)
                    // times the change in scale. With a scale of 1, only the insets count.
                    _offsetPosition += new Vector3(0, (space_Down - space_Up) / 1000f - (backStretch_Y - frontStretch_Y) * (_scaleY - 1) / 1000f, 0);
                }
            }
            else
            {
                if (realHigh < FCLComm.MaxBoardThickness)
                {
                    if (Thickness != 0)
                    {
                        _scaleY = (Thickness * 1f) / realHigh;
                    }
                    else
                    {
                        _scaleY = 1;
                    }
                }
                else
                {
                    if (Widthness != 0)
                    {
                        _scaleY = (Widthness * 1f) / realHigh;
                    }
                    else
                    {
                        _scaleY = 1;
                    }
                }
                _offsetPosition += new Vector3(0, (space_Down - space_Up) / 1000f - (backStretch_Y - frontStretch_Y) * (_scaleY - 1) / 1000f, 0);
            }
        }
        else
        {
            // Same formula as the stretched X axis, using the Y stretches and the up and down
            // insets, signed by mirrorYValue.
            _scaleY = (_modelGroupScaleFactor.y + (frontStretch_Y + backStretch_Y) * (_modelGroupScaleFactor.y - 1f) / realHigh - ((space_Up + space_Down) * 1f) / realHigh);
            _offsetPosition += new Vector3(0, (frontStretch_Y - backStretch_Y) * modelGroupCtl.mirrorYValue / 2f * (_modelGroupScaleFactor.y - 1f) / 1000f + ((space_Down - space_Up) * 1f / 2) / 1000f, 0);
        }

        if (!isStretch_Z)
        {
            if (realThick < FCLComm.MaxBoardThickness)
            {
                if (Thickness != 0)
                {
                    _scaleZ = (Thickness * 1f) / realThick;
                }
                else
                {
                    _scaleZ = 1;
                }
            }
            else
            {
                if (Widthness != 0)
                {
                    _scaleZ = (Widthness * 1f) / realThick;
                }
                else
                {
                    _scaleZ = 1;
                }
            }

            if (space_Front != 0 || space_Back != 0)
            {
                // A board listed as 背板 is only pushed by -space_Back. Other boards check GetLP_Z:
                // those in the front half of the group's zoomed depth move by +space_Front, the
                // rest by the inset difference.
                if (modelGroupCtl.GetHaveIDModelGroupCtl().boardDic.ContainsKey(ModelClass.BoardDirection.背板) && modelGroupCtl.GetHaveIDModelGroupCtl().boardDic[ModelClass.BoardDirection.背板].Contains(this))
                {
                    _offsetPosition += new Vector3(0, 0, -space_Back / 1000f);
                }
                else
                {
                    //前拉靠前  后拉靠后
                    if (GetLP_Z < modelGroupCtl.zoomThick / 2f)
                    {
                        _offsetPosition += new Vector3(0, 0, space_Front / 1000f);
                    }
                    else
                    {
                        _offsetPosition += new Vector3(0, 0, (space_Front - space_Back) / 1000f);
                    }
                }
            }
            else
            {
                // With no front or back inset, this recomputes _scaleZ. It only honours Thickness
                // when realThick is at most MaxBoardThickness; a Widthness scale computed above
                // stays, and otherwise it falls back to 1.
                if (Thickness != 0 && realThick <= FCLComm.MaxBoardThickness)
                {
                    _scaleZ = (Thickness * 1f) / realThick;
                }
                else if (Widthness == 0)
                {
                    _scaleZ = 1;
                }
                _offsetPosition += new Vector3(0, 0, (space_Front - space_Back) / 1000f);
            }
        }
        else
        {
            // Corner column cabinets subtract one depth inset. The left cabinet and unmatched
            // groups subtract space_Back, the right cabinet space_Front, and the middle one none.
            if (modelGroupCtl.GetHaveIDModelGroupCtl().IsCornerColumnArk())//Z是板厚,是子柜体，前后连接调整
            {
                if (modelGroupCtl.GetHaveIDModelGroupCtl().leftModelGroupCtl != null && modelGroupCtl.GetHaveIDModelGroupCtl().leftModelGroupCtl == modelGroupCtl)//如果是左侧柜体
                {
                    _scaleZ = _modelGroupScaleFactor.z + (frontStretch_Z + backStretch_Z) * (_modelGroupScaleFactor.z - 1f) / realThick - ((space_Back) * 1f) / realThick;
                    _offsetPosition += new Vector3(0, 0, (frontStretch_Z - backStretch_Z) / 2f * (_modelGroupScaleFactor.z - 1f) / 1000f + ((0 - space_Back) * 1f / 2) / 1000f);
                }
                else if (modelGroupCtl.GetHaveIDModelGroupCtl().rightModelGroupCtl != null && modelGroupCtl.GetHaveIDModelGroupCtl().rightModelGroupCtl == modelGroupCtl)//如果是右侧柜体
                {
                    _scaleZ = _modelGroupScaleFactor.z + (frontStretch_Z + backStretch_Z) * (_modelGroupScaleFactor.z - 1f) / realThick - ((space_Front) * 1f) / realThick;
                    _offsetPosition += new Vector3(0, 0, (frontStretch_Z - backStretch_Z) / 2f * (_modelGroupScaleFactor.z - 1f) / 1000f + ((space_Front) * 1f / 2) / 1000f);
                }
                else if (modelGroupCtl.GetHaveIDModelGroupCtl().middleModelGroupCtl != null && modelGroupCtl.GetHaveIDModelGroupCtl().middleModelGroupCtl == modelGroupCtl)//如果是中间柜体
                {
                    _scaleZ = _modelGroupScaleFactor.z + (frontStretch_Z + backStretch_Z) * (_modelGroupScaleFactor.z - 1f) / realThick;
                    _offsetPosition += new Vector3(0, 0, (frontStretch_Z - backStretch_Z) / 2f * (_modelGroupScaleFactor.z - 1f) / 1000f);
                }
                else
                {
                    _scaleZ = _modelGroupScaleFactor.z + (frontStretch_Z + backStretch_Z) * (_modelGroupScaleFactor.z - 1f) / realThick - ((space_Back) * 1f) / realThick;
                    _offsetPosition += new Vector3(0, 0, (frontStretch_Z - backStretch_Z) / 2f * (_modelGroupScaleFactor.z - 1f) / 1000f + ((0 - space_Back) * 1f / 2) / 1000f);
                }


            }
            else
            {
                // Ordinary stretched depth uses the same formula as width, with space_Front and
                // space_Back as the insets.
                _scaleZ = _modelGroupScaleFactor.z + (frontStretch_Z + backStretch_Z) * (_modelGroupScaleFactor.z - 1f) / realThick - ((space_Back + space_Front) * 1f) / realThick;
                _offsetPosition += new Vector3(0, 0, (frontStretch_Z - backStretch_Z) / 2f * (_modelGroupScaleFactor.z - 1f) / 1000f + ((space_Front - space_Back) * 1f / 2) / 1000f);//Z是板厚
            }

        }

        Vector3 _scale = TookitClass.GetlocalScale(thisTran, new Vector3(_scaleX, _scaleY, _scaleZ));
        //如果是异形板件，特别对左右侧板处理,左右侧板绕Z轴转动，转动后相关联的调整都要加上旋转角度
        if (diagonalType != ModelClass.DiagonalType.None)
        {
            // Diagonal boards span the hypotenuse of two group dimensions, minus the insets along
            // it, and are rotated by the matching angle; 57.29578 is 180/π. Example for 左右交叉:
            // zoomHigh 400 and zoomThick 300 give a length of 500 and an angle of -atan(400 / 300)
            // ≈ -53.13 degrees, times mirrorYValue.
            float dis = 0;
            float angle = 0;
            switch (diagonalType)
            {
                case ModelClass.DiagonalType.左右交叉:
                    dis = Mathf.Sqrt(Mathf.Pow(modelGroupCtl.zoomHigh, 2) + Mathf.Pow(modelGroupCtl.zoomThick, 2)) - (space_Front + space_Back);
                    angle = -57.29578f * Mathf.Atan((modelGroupCtl.zoomHigh * 1f) / modelGroupCtl.zoomThick) * modelGroupCtl.mirrorYValue;//实际旋转角度
                    _scale.z = dis / realThick;
                    SetLocalRotation(new Vector3(angle, 0, 0));
                    break;
                case ModelClass.DiagonalType.上下交叉:
                    dis = Mathf.Sqrt(Mathf.Pow(modelGroupCtl.zoomWidth, 2) + Mathf.Pow(modelGroupCtl.zoomThick, 2)) - (space_Left + space_Right);
                    angle = -57.29578f * Mathf.Atan((modelGroupCtl.zoomThick * 1f) / modelGroupCtl.zoomWidth) * modelGroupCtl.mirrorXValue;
                    _scale.x = dis / realWidth;
                    SetLocalRotation(new Vector3(0, angle, 0));
                    break;
                case ModelClass.DiagonalType.前后交叉:
                    dis = Mathf.Sqrt(Mathf.Pow(modelGroupCtl.zoomWidth, 2) + Mathf.Pow(modelGroupCtl.zoomHigh, 2)) - (space_Up + space_Down);
                    angle = -57.29578f * Mathf.Atan((modelGroupCtl.zoomWidth * 1f) / modelGroupCtl.zoomHigh) * modelGroupCtl.mirrorXValue * modelGroupCtl.mirrorYValue;
                    _scale.y = dis / realHigh;
                    SetLocalRotation(new Vector3(0, 0, angle));
                    break;
            }
            //变量切割位置
            thisTran.localPosition = new Vector3(defaultLocalPositon.x * _modelGroupScaleFactor.x * modelGroupCtl.mirrorXValue, defaultLocalPositon.y * _modelGroupScaleFactor.y * modelGroupCtl.mirrorYValue, defaultLocalPositon.z * _modelGroupScaleFactor.z) + (thisTran.right * _offsetPosition.x + thisTran.up * _offsetPosition.y + thisTran.forward * _offsetPosition.z);

        }
        else
        {
            // The default position scales with the group and follows its mirror on x and y.
            // Axis-aligned boards add the offset along local axes, while the diagonal branch adds
            // it along the transform's rotated directions.
            thisTran.localPosition = new Vector3(defaultLocalPositon.x * _modelGroupScaleFactor.x * modelGroupCtl.mirrorXValue, defaultLocalPositon.y * _modelGroupScaleFactor.y * modelGroupCtl.mirrorYValue, defaultLocalPositon.z * _modelGroupScaleFactor.z) + _offsetPosition;
        }
        // Sizes are rounded to whole units and made absolute; OnChangeCurrMesh derives the final
        // scale from them.
        zoomWidth = Mathf.Abs(Mathf.RoundToInt(realWidth * _scale.x));
        zoomHigh = Mathf.Abs(Mathf.RoundToInt(realHigh * _scale.y));
        zoomThick = Mathf.Abs(Mathf.RoundToInt(realThick * _scale.z));

        // Scale is stored as absolute values, because mirroring is done by flipping mesh vertices,
        // not by a negative scale.
        thisTran.localScale = new Vector3(Mathf.Abs(_scale.x), Mathf.Abs(_scale.y), Mathf.Abs(_scale.z));
        OnChangeCurrMesh(immediate);
    }

    public void OnChangeCurrMesh(bool immediate, Action CallBack = null)
    {
        // Recomputes the scale from the rounded sizes: zoomWidth 1164 over realWidth 964 gives
        // about 1.2075.
        thisTran.localScale = new Vector3(zoomWidth * 1f / realWidth, zoomHigh * 1f / realHigh, zoomThick * 1f / realThick);
        // The pristine mesh from oldMF replaces any generated or combined mesh, so every rebuild
        // starts from the original geometry.
        if (oldMF != null)
        {
            currMesh = oldMF.mesh;
            currMF.mesh = currMesh;
            meshCollider.sharedMesh = currMesh;
        }
        if (isArrayCopy)
        {
            // Array copies are rebuilt unless all three axes stretch.
            if (!isStretch_X || !isStretch_Y || !isStretch_Z)
            {
                SetArrayCopy(immediate);
            }
        }
        // Once the plate mesh is settled, the CSG target receives the current mesh and the boolean
        // operation runs again. UVs are then refreshed for the final geometry.
        SetCurrMesh(immediate, () =>
        {
            var _booleanCSG = GetComponent<BooleanCSG>();
            if (_booleanCSG != null && _booleanCSG.Target1 != null)
            {
                _booleanCSG.Target1.GetComponent<MeshFilter>().mesh = currMesh;
                _booleanCSG.Execute();
            }
            if (!stretchingTexture) ChangeUV(textureZoomWidth, textureZoomHeight);
        });
    }

    private void SetCurrMesh(bool immediate, Action CallBack = null)
    {
        // With no plate data, an earlier generated mesh is swapped back for the original.
        // Otherwise, a board with a CSG target may get fresh plate data through the group. The
        // callback runs directly in this path, while plate data defers it to CreateCPlateMesh.
        if (string.IsNullOrEmpty(jsonData)&& string.IsNullOrEmpty(jsonData_CSpellPlate))
        {
            //editpanel是由异形板件编辑面板生成数据，区别于拼板生成数据
            if (isEditPanel)
            {
                thisTran.localScale = new Vector3(zoomWidth * 1f / realWidth, zoomHigh * 1f / realHigh, zoomThick * 1f / realThick);
                currMesh = oldMF.mesh;
                currMF.mesh = currMesh;
                meshCollider.sharedMesh = currMesh;
                isEditPanel = false;

            }
            //如果拼版数据和自动拼版数据都没有，则说明本身柜体就是异形板件，自动追加异形数据
            else
            {
                var _booleanCSG = GetComponent<BooleanCSG>();
                if (_booleanCSG != null && _booleanCSG.Target1 != null)
                {
                    ModelGroupCtl _mgc = GetModelGroup();
                    // && binds tighter than ||, so this reads as: a single board in an 外框 group,
                    // or the board FCLComm.GetCanPlateEdit picks. The inner check then still
                    // requires a single board.
                    if (_mgc.componentType == ModelClass.ComponentType.外框 && _mgc.GetMAMGroup(this).Count == 1 || FCLComm.GetCanPlateEdit(_mgc) == this)
                    {
                        if (GetModelGroup().GetMAMGroup(this).Count == 1)
                        {

                            Data.Plate.CPlate _cp = new Data.Plate.CPlate();
                            var _direction = GetBoardDirection();
                            ModelClass.ComponentType componentType = modelGroupCtl.GetHaveIDModelGroupCtl().componentType;
                            Vector3 _size = FCLComm.GetCPlateSize(this, _direction, componentType);
                           
                            _cp.length = Mathf.RoundToInt(_size.x);
                            _cp.width = Mathf.RoundToInt(_size.y);
                            _cp.thickness = Mathf.RoundToInt(_size.z);

                            _mgc.SetCPlate(this, _cp);
                        }//拼柜不用
                    }
                }
            }
            CallBack?.Invoke();
        }
        else
        {
            CreateCPlateMesh(immediate, CallBack);
        }
    }

    private void CreateCPlateMesh(bool immediate, Action CallBack = null)
    {
        // Edit-panel plate data takes precedence over spell-plate data when both are present.
        if (!string.IsNullOrEmpty(jsonData))
        {
            // Killing the pending tween coalesces rapid changes, so only the last request runs,
            // 0.5 seconds after it was made. The final true makes the delay ignore Time.timeScale.
            if (tweenCurrMesh != null)
            {
                tweenCurrMesh.Kill();
            }
            if (immediate)
            {
                JudgeCPlateMesh();
                CallBack?.Invoke();
            }
            else
            {
                tweenCurrMesh = DOVirtual.DelayedCall(0.5f, delegate ()
                {
                    JudgeCPlateMesh();
                    CallBack?.Invoke();

                }, true);
            }
        }
        else if (!string.IsNullOrEmpty(jsonData_CSpellPlate))
        {
            // Spell plates build without the delay; the callback runs once the spell-plate manager
            // finishes initialising.
            JudgeCSpellPlateMesh(CallBack);
        }
    }

    #region 暂时停止一定时间
    private void Delay(float seconds, Action onFinished)
    {
        // While a delay is pending, new requests are dropped rather than queued. The action that
        // does run reads the fields as they are when it fires.
        if (isWait)
        {
            return;
        }
        isWait = true;
        StartCoroutine(DelayCoroutione(seconds, onFinished));
    }


    private bool isWait = false;

    private IEnumerator DelayCoroutione(float seconds, Action onFinished)
    {
        yield return new WaitForSeconds(seconds);
        onFinished();
        isWait = false;
    }
    #endregion

    private void SetArrayCopy(bool immediate = false)
    {
        if (immediate)
        {
            _SetArrayCopy();
        }
        else
        {
            Delay(1, () =>
            {
                _SetArrayCopy();
                // With LessIntervalIsShow off, the renderer hides when any axis with a positive
                // interval has a free span (group zoom minus both stretches) below that interval.
                // Example: zoomWidth 600 with stretches of 18 and 18 leaves 564, under an interval
                // of 600, so the board hides.
                if (!LessIntervalIsShow)
                {
                    if ((intervalV3.x > 0 && modelGroupCtl.zoomWidth - (frontStretch_X + backStretch_X) < intervalV3.x) || (intervalV3.y > 0 && modelGroupCtl.zoomHigh - (frontStretch_Y + backStretch_Y) < intervalV3.y) || (intervalV3.z > 0 && modelGroupCtl.zoomThick - (frontStretch_Z + backStretch_Z) < intervalV3.z))
                    {
                        thisRenderer.enabled = false;
                    }
                    else
                    {
                        thisRenderer.enabled = true;
                    }
                }
                else
                {
                    thisRenderer.enabled = true;
                }
            });
        }
    }

    public void SetOldMF()
    {
        // Runs once per component. It reuses or creates an oldMeshFilter child with a zeroed local
        // transform on the same layer and stores a cloned mesh there; with a CSG target, the
        // target's mesh is cloned instead.
        if (oldMF == null)
        {
            Transform _oMF;
            if ((_oMF = thisTran.Find("oldMeshFilter")) == null)
            {
                _oMF = new GameObject("oldMeshFilter").transform;
                _oMF.SetParent(thisTran);
                _oMF.gameObject.layer = thisTran.gameObject.layer;
                _oMF.transform.localScale = Vector3.one;
                _oMF.transform.localEulerAngles = Vector3.zero;
                _oMF.transform.localPosition = Vector3.zero;
            }
            oldMF = _oMF.gameObject.AddMissingComponent<MeshFilter>();

            //CSG
            var _booleanCSG = GetComponent<BooleanCSG>();
            if (_booleanCSG != null && _booleanCSG.Target1 != null)
            {
                // Instantiate produces a separate mesh, so later edits to the live mesh leave this
                // copy unchanged.
                Mesh cloneMesh = GameObject.Instantiate(_booleanCSG.Target1.GetComponent<MeshFilter>().mesh);
                oldMF.mesh = cloneMesh;
            }
            else
            {
                Mesh cloneMesh = GameObject.Instantiate(thisTran.GetComponent<MeshFilter>().mesh);
                oldMF.mesh = cloneMesh;
            }
        }
    }


    private void _SetArrayCopy()
    {
        SetOldMF();
        Debug.Log("阵列复制！");
        // Free span on each axis: the group's zoomed size minus the parts in front of and behind
        // the board.
        float _zoomW = modelGroupCtl.zoomWidth - (frontStretch_X + backStretch_X);
        float _zoomH = modelGroupCtl.zoomHigh - (frontStretch_Y + backStretch_Y);
        float _zoomT = modelGroupCtl.zoomThick - (frontStretch_Z + backStretch_Z);
        int rowCount = 1;
        int colCount = 1;
        int floorCount = 1;
        float scaleX = 1;
        float scaleY = 1;
        float scaleZ = 1;
        float widthness = intervalV3.x;
        float heightness = intervalV3.y;
        float thickness = intervalV3.z;
        // With a positive gap, count = floor(span / (size + gap)) - 1; without a gap, count =
        // round(span / size). Example: span 1000, size 100 and gap 50 give floor(1000 / 150) - 1 =
        // 5. With no gap and size 300 the count is round(3.33) = 3.
        rowCount = intervalV3.x > 0 ? Mathf.FloorToInt((_zoomW) / (zoomWidth + intervalV3.x)) - 1 : Mathf.RoundToInt((_zoomW) / (zoomWidth + intervalV3.x));
        colCount = intervalV3.y > 0 ? Mathf.FloorToInt((_zoomH) / (zoomHigh + intervalV3.y)) - 1 : Mathf.RoundToInt((_zoomH) / (zoomHigh + intervalV3.y));
        floorCount = intervalV3.z > 0 ? Mathf.FloorToInt((_zoomT) / (zoomThick + intervalV3.z)) - 1 : Mathf.RoundToInt((_zoomT) / (zoomThick + intervalV3.z));
        // Each axis has at least one copy.
        if (rowCount <= 0) rowCount = 1;
        if (colCount <= 0) colCount = 1;
        if (floorCount <= 0) floorCount = 1;
        // Gap mode spreads the leftover space over count + 1 gaps: (1000 - 5 × 100) / 6 ≈ 83.3.
        // Fill mode stretches the copies instead: 1000 / (3 × 300) ≈ 1.11.
        if (intervalV3.x > 0)
            widthness = (_zoomW - zoomWidth * rowCount) / (rowCount + 1);
        else
            scaleX = (_zoomW / (rowCount * zoomWidth));
        if (intervalV3.y > 0)
            heightness = (_zoomH - zoomHigh * colCount) / (colCount + 1);
        else
            scaleY = (_zoomH / (colCount * zoomHigh));
        if (intervalV3.z > 0)
            thickness = (_zoomT - zoomThick * floorCount) / (floorCount + 1);
        else
            scaleZ = (_zoomT / (floorCount * zoomThick));
        List<Transform> _destroyTrans = new List<Transform>();
        List<MeshFilter> _destroyMFs = new List<MeshFilter>();
        for (int row = 1; row <= rowCount; row++)
        {
            for (int col = 1; col <= colCount; col++)
            {
                for (int floor = 1; floor <= floorCount; floor++)
                {
                    if (thisTran == null) return;
                    // Copies are named by concatenating row, column and floor, so the next pass
                    // finds and reuses them.
                    string name = row + col.ToString() + floor.ToString();
                    Transform _thisBoard = thisTran.Find(name);
                    if (_thisBoard == null)
                    {
                        _thisBoard = new GameObject(row + col.ToString() + floor.ToString()).transform;
                        _thisBoard.SetParent(thisTran);
                    }
                    _thisBoard.localEulerAngles = Vector3.zero;
                    _thisBoard.localScale = Vector3.one;
                    float posX = 0;
                    // Each copy's centre is measured from the span's start and then shifted to
                    // centre the span. With size 100, gap 83.3 and span 1000, row 1 sits at (183.3
                    // - 50 - 500) / 1000 ≈ -0.367. A single copy on an axis stays at 0.
                    if (rowCount > 1)
                    {
                        if (intervalV3.x > 0)
                        {
                            posX = ((row * (zoomWidth + widthness) - zoomWidth / 2f) - _zoomW / 2) / 1000;
                        }
                        else
                        {
                            posX = ((row * zoomWidth * scaleX - zoomWidth * scaleX / 2) - _zoomW / 2) / 1000;
                        }
                    }
                    float posY = 0;
                    if (colCount > 1)
                    {
                        if (intervalV3.y > 0)
                        {
                            posY = ((col * (zoomHigh + heightness) - zoomHigh / 2f) - _zoomH / 2) / 1000;
                        }
                        else
                        {
                            posY = ((col * zoomHigh * scaleY - zoomHigh * scaleY / 2) - _zoomH / 2) / 1000;
                        }
                    }
                    float posZ = 0;
                    if (floorCount > 1)
                    {
                        if (intervalV3.z > 0)
                        {
                            posZ = ((floor * (zoomThick + thickness) - zoomThick / 2f) - _zoomT / 2) / 1000;
                        }
                        else
                        {
                            posZ = ((floor * zoomThick * scaleZ - zoomThick * scaleZ / 2) - _zoomT / 2) / 1000;
                        }
                    }
                    _thisBoard.localPosition = new Vector3(posX, posY, posZ);
                    // Stretched axes use the fill factor alone; fixed axes multiply it by this
                    // transform's current scale.
                    _thisBoard.localScale = new Vector3(isStretch_X ? scaleX : (thisTran.localScale.x * scaleX), isStretch_Y ? scaleY : (thisTran.localScale.y * scaleY), isStretch_Z ? scaleZ : (thisTran.localScale.z * scaleZ));

                    MeshFilter _currMF = _thisBoard.gameObject.AddMissingComponent<MeshFilter>();
                    _currMF.mesh = oldMF.mesh;
                    // Each copy's UVs are shifted by its position, so neighbouring copies sample
                    // different parts of the texture.
                    Vector2[] _newUV = _currMF.mesh.uv;
                    for (int i = 0; i < _newUV.Length; i++)
                    {
                        _newUV[i] += new Vector2(posX, posY);
                    }

                    _currMF.mesh.uv = _newUV;

                    _destroyMFs.Add(_currMF);
                    _destroyTrans.Add(_thisBoard);
                }
            }
        }
        // Copies are merged into one mesh in this transform's local space. 32-bit indices allow
        // more than 65535 vertices after merging. The child objects are then destroyed, and the
        // merged mesh also becomes the collider mesh.
        CombineInstance[] combine = new CombineInstance[_destroyMFs.Count];
        for (int i = 0; i < _destroyMFs.Count; i++)
        {
            combine[i].mesh = _destroyMFs[i].sharedMesh;
            combine[i].transform = thisTran.worldToLocalMatrix * _destroyMFs[i].transform.localToWorldMatrix;
        }

        Mesh _targetMesh = new Mesh();
        _targetMesh.indexFormat = UnityEngine.Rendering.IndexFormat.UInt32;

        _targetMesh.CombineMeshes(combine);
        currMF.sharedMesh = _targetMesh;

        ZalreRen.UITools.DestroyList(ref _destroyTrans);
        meshCollider.sharedMesh = _targetMesh;
        currMesh = currMF.mesh;
    }
    #endregion

    #region 控制板件选中状态，显示（半透明）或隐藏（全透明）

    /// <summary>
    /// 隐藏与显示板材
    /// </summary>
    /// <param name="isHide"></param>
    public void ChangeState(bool isSelect)
    {
        // Selecting applies the property block; deselecting clears it, so the shared material's
        // own values show again.
        IsSelect = isSelect;
        if (thisRenderer != null && thisRenderer.sharedMaterial != null)
        {
            if (isSelect)
            {
                thisRenderer.SetPropertyBlock(propertyBlock);
            }
            else
            {
                thisRenderer.SetPropertyBlock(null);
            }
        }

        SelectState(isSelect);
    }

    /// <summary>
    /// 正常状态和选中状态更换
    /// </summary>
    /// <param name="isState"></param>
    private void SelectState(bool isState)
    {
        // Kill(true) completes each running tween before killing it, so no pulse from the previous
        // state keeps running.
        if (tweens.Count > 0)
        {
            for (int i = 0; i < tweens.Count; i++)
            {
                tweens[i].Kill(true);
            }
            tweens.Clear();
        }
        if (this == null || thisRenderer == null) return;
        var _material = thisRenderer.sharedMaterial;

        if (_material == null)
        {
            return;
        }
        // Only materials with an _EmissionColor property get the pulse. The yoyo tween loops
        // without end at 0.7 seconds per leg, writing white times
        // MaterialManager.Instance.SelectFloat into the block on each update, until the next
        // SelectState kills it.
        if(_material.HasProperty("_EmissionColor"))
        if (isState)
        {
            _material.EnableKeyword("_EMISSION");
            var _tween = DOVirtual.Float(0, 0.25f, 0.7f, f =>
            {
                if (_material != null)
                {
                    propertyBlock.SetColor("_EmissionColor", Color.white * MaterialManager.Instance.SelectFloat);
                    thisRenderer.SetPropertyBlock(propertyBlock);
                }
            }).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InQuad);
            tweens.Add(_tween);
        }
    }
    #endregion

    #region 颜色更换
    public void ChangColor(Color _color)
    {
        if (thisRenderer == null) return;
        // renderer.materials gives per-renderer copies, so this tint does not spread to other
        // boards sharing the material. Each material keeps its own alpha, and the loop stops at
        // the first null slot.
        Material[] _mats = thisRenderer.materials;

        for (int i = 0; i < _mats.Length; i++)
        {
            if (_mats[i] == null)
            {
                return;
            }
            _color.a = _mats[i].color.a;
            _mats[i].color = _color;
        }
    }

    #endregion

    #region 透明
    /// <summary>
    /// 透明度
    /// </summary>
    /// <param name="opacity"></param>
    /// <param name="hideKeepTransparent"></param>
    public void Fade(float opacity = 0.5f, bool hideKeepTransparent = false)
    {
        // Opacity of 0.9999 or more counts as fully shown: the collider comes back first and then
        // the material is reset. Lower values make the material transparent and then hide.
        // hideKeepTransparent skips the material change both ways, so only the collider and
        // IsHided flip.
        if (opacity >= 0.9999f)
        {
            Hide(false);
            if (!hideKeepTransparent)
            {
                Transparent(opacity);
            }
        }
        else
        {
            if (!hideKeepTransparent)
            {
                Transparent(opacity);
            }
            Hide(true);
        }
    }

    public void Transparent(float alpha)
    {
        // Below 0.99 the shared transparent material replaces the first slot; otherwise the pooled
        // material and texture are rebuilt from materialName and _textureID. Fade(0.995) therefore
        // reaches this method as a restore while Fade still hides the collider.
        Material[] _mats = thisRenderer.sharedMaterials;
        foreach (Material item in _mats)
        {
            var _ = item.color;
            if (alpha < 0.99f)
            {
                IsTransparened = true;
                thisRenderer.sharedMaterial = MaterialManager.Instance.transparentMaterial;
            }
            else
            {
                IsTransparened = false;
                InitMaterial(materialName);
                InitTexture(_textureID);
            }
        }


    }
    #endregion

    #region 隐藏模型
    /// <summary>
    /// 隐藏、恢复模型
    /// </summary>
    /// <param name="isHide"></param>
    public void Hide(bool isHide)
    {
        // Only the collider and IsHided change. The renderer is left as it is, so what shows
        // depends on the material.
        meshCollider.enabled = !isHide;
        IsHided = isHide;
    }

    #endregion

    #region 贴图
    public void InitTexture(long id = 0L)
    {
        if (!canChangeTexture) return;
        // Without an explicit id, an id is looked up from the material name only when the material
        // has no main texture yet; otherwise the stored _textureID is kept.
        if (id == 0)
        {
            if (thisRenderer.sharedMaterial.mainTexture == null)
            {
                _textureID = ConfigDataManger.Instance.GetMaterialTextureID(thisRenderer.sharedMaterial.name);
            }
        }
        else
        {
            _textureID = id;
        }
        if (_textureID == 0)
        {
            Debug.Log("textureID is NUll!" + thisRenderer.sharedMaterial.name);
            return;
        }
        // If the id has no local component, it retries with the id mapped from the material name,
        // and gives up when that also finds nothing.
        textureBase = ConfigDataManger.Instance.GetLocalComponentDicForID(_textureID);
        if (textureBase == null)
        {
            _textureID = ConfigDataManger.Instance.GetMaterialTextureID(thisRenderer.sharedMaterial.name);
            textureBase = ConfigDataManger.Instance.GetLocalComponentDicForID(_textureID);

            if (textureBase == null)
            {
                return;
            }
        }
        // Texture loading is asynchronous; ChangeTextures applies the first result in the
        // callback.
        MaterialManager.Instance.GetTexture2D(textureBase.id, tex =>
        {
            if (tex != null && tex.Count > 0)
            {
                ChangeTextures(tex[0], textureBase);
            }
        });
    }

    #endregion

    #region 贴图处理
    /* 1. 确定对应关系
     * 2. 确定对应关系后：
     *   a. 宽度关系确定USE轴。 
     *   b. USE轴方向UV = 1/模型长度。 
     *   c. 垂直UES的方向满足： (1/缩放比) * 1/模型长度 = 垂直UES方向UV。
     *   
     */

    /// <summary>
    /// 按贴图尺寸修改UV
    /// </summary>
    /// <param name="width"></param>
    /// <param name="height"></param>
    public void ChangeUV(int width, int height)
    {
        try
        {
            if (!canChangeTexture) return;

            // realUV is sized from the mesh's current UVs, so a mesh without UVs yields an empty
            // array and nothing is written.
            realUV = new Vector2[currMesh.uv.Length];
            // A manual zoom replaces the texture size only when both axes are set. At 90 or 270
            // degrees the two are swapped, so the zoom follows the rotated texture.
            if (UV_ZoomX > 0 && UV_ZoomY > 0)
            {
                if (CurrUVDegree % 180 == 90)
                {
                    OnlyChangeUVSize(currMesh, UV_ZoomY, UV_ZoomX, ref realUV);
                }
                else
                {
                    OnlyChangeUVSize(currMesh, UV_ZoomX, UV_ZoomY, ref realUV);
                }
            }
            else
            {
                OnlyChangeUVSize(currMesh, width, height, ref realUV);
            }

            if (thisRenderer != null &&thisRenderer.sharedMaterial != null)
                thisRenderer.sharedMaterial.mainTexture = thisRenderer.sharedMaterial.mainTexture;

            currMesh.uv = realUV;
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }

    /// <summary>
    /// 设置默认纹理方向（未旋转）：纹理以长边方向为准
    /// </summary>
    private void SetDefaultUVDegree()
    {
        //物体本身的长
        defaultUVDegree = new Vector3(realWidth, realHigh, realThick);
        // Only the largest component of the vector matters, so unit vectors force a direction:
        // (1,0,0) gives 90 degrees in DefaultDegreeValue and (0,1,0) gives 0. Without a group, the
        // board's own sizes decide: 2400 × 600 × 18 gives 90.
        if (modelGroupCtl != null)
        {
            ModelGroupCtl _mgc = modelGroupCtl.GetHaveIDModelGroupCtl();
            //非板件应该是长边为准:柜体和门
            switch (_mgc.componentType)
            {
                // 外抽 keeps the board's own sizes.
                case ModelClass.ComponentType.外抽:
                    break;
                case ModelClass.ComponentType.横板:
                    defaultUVDegree = new Vector3(1, 0, 0);
                    break;
                case ModelClass.ComponentType.竖板:
                case ModelClass.ComponentType.平竖:
                    defaultUVDegree = new Vector3(0, 1, 0);
                    break;
                case ModelClass.ComponentType.套装门:
                case ModelClass.ComponentType.窗户:
                    defaultUVDegree = new Vector3(0, 1, 0);
                    break;
                //门及组件：长边为主旋转 例如门扇，例如床品组件抽面
                case ModelClass.ComponentType.平开门:
                case ModelClass.ComponentType.移门:
                case ModelClass.ComponentType.抽面:
                case ModelClass.ComponentType.护墙板:
                case ModelClass.ComponentType.门扇:
                case ModelClass.ComponentType.门楣:
                    // These types use the whole group's sizes, so every board in such a group
                    // follows the group's longest side.
                    defaultUVDegree = new Vector3(_mgc.realWidth, _mgc.realHigh, _mgc.realThick);
                    break;
                //柜体及组件：短边为主，去掉板式家具-横板情形【顶底挡框】
                case ModelClass.ComponentType.叉框:
                case ModelClass.ComponentType.外框:
                    // Frame boards listed as 底板, 顶板, 底脚板, 前拉条, 后拉条1 or 后拉条2 are forced to x. Other
                    // frame boards keep their own sizes.
                    if (_mgc.boardDic.ContainsKey(ModelClass.BoardDirection.底板) && _mgc.boardDic[ModelClass.BoardDirection.底板].Contains(this) ||
                    _mgc.boardDic.ContainsKey(ModelClass.BoardDirection.顶板) && _mgc.boardDic[ModelClass.BoardDirection.顶板].Contains(this) ||
                    _mgc.boardDic.ContainsKey(ModelClass.BoardDirection.底脚板) && _mgc.boardDic[ModelClass.BoardDirection.底脚板].Contains(this) ||
                    _mgc.boardDic.ContainsKey(ModelClass.BoardDirection.前拉条) && _mgc.boardDic[ModelClass.BoardDirection.前拉条].Contains(this) ||
                    _mgc.boardDic.ContainsKey(ModelClass.BoardDirection.后拉条1) && _mgc.boardDic[ModelClass.BoardDirection.后拉条1].Contains(this) ||
                    _mgc.boardDic.ContainsKey(ModelClass.BoardDirection.后拉条2) && _mgc.boardDic[ModelClass.BoardDirection.后拉条2].Contains(this))
                    {
                        defaultUVDegree = new Vector3(1, 0, 0);
                    }
                    break;
            }
        }

    }

    /* 提供UV赋值函数（修改uv） 
     * 需要mesh、源uv、目标uv来进行赋值。
     */


    /// <summary>
    /// 修改贴图UV方向
    /// </summary>
    /// <param name="mesh"></param>
    /// <param name="width"></param>
    /// <param name="height"></param>
    /// <param name="uv_New"></param>
    private void OnlyChangeUVSize(Mesh mesh, int width, int height, ref Vector2[] uv_New)
    {
        // Projects each vertex onto the plane of its dominant normal axis, meaning a component
        // above 0.5. Z-facing faces use x and y, X-facing faces z and y, and Y-facing faces x and
        // z. The position is measured from the offset start point, multiplied by lossyScale,
        // rotated by CurrUVDegree about the origin, then divided by the repeat size over 1000.
        // Example: 0.5 units from the start at scale 1 with width 1000 gives u = 0.5.
        Vector3[] vertices = mesh.vertices;
        Vector3[] normals = mesh.normals;
        Vector3 _m_Scale = thisTran.lossyScale;

        // UV_Offset is divided by lossyScale because the start point is in mesh units and the
        // difference is multiplied by the scale again below.
        Vector3 _startPoint = UVStartPoint + new Vector3(UV_Offset.Get().x / _m_Scale.x, UV_Offset.Get().y / _m_Scale.y, UV_Offset.Get().z / _m_Scale.z);

        // Vertices and normals are indexed in step with the UV array.
        for (int i = 0; i < uv_New.Length; i++)
        {
            Vector3 normal = normals[i].normalized;
            if (Mathf.Abs(normal.z) > 0.5f)
            {
                Vector2 _uvPostionOffset = GeometryHelper.RotateByAngel(new Vector2((vertices[i].x - _startPoint.x) * _m_Scale.x, (vertices[i].y - _startPoint.y) * _m_Scale.y), new Vector2(0, 0), CurrUVDegree);
                uv_New[i] = new Vector2(_uvPostionOffset.x * 1000 / width, _uvPostionOffset.y * 1000 / height);
            }
            else if (Mathf.Abs(normal.x) > 0.5f)
            {
                Vector2 _uvPostionOffset = GeometryHelper.RotateByAngel(new Vector2((vertices[i].z - _startPoint.z) * _m_Scale.z, (vertices[i].y - _startPoint.y) * _m_Scale.y), new Vector2(0, 0), CurrUVDegree);
                uv_New[i] = new Vector2(_uvPostionOffset.x * 1000 / width, _uvPostionOffset.y * 1000 / height);
            }
            else if (Mathf.Abs(normal.y) > 0.5f)
            {
                Vector2 _uvPostionOffset = GeometryHelper.RotateByAngel(new Vector2((vertices[i].x - _startPoint.x) * _m_Scale.x, (vertices[i].z - _startPoint.z) * _m_Scale.z), new Vector2(0, 0), CurrUVDegree);
                uv_New[i] = new Vector2(_uvPostionOffset.x * 1000 / width, _uvPostionOffset.y * 1000 / height);
            }
            else
            {
                // Vertices with no dominant axis keep the zero UV of the fresh array.
                Debug.Log("NNNN");
            }
        }
    }
    /// <summary>
    /// 修改UV旋转，目前只有90的整数倍
    /// </summary>
    /// <param name="srt"></param>
    /// <param name="width"></param>
    /// <param name="height"></param>
    /// <param name="degree"></param>
    /// <param name="dst"></param>
    /// <returns></returns>
    private bool UVRotate(Vector2 srt, int width, int height, float degree, ref Vector2 dst)
    {
        bool _isChange = false;
        // Converts the point to texture units by multiplying by width and height, rotates it,
        // multiplies by lossyScale and converts back. Example: 90 degrees, point (1, 0), equal
        // width and height, scale 1 gives about (0, 1).
        float num = degree * Mathf.PI / 180;
        dst.x = ((Mathf.Cos(num) * (srt.x * width) - Mathf.Sin(num) * (srt.y * height)) * lossyScale.x) / width;
        dst.y = ((Mathf.Sin(num) * (srt.x * width) + Mathf.Cos(num) * (srt.y * height)) * lossyScale.y) / height;
        return _isChange;
    }
    /// <summary>
    /// 智能包覆，会根据当前拉伸状态修改UV
    /// </summary>
    /// <param name="oldUV"></param>
    /// <param name="uv_New"></param>
    private void UVSmart(Vector2[] oldUV, int width, int height, ref Vector2[] uv_New)
    {
        for (int i = 0; i < uv_New.Length; i++)
        {
            // Treats oldUV as positions relative to the first vertex, converted to texture units;
            // the u axis is negated.
            uv_New[i].x = -(oldUV[i].x - currMesh.vertices[0].x) * lossyScale.x * 1000 / width;
            uv_New[i].y = (oldUV[i].y - currMesh.vertices[0].y) * lossyScale.y * 1000 / height;
        }
    }
    #endregion

    #region 镜像

    public void SetMirrorY(bool isInit = false)
    {
        // The board's position in the group is flipped first. During init only the mesh is
        // mirrored and rescaled; the insets and plate data are left as they are.
        Vector3 _oldVector3 = base.transform.localPosition;
        base.transform.localPosition = new Vector3(_oldVector3.x, -_oldVector3.y, _oldVector3.z);
        if (isInit)
        {
            if (!isArrayCopy)
            {
                SetMeshMirrorY();
                OnChangeScale(Vector3.one, true);
            }
            return;
        }

        // XOR swap of space_Up and space_Down without a temporary: starting from 5 and 3, the
        // steps give 6, then 5, then 3.
        space_Up = space_Up ^ space_Down;
        space_Down = space_Up ^ space_Down;
        space_Up = space_Up ^ space_Down;

        if (!String.IsNullOrEmpty(jsonData))
        {
            FCLComm.SetCPlateMirrorY(this);
        }

        // The spell plate mirrors itself, and its data is stored back through SetCSpellPlate,
        // which also rescales.
        if (!String.IsNullOrEmpty(jsonData_CSpellPlate) && spellPlateMng != null)
        {
            spellPlateMng.MirrorY();
            SetCSpellPlate(spellPlateMng.info.data);
          
        }

        // Array copies skip the mesh flip here.
        if (!isArrayCopy)
        {
            SetMeshMirrorY();
            OnChangeScale(Vector3.one, true);
        }
    }


    private void SetMeshMirrorY()
    {
        // Negating one axis turns the mesh inside out, so the triangle list is reversed to restore
        // each triangle's facing. Normals and tangents are then recalculated.
        currMesh.vertices = GenerateVertices(currMesh.vertices, MirrorDir.Y);
        currMesh.triangles = GenerateTriangles(currMesh.triangles);
        currMesh.RecalculateBounds();
        currMesh.RecalculateNormals();
        currMesh.RecalculateTangents();

        currMF.sharedMesh = currMesh;
        meshCollider.sharedMesh = currMesh;

        if (isArrayCopy)
        {
            if (!isStretch_X || !isStretch_Y || !isStretch_Z)
            {
                SetArrayCopy(true);
            }
        }

        Transform _oldMesh;
        // A child named MeshFilter, if present, receives the mirrored mesh on both its filter and
        // its collider.
        if ((_oldMesh = thisTran.Find("MeshFilter"))  != null)
        {
            _oldMesh.gameObject.AddMissingComponent<MeshFilter>().sharedMesh = currMesh;
            _oldMesh.gameObject.AddMissingComponent<MeshCollider>().sharedMesh = currMesh;
        }
    }


    public void SetMirrorX(bool isInit = false)
    {
        Vector3 _oldVector3 = base.transform.localPosition;
        base.transform.localPosition = new Vector3(-_oldVector3.x, _oldVector3.y, _oldVector3.z);

        if (isInit)
        {
            if (!isArrayCopy)
            {
                SetMeshMirrorX();
                OnChangeScale(Vector3.one, true);
            }
            return;
        }

        // Same XOR swap for the left and right insets.
        space_Left = space_Left ^ space_Right;
        space_Right = space_Left ^ space_Right;
        space_Left = space_Left ^ space_Right;

        if (!String.IsNullOrEmpty(jsonData))
        {
            Debug.Log("镜像异形板件+" + name);
            FCLComm.SetCPlateMirrorX(this);
        }

        if (!String.IsNullOrEmpty(jsonData_CSpellPlate) && spellPlateMng != null)
        {
            spellPlateMng.MirrorX();
            SetCSpellPlate(spellPlateMng.info.data);
           
        }
        if (!isArrayCopy)
        {
            SetMeshMirrorX();
            OnChangeScale(Vector3.one, true);
        }
    }

    private void SetMeshMirrorX()
    {
        currMesh.vertices = GenerateVertices(currMesh.vertices, MirrorDir.X);
        currMesh.triangles = GenerateTriangles(currMesh.triangles);
        currMesh.RecalculateBounds();
        currMesh.RecalculateNormals();
        currMesh.RecalculateTangents();

        currMF.sharedMesh = currMesh;
        meshCollider.sharedMesh = currMesh;

        if (isArrayCopy)
        {
            if (!isStretch_X || !isStretch_Y || !isStretch_Z)
            {
                SetArrayCopy(true);
            }
        }

        Transform _oldMesh;
        if ((_oldMesh = thisTran.Find("MeshFilter")) != null)
        {
            _oldMesh.gameObject.AddMissingComponent<MeshFilter>().sharedMesh = currMesh;
            _oldMesh.gameObject.AddMissingComponent<MeshCollider>().sharedMesh = currMesh;
        }
    }


    private enum MirrorDir
    {
        X,
        Y,
        Z
    }
    private Vector3[] GenerateVertices(Vector3[] backVertices,MirrorDir m_mirrorDir)
    {
        // Changes the given array in place and returns it. Mesh.vertices returns a copy, so the
        // mesh itself changes only when the result is assigned back.
        Vector3[] m_Vertices = backVertices;
        switch (m_mirrorDir)
        {
            case MirrorDir.X:
                for (int i = 0; i <= m_Vertices.Length - 1; i++)
                {
                    m_Vertices[i].x = m_Vertices[i].x * -1;
                }
                break;
            case MirrorDir.Y:
                for (int i = 0; i <= m_Vertices.Length - 1; i++)
                {
                    m_Vertices[i].y = m_Vertices[i].y * -1;
                }
                break;
            case MirrorDir.Z:
                for (int i = 0; i <= m_Vertices.Length - 1; i++)
                {
                    m_Vertices[i].z = m_Vertices[i].z * -1;
                }
                break;
        }
        return m_Vertices;
    }
    private int[] GenerateTriangles(int[] backTriangles)
    {
        // Reversing the whole index array reverses each triangle: [a, b, c, d, e, f] becomes [f,
        // e, d, c, b, a], i.e. the triangles (f, e, d) and (c, b, a).
        int[] Triangle = new int[backTriangles.Length];
        for (int i = 0; i < Triangle.Length; i++)
        {
            Triangle[Triangle.Length - i - 1] = backTriangles[i];
        }
        return Triangle;
    }
    #endregion

    #region 启用异形面板，包括拼版
    public void CurveModel(Action<List<MeshFilter>> action_curve)
    {
        // The callback receives a list holding only this board's filter. Boards with a
        // SpellPlateAreaMng are routed through CurveSpellPlateAreaMng; otherwise the callback runs
        // directly.
        if (action_curve == null || currMF == null)
            return;
        List<MeshFilter> meshs = new List<MeshFilter>() { currMF };
        if (CurveSpellPlateAreaMng(action_curve, meshs))
            return;
        action_curve(meshs);
    }

    /// <summary>
    /// 拼柜管理器
    /// </summary>
    /// <param name="action_curve"></param>
    /// <param name="meshs"></param>
    /// <returns></returns>
    bool CurveSpellPlateAreaMng(Action<List<MeshFilter>> action_curve, List<MeshFilter> meshs)
    {
        if (action_curve == null || meshs == null || meshs.Count == 0)
            return false;

        SpellPlateAreaMng _spam = GetComponent<SpellPlateAreaMng>();
        if (_spam == null)
            return false;

        // With the spell door open, the callback runs between closing the door and playing it open
        // again.
        if (_spam.GetSpellDoorOpenState())
        {
            _spam.CloseDoor();
            action_curve(meshs);
            _spam.PlayOpenDoor(null, null, 1);
        }
        else
        {
            action_curve(meshs);
        }
        return true;
    }


    #endregion



    /// <summary>
    /// 是否和灯光连接
    /// </summary>
    /// <returns></returns>
    public bool IsLightEffect()
    {
        ModelGroupCtl _mgc = GetModelGroup();
        if (_mgc == null)
            return false;
        LightEffectBase _lightEffects = _mgc.gameObject.GetComponent<LightEffectBase>();
        if (_lightEffects == null)
            return false;
        // True when any light entry on the group's LightEffectBase references this exact board.
        foreach (var _lightData in _lightEffects.lightDatas)
        {
            if (_lightData.mam == this)
                return true;
        }
        return false;
    }
}
