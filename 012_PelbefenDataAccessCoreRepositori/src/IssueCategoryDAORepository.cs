/*
 * Reads help-desk issue categories, which form a parent/child tree of EF entities whose name,
 * description and full path are stored as per-language translation entries. Results come back as
 * domain objects or as grid DTOs. Most list methods build an IQueryable over the context's
 * IssueCategory set and may eager-load the translation entries. They then narrow it by issue type,
 * parent or an access-level specification, order it by OrderIndex, and pass it with a query object
 * to the inherited GetAllAsync or GetAsync. Single-value lookups work by id, system code, name or
 * full path in the user's language and turn a missing or default Guid into null. Tree helpers
 * follow ParentId links with one query per level, either to collect ancestors or to find an
 * inherited issue number mask.
 */
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Core.Tags;
using Pelbefen.Web.DTO.HelpDesk.IssueCategory;
using Pelbefen.Web.DTO.HelpDesk.IssueCategory.Queries;
using Pelbefen.Web.DTO.HelpDesk.IssueType;
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.DataAccess.Entities.Models.Translations;
using Pelbefen.Domain.Specifications.Issues;
using IssueCategory = Pelbefen.Domain.Entities.HelpDdesk.IssueCategory;
using System.Linq.Expressions;
using LinqKit;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.AccessLevels;

namespace Pelbefen.DataAccess.Core.Repositories
{
    /// <summary>
    /// Binds the generic tree repository to the domain IssueCategory and the EF IssueCategoryEF
    /// type, and supplies its backing set through GetEntityRepository.
    /// </summary>
    public class IssueCategoryDAORepository : TreeStructureDAORepository<IssueCategory, IssueCategoryEF>
    {
        public IssueCategoryDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// The inherited repository logic and GetExternalKey both read through this set.
        /// </summary>
        protected override DbSet<IssueCategoryEF> GetEntityRepository()
        {
            return _context.IssueCategory;
        }

        /// <summary>
        /// Finds a sibling with the same name under the same parent and issue type, comparing
        /// against the first name entry in the user's language; a null parentId or issueType
        /// matches rows whose column is null, because EF Core compares nullable values with C# null
        /// semantics by default.
        /// </summary>
        public bool ExistsCategory(Guid? parentId, string name, Guid? issueType)
        {
            return _context.IssueCategory.Any(x => x.IssueTypeId == issueType && x.ParentId == parentId && x.Name.Entries.First(y => y.LanguageCode == _context.UserLanguage).Text == name);
        }

        /// <summary>
        /// IgnoreQueryFilters lifts any global filters on the set, so that rows with RemovedDate
        /// set can be returned; the Where then keeps only those rows.
        /// </summary>
        public Task<DataAccessResult<IssueCategory>> GetAllDeleted() => base.GetAllAsync(_context.IssueCategory.IgnoreQueryFilters().Where(x => x.RemovedDate != null), new DataQuery());
        /// <summary>
        /// Uses the same match as ExistsCategory but returns the rows ordered by OrderIndex;
        /// AsNoTracking keeps them out of the change tracker, so edits to them are not saved with
        /// the context.
        /// </summary>
        public Task<DataAccessResult<IssueCategory>> GetAllWithName(Guid? parentId, string name, Guid? issueType)
        {
            return base.GetAllAsync(_context.IssueCategory.Where(x => x.IssueTypeId == issueType && x.ParentId == parentId && x.Name.Entries.First(y => y.LanguageCode == _context.UserLanguage).Text == name)
                .OrderBy(x => x.OrderIndex)
                .AsNoTracking(),
                new DataQuery());
        }

        /// <summary>
        /// Loads every category with all three translation collections, using a default DataQuery.
        /// </summary>
        public Task<DataAccessResult<IssueCategory>> GetAllWithTranslatesAsync()
            => base.GetAllAsync(_context.IssueCategory
                .Include(x => x.Name.Entries)
                .Include(x => x.Description.Entries)
                .Include(x => x.FullPathName.Entries), new DataQuery());

        #region Generic Repo override

