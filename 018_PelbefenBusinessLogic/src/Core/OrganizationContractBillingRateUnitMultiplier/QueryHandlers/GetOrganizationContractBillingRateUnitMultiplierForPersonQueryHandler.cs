/*
 * Looks up a person's unit multiplier with the repository's GetMaxWorkTimeToBillingMultiplier,
 * keyed by the person id. A null answer gives NotFound. Otherwise Id, Code and Multiplier are
 * copied by hand into a DTO and returned as a single-item data result.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.OrganizationContractBillingRateUnitMultiplier;
using Pelbefen.Web.DTO.Core.OrganizationContractBillingRateUnitMultiplier.Queries;

namespace Pelbefen.BusinessLogic.Core.OrganizationContractBillingRateUnitMultiplier.QueryHandlers;

public class GetOrganizationContractBillingRateUnitMultiplierForPersonQueryHandler : IRequestHandler<GetOrganizationContractBillingRateUnitMultiplierForPersonQuery, ICommandResult>
{
	private readonly DAOContext context;
	private readonly UserConditionalGroupService _conditionalService;

	public GetOrganizationContractBillingRateUnitMultiplierForPersonQueryHandler(DAOContext context, UserConditionalGroupService conditionalService)
	{
		this.context = context;
		_conditionalService = conditionalService;
	}

	public async Task<ICommandResult> Handle(GetOrganizationContractBillingRateUnitMultiplierForPersonQuery request,
											CancellationToken cancellationToken)
	{
		// The repository decides which multiplier is returned. This handler passes nothing but the
		// person id.
		var data = await context.OrganizationContractBillingRateUnitMultiplierRepository.GetMaxWorkTimeToBillingMultiplier(request.PersonId);

		if(data == null)
			return new CommandResult(ResultStatus.NotFound);

		// The fields are copied one by one rather than through a mapper. A property added to the
		// DTO stays unset until it is also copied here.
		return new CommandResult(new DataAccessResult<OrganizationContractBillingRateUnitMultiplierDto>(new OrganizationContractBillingRateUnitMultiplierDto()
		{
			Id = data.Id,
			Code = data.Code,
			Multiplier = data.Multiplier
		}));
	}
}
