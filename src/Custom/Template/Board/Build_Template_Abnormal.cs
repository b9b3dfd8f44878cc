/*
 * Builds seven fixed test boards, numbered 40 to 46, each a single filled outline whose corners
 * are placed by references to named board parameters. Every method follows the same sequence. It
 * creates a DataBoard, sets its thickness, registers named float parameters, creates numbered
 * nodes, joins each node to the next with a straight open line and closes the loop back to node 1.
 * It then puts the nodes and lines into one root area with a fill, attaches that root to the
 * board, saves it and returns it. Templates 43 to 46 also attach a chamfer to one corner.
 */
using Custom.Data.Board;
using Data.Common;

namespace Custom.Template.Board
{
    public static partial class Build
    {
        /// <summary>
        /// Builds template 40, an eight-corner outline. Node 1 uses the long ToNode form with four
        /// ToSS slots, two floats and a chamfer. Nodes 2 to 8 use the shorter form with two
        /// ToIntGroup arguments and a null chamfer.
        /// </summary>
        private static DataBoard TestBuildDataBoard40()
        {
            DataBoard board = new DataBoard();
            // Thickness is set before anything else in every template, and DEFAULT_THICKNESS_MM is
            // shared by all seven methods.
            board.SetThicknessMM(DEFAULT_THICKNESS_MM);
            // Every parameter name that a node refers to below (L, W, A1, A2, B1, B2) is
            // registered here, so a renamed parameter has to be changed in both places.
            board.AddPars(ToPar("L", 1000f));
            board.AddPars(ToPar("W", 1000f));
            board.AddPars(ToPar("A1", 400f));
            board.AddPars(ToPar("A2", 300f));
            board.AddPars(ToPar("B1", 300f));
            board.AddPars(ToPar("B2", 300f));

            // Node ids run 1, 2, 3 and so on in outline order, and each id is used once per
            // template. The lines below link nodes only through these ids.
            DataBoardNode node1 = ToNode(1, ToSS(null), ToSS(null), ToSS(null), ToSS(null), 0f, 0f, null);
            // An empty ToIntGroup() is passed where a node has no parameter reference on that
            // side, as node 2 does in its second group and node 8 does in its first.
            DataBoardNode node2 = ToNode(2, ToIntGroup(ToIntSub("L", "A2")), ToIntGroup(), null);
            DataBoardNode node3 = ToNode(3, ToIntGroup(ToIntSub("L", "A2")), ToIntGroup(ToIntSame("B2")), null);
            DataBoardNode node4 = ToNode(4, ToIntGroup(ToIntSame("L")), ToIntGroup(ToIntSame("B2")), null);
            DataBoardNode node5 = ToNode(5, ToIntGroup(ToIntSame("L")), ToIntGroup(ToIntSame("W")), null);
            DataBoardNode node6 = ToNode(6, ToIntGroup(ToIntSame("A1")), ToIntGroup(ToIntSame("W")), null);
            DataBoardNode node7 = ToNode(7, ToIntGroup(ToIntSame("A1")), ToIntGroup(ToIntSub("W", "B1")), null);
            DataBoardNode node8 = ToNode(8, ToIntGroup(), ToIntGroup(ToIntSub("W", "B1")), null);

            // Each line runs from node k to node k+1, so the lines follow the corners in order
            // around the outline.
            DataBoardLineOpen line1 = ToOpenLine(EnumLineType.straight, node1.id, node2.id);
            DataBoardLineOpen line2 = ToOpenLine(EnumLineType.straight, node2.id, node3.id);
            DataBoardLineOpen line3 = ToOpenLine(EnumLineType.straight, node3.id, node4.id);
            DataBoardLineOpen line4 = ToOpenLine(EnumLineType.straight, node4.id, node5.id);
            DataBoardLineOpen line5 = ToOpenLine(EnumLineType.straight, node5.id, node6.id);
            DataBoardLineOpen line6 = ToOpenLine(EnumLineType.straight, node6.id, node7.id);
            DataBoardLineOpen line7 = ToOpenLine(EnumLineType.straight, node7.id, node8.id);
            // The last line goes from node 8 back to node 1 and closes the loop, so the line count
            // equals the node count (8 here).
            DataBoardLineOpen line8 = ToOpenLine(EnumLineType.straight, node8.id, node1.id);

            // Each template gets a single root area of fill type e_fill, and both numeric
            // arguments of ToFill are 0 in all seven methods.
            DataBoardAreaSingleRoot root = new DataBoardAreaSingleRoot(ToFill(CustomBoradAreaFillType.e_fill, 0f, 0f));
            root.AddNode(node1, node2, node3, node4, node5, node6, node7, node8);
            root.AddLineOpen(line1, line2, line3, line4, line5, line6, line7, line8);
            // The root is attached only after its nodes and lines have been added, so the board
            // receives a finished outline.
            board.AddSingePolOpenRoot(root);
            // The board is saved under a folder and a file name that both carry the template
            // number, and only after that is it returned. The file is therefore written even if
            // the caller ignores the return value.
            Save("����ģ��/40_ģ��/", "40_ģ��", board);
            return board;
        }

