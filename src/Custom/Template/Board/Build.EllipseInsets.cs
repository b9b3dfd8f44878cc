/*
 * Builds four sample parametric board templates and saves each one. Every method creates a
 * DataBoard, sets DEFAULT_THICKNESS_MM and registers named integer parameters. It then lays out a
 * four-node rectangular outline as the filled root area and adds inner geometry written in those
 * parameter names. Last, it passes the board to Save with a folder and a name and returns it. 80_1
 * adds a four-corner opening whose nodes carry arc chamfers, 81 and 81_1 add one ellipse (filled
 * in 81, a hole in 81_1), and 82 adds two four-node filled areas.
 */
using Data.Common;
using Newtonsoft.Json;
using UnityEngine;

namespace Custom.Template.Board
{
    /*
     * 定制板件
     */
    public static partial class Build
    {
        #region 测试
        /// <summary>
        /// 初始化板件:80_1模板
        /// </summary>
        private static Custom.Data.Board.DataBoard TestBuildDataBoard80_1()
        {
            // Each template follows the same order: parameters, then nodes, then lines that refer
            // to node ids, then areas, then Save. The parameter names that the node and chamfer
            // expressions refer to are on the board before any geometry is built.
            Custom.Data.Board.DataBoard dataBoard = new Custom.Data.Board.DataBoard();
            //add 基础数据
            dataBoard.SetThicknessMM(DEFAULT_THICKNESS_MM);
            //add 参数
            dataBoard.AddPars(ToPar("L", 1000));
            // L and W appear in the outline nodes. A1, A2, B1 and B2 appear only in the opening's
            // corner nodes, and R is used only by the chamfer.
            dataBoard.AddPars(ToPar("W", 1000));
            dataBoard.AddPars(ToPar("A1", 100));
            dataBoard.AddPars(ToPar("A2", 100));
            dataBoard.AddPars(ToPar("B1", 100));
            dataBoard.AddPars(ToPar("B2", 100));
            dataBoard.AddPars(ToPar("R", 100));
            //add 点
            var node_1 = ToNode(1);
            // Node 1 takes no expressions, node 2 puts W in its third slot, node 4 puts L in its
            // first, and node 3 uses both. The corners are therefore built from 0, L and W, and
            // the order 1-2-3-4 is the walk the lines follow.
            var node_2 = ToNode(2, null, null, ToSS("W"));
            var node_3 = ToNode(3, ToSS("L"), null, ToSS("W"));
            var node_4 = ToNode(4, ToSS("L"));
            //add 线
            var line_1 = ToOpenLine(EnumLineType.straight, node_1.id, node_2.id);
            // Lines refer to nodes by id only, and each pair of ids here names nodes added to the
            // same root area below. line_4 runs from node_4 back to node_1 and closes the loop.
            var line_2 = ToOpenLine(EnumLineType.straight, node_2.id, node_3.id);
            var line_3 = ToOpenLine(EnumLineType.straight, node_3.id, node_4.id);
            var line_4 = ToOpenLine(EnumLineType.straight, node_4.id, node_1.id);
            //add 孤立区域
            Custom.Data.Board.DataBoardAreaSingleRoot dataBoardAreaSingleRoot =
                new Custom.Data.Board.DataBoardAreaSingleRoot(ToFill(Custom.Data.Board.CustomBoradAreaFillType.e_fill,
                    0, 0));
            // The outline is a DataBoardAreaSingleRoot with e_fill and both fill numbers 0. It is
            // attached through AddSingePolOpenRoot, while the inner areas go through
            // AddSinglePolOpen or AddSinglePolClose.
            dataBoardAreaSingleRoot.AddNode(node_1, node_2, node_3, node_4);
            dataBoardAreaSingleRoot.AddLineOpen(line_1, line_2, line_3, line_4);
            dataBoard.AddSingePolOpenRoot(dataBoardAreaSingleRoot);
            //add 倒角
            Custom.Data.Board.DataBoardChamfer chamfer = new Custom.Data.Board.DataBoardChamfer(ChamferingType.arc_un);
            // r is a group of the literal 0 and ToIntSame("R"), which ties the chamfer radius to
            // the board's R parameter. n is a group holding only 30.
            chamfer.AddPars(ToPar("r", ToIntGroup(0, ToIntSame("R"))));
            // Each hole node below gets its own Copy(chamfer) as its last argument instead of all
            // four sharing this object. Its corner expressions pair B1 or L with B2 in the first
            // two slots and A1 or W with A2 in the last two.
            chamfer.AddPars(ToPar("n", ToIntGroup(30)));

            //add 封闭区域  逆时针旋转숫자 添加
            //第一个点
            var hole_node_1 = ToNode(1, ToSS("B1"), ToSS(null), ToSS("A1"), ToSS(null), 0, 0, Copy(chamfer));
            //第二个点
            var hole_node_2 = ToNode(2, ToSS("L"), ToSS("B2"), ToSS("A1"), ToSS(null), 0, 0, Copy(chamfer));
            //第三个点
            var hole_node_3 = ToNode(3, ToSS("L"), ToSS("B2"), ToSS("W"), ToSS("A2"), 0, 0, Copy(chamfer));
            //第四个点
            var hole_node_4 = ToNode(4, ToSS("B1"), ToSS(null), ToSS("W"), ToSS("A2"), 0, 0, Copy(chamfer));
            //创建线(点点之间，json里线不是连续的)
            var hole_line_1 = ToOpenLine(EnumLineType.straight, hole_node_1.id, hole_node_2.id);
            var hole_line_2 = ToOpenLine(EnumLineType.straight, hole_node_2.id, hole_node_3.id);
            var hole_line_3 = ToOpenLine(EnumLineType.straight, hole_node_3.id, hole_node_4.id);
            // The hole lines walk 1-2-3-4 in the same way as the outline, and hole_line_4 returns
            // to hole_node_1.
            var hole_line_4 = ToOpenLine(EnumLineType.straight, hole_node_4.id, hole_node_1.id);
            //创建孤立区域
            Custom.Data.Board.DataBoardAreaSingleOpen hole_areaSingleOpen =
                new Custom.Data.Board.DataBoardAreaSingleOpen(ToFill(Custom.Data.Board.CustomBoradAreaFillType.e_hole,
                    0, 0));
            // The opening is a DataBoardAreaSingleOpen with fill type e_hole and fill numbers 0
            // and 0. Its nodes reuse ids 1 to 4, the same ids the outline uses, and the lines
            // added here refer only to this area's nodes.
            hole_areaSingleOpen.AddNode(hole_node_1, hole_node_2, hole_node_3, hole_node_4);
            hole_areaSingleOpen.AddLineOpen(hole_line_1, hole_line_2, hole_line_3, hole_line_4);
            dataBoard.AddSinglePolOpen(hole_areaSingleOpen);
            // Save is called last, so it receives the board with the outline and the opening both
            // attached.
            Save("定制模版/80_1_模板/", "80_1_模板", dataBoard);
            return dataBoard;
        }

