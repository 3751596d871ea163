/*
 * Closes the issue's newest timer for one action type as Completed, then runs StartSLAAction. That
 * action finds the same record, which is still the newest and is no longer in progress, and
 * reopens it from the reset time.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared.Helpdesk;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.SLAActions;

public class ResetSLAAction : IssueSLAAction
{
    public ResetSLAAction(IssueSLAActionParams _params, DAOContext context, IServiceProvider serviceProvider) : base(_params, context, serviceProvider)
    {
    }

    public async override Task<bool> InvokeAction()
    {
        var listsla = (await context.IssueSLARepository.GetAll(issueId, _params.SLAActionId)).Data;
        var sla = listsla.OrderBy(x => x.StartDate).LastOrDefault();
        // An already completed timer is not reset, and false is returned.
        if (sla == null || sla.SLAStatus == IssueSLAStatus.Completed)
            return false;

        sla.StopDate = DateTime.Now;
        sla.SLAStatus = IssueSLAStatus.Completed;
        // The restart below keeps StartDate, so the timer counts again from the reset.
        sla.StartDate = sla.StopDate.Value;
        await context.IssueSLARepository.EditAsync(sla);
        // Example: a timer started at minute 0 and reset at minute 90 is first written as
        // Completed, with StartDate and StopDate both at minute 90. It is then reopened as
        // InProgress counting from minute 90.
        StartSLAAction start = new StartSLAAction(_params, context, serviceProvider);

        var result = await context.CommitAsync() != 0;
        if (result)
            result = await AddSLAHistory(sla.Id, DateTime.Now, IssueSLAStatus.Completed);
        if (result)
            result = await start.InvokeAction();

        return result;
    }
}
