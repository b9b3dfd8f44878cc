/*
 * Builds a set of numbered parametric board templates, each in its own method that follows the
 * same sequence. The method creates a DataBoard, sets its thickness to the shared default and
 * registers named integer parameters. It then builds nodes whose slots refer to those names and
 * joins consecutive nodes with straight open lines into one closed loop. The nodes and lines go
 * into a filled single root that is attached to the board, which is saved under its template
 * number and returned. Some templates also put an arc chamfer on the nodes at L, with a radius
 * taken either from a parameter or from an expression on W.
 */
using Custom.Data.Board;
using Data.Common;
using UnityEngine;


namespace Custom.Template.Board
{
    public static partial class Build
    {
        /// <summary>
        /// Builds template 27, a nine-node outline with no chamfers, using three A and three B
        /// parameters besides L and W.
        /// </summary>
        private static DataBoard TestBuildDataBoard27()
        {
            DataBoard c = new DataBoard();

            c.SetThicknessMM(DEFAULT_THICKNESS_MM);


            // Parameters are registered as name/value pairs, and the nodes below refer to them by
            // the same strings through ToSS, so a renamed parameter must be renamed in every ToSS
            // that uses it.
            c.AddPars(ToPar("L", 1000));
            c.AddPars(ToPar("W", 1000));
            c.AddPars(ToPar("A1", 150));
            c.AddPars(ToPar("A2", 150));
            c.AddPars(ToPar("A3", 400));
            c.AddPars(ToPar("B1", 200));
            c.AddPars(ToPar("B2", 200));
            c.AddPars(ToPar("B3", 400));


            // ToNode takes an id followed by four ToSS slots; an empty ToSS() puts no parameter in
            // that slot, and n1 has all four slots empty.
            var n1 = ToNode(1, ToSS(), ToSS(), ToSS(), ToSS());
            var n2 = ToNode(2, ToSS("A3"), ToSS(), ToSS(), ToSS());
            var n3 = ToNode(3, ToSS("A3"), ToSS(), ToSS("B3"), ToSS());
            // n4 is the only node in this template that fills all four slots, naming L, A2, W and
            // B2.
            var n4 = ToNode(4, ToSS("L"), ToSS("A2"), ToSS("W"), ToSS("B2"));
            var n5 = ToNode(5, ToSS("L"), ToSS(), ToSS("W"), ToSS("B2"));
            var n6 = ToNode(6, ToSS("L"), ToSS(), ToSS("W"), ToSS());
            var n7 = ToNode(7, ToSS("A1"), ToSS(), ToSS("W"), ToSS());
            var n8 = ToNode(8, ToSS("A1"), ToSS(), ToSS("W"), ToSS("B1"));
            var n9 = ToNode(9, ToSS(), ToSS(), ToSS("W"), ToSS("B1"));

            // Each line joins a node to the next by id, and l9 runs from n9 back to n1, so the
            // nine segments close the loop; inserting a node means rewiring both of its
            // neighbouring lines.
            var l1 = ToOpenLine(EnumLineType.straight, n1.id, n2.id);
            var l2 = ToOpenLine(EnumLineType.straight, n2.id, n3.id);
            var l3 = ToOpenLine(EnumLineType.straight, n3.id, n4.id);
            var l4 = ToOpenLine(EnumLineType.straight, n4.id, n5.id);
            var l5 = ToOpenLine(EnumLineType.straight, n5.id, n6.id);
            var l6 = ToOpenLine(EnumLineType.straight, n6.id, n7.id);
            var l7 = ToOpenLine(EnumLineType.straight, n7.id, n8.id);
            var l8 = ToOpenLine(EnumLineType.straight, n8.id, n9.id);
            var l9 = ToOpenLine(EnumLineType.straight, n9.id, n1.id);


            // The root gets the e_fill fill type, and its node and line lists are both given in
            // loop order.
            DataBoardAreaSingleRoot root1 = new DataBoardAreaSingleRoot(ToFill(CustomBoradAreaFillType.e_fill));
            root1.AddNode(n1, n2, n3, n4, n5, n6, n7, n8, n9);
            root1.AddLineOpen(l1, l2, l3, l4, l5, l6, l7, l8, l9);

            c.AddSingePolOpenRoot(root1);

            // The folder and file name are both keyed by the template number, and the DataBoard
            // that is saved is the same instance that is returned.
            Save("测试模板/27_模板/", "27_模板", c);
            return c;
        }


