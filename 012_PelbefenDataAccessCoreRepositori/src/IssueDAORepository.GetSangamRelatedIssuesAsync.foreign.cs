using System.Linq.Dynamic.Core;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;

namespace Pelbefen.DataAccess.Core.Repositories;
public partial class IssueDAORepository
{
    public async Task<DataAccessResult<IssueRelatedIssueDto>> GetSangamRelatedIssuesAsync(GetIssueRelatedIssueInlineListQuery q, 
        Guid? userId, 
        Pelbefen.Utilities.DataQueries.DataQuery dataQuery, 
        bool myIssues,
        List<IssueDataAccessLevel> accessLevels)
    {
        // Case-insensitive substring match on the column name, so any column containing either
        // word counts.
        var attrDefinitions = await Context.AttributeDefinitions
            .Where(x => x.ColumnName!.ToLower().Contains("sangam") || x.ColumnName!.ToLower().Contains("multiissue"))
            .ToListAsync();
        
        var attrDefinitionIds = attrDefinitions
            .Select(x => x.Id)
            .ToHashSet();
        
        // SingleOrDefault throws if more than one context shares this id.
        var relationContext = await Context
            .IssueRelationContexts
            .SingleOrDefaultAsync(x => x.Id == q.Id);
        
        // This is false when the context is missing or belongs to another organization.
        var hasAccess = relationContext?.OrganizationId == q.OrganizationId;
        
        // Without access, the context id is compared with null, so only links that have no
        // relation context qualify.
        var linkedIssuesQueryBuilder = GetEntityRepository()
            .Include(x => x.IssueRelatedIssues)
            .ThenInclude(x => x.RelatedIssue)
            .Where(x => x.IssueRelatedIssues!
                            .Any(y => y.IssueRelationContextId == (hasAccess ? q.Id : null) 
                                      && y.RelatedIssue!.AttributeDefinitionId != null 
                                      && attrDefinitionIds.Contains(y.RelatedIssue!.AttributeDefinitionId!.Value)))
            .Where(x => x.ReporterOrganizationId != null && x.ReporterOrganizationId!.Value == q.OrganizationId);
        
        // Own issues are those assigned to the user; access levels are applied only otherwise.
        if (myIssues)
        {
            linkedIssuesQueryBuilder = linkedIssuesQueryBuilder.Where(x => x.AssigneeId == userId);
        }
        else
        {
            linkedIssuesQueryBuilder = PrepareGetPartialLinkedIssuesQuery(userId, linkedIssuesQueryBuilder, accessLevels);            
        }
        
        // Filters run on entities before the projection. Sorting and paging run on the DTO, so
        // sort fields must be DTO members. LinkedIssueId takes only the first matching link.
        var linkedIssues = await linkedIssuesQueryBuilder
            .ApplyFiltersAsync(dataQuery)
            .Select(x => new IssueRelatedIssueDto
            {
                Id = q.Id,
                LinkedIssueId = x.IssueRelatedIssues!
                    .Where(ir => (hasAccess ? ir.IssueRelationContextId == q.Id : ir.RelatedIssue!.AttributeDefinitionId != null)
                                 && attrDefinitionIds.Contains(ir.RelatedIssue!.AttributeDefinitionId!.Value))
                    .Select(ir => ir.RelatedIssue!.Id)
                    .FirstOrDefault(),
                OrderNo = x.OrderNo
            })
            .ApplySortingAndPagingAsync(dataQuery);
        return linkedIssues;
    }
}
