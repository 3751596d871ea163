using LinqKit;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Tags;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class KnowledgeBasePostDAORepository : CRUDDAORepository<KnowledgeBasePost, KnowledgeBasePostEF>
    {
        public async Task<DataAccessResult<KnowledgeBasePostSummaryDto>> GetKnowledgeBasePostListAsync(Guid userId, IEnumerable<Guid> userGroupIds, IEnumerable<Guid> accesslevels, string? searchText, Guid? knowledgeBaseId, Guid? knowledgeBaseCategoryId, Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost.Queries.IGetKnowledgeBasePostListValidatedQuery? dataQuery, bool withNoCategory = false, bool withSubCategoryPosts = false, bool includeTranslations = false)
        {
            IQueryable<KnowledgeBasePostEF> knowledgeBasePostEfQuery = CreateBaseQueryForAll(userId, userGroupIds, accesslevels);

            Guid? parentId = null;
            // Parent narrowing applies only when the query is the concrete list query type. With a
            // null ParentId it keeps only posts that have no parent, which means top-level
            // articles.
            if (dataQuery is Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost.Queries.GetKnowledgeBasePostListQuery query)
            {
                parentId = query.ParentId;
                if (query.IncludeParent)
                {
                    knowledgeBasePostEfQuery = knowledgeBasePostEfQuery.Where(x => (x.Id == parentId) || (x.ParentId == parentId));
                }
                else
                {
                    knowledgeBasePostEfQuery = knowledgeBasePostEfQuery.Where(x => x.ParentId == parentId);
                }
            }

            if (!string.IsNullOrEmpty(searchText))
            {
                var languages = _context.Tags;
                IEnumerable<string> searchTextWords = searchText.ToLower().Trim().Split(' ').ToList().AsEnumerable();
                var predicate = PredicateBuilder.New<KnowledgeBasePostEF>(false);
                // Title, summary and body are matched against the whole search phrase, without
                // splitting it into words, and only in the user's language entry. Comparison is
                // case-insensitive by upper-casing both sides. A post without an entry in that
                // language does not match on that field.
                predicate.Or(x => !string.IsNullOrEmpty(x.Title.Entries.FirstOrDefault(z => z.LanguageCode == _context.UserLanguage).Text)
                    ? x.Title.Entries.FirstOrDefault(z => z.LanguageCode == _context.UserLanguage).Text.ToUpper().Contains(searchText.ToUpper())
                    : false);
                predicate.Or(x => !string.IsNullOrEmpty(x.Summary.Entries.FirstOrDefault(z => z.LanguageCode == _context.UserLanguage).Text)
                    ? x.Summary.Entries.FirstOrDefault(z => z.LanguageCode == _context.UserLanguage).Text.ToUpper().Contains(searchText.ToUpper())
                    : false);
                predicate.Or(x => !string.IsNullOrEmpty(x.Body.Entries.FirstOrDefault(z => z.LanguageCode == _context.UserLanguage).Text)
                    ? x.Body.Entries.FirstOrDefault(z => z.LanguageCode == _context.UserLanguage).Text.ToUpper().Contains(searchText.ToUpper())
                    : false);

                var tagPredicate = PredicateBuilder.New<KnowledgeBasePostEF>(false);
                foreach (string word in searchTextWords)
                {
                    tagPredicate = tagPredicate.Or(x =>
                    x.Tags.Any(postTag => postTag.Tag.Title.ToLower().Contains(word.Trim())));
                }
                // The tag matches are grouped under one OR with the title, summary and body
                // matches. A post therefore qualifies if any single search word appears in one of
                // its tag titles, even when the whole phrase is found nowhere.
                predicate.Or(tagPredicate);

                knowledgeBasePostEfQuery = knowledgeBasePostEfQuery.Where(predicate);
            }

            if (knowledgeBaseId is not null)
            {
                knowledgeBasePostEfQuery = knowledgeBasePostEfQuery.Where(x => _context.KnowledgeBasePostRelation.Any(y => y.KnowledgeBaseId == knowledgeBaseId && y.KnowledgeBasePostId == x.Id));
            }

            if (withNoCategory)
            {
                // Uncategorized means a relation row that has neither a category nor a file
                // attachment. This condition is checked independently of the knowledge base filter
                // above, so the two may be satisfied by different relation rows.
                knowledgeBasePostEfQuery = knowledgeBasePostEfQuery.Where(x => _context.KnowledgeBasePostRelation.Any(y => !y.KnowledgeBaseCategoryId.HasValue && y.KnowledgeBasePostId == x.Id && !y.FileAttachmentId.HasValue));
            }

            if (knowledgeBaseCategoryId is not null)
            {
                if (withSubCategoryPosts)
                {
                    var result = GetCategoryChildsRecuresive(knowledgeBaseCategoryId.GetValueOrDefault());
                    var childCategories = result.Data.Select(x => x.Id).ToList();
                    // The requested category is added to its descendants so that its own posts are
                    // listed along with those of its subcategories.
                    childCategories.Add(knowledgeBaseCategoryId.GetValueOrDefault());
                    knowledgeBasePostEfQuery = knowledgeBasePostEfQuery.Where(x => _context.KnowledgeBasePostRelation.Any(y => y.KnowledgeBaseCategoryId.HasValue &&  childCategories.Contains(y.KnowledgeBaseCategoryId.Value) && y.KnowledgeBasePostId == x.Id));
                }
                else
                {
                    knowledgeBasePostEfQuery = knowledgeBasePostEfQuery.Where(x => _context.KnowledgeBasePostRelation.Any(y => y.KnowledgeBaseCategoryId == knowledgeBaseCategoryId && y.KnowledgeBasePostId == x.Id));
                }
            }

            var knowledgeBaseDataFilterBuilder = new DataFilterBuilder<KnowledgeBasePostEF>().AddKnowledgeBasePostFiltersAndSorts(_context);
            // Builds the grid filter and sort definitions for posts before the request's filters
            // and sorts are applied. dataQuery is dereferenced here without a null check, so a
            // null dataQuery throws at this point even though the parameter is nullable.
            knowledgeBaseDataFilterBuilder.BuildAndApply(dataQuery.DataSourceRequest);
            knowledgeBasePostEfQuery = knowledgeBasePostEfQuery.ApplyFilter(dataQuery.DataSourceRequest?.Filters);
            knowledgeBasePostEfQuery = knowledgeBasePostEfQuery.ApplySorts(dataQuery.DataSourceRequest?.Sorts);

            // Title order is the fallback only when the request carries no sorts, so any grid sort
            // replaces it rather than being combined with it.
            if (dataQuery.DataSourceRequest?.Sorts == null || dataQuery.DataSourceRequest?.Sorts.Count == 0)
            {
                knowledgeBasePostEfQuery = knowledgeBasePostEfQuery.OrderBy(x => x.Title.Entries.FirstOrDefault(z => z.LanguageCode == _context.UserLanguage).Text);
            }

            // The access levels are passed again here, so they apply in addition to the base query
            // built from them.
            return await GetAllAsync(knowledgeBasePostEfQuery, accesslevels, dataQuery);
        }
    }
}
