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
                });

            // --------------------------
            // 4. EXECUTE
            // --------------------------
            var allResults = await data.ApplyDataQuery(dataQuery).ToListAsync();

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
            // The grid filters alone, without paging, so the total covers every match.
            var count = await data.ApplyFilter(dataQuery.DataSourceRequest?.Filters).CountAsync();

            return new DataAccessResult<AssetGridInlineDto>
            {
                Data = allResults,
                Count = count
            };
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

        }
    }
