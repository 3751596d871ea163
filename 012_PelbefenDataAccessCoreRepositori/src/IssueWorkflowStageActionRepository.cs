/*
 * Reads and updates the per-issue workflow stage action records that track who must handle an
 * action and whether it was processed, canceled or removed. Bulk changes use EF Core
 * ExecuteUpdateAsync, which runs straight in the database and returns the affected row count
 * without loading entities. Read methods filter to open rows (no processing or cancel date) or
 * processed rows, then shape them into DTOs, person-to-id dictionaries or booleans. Localized
 * action names and parameters come from a second query over workflow node connections and are
 * joined in memory by stage action id. Assignment is read in a fixed order: a named person first,
 * then a user group's members, then any agent.
 */
using AutoMapper;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Internal;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Shared.Workflow;
using Pelbefen.Web.DTO.HelpDesk.Workflow;
using Pelbefen.Web.DTO.HelpDesk.Workflow.Queries;
using System.Data;
using System.Linq.Expressions;

namespace Pelbefen.DataAccess.Core.Repositories;

/// <summary>
/// Repository for issue stage action rows; every query here targets the same entity set, whether
/// reached through GetEntityRepository or _context.IssueWorkflowStageAction.
/// </summary>
public class IssueWorkflowStageActionRepository : CRUDDAORepository<IssueWorkflowStageAction, IssueWorkflowStageActionEF>
{
    public IssueWorkflowStageActionRepository(EntityContext context, IMapper mapper) : base(context, mapper)
    {
    }

    /// <summary>
    /// Picks the entity set this repository works on.
    /// </summary>
    protected override DbSet<IssueWorkflowStageActionEF> GetEntityRepository()
    {
        return _context.IssueWorkflowStageAction;
    }

    /// <summary>
    /// Marks one row as processed now by the given person; returns 1 if the id exists and 0
    /// otherwise, and overwrites any earlier processing date.
    /// </summary>
    public async Task<int> FillProcessing(Guid id, Guid personId)
    {
        return await GetEntityRepository()
            .Where(x => x.Id == id)
            .ExecuteUpdateAsync(x => x
                .SetProperty(x => x.ProcessingDate, DateTime.UtcNow)
                .SetProperty(x => x.ProcessedByPersonId, personId));
    }


    /// <summary>
    /// Cancels every still-open action in the same stage of the issue as the given action. The
    /// stage is read from the first matching row, and FirstAsync throws if none exists. The given
    /// action is itself canceled too when it is still open. Rows that were already processed or
    /// canceled keep their dates.
    /// </summary>
    public async Task<int> FillCanceledDateWhereNotProcessed(Guid issueId, Guid stageActionId)
    {
        var rec = await GetEntityRepository().Where(x=>x.IssueId == issueId && x.WorkflowStageActionId == stageActionId).FirstAsync();
        // The stage id is taken from the matched row so the update can widen to all sibling
        // actions of that stage.
        var stageId = rec.WorkflowStageId;
        return await GetEntityRepository()
            .Where(x => x.CanceledDate == null && x.ProcessingDate == null && x.IssueId == issueId && x.WorkflowStageId == stageId)
            .ExecuteUpdateAsync(x => x
                .SetProperty(x => x.CanceledDate, DateTime.UtcNow));
    }

    /// <summary>
    /// Backfills the processor for processed rows assigned to a single person but with no processor
    /// recorded. Rows assigned only to a group or to any agent have no ToBeProcessById and are left
    /// alone.
    /// </summary>
    public async Task<int> CompleteProcessedByPersonIdBasedOnToBeProcessById()
    {
        return await GetEntityRepository()
            .Where(x => x.ToBeProcessById.HasValue && x.ProcessingDate.HasValue && !x.ProcessedByPersonId.HasValue)
            .ExecuteUpdateAsync(x => x
                .SetProperty(x => x.ProcessedByPersonId, x => x.ToBeProcessById));
    }

