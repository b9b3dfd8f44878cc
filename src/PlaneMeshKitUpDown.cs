/*
 * SetData binds an up-down plane info record and its owner to a plane mesh kit.
 */
using Data.House;
using Data.House.Client;
using UnityEngine;

public class PlaneMeshKitUpDown : PlaneMeshKit
{
    public void SetData(PlaneUpDownInfo _info, HouseComBase _belong)
    {
        info = _info;
        SetBelong(_belong);
    }
}
