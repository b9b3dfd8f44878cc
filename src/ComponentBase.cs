/*
 * Base component for a model root that keeps its design sizes, its current sizes and per-axis
 * stretch flags, and wraps its Transform for position, rotation and visibility changes. Awake runs
 * Init, which records the starting local position, resets non-positive design sizes to 100, 100
 * and 10, copies them into the current sizes and applies isShow. The size and scale getters derive
 * from these fields, and the position setters keep defaultLocalPositon in step with every move.
 * Showing or hiding also updates child ModelAttrModifier objects and an optional mutually
 * exclusive object.
 */
using System.Collections.Generic;
using UnityEngine;
using CommFun;
using BelraDor;
using UnityEngine.UI;

/// <summary>
/// 模型基类
/// </summary>
public class ComponentBase : MonoBehaviour
{
    [Header("用于可以设置锚点的定位或者拉伸")]
    public bool useMTransform =false;
    [SerializeField]
    private ModelClass.MTransform mTransform;
    public ModelClass.MTransform MTransform
    {
        // Creates an empty MTransform on first read when none is serialized, so the getter does
        // not return null.
        get
        {
            if (mTransform == null)
            {
                mTransform = new ModelClass.MTransform();
            }

            return mTransform;
        }
        set
        {
            mTransform = value;
        }
    }
    /// <summary>
    /// Design size per axis. Init replaces zero or negative values, so right after Init GetScale
    /// has no zero divisor.
    /// </summary>
    public int realWidth = 100;
    public int realHigh = 100;
    public int realThick = 10;

    public int zoomWidth;
    public int zoomHigh;
    public int zoomThick;
    /// <summary>
    /// 通过编辑边框缩放的值
    /// </summary>
    [HideInInspector]
    public Vector3 lossyScale=Vector3.one;

    [Header("是否允许X，Y，Z轴向的拉伸")]
    public bool isStretch_X = false;
    public bool isStretch_Y = false;
    public bool isStretch_Z = false;
    [HideInInspector]
    public Vector3Int zoomStretch = Vector3Int.zero;

    /// <summary>
    /// Uses the current thickness only when the Z axis may stretch. With realThick 10 and zoomThick
    /// 25 it returns 10 unless isStretch_Z is set.
    /// </summary>
    public int GetThick
    {
        get
        {
            return isStretch_Z ? zoomThick : realThick;
        }
    }

    /// <summary>
    /// 
    /// 默认的世界大小的相对大小
    /// 比如场景都有缩放的情况，需要提供物体本身的大小
    /// </summary>
    public List<Vector3> fixedSizes = new List<Vector3>();
    [Header("在父物体放大一倍后前后的物体不缩放会留下的空隙为多少")]
    public int frontStretch_X = 0;
    public int backStretch_X = 0;
    public int frontStretch_Y = 0;
    public int backStretch_Y = 0;
    public int frontStretch_Z = 0;
    public int backStretch_Z = 0;
    /// <summary>
    /// 模型显示状态
    /// </summary>
    public bool isShow = true;
    [HideInInspector]
    private Transform _thisTran;
    /// <summary>
    /// 当前模型的transform
    /// </summary>
    public Transform thisTran
    {
        // Caches transform on first read. The this != null test uses Unity's overloaded check, so
        // a destroyed component yields null instead of throwing.
        get
        {
            if (_thisTran == null)
            {
                if (this != null)
                {
                    _thisTran = this.transform;
                }
                else
                {
                    _thisTran = null;
                }

            }
            return _thisTran;
        }
    }
    private string prefix;
    public string Prefix
    {
        // Caches the first piece GetListForStrSpace returns for the object name split on '_' and
        // '-'. An empty result is not cached and is worked out again on the next read, and a later
        // rename is not picked up.
        get
        {
            if (string.IsNullOrEmpty(prefix))
            {
                prefix = CommFun.CommFuns.GetListForStrSpace(name, '_', '-')[0];


            }
            return prefix;
        }
    }
    /// <summary>
    /// 模型根节点初始位置
    /// </summary>
    [HideInInspector]
    public Vector3 defaultLocalPositon;
    /// <summary>
    /// 所属模型组的属性
    /// </summary>
    [HideInInspector]
    private ModelGroupCtl _modelGroupCtl;
    public ModelGroupCtl modelGroupCtl
    {
        // GetComponentInParent checks this object first, then its ancestors. A null result is not
        // cached, so the search repeats on each read until a controller is found or one is
        // assigned.
        get
        {
            if (_modelGroupCtl == null)
            {
                _modelGroupCtl = this.gameObject.GetComponentInParent<ModelGroupCtl>();
            }
            return _modelGroupCtl;
        }
        set
        {
            _modelGroupCtl = value;
        }
    }

    /// <summary>
    /// 墙不能重叠，因为生成墙体使用独立方式生成
    /// </summary>
    public bool isFixed;

