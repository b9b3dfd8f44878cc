/*
 * Animates a door by swinging and sliding a pivot transform, the axis, that the door's children
 * are reparented under. Init caches the axis, this transform and the ModelGroupCtl on the same
 * object, and the other methods depend on those. OpenInit and Open use the group's door direction,
 * mirror sign, size and thickness, scaled by ratio, to compute the axis's start and end local
 * pose. Opening moves children and follow targets under the axis and tweens it to the end pose;
 * closing tweens it back and then returns them.
 */
using DG.Tweening;
using UnityEngine;
using UIClass;

public class JiaoLianCtl : OpenAnimationBase
{
    /// <summary>
    /// 时间
    /// </summary>
    [HideInInspector]
    public float duration = 0.5f;
    /// <summary>
    /// 动画物体
    /// </summary>
    Transform axisTran;
    Transform thisTran;
    ModelGroupCtl modelGroupCtl;

    /// <summary>
    /// 初始化点
    /// </summary>
    Vector3 initPoint;
    /// <summary>
    /// 动画初始点
    /// </summary>
    [HideInInspector]
    public Vector3 startPoint;
    /// <summary>
    /// 动画终点
    /// </summary>
    [HideInInspector]
    public Vector3 endPoint;
    /// <summary>
    /// 动画初始角度
    /// </summary>
    [HideInInspector]
    public Vector3 startRotate;
    /// <summary>
    /// 动画角度
    /// </summary>
    [HideInInspector]
    public Vector3 endRotate;

    /// <summary>
    /// Rotation tween of the axis; it carries the completion and update callbacks, so it decides
    /// when isOpen changes.
    /// </summary>
    Tween tween;
    Tween moveTween;

    bool initNode;
    /// <summary>
    /// Must be called before any other method here, since they dereference axisTran, thisTran and
    /// modelGroupCtl. With the default ratio of 1000, the group's sizes are divided by 1000 to get
    /// local units.
    /// </summary>
    public void Init(Transform axis,float _ratio=1000)
    {
        ratio = _ratio;
        axisTran = axis;
        thisTran = this.transform;
        modelGroupCtl = thisTran.GetComponent<ModelGroupCtl>();
    }

    /// <summary>
    /// 初始化动画物体数据
    /// </summary>
    public void InitInfo()
    {
        axisTran.localScale = Vector3.one;
        axisTran.localPosition = Vector3.zero;
        axisTran.localEulerAngles = Vector3.zero;
    }

    /// <summary>
    /// 初始化 初始转换 这个物体的子物体 转换一下父物体 (如果出现问题被子物体打断请不要调用)
    /// </summary>
    public void InitNode()
    {
        // OpenInit(true) puts the axis at its start pose first. The loop runs from the last child
        // down because each SetParent takes a child out of thisTran and shifts the later indices.
        OpenInit(true);
        for (int i = thisTran.childCount-1; i >= 0; i--)
        {
            if (thisTran.GetChild(i) != axisTran)
            {
                thisTran.GetChild(i).SetParent(axisTran);
            }
        }
        initNode = true;
    }

    /// <summary>
    /// 调整开门动画数据
    /// </summary>
    public void OpenInit(bool isOpen)
    {
        if (isOpen)
        {
            InitInfo();
        }
        // With isOpen false only initPoint is recomputed; startPoint, endPoint and endRotate keep
        // the values from the last opening call.
        startRotate = Vector3.zero;
        //自动调整数据
        switch (modelGroupCtl.openDoorDirection)
        {
            case DoorDirection.UpOrDown:
                int yMirror = modelGroupCtl.mirrorYValue;
                // The pivot sits at half the height, signed by the mirror value. For example,
                // zoomHigh 2000, mirrorYValue 1 and ratio 1000 give initPoint (0, 1, 0); realThick
                // 18 then gives an endPoint y of 0.982, and endRotate becomes (85, 0, 0) at the
                // default angle.
                initPoint = new Vector3(0, modelGroupCtl.zoomHigh * yMirror / (ratio * 2), 0);
                if (isOpen)
                {
                    startPoint = initPoint;
                    endPoint = new Vector3(initPoint.x, initPoint.y - modelGroupCtl.realThick * yMirror / (ratio * 1), initPoint.z);
                    endRotate =  Vector3.right * maxAngle * yMirror;
                }
                break;
            case DoorDirection.LeftOrRight:
                int xMirror = modelGroupCtl.mirrorXValue;
                // Same rule on the x axis with the sign flipped: zoomWidth 600 and mirrorXValue 1
                // give initPoint (-0.3, 0, 0), and realThick 18 gives an endPoint x of -0.282.
                initPoint = new Vector3(-modelGroupCtl.zoomWidth * xMirror / (ratio * 2), 0, 0);
                if (isOpen)
                {
                    startPoint = initPoint;
                    endPoint = new Vector3(initPoint.x + modelGroupCtl.realThick * xMirror / (ratio * 1), initPoint.y, initPoint.z);
                    endRotate = Vector3.up * maxAngle * xMirror;
                }
                break;
            case DoorDirection.None:
                initPoint = Vector3.zero;
                break;
            default:
                break;
        }

        if (isOpen)
        {
            axisTran.up = modelGroupCtl.transform.up;
            axisTran.right = modelGroupCtl.transform.right;

            axisTran.localScale = Vector3.one;
            axisTran.localPosition = startPoint;
            axisTran.localEulerAngles = startRotate;
        }
    }
    public override void Open(ModelClass.AnimationZALREREN animationZalreren, bool immediately)
    {

    }

