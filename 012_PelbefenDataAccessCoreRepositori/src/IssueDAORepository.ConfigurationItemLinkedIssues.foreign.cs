using AutoMapper;
using Kendo.Mvc.Extensions;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using System.Linq.Dynamic.Core;


namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {

        /// <summary>
        /// Returns the tickets linked to ciId in either direction, as seen by one user, with the
        /// relation groups that join the returned tickets to each other.
        /// </summary>
        public async Task<DataAccessResult<IssueRelatedIssueDto>> GetRelatedIssues(Guid? userId, Guid ciId, DataQuery? dataQuery, List<IssueDataAccessLevel>? accessLevels)
        {
            var definitions = await context.GetAttributeDefinitions();
            var relationContext = await context.GetIssueRelationsDatabaseContext();
            var query = await GetContextQuery(dataQuery, context);
            var fls = query
                .Include(i => i.IssueDataAccess)
                .Include(i => i.IssueAssignedProcessSteps)
                    .ThenInclude(ias => ias.IssueAssignedProcessStepAttributes)
                        .ThenInclude(iasa => iasa.AttributeDefinition)
                .Include(i => i.IssueAssignedProcessSteps)
                    .ThenInclude(fas => fas.AssigningUserGroup)
                .Include(i => i.ExecutionResults)
                    .ThenInclude(er => er.ExecutingUser)
                .Include(i => i.ExecutionResults)
                    .ThenInclude(er => er.ExecutionResultAttributes)
                        .ThenInclude(era => era.AttributeDefinition);

            // A relation may store ciId on either side, so the other end is selected; a ticket
            // linked both ways appears twice here, which Contains below tolerates.
            var relatedIssueIds = context
                .IssueRelations
                    .Where(r => r.RelatedIssueId.Equals(ciId) || r.OwningIssueId.Equals(ciId))
                    .Select(s => s.RelatedIssueId.Equals(ciId) ? s.OwningIssueId : s.RelatedIssueId)
                    .ToList();

            var filteredRelations = fls.Where(r => relatedIssueIds.Contains(r.Id));
            // Materialised here, so the access, filtering and paging steps that follow run in
            // memory on the loaded graph.
            var relatedIssues = filteredRelations.ToList();

            // When no user is given and none is current, userId stays null and every ticket is
            // kept.
            userId ??= await context.GetCurrentUserIdAsync();
            // One row per ticket; with a user, only tickets with an access entry for that user.
            var relations = relatedIssues.Select(ci => new
            {
                Source = ci
            });
            var credentialedRelations = userId.HasValue ? relations.Where(ac => ac.Source.IssueDataAccess.Any(cia => cia.UserId.Equals(userId.Value))) : relations;
            // The full filtered count is passed in so that TotalCount reflects all rows, not just
            // the page.
            var issueQuery = credentialedRelations.AsQueryable().ChainedApply(dataQuery, credentialedRelations.Count());
            var issueIds = issueQuery.Items.Select(i => i.Source.Id);
            if (accessLevels != null)
            {
                // Given access levels replace the paged ids entirely; the group query then uses
                // their tickets instead of the page.
                issueIds = accessLevels.Select(dx => dx.IssueId);
            }
            // Only relations with both ends among the selected ids count, so groups never point at
            // tickets outside the result.
            var issueGroups = from r in relationContext.Relations
                              join i in issueIds on r.Issue equals i
                              where issueIds.Contains(r.RelatedIssue)
                              group r by r.RelationGroupId into rGroup
                              join rg in relationContext.RelationGroups on rGroup.First().RelationGroupId equals rg.Id
                              select new IssueRelationGroupDto
                              {
                                  RelationGroupId = rg.Id,
                                  RelationGroupName = rg.Name,
                                  RelationGroupIdentification = rg.Identification,
                                  RelatedIssueIds = rGroup.Select(r => r.RelatedIssue).ToList(),
                              };
            // Page and size fall back to 0 when the query carries no paging.
            return new()
            {
                Items = issueQuery.Items.Select(i =>
                {
                    // Steps marked for deletion, locked or already provided are left out, and the
                    // status calculation sees only the remaining ones.
                    var processSteps = mapper.ProjectTo<AssignedIssueProcessStepDto>(i.Source.IssueAssignedProcessSteps.Where(pss => pss.Status != AssignedIssueProcessStepStatus.WillBeDeleted && pss.Status != AssignedIssueProcessStepStatus.IsLocked && pss.Status != AssignedIssueProcessStepStatus.Provided).AsQueryable()).ToList();
                    // The most recently finished execution result, or null when the ticket has
                    // none.
                    var executionResult = mapper.ProjectTo<ExecutionResultDto>(i.Source.ExecutionResults.OrderByDescending(er => er.FinishedAt).AsQueryable()).FirstOrDefault();
                    return new IssueRelatedIssueDto
                    {
                        Id = i.Source.Id,
                        Name = i.Source.Name,
                        Description = i.Source.Description,
                        InventoryDate = i.Source.InventoryDate,
                        IncomingDate = i.Source.IncomingDate,
                        IsContinuousOperation = i.Source.IsContinuousOperation,
                        AssignedProcessSteps = processSteps,
                        ExecutionResult = executionResult,
                        ProcessStepExecutionStatus = GetProcessStepExecutionStatus(mapper, processSteps, executionResult),
                        Badges = mapper.ProjectTo<BadgeDto>(i.Source.Badges.AsQueryable()).ToList(),
                        Attributes = mapper.Map<List<AttributeDto>>(i.Source.IssueAttributes),
                        AttributeDefinitions = mapper.Map<List<AttributeDefinitionDto>>(definitions),
                        UserDataAccess = mapper.ProjectTo<IssueDataAccessDto>(i.Source.IssueDataAccess.Where(u => !userId.HasValue || u.UserId.Equals(userId.Value)).AsQueryable()).ToList(),
                    };
                }).ToList(),
                TotalCount = issueQuery.TotalCount,
                RequestedPage = dataQuery?.Paging?.Page ?? 0,
                PageSize = dataQuery?.Paging?.PageSize ?? 0,
                Summaries = issueQuery.Summaries.Select(kvp => kvp.Value).ToList(),
                Additional = new IssueRelatedIssueAdditionalInformationDto
                {
                    Definitions = mapper.Map<List<AttributeDefinitionDto>>(definitions),
                    Groups = mapper.Map<List<IssueRelationGroupDto>>(relationContext.RelationGroups),
                    Relations = fls.Any() ? mapper.Map<List<IssueRelationGroupDto>>(issueGroups.ToList()) : [],
                }
            };
        }      
    }
}
