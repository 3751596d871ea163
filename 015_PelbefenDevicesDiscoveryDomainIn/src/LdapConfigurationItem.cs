/*
 * Exposes a directory entry as a configuration item whose only extra value is its description
 * attribute.
 */
using Pelbefen.Shared.Domain.Discovery;

namespace Pelbefen.DevicesDiscovery.Domain.Infrastructure
{
    public class LdapConfigurationItem : LdapObject, IDomainConfigurationItem
    {
        /// <summary>
        /// Null when the entry has no description attribute, since Property returns the type's
        /// default for an absent attribute.
        /// </summary>
        public string Description => Property<string>("description");
    }
}
