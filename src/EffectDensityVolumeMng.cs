/*
 * Exposes Remove, Effect2D, Effect3D and EffectMY handlers that take effect data; each has an
 * empty body, so calling them changes nothing.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class EffectDensityVolumeMng : MonoBehaviour
{
    public void Remove(RP_Effect.EffectData data)
    {
    }

    public void Effect2D(RP_Effect.EffectData data)
    {
    }

    public void Effect3D(RP_Effect.EffectData data)
    {
    }
    public void EffectMY(RP_Effect.EffectData data)
    {
    }
}
