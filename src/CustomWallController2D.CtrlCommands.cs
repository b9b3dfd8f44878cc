/*
 * Implements the command handlers of the 2D wall editor. These commands invert the selection
 * according to the type of its first element, make selected columns or rows equal so they fill the
 * wall, save or save-as the wall as a combination scheme, and capture a drawing image. Others fill
 * or reset UV, copy one style onto others, and extract a selected part as its own scheme. Most
 * commands read curent_choose, act on parent (its kit, data and undo state) and end with
 * parent.OnChange, UpdateKit or the OnActionChooseObj callback. The screenshot-based commands wrap
 * the caller's UI actions in before/after closures. These move camera23D over the content and
 * later restore it from saved fields, so each before step must be paired with its after step.
 */
using System;
using System.Collections.Generic;
using Data.House.Client;
using DrawObjs;
using UITool;
using UnityEngine;
using CustomCombination;

public partial class CustomWallController2D : CustomWallControllerBase
{
    //* 反选
    public override void CtrlFanXuan()
    {
        //判断当前选择是什么类型
        if (curent_choose == null) return;
        // An empty selection gives nothing to invert, so the selection and callback are left
        // untouched.
        if (curent_choose.Count == 0) return;
        // The first selected object decides which collection is inverted. Later selected objects
        // only matter through Contains checks, and if the first object is of an unlisted type the
        // selection is kept as is while the callback below still fires.
        var curent_one = curent_choose[0];
        if (curent_one is CustomArea2D)
        {
            //* 这里的反选区域是指在墙面 平面中除了选择的区域外的其他区域
            List<DrawObj2Dnew> objs = new List<DrawObj2Dnew>();
            // Areas are inverted against every area on the wall; entries whose data is null are
            // never picked by the inversion.
            for (var i = 0; i < zdy_areas.Count; i++)
            {
                if (zdy_areas[i] != null && zdy_areas[i].data != null && !curent_choose.Contains(zdy_areas[i]))
                {
                    objs.Add(zdy_areas[i]);
                }
            }
            // The selection is replaced by a new list rather than edited in place.
            curent_choose = objs;
        }
        else if (curent_one is CustomLine2D)
        {
            //* 这里的反选线条是指在墙面 平面中除了选择的线条和其他联动线条外的其他线条
            var objs2 = new List<DrawObj2Dnew>();
            // Each selected line is added and the set is then grown with every line joined to it
            // end to end, so objs2 ends as the connected group around the selection.
            for (var i = 0; i < curent_choose.Count; i++)
            {
                if (curent_choose[i] != null && !objs2.Contains(curent_choose[i]))
                {
                    // 添加这个
                    objs2.Add(curent_choose[i]);
                    // 添加对应的联动的线
                    GetLinesXL(ref objs2);
                }
            }
            // 去掉已选择的线
            for (var i = 0; i < curent_choose.Count; i++)
            {
                // Removing the chosen lines leaves only the joined lines that were not selected;
                // for example, chosen A, with B touching A and C touching B, yields B and C.
                if (curent_choose[i] != null && objs2.Contains(curent_choose[i]))
                {
                    objs2.Remove(curent_choose[i]);
                }
            }
            curent_choose = objs2;
        }
        else if (curent_one is CustomPXLineClose2D)
        {
            //* 这里的反选区域是指在墙面 平面中除了选择的区域外的其他区域
            var objs = new List<DrawObj2Dnew>();
            // Closed lines are inverted against all entries of px_close_line.
            for (var i = 0; i < px_close_line.Count; i++)
            {
                if (px_close_line[i] != null && !curent_choose.Contains(px_close_line[i]))
                {
                    objs.Add(px_close_line[i]);
                }
            }
            curent_choose = objs;
        }
        else if (curent_one is CustomPXLineOpen2D)
        {
            //* 这里的反选区域是指在墙面 平面中除了选择的区域外的其他区域
            var objs = new List<DrawObj2Dnew>();
            // 先获取此开放线归属的平面
            var planes = new List<PlaneCustomPXInfo>();
            // The plane owning an open line is the third parent of its line. Collecting these
            // first limits the inversion to the planes the selection already touches.
            for (var i = 0; i < curent_choose.Count; i++)
            {
                if (curent_choose[i] != null && curent_choose[i] is CustomPXLineOpen2D)
                {
                    var curent = curent_choose[i] as CustomPXLineOpen2D;
                    if (curent != null )
                    {
                        if (curent.line != null && curent.line.parent != null && curent.line.parent.parent != null )
                        {
                            if (curent.line.parent.parent.parent != null && !planes.Contains(curent.line.parent.parent.parent))
                                planes.Add(curent.line.parent.parent.parent);
                        }
                    }
                }
            }
            // 遍历px的开放线 归属于上面的平面的且不属于curent_choose
            for (var i = 0; i < px_open_line.Count; i++)
            {
                // An open line qualifies only if its third parent is one of the collected planes
                // and it is not already selected, so open lines on other planes are never picked.
                var line = px_open_line[i];
                if (line != null)
                {
                    if (line.line != null && line.line.parent != null && line.line.parent.parent != null)
                    {
                        if (
                            line.line.parent.parent.parent != null && planes.Contains(line.line.parent.parent.parent)
                            && !curent_choose.Contains(line)
                            )
                        {
                            objs.Add(line);
                        }
                    }
                }
            }
            curent_choose = objs;
        }
        else if (curent_one is CustomLie)
        {
            var objs = new List<DrawObj2Dnew>();
            // Columns here, and rows in the next branch, are inverted against the whole of zdy_lie
            // and zdy_hang.
            for (var i = 0; i < zdy_lie.Count; i++)
            {
                if (zdy_lie[i] != null && !curent_choose.Contains(zdy_lie[i]))
                {
                    objs.Add(zdy_lie[i]);
                }
            }
            curent_choose = objs;
        }
        else if (curent_one is CustomHang)
        {
            var objs = new List<DrawObj2Dnew>();
            for (var i = 0; i < zdy_hang.Count; i++)
            {
                if (zdy_hang[i] != null && !curent_choose.Contains(zdy_hang[i]))
                {
                    objs.Add(zdy_hang[i]);
                }
            }
            curent_choose = objs;
        }
        else if (
            curent_one is PlateHoleZhenLieItem2D
            )
        {

            var objs = new List<DrawObj2Dnew>();
            #region 自定义堆叠
            // An unselected item is picked only when some selected item shares the same zl object.
            // This limits the inversion to the arrays the selection touches, across both the area
            // and px item lists.
            for (var i = 0; i < area_zhenlie_items.Count; i++)
            {
                var item = area_zhenlie_items[i];
                if (item != null && !curent_choose.Contains(item))
                {
                    // 检测是否curent_choose是否属于上面的一个类型
                    bool is_need_add = false;
                    if (!is_need_add)
                    {
                        for (int j = 0; j < curent_choose.Count; j++)
                        {
                            var obj = curent_choose[j] as PlateHoleZhenLieItem2D;
                            // The object casts force a reference comparison, so two distinct zl
                            // objects with equal contents count as different arrays.
                            if (obj != null && (object)item.zl == (object)obj.zl)
                            {
                                is_need_add = true;
                                break;
                            }
                        }
                    }
                    if (is_need_add)
                    {
                        objs.Add(item);
                    }
                }
            }
            // The same test runs over the px items, which are appended after the area items.
            for (var i = 0; i < px_zhenlie_items.Count; i++)
            {
                var item = px_zhenlie_items[i];
                if (item != null && !curent_choose.Contains(item))
                {
                    // 检测是否curent_choose是否属于上面的一个类型
                    bool is_need_add = false;
                    if (!is_need_add)
                    {
                        for (int j = 0; j < curent_choose.Count; j++)
                        {
                            var obj = curent_choose[j] as PlateHoleZhenLieItem2D;
                            if (obj != null && (object)item.zl == (object)obj.zl)
                            {
                                is_need_add = true;
                                break;
                            }
                        }
                    }
                    if (is_need_add)
                    {
                        objs.Add(item);
                    }
                }
            }

            curent_choose = objs;

            #endregion
        }
        else if (curent_one is CustomSubPlane2D)
        {
            var objs = new List<DrawObj2Dnew>();
            // Sub planes are inverted against all of sub_planes.
            for (var i = 0; i < sub_planes.Count; i++)
            {
                if (sub_planes[i] != null)
                {
                    if (curent_choose == null || !curent_choose.Contains(sub_planes[i]))
                    {
                        objs.Add(sub_planes[i]);
                    }
                }
            }
            curent_choose = objs;
        }

        //回调
        OnActionChooseObj?.Invoke(curent_choose);
    }
    //等宽调整 自动宽度
    public override void CtrlChangeLieEqualWidthAotuWall()
    {
        // Needs a parent for the root width, a selection, and at least two column lines so the
        // first and last can be taken.
        if (parent == null)
        {
            return;
        }
        if (curent_choose == null)
        {
            return;
        }
        if (zdy_lie_line == null)
        {
            return;
        }
        if (zdy_lie_line.Count < 2)
        {
            return;
        }
        // 选列数 1个以上 起始列2个以上
        var line1 = zdy_lie_line[0];
        var line2 = zdy_lie_line[zdy_lie_line.Count - 1];
        if (line1 == null || line2 == null)
        {
            return;
        }
        var root_width = parent.root_width;
        //选中的列的宽度和 选中大列的个数
        var choose_lie_width = 0;
        // 选中的列 - 列中间2条起始线的对象记录
        var choose_lies = new List<CustomLie>();
        // Only selected columns that have both border lines count. Their widths, right x minus
        // left x, are summed as integers, and if none qualify nothing changes.
        for (var i = 0; i < curent_choose.Count; i++)
        {
            if (curent_choose[i] != null && curent_choose[i] is CustomLie)
            {
                var tmp = curent_choose[i] as CustomLie;
                if (tmp != null && tmp.line1 != null && tmp.line2 != null)
                {
                    var width1 = tmp.line2.x - tmp.line1.x;
                    choose_lie_width += width1;
                    choose_lies.Add(tmp);
                }
            }
        }
        if (choose_lies.Count == 0)
        {
            return;
        }
        //  非选的宽度
        var nochoose_lie_width = 0;
        for (int i = 0; i < zdy_lie.Count; i++)
        {
            var tmp = zdy_lie[i];
            // Every other column with both borders counts toward the unselected width.
            if (!choose_lies.Contains(tmp) && tmp != null && tmp.line1 != null && tmp.line2 != null)
            {
                var width1 = tmp.line2.x - tmp.line1.x;
                nochoose_lie_width += width1;
            }
        }
        // If the unselected columns already fill the root width, each selected column gets the
        // average of its current widths. Otherwise the selected columns split the remaining width
        // evenly with integer division: root 3000, unselected 1000 and 3 selected gives
        // (3000-1000)/3 = 666 each.
        if (nochoose_lie_width >= root_width)
        {
            ChangeLieWidth(choose_lie_width / choose_lies.Count);
        }
        else
        {
            ChangeLieWidth((root_width - nochoose_lie_width) / choose_lies.Count);
        }
        // 挪动这个
        if (line1.x != 0)
        {
            var list2 = GetYingXiangLines(line1);
            Move(line1, list2, -(line1.x - parent.start_x));
        }
        // 刷新上栏
        if (parent.kit.info != null)
        {
            parent.kit.info.NotiInitTrue();
            parent.kit.info.Init();
        }
        parent.kit.Init();
        parent.OnChange();
    }

