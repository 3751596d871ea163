/*
 * Returns distinct department values from organization-person records for a given person, as
 * produced by the repository's GetDistinctDepartmentsAsync and wrapped in a command result.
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

public class GetDistinctDepartmentsListQueryHandler : GetListQueryHandler<GetDistinctDepartmentsListQuery, Domain.Entities.Organizations.OrganizationPerson>,
													IRequestHandler<GetDistinctDepartmentsListQuery, ICommandResult>
{
	public GetDistinctDepartmentsListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
	{}

	protected override IReadDAORepository<Domain.Entities.Organizations.OrganizationPerson> GetReadDAORepository()
	{
		return _context.OrganizationPersonRepository;
	}

	public override async Task<ICommandResult> Handle(GetDistinctDepartmentsListQuery request, CancellationToken cancellationToken)
	{
		// The query's PersonId is the only input passed on, unlike the other distinct-value
		// handlers, which pass nothing.
		var result = new CommandResult(await _context.OrganizationPersonRepository.GetDistinctDepartmentsAsync(request.PersonId));

		return result;
	}
}