        /// <summary>
        /// Builds template 41, a seven-corner outline that uses the long ToNode form for every
        /// node. Parameters appear as ToSS arguments in the first, third and fourth slots.
        /// </summary>
        private static DataBoard TestBuildDataBoard41()
        {
            DataBoard board = new DataBoard();
            board.SetThicknessMM(DEFAULT_THICKNESS_MM);
            board.AddPars(ToPar("L", 1000f));
            board.AddPars(ToPar("W", 1000f));
            board.AddPars(ToPar("A1", 400f));
            board.AddPars(ToPar("A2", 300f));
            board.AddPars(ToPar("B1", 300f));
            board.AddPars(ToPar("B2", 300f));

            // A slot with no parameter is written ToSS(null), while template 43 passes a bare null
            // in the same slots instead.
            DataBoardNode node1 = ToNode(1, ToSS(null), ToSS(null), ToSS(null), ToSS(null), 0f, 0f, null);
            DataBoardNode node2 = ToNode(2, ToSS("A1"), ToSS(null), ToSS(null), ToSS(null), 0f, 0f, null);
            DataBoardNode node3 = ToNode(3, ToSS("L"), ToSS(null), ToSS("W"), ToSS("B2"), 0f, 0f, null);
            DataBoardNode node4 = ToNode(4, ToSS("L"), ToSS(null), ToSS("W"), ToSS(null), 0f, 0f, null);
            DataBoardNode node5 = ToNode(5, ToSS("A2"), ToSS(null), ToSS("W"), ToSS(null), 0f, 0f, null);
            DataBoardNode node6 = ToNode(6, ToSS("A2"), ToSS(null), ToSS("W"), ToSS("B1"), 0f, 0f, null);
            DataBoardNode node7 = ToNode(7, ToSS(null), ToSS(null), ToSS("W"), ToSS("B1"), 0f, 0f, null);

            DataBoardLineOpen line1 = ToOpenLine(EnumLineType.straight, node1.id, node2.id);
            DataBoardLineOpen line2 = ToOpenLine(EnumLineType.straight, node2.id, node3.id);
            DataBoardLineOpen line3 = ToOpenLine(EnumLineType.straight, node3.id, node4.id);
            DataBoardLineOpen line4 = ToOpenLine(EnumLineType.straight, node4.id, node5.id);
            DataBoardLineOpen line5 = ToOpenLine(EnumLineType.straight, node5.id, node6.id);
            DataBoardLineOpen line6 = ToOpenLine(EnumLineType.straight, node6.id, node7.id);
            DataBoardLineOpen line7 = ToOpenLine(EnumLineType.straight, node7.id, node1.id);

            DataBoardAreaSingleRoot root = new DataBoardAreaSingleRoot(ToFill(CustomBoradAreaFillType.e_fill, 0f, 0f));
            root.AddNode(node1, node2, node3, node4, node5, node6, node7);
            root.AddLineOpen(line1, line2, line3, line4, line5, line6, line7);
            board.AddSingePolOpenRoot(root);
            Save("����ģ��/41_ģ��/", "41_ģ��", board);
            return board;
        }