    //等高度调整 自动高度
    public override void CtrlChangeHangEqualHeightAotuWall()
    {
        // Mirrors the column command along y, using rows, root_height and start_y.
        if (parent == null)
        {
            return;
        }
        if (curent_choose == null)
        {
            return;
        }
        if (zdy_hang_line == null)
        {
            return;
        }
        if (zdy_hang_line.Count < 2)
        {
            return;
        }
        // 选行数 1个以上 起始行2个以上
        var line1 = zdy_hang_line[0];
        var line2 = zdy_hang_line[zdy_hang_line.Count - 1];
        if (line1 == null || line2 == null)
        {
            return;
        }
        var root_height = parent.root_height;
        //选中的行的高度和 选中大行的个数
        var choose_hang_height = 0;
        // 选中的行 - 行中间2条起始线的对象记录
        var choose_hangs = new List<CustomHang>();
        for (var i = 0; i < curent_choose.Count; i++)
        {
            if (curent_choose[i] != null && curent_choose[i] is CustomHang)
            {
                var tmp = curent_choose[i] as CustomHang;
                if (tmp != null && tmp.line1 != null && tmp.line2 != null)
                {
                    var height1 = tmp.line2.y - tmp.line1.y;
                    choose_hang_height += height1;
                    choose_hangs.Add(tmp);
                }
            }
        }
        if (choose_hangs.Count == 0)
        {
            return;
        }
        //  非选的高度
        var nochoose_hang_height = 0;
        for (int i = 0; i < zdy_hang.Count; i++)
        {
            var tmp = zdy_hang[i];
            if (!choose_hangs.Contains(tmp) && tmp != null && tmp.line1 != null && tmp.line2 != null)
            {
                var height1 = tmp.line2.y - tmp.line1.y;
                nochoose_hang_height += height1;
            }
        }
        // Root height 2400, unselected rows totalling 600 and 2 selected rows gives 900 each. If
        // the unselected rows reach 2400, each selected row gets the average of the selected
        // heights.
        if (nochoose_hang_height >= root_height)
        {
            ChangeHangHeight(choose_hang_height / choose_hangs.Count);
        }
        else
        {
            ChangeHangHeight((root_height - nochoose_hang_height) / choose_hangs.Count);
        }
        // 挪动这个
        if (line1.y != 0)
        {
            // The first row line is shifted with its affected lines so it sits at parent.start_y.
            var list2 = GetYingXiangLines(line1);
            Move(line1, list2, -(line1.y - parent.start_y));
        }
        // 刷新上栏
        if (parent.kit.info != null)
        {
            parent.kit.info.NotiInitTrue();
            parent.kit.info.Init();
        }
        parent.kit.Init();
        parent.OnChange();
    }

