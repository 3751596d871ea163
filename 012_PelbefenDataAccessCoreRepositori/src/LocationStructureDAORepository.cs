/*
 * Data access for the location tree: reads, filters, soft removal and hierarchy walks over the
 * LocationStructure set, with results mapped to domain objects or list DTOs. Several list methods
 * start from CreateBaseQuery and then hand the query to the base tree repository's GetAllAsync,
 * which applies the DataQuery. Hierarchy methods follow ParentId links with one database query per
 * node visited. They either climb toward a root (GetStack, GetFullBranchOfLocationStructure,
 * GetLocUnitsFromLevelDownAsync) or descend through children (RecursivlyGetChildren,
 * GetAllByParentIdRecursive, the breadth-first walk). Stored FullPathName values are built from
 * the parent's stored path, so ancestors must be current before a child is refreshed.
 */
using System.Linq.Dynamic.Core;
using Kendo.Mvc;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Query.Internal;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Web.DTO.Core.LocationStructure;
using Pelbefen.Domain.Specifications.OrganizationalStructures;
using Pelbefen.Web.DTO.Core.LocationStructure.Queries;
using AutoMapper;
using Pelbefen.DataAccess.Entities.Models.Dictionaries;
using Pelbefen.Domain.Entities.AccessLevels.Levels;

namespace Pelbefen.DataAccess.Core.Repositories
{
    /// <summary>
    /// Repository for location units. It binds the generic tree repository to the LocationStructure
    /// domain type and its LocationStructureEF row, and shares the context and mapper with that
    /// base.
    /// </summary>
    public class LocationStructureDAORepository(EntityContext context, IMapper mapper) : TreeStructureDAORepository<LocationStructure, LocationStructureEF>(context, mapper)
    {
        /// <summary>
        /// Overrides the base hook so that it points at the LocationStructure set. Most queries
        /// below also start from this set.
        /// </summary>
        protected override DbSet<LocationStructureEF> GetEntityRepository()
        {
            return _context.LocationStructure;
        }





        /// <summary>
        /// Starts from the full set and registers a filter provider for the custom member
        /// "HorizonFilter.OrganizationIds". It then calls BuildAndApply with the request's
        /// DataSourceRequest. The method returns the set itself, and the shown code does not
        /// compose the built filter into it.
        /// </summary>
        private async Task<IQueryable<LocationStructureEF>> CreateBaseQuery(DataQuery dataQuery)
        {
            var query = GetEntityRepository();

            new DataFilterBuilder<LocationStructureEF>()
                .AddFilterProvider(filter =>
                {
                    // A null filter value becomes an empty string, and the value is upper-cased
                    // before splitting.
                    var value = (filter.Value?.ToString() ?? "")
                                .ToString()
                                .ToUpper();

                    // HorizonFilter.OrganizationIds
                    if (filter.Member == "HorizonFilter.OrganizationIds")
                    {
                        // For example, " X , Y ," gives the set {X, Y}, because empty entries are
                        // dropped and the rest are trimmed. The set compares ignoring case, so
                        // upper-casing does not stop a match against OrganizationId.ToString(). An
                        // empty value gives an empty set, so IsEqualTo then matches nothing and
                        // IsNotEqualTo matches everything.
                        var splitValues = value
                            .Split(',', StringSplitOptions.RemoveEmptyEntries)
                            .Select(x => x.Trim())
                            .ToHashSet(StringComparer.OrdinalIgnoreCase);

                        // IsNotNull accepts every row and IsNull rejects every row, whatever the
                        // value holds.
                        if (filter.Operator == FilterOperator.IsNotNull)
                        {
                            return y => true;
                        }

                        if (filter.Operator == FilterOperator.IsNull)
                        {
                            return y => false;
                        }

                        if (filter.Operator == FilterOperator.IsEqualTo)
                        {
                            return y => splitValues.Contains(y.OrganizationId.ToString());
                        }

                        if (filter.Operator == FilterOperator.IsNotEqualTo)
                        {
                            return y => !splitValues.Contains(y.OrganizationId.ToString());
                        }
                    }

                    // Returns null for any other member, and for any other operator on this
                    // member, so this provider supplies no predicate for them.
                    return null;
                })
                .BuildAndApply(dataQuery.DataSourceRequest);

            return query;
        }



