// Stands in for Novell.Directory.Ldap.LdapEntry (package Novell.Directory.Ldap.NETStandard, not served):
// one directory entry, built from a System.DirectoryServices.Protocols search result entry.
using Sdsp = System.DirectoryServices.Protocols;

namespace Novell.Directory.Ldap;

public class LdapEntry
{
    private readonly LdapAttributeSet attributes = new();

    internal LdapEntry(Sdsp.SearchResultEntry entry)
    {
        Dn = entry.DistinguishedName;
        foreach (string name in entry.Attributes.AttributeNames)
        {
            var values = entry.Attributes[name].GetValues(typeof(byte[])).Cast<byte[]>();
            attributes[name] = new LdapAttribute(name, values);
        }
    }

    public string Dn { get; }

    public LdapAttributeSet GetAttributeSet() => attributes;

    public LdapAttribute GetAttribute(string attrName) => attributes.GetAttribute(attrName);
}
