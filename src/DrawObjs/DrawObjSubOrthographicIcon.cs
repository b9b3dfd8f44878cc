/*
 * Icon kind of 2D offset drawing piece, adding no members.
 */
namespace DrawObjs
{
    public class DrawObjSubOrthographicIcon : DrawObjSubOrthographic
    {
    }
}
