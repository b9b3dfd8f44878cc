/*
 * Describes a stone plate: four corner chamfers, two hole lists and its thickness, length and
 * width. Clear resets the chamfers and holes, and CheckIsClear reports whether any chamfer or hole
 * is still present, so CheckIsClear returns true right after Clear.
 */
namespace Data.Plate
{
	using System.Collections.Generic;
	using Newtonsoft.Json;
	using Tool;
	using Data.Common;

	/// <summary>
	/// 石板
	/// </summary>
	public class CPlate
	{
		/// <summary>
		/// 左下角倒边
		/// </summary>
		public DChamfering cham_ld;

		/// <summary>
		/// 左上角倒边
		/// </summary>
		public DChamfering cham_lu;

		/// <summary>
		/// 右下角倒边
		/// </summary>
		public DChamfering cham_rd;

		/// <summary>
		/// 右上角倒边
		/// </summary>
		public DChamfering cham_ru;

		/// <summary>
		/// 孔槽（挖空，雕刻通用版）
		/// </summary>
		public List<CHole> holes;

		/// <summary>
		/// 孔槽（挖空，雕刻专用版数据结构，整体孔只有一个）
		/// </summary>
		public List<CHoleWhole> holesw;

		/// <summary>
		/// UI的值生成模型
		/// 0：使用服务器的值
		/// </summary>
		public int thickness = 20;

		/// <summary>
		/// UI的值生成模型
		/// 0：使用服务器的值
		/// </summary>
		public int length = 1000;

		/// <summary>
		/// UI的值生成模型
		/// 0：使用服务器的值
		/// </summary>
		public int width = 1000;

		public CPlate()
		{
			this.holes = new List<CHole>();
			this.holesw = new List<CHoleWhole>();
		}

		/// <summary>
		/// Keeps the list instances and the thickness, length and width fields; only the chamfers
		/// and holes are reset.
		/// </summary>
		public void Clear()
		{
			this.cham_ld = null;
			this.cham_lu = null;
			this.cham_rd = null;
			this.cham_ru = null;

            if (this.holes != null)
            {
				this.holes.Clear();
            }

			if (this.holesw != null)
			{
				this.holesw.Clear();
			}
		}

		/// <summary>
		/// A corner counts as clear when its chamfer is null or of type ChamferingType_none, so a
		/// chamfer object set to none still passes. A single hole in either list makes the plate
		/// not clear.
		/// </summary>
		public bool CheckIsClear()
		{
			if (this.cham_ld != null && this.cham_ld.t != (int)ChamferingType.ChamferingType_none)
			{
				return false;
			}

			if (this.cham_lu != null && this.cham_lu.t != (int)ChamferingType.ChamferingType_none)
			{
				return false;
			}

			if (this.cham_rd != null && this.cham_rd.t != (int)ChamferingType.ChamferingType_none)
			{
				return false;
			}

			if (this.cham_ru != null && this.cham_ru.t != (int)ChamferingType.ChamferingType_none)
			{
				return false;
			}


			if (this.holes != null && this.holes.Count > 0)
			{
				return false;
			}

			if (this.holesw != null && this.holesw.Count > 0)
			{
				return false;
			}

			return true;
		}

		[JsonIgnore]
		public List<long> GetTextureID
		{
			get
			{
				List<long> r = new List<long>();
				return r;
			}
		}

		[JsonIgnore]
		public List<long> GetComponentID
		{
			get
			{
				List<long> r = new List<long>();
				return r;
			}
		}
	}
}
