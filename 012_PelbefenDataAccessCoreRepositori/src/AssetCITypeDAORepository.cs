/*
 * Stores and queries asset/CI types through EF Core and returns them mapped to the domain
 * `AssetCIType` with AutoMapper. The base CRUD repository is given this DbSet to work on. Types
 * form a tree through `ParentId`: children are found by querying that column one level at a time,
 * and parents are found through the `InverseParent` collection. Localized names come from
 * translation entries filtered by `_context.UserLanguage`. Removing and cloning a type also reach
 * into sibling repositories built on the same `EntityContext`. Changes made by this class are only
 * tracked in that shared context, because nothing here calls SaveChanges.
 */
using AutoMapper;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Translations;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.AssetManagement.AssetCITypes;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Domain.Specifications.Assets;
using Pelbefen.Domain.Specifications.AssetTypes;
using Pelbefen.Domain.Specifications.ConfigurationItemTypes;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Specifications;
using Pelbefen.Web.DTO.CMDB.AssetCIType;
using System.Data;
using System.Linq.Expressions;
using AssetCIType = Pelbefen.Domain.Entities.AssetManagement.AssetCITypes.AssetCIType;

namespace Pelbefen.DataAccess.Core.Repositories;

/// <summary>
/// Generic CRUD repository with the domain type `AssetCIType` on the outside and the EF row
/// `AssetCITypeEF` underneath.
/// </summary>
public class AssetCITypeDAORepository(EntityContext context, IMapper mapper) : CRUDDAORepository<AssetCIType, AssetCITypeEF>(context, mapper)
{
    /// <summary>
    /// The base class does all its generic CRUD work against the set returned here.
    /// </summary>
    protected override DbSet<AssetCITypeEF> GetEntityRepository()
    {
        return _context.AssetCIType;
    }

    /// <summary>
    /// Looks up the tracked entity and changes its counter in memory, so the new value is written
    /// only when the shared context is saved later. An unknown id is ignored without error.
    /// </summary>
    public async Task EditLastAutoNumberWithoutCommit(Guid assetCITypeId, int lastAutoNumber)
    {
        var assetCITypeEntity = await GetEntityRepository().FindAsync(assetCITypeId);
        if (assetCITypeEntity != null)
        {
            assetCITypeEntity.LastAutoNumber = lastAutoNumber;
        }
    }


    public bool ExistsCITypeName(string name)
    {
        // Only entries in the current user's language are compared, so a name that exists only in
        // another language does not count as taken.
        return _context.AssetCIType.Any(x => x.Name.Entries.Any(x => x.LanguageCode == _context.UserLanguage && x.Text == name));
    }

    public async Task<bool> ExistsBySystemCode(Guid code)
    {
        return await _context.AssetCIType.AnyAsync(x => x.SystemTypeCode.HasValue && x.SystemTypeCode == code);
    }

    /// <summary>
    /// Returns direct children only, with their Name and FullPathName translations loaded.
    /// Grandchildren are not included.
    /// </summary>
    public DataAccessResult<AssetCIType> GetChilds(Guid id)
    {
        var data = GetEntityRepository()
            .Include(x => x.Name.Entries)
            .Include(x => x.FullPathName.Entries)
            .Where(c => c.ParentId == id)
            .ToList();

        return new DataAccessResult<AssetCIType>(mapper.Map<List<AssetCIType>>(data));
    }


    /// <summary>
    /// Returns every descendant of the given type in depth-first pre-order, and the root itself is
    /// left out. Example: root A has children B and C, and B has child D, which gives B, D, C.
    /// Descendants carry Name and Description translations but not FullPathName.
    /// </summary>
    public DataAccessResult<AssetCIType> GetChildsRecuresive(Guid cITypeId)
    {
        // Lazy local iterator that runs one untracked query per visited node to fetch that node's
        // direct children.
        IEnumerable<AssetCITypeEF> GetChilds(AssetCITypeEF cIType)
        {
            var childs = GetEntityRepository()
                .AsNoTracking()
                .Include(x => x.Name.Entries)
                .Include(x => x.Description.Entries)
                .Where(c => c.ParentId == cIType.Id)
                .ToList();

            foreach (var child in childs)
            {
                // Each child is yielded before its own subtree, which produces the pre-order.
                yield return child;
                foreach (var grandChild in GetChilds(child)) yield return grandChild;
            }
        }


        var root = GetEntityRepository()
            .Include(x => x.Name.Entries)
            .Include(x => x.FullPathName.Entries)
            .Include(x => x.Description.Entries)
            .FirstOrDefault(x => x.Id == cITypeId);

        // ToList forces the whole recursive walk to run here, before mapping.
        var descendants = GetChilds(root).ToList();

        return new DataAccessResult<AssetCIType>(mapper.Map<List<AssetCIType>>(descendants));
    }