        /// <summary>
        /// Builds template 28, a six-node outline in which parameter R feeds an arc chamfer on n6.
        /// </summary>
        private static DataBoard TestBuildDataBoard28()
        {
            DataBoard c = new DataBoard();

            c.SetThicknessMM(DEFAULT_THICKNESS_MM);

            c.AddPars(ToPar("L", 1000));
            c.AddPars(ToPar("W", 1000));
            c.AddPars(ToPar("A1", 400));
            c.AddPars(ToPar("B1", 400));
            c.AddPars(ToPar("R", 400));



            // The arc chamfer carries two parameters: "r" is a ToIntGroup of 0 and a ToIntSame
            // reference to R, and "n" is a group holding 30. Because r names R, R must stay
            // registered on the board.
            DataBoardChamfer chamfer1 = new DataBoardChamfer(ChamferingType.arc);
            chamfer1.AddPars(ToPar("r", ToIntGroup(0, ToIntSame("R"))));
            chamfer1.AddPars(ToPar("n", ToIntGroup(30)));


            var n1 = ToNode(1, ToSS(), ToSS(), ToSS(), ToSS());
            var n2 = ToNode(2, ToSS("L"), ToSS("A1"), ToSS(), ToSS());
            var n3 = ToNode(3, ToSS("L"), ToSS("A1"), ToSS("B1"), ToSS());
            var n4 = ToNode(4, ToSS("L"), ToSS(), ToSS("B1"), ToSS());
            var n5 = ToNode(5, ToSS("L"), ToSS(), ToSS("W"), ToSS());
            // chamfer1 is passed directly rather than through Copy, and this is its only use. The
            // two zeros come before the chamfer argument.
            var n6 = ToNode(6, ToSS(), ToSS(), ToSS("W"), ToSS(), 0, 0, chamfer1);

            var l1 = ToOpenLine(EnumLineType.straight, n1.id, n2.id);
            var l2 = ToOpenLine(EnumLineType.straight, n2.id, n3.id);
            var l3 = ToOpenLine(EnumLineType.straight, n3.id, n4.id);
            var l4 = ToOpenLine(EnumLineType.straight, n4.id, n5.id);
            var l5 = ToOpenLine(EnumLineType.straight, n5.id, n6.id);
            var l6 = ToOpenLine(EnumLineType.straight, n6.id, n1.id);



            DataBoardAreaSingleRoot root1 = new DataBoardAreaSingleRoot(ToFill(CustomBoradAreaFillType.e_fill));
            root1.AddNode(n1, n2, n3, n4, n5, n6);
            root1.AddLineOpen(l1, l2, l3, l4, l5, l6);

            c.AddSingePolOpenRoot(root1);

            Save("测试模板/28_模板/", "28_模板", c);
            return c;
        }


