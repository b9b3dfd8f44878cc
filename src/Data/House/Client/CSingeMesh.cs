/*
 * Holds the data for one simple mesh: a CMeshBusiness object for product, texture, material,
 * jigsaw, gap, UV and model settings, and an optional custom light. Getters return fixed defaults
 * when mb is null. Most setters and model edits create mb first through GetCreateCMeshBusiness and
 * then forward to it. The light can also come from the colorLight string, which Compatible moves
 * into light at the start of the light accessors that read or change light values. The ID walks
 * add mb's ids after the base class's.
 */
using System.Collections.Generic;
using UnityEngine;
using Tool;
using Data.Common;
using ModelClass;

namespace Data.House.Client
{
    //这个类只负责数据 这样数据和UI分开方便其他地方调用这个类
    /// <summary>
    /// 简单的物体数据类
    /// </summary>
    public class CSingeMesh : DBase
    {
        /// <summary>
        /// Null until a setter, a model edit or GetCreateCMeshBusiness creates it. Getters check
        /// for null and fall back to defaults.
        /// </summary>
        public CMeshBusiness mb;// 业务类，记录贴图和材质等
        /// <summary>
        /// A colour string that Compatible copies into light and then sets back to null.
        /// </summary>
        public string colorLight;
        public LightZALREREN light;

