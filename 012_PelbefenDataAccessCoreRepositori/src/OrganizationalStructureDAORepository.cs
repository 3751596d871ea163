/*
 * Reads and updates organizational unit rows through an EF Core context. Results either go through
 * the base tree repository to become domain objects or are projected straight into list and grid
 * DTOs. Units form a hierarchy through ParentId, and each top-level unit sits under an
 * organization and, optionally, a domain controller. Several methods walk that chain upward with
 * one query per step, while descendant and ancestor-by-level lookups read
 * OrganizationalStructureTreeCache instead. CreateBaseQuery prepares the grid filter translations
 * used by the filtered listing methods, and SetDisabled writes directly to the database before
 * invalidating the shared tree cache.
 */
using AutoMapper;
using Kendo.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Query;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Contexts;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Specifications.OrganizationalStructures;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.DTO.Core.OrganizationalStructure;
using Pelbefen.Web.DTO.Core.Person;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Pelbefen.Utilities.Specifications;
using Pelbefen.Domain.Entities.AccessLevels.Levels;

namespace Pelbefen.DataAccess.Core.Repositories
{
    /// <summary>
    /// Database access repository for organizational structures.
    /// </summary>
    public class OrganizationalStructureDAORepository : TreeStructureDAORepository<OrganizationalStructure, OrganizationalStructureEF>
    {
        public OrganizationalStructureDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }
        /// <summary>
        /// Supplies the set that the base tree repository queries; methods below also reach the
        /// same set through _context.OrganizationalStructure.
        /// </summary>
        protected override DbSet<OrganizationalStructureEF> GetEntityRepository()
        {
            return _context.OrganizationalStructure;
        }

        /// <summary>
        /// Routes the request through CreateBaseQuery so the grid filter translations are
        /// registered, then hands the query and dataQuery to the base overload, which builds the
        /// DataAccessResult.
        /// </summary>
        public override async Task<DataAccessResult<OrganizationalStructure>> GetAllAsync(DataQuery dataQuery)
        {
            IQueryable<OrganizationalStructureEF> query = await CreateBaseQuery(dataQuery);

            return await base.GetAllAsync(query, dataQuery);
        }

        /// <summary>
        /// Rebuilds one unit's FullPathName from its parent's stored path, so the parent must
        /// already hold a current path; when several units change, parents need updating before
        /// their children. The id must exist, because Find returns null for an unknown key and the
        /// result is used without a check.
        /// </summary>
        public async Task<(int resultCount, string fullPathName)> UpdateFullPathName(Guid id)
        {
            OrganizationalStructureEF organizationalStructure = GetEntityRepository().Find(id);

            string ancestorsName = string.Empty;
            if (organizationalStructure.ParentId.HasValue)
            {
                // Takes the parent's whole stored path, not just its name. For example, parent
                // path "Acme \ Sales" and name "East" give "Acme \ Sales \ East".
                ancestorsName = await GetEntityRepository().Where(x => x.Id == organizationalStructure.ParentId).Select(x => x.FullPathName).FirstOrDefaultAsync();
            }
            else
            {
                // A top-level unit is prefixed with its organization's name; the domain controller
                // never appears in the path.
                ancestorsName = await _context.Organization.Where(x => x.Id == organizationalStructure.OrganizationId).Select(x => x.Name).FirstOrDefaultAsync();
            }

            // A missing or empty prefix leaves the path equal to the unit's own name.
            if (!string.IsNullOrEmpty(ancestorsName))
                organizationalStructure.FullPathName = ancestorsName + " \\ " + organizationalStructure.Name;
            else
                organizationalStructure.FullPathName = organizationalStructure.Name;

            // SaveChanges writes every pending change tracked by this context, not only this unit.
            // The count returned is the number of rows affected.
            return (_context.SaveChanges(), organizationalStructure.FullPathName);
        }

        /// <summary>
        /// Reads the unit without change tracking, so the returned data is not attached to the
        /// context. An empty DataQuery applies no grid filters.
        /// </summary>
        public async Task<DataAccessResult<OrganizationalStructure>> GetAsNoTrackingAsync(Guid id)
        {
            IQueryable<OrganizationalStructureEF> query = GetEntityRepository();

            return await base.GetAsync(query.AsNoTracking(), id, new DataQuery());
        }

        /// <summary>
        /// The id list is translated to an IN condition, so an empty list returns no rows.
        /// </summary>
        public async Task<DataAccessResult<OrganizationalStructure>> GetAsNoTrackingAsync(List<Guid> ids, DataQuery dataQuery)
        {
            return await base.GetAllAsync(GetEntityRepository().Where(x => ids.Contains(x.Id)).AsNoTracking(), dataQuery);
        }

        /// <summary>
        /// Keeps the units that have at least one AssetRelation row for the asset. These methods
        /// call the base overload directly, so CreateBaseQuery's filter translations are not
        /// registered for them.
        /// </summary>
        public Task<DataAccessResult<OrganizationalStructure>> GetAllForAssetAsync(Guid assetId, DataQuery dataQuery)
        {
            return GetAllAsync(_context.OrganizationalStructure.Where(e => _context.AssetRelation.Any(x => x.OrganizationalStructureId == e.Id && x.AssetId == assetId)), dataQuery);
        }

