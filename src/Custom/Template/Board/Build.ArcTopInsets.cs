/*
 * Builds five fixed parametric board templates, 76, 76_1, 77, 77_1 and 78, each made the same way
 * and written out with Save before it is returned. Each method creates a DataBoard, sets the
 * default thickness and registers named millimetre parameters. It then adds a root area: a
 * four-node closed outline spanning L by W. Next it adds a second, open area whose corner
 * coordinates are expressions over the same parameter names. The numbered variants differ in the
 * second area: "_1" uses a hole fill instead of a fill with two 5f values, 77 adds an arc edge,
 * and 78 adds two more nodes around that arc.
 */
using UnityEngine;
using Data.Common;
using Custom.Data.Board;
using LitJson;
using Config;
using UnityEngine.SceneManagement;

namespace Custom.Template.Board
{
    public static partial class Build
    {
        #region �װ�ģ����������ʱ
        /// <summary>
        /// Template 76 is an L by W root outline with an inner four-sided open area, all edges
        /// straight. Every parameter is 100 except L and W at 1000, so the inner corners are offset
        /// from the outline by 100-sized terms.
        /// </summary>
        static Custom.Data.Board.DataBoard TestBuildDataBoard76()
        {
            Custom.Data.Board.DataBoard boardData = new Custom.Data.Board.DataBoard();
            // Thickness is set first, before any parameters or areas are added, in every template
            // here.
            boardData.SetThicknessMM(DEFAULT_THICKNESS_MM);
            // Every name used later in ToSS or the ToInt helpers must be registered here, because
            // the node and arc coordinates refer to parameters only by these strings.
            boardData.AddPars(ToPar("L", 1000));
            boardData.AddPars(ToPar("W", 1000));
            boardData.AddPars(ToPar("A1", 100));
            boardData.AddPars(ToPar("A2", 100));
            boardData.AddPars(ToPar("B1", 100));
            boardData.AddPars(ToPar("B2", 100));

            // Node 1 takes no offsets, node 2 adds W on y, node 3 adds W on y and L on x, and node
            // 4 adds L on x, giving the corners of the 1000 by 1000 outline.
            var pNode1 = ToNode(1);
            var pNode2 = ToNode(2, y_add: ToSS("W"));//ss
            var pNode3 = ToNode(3, y_add: ToSS("W"), x_add: ToSS("L"));//ssl
            var pNode4 = ToNode(4,x_add:ToSS("L"));

            // The four lines chain 1→2→3→4→1 by node id, so the outline is closed and its nodes
            // are walked in a fixed order; reordering the ids would change the edge sequence.
            var pLine1 = ToOpenLine(EnumLineType.straight, pNode1.id, pNode2.id);
            var pLine2 = ToOpenLine(EnumLineType.straight, pNode2.id, pNode3.id);
            var pLine3 = ToOpenLine(EnumLineType.straight, pNode3.id, pNode4.id);
            var pLine4 = ToOpenLine(EnumLineType.straight, pNode4.id, pNode1.id);

            // The root area carries the plain e_fill with no extra values and is registered
            // through AddSingePolOpenRoot. Every other area in this file goes through
            // AddSinglePolOpen instead.
            var pArea1 = new DataBoardAreaSingleRoot(ToFill(CustomBoradAreaFillType.e_fill));
            pArea1.AddNode(pNode1, pNode2, pNode3, pNode4);
            pArea1.AddLineOpen(pLine1, pLine2, pLine3, pLine4);

            boardData.AddSingePolOpenRoot(pArea1);

            // The inner nodes reuse ids 1 to 4, the same ids as the root nodes, so each line joins
            // nodes only within its own area. The four positional ToSS arguments pair L or B1 with
            // B2 or null, and W or A1 with A2 or null.
            var pNode5 = ToNode(1, ToSS("B1"), ToSS(null), ToSS("A1"), ToSS(null));
            var pNode6 = ToNode(2, ToSS("L"), ToSS("B2"), ToSS("A1"), ToSS(null));
            var pNode7 = ToNode(3, ToSS("L"), ToSS("B2"), ToSS("W"), ToSS("A2"));
            var pNode8 = ToNode(4, ToSS("B1"), ToSS(null), ToSS("W"), ToSS("A2"));

            var pLine5 = ToOpenLine(EnumLineType.straight, pNode5.id, pNode6.id);
            var pLine6 = ToOpenLine(EnumLineType.straight, pNode6.id, pNode7.id);
            var pLine7 = ToOpenLine(EnumLineType.straight, pNode7.id, pNode8.id);
            var pLine8 = ToOpenLine(EnumLineType.straight, pNode8.id, pNode5.id);

            // The inner area uses e_fill with the two extra values 5f and 5f; the "_1" variants
            // replace this with e_hole and pass no extra values.
            var pArea2 = new DataBoardAreaSingleOpen(ToFill(CustomBoradAreaFillType.e_fill, 5f, 5f));
            pArea2.AddNode(pNode5, pNode6, pNode7, pNode8);
            pArea2.AddLineOpen(pLine5, pLine6, pLine7, pLine8);
            boardData.AddSinglePolOpen(pArea2);

            // The folder and file name carry the template number, so each variant is saved
            // separately; the returned board is the same object that was saved.
            Save("����ģ��/76_ģ��/", "76_ģ��", boardData);
            return boardData;
        }
        /// <summary>
        /// Identical to template 76 in parameters, nodes and lines; only the fill of the inner area
        /// differs.
        /// </summary>
        static Custom.Data.Board.DataBoard TestBuildDataBoard76_1()
        {
            Custom.Data.Board.DataBoard boardData = new Custom.Data.Board.DataBoard();
            boardData.SetThicknessMM(DEFAULT_THICKNESS_MM);
            boardData.AddPars(ToPar("L", 1000));
            boardData.AddPars(ToPar("W", 1000));
            boardData.AddPars(ToPar("A1", 100));
            boardData.AddPars(ToPar("A2", 100));
            boardData.AddPars(ToPar("B1", 100));
            boardData.AddPars(ToPar("B2", 100));

            var pNode1 = ToNode(1);
            var pNode2 = ToNode(2, y_add: ToSS("W"));//ss
            var pNode3 = ToNode(3, y_add: ToSS("W"), x_add: ToSS("L"));//ssl
            var pNode4 = ToNode(4, x_add: ToSS("L"));

            var pLine1 = ToOpenLine(EnumLineType.straight, pNode1.id, pNode2.id);
            var pLine2 = ToOpenLine(EnumLineType.straight, pNode2.id, pNode3.id);
            var pLine3 = ToOpenLine(EnumLineType.straight, pNode3.id, pNode4.id);
            var pLine4 = ToOpenLine(EnumLineType.straight, pNode4.id, pNode1.id);

            var pArea1 = new DataBoardAreaSingleRoot(ToFill(CustomBoradAreaFillType.e_fill));
            pArea1.AddNode(pNode1, pNode2, pNode3, pNode4);
            pArea1.AddLineOpen(pLine1, pLine2, pLine3, pLine4);

            boardData.AddSingePolOpenRoot(pArea1);

            var pNode5 = ToNode(1, ToSS("B1"), ToSS(null), ToSS("A1"), ToSS(null));
            var pNode6 = ToNode(2, ToSS("L"), ToSS("B2"), ToSS("A1"), ToSS(null));
            var pNode7 = ToNode(3, ToSS("L"), ToSS("B2"), ToSS("W"), ToSS("A2"));
            var pNode8 = ToNode(4, ToSS("B1"), ToSS(null), ToSS("W"), ToSS("A2"));

            var pLine5 = ToOpenLine(EnumLineType.straight, pNode5.id, pNode6.id);
            var pLine6 = ToOpenLine(EnumLineType.straight, pNode6.id, pNode7.id);
            var pLine7 = ToOpenLine(EnumLineType.straight, pNode7.id, pNode8.id);
            var pLine8 = ToOpenLine(EnumLineType.straight, pNode8.id, pNode5.id);

            // Here the inner area is an e_hole instead of the e_fill with 5f values used in
            // template 76.
            var pArea2 = new DataBoardAreaSingleOpen(ToFill(CustomBoradAreaFillType.e_hole));
            pArea2.AddNode(pNode5, pNode6, pNode7, pNode8);
            pArea2.AddLineOpen(pLine5, pLine6, pLine7, pLine8);
            boardData.AddSinglePolOpen(pArea2);

            Save("����ģ��/76_1_ģ��/", "76_1_ģ��", boardData);
            return boardData;
        }
        /// <summary>
        /// Template 77 builds on template 76 by adding parameter A3, which is used at the two upper
        /// inner corners, and by turning the edge between them into an arc.
        /// </summary>
        static Custom.Data.Board.DataBoard TestBuildDataBoard77()
        {
            Custom.Data.Board.DataBoard boardData = new Custom.Data.Board.DataBoard();
            boardData.SetThicknessMM(DEFAULT_THICKNESS_MM);
            boardData.AddPars(ToPar("L", 1000));
            boardData.AddPars(ToPar("W", 1000));
            boardData.AddPars(ToPar("A1", 100));
            boardData.AddPars(ToPar("A2", 100));
            boardData.AddPars(ToPar("A3", 100));
            boardData.AddPars(ToPar("B1", 100));
            boardData.AddPars(ToPar("B2", 100));

            var pNode1 = ToNode(1);
            var pNode2 = ToNode(2, y_add: ToSS("W"));//ss
            var pNode3 = ToNode(3, y_add: ToSS("W"), x_add: ToSS("L"));//ssl
            var pNode4 = ToNode(4, x_add: ToSS("L"));

            var pLine1 = ToOpenLine(EnumLineType.straight, pNode1.id, pNode2.id);
            var pLine2 = ToOpenLine(EnumLineType.straight, pNode2.id, pNode3.id);
            var pLine3 = ToOpenLine(EnumLineType.straight, pNode3.id, pNode4.id);
            var pLine4 = ToOpenLine(EnumLineType.straight, pNode4.id, pNode1.id);

            var pArea1 = new DataBoardAreaSingleRoot(ToFill(CustomBoradAreaFillType.e_fill));
            pArea1.AddNode(pNode1, pNode2, pNode3, pNode4);
            pArea1.AddLineOpen(pLine1, pLine2, pLine3, pLine4);

            boardData.AddSingePolOpenRoot(pArea1);

            // Nodes 5 and 6 match template 76. Nodes 7 and 8 replace the lone A2 with the pair A2
            // and A3.
            var pNode5 = ToNode(1, ToSS("B1"), ToSS(null), ToSS("A1"), ToSS(null));
            var pNode6 = ToNode(2, ToSS("L"), ToSS("B2"), ToSS("A1"), ToSS(null));
            var pNode7 = ToNode(3, ToSS("L"), ToSS("B2"), ToSS("W"), ToSS("A2", "A3"));
            var pNode8 = ToNode(4, ToSS("B1"), ToSS(null), ToSS("W"), ToSS("A2", "A3"));

            var pLine5 = ToOpenLine(EnumLineType.straight, pNode5.id, pNode6.id);
            var pLine6 = ToOpenLine(EnumLineType.straight, pNode6.id, pNode7.id);
            // Only this edge is lineopen_arc; the other three inner edges stay straight.
            var pLine7 = ToOpenLine(EnumLineType.lineopen_arc, pNode7.id, pNode8.id);
            // The arc gets one extra node instead of a radius. Its first group is B1 plus a
            // ToIntChu term applied to L less B1 and B2 with the factor 2f, and its second group
            // is W less A2. That second group leaves out A3, which both endpoints carry, so the
            // extra node's y expression differs from the endpoints' by the A3 term.
            pLine7.AddNodeNoChamfer(ToNodeNoChamfer(ToIntGroup(ToIntAdd("B1", ToIntChu(ToIntSub("L", "B1", "B2"), 2f))), ToIntGroup(ToIntSub("W", "A2"))));
            var pLine8 = ToOpenLine(EnumLineType.straight, pNode8.id, pNode5.id);


            var pArea2 = new DataBoardAreaSingleOpen(ToFill(CustomBoradAreaFillType.e_fill, 5f, 5f));
            pArea2.AddNode(pNode5, pNode6, pNode7, pNode8);
            pArea2.AddLineOpen(pLine5, pLine6, pLine7, pLine8);
            boardData.AddSinglePolOpen(pArea2);

            Save("����ģ��/77_ģ��/", "77_ģ��", boardData);
            return boardData;
        }
        /// <summary>
        /// Same geometry as template 77, including the arc edge and its extra node; only the inner
        /// area fill is changed to e_hole.
        /// </summary>
        static Custom.Data.Board.DataBoard TestBuildDataBoard77_1()
        {
            Custom.Data.Board.DataBoard boardData = new Custom.Data.Board.DataBoard();
            boardData.SetThicknessMM(DEFAULT_THICKNESS_MM);
            boardData.AddPars(ToPar("L", 1000));
            boardData.AddPars(ToPar("W", 1000));
            boardData.AddPars(ToPar("A1", 100));
            boardData.AddPars(ToPar("A2", 100));
            boardData.AddPars(ToPar("A3", 100));
            boardData.AddPars(ToPar("B1", 100));
            boardData.AddPars(ToPar("B2", 100));

            var pNode1 = ToNode(1);
            var pNode2 = ToNode(2, y_add: ToSS("W"));//ss
            var pNode3 = ToNode(3, y_add: ToSS("W"), x_add: ToSS("L"));//ssl
            var pNode4 = ToNode(4, x_add: ToSS("L"));

            var pLine1 = ToOpenLine(EnumLineType.straight, pNode1.id, pNode2.id);
            var pLine2 = ToOpenLine(EnumLineType.straight, pNode2.id, pNode3.id);
            var pLine3 = ToOpenLine(EnumLineType.straight, pNode3.id, pNode4.id);
            var pLine4 = ToOpenLine(EnumLineType.straight, pNode4.id, pNode1.id);

            var pArea1 = new DataBoardAreaSingleRoot(ToFill(CustomBoradAreaFillType.e_fill));
            pArea1.AddNode(pNode1, pNode2, pNode3, pNode4);
            pArea1.AddLineOpen(pLine1, pLine2, pLine3, pLine4);

            boardData.AddSingePolOpenRoot(pArea1);

            var pNode5 = ToNode(1, ToSS("B1"), ToSS(null), ToSS("A1"), ToSS(null));
            var pNode6 = ToNode(2, ToSS("L"), ToSS("B2"), ToSS("A1"), ToSS(null));
            var pNode7 = ToNode(3, ToSS("L"), ToSS("B2"), ToSS("W"), ToSS("A2", "A3"));
            var pNode8 = ToNode(4, ToSS("B1"), ToSS(null), ToSS("W"), ToSS("A2", "A3"));

            var pLine5 = ToOpenLine(EnumLineType.straight, pNode5.id, pNode6.id);
            var pLine6 = ToOpenLine(EnumLineType.straight, pNode6.id, pNode7.id);
            var pLine7 = ToOpenLine(EnumLineType.lineopen_arc, pNode7.id, pNode8.id);
            pLine7.AddNodeNoChamfer(ToNodeNoChamfer(ToIntGroup(ToIntAdd("B1", ToIntChu(ToIntSub("L", "B1", "B2"), 2f))), ToIntGroup(ToIntSub("W", "A2"))));
            var pLine8 = ToOpenLine(EnumLineType.straight, pNode8.id, pNode5.id);


            // The hole fill here replaces the e_fill with two 5f values used in template 77.
            var pArea2 = new DataBoardAreaSingleOpen(ToFill(CustomBoradAreaFillType.e_hole));
            pArea2.AddNode(pNode5, pNode6, pNode7, pNode8);
            pArea2.AddLineOpen(pLine5, pLine6, pLine7, pLine8);
            boardData.AddSinglePolOpen(pArea2);

            Save("����ģ��/77_1_ģ��/", "77_1_ģ��", boardData);
            return boardData;
        }

