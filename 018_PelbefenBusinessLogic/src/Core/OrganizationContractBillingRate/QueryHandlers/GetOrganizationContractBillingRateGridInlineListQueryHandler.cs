/*
 * Returns contract billing rates for a grid view. It hands the whole query to the rate
 * repository's GetAllForGrid and wraps whatever comes back in a command result. Any selection or
 * shaping of rows happens in that repository call, not in this handler.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.OrganizationContractBillingRate.Queries;

namespace Pelbefen.BusinessLogic.Core.OrganizationContractBillingRate.QueryHandlers;

public class GetOrganizationContractBillingRateGridInlineListQueryHandler : IRequestHandler<GetOrganizationContractBillingRateGridInlineListQuery, ICommandResult>
{
	private readonly DAOContext context;
	private readonly UserConditionalGroupService conditionalService;

	public GetOrganizationContractBillingRateGridInlineListQueryHandler(DAOContext context, UserConditionalGroupService conditionalService)
	{
		this.context = context;
		this.conditionalService = conditionalService;
	}

	public async Task<ICommandResult> Handle(GetOrganizationContractBillingRateGridInlineListQuery request,
	CancellationToken cancellationToken)
	{
		// The repository result is passed into CommandResult unchanged. No status is set here.
		return new CommandResult(await context.OrganizationContractBillingRateRepository.GetAllForGrid(request));
	}
}