        /// <summary>
        /// Same pattern as the asset lookup, matched through
        /// ConfigurationItemOrganizationalStructure links.
        /// </summary>
        public Task<DataAccessResult<OrganizationalStructure>> GetAllForCIAsync(Guid ciId, DataQuery dataQuery)
        {
            return GetAllAsync(_context.OrganizationalStructure.Where(e => _context.ConfigurationItemOrganizationalStructure.Any(x => x.OrganizationalStructureId == e.Id && x.ConfigurationItemId == ciId)), dataQuery);
        }

        public Task<DataAccessResult<OrganizationalStructure>> GetAllForOrganizationAsync(Guid organizationId, DataQuery dataQuery)
        {
            return GetAllAsync(_context.OrganizationalStructure.Where(e => e.OrganizationId == organizationId), dataQuery);
        }

        public Task<DataAccessResult<OrganizationalStructure>> GetAllForOrganizationAsNoTrackingAsync(Guid organizationId)
        {
            return GetAllAsync(_context.OrganizationalStructure.Where(e => e.OrganizationId == organizationId).AsNoTracking(), new DataQuery());
        }

        /// <summary>
        /// Matches on DirectoryServiceObjectId and can return several units if more than one row
        /// carries the same value.
        /// </summary>
        public Task<DataAccessResult<OrganizationalStructure>> GetByDomainObjectIdAsync(string domainOuId)
        {
            return GetAllAsync(_context.OrganizationalStructure.Where(c => c.DirectoryServiceObjectId == domainOuId), new DataQuery());
        }

        public Task<DataAccessResult<OrganizationalStructure>> GetByDomainObjectIdAsNoTrackingAsync(string domainOuId)
        {
            return GetAllAsync(_context.OrganizationalStructure.Where(c => c.DirectoryServiceObjectId == domainOuId).AsNoTracking(), new DataQuery());
        }

        /// <summary>
        /// Returns only direct children, not deeper descendants.
        /// </summary>
        public Task<DataAccessResult<OrganizationalStructure>> GetAllByParentId(Guid parentId, DataQuery dataQuery)
        {
            return GetAllAsync(_context.OrganizationalStructure.Where(e => e.ParentId == parentId), dataQuery);
        }

        /// <summary>
        /// Serves a lazily expanded tree one level per call. With no ids it returns organizations.
        /// With an organization id, or a parentId that is itself an organization, it returns that
        /// organization's domain controllers and its top-level units that have no domain
        /// controller. Otherwise it returns the children of a unit or of a domain controller.
        /// </summary>
        public async Task<DataAccessResult<OrganizationalStructureListDto>> GetAllByOrganizationIdParentIdForList(Guid? organizationId, Guid? parentId, List<OrganizationalStructureDataAccessLevel> accessLevelParams, DataQuery dataQuery)
        {
            IQueryable<OrganizationalStructureEF> query = GetEntityRepository();

            // Disabled units are excluded at every level, including when deciding which
            // organizations and domain controllers appear.
            query = query.Where(x => !x.Disabled);

            List<OrganizationalStructureListDto> entites;

            // Initial loading (organizationId and parentId are NULL) - get all organizations
            if (!organizationId.HasValue && !parentId.HasValue)
            {
                // Organizations are derived from unit rows, so an organization with no enabled
                // unit does not appear. Distinct collapses the one-row-per-unit projection to one
                // row per organization, and hasChildren is fixed to true without checking.
                entites = await query.Select(x => new OrganizationalStructureListDto()
                {
                    Id = x.OrganizationId,
                    Name = x.Organization.Name,
                    OrganizationId = x.OrganizationId,
                    hasChildren = true
                })
                    .Distinct()
                    .ToListAsync();
            }
            // Initial Loading (OrganizationId exists, parentId is NULL) - get all domainControllers and organizationalStructures for given organizationId
            else if (organizationId.HasValue && !parentId.HasValue
                || (parentId.HasValue && await _context.Organization.AnyAsync(x => x.Id == parentId)))
            {
                // This branch is reached either with organizationId alone or with a parentId that
                // matches an organization, which is why both ids are accepted here. Each row's Id
                // is the domain controller id, so expanding that node sends the domain controller
                // id back as parentId and lands in the last branch.
                entites = await query.Where(x => (x.OrganizationId == organizationId || x.OrganizationId == parentId) && !x.ParentId.HasValue && (x.DomainControllerId.HasValue))
                    .Select(x => new OrganizationalStructureListDto()
                    {
                        Id = x.DomainControllerId.Value,
                        Name = x.DomainController.Name,
                        OrganizationId = x.OrganizationId,
                        DomainControllerId = x.DomainControllerId,
                        ParentId = x.OrganizationId,
                        hasChildren = true
                    })
                    .Distinct()
                    .ToListAsync();

                // Top-level units without a domain controller are listed directly under the
                // organization, beside the domain controller nodes, and report the organization as
                // their parent.
                List<OrganizationalStructureListDto> list = await query.Where(x => (x.OrganizationId == organizationId || x.OrganizationId == parentId) && !x.DomainControllerId.HasValue && !x.ParentId.HasValue).Select(x => new OrganizationalStructureListDto()
                {
                    Id = x.Id,
                    Name = x.Name,
                    FullPathName = x.FullPathName,
                    ParentId = x.OrganizationId,
                    OrganizationId = x.OrganizationId,
                    hasChildren = x.InverseParent.Any()
                })
                    .ToListAsync();

                // Domain controller rows come first and unit rows follow; no ordering is applied
                // in this branch.
                entites.AddRange(list);
            }
            // Loading children of organizationalStructure expect for the initial loading (parentId exists)
            else
            {
                // parentId can be a unit id (its children) or a domain controller id (its
                // top-level units within the given organization). The reported ParentId falls back
                // from ParentId to DomainControllerId to OrganizationId, so each row names the
                // node the client expanded.
                query = query.Where(e => e.ParentId == parentId || (e.DomainControllerId == parentId && !e.ParentId.HasValue && e.OrganizationId == organizationId));
                entites = await query.OrderBy(x => x.Name)
                    .Select(x => new OrganizationalStructureListDto()
                    {
                        Id = x.Id,
                        Name = x.Name,
                        FullPathName = x.FullPathName,
                        ParentId = x.ParentId.HasValue ? x.ParentId : (x.DomainControllerId.HasValue ? x.DomainControllerId : x.OrganizationId),
                        OrganizationId = x.OrganizationId,
                        hasChildren = x.InverseParent.Any()
                    }).ToListAsync();
            }

            DataAccessResult<OrganizationalStructureListDto> _result = new DataAccessResult<OrganizationalStructureListDto>(entites);
            // The count runs on query as filtered so far. In the first two branches it counts
            // enabled units, not the returned organization or domain controller rows, so it can
            // differ from the list length.
            _result.SetTotalCount(await query.CountAsync());
            return _result;
        }

