/*
 * Holds a plane record and the WindowPCInfo that owns it, both given through the constructor.
 */
using Data.House.Client;
using UnityEngine;

public class PCUpDownPlateInfo : HouseInfoBase
{
    public CPlane data { get; protected set; }
    public WindowPCInfo parent { get; protected set; }

    public PCUpDownPlateInfo(CPlane data,WindowPCInfo parent)
    {
        this.data = data;
        this.parent = parent;
    }
}
