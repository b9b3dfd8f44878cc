/*
 * Builds five fixed board templates, numbered 22 to 26, and saves each one before returning it.
 * Every builder follows the same order: create a DataBoard, set its thickness, register named
 * parameters with default values, create nodes whose positions are given by those parameter names,
 * join consecutive nodes with straight open lines ending back at the first node, and add the nodes
 * and lines as one filled single-root area. Templates 22 to 24 also give their first three nodes
 * arc chamfers whose radius refers to R1 or R2.
 */
using Custom.Data.Board;
using Data.Common;

namespace Custom.Template.Board
{
    public static partial class Build
    {
        // ===============================================================
        //  模版 22
        // ===============================================================
        private static DataBoard TestBuildDataBoard22()
        {
            var board = new DataBoard();
            // Thickness comes from the shared DEFAULT_THICKNESS_MM constant, so changing it
            // changes all five templates together.
            board.SetThicknessMM(DEFAULT_THICKNESS_MM);

            // Default values for every parameter name used below. Each name that a node or chamfer
            // in this method refers to appears in this list, so a new reference needs a matching
            // AddPars here.
            board.AddPars(ToPar("L", 1000f));
            board.AddPars(ToPar("W", 1000f));
            board.AddPars(ToPar("A1", 150f));
            board.AddPars(ToPar("B1", 150f));
            board.AddPars(ToPar("C1", 150f));
            board.AddPars(ToPar("D1", 150f));
            board.AddPars(ToPar("B2", 400f));
            board.AddPars(ToPar("R1", 300f));
            board.AddPars(ToPar("R2", 200f));

            // Arc chamfer b takes its radius from parameter R1 through ToIntSame, with n set to
            // 30. Nodes 1 and 2 receive it.
            var b = new DataBoardChamfer(ChamferingType.arc);
            b.AddPars(ToPar("r", ToIntGroup(0f, ToIntSame("R1"))));
            b.AddPars(ToPar("n", ToIntGroup(30f)));

            // Chamfer c repeats the arc setup but reads R2, and only node 3 receives it.
            var c = new DataBoardChamfer(ChamferingType.arc);
            c.AddPars(ToPar("r", ToIntGroup(0f, ToIntSame("R2"))));
            c.AddPars(ToPar("n", ToIntGroup(30f)));

            // Node 1 has all four ToSS slots null plus explicit 0f, 0f, and is both the start and
            // the end of the outline. Each chamfered node is passed Copy(b) or Copy(c) rather than
            // b or c itself.
            var p0a = ToNode(1, ToSS(null), ToSS(null), ToSS(null), ToSS(null), 0f, 0f, Copy(b));
            // Nodes 2 and 3 use the other ToNode form, built from ToIntGroup values. Both take
            // ToIntCheng("R1", 2f) in their first group, and node 3's second group combines W with
            // ToIntCheng("B2", -1f), tying it to the same W and B2 names that node 4 uses.
            var p1a = ToNode(2, ToIntGroup(ToIntCheng("R1", 2f)), ToIntGroup(), Copy(b));
            var p2a = ToNode(3, ToIntGroup(ToIntCheng("R1", 2f)), ToIntGroup(ToIntSame("W"), ToIntCheng("B2", -1f)), Copy(c));
            // From node 4 on, nodes use four ToSS slots. In this template each pair of neighbours
            // shares either the first two slots or the last two, which matches the straight lines
            // that join them.
            var p3a = ToNode(4, ToSS("L"), ToSS(null), ToSS("W"), ToSS("B2"), 0f, 0f);
            // Nodes 5 to 7 pair C1 with L in the first slots and D1 with W in the last. Nodes 8 to
            // 10 use A1 on its own and B1 with W.
            var p33a = ToNode(5, ToSS("L"), ToSS(null), ToSS("W"), ToSS("D1"));
            var p32a = ToNode(6, ToSS("L"), ToSS("C1"), ToSS("W"), ToSS("D1"));
            var p31a = ToNode(7, ToSS("L"), ToSS("C1"), ToSS("W"), ToSS(null));
            var p4a = ToNode(8, ToSS("A1"), ToSS(null), ToSS("W"), ToSS(null));
            var p5a = ToNode(9, ToSS("A1"), ToSS(null), ToSS("W"), ToSS("B1"));
            var p6a = ToNode(10, ToSS(null), ToSS(null), ToSS("W"), ToSS("B1"));

            // Lines go from node to node in id order and are built from each node's id. The last
            // one returns to p0a, so the ten lines close the outline.
            var l0a = ToOpenLine(EnumLineType.straight, p0a.id, p1a.id);
            var l01a = ToOpenLine(EnumLineType.straight, p1a.id, p2a.id);
            var l1a = ToOpenLine(EnumLineType.straight, p2a.id, p3a.id);
            var l10a = ToOpenLine(EnumLineType.straight, p3a.id, p33a.id);
            var l2a = ToOpenLine(EnumLineType.straight, p33a.id, p32a.id);
            var l20a = ToOpenLine(EnumLineType.straight, p32a.id, p31a.id);
            var l3a = ToOpenLine(EnumLineType.straight, p31a.id, p4a.id);
            var l4a = ToOpenLine(EnumLineType.straight, p4a.id, p5a.id);
            var l5a = ToOpenLine(EnumLineType.straight, p5a.id, p6a.id);
            var l50a = ToOpenLine(EnumLineType.straight, p6a.id, p0a.id);

            // One filled area holds the outline. It receives the nodes and the lines in the same
            // order as the path they trace.
            var singlePolA = new DataBoardAreaSingleRoot(ToFill(CustomBoradAreaFillType.e_fill, 0));
            singlePolA.AddNode(p0a, p1a, p2a, p3a, p33a, p32a, p31a, p4a, p5a, p6a);
            singlePolA.AddLineOpen(l0a, l01a, l1a, l10a, l2a, l20a, l3a, l4a, l5a, l50a);

            board.AddSingePolOpenRoot(singlePolA);
            // Save runs before the return, so each call writes the template under its own numbered
            // folder and file name and then hands back the same board object.
            Save("已有模版/22_模版/", "22_模版", board);
            return board;
        }

