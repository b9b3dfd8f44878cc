/*
 * Builds a tree of rooms for one floor of a house and derives per-room features from walls,
 * openings and placed model groups. ToRooms is the entry point. It wraps each room manager that
 * has a polygon in a Room and gives each model group to the first room whose polygon holds the
 * group's centre. It then finds the entrance room, links the tree outward through door-bearing
 * walls with TakeRoomLevel, and fills in the features with InitRoomData. Parent and child links
 * are the state shared between these steps, and the Find and FindRootRoom helpers map room
 * managers back to Room objects and walk up to the root.
 */
using System.Collections.Generic;
using System.Linq;
using Data.House.Client;
using UnityEngine;

namespace AI.House
{
    /// <summary>
    /// Wraps one room manager with the model groups assigned to it, its place in the door-connected
    /// tree, and the features filled in by InitRoomData; every feature keeps its default value
    /// until that method runs.
    /// </summary>
    public class Room
    {
        /// <summary>
        /// The room manager this node wraps; both Find overloads match rooms to managers by
        /// reference on this property.
        /// </summary>
        public NewRoomMng mng { get; protected set; }
        /// <summary>
        /// Model groups whose centres fell inside this room's polygon in ToRooms; a group is
        /// removed from the pool once assigned, so it belongs to at most one room.
        /// </summary>
        public List<ModelGroupCtl> models { get; protected set; }

        /// <summary>
        /// Parent in the tree rooted at the entrance room; stays null for the root and for any room
        /// never reached through a door.
        /// </summary>
        public Room p_node { get; protected set; }
        /// <summary>
        /// Rooms linked below this one by TakeRoomLevel; AddChildRoom keeps each entry unique.
        /// </summary>
        public List<Room> child_nodes { get; protected set; }


        //战略值
        public AIRoomType ai_room_type { get; protected set;}
        //【面积】
        public float area_m { get; protected set; }
        //【相对于存储面积的占比】 0到1
        public float area_rank_bl { get; protected set;}

        //下一级子节点总数量
        public int child_num { get; protected set;}
        //同级兄弟节点数量
        public int brother_num{ get; protected set;}
        //【窗总长度m】
        public float win_all_len_m{ get; protected set;}
        //【入户门距离m】
        public float ruhu_door_dis_m { get; set;}


        //【总长/总宽m比】 数字 无单位
        public float width_length_bl { get; set;}

        //【包含入户门】
        public bool b_have_ruhu { get; protected set; }
        //【包含落地窗】
        public bool b_have_pc { get; protected set; }


        //【包含沙发】
        public bool b_have_model_sofa { get; protected set; }
        //【包含茶几】
        public bool b_have_model_chaji { get; protected set; }
        //【包含酷卡/电视机】 
        public bool b_have_model_TV { get; protected set; }
        //【包含床】 
        public bool b_have_model_bed { get; protected set; }
        //【包含梳妆台】 
        public bool b_have_model_shuzhuangtai { get; protected set; }
        //【包含床头柜】 
        public bool b_have_model_chuangtougui { get; protected set; }
        //【包含橱柜】 
        public bool b_have_model_chugui { get; protected set; }   
        //【包含厨电】 
        public bool b_have_model_chudian { get; protected set; }
        //【包含卫浴】 
        public bool b_have_model_weiyu { get; protected set; }  
        //【包含餐桌】 
        public bool b_have_model_canzhuo { get; protected set; }  
        //【包含餐椅】 
        public bool b_have_model_canyi { get; protected set; }  
        //【包含书桌】 
        public bool b_have_model_shuzhuo { get; protected set; }  
        //【包含书椅】 
        public bool b_have_model_shuzyi { get; protected set; }  



        /// <summary>
        /// Stores the given model list by reference, without copying, and starts with an empty
        /// child list; features stay at their defaults until InitRoomData runs.
        /// </summary>
        public Room(NewRoomMng mng, List<ModelGroupCtl> models)
        {
           this.mng = mng;
           this.models = models;
           this.child_nodes = new List<Room>();
        }


        /// <summary>
        /// Sets only the upward link; TakeRoomLevel pairs it with AddChildRoom on p so both
        /// directions of the tree agree.
        /// </summary>
        public void SetParentRoom (Room p)
        {
            this.p_node = p;
        }
        /// <summary>
        /// Ignores null and rooms already listed, so a child appears at most once in child_nodes.
        /// </summary>
        public void AddChildRoom (Room c)
        {
            if(c == null)
            {
                return;
            }

            if (this.child_nodes.Contains(c))
            {
                return;
            }
            this.child_nodes.Add(c);
        }