        /// <summary>
        /// 初始化板件:81模板
        /// </summary>
        private static Custom.Data.Board.DataBoard TestBuildDataBoard81()
        {
            // The outline and parameters match 80_1, except that R is left out because this
            // template has no chamfer.
            Custom.Data.Board.DataBoard dataBoard = new Custom.Data.Board.DataBoard();
            //add 基础数据
            dataBoard.SetThicknessMM(DEFAULT_THICKNESS_MM);
            //add 参数
            dataBoard.AddPars(ToPar("L", 1000));
            dataBoard.AddPars(ToPar("W", 1000));
            dataBoard.AddPars(ToPar("A1", 100));
            dataBoard.AddPars(ToPar("A2", 100));
            dataBoard.AddPars(ToPar("B1", 100));
            dataBoard.AddPars(ToPar("B2", 100));
            //add 主要点
            var node_1 = ToNode(1);
            var node_2 = ToNode(2, null, null, ToSS("W"));
            var node_3 = ToNode(3, ToSS("L"), null, ToSS("W"));
            var node_4 = ToNode(4, ToSS("L"));
            //add 主要线
            var line_1 = ToOpenLine(EnumLineType.straight, node_1.id, node_2.id);
            var line_2 = ToOpenLine(EnumLineType.straight, node_2.id, node_3.id);
            var line_3 = ToOpenLine(EnumLineType.straight, node_3.id, node_4.id);
            var line_4 = ToOpenLine(EnumLineType.straight, node_4.id, node_1.id);
            //add 孤立区域
            Custom.Data.Board.DataBoardAreaSingleRoot dataBoardAreaSingleRoot =
                new Custom.Data.Board.DataBoardAreaSingleRoot(ToFill(Custom.Data.Board.CustomBoradAreaFillType.e_fill,
                    0, 0));
            dataBoardAreaSingleRoot.AddNode(node_1, node_2, node_3, node_4);
            dataBoardAreaSingleRoot.AddLineOpen(line_1, line_2, line_3, line_4);
            dataBoard.AddSingePolOpenRoot(dataBoardAreaSingleRoot);
            //add 圆  第一个点的位置
            var c_1_p1 = ToIntGroup(ToIntAdd("B1", ToIntChu(ToIntSub(
                "L",
                "B1",
                "B2"), 2)));
            // Both centre coordinates are built the same way. The near margin (B1, or A1 for the
            // second) is combined by ToIntAdd with ToIntChu applied to ToIntSub over the full size
            // and both margins, with the constant 2.
            var c_1_p2 = ToIntGroup(ToIntAdd("A1", ToIntChu(ToIntSub(
                "W",
                "A1",
                "A2"), 2)));
            // ToNodeNoChamfer creates the centre node without any chamfer argument, unlike the
            // corner nodes of 80_1.
            var circle_node_1 = ToNodeNoChamfer(c_1_p1, c_1_p2);
            //圆的半径
            var c_1_r = ToIntGroup(ToIntSub(
                "L",
                "B1",
                "B2"));
            // The two size groups reuse the ToIntSub expressions from the centre. Changing L, W or
            // any margin therefore moves the centre and resizes the ellipse together.
            var c_1_n = ToIntGroup(ToIntSub(
                "W",
                "A1",
                "A2"));
            // The ellipse is a closed area of type lineclose_ellipse, built from one centre node
            // and the two size groups. It is filled with e_fill and fill numbers 5 and 5, so this
            // template places a filled ellipse inside the outline.
            var circle = new Custom.Data.Board.DataBoardAreaSingleClose(EnumLineType.lineclose_ellipse, circle_node_1,
                c_1_r,
                c_1_n, ToFill(Custom.Data.Board.CustomBoradAreaFillType.e_fill, 5, 5));
            //添加参数
            circle.AddPars(new Custom.Data.Board.DataBoardSingleParDescribe("n",
                new Custom.Data.Board.DataBoardValueFloatDescribeGroup(DEFAULT_CLOSE_ELLIPSE)));
            // The n parameter from DEFAULT_CLOSE_ELLIPSE is set on the ellipse before the area is
            // attached to the board.
            dataBoard.AddSinglePolClose(circle);

            // Saved under the 81 folder and name before returning.
            Save("定制模版/81_模板/", "81_模板", dataBoard);
            return dataBoard;
        }

