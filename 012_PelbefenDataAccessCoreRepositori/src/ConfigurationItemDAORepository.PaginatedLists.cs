/*
 * Builds configuration items and loads paged lists of configuration items and their relations for
 * grids and history views. Each list method follows the same path: it narrows an EF Core query,
 * pages it through the grid or query paging helpers, and then enriches the page in memory. The
 * enrichment runs follow-up queries on the page's ids for attribute values, relations and asset
 * state, so only one page of rows is read. The historical list has two branches. A legacy branch
 * reads items directly, and the other branch reads parent and child pairs from the relation table.
 * Both branches emit DTOs whose Values dictionaries are keyed by each attribute's human name.
 */
using AutoMapper;
using Kendo.Mvc;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Shared.UIConfiguration;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem.Queries;
using Pelbefen.Web.DTO.CMDB.ConfigurationItemHistory;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories;

public partial class ConfigurationItemDAORepository : CRUDDAORepository<ConfigurationItem, ConfigurationItemEF>
{

    /// <summary>
    /// Stores the display value on the item and derives its Name from the item's own attribute
    /// values before saving through the base CRUD create. The type passed in is used only for its
    /// Name; the stored type is reloaded so that the item gets the persisted Id. When no item is
    /// given, a fresh one is created. Name is computed from the values already on that item, so the
    /// values must be attached before this call.
    /// </summary>
    public async Task<ConfigurationItem> CreateConfigurationItemAsync(
        Domain.Entities.CMDB.ConfigurationItemType configurationItemType, string displayValue,
        Pelbefen.Shared.DataAccess.DataActionContext actionContext, ConfigurationItem? configurationItem = null)
    {
        configurationItem ??= new ConfigurationItem();
        // The reloaded type replaces the argument, so the Id and Name written below come from the
        // data store rather than from the caller's object.
        configurationItemType = await new ConfigurationItemTypeDAORepository(this.DataContext)
            .GetByNameAsync(configurationItemType.Name);
        //-- Create mapping configurationItemTypeName + attribute list


        configurationItem.DisplayName = displayValue;
        configurationItem.ConfigurationItemTypeId = configurationItemType.Id;
        configurationItem.ConfigurationItemTypeName = configurationItemType.Name;

        // Attribute names referenced by the display value template decide which attribute values
        // make up Name.
        var attributeNamesFromDisplayValue = DisplayValueHelper.GetAttributeNames(displayValue);
        // The template names no attributes, so the type's default display attribute list is used
        // instead.
        if (attributeNamesFromDisplayValue.Count == 0)
        {
            // Lookup key is the type name, a colon, then the helper's DEFAULT marker; for a type
            // named Server the key starts with "Server:".
            string key = $"{configurationItemType.Name}:{DisplayValueHelper.DEFAULT}";
            var attributeNamesForType = BusinessConstants.ConfigurationItemTypeDisplayValues
                .Where(a => a.Value.Key == key)
                .Select(a => a.Value.Value);

            if (attributeNamesForType != null)
            {
                attributeNamesFromDisplayValue = attributeNamesForType.ToList();
            }
        }


        // Keeps only values whose attribute is in the chosen list and whose string value is
        // non-blank, each rendered as "HumanName value". For example, Host "srv1" and Site "A"
        // give the Name "Host srv1 Site A". Values without a string value are dropped even if they
        // hold a date or number.
        var values = configurationItem.ConfigurationItemTypeAttributeValues
            .Where(v => attributeNamesFromDisplayValue.Contains(v.ConfigurationItemTypeAttributeName) &&
                        !string.IsNullOrWhiteSpace(v.StringValue))
            .Select(v => $"{v.ConfigurationItemTypeAttributeHumanName} {v.StringValue}").ToList();

        configurationItem.Name = string.Join(" ", values);

        // Name must be set before this call, because the base create persists the item as it is
        // now.
        var createdDto = await base.CreateAsync(configurationItem, actionContext);
        return createdDto;
    }

