/*
 * Maps 2D points, and lists and nested lists of points, from a template rectangle to a new
 * rectangle, and back again. DoZoom and DoUnZoom are static and scale each axis by a simple span
 * ratio. DoTransform and DoUnTransform use the instance's four integer margins as fixed-size bands
 * at the rectangle edges, so that only the middle part of each axis stretches. Each public
 * overload computes the per-axis ratios once, with GetZoomBL or GetJGGBL, and passes them down
 * through the nested-list overloads to the per-coordinate functions, so every point in one call
 * shares the same ratios. The margins are the only instance state: the mirror and rotate methods
 * reorder them, and GetJGGBL falls back to plain scaling on any axis whose new span cannot hold
 * both of its bands. DoTransformData uses the band transform when it is given an instance and
 * plain scaling when it is given null.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Data.Common
{
    /// <summary>
    /// 类名不解释
    /// </summary>
    public class DJGG
    {
        /// <summary>
        /// The DoTransform and DoUnTransform overloads pass t as template_l2 on the y axis, so it
        /// is the band at the max-y end. GetJGGBL adds t to b to get the y total.
        /// </summary>
        public int t;// 比例校正尺的上边边距
        /// <summary>
        /// On the y axis b is passed first, as template_l1, so it is the band measured up from min
        /// y.
        /// </summary>
        public int b;// 比例校正尺的下边边距
        /// <summary>
        /// On the x axis l is passed as template_l1, the band measured from min x. GetJGGBL adds l
        /// to r to get the x total.
        /// </summary>
        public int l;// 比例校正尺的左边边距
        /// <summary>
        /// r is passed as template_l2 on the x axis, the band that keeps its distance to max x.
        /// </summary>
        public int r;// 比例校正尺的右边边距

        // 构造函数：实例化比例校正尺的上下左右边距
        public DJGG()
        { 
            // With all four margins at zero, GetJGGBL takes band mode whenever the new span is not
            // negative. The middle formula in DoTransform then reduces to new_min + (old -
            // template_min) * bl, which matches plain DoZoom for points inside the range.
            t = 0; b = 0; l = 0; r = 0;
        }

        // 静态方法，用于实例化比例校正尺的上下左右边距
        public static DJGG Create()
        { 
            // Returns a new zero-margin instance on each call, the same as calling the constructor
            // directly.
            return new DJGG();
        }

        // 获取比例尺上边距的方法
        public int GetJGGTop() { return t; }
        // 获取比例尺下边距的方法
        public int GetJGGBottom() { return b; }
        // 获取比例尺左边距的方法
        public int GetJGGLeft() { return l; }
        // 获取比例尺右边距的方法
        public int GetJGGRight() { return r; }

        // 设置比例尺上边距的方法，当传入值与原始值相同时返回false，其他时候返回true
        public bool SetJGGTop(int v) { if (t == v) { return false; } t = v; return true; }
        // 设置比例尺下边距的方法，当传入值与原始值相同时返回false，其他时候返回true
        public bool SetJGGBottom(int v) { if (b == v) { return false; } b = v; return true; }
        // 设置比例尺左边距的方法，当传入值与原始值相同时返回false，其他时候返回true
        public bool SetJGGLeft(int v) { if (l == v) { return false; } l = v; return true; }
        // 设置比例尺右边距的方法，当传入值与原始值相同时返回false，其他时候返回true
        public bool SetJGGRight(int v) { if (r == v) { return false; } r = v; return true; }


        // 镜像X轴
        public void MirrorX()
        { 
            // Only l and r trade values, so the bands at the two x ends swap sizes. Calling this
            // twice restores the original margins.
            int old_l = l;
            int old_r = r;
            l = old_r;
            r = old_l;
            return;
        }

        // 镜像Y轴
        public void MirrorY()
        {
            // Only t and b trade values, which swaps the bands at the two y ends and leaves the x
            // bands unchanged.
            int old_t = t;
            int old_b = b;
            t = old_b;
            b = old_t;
            return;
        }

        // 旋转
        public void Rotate()
        {
            // Every old value is copied first because each field is read after another one has
            // been overwritten. The result is the cycle (t,b,l,r) ← (r,l,t,b). Starting from
            // (1,2,3,4), successive calls give (4,3,1,2), then (2,1,4,3), then (3,4,2,1), then
            // (1,2,3,4). So four calls restore the original, and two calls equal MirrorX followed
            // by MirrorY.
            int old_t = t;
            int old_b = b;
            int old_l = l;
            int old_r = r;
            t = old_r;
            b = old_l;
            l = old_t;
            r = old_b;
        }

        // 放缩之中的 计算X,Y方向的拉伸放缩比例
        private static void GetZoomBL(float template_minx, float template_maxx, float template_miny, float template_maxy,
                                      float new_minx, float new_maxx, float new_miny, float new_maxy,
                                      ref float bl_x, ref float bl_y )
        {
            // Each ratio is the new span divided by the template span on that axis. For example, a
            // template x range of 0..10 mapped to a new range of 0..25 gives bl_x = 2.5. A max
            // below its min gives a negative span and so a negative ratio.
            float template_width = template_maxx - template_minx;
            float template_height = template_maxy - template_miny;

            float new_width = new_maxx - new_minx;
            float new_height = new_maxy - new_miny;

            // A zero template span would divide by zero, so the ratio becomes 1. Inside the range
            // DoZoom then only shifts the coordinate by new_min - template_min.
            if (template_width == 0)
            {
                bl_x = 1;
            }
            else
            {
                bl_x = (float)new_width / (float)template_width;
            }

            if (template_height == 0)
            {
                bl_y = 1;
            }
            else
            {
                bl_y = (float)new_height / (float)template_height;
            }
        }

        // 放缩之中的 坐标等比例拉伸
        private static float DoZoom(float template_target,
                                    float template_min, float template_max,
                                    float new_min, float new_max, 
                                    float bl)
        { 
            // The three branches agree whenever bl is new span / template span, because
            // (template_max - template_min) * bl equals the new span. For example, with template
            // 0..10, new 0..20 and bl 2, x = 15 gives 20 + 5 * 2 = 30, which equals 0 + 15 * 2.
            // The branches give different results only when bl is not that ratio, such as the
            // fallback ratio of 1 used with a zero span.
            if(template_target < template_min)
            {
                return new_min + ((float)template_target - template_min) * bl;
            }
            // Points above the template range are anchored to new_max. Their overshoot is scaled
            // by the same ratio used inside the range.
            if (template_target > template_max)
            {
                return new_max + ((float)template_target - template_max) * bl;
            }

            return new_min + ((float)template_target - template_min) * bl;
        }

        /// <summary>
        /// The x and y coordinates are mapped independently, each with its own range and its own
        /// ratio.
        /// </summary>
        private static Vector2 DoZoom(  Vector2 template_target,
                                        float template_minx, float template_maxx, float template_miny, float template_maxy,
                                        float new_minx, float new_maxx, float new_miny, float new_maxy,
                                        float bl_x, float bl_y )
        {
            float new_x = DoZoom(template_target.x, template_minx, template_maxx, new_minx, new_maxx, bl_x);
            float new_y = DoZoom(template_target.y, template_miny, template_maxy, new_miny, new_maxy, bl_y);
            return new Vector2(new_x, new_y);
        }

        private static List<Vector2> DoZoom(    List<Vector2> template_target,
                                                float template_minx, float template_maxx, float template_miny, float template_maxy,
                                                float new_minx, float new_maxx, float new_miny, float new_maxy,
                                                float bl_x, float bl_y)
        {
            // A null input returns an empty list rather than null, so callers always get a list
            // back. A non-null input produces the same count and order as the input.
            List<Vector2> new_target = new List<Vector2>();
            if (template_target == null)
            {
                return new_target;
            }
            // Each point is mapped through the Vector2 overload above, using ratios already
            // computed by the caller.
            for(int i = 0; i < template_target.Count; ++i)
            {
                new_target.Add(DoZoom(  template_target[i],
                                        template_minx, template_maxx, template_miny, template_maxy,
                                        new_minx, new_maxx, new_miny, new_maxy,
                                        bl_x, bl_y ));
            }

            return new_target;
        }

        private static List<List<Vector2>> DoZoom(  List<List<Vector2>> template_target,
                                                    float template_minx, float template_maxx, float template_miny, float template_maxy,
                                                    float new_minx, float new_maxx, float new_miny, float new_maxy,
                                                    float bl_x, float bl_y )
        {
            // A null inner list becomes an empty list through the overload above, so the outer
            // count and index positions are preserved.
            List<List<Vector2>> new_target = new List<List<Vector2>>();
            if (template_target == null)
            {
                return new_target;
            }
            // Each inner list goes through the single-list overload and is added in order.
            for (int i = 0; i < template_target.Count; ++i)
            {
                new_target.Add(DoZoom(  template_target[i],
                                        template_minx, template_maxx, template_miny, template_maxy,
                                        new_minx, new_maxx, new_miny, new_maxy,
                                        bl_x, bl_y ));
            }

            return new_target;
        }

        private static List<List<List<Vector2>>> DoZoom(List<List<List<Vector2>>> template_target,
                                                       float template_minx, float template_maxx, float template_miny, float template_maxy,
                                                       float new_minx, float new_maxx, float new_miny, float new_maxy,
                                                       float bl_x, float bl_y )
        {
            // This is the same pattern one nesting level deeper: null at any level becomes an
            // empty list, and no element is dropped.
            List<List<List<Vector2>>> new_target = new List<List<List<Vector2>>>();
            if (template_target == null)
            {
                return new_target;
            }
            for (int i = 0; i < template_target.Count; ++i)
            {
                new_target.Add(DoZoom(  template_target[i], 
                                        template_minx, template_maxx, template_miny, template_maxy,
                                        new_minx, new_maxx, new_miny, new_maxy,
                                        bl_x, bl_y ));
            }

            return new_target;
        }

        public static Vector2 DoZoom(   Vector2 template_target,
                                        float template_minx, float template_maxx, float template_miny, float template_maxy,
                                        float new_minx, float new_maxx, float new_miny, float new_maxy)
        {
            // The starting value of 1 is overwritten by GetZoomBL on every path. The ratios are
            // computed once here and then shared by the mapping below.
            float bl_x = 1;
            float bl_y = 1;
            GetZoomBL(template_minx, template_maxx, template_miny, template_maxy,
                        new_minx, new_maxx, new_miny, new_maxy,
                        ref bl_x, ref bl_y);
            return DoZoom(  template_target,
                            template_minx, template_maxx,  template_miny, template_maxy,
                            new_minx, new_maxx, new_miny, new_maxy,
                            bl_x, bl_y);
        }


        public static List<Vector2> DoZoom( List<Vector2> template_target,
                                            float template_minx, float template_maxx, float template_miny, float template_maxy,
                                            float new_minx, float new_maxx, float new_miny, float new_maxy)
        {
            // The ratios are computed once for the whole list, so every point uses the same scale.
            float bl_x = 1;
            float bl_y = 1;
            GetZoomBL(template_minx, template_maxx, template_miny, template_maxy,
                        new_minx, new_maxx, new_miny, new_maxy,
                        ref bl_x, ref bl_y);
            return DoZoom(  template_target,
                            template_minx, template_maxx, template_miny, template_maxy,
                            new_minx, new_maxx, new_miny, new_maxy,
                            bl_x, bl_y );
        }

        public static List<List<Vector2>> DoZoom(   List<List<Vector2>> template_target,
                                                    float template_minx, float template_maxx, float template_miny, float template_maxy,
                                                    float new_minx, float new_maxx, float new_miny, float new_maxy)
        {
            // The same single ratio computation covers every point in every inner list.
            float bl_x = 1;
            float bl_y = 1;
            GetZoomBL(template_minx, template_maxx, template_miny, template_maxy,
                        new_minx, new_maxx, new_miny, new_maxy,
                        ref bl_x, ref bl_y);
            return DoZoom(  template_target,
                            template_minx, template_maxx, template_miny, template_maxy,
                            new_minx, new_maxx, new_miny, new_maxy,
                            bl_x, bl_y);
        }

        public static List<List<List<Vector2>>> DoZoom( List<List<List<Vector2>>> template_target,
                                                        float template_minx, float template_maxx, float template_miny, float template_maxy,
                                                        float new_minx, float new_maxx, float new_miny, float new_maxy)
        {
            // One ratio pair is computed for all three nesting levels of points.
            float bl_x = 1;
            float bl_y = 1;
            GetZoomBL(template_minx, template_maxx, template_miny, template_maxy,
                        new_minx, new_maxx, new_miny, new_maxy,
                        ref bl_x, ref bl_y);
            return DoZoom(  template_target,
                            template_minx, template_maxx, template_miny, template_maxy,
                            new_minx, new_maxx, new_miny, new_maxy,
                            bl_x, bl_y);
        }

        /// <summary>
        /// 放缩之中的 反向坐标等比例拉伸
        /// </summary>
        private static float DoUnZoom(  float new_target,
                                        float template_min, float template_max,
                                        float new_min, float new_max, 
                                        float bl)
        {
            // Points outside the new range keep their overshoot at 1:1 from the nearest template
            // edge and are not divided by bl. With template 0..10 and new 0..20, x = 25 gives 10 +
            // 5 = 15, and x = -4 gives 0 - 4 = -4.
            if (new_target < new_min)
            {
                return template_min + ((float)new_target - new_min);
            }
            // Overshoot above new_max is added unscaled to template_max.
            if (new_target > new_max)
            {
                return template_max + ((float)new_target - new_max);
            }

            // A ratio of zero comes from GetZoomBL when the new span is zero and the template span
            // is not. Dividing by it would fail, so it is treated as 1 and the coordinate is only
            // shifted.
            if (bl == 0)
            {
                return template_min + ((float)new_target - new_min);
            }
            // For in-range points this is the inverse of DoZoom. With template 0..10 and new 0..20
            // (bl 2), x = 8 gives 0 + 8 / 2 = 4, and DoZoom maps 4 back to 8.
            return template_min + ((float)new_target - new_min) / bl;
        }

        private static Vector2 DoUnZoom(Vector2 new_target,
                                        float template_minx, float template_maxx, float template_miny, float template_maxy,
                                        float new_minx, float new_maxx, float new_miny, float new_maxy,
                                        float bl_x, float bl_y)
        {
            // The x and y coordinates are unmapped independently, each with its own ratio.
            float new_x = DoUnZoom(new_target.x, template_minx, template_maxx, new_minx, new_maxx, bl_x);
            float new_y = DoUnZoom(new_target.y, template_miny, template_maxy, new_miny, new_maxy, bl_y);
            return new Vector2(new_x, new_y);
        }

        private static List<Vector2> DoUnZoom(  List<Vector2> new_target,
                                                float template_minx, float template_maxx, float template_miny, float template_maxy,
                                                float new_minx, float new_maxx, float new_miny, float new_maxy,
                                                float bl_x, float bl_y)
        {
            // A null input returns an empty list. Otherwise the result has one point per input
            // point, in the same order.
            List<Vector2> template_target = new List<Vector2>();
            if (new_target == null)
            {
                return template_target;
            }
            for (int i = 0; i < new_target.Count; ++i)
            {
                template_target.Add(DoUnZoom(   new_target[i],
                                                template_minx, template_maxx, template_miny, template_maxy,
                                                new_minx, new_maxx, new_miny, new_maxy,
                                                bl_x, bl_y ));
            }

            return template_target;
        }

        private static List<List<Vector2>> DoUnZoom(    List<List<Vector2>> new_target,
                                                        float template_minx, float template_maxx, float template_miny, float template_maxy,
                                                        float new_minx, float new_maxx, float new_miny, float new_maxy,
                                                        float bl_x, float bl_y)
        {
            // A null inner list comes back empty, so the outer count is preserved.
            List<List<Vector2>> template_target = new List<List<Vector2>>();
            if (new_target == null)
            {
                return template_target;
            }
            for (int i = 0; i < new_target.Count; ++i)
            {
                template_target.Add(DoUnZoom(   new_target[i],
                                                template_minx, template_maxx, template_miny, template_maxy,
                                                new_minx, new_maxx, new_miny, new_maxy,
                                                bl_x, bl_y));
            }

            return template_target;
        }

        private static List<List<List<Vector2>>> DoUnZoom(  List<List<List<Vector2>>> new_target,
                                                            float template_minx, float template_maxx, float template_miny, float template_maxy,
                                                            float new_minx, float new_maxx, float new_miny, float new_maxy,
                                                            float bl_x, float bl_y )
        {
            // Null at any level becomes an empty list, and no entries are dropped.
            List<List<List<Vector2>>> template_target = new List<List<List<Vector2>>>();
            if (new_target == null)
            {
                return template_target;
            }
            for (int i = 0; i < new_target.Count; ++i)
            {
                template_target.Add(DoUnZoom(new_target[i], 
                                            template_minx, template_maxx, template_miny, template_maxy,
                                            new_minx, new_maxx, new_miny, new_maxy,
                                            bl_x, bl_y));
            }

            return template_target;
        }

        public static Vector2 DoUnZoom( Vector2 new_target,
                                        float template_minx, float template_maxx, float template_miny, float template_maxy,
                                        float new_minx, float new_maxx, float new_miny, float new_maxy)
        {
            // The ratios come from the same GetZoomBL call that DoZoom uses, so passing the same
            // two rectangles to both methods makes in-range points round-trip.
            float bl_x = 1;
            float bl_y = 1;
            GetZoomBL(template_minx, template_maxx, template_miny, template_maxy,
                        new_minx, new_maxx, new_miny, new_maxy,
                        ref bl_x, ref bl_y);
            return DoUnZoom(new_target,
                            template_minx, template_maxx, template_miny, template_maxy,
                            new_minx, new_maxx, new_miny, new_maxy,
                            bl_x, bl_y);
        }


        public static List<Vector2> DoUnZoom(   List<Vector2> new_target,
                                                float template_minx, float template_maxx, float template_miny, float template_maxy,
                                                float new_minx, float new_maxx, float new_miny, float new_maxy)
        {
            // The ratios are computed once and shared by every point in the list.
            float bl_x = 1;
            float bl_y = 1;
            GetZoomBL(template_minx, template_maxx, template_miny, template_maxy,
                        new_minx, new_maxx, new_miny, new_maxy,
                        ref bl_x, ref bl_y);
            return DoUnZoom(new_target,
                            template_minx, template_maxx, template_miny, template_maxy,
                            new_minx, new_maxx, new_miny, new_maxy,
                            bl_x, bl_y);
        }

        public static List<List<Vector2>> DoUnZoom( List<List<Vector2>> new_target,
                                                    float template_minx, float template_maxx, float template_miny, float template_maxy,
                                                    float new_minx, float new_maxx, float new_miny, float new_maxy)
        {
            // A single ratio pair covers every inner list.
            float bl_x = 1;
            float bl_y = 1;
            GetZoomBL(template_minx, template_maxx, template_miny, template_maxy,
                        new_minx, new_maxx, new_miny, new_maxy,
                        ref bl_x, ref bl_y);
            return DoUnZoom(new_target,
                            template_minx, template_maxx, template_miny, template_maxy,
                            new_minx, new_maxx, new_miny, new_maxy,
                            bl_x, bl_y);
        }

        public static List<List<List<Vector2>>> DoUnZoom(  List<List<List<Vector2>>> new_target,
                                                           float template_minx, float template_maxx, float template_miny, float template_maxy,
                                                           float new_minx, float new_maxx, float new_miny, float new_maxy)
        {
            // A single ratio pair covers all nesting levels.
            float bl_x = 1;
            float bl_y = 1;
            GetZoomBL(template_minx, template_maxx, template_miny, template_maxy,
                            new_minx, new_maxx, new_miny, new_maxy,
                            ref bl_x, ref bl_y);
            return DoUnZoom(new_target,
                            template_minx, template_maxx, template_miny, template_maxy,
                            new_minx, new_maxx, new_miny, new_maxy,
                            bl_x, bl_y);
        }


        /// <summary>
        /// 计算X和Y方向拉伸比例
        /// </summary>
        private void GetJGGBL(float template_minx, float template_maxx, float template_miny, float template_maxy,
                              float new_minx, float new_maxx, float new_miny, float new_maxy,
                              ref float bl_x, ref float bl_y, ref bool b_zoom_x, ref bool b_zoom_y)
        {
            // For each axis this chooses either plain scaling (flag true, ratio new span /
            // template span) or band mode (flag false, ratio for the middle part only).
            // DoTransform and DoUnTransform read the flags to decide which per-coordinate function
            // to call.
            float template_width = template_maxx - template_minx;
            float template_height = template_maxy - template_miny;

            float new_width = new_maxx - new_minx;
            float new_height = new_maxy - new_miny;

            // If any span is zero, both axes use plain scaling with ratio 1. DoZoom then only
            // translates in-range points, and the divisions below are never reached.
            if (template_width == 0 || template_height == 0 ||
                new_width == 0 || new_height == 0)
            {
                b_zoom_x = true;
                b_zoom_y = true;
                bl_x = 1;
                bl_y = 1;
                return;
            }

            // These are the integer band sizes on each axis, converted to float so they can be
            // compared with the new spans.
            float total_jgg_width = l + r;
            float total_jgg_height = t + b;

            // A new width smaller than both bands together cannot hold them, so the whole axis is
            // scaled plainly. For example, with l = 10, r = 20 and a new width of 25, the ratio is
            // 25 / template width.
            if (new_width < total_jgg_width)
            {
                b_zoom_x = true;
                bl_x = new_width / template_width;
            }
            else
            {
                b_zoom_x = false;
                // The middle ratio is the new middle length over the template middle length. With
                // template 0..100, l = 10, r = 20 and new 0..130, distance1 = 70 and distance2 =
                // 100, so bl_x ≈ 1.4286. A new width exactly equal to l + r gives bl_x = 0, and
                // the middle collapses to a single coordinate.
                float distance1 = template_width - total_jgg_width;
                // When the bands fill or overlap the template width, there is no middle to divide
                // by, and the ratio is set to 1.
                if (distance1 <= 0)
                {
                    bl_x = 1;
                }
                else
                {
                    float distance2 = new_width - total_jgg_width;
                    bl_x = distance2 / distance1;
                }
            }

            // The y axis uses the same rules with t + b, and checks the new height first.
            if (new_height < total_jgg_height)
            {
                b_zoom_y = true;
                bl_y = new_height / template_height;
            }
            else
            {
                b_zoom_y = false;
                // The y middle ratio uses the same formula as x, with the height in place of the
                // width and t + b in place of l + r.
                float distance1 = template_height - total_jgg_height;
                if (distance1 <= 0)
                {
                    bl_y = 1;
                }
                else
                {
                    float distance2 = new_height - total_jgg_height;
                    bl_y = distance2 / distance1;
                }
            }

        }

        // 比例变换之中的 尺子的等比例变换计算
        private static float DoTransform(int template_l1, int template_l2,
                                       float old,  float bl, 
                                       float template_min, float template_max,
                                       float new_min, float new_max)
        {
            // Points below the template range are anchored at new_min, and their distance past the
            // edge is scaled by the middle ratio bl.
            if (old < template_min)
            {
                return new_min - (template_min - old) * bl;
            }
            // Points above the range are anchored at new_max, and their overshoot is likewise
            // scaled by bl.
            if (old > template_max)
            {
                return new_max + (old - template_max) * bl;
            }

            // Inside the low band the distance from min is kept unchanged. Continuing the example
            // (template 0..100, l = 10, r = 20, new 0..130), x = 5 stays at 5. This check comes
            // before the high-band check, so the low band wins when the two bands overlap.
            if (old < (template_min + template_l1))
            {
                return new_min + (old - template_min);
            }
            // Inside the high band the distance to max is kept unchanged. In the same example, x =
            // 90 maps to 130 - 10 = 120.
            if (old > (template_max - template_l2))
            {
                return new_max - (template_max - old);
            }

            // Middle points start after the low band and are stretched by bl. In the example, x =
            // 45 maps to 0 + 10 + 35 * 1.4286 = 60. At x = 80 the middle formula gives 110, the
            // same as the high band's 130 - 20, so the mapping is continuous at the band edges.
            return new_min + (float)template_l1 + (old - (template_min + template_l1)) * bl;
        }

        /// <summary>
        /// This is an instance method because it reads the margin fields. Axes flagged for plain
        /// scaling use the static DoZoom, and the others use the band formula.
        /// </summary>
        private Vector2 DoTransform( Vector2 template_target,
                                        float template_minx, float template_maxx, float template_miny, float template_maxy,
                                        float new_minx, float new_maxx, float new_miny, float new_maxy,
                                        float bl_x, float bl_y,
                                        bool b_zoom_x, bool b_zoom_y )
        {
            float new_x = template_target.x;
            float new_y = template_target.y;
            if (b_zoom_x == true)
            {
                new_x = DoZoom(new_x, template_minx, template_maxx, new_minx, new_maxx, bl_x);
            }
            else
            {
                // On x, l is the band at min x and r is the band at max x.
                new_x = DoTransform(l, r, new_x, bl_x, template_minx, template_maxx, new_minx, new_maxx);
            }

            if (b_zoom_y == true)
            {
                new_y = DoZoom(new_y, template_miny, template_maxy, new_miny, new_maxy, bl_y);
            }
            else
            {
                // On y, b is passed first, so it is measured from min y, while t is measured back
                // from max y.
                new_y = DoTransform(b, t, new_y, bl_y, template_miny, template_maxy, new_miny, new_maxy);
            }
            return new Vector2(new_x, new_y);
        }

        private List<Vector2> DoTransform(  List<Vector2> datatarget,
                                            float data_minx, float data_maxx, float data_miny, float data_maxy,
                                            float new_minx, float new_maxx, float new_miny, float new_maxy,
                                            float bl_x, float bl_y,
                                            bool b_zoom_x, bool b_zoom_y)
        {
            // Unlike the DoZoom lists, a null input here returns null, so callers must check the
            // result for null.
            if (datatarget == null)
            {
                return null;
            }

            // Points are mapped one by one with the shared ratios and flags. The output has the
            // same count and order as the input.
            List<Vector2> new_datatarget = new List<Vector2>();
            for (int i = 0; i < datatarget.Count; ++i)
            {
                new_datatarget.Add(DoTransform( datatarget[i],
                                                data_minx, data_maxx, data_miny, data_maxy,
                                                new_minx, new_maxx, new_miny, new_maxy,
                                                bl_x, bl_y,
                                                b_zoom_x, b_zoom_y));
            }
            return new_datatarget;
        }

        private List<List<Vector2>> DoTransform(List<List<Vector2>> datatarget,
                                                 float data_minx, float data_maxx, float data_miny, float data_maxy,
                                                 float new_minx, float new_maxx, float new_miny, float new_maxy,
                                                 float bl_x, float bl_y,
                                                 bool b_zoom_x, bool b_zoom_y)
        {
            if (datatarget == null)
            {
                return null;
            }

            List<List<Vector2>> new_datatarget = new List<List<Vector2>>();
            for (int i = 0; i < datatarget.Count; ++i)
            {
                // Null inner lists are skipped rather than kept, so the output can be shorter than
                // the input and the later indexes shift down.
                if (datatarget[i] == null)
                {
                    continue;
                }
                new_datatarget.Add(DoTransform( datatarget[i],
                                                data_minx, data_maxx, data_miny, data_maxy,
                                                new_minx, new_maxx, new_miny, new_maxy,
                                                bl_x, bl_y,
                                                b_zoom_x, b_zoom_y
                                                ));
            }
            return new_datatarget;
        }

        private List<List<List<Vector2>>> DoTransform(  List<List<List<Vector2>>> datatarget,
                                                        float data_minx, float data_maxx, float data_miny, float data_maxy,
                                                        float new_minx, float new_maxx, float new_miny, float new_maxy,
                                                        float bl_x, float bl_y, 
                                                        bool b_zoom_x, bool b_zoom_y)
        {
            if (datatarget == null)
            {
                return null;
            }

            List< List<List<Vector2>>> new_datatarget = new List<List<List<Vector2>>>();
            for (int i = 0; i < datatarget.Count; ++i)
            {
                // Null second-level lists are also skipped here. Null entries deeper down are
                // handled by the overload above.
                if (datatarget[i] == null )
                {
                    continue;
                }
                new_datatarget.Add(DoTransform( datatarget[i], 
                                                data_minx, data_maxx, data_miny, data_maxy,
                                                new_minx, new_maxx, new_miny, new_maxy,
                                                bl_x, bl_y,
                                                b_zoom_x, b_zoom_y));
            }
            return new_datatarget;
        }

        public Vector2 DoTransform(Vector2 template_target,
                                    float template_minx, float template_maxx, float template_miny, float template_maxy,
                                    float new_minx, float new_maxx, float new_miny, float new_maxy)
        {
            // The starting values are overwritten on every path of GetJGGBL. Both the ratios and
            // the flags are computed once per call, from the margins as they are at that moment.
            float bl_x = 1;
            float bl_y = 1;
            bool b_zoom_x = false;
            bool b_zoom_y = false;

            GetJGGBL(template_minx, template_maxx, template_miny, template_maxy,
                     new_minx, new_maxx, new_miny, new_maxy,
                     ref bl_x, ref bl_y, ref b_zoom_x, ref b_zoom_y);

            return DoTransform(template_target,
                                template_minx, template_maxx, template_miny, template_maxy,
                                new_minx, new_maxx, new_miny, new_maxy,
                                bl_x, bl_y,
                                b_zoom_x, b_zoom_y);
        }

        public List<Vector2> DoTransform(List<Vector2> template_target,
                                            float template_minx, float template_maxx, float template_miny, float template_maxy,
                                            float new_minx, float new_maxx, float new_miny, float new_maxy)
        {
            // A single GetJGGBL call decides, for the whole list, which axes use the bands.
            float bl_x = 1;
            float bl_y = 1;
            bool b_zoom_x = false;
            bool b_zoom_y = false;

            GetJGGBL(template_minx, template_maxx, template_miny, template_maxy,
                     new_minx, new_maxx, new_miny, new_maxy,
                     ref bl_x, ref bl_y, ref b_zoom_x, ref b_zoom_y);

            return DoTransform(template_target,
                                template_minx, template_maxx, template_miny, template_maxy,
                                new_minx, new_maxx, new_miny, new_maxy,
                                bl_x, bl_y,
                                b_zoom_x, b_zoom_y);
        }

        public List<List<Vector2>> DoTransform(  List<List<Vector2>> template_target,
                                                    float template_minx, float template_maxx, float template_miny, float template_maxy,
                                                    float new_minx, float new_maxx, float new_miny, float new_maxy)
        {
            // All inner lists share one ratio-and-flag computation.
            float bl_x = 1;
            float bl_y = 1;
            bool b_zoom_x = false;
            bool b_zoom_y = false;

            GetJGGBL(template_minx, template_maxx, template_miny, template_maxy,
                     new_minx, new_maxx, new_miny, new_maxy,
                     ref bl_x, ref bl_y, ref b_zoom_x, ref b_zoom_y);

            return DoTransform(template_target,
                                template_minx, template_maxx, template_miny, template_maxy,
                                new_minx, new_maxx, new_miny, new_maxy,
                                bl_x, bl_y,
                                b_zoom_x, b_zoom_y);
        }

        public List<List<List<Vector2>>> DoTransform(List<List<List<Vector2>>> template_target,
                                                        float template_minx, float template_maxx, float template_miny, float template_maxy,
                                                        float new_minx, float new_maxx, float new_miny, float new_maxy)
        {
            // All three nesting levels share one ratio-and-flag computation.
            float bl_x = 1;
            float bl_y = 1;
            bool b_zoom_x = false;
            bool b_zoom_y = false;

            GetJGGBL(template_minx, template_maxx, template_miny, template_maxy,
                     new_minx, new_maxx, new_miny, new_maxy,
                     ref bl_x, ref bl_y, ref b_zoom_x, ref b_zoom_y);

            return DoTransform(template_target,
                                template_minx, template_maxx, template_miny, template_maxy,
                                new_minx, new_maxx, new_miny, new_maxy,
                                bl_x, bl_y,
                                b_zoom_x, b_zoom_y);
        }

        // 反比例变换之中的 尺子的等比例反变换计算
        private static float DoUnTransform(int template_l1, int template_l2,
                                       float new_target, float bl,
                                       float template_min, float template_max,
                                       float new_min, float new_max)
        {
            // Overshoot outside the new range is carried back 1:1 from the nearest template edge
            // and is not divided by bl.
            if (new_target < new_min)
            {
                return template_min - (new_min - new_target);
            }
            if (new_target > new_max)
            {
                return template_max + ((float)new_target - new_max);
            }

            // The band sizes are the same in both spaces, so the low band in new space ends at
            // new_min + template_l1. A point there keeps its offset from the min edge.
            if (new_target < (new_min + template_l1))
            {
                return template_min + ((float)new_target - (new_min));
            }
            // A point in the high band keeps its distance to max. Using the earlier example, x =
            // 120 maps back to 100 - 10 = 90.
            if (new_target > (new_max - template_l2))
            {
                return template_max - (new_max - new_target);
            }

            // A zero ratio occurs when the new span equals exactly the two bands. It is treated as
            // 1, so the middle is only shifted instead of divided by zero.
            if (bl == 0)
            {
                return template_min + (float)template_l1 + (new_target - (new_min + template_l1));
            }

            // This inverts the middle formula of DoTransform. With l = 10 and bl ≈ 1.4286, x = 60
            // gives 0 + 10 + 50 / 1.4286 = 45, which DoTransform maps back to 60.
            return template_min + (float)template_l1 + (new_target - (new_min + template_l1)) / bl;
        }

        private Vector2 DoUnTransform(  Vector2 new_target,
                                        float template_minx, float template_maxx, float template_miny, float template_maxy,
                                        float new_minx, float new_maxx, float new_miny, float new_maxy,
                                        float bl_x, float bl_y,
                                        bool b_zoom_x, bool b_zoom_y)
        {
            // The same flags that GetJGGBL produced choose, per axis, between DoUnZoom and the
            // band inverse.
            float new_x = (float)new_target.x;
            float new_y = (float)new_target.y;
            if (b_zoom_x == true)
            {
                new_x = DoUnZoom(new_x, template_minx, template_maxx, new_minx, new_maxx, bl_x);
            }
            else
            {
                // The band order l, r on x matches the forward mapping, and the order b, t on y
                // below matches it too, so forward and inverse treat the same edges alike.
                new_x = DoUnTransform(l, r, new_x, bl_x, template_minx, template_maxx, new_minx, new_maxx);
            }

            if (b_zoom_y == true)
            {
                new_y = DoUnZoom(new_y, template_miny, template_maxy, new_miny, new_maxy, bl_y);
            }
            else
            {
                new_y = DoUnTransform(b, t, new_y, bl_y, template_miny, template_maxy, new_miny, new_maxy);
            }
            return new Vector2(new_x, new_y);
        }

        private List<Vector2> DoUnTransform(List<Vector2> datatarget,
                                            float data_minx, float data_maxx, float data_miny, float data_maxy,
                                            float new_minx, float new_maxx, float new_miny, float new_maxy,
                                            float bl_x, float bl_y,
                                            bool b_zoom_x, bool b_zoom_y)
        {
            // A null input returns null, the same as in the forward list overloads.
            if (datatarget == null)
            {
                return null;
            }

            List<Vector2> new_datatarget = new List<Vector2>();
            for (int i = 0; i < datatarget.Count; ++i)
            {
                new_datatarget.Add(DoUnTransform(datatarget[i],
                                                data_minx, data_maxx, data_miny, data_maxy,
                                                new_minx, new_maxx, new_miny, new_maxy,
                                                bl_x, bl_y,
                                                b_zoom_x, b_zoom_y));
            }
            return new_datatarget;
        }

        private List<List<Vector2>> DoUnTransform(List<List<Vector2>> datatarget,
                                                 float data_minx, float data_maxx, float data_miny, float data_maxy,
                                                 float new_minx, float new_maxx, float new_miny, float new_maxy,
                                                 float bl_x, float bl_y,
                                                 bool b_zoom_x, bool b_zoom_y)
        {
            if (datatarget == null)
            {
                return null;
            }

            List<List<Vector2>> new_datatarget = new List<List<Vector2>>();
            for (int i = 0; i < datatarget.Count; ++i)
            {
                // Null inner lists are dropped, so the output indexes may not line up with the
                // input.
                if (datatarget[i] == null)
                {
                    continue;
                }
                new_datatarget.Add(DoUnTransform(datatarget[i],
                                                data_minx, data_maxx, data_miny, data_maxy,
                                                new_minx, new_maxx, new_miny, new_maxy,
                                                bl_x, bl_y,
                                                b_zoom_x, b_zoom_y
                                                ));
            }
            return new_datatarget;
        }

        private List<List<List<Vector2>>> DoUnTransform(List<List<List<Vector2>>> datatarget,
                                                        float data_minx, float data_maxx, float data_miny, float data_maxy,
                                                        float new_minx, float new_maxx, float new_miny, float new_maxy,
                                                        float bl_x, float bl_y,
                                                        bool b_zoom_x, bool b_zoom_y)
        {
            if (datatarget == null)
            {
                return null;
            }

            List<List<List<Vector2>>> new_datatarget = new List<List<List<Vector2>>>();
            for (int i = 0; i < datatarget.Count; ++i)
            {
                // Null second-level lists are skipped in the same way.
                if (datatarget[i] == null)
                {
                    continue;
                }
                new_datatarget.Add(DoUnTransform(datatarget[i],
                                                data_minx, data_maxx, data_miny, data_maxy,
                                                new_minx, new_maxx, new_miny, new_maxy,
                                                bl_x, bl_y,
                                                b_zoom_x, b_zoom_y));
            }
            return new_datatarget;
        }

        public Vector2 DoUnTransform(Vector2 template_target,
                                    float template_minx, float template_maxx, float template_miny, float template_maxy,
                                    float new_minx, float new_maxx, float new_miny, float new_maxy)
        {
            // The argument holds points in the new rectangle. The ratios come from the same two
            // rectangles and the same margins as DoTransform, so the margins must not change
            // between a forward call and its inverse.
            float bl_x = 1;
            float bl_y = 1;
            bool b_zoom_x = false;
            bool b_zoom_y = false;

            GetJGGBL(template_minx, template_maxx, template_miny, template_maxy,
                     new_minx, new_maxx, new_miny, new_maxy,
                     ref bl_x, ref bl_y, ref b_zoom_x, ref b_zoom_y);

            return DoUnTransform(template_target,
                                template_minx, template_maxx, template_miny, template_maxy,
                                new_minx, new_maxx, new_miny, new_maxy,
                                bl_x, bl_y,
                                b_zoom_x, b_zoom_y);
        }

        public List<Vector2> DoUnTransform(List<Vector2> template_target,
                                            float template_minx, float template_maxx, float template_miny, float template_maxy,
                                            float new_minx, float new_maxx, float new_miny, float new_maxy)
        {
            // One GetJGGBL call sets the ratios and flags for every point in the list.
            float bl_x = 1;
            float bl_y = 1;
            bool b_zoom_x = false;
            bool b_zoom_y = false;

            GetJGGBL(template_minx, template_maxx, template_miny, template_maxy,
                     new_minx, new_maxx, new_miny, new_maxy,
                     ref bl_x, ref bl_y, ref b_zoom_x, ref b_zoom_y);

            return DoUnTransform(template_target,
                                template_minx, template_maxx, template_miny, template_maxy,
                                new_minx, new_maxx, new_miny, new_maxy,
                                bl_x, bl_y,
                                b_zoom_x, b_zoom_y);
        }

        public List<List<Vector2>> DoUnTransform(List<List<Vector2>> template_target,
                                                    float template_minx, float template_maxx, float template_miny, float template_maxy,
                                                    float new_minx, float new_maxx, float new_miny, float new_maxy)
        {
            // All inner lists share a single ratio-and-flag computation.
            float bl_x = 1;
            float bl_y = 1;
            bool b_zoom_x = false;
            bool b_zoom_y = false;

            GetJGGBL(template_minx, template_maxx, template_miny, template_maxy,
                     new_minx, new_maxx, new_miny, new_maxy,
                     ref bl_x, ref bl_y, ref b_zoom_x, ref b_zoom_y);

            return DoUnTransform(template_target,
                                template_minx, template_maxx, template_miny, template_maxy,
                                new_minx, new_maxx, new_miny, new_maxy,
                                bl_x, bl_y,
                                b_zoom_x, b_zoom_y);
        }

        public List<List<List<Vector2>>> DoUnTransform(List<List<List<Vector2>>> template_target,
                                                        float template_minx, float template_maxx, float template_miny, float template_maxy,
                                                        float new_minx, float new_maxx, float new_miny, float new_maxy)
        {
            // All nesting levels share a single ratio-and-flag computation.
            float bl_x = 1;
            float bl_y = 1;
            bool b_zoom_x = false;
            bool b_zoom_y = false;

            GetJGGBL(template_minx, template_maxx, template_miny, template_maxy,
                     new_minx, new_maxx, new_miny, new_maxy,
                     ref bl_x, ref bl_y, ref b_zoom_x, ref b_zoom_y);

            return DoUnTransform(template_target,
                                template_minx, template_maxx, template_miny, template_maxy,
                                new_minx, new_maxx, new_miny, new_maxy,
                                bl_x, bl_y,
                                b_zoom_x, b_zoom_y);
        }


        // 特殊的变换特征坐标列表的方法
        private static void SplitTemplateList(int template_l1, int template_l2,
                                                List<Vector2> template_target,
                                                float template_min, float template_max, 
                                                float last_of, int index ) 
        {
            // The caller's list is changed in place. A null list, or one with fewer than two
            // points, has no segment to split, so the method returns at once.
            if (template_target == null || template_target.Count < 2)
            {
                return;
            }

            // These are the two cut positions on the chosen axis: the end of the low band and the
            // start of the high band.
            List<float> list_split_tag = new List<float>();
            list_split_tag.Add(template_min + template_l1);
            list_split_tag.Add(template_max - template_l2);

            for (int i =0; i < list_split_tag.Count; ++i)
            {
                // Each cut is handled in its own pass, so a point inserted for the first cut is
                // already in the list when the second cut is scanned.
                float split_tag = list_split_tag[i];

                // 对 template_target 中的每条线段，
                for (int t1 = 0; t1 < template_target.Count - last_of; ++t1)
                {
                    // Each segment runs from point t1 to the next point, and the modulo wraps the
                    // last point to the first. The loop bound Count - last_of is re-read on every
                    // iteration, so inserted points extend the walk. With last_of at 0 the closing
                    // segment from the last point back to the first is visited, and with 1 it is
                    // not.
                    Vector3 v1 = template_target[t1];
                    Vector3 v2 = template_target[(t1 + 1) % (template_target.Count)];

                    // The index argument selects the coordinate through the Vector3 indexer, 0 for
                    // x and 1 for y. Rounding to int makes coordinates that are nearly equal
                    // compare as equal.
                    int v1_x = Mathf.RoundToInt(v1[index]);
                    int v2_x = Mathf.RoundToInt(v2[index]);

                    // Both ends round to the same coordinate, so the segment cannot cross a cut
                    // strictly between them.
                    if (v1_x == v2_x)
                    {
                        continue;
                    }
                    
                    // The ends are ordered so that v1 has the lower coordinate. The insertion
                    // position below still depends only on t1, not on this swap.
                    if (v1_x > v2_x)
                    {
                        // 当前点需要永远在下一个点的左侧
                        Vector3 temp = v1; v1 = v2; v2 = temp;
                        int temp_x = v1_x; v1_x = v2_x; v2_x = temp_x;
                    }
                    
                    // 如果当前线段的两个点位于左尺边的两侧，则需要将线段一分为二 ，即 插入一个分割点
                    if (v1_x < split_tag && v2_x > split_tag)
                    {
                        // d = distance1 / distance2  d越小越接近v1,d越大越趋近v2
                        float distance1 = split_tag - v1_x;
                        // The new point is placed along the segment from v1, at distance1 over the
                        // full segment length. For example, with v1 = (0,0), v2 = (10,0) and a cut
                        // at 4, the fraction is 4 / 10 and P = (4,0).
                        Vector2 distance2 = v2 - v1;
                        float distance = Vector2.Distance(v1, v2);
                        Vector2 P = (Vector2)v1 + distance2 * (distance1 / distance);
                        int P_x = Mathf.RoundToInt(P.x);

                        // A point that rounds onto either endpoint would duplicate that vertex's
                        // coordinate, so the segment is left unsplit.
                        if (P_x == v1_x || P_x == v2_x)
                        {
                            // 插入的点需要和v1v2都不冲突才行
                            continue;
                        }
                        
                        // The point goes between t1 and its successor. When the segment wraps from
                        // the last point to the first, (t1 + 1) % Count is 0, so the point is
                        // inserted at the front of the list.
                        template_target.Insert((t1 + 1) % (template_target.Count), P);
                    }
                }
            }

            list_split_tag.Clear();
        }

        public void SplitTemplatePolygon(List<Vector2> template_target,
                                            float template_minx, float template_maxx, float template_miny, float template_maxy )
        {
        }

        public void SplitTemplatePath(List<Vector2> template_target,
                                        float template_minx, float template_maxx, float template_miny, float template_maxy )
        {
        }


        public static Vector2 DoTransformData(DJGG jgg,
                                              Vector2 template_target,
                                              float template_minx, float template_maxx, float template_miny, float template_maxy,
                                              float new_minx, float new_maxx, float new_miny, float new_maxy)
        {
            // With an instance, the band-aware transform is used with that instance's margins.
            if (jgg != null)
            {
                return jgg.DoTransform(template_target,
                                        template_minx, template_maxx, template_miny, template_maxy,
                                        new_minx, new_maxx, new_miny, new_maxy);
            }
            else
            {
                // With null, plain per-axis scaling is used. Inside the range this gives the same
                // result as an instance whose margins are all zero.
                return DJGG.DoZoom(template_target,
                                    template_minx, template_maxx, template_miny, template_maxy,
                                    new_minx, new_maxx, new_miny, new_maxy);
            }
        }
    }
}