        /// <summary>
        /// 初始化板件:81_1_模板
        /// </summary>
        private static Custom.Data.Board.DataBoard TestBuildDataBoard81_1()
        {
            // The outline and ellipse expressions match 81. The only difference in the resulting
            // board is the ellipse's fill, set to e_hole with 0 and 0 below.
            Custom.Data.Board.DataBoard dataBoard = new Custom.Data.Board.DataBoard();
            //add 基础数据
            dataBoard.SetThicknessMM(DEFAULT_THICKNESS_MM);
            //add 参数
            dataBoard.AddPars(ToPar("L", 1000));
            dataBoard.AddPars(ToPar("W", 1000));
            dataBoard.AddPars(ToPar("A1", 100));
            dataBoard.AddPars(ToPar("A2", 100));
            dataBoard.AddPars(ToPar("B1", 100));
            dataBoard.AddPars(ToPar("B2", 100));
            //add 主要点
            var node_1 = ToNode(1);
            var node_2 = ToNode(2, null, null, ToSS("W"));
            var node_3 = ToNode(3, ToSS("L"), null, ToSS("W"));
            var node_4 = ToNode(4, ToSS("L"));
            //add 主要线
            var line_1 = ToOpenLine(EnumLineType.straight, node_1.id, node_2.id);
            var line_2 = ToOpenLine(EnumLineType.straight, node_2.id, node_3.id);
            var line_3 = ToOpenLine(EnumLineType.straight, node_3.id, node_4.id);
            var line_4 = ToOpenLine(EnumLineType.straight, node_4.id, node_1.id);
            //add 孤立区域
            Custom.Data.Board.DataBoardAreaSingleRoot dataBoardAreaSingleRoot =
                new Custom.Data.Board.DataBoardAreaSingleRoot(ToFill(Custom.Data.Board.CustomBoradAreaFillType.e_fill,
                    0, 0));
            dataBoardAreaSingleRoot.AddNode(node_1, node_2, node_3, node_4);
            dataBoardAreaSingleRoot.AddLineOpen(line_1, line_2, line_3, line_4);
            dataBoard.AddSingePolOpenRoot(dataBoardAreaSingleRoot);
            //add 圆  第一个点的位置
            var c_1_p1 = ToIntGroup(new Custom.Data.Board.DataBoardValueFloatDescribe[]
            {
                ToIntAdd(
                    "B1", ToIntChu(ToIntSub(
                        "L",
                        "B1",
                        "B2"), 2)),
            });
            // Each group here is made from an explicit one-element DataBoardValueFloatDescribe
            // array, while 81 passes the single expression straight to ToIntGroup. Both list the
            // same expression.
            var c_1_p2 = ToIntGroup(new Custom.Data.Board.DataBoardValueFloatDescribe[]
            {
                ToIntAdd(
                    "A1", ToIntChu(ToIntSub(
                        "W",
                        "A1",
                        "A2"), 2))
            });
            var circle_node_1 = ToNodeNoChamfer(c_1_p1, c_1_p2);
            //圆的半径
            var c_1_r = ToIntGroup(new Custom.Data.Board.DataBoardValueFloatDescribe[]
            {
                ToIntSub(
                    "L",
                    "B1",
                    "B2")
            });
            var c_1_n = ToIntGroup(new Custom.Data.Board.DataBoardValueFloatDescribe[]
            {
                ToIntSub(
                    "W",
                    "A1",
                    "A2")
            });
            // With e_hole and fill numbers 0, the ellipse is declared the same way as 80_1's
            // rectangular opening, rather than as 81's filled area.
            var circle = new Custom.Data.Board.DataBoardAreaSingleClose(EnumLineType.lineclose_ellipse, circle_node_1,
                c_1_r,
                c_1_n, ToFill(Custom.Data.Board.CustomBoradAreaFillType.e_hole, 0, 0));
            //添加参数
            //默认60
            circle.AddPars(new Custom.Data.Board.DataBoardSingleParDescribe("n",
                new Custom.Data.Board.DataBoardValueFloatDescribeGroup(DEFAULT_CLOSE_ELLIPSE)));
            dataBoard.AddSinglePolClose(circle);
            // Saved under the 81_1 folder and name, after the ellipse has been attached.
            Save("定制模版/81_1_模板/", "81_1_模板", dataBoard);
            return dataBoard;
        }