        /// <summary>
        /// Runs the horizon filter setup and then passes the set to the base overload that takes a
        /// query and applies the DataQuery.
        /// </summary>
        public override async Task<DataAccessResult<LocationStructure>> GetAllAsync(DataQuery dataQuery)
        {
            var query = await CreateBaseQuery(dataQuery);

            return await base.GetAllAsync(query, dataQuery);
        }

        /// <summary>
        /// Updates the FullPathName property in case one of the ancestors name is updated
        /// </summary>
        public async Task UpdateFullPathName(Guid id)
        {
            // Rebuilds the stored path for this single row only, using the parent's stored
            // FullPathName. Descendants are not touched, so after a rename they must be refreshed
            // top-down, each after its parent.
            var locationStructure = GetEntityRepository().Find(id);
            string parentFullPathName = string.Empty;

            if (locationStructure.ParentId.HasValue)
            {
                parentFullPathName = await GetEntityRepository()
                    .Where(x => x.Id == locationStructure!.ParentId)
                    .Select(x => x.FullPathName)
                    .FirstOrDefaultAsync();
            }

            if (!string.IsNullOrEmpty(parentFullPathName))
            {
                // For example, parent path "North \ Depot" and name "Bay 3" give "North \ Depot \
                // Bay 3". The separator is space, backslash, space.
                locationStructure.FullPathName = $"{parentFullPathName} \\ {locationStructure.Name}";
            }
            else
            {
                // A root unit, or a parent whose path is null or empty, falls back to the unit's
                // own name.
                locationStructure.FullPathName = locationStructure.Name;
            }

            _context.SaveChanges();
        }

        /// <summary>
        /// Loads one unit by id without change tracking, using an empty DataQuery.
        /// </summary>
        public async Task<DataAccessResult<LocationStructure>> GetAsNoTrackingAsync(Guid id)
        {
            var array = GetEntityRepository();
            return await base.GetAsync(array.AsNoTracking(), id, new DataQuery());
        }

        public async Task<DataAccessResult<LocationStructure>> GetAsNoTrackingAsync(List<Guid> ids, DataQuery dataQuery)
        {
            var initialQuery = await CreateBaseQuery(dataQuery);
            // The id list becomes a Contains condition in the query, and the results are not
            // tracked. An empty list returns no rows.
            return await base.GetAllAsync(initialQuery.Where(x => ids.Contains(x.Id)).AsNoTracking(), dataQuery);
        }

        public Task<DataAccessResult<LocationStructure>> GetAllForOrganizationAsync(Guid organizationId, DataQuery dataQuery)
        {
            // Exact OrganizationId match, passed through the base GetAllAsync with the caller's
            // DataQuery.
            var query = _context.LocationStructure
                .Where(e => e.OrganizationId == organizationId);
            return GetAllAsync(query, dataQuery);
        }

        public Task<DataAccessResult<LocationStructure>> GetAllByName(string name)
        {
            IQueryable<LocationStructureEF> query = _context.LocationStructure;

            // Exact equality on Name; prefix or partial matches are not found.
            query = query.Where(e => e.Name == name);

            return GetAllAsync(query, new DataQuery());
        }

        public async Task<string> GetName(Guid locationId)
        {
            var query = _context.LocationStructure;

            // Returns null when no unit has this id.
            string name = await query.Where(x => x.Id == locationId)
                .Select(x => x.Name)
                .FirstOrDefaultAsync();

            return name;
        }

        public async Task<string> GetFullPathName(Guid locationId)
        {
            var query = _context.LocationStructure;

            // Returns the stored path; null when the id is unknown.
            string name = await query.Where(x => x.Id == locationId)
                .Select(x => x.FullPathName)
                .FirstOrDefaultAsync();

            return name;
        }

