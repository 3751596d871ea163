/*
 * Rule action that removes every assignee person from an issue in one repository call, passing the
 * calling user's identity.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;

/// <summary>
/// Has no members, so the action's outcome depends only on issueId and the calling user.
/// </summary>
public class RemoveAssigneePersonsFromIssueActionParams
{
}

public class RemoveAssigneePersonsFromIssueAction : IssueAction, IRuleAction
{
    private readonly ICallingUserService callingUserService;
    private readonly IServiceProvider serviceProvider;

    protected RemoveAssigneePersonsFromIssueActionParams _params { get; private set; }
    public bool IsQueuable { get; set; }

    public RemoveAssigneePersonsFromIssueAction(
        Guid issueId,
        RemoveAssigneePersonsFromIssueActionParams _params,
        DAOContext context,
        ICallingUserService callingUserService,
        IServiceProvider serviceProvider)
        : base(issueId, context)
    {
        this._params = _params;
        this.callingUserService = callingUserService;
        this.serviceProvider = serviceProvider;
    }

    public async Task DoActionAsync()
    {
        // Removal happens in a single repository call; the calling user's IdentityId is handed to
        // it alongside issueId.
        await context.IssueRepository.RemoveAllAssigneePersons(issueId, callingUserService.IdentityId);
    }

    public Task AddToQueueAsync()
    {
        throw new NotImplementedException();
    }
}
