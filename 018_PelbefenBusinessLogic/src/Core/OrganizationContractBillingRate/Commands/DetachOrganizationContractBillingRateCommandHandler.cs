/*
 * Removes the link between one organization and a contract billing rate. The handler first checks
 * for write access to that organization and returns Forbidden without changes if it is missing. It
 * then checks that the relation exists and returns NotFound with an error message if it does not.
 * Only after both checks does OrganizationRelationService detach the relation on the shared
 * context, and CommitAsync stores it. Every outcome except Forbidden carries request.Id, the rate
 * id.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.CMDB.OrganizationContractBillingRate.Commands;

namespace Pelbefen.BusinessLogic.Core.OrganizationContractBillingRate.Commands
{
    public class DetachOrganizationContractBillingRateCommandHandler : DeleteCommandHandler<DetachOrganizationContractBillingRateCommand, Domain.Entities.Organizations.OrganizationContractBillingRate>
    {
        private readonly DataPermissionService dataPermissionService;

        public DetachOrganizationContractBillingRateCommandHandler(DAOContext context, IMapper mapper, DataPermissionService dataPermissionService) 
            : base(context, mapper)
        {
            this.dataPermissionService = dataPermissionService;
        }

        protected override ICRUDDAORepository<Domain.Entities.Organizations.OrganizationContractBillingRate> GetCRUDDAORepository()
        {
            return _context.OrganizationContractBillingRateRepository;
        }

        public override async Task<ICommandResult> Handle(DetachOrganizationContractBillingRateCommand request, CancellationToken cancellationToken)
        {
            // Built up front so that the NotFound branch and the success path return the same
            // result object.
            var commandResult = new CommandResult(request.Id);

            // Check if user has write access to the organization
            var hasAccess = await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Organization, request.OrganizationId, AccessLevel.Write);
            if (!hasAccess)
            {
                return new CommandResult(ResultStatus.Forbidden);
            }

            // Does relation with the organization exist?
            if (!_context.OrganizationRelationRepository.ExistsOrganizationContractBillingRateRelation(request.OrganizationId, request.Id))
            {
                // The error is added under an empty key, so it is not tied to any field. The
                // status is set to NotFound afterwards.
                commandResult.AddErrorMessage("", "There is no a relation between the rate and the organization's!");
                commandResult.CommandStatus = ResultStatus.NotFound;

                return commandResult;
            }

            var organizationRelationService = new OrganizationRelationService(_context);
            // Detaching takes the organization and rate ids, and the change reaches the database
            // only through the following commit.
            await organizationRelationService.DetachOrganizationContractBillingRateRelation(request.OrganizationId, request.Id);

            await _context.CommitAsync();

            return commandResult;
        }
    }
}
