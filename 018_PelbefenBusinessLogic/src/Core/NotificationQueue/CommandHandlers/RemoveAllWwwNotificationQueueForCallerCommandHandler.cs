/*
 * Deletes all web notification queue entries for the calling user and commits the change. It uses
 * only the caller's identity; the request carries nothing that is read.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.NotificationQueues;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.NotificationQueue.Commands;

namespace Pelbefen.BusinessLogic.Core.NotificationQueue.CommandHandlers;

public class RemoveAllWwwNotificationQueueForCallerCommandHandler : IRequestHandler<RemoveAllWwwNotificationQueueForCallerCommand, ICommandResult>
{
    private readonly DAOContext context;
    private readonly ICallingUserService callingUser;
    public RemoveAllWwwNotificationQueueForCallerCommandHandler(DAOContext context, ICallingUserService callingUser)
    {
        this.context = context;
        this.callingUser = callingUser;
    }

    public async Task<ICommandResult> Handle(RemoveAllWwwNotificationQueueForCallerCommand request, CancellationToken cancellationToken)
    {
        // Restricted to the caller's own user id.
        await context.NotificationQueue.RemoveAllWwwForRecipient(callingUser.UserId);
        // Persists the bulk removal before the result is returned.
        await context.CommitAsync();
        // Returns OK even when no entries existed.
        return new CommandResult() { CommandStatus = ResultStatus.OK };
    }
}
