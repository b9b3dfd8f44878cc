// Stand-in for netDxf: DxfDocument, which saves a DXF drawing (text or binary) and loads layers, blocks and plain entities back.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using netDxf.Blocks;
using netDxf.Collections;
using netDxf.Entities;
using netDxf.Header;
using netDxf.Tables;

namespace netDxf.Header
{
    public enum DxfVersion
    {
        Unknown = 0,
        AutoCad12,
        AutoCad2000,
        AutoCad2004,
        AutoCad2007,
        AutoCad2010,
        AutoCad2013,
        AutoCad2018
    }
}

namespace netDxf
{
    public partial class DxfDocument
    {
        private static readonly string[] VersionCodes = { "", "AC1009", "AC1015", "AC1018", "AC1021", "AC1024", "AC1027", "AC1032" };

        private readonly Block modelSpace = new Block("*Model_Space");

        public DxfVersion Version { get; }
        public TableObjects<Layer> Layers { get; } = new TableObjects<Layer>();
        public TableObjects<Block> Blocks { get; } = new TableObjects<Block>();
        public EntityCollection Entities => modelSpace.Entities;

        public DxfDocument(DxfVersion version = DxfVersion.AutoCad2007)
        {
            Version = version == DxfVersion.Unknown ? DxfVersion.AutoCad2007 : version;
        }

