/*
 * Manages a board built from one root area plus lists of open and closed sub-areas, backed by a
 * DataBoard. Init runs four passes in a fixed order, each recursing into root, open and closed
 * areas: create the managers, fill each node's own data, fill cross-node data, then set up the
 * managers. The cross-node pass links each open and closed area to the innermost other area
 * containing it; FindChildAreas reads those links back, and FindAtAreaByCurentPoint does a similar
 * innermost search for a point. Most other members forward to DataBoard with fixed fallbacks when
 * it is missing, or convert point lists through HelperV32 and HelperBoardAnchorNode.
 */
using Custom.Data.Board;
using Custom.Helper;
using Data.Common;
using System.Collections.Generic;
using UnityEngine;
namespace Custom.Mng.Board
{
    public class MngBoard : MngDataBase
    {
        /// <summary>
        /// The board's forward is world Y (Vector3.up) and its up is world Z (Vector3.forward), so
        /// the two names are swapped against Unity's. GettCurentWorldSizeMM puts the thickness on
        /// Y, the same axis as forward.
        /// </summary>
        Vector3 forward = Vector3.up;
        Vector3 up = Vector3.forward;
        Vector3 right = Vector3.right;
        /// <summary>
        /// The root area is the fallback owner: an area with no enclosing open or closed area
        /// belongs to it, and a point outside every sub-area resolves to it.
        /// </summary>
        private MngBoardAreaSingleRoot root = null;
        private List<MngBoardAreaSingleOpen> po = null;
        private List<MngBoardAreaSingleClose> pc = null;
        /// <summary>
        /// Named board parameters built from DataBoard.ps in InitDataPars. Until that runs, or when
        /// ps is null, the field stays null; every method that reads it passes that null on as it
        /// is.
        /// </summary>
        private Dictionary<string, float> dic_pars = null;
        /// <summary>
        /// Call order matters: all managers must exist before any init pass. InitDataLast also
        /// needs every area's own data, because the belong-area search compares area shapes.
        /// </summary>
        public void Init()
        {
            RecursionCreateMng();
            InitDataSelf();//initfunc need call after finish all creat mng
            InitDataLast();
            InitMng();
        }
        /// <summary>
        /// Each manager field is passed by ref with its matching DataBoard member, so the helper
        /// can assign the field. The recursion into root, po and pc only follows, so the whole tree
        /// exists before Init moves on. With no DataBoard, no areas are created.
        /// </summary>
        protected override void RecursionCreateMng()
        {
            base.RecursionCreateMng();
            DataBoard data_ref = this.GetDataRef<DataBoard>();
            if (data_ref == null) return;
            InitCreateDeleteDataMngByData(this, ref root, data_ref.rt);
            InitCreateDeleteDataMngByData(this, ref po, ref data_ref.po);
            InitCreateDeleteDataMngByData(this, ref pc, ref data_ref.pc);
            RecursionCreateMng(root);
            RecursionCreateMng(po);
            RecursionCreateMng(pc);
        }

