/*
 * Shows YJX and TJX checkboxes for a selected 3D mesh group and applies them to the wall, prism,
 * ceiling and ground managers behind it. Show records the parent chooser and the MeshObj3D. InitUI
 * then resolves the meshes to managers, collects the rooms they belong to, decides which rows
 * apply, and sets each checkbox to none, partial or all. A click pushes the new state to the
 * relevant managers, rebuilds each collected room's YJX or TJX mesh, and runs ActionOnChangeYJX or
 * ActionOnChangeTJX. Owners assign those callbacks directly; Hide and OnDestroy clear them.
 */
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// 选中的墙面信息
/// </summary>
public class UIHouseSceneChooseWallPlaneInfo3D : UIChooseInfoBase
{

    /// <summary>
    /// 原矩形复选框的状态改变回调
    /// </summary>
    public System.Action ActionOnChangeYJX;
    /// <summary>
    /// 踢脚线按钮的状态改变回调
    /// </summary>
    public System.Action ActionOnChangeTJX;
    /// <summary>
    /// Hidden together with this panel when nothing in the selection can carry YJX or TJX.
    /// </summary>
    UIHouseSceneChooseInfo uiparent;
    [SerializeField]
    private CanvasGroup canvasGroup;
    /// <summary>
    /// 原矩形选择框
    /// </summary>
    [SerializeField]
    private UICheckBox checkbox_yjx;
    /// <summary>
    /// 踢脚线选择框
    /// </summary>
    [SerializeField]
    private UICheckBox checkbox_tjx;

    /// <summary>
    /// The selected 3D object. GetMng walks its meshs list to find managers.
    /// </summary>
    private DrawObjs.MeshObj3D data;
    /// <summary>
    /// 墙体集合
    /// </summary>
    private List<WallPlaneMng> wall;
    /// <summary>
    /// 地面集合
    /// </summary>
    private List<GroundPlaneMng> ground;
    /// <summary>
    /// 天面集合
    /// </summary>
    private List<CeilingPlaneMng> ceiling;
    /// <summary>
    /// 棱柱集合
    /// </summary>
    private List<StraightPrismLineMng> straight_prisms;
    /// <summary>
    /// 房间集合
    /// </summary>
    private List<RoomMng> room;
    /// <summary>
    /// 是否显示原矩形
    /// </summary>
    private bool show_yjx = true;
    /// <summary>
    /// 是否显示踢脚线
    /// </summary>
    private bool show_tjx = true;

    /// <summary>
    /// Drops both callbacks so this panel no longer holds the owner's handlers.
    /// </summary>
    private void OnDestroy()
    {
        ActionOnChangeYJX = null;
        ActionOnChangeTJX = null;
    }

    void Awake()
    {

        InitEvent();
    }

    public void Hide()
    {
        canvasGroup.alpha = 0;
        canvasGroup.blocksRaycasts = false;
        ActionOnChangeYJX = null;
        ActionOnChangeTJX = null;
    }

    private void Show()
    {
        canvasGroup.alpha = 1;
        canvasGroup.blocksRaycasts = true;
    }


    /// <summary>
    /// Show takes no callbacks. The two Action fields keep whatever the owner assigned, and Hide
    /// clears them, so they need assigning again after a hide for clicks to be reported.
    /// </summary>
    public void Show(DrawObjs.MeshObj3D _data, UIHouseSceneChooseInfo uiparent)
    {
        this.uiparent = uiparent;
        Show();
        data = _data;

        InitUI();
    }

