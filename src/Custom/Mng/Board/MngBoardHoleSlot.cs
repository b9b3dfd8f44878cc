/*
 * A manager whose only member, Init, does nothing.
 */
using Custom.Data.Board;
using UnityEngine;

namespace Custom.Mng.Board
{
    public class MngBoardHoleSlot : MngBase
    {
        public void Init()
        {

        }
    }
}