        /// <summary>
        /// The parameters are filled before the child areas run their own InitDataSelf, so dic_pars
        /// is already set while they do.
        /// </summary>
        public override void InitDataSelf()
        {
            base.InitDataSelf();
            InitDataPars();
            InitDataSelf(root);
            InitDataSelf(po);
            InitDataSelf(pc);
        }
        /// <summary>
        /// With no data or no ps list, the method returns early and dic_pars keeps its previous
        /// value, which is null on the first run.
        /// </summary>
        private void InitDataPars()
        {
            DataBoard data_ref = this.GetDataRef<DataBoard>();
            if (data_ref == null || data_ref.ps == null) return;
            DataBoardSinglePar.ToDic(data_ref.ps, ref dic_pars);
        }
        /// <summary>
        /// Belong areas are set only after every child has finished InitDataLast, because
        /// FindBelongArea calls CheckAtIn on all of them.
        /// </summary>
        public override void InitDataLast()
        {
            base.InitDataLast();
            InitDataLast(this.root);
            InitDataLast(this.po);
            InitDataLast(this.pc);
            InitDataLastAreaBelong();
        }
        /// <summary>
        /// Only open and closed areas get a belong area here; null entries are skipped. The root is
        /// never assigned one in this pass.
        /// </summary>
        private void InitDataLastAreaBelong()
        {
            if (po != null)
            {
                for (int i = 0; i < po.Count; i++)
                {
                    MngBoardAreaSingleOpen op = po[i];
                    if (op == null) continue;
                    op.SetBelongArea(FindBelongArea(op));
                }
            }
            if (pc != null)
            {
                for (int i = 0; i < pc.Count; i++)
                {
                    MngBoardAreaSingleClose op = pc[i];
                    if (op == null) continue;
                    op.SetBelongArea(FindBelongArea(op));
                }
            }
        }
        /// <summary>
        /// Scans the other open areas, then the closed ones, and keeps the innermost one that
        /// target lies in. Example: A contains B and B contains C. For target C, A matches first
        /// and becomes the result. B also matches, and B.CheckAtIn(A) is true, so B replaces A. If
        /// B came first, A would not replace it, because A is not inside B. If nothing contains
        /// target, the root is returned; a root target gets null.
        /// </summary>
        private MngBoardAreaSingle FindBelongArea(MngBoardAreaSingle target)
        {
            if (target == null) return null;
            MngBoardAreaSingle result = null;
            if (po != null)
            {
                for (int i = 0; i < po.Count; i++)
                {
                    MngBoardAreaSingleOpen op = po[i];
                    if (op == null || op==target) continue;
                    if (target.CheckAtIn(op)) 
                    {
                        // The first match is taken as is. Later matches replace it only when they
                        // lie inside it, which narrows the result toward the innermost area.
                        if (result == null) { result=op;continue; }
                        if(op.CheckAtIn(result))result=op;
                    }
                }
            }
            if (pc != null)
            {
                for (int i = 0; i < pc.Count; i++)
                {
                    MngBoardAreaSingleClose op = pc[i];
                    if (op == null || op == target) continue;
                    if (target.CheckAtIn(op))
                    {
                        if (result == null) { result = op; continue; }
                        if (op.CheckAtIn(result)) result = op;
                    }
                }
            }
            if (result == null) result = root;
            // This check runs after the root fallback, so a root target ends with null even though
            // the fallback just set it to root.
            if (target == root) result = null;
            return result;
        }
        public override void InitMng()
        {
            base.InitMng();
            InitMng(this.root);
            InitMng(this.po);
            InitMng(this.pc);
        }
        /// <summary>
        /// Returns only direct children, meaning areas whose belong area is exactly target; deeper
        /// descendants are not included. The result is a new list, empty when nothing matches; a
        /// null target gives null. Belong areas come from InitDataLast, so calling this before that
        /// pass finds nothing reliable.
        /// </summary>
        public List<MngBoardAreaSingle> FindChildAreas(MngBoardAreaSingle target)
        {
            if (target == null) return null;
            List<MngBoardAreaSingle> result = new List<MngBoardAreaSingle>();
            if (po != null)
            {
                for (int i = 0; i < po.Count; i++)
                {
                    MngBoardAreaSingleOpen op = po[i];
                    if (op == null) continue;
                    if (op.GetBelongArea() != target) continue;
                    result.Add(op);
                }
            }
            if (pc != null)
            {
                for (int i = 0; i < pc.Count; i++)
                {
                    MngBoardAreaSingleClose op = pc[i];
                    if (op == null) continue;
                    if (op.GetBelongArea() != target) continue;
                    result.Add(op);
                }
            }
            return result;
        }
        /// <summary>
        /// Used by FindAtAreaByCurentPoint. The innermost area whose un-chamfered polygon holds the
        /// point is kept in p. An area whose polygon is null is ignored.
        /// </summary>
        private void FindLastAreaByCurentPoint(Vector2 curent_point, MngBoardAreaSingle target, ref MngBoardAreaSingle p)
        {
            // A target that is this board object is skipped by reference comparison.
            if (target == (MngBoard)this) return;
            List<Vector2> list = target.GetPolygonNoChamferMM();
            // An area with no un-chamfered polygon can neither become p nor replace it.
            if (list == null) return;
            bool check_in = HelperGeo.CheckPointInPolygon(list, curent_point);
            if (check_in)
            {
                if (p == null)
                {
                    p = target;
                    return;
                }

                // p's polygon and the candidate's polygon go to CheckPointsInPolygon; when it
                // returns true the candidate replaces p. That lets a later nested area take over
                // from an earlier enclosing one. p's polygon is non-null here, because p was only
                // set from a non-null polygon.
                bool is_in = HelperGeo.CheckPointsInPolygon(p.GetPolygonNoChamferMM(), list);
                if (is_in) p = target;
                return;
            }
        }
        /// <summary>
        /// Open areas are tested before closed ones, and the result carries over between the two
        /// loops. Example: a point inside B, where B is nested in A, returns B; a point outside
        /// every sub-area returns the root. The root's own polygon is never tested, so the root is
        /// returned even for a point outside it.
        /// </summary>
        public MngBoardAreaSingle FindAtAreaByCurentPoint(Vector2 curent_point)
        {
            MngBoardAreaSingle result = null;
            if (po != null)
            {
                for (int i = 0; i < po.Count; i++)
                {
                    MngBoardAreaSingleOpen target = po[i];
                    FindLastAreaByCurentPoint(curent_point, target, ref result);
                }
            }
            if (pc != null)
            {
                for (int i = 0; i < pc.Count; i++)
                {
                    MngBoardAreaSingleClose target = pc[i];
                    FindLastAreaByCurentPoint(curent_point, target, ref result);
                }
            }
            if (result == null) result = root;
            return result;
        }
        /// <summary>
        /// Reports false, not true, when there is no DataBoard.
        /// </summary>
        public bool CheckIsClear()
        {
            DataBoard data_ref = this.GetDataRef<DataBoard>();
            if (data_ref == null) return false;
            return data_ref.CheckIsClear();
        }
        public Vector3 GetForward()
        {
            return this.forward;
        }
        public Vector3 GetUp()
        {
            return this.up;
        }
        public Vector3 GetRight()
        {
            return this.right;
        }
        public MngBoardAreaSingleRoot GetAreaRoot()
        {
            return this.root;
        }
        public List<MngBoardAreaSingleOpen> GetAreaOpens()
        {
            return this.po;
        }
        public List<MngBoardAreaSingleClose> GetAreaCloses()
        {
            return this.pc;
        }
        public Dictionary<string, float> GetDicPars()
        {
            return this.dic_pars;
        }        
        /// <summary>
        /// With no DataBoard, thickness falls back to 1, while length and width below fall back to
        /// 0.
        /// </summary>
        public float GetThicknessMM()
        {
            DataBoard data_ref = GetDataRef<DataBoard>();
            if (data_ref == null)
                return 1;
            return data_ref.GetThicknessMM();
        }
        public float GetBoardLengthMM()
        {
            DataBoard data_ref = GetDataRef<DataBoard>();
            if (data_ref == null)
                return 0;
            return data_ref.GetBoardLengthMM();
        }
        public float GetBoardWidthMM()
        {
            DataBoard data_ref = GetDataRef<DataBoard>();
            if (data_ref == null)
                return 0;
            return data_ref.GetBoardWidthMM();
        }
        /// <summary>
        /// With no DataBoard, the flags are left exactly as the caller passed them, so callers must
        /// initialize them first.
        /// </summary>
        public void GetMirror(ref bool b_mirror_x,ref bool b_mirror_y)
        {
            DataBoard data_ref = GetDataRef<DataBoard>();
            if (data_ref == null)
                return;
            data_ref.GetMirror(ref b_mirror_x, ref b_mirror_y);
        }
        /// <summary>
        /// The board spans X and Z from the origin, so its center is half the length and half the
        /// width at Y 0. Example: length 600 and width 400 give (300, 0, 200). The guard tests
        /// dic_pars rather than the data, so before InitDataSelf this returns zero even if
        /// DataBoard exists.
        /// </summary>
        public Vector3 GetCurentWorldCenterMM()
        {
            if (dic_pars == null) return Vector3.zero;
            return new Vector3(GetBoardLengthMM()*0.5f,0,GetBoardWidthMM()*0.5f);
        }
        /// <summary>
        /// Returns length on X, thickness on Y and width on Z, for example (600, 18, 400). Like the
        /// center, it returns zero while dic_pars is null.
        /// </summary>
        public Vector3 GettCurentWorldSizeMM()
        {
            if (dic_pars == null) return Vector3.zero;
            return new Vector3(GetBoardLengthMM(), GetThicknessMM(), GetBoardWidthMM());
        }
        public void CtrlMirrorX()
        {
            DataBoard data_ref = GetDataRef<DataBoard>();
            if (data_ref == null)
                return;
            data_ref.CtrlMirrorX();
        }
        public void CtrlMirrorY()
        {
            DataBoard data_ref = GetDataRef<DataBoard>();
            if (data_ref == null)
                return;
            data_ref.CtrlMirrorY();
        }
        public bool CtrlSetMirror(bool b_mirror_x, bool b_mirror_y)
        {
            DataBoard data_ref = GetDataRef<DataBoard>();
            if (data_ref == null)
                return false;
            return data_ref.CtrlSetMirror(b_mirror_x, b_mirror_y);
        }
        public bool CtrlClear()
        {
            DataBoard data_ref = GetDataRef<DataBoard>();
            if (data_ref == null)
                return false;
            return data_ref.CtrlClear();
        }
        /// <summary>
        /// The Ctrl methods change only DataBoard; none of them updates root, po or pc. The void
        /// overloads silently do nothing when there is no DataBoard, while the others report false
        /// or null.
        /// </summary>
        public bool CtrlDelete(DataBoardAreaSingle target)
        {
            DataBoard data_ref = GetDataRef<DataBoard>();
            if (data_ref == null)
                return false;
            return data_ref.CtrlDelete(target);
        }
        public DataBoardAreaSingleOpen CtrlAddAreaSingleOpen(List<DataBoardAnchorPoint> curent_temp_points)
        {
            DataBoard data_ref = GetDataRef<DataBoard>();
            if (data_ref == null)
                return null;
            return data_ref.CtrlAddAreaSingleOpen(curent_temp_points);
        }

