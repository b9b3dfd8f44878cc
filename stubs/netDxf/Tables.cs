// Stand-in for netDxf: colours, line weights and the table entries (layers, line types, text and dimension styles).
using System;
using System.Collections.Generic;

namespace netDxf
{
    /// <summary>
    /// Only the three special values exist here. netDxf's Lineweight also names fixed widths such
    /// as W0 and W25.
    /// </summary>
    public enum Lineweight
    {
        Default = -3,
        ByBlock = -2,
        ByLayer = -1
    }

    public partial class AciColor
    {
        public byte R { get; }
        public byte G { get; }
        public byte B { get; }

        public AciColor(byte r, byte g, byte b)
        {
            R = r;
            G = g;
            B = b;
        }

        // Colour numbers 1 to 9 of the AutoCAD colour index, for readers without true colour.
        private static readonly int[][] Basic =
        {
            new[] { 255, 0, 0 }, new[] { 255, 255, 0 }, new[] { 0, 255, 0 }, new[] { 0, 255, 255 }, new[] { 0, 0, 255 },
            new[] { 255, 0, 255 }, new[] { 255, 255, 255 }, new[] { 128, 128, 128 }, new[] { 192, 192, 192 }
        };

        /// <summary>
        /// Only the nine basic colours are searched, by squared RGB distance, so this never returns
        /// more than 9. netDxf picks the nearest of the whole index. On a tie the lower number
        /// wins, because the comparison is strict.
        /// </summary>
        public short Index
        {
            get
            {
                int best = 0, bestDistance = int.MaxValue;
                for (int i = 0; i < Basic.Length; i++)
                {
                    int dr = Basic[i][0] - R, dg = Basic[i][1] - G, db = Basic[i][2] - B;
                    int d = dr * dr + dg * dg + db * db;
                    if (d < bestDistance)
                    {
                        best = i;
                        bestDistance = d;
                    }
                }
                return (short)(best + 1);
            }
        }

        public int TrueColor => (R << 16) | (G << 8) | B;
    }

    public abstract partial class DxfObject
    {
        /// <summary>The block that holds the entity, or the table entry's table name.</summary>
        public object Owner { get; internal set; }

        internal string Handle;
    }
}

namespace netDxf.Tables
{
    public partial class Layer : DxfObject
    {
        public string Name { get; }
        public AciColor Color { get; set; } = new AciColor(255, 255, 255);
        public Lineweight Lineweight { get; set; } = Lineweight.Default;

        public Layer(string name)
        {
            Name = name;
        }

        public override string ToString() => Name;
    }

    public partial class Linetype : DxfObject
    {
        public string Name { get; }
        public string Description { get; }
        public double[] Segments { get; }

        public Linetype(string name, string description, params double[] segments)
        {
            Name = name;
            Description = description;
            Segments = segments;
        }

        public static Linetype ByLayer => new Linetype("ByLayer", "");
        public static Linetype Continuous => new Linetype("Continuous", "Solid line");
        public static Linetype Dashed => new Linetype("DASHED", "Dashed __ __ __ __", 0.5, -0.25);
        public static Linetype DashDot => new Linetype("DASHDOT", "Dash dot __ . __ . __", 0.5, -0.25, 0.0, -0.25);

        public override string ToString() => Name;
    }

    public partial class TextStyle : DxfObject
    {
        public string Name { get; }
        public string FontFile { get; }

        public TextStyle(string name, string fontFile)
        {
            Name = name;
            FontFile = fontFile;
        }

        public static TextStyle Default => new TextStyle("Standard", "simplex.shx");

        public override string ToString() => Name;
    }

    public partial class DimensionStyle : DxfObject
    {
        public string Name { get; }
        public TextStyle TextStyle { get; set; } = TextStyle.Default;
        public double TextHeight { get; set; } = 2.5;
        public double TextOffset { get; set; } = 0.625;
        public double ArrowSize { get; set; } = 2.5;
        public double ExtLineFixedLength { get; set; } = 1.0;
        public double ExtLineExtend { get; set; } = 1.25;
        public double ExtLineOffset { get; set; } = 0.625;
        public double DimScaleLinear { get; set; } = 1.0;
        public short LengthPrecision { get; set; } = 2;

        public DimensionStyle(string name)
        {
            Name = name;
        }

        public static DimensionStyle Iso25 => new DimensionStyle("ISO-25");

        public override string ToString() => Name;
    }
}