        /// <summary>
        /// Builds, for each id, the chain of ids from the organization down to that id. A null list
        /// gives an empty result, and one path is produced per input id, in input order.
        /// </summary>
        public async Task<List<List<Guid>>> GetPathToRoot(List<Guid> childIds)
        {
            List<List<Guid>> result = new List<List<Guid>>();

            if (childIds == null) { return result; }

            foreach (var childId in childIds)
            {
                result.Add(await GetPath(childId));
            }

            // A path of length one means GetPath found no unit row for the id, as happens for a
            // domain controller or organization id. Any unit path holds at least the unit and its
            // organization.
            IEnumerable<List<Guid>> orgIds = result.Where(x => x.Count() == 1);

            // The organization is taken from the first resolved unit path. It is then used for
            // every lone domain controller id, so the input ids are expected to share one
            // organization.
            Guid? organizationId = result.FirstOrDefault(x => x.Count() > 1)?.First();

            foreach (List<Guid> orgId in orgIds)
            {
                Guid id = orgId.First();
                // A lone domain controller id gets its organization prefixed, giving
                // [organization, domain controller]. Lone ids that are not domain controllers stay
                // as they are.
                if (organizationId.HasValue && await _context.DomainController.AnyAsync(x => x.Id == id))
                    orgId.Insert(0, organizationId.Value);
            }

            return result;
        }

        /// <summary>
        /// Collects the child id, then each ancestor upward, then the top unit's domain controller
        /// and organization, and reverses the list. For example, C under B under top unit A with
        /// controller D in organization O is collected as [C, B, A, D, O] and returned as [O, D, A,
        /// B, C]. With the flag false the result is [A, B, C].
        /// </summary>
        private async Task<List<Guid>> GetPath(Guid childId, bool withOrganizationAndDomainController = true)
        {
            List<Guid> result = new List<Guid>() { childId };
            await AddParents(childId);
            result.Reverse();

            return result;

            async Task AddParents(Guid childId)
            {
                // Selects ParentId only for rows that have one, so a top-level unit and an unknown
                // id both yield null. Each level costs one query.
                Guid? id = await _context.OrganizationalStructure.Where(x => x.Id == childId && x.ParentId.HasValue).Select(x => x.ParentId).FirstOrDefaultAsync();
                if (id.HasValue)
                {
                    result.Add(id.Value);
                    await AddParents(id.Value);
                }
                else
                {
                    if (!withOrganizationAndDomainController)
                        return;

                    // Reached for the top unit, or for the starting id when it has no unit row.
                    var topUnit = await _context.OrganizationalStructure.Where(x => x.Id == childId).Select(x => new { x.OrganizationId, x.DomainControllerId }).FirstOrDefaultAsync();
                    // For an unknown id topUnit is null, so nothing is added and the path stays as
                    // the id alone.
                    if (topUnit != null)
                    {
                        if (topUnit.DomainControllerId.HasValue)
                        {
                            result.Add(topUnit.DomainControllerId.Value);
                        }
                    }
                    if (topUnit != null)
                    {
                        Guid organizationId = topUnit.OrganizationId;
                        result.Add(organizationId);
                    }
                }
            }
        }

