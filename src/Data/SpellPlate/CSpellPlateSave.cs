/*
 * Wraps a plate (CSpellPlate) as a project save record and sets the inherited type field to 4 in
 * both constructors.
 */
using System;
using System.Collections.Generic;
using Data.Common;
using UnityEngine;

namespace Data.SpellPlate
{
    // 花台图存储结构体 
    [Serializable]
    public class CSpellPlateSave : DProjectBase
    {
        public CSpellPlate data;

        public CSpellPlateSave()
        {
            this.type = 4;
        }
        public CSpellPlateSave(CSpellPlate data)
        {
            this.type = 4;
            this.data = data;
        }
        public override void GetTextureIDs(ref List<long> ids)
        {
            // These overrides forward straight to the wrapped plate without calling the base
            // implementation, and do nothing when no plate is set.
            if (this.data != null)
            {
                this.data.GetTextureIDs(ref ids);
            }
        }
        public override void GetComponentIDs(ref List<long> ids)
        {
            if (this.data != null)
            {
                this.data.GetComponentIDs(ref ids);
            }
        }
        public override void ReplaceID(long oldid, long newid)
        {
            if (this.data != null)
            {
                this.data.ReplaceID(oldid, newid);
            }
        }
    }
}
