/*
 * Plain data holders: QuoteItemData carries one quote row's component id, label, unit and
 * text-form figures, and DoorData pairs a component id with an area.
 */
using ClientFrame;
using UnityEngine;

public class QuoteItemData
{
    public long componentId;
    public string iconUrl = string.Empty;
    public string type = string.Empty;
    public string count = "0";
    public string unit = string.Empty;
    public string price = "0";
    public string oneTotal = string.Empty;

    /// <summary>
    /// Every field is assigned here, so the parameter defaults replace the initializers above.
    /// </summary>
    public QuoteItemData(long componentID=0, string iconUrl = "", string type = "", string count = "", string unit = "",string price="0",string oneTotal="")
    {
        this.componentId = componentID;
        this.iconUrl = iconUrl;
        this.type = type;
        this.count = count;
        this.price = price;
        this.unit = unit;
        this.oneTotal = oneTotal;
    }
}

public class DoorData
{
    public string componentID = "";
    public float area = 0;
}
