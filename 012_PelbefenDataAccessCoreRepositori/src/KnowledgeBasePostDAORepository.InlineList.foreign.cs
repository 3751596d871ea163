using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Specifications.KnowledgeBases;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost.Queries;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class KnowledgeBasePostDAORepository : CRUDDAORepository<KnowledgeBasePost, KnowledgeBasePostEF>
    {
        public async Task<DataAccessResult<KnowledgeBasePostListDto>> GetKnowledgeBasePostListInlineListAsync(GetKnowledgeBasePostListInlineListQuery dataQuery, EAccessLevel[] accesslevels)
        {
            // Only published posts whose publish date has passed show up, so posts scheduled for
            // later stay hidden until then. The comparison uses local server time.
            var items = _context.KnowledgeBasePost.Where(x => x.PostStatus.SystemStatusCode == (int?)EKnowledgeBasePostStatus.PUBLISHED && x.PublishDate <= DateTime.Now);
            // A null expression means the access levels impose no restriction, so the query is
            // left unfiltered.
            var filter = ((Utilities.Specifications.Specification<KnowledgeBasePostEF>)new KnowledgeBasePostAccessibleSpecification(accesslevels)).ToExpression(); if (filter != null) { items = items.Where(filter); }
            if (dataQuery.KnowledgeBaseId != null)
            {
                // A post may link to several knowledge bases. It matches if any one of its
                // relations points to the requested one.
                items = items.Where(x => x.KnowledgeBasePostRelation.Any(r => r.KnowledgeBaseId == dataQuery.KnowledgeBaseId));
            }
            if (dataQuery.KnowledgeBaseCategoryId != null)
            {
                items = items.Where(x => x.KnowledgeBasePostRelation.Any(r => r.KnowledgeBaseCategoryId == dataQuery.KnowledgeBaseCategoryId));
            }

            var projectedIems = items.Select(x => new KnowledgeBasePostListDto
            {
                Id = x.Id,
                Title = x.Title.Entries.FirstOrDefault(e => e.LanguageCode == _context.UserLanguage).Text,
                KnowledgeBaseName = x.KnowledgeBasePostRelation.FirstOrDefault(r => r.KnowledgeBaseId.HasValue).KnowledgeBase.Name.Entries.FirstOrDefault(e => e.LanguageCode == _context.UserLanguage).Text,
                KnowledgeBaseCategoryName = x.KnowledgeBasePostRelation.FirstOrDefault(r => r.KnowledgeBaseCategoryId.HasValue).KnowledgeBaseCategory.Name.Entries.FirstOrDefault(e => e.LanguageCode == _context.UserLanguage).Text,
            });

            var result = await projectedIems.ToListAsync();
            var q_result = new DataAccessResult<KnowledgeBasePostListDto>(result);

            // The count runs as a separate database query over the unprojected posts.
            q_result.SetTotalCount(await items.ApplySorts(dataQuery.DataSourceRequest?.Sorts).ApplyFilter(dataQuery.DataSourceRequest?.Filters).ApplyIncludes(dataQuery.With).CountAsync());
            return q_result;
        }
    }
}
