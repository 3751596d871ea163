/*
 * Reads and writes assets for lists, the grid and the asset tree, and keeps asset relations and
 * license names in step. CreateBaseQueryForGetAll builds the shared starting query: warehouse and
 * location filters taken from an asset list query, plus an access-level filter. GetAllAsync,
 * GetAllForGridAsync and GetBaseQueryForStyles build on that query and pass it on unexecuted. Tree
 * paths go from GetSearchPathToRoot, which finds the matching asset ids, to GetPathToRoot, which
 * runs one recursive query per id through GetPath. Every method works on the shared _context,
 * whose DralaDexId and UserLanguage feed new rows and localized names.
 */
using AutoMapper;
using AutoMapper.QueryableExtensions;
using LinqKit;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Microsoft.EntityFrameworkCore;
using Npgsql;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Licenses;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Specifications.Assets;
using Pelbefen.Shared;
using Pelbefen.Shared.UIConfiguration;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO;
using Pelbefen.Web.DTO.CMDB.Asset;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class AssetDAORepository : CRUDDAORepository<Pelbefen.Domain.Entities.AssetManagement.Assets.Asset, AssetEF>
    {
        /// <summary>
        /// ExecuteUpdateAsync sends a single UPDATE to the database without loading or tracking the
        /// row. Asset entities already tracked by _context keep their old Assigned value, and an
        /// unknown id changes nothing and raises no error.
        /// </summary>
        public async Task SetAssetAssigned(Guid assetId, bool v)
        {
            await _context.Asset.Where(x => x.Id == assetId).ExecuteUpdateAsync(x => x.SetProperty(p => p.Assigned, v));
        }

        /// <summary>
        /// Copies the license's current name onto every configuration item that points to it, in
        /// one bulk UPDATE. When no license has the id, FirstOrDefaultAsync yields null, and null
        /// is the value written.
        /// </summary>
        public async Task UpdateAssetCILicenseName(Guid licenseId)
        {
            var licenseName = await _context.License.Where(x => x.Id == licenseId).Select(x => x.Name).FirstOrDefaultAsync();
            await _context.ConfigurationItem.Where(x => x.LicenseId == licenseId).ExecuteUpdateAsync(x => x.SetProperty(p => p.Name, licenseName));
        }

        /// <summary>
        /// Saves the relation first and writes history only if that save stored something. It
        /// returns 0 when the relation was not saved. Otherwise it returns the count from the
        /// second save, which is 2 when both history rows are written.
        /// </summary>
        public async Task<int> AddNewAssetRelation(Guid assetId, Guid parentAssetId, Guid requestedAssetId, Guid? callingIdentityId)
        {
            var result = 0;
            var entry = new AssetRelationEF
            {
                Id = Guid.NewGuid(),
                ParentAssetId = parentAssetId,
                AssetId = assetId,
                DralaDexId = _context.DralaDexId,
                CreatedDate = DateTime.UtcNow
            };
            await _context.AssetRelation.AddAsync(entry);
            // SaveChangesAsync returns the number of rows written, so 0 here means the relation
            // was not stored, and no history is added.
            if (await _context.SaveChangesAsync() != 0)
            {
                // Both history rows use the attribute id of the related-assets system attribute.
                Guid? attributeId = await this.QueryAttributeDefinitionId(SystemAttributeCode.AssetRelatedAssets);

                // Each side of the relation gets its own history row that names the other asset
                // and its name. The child's row points to the parent, and the parent's row points
                // to the child.
                var historyEntryParent = PrepareAssetHistory(assetId, attributeId, null, null, parentAssetId, await QueryAssetName(parentAssetId), AttributeChangeType.Create, callingIdentityId);
                var historyEntryChild = PrepareAssetHistory(parentAssetId, attributeId, null, null, assetId, await QueryAssetName(assetId), AttributeChangeType.Create, callingIdentityId);

                await _context.AssetHistory.AddAsync(historyEntryParent);
                await _context.AssetHistory.AddAsync(historyEntryChild);
                result = await _context.SaveChangesAsync();
            }
            return result;

        }

        /// <summary>
        /// Returns assets whose type is in ciTypeIds and that have no LiquidatedById. With null
        /// accessLevels there is no access filtering at all.
        /// </summary>
        public async Task<DataAccessResult<Asset>> GetAllForCITypesAsync(List<Guid> ciTypeIds, DataQuery dataQuery, Guid userId, List<AssetDataAccessLevel> accessLevels)
        {
            var query = _context.Asset.Where(x => ciTypeIds.Contains(x.AssetTypeId) && !x.LiquidatedById.HasValue);

            if (accessLevels is not null)
            {
                var assetFilter = new AssetAccessibleSpecification(accessLevels);
                // The manager-to-subordinates map is loaded only when some level has a non-empty
                // subordinate access level. It is assigned before ToExpression is called at the
                // filtering step, so the built expression can use it.
                if (accessLevels.Any(x => x.SubordinateAccessLevel?.IsEmpty() == false))
                {
                    // DistinctBy keeps each manager's UserId once, so the subordinate lookup gets
                    // no repeated ids.
                    var managerIds = accessLevels.DistinctBy(x => x.UserId).Select(x => x.UserId).ToList();
                    assetFilter.ManagerSubordinates = await new OrganizationPersonDAORepository(_context, this.mapper).GetAllManagerSubordinateDictionary(managerIds);
                }

                query = query.Where(assetFilter.ToExpression());
            }

            return await GetAllAsync(query, dataQuery, userId);
        }

        /// <summary>
        /// Passes Guid.Empty and null access levels, so the styles query covers all assets the data
        /// query allows, with no access filtering.
        /// </summary>
        public override async Task<IQueryable<AssetEF>> GetBaseQueryForStyles(DataQuery dataQuery)
        {
            var result = (await CreateBaseQueryForGetAll(dataQuery, Guid.Empty, null)).ApplyDataQuery(dataQuery);
            return result;
        }

        /// <summary>
        /// Returns the Field of each visible grid column whose field starts with "Agent.". For
        /// columns "Agent.Name" (visible), "Agent.Ip" (hidden) and "Name", the result is
        /// ["Agent.Name"]. Null settings or a null column list give an empty list.
        /// </summary>
        private List<string> GetAgetVisibleColumnName(GridSettings s)
        {
            return s?.Columns?
                .Where(x => !string.IsNullOrEmpty(x.Field) && x.Field.StartsWith("Agent.") && !x.Hidden)
                .Select(x => x.Field)
                .ToList() ?? new List<string>();

        }

        public async Task<DataAccessResult<Asset>> GetAllAsync(DataQuery dataQuery, System.Guid userId, List<AssetDataAccessLevel> accessLevels)
        {
            // The base query stays unexecuted, and the query overload of GetAllAsync applies the
            // data query to it.
            var dataWithExtensions = await CreateBaseQueryForGetAll(dataQuery, userId, accessLevels);
            return await GetAllAsync(dataWithExtensions, dataQuery, userId);
        }

        /// <summary>
        /// Search is case-insensitive because both the search text and DisplayValue are
        /// upper-cased. A null search throws at ToUpper.
        /// </summary>
        public async Task<List<List<Guid>>> GetSearchPathToRoot(string search)
        {
            // Step 1: Find matching asset IDs
            var matchingAssetIdsSearch = search.ToUpper();
            var matchingAssetIds = await _context.Asset
                .Where(x => x.DisplayValue.ToUpper().Contains(matchingAssetIdsSearch))
                .Select(x => x.Id)
                .ToListAsync();

            // Kept as an IQueryable, so it runs as a subquery inside the later statements instead
            // of sending an id list to the database.
            var matchingAssetIdsIQuerable = _context.Asset
                .Where(x => x.DisplayValue.ToUpper().Contains(matchingAssetIdsSearch))
                .Select(x => x.Id);

            // The setting falls back to "0", and only the exact text "1" turns on the expansion to
            // related assets.
            var targetSetting = await new ConfigurationDAORepository(_context, mapper).GetValueByKey(ConfigurationKey.FilterWithRelatedAssetsOnAssetTreeView, "0");
            if (targetSetting == "1")
            {
                // Expand to include related assets
                matchingAssetIds = await _context.Asset
                    .Where(x => matchingAssetIdsIQuerable.Contains(x.Id) ||
                                x.AssetRelation.Any(r => r.ParentAssetId != null && matchingAssetIdsIQuerable.Contains((Guid)r.ParentAssetId)) ||
                                x.AssetRelationParent.Any(r => r.AssetId != null && matchingAssetIdsIQuerable.Contains((Guid)r.AssetId)))
                    .Select(x => x.Id)
                    .ToListAsync();
            }
            else
            {
                matchingAssetIds = await matchingAssetIdsIQuerable.ToListAsync();
            }

            // Builds one path for each id, in the order the ids were returned.
            return await GetPathToRoot(matchingAssetIds);
        }

        /// <summary>
        /// A null list gives an empty result. The ids are handled one after another because each
        /// GetPath awaits a query on the same _context.
        /// </summary>
        public async Task<List<List<Guid>>> GetPathToRoot(List<Guid> childIds)
        {
            var result = new List<List<Guid>>();
            if (childIds == null)
                return result;


            foreach (var childId in childIds)
            {
                // Each entry of the result is the path of the id at the same position in childIds.
                result.Add(await GetPath(childId));
            }

            return result;
        }

        private async Task<List<Guid>> GetPath(Guid childId)
        {
            // The recursive CTE starts from the relation rows of childId. Each step then joins the
            // relation row whose AssetId is the parent found in the step before, so the walk
            // climbs toward the root. SqlQuery turns the interpolated childId into a query
            // parameter, and the column is aliased Value because that is the name EF Core reads
            // for a scalar SqlQuery.
            var path = await _context.Database.SqlQuery<Guid>(@$"
				WITH RECURSIVE tree_path (parentId, ""assetId"") AS (
					SELECT ""ParentAssetId"", ""AssetId""
					FROM ""AssetRelation""
					WHERE ""AssetId"" = {childId}
	
					UNION ALL
	
					SELECT r.""ParentAssetId"", r.""AssetId""
					FROM ""AssetRelation"" r
					INNER JOIN tree_path tp ON r.""AssetId"" = tp.parentId
				)
				SELECT ""assetId"" AS Value
				FROM tree_path;").ToListAsync();


            // The rows are reversed so the list runs from the top of the walk down. The child id
            // is then appended at the end.
            path.Reverse();
            path.Add(childId);

            return path;
        }

        /// <summary>
        /// The asset grid: the accessible assets (or the given ones) as grid rows, with the grid
        /// request of the data query applied.
        /// </summary>
        public async Task<DataAccessResult<AssetGridInlineDto>> GetAllForGridAsync(
           DataQuery dataQuery,
           Guid userId,
           List<AssetDataAccessLevel> accessLevels,
           List<Guid> assetIds = null)
        {
            // The language is read into a local once, so the projection compares each localized
            // entry against one value. An entity with no entry in that language gets null from
            // FirstOrDefault.
            var language = _context.UserLanguage;
            var baseData = await CreateBaseQueryForGetAll(dataQuery, userId, accessLevels);
            // A null assetIds adds no restriction, while an empty list leaves no rows.
            if (assetIds != null)
            {
                baseData = baseData.Where(x => assetIds.Contains(x.Id));
            }

            // This projection is not executed here. It goes to GetAllAsync together with the data
            // query. Person names use DisplayName and fall back to FirstName, a space and
            // LastName. Each optional navigation is null-checked so a missing relation yields
            // null.
            var rows = baseData.AsNoTracking().Select(x => new AssetGridInlineDto
            {
                Id = x.Id,
                AssetTypeName = x.AssetType.Name.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault(),
                AssetTypeFullName = x.AssetType.FullPathName.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault(),
                AssetTypeIconFileResourceId = x.AssetType.IconFileResourceId,
                AssetTypeIcon = x.AssetType.Icon,
                Name = x.Name,
                DNSName = x.DNSName,
                Description = x.Description,
                InventoryNo = x.InventoryNo,
                FinancialInventoryNo = x.FinancialInventoryNo,
                Vendor = x.Vendor,
                Distributor = x.Distributor,
                DistributorOrganization = x.DistributorOrganization != null ? x.DistributorOrganization.Name : null,
                SerialNo = x.SerialNo,
                PartNo = x.PartNo,
                PurchaseInvoiceNo = x.PurchaseInvoiceNo,
                PurchaseDate = x.PurchaseDate,
                ExpiryDate = x.ExpiryDate,
                SupportDate = x.SupportDate,
                PurchaseNetValue = x.PurchaseNetValue,
                PurchaseVAT = x.PurchaseVAT,
                PurchaseGrossValue = x.PurchaseGrossValue,
                IMEINo = x.IMEINo,
                IMSINo = x.IMSINo,
                IPv4Address = x.IPv4Address,
                MacAddress = x.MacAddress,
                Model = x.Model,
                PhoneNumber = x.PhoneNumber,
                ManufactureDate = x.ManufactureDate,
                WarrantyExpired = x.WarrantyExpired,
                OperatingSystem = x.OperatingSystem,
                OperatingSystemVersion = x.OperatingSystemVersion,
                CpuModel = x.CpuModel,
                TeamViewerId = x.TeamViewerId,
                LastReviewDate = x.LastReviewDate,
                NextReviewDate = x.NextReviewDate,
                LastSeenDate = x.LastSeenDate,
                LocationStructureName = x.LocationStructure != null ? x.LocationStructure.Name : null,
                LocationStructureFullName = x.LocationStructure != null ? x.LocationStructure.FullPathName : null,
                LocationStructureTerritorialCode = x.LocationStructure != null ? x.LocationStructure.TerritorialCode : null,
                Department = x.Department,
                Location = x.Location,
                CostCenter = x.CostCenter,
                AssetStateName = x.AssetState != null ? x.AssetState.Name.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault() : null,
                AssetStateColor = x.AssetState != null ? x.AssetState.Color : null,
                AssetStateSystemCode = x.AssetState != null && x.AssetState.SystemStateCode != null ? x.AssetState.SystemStateCode.ToString() : null,
                Color = x.Color,
                AutoNumber = x.AutoNumber,
                DirectoryServiceWorkstationName = x.DirectoryServiceWorkstation != null ? x.DirectoryServiceWorkstation.Name : null,
                ProductName = x.Product != null ? x.Product.Name.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault() : null,
                LicenseName = x.License != null ? x.License.Name : null,
                WarehouseName = x.Warehouse != null ? x.Warehouse.Name.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault() : null,
                UsedById = x.UsedById,
                OldUsedById = x.OldUsedById,
                UsedByAssignmentDate = x.UsedByAssignmentDate,
                UsedByFullName = x.UsedBy != null ? (x.UsedBy.DisplayName ?? x.UsedBy.FirstName + " " + x.UsedBy.LastName) : null,
                UsedByPhotoId = x.UsedBy != null ? x.UsedBy.PhotoFileResourceId : null,
                UsedByLogins = x.UsedBy != null ? x.UsedBy.UserLogins : null,
                ManagedById = x.ManagedById,
                ManagedByFullName = x.ManagedBy != null ? (x.ManagedBy.DisplayName ?? x.ManagedBy.FirstName + " " + x.ManagedBy.LastName) : null,
                ManagedByPhotoId = x.ManagedBy != null ? x.ManagedBy.PhotoFileResourceId : null,
                ReceiptConfirmationDate = x.ReceiptConfirmationDate,
                ReceiptConfirmationById = x.ReceiptConfirmationById,
                ReceiptConfirmationByFullName = x.ReceiptConfirmationBy != null ? (x.ReceiptConfirmationBy.DisplayName ?? x.ReceiptConfirmationBy.FirstName + " " + x.ReceiptConfirmationBy.LastName) : null,
                ReceiptConfirmationByPhotoId = x.ReceiptConfirmationBy != null ? x.ReceiptConfirmationBy.PhotoFileResourceId : null,
                ReceiptConfirmationByLogins = x.ReceiptConfirmationBy != null ? x.ReceiptConfirmationBy.UserLogins : null,
                ReturnConfirmationDate = x.ReturnConfirmationDate,
                ReturnConfirmationById = x.ReturnConfirmationById,
                ReturnConfirmationByFullName = x.ReturnConfirmationBy != null ? (x.ReturnConfirmationBy.DisplayName ?? x.ReturnConfirmationBy.FirstName + " " + x.ReturnConfirmationBy.LastName) : null,
                ReturnConfirmationByPhotoId = x.ReturnConfirmationBy != null ? x.ReturnConfirmationBy.PhotoFileResourceId : null,
                ReturnConfirmationByLogins = x.ReturnConfirmationBy != null ? x.ReturnConfirmationBy.UserLogins : null,
                OrganizationName = x.Organization != null ? x.Organization.Name : null,
                OrganizationCode = x.Organization != null ? x.Organization.Code : null,
                OrganizationalStructureFullName = x.OrganizationalStructure != null ? x.OrganizationalStructure.FullPathName : null,
                CreatedBy = x.CreatedBy,
                CreatedDate = x.CreatedDate,
                UpdatedBy = x.UpdatedBy,
                UpdatedDate = x.UpdatedDate,
                AgentId = x.AgentId,
                LoanEndDate = x.LoanEndDate,
                LiquidatedDate = x.LiquidatedDate,
                LiquidatedByFullName = x.LiquidatedBy != null ? (x.LiquidatedBy.DisplayName ?? x.LiquidatedBy.FirstName + " " + x.LiquidatedBy.LastName) : null
            });

            // This overload takes no userId, and the access filtering has already been applied by
            // CreateBaseQueryForGetAll.
            var result = await GetAllAsync(rows, dataQuery);
            return result;
        }

        /// <summary>
        /// Shared starting query of the asset lists: all assets (of the warehouse or warehouse
        /// location an asset list query names), narrowed by the access levels when they are given.
        /// Callers apply the grid request themselves.
        /// </summary>
        private Task<IQueryable<AssetEF>> CreateBaseQueryForGetAll(DataQuery dataQuery, System.Guid userId, List<AssetDataAccessLevel> accessLevels)
        {
            IQueryable<AssetEF> data = _context.Asset;
            // The property patterns match only an asset list query with the id set, so any other
            // DataQuery, or null, skips the filter. When both ids are set, both filters apply
            // together.
            if (dataQuery is Pelbefen.Web.DTO.CMDB.Asset.Queries.GetAssetListQuery { WarehouseInventoryLocationId: not null } byLocation)
                data = data.Where(x => x.WarehouseInventoryLocationId == byLocation.WarehouseInventoryLocationId);
            if (dataQuery is Pelbefen.Web.DTO.CMDB.Asset.Queries.GetAssetListQuery { WarehouseId: not null } byWarehouse)
                data = data.Where(x => x.WarehouseId == byWarehouse.WarehouseId);
            // Null accessLevels leaves the query unfiltered by access. Task.FromResult wraps a
            // query that is still unexecuted, and nothing runs against the database here.
            if (accessLevels is not null)
            {
                data = data.Where(new AssetAccessibleSpecification(accessLevels).ToExpression());
            }
            return Task.FromResult(data);
        }
            /// <summary>
        /// One level of the asset tree the user may see: the assets without a parent asset (of the
        /// organization when given), or the children of parentId; names containing search when
        /// given, by name. Without a search, names longer than MinDisplayNameLengthForTree (13 when
        /// unset) are cut.
        /// </summary>
        public async Task<DataAccessResult<Pelbefen.Web.DTO.CMDB.Asset.AssetTreeNodeDto>> GetAllNodeForListAsync(
            Guid? parentId,
            Guid? organizationId,
            string search,
            List<AssetDataAccessLevel> accessLevels)
        {
            // Assets with a RemovedDate are left out of every tree level.
            IQueryable<AssetEF> query = _context.Asset.AsNoTracking().Where(x => x.RemovedDate == null);

            if (accessLevels != null)
            {
                query = query.Where(new Pelbefen.Domain.Specifications.Assets.AssetAccessibleSpecification(accessLevels).ToExpression());
            }
            // Guid.Empty is handled like null. A top-level asset is one with no relation row that
            // has a parent, and the organization filter applies only at this top level.
            if (!parentId.HasValue || parentId == Guid.Empty)
            {
                query = query.Where(x => !x.AssetRelation.Any(r => r.ParentAssetId != null));
                if (organizationId != null)
                {
                    query = query.Where(x => x.OrganizationId == organizationId);
                }
            }
            else
            {
                query = query.Where(x => x.AssetRelation.Any(r => r.ParentAssetId == parentId));
            }
            if (!string.IsNullOrEmpty(search))
            {
                // Matches on Name or on a non-null DisplayValue.
                query = query.Where(x => x.Name.Contains(search) || (x.DisplayValue != null && x.DisplayValue.Contains(search)));
            }

            var result = await query
                .Select(x => new Pelbefen.Web.DTO.CMDB.Asset.AssetTreeNodeDto
                {
                    Id = x.Id,
                    Name = x.DisplayValue ?? x.Name,
                    OrganizationId = x.OrganizationId,
                    AssetTypeId = x.AssetTypeId,
                    hasChildren = x.AssetRelationParent.Any(r => r.AssetId != null),
                    Count = x.AssetRelationParent.Count(r => r.AssetId != null),
                    UsedById = x.UsedById,
                    Icon = x.AssetType.Icon,
                    IconFileResourceId = x.AssetType.IconFileResourceId,
                })
                .OrderBy(x => x.Name)
                .ToListAsync();

            // With a search, the full names are returned. Without one, a setting value that does
            // not parse as an int falls back to 13, and a value of 0 or less turns the cut off.
            if (string.IsNullOrEmpty(search))
            {
                var minLengthText = await new ConfigurationDAORepository(_context, mapper).GetValueByKey("MinDisplayNameLengthForTree");
                if (!int.TryParse(minLengthText, out int minLength))
                {
                    minLength = 13;
                }
                if (minLength > 0)
                {
                    // Null names are skipped, because a null length never compares greater. With
                    // minLength 13, "Workstation-0042-Main" becomes "Workstation-0...".
                    foreach (var node in result.Where(x => x.Name?.Length > minLength))
                    {
                        node.Name = node.Name.Substring(0, minLength) + "...";
                    }
                }
            }

            return new DataAccessResult<Pelbefen.Web.DTO.CMDB.Asset.AssetTreeNodeDto>(result);
        }
}
}
