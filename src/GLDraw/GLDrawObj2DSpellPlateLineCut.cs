/*
 * Wraps one open cut line of a spell plate for 2D editing: it draws the line plus the handles its
 * shape type exposes, and it passes every edit and query on to the SpellPlateLineCutOpenMng.
 * Drawing reads mng.infoopen.template_line, while the group center and size helpers read
 * mng.infobase.zoom_jgg_path. Node edits rebuild the drawing with InitInfo after the manager
 * changes the line. The edge-bar and light setters instead call mng.InitGT(null) after the change
 * and leave the drawing alone. Each member that calls the manager first checks mng, and returns a
 * neutral value or does nothing when it is null.
 */
using System.Collections.Generic;
using UnityEngine;
using Data.SpellPlate;
using ModelClass;
using Data.Common;

namespace GLDraw
{
    public class GLDrawObj2DSpellPlateLineCut : GLDrawObj2D
    {
        public SpellPlateLineCutOpenMng mng { get; protected set; }

        public CSpellPlateLineCutOpen data { get; protected set; }

        /// <summary>
        /// data is taken from mng.info, but only when mng.infoopen is present. InitInfo runs
        /// regardless, and draws nothing without the manager.
        /// </summary>
        public GLDrawObj2DSpellPlateLineCut(EditorControl2D cam, SpellPlateLineCutOpenMng mng)
        {
            this.cam = cam;
            this.mng = mng;
            if (this.mng != null && this.mng.infoopen != null)
            {
                this.data = this.mng.info.data;
            }
            InitInfo();
        }

        /// <summary>
        /// Pools the zoom_jgg_path points of every object of this type in the list, skipping other
        /// types and any object without a manager, an infobase or points. Returns the center of
        /// those points divided by 1000, or null when nothing was pooled.
        /// </summary>
        public override Vector2? GetObjCenterM2(List<GLDrawObj2D> list)
        {
            if (list == null || list.Count == 0) return null;

            List<Vector2> list_2 = new List<Vector2>();
            for (int i = 0; i < list.Count; i++)
            {
                GLDrawObj2DSpellPlateLineCut temp_obj = list[i] as GLDrawObj2DSpellPlateLineCut;
                if (temp_obj == null || temp_obj.mng == null || temp_obj.mng.infobase == null) continue;
                List<Vector2> temp_obj_list = temp_obj.mng.infobase.zoom_jgg_path;
                if (temp_obj_list == null || temp_obj_list.Count == 0) continue;
                list_2.AddRange(temp_obj_list);
            }

            if (list_2.Count == 0) return null;
            Vector2 ret = GeometryHelper.GetCenter(list_2) / 1000f;
            list_2.Clear();
            list_2 = null;
            return ret;
        }

        /// <summary>
        /// Same pooling as GetObjCenterM2, but returns the extent of the pooled points from
        /// GeometryHelper.GetBoundsSize, also divided by 1000.
        /// </summary>
        public override Vector2? GetObjSizeM2(List<GLDrawObj2D> list)
        {
            if (list == null || list.Count == 0) return null;

            List<Vector2> list_2 = new List<Vector2>();
            for (int i = 0; i < list.Count; i++)
            {
                GLDrawObj2DSpellPlateLineCut temp_obj = list[i] as GLDrawObj2DSpellPlateLineCut;
                if (temp_obj == null || temp_obj.mng == null || temp_obj.mng.infobase == null) continue;
                List<Vector2> temp_obj_list = temp_obj.mng.infobase.zoom_jgg_path;
                if (temp_obj_list == null || temp_obj_list.Count == 0) continue;
                list_2.AddRange(temp_obj_list);
            }

            if (list_2.Count == 0) return null;
            Vector2 ret = GeometryHelper.GetBoundsSize(list_2) / 1000f;
            list_2.Clear();
            list_2 = null;
            return ret;
        }

        /// <summary>
        /// Box selection tests against the manager's cut path, which is null without a manager.
        /// </summary>
        public override List<Vector2> GetKuangXuanBoundPath()
        {
            return GetPaths();
        }

