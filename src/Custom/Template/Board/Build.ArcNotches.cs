/*
 * Builds four fixed board templates, numbered 57, 58, 60 and 61, each as a DataBoard. Each builder
 * runs the same steps: create the board and set its thickness, register named parameters with
 * default values, create nodes whose coordinates are expressions over those names, and join node
 * ids with open lines into a closed loop. It then collects the nodes and lines into an area,
 * attaches the area to the board, saves the board under a folder and file name carrying the
 * template number, and returns it. Each builder starts from its own new DataBoard and shares no
 * state with the others.
 */
using Data.Common;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.XR.ARFoundation;
using Custom.Data.Board;

namespace Custom.Template.Board
{
    /// <summary>
    /// 生成各种下料模板
    /// </summary>
    public static partial class Build
    {
        #region 模板57
        /// <summary>
        /// Template 57 is an L by W outer outline filled as the root area, with one four-corner
        /// hole inside whose corners each carry an arc chamfer.
        /// </summary>
        private static DataBoard TestBuildDataBoard57()
        {
            DataBoard board = new DataBoard();
            board.SetThicknessMM(DEFAULT_THICKNESS_MM);

            // The node expressions below refer to these parameter names, so renaming one here
            // means renaming every ToSS and ToInt reference to it.
            board.AddPars(ToPar("L", 1000));
            board.AddPars(ToPar("W", 1000));
            board.AddPars(ToPar("A", 100));
            board.AddPars(ToPar("B", 100));
            board.AddPars(ToPar("C", 300));
            board.AddPars(ToPar("D", 100));

            // Outer corners A to D get ids 1 to 4. B takes W through y_add, D takes L through
            // x_add and C takes both, so the loop A, B, C, D runs around the outline.
            DataBoardNode A = ToNode(1);
            DataBoardNode B = ToNode(2, y_add: ToSS("W"));
            DataBoardNode C = ToNode(3, x_add: ToSS("L"), y_add: ToSS("W"));
            DataBoardNode D = ToNode(4, x_add: ToSS("L"));

            // Each line is defined by two node ids. DA ends at A's id so the four lines close the
            // loop, and they are added below in the same order as the nodes.
            DataBoardLineOpen AB = ToOpenLine(EnumLineType.straight, A.id, B.id);
            DataBoardLineOpen BC = ToOpenLine(EnumLineType.straight, B.id, C.id);
            DataBoardLineOpen CD = ToOpenLine(EnumLineType.straight, C.id, D.id);
            DataBoardLineOpen DA = ToOpenLine(EnumLineType.straight, D.id, A.id);

            // The root area uses fill type e_fill while the inner area below uses e_hole. The root
            // goes in through AddSingePolOpenRoot and the hole through AddSinglePolOpen.
            DataBoardAreaSingleRoot root = new DataBoardAreaSingleRoot(ToFill(CustomBoradAreaFillType.e_fill));
            root.AddNode(A, B, C, D);
            root.AddLineOpen(AB, BC, CD, DA);
            board.AddSingePolOpenRoot(root);

            // One arc chamfer is set up here and then passed through Copy to each hole corner, so
            // all four corners start from the same r and n parameters.
            DataBoardChamfer chamfer = new DataBoardChamfer(ChamferingType.arc);
            // r is a group of 0 and a ToIntMinChu term over C, D and 2; C and D are the same two
            // parameters that set the hole's x and y span below.
            chamfer.AddPars(ToPar("r", ToIntGroup(0, ToIntMinChu("C", "D", 2))));
            chamfer.AddPars(ToPar("n", ToIntGroup(30)));

            // Hole ids 1 to 4 repeat the outer ids but belong to a separate area. The x terms are
            // A, or A with C, and the y terms are B, or B with D; with the defaults that is 100,
            // or 100 with 300, for x.
            DataBoardNode a = ToNode(1, ToIntGroup(ToIntSame("A")), ToIntGroup(ToIntSame("B")), Copy(chamfer));
            DataBoardNode b = ToNode(2, ToIntGroup(ToIntAdd("A", "C")), ToIntGroup(ToIntSame("B")), Copy(chamfer));
            DataBoardNode c = ToNode(3, ToIntGroup(ToIntAdd("A", "C")), ToIntGroup(ToIntAdd("B", "D")), Copy(chamfer));
            DataBoardNode d = ToNode(4, ToIntGroup(ToIntSame("A")), ToIntGroup(ToIntAdd("B", "D")), Copy(chamfer));

            DataBoardLineOpen ab = ToOpenLine(EnumLineType.straight, a.id, b.id);
            DataBoardLineOpen bc = ToOpenLine(EnumLineType.straight, b.id, c.id);
            DataBoardLineOpen cd = ToOpenLine(EnumLineType.straight, c.id, d.id);
            DataBoardLineOpen da = ToOpenLine(EnumLineType.straight, d.id, a.id);

            // The hole keeps the same node and line order as the outer loop.
            DataBoardAreaSingleOpen area = new DataBoardAreaSingleOpen(ToFill(CustomBoradAreaFillType.e_hole));
            area.AddNode(a, b, c, d);
            area.AddLineOpen(ab, bc, cd, da);
            board.AddSinglePolOpen(area);

            // The folder and file name both carry the template number; the board is returned after
            // saving.
            Save("测试样例/57_模板/", "57_模板", board);
            return board;
        }
        #endregion

