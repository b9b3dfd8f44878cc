/*
 * Hole data made of plate points, closed-figure lines and float parameters, plus the zl field
 * inherited from CPolygon.
 */
namespace Data.Plate
{
	using Newtonsoft.Json;
	using System.Collections.Generic;
	using Tool;
	using UnityEngine;
	using Data.Common;

	public class CHole : CPolygon
	{
		public List<CPlatePoint2> ps;

		public List<CPolygonLine> ls;

		public List<DParameterFloat> pars;

		public CHole()
		{
			this.ps = new List<CPlatePoint2>();
			this.ls = new List<CPolygonLine>();
			this.pars = new List<DParameterFloat>();
		}

		/// <summary>
		/// Stores the given list references as they are, so a null argument leaves that field null.
		/// </summary>
		public CHole(List<CPlatePoint2> ps, List<CPolygonLine> ls, List<DParameterFloat> pars)
		{
			this.ps = ps;
			this.ls = ls;
			this.pars = pars;
		}
	}
}
