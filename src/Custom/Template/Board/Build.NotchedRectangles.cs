/*
 * Builds five sample board definitions, one per static method, that each return a populated
 * DataBoard. Every method follows the same sequence: it creates a board, sets its thickness, and
 * registers named float parameters. It then builds nodes whose position slots name those
 * parameters, joins consecutive nodes with straight open lines into a closed loop, and puts the
 * nodes and lines into one filled single root attached to the board, which is then saved and
 * returned. Nodes must exist before the lines, because each line is built from the ids of its two
 * end nodes. The first two samples also attach a corner chamfer to each node.
 */
using UnityEngine;
using Custom.Data;
using Custom.Data.Board;
using Data;
using Data.Common;

namespace Custom.Template.Board
{
    public static partial class Build
    {

        #region 0�������

        /// <summary>
        /// Four-node outline where every corner carries an arc chamfer; each chamfer's "r" value
        /// refers to its own parameter R1 to R4, so the four corner radii can be changed
        /// independently.
        /// </summary>
        static DataBoard TestBuildDataBoard6()
        {
            DataBoard db = new DataBoard();

            // DEFAULT_THICKNESS_MM is the shared constant of the partial class, so every sample
            // here gets the same thickness.
            db.SetThicknessMM(DEFAULT_THICKNESS_MM);

            // The later ToSS and ToIntSame calls refer to these parameters by the same strings, so
            // renaming a parameter here means renaming it there as well.
            db.AddPars(ToPar("L", 1000f));
            db.AddPars(ToPar("W", 1000f));
            db.AddPars(ToPar("R1", 100f));
            db.AddPars(ToPar("R2", 100f));
            db.AddPars(ToPar("R3", 100f));
            db.AddPars(ToPar("R4", 100f));

            // Each chamfer gets an "r" group holding 0 and a reference to one radius parameter,
            // plus an "n" group holding the fixed value 30; the pattern repeats for corners 2 to 4
            // with R2 to R4.
            DataBoardChamfer db_chamfer_1 = new DataBoardChamfer(ChamferingType.arc);
            db_chamfer_1.AddPars(ToPar("r", ToIntGroup(0, ToIntSame("R1"))));
            db_chamfer_1.AddPars(ToPar("n", ToIntGroup(30)));

            DataBoardChamfer db_chamfer_2 = new DataBoardChamfer(ChamferingType.arc);
            db_chamfer_2.AddPars(ToPar("r", ToIntGroup(0, ToIntSame("R2"))));
            db_chamfer_2.AddPars(ToPar("n", ToIntGroup(30)));

            DataBoardChamfer db_chamfer_3 = new DataBoardChamfer(ChamferingType.arc);
            db_chamfer_3.AddPars(ToPar("r", ToIntGroup(0, ToIntSame("R3"))));
            db_chamfer_3.AddPars(ToPar("n", ToIntGroup(30)));

            DataBoardChamfer db_chamfer_4 = new DataBoardChamfer(ChamferingType.arc);
            db_chamfer_4.AddPars(ToPar("r", ToIntGroup(0, ToIntSame("R4"))));
            db_chamfer_4.AddPars(ToPar("n", ToIntGroup(30)));

            // Node 1 leaves all four name slots null and passes zeros for the two numeric
            // arguments, and it receives Copy of its chamfer rather than the chamfer variable
            // itself. The other corners fill the first slot with L and the third with W in the
            // combinations (none, none), (none, W), (L, W), (L, none) for nodes 1 to 4.
            DataBoardNode db_node_1 = ToNode(1,
                   null,
                   null,
                   null,
                   null,
                   0,
                   0,
                   Copy(db_chamfer_1));

            DataBoardNode db_node_2 = ToNode(2,
                null,
                null,
                ToSS("W"),
                null,
                0,
                0,
                Copy(db_chamfer_2));

            DataBoardNode db_node_3 = ToNode(3,
                ToSS("L"),
                null,
                ToSS("W"),
                null,
                0,
                0,
                Copy(db_chamfer_3));

            DataBoardNode db_node_4 = ToNode(4,
                ToSS("L"),
                null,
                null,
                null,
                0,
                0,
                Copy(db_chamfer_4));

            // The lines run 1→2, 2→3, 3→4 and 4→1. The last one returns to node 1, which closes
            // the loop, so dropping or reordering a line leaves the outline open or crossed.
            DataBoardLineOpen db_lineo_1 = ToOpenLine(EnumLineType.straight,
                 db_node_1.id,
                 db_node_2.id);

            DataBoardLineOpen db_lineo_2 = ToOpenLine(EnumLineType.straight,
               db_node_2.id,
               db_node_3.id);

            DataBoardLineOpen db_lineo_3 = ToOpenLine(EnumLineType.straight,
              db_node_3.id,
              db_node_4.id);

            DataBoardLineOpen db_lineo_4 = ToOpenLine(EnumLineType.straight,
             db_node_4.id,
             db_node_1.id);

            // The root is created with an e_fill fill and two zero arguments; the same fill is
            // used by every sample in this file.
            DataBoardAreaSingleRoot db_root = new DataBoardAreaSingleRoot(
                ToFill(CustomBoradAreaFillType.e_fill, 0, 0)
                );
            // Nodes and lines are added in their loop order, in one call each.
            db_root.AddNode(db_node_1, db_node_2, db_node_3, db_node_4);
            db_root.AddLineOpen(db_lineo_1, db_lineo_2, db_lineo_3, db_lineo_4);

            // Without this call the root and everything added to it would not be part of the board
            // that is saved and returned.
            db.AddSingePolOpenRoot(db_root);



            // Saves the finished board under a folder path and file name and then returns the same
            // instance, so the caller gets exactly what was saved.
            Save("����ģ��/6_��Բ�Ǿ���/", "6_��Բ�Ǿ���", db);
            return db;
        }


