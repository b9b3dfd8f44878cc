/*
 * Declares the contracts for objects that keep chamfers at the corners of a shape, each corner
 * found by its Vector2 position. IChamferMngBelong lets callers carry a corner's chamfer along
 * when the point moves, choose its ChamferingType, set the integer values of each type, read or
 * write them as one string, and test which type a corner has. IPointLine exposes a LineOpen and a
 * list of path points. IPointParent finds the CPlaneChamfer at a point.
 */
using Data.Common;
using System.Collections.Generic;
using UnityEngine;

namespace Chamfer
{
    public interface IChamferMngBelong
    {
        void ICheckRemoveAddCham();
        void IUpdatePointCham(Vector2 old_p, Vector2 new_p);
        void IUpdatePointCham(int oldx, int oldy, int newx, int newy);

        void ISetChamParameterString(Vector2 p, string s);


        bool IChangeChamferingType(Vector2 p, ChamferingType t);

        bool IChangeChamferingArcR(Vector2 p, int i);
        bool IChangeChamferingArcNum(Vector2 p, int i);

        bool IChangeChamferingUnArcR(Vector2 p, int i);
        bool IChangeChamferingUnArcNum(Vector2 p, int i);

        bool IChangeChamferingCutPL(Vector2 p, int i);
        bool IChangeChamferingCutNL(Vector2 p, int i);

        bool IChangeChamferingOrthogonalPL(Vector2 p, int i);
        bool IChangeChamferingOrthogonalNL(Vector2 p, int i);


        ChamferingType IGetChamType(Vector2 p);

        string IGetChamParameterString(Vector2 p);

        bool ICheckIsNone(Vector2 p);
        bool ICheckIsArc(Vector2 p);
        bool ICheckIsUnArc(Vector2 p);
        bool ICheckIsCut(Vector2 p);
        bool ICheckIsOrthogonal(Vector2 p);

        bool ICheckHaveCham(Vector2 p);
    }


    public interface IPointLine
    {
        LineOpen IGetOpenLine();
        List<Vector2> IGetLastPaths();
    }
    public interface IPointParent
    {
        CPlaneChamfer IFindCham(Vector2 p);
    }
}