        /// <summary>
        /// Builds template 42, a four-corner outline with A1 = 200 and A2 = 600.
        /// </summary>
        private static DataBoard TestBuildDataBoard42()
        {
            DataBoard board = new DataBoard();
            board.SetThicknessMM(DEFAULT_THICKNESS_MM);
            board.AddPars(ToPar("L", 1000f));
            board.AddPars(ToPar("W", 1000f));
            board.AddPars(ToPar("A1", 200f));
            board.AddPars(ToPar("A2", 600f));

            DataBoardNode node1 = ToNode(1, ToSS(null), ToSS(null), ToSS("A1"), ToSS(null), 0f, 0f, null);
            DataBoardNode node2 = ToNode(2, ToSS("L"), ToSS(null), ToSS(null), ToSS(null), 0f, 0f, null);
            DataBoardNode node3 = ToNode(3, ToSS("L"), ToSS(null), ToSS("W"), ToSS(null), 0f, 0f, null);
            // Node 4 is the only node in this template given two names in one slot, ToSS("A1",
            // "A2"). Node 1 holds just "A1" in the same third slot.
            DataBoardNode node4 = ToNode(4, ToSS(null), ToSS(null), ToSS("A1", "A2"), ToSS(null), 0f, 0f, null);

            DataBoardLineOpen line1 = ToOpenLine(EnumLineType.straight, node1.id, node2.id);
            DataBoardLineOpen line2 = ToOpenLine(EnumLineType.straight, node2.id, node3.id);
            DataBoardLineOpen line3 = ToOpenLine(EnumLineType.straight, node3.id, node4.id);
            DataBoardLineOpen line4 = ToOpenLine(EnumLineType.straight, node4.id, node1.id);

            DataBoardAreaSingleRoot root = new DataBoardAreaSingleRoot(ToFill(CustomBoradAreaFillType.e_fill, 0f, 0f));
            root.AddNode(node1, node2, node3, node4);
            root.AddLineOpen(line1, line2, line3, line4);
            board.AddSingePolOpenRoot(root);
            Save("����ģ��/42_ģ��/", "42_ģ��", board);
            return board;
        }

        /// <summary>
        /// Builds template 43, a four-corner outline with a chamfer on node 4. Its ToNode calls
        /// pass null rather than ToSS(null) for slots without a parameter.
        /// </summary>
        private static DataBoard TestBuildDataBoard43()
        {
            DataBoard board = new DataBoard();
            board.SetThicknessMM(DEFAULT_THICKNESS_MM);
            board.AddPars(ToPar("L", 1000f));
            board.AddPars(ToPar("W", 1000f));
            board.AddPars(ToPar("R", 500f));

            // The chamfer is of type arc_un, the same type template 44 uses. Templates 45 and 46
            // use arc instead.
            DataBoardChamfer chamfer = new DataBoardChamfer(ChamferingType.arc_un);
            // The chamfer parameter "r" takes a group holding 0 and a reference to the board
            // parameter "R", so "R" must also be registered on the board (500 here).
            chamfer.AddPars(ToPar("r", ToIntGroup(0f, ToIntSame("R"))));
            // The parameter "n" is a group holding only the number 30, which is the same in every
            // chamfer in this class.
            chamfer.AddPars(ToPar("n", ToIntGroup(30f)));

            DataBoardNode node1 = ToNode(1, null, null, null, null, 0f, 0f, null);
            DataBoardNode node2 = ToNode(2, null, null, ToSS("W"), null, 0f, 0f, null);
            DataBoardNode node3 = ToNode(3, ToSS("L"), null, ToSS("W"), null, 0f, 0f, null);
            // Only node 4 receives the chamfer. Because the outline is a closed loop, its two
            // neighbours are node 3 and node 1.
            DataBoardNode node4 = ToNode(4, ToSS("L"), null, null, null, 0f, 0f, chamfer);

            DataBoardLineOpen line1 = ToOpenLine(EnumLineType.straight, node1.id, node2.id);
            DataBoardLineOpen line2 = ToOpenLine(EnumLineType.straight, node2.id, node3.id);
            DataBoardLineOpen line3 = ToOpenLine(EnumLineType.straight, node3.id, node4.id);
            DataBoardLineOpen line4 = ToOpenLine(EnumLineType.straight, node4.id, node1.id);

            DataBoardAreaSingleRoot root = new DataBoardAreaSingleRoot(ToFill(CustomBoradAreaFillType.e_fill, 0f, 0f));
            root.AddNode(node1, node2, node3, node4);
            root.AddLineOpen(line1, line2, line3, line4);
            board.AddSingePolOpenRoot(root);
            Save("����ģ��/43_ģ��/", "43_ģ��", board);
            return board;
        }