        public void CtrlAddAreaSingleOpen(DataBoardAreaSingleOpen target)
        {
            DataBoard data_ref = GetDataRef<DataBoard>();
            if (data_ref == null)
                return;
            data_ref.AddSinglePolOpen(target);
        }

        /// <summary>
        /// Forwards dic_pars along with the four describe groups, so it depends on InitDataSelf
        /// having run; before that, the DataBoard call receives null parameters.
        /// </summary>
        public DataBoardAreaSingleClose CtrlAddAreaSingleClose(
EnumLineType t,
DataBoardValueFloatDescribeGroup x_min
, DataBoardValueFloatDescribeGroup y_min
, DataBoardValueFloatDescribeGroup x_max
, DataBoardValueFloatDescribeGroup y_max)
        {
            DataBoard data_ref = GetDataRef<DataBoard>();
            if (data_ref == null)
                return null;
            return data_ref.CtrlAddAreaSingleClose(this.dic_pars, t, x_min, y_min, x_max, y_max);
        }

        public void CtrlAddAreaSingleClose(
                DataBoardAreaSingleClose target)
        {
            DataBoard data_ref = GetDataRef<DataBoard>();
            if (data_ref == null)
                return;
            data_ref.AddSinglePolClose(target);
        }

        public void CtrlAddAreaSingle(DataBoardAreaSingle target)
        {
            DataBoard data_ref = GetDataRef<DataBoard>();
            if (data_ref == null)
                return;
            data_ref.CtrlAddAreaSingle(target);
        }
        /// <summary>
        /// The Forward, Back and Side groups below share one pattern, one per face. Setters return
        /// false when there is no DataBoard, and getters fall back to -1 for the texture id, null
        /// for the material name and 0 for the rotation.
        /// </summary>
        public bool CtrlSetMatForward(long tid, string mat_name)
        {
            DataBoard data_ref = GetDataRef<DataBoard>();
            if (data_ref == null) return false;
            return data_ref.CtrlSetMatForward(tid, mat_name);
        }
        public bool CtrlSetTextureIDForward(long tid)
        {
            DataBoard data_ref = GetDataRef<DataBoard>();
            if (data_ref == null) return false;
            return data_ref.CtrlSetTextureIDForward(tid);
        }
        public bool CtrlSetMaterialNameForward(string mat_name)
        {
            DataBoard data_ref = GetDataRef<DataBoard>();
            if (data_ref == null) return false;
            return data_ref.CtrlSetMaterialNameForward(mat_name);
        }
        public bool CtrlSetUVRotateForward(int v)
        {
            DataBoard data_ref = GetDataRef<DataBoard>();
            if (data_ref == null) return false;
            return data_ref.CtrlSetUVRotateForward(v);
        }
        public void CtrlAddUVRotate90Forward()
        {
            DataBoard data_ref = GetDataRef<DataBoard>();
            if (data_ref == null) return;
            data_ref.CtrlAddUVRotate90Forward();
        }
        public long GetTextureIDForward()
        {
            DataBoard data_ref = GetDataRef<DataBoard>();
            if (data_ref == null) return -1;
            return data_ref.GetTextureIDForward();
        }
        public string GetMaterialNameForward()
        {
            DataBoard data_ref = GetDataRef<DataBoard>();
            if (data_ref == null) return null;
            return data_ref.GetMaterialNameForward();
        }
        public int GetRoatateForward()
        {
            DataBoard data_ref = GetDataRef<DataBoard>();
            if (data_ref == null) return 0;
            return data_ref.GetRoatateForward();
        }
        public bool CtrlSetMatBack(long tid, string mat_name)
        {
            DataBoard data_ref = GetDataRef<DataBoard>();
            if (data_ref == null) return false;
            return data_ref.CtrlSetMatBack(tid, mat_name);
        }
        public bool CtrlSetTextureIDBack(long tid)
        {
            DataBoard data_ref = GetDataRef<DataBoard>();
            if (data_ref == null) return false;
            return data_ref.CtrlSetTextureIDBack(tid);
        }
        public bool CtrlSetMaterialNameBack(string mat_name)
        {
            DataBoard data_ref = GetDataRef<DataBoard>();
            if (data_ref == null) return false;
            return data_ref.CtrlSetMaterialNameBack(mat_name);
        }
        public bool CtrlSetUVRotateBack(int v)
        {
            DataBoard data_ref = GetDataRef<DataBoard>();
            if (data_ref == null) return false;
            return data_ref.CtrlSetUVRotateBack(v);
        }
        public void CtrlAddUVRotate90Back()
        {
            DataBoard data_ref = GetDataRef<DataBoard>();
            if (data_ref == null) return;
            data_ref.CtrlAddUVRotate90Back();
        }
        public long GetTextureIDBack()
        {
            DataBoard data_ref = GetDataRef<DataBoard>();
            if (data_ref == null) return -1;
            return data_ref.GetTextureIDBack();
        }
        public string GetMaterialNameBack()
        {
            DataBoard data_ref = GetDataRef<DataBoard>();
            if (data_ref == null) return null;
            return data_ref.GetMaterialNameBack();
        }
        public int GetRoatateBack()
        {
            DataBoard data_ref = GetDataRef<DataBoard>();
            if (data_ref == null) return 0;
            return data_ref.GetRoatateBack();
        }
        public bool CtrlSetMatSide(long tid, string mat_name)
        {
            DataBoard data_ref = GetDataRef<DataBoard>();
            if (data_ref == null) return false;
            return data_ref.CtrlSetMatSide(tid, mat_name);
        }
        public bool CtrlSetTextureIDSide(long tid)
        {
            DataBoard data_ref = GetDataRef<DataBoard>();
            if (data_ref == null) return false;
            return data_ref.CtrlSetTextureIDSide(tid);
        }
        public bool CtrlSetMaterialNameSide(string mat_name)
        {
            DataBoard data_ref = GetDataRef<DataBoard>();
            if (data_ref == null) return false;
            return data_ref.CtrlSetMaterialNameSide(mat_name);
        }
        public bool CtrlSetUVRotateSide(int v)
        {
            DataBoard data_ref = GetDataRef<DataBoard>();
            if (data_ref == null) return false;
            return data_ref.CtrlSetUVRotateSide(v);
        }
        public void CtrlAddUVRotate90Side()
        {
            DataBoard data_ref = GetDataRef<DataBoard>();
            if (data_ref == null) return;
            data_ref.CtrlAddUVRotate90Side();
        }
        public long GetTextureIDSide()
        {
            DataBoard data_ref = GetDataRef<DataBoard>();
            if (data_ref == null) return -1;
            return data_ref.GetTextureIDSide();
        }
        public string GetMaterialNameSide()
        {
            DataBoard data_ref = GetDataRef<DataBoard>();
            if (data_ref == null) return null;
            return data_ref.GetMaterialNameSide();
        }
        public int GetRoatateSide()
        {
            DataBoard data_ref = GetDataRef<DataBoard>();
            if (data_ref == null) return 0;
            return data_ref.GetRoatateSide();
        }

