// Stands in for CPI.DirectoryServices.DN, RDN and RDNComponent: a distinguished name such as
// "OU=Sales,DC=example,DC=com" parsed into its relative names (left to right) and, for each, its
// attribute type and value parts, with RFC 4514 escapes and quoted values decoded.
using System.Globalization;
using System.Text;

namespace CPI.DirectoryServices;

public class DN
{
    public DN(string dnString)
    {
        if (dnString == null) throw new ArgumentNullException(nameof(dnString));

        var rdns = new List<RDN>();
        if (dnString.Trim().Length > 0)
        {
            foreach (var rdnText in SplitUnescaped(dnString, ',', ';'))
                rdns.Add(new RDN(rdnText));
        }
        RDNs = rdns;
    }

    /// <summary>The relative names, the leftmost (most specific) first.</summary>
    public IList<RDN> RDNs { get; }

    public override string ToString() => string.Join(",", RDNs);

    /// <summary>
    /// Splits on separators that are neither escaped with a backslash nor inside double quotes.
    /// </summary>
    internal static List<string> SplitUnescaped(string text, params char[] separators)
    {
        var parts = new List<string>();
        var current = new StringBuilder();
        bool quoted = false;
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            if (c == '\\' && i + 1 < text.Length)
            {
                current.Append(c).Append(text[++i]);
                continue;
            }
            if (c == '"') quoted = !quoted;
            if (!quoted && Array.IndexOf(separators, c) >= 0)
            {
                parts.Add(current.ToString());
                current.Clear();
                continue;
            }
            current.Append(c);
        }
        if (quoted) throw new ArgumentException("Unterminated quoted value in distinguished name: " + text);
        parts.Add(current.ToString());
        return parts;
    }
}

public class RDN
{
    public RDN(string rdnString)
    {
        var components = new List<RDNComponent>();
        foreach (var part in DN.SplitUnescaped(rdnString, '+'))
            components.Add(new RDNComponent(part));
        Components = components;
    }

    /// <summary>The type=value parts; more than one for a multi-valued RDN joined with '+'.</summary>
    public IList<RDNComponent> Components { get; }

    public override string ToString() => string.Join("+", Components);
}

public class RDNComponent
{
    public RDNComponent(string componentString)
    {
        int equals = IndexOfUnescaped(componentString, '=');
        if (equals <= 0)
            throw new ArgumentException("Invalid relative distinguished name component: " + componentString);

        ComponentType = componentString.Substring(0, equals).Trim();
        ComponentValue = Unescape(componentString.Substring(equals + 1).Trim());
    }

    public string ComponentType { get; }

    public string ComponentValue { get; }

    public override string ToString() => ComponentType + "=" + Escape(ComponentValue);

    private static int IndexOfUnescaped(string text, char value)
    {
        for (int i = 0; i < text.Length; i++)
        {
            if (text[i] == '\\') { i++; continue; }
            if (text[i] == value) return i;
        }
        return -1;
    }

    private static string Unescape(string value)
    {
        if (value.Length >= 2 && value[0] == '"' && value[^1] == '"')
            value = value.Substring(1, value.Length - 2);

        var bytes = new List<byte>();
        var result = new StringBuilder();
        void FlushBytes()
        {
            if (bytes.Count == 0) return;
            result.Append(Encoding.UTF8.GetString(bytes.ToArray()));
            bytes.Clear();
        }

        for (int i = 0; i < value.Length; i++)
        {
            char c = value[i];
            if (c == '\\' && i + 1 < value.Length)
            {
                if (i + 2 < value.Length
                    && Uri.IsHexDigit(value[i + 1]) && Uri.IsHexDigit(value[i + 2]))
                {
                    bytes.Add(byte.Parse(value.Substring(i + 1, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
                    i += 2;
                    continue;
                }
                FlushBytes();
                result.Append(value[++i]);
                continue;
            }
            FlushBytes();
            result.Append(c);
        }
        FlushBytes();
        return result.ToString();
    }

    private static string Escape(string value)
    {
        var result = new StringBuilder();
        for (int i = 0; i < value.Length; i++)
        {
            char c = value[i];
            bool special = c is ',' or '+' or '"' or '\\' or '<' or '>' or ';' or '='
                || (i == 0 && (c == ' ' || c == '#'))
                || (i == value.Length - 1 && c == ' ');
            if (special) result.Append('\\');
            result.Append(c);
        }
        return result.ToString();
    }
}
