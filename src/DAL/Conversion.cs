/*
 * Converts a one-floor house model between the client types in Data.House.Client and the server
 * types from ServerData, in both directions, through recursive overloads of ToServer and ToClient.
 * On the way to the server, an int counter passed by ref from ToServer(COneLayerHouse) numbers
 * every part that carries an mb. Each non-null mb is moved out of its part into the single
 * house.buss.meshbus list, stamped with that part's number. On the way back, ToClient first
 * indexes meshbus by meshid, then gives each entry back to the part whose meshid matches. Null
 * elements are dropped from lists, and null lists mostly become empty lists.
 */
using ServerData;
using System.Collections.Generic;
using Tool;

namespace DAL
{
    /// <summary>
    /// Holds no fields. Everything one conversion needs travels in the house argument plus either
    /// the meshid counter (client to server) or the meshid dictionary (server to client). Each
    /// overload receives these from its caller and hands them on to the overloads it calls.
    /// </summary>
    public class Conversion
    {
        #region COneLayerHouse转换
        /// <summary>
        /// Returns a new server house whose parts mirror data and whose mb values are gathered into
        /// house.buss.meshbus. One counter is threaded through every call below, so the numbers
        /// depend on the order of these calls and of each list. Changing that order renumbers parts
        /// but keeps each part paired with its meshbus entry, because both are stamped from the
        /// same counter value.
        /// </summary>
        public static SOneLayerHouse ToServer(Data.House.Client.COneLayerHouse data)
        {
            // A null client house gives an empty server house rather than null, so callers can
            // always read the result.
            if (data == null)
            {
                return new SOneLayerHouse();
            }
            // The first numbered part gets 1. Example: suppose the only mesh-bearing parts are one
            // wall in lines with empty nested lists, then one room whose ground and ceiling have
            // empty nested lists and whose tjx and yjx are null. They get 1, 2 and 3, and the
            // counter ends at 4.
            int meshid = 1;
            SOneLayerHouse house = new SOneLayerHouse();
            // Starts from an empty business collection for this house. AddSMeshBusiness appends to
            // house.buss.meshbus, so this relies on SBusinessDatas creating its meshbus list.
            house.buss = new SBusinessDatas();
            // layer is assigned directly and plays no part in numbering.
            house.layer = data.layer;
            //外轮廓
            house.lines = ToServer(house, data.lines, ref meshid);
            //房间
            house.rooms = ToServer(house, data.rooms, ref meshid);
            //墙体
            house.zhuzis = ToServer(house, data.zhuzis, ref meshid);
            // lines and rooms come first. zhuzis, yandaos, baoguans, ditais, hengliang and
            // halfwalls all pass through the shared straight-prism filler, so inside each of them
            // up, then down, then each line's plane are numbered in that order.
            house.yandaos = ToServer(house, data.yandaos, ref meshid);
            house.baoguans = ToServer(house, data.baoguans, ref meshid);
            house.ditais = ToServer(house, data.ditais, ref meshid);
            house.hengliang = ToServer(house, data.hengliang, ref meshid);
            // height is assigned after all the lists and uses no id, so moving it would not change
            // any numbering.
            house.halfwalls = ToServer(house, data.halfwalls, ref meshid);            house.height = data.height;
            return house;
        }
        #region Common
        /// <summary>
        /// house is unused. The point is rebuilt as a new DPoint2 with the same x and y, so the
        /// server tree holds its own point objects; a null point stays null.
        /// </summary>
        private static Data.Common.DPoint2 ToServer(SOneLayerHouse house, Data.Common.DPoint2 data)
        {
            if (data == null)
            {
                return null;
            }
            return new Data.Common.DPoint2
            {
                x = data.x,
                y = data.y
            };
        }
        /// <summary>
        /// Unlike the other list converters in this class, a null list stays null instead of
        /// turning into an empty list. Null points are dropped, so [p1, null, p2] yields two
        /// points.
        /// </summary>
        private static List<Data.Common.DPoint2> ToServer(SOneLayerHouse house, List<Data.Common.DPoint2> data)
        {
            if (data == null)
            {
                return null;
            }
            List<Data.Common.DPoint2> result = new List<Data.Common.DPoint2>();
            for (int i = 0; i < data.Count; i++)
            {
                Data.Common.DPoint2 temp = ToServer(house, data[i]);
                if (temp != null) { result.Add(temp); }
            }
            return result;
        }
        /// <summary>
        /// start and end go through the point overload, so either may come out null; type and
        /// par_string are assigned directly.
        /// </summary>
        private static Data.Common.DOpenLine ToServer(SOneLayerHouse house, Data.Common.DOpenLine data)
        {
            if (data == null)
            {
                return null;
            }
            return new Data.Common.DOpenLine
            {
                type = data.type,
                start = ToServer(house, data.start),
                end = ToServer(house, data.end),
                par_string = data.par_string
            };
        }
        /// <summary>
        /// Only type and par_string are set on the new object; a null line stays null.
        /// </summary>
        private static Data.Common.DCloseLine ToServer(SOneLayerHouse house, Data.Common.DCloseLine data)
        {
            if (data == null)
            {
                return null;
            }
            return new Data.Common.DCloseLine
            {
                type = data.type,
                par_string = data.par_string
            };
        }
        #endregion
        #region 墙体
        /// <summary>
        /// Center lines are converted in list order with one shared counter. Every numbered part
        /// under an earlier line therefore gets a lower meshid than any part under a later line. A
        /// null list gives an empty list, and null entries are dropped without using an id.
        /// </summary>
        private static List<SCenterLine> ToServer(SOneLayerHouse house, List<Data.House.Client.CCenterLine> data, ref int meshid)
        {
            List<SCenterLine> result = new List<SCenterLine>();
            if (data == null)
            {
                return result;
            }
            for (int i = 0; i < data.Count; i++)
            {
                SCenterLine temp = ToServer(house, data[i], ref meshid);
                if (temp != null) { result.Add(temp); }
            }
            return result;
        }
        /// <summary>
        /// id, type, the two thickness values and half_h are assigned directly. The three child
        /// lists are converted in the fixed order walls, dws, pcs, so all ids used under walls
        /// precede those under dws, which precede those under pcs.
        /// </summary>
        private static SCenterLine ToServer(SOneLayerHouse house, Data.House.Client.CCenterLine data, ref int meshid)
        {
            if (data == null)
            {
                return null;
            }
            return new SCenterLine
            {
                id = data.id,
                type = data.type,
                line = ToServer(house, data.line),
                thickness = data.thickness,
                thickness_down = data.thickness_down,
                half_h = data.half_h,
                walls = ToServer(house, data.walls, ref meshid),
                dws = ToServer(house, data.dws, ref meshid),
                pcs = ToServer(house, data.pcs, ref meshid)
            };
        }
        /// <summary>
        /// Null walls are skipped before any id is drawn, so [w1, null, w2] yields two server walls
        /// and the null costs no number.
        /// </summary>
        private static List<SWall> ToServer(SOneLayerHouse house, List<Data.House.Client.CWall> data, ref int meshid)
        {
            List<SWall> result = new List<SWall>();
            if (data == null)
            {
                return result;
            }
            for (int i = 0; i < data.Count; i++)
            {
                SWall temp = ToServer(house, data[i], ref meshid);
                if (temp != null) { result.Add(temp); }
            }
            return result;
        }
        /// <summary>
        /// Every mesh-bearing part follows the same numbering rule. The part's meshid is read from
        /// the counter first; AddSMeshBusiness then registers mb under that same value and advances
        /// the counter; only then are nested parts converted. Example: with the counter at 5, the
        /// wall gets 5, its mb entry gets 5, and the first nested numbered part gets 6.
        /// </summary>
        private static SWall ToServer(SOneLayerHouse house, Data.House.Client.CWall data, ref int meshid)
        {
            if (data == null)
            {
                return null;
            }
            SWall result = new SWall
            {
                ptype = data.ptype,
                b_yjx = data.b_yjx,
                b_tjx = data.b_tjx,
                meshid = meshid
            };
            // Has to come before the nested conversions. The mb entry is stamped with the
            // counter's current value, so running this after them would give the entry a later
            // number than the meshid already set on the wall. ToClient would then attach that mb
            // to a different part or to none.
            AddSMeshBusiness(house, data.mb, ref meshid);
            // ls, customs, close, pxs and subs may each hold further numbered parts, and their ids
            // follow in this order.
            result.ls = ToServer(house, data.ls, ref meshid);
            result.customs = ToServer(house, data.customs, ref meshid);
            result.close = ToServer(house, data.close, ref meshid);
            result.pxs = ToServer(house, data.pxs, ref meshid);
            // jgg and chams_cut use overloads without the counter, so nothing inside them is
            // numbered.
            result.jgg = ToServer(data.jgg);
            result.chams_cut = ToServer(data.chams_cut);
            result.subs = ToServer(house, data.subs, ref meshid);
            // Custom light is read with GetCustomLight on the client part and stored with
            // SetLight; the ToClient side reverses this with GetLight and SetCustomLight.
            result.SetLight(data.GetCustomLight());
            return result;
        }
        #region 门窗
        /// <summary>
        /// Doors and windows in list order: a null list gives an empty list, null entries are
        /// dropped, and the counter is passed on so each entry's meshs are numbered after the
        /// previous entry's.
        /// </summary>
        private static List<SDoorWindow> ToServer(SOneLayerHouse house, List<Data.House.Client.CDoorWindow> data, ref int meshid)
        {
            List<SDoorWindow> result = new List<SDoorWindow>();
            if (data == null)
            {
                return result;
            }
            for (int i = 0; i < data.Count; i++)
            {
                SDoorWindow temp = ToServer(house, data[i], ref meshid);
                if (temp != null) { result.Add(temp); }
            }
            return result;
        }
        /// <summary>
        /// The door or window itself draws no id; only its meshs do. coms is handed to
        /// Tool.Copy.CopyData rather than to a converter, so nothing in coms is numbered.
        /// </summary>
        private static SDoorWindow ToServer(SOneLayerHouse house, Data.House.Client.CDoorWindow data, ref int meshid)
        {
            if (data == null)
            {
                return null;
            }
            return new SDoorWindow
            {
                type = data.type,
                forward_type = data.forward_type,
                dis = data.dis,
                length = data.length,
                high = data.high,
                start_high = data.start_high,
                coms = Tool.Copy.CopyData(data.coms),
                meshs = ToServer(house, data.meshs, ref meshid),
                par_str = data.par_str,
                b_open = data.b_open
            };
        }
        /// <summary>
        /// Null meshes are skipped without drawing an id; the others are numbered in list order.
        /// </summary>
        private static List<SDWMesh> ToServer(SOneLayerHouse house, List<Data.House.Client.CDWMesh> data, ref int meshid)
        {
            List<SDWMesh> result = new List<SDWMesh>();
            if (data == null)
            {
                return result;
            }
            for (int i = 0; i < data.Count; i++)
            {
                SDWMesh temp = ToServer(house, data[i], ref meshid);
                if (temp != null) { result.Add(temp); }
            }
            return result;
        }
        /// <summary>
        /// Follows the same numbering pattern as a wall: own meshid, then mb registration, then ls,
        /// customs, close, pxs and subs. The ToClient counterpart finds the mb again through this
        /// meshid.
        /// </summary>
        private static SDWMesh ToServer(SOneLayerHouse house, Data.House.Client.CDWMesh data, ref int meshid)
        {
            if (data == null)
            {
                return null;
            }
            SDWMesh result = new SDWMesh
            {
                ptype = data.ptype,
                meshid = meshid
            };
            AddSMeshBusiness(house, data.mb, ref meshid);
            result.ls = ToServer(house, data.ls, ref meshid);
            result.customs = ToServer(house, data.customs, ref meshid);
            result.close = ToServer(house, data.close, ref meshid);
            result.pxs = ToServer(house, data.pxs, ref meshid);
            result.jgg = ToServer(data.jgg);
            result.chams_cut = ToServer(data.chams_cut);
            result.subs = ToServer(house, data.subs, ref meshid);
            result.SetLight(data.GetCustomLight());
            return result;
        }
        #endregion
        #region 外挂(空调，射灯)
        /// <summary>
        /// Window attachments in list order; a null list gives an empty list and null entries are
        /// dropped.
        /// </summary>
        private static List<SWindowPC> ToServer(SOneLayerHouse house, List<Data.House.Client.CWindowPC> data, ref int meshid)
        {
            List<SWindowPC> result = new List<SWindowPC>();
            if (data == null)
            {
                return result;
            }
            for (int i = 0; i < data.Count; i++)
            {
                SWindowPC temp = ToServer(house, data[i], ref meshid);
                if (temp != null) { result.Add(temp); }
            }
            return result;
        }
        /// <summary>
        /// type, forward_type and b_s_to_e are set in the initializer, together with fresh empty
        /// lens and ws lists that are filled just below.
        /// </summary>
        private static SWindowPC ToServer(SOneLayerHouse house, Data.House.Client.CWindowPC data, ref int meshid)
        {
            if (data == null)
            {
                return null;
            }
            SWindowPC result = new SWindowPC
            {
                type = data.type,
                forward_type = data.forward_type,
                b_s_to_e = data.b_s_to_e,
                lens = new List<int>(),
                ws = new List<int>(),
            };
            // AddRange copies the ints into the new lists, so later changes to the client's lists
            // do not reach the server object. data.lens and data.ws must be non-null, because
            // AddRange throws ArgumentNullException on null.
            result.lens.AddRange(data.lens);
            result.ws.AddRange(data.ws);
            result.high = data.high;
            result.start_high = data.start_high;
            // coat goes through the public window-coat overload, which passes four values to the
            // SWindowCoat constructor; a null coat stays null.
            result.coat = ToServer(data.coat);
            // meshs is converted before the four com fields, so any ids it uses come before
            // anything the com conversions might use.
            result.meshs = ToServer(house, data.meshs, ref meshid);
            result.start_com = ToServer(house, data.start_com, ref meshid);
            result.end_com = ToServer(house, data.end_com, ref meshid);
            result.man_com = ToServer(house, data.man_com, ref meshid);
            result.repair_com = ToServer(house, data.repair_com, ref meshid);
            return result;
        }
        /// <summary>
        /// A null outer list gives an empty one. A null inner list is not dropped, because the
        /// inner overload turns it into an empty list, so the outer count is kept. Example: [[a],
        /// null, [b, c]] gives inner lists of sizes 1, 0 and 2.
        /// </summary>
        private static List<List<SPCModel>> ToServer(SOneLayerHouse house, List<List<Data.House.Client.CPCModel>> data, ref int meshid)
        {
            List<List<SPCModel>> result = new List<List<SPCModel>>();
            if (data == null)
            {
                return result;
            }
            for (int i = 0; i < data.Count; i++)
            {
                List<SPCModel> temp = ToServer(house, data[i], ref meshid);
                if (temp != null) { result.Add(temp); }
            }
            return result;
        }
        /// <summary>
        /// Inner list: null gives an empty list and null models are dropped, so [a, null] yields
        /// one model.
        /// </summary>
        private static List<SPCModel> ToServer(SOneLayerHouse house, List<Data.House.Client.CPCModel> data, ref int meshid)
        {
            List<SPCModel> result = new List<SPCModel>();
            if (data == null)
            {
                return result;
            }
            for (int i = 0; i < data.Count; i++)
            {
                SPCModel temp = ToServer(house, data[i], ref meshid);
                if (temp != null) { result.Add(temp); }
            }
            return result;
        }
        /// <summary>
        /// sbl and ebl are assigned and com is handed to Tool.Copy.CopyData. The counter is
        /// accepted but never changed, so PC models use no ids.
        /// </summary>
        private static SPCModel ToServer(SOneLayerHouse house, Data.House.Client.CPCModel data, ref int meshid)
        {
            if (data == null)
            {
                return null;
            }
            return new SPCModel
            {
                sbl = data.sbl,
                ebl = data.ebl,
                com = Tool.Copy.CopyData(data.com)
            };
        }
        #endregion
        #endregion
        #region 房间
        /// <summary>
        /// Rooms are numbered after all center lines, because the entry point converts lines before
        /// rooms. Within this list, null rooms are dropped without drawing an id.
        /// </summary>
        private static List<SRoom> ToServer(SOneLayerHouse house, List<Data.House.Client.CRoom> data, ref int meshid)
        {
            List<SRoom> result = new List<SRoom>();
            if (data == null)
            {
                return result;
            }
            for (int i = 0; i < data.Count; i++)
            {
                SRoom temp = ToServer(house, data[i], ref meshid);
                if (temp != null) { result.Add(temp); }
            }
            return result;
        }
        /// <summary>
        /// Conversion order is tilte, cl_ids, center, ground, ceiling, tjx, yjx, and only the last
        /// four can draw ids. Example: with the counter at 10, ground and ceiling with empty nested
        /// lists, and both tjx and yjx present, the parts get 10, 11, 12 and 13, leaving 14.
        /// </summary>
        private static SRoom ToServer(SOneLayerHouse house, Data.House.Client.CRoom data, ref int meshid)
        {
            if (data == null)
            {
                return null;
            }
            SRoom result = new SRoom
            {
                tilte = ToServer(house, data.tilte, ref meshid),
                cl_ids = new List<int>()
            };
            // cl_ids is copied into a new List<int>; data.cl_ids must be non-null for AddRange.
            result.cl_ids.AddRange(data.cl_ids);
            // center is a single point and uses the counter-free point overload.
            result.center = ToServer(house, data.center);
            result.ground = ToServer(house, data.ground, ref meshid);
            result.ceiling = ToServer(house, data.ceiling, ref meshid);
            result.tjx = ToServer(house, data.tjx, ref meshid);
            result.yjx = ToServer(house, data.yjx, ref meshid);
            return result;
        }
        /// <summary>
        /// Only label and type are carried over; the counter is passed in but not changed.
        /// </summary>
        private static SRoomTitle ToServer(SOneLayerHouse house, Data.House.Client.CRoomTitle data, ref int meshid)
        {
            if (data == null)
            {
                return null;
            }
            return new SRoomTitle
            {
                label = data.label,
                type = data.type,
            };
        }
        /// <summary>
        /// A leaf part: it takes one id and registers its mb, and has no nested lists, so a
        /// non-null YJX always consumes exactly one number.
        /// </summary>
        private static SYJX ToServer(SOneLayerHouse house, Data.House.Client.CYJX data, ref int meshid)
        {
            if (data == null)
            {
                return null;
            }
            SYJX result = new SYJX
            {
                type = data.type,
                par_string = data.par_string,
                meshid = meshid,
            };
            AddSMeshBusiness(house, data.mb, ref meshid);
            result.SetLight(data.GetCustomLight());
            return result;
        }
        /// <summary>
        /// Works like the YJX converter: one id, mb registered under it, light copied; a null input
        /// uses no id.
        /// </summary>
        private static STJX ToServer(SOneLayerHouse house, Data.House.Client.CTJX data, ref int meshid)
        {
            if (data == null)
            {
                return null;
            }
            STJX result = new STJX
            {
                type = data.type,
                par_string = data.par_string,
                meshid = meshid,
            };
            AddSMeshBusiness(house, data.mb, ref meshid);
            result.SetLight(data.GetCustomLight());
            return result;
        }
        /// <summary>
        /// The ground's own id comes first, then the ids for anything in ls, customs, close, pxs
        /// and subs. This matches the wall pattern, so the client-side lookup works the same way.
        /// </summary>
        private static SGround ToServer(SOneLayerHouse house, Data.House.Client.CGround data, ref int meshid)
        {
            if (data == null)
            {
                return null;
            }
            SGround result = new SGround
            {
                meshid = meshid,
            };
            AddSMeshBusiness(house, data.mb, ref meshid);
            result.ls = ToServer(house, data.ls, ref meshid);
            result.customs = ToServer(house, data.customs, ref meshid);
            result.close = ToServer(house, data.close, ref meshid);
            result.pxs = ToServer(house, data.pxs, ref meshid);
            result.jgg = ToServer(data.jgg);
            result.chams_cut = ToServer(data.chams_cut);
            result.subs = ToServer(house, data.subs, ref meshid);
            result.SetLight(data.GetCustomLight());
            return result;
        }
        /// <summary>
        /// Same shape as the ground converter. The room converts ground before ceiling, so every id
        /// under the ground is lower than the ceiling's own id.
        /// </summary>
        private static SCeiling ToServer(SOneLayerHouse house, Data.House.Client.CCeiling data, ref int meshid)
        {
            if (data == null)
            {
                return null;
            }
            SCeiling result = new SCeiling
            {
                meshid = meshid,
            };
            AddSMeshBusiness(house, data.mb, ref meshid);
            result.ls = ToServer(house, data.ls, ref meshid);
            result.customs = ToServer(house, data.customs, ref meshid);
            result.close = ToServer(house, data.close, ref meshid);
            result.pxs = ToServer(house, data.pxs, ref meshid);
            result.jgg = ToServer(data.jgg);
            result.chams_cut = ToServer(data.chams_cut);
            result.subs = ToServer(house, data.subs, ref meshid);
            result.SetLight(data.GetCustomLight());
            return result;
        }
        #endregion
        #region 柱子
        /// <summary>
        /// Pillar list: a null list gives an empty list, and null pillars are dropped without
        /// drawing an id.
        /// </summary>
        private static List<SZhuZi> ToServer(SOneLayerHouse house, List<Data.House.Client.CZhuZi> data, ref int meshid)
        {
            List<SZhuZi> result = new List<SZhuZi>();
            if (data == null)
            {
                return result;
            }
            for (int i = 0; i < data.Count; i++)
            {
                SZhuZi temp = ToServer(house, data[i], ref meshid);
                if (temp != null) { result.Add(temp); }
            }
            return result;
        }
        /// <summary>
        /// Creates the empty server pillar, then lets the shared straight-prism filler write into
        /// it. The call resolves to the four-argument filler, so SZhuZi must be usable as
        /// SStraightPrism and CZhuZi as CStraightPrism. The filler's writes therefore land on the
        /// same instance returned here.
        /// </summary>
        private static SZhuZi ToServer(SOneLayerHouse house, Data.House.Client.CZhuZi data, ref int meshid)
        {
            if (data == null)
            {
                return null;
            }
            SZhuZi result = new SZhuZi();
            ToServer(house, data, result, ref meshid);
            return result;
        }
        #endregion
        #region 檐道
        /// <summary>
        /// Same list pattern as for pillars, kept as a separate overload because the element types
        /// differ.
        /// </summary>
        private static List<SYanDao> ToServer(SOneLayerHouse house, List<Data.House.Client.CYanDao> data, ref int meshid)
        {
            List<SYanDao> result = new List<SYanDao>();
            if (data == null)
            {
                return result;
            }
            for (int i = 0; i < data.Count; i++)
            {
                SYanDao temp = ToServer(house, data[i], ref meshid);
                if (temp != null) { result.Add(temp); }
            }
            return result;
        }
        /// <summary>
        /// Built like the pillar: a new SYanDao is filled in place by the straight-prism filler,
        /// then returned.
        /// </summary>
        private static SYanDao ToServer(SOneLayerHouse house, Data.House.Client.CYanDao data, ref int meshid)
        {
            if (data == null)
            {
                return null;
            }
            SYanDao result = new SYanDao();
            ToServer(house, data, result, ref meshid);
            return result;
        }
        #endregion
        #region 包管
        /// <summary>
        /// Null list gives an empty list and null entries are dropped before any id is drawn.
        /// </summary>
        private static List<SBaoGuan> ToServer(SOneLayerHouse house, List<Data.House.Client.CBaoGuan> data, ref int meshid)
        {
            List<SBaoGuan> result = new List<SBaoGuan>();
            if (data == null)
            {
                return result;
            }
            for (int i = 0; i < data.Count; i++)
            {
                SBaoGuan temp = ToServer(house, data[i], ref meshid);
                if (temp != null) { result.Add(temp); }
            }
            return result;
        }
        /// <summary>
        /// The filler returns nothing, so result is the only handle to the filled object, and it is
        /// returned even if the filler left it unchanged.
        /// </summary>
        private static SBaoGuan ToServer(SOneLayerHouse house, Data.House.Client.CBaoGuan data, ref int meshid)
        {
            if (data == null)
            {
                return null;
            }
            SBaoGuan result = new SBaoGuan();
            ToServer(house, data, result, ref meshid);
            return result;
        }
        #endregion
        #region 地台
        /// <summary>
        /// Platform list handled in the same order-preserving, null-dropping way as the other prism
        /// kinds.
        /// </summary>
        private static List<SDiTai> ToServer(SOneLayerHouse house, List<Data.House.Client.CDiTai> data, ref int meshid)
        {
            List<SDiTai> result = new List<SDiTai>();
            if (data == null)
            {
                return result;
            }
            for (int i = 0; i < data.Count; i++)
            {
                SDiTai temp = ToServer(house, data[i], ref meshid);
                if (temp != null) { result.Add(temp); }
            }
            return result;
        }
        /// <summary>
        /// A new SDiTai is filled by the shared filler; its numbering follows the filler's order of
        /// up, down, then line planes.
        /// </summary>
        private static SDiTai ToServer(SOneLayerHouse house, Data.House.Client.CDiTai data, ref int meshid)
        {
            if (data == null)
            {
                return null;
            }
            SDiTai result = new SDiTai();
            ToServer(house, data, result, ref meshid);
            return result;
        }
        #endregion
        #region 横梁
        /// <summary>
        /// Beam list: null list becomes empty, null beams are skipped without using an id.
        /// </summary>
        private static List<SHengLiang> ToServer(SOneLayerHouse house, List<Data.House.Client.CHengLiang> data, ref int meshid)
        {
            List<SHengLiang> result = new List<SHengLiang>();
            if (data == null)
            {
                return result;
            }
            for (int i = 0; i < data.Count; i++)
            {
                SHengLiang temp = ToServer(house, data[i], ref meshid);
                if (temp != null) { result.Add(temp); }
            }
            return result;
        }
        /// <summary>
        /// A new SHengLiang is filled in place by the shared straight-prism filler.
        /// </summary>
        private static SHengLiang ToServer(SOneLayerHouse house, Data.House.Client.CHengLiang data, ref int meshid)
        {
            if (data == null)
            {
                return null;
            }
            SHengLiang result = new SHengLiang();
            ToServer(house, data, result, ref meshid);
            return result;
        }
        #endregion
        #region 半墙
        /// <summary>
        /// Half walls are the last list converted by the entry point, so their ids are the highest
        /// in the house.
        /// </summary>
        private static List<SHalfWall> ToServer(SOneLayerHouse house, List<Data.House.Client.CHalfWall> data, ref int meshid)
        {
            List<SHalfWall> result = new List<SHalfWall>();
            if (data == null)
            {
                return result;
            }
            for (int i = 0; i < data.Count; i++)
            {
                SHalfWall temp = ToServer(house, data[i], ref meshid);
                if (temp != null) { result.Add(temp); }
            }
            return result;
        }
        /// <summary>
        /// A new SHalfWall is filled by the shared filler and returned.
        /// </summary>
        private static SHalfWall ToServer(SOneLayerHouse house, Data.House.Client.CHalfWall data, ref int meshid)
        {
            if (data == null)
            {
                return null;
            }
            SHalfWall result = new SHalfWall();
            ToServer(house, data, result, ref meshid);
            return result;
        }
        #endregion
        /// <summary>
        /// Copies the shared prism fields from data into an already constructed target, so each
        /// prism subtype keeps its own constructor and this code exists once. If data or last is
        /// null, it returns without touching anything. The caller has already created last, so a
        /// null data leaves that object at its constructor defaults.
        /// </summary>
        private static void ToServer(SOneLayerHouse house, Data.House.Client.CStraightPrism data, SStraightPrism last, ref int meshid)
        {
            if (data == null)
            {
                return;
            }
            if (last == null)
            {
                return;
            }
            // high, start_high and f_angle are assigned directly. up, then down, then the lines
            // are converted in that order, which fixes their numbering.
            last.high = data.high;
            last.start_high = data.start_high;
            last.up = ToServer(house, data.up, ref meshid);
            last.down = ToServer(house, data.down, ref meshid);
            last.f_angle = data.f_angle;
            // Appends to last.lines, so that list must already exist when the object is created,
            // and data.lines must be non-null too. Unlike the list converters, a null converted
            // line is still added here, so the count matches data.lines.
            for (int i = 0; i < data.lines.Count; i++)
            {
                SStraightPrismLine temp = ToServer(house, data.lines[i], ref meshid);
                last.lines.Add(temp);
            }
        }
        /// <summary>
        /// The geometry goes through the open-line overload, then the plane is converted with the
        /// counter, then b_yjx and b_tjx are assigned directly.
        /// </summary>
        private static SStraightPrismLine ToServer(SOneLayerHouse house, Data.House.Client.CStraightPrismLine data, ref int meshid)
        {
            if (data == null)
            {
                return null;
            }
            return new SStraightPrismLine
            {
                line = ToServer(house, data.line),
                plane = ToServer(house, data.plane, ref meshid),
                b_yjx = data.b_yjx,
                b_tjx = data.b_tjx
            };
        }
        #region 平面部件
        /// <summary>
        /// Plane pattern: own meshid, mb registration, then nested lists in the order ls, customs,
        /// close, pxs, subs, then light.
        /// </summary>
        private static SPlane ToServer(SOneLayerHouse house, Data.House.Client.CPlane data, ref int meshid)
        {
            if (data == null)
            {
                return null;
            }
            SPlane result = new SPlane
            {
                meshid=meshid,
            };
            AddSMeshBusiness(house, data.mb, ref meshid);
            result.ls = ToServer(house, data.ls, ref meshid);
            result.customs = ToServer(house, data.customs, ref meshid);
            result.close = ToServer(house, data.close, ref meshid);
            result.pxs = ToServer(house, data.pxs, ref meshid);
            result.jgg = ToServer(data.jgg);
            result.chams_cut = ToServer(data.chams_cut);
            result.subs = ToServer(house, data.subs, ref meshid);
            result.SetLight(data.GetCustomLight());
            return result;
        }
        /// <summary>
        /// Cut areas in list order; a null list gives an empty list and null areas are dropped
        /// without drawing an id.
        /// </summary>
        private static List<SCustomAre> ToServer(SOneLayerHouse house, List<Data.House.Client.CPlaneCustomCutArea> data, ref int meshid)
        {
            List<SCustomAre> result = new List<SCustomAre>();
            if (data == null)
            {
                return result;
            }
            for (int i = 0; i < data.Count; i++)
            {
                SCustomAre temp = ToServer(house, data[i], ref meshid);
                if (temp != null) { result.Add(temp); }
            }
            return result;
        }
        /// <summary>
        /// The area's own id is set before AddSMeshBusiness, then type and offset are assigned,
        /// then lines is converted with the counter. Any numbered part under lines therefore
        /// follows the area's own id.
        /// </summary>
        private static SCustomAre ToServer(SOneLayerHouse house, Data.House.Client.CPlaneCustomCutArea data, ref int meshid)
        {
            if (data == null)
            {
                return null;
            }
            SCustomAre result = new SCustomAre
            {
                meshid=meshid
            };
            AddSMeshBusiness(house, data.mb, ref meshid);
            result.type = data.type;
            result.offset = data.offset;
            result.lines = ToServer(house, data.lines, ref meshid);
            result.SetLight(data.GetCustomLight());
            return result;
        }
        /// <summary>
        /// Close-line areas in list order; null entries are dropped before any id is drawn.
        /// </summary>
        private static List<SPlaneCustomCloseLineArea> ToServer(SOneLayerHouse house, List<Data.House.Client.CPlaneCustomCloseLineArea> data, ref int meshid)
        {
            List<SPlaneCustomCloseLineArea> result = new List<SPlaneCustomCloseLineArea>();
            if (data == null)
            {
                return result;
            }
            for (int i = 0; i < data.Count; i++)
            {
                SPlaneCustomCloseLineArea temp = ToServer(house, data[i], ref meshid);
                if (temp != null) { result.Add(temp); }
            }
            return result;
        }
        /// <summary>
        /// offset is assigned and line is converted with the counter after the area's id. zl goes
        /// through a counter-free overload, then the light is set.
        /// </summary>
        private static SPlaneCustomCloseLineArea ToServer(SOneLayerHouse house, Data.House.Client.CPlaneCustomCloseLineArea data, ref int meshid)
        {
            if (data == null)
            {
                return null;
            }
            SPlaneCustomCloseLineArea result = new SPlaneCustomCloseLineArea
            {
                meshid=meshid
            };
            AddSMeshBusiness(house, data.mb, ref meshid);
            result.offset = data.offset;
            result.line = ToServer(house, data.line, ref meshid);
            result.zl = ToServer(data.zl);
            result.SetLight(data.GetCustomLight());
            return result;
        }
        /// <summary>
        /// PX parts in list order; a null list gives an empty list and null parts are dropped.
        /// </summary>
        private static List<SPlaneCustomPX> ToServer(SOneLayerHouse house, List<Data.House.Client.CPlaneCustomPX> data, ref int meshid)
        {
            List<SPlaneCustomPX> result = new List<SPlaneCustomPX>();
            if (data == null)
            {
                return result;
            }
            for (int i = 0; i < data.Count; i++)
            {
                SPlaneCustomPX temp = ToServer(house, data[i], ref meshid);
                if (temp != null) { result.Add(temp); }
            }
            return result;
        }
        /// <summary>
        /// type and par_string are assigned. cl, ol and zl use one-argument overloads that take no
        /// counter, so the PX part's own id is the only one drawn here.
        /// </summary>
        private static SPlaneCustomPX ToServer(SOneLayerHouse house, Data.House.Client.CPlaneCustomPX data, ref int meshid)
        {
            if (data == null)
            {
                return null;
            }
            SPlaneCustomPX result = new SPlaneCustomPX
            {
                meshid=meshid
            };
            AddSMeshBusiness(house, data.mb, ref meshid);
            result.type = data.type;
            result.par_string = data.par_string;
            result.cl = ToServer(data.cl);
            result.ol = ToServer(data.ol);
            result.zl = ToServer(data.zl);
            result.SetLight(data.GetCustomLight());
            return result;
        }
        /// <summary>
        /// Chamfers: a null list becomes empty and null chamfers are dropped; no counter is
        /// involved.
        /// </summary>
        private static List<SPlaneChamfer> ToServer(List<Data.Common.CPlaneChamfer> data)
        {
            List<SPlaneChamfer> result = new List<SPlaneChamfer>();
            if (data == null)
            {
                return result;
            }
            for (int i = 0; i < data.Count; i++)
            {
                SPlaneChamfer temp = ToServer(data[i]);
                if (temp != null) { result.Add(temp); }
            }
            return result;
        }
        /// <summary>
        /// x and y are assigned and ch is rebuilt through Copy; the ToClient overload mirrors this
        /// shape in reverse.
        /// </summary>
        private static SPlaneChamfer ToServer(Data.Common.CPlaneChamfer data)
        {
            if (data == null)
            {
                return null;
            }
            return new SPlaneChamfer
            {
                x = data.x,
                y = data.y,
                ch = Copy(data.ch)
            };
        }
        /// <summary>
        /// Shared by both directions, since DChamfering is the same type on either side. A new
        /// object with the same t and str is built, and null stays null.
        /// </summary>
        private static Data.Common.DChamfering Copy(Data.Common.DChamfering data)
        {
            if (data == null)
            {
                return null;
            }
            return new Data.Common.DChamfering
            {
                t = data.t,
                str = data.str
            };
        }
        /// <summary>
        /// Plane subs in list order; null ones are dropped without drawing an id.
        /// </summary>
        private static List<SPlaneSub> ToServer(SOneLayerHouse house, List<Data.House.Client.CPlaneSub> data, ref int meshid)
        {
            List<SPlaneSub> result = new List<SPlaneSub>();
            if (data == null)
            {
                return result;
            }
            for (int i = 0; i < data.Count; i++)
            {
                SPlaneSub temp = ToServer(house, data[i], ref meshid);
                if (temp != null) { result.Add(temp); }
            }
            return result;
        }
        /// <summary>
        /// Numbered like a plane. belong_pol and data_pol are converted after the light through
        /// two-argument overloads that take no counter, and offset is assigned last.
        /// </summary>
        private static SPlaneSub ToServer(SOneLayerHouse house, Data.House.Client.CPlaneSub data, ref int meshid)
        {
            if (data == null)
            {
                return null;
            }
            SPlaneSub result = new SPlaneSub
            {
                meshid=meshid
            };
            AddSMeshBusiness(house, data.mb, ref meshid);
            result.ls = ToServer(house, data.ls, ref meshid);
            result.customs = ToServer(house, data.customs, ref meshid);
            result.close = ToServer(house, data.close, ref meshid);
            result.pxs = ToServer(house, data.pxs, ref meshid);
            result.jgg = ToServer(data.jgg);
            result.chams_cut = ToServer(data.chams_cut);
            result.subs = ToServer(house, data.subs, ref meshid);
            result.SetLight(data.GetCustomLight());
            result.belong_pol = ToServer(house, data.belong_pol);
            result.data_pol = ToServer(house, data.data_pol);
            result.offset = data.offset;
            return result;
        }
        #region CCutArea
        /// <summary>
        /// Custom lines: a null list becomes empty and null entries are dropped.
        /// </summary>
        private static List<SCustomLine> ToServer(SOneLayerHouse house, List<Data.House.Client.CCustomLine> data, ref int meshid)
        {
            List<SCustomLine> result = new List<SCustomLine>();
            if (data == null)
            {
                return result;
            }
            for (int i = 0; i < data.Count; i++)
            {
                SCustomLine temp = ToServer(house, data[i], ref meshid);
                if (temp != null) { result.Add(temp); }
            }
            return result;
        }
        /// <summary>
        /// Only line_id is kept; the counter is passed on the call but not used.
        /// </summary>
        private static SCustomLine ToServer(SOneLayerHouse house, Data.House.Client.CCustomLine data, ref int meshid)
        {
            if (data == null)
            {
                return null;
            }
            return new SCustomLine
            {
                line_id = data.line_id
            };
        }
        /// <summary>
        /// Cut lines in list order. Each may hold round data whose parts draw ids, so the order
        /// here affects numbering.
        /// </summary>
        private static List<SCutLine> ToServer(SOneLayerHouse house, List<Data.House.Client.CPlaneCustomCutLine> data, ref int meshid)
        {
            List<SCutLine> result = new List<SCutLine>();
            if (data == null)
            {
                return result;
            }
            for (int i = 0; i < data.Count; i++)
            {
                SCutLine temp = ToServer(house, data[i], ref meshid);
                if (temp != null) { result.Add(temp); }
            }
            return result;
        }
        /// <summary>
        /// cut_line_id is assigned, line goes through a counter-free overload, and round is
        /// converted last, with the counter.
        /// </summary>
        private static SCutLine ToServer(SOneLayerHouse house, Data.House.Client.CPlaneCustomCutLine data, ref int meshid)
        {
            if (data == null)
            {
                return null;
            }
            return new SCutLine
            {
                cut_line_id = data.cut_line_id,
                line = ToServer(house, data.line),
                round = ToServer(house, data.round, ref meshid)
            };
        }
        #endregion
        #region CPlaneCustomCloseLine
        /// <summary>
        /// line is converted without the counter, then round with it; a null close line stays null
        /// and uses no id.
        /// </summary>
        private static SPlaneCustomCloseLine ToServer(SOneLayerHouse house, Data.House.Client.CPlaneCustomCloseLine data, ref int meshid)
        {
            if (data == null)
            {
                return null;
            }
            return new SPlaneCustomCloseLine
            {
                line = ToServer(house, data.line),
                round = ToServer(house, data.round, ref meshid)
            };
        }
        #endregion
        /// <summary>
        /// From here down to the DZhenLie overload, the one-argument converters work on Data.Common
        /// types used on both sides. Each returns null for null and otherwise whatever
        /// Tool.Copy.CopyData returns. None takes the counter, so nothing under them is numbered.
        /// </summary>
        private static Data.Common.DJGG ToServer(Data.Common.DJGG data)
        {
            if (data == null)
            {
                return null;
            }
            return Tool.Copy.CopyData(data);
        }
        private static Data.Common.DRect ToServer(Data.Common.DRect data)
        {
            if (data == null)
            {
                return null;
            }
            return Tool.Copy.CopyData(data);
        }
        private static Data.Common.DPalneAreaBL ToServer(Data.Common.DPalneAreaBL data)
        {
            if (data == null)
            {
                return null;
            }
            return Tool.Copy.CopyData(data);
        }
        private static Data.Common.DAreaLocation ToServer(Data.Common.DAreaLocation data)
        {
            if (data == null)
            {
                return null;
            }
            return Tool.Copy.CopyData(data);
        }
        private static Data.Common.DPlaneCustomPXGroupOpenLine ToServer(Data.Common.DPlaneCustomPXGroupOpenLine data)
        {
            if (data == null)
            {
                return null;
            }
            return Tool.Copy.CopyData(data);
        }
        /// <summary>
        /// Null list gives an empty list and null elements are dropped. This overload is also used
        /// to rebuild ls in the DPlaneCustomPXOpenLine overload.
        /// </summary>
        private static List<Data.Common.DPlaneCustomPXGroupOpenLine> ToServer(List<Data.Common.DPlaneCustomPXGroupOpenLine> data)
        {
            List<Data.Common.DPlaneCustomPXGroupOpenLine> result = new List<Data.Common.DPlaneCustomPXGroupOpenLine>();
            if (data == null)
            {
                return result;
            }
            for (int i = 0; i < data.Count; i++)
            {
                Data.Common.DPlaneCustomPXGroupOpenLine temp = ToServer(data[i]);
                if (temp != null) { result.Add(temp); }
            }
            return result;
        }
        private static Data.Common.DPlaneCustomPXCloseLine ToServer(Data.Common.DPlaneCustomPXCloseLine data)
        {
            if (data == null)
            {
                return null;
            }
            return Tool.Copy.CopyData(data);
        }
        /// <summary>
        /// Not handed to CopyData like its neighbours: a new DPlaneCustomPXOpenLine gets only ls,
        /// rebuilt element by element through the list overload above.
        /// </summary>
        private static Data.Common.DPlaneCustomPXOpenLine ToServer(Data.Common.DPlaneCustomPXOpenLine data)
        {
            if (data == null)
            {
                return null;
            }
            return new Data.Common.DPlaneCustomPXOpenLine
            {
                ls = ToServer(data.ls)
            };
        }
        private static Data.Common.DZhenLie ToServer(Data.Common.DZhenLie data)
        {
            if (data == null)
            {
                return null;
            }
            return Tool.Copy.CopyData(data);
        }
        #region 部件扣洞
        /// <summary>
        /// type and par_string are assigned, then plane, hornys and ebline are converted in that
        /// order. The plane's ids come first, then each horny line in list order, then the edge
        /// bar.
        /// </summary>
        private static SRoundData ToServer(SOneLayerHouse house, Data.House.Client.CRoundData data, ref int meshid)
        {
            if (data == null)
            {
                return null;
            }
            return new SRoundData
            {
                type = data.type,
                par_string = data.par_string,
                plane = ToServer(house, data.plane, ref meshid),
                hornys = ToServer(house, data.hornys, ref meshid),
                ebline = ToServer(house, data.ebline, ref meshid),
            };
        }
        /// <summary>
        /// Horny lines: a null list gives an empty list, and null entries are dropped without
        /// drawing an id.
        /// </summary>
        private static List<SHornyLine> ToServer(SOneLayerHouse house, List<Data.House.Client.CHornyLine> data, ref int meshid)
        {
            List<SHornyLine> result = new List<SHornyLine>();
            if (data == null)
            {
                return result;
            }
            for (int i = 0; i < data.Count; i++)
            {
                SHornyLine temp = ToServer(house, data[i], ref meshid);
                if (temp != null) { result.Add(temp); }
            }
            return result;
        }
        /// <summary>
        /// A leaf part like YJX: one id, mb registered under it, then pos, type, par_string and
        /// light assigned.
        /// </summary>
        private static SHornyLine ToServer(SOneLayerHouse house, Data.House.Client.CHornyLine data, ref int meshid)
        {
            if (data == null)
            {
                return null;
            }
            SHornyLine result = new SHornyLine
            {
                meshid=meshid
            };
            AddSMeshBusiness(house, data.mb, ref meshid);
            result.pos = data.pos;
            result.type = data.type;
            result.par_string = data.par_string;
            result.SetLight(data.GetCustomLight());
            return result;
        }
        /// <summary>
        /// type and the id are set together, mb is registered, then par_string and light are set;
        /// one id per non-null edge bar.
        /// </summary>
        private static SEdgeBar ToServer(SOneLayerHouse house, Data.House.Client.CEdgeBar data, ref int meshid)
        {
            if (data == null)
            {
                return null;
            }
            SEdgeBar result = new SEdgeBar
            {
                type = data.type,
                meshid=meshid
            };
            AddSMeshBusiness(house, data.mb, ref meshid);
            result.par_string = data.par_string;
            result.SetLight(data.GetCustomLight());
            return result;
        }
        #endregion
        #endregion
        #region 材料
        /// <summary>
        /// Stamps the counter's current value as the entry's meshid without advancing it.
        /// AddSMeshBusiness does the advance after this returns, which is what makes the entry and
        /// its owner share a number.
        /// </summary>
        private static SMeshBusiness ToServer(SOneLayerHouse house, Data.House.Client.CMeshBusiness data, ref int meshid)
        {
            if (data == null)
            {
                return null;
            }
            return new SMeshBusiness
            {
                meshid = meshid,
                products = ToServer(house, data.products),
                way = ToServer(house, data.way),
                coms = ToServer(data.coms),
            };
        }
        /// <summary>
        /// Mesh models: a null list gives an empty list and null models are dropped.
        /// </summary>
        private static List<SMeshModel> ToServer(List<Data.House.Client.CMeshModel> list)
        {
            List<SMeshModel> result = new List<SMeshModel>();
            if (list == null)
            {
                return result;
            }
            for (int i = 0; i < list.Count; i++)
            {
                SMeshModel temp = ToServer(list[i]);
                if (temp != null) { result.Add(temp); }
            }
            return result;
        }
        /// <summary>
        /// com is handed to Tool.Copy.CopyData; a null model stays null.
        /// </summary>
        private static SMeshModel ToServer(Data.House.Client.CMeshModel data)
        {
            if (data == null)
            {
                return null;
            }
            return new SMeshModel
            {
                com = Tool.Copy.CopyData(data.com)
            };
        }
        /// <summary>
        /// Public overload; null stays null. show, offset_len, offset_width and offset_hd are
        /// passed positionally, so they must line up with the SWindowCoat constructor's parameter
        /// order.
        /// </summary>
        public static SWindowCoat ToServer(Data.House.Client.CWindowCoat data)
        {
            if (data == null)
            {
                return null;
            }
            return new SWindowCoat(data.show, data.offset_len, data.offset_width, data.offset_hd);
        }
        /// <summary>
        /// jigsaw goes through its own overload; rotate and the u/v start and zoom values are
        /// assigned directly.
        /// </summary>
        private static SWay ToServer(SOneLayerHouse house, Data.House.Client.CWay data)
        {
            if (data == null)
            {
                return null;
            }
            return new SWay
            {
                jigsaw = ToServer(house, data.jigsaw),
                rotate = data.rotate,
                u_start = data.u_start,
                v_start = data.v_start,
                u_zoom = data.u_zoom,
                v_zoom = data.v_zoom,
            };
        }
        /// <summary>
        /// t and par are assigned; p is converted through a two-argument overload without the
        /// counter.
        /// </summary>
        private static SJigsaw ToServer(SOneLayerHouse house, Data.House.Client.CJigsaw data)
        {
            if (data == null)
            {
                return null;
            }
            return new SJigsaw
            {
                t = data.t,
                par = data.par,
                p = ToServer(house, data.p)
            };
        }
        /// <summary>
        /// Products: a null list gives an empty list and null entries are dropped.
        /// </summary>
        private static List<SProduct> ToServer(SOneLayerHouse house, List<Data.Common.DProduct> data)
        {
            List<SProduct> result = new List<SProduct>();
            if (data == null)
            {
                return result;
            }
            for (int i = 0; i < data.Count; i++)
            {
                SProduct temp = ToServer(house, data[i]);
                if (temp != null) { result.Add(temp); }
            }
            return result;
        }
        /// <summary>
        /// Only p_id and mat_name are carried into the new SProduct.
        /// </summary>
        private static SProduct ToServer(SOneLayerHouse house, Data.Common.DProduct data)
        {
            if (data == null)
            {
                return null;
            }
            return new SProduct
            {
                p_id = data.p_id,
                mat_name = data.mat_name
            };
        }
        #endregion
        #region 材料
        /// <summary>
        /// Registers one part's mb in the house-wide meshbus list and advances the counter. Every
        /// mesh-bearing part uses one number, and meshbus skips the numbers of parts whose mb is
        /// null. Example: parts numbered 3 and 4, with only the second having an mb, leave one
        /// meshbus entry, with meshid 4. Only when mb is present and house is null does it return
        /// before incrementing.
        /// </summary>
        private static void AddSMeshBusiness(SOneLayerHouse house, Data.House.Client.CMeshBusiness data, ref int meshid)
        {
            SMeshBusiness temp = ToServer(house, data, ref meshid);
            if (temp != null)
            {
                if (house == null)
                {
                    return;
                }
                // Recreates buss when it is null, so the Add below has a holder to write to.
                if (house.buss == null)
                {
                    house.buss = new SBusinessDatas();
                }
                house.buss.meshbus.Add(temp);
            }
            // Reached whether or not mb was null, which is why a part with no mb still consumes
            // its number.
            meshid++;
        }
        /// <summary>
        /// Indexes meshbus by meshid for ToClient. A null house or null buss gives an empty
        /// dictionary, and every part then gets mb null. Null entries are skipped, and for a
        /// repeated meshid the first entry wins: entries (7, A) then (7, B) map 7 to A.
        /// </summary>
        private static Dictionary<int, SMeshBusiness> GetSMeshBusinessDic(SOneLayerHouse data)
        {
            Dictionary<int, SMeshBusiness> dic = new Dictionary<int, SMeshBusiness>();
            if (data == null)
            {
                return dic;
            }
            if (data.buss == null)
            {
                return dic;
            }
            // Walks meshbus in list order, the order entries were added, and needs meshbus to be
            // non-null.
            for (int i = 0; i < data.buss.meshbus.Count; i++)
            {
                SMeshBusiness temp = data.buss.meshbus[i];
                if (temp == null)
                {
                    continue;
                }
                // Checking first keeps a repeated meshid from reaching Dictionary.Add, which
                // throws on a duplicate key.
                if (!dic.ContainsKey(temp.meshid))
                {
                    dic.Add(temp.meshid, temp);
                }
            }
            return dic;
        }
        #endregion
        #endregion
        #region SOneLayerHouse转换
        /// <summary>
        /// Entry point for server-to-client conversion; a null input gives a new empty
        /// COneLayerHouse. Part order matters less here than in ToServer, because each part finds
        /// its mb through its stored meshid rather than through a running counter.
        /// </summary>
        public static Data.House.Client.COneLayerHouse ToClient(SOneLayerHouse data)
        {
            if (data == null)
            {
                return new Data.House.Client.COneLayerHouse();
            }
            // Built once per house and passed to every overload, so each part's lookup is a
            // dictionary hit instead of a scan of meshbus.
            Dictionary<int, SMeshBusiness> meshdic = GetSMeshBusinessDic(data);
            return new Data.House.Client.COneLayerHouse
            {
                layer = data.layer,
                lines = ToClient(data, data.lines, meshdic),
                rooms = ToClient(data, data.rooms, meshdic),
                zhuzis = ToClient(data, data.zhuzis, meshdic),
                yandaos = ToClient(data, data.yandaos, meshdic),
                baoguans = ToClient(data, data.baoguans, meshdic),
                ditais = ToClient(data, data.ditais, meshdic),
                hengliang = ToClient(data, data.hengliang, meshdic),
                halfwalls = ToClient(data, data.halfwalls, meshdic),
                height = data.height,
            };
        }
        #region Common
        /// <summary>
        /// dic is unused; the point is rebuilt with the same x and y, and null stays null.
        /// </summary>
        private static Data.Common.DPoint2 ToClient(SOneLayerHouse house, Data.Common.DPoint2 data, Dictionary<int, SMeshBusiness> dic)
        {
            if (data == null)
            {
                return null;
            }
            return new Data.Common.DPoint2
            {
                x = data.x,
                y = data.y
            };
        }
        /// <summary>
        /// start and end are converted through the three-argument point overload; type and
        /// par_string are assigned.
        /// </summary>
        private static Data.Common.DOpenLine ToClient(SOneLayerHouse house, Data.Common.DOpenLine data, Dictionary<int, SMeshBusiness> dic)
        {
            if (data == null)
            {
                return null;
            }
            return new Data.Common.DOpenLine
            {
                type = data.type,
                start = ToClient(house, data.start, dic),
                end = ToClient(house, data.end, dic),
                par_string = data.par_string
            };
        }
        /// <summary>
        /// Only type and par_string are carried over, mirroring the server-side overload.
        /// </summary>
        private static Data.Common.DCloseLine ToClient(SOneLayerHouse house, Data.Common.DCloseLine data, Dictionary<int, SMeshBusiness> dic)
        {
            if (data == null)
            {
                return null;
            }
            return new Data.Common.DCloseLine
            {
                type = data.type,
                par_string = data.par_string,
            };
        }
        #endregion
        #region 墙体
        /// <summary>
        /// Center lines in list order; a null list gives an empty list and null entries are
        /// dropped.
        /// </summary>
        private static List<Data.House.Client.CCenterLine> ToClient(SOneLayerHouse house, List<SCenterLine> data, Dictionary<int, SMeshBusiness> dic)
        {
            List<Data.House.Client.CCenterLine> result = new List<Data.House.Client.CCenterLine>();
            if (data == null)
            {
                return result;
            }
            for (int i = 0; i < data.Count; i++)
            {
                Data.House.Client.CCenterLine temp = ToClient(house, data[i], dic);
                if (temp != null) { result.Add(temp); }
            }
            return result;
        }
        /// <summary>
        /// Same fields as the server side, with walls, dws and pcs converted through their list
        /// overloads using the shared dictionary.
        /// </summary>
        private static Data.House.Client.CCenterLine ToClient(SOneLayerHouse house, SCenterLine data, Dictionary<int, SMeshBusiness> dic)
        {
            if (data == null)
            {
                return null;
            }
            return new Data.House.Client.CCenterLine
            {
                id = data.id,
                type = data.type,
                line = ToClient(house, data.line, dic),
                thickness = data.thickness,
                thickness_down = data.thickness_down,
                half_h = data.half_h,
                walls = ToClient(house, data.walls, dic),
                dws = ToClient(house, data.dws, dic),
                pcs = ToClient(house, data.pcs, dic)
            };
        }
        /// <summary>
        /// Walls: a null list gives an empty list, null walls are dropped.
        /// </summary>
        private static List<Data.House.Client.CWall> ToClient(SOneLayerHouse house, List<SWall> data, Dictionary<int, SMeshBusiness> dic)
        {
            List<Data.House.Client.CWall> result = new List<Data.House.Client.CWall>();
            if (data == null)
            {
                return result;
            }
            for (int i = 0; i < data.Count; i++)
            {
                Data.House.Client.CWall temp = ToClient(house, data[i], dic);
                if (temp != null) { result.Add(temp); }
            }
            return result;
        }
        /// <summary>
        /// The server meshid is not copied to the client wall; it is used only to fetch the mb, and
        /// the next ToServer call assigns a fresh number.
        /// </summary>
        private static Data.House.Client.CWall ToClient(SOneLayerHouse house, SWall data, Dictionary<int, SMeshBusiness> dic)
        {
            if (data == null)
            {
                return null;
            }
            Data.House.Client.CWall result = new Data.House.Client.CWall();
            result.ptype = data.ptype;
            result.b_yjx = data.b_yjx;
            result.b_tjx = data.b_tjx;
            result.ls = ToClient(house, data.ls, dic);
            result.customs = ToClient(house, data.customs, dic);
            result.close = ToClient(house, data.close, dic);
            result.pxs = ToClient(house, data.pxs, dic);
            result.jgg = ToClient(data.jgg);
            result.chams_cut = ToClient(data.chams_cut);
            result.subs = ToClient(house, data.subs, dic);
            // A meshid with no dictionary entry gives mb null; a null dic has the same effect. For
            // example, a part whose mb was null when converted to the server has no entry.
            if (dic != null && dic.ContainsKey(data.meshid))
            {
                result.mb = ToClient(house, dic[data.meshid]);
            }
            else
            {
                result.mb = null;
            }
            // Light goes back through GetLight on the server part and SetCustomLight on the client
            // part.
            result.SetCustomLight(data.GetLight());
            return result;
        }
        #region 门窗
        /// <summary>
        /// Doors and windows: a null list gives an empty list and null entries are dropped.
        /// </summary>
        private static List<Data.House.Client.CDoorWindow> ToClient(SOneLayerHouse house, List<SDoorWindow> data, Dictionary<int, SMeshBusiness> dic)
        {
            List<Data.House.Client.CDoorWindow> result = new List<Data.House.Client.CDoorWindow>();
            if (data == null)
            {
                return result;
            }
            for (int i = 0; i < data.Count; i++)
            {
                Data.House.Client.CDoorWindow temp = ToClient(house, data[i], dic);
                if (temp != null) { result.Add(temp); }
            }
            return result;
        }
        /// <summary>
        /// coms is handed to Tool.Copy.CopyData and meshs is converted through the list overload;
        /// the other fields are assigned directly.
        /// </summary>
        private static Data.House.Client.CDoorWindow ToClient(SOneLayerHouse house, SDoorWindow data, Dictionary<int, SMeshBusiness> dic)
        {
            if (data == null)
            {
                return null;
            }
            return new Data.House.Client.CDoorWindow
            {
                type = data.type,
                forward_type = data.forward_type,
                dis = data.dis,
                length = data.length,
                high = data.high,
                start_high = data.start_high,
                coms = Tool.Copy.CopyData(data.coms),
                meshs = ToClient(house, data.meshs, dic),
                par_str = data.par_str,
                b_open = data.b_open
            };
        }
        /// <summary>
        /// Door-window meshes in list order, with null meshes dropped.
        /// </summary>
        private static List<Data.House.Client.CDWMesh> ToClient(SOneLayerHouse house, List<SDWMesh> data, Dictionary<int, SMeshBusiness> dic)
        {
            List<Data.House.Client.CDWMesh> result = new List<Data.House.Client.CDWMesh>();
            if (data == null)
            {
                return result;
            }
            for (int i = 0; i < data.Count; i++)
            {
                Data.House.Client.CDWMesh temp = ToClient(house, data[i], dic);
                if (temp != null) { result.Add(temp); }
            }
            return result;
        }
        /// <summary>
        /// Same lookup pattern as the wall: mb is fetched by meshid or set to null.
        /// </summary>
        private static Data.House.Client.CDWMesh ToClient(SOneLayerHouse house, SDWMesh data, Dictionary<int, SMeshBusiness> dic)
        {
            if (data == null)
            {
                return null;
            }
            Data.House.Client.CDWMesh result = new Data.House.Client.CDWMesh();
            result.ptype = data.ptype;
            result.ls = ToClient(house, data.ls, dic);
            result.customs = ToClient(house, data.customs, dic);
            result.close = ToClient(house, data.close, dic);
            result.pxs = ToClient(house, data.pxs, dic);
            result.jgg = ToClient(data.jgg);
            result.chams_cut = ToClient(data.chams_cut);
            result.subs = ToClient(house, data.subs, dic);
            if (dic != null && dic.ContainsKey(data.meshid))
            {

                result.mb = ToClient(house, dic[data.meshid]);
            }
            else
            {
                result.mb = null;
            }
            result.SetCustomLight(data.GetLight());
            return result;
        }
        #endregion
        #region 外挂(空调，射灯)
        /// <summary>
        /// Window attachments: a null list gives an empty list and null entries are dropped.
        /// </summary>
        private static List<Data.House.Client.CWindowPC> ToClient(SOneLayerHouse house, List<SWindowPC> data, Dictionary<int, SMeshBusiness> dic)
        {
            List<Data.House.Client.CWindowPC> result = new List<Data.House.Client.CWindowPC>();
            if (data == null)
            {
                return result;
            }
            for (int i = 0; i < data.Count; i++)
            {
                Data.House.Client.CWindowPC temp = ToClient(house, data[i], dic);
                if (temp != null) { result.Add(temp); }
            }
            return result;
        }
        /// <summary>
        /// lens and ws are copied into fresh lists with AddRange, so data.lens and data.ws must be
        /// non-null.
        /// </summary>
        private static Data.House.Client.CWindowPC ToClient(SOneLayerHouse house, SWindowPC data, Dictionary<int, SMeshBusiness> dic)
        {
            if (data == null)
            {
                return null;
            }
            Data.House.Client.CWindowPC result = new Data.House.Client.CWindowPC
            {
                type = data.type,
                forward_type = data.forward_type,
                b_s_to_e = data.b_s_to_e,
                lens = new List<int>(),
                ws = new List<int>(),
            };
            result.lens.AddRange(data.lens);
            result.ws.AddRange(data.ws);
            result.high = data.high;
            result.start_high = data.start_high;
            result.coat = ToClient(data.coat);
            result.meshs = ToClient(house, data.meshs, dic);
            result.start_com = ToClient(house, data.start_com, dic);
            result.end_com = ToClient(house, data.end_com, dic);
            result.man_com = ToClient(house, data.man_com, dic);
            result.repair_com = ToClient(house, data.repair_com, dic);
            return result;
        }
        /// <summary>
        /// A null inner list becomes an empty inner list rather than being dropped, so the outer
        /// count matches the server data.
        /// </summary>
        private static List<List<Data.House.Client.CPCModel>> ToClient(SOneLayerHouse house, List<List<SPCModel>> data, Dictionary<int, SMeshBusiness> dic)
        {
            List<List<Data.House.Client.CPCModel>> result = new List<List<Data.House.Client.CPCModel>>();
            if (data == null)
            {
                return result;
            }
            for (int i = 0; i < data.Count; i++)
            {
                List<Data.House.Client.CPCModel> temp = ToClient(house, data[i], dic);
                if (temp != null) { result.Add(temp); }
            }
            return result;
        }
        /// <summary>
        /// Null gives an empty list and null models are dropped.
        /// </summary>
        private static List<Data.House.Client.CPCModel> ToClient(SOneLayerHouse house, List<SPCModel> data, Dictionary<int, SMeshBusiness> dic)
        {
            List<Data.House.Client.CPCModel> result = new List<Data.House.Client.CPCModel>();
            if (data == null)
            {
                return result;
            }
            for (int i = 0; i < data.Count; i++)
            {
                Data.House.Client.CPCModel temp = ToClient(house, data[i], dic);
                if (temp != null) { result.Add(temp); }
            }
            return result;
        }
        /// <summary>
        /// sbl and ebl are assigned and com is handed to Tool.Copy.CopyData; dic is not used.
        /// </summary>
        private static Data.House.Client.CPCModel ToClient(SOneLayerHouse house, SPCModel data, Dictionary<int, SMeshBusiness> dic)
        {
            if (data == null)
            {
                return null;
            }
            return new Data.House.Client.CPCModel
            {
                sbl = data.sbl,
                ebl = data.ebl,
                com = Tool.Copy.CopyData(data.com)
            };
        }
        #endregion
        #endregion
        #region 房间
        /// <summary>
        /// Rooms in list order; null rooms are dropped.
        /// </summary>
        private static List<Data.House.Client.CRoom> ToClient(SOneLayerHouse house, List<SRoom> data, Dictionary<int, SMeshBusiness> dic)
        {
            List<Data.House.Client.CRoom> result = new List<Data.House.Client.CRoom>();
            if (data == null)
            {
                return result;
            }
            for (int i = 0; i < data.Count; i++)
            {
                Data.House.Client.CRoom temp = ToClient(house, data[i], dic);
                if (temp != null) { result.Add(temp); }
            }
            return result;
        }
        /// <summary>
        /// Same field order as the server side. cl_ids goes into a new list (data.cl_ids must be
        /// non-null), and ground, ceiling, tjx and yjx each look up their own mb.
        /// </summary>
        private static Data.House.Client.CRoom ToClient(SOneLayerHouse house, SRoom data, Dictionary<int, SMeshBusiness> dic)
        {
            if (data == null)
            {
                return null;
            }
            Data.House.Client.CRoom result = new Data.House.Client.CRoom
            {
                tilte = ToClient(house, data.tilte, dic),
                cl_ids = new List<int>()
            };
            result.cl_ids.AddRange(data.cl_ids);
            result.center = ToClient(house, data.center, dic);
            result.ground = ToClient(house, data.ground, dic);
            result.ceiling = ToClient(house, data.ceiling, dic);
            result.tjx = ToClient(house, data.tjx, dic);
            result.yjx = ToClient(house, data.yjx, dic);
            return result;
        }
        /// <summary>
        /// Only label and type are carried over.
        /// </summary>
        private static Data.House.Client.CRoomTitle ToClient(SOneLayerHouse house, SRoomTitle data, Dictionary<int, SMeshBusiness> dic)
        {
            if (data == null)
            {
                return null;
            }
            return new Data.House.Client.CRoomTitle
            {
                label = data.label,
                type = data.type,
            };
        }
        /// <summary>
        /// type and par_string are assigned, mb is looked up by meshid, then light is set; the
        /// meshid itself is not kept on the client object.
        /// </summary>
        private static Data.House.Client.CYJX ToClient(SOneLayerHouse house, SYJX data, Dictionary<int, SMeshBusiness> dic)
        {
            if (data == null)
            {
                return null;
            }
            Data.House.Client.CYJX result = new Data.House.Client.CYJX();
            result.type = data.type;
            result.par_string = data.par_string;
            if (dic != null && dic.ContainsKey(data.meshid))
            {
                result.mb = ToClient(house, dic[data.meshid]);
            }
            else
            {
                result.mb = null;
            }
            result.SetCustomLight(data.GetLight());
            return result;
        }
        /// <summary>
        /// Mirrors the YJX converter: mb is found by meshid or left null.
        /// </summary>
        private static Data.House.Client.CTJX ToClient(SOneLayerHouse house, STJX data, Dictionary<int, SMeshBusiness> dic)
        {
            if (data == null)
            {
                return null;
            }
            Data.House.Client.CTJX result = new Data.House.Client.CTJX();
            result.type = data.type;
            result.par_string = data.par_string;
            if (dic != null && dic.ContainsKey(data.meshid))
            {
                result.mb = ToClient(house, dic[data.meshid]);
            }
            else
            {
                result.mb = null;
            }
            result.SetCustomLight(data.GetLight());
            return result;
        }
        /// <summary>
        /// The nested lists are rebuilt first, then the ground's own mb is looked up by its meshid.
        /// </summary>
        private static Data.House.Client.CGround ToClient(SOneLayerHouse house, SGround data, Dictionary<int, SMeshBusiness> dic)
        {
            if (data == null)
            {
                return null;
            }
            Data.House.Client.CGround result = new Data.House.Client.CGround();
            result.ls = ToClient(house, data.ls, dic);
            result.customs = ToClient(house, data.customs, dic);
            result.close = ToClient(house, data.close, dic);
            result.pxs = ToClient(house, data.pxs, dic);
            result.jgg = ToClient(data.jgg);
            result.chams_cut = ToClient(data.chams_cut);
            result.subs = ToClient(house, data.subs, dic);
            if (dic != null && dic.ContainsKey(data.meshid))
            {
                result.mb = ToClient(house, dic[data.meshid]);
            }
            else
            {
                result.mb = null;
            }
            result.SetCustomLight(data.GetLight());
            return result;
        }
        /// <summary>
        /// Shaped like the ground converter: nested lists, then the mb lookup, then light.
        /// </summary>
        private static Data.House.Client.CCeiling ToClient(SOneLayerHouse house, SCeiling data, Dictionary<int, SMeshBusiness> dic)
        {
            if (data == null)
            {
                return null;
            }
            Data.House.Client.CCeiling result = new Data.House.Client.CCeiling();
            result.ls = ToClient(house, data.ls, dic);
            result.customs = ToClient(house, data.customs, dic);
            result.close = ToClient(house, data.close, dic);
            result.pxs = ToClient(house, data.pxs, dic);
            result.jgg = ToClient(data.jgg);
            result.chams_cut = ToClient(data.chams_cut);
            result.subs = ToClient(house, data.subs, dic);
            if (dic != null && dic.ContainsKey(data.meshid))
            {
                result.mb = ToClient(house, dic[data.meshid]);
            }
            else
            {
                result.mb = null;
            }
            result.SetCustomLight(data.GetLight());
            return result;
        }
        #endregion
        #region 柱子
        /// <summary>
        /// Pillars: a null list gives an empty list and null pillars are dropped.
        /// </summary>
        private static List<Data.House.Client.CZhuZi> ToClient(SOneLayerHouse house, List<SZhuZi> data, Dictionary<int, SMeshBusiness> dic)
        {
            List<Data.House.Client.CZhuZi> result = new List<Data.House.Client.CZhuZi>();
            if (data == null)
            {
                return result;
            }
            for (int i = 0; i < data.Count; i++)
            {
                Data.House.Client.CZhuZi temp = ToClient(house, data[i], dic);
                if (temp != null) { result.Add(temp); }
            }
            return result;
        }
        /// <summary>
        /// The client filler returns last, but the value is ignored because result is already
        /// filled in place.
        /// </summary>
        private static Data.House.Client.CZhuZi ToClient(SOneLayerHouse house, SZhuZi data, Dictionary<int, SMeshBusiness> dic)
        {
            if (data == null)
            {
                return null;
            }
            Data.House.Client.CZhuZi result = new Data.House.Client.CZhuZi();
            ToClient(house, data, result, dic);
            return result;
        }
        #endregion
        #region 檐道
        /// <summary>
        /// Same list pattern as for pillars.
        /// </summary>
        private static List<Data.House.Client.CYanDao> ToClient(SOneLayerHouse house, List<SYanDao> data, Dictionary<int, SMeshBusiness> dic)
        {
            List<Data.House.Client.CYanDao> result = new List<Data.House.Client.CYanDao>();
            if (data == null)
            {
                return result;
            }
            for (int i = 0; i < data.Count; i++)
            {
                Data.House.Client.CYanDao temp = ToClient(house, data[i], dic);
                if (temp != null) { result.Add(temp); }
            }
            return result;
        }
        /// <summary>
        /// A new CYanDao is filled in place by the client-side straight-prism filler.
        /// </summary>
        private static Data.House.Client.CYanDao ToClient(SOneLayerHouse house, SYanDao data, Dictionary<int, SMeshBusiness> dic)
        {
            if (data == null)
            {
                return null;
            }
            Data.House.Client.CYanDao result = new Data.House.Client.CYanDao();
            ToClient(house, data, result, dic);
            return result;
        }
        #endregion
        #region 包管
        /// <summary>
        /// Null list gives an empty list and null entries are dropped.
        /// </summary>
        private static List<Data.House.Client.CBaoGuan> ToClient(SOneLayerHouse house, List<SBaoGuan> data, Dictionary<int, SMeshBusiness> dic)
        {
            List<Data.House.Client.CBaoGuan> result = new List<Data.House.Client.CBaoGuan>();
            if (data == null)
            {
                return result;
            }
            for (int i = 0; i < data.Count; i++)
            {
                Data.House.Client.CBaoGuan temp = ToClient(house, data[i], dic);
                if (temp != null) { result.Add(temp); }
            }
            return result;
        }
        /// <summary>
        /// A new CBaoGuan is filled by the shared filler and returned.
        /// </summary>
        private static Data.House.Client.CBaoGuan ToClient(SOneLayerHouse house, SBaoGuan data, Dictionary<int, SMeshBusiness> dic)
        {
            if (data == null)
            {
                return null;
            }
            Data.House.Client.CBaoGuan result = new Data.House.Client.CBaoGuan();
            ToClient(house, data, result, dic);
            return result;
        }
        #endregion
        #region 地台
        /// <summary>
        /// Platforms in list order, with nulls dropped.
        /// </summary>
        private static List<Data.House.Client.CDiTai> ToClient(SOneLayerHouse house, List<SDiTai> data, Dictionary<int, SMeshBusiness> dic)
        {
            List<Data.House.Client.CDiTai> result = new List<Data.House.Client.CDiTai>();
            if (data == null)
            {
                return result;
            }
            for (int i = 0; i < data.Count; i++)
            {
                Data.House.Client.CDiTai temp = ToClient(house, data[i], dic);
                if (temp != null) { result.Add(temp); }
            }
            return result;
        }
        /// <summary>
        /// A new CDiTai is filled in place and returned.
        /// </summary>
        private static Data.House.Client.CDiTai ToClient(SOneLayerHouse house, SDiTai data, Dictionary<int, SMeshBusiness> dic)
        {
            if (data == null)
            {
                return null;
            }
            Data.House.Client.CDiTai result = new Data.House.Client.CDiTai();
            ToClient(house, data, result, dic);
            return result;
        }
        #endregion
        #region 横梁
        /// <summary>
        /// Beams in list order, with nulls dropped.
        /// </summary>
        private static List<Data.House.Client.CHengLiang> ToClient(SOneLayerHouse house, List<SHengLiang> data, Dictionary<int, SMeshBusiness> dic)
        {
            List<Data.House.Client.CHengLiang> result = new List<Data.House.Client.CHengLiang>();
            if (data == null)
            {
                return result;
            }
            for (int i = 0; i < data.Count; i++)
            {
                Data.House.Client.CHengLiang temp = ToClient(house, data[i], dic);
                if (temp != null) { result.Add(temp); }
            }
            return result;
        }
        /// <summary>
        /// A new CHengLiang is filled by the shared filler.
        /// </summary>
        private static Data.House.Client.CHengLiang ToClient(SOneLayerHouse house, SHengLiang data, Dictionary<int, SMeshBusiness> dic)
        {
            if (data == null)
            {
                return null;
            }
            Data.House.Client.CHengLiang result = new Data.House.Client.CHengLiang();
            ToClient(house, data, result, dic);
            return result;
        }
        #endregion
        #region 半墙
        /// <summary>
        /// Half walls in list order, with nulls dropped.
        /// </summary>
        private static List<Data.House.Client.CHalfWall> ToClient(SOneLayerHouse house, List<SHalfWall> data, Dictionary<int, SMeshBusiness> dic)
        {
            List<Data.House.Client.CHalfWall> result = new List<Data.House.Client.CHalfWall>();
            if (data == null)
            {
                return result;
            }
            for (int i = 0; i < data.Count; i++)
            {
                Data.House.Client.CHalfWall temp = ToClient(house, data[i], dic);
                if (temp != null) { result.Add(temp); }
            }
            return result;
        }
        /// <summary>
        /// A new CHalfWall is filled by the shared filler.
        /// </summary>
        private static Data.House.Client.CHalfWall ToClient(SOneLayerHouse house, SHalfWall data, Dictionary<int, SMeshBusiness> dic)
        {
            if (data == null)
            {
                return null;
            }
            Data.House.Client.CHalfWall result = new Data.House.Client.CHalfWall();
            ToClient(house, data, result, dic);
            return result;
        }
        #endregion
        /// <summary>
        /// Returns null when either argument is null, and last otherwise; callers ignore the return
        /// value.
        /// </summary>
        private static Data.House.Client.CStraightPrism ToClient(SOneLayerHouse house, SStraightPrism data, Data.House.Client.CStraightPrism last, Dictionary<int, SMeshBusiness> dic)
        {
            if (data == null)
            {
                return null;
            }
            if (last == null)
            {
                return null;
            }
            last.high = data.high;
            last.start_high = data.start_high;
            last.up = ToClient(house, data.up, dic);
            last.down = ToClient(house, data.down, dic);
            last.f_angle = data.f_angle;
            // data.lines must be non-null. Here null converted lines are skipped, so a server list
            // holding a null entry comes back one shorter, unlike the server-side filler, which
            // keeps them.
            for (int i = 0; i < data.lines.Count; i++)
            {
                Data.House.Client.CStraightPrismLine temp = ToClient(house, data.lines[i], dic);
                if (temp != null) { last.lines.Add(temp); }
            }
            return last;
        }
        /// <summary>
        /// line, plane and the two flags are carried over; the plane looks up its own mb through
        /// dic.
        /// </summary>
        private static Data.House.Client.CStraightPrismLine ToClient(SOneLayerHouse house, SStraightPrismLine data, Dictionary<int, SMeshBusiness> dic)
        {
            if (data == null)
            {
                return null;
            }
            return new Data.House.Client.CStraightPrismLine
            {
                line = ToClient(house, data.line, dic),
                plane = ToClient(house, data.plane, dic),
                b_yjx = data.b_yjx,
                b_tjx = data.b_tjx
            };
        }
        #region 平面部件
        /// <summary>
        /// Nested lists are rebuilt first, then the plane's mb is looked up by meshid and light is
        /// set.
        /// </summary>
        private static Data.House.Client.CPlane ToClient(SOneLayerHouse house, SPlane data, Dictionary<int, SMeshBusiness> dic)
        {
            if (data == null)
            {
                return null;
            }
            Data.House.Client.CPlane result = new Data.House.Client.CPlane();
            result.ls = ToClient(house, data.ls, dic);
            result.customs = ToClient(house, data.customs, dic);
            result.close = ToClient(house, data.close, dic);
            result.pxs = ToClient(house, data.pxs, dic);
            result.jgg = ToClient(data.jgg);
            result.chams_cut = ToClient(data.chams_cut);
            result.subs = ToClient(house, data.subs, dic);
            if (dic != null && dic.ContainsKey(data.meshid))
            {
                result.mb = ToClient(house, dic[data.meshid]);
            }
            else
            {
                result.mb = null;
            }
            result.SetCustomLight(data.GetLight());
            return result;
        }
        /// <summary>
        /// Cut areas: a null list gives an empty list and null entries are dropped.
        /// </summary>
        private static List<Data.House.Client.CPlaneCustomCutArea> ToClient(SOneLayerHouse house, List<SCustomAre> data, Dictionary<int, SMeshBusiness> dic)
        {
            List<Data.House.Client.CPlaneCustomCutArea> result = new List<Data.House.Client.CPlaneCustomCutArea>();
            if (data == null)
            {
                return result;
            }
            for (int i = 0; i < data.Count; i++)
            {
                Data.House.Client.CPlaneCustomCutArea temp = ToClient(house, data[i], dic);
                if (temp != null) { result.Add(temp); }
            }
            return result;
        }
        /// <summary>
        /// type, offset and lines are set, then the area's own mb is looked up by meshid.
        /// </summary>
        private static Data.House.Client.CPlaneCustomCutArea ToClient(SOneLayerHouse house, SCustomAre data, Dictionary<int, SMeshBusiness> dic)
        {
            if (data == null)
            {
                return null;
            }
            Data.House.Client.CPlaneCustomCutArea result = new Data.House.Client.CPlaneCustomCutArea();
            result.type = data.type;
            result.offset = data.offset;
            result.lines = ToClient(house, data.lines, dic);
            if (dic != null && dic.ContainsKey(data.meshid))
            {
                result.mb = ToClient(house, dic[data.meshid]);
            }
            else
            {
                result.mb = null;
            }
            result.SetCustomLight(data.GetLight());
            return result;
        }
        /// <summary>
        /// Close-line areas in list order, with nulls dropped.
        /// </summary>
        private static List<Data.House.Client.CPlaneCustomCloseLineArea> ToClient(SOneLayerHouse house, List<SPlaneCustomCloseLineArea> data, Dictionary<int, SMeshBusiness> dic)
        {
            List<Data.House.Client.CPlaneCustomCloseLineArea> result = new List<Data.House.Client.CPlaneCustomCloseLineArea>();
            if (data == null)
            {
                return result;
            }
            for (int i = 0; i < data.Count; i++)
            {
                Data.House.Client.CPlaneCustomCloseLineArea temp = ToClient(house, data[i], dic);
                if (temp != null) { result.Add(temp); }
            }
            return result;
        }
        /// <summary>
        /// offset, line and zl are set, then the mb lookup and light.
        /// </summary>
        private static Data.House.Client.CPlaneCustomCloseLineArea ToClient(SOneLayerHouse house, SPlaneCustomCloseLineArea data, Dictionary<int, SMeshBusiness> dic)
        {
            if (data == null)
            {
                return null;
            }
            Data.House.Client.CPlaneCustomCloseLineArea result = new Data.House.Client.CPlaneCustomCloseLineArea();
            result.offset = data.offset;
            result.line = ToClient(house, data.line, dic);
            result.zl = ToClient(data.zl);
            if (dic != null && dic.ContainsKey(data.meshid))
            {
                result.mb = ToClient(house, dic[data.meshid]);
            }
            else
            {
                result.mb = null;
            }
            result.SetCustomLight(data.GetLight());
            return result;
        }
        /// <summary>
        /// PX parts in list order, with nulls dropped.
        /// </summary>
        private static List<Data.House.Client.CPlaneCustomPX> ToClient(SOneLayerHouse house, List<SPlaneCustomPX> data, Dictionary<int, SMeshBusiness> dic)
        {
            List<Data.House.Client.CPlaneCustomPX> result = new List<Data.House.Client.CPlaneCustomPX>();
            if (data == null)
            {
                return result;
            }
            for (int i = 0; i < data.Count; i++)
            {
                Data.House.Client.CPlaneCustomPX temp = ToClient(house, data[i], dic);
                if (temp != null) { result.Add(temp); }
            }
            return result;
        }
        /// <summary>
        /// cl, ol and zl go through the one-argument overloads, then the PX part's mb is looked up.
        /// </summary>
        private static Data.House.Client.CPlaneCustomPX ToClient(SOneLayerHouse house, SPlaneCustomPX data, Dictionary<int, SMeshBusiness> dic)
        {
            if (data == null)
            {
                return null;
            }
            Data.House.Client.CPlaneCustomPX result = new Data.House.Client.CPlaneCustomPX();
            result.type = data.type;
            result.par_string = data.par_string;
            result.cl = ToClient(data.cl);
            result.ol = ToClient(data.ol);
            result.zl = ToClient(data.zl);
            if (dic != null && dic.ContainsKey(data.meshid))
            {
                result.mb = ToClient(house, dic[data.meshid]);
            }
            else
            {
                result.mb = null;
            }
            result.SetCustomLight(data.GetLight());
            return result;
        }
        /// <summary>
        /// Chamfers: a null list gives an empty list and null chamfers are dropped.
        /// </summary>
        private static List<Data.Common.CPlaneChamfer> ToClient(List<SPlaneChamfer> data)
        {
            List<Data.Common.CPlaneChamfer> result = new List<Data.Common.CPlaneChamfer>();
            if (data == null)
            {
                return result;
            }
            for (int i = 0; i < data.Count; i++)
            {
                Data.Common.CPlaneChamfer temp = ToClient(data[i]);
                if (temp != null) { result.Add(temp); }
            }
            return result;
        }
        /// <summary>
        /// x and y are assigned and ch is rebuilt by the shared Copy helper.
        /// </summary>
        private static Data.Common.CPlaneChamfer ToClient(SPlaneChamfer data)
        {
            if (data == null)
            {
                return null;
            }
            return new Data.Common.CPlaneChamfer
            {
                x = data.x,
                y = data.y,
                ch = Copy(data.ch)
            };
        }
        /// <summary>
        /// Plane subs in list order, with nulls dropped.
        /// </summary>
        private static List<Data.House.Client.CPlaneSub> ToClient(SOneLayerHouse house, List<SPlaneSub> data, Dictionary<int, SMeshBusiness> dic)
        {
            List<Data.House.Client.CPlaneSub> result = new List<Data.House.Client.CPlaneSub>();
            if (data == null)
            {
                return result;
            }
            for (int i = 0; i < data.Count; i++)
            {
                Data.House.Client.CPlaneSub temp = ToClient(house, data[i], dic);
                if (temp != null) { result.Add(temp); }
            }
            return result;
        }
        /// <summary>
        /// Created through CPlaneSub.Create() instead of a constructor call, unlike the other
        /// client parts here. Everything else follows the plane pattern, plus belong_pol, data_pol
        /// and offset.
        /// </summary>
        private static Data.House.Client.CPlaneSub ToClient(SOneLayerHouse house, SPlaneSub data, Dictionary<int, SMeshBusiness> dic)
        {
            if (data == null)
            {
                return null;
            }
            Data.House.Client.CPlaneSub result = Data.House.Client.CPlaneSub.Create();
            result.ls = ToClient(house, data.ls, dic);
            result.customs = ToClient(house, data.customs, dic);
            result.close = ToClient(house, data.close, dic);
            result.pxs = ToClient(house, data.pxs, dic);
            result.jgg = ToClient(data.jgg);
            result.chams_cut = ToClient(data.chams_cut);
            result.subs = ToClient(house, data.subs, dic);
            if (dic != null && dic.ContainsKey(data.meshid))
            {
                result.mb = ToClient(house, dic[data.meshid]);
            }
            else
            {
                result.mb = null;
            }
            result.SetCustomLight(data.GetLight());
            result.belong_pol = ToClient(house, data.belong_pol);
            result.data_pol = ToClient(house, data.data_pol);
            result.offset = data.offset;
            return result;
        }
        #region CCutArea
        /// <summary>
        /// Client-side point list: a null list stays null rather than becoming empty, matching the
        /// server-side point list; null points are dropped.
        /// </summary>
        private static List<Data.Common.DPoint2> ToClient(SOneLayerHouse house, List<Data.Common.DPoint2> data)
        {
            if (data == null)
            {
                return null;
            }
            List<Data.Common.DPoint2> result = new List<Data.Common.DPoint2>();
            for (int i = 0; i < data.Count; i++)
            {
                Data.Common.DPoint2 temp = ToClient(house, data[i]);
                if (temp != null) { result.Add(temp); }
            }
            return result;
        }
        /// <summary>
        /// Two-argument point overload used by the list converter above; it behaves like the
        /// three-argument one but takes no dic.
        /// </summary>
        private static Data.Common.DPoint2 ToClient(SOneLayerHouse house, Data.Common.DPoint2 data)
        {
            if (data == null)
            {
                return null;
            }
            return new Data.Common.DPoint2
            {
                x = data.x,
                y = data.y
            };
        }
        /// <summary>
        /// Custom lines: a null list gives an empty list and null entries are dropped.
        /// </summary>
        private static List<Data.House.Client.CCustomLine> ToClient(SOneLayerHouse house, List<SCustomLine> data, Dictionary<int, SMeshBusiness> dic)
        {
            List<Data.House.Client.CCustomLine> result = new List<Data.House.Client.CCustomLine>();
            if (data == null)
            {
                return result;
            }
            for (int i = 0; i < data.Count; i++)
            {
                Data.House.Client.CCustomLine temp = ToClient(house, data[i], dic);
                if (temp != null) { result.Add(temp); }
            }
            return result;
        }
        /// <summary>
        /// Only line_id is carried over; dic is not used.
        /// </summary>
        private static Data.House.Client.CCustomLine ToClient(SOneLayerHouse house, SCustomLine data, Dictionary<int, SMeshBusiness> dic)
        {
            if (data == null)
            {
                return null;
            }
            return new Data.House.Client.CCustomLine
            {
                line_id = data.line_id
            };
        }
        /// <summary>
        /// Cut lines in list order, with nulls dropped.
        /// </summary>
        private static List<Data.House.Client.CPlaneCustomCutLine> ToClient(SOneLayerHouse house, List<SCutLine> data, Dictionary<int, SMeshBusiness> dic)
        {
            List<Data.House.Client.CPlaneCustomCutLine> result = new List<Data.House.Client.CPlaneCustomCutLine>();
            if (data == null)
            {
                return result;
            }
            for (int i = 0; i < data.Count; i++)
            {
                Data.House.Client.CPlaneCustomCutLine temp = ToClient(house, data[i], dic);
                if (temp != null) { result.Add(temp); }
            }
            return result;
        }
        /// <summary>
        /// cut_line_id is assigned, line is converted, and round is rebuilt with the dictionary so
        /// its parts can find their mb.
        /// </summary>
        private static Data.House.Client.CPlaneCustomCutLine ToClient(SOneLayerHouse house, SCutLine data, Dictionary<int, SMeshBusiness> dic)
        {
            if (data == null)
            {
                return null;
            }
            return new Data.House.Client.CPlaneCustomCutLine
            {
                cut_line_id = data.cut_line_id,
                line = ToClient(house, data.line, dic),
                round = ToClient(house, data.round, dic)
            };
        }
        #endregion
        #region CPlaneCustomCloseLine
        /// <summary>
        /// line and round are rebuilt; round uses dic for the mb lookups beneath it.
        /// </summary>
        private static Data.House.Client.CPlaneCustomCloseLine ToClient(SOneLayerHouse house, SPlaneCustomCloseLine data, Dictionary<int, SMeshBusiness> dic)
        {
            if (data == null)
            {
                return null;
            }
            return new Data.House.Client.CPlaneCustomCloseLine
            {
                line = ToClient(house, data.line, dic),
                round = ToClient(house, data.round, dic)
            };
        }
        #endregion
        /// <summary>
        /// The one-argument ToClient converters below work on Data.Common types used on both sides.
        /// Each returns null for null and otherwise whatever Tool.Copy.CopyData returns.
        /// </summary>
        private static Data.Common.DAreaLocation ToClient(Data.Common.DAreaLocation data)
        {
            if (data == null)
            {
                return null;
            }
            return Tool.Copy.CopyData(data);
        }
        private static Data.Common.DPlaneCustomPXGroupOpenLine ToClient(Data.Common.DPlaneCustomPXGroupOpenLine data)
        {
            if (data == null)
            {
                return null;
            }
            return Tool.Copy.CopyData(data);
        }
        /// <summary>
        /// Elements go through the ToServer overload for DPlaneCustomPXGroupOpenLine, which does
        /// the same null check and CopyData call as the ToClient one just above, so the result is
        /// the same either way.
        /// </summary>
        private static List<Data.Common.DPlaneCustomPXGroupOpenLine> ToClient(List<Data.Common.DPlaneCustomPXGroupOpenLine> data)
        {
            List<Data.Common.DPlaneCustomPXGroupOpenLine> result = new List<Data.Common.DPlaneCustomPXGroupOpenLine>();
            if (data == null)
            {
                return result;
            }
            for (int i = 0; i < data.Count; i++)
            {
                Data.Common.DPlaneCustomPXGroupOpenLine temp = ToServer(data[i]);
                if (temp != null) { result.Add(temp); }
            }
            return result;
        }
        private static Data.Common.DJGG ToClient(Data.Common.DJGG data)
        {
            if (data == null)
            {
                return null;
            }
            return Tool.Copy.CopyData(data);
        }
        private static Data.Common.DRect ToClient(Data.Common.DRect data)
        {
            if (data == null)
            {
                return null;
            }
            return Tool.Copy.CopyData(data);
        }
        private static Data.Common.DPalneAreaBL ToClient(Data.Common.DPalneAreaBL data)
        {
            if (data == null)
            {
                return null;
            }
            return Tool.Copy.CopyData(data);
        }
        private static Data.Common.DPlaneCustomPXCloseLine ToClient(Data.Common.DPlaneCustomPXCloseLine data)
        {
            if (data == null)
            {
                return null;
            }
            return Tool.Copy.CopyData(data);
        }
        /// <summary>
        /// A new DPlaneCustomPXOpenLine gets only ls, rebuilt through the group list overload.
        /// </summary>
        private static Data.Common.DPlaneCustomPXOpenLine ToClient(Data.Common.DPlaneCustomPXOpenLine data)
        {
            if (data == null)
            {
                return null;
            }
            return new Data.Common.DPlaneCustomPXOpenLine()
            {
                ls = ToClient(data.ls)
            };
        }
        private static Data.Common.DZhenLie ToClient(Data.Common.DZhenLie data)
        {
            if (data == null)
            {
                return null;
            }
            return Tool.Copy.CopyData(data);
        }
        #region 部件扣洞
        /// <summary>
        /// type and par_string are assigned; plane, hornys and ebline are rebuilt, and each looks
        /// up its own mb.
        /// </summary>
        private static Data.House.Client.CRoundData ToClient(SOneLayerHouse house, SRoundData data, Dictionary<int, SMeshBusiness> dic)
        {
            if (data == null)
            {
                return null;
            }
            return new Data.House.Client.CRoundData
            {
                type = data.type,
                par_string = data.par_string,
                plane = ToClient(house, data.plane, dic),
                hornys = ToClient(house, data.hornys, dic),
                ebline = ToClient(house, data.ebline, dic),
            };
        }
        /// <summary>
        /// Horny lines in list order, with nulls dropped.
        /// </summary>
        private static List<Data.House.Client.CHornyLine> ToClient(SOneLayerHouse house, List<SHornyLine> data, Dictionary<int, SMeshBusiness> dic)
        {
            List<Data.House.Client.CHornyLine> result = new List<Data.House.Client.CHornyLine>();
            if (data == null)
            {
                return result;
            }
            for (int i = 0; i < data.Count; i++)
            {
                Data.House.Client.CHornyLine temp = ToClient(house, data[i], dic);
                if (temp != null) { result.Add(temp); }
            }
            return result;
        }
        /// <summary>
        /// pos, type and par_string are assigned, then mb is looked up by meshid and light is set.
        /// </summary>
        private static Data.House.Client.CHornyLine ToClient(SOneLayerHouse house, SHornyLine data, Dictionary<int, SMeshBusiness> dic)
        {
            if (data == null)
            {
                return null;
            }
            Data.House.Client.CHornyLine result = new Data.House.Client.CHornyLine();
            result.pos = data.pos;
            result.type = data.type;
            result.par_string = data.par_string;
            if (dic != null && dic.ContainsKey(data.meshid))
            {
                result.mb = ToClient(house, dic[data.meshid]);
            }
            else
            {
                result.mb = null;
            }
            result.SetCustomLight(data.GetLight());
            return result;
        }
        /// <summary>
        /// type and par_string are assigned, then the edge bar's mb is fetched by meshid or left
        /// null.
        /// </summary>
        private static Data.House.Client.CEdgeBar ToClient(SOneLayerHouse house, SEdgeBar data, Dictionary<int, SMeshBusiness> dic)
        {
            if (data == null)
            {
                return null;
            }
            Data.House.Client.CEdgeBar result = new Data.House.Client.CEdgeBar();
            result.type = data.type;
            result.par_string = data.par_string;
            if (dic != null && dic.ContainsKey(data.meshid))
            {
                result.mb = ToClient(house, dic[data.meshid]);
            }
            else
            {
                result.mb = null;
            }
            result.SetCustomLight(data.GetLight());
            return result;
        }
        #endregion
        #endregion
        #region 材料
        /// <summary>
        /// meshid is not copied into the client CMeshBusiness; only products, way and coms are
        /// rebuilt.
        /// </summary>
        private static Data.House.Client.CMeshBusiness ToClient(SOneLayerHouse house, SMeshBusiness data)
        {
            if (data == null)
            {
                return null;
            }
            return new Data.House.Client.CMeshBusiness
            {
                products = ToClient(house, data.products),
                way = ToClient(house, data.way),
                coms = ToClient(data.coms),
            };
        }
        /// <summary>
        /// Mesh models: a null list gives an empty list and null models are dropped.
        /// </summary>
        private static List<Data.House.Client.CMeshModel> ToClient(List<SMeshModel> list)
        {
            List<Data.House.Client.CMeshModel> result = new List<Data.House.Client.CMeshModel>();
            if (list == null)
            {
                return result;
            }
            for (int i = 0; i < list.Count; i++)
            {
                Data.House.Client.CMeshModel temp = ToClient(list[i]);
                if (temp != null) { result.Add(temp); }
            }
            return result;
        }
        /// <summary>
        /// com is handed to Tool.Copy.CopyData; a null model stays null.
        /// </summary>
        private static Data.House.Client.CMeshModel ToClient(SMeshModel data)
        {
            if (data == null)
            {
                return null;
            }
            return new Data.House.Client.CMeshModel
            {
                com = Tool.Copy.CopyData(data.com)
            };
        }
        /// <summary>
        /// Public; null stays null. The four values are passed to the CWindowCoat constructor in
        /// the same order the server side uses.
        /// </summary>
        public static Data.House.Client.CWindowCoat ToClient(SWindowCoat data)
        {
            if (data == null)
            {
                return null;
            }
            return new Data.House.Client.CWindowCoat(data.show, data.offset_len, data.offset_width, data.offset_hd);
        }
        /// <summary>
        /// jigsaw is rebuilt through its overload; rotate and the u/v start and zoom values are
        /// assigned directly.
        /// </summary>
        private static Data.House.Client.CWay ToClient(SOneLayerHouse house, SWay data)
        {
            if (data == null)
            {
                return null;
            }
            return new Data.House.Client.CWay
            {
                jigsaw = ToClient(house, data.jigsaw),
                rotate = data.rotate,
                u_start = data.u_start,
                v_start = data.v_start,
                u_zoom = data.u_zoom,
                v_zoom = data.v_zoom,
            };
        }
        /// <summary>
        /// t and par are assigned and p goes through a two-argument overload.
        /// </summary>
        private static Data.House.Client.CJigsaw ToClient(SOneLayerHouse house, SJigsaw data)
        {
            if (data == null)
            {
                return null;
            }
            return new Data.House.Client.CJigsaw
            {
                t = data.t,
                par = data.par,
                p = ToClient(house, data.p)
            };
        }
        /// <summary>
        /// Products: a null list gives an empty list and null entries are dropped.
        /// </summary>
        private static List<Data.Common.DProduct> ToClient(SOneLayerHouse house, List<SProduct> data)
        {
            List<Data.Common.DProduct> result = new List<Data.Common.DProduct>();
            if (data == null)
            {
                return result;
            }
            for (int i = 0; i < data.Count; i++)
            {
                Data.Common.DProduct temp = ToClient(house, data[i]);
                if (temp != null) { result.Add(temp); }
            }
            return result;
        }
        /// <summary>
        /// Only p_id and mat_name are carried into the new DProduct.
        /// </summary>
        private static Data.Common.DProduct ToClient(SOneLayerHouse house, SProduct data)
        {
            if (data == null)
            {
                return null;
            }
            return new Data.Common.DProduct
            {
                p_id = data.p_id,
                mat_name = data.mat_name
            };
        }
        #endregion
        #endregion
    }
}