        /// <summary>
        /// 初始化板件:82模板
        /// </summary>
        private static Custom.Data.Board.DataBoard TestBuildDataBoard82()
        {
            // The outline matches the other templates, but inside it this template builds two
            // separate four-node open areas instead of one opening or one ellipse.
            Custom.Data.Board.DataBoard dataBoard = new Custom.Data.Board.DataBoard();
            //add 基础数据
            dataBoard.SetThicknessMM(DEFAULT_THICKNESS_MM);
            //add 参数
            dataBoard.AddPars(ToPar("L", 1000));
            dataBoard.AddPars(ToPar("W", 1000));
            dataBoard.AddPars(ToPar("A1", 100));
            dataBoard.AddPars(ToPar("A2", 100));
            // A3 and A4 are used only in third-slot expressions. The first area's upper nodes use
            // A1 and A3, and the second area's lower nodes use A1, A3 and A4.
            dataBoard.AddPars(ToPar("A3", 400));
            dataBoard.AddPars(ToPar("A4", 100));
            dataBoard.AddPars(ToPar("B1", 100));
            dataBoard.AddPars(ToPar("B2", 100));
            //add 主要点
            var node_1 = ToNode(1);
            var node_2 = ToNode(2, null, null, ToSS("W"));
            var node_3 = ToNode(3, ToSS("L"), null, ToSS("W"));
            var node_4 = ToNode(4, ToSS("L"));
            //add 主要线
            var line_1 = ToOpenLine(EnumLineType.straight, node_1.id, node_2.id);
            var line_2 = ToOpenLine(EnumLineType.straight, node_2.id, node_3.id);
            var line_3 = ToOpenLine(EnumLineType.straight, node_3.id, node_4.id);
            var line_4 = ToOpenLine(EnumLineType.straight, node_4.id, node_1.id);
            //add 孤立区域
            Custom.Data.Board.DataBoardAreaSingleRoot dataBoardAreaSingleRoot =
                new Custom.Data.Board.DataBoardAreaSingleRoot(ToFill(Custom.Data.Board.CustomBoradAreaFillType.e_fill,
                    0, 0));
            dataBoardAreaSingleRoot.AddNode(node_1, node_2, node_3, node_4);
            dataBoardAreaSingleRoot.AddLineOpen(line_1, line_2, line_3, line_4);
            dataBoard.AddSingePolOpenRoot(dataBoardAreaSingleRoot);

            //add 封闭区域  逆时针旋转숫자 添加
            //第一个点
            var hole_node_1 = ToNode(1, ToSS("B1"), ToSS(null), ToSS("A1"), ToSS(null));
            //第二个点
            var hole_node_2 = ToNode(2, ToSS("L"), ToSS("B2"), ToSS("A1"), ToSS(null));
            //第三个点
            var hole_node_3 = ToNode(3, ToSS("L"), ToSS("B2"), ToSS("A1", "A3"), ToSS(null));
            //第四个点
            var hole_node_4 = ToNode(4, ToSS("B1"), ToSS(null), ToSS("A1", "A3"), ToSS(null));
            //创建线(点点之间，json里线不是连续的)
            var hole_line_1 = ToOpenLine(EnumLineType.straight, hole_node_1.id, hole_node_2.id);
            // The first inner area's lines walk its nodes 1-2-3-4 and return to hole_node_1. None
            // of its nodes pass chamfer arguments.
            var hole_line_2 = ToOpenLine(EnumLineType.straight, hole_node_2.id, hole_node_3.id);
            var hole_line_3 = ToOpenLine(EnumLineType.straight, hole_node_3.id, hole_node_4.id);
            var hole_line_4 = ToOpenLine(EnumLineType.straight, hole_node_4.id, hole_node_1.id);
            //创建孤立区域
            Custom.Data.Board.DataBoardAreaSingleOpen hole_areaSingleOpen =
                new Custom.Data.Board.DataBoardAreaSingleOpen(ToFill(Custom.Data.Board.CustomBoradAreaFillType.e_fill,
                    5, 5));
            // This area uses e_fill with fill numbers 5 and 5, the same values the 81 ellipse
            // uses. It does not use e_hole like 80_1's opening.
            hole_areaSingleOpen.AddNode(hole_node_1, hole_node_2, hole_node_3, hole_node_4);
            hole_areaSingleOpen.AddLineOpen(hole_line_1, hole_line_2, hole_line_3, hole_line_4);
            dataBoard.AddSinglePolOpen(hole_areaSingleOpen);
            //add 第二个封闭区域  逆时针旋转숫자 添加
            //第一个点
            var hole_node_1_2 = ToNode(1, ToSS("B1"), ToSS(null), ToSS("A1", "A3", "A4"), ToSS(null));
            //第二个点
            var hole_node_2_2 = ToNode(2, ToSS("L"), ToSS("B2"),
                ToSS("A1", "A3", "A4"), ToSS(null));
            //第三个点
            var hole_node_3_2 = ToNode(3, ToSS("L"), ToSS("B2"), ToSS("W"), ToSS("A2"));
            //第四个点
            var hole_node_4_2 = ToNode(4, ToSS("B1"), ToSS(null), ToSS("W"), ToSS("A2"));
            //创建线(点点之间，json里线不是连续的)
            var hole_line_1_2 = ToOpenLine(EnumLineType.straight, hole_node_1_2.id, hole_node_2_2.id);
            // The second area again reuses node ids 1 to 4, and its lines refer only to its own
            // nodes. Its upper corners use W and A2, the same expressions as the upper corners of
            // 80_1's opening.
            var hole_line_2_2 = ToOpenLine(EnumLineType.straight, hole_node_2_2.id, hole_node_3_2.id);
            var hole_line_3_2 = ToOpenLine(EnumLineType.straight, hole_node_3_2.id, hole_node_4_2.id);
            var hole_line_4_2 = ToOpenLine(EnumLineType.straight, hole_node_4_2.id, hole_node_1_2.id);

            //创建孤立区域
            Custom.Data.Board.DataBoardAreaSingleOpen hole_areaSingleOpen_2 =
                new Custom.Data.Board.DataBoardAreaSingleOpen(ToFill(Custom.Data.Board.CustomBoradAreaFillType.e_fill,
                    5, 5));
            // The second area is filled with the same e_fill and fill numbers 5 and 5 as the
            // first, and it is attached after it.
            hole_areaSingleOpen_2.AddNode(hole_node_1_2, hole_node_2_2, hole_node_3_2, hole_node_4_2);
            hole_areaSingleOpen_2.AddLineOpen(hole_line_1_2, hole_line_2_2, hole_line_3_2, hole_line_4_2);
            dataBoard.AddSinglePolOpen(hole_areaSingleOpen_2);
            // Save receives the board with the outline and both inner areas attached, under the 82
            // folder and name.
            Save("定制模版/82_模板/", "82_模板", dataBoard);
            return dataBoard;
        }
        #endregion
    }
}
