/*
 * Turns editor commands, delivered as untyped parameter lists or component drops, into calls on
 * the plane manager held in controlmng. Most handlers check the list's length, unbox or parse its
 * values, and pass them on with the current selection (curent_choose) or a drop point, so this
 * class holds no model state of its own. The drawing-tool handlers switch the 2D draw state, and
 * FunActionSubmit later sends the temporary open lines to the manager as cut lines or PX lines.
 * The two capture helpers are a pair: the first saves the camera and frames it on the template
 * outlines, the second restores the saved values.
 */
using BelraDor;
using GLDraw;
using UnityEngine;
using ModelClass;
using System;
using System.Collections.Generic;
using System.Linq;
using Data.House.Client;
using Data.Common;

public partial class PlaneEditorControl2D : EditorControl2D
{
    #region 异形拼板 LDD线 间接线
    /// <summary>
    /// Each single-property light handler expects exactly [value, iscommit] and passes the commit
    /// flag through unchanged. A list that is null or of any other length does nothing. Elements of
    /// the wrong type throw InvalidCastException from the unboxing cast.
    /// </summary>
    protected override void FunActionCmd_Common_ChangeCustomLightLDDColor(List<object> pars)
    {
        if (pars == null || pars.Count != 2) return;
        Color c = (Color)pars[0];
        bool iscommit = (bool)pars[1];
        if (controlmng != null)
        {
            controlmng.MngChangeCustomLightLDDColor(curent_choose, c, iscommit);
        }
    }
    protected override void FunActionCmd_Common_ChangeCustomLightLDDIntensity(List<object> pars)
    {
        if (pars == null || pars.Count != 2) return;
        int i = (int)pars[0];
        bool iscommit = (bool)pars[1];
        if (controlmng != null)
        {
            controlmng.MngChangeCustomLightLDDIntensity(curent_choose, i, iscommit);
        }
    }
    protected override void FunActionCmd_Common_ChangeCustomLightLDDRange(List<object> pars)
    {
        if (pars == null || pars.Count != 2) return;
        int i = (int)pars[0];
        bool iscommit = (bool)pars[1];
        if (controlmng != null)
        {
            controlmng.MngChangeCustomLightLDDRange(curent_choose, i, iscommit);
        }
    }
    /// <summary>
    /// This combined form sets colour, intensity and range in one manager call. It requires exactly
    /// four elements in the order [Color, int, int, bool]; a three-element list is ignored rather
    /// than partly applied.
    /// </summary>
    protected override void FunActionCmd_Common_ChangeCustomLightLDD(List<object> pars)
    {
        if (pars == null || pars.Count != 4) return;
        Color c = (Color)pars[0];
        int intensity = (int)pars[1];
        int range = (int)pars[2];
        bool iscommit = (bool)pars[3];
        if (controlmng != null)
        {
            controlmng.MngChangeCustomLightLDD(curent_choose, c, intensity, range, iscommit);
        }
    }
    /// <summary>
    /// The state flag in pars[0] is passed as given and is not compared with the current state, so
    /// repeating the same value still reaches the manager.
    /// </summary>
    protected override void FunActionCmd_Common_ChangeCustomLightLDDState(List<object> pars)
    {
        if (pars == null || pars.Count != 2) return;
        bool s = (bool)pars[0];
        bool iscommit = (bool)pars[1];
        if (controlmng != null)
        {
            controlmng.MngChangeCustomLightLDDState(curent_choose, s, iscommit);
        }
    }