        //Für Den Autocomplete
        public Task<DataAccessResult<IssueCategory>> GetAllAsync(GetIssueCategoryListQuery dataQuery)
        {
            // The three Includes load the translation entries together with each category.
            IQueryable<IssueCategoryEF> global = _context.IssueCategory
                .Include(x => x.Name.Entries)
                .Include(x => x.Description.Entries)
                .Include(x => x.FullPathName.Entries);


            // A null IssueTypeId applies no type filter, so categories of every type, including
            // untyped ones, are returned.
            if (dataQuery.IssueTypeId != null)
            {
                global = global.Where(x => x.IssueTypeId == dataQuery.IssueTypeId);
            }

            // Ordering is applied here, before the query is handed to the base together with the
            // caller's query object.
            global = global.OrderBy(x => x.OrderIndex);

            return base.GetAllAsync(global, dataQuery);
        }

        //Für Die Filter-Autocompletes
        public Task<DataAccessResult<IssueCategory>> GetAllAsync(GetIssueCategoryListForFilterSelectQuery dataQuery)
        {
            // Unlike the overload above, this one never filters by issue type.
            IQueryable<IssueCategoryEF> global = _context.IssueCategory
                .Include(x => x.Name.Entries)
                .Include(x => x.Description.Entries)
                .Include(x => x.FullPathName.Entries);

            global = global.OrderBy(x => x.OrderIndex);

            return base.GetAllAsync(global, dataQuery);
        }

        /// <summary>
        /// Applies the same type filter and ordering as the autocomplete list, then passes the
        /// requested ids with the query to the base GetAsync.
        /// </summary>
        public Task<DataAccessResult<IssueCategory>> GetAsync(List<Guid> ids, GetIssueCategoryListQuery dataQuery)
        {
            IQueryable<IssueCategoryEF> global = _context.IssueCategory
                .Include(x => x.Name.Entries)
                .Include(x => x.Description.Entries)
                .Include(x => x.FullPathName.Entries);

            if (dataQuery.IssueTypeId != null)
            {
                global = global.Where(x => x.IssueTypeId == dataQuery.IssueTypeId);
            }

            global = global.OrderBy(x => x.OrderIndex);

            return base.GetAsync(global, ids, dataQuery);
        }

        /// <summary>
        /// Same as the overload above but without a type filter.
        /// </summary>
        public Task<DataAccessResult<IssueCategory>> GetAsync(List<Guid> ids, GetIssueCategoryListForFilterSelectQuery dataQuery)
        {
            IQueryable<IssueCategoryEF> global = _context.IssueCategory
                .Include(x => x.Name.Entries)
                .Include(x => x.Description.Entries)
                .Include(x => x.FullPathName.Entries);

            global = global.OrderBy(x => x.OrderIndex);

            return base.GetAsync(global, ids, dataQuery);
        }

        /// <summary>
        /// A null parentId selects root categories; ommitIncludes set to true skips loading the
        /// translation collections for every returned row.
        /// </summary>
        public Task<DataAccessResult<IssueCategory>> GetAllForParentAsync(Guid? parentId, Guid? issueTypeId = null,bool ommitIncludes = false)
        {
            IQueryable<IssueCategoryEF> global = _context.IssueCategory;
            if (!ommitIncludes)
            {
                global = global
                .Include(x => x.Name.Entries)
                .Include(x => x.Description.Entries)
                .Include(x => x.FullPathName.Entries);
            }
                
            global = global.Where(x => x.ParentId == parentId);

            if (issueTypeId != null)
            {
                global = global.Where(x => x.IssueTypeId == issueTypeId);
            }

            global = global.OrderBy(x => x.OrderIndex);

            // A fresh DataQuery is passed, so no caller paging or search settings apply.
            return base.GetAllAsync(global, new DataQuery());
        }

