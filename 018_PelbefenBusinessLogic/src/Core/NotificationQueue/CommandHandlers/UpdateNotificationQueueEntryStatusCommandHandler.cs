/*
 * Changes the notification status of one queue entry. It returns NotFound if the id does not exist
 * or the update touches no rows, and otherwise returns the entry's id.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.NotificationQueues;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.NotificationQueue.Commands;

namespace Pelbefen.BusinessLogic.Core.NotificationQueue.CommandHandlers;

public class UpdateNotificationQueueEntryStatusCommandHandler : UpdateCommandHandler<UpdateNotificationQueueEntryStatusCommand, Domain.Entities.NotificationQueues.NotificationQueue>
{
    public UpdateNotificationQueueEntryStatusCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }
    protected override ICRUDDAORepository<Domain.Entities.NotificationQueues.NotificationQueue> GetCRUDDAORepository()
    {
        return _context.NotificationQueue;
    }

    public override async Task<ICommandResult> Handle(UpdateNotificationQueueEntryStatusCommand request, CancellationToken cancellationToken)
    {
        // The existence check runs first so an unknown id returns NotFound without attempting the
        // update.
        if (!await _context.NotificationQueue.Exists(request.Id))
        {
            return new CommandResult(ResultStatus.NotFound);
        }

        // The request's status is cast to Pelbefen.Shared.NotificationStatus by its numeric value.
        // The return value counts the affected rows.
        int affected = await _context.NotificationQueue.EditNotificationStatus(request.Id, (Pelbefen.Shared.NotificationStatus)request.NotificationStatus);
        if (affected > 0)
        {
            return new CommandResult(request.Id);
        }
        // Reached when the entry existed at the check but no row changed, for example when it was
        // removed in between.
        return new CommandResult(ResultStatus.NotFound);
    }
}
