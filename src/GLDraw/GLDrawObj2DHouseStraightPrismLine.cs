/*
 * Draws one open line of a straight prism in a 2D editor view. It draws a yellow path through the
 * line's points, plus draggable handles at the start and end, and, depending on the line kind, an
 * arc, Bezier or sine node. Geometry always comes from the manager's LineOpen, so every edit goes
 * through the manager first. The optional parent NewStraightPrismMng is then re-initialised, and
 * InitInfo rebuilds the draw items. Center and size queries merge the paths of several such
 * objects and scale the result by 1/1000.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GLDraw
{
    public class GLDrawObj2DHouseStraightPrismLine : GLDrawObj2D, IGLDrawObjChooseInfoLine
    {
        //同一组件下的实例
        public List<GLDrawObj2DHouseStraightPrismLine> brthers { get; protected set; }

        public NewStraightPrismLineMng mng { get; protected set; }

        public Data.House.Client.CStraightPrismLine data { get; protected set; }

        //构造函数
        public GLDrawObj2DHouseStraightPrismLine(EditorControl2D cam,
            NewStraightPrismLineMng mng,
            List<GLDrawObj2DHouseStraightPrismLine> brthers)
        {

            this.cam = cam;

            this.mng = mng;

            // The list reference is stored as given, so entries the owner adds or removes later
            // are seen by MoveStart and MoveEnd.
            this.brthers = brthers;

            // With no manager, data stays null and every method below either returns early or
            // falls back to a default.
            if (this.mng != null)
            {
                this.data = this.mng.GetDataRef<Data.House.Client.CStraightPrismLine>();
            }

            InitInfo();

        }

        /// <summary>
        /// Merges the path points of every object in list that is this type, skipping other types,
        /// null managers and empty paths. It then takes GeometryHelper.GetCenter of the merged
        /// points and divides by 1000, so a center of (1500, 2000) becomes (1.5, 2.0). Returns null
        /// when no points were gathered.
        /// </summary>
        public override Vector2? GetObjCenterM2(List<GLDrawObj2D> list)
        {
            if (list == null || list.Count == 0)
                return null;

            List<Vector2> list_all_path = new List<Vector2>();

            for (int i = 0; i < list.Count; i++)
            {
                GLDrawObj2DHouseStraightPrismLine obj
                   = list[i] as GLDrawObj2DHouseStraightPrismLine;

                if (obj == null || obj.mng == null) continue;

                //路径信息
                LineOpen line = obj.mng.GetLine();

                if (line == null) continue;

                List<Vector2> list_ = line.GetPaths();
                if (list_ == null || list_.Count == 0) continue;

                list_all_path.AddRange(list_);

            }

            if (list_all_path.Count == 0) return null;

            Vector2 v_center = GeometryHelper.GetCenter(list_all_path);

            list_all_path.Clear();
            list_all_path = null;
            return v_center / 1000.0f;
        }

        /// <summary>
        /// Gathers points the same way as GetObjCenterM2 but returns their bounding size divided by
        /// 1000; points spanning 3000 by 500 give (3, 0.5).
        /// </summary>
        public override Vector2? GetObjSizeM2(List<GLDrawObj2D> list)
        {
            if (list == null || list.Count == 0)
                return null;

            List<Vector2> list_all_path = new List<Vector2>();

            for (int i = 0; i < list.Count; i++)
            {
                GLDrawObj2DHouseStraightPrismLine obj
                   = list[i] as GLDrawObj2DHouseStraightPrismLine;

                if (obj == null || obj.mng == null) continue;

                //路径信息
                LineOpen line = obj.mng.GetLine();

                if (line == null) continue;

                List<Vector2> list_ = line.GetPaths();
                if (list_ == null || list_.Count == 0) continue;

                list_all_path.AddRange(list_);

            }

            if (list_all_path.Count == 0) return null;

            Vector2 v_size_msm2 = GeometryHelper.GetBoundsSize(list_all_path);

            list_all_path.Clear();
            list_all_path = null;
            return v_size_msm2 / 1000.0f;

        }

        public Data.Common.EnumLineType IGetLineType()
        {
            // Without a manager the line reports itself as straight.
            if (mng == null) return Data.Common.EnumLineType.straight;

            return mng.GetLineType(); 
        }

        /// <summary>
        /// Returns false without a manager; only a successful change triggers InitMng, which
        /// re-initialises the enclosing prism manager.
        /// </summary>
        public bool ISetLineType(Data.Common.EnumLineType t)
        {
            if (mng == null) return false;

            bool b = mng.ChangeLineType(t);

            if (b) InitMng();
   
            return b;
        }

        /// <summary>
        /// Looks for a NewStraightPrismMng among the manager's parents and calls Init on it;
        /// nothing happens if none is found.
        /// </summary>
        private void InitMng()
        {
            if (mng == null) return;

            NewStraightPrismMng parent_mng = mng.FindMngByParents<NewStraightPrismMng>();

            if (parent_mng != null)
            { 
                parent_mng.Init();
            }
        }
        
        public override List<object> GetPrtObjs()
        {
            // The list holds null when the object was built without a manager.
            return new List<object>() { data };
        }

        //初始化
        public override void InitInfo()
        {
            // Every move method ends in InitInfo, so it starts with Clear before adding the path
            // and handles again.
            Clear();

            if (mng == null) return;

            LineOpen line = mng.GetLine();

            if (line == null) return;

            List<Vector2> paths = line.GetPaths();
            // A path line needs at least two points; a shorter path leaves only the handles drawn.
            if (paths.Count >= 2)
            {
                AddPathLine2D(paths,
                    null,
                    GLDrawObjColorType.e_color_yellow200,
                    10,
                    4
                    );
            }

            // Size argument shared by every handle added below.
            int fPix = 120;
            AddlCtrlFillPoint2D(
                GLDrawObjCtrlType.on_ctrl_straight_prism_line_start, line.start,
                fPix, 10
                , GLDrawObjColorType.e_color_255_128_64_255,
                GLDrawObjColorType.e_color_255_128_64_255);

            AddlCtrlFillPoint2D(
               GLDrawObjCtrlType.on_ctrl_straight_prism_line_end, line.end,
               fPix, 10
               , GLDrawObjColorType.e_color_255_128_64_255,
               GLDrawObjColorType.e_color_255_128_64_255);

            // The extra handles depend on the concrete line type: one node for an arc, two for a
            // Bezier, one for a sine line. Any other LineOpen gets only the start and end handles.
            if (line is LineOpenArc)
            {
                LineOpenArc arc_line = line as LineOpenArc;
                if (arc_line != null)
                {
                    AddlCtrlFillPoint2D(
                     GLDrawObjCtrlType.on_ctrl_straight_prism_line_arc_node, arc_line.node,
                     fPix, 10,
                     GLDrawObjColorType.e_color_yellow255,
                     GLDrawObjColorType.e_color_yellow255);
                }
            }
            else if (line is LineBezier)//贝塞尔
            {
                LineBezier bse_line = line as LineBezier;
                if (bse_line != null)
                {
                    AddlCtrlFillPoint2D(
                          GLDrawObjCtrlType.on_ctrl_straight_prism_line_bse_node1, bse_line.node1,
                          fPix, 10,
                          GLDrawObjColorType.e_color_yellow255,
                          GLDrawObjColorType.e_color_yellow255);

                    AddlCtrlFillPoint2D(
                          GLDrawObjCtrlType.on_ctrl_straight_prism_line_bse_node2, bse_line.node2,
                          fPix, 10,
                          GLDrawObjColorType.e_color_yellow255,
                          GLDrawObjColorType.e_color_yellow255);
                }
            }
            else if (line is LineOpenSin)
            {
                LineOpenSin arc_line = line as LineOpenSin;
                if (arc_line != null)
                {
                    AddlCtrlFillPoint2D(
                    GLDrawObjCtrlType.on_ctrl_straight_prism_line_sin_node, arc_line.node,
                    fPix, 10,
                    GLDrawObjColorType.e_color_yellow255,
                    GLDrawObjColorType.e_color_yellow255);
                }
            }
        }


        /// <summary>
        /// Moves the start point through the manager and optionally re-initialises the parent
        /// prism. It then calls InitInfo on every non-null entry in brthers; this instance is
        /// redrawn only if it is in that list.
        /// </summary>
        public void MoveStart(Vector2 v_mm, bool b_update_mng)
        {
            if (mng == null) return;

            mng.MoveStart(v_mm);

            if (b_update_mng) InitMng();

            if (brthers != null)
            {
                for (int i = 0; i < brthers.Count; i++)
                {
                    if (brthers[i] == null) continue;

                    brthers[i].InitInfo();
                }
            }

        }

        /// <summary>
        /// Same steps as MoveStart, applied to the end point.
        /// </summary>
        public void MoveEnd(Vector2 v_mm, bool b_update_mng)
        {
            if (mng == null) return;

            mng.MoveEnd(v_mm);

            if (b_update_mng) InitMng();

            if (brthers != null)
            {
                for (int i = 0; i < brthers.Count; i++)
                {
                    if (brthers[i] == null) continue;

                    brthers[i].InitInfo();
                }
            }
        }

        /// <summary>
        /// The parent is re-initialised only when the manager reports the node moved and
        /// b_update_mng is true. This instance is always redrawn, but siblings are not refreshed.
        /// </summary>
        public void MoveArcNode(Vector2 v_mm, bool b_update_mng)
        {
            if (mng == null) return;

            bool b = mng.MoveArcNode(v_mm);

            if (b && b_update_mng) InitMng();

            this.InitInfo();
        }

        /// <summary>
        /// Same pattern as MoveArcNode, for the first Bezier handle.
        /// </summary>
        public void MoveBSENode1(Vector2 v_mm, bool b_update_mng)
        {
            if (mng == null) return;

            bool b = mng.MoveBSENode1(v_mm);

            if (b && b_update_mng) InitMng();

            this.InitInfo();
        }

        /// <summary>
        /// Same pattern as MoveArcNode, for the second Bezier handle.
        /// </summary>
        public void MoveBSENode2(Vector2 v_mm, bool b_update_mng)
        {
            if (mng == null) return;

            bool b = mng.MoveBSENode2(v_mm);

            if (b && b_update_mng) InitMng();

            this.InitInfo();
        }

        /// <summary>
        /// Same pattern as MoveArcNode, for the sine line's node.
        /// </summary>
        public void MoveSinNode(Vector2 v_mm, bool b_update_mng)
        {
            if (mng == null) return;

            bool b = mng.MoveSinNode(v_mm);

            if (b && b_update_mng) InitMng();

            this.InitInfo();
        }
    }
}
