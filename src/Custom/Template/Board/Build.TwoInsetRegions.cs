/*
 * Two hard-coded board templates are built here, 83 and 84. Each one makes a DataBoard, sets its
 * thickness, and registers named parameters. It then adds a four-node root outline and two inner
 * areas made of nodes and lines, saves the board and returns it. Nodes are placed through the
 * parameter names, and each inner area's lower edge uses names from the areas before it. The
 * second inner area in each board has one arc edge with an extra node attached.
 */
using Custom.Data;
using Custom.Data.Board;
using UnityEngine;
using Data.Common;

namespace Custom.Template.Board
{
    public static partial class Build
    {
        /// <summary>
        /// Both inner areas share the parameter names B1 and B2, so they line up on those sides.
        /// Area1 ends at A1 and A3, and area2 starts at A1, A3 and A4.
        /// </summary>
        private static DataBoard TestBuildDataBoard83()
        {
            var db=new DataBoard();
            // Every name used later by ToSS, ToIntAdd, ToIntSub or ToIntChu is registered below,
            // so changing a referenced name means adding it here as well.
            db.SetThicknessMM(DEFAULT_THICKNESS_MM);
            db.AddPars(ToPar("L", 1000));
            db.AddPars(ToPar("W", 1000));
            db.AddPars(ToPar("A1", 100));
            db.AddPars(ToPar("A2", 100));
            db.AddPars(ToPar("A3", 400));
            db.AddPars(ToPar("A4", 100));
            db.AddPars(ToPar("A5", 100));
            db.AddPars(ToPar("B1", 100));
            db.AddPars(ToPar("B2", 100));

            // Corner nodes take only the names W and L, and node 1 takes none. Each id from 1 to 4
            // appears once inside this area.
            var a0 = ToNode(1);
            var a1 = ToNode(2, null, null, ToSS("W"));
            var a2 = ToNode(3,ToSS("L"),null ,ToSS("W") );
            var a3 = ToNode(4,ToSS("L") );
            // Lines join nodes by id in loop order, and the last one returns to a0, so the outline
            // is closed.
            var aa0 = ToOpenLine(EnumLineType.straight, a0.id, a1.id);
            var aa1 = ToOpenLine(EnumLineType.straight, a1.id, a2.id);
            var aa2 = ToOpenLine(EnumLineType.straight, a2.id, a3.id);
            var aa3 = ToOpenLine(EnumLineType.straight, a3.id, a0.id);

            // The root area is built with a fill that has no extra numbers and is added through
            // the root-specific call, before any other area.
            var area0=new DataBoardAreaSingleRoot(ToFill(CustomBoradAreaFillType.e_fill));
            area0.AddNode(a0,a1,a2,a3);
            area0.AddLineOpen(aa0,aa1,aa2,aa3);
            db.AddSingePolOpenRoot(area0);
             
            // Node ids start again at 1 in each area, and every line below uses only nodes created
            // for the same area.
            var b0 = ToNode(1, ToSS("B1"),ToSS(null), ToSS("A1"), ToSS(null));
            var b1 = ToNode(2, ToSS("L"), ToSS("B2") , ToSS("A1"), ToSS(null));
            var b2 = ToNode(3,ToSS("L"),ToSS("B2"),ToSS("A1","A3"), ToSS(null) );
            var b3 = ToNode(4,ToSS("B1"),ToSS(null),ToSS("A1","A3"), ToSS(null) );
            var bb0 = ToOpenLine(EnumLineType.straight, b0.id, b1.id);
            var bb1 = ToOpenLine(EnumLineType.straight, b1.id, b2.id);
            var bb2 = ToOpenLine(EnumLineType.straight, b2.id, b3.id);
            var bb3 = ToOpenLine(EnumLineType.straight, b3.id, b0.id);

            // The inner areas pass two extra fill values of 5, written as ints here and as floats
            // for area2.
            var area1=new DataBoardAreaSingleOpen(ToFill(CustomBoradAreaFillType.e_fill,5,5));
            area1.AddNode(b0,b1,b2,b3);
            area1.AddLineOpen(bb0,bb1,bb2,bb3);
            db.AddSinglePolOpen(area1);
            // Area2 starts at the same A1 and A3 names that end area1, then adds A4. Its far edge
            // is set through W together with A2 and A5.
            var c0 = ToNode(1, ToSS("B1"),ToSS(null), ToSS("A1","A3","A4"), ToSS(null));
            var c1 = ToNode(2, ToSS("L"), ToSS("B2") , ToSS("A1","A3","A4"), ToSS(null));
            var c2 = ToNode(3,ToSS("L"),ToSS("B2"),ToSS("W"),  ToSS("A2","A5") );
            var c3= ToNode(4,ToSS("B1"),ToSS(null),ToSS("W"), ToSS("A2","A5") );
            var cc0 = ToOpenLine(EnumLineType.straight, c0.id, c1.id);
            var cc1 = ToOpenLine(EnumLineType.straight, c1.id, c2.id);

            // Only this edge, from c2 to c3, is an arc. Its extra node gets one expression group
            // built from L, B1 and B2, and a second built from W and A2.
            var cc2 = ToOpenLine(EnumLineType.lineopen_arc, c2.id, c3.id);
            cc2.AddNodeNoChamfer(ToNodeNoChamfer(ToIntGroup(ToIntAdd( "B1", ToIntChu(ToIntSub( "L", "B1", "B2"),2f)))
                ,ToIntGroup(ToIntSub( "W", "A2")) ));

            var cc3 = ToOpenLine(EnumLineType.straight, c3.id, c0.id);

            var area2=new DataBoardAreaSingleOpen(ToFill(CustomBoradAreaFillType.e_fill,5f,5f));
            area2.AddNode(c0,c1,c2,c3);
            area2.AddLineOpen(cc0,cc1,cc2,cc3);
            db.AddSinglePolOpen(area2);
            
            // The board is saved under a path and name tied to template 83, and the same object is
            // returned.
            Save("����ģ��/83_ģ��/", "83_ģ��", db);
            return db;
        }
         