        public bool Save(string file, bool isBinary = false)
        {
            try
            {
                using (var stream = File.Create(file))
                    DxfCodes.Write(stream, Groups(), isBinary);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }

        /// <summary>The saved drawing in memory, read from its start.</summary>
        public MemoryStream GetBinaryStream(bool isBinary)
        {
            var stream = new MemoryStream();
            DxfCodes.Write(stream, Groups(), isBinary);
            stream.Position = 0;
            return stream;
        }

        // Every block in use: those added, and those inserts and dimensions refer to, nested ones too.
        private List<Block> UsedBlocks()
        {
            var blocks = new List<Block>();
            void Visit(Block b)
            {
                if (b == null || blocks.Any(x => string.Equals(x.Name, b.Name, StringComparison.OrdinalIgnoreCase)))
                    return;
                blocks.Add(b);
                foreach (var e in b.Entities)
                    Visit((e as Insert)?.Block ?? (e as Dimension)?.Block);
            }
            foreach (var b in Blocks)
                Visit(b);
            foreach (var e in Entities)
                Visit((e as Insert)?.Block ?? (e as Dimension)?.Block);
            return blocks;
        }

        private List<DxfGroup> Groups()
        {
            var o = new DxfOut();
            var blocks = UsedBlocks();
            var all = Entities.Concat(blocks.SelectMany(b => b.Entities)).ToList();
            var layers = new TableObjects<Layer>();
            layers.Add(new Layer("0"));
            foreach (var l in Layers.Concat(all.Where(e => e.Layer != null).Select(e => e.Layer)))
                layers.Add(l);
            var linetypes = new TableObjects<Linetype>();
            foreach (var l in new[] { new Linetype("ByBlock", ""), Linetype.ByLayer, Linetype.Continuous }
                .Concat(all.Where(e => e.Linetype != null).Select(e => e.Linetype)))
                linetypes.Add(l);
            var dimStyles = new TableObjects<DimensionStyle>();
            dimStyles.Add(new DimensionStyle("Standard"));
            foreach (var d in all.OfType<Dimension>())
                dimStyles.Add(d.Style);
            var textStyles = new TableObjects<TextStyle>();
            textStyles.Add(TextStyle.Default);
            foreach (var t in all.OfType<Text>().Select(t => t.Style).Concat(all.OfType<MText>().Select(t => t.Style))
                .Concat(dimStyles.Select(d => d.TextStyle)))
                textStyles.Add(t);

            o.Add(0, "SECTION");
            o.Add(2, "HEADER");
            o.Add(9, "$ACADVER");
            // Any version, AutoCad12 included, is written here as its $ACADVER code; netDxf saves
            // only AutoCad2000 and newer.
            o.Add(1, VersionCodes[(int)Version]);
            o.Add(9, "$DWGCODEPAGE");
            o.Add(3, "ANSI_1252");
            o.Add(9, "$HANDSEED");
            int seed = o.Groups.Count;
            o.Add(5, "0");
            o.Add(0, "ENDSEC");
            o.Add(0, "SECTION");
            o.Add(2, "CLASSES");
            o.Add(0, "ENDSEC");

            o.Add(0, "SECTION");
            o.Add(2, "TABLES");
            o.Table("VPORT", new[] { "*Active" }, "AcDbViewportTableRecord", (name, h) =>
            {
                o.Point(10, new Vector2(0, 0));
                o.Point(11, new Vector2(1, 1));
                o.Add(40, 1000.0);
                o.Add(41, 1.5);
            });
            o.Table("LTYPE", linetypes.ToList(), "AcDbLinetypeTableRecord", (l, h) =>
            {
                o.Add(3, l.Description);
                o.Add(72, 65);
                o.Add(73, l.Segments.Length);
                o.Add(40, l.Segments.Sum(Math.Abs));
                foreach (var s in l.Segments)
                {
                    o.Add(49, s);
                    o.Add(74, 0);
                }
            });
            o.Table("LAYER", layers.ToList(), "AcDbLayerTableRecord", (l, h) =>
            {
                o.Add(62, l.Color.Index);
                o.Add(420, l.Color.TrueColor);
                // Every layer is written with the Continuous linetype here; netDxf writes the
                // layer's own linetype.
                o.Add(6, "Continuous");
                o.Add(370, (int)l.Lineweight);
            });
            o.Table("STYLE", textStyles.ToList(), "AcDbTextStyleTableRecord", (t, h) =>
            {
                o.Add(40, 0.0);
                o.Add(41, 1.0);
                o.Add(50, 0.0);
                o.Add(71, 0);
                o.Add(42, 2.5);
                o.Add(3, t.FontFile);
                o.Add(4, "");
            });
            o.Table("VIEW", new string[0], "", null);
            o.Table("UCS", new string[0], "", null);
            o.Table("APPID", new[] { "ACAD" }, "AcDbRegAppTableRecord", null);
            o.Table("DIMSTYLE", dimStyles.ToList(), "AcDbDimStyleTableRecord", (d, h) =>
            {
                o.Add(41, d.ArrowSize);
                o.Add(42, d.ExtLineOffset);
                o.Add(44, d.ExtLineExtend);
                o.Add(49, d.ExtLineFixedLength);
                o.Add(140, d.TextHeight);
                o.Add(144, d.DimScaleLinear);
                o.Add(147, d.TextOffset);
                o.Add(271, d.LengthPrecision);
                o.Add(290, true);
                o.Add(340, textStyles[d.TextStyle.Name].Handle);
            });
            var records = new[] { modelSpace, new Block("*Paper_Space") }.Concat(blocks).ToList();
            o.Table("BLOCK_RECORD", records, "AcDbBlockTableRecord", null);
            o.Add(0, "ENDSEC");

            o.Add(0, "SECTION");
            o.Add(2, "BLOCKS");
            foreach (var b in records)
            {
                o.Add(0, "BLOCK");
                o.Add(5, o.NewHandle());
                o.Add(330, b.Handle);
                o.Add(100, "AcDbEntity");
                o.Add(8, "0");
                o.Add(100, "AcDbBlockBegin");
                o.Add(2, b.Name);
                o.Add(70, b.Name.StartsWith("*D") ? 1 : 0);
                o.Point(10, new Vector3(0, 0, 0));
                o.Add(3, b.Name);
                o.Add(1, "");
                if (b != modelSpace)
                    foreach (var e in b.Entities)
                        e.Write(o, b.Handle);
                o.Add(0, "ENDBLK");
                o.Add(5, o.NewHandle());
                o.Add(330, b.Handle);
                o.Add(100, "AcDbEntity");
                o.Add(8, "0");
                o.Add(100, "AcDbBlockEnd");
            }
            o.Add(0, "ENDSEC");

            o.Add(0, "SECTION");
            o.Add(2, "ENTITIES");
            foreach (var e in Entities)
            {
                e.Write(o, modelSpace.Handle);
                if (e is Hatch hatch && hatch.Associative)
                    foreach (var edge in hatch.BoundaryPaths.SelectMany(p => p.Edges))
                    {
                        edge.Layer = edge.Layer ?? hatch.Layer;
                        edge.Write(o, modelSpace.Handle);
                    }
            }
            o.Add(0, "ENDSEC");

            // This section holds only the root dictionary and an empty ACAD_GROUP dictionary;
            // netDxf also writes layouts and its other named dictionaries.
            o.Add(0, "SECTION");
            o.Add(2, "OBJECTS");
            string root = o.NewHandle(), groups = o.NewHandle();
            o.Add(0, "DICTIONARY");
            o.Add(5, root);
            o.Add(330, "0");
            o.Add(100, "AcDbDictionary");
            o.Add(281, 1);
            o.Add(3, "ACAD_GROUP");
            o.Add(350, groups);
            o.Add(0, "DICTIONARY");
            o.Add(5, groups);
            o.Add(330, root);
            o.Add(100, "AcDbDictionary");
            o.Add(281, 1);
            o.Add(0, "ENDSEC");
            o.Add(0, "EOF");
            o.Groups[seed] = new DxfGroup(5, o.NewHandle());
            return o.Groups;
        }

        public static DxfVersion CheckDxfFileVersion(string file)
        {
            using (var stream = File.OpenRead(file))
                return VersionOf(DxfCodes.Read(stream));
        }

        private static DxfVersion VersionOf(List<DxfGroup> groups)
        {
            for (int i = 0; i + 1 < groups.Count; i++)
                if (groups[i].Code == 9 && groups[i].ToString() == "$ACADVER")
                {
                    int v = Array.IndexOf(VersionCodes, groups[i + 1].ToString());
                    return v > 0 ? (DxfVersion)v : DxfVersion.Unknown;
                }
            return DxfVersion.Unknown;
        }

        /// <summary>Reads layers, blocks and the lines, polylines, circles, arcs, texts and inserts in them.</summary>
        public static DxfDocument Load(string file)
        {
            List<DxfGroup> groups;
            using (var stream = File.OpenRead(file))
                groups = DxfCodes.Read(stream);
            // Files of any version load here: for example, a file whose $ACADVER is missing gives
            // Unknown, which the constructor turns into AutoCad2007. netDxf's Load gives null for
            // files older than AutoCad2000.
            var doc = new DxfDocument(VersionOf(groups));
            var inserts = new List<KeyValuePair<List<DxfGroup>, EntityCollection>>();
            string section = null;
            Block block = null;
            int i = 0;
            while (i < groups.Count)
            {
                // One record: a 0 group and the groups up to the next one.
                int end = i + 1;
                while (end < groups.Count && groups[end].Code != 0)
                    end++;
                var record = groups.GetRange(i, end - i);
                string type = record[0].ToString();
                string Get(int code) => record.FirstOrDefault(g => g.Code == code).ToString() ?? "";
                if (type == "SECTION")
                    section = Get(2);
                else if (type == "LAYER" && section == "TABLES")
                {
                    var layer = doc.Layers.Add(new Layer(Get(2)));
                    // Only the true-colour group 420 is read: a layer without it becomes white
                    // (0xFFFFFF) even when group 62 gives a colour index, which netDxf reads.
                    int rgb = record.Any(g => g.Code == 420) ? record.First(g => g.Code == 420).Int : 0xFFFFFF;
                    layer.Color = new AciColor((byte)(rgb >> 16), (byte)(rgb >> 8), (byte)rgb);
                }
                else if (type == "BLOCK")
                    block = doc.Blocks.Add(new Block(Get(2)));
                else if (type == "ENDBLK")
                    block = null;
                else if (section == "ENTITIES" || section == "BLOCKS" && block != null)
                {
                    var target = section == "ENTITIES" ? doc.Entities : block.Entities;
                    if (type == "INSERT")
                        inserts.Add(new KeyValuePair<List<DxfGroup>, EntityCollection>(record, target));
                    else
                    {
                        // Entity types that ReadEntity does not know, dimensions and hatches among
                        // them, give null and are dropped; netDxf reads them all.
                        var entity = ReadEntity(type, record);
                        if (entity != null)
                        {
                            entity.Layer = doc.Layers[Get(8)] ?? doc.Layers.Add(new Layer(Get(8)));
                            target.Add(entity);
                        }
                    }
                }
                i = end;
            }
            foreach (var pair in inserts)
            {
                var r = pair.Key;
                double D(int code, double otherwise = 0) => r.Any(g => g.Code == code) ? r.First(g => g.Code == code).Double : otherwise;
                string name = r.First(g => g.Code == 2).ToString();
                var insert = new Insert(doc.Blocks[name] ?? new Block(name), new Vector2(D(10), D(20)))
                {
                    Scale = new Vector3(D(41, 1), D(42, 1), D(43, 1)),
                    Rotation = D(50)
                };
                string layerName = r.FirstOrDefault(g => g.Code == 8).ToString() ?? "0";
                insert.Layer = doc.Layers[layerName] ?? doc.Layers.Add(new Layer(layerName));
                pair.Value.Add(insert);
            }
            return doc;
        }

        private static EntityObject ReadEntity(string type, List<DxfGroup> r)
        {
            double D(int code) => r.Any(g => g.Code == code) ? r.First(g => g.Code == code).Double : 0;
            string S(int code) => r.Any(g => g.Code == code) ? r.First(g => g.Code == code).ToString() : "";
            switch (type)
            {
                case "LINE":
                    return new Line(new Vector2(D(10), D(20)), new Vector2(D(11), D(21)));
                case "LWPOLYLINE":
                    // Only vertex positions and the closed flag are read; bulges and widths, which
                    // netDxf keeps per vertex, are dropped.
                    var xs = r.Where(g => g.Code == 10).Select(g => g.Double).ToList();
                    var ys = r.Where(g => g.Code == 20).Select(g => g.Double).ToList();
                    return new LwPolyline(xs.Zip(ys, (x, y) => new Vector2(x, y)), (r.FirstOrDefault(g => g.Code == 70).Value == null ? 0 : r.First(g => g.Code == 70).Int & 1) == 1);
                case "CIRCLE":
                    return new Circle(new Vector2(D(10), D(20)), D(40));
                case "ARC":
                    return new Arc(new Vector2(D(10), D(20)), D(40), D(50), D(51));
                case "TEXT":
                    return new Text(S(1), new Vector2(D(10), D(20)), D(40)) { Rotation = D(50) };
                case "MTEXT":
                    return new MText(S(1).Replace("\\P", "\n"), new Vector2(D(10), D(20)), D(40)) { Rotation = D(50) };
                default:
                    return null;
            }
        }
    }