    /// <summary>
    /// Builds the widget list of issue actions filtered by status flags, then adds each action's
    /// localized name from the workflow definition.
    /// </summary>
    public async Task<DataAccessResult<IssueWorkflowStageActionWidgetDataDto>> GetAllStageActionWidgetDataList(GetIssueWorkflowStageActionWidgetDataListQuery dataQuery)
    {
        var queryableDataList = _context.IssueWorkflowStageAction.AsQueryable();

        if (dataQuery.IssueId != null)
        {
            queryableDataList = queryableDataList.Where(x => x.IssueId == dataQuery.IssueId);
        }

        // Automatic actions are dropped here and again in the name query, so both sides describe
        // the same set.
        queryableDataList = queryableDataList.Where(x => !x.WorkflowStageAction.IsAutomatic); //Inorder to exclude automatically completed actions

        // Each requested status adds an OR branch, so asking for Processed and Pending returns
        // rows matching either.
        var predicate = PredicateBuilder.New<IssueWorkflowStageActionEF>();

        if (dataQuery.Processed)
        {
            predicate = predicate.Or(x => x.ProcessingDate.HasValue);
        }
        if (dataQuery.Canceled)
        {
            predicate = predicate.Or(x => x.CanceledDate.HasValue);
        }
        if (dataQuery.Pending)
        {
            predicate = predicate.Or((x => !x.ProcessingDate.HasValue && !x.CanceledDate.HasValue));
        }

        // AsExpandable lets LinqKit expand the combined predicate into an expression EF Core can
        // translate.
        queryableDataList = queryableDataList
            .AsExpandable()
            .Where(predicate);


        // The assignee id falls back from person to group id, and the name falls back from person
        // full name to group display value, then to the literal "Agent". For example, a row with
        // only a group set shows the group id and the group's DisplayValue.
        var dataList = await queryableDataList.Select(x => new IssueWorkflowStageActionWidgetDataDto
        {
            Id = x.Id,
            CanceledDate = x.CanceledDate,
            ProcessingDate = x.ProcessingDate,
            ToBeProcessById = x.ToBeProcessById.HasValue
                ? x.ToBeProcessById
                : (x.ToBeProcessByAnyMemberOfUserGroupId.HasValue ? x.ToBeProcessByAnyMemberOfUserGroupId : null),
            ToBeProcessByName = x.ToBeProcessById.HasValue
                ? x.ToBeProcessBy.FullName
                : (x.ToBeProcessByAnyMemberOfUserGroupId.HasValue
                    ? x.ToBeProcessByAnyMemberOfUserGroup.DisplayValue
                    : "Agent"),
            ToBeProcessByAnyMemberOfUserGroupId = x.ToBeProcessByAnyMemberOfUserGroupId,
            ProcessedByPersonId = x.ProcessedByPersonId,
            ProcessedByPersonFullName = x.ToBeProcessByAnyMemberOfUserGroupId.HasValue 
                ? String.Format("{0} ({1})", x.ProcessedByPerson.FullName, x.ToBeProcessByAnyMemberOfUserGroup.DisplayName)
                : (x.ToBeProcessById.HasValue
                    ? x.ToBeProcessBy.DisplayName
                    : String.Format("{0} (Agent)", x.ProcessedByPerson.FullName)),
            WorkflowStageActionId = x.WorkflowStageActionId,
            WorkflowStageId = x.WorkflowStageId
        }).ToListAsync();

        // Stage action names live on workflow node connections whose child node points at a stage
        // action; the optional workflow filter narrows them to one workflow's parent nodes.
        var stageActionQuery = _context.WorkflowNodeConnection.Where(x => x.ChildNode.StageActionId != null)
            .Where(x => !x.ChildNode.StageAction.IsAutomatic);  //Inorder to exclude automatically completed actions

        if (dataQuery.WorkflowId.HasValue)
        {
            stageActionQuery = stageActionQuery.Where(x => x.ParentNode.WorkflowId == dataQuery.WorkflowId);
        }

        var stageActionIds = (await stageActionQuery
            .Select(x => new WorkflowStageActionDto
            {
                Id = x.ChildNode.StageActionId.Value,
                Name = x.ChildNode.Name.Entries.FirstOrDefault(e => e.LanguageCode == _context.UserLanguage).Text,
                OrderIndex = x.ChildNode.StageAction.OrderIndex
            })
            .ToListAsync());

        // Each row takes the name of the first definition with its stage action id; rows with no
        // match keep a null name.
        foreach (var r in dataList)
        {
            r.WorkflowStageActionName = stageActionIds.Where(x => x.Id == r.WorkflowStageActionId)?.FirstOrDefault()?.Name;
        }

        return new DataAccessResult<IssueWorkflowStageActionWidgetDataDto>(dataList);
    }