    /// <summary>
    /// Must be paired with TakeCameraOnSaveAfter, which restores the pose stored here in old_pos
    /// and old_orthographicSize. It also sets the controller's saving flag.
    /// </summary>
    public void TakeCameraOnSaveBefore()
    {
        //* 保存参与  
        SetControllerSaveing(true);

        old_pos = camera23D.transform.position;
        old_orthographicSize = camera23D.orthographicSize;

        // The camera is centred over the wall bounds with wall y mapped to world z. It is placed
        // 10 units up, since all coordinates are divided by 1000.
        float min_x = parent.start_x;
        float max_x = parent.start_x + parent.bound.x;
        float min_y = parent.start_y;
        float max_y = parent.start_y + parent.bound.y;

        float w = (max_x - min_x);
        float h = (max_y - min_y);
        // 放缩比例
        float zoom = Mathf.Max(w, h) / 1000f * 0.6f * 1.2f;
        if (zoom == 0)
        {
            zoom = 5;
        }

        // 升起位置
        Vector3
            up_pos = new Vector3((min_x + max_x) * 0.5f, 10000, (min_y + max_y) * 0.5f) / 1000f;

        // 调整摄像机角度
        camera23D.transform.position = up_pos;
        camera23D.orthographicSize = zoom;
    }
    /// <summary>
    /// Clears the saving flag and returns the camera to the pose saved by TakeCameraOnSaveBefore;
    /// calling it without that call restores whatever those fields held.
    /// </summary>
    public void TakeCameraOnSaveAfter()
    {
        //* 保存参与
        SetControllerSaveing(false);


        camera23D.transform.position = old_pos;
        camera23D.orthographicSize = old_orthographicSize;
    }

