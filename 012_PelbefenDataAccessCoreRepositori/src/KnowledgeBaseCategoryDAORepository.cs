/*
 * Reads and updates knowledge base categories through the EF context, with AutoMapper turning EF
 * rows into domain categories. Most queries build a filtered IQueryable and hand it, with a
 * DataQuery, to the inherited GetAllAsync. Filters include the knowledge base, the parent, the
 * name text in the user's language, or an access-level specification. Subcategories are found by
 * loading the knowledge base's rows once and walking the parent links in memory. Removal stamps
 * who removed a row and when, and does not delete it.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Translations;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Specifications.KnowledgeBases;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBaseCategory.Queries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories;
public class KnowledgeBaseCategoryDAORepository : TreeStructureDAORepository<KnowledgeBaseCategory, KnowledgeBaseCategoryEF> {
    public KnowledgeBaseCategoryDAORepository(EntityContext context, IMapper mapper) : base(context, mapper) {
    }

    protected override Microsoft.EntityFrameworkCore.DbSet<KnowledgeBaseCategoryEF> GetEntityRepository() {
        return _context.KnowledgeBaseCategory;
    }

    /// <summary>
    /// Only replaces the translations on the tracked entity. Nothing is saved here, so the change
    /// is written only when the context is saved later.
    /// </summary>
    public virtual async Task EditTranslationsAsync(KnowledgeBaseCategory dao) {
        KnowledgeBaseCategoryEF entity = await GetEntityRepository().FindAsync(dao.Id);
        entity.Name = mapper.Map<TranslationEF>(dao.Name);
        entity.NameId = dao.NameId;
        entity.Description = mapper.Map<TranslationEF>(dao.Description);
        entity.DescriptionId = dao.DescriptionId;
    }

    public bool ExistsCategory(Guid? knowledgeBaseId, Guid? parentId, string name) {
        // Matches on the first name entry in the context's user language. A null knowledgeBaseId
        // or parentId matches rows whose column is null, so a null parent means top-level
        // categories.
        return _context.KnowledgeBaseCategory.Any(x => x.KnowledgeBaseId == knowledgeBaseId && x.ParentId == parentId && x.Name.Entries.First(y => y.LanguageCode == _context.UserLanguage).Text == name);
    }

    public Task<DataAccessResult<KnowledgeBaseCategory>> GetAllWithName(Guid? parentId, string name) {
        // Unlike ExistsCategory, this does not restrict the knowledge base, so equal names under
        // the same parent in different bases are all returned.
        return GetAllAsync(_context.KnowledgeBaseCategory.Where(x => x.ParentId == parentId && x.Name.Entries.First(y => y.LanguageCode == _context.UserLanguage).Text == name), new DataQuery());
    }

    public Task<DataAccessResult<KnowledgeBaseCategory>> GetAllWithParent(Guid? parentId, DataQuery dataQuery = null) {
        // A null dataQuery is replaced by a default one, so callers may omit paging and sorting.
        return GetAllAsync(_context.KnowledgeBaseCategory.Where(x => x.ParentId == parentId), dataQuery ?? new DataQuery());
    }

    public Task<DataAccessResult<KnowledgeBaseCategory>> GetAllForKnowledgeBaseAsync(Guid knowledgeBaseId) {
        IOrderedQueryable<KnowledgeBaseCategoryEF> categoryEfs = _context.KnowledgeBaseCategory.Where(x => x.KnowledgeBaseId == knowledgeBaseId).OrderBy(x => x.Name);

        return GetAllAsync(categoryEfs, new DataQuery());
    }

    public Task<DataAccessResult<KnowledgeBaseCategory>> GetAllForKnowledgeBaseAsync(Guid knowledgeBaseId, List<KnowledgeBaseDataAccessLevel> accesslevels, GetKnowledgeBaseCategoryListQuery request) {
        // The access levels become an expression tree, so the access filter is translated into the
        // database query rather than applied after loading.
        KnowledgeBaseCategoryAccessibleSpecification accessibleSpecs = new KnowledgeBaseCategoryAccessibleSpecification(accesslevels);
        Expression<Func<KnowledgeBaseCategoryEF, bool>> qEntities = accessibleSpecs.ToExpression();

        IOrderedQueryable<KnowledgeBaseCategoryEF> categoryEfs = _context.KnowledgeBaseCategory.Where(x => x.KnowledgeBaseId == knowledgeBaseId).Where(qEntities).OrderBy(x => x.Name);
        categoryEfs = categoryEfs.OrderBy(x => x.Name);
        return GetAllAsync(categoryEfs, request);
    }

    public Task<DataAccessResult<KnowledgeBaseCategory>> GetAllAsync(List<KnowledgeBaseDataAccessLevel> accesslevels, DataQuery dataQuery) {
        KnowledgeBaseCategoryAccessibleSpecification accessibleSpecs = new KnowledgeBaseCategoryAccessibleSpecification(accesslevels);
        Expression<Func<KnowledgeBaseCategoryEF, bool>> qEntities = accessibleSpecs.ToExpression();

        IOrderedQueryable<KnowledgeBaseCategoryEF> categoryEfs = _context.KnowledgeBaseCategory.Where(qEntities).OrderBy(x => x.Name);
        return GetAllAsync(categoryEfs, dataQuery);
    }

    public async Task<List<KnowledgeBaseCategory>> GetAllSubcategoriesWithSelfAsync(Guid rootCategoryId) {
        DbSet<KnowledgeBaseCategoryEF> queryRepository = GetEntityRepository();

        KnowledgeBaseCategoryEF root = await queryRepository.FirstOrDefaultAsync(x => x.Id == rootCategoryId);
        // A missing root gives an empty list rather than null.
        if (root is null)
            return [];

        // All categories of the root's knowledge base are loaded in one query. The tree is then
        // walked in memory instead of querying once per level.
        List<KnowledgeBaseCategoryEF> rows = await queryRepository
            .Where(x => x.KnowledgeBaseId == root.KnowledgeBaseId)
            .ToListAsync();

        Dictionary<Guid, KnowledgeBaseCategoryEF> byId = rows.ToDictionary(x => x.Id);
        // A lookup returns an empty sequence for a key with no children, so leaves end the
        // recursion without a check.
        ILookup<Guid?, KnowledgeBaseCategoryEF> children = rows.ToLookup(x => x.ParentId);

        HashSet<Guid> visited = [];
        List<KnowledgeBaseCategoryEF> result = new(rows.Count);

        void Walk(Guid id) {
            // Each id is visited once, so a cycle in the parent links cannot recurse forever.
            if (!visited.Add(id))
                return;
            if (!byId.TryGetValue(id, out KnowledgeBaseCategoryEF current))
                return;

            // Nodes are added depth-first, parent before children. For example, with root A,
            // children B and C, and D under B, the result is A, B, D, C.
            result.Add(current);

            foreach (KnowledgeBaseCategoryEF child in children[id])
                Walk(child.Id);
        }

        Walk(rootCategoryId);
        return mapper.Map<List<KnowledgeBaseCategory>>(result);
    }

    public async Task<int> RemoveKbCategoryAsync(Guid kbCategoryId, Guid personId, Guid? identityId) {
        string personFullName = await new PersonDAORepository(_context, mapper).GetPersonFullName(personId);

        // ExecuteUpdateAsync runs as one UPDATE in the database and skips the change tracker. It
        // returns the number of rows changed, which is 0 when no category has the id.
        int result = await GetEntityRepository()
                .Where(x => x.Id == kbCategoryId)
                .ExecuteUpdateAsync(x => x.SetProperty(x => x.RemovedBy, personFullName)
                                            .SetProperty(x => x.RemovedByUserId, identityId)
                                            .SetProperty(x => x.RemovedDate, DateTime.UtcNow));
        return result;
    }

    public async Task<Guid?> GetParentCategoryId(Guid categoryId) {
        Guid? parentId = await _context.KnowledgeBaseCategory
                                         .Where(x => x.Id == categoryId)
                                         .Select(x => x.ParentId)
                                         .FirstOrDefaultAsync();

        // FirstOrDefaultAsync yields null when no category has the id. An empty Guid parent is
        // also turned into null, so both cases read as having no parent.
        return parentId == Guid.Empty ? null : parentId;
    }
}
