/*
 * Read a chosen spell-plate area's closed line, fill way, attribute, plate offsets, thickness and
 * lights. One setter changes the fill way by long id, and one call plays the reverse door
 * animation.
 */
using Data.Common;
using Data.SpellPlate;
using BelraDor;
using ModelClass;
using System;
using System.Collections.Generic;

namespace GLDraw
{
    public interface IGLDrawObjChooseInfoSpellPlateAre
    {
        bool CheckIsCloseAre();
        LightZALREREN GetCustomLight();
        List<SpellPlatePointCutInfo> GetSpellPlatePointCutInfo();
        LineClose GetLineClose();
        Data.Common.EnumLineType GetLineCloseType();
        /// <summary>
        /// The fill way is a long id, read here and written by SetFillWayType.
        /// </summary>
        long GetFillWayType();
        string GetFillWayParString();
        int GetFillWayRotate();
        SpellPlateAreaAttributeType GetSpellPlateAreaAttributeType();
        string GetSpellPlateAreaAttributeString();
        SpellOpenDoorFunTypeTemp GetSpellOpenDoorFunType();
        CSpellPlateAreaFillType GetFillType();
        int GetPlateOffsetForward();
        int GetPlateOffsetBack();
        int GetPlateAllThick();

        bool SetFillWayType(long id);
        /// <summary>
        /// This has the same signature as IGLDrawObjPlayOpenDoor.PlayOpenDoorBackPlay, so one
        /// public method can implement both. time defaults to 1.0f.
        /// </summary>
        void PlayOpenDoorBackPlay(Action OnComplete, float time = 1.0f);
        EdgeBarProfileType GetGTType();
        string GetGTString();
        bool CheckHaveCustomLight();
        LightZALREREN GetGTCustomLight();
    }
}