    //* 保存 覆盖自身 保存用
    public override void Save(Action UICaptureScreenBefore, Action UICaptureScreenAfter)
    {
        // Saving needs the parent, its undo state for the current scheme config, the plane data,
        // and the kit info for the bounds; without any of these it does nothing.
        if (parent == null)
        {
            return;
        }
        if (parent.undoClass == null)
        {
            return;
        }
        if (parent.data == null)
        {
            return;
        }
        if (parent.data.data == null)
        {
            return;
        }
        if (parent.kit == null || parent.kit.info == null)
        {
            return;
        }

        // On the way in, the caller's UI step runs before the camera move; on the way back, the UI
        // step again runs first and then the camera is restored.
        Action TakeUIScreenShotTakeCameraOnSaveBefore = () =>
        {
            UICaptureScreenBefore?.Invoke();
            TakeCameraOnSaveBefore();
        };

        Action TakeUIScreenShotTakeCameraOnSaveAfter =
         () =>
         {
             UICaptureScreenAfter?.Invoke();
             TakeCameraOnSaveAfter();
         };

        // Scheme dimensions are the rounded extent of the kit info's zoom_jgg bounds, and z is 0
        // for the flat wall.
        int dimensionX = Mathf.RoundToInt(parent.kit.info.zoom_jgg_maxx - parent.kit.info.zoom_jgg_minx);
        int dimensionY = Mathf.RoundToInt(parent.kit.info.zoom_jgg_maxy - parent.kit.info.zoom_jgg_miny);
        int dimensionZ = 0;

        // The setter lambda stores the config returned by the save back into the undo state, and
        // any id changes the save reports are applied through OnChangeIDCallBack.
        UITool.SaveCustomCombinationPlaneData.SaveScheme(
            camera23D,
            parent.undoClass.Plane_fclConfig,
            parent.kit.info.zoom_jgg_list2,
            CustomCombinationBelongType.wall,
            parent.data.data,
            TakeUIScreenShotTakeCameraOnSaveBefore,
            TakeUIScreenShotTakeCameraOnSaveAfter,
            (com) => { parent.undoClass.Plane_fclConfig = com; },
            OnChangeIDCallBack,
            dimensionX, dimensionY, dimensionZ
            );
    }

    // ! 这种情况下 自身记录需要指向归属数据 归属数据的id是复制移动后的
    // ! 外墙我们不重新分配id
    public override void SaveAs(Action UICaptureScreenBefore, Action UICaptureScreenAfter)
    {
        // Unlike Save, no undo state is checked here, because no existing config is passed.
        if (parent == null)
        {
            return;
        }

        if (parent.data == null)
        {
            return;
        }
        if (parent.data.data == null)
        {
            return;
        }
        if (parent.kit == null || parent.kit.info == null)
        {
            return;
        }
        int dimensionX = Mathf.RoundToInt(parent.kit.info.zoom_jgg_maxx - parent.kit.info.zoom_jgg_minx);
        int dimensionY = Mathf.RoundToInt(parent.kit.info.zoom_jgg_maxy - parent.kit.info.zoom_jgg_miny);
        int dimensionZ = 0;

        Action TakeUIScreenShotTakeCameraOnSaveBefore = () =>
        {
            UICaptureScreenBefore?.Invoke();
            TakeCameraOnSaveBefore();
        };

        Action TakeUIScreenShotTakeCameraOnSaveAfter =
         () =>
         {
             UICaptureScreenAfter?.Invoke();
             TakeCameraOnSaveAfter();
         };

        // With a null config and a null setter, the result is not written back as the current
        // scheme; only id changes come back, through OnChangeIDCallBack.
        UITool.SaveCustomCombinationPlaneData.SaveAsScheme(
                camera23D,
                null,
                parent.kit.info.zoom_jgg_list2,
                CustomCombinationBelongType.wall,
                parent.data.data,
                TakeUIScreenShotTakeCameraOnSaveBefore,
                TakeUIScreenShotTakeCameraOnSaveAfter,
                null,
                OnChangeIDCallBack,
                dimensionX, dimensionY, dimensionZ
                );
    }