        /// <summary>
        /// Ids of units with exactly this name. When parentId is given, the search is limited to
        /// that parent's direct children. When it is null, names are matched across the whole tree,
        /// not only among roots.
        /// </summary>
        public async Task<List<Guid>> GetAllLocationIds(string name, Guid? parentId)
        {
            IQueryable<LocationStructureEF> query = _context.LocationStructure;
            query = query.Where(x => x.Name == name);

            if (parentId.HasValue)
            {
                query = query.Where(x => x.ParentId == parentId);
            }

            return await query.Select(x => x.Id).ToListAsync();
        }

        public async Task<List<Guid>> GetAllLocationIdsByParentIds(List<Guid> ids)
        {
            // Direct children only, one level down. Rows with no parent are skipped before
            // Contains is tested.
            return await GetEntityRepository().Where(x => x.ParentId != null && ids.Contains(x.ParentId.Value)).Select(x => x.Id).ToListAsync();
        }

        public async Task<Guid?> GetLocationStructureParentId(Guid id)
        {
            var entityId = await _context.LocationStructure
                                        .Where(x => x.Id == id)
                                        .Select(x => x.ParentId)
                                        .FirstOrDefaultAsync();

            // A missing row yields null. A stored Guid.Empty is also reported as null, so callers
            // see both cases as "no parent".
            return entityId == Guid.Empty ? null : entityId;
        }

        public Task<DataAccessResult<LocationStructure>> GetAllManagedBy(Guid personId)
        {
            var query = _context.LocationStructure
                .Where(e => e.ManagedById == personId);
            // Units whose ManagedById equals the person, with an empty DataQuery, so no paging or
            // filters are applied.
            return GetAllAsync(query, new DataQuery());
        }

        public async Task<Guid?> GetLocationStructureManagedById(Guid id)
        {
            var entityId = await _context.LocationStructure
                                        .Where(x => x.Id == id)
                                        .Select(x => x.ManagedById)
                                        .FirstOrDefaultAsync();

            // The same Guid.Empty-to-null rule as GetLocationStructureParentId, here for the
            // managing person.
            return entityId == Guid.Empty ? null : entityId;
        }

        public async Task<Guid?> GetLocationStructureManagedByUserGroupId(Guid id)
        {
            var entityId = await _context.LocationStructure
                                        .Where(x => x.Id == id)
                                        .Select(x => x.ManagedByUserGroupId)
                                        .FirstOrDefaultAsync();

            // The same Guid.Empty-to-null rule, for the managing user group.
            return entityId == Guid.Empty ? null : entityId;
        }

        public Task<DataAccessResult<LocationStructure>> GetAllByFullPathName(string path)
        {
            IQueryable<LocationStructureEF> query = _context.LocationStructure;

            // Exact path match. Because separators are part of the stored text, the path must use
            // the " \ " form that UpdateFullPathName writes.
            query = query.Where(x => x.FullPathName == path);

            return GetAllAsync(query, new DataQuery());
        }

        public Task<DataAccessResult<LocationStructure>> GetAllAsNoTracking()
        {
            // Every unit visible under the context's query filters, without tracking.
            return GetAllAsync(_context.LocationStructure.AsNoTracking(), new DataQuery());
        }

        public Task<DataAccessResult<LocationStructure>> GetAllForOrganizationId(Guid organizationId)
        {
            return GetAllAsync(_context.LocationStructure.Where(x => x.OrganizationId == organizationId), new DataQuery());
        }

        public Task<bool> ExistsWithIgnoreQueryFilters(Guid id)
        {
            var query = GetEntityRepository();

            // IgnoreQueryFilters drops every global filter on the set, including rows marked
            // removed. The DralaDexId condition is therefore added by hand so that only units
            // of the context's horizon count.
            return query.IgnoreQueryFilters().AnyAsync(x => x.DralaDexId == _context.DralaDexId && x.Id == id);
        }

