/*
 * Builds the asset list and lookup queries for the asset repository. Most list methods start from
 * GetEntityRepository() and narrow that IQueryable in steps: access-level specifications,
 * exclusions and optional fields of the data query. Grid and horizon handling is then registered
 * on a DataFilterBuilder, and the result is paged through ApplyDataQuery or the base GetAllAsync.
 * The issue and document lists start instead from relation tables and project to the related
 * asset. The remaining members fetch assets by id, collect distinct CPU models and bulk-mark the
 * assets of a license inventory as removed.
 */
using AutoMapper;
using Kendo.Mvc;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Specifications.Assets;
using Pelbefen.Shared.AssetManagement;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Specifications;
using Pelbefen.Web.DTO.CMDB.Asset;
using Pelbefen.Web.DTO.CMDB.Asset.Queries;

namespace Pelbefen.DataAccess.Core.Repositories;

public partial class AssetDAORepository : CRUDDAORepository<Asset, AssetEF>
{
    /// <summary>
    /// Returns only Id and DisplayValue per asset, with a total count. A null access-level list, or
    /// one whose entries are all empty, adds no access filter at all.
    /// </summary>
    public async Task<DataAccessResult<AssetListDto>>
        GetAllForListAsync(DataQuery dataQuery, Guid userId, List<AssetDataAccessLevel>? accessLevels)
    {
        IQueryable<AssetEF> query = GetEntityRepository();

        // Comparing with true turns a null list into false, so a missing list skips the block
        // rather than throwing.
        if (accessLevels?.Any(x => !x.IsEmpty()) == true)
        {
            AssetAccessibleSpecification assetFilter = new(accessLevels);
            // The manager-subordinate dictionary is loaded only when some level has a non-empty
            // subordinate level. Its keys come from the distinct user ids of the levels, so
            // duplicate levels for one user cause a single lookup.
            if (accessLevels.Any(x => x.SubordinateAccessLevel?.IsEmpty() == false))
            {
                List<Guid> userIds = accessLevels
                    .DistinctBy(x => x.UserId)
                    .Select(x => x.UserId)
                    .ToList();

                assetFilter.ManagerSubordinates = await new OrganizationPersonDAORepository(_context, mapper)
                    .GetAllManagerSubordinateDictionary(userIds);
            }

            query = query.Where(assetFilter.ToExpression());
        }

        // Liquidated and archived assets are both dropped from this list before any caller filters
        // apply.
        query = query.Where(x => !x.LiquidatedById.HasValue);
        query = query.Where(x => !x.ArchivingById.HasValue);

        // This is a direct cast, so passing a DataQuery of any other type throws
        // InvalidCastException here.
        GetAssetForListDataQuery _dataQuery = (GetAssetForListDataQuery)dataQuery;

        if (_dataQuery.PersonId.HasValue)
        {
            query = query.Where(x => x.UsedById == _dataQuery.PersonId || x.ManagedById == _dataQuery.PersonId);
        }

        if (_dataQuery.HierarchyAssetTypeId.HasValue)
        {
            query = query.Where(x => _dataQuery.AssetTypeIds.Contains(x.AssetTypeId));
        }

        if (_dataQuery.AgentId.HasValue)
        {
            query = query.Where(x => x.AgentId == _dataQuery.AgentId);
        }

        if (_dataQuery.OnlyInWarehouse)
        {
            query = query.Where(x => x.WarehouseId.HasValue);
        }

        if (_dataQuery.Assigned.HasValue)
        {
            query = query.Where(x => x.Assigned == _dataQuery.Assigned);
        }

        // Only Agentable == true narrows the list, to workstation and mobile device asset types;
        // false leaves the query unchanged.
        if (_dataQuery.Agentable.HasValue)
        {
            if (_dataQuery.Agentable.Value)
            {
                query = query.Where(x =>
                    x.AssetType.SystemTypeCode.HasValue &&
                    (
                        x.AssetType.SystemTypeCode == SystemAssetCITypeCode.Workstation ||
                        x.AssetType.SystemTypeCode == SystemAssetCITypeCode.MobileDevice
                    )
                );
            }
        }

        if (_dataQuery.CIId.HasValue)
        {
            query = query.Where(x => _dataQuery.CIId == x.Id);
        }

        // A non-null but empty AssetIds list matches no asset, so the result is empty.
        if (_dataQuery.AssetIds != null)
        {
            query = query.Where(x => _dataQuery.AssetIds.Contains(x.Id));
        }

        if (_dataQuery.IsRemoteConectionPossible.HasValue)
        {
            query = query.Where(x => x.AssetType.IsRemoteConnectionPossible == _dataQuery.IsRemoteConectionPossible.Value);
        }

        // Both providers map the grid member DisplayName onto the DisplayValue column. The filter
        // upper-cases both sides, so a request value "lap" matches "Laptop". Every other member
        // returns null from these providers.
        DataFilterBuilder<AssetEF> filters = new DataFilterBuilder<AssetEF>()
            .AddFilterProvider(descriptor =>
            {
                if (descriptor.Member == "DisplayName")
                {
                    return asset =>
                        asset.DisplayValue.ToUpper().Contains(descriptor.ConvertedValue.ToString().ToUpper());
                }

                return null;
            })
            .AddSortProvider(descriptor =>
            {
                if (descriptor.Member == "DisplayName")
                {
                    return x => x.DisplayValue;
                }

                return null;
            });
        // The horizon filter for the user is registered on the same builder, so it is in place
        // when BuildAndApply runs against the request.
        this.ApplyHorizonFilter(filters, userId, dataQuery.DataSourceRequest);

        filters.AddHorizonAttribiutesFilterHandlers()
            .BuildAndApply(dataQuery.DataSourceRequest);

        // The base ordering by Name is set before the query is paged.
        query = query.OrderBy(x => x.Name);

        // Only the paged query is projected and loaded. The total count below runs on the unpaged
        // query with the request's sorts, filters and includes, so it counts every matching row,
        // not just the page.
        var pagedQuery = query.ApplyDataQuery(dataQuery);
        var resultList = await pagedQuery.Select(x => new AssetListDto
        {
            Id = x.Id,
            DisplayValue = x.DisplayValue,
        }).ToListAsync();

        DataAccessResult<AssetListDto> _result = new(resultList);
        _result.SetTotalCount(
            await query
                .ApplySorts(dataQuery.DataSourceRequest?.Sorts)
                .ApplyFilter(dataQuery.DataSourceRequest?.Filters)
                .ApplyIncludes(dataQuery.With)
                .CountAsync());
        return _result;
    }

