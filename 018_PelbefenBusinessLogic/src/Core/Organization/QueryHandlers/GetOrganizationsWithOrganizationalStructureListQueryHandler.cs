/*
 * Lists organizations together with their organizational structure, limited by the current user's
 * organization data-access levels. Handle fetches those levels from the conditional group service,
 * hands them with the request to the repository's organizational-structure query and returns that
 * result as is. The GetReadDAORepository override only names the repository that the
 * GetListQueryHandler base would use, because Handle replaces the base flow and calls the
 * repository directly.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.Organization.Queries;

namespace Pelbefen.BusinessLogic.Core.Organization.QueryHandlers
{
    public class GetOrganizationsWithOrganizationalStructureListQueryHandler : GetListQueryHandler<GetOrganizationsWithOrganizationalStructureListQuery, Domain.Entities.Organizations.Organization>
    {
        private readonly UserConditionalGroupService conditionalGroupService;

        public GetOrganizationsWithOrganizationalStructureListQueryHandler(DAOContext context,
            IMapper mapper,
            UserConditionalGroupService conditionalGroupService) : base(context, mapper)
        {
            this.conditionalGroupService = conditionalGroupService;
        }

        protected override IReadDAORepository<Domain.Entities.Organizations.Organization> GetReadDAORepository()
        {
            return _context.OrganizationsRepository;
        }

        public override async Task<ICommandResult> Handle(GetOrganizationsWithOrganizationalStructureListQuery request, CancellationToken cancellationToken)
        {
            var organizationAccessLevels = await conditionalGroupService.GetOrganizationDataAccessLevel();
            return new CommandResult(await _context.OrganizationsRepository.GetAllWithOrganizationalStructure(request, organizationAccessLevels));
        }
    }
}