        /// <summary>
        /// All 2D and 3D conversions go through HelperV32's UpDown pair. The list overloads return
        /// an empty list, not null, for null input.
        /// </summary>
        public Vector2 Vector3ToVector2(Vector3 target)
        {
            return HelperV32.Vector3ToVector2UpDown(target);
        }
        public List<Vector2> Vector3ToVector2(List<Vector3> target)
        {
            List<Vector2> result = new List<Vector2>();
            if (target == null) return result;
            for (int i = 0; i < target.Count; i++)
            {
                result.Add(Vector3ToVector2(target[i]));
            }
            return result;
        }
        public List<List<Vector2>> Vector3ToVector2(List<List<Vector3>> target)
        {
            List<List<Vector2>> result = new List<List<Vector2>>();
            if (target == null) return result;
            for (int i = 0; i < target.Count; i++)
            {
                result.Add(Vector3ToVector2(target[i]));
            }
            return result;
        }
        /// <summary>
        /// This single-point conversion is virtual, and both list overloads call it, so an override
        /// also changes the list conversions. Only this overload gives y a default of 0.
        /// </summary>
        public virtual Vector3 Vector2ToVector3(Vector2 target, float y = 0)
        {
            return HelperV32.Vector2ToVector3UpDown(target, y);
        }
        public List<Vector3> Vector2ToVector3(List<Vector2> target, float y)
        {
            List<Vector3> result = new List<Vector3>();
            if (target == null) return result;
            for (int i = 0; i < target.Count; i++)
            {
                result.Add(Vector2ToVector3(target[i], y));
            }
            return result;
        }
        public List<List<Vector3>> Vector2ToVector3(List<List<Vector2>> target, float y)
        {
            List<List<Vector3>> result = new List<List<Vector3>>();
            if (target == null) return result;
            for (int i = 0; i < target.Count; i++)
            {
                result.Add(Vector2ToVector3(target[i], y));
            }
            return result;
        }