    /// <summary>
    /// Hands the full entity set to the base GetAllAsync without the asset-specific, access-level
    /// or horizon filtering of the other list methods.
    /// </summary>
    public async Task<DataAccessResult<Asset>> GetAllAsyncBase(DataQuery dataQuery)
    {
        IQueryable<AssetEF> query = GetEntityRepository();
        query.AsNoTracking();

        return await base.GetAllAsync(query, dataQuery);
    }

    /// <summary>
    /// Entry point over the whole entity set; the overload below does all the filtering.
    /// </summary>
    public async Task<DataAccessResult<Asset>> GetAllAsync(DataQuery dataQuery, Guid? userId)
    {
        IQueryable<AssetEF> query = GetEntityRepository();
        return await GetAllAsync(query, dataQuery, userId);
    }

    /// <summary>
    /// Returns a list of assets that match the data query.
    ///
    /// <para>
    /// This function is the main function for getting assets from the database. It provides the following
    /// functionalities:
    /// </para>
    /// <list type="bullet">
    /// <item>
    /// <description>
    /// Applies filters specified in the data query.
    /// </description>
    /// </item>
    /// <item>
    /// <description>
    /// Applies horizon related filtering based on the userId.
    /// </description>
    /// </item>
    /// <item>
    /// <description>
    /// Handles Kendo Grid requests.
    /// </description>
    /// </item>
    /// </list>
    /// </summary>
    public async Task<DataAccessResult<Asset>> GetAllAsync(IQueryable<AssetEF> query, DataQuery dataQuery,
        Guid? userId)
    {
        // All attribute definitions are loaded on every call. They are passed to the filter and
        // sort handlers below.
        var definitions = await _context.AttributeDefinition.ToListAsync();

        // These fields apply only when the query is a GetAssetListQuery; any other DataQuery goes
        // straight to the generic custom filters.
        if (dataQuery is GetAssetListQuery _dataQuery)
        {
            if (_dataQuery.CiTypeId.HasValue)
            {
                query = query.Where(x => x.AssetTypeId == _dataQuery.CiTypeId);
            }

            if (_dataQuery.AssetTypeIds != null)
            {
                query = query.Where(x => _dataQuery.AssetTypeIds.Contains(x.AssetTypeId));
            }

            if (_dataQuery.AssignedToIssueId.HasValue)
            {
                query = query
                    .Where(x => x.IssueRelation.Any(y => y.IssueId == _dataQuery.AssignedToIssueId));
            }

            if (_dataQuery.AssetIds != null)
            {
                query = query.Where(x => _dataQuery.AssetIds.Contains(x.Id));
            }

            if (_dataQuery.WarehouseInventoryLocationId.HasValue)
            {
                query = query.Where(x => x.WarehouseInventoryLocationId == _dataQuery.WarehouseInventoryLocationId);
            }

            if (_dataQuery.WarehouseId.HasValue)
            {
                query = query.Where(x => x.WarehouseId == _dataQuery.WarehouseId);
            }

            // Take is applied before the custom filters and the grid request. Later Where clauses
            // therefore filter only the first Top rows rather than picking Top rows from the
            // filtered set.
            if (_dataQuery.Top.HasValue)
            {
                query = query.Take(_dataQuery.Top.Value);
            }
        }

        // Filters carried by the data query itself are applied here, with null as the third
        // argument.
        query = ApplyCustomFilters(query, dataQuery.GetDataFilters(), null);

        var visitor = new DataFilterBuilder<AssetEF>()
            .AddHorizonAttribiutesFilterHandlers();

        this.ApplyDataSourceRequestFilter(visitor, definitions);
        this.ApplyDataSourceRequestSort(visitor, definitions);

        this.ApplyHorizonFilter(visitor, userId, dataQuery.DataSourceRequest);

        // Includes from the query's With list are attached before the base call materializes the
        // entities.
        query = ApplyWith(query, dataQuery);

        // The handlers are built against the DataSourceRequest only after the filter, sort and
        // horizon handlers are all registered.
        visitor.BuildAndApply(dataQuery.DataSourceRequest);

        return await base.GetAllAsync(query, dataQuery);
    }

