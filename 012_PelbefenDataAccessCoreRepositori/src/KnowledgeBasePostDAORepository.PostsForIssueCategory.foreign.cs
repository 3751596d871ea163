using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Translations;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Specifications.KnowledgeBases;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Specifications;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost.Queries;
using System.Security.Cryptography;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class KnowledgeBasePostDAORepository 
        : CRUDDAORepository<KnowledgeBasePost, KnowledgeBasePostEF>
    {
        public async Task<DataAccessResult<KnowledgeBasePostSummaryDto>> GetPostsForIssueCategoryAsync(Guid issueCategoryId, string? searchText, List<KnowledgeBaseDataAccessLevel> accesslevels, DataQuery dataQuery)
        {
            // Relations are loaded with the category so their ParentId values can be collected in
            // memory and sent to the database as a list of ids.
            var category = await _context.IssueCategory
                .AsNoTracking()
                .Include(x => x.Relations)
                .FirstOrDefaultAsync(x => x.Id == issueCategoryId);

            // --- Base: published only + access filter ---
            var allIds = category.Relations.Where(x => x.ParentId != null).Select(x => (Guid)x.ParentId).ToList();

            // Filters run in the database: a post qualifies when it is Published, its PublishDate
            // has been reached by the local server clock, and at least one of its relations points
            // to a parent of the category's relations.
            var baseQuery = _context.KnowledgeBasePost
                .Where(x => x.PostStatus.SystemStatusCode == EKnowledgeBasePostStatus.Published
                         && x.PublishDate <= DateTime.Now)
                .Where(x => x.KnowledgeBasePostRelation.Any(r => allIds.Contains(r.KnowledgeBaseCategoryId!.Value)));

            // When the specification yields no expression, no access filter is added, so
            // visibility rests only on status, date and category.
            var accessSpec = new KnowledgeBasePostAccessibleSpecification(accesslevels).ToExpression();
            if (accessSpec != null)
                baseQuery = baseQuery.Where(accessSpec);

            // --- Section 3: optional search ---
            if (!string.IsNullOrWhiteSpace(searchText))
            {
                // Matching ignores case by lowering both sides; only the title entry in the user's
                // language is searched, plus the title of any tag.
                baseQuery = baseQuery.Where(x => 
                    x.Title.Entries.FirstOrDefault(z => (int)z.LanguageCode == (int)_context.UserLanguage).Text.ToLower().Contains(searchText.ToLower()) ||
                    x.Tags.Any(t => t.Tag.Title.ToLower().Contains(searchText.ToLower()))
                );
            }

            // The parent filter applies only to this query type; a null ParentId then matches
            // posts that have no parent.
            if (dataQuery is GetKnowledgeBasePostForIssueCategoryListQuery query)
            {
                var parentId = query.ParentId;
                baseQuery = baseQuery.Where(x => x.ParentId == parentId);
            }

            // Paging and sorting from dataQuery are applied after all filters, so counts reflect
            // the filtered set.
            var enrichedQuery = await GetAllAsync(baseQuery, dataQuery);

            return enrichedQuery;
        }
    }
}