    /// <summary>
    /// Applies an id swap reported by a save to both the scene-wide record in the undo state and
    /// the wall's own plane data, so later lookups use the new id.
    /// </summary>
    private void OnChangeIDCallBack(long newid, long oldid)
    {
        if (parent == null)
        {
            return;
        }
        // 全局计数出重新读取
        if (parent.undoClass != null)
        {
            if (parent.undoClass.server_scene != null)
            {
                parent.undoClass.server_scene.ReplaceID(oldid, newid);
            }
        }
        // 数据出重新读取
        if (parent.data != null)
        {
            parent.data.data.ReplaceID(oldid, newid);
        }
    }

    // * 纯图片 不含UI截屏前
    private Vector2? TakeUIOnCaptureScreenBeforeChutu()
    {
        // Stores the camera pose in the save_capture fields for TakeUIOnCaptureScreenAfterChuTu.
        // It returns the framed width and height, or null when there is no camera.
        if (camera23D == null || camera23D.transform == null)
        {
            return null;
        }
        save_capture_camera_size = camera23D.orthographicSize;
        save_capture_camera_pos = camera23D.transform.position;


        // The frame widens the wall bounds by the label margins on each side, plus the lead margin
        // on top, so the outside dimension labels land in the image.
        float min_x = parent.start_x - parent.lable_mng.lable2d.lable_out_left_magin;
        float max_x = parent.start_x + parent.bound.x + parent.lable_mng.lable2d.lable_out_right_magin;
        float min_y = parent.start_y - parent.lable_mng.lable2d.lable_out_down_magin;
        float max_y = parent.start_y + parent.bound.y + parent.lable_mng.lable2d.lable_out_up_magin + parent.lable_mng.lable2d.lable_lead_up_magin;

        // The padding comes to 10 units for any wall size and is added once to both width and
        // height.
        int pd = Mathf.RoundToInt((Mathf.Max(max_x - min_x, max_y - min_y) * 0f)) + 10;
        float w = (max_x - min_x + pd);
        float h = (max_y - min_y + pd);

        // 屏幕宽高比
        float shang = Screen.width * 1.0f / Screen.height;

        float bibili = shang;
        if (h != 0)
        {
            bibili = w / h;
        }

        float r = h;
        // When the content is wider than the screen ratio, the height needed to show the full
        // width is used instead. A 1920 by 1080 screen (ratio 1.778) with content of 4010 by 2010
        // (ratio 1.995) gives r = 2255.6 and a size of 1.128.
        if (bibili > shang)
        {
            r = w / shang;
        }


        // 按照比率来进行扩扩容处理
        float zoom = r / 1000f * 0.5f;
        // Orthographic size is half the visible height, hence the factor 0.5; a zero result falls
        // back to 5.
        if (zoom == 0)
        {
            zoom = 5;
        }

        Vector3
            up_pos = new Vector3((min_x + max_x) * 0.5f, 10000, (min_y + max_y) * 0.5f) / 1000f;

        // 调整摄像机角度
        camera23D.transform.position = up_pos;
        camera23D.orthographicSize = zoom;
        return new Vector2(w, h);
    }
    private void TakeUIOnCaptureScreenAfterChuTu()
    {
        // The drawing flag is cleared even when there is no camera to restore.
        b_chutuing = false;
        if (camera23D == null || camera23D.transform == null)
        {
            return;
        }
        camera23D.orthographicSize = save_capture_camera_size;
        camera23D.transform.position = save_capture_camera_pos;
    }
    /// <summary>
    /// True from the start of ChuTu until the after-capture step runs.
    /// </summary>
    public bool b_chutuing { get; protected set; }
    //* 出图 ! 墙面这个不限制不让出图
    public override void ChuTu(Action UICaptureScreenBefore, Action UICaptureScreenAfter)
    {
        if (parent == null || parent.kit == null)
        {
            return;
        }
        b_chutuing = true;
        // Labels are checked before capture. The size is assigned inside the before step and read
        // later by the result handler, so the view receives the framed size, or null when there
        // was no camera.
        parent?.lable_mng?.lable2d.Check();
        Vector2? size = Vector2.zero;
        Action TakeUIScreenShotBefore = () =>
        {
            UICaptureScreenBefore?.Invoke();
            size = TakeUIOnCaptureScreenBeforeChutu();

            parent?.lable_mng?.lable2d?.TakeUIOnCaptureScreenBeforeChuTu();
        };


        Action TakeUIScreenShotAfter =
        () =>
        {
            UICaptureScreenAfter?.Invoke();
            TakeUIOnCaptureScreenAfterChuTu();
            parent?.lable_mng?.lable2d?.TakeUIOnCaptureScreenAfterChuTu();
        };

        // For the captured texture, a loading view opens first. The drawing view then gets the
        // texture, the size and the kit's drawing info, and closes the loading view once its init
        // finishes.
        parent.ChutuScreenShot(camera23D, TakeUIScreenShotBefore, TakeUIScreenShotAfter,
            (texture) =>
            {
                //* 出图-生成cad的显示view
                UIMgr.Instance.Open("LoadingView", false, null);
                UIMgr.Instance.Open("DrawCADCustomPlaneView", false,
                    (obj) =>
                    {
                        var drawInfo = parent.kit.GetCustomPlaneDrawInfo();
                        obj.GetComponent<DrawCADCustomPlaneView>().Init(texture, size, drawInfo, () =>
                            {
                                UIMgr.Instance.Close("LoadingView");
                            }, null);
                    }
                );
            }
        );

    }

