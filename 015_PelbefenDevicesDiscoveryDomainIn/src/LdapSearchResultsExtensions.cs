/*
 * Drains LDAP search results into objects of the requested class, wrapping each entry without
 * checking its type.
 */
using Novell.Directory.Ldap;

namespace Pelbefen.DevicesDiscovery.Domain.Infrastructure
{
    public static class LdapSearchResultsExtensions
    {
        public static List<T> ConvertTo<T>(this ILdapSearchResults ldapEntries)
            where T : LdapObject, new()
        {
            var ldapObjects = new List<T>();
            // Any exception from reading or wrapping an entry drops that entry and the loop goes
            // on, so the list can be shorter than the result set without any error.
            while (ldapEntries.HasMore())
            {
                try
                {
                    var entry = ldapEntries.Next();
                    var instance = new T();
                    instance.Initialize(entry);
                    ldapObjects.Add(instance);
                }
                catch { }
            }
            return ldapObjects;
        }
    }
}