    /// <summary>
    /// 初始化界面
    /// </summary>
    private void InitUI()
    {
        // GetMng always returns a new, deduplicated list, even when data is null, so the Count
        // checks below can run on each list.
        wall = GetMng<WallPlaneMng>();
        ground = GetMng<GroundPlaneMng>();
        ceiling = GetMng<CeilingPlaneMng>();
        straight_prisms = GetMng<StraightPrismLineMng>();
        //有墙体，天面，棱柱才显示原矩形，否则隐藏
        room = new List<RoomMng>();
        // Rooms are gathered without duplicates: walls report theirs through FindBelongRoomMng,
        // while ground and ceiling report theirs through belong_.
        if (wall != null)
        {
            for (int i = 0; i < wall.Count; i++)
            {
                if (wall[i] == null)
                {
                    continue;
                }
                var room1 = wall[i].FindBelongRoomMng();
                if (room1 == null)
                {
                    continue;
                }

                if (!room.Contains(room1))
                {
                    room.Add(room1);
                }
            }
        }
        if (ground != null)
        {

            for (int i = 0; i < ground.Count; i++)
            {
                if (ground[i] == null)
                {
                    continue;
                }
                var room1 = ground[i].belong_;
                if (room1 == null)
                {
                    continue;
                }

                if (!room.Contains(room1))
                {
                    room.Add(room1);
                }
            }
        }
        if (ceiling != null)
        {

            for (int i = 0; i < ceiling.Count; i++)
            {
                if (ceiling[i] == null)
                {
                    continue;
                }
                var room1 = ceiling[i].belong_;
                if (room1 == null)
                {
                    continue;
                }

                if (!room.Contains(room1))
                {
                    room.Add(room1);
                }
            }
        }
        if (straight_prisms != null)
        {
            // A prism reaches rooms through belong_.belong_.rooms. The break after the inner loop
            // ends the outer loop at the first prism that reaches a non-null rooms list, so prisms
            // after it add no rooms.
            for (int i = 0; i < straight_prisms.Count; i++)
            {
                if (straight_prisms[i] == null)
                {
                    continue;
                }
                if (straight_prisms[i].belong_ == null)
                {
                    continue;
                }
                if (straight_prisms[i].belong_.belong_ == null)
                {
                    continue;
                }
                if (straight_prisms[i].belong_.belong_.rooms == null)
                {
                    continue;
                }
                for (int j = 0; j < straight_prisms[i].belong_.belong_.rooms.Count; j++)
                {
                    var room1 = straight_prisms[i].belong_.belong_.rooms[j];
                    if (room1 == null)
                    {
                        continue;
                    }
                    if (!room.Contains(room1))
                    {
                        room.Add(room1);
                    }
                }
                break;
            }
        }

        show_yjx = true;
        show_tjx = true;

        // YJX applies when there is at least one room and at least one wall, prism or ceiling. TJX
        // works the same way with ground in place of ceiling, so a selection holding only a floor
        // and its room keeps TJX and drops YJX.
        if ((wall.Count == 0 && straight_prisms.Count == 0 && ceiling.Count == 0) || room.Count == 0)
        {
            show_yjx = false;
        }

        if ((wall.Count == 0 && straight_prisms.Count == 0 && ground.Count == 0) || room.Count == 0)
        {
            show_tjx = false;
        }
        // With neither row applicable, the panel hides itself and the parent, and skips the
        // checkbox setup.
        if (!show_yjx && !show_tjx)
        {
            Hide();
            uiparent.Hide();
            return;
        }

        InitUICheckBoxYJX();
        InitUICheckBoxTJX();
        InitSize();
    }

    /// <summary>
    /// 原矩形复选框初始化
    /// </summary>
    private void InitUICheckBoxYJX()
    {
        // The checkbox's parent GameObject is toggled, not the checkbox itself.
        if (!show_yjx)
        {
            checkbox_yjx.transform.parent.gameObject.SetActive(false);
            return;


        }
        checkbox_yjx.transform.parent.gameObject.SetActive(true);
        var haveYJX = false;//是否需要添加原矩形
        var noYJX = false;//是否不需要添加原矩形
        // haveYJX and noYJX record whether any manager has or lacks YJX. Each loop stops once both
        // are true; later loops still run but can only set flags, never clear them.
        if (wall != null)
        {
            for (int i = 0; i < wall.Count; i++)
            {
                var item = wall[i];

                if (item == null)
                {
                    continue;
                }

                if (item.CheckHaveYJX())
                {
                    haveYJX = true;
                }
                else
                {
                    noYJX = true;
                }

                if (haveYJX && noYJX)
                {
                    break;
                }
            }
        }


        if (straight_prisms != null)
        {
            for (int i = 0; i < straight_prisms.Count; i++)
            {
                var item = straight_prisms[i];

                if (item == null)
                {
                    continue;
                }

                if (item.CheckHaveYJX())
                {
                    haveYJX = true;
                }
                else
                {
                    noYJX = true;
                }

                if (haveYJX && noYJX)
                {
                    break;
                }
            }
        }

        if (ceiling != null)
        {
            for (int i = 0; i < ceiling.Count; i++)
            {
                var item = ceiling[i];

                if (item == null)
                {
                    continue;
                }

                // Ceilings answer with an int: 0 lacks, 1 has, 2 sets both flags. Any other value
                // leaves the flags unchanged.
                var state = item.CheckHaveYJX();
                if (state == 0)
                {
                    noYJX = true;
                }
                else if (state == 1)
                {
                    haveYJX = true;
                }
                else if (state == 2)
                {
                    haveYJX = true;
                    noYJX = true;
                }

                if (haveYJX && noYJX)
                {
                    break;
                }
            }
        }
        // Both flags true gives partial. No manager having YJX gives uncheck, which also covers
        // every list being empty; otherwise the result is selected. For example, two walls with
        // YJX and a ceiling returning 0 give partial.
        CheckBoxType haveYJXType = CheckBoxType.uncheck;
        if (haveYJX && noYJX)
        {
            haveYJXType = CheckBoxType.Part_of_the_selected;
        }
        else if (!haveYJX)
        {
            haveYJXType = CheckBoxType.uncheck;
        }
        else
        {
            haveYJXType = CheckBoxType.selected;
        }
        checkbox_yjx.SetState(haveYJXType);
    }

