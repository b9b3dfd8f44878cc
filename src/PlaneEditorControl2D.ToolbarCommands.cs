/*
 * Handles the plane editor's toolbar commands: selection commands, edit commands and parameter
 * inputs. The "all" and "other" selection commands widen curent_choose through the private
 * FunActionCmd_AllChoose, which groups the chosen shapes by owner and pulls in same-type siblings
 * from the editor's own lists, then hand the result to SetCurentChoose. Edit commands pass
 * curent_choose, and sometimes the editor's shape lists or a callback, to controlmng; each returns
 * early when controlmng is null. Numeric inputs arrive as strings in pars, are parsed and bounded
 * by StringToInt, and either go to controlmng or update editor fields, followed by
 * CallActionNotifyUpdateUI.
 */
using Data.Common;
using GLDraw;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
/// <summary>
/// 图元编辑器
/// 主要是关于界面响应的封装
/// </summary>
public partial class PlaneEditorControl2D : EditorControl2D
{
    #region 操作按钮
   /// <summary>
   /// Builds the expanded selection. Only the type of choose[0] picks the branch, so in the grouped
   /// branches any element of another type is dropped by its "as" cast. When the first element
   /// matches none of the types tested, the result is an empty list. In the grouped branches, the
   /// chosen items come first, followed by items from the matching editor list whose owner equals
   /// one of the chosen owners. Each alls.Contains check is a linear search, so the work grows with
   /// result size times list size.
   /// </summary>
   List<GLDrawObj2D> FunActionCmd_AllChoose(List<GLDrawObj2D> choose)
    {
        // The result is never null. Empty or null input returns this empty list, and callers pass
        // it straight to SetCurentChoose.
        List<GLDrawObj2D> alls = new List<GLDrawObj2D>();
        if (choose == null || choose.Count == 0)
            return alls;
        GLDrawObj2D first = choose[0];
        if (first is GLDrawObj2DPlaneAre)
        {
            // Groups chosen areas by kit reference. An area whose IGetKit returns null is skipped
            // before the root check, so it adds neither its siblings nor the root areas.
            Dictionary<NewPlaneMeshKit, List<GLDrawObj2DPlaneAre>> kit_datas = new();
            List<GLDrawObj2DPlaneAre> rootareas = new List<GLDrawObj2DPlaneAre>();
            // 数据分类
            for (int i = 0; i < choose.Count; i++)
            {
                GLDrawObj2DPlaneAre data = choose[i] as GLDrawObj2DPlaneAre;
                if (data == null)
                    continue;
                NewPlaneMeshKit kit = data.IGetKit();
                if (kit == null)
                    continue;
                if (kit_datas.ContainsKey(kit))
                {
                    kit_datas[kit].Add(data);
                }
                else
                {
                    kit_datas.Add(kit, new List<GLDrawObj2DPlaneAre>() { data });
                }
                // Root areas are gathered here as well as into kit_datas, because root areas are
                // widened across all kits, not per kit.
                if (data.mng is NewCustomRootPlaneMesh)
                {
                    rootareas.Add(data);
                }
            }
            // 为每个KIT 筛选图元
            foreach (KeyValuePair<NewPlaneMeshKit, List<GLDrawObj2DPlaneAre>> kv in kit_datas)
            {
                NewPlaneMeshKit kit = kv.Key;
                List<GLDrawObj2DPlaneAre> datas = kv.Value;
                if (datas == null || datas.Count == 0)
                    continue;
                alls.AddRange(datas);
                // Adds non-root areas in zdy_areas that share this kit. Example: choosing A (kit
                // K, non-root) with zdy_areas = [A, B(K), C(K, root), D(J)] gives [A, B]. C is
                // left out because it is a root, and D because its kit differs.
                for(int i = 0; i < zdy_areas.Count; i++)
                {
                    GLDrawObj2DPlaneAre temp = zdy_areas[i];
                    if (temp == null)
                        continue;
                    if (alls.Contains(temp))
                        continue;
                    if (temp.CheckIsRoot())
                        continue;
                    if (kit != temp.IGetKit())
                        continue;
                    alls.Add(temp);
                }
           }
           // 添加根墙
           if (rootareas.Count > 0)
            {
                alls.AddRange(rootareas);
                for (int i = 0; i < zdy_areas.Count; i++)
                {
                    GLDrawObj2DPlaneAre temp = zdy_areas[i];
                    if (temp == null)
                        continue;
                    if (alls.Contains(temp))
                        continue;
                    if (!temp.CheckIsRoot())
                        continue;
                    alls.Add(temp);
                }
            }
        }
        else if (first is GLDrawObj2DPlaneSub)
        {
            // Sub planes are grouped by GetBelongKit and widened from sub_planes, with no root
            // distinction.
            Dictionary<NewPlaneMeshKit, List<GLDrawObj2DPlaneSub>> kit_datas = new();
            for (int i = 0; i < choose.Count; i++)
            {
                GLDrawObj2DPlaneSub data = choose[i] as GLDrawObj2DPlaneSub;
                if (data == null)
                    continue;
                NewPlaneMeshKit kit = data.GetBelongKit();
                if (kit == null)
                    continue;
                if (kit_datas.ContainsKey(kit))
                {
                    kit_datas[kit].Add(data);
                }
                else
                {
                    kit_datas.Add(kit, new List<GLDrawObj2DPlaneSub>() { data });
                }
            }
            // 预处理数据
            foreach (KeyValuePair<NewPlaneMeshKit, List<GLDrawObj2DPlaneSub>> kv in kit_datas)
            {
                NewPlaneMeshKit kit = kv.Key;
                List<GLDrawObj2DPlaneSub> datas = kv.Value;
                if (datas == null || datas.Count == 0)
                    continue;
                alls.AddRange(datas);
                for (int i = 0; i < sub_planes.Count; i++)
                {
                    GLDrawObj2DPlaneSub temp = sub_planes[i];
                    if (temp == null)
                        continue;
                    if (alls.Contains(temp))
                        continue;
                    if (kit != temp.GetBelongKit())
                        continue;
                    alls.Add(temp);
                }
            }
        }
        else if (first is GLDrawObj2DPlaneLineCut)
        {
            // The value type is GLDrawObj2D rather than the line-cut type so that the list can be
            // passed by ref to FunActionCmd_AllChooseLine.
            Dictionary<NewPlaneMeshKit, List<GLDrawObj2D>> kit_datas = new();
            for (int i = 0; i < choose.Count; i++)
            {
                GLDrawObj2DPlaneLineCut data = choose[i] as GLDrawObj2DPlaneLineCut;
                if (data == null)
                    continue;
                NewPlaneMeshKit kit = data.GetKit();
                if (kit == null)
                    continue;
                if (kit_datas.ContainsKey(kit))
                {
                    kit_datas[kit].Add(data);
                }
                else
                {
                    kit_datas.Add(kit, new List<GLDrawObj2D>() { data });
                }
            }
            // 预处理数据
            foreach (KeyValuePair<NewPlaneMeshKit, List<GLDrawObj2D>> kv in kit_datas)
            {
                NewPlaneMeshKit kit = kv.Key;
                List<GLDrawObj2D> datas = kv.Value;
                if (datas == null || datas.Count == 0)
                    continue;
                // Passed by ref, so the helper may change or replace the list. Whatever datas
                // holds afterwards is what gets appended, and sub_planes-style sibling scanning is
                // not done here.
                FunActionCmd_AllChooseLine(ref datas);
                alls.AddRange(datas);
            }
        }
        else if (first is GLDrawObj2DPlaneCloseLinePX)
        {
            // Closed outline lines are grouped by IGetKit and widened from px_close_line.
            Dictionary<NewPlaneMeshKit, List<GLDrawObj2DPlaneCloseLinePX>> kit_datas = new();
            for (int i = 0; i < choose.Count; i++)
            {
                GLDrawObj2DPlaneCloseLinePX data = choose[i] as GLDrawObj2DPlaneCloseLinePX;
                if (data == null)
                    continue;
                NewPlaneMeshKit kit = data.IGetKit();
                if (kit == null)
                    continue;
                if (kit_datas.ContainsKey(kit))
                {
                    kit_datas[kit].Add(data);
                }
                else
                {
                    kit_datas.Add(kit, new List<GLDrawObj2DPlaneCloseLinePX>() { data });
                }
            }
            // 预处理数据
            foreach (KeyValuePair<NewPlaneMeshKit, List<GLDrawObj2DPlaneCloseLinePX>> kv in kit_datas)
            {
                NewPlaneMeshKit kit = kv.Key;
                List<GLDrawObj2DPlaneCloseLinePX> datas = kv.Value;
                if (datas == null || datas.Count == 0)
                    continue;
                alls.AddRange(datas);
                for (int i = 0; i < px_close_line.Count; i++)
                {
                    GLDrawObj2DPlaneCloseLinePX temp = px_close_line[i];
                    if (temp == null)
                        continue;
                    if (alls.Contains(temp))
                        continue;
                    if (kit != temp.IGetKit())
                        continue;
                    alls.Add(temp);
                }
            }
        }
        else if (first is GLDrawObj2DPlaneOpenLinePX)
        {
            // Open lines are keyed by the PX mesh from GetPXMesh rather than by a kit, so only
            // lines of the same mesh are added from px_open_line.
            Dictionary<NewPlaneCustomPXMesh, List<GLDrawObj2DPlaneOpenLinePX>> kit_datas = new();
            for (int i = 0; i < choose.Count; i++)
            {
                GLDrawObj2DPlaneOpenLinePX data = choose[i] as GLDrawObj2DPlaneOpenLinePX;
                if (data == null)
                    continue;
                NewPlaneCustomPXMesh px = data.GetPXMesh();
                if (px == null)
                    continue;
                if (kit_datas.ContainsKey(px))
                {
                    kit_datas[px].Add(data);
                }
                else
                {
                    kit_datas.Add(px, new List<GLDrawObj2DPlaneOpenLinePX>() { data });
                }
            }
            // 预处理数据
            foreach (KeyValuePair<NewPlaneCustomPXMesh, List<GLDrawObj2DPlaneOpenLinePX>> kv in kit_datas)
            {
                NewPlaneCustomPXMesh kit = kv.Key;
                List<GLDrawObj2DPlaneOpenLinePX> datas = kv.Value;
                if (datas == null || datas.Count == 0)
                    continue;
                alls.AddRange(datas);
                for (int i = 0; i < px_open_line.Count; i++)
                {
                    GLDrawObj2DPlaneOpenLinePX temp = px_open_line[i];
                    if (temp == null)
                        continue;
                    if (alls.Contains(temp))
                        continue;
                    if (kit != temp.GetPXMesh())
                        continue;
                    alls.Add(temp);
                }
            }
        }
        else if (first is GLDrawObj2DPlaneLieLineBetween)
        {
            // Column dividers are not grouped. The whole incoming list is appended as it is, then
            // every non-null entry of zdy_lie not already present.
            alls.AddRange(choose);
            for (int i = 0; i < zdy_lie.Count; i++)
            {
                GLDrawObj2DPlaneLieLineBetween data = zdy_lie[i];
                if (data == null)
                    continue;
                if (alls.Contains(data))
                    continue;
                alls.Add(data);
            }
        }
        else if (first is GLDrawObj2DPlaneHangLineBetween)
        {
            // Row dividers follow the same rule as the column branch, using zdy_hang.
            alls.AddRange(choose);
            for (int i = 0; i < zdy_hang.Count; i++)
            {
                GLDrawObj2DPlaneHangLineBetween data = zdy_hang[i];
                if (data == null)
                    continue;
                if (alls.Contains(data))
                    continue;
                alls.Add(data);
            }
        }
        else if (first is GLDrawObj2DPlaneAreaZhenLieItem)
        {
            // Array items are grouped by their zl reference, and items with a null zl are skipped.
            // Siblings come from area_zhenlie_items with the same zl.
            Dictionary<DZhenLie, List<GLDrawObj2DPlaneAreaZhenLieItem>> flags = new();
            for (int i = 0; i < choose.Count; i++)
            {
                GLDrawObj2DPlaneAreaZhenLieItem data = choose[i] as GLDrawObj2DPlaneAreaZhenLieItem;
                if (data == null || data.zl == null)
                    continue;
                if (flags.ContainsKey(data.zl))
                {
                    flags[data.zl].Add(data);
                }
                else
                {
                    flags.Add(data.zl, new List<GLDrawObj2DPlaneAreaZhenLieItem>() { data });
                }
            }
            // 预处理数据
            foreach (KeyValuePair<DZhenLie, List<GLDrawObj2DPlaneAreaZhenLieItem>> kv in flags)
            {
                DZhenLie kit = kv.Key;
                List<GLDrawObj2DPlaneAreaZhenLieItem> datas = kv.Value;
                if (datas == null || datas.Count == 0)
                    continue;
                alls.AddRange(datas);
                for (int i = 0; i < area_zhenlie_items.Count; i++)
                {
                    GLDrawObj2DPlaneAreaZhenLieItem temp = area_zhenlie_items[i];
                    if (temp == null)
                        continue;
                    if (alls.Contains(temp))
                        continue;
                    if (kit != temp.zl)
                        continue;
                    alls.Add(temp);
                }
            }
        }
        else if (first is GLDrawObj2DPlanePXZhenLieItem)
        {
            // Same as the area array branch, but over px_zhenlie_items.
            Dictionary<DZhenLie, List<GLDrawObj2DPlanePXZhenLieItem>> flags = new();
            for (int i = 0; i < choose.Count; i++)
            {
                GLDrawObj2DPlanePXZhenLieItem data = choose[i] as GLDrawObj2DPlanePXZhenLieItem;
                if (data == null || data.zl == null)
                    continue;
                if (flags.ContainsKey(data.zl))
                {
                    flags[data.zl].Add(data);
                }
                else
                {
                    flags.Add(data.zl, new List<GLDrawObj2DPlanePXZhenLieItem>() { data });
                }
            }
            // 预处理数据
            foreach (KeyValuePair<DZhenLie, List<GLDrawObj2DPlanePXZhenLieItem>> kv in flags)
            {
                DZhenLie kit = kv.Key;
                List<GLDrawObj2DPlanePXZhenLieItem> datas = kv.Value;
                if (datas == null || datas.Count == 0)
                    continue;
                alls.AddRange(datas);
                for (int i = 0; i < px_zhenlie_items.Count; i++)
                {
                    GLDrawObj2DPlanePXZhenLieItem temp = px_zhenlie_items[i];
                    if (temp == null)
                        continue;
                    if (alls.Contains(temp))
                        continue;
                    if (kit != temp.zl)
                        continue;
                    alls.Add(temp);
                }
            }
        }
        return alls;
    }
    /// <summary>
    /// Selects every item of the same group as the current selection. With nothing selected it
    /// returns without calling SetCurentChoose, so the selection is not cleared.
    /// </summary>
    protected override void FunActionCmd_AllChoose(List<object> pars)
    {
        if (curent_choose == null || curent_choose.Count == 0)
            return;
        List<GLDrawObj2D> alls = FunActionCmd_AllChoose(curent_choose);
        SetCurentChoose(alls);
    }
    /// <summary>
    /// Inverts the selection within its groups: computes the widened set, then removes what was
    /// already chosen. Example: curent_choose [A], widened [A, B, C], new selection [B, C]. If
    /// nothing else shares the group, the new selection is empty.
    /// </summary>
    protected override void FunActionCmd_OtherChoose(List<object> pars)
    {
        if (curent_choose == null || curent_choose.Count == 0)
            return;
        List<GLDrawObj2D> alls = FunActionCmd_AllChoose(curent_choose);
        //移出已选择的对象
        for (int i = 0; i < alls.Count; i++)
        {
            GLDrawObj2D temp = alls[i];
            if (temp != null)
            {
                if (curent_choose.Contains(temp))
                {
                    // i is decremented after RemoveAt because the next element shifts into index
                    // i. Without it, the item after each removed one would be skipped.
                    alls.RemoveAt(i);
                    i--;
                }
            }
        }
        SetCurentChoose(alls);
    }
    /// <summary>
    /// Besides the selection, the editor's zdy_lines, zdy_lie_line and zdy_lie lists are handed to
    /// controlmng for the column fill.
    /// </summary>
    protected override void FunActionCmd_LieFill(List<object> pars)
    {
        if (controlmng == null)
            return;
        controlmng.FunActionCmd_LieFill(curent_choose, zdy_lines, zdy_lie_line, zdy_lie);
    }
    protected override void FunActionCmd_HangFill(List<object> pars)
    {
        if (controlmng == null)
            return;
        // The row fill counterpart passes zdy_hang_line and zdy_hang in place of the column lists.
        controlmng.FunActionCmd_HangFill(curent_choose,zdy_lines,zdy_hang_line,zdy_hang);
    }
    protected override void FunActionCmd_Union(List<object> pars)
    {
        if (controlmng == null)
            return;
        controlmng.FunActionCmd_Union(curent_choose);
    }
    protected override void FunActionCmd_Split(List<object> pars)
    {
        if (controlmng == null)
            return;
        // Passes a callback that calls AddCurentChoose(null). When it runs is decided by
        // controlmng.
        controlmng.FunActionCmd_Split(curent_choose,() => { AddCurentChoose(null); });
    }
    protected override void FunActionCmd_JunFenH(List<object> pars)
    {
        if (controlmng == null)
            return;
        controlmng.FunActionCmd_JunFenH(curent_choose);
    }
    protected override void FunActionCmd_JunFenV(List<object> pars)
    {
        if (controlmng == null)
            return;
        controlmng.FunActionCmd_JunFenV(curent_choose);
    }
    protected override void FunActionCmd_Delete(List<object> pars)
    {
        if (controlmng == null)
            return;
        controlmng.FunActionCmd_Delete(curent_choose);
    }
    protected override void FunActionCmd_Rotate(List<object> pars)
    {
        if (controlmng == null)
            return;
        controlmng.FunActionCmd_Rotate(curent_choose);
    }
    protected override void FunActionCmd_Copy(List<object> pars)
    {
        if (controlmng == null)
            return;
        // Whatever copy controlmng passes back is given to FindChooseByDataObj.
        controlmng.FunActionCmd_Copy(curent_choose, (copy) => 
        {
            FindChooseByDataObj(copy);
        });
    }
    protected override void FunActionCmd_Quality(List<object> pars)
    {
    }
    protected override void FunActionCmd_Set(List<object> pars)
    {
    }
    protected override void FunActionCmd_Render(List<object> pars)
    {
    }
    protected override void FunActionCmd_DiTu(List<object> pars)
    {
    }
    protected override void FunActionCmd_Editor(List<object> pars)
    {
    }
    protected override void FunActionCmd_JuZhong(List<object> pars)
    {
    }
    protected override void FunActionCmd_DaDuan(List<object> pars)
    {
    }
    protected override void FunActionCmd_CaoXiang(List<object> pars)
    {

    }
    protected override void FunActionCmd_Group(List<object> pars)
    {

    }
    protected override void FunActionCmd_UnGroup(List<object> pars)
    {

    }
    protected override void FunActionCmd_SaveGroup(List<object> pars)
    {

    }
    protected override void FunActionCmd_TeXie(List<object> pars)
    {

    }
    protected override void FunActionCmd_Record(List<object> pars)
    {

    }
    /// <summary>
    /// pars[0] must be a boxed bool; any other type throws InvalidCastException on the unboxing
    /// cast.
    /// </summary>
    protected override void FunActionCmd_ShowLable(List<object> pars)
    {
        if (pars == null || pars.Count == 0)
            return;
        bool isshow = (bool)pars[0];
        SetShowLable(isshow);
    }
    protected override void FunActionCmd_ShowPoint(List<object> pars)
    {
        if (pars == null || pars.Count == 0)
            return;
        bool isshow = (bool)pars[0];
        SetShowPoint(isshow);
    }
    protected override void FunActionCmd_Animation(List<object> pars)
    {

    }
    protected override void FunActionCmd_OpenDoor(List<object> pars)
    {

    }
    /// <summary>
    /// Sets offset_magin from text. Parsing is bounded to -2000..2000, then magnitudes below 5 are
    /// pushed out to 5 with the sign kept.
    /// </summary>
    protected override void FunActionCmd_Common_ConfigOffset(List<object> pars)
    {
        if (pars == null || pars.Count != 1)
            return;
        string temp = pars[0] as string;
        if (temp == null)
            return;
        int value = 0;
        // On a failed parse the field keeps its old value and the UI is not notified.
        if (!StringToInt(temp, -2000, 2000, ref value))
            return;
        // Examples: -3 becomes -5, 0 becomes 5, 4 becomes 5, while -5 and 5 stay as they are. Zero
        // counts as positive. This handler notifies the UI even when the value is unchanged.
        if (value < 0 && value > -5)
        {
            value = -5;
        }
        else if (value >= 0 && value < 5)
        {
            value = 5;
        }
        offset_magin = value;
        CallActionNotifyUpdateUI();
    }
    protected override void FunActionCmd_Common_ConfigPianYi(List<object> pars)
    {
        if (pars == null || pars.Count != 1)
            return;
        string temp = pars[0] as string;
        if (temp == null)
            return;
        int value = 0;
        // Accepts 5..2000. An unchanged value returns before CallActionNotifyUpdateUI, so the UI
        // is not refreshed.
        if (!StringToInt(temp, 5, 2000, ref value))
            return;
        if (value == offset_line_magin)
            return;
        offset_line_magin = value;
        CallActionNotifyUpdateUI();
    }
    protected override void FunActionCmd_Common_ConfigNumZDBX(List<object> pars)
    {
        if (pars == null || pars.Count != 1)
            return;
        string temp = pars[0] as string;
        if (temp == null)
            return;
        int value = 0;
        // regular_num accepts 3..30 and, like the offset above, skips the notify when unchanged.
        if (!StringToInt(temp, 3, 30, ref value))
            return;
        if (value == regular_num)
            return;
        regular_num = value;
        CallActionNotifyUpdateUI();
    }
    /// <summary>
    /// Toggles between full screen and free. Both fill_screen and fill_screen_ui go back to free,
    /// free goes to fill_screen, and any other state is left alone.
    /// </summary>
    protected override void FunActionCmd_Common_ClickIcon(List<object> pars)
    {
        if (drawstate == Custom2DState.fill_screen || drawstate == Custom2DState.fill_screen_ui)
        {
            SetState( Custom2DState.free);
        }
        else if(drawstate == Custom2DState.free)
        {
            SetState(Custom2DState.fill_screen);
        }
    }
    protected override void FunActionCmd_Common_ChangeLineType(List<object> pars)
    {
        if (pars == null || pars.Count == 0)
            return;
        // The cast unboxes to int first, so pars[0] must be a boxed int; a boxed enum or long
        // throws. The cast runs before the controlmng null check.
        EnumLineType type = (EnumLineType)(int)pars[0];
        if (controlmng == null)
            return;
        controlmng.MngChangeLineType(curent_choose, type);
    }
    protected override void FunActionCmd_Common_ChangeCloseLineLength(List<object> pars)
    {
        if (pars == null || pars.Count == 0)
            return;
        string value = pars[0] as string;
        if (value == null)
            return;
        int result = 0;
        // Length is limited to 10..10000 before it reaches controlmng.
        if (!StringToInt(value, 10, 10000, ref result))
            return;
        if (controlmng == null)
            return;
        controlmng.MngChangeCloseLineLength(curent_choose, result);
    }
    protected override void FunActionCmd_Common_ChangeCloseLineWidth(List<object> pars)
    {
        if (pars == null || pars.Count == 0)
            return;
        string value = pars[0] as string;
        if (value == null)
            return;
        int result = 0;
        // Width uses the same 10..10000 bounds as length.
        if (!StringToInt(value, 10, 10000, ref result))
            return;
        if (controlmng == null)
            return;
        controlmng.MngChangeCloseLineWidth(curent_choose, result);
    }
    protected override void FunActionCmd_Common_ChangeCloseLineAngle(List<object> pars)
    {
        if (pars == null || pars.Count == 0)
            return;
        string value = pars[0] as string;
        if (value == null)
            return;
        int result = 0;
        // Angle is limited to 0..360, so both 0 and 360 pass.
        if (!StringToInt(value, 0, 360, ref result))
            return;
        // pars[1], a boxed bool lock flag, is read after only an emptiness check. Callers must
        // supply at least two entries, or indexing throws ArgumentOutOfRangeException.
        bool islock = (bool)pars[1];
        if (controlmng == null)
            return;
        controlmng.MngChangeCloseLineAngle(curent_choose, result,islock);
    }
    protected override void FunActionCmd_Common_ChangeCloseLineJXO(List<object> pars)
    {
        if (pars == null || pars.Count == 0)
            return;
        string value = pars[0] as string;
        if (value == null)
            return;
        int result = 0;
        // This value's lower bound is 5, and its upper bound is 10000.
        if (!StringToInt(value, 5, 10000, ref result))
            return;
        if (controlmng == null)
            return;
        controlmng.MngChangeCloseLineJX_O(curent_choose, result);
    }
    protected override void FunActionCmd_Common_ChangeCloseLineNumJXZDBX(List<object> pars)
    {
        if (pars == null || pars.Count == 0)
            return;
        string value = pars[0] as string;
        if (value == null)
            return;
        int result = 0;
        // Count is limited to 3..20, narrower than the 3..30 used for regular_num.
        if (!StringToInt(value, 3, 20, ref result))
            return;
        if (controlmng == null)
            return;
        controlmng.MngChangeCloseLineJXZDBX_Num(curent_choose, result);
    }
    protected override void FunActionCmd_Common_ChangeChamferingType(List<object> pars)
    {
        if (controlmng == null)
            return;
        if (pars == null || pars.Count == 0)
            return;
        // Unlike the text inputs, the chamfer type arrives as a boxed int and is cast to
        // ChamferingType.
        ChamferingType chamfer = (ChamferingType)(int)pars[0];
        controlmng.FunActionCmd_Common_ChangeChamferingType(curent_choose, chamfer);

    }
    protected override void FunActionCmd_Common_ChangeChamferingArcR(List<object> pars)
    {
        if (controlmng == null)
            return;
        if (pars == null || pars.Count == 0)
            return;
        string value = pars[0] as string;
        if (value == null)
            return;
        int result = 0;
        // Arc radius is bounded to 1..2000 by StringToInt.
        if (!StringToInt(value, 1, 2000, ref result))
            return;
        controlmng.FunActionCmd_Common_ChangeChamferingArcR(curent_choose, result);
    }
    protected override void FunActionCmd_Common_ChangeChamferingArcNum(List<object> pars)
    {
        if (controlmng == null)
            return;
        if (pars == null || pars.Count == 0)
            return;
        string value = pars[0] as string;
        if (value == null)
            return;
        int result = 0;
        // Both bounds are null here, unlike the 1..2000 used for the radius and length inputs.
        if (!StringToInt(value, null, null, ref result))
            return;
        controlmng.FunActionCmd_Common_ChangeChamferingArcNum(curent_choose, result);
    }
    protected override void FunActionCmd_Common_ChangeChamferingUnArcR(List<object> pars)
    {
        if (controlmng == null)
            return;
        if (pars == null || pars.Count == 0)
            return;
        string value = pars[0] as string;
        if (value == null)
            return;
        int result = 0;
        if (!StringToInt(value, 1, 2000, ref result))
            return;
        controlmng.FunActionCmd_Common_ChangeChamferingUnArcR(curent_choose, result);
    }
    protected override void FunActionCmd_Common_ChangeChamferingUnArcNum(List<object> pars)
    {
        if (controlmng == null)
            return;
        if (pars == null || pars.Count == 0)
            return;
        string value = pars[0] as string;
        if (value == null)
            return;
        int result = 0;
        // The arc count on the other side likewise passes null bounds.
        if (!StringToInt(value, null, null, ref result))
            return;
        controlmng.FunActionCmd_Common_ChangeChamferingUnArcNum(curent_choose, result);
    }
    protected override void FunActionCmd_Common_ChangeChamferingCutPL(List<object> pars)
    {
        if (controlmng == null)
            return;
        if (pars == null || pars.Count == 0)
            return;
        string value = pars[0] as string;
        if (value == null)
            return;
        int result = 0;
        // Positive and negative cut lengths and the orthogonal lengths all use 1..2000.
        if (!StringToInt(value, 1, 2000, ref result))
            return;
        controlmng.FunActionCmd_Common_ChangeChamferingCutPL(curent_choose, result);
    }
    protected override void FunActionCmd_Common_ChangeChamferingCutNL(List<object> pars)
    {
        if (controlmng == null)
            return;
        if (pars == null || pars.Count == 0)
            return;
        string value = pars[0] as string;
        if (value == null)
            return;
        int result = 0;
        if (!StringToInt(value, 1, 2000, ref result))
            return;
        controlmng.FunActionCmd_Common_ChangeChamferingCutNL(curent_choose, result);
    }
    protected override void FunActionCmd_Common_ChangeChamferingOrthogonalPL(List<object> pars)
    {
        if (controlmng == null)
            return;
        if (pars == null || pars.Count == 0)
            return;
        string value = pars[0] as string;
        if (value == null)
            return;
        int result = 0;
        if (!StringToInt(value, 1, 2000, ref result))
            return;
        controlmng.FunActionCmd_Common_ChangeChamferingOrthogonalPL(curent_choose, result);
    }
    protected override void FunActionCmd_Common_ChangeChamferingOrthogonalNL(List<object> pars)
    {
        if (controlmng == null)
            return;
        if (pars == null || pars.Count == 0)
            return;
        string value = pars[0] as string;
        if (value == null)
            return;
        int result = 0;
        if (!StringToInt(value, 1, 2000, ref result))
            return;
        controlmng.FunActionCmd_Common_ChangeChamferingOrthogonalNL(curent_choose, result);
    }
    protected override void FunActionCmd_Common_ChangeCustomLightPlaneColor(List<object> pars)
    {
        if (controlmng == null)
            return;
        // Requires exactly two entries: a boxed Color, then a boxed bool for issingle. Any other
        // count is ignored.
        if (pars == null || pars.Count != 2)
            return;
        Color value = (Color)pars[0];
        bool issingle = (bool)pars[1];
        controlmng.MngChangeCustomLightPlaneColor(curent_choose, value, issingle);
    }
    protected override void FunActionCmd_Common_ChangeCustomLightPlaneIntensity(List<object> pars)
    {
        if (controlmng == null)
            return;
        if (pars == null || pars.Count != 2)
            return;
        // Intensity arrives as a boxed int, not a string, so there is no range check here.
        int value = (int)pars[0];
        bool issingle = (bool)pars[1];
        controlmng.MngChangeCustomLightPlaneIntensity(curent_choose, value, issingle);
    }
    protected override void FunActionCmd_Common_ChangeCustomLightPlaneRange(List<object> pars)
    {
        if (controlmng == null)
            return;
        if (pars == null || pars.Count != 2)
            return;
        int value = (int)pars[0];
        bool issingle = (bool)pars[1];
        controlmng.MngChangeCustomLightPlaneRange(curent_choose, value, issingle);
    }
    protected override void FunActionCmd_Common_ChangeCustomLightPlane(List<object> pars)
    {
        if (controlmng == null)
            return;
        // Requires exactly four entries in this order: Color, int intensity, int range, bool
        // issingle.
        if (pars == null || pars.Count != 4)
            return;
        Color color = (Color)pars[0];
        int intensity = (int)pars[1];
        int range = (int)pars[2];
        bool issingle = (bool)pars[3];
        controlmng.MngChangeCustomLightPlane(curent_choose, color, intensity, range,issingle);
    }
    protected override void FunActionCmd_Common_ChangeCustomLightPlaneState(List<object> pars)
    {
        if (controlmng == null)
            return;
        if (pars == null || pars.Count != 2)
            return;
        // The order here differs from the other light handlers: issingle comes first and isopen
        // second.
        bool issingle = (bool)pars[0];
        bool isopen = (bool)pars[1];
        controlmng.MngChangeCustomLightPlaneState(curent_choose, issingle, isopen);
    }
    #endregion
}