        /// <summary>
        /// Same four-corner outline and node slots as the arc sample, but each corner carries an
        /// orthogonal chamfer described by two lengths instead of a radius.
        /// </summary>
        static DataBoard TestBuildDataBoard7()
        {
            DataBoard db = new DataBoard();

            db.SetThicknessMM(DEFAULT_THICKNESS_MM);

            // Each corner n has its own pair PLn and NLn, all starting at 100, giving eight
            // independent chamfer lengths.
            db.AddPars(ToPar("L", 1000f));
            db.AddPars(ToPar("W", 1000f));
            db.AddPars(ToPar("PL1", 100f));
            db.AddPars(ToPar("NL1", 100f));
            db.AddPars(ToPar("PL2", 100f));
            db.AddPars(ToPar("NL2", 100f));
            db.AddPars(ToPar("PL3", 100f));
            db.AddPars(ToPar("NL3", 100f));
            db.AddPars(ToPar("PL4", 100f));
            db.AddPars(ToPar("NL4", 100f));

            // The orthogonal chamfer takes a "pl" group and an "nl" group. Each holds 0 and a
            // reference to the matching corner parameter, and there is no "n" entry as in the arc
            // case.
            DataBoardChamfer db_chamfer_1 = new DataBoardChamfer(ChamferingType.orthogonal);
            db_chamfer_1.AddPars(ToPar("pl", ToIntGroup(0, ToIntSame("PL1"))));
            db_chamfer_1.AddPars(ToPar("nl", ToIntGroup(0, ToIntSame("NL1"))));

            DataBoardChamfer db_chamfer_2 = new DataBoardChamfer(ChamferingType.orthogonal);
            db_chamfer_2.AddPars(ToPar("pl", ToIntGroup(0, ToIntSame("PL2"))));
            db_chamfer_2.AddPars(ToPar("nl", ToIntGroup(0, ToIntSame("NL2"))));

            DataBoardChamfer db_chamfer_3 = new DataBoardChamfer(ChamferingType.orthogonal);
            db_chamfer_3.AddPars(ToPar("pl", ToIntGroup(0, ToIntSame("PL3"))));
            db_chamfer_3.AddPars(ToPar("nl", ToIntGroup(0, ToIntSame("NL3"))));

            DataBoardChamfer db_chamfer_4 = new DataBoardChamfer(ChamferingType.orthogonal);
            db_chamfer_4.AddPars(ToPar("pl", ToIntGroup(0, ToIntSame("PL4"))));
            db_chamfer_4.AddPars(ToPar("nl", ToIntGroup(0, ToIntSame("NL4"))));

            // Corner nodes use the same slot pattern as the arc sample: node 1 has no names, node
            // 2 has W in the third slot, node 3 has L and W, and node 4 has L.
            DataBoardNode db_node_1 = ToNode(1,
                   null,
                   null,
                   null,
                   null,
                   0,
                   0,
                   Copy(db_chamfer_1));

            DataBoardNode db_node_2 = ToNode(2,
                null,
                null,
                ToSS("W"),
                null,
                0,
                0,
                Copy(db_chamfer_2));

            DataBoardNode db_node_3 = ToNode(3,
                ToSS("L"),
                null,
                ToSS("W"),
                null,
                0,
                0,
                Copy(db_chamfer_3));

            DataBoardNode db_node_4 = ToNode(4,
                ToSS("L"),
                null,
                null,
                null,
                0,
                0,
                Copy(db_chamfer_4));

            // The chain 1→2→3→4→1 closes the outline; the chamfers ride on the nodes, not on these
            // lines.
            DataBoardLineOpen db_lineo_1 = ToOpenLine(EnumLineType.straight,
                 db_node_1.id,
                 db_node_2.id);

            DataBoardLineOpen db_lineo_2 = ToOpenLine(EnumLineType.straight,
               db_node_2.id,
               db_node_3.id);

            DataBoardLineOpen db_lineo_3 = ToOpenLine(EnumLineType.straight,
              db_node_3.id,
              db_node_4.id);

            DataBoardLineOpen db_lineo_4 = ToOpenLine(EnumLineType.straight,
             db_node_4.id,
             db_node_1.id);

            DataBoardAreaSingleRoot db_root = new DataBoardAreaSingleRoot(
                ToFill(CustomBoradAreaFillType.e_fill, 0, 0)
                );
            db_root.AddNode(db_node_1, db_node_2, db_node_3, db_node_4);
            db_root.AddLineOpen(db_lineo_1, db_lineo_2, db_lineo_3, db_lineo_4);

            db.AddSingePolOpenRoot(db_root);

            // Saved under its own folder and file name, then returned unchanged.
            Save("����ģ��/7_��ֱ�Ǿ���/", "7_��ֱ�Ǿ���", db);
            return db;
        }


