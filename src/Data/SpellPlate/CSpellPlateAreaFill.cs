/*
 * Describes how one plate area is filled, for both fill and opening areas: two integer offsets, a
 * fill-type byte, a product carrying the texture id, material and UV settings, and two optional
 * newer parts, a fill way and an area attribute. Most getters forward to one of these parts and
 * return a neutral default (0, 1 for zoom, empty string, null or false) when the part is absent,
 * without creating it. Setters that act on a part go through the GetCreate methods, so the part
 * stays in place even when the value did not change. ID collection and replacement visit the
 * product, then the fill way, then the attribute.
 */
using System;
using System.Collections.Generic;
using Data;
using Data.Common;
using Data.SpellPlate;
using UnityEngine;
using ModelClass;

namespace Data.SpellPlate
{
    // 定义区域 (填充区域， 开口区域通用)
    // 从属于 花台图CSpellPlate
    [Serializable]
    public class CSpellPlateAreaFill : DBase
    {
        // 区域 偏移量
        public int offset_forward = 0;
        public int offset_back = 0;
        // 填充类型
        //  产品填充
        //  颜色填充
        public byte filltype = (byte)1;
        // 产品对象
        public CSpellPlateProduct p;



        // 产品填充方式（新定制方式）
        public CSpellPlateAreaFillWay fillway;
        // 特性属性（新定制功能）
        public CSpellPlateAreaAttribute att;


        /// <summary>
        /// The default constructor creates the product at once, which asks
        /// ConfigDataManger.Instance for the default material's texture id; fillway and att stay
        /// null until first used.
        /// </summary>
        public CSpellPlateAreaFill()
        {
            filltype = (byte)1;
            offset_forward = 0;
            offset_back = 0;
            p = GetCreateCSpellPlateProduct();
        }
        /// <summary>
        /// Builds the product directly from the given texture id and material name, without the
        /// config lookup. Like the other constructor, it leaves fillway and att unset.
        /// </summary>
        public CSpellPlateAreaFill(long p_id, string mat_name, int offset_forward = 0, int offset_back = 0, byte filltype = (byte)1)
        {
            this.offset_forward = offset_forward;
            this.offset_back = offset_back;
            this.p = new CSpellPlateProduct(p_id, mat_name);
            this.filltype = filltype;
        }
        public override void GetTextureIDs(ref List<long> ids)
        {
            base.GetTextureIDs(ref ids);
            // Each part is optional and is visited only when present, in the order product, fill
            // way, attribute; component IDs and ID replacement use the same order.
            if (p != null)
            {
                p.GetTextureIDs(ref ids);
            }
            if (fillway != null)
            {
                fillway.GetTextureIDs(ref ids);
            }
            if (att != null)
            {
                att.GetTextureIDs(ref ids);
            }
        }
        public override void GetComponentIDs(ref List<long> ids)
        {
            base.GetComponentIDs(ref ids);
            if (p != null)
            {
                p.GetComponentIDs(ref ids);
            }
            if (fillway != null)
            {
                fillway.GetComponentIDs(ref ids);
            }
            if (att != null)
            {
                att.GetComponentIDs(ref ids);
            }
        }
        public override void ReplaceID(long oldid, long newid)
        {
            base.ReplaceID(oldid, newid);
            if (p != null)
            {
                p.ReplaceID(oldid, newid);
            }
            if (fillway != null)
            {
                fillway.ReplaceID(oldid, newid);
            }
            if (att != null)
            {
                att.ReplaceID(oldid, newid);
            }
        }