        /// <summary>
        /// With EF Core's default null semantics, a null parentId or organizationId matches rows
        /// where that column is null. A null parentId therefore checks name clashes among root
        /// units.
        /// </summary>
        public async Task<bool> ExistsAny(string name, Guid? parentId, Guid? organizationId)
        {
            return await _context.LocationStructure
                .Where(x => x.Name == name)
                .Where(x => x.OrganizationId == organizationId)
                .Where(x => x.ParentId == parentId)
                .AnyAsync();
        }

        /// <summary>
        /// Soft removal: the row stays, and only RemovedById and a UTC RemovedDate are set. The
        /// return value is the number of rows SaveChangesAsync reports as written.
        /// </summary>
        public async Task<int> RemoveLocation(Guid id, Guid userId)
        {
            var locationEntity = await GetEntityRepository().FindAsync(id);

            locationEntity.RemovedById = userId;
            locationEntity.RemovedDate = DateTime.UtcNow;
            return await _context.SaveChangesAsync();
        }

        /// <summary>
        /// True as soon as one unit names this person as its manager.
        /// </summary>
        public async Task<bool> ExistsAnyManagedBy(Guid personId)
        {
            return await _context.LocationStructure
                                .Where(x => x.ManagedById == personId)
                                .AnyAsync();
        }


        /// <summary>
        /// Root units of one organization, ordered by name. A null organizationId selects roots
        /// that have no organization, under EF Core null semantics.
        /// </summary>
        public async Task<DataAccessResult<LocationStructureListDto>> GetAllParentLocationStructureRelatedToOrganizationAsync(Guid? organizationId)
        {
            var query = _context.LocationStructure
                                .Where(x => x.OrganizationId == organizationId &&
                                            x.ParentId == null);


            // HasChildren is true when InverseParent has any element. It is evaluated inside the
            // projection, so no child rows are loaded.
            var _result = new DataAccessResult<LocationStructureListDto>(await query
               .OrderBy(x => x.Name)
                .Select(x => new LocationStructureListDto()
                {
                    Id = x.Id,
                    Name = x.Name,
                    FullPathName = x.FullPathName,
                    HasChildren = x.InverseParent != null && x.InverseParent.Any()
                }).ToListAsync());



            // Set MetaData
            _result.SetTotalCount(await query.CountAsync());

            // The total count comes from a second query over the same unordered filter, so it
            // equals the number of rows returned.
            return _result;

        }





        /// <summary>
        /// Lists units after CreateBaseQuery and ApplyDataQuery, optionally narrowed to one
        /// parent's direct children and to the units allowed by the access-level specification.
        /// </summary>
        public async Task<DataAccessResult<LocationStructureListDto>> GetAllChildLocationStructureAsync(DataQuery dataQuery, Guid? parentId,List<LocationStructureDataAccessLevel>? accessLevels)
        {
            var query = await CreateBaseQuery(dataQuery);
            query = query.ApplyDataQuery(dataQuery);
            if (parentId != null)
            {
                query = query.Where(x => x.ParentId == parentId);
            }
            // A null accessLevels list skips the access check entirely, while a non-null list is
            // turned into an expression by LocationStructureAccessibleSpecification.
            if (accessLevels != null)
            {
                LocationStructureAccessibleSpecification locationSpecification = new LocationStructureAccessibleSpecification(accessLevels);
                query = query.Where(locationSpecification.ToExpression());
            }

            // HasChildren is computed only when parentId is given. Without a parent every row
            // reports false, even if it has children.
            var _result = new DataAccessResult<LocationStructureListDto>(await query
                                    .OrderBy(x => x.Name)
                                    .Select(x => new LocationStructureListDto()
                                    {
                                        Id = x.Id,
                                        Name = x.Name,
                                        FullPathName = x.FullPathName,
                                        HasChildren = parentId != null && (x.InverseParent != null && x.InverseParent.Any()),
                                        ParentId = x.ParentId,
                                        OrganizationId = x.OrganizationId
                                    }).ToListAsync());

            // Set MetaData
            _result.SetTotalCount(await query.ApplyFilter(dataQuery.DataSourceRequest?.Filters).CountAsync());

            // The total count is taken from a separate query that reapplies the request's Filters
            // on top of the parent and access conditions.
            return _result;

        }

