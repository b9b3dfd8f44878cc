/*
 * Open line type plus PX width, height, position and reverse flag.
 */
namespace GLDraw
{
    public interface IGLDrawObjPlaneOpenLinePX {
        Data.Common.EnumLineType GetLineOpenType();
        int IGetPXWidth();
        int IGetPXHeight();
        int IGetPXPos();
        bool IGetReverse();
    }
}
