/*
 * Deletes this prism's CHengLiang data from the owning one-layer house data, returning false when
 * that house data is absent.
 */
using Data.House.Client;
using UnityEngine;

public class NewHengLiangMng : NewStraightPrismMng
{
    public override bool Delete()
    {
        COneLayerHouse cOneLayerHouse = this.GetBelong<NewHouseOneLayerMng>().GetDataRef<COneLayerHouse>();
        if (cOneLayerHouse == null)
        {
            return false;
        }
        return cOneLayerHouse.Delete(this.GetDataRef<CHengLiang>());
    }
}
