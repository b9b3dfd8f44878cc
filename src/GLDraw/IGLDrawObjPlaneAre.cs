/*
 * Read a plane area's offset, jigsaw, two corner-line states with sizes, edge-bar profile,
 * lighting, closed line, template outlines and mesh kit.
 */
using ModelClass;
using System.Collections.Generic;
using UnityEngine;

namespace GLDraw
{
    public interface IGLDrawObjPlaneAre
    {
        int IGetOffset();
        /// <summary>
        /// Check this before using IGetJigsaw.
        /// </summary>
        bool ICheckIsJigsaw();
        JigsawBase IGetJigsaw();

        bool ICheckStateYinJiao();
        int IGetYinJiaoHight();
        int IGetYinJiaoWidth();


        bool ICheckStateYangJiao();
        int IGetYangJiaoHight();
        int IGetYangJiaoWidth();

        EdgeBarProfileType IGetGTType();
        int IGetGTHight();
        int IGetGTWidth();
        /// <summary>
        /// All four lighting results come back through ref parameters, so callers supply
        /// initialised variables. The same shape is used by the LDD and GT variants.
        /// </summary>
        void IGetLightPlaneState(ref bool state, ref Color color, ref int intensity, ref int range);
        void IGetLightLDDState(ref bool state, ref Color color, ref int intensity, ref int range);
        void IGetLightGTState(ref bool state, ref Color color, ref int intensity, ref int range);
        LineClose IGetLineClose();
        Data.Common.EnumLineType IGetLineCloseType();

        bool ICheckIsCloseAre();
        bool ICheckIsRootArea();
        List<Vector2> IGetTemplateOuts();
        NewPlaneMeshKit IGetKit();
    }
}
