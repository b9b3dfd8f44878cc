/*
 * Declares a house component type that adds no members to HouseComBase.
 */
using Data.House.Client;
using UnityEngine;

public class PlaneMeshKitOther : HouseComBase
{
}
