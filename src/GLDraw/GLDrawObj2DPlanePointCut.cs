/*
 * Draws and edits one point of a plane outline in the 2D editor. The point is held as a position
 * plus the ids of its lines inside a NewPlaneMeshKit, and its chamfer settings live in a
 * Chamfer.PointObj. InitInfo rebuilds the drawing: it sizes two circles from the shortest line,
 * colours them by whether CheckCanMove allows dragging, and adds drag handles for whichever
 * chamfer kind is active. Move checks the target with the editor camera, updates the chamfer, then
 * moves the geometry through the kit. The Change members either pass a number to the chamfer
 * object or turn a drag position into a distance and redraw.
 */
using Data.Common;
using System.Collections.Generic;
using UnityEngine;
namespace GLDraw
{
    public class GLDrawObj2DPlanePointCut : GLDrawObj2D, IPointCham
    {
        public NewPlaneMeshKit kit { get; protected set; }
        public Vector2 point { get; private set; }
        /// <summary>
        /// Line ids handed to the kit to look up this point's lines, and returned boxed by
        /// GetPrtObjs.
        /// </summary>
        public List<int> ids { get; private set; }
        /// <summary>
        /// Chamfer state of the point; the wrappers below return false, none or null when it is
        /// null.
        /// </summary>
        public Chamfer.PointObj<NewCustomCutLineMng> pointobj;
        public GLDrawObj2DPlanePointCut(EditorControl2D cam, NewPlaneMeshKit kit, Vector2 point, List<int> ids
            , Chamfer.PointObj<NewCustomCutLineMng> pointobj)
        {
            this.cam = cam;
            this.kit = kit;
            this.point = point;
            this.ids = ids;
            this.pointobj = pointobj;
            // Runs last so the drawing sees every field set above.
            InitInfo();
        }
        /// <summary>
        /// False without a kit, or when the kit's CheckIsAtRootOut reports the point; the result
        /// also picks the black instead of blue colours in InitInfo.
        /// </summary>
        public override bool CheckCanMove()
        {
            if (kit == null) return false;
            if (kit.CheckIsAtRootOut(this.point)) return false;
            return true;
        }
        /// <summary>
        /// Never returns null: a missing or empty id list gives an empty list, otherwise each id is
        /// boxed in order.
        /// </summary>
        public override List<object> GetPrtObjs()
        {
            List<object> list = new List<object>();
            if (ids == null || ids.Count == 0) return list;
            for (int i = 0; i < ids.Count; i++) list.Add(ids[i]);
            return list;
        }
        /// <summary>
        /// Returns null rather than an empty list when there is no kit; InitInfo and
        /// CheckHaveLineHV both test for that.
        /// </summary>
        public List<T> GetLines<T>() where T : LineBase
        {
            if (kit == null) return null;
            return kit.FindLinesByIDs<T>(ids);
        }
        /// <summary>
        /// Same null rule as GetLines, but the ids go to the kit's FindOtherLinesByIDs.
        /// </summary>
        public List<T> GetOtherLines<T>() where T : LineBase
        {
            if (kit == null) return null;
            return kit.FindOtherLinesByIDs<T>(ids);
        }
        public override void InitInfo()
        {
            // Clear first so a repeated call replaces earlier shapes instead of adding to them.
            Clear();
            if (kit == null) return;
            // Outer radius starts at 50 mm and drops to half the shortest line: lines of 40, 200
            // and 300 mm give halves 20, 100 and 150, so min_r_mm becomes 20.
            int min_r_mm = 50;
            int line_w_px = 10;
            List<LineOpen> lines = GetLines<LineOpen>();
            if (lines != null)
            {
                for (int i = 0; i < lines.Count; i++)
                {
                    LineOpen line = lines[i];
                    if (line != null)
                    {
                        float r = Vector2.Distance(line.start, line.end) / 2;
                        if (r < min_r_mm)
                            min_r_mm = Mathf.RoundToInt(r);
                    }
                }
            }
            // Floor of 10 mm: a 12 mm line gives 6, which is raised to 10, and cut_r_mm then
            // becomes 6.
            if (min_r_mm < 10) min_r_mm = 10;
            // Inner radius at 60% of the outer, rounded: 20 mm gives 12 mm. The same value sizes
            // every chamfer handle.
            int cut_r_mm = Mathf.RoundToInt(min_r_mm * 0.6f);
            // Blue when the point can be dragged, black when CheckCanMove refuses.
            if (CheckCanMove())
            {
                AddlFill2DPointCircular(point, min_r_mm, cut_r_mm, line_w_px, GLDrawObjColorType.e_color_blue200, GLDrawObjColorType.e_color_255_128_64_255);
                AddlFill2DPointCircular(point, cut_r_mm, line_w_px, GLDrawObjColorType.e_color_blue100, GLDrawObjColorType.e_color_255_128_64_100);
            }
            else
            {
                AddlFill2DPointCircular(point, min_r_mm, cut_r_mm, line_w_px, GLDrawObjColorType.e_color_black100, GLDrawObjColorType.e_color_255_128_64_255);
                AddlFill2DPointCircular(point, cut_r_mm, line_w_px, GLDrawObjColorType.e_color_black20, GLDrawObjColorType.e_color_255_128_64_100);
            }

            // Only the first matching chamfer kind gets handles; if none of the four matches, only
            // the two circles are drawn.
            if (pointobj.CheckIsArc())
            {
                ChamferingArc cham = pointobj.cham_obj as ChamferingArc;
                if (cham != null)
                {
                    AddlCtrlFillPoint2D(GLDrawObjCtrlType.ctrl_cham_arc_r, cham.jq_prve, cut_r_mm, line_w_px, GLDrawObjColorType.e_color_green100);
                }
            }
            else if (pointobj.CheckIsUnArc())
            {
                ChamferingArcUn cham = pointobj.cham_obj as ChamferingArcUn;
                if (cham != null)
                {
                    AddlCtrlFillPoint2D(GLDrawObjCtrlType.ctrl_cham_un_arc_r, cham.jq_prve, cut_r_mm, line_w_px, GLDrawObjColorType.e_color_green100);
                }
            }
            else if (pointobj.CheckIsCut())
            {
                ChamferingCut cham = pointobj.cham_obj as ChamferingCut;
                if (cham != null)
                {
                    // Cut and orthogonal chamfers get two handles, green for the pl side and blue
                    // for the nl side, so the sides can be told apart.
                    AddlCtrlFillPoint2D(GLDrawObjCtrlType.ctrl_cham_cut_pl, cham.point_p, cut_r_mm, line_w_px, GLDrawObjColorType.e_color_green100);
                    AddlCtrlFillPoint2D(GLDrawObjCtrlType.ctrl_cham_cut_nl, cham.point_n, cut_r_mm, line_w_px, GLDrawObjColorType.e_color_blue100);
                }
            }
            else if (pointobj.CheckIsOrthogonal())
            {
                ChamferingOrthogonal cham = pointobj.cham_obj as ChamferingOrthogonal;
                if (cham != null)
                {
                    AddlCtrlFillPoint2D(GLDrawObjCtrlType.ctrl_cham_orthogonal_pl, cham.point_p, cut_r_mm, line_w_px, GLDrawObjColorType.e_color_green100);
                    AddlCtrlFillPoint2D(GLDrawObjCtrlType.ctrl_cham_orthogonal_nl, cham.point_n, cut_r_mm, line_w_px, GLDrawObjColorType.e_color_blue100);
                }
            }
        }
        /// <summary>
        /// Fails without a camera or when cam.CheckPoint rejects the target. The chamfer is given
        /// the current point and the target before the kit's MoveZDYPoint moves the geometry, and
        /// its result is returned; this object's point and drawing are not changed here.
        /// </summary>
        public bool Move(Vector2 v_mm)
        {
            if (cam == null) return false;
            if (!cam.CheckPoint(v_mm)) return false;
            if (pointobj != null) pointobj.UpdatePointCham(point, v_mm);
            return NewPlaneMeshKit.MoveZDYPoint(kit, this.point, this.ids, v_mm);
        }
        /// <summary>
        /// True if any straight line is vertical or horizontal after rounding its ends to whole mm:
        /// ends (100.4, 0) and (99.6, 500) both round x to 100, so the line counts as vertical. No
        /// kit, no lines, null entries and non-straight lines give false.
        /// </summary>
        public bool CheckHaveLineHV()
        {
            List<LineOpen> lines = GetLines<LineOpen>();
            if (lines == null) return false;
            for (int i = 0; i < lines.Count; i++)
            {
                LineOpen line = lines[i];
                if (line == null) continue;
                if (line.type == EnumLineType.straight)
                {
                    int start_x = Mathf.RoundToInt(line.start.x);
                    int end_x = Mathf.RoundToInt(line.end.x);
                    if (start_x == end_x) return true;
                    int start_y = Mathf.RoundToInt(line.start.y);
                    int end_y = Mathf.RoundToInt(line.end.y);
                    if (start_y == end_y) return true;
                }
            }
            return false;
        }
        /// <summary>
        /// The int overloads pass the value straight to the chamfer object without calling
        /// InitInfo, so the handles keep their old positions until the drawing is rebuilt.
        /// </summary>
        public bool ChangeChamferingType(ChamferingType t)
        {
            if (pointobj == null) return false;
            return pointobj.ChangeChamferingType(t);
        }
        public bool ChangeChamferingArcR(int i)
        {
            if (pointobj == null) return false;
            return pointobj.ChangeChamferingArcR(i);
        }
        public bool ChangeChamferingArcNum(int i)
        {
            if (pointobj == null) return false;
            return pointobj.ChangeChamferingArcNum(i);
        }
        public bool ChangeChamferingUnArcR(int i)
        {
            if (pointobj == null) return false;
            return pointobj.ChangeChamferingUnArcR(i);
        }
        public bool ChangeChamferingUnArcNum(int i)
        {
            if (pointobj == null) return false;
            return pointobj.ChangeChamferingUnArcNum(i);
        }
        public bool ChangeChamferingCutPL(int i)
        {
            if (pointobj == null) return false;
            return pointobj.ChangeChamferingCutPL(i);
        }
        public bool ChangeChamferingCutNL(int i)
        {
            if (pointobj == null) return false;
            return pointobj.ChangeChamferingCutNL(i);
        }
        public bool ChangeChamferingOrthogonalPL(int i)
        {
            if (pointobj == null) return false;
            return pointobj.ChangeChamferingOrthogonalPL(i);
        }
        public bool ChangeChamferingOrthogonalNL(int i)
        {
            if (pointobj == null) return false;
            return pointobj.ChangeChamferingOrthogonalNL(i);
        }
        /// <summary>
        /// Turns a drag position into a whole-mm distance from the point: dragging to (30, 40) from
        /// (0, 0) sets 50. InitInfo then redraws so the handle follows.
        /// </summary>
        public void ChangeChamferingArcJieJu(Vector2 w_point_mm)
        {
            if (pointobj == null) return;
            int jj_mm = Mathf.RoundToInt(Vector2.Distance(w_point_mm, this.point));
            pointobj.SetArcQieJu(jj_mm);
            InitInfo();
        }
        public void ChangeChamferingUnArcJieJu(Vector2 w_point_mm)
        {
            if (pointobj == null) return;
            int jj_mm = Mathf.RoundToInt(Vector2.Distance(w_point_mm, this.point));
            pointobj.SetUnArcQieJu(jj_mm);
            InitInfo();
        }
        /// <summary>
        /// Same distance rule, sent to the int cut setter; unlike the int overload, this one
        /// redraws.
        /// </summary>
        public void ChangeChamferingCutPL(Vector2 w_point_mm)
        {
            if (pointobj == null) return;
            int jj_mm = Mathf.RoundToInt(Vector2.Distance(w_point_mm, this.point));
            pointobj.ChangeChamferingCutPL(jj_mm);
            InitInfo();
        }
        public void ChangeChamferingCutNL(Vector2 w_point_mm)
        {
            if (pointobj == null) return;
            int jj_mm = Mathf.RoundToInt(Vector2.Distance(w_point_mm, this.point));
            pointobj.ChangeChamferingCutNL(jj_mm);
            InitInfo();
        }
        public void ChangeChamferingOrthogonalPL(Vector2 w_point_mm)
        {
            if (pointobj == null) return;
            int jj_mm = Mathf.RoundToInt(Vector2.Distance(w_point_mm, this.point));
            pointobj.ChangeChamferingOrthogonalPL(jj_mm);
            InitInfo();
        }
        public void ChangeChamferingOrthogonalNL(Vector2 w_point_mm)
        {
            if (pointobj == null) return;
            int jj_mm = Mathf.RoundToInt(Vector2.Distance(w_point_mm, this.point));
            pointobj.ChangeChamferingOrthogonalNL(jj_mm);
            InitInfo();
        }
        /// <summary>
        /// IPointCham queries: with no chamfer object the type is none, the string is null and
        /// every check is false.
        /// </summary>
        public ChamferingType IGetChamType()
        {
            if (pointobj == null) return ChamferingType.none;
            return pointobj.GetChamType();
        }
        public string IGetChamParameterString()
        {
            if (pointobj == null) return null;
            return pointobj.GetChamParameterString();
        }
        public bool ICheckIsNone()
        {
            if (pointobj == null) return false;
            return pointobj.CheckIsNone();
        }
        public bool ICheckIsArc()
        {
            if (pointobj == null) return false;
            return pointobj.CheckIsArc();
        }
        public bool ICheckIsUnArc()
        {
            if (pointobj == null) return false;
            return pointobj.CheckIsUnArc();
        }
        public bool ICheckIsCut()
        {
            if (pointobj == null) return false;
            return pointobj.CheckIsCut();
        }
        public bool ICheckIsOrthogonal()
        {
            if (pointobj == null) return false;
            return pointobj.CheckIsOrthogonal();
        }
        public bool ICheckCanCham()
        {
            if (pointobj == null) return false;
            return pointobj.CheckCanCham();
        }
    }
}
