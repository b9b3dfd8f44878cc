/*
 * Holds area data derived from Data.Common.DBase, with all appearance settings kept in an optional
 * CSpellPlateAreaFill. Reading never creates the fill: each getter returns a fixed default when
 * fill is null. Writing always goes through GetCreateCSpellPlateAreaFill, which creates the fill
 * on first use, then forwards to the fill and returns its result. The ID collection and
 * replacement overrides run the base version first and then the fill's, so a missing fill just
 * contributes nothing.
 */
using System.Collections.Generic;
using ModelClass;
using UnityEngine;

namespace Data.SpellPlate
{
    public class CSpellPlateArea:Data.Common.DBase
    {
        /// <summary>
        /// Null until the first setter or GetCreateCSpellPlateAreaFill call; every getter checks
        /// for that.
        /// </summary>
        public CSpellPlateAreaFill fill;

        public CSpellPlateArea():base()
        {
        }

        /// <summary>
        /// Fills the shared ids list in order, base first and then fill.
        /// </summary>
        public override void GetTextureIDs(ref List<long> ids)
        {
            base.GetTextureIDs(ref ids);
            if (fill != null)
            {
                fill.GetTextureIDs(ref ids);
            }
        }

        public override void GetComponentIDs(ref List<long> ids)
        {
            base.GetComponentIDs(ref ids);
            if (fill != null)
            {
                fill.GetComponentIDs(ref ids);
            }
        }
        
        /// <summary>
        /// The swap is applied to the base data and then to the fill, so ids held by the fill are
        /// covered too.
        /// </summary>
        public override void ReplaceID(long oldid,long newid)
        {
            base.ReplaceID(oldid, newid);
            if (fill != null)
            {
                fill.ReplaceID(oldid,newid);
            }
        }
        
        /// <summary>
        /// Lazy creation point used by every setter. Once created, the same fill is returned on
        /// each later call.
        /// </summary>
        public CSpellPlateAreaFill GetCreateCSpellPlateAreaFill()
        {
            if (fill == null)
            {
                fill = new CSpellPlateAreaFill();
            }
            return fill;
        }

        /// <summary>
        /// The plate offsets default to 0 when there is no fill.
        /// </summary>
        public int GetPlateOffsetForward()
        {
            if (fill == null) return 0;
            return fill.GetPlateOffsetForward();
        }

        public int GetPlateOffsetBack()
        {
            if (fill == null) return 0;
            return fill.GetPlateOffsetBack();
        }


        /// <summary>
        /// Nullable, so a missing texture is told apart from any real id; null without a fill.
        /// </summary>
        public long? GetProductTextureID()
        {
            if (fill == null) return null;
            return fill.GetProductTextureID();
        }

        public string GetProductMaterialName()
        {
            if (fill == null) return "";
            return fill.GetProductMaterialName();
        }

        /// <summary>
        /// e_fill_not is reported when no fill object exists.
        /// </summary>
        public CSpellPlateAreaFillType GetFillType()
        {
            if (fill == null) return CSpellPlateAreaFillType.e_fill_not;
            return fill.GetFillType();
        }

        public long GetFillWayType()
        {
            if (fill == null) return 0;
            return fill.GetFillWayType();
        }

        public string GetFillWayParString()
        {
            if (fill == null) return "";
            return fill.GetFillWayParString();
        }

        public int GetFillWayRotate()
        {
            if (fill == null) return 0;
            return fill.GetFillWayRotate();
        }


        public float GetRoatate()
        {
            if (fill == null) return 0;
            return fill.GetRoatate();
        }
        public float GetStartU()
        {
            if (fill == null) return 0;
            return fill.GetStartU();
        }
        public float GetStartV()
        {
            if (fill == null) return 0;
            return fill.GetStartV();
        }
        /// <summary>
        /// The zoom getters default to 1.0f, not 0, when there is no fill, unlike the rotation and
        /// start getters.
        /// </summary>
        public float GetZoomU()
        {
            if (fill == null) return 1.0f;
            return fill.GetZoomU();
        }
        public float GetZoomV()
        {
            if (fill == null) return 1.0f;
            return fill.GetZoomV();
        }
        public LightZALREREN GetCustomLight()
        {
            if (fill == null) return null;
            return fill.GetCustomLight();
        }