    /// <summary>
    /// 开门动画
    /// </summary>
    public override void Open(bool _isOpen1, bool immediately = false,float pro =1f)
    {
        // Kill(true) completes a running tween before killing it, so its OnComplete runs first. An
        // interrupted close therefore still hands the children back and reports completion before
        // the new animation begins.
        if (tween!=null)
        {
            tween.Kill(true);
        }
        if (moveTween != null)
        {
            moveTween.Kill(true);
            moveTween = null;
        }
        bool _isOpen = _isOpen1;
        if (_isOpen)
        {
            InitInfo();
        }
        //自动调整数据
        startRotate = Vector3.zero;

        switch (modelGroupCtl.openDoorDirection)
        {
            case DoorDirection.UpOrDown:
                int yMirror = modelGroupCtl.mirrorYValue;
                initPoint = new Vector3(0, modelGroupCtl.zoomHigh * yMirror / (ratio * 2), 0);
                if (_isOpen)
                {
                    startPoint = initPoint;
                    // Unlike in OpenInit, the slide and the angle are both scaled by the pro
                    // argument, which shadows the base field of the same name. For example, pro
                    // 0.5 at the default angle gives a 42.5 degree turn.
                    endPoint = new Vector3(initPoint.x, initPoint.y - modelGroupCtl.realThick * yMirror* pro / (ratio * 1), initPoint.z);
                    endRotate = Vector3.right * maxAngle * yMirror * pro;
                }
                break;
            case DoorDirection.LeftOrRight:
                int xMirror = modelGroupCtl.mirrorXValue;
                initPoint = new Vector3(-modelGroupCtl.zoomWidth * xMirror / (ratio * 2), 0, 0);
                if (_isOpen)
                {
                    startPoint = initPoint;
                    endPoint = new Vector3(initPoint.x + modelGroupCtl.realThick * xMirror * pro / (ratio * 1), initPoint.y, initPoint.z);
                    endRotate = Vector3.up * maxAngle * xMirror * pro;
                }
                break;
            case DoorDirection.None:
                initPoint = Vector3.zero;
                break;
            default:
                break;
        }

        // Adds 0.1 to 0.5 seconds on top of duration, so with duration 0.5 the animation runs
        // between 0.6 and 1.0 seconds.
        float aniTime = Random.Range(0.1f, 0.5f);
        if (_isOpen)
        {
            axisTran.up = modelGroupCtl.transform.up;
            axisTran.right = modelGroupCtl.transform.right;

            axisTran.localScale = Vector3.one;
            axisTran.localPosition = startPoint;
            axisTran.localEulerAngles = startRotate;
            for (int i = thisTran.childCount-1; i >= 0; i--)
            {
                //防止在动画中打断数据
                if (thisTran.GetChild(i) != axisTran)
                {
                    thisTran.GetChild(i).SetParent(axisTran);
                }
            }

            if (targets != null)
            {
                foreach (var item in targets)
                {
                    item?.SetParent(axisTran);
                }
            }

            if (immediately)
            {
                axisTran.localEulerAngles = endRotate;
                axisTran.localPosition = endPoint;
                isOpen = _isOpen;
                AniComplete();
                return;
            }
            // The rotation and move tweens are both stored, so both can be killed later. They run
            // for the same duration.
            tween = axisTran.DOLocalRotate(endRotate, duration+ aniTime).OnComplete(() => 
            {
                tween = null;
                // isOpen changes only here, so AniUpdate during the tween still sees the earlier
                // state and passes its negation to UpdateCallBack.
                isOpen = _isOpen;
                AniComplete();
            }).SetEase(Ease.Linear).OnUpdate(() => { AniUpdate();});
            moveTween = axisTran.DOLocalMove(endPoint, duration+ aniTime).SetEase(Ease.Linear);
        }
        else
        {
            if (immediately)
            {
                axisTran.localEulerAngles = startRotate;
                axisTran.localPosition = startPoint;
                // All children of the axis return to thisTran, and then the follow targets move on
                // to this object's parent, so they end up as its siblings rather than its
                // children.
                for (int i = axisTran.childCount-1; i >= 0; i--)
                {
                    axisTran.GetChild(i).SetParent(thisTran);
                }

                if (targets != null)
                {
                    foreach (var item in targets)
                    {
                        item?.SetParent(transform.parent);
                    }
                }
                isOpen = _isOpen;
                AniComplete();
                return;
            }
            // Closing waits 0.5 seconds before turning back to startRotate; the children are
            // handed back only in OnComplete, after the rotation ends.
            tween = axisTran.DOLocalRotate(startRotate, duration+ aniTime).SetDelay(0.5f).SetEase(Ease.Linear)
                .OnComplete(() =>
                {
                    for (int i = axisTran.childCount - 1; i >= 0; i--)
                    {
                        axisTran.GetChild(i).SetParent(thisTran);
                    }

                    if (targets != null)
                    {
                        foreach (var item in targets)
                        {
                            item?.SetParent(transform.parent);
                        }
                    }
                    tween = null;
                    isOpen = _isOpen;
                    AniComplete();
                }).OnUpdate(() => { AniUpdate(); });
            moveTween = axisTran.DOLocalMove(startPoint, duration).SetDelay(0.5f).SetEase(Ease.Linear);
        }

    }
}