        /// <summary>
        /// Registers a filter provider that turns grid filter descriptors into predicates on unit
        /// entities. Text comparisons upper-case both sides, so matching ignores case.
        /// </summary>
        private async Task<IQueryable<OrganizationalStructureEF>> CreateBaseQuery(DataQuery dataQuery)
        {
            DbSet<OrganizationalStructureEF> query = GetEntityRepository();

            DataFilterBuilder<OrganizationalStructureEF> builder = new DataFilterBuilder<OrganizationalStructureEF>();
            builder.AddFilterProvider(x =>
            {
                // A null filter value becomes an empty string, and Contains("") then matches every
                // non-null column value.
                string value = (x.Value?.ToString() ?? "").ToString().ToUpper();
                if (x.Member == nameof(OrganizationalStructureEF.Name))
                {
                    return (OrganizationalStructureEF y) => y.Name.ToUpper().Contains(value);
                }
                else if (x.Member == nameof(OrganizationalStructureEF.FullPathName))
                {
                    return (OrganizationalStructureEF y) => y.FullPathName.ToUpper().Contains(value);
                }
                else if (x.Member == nameof(OrganizationalStructureEF.Description))
                {
                    return (OrganizationalStructureEF y) => y.Description.ToUpper().Contains(value);
                }
                else if (x.Member == nameof(OrganizationalStructureEF.ManagedBy) + "." + nameof(OrganizationalStructureEF.ManagedBy.FullName))
                {
                    // ManagedBy.FullName is not stored; it is composed here from first and last
                    // name joined by one space, matching the FullName built in the projections
                    // below.
                    return (OrganizationalStructureEF y) => (y.ManagedBy.FirstName.ToUpper() + " " + y.ManagedBy.LastName.ToUpper())
                    .Contains(value);
                }
                else if (x.Member == nameof(OrganizationalStructureEF.ManagedByUserGroup) + "." + nameof(OrganizationalStructureEF.ManagedByUserGroup.Name))
                {
                    return (OrganizationalStructureEF y) => y.ManagedByUserGroup.Name.ToUpper().Contains(value);
                }
                else if (x.Member == nameof(Pelbefen.Web.DTO.Core.OrganizationalStructure.OrganizationalStructureDto.UserGroupsFormatted))
                {
                    // UserGroupsFormatted is a joined display string. Filtering on it matches when
                    // any related user group's DisplayName contains the value.
                    return (OrganizationalStructureEF y) => y.OrganizationalStructureRelations.Any(r => r.UserGroup.DisplayName.ToUpper().Contains(value));
                }
                else if (x.Member == "HorizonFilter" + "." + "OrganizationIds")
                {
                    // The value holds comma-separated organization ids. It is already upper-cased,
                    // so the set ignores case when compared with Guid.ToString output.
                    var splitValues = value.Split(',', StringSplitOptions.RemoveEmptyEntries)
                                .Select(x => x.Trim())
                                .ToHashSet(StringComparer.OrdinalIgnoreCase);

                    // IsNotNull keeps every unit and IsNull keeps none, whatever ids were given.
                    if (x.Operator == FilterOperator.IsNotNull)
                    {
                        return y => true;
                    }

                    if (x.Operator == FilterOperator.IsNull)
                    {
                        return y => false;
                    }

                    if (x.Operator == FilterOperator.IsEqualTo) // include
                    {
                        // IsEqualTo keeps only the listed organizations, and IsNotEqualTo keeps
                        // all the others. Any other operator falls through to null.
                        return y => splitValues.Contains(y.OrganizationId.ToString());
                    }
                    else if (x.Operator == FilterOperator.IsNotEqualTo) // exclude
                    {
                        return y => !splitValues.Contains(y.OrganizationId.ToString());
                    }

                }
                // Null is returned for members and operators not handled above.
                return null;
            });
            // The builder reads the filters from dataQuery.DataSourceRequest.
            builder.BuildAndApply(dataQuery.DataSourceRequest);

            return query;
        }