    /// <summary>The groups of a drawing being saved, and the handles given out.</summary>
    internal sealed class DxfOut
    {
        internal readonly List<DxfGroup> Groups = new List<DxfGroup>();
        private int next = 0x20;

        internal string NewHandle() => (next++).ToString("X", CultureInfo.InvariantCulture);

        internal void Add(int code, object value) => Groups.Add(new DxfGroup(code, value));

        internal void Point(int code, Vector3 p)
        {
            Add(code, p.X);
            Add(code + 10, p.Y);
            Add(code + 20, p.Z);
        }

        internal void Point(int code, Vector2 p) => Point(code, new Vector3(p.X, p.Y, 0));

        /// <summary>A symbol table; entries are table objects, or plain names.</summary>
        internal void Table<T>(string name, IList<T> entries, string subclass, Action<T, string> data)
        {
            string table = NewHandle();
            Add(0, "TABLE");
            Add(2, name);
            Add(5, table);
            Add(330, "0");
            Add(100, "AcDbSymbolTable");
            Add(70, entries.Count);
            if (name == "DIMSTYLE")
                Add(100, "AcDbDimStyleTable");
            foreach (var entry in entries)
            {
                string handle = NewHandle();
                if (entry is DxfObject obj)
                    obj.Handle = handle;
                Add(0, name);
                Add(name == "DIMSTYLE" ? 105 : 5, handle);
                Add(330, table);
                Add(100, "AcDbSymbolTableRecord");
                Add(100, subclass);
                Add(2, entry.ToString());
                Add(70, 0);
                data?.Invoke(entry, handle);
            }
            Add(0, "ENDTAB");
        }

        internal static double Distance(Vector2 a, Vector2 b) => Math.Sqrt((b.X - a.X) * (b.X - a.X) + (b.Y - a.Y) * (b.Y - a.Y));

        internal static double Angle(Vector2 from, Vector2 to) => Math.Atan2(to.Y - from.Y, to.X - from.X) * 180 / Math.PI;

        internal static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);

        internal static Vector3 Unit(Vector3 v)
        {
            double l = Math.Sqrt(v.X * v.X + v.Y * v.Y + v.Z * v.Z);
            return new Vector3(v.X / l, v.Y / l, v.Z / l);
        }
    }
}