        public override List<object> GetPrtObjs()
        {
            return new List<object> { data };
        }

        public LineOpen GetLineOpen()
        {
            if (mng == null) return null;
            return mng.GetLineOpen();
        }

        public List<Vector2> GetPaths()
        {
            if (mng == null) return null;
            return mng.GetPaths();
        }
        /// <summary>
        /// Clears first, so any early return below leaves nothing drawn. That happens when there is
        /// no manager, no template line, or a path with fewer than two points.
        /// </summary>
        public override void InitInfo()
        {
            Clear();

            if (mng == null || mng.infoopen == null) return;
            LineOpen line = mng.infoopen.template_line;
            if (line == null) return;

            //切割线条
            List<Vector2> path = line.GetPaths();
            if (path.Count < 2) return;
            // The cut line is added with AddPathLine2D, which takes no control type, unlike the
            // handles below.
            AddPathLine2D(path, GLDrawObjColorType.e_color_black255, GLDrawObjColorType.e_color_blue255, 15, 4);

            //控制端点
            int width = 50;
            int radius = 10;
            // Handle size starts at 50, is cut to a quarter of the straight distance between the
            // line's ends, and has a floor of 5. Ends 120 apart give 30, ends 400 apart keep 50,
            // and ends 12 apart give 3, which is raised to 5. The distance is the chord, so a
            // strongly curved line with close ends still gets small handles.
            float line_length = Vector2.Distance(line.start, line.end);
            int d = Mathf.RoundToInt(line_length / 4);
            if (d < width) width = d;
            if (width < 5) width = 5;

            // Only arc, Bezier and sine lines get handles; any other line type shows just the
            // path.
            if (line is LineOpenArc)
            {
                LineOpenArc arc_line = line as LineOpenArc;
                if (arc_line != null)
                {
                    AddlCtrlFillPoint2D(GLDrawObjCtrlType.ctrl_openline_arc_node, arc_line.node, width, radius, GLDrawObjColorType.e_color_green200, GLDrawObjColorType.e_color_255_128_64_255);
                }
            }
            else if (line is LineBezier)
            {
                LineBezier bs_line = line as LineBezier;
                if (bs_line != null)
                {
                    // The polygon start-node1-node2-end is drawn as a thin guide with type e_none,
                    // so it shows the Bezier frame without carrying a drag type of its own.
                    AddCtrlPathLine2D(GLDrawObjCtrlType.e_none, new List<Vector2>() { bs_line.start, bs_line.node1, bs_line.node2, bs_line.end }, GLDrawObjColorType.e_color_green200, null, null, 2);

                    AddlCtrlFillPoint2D(GLDrawObjCtrlType.ctrl_openline_bse_node1, bs_line.node1, width, radius, GLDrawObjColorType.e_color_green200, GLDrawObjColorType.e_color_255_128_64_255);
                    AddlCtrlFillPoint2D(GLDrawObjCtrlType.ctrl_openline_bse_node2, bs_line.node2, width, radius, GLDrawObjColorType.e_color_green200, GLDrawObjColorType.e_color_255_128_64_255);
                }
            }
            else if (line is LineOpenSin)
            {
                LineOpenSin sin_line = line as LineOpenSin;
                if (sin_line != null)
                {
                    AddlCtrlFillPoint2D(GLDrawObjCtrlType.ctrl_openline_sin_node, sin_line.node, width, radius, GLDrawObjColorType.e_color_green200, GLDrawObjColorType.e_color_255_128_64_255);
                }
            }
        }

        /// <summary>
        /// Plain pass-throughs to the manager. Without one, they report 0, none, an empty string,
        /// null or false.
        /// </summary>
        public int GetLineID()
        {
            if (mng == null) return 0;
            return mng.GetLineID();
        }

        public EdgeBarProfileType GetGTType()
        {
            if (mng == null) return EdgeBarProfileType.none;
            return mng.GetGTType();
        }