        public SpellPlateAreaAttributeType GetSpellPlateAreaAttributeType()
        {
            if (fill == null) return SpellPlateAreaAttributeType.e_none;
            return fill.GetSpellPlateAreaAttributeType();
        }
        public string GetSpellPlateAreaAttributeString()
        {
            if (fill == null) return "";
            return fill.GetSpellPlateAreaAttributeString();
        }
        public ComponentModel GetSpellPlateAreaAttributeDoorLockModel()
        {
            if (fill == null) return null;
            return fill.GetSpellPlateAreaAttributeDoorLockModel();
        }
        /// <summary>
        /// Without a fill, the anchor defaults to center and the offset to Vector2.zero.
        /// </summary>
        public DoorLockAnchor GetSpellPlateAreaAttributeDoorLockAnchorType()
        {
            if (fill == null) return DoorLockAnchor.center;
            return fill.GetSpellPlateAreaAttributeDoorLockAnchorType();
        }
        public Vector2 GetSpellPlateAreaAttributeDoorLockDpos()
        {
            if (fill == null) return Vector2.zero;
            return fill.GetSpellPlateAreaAttributeDoorLockDpos();
        }

        /// <summary>
        /// The Check methods report false without a fill and never create one.
        /// </summary>
        public bool CheckHaveCustomLight()
        {
            if (fill == null) return false;
            return fill.CheckHaveCustomLight();
        }

        public bool CheckHaveLockModel()
        {
            if (fill == null) return false;
            return fill.CheckHaveLockModel();
        }

        public bool CheckIsZoom()
        {
            if (fill == null) return false;
            return fill.CheckIsZoom();
        }

        /// <summary>
        /// Every setter creates the fill before forwarding, even if the fill then rejects the
        /// value. After that, getters read from the fill instead of their no-fill defaults.
        /// </summary>
        public bool SetTextureID(long tid)
        {
            CSpellPlateAreaFill f = GetCreateCSpellPlateAreaFill();
            if (f == null) return false;
            return f.SetTextureID(tid);
        }

        public bool SetMaterialName(string mat_name)
        {
            CSpellPlateAreaFill f = GetCreateCSpellPlateAreaFill();
            if (f == null) return false;
            return f.SetMaterialName(mat_name);
        }

        public bool RotateUV45()
        {
            CSpellPlateAreaFill f = GetCreateCSpellPlateAreaFill();
            if (f == null) return false;
            return f.RotateUV45();
        }
        public bool SetRoatate(float v)
        {
            CSpellPlateAreaFill f = GetCreateCSpellPlateAreaFill();
            if (f == null) return false;
            return f.SetRoatate(v);
        }
        public bool SetStartU(float v)
        {
            CSpellPlateAreaFill f = GetCreateCSpellPlateAreaFill();
            if (f == null) return false;
            return f.SetStartU(v);
        }
        public bool SetStartV(float v)
        {
            CSpellPlateAreaFill f = GetCreateCSpellPlateAreaFill();
            if (f == null) return false;
            return f.SetStartV(v);
        }
        public bool SetZoomU(float v)
        {
            CSpellPlateAreaFill f = GetCreateCSpellPlateAreaFill();
            if (f == null) return false;
            return f.SetZoomU(v);
        }
        public bool SetZoomV(float v)
        {
            CSpellPlateAreaFill f = GetCreateCSpellPlateAreaFill();
            if (f == null) return false;
            return f.SetZoomV(v);
        }

        /// <summary>
        /// Light settings are forwarded one value at a time, and each call creates the fill first
        /// if needed.
        /// </summary>
        public bool SetCustomLightColor(Color c)
        {
            CSpellPlateAreaFill f = GetCreateCSpellPlateAreaFill();
            if (f == null) return false;
            return f.SetCustomLightColor(c);
        }

