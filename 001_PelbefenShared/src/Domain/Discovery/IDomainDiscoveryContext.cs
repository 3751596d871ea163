/*
 * Declares the directory operations a discovery backend supplies: searching organisational units,
 * users, groups, workstations and configuration items below a base distinguished name, reading
 * single nodes and attribute lists, writing an attribute value and testing a connection;
 * implementers are disposable, so callers release them when done.
 */
namespace Pelbefen.Shared.Domain.Discovery;

/// <summary>
/// Access to a directory: searches below a distinguished name (scope 2 = whole subtree), schema
/// attributes, attribute changes and a connection test.
/// </summary>
public interface IDomainDiscoveryContext : IDisposable
{
    /// <summary>
    /// Only this search takes scope before the filter, while the other node searches take the
    /// filter first, so positional calls differ between them.
    /// </summary>
    IEnumerable<IDomainOrganizationalUnit> GetNodeOrganizationUnits(string baseDistinguishedName, int scope = 2, string ldapFilter = "", string[] properties = null);
    IEnumerable<IDomainUser> GetNodeUsers(string baseDistinguishedName, string ldapFilter = "", int scope = 2);
    IEnumerable<IDomainUserGroup> GetNodeUserGroups(string baseDistinguishedName, string ldapFilter = "", int scope = 2);
    IEnumerable<IDomainWorkstation> GetNodeWorkstations(string baseDistinguishedName, string ldapFilter = "", int scope = 2);
    IEnumerable<IDomainConfigurationItem> GetNodeConfigurationItems(string baseDistinguishedName, string ldapFilter = "", int scope = 2);
    IDirectoryNode GetNodeChilds(string baseDistinguishedName);
    IDirectoryNode GetNode(string dn);
    IEnumerable<IDirectoryAttribute> GetUserAttributes();
    IEnumerable<IDirectoryAttribute> GetContactAttributes();
    IEnumerable<IDirectoryAttribute> GetWorkstationAttributes();
    void AddAttributeValue(string dn, string attributeName, string attributeValue);
    bool TastLdapConnection(Guid dralaDexId, string address, int port, string dn, string password, bool ssl, bool ignoreCertificateErrors);
}
