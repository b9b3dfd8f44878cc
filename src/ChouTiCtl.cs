/*
 * Slides a set of parts along local Z. It reparents them under an axis transform, tweens that axis
 * with DOTween, and puts them back under their own parents on close. Init must run before Open,
 * because it supplies the axis, the ratio divisor and the ModelGroupCtl whose thickness sets how
 * far the parts travel. Each open refills the lists that a later close walks, so a close only
 * undoes what the latest open moved.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class ChouTiCtl : OpenAnimationBase
{
    Transform axisTran;
    Transform thisTran;
    /// <summary>
    /// Base tween length in seconds. Opening adds a random 0.1 to 0.5 seconds to it; closing uses
    /// it as is.
    /// </summary>
    float duration = 0.5f;
    public ModelGroupCtl modelGroupCtl;
   
    /// <summary>
    /// Caches both transforms and reads ModelGroupCtl from this same GameObject. Open reads that
    /// component whenever it opens.
    /// </summary>
    public void Init(Transform axis, float _ratio = 1000f)
    {
        ratio = _ratio;
        axisTran = axis;
        thisTran = transform;
        modelGroupCtl = thisTran.GetComponent<ModelGroupCtl>();
    }

    /// <summary>
    /// Resets the axis to an identity local transform, so the slide starts at zero, which is also
    /// where closing returns it.
    /// </summary>
    public void InitInfo()
    {
        axisTran.localScale = Vector3.one;
        axisTran.localEulerAngles = Vector3.zero;
        axisTran.localPosition = Vector3.zero;
        startPoint = Vector3.zero;
    }

    public Vector3 startPoint;
    public Vector3 endPoint;

    Tween tween;
    
    /// <summary>
    /// Refilled on each open and read on the next close to return each moved child to its parent.
    /// </summary>
    List<ModelAttrModifier> mams = new List<ModelAttrModifier>();
    List<ModelGroupCtl> mgcs = new List<ModelGroupCtl>();
    public override void Open(bool _isOpen, bool immediately = false, float _pro = 0.8f)
    {
        pro = _pro;
        if (_isOpen)
        {
            InitInfo();
            // The end point is negative Z, scaled by pro and divided by ratio. For example,
            // zoomThick 400, pro 0.8 and ratio 1000 give (0, 0, -0.32).
            endPoint = new Vector3(0, 0, -((modelGroupCtl.zoomThick * pro) / ratio));
        }
        
        float time = UnityEngine.Random.Range(0.1f, 0.5f);
        if (_isOpen)
        {
            mams.Clear();
            mgcs.Clear();
            for (int i = modelGroupCtl.childMAMs.Count - 1; i >= 0; i--)
            {
                ModelAttrModifier mam = modelGroupCtl.childMAMs[i];
                // Only modifiers that are shown and not fixed ride on the axis.
                if (mam != null && !mam.isFixed && mam.isShow)
                {
                    mam.thisTran.SetParent(axisTran);
                    mams.Add(mam);
                }
            }
            var MGCs = modelGroupCtl.GetChildsComponent<ModelGroupCtl>(false, true);
            for (int i = MGCs.Count - 1; i >= 0; i--)
            {
                // Child groups with a componentId above zero move too; the others stay under this
                // transform.
                if (MGCs[i].componentId > 0)
                {
                    MGCs[i].thisTran.SetParent(axisTran);
                    mgcs.Add(MGCs[i]);
                }
            }

            if (targets != null)
            {
                foreach (var item in targets)
                {
                    item?.SetParent(axisTran);
                }
            }
            // An immediate open jumps straight to the end point and completes without a tween.
            if (immediately)
            {
                axisTran.localPosition = endPoint;
                tween = null;
                isOpen = _isOpen;
                AniComplete();
                return;
            }
            // While a tween is running, a second call starts no new one, even though the children
            // above were already reparented.
            if (tween != null)
                return;
            // The move waits one second before starting. AniUpdate runs on every tween update, and
            // completion clears the handle so a later call can start again.
            tween = axisTran.DOLocalMove(endPoint, duration + time).SetEase(Ease.Linear).SetDelay(1).OnComplete(() =>
            {
                tween = null;
                isOpen = _isOpen;
                AniComplete();
            }).OnUpdate(() => { AniUpdate(); });
        }
        else
        {
            if (immediately)
            {
                axisTran.localPosition = startPoint;
                // Each modifier returns under the transform of its own ModelGroupCtl, which is not
                // necessarily this one.
                for (int i = mams.Count - 1; i >= 0; i--)
                {
                    if (mams[i] != null)
                    {
                        mams[i].thisTran.SetParent(mams[i].modelGroupCtl.thisTran);
                    }
                }
                for (int i = mgcs.Count - 1; i >= 0; i--)
                {
                    if (mgcs[i] != null && thisTran != null)
                    {
                        mgcs[i].thisTran.SetParent(thisTran);
                    }
                }
                if (targets != null)
                {
                    foreach (var item in targets)
                    {
                        // Targets go under this object's parent, not back to wherever they sat
                        // before opening.
                        item?.SetParent(thisTran.parent);
                    }
                }
                tween = null;
                isOpen = _isOpen;
                AniComplete();
                return;
            }
            if (tween != null)
                return;

            // Parents are restored only once the axis is back at the start point.
            tween = axisTran.DOLocalMove(startPoint, duration).SetEase(Ease.Linear).OnComplete(() =>
            {
                for (int i = mams.Count - 1; i >= 0; i--)
                {
                    mams[i].thisTran.SetParent(mams[i].modelGroupCtl.thisTran);
                }
                for (int i = mgcs.Count - 1; i >= 0; i--)
                {
                    mgcs[i].thisTran.SetParent(thisTran);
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
            }).OnUpdate(() => { AniUpdate(); });
        }
    }
}