    /// <summary>
    /// Walks upward from the given type by repeatedly finding the row whose children collection
    /// contains the current id. The result runs from the nearest parent to the top, and the
    /// starting type is excluded. Example: D under B under A, starting at D, gives [B, A]. The loop
    /// relies on the `ParentId` chain being free of cycles.
    /// </summary>
    public DataAccessResult<AssetCIType> GetParentsRecuresive(Guid cITypeId)
    {
        List<AssetCITypeEF> parents = new();
        Guid? parentId = cITypeId;

        while (parentId != null)
        {
            var parent = GetEntityRepository()
                .Include(x => x.Name.Entries)
                .FirstOrDefault(c => c.InverseParent.Any(p => p.Id == parentId));
            if (parent != null)
                parents.Add(parent);
            // When no parent is found, the id becomes null and the loop ends.
            parentId = parent?.Id;
        }
        return new DataAccessResult<AssetCIType>(mapper.Map<List<AssetCIType>>(parents));
    }

    /// <summary>
    /// Materializes the lazy id walk into a list in pre-order, with the start id excluded.
    /// </summary>
    public List<Guid> GetChildIdsRecursive(Guid assetCITypeId)
    {
        return GetChildIdsRecursiveInternal(assetCITypeId).ToList();
    }

    /// <summary>
    /// Same recursion as `GetChildsRecuresive`, but each level projects only the Id column, one
    /// query per node.
    /// </summary>
    private IEnumerable<Guid> GetChildIdsRecursiveInternal(Guid assetCITypeId)
    {
        var childIds = _context.AssetCIType
            .Where(x => x.ParentId == assetCITypeId)
            .Select(x => x.Id)
            .ToList();

        foreach (var childId in childIds)
        {
            yield return childId;
            foreach (var descendant in GetChildIdsRecursiveInternal(childId))
                yield return descendant;
        }
    }

    public async Task<Guid?> GetAssetCITypeIdBySystemTypeCode(Guid v)
    {
        var AssetTypeId = await _context.AssetCIType
            .Where(x => x.SystemTypeCode == v)
            .Select(x => x.Id)
            .FirstOrDefaultAsync();

        // If no row matches, FirstOrDefaultAsync yields Guid.Empty, which is reported as null.
        return AssetTypeId != Guid.Empty ? AssetTypeId : null;
    }

    public async Task<Guid?> GetAssetCITypeNameIdBySystemTypeCode(Guid v)
    {
        var nameId = await _context.AssetCIType
            .Where(x => x.SystemTypeCode == v)
            .Select(x => x.NameId)
            .FirstOrDefaultAsync();

        // An empty Guid result, meaning no match, is turned into null.
        return nameId == Guid.Empty ? null : nameId;
    }

    public async Task<Guid?> GetAssetCITypeFullNameIdBySystemTypeCode(Guid v)
    {
        var nameId = await _context.AssetCIType
            .Where(x => x.SystemTypeCode == v)
            .Select(x => x.FullPathNameId)
            .FirstOrDefaultAsync();

        // Same as above, but for the full-path-name translation id.
        return nameId == Guid.Empty ? null : nameId;
    }

    /// <summary>
    /// Returns null for an unknown id. Name and FullPathName are null when no entry exists in the
    /// user's language, because there is no fallback here.
    /// </summary>
    public async Task<AssetCITypeWithNameDto> GetAssetCITypeIdWithName(Guid assetTypeId)
    {
        var result = await _context.AssetCIType
            .Where(x => x.Id == assetTypeId)
            .Select(x => new AssetCITypeWithNameDto
            {
                Id = x.Id,
                Name = x.Name.Entries.Where(x => x.LanguageCode == _context.UserLanguage).Select(x => x.Text).FirstOrDefault(),
                FullPathName = x.FullPathName.Entries.Where(x => x.LanguageCode == _context.UserLanguage).Select(x => x.Text).FirstOrDefault(),
            })
            .FirstOrDefaultAsync();

        return result;
    }

