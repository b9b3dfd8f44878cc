/*
 * Builds and plays one light animation: a single rotation track on the light's GameObject,
 * anchored at the light's world position when the track is built. UpdateAnimation clears anis and
 * then follows aniType. It either turns the light once around y at a fixed x tilt, or tilts x from
 * 10 to 80 degrees at a fixed y. Do samples the track at t and writes the sampled offset and
 * angles to the target's world position and rotation. GetAniTypes lists the eight types that the
 * switch handles.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VideoRecord
{
    public class RecordDataAniLightSinge : RecordDataAniSingeMesh
    {
        /// <summary>
        /// The initializer runs before the constructor body, so a new entry that is not a copy
        /// builds the 10-degree y turn.
        /// </summary>
        public override AniType aniType { get; protected set; }= AniType.light_x_10_y_0_360;//动画类型，

        public RecordDataAniLightSinge(RecordDataAniLight belong,bool b_copy = false)
        {
            this.belong = belong;

            // Copy passes true and fills the new entry through CopyTo instead of rebuilding it
            // here.
            if (!b_copy)
            {
                UpdateAnimation();
            }
        }

        public override RecordDataAniSinge Copy(RecordDataAni belong)
        {
            var o = new RecordDataAniLightSinge(belong as RecordDataAniLight, true);
   
            CopyTo(o);
            return o;
        }

        public override List<AniType> GetAniTypes()
        {
            List<AniType> list = new List<AniType>();
            list.Add(AniType.light_x_10_y_0_360);
            list.Add(AniType.light_x_20_y_0_360);
            list.Add(AniType.light_x_30_y_0_360);
            list.Add(AniType.light_x_40_y_0_360);
            list.Add(AniType.light_x_10_80_y_0);
            list.Add(AniType.light_x_10_80_y_90);
            list.Add(AniType.light_x_10_80_y_180);
            list.Add(AniType.light_x_10_80_y_270);
            return list;
        }
        
        protected override void UpdateAnimation()
        {
            base.UpdateAnimation();

            //清除之前保存的动画
            anis.Clear();

            if (!(belong is RecordDataAniLight))
            {
                return;
            }
            
            // Example: light_x_30_y_0_360 calls InitAni_y_0_360(30), a y turn from 0 to 360 with x
            // held at 30; light_x_10_80_y_90 calls InitAni_x_10_80(90), an x tilt from 10 to 80
            // with y held at 90. Any other type leaves anis empty.
            switch (aniType)
            {
                case AniType.light_x_10_y_0_360:
                    {
                        InitAni_y_0_360(10);
                        break;
                    }
                case AniType.light_x_20_y_0_360:
                {
                    InitAni_y_0_360(20);
                    break;
                }
                case AniType.light_x_30_y_0_360:
                {
                    InitAni_y_0_360(30);
                    break;
                }
                case AniType.light_x_40_y_0_360:
                {
                    InitAni_y_0_360(40);
                    break;
                }
                case AniType.light_x_10_80_y_0:
                {
                    InitAni_x_10_80(0);
                    break;
                }
                case AniType.light_x_10_80_y_90:
                {
                    InitAni_x_10_80(90);
                    break;
                }
                case AniType.light_x_10_80_y_180:
                {
                    InitAni_x_10_80(180);
                    break;
                }case AniType.light_x_10_80_y_270:
                {
                    InitAni_x_10_80(270);
                    break;
                }
                
                default:
                    break;
            }
        }

        private void InitAni_y_0_360(float x)
        {
            RecordDataAniLight record = belong as RecordDataAniLight;
            if (record==null)
            {
                return;
            }

            if (record.light == null)
            {
                return;
            }
            
            //原地旋转一圈
            AniTranSinge ani = new AniTranSinge(record.GetCenter_M());
            // new Vector3(x, 0f) sets z to 0, so the track runs from (x, 0, 0) to (x, 360, 0) over
            // the time span 0 to 1.
            ani.AddRotateXYZ(CurveType.e_line, 0f, 1f, new Vector3(x, 0f), new Vector3(x, 360f));
            
            anis.Add(record.light.gameObject, ani);

        }
        private void InitAni_x_10_80(float y)
        {
            RecordDataAniLight record = belong as RecordDataAniLight;
            //belong必须设置对
            if (record==null)
            {
                return;
            }

            if (record.light == null)
            {
                return;
            }
            
            // Uses the same anchor as InitAni_y_0_360, the light's world position from
            // GetCenter_M.
            AniTranSinge ani = new AniTranSinge(record.GetCenter_M());
            ani.AddRotateXYZ(CurveType.e_line, 0f, 1f, new Vector3(10f, y, 0f), new Vector3(80f, y, 0f));
    
            anis.Add(record.light.gameObject, ani);
        }
        
        //实际干活的
        //根据 Animation中的记录，执行动画
        protected override void Do(Transform target, AniTranSinge ani, float t)
        {
            DoLight(target, ani, t);
        }
        
        protected void DoLight(Transform target, AniTranSinge ani, float t)
        {
            if (target == null)
            {
                return;
            }

            if (ani == null)
            {
                return;
            }

            float x_rotate = 0;
            float y_rotate = 0;
            float z_rotate = 0;
            Vector3 vc_xyz = Vector3.one;
            Vector3 vc_offset = Vector3.zero;
            // The angles and the offset start at zero and the scale at one, so those defaults
            // remain for any value Get leaves unchanged.
            ani.Get(t, ref x_rotate, ref y_rotate, ref z_rotate, ref vc_xyz, ref vc_offset);

            Vector3 rotate = new Vector3(x_rotate, y_rotate, z_rotate);
            var anchor = ani.anchor;
            
            // Position and rotation are set in world space and replace whatever the light had;
            // DoBackAni on the owning RecordDataAniLight puts the recorded local values back.
            target.position = anchor +vc_offset;
            target.rotation =Quaternion.Euler(rotate);
        }
        
    }
}
