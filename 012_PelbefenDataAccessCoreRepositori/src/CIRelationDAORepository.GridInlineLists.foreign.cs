using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Shared;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.DTO.CMDB.CIRelation;
using Pelbefen.Web.DTO.CMDB.CIRelation.Queries;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;

namespace Pelbefen.DataAccess.Core.Repositories;
public partial class CIRelationDAORepository : CRUDDAORepository<Domain.Entities.CMDB.Relations.CIRelation, ConfigurationItemRelationEF>
{
    /// <summary>
    /// Grid list that loads every matching row and then searches, sorts and pages in memory.
    /// `Total` is counted in the database before the search string is applied, so it can be larger
    /// than the number of rows left after searching.
    /// </summary>
    public async Task<DataAccessResult<CIRelationGridInlineDto>> GetCIRelationGridInlineListAsyncBAK(
    GetCIRelationGridInlineListQuery dataQuery, List<ConfigurationItemRelationDataAccessLevel> accessLevels)
    {

        // The owner filter is always applied here. A relation matches when either its parent or
        // its child item belongs to `PersonId`.
        IQueryable<ConfigurationItemRelationEF> query = (from t in _context.ConfigurationItemRelation where
                                                         (!t.Disabled
                                                         && t.ConfigurationItemRelationType.AccessPermissionType
                                                         && 
                                                         (t.ParentConfigurationItem.PersonId == dataQuery.PersonId || t.ChildConfigurationItem.PersonId == dataQuery.PersonId))
                                                         select t);
        if (dataQuery.ParentConfigurationItemId is not null)
            query = query.Where(x => x.ParentConfigurationItemId == dataQuery.ParentConfigurationItemId);
        if (dataQuery.ChildConfigurationItemId is not null)
            query = query.Where(x => x.ChildConfigurationItemId == dataQuery.ChildConfigurationItemId);
        if (dataQuery.RelationTypeId is not null)
            query = query.Where(x => x.ConfigurationItemRelationTypeId == dataQuery.RelationTypeId);

        // Counted before `CompileRawData` and the in-memory search, so the total reflects only the
        // database filters above.
        var total = await query.CountAsync();

        List<ConfigurationItemRelationEF> rawBaseData = await query
            .OrderByDescending(t => t.CreatedOn)
            .ToListAsync();

        var compiledRawData = CompileRawData(rawBaseData, accessLevels);

        // Any sort name containing "Name" sorts by child name. This includes "RelationTypeName",
        // so that arm wins over the next one. Every other name, including attribute columns, falls
        // back to `RelationTypeId`.
        Expression<Func<CIRelation, object>> sortExpression = dataQuery.Sort.SortPropertyName switch
        {
            _ when dataQuery.Sort.SortPropertyName.Contains("Name") => r => r.ChildCIName,
            _ when dataQuery.Sort.SortPropertyName.Contains("RelationTypeName") => r => r.RelationTypeName,
                _ => r => r.RelationTypeId // Dynamiska attribut sorteras via fallback-kolumnen
        };

        // A null search string keeps every row. Otherwise a row stays when child name, relation
        // type name or `SearchFilter` contains the text, ignoring case.
        var finalData = compiledRawData.FilterSortPage(dataQuery.Sort, r => dataQuery.SearchString == null || 
        r.ChildCIName?.Contains(dataQuery.SearchString, StringComparison.OrdinalIgnoreCase) == true
        ||
        r.RelationTypeName?.Contains(dataQuery.SearchString, StringComparison.OrdinalIgnoreCase) == true
        ||
        r.SearchFilter?.Contains(dataQuery.SearchString, StringComparison.OrdinalIgnoreCase) == true

        , sortExpression);

        return new DataAccessResult<CIRelationGridInlineDto> { Data = finalData, Total = total };
    }

