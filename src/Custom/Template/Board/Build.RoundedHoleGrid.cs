/*
 * Builds and saves a fixed test board: a filled rectangular outline sized by parameters L and W,
 * with four rectangular holes in two rows and two columns, and an arc chamfer on every hole
 * corner. Numeric parameters are registered on the board first, and node coordinates are then
 * written as expressions over those parameter names. Each area is built the same way: create the
 * nodes, join them with straight open lines by node id in the order 1-2-3-4-1, add nodes and lines
 * to an area, then attach the area to the board. The finished board is saved under the test
 * template folder and returned.
 */
using Custom.Data.Board;
using Data.Common;

namespace Custom.Template.Board
{
    public static partial class Build
    {
        #region 模版类型

        #region 单择匣
        // 完全相切的矩形
        private static DataBoard TestBuildDataBoard91()
        {
            // The board's thickness comes from DEFAULT_THICKNESS_MM, which is shared with the
            // other builders of this partial class.
            DataBoard db = new DataBoard();
            db.SetThicknessMM(DEFAULT_THICKNESS_MM);
            // 设置参数
            db.AddPars(ToPar("L", 1000));
            // With these values each hole's corners are built from A (300) and B (100), starting
            // at (X, Y) = (200, 200), while C and D set the spacing between holes and L and W size
            // the outer board.
            db.AddPars(ToPar("W", 1000));
            db.AddPars(ToPar("X", 200));
            db.AddPars(ToPar("Y", 200));
            db.AddPars(ToPar("A", 300));
            db.AddPars(ToPar("B", 100));
            db.AddPars(ToPar("C", 150));
            db.AddPars(ToPar("D", 100));

            // 节点
            // 公共节点
            DataBoardNode node_1 = ToNode(1, null, null, null, null);
            // Only the second and third arguments are filled here, with L and W, so the four nodes
            // mark the corners of an L by W rectangle in the order 1, 2, 3, 4.
            DataBoardNode node_2 = ToNode(2, null, null, ToSS("W"), null);
            DataBoardNode node_3 = ToNode(3, ToSS("L"), null, ToSS("W"), null);
            DataBoardNode node_4 = ToNode(4, ToSS("L"), null, null, null);
            // 线段
            // 公共线段
            DataBoardLineOpen line_1_2 = ToOpenLine(EnumLineType.straight, node_1.id, node_2.id);
            // Lines refer to nodes by id, so they can only be made after the nodes. line_4_1
            // closes the loop back to node 1.
            DataBoardLineOpen line_2_3 = ToOpenLine(EnumLineType.straight, node_2.id, node_3.id);
            DataBoardLineOpen line_3_4 = ToOpenLine(EnumLineType.straight, node_3.id, node_4.id);
            DataBoardLineOpen line_4_1 = ToOpenLine(EnumLineType.straight, node_4.id, node_1.id);
            // 闭开
            DataBoardAreaSingleRoot Ar = new DataBoardAreaSingleRoot(ToFill(CustomBoradAreaFillType.e_fill));
            // The outline's nodes and lines go into an area with fill type e_fill, which is
            // attached as the board's root before any hole is added.
            Ar.AddNode(node_1, node_2, node_3, node_4);
            Ar.AddLineOpen(line_1_2, line_2_3, line_3_4, line_4_1);
            db.AddSingePolOpenRoot(Ar);


            {
                // Each hole builds its own chamfer of type arc with parameter r, a group of 0 and
                // ToIntMinChu over A, B and 2, and parameter n set to 30.
                DataBoardChamfer chamfer = new DataBoardChamfer(ChamferingType.arc);
                chamfer.AddPars(ToPar("r", ToIntGroup(0, ToIntMinChu("A", "B", 2))));
                chamfer.AddPars(ToPar("n", ToIntGroup(30)));

                // Hole 1 spans x from X to X+A and y from Y to Y+B, which is 200 to 500 by 200 to
                // 300 with these values. Each corner receives Copy(chamfer), so the four nodes are
                // not handed one shared chamfer object.
                DataBoardNode node_1_1 = ToNode(1, ToIntGroup(ToIntSame("X")), ToIntGroup(ToIntSame("Y")), Copy(chamfer));
                DataBoardNode node_1_2 = ToNode(2, ToIntGroup(ToIntAdd(("X"), ("A"))), ToIntGroup(ToIntSame("Y")), Copy(chamfer));
                DataBoardNode node_1_3 = ToNode(3, ToIntGroup(ToIntAdd(("X"), ("A"))), ToIntGroup(ToIntAdd(("Y"), ("B"))), Copy(chamfer));
                DataBoardNode node_1_4 = ToNode(4, ToIntGroup(ToIntSame("X")), ToIntGroup(ToIntAdd(("Y"), ("B"))), Copy(chamfer));

                // 线段
                line_1_2 = ToOpenLine(EnumLineType.straight, node_1_1.id, node_1_2.id);
                // Reassigning the line locals does not alter the outline area, which keeps the
                // line objects it was already given. Node ids restart at 1 in each hole, and these
                // lines link this hole's nodes.
                line_2_3 = ToOpenLine(EnumLineType.straight, node_1_2.id, node_1_3.id);
                line_3_4 = ToOpenLine(EnumLineType.straight, node_1_3.id, node_1_4.id);
                line_4_1 = ToOpenLine(EnumLineType.straight, node_1_4.id, node_1_1.id);

                // Fill type e_hole marks this area as a hole. It is attached with AddSinglePolOpen
                // rather than the root method used for the outline.
                DataBoardAreaSingleOpen O1 = new DataBoardAreaSingleOpen(ToFill(CustomBoradAreaFillType.e_hole));
                O1.AddNode(node_1_1, node_1_2, node_1_3, node_1_4);
                O1.AddLineOpen(line_1_2, line_2_3, line_3_4, line_4_1);
                db.AddSinglePolOpen(O1);
            }

            {
                DataBoardChamfer chamfer = new DataBoardChamfer(ChamferingType.arc);
                chamfer.AddPars(ToPar("r", ToIntGroup(0, ToIntMinChu("A", "B", 2))));
                chamfer.AddPars(ToPar("n", ToIntGroup(30)));

                // Hole 2 sits to the right of hole 1. Its left edge is X+A+C, leaving a gap of C:
                // 200+300+150 = 650. Its right edge uses ToIntCheng of A and 2 in place of A.
                DataBoardNode node_2_1 = ToNode(1, ToIntGroup(ToIntAdd("X", "A", "C")), ToIntGroup(ToIntSame("Y")), Copy(chamfer));
                DataBoardNode node_2_2 = ToNode(2, ToIntGroup(ToIntAdd("X", ToIntCheng("A", 2f), "C")), ToIntGroup(ToIntSame("Y")), Copy(chamfer));
                DataBoardNode node_2_3 = ToNode(3, ToIntGroup(ToIntAdd("X", ToIntCheng("A", 2f), "C")), ToIntGroup(ToIntAdd("Y", "B")), Copy(chamfer));
                DataBoardNode node_2_4 = ToNode(4, ToIntGroup(ToIntAdd("X", "A", "C")), ToIntGroup(ToIntAdd("Y", ("B"))), Copy(chamfer));
                // 线段
                line_1_2 = ToOpenLine(EnumLineType.straight, node_2_1.id, node_2_2.id);
                line_2_3 = ToOpenLine(EnumLineType.straight, node_2_2.id, node_2_3.id);
                line_3_4 = ToOpenLine(EnumLineType.straight, node_2_3.id, node_2_4.id);
                line_4_1 = ToOpenLine(EnumLineType.straight, node_2_4.id, node_2_1.id);

                DataBoardAreaSingleOpen O1 = new DataBoardAreaSingleOpen(ToFill(CustomBoradAreaFillType.e_hole));
                O1.AddNode(node_2_1, node_2_2, node_2_3, node_2_4);
                O1.AddLineOpen(line_1_2, line_2_3, line_3_4, line_4_1);
                db.AddSinglePolOpen(O1);
            }

            {
                DataBoardChamfer chamfer = new DataBoardChamfer(ChamferingType.arc);
                chamfer.AddPars(ToPar("r", ToIntGroup(0, ToIntMinChu("A", "B", 2))));
                chamfer.AddPars(ToPar("n", ToIntGroup(30)));

                // Hole 3 sits diagonally from hole 1, sharing hole 2's x range and starting at
                // Y+B+D in y, which is 200+100+100 = 400.
                DataBoardNode node_3_1 = ToNode(1, ToIntGroup(ToIntAdd("X", "A", "C")), ToIntGroup(ToIntAdd("Y", "B", "D")), Copy(chamfer));
                DataBoardNode node_3_2 = ToNode(2, ToIntGroup(ToIntAdd("X", ToIntCheng("A", 2f), "C")), ToIntGroup(ToIntAdd("Y", "B", "D")), Copy(chamfer));
                DataBoardNode node_3_3 = ToNode(3, ToIntGroup(ToIntAdd("X", ToIntCheng("A", 2f), "C")), ToIntGroup(ToIntAdd("Y", ToIntCheng("B", 2f), "D")), Copy(chamfer));
                DataBoardNode node_3_4 = ToNode(4, ToIntGroup(ToIntAdd("X", "A", "C")), ToIntGroup(ToIntAdd("Y", ToIntCheng("B", 2f), "D")), Copy(chamfer));
                // 线段
                line_1_2 = ToOpenLine(EnumLineType.straight, node_3_1.id, node_3_2.id);
                line_2_3 = ToOpenLine(EnumLineType.straight, node_3_2.id, node_3_3.id);
                line_3_4 = ToOpenLine(EnumLineType.straight, node_3_3.id, node_3_4.id);
                line_4_1 = ToOpenLine(EnumLineType.straight, node_3_4.id, node_3_1.id);

                DataBoardAreaSingleOpen O1 = new DataBoardAreaSingleOpen(ToFill(CustomBoradAreaFillType.e_hole));
                O1.AddNode(node_3_1, node_3_2, node_3_3, node_3_4);
                O1.AddLineOpen(line_1_2, line_2_3, line_3_4, line_4_1);
                db.AddSinglePolOpen(O1);
            }

            {
                DataBoardChamfer chamfer = new DataBoardChamfer(ChamferingType.arc);
                chamfer.AddPars(ToPar("r", ToIntGroup(0, ToIntMinChu("A", "B", 2))));
                chamfer.AddPars(ToPar("n", ToIntGroup(30)));

                // Hole 4 uses hole 1's x range and hole 3's y range, which completes the
                // two-by-two grid.
                DataBoardNode node_4_1 = ToNode(1, ToIntGroup(ToIntSame("X")), ToIntGroup(ToIntAdd("Y", "B", "D")), Copy(chamfer));
                DataBoardNode node_4_2 = ToNode(2, ToIntGroup(ToIntAdd("X", "A")), ToIntGroup(ToIntAdd("Y", "B", "D")), Copy(chamfer));
                DataBoardNode node_4_3 = ToNode(3, ToIntGroup(ToIntAdd("X", "A")), ToIntGroup(ToIntAdd("Y", ToIntCheng("B", 2f), "D")), Copy(chamfer));
                DataBoardNode node_4_4 = ToNode(4, ToIntGroup(ToIntSame("X")), ToIntGroup(ToIntAdd("Y", ToIntCheng("B", 2f), "D")), Copy(chamfer));
                // 线段
                line_1_2 = ToOpenLine(EnumLineType.straight, node_4_1.id, node_4_2.id);
                line_2_3 = ToOpenLine(EnumLineType.straight, node_4_2.id, node_4_3.id);
                line_3_4 = ToOpenLine(EnumLineType.straight, node_4_3.id, node_4_4.id);
                line_4_1 = ToOpenLine(EnumLineType.straight, node_4_4.id, node_4_1.id);

                DataBoardAreaSingleOpen O1 = new DataBoardAreaSingleOpen(ToFill(CustomBoradAreaFillType.e_hole));
                O1.AddNode(node_4_1, node_4_2, node_4_3, node_4_4);
                O1.AddLineOpen(line_1_2, line_2_3, line_3_4, line_4_1);
                db.AddSinglePolOpen(O1);
            }


            // The board is saved under the name 91_模版 in the test template folder before it is
            // returned.
            Save("测试模版/91_模版/", "91_模版", db);
            return db;
        }

        #endregion

        #endregion
    }
}
