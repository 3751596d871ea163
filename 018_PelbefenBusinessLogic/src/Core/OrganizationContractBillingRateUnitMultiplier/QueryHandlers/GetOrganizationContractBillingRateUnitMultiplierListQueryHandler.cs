/*
 * Returns the unit multipliers that the repository's GetAllForList produces. They are wrapped in a
 * data-access result of the multiplier DTO type and then in a command result.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.OrganizationContractBillingRateUnitMultiplier.Queries;

namespace Pelbefen.BusinessLogic.Core.OrganizationContractBillingRateUnitMultiplier.QueryHandlers;

public class GetOrganizationContractBillingRateUnitMultiplierListQueryHandler : IRequestHandler<GetOrganizationContractBillingRateUnitMultiplierListQuery, ICommandResult>
{
	private readonly DAOContext _context;
	private readonly UserConditionalGroupService _conditionalService;

	public GetOrganizationContractBillingRateUnitMultiplierListQueryHandler(DAOContext context, UserConditionalGroupService conditionalService)
	{
		_context = context;
		_conditionalService = conditionalService;
	}

	public async Task<ICommandResult> Handle(GetOrganizationContractBillingRateUnitMultiplierListQuery request,
												CancellationToken cancellationToken)
	{
		// No request field reaches the repository, so the answer does not vary with the query's
		// contents. The inline list handler, by contrast, forwards its query.
		return new CommandResult(new DataAccessResult<Web.DTO.Core.OrganizationContractBillingRateUnitMultiplier.OrganizationContractBillingRateUnitMultiplierDto>(await _context.OrganizationContractBillingRateUnitMultiplierRepository.GetAllForList()));
	}
}
