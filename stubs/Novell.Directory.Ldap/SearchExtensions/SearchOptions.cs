// Stands in for Novell.Directory.Ldap.SearchExtensions.SearchOptions (package Novell.Directory.Ldap.NETStandard,
// not served): the parameters of a search run through SearchUsingVlv.
namespace Novell.Directory.Ldap.SearchExtensions;

public class SearchOptions
{
    public SearchOptions(string searchBase, int scope, string filter, string[] targetAttributes, bool typesOnly = false,
        LdapSearchConstraints searchConstraints = null)
    {
        SearchBase = searchBase;
        Scope = scope;
        Filter = filter;
        TargetAttributes = targetAttributes;
        TypesOnly = typesOnly;
        SearchConstraints = searchConstraints;
    }

    public string SearchBase { get; }

    public int Scope { get; }

    public string Filter { get; }

    public string[] TargetAttributes { get; }

    public bool TypesOnly { get; }

    public LdapSearchConstraints SearchConstraints { get; }
}
