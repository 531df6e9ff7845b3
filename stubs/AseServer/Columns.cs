// Stand-in for an ASE server: ASE's data types as declared in SQL, and how a result column of
// each is described and sent in TDS 5.0.
using System.Globalization;
using System.Numerics;
using System.Text;
using System.Text.RegularExpressions;

namespace AseServer;

// A declared type: its systypes row (usertype, ASE type code) and its length, precision, scale.
public record AseType(string Name, int UserType, int Type, int Length, int? Precision, int? Scale, bool Identity)
{
    private static readonly Dictionary<string, (int UserType, int Type, int Length)> Types = new()
    {
        ["char"] = (1, 47, 1), ["varchar"] = (2, 39, 1), ["binary"] = (3, 45, 1), ["varbinary"] = (4, 37, 1),
        ["tinyint"] = (5, 48, 1), ["smallint"] = (6, 52, 2), ["int"] = (7, 56, 4), ["integer"] = (7, 56, 4),
        ["float"] = (8, 62, 8), ["double precision"] = (8, 62, 8), ["numeric"] = (10, 63, 0), ["money"] = (11, 60, 8),
        ["datetime"] = (12, 61, 8), ["bit"] = (16, 50, 1), ["text"] = (19, 35, 16), ["image"] = (20, 34, 16),
        ["smallmoney"] = (21, 122, 4), ["smalldatetime"] = (22, 58, 4), ["real"] = (23, 59, 4),
        ["decimal"] = (26, 55, 0), ["unichar"] = (34, 135, 2), ["univarchar"] = (35, 155, 2), ["date"] = (37, 49, 4),
        ["time"] = (38, 51, 4), ["bigint"] = (43, 191, 8),
    };

    // The built-in rows of systypes.
    public static IEnumerable<AseType> BuiltIn =>
        Types.Where(t => t.Key != "integer" && t.Key != "double precision").Select(t => Parse(t.Key));

    public static int NumericBytes(int precision) => 1 + (int)Math.Ceiling(precision * Math.Log2(10) / 8);

    // Parses a declaration such as "varchar(20)", "numeric(10,2)" or "numeric identity(10,0)";
    // null when the name is not one of ASE's types.
    public static AseType Parse(string declaration)
    {
        if (declaration == null)
            return null;
        var match = Regex.Match(declaration.Trim().ToLowerInvariant(), @"^([a-z ]+?)\s*(?:\(\s*(\d+)\s*(?:,\s*(\d+)\s*)?\))?$");
        if (!match.Success)
            return null;
        string name = match.Groups[1].Value.Trim();
        bool identity = name.EndsWith(" identity");
        if (identity)
            name = name[..^" identity".Length].TrimEnd();
        if (!Types.TryGetValue(name, out var type))
            return null;
        int? first = match.Groups[2].Success ? int.Parse(match.Groups[2].Value) : null;
        int? second = match.Groups[3].Success ? int.Parse(match.Groups[3].Value) : null;
        if (type.Type is 63 or 55)
        {
            int precision = first ?? 18;
            return new AseType(name, type.UserType, type.Type, NumericBytes(precision), precision, second ?? 0, identity);
        }
        int length = type.Type is 47 or 39 or 45 or 37 or 135 or 155 ? (first ?? 1) * type.Length : type.Length;
        return new AseType(name, type.UserType, type.Type, length, null, null, identity);
    }
}

// One column of a result as it goes on the wire: its TDS type, and how its values are written.
public class Column
{
    public string Name;
    public byte Type;
    public int Length;
    public byte Precision, Scale;

    private static readonly DateTime Epoch = new(1900, 1, 1);

    public static Column For(string name, AseType type, IEnumerable<object> values)
    {
        if (type != null)
        {
            switch (type.Type)
            {
                case 47 or 39 or 135 or 155:
                    return new Column { Name = name, Type = (byte)(type.Length > 255 ? 175 : 39), Length = type.Length };
                case 45 or 37:
                    return new Column { Name = name, Type = 37, Length = Math.Min(type.Length, 255) };
                case 48 or 52 or 56 or 191:
                    return new Column { Name = name, Type = 38, Length = type.Length };
                case 62 or 59:
                    return new Column { Name = name, Type = 109, Length = type.Length };
                case 63 or 55:
                    return new Column { Name = name, Type = (byte)(type.Type == 63 ? 108 : 106), Length = type.Length,
                        Precision = (byte)type.Precision, Scale = (byte)type.Scale };
                case 61 or 58:
                    return new Column { Name = name, Type = 111, Length = type.Length };
                case 49:
                    return new Column { Name = name, Type = 123, Length = 4 };
                case 51:
                    return new Column { Name = name, Type = 147, Length = 4 };
                case 50:
                    return new Column { Name = name, Type = 50, Length = 1 };
                case 35 or 34:
                    return new Column { Name = name, Type = (byte)type.Type, Length = int.MaxValue };
            }
        }

        // An expression: the column takes the kind of its values.
        var present = values.Where(v => v is not DBNull).ToList();
        if (present.Count > 0 && present.All(v => v is long))
            return new Column { Name = name, Type = 38, Length = present.All(v => (long)v is >= int.MinValue and <= int.MaxValue) ? 4 : 8 };
        if (present.Count > 0 && present.All(v => v is long or double))
            return new Column { Name = name, Type = 109, Length = 8 };
        if (present.Count > 0 && present.All(v => v is byte[]))
            return new Column { Name = name, Type = 37, Length = Math.Min(255, Math.Max(1, present.Max(v => ((byte[])v).Length))) };
        int longest = present.Select(v => Encoding.UTF8.GetByteCount(Text(v))).DefaultIfEmpty(1).Max();
        return new Column { Name = name, Type = (byte)(longest > 255 ? 175 : 39), Length = Math.Max(longest, 1) };
    }

