/*
 * Answers directory queries over one bound LDAP connection. It fetches OUs, users, groups,
 * workstations and configuration items under a base DN, builds child trees, lists the schema
 * attributes of the user, contact and computer classes, and adds attribute values. Every query
 * goes through the connection search extensions and passes on the pagination flag fixed at
 * construction. Each Get method supplies a default filter only when the caller passes null or
 * empty. The context disposes the connection in Dispose, so the connection can't be used
 * afterwards.
 */
using Pelbefen.DevicesDiscovery.Domain;
using Pelbefen.Shared.Domain;
using Pelbefen.Shared.Domain.Discovery;
using Novell.Directory.Ldap;
using System.Runtime.InteropServices;


namespace Pelbefen.DevicesDiscovery.Domain.Infrastructure
{
    public class LdapDiscoveryContext : IDomainDiscoveryContext
    {
        /// <summary>
        /// Owned by this context: Dispose closes it, so code that outlives the context must not
        /// share it.
        /// </summary>
        private LdapConnection connection;
        /// <summary>
        /// Passed to every search, but it only takes effect for subtree scope (2).
        /// </summary>
        private readonly bool pagination;

        public LdapDiscoveryContext(LdapConnection connection, bool pagination = false)
        {
            this.connection = connection;
            this.pagination = pagination;
        }

        /// <summary>
        /// Scope follows LDAP numbering: 0 is the base entry, 1 is one level and 2 is the whole
        /// subtree. Only this method forwards a custom attribute list; null requests all
        /// attributes.
        /// </summary>
        public IEnumerable<IDomainOrganizationalUnit> GetNodeOrganizationUnits(string baseDistinguishedName, int scope = 2,
            string ldapFilter = "",
            string[] properties = null)
        {
            var filter = string.IsNullOrEmpty(ldapFilter) ? "(objectCategory=organizationalUnit)" : ldapFilter;
            return connection.Search<LdapOrganizationalUnit>(baseDistinguishedName, scope, filter, properties, pagination);
        }

        public IEnumerable<IDomainUser> GetNodeUsers(string baseDistinguishedName, string ldapFilter = "", int scope = 2)
        {
            var filter = string.IsNullOrEmpty(ldapFilter) ? "(&(objectCategory=person)(objectClass=user))" : ldapFilter;
            return connection.Search<LdapUser>(baseDistinguishedName, scope, filter, pagination: pagination);
        }

        /// <summary>
        /// Typed as LdapUserGroup, so the paged search also collects ranged member values.
        /// </summary>
        public IEnumerable<IDomainUserGroup> GetNodeUserGroups(string baseDistinguishedName, string ldapFilter = "", int scope = 2)
        {
            var filter = string.IsNullOrEmpty(ldapFilter) ? "(&(objectCategory=group)(objectClass=group))" : ldapFilter;
            return connection.Search<LdapUserGroup>(baseDistinguishedName, scope, filter, pagination: pagination);
        }

        public IEnumerable<IDomainWorkstation> GetNodeWorkstations(string baseDistinguishedName, string ldapFilter = "",
            int scope = 2)
        {
            var filter = string.IsNullOrEmpty(ldapFilter) ? "(objectCategory=computer)" : ldapFilter;
            return connection.Search<LdapWorkstation>(baseDistinguishedName, scope, filter, pagination: pagination);
        }
        /// <summary>
        /// Uses the same group filter as GetNodeUserGroups but maps to LdapConfigurationItem, so no
        /// ranged member expansion takes place.
        /// </summary>
        public IEnumerable<IDomainConfigurationItem> GetNodeConfigurationItems(string baseDistinguishedName, string ldapFilter = "",
            int scope = 2)
        {
            var filter = string.IsNullOrEmpty(ldapFilter) ? "(&(objectCategory=group)(objectClass=group))" : ldapFilter;
            return connection.Search<LdapConfigurationItem>(baseDistinguishedName, scope, filter, pagination: pagination);
        }

        /// <summary>
        /// A one-level search (scope 1), so pagination never applies and only direct children come
        /// back. BuildTree then links those whose parent DN is the base and leaves each child's
        /// Childs empty.
        /// </summary>
        public IDirectoryNode GetNodeChilds(string baseDistinguishedName)
        {
            var directory = connection.Search(baseDistinguishedName, 1, "(|(objectCategory=computer)(&(objectCategory=person)(objectClass=user))(objectCategory=organizationalUnit))", pagination: pagination);
            var root = new LdapNode(baseDistinguishedName);
            return root.BuildTree(directory);
        }

