/*
 * Builds the file list of one scan for a mobile device view. The result holds the scan's date plus
 * the file name, path and size of each detail row, optionally narrowed by a search phrase and
 * paged, with the count of matching rows as the total.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory.SoftwareScan;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.Queries;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class ScanFileDAORepository : CRUDDAORepository<ScanFile, ScanFileEF>
    {
        public ScanFileDAORepository(EntityContext context, IMapper mapper) : base(context, mapper) { }

        protected override DbSet<ScanFileEF> GetEntityRepository()
        {
            return _context.ScanFile;
        }

        public async Task<DataAccessResult<MobileDeviceFileScanDto>> GetAllAsync(GetMobileDeviceFileScanListQuery dataQuery)
        {
            var result = new MobileDeviceFileScanDto();

            IQueryable<ScanFileDetailEF> query = _context.ScanFileDetail;

            query = query.Where(x => x.ScanFileId == dataQuery.ScanId);

            if (!string.IsNullOrEmpty(dataQuery.SearchPhrase))
            {
                // A row matches when the phrase occurs in either its file name or its path.
                query = query.Where(x => x.UniqueFile.FileName.Contains(dataQuery.SearchPhrase) || x.UniquePath.Path.Contains(dataQuery.SearchPhrase));
            }

            // Kept as a query and run near the end; when no scan has this id, FirstOrDefaultAsync
            // yields default(DateTime).
            IQueryable<DateTime> actionQueryByDate = _context.ScanFile
                            .Where(s => s.Id == dataQuery.ScanId)
                            .Select(s => s.ScanDate);

            var page = dataQuery.DataSourceRequest?.Page;
            var rowsPerPage = dataQuery.DataSourceRequest?.PageSize;

            // Retrieve all fields and paged output from the database
            var getFilesQuery = query.Select(f => new MobileDeviceFileInventoryDto
            {
                FileName = f.UniqueFile.FileName,
                Path = f.UniquePath.Path,
                Size = f.UniqueFile.Size,
            });

            // Paging needs both a page and a page size, and the size must be positive; otherwise
            // all matching rows come back with no ordering applied.
            if (page != null && rowsPerPage != null && rowsPerPage > 0)
            {
                // paging
                getFilesQuery = getFilesQuery.OrderBy(f => f.FileName).ThenBy(f => f.Path).Skip((page.Value - 1) * rowsPerPage.Value);
                getFilesQuery = getFilesQuery.Take(rowsPerPage.Value);
            }

            result.ScanDate = await actionQueryByDate.FirstOrDefaultAsync();
            result.Files = await getFilesQuery.ToListAsync();

            var _result = new DataAccessResult<MobileDeviceFileScanDto>(result);
            // The count runs on the filtered detail query before projection and paging, so it is
            // the total across all pages.
            _result.SetTotalCount(await query.CountAsync());

            return _result;
        }
    }
}