    /// <summary>
    /// Only relation rows that point at an asset which is not liquidated are kept. Unlike the grid
    /// list, archived assets are not excluded. A fresh DataQuery means no caller paging, sorting or
    /// includes apply.
    /// </summary>
    public async Task<DataAccessResult<Asset>> GetAllAssociatedWithIssue(Guid issueId)
    {
        var query = _context.IssueRelation.Where(x => x.IssueId == issueId &&
                                                      x.AssetId.HasValue &&
                                                      !x.Asset.LiquidatedById.HasValue)
            .Select(x => x.Asset);


        return await base.GetAllAsync(query, new DataQuery());
    }

    /// <summary>
    /// Same shape as the issue lookup, read from asset-document relations. It keeps non-liquidated
    /// assets only and applies no paging.
    /// </summary>
    public async Task<DataAccessResult<Asset>> GetAllRelatedWithDocument(Guid documentId)
    {
        var query = _context.AssetRelation.Where(x => x.DocumentId == documentId &&
                                                      x.AssetId.HasValue &&
                                                      !x.Asset.LiquidatedById.HasValue)
            .Select(x => x.Asset);


        return await base.GetAllAsync(query, new DataQuery());
    }


    /// <summary>
    /// userId.Value throws InvalidOperationException when userId is null. The inventory, serial and
    /// location filters are added after ApplyDataQuery, so they narrow the rows that ApplyDataQuery
    /// returns.
    /// </summary>
    public async Task<DataAccessResult<AssetMobileDto>> GetAssetMobileList(Guid? userId, List<AssetDataAccessLevel>? accessLevels, GetAssetMobileListQuery dataQuery)
    {
        IQueryable<AssetEF> query = await CreateBaseQueryForGetAll(dataQuery, userId.Value, accessLevels);
        IQueryable<AssetEF> dataQueryApplied = query.ApplyDataQuery(dataQuery);

        if (!string.IsNullOrEmpty(dataQuery.InventoryNo))
        {
            // The match is case-insensitive and exact, not a substring search.
            dataQueryApplied = dataQueryApplied.Where(x => x.InventoryNo.ToUpper() == dataQuery.InventoryNo.ToUpper());
        }
        if (!string.IsNullOrEmpty(dataQuery.SerialNo))
        {
            dataQueryApplied = dataQueryApplied.Where(x => x.SerialNo.ToUpper() == dataQuery.SerialNo.ToUpper());
        }
        if (dataQuery.LocationStructureId.HasValue)
        {
            dataQueryApplied = dataQueryApplied.Where(x => x.LocationStructureId == dataQuery.LocationStructureId.Value);
        }

        List<AssetMobileDto> result = await dataQueryApplied.Select(x => new AssetMobileDto
        {
            Id = x.Id,
            Name = x.Name,
            Model = x.Model,
            Vendor = x.Vendor,
            Distributor = x.Distributor,
            SerialNo = x.SerialNo,
            PartNo = x.PartNo,
            InventoryNo = x.InventoryNo,
            PurchaseDate = x.PurchaseDate,
            PurchaseInvoiceNo = x.PurchaseInvoiceNo,
            PurchaseGrossValue = x.PurchaseGrossValue,
            UsedByName = x.UsedById != null ? x.UsedBy.FullName : String.Empty,
            LocationStructureId = x.LocationStructureId,
            OrganizationalStructureName = x.OrganizationalStructureId != null
                ? x.OrganizationalStructure.Name
                : String.Empty,
            AssetTypeId = x.AssetTypeId
        }).ToListAsync();

        
        // With a non-zero page size, the count runs on the base query with the request filters
        // only; the inventory, serial and location filters are not counted. With a zero or missing
        // page size, the loaded rows are counted. Example: no page size and 37 rows gives page 1,
        // page size 37 and total 37.
        int searchedCount = (dataQuery?.DataSourceRequest?.PageSize ?? 0) != 0
            ? await query.ApplyFilter(dataQuery.DataSourceRequest?.Filters).CountAsync()
            : result.Count;
        
        DataAccessResult<AssetMobileDto> data = new(result);
        data.SetPage(dataQuery?.DataSourceRequest?.Page ?? 1);
        data.SetPageSize(dataQuery?.DataSourceRequest?.PageSize ?? searchedCount);
        data.SetTotalCount(searchedCount);
        return data;
    }

