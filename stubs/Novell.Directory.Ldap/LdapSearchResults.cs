// Stands in for Novell.Directory.Ldap.ILdapSearchResults / LdapSearchResults (package Novell.Directory.Ldap.NETStandard,
// not served): the entries a System.DirectoryServices.Protocols search returned, read with HasMore/Next or enumerated.
using System.Collections;

namespace Novell.Directory.Ldap;

public interface ILdapSearchResults : IEnumerable<LdapEntry>
{
    bool HasMore();

    LdapEntry Next();
}

public class LdapSearchResults : ILdapSearchResults
{
    private readonly List<LdapEntry> entries;
    private int position;

    internal LdapSearchResults(List<LdapEntry> entries) => this.entries = entries;

    public bool HasMore() => position < entries.Count;

    public LdapEntry Next() => HasMore()
        ? entries[position++]
        : throw new InvalidOperationException("No more search results.");

    public IEnumerator<LdapEntry> GetEnumerator()
    {
        while (HasMore())
            yield return Next();
    }

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