        /// <summary>
        /// Base scope (0) reads only the entry at dn, and only if it matches the computer, user or
        /// OU filter; the node wraps the first result.
        /// </summary>
        public IDirectoryNode GetNode(string dn)
        {
            var directory = connection.Search(dn, 0, "(|(objectCategory=computer)(&(objectCategory=person)(objectClass=user))(objectCategory=organizationalUnit))", pagination: pagination);
            return new LdapNode(directory.FirstOrDefault());
        }
        /// <summary>
        /// Lists the attribute names the schema allows on the user class, optional ones first and
        /// then required ones. The schema is fetched again on every call.
        /// </summary>
        public IEnumerable<IDirectoryAttribute> GetUserAttributes()
        {
            var schema = connection.FetchSchema(connection.GetSchemaDn());
            var userSchema = schema.GetObjectClassSchema("user");

            var ldapUserOptionalAttributes =
                userSchema.OptionalAttributes.Select(c => new LdapSchemaAttribute(c)) ??
                Array.Empty<LdapSchemaAttribute>();

            if (userSchema.RequiredAttributes is not null)
                ldapUserOptionalAttributes = ldapUserOptionalAttributes
                    .Concat(userSchema.RequiredAttributes.Select(c => new LdapSchemaAttribute(c))).ToArray();

            return ldapUserOptionalAttributes.ToList();
        }
        /// <summary>
        /// Follows the same steps as GetUserAttributes, but for the contact class.
        /// </summary>
        public IEnumerable<IDirectoryAttribute> GetContactAttributes()
        {
            var schema = connection.FetchSchema(connection.GetSchemaDn());
            var userSchema = schema.GetObjectClassSchema("contact");

            var ldapUserOptionalAttributes =
                userSchema.OptionalAttributes.Select(c => new LdapSchemaAttribute(c)) ??
                Array.Empty<LdapSchemaAttribute>();

            if (userSchema.RequiredAttributes is not null)
                ldapUserOptionalAttributes = ldapUserOptionalAttributes
                    .Concat(userSchema.RequiredAttributes.Select(c => new LdapSchemaAttribute(c))).ToArray();

            return ldapUserOptionalAttributes.ToList();
        }
        /// <summary>
        /// Follows the same pattern for the computer class.
        /// </summary>
        public IEnumerable<IDirectoryAttribute> GetWorkstationAttributes()
        {
            var schema = connection.FetchSchema(connection.GetSchemaDn());
            var userSchema = schema.GetObjectClassSchema("computer");

            var ldapOptionalAttributes =
                userSchema.OptionalAttributes.Select(c => new LdapSchemaAttribute(c)) ??
                Array.Empty<LdapSchemaAttribute>();

            if (userSchema.RequiredAttributes is not null)
                ldapOptionalAttributes = ldapOptionalAttributes
                    .Concat(userSchema.RequiredAttributes.Select(c => new LdapSchemaAttribute(c)))
                    .ToArray();

            return ldapOptionalAttributes.ToList();
        }

        /// <summary>
        /// Builds a single Add modification, which puts the value alongside any existing values of
        /// the attribute instead of replacing them.
        /// </summary>
        public void AddAttributeValue(string dn, string attributeName, string attributeValue)
        {
            var collAdd = new System.Collections.ArrayList();
            var addByteAttr = new LdapAttribute(attributeName, attributeValue);
            collAdd.Add(new LdapModification(LdapModification.Add, addByteAttr));

            var attributeModificationsAdd = new LdapModification[collAdd.Count];
            attributeModificationsAdd =
                (LdapModification[])collAdd.ToArray(typeof(LdapModification));

            connection.Modify(dn, attributeModificationsAdd);
        }
        public void Dispose()
        {
            connection.Dispose();
        }
        /// <summary>
        /// Opens a separate connection with the given settings and disposes it at once. It returns
        /// true whenever connecting and binding don't throw, and any failure surfaces as the
        /// exception. dn is passed as the bind login.
        /// </summary>
        public bool TastLdapConnection(Guid dralaDexId, string address, int port, string dn, string password, bool ssl, bool ignoreCertificateErrors)
        {
            using var ldapConnection = LdapConnectionFactory.CreateDefault(address, port, dn, password, ssl,
                ignoreCertificateErrors) as LdapConnection;

            return true;
        }
    }
}
