/*
 * Runs the base update for a user identity, and when the update returns OK, notifies the session
 * hub for the request's person.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.UserIdentity.Commands;

namespace Pelbefen.BusinessLogic.Core.UserLogin.CommandHandlers;
using Pelbefen.Domain.Entities.Users;

internal class UpdateUserIdentityCommandHandler : UpdateCommandHandler<UpdateUserIdentityCommand, UserIdentity>
{
    private readonly IItemChangeHubService itemChangeHubService;
    public UpdateUserIdentityCommandHandler(DAOContext context, IMapper mapper, IItemChangeHubService itemChangeHubService) : base(context, mapper)
    {
        this.itemChangeHubService = itemChangeHubService;
    }

    protected override ICRUDDAORepository<UserIdentity> GetCRUDDAORepository()
    {
        return _context.UserIdentityRepository;
    }

    public override async Task<ICommandResult> Handle(UpdateUserIdentityCommand request, CancellationToken cancellationToken)
    {
        var result = await base.Handle(request, cancellationToken);
        if (result.CommandStatus == ResultStatus.OK)
            await itemChangeHubService.UserSessionChanged(request.PersonId.GetValueOrDefault());
        return result;
    }
}
