/*
 * A fill unit that adds an integer i to the cut-area fill data.
 */
namespace Data.Plate
{
	/// <summary>
	/// 石板任意闭合图形区域真填充单元
	/// </summary>
	public class CPolygonFillItem : CPlateCutAreaFill
	{
		public int i;

		public CPolygonFillItem()
		{
		}
	}
}
