/*
 * Reads knowledge base posts from the database and maps them to domain posts or summary DTOs,
 * building on the generic CRUD base. Single-post reads load through the base GetAsync, then copy
 * KnowledgeBaseId and KnowledgeBaseCategoryId from a relation row that has no file attachment.
 * List reads start from CreateBaseQueryForAll, which filters by access levels, and then stack
 * optional filters for knowledge base, category, sub-categories, uncategorized posts and text
 * search. The scheduling queries pick top-level posts (no ParentId) whose status and dates make
 * them due to be published or expired.
 */
using AutoMapper;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Specifications.KnowledgeBases;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text.Json;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class KnowledgeBasePostDAORepository : CRUDDAORepository<KnowledgeBasePost, KnowledgeBasePostEF>
    {
        // only to keep naming convention
        public DbSet<KnowledgeBasePostEF> EFContext { get => _context.KnowledgeBasePost; }


        public KnowledgeBasePostDAORepository(
            EntityContext context, IMapper mapper) : base(context, mapper) { }

        /// <summary>
        /// The base class runs its reads and writes against this set, so it must return the same
        /// set as EFContext.
        /// </summary>
        protected override DbSet<KnowledgeBasePostEF> GetEntityRepository()
        {
            return _context.KnowledgeBasePost;
        }


        /// <summary>
        /// Only the first returned post is enriched, and the same result object is returned changed
        /// in place. Relations with a FileAttachmentId are skipped, so the ids come from a
        /// post-to-category row. The lookup has no ordering, so if several such rows exist the
        /// database decides which one is used. If none exists, both ids keep their mapped values.
        /// </summary>
        public async override Task<DataAccessResult<KnowledgeBasePost>> GetAsync(Guid id, DataQuery dataQuery)
        {
            var post = await base.GetAsync(id, dataQuery);

            var result = post.Data.FirstOrDefault();
            if (result != null)
            {
                var relations = await _context.KnowledgeBasePostRelation
                    .FirstOrDefaultAsync(x => x.KnowledgeBasePostId == result.Id
                            && !x.FileAttachmentId.HasValue
                        );

                if (relations != null)
                {
                    result.KnowledgeBaseCategoryId = relations.KnowledgeBaseCategoryId;
                    result.KnowledgeBaseId = relations.KnowledgeBaseId;
                }

            }
            return post;
        }

        /// <summary>
        /// The rows are read without change tracking, so edits to them are not saved by the
        /// context. A null dataQuery falls back to a default DataQuery. Unlike GetAsync, this
        /// method does not fill in the category and knowledge base ids.
        /// </summary>
        public async Task<DataAccessResult<KnowledgeBasePost>> GetAsNoTrackingAsync(Guid id, DataQuery? dataQuery = null)
        {
            var q = GetEntityRepository()
                  .AsNoTracking();

            return await base.GetAsync(q, id, dataQuery ?? new DataQuery());
        }

        /// <summary>
        /// Only accesslevels shape the filter; userId and userGroupIds are accepted but never read
        /// here. The query is deferred, so callers can add more Where clauses before it runs.
        /// </summary>
        public IQueryable<KnowledgeBasePostEF> CreateBaseQueryForAll(Guid userId, List<Guid> userGroupIds, List<KnowledgeBaseDataAccessLevel> accesslevels)
        {
            Expression<Func<KnowledgeBasePostEF, bool>> accessible = new KnowledgeBasePostAccessibleSpecification(accesslevels).ToExpression();
            IQueryable<KnowledgeBasePostEF> q = GetEntityRepository()
                    .Where(accessible);

            return q;
        }

        /// <summary>
        /// Works like the GetAsync override, but the id is looked up inside the access-filtered
        /// query. A post outside the caller's access levels therefore comes back as empty data
        /// instead of an error, and enrichment is skipped.
        /// </summary>
        public async Task<DataAccessResult<KnowledgeBasePost>> GetAsync(Guid id, Guid userId, List<Guid> userGroupIds, List<KnowledgeBaseDataAccessLevel> accesslevels, DataQuery dataQuery)
        {
            IQueryable<KnowledgeBasePostEF> q = CreateBaseQueryForAll(userId, userGroupIds, accesslevels);

            var post = await base.GetAsync(q, id, dataQuery);

            var result = post.Data.FirstOrDefault();
            if (result != null)
            {
                var relations = await _context.KnowledgeBasePostRelation
                    .FirstOrDefaultAsync(x => x.KnowledgeBasePostId == result.Id
                            && !x.FileAttachmentId.HasValue
                        );

                if (relations != null)
                {
                    result.KnowledgeBaseCategoryId = relations.KnowledgeBaseCategoryId;
                    result.KnowledgeBaseId = relations.KnowledgeBaseId;
                }

            }
            return post;
        }

        /// <summary>
        /// Runs the query at once and keeps only the ids of top-level rows (no ParentId).
        /// </summary>
        public async Task<List<Guid>> GetAllIdsAsync(IQueryable<KnowledgeBasePostEF> q)
        {
            var result = await q
                        .Where(x => !x.ParentId.HasValue)
                        .Select(x => x.Id)
                        .ToListAsync();
            return result;
        }

        /// <summary>
        /// Returns top-level posts that are Approved and whose PublishDate is already past the
        /// server's local clock.
        /// </summary>
        public Task<DataAccessResult<KnowledgeBasePost>> GetAllScheduledToPublish(DataQuery dataQuery)
        {
            return base.GetAllAsync(
               GetEntityRepository()
                   .Where(item => item.ParentId == null
                              && item.PostStatus.SystemStatusCode == EKnowledgeBasePostStatus.Approved
                              && item.PublishDate < DateTime.Now),
               dataQuery
           );
        }

        /// <summary>
        /// A Published post with no ExpirationDate never matches, so it never expires.
        /// </summary>
        public Task<DataAccessResult<KnowledgeBasePost>> GetAllPublishedToExpire(DataQuery dataQuery)
        {
            return base.GetAllAsync(
               GetEntityRepository()
                   .Where(item => item.ParentId == null
                              && item.PostStatus.SystemStatusCode == EKnowledgeBasePostStatus.Published
                              && item.ExpirationDate.HasValue && item.ExpirationDate.Value < DateTime.Now),
               dataQuery
           );
        }

        /// <summary>
        /// Each supplied filter is added with AND. For example, passing a knowledgeBaseId together
        /// with withNoCategory asks for posts that have a relation and also have none, which yields
        /// nothing.
        /// </summary>
        public async Task<DataAccessResult<KnowledgeBasePostSummaryDto>> GetAllAsync(
            Guid userId,
            List<Guid> userGroupIds,
            Guid? knowledgeBaseId,
            Guid? knowledgeBaseCategoryId,
            string searchText,
            bool withNoCategory,
            bool withSubCategoryPosts,
            List<KnowledgeBaseDataAccessLevel> accesslevels,
            DataQuery dataQuery)
        {
            IQueryable<KnowledgeBasePostEF> q = CreateBaseQueryForAll(userId, userGroupIds, accesslevels);

            if (knowledgeBaseId.HasValue)
            {
                q = q.Where(item => item.KnowledgeBasePostRelation.Any(r => r.KnowledgeBaseId == knowledgeBaseId.Value));
            }

            // if we are searching a specific category
            if (knowledgeBaseCategoryId.HasValue)
            {
                // The relation's category must be exactly the requested one.
                Expression<Func<KnowledgeBasePostEF, bool>> categoryPostsScpec = (item) =>
                       item.KnowledgeBasePostRelation.Any(r => r.KnowledgeBaseCategoryId == knowledgeBaseCategoryId.Value);

                // Only direct children are included. If category A has a child B and B has a child
                // C, asking for A with sub-categories returns posts related to A or B, but not
                // those related only to C.
                if (withSubCategoryPosts)
                {
                    // Read access is already narrowed by the access levels of the base query.

                    // The posts of the sub-categories are listed besides those of the category.
                    Expression<Func<KnowledgeBasePostEF, bool>> postForSubCategories = (item) =>
                        item.KnowledgeBasePostRelation.Any(r => r.KnowledgeBaseCategoryId == knowledgeBaseCategoryId.Value)
                        || item.KnowledgeBasePostRelation
                            .Where(r => r.KnowledgeBaseCategory.ParentId.HasValue)
                            .Any(r =>
                                r.KnowledgeBaseCategory.ParentId.Value == knowledgeBaseCategoryId.Value
                        );

                    categoryPostsScpec = postForSubCategories;

                }
                q = q.Where(categoryPostsScpec);
            }

            if (withNoCategory)
            {
                // Matches posts that have no relation rows of any kind, including attachment rows.
                q = q.Where(item => !item.KnowledgeBasePostRelation.Any());
            }


            // A null or empty searchText adds no filter. Otherwise a post matches when any
            // language entry of its title, summary or body contains the text. Case sensitivity
            // follows the database collation, because EF translates Contains into SQL.
            if (!String.IsNullOrEmpty(searchText))
            {
                q = q.Where(x => x.Title.Entries.Any(e => e.Text.Contains(searchText)) || x.Summary.Entries.Any(e => e.Text.Contains(searchText))
                    || x.Body.Entries.Any(e => e.Text.Contains(searchText)));
            }

            // Goes through the overload below, which projects the rows to summaries before the
            // base paging.
            return await GetAllAsync(q, dataQuery);
        }


        /// <summary>
        /// The placeholder user id and empty group list are passed only to fill the signature,
        /// because CreateBaseQueryForAll ignores them. Posts come newest-updated first, unless
        /// dataQuery applies its own sort in the base.
        /// </summary>
        public async Task<DataAccessResult<KnowledgeBasePostSummaryDto>> GetLastPostsBasesAsync(
            List<KnowledgeBaseDataAccessLevel> accesslevels,DataQuery dataQuery)
        {
            // The base query narrows by the access levels alone.
            var userId = Guid.Empty;
            var userGroupIds = new List<Guid>();

            IQueryable<KnowledgeBasePostEF> q = CreateBaseQueryForAll(userId, userGroupIds, accesslevels);

            q = q.OrderByDescending(x => x.UpdatedDate);
            return await GetAllAsync(q, dataQuery);
        }

        /// <summary>
        /// Returns top-level posts of any status linked to the category, with a default DataQuery.
        /// </summary>
        public Task<DataAccessResult<KnowledgeBasePost>> GetAllForKnowledgeBaseCategory(Guid knowledgeBaseBategoryId)
        {
            return base.GetAllAsync(
                GetEntityRepository()
                    .Where(x => !x.ParentId.HasValue)
                    .Where(item => item.KnowledgeBasePostRelation.Any(r => r.KnowledgeBaseCategoryId == knowledgeBaseBategoryId))
                , new DataQuery());
        }

        /// <summary>
        /// Same selection as above, restricted to posts whose status is Deleted.
        /// </summary>
        public Task<DataAccessResult<KnowledgeBasePost>> GetAllDeletedForKnowledgeBaseCategory(Guid knowledgeBaseBategoryId)
        {
            return base.GetAllAsync(
                GetEntityRepository()
                    .Where(x => !x.ParentId.HasValue)
                    .Where(item => item.PostStatus.SystemStatusCode == EKnowledgeBasePostStatus.Deleted
                                   && item.KnowledgeBasePostRelation.Any(r => r.KnowledgeBaseCategoryId == knowledgeBaseBategoryId))
                , new DataQuery());
        }

        /// <summary>
        /// The query is projected with ToSummaries before the generic base GetAllAsync applies
        /// dataQuery to the summary rows.
        /// </summary>
        public async Task<DataAccessResult<KnowledgeBasePostSummaryDto>> GetAllAsync(IQueryable<KnowledgeBasePostEF> query, DataQuery dataQuery)
        {
            return await GetAllAsync(ToSummaries(query), dataQuery);
        }
    }
}
