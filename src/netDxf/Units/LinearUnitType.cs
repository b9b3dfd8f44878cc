namespace netDxf.Units
{
	#region enums

	/// <summary>
	/// Linear unit type enumerator.
	/// </summary>
	public enum LinearUnitType
	{
		/// <summary>
		/// Scientific.
		/// </summary>
		Scientific = 1,
		/// <summary>
		/// Decimal.
		/// </summary>
		Decimal = 2,
		/// <summary>
		/// Engineering.
		/// </summary>
		Engineering = 3,
		/// <summary>
		/// Architectural.
		/// </summary>
		Architectural = 4,
		/// <summary>
		/// Fractional.
		/// </summary>
		/// <remarks>
		/// In AutoCad must be set as Architectural.
		/// </remarks>
		Fractional = 5,
		/// <summary>
		/// Windows desktop.
		/// </summary>
		WindowsDesktop = 6,
	}

	#endregion
}
