/*
 * Builds a fixed set of test board templates. Each one is a DataBoard with a default thickness, a
 * table of named numeric parameters and one filled outline area, made of numbered nodes joined by
 * straight open lines. Every builder works in the same order: create the board, register the
 * parameters, optionally build arc chamfers that name a parameter, create nodes whose slots name
 * those parameters, chain the nodes into a closed loop of lines, add the nodes and lines to a
 * DataBoardAreaSingleRoot, attach it to the board, then Save it and return it.
 */
using Custom.Data.Board;
using Data;
using Data.Common;
using UnityEngine;

namespace Custom.Template.Board
{
	public static partial class Build
	{
        #region Template

        /// <summary>
        /// Template 16 is a nine-node outline with seven parameters and no chamfer. Nodes name
        /// parameters only by string, so each name passed to ToSS must match one registered with
        /// ToPar below. Renaming a parameter means editing every node that names it.
        /// </summary>
        private static DataBoard TestBuildDataBoard16()
        {
            DataBoard board = new DataBoard();
            // Thickness is set before any parameter or area is added, and every template in this
            // file uses DEFAULT_THICKNESS_MM.
            board.SetThicknessMM(DEFAULT_THICKNESS_MM);

            // L and W are 1000f in every template here; the other letters are declared per board
            // and hold values only for this board.
            board.AddPars(ToPar("L", 1000f));
            board.AddPars(ToPar("W", 1000f));
            board.AddPars(ToPar("A", 200f));
            board.AddPars(ToPar("B", 300f));
            board.AddPars(ToPar("C", 200f));
            board.AddPars(ToPar("D", 400f));
            board.AddPars(ToPar("E", 300f));

            // Node 1 passes null to all four slots, so it is the only node in this template that
            // names no parameter. The ids 1 to 9 are what the lines below refer to.
            DataBoardNode node1 = ToNode(1, ToSS(null), ToSS(null), ToSS(null), ToSS(null));
            DataBoardNode node2 = ToNode(2, ToSS("L"), ToSS(null), ToSS(null), ToSS(null));
            DataBoardNode node3 = ToNode(3, ToSS("L"), ToSS(null), ToSS("W"), ToSS("E"));
            DataBoardNode node4 = ToNode(4, ToSS("L"), ToSS("D"), ToSS("W"), ToSS(null));
            // ToSS takes more than one name, so nodes 5 and 6 name both A and C in the first slot,
            // where nodes 7 and 8 name only A. Changing C therefore affects nodes 5 and 6 only.
            DataBoardNode node5 = ToNode(5, ToSS("A", "C"), ToSS(null), ToSS("W"), ToSS(null));
            DataBoardNode node6 = ToNode(6, ToSS("A", "C"), ToSS(null), ToSS("W"), ToSS("B"));
            DataBoardNode node7 = ToNode(7, ToSS("A"), ToSS(null), ToSS("W"), ToSS("B"));
            DataBoardNode node8 = ToNode(8, ToSS("A"), ToSS(null), ToSS("W"), ToSS(null));
            DataBoardNode node9 = ToNode(9, ToSS(null), ToSS(null), ToSS("W"), ToSS(null));

            // Each line runs from node k to node k+1, and line9 goes from node 9 back to node 1,
            // closing the loop. Dropping or reordering a line leaves consecutive nodes unjoined.
            DataBoardLineOpen line1 = ToOpenLine(EnumLineType.straight, node1.id, node2.id);
            DataBoardLineOpen line2 = ToOpenLine(EnumLineType.straight, node2.id, node3.id);
            DataBoardLineOpen line3 = ToOpenLine(EnumLineType.straight, node3.id, node4.id);
            DataBoardLineOpen line4 = ToOpenLine(EnumLineType.straight, node4.id, node5.id);
            DataBoardLineOpen line5 = ToOpenLine(EnumLineType.straight, node5.id, node6.id);
            DataBoardLineOpen line6 = ToOpenLine(EnumLineType.straight, node6.id, node7.id);
            DataBoardLineOpen line7 = ToOpenLine(EnumLineType.straight, node7.id, node8.id);
            DataBoardLineOpen line8 = ToOpenLine(EnumLineType.straight, node8.id, node9.id);
            DataBoardLineOpen line9 = ToOpenLine(EnumLineType.straight, node9.id, node1.id);

            // The area uses the e_fill fill type and receives every node and every line in id
            // order. A node left out of AddNode would leave a line naming an id the area does not
            // hold.
            DataBoardAreaSingleRoot a1 = new DataBoardAreaSingleRoot(ToFill(CustomBoradAreaFillType.e_fill));
            a1.AddNode(node1, node2, node3, node4, node5, node6, node7, node8, node9);
            a1.AddLineOpen(line1, line2, line3, line4, line5, line6, line7, line8, line9);

            // The area is attached last, once it holds all of its nodes and lines.
            board.AddSingePolOpenRoot(a1);

            // The folder and the file name both carry the template number, so each template saves
            // to its own place. Save runs before the return, so the caller gets a board that has
            // already been written.
            Save("测试模板/16_模板/", "16_模板", board);

            return board;
        }

