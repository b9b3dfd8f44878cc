/*
 * Models a skirting strip for a line: a product p that carries texture, material, UV and light
 * settings, plus a profile type and its parameter string. Texture, UV and light setters obtain p
 * through GetCreateCSpellPlateProduct, so a missing product is created with defaults before the
 * change is applied, while getters return empty results instead. Profile width and height are
 * written into par_string by the profile object of the current type, so the type has to be set
 * before them.
 */
namespace Data.SpellPlate
{
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// 裙边（踢脚线）
	/// </summary>
	public class CSpellPlateGT : Data.Common.DBase
	{
		public CSpellPlateProduct p;
		public byte type;
		/// <summary>
		/// Profile parameters in the format of the current type; they are reset to empty whenever
		/// the type changes.
		/// </summary>
		public string par_string = "";

		public CSpellPlateGT()
		{
			this.p = this.GetCreateCSpellPlateProduct();
		}

		/// <summary>
		/// The type is set first because SetProfileWidth and SetProfileHight read and rewrite
		/// par_string according to that type. Changing the type afterwards would clear both values.
		/// </summary>
		public CSpellPlateGT(int gt_w, int gt_h)
		{
			this.p = this.GetCreateCSpellPlateProduct();
			//默认踢脚线形状为，矩形
			this.SetEdgeBarProfileType(EdgeBarProfileType.e_type_rect_tu);
			this.SetProfileWidth(gt_w);
			this.SetProfileHight(gt_h);
		}

		/// <summary>
		/// Collects ids from the base class first and then from p, if present.
		/// </summary>
		public override void GetTextureIDs(ref List<long> ids)
		{
			base.GetTextureIDs(ref ids);
			if (this.p != null)
			{
				this.p.GetTextureIDs(ref ids);
			}
		}

		public override void GetComponentIDs(ref List<long> ids)
		{
			base.GetComponentIDs(ref ids);
			if (this.p != null)
			{
				this.p.GetComponentIDs(ref ids);
			}
		}

		public override void ReplaceID(long oldid, long newid)
		{
			base.ReplaceID(oldid, newid);
			if (this.p != null)
			{
				this.p.ReplaceID(oldid, newid);
			}
		}

		/// <summary>
		/// Creates p on first use with a default texture id and material name; later calls return
		/// that same instance.
		/// </summary>
		public CSpellPlateProduct GetCreateCSpellPlateProduct()
		{
			if (this.p == null)
			{
				//默认图片707
				string materail = "陶瓷_亚光";
				long textureid = 707;

				this.p = new CSpellPlateProduct(textureid, materail, 0, 0, 0, 1, 1, null);
			}
			return this.p;
		}

		public bool CheckHaveCustomLight()
		{
			if (this.p == null)
			{
				return false;
			}
			return this.p.CheckHaveCustomLight();
		}

		public long? GetProductTextureID()
		{
			if (this.p == null)
			{
				return null;
			}
			return this.p.GetProductTextureID();
		}

		public string GetProductMaterialName()
		{
			if (this.p == null)
			{
				return "";
			}
			return this.p.GetProductMaterialName();
		}

		public ModelClass.LightZALREREN GetCustomLight()
		{
			if (this.p == null)
			{
				return null;
			}
			return this.p.GetCustomLight();
		}

		/// <summary>
		/// type is stored as a byte and cast back to the enum unchanged.
		/// </summary>
		public EdgeBarProfileType GetEdgeBarProfileType()
		{
			return (EdgeBarProfileType)this.type;
		}

		public string GetEdgeBarProfileParString()
		{
			return this.par_string;
		}

		public bool SetTextureID(long tid)
		{
			CSpellPlateProduct p = this.GetCreateCSpellPlateProduct();
			if (p == null)
			{
				return false;
			}
			return p.SetTextureID(tid);
		}

