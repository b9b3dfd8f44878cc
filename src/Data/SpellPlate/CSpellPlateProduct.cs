/*
 * Describes the product used to fill a plate area: the DProduct id and material name plus texture
 * rotation, UV offset, UV zoom and an optional masking light. Setters compare before writing and
 * return true only on a change, except RotateUV45, which always reports one. GetCreateLight
 * creates the light on demand with intensity 1. Any light property setter creates it,
 * SetCloseLight drops it entirely and SetOpenLight recreates it. The ID overrides add nothing
 * beyond DProduct.
 */
using System;
using System.Collections.Generic;
using Data.Common;
using UnityEngine;
using CommFun;
using ModelClass;
namespace Data.SpellPlate
{
    // 花台图产品定义
    [Serializable]
    public class CSpellPlateProduct : DProduct
    {
        // 纹理旋转角度
        public float rotate;
        // 纹理偏移 u
        public float u_start;
        // 纹理偏移 v
        public float v_start;
        // 纹理缩放 u, u缩放 大于0，往右填充从左向右扩建， 小于0, 往左填充从右向左扩建
        public float u_zoom = 1f;
        // 纹理缩放 v , v缩放 大于0，往上填充从下向上扩建， 小于0 往下填充从上向下扩建
        public float v_zoom = 1f;
        // 遮盖光效
        public LightZALREREN light = null;


        public CSpellPlateProduct()
        {
        }
        public CSpellPlateProduct(long p_id, string mat_name, float rotate = 0f, float u_start = 0f, float v_start = 0f, float u_zoom = 1f, float v_zoom = 1f, LightZALREREN light = null)
        {
            // Every argument after mat_name is optional and defaults to no rotation, zero offset,
            // zoom 1 and no light, matching the field initialisers.
            this.p_id = p_id;
            this.mat_name = mat_name;
            this.rotate = rotate;
            this.u_start = u_start;
            this.v_start = v_start;
            this.u_zoom = u_zoom;
            this.v_zoom = v_zoom;
            this.light = light;
        }
        public override void GetTextureIDs(ref List<long> ids)
        {
            base.GetTextureIDs(ref ids);
        }
        public override void GetComponentIDs(ref List<long> ids)
        {
            base.GetComponentIDs(ref ids);
        }
        public override void ReplaceID(long oldid, long newid)
        {
            base.ReplaceID(oldid, newid);
        }

        // 成员方法
        // 获取灯光指针
        public LightZALREREN GetCreateLight()
        {
            // Only one light instance is kept; once created, later calls return and edit the same
            // object.
            if (this.light == null)
            {
                this.light = new LightZALREREN();
                // 默认强度设为1， 这样就能保证有光效
                this.light.intensity = 1;
            }
            return this.light;
        }

        // 确认是否存在 对于该填充的遮盖光
        public bool CheckHaveCustomLight()
        {
            return this.light != null;
        }

        // 是否存在 纹理缩放
        public bool CheckIsZoom()
        {
            // This is an exact float comparison: any zoom other than exactly 1 on either axis
            // counts, so u=1, v=-1 reports true.
            if (this.u_zoom != 1f)
            {
                return true;
            }
            if (this.v_zoom != 1f)
            {
                return true;
            }
            return false;
        }

        // 获取纹理的旋转角度  
        public float GetRoatate()
        {
            return this.rotate;
        }
        // 获取纹理的偏移 u
        public float GetStartU()
        {
            return this.u_start;
        }
        // 获取纹理的偏移 v
        public float GetStartV()
        {
            return this.v_start;
        }
        // 获取纹理的缩放 u
        public float GetZoomU()
        {
            return this.u_zoom;
        }
        // 获取纹理的缩放 v
        public float GetZoomV()
        {
            return this.v_zoom;
        }
        // 获取遮盖光的方式
        public LightZALREREN GetCustomLight()
        {
            return this.light;
        }

        // 以45度的方式旋转纹理角度
        public bool RotateUV45()
        {
            // Each call adds 45 degrees and then passes the angle through
            // GeometryHelper.TakeAngle; starting from 0, the value before that step is 45. The
            // method returns true whether or not the stored angle ends up different.
            this.rotate += 45;
            this.rotate = GeometryHelper.TakeAngle(this.rotate);
            return true;
        }

        // 设置纹理的旋转角度  
        public bool SetRoatate(float v)
        {
            // Exact float equality decides whether anything changed, so a value that differs only
            // slightly is still written and reported as a change.
            if (this.rotate == v)
            {
                return false;
            }
            this.rotate = v;
            return true;
        }
        // 设置纹理的偏移 u
        public bool SetStartU(float v)
        {
            if (this.u_start == v)
            {
                return false;
            }
            this.u_start = v;
            return true;
        }
        // 设置纹理的偏移 v
        public bool SetStartV(float v)
        {
            if (this.v_start == v)
            {
                return false;
            }
            this.v_start = v;
            return true;
        }
        // 设置纹理的缩放 u
        public bool SetZoomU(float v)
        {
            if (this.u_zoom == v)
            {
                return false;
            }
            this.u_zoom = v;
            return true;
        }
        // 设置纹理的缩放 v
        public bool SetZoomV(float v)
        {
            if (this.v_zoom == v)
            {
                return false;
            }
            this.v_zoom = v;
            return true;
        }
        // 设置自定义光颜色
        public bool SetCustomLightColor(Color c)
        {
            LightZALREREN l = GetCreateLight();
            if (l == null)
            {
                return false;
            }
            // The colour is compared as its comma-separated string form, so two Color values that
            // format to the same text count as unchanged.
            string s = CommColor.ColorToString(c, ',');
            if (l.color == s)
            {
                return false;
            }
            l.color = s;
            return true;
        }
        // 设置自定义光强度
        public bool SetCustomLightIntensity(int i)
        {
            // A new light starts at intensity 1, so calling this with 1 on a product without a
            // light creates the light but returns false; any other value returns true.
            LightZALREREN l = GetCreateLight();
            if (l == null)
            {
                return false;
            }
            if (l == null)
            {
                return false;
            }
            if (l.intensity == i)
            {
                return false;
            }
            l.intensity = i;
            return true;
        }
        // 设置自定义光距离
        public bool SetCustomLightRange(int i)
        {
            // Like the intensity setter, this creates the light when needed, so setting a range
            // also turns the light on.
            LightZALREREN l = GetCreateLight();
            if (l == null)
            {
                return false;
            }
            if (l == null)
            {
                return false;
            }
            if (l.range == i)
            {
                return false;
            }
            l.range = i;
            return true;
        }
        // 关闭遮盖光
        public bool SetCloseLight()
        {
            if (this.light == null)
            {
                return false;
            }
            // Dropping the reference loses colour, intensity and range, and reopening does not
            // restore them.
            this.light = null;
            return true;
        }
        // 开启遮盖光
        public bool SetOpenLight()
        {
            if (this.light != null)
            {
                return false;
            }
            // GetCreateLight already assigns the field, so this assignment stores the same new
            // instance again.
            this.light = GetCreateLight();
            return true;
        }
    }
}