        /// <summary>
        /// Twenty-node outline without chamfers (the short ToNode overload) in which each side of
        /// the L by W board carries one notch. The notch is described by the parameter triple An,
        /// Bn and Cn for side n.
        /// </summary>
        static DataBoard TestBuildDataBoard8()
        {
            DataBoard db = new DataBoard();

            db.SetThicknessMM(DEFAULT_THICKNESS_MM);

            // A1 starts at 200 while A2 to A4 start at 100, and each C starts at 200, so the first
            // notch sits at a different offset from the other three.
            db.AddPars(ToPar("L", 1000f));
            db.AddPars(ToPar("W", 1000f));
            db.AddPars(ToPar("A1", 200f));
            db.AddPars(ToPar("B1", 100f));
            db.AddPars(ToPar("C1", 200f));
            db.AddPars(ToPar("A2", 100f));
            db.AddPars(ToPar("B2", 100f));
            db.AddPars(ToPar("C2", 200f));
            db.AddPars(ToPar("A3", 100f));
            db.AddPars(ToPar("B3", 100f));
            db.AddPars(ToPar("C3", 200f));
            db.AddPars(ToPar("A4", 100f));
            db.AddPars(ToPar("B4", 100f));
            db.AddPars(ToPar("C4", 200f));



            // Node 1 passes bare null for its slots, while every later node wraps null in
            // ToSS(null).
            DataBoardNode db_node_1 = ToNode(1,
                   null,
                   null,
                   null,
                   null);

            // Nodes 2 to 5 form the first notch: the first slot goes A1, A1, then A1 with C1, then
            // A1 with C1, while the third slot gains B1 only on nodes 3 and 4. With the defaults,
            // node 4 names A1 = 200 and C1 = 200 in the first slot and B1 = 100 in the third.
            DataBoardNode db_node_2 = ToNode(2,
                ToSS("A1"),
                ToSS(null),
                ToSS(null),
                ToSS(null));

            DataBoardNode db_node_3 = ToNode(3,
                ToSS("A1"),
                ToSS(null),
                ToSS("B1"),
                ToSS(null));

            DataBoardNode db_node_4 = ToNode(4,
                ToSS("A1", "C1"),
                ToSS(null),
                ToSS("B1"),
                ToSS(null));

            DataBoardNode db_node_5 = ToNode(5,
                ToSS("A1", "C1"),
                ToSS(null),
                ToSS(null),
                ToSS(null));

            // Nodes 6 to 10 keep L in the first slot and form the second notch. The third slot
            // names A2, then A2 with C2, and B2 appears in the second slot, beside L, only on
            // nodes 8 and 9.
            DataBoardNode db_node_6 = ToNode(6,
                ToSS("L"),
                ToSS(null),
                ToSS(null),
                ToSS(null));

            DataBoardNode db_node_7 = ToNode(7,
                ToSS("L"),
                ToSS(null),
                ToSS("A2"),
                ToSS(null));

            DataBoardNode db_node_8 = ToNode(8,
                ToSS("L"),
                ToSS("B2"),
                ToSS("A2"),
                ToSS(null));

            DataBoardNode db_node_9 = ToNode(9,
                ToSS("L"),
                ToSS("B2"),
                ToSS("A2", "C2"),
                ToSS(null));

            DataBoardNode db_node_10 = ToNode(10,
                ToSS("L"),
                ToSS(null),
                ToSS("A2", "C2"),
                ToSS(null));

            // Nodes 11 to 15 keep W in the third slot and walk the first slot from A3 with C3 back
            // to A3. B3 sits in the fourth slot, beside W, only on nodes 13 and 14, mirroring how
            // B2 sits beside L.
            DataBoardNode db_node_11 = ToNode(11,
                ToSS("L"),
                ToSS(null),
                ToSS("W"),
                ToSS(null));

            DataBoardNode db_node_12 = ToNode(12,
                ToSS("A3", "C3"),
                ToSS(null),
                ToSS("W"),
                ToSS(null));

            DataBoardNode db_node_13 = ToNode(13,
                ToSS("A3", "C3"),
                ToSS(null),
                ToSS("W"),
                ToSS("B3"));

            DataBoardNode db_node_14 = ToNode(14,
                ToSS("A3"),
                ToSS(null),
                ToSS("W"),
                ToSS("B3"));

            DataBoardNode db_node_15 = ToNode(15,
                ToSS("A3"),
                ToSS(null),
                ToSS("W"),
                ToSS(null));

            // Nodes 16 to 20 form the last notch. The third slot goes W, then A4 with C4, then A4,
            // and B4 appears in the first slot only on nodes 18 and 19.
            DataBoardNode db_node_16 = ToNode(16,
                ToSS(null),
                ToSS(null),
                ToSS("W"),
                ToSS(null));

            DataBoardNode db_node_17 = ToNode(17,
                ToSS(null),
                ToSS(null),
                ToSS("A4", "C4"),
                ToSS(null));

            DataBoardNode db_node_18 = ToNode(18,
                ToSS("B4"),
                ToSS(null),
                ToSS("A4", "C4"),
                ToSS(null));

            DataBoardNode db_node_19 = ToNode(19,
                ToSS("B4"),
                ToSS(null),
                ToSS("A4"),
                ToSS(null));

            DataBoardNode db_node_20 = ToNode(20,
                ToSS(null),
                ToSS(null),
                ToSS("A4"),
                ToSS(null));

            DataBoardLineOpen db_lineo_1 = ToOpenLine(EnumLineType.straight, db_node_1.id, db_node_2.id);
            DataBoardLineOpen db_lineo_2 = ToOpenLine(EnumLineType.straight, db_node_2.id, db_node_3.id);
            DataBoardLineOpen db_lineo_3 = ToOpenLine(EnumLineType.straight, db_node_3.id, db_node_4.id);
            DataBoardLineOpen db_lineo_4 = ToOpenLine(EnumLineType.straight, db_node_4.id, db_node_5.id);
            DataBoardLineOpen db_lineo_5 = ToOpenLine(EnumLineType.straight, db_node_5.id, db_node_6.id);
            DataBoardLineOpen db_lineo_6 = ToOpenLine(EnumLineType.straight, db_node_6.id, db_node_7.id);
            DataBoardLineOpen db_lineo_7 = ToOpenLine(EnumLineType.straight, db_node_7.id, db_node_8.id);
            DataBoardLineOpen db_lineo_8 = ToOpenLine(EnumLineType.straight, db_node_8.id, db_node_9.id);
            DataBoardLineOpen db_lineo_9 = ToOpenLine(EnumLineType.straight, db_node_9.id, db_node_10.id);
            DataBoardLineOpen db_lineo_10 = ToOpenLine(EnumLineType.straight, db_node_10.id, db_node_11.id);
            DataBoardLineOpen db_lineo_11 = ToOpenLine(EnumLineType.straight, db_node_11.id, db_node_12.id);
            DataBoardLineOpen db_lineo_12 = ToOpenLine(EnumLineType.straight, db_node_12.id, db_node_13.id);
            DataBoardLineOpen db_lineo_13 = ToOpenLine(EnumLineType.straight, db_node_13.id, db_node_14.id);
            DataBoardLineOpen db_lineo_14 = ToOpenLine(EnumLineType.straight, db_node_14.id, db_node_15.id);
            DataBoardLineOpen db_lineo_15 = ToOpenLine(EnumLineType.straight, db_node_15.id, db_node_16.id);
            DataBoardLineOpen db_lineo_16 = ToOpenLine(EnumLineType.straight, db_node_16.id, db_node_17.id);
            DataBoardLineOpen db_lineo_17 = ToOpenLine(EnumLineType.straight, db_node_17.id, db_node_18.id);
            DataBoardLineOpen db_lineo_18 = ToOpenLine(EnumLineType.straight, db_node_18.id, db_node_19.id);
            DataBoardLineOpen db_lineo_19 = ToOpenLine(EnumLineType.straight, db_node_19.id, db_node_20.id);
            DataBoardLineOpen db_lineo_20 = ToOpenLine(EnumLineType.straight, db_node_20.id, db_node_1.id);


            DataBoardAreaSingleRoot db_root = new DataBoardAreaSingleRoot(
                ToFill(CustomBoradAreaFillType.e_fill, 0, 0)
                );
            // Node order here matches the line chain; all twenty nodes and twenty lines go into
            // the one root.
            db_root.AddNode(db_node_1, db_node_2, db_node_3, db_node_4, db_node_5, db_node_6, db_node_7, db_node_8, db_node_9, db_node_10, db_node_11, db_node_12, db_node_13, db_node_14, db_node_15, db_node_16, db_node_17, db_node_18, db_node_19, db_node_20);
            db_root.AddLineOpen(db_lineo_1, db_lineo_2, db_lineo_3, db_lineo_4, db_lineo_5, db_lineo_6, db_lineo_7, db_lineo_8, db_lineo_9, db_lineo_10, db_lineo_11, db_lineo_12, db_lineo_13, db_lineo_14, db_lineo_15, db_lineo_16, db_lineo_17, db_lineo_18, db_lineo_19, db_lineo_20);

            db.AddSingePolOpenRoot(db_root);

            // Saved under its own folder and file name, then returned unchanged.
            Save("����ģ��/8_�а��۾���/", "8_�а��۾���", db);
            return db;
        }


