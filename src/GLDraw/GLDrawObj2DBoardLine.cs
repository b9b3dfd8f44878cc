/*
 * Draws an open board line in a 2D editor view and passes editing commands on to the manager that
 * owns it. The constructor stores the camera and manager, caches the manager's data, and builds
 * the drawing straight away through InitInfo. InitInfo clears earlier primitives and draws the
 * path without chamfer as a blue polyline. It then adds draggable handles that depend on the line
 * type: one for arc or sine lines, and two plus a guide polyline for bezier lines. The node-moving
 * Ctrl methods rebuild the drawing themselves, while delete, type and parameter changes only
 * forward the call, leaving the redraw to Refrsh or InitInfo.
 */
using System.Collections.Generic;
using UnityEngine;

using Custom.Mng;
using Custom.Mng.Board;

using Custom.Data;
using Custom.Data.Board;

using System;
using Data.Common;

namespace GLDraw
{
    public class GLDrawObj2DBoardLine : GLDrawObj2DBoard, IGLDrawObjBoardLineOpen
    {
        /// <summary>
        /// Manager that owns the line; when it is null, queries return false, null or a default,
        /// and commands do nothing.
        /// </summary>
        public MngBoardLineOpen mng { get; protected set; }
        /// <summary>
        /// Cached once from the manager in the constructor and stays null when no manager is given.
        /// </summary>
        public DataBoardLineOpen data { get; protected set; }

        public GLDrawObj2DBoardLine(EditorControl2D cam, MngBoardLineOpen mng)
        {
            this.cam = cam;

            this.mng = mng;
            if (this.mng != null)
            {
                this.data = this.mng.GetDataRef<DataBoardLineOpen>();
            }

            // The drawing is built here so a new object shows without a separate call.
            InitInfo();
        }

        /// <summary>
        /// The manager's own data is reinitialised, then its last data, and only then is the
        /// drawing rebuilt, so InitInfo reads the refreshed points.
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
        /// Deletion is refused with no manager, or when the line belongs to an
        /// MngBoardAreaSingleRoot.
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
        /// Returns the chamfered path, while InitInfo draws the path without chamfer; null without
        /// a manager.
        /// </summary>
        public override List<Vector2> GetKuangXuanBoundPath()
        {
            if (mng == null)
            {
                return null;
            }
            return mng.GetPathChamferMM();
        }

        /// <summary>
        /// A single-element list, which holds null when no data was cached.
        /// </summary>
        public override List<object> GetPrtObjs()
        {
            return new List<object> { data };
        }

