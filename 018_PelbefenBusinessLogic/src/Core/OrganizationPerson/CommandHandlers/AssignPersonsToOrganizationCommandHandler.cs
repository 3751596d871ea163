/*
 * Adds persons to an organization and skips anyone already linked to it. Each person id is checked
 * first. New ids are collected, and each already-linked one adds an error message to the result
 * instead. The collected ids then become new link rows with fresh ids and the context's
 * DralaDexId, and one commit saves them. Error messages do not stop the remaining links from being
 * saved.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.OrganizationPerson.Commands;

namespace Pelbefen.BusinessLogic.Core.OrganizationPerson.CommandHandlers;

public class AssignPersonsToOrganizationCommandHandler : CreateCommandHandler<AssignPersonsToOrganizationCommand,
																			Domain.Entities.Organizations.OrganizationPerson>
{
	public AssignPersonsToOrganizationCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
	{}

	protected override ICRUDDAORepository<Domain.Entities.Organizations.OrganizationPerson> GetCRUDDAORepository()
	{
		return _context.OrganizationPersonRepository;
	}

	public override async Task<ICommandResult> Handle(AssignPersonsToOrganizationCommand request, CancellationToken cancellationToken)
	{
		// The result carries the organization id. Error messages are added to it along the way.
		var result = new CommandResult(request.OrganizationId);
		
		List<Guid> idsToAdd = new List<Guid>();
		foreach (var id in request.PersonIds)
		{
			if(!await _context.OrganizationPersonRepository.ExistsOrganizationPerson(request.OrganizationId, id))
			{
				idsToAdd.Add(id);
			}
			else
			{
				// The person is loaded only to put a name in the message. If no person is found,
				// the name part of the message is empty.
				var person = (await _context.PersonDAORepository.GetAsync(id)).Data!.FirstOrDefault();
				result.AddErrorMessage("", $"Person {person?.FullName} has already been assigned to this organization!");
			}
		}

		// Inserting starts only after every id has been checked, so the existence checks see the
		// state before this call.
		foreach (var id in idsToAdd)
		{
			// Each link gets a new Guid, and DralaDexId is taken from the current context, not
			// from the request.
			var addOrgPerson = new Domain.Entities.Organizations.OrganizationPerson()
			{
				Id = Guid.NewGuid(),
				OrganizationId = request.OrganizationId,
				PersonId = id,
				DralaDexId = _context.DralaDexId
			};
			await GetCRUDDAORepository().AddAsync(addOrgPerson);
		}
		await _context.CommitAsync();
		return result;
	}
}
