/*
 * Decides what the house editor's floor view shows: wall bodies and their end repair pieces,
 * ceilings, rooms, straight prism kinds, cabinet models, and door, window and bay window models;
 * it also cuts model footprints out of room ground planes. RefreshShowObjs runs every toggle in
 * turn. Each toggle stores its flag on the controller before applying it, so a later refresh
 * reapplies the same choice. Most checks first split managers into target and non-target lists
 * with FindAloneMng or FindAloneModel, writing into shared temp fields, so each method reads those
 * lists right after filling them and the next call overwrites them. Height tests compare the
 * camera y, multiplied by 1000, against the layer's start height and height.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;
using GLDraw;
using Data;
using Data.Common;
using System.Linq;
using Unity.Mathematics;
using LitJson;
using Data.House.Client;

public partial class HouseEditorControlMng : EditorControlMng
{
    /// <summary>
    /// 刷新显示物品可见性
    /// </summary>
    protected override void RefreshShowObjs()
    {
        // Each of these calls refills the shared temp lists, so none of them may rely on what an
        // earlier one left there.
        this.FunOnChangeShowOutWall(this.b_show_out_wall);

        this.CheckRoomsShow();

        this.CheckStraightPrismShow();

        //模型柜
        FunOnChangeShowOtherModels(b_show_other_models);

        //地子柜
        FunOnChangeShowDZGModel(b_show_dzg_models);

        //门窗、飘窗
        FunOnOnChangeShowPCModel(b_show_dw_pc_models);
    }

    /// <summary>
    /// 切换墙体显示
    /// </summary>
    public override void FunOnChangeShowOutWall(bool b)
    {
        // Stored before the state check so RefreshShowObjs can reapply it later; outside floor
        // state nothing else changes.
        this.b_show_out_wall = b;
        if (this.state != EditorState.floor) return;
        this.CheckWallShowAndRepairShow(b);
        this.CheckCeilingShow();
    }

    /// <summary>
    /// 切换顶显示
    /// </summary>
    private void CheckCeilingShow()
    {
        if (this.mng == null) return;
        if (this.mng.GetRooms() == null) return;
        int _startHeight = this.mng.GetLayerStartHeight();
        int _Height = this.mng.GetLayerHeight();
        // Camera height times 1000 is compared with the layer values; e.g. start 3000, height 2800
        // and camera y 4.5 give 4500 < 5800, so ceilings show, while y 7.0 gives 7000 and hides
        // them.
        float y = this.camera23D.transform.position.y * 1000f;

        // Rooms are split using the alone room indexes; with no alone data, null is passed as the
        // index list.
        FindAloneMng<CRoom, NewRoomMng>(this.data.alone == null ? null : this.data.alone.rooms_indexs, this.data.house.rooms, this.mng.GetRooms(), ref this.temp_target_mng, ref this.temp_no_target_mng, true);

        for (int i = 0; i < this.temp_target_mng.Count; i++)
        {
            NewRoomMng room = this.temp_target_mng[i] as NewRoomMng;
            if (room == null) continue;
            NewCeilingPlaneMng mng = room.GetCeilingPlaneMng();
            if (mng == null) continue;
            mng.HideShowMesh(y < _startHeight + _Height);
        }

        // Rooms outside the target set never show a ceiling, whatever the camera height.
        for (int i = 0; i < this.temp_no_target_mng.Count; i++)
        {
            NewRoomMng room = this.temp_no_target_mng[i] as NewRoomMng;
            if (room == null) continue;
            NewCeilingPlaneMng mng = room.GetCeilingPlaneMng();
            if (mng == null) continue;
            mng.HideShowMesh(false);
        }
    }

    /// <summary>
    /// 获取指定点，的连續的墙体列表（用于分离外围墙体）
    /// </summary>
    /// <param name="cur"></param>
    private void GetOutWalls(List<NewWallMng> list, Vector2 cur, string s_min_x, string s_max_x, string s_min_z, string s_max_z, ref List<NewWallMng> last, ref bool b_minz)
    {
        // Walks one chain of walls from cur, recursing from wall end to wall end; last collects
        // every visited wall and doubles as the visited set, so no wall is followed twice.
        if (list == null) return;
        //找指定点上的墙
        Dictionary<NewWallMng, bool> _walls = this.mng.FindWallsIsStartByPoint(cur);
        // Points with one wall or none end the walk, so the chain only passes through junctions.
        if (_walls == null || _walls.Count <= 1) return;

        int x = Mathf.RoundToInt(cur.x);
        int z = Mathf.RoundToInt(cur.y);
        // Points are keyed as rounded x and z joined by an underscore, e.g. (3999.6, 0.2) becomes
        // "4000_0"; reaching the rightmost point ends the walk.
        if (x + "_" + z == s_max_x) return;


        foreach (KeyValuePair<NewWallMng, bool> kvp in _walls)
        {
            NewWallMng wall = kvp.Key;
            if (wall == null) continue;
            // Only walls of the candidate outer group are followed.
            if (!list.Contains(wall)) continue;
            if (last.Contains(wall)) continue;

            last.Add(wall);

            Vector2 next = Vector2.zero;
            // A true value continues the walk at the wall's end and false at its start.
            if (kvp.Value)
            {
                next = wall.GetWallLineEnd();
            }
            else
            {
                next = wall.GetWallLineStart();
            }

            int x1 = Mathf.RoundToInt(next.x);
            int z1 = Mathf.RoundToInt(next.y);
            string tag = x1 + "_" + z1;
            // Passing the point nearest the camera marks this chain as the near side, which the
            // caller uses to choose which side to hide.
            if (tag == s_min_z)
            {
                b_minz = true;
            }

            if (tag != s_max_x) this.GetOutWalls(list, next, s_min_x, s_max_x, s_min_z, s_max_z, ref last, ref b_minz);

            // Only the first unvisited candidate wall at a point is followed, so the result is a
            // single path rather than a branching set.
            break;
        }
    }

    /// <summary>
    /// 墙体显示切换
    /// </summary>
    /// <param name="b_show_out_wall"></param>
    private void CheckWallShowAndRepairShow(bool b_show_out_wall)
    {
        if (this.mng == null) return;
        if (this.data == null) return;
        if (this.data.house == null) return;

        // Walls and rooms use separate temp lists (temp_target_mng and temp_target_mng1) because
        // the room lists are read while the wall lists are being changed.
        FindAloneMng<CCenterLine, NewWallMng>(this.data.alone == null ? null : this.data.alone.walls_indexs, this.data.house.lines, this.mng.GetWalls(), ref this.temp_target_mng, ref this.temp_no_target_mng, true);

        FindAloneMng<CRoom, NewRoomMng>(this.data.alone == null ? null : this.data.alone.rooms_indexs, this.data.house.rooms, this.mng.GetRooms(), ref this.temp_target_mng1, ref this.temp_no_target_mng1, true);

        if (!b_show_out_wall)
        {
            // Holds a single group, though the loops below are written for any number of groups.
            List<List<NewWallMng>> out_pots = new List<List<NewWallMng>>() { new List<NewWallMng>() };
            {
                for (int i = 0; i < this.temp_target_mng.Count; i++)
                {
                    NewWallMng wall = this.temp_target_mng[i] as NewWallMng;
                    if (wall == null) continue;
                    CCenterLine _center_line = wall.GetDataRef<CCenterLine>();
                    if (_center_line == null) continue;

                    bool b_add = true;
                    int num = 0;
                    // A centre line listed by two or more target rooms lies between rooms and is
                    // kept out of the outer group; lines used by one room or none count as outer.
                    for (int j = 0; j < this.temp_target_mng1.Count; j++)
                    {
                        NewRoomMng room = this.temp_target_mng1[j] as NewRoomMng;
                        if (room == null) continue;
                        CRoom croom = room.GetDataRef<CRoom>();
                        if (croom == null) continue;
                        if (croom.cl_ids == null) continue;
                        if (!croom.cl_ids.Contains(_center_line.id)) continue;

                        num++;
                        if (num >= 2)
                        {
                            b_add = false;
                            break;
                        }
                    }

                    if (b_add) out_pots[0].Add(wall);
                }
            }

            // Point coordinates by key, and for each point key the walls meeting there with a flag
            // for which end touches it.
            Dictionary<string, List<int>> _point_values = this.mng.GetPointsDic();
            Dictionary<string, Dictionary<NewWallMng, bool>> _walls = this.mng.GetPointWallStartDic();

            for (int i = 0; i < out_pots.Count; i++)
            {
                List<NewWallMng> out_pot = out_pots[i];

                if (out_pot == null) continue;
                float min_x = float.MaxValue;
                float max_x = float.MinValue;
                float min_z = float.MaxValue;
                float max_z = float.MinValue;
                string s_min_x = "";
                string s_max_x = "";
                string s_min_z = "";
                string s_max_z = "";

                foreach (var item in _walls)
                {
                    if (item.Value == null)
                        continue;
                    // Only junctions of two or more walls are measured, matching the points
                    // GetOutWalls can walk through.
                    if (item.Value.Count <= 1)
                        continue;

                    //第一步，先判断，至少一个点在此墙体组中
                    bool b_found = false;
                    foreach (var item1 in item.Value)
                    {
                        if (item1.Key == null)
                            continue;
                        if (out_pot.Contains(item1.Key))
                        {
                            b_found = true;
                            break;
                        }
                    }

                    if (!b_found) continue;

                    //第二步，开始获取点位的值
                    if (!_point_values.ContainsKey(item.Key))
                        continue;

                    List<int> _values = _point_values[item.Key];
                    // A point value must be an x and z pair; the position is divided by 1000 to
                    // compare with the camera transform.
                    if (_values == null || _values.Count != 2)
                        continue;

                    Vector3 pos = V32Helper.Vector2ToVector3UpDown(new Vector2(_values[0], _values[1]), 0f) / 1000f;

                    #region min_x
                    float distance1 = GeometryHelper.GetPlaneToPointDestance(this.camera23D.transform.right, this.camera23D.transform.position, pos);
                    Vector3 d1 = pos - this.camera23D.transform.position;
                    // The plane distance is unsigned, so it is negated when the point lies more
                    // than 90 degrees from camera right; the smallest value is then the leftmost
                    // point and the largest the rightmost.
                    if (Vector3.Angle(d1.normalized, this.camera23D.transform.right) > 90f) distance1 = -distance1;

                    if (distance1 < min_x)
                    {
                        s_min_x = item.Key;
                        min_x = distance1;
                    }

                    if (distance1 > max_x)
                    {
                        s_max_x = item.Key;
                        max_x = distance1;
                    }

                    #endregion

                    #region
                    float distance2 = GeometryHelper.GetPlaneToPointDestance(this.camera23D.transform.forward, this.camera23D.transform.position, pos);
                    Vector3 d2 = pos - this.camera23D.transform.position;
                    // Same signed distance along camera forward: min_z is the point nearest the
                    // camera in depth and max_z the farthest.
                    if (Vector3.Angle(d2.normalized, this.camera23D.transform.forward) > 90f) distance2 = -distance2;

                    if (distance2 < min_z)
                    {
                        s_min_z = item.Key;
                        min_z = distance2;
                    }

                    if (distance2 > max_z)
                    {
                        s_max_z = item.Key;
                        max_z = distance2;
                    }


                    #endregion
                }

                // Without all four extreme points, for example when the group has no junctions,
                // the group keeps all its walls visible.
                if (string.IsNullOrEmpty(s_min_x) || string.IsNullOrEmpty(s_max_x) || string.IsNullOrEmpty(s_min_z) || string.IsNullOrEmpty(s_max_z)) continue;
                if (!_point_values.ContainsKey(s_min_x) || !_point_values.ContainsKey(s_max_x) || !_point_values.ContainsKey(s_min_z) || !_point_values.ContainsKey(s_max_z)) continue;

                List<int> values3_1 = _point_values[s_min_x];
                List<int> values3_2 = _point_values[s_max_x];
                List<int> values3_3 = _point_values[s_min_z];
                List<int> values3_4 = _point_values[s_max_z];
                if (values3_1 == null || values3_1.Count != 2 || values3_2 == null || values3_2.Count != 2 || values3_3 == null || values3_3.Count != 2 || values3_4 == null || values3_4.Count != 2) continue;

                //处理外墙体
                Vector2 min_pos = new Vector2(values3_1[0], values3_1[1]);

                // The walk from the leftmost to the rightmost point covers one of the two ways
                // around the outline, and b_minz tells whether it passed the nearest point.
                this.temp_hides_walls.Clear();
                bool b_minz = false;
                this.GetOutWalls(out_pot, min_pos, s_min_x, s_max_x, s_min_z, s_max_z, ref this.temp_hides_walls, ref b_minz);

                for (int j = 0; j < out_pot.Count; j++)
                {
                    NewWallMng wall = out_pot[j];
                    if (wall == null) continue;

                    // If the walked side holds the nearest point, it faces the camera and its
                    // walls are hidden; otherwise the walls not walked are the near side and are
                    // hidden instead.
                    if (b_minz)
                    {
                        if (this.temp_hides_walls.Contains(wall))
                        {
                            // Moving a wall from the show list to the hide list is how the rest of
                            // the method learns it is hidden.
                            this.temp_target_mng.Remove(wall);
                            this.temp_no_target_mng.Add(wall);
                        }
                    }
                    else
                    {
                        if (!this.temp_hides_walls.Contains(wall))
                        {
                            this.temp_target_mng.Remove(wall);
                            this.temp_no_target_mng.Add(wall);
                        }
                    }
                }
            }
        }

        HouseEditorControlMng.TakeHideShowUnion(this.mng, ref this.temp_target_mng, ref this.temp_no_target_mng);

        //可见墙体
        int _startHeight = this.mng.GetLayerStartHeight();
        int _Height = this.mng.GetLayerHeight();
        float y = this.camera23D.transform.position.y * 1000f;
        // Visible walls show the body and hide the down/up piece; the thick top shows only while
        // the camera is below the layer top, and the thick bottom only while it is above the layer
        // start.
        for (int i = 0; i < this.temp_target_mng.Count; i++)
        {
            NewWallMng wall = this.temp_target_mng[i] as NewWallMng;
            if (wall == null) continue;
            wall.HideShowWallBody(true);
            wall.HideShowBodyDownUp(false);
            wall.HideShowBodyThickTop(y < _startHeight + _Height);
            wall.HideShowBodyThickBottom(y > _startHeight);
        }

        //隐藏墙体
        for (int i = 0; i < this.temp_no_target_mng.Count; i++)
        {
            NewWallMng wall = this.temp_no_target_mng[i] as NewWallMng;
            if (wall == null) continue;
            wall.HideShowWallBody(false);

            // With no alone data, every hidden wall keeps its down/up piece; otherwise only walls
            // whose centre line index is in walls_indexs do.
            bool b = data.alone == null || data.alone != null && data.alone.walls_indexs != null && data.alone.walls_indexs.Contains(data.house.lines.IndexOf(wall.GetDataRef<CCenterLine>()));
            wall.HideShowBodyDownUp(b);
            wall.HideShowBodyThickTop(b && y < _startHeight + _Height);
            wall.HideShowBodyThickBottom(b && y > _startHeight);
            wall.HideShowDWDownMng(b);
        }

        //处理点位显示
        Dictionary<string, Dictionary<NewWallMng, bool>> dic = this.mng.GetPointWallStartDic();
        if (dic != null)
        {
            foreach (KeyValuePair<string, Dictionary<NewWallMng, bool>> kvp in dic)
            {
                Dictionary<NewWallMng, bool> vs = kvp.Value;
                if (vs != null)
                {
                    // Any visible wall at the point keeps the hidden walls' repair pieces there
                    // shown.
                    bool b_hide_point = true;
                    foreach (KeyValuePair<NewWallMng, bool> walls in vs)
                    {
                        if (walls.Key == null) continue;
                        if (this.temp_target_mng.Contains(walls.Key))
                        {
                            b_hide_point = false;
                            break;
                        }
                    }

                    // Down/up repair pieces stay shown if any wall at the point is visible or in
                    // the alone set; every wall counts when there is no alone data.
                    bool b_hide_point_down_up = true;
                    foreach (KeyValuePair<NewWallMng, bool> walls in vs)
                    {
                        if (walls.Key == null) continue;
                        if (data.alone == null || data.alone != null && data.alone.walls_indexs != null && data.alone.walls_indexs.Contains(data.house.lines.IndexOf(walls.Key.GetDataRef<CCenterLine>())))
                        {
                            b_hide_point_down_up = false;
                            break;
                        }

                        if (this.temp_target_mng.Contains(walls.Key))
                        {
                            b_hide_point_down_up = false;
                            break;
                        }
                    }

                    foreach (KeyValuePair<NewWallMng, bool> walls in vs)
                    {
                        if (walls.Key == null) continue;
                        if (this.temp_target_mng.Contains(walls.Key)) continue;

                        // The flag picks the wall's start or end repair pieces for this point.
                        if (walls.Value)
                        {
                            walls.Key.HideShowRepairStart(!b_hide_point);
                            walls.Key.HideShowRepairStartDownUp(!b_hide_point_down_up);
                            walls.Key.HideShowRepairStartThickTop(!b_hide_point_down_up && y < _startHeight + _Height);
                            walls.Key.HideShowRepairStartThickBottom(!b_hide_point_down_up && y > _startHeight);
                        }
                        else
                        {
                            walls.Key.HideShowRepairEnd(!b_hide_point);
                            walls.Key.HideShowRepairEndDownUp(!b_hide_point_down_up);
                            walls.Key.HideShowRepairEndThickTop(!b_hide_point_down_up && y < _startHeight + _Height);
                            walls.Key.HideShowRepairEndThickBottom(!b_hide_point_down_up && y > _startHeight);
                        }
                    }
                }
            }
        }

        //墙体交接
        if (this.CheckIsAloneRoom())
        {
            for (int i = 0; i < this.temp_target_mng.Count; i++)
            {
                NewWallMng wallmng = this.temp_target_mng[i] as NewWallMng;
                if (wallmng == null) continue;

                // GetPlaneDown pairs with HideShowOtherWallPlaneDown below, and GetPlaneUp with
                // HideShowOtherWallPlaneUp.
                NewWallPlaneMng up = wallmng.GetPlaneDown();
                NewWallPlaneMng down = wallmng.GetPlaneUp();
                if (up != null && up.b_union)
                {
                    bool b = false;
                    for (int j = 0; j < this.temp_target_mng1.Count; j++)
                    {
                        NewRoomMng room = this.temp_target_mng1[j] as NewRoomMng;
                        if (room == null) continue;
                        List<NewWallPlaneMng> ps = room.GetRelateWallPlanes();
                        if (ps == null) continue;
                        if (ps.Contains(up))
                        {
                            b = true;
                            break;
                        }
                    }

                    if (!b)
                    {
                        up.HideShowMesh(false);
                        wallmng.HideShowOtherWallPlaneDown(true);
                    }
                }

                if (down != null && down.b_union)
                {
                    bool b = false;
                    for (int j = 0; j < this.temp_target_mng1.Count; j++)
                    {
                        NewRoomMng room = this.temp_target_mng1[j] as NewRoomMng;
                        if (room == null) continue;
                        List<NewWallPlaneMng> ps = room.GetRelateWallPlanes();
                        if (ps == null) continue;
                        if (ps.Contains(down))
                        {
                            b = true;
                            break;
                        }
                    }

                    if (!b)
                    {
                        down.HideShowMesh(false);
                        wallmng.HideShowOtherWallPlaneUp(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 具体户型里的墙体交接情况
    /// </summary>
    /// <param name="mng"></param>
    /// <param name="temp_show"></param>
    /// <param name="temp_hide"></param>
    private static void TakeHideShowUnion(NewHouseOneLayerMng mng, ref List<NewDataMng> temp_show, ref List<NewDataMng> temp_hide)
    {
    }

    /// <summary>
    /// 房间(功能区)的显示
    /// </summary>
    private void CheckRoomsShow()
    {
        if (this.mng == null) return;

        if (this.data == null) return;
        if (this.data.house == null) return;

        // Rooms keep the default b_indexs_is_target of true, as the ceiling and wall checks do.
        this.CheckMngShow<CRoom, NewRoomMng>(this.data.alone == null ? null : this.data.alone.rooms_indexs, this.data.house.rooms, this.mng.GetRooms());
    }

    /// <summary>
    /// 立方体的显示
    /// </summary>
    private void CheckStraightPrismShow()
    {
        if (this.mng == null) return;
        if (this.data == null) return;
        if (this.data.house == null) return;

        // Every straight prism kind passes false for b_indexs_is_target, unlike rooms.
        this.CheckMngShow<CZhuZi, NewZhuziMng>(this.data.alone == null ? null : this.data.alone.zhuzis_indexs, this.data.house.zhuzis, this.mng.GetZhuzis(), false);
        this.CheckMngShow<CYanDao, NewYanDaoMng>(this.data.alone == null ? null : data.alone.yandaos_indexs, this.data.house.yandaos, this.mng.GetYanDaos(), false);
        this.CheckMngShow<CBaoGuan, NewBaoGuanMng>(this.data.alone == null ? null : data.alone.baoguans_indexs, this.data.house.baoguans, this.mng.GetBaoGuans(), false);
        this.CheckMngShow<CDiTai, NewDiTaiMng>(this.data.alone == null ? null : data.alone.ditais_indexs, this.data.house.ditais, this.mng.GetDiTais(), false);
        this.CheckMngShow<CHengLiang, NewHengLiangMng>(this.data.alone == null ? null : data.alone.hengliangs_indexs, this.data.house.hengliang, this.mng.GetHengLiangs(), false);
        this.CheckMngShow<CHalfWall, NewHalfWallMng>(this.data.alone == null ? null : data.alone.halfwalls_indexs, this.data.house.halfwalls, this.mng.GetHalfWalls(), false);
    }

    /// <summary>
    /// Shared by the room and prism checks: it splits mngs against datas by indexs into the shared
    /// temp lists, then shows every target mesh and hides all others.
    /// </summary>
    private void CheckMngShow<T1, T2>(List<int> indexs, List<T1> datas, List<T2> mngs, bool b_indexs_is_target = true) where T1 : DBase where T2 : NewDataMng
    {
        FindAloneMng<T1, T2>(indexs, datas, mngs, ref this.temp_target_mng, ref this.temp_no_target_mng, b_indexs_is_target);
        for (int i = 0; i < this.temp_target_mng.Count; i++)
        {
            NewDataMng data = this.temp_target_mng[i];
            if (data == null) continue;
            data.HideShowMesh(true);
        }

        for (int i = 0; i < this.temp_no_target_mng.Count; i++)
        {
            NewDataMng data = this.temp_no_target_mng[i];
            if (data == null) continue;
            data.HideShowMesh(false);
        }
    }

    /// <summary>
    /// 切换模型柜
    /// </summary>
    /// <param name="b_show_other_models"></param>
    public override void FunOnChangeShowOtherModels(bool b_show_other_models)
    {
        this.b_show_other_models = b_show_other_models;

        // Overwrites the shared model temp lists; target models follow the toggle while non-target
        // models are always hidden.
        this.FindAloneModel(false, out this.temp_target_model, out this.temp_no_target_model);

        for (int i = 0; i < this.temp_target_model.Count; i++)
        {
            var m = this.temp_target_model[i];
            if (m == null) continue;
            if (m.list == null) continue;
            ShowHide<ModelGroupCtl>(m.list, this.b_show_other_models);
        }

        for (int i = 0; i < this.temp_no_target_model.Count; i++)
        {
            var m = this.temp_no_target_model[i];
            if (m == null) continue;
            if (m.list == null) continue;
            ShowHide<ModelGroupCtl>(m.list, false);
        }
    }

    /// <summary>
    /// 切换地子柜
    /// </summary>
    /// <param name="b_show_dzg_models"></param>
    public override void FunOnChangeShowDZGModel(bool b_show_dzg_models)
    {
        this.b_show_dzg_models = b_show_dzg_models;

        // Same flow as the other-model toggle, but with the first FindAloneModel argument set to
        // true.
        this.FindAloneModel(true, out this.temp_target_model, out this.temp_no_target_model);

        for (int i = 0; i < this.temp_target_model.Count; i++)
        {
            var m = this.temp_target_model[i];
            if (m == null) continue;
            if (m.list == null) continue;
            ShowHide<ModelGroupCtl>(m.list, this.b_show_dzg_models);
        }

        for (int i = 0; i < this.temp_no_target_model.Count; i++)
        {
            var m = this.temp_no_target_model[i];
            if (m == null) continue;
            if (m.list == null) continue;
            ShowHide<ModelGroupCtl>(m.list, false);
        }
    }

    /// <summary>
    /// 门窗、飘窗显示切换
    /// </summary>
    /// <param name="b_show_dw_pc_models"></param>
    public override void FunOnOnChangeShowPCModel(bool b_show_dw_pc_models)
    {
        // The flag is stored even when mng is null, so a later refresh applies it.
        this.b_show_dw_pc_models = b_show_dw_pc_models;
        if (this.mng == null) return;

        // Null-conditional access lets this run before data is set; a missing data, alone or lines
        // value passes null to FindAloneMng.
        FindAloneMng<CCenterLine, NewWallMng>(this.data?.alone == null ? null : this.data?.alone?.walls_indexs, this.data?.house?.lines, this.mng.GetWalls(), ref this.temp_target_mng, ref this.temp_no_target_mng, true);

        FunOnOnChangeShowPCModel(this.temp_target_mng, this.b_show_dw_pc_models);
        // Openings on non-target walls are always hidden, whatever the toggle.
        FunOnOnChangeShowPCModel(this.temp_no_target_mng, false);
    }

    /// <summary>
    /// Sets every door/window model and all four bay window model groups on each wall in the list
    /// to b; entries that are not walls are skipped.
    /// </summary>
    private static void FunOnOnChangeShowPCModel(List<NewDataMng> walls, bool b)
    {
        if (walls == null) return;
        for (int i = 0; i < walls.Count; i++)
        {
            NewWallMng wall = walls[i] as NewWallMng;
            if (wall == null) continue;

            List<NewDoorWindowMng> mngdws = wall.GetDWMngs();
            if (mngdws != null)
            {
                for (int j = 0; j < mngdws.Count; j++)
                {
                    if (mngdws[j] == null) continue;
                    ModelGroupCtl obj = mngdws[j].GetModel();
                    if (obj == null) continue;
                    ShowHide<ModelGroupCtl>(obj, b);
                }
            }

            List<NewWindowPCMng> mngpcs = wall.GetPCMngs();
            if (mngpcs != null)
            {
                for (int j = 0; j < mngpcs.Count; j++)
                {
                    if (mngpcs[j] == null) continue;
                    ShowHide<ModelGroupCtl>(mngpcs[j].GetStartModels(), b);
                    ShowHide<ModelGroupCtl>(mngpcs[j].GetEndModels(), b);
                    ShowHide<ModelGroupCtl>(mngpcs[j].GetManModels(), b);
                    ShowHide<ModelGroupCtl>(mngpcs[j].GetRepairModels(), b);
                }
            }
        }
    }

    /// <summary>
    /// 点击模型放下，用于地面模型镂空
    /// </summary>
    /// <param name="target"></param>
    public void FunActionCmd_House_ClickModelBuer(List<GLDrawObj2D> target)
    {
        if (this.mng == null) return;
        if (target == null || target.Count == 0) return;
        // Runs only when the first picked object is a house model draw; later entries of other
        // types drop out at the cast. OnChangeData fires once, after all draws, and only if some
        // ground kit took a cut.
        if (target[0] is GLDrawObj2DHouseModel)
        {
            bool b = false;
            for (int i = 0; i < target.Count; i++)
            {
                GLDrawObj2DHouseModel draw = target[i] as GLDrawObj2DHouseModel;
                if (draw == null) continue;
                if (this.FunActionCmd_House_ClickModelBuer(draw.list)) b = true;
            }

            if (b) this.OnChangeData(false, false, false);
        }
    }
    /// <summary>
    /// Same flow as the 2D overload, for 3D draw objects.
    /// </summary>
    public void FunActionCmd_House_ClickModelBuer(List<GLDrawObj3D> target)
    {
        if (this.mng == null) return;
        if (target == null || target.Count == 0) return;
        if (target[0] is GLDrawObj3DHouseModel)
        {
            bool b = false;
            for (int i = 0; i < target.Count; i++)
            {
                GLDrawObj3DHouseModel draw = target[i] as GLDrawObj3DHouseModel;
                if (draw == null) continue;
                if (this.FunActionCmd_House_ClickModelBuer(draw.list)) b = true;
            }

            if (b) this.OnChangeData(false, false, false);
        }
    }
    /// <summary>
    /// Cuts each boolean-capable model's footprint into the ground area under it and returns true
    /// when at least one ground kit was rebuilt.
    /// </summary>
    bool FunActionCmd_House_ClickModelBuer(List<ModelGroupCtl> list)
    {
        if (list == null || list.Count == 0) return false;

        List<ModelAttrModifier> morfiers = new List<ModelAttrModifier>();
        Dictionary<ModelAttrModifier, LineClose> dic_lineclose = new Dictionary<ModelAttrModifier, LineClose>();
        Dictionary<ModelAttrModifier, int> dic_heights = new Dictionary<ModelAttrModifier, int>();
        Dictionary<ModelAttrModifier, int> dic_heights1 = new Dictionary<ModelAttrModifier, int>();
        for (int i = 0; i < list.Count; i++)
        {
            ModelGroupCtl ctl = list[i];
            if (ctl == null) continue;
            BooleanRTCtl[] rtctls = ctl.GetComponentsInChildren<BooleanRTCtl>();
            if (rtctls == null || rtctls.Length == 0) continue;

            for (int j = 0; j < rtctls.Length; j++)
            {
                BooleanRTCtl rtctl = rtctls[j];
                if (rtctl == null) continue;

                //可切割模型
                ModelAttrModifier morfier = rtctl.transform.GetComponent<ModelAttrModifier>();
                if (morfier == null) continue;
                // A modifier reached twice is skipped; Dictionary.Add below would throw on a
                // repeated key.
                if (morfiers.Contains(morfier)) continue;
                morfiers.Add(morfier);

                //caulate
                MeshCollider mc = rtctl.transform.GetComponent<MeshCollider>();
                // A modifier without a collider mesh stays in morfiers but gets no footprint, so
                // the second loop skips it at TryGetValue.
                if (mc == null || mc.sharedMesh == null) continue;

                Vector3 scale = mc.transform.lossyScale;
                // Bounds come from local mesh vertices scaled by lossyScale, so rotation is not
                // applied here; direction is added separately from transform.right.
                float minx = mc.sharedMesh.vertices.Min(v => v.x) * scale.x;
                float maxx = mc.sharedMesh.vertices.Max(v => v.x) * scale.x;
                float miny = mc.sharedMesh.vertices.Min(v => v.y) * scale.y;
                float maxy = mc.sharedMesh.vertices.Max(v => v.y) * scale.y;
                float minz = mc.sharedMesh.vertices.Min(v => v.z) * scale.z;
                float maxz = mc.sharedMesh.vertices.Max(v => v.z) * scale.z;


                // Sizes are multiplied by 1000, e.g. vertices from -0.3 to 0.3 at scale 1 give
                // width 600.
                int width = Mathf.RoundToInt((maxx - minx) * 1000f);
                int height = Mathf.RoundToInt((maxy - miny) * 1000f);
                int deepth = Mathf.RoundToInt((maxz - minz) * 1000f);

                Vector3 pos = morfier.transform.position * 1000f;
                // The vertical range is centred on the modifier position: y 0.4 and height 800
                // give pos.y 400, h0 0 and h1 800.
                int h0 = Mathf.RoundToInt(pos.y - (height * 0.5f));
                int h1 = Mathf.RoundToInt(pos.y + (height * 0.5f));

                //! y轴反射，因此角度需要取反
                Vector2 plane_pos = V32Helper.Vector3ToVector2UpDown(pos);
                Vector2 plane_dir = new Vector2(morfier.transform.right.x, morfier.transform.right.z);
                // The footprint angle is the rounded angle from the x axis to transform.right
                // projected onto the ground; the rectangle is built from that centre, angle, width
                // and deepth.
                int dir = Mathf.RoundToInt(GeometryHelper.AngleFromTo(Vector2.right, plane_dir.normalized));
                LineClose closeline = LineClose.Get(Data.Common.EnumLineType.lineclose_rect, LineCloseRect.CconversionParameterString(plane_pos, dir, width, deepth, 0, 4));
                dic_lineclose.Add(morfier, closeline);

                dic_heights.Add(morfier, h0);
                dic_heights1.Add(morfier, h1);
            }
        }

        if (this.mng == null) return false;

        //!找底板
        List<NewRoomMng> rooms = this.mng.GetRooms();
        if (rooms == null) return false;

        List<NewPlaneMeshKit> kits = new List<NewPlaneMeshKit>();
        for (int i = 0; i < morfiers.Count; i++)
        {
            ModelAttrModifier morfier = morfiers[i];
            if (morfier == null) continue;

            LineClose closeline;
            // Skips modifiers that got no footprint above.
            if (!dic_lineclose.TryGetValue(morfier, out closeline)) continue;
            if (closeline == null) continue;

            List<Vector2> paths = closeline.GetPaths();
            int h0 = dic_heights[morfier];
            int h1 = dic_heights1[morfier];
            // The footprint centre picks the room; only the first room whose ground outline
            // contains it, with tolerance 1, is used.
            Vector2 center = GeometryHelper.GetCenter(paths);
            int height_offset = h1 - h0;

            for (int j = 0; j < rooms.Count; j++)
            {
                NewRoomMng room = rooms[j];
                if (room == null) continue;
                NewGroundPlaneMng ground = room.GetGroundPlaneMng();
                if (ground == null) continue;
                NewPlaneMeshKitUpDownGround mg = ground.GetKit();
                if (mg == null) continue;

                List<Vector2> outs = mg.GetTemplateOuts2();
                if (outs == null) continue;

                CPlane plane = mg.GetDataRef<CPlane>();
                if (plane == null) continue;

                //! 找到区域
                if (!GeometryHelper.CheckInPolygon(outs, center, 1f)) continue;
                NewCustomPlaneMesh custom = mg.FindAtAreaByTemplatePoint(center);
                if (custom == null) continue;

                //！切相应的高度
                int offset = custom.GetOffset();
                // The ground area's offset must lie inside the model's height range; e.g. with h0
                // 0 and h1 800, offset 0 passes and offset 900 does not.
                if (offset < h0 || offset > h1) continue;

                //! 得到点
                //修正一下offset
                plane.AddCustomAreaCloseLine(closeline, offset - height_offset);

                //change to kits
                if (kits.Contains(mg)) break;

                // Each ground kit is listed once even when several footprints cut it, so Init runs
                // once per kit.
                kits.Add(mg);

                break;
            }
        }

        for (int i = 0; i < kits.Count; i++)
        {
            // Kits are rebuilt only after all close lines have been added.
            kits[i]?.Init();
        }

        // The result is read before the temporaries are cleared.
        bool b = kits.Count > 0;
        kits.Clear(); kits = null;
        morfiers.Clear(); morfiers = null;
        dic_lineclose.Clear(); dic_lineclose = null;
        dic_heights.Clear(); dic_heights = null;
        dic_heights1.Clear(); dic_heights1 = null;
        return b;
    }
}