        #region 模板58
        /// <summary>
        /// Template 58 is a rectangular outline whose W side, walked from C back to P, carries
        /// three notches, each made of two straight segments and one arc.
        /// </summary>
        private static DataBoard TestBuildDataBoard58()
        {
            DataBoard board = new DataBoard();
            board.SetThicknessMM(DEFAULT_THICKNESS_MM);

            board.AddPars(ToPar("L", 1000));
            board.AddPars(ToPar("W", 1000));
            board.AddPars(ToPar("A", 300));
            board.AddPars(ToPar("C", 200));
            board.AddPars(ToPar("E", 80));
            board.AddPars(ToPar("R", 100));

            // A to C use the four-slot ToSS form, with L in the first slot and W in the third;
            // from D on, the nodes switch to ToIntGroup expressions.
            DataBoardNode A = ToNode(1, ToSS(null), ToSS(null), ToSS(null), ToSS(null));
            DataBoardNode B = ToNode(2, ToSS("L"), ToSS(null), ToSS(null), ToSS(null));
            DataBoardNode C = ToNode(3, ToSS("L"), ToSS(null), ToSS("W"), ToSS(null));
            // D to G form the first notch around a base built from C and from A passed to
            // ToIntCheng with 2f. D and E pass R to ToIntAdd with that base, while F and G pass R
            // to ToIntSub after it. D and G sit at W, and E and F at W with E subtracted.
            DataBoardNode D = ToNode(4, ToIntGroup(ToIntAdd("C", ToIntCheng("A", 2f), "R")), ToIntGroup(ToIntSame("W")));
            DataBoardNode E = ToNode(5, ToIntGroup(ToIntAdd("C", ToIntCheng("A", 2f), "R")), ToIntGroup(ToIntSub("W", "E")));
            DataBoardNode F = ToNode(6, ToIntGroup(ToIntSub(ToIntAdd("C", ToIntCheng("A", 2f)), "R")), ToIntGroup(ToIntSub("W", "E")));
            DataBoardNode G = ToNode(7, ToIntGroup(ToIntSub(ToIntAdd("C", ToIntCheng("A", 2f)), "R")), ToIntGroup(ToIntSame("W")));
            // H to K repeat the pattern around the base C and A, and L to O around C alone. The
            // three notches share the terms R and E and differ only in their base.
            DataBoardNode H = ToNode(8, ToIntGroup(ToIntAdd("C", "A", "R")), ToIntGroup(ToIntSame("W")));
            DataBoardNode I = ToNode(9, ToIntGroup(ToIntAdd("C", "A", "R")), ToIntGroup(ToIntSub("W", "E")));
            DataBoardNode J = ToNode(10, ToIntGroup(ToIntSub(ToIntAdd("C", "A"), "R")), ToIntGroup(ToIntSub("W", "E")));
            DataBoardNode K = ToNode(11, ToIntGroup(ToIntSub(ToIntAdd("C", "A"), "R")), ToIntGroup(ToIntSame("W")));
            DataBoardNode L = ToNode(12, ToIntGroup(ToIntAdd("C", "R")), ToIntGroup(ToIntSame("W")));
            DataBoardNode M = ToNode(13, ToIntGroup(ToIntAdd("C", "R")), ToIntGroup(ToIntSub("W", "E")));
            DataBoardNode N = ToNode(14, ToIntGroup(ToIntSub("C", "R")), ToIntGroup(ToIntSub("W", "E")));
            DataBoardNode O = ToNode(15, ToIntGroup(ToIntSub("C", "R")), ToIntGroup(ToIntSame("W")));
            // P's x group has no terms while its y is W; PA then closes the loop back to A.
            DataBoardNode P = ToNode(16, ToIntGroup(), ToIntGroup(ToIntSame("W")));

            DataBoardLineOpen AB = ToOpenLine(EnumLineType.straight, A.id, B.id);
            DataBoardLineOpen BC = ToOpenLine(EnumLineType.straight, B.id, C.id);
            DataBoardLineOpen CD = ToOpenLine(EnumLineType.straight, C.id, D.id);
            DataBoardLineOpen DE = ToOpenLine(EnumLineType.straight, D.id, E.id);

            // EF is an arc line, not a straight one. Its extra node has x equal to the notch base,
            // between the x terms of E and F, and y W minus E minus R, one R term beyond E and F's
            // y.
            DataBoardLineOpen EF = ToOpenLine(EnumLineType.lineopen_arc, E.id, F.id);
            EF.AddNodeNoChamfer(ToNodeNoChamfer(ToIntGroup(ToIntAdd("C", ToIntCheng("A", 2))), ToIntGroup(ToIntSub("W", "E", "R"))));

            DataBoardLineOpen FG = ToOpenLine(EnumLineType.straight, F.id, G.id);
            DataBoardLineOpen GH = ToOpenLine(EnumLineType.straight, G.id, H.id);
            DataBoardLineOpen HI = ToOpenLine(EnumLineType.straight, H.id, I.id);

            // IJ and MN repeat this shape with the bases C plus A, and C.
            DataBoardLineOpen IJ = ToOpenLine(EnumLineType.lineopen_arc, I.id, J.id);
            IJ.AddNodeNoChamfer(ToNodeNoChamfer(ToIntGroup(ToIntAdd("C", "A")), ToIntGroup(ToIntSub("W", "E", "R"))));

            DataBoardLineOpen JK = ToOpenLine(EnumLineType.straight, J.id, K.id);
            DataBoardLineOpen KL = ToOpenLine(EnumLineType.straight, K.id, L.id);
            DataBoardLineOpen LM = ToOpenLine(EnumLineType.straight, L.id, M.id);


            DataBoardLineOpen MN = ToOpenLine(EnumLineType.lineopen_arc, M.id, N.id);
            MN.AddNodeNoChamfer(ToNodeNoChamfer(ToIntGroup(ToIntSame("C")), ToIntGroup(ToIntSub("W", "E", "R"))));

            DataBoardLineOpen NO = ToOpenLine(EnumLineType.straight, N.id, O.id);
            DataBoardLineOpen OP = ToOpenLine(EnumLineType.straight, O.id, P.id);
            DataBoardLineOpen PA = ToOpenLine(EnumLineType.straight, P.id, A.id);

            // All sixteen nodes and sixteen lines go into one root area in loop order; EF, IJ and
            // MN are the only arc segments.
            DataBoardAreaSingleRoot area = new DataBoardAreaSingleRoot(ToFill(CustomBoradAreaFillType.e_fill));
            area.AddNode(A, B, C, D, E, F, G, H,I, J, K, L, M, N, O, P);
            area.AddLineOpen(
                AB, BC, CD, DE, EF, FG, GH, HI, IJ, JK, KL, LM, MN, NO, OP, PA
                );
            board.AddSingePolOpenRoot(area);

            Save("测试样例/58_模板/", "58_模板", board);

            return board;
        }
        #endregion