        // ===============================================================
        //  模版 23
        // ===============================================================
        private static DataBoard TestBuildDataBoard23()
        {
            var board = new DataBoard();
            board.SetThicknessMM(DEFAULT_THICKNESS_MM);

            board.AddPars(ToPar("L", 1000f));
            board.AddPars(ToPar("W", 1000f));
            // Uses the same parameters as template 22 without C1 and D1, and the remaining
            // defaults are identical.
            board.AddPars(ToPar("A1", 150f));
            board.AddPars(ToPar("B1", 150f));
            board.AddPars(ToPar("B2", 400f));
            board.AddPars(ToPar("R1", 300f));
            board.AddPars(ToPar("R2", 200f));

            // The chamfers and the first three nodes repeat template 22 exactly, so the opening of
            // the outline is built the same way.
            var b = new DataBoardChamfer(ChamferingType.arc);
            b.AddPars(ToPar("r", ToIntGroup(0f, ToIntSame("R1"))));
            b.AddPars(ToPar("n", ToIntGroup(30f)));

            var c = new DataBoardChamfer(ChamferingType.arc);
            c.AddPars(ToPar("r", ToIntGroup(0f, ToIntSame("R2"))));
            c.AddPars(ToPar("n", ToIntGroup(30f)));

            var p0a = ToNode(1, ToSS(null), ToSS(null), ToSS(null), ToSS(null), 0f, 0f, Copy(b));
            var p1a = ToNode(2, ToIntGroup(ToIntCheng("R1", 2f)), ToIntGroup(), Copy(b));
            var p2a = ToNode(3, ToIntGroup(ToIntCheng("R1", 2f)), ToIntGroup(ToIntSame("W"), ToIntCheng("B2", -1f)), Copy(c));
            var p3a = ToNode(4, ToSS("L"), ToSS(null), ToSS("W"), ToSS("B2"), 0f, 0f);
            // After node 4, a single step uses A1 and B1 with L in the first slots. Node 8 then
            // drops to null first slots before the line back to node 1, giving eight nodes and
            // eight lines in all.
            var p31a = ToNode(5, ToSS("L"), ToSS(null), ToSS("W"), ToSS("B1"));
            var p4a = ToNode(6, ToSS("L"), ToSS("A1"), ToSS("W"), ToSS("B1"));
            var p5a = ToNode(7, ToSS("L"), ToSS("A1"), ToSS("W"), ToSS(null));
            var p6a = ToNode(8, ToSS(null), ToSS(null), ToSS("W"), ToSS(null));

            var l0a = ToOpenLine(EnumLineType.straight, p0a.id, p1a.id);
            var l01a = ToOpenLine(EnumLineType.straight, p1a.id, p2a.id);
            var l1a = ToOpenLine(EnumLineType.straight, p2a.id, p3a.id);
            var l10a = ToOpenLine(EnumLineType.straight, p3a.id, p31a.id);
            var l2a = ToOpenLine(EnumLineType.straight, p31a.id, p4a.id);
            var l20a = ToOpenLine(EnumLineType.straight, p4a.id, p5a.id);
            var l3a = ToOpenLine(EnumLineType.straight, p5a.id, p6a.id);
            var l4a = ToOpenLine(EnumLineType.straight, p6a.id, p0a.id);

            var singlePolA = new DataBoardAreaSingleRoot(ToFill(CustomBoradAreaFillType.e_fill, 0));
            singlePolA.AddNode(p0a, p1a, p2a, p3a, p31a, p4a, p5a, p6a);
            singlePolA.AddLineOpen(l0a, l01a, l1a, l10a, l2a, l20a, l3a, l4a);

            board.AddSingePolOpenRoot(singlePolA);
            Save("已有模版/23_模版/", "23_模版", board);
            return board;
        }

