/*
 * Builds the on-screen control handles of a CustomPXLine. Each Add method picks default and chosen
 * colors from b_enable and assembles filled and outlined shapes at depth y. It wraps them in a
 * cleared OrthographicCtrlObj of type t that carries hide_types, then appends that object to the
 * inherited ctrl_objs list, so handles pile up in call order.
 */
using System.Collections.Generic;
using UnityEngine;
namespace DrawObjs
{
    public class CustomPXLine : DrawObj2Dnew
    {
        /// <summary>
        /// Anchor handle: GetAnchorDrawInfo supplies the fill triangles and outline lines for this
        /// position, size and angel. The fill is registered for ray tests, while the outline is
        /// only drawn.
        /// </summary>
        protected void AddAnchor(List<ControlPointType> hide_types,
            Vector2 anchor, int angel, ControlPointType t, bool b_enable, int anchor_size, int y)
        {
            DrawColorType n_color, d_color;
            n_color = DrawColorType.color_icon_choose;
            d_color = DrawColorType.color_green90;
            DrawColorType n_color2, d_color2;
            n_color2 = DrawColorType.color_icon_choose;
            d_color2 = DrawColorType.color_green90;
            // A disabled handle uses the same color in both states, black20 for the fill and
            // black222 for the outline, so choosing it shows no change.
            if (!b_enable)
            {
                n_color = DrawColorType.color_black20;
                d_color = DrawColorType.color_black20;
                n_color2 = DrawColorType.color_black222;
                d_color2 = DrawColorType.color_black222;
            }
            List<Vector2> points = null;
            List<int> ts = null;
            List<List<Vector2>> lines = null;
            GetAnchorDrawInfo(anchor, anchor_size, angel, ref points, ref ts, ref lines);
            var of = new OrthographicFill(points, ts, y);
            var of2 = new OrthographicFillLine(lines, y);
            var ctrl_obj = new DrawObjs.OrthographicCtrlObj(t, true, true, hide_types);
            ctrl_obj.Clear();
            ctrl_obj.AddRay(of);
            ctrl_obj.AddDefault(d_color, of);
            ctrl_obj.AddChoose(n_color, of);
            ctrl_obj.AddDefault(d_color2, of2);
            ctrl_obj.AddChoose(n_color2, of2);

            ctrl_objs.Add(ctrl_obj);
        }
        /// <summary>
        /// Pivot handle of fixed size, made of a ring, an inner disc, a small dot and four ticks.
        /// Only the ring and the disc are hit-tested.
        /// </summary>
        protected void AddPivot(List<ControlPointType> hide_types,
            Vector2 pivot, ControlPointType t, bool b_enable, int y)
        {
            DrawColorType n_color, d_color;
            n_color = DrawColorType.color_icon_choose;
            d_color = DrawColorType.color_green90;
            DrawColorType n_color2, d_color2;
            n_color2 = DrawColorType.color_icon_choose;
            d_color2 = DrawColorType.color_green90;
            if (!b_enable)
            {
                n_color = DrawColorType.color_black20;
                d_color = DrawColorType.color_black20;
                n_color2 = DrawColorType.color_black222;
                d_color2 = DrawColorType.color_black222;
            }
            int num = 12;
            int pivot_radii = 50;
            int hi_radii = 40;
            int mi_radii = 30;
            int lo_radii = 2;
            // ctrl2 is built from radii 50 and 40, and ctrl3 from radius 30, both with 12
            // segments. ctrl4 is a 6-segment shape of radius 2.
            var ctrl2 = DrawObj2Dnew.CreateCircularFill(pivot, pivot_radii, hi_radii, num, y);
            var ctrl3 = DrawObj2Dnew.CreateCircularFill(pivot, mi_radii, num, y);
            var ctrl4 = DrawObj2Dnew.CreateCircularFill(pivot, lo_radii, 6, y);
            // Four ticks of length 25 start at radius 50 on the ±x and ±y axes. For pivot
            // (100,100), the +x tick runs from (150,100) to (175,100).
            var ctrl5 = new DrawObjs.OrthographicFillLine(new List<List<Vector2>>(){
                    new List<Vector2>(){ pivot + new Vector2(pivot_radii,0), pivot + new Vector2(pivot_radii +25,0) },
                    new List<Vector2>(){ pivot - new Vector2(pivot_radii,0), pivot - new Vector2(pivot_radii+25,0) },
                    new List<Vector2>(){ pivot + new Vector2(0,pivot_radii), pivot + new Vector2(0,pivot_radii+25) },
                    new List<Vector2>(){ pivot - new Vector2(0,pivot_radii), pivot - new Vector2(0,pivot_radii+25) },
                }, y);
            var ctrl_obj = new DrawObjs.OrthographicCtrlObj(t, true, true, hide_types);
            ctrl_obj.Clear();
            ctrl_obj.AddDefault(d_color, ctrl2);
            ctrl_obj.AddDefault(d_color, ctrl3);
            ctrl_obj.AddChoose(n_color, ctrl2);
            ctrl_obj.AddChoose(n_color, ctrl3);
            // The dot goes only into the chosen layer, drawn in the outline's default color.
            ctrl_obj.AddChoose(d_color2, ctrl4);
            ctrl_obj.AddDefault(d_color2, ctrl5);
            ctrl_obj.AddChoose(n_color2, ctrl5);
            // The ring and the disc are the ray layers, as the fill is in AddAnchor.
            ctrl_obj.AddRay(ctrl2);
            ctrl_obj.AddRay(ctrl3);
            ctrl_objs.Add(ctrl_obj);
        }
    }
}
