/*
 * Clears all observers from an issue in one repository call, handing over the calling user's
 * IdentityId, and then queues the issue through IssueUserAccessService. The params type has no
 * settings.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using System;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;

public class RemoveObserversFromIssueActionParams
{
    public RemoveObserversFromIssueActionParams() { }
}


public class RemoveObserversFromIssueAction : IssueAction, IRuleAction
{
    protected RemoveObserversFromIssueActionParams _params { get; private set; }

    private readonly ICallingUserService callingUserService;

    private readonly IServiceProvider serviceProvider;

    public bool IsQueuable { get; set; }

    public RemoveObserversFromIssueAction(Guid issueId, RemoveObserversFromIssueActionParams _params, DAOContext context, ICallingUserService callingUserService, IServiceProvider serviceProvider)
        : base(issueId, context)
    {
        this._params = _params;
        this.callingUserService = callingUserService;           
        this.serviceProvider = serviceProvider;
    }

    public async Task DoActionAsync()
    {
        // Every observer is removed in a single call, with the caller's IdentityId passed
        // alongside the issue ID.
        await context.IssueRepository.RemoveAllObservers(issueId, callingUserService.IdentityId);

        // Queuing happens after the removal has been awaited, so it follows the changed observer
        // set.
        await new IssueUserAccessService(context).AddIssueToQueue(issueId);
    }

    public Task AddToQueueAsync()
    {
        // Returns an already completed task, so awaiting it finishes at once and queues nothing.
        return Task.CompletedTask;
    }

}