        /// <summary>
        /// Builds template 29, an eight-node outline in which both nodes at L, n4 and n5, carry an
        /// arc chamfer whose radius refers to R.
        /// </summary>
        private static DataBoard TestBuildDataBoard29()
        {
            DataBoard c = new DataBoard();

            c.SetThicknessMM(DEFAULT_THICKNESS_MM);

            c.AddPars(ToPar("L", 1000));
            c.AddPars(ToPar("W", 1000));
            c.AddPars(ToPar("A1", 300));
            c.AddPars(ToPar("A2", 300));
            c.AddPars(ToPar("B1", 200));
            c.AddPars(ToPar("B2", 200));
            c.AddPars(ToPar("R", 400));



            DataBoardChamfer chamfer1 = new DataBoardChamfer(ChamferingType.arc);
            chamfer1.AddPars(ToPar("r", ToIntGroup(0, ToIntSame("R"))));
            chamfer1.AddPars(ToPar("n", ToIntGroup(30)));


            var n1 = ToNode(1, ToSS(), ToSS(), ToSS("B2"), ToSS());
            var n2 = ToNode(2, ToSS("A2"), ToSS(), ToSS("B2"), ToSS());
            var n3 = ToNode(3, ToSS("A2"), ToSS(), ToSS(), ToSS());
            // n4 and n5 each receive the result of their own Copy(chamfer1) call instead of the
            // shared chamfer1 reference, so any change to r or n must be made on chamfer1 before
            // these two lines.
            var n4 = ToNode(4, ToSS("L"), ToSS(), ToSS(), ToSS(), 0, 0, Copy(chamfer1));
            var n5 = ToNode(5, ToSS("L"), ToSS(), ToSS("W"), ToSS(), 0, 0, Copy(chamfer1));
            var n6 = ToNode(6, ToSS("A1"), ToSS(), ToSS("W"), ToSS());
            var n7 = ToNode(7, ToSS("A1"), ToSS(), ToSS("W"), ToSS("B1"));
            var n8 = ToNode(8, ToSS(), ToSS(), ToSS("W"), ToSS("B1"));




            // Eight lines follow the node order, and l8 closes the loop from n8 back to n1.
            var l1 = ToOpenLine(EnumLineType.straight, n1.id, n2.id);
            var l2 = ToOpenLine(EnumLineType.straight, n2.id, n3.id);
            var l3 = ToOpenLine(EnumLineType.straight, n3.id, n4.id);
            var l4 = ToOpenLine(EnumLineType.straight, n4.id, n5.id);
            var l5 = ToOpenLine(EnumLineType.straight, n5.id, n6.id);
            var l6 = ToOpenLine(EnumLineType.straight, n6.id, n7.id);
            var l7 = ToOpenLine(EnumLineType.straight, n7.id, n8.id);
            var l8 = ToOpenLine(EnumLineType.straight, n8.id, n1.id);



            DataBoardAreaSingleRoot root1 = new DataBoardAreaSingleRoot(ToFill(CustomBoradAreaFillType.e_fill));
            root1.AddNode(n1, n2, n3, n4, n5, n6, n7, n8);
            root1.AddLineOpen(l1, l2, l3, l4, l5, l6, l7, l8);

            c.AddSingePolOpenRoot(root1);

            Save("测试模板/29_模板/", "29_模板", c);
            return c;
        }

