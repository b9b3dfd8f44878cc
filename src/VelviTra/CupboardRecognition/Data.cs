/*
 * Models detected cabinet panels as line segments and groups them into cabinet data. A CupLine
 * orders its two endpoints, then Init derives center, length, type and angle from them.
 * Linearization snaps a segment onto an axis and runs Init again, and the SetCupLineState
 * overloads mark whether the center touches a border. A Board copies a segment's midpoint, length
 * and type, and can be rescaled per axis. A Frame turns a rectangle into packed bounds, a center
 * and a size, and CabinetData holds one Frame with a list of Boards.
 */
using OpenCVForUnity.CoreModule;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using OpenCVForUnity.ImgprocModule;
using Rect = OpenCVForUnity.CoreModule.Rect;

namespace VelviTra.CupboardRecognition
{
    /// <summary>
    /// 单面板线段数据类
    /// </summary>
    public class CupLine
    {
        /// <summary>
        /// 线段起点
        /// </summary>
        public Point Str
        {
            get;
            private set;
        }

        /// <summary>
        /// 线段终点
        /// </summary>
        public Point End
        {
            get;
            private set;
        }

        /// <summary>
        /// 线段中心
        /// </summary>
        public Point center
        {
            get;
            private set;
        }

        /// <summary>
        /// 线段长度
        /// </summary>
        public float Length
        {
            get;
            private set;
        }

        /// <summary>
        /// 线段类型
        /// </summary>
        public CupLineType Type
        {
            get;
            private set;
        }

        /// <summary>
        /// 角度
        /// </summary>
        public float Angle
        {
            get;
            private set;
        }

        /// <summary>
        /// 是否贴边
        /// </summary>
        public bool IsBorder
        {
            get;
            private set;
        }

        /// <summary>
        /// 线段数据对象初始化函数
        /// </summary>
        public CupLine()
        {
            // Both endpoints start at the origin, so Init yields a zero-length segment that
            // SetLineType classes as horizontal.
            Str = new Point();
            End = new Point();
            Init();
        }

        /// <summary>
        /// 线段数据对象初始化函数
        /// </summary>
        /// <param name="p1">点一</param>
        /// <param name="p2">点二</param>
        public CupLine(Point p1, Point p2)
        {
            //数据排序
            var deltaX = Math.Abs(p1.x - p2.x);
            var deltaY = Math.Abs(p1.y - p2.y);

            var arr = new List<Point> { p1, p2 };
            // Endpoints are ordered along the dominant axis so Str has the smaller coordinate
            // there; e.g. p1 (30,5) and p2 (10,8) give deltaX 20 > deltaY 3, so Str is (10,8) and
            // End (30,5). Equal deltas fall to the y ordering.
            if (deltaX > deltaY)
            {
                arr = arr.OrderBy(o => o.x).ThenBy(o => o.y).ToList();
            }
            else
            {
                arr = arr.OrderBy(o => o.y).ThenBy(o => o.x).ToList();
            }

            Str = arr[0];
            End = arr[1];

            Init();
        }

        /// <summary>
        /// 线段线性化函数
        /// </summary>
        public void Linearization()
        {
            // 基准线和端点线线性化，因为现实中，物体还原后的线段不会出现的歪歪扭扭的，所以如果出现了偏离中线很近的线段，可以经线性化到中线
            #region  线性化
            var deltaX = Math.Abs(Str.x - End.x);
            var deltaY = Math.Abs(Str.y - End.y);

            // Horizontal segments keep the rounded x of both ends and force End onto Str's rounded
            // y; e.g. Str (10.4,5.6) and End (50.2,7.1) become (10,6) and (50,6).
            if (deltaX > deltaY)//为横向线
            {
                var sx = Math.Round(Str.x);
                var sy = Math.Round(Str.y);
                var ex = Math.Round(End.x);
                var ey = sy;
                Str = new Point(sx, sy);
                End = new Point(ex, ey);
            }
            else//为纵向线
            {
                // Vertical segments instead copy Str's rounded x to End, so the segment becomes
                // exactly upright.
                var sx = Math.Round(Str.x);
                var sy = Math.Round(Str.y);
                var ex = sx;
                var ey = Math.Round(End.y);
                Str = new Point(sx, sy);
                End = new Point(ex, ey);
            }
            #endregion
            // The endpoints changed, so center, length, type and angle must be recomputed.
            Init();
        }

        /// <summary>
        /// 设置描述线段位置属性（是否贴边）
        /// </summary>
        /// <param name="border"></param>
        public void SetCupLineState(Rect border)
        {
            //端点完整性判断
            if (center.x == border.x || center.x == border.x + border.width - 1
                || center.y == border.y || center.y == border.y + border.height - 1)
            {
                // Reached when the center sits on the first or last column or row of border; e.g.
                // x 0 and width 100 match a center.x of 0 or 99. The comparisons are exact, so a
                // center.x of 99.5 does not count.
                IsBorder = true;
                return;
            }

            IsBorder = false;
        }

