/*
 * Deletes a single notification queue entry by id, but only when the calling user is its
 * recipient. The entry is loaded first for the ownership check, then removed and committed.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.NotificationQueues;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.NotificationQueue.Commands;

namespace Pelbefen.BusinessLogic.Core.NotificationQueue.CommandHandlers;

public class RemoveNotificationQueueCommandHandler : DeleteCommandHandler<RemoveNotificationQueueCommand, Domain.Entities.NotificationQueues.NotificationQueue>
{
    private readonly ICallingUserService callingUserService;
    public RemoveNotificationQueueCommandHandler(DAOContext context, IMapper mapper, ICallingUserService callingUserService) : base(context, mapper)
    {
        this.callingUserService = callingUserService;
    }
    protected override ICRUDDAORepository<Pelbefen.Domain.Entities.NotificationQueues.NotificationQueue> GetCRUDDAORepository()
    {
        return _context.NotificationQueue;
    }
    public override async Task<ICommandResult> Handle(RemoveNotificationQueueCommand request, CancellationToken cancellationToken)
    {
        // Null when no entry has the requested id.
        var queueEntry = (await GetCRUDDAORepository().GetAsync(request.Id)).Data?.FirstOrDefault();
        // For a missing entry, queueEntry?.RecipientId is null and differs from a set caller id,
        // so a missing entry is reported as Forbidden rather than NotFound.
        if (queueEntry?.RecipientId != callingUserService.UserId)
        {
            return new CommandResult(Pelbefen.Utilities.ResultStatus.Forbidden);
        }
        // Removal and commit happen only after the ownership check passes; the result carries the
        // removed id.
        await GetCRUDDAORepository().RemoveAsync(request.Id);
        await _context.CommitAsync();
        return new CommandResult(request.Id);
    }
}