        /// <summary>
        /// Without grid filters, returns one level: the children of parentId, or the top-level
        /// units when parentId is null, since EF Core translates the null comparison to IS NULL.
        /// With filters, returns every matching unit of the organization plus the ancestors needed
        /// to show them as a tree.
        /// </summary>
        public async Task<DataAccessResult<OrganizationalStructureDto>> GetAllByOrganizationIdParentId(Guid organizationId, Guid? parentId, DataQuery dataQuery)
        {
            IQueryable<OrganizationalStructureEF> query;

            // Any filter switches from level-by-level loading to a whole-organization search.
            bool withFilter = dataQuery.DataSourceRequest?.Filters?.Any() ?? false;

            IQueryable<OrganizationalStructureEF> ouQeury = await CreateBaseQuery(dataQuery);
            query = ouQeury.Where(e => e.OrganizationId == organizationId);
            if (!withFilter)
            {
                query = query.Where(e => e.ParentId == parentId);
            }

            // Rows are sorted by Name after ApplyDataQuery has been applied.
            List<OrganizationalStructureDto> entites = await query.ApplyDataQuery(dataQuery).OrderBy(x => x.Name)
                .Select(x => new OrganizationalStructureDto()
                {
                    Id = x.Id,
                    Name = x.Name,
                    FullPathName = x.FullPathName,
                    Description = x.Description,
                    ManagedBy = x.ManagedById.HasValue ? new PersonDto
                    {
                        FullName = x.ManagedBy.FirstName + " " + x.ManagedBy.LastName
                    } : null,
                    ManagedByUserGroup = x.ManagedByUserGroupId.HasValue ? new Web.DTO.Core.UserGroup.UserGroupDto
                    {
                        Name = x.ManagedByUserGroup.Name,
                        DisplayName = x.ManagedByUserGroup.DisplayName
                    } : null,
                    ParentId = x.ParentId,
                    hasChildren = x.InverseParent.Any(),
                    UserGroupsFormatted = string.Join(", ", x.OrganizationalStructureRelations.Where(x => x.UserGroupId.HasValue).Select(x => x.UserGroup.DisplayName)),
                    IdentificationNumber = x.IdentificationNumber,
                    Disabled = x.Disabled,
                }).ToListAsync();


            if (withFilter)
            {
                List<Guid> toAdd = new List<Guid>();
                foreach (OrganizationalStructureDto item in entites)
                {
                    // Roots, and items whose parent is already loaded, need no ancestors added.
                    if (!item.ParentId.HasValue || entites.Any(x => x.Id == item.ParentId))
                        continue;

                    // With the flag false, GetPath returns the unit chain from the top unit down
                    // to the item, without the organization or domain controller. The item itself
                    // is already loaded and is skipped by the check below.
                    foreach (Guid pId in await GetPath(item.Id, false))
                    {
                        if (!entites.Any(x => x.Id == pId) && !toAdd.Contains(pId))
                            toAdd.Add(pId);
                    }
                }

                // Ancestor rows leave IdentificationNumber and Disabled unset, so those fields
                // keep their default values on the added rows.
                List<OrganizationalStructureDto> q = await _context.OrganizationalStructure.Where(x => toAdd.Contains(x.Id)).Select(x => new OrganizationalStructureDto
                {
                    Id = x.Id,
                    Name = x.Name,
                    FullPathName = x.FullPathName,
                    Description = x.Description,
                    ManagedBy = x.ManagedById.HasValue ? new PersonDto
                    {
                        FullName = x.ManagedBy.FirstName + " " + x.ManagedBy.LastName
                    } : null,
                    ManagedByUserGroup = x.ManagedByUserGroupId.HasValue ? new Web.DTO.Core.UserGroup.UserGroupDto
                    {
                        Name = x.ManagedByUserGroup.Name,
                        DisplayName = x.ManagedByUserGroup.DisplayName
                    } : null,
                    ParentId = x.ParentId,
                    hasChildren = x.InverseParent.Any(),
                    UserGroupsFormatted = string.Join(", ", x.OrganizationalStructureRelations.Where(x => x.UserGroupId.HasValue).Select(x => x.UserGroup.DisplayName)),
                }).ToListAsync();
                // Ancestors are appended after the sorted matches, not merged into the sort order.
                entites.AddRange(q);

                foreach (var item in entites)
                {
                    // hasChildren is recomputed from the loaded rows, so only branches that lead
                    // to a match can be expanded in the filtered view.
                    item.hasChildren = entites.Any(x => x.ParentId == item.Id);
                }
            }
            DataAccessResult<OrganizationalStructureDto> _result = new DataAccessResult<OrganizationalStructureDto>(entites);
            // The total counts the returned rows, added ancestors included.
            _result.SetTotalCount((entites.Count()));
            return _result;
        }

        /// <summary>
        /// Reads descendants from the cached tree rather than querying, and excludes parentId
        /// itself.
        /// </summary>
        public async Task<List<Guid>> GetAllByParentIdRecursive(Guid parentId)
        {
            OrganizationalStructureTreeCache.Tree tree = await OrganizationalStructureTreeCache.GetAsync(_context);
            return tree.GetDescendants(parentId, includeSelf: false);
        }

        /// <summary>
        /// Exact name match, so the same name under different parents returns several units.
        /// </summary>
        public Task<DataAccessResult<OrganizationalStructure>> GetAllByName(string name)
        {
            return GetAllAsync(_context.OrganizationalStructure.Where(e => e.Name == name), new DataQuery());
        }

        public Task<DataAccessResult<OrganizationalStructure>> GetAllManagedBy(Guid personId)
        {
            return GetAllAsync(_context.OrganizationalStructure.Where(e => e.ManagedById == personId), new DataQuery());
        }

