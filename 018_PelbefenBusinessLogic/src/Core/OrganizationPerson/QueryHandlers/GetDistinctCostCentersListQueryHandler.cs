/*
 * Returns the distinct cost center values held on organization-person records, as produced by the
 * repository's GetDistinctCostCenters and wrapped in a command result.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.OrganizationPerson.Queries;

namespace Pelbefen.BusinessLogic.Core.OrganizationPerson.QueryHandlers;

public class GetDistinctCostCentersListQueryHandler : GetListQueryHandler<GetDistinctCostCentersListQuery, Domain.Entities.Organizations.OrganizationPerson>,
													IRequestHandler<GetDistinctCostCentersListQuery, ICommandResult>
{
	public GetDistinctCostCentersListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
	{}

	protected override IReadDAORepository<Domain.Entities.Organizations.OrganizationPerson> GetReadDAORepository()
	{
		return _context.OrganizationPersonRepository;
	}

	/// <summary>
	/// No request field is read, so the query's contents do not affect the list returned.
	/// </summary>
	public override async Task<ICommandResult> Handle(GetDistinctCostCentersListQuery request, CancellationToken cancellationToken)
	{
		return new CommandResult(await _context.OrganizationPersonRepository.GetDistinctCostCenters());
	}
}