        /// <summary>
        /// Template 78 widens template 77's inner shape to six nodes by adding C1 and C2. The arc
        /// now spans between two nodes that are moved inward by those parameters, with straight
        /// stubs on either side.
        /// </summary>
        static Custom.Data.Board.DataBoard TestBuildDataBoard78()
        {
            Custom.Data.Board.DataBoard boardData = new Custom.Data.Board.DataBoard();
            boardData.SetThicknessMM(DEFAULT_THICKNESS_MM);
            boardData.AddPars(ToPar("L", 1000));
            boardData.AddPars(ToPar("W", 1000));
            boardData.AddPars(ToPar("A1", 100));
            boardData.AddPars(ToPar("A2", 100));
            boardData.AddPars(ToPar("A3", 100));
            boardData.AddPars(ToPar("B1", 100));
            boardData.AddPars(ToPar("B2", 100));
            boardData.AddPars(ToPar("C1", 100));
            boardData.AddPars(ToPar("C2", 100));

            var pNode1 = ToNode(1);
            var pNode2 = ToNode(2, y_add: ToSS("W"));//ss
            var pNode3 = ToNode(3, y_add: ToSS("W"), x_add: ToSS("L"));//ssl
            var pNode4 = ToNode(4, x_add: ToSS("L"));

            var pLine1 = ToOpenLine(EnumLineType.straight, pNode1.id, pNode2.id);
            var pLine2 = ToOpenLine(EnumLineType.straight, pNode2.id, pNode3.id);
            var pLine3 = ToOpenLine(EnumLineType.straight, pNode3.id, pNode4.id);
            var pLine4 = ToOpenLine(EnumLineType.straight, pNode4.id, pNode1.id);

            var pArea1 = new DataBoardAreaSingleRoot(ToFill(CustomBoradAreaFillType.e_fill));
            pArea1.AddNode(pNode1, pNode2, pNode3, pNode4);
            pArea1.AddLineOpen(pLine1, pLine2, pLine3, pLine4);

            boardData.AddSingePolOpenRoot(pArea1);

            // Nodes 7 to 10 all share W with A2 and A3 on the upper side. Node 8 adds C2 beside
            // B2, and node 9 adds C1 beside B1, so nodes 8 and 9 mark where the arc starts and
            // ends.
            var pNode5 = ToNode(1, ToSS("B1"), ToSS(null), ToSS("A1"), ToSS(null));
            var pNode6 = ToNode(2, ToSS("L"), ToSS("B2"), ToSS("A1"), ToSS(null));
            var pNode7 = ToNode(3, ToSS("L"), ToSS("B2"), ToSS("W"), ToSS("A2", "A3"));
            var pNode8 = ToNode(4, ToSS("L"), ToSS("B2", "C2"), ToSS("W"), ToSS("A2", "A3"));
            var pNode9 = ToNode(5, ToSS("B1", "C1"), ToSS(null), ToSS("W"), ToSS("A2", "A3"));
            var pNode10 = ToNode(6, ToSS("B1"), ToSS(null), ToSS("W"), ToSS("A2", "A3"));

            var pLine5 = ToOpenLine(EnumLineType.straight, pNode5.id, pNode6.id);
            var pLine6 = ToOpenLine(EnumLineType.straight, pNode6.id, pNode7.id);
            // With every parameter at 100, this edge between nodes 7 and 8 differs only by the C2
            // term.
            var pLine7 = ToOpenLine(EnumLineType.straight, pNode7.id, pNode8.id);
            // The arc now runs from node 8 to node 9, not between the outer upper corners as in
            // template 77.
            var pLine8 = ToOpenLine(EnumLineType.lineopen_arc, pNode8.id, pNode9.id);
            // Its extra node's first group starts from B1 and C1, then adds the ToIntChu term over
            // L less B1, B2, C1 and C2 with factor 2f. Its second group is again W less A2.
            pLine8.AddNodeNoChamfer(ToNodeNoChamfer(ToIntGroup(ToIntAdd("B1", "C1", ToIntChu(ToIntSub("L", "B1", "B2", "C1", "C2"), 2f))), ToIntGroup(ToIntSub("W", "A2")))); 
            var pLine9 = ToOpenLine(EnumLineType.straight, pNode9.id, pNode10.id);
            var pLine10 = ToOpenLine(EnumLineType.straight, pNode10.id, pNode5.id);


            var pArea2 = new DataBoardAreaSingleOpen(ToFill(CustomBoradAreaFillType.e_fill, 5f, 5f));
            // Node and line lists must stay in matching ring order, 5 through 10 and back to 5,
            // because each line names its endpoints by id.
            pArea2.AddNode(pNode5, pNode6, pNode7, pNode8, pNode9, pNode10);
            pArea2.AddLineOpen(pLine5, pLine6, pLine7, pLine8, pLine9, pLine10);
            boardData.AddSinglePolOpen(pArea2);

            // Saved under its own numbered folder like the other templates, then returned to the
            // caller.
            Save("����ģ��/78_ģ��/", "78_ģ��", boardData);
            return boardData;
        }

        #endregion

    }
}
