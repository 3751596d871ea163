/*
 * Builds an organization billing result for one billing kind and period. The request's month, year
 * and quarter go to OrganizationBillingService, and whatever the service returns becomes the Data
 * of an OK CommandResult. The handler takes its context and repository hook from the generic
 * list-query base, but the billing service produces the data because Handle never calls the base
 * list logic.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.HelpDesk;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Shared.Organization;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.Organization.Queries;

namespace Pelbefen.BusinessLogic.Core.Organization.QueryHandlers
{
    public class GetOrganizationBillingResultListQueryHandler(DAOContext context, IMapper mapper)
        : GetListQueryHandler<GetOrganizationBillingResultListQuery, Domain.Entities.Organizations.Organization>(context, mapper), IRequestHandler<GetOrganizationBillingResultListQuery, ICommandResult>
    {
        /// <summary>
        /// Supplies the organizations repository to the GetListQueryHandler base.
        /// </summary>
        protected override IReadDAORepository<Domain.Entities.Organizations.Organization> GetReadDAORepository()
        {
            return _context.OrganizationsRepository;
        }
        public override async Task<ICommandResult> Handle(GetOrganizationBillingResultListQuery request, CancellationToken cancellationToken)
        {
            // The service is created on each call over this handler's context rather than being
            // injected.
            OrganizationBillingService organizationBillingService = new OrganizationBillingService(_context);
            // The int-to-enum casts do not check that the numbers name defined members, so any
            // integer reaches the service.
            var result = await organizationBillingService.GetBilling((OrganizationContractBillingKind)request.BillingKind, (OrganizationContractBillingPeriod)request.BillingPeriod, request.Month, request.Year, request.Quarter);

            return new CommandResult
            {
                Data = result,
                CommandStatus = Utilities.ResultStatus.OK
            };
        }
    }
}
