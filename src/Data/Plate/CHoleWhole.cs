namespace Data.Plate
{
	using System.Collections.Generic;
	using Data.Common;

	/// <summary>
	/// 整体孔
	/// 用于 雕刻加工
	/// </summary>
	public class CHoleWhole : CPolygon
	{
		/// <summary>
		/// 自由点集合
		/// </summary>
		public List<DParameterFloat> psf;

		/// <summary>
		/// 整数点集合
		/// </summary>
		public List<DParameterInt> psi;

		/// <summary>
		/// 外接类型
		/// </summary>
		public int t;

		/// <summary>
		/// 外接长
		/// </summary>
		public int l;

		/// <summary>
		/// 外接宽
		/// </summary>
		public int w;

		/// <summary>
		/// 外接角度
		/// </summary>
		public int a;

		/// <summary>
		/// 模型化结果
		/// </summary>
		public byte m;

		public CHoleWhole()
		{
			this.psf = new List<DParameterFloat>();
			this.psi = new List<DParameterInt>();
		}

		/// <summary>
		/// The lists are stored by reference; passing null leaves them null.
		/// </summary>
		public CHoleWhole(List<DParameterFloat> psf, List<DParameterInt> psi)
		{
			this.psf = psf;
			this.psi = psi;
		}
	}
}
