/*
 * Describes the server-side data of a room and its surfaces: floor and ceiling planes, skirting
 * and waist-line areas, pillar areas, carpet outlines, edge trims, and the business data that
 * links mesh IDs to products. Component-ID collection runs top-down from SRoom.GetComponentIDs,
 * which hands one shared list by ref into each part. SPlane walks its cut lines, closed areas,
 * pillar areas and sub-planes. Cut lines and closed lines pass on to SRoundData, which recurses
 * into its own SPlane and edge lines, so nesting can go several levels deep. Leaf types add their
 * long type field as an ID unless it is 0 or -1, and IDs are appended without removing duplicates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ServerData;
using Data.Common;
using ModelClass;

namespace ServerData
{
    public class SRoom
    {
        public SRoomTitle tilte;
        /// <summary>
        /// 所属场景
        /// </summary>
        public List<int> cl_ids;
        public DPoint2 center;
        /// <summary>
        /// 地面相关
        /// </summary>
        public SGround ground;
        /// <summary>
        /// 天花相关
        /// </summary>
        public SCeiling ceiling;
        /// <summary>
        /// 踢脚线相关
        /// </summary>
        public STJX tjx;
        /// <summary>
        /// 腰间线相关
        /// </summary>
        public SYJX yjx;

        public SRoom()
        {
            cl_ids = new List<int>();
        }

        /// <summary>
        /// Visits ground, ceiling, tjx and yjx in that order, skipping any that are null; tilte,
        /// center and cl_ids carry no IDs.
        /// </summary>
        public void GetComponentIDs(ref List<long> ids)
        {
            if (ground != null)
            {
                ground.GetComponentIDs(ref ids);
            }

            if (ceiling != null)
            {
                ceiling.GetComponentIDs(ref ids);
            }

            if (tjx != null)
            {
                tjx.GetComponentIDs(ref ids);
            }

            if (yjx != null)
            {
                yjx.GetComponentIDs(ref ids);
            }
        }
    }

    public class SRoomTitle
    {
        public int type;
        public string label = "未命名";



        public SRoomTitle()
        {

        }

    }



    /// <summary>
    /// 腰间线的设计区域
    /// </summary>
    public class SYJX : SPlaneAre
    {
        public long type;
        public string par_string = "";

        /// <summary>
        /// The type field doubles as the component ID. 0 and -1 count as no component, so a
        /// default-constructed area adds nothing.
        /// </summary>
        public void GetComponentIDs(ref List<long> ids)
        {
            if (type != 0 && type != -1)
            {
                ids.Add(type);
            }
        }
    }


    /// <summary>
    /// 踢脚线的设计区域
    /// </summary>
    public class STJX : SPlaneAre
    {
        public long type;

        public string par_string = "";

        /// <summary>
        /// Same rule as SYJX: any type other than 0 or -1 is added, even if ids already contains
        /// it.
        /// </summary>
        public void GetComponentIDs(ref List<long> ids)
        {
            if (type != 0 && type != -1)
            {
                ids.Add(type);
            }
        }
    }

    public class SGround : SPlane
    {

    }
    public class SCeiling : SPlane
    {

    }
    /// <summary>
    /// 平面区域
    /// </summary>
    public class SPlaneAre
    {
        public int meshid = -1;
        /// <summary>
        /// 这个属性过时了
        /// </summary>
        public string colorLight;
        public LightZALREREN light;

        public SPlaneAre()
        {

        }
        /// <summary>
        /// Moves a value still held in the obsolete colorLight into light. If no light exists, one
        /// is created with intensity 1; then the color is copied over and colorLight is cleared, so
        /// later calls return at once.
        /// </summary>
        private void Compatible()
        {
            if (colorLight == null)
            {
                return;
            }
            if (light == null)
            {
                light = new LightZALREREN();
                light.intensity = 1;
            }
            light.color = colorLight;
            colorLight = null;
        }

        /// <summary>
        /// Runs the migration lazily on every read, so an area loaded with only colorLight yields a
        /// light whose color is that string.
        /// </summary>
        public LightZALREREN GetLight()
        {
            Compatible();
            return light;
        }

        /// <summary>
        /// Stores a new LightZALREREN built from l's color, intensity and range with a fixed type
        /// and fixed remaining arguments, rather than keeping l itself; null clears the light.
        /// colorLight is not cleared here, so if it is still set, the next GetLight overwrites the
        /// color stored here.
        /// </summary>
        public void SetLight(LightZALREREN l)
        {
            if (l == null)
            {
                light = null;
                return;
            }

            light = new LightZALREREN(
                l.color,
                l.intensity,
                l.range,
                LightZALRERENType.自发光,
                0,
                50,
                true);
        }
    }
    /// <summary>
    /// 平面
    /// </summary>
    public class SPlane : SPlaneAre
    {
        /// <summary>
        /// 下线段对应的结点
        /// </summary>
        public List<SCutLine> ls;
        /// <summary>
        /// 自定义线段
        /// </summary>
        public List<SCustomAre> customs;
        /// <summary>
        /// 地毯线
        /// </summary>
        public List<SPlaneCustomCloseLineArea> close;
        /// <summary>
        /// 柱子区域
        /// </summary>
        public List<SPlaneCustomPX> pxs;
        public DJGG jgg;
        public List<SPlaneSub> subs;
        public List<SPlaneChamfer> chams_cut;
        /// <summary>
        /// ls, customs, close and pxs start empty, but jgg, subs and chams_cut stay null until
        /// assigned.
        /// </summary>
        public SPlane()
        {
            ls = new List<SCutLine>();
            customs = new List<SCustomAre>();
            close = new List<SPlaneCustomCloseLineArea>();
            pxs = new List<SPlaneCustomPX>();
        }

        /// <summary>
        /// Collects from ls, close, pxs and subs in that order; customs, jgg and chams_cut hold no
        /// IDs here. Each SPlaneSub is itself an SPlane, so sub-planes recurse through this same
        /// method.
        /// </summary>
        public void GetComponentIDs(ref List<long> ids)
        {
            if (ls != null)
            {
                for (int i = 0; i < ls.Count; i++)
                {
                    SCutLine s = ls[i];
                    if (s != null)
                    {
                        s.GetComponentIDs(ref ids);
                    }
                }
            }
            if (close != null)
            {
                for (int j = 0; j < close.Count; j++)
                {
                    SPlaneCustomCloseLineArea s = close[j];
                    if (s != null)
                    {
                        s.GetComponentIDs(ref ids);
                    }
                }
            }
            if (pxs != null)
            {
                for (int j = 0; j < pxs.Count; j++)
                {
                    SPlaneCustomPX s = pxs[j];
                    if (s != null)
                    {
                        s.GetComponentIDs(ref ids);
                    }
                }
            }
            if (subs != null)
            {
                for (int j = 0; j < subs.Count; j++)
                {
                    if (subs[j] != null)
                    {
                        subs[j].GetComponentIDs(ref ids);
                    }
                }
            }
        }
    }

    public class SPlaneChamfer
    {
        public int x;
        public int y;
        public DChamfering ch;

        public SPlaneChamfer() { }
        /// <summary>
        /// The private constructor is reachable only through Create; the public parameterless one
        /// leaves x and y at 0 and ch null.
        /// </summary>
        private SPlaneChamfer(int x, int y, DChamfering ch)
        {
            this.x = x;
            this.y = y;
            this.ch = ch;
        }

        public static SPlaneChamfer Create(int x, int y, DChamfering ch)
        {
            return new SPlaneChamfer(x, y, ch);
        }
    }

    public class SPlaneSub : SPlane
    {
        public List<DPoint2> belong_pol;
        public List<DPoint2> data_pol;
        /// <summary>
        /// 偏移量
        /// </summary>
        public int offset;
        /// <summary>
        /// Runs the SPlane constructor implicitly, so a new sub-plane also starts with empty ls,
        /// customs, close and pxs.
        /// </summary>
        public SPlaneSub()
        {
        }
    }

    /// <summary>
    /// 针对于PointToEntity2的线段
    /// </summary>
    public class SCustomAre : SPlaneAre
    {
        public int type;
        /// <summary>
        /// 偏移浮动
        /// </summary>
        public int offset;
        public List<SCustomLine> lines;

        public SCustomAre()
        {
            lines = new List<SCustomLine>();
        }

        /// <summary>
        /// Returns each distinct line_id once in first-seen order, skipping null lines; lines with
        /// IDs 3, 5, 3 give [3, 5]. A null lines list gives an empty result. The Contains check
        /// makes this quadratic in the number of lines.
        /// </summary>
        public List<int> GetLineIDs()
        {
            List<int> res = new List<int>();
            if (lines == null)
            {
                return res;
            }

            for (int i = 0; i < lines.Count; i++)
            {
                if (lines[i] != null)
                {
                    if (res.Contains(lines[i].line_id) == false)
                    {
                        res.Add(lines[i].line_id);
                    }
                }
            }
            return res;
        }

    }


    public class SPlaneCustomCloseLineArea : SPlaneAre
    {
        public int offset;
        public SPlaneCustomCloseLine line;
        /// <summary>
        /// 针对 地毯 的 针对地毯的 镶嵌件 而言的 阵列数据
        /// </summary>
        public DZhenLie zl;
        public SPlaneCustomCloseLineArea()
        {

        }

        /// <summary>
        /// Only the outline's edge data contributes IDs; offset and zl are not inspected.
        /// </summary>
        public void GetComponentIDs(ref List<long> ids)
        {
            if (line != null)
            {
                line.GetComponentIDs(ref ids);
            }
        }
    }

    /// <summary>
    /// 柱子设计的区域
    /// </summary>
    public class SPlaneCustomPX : SPlaneAre
    {
        /// <summary>
        /// 闭合线
        /// </summary>
        public DPlaneCustomPXCloseLine cl;
        /// <summary>
        /// 开放线
        /// </summary>
        public DPlaneCustomPXOpenLine ol;
        public long type;
        public DZhenLie zl;
        public string par_string = "";
        public SPlaneCustomPX()
        {

        }
        /// <summary>
        /// Same 0 and -1 rule as the other area types; cl, ol and zl contribute nothing.
        /// </summary>
        public void GetComponentIDs(ref List<long> ids)
        {
            if (type != 0 && type != -1)
            {
                ids.Add(type);
            }
        }
    }



    public class SCustomLine
    {
        public int line_id = -1;

        public SCustomLine()
        {

        }

        public SCustomLine(int line_id)
        {
            this.line_id = line_id;
        }
    }


    public class SCutLine
    {
        public DOpenLine line;
        public SRoundData round;
        public int cut_line_id = -1;

        public SCutLine()
        {
        }

        /// <summary>
        /// A cut line with no round data contributes nothing, and line itself carries no IDs.
        /// </summary>
        public void GetComponentIDs(ref List<long> ids)
        {
            if (round != null)
            {
                round.GetComponentIDs(ref ids);
            }
        }
    }

    public class SPlaneCustomCloseLine
    {
        public DCloseLine line;
        public SRoundData round;

        public SPlaneCustomCloseLine()
        {
            
        }

        public void GetComponentIDs(ref List<long> ids)
        {
            if (round != null)
            {
                round.GetComponentIDs(ref ids);
            }
        }
    }

    /// <summary>
    /// 边线数据
    /// </summary>
    public class SRoundData
    {
        public byte type;
        public SPlane plane;
        public List<SHornyLine> hornys;
        public SEdgeBar ebline;
        public string par_string = "";
        public SRoundData()
        {
            hornys = new List<SHornyLine>();
        }

        /// <summary>
        /// Visits the nested plane first, then each non-null edge line; ebline is not visited.
        /// Because plane is an SPlane whose cut lines may hold further SRoundData, this call can
        /// recurse several levels.
        /// </summary>
        public void GetComponentIDs(ref List<long> ids)
        {
            if (plane != null)
            {
                plane.GetComponentIDs(ref ids);
            }
            if (hornys != null)
            {
                for (int i = 0; i < hornys.Count; i++)
                {
                    SHornyLine s = hornys[i];
                    if (s != null)
                    {
                        s.GetComponentIDs(ref ids);
                    }
                }
            }
        }
    }
    /// <summary>
    /// 边线条
    /// </summary>
    public class SHornyLine : SPlaneAre
    {
        public byte pos;
        public long type;
        public string par_string = "";
        /// <summary>
        /// A type of 0 or -1 means no component; any other value is appended as is, and pos is
        /// ignored.
        /// </summary>
        public void GetComponentIDs(ref List<long> ids)
        {
            if (type != 0 && type != -1)
            {
                ids.Add(type);
            }
        }
    }

    /// <summary>
    /// 压缝条
    /// </summary>
    public class SEdgeBar : SPlaneAre
    {
        public byte type;
        public string par_string = "";
    }
}

namespace ServerData
{
    public class SBusinessDatas
    {
        public List<SMeshBusiness> meshbus;



        public SBusinessDatas()
        {
            meshbus = new List<SMeshBusiness>();
        }
    }

    public class SMeshBusiness
    {
        public int meshid;
        public List<SMeshModel> coms;
        public SWay way;
        public List<SProduct> products = new List<SProduct>();

        public SMeshBusiness()
        {
            products = new List<SProduct>();
            coms = new List<SMeshModel>();
        }
        /// <summary>
        /// Ensures products has at least index + 1 entries, then writes p_id and mat_name into
        /// products[index]. While the list is too short, each recursive call appends one SProduct
        /// carrying the same values. With an empty list and index 2, three products are appended
        /// (counts 1, 2, 3); the last call finds count 3 and overwrites products[2] with identical
        /// values, so every padding entry shares these values. Because index is a byte, at most 256
        /// entries are ever needed.
        /// </summary>
        public void AddSProduct(long p_id, string mat_name, byte index = 0)
        {
            if (products.Count < index + 1)
            {
                SProduct s = new SProduct();
                s.p_id = p_id;
                s.mat_name = mat_name;
                products.Add(s);
                AddSProduct(p_id, mat_name, index);
                return;
            }
            products[index].p_id = p_id;
            products[index].mat_name = mat_name;
        }
    }

    /// <summary>
    /// 对原始mesh 包含的component 分割之后的存贮
    /// </summary>
    public class SMeshModel
    {
        public ComponentModel com;
        public SMeshModel()
        {

        }
    }



    /// <summary>
    /// 拼花数据
    /// </summary>
    public class SJigsaw
    {
        public SProduct p;
        /// <summary>
        /// 直文=0，横文=1
        /// </summary>
        public int t;
        public string par = "";

        public SJigsaw()
        {

        }

    }

    /// <summary>
    /// 贴图数据
    /// </summary>
    public class SWay
    {
        public SJigsaw jigsaw;
        public float rotate;
        public float u_start;
        public float v_start;
        /// <summary>
        /// Zoom factors default to 1, and offsets and rotation default to 0.
        /// </summary>
        public float u_zoom = 1;
        public float v_zoom = 1;

        public SWay()
        {

        }
    }

    public class SProduct
    {
        public string mat_name = "";
        public long p_id;

        public SProduct()
        {

        }

        /// <summary>
        /// Returns a new SProduct with the same p_id and mat_name, so changing the copy's fields
        /// leaves the source unchanged.
        /// </summary>
        public SProduct Copy()
        {
            SProduct s = new SProduct();
            s.p_id = p_id;
            s.mat_name = mat_name;
            return s;
        }
    }
}
