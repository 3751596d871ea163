using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Core.NotificationTemplate.Queries;

namespace Pelbefen.DataAccess.Core.Repositories
{
    /// <summary>
    /// Repository over notification templates. It provides read filtering only and no custom
    /// writes.
    /// </summary>
    public class NotificationTemplateDAORepository : CRUDDAORepository<NotificationTemplate, NotificationTemplateEF>
    {
        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="mapper"></param>
        public NotificationTemplateDAORepository(
            EntityContext context,
            IMapper mapper)
            : base(context: context,
                   mapper: mapper)
        {

        }

        protected override DbSet<NotificationTemplateEF> GetEntityRepository()
        {
            return _context.NotificationTemplate;
        }

        /// <summary>
        /// Returns all notification templates filtered by type, module and business object.
        /// </summary> 
        /// <param name="request"></param>
        /// <returns></returns>
        public Task<DataAccessResult<NotificationTemplate>> GetAll(
            GetNotificationTemplateListQuery request)
        {
            // Filters are added only for the values given in the request; an empty request returns
            // every template.
            IQueryable<NotificationTemplateEF> items = _context.NotificationTemplate;

            if (request.NotificationType.HasValue)
            {
                items = items.Where(x => x.NotificationType == request.NotificationType.Value);
            }

            if (request.Module.HasValue)
            {
                items = items.Where(x => x.Module == request.Module.Value);
            }

            if (request.BusinessObject.HasValue)
            {
                items = items.Where(x => x.BusinessObject == request.BusinessObject.Value);
            }

            // Only the caller's includes are passed on, so the base query runs without any extra
            // paging or sorting from the caller.
            return GetAllAsync(items, new DataQuery { With = request.With });
        }
    }
}