        public async Task<List<LocationStructureTypeDto>> GetLocationStructureTypeAsync()
        {

            // Reads every unit type as an id and name pair, unfiltered and in database order.
            return new(await _context.LocationStructureType.Select(x => new LocationStructureTypeDto()
                                                                    {
                                                                        Id = x.Id,
                                                                        Name = x.Name,
                                                                    }).ToListAsync());

        }
        /// <summary>
        /// Builds grid rows in two round trips. The first loads the unit fields. The second loads
        /// the non-system attribute values for exactly those unit ids, and the values are then
        /// attached in memory.
        /// </summary>
        public async Task<List<LocationStructureGridInlineDto>> GetAllForGridAsync(GetLocationStructureGridInLineListQuery dataQuery)
        {
            // Base query + filters
            var query = await CreateBaseQuery(dataQuery);
            // Applies the DataQuery before the optional organization filter. Both conditions end
            // up in the same query.
            query = query.ApplyDataQuery(dataQuery);

            // OrganizationId szűrő
            if (dataQuery.OrganizationId.HasValue)
            {
                query = query.Where(x => x.OrganizationId == dataQuery.OrganizationId.Value);
            }

            // --- LocationStructure inline (nem attribútum) DTO ---
            var entities = await query
                .Select(x => new LocationStructureGridInlineDto()
                {

                    Id = x.Id,
                    ParentId = x.ParentId,
                    Name = x.Name,
                    FullPathName = x.FullPathName,
                    Description = x.Description,
                    AddressCity = x.AddressCity,
                    AddressStreet = x.AddressStreet,
                    AddressZipCode = x.AddressZipCode,
                    PhoneNumbers = x.PhoneNumbers,
                    TerritorialCode = x.TerritorialCode,
                    LocationStructureTypeName = x.LocationStructureTypeId != null ? x.LocationStructureType.Name : null,
                    ManagedBy = x.ManagedById != null
                        ? new()
                        {
                            Id = x.ManagedBy!.Id,
                            FullName = x.ManagedBy.FirstName + " " + x.ManagedBy.LastName,
                            PhotoId = x.ManagedBy.PhotoFileResourceId,
                        }
                          : null,
                    ManagedByUserGroupName = x.ManagedByUserGroupId != null ? x.ManagedByUserGroup!.Name : null,
                    IdentificationNumber = x.IdentificationNumber
                })
                .ToListAsync();

            // --- Attribútumok aggregálása ID + AttributeId + IValue alapján ---

            var attributeValuesAggregated = await _context.LocationStructureAttributeValue
                .Where(x => entities.Select(y => y.Id).Contains(x.ParentId) &&
                            x.Definition!.SystemAttributeCode == null)
                .Select(x => new
                {
                    ParentId = x.ParentId,                                        // LocationStructure ID
                    AttributeName = x.Definition!.Name,                           // AttributeName
                    Value = x.DataType == 0
                                ? x.BitValue.GetValueOrDefault().ToString()                                     // Bool
                                : (int)x.DataType == 1
                                    ? x.DateTimeValue.HasValue
                                        ? x.DateTimeValue.GetValueOrDefault().ToString("yyyy-MM-dd HH:mm:ss")   // Date/Time
                                        : string.Empty
                                    : (int)x.DataType == 4
                                        ? x.DictionaryValue!.FullPathValue                                       // Lookup
                                        : (int)x.DataType == 5
                                            ? x.StringValue                                                      // String
                                            : (int)x.DataType == 11
                                                ? x.DecimalValue.ToString()                                      // Decimal
                                                : (int)x.DataType == 2
                                                    ? x.NumericValue.ToString()                                  // Numeric
                                                    : (int)x.DataType == 3
                                                        ? x.StringValue                                          // Textarea
                                                        : string.Empty,

                })
                .ToListAsync();

            // Groups values by unit and attribute name and joins each group with commas. For
            // example, two lookup values "Red" and "Blue" for "Color" on one unit become "Color" →
            // "Red,Blue". Dates use the "yyyy-MM-dd HH:mm:ss" format; other types have their own
            // conversions, and unlisted types give an empty string.
            var attributeValuesAggregated2 = attributeValuesAggregated
                .GroupBy(x => new { x.ParentId, x.AttributeName })       // Csoportosítás id és name alapján
                .Select(x => new                                                              // Értékek összefűzése
                {
                    ParentId = x.Key.ParentId,
                    AttributeName = x.Key.AttributeName,
                    Value = string.Join(",", x.Select(y => y.Value))
                });

            // Grouping on name guarantees one entry per attribute, so ToDictionary cannot meet a
            // duplicate key. Units with no attribute values get an empty dictionary, not null.
            entities.ForEach(x => x.Values = attributeValuesAggregated2.Where(y => y.ParentId == x.Id)
                                                                            .ToDictionary(k => k.AttributeName, v => v.Value));

            return entities;
        }

