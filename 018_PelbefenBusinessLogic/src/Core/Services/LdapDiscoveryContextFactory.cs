/*
 * Builds the context used to discover devices over LDAP for a stored domain controller. For the
 * LDAP and LDAP_AGENT sources it first asks the agent hub for a connected agent. If one is found,
 * discovery runs through that agent, using a mapped DTO that carries the encrypted password. If
 * none is found, LDAP falls through to a direct connection and LDAP_AGENT throws. Every other
 * source goes straight to the direct connection, built from the record's address, port,
 * credentials, SSL and pagination settings.
 */
using System;
using System.Threading.Tasks;
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DevicesDiscovery.Domain.Infrastructure;
using Pelbefen.Domain.Entities.DataSources;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Shared.Domain.Discovery;
using Pelbefen.Shared.DirectoryService;
using Pelbefen.Web.DTO.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.DesktopRemote;
using Pelbefen.Web.DTO.Settings.DomainController;

namespace Pelbefen.BusinessLogic.Core.Services;

public class LdapDiscoveryContextFactory
{
    private IAgentHubService agentService;
    private readonly IMapper mapper;
    private readonly ICallingUserService userService;

    public LdapDiscoveryContextFactory(IAgentHubService agentService, IMapper mapper,
        ICallingUserService userService)
    {
        this.agentService = agentService;
        this.mapper = mapper;
        this.userService = userService;
    }

    public async Task<IDomainDiscoveryContext> CreateAsync(DomainController domain)
    {
        switch (domain.DataSource)
        {
            case DomainControllerDataSource.LDAP:
            case DomainControllerDataSource.LDAP_AGENT:
                // The caller's DralaDexId is preferred; a null or empty value falls back to the
                // domain record's own id.
                Guid mhId = userService.DralaDexId ?? Guid.Empty;
                if (mhId == Guid.Empty)
                    mhId = domain.DralaDexId;
                var domainControllerDto = mapper.Map<DomainControllerWithPasswordDto>(domain);
                // Assigned after mapping, so the DTO always carries the encrypted password
                // whatever the mapping produced.
                domainControllerDto.Password = domain.EncryptedPassword;
                var agentId =
                    await agentService.GetFirstAgentConnectedToDomain(mhId, domainControllerDto);

                if (agentId != null)
                {
                    return new PelbefenAgentLdapDiscoveryContext(agentService, domainControllerDto,
                        agentId.Value);
                }

                // Only plain LDAP may fall back to a direct connection when no agent is connected.
                if (domain.DataSource == DomainControllerDataSource.LDAP)
                {
                    break;
                }

                throw new Exception("No agent with connection to ldap avalaible");
        }

        // The last connection argument is the negation of ValidateRemoteCertificate.
        return new LdapDiscoveryContext(
            LdapConnectionFactory.CreateDefault(domain.DomainControllerAddress,
                domain.Port,
                domain.Username, domain.EncryptedPassword, domain.SSL,
                !domain.ValidateRemoteCertificate), domain.Pagination);
    }
}