    /// <summary>
    /// Grid list built as one database query. Sorting and paging run in SQL, and each relation
    /// comes back with its ordered attribute values.
    /// </summary>
    public async Task<DataAccessResult<CIRelationGridInlineDto>> GetCIRelationGridInlineListAsyncOK(
    GetCIRelationGridInlineListQuery dataQuery, List<ConfigurationItemRelationDataAccessLevel> accessLevels)
    {
        // ==========================================
        // DIRECTEDGE
        // ==========================================
        IQueryable<ConfigurationItemRelationEF> baseQuery = _context.ConfigurationItemRelation
            .Where(t => !t.Disabled && t.ConfigurationItemRelationType.AccessPermissionType);

        // Without `PersonId`, relations of every owner are included. With it, a relation matches
        // when either end belongs to that owner.
        if (dataQuery.PersonId.HasValue)
        {
            baseQuery = baseQuery.Where(t =>
                t.ParentConfigurationItem.PersonId == dataQuery.PersonId ||
                t.ChildConfigurationItem.PersonId == dataQuery.PersonId);
        }

        if (dataQuery.ParentConfigurationItemId.HasValue)
            baseQuery = baseQuery.Where(x => x.ParentConfigurationItemId == dataQuery.ParentConfigurationItemId);

        if (dataQuery.RelationTypeId.HasValue)
            baseQuery = baseQuery.Where(x => x.ConfigurationItemRelationTypeId == dataQuery.RelationTypeId);

        // Eager Load Attributes från Step A (EF grenen)
        if (typeof(AttributeValueEF<ConfigurationItemRelationEF>).GetProperty("AttributeValues") != null)
            baseQuery = baseQuery.Include(x => x.AttributeValues);

        // Returns null unless the sort name contains "ChildCIName" or "RelationTypeName".
        string? sortColumnName = MapSortPropertyToDatabaseColumn(dataQuery.Sort.SortPropertyName);
        // True for any non-empty name outside the fixed list of relation properties.
        bool isAttributeSort = IsAttributeProperty(dataQuery.Sort.SortPropertyName);

        // Apply Packaging (Step C & D)
        var finalQuery = baseQuery
            .Select(t => new CIRelation
            {
                Id = (Guid)t.Id,
                ParentCIId = t.ParentConfigurationItemId,
                ChildCIId = t.ChildConfigurationItemId,
                RelationTypeId = t.ConfigurationItemRelationTypeId,
                ParentCIName = t.ParentConfigurationItem.DisplayName,
                ChildCIName = t.ChildConfigurationItem.DisplayName,
                RelationTypeName = t.ConfigurationItemRelationType.DisplayName,
                RelationTypeIcon = t.ConfigurationItemRelationType.Icon,
                AccessPermissionType = t.ConfigurationItemRelationType.AccessPermissionType,
                UniqueConstraint = t.ConfigurationItemRelationType.UniqueConstraint,
                AttributeValues = t.AttributeValues
                    .OrderBy(a => a.OrderIndex)
                    .Select(a => new CIRelationAttributeValue
                    {
                        Id = (Guid)a.Id,
                        DralaDexId = (Guid)a.DralaDexId,
                        DataType = (AttributeDataType)a.DataType,
                        BitValue = a.BitValue,
                        DateTimeValue = a.DateTimeValue,
                        NumericValue = a.NumericValue,
                        DecimalValue = a.DecimalValue,
                        StringValue = a.StringValue,
                        DictionaryValueId = a.DictionaryValueId,
                        AttributeId = a.DefinitionId,
                        OrderIndex = a.OrderIndex,
                    })
                    .ToList()
            });

        // ==========================================
        // 4: Virtual Sortering & Data Execution
        // ==========================================
        Task<int> totalTask;
        // The count is awaited in the branches below before the list query starts, as the
        // context runs one operation at a time.
        Task<List<CIRelation>> dataTask;

        // Takes the attribute-sort path only when the sort name is treated as an attribute and
        // also maps to a column.
        if (isAttributeSort && sortColumnName != null)
        {
            // Växla: Extrahera underfrågan EF ser för SQL.
            var virtualQuery = finalQuery.Select(t => new
            {
                Relation = t,
                SortValue = t.AttributeValues
                    .Where(a => a.AttributeId.ToString() == sortColumnName) // Använd .ToString() om PropertyName/Id inte mappas direkt i EF
                    .Select(a =>
                        a.DataType == AttributeDataType.Numeric ? (object)a.NumericValue! :
                        a.DataType == AttributeDataType.Decimal ? (object)a.DecimalValue! :
                        a.DataType == AttributeDataType.DateTime ? (object)a.DateTimeValue! :
                        a.DataType == AttributeDataType.Bit ? (object)a.BitValue! :
                        (object)a.StringValue!
                    )
                    .FirstOrDefault()
            });

            // Vi kapslar underfrågan som ren .Select() i en yttre frågan för att förhindra sid-kod i SQL.
            // Den yttre frågan är 100% flat LinqKit/EF Core.
            var outerSortQuery = virtualQuery.Select(x => x);

            // Skicka in subfrågan som iterabel operand i den flata yttersortern (ThenByDynamic accepterar var som helst i kedjan)
            var virtualSortedPagedQuery = outerSortQuery
                .ThenByDynamic(x => x.Relation.UniqueConstraint ?? false, dataQuery.Sort.SortDirection)
                .ThenByDynamic(x => x.SortValue, dataQuery.Sort.SortDirection)
                .PaginateSkipTake((dataQuery.PageOffset * dataQuery.PageSize, dataQuery.PageSize));

            // Count ceiling is the end of the requested page, capped at 1000. For example,
            // PageOffset 2 and PageSize 25 give min(2 * 25 + 25, 1000) = 75.
            int virtualMaxCount = Math.Min(dataQuery.PageOffset * dataQuery.PageSize + dataQuery.PageSize, 1000);

            var virtualCountQuery = finalQuery
                .OrderBy(x => 0)
                .PaginateOffsetLimit((dataQuery.PageOffset * dataQuery.PageSize, dataQuery.PageSize), virtualMaxCount);

            // The count runs on the unsorted projection, so ordering by the constant 0 only gives
            // the paging call an ordered source.
            totalTask = virtualCountQuery.CountAsync();
            await totalTask;
            dataTask = virtualSortedPagedQuery.Select(x => x.Relation).ToListAsync();
        }
        else
        {
            // Trad A: Standard Sortering (LinqKit hanterar detta helt felfritt)
            var sortedPagedQuery = finalQuery
                .ThenByDynamic(x => x.UniqueConstraint ?? false, dataQuery.Sort.SortDirection)
                .ThenByDynamic(dataQuery.Sort.SortPropertyName, dataQuery.Sort.SortDirection)
                .PaginateSkipTake((dataQuery.PageOffset * dataQuery.PageSize, dataQuery.PageSize));

            // Same ceiling as the attribute branch: the end of the requested page, never above
            // 1000.
            int maxCount = Math.Min(dataQuery.PageOffset * dataQuery.PageSize + dataQuery.PageSize, 1000);

            var countQuery = finalQuery
                .OrderBy(x => x.UniqueConstraint ?? false)
                .PaginateOffsetLimit((dataQuery.PageOffset * dataQuery.PageSize, dataQuery.PageSize), maxCount);

            totalTask = countQuery.CountAsync();
            await totalTask;
            dataTask = sortedPagedQuery.ToListAsync();
        }

        // ==========================================
        // 5: Med & Distribuera
        // ==========================================
        int total = await totalTask;
        // `total` comes from the capped count query, so it is at most `maxCount`.
        var rawRelations = await dataTask;

        // 6: Mappa direkt från flat EF-entitet till DTO med enbart plain values (Inga klassobjekt)
        var finalData = rawRelations.Select(r => new CIRelationGridInlineDto
        {
            ChildCIId = r.ChildCIId,
            DataValue = r.ChildCIName,
            DataValueKey = r.ChildCIName,
            RelationTypeId = r.RelationTypeId,
            RelationTypeName = r.RelationTypeName ?? string.Empty,
            RelationTypeIcon = r.RelationTypeIcon ?? string.Empty,
            CILogType = CILogType.Relation,
            SourceCIId = r.ParentCIId,
            SortOrder = 0
        }).ToList();
        // `SortOrder` is always 0 here, and empty strings replace null type names and icons.
        return new DataAccessResult<CIRelationGridInlineDto>
        {
            Data = finalData,
            Total = total
        };

        // ==========================================
        // HELPER METHODS (Statiska metoder i klassen, EKVIVALENTA MED ORIGINALET)
        // ==========================================
        static string? MapSortPropertyToDatabaseColumn(string sortPropertyName)
        {
            // Matching uses `Contains`, so any longer name that includes "ChildCIName" maps to the
            // child-name column.
            return sortPropertyName switch
            {
                _ when sortPropertyName.Contains("ChildCIName") => nameof(CIRelation.ChildCIName),
                _ when sortPropertyName.Contains("RelationTypeName") => nameof(CIRelation.RelationTypeName),
                _ => null
            };
        }

        // Anything not in the fixed list counts as an attribute, including misspelt property
        // names.
        static bool IsAttributeProperty(string propertyName)
        {
            // A null or empty sort name is never an attribute sort.
            if (string.IsNullOrEmpty(propertyName)) return false;
            return propertyName is not ("Id" or "ChildCIId" or "ChildCIName" or "RelationTypeId" or "RelationTypeName"
                or "RelationTypeIcon" or "ParentCIId" or "ParentCIName" or "Disabled"
                or "AccessPermissionType" or "UniqueConstraint" or "SearchFilter"
                or "AttributeValues" or "RelationCIGroupId" or "CreatedOn" or "CreatedBy");
    }
    }

