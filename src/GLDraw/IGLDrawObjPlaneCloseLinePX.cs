/*
 * Closed line and its type, plus PX width, height, position and reverse flag.
 */
namespace GLDraw
{
    public interface IGLDrawObjPlaneCloseLinePX
    {
        LineClose IGetLineClose();
        Data.Common.EnumLineType IGetLineCloseType();
        int IGetPXWidth();
        int IGetPXHeight();
        int IGetPXPos();
        bool IGetReverse();
    }
}
