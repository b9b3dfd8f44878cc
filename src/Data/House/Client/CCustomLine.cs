/*
 * Holds a single line ID, which stays at -1 unless it is set through the int constructor or
 * Create.
 */
using Data.Common;
using UnityEngine;

namespace Data.House.Client
{
    public class CCustomLine : DBase
    {
        public int line_id = -1;
       
        public CCustomLine() { }
        public CCustomLine(int line_id) { this.line_id = line_id; }

        public static CCustomLine Create(int lid)
        {
            var cl = new CCustomLine(lid);
            return cl;
        }

    }
}
