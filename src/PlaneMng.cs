/*
 * Shared base of the ceiling and ground managers, adding nothing to HouseComBase.
 */
using Data.House.Client;
using UnityEngine;
public class PlaneMng : HouseComBase
{
}
