/*
 * Serves a query for a single notification queue entry entirely through the inherited
 * GetQueryHandler logic. The only thing supplied here is the repository that logic reads from,
 * which is the context's NotificationQueue.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.NotificationQueues;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Core.NotificationQueue.Queries;

namespace Pelbefen.BusinessLogic.Core.NotificationQueue.QueryHandlers
{
    public class GetNotificationQueueQueryHandler : GetQueryHandler<GetNotificationQueueQuery, Domain.Entities.NotificationQueues.NotificationQueue>
    {
        public GetNotificationQueueQueryHandler(DAOContext context, IMapper mapper)
            : base(context, mapper)
        {
        }

        protected override IReadDAORepository<Domain.Entities.NotificationQueues.NotificationQueue> GetReadDAORepository()
        {
            return _context.NotificationQueue;
        }
    }
}