        /// <summary>
        /// Builds template 30, which has the same parameters, nodes and lines as 29 but no R and no
        /// chamfers, so n4 and n5 are plain corners.
        /// </summary>
        private static DataBoard TestBuildDataBoard30()
        {
            DataBoard c = new DataBoard();

            c.SetThicknessMM(DEFAULT_THICKNESS_MM);

            c.AddPars(ToPar("L", 1000));
            c.AddPars(ToPar("W", 1000));
            c.AddPars(ToPar("A1", 300));
            c.AddPars(ToPar("A2", 300));
            c.AddPars(ToPar("B1", 200));
            c.AddPars(ToPar("B2", 200));




            var n1 = ToNode(1, ToSS(), ToSS(), ToSS("B2"), ToSS());
            var n2 = ToNode(2, ToSS("A2"), ToSS(), ToSS("B2"), ToSS());
            var n3 = ToNode(3, ToSS("A2"), ToSS(), ToSS(), ToSS());
            var n4 = ToNode(4, ToSS("L"), ToSS(), ToSS(), ToSS());
            var n5 = ToNode(5, ToSS("L"), ToSS(), ToSS("W"), ToSS());
            var n6 = ToNode(6, ToSS("A1"), ToSS(), ToSS("W"), ToSS());
            var n7 = ToNode(7, ToSS("A1"), ToSS(), ToSS("W"), ToSS("B1"));
            var n8 = ToNode(8, ToSS(), ToSS(), ToSS("W"), ToSS("B1"));




            var l1 = ToOpenLine(EnumLineType.straight, n1.id, n2.id);
            var l2 = ToOpenLine(EnumLineType.straight, n2.id, n3.id);
            var l3 = ToOpenLine(EnumLineType.straight, n3.id, n4.id);
            var l4 = ToOpenLine(EnumLineType.straight, n4.id, n5.id);
            var l5 = ToOpenLine(EnumLineType.straight, n5.id, n6.id);
            var l6 = ToOpenLine(EnumLineType.straight, n6.id, n7.id);
            var l7 = ToOpenLine(EnumLineType.straight, n7.id, n8.id);
            var l8 = ToOpenLine(EnumLineType.straight, n8.id, n1.id);



            DataBoardAreaSingleRoot root1 = new DataBoardAreaSingleRoot(ToFill(CustomBoradAreaFillType.e_fill));
            root1.AddNode(n1, n2, n3, n4, n5, n6, n7, n8);
            root1.AddLineOpen(l1, l2, l3, l4, l5, l6, l7, l8);

            c.AddSingePolOpenRoot(root1);

            Save("测试模板/30_模板/", "30_模板", c);
            return c;
        }

        /// <summary>
        /// Builds template 31, which keeps the outline of 29 and registers no R parameter, since
        /// the chamfer radius below is built from W instead.
        /// </summary>
        private static DataBoard TestBuildDataBoard31()
        {
            DataBoard c = new DataBoard();

            c.SetThicknessMM(DEFAULT_THICKNESS_MM);

            c.AddPars(ToPar("L", 1000));
            c.AddPars(ToPar("W", 1000));
            c.AddPars(ToPar("A1", 300));
            c.AddPars(ToPar("A2", 300));
            c.AddPars(ToPar("B1", 200));
            c.AddPars(ToPar("B2", 200));



            DataBoardChamfer chamfer1 = new DataBoardChamfer(ChamferingType.arc);
            // The radius expression passes W and 2 to ToIntChu, so both chamfers at n4 and n5
            // depend on W. With W at 1000, a change to W moves the top edge and the chamfer radius
            // together.
            chamfer1.AddPars(ToPar("r", ToIntGroup(0, ToIntChu("W", 2))));
            chamfer1.AddPars(ToPar("n", ToIntGroup(30)));


            var n1 = ToNode(1, ToSS(), ToSS(), ToSS("B2"), ToSS());
            var n2 = ToNode(2, ToSS("A2"), ToSS(), ToSS("B2"), ToSS());
            var n3 = ToNode(3, ToSS("A2"), ToSS(), ToSS(), ToSS());
            var n4 = ToNode(4, ToSS("L"), ToSS(), ToSS(), ToSS(), 0, 0, Copy(chamfer1));
            var n5 = ToNode(5, ToSS("L"), ToSS(), ToSS("W"), ToSS(), 0, 0, Copy(chamfer1));
            var n6 = ToNode(6, ToSS("A1"), ToSS(), ToSS("W"), ToSS());
            var n7 = ToNode(7, ToSS("A1"), ToSS(), ToSS("W"), ToSS("B1"));
            var n8 = ToNode(8, ToSS(), ToSS(), ToSS("W"), ToSS("B1"));




            var l1 = ToOpenLine(EnumLineType.straight, n1.id, n2.id);
            var l2 = ToOpenLine(EnumLineType.straight, n2.id, n3.id);
            var l3 = ToOpenLine(EnumLineType.straight, n3.id, n4.id);
            var l4 = ToOpenLine(EnumLineType.straight, n4.id, n5.id);
            var l5 = ToOpenLine(EnumLineType.straight, n5.id, n6.id);
            var l6 = ToOpenLine(EnumLineType.straight, n6.id, n7.id);
            var l7 = ToOpenLine(EnumLineType.straight, n7.id, n8.id);
            var l8 = ToOpenLine(EnumLineType.straight, n8.id, n1.id);



            DataBoardAreaSingleRoot root1 = new DataBoardAreaSingleRoot(ToFill(CustomBoradAreaFillType.e_fill));
            root1.AddNode(n1, n2, n3, n4, n5, n6, n7, n8);
            root1.AddLineOpen(l1, l2, l3, l4, l5, l6, l7, l8);

            c.AddSingePolOpenRoot(root1);

            Save("测试模板/31_模板/", "31_模板", c);
            return c;
        }

