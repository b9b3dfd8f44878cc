/*
 * Builds six fixed board templates, numbers 47 to 51 and 55, each as a DataBoard with a default
 * thickness, named integer parameters and one outline whose lines end back at node 1. Every method
 * runs the same steps in order: declare the parameters, build any arc or arc_un chamfer whose r
 * group refers to a radius parameter by name and whose n group is 30, create numbered nodes whose
 * slots name parameters, join consecutive node ids with open lines, put nodes and lines into a
 * DataBoardAreaSingleRoot with an e_fill fill, attach that root to the board, save it and return
 * it. The methods share no state except the Build helpers and constants they call.
 */
using Custom.Data.Board;
using Data.Common;
using Newtonsoft.Json;
using UnityEngine;

namespace Custom.Template.Board
{
    public static partial class Build
    {
        /// <summary>
        /// Template 47 has four nodes built from L and W, with the arc chamfer on nodes 1 and 4,
        /// the two nodes that name no L.
        /// </summary>
        private static DataBoard TestBuildDataBoard47()
        {
            var dataBoard = new DataBoard();
            // DEFAULT_THICKNESS_MM is shared by every template here, so changing it changes all
            // six boards.
            dataBoard.SetThicknessMM(DEFAULT_THICKNESS_MM);
            dataBoard.AddPars(ToPar("L", 1000));
            dataBoard.AddPars(ToPar("W", 1000));
            // No node names R; it is read only through the chamfer's r group, by name.
            dataBoard.AddPars(ToPar("R", 200));
            var dataChamfer = new DataBoardChamfer(ChamferingType.arc);
            // The r group pairs 0 with ToIntSame("R"), so it follows the R parameter by its string
            // name; renaming R means changing this string too.
            dataChamfer.AddPars(ToPar("r", ToIntGroup(0f, ToIntSame("R"))));
            // The n group holds the single value 30, the same in every chamfer in this file.
            dataChamfer.AddPars(ToPar("n", ToIntGroup(30f)));

            // Node slots take parameter names: node 1 names none, node 2 names L in the first
            // slot, node 3 names L in the first and W in the third, and node 4 names W in the
            // third, covering every combination of the two. The trailing 0, 0 is the same for
            // every node in this file.
            var dataNode1 = ToNode(1, ToSS(null), ToSS(null), ToSS(null), ToSS(null), 0, 0, dataChamfer);
            var dataNode2 = ToNode(2, ToSS("L"), ToSS(null), ToSS(null), ToSS(null), 0, 0);
            var dataNode3 = ToNode(3, ToSS("L"), ToSS(null), ToSS("W"), ToSS(null), 0, 0);
            // Node 4 is handed the same dataChamfer variable as node 1, not a Copy as in template
            // 51.
            var dataNode4 = ToNode(4, ToSS(null), ToSS(null), ToSS("W"), ToSS(null), 0, 0, dataChamfer);

            // Each line runs from one node id to the next and the last returns to node 1; dropping
            // or reordering one breaks the chain of ids that closes the outline.
            var line1 = ToOpenLine(EnumLineType.straight, dataNode1.id, dataNode2.id);
            var line2 = ToOpenLine(EnumLineType.straight, dataNode2.id, dataNode3.id);
            var line3 = ToOpenLine(EnumLineType.straight, dataNode3.id, dataNode4.id);
            var line4 = ToOpenLine(EnumLineType.straight, dataNode4.id, dataNode1.id);
            // The fill is e_fill with two zero values in every template here.
            var root = new DataBoardAreaSingleRoot(
                offc: ToFill(CustomBoradAreaFillType.e_fill, 0, 0));
            // Nodes are added before the lines that refer to their ids, in id order.
            root.AddNode(dataNode1, dataNode2, dataNode3, dataNode4);
            root.AddLineOpen(line1, line2, line3, line4);
            dataBoard.AddSingePolOpenRoot(root);
            // The folder and file name both carry the template number 47; the board is returned
            // only after Save.
            Save($"测试模板/47_模板/", "47_模板", dataBoard);
            return dataBoard;
        }

