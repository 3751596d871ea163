/*
 * Returns the calling user's pending web-channel notifications and moves them from Pending to
 * InProgress as a side effect. Handle first loads the caller's pending Www entries. Only when at
 * least one of them is Pending with type Www does it load them a second time, set each Pending
 * item to InProgress and commit once. The first load, not the edited one, is what gets returned.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.NotificationQueues;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.NotificationQueue;
using Pelbefen.Web.DTO.Core.NotificationQueue.Queries;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Core.NotificationQueue.QueryHandlers;

internal class GetWWWNotificationQueueListForCallerQueryHandler
	: GetListQueryHandler<GetWWWNotificationQueueListForCallerQuery, Domain.Entities.NotificationQueues.NotificationQueue>,
	  IRequestHandler<GetWWWNotificationQueueListForCallerQuery, ICommandResult>
{
	private readonly ICallingUserService callingUser;

	public GetWWWNotificationQueueListForCallerQueryHandler(DAOContext context, ICallingUserService callingUser, IMapper mapper)
		: base(context, mapper)
	{
		this.callingUser = callingUser;
	}

	protected override IReadDAORepository<Domain.Entities.NotificationQueues.NotificationQueue> GetReadDAORepository()
	{
        return _context.NotificationQueue;
	}

	public override async Task<ICommandResult> Handle(GetWWWNotificationQueueListForCallerQuery request, CancellationToken cancellationToken)
	{
		// This first load is what the handler returns, and it also decides whether any status
		// update happens at all.
		var dataResult = await _context.NotificationQueue.GetPendingForRecipient(callingUser.UserId, NotificationType.Www);
        // The check tests both status and type, so only a Pending Www row triggers the update
        // branch.
        if (dataResult.Data.Any(c => c.NotificationStatus == NotificationStatus.Pending && c.NotificationType == NotificationType.Www))
        {
            // A second, separate fetch supplies the entities that get edited, and dataResult is
            // left as the returned value.
            var pendingResult = await _context.NotificationQueue.GetPendingForRecipient(callingUser.UserId, NotificationType.Www);
            foreach (var item in pendingResult.Data)
            {
                // Items already in another status are skipped, so they are not edited again.
                if (item.NotificationStatus == NotificationStatus.Pending)
                {
                    item.NotificationStatus = NotificationStatus.InProgress;
                    await _context.NotificationQueue.EditAsync(item);
                }
            }

            // One commit after the loop persists all status edits together, and it is skipped
            // entirely when nothing was pending.
            await _context.CommitAsync();
        }

        return new CommandResult(dataResult);
    }
}