        /// <summary>
        /// Returns only categories the given access levels allow, as decided by
        /// IssueCategoryAccessibleSpecification.
        /// </summary>
        public Task<DataAccessResult<IssueCategory>> GetAllAsync(List<IssueCategoryDataAccessLevel> accessLevels, GetIssueCategoryListQuery dataQuery)
        {
            var specification = new IssueCategoryAccessibleSpecification(accessLevels).ToExpression();
            // AsSplitQuery loads each included collection with its own SQL statement instead of
            // one join across all three collections.
            var global = _context.IssueCategory
                .Include(x => x.Name.Entries)
                .Include(x => x.Description.Entries)
                .Include(x => x.FullPathName.Entries)
                .AsSplitQuery();

            // A non-empty IssueTypeIds list keeps categories of those types plus every untyped
            // category.
            if (dataQuery.IssueTypeIds?.Any() == true)
            {
                global = global.Where(x => dataQuery.IssueTypeIds.Contains(x.IssueTypeId.Value) || x.IssueTypeId == null);
            }

            if (dataQuery.IssueTypeId != null)
            {
                // Keeps categories of this type, plus untyped categories that have at least one
                // direct child of this type; for example, an untyped parent with a child of type T
                // is kept for T, while an untyped parent whose children are all untyped is
                // dropped.
                global = global.Where(x => x.IssueTypeId == dataQuery.IssueTypeId || (x.IssueTypeId == null && _context.IssueCategory.Any(c => c.Parent.Id == x.Id && c.IssueTypeId == dataQuery.IssueTypeId)));
            }

            global = global.OrderBy(x => x.OrderIndex);
            global = global.Where(specification); //Muss hier aufgerufen werden, weil sonst ein Fehler bzgl. dem .Any Ausdruck kommt.

            return base.GetAllAsync(global, dataQuery);
        }

        /// <summary>
        /// Uses the same type and access filters as the list above, but projects straight into
        /// IssueCategoryInlineDto inside the query, so no Includes are needed.
        /// </summary>
        public async Task<DataAccessResult<IssueCategoryInlineDto>> GetAllForGridAsync(List<IssueCategoryDataAccessLevel> accessLevels, GetIssueCategoryInlineListQuery dataQuery)
        {
            var specification = new IssueCategoryAccessibleSpecification(accessLevels).ToExpression();
            IQueryable<IssueCategoryEF> global = _context.IssueCategory;

            if (dataQuery.IssueTypeIds?.Any() == true)
            {
                global = global.Where(x => dataQuery.IssueTypeIds.Contains(x.IssueTypeId.Value) || x.IssueTypeId == null);
            } 

            if (dataQuery.IssueTypeId != null)
            {
                global = global.Where(x => x.IssueTypeId == dataQuery.IssueTypeId || (x.IssueTypeId == null && _context.IssueCategory.Any(c => c.Parent.Id == x.Id && c.IssueTypeId == dataQuery.IssueTypeId)));
            }

            global = global.OrderBy(x => x.OrderIndex);
            global = global.Where(specification);

            var data = await GetAllAsync(
                global.Select(x => new IssueCategoryInlineDto
                {
                    Id = x.Id,
                    Icon = x.Icon,
                    IconId = x.IconFileResourceId,
                    ParentId = x.ParentId,
                    NameTranslated = x.Name.Entries.Where(e => e.LanguageCode == (Shared.LanguageCode)(int)_context.UserLanguage).Select(e => e.Text).FirstOrDefault(),
                    DescriptionTranslated = x.Description.Entries.Where(e => e.LanguageCode == (Shared.LanguageCode)(int)_context.UserLanguage).Select(e => e.Text).FirstOrDefault(),
                    OrderIndex = x.OrderIndex,
                    RedirectLinkURL = x.RedirectLinkURL,
                    IssueChangeNumberMask = x.IssueChangeNumberMask,
                    IssueNumberMask = x.IssueNumberMask,
                    IssueType = x.IssueTypeId != null ? new IssueTypeDto()
                    {
                        Id = x.IssueType.Id,
                        NameTranslated = x.IssueType.Name.Entries.Where(e => e.LanguageCode == (Shared.LanguageCode)(int)_context.UserLanguage).Select(e => e.Text).FirstOrDefault(),
                    } : null,
                    Tags = x.Relations.Where(r => r.TagId != null).Select(t => new TagInlineDto()
                    {
                        TagId = t.Tag.Id,
                        Tag = t.Tag.Title,
                        Color = t.Tag.Color,
                    }).ToList(),
                }),
                dataQuery
            );

            // The configuration value defaults to "0"; only the exact value "1" turns on tag
            // inheritance.
            var config = await new ConfigurationDAORepository(_context, mapper).GetValueByKey(Shared.ConfigurationKey.InheritIssueCategoryTags, "0");
            if(config == "1")
            {
                foreach(var node in data.Data)
                {
                    // Ancestors are resolved from the database one level at a time, so each node
                    // costs one query per tree level.
                    var parentIds = await GetParentIdList(node.Id);
                    if (parentIds.Any())
                    {
                        // Only ancestors that are present in this page of results contribute tags.
                        // For node C under B under A, parentIds is [B, A], and C receives the tags
                        // of whichever of B and A appear in data.Data.
                        var parentTags = data.Data.Where(x => parentIds.Contains(x.Id)).SelectMany(x => x.Tags).ToList();
                        // Appends the inherited tags after the node's own tags.
                        node.Tags.AddRange(parentTags);
                    }
                }
            }

            return data;
        }

