using AutoMapper;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Query;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Web.DTO.AgentsInventory.HardwareScans;
using Pelbefen.Web.DTO.CMDB.Asset;
using Pelbefen.Web.DTO.CMDB.Asset.Queries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories;
public partial class AssetDAORepository : CRUDDAORepository<Asset, AssetEF>
{
    #endregion == GetAssetsAsaGridDtoAsync ==


    #region == GetDataListDtoAsync ==
    /// <summary>
    /// Returns every asset, newest first. The query argument is not used.
    /// </summary>
    public async Task<List<AssetGridInlineDto>> GetIncidentAttachmentDataListDtoAsync(GetAssetListQuery _dataQuery)
    {
        var entites = await this.idbContext.Assets.AsNoTracking()
            .OrderByDescending(x => x.CreateDate)
            .Select(x => new AssetGridInlineDto
            {
                Id = x.Id,
                Name = x.Name,
                AssetTag = x.AssetTag,

                AssetTypeId = x.AssetType!.Id,
                AssetType = x.AssetType!.Description,
                AssetTypeName = x.AssetType!.Name,
                OrganizationId = x.OrganizationId,
                OrganizationName = x.OrganizationId != null ? x.Organization!.CompanyName ?? x.Organization!.IdentityId : null,
                OrganizationShortname = x.Organization!.CompanyName,
                SupplierId = x.SupplierId,
                SupplierIdName = x.SupplierId != null ? x.Supplier!.CompanyName ?? x.Supplier!.IdentityId : null,
                SupplierShortname = x.Supplier!.CompanyName,

                CreateDate = x.CreateDate,
                ChangeDate = x.ChangeDate,

                LastEditor = x.LastEditor,
                Active = x.Active ?? false,


                // Advanced
                SerialNumber = x.SerialNumber,
                ReceiptDate = x.ReceiptDate,

                // Extended
                Note = x.Note,

            }).ToListAsync();

        return entites;

    #endregion == Confirmations ==
    }

    #region == GetAssetsAsaGridDtoAsync ==

