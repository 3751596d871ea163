/*
 * Fetches a single directory node. It loads the domain controller by id, opens an LDAP discovery
 * context for it, reads the node at the requested base or the controller's BaseDN, and maps the
 * result to a DTO. The context is disposed when Handle returns.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.DataSources;
using Pelbefen.Shared.Domain.Discovery;
using Pelbefen.Web.DTO.Settings.ActiveDirectory.DirectoryNode;
using Pelbefen.Web.DTO.Settings.ActiveDirectory.Queries;

namespace Pelbefen.BusinessLogic.Settings.ActiveDirectory.QueryHandlers
{
    using Pelbefen.Domain.Entities.DataSources;
	public class GetActiveDirectoryNodeQueryHandler : IRequestHandler<GetActiveDirectoryNodeQuery, DirectoryNodeDto>
	{
		private readonly DAOContext daoContext;
		private readonly IMapper mapper;
		private readonly LdapDiscoveryContextFactory discoveryContextFactory;

		public GetActiveDirectoryNodeQueryHandler(
			DAOContext daoContext,
			IMapper mapper,
			LdapDiscoveryContextFactory discoveryContextFactory)
		{
			this.daoContext = daoContext;
			this.mapper = mapper;
			this.discoveryContextFactory = discoveryContextFactory;
		}

		public async Task<DirectoryNodeDto> Handle(GetActiveDirectoryNodeQuery request, CancellationToken cancellationToken)
		{
			// First throws InvalidOperationException when no domain controller matches the id.
			DomainController domain = (await daoContext.DomainControllerRepository.GetAsync(request.domainControllerId)).Data.First();
			using IDomainDiscoveryContext ctx = GetDomainDiscoveryContext(domain);
			// A null base in the request falls back to the controller's configured BaseDN.
			IDirectoryNode node = ctx.GetNode(request.@base ?? domain.BaseDN);
			return mapper.Map<DirectoryNodeDto>(node);
		}

		private IDomainDiscoveryContext GetDomainDiscoveryContext(DomainController domain)
		{
			// Blocks on the asynchronous factory call by reading Result, so Handle waits for the
			// connection synchronously.
			return discoveryContextFactory.CreateAsync(domain).Result;
		}
	}
}
