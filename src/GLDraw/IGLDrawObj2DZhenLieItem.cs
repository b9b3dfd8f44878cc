/*
 * Read-only hide flag plus integer DposX, DposY, angle and zoom.
 */
namespace GLDraw
{
    public interface IGLDrawObj2DZhenLieItem
    {
         
        bool   GetHide();
        
        int GetDposX();
        int GetDposY();
        int GetAngel();
        int GetZoom();
    }
}