    /// <summary>
    /// Grid list with per-page enrichment. It scopes and filters configuration items, applies the
    /// grid's filter, sort and paging, and then fills each row's attribute Values, asset Values and
    /// relation strings through batched queries on the page's ids. The visibility flags are
    /// computed from the selected grid view's visible columns.
    /// </summary>
    public async Task<PaginatedList<ConfigurationItemGridInlineDto>> ListPaginatedAsync(
        GetConfigurationItemForListDataQuery _dataQuery)
    {
        var ownedReporterAccessPermissionConfigurationItemIds =
            await GetAllowedAccessConfigurationItemIdsForPerson(_dataQuery);

        // ForUser scopes rows with the current user, their OUs, the admin flag, the CMDB module
        // and Description business object, the view code and an explicit id list. The single-type
        // and multi-type filters apply only when no Cql text is present. RelatedBuilder and the
        // archive filter are then applied as well.
        var query = DataContext.ConfigurationItemEF
            .ForUser(
                _dataQuery.CurrentUserId,
                userOus: _dataQuery.UserOus,
                isManager: _dataQuery.IsCRMSMAdmin,
                module: (int)BusinessModule.CMDB,
                bo: (int)BusinessObject.Description,
                dataViewCode: _dataQuery.ViewCode,
                records: _dataQuery.Ids
            )
            .WhereIf(_dataQuery.IsAssetOnly == true,
                x => x.Asset != null)
            .WhereIf(string.IsNullOrWhiteSpace(_dataQuery.Cql) && _dataQuery.CIType.HasValue,
                x => x.Type.Id == _dataQuery.CIType.Value)
            .WhereIf(string.IsNullOrWhiteSpace(_dataQuery.Cql) && _dataQuery.CITypes != null &&
                     _dataQuery.CITypes.Any(), x => _dataQuery.CITypes.Contains(x.Type.Id))
            .Where(_dataQuery.RelatedBuilder)
            .NotArchived(_dataQuery.UtcToday, _dataQuery.IsArchived);

        // Asset lookups, type and report models are eager-loaded for the DTO constructor.
        // AsSplitQuery issues a separate SQL statement per included collection, which avoids a
        // cartesian row blow-up from the many joins.
        query = query
                //-- Asset
                .Include(ci => ci.Asset.Provider)
                .Include(ci => ci.Asset.OperatingSystem)
                .Include(ci => ci.Asset.OperatingSystemFamily)
                .Include(ci => ci.Asset.CIsFamily)
                .Include(ci => ci.Asset.Compartment)
                .Include(ci => ci.Asset.CPU)
                .Include(ci => ci.Asset.CPUCores)
                .Include(ci => ci.Asset.AssetTypeModel)
                .Include(ci => ci.Asset.AssetTypeModel.AssetType)
                .Include(ci => ci.Asset.AssetVendor)
                .ThenInclude(ci => ci.Vendor)
                .Include(ci => ci.Asset.AssetStatus)
                .ThenInclude(ci => ci.NSState)

                //Type
                .Include(ci => ci.Type)
                .Include(ci => ci.ReportModels)
                .Include(ci => ci.CITypeReportModels)
                .ThenInclude(cirm => cirm.ReportModel)
                .AsSplitQuery();

        // Grid filters on DisplayName are redirected to the entity's Name, compared
        // case-insensitively by upper-casing both sides. The Contains operator keeps matches, and
        // every other operator on that member keeps non-matches. Sorting on DisplayName sorts by
        // Name, and the grid's remaining descriptors and paging come from DataQuery.
        var filteredQuery = DataFilterBuilder.For<ConfigurationItemEF>()
            .WithFilter(descriptor => descriptor.Member == "DisplayName" &&
                                      descriptor.Operator == FilterOperator.Contains,
                descriptor => ci => ci.Name.ToUpper().Contains(descriptor.ConvertedValue.ToString().ToUpper()))
            .WithFilter(descriptor => descriptor.Member == "DisplayName" &&
                                      descriptor.Operator != FilterOperator.Contains,
                descriptor => ci => !ci.Name.ToUpper().Contains(descriptor.ConvertedValue.ToString().ToUpper()))
            .WithSort(descriptor => descriptor.Member == "DisplayName",
                descriptor => ci => ci.Name)
            .BuildPaginated(query, _dataQuery.DataQuery);

        // Projection into the grid DTO happens before materialising, and only the current page is
        // read.
        var paginatedList = await filteredQuery
            .Select(x => new ConfigurationItemGridInlineDto(x))
            .ToPaginatedListAsync();

        // One query for the whole page groups attribute values by item and attribute name and
        // joins repeated values with commas; for example, "a" and "b" under one attribute become
        // "a,b". The grouping makes each attribute name unique per item, which the per-item
        // ToDictionary below relies on.
        var attributeValuesAggregated = await DataContext.ConfigurationItemTypeAttributeValueEF
            .Where(x => paginatedList.Items.Select(y => y.Id).Contains(x.ParentId))
            .GroupBy(x => new { x.ParentId, x.AttributeName })
            .Select(x => new
                { x.Key.ParentId, ValueName = x.Key.AttributeName, Value = string.Join(",", x.Select(y => y.Value)) })
            .ToListAsync();

        // True only when the selected view is the default CI asset view.
        var assetView =
            paginatedList.AvailableViews.FirstOrDefault(x => x.IsSelected && x.Name == ViewConstants.CIASSETDEFAULT)
                ?.Name == ViewConstants.CIASSETDEFAULT;

        // Both values stay at their defaults outside the asset view, so every column counts as
        // visible and asset values are loaded.
        Dictionary<string, bool> assetColumnsVisibility = null;
        var assetValuesColumnsVisible = true;
        if (assetView)
        {
            // Columns of the selected view definition that have a field name; the result is null
            // when no definition matches.
            var gridColumns = paginatedList.ViewDefinitions
                .FirstOrDefault(x => x.ViewDefinitionId == paginatedList.SelectedViewDefinitionId)
                ?.GridColumns
                ?.Where(x => !string.IsNullOrEmpty(x.Field))
                .ToList();
            assetColumnsVisibility = gridColumns
                ?.Where(x => x.Hidden == false)
                .Select(x => x.Field)
                .ToDictionary(x => x, x => true);
            // Asset attribute values are fetched only when some visible column's field starts with
            // "Asset.Values".
            assetValuesColumnsVisible = gridColumns != null &&
                                        gridColumns.Any(x => x.Field.StartsWith("Asset.Values") && !x.Hidden);
            // An asset view with no visible columns is treated as not an asset view, which makes
            // every flag below default to true.
            assetView = assetColumnsVisibility != null && assetColumnsVisibility.Count > 0;
        }

        // Each flag is true outside the asset view; inside it, a flag is true only when its field
        // is a visible column of the selected view.
        var vStatusColumnVisible = assetView ? assetColumnsVisibility.ContainsKey("Asset.AssetStatusDisplayName") : true;
        var vStateColumnVisible =
            assetView ? assetColumnsVisibility.ContainsKey("Asset.AssetStatus.NSState.DisplayName") : true;
        var vVendorColumnVisible =
            assetView ? assetColumnsVisibility.ContainsKey("Asset.AssetVendor.Vendor.DisplayName") : true;
        var vModelColumnVisible =
            assetView ? assetColumnsVisibility.ContainsKey("Asset.AssetTypeModel.LongDisplayName") : true;
        var vDNSNameColumnVisible =
            assetView ? assetColumnsVisibility.ContainsKey("Asset.DnsFullName_Display") : true;
        var vIPAddressColumnVisible =
            assetView ? assetColumnsVisibility.ContainsKey("Asset.FirstIPAddress_Display") : true;
        var vOperatingSystemColumnVisible =
            assetView ? assetColumnsVisibility.ContainsKey("Asset.OperatingSystem.DisplayName") : true;
        var vCPUModelColumnVisible =
            assetView ? assetColumnsVisibility.ContainsKey("Asset.CPU.DisplayName") : true;
        var vCPUCoresNumberColumnVisible =
            assetView ? assetColumnsVisibility.ContainsKey("Asset.CPUCores.DisplayName") : true;
        var vMemorySizeColumnVisible =
            assetView ? assetColumnsVisibility.ContainsKey("Asset.MemorySize_Display") : true;
        var vTotalStorageColumnVisible =
            assetView ? assetColumnsVisibility.ContainsKey("Asset.TotalStorage_Display") : true;
        var vVirtualMachineCountColumnVisible =
            assetView ? assetColumnsVisibility.ContainsKey("Asset.VirtualMachineCount_Display") : true;

        var entites = paginatedList.Items.ToList();

        paginatedList.Items = entites.ToList();

        // Attaches the page-wide aggregated attribute values to each row, keyed by attribute name.
        foreach (var item in paginatedList.Items)
        {
            item.Values = attributeValuesAggregated
                .Where(x => x.ParentId == item.Id)
                .ToDictionary(k => k.ValueName, v => v.Value);
        }

        if (assetValuesColumnsVisible)
        {
            // Ids of the assets linked to rows on this page; rows without an asset are skipped
            // here and in the loop below.
            var assetIds = paginatedList.Items.Where(x => x.Asset != null).Select(y => y.Asset.Id);

            // Same grouping and comma join as for the items, but keyed by asset id, so each asset
            // gets its own attribute dictionary.
            var assetAttributeValuesAggregated = await DataContext.ConfigurationItemTypeAttributeValueEF
                .Where(x => assetIds.Contains(x.ParentId))
                .GroupBy(x => new { x.ParentId, x.AttributeName })
                .Select(x => new
                    { x.Key.ParentId, ValueName = x.Key.AttributeName, Value = string.Join(",", x.Select(y => y.Value)) })
                .ToListAsync();

            foreach (var item in paginatedList.Items.Where(x => x.Asset != null))
            {
                item.Asset.Values = assetAttributeValuesAggregated
                    .Where(y => y.ParentId == item.Asset.Id)
                    .ToDictionary(k => k.ValueName, v => v.Value);
            }
        }

        // Loads every relation in which a page item is either parent or child, with names and both
        // directional labels of the relation type.
        var relations = await DataContext.ConfigurationItemHierarchyRelationEF
            .Include(x => x.Parent)
            .Include(x => x.Child)
            .Include(x => x.RelationType)
            .Where(x => paginatedList.Items.Select(y => y.Id).Contains(x.ParentId) ||
                        paginatedList.Items.Select(y => y.Id).Contains(x.ChildId))
            .Select(x => new
            {
                x.ParentId,
                x.ChildId,
                ParentName = x.Parent.Name,
                ChildName = x.Child.Name,
                RelationName = x.RelationType.DisplayValue,
                InverseRelationName = x.RelationType.InverseDisplayValue,
                RelationId = x.RelationTypeId
            })
            .ToListAsync();

        //get all relationTypes ids
        var relationTypeIds = relations.Select(x => x.RelationId).Distinct().ToList();

        // For each row, relations are rendered from the row's point of view. The other end's id, a
        // comma, the label (forward when the row is parent, inverse when it is child), "->" and
        // the other end's name form one entry. Entries are ordered by that label and joined with
        // semicolons. For example, a row that is parent of B under "hosts" yields
        // "B-id,hosts->B-name".
        foreach (var item in paginatedList.Items)
        {
            //single column with formatted relations => implemented because it's not possible to filter via bool functions in linq (parentId of relation between brackets)
            var rel = relations.Where(x => x.ParentId == item.Id || x.ChildId == item.Id).ToList();
            item.RelationsFormatted = string.Join(";",
                rel.OrderBy(x => x.ParentId == item.Id ? x.RelationName : x.InverseRelationName).Select(x =>
                    (x.ParentId == item.Id
                        ? x.ChildId
                        : x.ParentId) + "," +
                    (x.ParentId == item.Id ? x.RelationName : x.InverseRelationName) + "->" +
                    (x.ParentId == item.Id
                        ? x.ChildName
                        : x.ParentName)));

            //predictable structured relations 
            if (item.Relations == null)
            {
                // Relations may arrive unset from the DTO constructor; it must exist before
                // entries are added per relation type.
                item.Relations = new();
            }

            // Builds one entry per relation type present among this row's relations, in the same
            // format as RelationsFormatted but limited to that type.
            foreach (var id in relationTypeIds)
            {
                var relsFromType = rel.Where(x => x.RelationId == id).ToList();

                if (relsFromType.Any())
                {
                    var value = string.Join(";",
                        relsFromType.OrderBy(x => x.ParentId == item.Id ? x.RelationName : x.InverseRelationName).Select(
                            x =>
                                (x.ParentId == item.Id
                                    ? x.ChildId
                                    : x.ParentId) + "," +
                                (x.ParentId == item.Id ? x.RelationName : x.InverseRelationName) + "->" +
                                (x.ParentId == item.Id
                                    ? x.ChildName
                                    : x.ParentName)));

                    // The key is the relation type id with hyphens replaced by underscores, which
                    // gives a stable column name per type. The ids are distinct, so each key is
                    // added at most once per row.
                    item.Relations.Add(id.ToString().Replace("-", "_"), value);
                }
            }
        }

        return paginatedList;
    }


