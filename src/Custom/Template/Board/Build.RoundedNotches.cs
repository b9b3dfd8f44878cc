/*
 * Builds three fixed board templates as parameterised outlines. Each method creates a DataBoard,
 * registers named integer parameters and defines numbered nodes whose two coordinate groups are
 * expressions over those parameters. It then joins the nodes in id order with straight open lines
 * that return to node 1, wraps them in one filled single-root area, saves the board and returns
 * it. Chamfer templates are built before the nodes and attached through Copy, and nodes must exist
 * before the lines because each line is built from two node ids.
 */
using Custom.Data.Board;
using Data.Common;
using UnityEngine;

namespace Custom.Template.Board
{
    /// <summary>
    /// ��ѯ��������
    /// </summary>
    public static partial class Build
    {
        /// <summary>
        /// ����ģ��
        /// </summary>
        private static DataBoard TestBuildDataBoard70()
        {
            // Parameters are added before any node or chamfer refers to them by name, because
            // expressions such as ToIntSame("A1") and ToIntSub("L", "A3") carry only the name.
            // Changing a value here, for example A1 from 100, moves every node built from A1.
            var data = new DataBoard();
            data.SetThicknessMM(DEFAULT_THICKNESS_MM);
            data.AddPars(ToPar("L", 1000));
            data.AddPars(ToPar("W", 1000));
            data.AddPars(ToPar("A1", 100));
            data.AddPars(ToPar("A2", 100));
            data.AddPars(ToPar("A3", 100));
            data.AddPars(ToPar("R", 100));
            // One arc chamfer template: its "r" group holds 0 and a reference to R, and its "n"
            // group holds 30. Because "r" points at R by name, the single parameter R drives both
            // this chamfer and the second group of nodes 3, 4, 7 and 8.
            var chamfer = new DataBoardChamfer(global::Data.Common.ChamferingType.arc);
            chamfer.AddPars(ToPar("r", ToIntGroup(0, ToIntSame("R"))));
            chamfer.AddPars(ToPar("n", ToIntGroup(30)));
            // Consecutive nodes share one of their two groups, so each straight line changes only
            // the other one. Nodes 2 and 3 share A1 in the first group, nodes 3 and 4 share R in
            // the second, and nodes 5 and 6 share an empty second group.
            var node1 = ToNode(1, ToIntGroup(), ToIntGroup(), null);
            var node2 = ToNode(2, ToIntGroup(ToIntSame("A1")), ToIntGroup(), null);
            // Only nodes 3, 4, 7 and 8 take a chamfer, and each receives the result of its own
            // Copy call rather than the chamfer template itself. Every other node passes null.
            var node3 = ToNode(3, ToIntGroup(ToIntSame("A1")), ToIntGroup(ToIntSame("R")), Copy(chamfer));
            // Nodes 4 and 5 use ToIntSub over the same two ToIntChu terms, while nodes 6 and 7 use
            // ToIntAdd over those terms. The two pairs are therefore built from L, A2 and 2f in
            // mirrored form.
            var node4 = ToNode(4, ToIntGroup(ToIntSub(ToIntChu("L", 2f), ToIntChu("A2", 2f))), ToIntGroup(ToIntSame("R")), Copy(chamfer));
            var node5 = ToNode(5, ToIntGroup(ToIntSub(ToIntChu("L", 2f), ToIntChu("A2", 2f))), ToIntGroup(), null);
            var node6 = ToNode(6, ToIntGroup(ToIntAdd(ToIntChu("L", 2f), ToIntChu("A2", 2f))), ToIntGroup(), null);
            var node7 = ToNode(7, ToIntGroup(ToIntAdd(ToIntChu("L", 2f), ToIntChu("A2", 2f))), ToIntGroup(ToIntSame("R")), Copy(chamfer));
            var node8 = ToNode(8, ToIntGroup(ToIntSub("L", "A3")), ToIntGroup(ToIntSame("R")), Copy(chamfer));
            var node9 = ToNode(9, ToIntGroup(ToIntSub("L", "A3")), ToIntGroup(), null);
            var node10 = ToNode(10, ToIntGroup(ToIntSame("L")), ToIntGroup(), null);
            var node11 = ToNode(11, ToIntGroup(ToIntSame("L")), ToIntGroup(ToIntSame("W")), null);
            var node12 = ToNode(12, ToIntGroup(), ToIntGroup(ToIntSame("W")), null);
            // Each line refers to its endpoints by id, so node ids must be unique within the area.
            // The lines run 1 to 2, 2 to 3 and onward in ascending order.
            var line1 = ToOpenLine(EnumLineType.straight, node1.id, node2.id);
            var line2 = ToOpenLine(EnumLineType.straight, node2.id, node3.id);
            var line3 = ToOpenLine(EnumLineType.straight, node3.id, node4.id);
            var line4 = ToOpenLine(EnumLineType.straight, node4.id, node5.id);
            var line5 = ToOpenLine(EnumLineType.straight, node5.id, node6.id);
            var line6 = ToOpenLine(EnumLineType.straight, node6.id, node7.id);
            var line7 = ToOpenLine(EnumLineType.straight, node7.id, node8.id);
            var line8 = ToOpenLine(EnumLineType.straight, node8.id, node9.id);
            var line9 = ToOpenLine(EnumLineType.straight, node9.id, node10.id);
            var line10 = ToOpenLine(EnumLineType.straight, node10.id, node11.id);
            var line11 = ToOpenLine(EnumLineType.straight, node11.id, node12.id);
            // The twelfth line runs from node 12 back to node 1; without it no line would join
            // those two nodes.
            var line12 = ToOpenLine(EnumLineType.straight, node12.id, node1.id);
            // The area takes an e_fill fill and receives all twelve nodes and all twelve lines in
            // the order they were created.
            var area = new DataBoardAreaSingleRoot(ToFill(CustomBoradAreaFillType.e_fill));
            area.AddNode(node1, node2, node3, node4, node5, node6, node7, node8, node9, node10, node11, node12);
            area.AddLineOpen(line1, line2, line3, line4, line5, line6, line7, line8, line9, line10, line11, line12);
            // The populated area is handed to the board as its single open root.
            data.AddSingePolOpenRoot(area);
            // Saves under a folder and file name tagged with the template number 70, then returns
            // the same DataBoard instance.
            Save("����ģ��/70_ģ��/", "70_ģ��", data);
            return data;
        }
        /// <summary>
        /// Ten-node variant with three separate chamfer templates read from R1, R2 and R3. Its B1
        /// parameter fills the second group of nodes 1 and 2, so both chamfered nodes share that
        /// group, and node 1 keeps an empty first group.
        /// </summary>
        private static DataBoard TestBuildDataBoard71()
        {
            var data = new DataBoard();
            data.SetThicknessMM(DEFAULT_THICKNESS_MM);
            data.AddPars(ToPar("L", 1000));
            data.AddPars(ToPar("W", 1000));
            data.AddPars(ToPar("A1", 200));
            data.AddPars(ToPar("A2", 100));
            data.AddPars(ToPar("A3", 100));
            data.AddPars(ToPar("R1", 100));
            data.AddPars(ToPar("R2", 100));
            data.AddPars(ToPar("R3", 100));
            data.AddPars(ToPar("B1", 200));
            // Each chamfer template names a different parameter in its "r" group. R1, R2 and R3
            // can therefore be changed independently, even though all three start at 100 and use
            // the same "n" value of 30.
            var chamfer1 = new DataBoardChamfer(ChamferingType.arc);
            chamfer1.AddPars(ToPar("r", ToIntGroup(0, ToIntSame("R1"))));
            chamfer1.AddPars(ToPar("n", ToIntGroup(30)));
            var chamfer2 = new DataBoardChamfer(ChamferingType.arc);
            chamfer2.AddPars(ToPar("r", ToIntGroup(0, ToIntSame("R2"))));
            chamfer2.AddPars(ToPar("n", ToIntGroup(30)));
            var chamfer3 = new DataBoardChamfer(ChamferingType.arc);
            chamfer3.AddPars(ToPar("r", ToIntGroup(0, ToIntSame("R3"))));
            chamfer3.AddPars(ToPar("n", ToIntGroup(30)));
            // Node 1 takes Copy(chamfer1) and node 2 takes Copy(chamfer2). Nodes 5 and 6 each take
            // their own Copy of chamfer3.
            var node1 = ToNode(1, ToIntGroup(), ToIntGroup(ToIntSame("B1")), Copy(chamfer1));
            var node2 = ToNode(2, ToIntGroup(ToIntSame("A1")), ToIntGroup(ToIntSame("B1")), Copy(chamfer2));
            var node3 = ToNode(3, ToIntGroup(ToIntSame("A1")), ToIntGroup(), null);

            // Node 4's first group is ToIntAdd over A1 and A2, whose values here are 200 and 100.
            // Node 5 repeats this group, so line4 between them changes only the second group.
            var node4 = ToNode(4, ToIntGroup(ToIntAdd("A1","A2")), ToIntGroup(), null);

            // Nodes 5 and 6 share both the R3 second group and the chamfer3 template, so the
            // segment between them has the same second group at both ends.
            var node5 = ToNode(5, ToIntGroup(ToIntAdd("A1","A2")), ToIntGroup(ToIntSame("R3")), Copy(chamfer3));//����ͷ���
            var node6 = ToNode(6, ToIntGroup(ToIntSub("L", "A3")), ToIntGroup(ToIntSame("R3")), Copy(chamfer3));//����ͷ���
            var node7 = ToNode(7, ToIntGroup(ToIntSub("L", "A3")), ToIntGroup(), null);
            var node8 = ToNode(8, ToIntGroup(ToIntSame("L")), ToIntGroup(), null);
            var node9 = ToNode(9, ToIntGroup(ToIntSame("L")), ToIntGroup(ToIntSame("W")), null);
            var node10 = ToNode(10, ToIntGroup(), ToIntGroup(ToIntSame("W")), null);

            var line1 = ToOpenLine(EnumLineType.straight, node1.id, node2.id);
            var line2 = ToOpenLine(EnumLineType.straight, node2.id, node3.id);
            var line3 = ToOpenLine(EnumLineType.straight, node3.id, node4.id);
            var line4 = ToOpenLine(EnumLineType.straight, node4.id, node5.id);
            var line5 = ToOpenLine(EnumLineType.straight, node5.id, node6.id);
            var line6 = ToOpenLine(EnumLineType.straight, node6.id, node7.id);
            var line7 = ToOpenLine(EnumLineType.straight, node7.id, node8.id);
            var line8 = ToOpenLine(EnumLineType.straight, node8.id, node9.id);
            var line9 = ToOpenLine(EnumLineType.straight, node9.id, node10.id);
            // line10 closes the outline by joining node 10 back to node 1.
            var line10 = ToOpenLine(EnumLineType.straight, node10.id, node1.id);

            var area = new DataBoardAreaSingleRoot(ToFill(CustomBoradAreaFillType.e_fill));
            area.AddNode(node1, node2, node3, node4, node5, node6, node7, node8, node9, node10);
            area.AddLineOpen(line1, line2, line3, line4, line5, line6, line7, line8, line9, line10);
            data.AddSingePolOpenRoot(area);
            Save("����ģ��/71_ģ��/", "71_ģ��", data);
            return data;
        }
        /// <summary>
        /// Six-node variant that keeps the B1 group and the two chamfers from R1 and R2 at nodes 1
        /// and 2. It drops the other features of the 71 outline: A2, A3 and R3 are not registered
        /// here, and no node refers to them.
        /// </summary>
        private static DataBoard TestBuildDataBoard72()
        {
            var data = new DataBoard();
            data.SetThicknessMM(DEFAULT_THICKNESS_MM);

            data.AddPars(ToPar("L", 1000));
            data.AddPars(ToPar("W", 1000));
            data.AddPars(ToPar("A1", 200));
            data.AddPars(ToPar("R1", 100));
            data.AddPars(ToPar("R2", 100));
            data.AddPars(ToPar("B1", 200));
            var chamfer1 = new DataBoardChamfer(ChamferingType.arc);
            chamfer1.AddPars(ToPar("r", ToIntGroup(0, ToIntSame("R1"))));
            chamfer1.AddPars(ToPar("n", ToIntGroup(30)));
            var chamfer2 = new DataBoardChamfer(ChamferingType.arc);
            chamfer2.AddPars(ToPar("r", ToIntGroup(0, ToIntSame("R2"))));
            chamfer2.AddPars(ToPar("n", ToIntGroup(30)));
            var node1 = ToNode(1, ToIntGroup(), ToIntGroup(ToIntSame("B1")), Copy(chamfer1));
            var node2 = ToNode(2, ToIntGroup(ToIntSame("A1")), ToIntGroup(ToIntSame("B1")), Copy(chamfer2));
            var node3 = ToNode(3, ToIntGroup(ToIntSame("A1")), ToIntGroup(), null);
            // Nodes 3 and 4 share an empty second group, and nodes 4 and 5 share L. After node 2,
            // the remaining nodes are built from A1, L and W only, with no chamfer.
            var node4 = ToNode(4, ToIntGroup(ToIntSame("L")), ToIntGroup(), null);
            var node5 = ToNode(5, ToIntGroup(ToIntSame("L")), ToIntGroup(ToIntSame("W")), null);
            var node6 = ToNode(6, ToIntGroup(), ToIntGroup(ToIntSame("W")), null);
            var line1 = ToOpenLine(EnumLineType.straight, node1.id, node2.id);
            var line2 = ToOpenLine(EnumLineType.straight, node2.id, node3.id);
            var line3 = ToOpenLine(EnumLineType.straight, node3.id, node4.id);
            var line4 = ToOpenLine(EnumLineType.straight, node4.id, node5.id);
            var line5 = ToOpenLine(EnumLineType.straight, node5.id, node6.id);
            var line6 = ToOpenLine(EnumLineType.straight, node6.id, node1.id);
            var area = new DataBoardAreaSingleRoot(ToFill(CustomBoradAreaFillType.e_fill));
            area.AddNode(node1, node2, node3, node4, node5, node6);
            area.AddLineOpen(line1, line2, line3, line4, line5, line6);
            data.AddSingePolOpenRoot(area);
            // Saved under the 72 folder and name before returning, in the same way as the other
            // two methods.
            Save("����ģ��/72_ģ��/", "72_ģ��", data);
            return data;
        }
    }
}
