/*
 * Pauses the issue's newest timer for one SLA action type, but only if that timer is running.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared.Helpdesk;
using System;
using System.Linq;
using System.Threading.Tasks;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.SLAActions;

public class PauseSLAAction : IssueSLAAction
{
    public PauseSLAAction(IssueSLAActionParams _params, DAOContext context, IServiceProvider serviceProvider) : base(_params, context, serviceProvider)
    {
    }

    public async override Task<bool> InvokeAction()
    {
        var listsla = (await context.IssueSLARepository.GetAll(issueId, _params.SLAActionId)).Data;
        // The newest timer is the one with the latest StartDate. If there are no timers, or the
        // newest is paused or completed, nothing changes and false is returned.
        var sla = listsla.OrderBy(x => x.StartDate).LastOrDefault();
        if (sla == null || sla.SLAStatus != IssueSLAStatus.InProgress)
            return false;
        // StopDate marks when the pause began. StartSLAAction clears it on resume but keeps
        // StartDate.
        sla.StopDate = DateTime.Now;
        sla.SLAStatus = IssueSLAStatus.Paused;
        await context.IssueSLARepository.EditAsync(sla);
        var result = await context.CommitAsync() != 0;
        if (result)
            result = await AddSLAHistory(sla.Id, DateTime.Now, IssueSLAStatus.Paused);
        if (result)
            result = await IssueSLAUpdater.UpdateSingleIssue(context, issueId);
        return result;
    }
}