    //direct
    protected override void FunActionCmd_Common_ChangeCustomLightEdgeBarColor(List<object> pars)
    {
        if (pars == null || pars.Count != 2) return;
        Color c = (Color)pars[0];
        bool iscommit = (bool)pars[1];
        if (controlmng != null)
        {
            controlmng.MngChangeCustomLightEdgeBarColor(curent_choose, c, iscommit);
        }
    }
    protected override void FunActionCmd_Common_ChangeCustomLightEdgeBarIntensity(List<object> pars)
    {
        if (pars == null || pars.Count != 2) return;
        int i = (int)pars[0];
        bool iscommit = (bool)pars[1];
        if (controlmng != null)
        {
            controlmng.MngChangeCustomLightEdgeBarIntensity(curent_choose, i, iscommit);
        }
    }
    protected override void FunActionCmd_Common_ChangeCustomLightEdgeBarRange(List<object> pars)
    {
        if (pars == null || pars.Count != 2) return;
        int i = (int)pars[0];
        bool iscommit = (bool)pars[1];
        if (controlmng != null)
        {
            controlmng.MngChangeCustomLightEdgeBarRange(curent_choose, i, iscommit);
        }
    }
    /// <summary>
    /// This takes the same four-element [Color, intensity, range, iscommit] layout as the combined
    /// LDD handler.
    /// </summary>
    protected override void FunActionCmd_Common_ChangeCustomLightEdgeBar(List<object> pars)
    {
        if (pars == null || pars.Count != 4) return;
        Color c = (Color)pars[0];
        int intensity = (int)pars[1];
        int range = (int)pars[2];
        bool iscommit = (bool)pars[3];
        if (controlmng != null)
        {
            controlmng.MngChangeCustomLightEdgeBar(curent_choose, c, intensity, range, iscommit);
        }
    }
    protected override void FunActionCmd_Common_ChangeCustomLightEdgeBarState(List<object> pars)
    {
        if (pars == null || pars.Count != 2) return;
        bool s = (bool)pars[0];
        bool iscommit = (bool)pars[1];
        if (controlmng != null)
        {
            controlmng.MngChangeCustomLightEdgeBarState(curent_choose, s, iscommit);
        }
    }
    #endregion

    #region 切割工具，偏移切割
    /// <summary>
    /// This is shared by all fourteen tool-click handlers below. Clicking the tool that is already
    /// active submits its pending lines instead of re-entering the state. Every state those
    /// handlers pass appears in the list below, so AddCurentChoose(null) runs both on entering a
    /// tool and on toggling it off.
    /// </summary>
    private void FunActionClickDrawState(Custom2DState t)
    {
        // FunActionSubmit(true) ends by setting the state to free, so a second click on the same
        // tool also leaves the tool.
        if (drawstate == t)
        {
            //解决Stencil问题，先强制提交，再清空curent_choose
            FunActionSubmit(true);
        }
        else
        {
            SetState(t);
        }
        if (
            t == Custom2DState.drawline_2d
            || t == Custom2DState.drawrect_2d
            || t == Custom2DState.cut_regular_pol
            || t == Custom2DState.cut_offset
            || t == Custom2DState.cut_horizontal
            || t == Custom2DState.cut_vertical
            ||
            t == Custom2DState.offset_line
            || t == Custom2DState.draw_Rect_whole
            || t == Custom2DState.draw_ellipse_whole
            || t == Custom2DState.draw_WJX_whole
            || t == Custom2DState.draw_line_px
            || t == Custom2DState.draw_polygon_rect_px
            || t == Custom2DState.draw_polygon_ellipse_px
            || t == Custom2DState.draw_polygon_wjx_px
            )
        {
            AddCurentChoose(null);
        }
    }
    /// <summary>
    /// Each Click handler ignores pars and maps one command to one Custom2DState.
    /// </summary>
    protected override void FunActionCmd_Common_ClickCutLine(List<object> pars)
    {
        FunActionClickDrawState(Custom2DState.drawline_2d);
    }
    protected override void FunActionCmd_Common_ClickCutRect(List<object> pars)
    {
        FunActionClickDrawState(Custom2DState.drawrect_2d);
    }
    protected override void FunActionCmd_Common_ClickCutZDBX(List<object> pars)
    {
        FunActionClickDrawState(Custom2DState.cut_regular_pol);
    }
    protected override void FunActionCmd_Common_ClickCutOffset(List<object> pars)
    {
        FunActionClickDrawState(Custom2DState.cut_offset);
    }
    protected override void FunActionCmd_Common_ClickCutPianYi(List<object> pars)
    {
        FunActionClickDrawState(Custom2DState.offset_line);
    }
    protected override void FunActionCmd_Common_ClickCutH(List<object> pars)
    {
        FunActionClickDrawState(Custom2DState.cut_horizontal);
    }
    protected override void FunActionCmd_Common_ClickCutV(List<object> pars)
    {
        FunActionClickDrawState(Custom2DState.cut_vertical);
    }
    protected override void FunActionCmd_Common_ClickPolygonRectCut(List<object> pars)
    {
        FunActionClickDrawState(Custom2DState.draw_Rect_whole);
    }
    protected override void FunActionCmd_Common_ClickPolygonEllipseCut(List<object> pars)
    {
        FunActionClickDrawState(Custom2DState.draw_ellipse_whole);
    }
    protected override void FunActionCmd_Common_ClickPolygonWJXCut(List<object> pars)
    {
        FunActionClickDrawState(Custom2DState.draw_WJX_whole);
    }
    protected override void FunActionCmd_Common_ClickLinePX(List<object> pars)
    {
        FunActionClickDrawState(Custom2DState.draw_line_px);
    }
    protected override void FunActionCmd_Common_ClickPolygonRectPX(List<object> pars)
    {
        FunActionClickDrawState(Custom2DState.draw_polygon_rect_px);
    }
    protected override void FunActionCmd_Common_ClickPolygonEllipsePX(List<object> pars)
    {
        FunActionClickDrawState(Custom2DState.draw_polygon_ellipse_px);
    }
    protected override void FunActionCmd_Common_ClickPolygonWJXPX(List<object> pars)
    {
        FunActionClickDrawState(Custom2DState.draw_polygon_wjx_px);
    }
    #endregion

