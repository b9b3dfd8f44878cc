/*
 * A flat board face type that declares no members of its own beyond MngBoardPlane.
 */
using Custom.Data.Board;
using Custom.Helper;
using UnityEngine;

namespace Custom.Mng.Board
{
    public class MngBoardUpDownPlane : MngBoardPlane
    {
    }
}
