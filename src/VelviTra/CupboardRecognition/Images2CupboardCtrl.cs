/*
 * Turns a drawing of a cabinet into frame rectangles and board segments, scaled to a requested
 * real size and handed to a callback. Init passes BilinearScaleTexture target sizes that make the
 * longer side 1024 px, and DealImage2 thresholds and denoises the result into a contour-outline
 * mask for DealImage to close, thin and line-detect. The detected segments travel as a two-element
 * array, horizontal at index 0 and vertical at index 1, through grouping, snapping, aligning,
 * splitting at crossings, pruning and merging. External contours of the drawn result then give the
 * frames, each frame is cut into regions by its dividers, and its lines are flipped into a
 * bottom-left, y-up system and scaled by zoom_ratio. State lives in static fields, so textureSize
 * must be set before any mask is drawn, arountRect and zoom_ratio before conversion, and parallel
 * runs would share them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelviTra.Tools.OpenCVTools;
using OpenCVForUnity.CoreModule;
using OpenCVForUnity.ImgcodecsModule;
using OpenCVForUnity.ImgprocModule;
using OpenCVForUnity.UnityUtils;
using OpenCVForUnity.XimgprocModule;
using UnityEngine;
using Rect = OpenCVForUnity.CoreModule.Rect;


namespace VelviTra.CupboardRecognition
{
    /// <summary>
    /// 此接口处理的是背景为黑索引为白的图片
    /// </summary>
    public class Images2CupboardCtrl
    {
        /// <summary>
        /// Snap tolerance in pixels for FormatLines: an endpoint within 36 px of a perpendicular
        /// line's coordinate, on a line that reaches within 36 px of the other's ends, is moved
        /// onto it.
        /// </summary>
        private const float SPACE_DISTANCE_LIMIT = 36;
        private const float MEREGE_DISTANCE_LIMIT = 18f;
        /// <summary>
        /// Detected segments must be strictly longer than 20 px to enter either group in
        /// DivideGroup; shorter ones, and any segment whose Type is neither horizontal nor
        /// Vertical, are dropped.
        /// </summary>
        private const float LINE_LENGTH_LIMIT = 20;
        /// <summary>
        /// Target for the longer texture side; Init scales both sides by 1024 / max(width, height).
        /// </summary>
        private static int limitValue = 1024;

        /// <summary>
        /// Real-world size given to Init; Distinguish_Main_Frames divides it by the pixel size of
        /// the line drawing to get zoom_ratio.
        /// </summary>
        private static Vector2 Actual_size;
        /// <summary>
        /// Output units per pixel on each axis, recomputed per run in Distinguish_Main_Frames and
        /// applied by ApplyRatio, Transform_CupLine and the around info.
        /// </summary>
        private static Vector2 zoom_ratio=Vector2.one;
        /// <summary>
        /// Read as _switch % 3 in GetCutLines; C# keeps the sign of the remainder, so a negative
        /// value falls to the automatic branch.
        /// </summary>
        private static int _switch;//0=auto;1=width;2=height

        /// <summary>
        /// Size of the scaled texture; every blank Mat made by DrawCupLines, Thinning and
        /// BoundingRects uses it, so Init must set it before the pipeline runs.
        /// </summary>
        private static Vector2Int textureSize=Vector2Int.one;//texture的大小
        /// <summary>
        /// Bounding box of all merged lines in pixels, set in Distinguish_Main_Frames; ConvertClass
        /// and Transform_CupLine take its bottom-left corner as origin and its bottom edge as
        /// floor.
        /// </summary>
        private static Rect arountRect=new Rect();
        private static Mat src;

        /// <summary>
        /// Receives the around info and the scaled cabinet data at the end of DealImage; when null
        /// the results are computed but nothing receives them.
        /// </summary>
        private static Action<Vector4, List<CabinetData>> callBack = null;
        
        /// <summary>
        /// Runs the whole recognition on the calling thread and reports only through actList. For a
        /// 2048×1536 texture the scale is 1024 / 2048 = 0.5, giving 1024×768; for 500×400 it is
        /// 2.048, giving 1024 × 819.2, which the int cast truncates to 819 before RoundToInt sees
        /// it. isBlack picks the inverted threshold in DealImage2.
        /// </summary>
        public static void Init(Texture2D texture, Vector2 input_size, Action<Vector4,List<CabinetData>> actList=null, int direction_switch = 0, bool isBlack = false)
        {
            _switch = direction_switch;
            Actual_size = input_size;
            callBack = actList;
            float maxValue = Math.Max(texture.height, texture.width);
            float scale = limitValue / maxValue;
            TextureScale.BilinearScaleTexture(ref texture, Mathf.RoundToInt((int) (texture.width * scale)), Mathf.RoundToInt((int) (texture.height * scale)));
            // Read back from the texture after scaling, so the Mat and every later mask use the
            // scaled size rather than the input size.
            textureSize = GetTextureSize(texture);
            // Three-channel 8-bit buffer filled by texture2DToMat; DealImage2 treats its channels
            // as BGR when converting to gray.
            Mat texMat = new Mat(textureSize.y,textureSize.x, CvType.CV_8UC3);

            Utils.texture2DToMat(texture, texMat);
            DealImage2(texMat, isBlack);
        }

        /// <summary>
        /// Reduces the scaled picture to a single-channel mask holding only the outlines of
        /// contours kept by the GeneralFunction filters, then passes that mask to DealImage. The
        /// steps run in a fixed order: denoise, gray, 3×3 Gaussian blur, threshold at 120,
        /// contours, filters, outline drawing.
        /// </summary>
        private static void DealImage2(Mat src,bool isBlack)
        {
            Mat texMat = PhotoTools.FastNlMeansDenoising(src, 3, 7, 21);
            // The denoised Mat, not src, is converted to one channel, as the threshold and contour
            // search need.
            Mat gray = ImgprocTools.CvtColor(texMat, Imgproc.COLOR_BGR2GRAY);
            // A 3×3 kernel with sigma 0 lets OpenCV derive sigma from the kernel size, smoothing
            // single-pixel noise before the fixed threshold.
            Mat tempMat1 = ImgprocTools.GaussianBlur(gray, new Size(3, 3), 0);


            Mat bwMat =new Mat(src.size(),src.type());
            // Pixels brighter than 120 become 255 with Binary and 0 with BinaryInv, so isBlack
            // flips which side of the drawing becomes foreground for the contour search; a gray
            // level of exactly 120 is grouped with the darker pixels in both modes.
            if (isBlack)
                bwMat = ImgprocTools.Threshold(tempMat1, (int) ThresholdTypes.BinaryInv, 120, 255);
            else
                bwMat = ImgprocTools.Threshold(tempMat1, (int) ThresholdTypes.Binary, 120, 255);


            Imgcodecs.imwrite(@"C:\Users\Administrator\Desktop\Mats\bw.jpg", bwMat);

            ImgprocTools.FindContours(bwMat, 3, 2, out List<MatOfPoint> contours);
            // Blank single-channel canvas the same size as the scaled image; only contours
            // returned by the area filter are drawn onto it.
            Mat bgMat = Mat.zeros(src.size(), CvType.CV_8UC1);
            List<MatOfPoint> rangeC = GeneralFunction.EffectiveContours(contours, -1, out List<List<Point>> outPointsList);
            // 600 is the area argument given to ContoursBinarizationByArea; only its returned
            // contour list reaches the canvas.
            List<MatOfPoint> bModeC = GeneralFunction.ContoursBinarizationByArea(rangeC, 600, out List<double> areas);

            // Without a thickness argument drawContours draws one-pixel outlines rather than
            // filled shapes, so DealImage works on contour borders.
            Imgproc.drawContours(bgMat, bModeC, -1, Scalar.all(255));

            DealImage(bgMat);
        }

        private static Vector2Int GetTextureSize(Texture2D texture)
        {
            return new Vector2Int(texture.width, texture.height);
        }

        private static Vector2 GetRatio(Vector2 input_size, Vector2 texture_size)
        {
            return input_size / texture_size;
        }



        /// <summary>
        /// Drives line extraction and cabinet division on the outline mask. Order matters: lines
        /// are grouped before rects are taken, snapped before aligned, broken at crossings before
        /// CutOutLines judges them, and merged before frames are found, because
        /// Distinguish_Main_Frames sets arountRect and zoom_ratio that ConvertClass, ApplyRatio and
        /// the around info read.
        /// </summary>
        private static void DealImage(Mat src)
        {
            Imgcodecs.imwrite(@"C:\Users\Administrator\Desktop\Mats\src.jpg", src);

            #region FindContours

            // A 10×10 rectangular close fills dark gaps up to about ten pixels between outline
            // strokes, so a double border reads as one thick band before thinning.
            Mat colseMat = Transform_Morphological(src, d: 10, transformType: Imgproc.MORPH_CLOSE);
            Imgcodecs.imwrite(@"C:\Users\Administrator\Desktop\Mats\close.jpg", colseMat);

            // 二值化轮廓细化（线框化）
            Mat thinMat = Thinning(colseMat);
            Imgcodecs.imwrite(@"C:\Users\Administrator\Desktop\Mats\thin.jpg", thinMat);

            #endregion


            #region Opencv处理

            // FastLineDetector runs on the one-pixel skeleton; each row of its output becomes a
            // CupLine with rounded endpoints.
            List<CupLine> cuplinesList = Get_LSD_lines(LSD(thinMat)); // 找出所有线段
            // Index 0 holds horizontal lines and index 1 vertical ones; every later stage keeps
            // that layout.
            var cupLines_2Group = DivideGroup(cuplinesList); //提取横、纵线段
            var dicList = GetGroupLinesRect(cupLines_2Group); //找出横纵列表中的线段矩形区域

            #region 将矩形区域的横纵线 重新构造线段

            // 提取原图中的细长线段，重新构造
            var recCupLines_2Group = Rects_2_CupLines(dicList);

            // 将近似的结果线段，合并成为同级别
            var newCupLines_2Group = NearLines_2_One(recCupLines_2Group);

            #endregion

            // 将所有与 Str 最近的线段 处于同一水平或垂直位置
            var formattedLines = FormatLines(newCupLines_2Group);
            // 在横纵线段交叉处将线段打断
            var breakedCupLines = BreakUp_Lines(formattedLines);
            var cutOutCupLines = CutOutLines(breakedCupLines); // 只保留两端都有对应线段的线段，用于划分柜体
            // 将同一水平或垂直内的线段，统一重构线段连接成最大线段
            var mergedLines = MegreLines(cutOutCupLines);
            var probRects = Distinguish_Main_Frames(mergedLines); //查找柜体矩形

            #endregion


            #region 柜体划分

            // One dictionary per frame, each mapping a cut region to the lines inside it.
            List<Dictionary<Rect, List<CupLine>>> dataDicList = GetCabinetsDataDicList(probRects);

            // 将程序计算的结果作为数据结构保存，一边统一把矩形转换为框体，保存横纵线段
            List<CabinetData> rawData = ConvertClass(dataDicList);
            // Converts pixel-space frames and boards into output units with zoom_ratio; it must
            // follow ConvertClass, which works in pixels.
            List<CabinetData> data = ApplyRatio(rawData);
            // Since zoom_ratio is Actual_size divided by the size of arountRect, the last two
            // components equal Actual_size: arountRect 600×500 with Actual_size 2400×2000 gives
            // ratio (4, 4) and a size part of 2400×2000, while x and y give the drawing's offset
            // from the image's top-left corner in output units.
            Vector4 around_info = new Vector4(arountRect.x*zoom_ratio.x, arountRect.y*zoom_ratio.y, arountRect.width*zoom_ratio.x, arountRect.height*zoom_ratio.y);
            #endregion


            callBack?.Invoke(around_info, data);
        }
        /// <summary>
        /// Runs OpenCV's FastLineDetector with default parameters on a single-channel image; the
        /// result holds one row per segment with x1, y1, x2, y2 as floats, and no rows when nothing
        /// is found.
        /// </summary>
        private static Mat LSD(Mat image)
        {
            FastLineDetector fld = Ximgproc.createFastLineDetector();
            Mat lineMat = new Mat();
            fld.detect(image, lineMat);
            return lineMat;
        }
        /// <summary>
        /// Reads each detector row as four doubles and rounds them to whole pixels, so a segment
        /// from (10.4, 20.6) to (99.5, 20.2) becomes (10, 21)–(100, 20). An empty Mat gives an
        /// empty list.
        /// </summary>
        private static List<CupLine> Get_LSD_lines(Mat lineMat)
        {
            List<CupLine> cupLinesList = new List<CupLine>();
            for (int i = 0; i < lineMat.rows(); i++)
            {
                double[] array = lineMat.get(i, 0);
                CupLine cupLine = new CupLine(new Point(Math.Round(array[0]), Math.Round(array[1])), new Point(Math.Round(array[2]), Math.Round(array[3])));

                cupLinesList.Add(cupLine);
            }

            return cupLinesList;
        }
        /// <summary>
        /// Calls CupLine.Linearization on every line in order; the list itself is not replaced.
        /// </summary>
        private static void Linearization(ref List<CupLine> lines)
        {
            for (int i = 0; i < lines.Count; i++)
            {
                lines[i].Linearization();
            }
        }

        // 将线段分为 横线、纵线两组
        private static List<CupLine>[] DivideGroup(List<CupLine> linesList)
        {
            // Only lines longer than LINE_LENGTH_LIMIT whose Type is horizontal or Vertical are
            // kept. Horizontals are then sorted by falling centre y and rising start x, verticals
            // by rising end x and falling centre x; callers that need another order re-sort.
            List<CupLine> cupLines_horizontal = new List<CupLine>(); //下标:0 横线组
            List<CupLine> cupLines_vertical = new List<CupLine>(); //下标:1 纵线组
            for (int i = 0; i < linesList.Count; i++)
            {
                CupLine cupLine = linesList[i];
                switch (cupLine.Type)
                {
                    case CupLineType.horizontal:
                        if (cupLine.Length > LINE_LENGTH_LIMIT)
                            cupLines_horizontal.Add(cupLine);
                        break;
                    case CupLineType.Vertical:
                        if (cupLine.Length > LINE_LENGTH_LIMIT)
                            cupLines_vertical.Add(cupLine);
                        break;
                }
            }

            cupLines_horizontal = cupLines_horizontal.OrderByDescending(o => o.center.y).ThenBy(o => o.Str.x).ToList();
            cupLines_vertical = cupLines_vertical.OrderBy(o => o.End.x).ThenByDescending(o => o.center.x).ToList();

            return new[] {cupLines_horizontal, cupLines_vertical};
        }

        /// <summary>
        /// 找出线段矩形区域
        /// </summary>
        /// <param name="linesArry"></param>
        /// <returns>谈过矩形区域找出线段</returns>
        private static Dictionary<int, List<Rect>> GetGroupLinesRect(List<CupLine>[] linesArry)
        {
            // Each orientation is drawn onto its own blank mask and closed with an elongated
            // kernel so that pieces of one stroke fuse into one blob; the blob is thinned, and the
            // bounding rects of its contours become key 0 (horizontal) and key 1 (vertical).
            Dictionary<int, List<Rect>> dic = new Dictionary<int, List<Rect>>();
            List<CupLine> cupLines_horizontal = linesArry[0];
            List<CupLine> cupLines_vertical = linesArry[1];

            // Size is width × height, so the 30×5 kernel bridges gaps along x of up to about 30 px
            // while joining strokes only about 5 px apart in y; the vertical branch uses the
            // transposed 5×30.
            Size size_hor = new Size(30, 5);
            Mat element_hor = Imgproc.getStructuringElement(Imgproc.MORPH_RECT, size_hor);
            Mat temp_hor = DrawCupLines(cupLines_horizontal);
            Mat hor = new Mat();
            Imgproc.morphologyEx(temp_hor, hor, Imgproc.MORPH_CLOSE, element_hor);
            // Thinning before the contour search leaves a one-pixel skeleton, so each bounding
            // rect follows the stroke's extent rather than the thickness of the closed blob.
            List<Rect> dicHor = BoundingRects(FindContours(Thinning(hor)));
            dic.Add(0, dicHor);

            Size size_ver = new Size(5, 30);
            Mat element_ver = Imgproc.getStructuringElement(Imgproc.MORPH_RECT, size_ver);
            Mat temp_ver = DrawCupLines(cupLines_vertical);
            Mat ver = new Mat();
            Imgproc.morphologyEx(temp_ver, ver, Imgproc.MORPH_CLOSE, element_ver);
            List<Rect> dicVer = BoundingRects(FindContours(Thinning(ver)));
            dic.Add(1, dicVer);

            return dic;
        }

        // 将矩形区域框出的线段重新构造
        private static List<CupLine>[] Rects_2_CupLines(Dictionary<int, List<Rect>> listDic)
        {
            // Each rect becomes one axis line: a horizontal rect gives a line across its full
            // width at the middle row, a vertical rect a line down its full height at the middle
            // column. With integer division, rect (10, 40, 100, 5) gives (10, 42)–(110, 42). Keys
            // other than 0 and 1 are ignored.
            List<CupLine> hor_cuplines = new List<CupLine>(); //下标:0 横线组
            List<CupLine> ver_cuplines = new List<CupLine>(); //下标:1 纵线组
            foreach (var item in listDic)
            {
                List<Rect> rects = item.Value;
                int key = item.Key;
                switch (key)
                {
                    case 0:
                        for (int i = 0; i < rects.Count; i++)
                        {
                            Rect rect = rects[i];
                            int end_x = rect.x + rect.width;
                            int center_y = rect.y + rect.height / 2;
                            Point str = new Point(rect.x, center_y);
                            Point end = new Point(end_x, center_y);
                            hor_cuplines.Add(new CupLine(str, end));
                        }

                        break;
                    case 1:
                        for (int i = 0; i < rects.Count; i++)
                        {
                            Rect rect = rects[i];
                            int center_x = rect.x + rect.width / 2;
                            int end_y = rect.y + rect.height;
                            Point str = new Point(center_x, rect.y);
                            Point end = new Point(center_x, end_y);
                            ver_cuplines.Add(new CupLine(str, end));
                        }

                        break;
                }
            }

            return new[] {hor_cuplines, ver_cuplines};
        }

        /// <summary>
        /// 处理线段之间的距离，将间隔较小的线段合并，获取一个近似的线段
        /// </summary>
        /// <param name="linesListArry"></param>
        /// <returns></returns>
        private static List<CupLine>[] NearLines_2_One(List<CupLine>[] linesListArry)
        {
            // Horizontals run from the largest centre y (lowest on screen) upward and verticals
            // from left to right, so each earlier line serves as the anchor for later ones.
            List<CupLine> hor_cuplines =
                linesListArry[0].OrderByDescending(o => o.center.y).ThenBy(o => o.Str.x).ToList();
            List<CupLine> ver_cuplines =
                linesListArry[1].OrderBy(o => o.center.x).ThenByDescending(o => o.End.y).ToList();
            Mat mat1 = DrawCupLines(linesListArry);

            var arountRect = Imgproc.boundingRect(mat1);

            int limit_hor = 18;
            int limit_ver = 18;

            #region 将相邻的线段合并 -- 横向
            // Every later line whose centre y is within 18 px of the current line is moved onto
            // that y, keeping its own x extent. Anchors do not chain: for lines at y 100, 90 and
            // 80, the first pass moves 90 to 100 and leaves 80, which is 20 px away; the moved
            // line then anchors at 100 as well, so 80 stays where it is.
            for (int i = 0; i < hor_cuplines.Count; i++)
            {
                CupLine curLine = hor_cuplines[i];
                for (int j = i+1; j < hor_cuplines.Count; j++)
                {
                    CupLine nextLine = hor_cuplines[j];
                    if (Math.Abs(nextLine.center.y - curLine.center.y) < limit_hor)
                    {
                        double median = curLine.center.y;
                        hor_cuplines[j] =new CupLine(new Point(nextLine.Str.x,median),new Point(nextLine.End.x,median));
                    }
                }
            }
            #endregion

            #region 将相邻的线段合并 -- 纵向
            // The same snapping on centre x for verticals, each moved line keeping its own y
            // extent.
            for (int i = 0; i < ver_cuplines.Count; i++)
            {
                CupLine curLine = ver_cuplines[i];

                for (int j = i+1; j < ver_cuplines.Count; j++)
                {
                    CupLine nextLine = ver_cuplines[j];
                    if (Math.Abs(nextLine.center.x - curLine.center.x) < limit_ver)
                    {
                        double median = curLine.center.x;
                        ver_cuplines[j] =new CupLine(new Point(median,nextLine.Str.y),new Point(median,nextLine.End.y));
                    }
                }
            }
            #endregion

            return new[] {hor_cuplines, ver_cuplines};
        }

        /// <summary>
        /// 勾股定理求出两点之间的距离
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <returns></returns>
        private static float Distance(Point p1, Point p2)
        {
            // Euclidean distance through Unity vectors in float precision: (0, 0) to (3, 4) gives
            // 5.
            Vector2 p1_v2 = new Vector2((float) p1.x, (float) p1.y);
            Vector2 p2_v2 = new Vector2((float) p2.x, (float) p2.y);

            return (p1_v2 - p2_v2).magnitude;
        }

        /// <summary>
        /// 调整线段位置，使其对齐在统一水平、垂直位置上
        /// </summary>
        /// <param name="linesListArry">传入未调整的线段</param>
        /// <returns></returns>
        private static List<CupLine>[] FormatLines(List<CupLine>[] linesListArry)
        {
            #region 修正矩形边界的纵线段
            // Both groups are sorted by start y then start x, so horizontals are visited from top
            // to bottom and a later horizontal can override an earlier snap of the same vertical
            // endpoint.
            List<CupLine> hor_f1 = linesListArry[0].OrderBy(o => o.Str.y).ThenBy(o => o.Str.x).ToList();
            List<CupLine> ver_f1=linesListArry[1].OrderBy(o => o.Str.x).ThenBy(o => o.Str.y).ToList();

            for (int i = 0; i < hor_f1.Count; i++)
            {
                CupLine hor_curline = hor_f1[i];
                // 查询所有垂直线
                for (int j = 0; j < ver_f1.Count; j++)
                {
                    // A vertical qualifies when its x lies between 36 px left of the horizontal's
                    // start and 36 px right of its end; an end within 36 px of the horizontal's y
                    // is then moved onto it. For horizontal (50, 200)–(300, 200) and vertical (60,
                    // 180)–(60, 400), 60 lies in [14, 336] and |180 − 200| = 20, so the vertical
                    // becomes (60, 200)–(60, 400).
                    CupLine ver_curline = ver_f1[j];
                    // 垂直线的x值处于水平线范围内
                    bool containsX = ver_curline.Str.x >= hor_curline.Str.x - SPACE_DISTANCE_LIMIT &&
                                     ver_curline.Str.x <= hor_curline.End.x + SPACE_DISTANCE_LIMIT;
                    // 获取与str距离最近的y值并赋值
                    if (Math.Abs(ver_curline.Str.y - hor_curline.Str.y) < SPACE_DISTANCE_LIMIT &
                        containsX)
                        ver_f1[j] = new CupLine(new Point(ver_curline.Str.x, hor_curline.Str.y),
                            ver_curline.End);
                    // 获取与End距离最近的y值并赋值
                    if (Math.Abs(ver_curline.End.y - hor_curline.Str.y) < SPACE_DISTANCE_LIMIT &
                        containsX)
                        ver_f1[j] = new CupLine(ver_curline.Str,
                            new Point(ver_curline.Str.x, hor_curline.Str.y));
                }
            }

            #endregion

            #region 修正矩形边界的横线段
            // The mirror pass for horizontals uses the already adjusted verticals: a horizontal
            // whose y lies within a vertical's span widened by 36 px has any end within 36 px of
            // that vertical's x moved onto it, which makes corners meet exactly.
            for (int i = 0; i < ver_f1.Count; i++)
            {
                CupLine ver_curline = ver_f1[i];
                // 查询所有水平线
                for (int j = 0; j < hor_f1.Count; j++)
                {
                    CupLine hor_curline = hor_f1[j];
                    // 水平线的y值处于垂直线范围内
                    bool containsY = hor_curline.Str.y >= ver_curline.Str.y - SPACE_DISTANCE_LIMIT &&
                                     hor_curline.Str.y <= ver_curline.End.y + SPACE_DISTANCE_LIMIT;
                    // 获取与str距离最近的x值并赋值
                    if (Math.Abs(hor_curline.Str.x - ver_curline.Str.x) < SPACE_DISTANCE_LIMIT &
                        containsY)
                        hor_f1[j] = new CupLine(new Point(ver_curline.Str.x, hor_curline.Str.y),
                            hor_curline.End);
                    // 获取与End距离最近的x值并赋值
                    if (Math.Abs(hor_curline.End.x - ver_curline.Str.x) < SPACE_DISTANCE_LIMIT &
                        containsY)
                        hor_f1[j] = new CupLine(hor_curline.Str,
                            new Point(ver_curline.Str.x, hor_curline.Str.y));
                }
            }
            #endregion

            return new[] {hor_f1, ver_f1};
        }

        /// <summary>
        /// 将同一水平或垂直内的线段，统一重构线段连接成最大线段
        /// </summary>
        /// <param name="formattedArry">传入已经对齐处理后的数据</param>
        /// <returns></returns>
        private static List<CupLine>[] MegreLines(List<CupLine>[] formattedArry)
        {
            // Horizontals are ordered by centre y then start x and verticals by centre x then
            // start y, so pieces on one row or column sit in order of position.
            List<CupLine> hor_megre = formattedArry[0].OrderBy(o => o.center.y).ThenBy(o => o.Str.x).ToList();
            List<CupLine> ver_megre = formattedArry[1].OrderBy(o => o.center.x).ThenBy(o => o.Str.y).ToList();

            // 横线从左到右进行遍历，合并同一水平线
            for (int i = 0; i < hor_megre.Count; i++)
            {
                CupLine ci = hor_megre[i];

                for (int j = 0; j < hor_megre.Count; j++)
                {
                    //碰到坐标刚好是自己的，则跳过筛选
                    CupLine cj = hor_megre[j];
                    if (ci == cj) continue;

                    // 位置水平 -- 且两个线段的间距 小于合并限制值
                    if (ci.center.y == cj.center.y & Math.Abs(cj.Str.x - ci.End.x) < 10)
                    {
                        // Two pieces merge when they share exactly the same centre y and the
                        // second starts less than 10 px from where the first ends; exact equality
                        // holds because earlier snapping gave them shared coordinates. (0,
                        // 50)–(100, 50) and (105, 50)–(200, 50) become (0, 50)–(200, 50). The join
                        // is inserted at i, both pieces removed, and i stepped back so the joined
                        // line is tested again.
                        hor_megre.Insert(i, new CupLine(ci.Str, cj.End));
                        hor_megre.Remove(ci);
                        hor_megre.Remove(cj);
                        i--;
                        break;
                    }
                }
            }

            // 纵线从上到下进行遍历，合并同一垂直线
            for (int i = 0; i < ver_megre.Count; i++)
            {
                // Verticals only look at later entries, with exact centre x equality and a gap
                // under 10 px between one's end and the next's start.
                CupLine hj = ver_megre[i];
                for (int j = i + 1; j < ver_megre.Count; j++)
                {
                    //碰到坐标刚好是自己的，则跳过筛选
                    CupLine hi = ver_megre[j];
                    if (hj == hi) continue;
                    if (hj.center.x == hi.center.x & Math.Abs(hi.Str.y - hj.End.y) < 10)
                    {
                        ver_megre.Insert(i, new CupLine(hj.Str, hi.End));
                        ver_megre.Remove(hj);
                        ver_megre.Remove(hi);
                        i--;
                        break;
                    }
                }
            }

            return new[] {hor_megre, ver_megre};
        }

        /// <summary>
        /// The key gives the orientation: true sorts and joins by centre x (vertical lines), false
        /// by centre y (horizontal lines). Each run of lines with exactly the same centre
        /// coordinate collapses into one line from the first's start to the last's end, with no gap
        /// check; the inner loop stops at the first different coordinate. (100, 0)–(100, 50) and
        /// (100, 60)–(100, 120) become (100, 0)–(100, 120).
        /// </summary>
        private static KeyValuePair<bool, List<CupLine>> MegreLines(KeyValuePair<bool, List<CupLine>> keyLines)
        {
            bool lineType = keyLines.Key;
            List<CupLine> cupLines = keyLines.Value;
            if (lineType)
                // 纵线从上到下进行遍历，合并同一垂直线
                cupLines = cupLines.OrderBy(o => o.center.x).ThenBy(o => o.Str.y).ToList();
            else
                cupLines = cupLines.OrderBy(o => o.center.y).ThenBy(o => o.Str.x).ToList();

            for (int i = 0; i < cupLines.Count; i++)
            {
                CupLine hj = cupLines[i];

                for (int j = i + 1; j < cupLines.Count; j++)
                {
                    CupLine curLine = cupLines[j];
                    if (lineType)
                    {
                        if (curLine.center.x != hj.center.x) break;
                        CupLine newCupLine = new CupLine(hj.Str, curLine.End);
                        cupLines[i] = newCupLine;
                        cupLines.RemoveAt(j);
                        hj = newCupLine;
                        j--;
                    }
                    else
                    {
                        if (curLine.center.y != hj.center.y) break;
                        CupLine newCupLine = new CupLine(hj.Str, curLine.End);
                        cupLines[i] = newCupLine;
                        cupLines.RemoveAt(j);
                        hj = newCupLine;
                        j--;
                    }
                }
            }

            return new KeyValuePair<bool, List<CupLine>>(lineType, cupLines);
        }

        /// <summary>
        /// 将横纵线段进行矩形切除，这样处理的结果就是 ┏ ┏ ,这样可以方便分组，但同时会打断分割线段，切割后的线段需要重新构造
        /// </summary>
        /// <param name="linesListArry"></param>
        /// <param name="only_cut_connected">只处理相接的线</param>
        /// <returns></returns>

        private static List<CupLine>[] BreakUp_Lines(List<CupLine>[] linesListArry, bool only_cut_connected = false)
        {
            // Splits every horizontal wherever a vertical's centre x lies strictly inside it, then
            // every vertical wherever a horizontal's centre y lies strictly inside it, using the
            // already split horizontals. Without only_cut_connected the flag stays true, so a
            // horizontal is cut even by a vertical that does not reach its height; with it, the
            // crossing point must lie on both lines.
            List<CupLine> hor_breaked = linesListArry[0].OrderBy(o => o.center.y).ThenBy(o => o.Str.x).ToList();
            List<CupLine> ver_breaked = linesListArry[1].OrderBy(o => o.End.y).ThenBy(o => o.center.x).ToList();

            bool flag = true;
            for (int i = 0; i < ver_breaked.Count; i++)
            {
                CupLine outLine_ver = ver_breaked[i];
                for (int j = 0; j < hor_breaked.Count; j++)
                {
                    CupLine inLine_hor = hor_breaked[j];
                    if (only_cut_connected)
                    {
                        flag = inLine_hor.center.y >= outLine_ver.Str.y && inLine_hor.center.y <= outLine_ver.End.y;
                    }

                    if (inLine_hor.Str.x < outLine_ver.center.x && inLine_hor.End.x > outLine_ver.center.x && flag)
                    {
                        // For horizontal (0, 100)–(200, 100) and a vertical at x 80 the pieces are
                        // (0, 100)–(80, 100) and (80, 100)–(200, 100). They are appended and j
                        // stepped back, so the scan goes on with the next original line and later
                        // reaches the pieces; a piece ending exactly at x 80 is not cut again
                        // because the test is strict.
                        Point middlePoint = new Point(outLine_ver.center.x, inLine_hor.center.y);
                        CupLine cupLine1 = new CupLine(inLine_hor.Str, middlePoint);
                        CupLine cupLine2 = new CupLine(middlePoint, inLine_hor.End);
                        hor_breaked.RemoveAt(j);
                        hor_breaked.Add(cupLine1);
                        hor_breaked.Add(cupLine2);
                        j--;
                    }
                }
            }

            for (int i = 0; i < hor_breaked.Count; i++)
            {
                CupLine outLine_hor = hor_breaked[i];
                for (int j = 0; j < ver_breaked.Count; j++)
                {
                    CupLine inLine_ver = ver_breaked[j];
                    if (only_cut_connected)
                    {
                        // Here the vertical's x must lie within the horizontal's span for the cut
                        // to count as connected.
                        flag = inLine_ver.center.x >= outLine_hor.Str.x && inLine_ver.center.x <= outLine_hor.End.x;
                    }

                    if (inLine_ver.Str.y < outLine_hor.center.y && inLine_ver.End.y > outLine_hor.center.y && flag)
                    {
                        Point middlePoint = new Point(inLine_ver.center.x, outLine_hor.center.y);
                        CupLine cupLine1 = new CupLine(inLine_ver.Str, middlePoint);
                        CupLine cupLine2 = new CupLine(middlePoint, inLine_ver.End);
                        ver_breaked.RemoveAt(j);
                        ver_breaked.Add(cupLine1);
                        ver_breaked.Add(cupLine2);
                        j--;
                    }
                }
            }


            return new[]
            {
                hor_breaked, ver_breaked
            };
        }


        /// <summary>
        /// Mat获取外接矩形
        /// </summary>
        /// <param name="arount"></param>
        /// <returns></returns>
        private static Rect GetAroundRect(Mat arount)
        {
            // boundingRect on a single-channel image returns the box around its non-zero pixels.
            return Imgproc.boundingRect(arount);
        }

        /// <summary>
        /// 根据原始图像获取基准点 
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        private static Vector2Int GetZeroPoint(Mat src)
        {
            // Bottom-left corner of the non-zero area in image coordinates: the left edge's x, and
            // y one row below the lowest painted row, since y grows downward.
            var aroundRect = Imgproc.boundingRect(src);
            return new Vector2Int(aroundRect.x,aroundRect.y + aroundRect.height);
        }
        
        /// <summary>
        /// 根据原始矩形获取基准点 
        /// </summary>
        /// <param name="aroundRect"></param>
        /// <returns></returns>
        private static Vector2Int GetZeroPoint(Rect aroundRect)
        {
            // Built from the shared field arountRect set in Distinguish_Main_Frames, so it gives
            // the bottom-left of the whole drawing and needs that method to have run.
            return new Vector2Int(arountRect.x,arountRect.y + arountRect.height);
        }
        /// <summary>
        /// 提取外围矩形区域中
        /// </summary>
        /// <param name="mergedLinesArray"></param>
        /// <returns></returns>
        private static Dictionary<Rect, List<CupLine>> Distinguish_Main_Frames(List<CupLine>[] mergedLinesArray)
        {
            // Draws every merged line onto one blank mask; the bounding box of that drawing
            // defines arountRect and so zoom_ratio for the rest of the run.
            Mat mat1 = DrawCupLines(mergedLinesArray);
            arountRect = GetAroundRect(mat1);
            // Component-wise Actual_size / pixel size: 2400×2000 over a 600×500 drawing gives (4,
            // 4). An empty drawing gives a zero-sized box and an infinite or NaN ratio.
            zoom_ratio = GetRatio(Actual_size, new Vector2(arountRect.width, arountRect.height));

            // Mode 0 is RETR_EXTERNAL, so only outermost contours count: each closed outer outline
            // becomes one frame rect, and dividers inside it produce no frames of their own.
            List<Rect> contoursList = BoundingRects(FindContours(mat1, 0));
            List<CupLine> cuplinesList = new List<CupLine>();
            mergedLinesArray.ToList().ForEach(o => cuplinesList.AddRange(o));

            Dictionary<Rect, List<CupLine>> result = new Dictionary<Rect, List<CupLine>>();
            for (int i = 0; i < contoursList.Count; i++)
            {
                Rect curRect = contoursList[i];
                // Dictionary.Add throws if two contours give rects that compare equal as keys.
                // Each frame then lists every line, of either orientation, that IsInThisRect
                // accepts for it.
                result.Add(curRect, new List<CupLine>());
                for (int j = 0; j < cuplinesList.Count; j++)
                {
                    CupLine cuplines = cuplinesList[j];
                    if (cuplines.IsInThisRect(curRect))
                    {
                        result[curRect].Add(cuplines);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Keeps a horizontal only if some vertical's centre x is at or left of its start and some
        /// vertical's centre x is at or right of its end; verticals are judged the same way against
        /// horizontals' centre y. The bounding lines need not overlap in the other axis: (100,
        /// 50)–(300, 50) survives with verticals at x 100 and x 320 at any height, but is dropped
        /// when every vertical lies right of x 100. Each group is judged against the other's
        /// unfiltered input.
        /// </summary>
        private static List<CupLine>[] CutOutLines(List<CupLine>[] breakedLines)
        {
            List<CupLine> hor = breakedLines[0];
            List<CupLine> ver = breakedLines[1];
            List<CupLine> new_hor = new List<CupLine>();
            List<CupLine> new_ver = new List<CupLine>();

            bool beforeLine = false;
            bool afterLine = false;
            for (int i = 0; i < hor.Count; i++)
            {
                CupLine cupLine = hor[i];
                beforeLine = false;
                afterLine = false;
                for (int j = 0; j < ver.Count; j++)
                {
                    CupLine cupLine1 = ver[j];

                    if (cupLine1.center.x <= cupLine.Str.x)
                    {
                        beforeLine = true;
                    }

                    if (cupLine1.center.x >= cupLine.End.x)
                    {
                        afterLine = true;
                    }
                }

                if (beforeLine && afterLine)
                {
                    new_hor.Add(cupLine);
                }
            }


            for (int i = 0; i < ver.Count; i++)
            {
                CupLine cupLine = ver[i];
                beforeLine = false;
                afterLine = false;
                for (int j = 0; j < hor.Count; j++)
                {
                    CupLine cupLine1 = hor[j];

                    if (cupLine1.center.y <= cupLine.Str.y)
                    {
                        beforeLine = true;
                    }

                    if (cupLine1.center.y >= cupLine.End.y)
                    {
                        afterLine = true;
                    }
                }

                if (beforeLine && afterLine)
                {
                    new_ver.Add(cupLine);
                }
            }

            return new[] {new_hor, new_ver};
        }

        /// <summary>
        /// Turns neighbouring divider lines into regions. With key true the lines are verticals
        /// sorted left to right, and each pair bounds a rect from the left x to the right x and
        /// from the larger start y to the smaller end y; key false does the same for horizontals
        /// from top to bottom. Left (100, 0)–(100, 300) and right (250, 20)–(250, 280) give (100,
        /// 20, 150, 260). Fewer than two lines yield no regions, n lines yield n − 1.
        /// </summary>
        private static List<Rect> CutRegion(KeyValuePair<bool, List<CupLine>> keyLines)
        {
            var lineType = keyLines.Key;
            List<CupLine> cupLines = keyLines.Value;
            List<Rect> rects = new List<Rect>();
            if (cupLines.Count < 2)
            {
                return rects;
            }

            if (lineType)
            {
                for (int i = 0; i < cupLines.Count - 1; i++)
                {
                    CupLine left = cupLines[i];
                    CupLine right = cupLines[i + 1];

                    int start_x = (int) left.center.x;
                    int start_y = Math.Max((int) left.Str.y, (int) right.Str.y);
                    int width = (int) right.center.x - start_x;
                    int heigth = Math.Min((int) right.End.y, (int) left.End.y) - start_y;

                    rects.Add(new Rect(start_x, start_y, width, heigth));
                }
            }
            else
            {
                for (int i = 0; i < cupLines.Count - 1; i++)
                {
                    CupLine top = cupLines[i];
                    CupLine bottom = cupLines[i + 1];

                    int start_x = Math.Max((int) top.Str.x, (int) bottom.Str.x);
                    int start_y = (int) top.center.y;
                    int width = Math.Min((int) top.End.x, (int) bottom.End.x) - start_x;
                    int heigth = (int) bottom.center.y - start_y;

                    rects.Add(new Rect(start_x, start_y, width, heigth));
                }
            }

            return rects;
        }


        /// <summary>
        /// For each frame: pick the full-span dividers with GetCutLines, join collinear pieces, and
        /// cut the frame into regions; then resplit the frame's own lines only where they actually
        /// cross, replace the contents of the frame's list with those pieces, and sort them into
        /// regions. The foreach over the dictionary tolerates this because only the value list
        /// changes, not the dictionary.
        /// </summary>
        private static List<Dictionary<Rect,List<CupLine>>> GetCabinetsDataDicList(Dictionary<Rect, List<CupLine>> frames)
        {
            List<Dictionary<Rect, List<CupLine>>> result = new List<Dictionary<Rect, List<CupLine>>>();
            foreach (var frame in frames)
            {
                Rect curRect = frame.Key;
                List<CupLine> cuplines = frame.Value;
                

                List<Rect> regions =CutRegion(MegreLines(GetCutLines(curRect, cuplines)));
                // DivideGroup drops pieces of 20 px or less, so short stubs left by splitting do
                // not reach the regions.
                var pocket_field_lines =BreakUp_Lines(DivideGroup(cuplines),true);
                cuplines.Clear();
                pocket_field_lines.ToList().ForEach(o=>cuplines.AddRange(o));
                var pocket_field = DivideLines2Rect(regions,cuplines);
                result.Add(pocket_field);
            }

            return result;
        }

        /// <summary>
        /// 将txt数据按 类的格式转换
        /// </summary>
        /// <param name="dataDicList"></param>
        /// <returns></returns>
        private static List<CabinetData> ConvertClass(List<Dictionary<Rect, List<CupLine>>> dataDicList)
        {
            // Converts each region rect into a Frame in a y-up system whose origin is the
            // bottom-left of arountRect, adding 1 to width and height. With arountRect (50, 40,
            // 600, 500) the origin is (50, 540), and region (100, 100, 200, 150) becomes (50, 540
            // − 100 − 150 − 1 = 289, 201, 151). Boards are placed relative to the region itself.
            List<CabinetData> list = new List<CabinetData>();
            Vector2Int zeroPoint = GetZeroPoint(arountRect);
            for (int i = 0; i < dataDicList.Count; i++)
            {
                foreach (var dicResult in dataDicList[i])
                {
                    Rect frameRect = dicResult.Key;
                    List<CupLine> cuplines = dicResult.Value;

                    Frame rectO = new Frame(new Rect(frameRect.x - zeroPoint.x,
                        zeroPoint.y - frameRect.y - frameRect.height - 1, frameRect.width + 1, frameRect.height + 1));
                    List<Board> boards = GetBoards(cuplines, frameRect);
                    list.Add(new CabinetData(rectO, boards));
                }
            }

            return list;
        }

        /// <summary>
        /// 获取矩形区域上下或左右面边界上的线段
        /// </summary>
        /// <param name="rect"></param>
        /// <param name="linesList"></param>
        /// <returns></returns>
        private static KeyValuePair<bool, List<CupLine>> GetCutLines(Rect rect, List<CupLine> linesList)
        {
            // Picks lines that run the full length of the region or that SetCupLineState marks as
            // border. The list hor_breaked collects vertical lines and ver_breaked horizontal
            // ones; key true always means vertical, matching MegreLines and CutRegion.
            List<CupLine>[] lines = DivideGroup(linesList);
            List<CupLine> hor_breaked = new List<CupLine>();
            List<CupLine> ver_breaked = new List<CupLine>();

            #region 区分横纵线段
            List<CupLine> ver = lines[1];
            int hh = rect.height;
            for (int j = 0; j < ver.Count; j++)
            {
                CupLine cuplineItem = ver[j];
                cuplineItem.SetCupLineState(rect);
                // A vertical whose Length equals the region height minus one counts as spanning
                // it; for a region 301 px tall that is 300. The comparison is exact, so a line one
                // pixel short fails unless IsBorder is set.
                bool filterLessThenLength = cuplineItem.Length == hh - 1;
                bool isBorder = cuplineItem.IsBorder;
                if (filterLessThenLength || isBorder)
                    hor_breaked.Add(cuplineItem);
            }

            List<CupLine> hor = lines[0];
            int ww = rect.width;
            for (int j = 0; j < hor.Count; j++)
            {
                CupLine cuplineItem = hor[j];
                cuplineItem.SetCupLineState(rect);
                bool filterLessThenLength =  cuplineItem.Length == ww-1;
                bool isBorder = cuplineItem.IsBorder;
                if (filterLessThenLength || isBorder)
                    ver_breaked.Add(cuplineItem);
            }
            #endregion

            // 1 forces vertical dividers and 2 horizontal ones; otherwise the larger candidate
            // list wins and a tie goes to vertical, so 3 vertical and 2 horizontal candidates in
            // automatic mode give vertical division.
            switch (_switch % 3)
            {
                case 1: return new KeyValuePair<bool, List<CupLine>>(true, hor_breaked);
                case 2: return new KeyValuePair<bool, List<CupLine>>(false, ver_breaked);
                default:
                    return hor_breaked.Count >= ver_breaked.Count
                        ? new KeyValuePair<bool, List<CupLine>>(true, hor_breaked)
                        : new KeyValuePair<bool, List<CupLine>>(false, ver_breaked);
            }
        }

        /// <summary>
        /// 计算矩形区域内的线段
        /// </summary>
        /// <param name="lines"></param>
        /// <param name="rect"></param>
        /// <returns></returns>
        private static List<Board> GetBoards(List<CupLine> lines, Rect rect)
        {
            // Rejoins pieces split earlier so each board is one line, then turns every line into a
            // Board in the region's own bottom-left, y-up coordinates. Horizontal boards come
            // first in the returned list, then vertical ones.
            List<CupLine>[] lines_Array = DivideGroup(lines);
            List<CupLine> hor = lines_Array[0];
            // The ThenBy on Str.y orders equal centre x values from top to bottom.
            List<CupLine> ver = lines_Array[1].OrderBy(o=>o.center.x).ThenBy(o=>o.Str.y).ToList();
            #region 二次合并相邻线段--重复合并是为了应对线段打断后合不到一起，打断后的线段必定是同一个y但x值不同，这里要将他们合并

            for (int i = 0; i < ver.Count; i++)
            {
                CupLine it_hor = ver[i];
                for (int j = i + 1; j < ver.Count; j++)
                {
                    CupLine ot_hor = ver[j];

                    if (ot_hor == it_hor) continue;

                    // Sorting by centre x places equal-x pieces next to each other, sorted by
                    // start y within that run, so a joined line runs from the upper piece's start
                    // to the lower piece's end.
                    if (ot_hor.center.x == it_hor.center.x)
                    {
                        CupLine newCupLine = new CupLine(it_hor.Str, ot_hor.End);
                        // The join is kept only if ExistenceVelLinesBreakUp finds no vertical
                        // crossing it; otherwise both pieces stay and the scan moves on.
                        var flag =ExistenceVelLinesBreakUp(newCupLine,ver);
                        if (!flag)
                        {
                            ver[i] = newCupLine;
                            it_hor = newCupLine;
                            ver.Remove(ot_hor);
                            j--;
                        }
                    }
                }
            }

            // Horizontal pieces on one row sit next to each other by start x. A join is rejected
            // when a vertical strictly crosses it, so (0, 100)–(80, 100) and (80, 100)–(200, 100)
            // stay two boards when a vertical from y 0 to 300 stands at x 80, and become (0,
            // 100)–(200, 100) when none does.
            for (int i = 0; i < hor.Count; i++)
            {
                CupLine it_ver = hor[i];

                for (int j = i + 1; j < hor.Count; j++)
                {
                    CupLine ot_ver = hor[j];
                    if (ot_ver == it_ver) continue;

                    if (ot_ver.center.y == it_ver.center.y)
                    {
                        CupLine newCupLine = new CupLine(it_ver.Str, ot_ver.End);
                        var flag =ExistenceVelLinesBreakUp(newCupLine,ver);
                        if (!flag)
                        {
                            hor[i] = newCupLine;
                            it_ver = newCupLine;
                            hor.Remove(ot_ver);
                            j--;
                        }
                    }
                }
            }

            #endregion

            List<CupLine> mergValue = new List<CupLine>();
            mergValue.AddRange(hor);
            mergValue.AddRange(ver);

            List<Board> boards = new List<Board>();
            for (int i = 0; i < mergValue.Count; i++)
            {
                // Transform_CupLine moves each line into the region's frame before the Board is
                // built from it.
                Board newValue = new Board(Transform_CupLine(mergValue[i], rect));
                boards.Add(newValue);
            }

            return boards;
        }

        /// <summary>
        /// 制作矩形和层板的中继字典
        /// </summary>
        /// <param name="regions"></param>
        /// <param name="cuplines"></param>
        /// <returns></returns>
        private static Dictionary<Rect,List<CupLine>> DivideLines2Rect(List<Rect> regions,List<CupLine> cuplines)
        {
            // Each region maps to the lines that IsInThisRect accepts with false as its second
            // argument; a line can land in several regions or none. Regions comparing equal as
            // keys make Dictionary.Add throw.
            Dictionary<Rect, List<CupLine>> result = new Dictionary<Rect, List<CupLine>>();

            for (int i = 0; i < regions.Count; i++)
            {
                Rect curRect = regions[i];
                result.Add(curRect, new List<CupLine>());
                for (int j = 0; j < cuplines.Count; j++)
                {
                    CupLine newtemp = cuplines[j];
                    if (newtemp.IsInThisRect(curRect, false))
                    {
                        result[curRect].Add(newtemp);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Builds new CabinetData with each frame's x, y and size multiplied by zoom_ratio and
        /// rounded to whole units, and each board rebuilt with zoom_ratio. With ratio (4, 4) a
        /// frame (50, 289, 201, 151) becomes (200, 1156, 804, 604).
        /// </summary>
        private static List<CabinetData> ApplyRatio(List<CabinetData> data)
        {
            List<CabinetData> list = new List<CabinetData>();

            for (int i = 0; i < data.Count; i++)
            {
                CabinetData cabinetData = data[i];
                Frame curFramee = cabinetData.Frame;
                int x = Mathf.RoundToInt(curFramee.Rect.x * zoom_ratio.x);
                int y = Mathf.RoundToInt(curFramee.Rect.y * zoom_ratio.y);
                int w = Mathf.RoundToInt(curFramee.Rect.z * zoom_ratio.x);
                int h = Mathf.RoundToInt(curFramee.Rect.w * zoom_ratio.y);
                Frame frame = new Frame(new Rect(x, y, w, h));
                List<Board> bs = new List<Board>();
                var bdList = cabinetData.BoardsList;
                for (int j = 0; j < bdList.Count; j++)
                {
                    Board curBd = bdList[j];
                    bs.Add(new Board(curBd, zoom_ratio));
                }

                list.Add(new CabinetData(frame, bs));
            }

            return list;
        }

        /// <summary>
        /// Returns true when any line in velLines has its centre x strictly between the given
        /// line's start and end x and spans its centre y strictly, treating Str as the upper end;
        /// touching at an end point does not count. An empty list returns false.
        /// </summary>
        private static bool ExistenceVelLinesBreakUp(CupLine hor, List<CupLine> velLines)
        {
            for (int j = 0; j < velLines.Count; j++)
            {
                CupLine velLine = velLines[j];

                if (velLine.center.x > hor.Str.x && velLine.center.x <hor.End.x
                    &&velLine.Str.y<hor.center.y&& velLine.End.y > hor.center.y
                    
                    )
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Moves a line into coordinates whose origin is the bottom-left of rect with y pointing
        /// up: rect (100, 100, 200, 150) gives origin (100, 250), so point (150, 120) maps to (50,
        /// 250 − 120 − 1 = 129). Vertical lines ending within 5 px of arountRect's bottom are first
        /// shortened at the bottom by 88 / zoom_ratio.y pixels, so a ratio of 4 trims 22 px.
        /// </summary>
        private static CupLine Transform_CupLine(CupLine cl, Rect rect)
        {
            Vector2Int zeroPoint = new Vector2Int(rect.x, rect.y + rect.height);
            if (cl.Type ==CupLineType.Vertical  && Math.Abs(cl.End.y - (arountRect.y + arountRect.height)) < 5 )
            {
                double end_y=  cl.End.y - 88f / zoom_ratio.y;
                Point cutEnd =new Point(cl.End.x, end_y);
                cl=new CupLine(cl.Str, cutEnd);

            }
            
            Point newStr = new Point((cl.Str.x - zeroPoint.x),
                (zeroPoint.y - cl.Str.y) - 1);
            Point newEnd = new Point((cl.End.x - zeroPoint.x),
                (zeroPoint.y - cl.End.y) - 1);


            return new CupLine(newStr, newEnd);
        }
        /// <summary>
        /// Groups horizontals sorted by start x: a line joins the current group while it lies
        /// within the x span of the group's first line, otherwise it opens a new group and becomes
        /// the reference. For each group of two or more, a rect from the first line's start to the
        /// last line's end, after sorting the group by start y, collects the verticals IsInThisRect
        /// accepts. Smaller groups, and the single empty group an empty input leaves, keep both
        /// slots null.
        /// </summary>
        private static Dictionary<int, List< CupLine>[]> GetCabinetBoards(List<CupLine> lines)
        {
            List<CupLine>[] lines_Array = DivideGroup(lines);
            List<CupLine> hor = lines_Array[0].OrderBy(o=>o.Str.x).ThenBy(o=>o.Str.y).ToList();
            List<CupLine> ver = lines_Array[1].OrderBy(o=>o.End.y).ThenBy(o=>o.End.x).ToList();
            List<List<CupLine>> list = new List<List<CupLine>>();
            list.Add(new List<CupLine>());
            int listIndex = 0;
            CupLine initLine= new CupLine();
            // 根据纵线获取是否包涵在框体内 -- 最后结果是将纵向可能代表一体的横向线归类
            for (int i = 0; i < hor.Count; i++)
            {
                CupLine curLine = hor[i];
                if (i == 0)
                {
                    list[listIndex].Add(curLine);
                    initLine = curLine;
                }
                else if (curLine.Str.x >= initLine.Str.x &&
                         curLine.End.x <= initLine.End.x)
                {
                    list[listIndex].Add(curLine);
                }
                else
                {
                    list.Add(new List<CupLine>());
                    listIndex++;
                    list[listIndex].Add(curLine);
                    initLine = curLine;
                }
            }

            // 对结果进行分组,降序，同一y的一组，将降序后的第一个值直接组合成最大矩形用于对纵向线识别
            Dictionary<int, List<CupLine>[]> dic = new Dictionary<int, List<CupLine>[]>();

            for (int i = 0; i < list.Count; i++)
            {
                dic.Add(i,new List<CupLine>[2]);
                var hors = list[i].OrderBy(o => o.Str.y).ThenBy(o => o.Str.x).ToList();
                if (hors.Count<2)
                {
                    continue;
                }
                dic[i][0] = hors;
                Rect size = new Rect(hors[0].Str, hors[hors.Count - 1].End);
                List<CupLine> vers = new List<CupLine>();
                for (int j = 0; j < ver.Count; j++)
                {
                    CupLine curLine = ver[j];
                    bool flag = curLine.IsInThisRect(size, false);
                    if (flag)
                    {
                        vers.Add(curLine);
                    }
                }

                dic[i][1] = vers;
            }

            return dic;
        }

        /// <summary>
        /// Fills each contour alone on a fresh texture-sized mask and takes the box of its non-zero
        /// pixels, so nested contours each get their own rect and the output holds one rect per
        /// contour in the same order. textureSize must match the mask the contours came from.
        /// </summary>
        private static List<Rect> BoundingRects(List<MatOfPoint> contours)
        {
            List<Rect> rectList = new List<Rect>();
            for (int i = 0; i < contours.Count; i++)
            {
                Mat temp=Mat.zeros(textureSize.y,textureSize.x, CvType.CV_8UC1);
                Imgproc.drawContours(temp,contours,i,Scalar.all(255),-1);
                Rect rect=Imgproc.boundingRect(temp);
                
                rectList.Add(rect);
            }

            return rectList;
        }

        /// <summary>
        /// 在一张黑色底图上绘制彩色矩形框
        /// </summary>
        /// <param name="rectList"></param>
        /// <returns></returns>
        private Mat Rectangle(List<Rect> rectList)
        {
            // Random channel values from 50 to 254 keep each outline visible on black; integer
            // Random.Range excludes the upper bound.
            Mat bgMat = Mat.zeros(textureSize.y, textureSize.x, CvType.CV_8UC3);
            for (int i = 0; i < rectList.Count; i++)
            {
                Scalar color = new Scalar(UnityEngine.Random.Range(50, 255), UnityEngine.Random.Range(50, 255),
                    UnityEngine.Random.Range(50, 255));
                Imgproc.rectangle(bgMat, rectList[i], color);
            }

            return bgMat;
        }
        
        /// <summary>
        /// 二值化轮廓细化（线框化）
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        private static Mat Thinning(Mat src)
        {
            // Ximgproc.thinning expects a binary 8-bit image and writes a one-pixel-wide skeleton;
            // the destination is pre-sized to textureSize, so src should have that size too.
            Mat dst = Mat.zeros(textureSize.y, textureSize.x, CvType.CV_8UC1);
            Ximgproc.thinning(src, dst);
            return dst;
        }

        /// <summary>
        /// 查找轮廓
        /// </summary>
        /// <param name="src"></param>
        /// <param name="mode"></param>
        /// <param name="method"></param>
        /// <returns></returns>
        public static List<MatOfPoint> FindContours(Mat src, int mode = Imgproc.RETR_TREE,
            int method = Imgproc.CHAIN_APPROX_SIMPLE)
        {
            // The hierarchy is filled but not returned, so callers get a flat list; the default
            // RETR_TREE returns nested contours as separate entries, and CHAIN_APPROX_SIMPLE keeps
            // only segment end points.
            List<MatOfPoint> c = new List<MatOfPoint>();
            Mat hierarchy = new Mat();

            Imgproc.findContours(src, c, hierarchy, mode, method);

            return c;
        }

        /// <summary>
        /// Draws each contour in its own random colour on a black three-channel canvas of texture
        /// size; a negative thickness fills the contour.
        /// </summary>
        private Mat DrawContours(List<MatOfPoint> contours, int thickness = 1)
        {
            Mat bgMat = Mat.zeros(textureSize.y, textureSize.x, CvType.CV_8UC3);

            for (int i = 0; i < contours.Count; i++)
            {
                Scalar color = new Scalar(UnityEngine.Random.Range(50, 255), UnityEngine.Random.Range(50, 255),
                    UnityEngine.Random.Range(50, 255));
                Imgproc.drawContours(bgMat, contours, i, color, thickness);
            }

            return bgMat;
        }
        

        /// <summary>
        /// Paints each line white, or a random colour when useColor is set, on a black
        /// texture-sized canvas; this mask feeds the morphology and contour steps.
        /// </summary>
        private static Mat DrawCupLines(List<CupLine> linesList, bool useColor = false, int thickness = 1)
        {
            int cvType = CvType.CV_8UC1;
            if (useColor) cvType = CvType.CV_8UC3;

            Mat bgMat = Mat.zeros(textureSize.y, textureSize.x, cvType);

            for (int i = 0; i < linesList.Count; i++)
            {
                CupLine line = linesList[i];
                Scalar color = Scalar.all(255);
                if (useColor)
                {
                    color = new Scalar(UnityEngine.Random.Range(50, 255), UnityEngine.Random.Range(50, 255),
                        UnityEngine.Random.Range(50, 255));
                }

                Imgproc.line(bgMat, line.Str, line.End, color, thickness);
            }

            return bgMat;
        }

        /// <summary>
        /// Same drawing for an array of line lists, so both orientations land on one mask.
        /// </summary>
        private static Mat DrawCupLines(List<CupLine>[] linesListArry, bool useColor = false, int thickness = 1)
        {
            int cvType = CvType.CV_8UC1;
            if (useColor) cvType = CvType.CV_8UC3;

            Mat bgMat = Mat.zeros(textureSize.y, textureSize.x, cvType);

            for (int i = 0; i < linesListArry.Length; i++)
            {
                var curLinesList = linesListArry[i];
                for (int j = 0; j < curLinesList.Count; j++)
                {
                    CupLine line = curLinesList[j];
                    Scalar color = Scalar.all(255);
                    if (useColor)
                    {
                        color = new Scalar(UnityEngine.Random.Range(50, 255), UnityEngine.Random.Range(50, 255),
                            UnityEngine.Random.Range(50, 255));
                    }

                    Imgproc.line(bgMat, line.Str, line.End, color, thickness);
                }
            }

            return bgMat;
        }
        
        /// <summary>
        /// Flattens every array in the list into one line list and draws it through the single-list
        /// overload.
        /// </summary>
        private static Mat DrawCupLines(List<List<CupLine>[]> linesArryList, bool useColor = false, int thickness = 1)
        {
            int cvType = CvType.CV_8UC1;
            if (useColor) cvType = CvType.CV_8UC3;

            Mat bgMat = Mat.zeros(textureSize.y, textureSize.x, cvType);

            List<CupLine> newLines = new List<CupLine>();
            linesArryList.ForEach(o=>{
                o.ToList().ForEach(v=>{ newLines.AddRange(v); });
            });
            return DrawCupLines(newLines,useColor,thickness);
        }

        /// <summary>
        /// Canny变换
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        private static Mat Canny(Mat src)
        {
            // Canny with thresholds 1000 and 3000 and a 5×5 Sobel aperture; the edges are then
            // dilated with a 10×10 cross to thicken them.
            Mat mat = new Mat();
            Imgproc.Canny(src, mat, 1000, 3000, 5);

            Mat element = Imgproc.getStructuringElement(Imgproc.MORPH_CROSS, new Size(10, 10));
            Mat dilate = new Mat();
            Imgproc.dilate(mat, dilate, element);
            return dilate;
        }

        /// <summary>
        /// 基础形态变换
        /// </summary>
        /// <param name="src"></param>
        /// <param name="transformType"></param>
        /// <returns></returns>
        private static Mat Transform_Morphological(Mat src, int transformType = Imgproc.MORPH_CLOSE, int d = 5)
        {
            // Shape 0 is MORPH_RECT, giving a d×d square kernel; DealImage uses d 10 with
            // MORPH_CLOSE, which fills dark gaps narrower than about ten pixels between white
            // strokes.
            Mat dst = new Mat();
            Vector2Int vector2Int = Vector2Int.one * d;
            Mat element = Imgproc.getStructuringElement(0, new Size(vector2Int.x, vector2Int.y));

            Imgproc.morphologyEx(src, dst, transformType, element);
            return dst;
        }

        /// <summary>
        /// Creates an RGB24 texture of the Mat's size without mipmaps and copies the pixels into
        /// it.
        /// </summary>
        private static Texture2D Mat_2_Texture2D(Mat src)
        {
            Texture2D texture2D = new Texture2D(src.width(), src.height(), TextureFormat.RGB24, false);
            Utils.matToTexture2D(src, texture2D);
            return texture2D;
        }

        /// <summary>
        /// Allocates a three-channel 8-bit Mat of the texture's height and width and copies the
        /// texture into it, as Init does inline.
        /// </summary>
        private static Mat Texture2D_2_Mat(Texture2D texture)
        {
            var result = new Mat(texture.height, texture.width, CvType.CV_8UC3);
            Utils.texture2DToMat(texture, result);
            return result;
        }
    }
}
