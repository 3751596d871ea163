/*
 * Runs LDAP searches and turns the returned entries into typed objects. When pagination is
 * requested for a subtree search, results come through a virtual list view sorted by name; any
 * other search is a plain search. For group types, the paged path also reads the member attribute
 * in ranged chunks and attaches the collected values to each group. The untyped overload picks the
 * concrete class of each entry from its objectClass values, while the generic one creates whatever
 * T the caller asks for.
 */
using Novell.Directory.Ldap;
using Novell.Directory.Ldap.Controls;
using Novell.Directory.Ldap.SearchExtensions;


namespace Pelbefen.DevicesDiscovery.Domain.Infrastructure
{
    public static class LdapConnectionExtensions
    {
        /// <summary>
        /// The caller fixes the result type T. Unless the paged path is taken, entries go through
        /// ConvertTo, which drops any entry that fails.
        /// </summary>
        public static List<T> Search<T>(
            this LdapConnection connection,
            string @base,
            int scope, string filter,
            string[] attrs = default,
            bool pagination = false)
            where T : LdapObject, new()
        {
            // Maps a group's DN to every member value collected across range chunks; it is filled
            // only when T is LdapUserGroup.
            var extGroupMembers = new Dictionary<string, List<string>>();

            var searchConstraints = connection.SearchConstraints;
            // Raises the result cap on the connection's search constraints before either search
            // path uses them.
            searchConstraints.MaxResults = 99999;

            // Paging is used only for subtree scope; a base or one-level search with pagination
            // set falls through to the plain search below.
            if (pagination && scope == LdapConnection.ScopeSub)
            {
                var options = new SearchOptions(@base, scope, filter, attrs, false, searchConstraints);
                var vlvHandler = new VirtualListViewControlHandler(connection);
                var vlvSortControl = new LdapSortControl(new LdapSortKey("name"), true);

                var results = connection.SearchUsingVlv(vlvSortControl, options);
                // A group with many members returns member values in ranges such as
                // member;range=0-1499, so the full list needs further reads of the same entry.
                if (typeof(T) == typeof(LdapUserGroup))
                {                    
                    foreach (var entry in results)
                    {
                        extGroupMembers[entry.Dn] = new List<string>();
                        var member = entry;
                        // Counts the chunks requested so far; it starts at 1 because the first
                        // chunk arrived with the search result itself.
                        var rangeMarker = 1;
                        while (true)
                        {
                            var memberRange = member.GetAttributeSet().FirstOrDefault(x => x.Key.StartsWith("member;range"));
                            // No ranged member attribute means the entry has no ranged member
                            // values, and the group then keeps an empty list.
                            if (memberRange.Key == null || memberRange.Value == null)
                                break;
                            
                            extGroupMembers[member.Dn].AddRange(memberRange.Value.StringValueArray);

                            // A range ending in * is the last chunk. The marker check stops after
                            // the initial chunk plus 100 fetched ones, so at most 101 chunks are
                            // read.
                            if (memberRange.Key.EndsWith("*") || rangeMarker > 100)
                                break;                            
                            {
                                // For example, rangeMarker 1 requests member;range=1500-2999 and
                                // rangeMarker 2 requests 3000-4499, so each read follows the
                                // values already held.
                                var prev = rangeMarker * 1500;
                                var next = prev + 1500 - 1;
                                // Scope 0 reads only this entry and asks only for the next member
                                // range.
                                member = connection.Search(entry.Dn, 0, "(objectClass=*)", new[] { $"member;range={prev}-{next}" }, false, (LdapSearchConstraints)null).FirstOrDefault();
                            }

                            rangeMarker++;
                        }
                    }
                }

                // Each result becomes a T. For groups, the gathered members are matched by DN and
                // placed in ExtendedMembers.
                return results.ConvertAll(x =>
                {
                    var instance = new T();
                    instance.Initialize(x);
                    if (instance is LdapUserGroup g && extGroupMembers.TryGetValue(instance.DistinguishedName, out var customMembers))
                        g.ExtendedMembers = customMembers.ToArray();
                    return instance;
                });
            }

            return connection.Search(@base, scope, filter, attrs, false, searchConstraints).ConvertTo<T>();
        }

        /// <summary>
        /// The class of each object comes from ConvertToLdapObject, so one call can return users,
        /// workstations and OUs mixed together. An entry whose read or conversion throws is skipped
        /// and not reported.
        /// </summary>
        public static List<LdapObject> Search(
            this LdapConnection connection,
            string @base,
            int scope, string filter,
            string[] attrs = default,
            bool pagination = false)
        {
            var searchConstraints = connection.SearchConstraints;
            searchConstraints.MaxResults = 99999;

            var ldapObjects = new List<LdapObject>();

            if (pagination && scope == LdapConnection.ScopeSub)
            {
                var options = new SearchOptions(@base, scope, filter, attrs, false, searchConstraints);
                var vlvHandler = new VirtualListViewControlHandler(connection);
                var vlvSortControl = new LdapSortControl(new LdapSortKey("name"), true);

                foreach (var entry in connection.SearchUsingVlv(vlvSortControl, options))
                {
                    try
                    {
                        var instance = ConvertToLdapObject(entry);
                        ldapObjects.Add(instance);
                    }
                    catch { }
                }
            }
            else
            {
                var results = connection.Search(@base, scope, filter, attrs, false, searchConstraints);
                while (results.HasMore())
                {
                    try
                    {
                        var entry = results.Next();
                        var instance = ConvertToLdapObject(entry);
                        ldapObjects.Add(instance);
                    }
                    catch { }
                }
            }

            return ldapObjects;
        }
        /// <summary>
        /// Person is checked before workstation, but IsPerson excludes computers, so a computer
        /// entry still becomes LdapWorkstation. Anything that matches no test becomes a plain
        /// LdapObject.
        /// </summary>
        static LdapObject ConvertToLdapObject(LdapEntry entry)
        {
            LdapObject instance = null;
            if (entry.IsPerson())
                instance = new LdapUser();
            else if (entry.IsWorkstation())
                instance = new LdapWorkstation();
            else if (entry.IsOrganizationalUnit())
                instance = new LdapOrganizationalUnit();
            else
                instance = new LdapObject();

            instance.Initialize(entry);
            return instance;
        }
    }
}