    public async Task<List<AssetGridInlineDto>> GetAssetsAsaGridDtoAsync(
        Guid userId, GetAssetListQuery _dataQuery, List<Guid> assetIds,
        Guid? usedById, bool? assigned, Guid? licenseInventoryId, string scanSoftwareApplicationName, string scanSoftwareApplicationVersion
    )
    {
        // Each flag is true only when IncludeProperties names that part, ignoring case. A null
        // IncludeProperties disables all of them.
        var withLicense = _dataQuery.IncludeProperties?.Contains(nameof(AssetGridInlineDto.License), StringComparison.OrdinalIgnoreCase) ?? false;
        var withSoftware = _dataQuery.IncludeProperties?.Contains(nameof(AssetGridInlineDto.Software), StringComparison.OrdinalIgnoreCase) ?? false;
        var withWarehouse = _dataQuery.IncludeProperties?.Contains(nameof(AssetGridInlineDto.Warehouse), StringComparison.OrdinalIgnoreCase) ?? false;
        var withInventory = _dataQuery.IncludeProperties?.Contains(nameof(AssetGridInlineDto.Inventory), StringComparison.OrdinalIgnoreCase) ?? false;
        var withAgent = _dataQuery.IncludeProperties?.Contains(nameof(AssetGridInlineDto.Agent), StringComparison.OrdinalIgnoreCase) ?? false;

        bool guarantorsColumnVisibility = false;
        List<string>? agentColumnsVisible = null;
        var dbEntities = GetAsaGridReadOnlyQuery(_dataQuery, null, assetIds, usedById, assigned, licenseInventoryId, scanSoftwareApplicationName, scanSoftwareApplicationVersion);

        // Passed by ref so the call can report whether guarantor and agent columns are visible.
        // Those flags gate the extra queries below.
        this.AttachValuesAssetGridPropToQuery(dbEntities, ref guarantorsColumnVisibility, ref agentColumnsVisible, _dataQuery.VisibleColumns!);
        this.ApplyGridAsaGridDtoFilterProjection(dbEntities);

        // Projection runs first, and the ids of the projected rows drive every follow-up query.
        // Rows the filter removed are never looked up.
        var entites = await mapper.ProjectTo<AssetGridInlineDto>(dbEntities).ToListAsync();

        // Load values from inlcude paths.
        var agetIds = entites.ToList().Select(e => e.Id).ToList();
        var attributeValuesAggregated = await dataAccess.ExecuteStoreQueryAsync(
            $"SELECT * FROM {DataAccess.DtoReadOnly.RvwCMDB.VwAll_Asset_Attributes} WHERE [AssetId] in ('{String.Join("', '", agetIds)}')",
            (q) => q.Select((row) => new { ParentId = (Guid)row["AssetId"], AttributeName = (String)row["SystemName"], Value = (String)row["Value"] })
        );
        // ToDictionary throws if a view returns the same SystemName twice for one asset. Assets
        // with no rows get an empty dictionary rather than null.
        entites.ForEach(x => x.Values = attributeValuesAggregated
            .Where(y => y.ParentId == x.Id)
            .ToDictionary(k => k.AttributeName, v => v.Value));

        if (guarantorsColumnVisibility)
        {
            var attributeGuarantorValuesAggregated = await dataAccess.ExecuteStoreQueryAsync(
                $"SELECT * FROM {DataAccess.DtoReadOnly.RvwCMDB.VwAll_Asset_Guarantor_Attributes} WHERE [AssetId] in ('{String.Join("', '", agetIds)}')",
                (q) => q.Select((row) => new { ParentId = (Guid)row["AssetId"], AttributeName = (String)row["SystemName"], Value = (String)row["Value"] })
            );
            entites.ForEach(x => x.GuarantorValues = attributeGuarantorValuesAggregated
                .Where(y => y.ParentId == x.Id)
                .ToDictionary(k => k.AttributeName, v => v.Value));
        }

        // Count > 0 is false when the list is null, so the agent query runs only when at least one
        // agent column is visible.
        if (agentColumnsVisible?.Count > 0)
        {
            var agentAttributeValuesAggregated = await dataAccess.ExecuteStoreQueryAsync(
                $"SELECT * FROM {DataAccess.DtoReadOnly.RvwAssetManagement.VwAgents_Latest_AgentAttributes_WithAssets} WHERE [AgentId] in ('{String.Join("', '", entites.Where(x => x.AgentId != null).Select(x => x.AgentId).Distinct().ToList())}')",
                (q) => q.Select((row) => new { ParentId = (Guid)row["AgentId"], AttributeName = (String)row["AttributeName"], Value = (String)row["Value"] })
            );
            // Assets with a null AgentId get an empty dictionary, because no row has a null
            // ParentId. x.Agent must be non-null for every row here.
            entites.ForEach(x => x.Agent.Values = agentAttributeValuesAggregated
                .Where(y => y.ParentId == x.AgentId)
                .ToDictionary(k => k.AttributeName, v => v.Value));
        }

        // Load values from inlcude paths
        if (withWarehouse)
        {
            var agentAttributeValuesAggregated = await dataAccess.ExecuteStoreQueryAsync(
                $"SELECT [AssetId] AS [ParentId], [WarehouseId], [WarehouseName],[WarehouseNumber],[PlaceName],[PostalCode],[Street] FROM {DataAccess.DtoReadOnly.RvwCMDB.VwAll_Asset_Warehouses} WHERE [AssetId] in ('{String.Join("', '", agetIds)}') AND ([Active] = 1 OR [Active] IS NULL)",
                (q) => q.Select((row) => new
                {
                    ParentId = (Guid)row["ParentId"],
                    WarehouseId = (Guid?)row["WarehouseId"],
                    WarehouseName = (string?)row["WarehouseName"],
                    WarehouseNumber = (string?)row["WarehouseNumber"],
                    PlaceName = (string?)row["PlaceName"],
                    PostalCode = (string?)row["PostalCode"],
                    Street = (string?)row["Street"]
                })
            );
            // Uses the first matching warehouse row per asset. If an asset has several active
            // rows, their order decides which one is used.
            entites.ForEach(x => x.WarehouseWarehouseId = agentAttributeValuesAggregated.FirstOrDefault(y => y.ParentId == x.Id)?.WarehouseId);
            entites.ForEach(x => x.WarehouseName = agentAttributeValuesAggregated.FirstOrDefault(y => y.ParentId == x.Id)?.WarehouseName);
            entites.ForEach(x => x.WarehouseNumber = agentAttributeValuesAggregated.FirstOrDefault(y => y.ParentId == x.Id)?.WarehouseNumber);
            entites.ForEach(x => x.WarehousePlaceName = agentAttributeValuesAggregated.FirstOrDefault(y => y.ParentId == x.Id)?.PlaceName);
            entites.ForEach(x => x.WarehousePostalCode = agentAttributeValuesAggregated.FirstOrDefault(y => y.ParentId == x.Id)?.PostalCode);
            entites.ForEach(x => x.WarehouseStreet = agentAttributeValuesAggregated.FirstOrDefault(y => y.ParentId == x.Id)?.Street);
        }

        if (withInventory)
        {
            var agentAttributeValuesAggregated = await dataAccess.ExecuteStoreQueryAsync(
                $"SELECT [AssetId] AS [ParentId], [InventoryNumber] AS [InventoryNumber] FROM {DataAccess.DtoReadOnly.RvwCMDB.VwAll_Asset_Inventory} WHERE [AssetId] in ('{String.Join("', '", agetIds)}') AND ([Active] = 1 OR [Active] IS NULL) ",
                (q) => q.Select((row) => new { ParentId = (Guid)row["ParentId"], InventoryNumber = (string)row["InventoryNumber"] })
            );
            // Same first-match rule as the warehouse fields. Assets without an active inventory
            // row get null.
            entites.ForEach(x => x.InventoryNumberName = agentAttributeValuesAggregated.FirstOrDefault(y => y.ParentId == x.Id)?.InventoryNumber);
        }

        // Load assetrelations

        // Parent And Child Assets
        if (agetIds.Any())
        {
            // The UNION collects relations in both directions. Rows where the asset is the source
            // map the related asset into AssetId. Inverse rows swap the columns so that ParentId
            // is again the grid asset. Only the second branch filters on Active.
            var rawRelatedAssetsAggregated = await dataAccess.ExecuteStoreQueryAsync(
                $"SELECT [AssetId] AS [ParentId], [RelatedAssetId] AS [AssetId], dbo.[GetAssetLabel]([RelatedAssetId]) AS [AssetName], dbo.[GetAssetTypeLabel] (RelatedAssetId) AS [AssetTypeName] FROM {DataAccess.DtoReadOnly.RvwCMDB.VwAll_AssetRelations} WHERE [AssetId] in ('{string.Join("', '", agetIds)}') UNION SELECT [RelatedAssetId] AS [ParentId], [AssetId] AS [AssetId], dbo.[GetAssetLabel]([AssetId]) AS [AssetName], dbo.[GetAssetTypeLabel] (AssetId) AS [AssetTypeName] FROM {DataAccess.DtoReadOnly.RvwCMDB.VwAll_AssetRelations} WHERE [RelatedAssetId] IN ('{string.Join("', '", agetIds)}') AND [Active] = 1",
                (q) => q.Select((row) => new
                {
                    ParentAssetId = (Guid?)row["ParentId"],
                    AssetId = (Guid?)row["AssetId"],
                    AssetName = (String)row["AssetName"],
                    AssetTypeName = (String)row["AssetTypeName"]
                })
            );
            var assets = rawRelatedAssetsAggregated.ToList();
            entites.ForEach(x =>
            {
                // Matches on ParentAssetId == x.Id, so it picks the rows of this asset and lists
                // the related assets' labels, formatted as "[Type] Name" and joined by ','.
                x.RelatedAssetsFormatted = String.Join(",",
                    assets.Where(y => y.ParentAssetId == x.Id).Select(y => $"[{y.AssetTypeName}] {y.AssetName}"));

                // Joined in the same order as RelatedAssetsFormatted, so the n-th id pairs with
                // the n-th label.
                x.RelatedAssetsFormattedIds = String.Join(",",
                    assets.Where(y => y.ParentAssetId == x.Id).Select(y => y.AssetId));
            });
        }

        // Relations;
        if (agetIds.Any())
        {
            var rawRelationAggregated = await dataAccess.ExecuteStoreQueryAsync(
                $"SELECT [ParentAssetId], [ChildAssetId],[AssetRelationId],[RelationTypeId],[RelationName],[InverseRelationName],[ParentId],[ChildId],[ParentName],[ChildName] FROM {DataAccess.DtoReadOnly.RvwCMDB.VwAll_AssetRelations} WHERE [ParentAssetId] in ('{string.Join("', '", agetIds)}') OR [ChildAssetId] IN ('{string.Join("', '", agetIds)}')",
                (q) => q.Select((row) => new
                {
                    ParentAssetId = (Guid?)row["ParentAssetId"],
                    ChildAssetId = (Guid?)row["ChildAssetId"],

                    ParentId = (Guid)row["ParentId"],
                    ChildId = (Guid)row["ChildId"],

                    RelationName = (string)row["RelationName"],
                    InverseRelationName = (string?)row["InverseRelationName"],

                    ParentName = (string)row["ParentName"],
                    ChildName = (string)row["ChildName"],
                    RelationTypeId = (Guid)row["RelationTypeId"]
                })
            );
            var relations = rawRelationAggregated.ToList();
            var relationTypeIds = relations.Select(x => x.RelationTypeId).Distinct().ToList();

            entites.ForEach(y =>
            {
                // An asset appears on either end of a relation, so both directions are collected.
                var assetRelations = relations.Where(x => x.ParentAssetId == y.Id || x.ChildAssetId == y.Id).ToList();

                // String Representation Seperated by ;
                // GUID(Child or Parent),TranslationKey->Name
                y.RelationsFormatted = String.Join(";",
                    assetRelations.OrderBy(
                        x => (x.ParentAssetId == y.Id ? x.RelationName : x.InverseRelationName))
                        .Select(x => $"{((x.ParentAssetId == y.Id) ? x.ChildId : x.ParentId)},{((x.ParentAssetId == y.Id) ? x.RelationName : x.InverseRelationName)}->{((x.ParentAssetId == y.Id) ? x.ChildName : x.ParentName)}")
                );

                // Relations Dictionary
                if (y.Relations == null) { y.Relations = new(); }
                foreach (var relationTypeId in relationTypeIds)
                {
                    var relationsOfType = assetRelations.Where(x => x.RelationTypeId == relationTypeId).ToList();
                    if (relationsOfType.Any())
                    {
                        var v = String.Join(";",
                            relationsOfType.OrderBy(
                                x => (x.ParentAssetId == y.Id ? x.RelationName : x.InverseRelationName))
                                .Select(x => $"{((x.ParentAssetId == y.Id) ? x.ChildId : x.ParentId)},{((x.ParentAssetId == y.Id) ? x.RelationName : x.InverseRelationName)}->{((x.ParentAssetId == y.Id) ? x.ChildName : x.ParentName)}")
                        );
                        // Dictionary keys use the relation type id with '-' replaced by '_', so a
                        // key starts like "1b2c_..." rather than "1b2c-...". relationTypeIds is
                        // distinct, so each type adds at most one key per asset. Add still throws
                        // if Relations already held that key before this call.
                        y.Relations.Add(relationTypeId.ToString().Replace("-", "_"), v);
                    }
                }
            });
        }

        if (withLicense)
        {
            var rawLicenseKeyPoolAggregated = await dataAccess.ExecuteStoreQueryAsync(
                $"SELECT * FROM {DataAccess.DtoReadOnly.RvwCMDB.VwAll_LicenseInventories_With_Usage} WHERE AssetId IS NOT NULL AND [AssetId] in ('{String.Join("', '", agetIds)}')",
                (q) => q.Select((row) => new
                {
                    AssetId = (Guid?)row["AssetId"],
                    LicenseInventoryId = (Guid?)row["LicenseInventoryId"],
                    AssetFirstUsedAtFormatted = (DateTime?)row["AssetFirstUsedAtFormatted"],
                    AssetLastUsedAtFormatted = (DateTime?)row["AssetLastUsedAtFormatted"],
                    AssetLastUsageProof = (string)row["AssetLastUsageProof"],
                    LicenseText = (string)row["LicenseText"],
                    LicenseNumber = (string)row["LicenseNumber"],
                    LicenseSupplierId = (Guid?)row["LicenseSupplierId"],
                    LicenseProductName = (string)row["LicenseProductName"],
                    LicenseProductProven = (string)row["LicenseProductProven"],
                    LicenseSoftwareId = (Guid?)row["LicenseSoftwareId"],
                    LicenseRelation = (string)row["LicenseRelation"],
                    LicenseRelationBinary = (char?)row["LicenseRelationBinary"],
                    LicenseMaxAssetUsage = (int?)row["LicenseMaxAssetUsage"],
                })
            );
            var licenses = rawLicenseKeyPoolAggregated.ToList();

            entites.ForEach(x =>
            {
                // Lines that follow call Add, so a dictionary must exist even for assets with no
                // license rows.
                if (x.AssetLicenses == null) { x.AssetLicenses = []; }
                var e = licenses.Where(y => y.AssetId == x.Id).ToList();
                foreach (var license in e)
                {
                    // Rows missing the inventory id, software id, relation code or product name
                    // cannot be matched or keyed, so they are dropped before evaluation.
                    if (license.LicenseInventoryId is null ||
                        license.LicenseSoftwareId is null ||
                        license.LicenseRelationBinary is null ||
                        license.LicenseProductName is null
                    )
                    {
                        continue;
                    }

                    // 'w' relations compare the asset's architecture, reduced to "64" or "32",
                    // with the expression on the right of the '=' in LicenseRelation. The license
                    // is attached only when Eval returns true.
                    if (license.LicenseRelationBinary == 'w') // (== Architecture)
                    {
                        // The left side drops its last character and the right side drops its
                        // first. A relation with no '=' leaves no parsed[1] and throws here.
                        var parsed = license.LicenseRelation.Split('=');
                        var leftSide = parsed[0].Substring(0, parsed[0].Length - 1).Trim();
                        var rightSide = parsed[1].Substring(1).Trim();

                        // Defaults from the Windows OS flag. A numeric
                        // OperatingSystem.OSArchitecture then takes precedence: 64 gives "64" and
                        // any other number gives "32".
                        var fix1 = (bool)x.WindowsOperatingSystem?.OSArchitecture is true ? "64" : "32";
                        if (int.TryParse(x.OperatingSystem?.OSArchitecture, out var architecture))
                        {
                            fix1 = architecture == 64
                                ? "64"
                                : "32";
                        }
                        // The expression can reference the product name under the view's column
                        // name, and the parsed left-side name bound to the architecture string.
                        var variables = new Dictionary<string, object?>
                        {
                            { DataAccess.DtoReadOnly.RvwCMDB.VwAll_Products_LicenseInventory.LicenseProductName!, license.LicenseProductName },
                            { leftSide, fix1 }
                        };
                        // Eval runs text that comes from the license relation row, and the result
                        // must be a bool.
                        var result = Z.Expressions.Eval.Execute<bool>(rightSide, variables);
                        if (result)
                        {
                            // Dictionary.Add throws if the same LicenseInventoryId comes twice for
                            // one asset. This can happen when the view returns duplicate rows for
                            // an asset.
                            x.AssetLicenses.Add(license.LicenseInventoryId.Value, new()
                            {
                                LicenseInventoryId = license.LicenseInventoryId!.Value,
                                AssetFirstUsedAtFormatted = license.AssetFirstUsedAtFormatted,
                                AssetLastUsedAtFormatted = license.AssetLastUsedAtFormatted,
                                AssetLastUsageProof = license.AssetLastUsageProof,
                                LicenseText = license.LicenseText,
                                LicenseNumber = license.LicenseNumber,
                                LicenseSupplierId = license.LicenseSupplierId,
                                LicenseProductName = license.LicenseProductName,
                                LicenseProductProven = license.LicenseProductProven,
                                LicenseSoftwareId = license.LicenseSoftwareId.Value,
                                LicenseRelation = license.LicenseRelation,
                                LicenseMaxAssetUsage = license.LicenseMaxAssetUsage
                            });
                        }
                        continue;
                    }
                    // 's' relations bind the left-side name to the asset's software version.
                    // Assets without a version never match. Any other relation code is ignored.
                    if (license.LicenseRelationBinary == 's') // (== SoftwareVersion)
                    {
                        if (string.IsNullOrWhiteSpace(x.Software?.Version))
                        {
                            continue;
                        }

                        var parsed = license.LicenseRelation.Split('=');
                        var leftSide = parsed[0].Substring(0, parsed[0].Length - 1).Trim();
                        var rightSide = parsed[1].Substring(1).Trim();

                        var variables = new Dictionary<string, object?>
                        {
                            { DataAccess.DtoReadOnly.RvwCMDB.VwAll_Products_LicenseInventory.LicenseProductName!, license.LicenseProductName },
                            { leftSide, x.Software?.Version }
                        };
                        var result = Z.Expressions.Eval.Execute<bool>(rightSide, variables);
                        if (result)
                        {
                            x.AssetLicenses.Add(license.LicenseInventoryId.Value, new()
                            {
                                LicenseInventoryId = license.LicenseInventoryId!.Value,
                                AssetFirstUsedAtFormatted = license.AssetFirstUsedAtFormatted,
                                AssetLastUsedAtFormatted = license.AssetLastUsedAtFormatted,
                                AssetLastUsageProof = license.AssetLastUsageProof,
                                LicenseText = license.LicenseText,
                                LicenseNumber = license.LicenseNumber,
                                LicenseSupplierId = license.LicenseSupplierId,
                                LicenseProductName = license.LicenseProductName,
                                LicenseProductProven = license.LicenseProductProven,
                                LicenseSoftwareId = license.LicenseSoftwareId.Value,
                                LicenseRelation = license.LicenseRelation,
                                LicenseMaxAssetUsage = license.LicenseMaxAssetUsage
                            });
                        }
                    }
                }
            });
        }


        if (withSoftware)
        {
            var rawScanMatchAggregated = await dataAccess.ExecuteStoreQueryAsync(
                $"SELECT [AssetId],[ApplicationSoftwareId],[Id],[FormattedValueTag],[Version],[MatchedSoftwareId],[Confidence],[CompareMethod],[Description],[DetectionFormat] FROM {RvwEntityFrameworkAutoIncludeNavigation.VwAll_ScanSoftwareApplication_With_Advanced_Match} WHERE [AssetId] in ('{string.Join("', '", agetIds)}')",
                (q) => q.Select((row) => new
                {
                    AssetId = (Guid)row["AssetId"],
                    ScanSoftwareApplicationId = (Guid)row["ApplicationSoftwareId"],
                    ScanSoftwareApplicationVersion = (string)row["Version"],
                    MatchedSoftwareName = (string)row["FormattedValueTag"],
                    MatchedSoftwareId = (Guid)row["MatchedSoftwareId"],
                    Confidence = row["Confidence"],
                    CompareMethod = row["CompareMethod"],
                    Description = row["Description"] as string,
                    DetectionFormat = row["DetectionFormat"] as string,
                    Sources = p.VwAll_ScanSoftwareApplicationSources_With_Matched_RecognitionLines.Where(x => x.ApplicationSoftwareId == (Guid)row["ApplicationSoftwareId"] && x.Version == (string)row["Version"]).Select(x => x.FormatTag).ToList(),
                })
            );
            var scanMatches = rawScanMatchAggregated.ToList();

            foreach (var item in entites)
            {
                // DistinctBy keeps the first row per scanned application. Other versions or
                // matches of the same application are dropped.
                var scans = scanMatches.Where(x => x.AssetId == item.Id).DistinctBy(x => x.ScanSoftwareApplicationId).ToList();
                // Reset on every call, so software is never carried over from earlier data. Assets
                // without scans end with an empty list.
                item.AssetSoftware = [];
                if (scans.Count > 0)
                {
                    for (int i = 0; i < scans.Count; i++)
                    {
                        item.AssetSoftware.Add(new()
                        {
                            SoftwareId = scans[i].MatchedSoftwareId,
                            Software = scans[i].MatchedSoftwareName,
                            Version = scans[i].ScanSoftwareApplicationVersion,
                            Description = $"Confidence: {scans[i].Confidence}\n{$"CompareMethod: {scans[i].CompareMethod}\n"}{(!string.IsNullOrWhiteSpace(scans[i].Description) ? $"Description: {scans[i].Description}\n" : "")}{(!string.IsNullOrWhiteSpace(scans[i].DetectionFormat) ? $"DetectionFormat: {scans[i].DetectionFormat}" : "")}\n{$"Sources: {String.Join(";", scans[i].Sources)}\n"}",
                        });
                    }
                }
            }
        }

        return entites;
    #endregion == GetDataListDtoAsync ==
    }


