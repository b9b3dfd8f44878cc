/*
 * Quality hook that EffectMng calls last in every 2D, 3D and MY switch; its method bodies are
 * empty.
 */
using UnityEngine;
using UnityEngine.Rendering;
using BelraDor;
using ModelClass;

namespace RP_Effect
{
    public class EffectQualityMng : MonoBehaviour
    {
        public void InitQuality()
        {
        }

        void QualityLow()
        {
        }

        void QualityMedium()
        {
        }

        void QualityHigh()
        {
        }
    }

}