    public Task<DataAccessResult<AssetCIType>> GetAlSystemAsync()
    {
        // Selects only types that carry a system type code, using a default query.
        return GetAllAsync(_context.AssetCIType.Where(c => c.SystemTypeCode != null), new DataQuery());
    }

    public Task<DataAccessResult<AssetCIType>> GetBySystemTypeCodeAsync(Guid systemTypeCode, DataQuery dataQuery = null)
    {
        // A null dataQuery is replaced with a fresh default one.
        return GetAllAsync(_context.AssetCIType.Where(c => c.SystemTypeCode == systemTypeCode), dataQuery ?? new DataQuery());
    }

    /// <summary>
    /// Access-level specifications are applied only when their lists are non-empty, so null or
    /// empty lists mean no restriction. Asking for `assetCI` (2) skips the availability filter
    /// entirely. Any other value keeps types available for that value or for 2. Example: asking for
    /// 0 returns types with `AwailableForAssetCI` 0 or 2.
    /// </summary>
    public Task<DataAccessResult<AssetCIType>> GetByAwaiableForAsync(int awaiableFor, List<AssetTypeDataAccessLevel> accessLevels, List<ConfigurationItemTypeDataAccessLevel> ciAccessLevels, DataQuery dataQuery)
    {
        int assetCI = 2;

        IQueryable<AssetCITypeEF> query = _context.AssetCIType;

        if (accessLevels != null && accessLevels.Any())
        {
            query = query.Where(new AssetTypeAccessibleSpecification(accessLevels).ToExpression());
        }
        if (ciAccessLevels != null && ciAccessLevels.Any())
        {
            query = query.Where(new ConfigurationItemTypeAccessibleSpecification(ciAccessLevels).ToExpression());
        }

        if (awaiableFor == assetCI)
            return GetAllAsync(query, dataQuery);

        return GetAllAsync(query.Where(c => c.AwailableForAssetCI == awaiableFor || c.AwailableForAssetCI == assetCI), dataQuery);
    }

    public async Task<DataAccessResult<AssetCIType>> GetAllClientByAwaiableForAsync(int awaiableFor, Guid userId, List<AssetDataAccessLevel> accessLevels, DataQuery dataQuery)
    {

        int assetCI = 2;

        // Unlike `GetByAwaiableForAsync`, the availability filter is always applied here, even
        // when 2 is requested.
        IQueryable<AssetCITypeEF> query = _context.AssetCIType.Where(c => c.AwailableForAssetCI == awaiableFor || c.AwailableForAssetCI == assetCI);

        // With value 0 and access levels present, a type is kept if at least one of its assets
        // passes the asset access specification. In every other case, a type is kept if at least
        // one of its assets is used or managed by `userId`.
        if (awaiableFor == 0)
        {
            if (accessLevels?.Any() == true)
            {
                var filter = new AssetAccessibleSpecification(accessLevels);

                // The specification needs the manager-to-subordinate map for every distinct user
                // named in the access levels. It is loaded through a repository sharing this
                // context.
                var userIds = accessLevels.DistinctBy(x => x.UserId).Select(x => x.UserId).ToList();
                var organizationPersonDAORepository = new OrganizationPersonDAORepository(_context, mapper);
                filter.ManagerSubordinates = await organizationPersonDAORepository.GetAllManagerSubordinateDictionary(userIds);

                // A count of at least one is the same test as Any: the type is kept if it has any
                // accessible asset.
                query = query.Where(x => _context.Asset.Where(a => a.AssetTypeId == x.Id).Where(filter.ToExpression()).Count() >= 1);
            }
            else
            {
                query = query.Where(x => _context.Asset.Any(a => a.AssetTypeId == x.Id
                       && (
                        a.UsedById == userId
                        || a.ManagedById == userId
                       )));
            }
        }
        else
        {
            query = query.Where(x => _context.Asset.Any(a => a.AssetTypeId == x.Id
                && (
                 a.UsedById == userId
                 || a.ManagedById == userId
                )));
        }

        return await GetAllAsync(query, dataQuery);
    }

    public Task<DataAccessResult<AssetCIType>> GetAllAsNoTrackingAsync(DataQuery dataQuery = null)
    {
        // Rows are loaded without change tracking, so edits to the results are not picked up by a
        // later save.
        return GetAllAsync(_context.AssetCIType.AsNoTracking(), dataQuery ?? new DataQuery());
    }

