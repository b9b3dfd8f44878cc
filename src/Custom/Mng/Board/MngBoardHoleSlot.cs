using Custom.Data.Board;
using Custom.Data.Model;
using UnityEngine;

namespace Custom.Mng.Board
{
    /// <summary>
    /// Init is empty.
    /// </summary>
    public class MngBoardHoleSlot : MngBase
    {
        public void Init()
        {

        }
    }
}
