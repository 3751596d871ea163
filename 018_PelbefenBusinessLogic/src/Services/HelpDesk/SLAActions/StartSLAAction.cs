/*
 * Starts or resumes the issue's SLA timer for one action type. With no timer it creates one
 * through AddSLA. Otherwise it moves the newest timer to the matched definition if needed, and
 * reopens it unless it is already running.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Shared.Helpdesk;
using System;
using System.Linq;
using System.Threading.Tasks;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.SLAActions;

public class StartSLAAction : IssueSLAAction
{
    public StartSLAAction(IssueSLAActionParams _params, DAOContext context, IServiceProvider serviceProvider) : base(_params, context, serviceProvider)
    {
    }

    public async override Task<bool> InvokeAction()
    {
        var listsla = (await context.IssueSLARepository.GetAll(issueId, _params.SLAActionId)).Data;
        // The newest timer is the one with the latest StartDate. PauseSLAAction and ResetSLAAction
        // make the same choice, so all three act on one record.
        var sla = listsla.OrderBy(x => x.StartDate).LastOrDefault();

        if (sla == null)
        {
            return await AddSLA(DateTime.Now, IssueSLAStatus.InProgress);
        }
        else
        {
            // The definition change runs even when the timer is already InProgress, so a running
            // timer can move to a new definition while the method still returns false.
            if (sla.SLADefinitionId != _params.SLADefinitionId)
                await EditSLADefinition(sla, _params.SLADefinitionId);

            if (sla.SLAStatus == IssueSLAStatus.InProgress)
                return false;
            // Clearing StopDate reopens a paused or reset timer. StartDate stays as stored: a
            // paused timer keeps its start, and ResetSLAAction has already moved a reset one to
            // the reset time.
            sla.StopDate = null;
            sla.SLAStatus = IssueSLAStatus.InProgress;

            await context.IssueSLARepository.EditAsync(sla);
            var result = await context.CommitAsync() != 0;
            if (result)
                result = await AddSLAHistory(sla.Id, DateTime.Now, IssueSLAStatus.InProgress);
            if (result)
                result = await IssueSLAUpdater.UpdateSingleIssue(context, issueId);

            return result;
        }
    }
}
