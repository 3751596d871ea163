// Stands in for Novell.Directory.Ldap.LdapAttribute (package Novell.Directory.Ldap.NETStandard, not served):
// an attribute's name and values, kept as bytes and read as UTF-8 strings.
using System.Text;

namespace Novell.Directory.Ldap;

public class LdapAttribute
{
    private readonly List<byte[]> values;

    public LdapAttribute(string attrName, string attrString)
        : this(attrName, new[] { Encoding.UTF8.GetBytes(attrString ?? throw new ArgumentNullException(nameof(attrString))) })
    {
    }

    internal LdapAttribute(string attrName, IEnumerable<byte[]> values)
    {
        Name = attrName ?? throw new ArgumentNullException(nameof(attrName));
        this.values = values.ToList();
    }

    public string Name { get; }

    public string StringValue => values.Count == 0 ? null : Encoding.UTF8.GetString(values[0]);

    public string[] StringValueArray => values.Select(v => Encoding.UTF8.GetString(v)).ToArray();

    public byte[] ByteValue => values.Count == 0 ? null : (byte[])values[0].Clone();

    public byte[][] ByteValueArray => values.Select(v => (byte[])v.Clone()).ToArray();
}