    //* 填充UV
    public override void CtrlFillUV()
    {
        // Needs an active controller, a kit and at least one plane mesh from the selection; the
        // meshes get filled UV info and the parent is notified.
        if (!b_active) return;
        if (parent == null)
        {
            return;
        }
        if (parent.kit == null)
        {
            return;
        }
        var planes = ChooseToPlaneMesh();
        if (planes == null || planes.Count == 0)
        {
            return;
        }
        parent.kit.FillUVInfo(planes);
        parent.OnChange();
    }
    public override void CtrlUnFillUV()
    {
        // Same guards as CtrlFillUV, but the selected meshes are reset to default UV info.
        if (!b_active) return;
        if (parent == null)
        {
            return;
        }
        if (parent.kit == null)
        {
            return;
        }
        var planes = ChooseToPlaneMesh();
        if (planes == null || planes.Count == 0)
        {
            return;
        }
        parent.kit.DefaultUVInfo(planes);
        parent.OnChange();
    }
    //* 通款
    public override void CtrlTongKuan()
    {
        if (!b_active) return;
        if (parent == null)
        {
            return;
        }
        if (parent.kit == null)
        {
            return;
        }
        if (curent_choose == null)
        {
            return;
        }
        if (curent_choose.Count == 0)
        {
            return;
        }
        var curent_one = curent_choose[0];
        // The first selected object picks the mode. Both modes need at least two targets: one as
        // the source and the rest to change.
        if (curent_one is CustomArea2D)
        {
            // 自定义区域
            var meshs = ChooseToListMesh<CustomPlaneMesh>();
            if (meshs == null || meshs.Count < 2)
            {
                return;
            }
            // Selected areas are handed to the kit as one group.
            parent.kit.TongKuan(meshs);
            parent.OnChange();
        }
        else if (curent_one is CustomSubPlane2D)
        {
            var objs = ChooseToListObj<CustomSubPlane2D>();
            if (objs == null || objs.Count < 2)
            {
                return;
            }
            var obj0 = objs[0];
            if (obj0 == null || obj0.data == null)
            {
                return;
            }
            // Only a CPlaneSub source works. Its data is copied by Replace into every other
            // selected sub plane, and the kit is then rebuilt.
            var data = obj0.data as CPlaneSub;
            if (data == null)
            {
                return;
            }
            for (int i = 1; i < objs.Count; i++)
            {
                if (objs[i] != null)
                {
                    objs[i].Replace(data);
                }
            }
            UpdateKit();
        }
    }

