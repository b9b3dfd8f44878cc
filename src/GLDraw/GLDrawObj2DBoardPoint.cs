/*
 * Draws one board node in a 2D editor view: its marker, chamfer handles chosen by chamfer type,
 * and a marker for its anchor. It also turns editor gestures into changes on the node's manager or
 * data. InitInfo draws blue markers for a movable node and black ones for a node that belongs to
 * an MngBoardAreaSingleRoot. Dragging a chamfer handle uses the distance from the node to the
 * mouse as the new value of the "r", "pl" or "nl" parameter. SetAnchor rewrites the node's x and y
 * so that they become offsets from a new anchor.
 */
using System.Collections.Generic;
using UnityEngine;

using Custom.Mng;
using Custom.Mng.Board;

using Custom.Data;
using Custom.Data.Board;
using Data.Common;

namespace GLDraw
{
    public class GLDrawObj2DBoardPoint : GLDrawObj2DBoard, IGLDrawObjBoardPoint
    {
        /// <summary>
        /// Manager that owns the node; null makes queries return false, null or none and commands
        /// do nothing.
        /// </summary>
        public MngBoardNode mng { get; protected set; }
        /// <summary>
        /// Taken from the manager in the constructor; null when the manager is null.
        /// </summary>
        public DataBoardNode data { get; protected set; }

        public GLDrawObj2DBoardPoint(EditorControl2D cam, MngBoardNode mng)
        {
            this.cam = cam;
            this.mng = mng;
            this.data = this.mng?.GetDataRef<DataBoardNode>();

            InitInfo();
        }

