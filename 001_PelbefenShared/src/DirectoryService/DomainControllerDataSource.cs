namespace Pelbefen.Shared.DirectoryService;

/// <summary>
/// Where a domain controller's data comes from: a direct LDAP connection or an agent.
/// </summary>
public enum DomainControllerDataSource
{
    LDAP = 0,
    LDAP_AGENT = 1,
}
