/*
 * Returns the SIM slots of mobile device scans as one MobileAgentHardwareSIMScanDto. The
 * repository's base type is the hardware SIM scan, but GetAllAsync reads ScanMobileDeviceSIM rows.
 * It filters them by their parent hardware SIM scan and by that scan's agent, then copies each row
 * into a MobileDeviceSIMDto.
 */
using AutoMapper;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory.Mobile;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO;
using Pelbefen.Web.DTO.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.Queries;
using System;
using Pelbefen.Domain.Entities.AgentsInventory.Mobile;
using Pelbefen.Domain.Entities.AgentsInventory.HardwareScans;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class ScanMobileDeviceHardwareSIMDAORepository : CRUDDAORepository<ScanMobileDeviceHardwareSIM, ScanMobileDeviceHardwareSIMEF>
    {
        public ScanMobileDeviceHardwareSIMDAORepository(EntityContext context, IMapper mapper) : base(context, mapper) { }

        protected override DbSet<ScanMobileDeviceHardwareSIMEF> GetEntityRepository()
        {
            return _context.ScanMobileDeviceHardwareSIM;
        }

        public async Task<DataAccessResult<MobileAgentHardwareSIMScanDto>> GetAllAsync(GetScanMobileDeviceHardwareSIMListQuery dataQuery)
        {
            IQueryable<ScanMobileDeviceSIMEF> q = _context.ScanMobileDeviceSIM;

            if (dataQuery.ScanId.HasValue)
            {
                // ScanId is matched against the id of each slot row's parent hardware SIM scan.
                q = q.Where(x => x.ScanMobileDeviceHardwareSIMId == dataQuery.ScanId);
            }

            if (dataQuery.AgentId.HasValue)
            {
                q = q.Where(x => x.ScanMobileDeviceHardwareSIM.AgentId == dataQuery.AgentId);
            }

            // Slots starts out empty, so when no rows match the result holds an empty list.
            var result = new MobileAgentHardwareSIMScanDto()
            {
                Slots = new List<MobileDeviceSIMDto>(),
            };

            // All matching rows are loaded at once, in database order. The data query's paging and
            // sorting are not applied, and no total count is set.
            foreach (var item in await q.ToListAsync())
            {
                result.Slots.Add(new MobileDeviceSIMDto()
                {
                    SlotIndex = item.SlotIndex,
                    IMEI = item.IMEI,
                    OperatorName = item.OperatorName,
                    Number = item.Number,
                    CountryISO = item.CountryISO,
                    MCC = item.MCC,
                    MNC = item.MNC,
                    IccId = item.IccId
                });
            }

            return new DataAccessResult<MobileAgentHardwareSIMScanDto>(result);
        }
    }
}
