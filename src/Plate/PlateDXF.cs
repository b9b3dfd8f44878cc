/*
 * Turns a plate's data into a DXF drawing and hands the bytes to the native save layer. SaveCAD
 * asks for a save path, then a coroutine on the given MonoBehaviour opens a loading view, builds a
 * DXFWriter through ToDXFWriter and saves its binary as a .dxf file, showing a success or failure
 * hint. ToDXFWriter inserts a template frame block scaled by GetZoom and centres the plate inside
 * it. It then draws the outline polygons and writes outer-edge, chamfer, hole-arc, hole-margin and
 * hole-size dimensions, in that order. One list of span keys is passed by ref through the outer,
 * margin and size passes, and WritPlateOut must fill it before WritPlateHoleMagin, which skips any
 * gap whose key is already listed. Geometry is mostly computed in plate-local coordinates and
 * shifted by the shared offset dpos when it is written.
 */
using UnityEngine;
using Data;
using Data.Plate;
using System.Collections.Generic;
using CommFun;
using ClientFrame;
using System.Collections;
using EvvoDex;
using netDxf;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;
using System;
using static PlateClass;
using System.Linq;

namespace Plate
{
    /// <summary>
    /// 板件DXF
    /// </summary>
    public class PlateDXF
    {
        /// <summary>
        /// 边框线外的文字距边框线的距离
        /// </summary>
        private const int front_size_length_lable = 200;
        /// <summary>
        /// Scaled by zoom and passed as the size argument of the WriteText call that places the
        /// title beside the frame block in DrawTuKuang.
        /// </summary>
        private const int front_size_tukuang_title = 500;

        /// <summary>
        /// 尺寸标注距离
        /// </summary>
        private const int magin_out_length_lable = 100;
        /// <summary>
        /// Extra offset, in plate units, for the overall side dimension in
        /// DrawPlateOutLineDimension when more than one segment dimension was drawn on that side,
        /// so the total span sits further out than the chain: 100 becomes 200.
        /// </summary>
        private const int magin_out_length_lable_add = 100;
        /// <summary>
        /// Scaled by zoom and passed as the fourth argument of every linear and radial dimension
        /// call, and as the sixth argument of the angular one.
        /// </summary>
        private const int magin_out_length_lable_text = 100;

        /// <summary>
        /// Scaled by zoom and passed right after the three points of the angular dimension that
        /// WritPlateHoleSize writes for holewholes entries whose direction is not horizontal.
        /// </summary>
        private const int angle_lable_r = 400;

        #region 标题栏

        /// <summary>
        /// 标题栏 单位默认 0.1mm
        /// </summary>
        private const int size_tukuang = 15000;

        /// <summary>
        /// Frame extents written as 297 and 210 multiplied by 100; BorderHeight feeds the centring
        /// step in ToDXFWriter, which applies the result equally to x and y.
        /// </summary>
        private const int BorderWidth = 297 * 100;
        private const int BorderHeight = 210 * 100;

        /// <summary>
        /// Inner margin of the frame; ToDXFWriter subtracts it twice from BorderHeight, giving
        /// 21000 - 2000 = 19000 for the usable height.
        /// </summary>
        private const int BorderInterval = 1 * 1000;

        #endregion

        /// <summary>
        /// Entry point for raw plate data: wraps it in a PlateInfo, runs Init and defers to the
        /// PlateInfo overload. Null data returns before any save path is requested.
        /// </summary>
        public static void SaveCAD(MonoBehaviour target,CPlate data)
        {
            if (data == null) return;
            PlateInfo info = new PlateInfo(data);
            // Init runs before the object is handed on, the same order used everywhere a PlateInfo
            // is built in this class.
            info.Init();
            SaveCAD(target,info);
        }

        /// <summary>
        /// 保存CAD
        /// </summary>
        /// <param name="target">协程执行者</param>
        /// <param name="info">板件信息</param>
        public static void SaveCAD(MonoBehaviour target, PlateInfo info)
        {
            // A coroutine host is required; without one nothing happens, not even the save path
            // request.
            if (target == null) return;
            Debug.Log("editor || windowsPlayer model");

            // The chosen path is kept in the static NativeManager.windowsSavePath; a null or empty
            // result ends the export before the coroutine starts.
            NativeManager.windowsSavePath = SDKCall.instance.SaveDXFWindows();
            if (string.IsNullOrEmpty(NativeManager.windowsSavePath))
                return;

            // The DXF is built inside the coroutine, so the work runs on the target's coroutine
            // scheduler after this call returns.
            target.StartCoroutine(CreatorCAD(info));
        }

        /// <summary>
        /// CAD制作协程
        /// </summary>
        /// <returns></returns>
        static IEnumerator CreatorCAD(PlateInfo info)
        {
            // The loading view opens before any DXF work and is closed at the end whether saving
            // succeeded or not.
            UIMgr.Instance.Open("LoadingView");
            // Yields 0.2 seconds, so frames pass with the loading view open before the synchronous
            // ToDXFWriter call holds the main thread.
            yield return new WaitForSeconds(0.2f);

            // Builds the whole drawing in one call: a fresh writer with all layers, the frame
            // block, the plate outline and all dimensions, titled as ToDXFWriter(PlateInfo)
            // chooses.
            DXFWriter writer = ToDXFWriter(info);

            {
                #region 手机平台

                // Saves the writer's bytes with a .dxf extension; the SDK object's name and a
                // method name are handed over so the native side can report back. Only the boolean
                // result chooses between the success hint and the failure hint.
                if (NativeManager.instance.SaveDataToGallery(writer.GetBinary(), SDKCall.instance.name, "CallBackSaveDataToGallery", ".dxf"))
                {
                    Debug.Log("￥￥￥￥￥出图成功");
                    // Success hint text comes from multilingual entry 9 and stays for 3 seconds.
                    UIMgr.Instance.Open("HintInfoView", false, (obj) => { obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("9"), 3f); });
                }
                else
                {
                    Debug.Log("￥￥￥￥￥出图失败");
                    // Failure hint text comes from multilingual entry 131, also for 3 seconds.
                    UIMgr.Instance.Open("HintInfoView", false, (obj) => { obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("131"), 3f); });
                }
                #endregion
            }