        // 自定义方法
        // 创建产品对象
        public CSpellPlateProduct GetCreateCSpellPlateProduct()
        {
            // When no product exists, a fixed default material name is resolved to its texture id
            // through the configuration manager, and both are stored in the new product. An
            // existing product is returned unchanged.
            if (p == null)
            {
                string mat_name = "木纹_亚光";
                long mat_id = ConfigDataManger.Instance.GetMaterialTextureID(mat_name);
                this.p = new CSpellPlateProduct(mat_id, mat_name);
            }
            return p;
        }
        // 创建材质填充方式（新定制方式）
        public CSpellPlateAreaFillWay GetCreateCSpellPlateAreaFillWay()
        {
            // Created on demand like the product, but with no arguments and no lookup.
            if (fillway == null)
            {
                fillway = new CSpellPlateAreaFillWay();
            }
            return fillway;
        }
        // 创建区域特性属性（新定制功能）
        public CSpellPlateAreaAttribute GetCreateCSpellPlateAreaAttribute()
        {
            if (att == null)
            {
                att = new CSpellPlateAreaAttribute();
            }
            return att;
        }
        // 获取前偏移量
        public int GetPlateOffsetForward()
        {
            return this.offset_forward;
        }
        // 获取后偏移量
        public int GetPlateOffsetBack()
        {
            return this.offset_back;
        }
        // 获取 产品纹理ID
        public long? GetProductTextureID()
        {
            // The return type is nullable so that a missing product can be told apart from any
            // real id.
            if (p == null)
            {
                return null;
            }
            return p.GetProductTextureID();
        }
        public string GetProductMaterialName()
        {
            if (p == null)
            {
                return "";
            }
            return p.GetProductMaterialName();
        }

        // 获取区域填充类型
        public CSpellPlateAreaFillType GetFillType()
        {
            // The raw byte is cast back without a range check, so an unknown stored byte becomes
            // an undefined enum value rather than an error.
            return (CSpellPlateAreaFillType)(this.filltype);
        }

        public long GetFillWayType()
        {
            // 0L is also the value SetFillWayUsePingBan stores, so an area with no fill way reads
            // the same as one switched to texture filling.
            if (fillway == null)
            {
                return 0L;
            }
            return fillway.GetFillWayType();
        }
        public string GetFillWayParString()
        {
            if (fillway == null)
            {
                return "";
            }
            return fillway.GetFillWayParString();
        }
        public int GetFillWayRotate()
        {
            if (fillway == null)
            {
                return 0;
            }
            return fillway.GetFillWayRotate();
        }

        // 获取纹理的旋转角度  
        public float GetRoatate()
        {
            // The texture transform getters return rotation 0 and offset 0 when there is no
            // product.
            if (p == null)
            {
                return 0f;
            }
            return p.GetRoatate();
        }

        // 获取纹理的偏移 x
        public float GetStartU()
        {
            if (p == null)
            {
                return 0f;
            }
            return p.GetStartU();
        }
        // 获取纹理的偏移 y
        public float GetStartV()
        {
            if (p == null)
            {
                return 0f;
            }
            return p.GetStartV();
        }
        // 获取纹理的缩放 x
        public float GetZoomU()
        {
            // Zoom falls back to 1 rather than 0, so a missing product reads as unscaled,
            // consistent with CheckIsZoom returning false.
            if (p == null)
            {
                return 1f;
            }
            return p.GetZoomU();
        }
        // 获取纹理的缩放 y
        public float GetZoomV()
        {
            if (p == null)
            {
                return 1f;
            }
            return p.GetZoomV();
        }
        // 获取遮盖光的方式
        public LightZALREREN GetCustomLight()
        {
            // Returns null both when there is no product and when the product has no light, so
            // this value alone cannot tell the two cases apart.
            if (p == null)
            {
                return null;
            }
            return p.GetCustomLight();
        }

        // 获取区域特性类型（新定制功能）
        public SpellPlateAreaAttributeType GetSpellPlateAreaAttributeType()
        {
            if (att == null)
            {
                // A missing attribute reports e_none, and CheckIsDoorArea reports false, so an
                // area never given an attribute behaves as a plain area.
                return SpellPlateAreaAttributeType.e_none;
            }
            return att.GetSpellPlateAreaAttributeType();
        }
        // 获取区域特性描述（新定制功能）
        public string GetSpellPlateAreaAttributeString()
        {
            if (att == null)
            {
                return "";
            }
            return att.GetSpellPlateAreaAttributeString();
        }
        // 获取区域特性 格栅门的 格栅配置（新定制功能）
        public ComponentModel GetSpellPlateAreaAttributeDoorLockModel()
        {
            if (att == null)
            {
                return null;
            }
            return att.GetSpellPlateAreaAttributeDoorLockModel();
        }
        // 区域特性 格栅门的 格栅配置 的 锚点类型（新定制功能）
        public DoorLockAnchor GetSpellPlateAreaAttributeDoorLockAnchorType()
        {
            if (att == null)
            {
                // The centred anchor and zero offset match the attribute's own fallbacks, so
                // absence at either level gives the same defaults.
                return DoorLockAnchor.center;
            }
            return att.GetSpellPlateAreaAttributeDoorLockAnchorType();
        }
        // 区域特性 格栅门的 格栅配置 的 偏移（新定制功能）
        public Vector2 GetSpellPlateAreaAttributeDoorLockDpos()
        {
            if (att == null)
            {
                return Vector2.zero;
            }
            return att.GetSpellPlateAreaAttributeDoorLockDpos();
        }