    public virtual void Awake()
    {
        Init();
    }
    //这个判断包括了墙的材质组
    public ModelGroupCtl GetModelGroup(bool haveID = true)
    {
        // With haveID false, the nearest controller is returned as is; otherwise the getter asks
        // that controller's GetHaveIDModelGroupCtl, and returns null when there is no controller.
        if (!haveID)
            return modelGroupCtl;

        return modelGroupCtl?.GetHaveIDModelGroupCtl(null);
    }
    public Vector3Int GetRealSize
    {
        get
        {
            return new Vector3Int(realWidth,realHigh,realThick);
        }
    }
    public virtual Vector3 GetSize
    {
        get
        {
            return new Vector3(zoomWidth, zoomHigh, zoomThick);
        }
    }
    public Vector3 GetScale
    {
        get
        {
            // Ratio of current size to design size per axis; for example, zoomWidth 250 over
            // realWidth 100 gives 2.5.
            return new Vector3(zoomWidth*1f/ realWidth, zoomHigh*1f / realHigh, zoomThick * 1f / realThick);
        }
    }

    public int GetLP_X
    {
        get
        {
            // Local X times 1000, rounded to the nearest int, so 0.1234 gives 123. Y and Z work
            // the same way, while GetP and GetLP scale by 1000 without rounding.
            return Mathf.RoundToInt(thisTran.localPosition.x * 1000);
        }
    }
    public int GetLP_Y
    {
        get
        {
            return Mathf.RoundToInt(thisTran.localPosition.y * 1000);
        }
    }
    public int GetLP_Z
    {
        get
        {
            return Mathf.RoundToInt(thisTran.localPosition.z * 1000);
        }
    }
    public Vector3 GetP
    {
        get
        {
            return thisTran.position*1000;
        }
    }
    public Vector3 GetLP
    {
        get
        {
            return thisTran.localPosition*1000;
        }
    }
    public bool ISSameDirection(Transform target)
    {
        if (target == null)
        {
            return false;
        }
        // Unity's Vector3 == counts vectors as equal when their difference is tiny, so both axes
        // match within float rounding rather than exactly.
        if (thisTran.forward == target.forward && thisTran.up == target.up)
        {
            return true;
        }
        return false;
    }
    public bool IsVertical_Y
    {
        get
        {
            if (thisTran.parent == null) return false;
            // Angles in degrees between the parent's axes and the object's own forward and right
            // axes; the result is true only when both exceed 89, so both axes lie close to
            // perpendicular to the parent's. Without a parent the result is false.
            float forwardAngle = Mathf.Acos(Vector3.Dot(thisTran.parent.forward, thisTran.forward)) * Mathf.Rad2Deg;
            float rightAngle = Mathf.Acos(Vector3.Dot(thisTran.parent.right, thisTran.right)) * Mathf.Rad2Deg;
            return (forwardAngle > 89) && (rightAngle > 89);
        }
    }
    public bool IsVertical_Z
    {
        get
        {
            if (thisTran.parent == null) return false;
            // Same test as IsVertical_Y, applied to the up and right axes.
            float upAngle = Mathf.Acos(Vector3.Dot(thisTran.parent.up, thisTran.up)) * Mathf.Rad2Deg;
            float rightAngle = Mathf.Acos(Vector3.Dot(thisTran.parent.right, thisTran.right)) * Mathf.Rad2Deg;
            return (upAngle > 89) && (rightAngle > 89);
        }
    }
    /// <summary>
    /// 获取当前模型根节点的世界位置
    /// </summary>
    /// <returns>当前模型根节点的世界位置</returns>
    public Vector3 GetPositon()
    {
        return thisTran.position;
    }

    /// <summary>
    /// 获取当前模型根节点的相对位置坐标
    /// </summary>
    /// <returns>当前模型根节点的相对位置坐标</returns>
    public Vector3 GetLocalPositon()
    {
        return thisTran.localPosition;
    }
    public Vector3 EulerAngles
    {
        get
        {
            return thisTran.eulerAngles;
        }

    }
    public Vector3 LocalEulerAngles
    {
        get
        {
            return thisTran.localEulerAngles;
        }

    }
    /// <summary>
    /// 设置显示
    /// </summary>
    /// <param name="_isShow">是否显示</param>
    public void SetShow(bool _isShow)
    {
        // The mutual object is switched to the opposite state only when this object's active state
        // actually changes.
        if (gameObject.activeSelf != _isShow)
        {
            gameObject.SetActive(_isShow);
            if (mutualModelGroupCtl != null)
            {
                mutualModelGroupCtl.SetShow(!_isShow);


            }
        }
        // The search includes inactive children and this object, if it carries one; each object
        // found is forced to the new state whatever its earlier state was.
        ModelAttrModifier[] mams = GetComponentsInChildren<ModelAttrModifier>(true);
        foreach (var item in mams)
        {
            item.gameObject.SetActive(_isShow);
            item.isShow = _isShow;
        }
        isShow = _isShow;
    }

