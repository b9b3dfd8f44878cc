/*
 * Rebuilds a one-layer house in place from an MHouse description. HouseReplaceApply first clears
 * the target's collections. It then indexes the walls by their lines, runs those lines through the
 * Tool.Line splitting helpers and assigns each resulting piece back to the wall it came from.
 * Doors and windows are matched to a piece by position, turned into CDoorWindow objects and
 * attached to that piece's CCenterLine before the line is added to the house. Straight prisms go
 * into their typed lists, and the room list is replaced with one room that gets the ground and
 * ceiling materials.
 */
using Data.Common;
using Data.House.Client;
using MediationHouse;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace MediationHouse
{
    public static class Help
    {

        #region 二、颠覆性的设计：设计以 MHouse 数据来直接更新项目的房屋的接口

        /// <summary>
        /// mhouse的数据，直接加载到data上,
        /// mhouse的数据要保证正确性。
        /// </summary>
        public static void HouseReplaceApply(COneLayerHouse data, MHouse mhouse)
        {
            // If either argument is null, data is left untouched. Past this point the lists of
            // data are cleared first, so everything after works on an emptied house.
            if (data == null || mhouse == null)
                return;

            // Collections that are null are skipped rather than created, and rooms is reassigned
            // at the end anyway.
            data.lines?.Clear();
            data.rooms?.Clear();
            data.zhuzis?.Clear();
            data.yandaos?.Clear();
            data.baoguans?.Clear();
            data.ditais?.Clear();
            data.hengliang?.Clear();
            data.halfwalls?.Clear();


            // Maps each final wall piece to the MWall whose thickness and product it inherits. It
            // stays empty when mhouse.walls is null, so then no walls and no doors or windows are
            // built.
            Dictionary<LineOpen, MWall> dic_wall_result = new Dictionary<LineOpen, MWall>();
            if (mhouse.walls != null)
            {
                Dictionary<LineOpen, MWall> dic_wall = new Dictionary<LineOpen, MWall>();
                for (int i = 0; i < mhouse.walls.Count; i++)
                {
                    // Null walls and walls without a line are dropped, and on a repeated line key
                    // only the first wall is kept.
                    if (mhouse.walls[i] != null && mhouse.walls[i].line != null && dic_wall.ContainsKey(mhouse.walls[i].line) == false)
                        dic_wall.Add(mhouse.walls[i].line, mhouse.walls[i]);
                }


                //处理切割线
                List<LineOpen> line_for_solve = dic_wall.Keys.ToList();
                // Filled by GetSpirtPointsMaps through ref, then turned by SpirtLinesDic into a
                // map from each source line to its list of piece lines.
                Dictionary<LineOpen, List<Vector2>> line_soldResult = new Dictionary<LineOpen, List<Vector2>>();
                Tool.Line.GetSpirtPointsMaps(line_for_solve, null, true, false, ref line_soldResult);
                var solvedMaps = Tool.Line.SpirtLinesDic(line_soldResult);


                // Holds the pieces accepted so far across all walls. Each wall's pieces are passed
                // to GetDifference together with this list, so walls processed later are compared
                // against what earlier ones produced.
                List<LineOpen> result_walls_esemble = new List<LineOpen>();

                //开始填充 dic_wall_result
                foreach (var kv in solvedMaps)
                {
                    LineOpen old = kv.Key;
                    List<LineOpen> spirts = kv.Value;

                    // Source lines with no pieces, or that are not in the wall index, contribute
                    // nothing.
                    if (old == null || spirts == null || spirts.Count == 0 || dic_wall.ContainsKey(old) == false)
                        continue;

                    MWall w = dic_wall[old];

                    if (w == null)
                        continue;

                    // Only the lines GetDifference returns are recorded, both in the accumulated
                    // list and as keys of dic_wall_result.
                    List<LineOpen> difenrence = Tool.Line.GetDifference(result_walls_esemble, spirts);
                    Tool.Line.CheckLagel(difenrence);

                    result_walls_esemble.AddRange(difenrence);

                    for (int i = 0; i < difenrence.Count; i++)
                    {
                        // Dictionary.Add throws if a piece is already a key, so the pieces
                        // returned here must be distinct from existing keys.
                        if (difenrence[i] != null)
                            dic_wall_result.Add(difenrence[i], w);
                    }

                }// foreach (var kv in solvedMaps)



            }// if (mhouse.walls != null)



            //填补门窗
            Dictionary<LineOpen, List<MDW>> dic_line_dws = new Dictionary<LineOpen, List<MDW>>();
            // Groups doors and windows by the wall piece they sit on. A door or window whose pos
            // is not accepted by CheckAtLine with tolerance 50 on any piece is dropped.
            if (mhouse.dws != null)
            {
                for (int i = 0; i < mhouse.dws.Count; i++)
                {
                    if (mhouse.dws[i] != null)
                    {
                        LineOpen find = null;

                        // Linear search over all pieces. The first one enumerated that accepts the
                        // position wins, so each opening goes to at most one piece.
                        foreach (var kv in dic_wall_result)
                        {
                            var k = kv.Key;

                            if (k != null && k.CheckAtLine(mhouse.dws[i].pos, 50))
                            {
                                find = k;
                                break;
                            }
                        }

                        if (find != null)
                        {
                            if (dic_line_dws.ContainsKey(find))
                            {
                                dic_line_dws[find].Add(mhouse.dws[i]);
                            }
                            else
                            {
                                dic_line_dws.Add(find, new List<MDW>() { mhouse.dws[i] });
                            }
                        }
                    }

                }// for (int i = 0; i < mhouse.dws.Count; i++)


            }// if (mhouse.dws != null)




            //插入到房间内
            foreach (KeyValuePair<LineOpen, MWall> kv in dic_wall_result)
            {
                var k = kv.Key;
                var v = kv.Value;

                if (k == null || v == null)
                {
                    continue;
                }

                // Each piece becomes a CCenterLine with its source wall's thickness. The piece's
                // type is passed as an int, and par_str is carried over.
                CCenterLine na = DAL.Create.CreateCCenterLine(v.thickness, (int) k.type, new DPoint2(k.start), new DPoint2(k.end), k.par_str);

                // A center line that could not be built, or that lacks endpoints, is skipped
                // together with every door and window grouped on it.
                if (na == null || na.line == null || na.line.start == null || na.line.end == null)
                    continue;


                // When the wall has a product, each wall face of the new line gets a mesh business
                // from it, and its b_yjx and b_tjx flags are cleared.
                if (v.p != null)
                {
                    for (int i = 0; i < na.walls.Count; i++)
                    {
                        na.walls[i].mb = DAL.Create.CreateCMeshBusiness(v.p.p_id, v.p.mat_name, 0);
                        na.walls[i].b_yjx = false;
                        na.walls[i].b_tjx = false;
                    }
                }

                // dir runs from the line's start to its end, and dir_normal is dir rotated by 90.
                // The opening side is classified against these two axes.
                Vector2 dir = na.line.end.ToVector2() - na.line.start.ToVector2();
                Vector2 dir_normal = GeometryHelper.Rotate(dir, 90);

                // Angle tolerance in degrees, since Vector2.Angle returns degrees.
                float f = 10;

                if (dic_line_dws.ContainsKey(k))
                {
                    var dws = dic_line_dws[k];

                    for (int i = 0; i < dws.Count; i++)
                    {
                        var w = dws[i];

                        if (w == null)
                            continue;

                        DWGJType type = w.type;
                        // Offset along the piece, rounded. For example, a piece starting at (0,0)
                        // and an opening at (1203.6,0) give start 1204.
                        int start = Mathf.RoundToInt(Vector2.Distance(k.start, w.pos));
                        int len = w.len;
                        int high = w.high;
                        int start_high = w.start_high;
                        bool anti= false;
                        // leftup is the default. It is kept when either direction is missing or
                        // when no case below matches within tolerance.
                        DWForwardType froward = Data.House.Client.DWForwardType.leftup;


                        if (w.dir_menban != null && w.dir_menban_nei_noamal != null)
                        {
                            // The 3D directions are projected onto the plan by taking their x and
                            // z components.
                            Vector2 dir_menban = new Vector2(w.dir_menban.Value.x, w.dir_menban.Value.z);

                            Vector2 normal_nei = new Vector2(w.dir_menban_nei_noamal.Value.x, w.dir_menban_nei_noamal.Value.z);

                            // The sign of normal_nei against dir picks left or right, and the sign
                            // of dir_menban against dir_normal picks up or down. For example,
                            // normal_nei within 10 degrees of -dir and dir_menban within 10
                            // degrees of dir_normal give rightup.
                            if (Vector2.Angle(dir, normal_nei) < f && Vector2.Angle(dir_normal, dir_menban) < f)
                                froward = Data.House.Client.DWForwardType.leftup;
                            else if (Vector2.Angle(-dir, normal_nei) < f && Vector2.Angle(dir_normal, dir_menban) < f)
                                froward = Data.House.Client.DWForwardType.rightup;
                            else if (Vector2.Angle(dir, normal_nei) < f && Vector2.Angle(-dir_normal, dir_menban) < f)
                                froward = Data.House.Client.DWForwardType.leftdown;
                            else if (Vector2.Angle(-dir, normal_nei) < f && Vector2.Angle(-dir_normal, dir_menban) < f)
                                froward = Data.House.Client.DWForwardType.rightdown;
                        }


                        CDoorWindow result = DAL.Create.CreateSDoorWindow( type, start, len, high, start_high, anti, froward);
                        // Components are copied with Tool.Copy.CopyData rather than shared with
                        // w.coms.
                        result.coms = Tool.Copy.CopyData(w.coms);

                        // For a door, meshes with ptype 1 take the house ground product, and they
                        // get nothing if ground is null. All other meshes take the wall's product
                        // when it has one.
                        bool p_mb_assign = result.CheckIsDoor();

                        for (int j = 0; j < result.meshs.Count; j++)
                        {
                            if (result.meshs[j] != null)
                            {
                                if (p_mb_assign && result.meshs[j].ptype == 1)
                                {
                                    if (mhouse.ground != null)
                                        result.meshs[j].mb = DAL.Create.CreateCMeshBusiness(mhouse.ground.p_id, mhouse.ground.mat_name, 0);
                                }
                                else
                                {
                                    if (v.p != null)
                                        result.meshs[j].mb = DAL.Create.CreateCMeshBusiness(v.p.p_id, v.p.mat_name, 0);
                                }

                            }
                        }

                        // The door or window is attached to the center line before the line itself
                        // is added to data.
                        DAL.House.Add(na, result);

                    }//for (int i = 0; i < dws.Count; i++)
                }


                DAL.House.Add(data, na);

            }


            // Prisms do not depend on walls and are processed only when sp is set.
            if (mhouse.sp != null)
            {
                for (int i = 0; i < mhouse.sp.Count; i++)
                {
                    var cur = mhouse.sp[i];

                    if (cur == null)
                        continue;

                    Vector2 center = cur.center;

                    // Half extents. For center (100,50) and size (40,20), the four outline lines
                    // connect (80,40), (80,60), (120,60) and (120,40) in that order, closing the
                    // rectangle.
                    float xv = cur.size.x / 2;
                    float yv = cur.size.y / 2;
                    CStraightPrism result = null;
                    // Each prism becomes a typed object added to the matching list of data. Types
                    // without a case, including e_kongtiaokong, produce nothing.
                    switch (cur.type)
                    {
                        case DWGJType.e_zhuzi:
                            CZhuZi zhuzi = new CZhuZi();
                            data.zhuzis.Add(zhuzi);
                            result = zhuzi;
                            break;
                        case DWGJType.e_baoguan:
                            CBaoGuan baogun = new CBaoGuan();
                            data.baoguans.Add(baogun);
                            result = baogun;
                            break;
                        case DWGJType.e_yandao:
                            CYanDao yandao = new CYanDao();
                            data.yandaos.Add(yandao);
                            result = yandao;
                            break;
                        case DWGJType.e_ditai:
                            CDiTai ditai = new CDiTai();
                            data.ditais.Add(ditai);
                            result = ditai;
                            break;
                        case DWGJType.e_hengliang:
                            CHengLiang hengliang = new CHengLiang();
                            data.hengliang.Add(hengliang);
                            result = hengliang;
                            break;
                        case DWGJType.e_halfwall:
                            CHalfWall halfwall = new CHalfWall();
                            data.halfwalls.Add(halfwall);
                            result = halfwall;
                            break;
                        case DWGJType.e_kongtiaokong:
                            break;
                        default:
                            break;
                    }

                    if (result == null)
                        continue;

                    //由于大小这么特殊的制定了，所以 com_id_et_type 干脆不要了；
                    //front,back,left,right == null
                    result.InitDefault( cur.start_high,
                                        cur.high,
                                        new List<DOpenLine>()
                                        {
                                            new DOpenLine(1,center+new Vector2(-xv,-yv),center+new Vector2(-xv,yv),""),
                                            new DOpenLine(1,center+new Vector2(-xv,yv),center+new Vector2(xv,yv),""),
                                            new DOpenLine(1,center+new Vector2(xv,yv),center+new Vector2(xv,-yv),""),
                                            new DOpenLine(1,center+new Vector2(xv,-yv),center+new Vector2(-xv,-yv),"")
                                        }
                                        );

                    // The prism's product goes to its top, its bottom and every side plane, and
                    // the side lines get b_yjx and b_tjx cleared.
                    if (cur.p != null)
                    {
                        result.up.mb = DAL.Create.CreateCMeshBusiness(cur.p.p_id, cur.p.mat_name, 0);
                        result.down.mb = DAL.Create.CreateCMeshBusiness(cur.p.p_id, cur.p.mat_name, 0);

                        for (int j = 0; j < result.lines.Count; j++)
                        {
                            if (result.lines[j] != null && result.lines[j].plane != null)
                            {
                                result.lines[j].plane.mb = DAL.Create.CreateCMeshBusiness(cur.p.p_id, cur.p.mat_name, 0);
                                result.lines[j].b_yjx = false;
                                result.lines[j].b_tjx = false;
                            }
                        }
                    }


                    // The outline is built axis-aligned around center, then angle and the center
                    // rounded to integers are handed to SetRotateData.
                    result.SetRotateData(cur.angle, Mathf.RoundToInt(center.x), Mathf.RoundToInt(center.y));
                }

            }


            

            //应该是 处理过等高线的结果，没法直接使用
            data.rooms = new List<CRoom>() { CRoom.Create(new List<int>(), Vector2.zero) };
            // rooms has just been replaced by a single room created from an empty list and
            // Vector2.zero, so this check always passes. That room gets the ground and ceiling
            // products when they are set.
            if (data.rooms != null)
            {
                for (int i = 0; i < data.rooms.Count; i++)
                {
                    if (data.rooms[i] != null && data.rooms[i].ground != null)
                    {
                        if (mhouse.ground != null)
                            data.rooms[i].ground.mb = DAL.Create.CreateCMeshBusiness(mhouse.ground.p_id, mhouse.ground.mat_name, 0);
                        if (mhouse.ceiling != null)
                            data.rooms[i].ceiling.mb = DAL.Create.CreateCMeshBusiness(mhouse.ceiling.p_id, mhouse.ceiling.mat_name, 0);
                    }
                }
            }

        }
        #endregion


    }
}
