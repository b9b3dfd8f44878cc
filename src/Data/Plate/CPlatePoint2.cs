namespace Data.Plate
{
	using Data.Common;

	/// <summary>
	/// 石板肽点 = 点 + 倒角
	/// </summary>
	public class CPlatePoint2 : DPoint2
	{
		/// <summary>
		/// 点身份ID，来自服务器。（格式化前查询用，格式化后不使用）
		/// </summary>
		public int id;

		/// <summary>
		/// 角码（小数）
		/// </summary>
		public DChamfering cham;

		public CPlatePoint2()
		{
		}

		/// <summary>
		/// The id is used only to look the point up before formatting.
		/// </summary>
		public CPlatePoint2(int id, int x, int y, DChamfering cham)
		{
			this.id = id;
			this.x = x;
			this.y = y;
			this.cham = cham;
		}
	}
}