    public async Task<List<AssetCITypeWithNameDto>> GetAllAssetCITypeIdWithName()
    {
        var db = _context.AssetCIType;
        // The language is read once into a local so the query uses it as a parameter.
        var language = _context.UserLanguage;

        var result = await db
            .Select(x => new AssetCITypeWithNameDto
            {
                Id = x.Id,
                Name = x.Name.Entries.OrderBy(e => e.LanguageCode == language ? 0 : 1).ThenBy(e => e.LanguageCode).Select(e => e.Text).FirstOrDefault(),
                FullPathName = x.FullPathName.Entries.OrderBy(e => e.LanguageCode == language ? 0 : 1).ThenBy(e => e.LanguageCode).Select(e => e.Text).FirstOrDefault(),
            })
            .ToListAsync();

        return result;
    }

    /// <summary>
    /// Returns null both for an unknown id and when no name exists in the user's language.
    /// </summary>
    public async Task<string> GetAssetCITypeName(Guid id)
    {
        var name = await _context.AssetCIType
            .Where(x => x.Id == id)
            .Select(x => x.Name.Entries.Where(x => x.LanguageCode == _context.UserLanguage).Select(x => x.Text).FirstOrDefault())
            .FirstOrDefaultAsync();

        return name;
    }

    public async Task<string> GetMask(Guid CITypeId)
    {
        // Returns null when the id is unknown.
        return await _context.AssetCIType
            .Where(x => x.Id == CITypeId)
            .Select(x => x.Mask)
            .FirstOrDefaultAsync();
    }

    public async Task<string> GetCode(Guid typeId)
    {
        return await _context.AssetCIType
            .Where(x => x.Id == typeId)
            .Select(x => x.Code)
            .FirstOrDefaultAsync();
    }

    public async Task<string> GetAssetListDisplayValueMask(Guid assetCITypeId)
    {
        return await _context.AssetCIType
            .Where(x => x.Id == assetCITypeId)
            .Select(x => x.AssetListDisplayValueMask)
            .FirstOrDefaultAsync();
    }

    /// <summary>
    /// An unknown id gives 0, which cannot be told apart from a stored counter of 0.
    /// </summary>
    public async Task<int> GetLastAutoNumber(Guid assetCITypeId)
    {
        return await _context.AssetCIType
            .Where(x => x.Id == assetCITypeId)
            .Select(x => x.LastAutoNumber)
            .FirstOrDefaultAsync();
    }

    /// <summary>
    /// Loads the id and counter of every type in one query, keyed by the unique Id.
    /// </summary>
    public async Task<Dictionary<Guid, int>> GetAssetCITypeIdLastAutoNumberDictionary()
    {
        return await _context.AssetCIType
        .Select(x => new { x.Id, x.LastAutoNumber })
        .ToDictionaryAsync(x => x.Id, x => x.LastAutoNumber);
    }

    /// <summary>
    /// An unknown id gives 0.
    /// </summary>
    public async Task<int> GetAwailableForAssetCI(Guid id)
    {
        return await _context.AssetCIType
           .Where(x => x.Id == id)
           .Select(x => x.AwailableForAssetCI)
           .FirstOrDefaultAsync();
    }

    /// <summary>
    /// Deletes the relation permits where this type is the parent, then those where it is the
    /// child, and only then marks the type itself as deleted. That order clears permits that point
    /// at the type before the type goes.
    /// </summary>
    public override async Task RemoveAsync(Guid id)
    {
        var cirpContext = new CIRelationPermitDAORepository(_context, mapper);
        var entity = await GetEntityRepository().FindAsync(id);

        var res = await cirpContext.GetAllForCITypeAsync(id, new DataQuery());
        // Both permit lists are materialized before any removal, so the deletions do not disturb
        // the sets being iterated.
        var cirps = res.Data.ToList();

        res = await cirpContext.GetAllInverseForCITypeAsync(id, new DataQuery());
        var cirpsInverted = res.Data.ToList();

        foreach (var cirp in cirps)
        {
            await cirpContext.RemoveAsync(cirp.Id);
        }

        foreach (var cirpInverse in cirpsInverted)
        {
            await cirpContext.RemoveAsync(cirpInverse.Id);
        }

        // Only marks the entity as deleted in the shared context. Saving happens elsewhere.
        GetEntityRepository().Remove(entity);
    }