    //* 框选
    public override void CtrlKuangXuan()
    {
        // The selection is reported right after entering box mode, so listeners see the state at
        // the switch.
        SetState(Custom2DState.kuangxuan);
        // 回调操作
        OnActionChooseObj?.Invoke(curent_choose);
    }
    // * 取消操作
    public override void CtrlCancel()
    {
        // Cancelling passes null to AddCurentChoose.
        AddCurentChoose(null);
    }
    //* 抠图
    public override void CtrlTiQu(Action UICaptureScreenBefore, Action UICaptureScreenAfter)
    {
        if (!b_active) return;
        if (parent == null)
        {
            return;
        }
        if (parent.kit == null)
        {
            return;
        }
        var meshs = ChooseToListMesh<CustomPlaneMesh>();
        // Extracting the root mesh alone would capture the whole wall, so that case is refused.
        if (meshs.Count == 1 && meshs[0] == parent.kit.root)
        {
            return;
        }
        var meshs2 = new List<CustomPlaneMesh>();
        // The target set is every cut or closed area that is either selected or whose outline lies
        // inside a selected mesh's outline with tolerance 1. Cut areas come first, then closed
        // areas.
        for (int i = 0; i < parent.kit.zdys_cut.Count; i++)
        {
            if (parent.kit.zdys_cut[i] == null)
            {
                continue;
            }

            //! 优先于外面的判定
            if (meshs.Contains(parent.kit.zdys_cut[i]))
            {
                meshs2.Add(parent.kit.zdys_cut[i]);
                continue;
            }
            bool b_in = false;
            for (int j = 0; j < meshs.Count; j++)
            {
                if (meshs[j] == null)
                {
                    continue;
                }

                // 检查这个对象是否是被框在里面的
                if (!GeometryHelper.CheckInPolygon(meshs[j].template_outs, parent.kit.zdys_cut[i].template_outs, 1f))
                {
                    continue;
                }
                b_in = true;
                break;
            }
            if (!b_in)
            {
                continue;
            }
            meshs2.Add(parent.kit.zdys_cut[i]);
        }
        for (int i = 0; i < parent.kit.zdys_close.Count; i++)
        {
            if (parent.kit.zdys_close[i] == null)
            {
                continue;
            }
            // 优先于外面的判定
            if (meshs.Contains(parent.kit.zdys_close[i]))
            {
                meshs2.Add(parent.kit.zdys_close[i]);
                continue;
            }

            bool b_in = false;
            for (int j = 0; j < meshs.Count; j++)
            {
                if (meshs[j] == null)
                {
                    continue;
                }

                // 检查这个对象是否是被框在里面的
                if (!GeometryHelper.CheckInPolygon(meshs[j].template_outs, parent.kit.zdys_close[i].template_outs, 1f))
                {
                    continue;
                }
                b_in = true;
                break;
            }
            if (!b_in)
            {
                continue;
            }
            meshs2.Add(parent.kit.zdys_close[i]);
        }
        meshs = meshs2;
        // The union of all target outlines gives a bounding box. Its corners, in the order lower
        // left, upper left, upper right, lower right, form the guide rectangle and set the scheme
        // dimensions.
        var outs = new List<Vector2>();
        for (int i = 0; i < meshs.Count; i++)
        {
            var mesh = meshs[i];
            if (mesh == null)
            {
                continue;
            }
            outs.AddRange(mesh.template_outs);
        }
        float min_x = GeometryHelper.GetMinX(outs);
        float max_x = GeometryHelper.GetMaxX(outs);
        float min_y = GeometryHelper.GetMinY(outs);
        float max_y = GeometryHelper.GetMaxY(outs);

        List<Vector2> guide = new List<Vector2>()
        {
                new Vector2(min_x,min_y),
                new Vector2(min_x,max_y),
                new Vector2(max_x,max_y),
                new Vector2(max_x,min_y)
        };


        // Before capture, the camera is framed to the box and the root mesh is hidden. Every cut
        // and closed area outside the target set is hidden, and every line is hidden unless its
        // left or right info belongs to a target mesh.
        Action TakeUIScreenShotBefore = () =>
        {
            UICaptureScreenBefore?.Invoke();
            TakeUIOnCaptureScreenBeforeSub(min_x, max_x, min_y, max_y);

            parent.kit.root.gameObject.SetActive(false);
            for (int i = 0; i < parent.kit.zdys_cut.Count; i++)
            {
                if (parent.kit.zdys_cut[i] == null)
                {
                    continue;
                }
                bool bp = false;
                for (int j = 0; j < meshs.Count; j++)
                {
                    if (meshs[j] == null)
                    {
                        continue;
                    }
                    if (meshs[j] != parent.kit.zdys_cut[i])
                    {
                        continue;
                    }
                    bp = true;
                }
                if (bp)
                {
                    continue;
                }
                parent.kit.zdys_cut[i].gameObject.SetActive(false);
            }
            for (int i = 0; i < parent.kit.zdys_close.Count; i++)
            {
                if (parent.kit.zdys_close[i] == null)
                {
                    continue;
                }
                bool bp = false;
                for (int j = 0; j < meshs.Count; j++)
                {
                    if (meshs[j] == null)
                    {
                        continue;
                    }
                    if (meshs[j] != parent.kit.zdys_close[i])
                    {
                        continue;
                    }
                    bp = true;
                }
                if (bp)
                {
                    continue;
                }
                parent.kit.zdys_close[i].gameObject.SetActive(false);


            }
            // 线条
            for (int i = 0; i < parent.kit.lines.Count; i++)
            {
                var line = parent.kit.lines[i];
                if (line == null)
                {
                    continue;
                }
                // A line without info is skipped and stays visible.
                if (line.info == null)
                {
                    continue;
                }
                // 遍历选择的制成部分 看其是否是mesh上的线
                // 是的 就显示 不是就隐藏
                bool bp = false;
                for (int j = 0; j < meshs.Count; j++)
                {
                    if (meshs[j] == null)
                    {
                        continue;
                    }
                    // 左右线
                    if (line.info.left != null)
                    {
                        if (meshs[j].infobase == line.info.left)
                        {
                            bp = true;
                            break;
                        }
                    }
                    if (line.info.right != null)
                    {
                        if (meshs[j].infobase == line.info.right)
                        {
                            bp = true;
                            break;
                        }
                    }
                }
                if (bp)
                {
                    continue;
                }
                line.gameObject.SetActive(false);
            }
        };
        // After capture, the root, every area and every line are set active, whatever state they
        // were in before the capture.
        Action TakeUIScreenShotAfter =
         () =>
         {
             UICaptureScreenAfter?.Invoke();
             TakeUIOnCaptureScreenAfterSub();

             parent.kit.root.gameObject.SetActive(true);
             for (int i = 0; i < parent.kit.zdys_cut.Count; i++)
             {
                 if (parent.kit.zdys_cut[i] == null)
                 {
                     continue;
                 }
                 parent.kit.zdys_cut[i].gameObject.SetActive(true);
             }
             for (int i = 0; i < parent.kit.zdys_close.Count; i++)
             {
                 if (parent.kit.zdys_close[i] == null)
                 {
                     continue;
                 }
                 parent.kit.zdys_close[i].gameObject.SetActive(true);
             }
             for (int i = 0; i < parent.kit.lines.Count; i++)
             {
                 var line = parent.kit.lines[i];
                 if (line == null)
                 {
                     continue;
                 }
                 line.gameObject.SetActive(true);
             }
         };
        int dimensionX = Mathf.RoundToInt(max_x - min_x);
        int dimensionY = Mathf.RoundToInt(max_y - min_y);
        int dimensionZ = 0;

        // 用户信息平面对象等取默认的
        CPlane user_plane = new CPlane();
        // The extracted plane copies the wall's mb and custom light, then takes the data of the
        // target cut areas and, further down, the target closed areas.
        user_plane.mb = parent.data.data.mb;
        user_plane.SetCustomLight(parent.data.data.GetCustomLight());
        for (int i = 0; i < meshs.Count; i++)
        {
            if (meshs[i] == null)
            {
                continue;
            }
            if (meshs[i].database == null)
            {
                continue;
            }
            var data = meshs[i].database as CPlaneCustomCutArea;
            if (data != null)
            {
                user_plane.customs.Add(data);
            }
        }
        // 所有的返回cut线 制作
        for (int i = 0; i < parent.data.data.ls.Count; i++)
        {
            // An ls entry is kept only if its cut_line_id equals the line_id of some line of an
            // included cut area, so cut lines of areas left out are dropped.
            bool pp = false;
            var item = parent.data.data.ls[i];
            if (item == null)
            {
                continue;
            }
            for (int j = 0; j < user_plane.customs.Count; j++)
            {
                if (user_plane.customs[j] == null)
                {
                    continue;
                }
                for (int k = 0; k < user_plane.customs[j].lines.Count; k++)
                {
                    if (user_plane.customs[j].lines[k] == null)
                    {
                        continue;
                    }
                    if (user_plane.customs[j].lines[k].line_id != item.cut_line_id)
                    {
                        continue;
                    }
                    pp = true;
                    break;
                }
                if (pp)
                {
                    break;
                }
            }
            if (!pp)
            {
                continue;
            }
            user_plane.ls.Add(item);
        }
        for (int i = 0; i < meshs.Count; i++)
        {
            if (meshs[i] == null)
            {
                continue;
            }
            if (meshs[i].database == null)
            {
                continue;
            }
            var data = meshs[i].database as CPlaneCustomCloseLineArea;
            if (data != null)
            {
                user_plane.close.Add(data);
            }
        }
        // Saved as a new scheme with the guide rectangle as its outline; ids are reconciled
        // through the same callback as a full save.
        UITool.SaveCustomCombinationPlaneDataSub.SaveAsScheme(
                camera23D,
                null,
                guide,
                CustomCombinationBelongType.wall,
                user_plane,
                TakeUIScreenShotBefore,
                TakeUIScreenShotAfter,
                null,
                OnChangeIDCallBack,
                dimensionX, dimensionY, dimensionZ
                );
    }
    /// <summary>
    /// 联动的线: grows ls with every cut line whose end touches (within 1 mm) a line already in it,
    /// until no more join, as SpellPlateMng.FindLinesXL does for spell plates.
    /// </summary>
    private void GetLinesXL(ref List<DrawObj2Dnew> ls)
    {
        if (ls == null || zdy_lines == null)
        {
            return;
        }
        // Repeats full passes until one adds nothing. The loop ends because each addition grows ls
        // and lines already in ls are skipped.
        bool added = true;
        while (added)
        {
            added = false;
            for (int i = 0; i < zdy_lines.Count; i++)
            {
                LineOpen l = GetLineXL(zdy_lines[i]);
                if (l == null || ls.Contains(zdy_lines[i]))
                {
                    continue;
                }
                for (int j = 0; j < ls.Count; j++)
                {
                    // Entries of ls that are not CustomLine2D, or that lack a template line, are
                    // ignored as anchors.
                    LineOpen item = GetLineXL(ls[j] as CustomLine2D);
                    if (item == null)
                    {
                        continue;
                    }
                    // Lines added earlier in a pass are tested against later ones in the same
                    // pass, so a chain A-B-C can be completed in one pass when B comes before C in
                    // zdy_lines.
                    if (GeometryHelper.CheckEqual(l.start, item.start, 1f) || GeometryHelper.CheckEqual(l.start, item.end, 1f) ||
                        GeometryHelper.CheckEqual(l.end, item.start, 1f) || GeometryHelper.CheckEqual(l.end, item.end, 1f))
                    {
                        ls.Add(zdy_lines[i]);
                        added = true;
                        break;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Reads the template line from the line's manager info, or returns null when any link in that
    /// chain is missing.
    /// </summary>
    private static LineOpen GetLineXL(CustomLine2D line)
    {
        if (line == null || line.mng == null || line.mng.info == null)
        {
            return null;
        }
        return line.mng.info.template_line;
    }
}