        /// <summary>
        /// Eight-node outline made of the four plain corners plus a four-node feature between node
        /// 4 and node 1. That feature is controlled by A1, B1 and C1.
        /// </summary>
        static DataBoard TestBuildDataBoard9()
        {
            DataBoard db = new DataBoard();

            db.SetThicknessMM(DEFAULT_THICKNESS_MM);

            // A1 and C1 start at 150 and B1 at 100, while the board stays 1000 by 1000.
            db.AddPars(ToPar("L", 1000f));
            db.AddPars(ToPar("W", 1000f));
            db.AddPars(ToPar("A1", 150f));
            db.AddPars(ToPar("B1", 100f));
            db.AddPars(ToPar("C1", 150f));

            // Nodes 1 to 4 are the plain corners, using the same (none or L) by (none or W) slot
            // pattern as the four-node samples.
            DataBoardNode db_node_1 = ToNode(1,
                   ToSS(null),
                   ToSS(null),
                   ToSS(null),
                   ToSS(null));

            DataBoardNode db_node_2 = ToNode(2,
                ToSS("L"),
                ToSS(null),
                ToSS(null),
                ToSS(null));

            DataBoardNode db_node_3 = ToNode(3,
                ToSS("L"),
                ToSS(null),
                ToSS("W"),
                ToSS(null));

            DataBoardNode db_node_4 = ToNode(4,
                ToSS(null),
                ToSS(null),
                ToSS("W"),
                ToSS(null));

            // Nodes 5 to 8 all keep W in the third slot. The fourth slot names A1 on nodes 5 and 6
            // and A1 with C1 on nodes 7 and 8, while B1 appears in the first slot only on nodes 6
            // and 7. So the chain leaves W's side at A1, goes to depth B1, moves by C1 and comes
            // back.
            DataBoardNode db_node_5 = ToNode(5,
                ToSS(null),
                ToSS(null),
                ToSS("W"),
                ToSS("A1"));

            DataBoardNode db_node_6 = ToNode(6,
                ToSS("B1"),
                ToSS(null),
                ToSS("W"),
                ToSS("A1"));

            DataBoardNode db_node_7 = ToNode(7,
                ToSS("B1"),
                ToSS(null),
                ToSS("W"),
                ToSS("A1", "C1"));

            DataBoardNode db_node_8 = ToNode(8,
                ToSS(null),
                ToSS(null),
                ToSS("W"),
                ToSS("A1", "C1"));

            DataBoardLineOpen db_lineo_1 = ToOpenLine(EnumLineType.straight, db_node_1.id, db_node_2.id);
            DataBoardLineOpen db_lineo_2 = ToOpenLine(EnumLineType.straight, db_node_2.id, db_node_3.id);
            DataBoardLineOpen db_lineo_3 = ToOpenLine(EnumLineType.straight, db_node_3.id, db_node_4.id);
            DataBoardLineOpen db_lineo_4 = ToOpenLine(EnumLineType.straight, db_node_4.id, db_node_5.id);
            DataBoardLineOpen db_lineo_5 = ToOpenLine(EnumLineType.straight, db_node_5.id, db_node_6.id);
            DataBoardLineOpen db_lineo_6 = ToOpenLine(EnumLineType.straight, db_node_6.id, db_node_7.id);
            DataBoardLineOpen db_lineo_7 = ToOpenLine(EnumLineType.straight, db_node_7.id, db_node_8.id);
            DataBoardLineOpen db_lineo_8 = ToOpenLine(EnumLineType.straight, db_node_8.id, db_node_1.id);

            DataBoardAreaSingleRoot db_root = new DataBoardAreaSingleRoot(
                ToFill(CustomBoradAreaFillType.e_fill, 0, 0)
                );
            db_root.AddNode(db_node_1, db_node_2, db_node_3, db_node_4, db_node_5, db_node_6, db_node_7, db_node_8);
            db_root.AddLineOpen(db_lineo_1, db_lineo_2, db_lineo_3, db_lineo_4, db_lineo_5, db_lineo_6, db_lineo_7, db_lineo_8);

            db.AddSingePolOpenRoot(db_root);
            // Saved under its own folder and file name, then returned unchanged.
            Save("����ģ��/9_ģ��/", "9_ģ��", db);
            return db;
        }



