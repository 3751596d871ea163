/*
 * Soft-deletes a person by stamping RemovedDate with the current UTC time and RemovedById with the
 * calling user's id. The same stamp goes on the person, each of its individual contacts, user
 * logins and user identities, and on the configuration item linked to the person if one exists.
 * All edits are staged on the shared context and saved by a single CommitAsync. After that, the
 * item-change hub is told that the user session for the requested id changed, and that id is
 * returned.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.CMDB;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.Person.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelbefen.Shared;
namespace Pelbefen.BusinessLogic.CMDB.Person.CommandHandlers;

internal class DeletePersonCommandHandler : DeleteCommandHandler<DeletePersonCommand, Domain.Entities.Users.Person> {
    /// <summary>
    /// Supplies the calling user's id, which is written as RemovedById on every record this handler
    /// marks.
    /// </summary>
    private ICallingUserService userService;
    private readonly IItemChangeHubService itemChangeHubService;

    public DeletePersonCommandHandler(DAOContext context, IMapper mapper, ICallingUserService userService, IItemChangeHubService itemChangeHubService) : base(context, mapper) {
        this.userService = userService;
        this.itemChangeHubService = itemChangeHubService;
    }

    protected override ICRUDDAORepository<Domain.Entities.Users.Person> GetCRUDDAORepository() {
        return _context.PersonDAORepository;
    }

    public override async Task<ICommandResult> Handle(DeletePersonCommand request, CancellationToken cancellationToken) {
        // The first match for the id is used and is stamped without a null check.
        var person = (await _context.PersonDAORepository.GetAsync(request.Id)).Data.FirstOrDefault();

        // Records are marked removed rather than deleted, so their rows stay in place.
        person.RemovedDate = DateTime.UtcNow;
        person.RemovedById = userService.UserId;
        await new PersonRepositoryService(_context, person).EditAsync();

        //delete contacts
        var contacts = (await _context.ContactRepository.GetAllIndividualForPersonAsync(person.Id, new DataQuery())).Data;
        // A default DataQuery is passed for each lookup, and an empty result simply skips its
        // loop.
        foreach (var contact in contacts) {
            contact.RemovedDate = DateTime.UtcNow;
            contact.RemovedById = userService.UserId;
            // Contacts also have ContactRelation cleared, which is not done for the logins,
            // identities or configuration item.
            contact.ContactRelation = null;
            await _context.ContactRepository.EditAsync(contact);
        }

        //delete userLogins
        var userLogins = (await _context.UserLoginRepository.GetAllForPersonAsync(person.Id, new DataQuery())).Data;
        foreach(var userLogin in userLogins) {
            userLogin.RemovedDate = DateTime.UtcNow;
            userLogin.RemovedById = userService.UserId;
            await _context.UserLoginRepository.EditAsync(userLogin);
        }

        //delete userIdentities
        var userIdentities = (await _context.UserIdentityRepository.GetAllForPersonAsync(person.Id, new DataQuery())).Data;
        foreach(var userIdentity in userIdentities) {
            userIdentity.RemovedDate = DateTime.UtcNow;
            userIdentity.RemovedById = userService.UserId;
            await _context.UserIdentityRepository.EditAsync(userIdentity);
        }

        //user context
        Guid? ciUserContextId = await _context.ConfigurationItemRepository.GetConfigurationItemIdByPersonId(person.Id);
        // Only one configuration item id is looked up per person. When none is found, this step is
        // skipped.
        if (ciUserContextId.HasValue) {
            var userContext = (await _context.ConfigurationItemRepository.GetAsync(ciUserContextId.Value)).Data.FirstOrDefault();
            userContext.RemovedDate = DateTime.UtcNow;
            userContext.RemovedById = userService.UserId;
            await new ConfigurationItemRepositoryService(_context, userContext).EditAsync();
        }
        // A single commit saves all the stamps together. The hub notification is sent only after
        // it, and it uses request.Id, which matches person.Id.
        await _context.CommitAsync();
        await itemChangeHubService.UserSessionChanged(request.Id);
        return new CommandResult(request.Id);
    }
}
