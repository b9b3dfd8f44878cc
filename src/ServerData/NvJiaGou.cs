/*
 * Data classes for one floor of a house: centre lines carrying walls, door and window openings and
 * SWindowPC entries, plus rooms, business data, and extruded prism elements such as columns, beams
 * and platforms. Most classes only hold fields with defaults and create empty lists in their
 * constructors. Id collection and id replacement work two ways. SOneLayerHouse converts itself to
 * the client model through DAL.Conversion.ToClient and delegates to that object. SCenterLine,
 * SDoorWindow and the prism classes walk their own children instead.
 */
using Data.Common;
using Data.House.Client;
using ModelClass;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


//以下类对应数据类中的Server,将要发送给web端和服务端使用
namespace ServerData
{
    /// <summary>
    /// One side face of an extruded prism: the open line it follows and the plane that holds its
    /// surface data. Only the plane contributes component ids.
    /// </summary>
    public class SStraightPrismLine
    {
        public DOpenLine line;
        public SPlane plane;

        //是否显示与上下平面连接出现的y阴影
        public bool b_yjx = true;
        //是否显示与上下平面连接出现的t阴影
        public bool b_tjx = true;

        public SStraightPrismLine()
        {

        }

        public void GetComponentIDs(ref List<long> ids)
        {
            if (plane != null)
            {
                plane.GetComponentIDs(ref ids);
            }
        }
    }

    //拉伸体
    public class SStraightPrism
    {
        //起始高度
        public int start_high;
        //高度
        public int high;
        //侧边
        public List<SStraightPrismLine> lines;
        //上底
        public SPlane up;
        //下底
        public SPlane down;


        //角度属性，构建床洞的时候，记录角度
        public float f_angle;

        /// <summary>
        /// Only the side list is created here. up and down stay null until assigned, and
        /// GetComponentIDs skips them while null.
        /// </summary>
        public SStraightPrism()
        {
            lines = new List<SStraightPrismLine>();
        }


        /// <summary>
        /// Appends into the caller's list in this order: side planes first, then the top, then the
        /// bottom. Null sides are skipped, and this method makes no duplicate check.
        /// </summary>
        public void GetComponentIDs(ref List<long> ids)
        {
            if (lines != null)
            {
                for (int i = 0; i < lines.Count; i++)
                {
                    if (lines[i] != null)
                    {
                        lines[i].GetComponentIDs(ref ids);
                    }
                }
            }
            if (up != null)
            {
                up.GetComponentIDs(ref ids);
            }
            if (down != null)
            {
                down.GetComponentIDs(ref ids);
            }
        }
    }

    //柱子
    public class SZhuZi : SStraightPrism
    {
        /// <summary>
        /// These prism subclasses add no members. The separate types let SOneLayerHouse keep each
        /// element kind in its own list.
        /// </summary>
        public SZhuZi() : base()
        { }
    }
    //沿道
    public class SYanDao : SStraightPrism
    {
        public SYanDao() : base()
        { }
    }
    //包管
    public class SBaoGuan : SStraightPrism
    {
        public SBaoGuan() : base()
        { }
    }
    //地台
    public class SDiTai : SStraightPrism
    {
        public SDiTai() : base()
        { }
    }
    //横梁
    public class SHengLiang : SStraightPrism
    {
        public SHengLiang() : base()
        { }
    }
    //半墙
    public class SHalfWall : SStraightPrism
    {
        public SHalfWall() : base()
        { }
    }


    //一个层的数据结构，记录房子
    public class SOneLayerHouse
    {
        public int layer;
        public List<SCenterLine> lines;
        public List<SRoom> rooms;
        public SBusinessDatas buss;

        //空间
        //这些属性在java中是敬畏的，再的修改全部以java为准
        public List<SZhuZi> zhuzis;
        public List<SYanDao> yandaos;
        public List<SBaoGuan> baoguans;
        public List<SDiTai> ditais;
        public List<SHengLiang> hengliang;
        public List<SHalfWall> halfwalls;

