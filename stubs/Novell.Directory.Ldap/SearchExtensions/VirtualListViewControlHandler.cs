// Stands in for Novell.Directory.Ldap.SearchExtensions.VirtualListViewControlHandler and the SearchUsingVlv extension
// (package Novell.Directory.Ldap.NETStandard, not served): every entry of a search, sorted on the server, read page by
// page; the pages are fetched with simple paged results (RFC 2696) through System.DirectoryServices.Protocols.
using Novell.Directory.Ldap.Controls;

namespace Novell.Directory.Ldap.SearchExtensions;

public class VirtualListViewControlHandler
{
    private readonly LdapConnection connection;

    public VirtualListViewControlHandler(LdapConnection connection)
    {
        this.connection = connection ?? throw new ArgumentNullException(nameof(connection));
    }

    public List<LdapEntry> SearchUsingVlv(LdapSortControl sortControl, SearchOptions options)
    {
        var constraints = options.SearchConstraints ?? connection.SearchConstraints;
        return connection.Run(options.SearchBase, options.Scope, options.Filter, options.TargetAttributes,
            options.TypesOnly, constraints, sortControl?.ToRequestControl());
    }
}

public static class LdapConnectionSearchExtensions
{
    public static List<LdapEntry> SearchUsingVlv(this LdapConnection connection, LdapSortControl sortControl,
        SearchOptions options)
        => new VirtualListViewControlHandler(connection).SearchUsingVlv(sortControl, options);
}
