/*
 * Stores notification queue rows and queries them through Entity Framework, mapping each row to
 * the NotificationQueue domain type. Filtered reads build an IQueryable and pass it with a fresh
 * DataQuery to the base GetAllAsync. Batch-claim methods run raw SQL with separate SQL Server and
 * PostgreSQL text, chosen by the context's runtime type. Most removal methods only mark rows as
 * Deleted, and nothing is written until SaveChanges runs on the shared context.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.NotificationQueue;
using Pelbefen.Domain.Entities.NotificationQueues;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Core.NotificationQueue.Queries;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class NotificationQueueDAORepository : CRUDDAORepository<NotificationQueue, NotificationQueueEF>
    {
        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="mapper"></param>
        public NotificationQueueDAORepository(
            EntityContext context,
            IMapper mapper)
            : base(context: context,
                   mapper: mapper)
        {

        }

        /// <summary>
        /// Supplies the NotificationQueue set; the removal methods below also call it directly.
        /// </summary>
        protected override DbSet<NotificationQueueEF> GetEntityRepository()
        {
            return _context.NotificationQueue;
        }

        /// <summary>
        /// Returns all notification queue entries filtered by type, status and recipient.
        /// </summary> 
        /// <param name="dataQuery"></param>
        /// <returns></returns>
        public Task<DataAccessResult<NotificationQueue>> GetAllAsync(
            GetNotificationQueueListQuery dataQuery,
            Guid? recipientId = null)
        {
            // Only type and status come from the query object; recipientId is passed in
            // separately.
            return GetAllAsync(dataQuery.NotificationType,
                               dataQuery.NotificationStatus,
                               recipientId);
        }
        public Task<DataAccessResult<NotificationQueue>> GetAllAsync(
           GetNotificationQueueForCallerListQuery dataQuery,
           Guid? recipientId = null)
        {
            // Same forwarding as the overload above, for the caller-scoped query type.
            return GetAllAsync(dataQuery.NotificationType,
                               dataQuery.NotificationStatus,
                               recipientId);
        }

        /// <summary>
        /// Returns all notification queue entries filtered by type, status and recipient.
        /// </summary> 
        /// <param name="notificationType"></param>
        /// <param name="notificationStatus"></param>
        /// <param name="recipientId"></param>
        /// <returns></returns>
        public Task<DataAccessResult<NotificationQueue>> GetAllAsync(
            int? notificationType,
            int? notificationStatus,
            Guid? recipientId = null)
        {
            // A filter is added only when its argument has a value, so null means no filter; for
            // example, type 2 with null status and recipient keeps every row of type 2.
            IQueryable<NotificationQueueEF> items = _context.NotificationQueue;

            if (notificationType.HasValue)
            {
                items = items.Where(x => (int)x.NotificationType == notificationType.Value);
            }

            if (notificationStatus.HasValue)
            {
                items = items.Where(x => (int)x.NotificationStatus == notificationStatus.Value);
            }

            if (recipientId.HasValue)
            {
                items = items.Where(x => x.RecipientId == recipientId);
            }

            // A fresh DataQuery is passed, so nothing from the request beyond the three filters
            // reaches the base query.
            return base.GetAllAsync(items, new DataQuery());
        }

        public Task<DataAccessResult<NotificationQueue>> GetLastWithStatus(NotificationStatus status, int limit = 100)
        {
            // Keeps rows with the given status whose type is not Www, newest first, capped at
            // limit.
            return base.GetAllAsync(
                   _context.NotificationQueue
                       .OrderByDescending(c => c.CreationDate)
                       .Where(s => (int)s.NotificationStatus == (int)status && (int)s.NotificationType != (int)Shared.NotificationType.Www && (int)s.NotificationType != (int)Shared.NotificationType.Www)
                       .Take(limit),
                   new DataQuery());
        }

        /// <summary>
        /// Selects and changes the status in one statement, so the returned rows already carry
        /// newStatus.
        /// </summary>
        public async Task<List<NotificationQueue>> GetLastWithStatusAndUpdate(
            NotificationStatus status,
            NotificationStatus newStatus,
            int limit = 100)
        {
            // Any context other than MSSQLEntityContext gets the PostgreSQL text.
            if (_context is MSSQLEntityContext)
            {
                // SQL Server lets UPDATE target the CTE directly, and OUTPUT inserted.* returns
                // the updated rows.
                const string query =
@";WITH cte AS (
                                SELECT TOP ({0}) *
                                FROM NotificationQueue
                                WHERE NotificationStatus = {1}
                                ORDER BY CreationDate DESC
                            )
                            UPDATE cte
                            SET NotificationStatus = {2}
                            OUTPUT inserted.*;";

                // FromSqlRaw sends the arguments as parameters in order, so limit fills {0},
                // status {1} and newStatus {2}.
                var items = await _context.NotificationQueue.FromSqlRaw(
                    query,
                    limit,
                    status,
                    newStatus
                ).ToListAsync();

                return MapEntityList(items);
            }

            // The CTE picks and locks the newest rows with FOR UPDATE, then the UPDATE joins back
            // on Id, and RETURNING yields the updated values.
            const string query2 = @"
                    WITH cte AS (
                        SELECT *
                        FROM ""NotificationQueue""
                        WHERE ""NotificationStatus"" = {0}
                        ORDER BY ""CreationDate"" DESC
                        LIMIT {1}
                        FOR UPDATE
                    )
                    UPDATE ""NotificationQueue"" q
                    SET ""NotificationStatus"" = {2}
                    FROM cte
                    WHERE q.""Id"" = cte.""Id""
                    RETURNING q.*;";

            // The argument order differs from the SQL Server call because LIMIT is {1} here:
            // status fills {0} and limit fills {1}.
            var items2 = await _context.NotificationQueue.FromSqlRaw(
                    query2,
                    status,
                    limit,
                    newStatus).ToListAsync();

            return MapEntityList(items2);
        }

        /// <summary>
        /// Reads and locks rows without changing them. The locks last until the enclosing
        /// transaction ends, and without an explicit transaction that is the end of this statement.
        /// </summary>
        public async Task<List<NotificationQueue>> GetLastWithStatusForUpdate(NotificationStatus status, int limit = 100)
        {
            #region :: SqlServer ::
            if (_context is MSSQLEntityContext)
            {
                // UPDLOCK holds update locks on the rows read, and READPAST skips rows other
                // sessions have locked. Concurrent callers therefore get disjoint batches while
                // the locks are held.
                var items = await _context.NotificationQueue.FromSqlRaw("SELECT TOP({0}) * FROM NotificationQueue WITH (ROWLOCK, READPAST, UPDLOCK) WHERE NotificationStatus = {1} ORDER BY CreationDate DESC", limit, status).ToListAsync();
                return MapEntityList(items);
            }
            #endregion

            #region :: PGSQL ::
            // SKIP LOCKED passes over rows other transactions hold, which matches READPAST above.
            string sqlForUpdate = @"SELECT * FROM ""NotificationQueue"" WHERE ""NotificationStatus"" = {0} ORDER BY ""CreationDate"" DESC FOR UPDATE SKIP LOCKED LIMIT {1}";
            var items2 = (await _context.NotificationQueue.FromSqlRaw(sqlForUpdate, status, limit).ToListAsync());
            return MapEntityList(items2);
            #endregion
        }

        public async Task<bool> RemoveOlderThan(DateTime date, int limit = 1000)
        {
            // Remove by ID (locks less rows)
            var ids = await _context.NotificationQueue.Where(x => x.CreationDate < date).Select(x => new NotificationQueueEF() { Id = x.Id }).Take(limit).ToListAsync();
            // The stubs are attached as Deleted, and the DELETE runs only at the next SaveChanges.
            _context.NotificationQueue.RemoveRange(ids);
            // Returns true when this batch found rows. With 2500 old rows, the default limit and a
            // save between calls, it returns true three times (1000, 1000, 500) and false on the
            // fourth call.
            return ids.Any();
        }

        /// <summary>
        /// Both Pending and Failed count as outstanding for the recipient; newest rows come first.
        /// </summary>
        public Task<DataAccessResult<NotificationQueue>> GetPendingForRecipient(Guid recipientId)
        {
            return base.GetAllAsync(
                   _context.NotificationQueue
                       .OrderByDescending(c => c.CreationDate)
                       .Where(s => (s.RecipientId == recipientId) && ((int)s.NotificationStatus == (int)NotificationStatus.Pending || (int)s.NotificationStatus == (int)NotificationStatus.Failed)),
                   new DataQuery());
        }

        /// <summary>
        /// Same as the overload above, narrowed to one notification type.
        /// </summary>
        public Task<DataAccessResult<NotificationQueue>> GetPendingForRecipient(Guid recipientId, NotificationType notificationType)
        {
            return base.GetAllAsync(
                   _context.NotificationQueue
                       .OrderByDescending(c => c.CreationDate)
                       .Where(s => (s.RecipientId == recipientId)
                          && ((int)s.NotificationStatus == (int)NotificationStatus.Pending || (int)s.NotificationStatus == (int)NotificationStatus.Failed)
                          && ((int)s.NotificationType == (int)notificationType)),
                   new DataQuery());
        }

        public async Task<int> EditNotificationStatus(Guid id, NotificationStatus status)
        {
            // ExecuteUpdateAsync issues the UPDATE at once, bypassing the change tracker, and
            // returns the affected row count, which is 0 when no row has this id.
            return await _context.NotificationQueue
                    .Where(x => x.Id == id)
                    .ExecuteUpdateAsync(x => x.SetProperty(x => x.NotificationStatus, status));
        }

        public async Task RemoveAllWwwForRecipient(Guid recipientId)
        {
            // Loads the matching entities, then marks them Deleted; they are removed only on a
            // later save.
            var items = await GetEntityRepository().Where(x => x.NotificationType == Shared.NotificationType.Www && x.RecipientId == recipientId).ToListAsync();
            GetEntityRepository().RemoveRange(items);
        }

        public async Task RemoveAllMobileForRecipient(Guid recipientId)
        {
            var items = await GetEntityRepository().Where(x => x.NotificationType == Shared.NotificationType.Www && x.RecipientId == recipientId).ToListAsync();
            _context.RemoveRange(items);
            // SaveChangesAsync writes every pending change on the shared context, including any
            // earlier removals from other methods.
            await _context.SaveChangesAsync();
        }

        /// <summary>
        /// Delete
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public virtual async Task RemoveAsync(Guid id)
        {
            // FindAsync checks tracked entities before querying the database.
            var dbEntity = await GetEntityRepository().FindAsync(id);
            GetEntityRepository().Remove(dbEntity);
        }
    }
}