        /// <summary>
        /// Template 17 is a ten-node outline with one arc chamfer at node 3. A1, A2, B1, B2 and R
        /// are declared again here with this board's values, because each builder makes a fresh
        /// board. For example, B1 is 300 here but 200 in template 19.
        /// </summary>
        private static DataBoard TestBuildDataBoard17()
        {
            DataBoard board = new DataBoard();
            board.SetThicknessMM(DEFAULT_THICKNESS_MM);

            board.AddPars(ToPar("L", 1000f));
            board.AddPars(ToPar("W", 1000f));
            board.AddPars(ToPar("A1", 150f));
            board.AddPars(ToPar("A2", 500f));
            board.AddPars(ToPar("B1", 300f));
            board.AddPars(ToPar("B2", 600f));
            board.AddPars(ToPar("C1", 150f));
            board.AddPars(ToPar("D1", 300f));
            board.AddPars(ToPar("R", 200f));

            // The arc chamfer's r parameter is a group of 0f with R, so it reads the board
            // parameter R (200 here). Its n parameter is the fixed value 30f.
            DataBoardChamfer chamfer = new DataBoardChamfer(ChamferingType.arc);
            chamfer.AddPars(ToPar("r", ToIntGroup(0f, ToIntSame("R"))));
            chamfer.AddPars(ToPar("n", ToIntGroup(30f)));

            DataBoardNode node1 = ToNode(1, ToSS(null), ToSS(null), ToSS(null), ToSS(null));
            DataBoardNode node2 = ToNode(2, ToSS("A2"), ToSS(null), ToSS(null), ToSS(null));
            // Only node 3 gets the chamfer, through the named argument ch. It shares A2 (500) in
            // the first slot with node 2, and W and B2 in the last two slots with node 4, so it is
            // the node where line2 meets line3.
            DataBoardNode node3 = ToNode(3, ToSS("A2"), ToSS(null), ToSS("W"), ToSS("B2"), ch: chamfer);
            DataBoardNode node4 = ToNode(4, ToSS("L"), ToSS(null), ToSS("W"), ToSS("B2"));
            DataBoardNode node5 = ToNode(5, ToSS("L"), ToSS(null), ToSS("W"), ToSS("B1"));
            // Nodes 6 and 7 are the only nodes here that fill the second slot, naming A1 (150)
            // beside L.
            DataBoardNode node6 = ToNode(6, ToSS("L"), ToSS("A1"), ToSS("W"), ToSS("B1"));
            DataBoardNode node7 = ToNode(7, ToSS("L"), ToSS("A1"), ToSS("W"), ToSS(null));
            // C1 and D1 are named only by nodes 8, 9 and 10.
            DataBoardNode node8 = ToNode(8, ToSS("C1"), ToSS(null), ToSS("W"), ToSS(null));
            DataBoardNode node9 = ToNode(9, ToSS("C1"), ToSS(null), ToSS("W"), ToSS("D1"));
            DataBoardNode node10 = ToNode(10, ToSS(null), ToSS(null), ToSS("W"), ToSS("D1"));

            // Ten lines for ten nodes, each joining consecutive ids, with line10 closing back to
            // node 1.
            DataBoardLineOpen line1 = ToOpenLine(EnumLineType.straight, node1.id, node2.id);
            DataBoardLineOpen line2 = ToOpenLine(EnumLineType.straight, node2.id, node3.id);
            DataBoardLineOpen line3 = ToOpenLine(EnumLineType.straight, node3.id, node4.id);
            DataBoardLineOpen line4 = ToOpenLine(EnumLineType.straight, node4.id, node5.id);
            DataBoardLineOpen line5 = ToOpenLine(EnumLineType.straight, node5.id, node6.id);
            DataBoardLineOpen line6 = ToOpenLine(EnumLineType.straight, node6.id, node7.id);
            DataBoardLineOpen line7 = ToOpenLine(EnumLineType.straight, node7.id, node8.id);
            DataBoardLineOpen line8 = ToOpenLine(EnumLineType.straight, node8.id, node9.id);
            DataBoardLineOpen line9 = ToOpenLine(EnumLineType.straight, node9.id, node10.id);
            DataBoardLineOpen line10 = ToOpenLine(EnumLineType.straight, node10.id, node1.id);

            DataBoardAreaSingleRoot a1 = new DataBoardAreaSingleRoot(ToFill(CustomBoradAreaFillType.e_fill));
            a1.AddNode(node1, node2, node3, node4, node5, node6, node7, node8, node9, node10);
            a1.AddLineOpen(line1, line2, line3, line4, line5, line6, line7, line8, line9, line10);

            board.AddSingePolOpenRoot(a1);

            // The save target carries number 17, matching this builder.
            Save("测试模板/17_模板/", "17_模板", board);

            return board;
        }

