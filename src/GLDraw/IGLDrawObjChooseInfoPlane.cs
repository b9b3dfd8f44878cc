/*
 * Nullable YJX and TJX getters; setters take bool and return nothing.
 */
namespace GLDraw
{
    public interface IGLDrawObjChooseInfoPlane
    {
        int? GetHaveYJX();
        int? GetHaveTJX();
        void SetHaveYJX(bool b);
        void SetHaveTJX(bool b);
    }
}
