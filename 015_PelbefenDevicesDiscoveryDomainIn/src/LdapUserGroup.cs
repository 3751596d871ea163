using Novell.Directory.Ldap;
using Pelbefen.Shared.Domain.Discovery;

namespace Pelbefen.DevicesDiscovery.Domain.Infrastructure
{
    /// <summary>
    /// Typed LDAP user group entity that encapsulates an <see cref="LdapEntry"/> and exposes typed properties.
    /// </summary>
    public class LdapUserGroup : LdapObject, IDomainUserGroup
    {
        /// <summary>
        /// The extended members of this user group.
        /// </summary>
        public string[] ExtendedMembers { get; set; }

        /// <inheritdoc />
        public string CommonName => Property<string>("cn");

        /// <inheritdoc />
        public string[] Members => ExtendedMembers is { Length: > 0 } ? ExtendedMembers : Property<string[]>("member");

        /// <inheritdoc />
        public string Description => Property<string>("description");
    }

    /// <summary>
    /// Typed LDAP workstation entity that encapsulates an <see cref="LdapEntry"/> and exposes typed properties.
    /// </summary>
    public class LdapWorkstation : LdapObject, IDomainWorkstation
    {
    }
}