        public CSingeMesh()
        {
        }
        #region 获取
        /// <summary>
        /// 获取集合对象里面的所有贴图ID 用于加载共享贴图
        /// </summary>
        /// <returns></returns>
        public override void GetTextureIDs(ref List<long> ids)
        {
            // Base ids first, then mb's if mb exists. GetComponentIDs and ReplaceID follow the
            // same pattern.
            base.GetTextureIDs(ref ids);
            if (mb != null)
            {
                mb.GetTextureIDs(ref ids);
            }
        }
        /// <summary>
        /// 获取集合对象里面的所有构建ID 用于加载共享构建资源
        /// </summary>
        /// <returns></returns>
        public override void GetComponentIDs(ref List<long> ids)
        {
            base.GetComponentIDs(ref ids);
            if (mb != null)
            {
                mb.GetComponentIDs(ref ids);
            }
        }
        /// <summary>
        /// 对象对比值 如果存在oldid则替换 用于替换
        /// </summary>
        public override void ReplaceID(long oldid, long newid)
        {
            base.ReplaceID(oldid, newid);
            if (mb != null)
            {
                mb.ReplaceID(oldid, newid);
            }
        }
        #endregion
        public CMeshBusiness GetCreateCMeshBusiness()
        {
            if (this.mb == null)
            {
                this.mb = new CMeshBusiness();
            }
            return this.mb;
        }
        /// <summary>
        /// If colorLight holds a value, copies it into light, creating light with intensity 1 when
        /// none exists, then nulls colorLight so the move happens only once. A null colorLight
        /// leaves light untouched.
        /// </summary>
        void Compatible()
        {
            if (this.colorLight == null)
            {
                return;
            }
            if (this.light == null)
            {
                this.light = new LightZALREREN();
                this.light.intensity = 1;
            }
            this.light.color = this.colorLight;
            this.colorLight = null;
        }
        /// <summary>
        /// Without mb, texture ids are null, material names are empty strings, the jigsaw type is 0
        /// and the jigsaw parameter is empty.
        /// </summary>
        public long? GetProductTextureID(byte index)
        {
            if (mb == null)
            {
                return null;
            }
            return mb.GetProductTextureID(index);
        }
        public string GetProductMaterialName(byte index)
        {
            if (mb == null)
            {
                return string.Empty;
            }
            return mb.GetProductMaterialName(index);
        }
        public int GetJigsawType()
        {
            if (this.mb == null)
            {
                return 0;
            }
            return this.mb.GetJigsawType();
        }
        public string GetJigsawPar()
        {
            if (this.mb == null)
            {
                return "";
            }
            return this.mb.GetJigsawPar();
        }
        public long? GetGapProductTextureID()
        {
            if (mb == null)
            {
                return null;
            }
            return mb.GetGapProductTextureID();
        }
        public string GetGapProductMaterialName()
        {
            if (mb == null)
            {
                return string.Empty;
            }
            return mb.GetGapProductMaterialName();
        }
        /// <summary>
        /// Rotation and start offsets default to 0 and zoom to 1, so a mesh without mb reads as
        /// unrotated, unshifted and unscaled.
        /// </summary>
        public float GetRoatate()
        {
            if (this.mb == null)
            {
                return 0;
            }
            return this.mb.GetRoatate();
        }
        public float GetStartU()
        {
            if (this.mb == null)
            {
                return 0;
            }
            return this.mb.GetStartU();
        }
        public float GetStartV()
        {
            if (this.mb == null)
            {
                return 0;
            }
            return this.mb.GetStartV();
        }
        public float GetZoomU()
        {
            if (this.mb == null)
            {
                return 1;
            }
            return this.mb.GetZoomU();
        }
        public float GetZoomV()
        {
            if (this.mb == null)
            {
                return 1;
            }
            return this.mb.GetZoomV();
        }
        public Vector2 GetStartUV()
        {
            if (this.mb == null)
            {
                return Vector2.zero;
            }
            return this.mb.GetStartUV();
        }
        #region 定制灯光
        /// <summary>
        /// Parses the stored colour string with CommFun.CommColor.StringToColor. default_v is
        /// returned only when there is still no light after Compatible.
        /// </summary>
        public Color GetCustomLightColor(Color default_v)
        {
            Compatible();
            if (this.light != null)
            {
                return CommFun.CommColor.StringToColor(this.light.color);
            }
            return default_v;
        }
        public int GetCustomLightIntensity(int default_v)
        {
            Compatible();
            if (this.light != null)
            {
                return this.light.intensity;
            }
            return default_v;
        }
        public int GetCustomLightRange(int default_v)
        {
            Compatible();
            if (this.light != null)
            {
                return this.light.range;
            }
            return default_v;
        }
        /// <summary>
        /// Returns the live light object, so edits made to it change this mesh directly.
        /// </summary>
        public LightZALREREN GetCustomLight()
        {
            Compatible();
            return this.light;
        }
        #endregion
        public CMeshBusiness GetCMeshBusiness()
        {
            return this.mb;
        }
        public bool CheckHaveBusinessModelIsSpellPlate()
        {
            if (this.mb == null)
            {
                return false;
            }
            return this.mb.CheckHaveBusinessModelIsSpellPlate();
        }
        public bool CheckHaveBusinessModel()
        {
            if (this.mb == null)
            {
                return false;
            }
            return this.mb.CheckHaveBusinessModel();
        }
        public bool CheckIsJigsaw()
        {
            if (this.mb == null)
            {
                return false;
            }
            return this.mb.CheckIsJigsaw();
        }
        public bool CheckIsZoom()
        {
            if (this.mb == null)
            {
                return false;
            }
            return this.mb.CheckIsZoom();
        }
        /// <summary>
        /// Also true when only colorLight was set, because Compatible first turns it into a light.
        /// </summary>
        public bool CheckHaveCustomLight()
        {
            Compatible();
            return this.light != null;
        }
        /// <summary>
        /// Each setter creates mb on demand. The local mb shadows the field but refers to the same
        /// object, and the CMeshBusiness setter's result is returned as it is.
        /// </summary>
        public bool SetProduct(long p_id, string mat_name, byte index = 0)
        {
            CMeshBusiness mb = GetCreateCMeshBusiness();
            if (mb == null)
            {
                return false;
            }
            return mb.SetProduct(p_id, mat_name, index);
        }
        public bool SetTextureID(long p_id, byte index = 0)
        {
            CMeshBusiness mb = GetCreateCMeshBusiness();
            if (mb == null)
            {
                return false;
            }
            return mb.SetTextureID(p_id, index);
        }
        public bool SetMaterialName(string mat_name, byte index = 0)
        {
            CMeshBusiness mb = GetCreateCMeshBusiness();
            if (mb == null)
            {
                return false;
            }
            return mb.SetMaterialName(mat_name, index);
        }
        public bool SetJigsawType(int v)
        {
            CMeshBusiness mb = GetCreateCMeshBusiness();
            if (mb == null)
            {
                return false;
            }
            return mb.SetJigsawType(v);
        }
        public bool SetJigsawPar(string s)
        {
            CMeshBusiness mb = GetCreateCMeshBusiness();
            if (mb == null)
            {
                return false;
            }
            return mb.SetJigsawPar(s);
        }
        public bool SetGapProduct(long p_id, string mat_name)
        {
            CMeshBusiness mb = GetCreateCMeshBusiness();
            if (mb == null)
            {
                return false;
            }
            return mb.SetGapProduct(p_id, mat_name);
        }
        public bool SetGapTextureID(long tid)
        {
            CMeshBusiness mb = GetCreateCMeshBusiness();
            if (mb == null)
            {
                return false;
            }
            return mb.SetGapTextureID(tid);
        }
        public bool SetGapMaterialName(string mat_name)
        {
            CMeshBusiness mb = GetCreateCMeshBusiness();
            if (mb == null)
            {
                return false;
            }
            return mb.SetGapMaterialName(mat_name);
        }
        public bool SetRoatate(float v)
        {
            CMeshBusiness mb = GetCreateCMeshBusiness();
            if (mb == null)
            {
                return false;
            }
            return mb.SetRoatate(v);
        }
        public bool SetStartU(float v)
        {
            CMeshBusiness mb = GetCreateCMeshBusiness();
            if (mb == null)
            {
                return false;
            }
            return mb.SetStartU(v);
        }
        public bool SetStartV(float v)
        {
            CMeshBusiness mb = GetCreateCMeshBusiness();
            if (mb == null)
            {
                return false;
            }
            return mb.SetStartV(v);
        }
        public bool SetStartUV(Vector2 v)
        {
            CMeshBusiness mb = GetCreateCMeshBusiness();
            if (mb == null)
            {
                return false;
            }
            return mb.SetStartUV(v);
        }
        public bool SetZoomU(float v)
        {
            CMeshBusiness mb = GetCreateCMeshBusiness();
            if (mb == null)
            {
                return false;
            }
            return mb.SetZoomU(v);
        }
        public bool SetZoomV(float v)
        {
            CMeshBusiness mb = GetCreateCMeshBusiness();
            if (mb == null)
            {
                return false;
            }
            return mb.SetZoomV(v);
        }
        public bool SetMeshModel(ComponentModel com)
        {
            CMeshBusiness mb = GetCreateCMeshBusiness();
            if (mb == null)
            {
                return false;
            }
            return mb.SetMeshModel(com);
        }
        #region 设置灯光
        /// <summary>
        /// Null l with no light means no change; null l with a light clears it. With no light yet,
        /// a new light is built from l's colour, intensity and range plus fixed remaining
        /// arguments, so l itself is not stored. Otherwise only colour, intensity and range are
        /// compared and copied, and false means all three already matched.
        /// </summary>
        public bool SetCustomLight(LightZALREREN l)
        {
            Compatible();
            if (l == null && light == null)
            {
                return false;
            }
            if (l == null)
            {
                light = null;
                return true;
            }
            if (light == null)
            {
                light = new LightZALREREN(l.color, l.intensity, l.range, LightZALRERENType.自发光, 0, 50, true);
                return true;
            }
            if (light.color == l.color && light.intensity == l.intensity && light.range == l.range)
            {
                return false;
            }
            light.color = l.color;
            light.intensity = l.intensity;
            light.range = l.range;
            return true;
        }
        /// <summary>
        /// Works like the object overload but takes separate values and cannot clear the light.
        /// </summary>
        public bool SetCustomLight(string _color, int _intensity, int _range)
        {
            Compatible();
            if (light == null)
            {
                light = new LightZALREREN(_color, _intensity, _range, LightZALRERENType.自发光, 0, 50, true);
                return true;
            }
            if (light.color == _color && light.intensity == _intensity && light.range == _range)
            {
                return false;
            }
            light.color = _color;
            light.intensity = _intensity;
            light.range = _range;
            return true;

        }
        /// <summary>
        /// Clears both colorLight and light without calling Compatible. Clearing colorLight as well
        /// keeps Compatible from rebuilding the light on the next read.
        /// </summary>
        public void SetCustomLight()
        {
            colorLight = null;
            light = null;
        }
        /// <summary>
        /// Only edits an existing light and returns false when there is none. The colour is
        /// converted with CommFun.CommColor.ColorToString(c, ',') and compared as that string.
        /// </summary>
        public bool SetCustomLightColor(Color c)
        {
            Compatible();
            if (this.light == null)
            {
                return false;
            }
            string color = CommFun.CommColor.ColorToString(c, ',');
            if (light.color == color)
            {
                return false;
            }
            light.color = color;
            return true;
        }
        /// <summary>
        /// Like the colour setter, this needs an existing light and returns false when the value is
        /// unchanged.
        /// </summary>
        public bool SetCustomLightIntensity(int i)
        {
            Compatible();
            if (this.light == null)
            {
                return false;
            }
            if (light.intensity == i)
            {
                return false;
            }
            light.intensity = i;
            return true;
        }
        public bool SetCustomLightRange(int i)
        {
            Compatible();
            if (this.light == null)
            {
                return false;
            }
            if (light.range == i)
            {
                return false;
            }
            light.range = i;
            return true;
        }
        #endregion
        /// <summary>
        /// Rotates by 90 when mb has a business model and by 45 otherwise, creating mb first if
        /// needed.
        /// </summary>
        public void AddValueRotate()
        {
            CMeshBusiness mb = GetCreateCMeshBusiness();
            if (mb == null)
            {
                return;
            }
            if (mb.CheckHaveBusinessModel())
            {
                mb.AddValueRotate(90);
            }
            else
            {
                mb.AddValueRotate(45);
            }
        }
        /// <summary>
        /// Creates mb even when there was none, then asks it to delete its model.
        /// </summary>
        public bool DeleteBusinessModel()
        {
            CMeshBusiness mb = GetCreateCMeshBusiness();
            if (mb == null)
            {
                return false;
            }
            return mb.DeleteBusinessModel();
        }
        /// <summary>
        /// A null target clears mb; otherwise mb becomes the result of Copy.CopyData on the target
        /// rather than the target itself.
        /// </summary>
        public void CopyCMeshBusiness(CMeshBusiness mb_target)
        {
            if (mb_target == null)
            {
                this.mb = null;
                return;
            }
            this.mb = Copy.CopyData(mb_target);
        }
        /// <summary>
        /// Takes mb, colorLight and light from a copy of target made with Copy.CopyData and leaves
        /// this object's other fields alone. A null target or a null copy changes nothing.
        /// Compatible is not run, so a pending colorLight is carried over as it is.
        /// </summary>
        public void TongKuan(CSingeMesh target)
        {
            if (target == null)
            {
                return;
            }
            CSingeMesh target_copy = Copy.CopyData(target);
            if (target_copy == null)
            {
                return;
            }
            this.mb = target_copy.mb;
            this.colorLight = target_copy.colorLight;
            this.light = target_copy.light;
        }

