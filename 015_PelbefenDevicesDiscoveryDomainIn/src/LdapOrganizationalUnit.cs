/*
 * Marks a directory entry as an organizational unit; all its behaviour comes from LdapObject.
 */
using Pelbefen.Shared.Domain.Discovery;

namespace Pelbefen.DevicesDiscovery.Domain.Infrastructure
{
    public class LdapOrganizationalUnit : LdapObject, IDomainOrganizationalUnit
    {
    }
}
