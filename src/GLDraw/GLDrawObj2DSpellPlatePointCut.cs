/*
 * Draws the editor marker for one chamfer corner of a spell plate in the 2D view and forwards
 * chamfer edits to that corner's SpellPlatePointCutInfo. InitInfo rebuilds the whole drawing from
 * info each time: it clears the shapes and sizes the marker from the shortest template line in
 * move_dic. It then draws two concentric circles, coloured by whether the point can move, and adds
 * control points for the active chamfer kind. The int-valued Change methods only forward to info
 * and return its result. The Vector2 overloads turn a pointer position in mm into a distance from
 * the corner, apply it, then call info.Init() and InitInfo, so the markers are redrawn after info
 * has refreshed.
 */
using Data.Common;
using System.Collections.Generic;
using UnityEngine;

namespace GLDraw
{
    public class GLDrawObj2DSpellPlatePointCut : GLDrawObj2D
    {
        public SpellPlatePointCutInfo info { get; protected set; }
        public GLDrawObj2DSpellPlatePointCut(EditorControl2D cam, SpellPlatePointCutInfo info)
        {
            // The base fields must be set before InitInfo, because drawing reads both cam and
            // info.
            this.cam = cam;
            this.info = info;

            InitInfo();
        }
        public override bool CheckCanMove()
        {
            if (info == null)
            {
                return false;
            }
            return info.b_can_move;
        }
        public override List<object> GetPrtObjs()
        {
            List<object> ls = new List<object>();
            // A null move_dic returns an empty list without the key_point fallback below.
            if (info == null || info.move_dic == null)
                return ls;
            foreach (var vv in info.move_dic)
            {
                if (vv.Key != null)
                    ls.Add(vv.Key.data);
            }
            // The corner's key_point is used only when no move_dic entry has a non-null key.
            if (ls.Count == 0)
                ls.Add(info.key_point);
            return ls;
        }
        public override void InitInfo()
        {
            // Clearing first means every call rebuilds the markers from scratch, so repeated calls
            // after edits do not stack old shapes.
            Clear();
            if (info == null || info.move_dic == null)
                return;
            // bl_r is the outer marker radius, capped at 50 and lowered to half the length of the
            // shortest template line. bl_half is passed unchanged to every marker call.
            int bl_r = 50;
            int bl_half = 10;
            foreach (var vv in info.move_dic)
            {
                SpellPlateLineCutOpenInfo _info = vv.Key;
                if (_info != null && _info.template_line != null)
                {
                    // Half the line length keeps the marker inside its own line. For lines of
                    // length 60 and 300 the halves are 30 and 150, so bl_r drops from 50 to 30.
                    float _d = Vector2.Distance(_info.template_line.start, _info.template_line.end)
                        / 2f;
                    if (_d < bl_r)
                    {
                        bl_r = Mathf.RoundToInt(_d);
                    }
                }
            }
            // Very short lines would give a marker too small to use, so the radius has a floor. A
            // line of length 12 gives 6, which is raised to 10.
            if (bl_r < 10)
            {
                bl_r = 10;
            }
            // The inner radius is 60% of the outer radius, so 30 gives 18 and 10 gives 6.
            // Mathf.RoundToInt rounds halves to even.
            int bl_in_r = Mathf.RoundToInt(bl_r * 0.6f);
            // Movable points use the blue colour pair and fixed points the black pair. Both cases
            // draw an outer ring between bl_r and bl_in_r plus a filled inner disc.
            if (info.b_can_move)
            {
                AddlFill2DPointCircular(
                  info.point, bl_r, bl_in_r, bl_half,
                  GLDrawObjColorType.e_color_blue200, GLDrawObjColorType.e_color_255_128_64_255);
                AddlFill2DPointCircular(
                  info.point, bl_in_r, bl_half,
                  GLDrawObjColorType.e_color_blue100, GLDrawObjColorType.e_color_255_128_64_100);
            }
            else
            {
                AddlFill2DPointCircular(
                  info.point, bl_r, bl_in_r, bl_half,
                  GLDrawObjColorType.e_color_black100, GLDrawObjColorType.e_color_255_128_64_255);
                AddlFill2DPointCircular(
                  info.point, bl_in_r, bl_half,
                  GLDrawObjColorType.e_color_black20, GLDrawObjColorType.e_color_255_128_64_100);
            }
            // Only one chamfer kind is handled. If info.cham is not the type the check reports,
            // the cast yields null and no control point is added.
            if (info.ICheckIsArc())
            {
                ChamferingArc cham = info.cham as ChamferingArc;
                if (cham != null)
                {
                    // Arc chamfers get one control at cham.jq_prve, sized like the inner disc.
                    AddlCtrlFillPoint2D(
                      GLDrawObjCtrlType.ctrl_cham_arc_r, cham.jq_prve,
                      bl_in_r, bl_half,
                      GLDrawObjColorType.e_color_green100, GLDrawObjColorType.e_color_255_128_64_255);
                    return;
                }
            }
            else if (info.ICheckIsUnArc())
            {
                ChamferingArcUn cham = info.cham as ChamferingArcUn;
                if (cham != null)
                {
                    AddlCtrlFillPoint2D(
                      GLDrawObjCtrlType.ctrl_cham_un_arc_r, cham.jq_prve,
                      bl_in_r, bl_half,
                      GLDrawObjColorType.e_color_green100, GLDrawObjColorType.e_color_255_128_64_255);
                    return;
                }
            }
            else if (info.ICheckIsCut())
            {
                ChamferingCut cham = info.cham as ChamferingCut;
                if (cham != null)
                {
                    // Cut and orthogonal chamfers get two controls, for the positive and negative
                    // sides. They use different colours so the two handles can be told apart.
                    AddlCtrlFillPoint2D(
                       GLDrawObjCtrlType.ctrl_cham_cut_pl, cham.point_p,
                      bl_in_r, bl_half,
                      GLDrawObjColorType.e_color_green100, GLDrawObjColorType.e_color_255_128_64_255);
                    AddlCtrlFillPoint2D(
                       GLDrawObjCtrlType.ctrl_cham_cut_nl, cham.point_n,
                      bl_in_r, bl_half,
                      GLDrawObjColorType.e_color_blue100, GLDrawObjColorType.e_color_255_128_64_255);
                    return;
                }
            }
            else if (info.ICheckIsOrthogonal())
            {
                ChamferingOrthogonal cham = info.cham as ChamferingOrthogonal;
                if (cham != null)
                {
                    AddlCtrlFillPoint2D(
                       GLDrawObjCtrlType.ctrl_cham_orthogonal_pl, cham.point_p,
                      bl_in_r, bl_half,
                      GLDrawObjColorType.e_color_green100, GLDrawObjColorType.e_color_255_128_64_255);
                    AddlCtrlFillPoint2D(
                       GLDrawObjCtrlType.ctrl_cham_orthogonal_nl, cham.point_n,
                      bl_in_r, bl_half,
                      GLDrawObjColorType.e_color_blue100, GLDrawObjColorType.e_color_255_128_64_255);
                    return;
                }
            }
        }
        public bool ChangeChamferingType(ChamferingType t)
        {
            if (info == null)
            {
                return false;
            }
            // Returns false only when info is null; otherwise the result comes from info.
            return info.ChangeChamferingType(t);
        }
        public bool ChangeChamferingArcR(int i)
        {
            if (info == null)
            {
                return false;
            }
            return info.ChangeChamferingArcR(i);
        }
        public bool ChangeChamferingArcNum(int i)
        {
            if (info == null)
            {
                return false;
            }
            return info.ChangeChamferingArcNum(i);
        }
        public bool ChangeChamferingUnArcR(int i)
        {
            if (info == null)
            {
                return false;
            }
            return info.ChangeChamferingUnArcR(i);
        }
        public bool ChangeChamferingUnArcNum(int i)
        {
            if (info == null)
            {
                return false;
            }
            return info.ChangeChamferingUnArcNum(i);
        }
        public bool ChangeChamferingCutPL(int i)
        {
            if (info == null)
            {
                return false;
            }
            return info.ChangeChamferingCutPL(i);
        }
        public bool ChangeChamferingCutNL(int i)
        {
            if (info == null)
            {
                return false;
            }
            return info.ChangeChamferingCutNL(i);
        }
        public bool ChangeChamferingOrthogonalPL(int i)
        {
            if (info == null)
            {
                return false;
            }
            return info.ChangeChamferingOrthogonalPL(i);
        }
        public bool ChangeChamferingOrthogonalNL(int i)
        {
            if (info == null)
            {
                return false;
            }
            return info.ChangeChamferingOrthogonalNL(i);
        }