            UIMgr.Instance.Close("LoadingView");
        }

        /// <summary>
        /// 创建DXFWriter
        /// </summary>
        /// <returns></returns>
        private static DXFWriter CreateDXFWriter()
        {
            // Every drawing pass writes onto named layers, so the writer registers them up front;
            // each layer name is the enum member's name, with its own colour and default line
            // weight.
            DXFWriter writer = new DXFWriter();

            writer.AddLayer(EvvoDex.EvvoDexLayer.图框.ToString(), UnityEngine.Color.white, "", Lineweight.Default);
            writer.AddLayer(EvvoDex.EvvoDexLayer.墙体.ToString(), UnityEngine.Color.white, "", Lineweight.Default);
            writer.AddLayer(EvvoDex.EvvoDexLayer.柜体.ToString(), UnityEngine.Color.white, "", Lineweight.Default);
            writer.AddLayer(EvvoDex.EvvoDexLayer.门板.ToString(), UnityEngine.Color.green, "", Lineweight.Default);
            writer.AddLayer(EvvoDex.EvvoDexLayer.拉手.ToString(), UnityEngine.Color.green, "", Lineweight.Default);
            writer.AddLayer(EvvoDex.EvvoDexLayer.填充墙体.ToString(), UnityEngine.Color.white, "", Lineweight.Default);
            writer.AddLayer(EvvoDex.EvvoDexLayer.遮挡填充.ToString(), UnityEngine.Color.black, "", Lineweight.Default);
            // Dimension layer, magenta; every dimension written in this class goes here.
            writer.AddLayer(EvvoDex.EvvoDexLayer.尺寸标注.ToString(), UnityEngine.Color.magenta, "", Lineweight.Default);
            writer.AddLayer(EvvoDex.EvvoDexLayer.文字标注.ToString(), UnityEngine.Color.yellow, "", Lineweight.Default);
            writer.AddLayer(EvvoDex.EvvoDexLayer.装饰.ToString(), UnityEngine.Color.gray, "", Lineweight.Default);
            writer.AddLayer(EvvoDex.EvvoDexLayer.灯.ToString(), UnityEngine.Color.yellow, "", Lineweight.Default);

            return writer;
        }

        /// <summary>
        /// 计算图框块的Zoom值
        /// </summary>
        /// <param name="length"></param>
        /// <param name="width"></param>
        /// <returns></returns>
        public static float GetZoom(float length, float width)
        {
            // Scale for the frame block and for all text and dimension sizes: the larger plate
            // side divided by size_tukuang (15000). For a 2400 by 600 plate, 2400 / 15000 = 0.16;
            // equal sides take the length branch, and a plate with zero length and width gives 0.
            float zoom = 1;

            if (length >= width)
            {
                zoom = length / size_tukuang;
            }
            else
            {
                zoom = width / size_tukuang;
            }
            return zoom;
        }

        /// <summary>
        /// Writes one CPlate into a new writer with an empty title and the frame anchored at the
        /// origin.
        /// </summary>
        private static DXFWriter ToDXFWriter(CPlate data)
        {
            DXFWriter writer = CreateDXFWriter();
            int startX = 0;
            int startY = 0;
            string title = "";
            // The writer is already non-null here, so the ref call fills it rather than replacing
            // it.
            ToDXFWriter(data, startX, startY, title, ref writer);

            return writer;
        }

        private static DXFWriter ToDXFWriter(PlateInfo info)
        {
            // Same as the CPlate version but for an initialised PlateInfo, with the fixed title
            // banjian; this is the overload the save coroutine uses.
            DXFWriter writer = CreateDXFWriter();
            int startX = 0;
            int startY = 0;
            string title = "banjian";
            ToDXFWriter(info, startX, startY, title, ref writer);

            return writer;
        }

        /// <summary>
        /// 将数据CPlate转成DXF
        /// </summary>
        /// <param name="data">需要转换为DXF的类</param>
        /// <param name="startX">dxf开始的写入锚定点的X</param>
        /// <param name="startY">dxf开始的写入锚定点的Y</param>
        /// <param name="title">标题</param>
        /// <param name="writer">Writer集合</param>
        public static void ToDXFWriter(CPlate data, int startX, int startY, string title, ref DXFWriter writer)
        {
            // Null data leaves the writer untouched; otherwise a PlateInfo is built and
            // initialised here before delegating.
            if (data == null) return;
            PlateInfo info = new PlateInfo(data);
            info.Init();

            ToDXFWriter(info, startX, startY, title, ref writer);
        }

        /// <summary>
        /// 将数据PlateInfo转成DXF
        /// </summary>
        /// <param name="info">需要转换为DXF的类</param>
        /// <param name="startX">dxf开始的写入锚定点的X</param>
        /// <param name="startY">dxf开始的写入锚定点的Y</param>
        /// <param name="title">标题</param>
        /// <param name="writer">Writer集合</param>
        public static void ToDXFWriter(PlateInfo info, int startX, int startY, string title, ref DXFWriter writer)
        {
            // Returns before loading the template when there is no plate or plate data, so the
            // writer keeps whatever it already held.
            if (info == null) return;
            if(info.data == null) return;
            // A null writer is replaced by a fresh one with all layers; because it is passed by
            // ref, the caller receives this new instance.
            if (writer==null)
            {
                writer = CreateDXFWriter();
            }

            // The template is loaded from disk on every call; only its frame block is used, by
            // DrawTuKuang.
            DxfDocument DXFTemplate = DxfDocument.Load(CommFuns.GetFileLoadOutPath("SystemConfig/DXFTemplate.dxf"));

            float zoom = GetZoom(info.data.length, info.data.width);

            // Anchor of the frame block; the plate offset below is derived from it.
            Vector2 dpos = new Vector2(startX, startY);
            DrawTuKuang(writer, DXFTemplate, dpos, title, zoom);

            //边界值—外框—板件—图框锚点对齐
            int modelHeight = BorderHeight - BorderInterval * 2;

            // Distance from the anchor to the frame's centre in zoomed units: BorderInterval plus
            // half the usable height, (1000 + 19000 / 2) * zoom = 10500 * zoom, used for both x
            // and y.
            float interval = (BorderInterval + modelHeight / 2) * zoom; 
            // Moves dpos so that adding it to plate-local coordinates puts the plate centre at
            // that point. With zoom 0.16 and a 2400 by 600 plate, interval = 1680 and dpos = (1680
            // - 1200, 1680 - 300) = (480, 1380) from the anchor.
            dpos += new Vector2(interval, interval) - new Vector2(info.data.length / 2, info.data.width / 2);

            //尺寸标注段相关
            List<string> sizes_keys = new List<string>();//存储某个方向存储的线段数量，同方向，同边长的线段不写入
            //绘制门板板件线
            DrawPolygons(writer, info, dpos);
            //绘制门板尺寸标注
            WritPlateOut(writer, info, dpos, zoom, ref sizes_keys);
            //绘制门板倒角尺寸标注
            WritPlateCham(writer, info, dpos, zoom);
            //绘制内槽开口板开口线尺寸标注-内槽
            WritPlateHoleLine(writer, info, dpos, zoom);
            //绘制内槽开口板间距尺寸标注 - 内槽
            WritPlateHoleMagin(writer, info, dpos, zoom, ref sizes_keys);
            //绘制内槽开口尺寸标注 - 内槽
            WritPlateHoleSize(writer, info, dpos, zoom, ref sizes_keys);
        }

        /// <summary>
        /// 两点转换成String索引，两个点必须在同一水平线或垂直线，否则返回空字符串
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <returns></returns>
        private static string SizeToKey(Vector2 p1,Vector2 p2)
        {
            // Both points are rounded to whole units before comparing, so points differing by less
            // than half a unit count as aligned.
            int x1 = Mathf.RoundToInt(p1.x);
            int y1 = Mathf.RoundToInt(p1.y);

            int x2 = Mathf.RoundToInt(p2.x);
            int y2 = Mathf.RoundToInt(p2.y);

            // Slanted spans get an empty key, which callers neither store nor look up.
            if(x1!=x2&&y1!=y2)return "";
            // Vertical span: the key keeps only the sorted y range, not x, so equal vertical spans
            // at different x share one key. Example: (100.4, 50) and (100.2, 300) give y_50_300;
            // two identical points also land here, e.g. y_5_5.
            if (x1 == x2)
            {
                string key = "";
                if (y1 < y2)
                {
                    key = "y_"+y1.ToString() + "_" + y2.ToString();
                }
                else
                {
                    key = "y_" + y2.ToString() + "_" + y1.ToString();
                }
                return key;
            }
            else if (y1 == y2)
            {
                string key = "";
                // Horizontal span: sorted x range with y dropped, e.g. (300, 20) to (0, 20) gives
                // x_0_300.
                if (x1 < x2)
                {
                    key = "x_"+ x1.ToString() + "_" + x2.ToString();
                }
                else
                {
                    key = "x_" + x2.ToString() + "_" + x1.ToString();
                }
                return key;
            }
            return "";
        }

        /// <summary>
        /// 绘制图框
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="DXFTemplate"></param>
        /// <param name="dpos"></param>
        /// <param name="title"></param>
        /// <param name="zoom"></param>
        private static void DrawTuKuang(DXFWriter writer, DxfDocument DXFTemplate, Vector2 dpos, string title, float zoom)
        {
            // The frame block is looked up by the enum member's integer value as text, not by its
            // name.
            if (DXFTemplate.Blocks.Contains(((int)EvvoDex.EvvoDexBlock.图框).ToString()))
            {
                // Inserted at the anchor with uniform scale zoom on the frame layer; the title is
                // then placed relative to the same anchor.
                writer.InsertBlock(DXFTemplate.Blocks[((int)EvvoDex.EvvoDexBlock.图框).ToString()], dpos, Vector3.one * zoom, EvvoDex.EvvoDexLayer.图框.ToString());
                //10000 是根据图框块大小得出的 换图框SVG/DXF时记得修改
                writer.WriteText(title, new Vector2(dpos.x + 10000*zoom, dpos.y + 250 * zoom), front_size_tukuang_title * zoom, EvvoDex.EvvoDexLayer.标题.ToString());
            }
            else
            {
                // Without the block only a log line is written: no frame and no title, while the
                // caller still draws the plate and its dimensions.
                Debug.Log(EvvoDex.EvvoDexBlock.图框.ToString() + ":" + ((int)EvvoDex.EvvoDexBlock.图框).ToString() + ":块，不存在！");
            }
        }

        /// <summary>
        /// 绘制默认多边形
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="info"></param>
        /// <param name="dpos"></param>
        private static void DrawPolygons(DXFWriter writer, PlateInfo info, Vector2 dpos)
        {
            if (writer == null || info == null) return;
            // Outline rings come from DataToPolygons in plate-local coordinates; each non-null
            // ring is shifted by dpos and written as one WriteLines call on the 柜体 layer.
            List<List<Vector2>> inPolygons = DataToPolygons(info);
            //绘制
            for (int i = 0; i < inPolygons.Count; i++)
            {
                if (inPolygons[i] != null)
                {
                    List<Vector2> pList = new List<Vector2>();
                    for (int j = 0; j < inPolygons[i].Count; j++)
                    {
                        // Shifted points go into a new list, so the rings returned by
                        // DataToPolygons keep their local coordinates.
                        pList.Add(inPolygons[i][j] + dpos);
                    }
                    writer.WriteLines(pList, true, EvvoDex.EvvoDexLayer.柜体.ToString());
                }
            }
        }

        /// <summary>
        /// 获取chamferingangular转换成关键点
        /// </summary>
        /// <param name="cham"></param>
        /// <param name="points"></param>
        private static void WritPlateCham(Cham cham, ref List<Vector2> points)
        {
            // Collects the key points of one corner chamfer for the outer-edge dimensions; nothing
            // is added unless the chamfer sits at an angular point and both its cham and ch fields
            // are set.
            if(cham == null)return;
            if (!cham.b_At_AngularPoint) return;
            if (cham.cham == null)
            {
                return;                
            }
            if (cham.ch==null)
            {
                return;
            }
            // Both arc kinds add jq_prve and jq_next, two points each.
            if (cham.ch is ChamferingArc)//弧线
            {
                var c = cham.ch as ChamferingArc;
                if (c == null)
                {
                    return;
                }
                points.Add(c.jq_prve);
                points.Add(c.jq_next);
            }
            else if (cham.ch is ChamferingArcUn)//弧线
            {
                var c = cham.ch as ChamferingArcUn;
                if (c == null)
                {
                    return;
                }
                points.Add(c.jq_prve);
                points.Add(c.jq_next);
            }
            else if (cham.ch is ChamferingCut)//裁切
            {
                // Cut and orthogonal chamfers add the corner point itself plus point_p and
                // point_n, three points; any other chamfer type adds nothing.
                var c = cham.ch as ChamferingCut;
                if (c == null)
                {
                    return;
                }
                points.Add(cham.point);
                points.Add(c.point_p);
                points.Add(c.point_n);
            }
            else if (cham.ch is ChamferingOrthogonal)//正交
            {
                var c = cham.ch as ChamferingOrthogonal;
                if (c == null)
                {
                    return;
                }
                points.Add(cham.point);
                points.Add(c.point_p);
                points.Add(c.point_n);
            }
            
        }

        /// <summary>
        /// 绘制外框线的尺寸标注
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="info"></param>
        /// <param name="dpos"></param>
        /// <param name="zoom"></param>
        private static void WritPlateOut(DXFWriter writer, PlateInfo info, Vector2 dpos, float zoom, ref List<string> sizes_keys)
        {
            // Dimensions the outer bounding box of the plate along all four sides, splitting each
            // side at hole alignment points and chamfer points.
            if (writer == null || info == null || info.data == null) return;

            //==获取倒角弧线
            CPlate data2 = Tool.Copy.CopyData(info.data);
            // Hole chamfers are cleared on data2, and info2 below is built from data2, so hole
            // geometry in info2 is taken without them.
            for (int i = 0; i < data2.holes.Count; i++)
            {
                if (data2.holes[i] != null)
                {
                    for (int j = 0; j < data2.holes[i].ps.Count; j++)
                    {
                        if (data2.holes[i].ps[j] != null)
                        {
                            data2.holes[i].ps[j].cham = null;//孔洞的倒角暂时先不管。
                        }
                    }
                }
            }
            // A second PlateInfo is built from data2 and initialised so its corners and hole
            // alignment points can be read.
            PlateInfo info2 = new PlateInfo(data2);
            info2.Init();

            // The four plate corners are always included, without the inside check that hole
            // points get.
            List<Vector2> points = new List<Vector2>();
            points.Add(info2.leftdown);
            points.Add(info2.leftup);
            points.Add(info2.rightdown);
            points.Add(info2.rightup);

            // Accepts only points strictly inside the plate rectangle, 0 < x < length and 0 < y <
            // width; a hole point at x = 0 or x = length is dropped.
            System.Action<Vector2> addPointFunc = p =>
            {
                if (p.x > 0 && p.x < info2.data.length && p.y > 0 && p.y < info2.data.width)
                {
                    points.Add(p);
                }
            };

            //所有的孔洞对应真列点
            for (int i = 0; i < info2.holes.Count; i++)
            {
                if (info2.holes[i] != null)
                {
                    // The four _zhenlie points of each hole, each passed through the inside check.
                    addPointFunc(info2.holes[i].leftdown_zhenlie);
                    addPointFunc(info2.holes[i].leftup_zhenlie);
                    addPointFunc(info2.holes[i].rightdown_zhenlie);
                    addPointFunc(info2.holes[i].rightup_zhenlie);
                }
            }
            //所有的全孔对应真列点
            for (int i = 0; i < info2.holewholes.Count; i++)
            {
                if(info2.holewholes[i] != null)
                {
                    addPointFunc(info2.holewholes[i].leftdown_zhenlie);
                    addPointFunc(info2.holewholes[i].leftup_zhenlie);
                    addPointFunc(info2.holewholes[i].rightdown_zhenlie);
                    addPointFunc(info2.holewholes[i].rightup_zhenlie);
                }
            }

            // Outer corner chamfer points are added without the inside check; WritPlateCham(Cham,
            // ref List) decides how many each chamfer kind adds.
            WritPlateCham(info2.cham_leftdown, ref points);
            WritPlateCham(info2.cham_leftup, ref points);
            WritPlateCham(info2.cham_rightdown, ref points);
            WritPlateCham(info2.cham_rightup, ref points);

            // Bounding box of all collected points; its centre splits them into the four sides.
            float minx = GeometryHelper.GetMinX(points);
            float maxx = GeometryHelper.GetMaxX(points);
            float miny = GeometryHelper.GetMinY(points);
            float maxy = GeometryHelper.GetMaxY(points);
            Vector2 center = new Vector2((minx + maxx) * 0.5f, (miny + maxy) * 0.5f);


            List<Vector2> leftList = new List<Vector2>();
            List<Vector2> rightList = new List<Vector2>();
            List<Vector2> upList = new List<Vector2>();
            List<Vector2> downList = new List<Vector2>();

            for (int i = 0; i < points.Count; i++)
            {
                Vector2 p = points[i];
                // A point exactly at the centre x goes left, so each point lands in exactly one of
                // left or right.
                if (p.x <= center.x)
                {
                    leftList.Add(p);
                }
            }
            for (int i = 0; i < points.Count; i++)
            {
                Vector2 p = points[i];
                if (p.x > center.x)
                {
                    rightList.Add(p);
                }
            }
            for (int i = 0; i < points.Count; i++)
            {
                Vector2 p = points[i];
                // Likewise a point at the centre y goes down, so each point is in exactly one of
                // down or up.
                if (p.y <= center.y)
                {
                    downList.Add(p);
                }
            }
            for (int i = 0; i < points.Count; i++)
            {
                Vector2 p = points[i];
                if (p.y > center.y)
                {
                    upList.Add(p);
                }
            }

            //排序
            leftList = leftList.OrderBy((v) => { return v.y; }).ToList<Vector2>();
            // Left and right are ordered by y, up and down by x.
            rightList = rightList.OrderBy((v) => { return v.y; }).ToList<Vector2>();
            upList = upList.OrderBy((v) => { return v.x; }).ToList<Vector2>();
            downList = downList.OrderBy((v) => { return v.x; }).ToList<Vector2>();
            //系数调整
            rightList.Reverse();
            // With right and down reversed, the sides run left bottom-to-top, up left-to-right,
            // right top-to-bottom and down right-to-left, one winding around the box, so the
            // single 90-degree rotation in DrawPlateOutLineDimension offsets every side the same
            // way relative to its direction.
            downList.Reverse();

            //经过错位后的数据对齐取值
            for (int i = 0; i < leftList.Count; i++)
            {
                // Each point keeps its position along the side but is moved onto that side's edge
                // of the box, e.g. a hole point (300, 150) in leftList becomes (minx, 150), so the
                // whole chain lies on the edge.
                Vector2 v = leftList[i];
                v.x = minx;
                leftList[i] = v;
            }
            for (int i = 0; i < rightList.Count; i++)
            {
                Vector2 v = rightList[i];
                v.x = maxx;
                rightList[i] = v;
            }
            for (int i = 0; i < upList.Count; i++)
            {
                Vector2 v = upList[i];
                v.y = maxy;
                upList[i] = v;
            }
            for (int i = 0; i < downList.Count; i++)
            {
                Vector2 v = downList[i];
                v.y = miny;
                downList[i] = v;
            }

            //绘制标注
            DrawPlateOutLineDimension(writer, leftList, dpos, zoom, ref sizes_keys);
            // All four sides share sizes_keys, so every span drawn here is known to the margin
            // pass that follows.
            DrawPlateOutLineDimension(writer, rightList, dpos, zoom, ref sizes_keys);
            DrawPlateOutLineDimension(writer, upList, dpos, zoom, ref sizes_keys);
            DrawPlateOutLineDimension(writer, downList, dpos, zoom, ref sizes_keys);

        }

        private static void DrawPlateOutLineDimension(DXFWriter writer,List<Vector2> arr,Vector2 dpos, float zoom, ref List<string> sizes_keys)
        {
            // A side with fewer than two points gets no dimension.
            if (arr.Count < 2) return;
            Vector2 first = arr[0];
            Vector2 last = arr[arr.Count -1];
            Vector2 dir1 = last - first;
            // Offset direction is perpendicular to the line from the first to the last point; if
            // those two are equal the direction is zero and normalized adds no offset.
            Vector2 push = GeometryHelper.Rotate(dir1, 90);

            // The offset is added to plate-local points, so it is 100 plate units whatever the
            // zoom.
            int magin = magin_out_length_lable;
            int magig_index = 0;
            // With more than two points each consecutive gap is dimensioned at offset 100, then
            // the whole side. Example: left points at y = 0, 150, 600 give 150 and 450 at offset
            // 100 and 600 at offset 200. Gaps under 5 units, such as repeated points, are skipped
            // and not counted.
            if (arr.Count != 2)//多个点 图不同水平面或垂直面
            {
                for (int i = 0; i < arr.Count - 1; i++)
                {
                    Vector2 p1 = arr[i];
                    Vector2 p2 = arr[i+1];
                    if(AddPlateOutLineDimension(writer, p1 + push.normalized * magin, p2 + push.normalized * magin, dpos, zoom, ref sizes_keys))//绘制宽度标注  
                    {
                        magig_index++;
                    }
                }
                // Only when at least two gap dimensions were drawn does the overall span move out
                // to 200; with a single drawn gap it stays at 100.
                if (magig_index > 1)
                {
                    magin += magin_out_length_lable_add;
                }
                AddPlateOutLineDimension(writer, first + push.normalized * magin, last + push.normalized * magin, dpos, zoom, ref sizes_keys);
            }
            else
            {
                // Exactly two points: one dimension for the whole side.
                AddPlateOutLineDimension(writer, first + push.normalized * magin, last + push.normalized * magin, dpos, zoom, ref sizes_keys);
            }
        }

        private static bool AddPlateOutLineDimension(DXFWriter writer, Vector2 p1, Vector2 p2,Vector2 dpos, float zoom,ref List<string> sizes_keys)
        {
            // Returns true only when a dimension was written; DrawPlateOutLineDimension counts
            // these.
            if (writer == null)return false;
            // Spans under 5 units after rounding are not drawn: 4.4 rounds to 4 and is skipped,
            // 4.6 rounds to 5 and is drawn.
            if(Mathf.RoundToInt(Vector2.Distance(p1, p2))<5)return false;
            string key = SizeToKey(p1, p2);
            // The key is only recorded for later passes; the dimension below is written whether or
            // not the key was already present.
            if (key != ""&&!sizes_keys.Contains(key))
            {
                sizes_keys.Add(key);
            }
            // Points arrive in plate-local coordinates and are shifted by dpos here, while the
            // text offset and size scale with zoom.
            writer.WriteLineDimension(p1 +dpos, p2 + dpos, 0, magin_out_length_lable_text * zoom, front_size_length_lable * zoom, EvvoDex.EvvoDexLayer.尺寸标注.ToString());
            return true;
        }

        /// <summary>
        /// Radial dimension between two points with the same 5-unit threshold; unlike the
        /// outer-edge helper it records no key.
        /// </summary>
        private static bool AddPlateChamRadialDimension(DXFWriter writer, Vector2 p1, Vector2 p2, Vector2 dpos, float zoom)
        {
            if (writer == null) return false;
            if (Mathf.RoundToInt(Vector2.Distance(p1, p2)) < 5) return false;
            writer.WriteRadialDimension(p1 + dpos, p2 + dpos, 0, magin_out_length_lable_text * zoom, front_size_length_lable * zoom, EvvoDex.EvvoDexLayer.尺寸标注.ToString());
            return true;
        }
        /// <summary>
        /// Linear counterpart for chamfer legs, also without key recording.
        /// </summary>
        private static bool AddPlateChamLineDimension(DXFWriter writer, Vector2 p1, Vector2 p2, Vector2 dpos, float zoom)
        {
            if (writer == null) return false;
            if (Mathf.RoundToInt(Vector2.Distance(p1, p2)) < 5) return false;
            writer.WriteLineDimension(p1 + dpos, p2 + dpos, 0, magin_out_length_lable_text * zoom, front_size_length_lable * zoom, EvvoDex.EvvoDexLayer.尺寸标注.ToString());
            return true;
        }
        /// <summary>
        /// 绘制倒角的尺寸标注
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="info"></param>
        /// <param name="dpos"></param>
        /// <param name="zoom"></param>
        private static void WritPlateCham(DXFWriter writer, PlateInfo info, Vector2 dpos, float zoom)
        {
            // Outer corner chamfers are dimensioned one by one, with no array mapping.
            if (writer == null || info == null) return;
            //外框倒角
            WritPlateCham(writer, info.cham_leftdown, dpos, zoom);
            WritPlateCham(writer, info.cham_leftup, dpos, zoom);
            WritPlateCham(writer, info.cham_rightdown, dpos, zoom);
            WritPlateCham(writer, info.cham_rightup, dpos, zoom);
            //开口的倒角
            for (int j = 0; j < info.holes.Count; j++)
            {
                if(info.holes[j] != null)
                {
                    // Corner points of each entry in info.holes are dimensioned with that hole's
                    // array settings when CheckHaveZhenLie reports one.
                    bool b_zl = info.holes[j].CheckHaveZhenLie();
                    for (int i = 0; i < info.holes[j].points.Count; i++)
                    {
                        WritPlateCham(writer, info.holes[j].points[i], dpos, zoom, b_zl, info.holes[j].zhenlie);
                    }
                }
            }
        }

        /// <summary>
        /// Chooses the dimension for one chamfer by its kind, behind the same guard chain as the
        /// point collector: arcs get a radial dimension from center to arc_center, cut and
        /// orthogonal corners get two linear dimensions from the corner point to point_p and to
        /// point_n.
        /// </summary>
        private static void WritPlateCham(DXFWriter writer, Cham cham, Vector2 dpos, float zoom, bool b_zl = false, Data.Info.ZhenLieInfo zhenlie = null)
        {
            if (writer == null || cham == null) return;
            if (!cham.b_At_AngularPoint) return;
            if (cham.cham == null) return;
            if(cham.ch==null) return;
            if(cham.ch is ChamferingArc)
            {
                var c = cham.ch as ChamferingArc;
                if (c == null) return;
                // When the hole has an array, the measured points are mapped through it and equal
                // sizes across its copies are dimensioned once.
                if (b_zl && zhenlie != null)
                {
                    WritPlateChamRadialZhenLie(writer, c.center, c.arc_center, dpos, zoom, zhenlie);
                }
                else
                {
                    AddPlateChamRadialDimension(writer, c.center, c.arc_center, dpos, zoom);
                }
            }
            else if (cham.ch is ChamferingArcUn)
            {
                var c = cham.ch as ChamferingArcUn;
                if (c == null) return;
                if (b_zl && zhenlie != null)
                {
                    WritPlateChamRadialZhenLie(writer, c.center, c.arc_center, dpos, zoom, zhenlie);
                }
                else
                {
                    AddPlateChamRadialDimension(writer, c.center, c.arc_center, dpos, zoom);
                }
            }
            else if (cham.ch is ChamferingCut)
            {
                var c = cham.ch as ChamferingCut;
                if (c == null) return;
                if (b_zl && zhenlie != null)
                {
                    WritPlateChamLineZhenLie(writer, cham.point, c.point_p, c.point_n, dpos, zoom, zhenlie);
                }
                else
                {
                    AddPlateChamLineDimension(writer, cham.point, c.point_p, dpos, zoom);
                    AddPlateChamLineDimension(writer, cham.point, c.point_n, dpos, zoom);
                }
            }
            else if (cham.ch is ChamferingOrthogonal)
            {
                var c = cham.ch as ChamferingOrthogonal;
                if (c == null) return;
                if (b_zl && zhenlie != null)
                {
                    WritPlateChamLineZhenLie(writer, cham.point, c.point_p, c.point_n, dpos, zoom, zhenlie);
                }
                else
                {
                    AddPlateChamLineDimension(writer, cham.point, c.point_p, dpos, zoom);
                    AddPlateChamLineDimension(writer, cham.point, c.point_n, dpos, zoom);
                }
            }
        }

        /// <summary>
        /// 按真列绘制弧形倒角的半径标注，相同半径只标注一次
        /// </summary>
        private static void WritPlateChamRadialZhenLie(DXFWriter writer, Vector2 center, Vector2 arc_center, Vector2 dpos, float zoom, Data.Info.ZhenLieInfo zhenlie)
        {
            // The list of drawn radii is local to this call, so duplicates are removed only among
            // the copies of one chamfer.
            List<int> sizes = new List<int>();
            List<Vector2> tem_cs = new List<Vector2> { center, arc_center };
            // GetZhenLie receives the two points as one list and returns a list of point lists;
            // only results with exactly two points are used.
            List<List<Vector2>> zhenlie_cs = zhenlie.GetZhenLie(new List<List<Vector2>>(new List<Vector2>[] { tem_cs }), false);
            for (int k = 0; k < zhenlie_cs.Count; k++)
            {
                if (zhenlie_cs[k].Count == 2)
                {
                    // The rounded radius is the duplicate key: 49.6 and 50.4 both round to 50, so
                    // only the first such copy gets a dimension.
                    int size = Mathf.RoundToInt(Vector2.Distance(zhenlie_cs[k][0], zhenlie_cs[k][1]));
                    if (!sizes.Contains(size))
                    {
                        sizes.Add(size);
                        AddPlateChamRadialDimension(writer, zhenlie_cs[k][0], zhenlie_cs[k][1], dpos, zoom);
                    }
                }
            }
        }

        /// <summary>
        /// 按真列绘制裁切/正交倒角的尺寸标注，相同尺寸只标注一次
        /// </summary>
        private static void WritPlateChamLineZhenLie(DXFWriter writer, Vector2 point, Vector2 point_p, Vector2 point_n, Vector2 dpos, float zoom, Data.Info.ZhenLieInfo zhenlie)
        {
            // Duplicates are keyed by both rounded leg lengths, e.g. legs 30.2 and 39.8 give
            // 30_40; the key list is local to this call.
            List<string> keys = new List<string>();
            List<Vector2> tem_cs = new List<Vector2> { point, point_p, point_n };
            List<List<Vector2>> zhenlie_cs = zhenlie.GetZhenLie(new List<List<Vector2>>(new List<Vector2>[] { tem_cs }), false);
            for (int k = 0; k < zhenlie_cs.Count; k++)
            {
                // Only results that kept all three points are used; index 0 is the corner, 1 and 2
                // the two leg ends.
                if (zhenlie_cs[k].Count == 3)
                {
                    string key = Mathf.RoundToInt(Vector2.Distance(zhenlie_cs[k][0], zhenlie_cs[k][1])).ToString() + "_" + Mathf.RoundToInt(Vector2.Distance(zhenlie_cs[k][0], zhenlie_cs[k][2])).ToString();
                    if (!keys.Contains(key))
                    {
                        keys.Add(key);
                        AddPlateChamLineDimension(writer, zhenlie_cs[k][0], zhenlie_cs[k][1], dpos, zoom);
                        AddPlateChamLineDimension(writer, zhenlie_cs[k][0], zhenlie_cs[k][2], dpos, zoom);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a duplicate key from the line's type number and its rounded chord length from
        /// start to end, with the radius appended for arcs; a null line gives an empty key.
        /// Example: type number t with chord 120.4 gives t_120.
        /// </summary>
        private static string LineToKey(LineOpen l)
        {
            if(l == null)return "";
            int t = (int)l.type;
            int d = Mathf.RoundToInt(Vector2.Distance(l.start, l.end));
            string key = t.ToString()+"_"+d.ToString();
            if (l is LineOpenArc)
            {
                var lll = l as LineOpenArc;
                if (lll != null)
                {
                    key = key + "_" + lll.r.ToString();
                }
            }
            return key;
        }
        /// <summary>
        /// Radial dimension from an arc's co point to its node, with the same 5-unit threshold and
        /// no key recording.
        /// </summary>
        private static bool AddPlateChamArcDimension(DXFWriter writer, Vector2 p1, Vector2 p2, Vector2 dpos, float zoom)
        {
            if (writer == null) return false;
            if (Mathf.RoundToInt(Vector2.Distance(p1, p2)) < 5) return false;
            writer.WriteRadialDimension(p1 + dpos, p2 + dpos, 0, magin_out_length_lable_text * zoom, front_size_length_lable * zoom, EvvoDex.EvvoDexLayer.尺寸标注.ToString());
            return true;
        }
        /// <summary>
        /// 绘制孔线之间的尺寸标注
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="info"></param>
        /// <param name="dpos"></param>
        /// <param name="zoom"></param>
        private static void WritPlateHoleLine(DXFWriter writer, PlateInfo info, Vector2 dpos, float zoom)
        {
            // Writes radial dimensions for arc edges of info.holes. The key list spans all holes,
            // so arcs with equal type, chord and radius are dimensioned once for the whole plate.
            if (writer == null || info == null) return;

            //1.开口
            //===绘制开口线段  
            if (info.holes != null)
            {
                List<string> keys = new List<string>();
                for (int i = 0; i < info.holes.Count; i++)
                {
                    if(info.holes[i] != null)
                    {
                        bool b_zl = info.holes[i].CheckHaveZhenLie();
                        List<LineOpen> last = new List<LineOpen>();
                        // last_ls holds lists of lines; they are flattened into one list per hole.
                        for (int j = 0; j < info.holes[i].last_ls.Count; j++)
                        {
                            last.AddRange(info.holes[i].last_ls[j]);
                        }
                        for (int j = 0; j < last.Count; j++)
                        {
                            var l = last[j];
                            if (l != null)
                            {
                                // With an array only arcs are handled, and each mapped copy is
                                // checked against the key list separately.
                                if (b_zl && info.holes[i].zhenlie != null)
                                {
                                    //只有弧线才标注
                                    if (l is LineOpenArc)
                                    {
                                        var ar = l as LineOpenArc;
                                        if (ar != null)
                                        {
                                            // The arc is reduced to start, end and node so the
                                            // array can map it; the mapped node is turned back
                                            // into the arc's parameter string below.
                                            List<Vector2> tem_cs = new List<Vector2>(new Vector2[] { ar.start, ar.end, ar.node });
                                            //两边联动效果
                                            List<List<Vector2>> zhenlie_cs = info.holes[i].zhenlie.GetZhenLie(new List<List<Vector2>>(new List<Vector2>[] { tem_cs }),false);
                                            for (int k = 0; k < zhenlie_cs.Count; k++)
                                            {
                                                // Only results with all three points are rebuilt as
                                                // arcs.
                                                if (zhenlie_cs[k].Count == 3)
                                                {
                                                    string s = LineOpenArc.CconversionParameterString(zhenlie_cs[k][2]);
                                                    // A new arc LineOpen is built from the mapped
                                                    // points, so its key and its co point belong to that
                                                    // copy.
                                                    var line = LineOpen.Get(Data.Common.EnumLineType.lineopen_arc, zhenlie_cs[k][0], zhenlie_cs[k][1], s);
                                                    string key = LineToKey(line);
                                                    if (!keys.Contains(key))
                                                    {
                                                        keys.Add(key);
                                                        if(line is LineOpenArc)
                                                        {
                                                            var arc = line as LineOpenArc;
                                                            if (arc != null)
                                                            {
                                                                AddPlateChamArcDimension(writer, arc.co, arc.node, dpos, zoom);
                                                            }
                                                        }

                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Without an array every line is keyed, but only arcs produce
                                    // a dimension.
                                    string key = LineToKey(l);
                                    if (!keys.Contains(key))
                                    {
                                        keys.Add(key);
                                        if (l is LineOpenArc)
                                        {
                                            var arc = l as LineOpenArc;
                                            if (arc != null)
                                            {
                                                AddPlateChamArcDimension(writer, arc.co, arc.node, dpos, zoom);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                }
            }

        }
        
        /// <summary>
        /// Same pattern as AddPlateOutLineDimension: 5-unit threshold, axis key recorded for later
        /// passes, dimension written with dpos added.
        /// </summary>
        private static bool AddPlateMaginLineDimension(DXFWriter writer, Vector2 p1, Vector2 p2, Vector2 dpos, float zoom, ref List<string> sizes_keys)
        {
            if (writer == null) return false;
            if (Mathf.RoundToInt(Vector2.Distance(p1, p2)) < 5) return false;

            string key = SizeToKey(p1, p2);
            if (key != ""&&!sizes_keys.Contains(key))
            {
                sizes_keys.Add(key);
            }
            writer.WriteLineDimension(p1 + dpos, p2 + dpos, 0, magin_out_length_lable_text * zoom, front_size_length_lable * zoom, EvvoDex.EvvoDexLayer.尺寸标注.ToString());
            return true;
        }

        /// <summary>
        /// 绘制孔之间的间距尺寸标注
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="info"></param>
        /// <param name="dpos"></param>
        /// <param name="zoom"></param>
        private static void WritPlateHoleMagin(DXFWriter writer, PlateInfo info, Vector2 dpos, float zoom, ref List<string> sizes_keys)
        {
            // Dimensions the gaps from arrayed holes and holewholes to the nearest neighbouring
            // segment or plate edge. Only holes with a ZhenLieRect array contribute segments here.
            if (writer == null || info == null) return;

            List<List<Vector2>> lines = new List<List<Vector2>>();

            //开口
            if (info.holes != null)
            {
                for (int i = 0; i < info.holes.Count; i++)
                {
                    if(info.holes[i] != null)
                    {
                        bool b_zl = info.holes[i].CheckHaveZhenLie();
                        Hole h = info.holes[i];
                        if (h != null)
                        {
                            if (b_zl && h.zhenlie != null)
                            {
                                if (h.zhenlie.zhenlie != null)
                                {
                                    if (h.zhenlie.zhenlie is ShareObj.ZhenLie.ZhenLieRect)
                                    {
                                        // Corners in the order leftdown, leftup, rightup,
                                        // rightdown, passed as one list so each arrayed copy comes
                                        // back as four points.
                                        List<Vector2> tem_cs = new List<Vector2>();
                                        tem_cs.Add(h.leftdown);
                                        tem_cs.Add(h.leftup);
                                        tem_cs.Add(h.rightup);
                                        tem_cs.Add(h.rightdown);

                                        List<List<Vector2>> zhenlie_cs = h.zhenlie.GetZhenLie(new List<List<Vector2>>(new List<Vector2>[] { tem_cs }), false);
                                        for (int j = 0; j < zhenlie_cs.Count; j++)
                                        {
                                            // Each copy's bounding box gives four edges, left,
                                            // top, right and bottom, added in one winding so the
                                            // 90-degree ray in collectMargins turns the same way
                                            // from each.
                                            if (zhenlie_cs[j].Count == 4)
                                            {
                                                float minx = GeometryHelper.GetMinX(zhenlie_cs[j]);
                                                float maxx = GeometryHelper.GetMaxX(zhenlie_cs[j]);
                                                float miny = GeometryHelper.GetMinY(zhenlie_cs[j]);
                                                float maxy = GeometryHelper.GetMaxY(zhenlie_cs[j]);

                                                Vector2 v1 = new Vector2(minx, miny);//左下角
                                                Vector2 v2 = new Vector2(minx, maxy);//左上角
                                                Vector2 v3 = new Vector2(maxx, maxy);//右上角
                                                Vector2 v4 = new Vector2(maxx, miny);//右下角

                                                lines.Add(new List<Vector2> { v1, v2 });
                                                lines.Add(new List<Vector2> { v2, v3 });
                                                lines.Add(new List<Vector2> { v3, v4 });
                                                lines.Add(new List<Vector2> { v4, v1 });
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                }
            }

            //全孔
            if (info.holewholes != null)
            {
                for (int i = 0; i < info.holewholes.Count; i++)
                {
                    if(info.holewholes[i] != null)
                    {
                        bool b_zl = info.holewholes[i].CheckHaveZhenLie();
                        HoleWhole h = info.holewholes[i];
                        if (h != null)
                        {
                            if (b_zl && h.zhenlie != null)
                            {
                                if (h.zhenlie.zhenlie != null)
                                {
                                    if (h.zhenlie.zhenlie is ShareObj.ZhenLie.ZhenLieRect)
                                    {
                                        List<Vector2> tem_cs = new List<Vector2>();
                                        // For holewholes the four edge midpoints are used instead:
                                        // left, right, top, bottom.
                                        tem_cs.Add((h.leftdown + h.leftup) / 2);
                                        tem_cs.Add((h.rightdown + h.rightup) / 2);
                                        tem_cs.Add((h.leftup + h.rightup) / 2);
                                        tem_cs.Add((h.leftdown + h.rightdown) / 2);

                                        List<List<Vector2>> zhenlie_cs = h.zhenlie.GetZhenLie(new List<List<Vector2>>(new List<Vector2>[] { tem_cs }), false);
                                        for (int j = 0; j < zhenlie_cs.Count; j++)
                                        {
                                            if (zhenlie_cs[j].Count == 4)
                                            {
                                                float minx = GeometryHelper.GetMinX(zhenlie_cs[j]);
                                                float maxx = GeometryHelper.GetMaxX(zhenlie_cs[j]);
                                                float miny = GeometryHelper.GetMinY(zhenlie_cs[j]);
                                                float maxy = GeometryHelper.GetMaxY(zhenlie_cs[j]);

                                                // Two segments cross the copy's box through its
                                                // centre, one horizontal and one vertical, so both
                                                // rays start from the box centre.
                                                Vector2 v1 = new Vector2(minx, (miny + maxy) / 2);//左中点
                                                Vector2 v2 = new Vector2(maxx, (miny + maxy) / 2);//右中点
                                                Vector2 v3 = new Vector2((minx + maxx) / 2, maxy);//上中点
                                                Vector2 v4 = new Vector2((minx + maxx) / 2, miny);//下中点

                                                lines.Add(new List<Vector2> { v1, v2 });
                                                lines.Add(new List<Vector2> { v3, v4 });
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                }
            }

            // Plate outline as four edges in the same winding; rays may also stop on these.
            List<List<Vector2>> out_line = new List<List<Vector2>>();
            out_line.Add(new List<Vector2> { info.leftdown, info.leftup });
            out_line.Add(new List<Vector2> { info.leftup , info.rightup });
            out_line.Add(new List<Vector2> { info.rightup, info.rightdown });
            out_line.Add(new List<Vector2> { info.rightdown, info.leftdown });

            //广度优先，取得外部边缘点
            //主方向从左往右 向上方向
            //开始处理
            Dictionary<string, List<object>> dic = new Dictionary<string, List<object>>();
            // For each segment, casts a ray of length 20000 from its midpoint, perpendicular to
            // it, and keeps the nearest hit among the other segments and the plate edges. Results
            // go into dic keyed like SizeToKey, as [rounded coordinate, start point, hit point].
            System.Action<int, List<string>> collectMargins = (dir_d, sizes_keys_)=>
            {

                for (int i = 0; i < lines.Count; i++)
                {
                    if (lines[i] != null && lines[i].Count == 2)
                    {
                        Vector2 p1 = lines[i][0];
                        Vector2 p2 = lines[i][1];
                        //中点的确定 并向外一定距离
                        Vector2 pp = (p1 + p2) / 2;
                        // dir_d picks the side: the segment direction is rotated by 90 * dir_d
                        // degrees.
                        Vector2 dd = GeometryHelper.Rotate(p2 - p1, 90 * dir_d);
                        Vector2? pminp = null;
                        float len = float.MaxValue;
                        for (int j = 0; j < lines.Count; j++)
                        {
                            if (i != j)
                            {
                                if (lines[j] != null && lines[j].Count == 2)
                                {
                                    Vector2 pp1 = lines[j][0];
                                    Vector2 pp2 = lines[j][1];
                                    Vector2 pout = Vector2.zero;
                                    // Hits further than 20000 plate units from the midpoint are
                                    // not found.
                                    if (GeometryHelper.CheckSegmentIntersect(pp, pp + dd.normalized * 20000, pp1, pp2, ref pout, 0.01f))
                                    {
                                        float leni = Vector2.Distance(pp, pout);
                                        if (leni < len)
                                        {
                                            len = leni;
                                            pminp = pout;
                                        }
                                    }
                                }
                            }
                        }
                        // Plate edges are tested after the other segments against the same running
                        // minimum, so whichever is nearer wins.
                        for (int j = 0; j < out_line.Count; j++)
                        {
                            if (out_line[j] != null && out_line[j].Count == 2)
                            {
                                Vector2 pp1 = out_line[j][0];
                                Vector2 pp2 = out_line[j][1];
                                Vector2 pout = Vector2.zero;
                                if (GeometryHelper.CheckSegmentIntersect(pp, pp + dd.normalized * 20000, pp1, pp2, ref pout, 0.01f))
                                {
                                    float leni = Vector2.Distance(pp, pout);
                                    if (leni < len)
                                    {
                                        len = leni;
                                        pminp = pout;
                                    }
                                }
                            }
                        }
                        // A segment whose ray hits nothing produces no dimension.
                        if (pminp != null)
                        {
                            //绘制尺寸箭头
                            int x1 = Mathf.RoundToInt(pp.x);
                            int y1 = Mathf.RoundToInt(pp.y);
                            int x2 = Mathf.RoundToInt(pminp.Value.x);
                            int y2 = Mathf.RoundToInt(pminp.Value.y);
                            // Only axis-aligned gaps are kept; a slanted ray from a rotated
                            // segment is dropped.
                            if (x1 == x2||y1 == y2)
                            {
                                if (x1 == x2)
                                {
                                    string key = "";
                                    if (y1 < y2)
                                    {
                                        // Example: midpoint (300, 100) hitting (300, 0) gives key
                                        // y_0_100 with x = 300 stored.
                                        key = "y_" + y1.ToString() + "_" + y2.ToString();
                                    }
                                    else
                                    {
                                        key = "y_" + y2.ToString() + "_" + y1.ToString();
                                    }
                                    // Gaps whose key is already in sizes_keys, such as a span
                                    // drawn by WritPlateOut, are skipped.
                                    if (!sizes_keys_.Contains(key))
                                    {
                                        // A key seen before is not added again, so equal gaps
                                        // found from several segments are dimensioned once; only
                                        // the stored coordinate may be lowered.
                                        if (dic.ContainsKey(key))
                                        {
                                            var vv = dic[key];
                                            if (vv != null)
                                            {
                                                if (vv.Count == 3)
                                                {
                                                    int lll = (int)vv[0];
                                                    if (x1 < lll)
                                                    {
                                                        dic[key][0] = x1;
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // pminp has a value here, so it boxes as a plain
                                            // Vector2 and the later cast to Vector2 succeeds.
                                            dic.Add(key, new List<object>(new object[] { x1, pp, pminp }));
                                        }
                                    }
                                }
                                else if (y1 == y2)
                                {
                                    string key = "";
                                    if (x1 < x2)
                                    {
                                        key = "x_" + x1.ToString() + "_" + x2.ToString();
                                    }
                                    else
                                    {
                                        key = "x_" + x2.ToString() + "_" + x1.ToString();
                                    }
                                    if (!sizes_keys_.Contains(key))
                                    {
                                        if (dic.ContainsKey(key))
                                        {
                                            var vv = dic[key];
                                            if (vv != null)
                                            {
                                                if (vv.Count == 3)
                                                {
                                                    int lll = (int)vv[0];
                                                    if (y1 < lll)
                                                    {
                                                        dic[key][0] = y1;
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            dic.Add(key, new List<object>(new object[] { y1, pp, pminp }));
                                        }
                                    }
                                }
                            }

                        }
                    }
                }
            };
            // Run once with dir_d = 1; the list passed in is the same sizes_keys.
            collectMargins(1, sizes_keys);

            foreach(var k in dic)
            {
                var v = k.Value;
                if (v != null)
                {
                    if (v.Count == 3)
                    {
                        // Each gap left in dic is written from the segment midpoint to its hit
                        // point, and its key is added to sizes_keys.
                        AddPlateMaginLineDimension(writer, (Vector2)v[1], (Vector2)v[2], dpos, zoom, ref sizes_keys);
                    }
                }
            }
        }
        
        /// <summary>
        /// Same pattern as the other linear helpers: 5-unit threshold, key recorded, dimension
        /// written with dpos added.
        /// </summary>
        private static bool AddPlateHoleSizeLineDimension(DXFWriter writer, Vector2 p1, Vector2 p2, Vector2 dpos, float zoom, ref List<string> sizes_keys)
        {
            if (writer == null) return false;
            if (Mathf.RoundToInt(Vector2.Distance(p1, p2)) < 5) return false;
            string key = SizeToKey(p1, p2);
            if (key != ""&&!sizes_keys.Contains(key))
            {
                sizes_keys.Add(key);
            }
            writer.WriteLineDimension(p1 + dpos, p2 + dpos, 0, magin_out_length_lable_text * zoom, front_size_length_lable * zoom, EvvoDex.EvvoDexLayer.尺寸标注.ToString());
            return true;
        }

        /// <summary>
        /// 绘制孔本身的尺寸标注
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="info"></param>
        /// <param name="dpos"></param>
        /// <param name="zoom"></param>
        private static void WritPlateHoleSize(DXFWriter writer, PlateInfo info, Vector2 dpos, float zoom, ref List<string> sizes_keys)
        {
            // Dimensions the side lengths of arrayed holes and holewholes, plus an angle for
            // holewholes that are not horizontal. Sides are keyed by rounded length and direction
            // angle, so equal sides across copies and holes get one dimension, placed on the copy
            // whose side midpoint has the largest rounded x.
            if (writer == null || info == null) return;

            // lines maps width_angle to [kx, v1, v2]; angles maps _angle to [kx, centre, x-axis
            // point, direction point].
            Dictionary<string, List<object>> lines = new Dictionary<string, List<object>>();
            Dictionary<string, List<object>> angles = new Dictionary<string, List<object>>();

            //开口
            if (info.holes != null)
            {
                for (int i = 0; i < info.holes.Count; i++)
                {
                    if(info.holes[i] != null)
                    {
                        bool b_zl = info.holes[i].CheckHaveZhenLie();
                        Hole h = info.holes[i];
                        if (h != null)
                        {
                            if (b_zl && h.zhenlie != null)
                            {
                                if (h.zhenlie.zhenlie != null)
                                {
                                    if (h.zhenlie.zhenlie is ShareObj.ZhenLie.ZhenLieRect)
                                    {
                                        // Three corners are enough: leftdown to leftup is one side
                                        // and leftdown to rightdown the other.
                                        List<Vector2> tem_cs = new List<Vector2>();
                                        tem_cs.Add(h.leftdown);
                                        tem_cs.Add(h.leftup);
                                        tem_cs.Add(h.rightdown);
                                        //编号为1的点pp，以其为起点,求这三个点确定的矩形的长宽,
                                        //同方向的长宽值有大的，保存大的，将小的给忽略

                                        List<List<Vector2>> zhenlie_cs = h.zhenlie.GetZhenLie(new List<List<Vector2>>(new List<Vector2>[] { tem_cs }),false);
                                        for (int j = 0;j< zhenlie_cs.Count;j++)
                                        {
                                            if(zhenlie_cs[j].Count == 3)
                                            {
                                                Vector2 v1 = zhenlie_cs[j][0];//名称-1
                                                Vector2 v2 = zhenlie_cs[j][1];//名称-2

                                                // kx is the rounded x of the side midpoint, used to
                                                // choose among duplicates.
                                                int kx = Mathf.RoundToInt((v1.x + v2.x)/2);
                                                int width = Mathf.RoundToInt(Vector2.Distance(v1, v2));
                                                Vector2 dir = v1 - v2;//孔的v1-v2点
                                                // Direction is measured from the +x axis to v1 - v2
                                                // and rounded, so the same length in two
                                                // orientations gives two keys.
                                                int angle = Mathf.RoundToInt(GeometryHelper.AngleFromTo(Vector2.right, dir));
                                                string key = width + "_" + angle;
                                                if (lines.ContainsKey(key))
                                                {
                                                    var vv = lines[key];
                                                    if (vv == null || vv.Count != 3)
                                                    {
                                                        continue;
                                                    }
                                                    int lll = (int)vv[0];
                                                    // Example: two copies share key 200_a with kx 100
                                                    // and 700; the copy at 700 replaces the first, so
                                                    // the dimension sits on the rightmost copy.
                                                    if (kx > lll)
                                                    {
                                                        lines[key][0] = kx;
                                                        lines[key][1] = v1;
                                                        lines[key][2] = v2;
                                                    }
                                                }
                                                else
                                                {
                                                    lines.Add(key, new List<object>(new object[]{kx,v1,v2}));
                                                }

                                                // Second side, from point 0 to point 2, keyed and
                                                // chosen the same way.
                                                Vector2 v3 = zhenlie_cs[j][0];//名称-1
                                                Vector2 v4 = zhenlie_cs[j][2];//名称-3

                                                int kx2 = Mathf.RoundToInt((v3.x + v4.x) / 2);
                                                int width2 = Mathf.RoundToInt(Vector2.Distance(v3, v4));
                                                Vector2 dir2 = v3 - v4;//孔的v1-v3点
                                                int angle2 = Mathf.RoundToInt(GeometryHelper.AngleFromTo(Vector2.right, dir2));
                                                string key2 = width2 + "_" + angle2;

                                                if (lines.ContainsKey(key2))
                                                {
                                                    var vv = lines[key2];
                                                    if (vv != null)
                                                    {
                                                        if (vv.Count == 3)
                                                        {
                                                            int lll = (int)vv[0];
                                                            if (kx2 > lll)
                                                            {
                                                                lines[key2][0] = kx2;
                                                                lines[key2][1] = v3;
                                                                lines[key2][2] = v4;
                                                            }
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    lines.Add(key2, new List<object>(new object[] {kx2, v3, v4 }));
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            //全孔
            if (info.holewholes != null)
            {
                for (int i = 0; i < info.holewholes.Count; i++)
                {
                    if(info.holewholes[i] != null)
                    {
                        bool b_zl = info.holewholes[i].CheckHaveZhenLie();
                        HoleWhole h = info.holewholes[i];
                        if (h != null)
                        {
                            if (b_zl && h.zhenlie != null)
                            {
                                if (h.zhenlie.zhenlie != null)
                                {
                                    if (h.zhenlie.zhenlie is ShareObj.ZhenLie.ZhenLieRect)
                                    {
                                        // Holewholes with a rectangular array use the same
                                        // three-corner measurement and share the lines dictionary
                                        // with holes, so an equal side of a hole and a holewhole
                                        // yields one dimension.
                                        List<Vector2> tem_cs = new List<Vector2>();
                                        tem_cs.Add(h.leftdown);
                                        tem_cs.Add(h.leftup);
                                        tem_cs.Add(h.rightdown);
                                        //编号为1的点pp，以其为起点,求这三个点确定的矩形的长宽,
                                        //同方向的长宽值有大的，保存大的，将小的给忽略

                                        List<List<Vector2>> zhenlie_cs = h.zhenlie.GetZhenLie(new List<List<Vector2>>(new List<Vector2>[] { tem_cs }),false);
                                        for (int j = 0; j < zhenlie_cs.Count; j++)
                                        {
                                            if (zhenlie_cs[j].Count == 3)
                                            {
                                                Vector2 v1 = zhenlie_cs[j][0];//名称-1
                                                Vector2 v2 = zhenlie_cs[j][1];//名称-2

                                                int kx = Mathf.RoundToInt((v1.x + v2.x) / 2);
                                                int width = Mathf.RoundToInt(Vector2.Distance(v1, v2));
                                                Vector2 dir = v1 - v2;//孔的v1-v2点
                                                int angle = Mathf.RoundToInt(GeometryHelper.AngleFromTo(Vector2.right, dir));
                                                string key = width + "_" + angle;
                                                if (lines.ContainsKey(key))
                                                {
                                                    var vv = lines[key];
                                                    if (vv == null || vv.Count != 3)
                                                    {
                                                        continue;
                                                    }
                                                    int lll = (int)vv[0];
                                                    if (kx > lll)
                                                    {
                                                        lines[key][0] = kx;
                                                        lines[key][1] = v1;
                                                        lines[key][2] = v2;
                                                    }
                                                }
                                                else
                                                {
                                                    lines.Add(key, new List<object>(new object[] { kx, v1, v2 }));
                                                }

                                                Vector2 v3 = zhenlie_cs[j][0];//名称-1
                                                Vector2 v4 = zhenlie_cs[j][2];//名称-3

                                                int kx2 = Mathf.RoundToInt((v3.x + v4.x) / 2);
                                                int width2 = Mathf.RoundToInt(Vector2.Distance(v3, v4));
                                                Vector2 dir2 = v3 - v4;//孔的v1-v3点
                                                int angle2 = Mathf.RoundToInt(GeometryHelper.AngleFromTo(Vector2.right, dir2));
                                                string key2 = width2 + "_" + angle2;
                                                if (lines.ContainsKey(key2))
                                                {
                                                    var vv = lines[key2];
                                                    if (vv != null)
                                                    {
                                                        if (vv.Count == 3)
                                                        {
                                                            int lll = (int)vv[0];
                                                            if (kx2 > lll)
                                                            {
                                                                lines[key2][0] = kx2;
                                                                lines[key2][1] = v3;
                                                                lines[key2][2] = v4;
                                                            }
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    lines.Add(key2, new List<object>(new object[] { kx2, v3, v4 }));
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // For every holewhole, array or not, the direction is line.right minus
                            // line.center; Vector2.Angle gives an unsigned result from 0 to 180.
                            Vector2 dir3 = info.holewholes[i].line.right - info.holewholes[i].line.center;
                            int angle3 = Mathf.RoundToInt(Vector2.Angle(dir3.normalized, Vector2.right));
                            // Horizontal directions, 0 or 180, get no angular dimension, while for
                            // example 45 or 90 do.
                            if (angle3 % 180 != 0)
                            {
                                //半径长度取值
                                int len = Mathf.Max(info.holewholes[i].line.length, info.holewholes[i].line.width) / 2;
                                // These points already include dpos, unlike the side points, which
                                // get it inside AddPlateHoleSizeLineDimension.
                                Vector2 p1 = info.holewholes[i].line.center + dpos;
                                Vector2 p2 = info.holewholes[i].line.center + Vector2.right * len + dpos;
                                Vector2 p3 = info.holewholes[i].line.center;
                                Vector2 dir4 = info.holewholes[i].line.right - info.holewholes[i].line.center;
                                // p4 lies len along the hole direction from the centre and p2 len
                                // along +x; the angle is measured between them at p1.
                                Vector2 p4 = p3 + dir4.normalized * len + dpos;

                                // kx includes dpos, which is the same for every angle entry, so
                                // comparisons between them are unaffected.
                                int kx = Mathf.RoundToInt((p1.x));
                                // Keyed by angle only, so holewholes with the same tilt get one
                                // angular dimension, placed on the one with the largest rounded
                                // centre x.
                                string key = "_" + angle3;
                                if (angles.ContainsKey(key))
                                {
                                    var vv = angles[key];
                                    if (vv != null)
                                    {
                                        if (vv.Count == 4)
                                        {
                                            int lll = (int)vv[0];
                                            if (kx > lll)
                                            {
                                                angles[key][0] = kx;
                                                angles[key][1] = p1;
                                                angles[key][2] = p2;
                                                angles[key][3] = p4;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    angles.Add(key, new List<object>(new object[] { kx, p1, p2, p4 }));
                                }
                            }
                        }
                    }

                }
            }

            foreach (var k in lines)
            {
                var vv = k.Value;
                if (vv != null)
                {
                    if (vv.Count == 3)
                    {
                        // vv[1] and vv[2] are plate-local; the helper shifts them by dpos and
                        // records their key.
                        AddPlateHoleSizeLineDimension(writer, (Vector2)vv[1], (Vector2)vv[2], dpos, zoom, ref sizes_keys);
                    }
                }
            }

            foreach (var k in angles)
            {
                var v = k.Value;
                if (v != null)
                {
                    if (v.Count == 4)
                    {
                        // Angular dimension with vertex v[1] between v[2] and v[3], passed without
                        // further offset since dpos is already included.
                        writer.WriteAngular3PointDimension((Vector2)v[1], (Vector2)v[2], (Vector2)v[3], angle_lable_r * zoom, 0, magin_out_length_lable_text * zoom, front_size_length_lable * zoom, EvvoDex.EvvoDexLayer.尺寸标注.ToString());
                    }
                }
            }

        }
    }
}
