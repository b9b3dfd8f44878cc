/*
 * A straight plane kit subtype with no members beyond PlaneMeshKitStraight.
 */
using Data.House;
using Data.House.Client;
using UnityEngine;

public class PlaneMeshKitStraightWall : PlaneMeshKitStraight
{
}
