/*
 * Switches the scene between the 2D directional light and the shared 3D/MY light by activating one
 * light's GameObject and deactivating the other's, then sets the active light's intensity to 0.7.
 * 2D also fixes its light's rotation, and 3D and MY do the same thing. Instance points at
 * whichever component woke most recently.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

namespace RP_Effect
{
    public class EffectLightMng : MonoBehaviour
    {
        public static EffectLightMng Instance { get; private set; }

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Every Effect method sets this to false, so it reads false after any view switch;
        /// EffectMng.CheckCurentUseRayTracing combines it with the volume manager's flag.
        /// </summary>
        public bool CurentUseRayTracing { get; private set; }

        /// <summary>
        /// Null lights are skipped, so an EffectData missing one of its two lights still switches
        /// the other.
        /// </summary>
        static void LightActive(Light target, bool b)
        {
            if (target == null)
            {
                return;
            }
            target.gameObject.SetActive(b);
        }

        static void LightActive(List<Light> target, bool b)
        {
            if (target == null)
            {
                return;
            }
            for (int i = 0; i < target.Count; i++)
            {
                LightActive(target[i], b);
            }
        }


        public void Effect2D(EffectData data)
        {
            // The flag is cleared before the null check, so even a call with null data leaves ray
            // tracing reported off.
            CurentUseRayTracing = false;
            if (data == null)
            {
                return;
            }
            LightActive(data.light_directional_2d, true);
            LightActive(data.light_directional_3dmy, false);
            if (data != null && data.light_directional_2d != null)
            {
                // Euler angles (45, 30, 0) tilt the light 45 degrees about X and turn it 30
                // degrees about Y, overwriting any rotation set elsewhere.
                data.light_directional_2d.transform.eulerAngles = new Vector3(45, 30, 0);
            }
            if (data.light_directional_2d != null)
            {
                data.light_directional_2d.intensity = 0.7f;
            }
        }

        //3D
        public void Effect3D(EffectData data)
        {
            CurentUseRayTracing = false;
            if (data == null)
            {
                return;
            }
            LightActive(data.light_directional_2d, false);
            LightActive(data.light_directional_3dmy, true);
            if (data.light_directional_3dmy != null)
            {
                data.light_directional_3dmy.intensity = 0.7f;
            }
        }

        public void EffectMY(EffectData data)
        {
            CurentUseRayTracing = false;
            if (data == null)
            {
                return;
            }
            LightActive(data.light_directional_2d, false);
            LightActive(data.light_directional_3dmy, true);
            if (data.light_directional_3dmy != null)
            {
                data.light_directional_3dmy.intensity = 0.7f;
            }
        }
    }
}