    /// <summary>
    /// Historical list read straight from configuration items. It filters, sorts and pages the
    /// items, and then builds a DTO per item with a display value and a Values dictionary drawn
    /// from the type's special, facet and filtered attributes.
    /// </summary>
    private async Task<PaginatedList<ConfigurationItemForListDto>> LegacyListPaginatedAsync(
        GetConfigurationItemListHistoricalVersionQuery query)
    {
        int module = (int)BusinessModule.CMDB;
        int bo = (int)BusinessObject.Description;

        // For this query type the overload returns an empty list, so the id filter below is
        // skipped.
        var ownedReporterAccessPermissionConfigurationItemIds =
            await GetAllowedAccessConfigurationItemIdsForPerson(query);

        // The parse result is ignored; a keyword that is a GUID also matches an item by its Guid
        // alongside the name substring match.
        Guid.TryParse(query.SearchKeyword, out var searchKeywordGuid);

        // The id filter applies only when the list is non-empty. The type filter applies only
        // without Cql. The search is a case-insensitive substring match on Name, and the user's
        // OU, module, business object and view code scope the result last.
        var entitiesQuery = DataContext.ConfigurationItemEF
            .WhereIf(ownedReporterAccessPermissionConfigurationItemIds.Any(),
                x => ownedReporterAccessPermissionConfigurationItemIds.Contains(x.Id))
            .WhereIf(string.IsNullOrWhiteSpace(query.Cql) && query.CIType.HasValue, x => x.Type.Id == query.CIType)
            .WhereIf(!string.IsNullOrWhiteSpace(query.SearchKeyword),
                x => x.Name.ToLower().Contains(query.SearchKeyword.ToLower()) || x.Guid == searchKeywordGuid)
            .CurrentUserAllowedEntities(query.UserOus, module, bo, query.ViewCode);

        // Keeps items for which having a related child of one of the named types (compared in
        // lower case) equals the relation-exists flag. A null flag counts as true; false keeps
        // only items without such a relation.
        if (query.RelatedCTypeName != null && query.RelatedCTypeName.Any())
        {
            var relatedTypeNames = query.RelatedCTypeName.Select(n => n?.ToLower()).ToList();
            entitiesQuery = entitiesQuery.Where(ci => ci.RelatedConfigurationItems.Any(rci =>
                rci.ChildNodes.Any(childCi => relatedTypeNames.Contains(childCi.ChildNode.Type.Name.ToLower()))) ==
                (query.RelatedCTypeNameRelationExists ?? true));
        }

        if (query.ApplyActiveFilter == true)
        {
            entitiesQuery = entitiesQuery.Where(ci => ci.IsActive == query.IsActive);
        }

        // Only the DisplayName sort expression is applied as an explicit ordering here; the sort
        // array is also passed to the paging call.
        if (query.SortExpression == "DisplayName")
        {
            entitiesQuery = entitiesQuery.OrderByProperty(query.SortExpression);
        }

        var configurationItems = await entitiesQuery.ToPaginatedListAsync(query.SortExpressionsArray, query.PageSize,
            query.PageNumber);

        List<ConfigurationItemForListDto> configurationItemsDto = new();

        foreach (var ci in configurationItems.Items)
        {
            var displayValue = ci.Name;
            // Without a Name, the display value is built from every attribute with any value, each
            // as "HumanName value". The value is taken as string first, then boolean, then
            // integer, then date time; for example, "Serial X1 Active True".
            if (string.IsNullOrWhiteSpace(displayValue))
            {
                displayValue = String.Join(" ",
                    ci.DisplayValue
                        .Where(x => (!String.IsNullOrWhiteSpace(x.StringValue) || (x.BooleanValue != null) ||
                                     (x.DateTimeValue != null) || (x.IntegerValue != null)))
                        .Select(x =>
                            $"{x.ConfigurationItemTypeAttributeHumanName} {(x.StringValue != null ? x.StringValue :
                                (x.BooleanValue != null ? x.BooleanValue :
                                    (x.IntegerValue != null ? x.IntegerValue : x.DateTimeValue)))}")
                );
            }

            // The DTO's Name carries the type name, while the item's own text goes into
            // DisplayValue.
            var ciDto = new ConfigurationItemForListDto()
            {
                Id = ci.Id,
                Guid = ci.Guid,
                ConfigurationItemTypeId = ci.Type.Id,
                Name = ci.Type.Name,
                DisplayValue = displayValue
            };

            // The type's archiving, start date, end date and MaD attribute names, with blank ones
            // removed, are always included in Values.
            var data = new List<string?>();
            data.AddRange([ci.Type.ArchivingAttributeName, ci.Type.StartDateAttributeName,
                ci.Type.EndDateAttributeName, ci.Type.MaDAttributeName]);
            data = data.Where(x => !String.IsNullOrWhiteSpace(x)).ToList();

            // Facet ids linked to the type through facet values whose name contains "CI_Facet_".
            var facetsFromCiType = ci.Type.FacetValues.Where(x => x.ConfigurationItemFacetsId != null && (x.Name.Contains("CI_Facet_")))
                .Select(x => x.ConfigurationItemFacetsId).Distinct().ToList();
            var attributeFilterFromCiType = ci.Type.ConfigurationItemTypeAttributeFilter;

            // Keeps attribute values that belong to those facets, relation values, names
            // containing "_Name_", the special attributes above, or the type's attribute filter.
            // They are ordered with modified values first and keyed by human name. Human names
            // must be unique among the kept values, because ToDictionary throws on a duplicate
            // key.
            var ciValues = ci.DisplayValue.Where(x =>
                (x.ConfigurationItemFacetsId != null && facetsFromCiType.Contains(x.ConfigurationItemFacetsId)) ||
                x.ConfigurationItemTypeAttributeName.Contains("CI_RelationValue") ||
                x.ConfigurationItemTypeAttributeName.Contains("_Name_")
                || data.Contains(x.ConfigurationItemTypeAttributeName)
                || (attributeFilterFromCiType != null &&
                    attributeFilterFromCiType.Contains(x.ConfigurationItemTypeAttributeName))).OrderByDescending(x => x.IsModified)
                .ToHashSet()?
                .ToDictionary(
                    p => p.ConfigurationItemTypeAttributeHumanName,
                    p => p.GetValueToString()
                );

            // A "Name" entry holding the item's Name is added only when no key contains "name" in
            // any letter case.
            if (ciValues != null && !ciValues.Any(x => x.Key.ToLower().Contains("name")))
            {
                ciValues.Add("Name", ci.Name);
            }

            ciDto.Values = ciValues;
            configurationItemsDto.Add(ciDto);
        }

