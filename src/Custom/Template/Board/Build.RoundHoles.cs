/*
 * Builds three sample parametric boards, numbered 73, 74 and 75. Each is a DataBoard with an
 * outline driven by L and W and four elliptical closed areas filled as holes. Every method runs in
 * the same order: create the board and set its thickness, register named parameters, add one root
 * area whose four nodes are joined by straight open lines into a loop, then add four closed areas
 * whose position and size reference those parameter names. The methods differ only in how the
 * holes are parameterised. Each saves its finished board through Save under its own folder and
 * name and returns it, sharing no state with the others.
 */
using Custom.Data.Board;
using Custom.Template.Board;
using Data.Common;

namespace Custom.Template.Board
{
    public static partial class Build
    {
        /// <summary>
        /// Board 73 gives each hole its own X, Y and D, so one hole can be moved or resized without
        /// touching the others.
        /// </summary>
        static DataBoard TestBuildDataBoard73()
        {
            var board1 = new DataBoard();
            // Thickness comes from the shared DEFAULT_THICKNESS_MM constant, so all three boards
            // here have the same thickness.
            board1.SetThicknessMM(DEFAULT_THICKNESS_MM);
            // L and W are registered first because the outline nodes and several hole positions
            // refer to them by name; every name used further down is registered in this block.
            board1.AddPars(ToPar("L", 1000));
            board1.AddPars(ToPar("W", 1000));
            board1.AddPars(ToPar("X1", 300));
            board1.AddPars(ToPar("X2", 300));
            board1.AddPars(ToPar("X3", 300));
            board1.AddPars(ToPar("X4", 300));
            board1.AddPars(ToPar("Y1", 300));
            board1.AddPars(ToPar("Y2", 300));
            board1.AddPars(ToPar("Y3", 300));
            board1.AddPars(ToPar("Y4", 300));
            // The D values differ per hole (300, 200, 100, 150 by default), and each one feeds
            // both the outer and the inner parameter group of a single hole.
            board1.AddPars(ToPar("D1", 300));
            board1.AddPars(ToPar("D2", 200));
            board1.AddPars(ToPar("D3", 100));
            board1.AddPars(ToPar("D4", 150));

            //开口线:
            var n1 = ToNode(1);
            // n1 takes only its id. n2 gets W in its fourth argument, n3 gets L in its second and
            // W in its fourth, and n4 gets L in its second, so the outline follows L and W.
            var n2 = ToNode(2, null, null, ToSS("W"));
            var n3 = ToNode(3, ToSS("L"), null, ToSS("W"));
            var n4 = ToNode(4, ToSS("L"));
            // The lines join n1 to n2, n2 to n3, n3 to n4 and n4 back to n1 by node id, closing
            // the loop; they hold only ids, and the nodes themselves are added to pane1 below.
            var op1 = ToOpenLine(EnumLineType.straight, n1.id, n2.id);
            var op2 = ToOpenLine(EnumLineType.straight, n2.id, n3.id);
            var op3 = ToOpenLine(EnumLineType.straight, n3.id, n4.id);
            var op4 = ToOpenLine(EnumLineType.straight, n4.id, n1.id);
            // The root area uses the e_fill fill type, unlike the closed areas added after it,
            // which use e_hole.
            var pane1 = new DataBoardAreaSingleRoot(ToFill(CustomBoradAreaFillType.e_fill, 0, 0));
            pane1.AddNode(n1, n2, n3, n4);
            pane1.AddLineOpen(op1, op2, op3, op4);
            // The root area is attached to the board before any closed area is added.
            board1.AddSingePolOpenRoot(pane1);

            //4个闭口线
            var nOut1 = ToNodeNoChamfer(ToIntGroup(ToIntSame("X1")), ToIntGroup(ToIntSame("Y1")));
            // Hole 1 is placed by X1 and Y1 alone, so its position does not reference L or W.
            var paramOut1 = ToIntGroup(ToIntSame("D1"));
            // The outer and inner groups are built from the same name, D1, so both track one
            // value.
            var paramIn1 = ToIntGroup(ToIntSame("D1"));
            // A closed ellipse-type line combined with the e_hole fill makes this area a hole in
            // the board.
            var pane_c1 = new DataBoardAreaSingleClose(EnumLineType.lineclose_ellipse, nOut1, paramOut1, paramIn1, ToFill(CustomBoradAreaFillType.e_hole, 0, 0));
            // Each hole also carries a float parameter named "n" that is set from
            // DEFAULT_CLOSE_ELLIPSE.
            pane_c1.AddPars(new Custom.Data.Board.DataBoardSingleParDescribe("n", new Custom.Data.Board.DataBoardValueFloatDescribeGroup(DEFAULT_CLOSE_ELLIPSE)));
            board1.AddSinglePolClose(pane_c1);

            // Hole 2 combines L with X2 through ToIntSub, so its first coordinate depends on both
            // L and X2, while its second coordinate uses Y2 directly.
            var nOut2 = ToNodeNoChamfer(ToIntGroup(ToIntSub("L", "X2")), ToIntGroup(ToIntSame("Y2")));
            var paramOut2 = ToIntGroup(ToIntSame("D2"));
            var paramIn2 = ToIntGroup(ToIntSame("D2"));
            var pane_c2 = new DataBoardAreaSingleClose(EnumLineType.lineclose_ellipse, nOut2, paramOut2, paramIn2, ToFill(CustomBoradAreaFillType.e_hole, 0, 0));
            pane_c2.AddPars(new Custom.Data.Board.DataBoardSingleParDescribe("n", new Custom.Data.Board.DataBoardValueFloatDescribeGroup(DEFAULT_CLOSE_ELLIPSE)));
            board1.AddSinglePolClose(pane_c2);

            // Hole 3 ties both coordinates to the board size: L is combined with X3, and W is
            // combined with Y3.
            var nOut3 = ToNodeNoChamfer(ToIntGroup(ToIntSub("L", "X3")), ToIntGroup(ToIntSub("W", "Y3")));
            var paramOut3 = ToIntGroup(ToIntSame("D3"));
            var paramIn3 = ToIntGroup(ToIntSame("D3"));
            var pane_c3 = new DataBoardAreaSingleClose(EnumLineType.lineclose_ellipse, nOut3, paramOut3, paramIn3, ToFill(CustomBoradAreaFillType.e_hole, 0, 0));
            pane_c3.AddPars(new Custom.Data.Board.DataBoardSingleParDescribe("n", new Custom.Data.Board.DataBoardValueFloatDescribeGroup(DEFAULT_CLOSE_ELLIPSE)));
            board1.AddSinglePolClose(pane_c3);

            // Hole 4 mirrors hole 2 on the other axis: it uses X4 directly and combines W with Y4.
            var nOut4 = ToNodeNoChamfer(ToIntGroup(ToIntSame("X4")), ToIntGroup(ToIntSub("W", "Y4")));
            var paramOut4 = ToIntGroup(ToIntSame("D4"));
            var paramIn4 = ToIntGroup(ToIntSame("D4"));
            var pane_c4 = new DataBoardAreaSingleClose(EnumLineType.lineclose_ellipse, nOut4, paramOut4, paramIn4, ToFill(CustomBoradAreaFillType.e_hole, 0, 0));
            pane_c4.AddPars(new Custom.Data.Board.DataBoardSingleParDescribe("n", new Custom.Data.Board.DataBoardValueFloatDescribeGroup(DEFAULT_CLOSE_ELLIPSE)));
            board1.AddSinglePolClose(pane_c4);
            // The folder and the file name both carry the board number 73.
            Save($"测试模板/73_模板/", $"73_模板", board1);
            return board1;
        }

