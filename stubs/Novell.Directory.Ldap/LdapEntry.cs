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
        foreach (Sdsp.DirectoryAttribute attribute in entry.Attributes.Values)
        {
            var values = attribute.GetValues(typeof(byte[])).Cast<byte[]>();
            attributes[attribute.Name] = new LdapAttribute(attribute.Name, values);
        }
    }

    public string Dn { get; }

    public LdapAttributeSet GetAttributeSet() => attributes;

    public LdapAttribute GetAttribute(string attrName) => attributes.GetAttribute(attrName);
}
