/*
 * Lists the hardware rows of mobile device scans, optionally narrowed to one hardware scan and to
 * one agent. It passes the query, together with the data query, to the base GetAllAsync.
 */
using AutoMapper;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.AgetnsInventory.Mobile;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO;
using Pelbefen.Web.DTO.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.Queries;
using Pelbefen.Domain.Entities.AgentsInventory.Mobile;
using Pelbefen.Domain.Entities.AgentsInventory.HardwareScans;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class ScanMobileDeviceHardwareDAORepository : CRUDDAORepository<ScanMobileDeviceHardware, ScanMobileDeviceHardwareEF>
    {
        public ScanMobileDeviceHardwareDAORepository(EntityContext context, IMapper mapper) : base(context, mapper) { }

        protected override DbSet<ScanMobileDeviceHardwareEF> GetEntityRepository()
        {
            return _context.ScanMobileDeviceHardware;
        }

        public Task<DataAccessResult<ScanMobileDeviceHardware>> GetAllAsync(GetScanMobileDeviceHardwareListQuery dataQuery)
        {
            IQueryable<ScanMobileDeviceHardwareEF> q = _context.ScanMobileDeviceHardware;

            // Both filters are optional and combine; with neither, the rows of every scan are
            // passed on.
            if (dataQuery.ScanId.HasValue)
            {
                q = q.Where(x => x.ScanHardwareId == dataQuery.ScanId);
            }

            if (dataQuery.AgentId.HasValue)
            {
                // The agent is read from the hardware scan that the row belongs to.
                q = q.Where(x => x.ScanHardware.AgentId == dataQuery.AgentId);
            }

            return base.GetAllAsync(q, dataQuery);
        }
    }
}
