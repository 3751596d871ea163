namespace Pelbefen.DevicesDiscovery.Domain.Infrastructure
{
    /// <summary>
    /// Provides commonly used LDAP filter strings for discovery queries.
    /// </summary>
    public static class LdapFilter
    {
        /// <summary>Filter that matches all computer objects.</summary>
        public const string Workstations = "(objectCategory=computer)";

        /// <summary>Filter that matches all domain user objects.</summary>
        public const string Users = "(&(objectCategory=person)(objectClass=user))";

        /// <summary>Filter that matches all domain group objects.</summary>
        public const string UserGroups = "(&(objectCategory=group)(objectClass=group))";

        /// <summary>Filter that matches all organizational unit objects.</summary>
        public const string OrganizationalUnit = "(objectCategory=organizationalUnit)";

        /// <summary>Filter that matches computers, users, and organizational units.</summary>
        public const string WorkstationUsersOUs = "(|" + Workstations + Users + OrganizationalUnit + ")";
    }
}
