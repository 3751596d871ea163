/*
 * Returns the distinct location values held on organization-person records, as produced by the
 * repository's GetDistinctLocationsAsync and wrapped in a command result.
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
using Pelbefen.Web.DTO.Core.OrganizationPerson.Queries;

namespace Pelbefen.BusinessLogic.Core.OrganizationPerson.QueryHandlers;

public class GetDistinctLocationsListQueryHandler : GetListQueryHandler<GetDistinctLocationsListQuery, Domain.Entities.Organizations.OrganizationPerson>,
													IRequestHandler<GetDistinctLocationsListQuery, ICommandResult>
{
	public GetDistinctLocationsListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
	{}

	protected override IReadDAORepository<Domain.Entities.Organizations.OrganizationPerson> GetReadDAORepository()
	{
		return _context.OrganizationPersonRepository;
	}

	public override async Task<ICommandResult> Handle(GetDistinctLocationsListQuery request, CancellationToken cancellationToken)
	{
		// No request field is passed on, so every call with the same stored data gives the same
		// list.
		var result = new CommandResult(await _context.OrganizationPersonRepository.GetDistinctLocationsAsync());
		return result;
	}
}