    #region 模型块，切块
    /// <summary>
    /// The offset is passed unvalidated. The callback receives the DBase objects the manager
    /// reports after applying it and hands them to FindChooseByDataObj, so the selection can be
    /// found again from that data.
    /// </summary>
    protected override void FunActionCmd_Plane_ChangeOffset(List<object> pars)
    {
        if (pars == null || pars.Count != 1) return;
        int i = (int)pars[0];
        if (controlmng != null)
        {
            controlmng.FunActionCmd_Plane_ChangeOffset(curent_choose, i, (List<DBase> newd) =>
            {
                FindChooseByDataObj(newd);
            });
        }
    }

    protected override void FunActionCmd_Plane_ChangeJigsawPar(List<object> pars)
    {
        if (pars == null || pars.Count != 1) return;
        string s = pars[0] as string;
        if (controlmng != null)
        {
            controlmng.FunActionCmd_Plane_ChangeJigsawPar(curent_choose, s);
        }
    }

    /// <summary>
    /// Only pars[0] is read, and extra elements are ignored. The text must parse through
    /// StringToInt with bounds 1 and bc_magin; otherwise nothing is sent.
    /// </summary>
    protected override void FunActionCmd_Plane_ChangePXWidth(List<object> pars)
    {
        if (pars == null || pars.Count == 0) return;
        string s = pars[0] as string; if (s == null) return;
        int v = 0;
        // When this returns false the handler exits, and the manager never sees a partial or
        // default value of v.
        if (!EditorControl.StringToInt(s, 1, bc_magin, ref v)) return;
        if (controlmng != null)
        {
            controlmng.FunActionCmd_Plane_ChangePXWidth(curent_choose, v);
        }
    }

    protected override void FunActionCmd_Plane_ChangePXHeight(List<object> pars)
    {
        if (pars == null || pars.Count == 0) return;
        string s = pars[0] as string; if (s == null) return;
        int v = 0;
        if (!EditorControl.StringToInt(s, 1, bc_magin, ref v)) return;
        if (controlmng != null)
        {
            controlmng.FunActionCmd_Plane_ChangePXHeight(curent_choose, v);
        }
    }
    /// <summary>
    /// pars[0] must be a boxed int position index, which is forwarded without a range check.
    /// </summary>
    protected override void FunActionCmd_Plane_ChangePXPos(List<object> pars)
    {
        if (pars == null || pars.Count == 0) return;
        int index = (int)pars[0];
        if (controlmng != null)
        {
            controlmng.FunActionCmd_Plane_ChangePXPos(curent_choose, index);
        }
    }
    protected override void FunActionCmd_Plane_ChangePXReverse(List<object> pars)
    {
        if (pars == null || pars.Count == 0) return;
        bool s = (bool)pars[0];
        if (controlmng != null)
        {
            controlmng.FunActionCmd_Plane_ChangePXReverse(curent_choose, s);
        }
    }
    #endregion

