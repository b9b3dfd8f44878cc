// Stand-in for netDxf: blocks, and the blocks that draw a dimension's lines and text.
using System;
using netDxf.Collections;
using netDxf.Entities;

namespace netDxf.Blocks
{
    public partial class Block : DxfObject
    {
        public string Name { get; }
        public EntityCollection Entities { get; }

        public Block(string name)
        {
            Name = name;
            Entities = new EntityCollection(this);
        }

        public override string ToString() => Name;
    }

    /// <summary>Builds the anonymous block (*D1, *D2, ...) of extension lines, dimension line, arrows and text.</summary>
    public static partial class DimensionBlock
    {
        private static int count;

        public static Block Build(Dimension dim)
        {
            var block = new Block("*D" + ++count);
            var s = dim.Style;
            // A dimension of any other kind matches no case and gets a block with no entities,
            // unlike netDxf, which builds the lines and text for every dimension type it has.
            switch (dim)
            {
                case LinearDimension d:
                {
                    double r = d.Rotation * Math.PI / 180;
                    var dir = new Vector2(Math.Cos(r), Math.Sin(r));
                    var n = new Vector2(-dir.Y, dir.X);
                    var p1 = d.FirstReferencePoint;
                    var p2 = d.SecondReferencePoint;
                    var mid = new Vector2((p1.X + p2.X) / 2 + n.X * d.Offset, (p1.Y + p2.Y) / 2 + n.Y * d.Offset);
                    var q1 = Along(mid, dir, Dot(Sub(p1, mid), dir));
                    var q2 = Along(mid, dir, Dot(Sub(p2, mid), dir));
                    ExtensionLine(block, p1, q1, n, s.ExtLineOffset, s.ExtLineExtend);
                    ExtensionLine(block, p2, q2, n, s.ExtLineOffset, s.ExtLineExtend);
                    block.Entities.Add(new Line(q1, q2));
                    // The arrows here are two open strokes; netDxf draws a filled closed arrowhead
                    // when the style names no arrow block.
                    Arrow(block, q1, Sub(q2, q1), s.ArrowSize);
                    Arrow(block, q2, Sub(q1, q2), s.ArrowSize);
                    d.DefinitionPoint = q2;
                    d.TextPoint = Along(new Vector2((q1.X + q2.X) / 2, (q1.Y + q2.Y) / 2), n, s.TextOffset);
                    AddText(block, d, d.MeasurementText, d.Rotation);
                    break;
                }
                case RadialDimension d:
                {
                    block.Entities.Add(new Line(d.CenterPoint, d.ReferencePoint));
                    Arrow(block, d.ReferencePoint, Sub(d.CenterPoint, d.ReferencePoint), s.ArrowSize);
                    d.DefinitionPoint = d.CenterPoint;
                    d.TextPoint = new Vector2((d.CenterPoint.X + d.ReferencePoint.X) / 2, (d.CenterPoint.Y + d.ReferencePoint.Y) / 2);
                    AddText(block, d, "R" + d.MeasurementText, Angle(d.CenterPoint, d.ReferencePoint));
                    break;
                }
                case Angular2LineDimension d:
                {
                    var c = d.Center;
                    block.Entities.Add(new Arc(c, d.Offset, d.StartAngle, d.EndAngle));
                    d.DefinitionPoint = d.EndSecondLine;
                    d.TextPoint = Polar(c, d.Offset + s.TextOffset, d.StartAngle + d.Measurement / 2);
                    // Angle text always gets at most one decimal here, whatever the style sets;
                    // netDxf formats it by the style's angular precision.
                    AddText(block, d, d.Measurement.ToString("0.#") + "°", 0);
                    break;
                }
                case Angular3PointDimension d:
                {
                    double a0 = Angle(d.CenterPoint, d.StartPoint);
                    block.Entities.Add(new Arc(d.CenterPoint, d.Offset, a0, a0 + d.Measurement));
                    d.DefinitionPoint = Polar(d.CenterPoint, d.Offset, a0 + d.Measurement / 2);
                    d.TextPoint = Polar(d.CenterPoint, d.Offset + s.TextOffset, a0 + d.Measurement / 2);
                    AddText(block, d, d.Measurement.ToString("0.#") + "°", 0);
                    break;
                }
            }
            foreach (var e in block.Entities)
                e.Layer = dim.Layer;
            return block;
        }

