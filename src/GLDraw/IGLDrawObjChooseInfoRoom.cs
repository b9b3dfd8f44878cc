/*
 * Room type, name and YJX/TJX settings, with bool-returning setters.
 */
namespace GLDraw
{
    public interface IGLDrawObjChooseInfoRoom
    {
        int IGetRoomType();
        string IGetRoomName();
        /// <summary>
        /// Returns an int state and also writes width and height into the caller's w and h.
        /// </summary>
        int IGetRoomYJXState(ref int w, ref int h);
        int IGetRoomTJXState(ref int w, ref int h);
        bool ISetRoomType(int v);
        bool ISetRoomName(string v);
        bool ISetRoomYJXHave(bool b);
        bool ISetRoomTJXHave(bool b);

        bool ISetRoomYJXWidth(int v);
        bool ISetRoomYJXHeight(int v);
        bool ISetRoomTJXWidth(int v);
        bool ISetRoomTJXHeight(int v);
    }
}
