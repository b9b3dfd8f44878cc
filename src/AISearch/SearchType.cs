/*
 * Names the scene a search runs in: none, 3D scene, 2D scene or FCL3D.
 */
namespace AISearch
{
    public enum SearchType
    {
        None = 0,
        Scene3D = 1,
        Scene2D = 2,
        FCL3D = 3,
    }
}
