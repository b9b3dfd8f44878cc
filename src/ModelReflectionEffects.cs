/*
 * Adapts the ModelAttrModifier on the same GameObject to the planar-reflection probe interface. It
 * tells the probe whether the model is a mirror and supplies its bounds, scaled centre, extents,
 * area, a string key and its normal and up directions. Every query goes through the lazily cached
 * mam property, which reads from that component.
 */
using UnityEngine;
public class ModelReflectionEffects : MonoBehaviour, IPlanarReflectionProbeTarget
{
    private ModelAttrModifier _mam;
    public ModelAttrModifier mam
    {
        get
        {
            // Caches the first successful lookup; if no ModelAttrModifier exists, GetComponent
            // runs again on each access and null is returned.
            if (_mam == null)
            {
                _mam = gameObject.GetComponent<ModelAttrModifier>();
            }
            return _mam;
        }
    }

    /// <summary>
    /// A fixed-texture model counts as a mirror when its shared material name merely contains the
    /// mirror marker; a changeable one needs MaterName to equal the marker exactly.
    /// </summary>
    public bool CheckIsMirror()
    {
        //本身不能改变贴图，且面名字带镜面，或则能改变贴图贴图字符是镜面
        if ((!mam.canChangeTexture && mam.thisRenderer.sharedMaterial.name.Contains("镜面")) ||
            (mam.canChangeTexture && mam.MaterName == "镜面"))
        {
            return true;
        }
        else
            return false;
    }

    public Bounds GetBounds()
    {
        return mam.thisRenderer.bounds;
    }

    public Vector3 GetCenter3_MM_World()
    {
        if (mam != null && mam.thisRenderer != null)
        {
            // Scales the world-space bounds centre by 1000, so a centre at x = 1.2 is returned as
            // 1200.
            return mam.thisRenderer.bounds.center * 1000f;
        }
        else
            return Vector3.zero;
    }

    /// <summary>
    /// Writes zero-centred extents: X spans the larger of zoomWidth and zoomThick, and Y spans
    /// zoomHigh. Example: width 800, thick 20, high 2000 gives x from -400 to 400 and y from -1000
    /// to 1000. When mam is null the ref arguments keep the caller's values.
    /// </summary>
    public void GetMinMaxXY_MM(ref float minx, ref float maxx, ref float miny, ref float maxy)
    {
        if (mam != null)
        {
            Bounds bs = mam.bounds;
            if (mam.zoomWidth > mam.zoomThick)
            {
                minx = -mam.zoomWidth / 2f;
                maxx = mam.zoomWidth / 2f;
                miny = -mam.zoomHigh / 2f;
                maxy = mam.zoomHigh / 2f;
            }
            else
            {
                minx = -mam.zoomThick / 2f;
                maxx = mam.zoomThick / 2f;
                miny = -mam.zoomHigh / 2f;
                maxy = mam.zoomHigh / 2f;
            }
        }
    }

    public float GetMirrirBoundArea_M()
    {
        // Each dimension is divided by 1000 before multiplying, so a 2000 by 500 board gives 2 ×
        // 0.5 = 1.0.
        return mam.GetBoardHeightness() / 1000f * (mam.GetBoardWidthness() / 1000f);
    }

    public string GetMirrorKeyString()
    {
        if (mam != null)
        {
            // When GetModelGroup returns null, the ?. yields null and the key is just the model
            // name.
            return mam.GetModelGroup(true)?.name + mam.name;
        }
        else
            return "";
    }

    public Vector3 GetMirrorNormal_World()
    {
        if (mam != null)
        {
            //横着宽度大于高度的情况
            if (mam.zoomWidth > mam.zoomThick)
            {
                return -mam.thisTran.forward;
            }
            else
            {
                ModelGroupCtl _tempMGC = mam.modelGroupCtl?.GetHaveIDModelGroupCtl();
                if (_tempMGC != null && _tempMGC.component != null)
                {
                    if (_tempMGC.ComponentName.Contains("左"))
                    {
                        if (_tempMGC.mirrorXValue == 1)
                        {
                            return mam.thisTran.right;
                        }
                        else return -mam.thisTran.right;
                    }
                    else
                    {
                        if (_tempMGC.mirrorXValue == 1)
                        {
                            return -mam.thisTran.right;
                        }
                        else return mam.thisTran.right;
                    }
                }
                else
                {
                    // With no group or no component found, it falls back to local +right.
                    return mam.thisTran.right;
                }
            }
        }
        else
            return -Vector3.forward;
    }

    public Vector3 GetMirrorUp_World()
    {
        return mam.thisTran.up;
    }
}