    #region 墙布 踢脚线，阴角线，阳角线
    /// <summary>
    /// pars[0] is type-checked before unboxing, so a non-bool value is silently ignored instead of
    /// throwing.
    /// </summary>
    protected override void FunActionCmd_House_ChangeYJXHave(List<object> pars)
    {
        if (pars == null || pars.Count < 1) return;
        if (!(pars[0] is bool)) return;
        bool c = (bool)pars[0];
        controlmng.FunActionCmd_House_ChangeYJXHave(curent_choose, c);
    }
    protected override void FunActionCmd_House_ChangeYangJXHave(List<object> pars)
    {
        if (pars == null || pars.Count < 1) return;
        if (!(pars[0] is bool)) return;
        bool c = (bool)pars[0];
        controlmng.FunActionCmd_House_ChangeYangJXHave(curent_choose, c);
    }
    /// <summary>
    /// The text is parsed with bounds 20 and 300. The absolute value is then taken before the width
    /// is forwarded, so the manager only receives a non-negative result.
    /// </summary>
    protected override void FunActionCmd_House_ChangeYJXWidth(List<object> pars)
    {
        if (pars == null || pars.Count < 1) return;
        int w = 0;
        if (!EditorControl.StringToInt(pars[0] as string, 20, 300, ref w)) return;
        w = Mathf.Abs(w);
        controlmng.FunActionCmd_House_ChangeYJXWidth(curent_choose, w);
    }
    protected override void FunActionCmd_House_ChangeYJXHeight(List<object> pars)
    {
        if (pars == null || pars.Count < 1) return;
        int w = 0;
        if (!EditorControl.StringToInt(pars[0] as string, 20, 300, ref w)) return;
        w = Mathf.Abs(w);
        controlmng.FunActionCmd_House_ChangeYJXHeight(curent_choose, w);
    }
    protected override void FunActionCmd_House_ChangeYangJXWidth(List<object> pars)
    {
        if (pars == null || pars.Count < 1) return;
        int w = 0;
        if (!EditorControl.StringToInt(pars[0] as string, 20, 300, ref w)) return;
        w = Mathf.Abs(w);
        controlmng.FunActionCmd_House_ChangeYangJXWidth(curent_choose, w);
    }
    protected override void FunActionCmd_House_ChangeYangJXHeight(List<object> pars)
    {
        if (pars == null || pars.Count < 1) return;
        int w = 0;
        if (!EditorControl.StringToInt(pars[0] as string, 20, 300, ref w)) return;
        w = Mathf.Abs(w);
        controlmng.FunActionCmd_House_ChangeYangJXHeight(curent_choose, w);
    }
    #endregion

