/*
 * Closed cut line bound to its CSpellPlateLineCutClose record; Move shifts the template line and
 * writes the line's new parameter string back into that record so both stay in step.
 */
using UnityEngine;

using Data.Common;
using Data.SpellPlate;

public class SpellPlateLineCutCloseInfo : SpellPlateLineCloseInfo
{
    public CSpellPlateLineCutClose data { get; protected set; }
    public SpellPlateLineCutCloseInfo(CSpellPlateLineCutClose data, SpellPlateInfo belong)
    {
        this.database = data;
        dataclose = data;
        this.data = data;
        this.belong = belong;
    }
    public void Move(Vector2 dpos)
    {
        if (data == null || template_line == null) return;
        template_line.Move(dpos);
        data.ChangeParString(template_line.par_str);
    }
}
