namespace Data.Plate
{
	using Data.Common;

	/// <summary>
	/// [数据] 可拼接的单张石材-双端线（挖空中被切线 CSpellPlateCutLine）的业务参数类型
	/// </summary>
	public class CPlateMeshBusiness : DProduct
	{
		/// <summary>
		/// Adds no members to DProduct.
		/// </summary>
		public CPlateMeshBusiness()
		{
		}
	}
}