        // 确认是否为格栅门
        public bool CheckIsDoorArea()
        {
            if (att == null)
            {
                return false;
            }
            return att.CheckIsDoorArea();
        }
        // 确认是否存在 对于该填充的遮盖光（没有填充返回 false）
        public bool CheckHaveCustomLight()
        {
            if (p == null)
            {
                return false;
            }
            return p.CheckHaveCustomLight();
        }
        // 检查是否存在 格栅组件（新定制功能）
        public bool CheckHaveLockModel()
        {
            // If att exists but has no door lock yet, the call through att creates an empty door
            // lock before answering false.
            if (att == null)
            {
                return false;
            }
            return att.CheckHaveLockModel();
        }
        // 是否存在 纹理缩放
        public bool CheckIsZoom()
        {
            if (p == null)
            {
                return false;
            }
            return p.CheckIsZoom();
        }

        // 设置纹理id
        public bool SetTextureID(long tid)
        {
            // The local p hides the field but holds the same product returned by the creating
            // getter, so the change reaches the stored product. Every product setter below follows
            // this pattern.
            CSpellPlateProduct p = GetCreateCSpellPlateProduct();
            if (p == null)
            {
                return false;
            }
            return p.SetTextureID(tid);
        }
        // 设置材质名称
        public bool SetMaterialName(string mat_name)
        {
            CSpellPlateProduct p = GetCreateCSpellPlateProduct();
            if (p == null)
            {
                return false;
            }
            return p.SetMaterialName(mat_name);
        }
        // 以45度的方式旋转纹理角度
        public bool RotateUV45()
        {
            // Unlike SetRoatate, this always reports a change, because the product's RotateUV45
            // returns true unconditionally.
            CSpellPlateProduct p = GetCreateCSpellPlateProduct();
            if (p == null)
            {
                return false;
            }
            return p.RotateUV45();
        }
        // 旋转纹理角度
        public bool SetRoatate(float v)
        {
            CSpellPlateProduct p = GetCreateCSpellPlateProduct();
            if (p == null)
            {
                return false;
            }
            return p.SetRoatate(v);
        }
        // 设置纹理的偏移 x
        public bool SetStartU(float v)
        {
            CSpellPlateProduct p = GetCreateCSpellPlateProduct();
            if (p == null)
            {
                return false;
            }
            return p.SetStartU(v);
        }
        // 设置纹理的偏移 y
        public bool SetStartV(float v)
        {
            CSpellPlateProduct p = GetCreateCSpellPlateProduct();
            if (p == null)
            {
                return false;
            }
            return p.SetStartV(v);
        }
        // 设置纹理的缩放 x
        public bool SetZoomU(float v)
        {
            CSpellPlateProduct p = GetCreateCSpellPlateProduct();
            if (p == null)
            {
                return false;
            }
            return p.SetZoomU(v);
        }
        // 设置纹理的缩放 y
        public bool SetZoomV(float v)
        {
            CSpellPlateProduct p = GetCreateCSpellPlateProduct();
            if (p == null)
            {
                return false;
            }
            return p.SetZoomV(v);
        }
        // 设置自定义光颜色
        public bool SetCustomLightColor(Color c)
        {
            // Each light property setter goes through the product's creating light getter, so
            // setting a property also turns the light on if it was off.
            CSpellPlateProduct p = GetCreateCSpellPlateProduct();
            if (p == null)
            {
                return false;
            }
            return p.SetCustomLightColor(c);
        }
        // 设置自定义光强度
        public bool SetCustomLightIntensity(int i)
        {
            CSpellPlateProduct p = GetCreateCSpellPlateProduct();
            if (p == null)
            {
                return false;
            }
            return p.SetCustomLightIntensity(i);
        }
        // 设置自定义光距离
        public bool SetCustomLightRange(int i)
        {
            CSpellPlateProduct p = GetCreateCSpellPlateProduct();
            if (p == null)
            {
                return false;
            }
            return p.SetCustomLightRange(i);
        }
        // 关闭遮盖光
        public bool SetCloseLight()
        {
            // Closing removes the light object itself, so a later SetOpenLight or light setter
            // starts from a fresh light with intensity 1.
            CSpellPlateProduct p = GetCreateCSpellPlateProduct();
            if (p == null)
            {
                return false;
            }
            return p.SetCloseLight();
        }
        // 开启遮盖光
        public bool SetOpenLight()
        {
            CSpellPlateProduct p = GetCreateCSpellPlateProduct();
            if (p == null)
            {
                return false;
            }
            return p.SetOpenLight();
        }
        // 设置 区域前偏移量
        public bool SetPlateOffsetForward(int v)
        {
            // The offset setters compare before writing and return true only on a real change.
            if (this.offset_forward == v)
            {
                return false;
            }
            this.offset_forward = v;
            return true;
        }
        // 设置 区域后偏移量
        public bool SetPlateOffsetBack(int v)
        {
            if (this.offset_back == v)
            {
                return false;
            }
            this.offset_back = v;
            return true;
        }
        // 设置区域填充类型
        public bool SetFillType(CSpellPlateAreaFillType t)
        {
            // Only the byte is replaced; the product, fill way and attribute are kept whatever the
            // new type is.
            if (this.filltype == (byte)t)
            {
                return false;
            }
            this.filltype = (byte)t;
            return true;
        }