        public async Task<string> GetOUName(Guid id)
        {
            return await _context.OrganizationalStructure.Where(x => x.Id == id).Select(x => x.Name).FirstOrDefaultAsync();
        }

        public async Task<string> GetOUDescription(Guid id)
        {
            return await _context.OrganizationalStructure.Where(x => x.Id == id).Select(x => x.Description).FirstOrDefaultAsync();
        }

        public async Task<string> GetFullPathName(Guid structureId)
        {
            return await _context.OrganizationalStructure.Where(x => x.Id == structureId).Select(x => x.FullPathName).FirstOrDefaultAsync();
        }

        /// <summary>
        /// An unknown id yields false, the same as an enabled unit.
        /// </summary>
        public async Task<bool> GetDisabled(Guid structureId)
        {
            return await _context.OrganizationalStructure.Where(x => x.Id == structureId).Select(x => x.Disabled).FirstOrDefaultAsync();
        }

        /// <summary>
        /// Returns null both for an unknown id and for a unit without a domain controller.
        /// </summary>
        public async Task<string> GetDomainControllerName(Guid structureId)
        {
            return await _context.OrganizationalStructure.Where(x => x.Id == structureId).Select(x => x.DomainController.Name).FirstOrDefaultAsync();
        }

        public async Task<string> GetDomainControllerAddress(Guid structureId)
        {
            return await _context.OrganizationalStructure.Where(x => x.Id == structureId).Select(x => x.DomainController.DomainControllerAddress).FirstOrDefaultAsync();
        }

        /// <summary>
        /// Walks upward from the unit and returns the first non-empty IdentificationNumber found,
        /// or null. The visited set ends the walk if an id repeats, and a missing row also ends it.
        /// For example, if C has none and its parent B has "42", the result is "42".
        /// </summary>
        public async Task<string?> GetOrganizationalStructureIdentificationNumber_LookingUpHierarchically(Guid structureId)
        {
            string result = null;
            HashSet<Guid> visited = new HashSet<Guid>();
            Guid? currentOrganizationalStructureId = structureId;

            while (currentOrganizationalStructureId.HasValue)
            {
                if (!visited.Add(currentOrganizationalStructureId.Value))
                    break;

                OrganizationalStructureEF structureEF = await _context.OrganizationalStructure.AsNoTracking().FirstOrDefaultAsync(x => x.Id == currentOrganizationalStructureId);
                if (structureEF == null)
                    break;

                if (!string.IsNullOrEmpty(structureEF.IdentificationNumber))
                {
                    result = structureEF.IdentificationNumber;
                    break;
                }

                currentOrganizationalStructureId = structureEF.ParentId;
            }

            return result;
        }

        /// <summary>
        /// Level 0 is the unit itself, 1 its parent, and so on. Only the number on exactly that
        /// level counts; there is no fallback above or below. For example, at level 2, a
        /// grandparent without a number gives null even if a higher ancestor has one.
        /// </summary>
        public async Task<string?> GetOrganizationalStructureIdentificationNumber_OnHierarchyLevel(Guid structureId, int hierarchyLevel)
        {
            HashSet<Guid> visited = new HashSet<Guid>();
            Guid? currentOrganizationalStructureId = structureId;
            int currentHierarchyLevel = 0;

            while (currentOrganizationalStructureId.HasValue)
            {
                if (!visited.Add(currentOrganizationalStructureId.Value))
                    break;

                // Once the walk passes the requested level, it stops.
                if (currentHierarchyLevel > hierarchyLevel)
                    break;

                OrganizationalStructureEF structureEF = await _context.OrganizationalStructure.AsNoTracking().FirstOrDefaultAsync(x => x.Id == currentOrganizationalStructureId);
                if (structureEF == null)
                    break;

                if (currentHierarchyLevel == hierarchyLevel && !string.IsNullOrEmpty(structureEF.IdentificationNumber))
                    return structureEF.IdentificationNumber;

                currentOrganizationalStructureId = structureEF.ParentId;
                currentHierarchyLevel++;
            }

            return null;
        }

        /// <summary>
        /// Climbs level steps up from startId and returns that ancestor's whole subtree, itself
        /// included. A negative level returns an empty list, and level 0 returns startId's own
        /// subtree.
        /// </summary>
        public async Task<List<Guid>> GetOrgUnitsFromLevelDownAsync(Guid startId, int level)
        {
            if (level < 0)
                return new List<Guid>();

            Guid ancestorId = await GetAncestorAtLevelAsync(startId, level);
            return await GetOrgUnitsDownwardAsync(ancestorId);
        }

        /// <summary>
        /// Stops early at a unit with no parent, so a level deeper than the hierarchy yields the
        /// top-level unit.
        /// </summary>
        private async Task<Guid> GetAncestorAtLevelAsync(Guid startId, int level)
        {
            OrganizationalStructureTreeCache.Tree tree = await OrganizationalStructureTreeCache.GetAsync(_context);
            Guid currentId = startId;

            for (int i = 0; i < level; i++)
            {
                Guid? parentId = tree.GetParentId(currentId);
                if (!parentId.HasValue)
                    break;

                currentId = parentId.Value;
            }

            return currentId;
        }

