/*
 * Builds four fixed board templates in the same way. A DataBoard gets a thickness and named
 * numeric parameters, then corner nodes are declared whose positions are written as expressions
 * over those parameter names. Open lines join consecutive node ids into a closed loop, and the
 * nodes and lines go into one filled area root that is attached to the board. Each method then
 * saves the board under its own folder and name and returns it. The templates differ in which
 * edges are arcs with an extra point and which corners carry a chamfer, and every node is created
 * before the lines that use its id.
 */
using Data.Common;





//使用请注意文件之间的版本引用.
using Custom.Data.Board;
namespace Custom.Template.Board
{
    public static partial class Build
    {
        /// <summary>
        /// Twelve-node outline made only of straight edges, with node positions mixing L and W with
        /// A1, A2, H1 and H2; TestBuildDataBoard67 reuses this same node layout and turns one edge
        /// into an arc.
        /// </summary>
        private static DataBoard TestBuildDataBoard62()
        {
            // Each method starts from a new DataBoard, so nothing carries over between templates.
            DataBoard dataBoard = new DataBoard();
            // Thickness comes from the shared DEFAULT_THICKNESS_MM constant of the partial class,
            // so every template here gets the same value.
            dataBoard.SetThicknessMM(DEFAULT_THICKNESS_MM);

            //板子数值
            dataBoard.AddPars(ToPar("L",     1000));
            // The nodes below refer to these parameters by name string, so when a parameter is
            // renamed, each ToSS call that uses it must be changed to match.
            dataBoard.AddPars(ToPar("W",    1000));
            dataBoard.AddPars(ToPar("A1", 100));
            dataBoard.AddPars(ToPar("A2", 200));
            dataBoard.AddPars(ToPar("H1", 100));
            dataBoard.AddPars(ToPar("H2", 200));




            //开切割 点信息
            DataBoardNode dataBoardNode1 = ToNode(1, ToSS(null), ToSS(null), ToSS(null), ToSS(null), 0, 0, null);
            // Each ToNode call takes the node id, four ToSS slots of parameter names (null for an
            // empty slot), two zeros and a chamfer slot; consecutive nodes differ in one slot,
            // e.g. node 5 repeats node 4 and adds "A1" in the fourth slot.
            DataBoardNode dataBoardNode2 = ToNode(2, ToSS("L"), ToSS(null), ToSS(null), ToSS(null), 0, 0, null);
            DataBoardNode dataBoardNode3 = ToNode(3, ToSS("L"), ToSS(null), ToSS("W"), ToSS(null), 0, 0, null);
            DataBoardNode dataBoardNode4 = ToNode(4, ToSS(null), ToSS(null), ToSS("W"), ToSS(null), 0, 0, null);
            DataBoardNode dataBoardNode5 = ToNode(5, ToSS(null), ToSS(null), ToSS("W"), ToSS("A1"), 0, 0, null);
            DataBoardNode dataBoardNode6 = ToNode(6, ToSS("H1"), ToSS(null), ToSS("W"), ToSS("A1"), 0, 0, null);
            DataBoardNode dataBoardNode7 = ToNode(7, ToSS("H1"), ToSS(null), ToSS("W"), ToSS("A2"), 0, 0, null);

            DataBoardNode dataBoardNode8 = ToNode(8, ToSS("H2"), ToSS(null), ToSS("W"), ToSS("A2"), 0, 0, null);
            DataBoardNode dataBoardNode9 = ToNode(9, ToSS("H2"), ToSS(null), ToSS("A2"), ToSS(null), 0, 0, null);
            DataBoardNode dataBoardNode10 = ToNode(10, ToSS("H1"), ToSS(null), ToSS("A2"), ToSS(null), 0, 0, null);
            DataBoardNode dataBoardNode11 = ToNode(11, ToSS("H1"), ToSS(null), ToSS("A1"), ToSS(null), 0, 0, null);
            DataBoardNode dataBoardNode12 = ToNode(12, ToSS(null), ToSS(null), ToSS("A1"), ToSS(null), 0, 0, null);
            //闭合
            DataBoardLineOpen dataBoardLineOpen1 = ToOpenLine(EnumLineType.straight, dataBoardNode1.id, dataBoardNode2.id);
            // Line k runs straight from node k to node k+1, referencing the nodes by id.
            DataBoardLineOpen dataBoardLineOpen2 = ToOpenLine(EnumLineType.straight, dataBoardNode2.id, dataBoardNode3.id);
            DataBoardLineOpen dataBoardLineOpen3 = ToOpenLine(EnumLineType.straight, dataBoardNode3.id, dataBoardNode4.id);
            DataBoardLineOpen dataBoardLineOpen4 = ToOpenLine(EnumLineType.straight, dataBoardNode4.id, dataBoardNode5.id);
            DataBoardLineOpen dataBoardLineOpen5 = ToOpenLine(EnumLineType.straight, dataBoardNode5.id, dataBoardNode6.id);
            DataBoardLineOpen dataBoardLineOpen6 = ToOpenLine(EnumLineType.straight, dataBoardNode6.id, dataBoardNode7.id);

            DataBoardLineOpen dataBoardLineOpen7 = ToOpenLine(EnumLineType.straight, dataBoardNode7.id, dataBoardNode8.id);
            DataBoardLineOpen dataBoardLineOpen8 = ToOpenLine(EnumLineType.straight, dataBoardNode8.id, dataBoardNode9.id);
            DataBoardLineOpen dataBoardLineOpen9 = ToOpenLine(EnumLineType.straight, dataBoardNode9.id, dataBoardNode10.id);
            DataBoardLineOpen dataBoardLineOpen10 = ToOpenLine(EnumLineType.straight, dataBoardNode10.id, dataBoardNode11.id);
            DataBoardLineOpen dataBoardLineOpen11 = ToOpenLine(EnumLineType.straight, dataBoardNode11.id, dataBoardNode12.id);
            // The last line goes from node 12 back to node 1, which closes the outline; without it
            // the chain of lines would end at node 12.
            DataBoardLineOpen dataBoardLineOpen12 = ToOpenLine(EnumLineType.straight, dataBoardNode12.id, dataBoardNode1.id);


            //多边形
            DataBoardAreaSingleRoot dataBoardAreaSingleRoot = new DataBoardAreaSingleRoot(ToFill(CustomBoradAreaFillType.e_fill, 0, 0));

            // Nodes are passed in loop order 1 to 12, the same order the lines follow.
            dataBoardAreaSingleRoot.AddNode(dataBoardNode1, dataBoardNode2, dataBoardNode3, dataBoardNode4, dataBoardNode5, dataBoardNode6, dataBoardNode7,
                dataBoardNode8, dataBoardNode9, dataBoardNode10, dataBoardNode11, dataBoardNode12);
            // All twelve lines go into the same area root as the nodes whose ids they reference.
            dataBoardAreaSingleRoot.AddLineOpen(dataBoardLineOpen1, dataBoardLineOpen2, dataBoardLineOpen3, dataBoardLineOpen4, dataBoardLineOpen5,
                dataBoardLineOpen6, dataBoardLineOpen7, dataBoardLineOpen8, dataBoardLineOpen9, dataBoardLineOpen10, dataBoardLineOpen11, dataBoardLineOpen12);

            // The root is attached only after its nodes and lines have been filled in.
            dataBoard.AddSingePolOpenRoot(dataBoardAreaSingleRoot);



            // The first argument is the folder and the second the name; each template uses its own
            // number in both.
            Save("自动化模版/62_模版/", "62_模版", dataBoard);

            // The board that was just saved is the one handed back to the caller.
            return dataBoard;
        }

