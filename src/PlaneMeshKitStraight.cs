/*
 * SetData binds a straight-plane info record and its owner to a plane mesh kit.
 */
using Data.House;
using Data.House.Client;
using UnityEngine;

public class PlaneMeshKitStraight : PlaneMeshKit
{
    public void SetData(PlaneStraightInfo _info, HouseComBase _belong)
    {
        info = _info;
        SetBelong(_belong);
    }
}