    /// <summary>
    /// GetCIRelationGridInlineListAsync 4 TRAD. Skickar in en vattentät LinqKit.Expression&lt;Func&lt;CIRelation, bool>> och sorterar NDJUPT 
    /// med source-filtret, via en yttre sekventiell dynamisk sortering (.ThenByDynamic), vilket den dynamiska sorterarens 
    ///PassThrough-bypass tillåter felfritt för lokalt existerande EF entity properties.
    /// </summary>
    public async Task<DataAccessResult<CIRelationGridInlineDto>> GetCIRelationGridInlineListAsync(
        GetCIRelationGridInlineListQuery dataQuery, List<ConfigurationItemRelationDataAccessLevel> accessLevels)
    {
        // ==========================================
        // Step/Trad A: Bas-CTE med DirectEdge ut- och inkommande relationer
        // ==========================================
        IQueryable<ConfigurationItemRelationEF> baseQuery = _context.ConfigurationItemRelation
            .Where(t => !t.Disabled && t.ConfigurationItemRelationType.AccessPermissionType);

        // `PersonId` is optional. When set, a relation is kept if its parent or child item belongs
        // to that owner.
        if (dataQuery.PersonId.HasValue)
        {
            baseQuery = baseQuery.Where(t =>
                t.ParentConfigurationItem.PersonId == dataQuery.PersonId ||
                t.ChildConfigurationItem.PersonId == dataQuery.PersonId);
        }

        // The parent filter narrows to relations leaving one item. Unlike the older in-memory
        // variant, there is no child-item filter here.
        if (dataQuery.ParentConfigurationItemId.HasValue)
            baseQuery = baseQuery.Where(x => x.ParentConfigurationItemId == dataQuery.ParentConfigurationItemId);

        if (dataQuery.RelationTypeId.HasValue)
            baseQuery = baseQuery.Where(x => x.ConfigurationItemRelationTypeId == dataQuery.RelationTypeId);

        // Eager Load Attributes Step A (EF grenen)
        if (typeof(AttributeValueEF<ConfigurationItemRelationEF>).GetProperty("AttributeValues") != null)
            baseQuery = baseQuery.Include(x => x.AttributeValues);

        // Null unless the sort name contains one of the two mapped names. Paired with
        // `isAttributeSort`, this decides which ordering branch runs.
        string? sortColumnName = MapSortPropertyToDatabaseColumn(dataQuery.Sort.SortPropertyName);
        bool isAttributeSort = IsAttributeProperty(dataQuery.Sort.SortPropertyName);

        // Packa ihop till CIRelation DTO med knutna attributvärden
        var finalQuery = baseQuery
            .Select(t => new CIRelation
            {
                Id = (Guid)t.Id,
                ParentCIId = t.ParentConfigurationItemId,
                ChildCIId = t.ChildConfigurationItemId,
                RelationTypeId = t.ConfigurationItemRelationTypeId,
                ParentCIName = t.ParentConfigurationItem.DisplayName,
                ChildCIName = t.ChildConfigurationItem.DisplayName,
                RelationTypeName = t.ConfigurationItemRelationType.DisplayName,
                RelationTypeIcon = t.ConfigurationItemRelationType.Icon,
                AccessPermissionType = t.ConfigurationItemRelationType.AccessPermissionType,
                UniqueConstraint = t.ConfigurationItemRelationType.UniqueConstraint,
                AttributeValues = t.AttributeValues
                    .OrderBy(a => a.OrderIndex)
                    .Select(a => new CIRelationAttributeValue
                    {
                        Id = (Guid)a.Id,
                        DralaDexId = (Guid)a.DralaDexId,
                        DataType = (AttributeDataType)a.DataType,
                        BitValue = a.BitValue,
                        DateTimeValue = a.DateTimeValue,
                        NumericValue = a.NumericValue,
                        DecimalValue = a.DecimalValue,
                        StringValue = a.StringValue,
                        DictionaryValueId = a.DictionaryValueId,
                        AttributeId = a.DefinitionId,
                        OrderIndex = a.OrderIndex,
                    })
                    .ToList()
            });

        // ==========================================
        // Step A (Subkopia): Note-CTE med RELATION-typade noter (LEFT JOIN)
        // ==========================================
        var noteBaseQuery = from note in _context.NoteCI
                            select new
                            {
                                // Each note row links a target anchor and a source relation id to
                                // its log. Only logs of type Relation are kept.
                                RootAnchor = note.TargetConfigurationItemAnchor,
                                SourceId = note.SourceConfigurationItemId,
                                SourceLog = note.SourceLog
                            } into x
                            where x.SourceLog.LogType == CILogType.Relation
                            select new
                            {
                                // `RelationId` is the key matched against `CIRelation.Id` in the
                                // join below.
                                ParentCIRootAnchor = x.RootAnchor,
                                NoteId = x.SourceLog.Id,
                                DataText = x.SourceLog.Run,
                                NoteSortOrder = x.SourceLog.SortOrder,
                                RelationId = x.SourceId
                            };

        // ==========================================
        // Step B (Subkopia): Subkod-CTE med Child-poster (RightJoin-ekvivalent)
        // ==========================================
        var childCTE = finalQuery
            .Select(t => new { Relation = t });

        // ==========================================
        // Step B (Inner Expand): LEFT JOIN mot noterna
        // ==========================================
        var childJoined = from c in childCTE
                          join n in noteBaseQuery
                            on c.Relation.Id equals n.RelationId
                            into nGrp
                          from n in nGrp.DefaultIfEmpty()
                          select new { c, n };

        // Mappa till det sammansatta virtuella objektet (Samma som i Subkod-T-3)
        var childProjected = childJoined.Select(x => new CIRelationGridInlineDto
        {
            ChildCIId = x.c.Relation.ChildCIId,
            DataValue = x.c.Relation.ChildCIName,
            DataValueKey = x.c.Relation.ChildCIName,
            RelationTypeId = x.c.Relation.RelationTypeId,
            RelationTypeName = x.c.Relation.RelationTypeName,
            RelationTypeIcon = x.c.Relation.RelationTypeIcon,
            CILogType = CILogType.Relation,
            SourceCIId = x.c.Relation.ParentCIId,
            SortOrder = x.n == null ? 0 : x.n.NoteSortOrder
        });

        // ==========================================
        // Step C (Utfall UNION ALL): Sammanslagen dataset CTE
        // ==========================================
        var unionCTE = childProjected;


        // ==========================================
        // Step D: 4 TRAD — Vir-expansion + sekventiell .ThenByDynamic
        // ==========================================
        IQueryable<CIRelationGridInlineDto> virtualQuery;
        // The constant first key gives every row the same value. The real order therefore comes
        // from the keys chained after it.
        if (isAttributeSort && sortColumnName != null)
        {
            // `AsQueryable` keeps the whole chain as one database query. Nothing is pulled into
            // memory before paging.
            virtualQuery = unionCTE.AsQueryable()
                .ThenByDynamic(_ => 0, dataQuery.Sort.SortDirection);
            // Only child name or relation type name can add a key here. Any other mapped name
            // leaves the constant ordering unchanged.
            virtualQuery = dataQuery.Sort.SortPropertyName switch
            {
                _ when sortColumnName == nameof(CIRelation.ChildCIName) => virtualQuery
                    .ThenByDynamicOrQueryable(
                        r => r.DataValue, // Sortera på DTO-propertyns visningsnamn/värde
                        dataQuery.Sort.SortDirection),

                _ when sortColumnName == nameof(CIRelation.RelationTypeName) => virtualQuery
                    .ThenByDynamicOrQueryable(
                        r => r.RelationTypeName,
                        dataQuery.Sort.SortDirection),

                _ => virtualQuery,
            };
        }
        else
        {
            // Non-attribute sorts get only the constant key. Order then comes from `SortOrder` and
            // `DataValue` below, and the requested sort property is not used.
            virtualQuery = unionCTE.AsQueryable()
                .ThenByDynamic(_ => 0, dataQuery.Sort.SortDirection);
        }

        // ==========================================
        // Step D (Efterläckage): Sekundär sortering och paginering
        // ==========================================
        var sortedPagedQuery = virtualQuery
            .ThenByDynamic(x => CILogType.Relation, dataQuery.Sort.SortDirection)
            .ThenByDynamic(x => x.SortOrder, dataQuery.Sort.SortDirection)
            .ThenByDynamic(r => r.DataValue, dataQuery.Sort.SortDirection)
            .PaginateSkipTake((dataQuery.PageOffset * dataQuery.PageSize, dataQuery.PageSize));

        // Upper bound for the count: the last row of the requested page, capped at 1000. For
        // example, PageOffset 0 and PageSize 50 give 50, and PageOffset 40 and PageSize 50 give
        // 1000.
        int maxCount = Math.Min(dataQuery.PageOffset * dataQuery.PageSize + dataQuery.PageSize, 1000);

        // Counts the unsorted union, so the total ignores the ordering but still includes one row
        // per joined note.
        var countQuery = unionCTE
            .PaginateOffsetLimit((dataQuery.PageOffset * dataQuery.PageSize, dataQuery.PageSize), maxCount);

        // Awaited one after the other, because a single `DbContext` does not allow two queries to
        // run at the same time.
        int total = await countQuery.CountAsync();
        var rawRelations = await sortedPagedQuery.ToListAsync();

        // Rows are already DTOs from the database projection, so no mapping step follows.
        var finalData = rawRelations;
        return new DataAccessResult<CIRelationGridInlineDto>
        {
            Data = finalData,
            Total = total
        };

        // ==========================================
        // HELPER METHODS (Extraherade statiska helpers som är EXAKT EKVIVALENTA med originalet)
        // ==========================================
        static string? MapSortPropertyToDatabaseColumn(string sortPropertyName)
        {
            // Same mapping as the helper in the other variant. Matching uses `Contains`, not
            // equality.
            return sortPropertyName switch
            {
                _ when sortPropertyName.Contains("ChildCIName") => nameof(CIRelation.ChildCIName),
                _ when sortPropertyName.Contains("RelationTypeName") => nameof(CIRelation.RelationTypeName),
                _ => null
            };
        }

        // Same fixed list as the other variant. Both copies must change together to keep the two
        // variants sorting alike.
        static bool IsAttributeProperty(string propertyName)
        {
            // An empty or null name never counts as an attribute.
            if (string.IsNullOrEmpty(propertyName)) return false;
            return propertyName is not ("Id" or "ChildCIId" or "ChildCIName" or "RelationTypeId" or "RelationTypeName"
                or "RelationTypeIcon" or "ParentCIId" or "ParentCIName" or "Disabled"
                or "AccessPermissionType" or "UniqueConstraint" or "SearchFilter"
                or "AttributeValues" or "RelationCIGroupId" or "CreatedOn" or "CreatedBy");
    }
    }