    /// <summary>
    /// Lists the open, non-automatic actions a person may act on, one entry per stage action, with
    /// name, order and whether it is offered on closed tickets.
    /// </summary>
    public async Task<DataAccessResult<IssueWorkflowStageActionMenuItemDataDto>> GetAllNotCanceledOrProceededStageActionMenuDataDataList(GetIssueWorkflowStageActionToBeProceededMenuItemListQuery query, bool userIsAgent)
    {
        IQueryable<IssueWorkflowStageActionEF> queryableDataList = _context.IssueWorkflowStageAction;

        queryableDataList = queryableDataList.Where(x => !x.CanceledDate.HasValue && !x.ProcessingDate.HasValue && !x.WorkflowStageAction.IsAutomatic);

        if (query.IssueId != null)
        {
            queryableDataList = queryableDataList.Where(x => x.IssueId == query.IssueId);
        }

        // A person qualifies when named directly, when a member of the assigned group, or when the
        // action is open to any agent and the caller is an agent.
        if (query.PersonId != null)
        {
            queryableDataList = queryableDataList
                .Where(x => x.ToBeProcessById == query.PersonId
                || x.ToBeProcessByAnyMemberOfUserGroup.UserGroupMember.Any(m => m.PersonId == query.PersonId)
                || (x.ToBeProcessByAnyAgent && userIsAgent));
        }
        
        if (query.WorkflowStageId != null)
        {
            queryableDataList = queryableDataList.Where(x => x.WorkflowStageId == query.WorkflowStageId);
        }

        // DistinctBy keeps the first row per stage action, so when several open rows share an
        // action only one row id is returned.
        var dataList = (await queryableDataList.Select(x => new IssueWorkflowStageActionMenuItemDataDto
        {
            Id = x.Id,
            ActionId = x.WorkflowStageActionId.Value
        }).ToListAsync()).DistinctBy(x => x.ActionId).ToList();

        // An empty list skips the definition query entirely.
        if(dataList.Count == 0)
            return new DataAccessResult<IssueWorkflowStageActionMenuItemDataDto>(dataList);

        var actionIds = dataList.Select(x => x.ActionId).ToList();
        // Only definitions for the collected action ids are loaded, which keeps the second query
        // small.
        var stageActionQuery = _context.WorkflowNodeConnection.Where(x => x.ChildNode.StageActionId != null && actionIds.Contains(x.ChildNode.StageActionId.Value))
            .Where(x => !x.ChildNode.StageAction.IsAutomatic); //Inorder to exclude automatically completed actions

        if (query.WorkflowId.HasValue)
        {
            stageActionQuery = stageActionQuery.Where(x => x.ParentNode.WorkflowId == query.WorkflowId);
        }

        var stagActions = (await stageActionQuery
            .Select(x => new {
                Id = x.ChildNode.StageActionId.Value,
                Name = x.ChildNode.Name.Entries.FirstOrDefault(e => e.LanguageCode == _context.UserLanguage).Text,
                OrderIndex = x.ChildNode.StageAction.OrderIndex,
                Parameters = x.ChildNode.StageAction.Parameters
            })
            .ToListAsync())
            .DistinctBy(x => x.Id)
            .ToDictionary(x => x.Id);

        foreach (var r in dataList)
        {
            if (stagActions.TryGetValue(r.ActionId, out var stageAction))
            {
                r.Name = stageAction.Name;
                r.OrderIndex = stageAction.OrderIndex;
                // Parameters is a JSON string; when it is null the flag is false, otherwise it is
                // read from the deserialized parameters.
                r.AvailableForClosedTicket = stageAction.Parameters!=null && JsonConvert.DeserializeObject<WorkflowStageActionParameters>(stageAction.Parameters).AvailableForClosedTicket;
            }
        }

        return new DataAccessResult<IssueWorkflowStageActionMenuItemDataDto>(dataList);
    }

