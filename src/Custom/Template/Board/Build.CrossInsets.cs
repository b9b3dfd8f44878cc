/*
 * Builds four board templates in code, passes each to Save, then returns it. Every method runs the
 * same steps in order: create a DataBoard, set the shared default thickness, register named
 * parameters, add a filled L by W rectangle as the root area, then add one inner outline. The
 * inner outline's node positions are lists of parameter names, not numbers, so the shapes follow
 * later edits to those parameters. Node ids restart at 1 in each area, so each area's lines refer
 * to the ids of the nodes added to that same area. The methods differ only in the inner outline:
 * how many nodes it has, whether one side is an arc, its fill setting and whether its corners
 * carry a chamfer.
 */
using UnityEngine;
using Data.Common;
using Newtonsoft.Json;
using Custom.Data.Board;

namespace Custom.Template.Board
{
    public static partial class Build
    {
        /// <summary>
        /// The inner outline is a six-node area filled with e_hole. It has five straight sides and
        /// one lineopen_arc side between a4 and a5 on the W side.
        /// </summary>
        static DataBoard TestBuildDataBoard78_1()
        {
            DataBoard db = new DataBoard();
            // Every template here takes its thickness from DEFAULT_THICKNESS_MM, so all four share
            // one thickness.
            db.SetThicknessMM(DEFAULT_THICKNESS_MM);
            // Each parameter goes in through its own AddPars call. L and W are 1000 and the rest
            // are 100. The node and arc expressions below name these parameters by string, so
            // renaming one means changing every ToSS and ToInt call that uses it.
            db.AddPars(new DataBoardSinglePar[] { ToPar("L", 1000) });
            db.AddPars(new DataBoardSinglePar[] { ToPar("W", 1000) });
            db.AddPars(new DataBoardSinglePar[] { ToPar("A1", 100) });
            db.AddPars(new DataBoardSinglePar[] { ToPar("A2", 100) });
            db.AddPars(new DataBoardSinglePar[] { ToPar("A3", 100) });
            db.AddPars(new DataBoardSinglePar[] { ToPar("B1", 100) });
            db.AddPars(new DataBoardSinglePar[] { ToPar("B2", 100) });
            db.AddPars(new DataBoardSinglePar[] { ToPar("C1", 100) });
            db.AddPars(new DataBoardSinglePar[] { ToPar("C2", 100) });
            // Root corners: A has no offsets, B takes W through y_add, C takes L and W, and D
            // takes L alone. Together they give the L by W board that holds the inner outline.
            DataBoardNode A = ToNode(1);
            DataBoardNode B = ToNode(2, y_add: ToSS("W"));
            DataBoardNode C = ToNode(3, ToSS("L"), y_add: ToSS("W"));
            DataBoardNode D = ToNode(4, ToSS("L"));
            // The four straight sides go A→B→C→D and close with D→A, so the line list follows node
            // order around the rectangle.
            DataBoardLineOpen ab = ToOpenLine(EnumLineType.straight, A.id, B.id);
            DataBoardLineOpen bc = ToOpenLine(EnumLineType.straight, B.id, C.id);
            DataBoardLineOpen cd = ToOpenLine(EnumLineType.straight, C.id, D.id);
            DataBoardLineOpen da = ToOpenLine(EnumLineType.straight, D.id, A.id);
            // The root is always e_fill; the inner area's fill is what varies between the methods.
            DataBoardAreaSingleRoot root0 = new DataBoardAreaSingleRoot(ToFill(CustomBoradAreaFillType.e_fill));
            root0.AddNode(A);
            root0.AddNode(B);
            root0.AddNode(C);
            root0.AddNode(D);
            root0.AddLineOpen(ab);
            root0.AddLineOpen(bc);
            root0.AddLineOpen(cd);
            root0.AddLineOpen(da);
            // The root is added before the inner area, as in every method here.
            db.AddSingePolOpenRoot(root0);
            // The root corners show the pattern: the first two lists after the id hold x-side
            // names (L, B, C) and the next two hold y-side names (W, A). ToSS(null) leaves a list
            // empty. a1 and a2 share the A1 y list, so side a12 lies along x and moves only with
            // A1.
            DataBoardNode a1 = ToNode(1, ToSS("B1"), ToSS(null), ToSS("A1"), ToSS(null));
            DataBoardNode a2 = ToNode(2, ToSS("L"), ToSS("B2"), ToSS("A1"), ToSS(null));
            // a3 through a6 all share the y lists W and (A2, A3), so the whole W-side run is
            // level, including both ends of the arc.
            DataBoardNode a3 = ToNode(3, ToSS("L"), ToSS("B2"), ToSS("W"), ToSS("A2", "A3"));
            DataBoardNode a4 = ToNode(4, ToSS("L"), ToSS("B2", "C2"), ToSS("W"), ToSS("A2", "A3"));
            DataBoardNode a5 = ToNode(5, ToSS("B1", "C1"), ToSS(null), ToSS("W"), ToSS("A2", "A3"));
            DataBoardNode a6 = ToNode(6, ToSS("B1"), ToSS(null), ToSS("W"), ToSS("A2", "A3"));
            // Each line joins two node ids in outline order, and a61 closes the loop back to a1.
            DataBoardLineOpen a12 = ToOpenLine(EnumLineType.straight, a1.id, a2.id);
            DataBoardLineOpen a23 = ToOpenLine(EnumLineType.straight, a2.id, a3.id);
            DataBoardLineOpen a34 = ToOpenLine(EnumLineType.straight, a3.id, a4.id);
            // a45 is the only lineopen_arc side in this file. It gets one extra point from
            // AddNodeNoChamfer below.
            DataBoardLineOpen a45 = ToOpenLine(EnumLineType.lineopen_arc, a4.id, a5.id);
            // The arc point's x is ToIntAdd of B1, C1 and ToIntChu applied to (L minus B1, B2, C1,
            // C2) and 2. With the defaults that difference is 1000 - 400 = 600. Its y is W minus
            // A2, which is 1000 - 100 = 900. This leaves out the A3 that appears in the endpoints'
            // y list, so only A3 separates the point's height from the arc ends.
            a45.AddNodeNoChamfer(ToNodeNoChamfer(ToIntGroup(ToIntAdd( "B1", "C1", ToIntChu(ToIntSub("L", "B1", "B2", "C1", "C2") , 2))), ToIntGroup(ToIntSub( "W", "A2"))));
            DataBoardLineOpen a56 = ToOpenLine(EnumLineType.straight, a5.id, a6.id);
            DataBoardLineOpen a61 = ToOpenLine(EnumLineType.straight, a6.id, a1.id);
            // This area uses e_hole with no extra fill arguments, unlike the e_fill root.
            DataBoardAreaSingleOpen s61 = new DataBoardAreaSingleOpen(ToFill(CustomBoradAreaFillType.e_hole));
            s61.AddNode(a1);
            s61.AddNode(a2);
            s61.AddNode(a3);
            s61.AddNode(a4);
            s61.AddNode(a5);
            s61.AddNode(a6);
            s61.AddLineOpen(a12);
            s61.AddLineOpen(a23);
            s61.AddLineOpen(a34);
            s61.AddLineOpen(a45);
            s61.AddLineOpen(a56);
            s61.AddLineOpen(a61);
            // The inner area goes in with AddSinglePolOpen, the same call every method uses for
            // its inner outline.
            db.AddSinglePolOpen(s61);

            //json保存
            Save("测试模板/78_1_模板/", "78_1_模板", db);
            return db;
        }

