/*
 * Turns a floor-plan texture into an MHouse of walls and openings. Identficate stores the texture,
 * sets the pixel-to-model scale, thresholds and cleans the image, and extracts outer contours,
 * which are filled and thinned to a one-pixel skeleton. The skeleton's pixel runs become
 * horizontal and vertical lines that are snapped, joined, extended and flagged where they meet
 * another line. Gaps between loose ends become door or window candidates, the walls are split and
 * closed into areas, and both are converted to model coordinates. All working state lives in
 * static fields, so each run overwrites the previous one and runs must not overlap.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using OpenCVForUnity.CoreModule;
using OpenCVForUnity.UnityUtils;
using OpenCVForUnity.ImgprocModule;
using OpenCVForUnity.XimgprocModule;
using OpenCVForUnity.ImgcodecsModule;
using LineExpansion;
using System.Linq;
using MediationHouse;
using Tool;
using Data.House.Client;
using Data.Common;
using System.Reflection;

namespace VelviTra.HouseTypeRecognition
{
    using Math = System.Math;

    /// <summary>
    /// UI panel whose static members do the recognition. The instance members close the panel
    /// through UIMgr, keyed by the type name, and report results through m_wallCall.
    /// </summary>
    public class HouseTypeIdentificationView : UIBase
    {
        #region Div w and h=3.0   l and h=3.0  vour and h=3.0

        #region Variable
        /// <summary>
        /// Model units per image pixel, set by DefinedScale as the requested width divided by the
        /// picture's pixel width; e.g. d = 15 on a 1500-pixel-wide image gives 0.01.
        /// </summary>
        private static float _scale = 1f;    
        /// <summary>
        /// The same factor with y negated: image rows grow downward, and after scaling model y
        /// grows upward.
        /// </summary>
        private static Vector2 _scaleVtr2 = Vector2.one;    
        private static int _limitValue = 1024;
        /// <summary>
        /// Image centre in pixels. It is subtracted before scaling so the model origin sits at the
        /// middle of the picture.
        /// </summary>
        private static Vector2Int _displacement = Vector2Int.zero;  
        /// <summary>
        /// Receives the finished house from CreateWalls, or null from Exit; it is set through Init.
        /// </summary>
        private static Action<MHouse> m_wallCall = null;
        /// <summary>
        /// Receives the cropped texture produced by CutOutSrc.
        /// </summary>
        private static Action<Texture2D> texture2DCall = null;

        /// <summary>
        /// Source texture of the current run. DefinedScale and DealPic1 both read it, so it must be
        /// assigned before either is called.
        /// </summary>
        private static Texture2D pic;
        /// <summary>
        /// Shared image stages: src is the full converted image, cut the working colour image, gray
        /// its grayscale, bw the inverted threshold, and zero the cleaned mask that contour search
        /// reads. cut's size also sizes the fill and skeleton masks in PickCenterLinesPosints.
        /// </summary>
        private static Mat src, cut, gray, bw, zero;

        /// <summary>
        /// Result of the latest run, written at the end of GetWalls and returned by Identficate.
        /// </summary>
        private static MHouse mhouse = null;
        private static MethodInfo clearMethod = null;     

        #endregion

        #region Values

        /// <summary>
        /// Pixel tolerance for snapping. Points whose x or y differ by at most 3 get the same
        /// coordinate, and FormatLines joins line ends within 3 pixels of a crossing line.
        /// </summary>
        private const double HTIV_STRAIGHTEN = 3;
        private const double HTIV_SETWALL = 3f;
        /// <summary>
        /// Largest gap in pixels across which collinear lines are joined into one.
        /// TryCreatCenterLine also uses it as the largest offset between parallel lines that may
        /// share a centre line.
        /// </summary>
        private const double HTIV_CONNECT = 20f;
        /// <summary>
        /// Largest gap in pixels that Elongate bridges when it stretches a line end onto a
        /// perpendicular line.
        /// </summary>
        private const int HTIV_ELONGATE = 20;
        /// <summary>
        /// Smallest ratio of shorter to longer length for two parallel lines to be merged into a
        /// centre line; e.g. lengths 30 and 100 give 0.3 and pass.
        /// </summary>
        private const float HTIV_ROTAIO = 0.2f;
        /// <summary>
        /// Number of pixels ExpeandEndPoint moves free line ends.
        /// </summary>
        private const int HTIV_EXPAND = 2;
        /// <summary>
        /// Thickness given to every MWall built from the split wall pieces.
        /// </summary>
        private const int HTIV_WALLTHICKNESS = 200;
        /// <summary>
        /// Contours whose area in square pixels is smaller than this are dropped before
        /// straightening, which removes small specks.
        /// </summary>
        private const double HTIV_AREASTANDARD = 120;
        /// <summary>
        /// Gray level for the inverted threshold: pixels at or below 50 become 255, so dark strokes
        /// form the white foreground mask.
        /// </summary>
        private const double HTIV_THRESHOLD = 50;
        /// <summary>
        /// Largest distance in pixels between midpoints at which AddWallLines treats a wall as
        /// covered by a bridge and removes it.
        /// </summary>
        private const int HTIV_SPACE = 20;
        /// <summary>
        /// Smallest ratio of a line's length to its bridge's length for a bridge to be accepted;
        /// e.g. a 10-pixel line accepts only bridges shorter than 40 pixels.
        /// </summary>
        private const double HTIV_COST = 0.25d;
        /// <summary>
        /// Minimum line length in pixels. CardingVtrsState keeps only longer lines, and ThanMinLen
        /// removes shorter ones.
        /// </summary>
        private const int HTIV_MINLEN = 15;
        /// <summary>
        /// Opening widths in model units, after scaling, at which ConvertMDW switches between door
        /// and window types.
        /// </summary>
        private const int HTIV_DOORSWIDTH = 600;
        private const int HTIV_SLIDINGWIDTH = 1400;
        private const int HTIV_WINDOWSWIDTH = 2000;

        private void Start()
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// 房型识别
        /// </summary>
        /// <param name="texture"></param>
        /// <returns></returns>
        public static MHouse Identficate(Texture2D texture,int d)
        {
            // A null texture returns null at once; the shared fields, including the previous
            // mhouse, are left unchanged.
            if (texture == null)
            {
                return null;
            }
            // pic must be set first: DefinedScale reads its size, and DealPic1 converts its
            // pixels.
            pic = texture;
            // d is the model-space width the whole image should span; DefinedScale turns it into
            // the per-pixel factor.
            DefinedScale(d);
            DealPic1();
            // GetWalls replaced mhouse at the end of the pipeline that DealPic1 started.
            return mhouse;
        }

        internal void Init(Action<MHouse> callBack)
        {
            // Stores the listener that receives the recognised house or null.
            m_wallCall = callBack;
        }

        private static void DefinedScale(int scale = 15)
        {
            // Example: scale 15 on a 600-pixel-wide picture gives 0.025 per pixel. The y component
            // is negated next, and integer division halves odd sizes downward, e.g. width 601
            // gives a centre x of 300.
            _scale = 1f * scale / pic.width;
            _scaleVtr2 = new Vector2(_scale, -_scale);
            _displacement = new Vector2Int(pic.width / 2, pic.height / 2);
        }
        private void CutOutSrc()
        {
            // The full picture is converted into a zeroed three-channel Mat of the picture's size
            // before cropping.
            src = Mat.zeros(pic.height, pic.width, CvType.CV_8UC3);
            Utils.texture2DToMat(pic, src);

            // The vector holds x, y, width and height of the crop, each truncated to int when the
            // rectangle is built.
            Vector4 vtr4 = DragDirectionCtrl.Rect;
            OpenCVForUnity.CoreModule.Rect r = new OpenCVForUnity.CoreModule.Rect((int)vtr4.x, (int)vtr4.y, (int)vtr4.z, (int)vtr4.w);

            // A Mat built from another Mat and a rectangle refers to that region of src and does
            // not copy its pixels.
            cut = new Mat(src, r);
            Texture2D cut2D = new Texture2D(cut.cols(), cut.rows(), TextureFormat.RGBA32, false);
            Utils.matToTexture2D(cut, cut2D, true, 0, false);
            // The crop goes to texture2DCall as a new RGBA texture, and then the panel closes
            // itself by type name.
            texture2DCall(cut2D);
            UIMgr.Instance.Close(this.GetType().Name);
            
        }

        /// <summary>
        /// 退出
        /// </summary>
        private void Exit()
        {
            // Null tells the listener that no house was produced.
            m_wallCall?.Invoke(null);
            UIMgr.Instance.Close(this.GetType().Name);
        }

        /// <summary>
        /// Builds the cleaned foreground mask and continues straight into contour extraction. A 3×3
        /// close fills holes and gaps of a pixel or two in the strokes, and the 3×3 open that
        /// follows removes dots smaller than the kernel.
        /// </summary>
        private static void DealPic1()
        {
            cut = new Mat(pic.height, pic.width, CvType.CV_8UC3);
            Utils.texture2DToMat(pic, cut);
            gray = new Mat();
            Imgproc.cvtColor(cut, gray, Imgproc.COLOR_RGB2GRAY);

            bw = new Mat();
            // THRESH_BINARY_INV writes 255 where gray is at most 50 and 0 elsewhere.
            Imgproc.threshold(gray, bw, HTIV_THRESHOLD, 255, Imgproc.THRESH_BINARY_INV);

            Mat element1 = Imgproc.getStructuringElement(Imgproc.MORPH_RECT, new Size(3, 3));
            Mat close = new Mat();
            // Close is applied before open, so small breaks in wall strokes are filled before
            // small specks are erased.
            Imgproc.morphologyEx(bw, close, Imgproc.MORPH_CLOSE, element1);

            zero = new Mat();
            Imgproc.morphologyEx(close, zero, Imgproc.MORPH_OPEN, element1);

            DearContour();
        }

        /// <summary>
        /// Same preprocessing as DealPic1, but it starts from the cut Mat that CutOutSrc sets, and
        /// it stops without extracting contours.
        /// </summary>
        private void DealPic()
        {
            gray = new Mat();
            Imgproc.cvtColor(cut, gray, Imgproc.COLOR_RGB2GRAY);
            bw = new Mat();
            Imgproc.threshold(gray, bw, HTIV_THRESHOLD, 255, Imgproc.THRESH_BINARY_INV);

            Mat element1 = Imgproc.getStructuringElement(Imgproc.MORPH_RECT, new Size(3, 3));
            Mat close = new Mat();
            Imgproc.morphologyEx(bw, close, Imgproc.MORPH_CLOSE, element1);
            zero = new Mat();
            Imgproc.morphologyEx(close, zero, Imgproc.MORPH_OPEN, element1);            
        }       

        private static void DearContour()
        {
            List<MatOfPoint> contours = new List<MatOfPoint>();
            Mat heriachy = new Mat();
            // RETR_EXTERNAL keeps only outermost outlines, so holes inside a filled region are
            // ignored. CHAIN_APPROX_SIMPLE stores only the end points of straight runs, so later
            // steps work on corner points.
            Imgproc.findContours(zero, contours, heriachy, Imgproc.RETR_EXTERNAL, Imgproc.CHAIN_APPROX_SIMPLE);
            //弃掉面积极小的轮廓         
            List<MatOfPoint> contours2 = new List<MatOfPoint>();
            contours.ForEach(i =>
                {
                    // contourArea measures the polygon through pixel centres: a 10×10 square spans
                    // 9×9 = 81 and is dropped, while a 5×40 bar spans 4×39 = 156 and is kept.
                    if (Imgproc.contourArea(i) >= HTIV_AREASTANDARD)
                    {
                        contours2.Add(i);
                    }
                });
            #region Methods
            //-----------------
            //获取点阵趋势，校正直线,去除重复点，去除中心点共线的点
            //contours3填充为壁体面积，获取壁体两边线的全部点
            //实际上坐标系体系是Width=X  Height=Y
            GetWalls(RemoveOneLinePoints(RemoveReproducible(Straighten(contours2))));
            #endregion
        }

        /// <summary>
        /// 获取线
        /// </summary>
        /// <param name="contours3"></param>
        private static void GetWalls(List<MatOfPoint> contours3)
        {
            // Read from the innermost call outward: skeleton pixels, runs of pixels as lines, rows
            // and columns snapped, collinear pieces joined, ends snapped to crossing lines, free
            // ends moved, near ends aligned, ends stretched to nearby crossings, then short lines
            // dropped and junction ends flagged. Each step takes the [horizontal, vertical] pair
            // built by the one before.
            List<List<WallLine>> finalList = CardingVtrsState(Elongate(Align(ExpeandEndPoint(FormatLines(ConnectLines(
                StraightenLines(WashPoints(PickCenterLinesPosints(contours3)))))))));
            // Gaps between unflagged ends become bridge lines. Exact repeats are removed, and
            // where bridges on the same row or column overlap, the shorter is kept.
            List<WallLine> dwLines = RemoveSameWallLines(BridgeDW(finalList));
            // Walls that a bridge covers are removed, the bridges are added as walls, and lines
            // that continue each other exactly are merged.
            List<WallLine> spriteLines = MegreLines(AddWallLines(finalList, dwLines));

            // Merging and bridging can leave pieces under 15 pixels; they are removed here.
            ThanMinLen(ref spriteLines);

            // The return value holds the edges of closed areas and is used only to tag bridges.
            // The out list holds every split piece, and those pieces become the walls.
            List<WallLine> noneLines = GetRoundWalls(spriteLines, out List<WallLine> roundWalls);
            // A bridge that lies along a closed-area edge of the same orientation is flagged true;
            // ConvertMDW picks its opening type from that flag.
            Dictionary<WallLine, bool> dwsDic = CardingWallLinesState(dwLines, noneLines);
            //这里dw的意思是有设备 true为dw门窗  false为空隙区

            List<MWall> mwallList = ConvertMHouse(roundWalls);
            // Bridges become MDW openings and split pieces become MWall walls, both already moved
            // into model units.
            List<MDW> mDW = ConvertMDW(dwsDic);
            // The house is built from walls and openings only; the last two constructor arguments
            // are null.
            mhouse = new MHouse(mwallList, mDW, null, null);
        }

        /// <summary>
        /// Finds edge pixels of strokes with first-order Sobel filters. Each response is cleaned
        /// with a line-shaped open and close, thresholded at 150, and returned as pixel
        /// coordinates: list 0 sorted by row then column, list 1 by column then row.
        /// </summary>
        private List<List<Vector2Int>> GetPointsThoughSobelMethod(Mat line)
        {
            //points[0] is the horizontal line's points
            //points[1] is the vertical line's points
            List<List<Vector2Int>> points = new List<List<Vector2Int>>();

            #region Get horizontal points
            Mat sobelHor = new Mat();
            // An x derivative with kernel size 1 responds to changes along a row. The output is
            // 8-bit, so negative responses saturate to 0.
            Imgproc.Sobel(line, sobelHor, CvType.CV_8UC1, 1, 0, 1);
            // A 1-wide, 5-tall kernel: the open keeps responses that continue for at least 5 rows,
            // and the close fills gaps shorter than that.
            Mat element1 = Imgproc.getStructuringElement(Imgproc.MORPH_RECT, new Size(1, 5));
            Imgproc.morphologyEx(sobelHor, sobelHor, Imgproc.MORPH_OPEN, element1);
            Imgproc.morphologyEx(sobelHor, sobelHor, Imgproc.MORPH_CLOSE, element1);

            Mat sobelVer = new Mat();
            Imgproc.Sobel(line, sobelVer, CvType.CV_8UC1, 0, 1, 1);
            // A 5-wide, 1-tall kernel does the same along rows for the y-derivative image.
            Mat element2 = Imgproc.getStructuringElement(Imgproc.MORPH_RECT, new Size(5, 1));
            Imgproc.morphologyEx(sobelVer, sobelVer, Imgproc.MORPH_OPEN, element2);
            Imgproc.morphologyEx(sobelVer, sobelVer, Imgproc.MORPH_CLOSE, element2);

            Mat tempSobelVer = new Mat();
            Mat tempSobelHor = new Mat();
            // RGB2GRAY needs three channels, so line must be a three-channel RGB Mat such as cut.
            Imgproc.cvtColor(sobelVer, tempSobelVer, Imgproc.COLOR_RGB2GRAY);
            Imgproc.cvtColor(sobelHor, tempSobelHor, Imgproc.COLOR_RGB2GRAY);

            Mat thresholdVer = new Mat(cut.size(), CvType.CV_8UC1);
            Mat thresholdHor = new Mat(cut.size(), CvType.CV_8UC1);
            Imgproc.threshold(tempSobelVer, thresholdVer, 150, 255, Imgproc.THRESH_BINARY);
            Imgproc.threshold(tempSobelHor, thresholdHor, 150, 255, Imgproc.THRESH_BINARY);

            Mat nonZeroMat1 = new Mat();
            Core.findNonZero(thresholdVer, nonZeroMat1);
            Mat nonZeroMat2 = new Mat();
            Core.findNonZero(thresholdHor, nonZeroMat2);

            // findNonZero gives one (x, y) per foreground pixel. Sorting groups horizontal runs by
            // row and vertical runs by column, which is the order AnalysisPoints expects.
            List<Vector2Int> list1 = System.Linq.Enumerable.ToList(Enumerable.ThenBy(Enumerable.OrderBy(GetPointsVtr(nonZeroMat1), o => o.y), o => o.x));
            List<Vector2Int> list2 = System.Linq.Enumerable.ToList(Enumerable.ThenBy(Enumerable.OrderBy(GetPointsVtr(nonZeroMat2), o => o.x), o => o.y));
            points.Add(list1);
            points.Add(list2);
            #endregion

            return points;
        }

        /// <summary>
        /// 将Mat转为Vector2Int点组成的List
        /// </summary>
        /// <param name="points"></param>
        private List<Vector2Int> GetPointsVtr(Mat points)
        {
            // Reads each element of a findNonZero result as an (x, y) pair of doubles and
            // truncates both to int.
            List<Vector2Int> pointsList = new List<Vector2Int>();
            for (int i = 0; i < points.rows(); i++)
            {
                for (int j = 0; j < points.cols(); j++)
                {
                    double[] pointDouble = points.get(i, j);
                    int x = (int)pointDouble[0];
                    int y = (int)pointDouble[1];
                    Vector2Int pointVtr = new Vector2Int(x, y);
                    pointsList.Add(pointVtr);
                }
            }
            return pointsList;
        }

        /// <summary>
        /// 分析点阵，返回墙体的线组
        /// </summary>
        /// <param name="pointsList"></param>
        private List<List<WallLine>> AnalysisPoints(List<List<Vector2Int>> pointsList)
        {
            // Splits row-sorted points into runs of consecutive pixels and makes one line from
            // each run's first and last point. lastPoint is updated only when a run starts, so a
            // point joins the run when it is on that row and exactly run-length pixels to the
            // right; e.g. a run starting at (10,5) with 3 points accepts (13,5) but not (14,5).
            List<List<WallLine>> wlineList = new List<List<WallLine>>();

            //处理横线          
            List<Vector2Int> sortedPoints = pointsList[0].OrderBy(o => o.y).ThenBy(o => o.x).ToList();
            List<List<Vector2Int>> xPointsList = new List<List<Vector2Int>>();
            int x = -1;
            Vector2Int lastPoint = Vector2Int.zero;
            for (int i = 0; i < sortedPoints.Count; i++)
            {
                Vector2Int tempPoint = sortedPoints[i];
                if (tempPoint.y == lastPoint.y && tempPoint.x - lastPoint.x == xPointsList[x].Count)
                {
                    xPointsList[x].Add(tempPoint);
                    continue;
                }
                else
                {
                    xPointsList.Add(new List<Vector2Int>());
                    x++;
                    xPointsList[x].Add(tempPoint);
                    lastPoint = tempPoint;
                }
            }
            List<WallLine> horLines = new List<WallLine>();
            for (int i = 0; i < xPointsList.Count; i++)
            {
                List<Vector2Int> lineList = xPointsList[i];
                Vector2Int tempStartPoint = lineList[0];
                Vector2Int tempEndPoint = lineList[lineList.Count - 1];
                WallLine tempLine = new WallLine(tempStartPoint, tempEndPoint);
                horLines.Add(tempLine);
            }

            //处理竖线          
            List<Vector2Int> sortedPoints2 = pointsList[1].OrderBy(o => o.x).ThenBy(o => o.y).ToList();
            List<List<Vector2Int>> yPointsList = new List<List<Vector2Int>>();
            x = -1;
            lastPoint = Vector2Int.zero;
            for (int i = 0; i < sortedPoints2.Count; i++)
            {
                Vector2Int tempPoint = sortedPoints2[i];
                if (tempPoint.x == lastPoint.x && tempPoint.y - lastPoint.y == yPointsList[x].Count)
                {
                    yPointsList[x].Add(tempPoint);
                    continue;
                }
                else
                {
                    yPointsList.Add(new List<Vector2Int>());
                    x++;
                    yPointsList[x].Add(tempPoint);
                    lastPoint = tempPoint;
                }
            }
            List<WallLine> verLines = new List<WallLine>();
            for (int i = 0; i < yPointsList.Count; i++)
            {
                List<Vector2Int> lineList = yPointsList[i];
                Vector2Int tempStartPoint = lineList[0];
                Vector2Int tempEndPoint = lineList[lineList.Count - 1];
                WallLine tempLine = new WallLine(tempStartPoint, tempEndPoint);
                verLines.Add(tempLine);
            }

            wlineList.Add(horLines);
            wlineList.Add(verLines);
            return wlineList;
        }

        /// <summary>
        /// 对相邻线组进行拉直平行处理
        /// </summary>
        /// <param name="linesList"></param>
        private List<List<WallLine>> NeighborStraighten(List<List<WallLine>> linesList)
        {
            // For each horizontal line, later lines whose start row is at most 3 pixels below it
            // are moved onto its row and keep their x range; vertical lines are handled the same
            // way by column. The inner loop stops at the first line more than 3 away, so the input
            // must already be sorted by start row or column. The returned pair holds the same list
            // objects as the input.
            List<List<WallLine>> newWallLines = new List<List<WallLine>>();
            newWallLines.Add(linesList[0]);
            newWallLines.Add(linesList[1]);

            var hLines = newWallLines[0];
            for (int i = 0; i < hLines.Count; i++)
            {
                var hLine = hLines[i];
                for (int j = i + 1; j < hLines.Count; j++)
                {
                    var hLineT = hLines[j];
                    if (hLineT.start.y - hLine.start.y > HTIV_STRAIGHTEN) break;
                    Vector2Int sp = new Vector2Int(hLineT.start.x, hLine.start.y);
                    Vector2Int ep = new Vector2Int(hLineT.end.x, hLine.start.y);
                    // Moved ends are flagged false, meaning not joined to a crossing line.
                    hLineT.startPoint = new KeyValuePair<Vector2Int, bool>(sp, false);
                    hLineT.endPoint = new KeyValuePair<Vector2Int, bool>(ep, false);
                    hLineT.Init();
                }
            }

            var vLines = newWallLines[1];
            for (int i = 0; i < vLines.Count; i++)
            {
                var vLine = vLines[i];
                for (int j = i + 1; j < vLines.Count; j++)
                {
                    var vLineT = vLines[j];
                    if (vLineT.start.x - vLine.start.x > HTIV_STRAIGHTEN) break;
                    Vector2Int sp = new Vector2Int(vLine.start.x, vLineT.start.y);
                    Vector2Int ep = new Vector2Int(vLine.start.x, vLineT.end.y);
                    vLineT.startPoint = new KeyValuePair<Vector2Int, bool>(sp, false);
                    vLineT.endPoint = new KeyValuePair<Vector2Int, bool>(ep, false);
                    vLineT.Init(); ;
                }
            }
            return newWallLines;
        }

        /// <summary>
        /// 连接临近线，线组中的线之间略微远
        /// </summary>
        /// <param name="dividedList"></param>
        private List<List<WallLine>> ConnectNearLines(List<List<WallLine>> dividedList)
        {
            // Joins lines on the same row or column whose gap is at most 20 pixels. The pair is
            // replaced by one line from the first start to the second's end, inserted at the
            // first's index. i-- makes the loop revisit that index, so a chain of pieces folds
            // into one line.
            List<List<WallLine>> newWallLines = new List<List<WallLine>>();
            List<WallLine> horlines = dividedList[0].OrderBy(o => o.start.y).ThenBy(o => o.start.x).ToList();
            for (int i = 0; i < horlines.Count; i++)
            {
                WallLine tempLine = horlines[i];
                for (int j = i + 1; j < horlines.Count; j++)
                {
                    WallLine bTempLine = horlines[j];
                    // Lines are sorted by row then start x, so the first line on a different row
                    // ends the search for partners.
                    if (bTempLine.start.y != tempLine.start.y) break;
                    if (bTempLine.start.x - tempLine.end.x <= HTIV_CONNECT)
                    {
                        WallLine combinedLine = new WallLine(tempLine.startPoint, bTempLine.endPoint);
                        horlines.Insert(i, combinedLine);
                        horlines.Remove(tempLine);
                        horlines.Remove(bTempLine);
                        i--;
                        break;
                    }
                }
            }
            List<WallLine> verlines = dividedList[1].OrderBy(o => o.start.x).ThenBy(o => o.start.y).ToList();
            for (int i = 0; i < verlines.Count; i++)
            {
                WallLine tempLine = verlines[i];
                for (int j = i + 1; j < verlines.Count; j++)
                {
                    WallLine bTempLine = verlines[j];
                    if (bTempLine.start.x != tempLine.start.x) break;
                    if (bTempLine.start.y - tempLine.end.y <= HTIV_CONNECT)
                    {
                        WallLine combinedLine = new WallLine(tempLine.startPoint, bTempLine.endPoint);
                        verlines.Insert(i, combinedLine);
                        verlines.Remove(tempLine);
                        verlines.Remove(bTempLine);
                        i--;
                        break;
                    }
                }
            }
            newWallLines.Add(horlines);
            newWallLines.Add(verlines);
            return newWallLines;
        }

        /// <summary>
        /// 将临近y坐标差为0y.y为20%长度内的线，找出其中心线，将其删除替换为一条平行的线
        /// </summary>
        /// <param name="ctedLinesList"></param>
        private List<List<WallLine>> NeighborLinesMerge(List<List<WallLine>> ctedLinesList)
        {
            // Pairs each line with later lines on a different row (or column) and asks
            // TryCreatCenterLine for a centre line. An accepted pair adds the centre line to the
            // output and removes both sources; a rejected pair adds the current line to the
            // output.
            List<List<WallLine>> newWallLines = new List<List<WallLine>>();

            List<WallLine> hLines = new List<WallLine>();
            List<WallLine> vLines = new List<WallLine>();
            List<WallLine> hLinesOrderByStartY = ctedLinesList[0].OrderBy(o => o.start.y).ThenBy(o => o.start.x).ToList();
            List<WallLine> vLinesOrderByStartX = ctedLinesList[1].OrderBy(o => o.start.x).ThenBy(o => o.start.y).ToList();

            for (int i = 0; i < hLinesOrderByStartY.Count; i++)
            {
                var theWline1 = hLinesOrderByStartY[i];
                for (int j = i + 1; j < hLinesOrderByStartY.Count; j++)
                {
                    var theWline2 = hLinesOrderByStartY[j];
                    if (theWline2.start.y == theWline1.start.y)
                    {
                        continue;
                    }
                    if (TryCreatCenterLine(true, theWline1, theWline2, out WallLine centerLine))
                    {
                        hLines.Add(centerLine);
                        hLinesOrderByStartY.Remove(theWline1); hLinesOrderByStartY.Remove(theWline2);
                        i--;
                    }
                    else
                    {
                        hLines.Add(theWline1);
                        continue;
                    }
                }
            }

            for (int i = 0; i < vLinesOrderByStartX.Count; i++)
            {
                var theWline1 = vLinesOrderByStartX[i];
                for (int j = i + 1; j < vLinesOrderByStartX.Count; j++)
                {
                    var theWline2 = vLinesOrderByStartX[j];
                    if (theWline2.start.x == theWline1.start.x)
                    {
                        continue;
                    }
                    if (TryCreatCenterLine(false, theWline1, theWline2, out WallLine centerLine))
                    {
                        vLines.Add(centerLine);
                        vLinesOrderByStartX.Remove(theWline1); vLinesOrderByStartX.Remove(theWline2);
                        i--;
                    }
                    else
                    {
                        vLines.Add(theWline1);
                        continue;
                    }
                }
            }
            newWallLines.Add(hLines);
            newWallLines.Add(vLines);
            return newWallLines;

        }

        /// <summary>
        /// 尝试创建x方向近似平行于y轴的线的中心线-_-||||
        /// </summary>
        /// <param name="line1"></param>
        /// <param name="line2"></param>
        private bool TryCreatCenterLine(bool isHor, WallLine line1, WallLine line2, out WallLine centerLine)
        {
            // Accepts two roughly parallel lines when the second is at most 20 pixels past the
            // first, the shorter is at least 20% of the longer, and their spans overlap. The
            // result covers both spans on the average row or column. Example: (0,10)-(100,10) and
            // (30,14)-(130,14) give offset 4, ratio 1.0 and overlap, so the centre line is
            // (0,12)-(130,12).
            bool hasPosition = false;
            centerLine = new WallLine();

            float line1Length = line1.length;
            float line2Length = line2.length;
            // If both lengths are zero this is 0/0; NaN fails the ratio test, so the pair is
            // rejected.
            float rotaio = Math.Min(line1Length, line2Length) / Math.Max(line1Length, line2Length);
            Vector2Int start = Vector2Int.zero;
            Vector2Int end = Vector2Int.zero;
            if (isHor)
            {
                // dValue is not made absolute. NeighborLinesMerge passes lines sorted by start row
                // with the second one later, so it is not negative.
                int dValue = (line2.start.y - line1.start.y);
                // Spans overlap unless the second starts after the first ends or ends before it
                // starts; touching ends count as overlap.
                if (line2.start.x > line1.end.x || line2.end.x < line1.start.x)
                {
                    hasPosition = false;
                }
                else
                {
                    hasPosition = true;
                }
                if (dValue <= HTIV_CONNECT && rotaio >= HTIV_ROTAIO && hasPosition)
                {
                    int sx = 0;
                    int ex = 0;
                    sx = Math.Min(line1.start.x, line2.start.x);
                    ex = Math.Max(line1.end.x, line2.end.x);
                    // Integer division truncates, e.g. rows 10 and 13 give 11.
                    int fixedY = (line1.start.y + line2.start.y) / 2;
                    start = new Vector2Int(sx, fixedY);
                    end = new Vector2Int(ex, fixedY);
                    centerLine = new WallLine(start, end);
                    return true;
                }
            }
            else
            {
                int dValue = (line2.start.x - line1.start.x);
                if (line2.start.y > line1.end.y || line2.end.y < line1.start.y)
                {
                    hasPosition = false;
                }
                else
                {
                    hasPosition = true;
                }
                if (dValue <= HTIV_CONNECT && rotaio >= HTIV_ROTAIO && hasPosition)
                {
                    int sy = 0;
                    int ey = 0;
                    sy = Math.Min(line1.start.y, line2.start.y);
                    ey = Math.Max(line1.end.y, line2.end.y);
                    int fixedX = (line1.start.x + line2.start.x) / 2;
                    start = new Vector2Int(fixedX, sy);
                    end = new Vector2Int(fixedX, ey);
                    centerLine = new WallLine(start, end);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Snaps coordinates across all contours at once. Every later point whose x or y is within
        /// 3 of an earlier point takes that point's value, so slightly tilted edges become exact
        /// rows and columns. The points are collected into one flat list and then dealt back to
        /// their contours in the same order and counts.
        /// </summary>
        private static List<MatOfPoint> Straighten(List<MatOfPoint> contours)
        {
            List<MatOfPoint> newContours = new List<MatOfPoint>();
            // Null or empty input yields an empty list, and the later steps then find no walls.
            if (contours == null || contours.Count == 0)
            {
                return newContours;
            }

            List<OpenCVForUnity.CoreModule.Point> points = new List<OpenCVForUnity.CoreModule.Point>();

            //第1步：拉直
            //读取所有的偏差值小于 3 的坐标，拉直它们的线
            contours.ForEach(i =>
            {
                // The contours are rebuilt from this flat list below rather than edited directly.
                points.AddRange(i.toList());
            });

            for (int i = 0; i < points.Count; i++)
            {
                var point = points[i];
                for (int j = i + 1; j < points.Count; j++)
                {
                    var then = points[j];
                    var dx = Math.Abs(then.x - point.x);
                    var dy = Math.Abs(then.y - point.y);
                    // then refers to the list element, so the change is seen when points are dealt
                    // back. The result depends on order: x values 100, 102, 104 become 100, 100,
                    // 104, because 104 is more than 3 from 100 at every comparison.
                    if (dx <= HTIV_STRAIGHTEN)
                    {
                        then.x = point.x;
                    }
                    if (dy <= HTIV_STRAIGHTEN)
                    {
                        then.y = point.y;
                    }
                }
            }

            //偏差修正完毕
            int count = 0;
            // count walks the flat list in step with the contours, so each rebuilt contour gets
            // exactly as many points as it had.
            for (int i = 0; i < contours.Count; i++)
            {
                var contour = contours[i];
                List<OpenCVForUnity.CoreModule.Point> tempPoints = contour.toList();
                List<OpenCVForUnity.CoreModule.Point> tempPoints2 = new List<OpenCVForUnity.CoreModule.Point>();
                for (int j = 0; j < tempPoints.Count; j++)
                {
                    var point = points[count];
                    tempPoints2.Add(point);
                    count++;
                }
                newContours.Add(new MatOfPoint(tempPoints2.ToArray()));
            }
            return newContours;
        }

        /// <summary>
        /// 去除重复点
        /// </summary>
        /// <param name="contours"></param>
        /// <returns></returns>
        private static List<MatOfPoint> RemoveReproducible(List<MatOfPoint> contours)
        {
            // Keeps each contour's first point and every point that compares unequal to the last
            // point kept, so a repeated point is dropped only when it directly follows its twin.
            List<MatOfPoint> tempContours = new List<MatOfPoint>();
            for (int i = 0; i < contours.Count; i++)
            {
                List<OpenCVForUnity.CoreModule.Point> tempPoints = contours[i].toList();
                OpenCVForUnity.CoreModule.Point tempPoint = new OpenCVForUnity.CoreModule.Point();
                List<OpenCVForUnity.CoreModule.Point> newPoints = new List<OpenCVForUnity.CoreModule.Point>();
                for (int j = 0; j < tempPoints.Count; j++)
                {
                    if (j == 0)
                    {
                        tempPoint = tempPoints[j];
                        newPoints.Add(tempPoint);
                    }
                    else if (tempPoints[j] != tempPoint)
                    {
                        tempPoint = tempPoints[j];
                        newPoints.Add(tempPoint);
                    }
                    else
                    {
                        continue;
                    }
                }
                tempContours.Add(new MatOfPoint(newPoints.ToArray()));
            }
            return tempContours;
        }

        /// <summary>
        /// 去除单点直接重复点
        /// </summary>
        /// <param name="contours"></param>
        /// <returns></returns>
        private static List<MatOfPoint> RemoveOneLinePoints(List<MatOfPoint> contours)
        {
            // Removes each point whose slopes to its previous and next neighbours are equal. The
            // contour is treated as closed, so the first and last points are neighbours, and
            // contours with fewer than 3 points are dropped. Neighbours come from the unmodified
            // list, so a removal does not change later tests. Example: (0,0),(5,0),(10,0),(10,5)
            // loses only (5,0), whose slopes are both 0.
            List<MatOfPoint> tempContours = new List<MatOfPoint>();
            for (int i = 0; i < contours.Count; i++)
            {
                List<OpenCVForUnity.CoreModule.Point> tempPoints = contours[i].toList();
                if (tempPoints.Count < 3) continue;
                List<OpenCVForUnity.CoreModule.Point> newPoints = new List<OpenCVForUnity.CoreModule.Point>();
                int lastIndex = 0;
                int nextIndex = 0;
                int maxLen = tempPoints.Count;
                for (int j = 0; j < tempPoints.Count; j++)
                {
                    lastIndex = j - 1;
                    nextIndex = j + 1;
                    if (j == 0)
                    {
                        lastIndex = maxLen - 1;
                    }
                    if (j == maxLen - 1)
                    {
                        nextIndex = 0;
                    }
                    if (PointsOnOneLine(tempPoints[lastIndex], tempPoints[j], tempPoints[nextIndex]) == true)
                        continue;
                    newPoints.Add(tempPoints[j]);
                }
                tempContours.Add(new MatOfPoint(newPoints.ToArray()));
            }
            return tempContours;
        }

        private static bool PointsOnOneLine(OpenCVForUnity.CoreModule.Point sPoint, OpenCVForUnity.CoreModule.Point cPoint, OpenCVForUnity.CoreModule.Point ePoint)
        {
            // Division by zero on doubles does not throw. Two vertical steps in the same direction
            // both give +∞ or −∞ and compare equal, a repeated point gives NaN, which never
            // compares equal, and 0 and −0 compare equal, so a reversal along a row also counts as
            // one line.
            double Kscp = (cPoint.y - sPoint.y) / (cPoint.x - sPoint.x);
            double Kcep = (ePoint.y - cPoint.y) / (ePoint.x - cPoint.x);
            if (Kcep == Kscp)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 拾取中心线的Points并删除重复
        /// </summary>
        /// <returns></returns>
        private static List<Vector2Int> PickCenterLinesPosints(List<MatOfPoint> contours)
        {
            // Fills the contours solid (thickness −1) on a blank mask the size of cut and thins
            // the fill to a one-pixel-wide skeleton. The skeleton pixels, which run along the
            // middle of each filled stroke, are returned as integer points.
            List<Vector2Int> PointsList = new List<Vector2Int>();
            Mat fillingMat = Mat.zeros(cut.size(), CvType.CV_8UC1);
            Imgproc.drawContours(fillingMat, contours, -1, Scalar.all(255), -1);
            Mat thinning1 = new Mat(cut.size(), CvType.CV_8UC1);
            Ximgproc.thinning(fillingMat, thinning1);
            Mat nonZero = new Mat();
            Core.findNonZero(thinning1, nonZero);
            var points = nonZero;
            List<Vector2Int> temppoints = new List<Vector2Int>();
            for (int i = 0; i < points.rows(); i++)
            {
                for (int j = 0; j < points.cols(); j++)
                {
                    // Each findNonZero element holds x then y.
                    double[] wheremq = points.get(i, j);
                    Vector2Int tempp = new Vector2Int((int)wheremq[0], (int)wheremq[1]);
                    PointsList.Add(tempp);
                    temppoints.Add(tempp);
                }
            }
            return PointsList;
        }

        /// <summary>
        /// 清洗杂点
        /// </summary>
        /// <returns></returns>
        private static List<List<WallLine>> WashPoints(List<Vector2Int> pointsList)
        {
            // Builds the [horizontal, vertical] pair by scanning the same skeleton pixels twice,
            // once along rows and once along columns.
            List<List<WallLine>> wlinesList = new List<List<WallLine>>();

            List<WallLine> horWLineList = new List<WallLine>();
            List<WallLine> verWLineList = new List<WallLine>();
            //从点阵中获取点
            horWLineList = horReduce(pointsList);
            verWLineList = verReduce(pointsList);
            wlinesList.Add(horWLineList);
            wlinesList.Add(verWLineList);

            

            return wlinesList;
        }

        /// <summary>
        /// 获得横向多个点
        /// </summary>
        /// <param name="pointsList"></param>
        /// <returns></returns>
        private static List<WallLine> horReduce(List<Vector2Int> points)
        {
            // Groups row-sorted pixels into runs of horizontally adjacent pixels and keeps runs
            // longer than 2 as lines from the leftmost to the rightmost pixel. Example:
            // (4,7),(5,7),(6,7),(8,7) give the line (4,7)-(6,7); the single-pixel run at (8,7) is
            // dropped.
            List<Vector2Int> sortedPoints = new List<Vector2Int>();

            points.OrderBy(o => o.y).ThenBy(o => o.x).ToList().ForEach(i =>
            {
                sortedPoints.Add(i);
            });

            List<List<Vector2Int>> hPointsList = new List<List<Vector2Int>>();
            List<Vector2Int> hPoints = new List<Vector2Int>();
            for (int i = 0; i < sortedPoints.Count; i++)
            {
                Vector2Int pointVtr = sortedPoints[i];
                // Only the run just built is checked. That is enough because its members come
                // straight after its first pixel in sorted order.
                if (hPoints.Contains(pointVtr))
                {
                    continue;
                }
                else
                {
                    hPoints = new List<Vector2Int>();
                    hPoints.Add(pointVtr);
                    for (int j = i + 1; j < sortedPoints.Count; j++)
                    {
                        Vector2Int nextPoint = sortedPoints[j];
                        // A pixel extends the run only if it is on the same row and exactly
                        // run-length pixels right of the first pixel, so any gap starts a new run.
                        if (nextPoint.y != pointVtr.y || nextPoint.x - pointVtr.x != hPoints.Count)
                        {
                            break;
                        }
                        else
                        {
                            hPoints.Add(nextPoint);
                        }
                    }
                    hPointsList.Add(hPoints);
                }
            }

            List<WallLine> wlineList = new List<WallLine>();
            hPointsList.ForEach(i =>
            {
                // Runs of 1 or 2 pixels, such as the single pixels a vertical stroke leaves in
                // each row, are dropped.
                if (i.Count > 2)
                {
                    List<Vector2Int> newIlist = i.OrderBy(o => o.x).ToList();
                    var sp = newIlist[0];
                    var ep = newIlist[newIlist.Count - 1];
                    wlineList.Add(new WallLine(sp, ep));
                }
            });
            return wlineList;
        }

        /// <summary>
        /// 获得垂直方向多个点
        /// </summary>
        /// <param name="points"></param>
        /// <returns></returns>
        private static List<WallLine> verReduce(List<Vector2Int> points)
        {
            // Column counterpart of horReduce: pixels are sorted by x then y, vertically adjacent
            // pixels form runs, and runs longer than 2 become lines from smallest to largest y.
            List<Vector2Int> sortedPoints = new List<Vector2Int>();

            points.OrderBy(o => o.x).ThenBy(o => o.y).ToList().ForEach(i =>
            {
                sortedPoints.Add(i);
            });

            List<List<Vector2Int>> vPointsList = new List<List<Vector2Int>>();
            List<Vector2Int> vPoints = new List<Vector2Int>();
            for (int i = 0; i < sortedPoints.Count; i++)
            {
                Vector2Int pointVtr = sortedPoints[i];
                if (vPoints.Contains(pointVtr))
                {
                    continue;
                }
                else
                {
                    vPoints = new List<Vector2Int>();
                    vPoints.Add(pointVtr);
                    for (int j = i + 1; j < sortedPoints.Count; j++)
                    {
                        Vector2Int nextpoint = sortedPoints[j];
                        if (nextpoint.x != pointVtr.x || nextpoint.y - pointVtr.y != vPoints.Count)
                        {
                            break;
                        }
                        else
                        {
                            vPoints.Add(nextpoint);
                        }
                    }
                    vPointsList.Add(vPoints);
                }
            }

            List<WallLine> verwLineList = new List<WallLine>();
            vPointsList.ForEach(i =>
            {
                if (i.Count > 2)
                {
                    List<Vector2Int> newIlist = i.OrderBy(o => o.y).ToList();
                    var sp = newIlist[0];
                    var ep = newIlist[newIlist.Count - 1];
                    verwLineList.Add(new WallLine(sp, ep));
                }
            });
            return verwLineList;
        }


        /// <summary>
        /// 合并横墙体线和竖墙体线
        /// </summary>
        private static List<List<WallLine>> ConnectLines(List<List<WallLine>> straightenedLines)
        {
            // Joins collinear pieces. On each row or column, a later line that starts at most 20
            // pixels past the current line's end is merged into it, keeping the first start and
            // the farther end, so a piece lying inside the first does not shorten it. The merged
            // line is inserted at i, and i-- retries that index to absorb further pieces. Example:
            // (0,5)-(40,5) and (55,5)-(90,5) have a gap of 15 and become (0,5)-(90,5).
            List<List<WallLine>> wallLinesList = new List<List<WallLine>>();

            List<WallLine> _horWalls = new List<WallLine>();
            straightenedLines[0].OrderBy(o => o.start.y).ThenBy(o => o.start.x).ToList().
                ForEach(i =>
                {
                    _horWalls.Add(i);
                });

            List<WallLine> _verWalls = new List<WallLine>();
            straightenedLines[1].OrderBy(o => o.start.x).ThenBy(o => o.start.y).ToList().
                ForEach(i =>
                {
                    _verWalls.Add(i);
                });

            for (int i = 0; i < _horWalls.Count; i++)
            {
                WallLine wl01 = _horWalls[i];
                for (int j = i + 1; j < _horWalls.Count; j++)
                {
                    WallLine wl02 = _horWalls[j];
                    if (wl02.start.y != wl01.start.y)
                    {
                        break;
                    }
                    // Overlapping pieces give a negative gap and always merge.
                    if (wl02.start.x - wl01.end.x <= HTIV_CONNECT)
                    {
                        WallLine combinedLine = new WallLine(wl01.startPoint, wl02.end.x > wl01.end.x ? wl02.endPoint : wl01.endPoint);
                        _horWalls.Insert(i, combinedLine);
                        _horWalls.Remove(wl01);
                        _horWalls.Remove(wl02);
                        i--;
                        break;
                    }
                }
            }

            for (int i = 0; i < _verWalls.Count; i++)
            {
                WallLine wl01 = _verWalls[i];
                for (int j = i + 1; j < _verWalls.Count; j++)
                {
                    WallLine wl02 = _verWalls[j];
                    if (wl02.start.x != wl01.start.x)
                    {
                        break;
                    }
                    if (wl02.start.y - wl01.end.y <= HTIV_CONNECT)
                    {
                        WallLine combinedLine = new WallLine(wl01.startPoint, wl02.end.y > wl01.end.y ? wl02.endPoint : wl01.endPoint);
                        _verWalls.Insert(i, combinedLine);
                        _verWalls.Remove(wl01);
                        _verWalls.Remove(wl02);
                        i--;
                        break;
                    }
                }
            }

            wallLinesList.Add(_horWalls);
            wallLinesList.Add(_verWalls);

            return wallLinesList;
        }

        /// <summary>
        /// 拉直线段
        /// </summary>
        /// <param name="wlinesList"></param>
        private static List<List<WallLine>> StraightenLines(List<List<WallLine>> washedLinesList)
        {
            // Snaps rows and columns: every later line whose start row lies within 5 pixels of the
            // current line's row takes that row and keeps its x range, and vertical lines do the
            // same by column. The tolerance is the literal 5, not HTIV_STRAIGHTEN. Example: rows
            // 100, 103, 107 become 100, 100, 107, since 107 is 7 from 100.
            List<List<WallLine>> staightenedLines = new List<List<WallLine>>();

            #region 处理横向线段
            List<WallLine> horLines = new List<WallLine>();
            washedLinesList[0].OrderBy(o => o.start.y).ToList().ForEach(i =>
            {
                horLines.Add(i);
            });
            for (int i = 0; i < horLines.Count; i++)
            {
                WallLine tempLine = horLines[i];
                int tempY = tempLine.start.y;
                for (int j = i + 1; j < horLines.Count; j++)
                {
                    WallLine nextLine = horLines[j];
                    if (Math.Abs(nextLine.start.y - tempLine.start.y) <= 5)
                    {
                        var sp = new Vector2Int(nextLine.start.x, tempY);
                        var ep = new Vector2Int(nextLine.end.x, tempY);
                        // false marks an end as not joined to a crossing line; FormatLines and
                        // CardingVtrsState set true on joined ends.
                        nextLine.startPoint = new KeyValuePair<Vector2Int, bool>(sp, false);
                        nextLine.endPoint = new KeyValuePair<Vector2Int, bool>(ep, false);
                        nextLine.Init();
                    }
                }
            }
            #endregion

            #region 处理纵向线段
            List<WallLine> verLines = new List<WallLine>();
            washedLinesList[1].OrderBy(o => o.start.x).ToList().ForEach(i =>
            {
                verLines.Add(i);
            });
            for (int i = 0; i < verLines.Count; i++)
            {
                WallLine tempLine = verLines[i];
                int tempX = tempLine.start.x;
                for (int j = i + 1; j < verLines.Count; j++)
                {
                    WallLine nextLine = verLines[j];
                    if (Math.Abs(nextLine.start.x - tempLine.start.x) <= 5)
                    {
                        var sp = new Vector2Int(tempX, nextLine.start.y);
                        var ep = new Vector2Int(tempX, nextLine.end.y);
                        nextLine.startPoint = new KeyValuePair<Vector2Int, bool>(sp, false);
                        nextLine.endPoint = new KeyValuePair<Vector2Int, bool>(ep, false);
                        nextLine.Init();
                    }
                }
            }
            #endregion

            staightenedLines.Add(horLines);
            staightenedLines.Add(verLines);
            return staightenedLines;
        }

        /// <summary>
        /// 格式化线段，使线段首尾能接上
        /// </summary>
        private static List<List<WallLine>> FormatLines(List<List<WallLine>> connectedLines)
        {
            // Snaps loose ends onto crossing lines in two passes. First, vertical lines whose
            // column lies within 3 pixels of a horizontal line's x range have any end within 3
            // rows moved onto that row and flagged true. Then horizontal ends are snapped onto
            // vertical lines the same way. Example: horizontal (10,50)-(200,50) and vertical
            // (80,52)-(80,300): the vertical start becomes (80,50), flagged joined.
            List<List<WallLine>> formatedLines = new List<List<WallLine>>();

            List<WallLine> _horLines = new List<WallLine>();
            connectedLines[0].OrderBy(o => o.start.y).ThenBy(o => o.start.x).ToList().ForEach(i => 
            {
                _horLines.Add(i); 
            });

            List<WallLine> _verLines = new List<WallLine>();
            connectedLines[1].OrderBy(o => o.start.x).ThenBy(o => o.start.y).ToList().ForEach(i => 
            {
                _verLines.Add(i);
            });

            for (int i = 0; i < _horLines.Count; i++)
            {
                WallLine wallLine = _horLines[i];
                int y = wallLine.start.y;
                for (int j = 0; j < _verLines.Count; j++)
                {                    
                    WallLine vLine = _verLines[j];
                    var connectPoint = new KeyValuePair<Vector2Int, bool>(new Vector2Int(vLine.start.x, y), true);                   
                    
                    // The x range is widened by 3 pixels on each side, so a wall meeting a corner
                    // just past its end still connects.
                    if (vLine.start.x < wallLine.start.x - HTIV_STRAIGHTEN) continue;
                    if (vLine.start.x > wallLine.end.x + HTIV_STRAIGHTEN) continue;                      
                    // Both ends are tested separately, so each end can be moved when it is close
                    // enough to this row.
                    if (Math.Abs(vLine.start.y - y) <= HTIV_STRAIGHTEN)
                    {
                        vLine.startPoint = connectPoint;
                        vLine.Init();
                    }
                    if (Math.Abs(vLine.end.y - y) <= HTIV_STRAIGHTEN)
                    {
                        vLine.endPoint = connectPoint;
                        vLine.Init();
                    }
                }
            }
            // The second pass sees the vertical lines as the first pass left them, so both lines
            // at a corner end on the same point.
            for (int i = 0; i < _verLines.Count; i++)
            {
                WallLine wallLine = _verLines[i];
                int x = wallLine.start.x;
                for (int j = 0; j < _horLines.Count; j++)
                {
                    WallLine hLine = _horLines[j];
                    var connectPoint = new KeyValuePair<Vector2Int, bool>(new Vector2Int(x, hLine.start.y), true);
                    if (hLine.start.y > wallLine.end.y + HTIV_STRAIGHTEN) continue;
                    if (hLine.start.y < wallLine.start.y - HTIV_STRAIGHTEN) continue;
                    if (Math.Abs(hLine.start.x - x) <= HTIV_STRAIGHTEN)
                    {
                        hLine.startPoint = connectPoint;
                        hLine.Init();
                    }
                    if (Math.Abs(hLine.end.x - x) <= HTIV_STRAIGHTEN)
                    {
                        hLine.endPoint = connectPoint;
                        hLine.Init();
                    }
                }
            }

            formatedLines.Add(_horLines);
            formatedLines.Add(_verLines);
            return formatedLines;
        }

        /// <summary>
        /// 扩展线源点为正方形框，方便向四周扩展
        /// </summary>
        /// <param name="formatedList"></param>
        private static List<List<WallLine>> ExpeandEndPoint(List<List<WallLine>> formatedList)
        {
            // Moves free ends by 2 pixels, going by the flags FormatLines set. A line joined only
            // at its start moves its end, and a line joined only at its end moves its start. A
            // line joined at neither end is lengthened by 2 at each end. Lines joined at both ends
            // are left alone. The returned outer list holds the same inner lists as the input.
            List<List<WallLine>> wlList = new List<List<WallLine>>();
            formatedList.ForEach(i =>
            {
                wlList.Add(i);
            });
            for (int i = 0; i < wlList.Count; i++)
            {
                var inWhat = wlList[i];
                for (int j = 0; j < inWhat.Count; j++)
                {
                    WallLine wallLine = inWhat[j];
                    //源点是有侧点，末点没有
                    if (wallLine.startPoint.Value == true && wallLine.endPoint.Value == false)
                    {
                        // direction is scaled by an int, so it is an integer vector; e.g.
                        // direction (1,0) moves an end at (50,20) to (52,20).
                        Vector2Int ep = wallLine.end + wallLine.direction * HTIV_EXPAND;
                        KeyValuePair<Vector2Int, bool> newEP = new KeyValuePair<Vector2Int, bool>(ep, false);
                        wallLine.endPoint = newEP;
                        wallLine.Init();
                    }
                    //源点没有侧点，末点有
                    if (wallLine.startPoint.Value == false && wallLine.endPoint.Value == true)
                    {
                        Vector2Int sp = wallLine.start + wallLine.direction * HTIV_EXPAND;
                        KeyValuePair<Vector2Int, bool> newSP = new KeyValuePair<Vector2Int, bool>(sp, false);
                        wallLine.startPoint = newSP;
                        wallLine.Init();
                    }
                    //如果始末源点都没有边，分别为横竖，调整为正方形
                    if (wallLine.startPoint.Value == false && wallLine.endPoint.Value == false)
                    {
                        //竖着的线
                        if (wallLine.start.x == wallLine.end.x)
                        {
                            // Vector2Int.down is (0,−1), so the start moves toward smaller y and
                            // the end toward larger y; e.g. (30,10)-(30,60) becomes
                            // (30,8)-(30,62).
                            Vector2Int sp = wallLine.start + Vector2Int.down * HTIV_EXPAND;
                            Vector2Int ep = wallLine.end + Vector2Int.up * HTIV_EXPAND;
                            KeyValuePair<Vector2Int, bool> newSP = new KeyValuePair<Vector2Int, bool>(sp, false);
                            KeyValuePair<Vector2Int, bool> newEP = new KeyValuePair<Vector2Int, bool>(ep, false);
                            wallLine.startPoint = newSP;
                            wallLine.endPoint = newEP;
                            wallLine.Init();
                        }
                        //横着的线
                        if (wallLine.start.y == wallLine.end.y)
                        {
                            // Vector2Int.left is (−1,0), so a horizontal line grows by 2 at both
                            // ends; e.g. (10,40)-(90,40) becomes (8,40)-(92,40).
                            Vector2Int sp = wallLine.start + Vector2Int.left * HTIV_EXPAND;
                            Vector2Int ep = wallLine.end + Vector2Int.right * HTIV_EXPAND;
                            KeyValuePair<Vector2Int, bool> newSP = new KeyValuePair<Vector2Int, bool>(sp, false);
                            KeyValuePair<Vector2Int, bool> newEP = new KeyValuePair<Vector2Int, bool>(ep, false);
                            wallLine.startPoint = newSP;
                            wallLine.endPoint = newEP;
                            wallLine.Init();
                        }
                    }
                }
            }
            return wlList;
        }

        /// <summary>
        /// 延长线段，保证墙体线能闭合
        /// </summary>
        private static List<List<WallLine>> Elongate(List<List<WallLine>> alignedLines)
        {
            // Stretches line ends onto nearby crossing lines so outlines close. A horizontal line
            // whose row lies within a vertical line's span has its start moved onto that column if
            // it starts up to 20 pixels right of it, and its end moved if it stops up to 20 pixels
            // short of it. Vertical lines are then stretched to horizontal lines the same way.
            // Moved ends are flagged false. Example: vertical x=100 over y 0..200 and horizontal
            // (112,50)-(300,50): the start becomes (100,50).
            List<List<WallLine>> wlinesList = new List<List<WallLine>>();

            #region 处理横向线段
            List<WallLine> horLines = new List<WallLine>();
            alignedLines[0].OrderBy(o => o.start.y).ThenBy(o => o.start.x).ToList().ForEach(i =>
            {
                horLines.Add(i);
            });   
            #endregion

            #region 处理纵向线段
            List<WallLine> verLines = new List<WallLine>();
            alignedLines[1].OrderBy(o => o.start.x).ThenBy(o => o.start.y).ToList().ForEach(i =>
            {
                verLines.Add(i);
            }); 
            #endregion

            for (int i = 0; i < verLines.Count; i++)
            {
                var theLine = verLines[i];
                int theX = theLine.start.x;
                for (int j = 0; j < horLines.Count; j++)
                {
                    var horLine = horLines[j];
                    int theY = horLine.start.y;
                    // The span test is inclusive, so a row exactly at a vertical line's end still
                    // counts.
                    if (theY > theLine.end.y) continue;
                    if (theY < theLine.start.y) continue;
                    var point = new KeyValuePair<Vector2Int, bool>(new Vector2Int(theX, theY), false);
                    if (horLine.start.x > theX)
                    {
                        if (horLine.start.x - theX <= HTIV_ELONGATE)
                        {
                            horLine.startPoint = point;
                            horLine.Init();
                        }
                    }
                    if (theX > horLine.end.x)
                    {
                        if (theX - horLine.end.x <= HTIV_ELONGATE)
                        {
                            horLine.endPoint = point;
                            horLine.Init();
                        }
                    }
                }
            }

            for (int i = 0; i < horLines.Count; i++)
            {
                var theLine = horLines[i];
                int theY = theLine.start.y;
                for (int j = 0; j < verLines.Count; j++)
                {
                    var verLine = verLines[j];
                    int theX = verLine.start.x;
                    // The second pass reads the horizontal lines as the first pass stretched them,
                    // so newly reached spans can pull vertical ends as well.
                    if (theX < theLine.start.x) continue;
                    if (theX > theLine.end.x) continue;
                    var point = new KeyValuePair<Vector2Int, bool>(new Vector2Int(theX, theY), false);
                    if (verLine.start.y > theY)
                    {
                        if (verLine.start.y - theY <= HTIV_ELONGATE)
                        {
                            verLine.startPoint = point;
                            verLine.Init();
                        }
                    }
                    if (theY > verLine.end.y)
                    {
                        if (theY - verLine.end.y <= HTIV_ELONGATE)
                        {
                            verLine.endPoint = point;
                            verLine.Init();
                        }
                    }
                }
            }

            wlinesList.Add(horLines);
            wlinesList.Add(verLines);
            return wlinesList;
        }

        private static List<List<WallLine>> CardingVtrsState(List<List<WallLine>> wlinesList)
        {
            // Drops lines of 15 pixels or less, then flags true each end that lies exactly on a
            // crossing line. Vertical ends are tested against a horizontal line's row within its x
            // span, and horizontal ends against a vertical line's column within its y span. Only
            // flags change here, not coordinates. Ends left false are the only ones the bridge
            // search may start from.
            List<List<WallLine>> hasCardedWlinesList = new List<List<WallLine>>();

            #region 处理横向线段
            List<WallLine> horLines = new List<WallLine>();
            wlinesList[0].OrderBy(o => o.start.y).ThenBy(o => o.start.x).ToList().ForEach(i =>
            {
                // Strictly greater, so a line of exactly 15 is dropped here, while ThanMinLen
                // keeps lines of exactly 15.
                if (i.length > HTIV_MINLEN)
                {
                    horLines.Add(i);
                }
            });
            #endregion

            #region 处理纵向线段
            List<WallLine> verLines = new List<WallLine>();
            wlinesList[1].OrderBy(o => o.start.x).ThenBy(o => o.start.y).ToList().ForEach(i =>
            {
                if (i.length > HTIV_MINLEN)
                {
                    verLines.Add(i);
                }
            });
            #endregion

            //处理横向线
            for (int i = 0; i < horLines.Count; i++)
            {
                var theLine = horLines[i];
                for (int j = 0; j < verLines.Count; j++)
                {
                    var verLine = verLines[j];
                    if (verLine.start.x < theLine.start.x) continue;
                    if (verLine.start.x > theLine.end.x) continue;
                    // Exact equality is needed here; the earlier snapping passes are what make
                    // joined ends share coordinates.
                    if (verLine.start.y == theLine.start.y)
                    {
                        verLine.startPoint = new KeyValuePair<Vector2Int, bool>(verLine.start, true);
                    }
                    if (verLine.end.y == theLine.start.y)
                    {
                        verLine.endPoint = new KeyValuePair<Vector2Int, bool>(verLine.end, true);
                    }
                }
            }

            //处理纵向线
            for (int i = 0; i < verLines.Count; i++)
            {
                var verLine = verLines[i];
                for (int j = 0; j < horLines.Count; j++)
                {
                    var tarLine = horLines[j];
                    if (tarLine.start.y < verLine.start.y)continue;
                    if (tarLine.start.y > verLine.end.y) continue;
                    if (tarLine.start.x == verLine.start.x)
                    {
                        tarLine.startPoint = new KeyValuePair<Vector2Int, bool>(tarLine.start, true);
                    }
                    if (tarLine.end.x == verLine.start.x)
                    {
                        tarLine.endPoint = new KeyValuePair<Vector2Int, bool>(tarLine.end, true);
                    }
                }
            }

            hasCardedWlinesList.Add(horLines);
            hasCardedWlinesList.Add(verLines);
            return hasCardedWlinesList;
        }

        #region Juge and Remove the point with no size

        /// <summary>
        /// 当长度小于门的最小长度时删除设备线
        /// </summary>
        private static void ThanMinLen(ref List<WallLine> wallsList)
        {
            // Removes entries shorter than 15 from the caller's list. The index advances only when
            // nothing was removed, because Remove shifts the next entry into the same slot.
            int i = 0;
            while (i < wallsList.Count)
            {
                WallLine wl = wallsList[i];
                if (wl.length < HTIV_MINLEN)
                {
                    wallsList.Remove(wl);
                }
                else
                {
                    i++;
                }
            }
        }
        #endregion

        #region MakeupData
        /// <summary>
        /// 转为MHouse房子，实际只需要墙体
        /// </summary>
        /// <param name="expandedLines"></param>
        /// <returns></returns>
        private static List<MWall> ConvertMHouse(List<WallLine> expandedLines)
        {
            // Maps each pixel line to model units: subtract the image centre, multiply by the
            // scale with y negated, and round to int. Example: a 600×400 image with scale 0.025
            // maps pixel (500,100) to (200,−100)·(0.025,−0.025) = (5, 2.5), which rounds to (5,2)
            // because Mathf.RoundToInt rounds halves to even.
            List<MWall> mwallList = new List<MWall>();
            expandedLines.ForEach(i =>
            {
                Vector2 s = (Vector2)(i.start - _displacement) * _scaleVtr2;
                Vector2 e = (Vector2)(i.end - _displacement) * _scaleVtr2;
                Vector2Int sp = new Vector2Int(Mathf.RoundToInt(s.x), Mathf.RoundToInt(s.y));
                Vector2Int ep = new Vector2Int(Mathf.RoundToInt(e.x), Mathf.RoundToInt(e.y));
                WallLine wl = new WallLine(sp, ep);

                // Each wall is a straight LineOpen between the rounded ends, with the fixed
                // thickness of 200.
                var line = LineOpen.Get(Data.Common.EnumLineType.straight, wl.start, wl.end);
                MWall mWall = new MWall(HTIV_WALLTHICKNESS, line, null);
                mwallList.Add(mWall);
            });
            return mwallList;
        }

        /// <summary>
        /// 对设备线进行属性计算
        /// </summary>
        /// <param name="dwsDic"></param>
        /// <returns></returns>
        private static List<MDW> ConvertMDW(Dictionary<WallLine, bool> dwsDic)
        {
            // Turns each bridge into an opening centred on its midpoint in model units, its width
            // being the scaled length floored to int. Bridges flagged true become a door for
            // widths 600 up to 1399 (width then set to 800), a window below 600 or from 1400 to
            // 2000, and a full-height window above 2000. Unflagged bridges always become a door
            // type chosen by width.
            List<MDW> mDW = new List<MDW>();

            foreach (var item in dwsDic)
            {
                var dwwall = item.Key;

                DWdata2 dw = new DWdata2();

                Vector2 s = (Vector2)(dwwall.start - _displacement) * _scaleVtr2;
                Vector2 e = (Vector2)(dwwall.end - _displacement) * _scaleVtr2;
                int width = Mathf.FloorToInt(new Vector2(e.x - s.x, e.y - s.y).magnitude);

                // sp and ep are floored here, while the walls in ConvertMHouse are rounded.
                Vector2Int sp = new Vector2Int(Mathf.FloorToInt(s.x), Mathf.FloorToInt(s.y));
                Vector2Int ep = new Vector2Int(Mathf.FloorToInt(e.x), Mathf.FloorToInt(e.y));

                // The tests run in order on a width that may have changed: the door case sets
                // width to 800, and 800 then fails both window tests, so the door type stands.
                // Example: a flagged bridge 1000 wide becomes e_door_dk, 2050 high from 0, width
                // 800.
                if (item.Value == true)
                {
                    if (width >= HTIV_DOORSWIDTH && width < HTIV_SLIDINGWIDTH)
                    {
                        dw.type = DWGJType.e_door_dk;
                        dw.high = 2050;
                        dw.start_high = 0;
                        width = 800;
                    }
                    if (width < HTIV_DOORSWIDTH || (width >= HTIV_SLIDINGWIDTH && width <= HTIV_WINDOWSWIDTH))
                    {
                        dw.type = DWGJType.e_win_yz;
                        dw.high = 1500;
                        dw.start_high = 900;
                    }
                    if (width > HTIV_WINDOWSWIDTH)
                    {
                        dw.type = DWGJType.e_win_ld;
                        dw.high = 2200;
                        dw.start_high = 0;
                    }
                }
                else
                {
                    // Unflagged bridges: up to 600 gives e_door_yk; 601 to 1399 gives e_door_dk
                    // with width 800; 1400 or more gives e_door_tl. The 800 set in the middle
                    // branch fails the last test.
                    if (width <= HTIV_DOORSWIDTH)
                    {
                        dw.type = DWGJType.e_door_yk;
                        dw.high = 2100;
                        dw.start_high = 0;
                    }
                    if (width > HTIV_DOORSWIDTH && width < HTIV_SLIDINGWIDTH)
                    {
                        dw.type = DWGJType.e_door_dk;
                        dw.high = 2050;
                        dw.start_high = 0;
                        width = 800;
                    }
                    if (width >= HTIV_SLIDINGWIDTH)
                    {
                        dw.type = DWGJType.e_door_tl;
                        dw.high = 2400;
                        dw.start_high = 0;
                    }
                }
                // The position is the midpoint of the unrounded scaled ends.
                Vector2 stp = new Vector2((s.x + e.x) / 2, (s.y + e.y) / 2);
                mDW.Add(new MDW(dw.type, stp, width, dw.high, dw.start_high, null));
            }
            return mDW;
        }
        /// <summary>
        /// 加载测量线到墙体线上
        /// </summary>
        private static List<List<WallLine>> Align(List<List<WallLine>> linesList)
        {
            // Snaps ends to the other direction's lines with a literal tolerance of 4. Each
            // horizontal end within 4 in x of any vertical line's column moves onto that column
            // and keeps its row; then each vertical end within 4 in y of any horizontal row moves
            // onto it. Only the one coordinate is compared, not whether the lines are near each
            // other. Moved ends are flagged false. Example: end (97,40) and a vertical at x=100
            // give (100,40).
            List<List<WallLine>> wlinesList = new List<List<WallLine>>();

            List<WallLine> horWLines = new List<WallLine>();
            horWLines = linesList[0].OrderBy(o => o.start.y).ThenBy(o => o.start.x).ToList();

            List<WallLine> verWLines = new List<WallLine>();
            verWLines = linesList[1].OrderBy(o => o.start.x).ThenBy(o => o.start.y).ToList();

            for (int i = 0; i < verWLines.Count; i++)
            {
                var theX = verWLines[i].start.x;
                for (int j = 0; j < horWLines.Count; j++)
                {
                    var wl = horWLines[j];
                    var theY = wl.start.y;
                    var point = new KeyValuePair<Vector2Int, bool>(new Vector2Int(theX, theY), false);
                    if (Math.Abs(wl.start.x - theX) <= 4)
                    {
                        wl.startPoint = point;
                        wl.Init();
                    }
                    if (Math.Abs(wl.end.x - theX) <= 4)
                    {
                        wl.endPoint = point;
                        wl.Init();
                    }
                }
            }

            for (int i = 0; i < horWLines.Count; i++)
            {
                var theY = horWLines[i].start.y;
                for (int j = 0; j < verWLines.Count; j++)
                {
                    var wl = verWLines[j];
                    var theX = wl.start.x;
                    var point = new KeyValuePair<Vector2Int, bool>(new Vector2Int(theX, theY), false);
                    if (Math.Abs(wl.start.y - theY) <= 4)
                    {
                        wl.startPoint = point;
                        wl.Init();
                    }
                    if (Math.Abs(wl.end.y - theY) <= 4)
                    {
                        wl.endPoint = point;
                        wl.Init();
                    }
                }
            }

            wlinesList.Add(horWLines);
            wlinesList.Add(verWLines);

            return wlinesList;
        }
        /// <summary>
        /// 在wlineList中找到设备线
        /// </summary>
        /// <param name="wlineList"></param>
        private static List<WallLine> BridgeDW(List<List<WallLine>> alignedLines)
        {
            // Collects candidate openings in three passes: gaps between collinear lines, then gaps
            // from a free end to a perpendicular line ahead of it, then perpendicular links from a
            // free end to a parallel line. All passes read and set the strBeUsed and endBeUsed
            // marks, so an end claimed in an earlier pass is skipped later, and the pass order
            // decides which bridge wins.
            List<WallLine> DWLines = new List<WallLine>();

            List<WallLine> horWLines = alignedLines[0].OrderBy(o => o.start.y).ThenBy(o => o.start.x).ToList();
            List<WallLine> verWLines = alignedLines[1].OrderBy(o => o.start.x).ThenBy(o => o.start.y).ToList();

            var onelineBridge1 = OneLineBridge(ref horWLines, true);
            var onelineBridge2 = OneLineBridge(ref verWLines, false);
            DWLines.AddRange(onelineBridge1);
            DWLines.AddRange(onelineBridge2);

            var differentBridge1 = DifferentBridge(ref horWLines, ref verWLines, true);
            var differentBridge2 = DifferentBridge(ref verWLines, ref horWLines, false);
            DWLines.AddRange(differentBridge1);
            DWLines.AddRange(differentBridge2);

            var parallelBridge1 = ParallelBridge(ref horWLines, true);
            var parallelBridge2 = ParallelBridge(ref verWLines, false);
            DWLines.AddRange(parallelBridge1);
            DWLines.AddRange(parallelBridge2);

            return DWLines;
        }

        private static List<WallLine> OneLineBridge(ref List<WallLine> lines, bool isHor)
        {
            // For each line whose end is free and unused, builds a bridge to the start of each
            // later line on the same row or column whose start is free, and keeps the shortest.
            // That line's end and every line starting where the bridge ends are then marked used.
            // Example: (0,10)-(50,10) and (80,10)-(150,10) give the bridge (50,10)-(80,10).
            List<WallLine> Line = new List<WallLine>();
            for (int i = 0; i < lines.Count; i++)
            {
                WallLine lineA = lines[i];
                if (lineA.endPoint.Value == true || lineA.endBeUsed == true) continue;
                List<WallLine> linesB = new List<WallLine>();
                for (int j = i + 1; j < lines.Count; j++)
                {
                    WallLine lineB = lines[j];
                    if (lineB.startPoint.Value == true) continue;
                    if (isHor)
                    {
                        if (lineB.start.y == lineA.end.y)
                        {
                            linesB.Add(new WallLine(lineA.end, lineB.start));
                        }
                    }
                    else
                    {
                        if (lineB.start.x == lineA.end.x)
                        {
                            linesB.Add(new WallLine(lineA.end, lineB.start));
                        }
                    }
                }
                if (linesB.Count > 0)
                {
                    // Shortest first, so the nearest following piece is bridged; when several have
                    // equal length, OrderBy keeps their list order.
                    WallLine WLine = linesB.OrderBy(o => o.length).ToList()[0];
                    Line.Add(WLine);
                    lineA.endBeUsed = true;
                    for (int k = 0; k < lines.Count; k++)
                    {
                        var lineM = lines[k];
                        if (lineM.start == WLine.end)
                        {
                            lineM.strBeUsed = true;
                        }
                    }
                }
            }

            return Line;
        }

        private static List<WallLine> DifferentBridge(ref List<WallLine> list1, ref List<WallLine> list2, bool isHor)
        {
            // Bridges a free, unused start of a list1 line backward to the nearest list2 line that
            // lies before it and crosses its row (or column), and bridges a free end forward the
            // same way. The shortest candidate is kept only if the line is more than a quarter of
            // the bridge's length, and list2 lines touching the bridge point are marked used.
            // Example: horizontal (100,50)-(140,50) and a vertical at x=60 over 0..200 give
            // (60,50)-(100,50), ratio 1.0, accepted.
            List<WallLine> Line = new List<WallLine>();
            for (int i = 0; i < list1.Count; i++)
            {
                WallLine wallA = list1[i];
                if (wallA.startPoint.Value == false && wallA.strBeUsed == false)
                {
                    List<WallLine> linesC = new List<WallLine>();
                    for (int j = 0; j < list2.Count; j++)
                    {
                        WallLine wallB = list2[j];
                        if (isHor)
                        {
                            if (wallB.start.x < wallA.start.x && wallB.start.y <= wallA.start.y && wallB.end.y >= wallA.start.y)
                            {
                                linesC.Add(new WallLine(new Vector2Int(wallB.start.x, wallA.start.y), wallA.start));
                            }
                        }
                        else
                        {
                            // For vertical lines the axes swap: the horizontal line must start
                            // above the vertical's start and span its column.
                            if (wallB.start.y < wallA.start.y && wallA.start.x >= wallB.start.x && wallA.start.x <= wallB.end.x)
                            {
                                linesC.Add(new WallLine(new Vector2Int(wallA.start.x, wallB.start.y), wallA.start));
                            }
                        }
                    }
                    if (linesC.Count > 0)
                    {
                        WallLine WLine = linesC.OrderBy(o => o.length).ToList()[0];
                        if (wallA.length / WLine.length > HTIV_COST)
                        {
                            Line.Add(WLine);
                            wallA.strBeUsed = true;
                            for (int k = 0; k < list2.Count; k++)
                            {
                                var wallM = list2[k];
                                if (wallM.start == WLine.start) wallM.strBeUsed = true;
                                if (wallM.end == WLine.start) wallM.endBeUsed = true;
                            }
                        }
                    }
                }
                // The end test runs even if the start was just bridged, so one line can gain a
                // bridge at each end.
                if (wallA.endPoint.Value == false && wallA.endBeUsed == false)
                {
                    List<WallLine> linesC = new List<WallLine>();
                    for (int j = 0; j < list2.Count; j++)
                    {
                        WallLine wallB = list2[j];
                        if (isHor)
                        {
                            if (wallB.start.x > wallA.end.x && wallB.start.y <= wallA.start.y && wallB.end.y >= wallA.start.y)
                            {
                                linesC.Add(new WallLine(wallA.end, new Vector2Int(wallB.start.x, wallA.start.y)));
                            }
                        }
                        else
                        {
                            if (wallB.start.y > wallA.end.y && wallB.start.x <= wallA.start.x && wallB.end.x >= wallA.start.x)
                            {
                                linesC.Add(new WallLine(wallA.end, new Vector2Int(wallA.start.x, wallB.start.y)));
                            }
                        }
                    }
                    if (linesC.Count > 0)
                    {
                        WallLine WLine = linesC.OrderBy(o => o.length).ToList()[0];
                        if (wallA.length / WLine.length > HTIV_COST)
                        {
                            Line.Add(WLine);
                            wallA.endBeUsed = true;
                            for (int k = 0; k < list2.Count; k++)
                            {
                                var wallM = list2[k];
                                if (wallM.start == WLine.end) wallM.strBeUsed = true;
                                if (wallM.end == WLine.end) wallM.endBeUsed = true;
                            }
                        }
                    }
                }
            }

            return Line;
        }

        private static List<WallLine> ParallelBridge(ref List<WallLine> linesList, bool isHor)
        {
            // Links a free, unused end to the nearest other parallel line whose span covers that
            // end's x (horizontal) or y (vertical). The bridge runs perpendicular from the end to
            // that line's row or column. The same quarter-length test applies, and every line with
            // an end on either end of the bridge is marked used. Example: (100,40)-(160,40) and
            // (80,90)-(200,90) give (100,40)-(100,90), length 50, ratio 1.2, accepted.
            List<WallLine> wLines = new List<WallLine>();
            for (int i = 0; i < linesList.Count; i++)
            {
                WallLine wallA = linesList[i];
                if (wallA.startPoint.Value == false && wallA.strBeUsed == false)
                {
                    List<WallLine> linesC = new List<WallLine>();
                    for (int j = 0; j < linesList.Count; j++)
                    {
                        WallLine wallB = linesList[j];
                        // The line itself is skipped because its span always covers its own end.
                        if (wallB == wallA) continue;
                        if (isHor)
                        {
                            if (wallB.start.x <= wallA.start.x && wallB.end.x >= wallA.start.x)
                            {
                                linesC.Add(new WallLine(wallA.start, new Vector2Int(wallA.start.x, wallB.start.y)));
                            }
                        }
                        else
                        {
                            if (wallB.start.y <= wallA.start.y && wallB.end.y >= wallA.start.y)
                            {
                                linesC.Add(new WallLine(wallA.start, new Vector2Int(wallB.start.x, wallA.start.y)));
                            }
                        }
                    }
                    if (linesC.Count > 0)
                    {
                        WallLine WLine = linesC.OrderBy(o => o.length).ToList()[0];
                        if (wallA.length / WLine.length > HTIV_COST)
                        {
                            wLines.Add(WLine);
                            wallA.strBeUsed = true;
                            for (int k = 0; k < linesList.Count; k++)
                            {
                                var list1T = linesList[k];
                                if (list1T.start == WLine.end) list1T.strBeUsed = true;
                                if (list1T.end == WLine.end) list1T.endBeUsed = true;
                                if (list1T.start == WLine.start) list1T.strBeUsed = true;
                                if (list1T.end == WLine.start) list1T.endBeUsed = true;
                            }
                        }
                    }
                }
                if (wallA.endPoint.Value == false && wallA.endBeUsed == false)
                {
                    List<WallLine> linesC = new List<WallLine>();
                    for (int j = 0; j < linesList.Count; j++)
                    {
                        WallLine wallB = linesList[j];
                        if (wallB == wallA) continue;
                        if (isHor)
                        {
                            if (wallB.start.x <= wallA.end.x && wallB.end.x >= wallA.end.x)
                            {
                                linesC.Add(new WallLine(wallA.end, new Vector2Int(wallA.end.x, wallB.start.y)));
                            }
                        }
                        else
                        {
                            if (wallB.start.y <= wallA.end.y && wallB.end.y >= wallA.end.y)
                            {
                                linesC.Add(new WallLine(wallA.end, new Vector2Int(wallB.start.x, wallA.end.y)));
                            }
                        }
                    }
                    if (linesC.Count > 0)
                    {
                        WallLine WLine = linesC.OrderBy(o => o.length).ToList()[0];
                        if (wallA.length / WLine.length > HTIV_COST)
                        {
                            wLines.Add(WLine);
                            wallA.endBeUsed = true;
                            for (int k = 0; k < linesList.Count; k++)
                            {
                                var list1T = linesList[k];
                                if (list1T.start == WLine.end) list1T.strBeUsed = true;
                                if (list1T.end == WLine.end) list1T.endBeUsed = true;
                                if (list1T.start == WLine.start) list1T.strBeUsed = true;
                                if (list1T.end == WLine.start) list1T.endBeUsed = true;
                            }
                        }
                    }
                }
            }
            return wLines;
        }

        /// <summary>
        /// 去除重叠设备线
        /// &
        /// 返回墙体线
        /// </summary>
        /// <param name="bridgedWallLines"></param>
        /// <returns></returns>
        private static List<WallLine> RemoveSameWallLines(List<WallLine> bridgedWallLines)
        {
            // Removes exact repeats, which are adjacent after sorting by start, then removes lines
            // that overlap another on the same row or column. Lines are sorted longest first and
            // the earlier line of an overlapping pair is removed, so the shorter bridge survives.
            List<WallLine> wallLines = new List<WallLine>();
            bridgedWallLines = bridgedWallLines.OrderBy(o => o.start.x).ThenBy(o => o.start.y).ToList();
            // The comparison starts from a zero-length line at the origin, so a bridge from (0,0)
            // to (0,0) is also treated as a repeat.
            WallLine lastWL = new WallLine(Vector2Int.zero, Vector2Int.zero);
            bridgedWallLines.ForEach(i =>
            {
                if (i.start != lastWL.start || i.end != lastWL.end)
                {
                    wallLines.Add(i);
                    lastWL = i;
                }
            });
            List<WallLine> verLines = new List<WallLine>();
            List<WallLine> horLines = new List<WallLine>();

            horLines = DivideGroup(wallLines)[0];
            verLines = DivideGroup(wallLines)[1];

            #region 判断水平方向OverLapping
            horLines = horLines.OrderByDescending(o => o.length).ToList();
            for (int i = 0; i < horLines.Count; i++)
            {
                WallLine wallLine1 = horLines[i];

                for (int j = i + 1; j < horLines.Count; j++)
                {
                    WallLine WallLine2 = horLines[j];

                    if (WallLine2 == wallLine1) continue;
                    if (WallLine2.start.y != wallLine1.start.y) continue;
                    // The range tests are inclusive, so a line that only touches another at an end
                    // counts as overlapping.
                    if (WallLine2.end.x < wallLine1.start.x) continue;
                    if (WallLine2.start.x > wallLine1.end.x) continue;
                    
                    horLines.Remove(wallLine1);
                    i--;
                    break;
                }
            }
            #endregion

            #region 判断竖直方向OverLapping
            verLines = verLines.OrderByDescending(o => o.length).ToList();
            for (int i = 0; i < verLines.Count; i++)
            {
                WallLine wallLine1 = verLines[i];

                for (int j = i + 1; j < verLines.Count; j++)
                {
                    WallLine WallLine2 = verLines[j];
                    if (WallLine2 == wallLine1) continue;
                    if (WallLine2.start.x != wallLine1.start.x) continue;
                    if (WallLine2.end.y < wallLine1.start.y) continue;
                    if (WallLine2.start.y > wallLine1.end.y) continue;
                    
                    verLines.Remove(wallLine1);
                    i--;
                    break;
                }
            }
            #endregion

            List<WallLine> lines2 = new List<WallLine>();
            lines2.AddRange(horLines);
            lines2.AddRange(verLines);

            return lines2;
        }

        /// <summary>
        /// Merges lines that continue each other exactly: a later line that starts where the
        /// current one ends. The merged line goes in at i and i-- retries, so whole chains join.
        /// Example: (0,0)-(50,0) and (50,0)-(90,0) become (0,0)-(90,0). Unlike ConnectLines, there
        /// is no gap tolerance; the points must be equal.
        /// </summary>
        private static List<WallLine> MegreLines(List<WallLine> walls)
        {
            List<WallLine> verLines = new List<WallLine>();
            List<WallLine> horLines = new List<WallLine>();

            horLines = DivideGroup(walls)[0];
            verLines = DivideGroup(walls)[1];

            horLines = horLines.OrderBy(o => o.start.y).ThenBy(o => o.start.x).ToList();
            for (int i = 0; i < horLines.Count; i++)
            {
                WallLine wallLine1 = horLines[i];

                for (int j = i + 1; j < horLines.Count; j++)
                {
                    WallLine wallLine2 = horLines[j];

                    if (wallLine2.start == wallLine1.end)
                    {
                        WallLine mergedW = new WallLine(wallLine1.start, wallLine2.end);
                        horLines.Insert(i, mergedW);
                        horLines.Remove(wallLine1);
                        horLines.Remove(wallLine2);
                        i--;
                        break;
                    }
                }
            }

            verLines = verLines.OrderBy(o => o.start.x).ThenBy(o => o.start.y).ToList();
            for (int i = 0; i < verLines.Count; i++)
            {
                WallLine wallLine1 = verLines[i];
                for (int j = i + 1; j < verLines.Count; j++)
                {
                    WallLine wallLine2 = verLines[j];

                    if (wallLine2.start == wallLine1.end)
                    {
                        WallLine mergedW = new WallLine(wallLine1.start, wallLine2.end);
                        verLines.Insert(i, mergedW);
                        verLines.Remove(wallLine1);
                        verLines.Remove(wallLine2);
                        i--;
                        break;
                    }
                }
            }

            List<WallLine> united = new List<WallLine>();
            united.AddRange(horLines);
            united.AddRange(verLines);
            return united;
        }

        /// <summary>
        /// 获取有角弯曲
        /// </summary>
        /// <param name="wallsList"></param>
        /// <returns></returns>
        private static List<WallLine> GetRoundWalls(List<WallLine> wallsList, out List<WallLine> _spritedLines)
        {
            // Splits walls where they cross and finds closed areas. Horizontal and vertical lines
            // become straight LineOpen segments. Tool.Line.GetSpirtPointsMaps fills a map from
            // segment to points, and SpirtLinesDic turns it into a map from segment to segments;
            // every listed segment goes into _spritedLines with coordinates truncated to int. The
            // same segments, repeats removed, go to BLL.Close.GetCustomOutAreaList, and the edges
            // of the areas it returns form the result.
            List<WallLine> wallLines = new List<WallLine>();
            List<WallLine> lines = new List<WallLine>();
            wallsList.ForEach(i =>
            {
                lines.Add(i);
            });
            List<WallLine> horWLines = new List<WallLine>();
            List<WallLine> verWLines = new List<WallLine>();
            for (int i = 0; i < lines.Count; i++)
            {
                WallLine wl = lines[i];
                // A zero-length line passes both tests and is placed in both groups; a slanted
                // line is placed in neither.
                if (wl.start.x == wl.end.x)
                {
                    verWLines.Add(wl);
                }
                if (wl.start.y == wl.end.y)
                {
                    horWLines.Add(wl);
                }
            }
            List<LineOpen> ls1 = new List<LineOpen>();
            horWLines.ForEach(hor =>
            {
                ls1.Add(LineOpen.Get(EnumLineType.straight, hor.start, hor.end));
            });
            List<LineOpen> ls2 = new List<LineOpen>();
            verWLines.ForEach(ver =>
            {
                ls2.Add(LineOpen.Get(EnumLineType.straight, ver.start, ver.end));
            });
            Dictionary<LineOpen, List<Vector2>> IsSpirtLineMap = new Dictionary<LineOpen, List<Vector2>>();
            Tool.Line.GetSpirtPointsMaps(ls1, ls2, false, false, ref IsSpirtLineMap);
            Dictionary<LineOpen, List<LineOpen>> SpirtInitialLines = Tool.Line.SpirtLinesDic(IsSpirtLineMap);

            _spritedLines = new List<WallLine>();
            List<LineOpen> values = new List<LineOpen>();
            foreach (var item in SpirtInitialLines)
            {
                values.AddRange(item.Value);
                for (int k = 0; k < item.Value.Count; k++)
                {
                    var ln = item.Value[k];
                    _spritedLines.Add(new WallLine(new Vector2Int((int)ln.start.x, (int)ln.start.y), new Vector2Int((int)ln.end.x, (int)ln.end.y)));
                }
            }

            // Each segment is compared only with the last one kept, so only repeats that are
            // adjacent after this sort are removed.
            values = values.OrderBy(o => (o.end - o.start).magnitude).ToList();
            List<LineOpen> lnList = new List<LineOpen>();
            var pn0 = LineOpen.Get(EnumLineType.straight, Vector2.zero, Vector2.zero);
            for (int k = 0; k < values.Count; k++)
            {
                var ln = values[k];
                if (ln.start != pn0.start || ln.end != pn0.end)
                {
                    lnList.Add(ln);
                    pn0 = ln;
                }
            }
            UnityEngine.Debug.Log("lnList:" + lnList.Count);

            var areaList = BLL.Close.GetCustomOutAreaList(lnList);
            for (int k = 0; k < areaList.Count; k++)
            {
                var area = areaList[k];
                for (int i = 0; i < area.Count; i++)
                {
                    LineOpen ln = area[i];
                    WallLine wl = new WallLine(new Vector2Int((int)ln.start.x, (int)ln.start.y), new Vector2Int((int)ln.end.x, (int)ln.end.y));
                    wallLines.Add(wl);
                }
            }
            return wallLines;
        }

        /// <summary>
        /// 检查墙体线的dw状态
        /// </summary>
        /// <param name="wallsList"></param>
        /// <returns></returns>
        private static Dictionary<WallLine, bool> CardingWallLinesState(List<WallLine> wallsList, List<WallLine> roundWalls)
        {
            // Every bridge starts as false. A horizontal bridge is flagged true when it is on the
            // same row as a horizontal area edge and within its x range, and vertical bridges
            // likewise by column and y range. A bridge listed twice gets one entry. Example: edge
            // (0,50)-(300,50) and bridge (120,50)-(200,50) give true.
            Dictionary<WallLine, bool> dwsDic = new Dictionary<WallLine, bool>();
            wallsList.ForEach(i =>
            {
                if (!dwsDic.Keys.Contains(i))
                {
                    dwsDic.Add(i, false);
                }
            });
            List<WallLine> horWLines = DivideGroup(wallsList)[0];
            List<WallLine> verWLines = DivideGroup(wallsList)[1];

            List<WallLine> horWalls = DivideGroup(roundWalls)[0];
            List<WallLine> verWalls = DivideGroup(roundWalls)[1];


            foreach (var horLine in horWalls)
            {
                foreach (var dwInhor in horWLines)
                {
                    if (dwInhor.start.y != horLine.start.y) continue;
                    if (dwInhor.end.y != horLine.end.y) continue;
                    if (dwInhor.start.x < horLine.start.x) continue;
                    if (dwInhor.end.x > horLine.end.x) continue;
                    dwsDic[dwInhor] = true;
                }
            }
            foreach (var verLine in verWalls)
            {
                foreach (var dwInver in verWLines)
                {
                    if (dwInver.start.x != verLine.start.x) continue;
                    if (dwInver.end.x != verLine.end.x) continue;
                    if (dwInver.start.y < verLine.start.y) continue;
                    if (dwInver.end.y > verLine.end.y) continue;
                    dwsDic[dwInver] = true;
                }
            }
            return dwsDic;
        }

        /// <summary>
        /// 检查自动识别墙体是否重复，剔除被圆滑线取代的墙体线
        /// </summary>
        /// <param name="cardedLinesList"></param>
        /// <param name="sameWLinesRmdList"></param>
        /// <returns></returns>
        private static List<WallLine> AddWallLines(List<List<WallLine>> cardedLines, List<WallLine> sameWallLinesRemoved)
        {
            // Combines the walls with the bridges. For each bridge, the first wall of the same
            // orientation whose ends lie within the bridge's span and whose midpoint is within 20
            // pixels of the bridge's midpoint is removed. i-- then repeats the same bridge to
            // remove further matches. Example: bridge (50,10)-(80,10) removes wall
            // (52,10)-(78,10), whose midpoint is also (65,10). The remaining walls and all bridges
            // are returned together.
            List<WallLine> horWalls = new List<WallLine>();
            cardedLines[0].ForEach(i =>
            {
                horWalls.Add(i);
            });
            List<WallLine> verWalls = new List<WallLine>();
            cardedLines[1].ForEach(j =>
            {
                verWalls.Add(j);
            });
            List<WallLine> horWLines = DivideGroup(sameWallLinesRemoved)[0];
            List<WallLine> verWLines = DivideGroup(sameWallLinesRemoved)[1];

            for (int i = 0; i < horWLines.Count; i++)
            {
                WallLine dwLine = horWLines[i];
                for (int j = 0; j < horWalls.Count; j++)
                {
                    WallLine wall = horWalls[j];
                    if (wall.start.x < dwLine.start.x) continue;
                    if (wall.end.x > dwLine.end.x) continue;
                    Vector2 wallCenter = Vector2.Lerp(wall.start, wall.end, 0.5f);
                    Vector2 dwCenter = Vector2.Lerp(dwLine.start, dwLine.end, 0.5f);
                    if ((wallCenter - dwCenter).magnitude < HTIV_SPACE)
                    {
                        bool isRemoved = horWalls.Remove(wall);
                        // A failed Remove also breaks out, which moves on to the next bridge.
                        if (isRemoved)
                        {
                            i--;
                            break;
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }

            for (int i = 0; i < verWLines.Count; i++)
            {
                WallLine dwLine = verWLines[i];
                for (int j = 0; j < verWalls.Count; j++)
                {
                    WallLine wall = verWalls[j];
                    if (wall.start.y < dwLine.start.y) continue;
                    if (wall.end.y > dwLine.end.y) continue;
                    Vector2 wallCenter = Vector2.Lerp(wall.start, wall.end, 0.5f);
                    Vector2 dwCenter = Vector2.Lerp(dwLine.start, dwLine.end, 0.5f);
                    if ((wallCenter - dwCenter).magnitude < HTIV_SPACE)
                    {
                        bool isRemoved = verWalls.Remove(wall);
                        if (isRemoved)
                        {
                            i--;
                            break;
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }
            List<WallLine> fullWallsList = new List<WallLine>();
            fullWallsList.AddRange(horWalls);
            fullWallsList.AddRange(verWalls);
            fullWallsList.AddRange(horWLines);
            fullWallsList.AddRange(verWLines);
            return fullWallsList;
        }

        /// <summary>
        /// 分组方法，将横竖墙体线分开
        /// </summary>
        /// <param name="wallsList"></param>
        /// <returns></returns>
        private static List<List<WallLine>> DivideGroup(List<WallLine> wallsList)
        {
            // Sorts lines into [horizontal by row then x, vertical by column then y]. A
            // zero-length line passes both tests and appears in both groups; a slanted line
            // appears in neither.
            List<WallLine> horLines = new List<WallLine>();
            List<WallLine> verLines = new List<WallLine>();
            for (int i = 0; i < wallsList.Count; i++)
            {
                WallLine wl = wallsList[i];
                if (wl.start.x == wl.end.x)
                {
                    verLines.Add(wl);
                }
                if (wl.start.y == wl.end.y)
                {
                    horLines.Add(wl);
                }
            }
            return new List<List<WallLine>>
            {
                horLines.OrderBy(o => o.start.y).ThenBy(o => o.start.x).ToList(),
                verLines.OrderBy(o => o.start.x).ThenBy(o => o.start.y).ToList()
            };
        }
        #endregion

        /// <summary>
        /// 废用的识别房间的方法
        /// </summary>
        private void CreateWalls()
        {
            // Runs recognition on the stored pic and sends mhouse to the listener before closing
            // the panel. pic and the scale must already be set.
            DealPic1();
            DearContour();
            m_wallCall?.Invoke(mhouse);
            UIMgr.Instance.Close(this.GetType().Name);
        }

        private static void ClearConsole()
        {
        }

        #endregion

        /// <summary>
        /// Carries the opening type and heights that ConvertMDW chooses before they are passed to
        /// MDW. Heights are in the same units as widths, e.g. a door 2050 high that starts at 0.
        /// </summary>
        class DWdata2
        {
            public DWGJType type { get; set; }
            public int high { get; set; }
            public int start_high { get; set; }
        }
        #endregion
    }
}