        /// <summary>
        /// 设置描述线段位置属性（是否贴边）
        /// </summary>
        /// <param name="con"></param>
        public void SetCupLineState(MatOfPoint con)
        {
            //判断是否在柜子上
            var ang = Imgproc.pointPolygonTest(new MatOfPoint2f(con.toArray()), center, true);
            // With distance measuring on, pointPolygonTest returns a signed distance: positive
            // inside the contour, negative outside and zero on it. Only a center lying exactly on
            // the contour marks the line as a border.
            Debug.Log(ang);
            if (ang == 0)
            {
                IsBorder = true;
                return;
            }

            IsBorder = false;
        }

        /// <summary>
        /// Sets the border flag directly, without either geometric test.
        /// </summary>
        public void SetCupLineState(bool isBoard)
        {
            IsBorder = isBoard;
        }

        /// <summary>
        /// 判断线段中心点是否在柜子的矩形之内
        /// </summary>
        /// <param name="rect">矩形</param>
        /// <param name="include_on_line">是否将线段上的点算入内</param>
        /// <returns></returns>
        public bool IsInThisRect(Rect rect, bool include_on_line = true)
        {
            // Both modes test only the center. The inclusive mode accepts the closed range from x
            // to x + width. The exclusive mode requires more than 9 units inside every edge; e.g.
            // for x 0 and width 100 the center x must lie strictly between 9 and 91.
            var startX = rect.x;
            var endX = rect.x + rect.width;
            var startY = rect.y;
            var endY = rect.y + rect.height;

            bool insideX, insideY;
            if (include_on_line)
            {
                insideX = center.x >= startX && center.x <= endX;
                insideY = center.y >= startY && center.y <= endY;
            }
            else
            {
                insideX = center.x > startX + 9 && center.x < endX - 9;
                insideY = center.y > startY + 9 && center.y < endY - 9;
            }
            return insideX && insideY;
        }

        /// <summary>
        /// 线段数据初始化函数
        /// </summary>
        private void Init()
        {
            // Order matters: SetLineType reads Length and SetAngle reads Type, so SetLength must
            // come before SetLineType, and SetLineType before SetAngle.
            SetCenter();
            SetLength();
            SetLineType();
            SetAngle();
        }


        /// <summary>
        /// 设置线段中心点
        /// </summary>
        private void SetCenter()
        {
            // This midpoint is the only point the border and rectangle tests look at.
            center = new Point((Str.x + End.x) / 2, (Str.y + End.y) / 2);
        }

        /// <summary>
        /// 设置线段类型（水平or垂直or倾斜）
        /// </summary>
        private void SetLineType()
        {
            var deltaX = (float)Math.Abs(Str.x - End.x);
            var deltaY = (float)Math.Abs(Str.y - End.y);

            //线长不可能为负值，因此当为0时，将其判定为横线
            if (Length == 0)
            {
                Type = CupLineType.horizontal;
                return;
            }

            // The angle from the x axis in degrees lies between 0 and 90 because both deltas are
            // absolute, and it decides the type. Exactly 45 counts as horizontal; e.g. deltas
            // (10,10) give 45 and horizontal, while (10,11) give about 47.7 and vertical.
            if (Mathf.Atan2(deltaY, deltaX) * 180 / Math.PI <= 45)
            {
                Type = CupLineType.horizontal;//横线
            }
            else
            {
                Type = CupLineType.Vertical;//纵线
            }
        }

