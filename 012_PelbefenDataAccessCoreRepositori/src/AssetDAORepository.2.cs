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
        public async Task SetAssetAssigned(Guid assetId, bool v)
        {
            // Updates in a single statement without loading the asset. A missing id changes
            // nothing and raises no error.
            await _context.Asset.Where(x => x.Id == assetId).ExecuteUpdateAsync(x => x.SetProperty(p => p.Assigned, v));
        }

        public async Task UpdateAssetCILicenseName(Guid licenseId)
        {
            var licenseName = await _context.License.Where(x => x.Id == licenseId).Select(x => x.Name).FirstOrDefaultAsync();
            // Every configuration item tied to the licence takes its name. If the licence does not
            // exist, licenseName is null and the names are set to null. ExecuteUpdateAsync writes
            // straight to the database and bypasses tracked entities.
            await _context.ConfigurationItem.Where(x => x.LicenseId == licenseId).ExecuteUpdateAsync(x => x.SetProperty(p => p.Name, licenseName));
        }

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
            // History rows are written only when the relation row was saved. The two saves are
            // separate, so a failure in the second leaves the relation without history. The
            // returned count is that of the history save, normally 2, or 0 when the first save
            // changed nothing.
            if (await _context.SaveChangesAsync() != 0)
            {
                Guid? attributeId = await this.QueryAttributeDefinitionId(SystemAttributeCode.AssetRelatedAssets);

                // Each side gets an InsertAssociation entry naming the other asset: the child's
                // history names the parent and the parent's history names the child.
                var historyEntryParent = PrepareAssetHistory(assetId, attributeId, null, null, parentAssetId, await QueryAssetName(parentAssetId), AttributeChangeType.InsertAssociation, callingIdentityId);
                var historyEntryChild = PrepareAssetHistory(parentAssetId, attributeId, null, null, assetId, await QueryAssetName(assetId), AttributeChangeType.InsertAssociation, callingIdentityId);

                await _context.AssetHistory.AddAsync(historyEntryParent);
                await _context.AssetHistory.AddAsync(historyEntryChild);
                result = await _context.SaveChangesAsync();
            }
            return result;

        }

        public async Task<DataAccessResult<Asset>> GetAllForCITypesAsync(List<Guid> ciTypeIds, DataQuery dataQuery, Guid userId, List<AssetDataAccessLevel> accessLevels)
        {
            // Liquidated assets are always excluded here, whatever the access levels.
            var query = _context.Asset.Where(x => ciTypeIds.Contains(x.AssetTypeId) && !x.LiquidatedById.HasValue);

            if (accessLevels is not null)
            {
                var assetFilter = new AssetAccessibleSpecification(accessLevels);
                // The manager-subordinate map is loaded only when some access level has a
                // non-empty subordinate level. Duplicate user ids are removed first.
                if (accessLevels.Any(x => x.SubordinateAccessLevel?.IsEmpty() == false))
                {
                    var managerIds = accessLevels.DistinctBy(x => x.UserId).Select(x => x.UserId).ToList();
                    assetFilter.ManagerSubordinates = await new OrganizationPersonDAORepository(_context, this.mapper).GetAllManagerSubordinateDictionary(managerIds);
                }

                query = query.Where(assetFilter.ToExpression());
            }

            return await GetAllAsync(query, dataQuery, userId);
        }

        private async Task<IQueryable<AssetEF>> CreateBaseQueryForGetAll(DataQuery dataQuery, System.Guid userId, List<AssetDataAccessLevel> accessLevels)
        {

            var data = _context.Asset;

            var dataQueryWithSearchFunct = new DataQuery() { Filter = dataQuery.Filter, Sorting = dataQuery.Sorting };
            // The raw SearchFunct value, a dictionary of Guid lists, is folded into the Search
            // filter group as one more filter. Search is created with "and" logic when absent.
            // This method mutates the caller's dataQuery: Search gains the extra filter, and
            // SearchFunct is cleared so later ApplyDataQuery calls do not apply it again.
            if (dataQuery.SearchFunct?.RawValue is not null)
            {
                if (dataQuery.Search is null)
                {
                    dataQuery.Search = new Pelbefen.Utilities.Specifications.Filter()
                    {
                        Filters = [],
                        Logic = "and"
                    };
                }
                else
                {
                    dataQuery.Search.Filters ??= [];
                }
                var extendedWithOrpFilter = AssetEF.ExtendWithOrPersonFilter(dataQuery.Search, dataQuery.SearchFunct?.RawValue as Dictionary<string, System.Collections.Generic.List<System.Guid>>);
                dataQuery.Search.Filters.Add(extendedWithOrpFilter);
            }
            dataQueryWithSearchFunct.Search = dataQuery.Search;
            dataQuery.SearchFunct = null;

            // The search, filter and sort are first turned into an id subquery, and the access
            // filter is applied to the outer query. This keeps the search's OrPerson extension
            // apart from the final paging and sorting that callers apply.
            var ids = data.ApplyDataQuery(dataQueryWithSearchFunct).Select(x => x.Id);
            IQueryable<AssetEF> dataWithExtensions = data.Where(x => ids.Contains(x.Id));

            if (accessLevels is not null)
            {
                dataWithExtensions = dataWithExtensions.Where(new AssetAccessibleSpecification(accessLevels).ToExpression());
            }


            return dataWithExtensions;
        }

        public override async Task<IQueryable<AssetEF>> GetBaseQueryForStyles(DataQuery dataQuery)
        {
            // Passing null access levels skips the access filter; userId is unused by the base
            // query.
            var result = (await CreateBaseQueryForGetAll(dataQuery, Guid.Empty, null)).ApplyDataQuery(dataQuery);
            return result;
        }

        private List<string> GetAgetVisibleColumnName(GridSettings s)
        {
            return s?.Columns?
                .Where(x => !string.IsNullOrEmpty(x.Field) && x.Field.StartsWith("Agent.") && !x.Hidden)
                .Select(x => x.Field)
                .ToList() ?? new List<string>();

        }

        public async Task<DataAccessResult<AssetGridInlineDto>> GetAllForGridAsync(
           DataQuery dataQuery,
           Guid userId,
           List<AssetDataAccessLevel> accessLevels,
           List<Guid> assetIds = null)

        {
            // --------------------------
            // 1. BASE QUERY
            // --------------------------

            var baseData = await CreateBaseQueryForGetAll(dataQuery, userId, accessLevels);

            // --------------------------
            // 3. MAIN PROJECTION
            // --------------------------
            var invalidCIStatusKeys = new List<short>()
            {
                (short)CIStatus.Inactive,
                (short)CIStatus.Stored,
                (short)CIStatus.ReleaseProcess,
                (short)CIStatus.Procurement,
            };

            var data = baseData
                .Select(x => new AssetGridInlineDto()
                {
                    Id = x.Id,
                    DisplayValue = x.DisplayValue,
                    AssetTypeId = x.AssetTypeId,
                    AssetTypeName = x.AssetType.Name,
                    ConfigurationItemId = x.ConfigurationItemId,
                    Name = x.ConfigurationItem != null ? x.ConfigurationItem.Name : null,
                    SerialNumber = x.AssetType.Name == SystemConfigurationItemTypes.Printer
                        ? null
                        : x.ConfigurationItem.SerialNumber,
                    ProductCode = x.ConfigurationItem.ConfigurationItemType.Name == SystemConfigurationItemTypes.Printer
                            || x.ConfigurationItem.ConfigurationItemType.Name == SystemConfigurationItemTypes.NetworkDevice
                        ? x.ConfigurationItem.ProductCode
                        : (
                         (x.ConfigurationItem.ConfigurationItemType == null || x.ConfigurationItem.ConfigurationItemType.Manufacturer == null)
                            ? x.ConfigurationItem.ProductCode
                            : null
                        ),
                    ConfigurationTypeId = x.ConfigurationItem.ConfigurationItemTypeId,
                    ConfigurationTypeName = x.ConfigurationItem.ConfigurationItemType.Name,
                    PriceRate = null,
                    PriceCurrency = x.ConfigurationItem.Price != null ? x.ConfigurationItem.Price.Currency : null,
                    PriceCurrencyRate = x.ConfigurationItem.Price != null ? x.ConfigurationItem.Price.CurrencyRate : null,
                    Status = (CIStatus)x.ConfigurationItem.Status,
                    WarrantyStart = x.ConfigurationItem.Price != null ? x.ConfigurationItem.Price.WarrantyStart : null,
                    WarrantyEnd = x.ConfigurationItem.Price != null ? x.ConfigurationItem.Price.WarrantyEnd : null,
                    DeliveryDate = x.ConfigurationItem.Price != null ? x.ConfigurationItem.Price.DeliveryDate : null,
                    ProductLink = x.ConfigurationItem.ConfigurationItemType != null ? x.ConfigurationItem.ConfigurationItemType.Link : null,
                    RealEstateNumber = x.RealEstate.Number,
                    Rev = x.Rev,

                    CustomOwnerId = x.CustomOwnerId,
                    CustomOwnerName = x.CustomOwnerId != null
                        ? (x.CustomOwner.FirstName + " " + x.CustomOwner.LastName).Trim()
                        : null,

                    CustomLocation = x.CustomLocation,

                    UsedById = x.UsedById,
                    UsedByName = x.UsedByType == AssetOwnerType.Organization
                        ? x.UsedByOrganization.Name
                        : (x.UsedByPerson.FirstName + " " + x.UsedByPerson.LastName).Trim(),
                    UsedByType = x.UsedByType.ToString(),
                    UnitId = x.UnitId,
                    UnitName = x.Unit.Name,
                    UnitAbbreviation = x.Unit.Abbreviation,
                    LicenseStartDate = x.ConfigurationItem.License != null ? x.ConfigurationItem.License.LicenseStartDate : null,
                    LicenseEndDate = x.ConfigurationItem.License != null ? x.ConfigurationItem.License.LicenseEndDate : null,
                    LicenseTypeId = x.ConfigurationItem.License != null ? x.ConfigurationItem.License.LicenseTypeId : null,
                    LicenseTypeName = x.ConfigurationItem.License != null ? x.ConfigurationItem.License.LicenseType.Name : null,
                    LicenseVendor = x.ConfigurationItem.License != null ? x.ConfigurationItem.License.Vendor : null,
                    LicenseSerialKey = x.ConfigurationItem.License != null ? x.ConfigurationItem.License.SerialKey : null,
                    LicenseQuantity = x.ConfigurationItem.License != null ? x.ConfigurationItem.License.LicenseQuantity : null,

                    PasswordMethod = x.Password.Any() && x.Password.First().Method != null ? new PasswordMethodDto
                    {
                        Id = x.Password.First().Method.Id,
                        Created = x.Password.First().Method.Created,
                        GuidelineAccepted = x.Password.First().Method.GuidelineAccepted,
                        DralaDexId = x.Password.First().Method.DralaDexId,
                        StoringMethodId = x.Password.First().Method.StoringMethodId,
                        UserId = x.Password.First().Method.UserId,
                        StoringMethodName = x.Password.First().Method.StoringMethod != null
                            ? x.Password.First().Method.StoringMethod.Name
                            : null
                    }: (x.ConfigurationItem.ConfigurationItemType != null
                     && invalidCIStatusKeys.Contains(x.ConfigurationItem.Status)
                     && (x.ConfigurationItem.ConfigurationItemType.Name == SystemConfigurationItemTypes.NetworkDevice
                         || x.ConfigurationItem.ConfigurationItemType.Name == SystemConfigurationItemTypes.Server
                         || x.ConfigurationItem.ConfigurationItemType.Name == SystemConfigurationItemTypes.VirtualServer)
                     && x.Configurations.Contains("passwordRequired")
                     && (x.Configurations.Contains("\"passwordRequired\":\"True\"")
                         || x.Configurations.Contains("\"passwordRequired\":true"))
                     && x.Password.Where(x => x.WithdrawalDate == null).OrderByDescending(x => x.Id).FirstOrDefault() == null )  
                     ? new PasswordMethodDto
                     {
                         StoringMethodName = SystemConfigurationItemTypes.PasswordIsRequiredButNotSet
                     }
                     : null,

                    PasswordRecords = x.Password.Select(p => new PasswordRecordDto
                    {
                        Id = p.Id,
                        AssetId = p.AssetId,
                        DralaDexId = p.DralaDexId,
                        Role = p.Role,
                        AddedBy = p.AddedBy,
                        CreatedAt = p.CreatedAt,
                        CreatedAtLocal = null,
                        TicketId = p.TicketId,
                        Identification = p.Identification,
                        Password = p.Password,
                        Description = p.Description,
                        WithdrawalDate = p.WithdrawalDate,
                        Pin = p.Pin,
                        AmountCopied = p.AmountCopied ?? 0,
                        Method = null
                    }).OrderByDescending(r => r.CreatedAtLocal)
                    .FirstOrDefault()
                })
                .ApplyDataQuery(dataQuery);

            // --------------------------
            // 4. EXECUTE
            // --------------------------
            var allResults = await data.ToListAsync();

            // --------------------------
            // 5. COST CALCULATION
            // --------------------------
            var priceTypes = BaseVATDAORepository.GetBaseESTVPriceTypes(this._context);

            var priceMap = priceTypes.ToDictionary(p => p.Key, p => p.Value);

            foreach (var item in allResults)
            {
                // The key must match the format produced by GetBaseESTVPriceTypes: currency, rate
                // and both warranty dates joined by "_". Rows with no match get rate 1.
                var rateKey = item.PriceCurrency + "_" + item.PriceCurrencyRate + "_" + item.WarrantyStart.ToVatTimeFormatString() + "_" + item.WarrantyEnd.ToVatTimeFormatString();
                var rate = priceMap.GetValueOrDefault(rateKey, 1M);

                item.PriceRate = new Rate(rate);
            }

            // --------------------------
            // 6. AGENTS
            // --------------------------
            var agetVisibleColumnNames = GetAgetVisibleColumnName(dataQuery.GridSettings);

            // Agent data is loaded only when the grid shows at least one visible "Agent." column.
            // With several agents on one asset, the group keeps one arbitrary row.
            if (agetVisibleColumnNames.Any())
            {
                var ids = allResults.Select(x => (Guid?)x.Id).ToList();

                var agentsData = await _context.OrganizationPerson
                    .AsNoTracking()
                    .Where(x => x.AssetId != null && x.ItemType == PersonItemType.Agent)
                    .Where(x => ids.Contains(x.AssetId))
                    .Select(x => new
                    {
                        x.AssetId,
                        x.FirstName,
                        x.LastName,
                        x.OrganizationId,
                        x.PrimaryPhone,
                        x.Organization.Name,
                        OrganizationPhone = x.Organization.PrimaryPhone,
                        x.Organization.Street,
                        x.Organization.PostCode,
                        x.Organization.City,
                        x.Organization.Country
                    })
                    .GroupBy(x => x.AssetId)
                    .Select(x => x.FirstOrDefault())
                    .ToListAsync();

                foreach (var asset in allResults)
                {
                    // Linear search per asset. Fine for one page of results, but it is quadratic
                    // in page size.
                    var a = agentsData.FirstOrDefault(x => x.AssetId == asset.Id);

                    if (a != null)
                    {
                        asset.Agent = new AgentInfoDto
                        {
                            FullName = $"{a.FirstName} {a.LastName}",
                            OrganizationId = a.OrganizationId,
                            OrganizationName = a.Name,
                            OrganizationPhone = a.OrganizationPhone,
                            OrganizationAddress = a.Street,
                            OrganizationPostCode = a.PostCode,
                            OrganizationCity = a.City,
                            OrganizationCountry = a.Country,
                            Phone = a.PrimaryPhone
                        };
                    }
                }
            }

            // --------------------------
            // 7. COUNT
            // --------------------------
            var count = await data.ApplyDataQuery(dataQuery).CountAsync();

            return new DataAccessResult<AssetGridInlineDto>
            {
                Data = allResults,
                Count = count
            };
        }

        public async Task<DataAccessResult<Asset>> GetAllAsync(DataQuery dataQuery, System.Guid userId, List<AssetDataAccessLevel> accessLevels)
        {
            var dataWithExtensions = await CreateBaseQueryForGetAll(dataQuery, userId, accessLevels);
            return await GetAllAsync(dataWithExtensions, dataQuery, userId);
        }



        public async Task<DataAccessResult<Pelbefen.Web.DTO.CMDB.Asset.AssetTreeNodeDto>> GetAllNodeForListAsync(
            Guid? parentId,
            Guid? organizationId,
            string search,
            List<AssetDataAccessLevel> accessLevels)
        {
            var data = PredicateBuilder.New<AssetEF>(true);
            var users = PredicateBuilder.New<AssetEF>(false);
            var userVirtualServers = PredicateBuilder.New<AssetEF>(false);
            var rootVirtualServers = PredicateBuilder.New<AssetEF>(false);
            List<string> parentIdList;
            // A null or empty parentId means the root level is requested. Both null and the empty
            // Guid text are treated as "no parent", so relation rows storing either count as root
            // links.
            if (!parentId.HasValue || parentId == Guid.Empty)
            {
                parentIdList = new List<string>() { null, Guid.Empty.ToString() };
                // Assets with no parent relation are shown only when accessLevels is empty. Any
                // access level hides unrelated root assets from this branch, and users see only
                // the user-profile-based branches below. A null accessLevels throws when the query
                // runs.
                data = data.And(x => (x.AssetRelationParent == null || x.AssetRelationParent.Count < 1) && !accessLevels.Any());

                // These three predicates start as false and are ORed into the final filter. At
                // non-root levels they stay false, so only the child filter applies. Comparing
                // with a null organizationId matches nothing for the user branches.
                users = users.Or(x => x.ConfigurationItem.UserProfile != null && x.ConfigurationItem.UserProfile.SourceOrganization.Id == organizationId);
                userVirtualServers = userVirtualServers.Or(x => x.AssetRelationParent.Any(a => a.Asset.ConfigurationItem.UserProfile != null && a.Asset.ConfigurationItem.UserProfile.SourceOrganization.Id == organizationId));
                rootVirtualServers = rootVirtualServers.Or(x => x.AssetRelation.Any(a => parentIdList.Contains(a.ParentAssetId.ToString()) && x.ConfigurationItem.UserProfile !=null && x.ConfigurationItem.UserProfile.SourceOrganization.Id != organizationId));
            }
            else
            {
            
                data = data.And(x => x.AssetRelation.Any(x => x.ParentAssetId == parentId));
            }

            // The grid specification is ANDed only onto the main branch. The three user and
            // virtual-server branches are ORed in afterwards and bypass it.
            data = data.And(new AssetGridSpecification(accessLevels).ToExpression());
            System.Linq.Expressions.Expression<Func<AssetEF, Web.DTO.CMDB.Asset.AssetTreeNodeDto>> dataWithExtensions = x => new Web.DTO.CMDB.Asset.AssetTreeNodeDto()
                {
                    Id = x.Id,
                    DisplayName = x.DisplayValue,
                    Code = x.ConfigurationItem.ConfigurationItemTypeId,
                    IconCode = $"{x.AssetType.Name}",
                    HasChildren = x.AssetRelation.Count > 0 || (x.Configurations != null && x.Configurations.Contains(SystemAsseConfigurationCodes.VirtualServer)),
                    SourceType = SourceTreeType.None
                };


            var fullQuery = users.
                Or(data).
                Or(userVirtualServers).
                Or(rootVirtualServers);

            var accessLevelData = this.GetAccessData(accessLevels);
            // Liquidated assets are excluded only when access data exists; without access levels
            // they stay in the tree. Expand() inlines the LinqKit predicates so EF can translate
            // them.
            var result = await _context.Asset.Where(fullQuery).Where(x => accessLevelData?.Any() != true || (x.LiquidatedById == null)).Select(dataWithExtensions.Expand()).OrderBy(x => x.DisplayName).ToListAsync();

            if (string.IsNullOrEmpty(search))
            {
                var minDisplayNameLengthForTree = await new ConfigurationDAORepository(_context, mapper).GetValueByKey(ConfigurationKey.MinDisplayNameLengthForTree);

                // A missing or non-numeric setting falls back to 13 characters. A value of 0 or
                // less turns truncation off.
                if (!int.TryParse(minDisplayNameLengthForTree, out int minDisplayNameLengthForTreeValue))
                {
                    minDisplayNameLengthForTreeValue = 13;
                }

                if (minDisplayNameLengthForTreeValue > 0)
                {
                    // Truncation happens only when no search text is given. A 20-character name
                    // with limit 13 becomes its first 13 characters plus "...".
                    foreach (var node in result.Where(x => x.DisplayName?.Length > minDisplayNameLengthForTreeValue))
                    {
                        node.DisplayName = node.DisplayName.Substring(0, minDisplayNameLengthForTreeValue) + "...";
                    }
                }
            }

            return new DataAccessResult<Pelbefen.Web.DTO.CMDB.Asset.AssetTreeNodeDto>()
            {
                Data = result
            };

        }

        public async Task<List<List<Guid>>> GetSearchPathToRoot(string search)
        {
            // Step 1: Find matching asset IDs
            var matchingAssetIdsSearch = search.ToUpper();
            var matchingAssetIds = await _context.Asset
                .Where(x => x.DisplayValue.ToUpper().Contains(matchingAssetIdsSearch))
                .Select(x => x.Id)
                .ToListAsync();

            // Kept as an unexecuted query so it can be embedded as a subquery in the expansion
            // below. The list fetched just above is replaced in both branches.
            var matchingAssetIdsIQuerable = _context.Asset
                .Where(x => x.DisplayValue.ToUpper().Contains(matchingAssetIdsSearch))
                .Select(x => x.Id);

            var targetSetting = await new ConfigurationDAORepository(_context, mapper).GetValueByKey(ConfigurationKey.FilterWithRelatedAssetsOnAssetTreeView, "0");
            // Only the exact string "1" turns on expansion; the default passed is "0". When on, it
            // also includes direct children and direct parents of each match, one level only.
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

            return await GetPathToRoot(matchingAssetIds);
        }

        public async Task<List<List<Guid>>> GetPathToRoot(List<Guid> childIds)
        {
            var result = new List<List<Guid>>();
            // A null list gives an empty result rather than an error. An empty list also ends up
            // empty.
            if (childIds == null)
                return result;


            // Runs one recursive query per id, one after another, because the shared context
            // cannot run queries in parallel. The outer list keeps the input order, so result[i]
            // belongs to childIds[i].
            foreach (var childId in childIds)
            {
                result.Add(await GetPath(childId));
            }

            return result;
        }

        private async Task<List<Guid>> GetPath(Guid childId)
        {
            // Recursive CTE walks AssetRelation upward from the child: each step joins rows whose
            // AssetId is the previous row's parent. It selects the "assetId" column, so the output
            // starts with the child itself, then each ancestor, and stops before the root (the
            // root only ever appears as a ParentAssetId). A cycle in AssetRelation would make this
            // recursion never end, since UNION ALL does not drop repeated rows. An asset with
            // several parent rows yields one branch per parent, all mixed into one list.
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


            // Reversing turns the child-first order into root-side-first order. Adding childId
            // again then puts the child last. For a chain root R -> A -> C, the CTE returns [C,
            // A], reversed [A, C], appended [A, C, C]. So the child appears twice whenever it has
            // any relation row, and R is never included.
            path.Reverse();
            path.Add(childId);

            return path;
        }
    }
}
