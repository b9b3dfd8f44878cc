/*
 * Integer size and start-height accessors, nullable anchors, a cut operation and an angle.
 */
using System;

namespace GLDraw
{
    public interface IGLDrawObjChooseInfoStraightPrism
    {
        int IGetHeight();
        int IGetStartHeight();
        int IGetLength();
        int IGetWidth();

        int? IGetAnchorLeftRight();
        int? IGetAnchorForwardBack();

        bool ISetHeight(int v);
        bool ISetStartHeight(int v);
        bool ISetLength(int v);
        bool ISetWidth(int v);
        bool ISetAnchorLeftRight(int s);
        bool ISetAnchorForwardBack(int s);

        /// <summary>
        /// Reports its outcome asynchronously through the bool passed to callback.
        /// </summary>
        void Cut(Action<bool> callback);
        float GetAngle();
    }
}
