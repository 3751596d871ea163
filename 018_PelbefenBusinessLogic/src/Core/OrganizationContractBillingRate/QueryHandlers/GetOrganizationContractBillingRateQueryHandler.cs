/*
 * Fetches one contract billing rate through the shared get-query base. This class only names the
 * billing rate repository as the source to read from.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;

namespace Pelbefen.BusinessLogic.Core.OrganizationContractBillingRate.QueryHandlers;

public class GetOrganizationContractBillingRateQueryHandler : GetQueryHandler<Web.DTO.Core.OrganizationContractBillingRate.Queries.GetOrganizationContractBillingRateQuery, Domain.Entities.Organizations.OrganizationContractBillingRate>
{
	public GetOrganizationContractBillingRateQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
	{}

	/// <summary>
	/// The assign, grid and list handlers above use this same repository.
	/// </summary>
	protected override IReadDAORepository<Domain.Entities.Organizations.OrganizationContractBillingRate> GetReadDAORepository()
	{
		return _context.OrganizationContractBillingRateRepository;
	}
}
