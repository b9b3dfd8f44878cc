/*
 * A sub-plate of a complex plate: the CSpellPlate data plus a frame r_bl. To fills the plate
 * through Replace and builds the frame from four bounds. The bound getters, MoveRectBL and the two
 * mirror methods create a default frame when r_bl is null, so even reading a bound can change the
 * object. GetRect does not create a frame.
 */
namespace Data.SpellPlate
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// [数据]可拼接的单张石材-复杂异形板材子板
	/// </summary>
	public class CSpellPlateSub : CSpellPlate
	{
		public Data.Common.DPalneAreaBL r_bl;

		public CSpellPlateSub()
		{
		}

		public static CSpellPlateSub Create()
		{
			return new CSpellPlateSub();
		}

		/// <summary>
		/// r_bl is assigned after Replace(sub), so it ends up holding the four given bounds.
		/// </summary>
		private CSpellPlateSub(CSpellPlate sub, float rect_minx_bl, float rect_maxx_bl, float rect_miny_bl, float rect_maxy_bl)
		{
			this.Replace(sub);
			this.r_bl = Data.Common.DPalneAreaBL.Create(rect_minx_bl, rect_maxx_bl, rect_miny_bl, rect_maxy_bl);
		}

		public static CSpellPlateSub To(CSpellPlate sub, float rect_minx_bl, float rect_maxx_bl, float rect_miny_bl, float rect_maxy_bl)
		{
			return new CSpellPlateSub(sub, rect_minx_bl, rect_maxx_bl, rect_miny_bl, rect_maxy_bl);
		}

		/// <summary>
		/// 格式化边框，当边框数据为空时创建具有数据边框
		/// </summary>
		/// <returns></returns>
		public float GetRectBLMinX()
		{
			if (this.r_bl == null)
			{
				this.r_bl = Data.Common.DPalneAreaBL.Create();
			}
			return this.r_bl.GetRectBLMinX();
		}

		/// <summary>
		/// 格式化边框，当边框数据为空时创建具有数据边框
		/// </summary>
		/// <returns></returns>
		public float GetRectBLMaxX()
		{
			if (this.r_bl == null)
			{
				this.r_bl = Data.Common.DPalneAreaBL.Create();
			}
			return this.r_bl.GetRectBLMaxX();
		}

		/// <summary>
		/// 格式化边框，当边框数据为空时创建具有数据边框
		/// </summary>
		/// <returns></returns>
		public float GetRectBLMinY()
		{
			if (this.r_bl == null)
			{
				this.r_bl = Data.Common.DPalneAreaBL.Create();
			}
			return this.r_bl.GetRectBLMinY();
		}

		/// <summary>
		/// 格式化边框，当边框数据为空时创建具有数据边框
		/// </summary>
		/// <returns></returns>
		public float GetRectBLMaxY()
		{
			if (this.r_bl == null)
			{
				this.r_bl = Data.Common.DPalneAreaBL.Create();
			}
			return this.r_bl.GetRectBLMaxY();
		}

		/// <summary>
		/// With a stored frame, the rect values and the corner list come from r_bl for the given
		/// bounds.
		/// </summary>
		public void GetRect(float minx, float maxx, float miny, float maxy, ref float minx_rect, ref float maxx_rect, ref float miny_rect, ref float maxy_rect, ref List<UnityEngine.Vector2> rect)
		{
			if (this.r_bl == null)
			{
				minx_rect = minx;
				maxx_rect = minx;
				miny_rect = miny;
				maxy_rect = miny;
				rect = new List<Vector2>
				{
					new Vector2(minx_rect, miny_rect),
					new Vector2(minx_rect, maxy_rect),
					new Vector2(maxx_rect, maxy_rect),
					new Vector2(maxx_rect, miny_rect),
				};
				return;
			}
			this.r_bl.GetRect(minx, maxx, miny, maxy, ref minx_rect, ref maxx_rect, ref miny_rect, ref maxy_rect, ref rect);
		}

		/// <summary>
		/// 移动边框
		/// </summary>
		public void MoveRectBL(float d_bl_x, float d_bl_y)
		{
			// A missing frame is created with defaults first, so the shift is applied to that
			// default frame.
			if (this.r_bl == null)
			{
				this.r_bl = Data.Common.DPalneAreaBL.Create();
			}
			this.r_bl.MoveRectBL(d_bl_x, d_bl_y);
		}

		/// <summary>
		/// Mirrors the frame about bl_mirror, creating a default frame first when none is stored.
		/// </summary>
		public void MirrorXRectBL(float bl_mirror)
		{
			if (this.r_bl == null)
			{
				this.r_bl = Data.Common.DPalneAreaBL.Create();
			}
			this.r_bl.MirrorX(bl_mirror);
		}

		public void MirrorYRectBL(float bl_mirror)
		{
			if (this.r_bl == null)
			{
				this.r_bl = Data.Common.DPalneAreaBL.Create();
			}
			this.r_bl.MirrorY(bl_mirror);
		}
	}
}