        public string GetGTString()
        {
            if (mng == null) return "";
            return mng.GetGTString();
        }

        public LightZALREREN GetCustomLight()
        {
            if (mng == null) return null;
            return mng.GetCustomLight();
        }

        public bool CheckHaveCustomLight() 
        {
            if (mng == null) return false;
            return mng.CheckHaveCustomLight();
        }

        /// <summary>
        /// Returns true whenever a manager exists, whatever the change did, and it does not rebuild
        /// the drawing, so the handles stay as they were until InitInfo runs again.
        /// </summary>
        public bool ChangeLineType(EnumLineType i)
        {
            if (mng == null) return false;
            mng.ChangeLineType(i);
            return true;
        }

        /// <summary>
        /// After the manager moves the arc node, InitInfo redraws the line and its handle. The
        /// three methods below do the same for the Bezier nodes and the sine node.
        /// </summary>
        public void ChangeArcLineNode(Vector2 w_point_mm)
        {
            if (mng == null) return;
            mng.ChangeArcLineNode(w_point_mm);
            InitInfo();
        }

        public void ChangeBezierLineNode1(Vector2 w_point_mm)
        {
            if (mng == null) return;
            mng.ChangeBezierLineNode1(w_point_mm);
            InitInfo();
        }

        public void ChangeBezierLineNode2(Vector2 w_point_mm)
        {
            if (mng == null) return;
            mng.ChangeBezierLineNode2(w_point_mm);
            InitInfo();
        }

        public void ChangeSinLineNode(Vector2 w_point_mm)
        {
            if (mng == null) return;
            mng.ChangeSinLineNode(w_point_mm);
            InitInfo();
        }

        /// <summary>
        /// Texture and material changes go straight to the manager, without the InitGT call that
        /// the setters below make.
        /// </summary>
        public bool SetTextureID(long tid)
        {
            if (mng == null) return false;
            return mng.SetGTTextureID(tid);
        }

        public bool SetMaterialName(string mat_name) 
        {
            if (mng == null) return false;
            return mng.SetGTMaterialName(mat_name);
        }

        /// <summary>
        /// Each setter from here on calls mng.InitGT(null) whether or not the change succeeded,
        /// then returns the manager's result.
        /// </summary>
        public bool SetCustomLightColor(Color c)
        {
            if (mng == null) return false;
            bool flag = mng.SetGTCustomLightColor(c);
            mng.InitGT(null);
            return flag;
        }

        public bool SetCustomLightIntensity(int i)
        {
            if (mng == null) return false;
            bool flag = mng.SetCustomLightIntensity(i);
            mng.InitGT(null);
            return flag;
        }

        public bool SetCustomLightRange(int i)
        {
            if (mng == null) return false;
            bool flag = mng.SetGTCustomLightRange(i);
            mng.InitGT(null);
            return flag;
        }

        public bool SetCloseLight()
        {
            if (mng == null) return false;
            bool flag = mng.SetGTCloseLight();
            mng.InitGT(null);
            return flag;
        }

        public bool SetOpenLight()
        {
            if (mng == null) return false;
            bool flag = mng.SetGTOpenLight();
            mng.InitGT(null);
            return flag;
        }

        public bool SetEdgeBarProfileType(EdgeBarProfileType t)
        {
            if (mng == null) return false;
            bool flag = mng.SetGTProfileType(t);
            mng.InitGT(null);
            return flag;
        }

        public bool SetEdgeBarProfileParString(string s)
        {
            if (mng == null) return false;
            bool flag = mng.SetGTProfileParString(s);
            mng.InitGT(null);
            return flag;
        }

        public bool ChangeEdgeBarWidth(int v)
        {
            if (mng == null) return false;
            bool flag = mng.SetGTProfileWidth(v);
            mng.InitGT(null);
            return flag;
        }

        public bool ChangeEdgeBarHight(int v)
        {
            if (mng == null) return false;
            bool flag = mng.SetGTProfileHight(v);
            mng.InitGT(null);
            return flag;
        }
    }
}
