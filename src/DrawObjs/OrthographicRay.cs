/*
 * OrthographicRayObj collects shapes used for picking in rays and, keyed by color, shapes to
 * render in the default and highlighted states. Callers fill it through the Add methods, empty it
 * with Clear, and ask CheckRayNew whether a world point hits any ray. OrthographicCtrlObj adds a
 * control point type, click and drag flags, and the list of control types that CheckHide consults.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DrawObjs
{
    public class OrthographicRayObj
    {
        /// <summary>射线组(用来判断射线与哪些线段有交集)</summary>
        public List<OrthographicObjBase> rays { get; protected set; }

        /// <summary>默认状态下的渲染组</summary>
        public Dictionary<DrawColorType, List<OrthographicObjBase>> default_dic { get; protected set; }

        /// <summary>高亮状态下的渲染组</summary>
        public Dictionary<DrawColorType, List<OrthographicObjBase>> choose_dic { get; protected set; }

        public OrthographicRayObj()
        {
            this.rays = new List<OrthographicObjBase>();
            this.default_dic = new Dictionary<DrawColorType, List<OrthographicObjBase>>();
            this.choose_dic = new Dictionary<DrawColorType, List<OrthographicObjBase>>();
        }

        public void AddRay(OrthographicObjBase item)
        {
            // Contains keeps each item at most once in rays; AddDefault and AddChoose below do no
            // such check, so duplicates there are kept.
            if (this.rays.Contains(item)) { return; }
            this.rays.Add(item);
        }

        public void AddDefault(DrawColorType c, OrthographicObjBase item)
        {
            // The first item for a color creates that color's list, and later items append to it.
            if (this.default_dic.ContainsKey(c))
            {
                this.default_dic[c].Add(item);
                return;
            }
            this.default_dic.Add(c, new List<OrthographicObjBase> { item });
        }

        public void AddChoose(DrawColorType c, OrthographicObjBase item)
        {
            if (this.choose_dic.ContainsKey(c))
            {
                this.choose_dic[c].Add(item);
                return;
            }
            this.choose_dic.Add(c, new List<OrthographicObjBase> { item });
        }

        public void Clear()
        {
            // Empties the groups but does not touch the shapes themselves.
            this.rays.Clear();
            this.default_dic.Clear();
            this.choose_dic.Clear();
        }

        public bool CheckRayNew(Vector2 w_point_mm, CameraBase camera)
        {
            // Asks each ray in list order and stops at the first hit; null entries are skipped,
            // and an empty list gives false.
            if (this.rays == null) { return false; }
            for (int j = 0; j < this.rays.Count; j++)
            {
                if (this.rays[j] == null) { continue; }
                if (this.rays[j].CheckRay(w_point_mm, camera)) { return true; }
            }
            return false;
        }
    }

    public class OrthographicCtrlObj : OrthographicRayObj
    {
        public ControlPointType type { get; protected set; }
        public bool b_click { get; protected set; }
        public bool b_drag { get; protected set; }
        public List<ControlPointType> hides_types_on_ctrl_other { get; protected set; }
        
        public OrthographicCtrlObj(ControlPointType type, bool b_click, bool b_drag, List<ControlPointType> hides_types_on_ctrl_other)
        {
            this.type = type;
            this.b_click = b_click;
            this.b_drag = b_drag;
            this.hides_types_on_ctrl_other = hides_types_on_ctrl_other;
            
            // The base constructor has already run and made these collections; these assignments
            // replace them with new empty ones.
            this.rays = new List<OrthographicObjBase>();
            this.default_dic = new Dictionary<DrawColorType, List<OrthographicObjBase>>();
            this.choose_dic = new Dictionary<DrawColorType, List<OrthographicObjBase>>();
        }

        public bool CheckHide(ControlPointType t)
        {
            // A null or empty list never hides; otherwise t hides only when it is listed.
            if (hides_types_on_ctrl_other == null) { return false; }
            if (hides_types_on_ctrl_other.Count == 0) { return false; }
            if (hides_types_on_ctrl_other.Contains(t)) { return true; }
            return false;
        }
    }
}
