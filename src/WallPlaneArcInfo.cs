/*
 * Declares an empty HouseInfoBase subclass whose constructor does nothing and which adds no
 * members.
 */
using UnityEngine;
using ModelClass;
using DG.Tweening;
using Data.House.Client;
using UnityEngine.Events;

public class WallPlaneArcInfo : HouseInfoBase
{
    public WallPlaneArcInfo()
    {

    }
}