        #region 模板60
        /// <summary>
        /// Template 60 follows template 58 but has two notches of different sizes: R2 around the
        /// base C and A, and R1 around C alone. Its nodes are built with the four-slot ToSS form
        /// instead of ToIntGroup.
        /// </summary>
        private static DataBoard TestBuildDataBoard60()
        {
            DataBoard board = new DataBoard();
            board.SetThicknessMM(DEFAULT_THICKNESS_MM);

            board.AddPars(ToPar("L", 1000));
            board.AddPars(ToPar("W", 1000));
            board.AddPars(ToPar("A", 500));
            board.AddPars(ToPar("C", 300));
            board.AddPars(ToPar("E", 80));
            board.AddPars(ToPar("R1", 200));
            board.AddPars(ToPar("R2", 100));

            DataBoardNode A = ToNode(1, ToSS(null), ToSS(null), ToSS(null), ToSS(null));
            DataBoardNode B = ToNode(2, ToSS("L"), ToSS(null), ToSS(null), ToSS(null));
            DataBoardNode C = ToNode(3, ToSS("L"), ToSS(null), ToSS("W"), ToSS(null));
            // D and E put C, A and R2 in the first slot, while F and G move R2 into the second
            // slot. E and F add E in the fourth slot next to W in the third, matching the W and E
            // terms in the arc node's y below.
            DataBoardNode D = ToNode(4, ToSS("C", "A", "R2"), ToSS(null), ToSS("W"), ToSS(null));
            DataBoardNode E = ToNode(5, ToSS("C", "A", "R2"), ToSS(null), ToSS("W"), ToSS("E"));
            DataBoardNode F = ToNode(6, ToSS("C", "A"), ToSS("R2"), ToSS("W"), ToSS("E"));
            DataBoardNode G = ToNode(7, ToSS("C", "A"), ToSS("R2"), ToSS("W"), ToSS(null));
            // H to K follow the same slot pattern with C and R1.
            DataBoardNode H = ToNode(8, ToSS("C", "R1"), ToSS(null), ToSS("W"), ToSS(null));
            DataBoardNode I = ToNode(9, ToSS("C", "R1"), ToSS(null), ToSS("W"), ToSS("E"));
            DataBoardNode J = ToNode(10, ToSS("C"), ToSS("R1"), ToSS("W"), ToSS("E"));
            DataBoardNode K = ToNode(11, ToSS("C"), ToSS("R1"), ToSS("W"), ToSS(null));
            // L has a null first slot like A and W in the third, so LA closes the outline.
            DataBoardNode L = ToNode(12, ToSS(null), ToSS(null), ToSS("W"), ToSS(null));

            DataBoardLineOpen AB = ToOpenLine(EnumLineType.straight, A.id, B.id);
            DataBoardLineOpen BC = ToOpenLine(EnumLineType.straight, B.id, C.id);
            DataBoardLineOpen CD = ToOpenLine(EnumLineType.straight, C.id, D.id);
            DataBoardLineOpen DE = ToOpenLine(EnumLineType.straight, D.id, E.id);

            // The arc node's y subtracts R2 after W and E, the same parameter that offsets this
            // notch's x, while IJ below uses R1 for both.
            DataBoardLineOpen EF = ToOpenLine(EnumLineType.lineopen_arc, E.id, F.id);
            EF.AddNodeNoChamfer(ToNodeNoChamfer(ToIntGroup(ToIntAdd("C", "A")), ToIntGroup(ToIntSub("W", "E", "R2"))));

            DataBoardLineOpen FG = ToOpenLine(EnumLineType.straight, F.id, G.id);
            DataBoardLineOpen GH = ToOpenLine(EnumLineType.straight, G.id, H.id);
            DataBoardLineOpen HI = ToOpenLine(EnumLineType.straight, H.id, I.id);

            DataBoardLineOpen IJ = ToOpenLine(EnumLineType.lineopen_arc, I.id, J.id);
            IJ.AddNodeNoChamfer(ToNodeNoChamfer(ToIntGroup(ToIntSame("C")), ToIntGroup(ToIntSub("W", "E", "R1"))));

            DataBoardLineOpen JK = ToOpenLine(EnumLineType.straight, J.id, K.id);
            DataBoardLineOpen KL = ToOpenLine(EnumLineType.straight, K.id, L.id);
            DataBoardLineOpen LA = ToOpenLine(EnumLineType.straight, L.id, A.id);

            // Twelve nodes and twelve lines, two of them arcs.
            DataBoardAreaSingleRoot area = new DataBoardAreaSingleRoot(ToFill(CustomBoradAreaFillType.e_fill));
            area.AddNode(A, B, C, D, E, F, G, H, I, J, K, L);
            area.AddLineOpen(
                AB, BC, CD, DE, EF, FG, GH, HI, IJ, JK, KL, LA
                );
            board.AddSingePolOpenRoot(area);

            Save("测试样例/60_模板/", "60_模板", board);

            return board;
        }
        #endregion

