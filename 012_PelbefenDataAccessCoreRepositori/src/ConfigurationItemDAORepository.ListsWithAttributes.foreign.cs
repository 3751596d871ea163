using AutoMapper;
using Kendo.Mvc.UI;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Domain.Entities.UserGroups;
using Pelbefen.Shared.DataFilters;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.DTO.CMDB;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem.Queries;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Numerics;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using static Pelbefen.DataAccess.Core.Helpers.DataFilterBuilder<Pelbefen.DataAccess.Entities.Models.ConfigurationItemEF>;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class ConfigurationItemDAORepository : CRUDDAORepository<Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem, ConfigurationItemEF>
    {

        public async Task<DataAccessResult<Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem>> GetAllWithCITypeAttributeValues(
            List<Guid> ciTypeIds,
            List<ConfigurationItemDataAccessLevel> accessLevel,
            GetConfigurationItemWithBaseTypeQuery request)
        {
            // 1. Setup Initial Query with AccessLevel Filter
            IQueryable<ConfigurationItemEF> baseQuery = _context.ConfigurationItem
                .Where(x => accessLevel.Contains(x.DataAccessLevel))
                .Where(x =>
                         x.LiquidatedById == null ||                       // kein Liquidator = keine Liquidierung
                         (x.LiquidatedAt.HasValue && x.LiquidatedAt.Value > DateTime.Now) // geplant zeitlich offen
                         )
                .Where(x => x.ArchivingById == null || x.ArchivingAt > DateTime.Now);

            IQueryable<ConfigurationItemEF> query = baseQuery
                .Include(x => x.AttributeValues)
                    .ThenInclude(x => x.Definition);


            // 2. Identify CI Types and the types inheriting from them
            async Task<List<Guid>> GetAllCITypes(List<Guid> ciTypeIds)
            {
                var allCITypeIds = new List<Guid>();
                foreach (var id in ciTypeIds)
                {
                    allCITypeIds.Add(id);

                    // Get the types directly inheriting from this type
                    var items = await _context.CITypeEF
                        .Where(c => c.Inherits == id)
                        .Select(c => c.Id)
                        .ToListAsync();

                    allCITypeIds.AddRange(items);
                }
                return allCITypeIds.Distinct().ToList();
            }

            var allCITypeIds = await GetAllCITypes(ciTypeIds);

            // 3. Filter by CI Types
            query = query.Where(x => allCITypeIds.Contains(x.CITypeId));
            // Removed items are excluded here as well as by the type filter, so soft-deleted items
            // never reach the result.
            query = query.Where(x => x.RemovedDate == null);

            // 4. Apply Dynamic Search Filters (if any)
            if (request.Filters != null && request.Filters.Any())
            {
                // We need PredicateBuilder for nested attribute filters
                var predicate = LinqKit.PredicateBuilder.New<ConfigurationItemEF>(true);

                // Each well-formed filter is ORed into a predicate that starts as true, so the
                // result is true OR ... and any match passes. One filter "Color+eq+red" keeps
                // items with any attribute named Color whose value equals "red".
                foreach (var filterString in request.Filters)
                {
                    if (string.IsNullOrWhiteSpace(filterString)) continue;

                    // filterString format: "attributeName+comp+value"
                    var attributeFilter = filterString.Split('+');
                    // Entries without exactly three '+' separated parts are skipped, so a value
                    // that itself contains '+' never filters anything.
                    if (attributeFilter.Length != 3) continue;

                    var attributeName = attributeFilter[0].Trim();
                    var attributeComp = attributeFilter[1].Trim();
                    var attributeValue = attributeFilter[2].Trim();

                    // Match against AttributeValueEF (The linked attribute instance)
                    // Checks both Definition Name AND Value
                    Expression<Func<AttributeValueEF<ConfigurationItemEF>, bool>> filterPredicate = x =>
                           x.Definition.Name == attributeName
                        && (
                              (x.Value_String != null && x.Value_String.Equals(attributeValue)) ||
                              (x.Value_Integer != null && x.Value_Integer.Equals(Int64.Parse(attributeValue))) ||
                              (x.Value_Decimal != null && x.Value_Decimal.Equals(Decimal.Parse(attributeValue)))
                           );

                    // Only the literal "contains" switches strings to substring matching; every
                    // other comparator text, including "eq", "ne" or a typo, falls back to
                    // equality.
                    if (attributeComp.Equals("contains"))
                    {
                        Expression<Func<AttributeValueEF<ConfigurationItemEF>, bool>> containsPredicate = x =>
                               x.Definition.Name == attributeName
                            && (
                                  (x.Value_String != null && x.Value_String.Contains(attributeValue)) ||
                                  (x.Value_Integer != null && x.Value_Integer.Equals(Int64.Parse(attributeValue))) ||
                                  (x.Value_Decimal != null && x.Value_Decimal.Equals(Decimal.Parse(attributeValue)))
                               );
                        // Any() receives a compiled delegate, so this is not a plain EF expression
                        // tree; it depends on LinqKit expanding the predicate before the query is
                        // translated. Int64.Parse and Decimal.Parse run on every filter, so a
                        // non-numeric value such as "abc" may throw even when only a string match
                        // was meant.
                        predicate = predicate.Or(x => x.AttributeValues.Any(containsPredicate.Compile()));
                    }
                    else
                    {
                        predicate = predicate.Or(x => x.AttributeValues.Any(filterPredicate.Compile()));
                    }
                }

                // Combine the attribute filters with OR
                query = query.Where(predicate);
            }

            query = query.AsNoTracking();

            return await GetAllAsync(query);
        }

        public async Task<DataAccessResult<ConfigurationItemListDto>> GetAllForListAsync(Pelbefen.Utilities.DataQueries.DataQuery dataQuery, Guid? userId, List<Domain.Entities.AccessLevels.Levels.ConfigurationItemDataAccessLevel> accessLevels, bool onlyOwnedCiWhlieUpdatingPermission, bool onlyNotOwnedCiWhlieGrantingPermission)
        {
            var sw = System.Diagnostics.Stopwatch.StartNew();

            // Only compute totals if requested in select
            var selects = dataQuery.Select ?? new List<string>();
            // The total is computed only when the caller selects Total, which saves a count query.
            var includeTotal = selects.Contains(nameof(ConfigurationItemListDto.Total));

            // 1) Filter-Builder vorbereiten
            System.Diagnostics.Stopwatch swPhase = System.Diagnostics.Stopwatch.StartNew();
            DataFilterBuilder<ConfigurationItemEF> baseFilterBuilder = GetDataFilterBuilder(accessLevels, onlyOwnedCiWhlieUpdatingPermission, onlyNotOwnedCiWhlieGrantingPermission);
            long ms_getFilterBuilder = swPhase.ElapsedMilliseconds;
            Console.WriteLine($"[PERF][CI] GetDataFilterBuilder took {ms_getFilterBuilder} ms; includeTotal={includeTotal}");

            // User OUs ermitteln (nur einmal, wenn Filter gesetzt)
            swPhase.Restart();
            DataFilterBuilder<ConfigurationItemEF> horizonFilterBuilder = ApplyHorizonFilter(baseFilterBuilder, userId, dataQuery.DataSourceRequest);
            long ms_getUserOus = swPhase.ElapsedMilliseconds;
            Console.WriteLine($"[PERF][CI] getUserOus took {ms_getUserOus} ms");

            // Apply KendoUI filters (and sorting)
            DataFilterBuilder<ConfigurationItemEF> filterBuilder = ApplyDataSourceRequestFilter(horizonFilterBuilder);

            var (query, totalEntities) = filterBuilder.ApplyFilters(
                GetEntityRepository(),
                dataQuery,
                includeTotal,
                (q, dq) => Task.FromResult(q),
                (q, dq) =>
                {
                    // Remove both tests for the "MetaData.ITMCheck" flag and consumes it, so later
                    // include handling does not see it again.
                    if (dq.With?.Remove("MetaData.ITMCheck") == true)
                    {
                        q = q
                            .Include(c => c.AssetRequirements)
                                .ThenInclude(x => x.ConfigurationLine_is_parent)
                                    .ThenInclude(x => x.Configuration)
                                        .ThenInclude(x => x.MetaConfiguration)
                                            .ThenInclude(x => x.ClientTypeConfiguration)
                                                .ThenInclude(x => x.Owner)
                            .Include(c => c.Agent);
                    }

                    return Task.FromResult(q);
                },
                // Map to DTO
                q => q.Select(x => new ConfigurationItemListDto
                {
                    Id = x.Id,
                    Name = x.Name,
                    CITypeId = x.CITypeId,
                    AssetId = x.AssetId,
                    PersonId = x.PersonId,
                    DocumentId = x.DocumentId,
                    OrganizationId = x.OrganizationId,
                    UserGroupId = x.UserGroupId,
                    LicenseId = x.LicenseId,
                    OrganizationalStructureId = x.OrganizationalStructureId,
                    ManagedByPersonId = x.ManagedByPersonId,
                    ManagedByUserGroupId = x.ManagedByUserGroupId,
                    DomainControllerId = x.DomainControllerId,
                    DirectoryServiceObjectId = x.DirectoryServiceObjectId,
                    LocationStructureId = x.LocationStructureId,
                    Disabled = x.Disabled,
                    RemovedDate = x.RemovedDate,
                    RemovedById = x.RemovedById,
                    DataAccessLevel = x.DataAccessLevel,
                    LiquidatedAt = x.LiquidatedAt,
                    LiquidatedById = x.LiquidatedById,
                    LiquidationComment = x.LiquidationComment,
                    ArchivingAt = x.ArchivingAt,
                    ArchivingById = x.ArchivingById,
                    CreatedByPersonId = x.CreatedByPersonId,
                    OwnedByPersonId = x.OwnedByPersonId,
                    CreatedAt = x.CreatedAt,
                    DeploymentDate = x.DeploymentDate
                })
            );

            // DB mapping time (wall clock)
            var dbMap = System.Diagnostics.Stopwatch.StartNew();
            var list = await query.ToListAsync();
            dbMap.Stop();
            Console.WriteLine($"[PERF][CI] DB query and mapping took {dbMap.ElapsedMilliseconds} ms");

            // Post-mapping: AssetInfo
            var postMap = System.Diagnostics.Stopwatch.StartNew();

            // Warranty data comes from a second query, one per page rather than per row. Duplicate
            // asset ids are collapsed first, so ToDictionary cannot hit a duplicate key.
            var assetIds = list.Where(x => x.AssetId.HasValue)
                               .Select(x => x.AssetId.Value)
                               .Distinct()
                               .ToList();

            if (assetIds.Count > 0)
            {
                var assetMapSw = System.Diagnostics.Stopwatch.StartNew();
                var assetInfos = await _context.Asset
                    .Where(a => assetIds.Contains(a.Id))
                    .Select(a => new
                    {
                        AssetId = a.Id,
                        PurchaseDate = a.PurchaseDate,
                        WarrantyEnd = a.WarrantyEnd,
                        WarrantyStatus = a.WarrantyStatus != null ? a.WarrantyStatus.Value : (int?)null
                    })
                    .ToListAsync();
                assetMapSw.Stop();
                Console.WriteLine($"[PERF][CI] AssetInfo query took {assetMapSw.ElapsedMilliseconds} ms for {assetIds.Count} asset(s)");

                var assetInfoLookup = assetInfos.ToDictionary(a => a.AssetId);
                foreach (var dto in list)
                {
                    // Items whose asset no longer exists keep null warranty fields.
                    if (dto.AssetId.HasValue && assetInfoLookup.TryGetValue(dto.AssetId.Value, out var ai))
                    {
                        dto.PurchaseDate = ai.PurchaseDate;
                        dto.WarrantyEnd = ai.WarrantyEnd;
                        dto.WarrantyStatus = ai.WarrantyStatus;
                    }
                }
            }

            sw.Stop();
            Console.WriteLine($"[PERF][CI] Total GetAllForListAsync took {sw.ElapsedMilliseconds} ms");
            return new DataAccessResult<ConfigurationItemListDto>(list);
        }
        }
    }