        /// <summary>
        /// Unlike GetAllByParentIdRecursive, the start id is included in the result.
        /// </summary>
        public async Task<List<Guid>> GetOrgUnitsDownwardAsync(Guid startId)
        {
            OrganizationalStructureTreeCache.Tree tree = await OrganizationalStructureTreeCache.GetAsync(_context);
            return tree.GetDescendants(startId, includeSelf: true);
        }

        /// <summary>
        /// FirstOrDefault yields Guid.Empty when no unit matches the DN within the organization;
        /// that is mapped to null.
        /// </summary>
        public async Task<Guid?> GetOrganizationalStructureIdByDomain(string dn, Guid organizationId)
        {
            Guid id = await _context.OrganizationalStructure.Where(x => x.DirectoryServiceDn == dn).Where(x => x.OrganizationId == organizationId).Select(x => x.Id).FirstOrDefaultAsync();
            return id == Guid.Empty ? null : id;
        }


        public async Task<List<Guid>> GetOrganizationalStructureIdsByDescription(string description)
        {
            return await _context.OrganizationalStructure.Where(x => x.Description == description).Select(x => x.Id).ToListAsync();
        }

        /// <summary>
        /// A missing row gives null from FirstOrDefault. The Guid.Empty check also maps a stored
        /// empty id to null.
        /// </summary>
        public async Task<Guid?> GetOrganizationalStructureParentId(Guid id)
        {
            Guid? val = await _context.OrganizationalStructure.Where(x => x.Id == id).Select(x => x.ParentId).FirstOrDefaultAsync();
            return val == Guid.Empty ? null : val;
        }

        public async Task<Guid?> GetOrganizationalStructureManagedById(Guid id)
        {
            Guid? val = await _context.OrganizationalStructure.Where(x => x.Id == id).Select(x => x.ManagedById).FirstOrDefaultAsync();
            return val == Guid.Empty ? null : val;
        }

        public async Task<Guid?> GetOrganizationalStructureManagedByUserGroupId(Guid id)
        {
            Guid? val = await _context.OrganizationalStructure.Where(x => x.Id == id).Select(x => x.ManagedByUserGroupId).FirstOrDefaultAsync();
            return val == Guid.Empty ? null : val;
        }

        /// <summary>
        /// Only relations that carry a UserGroupId are returned.
        /// </summary>
        public async Task<List<Guid>> GetOrganizationalStructureRelatedUserGroupIds(Guid id)
        {
            return await _context.OrganizationalStructure.Where(x => x.Id == id).SelectMany(x => x.OrganizationalStructureRelations).Where(osr => osr.UserGroupId.HasValue).Select(osr => osr.UserGroupId.Value).ToListAsync();
        }

        /// <summary>
        /// A null parentId applies no parent condition, so it matches the name under any parent.
        /// This differs from ExistsAny, where null means top level.
        /// </summary>
        public async Task<List<Guid>> GetAllStructureIds(string name, Guid? parentId)
        {
            IQueryable<OrganizationalStructureEF> query = _context.OrganizationalStructure;

            query = query.Where(x => x.Name == name);

            if (parentId.HasValue)
            {
                query = query.Where(x => x.ParentId == parentId);
            }

            return await query.Select(x => x.Id).ToListAsync();
        }

        public async Task<List<Guid>> GetAllStructureIds(string fullPathName)
        {
            return await _context.OrganizationalStructure.Where(x => x.FullPathName == fullPathName).Select(x => x.Id).ToListAsync();
        }

        public async Task<List<Guid>> GetAllStructureIdsByParentIds(List<Guid> ids)
        {
            return await GetEntityRepository().Where(x => x.ParentId.HasValue && ids.Contains(x.ParentId.Value)).Select(x => x.Id).ToListAsync();
        }

        public Task<DataAccessResult<OrganizationalStructure>> GetAllAsNoTracking()
        {
            return GetAllAsync(_context.OrganizationalStructure.AsNoTracking(), new DataQuery());
        }

        /// <summary>
        /// Global query filters are bypassed so that rows they hide, such as removed units, are
        /// still found. The DralaDexId condition restores the tenant restriction that the
        /// filters would otherwise have applied.
        /// </summary>
        public Task<bool> ExistsWithIgnoreQueryFilters(Guid id)
        {
            return GetEntityRepository().IgnoreQueryFilters().AnyAsync(x => x.DralaDexId == _context.DralaDexId && x.Id == id);
        }

        /// <summary>
        /// Null parentId and organizationId are compared as IS NULL, so a null parentId checks only
        /// top-level units.
        /// </summary>
        public async Task<bool> ExistsAny(string name, Guid? parentId, Guid? organizationId)
        {
            return await _context.OrganizationalStructure.Where(x=>x.Name == name).Where(x => x.OrganizationId == organizationId).Where(x => x.ParentId == parentId).AnyAsync();
        }