        // ===============================================================
        //  模版 24
        // ===============================================================
        private static DataBoard TestBuildDataBoard24()
        {
            var board = new DataBoard();
            board.SetThicknessMM(DEFAULT_THICKNESS_MM);

            board.AddPars(ToPar("L", 1000f));
            board.AddPars(ToPar("W", 1000f));
            board.AddPars(ToPar("A1", 150f));
            board.AddPars(ToPar("B1", 150f));
            board.AddPars(ToPar("B2", 400f));
            board.AddPars(ToPar("R1", 300f));
            board.AddPars(ToPar("R2", 200f));

            var b = new DataBoardChamfer(ChamferingType.arc);
            b.AddPars(ToPar("r", ToIntGroup(0f, ToIntSame("R1"))));
            b.AddPars(ToPar("n", ToIntGroup(30f)));

            var c = new DataBoardChamfer(ChamferingType.arc);
            c.AddPars(ToPar("r", ToIntGroup(0f, ToIntSame("R2"))));
            c.AddPars(ToPar("n", ToIntGroup(30f)));

            var p0a = ToNode(1, ToSS(null), ToSS(null), ToSS(null), ToSS(null), 0f, 0f, Copy(b));
            var p1a = ToNode(2, ToIntGroup(ToIntCheng("R1", 2f)), ToIntGroup(), Copy(b));
            var p2a = ToNode(3, ToIntGroup(ToIntCheng("R1", 2f)), ToIntGroup(ToIntSame("W"), ToIntCheng("B2", -1f)), Copy(c));
            var p3a = ToNode(4, ToSS("L"), ToSS(null), ToSS("W"), ToSS("B2"), 0f, 0f);
            // Differs from template 23 only from node 5 on. Here the A1/B1 step uses A1 on its own
            // in the first slot instead of L with A1, and nodes 7 and 8 carry B1 in their last
            // slot.
            var p31a = ToNode(5, ToSS("L"), ToSS(null), ToSS("W"), ToSS(null));
            var p4a = ToNode(6, ToSS("A1"), ToSS(null), ToSS("W"), ToSS(null));
            var p5a = ToNode(7, ToSS("A1"), ToSS(null), ToSS("W"), ToSS("B1"));
            var p6a = ToNode(8, ToSS(null), ToSS(null), ToSS("W"), ToSS("B1"));

            var l0a = ToOpenLine(EnumLineType.straight, p0a.id, p1a.id);
            var l01a = ToOpenLine(EnumLineType.straight, p1a.id, p2a.id);
            var l1a = ToOpenLine(EnumLineType.straight, p2a.id, p3a.id);
            var l10a = ToOpenLine(EnumLineType.straight, p3a.id, p31a.id);
            var l2a = ToOpenLine(EnumLineType.straight, p31a.id, p4a.id);
            var l20a = ToOpenLine(EnumLineType.straight, p4a.id, p5a.id);
            var l3a = ToOpenLine(EnumLineType.straight, p5a.id, p6a.id);
            var l4a = ToOpenLine(EnumLineType.straight, p6a.id, p0a.id);

            var singlePolA = new DataBoardAreaSingleRoot(ToFill(CustomBoradAreaFillType.e_fill, 0));
            singlePolA.AddNode(p0a, p1a, p2a, p3a, p31a, p4a, p5a, p6a);
            singlePolA.AddLineOpen(l0a, l01a, l1a, l10a, l2a, l20a, l3a, l4a);

            board.AddSingePolOpenRoot(singlePolA);
            Save("已有模版/24_模版/", "24_模版", board);
            return board;
        }