        /// <summary>
        /// InverseParent being empty marks a leaf, so only the full paths of leaf categories are
        /// returned, in lang (English by default); a leaf without an entry in that language
        /// contributes null.
        /// </summary>
        public async Task<List<string>> GetCategoryFullPathNamesWithoutChildren(LanguageCode lang = LanguageCode.EN_US)
        {
            return await _context.IssueCategory.Where(x => !x.InverseParent.Any()).Select(x => x.FullPathName.Entries.FirstOrDefault(e => e.LanguageCode == lang).Text).ToListAsync();
        }
        #endregion

        #region IssueCategory Tree
        
        /// <summary>
        /// Returns the ancestor ids from nearest parent up to the root, or an empty list for a root
        /// or an unknown id; each step is a separate query, and the loop ends only when a row with
        /// a null ParentId is reached.
        /// </summary>
        private async Task<List<Guid>> GetParentIdList(Guid id)
        {
            var results = new List<Guid>();
            var parentId = await _context.IssueCategory.Where(x => x.Id == id).Select(x => x.ParentId).FirstOrDefaultAsync();

            while (parentId != null)
            {
                results.Add(parentId.Value);
                parentId = await _context.IssueCategory.Where(x => x.Id == parentId).Select(x => x.ParentId).FirstOrDefaultAsync();
            }
            return results;
        }

        /// <summary>
        /// Returns one level of the tree for the given parent, restricted by the access-level
        /// specification.
        /// </summary>
        public Task<DataAccessResult<IssueCategory>> GetAllForParentAsync(List<IssueCategoryDataAccessLevel> accessLevels, GetIssueCategoryNodeListQuery dataQuery)
        {
            var global = _context.IssueCategory.Include(x => x.Name.Entries).Include(x => x.Description.Entries).Include(x => x.IssueType.Name.Entries).Include(x => x.FullPathName.Entries).AsSplitQuery();

            if (dataQuery.IssueTypeId != null)
            {
                // Unlike the grid filter, untyped categories are kept here whatever their
                // children's types are.
                global = global.Where(x => x.IssueTypeId == dataQuery.IssueTypeId || x.IssueTypeId == null);
            }

            global = global.Where(x => x.ParentId == dataQuery.ParentId);
            // Categories without an OrderIndex sort as Int32.MaxValue, which places them after all
            // indexed siblings.
            global = global.OrderBy(x => x.OrderIndex ?? Int32.MaxValue);

            var specification = new IssueCategoryAccessibleSpecification(accessLevels).ToExpression();
            global = global.Where(specification);

            return base.GetAllAsync(global, dataQuery);
        }
       
