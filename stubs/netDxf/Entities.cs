// Stand-in for netDxf: the drawing entities (lines, polylines, arcs, circles, ellipses, texts, hatches, inserts, dimensions).
using System;
using System.Collections.Generic;
using System.Globalization;
using netDxf.Blocks;
using netDxf.Tables;

namespace netDxf.Entities
{
    public abstract partial class EntityObject : DxfObject
    {
        public Layer Layer { get; set; }
        public Linetype Linetype { get; set; }
        public double LinetypeScale { get; set; } = 1.0;
        public bool IsVisible { get; set; } = true;

        /// <summary>
        /// Entities write their own group codes here, given the owner's handle. In netDxf the
        /// document's writer does this work, and entities have no such method.
        /// </summary>
        internal void Write(DxfOut o, string ownerHandle)
        {
            o.Add(0, DxfName);
            Handle = o.NewHandle();
            o.Add(5, Handle);
            o.Add(330, ownerHandle);
            o.Add(100, "AcDbEntity");
            o.Add(8, Layer?.Name ?? "0");
            if (Linetype != null)
                o.Add(6, Linetype.Name);
            if (LinetypeScale != 1.0)
                o.Add(48, LinetypeScale);
            if (!IsVisible)
                o.Add(60, 1);
            WriteData(o);
        }

        internal abstract string DxfName { get; }

        internal abstract void WriteData(DxfOut o);
    }

    public partial class Line : EntityObject
    {
        public Vector3 StartPoint { get; set; }
        public Vector3 EndPoint { get; set; }

        public Line(Vector2 startPoint, Vector2 endPoint)
        {
            StartPoint = new Vector3(startPoint.X, startPoint.Y, 0);
            EndPoint = new Vector3(endPoint.X, endPoint.Y, 0);
        }

        internal override string DxfName => "LINE";

        internal override void WriteData(DxfOut o)
        {
            o.Add(100, "AcDbLine");
            o.Point(10, StartPoint);
            o.Point(11, EndPoint);
        }
    }

    public partial class LwPolylineVertex
    {
        /// <summary>
        /// A vertex here holds only its position. netDxf's vertex also has a bulge and start and
        /// end widths, so every segment written here is straight.
        /// </summary>
        public Vector2 Position { get; set; }

        public LwPolylineVertex(Vector2 position)
        {
            Position = position;
        }
    }

    public partial class LwPolyline : EntityObject
    {
        public List<LwPolylineVertex> Vertexes { get; } = new List<LwPolylineVertex>();
        public bool IsClosed { get; set; }

        public LwPolyline(IEnumerable<Vector2> vertexes, bool isClosed)
        {
            foreach (var v in vertexes)
                Vertexes.Add(new LwPolylineVertex(v));
            IsClosed = isClosed;
        }

        public LwPolyline(IEnumerable<LwPolylineVertex> vertexes, bool isClosed)
        {
            Vertexes.AddRange(vertexes);
            IsClosed = isClosed;
        }

        internal override string DxfName => "LWPOLYLINE";

        internal override void WriteData(DxfOut o)
        {
            o.Add(100, "AcDbPolyline");
            o.Add(90, Vertexes.Count);
            o.Add(70, IsClosed ? 1 : 0);
            foreach (var v in Vertexes)
            {
                o.Add(10, v.Position.X);
                o.Add(20, v.Position.Y);
            }
        }
    }

    public partial class Circle : EntityObject
    {
        public Vector3 Center { get; set; }
        public double Radius { get; set; }

        public Circle(Vector2 center, double radius)
        {
            Center = new Vector3(center.X, center.Y, 0);
            Radius = radius;
        }

        internal override string DxfName => "CIRCLE";

        internal override void WriteData(DxfOut o)
        {
            o.Add(100, "AcDbCircle");
            o.Point(10, Center);
            o.Add(40, Radius);
        }
    }

    /// <summary>Angles in degrees, counter-clockwise from start to end.</summary>
    public partial class Arc : Circle
    {
        public double StartAngle { get; set; }
        public double EndAngle { get; set; }