        // ===============================================================
        //  模版 25
        // ===============================================================
        private static DataBoard TestBuildDataBoard25()
        {
            var board = new DataBoard();
            board.SetThicknessMM(DEFAULT_THICKNESS_MM);

            board.AddPars(ToPar("L", 1000f));
            board.AddPars(ToPar("W", 1000f));
            // This template has no R parameters and no chamfers. Every node uses the four-slot
            // ToNode form without the two float arguments.
            board.AddPars(ToPar("A1", 150f));
            board.AddPars(ToPar("A2", 350f));
            board.AddPars(ToPar("A3", 200f));
            board.AddPars(ToPar("B1", 200f));
            board.AddPars(ToPar("B2", 400f));
            board.AddPars(ToPar("B3", 400f));

            var p0a = ToNode(1, ToSS(null), ToSS(null), ToSS(null), ToSS(null));
            // Node 2 sets only A2. Node 3 keeps A2 and adds B2 in its third slot.
            var p1a = ToNode(2, ToSS("A2"), ToSS(null), ToSS(null), ToSS(null));
            var p2a = ToNode(3, ToSS("A2"), ToSS(null), ToSS("B2"), ToSS(null));
            // Going from node 3 to node 4 changes both pairs of slots at once, unlike every other
            // step of this outline. Node 4 is the one that uses A3 and B3 together.
            var p3a = ToNode(4, ToSS("L"), ToSS("A3"), ToSS("W"), ToSS("B3"));
            var p31a = ToNode(5, ToSS("L"), ToSS(null), ToSS("W"), ToSS("B3"));
            var p4a = ToNode(6, ToSS("L"), ToSS(null), ToSS("W"), ToSS("B1"));
            var p5a = ToNode(7, ToSS("L"), ToSS("A1"), ToSS("W"), ToSS("B1"));
            var p6a = ToNode(8, ToSS("L"), ToSS("A1"), ToSS("W"), ToSS(null));
            var p7a = ToNode(9, ToSS(null), ToSS(null), ToSS("W"), ToSS(null));

            var l0a = ToOpenLine(EnumLineType.straight, p0a.id, p1a.id);
            var l01a = ToOpenLine(EnumLineType.straight, p1a.id, p2a.id);
            var l1a = ToOpenLine(EnumLineType.straight, p2a.id, p3a.id);
            var l10a = ToOpenLine(EnumLineType.straight, p3a.id, p31a.id);
            var l2a = ToOpenLine(EnumLineType.straight, p31a.id, p4a.id);
            var l20a = ToOpenLine(EnumLineType.straight, p4a.id, p5a.id);
            var l3a = ToOpenLine(EnumLineType.straight, p5a.id, p6a.id);
            var l30a = ToOpenLine(EnumLineType.straight, p6a.id, p7a.id);
            // Node 9 closes back to node 1, giving nine straight lines for nine nodes.
            var l4a = ToOpenLine(EnumLineType.straight, p7a.id, p0a.id);

            var singlePolA = new DataBoardAreaSingleRoot(ToFill(CustomBoradAreaFillType.e_fill, 0));
            singlePolA.AddNode(p0a, p1a, p2a, p3a, p31a, p4a, p5a, p6a, p7a);
            singlePolA.AddLineOpen(l0a, l01a, l1a, l10a, l2a, l20a, l3a, l30a, l4a);

            board.AddSingePolOpenRoot(singlePolA);
            Save("已有模版/25_模版/", "25_模版", board);
            return board;
        }

