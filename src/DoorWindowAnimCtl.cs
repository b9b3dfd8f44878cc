/*
 * Animates a door or window leaf by putting its target under a generated pivot transform and
 * tweening that pivot, either swinging it about an edge or sliding it along the leaf's width or
 * height. Awake caches this transform and the ModelGroupCtl and creates the pivot. Open then
 * derives four edge points from the target's closed local position and size, and bends them
 * through the curve data of a parent NewDoorWindowDefualtMng when one exists. doorWindowMode picks
 * the hinge point or slide direction. Closing tweens the pivot back to rest and returns the target
 * to its remembered parent, and isOpen changes only when a move finishes.
 */
using UnityEngine;
using DG.Tweening;
public class DoorWindowAnimCtl : OpenAnimationBase
{
    [Header("门窗的打开方向")]
    public DoorWindowMode doorWindowMode;
    [Header("控制目标")]
    public ComponentBase target;
    /// <summary>
    /// The target's parent as of the last Init; closing reparents the target back here once the
    /// pivot is at rest.
    /// </summary>
    Transform targetParent;
    [Header("是否一起打开")]
    public bool isTogether;
    public enum DoorWindowMode
    {
        左开,
        右开,
        上开,
        下开,

        左滑,
        右滑,
        上滑,
        下滑
    }        
    /// <summary>
    /// Overwritten with the target's local position each time Open opens from a closed state.
    /// </summary>
    public Vector3 targetDefaultPos = Vector3.zero;
    
    [Header("平移参数,平移距离为自身大小的比例")]
    public float moveParameter = .8f;
    float duration = .5f;
    [Header("控制目标打开的角度，不设置按照默认的角度打开")]
    public int openAngle = 85;
    ModelGroupCtl thisMGC;
    /// <summary>
    /// Pivot child of this transform; while open the target hangs under it, so tweening the pivot
    /// carries the target.
    /// </summary>
    Transform axisTran;
    Transform thisTran;
    Tween tween;

    private void Awake()
    {
        thisTran = transform;
        thisMGC = GetComponent<ModelGroupCtl>();
        Init();
    }
    void Init()
    {
        // Without a target no pivot is made; Open calls Init again while axisTran is still null
        // and a target exists.
        if (target == null) return;
        targetParent = target.transform.parent;

        if (axisTran == null)
        {
            // The pivot is created once and reused, so repeated Init calls do not stack extra
            // pivots.
            axisTran = new GameObject("Axis").transform;
            axisTran.SetParent(thisTran);            
            axisTran.up = Vector3.up;
            axisTran.right = thisTran.right;
        }
    }

    /// <summary>
    /// The target's local position when opening began from closed; slide end points are measured
    /// from it, and closing slides return the pivot to it.
    /// </summary>
    Vector3 initPoint;
    Vector3 endValue;
    /// <summary>
    /// Edge points derived from initPoint: the two side edges, the top and the bottom, each pushed
    /// forward by half the thickness.
    /// </summary>
    Vector3 leftAxisPoint;
    Vector3 rightAxisPoint;
    Vector3 upAxisPoint;
    Vector3 downAxisPoint;

    /// <summary>
    /// 将门窗的点位转换为与曲面相对应的点位
    /// </summary>
    public void GetPointToVariant(ref Vector3 point)
    {
        // The point is treated as local to this transform, mapped through world space onto the
        // curve and back; with no manager or no curve data it is left unchanged.
        NewDoorWindowDefualtMng doorWindowMng = GetComponentInParent<NewDoorWindowDefualtMng>();
        if (doorWindowMng != null)
        {
            HelperClass.Curved.CurvedData curvedData = doorWindowMng.GetModelCurveDataDW();
            if (curvedData != null)
            {
                point = thisTran.TransformPoint(point);
                point = curvedData.CurvedPoint(point);
                point = thisTran.InverseTransformPoint(point);
            }
        }
    }

