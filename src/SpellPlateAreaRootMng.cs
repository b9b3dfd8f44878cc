/*
 * Holds a root area's info, which SetData stores as both base and typed info next to the owning
 * plate manager; FindPointCutInfos forwards to it or returns an empty list.
 */
using System.Collections.Generic;

public class SpellPlateAreaRootMng : SpellPlateAreaMng
{
    public SpellPlateAreaRootInfo info { get; protected set; }

    public void SetData(SpellPlateAreaRootInfo info, SpellPlateMng belong)
    {
        this.infobase = info;
        this.info = info;
        this.belong = belong;
        this.SetBelong(this.belong);
    }

    public List<SpellPlatePointCutInfo> FindPointCutInfos()
    {
        if (info == null)
        {
            return new List<SpellPlatePointCutInfo>();
        }
        return info.FindPointCutInfos();
    }
}