    /// <summary>
    /// Maps each person to the distinct issues in which they have a pending assigned action. For
    /// example, issue A assigned to a group with persons P1 and P2 and issue B assigned to P1 yield
    /// P1 to [A, B] and P2 to [A]. An empty issueIds list matches no rows and gives an empty
    /// dictionary.
    /// </summary>
    public async Task<Dictionary<Guid, List<Guid>>> GetAllPendingForIssuesGroupedByToBeProcessById(List<Guid> issueIds)
    {
        var queryableDataList = (await GetEntityRepository()
            .Where(x => x.IssueId != null && issueIds.Contains(x.IssueId.Value)
                && x.CanceledDate == null && x.ProcessingDate == null
                && (x.ToBeProcessById != null || x.ToBeProcessByAnyMemberOfUserGroupId != null || x.ToBeProcessByAnyAgent == true))
            .ToListAsync());

        List<(Guid actionToBeProcessById, Guid issueId)> filteredResults = new();

        // Assignment is resolved in order: a direct person wins, otherwise all group members,
        // otherwise every service desk agent. Each group or any-agent row runs its own query
        // inside the loop.
        foreach (var lastAddedActionStage in queryableDataList)
        {
            if (lastAddedActionStage.IssueId != null)
            {
                if (lastAddedActionStage.ToBeProcessById != null)
                {
                    filteredResults.Add((lastAddedActionStage.ToBeProcessById.Value, lastAddedActionStage.IssueId.Value));
                    continue;
                }

                if (lastAddedActionStage.ToBeProcessByAnyMemberOfUserGroupId != null)
                {
                    var userGroupUserIds = await _context
                        .UserGroupMember
                        .Where(x => x.UserGroupId == lastAddedActionStage.ToBeProcessByAnyMemberOfUserGroupId.Value)
                        .Select(x => x.PersonId)
                        .ToListAsync();

                    filteredResults.AddRange(userGroupUserIds.Select((x) => (x, lastAddedActionStage.IssueId.Value)));
                    continue;
                }

                if (lastAddedActionStage.ToBeProcessByAnyAgent)
                {
                    var pgoPersonIds = await _context
                        .Person
                        .Where(x => x.IsAgentServiceDesk)
                        .Select(x => x.Id)
                        .ToListAsync();

                    filteredResults.AddRange(pgoPersonIds.Select((x) => (x, lastAddedActionStage.IssueId.Value)));
                    continue;
                }
            }
        }

        // The tuple's first item holds a person id; grouping on it and applying Distinct removes
        // repeat issues for that person.
        return filteredResults.GroupBy(x => x.actionToBeProcessById)
            .ToDictionary(g => g.Key, g => g.Select(x => x.issueId).Distinct().ToList());
    }

