/*
 * Closed line of a plate section holding a DCloseLine; each call does nothing while line is null.
 */
namespace Data.SpellPlate
{
	using UnityEngine;
	using Data.Common;

	/// <summary>
	/// [数据] 可拼接的单张石材-闭合线（石材断面折线所有线条）
	/// </summary>
	public class CSpellPlateLineClose : CSpellPlateLine
	{
		public DCloseLine line;

		public CSpellPlateLineClose()
		{
		}

		public void ChangeLineType(EnumLineType t)
		{
			if (this.line == null)
			{
				return;
			}
			// Only type values 1001 to 2000 pass: 1000 and 2001 are ignored, while 1001 and 2000
			// reach the line.
			int a = (int)t;
			if (a <= 1000 || a > 2000)
			{
				return;
			}
			this.line.ChangeLineType(t);
		}

		public void ChangeParString(string par)
		{
			if (this.line == null)
			{
				return;
			}

			this.line.ChangeParString(par);
		}

		/// <summary>
		/// Delegates the mapping from the template bounds to the new bounds to line.
		/// </summary>
		public void DoTransformData(Data.Common.DJGG jgg, float template_minx, float template_maxx, float template_miny, float template_maxy,
						float new_minx, float new_maxx, float new_miny, float new_maxy)
		{
			if (this.line != null)
			{
				this.line.DoTransformData(jgg, template_minx, template_maxx, template_miny, template_maxy, new_minx, new_maxx, new_miny, new_maxy);
			}
		}
	}
}
