/*
 * Pushes the render quality for each view mode to the shared QualityManage singleton, pairing the
 * main camera with the directional light that mode uses. 2D forces AppQuality.低 with the 2D light,
 * while 3D and MY keep QualityManage's current quality and pass the shared 3D/MY light. The static
 * helpers each build a bare GameObject holding a new Camera and return the component, leaving
 * naming, placement and destruction to the caller.
 */
using UnityEngine;
using UnityEngine.Rendering;
using BelraDor;
using ModelClass;

namespace RP_Effect
{
    public class EffectCameraMng : MonoBehaviour
    {
        public void Effect2D(EffectData data)
        {
            // Null data returns before QualityManage is touched, so the previous quality stays in
            // force.
            if (data == null)
            {
                return;
            }
            QualityManage.Instance.SetQuality(AppQuality.低, data.maincamera, data.light_directional_2d);
        }

        //3D
        public void Effect3D(EffectData data)
        {
            if (data == null)
            {
                return;
            }
            QualityManage.Instance.SetQuality(QualityManage.Instance.currentQuality, data.maincamera, data.light_directional_3dmy);
        }

        //3DMY
        public void EffectMY(EffectData data)
        {
            if (data == null)
            {
                return;
            }
            QualityManage.Instance.SetQuality(QualityManage.Instance.currentQuality, data.maincamera, data.light_directional_3dmy);
        }

        public static Camera CreateMainCamera()
        {
            //准备主摄像机
            GameObject obj_maincamera = new GameObject();
            return obj_maincamera.AddComponent<Camera>();
        }

        public static Camera CreateSmallWinCamera()
        {
            //准备小窗口摄像机
            GameObject obj_smallwincamera = new GameObject();
            return obj_smallwincamera.AddComponent<Camera>();
        }

        public void ChangeThemeDo(EffectData data, Color? color = null)
        {
        }

        private void ChangeHDRPCameraColor(Camera maincamera, Color? color = null)
        {
        }
    }
}
