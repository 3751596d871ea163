/*
 * Builds the person list for one organization's chart. It loads all organization-person links and
 * keeps those whose OrganizationId equals the query id. Each kept link's person is then fetched
 * untracked and attached to it. Links whose person is not found are dropped, and the rest are
 * mapped to chart DTOs.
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
using Pelbefen.Web.DTO.Core.OrganizationPerson;
using Pelbefen.Web.DTO.Core.OrganizationPerson.Queries;

namespace Pelbefen.BusinessLogic.Core.OrganizationPerson.QueryHandlers;

public class GetOrganizationPersonsQueryHandler : GetListQueryHandler<GetOrganizationPersonsChartQuery, Domain.Entities.Organizations.OrganizationPerson>,
												IRequestHandler<GetOrganizationPersonsChartQuery, ICommandResult>
{
	public GetOrganizationPersonsQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
	{}

	protected override IReadDAORepository<Domain.Entities.Organizations.OrganizationPerson> GetReadDAORepository()
	{
		return _context.OrganizationPersonRepository;
	}

	public override async Task<ICommandResult> Handle(GetOrganizationPersonsChartQuery request, CancellationToken cancellationToken)
	{
		// GetAllAsync returns every link, and the organization filter runs in memory afterwards.
		var orgPersons = (await GetReadDAORepository().GetAllAsync()).Data!
										.Where(x => x.OrganizationId == request.Id)
										.ToList();

		List<Domain.Entities.Organizations.OrganizationPerson> output = new();
		foreach(var orgPerson in orgPersons)
		{
			// There is one person lookup per kept link. Each of those links must have a PersonId,
			// because .Value on a null one throws InvalidOperationException.
			var person = (await _context.PersonDAORepository.GetAsNoTrackingAsync(orgPerson.PersonId!.Value)).Data!.FirstOrDefault();
			if(person != null)
			{
				// The loaded person is set on the link before the link is added, so the mapper
				// gets each link together with its person.
				orgPerson.Person = person;
				output.Add(orgPerson);
			}
		}

		// The mapper converts the whole list at once. If no links survive, an empty list is
		// wrapped.
		return new CommandResult(new DataAccessResult<OrganizationChartPersonDto>(mapper.Map<List<OrganizationChartPersonDto>>(output)));
	}
}