        //用于充实数据字段
        public int height = 2800;

        /// <summary>
        /// Every list starts empty rather than null.
        /// </summary>
        public SOneLayerHouse()
        {
            lines = new List<SCenterLine>();
            rooms = new List<SRoom>();
            zhuzis = new List<SZhuZi>();
            yandaos = new List<SYanDao>();
            baoguans = new List<SBaoGuan>();
            ditais = new List<SDiTai>();
            hengliang = new List<SHengLiang>();
            halfwalls = new List<SHalfWall>();
        }


        //获得材质数据列表
        public List<long> GetTextureIDs()
        {
            // Works on a client object built by DAL.Conversion.ToClient. If the conversion returns
            // null, an empty list is returned.
            List<long> ids = new List<long>();
            
            COneLayerHouse house = DAL.Conversion.ToClient(this);
            if (house != null)
            {
                house.GetTextureIDs(ref ids);
            }
            return ids;
        }


        /// <summary>
        /// 收集所有组件的id
        /// </summary>
        public List<long> GetComponentIDs()
        {
            List<long> ids = new List<long>();
            
            COneLayerHouse house = DAL.Conversion.ToClient(this);
            if (house != null)
            {
                house.GetComponentIDs(ref ids);
            }
            return ids;
        }


        /// <summary>
        /// The replacement is applied to the client object that DAL.Conversion.ToClient builds from
        /// this one.
        /// </summary>
        public void ReplaceID(long oldid, long newid)
        {
            COneLayerHouse house = DAL.Conversion.ToClient(this);
            if (house != null)
            {
                house.ReplaceID(oldid, newid);
            }
        }
    }



    /// <summary>
    /// 中心线
    /// </summary>
    public class SCenterLine
    {
        public int id;

        //type一个层级用到的主要参数，用于检索当前的墙依赖的模型墙
        public int type;

        public DOpenLine line;
        //确认
        public int thickness;

        public int half_h;
        //上边厚度，-1表示和下面相同
        public int thickness_down = -1;



        public List<SWall> walls;
        public List<SDoorWindow> dws;
        public List<SWindowPC> pcs;

        public SCenterLine()
        {
            walls = new List<SWall>();
            dws = new List<SDoorWindow>();
            pcs = new List<SWindowPC>();
        }


        //获得材质数据列表
        public List<long> GetTextureIDs()
        {
            List<long> ids = new List<long>();
            // Only openings and SWindowPC entries contribute textures, and walls are not visited.
            // dws and pcs are iterated without a null check, unlike walls in GetComponentIDs.
            for (int i = 0; i < dws.Count; i++)
            {
                SDoorWindow data = dws[i];
                if (data != null)
                {
                    ids.AddRange(data.GetTextureIDs());
                }
            }
            for (int i = 0; i < pcs.Count; i++)
            {
                SWindowPC data = pcs[i];
                if (data != null)
                {
                    ids.AddRange(data.GetTextureIDs());
                }
            }
            return ids;
        }


        /// <summary>
        /// 收集所有组件的id
        /// </summary>
        public List<long> GetComponentIDs()
        {
            // Opening and SWindowPC ids are added with AddRange, so duplicates between children
            // are kept. Walls then append into the same list.
            List<long> ids = new List<long>();
            for (int i = 0; i < dws.Count; i++)
            {
                SDoorWindow data = dws[i];
                if (data != null)
                {
                    ids.AddRange(data.GetComponentIDs());
                }
            }
            for (int i = 0; i < pcs.Count; i++)
            {
                SWindowPC data = pcs[i];
                if (data != null)
                {
                    ids.AddRange(data.GetComponentIDs());
                }
            }
            if (walls != null)
            {
                for (int i = 0; i < walls.Count; i++)
                {
                    SWall data = walls[i];
                    if (data != null)
                    {
                        data.GetComponentIDs(ref ids);
                    }
                }
            }
            return ids;
        }