        /// <summary>
        /// Marks the unit as removed by setting the removed-by and removed-date fields instead of
        /// deleting the row. The id must exist, since FindAsync returns null otherwise.
        /// SaveChangesAsync also writes any other pending tracked changes.
        /// </summary>
        public async Task<int> RemoveStructure(Guid id, Guid userId)
        {
            OrganizationalStructureEF structure = await GetEntityRepository().FindAsync(id);
            structure.RemovedById = userId;
            structure.RemovedDate = DateTime.UtcNow;
            return await _context.SaveChangesAsync();
        }

        public async Task<bool> ExistsAnyManagedBy(Guid personId)
        {
            return await _context.OrganizationalStructure.Where(x => x.ManagedById == personId).AnyAsync();
        }

        /// <summary>
        /// Returns the chain from the top unit down to id, using one query per ancestor. The id
        /// must exist, because the first row is used without a check. The walk stops when a parent
        /// row is not found.
        /// </summary>
        public async Task<List<OrganizationalStructure>> GetStack(Guid id)
        {
            List<OrganizationalStructureEF> elements = new List<OrganizationalStructureEF>();
            OrganizationalStructureEF element = await _context.OrganizationalStructure.AsNoTracking().FirstOrDefaultAsync(x => x.Id == id);
            Guid? parentId = element.ParentId;
            elements.Add(element);

            while (parentId.HasValue)
            {
                OrganizationalStructureEF parent = await _context.OrganizationalStructure.AsNoTracking().FirstOrDefaultAsync(x => x.Id == parentId);
                if (parent != null)
                {
                    elements.Add(parent);
                }
                parentId = parent?.ParentId;
            }
            elements.Reverse();
            return MapEntityList(elements);
        }

        /// <summary>
        /// Returns a flat list. Disabled units are dropped unless includeDiabled is set, and a null
        /// parentId applies no parent condition, so every level is included. Null accessLevels
        /// skips the access specification entirely.
        /// </summary>
        public async Task<DataAccessResult<OrganizationalStructureListDto>> GetAllChildOrganizationalStructureAsync(DataQuery dataQuery, Guid? parentId, bool includeDiabled, List<OrganizationalStructureDataAccessLevel> accessLevels)
        {
            IQueryable<OrganizationalStructureEF> query = await CreateBaseQuery(dataQuery);

            query = query.ApplyDataQuery(dataQuery);

            if (!includeDiabled)
            {
                query = query.Where(x => !x.Disabled);
            }

            if (parentId.HasValue)
            {
                query = query.Where(x => x.ParentId == parentId);
            }

            if (accessLevels != null)
            {
                OrganizationalStructureAccessibleSpecification spec = new(accessLevels);
                query = query.Where(spec.ToExpression());
            }

            List<OrganizationalStructureListDto> result = await query
                .OrderBy(x => x.Name)
                .Select(x => new OrganizationalStructureListDto()
                {
                    Id = x.Id,
                    Name = x.Name,
                    FullPathName = x.FullPathName,
                    DomainControllerId = x.DomainControllerId,
                    ParentId = x.ParentId,
                    OrganizationId = x.OrganizationId,
                })
                .ToListAsync();

            DataAccessResult<OrganizationalStructureListDto> _result = new DataAccessResult<OrganizationalStructureListDto>(result);
            // The total is counted in a separate query with the request's filters applied through
            // ApplyFilter.
            _result.SetTotalCount(await query.ApplyFilter(dataQuery.DataSourceRequest?.Filters).CountAsync());

            return _result;
        }

        /// <summary>
        /// Groups enabled units by IdentificationNumber and maps each number to the distinct
        /// DirectoryServiceDn values of its units. Units lacking either value are left out.
        /// </summary>
        public async Task<Dictionary<string, List<string>>> GetOrgStructureDistinguishedNamesByIdentificationNumberAsync()
        {
            return await _context.OrganizationalStructure
                .Where(x => !x.Disabled && !string.IsNullOrEmpty(x.IdentificationNumber) && !string.IsNullOrEmpty(x.DirectoryServiceDn))
                .GroupBy(x => x.IdentificationNumber)
                .ToDictionaryAsync(g => g.Key, g => g.Select(x => x.DirectoryServiceDn).Distinct().ToList());
        }

        /// <summary>
        /// ExecuteUpdateAsync writes straight to the database without the change tracker, so a unit
        /// already tracked by this context keeps its old Disabled value in memory.
        /// </summary>
        public async Task SetDisabled(Guid ouId, bool value)
        {
            await _context.OrganizationalStructure
                .Where(x => x.Id == ouId)
                .ExecuteUpdateAsync(x =>
                    x.SetProperty(p => p.Disabled, value));

            // The shared tree cache is invalidated after the write so the tree-based lookups above
            // do not keep reusing the cached tree unchanged.
            OrganizationalStructureTreeCache.Invalidate();
        }
    }
}
