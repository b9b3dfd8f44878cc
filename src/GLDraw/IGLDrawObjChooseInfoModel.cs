/*
 * Query and change a chosen model selection: its ModelGroupCtl list, integer zoom sizes with
 * per-axis can-change flags, nullable anchors, and ZhenLie layouts. Transform state goes out
 * through ref lists and comes back through ApplyTransformInfo. Long-running operations finish
 * through a System.Action callback.
 */
using ModelClass;
using System.Collections.Generic;
using UnityEngine;

namespace GLDraw
{
    public interface IGLDrawObjChooseInfoModel
    {

        List<ModelGroupCtl> IGetModelList();
        int IGetZoomWidth();
        int IGetZoomHigh();
        int IGetZoomThick();
        bool IGetSameProportion();

        /// <summary>
        /// Anchors are int?, so a null result is possible and must be handled before use.
        /// </summary>
        int? IGetAnchorLeftRight();
        int? IGetAnchorForwardBack();
        int? IGetAnchorUpDown();

        bool IGetZoomWidthCanChange();
        bool IGetZoomHighCanChange();
        bool IGetZoomThickCanChange();
        bool IGetLightCanChange();
        bool IGetStructCanChange();
        bool IGetZhenLieCanChange();
        /// <summary>
        /// compulsory defaults to false. The default is compiled into each call site, so changing
        /// it needs callers rebuilt.
        /// </summary>
        bool ISetZoomWidth(int v, bool compulsory = false);
        bool ISetZoomHigh(int v, bool compulsory = false);
        bool ISetZoomThick(int v, bool compulsory = false);
        void ISetSameProportion(bool b);
        bool ISetAnchorLeftRight(int s);
        bool ISetAnchorForwardBack(int s);
        bool ISetAnchorUpDown(int s);
        /// <summary>
        /// Fills three caller-supplied ref lists with positions, Euler angles and scales.
        /// ApplyTransformInfo takes lists of the same three kinds, so a captured set can be passed
        /// back later.
        /// </summary>
        void GetCurentTransformInfo(ref List<Vector3> old_poss, ref List<Vector3> old_eulers, ref List<Vector3> old_scales);
        void ApplyTransformInfo(List<Vector3> old_poss, List<Vector3> old_eulers, List<Vector3> old_scales, System.Action callback);
        /// <summary>
        /// Rectangular layout by column count, row count and two margins; ZhenLieRing takes a count
        /// n and r. Both take a mirror flag and a completion callback.
        /// </summary>
        void ZhenLieRect(int mirror, int lie, int hang, int rect_lie_magin_cur, int rect_hang_magin_cur, System.Action callback);
        void ZhenLieRing(int mirror, int r, int n, System.Action callback);
        void SetShowChooseLable(bool b);
        bool GetShowChooseLable();
        float GetAngle();
        bool ICheckIsSingeSpotLight();
        bool ICheckIsAllSpotLight();
        void SetAutoLightTemps(List<Vector2> auto_light_temps);
        bool CheckCanBuer();
    }
}