        /// <summary>
        /// This follows template 83, with two more parameters, C1 and C2, and a six-node area2.
        /// </summary>
        private static DataBoard TestBuildDataBoard84()
        {
            var db=new DataBoard();
            db.SetThicknessMM(DEFAULT_THICKNESS_MM);
            db.AddPars(ToPar("L", 1000));
            db.AddPars(ToPar("W", 1000));
            db.AddPars(ToPar("A1", 100));
            db.AddPars(ToPar("A2", 100));
            db.AddPars(ToPar("A3", 400));
            db.AddPars(ToPar("A4", 100));
            db.AddPars(ToPar("A5", 100));
            db.AddPars(ToPar("B1", 100));
            db.AddPars(ToPar("B2", 100));
            // C1 and C2 are used only by area2, on the nodes next to its arc.
            db.AddPars(ToPar("C1", 100));
            db.AddPars(ToPar("C2", 100));

            var a0 = ToNode(1);
            var a1 = ToNode(2, null, null, ToSS("W"));
            var a2 = ToNode(3,ToSS("L"),null ,ToSS("W") );
            var a3 = ToNode(4,ToSS("L") );
            var aa0 = ToOpenLine(EnumLineType.straight, a0.id, a1.id);
            var aa1 = ToOpenLine(EnumLineType.straight, a1.id, a2.id);
            var aa2 = ToOpenLine(EnumLineType.straight, a2.id, a3.id);
            var aa3 = ToOpenLine(EnumLineType.straight, a3.id, a0.id);

            var area0=new DataBoardAreaSingleRoot(ToFill(CustomBoradAreaFillType.e_fill));
            area0.AddNode(a0,a1,a2,a3);
            area0.AddLineOpen(aa0,aa1,aa2,aa3);
            db.AddSingePolOpenRoot(area0);
            
            var b0 = ToNode(1, ToSS("B1"),ToSS(null), ToSS("A1"), ToSS(null));
            var b1 = ToNode(2, ToSS("L"), ToSS("B2") , ToSS("A1"), ToSS(null));
            var b2 = ToNode(3,ToSS("L"),ToSS("B2"),ToSS("A1","A3"), ToSS(null) );
            var b3 = ToNode(4,ToSS("B1"),ToSS(null),ToSS("A1","A3"), ToSS(null) );
            var bb0 = ToOpenLine(EnumLineType.straight, b0.id, b1.id);
            var bb1 = ToOpenLine(EnumLineType.straight, b1.id, b2.id);
            var bb2 = ToOpenLine(EnumLineType.straight, b2.id, b3.id);
            var bb3 = ToOpenLine(EnumLineType.straight, b3.id, b0.id);

            var area1=new DataBoardAreaSingleOpen(ToFill(CustomBoradAreaFillType.e_fill,5,5));
            area1.AddNode(b0,b1,b2,b3);
            area1.AddLineOpen(bb0,bb1,bb2,bb3);
            db.AddSinglePolOpen(area1);

            // c2 and c3 share the L and B2 names, but c3 also adds C2. c4 adds C1 to B1, so the
            // arc from c3 to c4 sits between those offsets.
            var c0 = ToNode(1, ToSS("B1"),ToSS(null), ToSS("A1","A3","A4"), ToSS(null));
            var c1 = ToNode(2, ToSS("L"), ToSS("B2") , ToSS("A1","A3","A4"), ToSS(null));
            var c2 = ToNode(3, ToSS("L"), ToSS("B2") , ToSS("W"), ToSS("A2","A5") );
            var c3 = ToNode(4, ToSS("L"), ToSS("B2","C2"),ToSS("W"),  ToSS("A2","A5") );
            var c4 = ToNode(5,ToSS("B1","C1"),ToSS(null),ToSS("W"), ToSS("A2","A5") );
            var c5 = ToNode(6,ToSS("B1"),ToSS(null),ToSS("W"), ToSS("A2","A5") );
            var cc0 = ToOpenLine(EnumLineType.straight, c0.id, c1.id);
            var cc1 = ToOpenLine(EnumLineType.straight, c1.id, c2.id);
            var cc2 = ToOpenLine(EnumLineType.straight, c2.id, c3.id);

            // The arc node expression now also takes C1 and C2, so it follows the narrower span
            // between c3 and c4.
            var cc3 = ToOpenLine(EnumLineType.lineopen_arc, c3.id, c4.id);
            cc3.AddNodeNoChamfer(ToNodeNoChamfer(ToIntGroup(ToIntAdd( "B1","C1", ToIntChu(ToIntSub( "L", "B1", "B2","C1","C2"),2f)))
                ,ToIntGroup(ToIntSub( "W", "A2") ) ));

            var cc4 = ToOpenLine(EnumLineType.straight, c4.id, c5.id);
            
            var cc5 = ToOpenLine(EnumLineType.straight, c5.id, c0.id);

            var area2=new DataBoardAreaSingleOpen(ToFill(CustomBoradAreaFillType.e_fill,5f,5f));
            // The node and line lists must stay in matching loop order: cc5 returns from c5 to c0.
            area2.AddNode(c0,c1,c2,c3,c4,c5);
            area2.AddLineOpen(cc0,cc1,cc2,cc3,cc4,cc5);
            db.AddSinglePolOpen(area2);
            
            // The board is saved under the template 84 path and name, then returned.
            Save("����ģ��/84_ģ��/", "84_ģ��", db);
            return db;
        }
    }
}
