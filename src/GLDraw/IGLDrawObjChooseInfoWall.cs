/*
 * Upper and lower wall thickness and wall type, each with a bool setter.
 */
namespace GLDraw
{
    public interface IGLDrawObjChooseInfoWall
    {
        int IGetWallThicknessUp();
        int IGetWallThicknessDown();
        int IGetWallType();
        int IGetWallLineType();
        bool ISetWallThicknessUp(int v);
        bool ISetWallThicknessDown(int v);
        bool ISetWallType(int v);
    }
}