        /// <summary>
        /// True when any row names this id as its parent, counting only rows that the set's query
        /// filters let through.
        /// </summary>
        public async Task<bool> HasCategoryChildren(Guid id)
        {
            return await _context.IssueCategory.AnyAsync(x => x.ParentId == id);
        }
        #endregion

        /// <summary>
        /// Returns every category carrying this system code, using a default DataQuery.
        /// </summary>
        public Task<DataAccessResult<IssueCategory>> GetBySystemTypeCode(Guid typeCode)
        {
            return base.GetAllAsync(_context.IssueCategory.Where(x => x.SystemCategoryCode == typeCode), new DataQuery());
        }

        /// <summary>
        /// Returns null when the category does not exist or has no name entry in the user's
        /// language.
        /// </summary>
        public async Task<string> GetCategoryName(Guid id)
        {
            return await _context.IssueCategory.Where(x => x.Id == id)
                        .Select(x => x.Name.Entries.FirstOrDefault(e => e.LanguageCode == (Shared.LanguageCode)(int)_context.UserLanguage).Text)
                        .FirstOrDefaultAsync();
        }
        /// <summary>
        /// Same lookup as GetCategoryName, but for the stored full path name.
        /// </summary>
        public async Task<string> GetCategoryFullPathName(Guid id)
        {
            return await _context.IssueCategory.Where(x => x.Id == id)
                        .Select(x => x.FullPathName.Entries.FirstOrDefault(e => e.LanguageCode == (Shared.LanguageCode)(int)_context.UserLanguage).Text)
                        .FirstOrDefaultAsync();
        }

        /// <summary>
        /// Walks up from the category until it finds a non-empty mask. If C has no mask and its
        /// parent B has one, B's mask is returned; if the root is reached without a mask, or the id
        /// is unknown, the result is null. The loaded categories stay tracked by the context.
        /// </summary>
        public async Task<string> GetCategoryIssueNumberMask(Guid categoryId)
        {
            var category = await _context.IssueCategory.Where(x => x.Id == categoryId).FirstOrDefaultAsync();

            //Der Root muss selber ermittelt werden, da der Wert vererbt wird!!!!
            while (category is not null)
            {
                if(!String.IsNullOrEmpty(category?.IssueNumberMask))
                {
                    return category.IssueNumberMask;
                }

                if (category.ParentId != null)
                {
                    category = await _context.IssueCategory.Where(x => x.Id == category.ParentId).FirstOrDefaultAsync();
                }
                else
                {
                    return null;
                }
            }

            return null;
        }

        public async Task<string> GetCategoryIssueChangeNumberMask(Guid categoryId)
        {
            //Hier wird der Wert nicht vererbt, weil die Issues von changes im selben Bereich wie normale Issues angelegt wird.
            //Daher wird hier der AsNoTracking Befehl hinzugefügt, damit die Kategorie nicht ggf. mitgespeichert wird.
            return await _context.IssueCategory.AsNoTracking().Where(x => x.Id == categoryId).Select(x => x.IssueChangeNumberMask).FirstOrDefaultAsync();
        }


        /// <summary>
        /// FirstOrDefault over a nullable ParentId gives null both for a root and for an unknown
        /// id, and a default Guid is also mapped to null.
        /// </summary>
        public async Task<Guid?> GetParentCategoryId(Guid categoryId)
        {
            return await _context.IssueCategory.Where(x => x.Id == categoryId).Select(x => x.ParentId).FirstOrDefaultAsync() is { } id && id != default ? id : null;
        }

        /// <summary>
        /// Id is a non-nullable Guid, so a missing match first comes back as Guid.Empty, and the
        /// pattern then turns it into null.
        /// </summary>
        public async Task<Guid?> GetCategoryIdByCode(Guid systemCode)
        {
            return await _context.IssueCategory.Where(x => x.SystemCategoryCode == systemCode).Select(x => x.Id).FirstOrDefaultAsync() is { } id && id != default ? id : null;
        }