        /// <summary>
        /// The rounded distance from the corner becomes the arc setting. A pointer at (103, 4) with
        /// info.point at (100, 0) is 5 mm away, so 5 is set.
        /// </summary>
        public void ChangeChamferingArcJieJu(Vector2 w_point_mm)
        {
            if (info == null)
            {
                return;
            }
            int jie_ju = Mathf.RoundToInt(Vector2.Distance(
                        w_point_mm, info.point));
            info.SetArcQieJu(jie_ju);
            // info.Init() must run before InitInfo, so the redraw reads the info after its own
            // refresh and not the previous chamfer.
            info.Init();
            InitInfo();
        }
        public void ChangeChamferingUnArcJieJu(Vector2 w_point_mm)
        {
            if (info == null)
            {
                return;
            }
            int jie_ju = Mathf.RoundToInt(Vector2.Distance(
                        w_point_mm, info.point));
            info.SetUnArcQieJu(jie_ju);
            info.Init();
            InitInfo();
        }
        /// <summary>
        /// Unlike the int overload of the same name, this one returns nothing and redraws. The int
        /// passed on is the distance from the corner, not a coordinate.
        /// </summary>
        public void ChangeChamferingCutPL(Vector2 w_point_mm)
        {
            if (info == null)
            {
                return;
            }
            int jie_ju = Mathf.RoundToInt(Vector2.Distance(
                        w_point_mm, info.point));
            info.ChangeChamferingCutPL(jie_ju);
            info.Init();
            InitInfo();
        }
        public void ChangeChamferingCutNL(Vector2 w_point_mm)
        {
            if (info == null)
            {
                return;
            }
            int jie_ju = Mathf.RoundToInt(Vector2.Distance(
                        w_point_mm, info.point));
            info.ChangeChamferingCutNL(jie_ju);
            info.Init();
            InitInfo();
        }
        public void ChangeChamferingOrthogonalPL(Vector2 w_point_mm)
        {
            if (info == null)
            {
                return;
            }
            int jie_ju = Mathf.RoundToInt(Vector2.Distance(
                        w_point_mm, info.point));
            info.ChangeChamferingOrthogonalPL(jie_ju);
            info.Init();
            InitInfo();
        }

        public void ChangeChamferingOrthogonalNL(Vector2 w_point_mm)
        {
            if (info == null)
            {
                return;
            }
            int jie_ju = Mathf.RoundToInt(Vector2.Distance(
                        w_point_mm, info.point));
            info.ChangeChamferingOrthogonalNL(jie_ju);
            info.Init();
            InitInfo();
        }
        /// <summary>
        /// Only forwards the coordinates. It calls neither info.Init() nor InitInfo, so the drawn
        /// markers stay as they were until InitInfo runs again.
        /// </summary>
        public void SetPointChamCut(int x, int y)
        {
            if (info == null)
            {
                return;
            }
            info.SetPointChamCut(x, y);
        }
    }
}
