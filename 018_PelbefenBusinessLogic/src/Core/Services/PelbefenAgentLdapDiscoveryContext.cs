/*
 * Implements the directory-discovery context by forwarding each query to a remote agent through
 * IAgentHubService, tagged with the agent id and domain controller settings fixed at construction.
 * Every member is synchronous: it blocks on the async hub call and returns that result's Data
 * payload. Callers therefore see a plain directory API while the LDAP work runs on the agent.
 * Dispose is empty, since the class holds nothing of its own to release. TastLdapConnection is the
 * exception: it builds a one-off controller DTO from its arguments.
 */
using Pelbefen.Shared.Domain.Discovery;
using Pelbefen.Web.DTO.AgentsInventory.DesktopRemote;
using Pelbefen.Web.DTO.Settings.DomainController;

namespace Pelbefen.BusinessLogic.Core.Services;

public class PelbefenAgentLdapDiscoveryContext : IDomainDiscoveryContext
{
    /// <summary>
    /// These three values are fixed per instance; querying another agent or controller needs a new
    /// context.
    /// </summary>
    private readonly IAgentHubService agentService;
    private readonly DomainControllerWithPasswordDto domainController;
    private readonly Guid agentId;

    public PelbefenAgentLdapDiscoveryContext(IAgentHubService agentService, DomainControllerWithPasswordDto domainController, Guid agentId)
    {
        this.agentService = agentService;
        this.domainController = domainController;
        this.agentId = agentId;
    }
    /// <summary>
    /// GetAwaiter().GetResult() blocks until the agent call finishes and rethrows its exception
    /// directly, not wrapped in an AggregateException.
    /// </summary>
    public void AddAttributeValue(string dn, string attributeName, string attributeValue)
        => this.agentService.AddAttributeValue(agentId, domainController, dn, attributeName, attributeValue).GetAwaiter().GetResult();

    public void Dispose()
    {
    }

    /// <summary>
    /// .Result blocks the calling thread until the agent replies; a failed call surfaces as an
    /// AggregateException around the original error.
    /// </summary>
    public IEnumerable<IDirectoryAttribute> GetContactAttributes()
        => this.agentService.GetContactAttributes(agentId, domainController).Result.Data;
    

    /// <summary>
    /// The distinguished name is passed to the agent as given, and the node comes back from the
    /// response's Data.
    /// </summary>
    public IDirectoryNode GetNode(string dn)
        => this.agentService.GetNode(agentId, domainController, dn).Result.Data;

    /// <summary>
    /// The children are looked up under the given base DN on the agent, and the result is returned
    /// as one IDirectoryNode.
    /// </summary>
    public IDirectoryNode GetNodeChilds(string baseDistinguishedName)
        => this.agentService.GetNodeChilds(agentId, domainController, baseDistinguishedName).Result.Data;

    public IEnumerable<IDomainConfigurationItem> GetNodeConfigurationItems(string baseDistinguishedName, string ldapFilter = "", int scope = 2)
        => this.agentService.GetNodeConfigurationItems(agentId, domainController, baseDistinguishedName, ldapFilter).Result.Data;

    public IEnumerable<IDomainOrganizationalUnit> GetNodeOrganizationUnits(string baseDistinguishedName, int scope = 2, string ldapFilter = "", string[] properties = null)
        => this.agentService.GetNodeOrganizationUnits(agentId, domainController, baseDistinguishedName, ldapFilter).Result.Data;

    public IEnumerable<IDomainUserGroup> GetNodeUserGroups(string baseDistinguishedName, string ldapFilter = "", int scope = 2)
        => this.agentService.GetNodeUserGroups(agentId, domainController, baseDistinguishedName, ldapFilter).Result.Data;

    public IEnumerable<IDomainUser> GetNodeUsers(string baseDistinguishedName, string ldapFilter = "", int scope = 2)
        => this.agentService.GetNodeUsers(agentId, domainController, baseDistinguishedName, ldapFilter).Result.Data;

    public IEnumerable<IDomainWorkstation> GetNodeWorkstations(string baseDistinguishedName, string ldapFilter = "", int scope = 2)
        => this.agentService.GetNodeWorkstations(agentId, domainController, baseDistinguishedName, ldapFilter).Result.Data;

    public IEnumerable<IDirectoryAttribute> GetUserAttributes()
        => this.agentService.GetUserAttributes(agentId, domainController).Result.Data;
    public IEnumerable<IDirectoryAttribute> GetWorkstationAttributes()
        => this.agentService.GetWorkstationAttributes(agentId, domainController).Result.Data;

    /// <summary>
    /// Tests the connection values given here, not the stored domain controller, and uses the
    /// dralaDexId passed in. The certificate flag is inverted because the DTO asks whether to
    /// validate, not whether to ignore errors.
    /// </summary>
    public bool TastLdapConnection(Guid dralaDexId, string address, int port, string dn, string password, bool ssl, bool ignoreCertificateErrors)
    {
        DomainControllerWithPasswordDto domainController = new DomainControllerWithPasswordDto
        {
            DomainControllerAddress = address,
            Port = port,
            Username = dn,
            Password = password,
            SSL = ssl,
            ValidateRemoteCertificate = !ignoreCertificateErrors
        };

        // The caller's dralaDexId is sent alongside this context's agent id. The method blocks on
        // .Result and returns the agent's boolean answer unchanged.
        return this.agentService.TestLdapConnection(dralaDexId, agentId, domainController).Result;
    }
}
