/*
 * Classifies directory entries by their objectClass values. Each test requires every listed class
 * to be present, and the comparison is case-sensitive.
 */
using Novell.Directory.Ldap;

namespace Pelbefen.DevicesDiscovery.Domain.Infrastructure
{
    public static class LdapEntryExtensions
    {
        private static readonly string[] userClasses = new[] { "person", "user" };
        private static readonly string[] workstationClasses = new[] { "computer" };
        private static readonly string[] ouClasses = new[] { "organizationalUnit" };

        public static List<string> GetObjectClasses(this LdapEntry entry)
        {
            // The entry must carry objectClass among its returned attributes for the checks below
            // to work.
            var attribute = entry.GetAttribute("objectClass");
            return attribute.StringValueArray.ToList();
        }

        /// <summary>
        /// Computer entries also list person and user, so workstations are excluded explicitly to
        /// keep the two tests disjoint.
        /// </summary>
        public static bool IsPerson(this LdapEntry entry) => userClasses.All(GetObjectClasses(entry).Contains) && !IsWorkstation(entry);

        public static bool IsWorkstation(this LdapEntry entry) => workstationClasses.All(GetObjectClasses(entry).Contains);

        public static bool IsOrganizationalUnit(this LdapEntry entry) => ouClasses.All(GetObjectClasses(entry).Contains);
    }
}
