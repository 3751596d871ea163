/*
 * Lists the contract billing rates that the repository reports as available to organizations. The
 * query goes through unchanged and the answer is wrapped in a command result.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.OrganizationContractBillingRate.Queries;

namespace Pelbefen.BusinessLogic.Core.OrganizationContractBillingRate.QueryHandlers;

public class GetOrganizationContractBillingRateListQueryHandler : IRequestHandler<GetOrganizationContractBillingRateListQuery, ICommandResult>
{
	private readonly DAOContext context;
	private readonly UserConditionalGroupService conditionalService;

	public GetOrganizationContractBillingRateListQueryHandler(DAOContext context, UserConditionalGroupService conditionalService)
	{
		this.context = context;
		this.conditionalService = conditionalService;
	}

	public async Task<ICommandResult> Handle(GetOrganizationContractBillingRateListQuery request,
	CancellationToken cancellationToken)
	{
		// The request's own fields go straight to GetAllAvailableToOrganizations. This handler
		// adds no filtering of its own.
		return new CommandResult(await context.OrganizationContractBillingRateRepository.GetAllAvailableToOrganizations(request));
	}
}
