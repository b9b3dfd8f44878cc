/*
 * Draws and edits one point of a plane outline whose lines are given directly as
 * NewPlaneCustomPXSingeOpenLineMng managers, with chamfer settings in a Chamfer.PointObj. The
 * constructor keeps the managers, collects their data objects for GetPrtObjs, and draws. InitInfo
 * sizes and colours two circles from the shortest line and adds handles for the active chamfer
 * kind, in the same way as the cut point. Move rewrites the matching line ends itself and redraws.
 * The Change and I-prefixed members forward to the chamfer object, and the distance-based setters
 * also redraw.
 */
using Data.Common;
using System.Collections.Generic;
using UnityEngine;
namespace GLDraw
{
    public class GLDrawObj2DPlanePointPX : GLDrawObj2D, IPointCham
    {
        public NewPlaneMeshKit kit { get; protected set; }
        public Vector2 point { get; private set; }
        /// <summary>
        /// Line managers whose ends Move rewrites; InitInfo reads their LineOpen geometry through
        /// GetLines.
        /// </summary>
        public List<NewPlaneCustomPXSingeOpenLineMng> lines { get; private set; }
        public Chamfer.PointObj<NewPlaneCustomPXSingeOpenLineMng> pointobj;
        /// <summary>
        /// Data objects gathered once in the constructor; later changes to lines do not update this
        /// list.
        /// </summary>
        private List<DPlaneCustomPXSingeOpenLine> datas;
        public GLDrawObj2DPlanePointPX(EditorControl2D cam, NewPlaneMeshKit kit, Vector2 point, List<NewPlaneCustomPXSingeOpenLineMng> lines, Chamfer.PointObj<NewPlaneCustomPXSingeOpenLineMng> pointobj)
        {
            this.cam = cam;
            this.kit = kit;
            this.point = point;
            this.lines = lines;
            this.pointobj = pointobj;
            // Built even when lines is null, so GetPrtObjs sees an empty list rather than null.
            datas = new List<DPlaneCustomPXSingeOpenLine>();
            if (this.lines != null)
            {
                for (int i = 0; i < this.lines.Count; i++)
                {
                    NewPlaneCustomPXSingeOpenLineMng tmp = this.lines[i];
                    // Null managers and managers with no data are skipped, so datas can be shorter
                    // than lines.
                    if (tmp == null) continue;
                    DPlaneCustomPXSingeOpenLine data = tmp.GetDataRef<DPlaneCustomPXSingeOpenLine>();
                    if (data != null) datas.Add(data);
                }
            }
            // Runs last, after lines, pointobj and datas are set.
            InitInfo();
        }
        /// <summary>
        /// Any PX point may be dragged, with no kit check as in the cut point, so InitInfo picks
        /// the blue colours.
        /// </summary>
        public override bool CheckCanMove() { return true; }
        /// <summary>
        /// Returns the collected data objects, not the managers; the list is empty when none were
        /// collected.
        /// </summary>
        public override List<object> GetPrtObjs()
        {
            List<object> list = new List<object>();
            if (datas == null || datas.Count == 0) return list;
            for (int i = 0; i < datas.Count; i++) list.Add(datas[i]);
            return list;
        }
        public override void InitInfo()
        {
            Clear();
            // Without a kit nothing is drawn, even though the geometry here comes from the
            // managers rather than the kit.
            if (kit == null) return;

            // Outer radius is the smaller of 50 mm and half the shortest line: lines of 150 and 70
            // mm give halves 75 and 35, so 35, and 0.6 × 35 then gives cut_r_mm 21.
            int min_r_mm = 50;
            int line_w_px = 10;
            // This local list holds LineOpen geometry and hides the lines property of managers
            // inside this method.
            List<LineOpen> lines = GetLines();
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
            // Floor of 10 mm, so even a zero-length line leaves circles of 10 and 6 mm.
            if (min_r_mm < 10) min_r_mm = 10;
            int cut_r_mm = Mathf.RoundToInt(min_r_mm * 0.6f);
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

            // Only the first matching chamfer kind is drawn, tested in the order arc, un-arc, cut,
            // orthogonal.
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
                    // The two sides of cut and orthogonal chamfers get separate handles, green for
                    // pl and blue for nl.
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
        /// Never returns null; skips null managers and managers with no line, and keeps list order.
        /// </summary>
        public List<LineOpen> GetLines()
        {
            List<LineOpen> list = new List<LineOpen>();
            if (lines == null) return list;
            for (int i = 0; i < lines.Count; i++)
            {
                if (lines[i] == null) continue;
                if (lines[i].line == null) continue;
                list.Add(lines[i].line);
            }
            return list;
        }
        /// <summary>
        /// Each line end that equals the current point, by GeometryHelper.CheckEqual, moves to
        /// v_mm. A line whose both ends equal the point has both ends moved. Unlike the cut
        /// variant, the finish is not updated; point is reassigned to v_mm, and the method returns true
        /// even if nothing matched.
        /// </summary>
        public bool Move(Vector2 v_mm)
        {
            if (cam == null) return false;
            if (!cam.CheckPoint(v_mm)) return false;
            if (lines == null) return false;
            for (int i = 0; i < lines.Count; i++)
            {
                if (lines[i] == null) continue;
                if (lines[i].line == null) continue;
                // Start and end are tested separately, so one line can have both ends moved.
                if (GeometryHelper.CheckEqual(lines[i].line.start, point))
                {
                    lines[i].ChangeStart(v_mm);
                }
                if (GeometryHelper.CheckEqual(lines[i].line.end, point))
                {
                    lines[i].ChangeEnd(v_mm);
                }

            }
            // Point is replaced only after the loop, so every line is compared with the old
            // position; setting it earlier would stop later lines from matching.
            point = v_mm;
            // Redraw so the circles and handles sit at the new point.
            InitInfo();
            return true;
        }
        /// <summary>
        /// Int setters forward without redrawing; InitInfo must run afterwards if the handles have
        /// to move.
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
        /// Distance from the point to the drag position, rounded to whole mm: from (10, 10) to (13,
        /// 14) gives 5. The drawing is then rebuilt.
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
        /// Sends the computed distance to the int cut setter, then redraws.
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
        /// IPointCham answers: with no chamfer object the type is none, the string is null and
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
