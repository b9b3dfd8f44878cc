/*
 * Base for closed and open plate lines, holding an optional skirting gt. Readers return defaults
 * when gt is null (type none, an empty string, no light), while every setter creates gt through
 * GetCreateCSpellPlateGT before forwarding to it. Id collection and replacement run on the base
 * class first and then on gt.
 */
namespace Data.SpellPlate
{
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// [数据] 可拼接的单张石材-线（闭合线+打开线）
	/// </summary>
	public class CSpellPlateLine : Data.Common.DBase
	{
		/// <summary>
		/// 裙边
		/// </summary>
		public CSpellPlateGT gt;

		public CSpellPlateLine()
		{
		}

		/// <summary>
		/// Collects ids from the base first and then from gt, if present.
		/// </summary>
		public override void GetTextureIDs(ref List<long> ids)
		{
			base.GetTextureIDs(ref ids);
			if (this.gt != null)
			{
				this.gt.GetTextureIDs(ref ids);
			}
		}

		public override void GetComponentIDs(ref List<long> ids)
		{
			base.GetComponentIDs(ref ids);
			if (this.gt != null)
			{
				this.gt.GetComponentIDs(ref ids);
			}
		}

		public override void ReplaceID(long oldid, long newid)
		{
			base.ReplaceID(oldid, newid);
			if (this.gt != null)
			{
				this.gt.ReplaceID(oldid, newid);
			}
		}

		/// <summary>
		/// A gt created here comes from the parameterless constructor, so it gets the default
		/// product but leaves type at 0 and par_string empty, unlike CSpellPlateGT(gt_w, gt_h).
		/// </summary>
		public CSpellPlateGT GetCreateCSpellPlateGT()
		{
			if (this.gt == null)
			{
				this.gt = new CSpellPlateGT();
			}
			return this.gt;
		}

		/// <summary>
		/// Without gt there is no light to report, so this returns false and does not create one.
		/// </summary>
		public bool CheckHaveCustomLight()
		{
			if (this.gt == null)
			{
				return false;
			}
			return this.gt.CheckHaveCustomLight();
		}

		public EdgeBarProfileType GetGTType()
		{
			if (this.gt == null)
			{
				return EdgeBarProfileType.none;
			}
			return this.gt.GetEdgeBarProfileType();
		}

		public string GetGTString()
		{
			if (this.gt == null)
			{
				return "";
			}
			return this.gt.GetEdgeBarProfileParString();
		}

		public ModelClass.LightZALREREN GetGTCustomLight()
		{
			if (this.gt == null)
			{
				return null;
			}
			return this.gt.GetCustomLight();
		}

		public bool SetGTCustomLightColor(Color c)
		{
			CSpellPlateGT gt = this.GetCreateCSpellPlateGT();
			if (gt == null)
			{
				return false;
			}

			return gt.SetCustomLightColor(c);
		}

		public bool SetGTCustomLightIntensity(int i)
		{
			CSpellPlateGT gt = this.GetCreateCSpellPlateGT();
			if (gt == null)
			{
				return false;
			}

			return gt.SetCustomLightIntensity(i);
		}

		public bool SetGTCustomLightRange(int i)
		{
			CSpellPlateGT gt = this.GetCreateCSpellPlateGT();
			if (gt == null)
			{
				return false;
			}

			return gt.SetCustomLightRange(i);
		}

		public bool SetGTCloseLight()
		{
			CSpellPlateGT gt = this.GetCreateCSpellPlateGT();
			if (gt == null)
			{
				return false;
			}

			return gt.SetCloseLight();
		}

		public bool SetGTOpenLight()
		{
			CSpellPlateGT gt = this.GetCreateCSpellPlateGT();
			if (gt == null)
			{
				return false;
			}

			return gt.SetOpenLight();
		}

		public bool SetGTProfileType(EdgeBarProfileType t)
		{
			CSpellPlateGT gt = this.GetCreateCSpellPlateGT();
			if (gt == null)
			{
				return false;
			}
			return gt.SetEdgeBarProfileType(t);
		}

		public bool SetGTProfileParString(string s)
		{
			CSpellPlateGT gt = this.GetCreateCSpellPlateGT();
			if (gt == null)
			{
				return false;
			}
			return gt.SetProfileParString(s);
		}

		/// <summary>
		/// Width goes through the profile of the current type, so call SetGTProfileType first; a
		/// later type change clears the width again.
		/// </summary>
		public bool SetGTProfileWidth(int v)
		{
			CSpellPlateGT gt = this.GetCreateCSpellPlateGT();
			if (gt == null)
			{
				return false;
			}
			return gt.SetProfileWidth(v);
		}

		public bool SetGTProfileHight(int v)
		{
			CSpellPlateGT gt = this.GetCreateCSpellPlateGT();
			if (gt == null)
			{
				return false;
			}
			return gt.SetProfileHight(v);
		}

		/// <summary>
		/// Replaces gt with the result of Tool.Copy.CopyData on m.gt. A null m leaves this line
		/// unchanged.
		/// </summary>
		public void TongKuan(CSpellPlateLine m)
		{
			if (m == null)
			{
				return;
			}
			this.gt = Tool.Copy.CopyData<CSpellPlateGT>(m.gt);
		}
	}
}