        /// <summary>
        /// Template 18 has the same chamfer at node 3 and the same values for A1, A2, B1, B2 and R
        /// as template 17. It has eight nodes and no C1 or D1 parameters.
        /// </summary>
        private static DataBoard TestBuildDataBoard18()
        {
            DataBoard board = new DataBoard();
            board.SetThicknessMM(DEFAULT_THICKNESS_MM);

            board.AddPars(ToPar("L", 1000f));
            board.AddPars(ToPar("W", 1000f));
            board.AddPars(ToPar("A1", 150f));
            board.AddPars(ToPar("A2", 500f));
            board.AddPars(ToPar("B1", 300f));
            board.AddPars(ToPar("B2", 600f));
            board.AddPars(ToPar("R", 200f));

            DataBoardChamfer chamfer = new DataBoardChamfer(ChamferingType.arc);
            chamfer.AddPars(ToPar("r", ToIntGroup(0f, ToIntSame("R"))));
            chamfer.AddPars(ToPar("n", ToIntGroup(30f)));

            DataBoardNode node1 = ToNode(1, ToSS(null), ToSS(null), ToSS(null), ToSS(null));
            DataBoardNode node2 = ToNode(2, ToSS("A2"), ToSS(null), ToSS(null), ToSS(null));
            DataBoardNode node3 = ToNode(3, ToSS("A2"), ToSS(null), ToSS("W"), ToSS("B2"), ch: chamfer);
            DataBoardNode node4 = ToNode(4, ToSS("L"), ToSS(null), ToSS("W"), ToSS("B2"));
            // Here A1 (150) sits in the first slot of nodes 6 and 7 rather than in the second slot
            // beside L, and B1 (300) is named by nodes 7 and 8.
            DataBoardNode node5 = ToNode(5, ToSS("L"), ToSS(null), ToSS("W"), ToSS(null));
            DataBoardNode node6 = ToNode(6, ToSS("A1"), ToSS(null), ToSS("W"), ToSS(null));
            DataBoardNode node7 = ToNode(7, ToSS("A1"), ToSS(null), ToSS("W"), ToSS("B1"));
            DataBoardNode node8 = ToNode(8, ToSS(null), ToSS(null), ToSS("W"), ToSS("B1"));

            DataBoardLineOpen line1 = ToOpenLine(EnumLineType.straight, node1.id, node2.id);
            DataBoardLineOpen line2 = ToOpenLine(EnumLineType.straight, node2.id, node3.id);
            DataBoardLineOpen line3 = ToOpenLine(EnumLineType.straight, node3.id, node4.id);
            DataBoardLineOpen line4 = ToOpenLine(EnumLineType.straight, node4.id, node5.id);
            DataBoardLineOpen line5 = ToOpenLine(EnumLineType.straight, node5.id, node6.id);
            DataBoardLineOpen line6 = ToOpenLine(EnumLineType.straight, node6.id, node7.id);
            DataBoardLineOpen line7 = ToOpenLine(EnumLineType.straight, node7.id, node8.id);
            // line8 closes the loop from node 8 back to node 1.
            DataBoardLineOpen line8 = ToOpenLine(EnumLineType.straight, node8.id, node1.id);

            DataBoardAreaSingleRoot a1 = new DataBoardAreaSingleRoot(ToFill(CustomBoradAreaFillType.e_fill));
            a1.AddNode(node1, node2, node3, node4, node5, node6, node7, node8);
            a1.AddLineOpen(line1, line2, line3, line4, line5, line6, line7, line8);

            board.AddSingePolOpenRoot(a1);

            // The save target carries number 18, matching this builder.
            Save("测试模板/18_模板/", "18_模板", board);

            return board;
        }

