/*
 * Returns organizations as id-and-name pairs for in-line lists and picks the repository query from
 * the request's filters. A SystemCode takes precedence and is combined with the optional
 * CostCenterId. A CostCenterId alone selects organizations associated with that cost center, and
 * with neither filter the general list is used. Every path passes the user's organization
 * data-access levels to the repository, and the entities are converted to OrganizationListDto
 * before they are returned.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.Organization;
using Pelbefen.Web.DTO.Core.Organization.Queries;

namespace Pelbefen.BusinessLogic.Core.Organization.QueryHandlers
{
    public class GetOrganizationsListInLineListQueryHandler : GetListQueryHandler<GetOrganizationsListInLineListQuery, Domain.Entities.Organizations.Organization>, IRequestHandler<GetOrganizationsListInLineListQuery, ICommandResult>
    {
        private readonly UserConditionalGroupService conditionalGroupService;
        private readonly DataPermissionService dataPermissionService;

        public GetOrganizationsListInLineListQueryHandler(DAOContext context,
             IMapper mapper,
             UserConditionalGroupService conditionalGroupService,
             DataPermissionService dataPermissionService) : base(context, mapper)
        {
            this.conditionalGroupService = conditionalGroupService;
            this.dataPermissionService = dataPermissionService;
        }

        public override async Task<ICommandResult> Handle(GetOrganizationsListInLineListQuery request, CancellationToken cancellationToken)
        {
            // Stays null when neither filter is set, which is what sends control to the general
            // query below.
            DataAccessResult<Domain.Entities.Organizations.Organization>? queryResult = null;

            // Example: SystemCode and CostCenterId both set go to GetAllWithSystemCode with both
            // values, and the cost-center branch is not reached.
            if (request.SystemCode != null)
            {
                var accessLevels = await conditionalGroupService.GetOrganizationDataAccessLevel();
                queryResult = await _context.OrganizationsRepository.GetAllWithSystemCode(request.SystemCode.Value, request.CostCenterId, accessLevels, request);
            }
            else if (request.CostCenterId != null)
            {
                var accessLevels = await conditionalGroupService.GetOrganizationDataAccessLevel();
                queryResult = await _context.OrganizationsRepository.GetAllAssociatedWithCostCenter((Guid)request.CostCenterId, accessLevels, request);
            }

            // The access levels are fetched again on this path because each branch loads its own
            // copy.
            if (queryResult == null)
            {
                var organizationAccessLevels = await conditionalGroupService.GetOrganizationDataAccessLevel();
                queryResult = await _context.OrganizationsRepository.GetAllAsync(request, organizationAccessLevels);
            }
            // Only Id and Name are copied, so no other organization field reaches the caller.
            var transformedData = queryResult.Convert(x => new OrganizationListDto
            {
                Id = x.Id,
                Name = x.Name,
            });
            return new CommandResult(transformedData);
        }

        protected override IReadDAORepository<Domain.Entities.Organizations.Organization> GetReadDAORepository()
        {
            return _context.OrganizationsRepository;
        }
    }
}
