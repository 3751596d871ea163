/*
 * Lists mobile-device notifications through the generic CRUD base. It adds an optional agent
 * filter and newest-first ordering, then hands the query and the request's data-query settings to
 * the base.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.AgetnsInventory.Mobile;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.AgentsInventory.MobileDeviceNotification.Queries;
using Pelbefen.Domain.Entities.AgentsInventory.Mobile;

namespace Pelbefen.DataAccess.Core.Repositories;

public class MobileDeviceNotificationDAORepository(EntityContext context, IMapper mapper)
    : CRUDDAORepository<MobileDeviceNotification, MobileDeviceNotificationEF>(context, mapper)
{
    protected override DbSet<MobileDeviceNotificationEF> GetEntityRepository()
    {
        return _context.MobileDeviceNotification;
    }

    public Task<DataAccessResult<MobileDeviceNotification>> GetAllAsync(
        GetMobileDeviceNotificationListQuery request)
    {
        IQueryable<MobileDeviceNotificationEF> query = _context.MobileDeviceNotification;

        // Without an AgentId, the notifications of all agents are returned.
        if (request.AgentId.HasValue) query = query.Where(x => x.AgentId == request.AgentId);

        query = query.OrderByDescending(x => x.NotificationDate);

        // The request is cast to DataQuery and base is named explicitly, so the call reaches the
        // base overload that takes a query and a DataQuery rather than this method.
        return base.GetAllAsync(query, (DataQuery)request);
    }
}
