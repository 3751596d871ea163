/*
 * Deletes a login and tidies up the person it belonged to. The linked persons and the login's
 * default identity id are read before the removal, and the first commit decides whether anything
 * was removed. If it was and a person is known, that identity gets a removal marker with the
 * calling user and UTC time, the person's comma-joined login list is rebuilt, and a second commit
 * saves both. Every distinct linked person is then sent a session-change notification.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.UserLogin.Commands;

namespace Pelbefen.BusinessLogic.Core.UserLogin.CommandHandlers;
using Pelbefen.Domain.Entities.Users;

internal class DeleteUserLoginCommandHandler : DeleteCommandHandler<DeleteUserLoginCommand, Domain.Entities.Users.UserLogin>
{
    private readonly IItemChangeHubService itemChangeHubService;
    private readonly ICallingUserService callingUserService;

    public DeleteUserLoginCommandHandler(DAOContext context, IMapper mapper, IItemChangeHubService itemChangeHubService, ICallingUserService callingUserService) : base(context, mapper)
    {
        this.itemChangeHubService = itemChangeHubService;
        this.callingUserService = callingUserService;
    }

    protected override ICRUDDAORepository<Domain.Entities.Users.UserLogin> GetCRUDDAORepository()
    {
        return _context.UserLoginRepository;
    }

    public override async Task<ICommandResult> Handle(DeleteUserLoginCommand request, CancellationToken cancellationToken)
    {
        // Persons and the identity id are gathered before the remove, so they still reflect the
        // login as it was.
        var persons = (await _context.PersonDAORepository.GetForLoginIdAsync(request.Id)).Data;
        var person = persons.FirstOrDefault();
        var identityId = await _context.UserLoginRepository.GetDefaultUserIdentityId(request.Id);
        await GetCRUDDAORepository().RemoveAsync(request.Id);
        var success = await _context.CommitAsync();
        // A commit that changed no rows counts as nothing removed, and all follow-up work is
        // skipped.
        bool loginRemoved = success > 0;

        if (loginRemoved && person != null)
        {
            // A login without a default identity looks up an empty Guid and finds no identity to
            // mark.
            var identity = (await _context.UserIdentityRepository.GetAsync(identityId.GetValueOrDefault())).Data.FirstOrDefault();
            if (identity != null)
            {
                // The identity is marked as removed through RemovedById and RemovedDate rather
                // than deleted.
                identity.RemovedById = callingUserService.UserId;
                identity.RemovedDate = DateTime.UtcNow;
                identity.Person = new Person() { Id = identity.PersonId };
                await _context.UserIdentityRepository.EditAsync(identity);
            }

            // The list is rebuilt from the logins that remain after the first commit, so the
            // removed login drops out of person.UserLogins.
            var loginIds = await _context.UserLoginRepository.GetAllPersonLoginsWithDomain((Guid)person.Id);
            person.UserLogins = string.Join(",", loginIds);
            await new PersonRepositoryService(_context, person).EditAsync();

            await _context.CommitAsync();
        }

        if (loginRemoved)
        {
            // Notifications go to every distinct linked person, not only the first one used for
            // the tidy-up above.
            var impactedUserIds = persons.Select(x => x.Id).Distinct().ToList();

            foreach (var personId in impactedUserIds)
            {
                await itemChangeHubService.UserSessionChanged(personId);
            }
        }


        // The request id is returned whether or not a row was removed.
        return new CommandResult(request.Id);
    }
}