        /// <summary>
        /// The model edits create mb first, while the UV edits below do nothing when mb is null.
        /// </summary>
        public void MirrorXMeshModel()
        {
            CMeshBusiness mb = GetCreateCMeshBusiness();
            if (mb == null)
            {
                return;
            }
            mb.MirrorXMeshModel();
        }
        public void MirrorYMeshModel()
        {
            CMeshBusiness mb = GetCreateCMeshBusiness();
            if (mb == null)
            {
                return;
            }
            mb.MirrorYMeshModel();
        }
        public void RotateMeshModel()
        {
            CMeshBusiness mb = GetCreateCMeshBusiness();
            if (mb == null)
            {
                return;
            }
            mb.RotateMeshModel();
        }

        /// <summary>
        /// Does nothing without mb; otherwise the centre and angle are passed through unchanged.
        /// </summary>
        public void MirrorXUV(int center)
        {
            if (this.mb == null)
            {
                return;
            }
            this.mb.MirrorXUV(center);
        }
        public void MirrorYUV(int center)
        {
            if (this.mb == null)
            {
                return;
            }
            this.mb.MirrorYUV(center);
        }
        public void RotateUV(Vector2 c, int angle)
        {
            if (this.mb == null)
            {
                return;
            }
            this.mb.RotateUV(c, angle);
        }
    }
}
