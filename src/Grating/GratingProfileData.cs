/*
 * Data classes for a grating profile: three point lists, plus parameter items whose ids point into
 * those lists, all read by Grating.Helper.
 */
using System.Collections.Generic;

namespace Grating
{
    // 原始数据
    public class GratingProfileData
    {
        /// <summary>
        /// start, ps and end become separate polygons in Helper.ToPolygon, but their ids share one
        /// map, so an id must not repeat across the three lists.
        /// </summary>
        public List<GratingProfileDataPoint> start;
        public List<GratingProfileDataPoint> ps;
        public List<GratingProfileDataPoint> end;
        public List<GratingProfileDataItem> pars;


        public GratingProfileData() { }
        public GratingProfileData(List<GratingProfileDataPoint> start, List<GratingProfileDataPoint> ps, List<GratingProfileDataPoint> end, List<GratingProfileDataItem> pars)
        {
            this.start = start;
            this.ps = ps;
            this.end = end;
            this.pars = pars;
        }
    }

    // 形状的点
    public class GratingProfileDataPoint
    {
        public int id;
        public int x;
        public int y;
        /// <summary>
        /// A value of 1 marks a point that Helper.ToPolygon expands into an arc; any other value
        /// keeps it a corner.
        /// </summary>
        public byte t;

        public GratingProfileDataPoint() { }
        public GratingProfileDataPoint(int id, int x, int y, byte t) { this.id = id; this.x = x; this.y = y; this.t = t; }
    }

    // 参数
    public class GratingProfileDataItem
    {
        public string k = "";
        /// <summary>
        /// The measured span runs from (x of point x1_id, y of point y1_id) to (x of point x2_id, y
        /// of point y2_id), so one item can measure a horizontal, vertical or diagonal span.
        /// </summary>
        public int x1_id;
        public int y1_id;
        public int x2_id;
        public int y2_id;

        /// <summary>
        /// Ids moved along x and along y when the item's length is set. An id may repeat, which
        /// moves that point once per occurrence.
        /// </summary>
        public List<int> ids_x;
        public List<int> ids_y;

        public GratingProfileDataItem() { }
        public GratingProfileDataItem(string k, int x1_id, int y1_id, int x2_id, int y2_id, List<int> ids_x, List<int> ids_y)
        {
            this.k = k;
            this.x1_id = x1_id;
            this.y1_id = y1_id;
            this.x2_id = x2_id;
            this.y2_id = y2_id;

            this.ids_x = ids_x;
            this.ids_y = ids_y;
        }
    }
}