    #region == InitalizeNavigationPropertyAsync ==
    /// <summary>
    /// Initialzies all navigation properties into a dto.
    /// Also writes the computed EAV properites into Values.
    /// LastCheck is loaded from the AssetLogs.
    /// </summary>
    /// <param name="dbEntities"></param>
    /// <param name="dtoEntities"></param>
    /// <param name="loadAssetLogLastCheck"></param>
    /// <returns></returns>
    public async Task InitalizeNavigationPropertyAsync(IQueryable<AssetEF> dbEntities, List<AssetGridInlineDto> dtoEntities, bool loadAssetLogLastCheck)
    {
        // The last-check view is read without a filter, and each DTO takes the first row with its
        // id.
        if (loadAssetLogLastCheck)
        {
            var assetLogLastCheck = await dataAccess.ExecuteStoreQueryAsync(
                $"SELECT *  FROM {RvwEntityFrameworkAutoIncludeNavigation.VwAllAssetLogLastCheck}",
                (q) => q.Select((row) => new { AssetId = (Guid)row["AssetId"], LastCheck = (DateTime?)row["LastCheck"], Username = (string?)row["Username"] })
            );
            dtoEntities.ForEach(x => x.LastAssetLogRefresh = assetLogLastCheck.FirstOrDefault(y => y.AssetId == x.Id)?.LastCheck);
        }

        // We materialize the query to not interfere with projection
        var loadedEntities = dbEntities.ToList();

        foreach (var item in dtoEntities)
        {
            if (item.Values == null) { item.Values = new(); } // Required to write NavProp values
            var urDefinition = loadedEntities.AsQueryable().FirstOrDefault(y => y.Id == item.Id);
            // Every DTO must have a matching entity with loaded Values. Otherwise the
            // null-forgiving dereference throws.
            foreach (var navProperty in urDefinition!.Values!.ToList())
            {
                item.Values[navProperty.AttributeBaseDefinition.SystemName] = navProperty.Value;
            }
        }

        var agetIds = dbEntities.Select(x => x.Id).ToList();
        if (agetIds.Count > 0)
        {
            var values = await dataAccess.ExecuteStoreQueryAsync($@"SELECT * FROM [dbo].[VwAll_Asset_Attributes] WHERE [AssetId] in ('{string.Join("', '", String.Join("', '", agetIds))}')",
                (q) => q.Select((row) => new { Guid = (Guid)row["AssetId"], SystemName = (String)row["SystemName"], Value = (String)row["Value"] })
            );

            // Groups rows by asset and then by attribute. Repeated attribute names are joined with
            // ',', so values "a" and "b" become "a,b".
            var attributevalues = values.Select((row) => new KeyValuePair<Guid, Dictionary<string, string?>>(
                        (Guid)row.Guid, new Dictionary<string, string?>() { { row.SystemName, row.Value } })
                    )
                    .GroupBy(d => d.Key)
                    .Select(d => new
                    {
                        Key = d.Key,
                        Items = d.SelectMany(d => d.Value).GroupBy(d => d.Key).Select(d => new { Key = d.Key, Min = String.Join(",", d.Select(d => d.Value).ToList()) })
                            .ToDictionary(d => d.Key, d => d.Min)!
                    })
                    .ToDictionary(d => d.Key, d => d.Items);

            foreach (var attVal in attributevalues)
            {
                var element = dtoEntities.FirstOrDefault(x => x.Id == attVal.Key);
                if (element is not null)
                {
                    // This replaces the whole dictionary, including the navigation values written
                    // above, for every asset that has attribute rows.
                    element.Values = attVal.Value;
                }
            }
        }
    }
    }