        #region 模板61
        /// <summary>
        /// Template 61 is an eight-node outline of straight lines only, with A1, A2 and C placing
        /// the extra nodes E to H.
        /// </summary>
        private static DataBoard TestBuildDataBoard61()
        {
            DataBoard board = new DataBoard();
            board.SetThicknessMM(DEFAULT_THICKNESS_MM);

            board.AddPars(ToPar("L", 1000));
            board.AddPars(ToPar("W", 1000));
            board.AddPars(ToPar("A1", 100));
            board.AddPars(ToPar("A2", 200));
            board.AddPars(ToPar("C", 100));

            DataBoardNode A = ToNode(1, ToSS(null), ToSS(null), ToSS(null), ToSS(null));
            DataBoardNode B = ToNode(2, ToSS("L"), ToSS(null), ToSS(null), ToSS(null));
            DataBoardNode C = ToNode(3, ToSS("L"), ToSS(null), ToSS("W"), ToSS(null));
            DataBoardNode D = ToNode(4, ToSS(null), ToSS(null), ToSS("W"), ToSS(null));
            // E has W in the third slot and A1 in the fourth, while H has A1 alone in the third. F
            // and G pair L and C in the first two slots with W and A2, or A2 alone, in the same
            // way.
            DataBoardNode E = ToNode(5, ToSS(null), ToSS(null), ToSS("W"), ToSS("A1"));

            DataBoardNode F = ToNode(6, ToSS("L"), ToSS("C"), ToSS("W"), ToSS("A2"));
            DataBoardNode G = ToNode(7, ToSS("L"), ToSS("C"), ToSS("A2"), ToSS(null));
            DataBoardNode H = ToNode(8, ToSS(null), ToSS(null), ToSS("A1"), ToSS(null));
            

            // The loop visits the four corners first, then E, F, G and H, and closes with HA.
            DataBoardLineOpen AB = ToOpenLine(EnumLineType.straight, A.id, B.id);
            DataBoardLineOpen BC = ToOpenLine(EnumLineType.straight, B.id, C.id);
            DataBoardLineOpen CD = ToOpenLine(EnumLineType.straight, C.id, D.id);
            DataBoardLineOpen DE = ToOpenLine(EnumLineType.straight, D.id, E.id);
            DataBoardLineOpen EF = ToOpenLine(EnumLineType.straight, E.id, F.id);
            DataBoardLineOpen FG = ToOpenLine(EnumLineType.straight, F.id, G.id);
            DataBoardLineOpen GH = ToOpenLine(EnumLineType.straight, G.id, H.id);
            DataBoardLineOpen HA = ToOpenLine(EnumLineType.straight, H.id, A.id);

            DataBoardAreaSingleRoot area = new DataBoardAreaSingleRoot(ToFill(CustomBoradAreaFillType.e_fill));
            area.AddNode(A, B, C, D, E, F, G, H);
            area.AddLineOpen(
                AB, BC, CD, DE, EF, FG, GH, HA
                );
            board.AddSingePolOpenRoot(area);

            // The board is saved under template number 61 and then returned.
            Save("测试样例/61_模板/", "61_模板", board);

            return board;
        }
        #endregion
    }
}