        /// <summary>
        /// Ten-node straight-edged outline in which two corners, nodes 6 and 9, carry a chamfer
        /// driven by parameter R.
        /// </summary>
        private static DataBoard TestBuildDataBoard63()
        {
            DataBoard dataBoard = new DataBoard();
            dataBoard.SetThicknessMM(DEFAULT_THICKNESS_MM);

            //板子数值
            dataBoard.AddPars(ToPar("L",     1000));
            dataBoard.AddPars(ToPar("W",     1000));
            dataBoard.AddPars(ToPar("A",    100));
            dataBoard.AddPars(ToPar("R",     100));
            //打磨类
            DataBoardChamfer dataBoardChamfer1 = new DataBoardChamfer(ChamferingType.arc_un);

            // Chamfer parameter "r" is built from the constant 0 and a ToIntSame reference to
            // board parameter R, which ties the chamfer to that board value (100 here).
            dataBoardChamfer1.AddPars(ToPar("r", ToIntGroup(0, ToIntSame("R"))));
            // "n" is a fixed 30 with no parameter reference, so it does not follow any board
            // value.
            dataBoardChamfer1.AddPars(ToPar("n", ToIntGroup(30)));



            //开切割 点信息
            DataBoardNode dataBoardNode1 = ToNode(1, ToSS(null), ToSS(null), ToSS(null), ToSS(null), 0, 0, null);
            DataBoardNode dataBoardNode2 = ToNode(2, ToSS("L"), ToSS(null), ToSS(null), ToSS(null), 0, 0, null);
            DataBoardNode dataBoardNode3 = ToNode(3, ToSS("L"), ToSS(null), ToSS("W"), ToSS(null), 0, 0, null);
            DataBoardNode dataBoardNode4 = ToNode(4, ToSS(null), ToSS(null), ToSS("W"), ToSS(null), 0, 0, null);
            DataBoardNode dataBoardNode5 = ToNode(5, ToSS(null), ToSS(null), ToSS("W"), ToSS("A"), 0, 0, null);
            // Node 6 takes the list {"A", "R"} in its fourth slot where node 5 had "A" alone, and
            // it is the first chamfered corner; it receives the result of Copy on chamfer1 rather
            // than the chamfer1 variable itself.
            DataBoardNode dataBoardNode6 = ToNode(6, ToSS(null), ToSS(null), ToSS("W"), ToSS(new string[] { "A", "R" }), 0, 0, Copy<DataBoardChamfer>(dataBoardChamfer1));
            DataBoardNode dataBoardNode7 = ToNode(7, ToSS("R"), ToSS(null), ToSS("W"), ToSS(new string[] { "A", "R" }), 0, 0, null);
            DataBoardNode dataBoardNode8 = ToNode(8, ToSS("R"), ToSS(null), ToSS(new string[] { "A", "R" }), ToSS(null), 0, 0, null);

            // Node 9 is the second chamfered corner and gets its own Copy call on chamfer1; nodes
            // 7, 8 and 10 pass null in that slot.
            DataBoardNode dataBoardNode9 = ToNode(9, ToSS(null), ToSS(null), ToSS(new string[] { "A", "R" }), ToSS(null), 0, 0, Copy<DataBoardChamfer>(dataBoardChamfer1));
            DataBoardNode dataBoardNode10 = ToNode(10, ToSS(null), ToSS(null), ToSS("A"), ToSS(null), 0, 0, null);

            //闭合
            DataBoardLineOpen dataBoardLineOpen1 = ToOpenLine(EnumLineType.straight, dataBoardNode1.id, dataBoardNode2.id);
            DataBoardLineOpen dataBoardLineOpen2 = ToOpenLine(EnumLineType.straight, dataBoardNode2.id, dataBoardNode3.id);
            DataBoardLineOpen dataBoardLineOpen3 = ToOpenLine(EnumLineType.straight, dataBoardNode3.id, dataBoardNode4.id);
            DataBoardLineOpen dataBoardLineOpen4 = ToOpenLine(EnumLineType.straight, dataBoardNode4.id, dataBoardNode5.id);
            DataBoardLineOpen dataBoardLineOpen5 = ToOpenLine(EnumLineType.straight, dataBoardNode5.id, dataBoardNode6.id);
            DataBoardLineOpen dataBoardLineOpen6 = ToOpenLine(EnumLineType.straight, dataBoardNode6.id, dataBoardNode7.id);

            DataBoardLineOpen dataBoardLineOpen7 = ToOpenLine(EnumLineType.straight, dataBoardNode7.id, dataBoardNode8.id);
            DataBoardLineOpen dataBoardLineOpen8 = ToOpenLine(EnumLineType.straight, dataBoardNode8.id, dataBoardNode9.id);
            DataBoardLineOpen dataBoardLineOpen9 = ToOpenLine(EnumLineType.straight, dataBoardNode9.id, dataBoardNode10.id);
            // With ten nodes, the tenth line returns from node 10 to node 1 to close the loop.
            DataBoardLineOpen dataBoardLineOpen10 = ToOpenLine(EnumLineType.straight, dataBoardNode10.id, dataBoardNode1.id);


            //多边形
            DataBoardAreaSingleRoot dataBoardAreaSingleRoot = new DataBoardAreaSingleRoot(ToFill(CustomBoradAreaFillType.e_fill, 0, 0));

            // All ten nodes, chamfered ones included, go into the root in loop order.
            dataBoardAreaSingleRoot.AddNode(dataBoardNode1, dataBoardNode2, dataBoardNode3, dataBoardNode4, dataBoardNode5, dataBoardNode6, dataBoardNode7,
                dataBoardNode8, dataBoardNode9, dataBoardNode10);
            dataBoardAreaSingleRoot.AddLineOpen(dataBoardLineOpen1, dataBoardLineOpen2, dataBoardLineOpen3, dataBoardLineOpen4, dataBoardLineOpen5,
                dataBoardLineOpen6, dataBoardLineOpen7, dataBoardLineOpen8, dataBoardLineOpen9, dataBoardLineOpen10);

            dataBoard.AddSingePolOpenRoot(dataBoardAreaSingleRoot);



            Save("自动化模版/63_模版/", "63_模版", dataBoard);

            return dataBoard;
        }


