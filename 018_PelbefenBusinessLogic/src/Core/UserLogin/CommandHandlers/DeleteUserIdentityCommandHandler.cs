/*
 * Deletes a user identity. It first reads the identity's PersonId and collects the identity's
 * group, data-access group and access-level rows, then registers removal of each collected row.
 * The session hub is notified for the person, and the base delete removes the identity itself. No
 * commit happens in this method, so the removals take effect only through what the base handler
 * does afterwards.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.UserIdentity.Commands;
using Pelbefen.Domain.Entities.AccessLevels;


namespace Pelbefen.BusinessLogic.Core.UserLogin.CommandHandlers;
using Pelbefen.Domain.Entities.Users;

internal class DeleteUserIdentityCommandHandler : DeleteCommandHandler<DeleteUserIdentityCommand, UserIdentity>
{
    private readonly IItemChangeHubService itemChangeHubService;
    public DeleteUserIdentityCommandHandler(DAOContext context, IMapper mapper, IItemChangeHubService itemChangeHubService) : base(context, mapper)
    {
        this.itemChangeHubService = itemChangeHubService;
    }

    protected override ICRUDDAORepository<UserIdentity> GetCRUDDAORepository()
    {
        return _context.UserIdentityRepository;
    }

    public override async Task<ICommandResult> Handle(DeleteUserIdentityCommand request, CancellationToken cancellationToken)
    {
        // The identity must exist, because Data[0] is read without an emptiness check.
        var person = await GetCRUDDAORepository().GetAsync(request.Id);
        var personId = person.Data[0].PersonId;

        // store access levels, groups and dashboards of the identity
        var cachedAccessLevels = (await _context.UserConcreteDataAccessLevelRepository.GetAllByUserIdentityAsync(request.Id)).Data;
        var cachedUserGroups = (await _context.UserConcreteGroupRepository.GetAllByUserIdentityAsync(request.Id)).Data;
        var cachedDataAccessGroups = (await _context.UserConcreteDataAccessGroupRepository.GetAllByUserIdentityAsync(request.Id)).Data;
        var cachedDashboards = (await _context.DashboardRepository
            .GetAllForUserIdentity(userIdentityId: request.Id, null, null, new DataQuery()))
            .Data;

        // The removals are only registered here. They run before base.Handle so that the
        // identity's dependent rows are queued ahead of the identity's own delete.
        foreach (var section in cachedUserGroups)
        {
            await _context.UserConcreteGroupRepository.RemoveAsync(section.Id);
        }
        foreach (var section in cachedDataAccessGroups)
        {
            await _context.UserConcreteDataAccessGroupRepository.RemoveAsync(section.Id);
        }

        foreach (var accessLevel in cachedAccessLevels)
        {
            await _context.UserConcreteDataAccessLevelRepository.RemoveAsync(accessLevel.Id);
        }



        // The notification is sent before the base delete runs, so it does not depend on the
        // delete's outcome.
        await itemChangeHubService.UserSessionChanged(personId);
        var result = await base.Handle(request, cancellationToken);
        return result;
    }
}
