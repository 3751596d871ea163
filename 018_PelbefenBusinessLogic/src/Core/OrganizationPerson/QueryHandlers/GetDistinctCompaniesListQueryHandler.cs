/*
 * Returns the distinct company values held on organization-person records, as produced by the
 * repository's GetDistinctCompanies and wrapped in a command result.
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

public class GetDistinctCompaniesListQueryHandler : GetListQueryHandler<GetDistinctCompaniesListQuery, Domain.Entities.Organizations.OrganizationPerson>,
													IRequestHandler<GetDistinctCompaniesListQuery, ICommandResult>
{
	public GetDistinctCompaniesListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
	{}

	protected override IReadDAORepository<Domain.Entities.Organizations.OrganizationPerson> GetReadDAORepository()
	{
		return _context.OrganizationPersonRepository;
	}

	/// <summary>
	/// No request field is used, so the answer depends only on the stored data.
	/// </summary>
	public override async Task<ICommandResult> Handle(GetDistinctCompaniesListQuery request, CancellationToken cancellationToken)
	{
		return new CommandResult(await _context.OrganizationPersonRepository.GetDistinctCompanies());
	}
}
