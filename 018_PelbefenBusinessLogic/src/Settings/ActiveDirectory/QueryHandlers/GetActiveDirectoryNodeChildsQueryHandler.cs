/*
 * Returns one directory node with its children for a stored domain controller. Handle loads the
 * controller by id, opens a discovery context through the factory, lists the children under the
 * requested base DN and maps the result to a DirectoryNodeDto, and the using block disposes the
 * context afterwards.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared.Domain.Discovery;
using Pelbefen.Web.DTO.Settings.ActiveDirectory.DirectoryNode;
using Pelbefen.Web.DTO.Settings.ActiveDirectory.Queries;

namespace Pelbefen.BusinessLogic.Settings.ActiveDirectory.QueryHandlers
{
    public class GetActiveDirectoryNodeChildsQueryHandler : IRequestHandler<GetActiveDirectoryNodeChildsQuery, DirectoryNodeDto>
    {
        private readonly DAOContext daoContext;
        private readonly IMapper mapper;
        private readonly LdapDiscoveryContextFactory discoveryContextFactory;

        public GetActiveDirectoryNodeChildsQueryHandler(DAOContext daoContext,
            IMapper mapper, LdapDiscoveryContextFactory discoveryContextFactory)
        {
            this.daoContext = daoContext;
            this.mapper = mapper;
            this.discoveryContextFactory = discoveryContextFactory;
        }

        public async Task<DirectoryNodeDto> Handle(GetActiveDirectoryNodeChildsQuery request, CancellationToken cancellationToken)
        {
            // First throws InvalidOperationException when no controller matches the id.
            var domain = (await daoContext.DomainControllerRepository.GetAsync(request.domainControllerId)).Data.First();

            using (var activeDirectoryAccess = CreateADContext(domain))
            {
                // A null base falls back to the controller's BaseDN, so a request without one
                // starts at the controller's configured base DN.
                var results = activeDirectoryAccess.GetNodeChilds(request.@base?? domain.BaseDN);
                return mapper.Map<DirectoryNodeDto>(results);
            }
        }

        private IDomainDiscoveryContext CreateADContext(Domain.Entities.DataSources.DomainController domain)
        {
            // Blocks on the factory's task until the context exists; failures come wrapped in
            // AggregateException.
            return discoveryContextFactory.CreateAsync(domain).Result;
        }
    }
}
