/*
 * Serves the unfiltered list query for notification queue entries. Handle passes the request
 * straight to the NotificationQueue repository's GetAllAsync with no user id and wraps the
 * repository result in a CommandResult. GetReadDAORepository points the inherited list handling at
 * the same repository.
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
    public class GetNotificationQueueListQueryHandler
        : GetListQueryHandler<GetNotificationQueueListQuery, Domain.Entities.NotificationQueues.NotificationQueue>,
          IRequestHandler<GetNotificationQueueListQuery, ICommandResult>
    {
        public GetNotificationQueueListQueryHandler(DAOContext context, IMapper mapper)
            : base(context, mapper)
        {
        }

        protected override IReadDAORepository<Domain.Entities.NotificationQueues.NotificationQueue> GetReadDAORepository()
        {
            return _context.NotificationQueue;
        }

        public override async Task<ICommandResult> Handle(GetNotificationQueueListQuery request, CancellationToken cancellationToken)
        {
            // This is the same GetAllAsync call as the caller-scoped handler but without a user id
            // argument, so no per-user value is supplied here.
            var result = await _context.NotificationQueue.GetAllAsync(request);

            return new CommandResult(result);
        }
    }
}
