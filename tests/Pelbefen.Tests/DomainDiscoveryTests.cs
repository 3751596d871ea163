/*
 * Checks that the LDAP filter for workstations, users and OUs is an OR of three clauses, embeds
 * the Users filter text and excludes the UserGroups filter.
 */
using Pelbefen.DevicesDiscovery.Domain.Infrastructure;
using Xunit;

namespace Pelbefen.Tests;

public class DomainDiscoveryTests
{
    [Fact]
    public void WorkstationUsersOUsFilter_MatchesComputersUsersOrOrganizationalUnits()
    {
        Assert.Equal(
            "(|(objectCategory=computer)(&(objectCategory=person)(objectClass=user))(objectCategory=organizationalUnit))",
            LdapFilter.WorkstationUsersOUs);
        Assert.Contains(LdapFilter.Users, LdapFilter.WorkstationUsersOUs);
        Assert.DoesNotContain(LdapFilter.UserGroups, LdapFilter.WorkstationUsersOUs);
    }
}