        public Arc(Vector2 center, double radius, double startAngle, double endAngle) : base(center, radius)
        {
            StartAngle = startAngle;
            EndAngle = endAngle;
        }

        internal override string DxfName => "ARC";

        internal override void WriteData(DxfOut o)
        {
            base.WriteData(o);
            o.Add(100, "AcDbArc");
            o.Add(50, StartAngle);
            o.Add(51, EndAngle);
        }
    }

    /// <summary>A full ellipse; Rotation turns the major axis (degrees) in the plane of Normal.</summary>
    public partial class Ellipse : EntityObject
    {
        public Vector3 Center { get; set; }
        public double MajorAxis { get; set; }
        public double MinorAxis { get; set; }
        public double Rotation { get; set; }
        /// <summary>Where the arc starts and ends, in degrees from the major axis.</summary>
        public double StartAngle { get; set; }
        public double EndAngle { get; set; } = 360;
        public Vector3 Normal { get; set; } = new Vector3(0, 0, 1);
        public double Thickness { get; set; }

        public Ellipse(Vector3 center, double majorAxis, double minorAxis)
        {
            Center = center;
            MajorAxis = majorAxis;
            MinorAxis = minorAxis;
        }

        internal override string DxfName => "ELLIPSE";

        internal override void WriteData(DxfOut o)
        {
            // The plane's x axis by the arbitrary axis rule of DXF, then its y axis.
            var n = DxfOut.Unit(Normal);
            var ax = Math.Abs(n.X) < 1.0 / 64 && Math.Abs(n.Y) < 1.0 / 64
                ? DxfOut.Unit(DxfOut.Cross(new Vector3(0, 1, 0), n))
                : DxfOut.Unit(DxfOut.Cross(new Vector3(0, 0, 1), n));
            var ay = DxfOut.Cross(n, ax);
            double r = Rotation * Math.PI / 180, half = MajorAxis / 2;
            o.Add(100, "AcDbEllipse");
            o.Point(10, Center);
            o.Point(11, new Vector3(half * (Math.Cos(r) * ax.X + Math.Sin(r) * ay.X),
                half * (Math.Cos(r) * ax.Y + Math.Sin(r) * ay.Y), half * (Math.Cos(r) * ax.Z + Math.Sin(r) * ay.Z)));
            o.Point(210, n);
            o.Add(40, MinorAxis / MajorAxis);
            o.Add(41, Parameter(StartAngle));
            o.Add(42, Parameter(EndAngle));
        }

        // DXF keeps the ends as the ellipse's parameter, in radians from 0 to 2 pi.
        double Parameter(double degrees)
        {
            double t = degrees * Math.PI / 180;
            double p = Math.Atan2(MajorAxis * Math.Sin(t), MinorAxis * Math.Cos(t));
            return p < 0 ? p + 2 * Math.PI : p;
        }
    }

    public partial class Text : EntityObject
    {
        public string Value { get; set; }
        public Vector3 Position { get; set; }
        public double Height { get; set; }
        public double Rotation { get; set; }
        public TextStyle Style { get; set; } = TextStyle.Default;

        public Text(string text, Vector2 position, double height)
        {
            Value = text;
            Position = new Vector3(position.X, position.Y, 0);
            Height = height;
        }

        internal override string DxfName => "TEXT";

        internal override void WriteData(DxfOut o)
        {
            o.Add(100, "AcDbText");
            o.Point(10, Position);
            o.Add(40, Height);
            o.Add(1, Value ?? string.Empty);
            o.Add(50, Rotation);
            o.Add(7, Style.Name);
            o.Add(100, "AcDbText");
        }
    }

    /// <summary>Lines break at '\n'; AttachmentPoint is the DXF number (1 top left ... 8 bottom centre).</summary>
    public partial class MText : EntityObject
    {
        public string Value { get; set; }
        public Vector3 Position { get; set; }
        public double Height { get; set; }
        public double Rotation { get; set; }
        /// <summary>
        /// This is a plain short here, while netDxf uses the MTextAttachmentPoint enumeration.
        /// </summary>
        public short AttachmentPoint { get; set; } = 1;
        public TextStyle Style { get; set; } = TextStyle.Default;

