using AutoMapper;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Specifications.KnowledgeBases;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost.Queries;

namespace Pelbefen.DataAccess.Core.Repositories;
public partial class KnowledgeBasePostDAORepository :
    CRUDDAORepository<KnowledgeBasePost, KnowledgeBasePostEF>
{
        public async Task<DataAccessResult<KnowledgeBasePostListDto>> GetAllKnowledgeBasePostInlineListAsync(
        GetKnowledgeBasePostListInlineListQuery dataQuery,
        List<KnowledgeBaseDataAccessLevel> accesslevels)
    {
        // Only top-level posts that are not archived and whose publish date has already passed.
        IQueryable<KnowledgeBasePostEF> queryable = _context.KnowledgeBasePost
            .Where(x =>
                x.ParentId == null &&
                x.PostStatus!.SystemStatusCode != (int)EKnowledgeBasePostStatus.Archived &&
                x.PublishDate <= DateTime.Now);

        var accessSpec = new KnowledgeBasePostAccessibleSpecification(accesslevels);
        var accessExpression = accessSpec.ToExpression();
        // When the specification yields no expression, no access filter is added and the access
        // levels do not narrow the result.
        if (accessExpression != null)
        {
            queryable = queryable.Where(accessExpression);
        }

        // Keeps only posts this user has marked with the Risk type; posts carrying other mark
        // types, or marked only by other users, are left out.
        queryable = queryable.Where(x =>
            x.KnowledgeBasePostMarking.Any(m =>
                m.MarkType == KnowledgeBasePostMarkingType.Risk &&
                m.UserIdentityId == dataQuery.UserIdentityId));
        var countQueryable = queryable;
        // The count runs on the fully filtered query before GetAllAsync applies paging, so
        // TotalResultCount reports every match rather than the size of one page.
        var totalCount = await countQueryable.CountAsync();
        var result = await GetAllAsync(queryable, dataQuery);
        result.TotalResultCount = totalCount;

        return result;
    }

    /// <summary>
    /// Applies the same filters as the inline list but sets no total count; only GetAllAsync builds
    /// the result.
    /// </summary>
    public async Task<DataAccessResult<KnowledgeBasePostSummaryDto>> GetAllKnowledgeBasePostPaginatedListAsync(Guid? userIdentitId, DataQuery dataQuery, List<KnowledgeBaseDataAccessLevel> accesslevels)
    {
        IQueryable<KnowledgeBasePostEF> queryable = _context.KnowledgeBasePost
            .Where(x =>
                x.ParentId == null &&
                x.PostStatus!.SystemStatusCode != (int)EKnowledgeBasePostStatus.Archived &&
                x.PublishDate <= DateTime.Now);

        var accessSpec = new KnowledgeBasePostAccessibleSpecification(accesslevels);
        var accessExpression = accessSpec.ToExpression();
        if (accessExpression != null)
        {
            queryable = queryable.Where(accessExpression);
        }

        queryable = queryable
            .Where(x =>
                x.KnowledgeBasePostMarking.Any(m =>
                    m.MarkType == KnowledgeBasePostMarkingType.Risk &&
                    m.UserIdentityId == userIdentitId));

        return await GetAllAsync(queryable, dataQuery);
    }
}