    /// <summary>
    /// 踢脚线复选框初始化
    /// </summary>
    private void InitUICheckBoxTJX()
    {
        if (!show_tjx)
        {
            checkbox_tjx.transform.parent.gameObject.SetActive(false);
            return;

        }
        // Same aggregation as InitUICheckBoxYJX, run over walls, prisms and ground with
        // CheckHaveTJX. The locals keep their YJX names but track TJX.
        checkbox_tjx.transform.parent.gameObject.SetActive(true);
        var haveYJX = false;//是否需要添加踢脚线
        var noYJX = false;//是否不需要添加踢脚线
        if (wall != null)
        {
            for (int i = 0; i < wall.Count; i++)
            {
                var item = wall[i];

                if (item == null)
                {
                    continue;
                }

                if (item.CheckHaveTJX())
                {
                    haveYJX = true;
                }
                else
                {
                    noYJX = true;
                }

                if (haveYJX && noYJX)
                {
                    break;
                }
            }
        }


        if (straight_prisms != null)
        {
            for (int i = 0; i < straight_prisms.Count; i++)
            {
                var item = straight_prisms[i];

                if (item == null)
                {
                    continue;
                }

                if (item.CheckHaveTJX())
                {
                    haveYJX = true;
                }
                else
                {
                    noYJX = true;
                }

                if (haveYJX && noYJX)
                {
                    break;
                }
            }
        }

        if (ground != null)
        {
            for (int i = 0; i < ground.Count; i++)
            {
                var item = ground[i];

                if (item == null)
                {
                    continue;
                }

                // Ground managers answer with the same 0, 1 or 2 scheme as ceilings do for YJX.
                var state = item.CheckHaveTJX();
                if (state == 0)
                {
                    noYJX = true;
                }
                else if (state == 1)
                {
                    haveYJX = true;
                }
                else if (state == 2)
                {
                    haveYJX = true;
                    noYJX = true;
                }

                if (haveYJX && noYJX)
                {
                    break;
                }
            }
        }
        CheckBoxType haveYJXType = CheckBoxType.uncheck;
        if (haveYJX && noYJX)
        {
            haveYJXType = CheckBoxType.Part_of_the_selected;
        }
        else if (!haveYJX)
        {
            haveYJXType = CheckBoxType.uncheck;
        }
        else
        {
            haveYJXType = CheckBoxType.selected;
        }
        checkbox_tjx.SetState(haveYJXType);
    }

