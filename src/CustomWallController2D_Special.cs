/*
 * Adds capture framing, edits to the width and height of selected columns and rows, and enable
 * checks for menu actions to the 2D custom wall controller. The capture pair must run Before then
 * After: Before saves camera23D's size and position and frames the given bounds, and After
 * restores them. The public UI entry points do nothing unless the controller is active and has a
 * parent. They edit the kit's cut lines, re-initialise kit.info and then the kit, and finally call
 * parent.OnChange. The enable checks and the edits all read the current selection, curent_choose,
 * through the type-filtering helpers at the end.
 */
using Data.Common;
using Data.House;
using Data.House.Client;
using DrawObjs;
using System.Collections.Generic;
using System.Linq;
using TriLibCore;
using UnityEngine;
using UnityEngine.UI;

public partial class CustomWallController2D : CustomWallControllerBase
{
    private Vector3 old_pos = Vector3.zero;
    private float old_orthographicSize = 5f;
    /// <summary>
    /// Holds camera23D's position between TakeUIOnCaptureScreenBeforeSub and
    /// TakeUIOnCaptureScreenAfterSub.
    /// </summary>
    private Vector3 save_capture_camera_pos = Vector3.zero;
    /// <summary>
    /// Bounds are in data units and are divided by 1000 for world space; data y maps to world z.
    /// Example: x 0..2000 and y 0..1000 give size 2000/1000*0.6 = 1.2, a view 2.4 high over a 2.0
    /// extent, and a camera at (1, 10, 0.5).
    /// </summary>
    private void TakeUIOnCaptureScreenBeforeSub(float minx,float maxx,float miny,float maxy)
    {
        SetControllerTiQuing(true);

        save_capture_camera_size = camera23D.orthographicSize;
        save_capture_camera_pos = camera23D.transform.position;
        float lenx = maxx - minx;
        float leny = maxy - miny;
        float size = Mathf.Max(lenx, leny) / 1000f *0.6f;
        // Bounds with zero extent would give a zero orthographic size, so a fixed size of 5 is
        // used instead.
        if (size == 0) {
            size = 5f;
        }
        Vector3 pos = new Vector3((minx + maxx) * 0.5f,10000, (miny + maxy) * 0.5f)/1000f;
        camera23D.transform.position = pos;
        camera23D.orthographicSize = size;
       
    }
    /// <summary>
    /// Restores only values saved by the Before call, so calling it without one restores stale or
    /// default values.
    /// </summary>
    private void TakeUIOnCaptureScreenAfterSub()
    {
        SetControllerTiQuing(false);
        camera23D.orthographicSize = save_capture_camera_size;
        camera23D.transform.position = save_capture_camera_pos;
    }
    #region 专有的函数
    /// <summary>
    /// After the lines move, kit.info is flagged and rebuilt before the kit itself is rebuilt, and
    /// the parent is told last.
    /// </summary>
    public void UIChangeLieWidth(int width)
    {
        if (b_active == false)
        {
            return;
        }
        if (parent == null)
        {
            return;
        }
        ChangeLieWidth(width);
        if (parent.kit.info != null)
        {
            parent.kit.info.NotiInitTrue();
            parent.kit.info.Init();
        }
        parent.kit.Init();
        parent.OnChange();
    }
    public void UIChangeHangHeight(int height)
    {
        if (b_active == false)
        {
            return;
        }
        if (parent == null)
        {
            return;
        }
        ChangeHangHeight(height);
        if (parent.kit.info != null)
        {
            parent.kit.info.NotiInitTrue();
            parent.kit.info.Init();
        }
        parent.kit.Init();
        parent.OnChange();
    }
    /// <summary>
    /// Only notifies the parent; for UI edits already written into the data.
    /// </summary>
    public void OnChangeDataByUI()
    {
        if (b_active == false)
        {
            return;
        }
        if (parent == null)
        {
            return;
        }
        parent.OnChange();
    }
    /// <summary>
    /// Cut areas that exist before RootOffset are recorded so that, after the rebuild, only the
    /// cuts it newly created get the offset. The selection is replaced by new area wrappers around
    /// those cuts. Info and kit are re-initialised once to create the cuts, and again after
    /// NotiUpdateTrue so the offsets take effect.
    /// </summary>
    public void OnChangeRootOffsetNewCut(int offset)
    {
        if (b_active == false)
        {
            return;
        }
        if (parent == null || parent.kit == null)
        {
            return;
        }
        List<CPlaneCustomCutArea> other = new List<CPlaneCustomCutArea>();
        // This is a snapshot: RootOffset and Init may change parent.kit.data.customs.
        other.AddRange(parent.kit.data.customs);
        Mng.Plane.Change.RootOffset(parent.kit);
        if (parent.kit.info != null)
        {
            parent.kit.info.NotiInitTrue();
            parent.kit.info.Init();
        }
        parent.kit.Init();
        curent_choose = new List<DrawObj2Dnew>();
        for (int i = 0; i < parent.kit.zdys_cut.Count; i++)
        {
            {
                if(parent.kit.zdys_cut[i] == null)
                {
                    continue;
                }
                if(parent.kit.zdys_cut[i].database == null)
                {
                    continue;
                }
                // Matching is by the database object, so a rebuilt wrapper around an old cut is
                // still skipped.
                if(other.Contains<CSingeMesh>(parent.kit.zdys_cut[i].database))
                {
                    continue;
                }
                parent.kit.zdys_cut[i].SetOffset(offset);
                CustomArea2D area2D = new CustomArea2D(parent.kit.zdys_cut[i]);
                curent_choose.Add(area2D);
            }
        }
        if (parent.kit.info != null)
        {
            parent.kit.info.NotiInitTrue();
            parent.kit.info.Init();
        }
        parent.kit.NotiUpdateTrue();
        parent.kit.Init();
        parent.OnChange();
    }
    