        public MText(string text, Vector2 position, double height)
        {
            Value = text;
            Position = new Vector3(position.X, position.Y, 0);
            Height = height;
        }

        internal override string DxfName => "MTEXT";

        internal override void WriteData(DxfOut o)
        {
            o.Add(100, "AcDbMText");
            o.Point(10, Position);
            o.Add(40, Height);
            o.Add(41, 0.0);
            o.Add(71, AttachmentPoint);
            o.Add(72, 5);
            o.Add(1, (Value ?? string.Empty).Replace("\r\n", "\n").Replace("\n", "\\P"));
            o.Add(7, Style.Name);
            o.Add(50, Rotation);
        }
    }

    public partial class Insert : EntityObject
    {
        public Block Block { get; }
        public Vector3 Position { get; set; }
        public Vector3 Scale { get; set; } = new Vector3(1, 1, 1);
        public double Rotation { get; set; }

        /// <summary>
        /// The block's attribute definitions are not copied into attributes of the insert here, as
        /// netDxf's constructor does.
        /// </summary>
        public Insert(Block block, Vector2 position)
        {
            Block = block;
            Position = new Vector3(position.X, position.Y, 0);
        }

        internal override string DxfName => "INSERT";

        internal override void WriteData(DxfOut o)
        {
            o.Add(100, "AcDbBlockReference");
            o.Add(2, Block.Name);
            o.Point(10, Position);
            o.Add(41, Scale.X);
            o.Add(42, Scale.Y);
            o.Add(43, Scale.Z);
            o.Add(50, Rotation);
        }
    }

    /// <summary>A pattern of the standard set; lines are (angle, base x, base y, offset x, offset y, dashes...).</summary>
    public partial class HatchPattern
    {
        public string Name { get; }
        public double Scale { get; set; } = 1.0;
        public double Angle { get; set; }
        internal readonly double[][] Lines;

        private HatchPattern(string name, params double[][] lines)
        {
            Name = name;
            Lines = lines;
        }

        public static HatchPattern Solid => new HatchPattern("SOLID");
        public static HatchPattern Line => new HatchPattern("LINE", new[] { 0, 0, 0, 0, 0.125 });
        public static HatchPattern Net => new HatchPattern("NET", new[] { 0, 0, 0, 0, 0.125 }, new[] { 90, 0, 0, 0, 0.125 });
        public static HatchPattern Dots => new HatchPattern("DOTS", new[] { 0, 0, 0, 0.03125, 0.0625, 0, -0.0625 });
    }

    public partial class HatchBoundaryPath
    {
        public List<EntityObject> Edges { get; }

        public HatchBoundaryPath(List<EntityObject> edges)
        {
            Edges = edges;
        }
    }

    /// <summary>Boundaries are the polylines of the paths; an associative hatch draws them as well.</summary>
    public partial class Hatch : EntityObject
    {
        public HatchPattern Pattern { get; }
        public List<HatchBoundaryPath> BoundaryPaths { get; }
        public bool Associative { get; }

        public Hatch(HatchPattern pattern, List<HatchBoundaryPath> paths, bool associative)
        {
            Pattern = pattern;
            BoundaryPaths = paths;
            Associative = associative;
        }

        internal override string DxfName => "HATCH";

