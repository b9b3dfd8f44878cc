/*
 * Applies a chosen set of texture IDs to the surfaces of one or more rooms, and reads back the
 * texture IDs used across a whole house layer. ApplyTextureID gathers the rooms' wall planes,
 * ground, ceiling, TJX meshes, door and window pieces, and the prisms that overlap the room
 * outlines. It sets each piece's texture ID by match type, collects the changed meshes without
 * repeats, then runs the callback and animates them. ExtractTextureID walks the same kinds of
 * parts over every room and prism of a HouseOneLayerMng and groups the IDs by match type. Applying
 * skips any plane kit whose zdys_cut list has entries, while reading also collects those cut
 * pieces.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Mng
{
    /// <summary>
    /// Holds no fields and every member is static, so all data moves through parameters and the ref
    /// lists passed from helper to helper.
    /// </summary>
    public class StyleBage
    {
        /// <summary>
        /// The prism lists come only from the layer that owns rs[0], even when several rooms are
        /// passed. hitpos is handed unchanged to the animation. On every path that returns
        /// normally, the callback runs once, including the early exits, which change no texture and
        /// start no animation.
        /// </summary>
        public static void ApplyTextureID(ModelClass.MatchColorPackage colorPackage, List<RoomMng> rs, Vector3? hitpos, Action callback)
        {
            // Each early exit still invokes the callback before returning.
            if (colorPackage == null || colorPackage.matchColors == null)
            {
                if (callback != null) callback();
                return;
            }
            if (rs == null || rs.Count == 0 || rs[0] == null)
            {
                if (callback != null) callback();
                return;
            }

            HouseOneLayerMng hmng = rs[0].GetMngByParents<HouseOneLayerMng>();
            if (hmng == null)
            {
                if (callback != null) callback();
                return;
            }


            // GetDoorWindowCustomMesh fills these from the walls that bound the rooms. mkss is
            // filled only through DoorWindowMng's own method. ctss gets WindowPCMng down meshes.
            // dws gets their up meshes and the roots of uncut left and right kits.
            List<CustomMesh> mkss = new List<CustomMesh>();
            List<CustomMesh> ctss = new List<CustomMesh>();
            List<CustomMesh> dws = new List<CustomMesh>();
            GetDoorWindowCustomMesh(rs, ref mkss, ref ctss, ref dws);
            // Room outlines, used below to keep only the prisms that overlap these rooms.
            List<List<Vector2>> roompol = GetRoomPol(rs);


            //各构件，筛选房间内部显示的对象
            List<StraightPrismMng> _zhuzi = GetInRoomStraightPrismMng<ZhuziMng>(hmng.zhuzis, roompol);
            List<StraightPrismMng> _yandao = GetInRoomStraightPrismMng<YanDaoMng>(hmng.yandaos, roompol);
            List<StraightPrismMng> _baoguan = GetInRoomStraightPrismMng<BaoGuanMng>(hmng.baoguans, roompol);
            List<StraightPrismMng> _hengliang = GetInRoomStraightPrismMng<HengLiangMng>(hmng.hengliangs, roompol);
            List<StraightPrismMng> _diti = GetInRoomStraightPrismMng<DiTaiMng>(hmng.ditais, roompol);
            List<StraightPrismMng> _halfwall = GetInRoomStraightPrismMng<HalfWallMng>(hmng.halfwalls, roompol);

            // Shared output list. Every helper appends the meshes it changes here through Add,
            // which drops repeats, so a mesh hit by two match entries is animated once.
            List<CustomMesh> meshs = new List<CustomMesh>();
            // Entries are applied in list order. If two entries share a match type, the later one
            // wins because SetTextureID runs again on the same meshes. For example, (墙面, 10)
            // followed by (墙面, 20) leaves the walls on 20, and each wall mesh appears once in
            // meshs.
            for (int i = 0; i < colorPackage.matchColors.Count; i++)
            {
                var mc = colorPackage.matchColors[i];
                if (mc == null) continue;

                ModelClass.MatchType mt = mc.matchName;
                long textureID = mc.textureID;
                switch (mt)
                {
                    // 墙面 covers the room wall planes, the collected dws meshes, and the up, down
                    // and side faces of the in-room _zhuzi, _yandao, _baoguan and _halfwall
                    // prisms.
                    case ModelClass.MatchType.墙面:
                        ApplyTextureIDWall(rs, textureID, ref meshs);
                        ApplyTextureIDDWS(dws, textureID, ref meshs);
                        ApplyTextureIDStraightPrismMngUp<StraightPrismMng>(_zhuzi, textureID, ref meshs);
                        ApplyTextureIDStraightPrismMngDown<StraightPrismMng>(_zhuzi, textureID, ref meshs);
                        ApplyTextureIDStraightPrismMngRound<StraightPrismMng>(_zhuzi, textureID, ref meshs);

                        ApplyTextureIDStraightPrismMngUp<StraightPrismMng>(_yandao, textureID, ref meshs);
                        ApplyTextureIDStraightPrismMngDown<StraightPrismMng>(_yandao, textureID, ref meshs);
                        ApplyTextureIDStraightPrismMngRound<StraightPrismMng>(_yandao, textureID, ref meshs);

                        ApplyTextureIDStraightPrismMngUp<StraightPrismMng>(_baoguan, textureID, ref meshs);
                        ApplyTextureIDStraightPrismMngDown<StraightPrismMng>(_baoguan, textureID, ref meshs);
                        ApplyTextureIDStraightPrismMngRound<StraightPrismMng>(_baoguan, textureID, ref meshs);

                        ApplyTextureIDStraightPrismMngUp<StraightPrismMng>(_halfwall, textureID, ref meshs);
                        ApplyTextureIDStraightPrismMngDown<StraightPrismMng>(_halfwall, textureID, ref meshs);
                        ApplyTextureIDStraightPrismMngRound<StraightPrismMng>(_halfwall, textureID, ref meshs);
                        break;
                    // Each room's ground plus every face of the in-room _diti prisms.
                    case ModelClass.MatchType.地面:
                        ApplyTextureIDGround(rs, textureID, ref meshs);
                        ApplyTextureIDStraightPrismMngUp<StraightPrismMng>(_diti, textureID, ref meshs);
                        ApplyTextureIDStraightPrismMngDown<StraightPrismMng>(_diti, textureID, ref meshs);
                        ApplyTextureIDStraightPrismMngRound<StraightPrismMng>(_diti, textureID, ref meshs);
                        break;
                    // Each room's ceiling plus every face of the in-room _hengliang prisms.
                    case ModelClass.MatchType.顶面:
                        ApplyTextureIDCeiling(rs, textureID, ref meshs);
                        ApplyTextureIDStraightPrismMngUp<StraightPrismMng>(_hengliang, textureID, ref meshs);
                        ApplyTextureIDStraightPrismMngDown<StraightPrismMng>(_hengliang, textureID, ref meshs);
                        ApplyTextureIDStraightPrismMngRound<StraightPrismMng>(_hengliang, textureID, ref meshs);
                        break;
                    // Only the per-room tjxmesh; no prism is involved.
                    case ModelClass.MatchType.踢脚线:
                        ApplyTextureIDTJX(rs, textureID, ref meshs);
                        break;
                    // Only the mkss collected from the rooms' doors and windows.
                    case ModelClass.MatchType.门槛石:
                        ApplyTextureIDMKS(mkss, textureID, ref meshs);
                        break;
                    // Only the ctss collected from the rooms' doors and windows.
                    case ModelClass.MatchType.窗台石:
                        ApplyTextureIDCTS(ctss, textureID, ref meshs);
                        break;
                    // Any other match type changes nothing.
                    default:
                        break;
                }
            }
            // The callback fires after every texture ID is set but before the animation starts on
            // the collected meshes.
            if (callback != null) callback();
            CustomAnimation.Ani.RunAnimation<CustomMesh>(meshs, hitpos);
        }

        /// <summary>
        /// Takes pol_in_vs from each room and skips rooms with no info or no outline. The same list
        /// instances are added, so changing them would change the rooms' data.
        /// </summary>
        private static List<List<Vector2>> GetRoomPol(List<RoomMng> rs)
        {
            List<List<Vector2>> pols = new List<List<Vector2>>();
            if (rs == null) return pols;
            for (int i = 0; i < rs.Count; i++)
            {
                if (rs[i] == null) continue;
                if (rs[i].info == null) continue;
                if (rs[i].info.pol_in_vs == null) continue;
                pols.Add(rs[i].info.pol_in_vs);
            }
            return pols;
        }
        /// <summary>
        /// Tests each prism's infobase.pol against all room outlines with
        /// ClipperHelper.Intersection using even-odd filling. Any non-empty result keeps the prism,
        /// in its original order. Prisms with no infobase or no outline are dropped.
        /// </summary>
        private static List<StraightPrismMng> GetInRoomStraightPrismMng<T>(List<T> list, List<List<Vector2>> roompol) where T : StraightPrismMng
        {
            List<StraightPrismMng> rs = new List<StraightPrismMng>();
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] == null) continue;
                if (list[i].infobase == null) continue;
                if (list[i].infobase.pol == null) continue;

                List<List<Vector2>> ints = ClipperHelper.Intersection(roompol, new List<List<Vector2>>() { list[i].infobase.pol }, 1, ClipperLib.PolyFillType.pftEvenOdd);
                if(ints != null && ints.Count > 0)
                {
                    rs.Add(list[i]);
                }
            }
            return rs;
        }

        /// <summary>
        /// Retextures the s_kit root of each related wall plane for every room. A plane shared by
        /// two rooms in rs is visited twice, but Add keeps it once.
        /// </summary>
        private static void ApplyTextureIDWall(List<RoomMng> rs, long textureID, ref List<CustomMesh> meshs)
        {
            if (rs == null) return;
            for (int i = 0; i < rs.Count; i++)
            {
                RoomMng r = rs[i];
                if (r == null) continue;
                for (int j = 0; j < r.relate_wall_planes.Count; j++)
                {
                    WallPlaneMng wp = r.relate_wall_planes[j];
                    if (wp == null) continue;
                    if (wp.s_kit != null)
                    {
                        // A kit whose zdys_cut list has entries is skipped entirely, so its root
                        // and its cut pieces keep their textures. The ground, ceiling and
                        // PlaneMeshKit helpers follow the same rule.
                        if (wp.s_kit.zdys_cut == null || wp.s_kit.zdys_cut.Count <= 0)
                        {
                            wp.s_kit.root.SetTextureID(textureID);
                            Add(wp.s_kit.root, ref meshs);
                        }
                    }
                }
            }

        }
        /// <summary>
        /// Same pattern as the wall helper, applied to each room's ground kit, with the kit and its
        /// root checked for null first.
        /// </summary>
        private static void ApplyTextureIDGround(List<RoomMng> rs, long textureID, ref List<CustomMesh> meshs)
        {
            if (rs == null) return;
            for (int i = 0; i < rs.Count; i++)
            {
                RoomMng r = rs[i];
                if (r == null) continue;
                if (r.ground == null) continue;
                if (r.ground.kit == null) continue;
                if (r.ground.kit.root == null) continue;
                if (r.ground.kit.zdys_cut == null || r.ground.kit.zdys_cut.Count <= 0)
                {
                    r.ground.kit.root.SetTextureID(textureID);
                    Add(r.ground.kit.root, ref meshs);
                }
            }

        }
        /// <summary>
        /// Same pattern again, applied to each room's ceiling kit.
        /// </summary>
        private static void ApplyTextureIDCeiling(List<RoomMng> rs, long textureID, ref List<CustomMesh> meshs)
        {
            if (rs == null) return;
            for (int i = 0; i < rs.Count; i++)
            {
                RoomMng r = rs[i];
                if (r == null) continue;
                if (r.ceiling == null) continue;
                if (r.ceiling.kit == null) continue;
                if (r.ceiling.kit.root == null) continue;
                if (r.ceiling.kit.zdys_cut == null || r.ceiling.kit.zdys_cut.Count <= 0)
                {
                    r.ceiling.kit.root.SetTextureID(textureID);
                    Add(r.ceiling.kit.root, ref meshs);
                }
            }

        }
        /// <summary>
        /// Forwards the prism's up member to the matching ApplyTextureID overload when it exists.
        /// </summary>
        private static void ApplyTextureIDStraightPrismMngUp<T>(T target, long textureID, ref List<CustomMesh> meshs) where T : StraightPrismMng
        {
            if (target == null) return;
            if (target.up == null) return;
            ApplyTextureID(target.up, textureID, ref meshs);
        }
        /// <summary>
        /// The list overloads only loop; null entries are dropped by the single-prism overload.
        /// </summary>
        private static void ApplyTextureIDStraightPrismMngUp<T>(List<T> target, long textureID, ref List<CustomMesh> meshs) where T : StraightPrismMng
        {
            if (target == null) return;
            for (int i = 0; i < target.Count; i++)
            {
                ApplyTextureIDStraightPrismMngUp<T>(target[i], textureID, ref meshs);
            }
        }
        /// <summary>
        /// Forwards the prism's down member in the same way.
        /// </summary>
        private static void ApplyTextureIDStraightPrismMngDown<T>(T target, long textureID, ref List<CustomMesh> meshs) where T : StraightPrismMng
        {
            if (target == null) return;
            if (target.down == null) return;
            ApplyTextureID(target.down, textureID, ref meshs);
        }
        private static void ApplyTextureIDStraightPrismMngDown<T>(List<T> target, long textureID, ref List<CustomMesh> meshs) where T : StraightPrismMng
        {
            if (target == null) return;
            for (int i = 0; i < target.Count; i++)
            {
                ApplyTextureIDStraightPrismMngDown<T>(target[i], textureID, ref meshs);
            }
        }
        /// <summary>
        /// The side faces live in lines. Each line can carry both a kit and a round part, and both
        /// are retextured.
        /// </summary>
        private static void ApplyTextureIDStraightPrismMngRound<T>(T target, long textureID, ref List<CustomMesh> meshs) where T : StraightPrismMng
        {
            if (target == null) return;
            if (target.lines == null) return;
            ApplyTextureID(target.lines, textureID, ref meshs);
        }
        private static void ApplyTextureIDStraightPrismMngRound<T>(List<T> target, long textureID, ref List<CustomMesh> meshs) where T : StraightPrismMng
        {
            if (target == null) return;
            for (int i = 0; i < target.Count; i++)
            {
                ApplyTextureIDStraightPrismMngRound<T>(target[i], textureID, ref meshs);
            }
        }

        private static void ApplyTextureID(List<StraightPrismLineMng> target, long textureID, ref List<CustomMesh> meshs)
        {
            if (target == null) return;
            for (int i = 0; i < target.Count; i++)
            {
                ApplyTextureID(target[i], textureID, ref meshs);
            }
        }
        /// <summary>
        /// The kit and the round part of a line get the same texture ID.
        /// </summary>
        private static void ApplyTextureID(StraightPrismLineMng target, long textureID, ref List<CustomMesh> meshs)
        {
            if (target == null) return;
            if (target.kit != null)
            {
                ApplyTextureID(target.kit, textureID, ref meshs);
            }
            if (target.round != null)
            {
                ApplyTextureID(target.round, textureID, ref meshs);
            }
        }
        /// <summary>
        /// The root is retextured only when the kit has no zdys_cut entries, matching the wall,
        /// ground and ceiling helpers.
        /// </summary>
        private static void ApplyTextureID(PlaneMeshKit kit, long textureID, ref List<CustomMesh> meshs)
        {
            if (kit == null || kit.root == null) return;
            if (kit.zdys_cut != null && kit.zdys_cut.Count > 0) return;
            ApplyTextureID(kit.root, textureID, ref meshs);
        }
        /// <summary>
        /// Every apply path ends here: set the ID on the mesh, then record the mesh for animation.
        /// </summary>
        private static void ApplyTextureID(CustomMesh m, long textureID, ref List<CustomMesh> meshs)
        {
            if (m == null) return;
            m.SetTextureID(textureID);
            Add(m, ref meshs);
        }
        /// <summary>
        /// One tjxmesh per room. No cut check applies to it.
        /// </summary>
        private static void ApplyTextureIDTJX(List<RoomMng> rs, long textureID, ref List<CustomMesh> meshs)
        {
            if (rs == null) return;
            for (int i = 0; i < rs.Count; i++)
            {
                RoomMng r = rs[i];
                if (r == null) continue;
                if (r.tjxmesh == null) continue;
                r.tjxmesh.SetTextureID(textureID);
                Add(r.tjxmesh, ref meshs);
            }
        }
        /// <summary>
        /// mkss was already deduplicated during collection. Add still guards against meshes that
        /// other match types already recorded.
        /// </summary>
        private static void ApplyTextureIDMKS(List<CustomMesh> mkss, long textureID, ref List<CustomMesh> meshs)
        {
            if (mkss == null) return;
            for (int i = 0; i < mkss.Count; i++)
            {
                if (mkss[i] == null) continue;
                mkss[i].SetTextureID(textureID);
                Add(mkss[i], ref meshs);
            }
        }
        /// <summary>
        /// Same handling as mkss, applied to the collected ctss.
        /// </summary>
        private static void ApplyTextureIDCTS(List<CustomMesh> ctss, long textureID, ref List<CustomMesh> meshs)
        {
            if (ctss == null) return;
            for (int i = 0; i < ctss.Count; i++)
            {
                if (ctss[i] == null) continue;
                ctss[i].SetTextureID(textureID);
                Add(ctss[i], ref meshs);
            }
        }
        /// <summary>
        /// Applies the 墙面 ID to door and window up meshes and to the uncut side roots gathered in
        /// dws.
        /// </summary>
        private static void ApplyTextureIDDWS(List<CustomMesh> dws, long textureID, ref List<CustomMesh> meshs)
        {
            if (dws == null) return;
            for (int i = 0; i < dws.Count; i++)
            {
                if (dws[i] == null) continue;
                dws[i].SetTextureID(textureID);
                Add(dws[i], ref meshs);
            }
        }
        /// <summary>
        /// A linear Contains check keeps the list unique and in first-seen order. That order is the
        /// order RunAnimation receives.
        /// </summary>
        private static void Add(CustomMesh m, ref List<CustomMesh> meshs)
        {
            if (m == null) return;
            if (meshs.Contains(m)) return;
            meshs.Add(m);
        }


        /// <summary>
        /// Reads every room and every prism of the layer, with no room-outline filter, unlike
        /// ApplyTextureID. Each helper returns distinct IDs, but merging several sources into one
        /// type with AddRange keeps repeats. For example, walls give [5, 7] and zhuzis up faces
        /// give [5], so 墙面 becomes [5, 7, 5]. The first list stored for a type is extended in
        /// place.
        /// </summary>
        public static Dictionary<ModelClass.MatchType, List<long>> ExtractTextureID(HouseOneLayerMng mng)
        {
            Dictionary<ModelClass.MatchType, List<long>> rs = new Dictionary<ModelClass.MatchType, List<long>>();
            if (mng == null) return rs;

            List<CustomMesh> mkss = new List<CustomMesh>();
            List<CustomMesh> ctss = new List<CustomMesh>();
            List<CustomMesh> dws = new List<CustomMesh>();
            // Door and window pieces here come from every wall of the layer, not through rooms.
            GetDoorWindowCustomMesh(mng.walls, ref mkss, ref ctss, ref dws);

            Add(ref rs, ModelClass.MatchType.墙面, ExtractTextureIDWall(mng));
            Add(ref rs, ModelClass.MatchType.地面, ExtractTextureIDGround(mng));
            Add(ref rs, ModelClass.MatchType.顶面, ExtractTextureIDCeiling(mng));
            Add(ref rs, ModelClass.MatchType.踢脚线, ExtractTextureIDTJX(mng));
            Add(ref rs, ModelClass.MatchType.门槛石, ExtractTextureIDMKS(mkss));
            Add(ref rs, ModelClass.MatchType.窗台石, ExtractTextureIDCTS(ctss));

            // Prism faces go under the same match type that ApplyTextureID uses for that kind of
            // prism.
            ExtractTextureID<ZhuziMng>(rs, mng.zhuzis, ModelClass.MatchType.墙面, ModelClass.MatchType.墙面, ModelClass.MatchType.墙面);
            ExtractTextureID<YanDaoMng>(rs, mng.yandaos, ModelClass.MatchType.墙面, ModelClass.MatchType.墙面, ModelClass.MatchType.墙面);
            ExtractTextureID<BaoGuanMng>(rs, mng.baoguans, ModelClass.MatchType.墙面, ModelClass.MatchType.墙面, ModelClass.MatchType.墙面);
            ExtractTextureID<HengLiangMng>(rs, mng.hengliangs, ModelClass.MatchType.顶面, ModelClass.MatchType.顶面, ModelClass.MatchType.顶面);
            ExtractTextureID<DiTaiMng>(rs, mng.ditais, ModelClass.MatchType.地面, ModelClass.MatchType.地面, ModelClass.MatchType.地面);
            ExtractTextureID<HalfWallMng>(rs, mng.halfwalls, ModelClass.MatchType.墙面, ModelClass.MatchType.墙面, ModelClass.MatchType.墙面);
            return rs;
        }
        /// <summary>
        /// A new key stores the given list instance itself; an existing key appends to its list.
        /// dic is passed by ref, so a null dictionary is replaced and the caller sees the new one.
        /// </summary>
        private static void Add(ref Dictionary<ModelClass.MatchType, List<long>> dic, ModelClass.MatchType t, List<long> ids)
        {
            if (dic == null)
            {
                dic = new Dictionary<ModelClass.MatchType, List<long>>();
            }
            if (dic.ContainsKey(t))
            {
                dic[t].AddRange(ids);
            }
            else
            {
                dic.Add(t, ids);
            }
        }
        /// <summary>
        /// The three type arguments let up, down and side faces map to different match types. Each
        /// group is gathered without repeats across all prisms, then merged into dic. Side faces
        /// take IDs from both the kit and the round part of each line.
        /// </summary>
        private static void ExtractTextureID<T>(Dictionary<ModelClass.MatchType, List<long>> dic, List<T> target, ModelClass.MatchType up, ModelClass.MatchType down, ModelClass.MatchType round) where T : StraightPrismMng
        {
            if (dic == null) return;
            if (target == null) return;
            List<long> ups = new List<long>();
            List<long> downs = new List<long>();
            List<long> rounds = new List<long>();
            for (int i = 0; i < target.Count; i++)
            {
                var t = target[i];
                if (t == null) continue;
                if (t.up != null)
                {
                    ExtractTextureID(t.up, ref ups);
                }
                if (t.down != null)
                {
                    ExtractTextureID(t.down, ref downs);
                }
                for (int j = 0; j < t.lines.Count; j++)
                {
                    var l = t.lines[j];
                    if (l == null) continue;
                    if (l.kit != null)
                    {
                        ExtractTextureID(l.kit, ref rounds);
                    }
                    if (l.round != null)
                    {
                        ExtractTextureID(l.round, ref rounds);
                    }
                }
            }
            Add(ref dic, up, ups);
            Add(ref dic, down, downs);
            Add(ref dic, round, rounds);
        }
        /// <summary>
        /// Reads s_kit of every related wall plane of every room. Unlike ApplyTextureIDWall, no
        /// zdys_cut check is made here. A plane shared by two rooms is read twice, but the
        /// duplicate ID is dropped.
        /// </summary>
        private static List<long> ExtractTextureIDWall(HouseOneLayerMng mng)
        {
            List<long> rs = new List<long>();
            if (mng == null) return rs;

            var l = mng.rooms;
            for (int i = 0; i < l.Count; i++)
            {
                RoomMng r = l[i];
                if (r == null) continue;
                for (int j = 0; j < r.relate_wall_planes.Count; j++)
                {
                    WallPlaneMng wp = r.relate_wall_planes[j];
                    if (wp == null) continue;
                    if (wp.s_kit != null)
                    {
                        ExtractTextureID(wp.s_kit, ref rs);
                    }
                }
            }
            return rs;
        }
        /// <summary>
        /// Reads the ground kit of each room that has one.
        /// </summary>
        private static List<long> ExtractTextureIDGround(HouseOneLayerMng mng)
        {
            List<long> rs = new List<long>();
            if (mng == null) return rs;
            var l = mng.rooms;
            for (int i = 0; i < l.Count; i++)
            {
                RoomMng r = l[i];
                if (r == null) continue;
                if (r.ground == null) continue;
                if (r.ground.kit == null) continue;
                ExtractTextureID(r.ground.kit, ref rs);
            }
            return rs;
        }
        /// <summary>
        /// Reads the ceiling kit of each room that has one.
        /// </summary>
        private static List<long> ExtractTextureIDCeiling(HouseOneLayerMng mng)
        {
            List<long> rs = new List<long>();
            if (mng == null) return rs;
            var l = mng.rooms;
            for (int i = 0; i < l.Count; i++)
            {
                RoomMng r = l[i];
                if (r == null) continue;
                if (r.ceiling == null) continue;
                if (r.ceiling.kit == null) continue;
                ExtractTextureID(r.ceiling.kit, ref rs);
            }
            return rs;
        }


        /// <summary>
        /// Reads the tjxmesh of each room that has one.
        /// </summary>
        private static List<long> ExtractTextureIDTJX(HouseOneLayerMng mng)
        {
            List<long> rs = new List<long>();
            if (mng == null) return rs;
            var l = mng.rooms;
            for (int i = 0; i < l.Count; i++)
            {
                RoomMng r = l[i];
                if (r == null) continue;
                if (r.tjxmesh == null) continue;
                ExtractTextureID(r.tjxmesh, ref rs);
            }
            return rs;
        }
        /// <summary>
        /// Reads the mkss collected from the layer's walls; the result has no repeats.
        /// </summary>
        private static List<long> ExtractTextureIDMKS(List<CustomMesh> mkss)
        {
            List<long> rs = new List<long>();
            if (mkss == null) return rs;
            for (int i = 0; i < mkss.Count; i++)
            {
                if (mkss[i] == null) continue;
                ExtractTextureID(mkss[i], ref rs);
            }
            return rs;
        }
        /// <summary>
        /// Reads the ctss collected from the layer's walls; the result has no repeats.
        /// </summary>
        private static List<long> ExtractTextureIDCTS(List<CustomMesh> ctss)
        {
            List<long> rs = new List<long>();
            if (ctss == null) return rs;
            for (int i = 0; i < ctss.Count; i++)
            {
                if (ctss[i] == null) continue;
                ExtractTextureID(ctss[i], ref rs);
            }
            return rs;
        }


        /// <summary>
        /// A null result or -1 from GetProductTextureID records nothing. An ID already in the list
        /// is not added again, so each list stays distinct.
        /// </summary>
        private static void ExtractTextureID(CustomMesh target, ref List<long> ids)
        {
            if (target == null) return;
            long? id = target.GetProductTextureID();
            if (id == null) return;
            long tid = id.Value;
            if (tid == -1) return;
            if (ids.Contains(tid)) return;
            ids.Add(tid);
        }
        /// <summary>
        /// Each cut piece is read by the single-item overload; null pieces add nothing.
        /// </summary>
        private static void ExtractTextureID(List<CustomCutLinePlaneMesh> target, ref List<long> ids)
        {
            if (target == null) return;
            for (int i = 0; i < target.Count; i++)
            {
                ExtractTextureID(target[i], ref ids);
            }
        }
        /// <summary>
        /// Reads both the root and every zdys_cut piece, so a cut kit contributes the IDs of its
        /// pieces as well.
        /// </summary>
        private static void ExtractTextureID(PlaneMeshKit target, ref List<long> ids)
        {
            if (target == null) return;
            ExtractTextureID(target.root, ref ids);
            ExtractTextureID(target.zdys_cut, ref ids);
        }

        /// <summary>
        /// Walls are reached through each wall plane's belong. Owners that are not WallMng are
        /// skipped, and a wall that borders two rooms in rs is listed once.
        /// </summary>
        private static List<WallMng> GetWallMngsByRoomMngs(List<RoomMng> rs)
        {
            List<WallMng> rw = new List<WallMng>();
            if (rs == null) return rw;
            for (int i = 0; i < rs.Count; i++)
            {
                RoomMng r = rs[i];
                if (r == null) continue;
                for (int j = 0; j < r.relate_wall_planes.Count; j++)
                {
                    WallPlaneMng wp = r.relate_wall_planes[j];
                    if (wp == null) continue;
                    if (wp.belong == null) continue;
                    WallMng w = wp.belong as WallMng;
                    if (w == null) continue;
                    if (rw.Contains(w)) continue;
                    rw.Add(w);
                }
            }
            return rw;
        }
        /// <summary>
        /// Starting from rooms, finds the walls that bound them, then gathers pieces from each
        /// wall's dws and pcs.
        /// </summary>
        private static void GetDoorWindowCustomMesh(List<RoomMng> rs, ref List<CustomMesh> mkss, ref List<CustomMesh> ctss, ref List<CustomMesh> dws)
        {
            if (rs == null) return;
            List<WallMng> walls = GetWallMngsByRoomMngs(rs);
            GetDoorWindowCustomMesh(walls, ref mkss, ref ctss, ref dws);
        }
        private static void GetDoorWindowCustomMesh(List<WallMng> walls, ref List<CustomMesh> mkss, ref List<CustomMesh> ctss, ref List<CustomMesh> dws)
        {
            if (walls == null) return;
            for (int i = 0; i < walls.Count; i++)
            {
                WallMng w = walls[i];
                if (w == null) continue;
                GetDoorWindowCustomMesh(w, ref mkss, ref ctss, ref dws);
            }
        }
        /// <summary>
        /// Both the wall's dws and its pcs feed the same three output lists.
        /// </summary>
        private static void GetDoorWindowCustomMesh(WallMng w, ref List<CustomMesh> mkss, ref List<CustomMesh> ctss, ref List<CustomMesh> dws)
        {
            if (w == null) return;
            GetDoorWindowCustomMesh(w.dws, ref mkss, ref ctss, ref dws);
            GetDoorWindowCustomMesh(w.pcs, ref mkss, ref ctss, ref dws);
        }
        /// <summary>
        /// DoorWindowMng fills the three lists through its own method. This is the only path here
        /// that reaches mkss.
        /// </summary>
        private static void GetDoorWindowCustomMesh(List<DoorWindowMng> _dws, ref List<CustomMesh> mkss, ref List<CustomMesh> ctss, ref List<CustomMesh> dws)
        {
            if (_dws == null) return;
            for (int i = 0; i < _dws.Count; i++)
            {
                DoorWindowMng dw = _dws[i];
                if (dw == null) continue;
                dw.GetDoorWindowCustomMesh(ref mkss, ref ctss, ref dws);
            }
        }
        private static void GetDoorWindowCustomMesh(List<WindowPCMng> pcs, ref List<CustomMesh> mkss, ref List<CustomMesh> ctss, ref List<CustomMesh> dws)
        {
            if (pcs == null) return;
            for (int i = 0; i < pcs.Count; i++)
            {
                GetDoorWindowCustomMesh(pcs[i], ref mkss, ref ctss, ref dws);
            }
        }
        /// <summary>
        /// Every add is guarded by Contains, so a mesh reached from two walls is listed once. The
        /// side kits follow the same rule used elsewhere: only a kit with no zdys_cut entries adds
        /// its root.
        /// </summary>
        private static void GetDoorWindowCustomMesh(WindowPCMng dw, ref List<CustomMesh> mkss, ref List<CustomMesh> ctss, ref List<CustomMesh> dws)
        {
            if (dw == null) return;
            if (dw.down != null && !ctss.Contains(dw.down))
            {
                ctss.Add(dw.down);
            }
            if (dw.up != null && !dws.Contains(dw.up))
            {
                dws.Add(dw.up);
            }
            if (dw.left != null && dw.left.kit != null)
            {
                if (dw.left.kit.zdys_cut == null || dw.left.kit.zdys_cut.Count == 0)
                {
                    if (dw.left.kit.root != null && !dws.Contains(dw.left.kit.root))
                    {
                        dws.Add(dw.left.kit.root);
                    }
                }
            }
            if (dw.right != null && dw.right.kit != null)
            {
                if (dw.right.kit.zdys_cut == null || dw.right.kit.zdys_cut.Count == 0)
                {
                    if (dw.right.kit.root != null && !dws.Contains(dw.right.kit.root))
                    {
                        dws.Add(dw.right.kit.root);
                    }
                }
            }
        }

    }
}
