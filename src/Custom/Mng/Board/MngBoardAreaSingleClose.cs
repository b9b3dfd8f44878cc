/*
 * Manages a closed board area whose outline comes from a shape type, one centre node and a set of
 * named float parameters. RecursionCreateMng builds the centre manager from the data. InitDataSelf
 * resolves the parameters against the owning MngBoard's dictionary, then computes the unchamfered
 * polygon and three drag control points. InitDataLast copies that polygon as the chamfered one.
 * The MoveCtrlPoint methods turn a mouse position into a new length, width or WJXInR value and
 * write it back into the data object through the Ctrl setters; most other members delegate to that
 * data and return null or false when it is missing.
 */
using Custom.Data.Board;
using Custom.Helper;
using Data.Common;
using System.Collections.Generic;
using Tool;
using UnityEngine;

namespace Custom.Mng.Board
{
    public class MngBoardAreaSingleClose : MngBoardAreaSingle
    {
        /// <summary>
        /// Manager of the data's c node, matched to data.c in RecursionCreateMng and used as the
        /// anchor position of the generated outline.
        /// </summary>
        private MngBoardNodeNoChamfer center;
        /// <summary>
        /// Parameter values resolved for this area's shape in InitDataSelfLinePars and read by the
        /// polygon builder. It keeps its previous value, which is null at first, when no MngBoard
        /// parent is found.
        /// </summary>
        private Dictionary<string, float> dic_pars = null;

        /// <summary>
        /// Control points in mm, each passed by ref to HelperBoardLine.GetLinePolygonMM. The
        /// MoveCtrlPoint methods read them and return early while a point they need has no value.
        /// </summary>
        private Vector2? point_length_ctrl = null;
        private Vector2? point_width_ctrl = null;
        private Vector2? point_wjx_o_ctrl = null;

