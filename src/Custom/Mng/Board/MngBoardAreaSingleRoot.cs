/*
 * Open area that can never be moved, copied or deleted, so its inherited CtrlMoveMM does nothing
 * and Copy returns null.
 */
using Custom.Data.Board;
using UnityEngine;

namespace Custom.Mng.Board
{
    public class MngBoardAreaSingleRoot : MngBoardAreaSingleOpen
    {
        public override bool CheckCanMove()
        {
            return false;
        }
        public override bool CheckCanCopy()
        {
            return false;
        }
        public override bool CheckCanDelete()
        {
            return false;
        }
    }
}
