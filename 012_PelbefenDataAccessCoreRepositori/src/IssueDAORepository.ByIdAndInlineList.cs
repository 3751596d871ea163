/*
 * Loads help-desk issues for a user and narrows them by the user's access levels, so the database
 * does the filtering. Both methods build an IQueryable from the dao. Unless the caller may view
 * every issue in the system, they add one Where made of ORed branches, each pairing an access
 * level with a rule: company membership in the relation-context set, authorship, custom-recipient
 * attributes, or workflow involvement. The single-issue lookup projects the filtered query through
 * the grid mapper. The list lookup can also restrict to the user's own issues, then counts,
 * applies dynamic filters, sorting and paging, and projects through the list mapper with the
 * attribute definitions.
 */
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {
        /// <summary>
        /// Returns the issue with this id only if it is not soft-deleted and the access rules let
        /// the user see it; otherwise the wrapped value is null from FirstOrDefaultAsync.
        /// </summary>
        public async Task<DataAccessResult<IssueGridInlineDto>> GetIssueByIdAsync(Guid issueId, Guid userId, List<IssueDataAccessLevel> accessLevels)
        {           
            // Nothing runs against the database here; the id and DeletedOnDate conditions stay
            // part of the query until the awaits below.
            var issue = (await dao.GetEntitiesViewAsync()).Where(issue => issue.Id == issueId && issue.DeletedOnDate == null);
            // The relation-context set is referenced inside the access expression, so the
            // company-membership check becomes a subquery instead of loading rows into memory.
            var issueRelationContext = (await dao.GetContextAsync()).Set<Pelbefen.DataAccess.Entities.Models.IssueRelationContextEF>();
            
            #region [DataAccess]
            if (accessLevels == null)
                throw new NullReferenceException($"Parameter \"{nameof(accessLevels)}\" is null.");

            // Holding MayViewAllIssuesWithinTheSystem skips every restriction below.
            if (!accessLevels.Contains(IssueDataAccessLevel.MayViewAllIssuesWithinTheSystem))
            {
                // Any one true branch grants visibility. The company branch needs a
                // relation-context row for table "Issue" that links the user id, as a string, to
                // the issue's CompanyId. The workflow branch has no access-level check, so a user
                // who activated, performs or is allocated to a workflow step sees the issue under
                // any access levels.
                issue = (IQueryable<IssueEF>)issue.Where(issue =>
                                    (accessLevels.Contains(IssueDataAccessLevel.MayViewAllCasesAssociatedToTheirCompany)
                                            && issue.CompanyId == issue.Company.Id
                                            && issueRelationContext.Any(w => w.TableName == "Issue" && w.RelationshipId == userId.ToString() && w.PropertyName == "CompanyId" && w.RelationshipValue == issue.CompanyId.ToString()))
                                || (accessLevels.Contains(IssueDataAccessLevel.MayViewAllCasesCreatedByTheir) && issue.CreatedByUserId == userId)
                                || (accessLevels.Contains(IssueDataAccessLevel.MayViewAllCasesWhereUserIsOnIssue) && issue.IssueAttributeRelationships.Any(wa => (wa.Attribute == "CustomRecipients" && wa.RelationshipValue == userId.ToString())))
                                || (accessLevels.Contains(IssueDataAccessLevel.MayViewAllCasesWhereUserIsOnIssue) && issue.IssueAttributeRelationships.Any(wa => (wa.Attribute == "CustomRecipients" && wa.RelationshipValue == userId.ToString())))
                                || issue.WorkflowProgresses.Any(wp => wp.ActivatedByUserId == userId
                                                    || wp.PerformerUserId == userId
                                                    || wp.WorkflowAllocations.Any(wa => wa.UserId == userId))
                                );
            }
            #endregion

            // Runs a separate query that loads the attachment relationships of the filtered issue
            // into a list.
            var files = await issue.SelectMany(x => x.IssueFileAttachmentRelationships).ToListAsync();

            // Takes the first projected match. It is null when the id is absent or the access
            // filter removed the issue.
            return new DataAccessResult<IssueGridInlineDto>(await issue.Select(IssueMapper.GridExpression).FirstOrDefaultAsync());
        }

        public async Task<DataAccessResult<IssueListInlineDto>> GetIssueListInlineListAsync(GetIssueListInlineListQuery q, Guid? userId, DataQuery dataQuery, bool myIssues, List<IssueDataAccessLevel> accessLevels)
        {        
            // Loads all attribute definitions without tracking; the list mapper uses them to shape
            // each row.
            var attributes = await (await dao.GetContextAsync()).Set<AttributeDefinitionEF>().AsNoTracking()
                   .Where(n => true).ToListAsync();
            var issueRelationContext = (await dao.GetContextAsync()).Set<Pelbefen.DataAccess.Entities.Models.IssueRelationContextEF>();
            IQueryable<Pelbefen.DataAccess.Entities.Models.IssueEF> issues = await dao.GetEntitiesAsync();

            #region [DataAccess]
            if (accessLevels == null)
                throw new NullReferenceException($"Parameter \"{nameof(accessLevels)}\" is null.");

            if (!accessLevels.Contains(IssueDataAccessLevel.MayViewAllIssuesWithinTheSystem))
            {
                // Uses the same rule set as the by-id lookup, with two differences. The company
                // branch also requires userId to have a value. The recipient branch requires a
                // relation-context row whose PropertyName and RelationshipValue match one of the
                // issue's CustomRecipients attributes.
                issues = issues.Where(issue =>
                                    (accessLevels.Contains(IssueDataAccessLevel.MayViewAllCasesAssociatedToTheirCompany)
                                            && userId.HasValue
                                            && issue.CompanyId == issue.Company.Id
                                            && issueRelationContext.Any(w => w.TableName == "Issue" && w.RelationshipId == userId.ToString() && w.PropertyName == "CompanyId" && w.RelationshipValue == issue.CompanyId.ToString()))
                                || (accessLevels.Contains(IssueDataAccessLevel.MayViewAllCasesCreatedByTheir)
                                            && issue.CreatedByUserId == userId)
                                || (accessLevels.Contains(IssueDataAccessLevel.MayViewAllCasesWhereUserIsOnIssue)
                                            && issue.IssueAttributeRelationships.Any(wa => wa.Attribute == "CustomRecipients" 
                                                    && issueRelationContext.Any(w => w.TableName == "Issue" && w.RelationshipId == userId.ToString() && w.PropertyName == wa.Attribute && w.RelationshipValue == wa.RelationshipValue)))
                                || issue.WorkflowProgresses.Any(wp => wp.ActivatedByUserId == userId
                                                    || wp.PerformerUserId == userId
                                                    || wp.WorkflowAllocations.Any(wa => wa.UserId == userId))
                                );
            }

            // myIssues narrows further to issues the user created, works on in a workflow step, or
            // is linked to as a custom recipient, so a user id is required.
            if(myIssues)
            {
                if(!userId.HasValue)
                    throw new Exception($"{nameof(userId)} cannot be read");
                issues = issues.Where(issue => issue.CreatedByUserId == userId
                                || issue.WorkflowProgresses.Any(wp => wp.ActivatedByUserId == userId
                                    || wp.PerformerUserId == userId
                                    || wp.WorkflowAllocations.Any(wa => wa.UserId == userId))
                                || issue.IssueAttributeRelationships.Any(wa => wa.Attribute == "CustomRecipients"
                                        && issueRelationContext.Any(w => w.TableName == "Issue" && w.RelationshipId == userId.ToString() && w.PropertyName == wa.Attribute && w.RelationshipValue == wa.RelationshipValue))
                                );
            }
            #endregion

            var result = new DataAccessResult<IssueListInlineDto>();

            #region [Count]
            // The count is taken after the access and myIssues filters, but before the dynamic
            // filters and paging.
            result.Count = await issues.CountAsync();
            #endregion

            // Without a DataQuery only the count is returned and Data is left as constructed.
            if (dataQuery == null)
                return result;

            #region [Dynamic Query]            
            if (dataQuery.Filters != null && dataQuery.Filters.Count > 0)
            {
                // Only filters whose FilterViewGroup is IssueList are applied.
                issues = dataQuery.Filters.Where(filter => filter.FilterViewGroup == FilterViewGroup.IssueList)
                    .ApplyFiltering(issues, out var filterAppliedList);
            }

            if (dataQuery.Sorts != null && dataQuery.Sorts.Count > 0)
            {
                issues = dataQuery.Sorts.ApplySorting(issues, out var sortAppliedList);
            }
            #endregion

            #region [Paging]
            // Page numbers start at 1. For example, Page 3 with Pagesize 20 skips 40 rows and
            // takes 20.
            if (dataQuery.Page.HasValue && dataQuery.Pagesize.HasValue)
            {
                issues = issues.Skip(dataQuery.Pagesize.Value * (dataQuery.Page.Value - 1))
                                .Take(dataQuery.Pagesize.Value);
            }
            else if (dataQuery.Pagesize.HasValue)
            {
                // A page size with no page number returns the first Pagesize rows.
                issues = issues.Take(dataQuery.Pagesize.Value);
            }
            #endregion

            // Projection happens last, so filtering, sorting and paging act on the entity query
            // before the mapper runs.
            result.Data = await issues
                    .Select(IssueMapper.ListInlineExpression(attributes))
                    .ToListAsync();

            return result;
        }
    }
}
