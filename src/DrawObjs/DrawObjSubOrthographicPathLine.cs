/*
 * Path line kind of 2D offset drawing piece, with no added members.
 */
namespace DrawObjs
{
    public class DrawObjSubOrthographicPathLine : DrawObjSubOrthographic
    {
    }
}
