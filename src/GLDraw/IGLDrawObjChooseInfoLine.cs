/*
 * Line type get and set, plus four node moves that each take a Vector2 v_mm and a b_update_mng
 * flag.
 */
using Data.Common;
using UnityEngine;
namespace GLDraw
{
    public interface IGLDrawObjChooseInfoLine
    {
        EnumLineType IGetLineType();
        bool ISetLineType(EnumLineType t);
        void MoveArcNode(UnityEngine.Vector2 v_mm, bool b_update_mng);
        void MoveBSENode1(UnityEngine.Vector2 v_mm, bool b_update_mng);
        void MoveBSENode2(UnityEngine.Vector2 v_mm, bool b_update_mng);
        void MoveSinNode(UnityEngine.Vector2 v_mm, bool b_update_mng);
    }
}
