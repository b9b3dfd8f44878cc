/*
 * Wraps a CDiTai record as a straight prism owned by a layer; Delete hands removal to that layer
 * and does nothing when no layer is set.
 */
using Data.House.Client;
using System.Collections.Generic;
using UnityEngine;

public class DiTaiInfo : StraightPrismInfo
{
    public CDiTai data { get; private set; }
    public DiTaiInfo(CDiTai _data, LayerInfo _parent)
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