        // Rebuilds the page around the DTOs while keeping the count, page number and page total of
        // the item query.
        PaginatedList<ConfigurationItemForListDto>
            configurationItemListDto = new PaginatedList<ConfigurationItemForListDto>(configurationItemsDto,
                configurationItems.Count, configurationItems.PageNumber, configurationItems.TotalPages);

        return configurationItemListDto;
    }

    /// <summary>
    /// Public historical list. It uses the legacy path when the separate relation table setting is
    /// off or the view is the history data recovery view. Otherwise it pages parent and child pairs
    /// of relations whose parent node has the historical class name and emits two DTOs per pair,
    /// one for the parent and one for the child as its status.
    /// </summary>
    public async Task<PaginatedList<ConfigurationItemForListDto>> ListPaginatedAsync(
        GetConfigurationItemListHistoricalVersionQuery query)
    {
        if (BusinessConstants.UnNewSeparateRELATIONTABLE == false ||
            query.ViewCode == ViewConstants.CIHISTDATARECOVERYVIEW)
        {
            return await LegacyListPaginatedAsync(query);
        }

        int module = (int)BusinessModule.CMDB;
        int bo = (int)BusinessObject.Description;

        // Computed with the historical overload, which yields an empty list.
        var ownedReporterAccessPermissionConfigurationItemIds =
            await GetAllowedAccessConfigurationItemIdsForPerson(query);

        // Restricts to relations whose parent node has the historical class name and asks for both
        // ends with their attribute values.
        var relations = DataContext.ConfigurationItemHierarchyRelationEF
            .Where(x => x.ParentNode.ClassName == BusinessConstants.HISTORICALDRCLASSNAME)
            .Include(x => x.Parent)
            .Include(x => x.Child)
            .ThenInclude(x => x.DisplayValue)
            .Include(x => x.Parent)
            .ThenInclude(x => x.DisplayValue);

        var queryEntities = relations.Select(h => new
        {
            Parent = h.Parent,
            Child = h.Child
        });

        // Each pair row carries the parent's identity, type and values plus the child's id, name,
        // type and values under the Status names. The search filters on the parent's name,
        // case-insensitively.
        var entitiesQuery = queryEntities.Select(x => new
        {
            Id = x.Parent.Id,
            Guid = x.Parent.Guid,
            Name = x.Parent.Name,
            Type = x.Parent.Type,
            TypeId = x.Parent.Type.Id,
            TypeName = x.Parent.Type.Name,
            DisplayValue = x.Parent.DisplayValue,
            Status = x.Child.Id,
            StatusName = x.Child.Name,
            StatusId = x.Child.Type.Id,
            StatusType = x.Child.Type,
            StatusValues = x.Child.DisplayValue
        })
            .WhereIf(!string.IsNullOrWhiteSpace(query.SearchKeyword),
                    x => x.Name.ToLower().Contains(query.SearchKeyword.ToLower())
                );

        if (query.SortExpression == "DisplayName")
        {
            entitiesQuery = entitiesQuery.OrderByProperty(query.SortExpression);
        }

        var configurationItems = await entitiesQuery.ToPaginatedListAsync(query.SortExpressionsArray, query.PageSize,
            query.PageNumber);

        List<ConfigurationItemForListDto> configurationItemsDto = new();

        // Distinct compares the anonymous rows by value, so repeated identical pairs on a page
        // produce their DTOs only once.
        foreach (var ci in configurationItems.Items.Distinct().ToList())
        {
            var displayValue = ci.Name;
            // Same fallback as the legacy path: the display value is built from every attribute
            // that has a value, taken in string, boolean, integer, date time order.
            if (string.IsNullOrWhiteSpace(displayValue))
            {
                var list = ci.DisplayValue
                        .Where(x => (!String.IsNullOrWhiteSpace(x.StringValue) || (x.BooleanValue != null) ||
                                     (x.DateTimeValue != null) || (x.IntegerValue != null))).ToList();

                var list2 = list
                            ?.Select(x =>
                                $"{x.ConfigurationItemTypeAttributeHumanName} {(x.StringValue != null ? x.StringValue :
                                    (x.BooleanValue != null ? x.BooleanValue :
                                        (x.IntegerValue != null ? x.IntegerValue : x.DateTimeValue)))}")
                ?? new List<string>();

                displayValue = String.Join(" ", list2);
            }

            var ciDto = new ConfigurationItemForListDto()
            {
                Id = ci.Id,
                Guid = ci.Guid,
                ConfigurationItemTypeId = ci.Type.Id,
                Name = ci.TypeName,
                DisplayValue = displayValue
            };

            var data = new List<string?>();
            data.AddRange(new[] { ci.Type.ArchivingAttributeName, ci.Type.StartDateAttributeName,
                ci.Type.EndDateAttributeName, ci.Type.MaDAttributeName });
            data = data.Where(x => !String.IsNullOrWhiteSpace(x)).ToList();

            // Null collections become empty ones, so a missing value list, facet list or attribute
            // filter yields fewer Values instead of an exception.
            var displayValueNotNull = ci.DisplayValue != null ? ci.DisplayValue : new List<ConfigurationItemTypeAttributeValueEF>();

            var facetsFromCiType = (ci.Type.FacetValues != null ? ci.Type.FacetValues
                .Where(x => x.ConfigurationItemFacetsId != null && (x.Name.Contains("CI_Facet_")))
                .Select(x => x.ConfigurationItemFacetsId).Distinct().ToList() : new List<Guid?>());
            var attributeFilterFromCiType = ci.Type.ConfigurationItemTypeAttributeFilter ?? new List<string?>();

            // Same selection and human-name keying as the legacy path, so duplicate human names
            // among the kept values would throw here too.
            var ciValues = displayValueNotNull.Where(x =>
                (x.ConfigurationItemFacetsId != null && facetsFromCiType.Contains(x.ConfigurationItemFacetsId)) ||
                 x.ConfigurationItemTypeAttributeName.Contains("CI_RelationValue") ||
                 x.ConfigurationItemTypeAttributeName.Contains("_Name_")
                 || data.Contains(x.ConfigurationItemTypeAttributeName)
                 || attributeFilterFromCiType.Contains(x.ConfigurationItemTypeAttributeName)).OrderByDescending(x => x.IsModified)
                .ToHashSet()?
                .ToDictionary(
                    p => p.ConfigurationItemTypeAttributeHumanName,
                    p => p.GetValueToString()
                );

            if (ciValues != null && !ciValues.Any(x => x.Key.ToLower().Contains("name")))
            {
                ciValues.Add("Name", ci.Name);
            }

            ciDto.Values = ciValues;

            // Second DTO for the relation's child. It takes the child's id, type and name, and its
            // Values are selected by the child type's rules in the same way.
            var itemStatus = new ConfigurationItemForListDto()
            {
                Id = ci.Status,
                Guid = ci.Guid,
                ConfigurationItemTypeId = ci.StatusId,
                Name = ci.StatusType.Name,
                DisplayValue = ci.StatusName
            };

            var dataStatus = new List<string?>();
            dataStatus.AddRange(new[] { ci.StatusType.ArchivingAttributeName, ci.StatusType.StartDateAttributeName,
                ci.StatusType.EndDateAttributeName, ci.StatusType.MaDAttributeName });
            dataStatus = dataStatus.Where(x => !String.IsNullOrWhiteSpace(x)).ToList();

            var displayValueStatusNotNull = ci.StatusValues != null ?
                ci.StatusValues : new List<ConfigurationItemTypeAttributeValueEF>();

            var facetsFromCiTypeStatus = (ci.StatusType.FacetValues != null ? ci.StatusType.FacetValues
                .Where(x => x.ConfigurationItemFacetsId != null && (x.Name.Contains("CI_Facet_")))
                .Select(x => x.ConfigurationItemFacetsId).Distinct().ToList() : new List<Guid?>());
            var attributeFilterFromCiTypeStatus = ci.StatusType.ConfigurationItemTypeAttributeFilter ?? new List<string?>();

            var ciValuesStatus = displayValueStatusNotNull.Where(x =>
                (x.ConfigurationItemFacetsId != null && facetsFromCiTypeStatus.Contains(x.ConfigurationItemFacetsId)) ||
                 x.ConfigurationItemTypeAttributeName.Contains("CI_RelationValue") ||
                 x.ConfigurationItemTypeAttributeName.Contains("_Name_")
                 || dataStatus.Contains(x.ConfigurationItemTypeAttributeName)
                 || attributeFilterFromCiTypeStatus.Contains(x.ConfigurationItemTypeAttributeName)).OrderByDescending(x => x.IsModified)
                .ToHashSet()?
                .ToDictionary(
                    p => p.ConfigurationItemTypeAttributeHumanName,
                    p => p.GetValueToString()
                );

            if (ciValuesStatus != null && !ciValuesStatus.Any(x => x.Key.ToLower().Contains("name")))
            {
                ciValuesStatus.Add("Name", ci.StatusName);
            }

            itemStatus.Values = ciValuesStatus;

            // The parent DTO is added before its status DTO, so the list holds adjacent pairs and
            // is twice as long as the page. Count and page data still describe the pair query.
            configurationItemsDto.Add(ciDto);
            configurationItemsDto.Add(itemStatus);

        }

        PaginatedList<ConfigurationItemForListDto>
            configurationItemListDto = new PaginatedList<ConfigurationItemForListDto>(configurationItemsDto,
                configurationItems.Count, configurationItems.PageNumber, configurationItems.TotalPages);

        return configurationItemListDto;
    }

    /// <summary>
    /// Returns the ids of configuration items the current user's person item may reach through
    /// reporter-specific protection that is unexpired on UtcToday; a null expiry never expires.
    /// </summary>
    private async Task<List<System.Guid>> GetAllowedAccessConfigurationItemIdsForPerson(
        GetConfigurationItemForListDataQuery dataQuery)
    {
        //-- filter by person
        var userId = dataQuery.CurrentUserId;

        // Finds the first configuration item of the person type that ForPerson links to the user
        // id.
        var personCI = await DataContext.ConfigurationItemEF
            .Where(x => x.Type.Name == ConfigurationItemTypeConstants.PERSON)
            .ForPerson(userId)
            .FirstOrDefaultAsync();

        // Falls back to Guid.Empty when no person item is found.
        Guid personId = Guid.Empty;
        if (personCI != null)
        {
            personId = personCI.Id;
        }

        var ownedReporterAccessPermissionConfigurationItemIds = await DataContext.ConfigurationItemProtectionEF
            .Where(
                p =>
                    p.AllowedEntityId == personId && (p.ExpiryDate == null || p.ExpiryDate >= dataQuery.UtcToday)
                                                  && p.TypedRight ==
                                                  BusinessRightsType.ReporterSpecificAccess
            )
            .Select(p => p.ConfigurationItemId)
            .ToListAsync();

        return ownedReporterAccessPermissionConfigurationItemIds;
    }


    /// <summary>
    /// This overload returns an empty list without querying.
    /// </summary>
    private async Task<List<System.Guid>> GetAllowedAccessConfigurationItemIdsForPerson(
        GetConfigurationItemListHistoricalVersionQuery query)
    {
        return new List<System.Guid>();
    }

    /// <summary>
    /// Pages the relations that touch one configuration item, in either direction, and then
    /// decorates them. Every row gets the item's type and a display text with its dates appended.
    /// Rows whose child has the fixed type id get a status icon and vendor logo, and each row gets
    /// its attribute values.
    /// </summary>
    public async Task<PaginatedList<RelatedConfigurationItemDto>> ListRelatedOfTypeAsync(
        GetRelatedConfigurationItemForListDataQuery _dataQuery)
    {
        var ownedReporterAccessPermissionConfigurationItemIds =
            await GetAllowedAccessConfigurationItemIdsForPerson(_dataQuery);

        // With IsFilter set, a relation where the item is parent matches on its relation type id,
        // and one where it is child matches on the type's inverse id. The text search is applied
        // last.
        var query = DataContext.ConfigurationItemHierarchyRelationEF
            .Where(_dataQuery.RelatedBuilder)
            .NotArchived(_dataQuery.UtcToday, _dataQuery.IsArchived)
            .Where(x => x.ChildNodeId == _dataQuery.CiParentId || x.ParentNodeId == _dataQuery.CiParentId)
            .WhereIf(_dataQuery.IsFilter,
                     x => (x.ParentNodeId == _dataQuery.CiParentId && _dataQuery.RelationTypeId.Contains(x.RelationType.Id))
                     || (x.ChildNodeId == _dataQuery.CiParentId && _dataQuery.RelationTypeId.Contains(x.RelationType.InverseConfigurationItemRelationTypeId.Value)))
            .WhereIf_TextSearch(_dataQuery.SearchKeyword);

        // The item itself is read untracked with its type and attribute values; it is used only to
        // label the rows below.
        var parent = await DataContext.ConfigurationItemEF.Where(x => x.Id == _dataQuery.CiParentId)
                            .Include(x => x.Type)
                            .Include(x => x.DisplayValue)
                            .AsNoTracking()
                            .FirstOrDefaultAsync();


        // Grid sort members are mapped to entity paths: display values sort by node Name,
        // IsAssociated by IsMaster, and the Guid columns by the nodes' or relation type's Guid.
        var filteredList = DataFilterBuilder.For<ConfigurationItemHierarchyRelationEF>()
            .WithSort(descriptor => descriptor.Member == "ParentConfigurationItemDisplayValue",
                descriptor => csd => csd.ParentNode.Name)
            .WithSort(descriptor => descriptor.Member == "ChildConfigurationItemDisplayValue",
                descriptor => csd => csd.ChildNode.Name)
            .WithSort(descriptor => descriptor.Member == "RelationType",
                descriptor => csd => csd.RelationType.Name)
            .WithSort(descriptor => descriptor.Member == "IsAssociated",
                descriptor => csd => csd.IsMaster)
            .WithSort(descriptor => descriptor.Member == "ParentConfigurationItemGuid",
                descriptor => csd => csd.ParentNode.Guid)
            .WithSort(descriptor => descriptor.Member == "ChildConfigurationItemGuid",
                descriptor => csd => csd.ChildNode.Guid)
            .WithSort(descriptor => descriptor.Member == "RelationTypeId",
                descriptor => csd => csd.RelationType.Guid)
            .BuildPaginated(query, _dataQuery.DataQuery);

        var paginatedRelations = await filteredList
            .Select(x => new RelatedConfigurationItemDto(x))
            .ToPaginatedListAsync();

        // Every row gets the item's type id and a display text made of its Name plus each date
        // attribute.
        if (parent != null)
        {
            foreach (var item in paginatedRelations.Items)
            {
                item.ParentConfigurationItemTypeId = parent.Type.Id;
                item.ParentConfigurationItemDisplayValue = parent.Name;

                if (parent.DisplayValue != null)
                {
                    foreach (var val in parent.DisplayValue)
                    {
                        if (val.DateTimeValue != null)
                        {
                            // The day, month and year are written unpadded and joined with
                            // slashes, so day 5 of month 3 appends " 5/3/" followed by the year.
                            item.ParentConfigurationItemDisplayValue += $" {val.DateTimeValue.Value.Day}/{val.DateTimeValue.Value.Month}/{val.DateTimeValue.Value.Year}";
                        }
                    }
                }
            }
        }

        // Ids of child items whose type id equals the fixed GUID literal; only these get status
        // icons.
        var assetIds = paginatedRelations.Items.Where(x => x.ChildConfigurationItemTypeId == Guid.Parse("0119b3e8-a12b-09b7-aba8-599e60400000"))
            .Select(x => x.ChildConfigurationItemId).ToList();

        // Loads those items untracked with asset, asset status and its NSState for the icon
        // mapping.
        var connectedConfigurationItems = await DataContext.ConfigurationItemEF
            .Where(x => assetIds.Contains(x.Id))
            .Include(x => x.Asset)
            .ThenInclude(x => x.AssetStatus)
            .ThenInclude(x => x.NSState)
            .AsNoTracking().ToListAsync();

        foreach (var item in connectedConfigurationItems)
        {
            // Only the first row with this child id is decorated.
            var relatedItem = paginatedRelations.Items.FirstOrDefault(x => x.ChildConfigurationItemId == item.Id);

            if (relatedItem != null)
            {
                if (item.Asset.AssetStatus != null)
                {
                    // NSState's mapped value chooses a Font Awesome class for maintenance, in
                    // service and out of service. Any other value leaves the icon unchanged.
                    switch ((CiAssetStatus)item.Asset.AssetStatus.NSState.EnumMappedValue)
                    {
                        case CiAssetStatus.InMaintenance:
                            relatedItem.ChildConfigurationItemServiceIcon = "fa-solid fa-wrench";
                            break;

                        case CiAssetStatus.InService:
                            relatedItem.ChildConfigurationItemServiceIcon = "fa-solid fa-play";
                            break;

                        case CiAssetStatus.OutOfService:
                            relatedItem.ChildConfigurationItemServiceIcon = "fa-solid fa-power-off";
                            break;

                        default:
                            break;
                    }

                    if (item.Asset.AssetStatus.Vendor != null)
                    {
                        // The vendor's small logo is appended after a "##" separator, so the
                        // string holds the icon and the logo.
                        relatedItem.ChildConfigurationItemServiceIcon += "##" + item.Asset.AssetStatus.Vendor.LogoSmallImage;
                    }
                }
            }
        }

        // Same grouping and comma join as the grid list, keyed by the DTO ids of this page.
        var attributeValuesAggregated = await DataContext.ConfigurationItemTypeAttributeValueEF
            .Where(x => paginatedRelations.Items.Select(y => y.Id).Contains(x.ParentId))
            .GroupBy(x => new { x.ParentId, x.AttributeName })
            .Select(x => new
                { x.Key.ParentId, ValueName = x.Key.AttributeName, Value = String.Join(",", x.Select(y => y.Value)) })
            .ToListAsync();


        var entites = paginatedRelations.Items.ToList();

        paginatedRelations.Items = entites.ToList();

        // Attaches each row's aggregated attribute values, keyed by attribute name.
        foreach (var item in paginatedRelations.Items)
        {
            item.Values = attributeValuesAggregated
                .Where(x => x.ParentId == item.Id)
                .ToDictionary(k => k.ValueName, v => v.Value);
        }

        return paginatedRelations;
    }
}
