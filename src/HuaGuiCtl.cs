/*
 * Slides a component sideways by moving its children onto a supplied pivot and tweening that pivot
 * along local X. Init must run first to set the pivot, ratio and ModelGroupCtl. Open picks the
 * direction from the first 滑轨 group found, resets the pivot, attaches children and targets, and
 * tweens out; closing tweens back, then detaches them.
 */
using UnityEngine;
using DG.Tweening;
public class HuaGuiCtl : OpenAnimationBase
{
    Transform axisTran;
    Transform thisTran;
    ModelGroupCtl modelGroupCtl;
    Vector3 initPoint;
    Vector3 startPoint;
    Vector3 endPoint;

    float duration = .5f;
    Tween tween;
    /// <summary>
    /// True slides toward +X; it keeps its last value when no 滑轨 group is found.
    /// </summary>
    bool direction = true;

    public void Init(Transform axis,float _ratio=1000)
    {
        ratio = _ratio;
        axisTran = axis;
        thisTran = transform;
        modelGroupCtl = thisTran.GetComponent<ModelGroupCtl>();
    }

    public void InitInfo()
    {
        // Resets the pivot to an identity local transform before children are attached, so
        // reparenting keeps their world poses.
        axisTran.localScale = Vector3.one;
        axisTran.localEulerAngles = Vector3.zero;
        axisTran.localPosition = Vector3.zero;
        startPoint = Vector3.zero;
    }    

    public override void Open(bool _isOpen1,bool immediately = false,float _pro=.8f)
    {
        pro = _pro;
        if (tween != null) tween.Kill(true);
        
        var columnMGs = modelGroupCtl.GetCoumnArk(null).GetMGCsForChildOnType(ModelClass.ComponentType.滑轨,true);
        if (columnMGs.Count > 0)
        {
            // Compares this group's right edge, local x times ratio plus its width, with the
            // centre of the first group found; ratio 1000, x 0.2 and width 400 give 600, against
            // GetLP.x 300 plus 500 / 2 = 550, so the part slides toward -X.
            if (modelGroupCtl.GetLocalPositon().x * ratio + modelGroupCtl.zoomWidth > columnMGs[0].GetLP.x + columnMGs[0].zoomWidth / 2)
            {
                direction = false;
            }
            else
            {
                direction = true;
            }
        }

        bool _isOpen = _isOpen1;
        if (_isOpen)
        {
            InitInfo();
            if (direction)
            {
                // For example zoomWidth 400, _pro 0.8 and ratio 1000 give 0.32 along +X.
                endPoint = new Vector3(modelGroupCtl.zoomWidth * pro/ ratio, 0, 0);
            }
            else
            {
                endPoint = new Vector3( -modelGroupCtl.zoomWidth * pro / ratio, 0, 0);
            }
        }
        // Opening lasts duration plus 0.1 to 0.5 seconds, drawn afresh on each call.
        float intervalTime = Random.Range(.1f, .5f);
        
        if (_isOpen)
        {
            // Going backward keeps indices valid as children leave this transform; the pivot
            // itself is skipped.
            for (int i = thisTran.childCount - 1; i >= 0; i--)
            {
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
                axisTran.localPosition = endPoint;
                tween = null;
                isOpen = _isOpen;
                AniComplete();
            }
            else
            {
                tween = axisTran.DOLocalMove(endPoint, duration + intervalTime).SetEase(Ease.Linear).OnComplete(() =>
                {
                    tween = null;
                    isOpen = _isOpen;
                    AniComplete();
                }).OnUpdate(() =>
                {
                    AniUpdate();
                });
            }
        }
        else
        {            
            if (immediately)
            {
                axisTran.localPosition = startPoint;
                for (int i = axisTran.childCount - 1; i >= 0; i--)
                {
                    axisTran.GetChild(i).SetParent(thisTran);
                }
                
                if(targets != null)
                {
                    foreach (var item in targets)
                    {
                        // Targets go to this transform's parent, not back under this transform.
                        item?.SetParent(thisTran.parent);
                    }
                }                
                tween = null;
                isOpen = _isOpen;
                AniComplete();
            }
            else
            {
                Debug.Log("startPoint=" + startPoint + "tween=" + tween);
                // The return move waits 0.5 seconds before starting, and children are reparented
                // only once it completes.
                tween = axisTran.DOLocalMove(startPoint, duration).SetEase(Ease.Linear).OnComplete(() =>
                {
                    for (int i = axisTran.childCount - 1; i >= 0; i--)
                    {
                        axisTran.GetChild(i).SetParent(thisTran);
                    }

                    if (targets != null)
                    {
                        foreach (var item in targets)
                        {
                            item?.SetParent(thisTran.parent);
                        }
                    }
                    tween = null;
                    isOpen = _isOpen;
                    AniComplete();
                }).SetDelay(.5f).OnUpdate(() =>
                 {
                     AniUpdate();
                 });
            }
        }
    }
}
