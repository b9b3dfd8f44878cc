/*
 * Offers a singleton Instance set in Awake, effect-data handlers for Remove, 2D, 3D and MY, and a
 * CheckLoop taking a view number. Every handler body is empty, so calls have no effect.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class EffectReflectionProbeMng : MonoBehaviour
{
    public static EffectReflectionProbeMng Instance { get; private set; }
    void Awake()
    {
        Instance = this;
    }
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
    public void CheckLoop(RP_Effect.EffectData data, int view)
    {
    }
}
