using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.Shared.Helpdesk;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.SLAActions;

public class StopSLAAction : IssueSLAAction
{
    public StopSLAAction(IssueSLAActionParams _params, DAOContext context, IServiceProvider serviceProvider) : base(_params, context, serviceProvider)
    {
    }
    public async override Task<bool> InvokeAction()
    {
        var q = await context.IssueSLARepository.GetAll(issueId, _params.SLAActionId);
        var issueSlaActions = q.Data;
        // Only the most recently started SLA entry for this action is considered; earlier entries
        // are left untouched.
        var relevantAction = issueSlaActions.OrderBy(x => x.StartDate).LastOrDefault();
        // Returning false when nothing runs keeps a paused or already stopped timer from getting a
        // new stop date. A stop ends the timer as Completed does (the enum has no Stopped member).
        if (relevantAction == null || relevantAction.SLAStatus == IssueSLAStatus.Paused || relevantAction.SLAStatus == IssueSLAStatus.Completed)
        {
            return false;
        }
        relevantAction.StopDate = DateTime.Now;
        relevantAction.SLAStatus = IssueSLAStatus.Completed;

        await context.IssueSLARepository.EditAsync(relevantAction);

        // History and the issue's SLA state are only touched when the commit saved at least one
        // row; each later step runs only if the previous one reported success.
        var hasChanges = await context.CommitAsync() != 0;
        if (hasChanges)
            hasChanges = await AddSLAHistory(relevantAction.Id, DateTime.Now, IssueSLAStatus.Completed);
        if (hasChanges)
            hasChanges = await IssueSLAUpdater.UpdateSingleIssue(context, this.issueId);

        return hasChanges;
    }
}