        /// <summary>
        /// Builds template 44, a six-corner outline with an arc_un chamfer. The corner data uses A1
        /// and B1, both 400, and the chamfer parameter R is 500.
        /// </summary>
        private static DataBoard TestBuildDataBoard44()
        {
            DataBoard board = new DataBoard();
            board.SetThicknessMM(DEFAULT_THICKNESS_MM);
            board.AddPars(ToPar("L", 1000f));
            board.AddPars(ToPar("W", 1000f));
            board.AddPars(ToPar("A1", 400f));
            board.AddPars(ToPar("B1", 400f));
            board.AddPars(ToPar("R", 500f));

            DataBoardChamfer chamfer = new DataBoardChamfer(ChamferingType.arc_un);
            chamfer.AddPars(ToPar("r", ToIntGroup(0f, ToIntSame("R"))));
            chamfer.AddPars(ToPar("n", ToIntGroup(30f)));

            DataBoardNode node1 = ToNode(1, ToSS(null), ToSS(null), ToSS(null), ToSS(null), 0f, 0f, null);
            DataBoardNode node2 = ToNode(2, ToSS(null), ToSS(null), ToSS("W"), ToSS("A1"), 0f, 0f, null);
            DataBoardNode node3 = ToNode(3, ToSS("B1"), ToSS(null), ToSS("W"), ToSS("A1"), 0f, 0f, null);
            DataBoardNode node4 = ToNode(4, ToSS("B1"), ToSS(null), ToSS("W"), ToSS(null), 0f, 0f, null);
            DataBoardNode node5 = ToNode(5, ToSS("L"), ToSS(null), ToSS("W"), ToSS(null), 0f, 0f, null);
            // The chamfer is placed on the last node, node 6, which is joined to node 5 and,
            // through the closing line, to node 1.
            DataBoardNode node6 = ToNode(6, ToSS("L"), ToSS(null), ToSS(null), ToSS(null), 0f, 0f, chamfer);

            DataBoardLineOpen line1 = ToOpenLine(EnumLineType.straight, node1.id, node2.id);
            DataBoardLineOpen line2 = ToOpenLine(EnumLineType.straight, node2.id, node3.id);
            DataBoardLineOpen line3 = ToOpenLine(EnumLineType.straight, node3.id, node4.id);
            DataBoardLineOpen line4 = ToOpenLine(EnumLineType.straight, node4.id, node5.id);
            DataBoardLineOpen line5 = ToOpenLine(EnumLineType.straight, node5.id, node6.id);
            DataBoardLineOpen line6 = ToOpenLine(EnumLineType.straight, node6.id, node1.id);

            DataBoardAreaSingleRoot root = new DataBoardAreaSingleRoot(ToFill(CustomBoradAreaFillType.e_fill, 0f, 0f));
            root.AddNode(node1, node2, node3, node4, node5, node6);
            root.AddLineOpen(line1, line2, line3, line4, line5, line6);
            board.AddSingePolOpenRoot(root);
            Save("����ģ��/44_ģ��/", "44_ģ��", board);
            return board;
        }

        /// <summary>
        /// Builds template 45. It has the same parameter values as template 44 but a different
        /// corner layout, and its chamfer is of type arc.
        /// </summary>
        private static DataBoard TestBuildDataBoard45()
        {
            DataBoard board = new DataBoard();
            board.SetThicknessMM(DEFAULT_THICKNESS_MM);
            board.AddPars(ToPar("L", 1000f));
            board.AddPars(ToPar("W", 1000f));
            board.AddPars(ToPar("A1", 400f));
            board.AddPars(ToPar("B1", 400f));
            board.AddPars(ToPar("R", 500f));

            // ChamferingType.arc replaces the arc_un used in templates 43 and 44, while the "r"
            // and "n" parameters are built the same way.
            DataBoardChamfer chamfer = new DataBoardChamfer(ChamferingType.arc);
            chamfer.AddPars(ToPar("r", ToIntGroup(0f, ToIntSame("R"))));
            chamfer.AddPars(ToPar("n", ToIntGroup(30f)));

            DataBoardNode node1 = ToNode(1, ToSS(null), ToSS(null), ToSS(null), ToSS(null), 0f, 0f, null);
            DataBoardNode node2 = ToNode(2, ToSS("L"), ToSS("A1"), ToSS(null), ToSS(null), 0f, 0f, null);
            DataBoardNode node3 = ToNode(3, ToSS("L"), ToSS("A1"), ToSS("B1"), ToSS(null), 0f, 0f, null);
            DataBoardNode node4 = ToNode(4, ToSS("L"), ToSS(null), ToSS("B1"), ToSS(null), 0f, 0f, null);
            // Node 5 carries the chamfer and holds "L" in its first slot and "W" in its third.
            DataBoardNode node5 = ToNode(5, ToSS("L"), ToSS(null), ToSS("W"), ToSS(null), 0f, 0f, chamfer);
            DataBoardNode node6 = ToNode(6, ToSS(null), ToSS(null), ToSS("W"), ToSS(null), 0f, 0f, null);

            DataBoardLineOpen line1 = ToOpenLine(EnumLineType.straight, node1.id, node2.id);
            DataBoardLineOpen line2 = ToOpenLine(EnumLineType.straight, node2.id, node3.id);
            DataBoardLineOpen line3 = ToOpenLine(EnumLineType.straight, node3.id, node4.id);
            DataBoardLineOpen line4 = ToOpenLine(EnumLineType.straight, node4.id, node5.id);
            DataBoardLineOpen line5 = ToOpenLine(EnumLineType.straight, node5.id, node6.id);
            DataBoardLineOpen line6 = ToOpenLine(EnumLineType.straight, node6.id, node1.id);

            DataBoardAreaSingleRoot root = new DataBoardAreaSingleRoot(ToFill(CustomBoradAreaFillType.e_fill, 0f, 0f));
            root.AddNode(node1, node2, node3, node4, node5, node6);
            root.AddLineOpen(line1, line2, line3, line4, line5, line6);
            board.AddSingePolOpenRoot(root);
            Save("����ģ��/45_ģ��/", "45_ģ��", board);
            return board;
        }