    public void WriteInfo(BinaryWriter w)
    {
        switch (Type)
        {
            case 50:
                break;
            case 35 or 34:
                w.Write(Length);
                w.Write((ushort)0);
                break;
            case 175:
                w.Write(Length);
                break;
            case 108 or 106:
                w.Write((byte)Length);
                w.Write(Precision);
                w.Write(Scale);
                break;
            default:
                w.Write((byte)Length);
                break;
        }
    }

    private static string Text(object value) => value switch
    {
        byte[] bytes => Encoding.UTF8.GetString(bytes),
        double d => d.ToString("R", CultureInfo.InvariantCulture),
        _ => Convert.ToString(value, CultureInfo.InvariantCulture),
    };

    public static DateTime? ParseDate(object value)
    {
        if (value is DBNull)
            return null;
        // ASE writes milliseconds after a colon: "Jan 31 2024 12:00:00:000AM".
        string text = Regex.Replace(Text(value), @"(\d+:\d+:\d+):(\d+)", "$1.$2");
        return DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date) ? date : null;
    }

    public void WriteValue(BinaryWriter w, object value)
    {
        switch (Type)
        {
            case 39 or 37:
                byte[] bytes = value is DBNull ? [] : value as byte[] ?? Encoding.UTF8.GetBytes(Text(value));
                // A zero length is a null; an empty string goes as one blank, as on ASE.
                if (bytes.Length == 0 && value is not DBNull)
                    bytes = Type == 39 ? [(byte)' '] : [0];
                bytes = bytes.Take(Length).ToArray();
                w.Write((byte)bytes.Length);
                w.Write(bytes);
                break;
            case 175:
                byte[] text = value is DBNull ? [] : Encoding.UTF8.GetBytes(Text(value));
                w.Write(text.Length);
                w.Write(text);
                break;
            case 35 or 34:
                if (value is DBNull)
                {
                    w.Write((byte)0);
                    break;
                }
                byte[] blob = value as byte[] ?? Encoding.UTF8.GetBytes(Text(value));
                w.Write((byte)16);
                // This stub sends the text pointer and timestamp as zero bytes, whereas ASE sends
                // the value's actual pointer and timestamp.
                w.Write(new byte[16 + 8]);
                w.Write(blob.Length);
                w.Write(blob);
                break;
            case 50:
                w.Write((byte)(value is DBNull ? 0 : Convert.ToInt64(value) != 0 ? 1 : 0));
                break;
            case 38:
                if (!TryNumber(value, out decimal integer))
                {
                    w.Write((byte)0);
                    break;
                }
                w.Write((byte)Length);
                long whole = (long)integer;
                if (Length == 1) w.Write((byte)whole);
                else if (Length == 2) w.Write((short)whole);
                else if (Length == 4) w.Write((int)whole);
                else w.Write(whole);
                break;
            case 109:
                if (!TryDouble(value, out double real))
                {
                    w.Write((byte)0);
                    break;
                }
                w.Write((byte)Length);
                if (Length == 4) w.Write((float)real);
                else w.Write(real);
                break;
            case 108 or 106:
                if (!TryNumber(value, out decimal number))
                {
                    w.Write((byte)0);
                    break;
                }
                var scaled = new BigInteger(Math.Round(number * (decimal)Math.Pow(10, Scale), MidpointRounding.AwayFromZero));
                byte[] magnitude = BigInteger.Abs(scaled).ToByteArray(isUnsigned: true, isBigEndian: true);
                w.Write((byte)Length);
                w.Write((byte)(scaled.Sign < 0 ? 1 : 0));
                w.Write(new byte[Length - 1 - magnitude.Length]);
                w.Write(magnitude);
                break;
            case 111 or 123 or 147:
                DateTime? date = ParseDate(value);
                if (date == null)
                {
                    w.Write((byte)0);
                    break;
                }
                var d = date.Value;
                int days = (d.Date - Epoch).Days;
                w.Write((byte)Length);
                if (Type == 123)
                    w.Write(days);
                else if (Type == 147)
                    w.Write((int)Math.Round(d.TimeOfDay.TotalMilliseconds * 0.3));
                else if (Length == 4)
                {
                    w.Write((ushort)days);
                    w.Write((ushort)d.TimeOfDay.TotalMinutes);
                }
                else
                {
                    w.Write(days);
                    w.Write((int)Math.Round(d.TimeOfDay.TotalMilliseconds * 0.3));
                }
                break;
        }
    }

    private static bool TryNumber(object value, out decimal number)
    {
        number = 0;
        return value is not DBNull && decimal.TryParse(Text(value), NumberStyles.Float, CultureInfo.InvariantCulture, out number);
    }

    private static bool TryDouble(object value, out double number)
    {
        number = 0;
        return value is not DBNull && double.TryParse(Text(value), NumberStyles.Float, CultureInfo.InvariantCulture, out number);
    }
}