        /// <summary>
        /// Board 74 has the same outline and hole layout as board 73, but all four holes read one
        /// shared X, Y and D, so a single change moves or resizes them together.
        /// </summary>
        static DataBoard TestBuildDataBoard74()
        {
            var board1 = new DataBoard();
            board1.SetThicknessMM(DEFAULT_THICKNESS_MM);
            board1.AddPars(ToPar("L", 1000));
            board1.AddPars(ToPar("W", 1000));
            // Only three hole parameters are registered here, and all four holes share them.
            board1.AddPars(ToPar("X", 300));
            board1.AddPars(ToPar("Y", 300));
            board1.AddPars(ToPar("D", 300));

            //开口线:
            var n1 = ToNode(1);
            var n2 = ToNode(2, null, null, ToSS("W"));
            var n3 = ToNode(3, ToSS("L"), null, ToSS("W"));
            var n4 = ToNode(4, ToSS("L"));
            var op1 = ToOpenLine(EnumLineType.straight, n1.id, n2.id);
            var op2 = ToOpenLine(EnumLineType.straight, n2.id, n3.id);
            var op3 = ToOpenLine(EnumLineType.straight, n3.id, n4.id);
            var op4 = ToOpenLine(EnumLineType.straight, n4.id, n1.id);
            var pane1 = new DataBoardAreaSingleRoot(ToFill(CustomBoradAreaFillType.e_fill, 0, 0));
            pane1.AddNode(n1, n2, n3, n4);
            pane1.AddLineOpen(op1, op2, op3, op4);
            board1.AddSingePolOpenRoot(pane1);

            //4个闭口线
            var nOut1 = ToNodeNoChamfer(ToIntGroup(ToIntSame("X")), ToIntGroup(ToIntSame("Y")));
            var paramOut1 = ToIntGroup(ToIntSame("D"));
            // As in board 73, the outer and inner groups both come from D.
            var paramIn1 = ToIntGroup(ToIntSame("D"));
            var pane_c1 = new DataBoardAreaSingleClose(EnumLineType.lineclose_ellipse, nOut1, paramOut1, paramIn1, ToFill(CustomBoradAreaFillType.e_hole, 0, 0));
            pane_c1.AddPars(new Custom.Data.Board.DataBoardSingleParDescribe("n", new Custom.Data.Board.DataBoardValueFloatDescribeGroup(DEFAULT_CLOSE_ELLIPSE)));
            board1.AddSinglePolClose(pane_c1);

            // The first coordinate pairs L with X through ToIntSub, so this hole also follows
            // changes to L.
            var nOut2 = ToNodeNoChamfer(ToIntGroup(ToIntSub("L", "X")), ToIntGroup(ToIntSame("Y")));
            var paramOut2 = ToIntGroup(ToIntSame("D"));
            var paramIn2 = ToIntGroup(ToIntSame("D"));
            var pane_c2 = new DataBoardAreaSingleClose(EnumLineType.lineclose_ellipse, nOut2, paramOut2, paramIn2, ToFill(CustomBoradAreaFillType.e_hole, 0, 0));
            pane_c2.AddPars(new Custom.Data.Board.DataBoardSingleParDescribe("n", new Custom.Data.Board.DataBoardValueFloatDescribeGroup(DEFAULT_CLOSE_ELLIPSE)));
            board1.AddSinglePolClose(pane_c2);

            // Both coordinates here reference the board size, L with X and W with Y.
            var nOut3 = ToNodeNoChamfer(ToIntGroup(ToIntSub("L", "X")), ToIntGroup(ToIntSub("W", "Y")));
            var paramOut3 = ToIntGroup(ToIntSame("D"));
            var paramIn3 = ToIntGroup(ToIntSame("D"));
            var pane_c3 = new DataBoardAreaSingleClose(EnumLineType.lineclose_ellipse, nOut3, paramOut3, paramIn3, ToFill(CustomBoradAreaFillType.e_hole, 0, 0));
            pane_c3.AddPars(new Custom.Data.Board.DataBoardSingleParDescribe("n", new Custom.Data.Board.DataBoardValueFloatDescribeGroup(DEFAULT_CLOSE_ELLIPSE)));
            board1.AddSinglePolClose(pane_c3);

            // This hole uses X directly and pairs W with Y.
            var nOut4 = ToNodeNoChamfer(ToIntGroup(ToIntSame("X")), ToIntGroup(ToIntSub("W", "Y")));
            var paramOut4 = ToIntGroup(ToIntSame("D"));
            var paramIn4 = ToIntGroup(ToIntSame("D"));
            var pane_c4 = new DataBoardAreaSingleClose(EnumLineType.lineclose_ellipse, nOut4, paramOut4, paramIn4, ToFill(CustomBoradAreaFillType.e_hole, 0, 0));
            pane_c4.AddPars(new Custom.Data.Board.DataBoardSingleParDescribe("n", new Custom.Data.Board.DataBoardValueFloatDescribeGroup(DEFAULT_CLOSE_ELLIPSE)));
            board1.AddSinglePolClose(pane_c4);

            // The board is saved under its own folder and name for 74, then returned.
            Save($"测试模板/74_模板/", $"74_模板", board1);
            return board1;
        }

