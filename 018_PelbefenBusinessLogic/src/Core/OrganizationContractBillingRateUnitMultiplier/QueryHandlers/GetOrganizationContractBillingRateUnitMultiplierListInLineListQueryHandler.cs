/*
 * Returns unit multipliers for an inline list. Handle is overridden to call the multiplier
 * repository's GetAllAsync with the whole query, then convert each entity into a DTO. Id, Code and
 * Multiplier are the only fields copied, in the same way as the per-person handler.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.OrganizationContractBillingRateUnitMultiplier;
using Pelbefen.Web.DTO.Core.OrganizationContractBillingRateUnitMultiplier.Queries;

namespace Pelbefen.BusinessLogic.Core.OrganizationContractBillingRateUnitMultiplier.QueryHandlers;

public class GetOrganizationContractBillingRateUnitMultiplierListInLineListQueryHandler : GetListQueryHandler<GetOrganizationContractBillingRateUnitMultiplierListInLineListQuery, Domain.Entities.Organizations.OrganizationContractBillingRateUnitMultiplier>,
																						IRequestHandler<GetOrganizationContractBillingRateUnitMultiplierListInLineListQuery, ICommandResult>
{
	public GetOrganizationContractBillingRateUnitMultiplierListInLineListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
	{}

	/// <summary>
	/// The base class still requires this repository, but the Handle below reads through the
	/// context's multiplier repository directly.
	/// </summary>
	protected override IReadDAORepository<Domain.Entities.Organizations.OrganizationContractBillingRateUnitMultiplier> GetReadDAORepository()
	{
		return _context.OrganizationContractBillingRateUnitMultiplierRepository;
	}

	public override async Task<ICommandResult> Handle(GetOrganizationContractBillingRateUnitMultiplierListInLineListQuery request,
														CancellationToken cancellationToken)
	{
		// Convert applies the lambda to the entities in the data-access result. A new DTO property
		// needs its own line here.
		return new CommandResult((await _context.OrganizationContractBillingRateUnitMultiplierRepository.GetAllAsync(request)).Convert(x => new OrganizationContractBillingRateUnitMultiplierDto()
		{
			Id = x.Id,
			Code = x.Code,
			Multiplier = x.Multiplier,
		}));
	}
}
