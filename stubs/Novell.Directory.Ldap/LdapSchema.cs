// Stands in for Novell.Directory.Ldap.LdapSchema and LdapObjectClassSchema (package Novell.Directory.Ldap.NETStandard,
// not served): the object classes of a subschema entry, read from their RFC 4512 descriptions.
using System.Text.RegularExpressions;

namespace Novell.Directory.Ldap;

public class LdapSchema
{
    private readonly List<LdapObjectClassSchema> objectClasses;

    internal LdapSchema(LdapEntry subschema)
    {
        objectClasses = (subschema.GetAttribute("objectClasses")?.StringValueArray ?? Array.Empty<string>())
            .Select(LdapObjectClassSchema.Parse)
            .ToList();
    }

    public LdapObjectClassSchema GetObjectClassSchema(string name) =>
        objectClasses.FirstOrDefault(c => c.Names.Contains(name, StringComparer.OrdinalIgnoreCase));
}

public class LdapObjectClassSchema
{
    private static readonly Regex Token = new(@"\(|\)|'[^']*'|[^\s()']+", RegexOptions.Compiled);
    private static readonly string[] Flags = { "OBSOLETE", "ABSTRACT", "STRUCTURAL", "AUXILIARY" };

    public string[] Names { get; private set; } = Array.Empty<string>();

    public string[] RequiredAttributes { get; private set; } = Array.Empty<string>();

    public string[] OptionalAttributes { get; private set; } = Array.Empty<string>();

    /// <summary>Reads "( oid NAME 'x' ... MUST ( a $ b ) MAY c )".</summary>
    internal static LdapObjectClassSchema Parse(string description)
    {
        var tokens = Token.Matches(description).Select(m => m.Value).ToList();
        var schema = new LdapObjectClassSchema();
        // tokens[0] is "(", tokens[1] the OID; keywords follow.
        var i = 2;
        while (i < tokens.Count && tokens[i] != ")")
        {
            var keyword = tokens[i++].ToUpperInvariant();
            if (Flags.Contains(keyword))
                continue;

            var values = ReadValues(tokens, ref i);
            switch (keyword)
            {
                case "NAME": schema.Names = values; break;
                case "MUST": schema.RequiredAttributes = values; break;
                case "MAY": schema.OptionalAttributes = values; break;
            }
        }
        return schema;
    }

    // One value, or "( v1 $ v2 ... )"; quotes are taken off.
    private static string[] ReadValues(List<string> tokens, ref int i)
    {
        var values = new List<string>();
        if (i < tokens.Count && tokens[i] == "(")
        {
            i++;
            while (i < tokens.Count && tokens[i] != ")")
            {
                if (tokens[i] != "$")
                    values.Add(tokens[i].Trim('\''));
                i++;
            }
            i++;
        }
        else if (i < tokens.Count)
        {
            values.Add(tokens[i++].Trim('\''));
        }
        return values.ToArray();
    }
}
