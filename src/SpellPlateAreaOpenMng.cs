/*
 * Wraps an open area's info for the plate hierarchy: SetData stores the info both as the shared
 * base info and as the typed info, and links the owning plate manager. The queries then forward to
 * that info. Each returns false or an empty list while no info is set.
 */
using System.Collections.Generic;

public class SpellPlateAreaOpenMng : SpellPlateAreaMng
{
    public SpellPlateAreaOpenInfo info { get; protected set; }
    public void SetData(SpellPlateAreaOpenInfo info, SpellPlateMng belong)
    {
        this.infobase = info;
        this.info = info;
        this.belong = belong;
        this.SetBelong(this.belong);
    }

    public bool CheckContainsLineID(int id)
    {
        if (info == null)
        {
            return false;
        }
        return info.CheckContainsLineID(id);
    }
    public List<SpellPlatePointCutInfo> FindPointCutInfos()
    {
        if (info == null)
        {
            return new List<SpellPlatePointCutInfo>();
        }
        return info.FindPointCutInfos();
    }
    public List<int> GetUseLinesID()
    {
        List<int> ids = new List<int>();
        if (info == null)
        {
            return ids;
        }

        // Null outline entries are skipped, so the result can be shorter than info.outlines.
        for (int i = 0; i < info.outlines.Count; i++)
        {
            if (info.outlines[i] != null)
            {
                int l = info.outlines[i].GetLineID();
                ids.Add(l);
            }
        }

        return ids;
    }
}
