/*
 * Repository for knowledge base records that reads and writes EF entities through the base CRUD
 * repository, sharing its context and mapper. It adds an edit that clears the categories before
 * mapping, a lookup by name in the user's language, a listing filtered by access levels, and a
 * removal that records who removed a record and when.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class KnowledgeBaseDAORepository : CRUDDAORepository<KnowledgeBase, KnowledgeBaseEF>
    {
        public KnowledgeBaseDAORepository(EntityContext context, IMapper mapper)
            : base(context, mapper) { }

        protected override DbSet<KnowledgeBaseEF> GetEntityRepository()
        {
            return _context.KnowledgeBase;
        }

        /// <summary>
        /// Update knowledge base without loading/modifying categories
        /// </summary>
        public async Task EditWithoutLoadingCategoriesAsync(KnowledgeBase dao)
        {
            var iEntity = await GetEntityRepository().FindAsync(dao.Id);
            iEntity.KnowledgeBaseCategories = null;
            MapDAOToEntity(dao, iEntity);
        }

        public async Task<KnowledgeBase> GetByName(string name)
        {
            // Only the name entry whose language code matches the context's user language is
            // compared, with both enums cast to int; with no match the mapped result comes from a
            // null entity.
            var item = await _context.KnowledgeBase.FirstOrDefaultAsync(x => x.Name.Entries.FirstOrDefault(y => (int)y.LanguageCode == (int)_context.UserLanguage).Text == name);
            return mapper.Map<KnowledgeBase>(item);
        }

        public Task<DataAccessResult<KnowledgeBase>> GetAllAsync
            (List<KnowledgeBaseDataAccessLevel> accesslevels
            , DataQuery dataQuery)
        {
            IQueryable<KnowledgeBaseEF> entity = GetEntityRepository();
            // The access-level specification narrows the query before the base class applies the
            // data query to it.
            var filter = new Domain.Specifications.KnowledgeBases.KnowledgeBaseAccessibleSpecification(accesslevels).ToExpression();
            entity = entity.Where(filter);
            return base.GetAllAsync(entity, dataQuery);
        }

        public async Task<int> RemoveKbAsync(Guid kbId, Guid personId, Guid? identityId)
        {
            // The remover is stored as the person's full name text, looked up before the update
            // runs.
            string personFullName = await new PersonDAORepository(_context, mapper).GetPersonFullName(personId);

            // ExecuteUpdateAsync sends one UPDATE straight to the database without tracked
            // entities, so the returned count is 0 when no row has kbId.
            int removed = await GetEntityRepository()
                .Where(x => x.Id == kbId)
                .ExecuteUpdateAsync(x => x
                    .SetProperty(x => x.RemovedBy, personFullName)
                    .SetProperty(x => x.RemovedByUserId, identityId)
                    .SetProperty(x => x.RemovedDate, DateTime.UtcNow));
            return removed;
        }
    }
}