    public override async Task<Guid> CloneAsync(Guid id, string cloneName)
    {
        // 🔹 1) Hauptobjekt laden (mit Joins)
        var res = await GetAsync(
            id,
            new DataQuery()
                .AddWith("Name.Entries")
                .AddWith("Description.Entries")
                .AddWith("FullPathName.Entries")
                .AddWith("ConfigurationItemRelationPermitParentConfigurationItemType"));

        // The loaded object itself becomes the clone by giving it new ids below.
        var copy = res.Data[0];

        // 🔹 2) Attribute laden
        var faContext = new AssetCITypeFormAttributeDAORepository(_context, mapper);
        // Must run before the Id is replaced further down, because it still uses the original
        // type's id to fetch its form attributes.
        var res2 = await faContext.GetAllForCITypeAsync(copy.Id, new DataQuery());
        var formAttributes = res2.Data;

        // 🔹 3) CIRelationPermit laden
        var cirpContext = new CIRelationPermitDAORepository(_context, mapper);
        var res3 = await cirpContext.GetAllForCITypeAsync(id,
            new DataQuery().AddWith("ConfigurationItemRelationType").AddWith("ChildConfigurationItemType"));
        var cirps = res3.Data.ToList();

        res3 = await cirpContext.GetAllInverseForCITypeAsync(id,
            new DataQuery().AddWith("ConfigurationItemRelationType").AddWith("ParentConfigurationItemType"));
        var cirpsInverted = res3.Data.ToList();

        // 🔹 4) Kopie vorbereiten
        copy.Id = Guid.NewGuid();
        // Clearing the system code keeps the clone from being treated as a system type by
        // `ExistsBySystemCode` and similar lookups.
        copy.SystemTypeCode = null;

        // Every translation and entry gets a fresh id, so the copy does not share translation rows
        // with the source.
        copy.Name.Id = Guid.NewGuid();
        foreach (var entry in copy.Name.Entries)
        {
            entry.Id = Guid.NewGuid();
            entry.TranslationId = copy.Name.Id;
            entry.Text = entry.Text + " (Copy)";
        }
        copy.NameId = copy.Name.Id;


        // Description is optional. Its entries are re-keyed, but their text is kept without a
        // suffix.
        if (copy.Description != null)
        {
            copy.Description.Id = Guid.NewGuid();
            foreach (var entry in copy.Description.Entries)
            {
                entry.Id = Guid.NewGuid();
                entry.TranslationId = copy.Description.Id;
            }
            copy.DescriptionId = copy.Description.Id;
        }


        copy.FullPathName.Id = Guid.NewGuid();
        foreach (var entry in copy.FullPathName.Entries)
        {
            // An entry whose Id matches a Name entry that was already re-keyed is skipped, so it
            // does not get a second new id or a second " (Copy)" suffix.
            if (!copy.Name.Entries.Any(x => x.Id == entry.Id))
            {
                entry.Id = Guid.NewGuid();
                entry.TranslationId = copy.FullPathName.Id;
                entry.Text = entry.Text + " (Copy)";
            }
        }
        copy.FullPathNameId = copy.FullPathName.Id;

        // Applies only when the domain type implements `INamed`. A non-empty `cloneName` replaces
        // the name, and otherwise " (Copy)" is appended.
        if (copy is INamed named)
        {
            if (!string.IsNullOrEmpty(cloneName))
            {
                named.Name = cloneName;
            }
            else
            {
                named.Name = named.Name + " (Copy)";
            }
        }

        // 🔹 5) Attribute neu anlegen
        foreach (var fa in formAttributes)
        {
            // Each form attribute gets a new id and is repointed at the clone before being added.
            fa.Id = Guid.NewGuid();
            fa.AssetCITypeId = copy.Id;
            await faContext.AddAsync(fa);
        }

        // 🔹 6) AssetCIType hinzufügen
        await AddAsync(copy);

        // 🔹 7) CIRelationPermits neu anlegen
        foreach (var cirp in cirps)
        {
            cirp.Id = Guid.NewGuid();
            // The permit's parent type is pointed at the clone by overwriting `ParentCIType.Id`.
            cirp.ParentCIType.Id = copy.Id;
            await cirpContext.AddAsync(cirp);
        }

        foreach (var cirpInverse in cirpsInverted)
        {
            cirpInverse.Id = Guid.NewGuid();
            // For inverse permits, the child side is pointed at the clone instead.
            cirpInverse.ChildCIType.Id = copy.Id;
            await cirpContext.AddAsync(cirpInverse);
        }

        // Returns the clone's new id. All additions are still only tracked and not yet saved.
        return copy.Id;
    }
}
