/*
 * Wraps a CHengLiang record as a straight prism owned by a layer; Delete hands removal to that
 * layer and does nothing when no layer is set.
 */
using Data.House.Client;
using System.Collections.Generic;
using UnityEngine;

public class HengLiangInfo : StraightPrismInfo
{
    public CHengLiang data { get; private set; }
    public HengLiangInfo(CHengLiang _data, LayerInfo _parent)
    {
        data = _data;
        database = _data;
        parent = _parent;
        lines = new List<StraightPrismLineInfo>();
    }

    public override void Delete()
    {
        if (parent == null)
        {
            return;
        }
        parent.Delete(this);
    }

}
