/*
 * Carries one attribute name taken from the directory schema, as returned by the attribute-listing
 * methods of LdapDiscoveryContext.
 */
namespace Pelbefen.DevicesDiscovery.Domain.Infrastructure
{
    using Pelbefen.Shared.Domain.Discovery;

    public class LdapSchemaAttribute : IDirectoryAttribute
    {
        public LdapSchemaAttribute()
        {
        }

        public LdapSchemaAttribute(string name)
        {
            this.Name = name;
        }

        public string Name { get; set; }
    }
}
