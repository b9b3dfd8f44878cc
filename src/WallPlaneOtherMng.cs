/*
 * Adds nothing to WallPlaneMng; all behaviour comes from the base class.
 */
using UnityEngine;

public class WallPlaneOtherMng : WallPlaneMng
{
}