    #region 竖线 改变间距
    /// <summary>
    /// Gathers every distinct cut line with an endpoint at or right of p.x, meaning the lines a
    /// width change at p must touch. Example: with p.x = 500, a line from x 300 to 600 is included
    /// through its end, and a line from 100 to 400 is not. Several 2D lines can share one data
    /// object, so Contains keeps each only once.
    /// </summary>
    private List<CPlaneCustomCutLine> GetYingXiangLines(CustomLieLine p)
    {
        List<CPlaneCustomCutLine> lines = new List<CPlaneCustomCutLine>();
        if(p == null)
        {
            return lines;
        }
        for (int i = 0; i < zdy_lines.Count; i++)
        {
            CustomLine2D item = zdy_lines[i];
            if(item == null)
            {
                continue;
            }
            if(item.data == null)
            {
                continue;
            }
            if(item.data.line == null)
            {
                continue;
            }
            if(lines.Contains(item.data))
            {
                continue;
            }
            if(item.data.line.start != null && item.data.line.start.x >= p.x)
            {
                lines.Add(item.data);
                continue;
            }
            if (item.data.line.end != null && item.data.line.end.x >= p.x)
            {
                lines.Add(item.data);
                continue;
            }
        }
        return lines;
    }
    private void Move(CustomLieLine p,int dx)
    {
        if (p == null)
        {
            return;
        }
        List<CPlaneCustomCutLine> ying_xiang_lines = GetYingXiangLines(p);
        Move(p, ying_xiang_lines, dx);
    }
    /// <summary>
    /// Shifts only the endpoints at or right of p.x by dx, so a line that crosses p stretches while
    /// lines wholly to the right slide. Example: p.x 500 and dx 100 turn 300→600 into 300→700. The
    /// old endpoints are copied before the change so MoveAdaptNodeString can refit par_string from
    /// the old geometry to the new.
    /// </summary>
    private void Move(CustomLieLine p, List<CPlaneCustomCutLine> last, int dx)
    {
        if(p == null)
        {
            return;
        }
        if(last == null)
        {
            return;
        }
        for (int i = 0; i < last.Count; i++)
        {
            CPlaneCustomCutLine item = last[i];
            if(item == null)
            {
                continue;
            }
            if(item.line == null)
            {
                continue;
            }
            bool b_start_change = item.line.start.x >= p.x;
            bool b_end_change = item.line.end.x >= p.x;
            DPoint2 point2_start_old = new DPoint2(item.line.start.x, item.line.start.y);
            DPoint2 point2_end_old = new DPoint2(item.line.end.x, item.line.end.y);
            if (b_start_change)
            {
                item.line.start.x += dx;
            }
            if (b_end_change)
            {
                item.line.end.x += dx;
            }
            item.line.par_string = LineBase.MoveAdaptNodeString((EnumLineType)item.line.type, item.line.par_string, point2_start_old, point2_end_old, item.line.start, item.line.end);
        }
    }
    #endregion

