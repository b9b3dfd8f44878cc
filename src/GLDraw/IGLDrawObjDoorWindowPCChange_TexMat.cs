/*
 * Five door-window change operations, each reporting its outcome through an Action<bool>. A model
 * is changed by long component id, texture and material through component config and modifier, and
 * UV through modifier alone.
 */
using BelraDor;
using System;

namespace GLDraw
{
    public interface IGLDrawObjDoorWindowPCChange_TexMat
    {
        void ChangeDoorWindowModel(long componentID, Action<bool> action);
        void ChangeDoorWindowTexture(BasicComponent compontentConfig, ModelAttrModifier fier, Action<bool> action);
        void ChangeDoorWindowMaterial(BasicComponent compontentConfig, ModelAttrModifier fier, Action<bool> action);
        void ChangeDoorWindowUVRotate(ModelAttrModifier fier, Action<bool> action);
        void ChangeDoorWindowUVZoom(ModelAttrModifier fier, Action<bool> action);
    }
}
