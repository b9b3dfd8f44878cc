/*
 * Holds the fill units of one closed region in list f, empty at start.
 */
namespace Data.Plate
{
	using System.Collections.Generic;

	/// <summary>
	/// 石板任意闭合图形区域真填充
	/// </summary>
	public class CPolygonFill
	{
		public List<CPolygonFillItem> f;

		public CPolygonFill()
		{
			this.f = new List<CPolygonFillItem>();
		}
	}
}