        /// <summary>
        /// Returns the path from the root down to the given unit, with one query per ancestor.
        /// </summary>
        public async Task<List<LocationStructure>> GetStack(Guid id)
        {
            List<LocationStructureEF> elements = new List<LocationStructureEF>();
            var entitity = await _context.LocationStructure
                .AsNoTracking()
                .FirstOrDefaultAsync(x => x.Id == id);
            Guid? parentId = entitity.ParentId; // Get the parent of the current entity
            elements.Add(entitity);
            // Climbs from the unit to its root. For example, with C under B under A the list fills
            // as [C, B, A] and the reverse gives [A, B, C]. A parent id that finds no row ends the
            // climb.
            while (parentId != null) 
            {
                LocationStructureEF? element = await _context.LocationStructure
                    .AsNoTracking()
                    .FirstOrDefaultAsync(x => x.Id ==  parentId);
                if (element != null)
                {
                    elements.Add(element);
                }

                parentId = element?.ParentId;
            }
            elements.Reverse();
            return MapEntityList(elements);
        }

        /// <summary>
        /// Collects the unit, its ancestors and all of its descendants, untracked. An unknown id
        /// returns an empty list.
        /// </summary>
        public async Task<List<LocationStructure>> GetFullBranchOfLocationStructure(Guid locationStructureid)
        {
            LocationStructureEF? entity = await _context.LocationStructure
                .AsNoTracking()
                .FirstOrDefaultAsync(x => x.Id == locationStructureid);
            if (entity == null) return new List<LocationStructure>();

                List<LocationStructureEF> elements = new List<LocationStructureEF>();
          
            Guid? parentId = entity.ParentId; // Get the parent of the current entity
            elements.Add(entity);
            while (parentId != null)
            {
                LocationStructureEF? element = await _context.LocationStructure
                    .AsNoTracking()
                    .FirstOrDefaultAsync(x => x.Id == parentId);
                if (element != null)
                {
                    elements.Add(element);
                }
                parentId = element?.ParentId;
            }
            // Descendants are appended depth-first after the ancestors. For example, a unit S
            // under P under R, with children C1 (which has D1) and C2, fills the list as [S, P, R,
            // C1, D1, C2]. After the reverse, the result is [C2, D1, C1, R, P, S].
            await RecursivlyGetChildren(entity.Id); // Get all children of the current entity 
            // Distinct compares the loaded objects, and each row here comes from its own untracked
            // query.
            elements = elements.Distinct().ToList(); // Remove duplicates
            elements.Reverse();
            return MapEntityList(elements);

            // The local function adds to the outer elements list and recurses once per child. It
            // therefore issues one query per node, and its recursion depth equals the height of
            // the subtree.
            async Task RecursivlyGetChildren(Guid parentId)
            {
                List<LocationStructureEF> children = await _context.LocationStructure
                    .AsNoTracking()
                    .Where(x => x.ParentId == (parentId)).ToListAsync(); // Get the children of the current entity

                foreach (var child in children)
                {
                    elements.Add(child); // Add the child to the list of elements
                    await RecursivlyGetChildren(child.Id); // Recursively get the children of the child
                }
            }
        }
        /// <summary>
        /// Maps each non-empty IdentificationNumber to the distinct ids of the units that carry it.
        /// A list with more than one id shows that units share the number.
        /// </summary>
        public async Task<Dictionary<string, List<Guid>>> GetLocationUnitIdsByIdentificationNumberAsync()
            {
                return await _context.LocationStructure
                    .Where(x => !String.IsNullOrEmpty(x.IdentificationNumber))
                    .GroupBy(x => x.IdentificationNumber)
                    .ToDictionaryAsync(
                        g => g.Key,                             // IdentificationNumber
                        g => g.Select(x => x.Id).Distinct().ToList()     // List<Guid> - distinct
                    );            }