        // 设置区域填充方式（新定制功能）
        public bool SetFillWayType(long id)
        {
            // Creates the fill way on demand. For example, SetFillWayType(0) on an area without a
            // fill way creates one whose type is already 0, so the call returns false but the fill
            // way now exists. A changed type also clears the fill way's parameter string.
            return GetCreateCSpellPlateAreaFillWay().SetFillWayType(id);
        }
        public bool SetFillWayParString(string str)
        {
            return GetCreateCSpellPlateAreaFillWay().SetFillWayParString(str);
        }
        public bool SetFillWayRotate(int r)
        {
            return GetCreateCSpellPlateAreaFillWay().SetFillWayRotate(r);
        }
        // 使用贴图 设置区域填充方式
        public bool SetFillWayUsePingBan()
        {
            // Texture filling stores type 0, which the fill way's ReplaceID never remaps.
            return GetCreateCSpellPlateAreaFillWay().SetFillWayUsePingBan();
        }

        // 设置区域特性类型（新定制功能）
        public bool SetSpellPlateAreaAttributeType(SpellPlateAreaAttributeType t)
        {
            // A change of attribute type clears the attribute's text, so set the type before the
            // text.
            return GetCreateCSpellPlateAreaAttribute().SetSpellPlateAreaAttributeType(t);
        }
        // 设置区域特性描述（新定制功能）
        public bool SetSpellPlateAreaAttributeString(string par)
        {
            return GetCreateCSpellPlateAreaAttribute().SetSpellPlateAreaAttributeString(par);
        }
        // 设置区域特性 格栅门的 格栅配置（新定制功能）
        public bool SetSpellPlateAreaAttributeDoorLockModel(ComponentModel coms)
        {
            // Both the attribute and its door lock are created if needed, regardless of the
            // current attribute type.
            return GetCreateCSpellPlateAreaAttribute().SetSpellPlateAreaAttributeDoorLockModel(coms);
        }
        // 区域特性 格栅门的 格栅配置 的 锚点类型（新定制功能）
        public bool SetSpellPlateAreaAttributeDoorLockAnchorType(DoorLockAnchor t)
        {
            return GetCreateCSpellPlateAreaAttribute().SetSpellPlateAreaAttributeDoorLockAnchorType(t);
        }
        // 区域特性 格栅门的 格栅配置 的 偏移（新定制功能）
        public bool SetSpellPlateAreaAttributeDoorLockDpos(Vector2 dpos)
        {
            return GetCreateCSpellPlateAreaAttribute().SetSpellPlateAreaAttributeDoorLockDpos(dpos);
        }

        // 旋转填充方式
        public void RotateFill()
        {
            // Adds a quarter turn to the fill way's rotation, creating the fill way first if
            // required.
            GetCreateCSpellPlateAreaFillWay()?.RotateFill();
        }

    }
}