        public bool SetCustomLightIntensity(int i)
        {
            CSpellPlateAreaFill f = GetCreateCSpellPlateAreaFill();
            if (f == null) return false;
            return f.SetCustomLightIntensity(i);
        }

        public bool SetCustomLightRange(int i)
        {
            CSpellPlateAreaFill f = GetCreateCSpellPlateAreaFill();
            if (f == null) return false;
            return f.SetCustomLightRange(i);
        }

        public bool SetCloseLight()
        {
            CSpellPlateAreaFill f = GetCreateCSpellPlateAreaFill();
            if (f == null) return false;
            return f.SetCloseLight();
        }

        public bool SetOpenLight()
        {
            CSpellPlateAreaFill f = GetCreateCSpellPlateAreaFill();
            if (f == null) return false;
            return f.SetOpenLight();
        }

        public bool SetPlateOffsetForward(int v)
        {
            CSpellPlateAreaFill f = GetCreateCSpellPlateAreaFill();
            if (f == null) return false;
            return f.SetPlateOffsetForward(v);
        }

        public bool SetPlateOffsetBack(int v)
        {
            CSpellPlateAreaFill f = GetCreateCSpellPlateAreaFill();
            if (f == null) return false;
            return f.SetPlateOffsetBack(v);
        }

        public bool SetFillType(CSpellPlateAreaFillType t)
        {
            CSpellPlateAreaFill f = GetCreateCSpellPlateAreaFill();
            if (f == null) return false;
            return f.SetFillType(t);
        }

        /// <summary>
        /// Calls straight through GetCreateCSpellPlateAreaFill, which returns the existing fill or
        /// a newly created one.
        /// </summary>
        public bool SetFillWayType(long id)
        {
            return GetCreateCSpellPlateAreaFill().SetFillWayType(id);
        }
        public bool SetFillWayParString(string str)
        {
            return GetCreateCSpellPlateAreaFill().SetFillWayParString(str);
        }
        public bool SetFillWayRotate(int r)
        {
            return GetCreateCSpellPlateAreaFill().SetFillWayRotate(r);
        }

        public bool SetFillWayUsePingBan()
        {
            return GetCreateCSpellPlateAreaFill().SetFillWayUsePingBan();
        }
        

        public bool SetSpellPlateAreaAttributeType(SpellPlateAreaAttributeType t)
        {
            return GetCreateCSpellPlateAreaFill().SetSpellPlateAreaAttributeType(t);
        }
        public bool SetSpellPlateAreaAttributeString(string par)
        {
            return GetCreateCSpellPlateAreaFill().SetSpellPlateAreaAttributeString(par);
        }
        public bool SetSpellPlateAreaAttributeDoorLockModel(ComponentModel coms)
        {
            return GetCreateCSpellPlateAreaFill().SetSpellPlateAreaAttributeDoorLockModel(coms);
        }
        public bool SetSpellPlateAreaAttributeDoorLockAnchorType(DoorLockAnchor t)
        {
            return GetCreateCSpellPlateAreaFill().SetSpellPlateAreaAttributeDoorLockAnchorType(t);
        }

        public bool SetSpellPlateAreaAttributeDoorLockDpos(Vector2 dpos)
        {
            return GetCreateCSpellPlateAreaFill().SetSpellPlateAreaAttributeDoorLockDpos(dpos);
        }

        /// <summary>
        /// Takes another area's fill settings. fill is replaced by whatever Tool.Copy.CopyData
        /// returns for m.fill, while the base data is not touched. A null m changes nothing.
        /// </summary>
        public virtual void TongKuan(CSpellPlateArea m)
        {
            if (m == null) return;
            fill = Tool.Copy.CopyData<CSpellPlateAreaFill>(m.fill);
        }

        /// <summary>
        /// Creates the fill if needed before rotating; the ?. only guards against a null result.
        /// </summary>
        public void RotateFill()
        {
            var f = GetCreateCSpellPlateAreaFill();
            f?.RotateFill();
        }
    }
}