        /// <summary>
        /// With ignoreCase both sides are upper-cased before comparing; when several categories
        /// match, the first one the database returns is used.
        /// </summary>
        public async Task<Guid?> GetCategoryIdByFullPath(string fullPath, bool ignoreCase = false)
        {
            IQueryable<IssueCategoryEF> global = _context.IssueCategory;
            
            if (ignoreCase)
            {
                global = global.Where(x => x.FullPathName.Entries.First(y => y.LanguageCode == _context.UserLanguage).Text.ToUpper() == fullPath.ToUpper());
            }
            else
            {
                global = global.Where(x => x.FullPathName.Entries.First(y => y.LanguageCode == (Shared.LanguageCode)(int)_context.UserLanguage).Text == fullPath);
            }

            return await global.Select(x => x.Id).FirstOrDefaultAsync() is { } id && id != default ? id : null;
        }

        /// <summary>
        /// Same matching as GetCategoryIdByFullPath, applied to the name in the user's language.
        /// </summary>
        public async Task<Guid?> GetCategoryIdByName(string name, bool ignoreCase = false)
        {
            IQueryable<IssueCategoryEF> global = _context.IssueCategory;

            if (ignoreCase)
            {
                global = global.Where(x => x.Name.Entries.First(y => y.LanguageCode == (Shared.LanguageCode)(int)_context.UserLanguage).Text.ToUpper() == name.ToUpper());
            }
            else
            {
                global = global.Where(x => x.Name.Entries.First(y => y.LanguageCode == (Shared.LanguageCode)(int)_context.UserLanguage).Text == name);
            }

            return await global.Select(x => x.Id).FirstOrDefaultAsync() is { } id && id != default ? id : null;
        }

        /// <summary>
        /// Like the other Guid lookups, this maps an unknown id and a default code to null.
        /// </summary>
        public async Task<Guid?> GetCategoryCodeById(Guid id)
        {
            return await _context.IssueCategory.Where(x => x.Id == id).Select(x => x.SystemCategoryCode).FirstOrDefaultAsync() is { } systemCode && systemCode != default ? systemCode : null;
        }

        /// <summary>
        /// Returns null for an untyped category as well as for an unknown id.
        /// </summary>
        public async Task<Guid?> GetCategoryIssueTypeId(Guid id)
        {
            return await _context.IssueCategory.Where(x => x.Id == id).Select(x => x.IssueTypeId).FirstOrDefaultAsync() is { } issueTypeId && issueTypeId != default ? issueTypeId : null;
        }

        /// <summary>
        /// True when at least one category is linked to the issue type.
        /// </summary>
        public async Task<bool> AnyWithIssueType(Guid issueTypeId)
        {
            return _context.IssueCategory.Any(x => x.IssueTypeId == issueTypeId);
        }

        public string GetExternalKey(Guid? id)
        {
            // Projects only Id and ExternalKey; with no matching row, val is null and so is the
            // result.
            var val = GetEntityRepository().Select(x => new { x.Id, x.ExternalKey }).FirstOrDefault(x=> x.Id == id);
            return val?.ExternalKey;
        }

        /// <summary>
        /// Throws when the category has no external key, or when the key does not parse as a Guid
        /// (for example "abc").
        /// </summary>
        public Guid GetExternalKeyAsGuid(Guid? id)
        {
            var val = GetExternalKey(id);
            if (val == null)
            {
                throw new Exception("ExternalKey was null");
            }

            if (!Guid.TryParse(val, out var guid))
            {
                throw new Exception("ExternalKey must be a GUID!");
            }

            return guid;
        }

        public int GetIssuesCount(Guid id)
        {
            // Counts issues in the category, leaving out only those that have both RemovedById and
            // RemovedDate set.
            return _context.Issue.Count(x => x.IssueCategory.Id == id && (!x.RemovedById.HasValue || !x.RemovedDate.HasValue));
        }

        /// <summary>
        /// Matches the external key exactly and returns every category that carries it.
        /// </summary>
        public Task<DataAccessResult<IssueCategory>> GetByExternalKey(string externalKey)
        {
            return base.GetAllAsync(_context.IssueCategory.Where(x => x.ExternalKey == externalKey), new DataQuery());
        }
    }
}