        /// <summary>
        /// Only LwPolyline edges become boundary loops in this stub. Lines, arcs, circles and
        /// ellipses in a path are dropped, whereas netDxf takes them as hatch boundary edges too.
        /// </summary>
        internal override void WriteData(DxfOut o)
        {
            var loops = new List<LwPolyline>();
            foreach (var path in BoundaryPaths)
                foreach (var edge in path.Edges)
                    if (edge is LwPolyline poly)
                        loops.Add(poly);
            bool solid = Pattern.Name == "SOLID";
            o.Add(100, "AcDbHatch");
            o.Point(10, new Vector3(0, 0, 0));
            o.Point(210, new Vector3(0, 0, 1));
            o.Add(2, Pattern.Name);
            o.Add(70, solid ? 1 : 0);
            o.Add(71, 0);
            o.Add(91, loops.Count);
            foreach (var loop in loops)
            {
                o.Add(92, 3);
                o.Add(72, 0);
                o.Add(73, 1);
                o.Add(93, loop.Vertexes.Count);
                foreach (var v in loop.Vertexes)
                {
                    o.Add(10, v.Position.X);
                    o.Add(20, v.Position.Y);
                }
                o.Add(97, 0);
            }
            o.Add(75, 0);
            o.Add(76, 1);
            if (!solid)
            {
                double a = Pattern.Angle * Math.PI / 180, s = Pattern.Scale;
                o.Add(52, Pattern.Angle);
                o.Add(41, s);
                o.Add(77, 0);
                o.Add(78, Pattern.Lines.Length);
                foreach (var line in Pattern.Lines)
                {
                    o.Add(53, line[0] + Pattern.Angle);
                    o.Add(43, s * (line[1] * Math.Cos(a) - line[2] * Math.Sin(a)));
                    o.Add(44, s * (line[1] * Math.Sin(a) + line[2] * Math.Cos(a)));
                    double la = (line[0] + Pattern.Angle) * Math.PI / 180;
                    o.Add(45, s * (line[3] * Math.Cos(la) - line[4] * Math.Sin(la)));
                    o.Add(46, s * (line[3] * Math.Sin(la) + line[4] * Math.Cos(la)));
                    o.Add(79, line.Length - 5);
                    for (int i = 5; i < line.Length; i++)
                        o.Add(49, s * line[i]);
                }
            }
            o.Add(98, 0);
        }
    }

    /// <summary>
    /// A dimension refers to the block that holds its drawn lines and text (DimensionBlock.Build);
    /// the points here are those the DXF entity records.
    /// </summary>
    public abstract partial class Dimension : EntityObject
    {
        public Block Block { get; set; }
        public DimensionStyle Style { get; set; }

        protected Dimension(DimensionStyle style)
        {
            Style = style ?? DimensionStyle.Iso25;
        }

        public abstract double Measurement { get; }

        internal abstract int DimensionType { get; }

        internal Vector2 TextPoint;
        internal Vector2 DefinitionPoint;

        internal string MeasurementText =>
            Measurement.ToString("F" + Math.Max((short)0, Style.LengthPrecision), CultureInfo.InvariantCulture);

        internal override string DxfName => "DIMENSION";

        internal override void WriteData(DxfOut o)
        {
            o.Add(100, "AcDbDimension");
            o.Add(2, Block?.Name ?? string.Empty);
            o.Point(10, DefinitionPoint);
            o.Point(11, TextPoint);
            o.Add(70, DimensionType | 32);
            o.Add(3, Style.Name);
            o.Add(42, Measurement);
            WriteDimensionData(o);
        }

        internal abstract void WriteDimensionData(DxfOut o);
    }

    public partial class LinearDimension : Dimension
    {
        public Vector2 FirstReferencePoint { get; }
        public Vector2 SecondReferencePoint { get; }
        public double Offset { get; }
        public double Rotation { get; set; }

        public LinearDimension(Vector2 firstPoint, Vector2 secondPoint, double offset, double rotation, DimensionStyle style)
            : base(style)
        {
            FirstReferencePoint = firstPoint;
            SecondReferencePoint = secondPoint;
            Offset = offset;
            Rotation = rotation;
        }

        public override double Measurement
        {
            get
            {
                double r = Rotation * Math.PI / 180;
                return Math.Abs((SecondReferencePoint.X - FirstReferencePoint.X) * Math.Cos(r)
                    + (SecondReferencePoint.Y - FirstReferencePoint.Y) * Math.Sin(r));
            }
        }

        internal override int DimensionType => 0;

        internal override void WriteDimensionData(DxfOut o)
        {
            o.Add(100, "AcDbAlignedDimension");
            o.Point(13, FirstReferencePoint);
            o.Point(14, SecondReferencePoint);
            o.Add(50, Rotation);
            o.Add(100, "AcDbRotatedDimension");
        }
    }

