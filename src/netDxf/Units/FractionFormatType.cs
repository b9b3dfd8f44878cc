namespace netDxf.Units
{
	#region enums

	/// <summary>
	/// Fraction format enumerator.
	/// </summary>
	public enum FractionFormatType
	{
		/// <summary>
		/// Horizontal.
		/// </summary>
		Horizontal,
		/// <summary>
		/// Diagonal.
		/// </summary>
		Diagonal,
		/// <summary>
		/// Not stacked.
		/// </summary>
		NotStacked,
	}

	#endregion
}