        public override void InitInfo()
        {
            // Clearing first makes repeated calls replace the primitives instead of stacking them.
            Clear();

            if (mng == null)
            {
                return;
            }

            // Each point is converted with DataPoint2ToLastPoint2MM; with fewer than two points
            // nothing is drawn, not even the handles.
            List<Vector2> list = DataPoint2ToLastPoint2MM(mng, mng.GetPathNoChamferMM());
            if (list.Count < 2)
            {
                return;
            }

            AddPathLine2D(list
                , null
                , GLDrawObjColorType.e_color_blue255
                , 15
                , 4
                );
            
            // Shared outer and inner sizes for every handle drawn below.
            int normalSize = 35;
            int innerSize = 10;

            // Control points sit in the nodes without chamfer: index 0 for arc and sine lines,
            // indices 0 and 1 for bezier lines; a null list draws no handles.
            List<MngBoardNodeNoChamfer> listNoc = mng.GetNodesNoChamfer();
            if (listNoc != null)
            {
                
                EnumLineType type = mng.GetLineOpenType();
                MngBoardNode start = mng.GetStartNode();
                MngBoardNode end = mng.GetEndNode();
                // A missing start or end node stops handle drawing for every type, although only
                // the bezier guide uses these points.
                if (start == null || end == null)
                {
                    return;
                }
                Vector2 pstart = DataPoint2ToLastPoint2MM(mng, start.GetPointMM());
                Vector2 pend = DataPoint2ToLastPoint2MM(mng, end.GetPointMM());

                if (type == EnumLineType.lineopen_arc)
                {
                    // An empty list or a null first node leaves the arc with no handle.
                    if (listNoc.Count >= 1 && listNoc[0] != null)
                    {
                        Vector2 pc = DataPoint2ToLastPoint2MM(mng, listNoc[0].GetPointMM());

                        AddlCtrlFillPoint2DScreen(GLDrawObjCtrlType.ctrl_openline_arc_node
                                , pc
                                , normalSize
                                , innerSize
                                , GLDrawObjColorType.e_color_green200
                                , GLDrawObjColorType.e_color_255_128_64_255
                                );
                    }
                }
                else if (type == EnumLineType.lineopen_bezier)
                {
                    if (listNoc.Count >= 2 
                        && listNoc[0] != null 
                        && listNoc[1] != null)
                    {
                        Vector2 pc1 = DataPoint2ToLastPoint2MM(mng, listNoc[0].GetPointMM());
                        Vector2 pc2 = DataPoint2ToLastPoint2MM(mng, listNoc[1].GetPointMM());

                        // Guide polyline from start through both control points to end, passed
                        // with e_none unlike the handles, which carry their own control types.
                        AddCtrlPathLine2D(GLDrawObjCtrlType.e_none
                                , new List<Vector2>
                                {
                                    pstart,
                                    pc1,
                                    pc2,
                                    pend
                                }
                                , GLDrawObjColorType.e_color_green200
                                , null
                                , null
                                , 2
                                );

                        // Each bezier handle gets its own control type so the two handles can be
                        // told apart; both need non-null nodes at indices 0 and 1.
                        AddlCtrlFillPoint2DScreen(GLDrawObjCtrlType.ctrl_openline_bse_node1
                                , pc1
                                , normalSize
                                , innerSize
                                , GLDrawObjColorType.e_color_green200
                                , GLDrawObjColorType.e_color_255_128_64_255
                                );
                        AddlCtrlFillPoint2DScreen(GLDrawObjCtrlType.ctrl_openline_bse_node2
                                , pc2
                                , normalSize
                                , innerSize
                                , GLDrawObjColorType.e_color_green200
                                , GLDrawObjColorType.e_color_255_128_64_255
                                );
                    }
                }
                else if (type == EnumLineType.lineopen_sin)
                {
                    // Same rule as the arc: the handle needs a non-empty list and a non-null first
                    // node.
                    if (listNoc.Count > 0 && listNoc[0] != null)
                    {
                        Vector2 pc = DataPoint2ToLastPoint2MM(mng, listNoc[0].GetPointMM());

                        AddlCtrlFillPoint2DScreen(GLDrawObjCtrlType.ctrl_openline_sin_node
                                , pc
                                , normalSize
                                , innerSize
                                , GLDrawObjColorType.e_color_green200
                                , GLDrawObjColorType.e_color_255_128_64_255
                                );
                    }
                }
            }
        }

        /// <summary>
        /// Forwards only; the drawing is not rebuilt here.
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
        /// Forwards only; call Refrsh or InitInfo afterwards to show the new type.
        /// </summary>
        public bool CtrlSetLineType(EnumLineType i)
        {
            if (mng == null)
            {
                return false;
            }

            return mng.CtrlSetLineType(i);
        }

        public bool CtrlSetLineOpenPars(string k, DataBoardValueFloatDescribeGroup v)
        {
            if (mng == null)
            {
                return false;
            }

            return mng.CtrlSetLineOpenPars(k, v);
        }

        /// <summary>
        /// After the manager moves the node, InitInfo rebuilds the drawing so the handle follows
        /// it.
        /// </summary>
        public void CtrlArcLineNode(DataBoardAnchorPoint cur)
        {
            if (mng == null)
            {
                return;
            }

            mng.CtrlArcLineNode(cur);

            InitInfo();
        }

        /// <summary>
        /// Same as CtrlArcLineNode, for the first bezier control point.
        /// </summary>
        public void CtrlBezierLineNode1(DataBoardAnchorPoint cur)
        {
            if (mng == null)
            {
                return;
            }

            mng.CtrlBezierLineNode1(cur);

            InitInfo();
        }

        /// <summary>
        /// Same as CtrlArcLineNode, for the second bezier control point.
        /// </summary>
        public void CtrlBezierLineNode2(DataBoardAnchorPoint cur)
        {
            if (mng == null)
            {
                return;
            }

            mng.CtrlBezierLineNode2(cur);

            InitInfo();
        }

        /// <summary>
        /// Same as CtrlArcLineNode, for the sine control node.
        /// </summary>
        public void CtrlSinLineNode(DataBoardAnchorPoint cur)
        {
            if (mng == null)
            {
                return;
            }

            mng.CtrlSinLineNode(cur);

            InitInfo();
        }


        /// <summary>
        /// Falls back to straight when there is no manager.
        /// </summary>
        public EnumLineType GetLineOpenType()
        {
            if (mng == null)
            {
                return EnumLineType.straight;
            }

            return mng.GetLineOpenType();
            
        }

        public List<DataBoardSingleParDescribe> GetLineOpenPars()
        {
            if (mng == null)
            {
                return null;
            }

            return mng.GetLineOpenPars();
        }

        /// <summary>
        /// Finds the enclosing MngBoard through the parent chain; returns null if there is no
        /// manager or no board.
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

    }

}
