/*
 * Volume stage of each view switch. Every Effect method sets CurentUseRayTracing to false, and
 * EffectMng.CheckCurentUseRayTracing combines that flag with the light manager's. EffectMng also
 * invokes Remove and the panorama screenshot hooks, whose bodies are empty.
 */
using UnityEngine;
using UnityEngine.Rendering;

namespace RP_Effect
{
    public class EffectVolumeMng : MonoBehaviour
    {
        private bool b_jietu_before_bloom;
        private bool b_jietu_before_motionblur;
        private bool b_jietu_before_globalillumination;

        public bool CurentUseRayTracing { get; private set; }

        private void Awake()
        {
        }


        public void Remove(EffectData data)
        {
        }

        //2D
        public void Effect2D(EffectData data)
        {
            CurentUseRayTracing = false;
        }

        //3D
        public void Effect3D(EffectData data)
        {
            CurentUseRayTracing = false;
        }

        //3DMY
        public void EffectMY(EffectData data)
        {
            CurentUseRayTracing = false;
        }

        //截图之前执行
        public void JieTuPanoramaBeforeDo()
        {
        }

        //结束截图要做的事
        public void JieTuPanoramaAfterDo()
        {
        }

    }

}