        /// <summary>
        /// Template 19 has nodes 1 to 7 built the same way as in template 17, but with B1 = 200 and
        /// B2 = 400. Its outline ends at node 8, which names only W, instead of passing through C1
        /// and D1 nodes.
        /// </summary>
        private static DataBoard TestBuildDataBoard19()
        {
            DataBoard board = new DataBoard();
            board.SetThicknessMM(DEFAULT_THICKNESS_MM);

            board.AddPars(ToPar("L", 1000f));
            board.AddPars(ToPar("W", 1000f));
            board.AddPars(ToPar("A1", 150f));
            board.AddPars(ToPar("A2", 500f));
            board.AddPars(ToPar("B1", 200f));
            board.AddPars(ToPar("B2", 400f));
            board.AddPars(ToPar("R", 200f));

            // The chamfer is built the same way as in templates 17 and 18; each builder makes its
            // own chamfer object for its node 3.
            DataBoardChamfer chamfer = new DataBoardChamfer(ChamferingType.arc);
            chamfer.AddPars(ToPar("r", ToIntGroup(0f, ToIntSame("R"))));
            chamfer.AddPars(ToPar("n", ToIntGroup(30f)));

            DataBoardNode node1 = ToNode(1, ToSS(null), ToSS(null), ToSS(null), ToSS(null));
            DataBoardNode node2 = ToNode(2, ToSS("A2"), ToSS(null), ToSS(null), ToSS(null));
            DataBoardNode node3 = ToNode(3, ToSS("A2"), ToSS(null), ToSS("W"), ToSS("B2"), ch: chamfer);
            DataBoardNode node4 = ToNode(4, ToSS("L"), ToSS(null), ToSS("W"), ToSS("B2"));
            DataBoardNode node5 = ToNode(5, ToSS("L"), ToSS(null), ToSS("W"), ToSS("B1"));
            DataBoardNode node6 = ToNode(6, ToSS("L"), ToSS("A1"), ToSS("W"), ToSS("B1"));
            DataBoardNode node7 = ToNode(7, ToSS("L"), ToSS("A1"), ToSS("W"), ToSS(null));
            DataBoardNode node8 = ToNode(8, ToSS(null), ToSS(null), ToSS("W"), ToSS(null));

            DataBoardLineOpen line1 = ToOpenLine(EnumLineType.straight, node1.id, node2.id);
            DataBoardLineOpen line2 = ToOpenLine(EnumLineType.straight, node2.id, node3.id);
            DataBoardLineOpen line3 = ToOpenLine(EnumLineType.straight, node3.id, node4.id);
            DataBoardLineOpen line4 = ToOpenLine(EnumLineType.straight, node4.id, node5.id);
            DataBoardLineOpen line5 = ToOpenLine(EnumLineType.straight, node5.id, node6.id);
            DataBoardLineOpen line6 = ToOpenLine(EnumLineType.straight, node6.id, node7.id);
            DataBoardLineOpen line7 = ToOpenLine(EnumLineType.straight, node7.id, node8.id);
            DataBoardLineOpen line8 = ToOpenLine(EnumLineType.straight, node8.id, node1.id);

            DataBoardAreaSingleRoot a1 = new DataBoardAreaSingleRoot(ToFill(CustomBoradAreaFillType.e_fill));
            a1.AddNode(node1, node2, node3, node4, node5, node6, node7, node8);
            a1.AddLineOpen(line1, line2, line3, line4, line5, line6, line7, line8);

            board.AddSingePolOpenRoot(a1);

            // The save target carries number 19, matching this builder.
            Save("测试模板/19_模板/", "19_模板", board);

            return board;
        }

