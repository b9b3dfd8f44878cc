/*
 * Get and set integer door-window settings, each setter returning a bool, and two checks that
 * report through ref parameters.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GLDraw
{
    public interface IGLDrawObjChooseInfoDW
    {
        bool SetLockUpDown(int i);
        bool SetLockStartEnd(int i);
        bool SetDWHeight(int i);
        bool SetDWWidth(int i);
        bool SetDWLDG(int i);
        bool SetGXDoorHeight(int i);
        bool SetMenMeiHouH(int h);
        bool SetMenMeiQianH(int h);
        bool SetDoorLockPos(Vector2Int h);
        int GetLockUpDown();
        int GetLockStartEnd();
        int GetDWHeight();
        int GetDWWidth();
        int GetDWLDG();
        /// <summary>
        /// Unlike the other getters this returns int?, so callers must handle null.
        /// </summary>
        int? GetGXDoorHeight();
        /// <summary>
        /// ref, not out, so callers assign both variables before the call, and an implementation
        /// may leave them unchanged.
        /// </summary>
        void CheckCanSetDoorLock(ref bool b, ref Vector2Int pos);
        void CheckCanSetMenMei(ref bool b_menmei, ref int menmei_h_qian, ref int menmei_h_hou);
    }
}