        // ===============================================================
        //  模版 26
        // ===============================================================
        private static DataBoard TestBuildDataBoard26()
        {
            var board = new DataBoard();
            board.SetThicknessMM(DEFAULT_THICKNESS_MM);

            board.AddPars(ToPar("L", 1000f));
            board.AddPars(ToPar("W", 1000f));
            // Four A and four B parameters. A3 and B4 sit in the node positions that A2 and B2
            // held in template 25, A4 takes the place of A3 there, and A2 and B2 take the places
            // of A1 and B1.
            board.AddPars(ToPar("A1", 150f));
            board.AddPars(ToPar("A2", 150f));
            board.AddPars(ToPar("A3", 400f));
            board.AddPars(ToPar("A4", 300f));
            board.AddPars(ToPar("B1", 200f));
            board.AddPars(ToPar("B2", 200f));
            board.AddPars(ToPar("B3", 400f));
            board.AddPars(ToPar("B4", 400f));

            var p0a = ToNode(1, ToSS(null), ToSS(null), ToSS(null), ToSS(null));
            var p1a = ToNode(2, ToSS("A3"), ToSS(null), ToSS(null), ToSS(null));
            var p2a = ToNode(3, ToSS("A3"), ToSS(null), ToSS("B4"), ToSS(null));
            // As in template 25, the line from node 3 to node 4 is the only step where both slot
            // pairs change.
            var p3a = ToNode(4, ToSS("L"), ToSS("A4"), ToSS("W"), ToSS("B3"));
            var p31a = ToNode(5, ToSS("L"), ToSS(null), ToSS("W"), ToSS("B3"));
            var p4a = ToNode(6, ToSS("L"), ToSS(null), ToSS("W"), ToSS("B2"));
            var p5a = ToNode(7, ToSS("L"), ToSS("A2"), ToSS("W"), ToSS("B2"));
            var p6a = ToNode(8, ToSS("L"), ToSS("A2"), ToSS("W"), ToSS(null));
            // Nodes 9 to 11 add a further step with A1 alone in the first slot and B1 with W, the
            // same pattern template 24 ends with.
            var p7a = ToNode(9, ToSS("A1"), ToSS(null), ToSS("W"), ToSS(null));
            var p8a = ToNode(10, ToSS("A1"), ToSS(null), ToSS("W"), ToSS("B1"));
            var p9a = ToNode(11, ToSS(null), ToSS(null), ToSS("W"), ToSS("B1"));

            var l0a = ToOpenLine(EnumLineType.straight, p0a.id, p1a.id);
            var l01a = ToOpenLine(EnumLineType.straight, p1a.id, p2a.id);
            var l1a = ToOpenLine(EnumLineType.straight, p2a.id, p3a.id);
            var l10a = ToOpenLine(EnumLineType.straight, p3a.id, p31a.id);
            var l2a = ToOpenLine(EnumLineType.straight, p31a.id, p4a.id);
            var l20a = ToOpenLine(EnumLineType.straight, p4a.id, p5a.id);
            var l3a = ToOpenLine(EnumLineType.straight, p5a.id, p6a.id);
            var l30a = ToOpenLine(EnumLineType.straight, p6a.id, p7a.id);
            var l4a = ToOpenLine(EnumLineType.straight, p7a.id, p8a.id);
            var l40a = ToOpenLine(EnumLineType.straight, p8a.id, p9a.id);
            // Eleven lines for eleven nodes, with the last one returning to node 1.
            var l5a = ToOpenLine(EnumLineType.straight, p9a.id, p0a.id);

            var singlePolA = new DataBoardAreaSingleRoot(ToFill(CustomBoradAreaFillType.e_fill, 0));
            singlePolA.AddNode(p0a, p1a, p2a, p3a, p31a, p4a, p5a, p6a, p7a, p8a, p9a);
            singlePolA.AddLineOpen(l0a, l01a, l1a, l10a, l2a, l20a, l3a, l30a, l4a, l40a, l5a);

            board.AddSingePolOpenRoot(singlePolA);
            // Saved under this template's own numbered folder and file name before the board is
            // returned.
            Save("已有模版/26_模版/", "26_模版", board);
            return board;
        }
    }
}
