/*
 * Base manager whose FindHole returns null unless overridden; ToRectHole turns min/max bounds into
 * a rectangle polygon.
 */
using Data.House.Client;

using UnityEngine;
using System.Collections.Generic;

using static HelperClass.Curved;

public class NewDWPCBaseMng : NewDataMng
{
	public virtual List<Vector2> FindHole(NewWallPlaneMng target)
	{
		return null;
	}

	protected virtual List<Vector2> ToRectHole(float minx, float maxx, float miny, float maxy)
	{
		return GeometryHelper.ToRectPolygon(minx, maxx, miny, maxy);
	}
}