    #region 横线 改变间距
    /// <summary>
    /// Same selection as the vertical version, on y: it takes lines with an endpoint at or above
    /// p.y.
    /// </summary>
    private List<CPlaneCustomCutLine> GetYingXiangLines(CustomHangLine p)
    {
        List<CPlaneCustomCutLine> lines = new List<CPlaneCustomCutLine>();
        if (p == null)
        {
            return lines;
        }
        for(int i = 0; i < zdy_lines.Count; i++)
        {
            CustomLine2D item = zdy_lines[i];
            if (item == null)
            {
                continue;
            }
            if (item.data == null)
            {
                continue;
            }
            if (item.data.line == null)
            {
                continue;
            }
            if (lines.Contains(item.data))
            {
                continue;
            }
            if (item.data.line.start != null && item.data.line.start.y >= p.y)
            {
                lines.Add(item.data);
                continue;
            }
            if (item.data.line.end != null && item.data.line.end.y >= p.y)
            {
                lines.Add(item.data);
                continue;
            }
        }
        return lines;
    }
    private void Move(CustomHangLine p,int dy)
    {
        if (p == null)
        {
            return;
        }
        List<CPlaneCustomCutLine> ying_xiang_lines = GetYingXiangLines(p);
        Move(p, ying_xiang_lines, dy);
    }
    /// <summary>
    /// Same as the vertical Move, on y: endpoints at or above p.y shift by dy and crossing lines
    /// stretch.
    /// </summary>
    private void Move(CustomHangLine p, List<CPlaneCustomCutLine> last, int dy)
    {
        if(p == null)
        {
            return;
        }
        if(last == null)
        {
            return;
        }
        for (int i = 0; i < last.Count; i++)
        {
            CPlaneCustomCutLine item = last[i];
            if(item == null)
            {
                continue;
            }
            if(item.line == null)
            {
                continue;
            }
            bool b_start_change = item.line.start.y >= p.y;
            bool b_end_change = item.line.end.y >= p.y;
            DPoint2 point2_start_old = new DPoint2(item.line.start.x, item.line.start.y);
            DPoint2 point2_end_old = new DPoint2(item.line.end.x, item.line.end.y);
            if (b_start_change)
            {
                item.line.start.y += dy;
            }
            if (b_end_change)
            {
                item.line.end.y += dy;
            }
            item.line.par_string = LineBase.MoveAdaptNodeString((EnumLineType)item.line.type, item.line.par_string, point2_start_old, point2_end_old, item.line.start, item.line.end);
        }
    }
    #endregion
    #endregion
    #region 专有函数
    /// <summary>
    /// Sets every selected column to the given width by moving its line2 and everything at or right
    /// of it by width minus the current width. Example: line1.x 100, line2.x 400 and width 600 give
    /// a delta of 300.
    /// </summary>
    private void ChangeLieWidth(int width)
    {
        // A zero width becomes 1 so a column is never collapsed.
        if (width == 0)
        {
            width = 1;
        }
        if (curent_choose == null)
        {
            return;
        }
        List<CustomLie> curent_choose_lies = new List<CustomLie>();
        for (int i = 0; i < curent_choose.Count; i++)
        {
            if (curent_choose[i] == null)
            {
                continue;
            }
            if(curent_choose[i] is CustomLie == false)
            {
                continue;
            }
            CustomLie lie = curent_choose[i] as CustomLie;
            if (lie == null)
            {
                continue;
            }
            if (curent_choose_lies.Contains(lie))
            {
                continue;
            }
            curent_choose_lies.Add(lie);
        }
        // Descending line1.x: each move shifts only lines at or right of a column further right,
        // so the positions of columns still to be processed have not yet moved when they are read.
        curent_choose_lies = curent_choose_lies.OrderBy(a => a.line1.x).ToList();
        curent_choose_lies.Reverse();
        for (int i = 0; i < curent_choose_lies.Count; i++)
        {
            CustomLie item = curent_choose_lies[i];
            if (item == null)
            {
                continue;
            }
            if(item.line1 == null)
            {
                continue;
            }
            if(item.line2 == null)
            {
                continue;
            }
            int now_width = item.line2.x - item.line1.x;
            Move(item.line2, GetYingXiangLines(item.line2), width - now_width);
        }
    }
    /// <summary>
    /// Same as ChangeLieWidth for rows: a zero height becomes 1, rows run from the largest line1.y
    /// down, and each line2 moves by height minus the current height.
    /// </summary>
    private void ChangeHangHeight(int height)
    {
        if (height == 0)
        {
            height = 1;
        }
        if (curent_choose == null)
        {
            return;
        }
        List<CustomHang> curent_choose_hang = new List<CustomHang>();
        for (int i = 0; i < curent_choose.Count; i++)
        {
            if (curent_choose[i] == null)
            {
                continue;
            }
            if (curent_choose[i] is CustomHang == false)
            {
                continue;
            }
            CustomHang hang = curent_choose[i] as CustomHang;
            if (hang == null)
            {
                continue;
            }
            if (curent_choose_hang.Contains(hang))
            {
                continue;
            }
            curent_choose_hang.Add(hang);
        }
        curent_choose_hang = curent_choose_hang.OrderBy(a => a.line1.y).ToList();
        curent_choose_hang.Reverse();
        for (int i = 0; i < curent_choose_hang.Count; i++)
        {
            CustomHang item = curent_choose_hang[i];
            if (item == null)
            {
                continue;
            }
            if(item.line1 == null)
            {
                continue;
            }
            if(item.line2 == null)
            {
                continue;
            }
            int now_height = item.line2.y - item.line1.y;
            Move(item.line2, GetYingXiangLines(item.line2), height - now_height);
        }
    }
    /// <summary>
    /// Returns true in every draw state except kuangxuan.
    /// </summary>
    public bool CheckShowKuangXuan()
    {
        if(drawstate ==  Custom2DState.kuangxuan)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Any selected closed-line area blocks union; otherwise the kit decides from the selected
    /// cut-line plane meshes.
    /// </summary>
    public bool CheckCanUnion()
    {
        if (parent == null)
        {
            return false;
        }
        if (parent.kit == null)
        {
            return false;
        }
        if (ChooseToListMesh<CustomCloseLineAreaMesh>().Count != 0)
        {
            return false;
        }
        List<CustomCutLinePlaneMesh> meshes = ChooseToCutPlaneMesh();
        return parent.kit.CheckCanUnion(meshes);
    }
    /// <summary>
    /// Closed-line areas block a split; otherwise the kit judges all selected plane meshes.
    /// </summary>
    public bool CheckCanSplit()
    {
        if (parent == null)
        {
            return false;
        }
        if (parent.kit == null)
        {
            return false;
        }
        if (ChooseToListMesh<CustomCloseLineAreaMesh>().Count != 0)
        {
            return false;
        }
        List<CustomPlaneMesh> meshes = ChooseToListMesh<CustomPlaneMesh>();
        for (int i = 0; i < meshes.Count; i++)
        {
            if (meshes[i] == null)
            {
                return false;
            }
            if (meshes[i] is CustomCloseLineAreaMesh)
            {
                return false;
            }
        }
        return parent.kit.CheckCanSplit<CustomPlaneMesh>(meshes);
    }
    /// <summary>
    /// Returns 0 when the action is unavailable; otherwise it passes on the kit's count.
    /// </summary>
    public int CheckCanJunFen()
    {
        if (parent == null)
        {
            return 0;
        }
        if (parent.kit == null)
        {
            return 0;
        }
        if (ChooseToListMesh<CustomCloseLineAreaMesh>().Count != 0)
        {
            return 0;
        }
        List<CustomCutLinePlaneMesh> meshes = ChooseToCutPlaneMesh();
        return parent.kit.CheckCanJunFen(meshes);
    }
    /// <summary>
    /// Shows delete if a selected mesh carries a model, or two or more are selected, or the single
    /// selection is not a root plane mesh.
    /// </summary>
    public bool CheckCanShowDelete()
    {
        if (parent == null)
        {
            return false;
        }
        if (parent.kit == null)
        {
            return false;
        }
        List<CustomPlaneMesh> meshs = ChooseToPlaneMesh();
        if (meshs == null || meshs.Count == 0)
        {
            return false;
        }
        if (parent.kit.CheckOnePlaneMeshHaveModel(meshs))
        {
            return true;
        }
        if (meshs.Count >= 2)
        {
            return true;
        }
        if (meshs[0] is CustomRootPlaneMesh)
        {
            return false;
        }
        return true;
    }
    public bool CheckCanTongkuan()
    {
        if (parent == null)
        {
            return false;
        }
        if (parent.kit == null)
        {
            return false;
        }
        if (ChooseToPlaneMesh().Count >= 2)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// A single selection qualifies only if it is not the kit's root mesh by reference; any
    /// multi-selection qualifies.
    /// </summary>
    public bool CheckCanTiqu()
    {
        if (parent == null)
        {
            return false;
        }
        if (parent.kit == null)
        {
            return false;
        }
        List<CustomPlaneMesh> meshs = ChooseToPlaneMesh();
        if (meshs.Count == 0)
        {
            return false;
        }
        if (meshs.Count > 1)
        {
            return true;
        }
        if (meshs[0] == parent.kit.root)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Needs at least one closed-line area and no cut-line plane mesh in the selection. Flip and
    /// copy below use the same rule.
    /// </summary>
    public bool CheckCanMirror()
    {
        if (parent == null)
        {
            return false;
        }
        if (parent.kit == null)
        {
            return false;
        }
        if (ChooseToCutPlaneMesh().Count != 0)
        {
            return false;
        }
        if (ChooseToListMesh<CustomCloseLineAreaMesh>().Count == 0)
        {
            return false;
        }
        return true;
    }
    public bool CheckCanFanZhuan()
    {
        if (parent == null)
        {
            return false;
        }
        if (parent.kit == null)
        {
            return false;
        }
        if (ChooseToCutPlaneMesh().Count != 0)
        {
            return false;
        }
        if (ChooseToListMesh<CustomCloseLineAreaMesh>().Count == 0)
        {
            return false;
        }
        return true;
    }
    public bool CheckCanCopy()
    {
        if (parent == null)
        {
            return false;
        }
        if (parent.kit == null)
        {
            return false;
        }
        if (ChooseToCutPlaneMesh().Count != 0)
        {
            return false;
        }
        if (ChooseToListMesh<CustomCloseLineAreaMesh>().Count == 0)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Has no parent check; it is false on an empty selection or if any selected mesh is a jigsaw.
    /// </summary>
    public bool CheckCanZoomUV()
    {
        List<CustomPlaneMesh> meshs = ChooseToListMesh<CustomPlaneMesh>();
        if (meshs == null || meshs.Count == 0)
        {
            return false;
        }
        for (int i = 0; i < meshs.Count; i++)
        {
            if (meshs[i] == null)
            {
                continue;
            }
            if (meshs[i].CheckIsJigsaw())
            {
                return false;
            }
        }
        return true;
    }
    #endregion
    #region 有效获取多选
    private List<CustomCutLinePlaneMesh> ChooseToCutPlaneMesh()
    {
        return ChooseToListMesh<CustomCutLinePlaneMesh>();
    }
    private List<CustomPlaneMesh> ChooseToPlaneMesh()
    {
        return ChooseToListMesh<CustomPlaneMesh>();
    }
    /// <summary>
    /// Returns the meshes behind the selected 2D areas that are of type T, in selection order and
    /// without removing duplicates. Because T only has to be a CustomPlaneMesh, a request for
    /// CustomPlaneMesh also returns its subtypes. The result is never null.
    /// </summary>
    public List<T> ChooseToListMesh<T>() where T : CustomPlaneMesh
    {
        List<T> meshs = new List<T>();
        List<CustomArea2D> curent_chooses = ChooseToListObj<CustomArea2D>();
        if (curent_chooses == null || curent_chooses.Count == 0)
        {
            return meshs;
        }
        for (int i = 0; i < curent_chooses.Count; i++)
        {
            if (curent_chooses[i] == null)
            {
                continue;
            }
            T mesh = curent_chooses[i].mng as T;
            if (mesh == null)
            {
                continue;
            }
            meshs.Add(mesh);
        }
        return meshs;
    }
    /// <summary>
    /// Filters curent_choose by runtime type, dropping nulls; returns an empty list, never null,
    /// when nothing is selected.
    /// </summary>
    public List<T> ChooseToListObj<T>() where T : DrawObj2D
    {
        List<T> objs = new List<T>();
        if (curent_choose == null || curent_choose.Count == 0)
        {
            return objs;
        }
        for (int i = 0; i < curent_choose.Count; i++)
        {
            if (curent_choose[i] == null)
            {
                continue;
            }
            T obj = curent_choose[i] as T;
            if (obj == null)
            {
                continue;
            }
            objs.Add(obj);
        }
        return objs;
    }



    #endregion
}
