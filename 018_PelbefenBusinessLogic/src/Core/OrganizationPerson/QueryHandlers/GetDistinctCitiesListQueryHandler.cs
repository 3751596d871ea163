/*
 * Returns the distinct city names found in contact addresses, as produced by the contact
 * repository and wrapped as a string data result.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.OrganizationPerson.Queries;

namespace Pelbefen.BusinessLogic.Core.OrganizationPerson.QueryHandlers;
using Pelbefen.Domain.Entities.Core;

public class GetDistinctCitiesListQueryHandler : GetListQueryHandler<GetDistinctCitiesListQuery, Contact>,
											IRequestHandler<GetDistinctCitiesListQuery, ICommandResult>
{
	public GetDistinctCitiesListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
	{}

	protected override IReadDAORepository<Contact> GetReadDAORepository()
	{
		return _context.ContactRepository;
	}

	/// <summary>
	/// This override replaces the base list behaviour and calls GetDistinctAddressCities directly.
	/// The base repository above only satisfies the base class.
	/// </summary>
	public override async Task<ICommandResult> Handle(GetDistinctCitiesListQuery request, CancellationToken cancellationToken)
	{
		var result = new CommandResult(new DataAccessResult<string>(await _context.ContactRepository.GetDistinctAddressCities()));

		return result;
	}
}
