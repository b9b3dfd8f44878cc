/*
 * Works out which top-toolbar actions the 2D plane editor shows, and whether each is enabled, from
 * the current drawstate and the current selection. It also runs the screenshot-export flow. Every
 * CheckShowUI_Top_CtrlGroup_* override receives the same dictionary by ref and returns early if
 * its action key is already present, so the first check to write a key wins. Otherwise it adds an
 * entry built by EditorControl.ToTopCtrlState from a bool, or adds nothing so the key stays
 * absent. The per-action decisions rest on a few state-group predicates and on private helpers
 * that filter the selection by drawable type through FindChoose.
 */
using System.Collections.Generic;
using UnityEngine;
using GLDraw;
using System;

public partial class PlaneEditorControl2D: EditorControl2D
{
    /// <summary>
    /// Captures the 2D view through controlmng.ChutuScreenShot and hands the texture, the size
    /// reported by the pre-capture hook and the plane's custom draw info to a
    /// DrawCADCustomPlaneView. The caller's oncomplete is passed on to that view's Init rather than
    /// invoked here.
    /// </summary>
    public override void FunActionChutu(Action oncomplete)
    {
        // When the manager, its mesh managers or the 2D label layer is missing, nothing can be
        // captured, so oncomplete is still invoked and the caller's flow continues.
        if (controlmng == null || controlmng.mngs == null || controlmng.label == null || controlmng.label.lable2d == null)
        {
            oncomplete?.Invoke();
            return;
        }

        // The lambdas below close over this local, so whatever takeb assigns is what Init later
        // receives; if takeb never runs, Init receives Vector2.zero.
        Vector2? size = Vector2.zero;
        // Labels are checked before the capture hooks below ask the label layer to prepare for the
        // screenshot.
        controlmng.label.lable2d.CheckLabels();

        // Pre-capture hook: this control prepares its own UI first and records a size, then the
        // label layer prepares.
        Action takeb = () => {
            size = TakeUIOnCaptureScreenBeforeChutu();
            controlmng.label.lable2d.TakeUIOnCaptureScreenBeforeChuTu();
        };

        // Post-capture hook: the same two parties restore their UI, in the same order as the
        // pre-capture hook.
        Action takea = () =>
        {
            TakeUIOnCaptureScreenAfterChuTu();
            controlmng.label.lable2d.TakeUIOnCaptureScreenAfterChuTu();
        };

        // The final callback receives the captured texture and opens a loading view before the
        // custom plane view, so the loading view is up while the second view initialises.
        controlmng.ChutuScreenShot(camera23D, takeb, takea, (texture) => {
            UIMgr.Instance.Open("LoadingView", false);
            UIMgr.Instance.Open("DrawCADCustomPlaneView", false,(obj)=>{

                // The draw info is looked up from controlmng.mngs at the moment the view opens,
                // not before the capture.
                CustomPlaneDrawInfo info = NewPlaneMeshKit.FindCustomPlaneDrawInfo(controlmng.mngs);

                obj.GetComponent<DrawCADCustomPlaneView>().Init(texture, size,info,()=> {

                    // The loading view is closed from Init's first callback; oncomplete goes in as
                    // Init's second callback.
                    UIMgr.Instance.Close("LoadingView");

                }, oncomplete);
            });
        });

    }

