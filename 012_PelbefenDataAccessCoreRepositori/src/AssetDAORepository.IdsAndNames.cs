/*
 * Reads single column values and lists of ids for assets through the EF Core context, each method
 * running one query that projects only the needed columns instead of loading whole entities. The
 * list methods filter asset relations, asset rows or asset history rows, and
 * GetAssetIdsGroupedByUsedById combines a database join with in-memory padding and grouping.
 * Single-value lookups turn the default that FirstOrDefaultAsync gives for a missing row into
 * null. History lookups order entries by ModifiedAt and read OldValueId from the newest one.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Shared;
using Pelbefen.Shared.AssetManagement;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class AssetDAORepository : CRUDDAORepository<Asset, AssetEF>
    {
        /// <summary>
        /// Returns all assigned attachments (FileAttachmentIds) to the asset
        /// </summary>
        /// <param name="assetId">the asset id</param>
        public async Task<List<Guid>> GetRelatedAttachmentIds(Guid assetId)
        {
            // Rows without a file attachment are filtered out before the projection, so the Value
            // access never meets null.
            return await _context.AssetRelation
                .Where(x => x.FileAttachmentId != null && x.AssetId == assetId)
                .Select(x => x.FileAttachmentId!.Value)
                .ToListAsync();
        }
        public async Task<List<Guid>> GetRelatedChildAssetIds(Guid assetId)
        {
            // Children are relations whose ParentAssetId is the given asset; rows with a null
            // AssetId are dropped before unwrapping.
            return await _context.AssetRelation
                .Where(x => x.ParentAssetId == assetId && x.AssetId != null)
                .Select(x => x.AssetId!.Value)
                .ToListAsync();
        }
        public async Task<List<Guid>> GetAssetIdsByInventoryNumbers(string inventoryNumbers)
        {
            // Empty entries are removed before trimming, so "A1; A2;;A3 " yields A1, A2, A3, while
            // an entry of only spaces such as "A1; ;A2" survives as an empty string.
            List<string> inventoryList = inventoryNumbers.Split(';', StringSplitOptions.RemoveEmptyEntries)
                .Select(s => s.Trim())
                .ToList();

            // Inventory numbers that match no asset are simply absent, and the ids need not come
            // back in input order.
            return await this.GetEntityRepository()
                .Where(x => inventoryList.Contains(x.InventoryNo))
                .Select(x => x.Id)
                .ToListAsync();
        }
        public async Task<List<Guid>> GetNotAssignedLicenseAssetIds(Guid licenseInventoryId)
        {
            // Matches unassigned license assets belonging to the given license inventory.
            return await _context.Asset
                .Where(x =>
                    x.AssetType.SystemTypeCode == SystemAssetCITypeCode.License &&
                    x.LicenseInventoryId == licenseInventoryId &&
                    x.Assigned == false
                )
                .Select(x => x.Id).ToListAsync();
        }
        /// <summary>
        /// Filtering is left to the caller's query; only the ids are materialised.
        /// </summary>
        public async Task<List<Guid>> GetAllIdsAsync(IQueryable<AssetEF> q)
        {
            return await q.Select(x => x.Id).ToListAsync();
        }
        public async Task<List<Guid>> GetAllLiquidateOrArchivedIdsAsync()
        {
            // An asset qualifies when either date is set.
            return await _context.Asset
                .Where(x => x.LiquidatedDate.HasValue || x.ArchivingDate.HasValue)
                .Select(x => x.Id)
                .ToListAsync();
        }
        /// <summary>
        /// For each requested asset, takes the newest AssetUsedBy history entry and groups assets
        /// by that entry's OldValueId, carried in the field named UsedByNewValueId. Example: A and
        /// C have newest OldValueId U1 and B has no history, giving {U1: [A, C], Guid.Empty: [B]}.
        /// The null check on OldValueId runs after Take(1), so an asset whose newest entry has a
        /// null OldValueId falls into the Guid.Empty group.
        /// </summary>
        public async Task<Dictionary<Guid, List<Guid>>> GetAssetIdsGroupedByUsedById(List<Guid> assetIds)
        {
            // fetch id + UsedByNewValueId from DB (EF evaluates the join translateable bits)
            var query = from a in _context.Asset
                        join h in _context.AssetHistory on a.Id equals h.AssetId into hist
                        from h in hist.Where(h => h.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.AssetUsedBy)
                                          .OrderByDescending(h => h.ModifiedAt)
                                          .Take(1)
                        where assetIds.Contains(a.Id) && h != null && h.OldValueId != null
                        select new { AssetId = a.Id, UsedByNewValueId = h.OldValueId };

            // The rows are only read, so change tracking is switched off.
            var rows = await query.AsNoTracking().ToListAsync();

            // Also include assets where no history or no OldValueId => UsedById is null
            var foundIds = new HashSet<Guid>(rows.Select(r => r.AssetId));


            // Requested ids the query did not return are added with a null user. The (Guid?) cast
            // keeps the new object the same anonymous type as the query rows, so it can be added
            // to the same list.
            foreach (var id in assetIds)
            {
                if (!foundIds.Contains(id))
                    rows.Add(new { AssetId = id, UsedByNewValueId = (Guid?)null });
            }

            // group in memory to build dictionary UsedById -> list of asset ids
            var grouped = rows
                .GroupBy(x => x.UsedByNewValueId ?? Guid.Empty)
                .ToDictionary(g => g.Key, g => g.Select(x => x.AssetId).Distinct().ToList());

            // Guid.Empty stands for no previous user. Distinct removes duplicates that repeated
            // input ids would otherwise produce.
            return grouped;
        }

        #region Single Read
        /// <summary>
        /// Like the other single reads below, returns null both when no asset has the id and when
        /// the column is null.
        /// </summary>
        public async Task<string?> GetAssetName(Guid id)
        {
            return await _context.Asset
                .Where(x => x.Id == id)
                .Select(x => x.Name).FirstOrDefaultAsync();
        }
        public async Task<string?> GetAssetDNSName(Guid id)
        {
            return await _context.Asset
                .Where(x => x.Id == id)
                .Select(x => x.DNSName).FirstOrDefaultAsync();
        }
        public async Task<string?> GetAssetDescription(Guid id)
        {
            return await _context.Asset
                .Where(x => x.Id == id)
                .Select(x => x.Description).FirstOrDefaultAsync();
        }
        public async Task<string?> GetAssetInventoryNo(Guid id)
        {
            return await _context.Asset
                .Where(x => x.Id == id)
                .Select(x => x.InventoryNo).FirstOrDefaultAsync();
        }
        public async Task<string?> GetAssetDisplayValue(Guid id)
        {
            return await _context.Asset
                .Where(x => x.Id == id)
                .Select(x => x.DisplayValue).FirstOrDefaultAsync();
        }
        public async Task<Guid?> GetAssetIdBySerialNo(string serialNo)
        {
            // Matching ignores case by upper-casing both sides. When several assets share a serial
            // number, whichever row the database returns first wins.
            var rs = await _context.Asset
                .Where(x => (x.SerialNo + "").ToUpper() == (serialNo + "").ToUpper())
                .Select(x => x.Id)
                .FirstOrDefaultAsync();

            // FirstOrDefaultAsync yields Guid.Empty when nothing matched; this becomes null.
            return rs == Guid.Empty ? null : rs;

        }
        public async Task<Guid?> GetAssetIdByAgentId(Guid agentId)
        {
            // Returns null when no asset carries the agent id.
            var result = await _context.Asset
                .Where(x => x.AgentId != null && x.AgentId == agentId)
                .Select(x => x.Id)
                .FirstOrDefaultAsync();

            return result == Guid.Empty ? null : result;
        }
        public async Task<Guid?> GetAssetTypeIdByAssetId(Guid id)
        {
            // A missing asset produces Guid.Empty or null, and both are returned as null.
            var result = await _context.Asset
                .Where(x => x.Id == id)
                .Select(x => x.AssetTypeId)
                .FirstOrDefaultAsync();

            return result == Guid.Empty ? null : result;
        }

        public async Task<Guid?> GetAssetTypeIdByAssetIdWithIgnoreQueryFilters(Guid id)
        {
            // IgnoreQueryFilters bypasses the model's global query filters, so assets those
            // filters would hide are still found.
            var result = await _context.Asset.IgnoreQueryFilters()
                .Where(x => x.Id == id)
                .Select(x => x.AssetTypeId)
                .FirstOrDefaultAsync();

            return result == Guid.Empty ? null : result;
        }

        public async Task<Guid?> GetAssetStateIdByAssetId(Guid id)
        {
            var result = await _context.Asset
                .Where(x => x.Id == id)
                .Select(x => x.AssetStateId)
                .FirstOrDefaultAsync();

            return result == Guid.Empty ? null : result;
        }
        public async Task<Guid?> GetAssetTypeSystemCodeByAssetId(Guid id)
        {
            // Returns the type's SystemTypeCode, a Guid compared elsewhere with
            // SystemAssetCITypeCode values, as in GetNotAssignedLicenseAssetIds.
            var result = await _context.Asset
                .Where(x => x.Id == id)
                .Select(x => x.AssetType.SystemTypeCode)
                .FirstOrDefaultAsync();

            return result == Guid.Empty ? null : result;
        }
        public async Task<Guid?> GetUsedByIdByAssetId(Guid id)
        {
            var result = await _context.Asset
                .Where(x => x.Id == id)
                .Select(x => x.UsedById)
                .FirstOrDefaultAsync();

            return result == Guid.Empty ? null : result;
        }
        public async Task<Guid?> GetManagedByIdByAssetId(Guid id)
        {
            var result = await _context.Asset
                .Where(x => x.Id == id)
                .Select(x => x.ManagedById)
                .FirstOrDefaultAsync();

            return result == Guid.Empty ? null : result;
        }
        public async Task<string?> GetUsedByFullNameByAssetId(Guid id)
        {
            // The UsedById check means an asset without a user yields null.
            var result = await _context.Asset
                .Where(x => x.Id == id && x.UsedById != null)
                .Select(x => x.UsedBy!.FullName)
                .FirstOrDefaultAsync();

            return result;
        }
        public async Task<string?> GetManagedByFullNameByAssetId(Guid id)
        {
            var result = await _context.Asset
                .Where(x => x.Id == id && x.ManagedById != null)
                .Select(x => x.ManagedBy!.FullName)
                .FirstOrDefaultAsync();

            return result;
        }
        public async Task<Guid?> GetLastNewUsedByIdByAssetId(Guid id)
        {
            // Reads OldValueId of the newest AssetUsedBy history entry. Unlike
            // GetLastOldUsedByIdByAssetId, entries with a null OldValueId are not skipped, so a
            // newest entry without one gives null.
            var result = await _context.AssetHistory
                .Where(x => x.AssetId == id && x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.AssetUsedBy)
                .OrderBy(x => x.ModifiedAt)
                .Select(x => x.OldValueId)
                .LastOrDefaultAsync();

            return result == Guid.Empty ? null : result;
        }
        public async Task<Guid?> GetLastOldUsedByIdByAssetId(Guid id)
        {
            // Null OldValueIds are filtered out first, so the result is the most recent non-null
            // previous user.
            var result = await _context.AssetHistory
                .Where(x => x.AssetId == id && x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.AssetUsedBy && x.OldValueId != null)
                .OrderBy(x => x.ModifiedAt)
                .Select(x => x.OldValueId)
                .LastOrDefaultAsync();

            return result == Guid.Empty ? null : result;
        }
        public async Task<Guid?> GetLastOldManagedByIdByAssetId(Guid id)
        {
            // Same lookup as the one above, applied to AssetManagedBy history entries.
            var result = await _context.AssetHistory
                .Where(x => x.AssetId == id && x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.AssetManagedBy && x.OldValueId != null)
                .OrderBy(x => x.ModifiedAt)
                .Select(x => x.OldValueId)
                .LastOrDefaultAsync();

            return result == Guid.Empty ? null : result;
        }
        public async Task<Guid?> GetAgentIdByAssetId(Guid id)
        {
            // Returned without the Guid.Empty conversion, so null means either no such asset or no
            // agent.
            var result = await _context.Asset
                .Where(x => x.Id == id)
                .Select(x => x.AgentId)
                .FirstOrDefaultAsync();

            return result;
        }



        #endregion
    }
}