        /// <summary>
        /// Template 48 adds A1 and B1 on the L side: node 2 names L and A1, node 3 names L, A1 and
        /// B1, node 4 names L and B1, and node 5 names L and W.
        /// </summary>
        private static DataBoard TestBuildDataBoard48()
        {
            var dataBoard = new DataBoard();
            dataBoard.SetThicknessMM(DEFAULT_THICKNESS_MM);
            dataBoard.AddPars(ToPar("L", 1000));
            dataBoard.AddPars(ToPar("W", 1000));
            dataBoard.AddPars(ToPar("A1", 400));
            dataBoard.AddPars(ToPar("B1", 400));
            dataBoard.AddPars(ToPar("R", 200));
            var dataChamfer = new DataBoardChamfer(ChamferingType.arc);
            dataChamfer.AddPars(ToPar("r", ToIntGroup(0f, ToIntSame("R"))));
            dataChamfer.AddPars(ToPar("n", ToIntGroup(30f)));

            // As in template 47, only the nodes with no L, here nodes 1 and 6, carry the chamfer.
            var dataNode1 = ToNode(1, ToSS(null), ToSS(null), ToSS(null), ToSS(null), 0, 0, dataChamfer);
            var dataNode2 = ToNode(2, ToSS("L"), ToSS("A1"), ToSS(null), ToSS(null), 0, 0);
            var dataNode3 = ToNode(3, ToSS("L"), ToSS("A1"), ToSS("B1"), ToSS(null), 0, 0);
            var dataNode4 = ToNode(4, ToSS("L"), ToSS(null), ToSS("B1"), ToSS(null), 0, 0);
            var dataNode5 = ToNode(5, ToSS("L"), ToSS(null), ToSS("W"), ToSS(null), 0, 0);
            var dataNode6 = ToNode(6, ToSS(null), ToSS(null), ToSS("W"), ToSS(null), 0, 0, dataChamfer);

            var line1 = ToOpenLine(EnumLineType.straight, dataNode1.id, dataNode2.id);
            var line2 = ToOpenLine(EnumLineType.straight, dataNode2.id, dataNode3.id);
            var line3 = ToOpenLine(EnumLineType.straight, dataNode3.id, dataNode4.id);
            var line4 = ToOpenLine(EnumLineType.straight, dataNode4.id, dataNode5.id);
            var line5 = ToOpenLine(EnumLineType.straight, dataNode5.id, dataNode6.id);
            var line6 = ToOpenLine(EnumLineType.straight, dataNode6.id, dataNode1.id);
            var root = new DataBoardAreaSingleRoot(
                offc: ToFill(CustomBoradAreaFillType.e_fill, 0, 0));
            root.AddNode(dataNode1, dataNode2, dataNode3, dataNode4, dataNode5, dataNode6);
            root.AddLineOpen(line1, line2, line3, line4, line5, line6);
            dataBoard.AddSingePolOpenRoot(root);
            Save($"测试模板/48_模板/", "48_模板", dataBoard);
            return dataBoard;
        }

        /// <summary>
        /// Template 49 moves the chamfer to nodes 2 and 3, the nodes that name L, and is the first
        /// here to use the fourth slot.
        /// </summary>
        private static DataBoard TestBuildDataBoard49()
        {
            var dataBoard = new DataBoard();
            dataBoard.SetThicknessMM(DEFAULT_THICKNESS_MM);
            dataBoard.AddPars(ToPar("L", 1000));
            dataBoard.AddPars(ToPar("W", 1000));
            dataBoard.AddPars(ToPar("A1", 300));
            dataBoard.AddPars(ToPar("B1", 300));
            dataBoard.AddPars(ToPar("C1", 300));
            dataBoard.AddPars(ToPar("R", 200));
            var dataChamfer = new DataBoardChamfer(ChamferingType.arc);
            dataChamfer.AddPars(ToPar("r", ToIntGroup(0f, ToIntSame("R"))));
            dataChamfer.AddPars(ToPar("n", ToIntGroup(30f)));

            // Nodes 1 and 4 carry no chamfer here, unlike templates 47 and 48.
            var dataNode1 = ToNode(1, ToSS(null), ToSS(null), ToSS(null), ToSS(null), 0, 0);
            var dataNode2 = ToNode(2, ToSS("L"), ToSS(null), ToSS(null), ToSS(null), 0, 0, dataChamfer);
            var dataNode3 = ToNode(3, ToSS("L"), ToSS(null), ToSS("W"), ToSS(null), 0, 0, dataChamfer);
            var dataNode4 = ToNode(4, ToSS(null), ToSS(null), ToSS("W"), ToSS(null), 0, 0);
            var dataNode5 = ToNode(5, ToSS(null), ToSS(null), ToSS("W"), ToSS("A1"), 0, 0);
            var dataNode6 = ToNode(6, ToSS("B1"), ToSS(null), ToSS("W"), ToSS("A1"), 0, 0);
            // ToSS("A1", "C1") puts two names in one slot; in this template only nodes 7 and 8 are
            // built that way, and both also keep W in the third slot.
            var dataNode7 = ToNode(7, ToSS("B1"), ToSS(null), ToSS("W"), ToSS("A1", "C1"), 0, 0);
            var dataNode8 = ToNode(8, ToSS(null), ToSS(null), ToSS("W"), ToSS("A1", "C1"), 0, 0);

            var line1 = ToOpenLine(EnumLineType.straight, dataNode1.id, dataNode2.id);
            var line2 = ToOpenLine(EnumLineType.straight, dataNode2.id, dataNode3.id);
            var line3 = ToOpenLine(EnumLineType.straight, dataNode3.id, dataNode4.id);
            var line4 = ToOpenLine(EnumLineType.straight, dataNode4.id, dataNode5.id);
            var line5 = ToOpenLine(EnumLineType.straight, dataNode5.id, dataNode6.id);
            var line6 = ToOpenLine(EnumLineType.straight, dataNode6.id, dataNode7.id);
            var line7 = ToOpenLine(EnumLineType.straight, dataNode7.id, dataNode8.id);
            var line8 = ToOpenLine(EnumLineType.straight, dataNode8.id, dataNode1.id);
            var root = new DataBoardAreaSingleRoot(
                offc: ToFill(CustomBoradAreaFillType.e_fill, 0, 0));
            root.AddNode(dataNode1, dataNode2, dataNode3, dataNode4, dataNode5, dataNode6, dataNode7, dataNode8);
            root.AddLineOpen(line1, line2, line3, line4, line5, line6, line7, line8);
            dataBoard.AddSingePolOpenRoot(root);
            Save($"测试模板/49_模板/", "49_模板", dataBoard);
            return dataBoard;
        }