    #region 拼砖通用
    /// <summary>
    /// The integer type code is forwarded as is; its meaning is interpreted by the manager.
    /// </summary>
    protected override void FunActionCmd_Common_ChangeGTType(List<object> pars)
    {
        if (pars == null || pars.Count != 1) return;
        int i = (int)pars[0];
        controlmng.FunActionCmd_Common_ChangeGTType(curent_choose, i);
    }
    protected override void FunActionCmd_Common_ChangeGTHeight(List<object> pars)
    {
        if (pars == null || pars.Count != 1) return;
        string s = pars[0] as string;
        int v = 0;
        // The upper bound passed for parsing is move_hang_lie_min_width, and the same limit is
        // used for GT width below.
        if (!EditorControl.StringToInt(s, 1, move_hang_lie_min_width, ref v)) return;
        controlmng.FunActionCmd_Common_ChangeGTHeight(curent_choose, v);
    }
    protected override void FunActionCmd_Common_ChangeGTWidth(List<object> pars)
    {
        if (pars == null || pars.Count != 1) return;
        string s = pars[0] as string;
        int v = 0;
        if (!EditorControl.StringToInt(s, 1, move_hang_lie_min_width, ref v)) return;
        controlmng.FunActionCmd_Common_ChangeGTWidth(curent_choose, v);
    }
    /// <summary>
    /// This expects [text size, int index]. The size is parsed with bounds 2 and 20000, and the
    /// index selects which cut area the manager changes.
    /// </summary>
    protected override void FunActionCmd_Common_ChangeCutAreaSizeH(List<object> pars)
    {
        if (pars == null || pars.Count != 2) return;
        string s = pars[0] as string; if (s == null) return;
        int v = 0;
        if (!EditorControl.StringToInt(s, 2, 20000, ref v)) return;
        int index = (int)pars[1];
        controlmng.FunActionCmd_Common_ChangeCutAreaSizeH(curent_choose, v, index);
    }
    protected override void FunActionCmd_Common_ChangeCutAreaSizeV(List<object> pars)
    {
        if (pars == null || pars.Count != 2) return;
        string s = pars[0] as string; if (s == null) return;
        int v = 0;
        if (!EditorControl.StringToInt(s, 2, 20000, ref v)) return;
        int index = (int)pars[1];
        controlmng.FunActionCmd_Common_ChangeCutAreaSizeV(curent_choose, v, index);
    }
    protected override void FunActionCmd_Common_ChangeZhenLieItemHide(List<object> pars)
    {
        if (pars == null || pars.Count != 1) return;
        bool s = (bool)pars[0];
        controlmng.FunActionCmd_Common_ChangeZhenLieItemHide(curent_choose, s);
    }
    /// <summary>
    /// Position offsets are parsed with bounds -5000 and 5000, so negative offsets are accepted
    /// here.
    /// </summary>
    protected override void FunActionCmd_Common_ChangeZhenLieItemPosX(List<object> pars)
    {
        if (pars == null || pars.Count != 1) return;
        string s = pars[0] as string; if (s == null) return;
        int v = 0;
        if (!EditorControl.StringToInt(s, -5000, 5000, ref v)) return;
        controlmng.FunActionCmd_Common_ChangeZhenLieItemPosX(curent_choose, v);
    }
    protected override void FunActionCmd_Common_ChangeZhenLieItemPosY(List<object> pars)
    {
        if (pars == null || pars.Count != 1) return;
        string s = pars[0] as string; if (s == null) return;
        int v = 0;
        if (!EditorControl.StringToInt(s, -5000, 5000, ref v)) return;
        controlmng.FunActionCmd_Common_ChangeZhenLieItemPosY(curent_choose, v);
    }
    protected override void FunActionCmd_Common_ChangeZhenLieItemAngle(List<object> pars)
    {
        if (pars == null || pars.Count != 1) return;
        string s = pars[0] as string; if (s == null) return;
        int v = 0;
        // No bounds are passed for the angle; it is normalised on the next line instead.
        if (!EditorControl.StringToInt(s, null, null, ref v)) return;
        // C# remainder keeps the sign of the dividend: 450 gives 90, -450 gives -90, and 360 gives
        // 0. The result therefore stays strictly between -360 and 360.
        v = v % 360;
        controlmng.FunActionCmd_Common_ChangeZhenLieItemAngle(curent_choose, v);
    }
    protected override void FunActionCmd_Common_ChangeZhenLieItemZoom(List<object> pars)
    {
        if (pars == null || pars.Count != 1) return;
        string s = pars[0] as string; if (s == null) return;
        int v = 0;
        // Zoom is parsed with bounds 1 and 1000, which keeps zero and negative values out of the
        // accepted input.
        if (!EditorControl.StringToInt(s, 1, 1000, ref v)) return;
        controlmng.FunActionCmd_Common_ChangeZhenLieItemZoom(curent_choose, v);
    }
    protected override void FunActionCmd_Common_ChangeZhenLie(List<object> pars)
    {
        // This expects [int type, string, bool iscommit]. The int is cast straight to ZhenLieType
        // with no check that it names a defined member, and the string may be null if pars[1] is
        // not a string.
        if (pars == null || pars.Count != 3) return;
        int type = (int)pars[0];
        string s = pars[1] as string;
        bool iscommit = (bool)pars[2];
        controlmng.FunActionCmd_Common_ChangeZhenLie(curent_choose, (ZhenLieType)type, s, iscommit);
    }
    /// <summary>
    /// This ignores pars entirely and only notifies the manager when one exists.
    /// </summary>
    protected override void FunActionCmd_Common_ChangeZhenLieCancelOrClose(List<object> pars)
    {
        if (controlmng != null)
        {
            controlmng.FunActionCmd_Common_ChangeZhenLieCancelOrClose();
        }
    }
    #endregion

