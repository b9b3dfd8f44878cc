/*
 * Integer height, LDG and lock-up-down getters, each paired with a bool setter.
 */
namespace GLDraw
{
    public interface IGLDrawObjChooseInfoPC
    {
        int IGetHeight();
        int IGetLDG();
        int IGetLockUpDown();
        
        bool ISetLockUpDown(int i);
        bool ISetHeight(int i);
        bool IetLDG(int i);
    }
}