        public void ReplaceID(long oldid, long newid)
        {
            // Walls are not visited, so only openings and SWindowPC entries receive the new id.
            for (int i = 0; i < dws.Count; i++)
            {
                SDoorWindow data = dws[i];
                if (data != null)
                {
                    data.ReplaceID(oldid, newid);
                }
            }
            for (int i = 0; i < pcs.Count; i++)
            {
                SWindowPC data = pcs[i];
                if (data != null)
                {
                    data.ReplaceID(oldid, newid);
                }
            }
        }
    }


    /// <summary>
    /// 墙
    /// </summary>
    public class SWall : SPlane
    {
        //墙类型
        public int ptype;
        //是否显示与上下平面连接出现的y阴影
        public bool b_yjx = true;
        //是否显示与上下平面连接出现的t阴影
        public bool b_tjx = true;


        public SWall() : base()
        {
        }
    }


    /// <summary>
    /// 门/窗洞
    /// </summary>
    public class SDoorWindow
    {
        //门是 1
        public int type = 1;
        //门/窗侧墙正面方向 1正，2反
        public int forward_type = 1;
        public int dis;
        public int length;
        public int high;
        public int start_high;
        public ComponentModel coms;
        public List<SDWMesh> meshs;
        public string par_str = "";
        public bool b_open;


        public SDoorWindow()
        {
            meshs = new List<SDWMesh>();
        }


        //获得材质数据列表
        public List<long> GetTextureIDs()
        {
            List<long> ids = new List<long>();
            if (coms == null)
            {
                return ids;
            }
            // Returns a new list, so callers can change it without touching coms.textureIDs.
            ids.AddRange(coms.textureIDs);
            return ids;
        }


        /// <summary>
        /// 收集所有组件的id
        /// </summary>
        public List<long> GetComponentIDs()
        {
            List<long> ids = new List<long>();
            if (coms != null)
            {
                long id = 0;
                // componentID is held as a string, and values that do not parse as a long are
                // skipped. The duplicate check only guards against ids already in this fresh list.
                if (long.TryParse(coms.componentID, out id))
                {
                    if (!ids.Contains(id))
                    {
                        ids.Add(id);
                    }
                }
            }
            if (meshs != null)
            {
                for (int i = 0; i < meshs.Count; i++)
                {
                    SDWMesh data = meshs[i];
                    if (data == null)
                    {
                        continue;
                    }
                    // Mesh ids are appended to the same list through each SDWMesh's own
                    // GetComponentIDs.
                    data.GetComponentIDs(ref ids);
                }
            }
            return ids;
        }

        //替换掉资源ID
        public void ReplaceID(long oldid, long newid)
        {
            if (coms == null)
            {
                return;
            }
            // Forwards to coms.ChangeTextureID with the new id as the first argument and the old
            // id as the second. Nothing happens when coms is null.
            coms.ChangeTextureID(newid, oldid);
        }
    }


    /// <summary>
    /// 门/窗洞组件
    /// </summary>
    public class SDWMesh : SPlane
    {
        //材质类型
        public int ptype;

        public SDWMesh()
        {
        }
    }

    //窗帘设置
    public class SWindowCoat
    {
        //1表示使用新的窗帘参数，0表示不使用
        public bool show = true;
        /// <summary>
        /// Defaults used by the parameterless constructor: 100 for offset_len and 30 for both
        /// offset_width and offset_hd.
        /// </summary>
        public int offset_len = 100;
        public int offset_width = 30;
        public int offset_hd = 30;
        public SWindowCoat()
        {
        }

        //1表示使用新的窗帘参数，0表示不使用
        public SWindowCoat(bool show, int offset_len, int offset_width, int offset_hd)
        {
            this.show = show;
            this.offset_len = offset_len;
            this.offset_width = offset_width;
            this.offset_hd = offset_hd;
        }
    }

}