        /// <summary>
        /// The inner outline has twelve straight sides. Each pair of consecutive nodes differs in
        /// only one coordinate's lists, so every side runs parallel to an axis. Each corner of the
        /// rectangle inset by B1/B2 and A1/A2 is stepped in by C1 along x and C2 along y.
        /// </summary>
        static DataBoard TestBuildDataBoard79()
        {
            DataBoard db = new DataBoard();
            db.SetThicknessMM(DEFAULT_THICKNESS_MM);
            db.AddPars(new DataBoardSinglePar[] { ToPar("L", 1000) });
            db.AddPars(new DataBoardSinglePar[] { ToPar("W", 1000) });
            db.AddPars(new DataBoardSinglePar[] { ToPar("A1", 100) });
            db.AddPars(new DataBoardSinglePar[] { ToPar("A2", 100) });
            db.AddPars(new DataBoardSinglePar[] { ToPar("B1", 100) });
            db.AddPars(new DataBoardSinglePar[] { ToPar("B2", 100) });
            db.AddPars(new DataBoardSinglePar[] { ToPar("C1", 100) });
            db.AddPars(new DataBoardSinglePar[] { ToPar("C2", 100) });
            DataBoardNode A = ToNode(1);
            DataBoardNode B = ToNode(2, y_add: ToSS("W"));
            DataBoardNode C = ToNode(3, ToSS("L"), y_add: ToSS("W"));
            DataBoardNode D = ToNode(4, ToSS("L"));
            DataBoardLineOpen ab = ToOpenLine(EnumLineType.straight, A.id, B.id);
            DataBoardLineOpen bc = ToOpenLine(EnumLineType.straight, B.id, C.id);
            DataBoardLineOpen cd = ToOpenLine(EnumLineType.straight, C.id, D.id);
            DataBoardLineOpen da = ToOpenLine(EnumLineType.straight, D.id, A.id);
            DataBoardAreaSingleRoot root0 = new DataBoardAreaSingleRoot(ToFill(CustomBoradAreaFillType.e_fill));
            root0.AddNode(A);
            root0.AddNode(B);
            root0.AddNode(C);
            root0.AddNode(D);
            root0.AddLineOpen(ab);
            root0.AddLineOpen(bc);
            root0.AddLineOpen(cd);
            root0.AddLineOpen(da);
            db.AddSingePolOpenRoot(root0);
            // a1–a3 form the step at the B1/A1 corner, a4–a6 the step at the L/A1 corner, a7–a9
            // the step at the L/W corner, and a10–a12 the step at the B1/W corner. The left and
            // right steps both use C1 for x, and the lower and upper steps both use C2 for y.
            DataBoardNode a1 = ToNode(1, ToSS("B1"), ToSS(null), ToSS("A1", "C2"), ToSS(null));
            DataBoardNode a2 = ToNode(2, ToSS("B1", "C1"), ToSS(null), ToSS("A1", "C2"), ToSS(null));
            DataBoardNode a3 = ToNode(3, ToSS("B1", "C1"), ToSS(null), ToSS("A1"), ToSS(null));
            DataBoardNode a4 = ToNode(4, ToSS("L"), ToSS("B2", "C1"), ToSS("A1"), ToSS(null));
            DataBoardNode a5 = ToNode(5, ToSS("L"), ToSS("B2", "C1"), ToSS("A1", "C2"), ToSS(null));
            DataBoardNode a6 = ToNode(6, ToSS("L"), ToSS("B2"), ToSS("A1", "C2"), ToSS(null));
            // From a7 onward the y lists switch from A1 to W with A2, which moves the outline to
            // the far W side.
            DataBoardNode a7 = ToNode(7, ToSS("L"), ToSS("B2"), ToSS("W"), ToSS("A2", "C2"));
            DataBoardNode a8 = ToNode(8, ToSS("L"), ToSS("B2", "C1"), ToSS("W"), ToSS("A2", "C2"));
            DataBoardNode a9 = ToNode(9, ToSS("L"), ToSS("B2", "C1"), ToSS("W"), ToSS("A2"));
            DataBoardNode a10 = ToNode(10, ToSS("B1", "C1"), ToSS(null), ToSS("W"), ToSS("A2"));
            DataBoardNode a11 = ToNode(11, ToSS("B1", "C1"), ToSS(null), ToSS("W"), ToSS("A2", "C2"));
            DataBoardNode a12 = ToNode(12, ToSS("B1"), ToSS(null), ToSS("W"), ToSS("A2", "C2"));
            // Named a12_ because a12 already holds node 12; this is the side from a1 to a2.
            DataBoardLineOpen a12_ = ToOpenLine(EnumLineType.straight, a1.id, a2.id);
            DataBoardLineOpen a23 = ToOpenLine(EnumLineType.straight, a2.id, a3.id);
            DataBoardLineOpen a34 = ToOpenLine(EnumLineType.straight, a3.id, a4.id);
            DataBoardLineOpen a45 = ToOpenLine(EnumLineType.straight, a4.id, a5.id);
            DataBoardLineOpen a56 = ToOpenLine(EnumLineType.straight, a5.id, a6.id);
            DataBoardLineOpen a67 = ToOpenLine(EnumLineType.straight, a6.id, a7.id);
            DataBoardLineOpen a78 = ToOpenLine(EnumLineType.straight, a7.id, a8.id);
            DataBoardLineOpen a89 = ToOpenLine(EnumLineType.straight, a8.id, a9.id);
            DataBoardLineOpen a910 = ToOpenLine(EnumLineType.straight, a9.id, a10.id);
            DataBoardLineOpen a1011 = ToOpenLine(EnumLineType.straight, a10.id, a11.id);
            DataBoardLineOpen a1112 = ToOpenLine(EnumLineType.straight, a11.id, a12.id);
            DataBoardLineOpen a121 = ToOpenLine(EnumLineType.straight, a12.id, a1.id);
            // The fill is e_fill with the extra arguments 5, 5. TestBuildDataBoard79_1 builds the
            // identical outline with e_hole instead.
            DataBoardAreaSingleOpen s121 = new DataBoardAreaSingleOpen(ToFill(CustomBoradAreaFillType.e_fill,5,5));
            s121.AddNode(a1);
            s121.AddNode(a2);
            s121.AddNode(a3);
            s121.AddNode(a4);
            s121.AddNode(a5);
            s121.AddNode(a6);
            s121.AddNode(a7);
            s121.AddNode(a8);
            s121.AddNode(a9);
            s121.AddNode(a10);
            s121.AddNode(a11);
            s121.AddNode(a12);
            s121.AddLineOpen(a12_);
            s121.AddLineOpen(a23);
            s121.AddLineOpen(a34);
            s121.AddLineOpen(a45);
            s121.AddLineOpen(a56);
            s121.AddLineOpen(a67);
            s121.AddLineOpen(a78);
            s121.AddLineOpen(a89);
            s121.AddLineOpen(a910);
            s121.AddLineOpen(a1011);
            s121.AddLineOpen(a1112);
            s121.AddLineOpen(a121);
            db.AddSinglePolOpen(s121);

            //json保存
            Save("测试模板/79_模板/", "79_模板", db);
            return db;
        }