        private static void AddText(Block block, Dimension dim, string text, double rotation)
        {
            block.Entities.Add(new MText(text, dim.TextPoint, dim.Style.TextHeight)
            {
                Rotation = rotation,
                AttachmentPoint = 8,
                Style = dim.Style.TextStyle
            });
        }

        // From the measured point towards the dimension line, leaving a gap and running past it.
        private static void ExtensionLine(Block block, Vector2 from, Vector2 to, Vector2 n, double gap, double extend)
        {
            var dir = Sub(to, from);
            double len = Math.Sqrt(Dot(dir, dir));
            var u = len > 1e-9 ? new Vector2(dir.X / len, dir.Y / len) : n;
            block.Entities.Add(new Line(Along(from, u, gap), Along(to, u, extend)));
        }

        // Two strokes back from the tip, opening at 20 degrees.
        private static void Arrow(Block block, Vector2 tip, Vector2 towards, double size)
        {
            double a = Math.Atan2(towards.Y, towards.X);
            foreach (double side in new[] { -1.0, 1.0 })
            {
                double b = a + side * 10 * Math.PI / 180;
                block.Entities.Add(new Line(tip, new Vector2(tip.X + size * Math.Cos(b), tip.Y + size * Math.Sin(b))));
            }
        }

        private static Vector2 Sub(Vector2 a, Vector2 b) => new Vector2(a.X - b.X, a.Y - b.Y);

        private static double Dot(Vector2 a, Vector2 b) => a.X * b.X + a.Y * b.Y;

        private static Vector2 Along(Vector2 p, Vector2 dir, double t) => new Vector2(p.X + dir.X * t, p.Y + dir.Y * t);

        private static double Angle(Vector2 from, Vector2 to) => DxfOut.Angle(from, to);

        private static Vector2 Polar(Vector2 c, double r, double degrees) =>
            new Vector2(c.X + r * Math.Cos(degrees * Math.PI / 180), c.Y + r * Math.Sin(degrees * Math.PI / 180));
    }
}

namespace netDxf.Collections
{
    /// <summary>The entities of a block; each added entity is owned by the block.</summary>
    public partial class EntityCollection : System.Collections.ObjectModel.Collection<EntityObject>
    {
        private readonly Blocks.Block owner;

        internal EntityCollection(Blocks.Block owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, EntityObject item)
        {
            item.Owner = owner;
            base.InsertItem(index, item);
        }
    }

    /// <summary>Table entries by name, as DXF compares them: ignoring case.</summary>
    public partial class TableObjects<T> : System.Collections.Generic.IEnumerable<T> where T : DxfObject
    {
        private readonly System.Collections.Generic.Dictionary<string, T> items =
            new System.Collections.Generic.Dictionary<string, T>(StringComparer.OrdinalIgnoreCase);
        private readonly System.Collections.Generic.List<T> order = new System.Collections.Generic.List<T>();

        /// <summary>An entry of a name already held is not replaced; the held one is returned.</summary>
        public T Add(T item)
        {
            if (items.TryGetValue(item.ToString(), out var held))
                return held;
            items.Add(item.ToString(), item);
            order.Add(item);
            return item;
        }

        public bool Contains(string name) => name != null && items.ContainsKey(name);

        public T this[string name] => name != null && items.TryGetValue(name, out var item) ? item : null;

        public int Count => order.Count;

        public System.Collections.Generic.IEnumerator<T> GetEnumerator() => order.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