    /// <summary>
    /// Like the per-issue variant, but only for the issue's current stage, and it maps each person
    /// to the distinct stage action ids they must still handle.
    /// </summary>
    public async Task<Dictionary<Guid, List<Guid>>> GetAllLastAddedForStageGroupedByToBeProcessById(Guid issueId)
    {
        var queryableDataList = (await GetEntityRepository()
            .Where(x => x.IssueId != null && x.IssueId.Value == issueId
                && x.WorkflowStageId == x.Issue.WorkflowStageId
                && x.CanceledDate == null && x.ProcessingDate == null
                && (x.ToBeProcessById != null || x.ToBeProcessByAnyMemberOfUserGroupId != null || x.ToBeProcessByAnyAgent == true))
            .ToListAsync());

        List<(Guid actionToBeProcessById, Guid actionId)> filteredResults = new();
        foreach (var lastAddedActionStage in queryableDataList)
        {
            // Rows without a stage action id are skipped because there is no action id to report.
            if (lastAddedActionStage.WorkflowStageActionId != null)
            {
                if (lastAddedActionStage.ToBeProcessById != null)
                {
                    filteredResults.Add((lastAddedActionStage.ToBeProcessById.Value, lastAddedActionStage.WorkflowStageActionId.Value));
                    continue;
                }

                if (lastAddedActionStage.ToBeProcessByAnyMemberOfUserGroupId != null)
                {
                    var userGroupUserIds = await _context
                        .UserGroupMember
                        .Where(x => x.UserGroupId == lastAddedActionStage.ToBeProcessByAnyMemberOfUserGroupId.Value)
                        .Select(x => x.PersonId)
                        .ToListAsync();

                    filteredResults.AddRange(userGroupUserIds.Select((x) => (x, lastAddedActionStage.WorkflowStageActionId.Value)));
                    continue;
                }

                if (lastAddedActionStage.ToBeProcessByAnyAgent)
                {
                    var pgoPersonIds = await _context
                        .Person
                        .Where(x => x.IsAgentServiceDesk)
                        .Select(x => x.Id)
                        .ToListAsync();

                    filteredResults.AddRange(pgoPersonIds.Select((x) => (x, lastAddedActionStage.WorkflowStageActionId.Value)));
                    continue;
                }
            }
        }

        return filteredResults.GroupBy(x => x.actionToBeProcessById)
            .ToDictionary(g => g.Key, g => g.Select(x => x.actionId).Distinct().ToList());
    }

    /// <summary>
    /// Returns the processor of every processed action on the issue; a person appears once per
    /// action they processed.
    /// </summary>
    public async Task<List<Guid>> GetAllPersonIdsForProcessedActions(Guid issueId)
    {
        return await GetEntityRepository()
            .Where(x => x.IssueId == issueId && x.ProcessingDate != null && x.ProcessedByPersonId != null)
            .Select(x => x.ProcessedByPersonId.Value)
            .ToListAsync();
    }

    /// <summary>
    /// Resolves the stage action id behind one issue action row; a missing row, a null value or
    /// Guid.Empty all come back as null.
    /// </summary>
    public async Task<Guid?> GetWorkflowStageActionIdByIssueWorkflowStageActionId(Guid id)
    {
        var issueWorkflowStageActionId = await GetEntityRepository()
            .Where(x => x.Id == id)
            .Select(x => x.WorkflowStageActionId)
            .FirstOrDefaultAsync();

        return issueWorkflowStageActionId == Guid.Empty
            ? null
            : issueWorkflowStageActionId;
    }

    public async Task<bool> IsCanceled(Guid id)
    {
        return await _context.IssueWorkflowStageAction
            .Where(x => x.Id == id && x.CanceledDate.HasValue)
            .AnyAsync();
    }