		public bool SetMaterialName(string mat_name)
		{
			CSpellPlateProduct p = this.GetCreateCSpellPlateProduct();
			if (p == null)
			{
				return false;
			}
			return p.SetMaterialName(mat_name);
		}

		public bool RotateUV45()
		{
			CSpellPlateProduct p = this.GetCreateCSpellPlateProduct();
			if (p == null)
			{
				return false;
			}
			return p.RotateUV45();
		}

		public bool SetRoatate(float v)
		{
			CSpellPlateProduct p = this.GetCreateCSpellPlateProduct();
			if (p == null)
			{
				return false;
			}

			return p.SetRoatate(v);
		}

		public bool SetStartU(float v)
		{
			CSpellPlateProduct p = this.GetCreateCSpellPlateProduct();
			if (p == null)
			{
				return false;
			}

			return p.SetStartU(v);
		}

		public bool SetStartV(float v)
		{
			CSpellPlateProduct p = this.GetCreateCSpellPlateProduct();
			if (p == null)
			{
				return false;
			}

			return p.SetStartV(v);
		}

		public bool SetZoomU(float v)
		{
			CSpellPlateProduct p = this.GetCreateCSpellPlateProduct();
			if (p == null)
			{
				return false;
			}

			return p.SetZoomU(v);
		}

		public bool SetZoomV(float v)
		{
			CSpellPlateProduct p = this.GetCreateCSpellPlateProduct();
			if (p == null)
			{
				return false;
			}

			return p.SetZoomV(v);
		}

		public bool SetCustomLightColor(Color c)
		{
			CSpellPlateProduct p = this.GetCreateCSpellPlateProduct();
			if (p == null)
			{
				return false;
			}

			return p.SetCustomLightColor(c);
		}

		public bool SetCustomLightIntensity(int i)
		{
			CSpellPlateProduct p = this.GetCreateCSpellPlateProduct();
			if (p == null)
			{
				return false;
			}

			return p.SetCustomLightIntensity(i);
		}

		public bool SetCustomLightRange(int i)
		{
			CSpellPlateProduct p = this.GetCreateCSpellPlateProduct();
			if (p == null)
			{
				return false;
			}

			return p.SetCustomLightRange(i);
		}

		public bool SetCloseLight()
		{
			CSpellPlateProduct p = this.GetCreateCSpellPlateProduct();
			if (p == null)
			{
				return false;
			}

			return p.SetCloseLight();
		}

		public bool SetOpenLight()
		{
			CSpellPlateProduct p = this.GetCreateCSpellPlateProduct();
			if (p == null)
			{
				return false;
			}

			return p.SetOpenLight();
		}

		/// <summary>
		/// Returns false and keeps par_string when the type is unchanged. Otherwise it stores the
		/// type and clears par_string, because the old parameters belong to the previous profile.
		/// </summary>
		public bool SetEdgeBarProfileType(EdgeBarProfileType t)
		{
			if (this.type == (byte)t)
			{
				return false;
			}

			this.type = (byte)t;
			this.par_string = "";
			return true;
		}

		/// <summary>
		/// Compares strings by value, so passing the current string returns false.
		/// </summary>
		public bool SetProfileParString(string s)
		{
			if (this.par_string == s)
			{
				return false;
			}

			this.par_string = s;
			return true;
		}

		/// <summary>
		/// Asks EdgeBarProfileBase.Get for the profile of the current type, seeded with par_string,
		/// and stores the string its SetX returns. Reports true even when nothing changed.
		/// </summary>
		public bool SetProfileWidth(int v)
		{
			EdgeBarProfileBase p = EdgeBarProfileBase.Get((EdgeBarProfileType)this.type, this.par_string);
			this.par_string = p.SetX(v);
			return true;
		}

		public bool SetProfileHight(int v)
		{
			EdgeBarProfileBase p = EdgeBarProfileBase.Get((EdgeBarProfileType)this.type, this.par_string);
			this.par_string = p.SetY(v);
			return true;
		}
	}
}