        /// <summary>
        /// Template 50 has ten nodes and no chamfer: no R parameter is declared and every ToNode
        /// call omits the chamfer argument.
        /// </summary>
        private static DataBoard TestBuildDataBoard50()
        {
            var dataBoard = new DataBoard();
            dataBoard.SetThicknessMM(DEFAULT_THICKNESS_MM);
            dataBoard.AddPars(ToPar("L", 1000));
            dataBoard.AddPars(ToPar("W", 1000));
            dataBoard.AddPars(ToPar("A1", 200));
            dataBoard.AddPars(ToPar("A2", 200));
            dataBoard.AddPars(ToPar("B1", 200));
            dataBoard.AddPars(ToPar("B2", 200));
            // A, B and C are separate from A1, A2, B1 and B2; nodes 7 to 10 name only A, B and C,
            // and all nine parameters besides L and W are 200.
            dataBoard.AddPars(ToPar("A", 200));
            dataBoard.AddPars(ToPar("B", 200));
            dataBoard.AddPars(ToPar("C", 200));

            var dataNode1 = ToNode(1, ToSS(null), ToSS(null), ToSS(null), ToSS(null), 0, 0);
            var dataNode2 = ToNode(2, ToSS("L"), ToSS("B1"), ToSS(null), ToSS(null), 0, 0);
            var dataNode3 = ToNode(3, ToSS("L"), ToSS(null), ToSS("A1"), ToSS(null), 0, 0);
            // Node 4 names L first, W third and A2 fourth, the only node here with three named
            // slots.
            var dataNode4 = ToNode(4, ToSS("L"), ToSS(null), ToSS("W"), ToSS("A2"), 0, 0);
            var dataNode5 = ToNode(5, ToSS("L"), ToSS("B2"), ToSS("W"), ToSS(null), 0, 0);
            var dataNode6 = ToNode(6, ToSS(null), ToSS(null), ToSS("W"), ToSS(null), 0, 0);
            var dataNode7 = ToNode(7, ToSS(null), ToSS(null), ToSS("A", "C"), ToSS(null), 0, 0);
            var dataNode8 = ToNode(8, ToSS("B"), ToSS(null), ToSS("A", "C"), ToSS(null), 0, 0);
            var dataNode9 = ToNode(9, ToSS("B"), ToSS(null), ToSS("A"), ToSS(null), 0, 0);
            var dataNode10 = ToNode(10, ToSS(null), ToSS(null), ToSS("A"), ToSS(null), 0, 0);

            var line1 = ToOpenLine(EnumLineType.straight, dataNode1.id, dataNode2.id);
            var line2 = ToOpenLine(EnumLineType.straight, dataNode2.id, dataNode3.id);
            var line3 = ToOpenLine(EnumLineType.straight, dataNode3.id, dataNode4.id);
            var line4 = ToOpenLine(EnumLineType.straight, dataNode4.id, dataNode5.id);
            var line5 = ToOpenLine(EnumLineType.straight, dataNode5.id, dataNode6.id);
            var line6 = ToOpenLine(EnumLineType.straight, dataNode6.id, dataNode7.id);
            var line7 = ToOpenLine(EnumLineType.straight, dataNode7.id, dataNode8.id);
            var line8 = ToOpenLine(EnumLineType.straight, dataNode8.id, dataNode9.id);
            var line9 = ToOpenLine(EnumLineType.straight, dataNode9.id, dataNode10.id);
            var line10 = ToOpenLine(EnumLineType.straight, dataNode10.id, dataNode1.id);
            var root = new DataBoardAreaSingleRoot(
                offc: ToFill(CustomBoradAreaFillType.e_fill, 0, 0));
            root.AddNode(dataNode1, dataNode2, dataNode3, dataNode4, dataNode5, dataNode6, dataNode7, dataNode8, dataNode9, dataNode10);
            root.AddLineOpen(line1, line2, line3, line4, line5, line6, line7, line8, line9, line10);
            dataBoard.AddSingePolOpenRoot(root);
            Save($"测试模板/50_模板/", "50_模板", dataBoard);
            return dataBoard;
        }