    #region 纱帘 平均帘 
    /// <summary>
    /// Along with the selection, the manager also receives zdy_lines, so the spacing applies to
    /// that line set and not only to curent_choose.
    /// </summary>
    protected override void FunActionCmd_Plane_ChangeLieLineBetweenWidth(List<object> pars)
    {
        if (pars == null || pars.Count != 1) return;
        string s = pars[0] as string; if (s == null) return;
        int v = 0;
        if (!EditorControl.StringToInt(s, 2, 20000, ref v)) return;
        controlmng.FunActionCmd_Plane_ChangeLieLineBetweenWidth(curent_choose, zdy_lines, v);
    }
    protected override void FunActionCmd_Plane_ChangeHangLineBetweenHeight(List<object> pars)
    {
        if (pars == null || pars.Count != 1) return;
        string s = pars[0] as string; if (s == null) return;
        int v = 0;
        if (!EditorControl.StringToInt(s, 2, 20000, ref v)) return;
        controlmng.FunActionCmd_Plane_ChangeHangLineBetweenHeight(curent_choose, zdy_lines, v);
    }

    #endregion

    #region 转变uv
    /// <summary>
    /// The base handler runs first, then the manager rotates UV on the current selection. The
    /// drag-end variant below rotates at the drop position instead.
    /// </summary>
    protected override void FunActionCmd_House_ClickRotateUV()
    {
        base.FunActionCmd_House_ClickRotateUV();
        if (controlmng != null)
            controlmng.MngRotateMeshUV(curent_choose);
    }
    protected override void FunActionCmd_House_DragEndRotateUV(Vector2 v)
    {
        base.FunActionCmd_House_DragEndRotateUV(v);
        if (controlmng != null)
            controlmng.MngRotateMeshUV(v);
    }
    protected override void FunActionCmd_House_ClickZoomUV()
    {
        base.FunActionCmd_House_ClickZoomUV();
        if (controlmng != null)
            controlmng.MngZoomMeshUV(curent_choose);
    }
    protected override void FunActionCmd_House_DragEndZoomUV(Vector2 v)
    {
        base.FunActionCmd_House_DragEndZoomUV(v);
        if (controlmng != null)
            controlmng.MngZoomMeshUV(v);
    }
    #endregion

    #region 点击 剖面线,模型,造型,平线，阴角线，材质,拼砖,拼板模板  不承接（材质体现在block上） 点击应用
    /// <summary>
    /// After the base handler, the classification picks the manager routine. Click applies to
    /// curent_choose, while the drag-end version below applies to the drop point arg3.
    /// Classifications not listed fall out of the switch with only the base behaviour.
    /// </summary>
    protected override void FunActionCmd_Common_ClickComponent(BasicComponent arg1, ClassifyType arg2, Vector3? arg3)
    {
        base.FunActionCmd_Common_ClickComponent(arg1, arg2, arg3);
        switch (arg2)
        {
            case ClassifyType.拼砖:
            // 拼砖 and 纹理 share one texture path; the final argument is true only for 拼砖.
            case ClassifyType.纹理:
                {
                    controlmng.ApplyComponentTexture(curent_choose, arg1, arg2 == ClassifyType.拼砖);
                }break;
            case ClassifyType.模型:
                {
                    controlmng.ApplyComponentModel(curent_choose, arg1);
                }break;
            case ClassifyType.造型:
                {
                    // The callback receives the planes the manager reports. A non-empty list is
                    // mapped to their 2D draw objects, which become the new selection; a null or
                    // empty list leaves the selection as it was.
                    controlmng.ApplyComponentZaoXing(curent_choose, arg1, (List<CPlane> choose) =>
                    {
                        if (choose != null && choose.Count > 0)
                        {
                            List<GLDrawObj2D> subs = FindDrawObj2DSubs(choose);
                            SetCurentChoose(subs);
                        }
                    });
                }break;
            case ClassifyType.线条_平线:
                {
                    controlmng.ApplyComponentProfilePX(curent_choose, arg1);
                }break;
            case ClassifyType.线条_阴角线:
                {
                    controlmng.ApplyComponentProfileJX(curent_choose, arg1);
                }break;
            case ClassifyType.材质:
                {
                    controlmng.ApplyComponentMaterial(curent_choose, arg1);
                }break;
            case ClassifyType.拼砖模板:
                {
                    controlmng.ApplyComponentJigsaw(curent_choose, arg1);
                }break;
        }
    }
    /// <summary>
    /// arg3 is the screen-space drop point passed to every manager routine, and arg4 is only
    /// forwarded to the base handler.
    /// </summary>
    protected override void FunActionCmd_Common_DragEndComponent(BasicComponent arg1, ClassifyType arg2, Vector2 arg3, Vector3? arg4)
    {
        base.FunActionCmd_Common_DragEndComponent(arg1, arg2, arg3, arg4);
        switch (arg2)
        {
            case ClassifyType.拼砖:
            case ClassifyType.纹理:
                {
                    controlmng.ApplyComponentTexture(arg3, arg1, arg2 == ClassifyType.拼砖);
                }
                break;
            case ClassifyType.模型:
                {
                    controlmng.ApplyComponentModel( arg3, arg1);
                }
                break;
            case ClassifyType.造型:
                {
                    controlmng.ApplyComponentZaoXing( arg3, arg1,(List<CPlane> choose) =>
                    {
                        if (choose != null && choose.Count > 0)
                        {
                            List<GLDrawObj2D> subs = FindDrawObj2DSubs(choose);
                            SetCurentChoose(subs);
                        }
                    });
                }
                break;
            case ClassifyType.线条_平线:
                {
                    controlmng.ApplyComponentProfilePX( arg3, arg1);
                }
                break;
            case ClassifyType.线条_阴角线:
                {
                    controlmng.ApplyComponentProfileJX( arg3, arg1);
                }
                break;
            case ClassifyType.材质:
                {
                    controlmng.ApplyComponentMaterial(arg3, arg1);
                }
                break;
            case ClassifyType.拼砖模板:
                {
                    controlmng.ApplyComponentJigsaw(arg3, arg1);
                }
                break;
        }
    }
    #endregion

