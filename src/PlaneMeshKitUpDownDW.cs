/*
 * An up-down plane kit subtype with no members of its own.
 */
using Data.House;
using Data.House.Client;
using UnityEngine;

public class PlaneMeshKitUpDownDW : PlaneMeshKitUpDown
{
}
