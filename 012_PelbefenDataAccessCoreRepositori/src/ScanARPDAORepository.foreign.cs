using AutoMapper;
using Kendo.Mvc.Extensions;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory.SoftwareScan;
using Pelbefen.Domain.Entities.AgentsInventory.SoftwareScan;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.AgentsInventory.SoftwareScan.Queries;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class ScanARPDAORepository : CRUDDAORepository<ScanArp, ScanArpEF>
    {

        public async Task<DataAccessResult<ARPApplicationWithVersionCount>> GetApplicationWithVersionGroupedList(string applicationName = "")
        {
            // Here the latest scan comes from Agent.LastScanSoftwareId rather than the newest
            // ScanDate. Agents without a last scan are left out.
            var query = _context.ScanARP
                .Where(x => _context.Agent
                    .Where(x => x.LastScanSoftwareId.HasValue)
                    .Select(x => x.LastScanSoftwareId)
                    .ToList()
                    .Contains(x.ScanSoftwareId));

            // Null or empty means no name filter. When a name is given, it is matched without
            // regard to case by upper-casing both sides.
            if (!String.IsNullOrEmpty(applicationName))
            {
                query = query.Where(x => x.UniqueARP.ARPName.ToUpper() == applicationName.ToUpper());
            }

            // The result has one row per pair of program name and version, with the number of
            // scans that list it. No paging is applied.
            var result = await query
                .GroupBy(x => new { x.UniqueARP.ARPName, x.Version },
                         (key, group) => new { Key1 = key.ARPName, Key2 = key.Version, Result = group.ToList() })
                .Select(x => new ARPApplicationWithVersionCount {
                    ApplicationName = x.Key1,
                    ApplicationVersion = x.Key2,
                    Count = x.Result.Count
                })
                .ToListAsync();

            var queryResult = new DataAccessResult<ARPApplicationWithVersionCount>(result);
            queryResult.SetTotalCount(0);

            return queryResult;
        }
    }
}