    #region 进阶功能
    /// <summary>
    /// This expects [int up, int right]. The callback adds a history entry only when the manager
    /// reports true, so a call that changes nothing leaves no undo step.
    /// </summary>
    protected override void FunActionCmd_Common_ChangeJggMagin(List<object> pars)
    {
        if (pars == null || pars.Count != 2) return;
        int up = (int)pars[0];
        int right = (int)pars[1];
        if (controlmng != null)
        {
            controlmng.FunActionCmd_Common_ChangeJggMagin(curent_choose, up, right, (bool b) =>
            {
                if (b)
                    CallActionAddHistory();
            });
        }
    }
    #endregion

    /// <summary>
    /// The box-selection result in temp_choose is moved into curent_choose before temp_choose is
    /// nulled; reversing the two assignments would lose the selection. The state returns to free
    /// and the UI is told to refresh.
    /// </summary>
    public override void FunActionKuangXuanFinish()
    {
        curent_choose = temp_choose;
        temp_choose = null;
        SetState(Custom2DState.free);
        CallActionNotifyUpdateUI();
    }
    /// <summary>
    /// With v true, the pending lines are handed to the manager according to the active tool group.
    /// With v false, they are only discarded, or the box selection is cleared when box-selecting.
    /// </summary>
    public override void FunActionSubmit(bool v)
    {
        if (v)
        {
            // The lines are copied into a new list first because temp_draw_line_mm is cleared on
            // the next lines. Passing the list itself would give the manager an empty list.
            List<LineOpen> datas = new List<LineOpen>();
            datas.AddRange(temp_draw_line_mm);
            cur_temp_draw_list_mm.Clear();
            temp_draw_line_mm.Clear();
            // In every branch the state is set to free before the manager call. When neither check
            // matches, the copied lines are dropped without being sent.
            if (CheckIsDrawTempCut())
            {
                SetState(Custom2DState.free);
                // Cut lines are added with both trailing arguments set to 0.
                controlmng.MngAddCutLine(datas, 0, 0);
            }
            else if (CheckIsDrawTempPX())
            {
                SetState(Custom2DState.free);
                controlmng.MngAddPXOpenLines(datas);
            }
            else
            {
                SetState(Custom2DState.free);
            }
        }
        else
        {
            if (drawstate == Custom2DState.kuangxuan)
            {
                ClearTempKuangXuan();
            }
            else
            {
                cur_temp_draw_list_mm.Clear();
                temp_draw_line_mm.Clear();
            }
        }
    }
    /// <summary>
    /// The camera size and position are saved before any further early return, so the restore
    /// method always puts back what was captured even when framing is skipped. It returns null when
    /// there is nothing to frame; otherwise it returns the padded box size in mm after moving the
    /// camera.
    /// </summary>
    private Vector2? TakeUIOnCaptureScreenBeforeChutu()
    {
        if (camera23D == null || camera23D.transform == null) return null;
        old_orthographicSize = camera23D.orthographicSize;
        old_pos = camera23D.transform.position;
        if (controlmng == null  || controlmng.mngs == null || controlmng.mngs.Count == 0) return null;
        if (controlmng.label == null || controlmng.label.lable2d == null) return null;
        List<Vector2> outs = new List<Vector2>();
        // All template outline points of every kit are pooled, and null kits or null outlines are
        // skipped, to find one bounding box around every template.
        for (int i = 0; i < controlmng.mngs.Count; i++)
        {
            NewPlaneMeshKit kit = controlmng.mngs[i];
            if (kit == null) continue;
            List<Vector2> outs2 = kit.GetTemplateOuts2();
            if (outs2 != null)
            {
                outs.AddRange(outs2);
            }
        }
        if (outs.Count == 0) return null;
        var lable2d = controlmng.label.lable2d;
        // Min and Max throw on an empty sequence. If every kit is null or every GetTemplateOuts2
        // returns null, outs stays empty and the method returns null above.
        float left_mm = outs.Min(v => v.x) - lable2d.lable_out_left_magin;
        float right_mm = outs.Max(v => v.x) + lable2d.lable_out_right_magin;
        float bottom_mm = outs.Min(v => v.y) - lable2d.lable_out_down_magin;
        float top_mm = outs.Max(v => v.y) + lable2d.lable_out_up_magin + lable2d.lable_lead_up_magin;

        // Because the product with 0 is 0, the extra margin comes to 10 mm. It is added to both
        // width and height, so a 4000 by 2000 box becomes 4010 by 2010.
        int magin_mm = Mathf.RoundToInt(Mathf.Max((right_mm - left_mm), (top_mm - bottom_mm)) * 0) + 10;
        float w_mm = right_mm - left_mm + magin_mm;
        float h_mm = top_mm - bottom_mm + magin_mm;

        // Framing compares the box's aspect ratio with the screen's so that the limiting dimension
        // fills the view.
        float camera2d_w_h = Screen.width * 1.0f / Screen.height;
        float target_w_h = camera2d_w_h;
        // Guarding the division leaves target_w_h equal to the screen aspect when the height is
        // zero, which selects the height-based size below.
        if (h_mm != 0)
            target_w_h = w_mm * 1.0f / h_mm;
        float orthosz = h_mm;
        // If the box is wider than the screen, the size comes from the width. Example: a 4010 by
        // 2010 box on a 1920 by 1080 screen has aspect 1.995 against 1.778, so orthosz is 4010 /
        // 1.778, about 2256.
        if (target_w_h > camera2d_w_h)
        {
            orthosz = w_mm / camera2d_w_h;
        }


        // orthographicSize is half the visible height, and the /1000 converts the mm values to
        // camera units: 2256 becomes about 1.128. A result of 0 falls back to 5.
        float orthographicSize = orthosz / 1000 * 0.5f;
        if (orthographicSize == 0)
            orthographicSize = 5;

        Vector2 center_mm = new Vector2((left_mm + right_mm) * 0.5f, (bottom_mm + top_mm) * 0.5f);
        // The camera is centred on the box, converted the same way, then moved 10 units back along
        // camera_2d_forward so the plane stays in front of it.
        Vector3 new_pos_ln = Vector2ToVector3(center_mm) / 1000 - controlmng.camera_2d_forward * 10;
        camera23D.transform.position = new_pos_ln;
        camera23D.orthographicSize = orthographicSize;
        return new Vector2(w_mm,h_mm);
    }
    /// <summary>
    /// This restores the values saved by the method above; without that earlier call,
    /// old_orthographicSize and old_pos hold whatever they held before.
    /// </summary>
    private void TakeUIOnCaptureScreenAfterChuTu()
    {
        if (camera23D == null || camera23D.transform == null) return ;
        camera23D.orthographicSize = old_orthographicSize;
        camera23D.transform.position = old_pos;
    }
}
