/*
 * Applies a color package to scene models and house geometry, and reads back the texture IDs a
 * house layer currently uses. The ModelGroupCtl overloads hand the work to
 * JsonConvertModel.ColorPackageConvert. The NewHouseOneLayerMng overloads reduce their input to a
 * list of rooms and funnel into ChangeColorPackge, which loads a MatchColorPackage from the
 * BasicComponent's JSON file. For those rooms it gathers the meshes of each surface category: wall
 * planes, ground, ceiling, the TJX mesh, door and window pieces, and straight prisms whose
 * footprint meets a room polygon. It sets each matched textureID on them and animates the touched
 * meshes, each listed once. ExtractTextureID walks the same structure for a whole layer and groups
 * the IDs it finds by MatchType; all members are static, share no state, and thread their working
 * lists through ref parameters.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using ZalreRen;
using static ModelViewer;
using CommFun;
using ClipperLib;

namespace HouseUtils {
    /// <summary>
    /// HouseUtils.UPackge
    /// </summary>
    public static class UPackge
    {
        /// <summary>
        /// 匹配配色
        /// </summary>
        /// <param name="c"></param>
        /// <param name="action">
        ///<para>当前操作是否成功:配色过程中是否存在无效属性类型</para>
        ///<para>true:成功，false:失败</para>
        /// </param>
        public static void ChangeColorPackgeAll(BelraDor.BasicComponent c, Action<bool> action)
        {
            // Only a child named after the Root component type is looked up under the active
            // viewer's model parent; Transform.Find without a slash searches direct children only,
            // so a deeper root is not found and the call reports false.
            var modelGroup = ActivateModelViewer.modelParent.Find(ModelClass.ComponentType.Root.ToString());
            if (modelGroup != null)
            {
                var _modelGroupCtl = modelGroup.GetComponent<ModelGroupCtl> ();
                // Success is reported from the completion callback, so action(true) runs whenever
                // ColorPackageConvert calls back, while the else branch reports false
                // synchronously.
                JsonConvertModel.Instance.ColorPackageConvert(c, _modelGroupCtl,
                    () =>
                    {
                        action?.Invoke(true);
                    });
            }
            else
            {
                action?.Invoke(false);
            }
        }

        /// <summary>
        /// 匹配配色-目标
        /// </summary>
        /// <param name="target"></param>
        /// <param name="c"></param>
        /// <param name="action">
        ///<para>当前操作是否成功:配色过程中是否存在无效属性类型</para>
        ///<para>true:成功，false:失败</para>
        /// </param>
        public static void ChangeColorPackgeTarget(List<ModelGroupCtl> target, BelraDor.BasicComponent c, Action<bool> action)
        {
            // A null list and an empty list are both reported as failure at once, before any
            // component is gathered.
            if (target == null)
            {
                action?.Invoke(false);
                return;
            }
            if (target.Count == 0)
            {
                action?.Invoke(false);
                return;
            }
            // Gathers the ModelAttrModifier components below each group, with isAll and
            // containInactive set, into one flat list that the conversion receives in a single
            // call.
            var ds = new List<ModelAttrModifier>();
            foreach (var m in target)
            {
                ds.AddRange(m.GetChildsComponent<ModelAttrModifier>(isAll: true, containInactive: true));
            }
            // As in the other ModelGroupCtl overload, true is only sent from the conversion's
            // completion callback.
            JsonConvertModel.Instance.ColorPackageConvert(c, ds, () => {
                action?.Invoke(true);
            });
        }

        /// <summary>
        /// 户型配色-全局
        /// </summary>
        /// <param name="house"></param>
        /// <param name="c"></param>
        /// <param name="action">
        ///<para>当前操作是否成功:配色过程中是否存在无效属性类型</para>
        ///<para>true:成功，false:失败</para>
        /// </param>
        public static void ChangeColorPackgeAll(NewHouseOneLayerMng house, BelraDor.BasicComponent c, Action<bool> action)
        {
            // A null house returns without invoking the callback at all, whereas ChangeColorPackge
            // reports false for its own invalid input.
            if (house==null)
            {
                return;
            }

            // Every room of the layer is the target and hitpos is null, so the animation receives
            // no hit position.
            ChangeColorPackge(house, house.GetRooms(), c, null, action);
        }
        /// <summary>
        /// 户型配色-目标
        /// </summary>
        /// <param name="target"></param>
        /// <param name="c"></param>
        /// <param name="action">
        ///<para>当前操作是否成功:配色过程中是否存在无效属性类型</para>
        ///<para>true:成功，false:失败</para>
        /// </param>
        public static void ChangeColorPackgeTarget(NewHouseOneLayerMng house, List<NewCustomMesh> target, BelraDor.BasicComponent c, Vector3? hitpos,Action<bool> action)
        {
            // A null house, a null list or an empty list each return without invoking the
            // callback.
            if(house == null)
            {
                return;
            }
            if (target==null)
            {
                return;
            }
            if(target.Count == 0)
            {
                return;
            }

            // Maps each picked mesh to its owning room via FindBelongRoomByParents, keeping each
            // room once in first-seen order; null meshes and meshes with no owning room are
            // dropped. For example, three meshes from rooms A, A and B give [A, B]. If every mesh
            // is dropped the list is empty and ChangeColorPackge reports false.
            var belongs = new List<NewRoomMng>();
            for (var i = 0; i < target.Count; i++)
            {
                var m = target[i];
                if (m== null)
                {
                    continue;
                }
                var b = m.FindBelongRoomByParents();
                if (b == null)
                {
                    continue;
                }
                if(belongs.Contains(b))
                {
                    continue;
                }
                belongs.Add(b);
            }

            // The whole of each owning room is recolored, not just the picked meshes; hitpos is
            // forwarded for the animation.
            ChangeColorPackge(house, belongs, c, hitpos, action);
        }

        /// <summary>
        /// Loads the package, resolves the meshes per category for the given rooms, writes the
        /// textureIDs and then animates the touched meshes. The callback gets false only for a null
        /// house, an empty room list or an unreadable package; once the loop is reached it always
        /// gets true, even if no entry matched a handled MatchType.
        /// </summary>
        private static void ChangeColorPackge(NewHouseOneLayerMng house, List<NewRoomMng> target, BelraDor.BasicComponent c, Vector3? hitpos,Action<bool> action)
        {
            if (house==null || target == null || target.Count == 0)
            {
                action?.Invoke(false);
                return;
            }

            // The package path is derived from the BasicComponent through GetComponentPath,
            // GetFileLoadOutPath and ReadJson; a null package object or a null matchColors list
            // aborts before any mesh is changed.
            ModelClass.MatchColorPackage md = ZalreRen.JsonHelper.ConvertClass<ModelClass.MatchColorPackage>(CommFuns.ReadJson(CommFuns.GetFileLoadOutPath(CommFuns.GetComponentPath(c, true))));
            if (md == null || md.matchColors == null)
            {
                action?.Invoke(false);
                return;
            }


            // Door and window pieces are sorted into three lists: mkss feeds the 门槛石 entry, ctss
            // the 窗台石 entry and dws the wall entry. They are collected per wall that owns a wall
            // plane of the target rooms, so every opening in such a wall is included.
            var mkss = new List<NewCustomMesh>();
            var ctss = new List<NewCustomMesh>();
            var dws = new List<NewCustomMesh>();
            GetDoorWindowCustomMesh(target, ref mkss, ref ctss, ref dws);

            // Prism-shaped parts are kept only when their footprint intersects the target rooms'
            // polygons, so recoloring one room leaves prisms elsewhere in the layer untouched.
            var roompol = GetRoomPol(target);
            var zhuzis = GetInRoomStraightPrismMng(house.GetZhuzis(), roompol);
            var yandaos = GetInRoomStraightPrismMng(house.GetYanDaos(), roompol);
            var baoguans = GetInRoomStraightPrismMng(house.GetBaoGuans(), roompol);
            var hengliangs = GetInRoomStraightPrismMng(house.GetHengLiangs(), roompol);
            var dts = GetInRoomStraightPrismMng(house.GetDiTais(), roompol);
            var hws = GetInRoomStraightPrismMng(house.GetHalfWalls(), roompol);

            // meshs collects every mesh whose textureID was set, each once, in first-touched
            // order; it is the list animated at the end.
            var meshs = new List<NewCustomMesh>();
            // Entries are handled in package order; if two entries share a matchName, the later
            // textureID overwrites the earlier on the same meshes, while meshs still holds each
            // mesh once. A matchName not listed in the switch is ignored.
            for (int i = 0; i < md.matchColors.Count; i++)
            {
                ModelClass.MatchColor mc = md.matchColors[i];
                if(mc == null)
                {
                    continue;
                }

                var type = mc.matchName;
                var textureID = mc.textureID;
                switch (type)
                {
                    // The wall entry covers the room wall planes, the dws meshes, and the top,
                    // bottom and side meshes of zhuzis, yandaos, baoguans and hws.
                    case ModelClass.MatchType.墙面:
                        {
                            ApplyTextureIDWall(target, textureID, ref meshs);
                            //门洞-内部墙面
                            ApplyTextureIDDWS(dws, textureID, ref meshs);

                            ApplyTextureIDStraightPrismMngUp(zhuzis, textureID, ref meshs);
                            ApplyTextureIDStraightPrismMngDown(zhuzis, textureID, ref meshs);
                            ApplyTextureIDStraightPrismMngRound(zhuzis, textureID, ref meshs);
                            ApplyTextureIDStraightPrismMngUp(yandaos, textureID, ref meshs);
                            ApplyTextureIDStraightPrismMngDown(yandaos, textureID, ref meshs);
                            ApplyTextureIDStraightPrismMngRound(yandaos, textureID, ref meshs);
                            ApplyTextureIDStraightPrismMngUp(baoguans, textureID, ref meshs);
                            ApplyTextureIDStraightPrismMngDown(baoguans, textureID, ref meshs);
                            ApplyTextureIDStraightPrismMngRound(baoguans, textureID, ref meshs);
                            ApplyTextureIDStraightPrismMngUp(hws, textureID, ref meshs);
                            ApplyTextureIDStraightPrismMngDown(hws, textureID, ref meshs);
                            ApplyTextureIDStraightPrismMngRound(hws, textureID, ref meshs);
                        }
                        break;
                    // The ground entry covers the ground planes plus all three face groups of dts.
                    case ModelClass.MatchType.地面:
                        {
                            ApplyTextureIDGround(target, textureID, ref meshs);

                            ApplyTextureIDStraightPrismMngUp(dts, textureID, ref meshs);
                            ApplyTextureIDStraightPrismMngDown(dts, textureID, ref meshs);
                            ApplyTextureIDStraightPrismMngRound(dts, textureID, ref meshs);
                        }
                        break;
                    // The ceiling entry covers the ceiling planes plus all three face groups of
                    // hengliangs.
                    case ModelClass.MatchType.顶面:
                        {
                            ApplyTextureIDCeiling(target, textureID, ref meshs);

                            ApplyTextureIDStraightPrismMngUp(hengliangs, textureID, ref meshs);
                            ApplyTextureIDStraightPrismMngDown(hengliangs, textureID, ref meshs);
                            ApplyTextureIDStraightPrismMngRound(hengliangs, textureID, ref meshs);
                        }
                        break;
                    // Only each room's TJX mesh is affected; no prisms take this texture.
                    case ModelClass.MatchType.踢脚线:
                        {
                            ApplyTextureIDTJX(target, textureID, ref meshs);
                        }
                        break;
                    case ModelClass.MatchType.门槛石:
                        {
                            ApplyTextureIDMKS(mkss, textureID, ref meshs);
                        }
                        break;
                    case ModelClass.MatchType.窗台石:
                        {
                            ApplyTextureIDCTS(ctss, textureID, ref meshs);
                        }
                        break;
                }
            }

            // The callback runs after every textureID has been set and before the animation is
            // started.
            action?.Invoke(true);

            // hitpos is null when called from the whole-house overload.
            CustomAnimation.Ani.RunAnimation(meshs, hitpos);
        }

        /// <summary>
        /// Collects the polygon of each non-null room in room order; rooms without a polygon are
        /// skipped, so the result can be shorter than the input and is empty for a null list.
        /// </summary>
        private static List<List<Vector2>> GetRoomPol(List<NewRoomMng> rs)
        {
            var ret = new List<List<Vector2>>();
            if (rs == null)
            {
                return ret;
            }

            for (int i = 0; i < rs.Count; i++)
            {
                if(rs[i] == null)
                {
                    continue;
                }
                if(rs[i].GetRoomPolygon()!=null)
                {
                    ret.Add(rs[i].GetRoomPolygon());
                }
            }

            return ret;
        }

        /// <summary>
        ///     <para>筛选在房间内的 NewStraightPrismMng </para>
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <param name="roompol"></param>
        /// <returns></returns>
        private static List<NewStraightPrismMng> GetInRoomStraightPrismMng<T>(List<T> list,List<List<Vector2>> roompol) where T: NewStraightPrismMng
        {
            // Intersects the whole set of room polygons with each prism's single footprint polygon
            // using even-odd fill; a non-null, non-empty result keeps the prism, so overlapping
            // any one room is enough. Prisms with a null footprint are skipped, and the base-typed
            // result lets different prism kinds share one form.
            List<NewStraightPrismMng> ret = new List<NewStraightPrismMng>();
            for (int i = 0; i < list.Count; i++)
            {
                if(list[i] == null)
                {
                    continue;
                }
                if(list[i].GetPolygon() == null)
                {
                    continue;
                }

                var s = ClipperHelper.Intersection(roompol, new List<List<Vector2>>() { list[i].GetPolygon() }, 1, PolyFillType.pftEvenOdd);
                if(s == null)
                {
                    continue;
                }
                if (s.Count == 0)
                {
                    continue;
                }
                ret.Add(list[i]);
            }

            return ret;
        }

        /// <summary>
        /// A wall plane whose kit has cut pieces (GetZdyCut non-empty) is skipped entirely, leaving
        /// the per-piece textures as they are; otherwise the textureID goes on the kit's ZdyRoot
        /// mesh.
        /// </summary>
        private static void ApplyTextureIDWall(List<NewRoomMng> rs, long textureID,ref List<NewCustomMesh> meshs)
        {
            if(rs == null)
            {
                return;
            }

            for (int i = 0; i < rs.Count; i++)
            {
                var r = rs[i];
                if(r==null)
                {
                    continue;
                }

                var planes = r.GetRelateWallPlanes();
                for (int j = 0; j < planes.Count; j++)
                {
                    var p = planes[j];
                    if(p == null)
                    {
                        continue;
                    }

                    if (p.GetKit() == null)
                    {
                        continue;
                    }

                    if (p.GetKit().GetZdyCut() != null && p.GetKit().GetZdyCut().Count > 0)
                    {
                        continue;
                    }

                    p.GetKit().GetZdyRoot().SetTextureID(textureID);
                    Add(p.GetKit().GetZdyRoot(),ref meshs);
                }
            }
        }

        /// <summary>
        /// Same rule as walls for each room's ground plane: it is skipped when any link of the
        /// chain is null or the kit has cut pieces.
        /// </summary>
        private static void ApplyTextureIDGround(List<NewRoomMng> rs, long textureID, ref List<NewCustomMesh> meshs)
        {
            if (rs == null)
            {
                return;
            }

            for (int i = 0; i < rs.Count; i++)
            {
                var r = rs[i];
                if (r == null)
                {
                    continue;
                }

                if (r.GetGroundPlaneMng() == null)
                {
                    continue;
                }
                if (r.GetGroundPlaneMng().GetKit() == null)
                {
                    continue;
                }
                if (r.GetGroundPlaneMng().GetKit().GetZdyRoot() == null)
                {
                    continue;
                }

                if (r.GetGroundPlaneMng().GetKit().GetZdyCut() != null && r.GetGroundPlaneMng().GetKit().GetZdyCut().Count > 0)
                {
                    continue;
                }

                r.GetGroundPlaneMng().GetKit().GetZdyRoot().SetTextureID(textureID);
                Add(r.GetGroundPlaneMng().GetKit().GetZdyRoot(),ref meshs);
            }
        }

        /// <summary>
        /// Ceiling counterpart of ApplyTextureIDGround with identical skip rules.
        /// </summary>
        private static void ApplyTextureIDCeiling(List<NewRoomMng> rs, long textureID, ref List<NewCustomMesh> meshs)
        {
            if (rs == null)
            {
                return;
            }

            for (int i = 0; i < rs.Count; i++)
            {
                var r = rs[i];
                if (r == null)
                {
                    continue;
                }

                if (r.GetCeilingPlaneMng() == null)
                {
                    continue;
                }

                if (r.GetCeilingPlaneMng().GetKit() == null)
                {
                    continue;
                }

                if (r.GetCeilingPlaneMng().GetKit().GetZdyRoot() == null)
                {
                    continue;
                }

                if (r.GetCeilingPlaneMng().GetKit().GetZdyCut() != null && r.GetCeilingPlaneMng().GetKit().GetZdyCut().Count > 0)
                {
                    continue;
                }

                r.GetCeilingPlaneMng().GetKit().GetZdyRoot().SetTextureID(textureID);
                Add(r.GetCeilingPlaneMng().GetKit().GetZdyRoot(), ref meshs);
            }
        }

        /// <summary>
        /// Up, Down and Round each have a single-prism and a list overload; the list overloads only
        /// forward items, and the single overloads skip a null prism or a null part before handing
        /// the part to the ApplyTextureID overload chosen by its static type.
        /// </summary>
        private static void ApplyTextureIDStraightPrismMngUp<T>(T target, long textureID, ref List<NewCustomMesh> meshs) where T : NewStraightPrismMng
        {
            if (target == null)
            {
                return;
            }

            if(target.GetMngUp()==null)
            {
                return;
            }
            
            ApplyTextureID(target.GetMngUp(),textureID,ref meshs);
        }
        private static void ApplyTextureIDStraightPrismMngUp<T>(List<T> target, long textureID, ref List<NewCustomMesh> meshs) where T : NewStraightPrismMng
        {
            if (target==null)
            {
                return;
            }

            for (int i = 0; i < target.Count; i++)
            {
                ApplyTextureIDStraightPrismMngUp(target[i], textureID, ref meshs);
            }
        }


        /// <summary>
        /// Bottom-part counterpart of the Up pair, reading GetMngDown.
        /// </summary>
        private static void ApplyTextureIDStraightPrismMngDown<T>(T target, long textureID, ref List<NewCustomMesh> meshs) where T : NewStraightPrismMng
        {
            if (target == null)
            {
                return;
            }

            if(target.GetMngDown()==null)
            {
                return;
            }

            ApplyTextureID(target.GetMngDown(), textureID, ref meshs);
        }
        private static void ApplyTextureIDStraightPrismMngDown<T>(List<T> target, long textureID, ref List<NewCustomMesh> meshs) where T : NewStraightPrismMng
        {
            if(target == null)
            {
                return;
            }

            for (int i = 0; i < target.Count; i++)
            {
                ApplyTextureIDStraightPrismMngDown(target[i], textureID, ref meshs);
            }
        }

        /// <summary>
        /// Side part: GetLinesMng yields the line managers, each of which contributes its kit and
        /// its round part.
        /// </summary>
        private static void ApplyTextureIDStraightPrismMngRound<T>(T target, long textureID, ref List<NewCustomMesh> meshs) where T:NewStraightPrismMng
        {
            if (target == null)
            {
                return;
            }

            if (target.GetLinesMng()==null)
            {
                return;
            }

            ApplyTextureID(target.GetLinesMng(),textureID,ref meshs);
        }

        private static void ApplyTextureIDStraightPrismMngRound<T>(List<T> target, long textureID, ref List<NewCustomMesh> meshs) where T : NewStraightPrismMng
        {
            if (target == null)
            {
                return;
            }

            for (int i = 0; i < target.Count; i++)
            {
                ApplyTextureIDStraightPrismMngRound(target[i], textureID, ref meshs);
            }
        }

        /// <summary>
        /// Fans out over the line managers; null entries are skipped by the per-item overload.
        /// </summary>
        private static void ApplyTextureID(List<NewStraightPrismLineMng> target, long textureID, ref List<NewCustomMesh> meshs)
        {
            if (target == null)
            {
                return;
            }

            for (int i = 0; i < target.Count; i++)
            {
                ApplyTextureID(target[i], textureID, ref meshs);
            }
        }

        /// <summary>
        /// The kit and the round part of a line are recolored independently, each only when
        /// present.
        /// </summary>
        private static void ApplyTextureID(NewStraightPrismLineMng target, long textureID, ref List<NewCustomMesh> meshs)
        {
            if (target==null)
            {
                return;
            }

            if(target.GetKit()!=null)
            {
                ApplyTextureID(target.GetKit(),textureID,ref meshs);
            }
            if(target.GetRound()!=null)
            {
                ApplyTextureID(target.GetRound(), textureID,ref meshs);
            }
        }

        /// <summary>
        /// The kit rule shared by the prism faces: a kit with cut pieces is left alone so its
        /// pieces keep their own textures; only an uncut kit's ZdyRoot receives the new ID.
        /// </summary>
        private static void ApplyTextureID(NewPlaneMeshKit kit,long textureID, ref List<NewCustomMesh> meshs)
        {
            if (kit == null || kit.GetZdyRoot() == null)
            {
                return;
            }

            if (kit.GetZdyCut() != null && kit.GetZdyCut().Count > 0)
            {
                return;
            }

            ApplyTextureID(kit.GetZdyRoot(),textureID,ref meshs);
        }

        /// <summary>
        /// Lowest level of the chain: sets the ID and records the mesh for the animation through
        /// Add.
        /// </summary>
        private static void ApplyTextureID(NewCustomMesh m, long textureID, ref List<NewCustomMesh> meshs)
        {
            if (m== null)
            {
                return;
            }

            m.SetTextureID(textureID);
            Add(m,ref meshs);
        }

        /// <summary>
        /// Sets the ID on each room's TJX mesh; no cut check applies here.
        /// </summary>
        private static void ApplyTextureIDTJX(List<NewRoomMng> rs, long textureID, ref List<NewCustomMesh> meshs)
        {
            if (rs == null)
            {
                return;
            }

            for (int i = 0; i < rs.Count; i++)
            {
                var r = rs[i];
                if (r == null)
                {
                    continue;
                }
                if (r.GetTJXMesh() == null)
                {
                    continue;
                }
                
                r.GetTJXMesh().SetTextureID(textureID);
                Add(r.GetTJXMesh(), ref meshs);
            }
        }

        /// <summary>
        /// The 门槛石 meshes are recolored as given, with no cut check; which meshes land in mkss is
        /// decided by NewDoorWindowMng.GetDoorWindowCustomMesh.
        /// </summary>
        private static void ApplyTextureIDMKS(List<NewCustomMesh> mkss, long textureID, ref List<NewCustomMesh> meshs)
        {
            if (mkss == null)
            {
                return;
            }

            for (int i = 0; i < mkss.Count; i++)
            {
                if (mkss[i] == null)
                {
                    continue;
                }

                mkss[i].SetTextureID(textureID);
                Add(mkss[i], ref meshs);
            }
        }

        /// <summary>
        /// Same for the 窗台石 meshes, which include the down part of each NewWindowPCMng.
        /// </summary>
        private static void ApplyTextureIDCTS(List<NewCustomMesh> ctss, long textureID, ref List<NewCustomMesh> meshs)
        {
            if (ctss == null)
            {
                return;
            }

            for (int i = 0; i < ctss.Count; i++)
            {
                if (ctss[i] == null)
                {
                    continue;
                }

                ctss[i].SetTextureID(textureID);
                Add(ctss[i], ref meshs);
            }
        }
        /// <summary>
        /// Same for the dws meshes; since only the wall entry uses them, they take the wall
        /// texture.
        /// </summary>
        private static void ApplyTextureIDDWS(List<NewCustomMesh> dws, long textureID, ref List<NewCustomMesh> meshs)
        {
            if (dws == null)
            {
                return;
            }

            for (int i = 0; i < dws.Count; i++)
            {
                if (dws[i] == null)
                {
                    continue;
                }
                dws[i].SetTextureID(textureID);
                Add(dws[i], ref meshs);
            }
        }

        /// <summary>
        /// Keeps meshs free of duplicates with a linear Contains, and meshs itself must not be
        /// null. A mesh reached twice has its textureID set each time but is animated once.
        /// </summary>
        private static void Add(NewCustomMesh m, ref List<NewCustomMesh> meshs)
        {
            if (m == null)
            {
                return;
            }
            if (meshs.Contains(m))
            {
                return;
            }

            meshs.Add(m);
        }
        

        /// <summary>
        /// Gathers, for the whole layer, the texture IDs in use per MatchType. Unlike the apply
        /// path nothing is filtered by room polygon, and cut kits contribute both their ZdyRoot and
        /// every cut piece. IDs are unique within each gathered list, but the lists for one key are
        /// concatenated, so a key can hold repeats: walls giving [5] and zhuzis tops giving [5, 7]
        /// yield 墙面 = [5, 5, 7].
        /// </summary>
        public static Dictionary<ModelClass.MatchType, List<long>> ExtractTextureID(NewHouseOneLayerMng mng)
        {
            var ret = new Dictionary<ModelClass.MatchType, List<long>>();
            if (mng == null)
            {
                return ret;
            }

            var mkss = new List<NewCustomMesh>();
            var ctss = new List<NewCustomMesh>();
            var dws = new List<NewCustomMesh>();
            // Openings here come from every wall returned by GetWalls, not from walls reached
            // through rooms.
            GetDoorWindowCustomMesh(mng.GetWalls(), ref mkss, ref ctss, ref dws);

            // The first list added for a key becomes the stored value itself, and later lists for
            // that key are appended to it.
            Add(ref ret, ModelClass.MatchType.墙面, ExtractTextureIDWall(mng));
            Add(ref ret, ModelClass.MatchType.地面, ExtractTextureIDGround(mng));
            Add(ref ret, ModelClass.MatchType.顶面, ExtractTextureIDCeiling(mng));
            Add(ref ret, ModelClass.MatchType.踢脚线, ExtractTextureIDTJX(mng));
            Add(ref ret, ModelClass.MatchType.门槛石, ExtractTextureIDMKS(mkss));
            Add(ref ret, ModelClass.MatchType.窗台石, ExtractTextureIDCTS(ctss));

            // All faces of a prism kind are filed under one key, mirroring the apply path: 墙面 for
            // zhuzis, yandaos, baoguans and GetHalfWalls, 顶面 for hengliangs, 地面 for dts.
            ExtractTextureID(ret, mng.GetZhuzis(), ModelClass.MatchType.墙面, ModelClass.MatchType.墙面, ModelClass.MatchType.墙面);
            ExtractTextureID(ret, mng.GetYanDaos(), ModelClass.MatchType.墙面, ModelClass.MatchType.墙面, ModelClass.MatchType.墙面);
            ExtractTextureID(ret, mng.GetBaoGuans(), ModelClass.MatchType.墙面, ModelClass.MatchType.墙面, ModelClass.MatchType.墙面);
            ExtractTextureID(ret, mng.GetHengLiangs(), ModelClass.MatchType.顶面, ModelClass.MatchType.顶面, ModelClass.MatchType.顶面);
            ExtractTextureID(ret, mng.GetDiTais(), ModelClass.MatchType.地面, ModelClass.MatchType.地面, ModelClass.MatchType.地面);
            ExtractTextureID(ret, mng.GetHalfWalls(), ModelClass.MatchType.墙面, ModelClass.MatchType.墙面, ModelClass.MatchType.墙面);

            return ret;
        }

        /// <summary>
        /// Stores ids by reference when the key is new, so later merges into that key change the
        /// caller's list; an existing key gets the ids appended with no deduplication. The null
        /// branch only replaces the caller's variable because dic is passed by ref.
        /// </summary>
        private static void Add(ref Dictionary<ModelClass.MatchType, List<long>> dic, ModelClass.MatchType t, List<long> ids)
        {
            if(dic == null)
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
        /// Splits each prism's IDs into top, bottom and side lists, then merges them under the
        /// three given keys in that order; with all three keys equal, as at every call here, the
        /// three lists end up appended one after another under one key.
        /// </summary>
        private static void ExtractTextureID<T>(Dictionary<ModelClass.MatchType, List<long>> dic,List<T> target, ModelClass.MatchType up,ModelClass.MatchType down, ModelClass.MatchType round) where T: NewStraightPrismMng
        {
            if(dic == null)
            {
                return;
            }
            if (target == null)
            {
                return;
            }

            // ud, dwn and st deduplicate within themselves only, so an ID found on both a top and
            // a side face is stored twice.
            var ud = new List<long>();
            var dwn = new List<long>();
            var st = new List<long>();

            for (int i = 0; i < target.Count; i++)
            {
                var mng = target[i];
                if (mng == null)
                {
                    continue;
                }

                if (mng.GetMngUp() != null)
                {
                    ExtractTextureID(mng.GetMngUp(), ref ud);
                }

                if (mng.GetMngDown() != null)
                {
                    ExtractTextureID(mng.GetMngDown(), ref dwn);
                }

                var ls = mng.GetLinesMng();
                for (int j = 0; j < ls.Count; j++)
                {
                    var l = ls[j];
                    if (l == null)
                    {
                        continue;
                    }
                    // Both the kit and the round part of every line feed the side list.
                    if (l.GetKit() != null)
                    {
                        ExtractTextureID(l.GetKit(), ref st);
                    }

                    if (l.GetRound() != null)
                    {
                        ExtractTextureID(l.GetRound(), ref st);
                    }
                }
            }

            Add(ref dic, up, ud);
            Add(ref dic, down, dwn);
            Add(ref dic, round, st);
        }

        /// <summary>
        /// Reads the kit of each wall plane related to any room of the layer through the kit
        /// overload, so cut pieces count too; a plane reached from two rooms is read twice, but the
        /// list stays deduplicated.
        /// </summary>
        private static List<long> ExtractTextureIDWall(NewHouseOneLayerMng mng)
        {
            var ret = new List<long>();
            if (mng == null)
            {
                return ret;
            }

            var rooms = mng.GetRooms();
            for (int i = 0; i < rooms.Count; i++)
            {
                var r = rooms[i];
                if(r==null)
                {
                    continue;
                }

                var planes = r.GetRelateWallPlanes();
                for (int j = 0; j < planes.Count; j++)
                {
                    var p = planes[j];
                    if(p==null)
                    {
                        continue;
                    }

                    if(p.GetKit()==null)
                    {
                        continue;
                    }
                    ExtractTextureID(p.GetKit(),ref ret);
                }
            }

            return ret;
        }

        /// <summary>
        /// Ground counterpart; reads the root and the cut pieces of each room's ground kit.
        /// </summary>
        private static List<long> ExtractTextureIDGround(NewHouseOneLayerMng mng)
        {
            var ret = new List<long>();
            if (mng == null)
            {
                return ret;
            }

            var rooms = mng.GetRooms();
            for (int i = 0; i < rooms.Count; i++)
            {
                var r = rooms[i];
                if (r == null)
                {
                    continue;
                }

                if (r.GetGroundPlaneMng() == null)
                {
                    continue;
                }
                if (r.GetGroundPlaneMng().GetKit() == null)
                {
                    continue;
                }

                ExtractTextureID(r.GetGroundPlaneMng().GetKit(), ref ret);
            }

            return ret;
        }

        /// <summary>
        /// Ceiling counterpart with the same null skips.
        /// </summary>
        private static List<long> ExtractTextureIDCeiling(NewHouseOneLayerMng mng)
        {
            var ret = new List<long>();
            if (mng == null)
            {
                return ret;
            }

            var rooms = mng.GetRooms();
            for (int i = 0; i < rooms.Count; i++)
            {
                var r = rooms[i];
                if (r == null)
                {
                    continue;
                }

                if (r.GetCeilingPlaneMng() == null)
                {
                    continue;
                }
                if(r.GetCeilingPlaneMng().GetKit()==null)
                {
                    continue;
                }
                ExtractTextureID(r.GetCeilingPlaneMng().GetKit(), ref ret);
            }

            return ret;
        }

        /// <summary>
        /// One TJX mesh per room, skipped when absent.
        /// </summary>
        private static List<long> ExtractTextureIDTJX(NewHouseOneLayerMng mng)
        {
            var ret = new List<long>();
            if (mng == null)
            {
                return ret;
            }

            var rooms = mng.GetRooms();
            for (int i = 0; i < rooms.Count; i++)
            {
                var r = rooms[i];
                if (r == null)
                {
                    continue;
                }
                if(r.GetTJXMesh()==null)
                {
                    continue;
                }

                ExtractTextureID(r.GetTJXMesh(), ref ret);
            }

            return ret;
        }

        /// <summary>
        /// IDs of the 门槛石 meshes gathered from the layer's walls.
        /// </summary>
        private static List<long> ExtractTextureIDMKS(List<NewCustomMesh> mkss)
        {
            var ret = new List<long>();
            if (mkss == null)
            {
                return ret;
            }

            for (int i = 0; i < mkss.Count; i++)
            {
                if(mkss[i] == null)
                {
                    continue;
                }

                ExtractTextureID(mkss[i], ref ret);
            }

            return ret;
        }
        /// <summary>
        /// IDs of the 窗台石 meshes, gathered the same way.
        /// </summary>
        private static List<long> ExtractTextureIDCTS(List<NewCustomMesh> ctss)
        {
            var ret = new List<long>();
            if (ctss == null)
            {
                return ret;
            }

            for (int i = 0; i < ctss.Count; i++)
            {
                if (ctss[i] == null)
                {
                    continue;
                }

                ExtractTextureID(ctss[i], ref ret);
            }

            return ret;
        }

        /// <summary>
        /// A mesh whose product texture ID is null or -1 contributes nothing, and an ID already in
        /// ids is not added again; meshes with IDs 3, -1, 3 and none leave ids as [3].
        /// </summary>
        private static void ExtractTextureID(NewCustomMesh target, ref List<long> ids)
        {
            if(target == null)
            {
                return;
            }

            var s = target.GetProductTextureID();
            if(s == null)
            {
                return;
            }
            var id = s.Value;
            if(id == -1)
            {
                return;
            }

            if(ids.Contains(id))
            {
                return;
            }

            ids.Add(id);
        }

        /// <summary>
        /// Cut pieces are read one by one through the mesh overload, which also absorbs null
        /// entries.
        /// </summary>
        private static void ExtractTextureID(List<NewCustomCutLinePlaneMesh> target, ref List<long> ids)
        {
            if (target == null)
            {
                return;
            }

            for (int i = 0; i < target.Count; i++)
            {
                ExtractTextureID(target[i], ref ids);
            }
        }

        /// <summary>
        /// A kit contributes its ZdyRoot first and then each cut piece, in that order.
        /// </summary>
        private static void ExtractTextureID(NewPlaneMeshKit target, ref List<long> ids)
        {
            if (target == null)
            {
                return;
            }

            ExtractTextureID(target.GetZdyRoot(), ref ids);
            ExtractTextureID(target.GetZdyCut(), ref ids);
        }



        /// <summary>
        /// Resolves each related wall plane to the NewWallMng it belongs to, keeping each wall once
        /// in first-seen order; planes with no owning wall are skipped.
        /// </summary>
        private static List<NewWallMng> GetWallMngsByRoomMngs(List<NewRoomMng> rs)
        {
            var walls = new List<NewWallMng>();
            if (rs == null)
            {
                return walls;
            }

            for (int i = 0; i < rs.Count; i++)
            {
                var r = rs[i];
                if(r==null)
                {
                    continue;
                }

                var planes = r.GetRelateWallPlanes();
                for (int j = 0; j < planes.Count; j++)
                {
                    var p = planes[j];
                    if(p==null)
                    {
                        continue;
                    }
                    var w = p.GetBelong<NewWallMng>();

                    if(w == null)
                    {
                        continue;
                    }
                    if(walls.Contains(w))
                    {
                        continue;
                    }

                    walls.Add(w);
                }
            }


            return walls;
        }

        /// <summary>
        /// Rooms are first turned into their distinct walls, so a wall shared by two target rooms
        /// is visited once.
        /// </summary>
        private static void GetDoorWindowCustomMesh(List<NewRoomMng> rs, ref List<NewCustomMesh> mkss, ref List<NewCustomMesh> ctss, ref List<NewCustomMesh> dws)
        {
            if(rs==null)
            {
                return;
            }
            GetDoorWindowCustomMesh(GetWallMngsByRoomMngs(rs), ref mkss, ref ctss, ref dws);
        }

        /// <summary>
        /// Visits each non-null wall; the three lists accumulate across all walls.
        /// </summary>
        private static void GetDoorWindowCustomMesh(List<NewWallMng> walls, ref List<NewCustomMesh> mkss, ref List<NewCustomMesh> ctss, ref List<NewCustomMesh> dws)
        {
            if(walls == null)
            {
                return;
            }

            for (int i = 0; i < walls.Count; i++)
            {
                var w = walls[i];
                if(w == null)
                {
                    continue;
                }

                GetDoorWindowCustomMesh(w, ref mkss, ref ctss, ref dws);
            }
        }

        /// <summary>
        /// Each wall contributes two kinds of openings: the managers from GetDWMngs and the
        /// NewWindowPCMng managers from GetPCMngs.
        /// </summary>
        private static void GetDoorWindowCustomMesh(NewWallMng w, ref List<NewCustomMesh> mkss, ref List<NewCustomMesh> ctss, ref List<NewCustomMesh> dws)
        {
            if(w==null)
            {
                return;
            }

            GetDoorWindowCustomMesh(w.GetDWMngs(),ref mkss, ref ctss, ref dws);
            GetDoorWindowCustomMesh(w.GetPCMngs(), ref mkss, ref ctss, ref dws);
        }

        /// <summary>
        /// Each NewDoorWindowMng sorts its own pieces into the three lists through its
        /// GetDoorWindowCustomMesh method.
        /// </summary>
        private static void GetDoorWindowCustomMesh(List<NewDoorWindowMng> _dws,ref List<NewCustomMesh> mkss, ref List<NewCustomMesh> ctss, ref List<NewCustomMesh> dws)
        {
            if(_dws == null)
            {
                return;
            }

            for (int i = 0; i < _dws.Count; i++)
            {
                var d = _dws[i];
                if(d==null)
                {
                    continue;
                }

                d.GetDoorWindowCustomMesh(ref mkss, ref ctss, ref dws);
            }
        }

        private static void GetDoorWindowCustomMesh(List<NewWindowPCMng> pcs, ref List<NewCustomMesh> mkss, ref List<NewCustomMesh> ctss, ref List<NewCustomMesh> dws)
        {
            if(pcs == null)
            {
                return;
            }

            for (int i = 0; i < pcs.Count; i++)
            {
                GetDoorWindowCustomMesh(pcs[i], ref mkss, ref ctss, ref dws);
            }
        }

        /// <summary>
        /// A NewWindowPCMng never adds to mkss: its down mesh goes to ctss and its up mesh to dws,
        /// each once via Contains.
        /// </summary>
        private static void GetDoorWindowCustomMesh(NewWindowPCMng dw, ref List<NewCustomMesh> mkss, ref List<NewCustomMesh> ctss, ref List<NewCustomMesh> dws)
        {
            if(dw==null)
            {
                return;
            }

            if(dw.GetDownMng()!=null)
            {
                if(!ctss.Contains(dw.GetDownMng()))
                {
                    ctss.Add(dw.GetDownMng());
                }
            }

            if(dw.GetUpMng()!=null)
            {
                if (!dws.Contains(dw.GetUpMng()))
                {
                    dws.Add(dw.GetUpMng());
                }
            }

            // The left and right parts add their kit's ZdyRoot to dws only when the kit has no cut
            // pieces, matching the kit rule of the apply path, so a cut side keeps its piece
            // textures.
            if(dw.GetLeftMng()!=null && dw.GetLeftMng().GetKit()!=null )
            {
                if (dw.GetLeftMng().GetKit().GetZdyCut() == null || dw.GetLeftMng().GetKit().GetZdyCut().Count==0)
                {
                    if (dw.GetLeftMng().GetKit().GetZdyRoot() != null && !dws.Contains(dw.GetLeftMng().GetKit().GetZdyRoot()))
                    {
                        dws.Add(dw.GetLeftMng().GetKit().GetZdyRoot());
                    }
                }
            }
            if (dw.GetRightMng() != null && dw.GetRightMng().GetKit() != null)
            {
                if (dw.GetRightMng().GetKit().GetZdyCut() == null || dw.GetRightMng().GetKit().GetZdyCut().Count == 0)
                {
                    if (dw.GetRightMng().GetKit().GetZdyRoot() != null && !dws.Contains(dw.GetRightMng().GetKit().GetZdyRoot()))
                    {
                        dws.Add(dw.GetRightMng().GetKit().GetZdyRoot());
                    }
                }
            }
        }
    }
}