        /// <summary>
        /// Builds template 46, an eight-corner outline with A1 = 300, A2 = 300, B1 = 400 and an arc
        /// chamfer whose R is 400.
        /// </summary>
        private static DataBoard TestBuildDataBoard46()
        {
            DataBoard board = new DataBoard();
            board.SetThicknessMM(DEFAULT_THICKNESS_MM);
            board.AddPars(ToPar("L", 1000f));
            board.AddPars(ToPar("W", 1000f));
            board.AddPars(ToPar("A1", 300f));
            board.AddPars(ToPar("A2", 300f));
            board.AddPars(ToPar("B1", 400f));
            board.AddPars(ToPar("R", 400f));

            DataBoardChamfer chamfer = new DataBoardChamfer(ChamferingType.arc);
            chamfer.AddPars(ToPar("r", ToIntGroup(0f, ToIntSame("R"))));
            chamfer.AddPars(ToPar("n", ToIntGroup(30f)));

            DataBoardNode node1 = ToNode(1, ToSS(null), ToSS(null), ToSS(null), ToSS(null), 0f, 0f, null);
            // The chamfer sits on node 2, the second corner, unlike templates 43 to 45, where it
            // is on a later node.
            DataBoardNode node2 = ToNode(2, ToSS("L"), ToSS(null), ToSS(null), ToSS(null), 0f, 0f, chamfer);
            DataBoardNode node3 = ToNode(3, ToSS("L"), ToSS(null), ToSS("W"), ToSS(null), 0f, 0f, null);
            DataBoardNode node4 = ToNode(4, ToSS("L"), ToSS("A1"), ToSS("W"), ToSS(null), 0f, 0f, null);
            DataBoardNode node5 = ToNode(5, ToSS("L"), ToSS("A1"), ToSS("W"), ToSS("B1"), 0f, 0f, null);
            // Nodes 6 and 7 list both "A1" and "A2" in their second slot, while nodes 4 and 5 list
            // only "A1" there.
            DataBoardNode node6 = ToNode(6, ToSS("L"), ToSS("A1", "A2"), ToSS("W"), ToSS("B1"), 0f, 0f, null);
            DataBoardNode node7 = ToNode(7, ToSS("L"), ToSS("A1", "A2"), ToSS("W"), ToSS(null), 0f, 0f, null);
            DataBoardNode node8 = ToNode(8, ToSS(null), ToSS(null), ToSS("W"), ToSS(null), 0f, 0f, null);

            DataBoardLineOpen line1 = ToOpenLine(EnumLineType.straight, node1.id, node2.id);
            DataBoardLineOpen line2 = ToOpenLine(EnumLineType.straight, node2.id, node3.id);
            DataBoardLineOpen line3 = ToOpenLine(EnumLineType.straight, node3.id, node4.id);
            DataBoardLineOpen line4 = ToOpenLine(EnumLineType.straight, node4.id, node5.id);
            DataBoardLineOpen line5 = ToOpenLine(EnumLineType.straight, node5.id, node6.id);
            DataBoardLineOpen line6 = ToOpenLine(EnumLineType.straight, node6.id, node7.id);
            DataBoardLineOpen line7 = ToOpenLine(EnumLineType.straight, node7.id, node8.id);
            // Node 8 closes the eight-line loop back to node 1, matching the eight nodes added to
            // the root below.
            DataBoardLineOpen line8 = ToOpenLine(EnumLineType.straight, node8.id, node1.id);

            DataBoardAreaSingleRoot root = new DataBoardAreaSingleRoot(ToFill(CustomBoradAreaFillType.e_fill, 0f, 0f));
            root.AddNode(node1, node2, node3, node4, node5, node6, node7, node8);
            root.AddLineOpen(line1, line2, line3, line4, line5, line6, line7, line8);
            board.AddSingePolOpenRoot(root);
            Save("����ģ��/46_ģ��/", "46_ģ��", board);
            return board;
        }
    }
}
