// Ignore Spelling: App

using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Domain.Entities.ReportDatas;
using Pelbefen.Shared;
using Pelbefen.Shared.Reports;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.AssetCIType;
using Pelbefen.Web.DTO.CMDB.Protocol;
using Pelbefen.Web.DTO.Reports.ReportData;
using System.Linq.Dynamic.Core;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class AssetDAORepository : CRUDDAORepository<Asset, AssetEF>
    {
        /// <summary>
        /// Both sides go through + "" and ToUpper, so the match ignores letter case. In C# terms a
        /// null serial number and a null argument both become empty text and so match each other.
        /// The query passes through GetAllAsync with a fresh DataQuery, and only the first returned
        /// asset is used. The result is null when nothing matches or when the result carries no
        /// data.
        /// </summary>
        public async Task<Asset> GetAssetBySerialNo(string serialNo)
        {
            var query = _context.Asset.Where(x => (x.SerialNo + "").ToUpper() == (serialNo + "").ToUpper());
            var result = await GetAllAsync(query, new DataQuery());

            return result.Data?.FirstOrDefault();
        }

        /// <summary>
        /// Looks up the asset by external key with the same case-insensitive matching as the
        /// serial-number lookup, and also loads its attribute values.
        /// </summary>
        public async Task<Asset> GetAssetWithAttributesByExternalKey(string externalKey)
        {
            var query = _context.Asset.Where(x => (x.ExternalKey + "").ToUpper() == (externalKey + "").ToUpper());

            // Include loads the AttributeValues collection in the same query, so callers can read
            // the attributes without a second round trip.
            query = query.Include(x => x.AttributeValues);

            var result = await GetAllAsync(query, new DataQuery());

            return result.Data?.FirstOrDefault();
        }

        /// <summary>
        /// Matches by id but skips liquidated assets, i.e. any asset with a LiquidatedDate set. A
        /// liquidated asset with this id gives null, as an unknown id does.
        /// </summary>
        public async Task<Asset> GetAssetByIdExcludedLiquidated(Guid id)
        {
            var query = _context.Asset.Where(x => x.Id == id && !x.LiquidatedDate.HasValue);
            var result = await GetAllAsync(query, new DataQuery());

            return result.Data?.FirstOrDefault();
        }
        /// <summary>
        /// Finds the non-liquidated asset bound to an agent. When several match, the first one
        /// GetAllAsync returns is used.
        /// </summary>
        public async Task<Asset> GetAssetByAgentIdExcludedLiquidated(Guid agentId)
        {
            var query = _context.Asset.Where(x => x.AgentId == agentId && !x.LiquidatedDate.HasValue);
            var result = await GetAllAsync(query, new DataQuery());

            return result.Data?.FirstOrDefault();
        }
        /// <summary>
        /// Same case-insensitive comparison as GetAssetBySerialNo, further limited to assets whose
        /// LiquidatedDate is empty.
        /// </summary>
        public async Task<Asset> GetAssetBySerialNoExcludedLiquidated(string serialNo)
        {
            var query = _context.Asset.Where(x => (x.SerialNo + "").ToUpper() == (serialNo + "").ToUpper() && !x.LiquidatedDate.HasValue);
            var result = await GetAllAsync(query, new DataQuery());

            return result.Data?.FirstOrDefault();
        }
        /// <summary>
        /// The inventory number is compared without regard to case, and liquidated assets are
        /// ignored.
        /// </summary>
        public async Task<Asset> GetAssetByInventoryNoExcludedLiquidated(string inventoryNo)
        {
            var query = _context.Asset.Where(x => (x.InventoryNo + "").ToUpper() == (inventoryNo + "").ToUpper() && !x.LiquidatedDate.HasValue);
            var result = await GetAllAsync(query, new DataQuery());

            return result.Data?.FirstOrDefault();
        }
        /// <summary>
        /// Names are compared case-insensitively, so "Printer" and "PRINTER" find the same asset.
        /// Liquidated assets are skipped.
        /// </summary>
        public async Task<Asset> GetAssetByNameExcludedLiquidated(string name)
        {
            var query = _context.Asset.Where(x => (x.Name + "").ToUpper() == (name + "").ToUpper() && !x.LiquidatedDate.HasValue);
            var result = await GetAllAsync(query, new DataQuery());

            return result.Data?.FirstOrDefault();
        }
        /// <summary>
        /// The DNS name match ignores case and skips assets that have a LiquidatedDate.
        /// </summary>
        public async Task<Asset> GetAssetByDNSNameExcludedLiquidated(string dnsName)
        {
            var query = _context.Asset.Where(x => (x.DNSName + "").ToUpper() == (dnsName + "").ToUpper() && !x.LiquidatedDate.HasValue);
            var result = await GetAllAsync(query, new DataQuery());

            return result.Data?.FirstOrDefault();
        }
        /// <summary>
        /// The IPv4 address is compared as text, after the same upper-casing the other lookups use.
        /// Liquidated assets are excluded.
        /// </summary>
        public async Task<Asset> GetAssetByIPv4AddressExcludedLiquidated(string ipv4Address)
        {
            var query = _context.Asset.Where(x => (x.IPv4Address + "").ToUpper() == (ipv4Address + "").ToUpper() && !x.LiquidatedDate.HasValue);
            var result = await GetAllAsync(query, new DataQuery());

            return result.Data?.FirstOrDefault();
        }

        /// <summary>
        /// MAC addresses are compared as upper-cased text, so "aa:bb" and "AA:BB" match. Separators
        /// are not normalised, so "AA-BB" does not match "AA:BB".
        /// </summary>
        public async Task<Asset> GetAssetByMacAddressExcludedLiquidated(string macAddress)
        {
            var query = _context.Asset.Where(x => (x.MacAddress + "").ToUpper() == (macAddress + "").ToUpper() && !x.LiquidatedDate.HasValue);
            var result = await GetAllAsync(query, new DataQuery());

            return result.Data?.FirstOrDefault();
        }
        /// <summary>
        /// Unlike GetAssetWithAttributesByExternalKey, this lookup loads no attribute values and
        /// leaves out liquidated assets.
        /// </summary>
        public async Task<Asset> GetAssetByExternalKeyExcludedLiquidated(string externalKey)
        {
            var query = _context.Asset.Where(x => (x.ExternalKey + "").ToUpper() == (externalKey + "").ToUpper() && !x.LiquidatedDate.HasValue);
            var result = await GetAllAsync(query, new DataQuery());

            return result.Data?.FirstOrDefault();
        }
        /// <summary>
        /// Matches the ProgetDeviceId text case-insensitively among non-liquidated assets only.
        /// </summary>
        public async Task<Asset> GetAssetByProgetDeviceIdExcludedLiquidated(string progetDeviceId)
        {
            var query = _context.Asset.Where(x => (x.ProgetDeviceId + "").ToUpper() == (progetDeviceId + "").ToUpper() && !x.LiquidatedDate.HasValue);
            var result = await GetAllAsync(query, new DataQuery());

            return result.Data?.FirstOrDefault();
        }

        /// <summary>
        /// AsNoTracking keeps the loaded asset out of the context's change tracker, so edits to it
        /// are not written by a later SaveChanges.
        /// </summary>
        public async Task<DataAccessResult<Asset>> GetAsNoTrackingAsync(Guid id)
        {
            var query = GetEntityRepository();

            var result = await GetAsync(query.AsNoTracking(), id, new DataQuery());

            return result;
        }

        /// <summary>
        /// Loads several assets by id without tracking. Filtering by the id list is left to
        /// GetAsync.
        /// </summary>
        public async Task<DataAccessResult<Asset>> GetAsNoTrackingAsync(List<Guid> ids)
        {
            var query = GetEntityRepository();

            var result = await GetAsync(query.AsNoTracking(), ids, new DataQuery());

            return result;
        }
        /// <summary>
        /// ApplyWith runs before AsNoTracking, so whatever it adds to the query from dataQuery is
        /// also loaded untracked.
        /// </summary>
        public async Task<DataAccessResult<Asset>> GetAsNoTrackingAsync(List<Guid> ids, DataQuery dataQuery)
        {
            var query = GetEntityRepository().AsQueryable();

            query = ApplyWith(query, dataQuery);

            var result = await GetAsync(query.AsNoTracking(), ids, dataQuery);

            return result;
        }
        /// <summary>
        /// Returns only the id and name of the asset's location, projected in the database. The
        /// filter on LocationStructureId yields null both for an unknown asset and for one with no
        /// location.
        /// </summary>
        public async Task<LocationStructure> GetAssetLocationStructureAsync(Guid id)
        {
            var list = await _context.Asset
                .Where(x => x.Id == id && x.LocationStructureId != null)
                .Select(x => new LocationStructure { Id = x.LocationStructure.Id, Name = x.LocationStructure.Name })
                .ToListAsync();
            var result = list.FirstOrDefault();
            return result;
        }
        /// <summary>
        /// Works like GetAssetLocationStructureAsync, but for the organizational unit: only id and
        /// name, and null when the asset is unknown or has none.
        /// </summary>
        public async Task<OrganizationalStructure> GetAssetOrganizationalStructureAsync(Guid id)
        {
            var list = await _context.Asset
                .Where(x => x.Id == id && x.OrganizationalStructureId != null)
                .Select(x => new OrganizationalStructure { Id = x.OrganizationalStructure.Id, Name = x.OrganizationalStructure.Name })
                .ToListAsync();
            var result = list.FirstOrDefault();
            return result;
        }

        public async Task<DataAccessResult<Asset>> GetAllAsync(List<Guid> ids, DataQuery dataQuery)
        {
            var query = GetEntityRepository().AsQueryable();

            // Contains becomes a set-membership test in the query, so an empty id list returns no
            // assets.
            query = query.Where(x => ids.Contains(x.Id));

            query = ApplyWith(query, dataQuery);

            var result = await GetAllAsync(query, dataQuery);

            return result;
        }

        public async Task<DataAccessResult<Asset>> GetAllRelatedToDocumentsAsync(List<Guid> ids, DataQuery dataQuery)
        {
            var query = GetEntityRepository().AsQueryable();
            // Keeps an asset when at least one of its relations points to a document in ids.
            // Relations without a DocumentId never count.
            query = query.Where(x => x.AssetRelation.Any(y => (y.DocumentId.HasValue && ids.Contains(y.DocumentId.Value))));

            query = ApplyWith(query, dataQuery);

            var result = await GetAllAsync(query, dataQuery);

            return result;
        }

        public async Task<DataAccessResult<Asset>> GetAllWithLicenseInventory(Guid id)
        {
            // Returns every asset linked to the given license inventory, through GetAllAsync with
            // a default DataQuery.
            var query = GetEntityRepository().Where(x => x.LicenseInventoryId != null && x.LicenseInventoryId == id);

            var result = await GetAllAsync(query, new DataQuery());

            return result;
        }

        /// <summary>
        /// Builds chart rows from assets. It loads the assets visible to the user, groups them in
        /// memory by one or two properties, computes a metric per group and then applies an
        /// optional threshold filter.
        /// </summary>
        public async Task<DataAccessResult<ReportDataDto>> GetAllGrouped(
            DataQuery dataQuery,
            AggregateFunctionType aggFuntion,
            string categoryField,
            string field,
            string metricsItem,
            string condition,
            double? conditionValue,
            Guid? userId = null,
            bool myIssues = false,
            List<AssetDataAccessLevel> dataAccessLevel = null)
        {
            var resultList = new List<ReportData>();
            // Access filtering is delegated to GetAllAsync. With no userId, Guid.Empty is passed
            // in its place.
            var result = await GetAllAsync(dataQuery, userId ?? Guid.Empty, accessLevels: dataAccessLevel);
            var list = result.Data;

            var attribute = (AttributeDefinitionEF)null;
            // An attribute definition is looked up only for metrics other than Count. metricsItem
            // must then parse as a GUID, or the Guid constructor throws a FormatException.
            if (aggFuntion != AggregateFunctionType.Count)
            {
                var metricsItemGuid = new Guid(metricsItem);
                // Only attributes with a SystemAttributeCode are accepted. Otherwise attribute
                // stays null and GetValueForAggregateFunction receives null.
                attribute = _context.AttributeDefinition.FirstOrDefault(x => x.Id == metricsItemGuid && x.SystemAttributeCode != null);
            }

            var categoryFieldDisplay = "";
            var fieldDisplay = "";

            if (!string.IsNullOrEmpty(categoryField))
            {
                // Grouping uses the raw property value, which for a foreign key is the id.
                Func<Asset, object> categoryFunction = x => GetPropValue(x, categoryField);
                if (categoryField.Contains("Date"))
                {
                    // Date categories are cut to the day, so 14:30 and 09:00 on the same day fall
                    // into one group. A missing date is grouped under the current moment.
                    categoryFunction = x => ((DateTime?)GetPropValue(x, categoryField))?.Date ?? DateTime.Now;
                }

                var functionList = new List<Func<Asset, object>>() { categoryFunction };

                // A trailing "Id" is dropped to name the navigation property the label is read
                // from. For example, "AssetTypeId" groups by id but reads its label from
                // "AssetType".
                categoryFieldDisplay = categoryField.EndsWith("Id") ? categoryField[..^2] : categoryField;

                // A second grouping level is added only when field is set and differs from the
                // category, so grouping the same property twice collapses to one level.
                if (!String.IsNullOrEmpty(field) && categoryField != field)
                {
                    functionList.Add(x => GetPropValue(x, field));
                    fieldDisplay = field.EndsWith("Id") ? field[..^2] : field;
                }

                var groupResults = list.GroupByMany(functionList.ToArray()).ToList();
                foreach (var groupItem in groupResults)
                {
                    var groupItemResults = groupItem.Items.Cast<Asset>();
                    // The label comes from the first asset of the group. This is sound because
                    // every asset in a group shares the key.
                    var categoryValue = GetPropValue(groupItemResults.FirstOrDefault(), categoryFieldDisplay);
                    var categoryValueString = "-";

                    // Only three kinds of value produce a real label: null gives "-", a date is
                    // formatted as yyyy-MM-dd, and an INameable gives its name in the user's
                    // language. Any other value, such as plain text or a number, keeps "-".
                    if (categoryValue == null)
                    {
                        categoryValueString = "-";
                    }
                    else if (categoryField.Contains("Date"))
                    {
                        categoryValueString = ((DateTime)categoryValue).ToString("yyyy-MM-dd");
                    }
                    else if (categoryValue is INameable)
                    {
                        categoryValueString = ((INameable)categoryValue).GetName(_context.UserLanguage);
                    }

                    // With subgroups, each subgroup becomes its own row that carries the category
                    // label plus the second property's localized name. Without subgroups, there is
                    // one row per category.
                    if (groupItem.Subgroups != null)
                    {
                        foreach (var groupSubItem in groupItem.Subgroups)
                        {
                            var groupSubItemResults = groupSubItem.Items.Cast<Asset>();
                            var firstItem = groupSubItemResults.FirstOrDefault();
                            var fieldValue = (INameable)GetPropValue(firstItem, fieldDisplay);

                            var calcValue = GetValueForAggregateFunction(groupSubItemResults, aggFuntion, metricsItem, attribute);

                            resultList.Add(new ReportData
                            {
                                CategoryField = categoryValueString,
                                Field = fieldValue != null ? fieldValue.GetName(_context.UserLanguage) : "-",
                                Data = calcValue,
                                Count = groupSubItem.Count
                            });
                        }
                    }
                    else
                    {
                        var calcValue = GetValueForAggregateFunction(groupItemResults, aggFuntion, metricsItem, attribute);

                        resultList.Add(new ReportData
                        {
                            CategoryField = categoryValueString,
                            Data = calcValue,
                            Count = groupItem.Count
                        });
                    }
                }
            }

            // Keeps only rows whose computed Data lies above or below conditionValue, with 0 when
            // it is missing. For example, rows with Data 5 and -2 under GreaterThan and no value
            // leave only 5. Any other condition keeps every row.
            if (condition == "GreaterThan")
            {
                resultList = resultList.Where(x => x.Data > (conditionValue.HasValue ? conditionValue.Value : 0)).ToList();
            }
            else if (condition == "LessThan")
            {
                resultList = resultList.Where(x => x.Data < (conditionValue.HasValue ? conditionValue.Value : 0)).ToList();
            }


            // The rows are mapped to DTOs with AutoMapper.
            var dataResult = new DataAccessResult<ReportDataDto>(mapper.Map<List<ReportDataDto>>(resultList));
            // The total reported is the asset total from the first query, not the number of report
            // rows.
            dataResult.SetTotalCount(result.Paging["Total"]);
            return dataResult;
        }
        /// <summary>
        /// Returns the asset type (id and name) of the asset; an empty DTO when the asset is unknown.
        /// </summary>
        public async Task<AssetCITypeWithNameDto> GetAssetCITypeIdWithName(Guid assetId)
        {
            // Casting to Guid? makes FirstOrDefaultAsync return null for an unknown asset instead
            // of Guid.Empty. That null is what selects the empty DTO.
            var assetTypeId = await _context.Asset.Where(x => x.Id == assetId).Select(x => (Guid?)x.AssetTypeId).FirstOrDefaultAsync();

            // The name lookup is delegated to a new AssetCITypeDAORepository that shares this
            // context and mapper.
            return assetTypeId == null
                ? new AssetCITypeWithNameDto()
                : await new AssetCITypeDAORepository(_context, mapper).GetAssetCITypeIdWithName(assetTypeId.Value);
        }

        /// <summary>
        /// Groups the given assets by their previous user: previous user id -> ids of the assets.
        /// Assets without a previous user are left out.
        /// </summary>
        public async Task<Dictionary<Guid, List<Guid>>> GetAllAssetssGroupedByOldUsedBy(List<Guid> assetIds)
        {
            // Only the id pairs are fetched. Grouping happens in memory after ToListAsync.
            var assets = await _context.Asset
                .Where(a => assetIds.Contains(a.Id) && a.OldUsedById != null)
                .Select(a => new { a.Id, OldUsedById = a.OldUsedById!.Value })
                .ToListAsync();

            // For example, assets A and B with previous user P and C with previous user Q give {P:
            // [A, B], Q: [C]}. Ids that match no asset are simply absent.
            return assets
                .GroupBy(a => a.OldUsedById)
                .ToDictionary(g => g.Key, g => g.Select(a => a.Id).ToList());
        }

        #region Asset-Protocol
        /// <summary>
        /// Assets for protocols: those chosen by id, those related to the given issues, those used
        /// or managed by a person, or those used by a person; top limits the count.
        /// </summary>
        public async Task<List<AssetProtocolDto>> GetAssetProtocolList(List<Guid> selectedAssetIds = null, int? top = null, List<Guid> issueIds = null, Guid? userOrManagedByPersonId = null, Guid? assignedToPersonId = null)
        {
            // The asset list is built without change tracking, and each non-null parameter adds
            // one more condition. All conditions must hold together, so passing both person ids
            // requires both.
            IQueryable<AssetEF> query = _context.Asset.AsNoTracking();

            // A null list skips this filter, while an empty list matches nothing.
            if (selectedAssetIds != null)
                query = query.Where(x => selectedAssetIds.Contains(x.Id));
            if (issueIds != null)
                query = query.Where(x => _context.IssueRelation.Any(r => r.AssetId == x.Id && r.IssueId != null && issueIds.Contains(r.IssueId.Value)));
            if (userOrManagedByPersonId != null)
                query = query.Where(x => x.UsedById == userOrManagedByPersonId || x.ManagedById == userOrManagedByPersonId);
            if (assignedToPersonId != null)
                query = query.Where(x => x.UsedById == assignedToPersonId);

            // Sorting by name before Take makes top return the alphabetically first assets rather
            // than an arbitrary set.
            query = query.OrderBy(x => x.Name);
            if (top.HasValue)
                query = query.Take(top.Value);

            // The whole projection is translated into a single database query. Navigation values
            // are read through joins, and each is null when its foreign key is null.
            return await query.Select(x => new AssetProtocolDto
            {
                Id = x.Id,
                AssetTypeName = x.AssetType.Name.Entries.OrderBy(e => e.LanguageCode).Select(e => e.Text).FirstOrDefault() ?? x.AssetType.NameOld,
                Name = x.Name,
                DNSName = x.DNSName,
                Description = x.Description,
                InventoryNo = x.InventoryNo,
                FinancialInventoryNo = x.FinancialInventoryNo,
                Vendor = x.Vendor,
                Distributor = x.Distributor,
                SerialNo = x.SerialNo,
                PartNo = x.PartNo,
                PurchaseInvoiceNo = x.PurchaseInvoiceNo,
                PurchaseDate = x.PurchaseDate,
                PurchaseNetValue = x.PurchaseNetValue,
                PurchaseVAT = x.PurchaseVAT,
                PurchaseGrossValue = x.PurchaseGrossValue,
                IMEINo = x.IMEINo,
                IPv4Address = x.IPv4Address,
                MacAddress = x.MacAddress,
                Model = x.Model,
                ManufactureDate = x.ManufactureDate,
                WarrantyExpired = x.WarrantyExpired,
                ExpiryDate = x.ExpiryDate,
                OperatingSystem = x.OperatingSystem,
                OperatingSystemVersion = x.OperatingSystemVersion,
                TeamViewerId = x.TeamViewerId,
                PhoneNumber = x.PhoneNumber,
                LastReviewDate = x.LastReviewDate,
                NextReviewDate = x.NextReviewDate,
                AssetStateName = x.AssetStateId != null ? x.AssetState.Name.Entries.OrderBy(e => e.LanguageCode).Select(e => e.Text).FirstOrDefault() ?? x.AssetState.NameOld : null,
                AssetStateColor = x.AssetStateId != null ? x.AssetState.Color : null,
                UsedById = x.UsedById,
                UsedByAssignmentDate = x.UsedByAssignmentDate,
                OldUsedById = x.OldUsedById,
                ManagedById = x.ManagedById,
                ReceiptConfirmationDate = x.ReceiptConfirmationDate,
                ReceiptConfirmationById = x.ReceiptConfirmationById,
                ReceiptConfirmationByFullName = x.ReceiptConfirmationById != null ? x.ReceiptConfirmationBy.FirstName + " " + x.ReceiptConfirmationBy.LastName : null,
                ReturnConfirmationDate = x.ReturnConfirmationDate,
                ReturnConfirmationById = x.ReturnConfirmationById,
                ReturnConfirmationByFullName = x.ReturnConfirmationById != null ? x.ReturnConfirmationBy.FirstName + " " + x.ReturnConfirmationBy.LastName : null,
                UsedBy = x.UsedById != null ? new PersonProtocolDto { Id = x.UsedBy.Id, FirstName = x.UsedBy.FirstName, LastName = x.UsedBy.LastName } : null,
                OldUsedBy = x.OldUsedById != null ? new PersonProtocolDto { Id = x.OldUsedBy.Id, FirstName = x.OldUsedBy.FirstName, LastName = x.OldUsedBy.LastName } : null,
                ManagedBy = x.ManagedById != null ? new PersonProtocolDto { Id = x.ManagedBy.Id, FirstName = x.ManagedBy.FirstName, LastName = x.ManagedBy.LastName } : null,
                UpdateDate = x.UpdateDate,
                LocationStructure = x.LocationStructureId != null ? new LocationStructureProtocolDto { Id = x.LocationStructure.Id, Name = x.LocationStructure.Name, FullPathName = x.LocationStructure.FullPathName, Description = x.LocationStructure.Description, TerritorialCode = x.LocationStructure.TerritorialCode } : null,
                AgentId = x.AgentId,
            }).ToListAsync();
        }


        #endregion
    }
}
