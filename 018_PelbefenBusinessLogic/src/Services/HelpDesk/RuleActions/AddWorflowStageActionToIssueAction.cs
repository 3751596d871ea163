/*
 * Schedules workflow stage actions for an issue from a rule. DoActionAsync gathers pairs of stage
 * and action ids from two sources. When the flag is set, it first takes every action connected to
 * the issue's current stage. It then pairs each listed action id with its parent stage, and it
 * returns if no pairs are found. It builds one parameter object naming the persons to involve. For
 * each pair, it passes that object as JSON to a new IssueWorkflowStageActionService that runs as
 * the system user.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared.Workflow;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Pelbefen.BusinessLogic.Common.Services;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;

public class AddWorflowStageActionToIssueActionParams
{
    public List<Guid> WorkFlowStageActionIds { get; set; }

    /// <summary>
    /// Only true adds the current stage's actions; null and false both skip that source.
    /// </summary>
    public bool? AllCurrentIssueWorkflowStageActions { get; set; }

    public List<Guid>? PersonIds { get; set; }
    /// <summary>
    /// Only the values 2 and 3 are read: 2 sets IssueLastAssignedPerson and 3 sets
    /// IssueLastAssignedObserver on the passed parameters, and other values are ignored.
    /// </summary>
    public List<int>? PersonAssignToIssueInContexts { get; set; }

    public AddWorflowStageActionToIssueActionParams()
    {

    }
}

public class AddWorflowStageActionToIssueAction : IssueAction, IRuleAction
{
    private AddWorflowStageActionToIssueActionParams _params;
    private readonly IServiceProvider serviceProvider;
    public bool IsQueuable { get; set; }
    /// <summary>
    /// Takes no rule action or rule ids, and IsQueuable keeps its default of false.
    /// </summary>
    public AddWorflowStageActionToIssueAction(
        Guid issueId,
        AddWorflowStageActionToIssueActionParams _params,
        DAOContext context,
        IServiceProvider serviceProvider) : base(issueId, context)
    {
        this._params = _params;
        this.serviceProvider = serviceProvider;
    }

    public Task AddToQueueAsync()
    {
        return null!;
    }

    public async Task DoActionAsync()
    {
        List<(Guid stageId, Guid actionId)> stageActions = [];

        if (_params.AllCurrentIssueWorkflowStageActions is not null && _params.AllCurrentIssueWorkflowStageActions.GetValueOrDefault())
        {
            // When the issue has no current stage, this source adds nothing.
            Guid? stageId = await context.IssueRepository.GetIssueWorkflowStageId(issueId);
            if(stageId is not null)
            {
                List<Guid> allActionIdsConnectedToStage = await context.WorkflowNodeRepository.GetAllStageActionIdsConnectedToStage(stageId!.Value);
                foreach (var actionId in allActionIdsConnectedToStage)
                {
                    stageActions.Add((stageId!.Value, actionId));
                }
            }
        }

        // Pairs from both sources go into one list without de-duplication, so an action that is
        // both listed and connected to the current stage is submitted twice.
        if(_params.WorkFlowStageActionIds?.Any() == true)
        {
            foreach (var actionId in _params.WorkFlowStageActionIds)
            {
                // A listed action whose parent stage cannot be found is dropped without error.
                Guid? stageId = await context.WorkflowNodeRepository.GetParentStageId(actionId);
                if (stageId is not null)
                {
                    stageActions.Add((stageId!.Value, actionId));
                }
            }
        }

        if (!(stageActions?.Any() == true))
        {
            return;
        }

        // Prepare Action Parmeter
        var paramsDTO = new WorkflowStageActionParameters();

        // The same paramsDTO is serialized for every pair, so all actions receive identical person
        // settings.
        if (_params.PersonIds?.Any() == true)
        {
            paramsDTO.PersonIds = _params.PersonIds;
        }
        if(_params.PersonAssignToIssueInContexts?.Contains(2) == true)
        {
            paramsDTO.IssueLastAssignedPerson = true;
        }
        if (_params.PersonAssignToIssueInContexts?.Contains(3) == true)
        {
            paramsDTO.IssueLastAssignedObserver = true;
        }

        foreach (var item in stageActions)
        {
            var stageId = item.stageId;
            var actionId = item.actionId;

            // A new service is created for each pair, with the system user as caller and an Issue
            // that carries only the id.
            var issueWfSvc = new IssueWorkflowStageActionService(
               new Issue { Id = issueId },
               context,
               new SystemCallingUserService(),
               serviceProvider
           );

            // Pairs are submitted one at a time in list order, current-stage actions first; an
            // exception here ends the loop and leaves later pairs unsubmitted.
            await issueWfSvc.AddActionsToBeProcessed(JsonConvert.SerializeObject(paramsDTO), actionId, stageId);
        }
    }
}
