/*
 * Returns the schema attributes of either the user class or the workstation class from the
 * directory behind one stored domain controller. Handle loads the controller record by id, gets a
 * discovery context for it from the factory, reads the chosen attribute list and maps it to DTOs,
 * and the using block disposes the context when it ends.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared.Domain.Discovery;
using Pelbefen.Web.DTO.Settings.ActiveDirectory.DirectoryObject;
using Pelbefen.Web.DTO.Settings.ActiveDirectory.Queries;

namespace Pelbefen.BusinessLogic.Settings.ActiveDirectory.QueryHandlers
{
    public class GetActiveDirectoryClassAttributesQueryHandler : IRequestHandler<GetActiveDirectoryClassAttributesQuery, List<DomainSchemaAttributeDto>>
    {
        private readonly DAOContext daoContext;
        private readonly IMapper mapper;
        private readonly LdapDiscoveryContextFactory discoveryContextFactory;

        public GetActiveDirectoryClassAttributesQueryHandler(DAOContext daoContext,
            IMapper mapper, LdapDiscoveryContextFactory discoveryContextFactory)
        {
            this.daoContext = daoContext;
            this.mapper = mapper;
            this.discoveryContextFactory = discoveryContextFactory;
        }

        public async Task<List<DomainSchemaAttributeDto>> Handle(GetActiveDirectoryClassAttributesQuery request, CancellationToken cancellationToken)
        {
            // First throws InvalidOperationException when the lookup returns no controller, so an
            // unknown id surfaces as an exception rather than an empty list.
            var domain = (await daoContext.DomainControllerRepository.GetAsync(request.DomainControllerId)).Data.First();

            using (var activeDirectoryAccess = CreateADContext(domain))
            {
                // Only User selects user attributes; every other SchemaClass value gets
                // workstation attributes.
                if (request.SchemaClass == Web.DTO.Settings.ActiveDirectory.Queries.ADSchemaClass.User)
                    return mapper.Map<List<DomainSchemaAttributeDto>>(activeDirectoryAccess.GetUserAttributes().ToList());
                return mapper.Map<List<DomainSchemaAttributeDto>>(activeDirectoryAccess.GetWorkstationAttributes().ToList());
            }
        }

        private IDomainDiscoveryContext CreateADContext(Domain.Entities.DataSources.DomainController domain)
        {
            // Blocks on the factory's task until the context exists; a failure there surfaces
            // wrapped in AggregateException.
            return discoveryContextFactory.CreateAsync(domain).Result;
        }
    }
}