    /// <summary>
    /// 门窗的打开与关闭
    /// </summary>
    /// <param name="_isOpen1">是否打开</param>
    /// <param name="immediately">是否立即完成打开动画</param>
    /// <param name="_pro">推拉门的打开比例，范围[0,1]</param>
    public override void Open(bool _isOpen1, bool immediately = false,float _pro = 1)
    {
        // Kill(true) completes the running tween first, so its OnComplete runs and isOpen,
        // parenting and pivot reach the previous call's end state before this call reads them.
        if (tween != null) tween.Kill(true);
        bool _isOpen = _isOpen1;
        if (target == null)
        {
            AniComplete();
            return;
        }        
        else if (axisTran == null)
        {
            Init();
        }

        if (_isOpen)
        {
            // Only an open from closed captures the start position; reopening to a new _pro while
            // already open keeps the closed-state initPoint.
            if (!isOpen)
            {
                targetDefaultPos = target.thisTran.localPosition;
                initPoint = target.thisTran.localPosition;
            }
            // Sizes are divided by 2000 for half-extents and 1000 for full ones; initPoint
            // (0,0,0), zoomWidth 800, zoomThick 40, zoomHigh 2000 and mirrorXValue 1 give right
            // (0.4,0,0.02), left (-0.4,0,0.02), up (0,2,0.02) and down (0,0,0.02), and a negative
            // mirrorXValue swaps the two side points.
            rightAxisPoint = initPoint + Vector3.right * thisMGC.mirrorXValue * (target.zoomWidth / 2000f) + Vector3.forward * (target.zoomThick / 2000f);
            leftAxisPoint = initPoint - Vector3.right * thisMGC.mirrorXValue * (target.zoomWidth / 2000f) + Vector3.forward * (target.zoomThick / 2000f);
            upAxisPoint = initPoint + Vector3.up * (target.zoomHigh / 1000f) + Vector3.forward * (target.zoomThick / 2000f);
            downAxisPoint = initPoint + Vector3.forward * (target.zoomThick / 2000f);

            // Mapping all four through the curve makes hinge positions and slide directions follow
            // a curved surface.
            GetPointToVariant(ref rightAxisPoint);
            GetPointToVariant(ref leftAxisPoint);
            GetPointToVariant(ref upAxisPoint);
            GetPointToVariant(ref downAxisPoint);

            switch (doorWindowMode)
            {
                case DoorWindowMode.左开:
                    // The pivot is moved to the hinge and the target attached only on the first
                    // open; while already open the target is still under the pivot, so only the
                    // angle is retweened.
                    if (!isOpen)
                    {
                        axisTran.localPosition = rightAxisPoint;
                        target.thisTran.SetParent(axisTran);
                    }
                    // For example openAngle 85, mirrorXValue -1 and _pro 0.5 give a yaw of -42.5
                    // degrees.
                    endValue = Vector3.up * openAngle * thisMGC.mirrorXValue * _pro;
                    if (immediately)
                    {
                        // Immediate mode sets the end pose and completes within this call, with no
                        // tween.
                        axisTran.localEulerAngles = endValue;
                        tween = null;                        
                        isOpen = _isOpen;
                        AniComplete();
                    }
                    else
                    {                        
                        // Linear ease over duration; AniUpdate runs on each tween update, and
                        // isOpen keeps its old value until OnComplete.
                        tween = axisTran.DOLocalRotate(endValue, duration).SetEase(Ease.Linear).OnComplete(() =>
                        {
                            tween = null;
                            isOpen = _isOpen;
                            AniComplete();
                        }).OnUpdate(() =>
                        {
                            AniUpdate();
                        });
                    }
                    break;
                case DoorWindowMode.右开:
                    if (!isOpen)
                    {
                        // Hinged on the opposite side point from 左开, with the yaw sign flipped.
                        axisTran.localPosition = leftAxisPoint;
                        target.thisTran.SetParent(axisTran);
                    }
                    endValue = -Vector3.up * openAngle * thisMGC.mirrorXValue * _pro;
                    if (immediately)
                    {
                        axisTran.localEulerAngles = endValue;
                        tween = null;
                        isOpen = _isOpen;
                        AniComplete();
                    }
                    else
                    {
                        tween = axisTran.DOLocalRotate(endValue, duration).SetEase(Ease.Linear).OnComplete(() =>
                        {
                            tween = null;
                            isOpen = _isOpen;
                            AniComplete();
                        }).OnUpdate(() =>
                        {
                            AniUpdate();
                        });
                    }
                    break;
                case DoorWindowMode.上开:
                    if (!isOpen)
                    {
                        axisTran.localPosition = downAxisPoint;
                        target.thisTran.SetParent(axisTran);
                    }
                    // Hinged at the bottom edge point and pitched about X; this angle is not
                    // signed by mirrorXValue.
                    endValue = Vector3.right * openAngle * _pro;
                    if (immediately)
                    {
                        axisTran.localEulerAngles = endValue;
                        tween = null;
                        isOpen = _isOpen;
                        AniComplete();
                    }
                    else
                    {
                        tween = axisTran.DOLocalRotate(endValue, duration).SetEase(Ease.Linear).OnComplete(() =>
                        {
                            tween = null;                            
                            isOpen = _isOpen;
                            AniComplete();
                        }).OnUpdate(() =>
                        {
                            AniUpdate();
                        });
                    }
                    break;
                case DoorWindowMode.下开:
                    if (!isOpen)
                    {
                        // Hinged at the top edge point, with the pitch sign flipped.
                        axisTran.localPosition = upAxisPoint;
                        target.thisTran.SetParent(axisTran);
                    }
                    endValue = -Vector3.right * openAngle * _pro;
                    if (immediately)
                    {
                        axisTran.localEulerAngles = endValue;
                        tween = null;                        
                        isOpen = _isOpen;
                        AniComplete();
                    }
                    else
                    {
                        tween = axisTran.DOLocalRotate(endValue, duration).SetEase(Ease.Linear).OnComplete(() =>
                        {
                            tween = null;                            
                            isOpen = _isOpen;
                            AniComplete();
                        }).OnUpdate(() =>
                        {
                            AniUpdate();
                        });
                    }
                    break;
                case DoorWindowMode.左滑:
                    if (!isOpen)
                    {
                        // The pivot starts at the target's own position, so tweening it from there
                        // toward endValue carries the target along.
                        axisTran.localPosition = target.thisTran.localPosition;
                        target.thisTran.SetParent(axisTran);
                    }
                    // The direction is the unit vector between the mapped side points, so on a
                    // curve it follows their chord; zoomWidth 800, moveParameter 0.8 and _pro 1
                    // end 0.64 from initPoint.
                    endValue = initPoint + (leftAxisPoint - rightAxisPoint).normalized * target.zoomWidth * moveParameter * _pro / 1000;
                    if (immediately)
                    {
                        axisTran.localPosition = endValue;
                        tween = null;
                        isOpen = _isOpen;
                        AniComplete();
                    }
                    else
                    {
                        tween = axisTran.DOLocalMove(endValue, duration).SetEase(Ease.Linear).OnComplete(() =>
                        {
                            tween = null;
                            isOpen = _isOpen;
                            AniComplete();
                        }).OnUpdate(() =>
                        {
                            AniUpdate();
                        });
                    }
                    break;
                case DoorWindowMode.右滑:
                    if (!isOpen)
                    {
                        axisTran.localPosition = target.thisTran.localPosition;
                        target.thisTran.SetParent(axisTran);
                    }
                    // Same distance as 左滑, in the opposite direction.
                    endValue = initPoint + (rightAxisPoint - leftAxisPoint).normalized * target.zoomWidth * moveParameter * _pro / 1000;
                    if (immediately)
                    {
                        axisTran.localPosition = endValue;
                        tween = null;
                        isOpen = _isOpen;
                        AniComplete();
                    }
                    else
                    {
                        tween = axisTran.DOLocalMove(endValue, duration).SetEase(Ease.Linear).OnComplete(() =>
                        {
                            tween = null;
                            isOpen = _isOpen;
                            AniComplete();
                        }).OnUpdate(() =>
                        {
                            AniUpdate();
                        });
                    }
                    break;
                case DoorWindowMode.上滑:
                    if (!isOpen)
                    {
                        axisTran.localPosition = target.thisTran.localPosition;
                        target.thisTran.SetParent(axisTran);
                    }
                    // Vertical slides use zoomHigh and the top and bottom points instead of the
                    // width.
                    endValue = initPoint + (upAxisPoint - downAxisPoint).normalized * target.zoomHigh * moveParameter * _pro / 1000;
                    if (immediately)
                    {
                        axisTran.localPosition = endValue;
                        tween = null;
                        isOpen = _isOpen;
                        AniComplete();
                    }
                    else
                    {
                        tween = axisTran.DOLocalMove(endValue, duration).SetEase(Ease.Linear).OnComplete(() =>
                        {
                            tween = null;
                            isOpen = _isOpen;
                            AniComplete();
                        }).OnUpdate(() =>
                        {
                            AniUpdate();
                        });
                    }
                    break;
                case DoorWindowMode.下滑:
                    if (!isOpen)
                    {
                        axisTran.localPosition = target.thisTran.localPosition;
                        target.thisTran.SetParent(axisTran);
                    }
                    endValue = initPoint + (downAxisPoint - upAxisPoint).normalized * target.zoomHigh * moveParameter * _pro / 1000;
                    if (immediately)
                    {
                        axisTran.localPosition = endValue;
                        tween = null;
                        isOpen = _isOpen;
                        AniComplete();
                    }
                    else
                    {
                        tween = axisTran.DOLocalMove(endValue, duration).SetEase(Ease.Linear).OnComplete(() =>
                        {
                            tween = null;
                            isOpen = _isOpen;
                            AniComplete();
                        }).OnUpdate(() =>
                        {
                            AniUpdate();
                        });
                    }
                    break;
                default:
                    break;
            }
        }
        else
        {
            switch (doorWindowMode)
            {
                case DoorWindowMode.左开:
                case DoorWindowMode.右开:
                case DoorWindowMode.上开:
                case DoorWindowMode.下开:
                    // Rotating modes close by tweening the pivot back to zero rotation.
                    endValue = Vector3.zero;
                    if (immediately)
                    {
                        axisTran.localEulerAngles = endValue;
                        // The target is reparented only after the pivot is at rest, so it rides
                        // the pivot for the whole closing motion.
                        target.thisTran.SetParent(targetParent);
                        tween = null;                        
                        isOpen = _isOpen;
                        AniComplete();
                    }
                    else
                    {
                        tween = axisTran.DOLocalRotate(endValue, duration).SetEase(Ease.Linear).OnComplete(() =>
                        {
                            target.thisTran.SetParent(targetParent);
                            tween = null;                            
                            isOpen = _isOpen;
                            AniComplete();
                        }).OnUpdate(() =>
                        {
                            AniUpdate();
                        });
                    }
                    break;
                case DoorWindowMode.左滑:
                case DoorWindowMode.右滑:
                case DoorWindowMode.上滑:
                case DoorWindowMode.下滑:
                    // Slides close by returning the pivot to initPoint, where the target started.
                    endValue = initPoint;
                    if (immediately)
                    {
                        axisTran.localPosition = endValue;
                        target.thisTran.SetParent(targetParent);
                        tween = null;
                        isOpen = _isOpen;
                        AniComplete();
                    }
                    else
                    {
                        tween = axisTran.DOLocalMove(endValue, duration).SetEase(Ease.Linear).OnComplete(() =>
                        {
                            target.thisTran.SetParent(targetParent);
                            tween = null;
                            isOpen = _isOpen;
                            AniComplete();
                        }).OnUpdate(() =>
                        {
                            AniUpdate();
                        });
                    }
                    break;
            }
        }
    }
}
