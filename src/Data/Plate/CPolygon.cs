/*
 * Base for hole shapes, holding only zl, which CHole and CHoleWhole inherit.
 */
namespace Data.Plate
{
	using Data.Common;

	/// <summary>
	/// [数据]复杂异形模型中多边形
	/// </summary>
	public class CPolygon
	{
		public DZhenLie zl;

		public CPolygon()
		{
		}
	}
}