        /// <summary>
        /// Builds template 32, a six-node outline without the A2/B2 nodes of 31 that keeps the same
        /// W-based arc chamfer on the two nodes at L.
        /// </summary>
        private static DataBoard TestBuildDataBoard32()
        {
            DataBoard c = new DataBoard();

            c.SetThicknessMM(DEFAULT_THICKNESS_MM);

            c.AddPars(ToPar("L", 1000));
            c.AddPars(ToPar("W", 1000));
            c.AddPars(ToPar("A1", 300));
            c.AddPars(ToPar("B1", 200));


            DataBoardChamfer chamfer1 = new DataBoardChamfer(ChamferingType.arc);
            chamfer1.AddPars(ToPar("r", ToIntGroup(0, ToIntChu("W", 2))));
            chamfer1.AddPars(ToPar("n", ToIntGroup(30)));


            // The variable names do not match the ids passed to ToNode: n2 to n6 carry ids 4 to 8,
            // the same ids the matching nodes have in template 31. The lines use each node's .id,
            // so they follow the assigned ids rather than the variable names.
            var n1 = ToNode(1, ToSS(), ToSS(), ToSS(), ToSS());
            var n2 = ToNode(4, ToSS("L"), ToSS(), ToSS(), ToSS(), 0, 0, Copy(chamfer1));
            var n3 = ToNode(5, ToSS("L"), ToSS(), ToSS("W"), ToSS(), 0, 0, Copy(chamfer1));
            var n4 = ToNode(6, ToSS("A1"), ToSS(), ToSS("W"), ToSS());
            var n5 = ToNode(7, ToSS("A1"), ToSS(), ToSS("W"), ToSS("B1"));
            var n6 = ToNode(8, ToSS(), ToSS(), ToSS("W"), ToSS("B1"));

            // l1 joins id 1 straight to id 4 because nodes 2 and 3 are absent, and l6 closes the
            // loop from id 8 back to id 1.
            var l1 = ToOpenLine(EnumLineType.straight, n1.id, n2.id);
            var l2 = ToOpenLine(EnumLineType.straight, n2.id, n3.id);
            var l3 = ToOpenLine(EnumLineType.straight, n3.id, n4.id);
            var l4 = ToOpenLine(EnumLineType.straight, n4.id, n5.id);
            var l5 = ToOpenLine(EnumLineType.straight, n5.id, n6.id);
            var l6 = ToOpenLine(EnumLineType.straight, n6.id, n1.id);



            DataBoardAreaSingleRoot root1 = new DataBoardAreaSingleRoot(ToFill(CustomBoradAreaFillType.e_fill));
            root1.AddNode(n1, n2, n3, n4, n5, n6);
            root1.AddLineOpen(l1, l2, l3, l4, l5, l6);

            c.AddSingePolOpenRoot(root1);

            // Saved under its own numbered folder and name like the other templates, and returned
            // after saving.
            Save("测试模板/32_模板/", "32_模板", c);
            return c;
        }
    }
}