    /// <summary>
    /// Relations of one type leaving every item of type `ciType` that belongs to `personId`.
    /// </summary>
    public async Task<List<CIRelation>> GetCIRelationListByObjectIdAsync(Guid personId, Guid ciType, Guid relationTypeId)
    {

        // Group join with `DefaultIfEmpty`, so each matching item produces at least one row even
        // when it has no relation of that type. Items with several relations produce one row per
        // relation.
        return (await (from ci in _context.ConfigurationItem.AsNoTracking()

                       join t in _context.ConfigurationItemRelation.AsNoTracking()
                                     .Where(x => !x.Disabled && x.ConfigurationItemRelationType.AccessPermissionType
                         && x.ConfigurationItemRelationTypeId == relationTypeId)
                           on ci.Id equals t.ParentConfigurationItemId into relations
                       where ci.PersonId == personId && ci.ConfigurationItemTypeId == ciType
                       from t in relations.DefaultIfEmpty()
                       
                       select new
                       {
                           // Only ids and attribute values are loaded. Names and type flags stay
                           // at their defaults on the returned `CIRelation`.
                           Id = (Guid)t.Id,
                           ParentCIId = t.ParentConfigurationItemId,
                           ChildCIId = t.ChildConfigurationItemId,
                           RelationTypeId = t.ConfigurationItemRelationTypeId,
                           AttributeValues = t.AttributeValues
                               .OrderBy(x => x.OrderIndex)
                               .Select(a => new CIRelationAttributeValue
                               {
                                   Id = (Guid)a.Id,
                                   DralaDexId = (Guid)a.DralaDexId,
                                   DataType = (AttributeDataType)a.DataType,
                                   BitValue = a.BitValue,
                                   DateTimeValue = a.DateTimeValue,
                                   NumericValue = a.NumericValue,
                                   DecimalValue = a.DecimalValue,
                                   StringValue = a.StringValue,
                                   DictionaryValueId = a.DictionaryValueId,
                                   AttributeId = a.DefinitionId,
                                   OrderIndex = a.OrderIndex,
                               }).ToList()
                       })
                           .ToListAsync())
                           .Select(t => new CIRelation
                           {
                               Id = (Guid)t.Id,
                               ParentCIId = t.ParentCIId,
                               ChildCIId = t.ChildCIId,
                               RelationTypeId = t.RelationTypeId,
                               AttributeValues = t.AttributeValues
                           })
                           .ToList();

    }
        }
