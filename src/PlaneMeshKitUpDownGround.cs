/*
 * Kit type the ground manager creates; it adds nothing to PlaneMeshKitUpDown.
 */
using Data.House;
using Data.House.Client;
using UnityEngine;

public class PlaneMeshKitUpDownGround : PlaneMeshKitUpDown
{
}
