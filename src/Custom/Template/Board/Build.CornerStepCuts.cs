/*
 * Builds five fixed parametric test boards, numbered 11 to 15, each as one filled outline made of
 * straight lines. Every method creates a DataBoard, sets its thickness and registers named integer
 * parameters. It then defines nodes whose four position slots hold parameter names through ToSS,
 * chains each node to the next with ToOpenLine and closes the loop back to the first node. Nodes
 * and lines go into a DataBoardAreaSingleRoot with an e_fill fill, which is attached to the board
 * before Save writes it and the board is returned. Chamfers and node slots refer to parameters by
 * string name, so those strings must match the names passed to ToPar.
 */
using UnityEngine;

namespace Custom.Template.Board
{
    public static partial class Build
    {
        /// <summary>
        /// Board 11 has the parameters L, W, A, B and R and eight nodes, and attaches the same arc
        /// chamfer setup to nodes D and G.
        /// </summary>
        private static Custom.Data.Board.DataBoard TestBuildDataBoard11()
        {
            Custom.Data.Board.DataBoard dataBoard = new Custom.Data.Board.DataBoard();
            // Thickness comes from the class-wide DEFAULT_THICKNESS_MM, so every board built here
            // shares it unless the constant changes.
            dataBoard.SetThicknessMM(DEFAULT_THICKNESS_MM);
            dataBoard.AddPars(ToPar("L", 1000));
            dataBoard.AddPars(ToPar("W", 1000));
            dataBoard.AddPars(ToPar("A", 150));
            dataBoard.AddPars(ToPar("B", 100));
            // R takes the shared small arc radius constant rather than a literal, and the chamfer
            // below reads it only through the name "R".
            dataBoard.AddPars(ToPar("R", DEFAULT_CHAMFER_ARC_SMALL_R_MM));
            // The chamfer's "r" entry points at the board parameter "R" through ToIntSame, so
            // renaming R means changing this string as well; "n" is a fixed 30.
            Custom.Data.Board.DataBoardChamfer dataBoardChamfer = new Custom.Data.Board.DataBoardChamfer(global::Data.Common.ChamferingType.arc);
            dataBoardChamfer.AddPars(ToPar("r", ToIntGroup(0, ToIntSame("R"))));
            dataBoardChamfer.AddPars(ToPar("n", ToIntGroup(30)));

            // Node ids run 1 to 8 in outline order, and ToSS(null) leaves a slot empty; A has
            // every slot empty and no chamfer.
            var A = ToNode(1, ToSS(null), ToSS(null), ToSS(null), ToSS(null), 0, 0, null);
            var B = ToNode(2, ToSS("L"), ToSS(null), ToSS(null), ToSS(null), 0, 0, null);
            // B and C differ only in their third and fourth slots, so L2 is the edge where W and A
            // first enter the outline.
            var C = ToNode(3, ToSS("L"), ToSS(null), ToSS("W"), ToSS("A"), 0, 0, null);//(L,null -> W,A)
            // D and G each receive the result of Copy on the same chamfer template, unlike board
            // 15, which hands its chamfer objects straight to the nodes.
            var D = ToNode(4, ToSS("L"), ToSS("B"), ToSS("W"), ToSS("A"), 0, 0, Copy(dataBoardChamfer));
            var E = ToNode(5, ToSS("L"), ToSS("B"), ToSS("W"), ToSS(null), 0, 0, null);
            var F = ToNode(6, ToSS("B"), ToSS(null), ToSS("W"), ToSS(null), 0, 0, null);
            // G repeats D's third and fourth slots (W, A) but puts B in the first slot instead of
            // L and B, so the two chamfered nodes mirror each other across the outline.
            var G = ToNode(7, ToSS("B"), ToSS(null), ToSS("W"), ToSS("A"), 0, 0, Copy(dataBoardChamfer));
            var H = ToNode(8, ToSS(null), ToSS(null), ToSS("W"), ToSS("A"), 0, 0, null);


            // Each line joins two node ids, so ids must be unique within the board; L1 to L7
            // follow node order and L8 returns from H to A to close the loop.
            var L1 = ToOpenLine(global::Data.Common.EnumLineType.straight, A.id, B.id);
            var L2 = ToOpenLine(global::Data.Common.EnumLineType.straight, B.id, C.id);
            var L3 = ToOpenLine(global::Data.Common.EnumLineType.straight, C.id, D.id);
            var L4 = ToOpenLine(global::Data.Common.EnumLineType.straight, D.id, E.id);
            var L5 = ToOpenLine(global::Data.Common.EnumLineType.straight, E.id, F.id);
            var L6 = ToOpenLine(global::Data.Common.EnumLineType.straight, F.id, G.id);
            var L7 = ToOpenLine(global::Data.Common.EnumLineType.straight, G.id, H.id);
            var L8 = ToOpenLine(global::Data.Common.EnumLineType.straight, H.id, A.id);


            // The fill is e_fill with both numeric arguments zero, the same as every other board
            // here.
            Custom.Data.Board.DataBoardAreaSingleRoot areaSingleRoot = new Custom.Data.Board.DataBoardAreaSingleRoot(
                ToFill(Custom.Data.Board.CustomBoradAreaFillType.e_fill, 0, 0));
            // Nodes are registered before the lines that reference their ids, and the finished
            // root is attached to the board only after both are added.
            areaSingleRoot.AddNode(A, B, C, D, E, F, G, H);
            areaSingleRoot.AddLineOpen(L1, L2, L3, L4, L5, L6, L7, L8);
            dataBoard.AddSingePolOpenRoot(areaSingleRoot);

            // The folder and file name both contain the board number, so each board saves to its
            // own location before being returned.
            Save("测试模板/11_模板/", "11_模板", dataBoard);
            return dataBoard;
        }
        /// <summary>
        /// Board 12 has no chamfers and ten nodes; all five step parameters A1, B1, C1, A2 and B2
        /// are 100.
        /// </summary>
        private static Custom.Data.Board.DataBoard TestBuildDataBoard12()
        {
            Custom.Data.Board.DataBoard dataBoard = new Custom.Data.Board.DataBoard();
            dataBoard.SetThicknessMM(DEFAULT_THICKNESS_MM);
            dataBoard.AddPars(ToPar("L", 1000));
            dataBoard.AddPars(ToPar("W", 1000));
            dataBoard.AddPars(ToPar("A1", 100));
            dataBoard.AddPars(ToPar("B1", 100));
            dataBoard.AddPars(ToPar("C1", 100));
            dataBoard.AddPars(ToPar("A2", 100));
            dataBoard.AddPars(ToPar("B2", 100));

            var A = ToNode(1, ToSS(null), ToSS(null), ToSS(null), ToSS(null), 0, 0, null);
            var B = ToNode(2, ToSS("L"), ToSS(null), ToSS(null), ToSS(null), 0, 0, null);
            var C = ToNode(3, ToSS("L"), ToSS(null), ToSS("W"), ToSS(null), 0, 0, null);
            // D and E keep B2 in the first slot while the fourth slot goes from empty to A2, so L4
            // is the edge whose length depends on A2.
            var D = ToNode(4, ToSS("B2"), ToSS(null), ToSS("W"), ToSS(null), 0, 0, null);
            var E = ToNode(5, ToSS("B2"), ToSS(null), ToSS("W"), ToSS("A2"), 0, 0, null);
            var F = ToNode(6, ToSS(null), ToSS(null), ToSS("W"), ToSS("A2"), 0, 0, null);
            var G = ToNode(7, ToSS(null), ToSS(null), ToSS("A1", "C1"), ToSS(null), 0, 0, null);
            var H = ToNode(8, ToSS("B1"), ToSS(null), ToSS("A1", "C1"), ToSS(null), 0, 0, null);
            var I = ToNode(9, ToSS("B1"), ToSS(null), ToSS("A1"), ToSS(null), 0, 0, null);
            var J = ToNode(10, ToSS(null), ToSS(null), ToSS("A1"), ToSS(null), 0, 0, null);

            var L1 = ToOpenLine(global::Data.Common.EnumLineType.straight, A.id, B.id);
            var L2 = ToOpenLine(global::Data.Common.EnumLineType.straight, B.id, C.id);
            var L3 = ToOpenLine(global::Data.Common.EnumLineType.straight, C.id, D.id);
            var L4 = ToOpenLine(global::Data.Common.EnumLineType.straight, D.id, E.id);
            var L5 = ToOpenLine(global::Data.Common.EnumLineType.straight, E.id, F.id);
            var L6 = ToOpenLine(global::Data.Common.EnumLineType.straight, F.id, G.id);
            var L7 = ToOpenLine(global::Data.Common.EnumLineType.straight, G.id, H.id);
            var L8 = ToOpenLine(global::Data.Common.EnumLineType.straight, H.id, I.id);
            var L9 = ToOpenLine(global::Data.Common.EnumLineType.straight, I.id, J.id);
            // L10 closes the outline from J back to A, giving ten lines for ten nodes.
            var L10 = ToOpenLine(global::Data.Common.EnumLineType.straight, J.id, A.id);


            Custom.Data.Board.DataBoardAreaSingleRoot areaSingleRoot = new Custom.Data.Board.DataBoardAreaSingleRoot(
                ToFill(Custom.Data.Board.CustomBoradAreaFillType.e_fill, 0, 0));
            areaSingleRoot.AddNode(A, B, C, D, E, F, G, H, I, J);
            areaSingleRoot.AddLineOpen(L1, L2, L3, L4, L5, L6, L7, L8, L9, L10);
            dataBoard.AddSingePolOpenRoot(areaSingleRoot);

            Save("测试模板/12_模板/", "12_模板", dataBoard);
            return dataBoard;
        }
        /// <summary>
        /// Board 13 repeats board 12's ten-node shape with A1, B1 and C1 raised to 200. It moves
        /// the B2 and A2 step to the L side, using the second and fourth slots in the same pattern
        /// as board 11's right-hand nodes.
        /// </summary>
        private static Custom.Data.Board.DataBoard TestBuildDataBoard13()
        {
            Custom.Data.Board.DataBoard dataBoard = new Custom.Data.Board.DataBoard();
            dataBoard.SetThicknessMM(DEFAULT_THICKNESS_MM);
            dataBoard.AddPars(ToPar("L", 1000));
            dataBoard.AddPars(ToPar("W", 1000));
            dataBoard.AddPars(ToPar("A1", 200));
            dataBoard.AddPars(ToPar("B1", 200));
            dataBoard.AddPars(ToPar("C1", 200));
            dataBoard.AddPars(ToPar("A2", 100));
            dataBoard.AddPars(ToPar("B2", 100));

            var A = ToNode(1, ToSS(null), ToSS(null), ToSS(null), ToSS(null), 0, 0, null);
            var B = ToNode(2, ToSS("L"), ToSS(null), ToSS(null), ToSS(null), 0, 0, null);
            var C = ToNode(3, ToSS("L"), ToSS(null), ToSS("W"), ToSS("A2"), 0, 0, null);//(L,null -> W,A2)
            // D is the only node here with both the second and fourth slots set, so both L3 and L4
            // depend on B2 and A2 together.
            var D = ToNode(4, ToSS("L"), ToSS("B2"), ToSS("W"), ToSS("A2"), 0, 0, null);
            var E = ToNode(5, ToSS("L"), ToSS("B2"), ToSS("W"), ToSS(null), 0, 0, null);
            var F = ToNode(6, ToSS(null), ToSS(null), ToSS("W"), ToSS(null), 0, 0, null);
            // G through J keep the same A1, C1 and B1 pattern as board 12, so only parameter
            // values separate the two boards on this side.
            var G = ToNode(7, ToSS(null), ToSS(null), ToSS("A1", "C1"), ToSS(null), 0, 0, null);
            var H = ToNode(8, ToSS("B1"), ToSS(null), ToSS("A1", "C1"), ToSS(null), 0, 0, null);
            var I = ToNode(9, ToSS("B1"), ToSS(null), ToSS("A1"), ToSS(null), 0, 0, null);
            var J = ToNode(10, ToSS(null), ToSS(null), ToSS("A1"), ToSS(null), 0, 0, null);

            var L1 = ToOpenLine(global::Data.Common.EnumLineType.straight, A.id, B.id);
            var L2 = ToOpenLine(global::Data.Common.EnumLineType.straight, B.id, C.id);
            var L3 = ToOpenLine(global::Data.Common.EnumLineType.straight, C.id, D.id);
            var L4 = ToOpenLine(global::Data.Common.EnumLineType.straight, D.id, E.id);
            var L5 = ToOpenLine(global::Data.Common.EnumLineType.straight, E.id, F.id);
            var L6 = ToOpenLine(global::Data.Common.EnumLineType.straight, F.id, G.id);
            var L7 = ToOpenLine(global::Data.Common.EnumLineType.straight, G.id, H.id);
            var L8 = ToOpenLine(global::Data.Common.EnumLineType.straight, H.id, I.id);
            var L9 = ToOpenLine(global::Data.Common.EnumLineType.straight, I.id, J.id);
            var L10 = ToOpenLine(global::Data.Common.EnumLineType.straight, J.id, A.id);


            Custom.Data.Board.DataBoardAreaSingleRoot areaSingleRoot = new Custom.Data.Board.DataBoardAreaSingleRoot(
                ToFill(Custom.Data.Board.CustomBoradAreaFillType.e_fill, 0, 0));
            areaSingleRoot.AddNode(A, B, C, D, E, F, G, H, I, J);
            areaSingleRoot.AddLineOpen(L1, L2, L3, L4, L5, L6, L7, L8, L9, L10);
            dataBoard.AddSingePolOpenRoot(areaSingleRoot);

            Save("测试模板/13_模板/", "13_模板", dataBoard);
            return dataBoard;
        }
        /// <summary>
        /// Board 14 extends the pattern to fourteen nodes, adding the A3, B3 and B4 parameters next
        /// to board 13's set; A1, B1 and C1 are 200 and the rest are 100.
        /// </summary>
        private static Custom.Data.Board.DataBoard TestBuildDataBoard14()
        {
            Custom.Data.Board.DataBoard dataBoard = new Custom.Data.Board.DataBoard();
            dataBoard.SetThicknessMM(DEFAULT_THICKNESS_MM);
            dataBoard.AddPars(ToPar("L", 1000));
            dataBoard.AddPars(ToPar("W", 1000));
            dataBoard.AddPars(ToPar("A1", 200));
            dataBoard.AddPars(ToPar("B1", 200));
            dataBoard.AddPars(ToPar("C1", 200));
            dataBoard.AddPars(ToPar("A2", 100));
            dataBoard.AddPars(ToPar("B2", 100));
            dataBoard.AddPars(ToPar("A3", 100));
            dataBoard.AddPars(ToPar("B3", 100));
            dataBoard.AddPars(ToPar("B4", 100));

            var A = ToNode(1, ToSS(null), ToSS(null), ToSS(null), ToSS(null), 0, 0, null);
            var B = ToNode(2, ToSS("L"), ToSS(null), ToSS(null), ToSS(null), 0, 0, null);
            var C = ToNode(3, ToSS("L"), ToSS(null), ToSS("W"), ToSS(null), 0, 0, null);
            // C to D adds B4 in the second slot and D to E adds A3 in the fourth, forming the step
            // near the L side.
            var D = ToNode(4, ToSS("L"), ToSS("B4"), ToSS("W"), ToSS(null), 0, 0, null);
            var E = ToNode(5, ToSS("L"), ToSS("B4"), ToSS("W"), ToSS("A3"), 0, 0, null);
            var F = ToNode(6, ToSS("B2", "B3"), ToSS(null), ToSS("W"), ToSS("A3"), 0, 0, null);
            var G = ToNode(7, ToSS("B2", "B3"), ToSS(null), ToSS("W"), ToSS(null), 0, 0, null);
            var H = ToNode(8, ToSS("B2"), ToSS(null), ToSS("W"), ToSS(null), 0, 0, null);
            var I = ToNode(9, ToSS("B2"), ToSS(null), ToSS("W"), ToSS("A2"), 0, 0, null);
            var J = ToNode(10, ToSS(null), ToSS(null), ToSS("W"), ToSS("A2"), 0, 0, null);
            // K to N repeat the A1 and C1 arrangement of boards 12 and 13 under new ids 11 to 14.
            var K = ToNode(11, ToSS(null), ToSS(null), ToSS("A1", "C1"), ToSS(null), 0, 0, null);
            var L = ToNode(12, ToSS("B1"), ToSS(null), ToSS("A1", "C1"), ToSS(null), 0, 0, null);
            var M = ToNode(13, ToSS("B1"), ToSS(null), ToSS("A1"), ToSS(null), 0, 0, null);
            var N = ToNode(14, ToSS(null), ToSS(null), ToSS("A1"), ToSS(null), 0, 0, null);

            var L1 = ToOpenLine(global::Data.Common.EnumLineType.straight, A.id, B.id);
            var L2 = ToOpenLine(global::Data.Common.EnumLineType.straight, B.id, C.id);
            var L3 = ToOpenLine(global::Data.Common.EnumLineType.straight, C.id, D.id);
            var L4 = ToOpenLine(global::Data.Common.EnumLineType.straight, D.id, E.id);
            var L5 = ToOpenLine(global::Data.Common.EnumLineType.straight, E.id, F.id);
            var L6 = ToOpenLine(global::Data.Common.EnumLineType.straight, F.id, G.id);
            var L7 = ToOpenLine(global::Data.Common.EnumLineType.straight, G.id, H.id);
            var L8 = ToOpenLine(global::Data.Common.EnumLineType.straight, H.id, I.id);
            var L9 = ToOpenLine(global::Data.Common.EnumLineType.straight, I.id, J.id);
            var L10 = ToOpenLine(global::Data.Common.EnumLineType.straight, J.id, K.id);
            var L11 = ToOpenLine(global::Data.Common.EnumLineType.straight, K.id, L.id);
            var L12 = ToOpenLine(global::Data.Common.EnumLineType.straight, L.id, M.id);
            var L13 = ToOpenLine(global::Data.Common.EnumLineType.straight, M.id, N.id);
            // L14 closes N back to A; the fourteen lines match the fourteen nodes one to one.
            var L14 = ToOpenLine(global::Data.Common.EnumLineType.straight, N.id, A.id);


            Custom.Data.Board.DataBoardAreaSingleRoot areaSingleRoot = new Custom.Data.Board.DataBoardAreaSingleRoot(
                ToFill(Custom.Data.Board.CustomBoradAreaFillType.e_fill, 0, 0));
            areaSingleRoot.AddNode(A, B, C, D, E, F, G, H, I, J, K, L, M, N);
            areaSingleRoot.AddLineOpen(L1, L2, L3, L4, L5, L6, L7, L8, L9, L10, L11, L12, L13, L14);
            dataBoard.AddSingePolOpenRoot(areaSingleRoot);

            Save("测试模板/14_模板/", "14_模板", dataBoard);
            return dataBoard;
        }
        private static Custom.Data.Board.DataBoard TestBuildDataBoard15()
        {
            //有2个异形弧
            Custom.Data.Board.DataBoard dataBoard = new Custom.Data.Board.DataBoard();
            // This board uses R1 and R2 only as chamfer radii, and no node slot names them.
            dataBoard.SetThicknessMM(DEFAULT_THICKNESS_MM);
            dataBoard.AddPars(ToPar("L", 1000));
            dataBoard.AddPars(ToPar("W", 1000));
            dataBoard.AddPars(ToPar("A", 400));
            dataBoard.AddPars(ToPar("B", 500));
            dataBoard.AddPars(ToPar("R1", 200));
            dataBoard.AddPars(ToPar("R2", 600));

            // Two separate arc chamfers are built so the two chamfered nodes can have different
            // radii, R1 at 200 and R2 at 600.
            Custom.Data.Board.DataBoardChamfer dataBoardChamfer1 = new Custom.Data.Board.DataBoardChamfer(global::Data.Common.ChamferingType.arc);
            dataBoardChamfer1.AddPars(ToPar("r", ToIntGroup(0, ToIntSame("R1"))));
            dataBoardChamfer1.AddPars(ToPar("n", ToIntGroup(30)));

            Custom.Data.Board.DataBoardChamfer dataBoardChamfer2 = new Custom.Data.Board.DataBoardChamfer(global::Data.Common.ChamferingType.arc);
            dataBoardChamfer2.AddPars(ToPar("r", ToIntGroup(0, ToIntSame("R2"))));
            dataBoardChamfer2.AddPars(ToPar("n", ToIntGroup(30)));

            var A = ToNode(1, ToSS(null), ToSS(null), ToSS(null), ToSS(null), 0, 0, null);
            var B = ToNode(2, ToSS("B"), ToSS(null), ToSS(null), ToSS(null), 0, 0, null);
            // C is passed dataBoardChamfer1 directly rather than through Copy; each chamfer object
            // here is attached to exactly one node.
            var C = ToNode(3, ToSS("B"), ToSS(null), ToSS("W"), ToSS("A"), 0, 0, dataBoardChamfer1);

            var D = ToNode(4, ToSS("L"), ToSS(null), ToSS("W"), ToSS("A"), 0, 0, null);//(L,null -> W,A)
            var E = ToNode(5, ToSS("L"), ToSS(null), ToSS("W"), ToSS(null), 0, 0, null);
            // F receives the R2 chamfer and has only the third slot set, W, which places it on the
            // same W edge as E.
            var F = ToNode(6, ToSS(null), ToSS(null), ToSS("W"), ToSS(null), 0, 0, dataBoardChamfer2);

            var L1 = ToOpenLine(global::Data.Common.EnumLineType.straight, A.id, B.id);
            var L2 = ToOpenLine(global::Data.Common.EnumLineType.straight, B.id, C.id);
            var L3 = ToOpenLine(global::Data.Common.EnumLineType.straight, C.id, D.id);
            var L4 = ToOpenLine(global::Data.Common.EnumLineType.straight, D.id, E.id);
            var L5 = ToOpenLine(global::Data.Common.EnumLineType.straight, E.id, F.id);
            // Six straight lines chain A to F and L6 returns to A; the arcs come only from the
            // node chamfers, not from the line type.
            var L6 = ToOpenLine(global::Data.Common.EnumLineType.straight, F.id, A.id);


            Custom.Data.Board.DataBoardAreaSingleRoot areaSingleRoot = new Custom.Data.Board.DataBoardAreaSingleRoot(
                ToFill(Custom.Data.Board.CustomBoradAreaFillType.e_fill, 0, 0));
            areaSingleRoot.AddNode(A, B, C, D, E, F);
            areaSingleRoot.AddLineOpen(L1, L2, L3, L4, L5, L6);
            // The root is attached the same way as in boards 11 to 14, after all its nodes and
            // lines are added.
            dataBoard.AddSingePolOpenRoot(areaSingleRoot);

            // Saving happens before the return, as in every method here, so a caller gets a board
            // that has already been written out.
            Save("测试模板/15_模板/", "15_模板", dataBoard);
            return dataBoard;
        }
    }
}
