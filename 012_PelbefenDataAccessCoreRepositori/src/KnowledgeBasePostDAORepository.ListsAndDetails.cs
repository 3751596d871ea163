/*
 * Reads and updates knowledge base posts for lists, detail fields and counters. List methods build
 * an IQueryable step by step: a base set of posts, then status, access-level, relation and search
 * filters. They finish through GetAllAsync, either on the entities or on projections made in SQL
 * by ToSummaries or the list DTO. Detail getters read one column of one post by id. Counter
 * methods write with ExecuteUpdateAsync instead of saving tracked entities. Localized text is
 * picked by the context's UserLanguage unless a language is passed in.
 */
using AutoMapper;
using Kendo.Mvc.Infrastructure;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Specifications.KnowledgeBases;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Utilities.Specifications;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost.Queries;
using System.Linq.Dynamic.Core;
using System.Linq.Dynamic.Core.Tokenizer;
using System.Linq.Expressions;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class KnowledgeBasePostDAORepository : CRUDDAORepository<KnowledgeBasePost, KnowledgeBasePostEF>
    {
        public Task<DataAccessResult<KnowledgeBasePostSummaryDto>> GetAllRelatedToIssue(Guid issueId, DataQuery dataQuery)
        {
            // Posts are kept only when an IssueSolution row links them to this issue, which EF
            // translates to an EXISTS subquery, so a post linked twice still appears once.
            var query = GetEntityRepository();

            var issueSolutionExists = query.Where(x => _context.IssueSolution.Any(y => y.IssueId == issueId && y.KnowledgeBasePostId == x.Id));

            return GetAllAsync(issueSolutionExists, dataQuery);
        }
        public Task<DataAccessResult<KnowledgeBasePostSummaryDto>> GetAllForKnowledgeBasePostId(Guid postId, DataQuery dataQuery)
        {
            // Wraps a single post in the same paged list result the other list methods return, so
            // callers can treat it like any list.
            var query = GetEntityRepository().Where(x => x.Id == postId);
            return GetAllAsync(query, dataQuery);
        }
        public Task<DataAccessResult<KnowledgeBasePost>> GetAllAsync(List<KnowledgeBaseDataAccessLevel> accesslevels, DataQuery dataQuery)
        {
            // Returns domain entities rather than summaries, filtered only by the access-level
            // specification.
            IQueryable<KnowledgeBasePostEF> query = GetEntityRepository();

            var accesslevelspredicate = new KnowledgeBasePostAccessibleSpecification(accesslevels).ToExpression();

            query = query.Where(accesslevelspredicate);

            new DataFilterBuilder<KnowledgeBasePostEF>()
            .AddSortProvider(new DataFilterBuilder<KnowledgeBasePostEF>.SortExpressionProvider(x =>
                y => y.Title.Entries.FirstOrDefault(z => z.LanguageCode == _context.UserLanguage).Text))
            .BuildAndApply(dataQuery.DataSourceRequest);

            // When the request is null or has no sorts, the posts are ordered by their title in
            // the user's language; otherwise ordering is left to the request.
            if (dataQuery.DataSourceRequest?.Sorts == null)
            {
                query = query.OrderBy(x => x.Title.Entries.FirstOrDefault(z => z.LanguageCode == _context.UserLanguage).Text);
            }

            // The base. prefix picks the inherited version, which yields KnowledgeBasePost, over
            // the same-signature call used elsewhere here that yields summaries.
            return base.GetAllAsync(query, dataQuery);
        }
        public Task<DataAccessResult<KnowledgeBasePostSummaryDto>> GetAllAsync(IQueryable<KnowledgeBasePostEF> query, List<KnowledgeBaseDataAccessLevel> accesslevels, DataQuery dataQuery)
        {
            // Narrows a caller-built query by access level before the summary path, so callers can
            // add their own filters first.
            var accesslevelspredicate = new KnowledgeBasePostAccessibleSpecification(accesslevels).ToExpression();

            query = query.Where(accesslevelspredicate);

            return GetAllAsync(query, dataQuery);
        }
        public async Task<int> GetTotalCount()
        {
            // Counts every row the repository exposes, with no status or access-level filter.
            return await GetEntityRepository().CountAsync();
        }
        public async Task ExecuteUpdateAverageRatingAndCount(Guid postId, double avgValue, int count)
        {
            var query = GetEntityRepository().Where(x => x.Id == postId);

            // Both columns are set in one UPDATE statement without loading the post; if no post
            // has this id, zero rows change and no error is raised.
            await query.ExecuteUpdateAsync(y =>
            {
                y.SetProperty(x => x.RatingCount, count);
                y.SetProperty(x => x.RatingAverage, avgValue);
            });
        }
        public async Task<int> IncrementViewsCount(Guid id)
        {
            // Reads the current count through GetAsync, then writes the incremented value with a
            // direct UPDATE; for example, a stored 41 becomes 42, which is written and returned.
            var post = (await GetAsync(id)).Data.FirstOrDefault();

            var currentCount = ++post.ViewsCount;

            var query = GetEntityRepository().Where(x => x.Id == id);

            await query.ExecuteUpdateAsync(y =>
            {
                y.SetProperty(x => x.ViewsCount, currentCount);
            });

            return currentCount;
        }
        public Task UpdateLikeDislikeCount(Guid postId, int likeCount, int disLikeCount)
        {
            var query = GetEntityRepository().Where(x => x.Id == postId);

            // The update task is returned without awaiting, so the caller observes its completion
            // and any exception.
            return query.ExecuteUpdateAsync(y =>
            {
                y.SetProperty(x => x.LikeCount, likeCount);
                y.SetProperty(x => x.DislikeCount, disLikeCount);
            });
        }
        public async Task<Guid?> GetKnowledgeBasePostAuthorId(Guid postId)
        {
            // Only the AuthorId column is selected, not the whole post.
            var authorId = await GetEntityRepository().Where(x => x.Id == postId).Select(x => x.AuthorId)
                .FirstOrDefaultAsync();

            // Guid.Empty is reported as null, so callers get a single "no author" value.
            return authorId == Guid.Empty ? null : authorId;
        }
        public async Task<DateTime?> GetKnowledgeBasePostPublishDate(Guid postId)
        {
            // Reads just this one column by id; the date getters below follow the same pattern
            // with their own column.
            return await GetEntityRepository().Where(x => x.Id == postId).Select(x => x.PublishDate)
                .FirstOrDefaultAsync();
        }
        public async Task<DateTime?> GetKnowledgeBasePostExpirationDate(Guid postId)
        {
            return await GetEntityRepository().Where(x => x.Id == postId).Select(x => x.ExpirationDate)
                .FirstOrDefaultAsync();
        }
        public async Task<DateTime?> GetKnowledgeBasePostLastReviewDate(Guid postId)
        {
            return await GetEntityRepository().Where(x => x.Id == postId).Select(x => x.LastReviewDate)
                .FirstOrDefaultAsync();
        }
        public async Task<DateTime?> GetKnowledgeBasePostNextReviewDate(Guid postId)
        {
            return await GetEntityRepository().Where(x => x.Id == postId).Select(x => x.NextReviewDate)
                .FirstOrDefaultAsync();
        }
        public async Task<DateTime?> GetKnowledgeBasePostUpdatedDate(Guid postId)
        {
            return await GetEntityRepository().Where(x => x.Id == postId).Select(x => x.UpdatedDate)
                .FirstOrDefaultAsync();
        }
        public async Task<string?> GetKnowledgeBasePostTitleTranslated(Guid postId)
        {
            // All title entries of the post are loaded, and the one in the user's language is
            // picked in memory.
            return (await GetEntityRepository().Where(x => x.Id == postId).Select(x => x.Title.Entries)
                .FirstOrDefaultAsync()).FirstOrDefault(x => x.LanguageCode == _context.UserLanguage).Text;
        }
        public async Task<string?> GetKnowledgeBasePostNumber(Guid postId)
        {
            return await GetEntityRepository().Where(x => x.Id == postId).Select(x => x.Number)
                .FirstOrDefaultAsync();
        }
        public async Task<string?> GetKnowledgeBasePostTitle(Guid postId, LanguageCode userLanguage)
        {
            // Same as the translated title, but the caller chooses the language instead of the
            // context.
            return (await GetEntityRepository().Where(x => x.Id == postId).Select(x => x.Title.Entries)
                .FirstOrDefaultAsync()).FirstOrDefault(x => x.LanguageCode == userLanguage).Text;
        }
        public async Task<string?> GetKnowledgeBasePostSummary(Guid postId, LanguageCode userLanguage)
        {
            // The summary in the user's language, else the untranslated summary text.
            return await GetEntityRepository().Where(x => x.Id == postId)
                .Select(x => x.Summary.Entries.Where(e => e.LanguageCode == userLanguage).Select(e => e.Text).FirstOrDefault() ?? x.SummaryOld)
                .FirstOrDefaultAsync();
        }
        public async Task<List<Guid>?> GetKnowledgeBasePostContributorIds(Guid postId)
        {
            // The contributor, editor and reviewer getters share one lookup and differ only in the
            // relation context code passed to it.
            return await GetKnowledgeBasePostRelatedPersonsByContextSystemCode(postId, KnowledgeBasePostPersonRelationContextCode.Contributor);
        }
        public async Task<List<Guid>?> GetKnowledgeBasePosEditorIds(Guid postId)
        {
            return await GetKnowledgeBasePostRelatedPersonsByContextSystemCode(postId, KnowledgeBasePostPersonRelationContextCode.Editor);
        }
        public async Task<List<Guid>?> GetKnowledgeBasePostReviewerIds(Guid postId)
        {
            return await GetKnowledgeBasePostRelatedPersonsByContextSystemCode(postId, KnowledgeBasePostPersonRelationContextCode.Reviewer);
        }

        /// <summary>
        /// The short list of knowledge base posts: published posts and the user's own posts, within
        /// the access levels, optionally of one knowledge base or category, with the grid request
        /// applied.
        /// </summary>
        public async Task<DataAccessResult<KnowledgeBasePostListDto>> GetAllForList(List<KnowledgeBaseDataAccessLevel> accesslevels, GetKnowledgeBasePostListInlineListQuery dataQuery)
        {
            // Copied to locals so the query captures plain values that EF sends as parameters.
            var language = _context.UserLanguage;
            var userId = _context.PersonId;
            // The base set is posts that are published plus any post the current person wrote,
            // whatever its status.
            IQueryable<KnowledgeBasePostEF> query = GetEntityRepository()
                .Where(x => x.PostStatus.SystemStatusCode == EKnowledgeBasePostStatus.Published || x.AuthorId == userId);

            // A null list skips the access-level filter entirely.
            if (accesslevels != null)
            {
                query = query.Where(new KnowledgeBasePostAccessibleSpecification(accesslevels).ToExpression());
            }
            // The knowledge base and category filters are independent; when both ids are given, a
            // post must have a relation matching each.
            if (dataQuery.KnowledgeBaseId.HasValue)
            {
                query = query.Where(x => x.KnowledgeBasePostRelation.Any(r => r.KnowledgeBaseId == dataQuery.KnowledgeBaseId));
            }
            if (dataQuery.KnowledgeBaseCategoryId.HasValue)
            {
                query = query.Where(x => x.KnowledgeBasePostRelation.Any(r => r.KnowledgeBaseCategoryId == dataQuery.KnowledgeBaseCategoryId));
            }

            // Names come from the first relation that has a knowledge base or category; with no
            // such relation, or no entry in the user's language, the field is null.
            var rows = query.AsNoTracking().Select(x => new KnowledgeBasePostListDto
            {
                Id = x.Id,
                Title = x.Title.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault(),
                KnowledgeBaseName = x.KnowledgeBasePostRelation.Where(r => r.KnowledgeBaseId != null)
                    .Select(r => r.KnowledgeBase.Name.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault()).FirstOrDefault(),
                KnowledgeBaseCategoryName = x.KnowledgeBasePostRelation.Where(r => r.KnowledgeBaseCategoryId != null)
                    .Select(r => r.KnowledgeBaseCategory.Name.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault()).FirstOrDefault()
            });

            // Paging, filtering and sorting from the grid request run on the projected rows in the
            // database.
            return await GetAllAsync(rows, dataQuery);
        }

        /// <summary>
        /// Published posts related to the issue category (directly, or through their knowledge base
        /// or knowledge base category), within the access levels, whose title or summary contains
        /// the searched text.
        /// </summary>
        public Task<DataAccessResult<KnowledgeBasePostSummaryDto>> GetAllRelatedToIssueCategory(Guid issueCategoryId, string searchText, List<KnowledgeBaseDataAccessLevel> accesslevels, DataQuery dataQuery)
        {
            // Not run here; it is embedded as a subquery in the filter below.
            var relations = _context.IssueCategoryRelation.Where(r => r.IssueCategoryId == issueCategoryId);
            // A post matches when a relation row names it directly, or when any of its own
            // relations shares a non-null knowledge base id or category id with a relation row of
            // the issue category.
            IQueryable<KnowledgeBasePostEF> query = GetEntityRepository()
                .Where(x => x.PostStatus.SystemStatusCode == EKnowledgeBasePostStatus.Published)
                .Where(x => relations.Any(r => r.KnowledgeBasePostId == x.Id)
                    || x.KnowledgeBasePostRelation.Any(p => relations.Any(r => (r.KnowledgeBaseId != null && r.KnowledgeBaseId == p.KnowledgeBaseId)
                        || (r.KnowledgeBaseCategoryId != null && r.KnowledgeBaseCategoryId == p.KnowledgeBaseCategoryId))));
            if (!string.IsNullOrWhiteSpace(searchText))
            {
                // Trimmed text is matched against title and summary entries in every language, not
                // only the user's.
                var text = searchText.Trim();
                query = query.Where(x => x.Title.Entries.Any(e => e.Text.Contains(text)) || x.Summary.Entries.Any(e => e.Text.Contains(text)));
            }
            if (accesslevels != null)
            {
                query = query.Where(new KnowledgeBasePostAccessibleSpecification(accesslevels).ToExpression());
            }
            // Projection happens before GetAllAsync, so the grid request applies to summary
            // fields.
            return GetAllAsync(ToSummaries(query), dataQuery);
        }

        /// <summary>
        /// Posts the user identity marked as favourite that are published or the user's own,
        /// within the access levels.
        /// </summary>
        public Task<DataAccessResult<KnowledgeBasePostSummaryDto>> GetAllFavourite(List<KnowledgeBaseDataAccessLevel> accesslevels, DataQuery dataQuery, Guid? userIdentitId)
        {
            var userId = _context.PersonId;
            // MarkType is compared as its integer value, matching the int MarkType column on the
            // marking rows.
            var favourite = (int)Pelbefen.Shared.Helpdesk.MarkType.Favourite;
            // A post qualifies when a marking by the given user identity has the favourite type,
            // and it is published or written by the current person.
            IQueryable<KnowledgeBasePostEF> query = GetEntityRepository()
                .Where(x => x.KnowledgeBasePostMarking.Any(m => m.UserIdentityId == userIdentitId && m.MarkType == favourite))
                .Where(x => x.PostStatus.SystemStatusCode == EKnowledgeBasePostStatus.Published || x.AuthorId == userId);
            if (accesslevels != null)
            {
                query = query.Where(new KnowledgeBasePostAccessibleSpecification(accesslevels).ToExpression());
            }
            return GetAllAsync(ToSummaries(query), dataQuery);
        }

        /// <summary>
        /// Builds the summary projection used by the issue-category and favourite lists, so it runs
        /// in SQL without tracking.
        /// </summary>
        private IQueryable<KnowledgeBasePostSummaryDto> ToSummaries(IQueryable<KnowledgeBasePostEF> query)
        {
            var language = _context.UserLanguage;
            // Author names use DisplayName when set, else first and last name joined by a space;
            // for example, first name "X" and last name "Y" give "X Y", and a missing author gives
            // null. KnowledgeBaseId and KnowledgeBaseCategoryId come from the first relation
            // having that id.
            return query.AsNoTracking().Select(x => new KnowledgeBasePostSummaryDto
            {
                Id = x.Id,
                ParentId = x.ParentId,
                Number = x.Number,
                Version = x.Version,
                Title = x.Title.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault(),
                Summary = x.Summary.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault(),
                PostStatusId = x.PostStatusId,
                CreatedDate = x.CreatedDate,
                UpdatedDate = x.UpdatedDate,
                PublishDate = x.PublishDate,
                ExpirationDate = x.ExpirationDate,
                ArchiveDate = x.ArchiveDate,
                DeletedDate = x.DeletedDate,
                AuthorFullName = x.Author != null ? (x.Author.DisplayName ?? x.Author.FirstName + " " + x.Author.LastName) : null,
                LastAuthorFullName = x.LastAuthor != null ? (x.LastAuthor.DisplayName ?? x.LastAuthor.FirstName + " " + x.LastAuthor.LastName) : null,
                SolutionCount = x.SolutionCount,
                RatingAverage = x.RatingAverage,
                RatingCount = x.RatingCount,
                ViewsCount = x.ViewsCount,
                LikeCount = x.LikeCount,
                DislikeCount = x.DislikeCount,
                KnowledgeBaseId = x.KnowledgeBasePostRelation.Where(r => r.KnowledgeBaseId != null).Select(r => r.KnowledgeBaseId).FirstOrDefault(),
                KnowledgeBaseCategoryId = x.KnowledgeBasePostRelation.Where(r => r.KnowledgeBaseCategoryId != null).Select(r => r.KnowledgeBaseCategoryId).FirstOrDefault(),
                TagIds = x.Tags.Select(t => t.TagId).ToList()
            });
        }
    }
}
