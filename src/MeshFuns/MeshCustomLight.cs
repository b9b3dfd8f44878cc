/*
 * Attaches a HighlightPlus glow to a mesh renderer's GameObject and later removes it.
 * InitMeshLight sets fixed glow, inner glow and overlay options, all in the given colour, with the
 * glow amount derived from intensity and area. ClearMeshLight destroys the component unless the
 * app runs in Render mode.
 */
using HighlightPlus;
using UnityEngine;
namespace MeshFuns
{
    public static class MeshCustomLight
    {
        public static void InitMeshLight(MeshRenderer meshr, float area, Color curColor, 
            int intensity, LightData lightdata = null)
        {
            if (meshr == null) { return; }
            bool isdisable = false;
            // Without lightdata the effect is highlighted; with it, highlighted follows
            // lightdata.enabled. The component itself is enabled either way.
            if (lightdata != null) { isdisable = !lightdata.enabled; }
            var heep = ZalreRen.UITools.AddMissingComponent<HighlightEffect>(meshr.gameObject);
            var glow = CommFun.CommColor.GetIntensityRealTime(intensity, area);
            heep.effectGroup = TargetOptions.OnlyThisObject;
            heep.fadeInDuration = 0f;
            heep.fadeOutDuration = 0.5f;
            heep.outline = 0;
            heep.glow = glow;
            heep.glowWidth = 2;
            heep.glowQuality = QualityLevel.Highest;
            heep.glowDownsampling = 1;
            heep.glowHQColor = curColor;
            heep.highlighted = !isdisable;
            heep.glowAnimationSpeed = 0f;
            heep.innerGlow = 1;
            heep.innerGlowColor = curColor;
            heep.innerGlowWidth = 2;
            heep.overlayAnimationSpeed = 0f;
            heep.overlayColor = curColor;
            heep.seeThroughIntensity = 0;
            heep.enabled = true;
        }

        public static void ClearMeshLight(MeshRenderer meshr)
        {
            if (meshr == null) { return; }
            // In Render run mode the component is kept. Otherwise DestroyImmediate removes it at
            // once rather than at the end of the frame.
            if (App.Instance.runModel != ZalreRenRunMode.Render)
            {
                var heep = meshr.gameObject.GetComponent<HighlightEffect>();
                //重置组件
                if (heep != null)
                { GameObject.DestroyImmediate(heep); }
            }
        }
    }

}