        private static DataBoard TestBuildDataBoard51()
        {
            var dataBoard = new DataBoard();
            dataBoard.SetThicknessMM(DEFAULT_THICKNESS_MM);
            dataBoard.AddPars(ToPar("L", 1000));
            dataBoard.AddPars(ToPar("W", 1000));
            dataBoard.AddPars(ToPar("A", 200));
            dataBoard.AddPars(ToPar("C", 500));
            // R is named both by the chamfer's r group and by the first slot of nodes 6 and 7, so
            // changing it affects all three.
            dataBoard.AddPars(ToPar("R", 100));
            var dataChamfer1 = new DataBoardChamfer(ChamferingType.arc);
            dataChamfer1.AddPars(ToPar("r", ToIntGroup(0f, ToIntSame("R"))));
            dataChamfer1.AddPars(ToPar("n", ToIntGroup(30f)));

            var dataNode1 = ToNode(1, ToSS(null), ToSS(null), ToSS(null), ToSS(null), 0, 0);
            var dataNode2 = ToNode(2, ToSS("L"), ToSS(null), ToSS(null), ToSS(null), 0, 0);
            var dataNode3 = ToNode(3, ToSS("L"), ToSS(null), ToSS("W"), ToSS(null), 0, 0);
            var dataNode4 = ToNode(4, ToSS(null), ToSS(null), ToSS("W"), ToSS(null), 0, 0);
            // Nodes 5 and 8 each get Copy(dataChamfer1) instead of the shared variable used in
            // templates 47 to 49.
            var dataNode5 = ToNode(5, ToSS(null), ToSS(null), ToSS("W"), ToSS("A"), 0, 0, Copy(dataChamfer1));
            var dataNode6 = ToNode(6, ToSS("R"), ToSS(null), ToSS("W"), ToSS("A"), 0, 0);
            var dataNode7 = ToNode(7, ToSS("R"), ToSS(null), ToSS("A"), ToSS(null), 0, 0);
            var dataNode8 = ToNode(8, ToSS(null), ToSS(null), ToSS("A"), ToSS(null), 0, 0, Copy(dataChamfer1));

            var line1 = ToOpenLine(EnumLineType.straight, dataNode1.id, dataNode2.id);
            var line2 = ToOpenLine(EnumLineType.straight, dataNode2.id, dataNode3.id);
            var line3 = ToOpenLine(EnumLineType.straight, dataNode3.id, dataNode4.id);
            var line4 = ToOpenLine(EnumLineType.straight, dataNode4.id, dataNode5.id);
            var line5 = ToOpenLine(EnumLineType.straight, dataNode5.id, dataNode6.id);
            // The line type is chosen per line, so only this line between nodes 6 and 7 is an arc;
            // its extra point is built from two int groups, one from ToIntSub of L and C and one
            // from ToIntChu of W and 2, and it is added through AddNodeNoChamfer.
            var line6 = ToOpenLine(EnumLineType.lineopen_arc, dataNode6.id, dataNode7.id);
            line6.AddNodeNoChamfer(
                ToNodeNoChamfer(
                    ToIntGroup(ToIntSub("L", "C")),
                    ToIntGroup(ToIntChu("W", 2))));
            var line7 = ToOpenLine(EnumLineType.straight, dataNode7.id, dataNode8.id);
            var line8 = ToOpenLine(EnumLineType.straight, dataNode8.id, dataNode1.id);
            var root = new DataBoardAreaSingleRoot(
    offc: ToFill(CustomBoradAreaFillType.e_fill, 0, 0));
            root.AddNode(dataNode1, dataNode2, dataNode3, dataNode4, dataNode5, dataNode6, dataNode7, dataNode8);
            root.AddLineOpen(line1, line2, line3, line4, line5, line6, line7, line8);
            dataBoard.AddSingePolOpenRoot(root);
            Save($"测试模板/51_模板/", "51_模板", dataBoard);
            return dataBoard;
        }