    /// <summary>
    /// True only for the two full-screen states, fill_screen and fill_screen_ui.
    /// </summary>
    private bool CheckFillScreen()
    {
        if (drawstate == Custom2DState.fill_screen || drawstate == Custom2DState.fill_screen_ui)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True for any of the listed manipulation states, which include both full-screen states, so
    /// anything reading this also treats full-screen as an in-progress control state.
    /// </summary>
    private bool CheckCtrling()
    {
        if (drawstate == Custom2DState.kuangxuan ||
                    drawstate == Custom2DState.ctrl_camera ||
                    drawstate == Custom2DState.on_ctrl_close_area_length ||
                    drawstate == Custom2DState.on_ctrl_close_area_width ||
                    drawstate == Custom2DState.on_ctrl_close_area_jx_o ||
                    drawstate == Custom2DState.on_move_arc_node ||
                    drawstate == Custom2DState.on_move_bse_node1 ||
                    drawstate == Custom2DState.on_move_bse_node2 ||
                    drawstate == Custom2DState.on_move_sin_node ||
                    drawstate == Custom2DState.move_point ||
                    drawstate == Custom2DState.on_move_close_area ||
                    drawstate == Custom2DState.fill_screen ||
                    drawstate == Custom2DState.fill_screen_ui ||
                    drawstate == Custom2DState.move_point_px ||
                    drawstate == Custom2DState.on_move_close_px ||
                    drawstate == Custom2DState.on_ctrl_close_px_width ||
                    drawstate == Custom2DState.on_ctrl_close_px_length ||
                    drawstate == Custom2DState.on_ctrl_close_px_jx_o ||
                    drawstate == Custom2DState.move_jgg_top_line ||
                    drawstate == Custom2DState.move_jgg_bottom_line ||
                    drawstate == Custom2DState.move_jgg_left_line ||
                    drawstate == Custom2DState.move_jgg_right_line ||

                    drawstate == Custom2DState.ctrl_cham_arc_r ||
                    drawstate == Custom2DState.ctrl_cham_un_arc_r ||
                    drawstate == Custom2DState.ctrl_cham_cut_pl ||
                    drawstate == Custom2DState.ctrl_cham_cut_nl ||
                    drawstate == Custom2DState.ctrl_cham_orthogonal_pl ||
                    drawstate == Custom2DState.ctrl_cham_orthogonal_nl

            )
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Union of the two temporary-drawing groups below: the cut and shape drawing states, and the
    /// single PX line-drawing state.
    /// </summary>
    private bool CheckIsDrawTemp()
    {
        // Cut-style drawing is tested first; either group alone is enough to return true.
        if (CheckIsDrawTempCut())
        {
            return true;
        }

        if (CheckIsDrawTempPX())
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns true for the line, rect, L, tu, ao, sjx, regular-polygon, offset and horizontal or
    /// vertical cut drawing states.
    /// </summary>
    private bool CheckIsDrawTempCut()
    {
        if (
                drawstate == Custom2DState.drawline_2d ||
                drawstate == Custom2DState.drawrect_2d ||
                drawstate == Custom2DState.draw_L ||
                drawstate == Custom2DState.draw_tu ||
                drawstate == Custom2DState.draw_ao ||
                drawstate == Custom2DState.draw_sjx ||
                drawstate == Custom2DState.cut_regular_pol ||
                drawstate == Custom2DState.cut_offset ||
                drawstate == Custom2DState.offset_line ||
                drawstate == Custom2DState.cut_horizontal ||
                drawstate == Custom2DState.cut_vertical
            )
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Only draw_line_px belongs to the PX temporary-drawing group.
    /// </summary>
    private bool CheckIsDrawTempPX()
    {
        if (
                drawstate == Custom2DState.draw_line_px
            )
        {
            return true;
        }
        return false;
    }


    /// <summary>
    /// Adds no entry for this action, so the dictionary keeps whatever another check put there, or
    /// nothing; the other empty overrides below behave the same way.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_Quality(ref Dictionary<EditorActionType, byte> last)
    {

    }

    protected override void CheckShowUI_Top_CtrlGroup_Set(ref Dictionary<EditorActionType, byte> last)
    {

    }

    /// <summary>
    /// Screenshot action. It is enabled with no active state and in fill_screen_ui, disabled during
    /// temporary drawing, and left without an entry in any other state.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_JieTu(ref Dictionary<EditorActionType, byte> last)
    {
        // In e_liulan mode both full-screen states return before the duplicate check, so no
        // screenshot entry is written there at all.
        if (controlmng.editor_editor_type == EditorEditorType.e_liulan)
        {
            if (drawstate == Custom2DState.fill_screen || drawstate == Custom2DState.fill_screen_ui)
            {
                return;
            }
        }

        var type = EditorActionType.e_jietu;
        if (last.ContainsKey(type))
        {
            return;
        }

        // Example: drawstate none gives enabled; drawline_2d matches CheckIsDrawTemp and gives
        // disabled; fill_screen outside e_liulan matches no branch and adds nothing.
        if (drawstate == Custom2DState.none)
        {
            last.Add(type, EditorControl.ToTopCtrlState(true));
        }
        else
        if (drawstate == Custom2DState.fill_screen_ui)
        {
            last.Add(type, EditorControl.ToTopCtrlState(true));
        }
        else
        if (CheckIsDrawTemp())
        {
            last.Add(type, EditorControl.ToTopCtrlState(false));
        }
    }

    protected override void CheckShowUI_Top_CtrlGroup_Render(ref Dictionary<EditorActionType, byte> last)
    {

    }

    protected override void CheckShowUI_Top_CtrlGroup_DiTu(ref Dictionary<EditorActionType, byte> last)
    {

    }

    protected override void CheckShowUI_Top_CtrlGroup_Record(ref Dictionary<EditorActionType, byte> last)
    {

    }

    /// <summary>
    /// Undo action. In the idle or temporary-drawing states its enabled state comes directly from
    /// controlmng.CheckCanChexiao; in other states no entry is added.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_CheXiao(ref Dictionary<EditorActionType, byte> last)
    {
        var type = EditorActionType.e_chexiao;
        if (last.ContainsKey(type))
        {
            return;
        }

        if (drawstate == Custom2DState.none || CheckIsDrawTemp())
        {
            last.Add(type, EditorControl.ToTopCtrlState(controlmng.CheckCanChexiao()));
        }
    }

    /// <summary>
    /// Restore action, gated by the same states as undo, with its enabled state taken from
    /// controlmng.CheckCanHuanyuan.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_HuanYuan(ref Dictionary<EditorActionType, byte> last)
    {
        var type = EditorActionType.e_huanyuan;
        if (last.ContainsKey(type))
        {
            return;
        }

        if (drawstate == Custom2DState.none || CheckIsDrawTemp())
        {
            last.Add(type, EditorControl.ToTopCtrlState(controlmng.CheckCanHuanyuan()));
        }

    }

    /// <summary>
    /// Mirror across X. With nothing selected, it is enabled only when the manager is not clear and
    /// CheckIsSingeRect holds. With a selection, the selection-type checks decide. During temporary
    /// drawing it is shown disabled.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_MirrorX(ref Dictionary<EditorActionType, byte> last)
    {
        var type = EditorActionType.e_mirror_x;
        if (last.ContainsKey(type))
        {
            return;
        }

        if (drawstate == Custom2DState.none)
        {
            // A null selection list is treated the same as an empty one.
            if (curent_choose == null || curent_choose.Count == 0)
            {
                last.Add(type, EditorControl.ToTopCtrlState(!controlmng.CheckIsClear()&& controlmng.CheckIsSingeRect()));
            }
            else
            {
                // Unlike the empty-selection branch, a failed check here still writes a disabled
                // entry, so the button is present but inactive.
                if (CheckChooseCanMirrorX())
                {
                    last.Add(type, EditorControl.ToTopCtrlState(true));
                }
                else
                {
                    last.Add(type, EditorControl.ToTopCtrlState(false));
                }
            }
        }
        else
        if (CheckIsDrawTemp())
        {
            last.Add(type, EditorControl.ToTopCtrlState(false));
        }
    }

    /// <summary>
    /// Any one passing category is enough: qualifying areas, or any selected sub, closed PX line or
    /// open PX line. Example: a selection holding one area that fails and one sub returns true
    /// because of the sub.
    /// </summary>
    private bool CheckChooseCanMirrorX()
    {
        if (CheckChooseCanMirrorXAre())
        {
            return true;
        }
        if (CheckChooseCanMirrorXSub())
        {
            return true;
        }
        if (CheckChooseCanMirrorXClosePX())
        {
            return true;
        }
        if (CheckChooseCanMirrorXOpenPX())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Requires at least one selected area. Every non-null selected area must report
    /// ICheckIsCloseAre as true. Example: two areas, one returning false, give false.
    /// </summary>
    private bool CheckChooseCanMirrorXAre()
    {
        var chooses = FindChoose<GLDrawObj2DPlaneAre>();
        if (chooses == null || chooses.Count == 0)
        {
            return false;
        }

        for (int i = 0; i < chooses.Count; i++)
        {
            // Null entries are skipped rather than failing the check.
            if (chooses[i] != null && !chooses[i].ICheckIsCloseAre())
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Any selected closed PX line passes; nothing about the line itself is inspected.
    /// </summary>
    private bool CheckChooseCanMirrorXClosePX()
    {
        var chooses = FindChoose< GLDrawObj2DPlaneCloseLinePX>();
        if (chooses == null || chooses.Count == 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Any selected open PX line passes.
    /// </summary>
    private bool CheckChooseCanMirrorXOpenPX()
    {
        var chooses = FindChoose<GLDrawObj2DPlaneOpenLinePX>();
        if (chooses == null || chooses.Count == 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Any selected sub passes.
    /// </summary>
    private bool CheckChooseCanMirrorXSub()
    {
        var chooses = FindChoose<GLDrawObj2DPlaneSub>();
        if (chooses == null || chooses.Count == 0)
        {
            return false;
        }
        return true;
    }


    /// <summary>
    /// Mirror across Y, decided by the same rules as the X mirror but written under e_mirror_y.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_MirrorY(ref Dictionary<EditorActionType, byte> last)
    {
        var type = EditorActionType.e_mirror_y;
        if (last.ContainsKey(type))
        {
            return;
        }

        if (drawstate == Custom2DState.none)
        {
            // With no selection the same whole-plane test is used: not clear and CheckIsSingeRect.
            if (curent_choose == null || curent_choose.Count == 0)
            {
                last.Add(type, EditorControl.ToTopCtrlState(!controlmng.CheckIsClear()&& controlmng.CheckIsSingeRect()));
            }
            else
            {
                if (CheckChooseCanMirrorY())
                {
                    last.Add(type, EditorControl.ToTopCtrlState(true));
                }
                else
                {
                    last.Add(type, EditorControl.ToTopCtrlState(false));
                }
            }
        }
        else
        if (CheckIsDrawTemp())
        {
            last.Add(type, EditorControl.ToTopCtrlState(false));
        }
    }


    /// <summary>
    /// The same four categories as the X mirror, any one of which is enough.
    /// </summary>
    private bool CheckChooseCanMirrorY()
    {
        if (CheckChooseCanMirrorYAre())
        {
            return true;
        }
        if (CheckChooseCanMirrorYSub())
        {
            return true;
        }
        if (CheckChooseCanMirrorYClosePX())
        {
            return true;
        }
        if (CheckChooseCanMirrorYOpenPX())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Every non-null selected area must report ICheckIsCloseAre as true, and at least one area
    /// must be selected.
    /// </summary>
    private bool CheckChooseCanMirrorYAre()
    {
        var chooses = FindChoose<GLDrawObj2DPlaneAre>();
        if (chooses == null || chooses.Count == 0)
        {
            return false;
        }

        for (int i = 0; i < chooses.Count; i++)
        {
            if (chooses[i] != null && !chooses[i].ICheckIsCloseAre())
            {
                return false;
            }
        }


        return true;
    }

    /// <summary>
    /// Any selected closed PX line passes.
    /// </summary>
    private bool CheckChooseCanMirrorYClosePX()
    {
        var chooses = FindChoose<GLDrawObj2DPlaneCloseLinePX>();
        if (chooses == null || chooses.Count == 0)
        {
            return false;
        }


        return true;
    }

    /// <summary>
    /// Any selected open PX line passes.
    /// </summary>
    private bool CheckChooseCanMirrorYOpenPX()
    {
        var chooses = FindChoose<GLDrawObj2DPlaneOpenLinePX>();
        if (chooses == null || chooses.Count == 0)
        {
            return false;
        }


        return true;
    }

    /// <summary>
    /// Any selected sub passes.
    /// </summary>
    private bool CheckChooseCanMirrorYSub()
    {
        var chooses = FindChoose<GLDrawObj2DPlaneSub>();
        if (chooses == null || chooses.Count == 0)
        {
            return false;
        }
        return true;
    }


    /// <summary>
    /// Rotate action, with the same state and empty-selection handling as the mirrors but its own
    /// selection test.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_Rotate(ref Dictionary<EditorActionType, byte> last)
    {
        
        var type = EditorActionType.e_rotate;
        if (last.ContainsKey(type))
        {
            return;
        }

        if (drawstate == Custom2DState.none)
        {
            if (curent_choose == null || curent_choose.Count == 0)
            {
                last.Add(type, EditorControl.ToTopCtrlState(!controlmng.CheckIsClear()&& controlmng.CheckIsSingeRect()));
            }
            else
            {
                if (CheckChooseCanRotate())
                {
                    last.Add(type, EditorControl.ToTopCtrlState(true));
                }
                else
                {
                    last.Add(type, EditorControl.ToTopCtrlState(false));
                }
            }
        }
        else
        if (CheckIsDrawTemp())
        {
            last.Add(type, EditorControl.ToTopCtrlState(false));
        }
    }

    /// <summary>
    /// Unlike the mirror tests, open PX lines are not considered, so a selection holding only open
    /// PX lines gives a disabled rotate entry.
    /// </summary>
    private bool CheckChooseCanRotate()
    {
        if (CheckChooseCanRotateAre())
        {
            return true;
        }
        if (CheckChooseCanRotatePX())
        {
            return true;
        }
        if (CheckChooseCanRotateSub())
        {
            return true;
        }
        

        return false;
    }

    /// <summary>
    /// The area rule matches the mirror rule: at least one area, and every non-null area must
    /// report ICheckIsCloseAre as true.
    /// </summary>
    private bool CheckChooseCanRotateAre()
    {
        var chooses = FindChoose<GLDrawObj2DPlaneAre>();
        if (chooses == null || chooses.Count == 0)
        {
            return false;
        }

        for (int i = 0; i < chooses.Count; i++)
        {
            if (chooses[i] != null && !chooses[i].ICheckIsCloseAre())
            {
                return false;
            }
        }
        return true;
    }

    

    /// <summary>
    /// Only closed PX lines are checked here, despite the general PX name.
    /// </summary>
    private bool CheckChooseCanRotatePX()
    {
        var chooses = FindChoose<GLDrawObj2DPlaneCloseLinePX>();
        if (chooses == null || chooses.Count == 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Any selected sub passes.
    /// </summary>
    private bool CheckChooseCanRotateSub()
    {
        var chooses = FindChoose<GLDrawObj2DPlaneSub>();
        if (chooses == null || chooses.Count == 0)
        {
            return false;
        }

        return true;
    }


    /// <summary>
    /// Box-select action. It is added only as enabled, when idle and the selection's first item is
    /// a multi-selectable type; otherwise no entry is written.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_KuangXuan(ref Dictionary<EditorActionType, byte> last)
    {
        var type = EditorActionType.e_kuangxuan;
        if (last.ContainsKey(type))
        {
            return;
        }

        if (drawstate == Custom2DState.none)
        {
            if (CheckChooseCanMulti())
            {
                last.Add(type, EditorControl.ToTopCtrlState(true));
            }           
        }

    }


    /// <summary>
    /// Only curent_choose[0] is inspected, so a mixed selection is judged by its first item alone.
    /// </summary>
    private bool CheckChooseCanMulti()
    {
        if(curent_choose == null || curent_choose.Count == 0)
        {
            return false;
        }

        // Nine drawable types qualify: areas, cut lines, closed and open PX lines, subs, column
        // and row between-lines, and the area and PX arrangement items.
        if ((curent_choose[0] is GLDrawObj2DPlaneAre))
        {
            return true;
        }

        if((curent_choose[0] is GLDrawObj2DPlaneLineCut))
        {
            return true;
        }

        if ((curent_choose[0] is GLDrawObj2DPlaneCloseLinePX))
        {
            return true;
        }

        if ((curent_choose[0] is GLDrawObj2DPlaneOpenLinePX))
        {
            return true;
        }

        if ((curent_choose[0] is GLDrawObj2DPlaneSub))
        {
            return true;
        }

        if ((curent_choose[0] is GLDrawObj2DPlaneLieLineBetween))
        {
            return true;
        }

        if ((curent_choose[0] is GLDrawObj2DPlaneHangLineBetween))
        {
            return true;
        }

        if ((curent_choose[0] is GLDrawObj2DPlaneAreaZhenLieItem))
        {
            return true;
        }

        if ((curent_choose[0] is GLDrawObj2DPlanePXZhenLieItem)) 
        { 
            return true;
        }

        return false;
    }

    /// <summary>
    /// Same-width action, added only as enabled, when idle and one of the selection groups
    /// qualifies.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_TongKuan(ref Dictionary<EditorActionType, byte> last)
    {
        var type = EditorActionType.e_tongkuan;
        if (last.ContainsKey(type))
        {
            return;
        }

        if (drawstate == Custom2DState.none)
        {
            if (CheckChooseCanTongKuan())
            {
                last.Add(type, EditorControl.ToTopCtrlState(true));
            }
        }
    }

    /// <summary>
    /// Areas are tried first, then subs, then cut lines; any one passing is enough.
    /// </summary>
    private bool CheckChooseCanTongKuan()
    {
        if (CheckChooseCanTongKuanAre())
        {
            return true;
        }
        if (CheckChooseCanTongKuanSub())
        {
            return true;
        }
        if (CheckChooseCanTongKuanCutLine())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Two or more selected areas suffice; their closed state is not checked here.
    /// </summary>
    private bool CheckChooseCanTongKuanAre()
    {
        var chooses = FindChoose<GLDrawObj2DPlaneAre>();
        // A null result gives false; an empty list falls through to the count test and also gives
        // false.
        if (chooses == null )
        {
            return false;
        }

        if (chooses.Count >= 2)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Needs more than one sub. Their mesh kits are collected, skipping null subs and subs without
    /// a mng, and more than one kit must remain after CheckRemoveNoRect.
    /// </summary>
    private bool CheckChooseCanTongKuanSub()
    {
        var chooses = FindChoose<GLDrawObj2DPlaneSub>();
        if (chooses == null || chooses.Count <= 1)
        {
            return false;
        }

        List<NewPlaneMeshKit> kits = new List<NewPlaneMeshKit>();
        for (int i = 0; i < chooses.Count; i++)
        {
            GLDrawObj2DPlaneSub drawsub = chooses[i];
            if (drawsub==null || drawsub.mng == null)
            {
                continue;
            }
            kits.Add(drawsub.mng);
        }

        // The list goes in by ref, so the helper may shrink or replace it. The null check below
        // covers a replaced list. Example: three subs, one without a mng, yield two kits; if one
        // is then removed, one remains and the result is false.
        NewPlaneMeshKit.CheckRemoveNoRect(ref kits);

        

       

        if (kits == null || kits.Count <= 1)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Two or more selected cut lines suffice.
    /// </summary>
    private bool CheckChooseCanTongKuanCutLine()
    {
        var chooses = FindChoose<GLDrawObj2DPlaneLineCut>();
        if (chooses == null)
        {
            return false;
        }

        if (chooses.Count >= 2)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// UV fill action, added only as enabled, when idle and the first selected item is an area.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_FillUV(ref Dictionary<EditorActionType, byte> last)
    {
        var type = EditorActionType.e_uvfill;
        if (last.ContainsKey(type))
        {
            return;
        }

        if (drawstate == Custom2DState.none)
        {
            if (CheckChooseCanFillUV())
            {
                last.Add(type, EditorControl.ToTopCtrlState(true));
            }
        }
    }

    /// <summary>
    /// Only the first selected item's type matters; later items are not examined.
    /// </summary>
    private bool CheckChooseCanFillUV()
    {
        if (curent_choose == null ||  curent_choose.Count==0)
        {
            return false;
        }

        if (curent_choose[0] is GLDrawObj2DPlaneAre )
        {
            return true;
        }

        return false;
    }




    /// <summary>
    /// Un-fill UV action, using the same first-item-is-area test as the fill.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_UnFillUV(ref Dictionary<EditorActionType, byte> last)
    {
        var type = EditorActionType.e_un_uvfill;
        if (last.ContainsKey(type))
        {
            return;
        }

        if (drawstate == Custom2DState.none)
        {
            if (CheckChooseCanUnFillUV())
            {
                last.Add(type, EditorControl.ToTopCtrlState(true));
            }
            
        }

    }

    /// <summary>
    /// Same rule as CheckChooseCanFillUV, so fill and un-fill always appear together.
    /// </summary>
    private bool CheckChooseCanUnFillUV()
    {
        if (curent_choose == null || curent_choose.Count == 0)
        {
            return false;
        }

        if (curent_choose[0] is GLDrawObj2DPlaneAre)
        {
            return true;
        }

        return false;
    }
    /// <summary>
    /// Select-all action, enabled under the same first-item-type rule as box selection.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_AllChoose(ref Dictionary<EditorActionType, byte> last)
    {
        var type = EditorActionType.e_choose_all;
        if (last.ContainsKey(type))
        {
            return;
        }

        if (drawstate == Custom2DState.none)
        {
            if (CheckChooseCanMulti())
            {
                last.Add(type, EditorControl.ToTopCtrlState(true));
            }
        }
    }
    /// <summary>
    /// Select-others action, also tied to CheckChooseCanMulti, so it appears and disappears
    /// together with select-all.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_OtherChoose(ref Dictionary<EditorActionType, byte> last)
    {
        var type = EditorActionType.e_choose_other;
        if (last.ContainsKey(type))
        {
            return;
        }

        if (drawstate == Custom2DState.none)
        {
            if (CheckChooseCanMulti())
            {
                last.Add(type, EditorControl.ToTopCtrlState(true));
            }
        }
    }

    /// <summary>
    /// Fill-column action, added only as enabled, when idle and the first selected item is a column
    /// between-line.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_LieFill(ref Dictionary<EditorActionType, byte> last)
    {
        var type = EditorActionType.e_fill_lie;
        if (last.ContainsKey(type))
        {
            return;
        }

        if (drawstate == Custom2DState.none)
        {
            if (CheckCanPuManLie())
            {
                last.Add(type, EditorControl.ToTopCtrlState(true));
            }
        }
    }

    /// <summary>
    /// Only curent_choose[0] is tested against GLDrawObj2DPlaneLieLineBetween.
    /// </summary>
    private bool CheckCanPuManLie()
    {
        if (curent_choose == null || curent_choose.Count == 0)
        {
            return false;
        }

        if (curent_choose[0] is GLDrawObj2DPlaneLieLineBetween)
        {
            return true;
        }

        return false;
    }


    /// <summary>
    /// Fill-row action, the row counterpart of the column fill.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_HangFill(ref Dictionary<EditorActionType, byte> last)
    {
        var type = EditorActionType.e_fill_hang;
        if (last.ContainsKey(type))
        {
            return;
        }

        if (drawstate == Custom2DState.none)
        {
            if (CheckCanPuManHange())
            {
                last.Add(type, EditorControl.ToTopCtrlState(true));
            }
        }
    }

    /// <summary>
    /// Only curent_choose[0] is tested against GLDrawObj2DPlaneHangLineBetween.
    /// </summary>
    private bool CheckCanPuManHange()
    {
        if (curent_choose == null || curent_choose.Count == 0)
        {
            return false;
        }

        if (curent_choose[0] is GLDrawObj2DPlaneHangLineBetween)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Union action, added only as enabled, when idle and the area union test passes.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_Union(ref Dictionary<EditorActionType, byte> last)
    {

        var type = EditorActionType.e_union;
        if (last.ContainsKey(type))
        {
            return;
        }

        if (drawstate == Custom2DState.none)
        {
            if (CheckChooseCanUnion())
            {
                last.Add(type, EditorControl.ToTopCtrlState(true));
            }
        }
    }

    /// <summary>
    /// Areas are the only category consulted for union.
    /// </summary>
    private bool CheckChooseCanUnion()
    {
        if(CheckChooseCanUnionArea())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// This is the opposite of the mirror and rotate rule: any non-null selected area whose
    /// ICheckIsCloseAre is true makes the result false, and at least two areas are needed. Example:
    /// three areas all returning false give true; one returning true gives false.
    /// </summary>
    private bool CheckChooseCanUnionArea()
    {
        var chooses = FindChoose<GLDrawObj2DPlaneAre>();
        if (chooses == null)
        {
            return false;
        }

        for (int i = 0; i < chooses.Count; i++)
        {
            if (chooses[i] != null && chooses[i].ICheckIsCloseAre())
            {
                return false;
            }
        }

        if (chooses.Count >= 2)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Split action, added only as enabled, when idle and the area split test passes.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_Split(ref Dictionary<EditorActionType, byte> last)
    {
        var type = EditorActionType.e_split;
        if (last.ContainsKey(type))
        {
            return;
        }

        if (drawstate == Custom2DState.none)
        {
            if (CheckChooseCanSplit())
            {
                last.Add(type, EditorControl.ToTopCtrlState(true));
            }            
        }
    }

    /// <summary>
    /// Areas are the only category consulted for splitting.
    /// </summary>
    private bool CheckChooseCanSplit()
    {
        if (CheckChooseCanSplitArea())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 只能在同一个区域下拆分
    /// </summary>
    /// <returns></returns>
    private bool CheckChooseCanSplitArea()
    {
        // Every non-null area must not be a closed area, must pass CheckIsRect, and must have
        // rounded template X and Y within 2 of the values taken from index 0.
        var chooses = FindChoose<GLDrawObj2DPlaneAre>();
        if (chooses == null || chooses.Count==0)
        {
            return false;
        }

        int x = 0;
        int y = 0;

        for (int i = 0; i < chooses.Count; i++)
        {
          
            if (chooses[i] != null)
            {
                if (chooses[i].ICheckIsCloseAre())
                {
                    return false;
                }

                if (!chooses[i].CheckIsRect())
                {
                    return false;
                }

                // The first item sets the reference values and each later item is compared with
                // them.
                if (i == 0)
                {
                    x = Mathf.RoundToInt( chooses[i].GetTemplateX());
                    y = Mathf.RoundToInt(chooses[i].GetTemplateY());
                }
                else
                {
                    int x_temp = Mathf.RoundToInt(chooses[i].GetTemplateX());
                    int y_temp = Mathf.RoundToInt(chooses[i].GetTemplateY());

                    // Example: reference X 100.4 rounds to 100; another item at 102.6 rounds to
                    // 103; the difference of 3 exceeds 2, so the result is false. A difference of
                    // exactly 2 still passes.
                    if (Mathf.Abs(x-x_temp)>2 || Mathf.Abs(y - y_temp)>2)
                    {
                        return false;
                    }
                }

            }
        }
  

        return true;
    }

    /// <summary>
    /// 拆分相同大小的区域
    /// </summary>
    /// <param name="last"></param>
    protected override void CheckShowUI_Top_CtrlGroup_JunFenH(ref Dictionary<EditorActionType, byte> last)
    {
        // Equal-split entries are written only when idle. State 1 writes the horizontal key
        // e_junfen_shuiping and state 2 writes the vertical key e_junfen_chuizhi. Only the key
        // chosen is checked for duplicates.
        if (drawstate == Custom2DState.none)
        {
            int state = CheckChooseCanJunFen();
            if (state==0)
            {
                return;
            }
            if (state == 1)
            {
                var type = EditorActionType.e_junfen_shuiping;
                if (last.ContainsKey(type))
                {
                    return;
                }
                last.Add(type, EditorControl.ToTopCtrlState(true));
                return;
            }

            if (state == 2)
            {
                var type = EditorActionType.e_junfen_chuizhi;
                if (last.ContainsKey(type))
                {
                    return;
                }
                last.Add(type, EditorControl.ToTopCtrlState(true));
            }
        }
    }

    /// <summary>
    /// Returns 0 for no split, 1 for horizontal and 2 for vertical. It needs at least two selected
    /// items with an area first.
    /// </summary>
    private int CheckChooseCanJunFen()
    {
        var chooses = this.curent_choose;
        if (chooses == null || chooses.Count<2)
        {
            return 0;
        }

        var first = curent_choose[0];
        if (first is GLDrawObj2DPlaneAre)
        {
            // Qualifying cut meshes are grouped by the kit each area reports, so the equality
            // checks below run per kit.
            Dictionary<NewPlaneMeshKit, List< NewCustomCutLinePlaneMesh>> list = new Dictionary<NewPlaneMeshKit, List<NewCustomCutLinePlaneMesh>>();
            

            for (int i = 0; i < chooses.Count; i++)
            {
                // Non-area items later in the selection become null through the as cast and are
                // skipped.
                GLDrawObj2DPlaneAre drawpare = chooses[i] as GLDrawObj2DPlaneAre;
                if (drawpare == null || drawpare.mng == null)
                {
                    continue;
                }
                
                // An area is kept only if it is not closed, is rectangular, has no child cut, and
                // its mng is a NewCustomCutLinePlaneMesh with a non-null kit.
                if(drawpare.ICheckIsCloseAre() )
                {
                    continue;
                }

                if (!drawpare.CheckIsRect())
                {
                    continue;
                }

                if(!drawpare.CheckNotHaveChildCut())
                {
                    continue;
                }

  

                NewCustomCutLinePlaneMesh cutmesh = drawpare.mng as NewCustomCutLinePlaneMesh;
                if (cutmesh == null)
                {
                    continue;
                }

                NewPlaneMeshKit kit = drawpare.IGetKit();
                if (kit == null)
                {
                    continue;
                }

                if (list.ContainsKey(kit))
                { 
                    list[kit].Add(cutmesh);
                }
                else
                {
                    list.Add(kit, new List<NewCustomCutLinePlaneMesh>() { cutmesh});
                }
              
               
            }

            if (list.Count == 0)
            {
                return 0;
            }

            bool bisequalx = false;
            bool bisequaly = false;

            foreach (var item in list)
            {
                var kit = item.Key;
                var value= item.Value;
                // Groups with fewer than two meshes cannot be equally split and are ignored.
                if (kit == null || value == null || value.Count<2)
                {
                    continue;
                }


                // A group must also pass the kit's CheckHaveOneGroups test before its equality is
                // checked.
                if (!kit.CheckHaveOneGroups(value))
                {
                    continue;
                }

                // The flags accumulate across groups and are never cleared, so a single group
                // equal in X is enough to set bisequalx.
                if (!bisequalx && controlmng.CheckIsRectEqualX(value))
                {
                    bisequalx = true;
                }
                if (!bisequaly && controlmng.CheckIsRectEqualY(value))
                {
                    bisequaly = true;
                }
            }


            // Exactly one flag must be set. Example: one kit equal in X and another equal in Y
            // sets both flags and returns 0, as does neither.
            if (!bisequalx && !bisequaly)
            {
                return 0;
            }

            if (bisequalx && bisequaly)
            {
                return 0;
            }

            // Equal Y maps to the horizontal action (1); equal X alone maps to the vertical action
            // (2).
            if (bisequaly )
            {
                return 1;
            }

            return 2;
        }

        return 0;


    }

    /// <summary>
    /// Adds nothing; the vertical entry is produced by the horizontal check above when the state is
    /// 2.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_JunFenV(ref Dictionary<EditorActionType, byte> last)
    {

    }

    /// <summary>
    /// Delete action, added only as enabled, when idle and any deletable category is selected.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_Delete(ref Dictionary<EditorActionType, byte> last)
    {
        var type = EditorActionType.e_delete;
        if (last.ContainsKey(type))
        {
            return;
        }

        if (drawstate == Custom2DState.none)
        {
            if (!this.CheckChooseCanDelete())
            {
                return;
            }
            else
            {
                last.Add(type, EditorControl.ToTopCtrlState(true));
            }
        }
    }

    /// <summary>
    /// Tried in order: areas, cut lines, subs, open PX lines, closed PX lines; the first one that
    /// passes returns true.
    /// </summary>
    private bool CheckChooseCanDelete()
    {
        if (CheckChooseCanDeleteArea())
        {
            return true;
        }
        if (CheckChooseCanDeleteLine())
        {
            return true;
        }
        if (CheckChooseCanDeleteSub())
        {
            return true;
        }
        if (CheckChooseCanDeleteOpenPX())
        {
            return true;
        }
        if (CheckChooseCanDeleteClosePX())
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// An area is deletable if its mng reports a business model or is not a NewCustomRootPlaneMesh.
    /// Selecting only root meshes without a business model gives false.
    /// </summary>
    private bool CheckChooseCanDeleteArea()
    {
        var chooses = FindChoose<GLDrawObj2DPlaneAre>();
        if (chooses == null || chooses.Count == 0)
        {
            return false;
        }

        for (int i = 0; i < chooses.Count; i++)
        {
            if (chooses[i] != null)
            {
                // One qualifying area among the selection is enough to return true.
                if (chooses[i].mng.CheckHaveBusinessModel())
                {
                    return true;
                }

                if(!(chooses[i].mng is NewCustomRootPlaneMesh))
                {
                    return true;
                }
            }
        }


        return false;
    }
    /// <summary>
    /// Any selected cut line makes delete available.
    /// </summary>
    private bool CheckChooseCanDeleteLine()
    {
        var chooses = FindChoose<GLDrawObj2DPlaneLineCut>();
        if (chooses == null || chooses.Count == 0)
        {
            return false;
        }


        return true;
    }
    /// <summary>
    /// Any selected sub makes delete available.
    /// </summary>
    private bool CheckChooseCanDeleteSub()
    {
        var chooses = FindChoose<GLDrawObj2DPlaneSub>();
        if (chooses == null || chooses.Count == 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Any selected open PX line makes delete available.
    /// </summary>
    private bool CheckChooseCanDeleteOpenPX()
    {
        var chooses = FindChoose<GLDrawObj2DPlaneOpenLinePX>();
        if (chooses == null || chooses.Count == 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Any selected closed PX line makes delete available.
    /// </summary>
    private bool CheckChooseCanDeleteClosePX()
    {
        var chooses = FindChoose<GLDrawObj2DPlaneCloseLinePX>();
        if (chooses == null || chooses.Count == 0)
        {
            return false;
        }
        return true;
    }


    /// <summary>
    /// Copy action, added only as enabled, when idle and the copy test passes.
    /// </summary>
    protected override void CheckShowUI_Top_CtrlGroup_Copy(ref Dictionary<EditorActionType, byte> last)
    {
        var type = EditorActionType.e_copy;
        if (last.ContainsKey(type))
        {
            return;
        }

        if (drawstate == Custom2DState.none)
        {
            if (!this.CheckChooseCanCopy())
            {
                return;
            }
            else
            {
                last.Add(type, EditorControl.ToTopCtrlState(true));
            }
        }
    }

    /// <summary>
    /// Areas, closed PX lines and open PX lines are consulted, in that order; subs and cut lines
    /// are not part of the copy test.
    /// </summary>
    private bool CheckChooseCanCopy()
    {
        if (CheckChooseCanCopyArea())
        {
            return true;
        }
        if (CheckChooseCanCopyClosePX())
        {
            return true;
        }
        if (CheckChooseCanCopyOpenPX())
        {
            return true;
        }
        return false;
    }
}