        /// <summary>
        /// Movement is refused with no manager, or when the node belongs to an
        /// MngBoardAreaSingleRoot; InitInfo also uses this to choose the marker colours.
        /// </summary>
        public override bool CheckCanMove()
        {
            if (mng == null)
            {
                return false;
            }

            MngBoardAreaSingleRoot a = mng.GetBelong<MngBoardAreaSingleRoot>();
            if (a != null)
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Same rule as CheckCanMove.
        /// </summary>
        public bool CheckCanDelete()
        {
            if (mng == null)
            {
                return false;
            }

            MngBoardAreaSingleRoot a = mng.GetBelong<MngBoardAreaSingleRoot>();
            if (a != null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// A single-element list, which holds null when data is null.
        /// </summary>
        public override List<object> GetPrtObjs()
        {
            return new List<object> { data };
        }
        public override void InitInfo()
        {
            // Clearing first makes a redraw replace the earlier primitives.
            Clear();
            if (mng == null)
            {
                return;
            }

            int sizeMajor = 35;
            int sizeInner = 10;

            if (sizeMajor < 10)
            {
                sizeMajor = 10;
            }

            // The minor size is 60% of the major size, rounded: 35 * 0.6 gives 21.
            int sizeMiaor = Mathf.RoundToInt(sizeMajor * 0.6f);

            // The node position is converted with DataPoint2ToLastPoint2MM before drawing.
            Vector2 c = DataPoint2ToLastPoint2MM(mng, mng.GetPointMM());
            // Movable nodes get blue rings; nodes held by an MngBoardAreaSingleRoot get black
            // ones.
            if (CheckCanMove())
            {
                AddlFill2DPointCircularScreen(c
                , sizeMajor
                , sizeMiaor
                , sizeInner
                , GLDrawObjColorType.e_color_blue200
                , GLDrawObjColorType.e_color_255_128_64_255
                );

                AddlFill2DPointCircularScreen(c
                , sizeMiaor
                , sizeInner
                , GLDrawObjColorType.e_color_blue100
                , GLDrawObjColorType.e_color_255_128_64_100
                );
            }
            else
            {
                AddlFill2DPointCircularScreen(c
                , sizeMajor
                , sizeMiaor
                , sizeInner
                , GLDrawObjColorType.e_color_black200
                , GLDrawObjColorType.e_color_255_128_64_255
                );

                AddlFill2DPointCircularScreen(c
                , sizeMiaor
                , sizeInner
                , GLDrawObjColorType.e_color_black100
                , GLDrawObjColorType.e_color_255_128_64_100
                );
            }

            // Arc types draw one handle at the first cut point; cut and orthogonal draw two, green
            // on the first point and blue on the second; other types draw none.
            ChamferingType type = mng.GetChamfierType();

            if (type == ChamferingType.arc)
            {
                Vector2 pmove = DataPoint2ToLastPoint2MM(mng, mng.GetChamferJieQuPoint1());

                AddlCtrlFillPoint2DScreen(GLDrawObjCtrlType.ctrl_cham_arc_r
                        , pmove
                        , sizeMiaor
                        , sizeInner
                        , GLDrawObjColorType.e_color_green100
                        , GLDrawObjColorType.e_color_255_128_64_255
                        );
            }
            else if (type == ChamferingType.arc_un)
            {
                Vector2 pmove = DataPoint2ToLastPoint2MM(mng, mng.GetChamferJieQuPoint1());

                AddlCtrlFillPoint2DScreen(GLDrawObjCtrlType.ctrl_cham_un_arc_r
                        , pmove
                        , sizeMiaor
                        , sizeInner
                        , GLDrawObjColorType.e_color_green100
                        , GLDrawObjColorType.e_color_255_128_64_255
                        );
            }
            else if (type == ChamferingType.cut)
            {
                Vector2 pmove = DataPoint2ToLastPoint2MM(mng, mng.GetChamferJieQuPoint1());
                Vector2 pmove2 = DataPoint2ToLastPoint2MM(mng, mng.GetChamferJieQuPoint2());

                AddlCtrlFillPoint2DScreen(GLDrawObjCtrlType.ctrl_cham_cut_pl
                        , pmove
                        , sizeMiaor
                        , sizeInner
                        , GLDrawObjColorType.e_color_green100
                        , GLDrawObjColorType.e_color_255_128_64_255
                        );

                AddlCtrlFillPoint2DScreen(GLDrawObjCtrlType.ctrl_cham_cut_nl
                        , pmove2
                        , sizeMiaor
                        , sizeInner
                        , GLDrawObjColorType.e_color_blue100
                        , GLDrawObjColorType.e_color_255_128_64_255
                        );
            }
            else if (type == ChamferingType.orthogonal)
            {
                Vector2 pmove = DataPoint2ToLastPoint2MM(mng, mng.GetChamferJieQuPoint1());
                Vector2 pmove2 = DataPoint2ToLastPoint2MM(mng, mng.GetChamferJieQuPoint2());

                AddlCtrlFillPoint2DScreen(GLDrawObjCtrlType.ctrl_cham_orthogonal_pl
                        , pmove
                        , sizeMiaor
                        , sizeInner
                        , GLDrawObjColorType.e_color_green100
                        , GLDrawObjColorType.e_color_255_128_64_255
                        );

                AddlCtrlFillPoint2DScreen(GLDrawObjCtrlType.ctrl_cham_orthogonal_nl
                        , pmove2
                        , sizeMiaor
                        , sizeInner
                        , GLDrawObjColorType.e_color_blue100
                        , GLDrawObjColorType.e_color_255_128_64_255
                        );
            }

            // The anchor marker is drawn only when data and both coordinates exist.
            if (data != null && data.x != null && data.y != null)
            {
                // A copy with x and y set to 0 gives, through GetDescribeVector2, the position the
                // node's anchor resolves to at zero offset; the node's own data is left unchanged.
                DataBoardNode ptx = Tool.Copy.CopyData<DataBoardNode>(data);
                ptx.x.SetD(0);
                ptx.y.SetD(0);

                Vector2 ptemp = Custom.Helper.HelperBoardAnchorNode.GetDescribeVector2(ptx, GetBoardParsDic());

                // Drawn at size sizeInner * 8, which is 80 with the sizes above.
                AddlCtrlFillPointAnchor2DScreen(GLDrawObjCtrlType.on_ctrl_point_anchor
                , ptemp
                , sizeInner * 8
                , GLDrawObjColorType.e_color_yellow100
                , GLDrawObjColorType.e_color_yellow100
                );

                AddCtrllLine2DPointAnchorScreen(GLDrawObjCtrlType.on_ctrl_point_anchor
                    , ptemp
                    , sizeInner * 8
                    , GLDrawObjColorType.e_color_green200
                    , GLDrawObjColorType.e_color_yellow255
                    , null
                    , 2
                    );
            }

        }

        /// <summary>
        /// Reinitialises the manager's own data, then its last data, then rebuilds the drawing.
        /// </summary>
        public void Refrsh()
        {
            if (mng == null)
            {
                return;
            }

            mng.InitDataSelf();
            mng.InitDataLast();
            InitInfo();
        }

        /// <summary>
        /// Moves through the data object, not the manager, and does not redraw.
        /// </summary>
        public bool CtrlMovePoint(DataBoardAnchorPoint cur)
        {
            if (data == null)
            {
                return false;
            }

            return data.CtrlMovePoint(cur);
        }

        public bool CtrlChangeChamferingType(ChamferingType t)
        {
            if (mng == null)
            {
                return false;
            }

            return mng.CtrlChangeChamferingType(t);
        }


        public bool CtrlSetChamferingPars(string k, DataBoardValueFloatDescribeGroup v)
        {
            if (mng == null)
            {
                return false;
            }

            return mng.CtrlSetChamferingPars(k, v);
        }

        /// <summary>
        /// The new value is the straight distance in millimetres from the node to the mouse, for
        /// example a node at (0,0) and a mouse at (30,40) give 50. A missing parameter starts as a
        /// fresh group of 0 with no describe entries, and a rejected SetNewValue stops before
        /// anything reaches the manager.
        /// </summary>
        bool CtrlSetDesChamferingJieJuLen(Vector2 mouse_pos_mm, string k)
        {
            if (data == null)
            {
                return false;
            }

            float ps = Vector2.Distance(mng.GetPointMM(), mouse_pos_mm);

            DataBoardValueFloatDescribeGroup xx = data.GetDesChamferingPar(k);
            if (xx == null)
            {
                xx = new DataBoardValueFloatDescribeGroup(0, new DataBoardValueFloatDescribe[] { });
            }

            if (!xx.SetNewValue(ps, GetBoardParsDic()))
            {
                return false;
            }

            return CtrlSetChamferingPars(k, xx);
        }

        /// <summary>
        /// Sets the chamfer parameter "r" from the mouse position.
        /// </summary>
        public bool CtrlSetDesChamferingR(Vector2 mouse_pos_mm)
        {
            return CtrlSetDesChamferingJieJuLen(mouse_pos_mm, "r");
        }

        /// <summary>
        /// Sets the chamfer parameter "pl" from the mouse position.
        /// </summary>
        public bool CtrlSetDesChamferingPL(Vector2 mouse_pos_mm)
        {
            return CtrlSetDesChamferingJieJuLen(mouse_pos_mm, "pl");
        }

        /// <summary>
        /// Sets the chamfer parameter "nl" from the mouse position.
        /// </summary>
        public bool CtrlSetDesChamferingNL(Vector2 mouse_pos_mm)
        {
            return CtrlSetDesChamferingJieJuLen(mouse_pos_mm, "nl");
        }


        /// <summary>
        /// Forwards to the manager without rebuilding the drawing.
        /// </summary>
        public bool CtrlDelete()
        {
            if (mng == null)
            {
                return false;
            }

            return mng.CtrlDelete();
        }

        /// <summary>
        /// Lets the enclosing MngBoardAreaSingleOpen fill p and n; both are left unchanged if there
        /// is no manager or no such area.
        /// </summary>
        public void FindXiangLin(ref MngBoardNode p, ref MngBoardNode n)
        {
            if (mng == null)
            {
                return;
            }

            MngBoardAreaSingleOpen mam = mng.FindMngByParents<MngBoardAreaSingleOpen>();
            if (mam == null)
            {
                return;
            }

            mam.FindXiangLin(mng, ref p, ref n);
        }

        /// <summary>
        /// Always allows changing the chamfer type.
        /// </summary>
        public bool CheckCanChamfierType()
        {
            return true;
        }

        /// <summary>
        /// Returns none when there is no manager.
        /// </summary>
        public ChamferingType GetChamfierType()
        {
            if (mng == null)
            {
                return ChamferingType.none;
            }

            return mng.GetChamfierType();
            
        }

        public List<DataBoardSingleParDescribe> GetChamferPars()
        {
            if (mng == null)
            {
                return null;
            }

            return mng.GetChamferPars();
        }

        /// <summary>
        /// Finds the enclosing MngBoard through the parent chain; null if either lookup fails.
        /// </summary>
        public Dictionary<string, float> GetBoardParsDic()
        {
            if (mng == null)
            {
                return null;
            }

            MngBoard pMngBoard = mng.FindMngByParents<MngBoard>();
            if (pMngBoard == null)
            {
                return null;
            }
            return pMngBoard.GetDicPars();
        }

        /// <summary>
        /// The anchor is copied with zero offset to find its base position, and the node's new x
        /// and y are its current position minus that base. For example, a node at (100,50) with an
        /// anchor base at (30,20) gets x 70 and y 30. The passed anchor is not changed.
        /// </summary>
        public void SetAnchor(DataBoardAnchorPoint anchor)
        {
            if (data == null)
            {
                return;
            }

            DataBoardAnchorPoint dat = Tool.Copy.CopyData<DataBoardAnchorPoint>(anchor);
            dat.x.SetD(0);
            dat.y.SetD(0);
            Vector2 ptx = Custom.Helper.HelperBoardAnchorNode.GetDescribeVector2(dat, GetBoardParsDic());

            Vector2 ptminus = Custom.Helper.HelperBoardAnchorNode.GetDescribeVector2(data, GetBoardParsDic()) - ptx;

            dat.x.SetD(ptminus.x);
            dat.y.SetD(ptminus.y);

            data.SetX(dat.x);
            data.SetY(dat.y);

        }

    }

}
