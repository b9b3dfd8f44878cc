/*
 * Three plain data holders with public integer fields, empty constructors and no logic: an area
 * spanning sx..ex by sy..ey, a horizontal line at y spanning sx..ex, and a vertical line at x
 * spanning sy..ey, each with extra integer margins and offsets.
 */
using Data.House.Client;
using UnityEngine;

namespace Data.Common
{
    //吸附区域
    public class DAnchorArea
    {
        public int sx;
        public int ex;
        public int sy;
        public int ey;
        public int left;
        public int rifht;
        public int up;
        public int down;
        public DAnchorArea()
        {

        }
    }

    //水平吸附线
    public class DAnchorLineH
    {// 水平线
        public int sx;
        public int ex;
        public int y;
        public int left;
        public int rifht;
        public int dy;

        public DAnchorLineH()
        {

        }
    }

    //垂直吸附线
    public class DAnchorLineV
    {// 竖直线
        public int x;
        public int sy;
        public int ey;
        public int up;
        public int down;
        public int dx;

        public DAnchorLineV()
        {

        }

    }
}