        /// <summary>
        /// Same parameters and twelve nodes as TestBuildDataBoard62 plus parameter C; only the
        /// eighth edge differs, being an arc instead of a straight line.
        /// </summary>
        private static DataBoard TestBuildDataBoard67()
        {
            DataBoard dataBoard = new DataBoard();
            dataBoard.SetThicknessMM(DEFAULT_THICKNESS_MM);

            //板子数值
            dataBoard.AddPars(ToPar("L",     1000));
            dataBoard.AddPars(ToPar("W",    1000));
            dataBoard.AddPars(ToPar("A1", 100));
            dataBoard.AddPars(ToPar("A2", 200));
            dataBoard.AddPars(ToPar("H1", 100));
            dataBoard.AddPars(ToPar("H2", 200));
            dataBoard.AddPars(ToPar("C",    200));




            //开切割 点信息
            DataBoardNode dataBoardNode1 = ToNode(1, ToSS(null), ToSS(null), ToSS(null), ToSS(null), 0, 0, null);
            DataBoardNode dataBoardNode2 = ToNode(2, ToSS("L"), ToSS(null), ToSS(null), ToSS(null), 0, 0, null);
            DataBoardNode dataBoardNode3 = ToNode(3, ToSS("L"), ToSS(null), ToSS("W"), ToSS(null), 0, 0, null);
            DataBoardNode dataBoardNode4 = ToNode(4, ToSS(null), ToSS(null), ToSS("W"), ToSS(null), 0, 0, null);
            DataBoardNode dataBoardNode5 = ToNode(5, ToSS(null), ToSS(null), ToSS("W"), ToSS("A1"), 0, 0, null);
            DataBoardNode dataBoardNode6 = ToNode(6, ToSS("H1"), ToSS(null), ToSS("W"), ToSS("A1"), 0, 0, null);
            DataBoardNode dataBoardNode7 = ToNode(7, ToSS("H1"), ToSS(null), ToSS("W"), ToSS("A2"), 0, 0, null);

            DataBoardNode dataBoardNode8 = ToNode(8, ToSS("H2"), ToSS(null), ToSS("W"), ToSS("A2"), 0, 0, null);
            DataBoardNode dataBoardNode9 = ToNode(9, ToSS("H2"), ToSS(null), ToSS("A2"), ToSS(null), 0, 0, null);
            DataBoardNode dataBoardNode10 = ToNode(10, ToSS("H1"), ToSS(null), ToSS("A2"), ToSS(null), 0, 0, null);
            DataBoardNode dataBoardNode11 = ToNode(11, ToSS("H1"), ToSS(null), ToSS("A1"), ToSS(null), 0, 0, null);
            DataBoardNode dataBoardNode12 = ToNode(12, ToSS(null), ToSS(null), ToSS("A1"), ToSS(null), 0, 0, null);
            //闭合
            DataBoardLineOpen dataBoardLineOpen1 = ToOpenLine(EnumLineType.straight, dataBoardNode1.id, dataBoardNode2.id);
            DataBoardLineOpen dataBoardLineOpen2 = ToOpenLine(EnumLineType.straight, dataBoardNode2.id, dataBoardNode3.id);
            DataBoardLineOpen dataBoardLineOpen3 = ToOpenLine(EnumLineType.straight, dataBoardNode3.id, dataBoardNode4.id);
            DataBoardLineOpen dataBoardLineOpen4 = ToOpenLine(EnumLineType.straight, dataBoardNode4.id, dataBoardNode5.id);
            DataBoardLineOpen dataBoardLineOpen5 = ToOpenLine(EnumLineType.straight, dataBoardNode5.id, dataBoardNode6.id);
            DataBoardLineOpen dataBoardLineOpen6 = ToOpenLine(EnumLineType.straight, dataBoardNode6.id, dataBoardNode7.id);


            DataBoardLineOpen dataBoardLineOpen7 = ToOpenLine(EnumLineType.straight, dataBoardNode7.id, dataBoardNode8.id);

            DataBoardLineOpen dataBoardLineOpen8 = ToOpenLine(EnumLineType.lineopen_arc, dataBoardNode8.id, dataBoardNode9.id);
            // Unlike the nodes, this point is written directly as two ToIntGroup expressions and
            // has no id, so no line refers to it; the first group uses ToIntSub on L and C, the
            // second ToIntChu on W and 2f.
            dataBoardLineOpen8.AddNodeNoChamfer(ToNodeNoChamfer(ToIntGroup(ToIntSub("L", "C")), ToIntGroup(ToIntChu("W", 2f))));

            DataBoardLineOpen dataBoardLineOpen9 = ToOpenLine(EnumLineType.straight, dataBoardNode9.id, dataBoardNode10.id);
            DataBoardLineOpen dataBoardLineOpen10 = ToOpenLine(EnumLineType.straight, dataBoardNode10.id, dataBoardNode11.id);
            DataBoardLineOpen dataBoardLineOpen11 = ToOpenLine(EnumLineType.straight, dataBoardNode11.id, dataBoardNode12.id);
            DataBoardLineOpen dataBoardLineOpen12 = ToOpenLine(EnumLineType.straight, dataBoardNode12.id, dataBoardNode1.id);


            //多边形
            DataBoardAreaSingleRoot dataBoardAreaSingleRoot = new DataBoardAreaSingleRoot(ToFill(CustomBoradAreaFillType.e_fill, 0, 0));

            dataBoardAreaSingleRoot.AddNode(dataBoardNode1, dataBoardNode2, dataBoardNode3, dataBoardNode4, dataBoardNode5, dataBoardNode6, dataBoardNode7,
                dataBoardNode8, dataBoardNode9, dataBoardNode10, dataBoardNode11, dataBoardNode12);
            dataBoardAreaSingleRoot.AddLineOpen(dataBoardLineOpen1, dataBoardLineOpen2, dataBoardLineOpen3, dataBoardLineOpen4, dataBoardLineOpen5,
                dataBoardLineOpen6, dataBoardLineOpen7, dataBoardLineOpen8, dataBoardLineOpen9, dataBoardLineOpen10, dataBoardLineOpen11, dataBoardLineOpen12);

            dataBoard.AddSingePolOpenRoot(dataBoardAreaSingleRoot);



            Save("自动化模版/67_模版/", "67_模版", dataBoard);

            return dataBoard;
        }

