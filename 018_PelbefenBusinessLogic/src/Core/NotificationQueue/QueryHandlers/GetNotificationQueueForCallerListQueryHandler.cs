/*
 * Serves the list query for notification queue entries tied to the calling user. Handle overrides
 * the base handler and calls the NotificationQueue repository's GetAllAsync directly with the
 * request and the caller's user id, then wraps the repository result in a CommandResult.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.NotificationQueues;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.NotificationQueue.Queries;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Core.NotificationQueue.QueryHandlers
{
    public class GetNotificationQueueForCallerListQueryHandler
        : GetListQueryHandler<GetNotificationQueueForCallerListQuery, Domain.Entities.NotificationQueues.NotificationQueue>,
          IRequestHandler<GetNotificationQueueForCallerListQuery, ICommandResult>
    {
        /// <summary>
        /// Supplies the id of the user making the request, read on each Handle call.
        /// </summary>
        private readonly ICallingUserService callingUser;

        public GetNotificationQueueForCallerListQueryHandler(DAOContext context, ICallingUserService callingUser, IMapper mapper)
            : base(context, mapper)
        {
            this.callingUser = callingUser;
        }

        protected override IReadDAORepository<Domain.Entities.NotificationQueues.NotificationQueue> GetReadDAORepository()
        {
            return _context.NotificationQueue;
        }

        public override async Task<ICommandResult> Handle(GetNotificationQueueForCallerListQuery request, CancellationToken cancellationToken)
        {
            // The user id comes from the injected calling-user service, not from the request
            // object.
            var result = await _context.NotificationQueue.GetAllAsync(request, callingUser.UserId);

            return new CommandResult(result);
        }
    }
}