        /// <summary>
        /// 设置角度
        /// </summary>
        private void SetAngle()
        {
            switch (Type)
            {
                // Horizontal and vertical lines get fixed degree values, whatever their actual
                // slope.
                case CupLineType.horizontal:
                    Angle = 0;
                    break;

                case CupLineType.Vertical:
                    Angle = 90;
                    break;

                // The oblique case stores the negated Atan2 of the endpoint differences in
                // radians, between -π and π.
                case CupLineType.oblique:
                    // 横坐标之差
                    float X = (float)(Str.x - End.x);
                    // 纵坐标之差
                    float Y = (float)(Str.y - End.y);
                    // 求出反正切（以弧度为单位）
                    Angle = Mathf.Atan2(Y, X);
                    Angle = -Angle;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// 设置长度
        /// </summary>
        private void SetLength()
        {
            // Euclidean distance between the endpoints, computed in single precision through
            // Vector2.
            Length = (new Vector2((float)Str.x, (float)Str.y) - new Vector2((float)End.x, (float)End.y)).magnitude;
        }
    }

    /// <summary>
    /// 柜子数据类
    /// </summary>
    public class CabinetData
    {
        /// <summary>
        /// 框体
        /// </summary>
        public Frame Frame { get; private set; }

        /// <summary>
        /// 所有板子信息
        /// </summary>
        public List<Board> BoardsList { get; private set; }

        /// <summary>
        /// 无参构造
        /// </summary>
        public CabinetData()
        {

        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="frame">框体数据</param>
        /// <param name="boards">板件数据</param>
        public CabinetData(Frame frame, List<Board> boards)
        {
            // Stores the list reference as given, so later changes to the caller's list show up in
            // BoardsList.
            this.Frame = frame;
            BoardsList = boards;
        }

        /// <summary>
        /// 设置框体数据
        /// </summary>
        /// <param name="frame"></param>
        public void SetFrame(Frame frame)
        {
            this.Frame = frame;
        }

        /// <summary>
        /// 设置板件列
        /// </summary>
        /// <param name="boards"></param>
        public void SetBoards(List<Board> boards)
        {
            BoardsList = boards;
        }

        /// <summary>
        /// 设置板件列表
        /// </summary>
        /// <param name="boards"></param>
        public void SetBoards(Board[] boards)
        {
            // The array is copied into a new list, unlike the list overload, which keeps the
            // caller's reference.
            BoardsList = boards.ToList();
        }
    }

    /// <summary>
    /// 框体类
    /// </summary>
    public class Frame
    {
        /// <summary>
        /// 宽高起点xy
        /// </summary>
        public Vector4 Rect { get; private set; }

        /// <summary>
        /// 平面坐标
        /// </summary>
        public Vector2Int Position { get; set; }

        /// <summary>
        /// 宽度
        /// </summary>
        public int Width { get; set; }

        /// <summary>
        /// 高度
        /// </summary>
        public int Height { get; set; }

        /// <summary>
        /// 无参构造
        /// </summary>
        public Frame()
        {
            // Everything starts at zero; Rect can be set only through the Rect constructor because
            // its setter is private.
            Rect = new Vector4();
            Position = new Vector2Int();
            Width = 0;
            Height = 0;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="rect">Rect类型矩形</param>
        public Frame(Rect rect)
        {
            //宽高起点xy
            Rect = new Vector4(rect.x, rect.y, rect.width, rect.height);
            //平面坐标
            Position = new Vector2Int((rect.x + rect.x + rect.width) / 2,
                (rect.y + rect.y + rect.height) / 2);
            // Rect above packs (x, y, width, height) in that order. Position is the center, with
            // integer division truncating; e.g. x 10 and width 5 give (10 + 15) / 2 = 12.
            Width = rect.width;
            Height = rect.height;
        }
    }

    /// <summary>
    /// 板件类
    /// </summary>
    public class Board
    {
        /// <summary>
        /// 在各自坐标系的平面坐标
        /// </summary>
        public Vector2 Position { get; set; }

        /// <summary>
        /// 所在线段的实际长度
        /// </summary>
        public double Length { get; set; }

        /// <summary>
        /// 放置角度
        /// </summary>
        public double Angle { get; set; }

        /// <summary>
        /// 板件类型
        /// </summary>
        public CupLineType Type { get; private set; }

        /// <summary>
        /// 无参构造
        /// </summary>
        public Board()
        {
        }

        /// <summary>
        /// 构建函数
        /// </summary>
        /// <param name="line">板件单线段数据</param>
        public Board(CupLine line)
        {
            // Midpoint of the segment, the same point as the line's center but in float.
            Position = new Vector2((float)(line.Str.x + line.End.x) / 2, (float)(line.Str.y + line.End.y) / 2);
            Length = line.Length;
            // Slope angle in radians from Atan, between -π/2 and π/2. A vertical segment divides
            // by zero in double and yields ±π/2, and a zero-length segment yields NaN.
            Angle = System.Math.Atan((line.Str.y - line.End.y) / (line.Str.x - line.End.x));
            Type = line.Type;
        }

        /// <summary>
        /// 构建函数，根据与基准的倍率，等比缩小
        /// </summary>
        /// <param name="bd">原始比例</param>
        /// <param name="ratio">倍率</param>
        public Board(Board bd, Vector2 ratio)
        {
            // Unity multiplies Vector2 component-wise, so x scales by ratio.x and y by ratio.y.
            Position = bd.Position * ratio;
            Type = bd.Type;
            var tmp_ratio = 0f;
            // Length scales only along the board's own axis, and Angle is set in degrees; e.g. a
            // horizontal board of length 200 with ratio (0.5, 0.25) gets length 100. Any other
            // type leaves tmp_ratio at 0, so Length becomes 0 and Angle keeps its default of 0.
            switch (bd.Type)
            {
                case CupLineType.horizontal:
                    tmp_ratio = ratio.x;
                    Angle = 0;
                    break;

                case CupLineType.Vertical:
                    tmp_ratio = ratio.y;
                    Angle = 90;
                    break;
            }
            Length = bd.Length * tmp_ratio;
        }
    }
}
