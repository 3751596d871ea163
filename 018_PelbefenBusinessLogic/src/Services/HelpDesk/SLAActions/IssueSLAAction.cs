/*
 * Base for the per-issue SLA timer operations that SLABinder triggers through
 * IssueSLAActionFactory. Subclasses implement InvokeAction and use the shared helpers here: AddSLA
 * creates a timer record, EditSLADefinition moves an existing timer to another definition, and
 * AddSLAHistory logs a status change. Each helper commits through the shared DAOContext before it
 * moves to the next step. The helpers then refresh the issue via
 * IssueSLAUpdater.UpdateSingleIssue, and AddSLA and EditSLADefinition also fire the matching
 * Response or Resolution rule event.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Helpdesk;
using System;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.SLAActions;

/// <summary>
/// Inputs for one SLA operation. SLABinder sets SLAActionId to the cast SLADefinitionAction
/// (Response or Resolution), and the subclasses use it with IssueId to find the issue's existing
/// timers.
/// </summary>
public class IssueSLAActionParams
{
    public Guid IssueId { get; set; }
    public Guid SLADefinitionId { get; set; }
    public int SLAActionId { get; set; }
    public int SLADurationInSeconds { get; set; }
}

public abstract class IssueSLAAction : IssueAction
{
    protected readonly IssueSLAUpdater slaUpdater;
    protected readonly IServiceProvider serviceProvider;

    public abstract Task<bool> InvokeAction();
    protected IssueSLAActionParams _params { get; private set; }

    /// <summary>
    /// The issue id goes to IssueAction, which exposes it to all helpers below as issueId, together
    /// with context.
    /// </summary>
    public IssueSLAAction(IssueSLAActionParams _params, DAOContext context, IServiceProvider serviceProvider) : base(_params.IssueId, context)
    {
        this._params = _params;
        this.serviceProvider = serviceProvider;
    }

    protected async Task<bool> AddSLA(DateTime startDate, IssueSLAStatus status, DateTime? stopDate = null)
    {
        try
        {
            var sla = new IssueSLA();
            sla.Id = Guid.NewGuid();
            sla.DralaDexId = context.DralaDexId;
            sla.SLAStatus = status;
            sla.StartDate = startDate;
            sla.StopDate = stopDate;
            sla.DurationInSeconds = _params.SLADurationInSeconds;
            sla.IssueId = issueId;
            sla.SLADefinitionId = _params.SLADefinitionId;
            await context.IssueSLARepository.AddAsync(sla);
            // Each later step runs only if the previous one succeeded. The SLA row is already
            // committed when the history write or the issue update fails, so a false result can
            // still leave the row in place.
            var result = await context.CommitAsync() != 0;
            if (result)
                result = await AddSLAHistory(sla.Id, DateTime.Now, status);
            if (result)
                result = await IssueSLAUpdater.UpdateSingleIssue(context, issueId);
            if (result)
            {
                // The definition's action type decides which rule event fires. Any other type
                // fires none, and the rules' outcome does not change the returned result.
                var SLAAction = await context.SLADefinitionRepository.GetSLAAction(sla.SLADefinitionId);

                if (SLAAction == SLADefinitionAction.Response)
                    await new RulesInvoker(EventType.AssignedIssueSLAOnResponse, new Issue() { Id = issueId }, context, serviceProvider).Invoke();
                else if (SLAAction == SLADefinitionAction.Resolution)
                    await new RulesInvoker(EventType.AssignedIssueSLAOnResolution, new Issue() { Id = issueId }, context, serviceProvider).Invoke();
            }
            return result;
        }
        catch
        {
            // Any exception, including one thrown while the rules run, becomes false instead of
            // reaching the caller.
            return false;
        }
    }

    protected async Task<bool> EditSLADefinition(IssueSLA sla, Guid id)
    {
        sla.SLADefinitionId = id;
        await context.IssueSLARepository.EditAsync(sla);
        // Unlike AddSLA there is no catch here, so exceptions reach the caller, and no history row
        // is written for the change of definition.
        var result = await context.CommitAsync() != 0;
        if (result)
            result = await IssueSLAUpdater.UpdateSingleIssue(context, issueId);
        if (result)
        {
            var SLAAction = await context.SLADefinitionRepository.GetSLAAction(sla.SLADefinitionId);

            if (SLAAction == SLADefinitionAction.Response)
                await new RulesInvoker(EventType.UpdatedIssueSLAOnResponse, new Issue() { Id = issueId }, context, serviceProvider).Invoke();
            else if (SLAAction == SLADefinitionAction.Resolution)
                await new RulesInvoker(EventType.UpdatedIssueSLAOnResolution, new Issue() { Id = issueId }, context, serviceProvider).Invoke();
        }

        return result;
    }

    protected async Task<bool> AddSLAHistory(Guid issueSLAId, DateTime createdDate, IssueSLAStatus status)
    {
        try
        {
            var history = new IssueSLAHistory();
            history.Id = Guid.NewGuid();
            history.DralaDexId = context.DralaDexId;
            history.SLAStatus = status;
            history.CreatedDate = createdDate;
            history.IssueSLAId = issueSLAId;

            await context.IssueSLAHistoryRepository.AddAsync(history);
            return await context.CommitAsync() != 0;
        }
        catch
        {
            return false;
        }
    }
}
