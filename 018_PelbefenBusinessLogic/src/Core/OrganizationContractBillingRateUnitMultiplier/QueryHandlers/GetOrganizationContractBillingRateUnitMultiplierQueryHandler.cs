/*
 * Fetches one unit multiplier through the shared get-query base. This class only tells the base
 * which repository to read from.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Web.DTO.Core.OrganizationContractBillingRateUnitMultiplier.Queries;

namespace Pelbefen.BusinessLogic.Core.OrganizationContractBillingRateUnitMultiplier.QueryHandlers;

public class GetOrganizationContractBillingRateUnitMultiplierQueryHandler : GetQueryHandler<GetOrganizationContractBillingRateUnitMultiplierQuery,
																				Domain.Entities.Organizations.OrganizationContractBillingRateUnitMultiplier>
{
	public GetOrganizationContractBillingRateUnitMultiplierQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
	{}

	/// <summary>
	/// This is the same repository the create, update and list handlers for multipliers use.
	/// </summary>
	protected override IReadDAORepository<Domain.Entities.Organizations.OrganizationContractBillingRateUnitMultiplier> GetReadDAORepository()
	{
		return _context.OrganizationContractBillingRateUnitMultiplierRepository;
	}
}
