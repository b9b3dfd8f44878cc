/*
 * Closed-figure line with integer parameters and node points; the parameterless constructor leaves
 * ns null, so check it before use.
 */
namespace Data.Plate
{
	using System.Collections.Generic;
	using Data.Common;

	/// <summary>
	/// 石板任意闭合图形填充中线结构
	/// </summary>
	public class CPolygonLine
	{
		public List<DParameterInt> pars;
		public List<CPlatePoint2Node> ns;

		public CPolygonLine()
		{
			this.pars = new List<DParameterInt>();
		}

		public CPolygonLine(List<DParameterInt> pars)
		{
			this.pars = pars;
		}
	}
}
