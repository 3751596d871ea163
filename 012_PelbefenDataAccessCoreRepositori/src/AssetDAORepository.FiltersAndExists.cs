/*
 * Asset data access for the repository: aggregate figures over loaded assets, query shaping for
 * grid and custom filters, and duplicate checks on asset fields. Aggregation takes one of two
 * paths. If an attribute definition is supplied, the value is read from the asset by property
 * name; otherwise it comes from the asset's stored attribute values, looked up by attribute id.
 * The filter helpers each add a Where clause or register a predicate provider on a shared
 * DataFilterBuilder, so their effects combine with AND. The Exists methods query the context
 * directly, and most of them ignore the asset being edited and any liquidated assets.
 */
using AutoMapper;
using AutoMapper.QueryableExtensions;
using Kendo.Mvc.UI;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Shared;
using Pelbefen.Shared.DataFilters;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class AssetDAORepository : CRUDDAORepository<Asset, AssetEF>
    {
        /// <summary>
        /// Returns one aggregate over assets already in memory. A supplied metricsAttribute
        /// switches to property-based reading; otherwise metricItem must parse as a Guid (a
        /// FormatException is thrown if it doesn't, except for Count).
        /// </summary>
        private double GetValueForAggregateFunction(IEnumerable<Asset> items, AggregateFunctionType aggFuntion, string metricItem, AttributeDefinitionEF metricsAttribute)
        {
            if (metricsAttribute != null)
            {
                return GetSystemAttributeValue(items, aggFuntion, metricItem, metricsAttribute);
            }

            double result = 0;
            // Count never reads attribute values, so it needs no id and metricItem is not parsed
            // for it.
            var id = aggFuntion == AggregateFunctionType.Count ? new Guid() : new Guid(metricItem);
            switch (aggFuntion)
            {
                case AggregateFunctionType.Count:
                    result = items.Count();
                    break;
                // For each asset, the first value stored for the attribute is turned into text,
                // parsed with double.TryParse (current culture) and rounded to 2 places. An asset
                // without the value, or with unparseable text, counts as 0.
                case AggregateFunctionType.Sum:
                    result = items.Sum(x =>
                    {
                        return x.AttributeValues.Any(c => c.AttributeId == id)
                            && double.TryParse(x.AttributeValues.Where(c => c.AttributeId == id).FirstOrDefault().GetValue()?.ToString(), out var resulted)
                            ? Math.Round(resulted, 2)
                            : 0;
                    });
                    break;
                // Missing values count as 0 and still count toward the divisor. Values 10, missing
                // and 20 give (10 + 0 + 20) / 3 = 10. On an empty item list, Average, Min and Max
                // throw InvalidOperationException, while Count and Sum give 0.
                case AggregateFunctionType.Avg:
                    result = items.Average(x =>
                     {
                         return x.AttributeValues.Any(c => c.AttributeId == id)
                             && double.TryParse(x.AttributeValues.Where(c => c.AttributeId == id).FirstOrDefault().GetValue()?.ToString(), out var resulted)
                             ? Math.Round(resulted, 2)
                             : 0;
                     });
                    break;
                // An asset lacking the attribute contributes 0, so Min is pulled down to 0 when
                // any asset has no usable value.
                case AggregateFunctionType.Min:
                    result = items.Min(x =>
                    {
                        return x.AttributeValues.Any(c => c.AttributeId == id)
                            && double.TryParse(x.AttributeValues.Where(c => c.AttributeId == id).FirstOrDefault().GetValue()?.ToString(), out var resulted)
                            ? Math.Round(resulted, 2)
                            : 0;
                    });
                    break;
                case AggregateFunctionType.Max:
                    result = items.Max(x =>
                    {
                        return x.AttributeValues.Any(c => c.AttributeId == id)
                            && double.TryParse(x.AttributeValues.Where(c => c.AttributeId == id).FirstOrDefault().GetValue()?.ToString(), out var resulted)
                            ? Math.Round(resulted, 2)
                            : 0;
                    });
                    break;
            }

            // An aggregate type not handled above leaves the result at 0.
            return result;
        }

        /// <summary>
        /// Aggregates a property read by name through GetPropValue. The name is the definition name
        /// with every "Asset" removed, so "AssetPrice" becomes "Price".
        /// </summary>
        private double GetSystemAttributeValue(IEnumerable<Asset> items, AggregateFunctionType aggFuntion, string metricItem, AttributeDefinitionEF metricsAttribute)
        {
            double result = 0;
            var attributeName = metricsAttribute.Name.Replace("Asset", "");
            switch (aggFuntion)
            {
                case AggregateFunctionType.Count:
                    result = items.Count();
                    break;
                case AggregateFunctionType.Sum:
                    result = items.Sum(x => Convert.ToDouble(GetPropValue(x, attributeName)));
                    break;
                case AggregateFunctionType.Avg:
                    result = items.Average(x => Convert.ToDouble(GetPropValue(x, attributeName)));
                    break;
                case AggregateFunctionType.Min:
                    result = items.Min(x => Convert.ToDouble(GetPropValue(x, attributeName)));
                    break;
                case AggregateFunctionType.Max:
                    result = items.Max(x => Convert.ToDouble(GetPropValue(x, attributeName)));
                    break;
            }

            return result;
        }    

        /// <summary>
        /// Converts the "AttributeValues.Attribute" include path into a typed Include of
        /// AttributeValues plus their Definition.
        /// </summary>
        private IQueryable<AssetEF> ApplyWith(IQueryable<AssetEF> query, DataQuery dataQuery)
        {
            // Remove both tests for the entry and takes it out of the caller's With list, so the
            // list no longer carries that path once this has run.
            if (dataQuery.With?.Remove("AttributeValues.Attribute") == true)
            {
                query = query.Include(c => c.AttributeValues).ThenInclude(x => x.Definition);
            }

            return query;
        }

        /// <summary>
        /// Adds the "my organization" and "my location" filters. The current user's structure ids
        /// are loaded only when a user id is given and the grid request names a matching filter.
        /// </summary>
        private void ApplyHorizonFilter(DataFilterBuilder<AssetEF> filterBuilder, Guid? userId, DataSourceRequest dataSourceRequest)
        {
            List<Guid> userOus = null;
            if (userId != null)
            {
                if (dataSourceRequest?.GetFilterByName("HorizonFilter.MyOrganizationalStructure") != null || dataSourceRequest?.GetFilterByName("HorizonFilter.OrganizationalStructureLevel") != null)
                {
                    // Gathers every organizational structure id linked to the person through
                    // OrganizationPerson, skipping links that have none.
                    userOus = _context.Person.Where(x => x.Id == userId).Select(x => x.OrganizationPerson.Where(p => p.OrganizationalStructureId != null).Select(p => p.OrganizationalStructureId.Value)).FirstOrDefault().ToList();
                }
            }

            List<Guid> userLocationStructureIds = null;
            if (userId != null)
            {
                if (dataSourceRequest?.GetFilterByName("HorizonFilter.MyLocationStructure") != null)
                {
                    userLocationStructureIds = _context.Person.Where(x => x.Id == userId).Select(x => x.OrganizationPerson.Where(p => p.LocationStructureId != null).Select(p => p.LocationStructureId.Value)).FirstOrDefault().ToList();
                }
            }

            // Called per filter member. The provider returns a predicate for the two horizon
            // members and null for all others.
            filterBuilder.AddFilterProvider(filters =>
            {
                switch (filters.Member)
                {
                    case "HorizonFilter.MyOrganizationalStructure":
                        var organizationalStructureIds = (bool)filters.Value ? userOus : null;
                        // An asset matches when its own structure, or that structure's direct
                        // parent, is one of the user's structures. Example: with the user on unit
                        // U, an asset on U or on a child of U matches, but an asset on a
                        // grandchild of U does not.
                        return a => a.OrganizationalStructureId != null && (organizationalStructureIds.Contains(a.OrganizationalStructureId.Value) || a.OrganizationalStructure.ParentId != null && organizationalStructureIds.Contains(a.OrganizationalStructure.ParentId.Value));

                    case "HorizonFilter.MyLocationStructure":
                        var locationStructureIds = (bool)filters.Value ? userLocationStructureIds : null;
                        return a => a.LocationStructureId != null && locationStructureIds.Contains(a.LocationStructureId.Value);
                }
                return null;
            });
        }

        private void ApplyDataSourceRequestFilter(DataFilterBuilder<AssetEF> filterBuilder, List<AttributeDefinitionEF> attributes)
        {
            var inlineAttributeCodes = SystemAttributeCode.GetInlineAttributeCodes().ToList();

            filterBuilder.AddFilterProvider(filters =>
            {
                return a => true;
            });
        }

        // Grid sorts (and filters) on the assets' custom attribute columns.
        private void ApplyDataSourceRequestSort(DataFilterBuilder<AssetEF> filterBuilder, List<AttributeDefinitionEF> attributes)
        {
            // Attributes whose Id appears among the inline attribute codes are left out, and only
            // the remaining definitions get handlers.
            var inlineAttributeCodes = SystemAttributeCode.GetInlineAttributeCodes().ToList();
            filterBuilder.AddAttributesFilterAndSortHandlers(attributes.Where(x => !inlineAttributeCodes.Contains(x.Id)), _context);
        }

        /// <summary>
        /// Applies each AssetDataFilter in the list one after another, narrowing the query each
        /// time; filters of other types are skipped.
        /// </summary>
        private IQueryable<AssetEF> ApplyCustomFilters(IQueryable<AssetEF> query, List<DataFilter> customFilter, List<AttributeDefinitionEF> attributes = null)
        {
            foreach (var filter in customFilter)
            {
                if (filter is AssetDataFilter assetFilter)
                {
                    if (assetFilter.AssetTypeIds?.Any() == true)
                    {
                        // The selected type and state ids are turned into an IN condition; an
                        // empty or null list adds no condition.
                        query = query.Where(c => assetFilter.AssetTypeIds.Contains(c.AssetTypeId));
                    }

                    if (assetFilter.AssetStateIds?.Any() == true)
                    {
                        query = query.Where(c => c.AssetStateId != null && assetFilter.AssetStateIds.Contains((Guid)c.AssetStateId));
                    }

                    // The liquidated/archived flags pick exactly one state condition. Any
                    // combination not listed, such as IsLiquidated true with IsArchived null and
                    // All not true, falls to the last branch and keeps only assets that are
                    // neither liquidated nor archived.
                    if (assetFilter.IsLiquidated == true && assetFilter.IsArchived == true)
                    {
                        query = query.Where(c => c.LiquidatedById != null && c.ArchivingById != null);
                    }
                    else if (assetFilter.IsLiquidated == true && assetFilter.IsArchived == false)
                    {
                        query = query.Where(c => c.LiquidatedById != null);
                    }
                    else if (assetFilter.IsLiquidated == false && assetFilter.IsArchived == true)
                    {
                        query = query.Where(c => c.ArchivingById != null);
                    }
                    else if (assetFilter.All == true)
                    {
                        // With All set, liquidated and archived assets are kept together with
                        // active ones.
                        query = query;
                    }
                    else
                    {
                        query = query.Where(c => c.LiquidatedById == null && c.ArchivingById == null);
                    }

                    // Setting either side of the date subtraction is enough to hand the query to
                    // the date difference condition, together with the attribute definitions.
                    if (assetFilter.LeftSubstractionAttributeId != null || assetFilter.RightSubstractionAttributeId != null)
                    {
                        query = GetDateDifferenceConditionQuery(query, assetFilter, attributes);
                    }
                }
            }

            return query;
        }
        /// <summary>
        /// True when any asset row has this id, whatever its state.
        /// </summary>
        public async Task<bool> ExistsAsset(Guid id)
        {
            return await _context.Asset.AnyAsync(x => x.Id == id);
        }

        /// <summary>
        /// Duplicate-name check for the edit form. It passes over the asset with the given id, so
        /// saving an asset's own name is not a clash, and only assets that have no liquidation date
        /// count.
        /// </summary>
        public async Task<bool> ExistsAssetName(Guid id, string value)
        {
            return await _context.Asset.AnyAsync(x => x.Id != id && x.Name == value && x.LiquidatedDate == null);
        }

        public async Task<bool> ExistsAssetDNSName(Guid id, string value)
        {
            return await _context.Asset.AnyAsync(x => x.Id != id && x.DNSName == value && x.LiquidatedDate == null);
        }

        public async Task<bool> ExistsAssetDescription(Guid id, string value)
        {
            return await _context.Asset.AnyAsync(x => x.Id != id && x.Description == value && x.LiquidatedDate == null);
        }

        public async Task<bool> ExistsAssetInventoryNo(Guid id, string value)
        {
            return await _context.Asset.AnyAsync(x => x.Id != id && x.InventoryNo == value && x.LiquidatedDate == null);
        }

        public async Task<bool> ExistsAssetFinancialInventoryNo(Guid id, string value)
        {
            return await _context.Asset.AnyAsync(x => x.Id != id && x.FinancialInventoryNo == value && x.LiquidatedDate == null);
        }

        public async Task<bool> ExistsAssetVendor(Guid id, string value)
        {
            return await _context.Asset.AnyAsync(x => x.Id != id && x.Vendor == value && x.LiquidatedDate == null);
        }

        public async Task<bool> ExistsAssetDistributor(Guid id, string value)
        {
            return await _context.Asset.AnyAsync(x => x.Id != id && x.Distributor == value && x.LiquidatedDate == null);
        }

        public async Task<bool> ExistsAssetSerialNo(Guid id, string value)
        {
            return await _context.Asset.AnyAsync(x => x.Id != id && x.SerialNo == value && x.LiquidatedDate == null);
        }

        /// <summary>
        /// Returns the entries of a ';'-separated value that already exist among other
        /// non-liquidated assets. Stored serial numbers are split the same way and compared
        /// ignoring case.
        /// </summary>
        public async Task<List<string>> GetExistingAssetSerialNo(Guid id, string value)
        {
            // Empty entries are dropped before trimming, so "A1; ;B2" still yields a blank entry.
            var inputValues = value
                              .Split(';', StringSplitOptions.RemoveEmptyEntries)
                              .Select(v => v.Trim())
                              .ToList();

            // All serial numbers of the other active assets are loaded and matched in memory,
            // because one stored value can hold several ';'-separated numbers.
            var existingSerialNos = await _context.Asset
                .Where(x => x.Id != id
                            && x.SerialNo != null
                            && x.LiquidatedDate == null)
                .Select(x => x.SerialNo!)
                .ToListAsync();

            var comparer = StringComparer.OrdinalIgnoreCase;

            // Example: input "A1; B2" against a stored "a1;C3" returns ["A1"]. Matches keep the
            // input's spelling, and a repeated input entry appears once per repeat.
            var existuje = inputValues
                .Where(inputValue =>
                    existingSerialNos.Any(dbValue =>
                        dbValue.Split(';', StringSplitOptions.RemoveEmptyEntries)
                               .Select(v => v.Trim())
                               .Any(parsed =>
                                   comparer.Compare(parsed, inputValue) == 0
                               )
                    )
                )
                .ToList();

            return existuje;
        }

        public async Task<bool> ExistsAssetPartNo(Guid id, string value)
        {
            return await _context.Asset.AnyAsync(x => x.Id != id && x.PartNo == value && x.LiquidatedDate == null);
        }

        public async Task<bool> ExistsAssetPurchaseInvoiceNo(Guid id, string value)
        {
            return await _context.Asset.AnyAsync(x => x.Id != id && x.PurchaseInvoiceNo == value && x.LiquidatedDate == null);
        }

        public async Task<bool> ExistsAssetIMEINo(Guid id, string value)
        {
            return await _context.Asset.AnyAsync(x => x.Id != id && x.IMEINo == value && x.LiquidatedDate == null);
        }

        public async Task<bool> ExistsAssetIMSINo(Guid id, string value)
        {
            return await _context.Asset.AnyAsync(x => x.Id != id && x.IMSINo == value && x.LiquidatedDate == null);
        }

        public async Task<bool> ExistsAssetIPv4Address(Guid id, string value)
        {
            return await _context.Asset.AnyAsync(x => x.Id != id && x.IPv4Address == value && x.LiquidatedDate == null);
        }

        public async Task<bool> ExistsAssetMacAddress(Guid id, string value)
        {
            return await _context.Asset.AnyAsync(x => x.Id != id && x.MacAddress == value && x.LiquidatedDate == null);
        }

        public async Task<bool> ExistsAssetModel(Guid id, string value)
        {
            return await _context.Asset.AnyAsync(x => x.Id != id && x.Model == value && x.LiquidatedDate == null);
        }

        public async Task<bool> ExistsAssetOperatingSystem(Guid id, string value)
        {
            return await _context.Asset.AnyAsync(x => x.Id != id && x.OperatingSystem == value && x.LiquidatedDate == null);
        }

        public async Task<bool> ExistsAssetOperatingSystemVersion(Guid id, string value)
        {
            return await _context.Asset.AnyAsync(x => x.Id != id && x.OperatingSystemVersion == value && x.LiquidatedDate == null);
        }

        public async Task<bool> ExistsAssetTeamViewerId(Guid id, string value)
        {
            return await _context.Asset.AnyAsync(x => x.Id != id && x.TeamViewerId == value && x.LiquidatedDate == null);
        }

        /// <summary>
        /// Checks a custom attribute's text value for duplicates among other assets that are not
        /// liquidated, comparing only StringValue.
        /// </summary>
        public async Task<bool> ExistsAttribute(Guid assetId, Guid attributeId, string value)
        {
            return await _context.AssetAttributeValue.AnyAsync(x => x.ParentId != assetId && x.DefinitionId == attributeId && x.StringValue == value && x.Parent.LiquidatedDate == null);
        }

        /// <summary>
        /// False when no asset has this id, as well as when the asset has no archiving date.
        /// </summary>
        public async Task<bool> IsAssetArchived(Guid assetId)
        {
            return await GetEntityRepository().Where(x => x.Id == assetId && x.ArchivingDate != null).AnyAsync();
        }
        /// <summary>
        /// Checks LiquidatedDate rather than LiquidatedById, which ApplyCustomFilters tests.
        /// </summary>
        public async Task<bool> IsAssetLiquidated(Guid assetId)
        {
            return await GetEntityRepository().Where(x => x.Id == assetId && x.LiquidatedDate != null).AnyAsync();
        }
    }
}
