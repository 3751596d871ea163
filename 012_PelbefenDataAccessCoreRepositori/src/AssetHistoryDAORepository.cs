/*
 * Works on the AssetHistory table through CRUDDAORepository. Every entry carries Created, Removed
 * and Modified stamps, and the queries here derive from them a change kind, a display date and an
 * author. The date and the kind are checked in a fixed order: created, then removed, then
 * modified. The inline list pages in the database and counts with a second query. The used-by grid
 * loads every matching row and applies the grid request in memory. The "last ..." lookups sort
 * entries by the derived date and take the first one.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.Asset;
using Pelbefen.Web.DTO.CMDB.Asset.Queries;
using Pelbefen.Web.DTO.CMDB.AssetHistory;

namespace Pelbefen.DataAccess.Core.Repositories
{
    /// <summary>
    /// Change log of assets. Entries are stamped in UTC; the stamps that do not apply to the kind of
    /// change hold DateTime.MinValue or null, so "set" means later than DateTime.MinValue.
    /// </summary>
    public class AssetHistoryDAORepository(EntityContext context, IMapper mapper)
        : CRUDDAORepository<AssetHistory, AssetHistoryEF>(context, mapper)
    {
        protected override DbSet<AssetHistoryEF> GetEntityRepository()
        {
            // Every query in this class, and the base-class GetAllAsync called below, starts from
            // this set.
            return _context.AssetHistory;
        }

        /// <summary>
        /// The history table, for callers that compose it into their own queries.
        /// </summary>
        public DbSet<AssetHistoryEF> EFContext => _context.AssetHistory;

        public Task<DataAccessResult<AssetHistory>> GetAllForAsset(Guid assetId, DataQuery dataQuery)
        {
            // The asset filter is applied before the base class adds the data query's filtering,
            // sorting and paging. Rows are mapped to the domain AssetHistory.
            return GetAllAsync(GetEntityRepository().Where(x => x.AssetId == assetId), dataQuery);
        }

        /// <summary>
        /// History of one asset for the inline grid.
        /// </summary>
        public async Task<DataAccessResult<AssetHistoryInlineDto>> GetAllForAssetInline(Guid assetId, DataQuery dataQuery)
        {
            // q stays without sorting and paging so that it can be reused for the total count
            // below.
            var q = GetEntityRepository().Where(x => x.AssetId == assetId);
            GetDataFilterBuilder().BuildAndApply(dataQuery.DataSourceRequest);

            // The language is read once into a local, so the projection receives it as a single
            // query parameter.
            var language = _context.UserLanguage;
            // Type looks at the ById columns first and the date stamps second. For example, an
            // entry with only ModifiedById set is an Update, an entry with no ids but a
            // RemovedDate is a Delete, and an entry with nothing set is a Create. Title falls back
            // to the attribute's Name when no label exists in the user's language. Date takes
            // CreatedDate if set, else RemovedDate, else ModifiedAt. Author is null when none of
            // the three users is set.
            var entities = await q.ApplyDataQuery(dataQuery).Select(x => new AssetHistoryInlineDto
            {
                Id = x.Id,
                Type = x.CreatedById != null ? (int)AttributeChangeType.Create
                    : x.RemovedById != null ? (int)AttributeChangeType.Delete
                    : x.ModifiedById != null ? (int)AttributeChangeType.Update
                    : x.RemovedDate > DateTime.MinValue ? (int)AttributeChangeType.Delete
                    : x.ModifiedAt > DateTime.MinValue ? (int)AttributeChangeType.Update
                    : (int)AttributeChangeType.Create,
                Title = x.AttributeDefinition.Label.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault() ?? x.AttributeDefinition.Name,
                Subtitle = x.AttributeDefinition.Name,
                OldValueText = x.OldValueText,
                NewValueText = x.NewValueText,
                Date = x.CreatedDate > DateTime.MinValue ? x.CreatedDate : x.RemovedDate > DateTime.MinValue ? x.RemovedDate : x.ModifiedAt,
                Author = x.CreatedBy != null ? x.CreatedBy.Person.FirstName + " " + x.CreatedBy.Person.LastName
                    : x.RemovedBy != null ? x.RemovedBy.Person.FirstName + " " + x.RemovedBy.Person.LastName
                    : x.ModifiedBy != null ? x.ModifiedBy.Person.FirstName + " " + x.ModifiedBy.Person.LastName
                    : null,
                SystemAttributeCode = x.AttributeDefinition.SystemAttributeCode,
            }).ToListAsync();

            // entities holds only the current page.
            var result = new DataAccessResult<AssetHistoryInlineDto>(entities);
            // The count runs as a second query with filters only and no paging, so it gives the
            // total number of matching entries for the pager.
            var count = await q.ApplyFilter(dataQuery.DataSourceRequest?.Filters).CountAsync();
            result.SetPage(dataQuery.DataSourceRequest?.Page ?? 1);
            // With no request, the page size equals the count, so everything forms one page. For
            // example, 37 entries give page 1, page size 37 and total 37.
            result.SetPageSize(dataQuery.DataSourceRequest?.PageSize ?? count);
            result.SetTotalCount(count);
            return result;
        }

        /// <summary>
        /// Assignments of assets to users ("used by") and their removals, each with a snapshot of
        /// the asset. With UsedById, only the assignments to and removals from that person;
        /// OperationType is 0 (Create) for an assignment and 2 (Delete) for a removal. The grid
        /// request (filters on "Asset.*" members, sorting, paging) is applied to these rows.
        /// </summary>
        public async Task<DataAccessResult<AssetFullHistoryGridInlineDto>> GetAllForGrid(GetAssetHistoryGridInlineListQuery dataQuery)
        {
            var usedById = dataQuery.UsedById;
            // Only entries of the AssetUsedBy system attribute are assignments. AsNoTracking suits
            // this read-only grid, which can load many rows.
            var query = GetEntityRepository()
                .AsNoTracking()
                .Where(x => x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.AssetUsedBy);

            if (usedById.HasValue)
            {
                // An entry from user A to user B matches both A and B. Queried for B it reads as a
                // Create, and queried for A as a Delete.
                query = query.Where(x => x.NewValueId == usedById || x.OldValueId == usedById);
            }
            else
            {
                // Entries in which neither the old nor the new user is set carry no assignment and
                // are dropped.
                query = query.Where(x => x.NewValueId != null || x.OldValueId != null);
            }

            var language = _context.UserLanguage;
            // All matching rows are loaded before any paging. The Asset part holds the asset's
            // current values, joined now, not its values at the time of the change. Without
            // usedById, a reassignment (old and new both set) counts as a Create; only a clearing
            // counts as a Delete. OperationDate uses the same created, removed, modified order as
            // the inline list.
            var rows = await query.Select(x => new AssetFullHistoryGridInlineDto
            {
                OldValueId = x.OldValueId,
                NewValueId = x.NewValueId,
                CreatedDate = x.CreatedDate,
                RemovedDate = x.RemovedDate,
                ModifiedAt = x.ModifiedAt,
                OperationType = (usedById.HasValue ? x.NewValueId == usedById : x.NewValueId != null)
                    ? (int)AttributeChangeType.Create
                    : (int)AttributeChangeType.Delete,
                OperationDate = x.CreatedDate > DateTime.MinValue ? x.CreatedDate : x.RemovedDate > DateTime.MinValue ? x.RemovedDate : x.ModifiedAt,
                Asset = new AssetGridInlineDto
                {
                    Id = x.Asset.Id,
                    Name = x.Asset.Name,
                    DNSName = x.Asset.DNSName,
                    Description = x.Asset.Description,
                    InventoryNo = x.Asset.InventoryNo,
                    FinancialInventoryNo = x.Asset.FinancialInventoryNo,
                    Vendor = x.Asset.Vendor,
                    Distributor = x.Asset.Distributor,
                    SerialNo = x.Asset.SerialNo,
                    PartNo = x.Asset.PartNo,
                    PurchaseInvoiceNo = x.Asset.PurchaseInvoiceNo,
                    PurchaseDate = x.Asset.PurchaseDate,
                    ExpiryDate = x.Asset.ExpiryDate,
                    SupportDate = x.Asset.SupportDate,
                    PurchaseNetValue = x.Asset.PurchaseNetValue,
                    PurchaseVAT = x.Asset.PurchaseVAT,
                    PurchaseGrossValue = x.Asset.PurchaseGrossValue,
                    IMEINo = x.Asset.IMEINo,
                    IMSINo = x.Asset.IMSINo,
                    IPv4Address = x.Asset.IPv4Address,
                    MacAddress = x.Asset.MacAddress,
                    Model = x.Asset.Model,
                    PhoneNumber = x.Asset.PhoneNumber,
                    ManufactureDate = x.Asset.ManufactureDate,
                    WarrantyExpired = x.Asset.WarrantyExpired,
                    OperatingSystem = x.Asset.OperatingSystem,
                    OperatingSystemVersion = x.Asset.OperatingSystemVersion,
                    CpuModel = x.Asset.CpuModel,
                    TeamViewerId = x.Asset.TeamViewerId,
                    LastReviewDate = x.Asset.LastReviewDate,
                    NextReviewDate = x.Asset.NextReviewDate,
                    LastSeenDate = x.Asset.LastSeenDate,
                    Department = x.Asset.Department,
                    Location = x.Asset.Location,
                    CostCenter = x.Asset.CostCenter,
                    Color = x.Asset.Color,
                    AutoNumber = x.Asset.AutoNumber,
                    AssetTypeName = x.Asset.AssetType.Name.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault(),
                    AssetTypeFullName = x.Asset.AssetType.FullPathName.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault(),
                    AssetTypeIconFileResourceId = x.Asset.AssetType.IconFileResourceId,
                    AssetTypeIcon = x.Asset.AssetType.Icon,
                    AssetStateName = x.Asset.AssetState.Name.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault(),
                    AssetStateColor = x.Asset.AssetState.Color,
                    LocationStructureName = x.Asset.LocationStructure.Name,
                    OrganizationName = x.Asset.Organization.Name,
                    UsedById = x.Asset.UsedById,
                    OldUsedById = x.Asset.OldUsedById,
                    UsedByAssignmentDate = x.Asset.UsedByAssignmentDate,
                    UsedByFullName = x.Asset.UsedBy != null ? x.Asset.UsedBy.FirstName + " " + x.Asset.UsedBy.LastName : null,
                    ManagedById = x.Asset.ManagedById,
                    ManagedByFullName = x.Asset.ManagedBy != null ? x.Asset.ManagedBy.FirstName + " " + x.Asset.ManagedBy.LastName : null,
                    ReceiptConfirmationDate = x.Asset.ReceiptConfirmationDate,
                    ReceiptConfirmationById = x.Asset.ReceiptConfirmationById,
                    ReturnConfirmationDate = x.Asset.ReturnConfirmationDate,
                    ReturnConfirmationById = x.Asset.ReturnConfirmationById,
                    LiquidatedDate = x.Asset.LiquidatedDate,
                    AgentId = x.Asset.AgentId,
                    CreatedBy = x.Asset.CreatedBy,
                    CreatedDate = x.Asset.CreatedDate,
                    UpdatedBy = x.Asset.UpdatedBy,
                    UpdatedDate = x.Asset.UpdatedDate,
                },
            }).ToListAsync();

            var request = dataQuery.DataSourceRequest;
            // Without a request, every row is returned unfiltered and unsorted. With one,
            // ToDataSourceResult filters, sorts and pages the loaded list in memory, which is why
            // filters are written against AssetFullHistoryGridInlineDto paths such as
            // "Asset.Name".
            var dataSource = request == null
                ? new Kendo.Mvc.UI.DataSourceResult { Data = rows, Total = rows.Count }
                : rows.ToDataSourceResult(request);

            // DataSourceResult.Data is a non-generic sequence, so it is cast back to the DTO type.
            var data = dataSource.Data.Cast<AssetFullHistoryGridInlineDto>().ToList();
            var result = new DataAccessResult<AssetFullHistoryGridInlineDto>(data);
            result.SetPage(request?.Page ?? 1);
            // Total is the count after filtering and before paging. With no request it equals the
            // number of loaded rows.
            result.SetPageSize(request?.PageSize ?? dataSource.Total);
            result.SetTotalCount(dataSource.Total);
            return result;
        }

        /// <summary>
        /// The entries of the asset's latest update: those modified at or after the asset's
        /// UpdateDate, or, when the asset carries none, those of its latest modification time.
        /// </summary>
        public async Task<DataAccessResult<AssetHistory>> GetLastHistoryChangesForAsset(Guid assetId)
        {
            // UpdateDate is null both when the asset does not exist and when it has no update
            // date. Either way the else branch runs.
            var updateDate = await _context.Asset.Where(x => x.Id == assetId).Select(x => x.UpdateDate).FirstOrDefaultAsync();
            var query = GetEntityRepository().Where(x => x.AssetId == assetId);

            if (updateDate.HasValue)
            {
                // For example, with an UpdateDate of 10:00, entries modified at 09:59 are excluded
                // and entries modified at 10:00 are kept. Entries whose ModifiedAt is null never
                // pass this comparison.
                query = query.Where(x => x.ModifiedAt >= updateDate);
            }
            else
            {
                // Over a nullable column, MaxAsync returns null for an empty set instead of
                // throwing.
                var lastModifiedAt = await query.MaxAsync(x => x.ModifiedAt);
                if (lastModifiedAt == null)
                    return new DataAccessResult<AssetHistory>(new List<AssetHistory>());
                // Every entry stamped with exactly that moment is treated as part of one update,
                // so attributes that changed together come back together.
                query = query.Where(x => x.ModifiedAt == lastModifiedAt);
            }

            return new DataAccessResult<AssetHistory>(MapEntityList(await query.ToListAsync()));
        }

        /// <summary>
        /// When the given attribute of the asset was last modified, or null.
        /// </summary>
        public Task<DateTime?> GetLastModifiedAttributeModifiedAt(Guid systemAttributeCode, Guid assetId)
        {
            // The DateTime.MinValue test skips unset stamps. The maximum is null when the
            // attribute was never modified.
            return GetEntityRepository()
                .Where(x => x.AssetId == assetId && x.AttributeDefinition.SystemAttributeCode == systemAttributeCode && x.ModifiedAt > DateTime.MinValue)
                .MaxAsync(x => x.ModifiedAt);
        }

        /// <summary>
        /// Old value text of the latest change of the attribute with this name, or null.
        /// </summary>
        public Task<string?> GetLastModifiedAttributeOldValueText(string attributeName, Guid assetId)
        {
            // If two entries share the latest derived date, which one is returned is not defined.
            return LastChangeOfAttributeNamed(attributeName, assetId).Select(x => x.OldValueText).FirstOrDefaultAsync();
        }

        /// <summary>
        /// New value text of the latest change of the attribute with this name, or null.
        /// </summary>
        public Task<string?> GetLastModifiedAttributeNewValueText(string attributeName, Guid assetId)
        {
            return LastChangeOfAttributeNamed(attributeName, assetId).Select(x => x.NewValueText).FirstOrDefaultAsync();
        }

        /// <summary>
        /// Shared by both text lookups, so old and new text follow the same ordering rule. It
        /// matches the attribute's Name, not its localized label.
        /// </summary>
        private IQueryable<AssetHistoryEF> LastChangeOfAttributeNamed(string attributeName, Guid assetId)
        {
            return GetEntityRepository()
                .Where(x => x.AssetId == assetId && x.AttributeDefinition.Name == attributeName)
                .OrderByDescending(x => x.CreatedDate > DateTime.MinValue ? x.CreatedDate : x.RemovedDate > DateTime.MinValue ? x.RemovedDate : x.ModifiedAt);
        }

        /// <summary>
        /// Name of the person who last cleared the given attribute of the asset, or null.
        /// </summary>
        public Task<string?> GetLastModifiedAttributeWithEmptyNewValueModifiedBy(Guid systemAttributeCode, Guid assetId)
        {
            // "Cleared" means no new value id and a null or empty new text.
            return LastChangeAuthor(systemAttributeCode, assetId, x => x.NewValueId == null && (x.NewValueText == null || x.NewValueText == ""));
        }

        /// <summary>
        /// Name of the person who last set the given attribute of the asset to a value, or null.
        /// </summary>
        public Task<string?> GetLastModifiedAttributeWithNotEmptyNewValueModifiedBy(Guid systemAttributeCode, Guid assetId)
        {
            // "Set" means either a new value id or a non-empty new text.
            return LastChangeAuthor(systemAttributeCode, assetId, x => x.NewValueId != null || (x.NewValueText != null && x.NewValueText != ""));
        }

        /// <summary>
        /// The author is looked for in the order ModifiedBy, then CreatedBy, then RemovedBy. This
        /// differs from the Created, Removed, Modified order used by the inline list. The latest
        /// entry that passes valueFilter decides.
        /// </summary>
        private Task<string?> LastChangeAuthor(Guid systemAttributeCode, Guid assetId, System.Linq.Expressions.Expression<Func<AssetHistoryEF, bool>> valueFilter)
        {
            return GetEntityRepository()
                .Where(x => x.AssetId == assetId && x.AttributeDefinition.SystemAttributeCode == systemAttributeCode)
                .Where(valueFilter)
                .OrderByDescending(x => x.CreatedDate > DateTime.MinValue ? x.CreatedDate : x.RemovedDate > DateTime.MinValue ? x.RemovedDate : x.ModifiedAt)
                .Select(x => x.ModifiedBy != null ? x.ModifiedBy.Person.FirstName + " " + x.ModifiedBy.Person.LastName
                    : x.CreatedBy != null ? x.CreatedBy.Person.FirstName + " " + x.CreatedBy.Person.LastName
                    : x.RemovedBy != null ? x.RemovedBy.Person.FirstName + " " + x.RemovedBy.Person.LastName
                    : null)
                .FirstOrDefaultAsync();
        }

        /// <summary>
        /// Maps the grid's column names from AssetHistoryInlineDto to expressions on the entity, so
        /// that filters and sorts on projected columns can run in SQL. Date and Id both sort by the
        /// derived date. For any other member, both providers return null.
        /// </summary>
        private DataFilterBuilder<AssetHistoryEF> GetDataFilterBuilder()
        {
            return new DataFilterBuilder<AssetHistoryEF>()
                .AddFilterProvider(x => x.Member switch
                {
                    nameof(AssetHistoryInlineDto.Date) => BuildDateFilter(x, h => h.CreatedDate > DateTime.MinValue ? h.CreatedDate : h.RemovedDate > DateTime.MinValue ? h.RemovedDate : h.ModifiedAt),
                    nameof(AssetHistoryInlineDto.Subtitle) => BuildStringFilter(x, h => h.AttributeDefinition.Name),
                    nameof(AssetHistoryInlineDto.Title) => BuildStringFilter(x, h => h.AttributeDefinition.Label.Entries.Where(e => e.LanguageCode == _context.UserLanguage).Select(e => e.Text).FirstOrDefault()),
                    _ => null
                })
                .AddSortProvider(x => x.Member switch
                {
                    nameof(AssetHistoryInlineDto.Date) => h => h.CreatedDate > DateTime.MinValue ? h.CreatedDate : h.RemovedDate > DateTime.MinValue ? h.RemovedDate : h.ModifiedAt,
                    nameof(AssetHistoryInlineDto.Id) => h => h.CreatedDate > DateTime.MinValue ? h.CreatedDate : h.RemovedDate > DateTime.MinValue ? h.RemovedDate : h.ModifiedAt,
                    nameof(AssetHistoryInlineDto.Subtitle) => h => h.AttributeDefinition.Name,
                    nameof(AssetHistoryInlineDto.Title) => h => h.AttributeDefinition.Label.Entries.Where(e => e.LanguageCode == _context.UserLanguage).Select(e => e.Text).FirstOrDefault(),
                    _ => null
                });
        }
    }
}
