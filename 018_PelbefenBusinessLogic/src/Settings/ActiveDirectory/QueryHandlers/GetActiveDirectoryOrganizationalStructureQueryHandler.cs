/*
 * Builds an organisational-unit tree for a domain controller. Handle loads the controller and
 * opens a discovery context. It reads organisational units beneath the requested base or the
 * BaseDN, maps them to flat DTOs, and assembles them under a root node built from the same base.
 * Properties can be stripped from the tree to shrink the response.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Settings.ActiveDirectory.QueryHandlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.DataSources;
using Pelbefen.Shared.Domain.Discovery;
using Pelbefen.DevicesDiscovery.Domain.Infrastructure;
using Pelbefen.Web.DTO.Settings.ActiveDirectory.DirectoryNode;
using Pelbefen.Web.DTO.Settings.ActiveDirectory.DirectoryObject;
using Pelbefen.Web.DTO.Settings.ActiveDirectory.Queries;

namespace Pelbefen.BusinessLogic.Settings.ActiveDirectory.QueryHandlers
{
    using Pelbefen.Domain.Entities.DataSources;
	public class GetActiveDirectoryOrganizationalStructureQueryHandler : IRequestHandler<GetActiveDirectoryOrganizationalStructureQuery, DirectoryNodeDto>
	{
		private readonly DAOContext daoContext;
		private readonly IMapper mapper;
		private readonly LdapDiscoveryContextFactory discoveryContextFactory;

		public GetActiveDirectoryOrganizationalStructureQueryHandler(
			DAOContext daoContext,
			IMapper mapper,
			LdapDiscoveryContextFactory discoveryContextFactory)
		{
			this.daoContext = daoContext;
			this.mapper = mapper;
			this.discoveryContextFactory = discoveryContextFactory;
		}

		public async Task<DirectoryNodeDto> Handle(GetActiveDirectoryOrganizationalStructureQuery request, CancellationToken cancellationToken)
		{
			var domain = (await daoContext.DomainControllerRepository.GetAsync(request.domainControllerId)).Data.FirstOrDefault();
			// A missing controller is rejected with ArgumentException rather than letting a null
			// reach the discovery context.
			if (domain == null)
			{
				throw new ArgumentException("Domain controller is null");
			}

			using var ctx = CreateADContext(domain);
			// SkipChildren limits the search to depth 1. Otherwise units are read two levels deep.
			var depth = request.SkipChildren ? 1 : 2;
			// Results are limited by the controller's FilterOUs and carry only
			// LdapObject.DefaultProperties.
			var nodes = ctx.GetNodeOrganizationUnits(request.@base ?? domain.BaseDN, depth, domain.FilterOUs, LdapObject.DefaultProperties);
			var objects = mapper.Map<List<DomainObjectDto>>(nodes);

			// The root node is created locally rather than read from the directory. BuildTree then
			// attaches the mapped objects beneath it.
			var rootNode = new LdapNode(request.@base ?? domain.BaseDN);
			var result = mapper.Map<DirectoryNodeDto>(rootNode);
			result.BuildTree(objects);
			if (request.SkipProperties)
			{
				// Clears properties on every node that has a value. Nodes with a null value are
				// skipped.
				result.Traverse(x => { if (x.Value is not null) x.Value.Properties = []; });
			}

			return result;
		}

		private IDomainDiscoveryContext CreateADContext(DomainController domain)
		{
			// Waits synchronously for the factory's task through Result.
			return discoveryContextFactory.CreateAsync(domain).Result;
		}
	}
}
