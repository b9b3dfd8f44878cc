namespace Data.Plate
{
	using Data.Common;

	/// <summary>
	/// 复杂异形-异形板材-挖槽补充数据结构
	/// CHole 的 CPolygonLine 的没有倒边的点
	/// 暂时此点 透明方式被计算，不会有UI画出来
	/// </summary>
	public class CPlatePoint2Node : DPoint2
	{
		public CPlatePoint2Node()
		{
		}

		/// <summary>
		/// A corner point without a chamfer.
		/// </summary>
		public CPlatePoint2Node(int x, int y)
		{
			this.x = x;
			this.y = y;
		}
	}
}
