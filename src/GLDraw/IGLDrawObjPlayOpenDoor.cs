/*
 * Forward and reverse door playback, with a callback and default 1.0f duration.
 */
using System;

namespace GLDraw
{
    public interface IGLDrawObjPlayOpenDoor
    {
        void PlayOpenDoor(Action OnComplete, float time = 1.0f);
        void PlayOpenDoorBackPlay(Action OnComplete, float time = 1.0f);
    }
}