    public partial class RadialDimension : Dimension
    {
        public Vector2 CenterPoint { get; }
        public Vector2 ReferencePoint { get; }

        public RadialDimension(Vector2 centerPoint, Vector2 referencePoint, DimensionStyle style) : base(style)
        {
            CenterPoint = centerPoint;
            ReferencePoint = referencePoint;
        }

        public override double Measurement => DxfOut.Distance(CenterPoint, ReferencePoint);

        internal override int DimensionType => 4;

        internal override void WriteDimensionData(DxfOut o)
        {
            o.Add(100, "AcDbRadialDimension");
            o.Point(15, ReferencePoint);
            o.Add(40, 0.0);
        }
    }

    /// <summary>The angle in degrees, from the first line's direction to the second's.</summary>
    public partial class Angular2LineDimension : Dimension
    {
        public Vector2 StartFirstLine { get; }
        public Vector2 EndFirstLine { get; }
        public Vector2 StartSecondLine { get; }
        public Vector2 EndSecondLine { get; }
        public double Offset { get; }

        public Angular2LineDimension(Vector2 startFirstLine, Vector2 endFirstLine, Vector2 startSecondLine, Vector2 endSecondLine,
            double offset, DimensionStyle style) : base(style)
        {
            StartFirstLine = startFirstLine;
            EndFirstLine = endFirstLine;
            StartSecondLine = startSecondLine;
            EndSecondLine = endSecondLine;
            Offset = offset;
        }

        internal Vector2 Center
        {
            get
            {
                double dx1 = EndFirstLine.X - StartFirstLine.X, dy1 = EndFirstLine.Y - StartFirstLine.Y;
                double dx2 = EndSecondLine.X - StartSecondLine.X, dy2 = EndSecondLine.Y - StartSecondLine.Y;
                double det = dx1 * dy2 - dy1 * dx2;
                if (Math.Abs(det) < 1e-12)
                    return StartFirstLine;
                double t = ((StartSecondLine.X - StartFirstLine.X) * dy2 - (StartSecondLine.Y - StartFirstLine.Y) * dx2) / det;
                return new Vector2(StartFirstLine.X + t * dx1, StartFirstLine.Y + t * dy1);
            }
        }

        internal double StartAngle => DxfOut.Angle(StartFirstLine, EndFirstLine);

        internal double EndAngle => DxfOut.Angle(StartSecondLine, EndSecondLine);

        public override double Measurement => ((EndAngle - StartAngle) % 360 + 360) % 360;

        internal override int DimensionType => 2;

        internal override void WriteDimensionData(DxfOut o)
        {
            o.Add(100, "AcDb2LineAngularDimension");
            o.Point(13, StartFirstLine);
            o.Point(14, EndFirstLine);
            o.Point(15, StartSecondLine);
            o.Point(16, TextPoint);
        }
    }

    /// <summary>The angle in degrees at the centre, counter-clockwise from the start point to the end point.</summary>
    public partial class Angular3PointDimension : Dimension
    {
        public Vector2 CenterPoint { get; }
        public Vector2 StartPoint { get; }
        public Vector2 EndPoint { get; }
        public double Offset { get; }

        public Angular3PointDimension(Vector2 centerPoint, Vector2 startPoint, Vector2 endPoint, double offset, DimensionStyle style)
            : base(style)
        {
            CenterPoint = centerPoint;
            StartPoint = startPoint;
            EndPoint = endPoint;
            Offset = offset;
        }

        public override double Measurement =>
            ((DxfOut.Angle(CenterPoint, EndPoint) - DxfOut.Angle(CenterPoint, StartPoint)) % 360 + 360) % 360;

        internal override int DimensionType => 5;

        internal override void WriteDimensionData(DxfOut o)
        {
            o.Add(100, "AcDb3PointAngularDimension");
            o.Point(13, StartPoint);
            o.Point(14, EndPoint);
            o.Point(15, CenterPoint);
        }
    }
}
