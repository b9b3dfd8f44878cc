/*
 * A straight plane kit type that adds nothing to PlaneMeshKitStraight.
 */
using Data.House;
using Data.House.Client;
using UnityEngine;

public class PlaneMeshKitStraightDW : PlaneMeshKitStraight
{
}
