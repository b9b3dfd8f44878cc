namespace Data.Plate
{
	/// <summary>
	/// 石板挖区域内部，切割填充
	/// </summary>
	public class CPlateCutAreaFill
	{
		/// <summary>
		/// SpellPlate 拼接板中，双端切割逼近夹线数据结构
		/// </summary>
		public int ou;

		/// <summary>
		/// Data.SpellPlate 拼接板的夹线位置
		/// </summary>
		public int od;

		/// <summary>
		/// 业务参数
		/// </summary>
		public CPlateMeshBusiness mb;

		/// <summary>
		/// ou and od default to 0, and mb defaults to null.
		/// </summary>
		public CPlateCutAreaFill()
		{
		}
	}
}