    /// <summary>
    /// Returns each distinct CPU model once, skipping null and empty values.
    /// </summary>
    public async Task<DataAccessResult<string>> GetUniqueCpuModelList()
    {
        return new DataAccessResult<string>(await GetEntityRepository()
            .Select(x => x.CpuModel)
            .Where(x => x != null && x != "")
            .Distinct()
            .ToListAsync()
        );
    }


    /// <summary>
    /// Attaches the includes named in the query's With list before the base lookup by id.
    /// </summary>
    public override async Task<DataAccessResult<Asset>> GetAsync(Guid id, DataQuery dataQuery)
    {
        IQueryable<AssetEF> query = GetEntityRepository();
        query = ApplyWith(query, dataQuery);

        return await base.GetAsync(query, id, dataQuery);
    }


    /// <summary>
    /// Projects a fixed set of scalar columns into Asset, so no navigation properties are filled.
    /// Ids with no matching asset are simply absent, and a repeated id still yields one row.
    /// </summary>
    public override async Task<DataAccessResult<Asset>> GetAsync(List<Guid> ids)
    {
        var result = await GetEntityRepository().Where(c => ids.Contains(c.Id)).Select(x => new Asset
        {
            Id = x.Id,
            Name = x.Name,
            DNSName = x.DNSName,
            Description = x.Description,
            AssetTypeId = x.AssetTypeId,
            DomainControllerId = x.DomainControllerId,
            AssetStateId = x.AssetStateId,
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
            OperatingSystem = x.OperatingSystem,
            OperatingSystemVersion = x.OperatingSystemVersion,
            UsedById = x.UsedById,
            ManagedById = x.ManagedById,
            DirectoryServiceObjectId = x.DirectoryServiceObjectId,
            LocationStructureId = x.LocationStructureId,
            AgentId = x.AgentId,
            DirectoryServiceWorkstationId = x.DirectoryServiceWorkstationId,
            NetworkHostId = x.NetworkHostId,
            TeamViewerId = x.TeamViewerId,
            ExternalKey = x.ExternalKey,
            LastReviewDate = x.LastReviewDate,
            NextReviewDate = x.NextReviewDate,
            OrganizationalStructureId = x.OrganizationalStructureId,
            LiquidatedDate = x.LiquidatedDate,
            LiquidatedById = x.LiquidatedById,
            Color = x.Color,
            DralaDexId = x.DralaDexId,
            ReceiptConfirmationById = x.ReceiptConfirmationById,
            ReturnConfirmationById = x.ReturnConfirmationById,
        }).ToListAsync();

        return new DataAccessResult<Asset>(result);
    }
    /// <summary>
    /// Marks removed (by the calling identity) the assets of the licence inventory; returns the
    /// number of assets removed.
    /// </summary>
    public async Task<int> RemoveWithLicenseInventoryAsync(Guid licenseInventoryId, Guid? personId, Guid? identityId)
    {
        // ExecuteUpdateAsync sends one set-based UPDATE without loading or tracking the entities
        // and returns the affected row count. Rows that already have RemovedDate are skipped, so
        // they keep their first removal date. The date is local time from DateTime.Now.
        return await _context.Asset
            .Where(x => x.LicenseInventoryId == licenseInventoryId && x.RemovedDate == null)
            .ExecuteUpdateAsync(upd => upd
                .SetProperty(x => x.RemovedDate, DateTime.Now)
                .SetProperty(x => x.RemovedByUserId, identityId));
    }
}