        /// <summary>
        /// Follows p_node links upward recursively until a room with no parent is reached; a room
        /// with no parent returns itself.
        /// </summary>
        public Room FindRootRoom ()
        {
            if(this.p_node == null)
            {
                return this;
            }
            return this.p_node.FindRootRoom();
        }


        /// <summary>
        /// Uses only the first entry, so it returns the root of that room's tree; returns null for
        /// a null or empty list or a null first entry.
        /// </summary>
        public static Room FindRootRoom (List<Room> target)
        {
            if(target == null || target.Count == 0)
            {
                return null;
            }

            Room r0 = target[0];
            if(r0 == null)
            {
                return null;
            }
            return r0.FindRootRoom();
        }

        /// <summary>
        /// Linear search comparing mng by reference; returns the first match, or null for an empty
        /// list, a null manager, or no match.
        /// </summary>
        public static Room Find (List<Room> rooms, NewRoomMng r)
        {
            if (rooms == null || rooms.Count == 0)
            {
                return null;
            }
     
            if (r == null)
            {
                return null;
            }

            for (int i = 0; i < rooms.Count; i++)
            {
                Room w = rooms[i];
                // Entries with no room or no manager are skipped rather than compared.
                if (w == null || w.mng == null)
                {
                    continue;
                }

                if (w.mng == r)
                {
                    return w;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns null when rs is null, otherwise the matching rooms in rs order; managers with no
        /// Room are dropped, so the result can be shorter than rs.
        /// </summary>
        public static List<Room> Find (List<Room> rooms, List<NewRoomMng> rs)
        {
            List<Room> tar = new List<Room>();
            if(rs == null)
            {
                return null;
            }
            for (int i = 0; i < rs.Count; i++)
            {
                Room r = Find(rooms, rs[i]);
                if(r != null)
                {
                    tar.Add(r);
                }
            }
            return tar;
        }

        /// <summary>
        /// Returns null when house is null or has no rooms; otherwise one Room per room manager
        /// that has a polygon, so the result can have fewer entries than GetRooms returned.
        /// </summary>
        public static List<Room> ToRooms (NewHouseOneLayerMng house, List<ModelGroupCtl> models)
        {
            if(house == null)
            {
                return null;
            }

            List<NewRoomMng> rms = house.GetRooms();
            if(rms == null || rms.Count == 0)
            {
                return null;
            }

            // Working copy of the models, so assigned groups can be removed from it without
            // changing the caller's list.
            List<ModelGroupCtl> ms = new List<ModelGroupCtl>();
            if(models != null)
            {
                ms.AddRange(models);
            }
            

            List<Room> rs = new List<Room>();
            for (int i = 0; i < rms.Count; i++)
            {
                var a1 = rms[i];
                if (a1 == null)
                {
                    continue;
                }

                // Rooms without a polygon are skipped here, so they get no Room, no models and no
                // place in the tree.
                List<Vector2> v2s = a1.GetRoomPolygon();
                if(v2s == null)
                {
                    continue;
                }


                //归属房间
                List<ModelGroupCtl> bs = new List<ModelGroupCtl>();
                // Removing a matched group and stepping j back keeps the index on the next unseen
                // group; because matched groups leave the pool, a group inside two overlapping
                // polygons goes to the room listed first.
                for (int j = 0; j < ms.Count; j++)
                {
                    var m = ms[j];
                    if(m == null )
                    {
                        continue;
                    }
                    // The centre is scaled by 1000 and tested on its x and z against the polygon,
                    // with 1.0 passed as the last argument to CheckInPolygon; InitRoomData divides
                    // areas and lengths by the same factor.
                    Vector3 center = m.GetCenterPositon(false) * 1000;
                    if(GeometryHelper.CheckInPolygon(v2s, new Vector2(center.x, center.z), 1.0f))
                    {
                        bs.Add(m);
                        ms.RemoveAt(j);
                        j--;
                    }
                }


                Room r1 = new Room(a1, bs);
                rs.Add(r1);
            }


            //设置父节点
            NewRoomMng ruhu = GetRuHuRoom(house);
            // Without an entrance room no tree is built and InitRoomData is not called, so every
            // room comes back with all features at their defaults.
            if(ruhu == null)
            {
                return rs;
            }

            Room  rmw = Find(rs, ruhu);
            if(rmw == null)
            {
                return rs;
            }
            
            List<Room> finds = new List<Room>();
            // TakeRoomLevel links the tree outward from the entrance room. InitRoomData has to run
            // after it, because child_num and brother_num are read from the parent and child
            // links.
            TakeRoomLevel(house, rmw, rs, ref finds);
            InitRoomData(rs);
            rmw.b_have_ruhu = true;
            return rs;
        }

        /// <summary>
        /// Scans walls in order and returns the single room of the first wall that carries at least
        /// one door and belongs to exactly one room. Walls shared by two rooms are skipped, so a
        /// door between rooms never qualifies; returns null when no wall matches.
        /// </summary>
        private static NewRoomMng GetRuHuRoom (NewHouseOneLayerMng house)
        {
            if(house == null)
            {
                return null;
            }

            List<NewWallMng> ws =  house.GetWalls();
            if(ws == null || ws.Count == 0)
            {
                return null;
            }

            for (int i = 0; i < ws.Count; i++)
            {
                NewWallMng w = ws[i];
                if(w == null)
                {
                    continue;
                }

                List<NewDoorWindowMng> dms = w.GetDWMngs();
                if(dms == null || dms.Count == 0)
                {
                    continue;
                }

                bool isRuhu = false;
                for (int j = 0; j < dms.Count; j++)
                {
                    var d = dms[j];
                    if(d == null)
                    {
                        continue;
                    }

                    if (d.CheckIsDoor())
                    {
                        isRuhu = true;
                        break;
                    }
                }

                if (!isRuhu)
                {
                    continue;
                }


                var rs1 = w.FindBelongRooms();   
                if(rs1 == null || rs1.Count != 1)
                {
                    continue;
                }

                var r1 = rs1[0];
                if(r1 == null)
                {
                    continue;
                }

                return r1;
            }

            return null;
        }

        /// <summary>
        /// Lists the rooms that share a door-bearing wall with target, without target itself and
        /// without duplicates, in wall order. Returns null for null input or a house with no walls,
        /// and an empty list when target has no such wall.
        /// </summary>
        private static List<NewRoomMng> GetPassRooms (NewHouseOneLayerMng house, NewRoomMng target)
        {
            if(house == null || target == null)
            {
                return null;
            }

             List<NewWallMng> ws =  house.GetWalls();
            if(ws == null || ws.Count == 0)
            {
                return null;
            }

            List<NewRoomMng> rs = new List<NewRoomMng>();


            for (int i = 0; i < ws.Count; i++)
            {
                NewWallMng w = ws[i];
                if(w == null)
                {
                    continue;
                }

                List<NewDoorWindowMng> dms = w.GetDWMngs();
                if(dms == null || dms.Count == 0)
                {
                    continue;
                }

                bool isRuhu = false;
                for (int j = 0; j < dms.Count; j++)
                {
                    var d = dms[j];
                    if(d == null)
                    {
                        continue;
                    }

                    if (d.CheckIsDoor())
                    {
                        isRuhu = true;
                        break;
                    }
                }

                if (!isRuhu)
                {
                    continue;
                }


                var rs1 = w.FindBelongRooms();   
                if(rs1 == null)
                {
                    continue;
                }

                // Only walls that touch target matter; every other room on such a wall is
                // reachable from target through its door.
                if(!rs1.Contains(target))
                {
                    continue;
                }

                for (int j = 0; j < rs1.Count; j++)
                {
                    var r = rs1[j];
                    if(r == null || r == target)
                    {
                        continue;
                    }
                    if(rs.Contains(r))
                    {
                        continue;
                    }
                    rs.Add(r);
                }                    
            }
            return rs;
        }

        /// <summary>
        /// Links the tree outward from target: each door neighbour that is not target, its parent,
        /// or a room already in finds becomes a child of target, and then each child is expanded
        /// the same way. finds records every room that has been given a parent, so no room is
        /// attached twice.
        /// </summary>
        private static void TakeRoomLevel (NewHouseOneLayerMng house, Room target, List<Room> rs, ref List<Room> finds)
        {
            if(house == null)
            {
                return;
            }

            if(target == null || target.mng == null)
            {
                return;
            }

            List<NewRoomMng> pass = GetPassRooms(house, target.mng);
            // Find returns null only when pass is null, which happens for a house with no walls;
            // an empty pass list gives an empty fs and ends this branch.
            List<Room> fs = Find(rs, pass);
            
            if(fs == null )
            {
                return;
            }

            for (int i = 0; i < fs.Count; i++)
            {
                var f1 = fs[i];
                if(f1 == null)
                {
                    continue;
                }

                // The parent is also a door neighbour of target; skipping it stops the link from
                // turning back up the tree.
                if(f1 == target.p_node)
                {
                    continue;
                }

                if(f1 == target)
                {
                    continue;
                }

                if(finds.Contains(f1))
                {
                    continue;
                }

                //设置父节点到兄弟节点
                f1.SetParentRoom(target);
                target.AddChildRoom(f1);
                finds.Add(f1);
            }

            // All of target's neighbours are claimed before any recursion, so they become target's
            // children rather than children of one of its descendants.
            for (int i = 0; i < target.child_nodes.Count; i++)
            {
                TakeRoomLevel(house, target.child_nodes[i], rs, ref finds);
            }            
        }

        /// <summary>
        /// Computes each room's own features first, then ranks areas across the whole list, since
        /// the rank needs every area.
        /// </summary>
        private static void InitRoomData (List<Room> rs)
        {
            if (rs == null)
            {
                return;
            }

            for (int i = 0; i < rs.Count; i++)
            {
                var r = rs[i];
                if(r == null)
                {
                    continue;
                }
                r.InitRoomData();
            }
        
            // area_rank_bl is min-max scaled: with areas 5, 10 and 25, the room of 10 gets (10 -
            // 5) / (25 - 5) = 0.25, the smallest gets 0 and the largest 1.
            float min = rs.Min(v => v.area_m);
            float max = rs.Max(v => v.area_m);

            for (int i = 0; i < rs.Count; i++)
            {
                var r = rs[i];
                if(r == null)
                {
                    continue;
                }
                // When all areas are equal, max equals min and every room gets 0 instead of a
                // division by zero.
                r.area_rank_bl = max > min ? (r.area_m - min) / (max - min) : 0f;
            }
        }

        /// <summary>
        /// Fills one room's features from its manager, tree links and assigned models; returns with
        /// every feature at its default when mng is null.
        /// </summary>
        private void InitRoomData ()
        {
            if(mng == null)
            {
                return;
            }

            this.ai_room_type = GetRoomLableName(this.mng);

            // GetArea is divided by 1000 twice: an area of 12,000,000 gives 12.
            this.area_m = mng.GetArea() / 1000 / 1000;


            this.child_num = this.child_nodes.Count;
            // Siblings exclude the room itself: a parent with 3 children gives each of them 2, and
            // a root gives 0.
            this.brother_num = this.p_node == null ? 0 : this.p_node.child_nodes.Count - 1;
            // Only the entrance room is marked as having the entrance door; ToRooms sets it after
            // this runs.
            this.b_have_ruhu = false;


            //窗
            //墙面（所有属于该房间唯一单向）
            List<NewWallPlaneMng> ps =  this.mng.GetRelateWallPlanes();
            // Collects each wall behind this room's wall planes once, keeping only walls that
            // belong to this room alone, so openings on walls shared with a neighbouring room are
            // left out of the window length and the floor-window check.
            List<NewWallMng> ws = new List<NewWallMng>();
            for (int i = 0; i < ps.Count; i++)
            {
                NewWallPlaneMng p = ps[i];
                if(p == null)
                {
                    continue;
                }
    
                NewWallMng w = p.GetBelong<NewWallMng>();
                if(w == null)
                {
                    continue;
                }

                if(ws.Contains(w))
                {
                    continue;
                }

                // A wall that belongs to zero or several rooms is skipped here, even if one of its
                // planes faces this room.
                List<NewRoomMng> rooms = w.FindBelongRooms();
                if(rooms == null || rooms.Count != 1)
                {
                    continue;
                }

                ws.Add(w);
            }

            // Sums the lengths of every non-door opening on the kept walls, each divided by 1000:
            // openings of 1500 and 1800 give 3.3.
            this.win_all_len_m = 0;
            for (int i = 0; i < ws.Count; i++)
            {
                NewWallMng w = ws[i];
                if(w == null)
                {
                    continue;
                }

                List<NewDoorWindowMng> dms = w.GetDWMngs();
                if(dms == null)
                {
                    continue;
                }

                for (int j = 0; j < dms.Count; j++)
                {
                    var m = dms[j];
                    if(m == null)
                    {
                        continue;
                    }

                    if(m.CheckIsDoor())
                    {
                        continue;
                    }
                    this.win_all_len_m += m.GetDWLength() / 1000;
                }
            }

            //落地窗
            b_have_pc = false;
            // b_have_pc becomes true as soon as any kept wall returns a non-empty GetPCMngs list,
            // and the scan stops there.
            for (int i = 0; i < ws.Count; i++)
            {
                NewWallMng w = ws[i];
                if(w == null)
                {
                    continue;
                }

                List<NewWindowPCMng> ms = w.GetPCMngs();
                if(ms != null && ms.Count > 0)
                {
                    b_have_pc = true;
                    break;
                }
            }

            ws.Clear();
            ws = null;






            // Each flag is derived from this room's assigned model groups only, never from groups
            // left unassigned in ToRooms.
            this.b_have_model_sofa = CheckHaveSofa(this.models);
            this.b_have_model_chaji = CheckHaveChaji(this.models);
            this.b_have_model_TV = CheckHaveTV(this.models);
            this.b_have_model_bed = CheckHaveBed(this.models);
            this.b_have_model_shuzhuangtai = CheckHaveShuZhuanTai(this.models);
            this.b_have_model_chuangtougui = CheckHaveChuangTouGui(this.models);
            this.b_have_model_chugui = CheckHaveChuGui(this.models);
            this.b_have_model_chudian = CheckHaveChuDian(this.models);
            this.b_have_model_weiyu = CheckHaveWeiYu(this.models);
            this.b_have_model_canzhuo = CheckHaveCanZhuo(this.models);
            this.b_have_model_canyi = CheckHaveCanYi(this.models);
            this.b_have_model_shuzhuo = CheckHaveShuZhuo(this.models);
            this.b_have_model_shuzyi = CheckHaveShuYi(this.models);
        }


        /// <summary>
        /// Maps the manager's room type to an AIRoomType, with zw and cw both mapping to e_ai_ws.
        /// Any other type falls back to substring matches on the room name, giving e_ai_other when
        /// nothing matches or the name is null.
        /// </summary>
        private static AIRoomType GetRoomLableName(NewRoomMng mng)
        {
            AIRoomType t = AIRoomType.e_ai_other;
            if (mng == null)
            {
                return t;
            }

            RoomLableType rt = mng.GetRoomType();
            string str = mng.GetRoomName();
            switch (rt)
            {
                case RoomLableType.xg:
                    t = AIRoomType.e_ai_xg;
                    break;
                case RoomLableType.kct:
                    t = AIRoomType.e_ai_kct;
                    break;
                case RoomLableType.kt:
                    t = AIRoomType.e_ai_kt;
                    break;
                case RoomLableType.ct:
                    t = AIRoomType.e_ai_ct;
                    break;
                case RoomLableType.zw:
                    t = AIRoomType.e_ai_ws;
                    break;
                case RoomLableType.cw:
                    t = AIRoomType.e_ai_ws;
                    break;
                case RoomLableType.cf:
                    t = AIRoomType.e_ai_cf;
                    break;
                case RoomLableType.wsj:
                    t = AIRoomType.e_ai_wsj;
                    break;
                case RoomLableType.yt:
                    t = AIRoomType.e_ai_yt;
                    break;
                case RoomLableType.ymj:
                    t = AIRoomType.e_ai_ymj;
                    break;
                case RoomLableType.sf:
                    t = AIRoomType.e_ai_sf;
                    break;
                case RoomLableType.gd:
                    t = AIRoomType.e_ai_gd;
                    break;
                default:
                    if (str != null)
                    {
                        // The first matching substring wins, so "客餐厅" is tested before "餐厅", which
                        // it contains; tested the other way round, such a name would map to
                        // e_ai_ct.
                        if (str.Contains("玄关"))
                        {
                            t = AIRoomType.e_ai_xg;
                        }
                        else if (str.Contains("客餐厅"))
                        {
                            t = AIRoomType.e_ai_kct;
                        }
                        else if (str.Contains("客厅"))
                        {
                            t = AIRoomType.e_ai_kt;
                        }
                        else if (str.Contains("餐厅"))
                        {
                            t = AIRoomType.e_ai_ct;
                        }
                        else if (str.Contains("卧室"))
                        {
                            t = AIRoomType.e_ai_ws;
                        }
                        else if (str.Contains("次卧"))
                        {
                            t = AIRoomType.e_ai_ws;
                        }
                        else if (str.Contains("主卧"))
                        {
                            t = AIRoomType.e_ai_ws;
                        }
                        else if (str.Contains("厨房"))
                        {
                            t = AIRoomType.e_ai_cf;
                        }
                        else if (str.Contains("卫生间"))
                        {
                            t = AIRoomType.e_ai_wsj;
                        }
                        else if (str.Contains("阳台"))
                        {
                            t = AIRoomType.e_ai_yt;
                        }
                        else if (str.Contains("衣帽间"))
                        {
                            t = AIRoomType.e_ai_ymj;
                        }
                        else if (str.Contains("书房"))
                        {
                            t = AIRoomType.e_ai_sf;
                        }
                        else if (str.Contains("过道"))
                        {
                            t = AIRoomType.e_ai_gd;
                        }
                  }
                    break;
            }

            return t;
        }


        /// <summary>
        /// Returns true on the first non-null group with a transform whose componentType equals t;
        /// returns false for a null or empty list or when nothing matches.
        /// </summary>
        private static bool CheckHaveComponentType (List<ModelGroupCtl> models ,ModelClass.ComponentType t)
        {
            if(models == null || models.Count == 0)
            {
                return false;
            }

            for (int i = 0; i < models.Count; i++)
            {
                ModelGroupCtl m = models[i];
                if(m == null || m.transform == null)
                {
                    continue;
                }

                if(m.componentType == t)
                {
                    return true;
                }
            }

            return false;
        }

        private static bool CheckHaveLabel (List<ModelGroupCtl> models, string s)
        {
            return false;
        }
        /// <summary>
        /// Wraps CheckHaveComponentType with one fixed component type; the bed, bedside,
        /// dining-table and dining-chair checks below follow the same pattern.
        /// </summary>
        private static bool CheckHaveSofa (List<ModelGroupCtl> models)
        {
            if(CheckHaveComponentType(models, ModelClass.ComponentType.沙发))
            {
                return true;
            }
            return false;
        }
        private static bool CheckHaveChaji(List<ModelGroupCtl> models)
        {
            if(CheckHaveComponentType(models, ModelClass.ComponentType.茶几))
            {
                return true;
            }
            
            return false;
        }
        private static bool CheckHaveTV(List<ModelGroupCtl> models)
        {
            if(CheckHaveLabel(models, "电视"))
            {
                return true;
            }
            
            return false;

        }
        private static bool CheckHaveBed(List<ModelGroupCtl> models)
        {
            if(CheckHaveComponentType(models, ModelClass.ComponentType.床))
            {
                return true;
            }
            return false;
        }
        private static bool CheckHaveShuZhuanTai(List<ModelGroupCtl> models)
        {
            if(CheckHaveLabel(models, "梳妆台"))
            {
                return true;
            }
            return false;
        }
        private static bool CheckHaveChuangTouGui(List<ModelGroupCtl> models)
        {
            if(CheckHaveComponentType(models, ModelClass.ComponentType.床头柜))
            {
                return true;
            }
            return false;
        }
        private static bool CheckHaveChuGui(List<ModelGroupCtl> models)
        {
            if(CheckHaveLabel(models, "橱柜"))
            {
                return true;
            }
            return false;
        }
        private static bool CheckHaveChuDian(List<ModelGroupCtl> models)
        {
            if(CheckHaveLabel(models, "厨电"))
            {
                return true;
            }
            return false;
        }
        private static bool CheckHaveWeiYu(List<ModelGroupCtl> models)
        {
            if(CheckHaveLabel(models, "卫浴"))
            {
                return true;
            }
            return false;
        }
        private static bool CheckHaveCanZhuo(List<ModelGroupCtl> models)
        {
            if(CheckHaveComponentType(models, ModelClass.ComponentType.餐桌))
            {
                return true;
            }
            return false;
        }
        private static bool CheckHaveCanYi(List<ModelGroupCtl> models)
        {
            if(CheckHaveComponentType(models, ModelClass.ComponentType.餐椅))
            {
                return true;
            }
            return false;
        }
        private static bool CheckHaveShuZhuo(List<ModelGroupCtl> models)
        {
            if(CheckHaveLabel(models, "书桌"))
            {
                return true;
            }
            return false;
        }
        private static bool CheckHaveShuYi(List<ModelGroupCtl> models)
        {
            if(CheckHaveLabel(models, "书椅"))
            {
                return true;
            }
            return false;
        }



    }
}