    /// <summary>
    /// True only when the row exists and the person is directly assigned, belongs to the assigned
    /// group, or the row is open to any agent and the caller is an agent.
    /// </summary>
    public async Task<bool> AssignedToPerson(Guid id, Guid personId, bool userIsAgent)
    {
        return await _context.IssueWorkflowStageAction
            .Where(x => x.Id == id && (x.ToBeProcessById == personId ||
                        x.ToBeProcessByAnyMemberOfUserGroup.UserGroupMember.Any(x => x.PersonId == personId) ||
                        (x.ToBeProcessByAnyAgent && x.ToBeProcessByAnyAgent == userIsAgent)))
            .AnyAsync();
    }
    /// <summary>
    /// Checks for an open row with exactly this assignment; with EF Core's default null handling, a
    /// null personId or userGroupId matches only rows whose column is also null.
    /// </summary>
    public async Task<bool> ExistsNotCompleted(Guid issueId, Guid actionId, Guid? personId, Guid?userGroupId, bool agent)
    {
        return await _context.IssueWorkflowStageAction
            .Where(x => x.IssueId == issueId &&
                        x.WorkflowStageActionId == actionId &&    
                        x.ToBeProcessById == personId &&
                        x.ToBeProcessByAnyMemberOfUserGroupId == userGroupId &&
                        x.ToBeProcessByAnyAgent == agent &&
                        x.ProcessingDate== null &&
                        x.CanceledDate==null)
            .AnyAsync();
    }

    /// <summary>
    /// True when the issue has at least one action that is neither processed nor canceled, whether
    /// or not it is assigned.
    /// </summary>
    public async Task<bool> ExistsNotCompleted(Guid issueId)
    {
        return await _context.IssueWorkflowStageAction
            .Where(x => x.IssueId == issueId &&
                        x.ProcessingDate == null &&
                        x.CanceledDate==null)
            .AnyAsync();
    }

    /// <summary>
    /// Marks the row as removed instead of deleting it, storing the remover's resolved name,
    /// identity id and time; returns the affected row count.
    /// </summary>
    public async Task<int> RemoveAsync(Guid actionId, Guid personId, Guid? identityId)
    {
        var personFullName = await QueryGetPersonFullName(personId);
        return await GetEntityRepository()
            .Where(x => x.Id == actionId)
            .ExecuteUpdateAsync(x => x
                .SetProperty(x => x.RemovedBy, personFullName)
                .SetProperty(x => x.RemovedByUserId, identityId)
                .SetProperty(x => x.RemovedDate, DateTime.UtcNow));
    }

    /// <summary>
    /// Resolves a person's label: DisplayName when it is non-empty, otherwise first and last name
    /// joined by a space.
    /// </summary>
    private async Task<string> QueryGetPersonFullName(Guid? id)
    {
        var nameObj = await _context.Person
            .Where(x => x.Id == id)
            .Select(x => new
            {
                FirstName = x.FirstName,
                LastName = x.LastName,
                DisplayName = x.DisplayName,
            })
            .FirstOrDefaultAsync();

        if(!string.IsNullOrEmpty(nameObj.DisplayName))
            return nameObj.DisplayName;

        return $"{nameObj.FirstName} {nameObj.LastName}";
    }

    /// <summary>
    /// Returns the issue's open assigned actions as domain objects; given the filter, CanceledDate
    /// and ProcessingDate are always null, and IssueId is copied from the argument.
    /// </summary>
    public async Task<List<IssueWorkflowStageAction>> GetPendingForIssue(Guid issueId)
    {
        return await _context.IssueWorkflowStageAction
            .Where(x => x.IssueId == issueId && x.CanceledDate == null && x.ProcessingDate == null
                && (x.ToBeProcessById != null || x.ToBeProcessByAnyMemberOfUserGroupId != null || x.ToBeProcessByAnyAgent == true))
            .Select(x => new IssueWorkflowStageAction
            {
                Id = x.Id,
                DralaDexId = x.DralaDexId,
                IssueId = issueId,
                CanceledDate = x.CanceledDate,
                ProcessingDate = x.ProcessingDate,
                ToBeProcessByAnyAgent = x.ToBeProcessByAnyAgent,
                ToBeProcessByAnyMemberOfUserGroupId = x.ToBeProcessByAnyMemberOfUserGroupId,
                ToBeProcessById = x.ToBeProcessById,

                CreatedDate = x.CreatedDate,
                UpdatedDate = x.UpdatedDate,
                UpdatedByUserId = x.UpdatedByUserId,
                WorkflowStageActionId = x.WorkflowStageActionId,
                WorkflowStageId = x.WorkflowStageId,
            })
            .ToListAsync();
    }
}