        /// <summary>
        /// Template 20 is a seven-node outline with no chamfer. A1, A2, B1 and B2 all hold 400f, so
        /// any node slot naming one of them reads the same value as a slot naming another.
        /// </summary>
        private static DataBoard TestBuildDataBoard20()
        {
            DataBoard board = new DataBoard();
            board.SetThicknessMM(DEFAULT_THICKNESS_MM);

            board.AddPars(ToPar("L", 1000f));
            board.AddPars(ToPar("W", 1000f));
            board.AddPars(ToPar("A1", 400f));
            board.AddPars(ToPar("A2", 400f));
            board.AddPars(ToPar("B1", 400f));
            board.AddPars(ToPar("B2", 400f));

            DataBoardNode node1 = ToNode(1, ToSS(null), ToSS(null), ToSS(null), ToSS(null)); 
            DataBoardNode node2 = ToNode(2, ToSS("A2"), ToSS(null), ToSS(null), ToSS(null)); 
            // Node 3 names B2 in the third slot, where nodes 4 to 7 name W. Node 4 is the only
            // node here that fills all four slots (L, A1, W, B1), so line3 joins two nodes built
            // from different names.
            DataBoardNode node3 = ToNode(3, ToSS("A2"), ToSS(null), ToSS("B2"), ToSS(null)); 
            DataBoardNode node4 = ToNode(4, ToSS("L"), ToSS("A1"), ToSS("W"), ToSS("B1")); 
            DataBoardNode node5 = ToNode(5, ToSS("L"), ToSS(null), ToSS("W"), ToSS("B1")); 
            DataBoardNode node6 = ToNode(6, ToSS("L"), ToSS(null), ToSS("W"), ToSS(null)); 
            DataBoardNode node7 = ToNode(7, ToSS(null), ToSS(null), ToSS("W"), ToSS(null)); 

            DataBoardLineOpen line1 = ToOpenLine(EnumLineType.straight, node1.id, node2.id); 
            DataBoardLineOpen line2 = ToOpenLine(EnumLineType.straight, node2.id, node3.id); 
            DataBoardLineOpen line3 = ToOpenLine(EnumLineType.straight, node3.id, node4.id); 
            DataBoardLineOpen line4 = ToOpenLine(EnumLineType.straight, node4.id, node5.id); 
            DataBoardLineOpen line5 = ToOpenLine(EnumLineType.straight, node5.id, node6.id); 
            DataBoardLineOpen line6 = ToOpenLine(EnumLineType.straight, node6.id, node7.id); 
            // line7 closes the loop from node 7 back to node 1.
            DataBoardLineOpen line7 = ToOpenLine(EnumLineType.straight, node7.id, node1.id); 

            DataBoardAreaSingleRoot a1 = new DataBoardAreaSingleRoot(ToFill(CustomBoradAreaFillType.e_fill));
            a1.AddNode(node1, node2, node3, node4, node5, node6, node7);
            a1.AddLineOpen(line1, line2, line3, line4, line5, line6, line7);

            board.AddSingePolOpenRoot(a1);

            // The save target carries number 20, matching this builder.
            Save("测试模板/20_模板/", "20_模板", board);

            return board;
        }

