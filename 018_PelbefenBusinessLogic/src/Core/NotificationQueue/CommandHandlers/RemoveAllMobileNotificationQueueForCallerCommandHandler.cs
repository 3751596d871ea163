/*
 * Deletes every mobile notification queue entry whose recipient is the calling user. Recipient
 * selection uses the caller's identity, not anything in the request.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.NotificationQueues;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.NotificationQueue.Commands;

namespace Pelbefen.BusinessLogic.Core.NotificationQueue.CommandHandlers;

public class RemoveAllMobileNotificationQueueForCallerCommandHandler : DeleteCommandHandler<RemoveAllMobileNotificationQueueForCallerCommand, Domain.Entities.NotificationQueues.NotificationQueue>
{
    private readonly ICallingUserService callingUserService;
    public RemoveAllMobileNotificationQueueForCallerCommandHandler(DAOContext context, IMapper mapper, ICallingUserService callingUserService) : base(context, mapper)
    {
        this.callingUserService = callingUserService;
    }
    /// <summary>
    /// Supplies the repository to the DeleteCommandHandler base; the overridden Handle calls the
    /// queue directly.
    /// </summary>
    protected override ICRUDDAORepository<Pelbefen.Domain.Entities.NotificationQueues.NotificationQueue> GetCRUDDAORepository()
    {
        return _context.NotificationQueue;
    }
    public override async Task<ICommandResult> Handle(RemoveAllMobileNotificationQueueForCallerCommand request, CancellationToken cancellationToken)
    {
        // The recipient is always the calling user, so a caller can only clear their own entries.
        await _context.NotificationQueue.RemoveAllMobileForRecipient(callingUserService.UserId);
        // Returns OK regardless of how many entries matched, including none.
        return new CommandResult() { CommandStatus = ResultStatus.OK };
    }
}