        /// <summary>
        /// Climbs up to the given number of levels from startId, then returns that ancestor and
        /// every unit below it. For example, with level 1 and a unit B under A, the result is A
        /// plus all of A's descendants, B included. With level 0 it is startId and its own
        /// descendants.
        /// </summary>
        public async Task<List<Guid>> GetLocUnitsFromLevelDownAsync(Guid startId, int level)
        {
            // Negative levels return an empty list at once.
            if (level < 0)
                return new();

            var currentId = startId;

            // a keresett szintig visszalépünk a szülőkön keresztül
            for (int currentLevel = 0; currentLevel < level; currentLevel++)
            {
                var parentId = await _context.LocationStructure
                    .AsNoTracking()
                    .Where(x => x.Id == currentId)
                    .Select(x => x.ParentId)
                    .FirstOrDefaultAsync();

                // Reaching a root before the requested level stops the climb there, so a large
                // level just starts from the root. An unknown startId also stops here, and that id
                // is still returned on its own.
                if (parentId == null)
                    break;

                currentId = parentId.Value;
            }

            // Breadth-first search
            var result = new HashSet<Guid>();
            var queue = new Queue<Guid>();

            queue.Enqueue(currentId);
            result.Add(currentId);

            while (queue.Count > 0)
            {
                var parentId = queue.Dequeue();

                var childIds = await _context.LocationStructure
                    .AsNoTracking()
                    .Where(x => x.ParentId == parentId)
                    .Select(x => x.Id)
                    .ToListAsync();

                foreach (var childId in childIds)
                {
                    // HashSet.Add returns false for an id already seen, so no unit is queued twice
                    // and a ParentId loop cannot make the walk run forever.
                    if (result.Add(childId))
                        queue.Enqueue(childId);
                }
            }

            return result.ToList();
        }
        /// <summary>
        /// Returns every descendant id in depth-first order, one query per node, without the
        /// starting id itself. This differs from GetLocUnitsFromLevelDownAsync, which includes its
        /// starting unit.
        /// </summary>
        public async Task<List<Guid>> GetAllByParentIdRecursive(Guid parentId)
        {
            var result = new List<Guid>();

            await GetRecursive(parentId);

            return result;

            // Appends each child before descending into it. For example, P with children C1 (which
            // has D1) and C2 gives [C1, D1, C2].
            async Task GetRecursive(Guid parentId)
            {
                var childIds = await _context.LocationStructure
                    .Where(e => e.ParentId == parentId)
                    .Select(x => x.Id)
                    .ToListAsync();

                foreach (var childId in childIds)
                {
                    result.Add(childId);
                    await GetRecursive(childId);
                }
            }
        }

    }
}
