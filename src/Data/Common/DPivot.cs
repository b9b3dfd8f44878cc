/*
 * Serializable pair of integer coordinates with no behaviour of its own.
 */
using UnityEngine;

namespace Data.Common
{
    [System.Serializable]
    public class DPivot
    {
        public int x;
        public int y;

        public DPivot() { }

    }
}