        /// <summary>
        /// Unlike the Vector3/Vector2 list overloads, a null input is returned as null rather than
        /// an empty list. Otherwise a new nested list is built and the input is left unchanged.
        /// </summary>
        public List<List<Vector2>> DataPoint2ToLastPoint2MM(List<List<Vector2>> target_mm)
        {
            if (target_mm == null) return target_mm;
            List<List<Vector2>> result = new List<List<Vector2>>();
            for (int i = 0; i < target_mm.Count; i++)
            {
                result.Add(this.DataPoint2ToLastPoint2MM(target_mm[i]));
            }
            return result;
        }
        public List<Vector2> DataPoint2ToLastPoint2MM(List<Vector2> target_mm)
        {
            if (target_mm == null) return target_mm;
            List<Vector2> result = new List<Vector2>();
            for (int i = 0; i < target_mm.Count; i++)
            {
                result.Add(this.DataPoint2ToLastPoint2MM(target_mm[i]));
            }
            return result;
        }
        /// <summary>
        /// Each point is converted by HelperBoardAnchorNode with this board passed in, so the
        /// result can depend on the board's current state.
        /// </summary>
        public Vector2 DataPoint2ToLastPoint2MM(Vector2 target_mm)
        {
            return HelperBoardAnchorNode.DataPoint2ToLastPoint2MM(this, target_mm);
        }
        public List<List<Vector2>> LastPoint2ToDataPoint2MM(List<List<Vector2>> target_mm)
        {
            if (target_mm == null) return target_mm;
            List<List<Vector2>> result = new List<List<Vector2>>();
            for (int i = 0; i < target_mm.Count; i++)
            {
                result.Add(LastPoint2ToDataPoint2MM(target_mm[i]));
            }
            return result;
        }
        public List<Vector2> LastPoint2ToDataPoint2MM(List<Vector2> target_mm)
        {
            if (target_mm == null) return target_mm;
            List<Vector2> result = new List<Vector2>();
            for (int i = 0; i < target_mm.Count; i++)
            {
                result.Add(LastPoint2ToDataPoint2MM(target_mm[i]));
            }
            return result;
        }
        /// <summary>
        /// The reverse-named counterpart of DataPoint2ToLastPoint2MM; it uses the same null
        /// handling and builds a new list the same way.
        /// </summary>
        public Vector2 LastPoint2ToDataPoint2MM(Vector2 target_mm)
        {
            return HelperBoardAnchorNode.LastPoint2ToDataPoint2MM(this, target_mm);
        }
        /// <summary>
        /// Both overloads resolve describe values against dic_pars and return zero when there is no
        /// DataBoard. They do not guard a null dic_pars.
        /// </summary>
        public Vector2 GetDescribeVector2(DataBoardAnchorPoint point)
        {
            if (this.GetDataRef<DataBoard>() == null) return Vector2.zero;
            return HelperBoardAnchorNode.GetDescribeVector2(point, dic_pars);
        }
        public Vector2 GetDescribeVector2(DataBoardValueFloatDescribeGroup xg, DataBoardValueFloatDescribeGroup yg)
        {
            if (this.GetDataRef<DataBoard>() == null) return Vector2.zero;
            return HelperBoardAnchorNode.GetDescribeVector2(xg, yg, dic_pars);
        }
        /// <summary>
        /// Reverses the list in place when exactly one mirror flag is set, because a single mirror
        /// flips a polygon's winding while two mirrors together keep it. Example: x mirrored and y
        /// not reverses the list; both mirrored, or neither, leaves it unchanged. With no
        /// DataBoard, both flags stay false and nothing is reversed.
        /// </summary>
        public void TakeDataPolToLastPolReverse(ref List<Vector2> target_mm)
        {
            if (target_mm == null) return;
            bool b_mirror_x = false;
            bool b_mirror_y = false;
            GetMirror(ref b_mirror_x, ref b_mirror_y);
            bool check_re = (b_mirror_x && !b_mirror_y) || (!b_mirror_x && b_mirror_y);
            if (!check_re) return;
            target_mm.Reverse();
        }
        /// <summary>
        /// Each inner list is reversed in place and written back to its own slot; null inner lists
        /// are skipped by the single-list overload.
        /// </summary>
        public void TakeDataPolToLastPolReverse(ref List<List<Vector2>> target_mm)
        {
            if (target_mm == null) return;
            for (int i = 0; i < target_mm.Count; i++)
            {
                var e = target_mm[i];
                TakeDataPolToLastPolReverse(ref e);
                target_mm[i] = e;
            }
        }
    }
}