    /// <summary>
    /// 自动初始化当前根节点的相关属性
    /// </summary>
    public virtual void Init()
    {
        defaultLocalPositon = thisTran.localPosition;
        if (realWidth <= 0)
        {
            realWidth = 100;
        }
        if (realHigh <= 0)
        {
            realHigh = 100;
        }
        if (realThick <= 0)
        {
            realThick = 10;
        }
        zoomWidth = Mathf.Abs(Mathf.CeilToInt(realWidth));
        zoomHigh = Mathf.Abs(Mathf.CeilToInt(realHigh));
        zoomThick = Mathf.Abs(Mathf.CeilToInt(realThick));
        zoomStretch = new Vector3Int(isStretch_X ? 1 : 0, isStretch_Y ? 1 : 0, isStretch_Z ? 1 : 0);
        // Deactivates the object straight from Awake when isShow is false.
        gameObject.SetActive(isShow);
    }




    /// <summary>
    /// 设置当前模型根节点的世界选择角
    /// </summary>
    /// <param name="_angle">旋转参数</param>
    public void SetRotation(Vector3 _angle)
    {
        // C# % keeps the sign, so 450 becomes 90 and -450 becomes -90; either value gives the same
        // rotation.
        Vector3 realAngle =new Vector3(_angle.x % 360, _angle.y % 360, _angle.z % 360);
        thisTran.rotation = Quaternion.Euler(realAngle);
    }
    public void SetLocalRotation(Vector3 localR)
    {
        Vector3 realAngle = new Vector3(localR.x % 360, localR.y % 360, localR.z % 360);
        thisTran.localRotation = Quaternion.Euler(realAngle);
    }
    /// <summary>
    /// 设置根节点相对位置（用于向上生长）
    /// </summary>
    /// <param name="positon">相对位置的偏移</param>
    public void SetLocalPosition(Vector3 positon)
    {
        thisTran.localPosition = positon;
        defaultLocalPositon = thisTran.localPosition;
        // The as cast with Unity's bool conversion is true only when this component is a
        // ModelGroupCtl. GetComponent then takes the first ModelGroupCtl on the same object.
        if (useMTransform&&(this as ModelGroupCtl))
        {
            //标记了需要开启转换坐标信息
            this.GetComponent<ModelGroupCtl>().SetMTransformAnchoredPosition();
        }
    }
    private int maxValuePoint = 30;
    /// <summary>
    /// 设置根节点世界位置
    /// 范围限制30
    /// </summary>
    /// <param name="positon">世界位置</param>
    public void SetPosition(Vector3 positon)
    {
        // Each axis is clamped to the range -30 to 30 on its own, so (45, -50, 10) becomes (30,
        // -30, 10).
        if (Mathf.Abs(positon.x) > maxValuePoint)
        {
            positon = new Vector3(positon.x>maxValuePoint?maxValuePoint:-maxValuePoint, positon.y, positon.z);
        }
        if (Mathf.Abs(positon.y) > maxValuePoint)
        {
            positon = new Vector3(positon.x, positon.y > maxValuePoint ? maxValuePoint : -maxValuePoint, positon.z);
        }
        if (Mathf.Abs(positon.z) > maxValuePoint)
        {
            positon = new Vector3(positon.x, positon.y, positon.z > maxValuePoint ? maxValuePoint : -maxValuePoint);
        }
        thisTran.position = positon;
        // Stores the local position that results from the world move, so defaultLocalPositon stays
        // in the parent's space.
        defaultLocalPositon = thisTran.localPosition;
        if (useMTransform && (this as ModelGroupCtl))
        {
            //标记了需要开启转换坐标信息
            this.GetComponent<ModelGroupCtl>().SetMTransformAnchoredPosition();

        }
    }


    /// <summary>
    /// 判断当前物体是否正面面向指定方向
    /// </summary>
    /// <param name="direction">指定方向</param>
    /// <returns></returns>
    public bool IsFacingDirection(Vector3 direction)
    {
        // A dot product above zero means the direction is less than 90 degrees from forward; a
        // perpendicular direction or a zero vector gives false.
        return Vector3.Dot(this.transform.forward, direction) > 0;
    }

    /// <summary>
    /// 用于加工工件时
    /// </summary>
    /// <param name="obj">Obj.</param>
    public virtual void OnChangeScale(Vector3 obj, bool immediate = false)
    { 
        
    }
    [HeaderAttribute("互斥的物体，当前物体显示时对应的物体隐藏，当前物体隐藏时对应的物体显示，只需要隐藏的列表添加")]
    public ComponentBase mutualModelGroupCtl;

    [HeaderAttribute("能隐藏的物体中是否允许编辑，如修改位置")]
    public bool canEdit;//能否编辑

}
