/*
 * Wraps a NewCustomCutLineMng and its CPlaneCustomCutLine data so the 2D editor can draw a cut
 * line with control handles and edit its YinJiao/YangJiao, edge bar and two custom lights. Nearly
 * every method forwards to mng behind a null check that returns a neutral value such as false, 0,
 * null, none or straight. Node edits redraw through InitInfo, light edits rebuild the line mesh
 * through CustomLightUpdate, and line-type, edge-bar and YinJiao/YangJiao edits only forward.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GLDraw
{
    public class GLDrawObj2DPlaneLineCut: GLDrawObj2D
    {
        public NewCustomCutLineMng mng { get; protected set; }
        public Data.House.Client.CPlaneCustomCutLine data { get; protected set; }
        public GLDrawObj2DPlaneLineCut(EditorControl2D cam, NewCustomCutLineMng mng)
        {
            this.cam = cam;
            this.mng = mng;
            if (this.mng != null)
            {
                data = this.mng.GetDataRef<Data.House.Client.CPlaneCustomCutLine>();
            }
            InitInfo();
        }

        /// <summary>
        /// Uses only the list passed in, not this object: it pools the template-line points of
        /// every GLDrawObj2DPlaneLineCut there, skipping other types and entries with no manager,
        /// line or points. The centre is divided by 1000, so (2500, 1200) returns (2.5, 1.2); null
        /// when nothing was collected.
        /// </summary>
        public override Vector2? GetObjCenterM2(List<GLDrawObj2D> list)
        {
            if (list == null || list.Count == 0) return null;
            List<Vector2> ps = new List<Vector2>();
            for(int i=0;i< list.Count;i++)
            {
                var m = list[i] as GLDrawObj2DPlaneLineCut;
                if (m == null || m.mng == null) continue;
                var l = m.mng.GetTemplateLineOpen();
                if (l == null) continue;
                var p = l.GetPaths();
                if (p == null || p.Count == 0) continue;
                ps.AddRange(p);
            }
            if (ps.Count == 0) return null;
            Vector2 t = GeometryHelper.GetCenter(ps) / 1000f;
            ps.Clear();
            ps = null;
            return t;
        }
        /// <summary>
        /// Same pooling as GetObjCenterM2, but returns the bounds size divided by 1000, e.g. points
        /// spanning 3000 by 600 give (3, 0.6).
        /// </summary>
        public override Vector2? GetObjSizeM2(List<GLDrawObj2D> list)
        {
            if (list == null || list.Count == 0) return null;
            List<Vector2> ps = new List<Vector2>();
            for (int i = 0; i < list.Count; i++)
            {
                var m = list[i] as GLDrawObj2DPlaneLineCut;
                if (m == null || m.mng == null) continue;
                var l = m.mng.GetTemplateLineOpen();
                if (l == null) continue;
                var p = l.GetPaths();
                if (p == null || p.Count == 0) continue;
                ps.AddRange(p);
            }
            if (ps.Count == 0) return null;
            Vector2 t = GeometryHelper.GetBoundsSize(ps) / 1000f;
            ps.Clear();
            ps = null;
            return t;
        }

 
        public bool CheckStateYinJiao()  //检查是否还处在阴角
        {
            if(mng == null) return false;
            return mng.CheckYinJiao();
        }
        /// <summary>
        /// Without a manager the size getters here return 0 and the state checks return false, so a
        /// caller cannot tell a missing manager from a zero size.
        /// </summary>
        public int GetYinJiaoHight()
        {
            if (mng == null) return 0;
            return mng.GetYJXHeight();
        }
        public int GetYinJiaoWidth()
        {
            if (mng == null) return 0;
            return mng.GetYJXWidth();
        }
        public bool CheckStateYangJiao()  //检查是否还处在阳角
        {
            if (mng == null) return false;
            return mng.CheckYangJiao();
        }
        public int GetYangJiaoHight()
        {
            if (mng == null) return 0;
            return mng.GetYangJXHeight();
        }
        public int GetYangJiaoWidth()
        {
            if (mng == null) return 0;
            return mng.GetYangJXWidth();
        }
        public EdgeBarProfileType GetGTType()
        {
            if (mng == null) return EdgeBarProfileType.none;
            return mng.GetEdgeBarProfileType();
        }
        public int GetGTHight()
        {
            if (mng == null) return 0;
            return mng.GetEdgeBarTypeHeight();
        }
        public int GetGTWidth()
        {
            if (mng == null) return 0;
            return mng.GetEdgeBarTypeWidth();
        }
        /// <summary>
        /// The outputs are ref so that, without a manager, the caller's values stay untouched;
        /// otherwise each getter receives the matching ConstCfg default_*_L value as its argument.
        /// </summary>
        public void GetLightLDDState(ref bool state,ref Color color,ref int intensity,ref int range)
        {
            if (mng == null) return;
            state = mng.CheckHaveCustomLightLDD();
            color = mng.GetCustomLightLDDColor(ConstCfg.default_color_L);
            intensity = mng.GetCustomLightLDDIntensity(ConstCfg.default_intensity_L);
            range = mng.GetCustomLightLDDRange(ConstCfg.default_range_L);
        }
        /// <summary>
        /// Same as GetLightLDDState for the edge-bar light, passing the default_*_gt values.
        /// </summary>
        public void GetLightGTState(ref bool state, ref Color color, ref int intensity, ref int range)
        {
            if (mng == null) return;
            state = mng.CheckHaveCustomLightEdgeBar();
            color = mng.GetCustomLightEdgeBarColor(ConstCfg.default_color_gt);
            intensity = mng.GetCustomLightEdgeBarIntensity(ConstCfg.default_intensity_gt);
            range = mng.GetCustomLightEdgeBarRange(ConstCfg.default_range_gt);
        }
        public Data.Common.EnumLineType GetLineOpenType()
        {
            if (mng == null) return Data.Common.EnumLineType.straight;
            var l = mng.GetTemplateLineOpen();
            if (l == null) return Data.Common.EnumLineType.straight;
            return l.type;
        }
        /// <summary>
        /// The box-select path comes from the manager's GetCurentLinePath, not from the template
        /// line's GetPaths that InitInfo draws.
        /// </summary>
        public override List<Vector2> GetKuangXuanBoundPath()
        {
            return GetPaths(); //返回全部路径绘制
        }
        public NewPlaneMeshKit GetKit()  //获取父节点的吊顶类型节点
        {
            if(mng==null) return null;
            return mng.FindMngByParents<NewPlaneMeshKit>();
        }
        /// <summary>
        /// A one-item list whose item is null when there was no manager at construction.
        /// </summary>
        public override List<object> GetPrtObjs()
        {
            return new List<object>() { data };
        }
        public LineOpen GetLineOpen()
        {
            if (mng == null) return null;
            return mng.GetTemplateLineOpen();
        }
        public List<Vector2> GetPaths()
        {
            if (mng == null) return null;
            return mng.GetCurentLinePath();
        }

        /// <summary>
        /// Clears first so each call replaces the previous drawing; nothing is drawn without a
        /// manager, a template line, or at least two path points.
        /// </summary>
        public override void InitInfo()
        {
            this.Clear();
            if (mng == null) return;
            var l = mng.GetTemplateLineOpen();
            if (l == null) return;
            var paths = l.GetPaths();
            if (paths.Count < 2) return;
            AddPathLine2D(paths, GLDrawObjColorType.e_color_black255, GLDrawObjColorType.e_color_blue255, 15, 4);
            // Handle length is a quarter of the start-end distance, capped at 50 and at least 5.
            // Example: distance 120 gives 30; 1000 gives 250, capped to 50; 12 gives 3, raised to
            // 5.
            int elength = 50;
            int radius = 10;
            int minlength = Mathf.RoundToInt(Vector2.Distance(l.start, l.end)/4f);
            if (minlength < elength) elength = minlength;
            if (elength<5) elength = 5;
            // Handles depend on the line's concrete type: arc and sin lines get one node handle, a
            // Bezier gets its control polygon start-node1-node2-end plus a handle on each inner
            // node, and any other type gets only the path. Each handle carries a distinct
            // GLDrawObjCtrlType.
            if (l is LineOpenArc)
            {
                var m = l as LineOpenArc;
                if (m != null)
                {
                    AddlCtrlFillPoint2D(GLDrawObjCtrlType.ctrl_openline_arc_node, m.node, elength, radius, GLDrawObjColorType.e_color_green200, GLDrawObjColorType.e_color_255_128_64_255);
                }
            }
            else if (l is LineBezier)
            {
                var m = l as LineBezier;
                if (m != null)
                {
                    AddCtrlPathLine2D(GLDrawObjCtrlType.e_none, new List<Vector2>() { m.start, m.node1, m.node2, m.end }, GLDrawObjColorType.e_color_green200, null, null, 2);
                    AddlCtrlFillPoint2D(GLDrawObjCtrlType.ctrl_openline_bse_node1, m.node1, elength, radius, GLDrawObjColorType.e_color_green200, GLDrawObjColorType.e_color_255_128_64_255);
                    AddlCtrlFillPoint2D(GLDrawObjCtrlType.ctrl_openline_bse_node2, m.node2, elength, radius, GLDrawObjColorType.e_color_green200, GLDrawObjColorType.e_color_255_128_64_255);
                }
            }
            else if (l is LineOpenSin)
            {
                var m = l as LineOpenSin;
                if (m != null)
                {
                    AddlCtrlFillPoint2D(GLDrawObjCtrlType.ctrl_openline_sin_node, m.node, elength, radius, GLDrawObjColorType.e_color_green200, GLDrawObjColorType.e_color_255_128_64_255);
                }
            }
        }

        /// <summary>
        /// Returns true whenever a manager exists, whatever the manager does with the type, and
        /// does not call InitInfo, so the drawing stays as it was until the next redraw.
        /// </summary>
        public bool ChangeLineType(Data.Common.EnumLineType i)
        {
            if (mng == null) return false;
            mng.ChangeLineType(i);
            return true;
        }

        /// <summary>
        /// Each node edit is forwarded and then redrawn at once, so path and handles show the new
        /// node.
        /// </summary>
        public void ChangeArcLineNode(UnityEngine.Vector2 w_point_mm)
        {
            if (mng == null) return;
            mng.ChangeArcLineNode(w_point_mm);
            InitInfo();
        }
        public void ChangeBezierLineNode1(UnityEngine.Vector2 w_point_mm)
        {
            if (mng == null) return;
            mng.ChangeBezierLineNode1(w_point_mm);
            InitInfo();
        }
        public void ChangeBezierLineNode2(UnityEngine.Vector2 w_point_mm)
        {
            if (mng == null) return;
            mng.ChangeBezierLineNode2(w_point_mm);
            InitInfo();
        }
        public void ChangeSinLineNode(UnityEngine.Vector2 w_point_mm)
        {
            if (mng == null) return;
            mng.ChangeSinLineNode(w_point_mm);
            InitInfo();
        }
        /// <summary>
        /// Rebuilds the manager's line mesh after a light change; does nothing without a manager.
        /// </summary>
        private void CustomLightUpdate()
        {
            mng?.InitLineMesh();
        }
        /// <summary>
        /// Enabling sets the light from the ConstCfg default_*_gt values, with the colour turned
        /// into a comma-separated string; disabling calls the parameterless overload. The mesh is
        /// rebuilt either way.
        /// </summary>
        public void SetCustomLightLDD(bool b)
        {
            if (mng == null) return;
            if (b)
            {
                string s = CommFun.CommColor.ColorToString(ConstCfg.default_color_gt, ',');
                int d = ConstCfg.default_intensity_gt;
                int r = ConstCfg.default_range_gt;
                mng.SetCustomLightLDD(s,d,r);
            }
            else
            {
                mng.SetCustomLightLDD();
            }
            CustomLightUpdate();
        }
        /// <summary>
        /// The light setters return false only when there is no manager; otherwise they return true
        /// whatever the manager's result, after rebuilding the mesh.
        /// </summary>
        public bool SetCustomLightLDDColor(Color c)
        {
            if(mng == null) return false;
            mng.SetCustomLightLDDColor(c);
            CustomLightUpdate();
            return true;
        }
        public bool SetCustomLightLDDIntensity(int v)
        {
            if (mng == null) return false;
            mng.SetCustomLightLDDIntensity(v);
            CustomLightUpdate();
            return true;
        }
        public bool SetCustomLightLDDRange(int v)
        {
            if (mng == null) return false;
            mng.SetCustomLightLDDRange(v);
            CustomLightUpdate();
            return true;
        }

        /// <summary>
        /// Same pattern as SetCustomLightLDD, applied to the edge-bar light.
        /// </summary>
        public void SetCustomLightEdgeBar(bool b)
        {
            if (mng == null) return;
            if (b)
            {
                string s = CommFun.CommColor.ColorToString(ConstCfg.default_color_gt, ',');
                int d = ConstCfg.default_intensity_gt;
                int r = ConstCfg.default_range_gt;
                mng.SetCustomLightEdgeBar(s, d, r);
            }
            else
            {
                mng.SetCustomLightEdgeBar();
            }
            CustomLightUpdate();
        }
        public bool SetCustomLightEdgeBarColor(Color c)
        {
            if (mng == null) return false;
            mng.SetCustomLightEdgeBarColor(c);
            CustomLightUpdate();
            return true;
        }
        public bool SetCustomLightEdgeBarIntensity(int v)
        {
            if (mng == null) return false;
            mng.SetCustomLightEdgeBarIntensity(v);
            CustomLightUpdate();
            return true;
        }
        public bool SetCustomLightEdgeBarRange(int v)
        {
            if (mng == null) return false;
            mng.SetCustomLightEdgeBarRange(v);
            CustomLightUpdate();
            return true;
        }

        /// <summary>
        /// Edge-bar changes neither redraw nor rebuild the mesh here; true only means a manager was
        /// present.
        /// </summary>
        public bool ChangeEdgeBarType(EdgeBarProfileType t)
        {
            if (mng == null) return false;
            mng.ChangeEdgeBarType(t);
            return true;
        }
        public bool ChangeEdgeBarWidth(int v)
        {
            if (mng == null) return false;
            mng.ChangeEdgeBarWidth(v);
            return true;
        }
        public bool ChangeEdgeBarHight(int v)
        {
            if (mng == null) return false;
            mng.ChangeEdgeBarHight(v);
            return true;
        }
        /// <summary>
        /// The YinJiao and YangJiao add, delete and resize calls from here on forward through the
        /// null-conditional operator, so they do nothing without a manager and report nothing back.
        /// </summary>
        public void DeleteYinJiao()
        {
            mng?.DeleteYinJiao();
        }
        public void DeleteYangJiao()
        {
            mng?.DeleteYangJiao();
        }
        public void AddYinJiao()
        {
            mng?.AddYinJiao();
        }
        public void AddYangJiao()
        {
            mng?.AddYangJiao();
        }
        public void ChangeYinJiaoWidth(int v)
        {
            mng?.ChangeYinJiaoWidth(v);
        }
        public void ChangeYangJiaoWidth(int v)
        {
            mng?.ChangeYangJiaoWidth(v);
        }
        public void ChangeYinJiaoHeight(int v)
        {
            mng?.ChangeYinJiaoHeight(v);
        }
        public void ChangeYangJiaoHeight(int v)
        {
            mng?.ChangeYangJiaoHeight(v);
        }
    }
}