    private void InitEvent()
    {

        // Bound once, from Awake. The handlers act on the lists filled by the latest InitUI.
        checkbox_yjx.btn.onClick.AddListener(OnClcikYJX);
        checkbox_tjx.btn.onClick.AddListener(OnClcikTJX);


    }
    private void OnClcikYJX()
    {

        // After Click, the checkbox's own state decides the request. Every wall, prism and ceiling
        // manager receives the same bool: true only when the state is selected.
        checkbox_yjx.Click();
        var haveYJX = checkbox_yjx.type == CheckBoxType.selected;//是否需要添加原矩形
        if (wall != null)
        {
            for (int i = 0; i < wall.Count; i++)
            {
                var item = wall[i];

                if (item == null)
                {
                    continue;
                }


                item.CtrlHaveYJX(haveYJX);

            }
        }


        if (straight_prisms != null)
        {
            for (int i = 0; i < straight_prisms.Count; i++)
            {
                var item = straight_prisms[i];

                if (item == null)
                {
                    continue;
                }

                item.CtrlHaveYJX(haveYJX);
            }
        }

        if (ceiling != null)
        {
            for (int i = 0; i < ceiling.Count; i++)
            {
                var item = ceiling[i];

                if (item == null)
                {
                    continue;
                }

                item.CtrlHaveYJX(haveYJX);
            }
        }

        //更新原矩形
        for (int i = 0; i < room.Count; i++)
        {
            // Runs after every manager has its new setting. Each collected room's YJX mesh is
            // flagged with NotiUpdateTrue, its info is flagged with NotiInitTrue and
            // re-initialised, and then the mesh's own Init runs.
            var item = room[i];
            if (item == null)
            {
                continue;
            }
            if (item.yjxmesh == null)
            {
                continue;
            }
            item.yjxmesh.NotiUpdateTrue();
            if (item.yjxmesh.info != null)
            {
                item.yjxmesh.info.NotiInitTrue();
                item.yjxmesh.info.Init();
            }

            item.yjxmesh.Init();

        }

        // The callback fires only after all managers are updated and every room mesh has been
        // re-initialised.
        if (ActionOnChangeYJX != null)
        {
            ActionOnChangeYJX();
        }
    }
    private void OnClcikTJX()
    {
        // Mirrors OnClcikYJX for TJX. Walls, prisms and ground get CtrlHaveTJX, then each room's
        // tjxmesh goes through the same flag-and-Init sequence.
        checkbox_tjx.Click();
        var haveYJX = checkbox_tjx.type == CheckBoxType.selected;//是否需要添加踢脚线
        if (wall != null)
        {
            for (int i = 0; i < wall.Count; i++)
            {
                var item = wall[i];

                if (item == null)
                {
                    continue;
                }

                item.CtrlHaveTJX(haveYJX);

            }
        }

        if (straight_prisms != null)
        {
            for (int i = 0; i < straight_prisms.Count; i++)
            {
                var item = straight_prisms[i];

                if (item == null)
                {
                    continue;
                }

                item.CtrlHaveTJX(haveYJX);

            }
        }

        if (ground != null)
        {
            for (int i = 0; i < ground.Count; i++)
            {
                var item = ground[i];

                if (item == null)
                {
                    continue;
                }
                item.CtrlHaveTJX(haveYJX);
            }
        }


        //更新踢脚线
        for (int i = 0; i < room.Count; i++)
        {
            var item = room[i];
            if (item == null)
            {
                continue;
            }
            if (item.tjxmesh == null)
            {
                continue;
            }
            item.tjxmesh.NotiUpdateTrue();
            if (item.tjxmesh.info != null)
            {
                item.tjxmesh.info.NotiInitTrue();
                item.tjxmesh.info.Init();
            }

            item.tjxmesh.Init();

        }
        if (ActionOnChangeTJX != null)
        {
            ActionOnChangeTJX();
        }
    }





    /// <summary>
    /// 根据类型找物体对应的mng
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    private List<T> GetMng<T>() where T : HouseComBase
    {
        // Walks data.meshs and takes the T that GetMngByParents returns for each mesh. Null
        // meshes, missing managers and repeats are skipped, so several meshes of one manager yield
        // a single entry; a null data gives an empty list.
        List<T> res = new List<T>();
        if (data == null)
        {
            return res;
        }
        for (int i = 0; i < data.meshs.Count; i++)
        {
            var MeshObj3D = data.meshs[i];
            if (MeshObj3D == null)
            {

                continue;
            }
            T mng = MeshObj3D.GetMngByParents<T>();

            if (mng == null)
            {
                continue;
            }
            if (res.Contains(mng))
            {
                continue;
            }
            res.Add(mng);
        }
        return res;
    }


    /// <summary>
    /// 获取具有指定高度范围的棱柱
    /// </summary>
    /// <param name="minh"></param>
    /// <param name="maxh"></param>
    /// <returns></returns>
    private List<StraightPrismLineMng> GetMng(float minh, float maxh)
    {
        // Keeps prisms whose span from start_high to start_high + high overlaps minh..maxh, with
        // both bounds inclusive. With start_high 100 and high 50, range 120..200 keeps the prism,
        // while range 160..200 drops it because 150 < 160.
        List<StraightPrismLineMng> res = new List<StraightPrismLineMng>();
        if (data == null)
        {
            return res;

        }
        for (int i = 0; i < data.meshs.Count; i++)
        {
            var MeshObj3D = data.meshs[i];
            if (MeshObj3D == null)
            {

                continue;
            }
            StraightPrismLineMng mng = MeshObj3D.GetMngByParents<StraightPrismLineMng>();

            if (mng == null)
            {
                continue;
            }
            if (res.Contains(mng))
            {
                continue;
            }
            // A prism without belong_, infobase or database is skipped rather than treated as
            // overlapping.
            if (mng.belong_ == null)
            {
                continue;
            }
            if (mng.belong_.infobase == null)
            {
                continue;
            }
            if (mng.belong_.infobase.database == null)
            {
                continue;
            }
            if (mng.belong_.infobase.database.start_high > maxh)
            {
                continue;
            }
            if (mng.belong_.infobase.database.start_high + mng.belong_.infobase.database.high < minh)
            {
                continue;
            }
            res.Add(mng);
        }
        return res;
    }



}