        /// <summary>
        /// Uses the same parameters, root and twelve-node stepped outline as TestBuildDataBoard79.
        /// Only the inner area's fill and the Save folder and name differ.
        /// </summary>
        static DataBoard TestBuildDataBoard79_1()
        {
            DataBoard db = new DataBoard();
            db.SetThicknessMM(DEFAULT_THICKNESS_MM);
            db.AddPars(new DataBoardSinglePar[] { ToPar("L", 1000) });
            db.AddPars(new DataBoardSinglePar[] { ToPar("W", 1000) });
            db.AddPars(new DataBoardSinglePar[] { ToPar("A1", 100) });
            db.AddPars(new DataBoardSinglePar[] { ToPar("A2", 100) });
            db.AddPars(new DataBoardSinglePar[] { ToPar("B1", 100) });
            db.AddPars(new DataBoardSinglePar[] { ToPar("B2", 100) });
            db.AddPars(new DataBoardSinglePar[] { ToPar("C1", 100) });
            db.AddPars(new DataBoardSinglePar[] { ToPar("C2", 100) });
            DataBoardNode A = ToNode(1);
            DataBoardNode B = ToNode(2, y_add: ToSS("W"));
            DataBoardNode C = ToNode(3, ToSS("L"), y_add: ToSS("W"));
            DataBoardNode D = ToNode(4, ToSS("L"));
            DataBoardLineOpen ab = ToOpenLine(EnumLineType.straight, A.id, B.id);
            DataBoardLineOpen bc = ToOpenLine(EnumLineType.straight, B.id, C.id);
            DataBoardLineOpen cd = ToOpenLine(EnumLineType.straight, C.id, D.id);
            DataBoardLineOpen da = ToOpenLine(EnumLineType.straight, D.id, A.id);
            DataBoardAreaSingleRoot root0 = new DataBoardAreaSingleRoot(ToFill(CustomBoradAreaFillType.e_fill));
            root0.AddNode(A);
            root0.AddNode(B);
            root0.AddNode(C);
            root0.AddNode(D);
            root0.AddLineOpen(ab);
            root0.AddLineOpen(bc);
            root0.AddLineOpen(cd);
            root0.AddLineOpen(da);
            db.AddSingePolOpenRoot(root0);
            DataBoardNode a1 = ToNode(1, ToSS("B1"), ToSS(null), ToSS("A1", "C2"), ToSS(null));
            DataBoardNode a2 = ToNode(2, ToSS("B1", "C1"), ToSS(null), ToSS("A1", "C2"), ToSS(null));
            DataBoardNode a3 = ToNode(3, ToSS("B1", "C1"), ToSS(null), ToSS("A1"), ToSS(null));
            DataBoardNode a4 = ToNode(4, ToSS("L"), ToSS("B2", "C1"), ToSS("A1"), ToSS(null));
            DataBoardNode a5 = ToNode(5, ToSS("L"), ToSS("B2", "C1"), ToSS("A1", "C2"), ToSS(null));
            DataBoardNode a6 = ToNode(6, ToSS("L"), ToSS("B2"), ToSS("A1", "C2"), ToSS(null));
            DataBoardNode a7 = ToNode(7, ToSS("L"), ToSS("B2"), ToSS("W"), ToSS("A2", "C2"));
            DataBoardNode a8 = ToNode(8, ToSS("L"), ToSS("B2", "C1"), ToSS("W"), ToSS("A2", "C2"));
            DataBoardNode a9 = ToNode(9, ToSS("L"), ToSS("B2", "C1"), ToSS("W"), ToSS("A2"));
            DataBoardNode a10 = ToNode(10, ToSS("B1", "C1"), ToSS(null), ToSS("W"), ToSS("A2"));
            DataBoardNode a11 = ToNode(11, ToSS("B1", "C1"), ToSS(null), ToSS("W"), ToSS("A2", "C2"));
            DataBoardNode a12 = ToNode(12, ToSS("B1"), ToSS(null), ToSS("W"), ToSS("A2", "C2"));
            DataBoardLineOpen a12_ = ToOpenLine(EnumLineType.straight, a1.id, a2.id);
            DataBoardLineOpen a23 = ToOpenLine(EnumLineType.straight, a2.id, a3.id);
            DataBoardLineOpen a34 = ToOpenLine(EnumLineType.straight, a3.id, a4.id);
            DataBoardLineOpen a45 = ToOpenLine(EnumLineType.straight, a4.id, a5.id);
            DataBoardLineOpen a56 = ToOpenLine(EnumLineType.straight, a5.id, a6.id);
            DataBoardLineOpen a67 = ToOpenLine(EnumLineType.straight, a6.id, a7.id);
            DataBoardLineOpen a78 = ToOpenLine(EnumLineType.straight, a7.id, a8.id);
            DataBoardLineOpen a89 = ToOpenLine(EnumLineType.straight, a8.id, a9.id);
            DataBoardLineOpen a910 = ToOpenLine(EnumLineType.straight, a9.id, a10.id);
            DataBoardLineOpen a1011 = ToOpenLine(EnumLineType.straight, a10.id, a11.id);
            DataBoardLineOpen a1112 = ToOpenLine(EnumLineType.straight, a11.id, a12.id);
            DataBoardLineOpen a121 = ToOpenLine(EnumLineType.straight, a12.id, a1.id);
            // e_hole with no extra arguments here, where TestBuildDataBoard79 uses e_fill with 5,
            // 5.
            DataBoardAreaSingleOpen s121 = new DataBoardAreaSingleOpen(ToFill(CustomBoradAreaFillType.e_hole));
            s121.AddNode(a1);
            s121.AddNode(a2);
            s121.AddNode(a3);
            s121.AddNode(a4);
            s121.AddNode(a5);
            s121.AddNode(a6);
            s121.AddNode(a7);
            s121.AddNode(a8);
            s121.AddNode(a9);
            s121.AddNode(a10);
            s121.AddNode(a11);
            s121.AddNode(a12);
            s121.AddLineOpen(a12_);
            s121.AddLineOpen(a23);
            s121.AddLineOpen(a34);
            s121.AddLineOpen(a45);
            s121.AddLineOpen(a56);
            s121.AddLineOpen(a67);
            s121.AddLineOpen(a78);
            s121.AddLineOpen(a89);
            s121.AddLineOpen(a910);
            s121.AddLineOpen(a1011);
            s121.AddLineOpen(a1112);
            s121.AddLineOpen(a121);
            db.AddSinglePolOpen(s121);

            //json保存
            Save("测试模板/79_1_模板/", "79_1_模板", db);
            return db;
        }
        /// <summary>
        /// The inner outline is the plain rectangle inset by B1, B2, A1 and A2. Each of its four
        /// corners carries an arc_un chamfer whose r entry refers to parameter R.
        /// </summary>
        static DataBoard TestBuildDataBoard80()
        {
            DataBoard db = new DataBoard();
            db.SetThicknessMM(DEFAULT_THICKNESS_MM);
            db.AddPars(new DataBoardSinglePar[] { ToPar("L", 1000) });
            db.AddPars(new DataBoardSinglePar[] { ToPar("W", 1000) });
            db.AddPars(new DataBoardSinglePar[] { ToPar("A1", 100) });
            db.AddPars(new DataBoardSinglePar[] { ToPar("A2", 100) });
            db.AddPars(new DataBoardSinglePar[] { ToPar("B1", 100) });
            db.AddPars(new DataBoardSinglePar[] { ToPar("B2", 100) });
            // Here R takes the place of the C parameters. Only the chamfer's r entry reads it.
            db.AddPars(new DataBoardSinglePar[] { ToPar("R", 100) });
            DataBoardNode A = ToNode(1);
            DataBoardNode B = ToNode(2, y_add: ToSS("W"));
            DataBoardNode C = ToNode(3, ToSS("L"), y_add: ToSS("W"));
            DataBoardNode D = ToNode(4, ToSS("L"));
            DataBoardLineOpen ab = ToOpenLine(EnumLineType.straight, A.id, B.id);
            DataBoardLineOpen bc = ToOpenLine(EnumLineType.straight, B.id, C.id);
            DataBoardLineOpen cd = ToOpenLine(EnumLineType.straight, C.id, D.id);
            DataBoardLineOpen da = ToOpenLine(EnumLineType.straight, D.id, A.id);
            DataBoardAreaSingleRoot root0 = new DataBoardAreaSingleRoot(ToFill(CustomBoradAreaFillType.e_fill));
            root0.AddNode(A);
            root0.AddNode(B);
            root0.AddNode(C);
            root0.AddNode(D);
            root0.AddLineOpen(ab);
            root0.AddLineOpen(bc);
            root0.AddLineOpen(cd);
            root0.AddLineOpen(da);
            db.AddSingePolOpenRoot(root0);
            // One chamfer is configured here. Each node then receives Copy(pfChamfer) rather than
            // pfChamfer itself.
            DataBoardChamfer pfChamfer = new DataBoardChamfer(ChamferingType.arc_un);
            // r is a ToIntGroup of 0 and ToIntSame("R"), so changing R changes the chamfer. n is
            // the fixed value 30, with no parameter behind it.
            pfChamfer.AddPars(ToPar("r", ToIntGroup(0, ToIntSame("R"))));
            pfChamfer.AddPars(ToPar("n", ToIntGroup(30)));
            // After the four coordinate lists come two 0 arguments and then the chamfer. a1 sits
            // at B1/A1, a2 pairs L and B2 with A1, a3 pairs L and B2 with W and A2, and a4 pairs
            // B1 with W and A2.
            DataBoardNode a1 = ToNode(1, ToSS("B1"), ToSS(null), ToSS("A1"), ToSS(null), 0, 0, Copy(pfChamfer));
            DataBoardNode a2 = ToNode(2, ToSS("L"), ToSS("B2"), ToSS("A1"), ToSS(null), 0, 0, Copy(pfChamfer));
            DataBoardNode a3 = ToNode(3, ToSS("L"), ToSS("B2"), ToSS("W"), ToSS("A2"), 0, 0, Copy(pfChamfer));
            DataBoardNode a4 = ToNode(4, ToSS("B1"), ToSS(null), ToSS("W"), ToSS("A2"), 0, 0, Copy(pfChamfer));
            // All four sides are straight, so the node chamfers are the only curved part of this
            // outline.
            DataBoardLineOpen a12 = ToOpenLine(EnumLineType.straight, a1.id, a2.id);
            DataBoardLineOpen a23 = ToOpenLine(EnumLineType.straight, a2.id, a3.id);
            DataBoardLineOpen a34 = ToOpenLine(EnumLineType.straight, a3.id, a4.id);
            DataBoardLineOpen a41 = ToOpenLine(EnumLineType.straight, a4.id, a1.id);
            // Same e_fill with 5, 5 as TestBuildDataBoard79.
            DataBoardAreaSingleOpen s121 = new DataBoardAreaSingleOpen(ToFill(CustomBoradAreaFillType.e_fill,5,5));
            s121.AddNode(a1);
            s121.AddNode(a2);
            s121.AddNode(a3);
            s121.AddNode(a4);
            s121.AddLineOpen(a12);
            s121.AddLineOpen(a23);
            s121.AddLineOpen(a34);
            s121.AddLineOpen(a41);
            db.AddSinglePolOpen(s121);

            //json保存
            Save("测试模板/80_模板/", "80_模板", db);
            // Returns the same db instance that was just handed to Save.
            return db;
        }
    }
}