        /// <summary>
        /// Seven-node outline in which the fifth and sixth edges are arcs meeting at node 6, with
        /// C, A1 and A2 feeding the arc points.
        /// </summary>
        private static DataBoard TestBuildDataBoard68()
        {
            DataBoard dataBoard = new DataBoard();
            dataBoard.SetThicknessMM(DEFAULT_THICKNESS_MM);

            //板子数值
            dataBoard.AddPars(ToPar("L",     1000));
            dataBoard.AddPars(ToPar("W",    1000));
            dataBoard.AddPars(ToPar("A1", 100));
            dataBoard.AddPars(ToPar("A2", 100));
            // C is 800 here and appears only in the two arc points.
            dataBoard.AddPars(ToPar("C",    800));



            //开切割 点信息
            DataBoardNode dataBoardNode1 = ToNode(1, ToSS(null), ToSS(null), ToSS(null), ToSS(null), 0, 0, null);
            DataBoardNode dataBoardNode2 = ToNode(2, ToSS("L"), ToSS(null), ToSS(null), ToSS(null), 0, 0, null);
            DataBoardNode dataBoardNode3 = ToNode(3, ToSS("L"), ToSS(null), ToSS("W"), ToSS(null), 0, 0, null);
            DataBoardNode dataBoardNode4 = ToNode(4, ToSS(null), ToSS(null), ToSS("W"), ToSS(null), 0, 0, null);
            DataBoardNode dataBoardNode5 = ToNode(5, ToSS(null), ToSS(null), ToSS("W"), ToSS("A2"), 0, 0, null);
            // Nodes 6 and 7 use a shorter ToNode form: id, two ToIntGroup expressions and a null
            // chamfer, in place of the four ToSS slots and two zeros; node 6's second group is
            // ToIntChu over W and 2f.
            DataBoardNode dataBoardNode6 = ToNode(6, ToIntGroup(), ToIntGroup(ToIntChu("W", 2f)), null);

            // Node 7's first group is empty and its second is ToIntSame of A1.
            DataBoardNode dataBoardNode7 = ToNode(7, ToIntGroup(), ToIntGroup(ToIntSame("A1")), null);


            //闭合
            DataBoardLineOpen dataBoardLineOpen1 = ToOpenLine(EnumLineType.straight, dataBoardNode1.id, dataBoardNode2.id);
            DataBoardLineOpen dataBoardLineOpen2 = ToOpenLine(EnumLineType.straight, dataBoardNode2.id, dataBoardNode3.id);
            DataBoardLineOpen dataBoardLineOpen3 = ToOpenLine(EnumLineType.straight, dataBoardNode3.id, dataBoardNode4.id);
            DataBoardLineOpen dataBoardLineOpen4 = ToOpenLine(EnumLineType.straight, dataBoardNode4.id, dataBoardNode5.id);
            DataBoardLineOpen dataBoardLineOpen5 = ToOpenLine(EnumLineType.lineopen_arc, dataBoardNode5.id, dataBoardNode6.id);

            dataBoardLineOpen5.AddNodeNoChamfer(ToNodeNoChamfer(
                ToIntGroup(ToIntSub("L", "C")),
                ToIntGroup(ToIntAdd("A1", ToIntZoom(ToIntSub("W", "A1", "A2"), 3f, 4f)))
                ));

            DataBoardLineOpen dataBoardLineOpen6 = ToOpenLine(EnumLineType.lineopen_arc, dataBoardNode6.id, dataBoardNode7.id);

            dataBoardLineOpen6.AddNodeNoChamfer(ToNodeNoChamfer(
                ToIntGroup(ToIntSub("L", "C")),
                ToIntGroup(ToIntAdd("A1", ToIntChu(ToIntSub("W", "A1", "A2"), 4f)))
                ));

            // A single straight line from node 7 back to node 1 closes the seven-edge loop.
            DataBoardLineOpen dataBoardLineOpen7 = ToOpenLine(EnumLineType.straight, dataBoardNode7.id, dataBoardNode1.id);


            //多边形
            DataBoardAreaSingleRoot dataBoardAreaSingleRoot = new DataBoardAreaSingleRoot(ToFill(CustomBoradAreaFillType.e_fill, 0, 0));

            // Node order matches the line chain 1 to 7.
            dataBoardAreaSingleRoot.AddNode(dataBoardNode1, dataBoardNode2,
                dataBoardNode3, dataBoardNode4, dataBoardNode5, dataBoardNode6, dataBoardNode7);
            dataBoardAreaSingleRoot.AddLineOpen(dataBoardLineOpen1, dataBoardLineOpen2, dataBoardLineOpen3, dataBoardLineOpen4, dataBoardLineOpen5,
                dataBoardLineOpen6, dataBoardLineOpen7);

            dataBoard.AddSingePolOpenRoot(dataBoardAreaSingleRoot);



            // Saved under the 68 folder and name before being returned.
            Save("自动化模版/68_模版/", "68_模版", dataBoard);

            return dataBoard;
        }
    }
}
