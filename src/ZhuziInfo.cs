/*
 * Wraps a CZhuZi record as a straight prism in a layer, using the record as both data and
 * database. Delete asks the owning layer, if any, to remove it.
 */
using Data.House.Client;
using System.Collections.Generic;
using UnityEngine;

public class ZhuziInfo : StraightPrismInfo
{
    public CZhuZi data { get; private set; }
    public ZhuziInfo(CZhuZi _data, LayerInfo _parent)
    {
        data = _data;
        database = _data;
        parent = _parent;
        lines = new List<StraightPrismLineInfo>();
    }

    public override void Delete()
    {
        if (parent == null)
            return;
        parent.Delete(this);
    }
}