        /// <summary>
        /// Board 75 places the holes from one base point (X, Y) plus the offsets A and B, so none
        /// of its hole positions reference L or W.
        /// </summary>
        static DataBoard TestBuildDataBoard75()
        {
            var board1 = new DataBoard();
            board1.SetThicknessMM(DEFAULT_THICKNESS_MM);
            board1.AddPars(ToPar("L", 1000));
            board1.AddPars(ToPar("W", 1000));
            board1.AddPars(ToPar("X", 300));
            board1.AddPars(ToPar("Y", 300));
            board1.AddPars(ToPar("D", 300));
            // A and B, both 400 by default, are combined with X and Y through ToIntAdd for the
            // second, third and fourth holes.
            board1.AddPars(ToPar("A", 400));
            board1.AddPars(ToPar("B", 400));

            //开口线:
            var n1 = ToNode(1);
            var n2 = ToNode(2, null, null, ToSS("W"));
            var n3 = ToNode(3, ToSS("L"), null, ToSS("W"));
            var n4 = ToNode(4, ToSS("L"));
            var op1 = ToOpenLine(EnumLineType.straight, n1.id, n2.id);
            var op2 = ToOpenLine(EnumLineType.straight, n2.id, n3.id);
            var op3 = ToOpenLine(EnumLineType.straight, n3.id, n4.id);
            var op4 = ToOpenLine(EnumLineType.straight, n4.id, n1.id);
            var pane1 = new DataBoardAreaSingleRoot(ToFill(CustomBoradAreaFillType.e_fill, 0, 0));
            pane1.AddNode(n1, n2, n3, n4);
            pane1.AddLineOpen(op1, op2, op3, op4);
            board1.AddSingePolOpenRoot(pane1);

            //4个闭口线
            {
                // Each hole sits in its own braced block, so the names nOut1, paramOut1, paramIn1
                // and pane_c1 can be reused in every block without clashing.
                var nOut1 = ToNodeNoChamfer(ToIntGroup(ToIntSame("X")), ToIntGroup(ToIntSame("Y")));
                var paramOut1 = ToIntGroup(ToIntSame("D"));
                var paramIn1 = ToIntGroup(ToIntSame("D"));
                var pane_c1 = new DataBoardAreaSingleClose(EnumLineType.lineclose_ellipse, nOut1, paramOut1, paramIn1, ToFill(CustomBoradAreaFillType.e_hole, 0, 0));
                pane_c1.AddPars(new Custom.Data.Board.DataBoardSingleParDescribe("n", new Custom.Data.Board.DataBoardValueFloatDescribeGroup(DEFAULT_CLOSE_ELLIPSE)));
                board1.AddSinglePolClose(pane_c1);
            }
            {
                // The second hole combines X with A and uses Y as is.
                var nOut1 = ToNodeNoChamfer(ToIntGroup(ToIntAdd("X", "A")), ToIntGroup(ToIntSame("Y")));
                var paramOut1 = ToIntGroup(ToIntSame("D"));
                var paramIn1 = ToIntGroup(ToIntSame("D"));
                var pane_c1 = new DataBoardAreaSingleClose(EnumLineType.lineclose_ellipse, nOut1, paramOut1, paramIn1, ToFill(CustomBoradAreaFillType.e_hole, 0, 0));
                pane_c1.AddPars(new Custom.Data.Board.DataBoardSingleParDescribe("n", new Custom.Data.Board.DataBoardValueFloatDescribeGroup(DEFAULT_CLOSE_ELLIPSE)));
                board1.AddSinglePolClose(pane_c1);
            }
            {
                // The third hole applies both offsets, X with A and Y with B.
                var nOut1 = ToNodeNoChamfer(ToIntGroup(ToIntAdd("X", "A")), ToIntGroup(ToIntAdd("Y", "B")));
                var paramOut1 = ToIntGroup(ToIntSame("D"));
                var paramIn1 = ToIntGroup(ToIntSame("D"));
                var pane_c1 = new DataBoardAreaSingleClose(EnumLineType.lineclose_ellipse, nOut1, paramOut1, paramIn1, ToFill(CustomBoradAreaFillType.e_hole, 0, 0));
                pane_c1.AddPars(new Custom.Data.Board.DataBoardSingleParDescribe("n", new Custom.Data.Board.DataBoardValueFloatDescribeGroup(DEFAULT_CLOSE_ELLIPSE)));
                board1.AddSinglePolClose(pane_c1);
            }
            {
                // The fourth hole uses X as is and combines Y with B, which completes the four
                // positions.
                var nOut1 = ToNodeNoChamfer(ToIntGroup(ToIntSame("X")), ToIntGroup(ToIntAdd("Y", "B")));
                var paramOut1 = ToIntGroup(ToIntSame("D"));
                // All four holes in this board share one size, D, for both the outer and the inner
                // group.
                var paramIn1 = ToIntGroup(ToIntSame("D"));
                var pane_c1 = new DataBoardAreaSingleClose(EnumLineType.lineclose_ellipse, nOut1, paramOut1, paramIn1, ToFill(CustomBoradAreaFillType.e_hole, 0, 0));
                pane_c1.AddPars(new Custom.Data.Board.DataBoardSingleParDescribe("n", new Custom.Data.Board.DataBoardValueFloatDescribeGroup(DEFAULT_CLOSE_ELLIPSE)));
                board1.AddSinglePolClose(pane_c1);
            }
            // The board is saved like the others, under a folder and name for 75, and then
            // returned.
            Save($"测试模板/75_模板/", $"75_模板", board1);
            return board1;
        }

    }
}
