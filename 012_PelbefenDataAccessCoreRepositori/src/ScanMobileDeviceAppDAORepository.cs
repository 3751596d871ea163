/*
 * Lists the apps found in one mobile software scan, and looks up a scan row by its app.
 * GetAllAsync filters scan rows by scan, by an optional agent and by a search phrase, then lets
 * the base GetAllAsync apply the data query. It copies each returned item and its app into a
 * MobileDeviceAppDto, and all of them go into one MobileAgentAppScanDto.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.AgetnsInventory.Mobile;
using Pelbefen.Web.DTO.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.Queries;
using Pelbefen.Domain.Entities.AgentsInventory.Mobile;
using Pelbefen.Domain.Entities.AgentsInventory.SoftwareScan;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class ScanMobileDeviceAppDAORepository : CRUDDAORepository<ScanMobileDeviceApp, ScanMobileDeviceAppEF>
    {
        public ScanMobileDeviceAppDAORepository(EntityContext context, IMapper mapper) : base(context, mapper) { }

        protected override DbSet<ScanMobileDeviceAppEF> GetEntityRepository()
        {
            return _context.ScanMobileDeviceApp;
        }

        public async Task<DataAccessResult<MobileAgentAppScanDto>> GetAllAsync(GetScanMobileDeviceAppListQuery dataQuery)
        {
            // Registers the app navigation name on the query before the base call; the mapping
            // loop below reads that navigation on every returned item.
            dataQuery.AddWith(nameof(ScanMobileDeviceApp.UniqueMobileDeviceApp));

            IQueryable<ScanMobileDeviceAppEF> q = _context.ScanMobileDeviceApp;

            q = q.Where(x => x.ScanSoftwareId == dataQuery.ScanId);

            if(dataQuery.AgentId.HasValue)
            {
                // Narrows the same scan further to one agent; if the scan belongs to another
                // agent, no rows are returned.
                q = q.Where(x => x.ScanSoftware.AgentId == dataQuery.AgentId);
            }

            if (!string.IsNullOrEmpty(dataQuery.SearchPhrase))
            {
                // Name and package name are compared lower-cased on both sides, so case does not
                // matter for them; Version uses Contains on the values as they are.
                q = q.Where(x => x.Version.Contains(dataQuery.SearchPhrase) || 
                x.UniqueMobileDeviceApp.Name.ToLower().Contains(dataQuery.SearchPhrase.ToLower()) || 
                x.UniqueMobileDeviceApp.PackageName.ToLower().Contains(dataQuery.SearchPhrase.ToLower()));
            }

            var dtos = await base.GetAllAsync(q, dataQuery);
            var list = new List<MobileDeviceAppDto>();
            foreach (var item in dtos.Data)
            {
                list.Add(new MobileDeviceAppDto()
                {
                    Id = item.UniqueMobileDeviceAppId,
                    IconId = item.UniqueMobileDeviceApp.IconId,
                    Name = item.UniqueMobileDeviceApp.Name,
                    PackageName = item.UniqueMobileDeviceApp.PackageName,
                    Version = item.Version,
                    IsSystem = item.UniqueMobileDeviceApp.IsSystem,
                    IsEnabled = item.IsEnabled,
                });
            }

            var dataQueryResult = new DataAccessResult<MobileAgentAppScanDto>(new MobileAgentAppScanDto()
            {
                Applications = list
            });
            // The total is the base call's count of matching items before paging.
            dataQueryResult.SetTotalCount(dtos.GetTotalCount());

            return dataQueryResult;
        }

        /// <summary>
        /// Returns the id of a scan row that holds this app, or null when none does; with several
        /// matching rows, which one is returned is not fixed, because no ordering is applied.
        /// </summary>
        public async Task<Guid?> GetScanMobileDeviceAppIdByUniqueMobileDeviceAppId(Guid uniqueMobileDeviceAppId)
        {
            Guid result = await _context.ScanMobileDeviceApp.Where(x => x.UniqueMobileDeviceAppId == uniqueMobileDeviceAppId).Select(x => x.Id).FirstOrDefaultAsync();

            // Guid.Empty from FirstOrDefaultAsync means no row matched, and it is turned into
            // null.
            return result == default(Guid) ? null : result;
        }
    }
}
