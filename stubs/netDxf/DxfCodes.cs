// Stand-in for netDxf: DXF group codes written and read as text or in the binary form.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace netDxf
{
    /// <summary>One group: a code and its value.</summary>
    internal struct DxfGroup
    {
        public int Code;
        public object Value;

        public DxfGroup(int code, object value)
        {
            Code = code;
            Value = value;
        }

        public override string ToString() => Convert.ToString(Value, CultureInfo.InvariantCulture);

        public double Double => Convert.ToDouble(Value, CultureInfo.InvariantCulture);

        public int Int => Convert.ToInt32(Value, CultureInfo.InvariantCulture);
    }

    internal static class DxfCodes
    {
        internal const string BinarySentinel = "AutoCAD Binary DXF\r\n\u001a\0";

        private enum Kind { Text, Double, Int16, Int32, Int64, Bool }

        // The value type that each range of group codes carries.
        private static Kind KindOf(int code)
        {
            if (code >= 10 && code <= 59 || code >= 110 && code <= 149 || code >= 210 && code <= 239
                || code >= 460 && code <= 469 || code >= 1010 && code <= 1059)
                return Kind.Double;
            if (code >= 60 && code <= 79 || code >= 170 && code <= 179 || code >= 270 && code <= 289
                || code >= 370 && code <= 389 || code >= 400 && code <= 409 || code >= 1060 && code <= 1070)
                return Kind.Int16;
            if (code >= 90 && code <= 99 || code >= 420 && code <= 429 || code >= 440 && code <= 459 || code == 1071)
                return Kind.Int32;
            if (code >= 160 && code <= 169)
                return Kind.Int64;
            if (code >= 290 && code <= 299)
                return Kind.Bool;
            // Codes 310 to 319 and 1004 also fall to text here, so the binary form writes them as
            // null-terminated strings rather than as the length-prefixed byte chunks that binary
            // DXF uses for them.
            return Kind.Text;
        }

        internal static void Write(Stream stream, List<DxfGroup> groups, bool binary)
        {
            if (!binary)
            {
                var text = new StreamWriter(stream, new UTF8Encoding(false)) { NewLine = "\r\n" };
                foreach (var g in groups)
                {
                    text.WriteLine(g.Code.ToString(CultureInfo.InvariantCulture).PadLeft(3));
                    text.WriteLine(g.Value is double d ? d.ToString("0.0###############", CultureInfo.InvariantCulture)
                        : g.Value is bool b ? (b ? "1" : "0") : g.ToString());
                }
                text.Flush();
                return;
            }
            var w = new BinaryWriter(stream, Encoding.UTF8, true);
            w.Write(Encoding.ASCII.GetBytes(BinarySentinel));
            foreach (var g in groups)
            {
                w.Write((short)g.Code);
                switch (KindOf(g.Code))
                {
                    case Kind.Double: w.Write(g.Double); break;
                    case Kind.Int16: w.Write((short)g.Int); break;
                    case Kind.Int32: w.Write(g.Int); break;
                    case Kind.Int64: w.Write(Convert.ToInt64(g.Value)); break;
                    case Kind.Bool: w.Write((byte)(Convert.ToBoolean(g.Value) ? 1 : 0)); break;
                    default:
                        w.Write(Encoding.UTF8.GetBytes(g.ToString()));
                        w.Write((byte)0);
                        break;
                }
            }
            w.Flush();
        }

        internal static List<DxfGroup> Read(Stream stream)
        {
            var groups = new List<DxfGroup>();
            var head = new byte[BinarySentinel.Length];
            int n = stream.Read(head, 0, head.Length);
            if (n == head.Length && Encoding.ASCII.GetString(head) == BinarySentinel)
            {
                var r = new BinaryReader(stream, Encoding.UTF8);
                while (stream.Position < stream.Length)
                {
                    int code = r.ReadInt16();
                    object value;
                    switch (KindOf(code))
                    {
                        case Kind.Double: value = r.ReadDouble(); break;
                        case Kind.Int16: value = r.ReadInt16(); break;
                        case Kind.Int32: value = r.ReadInt32(); break;
                        case Kind.Int64: value = r.ReadInt64(); break;
                        case Kind.Bool: value = r.ReadByte() != 0; break;
                        default:
                            var bytes = new List<byte>();
                            for (byte c = r.ReadByte(); c != 0; c = r.ReadByte())
                                bytes.Add(c);
                            value = Encoding.UTF8.GetString(bytes.ToArray());
                            break;
                    }
                    groups.Add(new DxfGroup(code, value));
                }
                return groups;
            }
            stream.Position = 0;
            var text = new StreamReader(stream, Encoding.UTF8);
            string codeLine;
            while ((codeLine = text.ReadLine()) != null)
            {
                string valueLine = text.ReadLine() ?? string.Empty;
                if (codeLine.Trim().Length == 0)
                    continue;
                // Values from a text file stay trimmed strings whatever their code's type;
                // DxfGroup's Double and Int convert them only when asked.
                groups.Add(new DxfGroup(int.Parse(codeLine.Trim(), CultureInfo.InvariantCulture), valueLine.Trim()));
            }
            return groups;
        }
    }
}
