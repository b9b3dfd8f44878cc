namespace netDxf.Units
{
	#region enums

	/// <summary>
	/// Image resolution units enumerator.
	/// </summary>
	public enum ImageResolutionUnits
	{
		/// <summary>
		/// No units; indicates that the eDrawings application prompts the user for units when the image is attached.
		/// </summary>
		Unitless = 0,
		/// <summary>
		/// Centimeters.
		/// </summary>
		Centimeters = 2,
		/// <summary>
		/// Inches.
		/// </summary>
		Inches = 5,
	}

	#endregion
}
