/*
 * Reads an agent's mobile data-transfer records through the generic CRUD base bound to the
 * data-transfer table. One query returns the raw rows for a single day and package. The other
 * totals sent and received bytes per network type inside the database, then folds the two known
 * types into a DTO and sets any missing total to zero.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory.Mobile;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDeviceDataTransfer;
using Pelbefen.Domain.Entities.AgentsInventory.Mobile;

namespace Pelbefen.DataAccess.Core.Repositories;

public class MobileDeviceDataTransferDAORepository(EntityContext context, IMapper mapper)
    : CRUDDAORepository<MobileDeviceDataTransfer, MobileDeviceDataTransferEF>(context, mapper)
{
    protected override DbSet<MobileDeviceDataTransferEF> GetEntityRepository()
    {
        return _context.MobileDeviceDataTransfer;
    }

    public async Task<DataAccessResult<MobileDeviceDataTransfer>> GetDataTransferDay(
        Guid agentId,
        DateTime day,
        string packageName)
    {
        // day.Date drops the time of day, so only rows whose TransferDate equals that midnight
        // value match. The filtered query then goes to the base GetAllAsync with a fresh
        // DataQuery.
        var query = _context.MobileDeviceDataTransfer
            .Where(x => x.AgentId == agentId)
            .Where(x => x.TransferDate == day.Date)
            .Where(x => x.PackageName == packageName);
        return await GetAllAsync(query, new DataQuery());
    }

    public async Task<DataAccessResult<AggregatedMobileDeviceTransferDataDto>>
        GetAggregatedMobileDeviceTransferData(Guid agentId, TimePeriodEnum timePeriod)
    {
        // Create DTO before LINQ query
        var data = new AggregatedMobileDeviceTransferDataDto();

        IQueryable<MobileDeviceDataTransferEF> query = _context.MobileDeviceDataTransfer
            .Where(x => x.AgentId == agentId);
        // A timePeriod other than the three handled here adds no date filter, so every record of
        // the agent is summed. All cutoffs use the UTC date, not local time.
        if (timePeriod == TimePeriodEnum.Today)
            query = query.Where(x => x.TransferDate == DateTime.UtcNow.Date);

        // The cutoff is inclusive: if today is the 10th, AddDays(-7) gives the 3rd, so eight
        // calendar days including today are counted. LastMonth likewise spans 31 days.
        if (timePeriod == TimePeriodEnum.LastWeek)
            query = query.Where(x => x.TransferDate >= DateTime.UtcNow.Date.AddDays(-7)); // last 7 days

        if (timePeriod == TimePeriodEnum.LastMonth)
            query = query.Where(x => x.TransferDate >= DateTime.UtcNow.Date.AddDays(-30)); // last 30 days

        // Group by NetworkType (1 = WiFi, 0 = Mobile)

        var grouped = await query
            .GroupBy(x => x.NetworkType)
            .Select(y => new
            {
                NetworkType = y.Key,
                BytesSent = y.Sum(x => x.BytesSent),
                BytesReceived = y.Sum(x => x.BytesReceived)
            })
            .ToListAsync();
        // GroupBy yields at most one row per NetworkType, so FirstOrDefault returns that row or
        // null. Groups with any other NetworkType value are left out of the DTO.
        var wifiResult = grouped.Where(x => x.NetworkType == 1).FirstOrDefault();
        var mobileResult = grouped.Where(x => x.NetworkType == 0).FirstOrDefault();

        // A network type with no rows in the period leaves its result null, and ?? turns both of
        // its totals into 0.
        data.WiFiBytesSent = wifiResult?.BytesSent ?? 0;
        data.WiFiBytesReceived = wifiResult?.BytesReceived ?? 0;
        data.MobileBytesSent = mobileResult?.BytesSent ?? 0;
        data.MobileBytesReceived = mobileResult?.BytesReceived ?? 0;
        return new(data);
    }
}