        /// <summary>
        /// Template 55 gives each of its four nodes its own arc_un chamfer, each with its own
        /// radius parameter.
        /// </summary>
        private static DataBoard TestBuildDataBoard55()
        {
            var dataBoard = new DataBoard();
            dataBoard.SetThicknessMM(DEFAULT_THICKNESS_MM);
            dataBoard.AddPars(ToPar("L", 1000));
            dataBoard.AddPars(ToPar("W", 1000));
            dataBoard.AddPars(ToPar("R1", 100));
            dataBoard.AddPars(ToPar("R2", 100));
            dataBoard.AddPars(ToPar("R3", 100));
            dataBoard.AddPars(ToPar("R4", 100));
            // The four chamfers differ only in which of R1 to R4 their r group names, so each
            // corner's radius can be set alone; all four start at 100.
            var dataChamfer1 = new DataBoardChamfer(ChamferingType.arc_un);
            dataChamfer1.AddPars(ToPar("r", ToIntGroup(0f, ToIntSame("R1"))));
            dataChamfer1.AddPars(ToPar("n", ToIntGroup(30f)));
            var dataChamfer2 = new DataBoardChamfer(ChamferingType.arc_un);
            dataChamfer2.AddPars(ToPar("r", ToIntGroup(0f, ToIntSame("R2"))));
            dataChamfer2.AddPars(ToPar("n", ToIntGroup(30f)));
            var dataChamfer3 = new DataBoardChamfer(ChamferingType.arc_un);
            dataChamfer3.AddPars(ToPar("r", ToIntGroup(0f, ToIntSame("R3"))));
            dataChamfer3.AddPars(ToPar("n", ToIntGroup(30f)));
            var dataChamfer4 = new DataBoardChamfer(ChamferingType.arc_un);
            dataChamfer4.AddPars(ToPar("r", ToIntGroup(0f, ToIntSame("R4"))));
            dataChamfer4.AddPars(ToPar("n", ToIntGroup(30f)));

            // Unlike the other templates, the empty slots here are passed as plain null rather
            // than ToSS(null).
            var dataNode1 = ToNode(1, null, null, null, null, 0, 0, dataChamfer1);
            // Node order differs from template 47: node 2 names only W, node 3 names L and W, and
            // node 4 names only L.
            var dataNode2 = ToNode(2, null, null, ToSS("W"), null, 0, 0, dataChamfer2);
            var dataNode3 = ToNode(3, ToSS("L"), null, ToSS("W"), null, 0, 0, dataChamfer3);
            var dataNode4 = ToNode(4, ToSS("L"), null, null, null, 0, 0, dataChamfer4);
        
            // The chain runs 1, 2, 3, 4 and back to 1, so the outline visits the W node before the
            // L node, the reverse of template 47.
            var line1 = ToOpenLine(EnumLineType.straight, dataNode1.id, dataNode2.id);
            var line2 = ToOpenLine(EnumLineType.straight, dataNode2.id, dataNode3.id);
            var line3 = ToOpenLine(EnumLineType.straight, dataNode3.id, dataNode4.id);
            var line4 = ToOpenLine(EnumLineType.straight, dataNode4.id, dataNode1.id);
            var root = new DataBoardAreaSingleRoot(
    offc: ToFill(CustomBoradAreaFillType.e_fill, 0, 0));
            root.AddNode(dataNode1, dataNode2, dataNode3, dataNode4);
            root.AddLineOpen(line1, line2, line3, line4);
            dataBoard.AddSingePolOpenRoot(root);
            // The board is saved under the number 55 before it is returned.
            Save($"测试模板/55_模板/", "55_模板", dataBoard);
            return dataBoard;
        }
    }
}