        /// <summary>
        /// Template 21 is a six-node outline with three arc chamfers drawn from two radius
        /// parameters: R1 (300) for nodes 1 and 2, and R2 (200) for node 3. Nodes 2 and 3 use the
        /// ToNode overload that takes two ToIntGroup values instead of four ToSS values. That
        /// overload lets a slot pair a parameter name with a number through ToIntCheng.
        /// </summary>
        private static DataBoard TestBuildDataBoard21()
        {
            DataBoard board = new DataBoard();
            board.SetThicknessMM(DEFAULT_THICKNESS_MM);

            board.AddPars(ToPar("L", 1000f));
            board.AddPars(ToPar("W", 1000f));
            board.AddPars(ToPar("R1", 300f));
            board.AddPars(ToPar("R2", 200f));
            board.AddPars(ToPar("B1", 300f));

            // chamfer1 and chamfer2 differ only in which radius parameter r names; n is 30f in
            // both.
            DataBoardChamfer chamfer1 = new DataBoardChamfer(ChamferingType.arc);
            chamfer1.AddPars(ToPar("r", ToIntGroup(0f, ToIntSame("R1"))));
            chamfer1.AddPars(ToPar("n", ToIntGroup(30f)));

            DataBoardChamfer chamfer2 = new DataBoardChamfer(ChamferingType.arc);
            chamfer2.AddPars(ToPar("r", ToIntGroup(0f, ToIntSame("R2"))));
            chamfer2.AddPars(ToPar("n", ToIntGroup(30f)));

            // Each chamfered node receives its own Copy of chamfer1 or chamfer2 rather than the
            // object itself. Templates 17 to 19 instead pass one chamfer directly to a single
            // node.
            DataBoardNode node1 = ToNode(1, ToSS(null), ToSS(null), ToSS(null), ToSS(null), ch: Copy(chamfer1));
            // Node 2's first group pairs R1 (300) with 2f, and its second ToIntGroup is empty, so
            // it names no parameter there.
            DataBoardNode node2 = ToNode(2, ToIntGroup(ToIntCheng("R1", 2f)), ToIntGroup(), ch: Copy(chamfer1));
            // Node 3 repeats node 2's first group, and its second group combines W with B1 and
            // -1f. W and B1 are the same two names node 4 passes in its third and fourth ToSS
            // slots, so line3 joins nodes built from the same pair.
            DataBoardNode node3 = ToNode(3, ToIntGroup(ToIntCheng("R1", 2f)), ToIntGroup(ToIntSame("W"), ToIntCheng("B1", -1f)), ch: Copy(chamfer2));
            // Nodes 4 to 6 use the four-slot form and carry no chamfer.
            DataBoardNode node4 = ToNode(4, ToSS("L"), ToSS(null), ToSS("W"), ToSS("B1"));
            DataBoardNode node5 = ToNode(5, ToSS("L"), ToSS(null), ToSS("W"), ToSS(null));
            DataBoardNode node6 = ToNode(6, ToSS(null), ToSS(null), ToSS("W"), ToSS(null));

            // Six lines for six nodes, with line6 closing back to node 1, whose chamfer sits where
            // line6 meets line1.
            DataBoardLineOpen line1 = ToOpenLine(EnumLineType.straight, node1.id, node2.id);
            DataBoardLineOpen line2 = ToOpenLine(EnumLineType.straight, node2.id, node3.id);
            DataBoardLineOpen line3 = ToOpenLine(EnumLineType.straight, node3.id, node4.id);
            DataBoardLineOpen line4 = ToOpenLine(EnumLineType.straight, node4.id, node5.id);
            DataBoardLineOpen line5 = ToOpenLine(EnumLineType.straight, node5.id, node6.id);
            DataBoardLineOpen line6 = ToOpenLine(EnumLineType.straight, node6.id, node1.id);

            DataBoardAreaSingleRoot a1 = new DataBoardAreaSingleRoot(ToFill(CustomBoradAreaFillType.e_fill));
            a1.AddNode(node1, node2, node3, node4, node5, node6);
            a1.AddLineOpen(line1, line2, line3, line4, line5, line6);

            board.AddSingePolOpenRoot(a1);

            // The save target carries number 21, matching this builder.
            Save("测试模板/21_模板/", "21_模板", board);

            return board;
        }

        #endregion // Template
    }
}