        protected override void RecursionCreateMng()
        {
            base.RecursionCreateMng();
            DataBoardAreaSingleClose data = GetDataRef<DataBoardAreaSingleClose>();
            if (data == null) return;
            // Matches center to data.c before recursing, so the child exists before any
            // InitDataSelf pass reaches it.
            InitCreateDeleteDataMngByData(this, ref center, data.c);
            RecursionCreateMng(center);
        }
        public override void InitDataSelf()
        {
            base.InitDataSelf();
            InitDataSelf(center);
            // The parameters must be resolved before the polygon is built, because
            // InitDataPolNoChamfer reads this.dic_pars.
            InitDataSelfLinePars();

            InitDataPolNoChamfer();
        }
        private void InitDataSelfLinePars()
        {
            MngBoard mng = FindMngByParents<MngBoard>();
            if (mng == null) return;
            Dictionary<string, float> dic_pars = mng.GetDicPars();
            // GetCloseLinePars runs CheckAddPar first, so the data is updated against the board
            // dictionary before its parameter list is converted into this.dic_pars.
            DataBoardSingleParDescribe.ToDic(GetCloseLinePars(), dic_pars, ref this.dic_pars);
        }
        private void InitDataPolNoChamfer()
        {
            // Without a centre manager there is no anchor, so the previous polygon and control
            // points are kept unchanged.
            if (center == null) return;
            // Falls back to a rectangle when no data object is attached; otherwise the stored t is
            // cast to the line type.
            EnumLineType type = EnumLineType.lineclose_rect;
            var data = GetDataRef<DataBoardAreaSingleClose>();
            if (data != null)
            {
                type = (EnumLineType)data.t;
            }
            Vector2 pos = center.GetPointMM();
            // Builds the outline around the centre position from the resolved parameters and
            // refreshes the three control points in the same call.
            HelperBoardLine.GetLinePolygonMM(type, pos, dic_pars, ref pol_no_chamfer_mm, ref point_length_ctrl, ref point_width_ctrl, ref point_wjx_o_ctrl);
        }
        public override void InitDataLast()
        {
            base.InitDataLast();
            // Closed areas add no corner chamfers here, so the chamfered outline is a plain copy
            // of the unchamfered one. An existing list is cleared and reused rather than replaced.
            InitDataPolChamfer();
            //init cli
            InitDataLastPolChamferCli();
        }
        private void InitDataPolChamfer()
        {
            if (pol_chamfer_mm == null)
            {
                pol_chamfer_mm = new List<Vector2>();
            }
            else
            {
                pol_chamfer_mm.Clear();
            }
            // The result is an empty list when no unchamfered polygon was built.
            if (pol_no_chamfer_mm != null)
            {
                pol_chamfer_mm.AddRange(pol_no_chamfer_mm);
            }
        }
        public override void InitMng()
        {
            base.InitMng();
            InitMng(center);
        }
        public MngBoardNodeNoChamfer GetMngCenter()
        {
            return center;
        }
        public EnumLineType GetCloseLineType()
        {
            var data = GetDataRef<DataBoardAreaSingleClose>();
            if (data == null)
            {
                // Reports a rectangle without data, matching the fallback in InitDataPolNoChamfer.
                return EnumLineType.lineclose_rect;
            }
            return data.GetCloseLineType();
        }
        public List<DataBoardSingleParDescribe> GetCloseLinePars()
        {
            // Runs CheckAddPar against the board dictionary before reading, so callers see the
            // list after that update.
            CheckAddPar();
            DataBoardAreaSingleClose data = GetDataRef<DataBoardAreaSingleClose>();
            if (data == null)
            {
                return null;
            }
            return data.GetCloseLinePar();
        }
        public Vector2? GetCtrlLenthPointDataMM()
        {
            return point_length_ctrl;
        }
        public Vector2? GetCtrlWidthPointDataMM()
        {
            return point_width_ctrl;
        }
        public Vector2? GetCtrlWJXOPointDataMM()
        {
            return point_wjx_o_ctrl;
        }
        /// <summary>
        /// Always allowed for closed areas; CtrlMoveMM and Copy still check these first.
        /// </summary>
        public override bool CheckCanMove()
        {
            return true;
        }
        public override bool CheckCanCopy()
        {
            return true;
        }
        public override bool CheckCanDelete()
        {
            return true;
        }
        /// <summary>
        /// Does nothing without a MngBoard parent or data; otherwise the data compares its
        /// parameters with the board dictionary.
        /// </summary>
        public void CheckAddPar()
        {
            MngBoard mng = FindMngByParents<MngBoard>();
            if (mng == null) return;
            DataBoardAreaSingleClose data = GetDataRef<DataBoardAreaSingleClose>();
            if (data == null) return;
            data.CheckAddPar(mng.GetDicPars());
        }
        /// <summary>
        /// The getters below return null when no data is attached. The MoveCtrlPoint methods take
        /// that as the cue to create a new group.
        /// </summary>
        public DataBoardValueFloatDescribeGroup GetLineCloseDesPar(string k)
        {
            DataBoardAreaSingleClose data = GetDataRef<DataBoardAreaSingleClose>();
            if (data == null) return null;
            return data.GetLineCloseDesPar(k);
        }
        public DataBoardValueFloatDescribeGroup GetLineCloseDesParLength()
        {
            DataBoardAreaSingleClose data = GetDataRef<DataBoardAreaSingleClose>();
            if (data == null) return null;
            return data.GetLineCloseDesParLength();
        }
        public DataBoardValueFloatDescribeGroup GetLineCloseDesParWidth()
        {
            DataBoardAreaSingleClose data = GetDataRef<DataBoardAreaSingleClose>();
            if (data == null) return null;
            return data.GetLineCloseDesParWidth();
        }
        public DataBoardValueFloatDescribeGroup GetLineCloseDesParAngle()
        {
            DataBoardAreaSingleClose data = GetDataRef<DataBoardAreaSingleClose>();
            if (data == null) return null;
            return data.GetLineCloseDesParAngle();
        }
        public DataBoardValueFloatDescribeGroup GetLineCloseDesParMirror()
        {
            DataBoardAreaSingleClose data = GetDataRef<DataBoardAreaSingleClose>();
            if (data == null) return null;
            return data.GetLineCloseDesParMirror();
        }
        public DataBoardValueFloatDescribeGroup GetLineCloseDesParSideNum()
        {
            DataBoardAreaSingleClose data = GetDataRef<DataBoardAreaSingleClose>();
            if (data == null) return null;
            return data.GetLineCloseDesParSideNum();
        }
        public DataBoardValueFloatDescribeGroup GetLineCloseDesParWJXInR()
        {
            DataBoardAreaSingleClose data = GetDataRef<DataBoardAreaSingleClose>();
            if (data == null) return null;
            return data.GetLineCloseDesParWJXInR();
        }
        /// <summary>
        /// Returns the data's own result, but CheckAddPar runs either way, so parameters for the
        /// newly set type are checked right after the switch.
        /// </summary>
        public bool CtrlChangeCloseLineType(EnumLineType i)
        {
            DataBoardAreaSingleClose data = GetDataRef<DataBoardAreaSingleClose>();
            if (data == null)
            {
                return false;
            }
            bool r = data.CtrlSetLineType(i);
            CheckAddPar();
            return r;
        }
        public bool CtrlSetCenter(DataBoardNodeNoChamfer v)
        {
            DataBoardAreaSingleClose data = GetDataRef<DataBoardAreaSingleClose>();
            if (data == null)
            {
                return false;
            }
            return data.CtrlSetCenter(v);
        }
        /// <summary>
        /// Each setter below returns false without data and otherwise passes the data's result
        /// through. None of them updates the polygon or control points held in this class.
        /// </summary>
        public bool CtrlSetLineClosePars(string k, DataBoardValueFloatDescribeGroup v)
        {
            DataBoardAreaSingleClose data = GetDataRef<DataBoardAreaSingleClose>();
            if (data == null)
            {
                return false;
            }
            return data.CtrlSetLineCloseDesPars(k, v);
        }
        public bool CtrlSetLineCloseDesParsLength(DataBoardValueFloatDescribeGroup v)
        {
            DataBoardAreaSingleClose data = GetDataRef<DataBoardAreaSingleClose>();
            if (data == null)
            {
                return false;
            }
            return data.CtrlSetLineCloseDesParsLength(v);
        }
        public bool CtrlSetLineCloseDesParsWidth(DataBoardValueFloatDescribeGroup v)
        {
            DataBoardAreaSingleClose data = GetDataRef<DataBoardAreaSingleClose>();
            if (data == null)
            {
                return false;
            }
            return data.CtrlSetLineCloseDesParsWidth(v);
        }
        public bool CtrlSetLineCloseDesParsAngle(DataBoardValueFloatDescribeGroup v)
        {
            DataBoardAreaSingleClose data = GetDataRef<DataBoardAreaSingleClose>();
            if (data == null)
            {
                return false;
            }
            return data.CtrlSetLineCloseDesParsAngle(v);
        }
        public bool CtrlSetLineCloseDesParsMirror(DataBoardValueFloatDescribeGroup v)
        {
            DataBoardAreaSingleClose data = GetDataRef<DataBoardAreaSingleClose>();
            if (data == null)
            {
                return false;
            }
            return data.CtrlSetLineCloseDesParsMirror(v);
        }
        public bool CtrlSetLineCloseDesParsSideNum(DataBoardValueFloatDescribeGroup v)
        {
            DataBoardAreaSingleClose data = GetDataRef<DataBoardAreaSingleClose>();
            if (data == null)
            {
                return false;
            }
            return data.CtrlSetLineCloseDesParsSideNum(v);
        }
        public bool CtrlSetLineCloseDesParsWJXInR(DataBoardValueFloatDescribeGroup v)
        {
            DataBoardAreaSingleClose data = GetDataRef<DataBoardAreaSingleClose>();
            if (data == null)
            {
                return false;
            }
            return data.CtrlSetLineCloseDesParsWJXInR(v);
        }
        /// <summary>
        /// The base class moves first, then the data object is shifted by the same mm offset.
        /// </summary>
        public override void CtrlMoveMM(float data_dpos_x_mm, float data_dpos_y_mm)
        {
            if (!CheckCanMove()) return;
            base.CtrlMoveMM(data_dpos_x_mm, data_dpos_y_mm);
            DataBoardAreaSingleClose data = GetDataRef<DataBoardAreaSingleClose>();
            if (data == null)
            {
                return;
            }
            data.CtrlMoveMM(data_dpos_x_mm, data_dpos_y_mm);
        }
        /// <summary>
        /// Returns null when copying is not allowed or there is no data. Otherwise the data is
        /// duplicated with Tool.Copy.CopyData, moved by the offset and registered with the owning
        /// MngBoard. Without such a parent, the copy is still returned but is not added.
        /// </summary>
        public override DataBoardAreaSingle Copy(float data_dpos_x_unit, float data_dpos_y_unit)
        {
            if (!CheckCanCopy()) return null;
            DataBoardAreaSingleClose data = GetDataRef<DataBoardAreaSingleClose>();
            if (data == null)
            {
                return null;
            }

            DataBoardAreaSingleClose new_data = Tool.Copy.CopyData(data);
            if (new_data != null)
            {
                // The offset arguments go straight into CtrlMoveMM, so they act as mm.
                new_data.CtrlMoveMM(data_dpos_x_unit, data_dpos_y_unit);
            }
            MngBoard mng = FindMngByParents<MngBoard>();
            if (mng != null)
            {
                mng.CtrlAddAreaSingleClose(new_data);
            }
            return new_data;
        }
        /// <summary>
        /// Handles dragging the length handle, which needs both the centre and the width control
        /// point.
        /// </summary>
        public void MoveCtrlPointLength(Vector2 data_mouse_pos_mm)
        {
            MngBoard mng = FindMngByParents<MngBoard>();
            if (mng == null) return;
            Dictionary<string, float> dic_pars = mng.GetDicPars();
            if (center == null ||
                !point_width_ctrl.HasValue
                )
            {
                return;
            }
            Vector2 center_p = center.GetPointMM();
            Vector2 p1 = point_width_ctrl.Value;
            // The measured value is doubled to give the new length. For example, a
            // HelperGeo.GetDistance result of 30 mm sets the length to 60 mm.
            float new_v = HelperGeo.GetDistance(center_p, p1, data_mouse_pos_mm) * 2;
            DataBoardValueFloatDescribeGroup des_var = GetLineCloseDesParLength();
            // When no group is stored, a new one is built from the value. SetNewValue is then
            // applied with the board dictionary, and a false result ends the drag without writing
            // anything.
            if (des_var == null) 
            {
                des_var = new DataBoardValueFloatDescribeGroup(new_v);
            }
            if (!des_var.SetNewValue(new_v, dic_pars)) return;
            CtrlSetLineCloseDesParsLength(des_var);
        }
        /// <summary>
        /// Mirrors MoveCtrlPointLength with the roles swapped: the width is measured against the
        /// length control point, and both control points must exist.
        /// </summary>
        public void MoveCtrlPointWidth(Vector2 data_mouse_pos_mm)
        {
            MngBoard mng = FindMngByParents<MngBoard>();
            if (mng == null) return;
            Dictionary<string, float> dic_pars = mng.GetDicPars();
            if (center == null ||
                !point_length_ctrl.HasValue ||
                !point_width_ctrl.HasValue
                )
            {
                return;
            }
            Vector2 center_p = center.GetPointMM();
            Vector2 p2 = point_length_ctrl.Value;
            float new_v = HelperGeo.GetDistance(center_p, p2, data_mouse_pos_mm) * 2;
            DataBoardValueFloatDescribeGroup des_var = GetLineCloseDesParWidth();
            if (des_var == null)
            {
                des_var = new DataBoardValueFloatDescribeGroup(new_v);
            }
            if (!des_var.SetNewValue(new_v, dic_pars)) return;
            CtrlSetLineCloseDesParsWidth(des_var);
        }
        public void MoveCtrlPointWJXO(Vector2 data_mouse_pos_mm)
        {
            MngBoard mng = FindMngByParents<MngBoard>();
            if (mng == null) return;
            Dictionary<string, float> dic_pars = mng.GetDicPars();
            if (center == null)
            {
                return;
            }
            Vector2 center_p = center.GetPointMM();           
            // The plain centre-to-mouse distance, not doubled, becomes the WJXInR value. For
            // example, a mouse 3 mm right of and 4 mm above the centre gives 5.
            float new_v = Vector2.Distance(center_p, data_mouse_pos_mm) ;
            DataBoardValueFloatDescribeGroup des_var = GetLineCloseDesParWJXInR();
            if (des_var == null)
            {
                des_var = new DataBoardValueFloatDescribeGroup(new_v);
            }
            if (!des_var.SetNewValue(new_v, dic_pars)) return;
            CtrlSetLineCloseDesParsWJXInR(des_var);
        }
    }
}
