using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base class for open and close animations. Subclasses override Open. Completion and progress are
/// reported through the callbacks.
/// </summary>
public class OpenAnimationBase : MonoBehaviour
{
    /// <summary>
    /// 尺寸换算比例
    /// </summary>
    public float ratio = 1000;
    /// <summary>
    /// 拉开的比例
    /// </summary>
    public float pro = 1f;
    /// <summary>
    /// 打开角度
    /// </summary>
    public int maxAngle = 85;
    /// <summary>
    /// 开门状态
    /// </summary>
    public bool isOpen;
    /// <summary>
    /// 完成回调
    /// </summary>
    public Action<bool> CompleteCallBack;
    /// <summary>
    /// 动画更新
    /// </summary>
    public Action<bool> UpdateCallBack;

    /// <summary>
    /// 跟随运动的物体
    /// </summary>
    public List<Transform> targets;
    /// <summary>
    /// Adds a follower only once. Duplicate transforms are ignored.
    /// </summary>
    public void AddTarget(Transform tran)
    {
        if (targets==null)
        {
            targets = new List<Transform>();
        }

        if (!targets.Contains(tran))
        {
            targets.Add(tran);
        }
    }

    /// <summary>
    /// 初始数据
    /// </summary>
    public void InitInfo(ModelClass.AnimationZALREREN ani)
    {
        // A null ani keeps the current pro and maxAngle.
        if (ani!=null)
        {
            pro = ani.pro;
            maxAngle = ani.maxAngle;
        }
    }

    /// <summary>
    /// 动画完成回调
    /// </summary>
    public void AniComplete()
    {
        if (CompleteCallBack !=null)
        {
            CompleteCallBack(isOpen);
        }
    }

    /// <summary>
    /// 动画更新回调
    /// </summary>
    public void AniUpdate()
    {
        if (UpdateCallBack != null)
        {
            // Reports the inverted state, because isOpen is updated only when the animation
            // completes. During motion this therefore gives the state being moved toward.
            UpdateCallBack(!isOpen);
        }
    }


    /// <summary>
    /// 开门动画
    /// </summary>
    public virtual void Open(ModelClass.AnimationZALREREN animationZalreren, bool immediately)
    {

    }

    public virtual void Open(bool _isOpen,bool immediately=false,float _pro=1)
    {

    }
}
