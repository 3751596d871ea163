/*
 * Creates one contract billing rate and attaches it to several organizations. The caller must
 * first have write access to every listed organization. If any single check fails, the handler
 * returns Forbidden before anything is staged. The rate fields are then copied by hand into a DTO,
 * and OrganizationRelationService creates the entity and its relations on the shared context. One
 * CommitAsync stores everything.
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
using Pelbefen.Web.DTO.Core.OrganizationContractBillingRate;

namespace Pelbefen.BusinessLogic.Core.OrganizationContractBillingRate.Commands
{
    public class CreateOrganizationContractBillingRateCommandHandler : CreateCommandHandler<CreateOrganizationContractBillingRateCommand, Domain.Entities.Organizations.OrganizationContractBillingRate>
    {
        /// <summary>
        /// Consulted once for each organization id before any write is made.
        /// </summary>
        private readonly DataPermissionService dataPermissionService;

        public CreateOrganizationContractBillingRateCommandHandler(DAOContext context, IMapper mapper, DataPermissionService dataPermissionService) 
            : base(context, mapper)
        {
            this.dataPermissionService = dataPermissionService;
        }

        protected override ICRUDDAORepository<Domain.Entities.Organizations.OrganizationContractBillingRate> GetCRUDDAORepository()
        {
            return _context.OrganizationContractBillingRateRepository;
        }

        public override async Task<ICommandResult> Handle(CreateOrganizationContractBillingRateCommand request, CancellationToken cancellationToken)
        {
            // The result carries request.Id. The service call does not feed any id back into it.
            var commandResult = new CommandResult(request.Id);

            // Check if user has write access to every organization
            foreach (var orgId in request.OrganizationIds)
            {
                // Checks run one at a time, and the first denial ends the loop. With an empty
                // OrganizationIds list no check runs, and the service is still called.
                var hasAccess = await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Organization, orgId, AccessLevel.Write);
                if (!hasAccess)
                {
                    return new CommandResult(ResultStatus.Forbidden);
                }
            }

            // The service works on the same context, so what it stages is stored by this handler's
            // commit.
            var organizationRelationService = new OrganizationRelationService(_context);
            // Fields are copied one by one. A new field on the command reaches the created rate
            // only if it is added here too.
            var contractBillingRateDto = new OrganizationContractBillingRateDto
            {
                Name = request.Name,
                BillingKind = request.BillingKind,
                BillingPeriod = request.BillingPeriod,
                SubscriptionAmount = request.SubscriptionAmount,
                HourlyAmount = request.HourlyAmount,
                HourlyAmountOvertime = request.HourlyAmountOvertime,
                HoursLimit = request.HoursLimit,
                SubscriptionHoursLimit = request.SubscriptionHoursLimit,
                UnitDurationInMinutes = request.UnitDurationInMinutes,
                HourlyBillingRounding = request.HourlyBillingRounding
            };

            // Create the entity and associate it with all specified organizations
            await organizationRelationService.CreateOrganizationContractBillingRateWithRelations(request.OrganizationIds, contractBillingRateDto);

            // Storing the rate and its relations only here keeps them in a single save.
            await _context.CommitAsync();
            return commandResult;
        }
    }
}