        /// <summary>
        /// Eight-node outline like the previous sample, but with only parameters A and B, and with
        /// the feature nodes built differently after node 6.
        /// </summary>
        static DataBoard TestBuildDataBoard10()
        {
            DataBoard db = new DataBoard();

            db.SetThicknessMM(DEFAULT_THICKNESS_MM);

            db.AddPars(ToPar("L", 1000f));
            db.AddPars(ToPar("W", 1000f));
            db.AddPars(ToPar("A", 150f));
            db.AddPars(ToPar("B", 100f));

            // Nodes 1 to 4 are the plain corners in the same slot pattern as the other samples.
            DataBoardNode db_node_1 = ToNode(1,
                   ToSS(null),
                   ToSS(null),
                   ToSS(null),
                   ToSS(null));

            DataBoardNode db_node_2 = ToNode(2,
                ToSS("L"),
                ToSS(null),
                ToSS(null),
                ToSS(null));

            DataBoardNode db_node_3 = ToNode(3,
                ToSS("L"),
                ToSS(null),
                ToSS("W"),
                ToSS(null));

            DataBoardNode db_node_4 = ToNode(4,
                ToSS(null),
                ToSS(null),
                ToSS("W"),
                ToSS(null));

            // Nodes 5 and 6 name W in the third slot and A in the fourth, with B in the first slot
            // on node 6. Nodes 7 and 8 then drop W and the fourth slot and name A alone in the
            // third slot, so A is used in both slot positions within one feature.
            DataBoardNode db_node_5 = ToNode(5,
                ToSS(null),
                ToSS(null),
                ToSS("W"),
                ToSS("A"));

            DataBoardNode db_node_6 = ToNode(6,
                ToSS("B"),
                ToSS(null),
                ToSS("W"),
                ToSS("A"));

            DataBoardNode db_node_7 = ToNode(7,
                ToSS("B"),
                ToSS(null),
                ToSS("A"),
                ToSS(null));

            DataBoardNode db_node_8 = ToNode(8,
                ToSS(null),
                ToSS(null),
                ToSS("A"),
                ToSS(null));

            DataBoardLineOpen db_lineo_1 = ToOpenLine(EnumLineType.straight, db_node_1.id, db_node_2.id);
            DataBoardLineOpen db_lineo_2 = ToOpenLine(EnumLineType.straight, db_node_2.id, db_node_3.id);
            DataBoardLineOpen db_lineo_3 = ToOpenLine(EnumLineType.straight, db_node_3.id, db_node_4.id);
            DataBoardLineOpen db_lineo_4 = ToOpenLine(EnumLineType.straight, db_node_4.id, db_node_5.id);
            DataBoardLineOpen db_lineo_5 = ToOpenLine(EnumLineType.straight, db_node_5.id, db_node_6.id);
            DataBoardLineOpen db_lineo_6 = ToOpenLine(EnumLineType.straight, db_node_6.id, db_node_7.id);
            DataBoardLineOpen db_lineo_7 = ToOpenLine(EnumLineType.straight, db_node_7.id, db_node_8.id);
            DataBoardLineOpen db_lineo_8 = ToOpenLine(EnumLineType.straight, db_node_8.id, db_node_1.id);

            DataBoardAreaSingleRoot db_root = new DataBoardAreaSingleRoot(
                ToFill(CustomBoradAreaFillType.e_fill, 0, 0)
                );
            db_root.AddNode(db_node_1, db_node_2, db_node_3, db_node_4, db_node_5, db_node_6, db_node_7, db_node_8);
            db_root.AddLineOpen(db_lineo_1, db_lineo_2, db_lineo_3, db_lineo_4, db_lineo_5, db_lineo_6, db_lineo_7, db_lineo_8);

            db.AddSingePolOpenRoot(db_root);

            // Saved under its own folder and file name, then returned unchanged.
            Save("����ģ��/10_ģ��/", "10_ģ��", db);
            return db;
        }


        #endregion 0�������
    }
}
